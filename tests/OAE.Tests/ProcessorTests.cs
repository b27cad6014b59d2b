/*
 * Runs the processor's regular pass end to end and checks its effects. Each test builds a fresh
 * mailbox and a saved profile through Setup, constructs frmMain, and adds a mail to the mailbox.
 * It then calls the private RunProcessor or tmrMain_Tick by reflection. Afterwards it checks the
 * files in the target folder, the regular log and the mail file. Setup writes both the profile
 * list and the Options singleton to storage, so tests that change the profile afterwards save a
 * list holding it again before creating the form. The two Options values the tests switch are
 * captured when xUnit creates the test instance and assigned back by Dispose after each test.
 */
using OAEShared;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace OAE.Tests
{
    /// <summary>
    /// The processor's regular run (OAEProcessor.frmMain.RunProcessor, as its timer calls it) on the
    /// stand-in mailbox.
    /// </summary>
    public class ProcessorTests : IDisposable
    {
        /// <summary>
        /// Attachment content shared by the tests; the save assertions compare each written file
        /// byte for byte against it.
        /// </summary>
        private static readonly byte[] Data = Encoding.ASCII.GetBytes("invoice");

        /// <summary>
        /// Captured per test, since xUnit builds a new instance for each test method; Setup and the
        /// tick test overwrite and save both values.
        /// </summary>
        private readonly (bool, bool) _options = (Options.Instance.UseOwnOutlookInstance, Options.Instance.UseRedemption);

        /// <summary>
        /// Assigns the captured pair back to the Options singleton in one tuple assignment once the
        /// test has finished.
        /// </summary>
        public void Dispose() => (Options.Instance.UseOwnOutlookInstance, Options.Instance.UseRedemption) = _options;

        /// <summary>A fresh mailbox, the options the run reloads, and a profile on Mailbox\Inbox saving to a fresh folder.</summary>
        private static (string Root, string Target, Profile Profile) Setup(bool useRedemption)
        {
            var root = TestMailbox.Create();
            // The target folder lies inside the new mailbox root, so each test saves into a folder
            // of its own.
            var target = Path.Combine(root, "Saved");
            var profiles = new Profiles();
            var profile = profiles.Add();
            // Ten minutes old, so mails dated a few seconds ahead are newer than the profile; the
            // skip test shows that a profile younger than a mail does not take it.
            profile.CreationTime = DateTime.Now.AddMinutes(-10);
            // Folder paths use the store-qualified form \\Store\Folder, the same form the log's
            // EmailFolderPath records.
            profile.FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox");
            profile.StorageManager.FixedPath = target;
            // Tests that change the profile after this point save a list holding it again before
            // the form is created.
            profiles.Save();
            (Options.Instance.UseOwnOutlookInstance, Options.Instance.UseRedemption) = (true, useRedemption);
            // Saved as well, because the run reloads the options rather than reading these
            // in-memory values.
            Options.Instance.Save();
            return (root, target, profile);
        }

        /// <summary>
        /// RunProcessor is non-public, so it is reached through reflection; an exception inside it
        /// arrives wrapped in TargetInvocationException and fails the test.
        /// </summary>
        private static void Run(OAEProcessor.frmMain processor) =>
            typeof(OAEProcessor.frmMain).GetMethod("RunProcessor", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(processor, null);

        /// <summary>
        /// Reads back from storage what was logged as regular processing.
        /// </summary>
        private static ProcessedItem[] Log() => ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Regular).Items.ToArray();

        [Fact]
        public void Run_SavesTheAttachmentOfANewMail_AndLogsIt()
        {
            var (root, target, profile) = Setup(false);
            using (var processor = new OAEProcessor.frmMain())
            {
                // Added after the form is built and dated two seconds ahead, so it falls after the
                // point from which the run checks mail.
                TestMailbox.AddMail(root, "Mailbox/Inbox", "Invoice", DateTime.Now.AddSeconds(2), ("a.txt", Data));
                Run(processor);
            }

            Assert.Equal(Data, File.ReadAllBytes(Path.Combine(target, "a.txt")));
            // Single fails on zero entries or on several, so exactly one log entry is required.
            var item = Assert.Single(Log());
            Assert.Equal(ProcessedItem.ItemProcessStatus.Success, item.ProcessStatus);
            // The entry must name the profile that saved the file.
            Assert.Equal(profile.Id, item.ProfileId);
        }

        [Fact]
        public void RunWithRedemption_SavesTheAttachmentOfAMailInASubfolder()
        {
            var (root, target, profile) = Setup(true);
            // Set after Setup saved the list, so a list holding only this profile is saved again
            // before the form exists.
            profile.FolderManager.IncludingSubFolders = true;
            new Profiles { List = { profile } }.Save();
            using (var processor = new OAEProcessor.frmMain())
            {
                // Placed in a subfolder of the checked Inbox; the test relies on the subfolder
                // option for the run to reach it.
                TestMailbox.AddMail(root, "Mailbox/Inbox/Sub", "Invoice", DateTime.Now.AddSeconds(2), ("b.txt", Data));
                Run(processor);
            }

            Assert.Equal(Data, File.ReadAllBytes(Path.Combine(target, "b.txt")));
            // The log records the subfolder the mail was found in, not the checked parent folder.
            Assert.Equal(@"\\Mailbox\Inbox\Sub", Assert.Single(Log()).EmailFolderPath);
        }

        [Fact]
        public void Run_UnpacksAZipWithAFolderEntry_AndMarksTheMailRead()
        {
            var (root, target, profile) = Setup(false);
            profile.ZipManager.UnpackZipArchives = true;
            profile.ExecutionManager.ReadStateOption = ExecutionManager.ReadStateOptions.MarkAsRead;
            new Profiles { List = { profile } }.Save();
            string mail;
            using (var processor = new OAEProcessor.frmMain())
            {
                // The archive holds the data under a folder entry; the assertion below expects it
                // at sub\a.txt under the target, so the entry's folder is kept.
                mail = TestMailbox.AddMail(root, "Mailbox/Inbox", "Zipped", DateTime.Now.AddSeconds(2), ("docs.zip", TestMailbox.ZipWithAFolder(Data)));
                Run(processor);
            }

            Assert.Equal(Data, File.ReadAllBytes(Path.Combine(target, "sub", "a.txt")));
            Assert.Equal(ProcessedItem.ItemProcessStatus.Success, Assert.Single(Log()).ProcessStatus);
            // The read state is kept as a header line in the mail file whose path AddMail
            // returned; MarkAsRead shows up there as UnRead false.
            Assert.Contains("X-OAE-UnRead: false", File.ReadAllText(mail));
        }

        [Fact]
        public void Run_TakesTheMailSinceTheOldestLoggedOne()
        {
            var (root, target, profile) = Setup(false);
            // Earlier than the April mail, so the profile's own age does not exclude that mail.
            profile.CreationTime = new DateTime(2024, 1, 1);
            new Profiles { List = { profile } }.Save();
            var log = new ProcessedItems(ProcessedItem.ItemProcessType.Regular);
            // The only logged item was received on 5 March, and the run starts looking from that
            // date.
            log.Add(new ProcessedItem { Id = "old", ReceivedDate = new DateTime(2024, 3, 5, 10, 0, 0) });
            log.Save(ProcessedItem.ItemProcessType.Regular);
            // Added before the form exists and dated long in the past, yet the test expects it to
            // be taken because it falls after the oldest logged receipt.
            TestMailbox.AddMail(root, "Mailbox/Inbox", "April", new DateTime(2024, 4, 1, 9, 0, 0), ("april.txt", Data));
            using (var processor = new OAEProcessor.frmMain())
                Run(processor);

            Assert.Equal(Data, File.ReadAllBytes(Path.Combine(target, "april.txt")));
        }

        [Fact]
        public void Tick_EndsALinkEditingRunThatFails()
        {
            // Called only for the fresh mailbox and the saved options; the returned values are not
            // used.
            Setup(false);
            // No Outlook is running, so the link editor fails.
            Options.Instance.UseOwnOutlookInstance = false;
            Options.Instance.Save();
            // Marks a link-editing pass as running and unfinished, the state the tick has to clear
            // when that pass fails.
            IPCInfo.CurrentProcess = IPCInfo.Processes.LinkEditor;
            IPCInfo.PostProcessingFinished = false;
            // The tick handler is non-public and takes a sender and EventArgs; it is given a null
            // sender here.
            using (var processor = new OAEProcessor.frmMain())
                typeof(OAEProcessor.frmMain).GetMethod("tmrMain_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(processor, new object[] { null, EventArgs.Empty });

            // The failed pass must leave no process marked as running.
            Assert.Equal(IPCInfo.Processes.None, IPCInfo.CurrentProcess);
            Assert.True(IPCInfo.PostProcessingFinished);
        }

        [Fact]
        public void Run_SkipsProcessedAndOldMail_AndMailOlderThanItsProfile()
        {
            var (root, target, _) = Setup(false);
            var processed = TestMailbox.AddMail(root, "Mailbox/Inbox", "Done", DateTime.Now.AddSeconds(2), ("done.txt", Data));
            var ids = ProcessedIDs.Load();
            // The first mail's entry id is registered as processed under the Inbox path, so the
            // run has to skip it.
            ids.AddId(TestMailbox.EntryId("Mailbox/Inbox", processed), @"\\Mailbox\Inbox");
            ids.Save();
            // Dated a minute ago and added before the form is created, so it lies before the point
            // the run checks from.
            TestMailbox.AddMail(root, "Mailbox/Inbox", "Old", DateTime.Now.AddMinutes(-1), ("old.txt", Data));
            var profiles = Profiles.Load();
            var young = profiles.Add();
            // Created an hour in the future, so every mail in this test is older than this
            // profile.
            young.CreationTime = DateTime.Now.AddHours(1);
            young.FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox\Sub");
            young.StorageManager.FixedPath = target;
            profiles.Save();
            using (var processor = new OAEProcessor.frmMain())
            {
                // Falls under the young profile's Sub folder; the first profile checks Inbox
                // itself.
                TestMailbox.AddMail(root, "Mailbox/Inbox/Sub", "Early", DateTime.Now.AddSeconds(2), ("early.txt", Data));
                Run(processor);
            }

            Assert.False(File.Exists(Path.Combine(target, "done.txt")), "a processed mail was taken again");
            Assert.False(File.Exists(Path.Combine(target, "old.txt")), "a mail older than the last check was taken");
            Assert.False(File.Exists(Path.Combine(target, "early.txt")), "a profile took a mail older than itself");
            // Only the mail older than its profile is looked at, and logged without a profile.
            var item = Assert.Single(Log());
            // The mail skipped for its profile's age is still logged once, with an empty profile
            // id and status None; the other two mails leave no entry.
            Assert.Equal(("early.txt", Guid.Empty, ProcessedItem.ItemProcessStatus.None), (item.OriginalAttachmentName, item.ProfileId, item.ProcessStatus));
        }
    }
}
