/*
 * Runs as a hidden form that polls Outlook folders for new mail with attachments and records each
 * such mail in a shared received-items store. Polling happens on a timer tick that first takes
 * turns with the other processes through IPCInfo. The tick attaches to or starts Outlook, hands
 * its MAPI session to a Redemption session, then scans every folder of the active profiles through
 * either the Outlook object model or Redemption. A second timer ends the process when a named
 * mutex can be taken or shutdown is requested, but defers the exit while a scan is running.
 */
using OAEShared;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Redemption;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Exception = System.Exception;

namespace OAEWatcher
{
    public class frmMain : Form
    {
        /// <summary>
        /// Store of mails already found, keyed by entry id and folder path; it is sorted and saved
        /// after any run that adds to it.
        /// </summary>
        private ReceivedItems _receivedItems;
        /// <summary>
        /// Set by shutdown events or the mutex timer; every scan loop checks it so a run stops
        /// early, and the main tick then exits.
        /// </summary>
        private bool _terminate;
        /// <summary>
        /// True only while a run is under way, so the mutex timer knows whether it may exit at
        /// once.
        /// </summary>
        private bool _processing;
        /// <summary>
        /// Once set, every scan loop breaks, so at most one new mail is added per run when the
        /// per-run limit option is on.
        /// </summary>
        private bool _processingLimitReached;

        /// <summary>
        /// Lower bound of the received-time filter applied to every folder.
        /// </summary>
        private DateTime _lastCheckDate;
        /// <summary>
        /// Earliest moment the next automatic send/receive may run; MinValue lets the first call go
        /// ahead.
        /// </summary>
        private DateTime _lastSendReceiveDate;

        private Microsoft.Office.Interop.Outlook.Application _outlookApplication;
        /// <summary>
        /// Redemption session that borrows Outlook's MAPI object for each run and is detached again
        /// afterwards.
        /// </summary>
        private RDOSession _session;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer tmrMain;
        private System.Windows.Forms.Timer tmrMutex;

        public frmMain()
        {
            // If the store is empty and has no safety item, scanning starts from the moment the
            // watcher starts.
            _lastCheckDate = DateTime.Now;
            _lastSendReceiveDate = DateTime.MinValue;
            _session = RedemptionLoader.new_RDOSession();

            InitializeComponent();

            IPCInfo.OriginalCultureInfo = Thread.CurrentThread.CurrentCulture;

            _receivedItems = ReceivedItems.Load(true);
            _receivedItems.RefreshIDs();

            // The filter starts at the oldest stored receive date, so nothing newer than the
            // store's contents can be missed.
            if (_receivedItems.Items.Any())
            {
                _lastCheckDate = _receivedItems.Items.Min(i => i.ReceivedDate);
            }
            else if (_receivedItems.SafetyItem != null)
            {
                _lastCheckDate = _receivedItems.SafetyItem.ReceivedDate;
            }

            // Overrides the 10 s set in InitializeComponent, so the first run comes after one
            // second.
            tmrMain.Interval = 1000;

            ShutdownWatcher.Instance.OnShuttingDown += (s, e) => _terminate = true;

            // Turns the main timer back on after the system resumes from sleep.
            SystemEvents.PowerModeChanged += (s, e) =>
                                             {
                                                 if (e.Mode == PowerModes.Resume)
                                                 {
                                                     tmrMain.Enabled = true;
                                                 }
                                             };
        }

