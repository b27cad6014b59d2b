/*
 * Builds a set pairing an email with its visible, non-embedded attachments, decrypting encrypted
 * messages first. FromEmail stores the caller's embedding type unchanged and never uses it for
 * filtering. Exceptions are logged and swallowed, so callers may get null or a partly filled set.
 */
using Redemption;
using System;
using System.Collections.Generic;

namespace OAEShared
{
    public class EmailAttachmentSetRDO
    {
        public enum EmbeddingTypes
        {
            NotEmbedded,
            Embedded
        }

        public EmbeddingTypes EmbeddingType { get; set; }
        public RDOMail Email { get; set; }
        public List<RDOAttachment> Attachments { get; set; } = new List<RDOAttachment>();

        public static EmailAttachmentSetRDO FromEmail(RDOMail email, EmbeddingTypes embeddingType)
        {
            EmailAttachmentSetRDO attachmentSet = null;

            try
            {
                //if this is encrypted, decrypt first.
                if (email is RDOEncryptedMessage)
                {
                    // The decrypted message replaces the input, so both the stored Email and the
                    // attachment scan use it.
                    email = (email as RDOEncryptedMessage).GetDecryptedMessage();
                }

                attachmentSet = new EmailAttachmentSetRDO()
                {
                    Email = email,
                    EmbeddingType = embeddingType
                };

                RDOAttachments attachments = email.Attachments;

                if (attachments != null)
                {
                    // Attachments are indexed from 1 through Count inclusive, so three attachments
                    // are read at 1, 2 and 3.
                    for (int i = 1; i <= attachments.Count; ++i)
                    {
                        RDOAttachment attachment = attachments[i];

                        if (attachment != null)
                        {
                            // Embedded-item and hidden attachments are skipped.
                            if (attachment.Type != rdoAttachmentType.olEmbeddedItem && !attachment.Hidden)
                            {
                                attachmentSet.Attachments.Add(attachment);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, ""));
            }

            // Null if the failure came before the set was created; otherwise the set holds
            // whatever was gathered before it.
            return attachmentSet;
        }
    }
}
