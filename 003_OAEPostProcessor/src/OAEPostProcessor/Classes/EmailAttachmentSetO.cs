/*
 * Collects the attachments of one Outlook mail item that pass Filter.IsVisibleAttachment, and
 * records the mail and whether it was embedded in another mail.
 */
using Microsoft.Office.Interop.Outlook;
using OAEShared;
using System;
using System.Collections.Generic;

namespace OAEPostProcessor.Classes;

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

        // Outlook collections are 1-based, so the loop runs from 1 through Count inclusive; a mail
        // with no attachments yields a set with an empty list.
        for (int index = 1; index <= email.Attachments.Count; index++)
        {
            Attachment attachment = email.Attachments[index];

            // Filter.IsVisibleAttachment keeps only by-value attachments with data, and skips
            // inline images that the HTML body references by content id.
            if (attachment != null && Filter.IsVisibleAttachment(email, attachment))
            {
                item.Attachments.Add(attachment);
            }
        }

        return item;
    }
}