        private void tmrMain_Tick(object sender, EventArgs e)
        {
            // The timer stays off for the whole run and is turned back on in the finally block,
            // also after the early return.
            tmrMain.Enabled = false;
            // One second is the retry delay whenever this tick does not start a run; a run
            // replaces it with the check interval.
            tmrMain.Interval = 1000;

            if (_terminate)
            {
                Application.Exit();
            }

            try
            {
                // WatcherStarting is this watcher's own claim; finding it at the start of a tick
                // means an earlier run did not clear it, so the claim is dropped here.
                if (IPCInfo.CurrentProcess == IPCInfo.Processes.WatcherStarting)
                {
                    IPCInfo.CurrentProcess = IPCInfo.Processes.None;
                    IPCInfo.WatcherIsWaiting = false;
                }

                // Another process is queued, so the watcher marks itself as waiting and yields; it
                // tries again in one second.
                if (IPCInfo.PostProcessorIsWaiting || IPCInfo.ProcessorIsWaiting)
                {
                    IPCInfo.WatcherIsWaiting = true;

                    return;
                }

                // Only a free slot starts a run; if another process is current, nothing happens
                // and the tick repeats after one second.
                if (IPCInfo.CurrentProcess == IPCInfo.Processes.None)
                {
                    IPCInfo.CurrentProcess = IPCInfo.Processes.WatcherStarting;

                    // Send/receive is only triggered when no Outlook window is already running.
                    if (Options.Instance.UseAutoModus && !GetIsOutlookOpen())
                    {
                        AutoSendReceive();
                    }

                    _processing = true;

                    Options.Instance.Reload();

                    // With a check interval of 60 the next tick comes after 60000 ms.
                    tmrMain.Interval = Options.Instance.CheckInterval * 1000;

                    // Recent RPC errors skip the whole scan for this run; the slot is still
                    // released below.
                    if (!ErrorLog.GetHasRecentRPCErrors())
                    {
                        if (GetOutlookApplicationSuccessfullyInitialized())
                        {
                            _processingLimitReached = false;

                            if (Options.Instance.UseRedemption)
                            {
                                CheckForNewEmailsRDO();
                            }
                            else
                            {
                                CheckForNewEmails();
                            }

                            // Both handles are dropped after every scan, so the next run attaches
                            // to or starts Outlook again.
                            _session.MAPIOBJECT = null;
                            _outlookApplication = null;
                        }
                    }

                    OutlookHelper.Collect();

                    IPCInfo.CurrentProcess = IPCInfo.Processes.None;
                    IPCInfo.WatcherIsWaiting = false;

                    // Published so the other processes can see when the watcher will next run.
                    IPCInfo.WatchersNextRun = DateTime.Now.AddSeconds(Options.Instance.CheckInterval);

                    _processing = false;
                }
            }
            finally
            {
                tmrMain.Enabled = true;

                // Handles a shutdown request that came in during the run, after the timer has been
                // re-enabled.
                if (_terminate)
                {
                    Application.Exit();
                }
            }
        }

        private void AutoSendReceive()
        {
            // Does nothing until the scheduled time has passed or if no Outlook instance can be
            // obtained.
            if (_lastSendReceiveDate >= DateTime.Now || !GetOutlookApplicationSuccessfullyInitialized())
            {
                return;
            }

            try
            {
                _outlookApplication.GetNamespace("MAPI").SendAndReceive(false);

                // With an interval of 5 minutes the next send/receive is allowed after 4 min 55 s,
                // so a tick arriving a few seconds early still triggers it.
                _lastSendReceiveDate = DateTime.Now.AddMinutes(Options.Instance.AutoModusSendReceiveInterval).AddSeconds(-5);
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }
        }

