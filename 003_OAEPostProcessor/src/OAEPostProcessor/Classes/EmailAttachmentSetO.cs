using Microsoft.Office.Interop.Outlook;
using OAEShared;
using System;
using System.Collections.Generic;

namespace OAEPostProcessor.Classes;

/// <summary>
/// The real attachments of one mail item, skipping inline images that the HTML body references by
/// content id.
/// </summary>
internal class EmailAttachmentSetO
{
    public enum EmbeddingTypes
    {
        NotEmbedded,
        Embedded
    }

    public List<Attachment> Attachments { get; set; } = [];
    public EmbeddingTypes EmbeddingType { get; set; }
    public MailItem Email { get; set; }

    public static EmailAttachmentSetO FromEmail(MailItem email, EmbeddingTypes embeddingType)
    {
        var item = new EmailAttachmentSetO
        {
            Email = email,
            EmbeddingType = embeddingType
        };

        // Outlook collections are 1-based, so the index runs from 1 through Count.
        for (int index = 1; index <= email.Attachments.Count; index++)
        {
            Attachment attachment = email.Attachments[index];

            if (attachment == null) continue;
            if (attachment.Type != OlAttachmentType.olByValue) continue;

            int size = attachment.Size;

            // A reported size of 0 is checked against the raw attachment data, so that only
            // attachments that are really empty are dropped.
            if (size == 0)
            {
                try
                {
                    dynamic embeddedFileContent = attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x37010102");

                    if (embeddedFileContent != null)
                    {
                        size = embeddedFileContent.Length;
                    }
                }
                catch (System.Exception exception)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(exception));
                }
            }

            if (size > 0)
            {
                // An attachment without a content id has no such property, and reading it throws;
                // the id then stays blank.
                object contentId = "";
                try
                {
                    contentId = attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                }
                catch (System.Runtime.InteropServices.COMException) { }

                // An attachment with a content id that appears as "cid:" in the HTML body is an
                // inline image, not a real attachment.
                if (!string.IsNullOrWhiteSpace(contentId.ToString()))
                {
                    if (email.HTMLBody.Contains("cid:" + contentId))
                    {
                        continue;
                    }
                }

                item.Attachments.Add(attachment);
            }
        }

        return item;
    }
}
