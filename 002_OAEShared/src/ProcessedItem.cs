/*
 * Records how one mail attachment was handled for a profile. The plain properties (statuses,
 * dates, sender, folder path, attachment names, tries, log id) are serialized to JSON. The
 * [JsonIgnore] properties hold live Outlook, Redemption and zip objects and the owning Profile,
 * which are needed only while the item is being processed. Status values are turned into localized
 * texts from SharedGlobalStrings, and CleanUpComObjects drops the object references once
 * processing is done.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;
using System;

namespace OAEShared
{
    [Serializable]
    public class ProcessedItem
    {
        public ItemProcessType ProcessType { get; set; }

        public ItemProcessStatus ProcessStatus { get; set; }

        public ItemExecutionStatus ExecutionStatus { get; set; }

        public DateTime ReceivedDate { get; set; }

        public DateTime ProcessedDate { get; set; }

        public string SenderAddress { get; set; }

        public string Id { get; set; }

        public string ProfileName { get; set; }

        public Guid ProfileId { get; set; }

        public string EmailFolderPath { get; set; }

        public string OriginalAttachmentName { get; set; }

        public string AttachmentPath { get; set; }

        public bool AttachmentReplaced { get; set; }

        public int Tries { get; set; }

        public Guid LogId { get; set; }

        /// <summary>
        /// [JsonIgnore] keeps this and the following live objects out of the stored file, so a
        /// loaded item has them all null.
        /// </summary>
        [JsonIgnore]
        public Outlook.MailItem EMail { get; set; }

        [JsonIgnore]
        public Outlook.Attachment Attachment { get; set; }

        [JsonIgnore]
        public string CommonFolderPath { get; set; }

        [JsonIgnore]
        public RDOMail EMailRDO { get; set; }

        [JsonIgnore]
        public RDOAttachment AttachmentRDO { get; set; }

        [JsonIgnore]
        public ZipEntry ZipEntry { get; set; }

        [JsonIgnore]
        public string ZipArchiveName { get; set; }


        [JsonIgnore]
        public Profile Profile { get; set; }

        /// <summary>
        /// MemberwiseClone copies references only, so the copy shares the same mail, attachment,
        /// zip entry and Profile objects as the original.
        /// </summary>
        public ProcessedItem ShallowCopy()
        {
            return (ProcessedItem)this.MemberwiseClone();
        }

        public enum ItemProcessType
        {
            Regular,
            Subsequent
        }

        public enum ItemProcessStatus
        {
            None,
            Success,
            Error,
            NoMatch,
            NotOverwritten,
            SubfolderDeactivated
        }

        public enum ItemExecutionStatus
        {
            None,
            Success,
            Error
        }

        public string GetProcessStatusText()
        {
            // SubfolderDeactivated has no case here and falls to the default, which returns an
            // empty string.
            switch (this.ProcessStatus)
            {
                case ItemProcessStatus.None:
                    return SharedGlobalStrings.Unbearbeitet;

                case ItemProcessStatus.Success:
                    return SharedGlobalStrings.Erfolg;

                case ItemProcessStatus.Error:
                    return SharedGlobalStrings.Fehler;

                case ItemProcessStatus.NoMatch:
                    return SharedGlobalStrings.KeinTreffer;

                case ItemProcessStatus.NotOverwritten:
                    return SharedGlobalStrings.NichtÜberschrieben;

                default:
                    return "";
            }
        }

        public string GetExecutionStatusText()
        {
            switch (this.ExecutionStatus)
            {
                case ItemExecutionStatus.None:
                    return SharedGlobalStrings.NichtGestartet;

                case ItemExecutionStatus.Success:
                    return SharedGlobalStrings.Erfolg;

                case ItemExecutionStatus.Error:
                    return SharedGlobalStrings.Fehler;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Erzeugt ein neues Objekt vom Typ ProcessedItem
        /// </summary>
        public ProcessedItem()
        {
            this.ProcessStatus = ItemProcessStatus.None;
            this.ExecutionStatus = ItemExecutionStatus.None;
            this.Tries = 0;
            // The construction time counts as the processing time; ProcessedItems.Save prunes
            // items by this value.
            this.ProcessedDate = DateTime.Now;
            // Each item gets its own fresh LogId.
            this.LogId = Guid.NewGuid();
            this.ProfileId = Guid.Empty;
            this.AttachmentReplaced = false;
        }

        public void CleanUpComObjects()
        {
            // Only the references are cleared and no release call is made, so the underlying
            // objects are freed only when garbage collection runs. CommonFolderPath,
            // ZipArchiveName and Profile are left as they are.
            Attachment= null;
            AttachmentRDO = null;
            EMail= null;
            EMailRDO = null;
            ZipEntry= null;
        }
    }
}
