using Redemption;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Exception = System.Exception;

namespace OAEShared.LinkFiles
{
    /// <summary>
    /// Redemption variant: selects mails with RDOItems.Restrict. EditAttachments does the work on
    /// one mail for both variants.
    /// </summary>
    public class LinkEditorRDO : LinkEditor
    {
        public LinkEditorRDO()
        {
            _folderPaths = GetFolderPathsIncludingSubFolders();
        }

        protected override void ProcessFolder(string folderPath)
        {
            try
            {
                RDOFolder folder = _session.GetFolderFromPath(folderPath);
                RDOItems emails = folder?.Items;
                if (emails == null) return;

                emails = emails.Restrict(OutlookHelper.cMessageClassFilterRDO);
                if (_editingInfo.Period.LimitPeriod)
                {
                    try
                    {
                        // Like LinkEditorO: the end bound is DateTo plus one day, and a failing
                        // restriction leaves the date check to ProcessEmail.
                        emails = emails.Restrict(GetPeriodFilter());
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    }
                }

                try
                {
                    emails.Sort("ReceivedTime", true);
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                }

                for (int i = emails.Count; i >= 1; i--)
                {
                    if (IPCInfo.CancelPostProcessing) return;
                    try
                    {
                        ProcessEmail(emails, i, folderPath);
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
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, folderPath));
            }
        }

        private string GetPeriodFilter()
        {
            return string.Format("[ReceivedTime] >= '{0}' And [ReceivedTime] <= '{1}'", _editingInfo.Period.DateFrom.ToString("yyyy-MM-dd 00:00:00"), _editingInfo.Period.DateTo.AddDays(1).ToString("yyyy-MM-dd 00:00:00"));
        }

        private void ProcessEmail(RDOItems emails, int index, string folderPath)
        {
            RDOMail item = null;
            try
            {
                item = emails[index];
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }

            var periodCopy = new PeriodInfo() { LimitPeriod = _editingInfo.Period.LimitPeriod, DateFrom = _editingInfo.Period.DateFrom, DateTo = _editingInfo.Period.DateTo.AddDays(1) };
            if (item == null || !_editingInfo.Filter.IsValidMail(item) || !periodCopy.IsValidDate(MailWrapper.GetReceivedTime(item)))
            {
                return;
            }
            EditAttachments(_session, item.EntryID, folderPath, _editingInfo);
            try { IPCInfo.PostProcessCurrentCount = Math.Min(_progressValue++, _totalCount); } catch { }
        }

