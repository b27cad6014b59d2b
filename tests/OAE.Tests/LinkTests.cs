/*
 * Runs the link editors on a test mailbox whose mails hold link attachments that store a file
 * path. Restoring puts linked files back as attachments, adjusting rewrites the stored paths, and
 * preview runs must leave the mail file's bytes untouched. Run saves the settings, calls the
 * editor's Process and reloads the saved LinkEditingInfo, because the results come back only
 * through storage. The editor form and the link delegator are driven as well. The delegator is
 * given the selected mail through an environment variable. Every test switches on the
 * own-Outlook-instance option, and Dispose puts back the value read when the test object was made.
 */
using MimeKit;
using OAEShared;
using OAEShared.LinkFiles;
using OutlookAttachmentExtractor.Forms;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace OAE.Tests
{
    /// <summary>
    /// Link editing as OAEProcessor runs it (LinkEditorO / LinkEditorRDO with the saved LinkEditingInfo)
    /// and the link delegator's restore, on a mail whose attachments were replaced by .attlnk links.
    /// </summary>
    public class LinkTests : IDisposable
    {
        /// <summary>
        /// Read when the test object is created, before the constructor changes it, so Dispose can
        /// put it back.
        /// </summary>
        private readonly bool _ownInstance = Options.Instance.UseOwnOutlookInstance;

        public LinkTests() => Options.Instance.UseOwnOutlookInstance = true;

        public void Dispose() => Options.Instance.UseOwnOutlookInstance = _ownInstance;

        /// <summary>A link as ExecutionManager writes it: the saved file's path, UTF-8 with BOM.</summary>
        private static (string, byte[]) Link(string name, string path) =>
            (name + ExecutionManager.cAttachmentLinkExtension, Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(path)).ToArray());

        /// <summary>The stored mail's attachments as (name, text), by name.</summary>
        private static (string, string)[] Attachments(string mail) =>
            MimeMessage.Load(mail).Attachments.OfType<MimePart>().Select(p =>
            {
                // Each part's content is decoded and read as UTF-8 with the byte order mark
                // stripped. A link then compares equal to its plain path, and a restored file to
                // its text.
                var stream = new MemoryStream();
                p.Content.DecodeTo(stream);
                return (p.FileName, Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
            }).OrderBy(a => a.Item1).ToArray();

        /// <summary>Saves the run's settings for Mailbox\Inbox, runs the editor and returns the saved result.</summary>
        private static LinkEditingInfo Run(LinkEditingInfo info, bool useRedemption)
        {
            info.FolderSource.Source = FolderSource.Sources.someFolders;
            // Add appends, so each call passes a fresh info.
            info.FolderSource.Folders.Add(@"\\Mailbox\Inbox");
            // The editors take no arguments, so the settings reach them only through this save.
            info.Save();
            // Cleared so a cancel flag left set by another test cannot stop this run.
            IPCInfo.CancelPostProcessing = false;
            (useRedemption ? (LinkEditor)new LinkEditorRDO() : new LinkEditorO()).Process();
            // The status infos of the run are read back from the saved file.
            return LinkEditingInfo.Load();
        }

        [Fact]
        public void Restore_PutsTheExistingFileBack_ReportsTheMissingOne_PreviewChangesNothing()
        {
            var root = TestMailbox.Create();
            var saved = Path.Combine(root, "a.txt");
            var missing = Path.Combine(root, "b.txt");
            File.WriteAllText(saved, "invoice");
            // Two links: a.txt points at an existing file, and b.txt at a path that was never
            // written.
            var mail = TestMailbox.AddMail(root, "Mailbox/Inbox", "Invoice", DateTime.Now, Link("a.txt", saved), Link("b.txt", missing));
            // The raw bytes are kept to prove that the preview leaves the mail file as it was.
            var original = File.ReadAllBytes(mail);
            void Check(LinkEditingInfo result)
            {
                // There is one status per mail. In both modes it carries no error, not all files
                // exist, the missing path is b.txt's, and the subject is the mail's.
                var status = Assert.Single(result.StatusInfos);
                Assert.Equal((true, false, missing, "Invoice"), (status.ErrorMsg == null, status.AllFilesExist, status.PathOfMissingFile, status.Subject));
            }

            Check(Run(new LinkEditingInfo { Task = LinkEditingInfo.Tasks.RestoreAttachments, Preview = true }, false));
            Assert.Equal(original, File.ReadAllBytes(mail));

            Check(Run(new LinkEditingInfo { Task = LinkEditingInfo.Tasks.RestoreAttachments, Preview = false }, false));
            // After the real run the existing file replaces its link, while b.txt's link stays.
            // Attachments are compared sorted by name.
            Assert.Equal(new[] { ("a.txt", "invoice"), ("b.txt.attlnk", missing) }, Attachments(mail));
        }

        [Fact]
        public void Restore_InALimitedPeriod_TakesTheMailOfThePeriod()
        {
            var root = TestMailbox.Create();
            var saved = Path.Combine(root, "a.txt");
            File.WriteAllText(saved, "invoice");
            // The mail's received time falls inside the From–To period below, so the limited run
            // still takes it.
            var mail = TestMailbox.AddMail(root, "Mailbox/Inbox", "March", new DateTime(2024, 3, 5, 10, 0, 0), Link("a.txt", saved));
            var period = new PeriodInfo { LimitPeriod = true, DateFrom = new DateTime(2024, 3, 4), DateTo = new DateTime(2024, 3, 10) };

            Run(new LinkEditingInfo { Task = LinkEditingInfo.Tasks.RestoreAttachments, Preview = false, Period = period }, false);
            Assert.Equal(new[] { ("a.txt", "invoice") }, Attachments(mail));
        }

        [Fact]
        public void Adjust_RewritesTheLinks_OnlyWhereTheNewFileExistsIfAsked_PreviewChangesNothing()
        {
            var root = TestMailbox.Create();
            string Old(string name) => Path.Combine(root, "old", name);
            string New(string name) => Path.Combine(root, "new", name);
            // Only the new a.txt exists; c.txt exists in neither folder.
            Directory.CreateDirectory(New(""));
            File.WriteAllText(New("a.txt"), "invoice");
            var mail = TestMailbox.AddMail(root, "Mailbox/Inbox", "Invoice", DateTime.Now, Link("a.txt", Old("a.txt")), Link("c.txt", Old("c.txt")));
            var original = File.ReadAllBytes(mail);
            LinkEditingInfo Info(bool preview, bool onlyIfExists) => new LinkEditingInfo
            {
                Task = LinkEditingInfo.Tasks.AdjustPath, Preview = preview, OldPathPart = Old(""), NewPathPart = New(""), AdjustPathOnlyIfFileExists = onlyIfExists
            };

            // The preview uses the RDO editor. c.txt is reported missing at its new path, the
            // place the adjusted link would point to.
            var status = Assert.Single(Run(Info(true, false), true).StatusInfos);
            Assert.Equal((true, false, New("c.txt")), (status.ErrorMsg == null, status.AllFilesExist, status.PathOfMissingFile));
            Assert.Equal(original, File.ReadAllBytes(mail));

            // With AdjustPathOnlyIfFileExists only a.txt, whose new file exists, is rewritten, and
            // c.txt keeps its old path.
            Run(Info(false, true), true);
            Assert.Equal(new[] { ("a.txt.attlnk", New("a.txt")), ("c.txt.attlnk", Old("c.txt")) }, Attachments(mail));

            // Without that condition the other editor rewrites c.txt too, so both editors are run
            // against the same stored links.
            Run(Info(false, false), false);
            Assert.Equal(new[] { ("a.txt.attlnk", New("a.txt")), ("c.txt.attlnk", New("c.txt")) }, Attachments(mail));
        }

        [Fact]
        public void Editor_ShowsTheFoldersOfTheLastRun_AndKeepsThemForTheNext()
        {
            TestMailbox.Create();
            var folders = new[] { @"\\Mailbox\Inbox" };
            // The folder choice of an earlier run is saved before the form opens, so the form must
            // load it to show it.
            new LinkEditingInfo { FolderSource = { Source = FolderSource.Sources.someFolders, Folders = folders.ToList() } }.Save();
            using (var editor = new frmLinkEditor { Task = LinkEditingInfo.Tasks.RestoreAttachments })
            using (var timer = new Timer { Interval = 50 })
            {
                editor.Show();
                // Pumps messages so the form finishes loading before its folder list is read.
                Application.DoEvents();
                Assert.Equal(folders, ((ListView)editor.Controls.Find("lvFolders", true).Single()).Items.Cast<ListViewItem>().Select(i => i.Text));
                // Closes the progress dialog the preview opens.
                timer.Tick += (s, e) => Application.OpenForms.OfType<frmLinkEditorProgress>().SingleOrDefault()?.Close();
                // The timer runs before the click, so its ticks are already due while the
                // preview's dialog is shown.
                timer.Start();
                ((Button)editor.Controls.Find("btnPreview", true).Single()).PerformClick();
            }
            // Running the preview stores the folder list again, and it must come back unchanged.
            Assert.Equal(folders, LinkEditingInfo.Load().FolderSource.Folders);
        }

        [Fact]
        public void LinkDelegator_RestoresTheLinkedFileIntoTheSelectedMail()
        {
            var root = TestMailbox.Create();
            var saved = Path.Combine(root, "a.txt");
            File.WriteAllText(saved, "invoice");
            // b.txt is an ordinary attachment, and a.txt is a link to the saved file.
            var mail = TestMailbox.AddMail(root, "Mailbox/Inbox", "Invoice", DateTime.Now, ("b.txt", Encoding.ASCII.GetBytes("other")), Link("a.txt", saved));
            var outlook = new Microsoft.Office.Interop.Outlook.Application();
            // The delegator finds the selected mail through this variable; here the mail's file
            // path is passed as its entry id.
            Environment.SetEnvironmentVariable("OAE_SELECTED_ENTRYID", mail);
            try
            {
                // The restore hands back a new entry id, which must still resolve to the same mail
                // through the Outlook session.
                Assert.True(OAELinkDelegator.LinkDelegator.GetCouldRestoreAttachmentWithRDO(outlook, saved, out var newEntryID));
                Assert.Equal("Invoice", (string)outlook.Session.GetItemFromID(newEntryID).Subject);
            }
            finally
            {
                // Cleared in finally so no later test sees a selected mail.
                Environment.SetEnvironmentVariable("OAE_SELECTED_ENTRYID", null);
            }
            // The linked file is back as a.txt, next to the untouched b.txt.
            Assert.Equal(new[] { ("a.txt", "invoice"), ("b.txt", "other") }, Attachments(mail));
        }
    }
}
