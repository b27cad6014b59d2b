/*
 * Runs the catch-up post-processor end to end against a mailbox of .eml files. Each test builds
 * the mailbox and profile through Setup and writes CatchUpSettings. It then launches the
 * post-processor assembly under mono through Start and waits for it to exit. Results are read back
 * from the output folder, the processed-items log, the profile statuses and the .eml files
 * themselves. IPCInfo values set here are seen by the child process and the other way round, so
 * Setup resets them before each run, and the cancel tests drive the run through them. The theories
 * run once through the Outlook object model and once through Redemption, chosen by UseRedemption
 * in Options.json.
 */
using MimeKit;
using OAEShared;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace OAE.Tests
{
    /// <summary>
    /// Catch-up runs of OAEPostProcessor.exe, started as the main window starts it: the settings
    /// in CatchUpSettings.json, the exe run as a process with this test's environment.
    /// </summary>
    public class CatchUpTests
    {
        /// <summary>
        /// Attachment content used by every mail; the tests compare saved files against these exact
        /// bytes.
        /// </summary>
        private static readonly byte[] Data = { 1, 2, 3 };

        /// <summary>A mailbox with one profile on Mailbox\Inbox and its subfolders saving into root/out.</summary>
        private static (string Root, string Output, Profile Profile) Setup(string options)
        {
            // The output folder lies inside the mailbox root that TestMailbox.Create returns.
            var root = TestMailbox.Create();
            var output = Path.Combine(root, "out");
            // Options.json is replaced by the given JSON, so options written by an earlier test do
            // not carry over.
            File.WriteAllText(AppData.GetAppDataPath("Options.json"), options);
            var profiles = new Profiles();
            var profile = profiles.Add();
            profile.Name = "Catch-up";
            // The checked path begins with the store name; IncludingSubFolders is what brings mail
            // in Inbox/Sub into the first test.
            profile.FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox");
            profile.FolderManager.IncludingSubFolders = true;
            profile.StorageManager.FixedPath = output;
            profiles.Save();
            // The child reports through these values, so they are reset before each run; otherwise
            // a finished flag or count left by an earlier test could satisfy the assertions or end
            // the cancel wait early.
            IPCInfo.CancelPostProcessing = false;
            IPCInfo.PostProcessingFinished = false;
            IPCInfo.PostProcessCurrentCount = 0;
            return (root, output, profile);
        }

        private static Process Start(string tempPath = null)
        {
            // The post-processor is run under mono by its assembly path; UseShellExecute must be
            // false for EnvironmentVariables to take effect.
            var info = new ProcessStartInfo("mono", "\"" + typeof(OAEPostProcessor.frmMain).Assembly.Location + "\"") { UseShellExecute = false };
            // On mono, Path.GetTempPath follows TMPDIR, so this sends the child's temporary files
            // into a folder the test can inspect.
            if (tempPath != null) info.EnvironmentVariables["TMPDIR"] = tempPath;
            return Process.Start(info);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CatchUp_SavesMailOfThePeriodOnly_AndLogsItAsSubsequent(bool useRedemption)
        {
            // The dates trace the period bounds: Feb 20 and Mar 11 lie outside 4 to 10 March,
            // while Mar 10 at 18:00 must be saved, so DateTo covers its whole day. The lastday
            // mail also lies in Inbox/Sub.
            var (root, output, profile) = Setup("{ \"UseRedemption\": " + useRedemption.ToString().ToLower() + " }");
            TestMailbox.AddMail(root, "Mailbox/Inbox", "before", new DateTime(2024, 2, 20, 9, 0, 0), ("before.pdf", Data));
            TestMailbox.AddMail(root, "Mailbox/Inbox", "inside", new DateTime(2024, 3, 5, 9, 0, 0), ("inside.pdf", Data));
            TestMailbox.AddMail(root, "Mailbox/Inbox/Sub", "lastday", new DateTime(2024, 3, 10, 18, 0, 0), ("lastday.pdf", Data));
            TestMailbox.AddMail(root, "Mailbox/Inbox", "after", new DateTime(2024, 3, 11, 9, 0, 0), ("after.pdf", Data));
            new CatchUpSettings
            {
                ProfileIds = { profile.Id },
                PeriodInfo = new PeriodInfo { LimitPeriod = true, DateFrom = new DateTime(2024, 3, 4), DateTo = new DateTime(2024, 3, 10) }
            }.Save();

            // The 60 s limit keeps a hung child from blocking the suite; the assertion fails if
            // the child does not exit in time.
            using (var process = Start())
                Assert.True(process.WaitForExit(60000));

            Assert.Equal(new[] { "inside.pdf", "lastday.pdf" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(n => n));
            // Catch-up items are logged with the Subsequent type, which is how the log is filtered
            // here.
            var logged = ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Subsequent).Items;
            Assert.Equal(new[] { "inside.pdf", "lastday.pdf" }, logged.Select(i => i.OriginalAttachmentName).OrderBy(n => n));
            Assert.All(logged, i => Assert.Equal(ProcessedItem.ItemProcessStatus.Success, i.ProcessStatus));
            Assert.All(logged, i => Assert.Equal(ProcessedItem.ItemProcessType.Subsequent, i.ProcessType));
            var status = ProfileStatusses.Load().Dict[profile.Id];
            Assert.NotEqual(DateTime.MinValue, status.LastCaughtUpTime);
            // The profile status must record the period that was asked for, not the dates of the
            // mails that were found.
            Assert.Equal((new DateTime(2024, 3, 4), new DateTime(2024, 3, 10)), (status.LastCaughtUpFrom, status.LastCaughtUpTo));
            Assert.True(IPCInfo.PostProcessingFinished);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CatchUp_UnpacksAZipWithAFolderEntry_AndMarksTheMailRead(bool useRedemption)
        {
            var (root, output, profile) = Setup("{ \"UseRedemption\": " + useRedemption.ToString().ToLower() + " }");
            // Setup has already saved the profile, so after these changes the profile list is
            // saved again, this time holding only this profile.
            profile.ZipManager.UnpackZipArchives = true;
            profile.ExecutionManager.ReadStateOption = ExecutionManager.ReadStateOptions.MarkAsRead;
            new Profiles { List = { profile } }.Save();
            var mail = TestMailbox.AddMail(root, "Mailbox/Inbox", "zipped", new DateTime(2024, 3, 5, 9, 0, 0), ("docs.zip", TestMailbox.ZipWithAFolder(Data)));
            new CatchUpSettings { ProfileIds = { profile.Id }, PeriodInfo = new PeriodInfo() }.Save();

            using (var process = Start())
                Assert.True(process.WaitForExit(60000));

            // The zip's folder entry must become a subfolder of the output path, holding the
            // unpacked a.txt.
            Assert.Equal(Data, File.ReadAllBytes(Path.Combine(output, "sub", "a.txt")));
            var logged = ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Subsequent).Items;
            Assert.Equal(ProcessedItem.ItemProcessStatus.Success, Assert.Single(logged).ProcessStatus);
            // The read state is checked in the .eml itself, where the mailbox keeps it as an
            // X-OAE-UnRead header.
            Assert.Contains("X-OAE-UnRead: false", File.ReadAllText(mail));
        }

        [Fact]
        public void CatchUpWithRedemption_SavesTheAttachmentOfAMailInAnEncryptedOne_AndLeavesNoTempFile()
        {
            var (root, output, profile) = Setup("{ \"UseRedemption\": true }");
            // The inner mail is added under Drafts, outside the checked Inbox tree, so its
            // attachment can reach the output only through the encrypted copy.
            var embedded = MimeMessage.Load(TestMailbox.AddMail(root, "Mailbox/Drafts", "inner", new DateTime(2024, 3, 5, 9, 0, 0), ("inner.pdf", Data)));
            var content = new MemoryStream();
            // The multipart is written out before embedded.Body is replaced. The MessagePart
            // refers to the same MimeMessage object, so written later it would hold the pkcs7 body
            // instead.
            new Multipart("mixed") { new TextPart("plain") { Text = "encrypted" }, new MessagePart { Message = embedded } }.WriteTo(content);
            embedded.Body = new MimePart("application", "pkcs7-mime") { Content = new MimeContent(new MemoryStream(content.ToArray())) };
            // The same message, now with a pkcs7-mime body, is saved in Inbox as the encrypted
            // mail; the Redemption stub takes that content as the decrypted inner entity.
            embedded.WriteTo(Path.Combine(root, "Mailbox", "Inbox", "encrypted.eml"));
            new CatchUpSettings { ProfileIds = { profile.Id }, PeriodInfo = new PeriodInfo() }.Save();
            var temp = Directory.CreateDirectory(Path.Combine(root, "temp")).FullName;

            using (var process = Start(temp))
                Assert.True(process.WaitForExit(60000));

            Assert.Equal(Data, File.ReadAllBytes(Path.Combine(output, "inner.pdf")));
            // Anything the run wrote under TMPDIR must be gone by the time it exits.
            Assert.Empty(Directory.GetFileSystemEntries(temp));
        }

        [Fact]
        public void Cancel_WhileAnotherProcessHoldsTheSlot_LeavesTheSlotAndItsRunAlone()
        {
            // Marks the shared slot as held by another process; the finally block puts None back
            // so that later tests start with a free slot.
            IPCInfo.CurrentProcess = IPCInfo.Processes.LinkEditor;
            try
            {
                using (var progress = new OutlookAttachmentExtractor.frmCatchUpProgress())
                using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
                {
                    // Answers the demo message; a later tick, while the dialog waits, cancels.
                    timer.Tick += (s, e) => (Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != progress && f.Modal) ?? progress)
                        .Controls.OfType<Button>().First().PerformClick();
                    timer.Start();
                    progress.ShowDialog();
                }
                // Cancelling from this dialog must neither take over the slot nor raise the cancel
                // flag that the other process's run reads.
                Assert.Equal((IPCInfo.Processes.LinkEditor, false), (IPCInfo.CurrentProcess, IPCInfo.CancelPostProcessing));
            }
            finally
            {
                IPCInfo.CurrentProcess = IPCInfo.Processes.None;
            }
        }

        [Fact]
        public void Cancel_StopsTheRunAfterTheCurrentMail()
        {
            // Throttling keeps the run waiting after each saved mail, which is when the cancel comes.
            var (root, output, profile) = Setup("{ \"LimitNumberOfProcessingsPerRun\": true, \"CheckInterval\": 60 }");
            // Three mails dated 1 to 3 March; because the cancel comes after the first save, only
            // mail1 may appear in the output.
            for (int day = 1; day <= 3; day++)
                TestMailbox.AddMail(root, "Mailbox/Inbox", "mail" + day, new DateTime(2024, 3, day, 9, 0, 0), ("mail" + day + ".pdf", Data));
            new CatchUpSettings { ProfileIds = { profile.Id }, PeriodInfo = new PeriodInfo() }.Save();

            using (var process = Start())
            {
                var watch = Stopwatch.StartNew();
                // Polls the count that the child updates. The 30 s bound keeps the loop finite: if
                // no mail is ever counted, the cancel is still sent and the assertions below fail.
                while (IPCInfo.PostProcessCurrentCount < 1 && watch.ElapsedMilliseconds < 30000)
                    Thread.Sleep(100);
                IPCInfo.CancelPostProcessing = true;
                Assert.True(process.WaitForExit(20000));
            }

            Assert.Equal(new[] { "mail1.pdf" }, Directory.GetFiles(output).Select(Path.GetFileName));
            Assert.Equal(new[] { "mail1.pdf" }, ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Subsequent).Items.Select(i => i.OriginalAttachmentName));
            // Even when cancelled, the run must report itself as finished.
            Assert.True(IPCInfo.PostProcessingFinished);
        }
    }
}