        /// <summary>
        /// Reports whether an Outlook instance is already registered as running; errors with this
        /// one HResult are not logged.
        /// </summary>
        private bool GetIsOutlookOpen()
        {
            var result = false;

            try
            {
                result = Marshal.GetActiveObject("Outlook.Application") is Microsoft.Office.Interop.Outlook.Application;
            }
            catch (Exception exc)
            {
                if (exc.HResult != -2147221021)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exc));
                }
            }

            return result;
        }

        /// <summary>
        /// Reuses the cached instance; otherwise starts a new one or attaches to a running one as
        /// the option says, with creation as a fallback.
        /// </summary>
        private bool GetOutlookApplicationSuccessfullyInitialized()
        {
            if (_outlookApplication != null)
            {
                return true;
            }

            try
            {
                if (Options.Instance.UseOwnOutlookInstance)
                {
                    _outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                }
                else
                {
                    _outlookApplication = Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook.Application;
                }
            }
            catch (Exception exc)
            {
                if (exc.HResult != -2147221021)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exc));
                }
            }

            // If attaching returned nothing, a new instance is created here; its MAPI object is
            // then shared with the Redemption session so both see the same mailboxes.
            try
            {
                if (_outlookApplication == null)
                {
                    _outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                }

                _session.MAPIOBJECT = _outlookApplication.Session.MAPIOBJECT;
            }
            catch (Exception exc)
            {
                if (exc.HResult != -2147221021)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exc));
                }
            }

            // Success only means an application object exists; the Redemption session may still
            // have no MAPI object, which GetEmailIsEncrypted tolerates.
            return _outlookApplication != null;
        }

        private string GetLastCheckDate()
        {
            // Redemption gets a form with seconds fixed at zero, Outlook one with an unpadded
            // hour; a check time of 9:05 gives "09:05:00" or "9:05" along with the date.
            return _lastCheckDate.ToString(Options.Instance.UseRedemption ? "yyyy-MM-dd HH:mm:00" : "yyyy-MM-dd H:mm");
        }

        /// <summary>
        /// Scans through the Outlook object model; CheckForNewEmailsRDO is the same loop through
        /// Redemption.
        /// </summary>
        private void CheckForNewEmails()
        {
            try
            {
                var newEmailsFound = false;

                var nameSpace = _outlookApplication.GetNamespace("MAPI");

                List<Profile> activeProfiles = null;

                try
                {
                    // Without the profile list there is nothing to scan, so the run ends here.
                    activeProfiles = Profiles.Load().List.Where(p => p.Active).ToList();
                }
                catch (Exception exc)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exc));

                    return;
                }

                var folderPathsToCheck = SubFolderHelper.GetFolderPathsO(nameSpace, activeProfiles);

                // A failure in one folder is logged and the loop moves on to the next.
                for (var i = 0; i < folderPathsToCheck.Count; i++)
                {
                    try
                    {
                        if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
                        {
                            break;
                        }

                        var folderPath = folderPathsToCheck[i];

                        newEmailsFound |= CheckFolderItems(nameSpace, folderPath);

                        // Index 0, 20, 40 collect with a pause, 10, 30 collect without; the first
                        // folder always triggers a pausing collect.
                        if (i % 20 == 0)
                        {
                            OutlookHelper.CollectWithPause();
                        }
                        else if (i % 10 == 0)
                        {
                            OutlookHelper.Collect();
                        }
                    }
                    catch (Exception exc)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(exc));
                    }

                }

                // The sorted save and the timestamp in IPCInfo tell the other processes new work
                // exists.
                if (newEmailsFound)
                {
                    _receivedItems.Items = _receivedItems.Items.OrderBy(r => r.ReceivedDate).ToList();
                    _receivedItems.Save();

                    IPCInfo.LastReceived = DateTime.Now.Ticks;
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }
        }

        private bool CheckFolderItems(NameSpace nameSpace, string folderPath)
        {
            var newEmailsFound = false;

            try
            {
                var emails = OutlookHelper.GetFolderFromPath(nameSpace, folderPath)?.Items;

                if (emails != null)
                {
                    // Keeps only items whose class matches IPM.Note% and that were received at or
                    // after the last check date.
                    emails = emails.Restrict("@SQL=\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" LIKE 'IPM.Note%'").Restrict($" [ReceivedTime] >= '{GetLastCheckDate()}' ");

                    // Outlook collections are 1-based, hence the loop from 1 to Count inclusive.
                    for (var i = 1; i <= emails.Count; i++)
                    {
                        if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
                        {
                            break;
                        }

                        try
                        {
                            newEmailsFound |= CheckEmail(emails, i, folderPath);

                            if (i % 20 == 0)
                            {
                                OutlookHelper.CollectWithPause();
                            }
                            else if (i % 10 == 0)
                            {
                                OutlookHelper.Collect();
                            }
                        }
                        catch (Exception exc)
                        {
                            ErrorLog.Instance.Add(new ErrorLogItem(exc));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc, folderPath));
            }

            return newEmailsFound;
        }

        /// <summary>
        /// Returns true only when this call adds the mail to the store; other item types, known
        /// mails and mails without a qualifying attachment give false.
        /// </summary>
        private bool CheckEmail(Items emails, int index, string folderPath)
        {
            try 
            {
                var email = emails[index] as MailItem;

                if (email == null || _receivedItems.ContainsId(email.EntryID, folderPath))
                {
                    return false;
                }

                // Encrypted mails are judged through Redemption, whose attachment rules differ
                // from the ones below.
                if (GetEmailIsEncrypted(email.EntryID))
                {
                    return CheckEmailRDO(email.EntryID, folderPath);
                }

                var attachments = email.Attachments;

                if (attachments != null)
                {
                    for (var j = 1; j <= attachments.Count; j++)
                    {
                        var attachment = attachments[j];

                        // Only non-empty attachments stored by value count.
                        if (attachment != null && attachment.Size > 0 && attachment.Type == OlAttachmentType.olByValue)
                        {
                            // This property is treated as the content id. An attachment referenced
                            // from the HTML body as cid:<id> is an inline image and does not
                            // count. An attachment without a content id has no such property, and
                            // reading it throws; the id then stays blank.
                            object contentId = "";
                            try
                            {
                                contentId = attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                            }
                            catch (System.Runtime.InteropServices.COMException) { }

                            if (!string.IsNullOrWhiteSpace(contentId.ToString()))
                            {
                                if (email.HTMLBody.Contains("cid:" + contentId))
                                {
                                    // Inline images are skipped and the next attachment is tried.
                                    continue;
                                }
                            }

                            // The first qualifying attachment decides; the mail is added once and
                            // the method returns without looking at later attachments.
                            var result = _receivedItems.Add(email.EntryID, folderPath, email.ReceivedTime);

                            if (result && Options.Instance.LimitNumberOfProcessingsPerRun)
                            {
                                _processingLimitReached = true;
                            }

                            return result;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }

            return false;
        }

        /// <summary>
        /// False whenever the Redemption session has no MAPI object or the message cannot be
        /// opened.
        /// </summary>
        private bool GetEmailIsEncrypted(string entryId)
        {
            if (_session?.MAPIOBJECT == null)
            {
                return false;
            }

            RDOMail email = null;

            try
            {
                email = _session.GetMessageFromID(entryId);
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }

            return email is RDOEncryptedMessage;
        }

        private void CheckForNewEmailsRDO()
        {
            try
            {
                var newEmailsFound = false;

                List<Profile> activeProfiles = null;

                try
                {
                    activeProfiles = Profiles.Load().List.Where(p => p.Active).ToList();
                }
                catch (Exception exc)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exc));

                    return;
                }

                // Folder paths are resolved through Redemption here, matching GetFolderFromPath in
                // CheckFolderItemsRDO.
                var folderPathsToCheck = SubFolderHelper.GetFolderPathsRDO(_session, activeProfiles);

                for (var i = 0; i < folderPathsToCheck.Count; i++)
                {
                    try
                    {
                        if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
                        {
                            break;
                        }

                        var folderPath = folderPathsToCheck[i];

                        newEmailsFound |= CheckFolderItemsRDO(folderPath);

                        if (i % 20 == 0)
                        {
                            OutlookHelper.CollectWithPause();
                        }
                        else if (i % 10 == 0)
                        {
                            OutlookHelper.Collect();
                        }
                    }
                    catch (Exception exc)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(exc, folderPathsToCheck[i]));
                    }
                }

                if (newEmailsFound)
                {
                    _receivedItems.Items = _receivedItems.Items.OrderBy(r => r.ReceivedDate).ToList();
                    _receivedItems.Save();

                    IPCInfo.LastReceived = DateTime.Now.Ticks;
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }
        }

        private bool CheckFolderItemsRDO(string folderPath)
        {
            var newEmailsFound = false;

            try
            {
                var emails = _session.GetFolderFromPath(folderPath)?.Items;

                if (emails != null)
                {
                    // Same two filters as CheckFolderItems, written without the @SQL= prefix.
                    emails = emails.Restrict("\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" LIKE 'IPM.Note%'").Restrict($" [ReceivedTime] >= '{GetLastCheckDate()}' ");

                    for (var i = 1; i <= emails.Count; i++)
                    {
                        if (_terminate || _processingLimitReached || ErrorLog.GetHasRecentRPCErrors())
                        {
                            break;
                        }

                        try
                        {
                            newEmailsFound |= CheckEmailRDO(emails, i, folderPath);

                            if (i % 20 == 0)
                            {
                                OutlookHelper.CollectWithPause();
                            }
                            else if (i % 10 == 0)
                            {
                                OutlookHelper.Collect();
                            }
                        }
                        catch (Exception exc)
                        {
                            ErrorLog.Instance.Add(new ErrorLogItem(exc));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc, folderPath));
            }

            return newEmailsFound;
        }

        /// <summary>
        /// Skips known mails before reopening the message by entry id in the overload below.
        /// </summary>
        private bool CheckEmailRDO(RDOItems emails, int index, string folderPath)
        {
            try
            {
                var email = emails[index];

                if (email == null || _receivedItems.ContainsId(email.EntryID, folderPath))
                {
                    return false;
                }

                return CheckEmailRDO(email.EntryID, folderPath);
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }

            return false;
        }

        /// <summary>
        /// Also called for encrypted mails from the Outlook path, so the duplicate check is
        /// repeated here.
        /// </summary>
        private bool CheckEmailRDO(string entryId, string folderPath)
        {
            try
            {
                var email = _session.GetMessageFromID(entryId);

                if (email == null || _receivedItems.ContainsId(email.EntryID, folderPath))
                {
                    return false;
                }

                var attachments = email.Attachments;

                if (attachments != null)
                {
                    for (var j = 1; j <= attachments.Count; j++)
                    {
                        try
                        {
                            var attachment = attachments[j];

                            // Here any attachment not marked hidden counts, whatever its size or
                            // type.
                            if (attachment != null && !attachment.Hidden)
                            {
                                var result = _receivedItems.Add(email.EntryID, folderPath, email.ReceivedTime);

                                if (result && Options.Instance.LimitNumberOfProcessingsPerRun)
                                {
                                    _processingLimitReached = true;
                                }

                                return result;
                            }
                        }
                        catch (Exception exc)
                        {
                            ErrorLog.Instance.Add(new ErrorLogItem(exc));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc));
            }

            return false;
        }

        /// <summary>
        /// Forces the form hidden whenever it becomes visible; with zero opacity and no taskbar
        /// entry the window is never shown.
        /// </summary>
        private void frmMain_VisibleChanged(object sender, EventArgs e)
        {
            Visible = false;
        }

        /// <summary>
        /// Checks once a second whether the watcher should shut down.
        /// </summary>
        private void tmrMutex_Tick(object sender, EventArgs e)
        {
            tmrMutex.Enabled = false;

            using (var mutex = new NamedMutex(false, "Local\\IxvidexSoftware.OutlookAttachmentExtractor.exe"))
            {
                // A zero-timeout wait that succeeds is taken as the sign to stop; the mutex is
                // disposed on leaving the using block.
                if (mutex.WaitOne(0, true))
                {
                    _terminate = true;

                    // During a run the exit is left to the main tick, whose loops break on the
                    // flag.
                    if (!_processing)
                    {
                        Application.Exit();
                    }
                }
            }

            if (IPCInfo.ShutDownProcesses)
            {
                _terminate = true;

                if (!_processing)
                {
                    Application.Exit();
                }
            }

            // Once terminating, the timer stays off.
            tmrMutex.Enabled = !_terminate;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both timers start enabled; tmrMain's 10000 ms here is replaced by the constructor's
        /// 1000.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tmrMain = new System.Windows.Forms.Timer(components);
            tmrMutex = new System.Windows.Forms.Timer(components);
            SuspendLayout();

            tmrMain.Enabled = true;
            tmrMain.Interval = 10000;
            tmrMain.Tick += new EventHandler(tmrMain_Tick);

            tmrMutex.Enabled = true;
            tmrMutex.Interval = 1000;
            tmrMutex.Tick += new EventHandler(tmrMutex_Tick);

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(854, 256);
            Name = "frmMain";
            Opacity = 0D;
            ShowInTaskbar = false;
            Text = "OAEWatcher";
            VisibleChanged += new EventHandler(frmMain_VisibleChanged);
            ResumeLayout(false);
        }
    }
}
