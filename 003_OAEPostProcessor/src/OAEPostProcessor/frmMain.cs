/*
 * Runs a one-off catch-up pass, entirely inside the form's constructor, that saves attachments
 * from mail already received for the selected profiles and then ends the process. A setting
 * chooses between the Outlook object model path (ProcessEmailsSubsequently, ProcessFolder,
 * ProcessEmail) and the Redemption path (ProcessEmailsSubsequentlyRDO, ProcessFolderRDO,
 * ProcessEmailRDO). Encrypted messages met on the first path are passed to the second by entry ID.
 * Both paths first map each profile to its folder paths and count matching mail for progress. They
 * then walk each folder oldest first, save every attachment or ZIP entry through
 * ProcessAttachment, record unmatched attachments and run profile actions per mail. Progress,
 * cancellation and the finished flag go through IPCInfo, and results are written once by
 * _processedItems.Save before exit.
 */
using OAEPostProcessor.Classes;
using OAEShared;
using Redemption;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace OAEPostProcessor
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Only the profiles whose Id is listed in the catch-up settings; every loop over profiles
        /// in this class uses this filtered list.
        /// </summary>
        private List<OAEShared.Profile> _profiles;
        /// <summary>
        /// Per-profile record of which period has been caught up; ProcessAttachment widens it after
        /// each successful save.
        /// </summary>
        private OAEShared.ProfileStatusses _profileStatusses;
        /// <summary>
        /// Period from the catch-up settings; its DateTo is moved one day later in the constructor,
        /// so it is exclusive while processing runs.
        /// </summary>
        private OAEShared.PeriodInfo _periodInfo;
        /// <summary>
        /// Every item recorded during the run, saved or unmatched; it is loaded at start and saved
        /// once at the end with the Subsequent type.
        /// </summary>
        private ProcessedItems _processedItems;
        /// <summary>
        /// Items saved for the mail currently being processed; it is cleared at the start of each
        /// mail, so their Id can be rewritten if profile actions give the mail a new entry ID.
        /// </summary>
        private List<ProcessedItem> _mailRelatedProcessedItems;
        /// <summary>
        /// Folder paths per profile Id, filled before any folder is walked; GetValidProfiles
        /// indexes it directly, so every profile in _profiles needs an entry.
        /// </summary>
        private Dictionary<Guid, List<string>> _profilePaths;
        /// <summary>
        /// One timestamp taken at start-up and stamped on every saved item, so all items from this
        /// run share the same ProcessedDate.
        /// </summary>
        private DateTime _processedDate;
        /// <summary>
        /// Items recorded by ProcessAttachment across all folders of the run; it is never reset,
        /// and the folder loops stop once it reaches _allowedCount.
        /// </summary>
        private int _savedCount;
        /// <summary>
        /// Starts at 1 and grows by one per attachment, or by one per mail without attachments; the
        /// reported count is this minus one, capped at _totalCount.
        /// </summary>
        private int _progressValue;
        /// <summary>
        /// Number of matching mails over all folders, already capped at ten by GetTotalEmailCount
        /// when the licence check fails.
        /// </summary>
        private int _totalCount;
        /// <summary>
        /// Cap on _savedCount, set again for each folder: ten when the licence check fails and the
        /// folder has more than ten items, otherwise int.MaxValue.
        /// </summary>
        private int _allowedCount;
        /// <summary>
        /// Redemption session bound to the Outlook MAPI session. It is null when setup failed or
        /// after a path finishes, which makes GetEmailIsEncrypted return false.
        /// </summary>
        private RDOSession _session;
        private System.Windows.Forms.Timer tmrMutex;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Does all the work before the form is ever shown. It loads state, picks the processing
        /// path, saves results, signals completion and exits the process.
        /// </summary>
        public frmMain()
        {
            _profiles = new List<OAEShared.Profile>();
            // Earlier results of the Subsequent type are loaded first, so items added during this
            // run join them and the later Save writes the whole set.
            _processedItems = ProcessedItems.Load(true, ProcessedItem.ItemProcessType.Subsequent);
            _mailRelatedProcessedItems = new List<ProcessedItem>();
            _profilePaths = new System.Collections.Generic.Dictionary<Guid, List<string>>();
            _processedDate = DateTime.Now;
            _progressValue = 1;

            InitializeComponent();

            // The thread culture is recorded before any processing runs, so other code reading
            // IPCInfo can restore or compare it.
            IPCInfo.OriginalCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;

            var catchUpSettings = CatchUpSettings.Load();
            // Without catch-up settings there is nothing to process. The finished flag is still
            // set so that whatever watches IPCInfo sees the pass end, and the process exits with
            // code 0.
            if ((catchUpSettings == null))
            {
                IPCInfo.PostProcessingFinished = true;
                System.Windows.Forms.Application.ExitThread();
                Environment.Exit(0);
            }

            _profileStatusses = ProfileStatusses.Load();
            // Status entries for profiles that no longer exist are dropped before any are updated,
            // so the final state only covers current profiles.
            _profileStatusses.RemoveNonExistingProfiles();

            _profiles = OAEShared.Profiles.Load().List
                .Where(p => catchUpSettings.ProfileIds.Contains(p.Id)).ToList();
            _periodInfo = catchUpSettings.PeriodInfo;
            // The chosen last day is made exclusive. If the user picks day D as the end, DateTo
            // becomes midnight after D, so the date filters' "<= DateTo" check still admits mail
            // received late on D. ProcessAttachment subtracts the day again when it records the
            // caught-up range.
            _periodInfo.DateTo = _periodInfo.DateTo.AddDays(1);

            if ((OAEShared.Options.Instance.UseRedemption))
            {
                ProcessEmailsSubsequentlyRDO();
            }
            else
            {
                ProcessEmailsSubsequently();
            }

            // Results are saved only after the chosen path returns, so a cancelled or failed run
            // still keeps the items recorded up to that point.
            _processedItems.Save(ProcessedItem.ItemProcessType.Subsequent);

            // The finished flag is set after saving, so a reader of IPCInfo never sees "finished"
            // before the results are on disk. The process then waits five seconds and exits
            // without returning from the constructor.
            IPCInfo.PostProcessingFinished = true;
            OutlookHelper.Collect();
            System.Threading.Thread.Sleep(5000);
            System.Windows.Forms.Application.ExitThread();
            Environment.Exit(0);
        }

        /// <summary>
        /// Object model path. It gets an Outlook instance, binds a Redemption session for encrypted
        /// mail, builds per-profile folder paths, counts mail, then processes each folder. Any
        /// exception is logged and ends the pass.
        /// </summary>
        public void ProcessEmailsSubsequently()
        {
            try
            {
                Microsoft.Office.Interop.Outlook.Application outlookApplication = null;

                try
                {
                    // With UseOwnOutlookInstance a new instance is created; otherwise the running
                    // instance is fetched from the running object table.
                    if ((OAEShared.Options.Instance.UseOwnOutlookInstance))
                    {
                        outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                    }
                    else
                    {
                        outlookApplication = Marshal.GetActiveObject("Outlook.Application")
                            as Microsoft.Office.Interop.Outlook.Application;
                    }
                }
                catch (Exception e)
                {
                    // One specific HRESULT from this attempt is not logged; any other failure is.
                    // Either way the code below falls back to creating a new instance.
                    if (!e.HResult.Equals(unchecked((int)0x800401E3)))
                    {
                        ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
                    }
                }

                if (outlookApplication == null)
                {
                    try
                    {
                        outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
                    }
                }

                // With no Outlook instance at all the pass does nothing, and the constructor still
                // saves and exits.
                if (outlookApplication == null) return;

                Microsoft.Office.Interop.Outlook.NameSpace outlookNameSpace = outlookApplication.GetNamespace("MAPI");

                // A failure here is not fatal: _session becomes null, so encrypted mails are
                // treated as ordinary ones instead of being passed to the Redemption path.
                try
                {
                    _session = RedemptionLoader.new_RDOSession();
                    _session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;
                }
                catch (Exception ex)
                {
                    _session = null;
                    OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                }

                foreach (var profile in _profiles)
                {
                    // ContainsKey guards against a profile Id listed twice; the assignment after
                    // it always replaces the entry with freshly computed paths.
                    if (!_profilePaths.ContainsKey(profile.Id)) _profilePaths.Add(profile.Id, null);
                    _profilePaths[profile.Id] = OAEShared.SubFolderHelper.GetFolderPathsO(outlookNameSpace, new List<OAEShared.Profile>() { profile });
                    OAEShared.OutlookHelper.Collect();
                }

                _totalCount = GetTotalEmailCount(outlookNameSpace);

                try
                {
                    // Failures while publishing the total are ignored, so a problem with IPCInfo
                    // does not stop processing.
                    OAEShared.IPCInfo.PostProcessTotalCount = _totalCount;
                }
                catch { }

                OAEShared.OutlookHelper.Collect();
                // With a total of zero, no folder is opened at all. This also happens when every
                // folder count failed and was logged as zero.
                if (_totalCount > 0)
                {
                    // Folder paths are computed again for all profiles together; for each folder,
                    // ProcessFolder narrows the profiles to those whose own paths contain it.
                    foreach (var folderPath in OAEShared.SubFolderHelper.GetFolderPathsO(outlookNameSpace, _profiles))
                    {
                        ProcessFolder(outlookApplication, outlookNameSpace, folderPath);
                        OAEShared.OutlookHelper.Collect();
                    }
                }

                _session = null;

                outlookApplication = null;
            }
            catch (Exception e)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
            }
        }

        /// <summary>
        /// Processes one folder via the object model. It filters items to mail, optionally to the
        /// period, applies the evaluation cap, then hands each item to ProcessEmail from oldest to
        /// newest. Errors on a single item are logged and the loop goes on.
        /// </summary>
        private void ProcessFolder(Microsoft.Office.Interop.Outlook.Application outlookApplication, Microsoft.Office.Interop.Outlook.NameSpace outlookNameSpace, string folderPath)
        {
            try
            {
                var folder = OAEShared.OutlookHelper.GetFolderFromPath(outlookNameSpace, folderPath);
                if (folder != null)
                {
                    List<OAEShared.Profile> validProfiles = GetValidProfiles(folder.FolderPath);
                    // A folder that belongs to no profile's path list is skipped entirely.
                    if (!validProfiles.Any()) return;

                    var items = folder.Items;
                    if (items != null)
                    {
                        // The DASL filter keeps items whose message-class property equals 'IPM' or
                        // starts with 'IPM.Note' or 'IPM.Mail', so appointments, tasks and other
                        // item types are never visited.
                        items = items.Restrict("@SQL=\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'");

                        // When the period restriction fails, the error is logged and the folder is
                        // processed without it; ProcessEmail still rejects out-of-period mail
                        // through IsValidDate.
                        if (_periodInfo.LimitPeriod)
                        {
                            try
                            {
                                items = items.Restrict
                                ("[ReceivedTime] >= '" + _periodInfo.DateFrom.ToString("yyyy-MM-dd 0:00") + "' And "
                                + "[ReceivedTime] <= '" + _periodInfo.DateTo.ToString("yyyy-MM-dd 0:00") + "'");
                            }
                            catch (Exception ex)
                            {
                                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                            }
                        }

                        // The licence file is read again for each folder. The cap depends on this
                        // folder's filtered count: with a failed check, a folder of 11 items gets
                        // a cap of 10, while a folder of 10 or fewer gets no cap.
                        var manager = new OAELManager();
                        manager.ParseFileContent(OAEShared.AppData.GetAppDataDirectory());
                        if (!manager.Valid && items.Count > 10)
                        {
                            _allowedCount = 10;
                        }
                        else
                        {
                            _allowedCount = int.MaxValue;
                        }

                        try
                        {
                            // Sorting descending puts the newest mail at index 1, so walking from
                            // Count down to 1 handles the oldest mail first. If sorting fails, the
                            // items keep their existing order.
                            items.Sort("[ReceivedTime]", true);
                        }
                        catch (Exception ex)
                        {
                            OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                        }

                        // Indices are 1-based as in the Outlook collection. The cancel flag ends
                        // the folder at once, while reaching the cap breaks out of this folder;
                        // because _savedCount is never reset, a later folder breaks immediately
                        // unless its own cap is int.MaxValue.
                        for (int i = items.Count; i >= 1; i--)
                        {
                            if (OAEShared.IPCInfo.CancelPostProcessing) return;
                            if (_savedCount >= _allowedCount) break;
                            try
                            {
                                ProcessEmail(outlookApplication, items, i, folder.FolderPath, validProfiles);
                                // On every index that is a multiple of 30 the pausing collector
                                // runs instead of the plain one. For example, with 95 items that
                                // is at indices 90, 60 and 30.
                                if (i % 30 == 0)
                                {
                                    OAEShared.OutlookHelper.CollectWithPause();
                                }
                                else
                                {
                                    OAEShared.OutlookHelper.Collect();
                                }
                            }
                            catch (Exception e)
                            {
                                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
            }
        }

        /// <summary>
        /// Handles one mail through the object model. Each attachment, or each entry of a valid
        /// ZIP, is saved per matching profile, unmatched attachments are recorded as NoMatch, and
        /// profile actions run when something was saved without errors. Progress is then updated
        /// and an optional delay applied.
        /// </summary>
        private void ProcessEmail(Microsoft.Office.Interop.Outlook.Application outlookApplication, Microsoft.Office.Interop.Outlook.Items emails, int index, string folderPath, List<OAEShared.Profile> validProfiles)
        {
            Microsoft.Office.Interop.Outlook.MailItem outlookMailItem = null;

            try
            {
                // A non-mail item at this index leaves the cast result null, and the mail is
                // skipped without logging.
                outlookMailItem = emails[index] as Microsoft.Office.Interop.Outlook.MailItem;
            }
            catch (Exception e)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
            }
            if (outlookMailItem == null)
                return;
            // Checked again per mail, because the folder-level period restriction may have failed
            // or admitted items at the boundary.
            if (!_periodInfo.IsValidDate(OAEShared.MailWrapper.GetReceivedTime(outlookMailItem)))
                return;

            // Encrypted mail is handled completely by the Redemption overload that takes an entry
            // ID; nothing below runs for it, and progress is counted there.
            if (GetEmailIsEncrypted(outlookMailItem.EntryID))
            {
                ProcessEmailRDO(outlookMailItem.EntryID, folderPath, validProfiles);
                return;
            }

            EmailAttachmentSetsO emailSet = new EmailAttachmentSetsO(outlookMailItem, folderPath, outlookApplication);
            // Common folder paths keyed by profile Id. They are only read for profiles with
            // SaveAllAttachments, which then need an entry here.
            Dictionary<Guid, string> commonFolderPath = emailSet.GetCommonFolderPath(_profiles);
            bool isValid = false;
            bool savedAnAttachment = false;
            // Becomes true as soon as any saved item of this mail has Error status and stays true
            // for the rest of the mail; it blocks profile actions afterwards.
            bool cancelExecution = false;
            // Profiles with at least one successful save for this mail, without duplicates; only
            // these take part in ProcessProfiles.
            List<OAEShared.Profile> executionList = new List<OAEShared.Profile>();
            // Attachment objects that ProcessAttachment recorded; the second pass below records
            // NoMatch for every attachment not found here.
            List<object> savedAttachments = new List<object>();
            // Maps an attachment file name to the path it was saved under; ProcessProfiles
            // receives it for profiles that replace extracted attachments.
            Dictionary<string, string> replaceAttachments = new Dictionary<string, string>();
            this._mailRelatedProcessedItems.Clear();

            try
            {
                foreach (EmailAttachmentSetO attachmentSet in emailSet.Items)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Attachment outlookAttachment in attachmentSet.Attachments)
                    {
                        // Any attachment at all marks the mail as valid, even if no profile saves
                        // it; progress is then counted per attachment instead of once for the
                        // mail.
                        isValid = true;

                        foreach (var profile in validProfiles)
                        {

                            // One item per attachment and profile; for a mail with 2 attachments
                            // and 3 matching profiles this builds 6 items.
                            var processedItem = new ProcessedItem()
                            {
                                ProcessType = ProcessedItem.ItemProcessType.Subsequent,
                                SenderAddress = OAEShared.MailWrapper.GetSenderSMTPAddress(attachmentSet.Email),
                                Id = outlookMailItem.EntryID,
                                ReceivedDate = OAEShared.MailWrapper.GetReceivedTime(outlookMailItem),
                                ProcessedDate = _processedDate,
                                EmailFolderPath = folderPath,
                                ProfileName = profile.Name,
                                ProfileId = profile.Id,
                                Profile = profile,
                                EMail = attachmentSet.Email,
                                OriginalAttachmentName = outlookAttachment.FileName,
                                Attachment = outlookAttachment,
                                CommonFolderPath = profile.StorageManager.SaveAllAttachments
                                    ? commonFolderPath[profile.Id] : "",
                            };
                            // A valid archive is handled in two optional steps: storing the
                            // archive file itself, and saving each of its entries separately when
                            // it can be opened.
                            if (profile.ZipManager.GetIsValidArchive(outlookAttachment))
                            {
                                // Mail has a valid ZIP archive.

                                string zipArchiveName = "";

                                if (profile.ZipManager.StoreZipArchive)
                                {
                                    // Store ZIP archive
                                    if (ProcessAttachment(processedItem, executionList, savedAttachments))
                                    {
                                        savedAnAttachment = true;
                                        // Only top-level attachments (NotEmbedded) go into the
                                        // replacement map. It is keyed by file name, so with
                                        // duplicate names the first stored path wins, across
                                        // profiles too.
                                        if (profile.ExecutionManager.GetReplaceExtractedAttachments(attachmentSet.Email.ReceivedTime)
                                            && (attachmentSet.EmbeddingType == EmailAttachmentSetO.EmbeddingTypes.NotEmbedded)
                                            && !replaceAttachments.ContainsKey(outlookAttachment.FileName))
                                        {
                                            replaceAttachments.Add(outlookAttachment.FileName, processedItem.AttachmentPath);
                                        }
                                    }
                                    // The archive's own status is checked even when saving
                                    // returned false, so a failed archive save also blocks profile
                                    // actions for this mail.
                                    cancelExecution = cancelExecution || (processedItem.ProcessStatus == OAEShared.ProcessedItem.ItemProcessStatus.Error);
                                    if (!cancelExecution)
                                    {
                                        // The stored archive's file name without extension is kept
                                        // only while no error has occurred. It becomes the entry
                                        // folder name when the profile uses dynamic names.
                                        zipArchiveName = System.IO.Path.GetFileNameWithoutExtension(processedItem.AttachmentPath);
                                    }
                                }

                                if (profile.ZipManager.OpenArchive(outlookAttachment))
                                {
                                    // archive could be opened.
                                    try
                                    {
                                        // With dynamic names and no stored archive, the name comes
                                        // from the path FileWriter would give the archive.
                                        // Computing it on a shallow copy leaves the item built
                                        // above untouched.
                                        if (profile.ZipManager.ZIPArchiveNameToUse == OAEShared.ZipManager.ZIPArchiveNames.DynamicName)
                                        {
                                            processedItem = processedItem.ShallowCopy();
                                            processedItem.EMail = attachmentSet.Email;
                                            processedItem.Attachment = outlookAttachment;

                                            if (String.IsNullOrEmpty(zipArchiveName))
                                            {
                                                zipArchiveName = System.IO.Path.GetFileNameWithoutExtension(OAEShared.FileWriter.GetAttachmentPath(processedItem));
                                            }
                                        }

                                        // With a dynamic, non-empty name the entries go under that
                                        // name; otherwise under the attachment's name without
                                        // extension, so "report.zip" gives "report".
                                        string zipArchiveEntryName = 
                                            (profile.ZipManager.ZIPArchiveNameToUse == OAEShared.ZipManager.ZIPArchiveNames.DynamicName
                                            && !string.IsNullOrEmpty(zipArchiveName))
                                            ? zipArchiveName
                                            : System.IO.Path.GetFileNameWithoutExtension(outlookAttachment.FileName);

                                        // Directory entries are skipped; each file entry gets its
                                        // own shallow copy, so every entry is recorded as a
                                        // separate item.
                                        foreach (var archiveEntry in profile.ZipManager.GetValidEntries().Where(z => !z.IsDirectory))
                                        {
                                            processedItem = processedItem.ShallowCopy();
                                            // The mail and attachment are assigned again on each
                                            // copy instead of being taken from the source item,
                                            // which ProcessAttachment has already passed to
                                            // CleanUpComObjects.
                                            processedItem.EMail = attachmentSet.Email;
                                            processedItem.Attachment = outlookAttachment;
                                            // The original name joins archive and entry, so entry
                                            // "a.pdf" in "report.zip" is recorded as
                                            // "report.zip\a.pdf" on Windows.
                                            processedItem.OriginalAttachmentName = System.IO.Path.Combine(outlookAttachment.FileName, archiveEntry.FileName);
                                            processedItem.ZipEntry = archiveEntry;
                                            processedItem.ZipArchiveName = zipArchiveEntryName;

                                            savedAnAttachment |= ProcessAttachment(processedItem, executionList, savedAttachments);
                                            cancelExecution = cancelExecution || (processedItem.ProcessStatus == OAEShared.ProcessedItem.ItemProcessStatus.Error);
                                        }
                                    }
                                    finally
                                    {
                                        // The archive is closed even if an entry throws, because
                                        // each profile's ZipManager holds one open archive at a
                                        // time and the next attachment may open another.
                                        profile.ZipManager.CloseArchive();
                                    }

                                }
                            }
                            else
                            {
                                if (ProcessAttachment(processedItem, executionList, savedAttachments))
                                {
                                    savedAnAttachment = true;
                                    // The same rule as for stored archives: only top-level
                                    // attachments enter the map, and the first stored path per
                                    // file name wins.
                                    if (profile.ExecutionManager.GetReplaceExtractedAttachments(attachmentSet.Email.ReceivedTime)
                                        && (attachmentSet.EmbeddingType == EmailAttachmentSetO.EmbeddingTypes.NotEmbedded)
                                        && !replaceAttachments.ContainsKey(outlookAttachment.FileName))
                                    {
                                        replaceAttachments.Add(outlookAttachment.FileName, processedItem.AttachmentPath);
                                    }
                                }
                                cancelExecution = cancelExecution || (processedItem.ProcessStatus == OAEShared.ProcessedItem.ItemProcessStatus.Error);
                            }
                        }
                        // Progress moves once per attachment, no matter how many profiles handled
                        // it; the Min keeps the reported value from passing the mail-based total.
                        _progressValue++;
                        OAEShared.IPCInfo.PostProcessCurrentCount = Math.Min(_progressValue - 1, _totalCount);
                    }
                }

                // embedded messages an inline objects
                foreach (var set in emailSet.Items)
                {
                    for (int i = 0; i < set.Attachments.Count; i++)
                    {
                        // Attachments that no profile recorded are logged as NoMatch items with an
                        // empty profile, so later runs can still see them.
                        if (!savedAttachments.Contains(set.Attachments[i]))
                        {
                            var item = new ProcessedItem
                            {
                                SenderAddress = OAEShared.MailWrapper.GetSenderSMTPAddress(set.Email),
                                Id = set.Email.EntryID,
                                ReceivedDate = OAEShared.MailWrapper.GetReceivedTime(outlookMailItem),
                                EmailFolderPath = folderPath,
                                ProfileName = "",
                                ProfileId = Guid.Empty,
                                OriginalAttachmentName = set.Attachments[i].FileName,
                                ProcessStatus = ProcessedItem.ItemProcessStatus.NoMatch
                            };

                            // These items keep no mail or attachment objects, but they still go
                            // through COM cleanup and get one try counted, the same as saved
                            // items.
                            item.CleanUpComObjects();
                            item.Tries++;
                            _processedItems.Add(item);
                        }
                    }
                }

                // mail file has been extracted successfully -> process profiles with modify and conditional execution
                if (savedAnAttachment && !cancelExecution)
                {
                    string newEmailId;
                    OAEShared.ExecutionManager.ProcessProfiles(outlookMailItem, executionList, replaceAttachments, out newEmailId);
                    if (!string.IsNullOrEmpty(newEmailId))
                    {
                        // If the actions give the mail a new entry ID, all items saved for this
                        // mail take it over, so their Id still points at the mail. NoMatch items
                        // keep the old ID.
                        _mailRelatedProcessedItems.ForEach(p => p.Id = newEmailId);
                    }
                }
            }
            catch (Exception e)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
            }

            // A mail without attachments still advances progress by one, so every counted mail
            // moves the bar.
            if (!isValid)
            {
                _progressValue++;
                OAEShared.IPCInfo.PostProcessCurrentCount = Math.Min(_progressValue - 1, _totalCount);
            }

            // After a mail that saved something, waits CheckInterval + 1 one-second steps,
            // checking for cancellation before each step. With CheckInterval 5 the loop sleeps six
            // times, about six seconds.
            if (savedAnAttachment && OAEShared.Options.Instance.LimitNumberOfProcessingsPerRun)
            {
                var delay = OAEShared.Options.Instance.CheckInterval + 1;
                while (!OAEShared.IPCInfo.CancelPostProcessing && (delay-- > 0))
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Saves one item and records it. It returns FileWriter.Save's result, or false if an
        /// exception was logged. Every item whose status is not NoMatch is recorded and counted
        /// toward the cap, even when the save failed.
        /// </summary>
        private bool ProcessAttachment(ProcessedItem processedItem, List<OAEShared.Profile> executionList, List<object> savedAttachments)
        {
            bool result = false;
            try
            {

                // With UseExtraThread the save runs on a new STA thread while this thread waits,
                // so only the apartment changes and not the order of work.
                if (OAEShared.Options.Instance.UseExtraThread)
                {
                    var saveFiles = new Thread(() =>
                    {
                        if ((processedItem.EMailRDO != null))
                        {
                            var session = RedemptionLoader.new_RDOSession();
                            // For Redemption items a session is created on the worker thread and
                            // given the shared session's MAPI object before saving.
                            session.MAPIOBJECT = _session.MAPIOBJECT;
                        }
                        result = OAEShared.FileWriter.Save(processedItem);
                    });
                    saveFiles.SetApartmentState(ApartmentState.STA);
                    saveFiles.Start();
                    // Waits until the save is done, since the item is recorded and cleaned up
                    // below.
                    saveFiles.Join();
                }
                else
                {
                    result = OAEShared.FileWriter.Save(processedItem);
                }

                if (processedItem.ProcessStatus != ProcessedItem.ItemProcessStatus.NoMatch)
                {
                    // The object model attachment takes precedence; Redemption items leave it
                    // null, so their RDO attachment is recorded instead. Either way the second
                    // pass in ProcessEmail or ProcessEmailRDO finds it.
                    object attachment;
                    if (processedItem.Attachment != null)
                        attachment = processedItem.Attachment;
                    else
                        attachment = processedItem.AttachmentRDO;

                    savedAttachments.Add(attachment);
                    // Cleanup runs before the item is stored, so the stored lists hold items that
                    // no longer need the mail's COM objects.
                    processedItem.CleanUpComObjects();
                    processedItem.Tries++;
                    _mailRelatedProcessedItems.Add(processedItem);
                    _processedItems.Add(processedItem);
                    _savedCount++;
                    // Only a successful save puts the profile into the execution list and widens
                    // its caught-up status.
                    if (result)
                    {
                        if (!executionList.Contains(processedItem.Profile))
                        {
                            executionList.Add(processedItem.Profile);
                        }
                        // Without a period limit, the unlimited constants are recorded as the
                        // caught-up range. The chosen last day is recorded, not the day after it.
                        var periodFrom = _periodInfo.LimitPeriod ? _periodInfo.DateFrom : OAEShared.ProfileStatus.cUnlimitedCaughtUpFrom;
                        // The day added in the constructor is taken off again. With a chosen end
                        // day D, DateTo is D+1 while processing and the status records D.
                        var periodTo = _periodInfo.LimitPeriod ? _periodInfo.DateTo.AddDays(-1) : OAEShared.ProfileStatus.cUnlimitedCaughtUpTo;
                        _profileStatusses.AddOrUpdateSubsequentlyProcessed(
                            processedItem.Profile.Id, periodFrom, periodTo
                            );
                    }
                }
            }
            catch (Exception e)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
            }
            return result;
        }
        /// <summary>
        /// Redemption path, the same flow as ProcessEmailsSubsequently but with folders and counts
        /// read through an RDO session. A failure to create that session goes to the outer catch
        /// and ends this pass.
        /// </summary>
        public void ProcessEmailsSubsequentlyRDO()
        {
            try
            {
                Microsoft.Office.Interop.Outlook.Application outlookApplication = null;

                try
                {
                    if ((OAEShared.Options.Instance.UseOwnOutlookInstance))
                    {
                        outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                    }
                    else
                    {
                        outlookApplication = Marshal.GetActiveObject("Outlook.Application")
                            as Microsoft.Office.Interop.Outlook.Application;
                    }
                }
                catch (Exception e)
                {
                    // As in the object model path, this one HRESULT is not logged and a new
                    // instance is tried next.
                    if (!e.HResult.Equals(unchecked((int)0x800401E3)))
                    {
                        ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
                    }
                }

                if (outlookApplication == null)
                {
                    try
                    {
                        outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
                    }
                }

                if (outlookApplication == null) return;

                _session = RedemptionLoader.new_RDOSession();
                _session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;

                foreach (var profile in _profiles)
                {
                    if (!_profilePaths.ContainsKey(profile.Id)) _profilePaths.Add(profile.Id, null);
                    // Paths are built per profile so GetValidProfiles can tell which profiles own
                    // a folder; the path lists for all profiles together drive the folder loop
                    // below.
                    _profilePaths[profile.Id] = OAEShared.SubFolderHelper.GetFolderPathsRDO(_session, new List<OAEShared.Profile>() { profile });
                    OAEShared.OutlookHelper.Collect();
                }

                _totalCount = GetTotalEmailCount(_session);

                // Unlike the object model path, publishing the total is not guarded, so a failure
                // here ends the pass through the outer catch.
                OAEShared.IPCInfo.PostProcessTotalCount = _totalCount;
                OAEShared.OutlookHelper.Collect();
                if (_totalCount > 0)
                {
                    foreach (var folderPath in OAEShared.SubFolderHelper.GetFolderPathsRDO(_session, _profiles))
                    {
                        ProcessFolderRDO(folderPath);
                        OAEShared.OutlookHelper.Collect();
                    }
                }

                _session = null;

                outlookApplication = null;
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
            }
        }

        /// <summary>
        /// Processes one folder through Redemption. It filters to mail, optionally to the period,
        /// applies the same per-folder evaluation cap and walks items oldest first. Folder-level
        /// errors are logged together with the folder path.
        /// </summary>
        private void ProcessFolderRDO(string folderPath)
        {
            try
            {
                RDOFolder folder = _session.GetFolderFromPath(folderPath);

                if (folder != null)
                {
                    List<OAEShared.Profile> validProfiles = GetValidProfiles(folderPath);
                    if (!validProfiles.Any()) return;

                    RDOItems items = folder.Items;
                    if (items != null)
                    {
                        // Same message-class filter as the object model path, but written without
                        // the "@SQL=" prefix used there.
                        items = items.Restrict("\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'");

                        // The period bounds here include seconds ("00:00:00"); as on the other
                        // path, DateTo is the exclusive day after the chosen last day.
                        try
                        {
                            if (_periodInfo.LimitPeriod)
                            {
                                items = items.Restrict
                                ("[ReceivedTime] >= '" + _periodInfo.DateFrom.ToString("yyyy-MM-dd 00:00:00") + "' And "
                                + "[ReceivedTime] <= '" + _periodInfo.DateTo.ToString("yyyy-MM-dd 00:00:00") + "'");
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                        }

                        var manager = new OAELManager();
                        manager.ParseFileContent(OAEShared.AppData.GetAppDataDirectory());
                        // Same licence cap as ProcessFolder: ten saved items when the check fails
                        // and this folder has more than ten filtered items, otherwise no cap.
                        if (!manager.Valid && items.Count > 10)
                        {
                            _allowedCount = 10;
                        }
                        else
                        {
                            _allowedCount = int.MaxValue;
                        }

                        try
                        {
                            // Sorted newest first; the loop below walks from the last index down
                            // to 1, so the oldest mail is handled first.
                            items.Sort("ReceivedTime", true);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                        }

                        for (int i = items.Count; i >= 1; i--)
                        {
                            if (OAEShared.IPCInfo.CancelPostProcessing) return;
                            if (_savedCount >= _allowedCount)
                            {
                                break;
                            }
                            try
                            {
                                ProcessEmailRDO(items, i, folderPath, validProfiles);
                                if (i % 30 == 0)
                                {
                                    OAEShared.OutlookHelper.CollectWithPause();
                                }
                                else
                                {
                                    OAEShared.OutlookHelper.Collect();
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e, folderPath));
            }
        }

        /// <summary>
        /// Returns the profiles whose folder path list contains this path, compared
        /// case-insensitively in the current culture. The list is empty when none match, and every
        /// profile needs an entry in _profilePaths or the lookup throws.
        /// </summary>
        private List<OAEShared.Profile> GetValidProfiles(string folderPath)
        {
            var validProfiles = new List<OAEShared.Profile>();
            foreach (var profile in _profiles)
            {
                if (_profilePaths[profile.Id].Any(f => f.Equals(folderPath, StringComparison.CurrentCultureIgnoreCase)))
                {
                    validProfiles.Add(profile);
                }
            }
            return validProfiles;
        }

        /// <summary>
        /// Gets the mail at a 1-based index of a restricted, sorted collection and checks its date
        /// before the shared overload runs. A failed fetch is logged and the mail skipped.
        /// </summary>
        private void ProcessEmailRDO(RDOItems emails, int index, string folderPath, List<OAEShared.Profile> validProfiles)
        {
            RDOMail outlookMailItem = null;
            try
            {
                outlookMailItem = emails[index];
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
            if (outlookMailItem == null) return;
            if (!_periodInfo.IsValidDate(OAEShared.MailWrapper.GetReceivedTime(outlookMailItem))) return;

            ProcessEmailRDO(outlookMailItem, folderPath, validProfiles);
        }

        /// <summary>
        /// Entry point for encrypted mail found by the object model path: the message is fetched
        /// again from _session by entry ID, checked against the period and processed like any RDO
        /// mail.
        /// </summary>
        private void ProcessEmailRDO(string entryId, string folderPath, List<OAEShared.Profile> validProfiles)
        {

            RDOMail outlookMailItem = null;
            try
            {
                outlookMailItem = _session.GetMessageFromID(entryId);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
            if (outlookMailItem == null) return;
            if (!_periodInfo.IsValidDate(OAEShared.MailWrapper.GetReceivedTime(outlookMailItem))) return;

            ProcessEmailRDO(outlookMailItem, folderPath, validProfiles);
        }

        /// <summary>
        /// Handles one mail through Redemption, line for line like ProcessEmail: per-profile saves
        /// of attachments or ZIP entries, NoMatch records for the rest, profile actions when no
        /// error occurred, progress and the optional delay. Items carry EMailRDO and AttachmentRDO
        /// instead of the object model fields.
        /// </summary>
        private void ProcessEmailRDO(RDOMail email, string folderPath, List<OAEShared.Profile> validProfiles)
        {
            EmailAttachmentSetsRDO emailSet = new EmailAttachmentSetsRDO(email, folderPath);
            Dictionary<Guid, string> commonFolderPath = emailSet.GetCommonFolderPath(_profiles);
            bool isValid = false;
            bool savedAnAttachment = false;
            // Same role as cancelExecution in ProcessEmail: any item with Error status blocks
            // profile actions for this mail.
            bool cancelProcessing = false;
            List<OAEShared.Profile> executionList = new List<OAEShared.Profile>();
            List<object> savedAttachments = new List<object>();
            Dictionary<string, string> replaceAttachments = new Dictionary<string, string>();

            // Cleared per mail so a changed entry ID later only rewrites items saved for this
            // mail.
            _mailRelatedProcessedItems.Clear();

            try
            {
                foreach (OAEShared.EmailAttachmentSetRDO attachmentSet in emailSet.Items)
                {
                    foreach (RDOAttachment rdoAttachment in attachmentSet.Attachments)
                    {
                        isValid = true;

                        foreach (OAEShared.Profile profile in validProfiles)
                        {
                            var processedItem = new ProcessedItem()
                            {
                                ProcessType = ProcessedItem.ItemProcessType.Subsequent,
                                SenderAddress = OAEShared.MailWrapper.GetSenderSMTPAddress(attachmentSet.Email),
                                Id = email.EntryID,
                                ReceivedDate = OAEShared.MailWrapper.GetReceivedTime(email),
                                ProcessedDate = _processedDate,
                                EmailFolderPath = folderPath,
                                ProfileName = profile.Name,
                                ProfileId = profile.Id,
                                Profile = profile,
                                EMailRDO = attachmentSet.Email,
                                OriginalAttachmentName = rdoAttachment.FileName,
                                AttachmentRDO = rdoAttachment,
                                CommonFolderPath = profile.StorageManager.SaveAllAttachments
                                    ? commonFolderPath[profile.Id] : "",
                            };

                            if (profile.ZipManager.GetIsValidArchive(rdoAttachment))
                            {
                                // Mail has a valid ZIP archive.

                                string zipArchiveName = "";

                                // The archive itself is saved first if the profile stores
                                // archives; its saved file name then becomes the entry folder name
                                // for dynamic naming.
                                if (profile.ZipManager.StoreZipArchive)
                                {
                                    // Store ZIP archive
                                    if (ProcessAttachment(processedItem, executionList, savedAttachments))
                                    {
                                        savedAnAttachment = true;
                                        // Only top-level attachments go into the replacement map,
                                        // and the first stored path per file name wins.
                                        if (profile.ExecutionManager.GetReplaceExtractedAttachments(attachmentSet.Email.ReceivedTime)
                                            && (attachmentSet.EmbeddingType == EmailAttachmentSetRDO.EmbeddingTypes.NotEmbedded)
                                            && !replaceAttachments.ContainsKey(rdoAttachment.FileName))
                                        {
                                            replaceAttachments.Add(rdoAttachment.FileName, processedItem.AttachmentPath);
                                        }
                                    }
                                    cancelProcessing = cancelProcessing || (processedItem.ProcessStatus == OAEShared.ProcessedItem.ItemProcessStatus.Error);
                                    if (!cancelProcessing)
                                    {
                                        zipArchiveName = System.IO.Path.GetFileNameWithoutExtension(processedItem.AttachmentPath);
                                    }
                                }
                                // Entries are only saved when the archive opens; a valid archive
                                // that cannot be opened is either stored whole or yields nothing
                                // for this profile.
                                if (profile.ZipManager.OpenArchive(rdoAttachment))
                                {
                                    // archive could be opened.
                                    try
                                    {
                                        if (profile.ZipManager.ZIPArchiveNameToUse == OAEShared.ZipManager.ZIPArchiveNames.DynamicName)
                                        {
                                            processedItem = processedItem.ShallowCopy();
                                            processedItem.EMailRDO = attachmentSet.Email;
                                            processedItem.AttachmentRDO = rdoAttachment;

                                            if (String.IsNullOrEmpty(zipArchiveName))
                                            {
                                                zipArchiveName = System.IO.Path.GetFileNameWithoutExtension(OAEShared.FileWriter.GetAttachmentPath(processedItem));
                                            }
                                        }

                                        string zipArchiveEntryName =
                                            (profile.ZipManager.ZIPArchiveNameToUse == OAEShared.ZipManager.ZIPArchiveNames.DynamicName
                                            && !string.IsNullOrEmpty(zipArchiveName))
                                            ? zipArchiveName
                                            : System.IO.Path.GetFileNameWithoutExtension(rdoAttachment.FileName);

                                        // Each file entry gets its own shallow copy with the mail
                                        // and attachment assigned again, since ProcessAttachment
                                        // has cleaned the source item.
                                        foreach (var archiveEntry in profile.ZipManager.GetValidEntries().Where(z => !z.IsDirectory))
                                        {
                                            processedItem = processedItem.ShallowCopy();
                                            processedItem.EMailRDO = attachmentSet.Email;
                                            processedItem.AttachmentRDO = rdoAttachment;
                                            // For entry "a.pdf" in "report.zip" this records
                                            // "report.zip\a.pdf" on Windows.
                                            processedItem.OriginalAttachmentName = System.IO.Path.Combine(rdoAttachment.FileName, archiveEntry.FileName);
                                            processedItem.ZipEntry = archiveEntry;
                                            processedItem.ZipArchiveName = zipArchiveEntryName;


                                            savedAnAttachment |= ProcessAttachment(processedItem, executionList, savedAttachments);
                                            cancelProcessing = cancelProcessing || (processedItem.ProcessStatus == OAEShared.ProcessedItem.ItemProcessStatus.Error);
                                        }
                                    }
                                    finally
                                    {
                                        // Closed in finally so the profile's ZipManager is ready
                                        // for the next archive even after an exception.
                                        profile.ZipManager.CloseArchive();
                                    }
                                }
                            }
                            else
                            {
                                if (ProcessAttachment(processedItem, executionList, savedAttachments))
                                {
                                    savedAnAttachment = true;
                                    if (profile.ExecutionManager.GetReplaceExtractedAttachments(attachmentSet.Email.ReceivedTime)
                                        && (attachmentSet.EmbeddingType == EmailAttachmentSetRDO.EmbeddingTypes.NotEmbedded)
                                        && !replaceAttachments.ContainsKey(rdoAttachment.FileName))
                                    {
                                        replaceAttachments.Add(rdoAttachment.FileName, processedItem.AttachmentPath);
                                    }
                                }
                                cancelProcessing = cancelProcessing || (processedItem.ProcessStatus == OAEShared.ProcessedItem.ItemProcessStatus.Error);
                            }
                        }
                        // One step per attachment, capped at the mail-based total when reported.
                        _progressValue++;
                        OAEShared.IPCInfo.PostProcessCurrentCount = Math.Min(_progressValue - 1, _totalCount);
                    }
                }

                // embedded messages an inline objects
                foreach (var set in emailSet.Items)
                {
                    for (int i = 0; i < set.Attachments.Count; i++)
                    {
                        // Any attachment that ProcessAttachment did not record becomes a NoMatch
                        // item with an empty profile Id.
                        if (!savedAttachments.Contains(set.Attachments[i]))
                        {
                            var item = new ProcessedItem
                            {
                                SenderAddress = OAEShared.MailWrapper.GetSenderSMTPAddress(set.Email),
                                Id = set.Email.EntryID,
                                ReceivedDate = OAEShared.MailWrapper.GetReceivedTime(email),
                                EmailFolderPath = folderPath,
                                ProfileName = "",
                                ProfileId = Guid.Empty,
                                OriginalAttachmentName = set.Attachments[i].FileName,
                                ProcessStatus = ProcessedItem.ItemProcessStatus.NoMatch
                            };

                            item.CleanUpComObjects();
                            item.Tries++;
                            _processedItems.Add(item);
                        }
                    }
                }

                // mail file has been extracted successfully -> process profiles with modify and conditional execution
                if (savedAnAttachment && !cancelProcessing)
                {
                    string newEmailId;
                    ExecutionManager.ProcessProfiles(email, executionList, replaceAttachments, out newEmailId);
                    if (!string.IsNullOrEmpty(newEmailId))
                    {
                        // A new entry ID from the actions is copied to every item saved for this
                        // mail.
                        _mailRelatedProcessedItems.ForEach(p => p.Id = newEmailId);
                    }
                }
            }
            catch (Exception e)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(e));
            }
            // Mails without attachments advance progress by one.
            if (!isValid)
            {
                _progressValue++;
                OAEShared.IPCInfo.PostProcessCurrentCount = Math.Min(_progressValue - 1, _totalCount);
            }
            // Same throttle as ProcessEmail: CheckInterval + 1 one-second sleeps, stopping early
            // on cancellation.
            if (savedAnAttachment && OAEShared.Options.Instance.LimitNumberOfProcessingsPerRun)
            {
                var delay = OAEShared.Options.Instance.CheckInterval + 1;
                while (!OAEShared.IPCInfo.CancelPostProcessing && (delay-- > 0))
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Sums matching mail over all profile folders for the progress total. With a failed
        /// licence check the sum is capped at ten, so a total of 37 is reported as 10.
        /// </summary>
        private int GetTotalEmailCount(Microsoft.Office.Interop.Outlook.NameSpace outlookNameSpace)
        {
            int result = 0;
            foreach (var folderPath in OAEShared.SubFolderHelper.GetFolderPathsO(outlookNameSpace, _profiles))
            {
                result += GetFolderEmailCount(outlookNameSpace, folderPath);
                OAEShared.OutlookHelper.Collect();
            }
            var manager = new OAELManager();
            manager.ParseFileContent(OAEShared.AppData.GetAppDataDirectory());
            if (!manager.Valid && result > 10)
            {
                result = 10;
            }
            return result;
        }

        /// <summary>
        /// Counts one folder with the same message-class and period filters as ProcessFolder. A
        /// missing folder counts 0, and any error is logged and also counts 0.
        /// </summary>
        private int GetFolderEmailCount(Microsoft.Office.Interop.Outlook.NameSpace outlookNameSpace, string folderPath)
        {
            int result = 0;
            try
            {
                var folder = OAEShared.OutlookHelper.GetFolderFromPath(outlookNameSpace, folderPath);
                if (folder != null)
                {
                    var items = folder.Items;
                    if (items != null)
                    {
                        items = items.Restrict("@SQL=\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'");
                        if (_periodInfo.LimitPeriod)
                        {
                            {
                                // Unlike ProcessFolder, a failure of this period restriction is
                                // not caught separately; it is caught by the outer handler, so the
                                // folder counts as 0.
                                items = items.Restrict
                                ("[ReceivedTime] >= '" + _periodInfo.DateFrom.ToString("yyyy-MM-dd 0:00") + "' And "
                                + "[ReceivedTime] <= '" + _periodInfo.DateTo.ToString("yyyy-MM-dd 0:00") + "'");
                            }
                        }
                        result += items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
            return result;
        }

        /// <summary>
        /// Redemption counterpart of the total: the same sum over profile folders and the same cap
        /// of ten when the licence check fails.
        /// </summary>
        private int GetTotalEmailCount(RDOSession session)
        {
            int result = 0;
            foreach (var folderPath in OAEShared.SubFolderHelper.GetFolderPathsRDO(session, _profiles))
            {
                result += GetFolderEmailCount(session, folderPath);
                OAEShared.OutlookHelper.Collect();
            }
            var manager = new OAELManager();
            manager.ParseFileContent(OAEShared.AppData.GetAppDataDirectory());
            if (!manager.Valid && result > 10)
            {
                result = 10;
            }
            return result;
        }

        /// <summary>
        /// Counts one folder with the same filters and date format as ProcessFolderRDO. Errors are
        /// logged with the folder path and the folder counts as 0.
        /// </summary>
        private int GetFolderEmailCount(RDOSession session, string folderPath)
        {
            int result = 0;
            try
            {
                RDOFolder folder = session.GetFolderFromPath(folderPath);
                if (folder != null)
                {
                    RDOItems items = folder.Items;
                    if (items != null)
                    {
                        items = items.Restrict("\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" = 'IPM' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Note%' or "
                            + "\"http://schemas.microsoft.com/mapi/proptag/0x001a001e\" Like 'IPM.Mail%'");
                        if (_periodInfo.LimitPeriod)
                        {
                            items = items.Restrict
                            ("[ReceivedTime] >= '" + _periodInfo.DateFrom.ToString("yyyy-MM-dd 00:00:00") + "' And "
                            + "[ReceivedTime] <= '" + _periodInfo.DateTo.ToString("yyyy-MM-dd 00:00:00") + "'");
                        }
                        result += items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex, folderPath));
            }

            return result;
        }

        /// <summary>
        /// Looks the mail up again through the Redemption session and reports whether it comes back
        /// as an encrypted message. It returns false without a session, and also when the lookup
        /// fails, after logging.
        /// </summary>
        private bool GetEmailIsEncrypted(string entryId)
        {
            if (_session == null) return false;
            RDOMail encryptedMessage = null;
            try
            {
                encryptedMessage = _session.GetMessageFromID(entryId);
            }
            catch (Exception ex)
            {
                OAEShared.ErrorLog.Instance.Add(new OAEShared.ErrorLogItem(ex));
            }
            return (encryptedMessage is RDOEncryptedMessage);
        }

        /// <summary>
        /// Runs every 333 ms. The timer is stopped while the handler runs so ticks do not pile up
        /// during the wait of up to one second. If the named mutex can be acquired, the application
        /// is told to exit; any exception is ignored and the timer is restarted.
        /// </summary>
        private void tmrMutex_Tick(object sender, System.EventArgs e)
        {
            tmrMutex.Enabled = false;
            try
            {
                using (var mutex = new NamedMutex(false, @"Local\IxvidexSoftware.OutlookAttachmentExtractor.exe"))
                {
                    // Acquiring the mutex means no other holder owned it at that moment, and that
                    // is the condition for exiting.
                    if (mutex.WaitOne(1000, true))
                    {
                        System.Windows.Forms.Application.Exit();
                    }
                }
            }
            catch { }
            tmrMutex.Enabled = true;
        }

        /// <summary>
        /// Disposes the components container, which owns tmrMutex, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the one component, the mutex timer, enabled from the start. The form is fully
        /// transparent and kept out of the taskbar, so it never shows on screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrMutex = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrMutex
            // 
            this.tmrMutex.Enabled = true;
            this.tmrMutex.Interval = 333;
            this.tmrMutex.Tick += new System.EventHandler(this.tmrMutex_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 256);
            this.Name = "frmMain";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "OAESubProcessor";
            this.ResumeLayout(false);

        }
    }

}
