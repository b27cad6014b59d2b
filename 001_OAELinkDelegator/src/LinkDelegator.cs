/*
 * Takes a file named by the last command-line argument, reads the target path stored inside it,
 * and acts on that target according to the configured link task. ProcessLink resolves the path and
 * passes it to StartTask, which dispatches to opening, revealing in Explorer, restoring into
 * Outlook, or asking the user first. Restoring goes through GetOutlookApplication and
 * GetMessageIsDirty before a new item is fetched by its entry ID and shown. Each public step logs
 * its own exceptions to ErrorLog rather than throwing them, so a failure ends that step quietly.
 */
using OAEShared;
using static OAEShared.LinkDelegation;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using System.Net.Mime;
using System.IO;
using Exception = System.Exception;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OAELinkDelegator
{
    public partial class LinkDelegator
    {
        public static void ProcessLink()
        {
            try
            {
				string[] cmdLine = System.Environment.GetCommandLineArgs();
                // Index 0 holds the program path, so a length above one means at least one real
                // argument was passed.
                if (cmdLine.Length > 1 && File.Exists(cmdLine.Last()))
                {
                    var task = Options.Instance.LinkDelegationTask;
                    // The same bytes are decoded twice: as UTF-8 first, then with the system
                    // default code page as a fallback. If the path was written in a single-byte
                    // code page, its non-ASCII characters decode wrongly as UTF-8, so only the
                    // second read names an existing file.
                    string originalFileName = File.ReadAllText(cmdLine.Last(), Encoding.UTF8);
                    string originalFileNameAnsi = File.ReadAllText(cmdLine.Last(), Encoding.Default);

                    if (File.Exists(originalFileName))
                    {
                        StartTask(task, originalFileName);
                    }
                    else if (File.Exists(originalFileNameAnsi))
                    {
                        StartTask(task, originalFileNameAnsi);
                    }
                    else
                    {
                        // The message shows the UTF-8 reading of the path, even when the ANSI
                        // reading differed.
                        MessageBox.Show(string.Format(GlobalStringsLinkDelegator.DateiExistiertNichtMehr, System.Environment.NewLine, originalFileName), "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    GC.Collect();
                    GC.Collect();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
        }

        public static void StartTask(Tasks task, string originalFileName)
        {
            try
            {
                // Task values not listed here do nothing.
                switch (task)
                {
                    case Tasks.Ask:
                        // The menu calls StartTask again with the chosen task, so choosing Ask
                        // there opens the menu once more.
                        ShowSelectionMenu(originalFileName);
                        break;

                    case Tasks.OpenFile:
                        OpenFile(originalFileName);
                        break;

                    case Tasks.RestoreAttachment:
                        RestoreAttachment(originalFileName);
                        break;

                    case Tasks.ShowInExplorer:
                        ShowInExplorer(originalFileName);
                        break;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
        }

        public static void ShowSelectionMenu(string originalFileName)
        {
            try
            {
                using (var frm = new frmMain())
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // A cancelled or closed dialog runs no task.
                        StartTask(frm.SelectedTask, originalFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
        }

        public static void OpenFile(string originalFileName)
        {
            Process.Start(originalFileName);
        }

        public static void ShowInExplorer(string originalFileName)
        {
            // The path is quoted so that spaces survive, and /select opens the containing folder
            // with the file highlighted.
            Process.Start("explorer.exe", $"/select,\"{originalFileName}\"");
        }

        public static void RestoreAttachment(string originalFileName)
        {
            try
            {
                var outlookApplication = GetOutlookApplication();
                // A null result means that both connecting to Outlook and starting it failed.
                if (outlookApplication == null) { return; }

                // Restoring stops when this reports an unsaved edit; the out value also decides
                // below where the restored mail appears.
                if (GetMessageIsDirty(outlookApplication, out bool inlineDisplayed))
                {
                    MessageBox.Show(GlobalStringsLinkDelegator.EmailInBearbeitung);
                    return;
                }

                if (GetCouldRestoreAttachmentWithRDO(outlookApplication, originalFileName, out string newEntryID))
                {
                    GC.Collect();
                    GC.Collect();

                    MailItem item = null;
                    try
                    {
                        item = outlookApplication.Session.GetItemFromID(newEntryID, Type.Missing);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(ex));
                    }

                    if (item == null) { return; }

                    // The item is closed with its changes discarded before being shown again.
                    item.Close(OlInspectorClose.olDiscard);

                    // Shown in the explorer selection when no inspector was open, otherwise in a
                    // non-modal inspector window.
                    if (inlineDisplayed) //restored mail has to be displayed
                    {
                        outlookApplication.ActiveExplorer().AddToSelection(item);
                    }
                    else
                    {
                        item.Display(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
        }

        public static bool GetMessageIsDirty(Outlook.Application outlookApplication, out bool inlineDisplayed)
        {
            inlineDisplayed = false;
            try
            {
                // Outlook collections are 1-based, so this is the first selected item; an empty
                // selection throws and lands in the catch, which returns false.
                MailItem originalItem = outlookApplication.ActiveExplorer().Selection[1];

                if (outlookApplication.ActiveExplorer().ActiveInlineResponse is MailItem)
                {
                    return true;
                }
                // With an inspector open, it counts as editing another mail when its conversation
                // index differs from the selected item's.
                if (outlookApplication.ActiveInspector()?.CurrentItem is MailItem currentInspectorItem)
                {
                    return originalItem.ConversationIndex != currentInspectorItem.ConversationIndex;
                }
                else
                {
                    // No inspector holds a mail, so the selected item is taken to be shown in the
                    // reading pane.
                    inlineDisplayed = true;
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
            return false;
        }

        private static string GetString(byte[] data, string contentTypeValue, Encoding encoding)
        {
            // A charset in the Content-Type value overrides the encoding passed in, for example
            // "text/plain; charset=utf-8" decodes as UTF-8.
            if (!string.IsNullOrEmpty(contentTypeValue))
            {
                var ct = new ContentType(contentTypeValue);
                if (!string.IsNullOrEmpty(ct.CharSet))
                {
                    encoding = Encoding.GetEncoding(ct.CharSet);
                }
            }

            using (var ms = new MemoryStream(data, false))
            using (var reader = new StreamReader(ms, encoding))
            {
                return reader.ReadToEnd();
            }
        }

        private static Outlook.Application GetOutlookApplication()
        {
            Outlook.Application outlookApplication = null;
            try
            {
                if (Options.Instance.UseOwnOutlookInstance)
                {
                    outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                }
                else
                {
                    // Attaches to an Outlook instance that is already running instead of starting
                    // a new one.
                    outlookApplication = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
            }
            catch (Exception ex)
            {
                // Errors with this one HResult are not logged, and the code below then falls back
                // to creating its own instance.
                if (ex.HResult != -2147221021)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex));
                }
            }
            try
            {
                if (outlookApplication == null)
                {
                    //weitermachen mit eigener Instanz
                    outlookApplication = new Microsoft.Office.Interop.Outlook.Application();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }

            return outlookApplication;
        }
    }
}
