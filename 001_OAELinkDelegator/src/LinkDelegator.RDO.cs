using Microsoft.Office.Interop.Outlook;
using OAEShared;
using Redemption;
using System.IO;
using System.Text;
using Exception = System.Exception;

namespace OAELinkDelegator
{
    public partial class LinkDelegator
    {
        /// <summary>
        /// Puts the file back into the mail selected in Outlook in place of the link attachment whose
        /// text is originalFileName, under the attachment's original name (the link's name without
        /// ".attlnk"), and saves the mail. False when the mail holds no such link or on any error.
        /// </summary>
        public static bool GetCouldRestoreAttachmentWithRDO(Application outlookApplication, string originalFileName, out string newEntryID)
        {
            newEntryID = null;
            string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                RDOSession session = RedemptionLoader.new_RDOSession();
                session.MAPIOBJECT = outlookApplication.Session.MAPIOBJECT;

                MailItem originalItem = outlookApplication.ActiveExplorer().Selection[1];
                RDOMail email = session.GetMessageFromID(originalItem.EntryID);
                RDOAttachments attachments = email.Attachments;

                Directory.CreateDirectory(tempPath);
                for (int a = 1; a <= attachments.Count; a++)
                {
                    RDOAttachment attachment = attachments[a];
                    if (!attachment.FileName.EndsWith(ExecutionManager.cAttachmentLinkExtension)) { continue; }

                    string linkFile = Path.Combine(tempPath, attachment.FileName);
                    attachment.SaveAsFile(linkFile);
                    byte[] data = File.ReadAllBytes(linkFile);
                    // The link holds the path as written by ExecutionManager (UTF-8), read as ProcessLink reads it.
                    if (GetString(data, null, Encoding.UTF8) != originalFileName && GetString(data, null, Encoding.Default) != originalFileName) { continue; }

                    string restoredFile = Path.Combine(tempPath, Path.GetFileNameWithoutExtension(attachment.FileName));
                    File.Copy(originalFileName, restoredFile);
                    attachments.Remove(a);
                    attachments.Add(restoredFile);
                    email.Save();

                    newEntryID = email.EntryID;
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex));
            }
            finally
            {
                try { Directory.Delete(tempPath, true); } catch { }
            }
            return false;
        }
    }
}
