/*
 * Runs the link-editing pass through the Outlook object model. The constructor builds the folder
 * list from configured folders or every root store folder, expanded by SubFolderHelper. Counting
 * and processing apply the same message-class and optional received-date Restrict; processing then
 * sorts by received time and filters each mail against the configured filter and period before
 * handing its EntryID to LinkEditorRDO.EditAttachments. Failures are logged per email, folder or
 * root folder, and the walk continues.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using Exception = System.Exception;

namespace OAEShared.LinkFiles
{
    public class LinkEditorO : LinkEditor
    {
        public LinkEditorO()
        {
            // Runs after the base constructor, so it relies on _nameSpace and _editingInfo having
            // been set there.
            _folderPaths = GetFolderPathsIncludingSubFolders();
        }

        protected override void ProcessFolder(string folderPath)
        {
            try
            {
                Folder f = OutlookHelper.GetFolderFromPath(_nameSpace, folderPath);
                if (f != null)
                {
                    Items emails = f.Items;
                    if (emails != null)
                    {
                        // Only emails here:
                        emails = emails.Restrict(OutlookHelper.cMessageClassFilterO);

                        // Only within time period:
                        if (_editingInfo.Period.LimitPeriod)
                        {
                            try
                            {
                                // The window runs from DateFrom at 0:00 to the day after DateTo at
                                // 0:00, so all of the last day is included; if this Restrict
                                // fails, the message-class result is kept and ProcessEmail's own
                                // period check still applies.
                                emails = emails.Restrict(string.Format("[ReceivedTime] >= '{0}' And [ReceivedTime] <= '{1}'", _editingInfo.Period.DateFrom.ToString("yyyy-MM-dd 0:00"), _editingInfo.Period.DateTo.AddDays(1).ToString("yyyy-MM-dd 0:00")));
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                            }
                        }

                        // Put most recent item first.
                        try
                        {
                            emails.Sort("[ReceivedTime]", true);
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Instance.Add(new ErrorLogItem(ex));
                        }

                        // Index 1 holds the newest item after the sort, so counting down from
                        // Count visits the oldest first; Outlook collections are 1-based, hence
                        // the bounds.
                        for (int i = emails.Count; i >= 1; i--)
                        {
                            // Checked before every email, so a cancel stops mid-folder and Process
                            // then returns without saving.
                            if (IPCInfo.CancelPostProcessing) return;
                            try
                            {
                                ProcessEmail(emails, i, folderPath);
                                // Every 30th index gets CollectWithPause and the rest a plain
                                // Collect; an exception from one email is logged and the next
                                // index is tried.
                                if (i % 30 == 0)
                                {
                                    OutlookHelper.CollectWithPause();
                                }
                                else
                                {
                                    OutlookHelper.Collect();
                                }
                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
        }

        private void ProcessEmail(Items emails, int index, string folderPath)
        {
            MailItem item = null;
            try
            {
                item = emails[index] as MailItem;
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }

            // A local copy with DateTo moved one day later, so the stored period itself is not
            // altered.
            var periodCopy = new PeriodInfo() { LimitPeriod = _editingInfo.Period.LimitPeriod, DateFrom = _editingInfo.Period.DateFrom, DateTo = _editingInfo.Period.DateTo.AddDays(1) };

            // Skipped mails, including items that are not a MailItem, return before the progress
            // count is raised.
            if (item == null || !_editingInfo.Filter.IsValidMail(item) || !periodCopy.IsValidDate(MailWrapper.GetReceivedTime(item).AddDays(-1))) // GetReceivedTime: The one-day off error in the outlook-filter and -period treatment results in -1 days
            {
                return;
            }
            LinkEditorRDO.EditAttachments(_session, item.EntryID, folderPath, _editingInfo);
            // Post-increment reports 1 for the first edited mail; Math.Min caps the report at the
            // total, so with a total of 5 the 7th edited mail still reports 5.
            try { IPCInfo.PostProcessCurrentCount = Math.Min(_progressValue++, _totalCount); } catch { }
        }

        public List<string> GetFolderPathsIncludingSubFolders()
        {
            List<string> folderPaths = new List<string>();
            // Only this branch uses configured folders; otherwise every top-level store folder of
            // the session is listed.
            if (_editingInfo.FolderSource.Source == FolderSource.Sources.someFolders)
            {
                folderPaths = _editingInfo.FolderSource.Folders;
            }
            else
            {
                Folders rootFolders = _nameSpace.Application.Session.Folders;
                for (int i = 1; i <= rootFolders.Count; i++)
                {
                    AddRootFolder(rootFolders, i, folderPaths);
                    if (i % 10 == 0)
                    {
                        OutlookHelper.Collect();
                    }
                }

            }
            return SubFolderHelper.GetFolderPathsO(_nameSpace, folderPaths, _editingInfo.FolderSource.IncludeSubFolders);
        }

        private void AddRootFolder(Folders folders, int index, List<string> folderPaths)
        {
            try
            {
                Folder folder = folders[index] as Folder;
                if (folder != null)
                {
                    folderPaths.Add(folder.FolderPath);
                    // Do not count total items here as it would take too much time.
                }
            }
            catch (Exception ex)
            {
                // A failing store is logged and skipped, so the remaining ones are still listed.
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
        }

        /// <summary>
        /// Applies ProcessFolder's restrictions but not the mail filter or per-mail date check, so
        /// the count can differ from the number of mails edited.
        /// </summary>
        protected override int GetFolderEmailCount(string folderPath)
        {
            int folderCount = 0;
            try
            {
                Folder f = OutlookHelper.GetFolderFromPath(_nameSpace, folderPath);
                if (f != null)
                {
                    Items emails = f.Items;
                    if (emails != null)
                    {
                        // Only emails here:
                        emails = emails.Restrict(OutlookHelper.cMessageClassFilterO);

                        // Only within time period:
                        if (_editingInfo.Period.LimitPeriod)
                        {
                            // Unlike ProcessFolder, a failing period Restrict here falls to the
                            // outer handler, so the folder counts as 0.
                            emails = emails.Restrict(string.Format("[ReceivedTime] >= '{0}' And [ReceivedTime] <= '{1}'", _editingInfo.Period.DateFrom.ToString("yyyy-MM-dd 0:00"), _editingInfo.Period.DateTo.AddDays(1).ToString("yyyy-MM-dd 0:00")));
                        }

                        folderCount += emails.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
            return folderCount;
        }
    }
}
