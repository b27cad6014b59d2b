/*
 * These tests run one check of the watcher by calling its private timer handler directly against a
 * temporary mail store, then read back what it recorded. Tick resets the mailbox and app data and
 * saves the profiles and options. It clears the IPC state, builds the form, adds mails, fires one
 * tick, restores the options and loads the recorded items. The three tests cover recording by
 * attachments, subfolder scope per profile, and continuing after an earlier recorded mail.
 */
using OAEShared;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace OAE.Tests
{
    /// <summary>
    /// One check of the watcher (OAEWatcher.frmMain.tmrMain_Tick, as its timer calls it) on the
    /// stand-in mailbox.
    /// </summary>
    public class WatcherTests
    {
        /// <summary>A fresh mailbox and app data set up by setup, a watcher started, the mails added by addMails, one tick; returns what was recorded.</summary>
        private static ReceivedItem[] Tick(bool useRedemption, Action<Profiles> setup, Action<string> addMails)
        {
            // Create points OAE_MAILSTORE at a new temp folder and wipes app data, so setup starts
            // from empty profiles and received items.
            var root = TestMailbox.Create();
            var profiles = new Profiles();
            setup(profiles);
            profiles.Save();
            var o = Options.Instance;
            (o.UseOwnOutlookInstance, o.UseRedemption) = (true, useRedemption);
            o.Save();
            // Clearing LastReceived keeps a value left by an earlier test from satisfying the
            // nonzero assertion.
            IPCInfo.CurrentProcess = IPCInfo.Processes.None;
            IPCInfo.LastReceived = 0;
            try
            {
                using (var watcher = new OAEWatcher.frmMain())
                {
                    // Mails are written after the form is constructed and before the tick.
                    addMails(root);
                    // The handler is private, so reflection with Instance and NonPublic finds it;
                    // it is invoked with a null sender to run one check without waiting for the
                    // timer.
                    typeof(OAEWatcher.frmMain).GetMethod("tmrMain_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(watcher, new object[] { null, EventArgs.Empty });
                }
            }
            finally
            {
                (o.UseOwnOutlookInstance, o.UseRedemption) = (false, false);
            }
            return ReceivedItems.Load(false).Items.ToArray();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Tick_RecordsANewMailWithAttachments_AndNotOneWithout(bool useRedemption)
        {
            string with = null;
            var item = Assert.Single(Tick(useRedemption, p => p.Add().FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox"), root =>
            {
                with = TestMailbox.AddMail(root, "Mailbox/Inbox", "With", DateTime.Now.AddSeconds(2), ("a.txt", new byte[] { 1 }));
                TestMailbox.AddMail(root, "Mailbox/Inbox", "Without", DateTime.Now.AddSeconds(2));
            }));

            // The expected FolderPath uses the backslash form of the checked folder, while EntryId
            // takes the slash form.
            Assert.Equal((TestMailbox.EntryId("Mailbox/Inbox", with), @"\\Mailbox\Inbox"), (item.Id, item.FolderPath));
            // A nonzero LastReceived shows that the tick reported the new mail over IPC.
            Assert.NotEqual(0, IPCInfo.LastReceived);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Tick_ChecksSubfoldersOnlyForTheProfilesThatIncludeThem(bool useRedemption)
        {
            string archived = null;
            var item = Assert.Single(Tick(useRedemption, p =>
            {
                p.Add().FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox");
                var archive = p.Add().FolderManager;
                archive.CheckedFoldersList.Add(@"\\Mailbox\Archive");
                archive.IncludingSubFolders = true;
            }, root =>
            {
                // The Inbox profile does not set IncludingSubFolders, so this mail must not be
                // recorded even though it has an attachment.
                TestMailbox.AddMail(root, "Mailbox/Inbox/Sub", "Sub", DateTime.Now.AddSeconds(2), ("a.txt", new byte[] { 1 }));
                archived = TestMailbox.AddMail(root, "Mailbox/Archive/2024", "Archived", DateTime.Now.AddSeconds(2), ("b.txt", new byte[] { 1 }));
            }));

            // FolderPath names the subfolder where the mail sits, not the checked Archive root.
            Assert.Equal((TestMailbox.EntryId("Mailbox/Archive/2024", archived), @"\\Mailbox\Archive\2024"), (item.Id, item.FolderPath));
        }

        [Fact]
        public void Tick_ChecksFromTheLastRecordedMail()
        {
            var items = Tick(false, p =>
            {
                p.Add().FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox");
                var received = new ReceivedItems();
                // This item is dated earlier than the mail added below, which must still be picked
                // up.
                received.Add("recorded", @"\\Mailbox\Inbox", new DateTime(2024, 3, 5, 10, 0, 0));
                received.Save();
            }, root => TestMailbox.AddMail(root, "Mailbox/Inbox", "April", new DateTime(2024, 4, 1, 9, 0, 0), ("a.txt", new byte[] { 1 })));

            // Contains is used instead of Single because the pre-recorded item stays in the loaded
            // list.
            Assert.Contains(items, i => i.Id != "recorded");
        }
    }
}
