/*
 * Decides whether an Outlook mail and its attachments pass a user-defined set of text and size
 * criteria, and exports the criteria that differ from their defaults as CSV profile values. Each
 * text criterion is a pattern that IsValidProperty splits into <AND> groups of <OR> terms and
 * matches case-insensitively as substrings, either requiring a hit (Contains) or forbidding one
 * (DoesNotContain). IsValidMail has two parallel overloads, one for Outlook interop MailItem and
 * one for Redemption RDOMail. Each overload gathers sender, recipient, subject, header and body
 * text through MailWrapper and ANDs every criterion's outcome. IsValidAttachment likewise combines
 * visibility, size and filename checks per attachment, and errors caught in these checks are
 * logged to ErrorLog and yield false instead of propagating.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OAEShared.CSV;
using Redemption;
using Exception = System.Exception;

namespace OAEShared
{
    /// <summary>
    /// Holds one set of filter criteria; every string criterion defaults to "", which means that
    /// criterion is not applied.
    /// </summary>
    [Serializable]
    public class Filter : IAddValuesForCSVExport
    {
        /// <summary>
        /// Decides how a term list is judged: Contains passes when any term appears in the value,
        /// DoesNotContain when none does. IsValidOrProperty treats every value other than Contains
        /// the same as DoesNotContain.
        /// </summary>
        public enum ComparisonOperators
        {
            Contains,
            DoesNotContain
        }

        /// <summary>
        /// Used only to turn RTF into plain text for mails whose plain and HTML bodies are both
        /// blank; one instance serves every IsValidMail call on this filter.
        /// </summary>
        private RichTextBox _richTextBox;

        #region  Constructor

        public Filter()
        {
            // If creating the control throws, the failure is swallowed and the field stays null.
            // The RTF step in IsValidMail then throws, and that error is caught and logged there,
            // so only the RTF body source is lost.
            try
            {
                _richTextBox = new RichTextBox();
            }
            catch
            {
                // ignored
            }
        }

        #endregion

        #region  Properties: User Options

        /// <summary>
        /// When false, the whole filter, every &lt;AND&gt; group and every &lt;OR&gt; term are
        /// trimmed before matching, so " invoice " searches for "invoice". When true, spaces are
        /// part of the search text, so " foo" matches "a foo" but not "foo".
        /// </summary>
        public bool EvaluateLeadingAndTrailingSpaces { get; set; }

        #endregion

        #region  Properties: Email Properties

        /// <summary>
        /// Contains criteria: each non-empty value must be found in the matching mail field, using
        /// the &lt;AND&gt;/&lt;OR&gt; syntax of IsValidProperty; "" disables the criterion.
        /// </summary>
        public string Sender { get; set; } = "";
        public string Address { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Filename { get; set; } = "";
        public string RecipientName { get; set; } = "";
        public string RecipientAddress { get; set; } = "";
        public string MessageHeader { get; set; } = "";
        public string Body { get; set; } = "";

        #endregion

        #region  Properties: Email Properties - Does Not Contain

        /// <summary>
        /// DoesNotContain counterparts of the fields above: a mail passes only when the
        /// corresponding field holds none of the terms; "" disables the criterion.
        /// </summary>
        public string SenderNameDNC { get; set; } = "";
        public string SenderAddressDNC { get; set; } = "";
        public string SubjectDNC { get; set; } = "";
        public string FilenameDNC { get; set; } = "";
        public string RecipientNameDNC { get; set; } = "";
        public string RecipientAddressDNC { get; set; } = "";
        public string MessageHeaderDNC { get; set; } = "";
        public string BodyDNC { get; set; } = "";

        #endregion

        #region  Properties: Attachment Properties

        /// <summary>
        /// Attachment size criterion; an Operator of None disables the size check in
        /// IsValidAttachmentSize.
        /// </summary>
        public FileSizeFilter FileSize { get; set; } = new FileSizeFilter();

        #endregion

        #region IAddValuesForCSVExport Members

        /// <summary>
        /// Writes only criteria that differ from a freshly constructed Filter, so untouched ""
        /// fields produce no entry, and then lets FileSize add its own values to the same
        /// dictionary. Dictionary.Add throws on an existing key, so dictValues must not already
        /// hold any of these profile properties.
        /// </summary>
        public void AddValuesForCSVExport(
            System.Collections.Generic.Dictionary<ColumnInfo.ProfileProperties, string>
                dictValues)
        {
            // A new instance supplies the defaults to compare against, which keeps this check in
            // step with the property initializers above.
            var emptyFilter = new Filter();

            if (!string.Equals(Sender, emptyFilter.Sender))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterSender, Sender);
            }
            if (!string.Equals(Address, emptyFilter.Address))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterAddress, Address);
            }
            if (!string.Equals(Subject, emptyFilter.Subject))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterSubject, Subject);
            }

            if (!string.Equals(Filename, emptyFilter.Filename))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterFilename, Filename);
            }
            if (!string.Equals(RecipientName, emptyFilter.RecipientName))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterRecipientName, RecipientName);
            }
            if (!string.Equals(RecipientAddress, emptyFilter.RecipientAddress))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterRecipientAddress, RecipientAddress);
            }
            if (!string.Equals(MessageHeader, emptyFilter.MessageHeader))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterMessageHeader, MessageHeader);
            }
            if (!string.Equals(Body, emptyFilter.Body))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterBody, Body);
            }

            if (!string.Equals(SenderNameDNC, emptyFilter.SenderNameDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterSenderNameDNC, SenderNameDNC);
            }
            if (!string.Equals(SenderAddressDNC, emptyFilter.SenderAddressDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterSenderAddressDNC, SenderAddressDNC);
            }

            if (!string.Equals(SubjectDNC, emptyFilter.SubjectDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterSubjectDNC, SubjectDNC);
            }
            if (!string.Equals(FilenameDNC, emptyFilter.FilenameDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterFilenameDNC, FilenameDNC);
            }
            if (!string.Equals(RecipientNameDNC, emptyFilter.RecipientNameDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterRecipientNameDNC, RecipientNameDNC);
            }
            if (!string.Equals(RecipientAddressDNC, emptyFilter.RecipientAddressDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterRecipientAddressDNC, RecipientAddressDNC);
            }
            if (!string.Equals(MessageHeaderDNC, emptyFilter.MessageHeaderDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterMessageHeaderDNC, MessageHeaderDNC);
            }
            if (!string.Equals(BodyDNC, emptyFilter.BodyDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.FilterBodyDNC, BodyDNC);
            }

            FileSize.AddValuesForCSVExport(dictValues);
        }

        #endregion

        #region  IsValidMail

        /// <summary>
        ///     Validates all mail properties based on both string and regex comparison
        /// </summary>
        /// <param name="mail">The mail being exported</param>
        /// <returns>True if all applicable properties match the filter values</returns>
        public bool IsValidMail(MailItem mail)
        {
            // Stays false if anything below throws past the inner handlers, so an error rejects
            // the mail.
            var result = false;

            try
            {
                // Each skip flag ends up true when its criterion is either unset or satisfied; the
                // result is the AND of all fourteen flags.
                var skipSender = string.IsNullOrEmpty(Sender);
                var skipAddress = string.IsNullOrEmpty(Address);
                var skipSenderNameDNC = string.IsNullOrEmpty(SenderNameDNC);
                var skipSenderAddressDNC = string.IsNullOrEmpty(SenderAddressDNC);

                // The sender's SMTP address is looked up only when at least one sender criterion
                // is set. Reassigning all four flags is harmless for unset ones, because
                // IsValidProperty returns true for an empty filter.
                if (!skipSender || !skipAddress || !skipSenderNameDNC || !skipSenderAddressDNC)
                {
                    var senderAddress = MailWrapper.GetSenderSMTPAddress(mail);

                    skipSender = IsValidProperty(Sender, mail.SenderName, ComparisonOperators.Contains);
                    skipAddress = IsValidProperty(Address, senderAddress, ComparisonOperators.Contains);
                    skipSenderNameDNC = IsValidProperty(SenderNameDNC, mail.SenderName,
                        ComparisonOperators.DoesNotContain);
                    skipSenderAddressDNC = IsValidProperty(SenderAddressDNC, senderAddress,
                        ComparisonOperators.DoesNotContain);
                }

                var skipRecipientName = string.IsNullOrEmpty(RecipientName);
                var skipRecipientAddress = string.IsNullOrEmpty(RecipientAddress);
                var skipRecipientNameDNC = string.IsNullOrEmpty(RecipientNameDNC);
                var skipRecipientAddressDNC = string.IsNullOrEmpty(RecipientAddressDNC);

                // Recipient criteria are satisfied by any single recipient: once a flag is true
                // the OR keeps it true. A name criterion "alice" passes if one of three recipients
                // matches, and a DoesNotContain criterion passes as soon as one recipient lacks
                // the text. With no recipients or a null collection, a set criterion stays false
                // and rejects the mail.
                if (!skipRecipientName || !skipRecipientAddress || !skipRecipientNameDNC ||
                    !skipRecipientAddressDNC)
                {
                    var recipients = mail.Recipients;

                    // An exception while walking the recipients is swallowed, and the flags keep
                    // whatever values they had reached, so recipients read before the failure
                    // still count.
                    if (recipients != null)
                        try
                        {
                            // Outlook collections are 1-based, so r runs from 1 to Count
                            // inclusive.
                            for (var r = 1; r <= recipients.Count; r++)
                            {
                                var recipient = recipients[r];
                                if (recipient != null)
                                {
                                    var recipientAddress = MailWrapper.GetRecipientSMTPAddress(recipient);

                                    skipRecipientName = skipRecipientName ||
                                                        IsValidProperty(RecipientName, recipient.Name,
                                                            ComparisonOperators.Contains);
                                    skipRecipientAddress = skipRecipientAddress ||
                                                           IsValidProperty(RecipientAddress, recipientAddress,
                                                               ComparisonOperators.Contains);
                                    skipRecipientNameDNC = skipRecipientNameDNC ||
                                                           IsValidProperty(RecipientNameDNC, recipient.Name,
                                                               ComparisonOperators.DoesNotContain);
                                    skipRecipientAddressDNC = skipRecipientAddressDNC ||
                                                              IsValidProperty(RecipientAddressDNC, recipientAddress,
                                                                  ComparisonOperators.DoesNotContain);
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                }

                // Subject criteria use mail.Subject directly; a null subject fails both a set
                // Contains and a set DoesNotContain criterion, because IsValidProperty returns
                // false for a null value.
                var skipSubject = string.IsNullOrEmpty(Subject) ||
                                  IsValidProperty(Subject, mail.Subject, ComparisonOperators.Contains);
                var skipSubjectDNC = string.IsNullOrEmpty(SubjectDNC) ||
                                     IsValidProperty(SubjectDNC, mail.Subject, ComparisonOperators.DoesNotContain);

                var skipMessageHeader = string.IsNullOrEmpty(MessageHeader);
                var skipMessageHeaderDNC = string.IsNullOrEmpty(MessageHeaderDNC);

                // The header is fetched only when a header criterion is set, as with the sender
                // address.
                if (!skipMessageHeader || !skipMessageHeaderDNC)
                {
                    var messageHeader = MailWrapper.GetOutlookMailHeader(mail);

                    skipMessageHeader = IsValidProperty(MessageHeader, messageHeader,
                        ComparisonOperators.Contains);
                    skipMessageHeaderDNC = IsValidProperty(MessageHeaderDNC, messageHeader,
                        ComparisonOperators.DoesNotContain);
                }

                // Body text comes from the first non-blank source: plain Body, then HTMLBody with
                // its tags stripped and entities decoded, then RTFBody rendered through
                // _richTextBox.
                var messageBody = mail.Body;

                // A failure in either fallback is logged but does not stop filtering; messageBody
                // keeps whatever value it had, which may be blank.
                try
                {
                    if (string.IsNullOrWhiteSpace(messageBody))
                    {
                        messageBody = StripHTML(mail.HTMLBody);
                    }

                    if (string.IsNullOrWhiteSpace(messageBody))
                    {
                        // Assigning Rtf makes the control parse the RTF, and reading Text then
                        // returns the plain text.
                        _richTextBox.Rtf = mail.RTFBody;
                        messageBody = _richTextBox.Text;
                    }
                }
                catch (Exception e)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(e));
                }

                // Turning a blank or null body into "" means body criteria compare against an
                // empty string rather than null. On a mail with no body text, a set DoesNotContain
                // body criterion therefore passes and a set Contains criterion fails.
                if (string.IsNullOrWhiteSpace(messageBody))
                {
                    messageBody = "";
                }

                var skipBody = string.IsNullOrEmpty(Body) ||
                               IsValidProperty(Body, messageBody, ComparisonOperators.Contains);

                var skipBodyDNC = string.IsNullOrEmpty(BodyDNC) ||
                                  IsValidProperty(BodyDNC, messageBody, ComparisonOperators.DoesNotContain);

                // All fourteen flags must be true, so one failed criterion rejects the mail.
                result = skipSender &&
                         skipSenderNameDNC &&
                         skipAddress &&
                         skipSenderAddressDNC &&
                         skipRecipientName &&
                         skipRecipientNameDNC &&
                         skipRecipientAddress &&
                         skipRecipientAddressDNC &&
                         skipSubject &&
                         skipSubjectDNC &&
                         skipMessageHeader &&
                         skipMessageHeaderDNC &&
                         skipBody &&
                         skipBodyDNC;
            }
            catch (Exception e)
            {
                // Anything not handled above is logged, and the mail is treated as not matching.
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return result;
        }

        /// <summary>
        ///     Validates all mail properties based on both string and regex comparison
        /// </summary>
        /// <param name="mail">The mail being exported</param>
        /// <returns>True if all applicable properties match the filter values</returns>
        public bool IsValidMail(RDOMail mail)
        {
            // Follows the same sequence as the MailItem overload, but reads the fields from a
            // Redemption RDOMail and gets the header with GetRDOMailHeader. Keep both overloads in
            // step when changing the rules.
            var result = false;

            try
            {
                var skipSender = string.IsNullOrEmpty(Sender);
                var skipAddress = string.IsNullOrEmpty(Address);
                var skipSenderNameDNC = string.IsNullOrEmpty(SenderNameDNC);
                var skipSenderAddressDNC = string.IsNullOrEmpty(SenderAddressDNC);

                if (!skipSender || !skipAddress || !skipSenderNameDNC || !skipSenderAddressDNC)
                {
                    var senderAddress = MailWrapper.GetSenderSMTPAddress(mail);

                    skipSender = IsValidProperty(Sender, mail.SenderName, ComparisonOperators.Contains);
                    skipAddress = IsValidProperty(Address, senderAddress, ComparisonOperators.Contains);
                    skipSenderNameDNC = IsValidProperty(SenderNameDNC, mail.SenderName,
                        ComparisonOperators.DoesNotContain);
                    skipSenderAddressDNC = IsValidProperty(SenderAddressDNC, senderAddress,
                        ComparisonOperators.DoesNotContain);
                }

                var skipRecipientName = string.IsNullOrEmpty(RecipientName);
                var skipRecipientAddress = string.IsNullOrEmpty(RecipientAddress);
                var skipRecipientNameDNC = string.IsNullOrEmpty(RecipientNameDNC);
                var skipRecipientAddressDNC = string.IsNullOrEmpty(RecipientAddressDNC);

                if (!skipRecipientName || !skipRecipientAddress || !skipRecipientNameDNC ||
                    !skipRecipientAddressDNC)
                {
                    var recipients = mail.Recipients;

                    if (recipients != null)
                        try
                        {
                            // Recipients are indexed from 1 here too, up to Count inclusive.
                            for (var r = 1; r <= recipients.Count; r++)
                            {
                                var recipient = recipients[r];

                                if (recipient != null)
                                {
                                    var recipientAddress = MailWrapper.GetRecipientSMTPAddress(recipient);

                                    skipRecipientName = skipRecipientName ||
                                                        IsValidProperty(RecipientName, recipient.Name,
                                                            ComparisonOperators.Contains);
                                    skipRecipientAddress = skipRecipientAddress ||
                                                           IsValidProperty(RecipientAddress, recipientAddress,
                                                               ComparisonOperators.Contains);
                                    skipRecipientNameDNC = skipRecipientNameDNC ||
                                                           IsValidProperty(RecipientNameDNC, recipient.Name,
                                                               ComparisonOperators.DoesNotContain);
                                    skipRecipientAddressDNC = skipRecipientAddressDNC ||
                                                              IsValidProperty(RecipientAddressDNC, recipientAddress,
                                                                  ComparisonOperators.DoesNotContain);
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                }

                var skipSubject = string.IsNullOrEmpty(Subject) ||
                                  IsValidProperty(Subject, mail.Subject, ComparisonOperators.Contains);
                var skipSubjectDNC = string.IsNullOrEmpty(SubjectDNC) ||
                                     IsValidProperty(SubjectDNC, mail.Subject, ComparisonOperators.DoesNotContain);

                var skipMessageHeader = string.IsNullOrEmpty(MessageHeader);
                var skipMessageHeaderDNC = string.IsNullOrEmpty(MessageHeaderDNC);

                if (!skipMessageHeader || !skipMessageHeaderDNC)
                {
                    var messageHeader = MailWrapper.GetRDOMailHeader(mail);

                    skipMessageHeader = IsValidProperty(MessageHeader, messageHeader,
                        ComparisonOperators.Contains);
                    skipMessageHeaderDNC = IsValidProperty(MessageHeaderDNC, messageHeader,
                        ComparisonOperators.DoesNotContain);
                }

                // Same three-step body fallback as the MailItem overload: plain text, then
                // stripped HTML, then rendered RTF.
                var messageBody = mail.Body;

                try
                {
                    if (string.IsNullOrWhiteSpace(messageBody))
                    {
                        messageBody = StripHTML(mail.HTMLBody);
                    }

                    if (string.IsNullOrWhiteSpace(messageBody))
                    {
                        _richTextBox.Rtf = mail.RTFBody;
                        messageBody = _richTextBox.Text;
                    }
                }
                catch (Exception e)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(e));
                }

                if (string.IsNullOrWhiteSpace(messageBody))
                {
                    messageBody = "";
                }

                var skipBody = string.IsNullOrEmpty(Body) ||
                               IsValidProperty(Body, messageBody, ComparisonOperators.Contains);

                var skipBodyDNC = string.IsNullOrEmpty(BodyDNC) ||
                                  IsValidProperty(BodyDNC, messageBody, ComparisonOperators.DoesNotContain);

                result = skipSender &&
                         skipSenderNameDNC &&
                         skipAddress &&
                         skipSenderAddressDNC &&
                         skipRecipientName &&
                         skipRecipientNameDNC &&
                         skipRecipientAddress &&
                         skipRecipientAddressDNC &&
                         skipSubject &&
                         skipSubjectDNC &&
                         skipMessageHeader &&
                         skipMessageHeaderDNC &&
                         skipBody &&
                         skipBodyDNC;
            }
            catch (Exception e)
            {
                // Any unhandled error is logged, and the mail counts as not matching.
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return result;
        }

        #endregion

        #region  IsValidProperty

        /// <summary>
        ///     Evaluates given email property based on both string and regex comparison
        /// </summary>
        /// <param name="filterText">The filter string</param>
        /// <param name="propertyValue">The current property value to evaluate.</param>
        /// <param name="comparisonOperator">ComparisonOperator to use in evaluation</param>
        /// <returns></returns>
        private bool IsValidProperty(string filterText, string propertyValue, ComparisonOperators comparisonOperator)
        {
            // Instance wrapper that supplies this filter's EvaluateLeadingAndTrailingSpaces
            // setting to the static evaluator.
            return IsValidProperty(filterText, propertyValue, comparisonOperator, EvaluateLeadingAndTrailingSpaces);
        }

        /// <summary>
        ///     Evaluates given email property based on both string and regex comparison
        /// </summary>
        /// <param name="filterText">The filter string</param>
        /// <param name="propertyValue">The current property value to evaluate.</param>
        /// <param name="comparisonOperator">ComparisonOperator to use in evaluation</param>
        /// <returns></returns>
        public static bool IsValidProperty(string filterText, string propertyValue,
            ComparisonOperators comparisonOperator, bool evaluateLeadingAndTrailingSpaces)
        {
            // Trimming first lets a whitespace-only filter count as empty, so it passes.
            if (!evaluateLeadingAndTrailingSpaces)
            {
                filterText = filterText.Trim();
            }

            // An empty filter is always satisfied, whichever operator is used.
            if (filterText == "")
            {
                return true;
            }

            // A missing value fails both operators, so DoesNotContain also rejects a null field.
            if (propertyValue == null)
            {
                return false;
            }

            var valid = true;

            // <UND> and <ODER> are accepted as aliases of <AND> and <OR>. The replacement is
            // case-sensitive, so "<and>" is not recognised as a keyword.
            filterText = filterText.Replace("<UND>", "<AND>");
            filterText = filterText.Replace("<ODER>", "<OR>");

            // <AND> binds looser than <OR>: "foo<OR>bar<AND>baz" becomes the groups "foo<OR>bar"
            // and "baz", and every group must pass. Empty pieces are dropped, so a filter of only
            // "<AND>" yields no groups and passes.
            var orPropertiesList = filterText.Split(new[] { "<AND>" }, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (!evaluateLeadingAndTrailingSpaces)
            {
                orPropertiesList = orPropertiesList.Select(p => p.Trim()).ToList();
            }

            // With Contains and "foo<OR>bar<AND>baz", the value "Foo and baz" passes both groups,
            // while "bar only" fails the "baz" group and the loop stops. With DoesNotContain, each
            // group must have none of its terms present, so the value must avoid every term in the
            // filter.
            foreach (var orProperties in orPropertiesList)
            {
                if (!IsValidOrProperty(orProperties, propertyValue, comparisonOperator,
                    evaluateLeadingAndTrailingSpaces))
                {
                    valid = false;
                    break;
                }
            }

            return valid;
        }

        /// <summary>
        ///     Evaluates given email property based on both string and regex comparison
        /// </summary>
        /// <param name="filterText">The filter string</param>
        /// <param name="propertyValue">The current property value to evaluate.</param>
        /// <param name="comparisonOperator">ComparisonOperator to use in evaluation</param>
        private static bool IsValidOrProperty(string filterText, string propertyValue, ComparisonOperators comparisonOperator,
            bool evaluateLeadingAndTrailingSpaces)
        {
            bool result;
            // Splits one <AND> group into alternative terms. Matching is a substring search with
            // current-culture, case-insensitive comparison, so "INV" matches "invoice".
            var propertiesList = filterText.Split(new[] { "<OR>" }, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (!evaluateLeadingAndTrailingSpaces)
            {
                propertiesList = propertiesList.Select(p => p.Trim()).ToList();
            }

            // Contains starts false and becomes true on the first term found. The default branch
            // starts true and becomes false on the first term found, and both stop at that first
            // hit.
            switch (comparisonOperator)
            {
                case ComparisonOperators.Contains:
                    result = false;

                    foreach (var properties in propertiesList)
                        if (propertyValue.IndexOf(properties, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            result = true;
                            break;
                        }

                    break;

                default:
                    result = true;

                    foreach (var properties in propertiesList)
                        if (propertyValue.IndexOf(properties, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            result = false;
                            break;
                        }

                    break;
            }

            return result;
        }

        /// <summary>
        /// An attachment counts as visible only when it is stored by value, has a positive size,
        /// and is not referenced inline from the HTML body by its content id.
        /// </summary>
        public static bool IsVisibleAttachment(MailItem mail, Attachment attachment)
        {
            var result = false;

            // Attachments of any other OlAttachmentType return false.
            if (attachment.Type == OlAttachmentType.olByValue)
            {
                var attachmentSize = attachment.Size;

                // A reported Size of 0 is rechecked by reading a MAPI property whose Length
                // becomes the size. A read error is logged, the size stays 0 and the attachment is
                // treated as not visible.
                if (attachmentSize == 0)
                {
                    try
                    {
                        var attachmentData =
                            attachment.PropertyAccessor.GetProperty(
                                "http://schemas.microsoft.com/mapi/proptag/0x37010102");

                        if (attachmentData != null)
                        {
                            attachmentSize = attachmentData.Length;
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(e));
                    }
                }

                if (attachmentSize > 0)
                {
                    // An attachment without a content id has no such property, and reading it
                    // throws; the id then stays blank.
                    object attachmentContentId = "";
                    try
                    {
                        attachmentContentId = attachment.PropertyAccessor.GetProperty(
                            "http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                    }
                    catch (System.Runtime.InteropServices.COMException) { }

                    // An attachment with content id "img1" is hidden when the HTML body contains
                    // "cid:img1", and one with no content id is always visible. Exceptions from
                    // reading HTMLBody are not caught here and reach the caller.
                    result = string.IsNullOrWhiteSpace(attachmentContentId.ToString()) ||
                             !mail.HTMLBody.Contains("cid:" + attachmentContentId);
                }
            }

            return result;
        }

        /// <summary>
        /// Combines visibility, size and both filename criteria. The &amp;&amp; chain stops at the
        /// first failing check, and any exception is logged and gives false.
        /// </summary>
        public bool IsValidAttachment(MailItem mail, Attachment attachment)
        {
            var result = false;

            try
            {
                result = IsVisibleAttachment(mail, attachment) &&
                         IsValidAttachmentSize(attachment, null) &&
                         IsValidProperty(Filename, attachment.FileName, ComparisonOperators.Contains) &&
                         IsValidProperty(FilenameDNC, attachment.FileName, ComparisonOperators.DoesNotContain);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return result;
        }

        /// <summary>
        /// Redemption counterpart, where visibility comes from the Hidden flag instead of
        /// content-id inspection.
        /// </summary>
        public bool IsValidAttachment(RDOAttachment attachment)
        {
            var result = false;

            try
            {
                result = !attachment.Hidden &&
                         IsValidAttachmentSize(null, attachment) &&
                         IsValidProperty(Filename, attachment.FileName, ComparisonOperators.Contains) &&
                         IsValidProperty(FilenameDNC, attachment.FileName, ComparisonOperators.DoesNotContain);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            return result;
        }

        /// <summary>
        /// Exactly one of the two attachments is expected to be non-null. Each branch checks the
        /// Outlook one first and uses the RDO one otherwise. Options.Instance.FilterSizeType
        /// chooses between the displayed Size and a size taken from the attachment's content.
        /// </summary>
        private bool IsValidAttachmentSize(Attachment attachmentO, RDOAttachment attachmentRDO)
        {
            if (FileSize.Operator == FileSizeFilter.ComparisonOperators.None)
            {
                return true;
            }

            try
            {
                if (Options.Instance.FilterSizeType == FileSizeFilter.SizeTypes.DisplayedSize)
                {
                    // The displayed size is the Size property for either library.
                    var size = attachmentO != null ? attachmentO.Size : attachmentRDO.Size;
                    return IsValidSize(size);
                }

                if (attachmentO != null)
                {
                    // Size remains the fallback when the property read fails or returns null.
                    var actualSize = attachmentO.Size;

                    try
                    {
                        var attachmentData =
                            attachmentO.PropertyAccessor.GetProperty(
                                "http://schemas.microsoft.com/mapi/proptag/0x37010102");

                        if (attachmentData != null)
                        {
                            actualSize = attachmentData.Length;
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Instance.Add(new ErrorLogItem(e));
                    }

                    return IsValidSize(actualSize);
                }

                // For RDO attachments, FileSize supplies the content-based size.
                return IsValidSize(attachmentRDO.FileSize);
            }
            catch (Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }

            // Reached only after an exception has been logged, so a size check that cannot be
            // completed rejects the attachment.
            return false;

            // Value1 and Value2 are converted to bytes by GetFileSizeInBytes. LowerThan and
            // GreaterThan are strict, and Between excludes both bounds, so with bounds of 1000 and
            // 2000 bytes a 1000-byte attachment fails and a 1500-byte one passes.
            bool IsValidSize(int sizeInBytes)
            {
                switch (FileSize.Operator)
                {
                    case FileSizeFilter.ComparisonOperators.None:
                        return true;

                    case FileSizeFilter.ComparisonOperators.LowerThan:
                        return sizeInBytes < FileSize.Value1.GetFileSizeInBytes();

                    case FileSizeFilter.ComparisonOperators.GreaterThan:
                        return sizeInBytes > FileSize.Value1.GetFileSizeInBytes();

                    case FileSizeFilter.ComparisonOperators.Between:
                        return sizeInBytes > FileSize.Value1.GetFileSizeInBytes() &&
                               sizeInBytes < FileSize.Value2.GetFileSizeInBytes();

                    default:
                        return true;
                }
            }
        }

        #region StripHTML

        /// <summary>
        /// Removes every run from "&lt;" to the next "&gt;" and then, by default, decodes HTML
        /// entities, so "&lt;p&gt;a &amp;amp; b&lt;/p&gt;" becomes "a &amp; b". Because decoding
        /// follows stripping, an encoded "&amp;lt;b&amp;gt;" survives as the literal text
        /// "&lt;b&gt;". A null HTMLText makes Regex.Replace throw ArgumentNullException.
        /// </summary>
        public static string StripHTML(string HTMLText, bool decode = true)
        {
            var reg = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
            var stripped = reg.Replace(HTMLText, "");
            return decode ? WebUtility.HtmlDecode(stripped) : stripped;
        }

        #endregion

        #endregion
    }
}
