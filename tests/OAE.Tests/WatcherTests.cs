using OAEShared;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace OAE.Tests
{
    /// <summary>
    /// One check of the watcher (OAEWatcher.frmMain.tmrMain_Tick, as its timer calls it) on the
    /// stand-in mailbox.
    /// </summary>
    public class WatcherTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Tick_RecordsANewMailWithAttachments_AndNotOneWithout(bool useRedemption)
        {
            var root = TestMailbox.Create();
            var profiles = new Profiles();
            profiles.Add().FolderManager.CheckedFoldersList.Add(@"\\Mailbox\Inbox");
            profiles.Save();
            var o = Options.Instance;
            (o.UseOwnOutlookInstance, o.UseRedemption) = (true, useRedemption);
            o.Save();
            IPCInfo.CurrentProcess = IPCInfo.Processes.None;
            IPCInfo.LastReceived = 0;
            string with;
            try
            {
                using (var watcher = new OAEWatcher.frmMain())
                {
                    with = TestMailbox.AddMail(root, "Mailbox/Inbox", "With", DateTime.Now.AddSeconds(2), ("a.txt", new byte[] { 1 }));
                    TestMailbox.AddMail(root, "Mailbox/Inbox", "Without", DateTime.Now.AddSeconds(2));
                    typeof(OAEWatcher.frmMain).GetMethod("tmrMain_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(watcher, new object[] { null, EventArgs.Empty });
                }
            }
            finally
            {
                (o.UseOwnOutlookInstance, o.UseRedemption) = (false, false);
            }

            var item = Assert.Single(ReceivedItems.Load(false).Items);
            var id = "00000000" + BitConverter.ToString(Encoding.UTF8.GetBytes("Mailbox/Inbox/" + Path.GetFileName(with))).Replace("-", "");
            Assert.Equal((id, @"\\Mailbox\Inbox"), (item.Id, item.FolderPath));
            Assert.NotEqual(0, IPCInfo.LastReceived);
        }
    }
}
