/*
 * Edits one Profile in a dialog. Load copies every profile value into the controls, and Shown then
 * fills the Outlook folder tree and checks the folders stored in _checkedFolders. Checking a node,
 * typing in a pattern box or changing the preview sample rebuilds the preview path through
 * StorageManager.GetTestPath. The profile is not touched until OK, which copies every control back
 * into it and saves all profiles. SelectedProfile must be set before the form is shown, since Load
 * reads it without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using OAEShared;

namespace OutlookAttachmentExtractor.Forms
{
    /// <summary>
    /// Edits every part of SelectedProfile. OK writes the controls into the profile and saves
    /// Profile.json, because frmMain reloads the profiles from that file afterwards. Cancel leaves
    /// the file alone.
    /// </summary>
    public partial class frmProfileSettings : Form
    {
        /// <summary>
        /// The key FileWriter decrypts the stored ZIP password with.
        /// </summary>
        private const string cPasswordKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Checked folders in FolderManager's path form. Kept apart from the tree so that folders
        /// the tree cannot show (Outlook not reachable, folder not loaded) are not lost.
        /// </summary>
        private readonly List<string> _checkedFolders = new List<string>();
        /// <summary>
        /// True while Shown checks nodes from the stored list, so that AfterCheck ignores those
        /// checks. Without it, each check would remove and re-add its path, moving it to the end of
        /// _checkedFolders and changing which folder the preview uses.
        /// </summary>
        private bool _fillingTree;
        /// <summary>
        /// Sample attachment name and subject for the preview path. They are changed through
        /// frmPreviewFileName and written back to the profile on OK.
        /// </summary>
        private string _previewFilename;
        private string _previewSubject;
        /// <summary>
        /// Holds the escaped path form that frmSelectEmailFolder returns. tbNewEmailFolder only
        /// shows an unescaped copy, and OK saves this field, not the text box.
        /// </summary>
        private string _newEmailFolder;
        /// <summary>
        /// Starts as tbSubfolders, so a placeholder can be inserted before either pattern box has
        /// had focus.
        /// </summary>
        private TextBox _patternBox;

        /// <summary>
        /// Must be set before ShowDialog. The form changes this object in place on OK.
        /// </summary>
        public Profile SelectedProfile { get; set; }

        public frmProfileSettings()
        {
            InitializeComponent();

            // SharedGlobalStrings is internal to OAEShared, so its texts are read by name. The item
            // order is the order of the enum values.
            var sharedStrings = new ResourceManager("OAEShared.SharedGlobalStrings", typeof(Profile).Assembly);
            // Resources for the two exists options that the shared strings do not have.
            var resources = new ComponentResourceManager(typeof(frmProfileSettings));
            // Load turns the stored enum into SelectedIndex and OK turns the index back into the
            // enum. A new FileExistsOption value therefore needs an item at the same position.
            cboExistsOption.Items.AddRange(new object[] {
                sharedStrings.GetString("Überschreiben"), sharedStrings.GetString("NummerierungAnfügen"), sharedStrings.GetString("VorgangAbbrechen"),
                resources.GetString("ExistsOptionAddDateProcessed"), resources.GetString("ExistsOptionAddTimeProcessed") });
            cboReadState.Items.AddRange(new object[] {
                sharedStrings.GetString("Nein"), sharedStrings.GetString("JaMitEmpfangsbestätigung"), sharedStrings.GetString("JaOhneEmpfangsbestätigung") });
            // One entry per EmailProperty in declaration order, each wrapped in angle brackets.
            // Selecting index 0 means SelectedItem is set when btnInsertPlaceholder casts it.
            foreach (PropertyReader.EmailProperty property in Enum.GetValues(typeof(PropertyReader.EmailProperty)))
                cboPlaceholders.Items.Add("<" + property + ">");
            cboPlaceholders.SelectedIndex = 0;
            // Stored postponements up to int.MaxValue can be shown, because the Value setter
            // throws outside Minimum..Maximum. The cast back to int on OK also always fits.
            nudReplacementPostponement.Maximum = int.MaxValue;
            _patternBox = tbSubfolders;
        }

        private void frmProfileSettings_Load(object sender, EventArgs e)
        {
            Profile p = SelectedProfile;

            tbName.Text = p.Name;
            tbComment.Text = p.Comment;

            // Copied into the form's own list, so checking and unchecking leave the profile's list
            // alone until OK.
            _checkedFolders.AddRange(p.FolderManager.CheckedFoldersList);
            chkIncludingSubFolders.Checked = p.FolderManager.IncludingSubFolders;

            vwFilterSenderName.FilterTextC = p.Filter.Sender;
            vwFilterSenderName.FilterTextDNC = p.Filter.SenderNameDNC;
            vwFilterSenderAddress.FilterTextC = p.Filter.Address;
            vwFilterSenderAddress.FilterTextDNC = p.Filter.SenderAddressDNC;
            vwFilterRecipientName.FilterTextC = p.Filter.RecipientName;
            vwFilterRecipientName.FilterTextDNC = p.Filter.RecipientNameDNC;
            vwFilterRecipientAddress.FilterTextC = p.Filter.RecipientAddress;
            vwFilterRecipientAddress.FilterTextDNC = p.Filter.RecipientAddressDNC;
            vwFilterSubject.FilterTextC = p.Filter.Subject;
            vwFilterSubject.FilterTextDNC = p.Filter.SubjectDNC;
            vwFilterFileName.FilterTextC = p.Filter.Filename;
            vwFilterFileName.FilterTextDNC = p.Filter.FilenameDNC;
            vwFilterMessageHeader.FilterTextC = p.Filter.MessageHeader;
            vwFilterMessageHeader.FilterTextDNC = p.Filter.MessageHeaderDNC;
            vwFilterBody.FilterTextC = p.Filter.Body;
            vwFilterBody.FilterTextDNC = p.Filter.BodyDNC;
            vwFilterFileSize.FileSizeFilter = p.Filter.FileSize;
            chkEvaluateLeadingAndTrailingSpaces.Checked = p.Filter.EvaluateLeadingAndTrailingSpaces;

            _previewFilename = p.PreviewFilename;
            _previewSubject = p.PreviewSubject;
            tbFixedPath.Text = p.StorageManager.FixedPath;
            tbSubfolders.Text = p.StorageManager.Subfolders;
            tbFilename.Text = p.StorageManager.Filename;
            // The enum value is used directly as the list position, so it must lie within the five
            // items.
            cboExistsOption.SelectedIndex = (int)p.StorageManager.ExistsOption;
            chkSaveAllAttachments.Checked = p.StorageManager.SaveAllAttachments;
            chkPreserveLastModifiedDate.Checked = p.StorageManager.PreserveLastModifiedDate;
            chkPreserveLastAccessedDate.Checked = p.StorageManager.PreserveLastAccessedDate;

            ExecutionManager execution = p.ExecutionManager;
            cboReadState.SelectedIndex = (int)execution.ReadStateOption;
            chkRunProgram.Checked = execution.RunProgram;
            tbProgramFilename.Text = execution.ProgramFilename;
            tbProgramParameter.Text = execution.ProgramParameter;
            chkProgramHidden.Checked = execution.ProgramHidden;
            chkMoveEmail.Checked = execution.MoveEmail;
            _newEmailFolder = execution.NewEmailFolder;
            // A null folder is shown as an empty box instead of being unescaped.
            tbNewEmailFolder.Text = (_newEmailFolder ?? "").ReplaceEntitiesWithSlashes();
            chkForward.Checked = execution.ForwardItems.Active;
            chkReplaceExtractedAttachments.Checked = execution.ReplaceExtractedAttachments;
            nudReplacementPostponement.Value = execution.ReplacementPostponement;
            chkPlaySound.Checked = execution.PlaySound;
            tbSoundFilename.Text = execution.SoundFilename;

            ZipManager z = p.ZipManager;
            chkUnpackZipArchives.Checked = z.UnpackZipArchives;
            // An empty or null stored password gives an empty box without calling Decrypt. OK
            // encrypts the box again with the same key.
            tbPassword.Text = string.IsNullOrEmpty(z.Password) ? "" : Decryption.EncryptionHelper.Decrypt(z.Password, cPasswordKey);
            vwZipFilterFileName.FilterTextC = z.FilterForFilename;
            vwZipFilterFileName.FilterTextDNC = z.FilterForFilenameDNC;
            chkZipEvaluateLeadingAndTrailingSpaces.Checked = z.EvaluateLeadingAndTrailingSpaces;
            chkStoreZipArchive.Checked = z.StoreZipArchive;
            // If the stored value matches neither name, both buttons stay unchecked, and OK then
            // stores OriginalName.
            rbtnOriginalName.Checked = z.ZIPArchiveNameToUse == ZipManager.ZIPArchiveNames.OriginalName;
            rbtnDynamicName.Checked = z.ZIPArchiveNameToUse == ZipManager.ZIPArchiveNames.DynamicName;
            chkIncludeNameOfZIPArchive.Checked = z.IncludeNameOfZIPArchive;
            chkExtractFilesToSubFolder.Checked = z.ExtractFilesToSubFolder;

            // Runs after _checkedFolders is filled, so the first stored folder already feeds the
            // preview.
            UpdatePreview();
        }

        /// <summary>
        /// Reading Outlook's folders can take a while, so it waits until the form is visible.
        /// </summary>
        private void frmProfileSettings_Shown(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // finally clears the flag and the cursor even when FillList throws, for example when
            // Outlook cannot be reached. Later user checks are then still recorded.
            _fillingTree = true;
            try
            {
                FolderManager.FillList(tvFolders);
                CheckNodes(tvFolders.Nodes);
            }
            finally
            {
                _fillingTree = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks the nodes of the stored folders and opens the levels above them.
        /// </summary>
        private void CheckNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                string path = GetFolderPath(node);
                // An exact, case-sensitive match against the path built the same way FolderManager
                // builds it.
                node.Checked = _checkedFolders.Contains(path);
                // Descends only where a stored folder lies below this node. Example: the stored
                // folder @"\\Mailbox\Inbox\Sub" matches the prefix @"\\Mailbox\", then
                // @"\\Mailbox\Inbox\". The trailing backslash keeps "Inbox2" from matching
                // "Inbox". Children are loaded before Expand, so the BeforeExpand handler no
                // longer finds the placeholder and does nothing.
                if (_checkedFolders.Any(f => f.StartsWith(path + "\\")))
                {
                    LoadChildNodes(node);
                    node.Expand();
                    CheckNodes(node.Nodes);
                }
            }
        }

        /// <summary>
        /// A single empty child is the placeholder FolderManager adds for unread subfolders.
        /// </summary>
        private static void LoadChildNodes(TreeNode node)
        {
            if (node.Nodes.Count == 1 && node.Nodes[0].Text == "")
            {
                // The placeholder is removed before the real subfolders are added, so it never
                // appears as a folder.
                node.Nodes.Clear();
                FolderManager.AddChildNodes(node);
            }
        }

        /// <summary>
        /// Built like FolderManager builds a lookup path: the root node's text (a full folder path)
        /// plus "\" and the escaped name of each level below it.
        /// </summary>
        private static string GetFolderPath(TreeNode node)
        {
            // Example: node "A/B" under "Inbox" under root @"\\Mailbox". The loop builds "\Inbox\"
            // plus the escaped "A/B" from the bottom up. The root's text is then prefixed without
            // escaping.
            var path = "";
            while (node.Parent != null)
            {
                path = "\\" + node.Text.ReplaceSlashesWithEntities() + path;
                node = node.Parent;
            }
            return node.Text + path;
        }

        private void tvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Only the first expansion reads Outlook, because later calls find no placeholder.
                LoadChildNodes(e.Node);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void tvFolders_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_fillingTree) return;

            string path = GetFolderPath(e.Node);
            // Removing first keeps each path in the list at most once. Unchecking removes the
            // path, and checking again moves it to the end.
            _checkedFolders.Remove(path);
            if (e.Node.Checked) _checkedFolders.Add(path);
            // The first folder feeds the parent folder placeholders of the preview.
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            // Uses the box contents, not the profile's stored patterns, so unsaved edits show at
            // once. With no folder checked, "" is passed as the folder.
            lblPreviewPath.Text = SelectedProfile.StorageManager.GetTestPath(tbFixedPath.Text, tbSubfolders.Text, tbFilename.Text,
                _previewFilename, _previewSubject, _checkedFolders.FirstOrDefault() ?? "");
        }

        private void Pattern_TextChanged(object sender, EventArgs e)
        {
            // UpdatePreview dereferences SelectedProfile, so text changes raised before it is
            // assigned are ignored.
            if (SelectedProfile != null) UpdatePreview();
        }

        /// <summary>
        /// Remembers which of the two pattern boxes a placeholder goes into.
        /// </summary>
        private void PatternBox_Enter(object sender, EventArgs e)
        {
            // The cast requires that this handler is attached only to TextBoxes.
            _patternBox = (TextBox)sender;
        }

        private void btnInsertPlaceholder_Click(object sender, EventArgs e)
        {
            // SelectedText replaces the current selection or inserts at the caret. Focus returns
            // the caret to that box.
            _patternBox.SelectedText = (string)cboPlaceholders.SelectedItem;
            _patternBox.Focus();
        }

        private void btnPreviewFileName_Click(object sender, EventArgs e)
        {
            using (var frm = new frmPreviewFileName { PreviewFileName = _previewFilename, PreviewSubject = _previewSubject })
            {
                frm.ShowDialog();
                // Both values are read back however the dialog was closed, so frmPreviewFileName
                // decides what these properties hold on cancel.
                _previewFilename = frm.PreviewFileName;
                _previewSubject = frm.PreviewSubject;
            }
            UpdatePreview();
        }

        private void btnSelectFixedPath_Click(object sender, EventArgs e)
        {
            // The browser opens at the current fixed path.
            using (var dlg = new FolderBrowserDialog { SelectedPath = tbFixedPath.Text })
            {
                if (dlg.ShowDialog() == DialogResult.OK) tbFixedPath.Text = dlg.SelectedPath;
            }
        }

        private void btnSelectProgram_Click(object sender, EventArgs e)
        {
            SelectFile(tbProgramFilename);
        }

        private void btnSelectSound_Click(object sender, EventArgs e)
        {
            SelectFile(tbSoundFilename);
        }

        private static void SelectFile(TextBox textBox)
        {
            // Presetting FileName opens the dialog on the current file.
            using (var dlg = new OpenFileDialog { FileName = textBox.Text })
            {
                if (dlg.ShowDialog() == DialogResult.OK) textBox.Text = dlg.FileName;
            }
        }

        private void btnSelectEmailFolder_Click(object sender, EventArgs e)
        {
            using (var frm = new frmSelectEmailFolder())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The escaped path is kept for saving, and the box shows the readable form.
                    // Choosing a folder also turns on moving, because the folder is only used for
                    // that.
                    _newEmailFolder = frm.SelectedFolder;
                    tbNewEmailFolder.Text = _newEmailFolder.ReplaceEntitiesWithSlashes();
                    chkMoveEmail.Checked = true;
                }
            }
        }

        /// <summary>
        /// frmForwarding writes its items straight into the profile on OK; they reach Profile.json
        /// only when this form is closed with OK too.
        /// </summary>
        private void btnForwarding_Click(object sender, EventArgs e)
        {
            using (var frm = new frmForwarding { SelectedProfile = SelectedProfile })
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Copies every control back into the profile in the same groups that Load filled, then
        /// saves. No value is checked here.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            Profile p = SelectedProfile;

            p.Name = tbName.Text;
            p.Comment = tbComment.Text;

            // Stores a copy, so the profile does not share the form's list.
            p.FolderManager.CheckedFoldersList = _checkedFolders.ToList();
            p.FolderManager.IncludingSubFolders = chkIncludingSubFolders.Checked;

            p.Filter.Sender = vwFilterSenderName.FilterTextC;
            p.Filter.SenderNameDNC = vwFilterSenderName.FilterTextDNC;
            p.Filter.Address = vwFilterSenderAddress.FilterTextC;
            p.Filter.SenderAddressDNC = vwFilterSenderAddress.FilterTextDNC;
            p.Filter.RecipientName = vwFilterRecipientName.FilterTextC;
            p.Filter.RecipientNameDNC = vwFilterRecipientName.FilterTextDNC;
            p.Filter.RecipientAddress = vwFilterRecipientAddress.FilterTextC;
            p.Filter.RecipientAddressDNC = vwFilterRecipientAddress.FilterTextDNC;
            p.Filter.Subject = vwFilterSubject.FilterTextC;
            p.Filter.SubjectDNC = vwFilterSubject.FilterTextDNC;
            p.Filter.Filename = vwFilterFileName.FilterTextC;
            p.Filter.FilenameDNC = vwFilterFileName.FilterTextDNC;
            p.Filter.MessageHeader = vwFilterMessageHeader.FilterTextC;
            p.Filter.MessageHeaderDNC = vwFilterMessageHeader.FilterTextDNC;
            p.Filter.Body = vwFilterBody.FilterTextC;
            p.Filter.BodyDNC = vwFilterBody.FilterTextDNC;
            p.Filter.FileSize = vwFilterFileSize.FileSizeFilter;
            p.Filter.EvaluateLeadingAndTrailingSpaces = chkEvaluateLeadingAndTrailingSpaces.Checked;

            p.PreviewFilename = _previewFilename;
            p.PreviewSubject = _previewSubject;
            p.StorageManager.FixedPath = tbFixedPath.Text;
            p.StorageManager.Subfolders = tbSubfolders.Text;
            p.StorageManager.Filename = tbFilename.Text;
            // The reverse of Load's cast: list position becomes enum value.
            p.StorageManager.ExistsOption = (StorageManager.FileExistsOption)cboExistsOption.SelectedIndex;
            p.StorageManager.SaveAllAttachments = chkSaveAllAttachments.Checked;
            p.StorageManager.PreserveLastModifiedDate = chkPreserveLastModifiedDate.Checked;
            p.StorageManager.PreserveLastAccessedDate = chkPreserveLastAccessedDate.Checked;

            ExecutionManager execution = p.ExecutionManager;
            execution.ReadStateOption = (ExecutionManager.ReadStateOptions)cboReadState.SelectedIndex;
            execution.RunProgram = chkRunProgram.Checked;
            execution.ProgramFilename = tbProgramFilename.Text;
            execution.ProgramParameter = tbProgramParameter.Text;
            execution.ProgramHidden = chkProgramHidden.Checked;
            execution.MoveEmail = chkMoveEmail.Checked;
            execution.NewEmailFolder = _newEmailFolder;
            execution.ForwardItems.Active = chkForward.Checked;
            execution.ReplaceExtractedAttachments = chkReplaceExtractedAttachments.Checked;
            // The value fits in int because Maximum is int.MaxValue.
            execution.ReplacementPostponement = (int)nudReplacementPostponement.Value;
            execution.PlaySound = chkPlaySound.Checked;
            execution.SoundFilename = tbSoundFilename.Text;

            ZipManager z = p.ZipManager;
            z.UnpackZipArchives = chkUnpackZipArchives.Checked;
            // An empty box is stored as "" without encrypting, matching Load's empty check.
            z.Password = tbPassword.Text == "" ? "" : Decryption.EncryptionHelper.Encrypt(tbPassword.Text, cPasswordKey);
            z.FilterForFilename = vwZipFilterFileName.FilterTextC;
            z.FilterForFilenameDNC = vwZipFilterFileName.FilterTextDNC;
            z.EvaluateLeadingAndTrailingSpaces = chkZipEvaluateLeadingAndTrailingSpaces.Checked;
            z.StoreZipArchive = chkStoreZipArchive.Checked;
            // DynamicName only when its button is checked; otherwise OriginalName.
            z.ZIPArchiveNameToUse = rbtnDynamicName.Checked ? ZipManager.ZIPArchiveNames.DynamicName : ZipManager.ZIPArchiveNames.OriginalName;
            z.IncludeNameOfZIPArchive = chkIncludeNameOfZIPArchive.Checked;
            z.ExtractFilesToSubFolder = chkExtractFilesToSubFolder.Checked;

            // Writes all profiles, including this changed one.
            App.Instance.SaveProfiles();
        }
    }
}
