/*
 * Builds one attachment set per mail for a Redemption mail and the mails embedded in it, handling
 * encrypted messages. Unencrypted embedded mails are read by direct recursion. Once an encrypted
 * message is seen, the shared isEncrypted flag switches embedded mails to temp files queued in
 * _embeddedMailPaths, which the constructor reopens through the mail's session until the queue is
 * empty. Errors are logged to ErrorLog rather than thrown.
 */
using OAEShared;
using Redemption;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static OAEShared.EmailAttachmentSetRDO;

namespace OAEPostProcessor.Classes;

public class EmailAttachmentSetsRDO
{
    private List<string> _embeddedMailPaths = [];
    /// <summary>
    /// Set on the first encrypted message and never reset, so only that message is decrypted and
    /// all later embedded mails take the temp-file route.
    /// </summary>
    private bool isEncrypted;
    public List<EmailAttachmentSetRDO> Items { get; set; } = [];
    public string EmailFolderPath { get; set; }

    public EmailAttachmentSetsRDO(RDOMail email, string emailFolderPath)
    {
        try
        {
            this.EmailFolderPath = emailFolderPath;
            ReadFromEmail(email, EmbeddingTypes.NotEmbedded);
            // Reading a queued file can queue more paths, so the while loop repeats until a pass
            // leaves nothing.
            while (_embeddedMailPaths.Any())
            {
                // Walking backward lets RemoveAt drop the current entry without shifting unvisited
                // ones, and paths appended during the pass lie past the index and wait for the
                // next pass.
                for (int index = _embeddedMailPaths.Count - 1; index >= 0; index--)
                {
                    OutlookHelper.Collect();

                    var embeddedMailPath = _embeddedMailPaths[index];
                    try
                    {
                        var embeddedMail = email.Session.GetMessageFromMsgFile(embeddedMailPath);
                        ReadFromEmail(embeddedMail, EmbeddingTypes.Embedded);
                        File.Delete(embeddedMailPath);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(ex, embeddedMailPath));
                    }

                    // Removed whether the read succeeded or failed, so a bad file is logged once
                    // and does not stall the loop.
                    _embeddedMailPaths.RemoveAt(index);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.Instance.Add(new ErrorLogItem(ex));
        }
    }

    private void ReadFromEmail(RDOMail email, EmbeddingTypes embeddingType)
    {
        try
        {
            if (!isEncrypted)
            {
                if (email is RDOEncryptedMessage encryptedMail)
                {
                    isEncrypted = true;

                    RDOMail decryptedMail = encryptedMail.GetDecryptedMessage();

                    // The decrypted message replaces the original only when it has attachments;
                    // otherwise the encrypted wrapper is read as is.
                    if (decryptedMail.Attachments.Count > 0)
                    {
                        email = decryptedMail;
                    }
                }
            }

            var emailAttachmentSet = new EmailAttachmentSetRDO
            {
                Email = email,
                EmbeddingType = embeddingType
            };
            // The set joins Items before its attachments are read, so an exception below leaves it
            // in the list with the attachments gathered so far.
            Items.Add(emailAttachmentSet);

            var attachments = email.Attachments;

            if (attachments != null)
            {
                for (int index = 1; index <= attachments.Count; index++)
                {
                    var attachment = attachments[index];

                    if (attachment != null)
                    {
                        if (attachment.Type == rdoAttachmentType.olEmbeddedItem)
                        {
                            RDOMail embeddedMail = attachment.EmbeddedMsg;

                            if (embeddedMail != null)
                            {
                                if (isEncrypted)
                                {
                                    // A new Guid gives each saved mail its own file name, keeping
                                    // the extension of the attachment's file name.
                                    string embeddedMailPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Path.GetExtension(attachment.FileName));
                                    embeddedMail.SaveAs(embeddedMailPath);
                                    _embeddedMailPaths.Add(embeddedMailPath);
                                }
                                else
                                {
                                    ReadFromEmail(embeddedMail, EmbeddingTypes.Embedded);
                                }
                            }
                        }
                        else if (!attachment.Hidden)
                        {
                            // Only this signature attachment of a still-encrypted message is
                            // dropped; every other non-hidden, non-embedded attachment is kept.
                            if (email is RDOEncryptedMessage encryptedMessage && attachment.FileName == "Untitled Attachment" && attachment.AsText.Contains("filename=\"smime.p7s\""))
                            {
                                // Attachment is the certificate which should not be stored
                            }
                            else
                            {
                                emailAttachmentSet.Attachments.Add(attachment);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception exception)
        {
            ErrorLog.Instance.Add(new ErrorLogItem(exception));
        }
    }

    /// <summary>
    /// Same first-match rule as the Outlook variant: each profile maps to the parent folder of the
    /// storage path of the first attachment its filter accepts, or to an empty string.
    /// </summary>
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
            foreach (RDOAttachment attachment in item.Attachments)
            {
                foreach (var profile in profiles)
                {
                    if (string.IsNullOrEmpty(returnValue[profile.Id]))
                    {
                        if (profile.Filter.IsValidMail(item.Email) && profile.Filter.IsValidAttachment(attachment))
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
