using System;
using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.Forms
{
    /// <summary>
    /// Picks one Outlook folder from a tree that is read level by level as nodes are expanded.
    /// </summary>
    public partial class frmSelectEmailFolder : Form
    {
        /// <summary>
        /// Built like FolderManager builds a lookup path: the root node's text (a full folder path)
        /// plus "\" and the escaped name of each level below it, e.g. @"\\Mailbox\Inbox\A%2FB".
        /// </summary>
        public string SelectedFolder { get; private set; }

        public frmSelectEmailFolder()
        {
            InitializeComponent();
        }

        private void frmSelectEmailFolder_Shown(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                FolderManager.FillList(tvFolders);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void tvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // A single empty child is the placeholder FolderManager adds for unread subfolders.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "")
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    e.Node.Nodes.Clear();
                    FolderManager.AddChildNodes(e.Node);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            btnOk.Enabled = e.Node != null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var node = tvFolders.SelectedNode;
            var path = "";
            while (node.Parent != null)
            {
                path = "\\" + node.Text.ReplaceSlashesWithEntities() + path;
                node = node.Parent;
            }
            SelectedFolder = node.Text + path;
        }
    }
}
