/*
 * Base for a pass that walks a list of Outlook folders and edits link attachments in their emails,
 * reporting progress through IPCInfo. The constructor attaches to Outlook, shares its MAPI session
 * with a Redemption RDOSession and loads LinkEditingInfo; a subclass fills _folderPaths and
 * implements per-folder counting and processing. Process counts all folders first, then processes
 * them in order, and saves settings only if no cancellation intervenes.
 */
using Microsoft.Office.Interop.Outlook;
using OAEShared.Properties;
using Redemption;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Exception = System.Exception;

namespace OAEShared.LinkFiles
{
    public abstract class LinkEditor
    {
        protected NameSpace _nameSpace;
        protected RDOSession _session;
        protected LinkEditingInfo _editingInfo;
        protected List<string> _folderPaths;
        protected LinkEditorRDO _linkFileManagerRDO;
        protected int _totalCount;

        public LinkEditor()
        {
            Application outlookApplication = GetOutlookApplication();
            // Without an Application the constructor returns here, leaving the namespace, session
            // and _editingInfo all null.
            if (outlookApplication == null) { return; }
            try
            {
                // The NameSpace-object is necessary for several functions
                _nameSpace = outlookApplication.GetNamespace("MAPI");
                _session = RedemptionLoader.new_RDOSession();
                // Sharing Outlook's MAPIOBJECT lets Redemption calls run on Outlook's logged-on
                // session.
                _session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }

            _editingInfo = LinkEditingInfo.Load();
        }


        public void Process()
        {
            _totalCount = GetTotalEmailCount();
            // The total is published before any folder is processed; a failure to publish is
            // ignored so processing still runs.
            try { IPCInfo.PostProcessTotalCount = _totalCount; } catch { }
            foreach (var folderPath in _folderPaths)
            {
                // Cancellation is checked only between folders here; returning skips Save, so a
                // cancelled run leaves the saved settings untouched.
                if (IPCInfo.CancelPostProcessing) return;
                ProcessFolder(folderPath);
                OutlookHelper.Collect();
            }
            _editingInfo.Save();
        }

        private int GetTotalEmailCount()
        {
            int totalCount = 0;
            int index = 0;
            foreach (string folderPath in _folderPaths)
            {
                totalCount += GetFolderEmailCount(folderPath);
                // The index is tested before it is incremented, so Collect runs after the 1st,
                // 11th, 21st folder and so on; 25 folders give three calls.
                if (index++ % 10 == 0)
                {
                    OutlookHelper.Collect();
                }
            }
            return totalCount;
        }

        protected abstract void ProcessFolder(string folderPath);

        protected abstract int GetFolderEmailCount(string folderPath);

        /// <summary>
        /// Starts at 1 so the first edited email reports a count of 1.
        /// </summary>
        protected int _progressValue = 1;
        protected bool _preview = true;

        /// <summary>
        /// Get outlook application without a new instance
        /// </summary>
        private static Application GetOutlookApplication()
        {
            Application outlookApplication = null;
            try
            {
                if (Options.Instance.UseOwnOutlookInstance)
                {
                    outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                }
                else
                {
                    outlookApplication = Marshal.GetActiveObject("Outlook.Application") as Application;
                }
            }
            catch (Exception ex)
            {
                // Probably no running Outlook
                if (ex.HResult != -2147221021) // probably Marshal.GetActiveObject("Outlook.Application") when Outlook is not running, ignore then
                {
                    // Errors with the HResult tested above are not logged; any other failure is,
                    // and null is returned either way.
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                }
            }
            return outlookApplication;
        }

        protected static string GetTempPath()
        {
            string path = Path.Combine(Path.GetTempPath(), "-OAE-");
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
            // The path is returned even when creating the directory failed; an existing directory
            // is left as it is.
            return path;
        }
    }
}
