/*
 * Builds one attachment set per mail for an Outlook mail item and for each mail item embedded in
 * it, walking nested embedded mails depth first. The constructor starts the walk, and each level
 * saves an embedded item to a temp .msg file and reopens it through the Outlook application to
 * recurse. GetCommonFolderPath then maps each profile to the folder that its first matching
 * attachment would be stored in.
 */
using Microsoft.Office.Interop.Outlook;
using OAEShared;
using System;
using System.Collections.Generic;
using System.IO;

namespace OAEPostProcessor.Classes;

internal class EmailAttachmentSetsO
{
    private Application _outlookApplication { get; set; }
    public List<EmailAttachmentSetO> Items { get; set; } = [];

    public string EmailFolderPath { get; set; }

    public EmailAttachmentSetsO(MailItem email, string emailFolderPath, Application outlookApplication)
    {
        EmailFolderPath = emailFolderPath;
        _outlookApplication = outlookApplication;

        ReadFromEmail(email, EmailAttachmentSetO.EmbeddingTypes.NotEmbedded);
    }

    private void ReadFromEmail(MailItem email, EmailAttachmentSetO.EmbeddingTypes embeddingType)
    {
        // The set for this mail is added before its embedded mails are read, so Items lists a
        // parent ahead of its children.
        this.Items.Add(EmailAttachmentSetO.FromEmail(email, embeddingType));

        for (int index = 1; index <= email.Attachments.Count; index++)
        {
            Attachment attachment = email.Attachments[index];

            if (attachment == null) continue;
            if (attachment.Type != OlAttachmentType.olEmbeddeditem) continue;

            // Every embedded item goes through this same temp path, and it is loaded into a new
            // item before any deeper save writes the file again.
            string tempfile = Path.Combine(Path.GetTempPath(), "OAEPostProcessor_Temp.msg");
            attachment.SaveAsFile(tempfile);

            object item = _outlookApplication.CreateItemFromTemplate(tempfile);

            if (item is MailItem mailMesage)
            {
                ReadFromEmail(mailMesage, EmailAttachmentSetO.EmbeddingTypes.Embedded);
            }
        }
    }

    public Dictionary<Guid, string> GetCommonFolderPath(List<Profile> profiles)
    {
        Dictionary<Guid, string> returnValue = [];

        foreach (var profile in profiles)
        {
            if (!returnValue.ContainsKey(profile.Id))
            {
                returnValue.Add(profile.Id, "");
            }
        }

        foreach (var item in this.Items)
        {
            foreach (Attachment attachment in item.Attachments)
            {
                foreach (var profile in profiles)
                {
                    // An empty string marks a profile with no match yet, so only the first
                    // matching attachment, in Items order, sets its folder; profiles that never
                    // match stay empty.
                    if (string.IsNullOrEmpty(returnValue[profile.Id]))
                    {
                        if (profile.Filter.IsValidMail(item.Email) && profile.Filter.IsValidAttachment(item.Email, attachment))
                        {
                            string fileNameCombined = profile.StorageManager.GetStoragePathCombined(item.Email, attachment);
                            returnValue[profile.Id] = Directory.GetParent(fileNameCombined).FullName;
                        }
                    }
                }
            }
        }

        return returnValue;
    }
}
