/*
 * Builds a flat record of an email and one of its attachments: sender, first recipient, subject,
 * dates, attachment name and extension, raw header text, and the chain of folder names above the
 * mail. Two constructors read this from an Outlook interop MailItem or a Redemption RDOMail
 * through matching static helpers, and a third fills sample values plus folder names from a path
 * string. Address helpers try several sources in turn and fall back when a result is empty or
 * lacks "@". Each constructor ends with CleanUpPropertyValues, which rewrites the text fields
 * according to Options.Instance.ReplaceNonAlphaNumericsInProperties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using System.IO;
using Exception = System.Exception;

namespace OAEShared
{
    public class MailWrapper
    {
        public string SenderName { get; set; }
        public string SenderAddress { get; set; }
        public string SenderDomain { get; set; }

        public string RecipientName { get; set; }
        public string RecipientAddress { get; set; }
        public string RecipientDomain { get; set; }

        public string Subject { get; set; }
        public DateTime EmailDate { get; set; }
        public DateTime TodaysDate { get; set; }

        public string FileName { get; set; }
        public string FileExtension { get; set; }

        /// <summary>
        /// Ordered from the mail's own folder upward, so index 0 is the innermost folder; the
        /// path-based constructor reverses its split to keep the same order.
        /// </summary>
        public List<string> EmailFolderNames { get; set; } = new List<string>();

        public string MessageHeader { get; set; }

        public MailWrapper(MailItem email, Attachment attachment)
        {
            // Any exception is logged and swallowed, so the object still exists; fields assigned
            // after the failing step keep their defaults (Subject, FileName, FileExtension and
            // MessageHeader stay null) and CleanUpPropertyValues does not run.
            try
            {
                // Resetting these six to "" first means a failure further down leaves empty
                // strings rather than nulls in them.
                RecipientAddress = RecipientDomain = RecipientName = SenderDomain = SenderAddress = SenderName = "";

                Folder emailFolder = email.Parent as Folder;

                // The "as Folder" cast gives null once Parent is no longer a Folder, which ends
                // the walk at the top of the hierarchy.
                while (emailFolder != null)
                {
                    EmailFolderNames.Add(emailFolder.Name);
                    emailFolder = emailFolder.Parent as Folder;
                }

                MessageHeader = GetOutlookMailHeader(email) ?? "";

                SenderName = email.SenderName ?? "";
                SenderAddress = GetSenderSMTPAddress(email) ?? "";
                if (!string.IsNullOrEmpty(SenderAddress) && SenderAddress.Contains("@"))
                    SenderDomain = SenderAddress.Substring(SenderAddress.IndexOf('@') + 1);

                if (email.Recipients != null && email.Recipients.Count > 0)
                {
                    // The Recipients collection is indexed from 1, so this takes only the first
                    // recipient.
                    Recipient recipient = email.Recipients[1];
                    if (recipient != null)
                    {
                        RecipientName = recipient.Name ?? "";
                        RecipientAddress = GetRecipientSMTPAddress(recipient) ?? "";
                        if (!string.IsNullOrEmpty(RecipientAddress) && RecipientAddress.Contains("@"))
                            RecipientDomain = RecipientAddress.Substring(RecipientAddress.IndexOf('@') + 1);
                    }
                }

                Subject = email.Subject ?? "";
                EmailDate = GetReceivedTime(email);
                TodaysDate = DateTime.Now;

                // Path.GetExtension keeps the dot, e.g. "report.pdf" gives FileName "report" and
                // FileExtension ".pdf"; the dot is handled later in CleanUpPropertyValues.
                FileName = Path.GetFileNameWithoutExtension(attachment.FileName) ?? "";
                FileExtension = Path.GetExtension(attachment.FileName) ?? "";

                CleanUpPropertyValues();
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        /// <summary>
        /// The parameter is dynamic so both MailItem and RDOMail can be passed; ReceivedTime is
        /// tried first and SentOn is the fallback, each read guarded separately so a missing member
        /// yields MinValue instead of an exception.
        /// </summary>
        public static DateTime GetReceivedTime(dynamic email, bool isNeededForRegularProcessing = false)
        {
            DateTime receivedTime;

            try
            {
                receivedTime = email.ReceivedTime;
            }
            catch
            {
                receivedTime = DateTime.MinValue;
            }
                
            // A year of 4501, or a failed read, sends the method to SentOn instead.
            if (receivedTime.Year == 4501 || receivedTime == DateTime.MinValue)
                try
                {
                    receivedTime = email.SentOn;
                }
                catch
                {
                    receivedTime = DateTime.MinValue;
                }

            // With the flag set, a date that could not be read becomes MaxValue rather than
            // MinValue, so callers get the opposite extreme.
            if (isNeededForRegularProcessing && receivedTime == DateTime.MinValue)
                receivedTime = DateTime.MaxValue;

            return receivedTime;
        }

        /// <summary>
        /// Mirrors the MailItem constructor step by step over the Redemption object model; its
        /// address helpers have no try/catch of their own, so their exceptions land in this catch.
        /// </summary>
        public MailWrapper(Redemption.RDOMail email, Redemption.RDOAttachment attachment)
        {
            try
            {
                RecipientAddress = RecipientDomain = RecipientName = SenderDomain = SenderAddress = SenderName = "";

                Redemption.RDOFolder emailFolder = email.Parent as Redemption.RDOFolder;

                while (emailFolder != null)
                {
                    EmailFolderNames.Add(emailFolder.Name);
                    emailFolder = emailFolder.Parent;
                }

                MessageHeader = GetRDOMailHeader(email) ?? "";

                SenderName = email.SenderName ?? "";
                SenderAddress = GetSenderSMTPAddress(email) ?? "";
                if (!string.IsNullOrEmpty(SenderAddress) && SenderAddress.Contains("@"))
                    SenderDomain = SenderAddress.Substring(SenderAddress.IndexOf('@') + 1);

                if (email.Recipients != null && email.Recipients.Count > 0)
                {
                    Redemption.RDORecipient recipient = email.Recipients[1];
                    if (recipient != null)
                    {
                        RecipientName = recipient.Name ?? "";
                        RecipientAddress = GetRecipientSMTPAddress(recipient) ?? "";
                        if (!string.IsNullOrEmpty(RecipientAddress) && RecipientAddress.Contains("@"))
                            RecipientDomain = RecipientAddress.Substring(RecipientAddress.IndexOf('@') + 1);
                    }
                }

                Subject = email.Subject ?? "";
                EmailDate = GetReceivedTime(email);
                TodaysDate = DateTime.Now;

                FileName = Path.GetFileNameWithoutExtension(attachment.FileName) ?? "";
                FileExtension = Path.GetExtension(attachment.FileName) ?? "";

                CleanUpPropertyValues();
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        public static string GetOutlookMailHeader(MailItem email)
        {
            string result = "";

            try
            {
                // Reads one string MAPI property through its proptag URI; a failed read is logged
                // and "" is returned.
                result = email.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x007D001E") as string;
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return result ?? "";
        }

        public static string GetRDOMailHeader(Redemption.RDOMail email)
        {
            string result = "";

            try
            {
                Redemption.MAPIUtils MAPIUtils = Redemption.RedemptionLoader.new_MAPIUtils();
                // Parses the hex text into the integer property tag that HrGetOneProp takes, the
                // same tag the Outlook variant passes as a URI.
                int prop = Convert.ToInt32("0x007D001E", 16);
                result = MAPIUtils.HrGetOneProp(email.MAPIOBJECT, prop) as string;
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return result ?? "";
        }

        public static string GetSenderSMTPAddress(MailItem email)
        {
            string senderSMTPAddress = "";

            try
            {
                // "EX" senders go through GetSMTPAddress on the address entry; for other types
                // Sender.Address is used, with SenderEmailAddress as the fallback when that is
                // empty or has no "@".
                if (email.SenderEmailType == "EX")
                {
                    senderSMTPAddress = GetSMTPAddress(email.Sender);
                }
                else
                {
                    AddressEntry sender = email.Sender;
                    if (sender != null)
                        senderSMTPAddress = sender.Address;

                    if (string.IsNullOrEmpty(senderSMTPAddress) || !senderSMTPAddress.Contains("@"))
                        senderSMTPAddress = email.SenderEmailAddress;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
            
            return senderSMTPAddress ?? "";
        }

        public static string GetRecipientSMTPAddress(Recipient recipient)
        {
            string recipientSMTPAddress = "";

            try
            {
                if (recipient != null)
                {
                    recipientSMTPAddress = recipient.Address;

                    // When the recipient's Address is empty or not SMTP-shaped, the address entry
                    // lookup in GetSMTPAddress is tried instead.
                    if (string.IsNullOrEmpty(recipientSMTPAddress) || !recipientSMTPAddress.Contains("@"))
                        recipientSMTPAddress = GetSMTPAddress(recipient.AddressEntry);
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return recipientSMTPAddress ?? "";
        }

        /// <summary>
        /// Tries three sources in order and stops at the first value containing "@": the Exchange
        /// user's PrimarySmtpAddress, the PR_SMTP_ADDRESS property, then the multi-valued
        /// PR_SMTP_CONTACT_ADDRESS_SMTP list. Each property read has its own empty catch, so a
        /// failure just moves on to the next source.
        /// </summary>
        private static string GetSMTPAddress(AddressEntry addressEntry)
        {
            string SMTPAddress = "";

            try
            {
                if (addressEntry != null)
                {
                    const string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";
                    const string PR_SMTP_CONTACT_ADDRESS_SMTP = "http://schemas.microsoft.com/mapi/proptag/0x800F101E";

                    if (addressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry
                        || addressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
                    {
                        ExchangeUser exchUser = addressEntry.GetExchangeUser();
                        if (exchUser != null)
                            SMTPAddress = exchUser.PrimarySmtpAddress;
                    }

                    PropertyAccessor propertyAccessor = addressEntry.PropertyAccessor;
                    if (propertyAccessor != null)
                    {
                        if (string.IsNullOrEmpty(SMTPAddress) || !SMTPAddress.Contains("@"))
                        {
                            try
                            {
                                SMTPAddress = propertyAccessor.GetProperty(PR_SMTP_ADDRESS) as string;
                            }
                            catch { }
                        }

                        if (string.IsNullOrEmpty(SMTPAddress) || !SMTPAddress.Contains("@"))
                        {
                            try
                            {
                                var entries = propertyAccessor.GetProperty(PR_SMTP_CONTACT_ADDRESS_SMTP) as string[];
                                if (entries != null)
                                {
                                    entries = entries.Where(a => (a != null) && (a.IndexOf("smtp:", StringComparison.OrdinalIgnoreCase) >= 0) && a.Contains("@")).ToArray();
                                    if (entries.Any())
                                        SMTPAddress = entries.FirstOrDefault(a => a.IndexOf("SMTP:", StringComparison.InvariantCulture) >= 0) ?? entries.First();
                                }
                            }
                            catch { }
                        }
                    }

                    // Removes either case of the "SMTP:" prefix and surrounding spaces, whichever
                    // source produced the value.
                    if (!string.IsNullOrEmpty(SMTPAddress))
                        SMTPAddress = SMTPAddress.Replace("SMTP:", "").Replace("smtp:", "").Trim();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return SMTPAddress ?? "";
        }

        public static string GetSenderSMTPAddress(Redemption.RDOMail email)
        {
            string senderSMTPAddress = "";

            // Tries Sender.Address, then Sender.SMTPAddress, then the mail's SenderEmailAddress,
            // moving on whenever the value is empty or lacks "@".
            Redemption.RDOAddressEntry sender = email.Sender;
            if (sender != null)
            {
                senderSMTPAddress = sender.Address;
                if(string.IsNullOrEmpty(senderSMTPAddress) || !senderSMTPAddress.Contains("@"))
                    senderSMTPAddress = sender.SMTPAddress;
            }

            if (string.IsNullOrEmpty(senderSMTPAddress) || !senderSMTPAddress.Contains("@"))
                senderSMTPAddress = email.SenderEmailAddress;

            return senderSMTPAddress ?? "";
        }

        public static string GetRecipientSMTPAddress(Redemption.RDORecipient recipient)
        {
            string recipientSMTPAddress = "";

            if (recipient != null)
            {
                // Same fallback pattern as the sender: Address first, SMTPAddress when that is
                // empty or lacks "@".
                recipientSMTPAddress = recipient.Address;
                if (string.IsNullOrEmpty(recipientSMTPAddress) || !recipientSMTPAddress.Contains("@"))
                    recipientSMTPAddress = recipient.SMTPAddress;
            }

            return recipientSMTPAddress ?? "";
        }

        /// <summary>
        /// Fills every field with fixed sample strings from SharedGlobalStrings and the current
        /// time, and takes folder names from the given path, or placeholders when none is given.
        /// </summary>
        public MailWrapper(string emailFolderPath)
        {
            SenderName = SharedGlobalStrings.MaxMustermann;
            SenderAddress = SharedGlobalStrings.MaxMustermannDe;
            SenderDomain = SharedGlobalStrings.MustermannDe;

            RecipientName = SharedGlobalStrings.MaxMustermann;
            RecipientAddress = SharedGlobalStrings.MaxMustermannDe;
            RecipientDomain = SharedGlobalStrings.MustermannDe;

            Subject = SharedGlobalStrings.Betreff;

            EmailDate = DateTime.Now;
            TodaysDate = DateTime.Now;

            FileName = SharedGlobalStrings.Dateiname;
            FileExtension = "." + SharedGlobalStrings.Endung;

            MessageHeader = "";

            if (!string.IsNullOrEmpty(emailFolderPath))
            {
                emailFolderPath = OutlookHelper.GetFolderPathWithoutLeadingBackslash(emailFolderPath);

                // Splitting on backslash and reversing puts the innermost folder first, matching
                // the mail-based constructors: "Inbox\Projects" gives ["Projects", "Inbox"].
                EmailFolderNames = emailFolderPath.Split(new char[] { '\\' }).Reverse().ToList();

                // Turns the percent escapes %2F and %5C in each name back into "/" and "\".
                EmailFolderNames = EmailFolderNames.Select(n => n.Replace("%2F", "/").Replace("%5C", "\\")).ToList();
            }
            else
            {
                // Without a path, 30 placeholder names are produced by formatting
                // NameVonElternordnerX with 1 to 30.
                for (int i = 1; i <= 30; i++)
                    EmailFolderNames.Add(string.Format(SharedGlobalStrings.NameVonElternordnerX, i));
            }

            CleanUpPropertyValues();
        }

        private void CleanUpPropertyValues()
        {
            SenderName = GetPropertyWithoutSpecialCharacters(SenderName);
            SenderAddress = GetPropertyWithoutSpecialCharacters(SenderAddress);
            SenderDomain = GetPropertyWithoutSpecialCharacters(SenderDomain);
            RecipientName = GetPropertyWithoutSpecialCharacters(RecipientName);
            RecipientAddress = GetPropertyWithoutSpecialCharacters(RecipientAddress);
            RecipientDomain = GetPropertyWithoutSpecialCharacters(RecipientDomain);
            Subject = GetPropertyWithoutSpecialCharacters(Subject);
            EmailFolderNames = EmailFolderNames.Select(p => GetPropertyWithoutSpecialCharacters(p)).ToList();
            FileName = GetPropertyWithoutSpecialCharacters(FileName);

            // With replacement on, the dot becomes "_" and is trimmed away, so it is added back:
            // ".pdf" stays ".pdf". With replacement off, "." is not in the unwanted list and no
            // prefix is added, so ".pdf" also stays. A blank extension is left unchanged.
            if (!string.IsNullOrWhiteSpace(FileExtension))
                FileExtension = (Options.Instance.ReplaceNonAlphaNumericsInProperties ? "." : "") + GetPropertyWithoutSpecialCharacters(FileExtension);
        }

        /// <summary>
        /// Null or empty input is returned as is. Which rule applies depends on the global option,
        /// so the same input can give different results under different settings.
        /// </summary>
        public static string GetPropertyWithoutSpecialCharacters(string property)
        {
            if (string.IsNullOrEmpty(property))
                return property;

            string result = property;

            if (Options.Instance.ReplaceNonAlphaNumericsInProperties)
            {
                result = "";
                // Every character that is not a letter or digit becomes "_", runs of "_" are
                // collapsed, and "_" is trimmed from both ends. E.g. "Re: Hello, World!" becomes
                // "Re__Hello__World_", then "Re_Hello_World_", then "Re_Hello_World".
                foreach (char c in property)
                    result += char.IsLetterOrDigit(c) ? c.ToString() : "_";

                while (result.Contains("__"))
                    result = result.Replace("__", "_");

                while (result.StartsWith("_"))
                    result = result.Substring(1);

                while (result.EndsWith("_"))
                    result = result.Substring(0, result.Length - 1);
            }
            else
            {
                List<string> unwantedChars = new List<string>();
                unwantedChars.Add("<");
                unwantedChars.Add(">");
                unwantedChars.Add("?");
                unwantedChars.Add("\"");
                unwantedChars.Add(":");
                unwantedChars.Add("|");
                unwantedChars.Add("\\");
                unwantedChars.Add("/");
                unwantedChars.Add("*");

                // For each listed character in turn, copies at the start and end are removed and
                // inner copies become "_". Because this runs one character at a time, the result
                // depends on the order: "a>:" becomes "a_:" at the ">" step, and the ":" step then
                // strips the end, giving "a_".
                foreach (string unwantedChar in unwantedChars)
                {
                    while (result.StartsWith(unwantedChar))
                        result = result.Substring(1);

                    while (result.EndsWith(unwantedChar))
                        result = result.Substring(0, result.Length - 1);

                    result = result.Replace(unwantedChar, "_");
                }
            }

            return result;
        }
    }
}
