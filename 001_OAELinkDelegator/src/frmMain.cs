using System;
using System.Drawing;
using System.Windows.Forms;
using static OAEShared.LinkDelegation;

namespace OAELinkDelegator
{
    /// <summary>
    /// Selection menu shown for "ask": each task button closes the dialog with OK and sets SelectedTask.
    /// </summary>
    public partial class frmMain : Form
    {
        public Tasks SelectedTask { get; set; }

        public frmMain()
        {
            InitializeComponent();

            // Schriftart setzen (wg. Windows XP - FormsFont)
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
        }

        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            SelectedTask = Tasks.OpenFile;
        }

        private void btnShowInExplorer_Click(object sender, EventArgs e)
        {
            SelectedTask = Tasks.ShowInExplorer;
        }

        private void btnRestoreAttachment_Click(object sender, EventArgs e)
        {
            SelectedTask = Tasks.RestoreAttachment;
        }
    }
}
