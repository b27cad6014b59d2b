/*
 * Drives the profile settings form the way the main window opens it. Open shows the form with a
 * profile and pumps the message loop once, so its Shown work fills the folder tree. The tests then
 * look up controls by name through C and set them directly. One test fills every tab, clicks OK,
 * reloads the profiles from storage and compares each value. It then reopens the form on the
 * reloaded profile to check that the controls show the same values. The other test checks that the
 * preview label matches the path StorageManager builds for a real mail.
 */
using OAEShared;
using OutlookAttachmentExtractor;
using OutlookAttachmentExtractor.Forms;
using OutlookAttachmentExtractor.UserControls;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OAE.Tests
{
    /// <summary>
    /// The profile editor (frmProfileSettings) as frmMain opens it.
    /// </summary>
    public class ProfileEditorTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the values from before
        /// this test switched them.
        /// </summary>
        private readonly (bool, bool) _options = (Options.Instance.UseOwnOutlookInstance, Options.Instance.UseRedemption);

        public ProfileEditorTests() => (Options.Instance.UseOwnOutlookInstance, Options.Instance.UseRedemption) = (true, false);

        public void Dispose() => (Options.Instance.UseOwnOutlookInstance, Options.Instance.UseRedemption) = _options;

        /// <summary>
        /// Searches the whole control tree by name; Single throws when the name is missing or
        /// repeated, and the cast throws for a control of another type, so a renamed control fails
        /// the test at once.
        /// </summary>
        private static T C<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Shows the form with its profile; Shown (the folder tree) runs from the message loop.</summary>
        private static frmProfileSettings Open(Profile profile)
        {
            var form = new frmProfileSettings { SelectedProfile = profile };
            form.Show();
            // Lets the queued Shown event run, which fills the folder tree before a test reads it.
            Application.DoEvents();
            return form;
        }

        private static TreeNode Inbox(Form form)
        {
            // Store nodes carry the \\Store form as their text; the store is expanded before its
            // children are read.
            var store = C<TreeView>(form, "tvFolders").Nodes.Cast<TreeNode>().Single(n => n.Text == @"\\Mailbox");
            store.Expand();
            return store.Nodes.Cast<TreeNode>().Single(n => n.Text == "Inbox");
        }

        [Fact]
        public void Ok_WritesEveryTabIntoProfileJson_AndTheFormShowsItAgain()
        {
            TestMailbox.Create();
            // Loads the profiles into the app instance, and the new profile is added to that list.
            App.Instance.LoadProfiles();
            var profile = App.Instance.Profiles.Add();
            // Between 2 KB and 3 MB, with a different unit on each side, so a mix-up of the two
            // values would show in the units checked below.
            var size = new FileSizeFilter { Operator = FileSizeFilter.ComparisonOperators.Between, Value1 = new FileSizeValue { Value = 2, Unit = FileSizeValue.Units.KB }, Value2 = new FileSizeValue { Value = 3, Unit = FileSizeValue.Units.MB } };
            using (var form = Open(profile))
            {
                C<TextBox>(form, "tbName").Text = "Invoices";
                // Checking the node is expected to put the folder into CheckedFoldersList as
                // \\Mailbox\Inbox.
                Inbox(form).Checked = true;
                // FilterTextC holds the terms that must appear and FilterTextDNC those that must
                // not; they are expected to land in Subject and SubjectDNC.
                C<ucFilterGroup>(form, "vwFilterSubject").FilterTextC = "invoice<OR>bill";
                C<ucFilterGroup>(form, "vwFilterSubject").FilterTextDNC = "spam";
                C<ucFilterGroupFileSize>(form, "vwFilterFileSize").FileSizeFilter = size;
                C<TextBox>(form, "tbFixedPath").Text = "/tmp/invoices";
                C<TextBox>(form, "tbSubfolders").Text = "<SenderName>";
                C<TextBox>(form, "tbFilename").Text = "<Subject>_<FileName>";
                // Index 2 of the read-state list is expected to be saved as
                // MarkAsReadSuppressReceipt.
                C<ComboBox>(form, "cboReadState").SelectedIndex = 2;
                C<TextBox>(form, "tbPassword").Text = "s3cret";
                // OK writes the profile; the assertions read it back through Profiles.Load rather
                // than from the object the form edited.
                C<Button>(form, "btnOk").PerformClick();
            }

            var saved = Profiles.Load().List.Single(p => p.Id == profile.Id);
            Assert.Equal("Invoices", saved.Name);
            Assert.Equal(new[] { @"\\Mailbox\Inbox" }, saved.FolderManager.CheckedFoldersList);
            Assert.Equal(("invoice<OR>bill", "spam"), (saved.Filter.Subject, saved.Filter.SubjectDNC));
            Assert.Equal((size.Operator, 2, FileSizeValue.Units.KB, 3, FileSizeValue.Units.MB),
                (saved.Filter.FileSize.Operator, saved.Filter.FileSize.Value1.Value, saved.Filter.FileSize.Value1.Unit, saved.Filter.FileSize.Value2.Value, saved.Filter.FileSize.Value2.Unit));
            Assert.Equal(("/tmp/invoices", "<SenderName>", "<Subject>_<FileName>"), (saved.StorageManager.FixedPath, saved.StorageManager.Subfolders, saved.StorageManager.Filename));
            Assert.Equal(ExecutionManager.ReadStateOptions.MarkAsReadSuppressReceipt, saved.ExecutionManager.ReadStateOption);
            // The stored password has to differ from the typed text yet decrypt back to it below.
            Assert.NotEqual("s3cret", saved.ZipManager.Password);
            // The key FileWriter extracts with.
            Assert.Equal("s3cret", Decryption.EncryptionHelper.Decrypt(saved.ZipManager.Password, "ENCRYPTION_KEY_PLACEHOLDER"));

            // Reopened on the reloaded profile, so every value shown has gone through storage; the
            // password box is expected to show the decrypted text.
            using (var form = Open(saved))
            {
                Assert.Equal("Invoices", C<TextBox>(form, "tbName").Text);
                Assert.True(Inbox(form).Checked);
                Assert.Equal("spam", C<ucFilterGroup>(form, "vwFilterSubject").FilterTextDNC);
                Assert.Equal(FileSizeValue.Units.MB, C<ucFilterGroupFileSize>(form, "vwFilterFileSize").FileSizeFilter.Value2.Unit);
                Assert.Equal("<Subject>_<FileName>", C<TextBox>(form, "tbFilename").Text);
                Assert.Equal(2, C<ComboBox>(form, "cboReadState").SelectedIndex);
                Assert.Equal("s3cret", C<TextBox>(form, "tbPassword").Text);
            }
        }

        [Fact]
        public void PreviewPath_IsThePathTheProcessorBuildsForSuchAMail()
        {
            var root = TestMailbox.Create();
            // The ampersand in the subject exercises the label's escaping, and the mail sits two
            // folder levels below the store.
            TestMailbox.AddMail(root, "Mailbox/Inbox/Sub", "Re: Offer & Order 7", DateTime.Now, ("Offer 7.pdf", new byte[3]));
            // Read back through a new Outlook application; Outlook collections are 1-based, so
            // Items[1] is the only mail.
            Outlook.MailItem mail = new Outlook.Application().Session.Folders["Mailbox"].Folders["Inbox"].Folders["Sub"].Items[1];
            var attachment = mail.Attachments[1];
            // The preview works from these two fields rather than from a mail, so they are copied
            // from the real mail and its attachment.
            var profile = new Profile { PreviewFilename = attachment.FileName, PreviewSubject = mail.Subject };
            profile.FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox\Sub");
            profile.StorageManager.FixedPath = Path.Combine(root, "Saved");
            // Levels count upward from the mail's folder, so for this mail {1} is Sub and {2} is
            // Inbox, as the property reader test shows for a mail in Inbox.
            profile.StorageManager.Subfolders = @"<ParentFolderName{2}>\<Subject>";
            profile.StorageManager.Filename = "<FileName>_<ParentFolderName{1}>";

            using (var form = Open(profile))
            {
                // The label spaces the separators and doubles "&".
                var preview = C<Label>(form, "lblPreviewPath").Text.Replace(" \\ ", "\\").Replace("&&", "&");
                // The path the processor builds for the same mail and attachment must equal the
                // normalised label text.
                Assert.Equal(profile.StorageManager.GetStoragePathCombined(mail, attachment), preview);
            }
        }
    }
}