        /// <summary>
        /// Starts from the chosen folders, or from every store's root folder.
        /// </summary>
        public List<string> GetFolderPathsIncludingSubFolders()
        {
            List<string> folderPaths = new List<string>();
            if (_editingInfo.FolderSource.Source == FolderSource.Sources.someFolders)
            {
                folderPaths = _editingInfo.FolderSource.Folders;
            }
            else
            {
                RDOStores stores = _session.Stores;
                for (int i = 1; i <= stores.Count; i++)
                {
                    try
                    {
                        if (stores[i].IPMRootFolder is RDOFolder2 folder)
                        {
                            folderPaths.Add(folder.FolderPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    }
                }
            }
            return SubFolderHelper.GetFolderPathsRDO(_session, folderPaths, _editingInfo.FolderSource.IncludeSubFolders);
        }

        /// <summary>
        /// Same restrictions as ProcessFolder; a failing period restriction counts the folder as 0.
        /// </summary>
        protected override int GetFolderEmailCount(string folderPath)
        {
            int folderCount = 0;
            try
            {
                RDOItems emails = _session.GetFolderFromPath(folderPath)?.Items;
                if (emails != null)
                {
                    emails = emails.Restrict(OutlookHelper.cMessageClassFilterRDO);
                    if (_editingInfo.Period.LimitPeriod)
                    {
                        emails = emails.Restrict(GetPeriodFilter());
                    }
                    folderCount = emails.Count;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, folderPath));
            }
            return folderCount;
        }

        /// <summary>
        /// Works on the .attlnk link attachments that ExecutionManager puts in place of extracted
        /// attachments; each holds the path of the saved file as UTF-8 text.
        /// RestoreAttachments puts each linked file that still exists back into the mail, under
        /// the name of the link without ".attlnk"; AdjustPath replaces OldPathPart with
        /// NewPathPart in the links, with AdjustPathOnlyIfFileExists only where the new path
        /// exists. With Preview nothing changes. A mail with link attachments adds one
        /// LinkEditingStatusInfo, listing the paths that do not exist (after the adjustment).
        /// </summary>
        public static void EditAttachments(RDOSession session, string entryId, string folderPath, LinkEditingInfo info)
        {
            var statusInfo = new LinkEditingStatusInfo() { EmailFolder = folderPath, AllFilesExist = true };
            bool hasLinks = false;
            try
            {
                RDOMail email = session.GetMessageFromID(entryId);
                statusInfo.Subject = email.Subject;
                statusInfo.ReceivedTime = MailWrapper.GetReceivedTime(email);

                List<string> missingFiles = new List<string>();
                bool changed = false;
                RDOAttachments attachments = email.Attachments;
                // Backwards, so removing an attachment and appending its replacement keeps the
                // indices still to come valid.
                for (int a = attachments.Count; a >= 1; a--)
                {
                    RDOAttachment attachment = attachments[a];
                    if (!attachment.FileName.EndsWith(ExecutionManager.cAttachmentLinkExtension)) continue;
                    hasLinks = true;

                    string linkFile = Path.Combine(GetTempPath(), attachment.FileName);
                    attachment.SaveAsFile(linkFile);
                    string path = ReadLinkFile(linkFile);

                    string fileToAdd;
                    if (info.Task == LinkEditingInfo.Tasks.RestoreAttachments)
                    {
                        if (!File.Exists(path))
                        {
                            missingFiles.Add(path);
                            continue;
                        }
                        fileToAdd = Path.Combine(GetTempPath(), attachment.FileName.Substring(0, attachment.FileName.Length - ExecutionManager.cAttachmentLinkExtension.Length));
                        if (!info.Preview) File.Copy(path, fileToAdd, true);
                    }
                    else
                    {
                        // The first occurrence is replaced, case-insensitively as Windows paths are.
                        string newPath = path;
                        int position = string.IsNullOrEmpty(info.OldPathPart) ? -1 : path.IndexOf(info.OldPathPart, StringComparison.OrdinalIgnoreCase);
                        if (position >= 0)
                        {
                            newPath = path.Remove(position, info.OldPathPart.Length).Insert(position, info.NewPathPart ?? "");
                        }
                        bool exists = File.Exists(newPath);
                        if (!exists) missingFiles.Add(newPath);
                        if (newPath == path || (!exists && info.AdjustPathOnlyIfFileExists)) continue;

                        fileToAdd = linkFile;
                        if (!info.Preview) File.WriteAllText(linkFile, newPath, Encoding.UTF8);
                    }

                    if (info.Preview) continue;
                    attachments.Remove(a);
                    attachments.Add(fileToAdd);
                    changed = true;
                    try { File.Delete(fileToAdd); } catch { }
                }

                if (changed) email.Save();
                statusInfo.AllFilesExist = !missingFiles.Any();
                statusInfo.PathOfMissingFile = string.Join("; ", missingFiles);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
                statusInfo.ErrorMsg = ex.Message;
                hasLinks = true;
            }

            if (hasLinks) info.StatusInfos.Add(statusInfo);
        }

        /// <summary>
        /// Reads the path as 001_OAELinkDelegator does: UTF-8, or the ANSI code page when only
        /// that gives an existing file.
        /// </summary>
        private static string ReadLinkFile(string linkFile)
        {
            string path = File.ReadAllText(linkFile, Encoding.UTF8);
            string pathAnsi = File.ReadAllText(linkFile, Encoding.Default);
            try { File.Delete(linkFile); } catch { }
            return !File.Exists(path) && File.Exists(pathAnsi) ? pathAnsi : path;
        }
    }
}
