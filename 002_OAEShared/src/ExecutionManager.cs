/*
 * Runs the follow-up actions a profile sets for an email, and saves those settings to CSV.
 * ProcessProfiles applies them across all matching profiles in a fixed order: read state,
 * forwarding, attachment replacement, then the move. The move applies the read state and a
 * still-pending replacement again to the moved item. Each mail action has one overload for Outlook
 * interop MailItem and one for Redemption RDOMail, and the dynamic email argument picks between
 * them at runtime. Most steps catch exceptions and add them to ErrorLog.Instance instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;

using Microsoft.Office.Interop.Outlook;
using Redemption;

namespace OAEShared
{
    /// <summary>
    /// Holds the action settings of one Profile, reached as p.ExecutionManager; the defaults below
    /// are also the baseline that CSV export compares against.
    /// </summary>
    [Serializable]
    public class ExecutionManager : CSV.IAddValuesForCSVExport
    {
        public ReadStateOptions ReadStateOption { get; set; } = ReadStateOptions.NoChange;
        /// <summary>
        /// The CSV export stores these members as integers, so NoChange is 0, MarkAsRead is 1 and
        /// MarkAsReadSuppressReceipt is 2; reordering them changes the meaning of exported values.
        /// </summary>
        public enum ReadStateOptions
        {
            NoChange,
            MarkAsRead,
            /// <summary>
            /// Only the RDOMail paths treat this differently from MarkAsRead, by passing true to
            /// MarkRead; the MailItem paths can only clear UnRead.
            /// </summary>
            MarkAsReadSuppressReceipt
        }

        public bool RunProgram { get; set; } = false;
        public string ProgramFilename { get; set; } = "";
        public bool ProgramHidden { get; set; } = false;
        /// <summary>
        /// May contain the placeholders &lt;ParentDirectory&gt; and &lt;Filename&gt;, which
        /// ExecuteRunProgram replaces for each attachment.
        /// </summary>
        public string ProgramParameter { get; set; } = "";

        public bool MoveEmail { get; set; } = false;
        public string NewEmailFolder { get; set; } = "";

        public ForwardItems ForwardItems { get; set; } = new ForwardItems();

        public bool ReplaceExtractedAttachments { get; set; } = false;
        /// <summary>
        /// Number of whole days after the received date before replacement is allowed; at the
        /// default 0, any email received in the past qualifies at once.
        /// </summary>
        public int ReplacementPostponement { get; set; }

        public bool PlaySound { get; set; } = false;
        public string SoundFilename { get; set; }  = "";

        /// <summary>
        /// Compares each setting with a freshly built default instance, so only changed settings
        /// are written; for example, RunProgram true adds ExecutionRunProgram, but a
        /// ReplacementPostponement of 0 adds nothing. Dictionary.Add throws if a key is already
        /// present, so the dictionary must not already hold these keys.
        /// </summary>
        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
            ExecutionManager defaultProp = new ExecutionManager();

            // Writes the enum's integer, so MarkAsRead is exported as "1".
            if (!this.ReadStateOption.Equals(defaultProp.ReadStateOption)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionReadStateOption, ((int)this.ReadStateOption).ToString());
            if (!this.RunProgram.Equals(defaultProp.RunProgram)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionRunProgram, Importer.GetBoolAsString(this.RunProgram));
            if (!string.Equals(this.ProgramFilename, defaultProp.ProgramFilename)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionProgramFilename, this.ProgramFilename);
            if (!this.MoveEmail.Equals(defaultProp.MoveEmail)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionMoveEmail, Importer.GetBoolAsString(this.MoveEmail));
            if (!string.Equals(this.NewEmailFolder, defaultProp.NewEmailFolder)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionNewEmailFolder, this.NewEmailFolder);
            if (!this.ReplaceExtractedAttachments.Equals(defaultProp.ReplaceExtractedAttachments)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionReplaceExtractedAttachments, Importer.GetBoolAsString(this.ReplaceExtractedAttachments));
            if (!this.ReplacementPostponement.Equals(defaultProp.ReplacementPostponement)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionReplacementPostponement, this.ReplacementPostponement.ToString());
            if (!string.Equals(this.ProgramParameter, defaultProp.ProgramParameter)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionProgramParameter, this.ProgramParameter);
            if (!this.ProgramHidden.Equals(defaultProp.ProgramHidden)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionProgramHidden, Importer.GetBoolAsString(this.ProgramHidden));
            if (!this.PlaySound.Equals(defaultProp.PlaySound)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionPlaySound, Importer.GetBoolAsString(this.PlaySound));
            if (!string.Equals(this.SoundFilename, defaultProp.SoundFilename)) dictValues.Add(ColumnInfo.ProfileProperties.ExecutionSoundFilename, this.SoundFilename);

            // Forwarding settings add their own keys to the same dictionary.
            this.ForwardItems.AddValuesForCSVExport(dictValues);
        }

        /// <summary>
        /// Because email is dynamic, every Execute* call below binds at runtime to the MailItem or
        /// RDOMail overload that matches the real object. The order matters: the replacement on the
        /// original item clears the dictionary when it succeeds, so the move's own replacement call
        /// is skipped. If the first replacement fails, the dictionary stays filled and the move
        /// tries again on the moved item. newEmailId stays "" unless a move succeeds.
        /// </summary>
        public static void ProcessProfiles(dynamic email, List<Profile> profiles, Dictionary<string, string> nameAndPathOfAttachmentsToReplace, out string newEmailId)
        {
            newEmailId = "";

            // ReadState
            ReadStateOptions oldOrNewReadState = ReadStateOptions.NoChange;
            // Only the first profile with a read-state option applies it; with options [NoChange,
            // MarkAsRead, MarkAsReadSuppressReceipt], MarkAsRead wins. That option is kept so the
            // move can apply it to the moved item.
            if (profiles.Any(p => p.ExecutionManager.ReadStateOption != ReadStateOptions.NoChange))
            {
                ExecutionManager execution = profiles.First(p => p.ExecutionManager.ReadStateOption != ReadStateOptions.NoChange).ExecutionManager;
                execution.ExecuteChangeReadState(email);

                oldOrNewReadState = execution.ReadStateOption;
            }

            // ForwardEmail
            profiles.Where(p => p.ExecutionManager.ForwardItems.Active &&
                                p.ExecutionManager.ForwardItems.Items.Any(i => i.GetRecipientList().Any()))
                    .ToList().ForEach(p => p.ExecutionManager.ExecuteForwardEmail(email));

            // ReplaceExtractedAttachments
            if (nameAndPathOfAttachmentsToReplace.Any())
            {
                // Static call: the overload still binds at runtime through the dynamic email
                // argument.
                ExecuteReplaceExtractedAttachments(nameAndPathOfAttachmentsToReplace, email);
            }

            // MoveEmail
            Profile profileWithMoveEmailActive = profiles.FirstOrDefault(p => p.ExecutionManager.MoveEmail);
            // Only the first profile with MoveEmail set moves the email; the target folders of
            // later profiles are ignored.
            if (profileWithMoveEmailActive != null)
            {
                profileWithMoveEmailActive.ExecutionManager.ExecuteMoveEmail(email, oldOrNewReadState, nameAndPathOfAttachmentsToReplace, out newEmailId);
            }
        }
        /// <summary>
        /// PlaySync blocks the caller until playback ends. A disabled setting, a blank name or a
        /// missing file plays nothing, and playback errors are logged, not thrown.
        /// </summary>
        public void ExecutePlaySound()
        {
            try
            {
                if (this.PlaySound && !string.IsNullOrWhiteSpace(this.SoundFilename) && File.Exists(this.SoundFilename))
                {
                    // Without a sound card Mono's PlaySync never returns (its silent device takes no data).
                    if (Type.GetType("Mono.Runtime") != null && !Directory.Exists("/dev/snd")) throw new PlatformNotSupportedException("No sound device.");
                    SoundPlayer soundPlayer = new SoundPlayer(this.SoundFilename);
                    soundPlayer.PlaySync();
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        /// <summary>
        /// Extension of the small text files that take the place of extracted attachments;
        /// attachments already ending in it are never replaced again.
        /// </summary>
        public const string cAttachmentLinkExtension = ".attlnk";
        /// <summary>
        /// Returns None when RunProgram is off, Error when anything throws, and otherwise Success
        /// as soon as the process is started; it neither waits for the program nor checks its exit
        /// code.
        /// </summary>
        public ProcessedItem.ItemExecutionStatus ExecuteRunProgram(string attachmentPath)
        {
            ProcessedItem.ItemExecutionStatus itemExecutionStatus = ProcessedItem.ItemExecutionStatus.None;
            if (this.RunProgram)
            {
                try
                {
                    string parentDirectory = Path.GetDirectoryName(attachmentPath);
                    // The separator appended depends on whether the directory already uses "/":
                    // "C:\x" becomes "C:\x\", and "/tmp/x" becomes "/tmp/x/".
                    parentDirectory = parentDirectory.Contains("/") ? parentDirectory + "/" : parentDirectory + "\\";
                    string filename = Path.GetFileName(attachmentPath);

                    // If the parameter already contains a quote, the values are inserted raw and
                    // the quoting is left to the parameter. Otherwise each value is wrapped in
                    // quotes; a trailing backslash is doubled so that it does not escape the
                    // closing quote.
                    bool paramIsEnclosed = this.ProgramParameter.Contains("\"");
                    if (!paramIsEnclosed)
                    {
                        parentDirectory = parentDirectory.EndsWith("\\") ? $"\"{parentDirectory}\\\"" : $"\"{parentDirectory}\"";
                        filename = $"\"{filename}\"";
                    }
                    // Replacement is ordinal and case-sensitive; with ProgramParameter -f
                    // <Filename> and attachment C:\x\a.pdf, the result is -f "a.pdf".
                    string param = this.ProgramParameter.Replace(cPlaceholderParentDirectory, parentDirectory).Replace(cPlaceholderFilename, filename);
                    // This merges adjacent placeholders. For example,
                    // "<ParentDirectory><Filename>" first becomes "C:\x\\""a.pdf" and then
                    // "C:\x\a.pdf".
                    if (!paramIsEnclosed) param = param.Replace("\\\\\"\"", "\\").Replace("\"\"", "");

                    // ProgramHidden drives both the window style and CreateNoWindow, so a hidden
                    // run asks for no visible window either way.
                    ProcessStartInfo startInfo = new ProcessStartInfo
                    {
                        Arguments = param,
                        FileName = this.ProgramFilename,
                        WindowStyle = (this.ProgramHidden ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal),
                        CreateNoWindow = this.ProgramHidden
                    };
                    // Process.Start can return null when no new process is started; Dispose only
                    // frees the handle and leaves the program running.
                    Process.Start(startInfo)?.Dispose();

                    itemExecutionStatus = ProcessedItem.ItemExecutionStatus.Success;
                }
                catch (System.Exception e)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(e));
                    itemExecutionStatus = ProcessedItem.ItemExecutionStatus.Error;
                }
            }
            return itemExecutionStatus;
        }

        public enum ProgramParamProperty
        {
            Filename,
            ParentDirectory,
        }

        /// <summary>
        /// Both placeholders must match exactly, angle brackets included; "&lt;filename&gt;" in
        /// lower case is left as it is.
        /// </summary>
        private const string cPlaceholderParentDirectory = "<ParentDirectory>";
        private const string cPlaceholderFilename = "<Filename>";
        /// <summary>
        /// Unlike ExecuteRunProgram, this applies no quoting and adds no trailing separator: for
        /// C:\x\a.pdf, Filename returns the input unchanged and ParentDirectory returns C:\x. An
        /// unknown enum value returns "".
        /// </summary>
        public string GetPropertyValue(string fileName, ExecutionManager.ProgramParamProperty property)
        {
            string propertyValue = "";
            switch (property)
            {
                case ProgramParamProperty.Filename:
                    propertyValue = fileName;
                    break;
                case ProgramParamProperty.ParentDirectory:
                    propertyValue = Path.GetDirectoryName(fileName);
                    break;
            }
            return propertyValue;
        }

        public enum TaskTypes
        {
            MarkAsRead,
            ForwardEmail,
            MoveEmail
        }

        /// <summary>
        /// Builds one separate forward for each ForwardItem that has recipients, each with that
        /// item's own filename filter. The catch sits outside the loop, so an exception skips every
        /// ForwardItem after the failing one.
        /// </summary>
        private void ExecuteForwardEmail(MailItem email)
        {
            if (!this.ForwardItems.Active) return;
            try
            {
                List<ForwardItem> forwardEmailTo = this.ForwardItems.Items.Where(i => i.GetRecipientList().Any()).ToList();
                if (!forwardEmailTo.Any()) return;

                foreach (ForwardItem forwardItem in forwardEmailTo)
                {
                    Filter filter = new Filter
                    {
                        Filename = forwardItem.FilterForFilename,
                        FilenameDNC = forwardItem.FilterForFilenameDNC
                    };

                    MailItem emailToForward = email.Forward();
                    Attachments attachments = emailToForward.Attachments;
                    // Outlook collections are 1-based and close the gap after a Remove, so walking
                    // down from Count keeps the indices still to visit valid; with three
                    // attachments, removing 3 and then 2 leaves index 1 where it was.
                    for (int i = attachments.Count; i >= 1; i--)
                    {
                        // The filter checks the forward's attachment together with the original
                        // email.
                        if (!filter.IsValidAttachment(email, attachments[i]))
                        {
                            attachments.Remove(i);
                        }
                    }

                    forwardItem.GetRecipientList().ForEach(r => emailToForward.Recipients.Add(r));
                    // Send is called after the recipients are added, so each forward goes out with
                    // only its own ForwardItem's recipients.
                    emailToForward.Send();
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }
        /// <summary>
        /// Same flow as the MailItem overload, through Redemption objects.
        /// </summary>
        private void ExecuteForwardEmail(RDOMail email)
        {
            if (!this.ForwardItems.Active) return;
            try
            {
                List<ForwardItem> forwardEmailTo = this.ForwardItems.Items.Where(i => i.GetRecipientList().Any()).ToList();
                if (!forwardEmailTo.Any()) return;

                // The forwards are built from the decrypted message, so the filter and the
                // recipients see its real attachments.
                if (email is RDOEncryptedMessage) email = (email as RDOEncryptedMessage).GetDecryptedMessage();

                foreach (ForwardItem forwardItem in forwardEmailTo)
                {
                    Filter filter = new Filter
                    {
                        Filename = forwardItem.FilterForFilename,
                        FilenameDNC = forwardItem.FilterForFilenameDNC
                    };

                    RDOMail emailToForward = email.Forward();
                    RDOAttachments attachments = emailToForward.Attachments;
                    for (int i = attachments.Count; i >= 1; i--)
                    {
                        // This Filter overload receives only the attachment, not the source email.
                        if (!filter.IsValidAttachment(attachments[i]))
                        {
                            attachments.Remove(i);
                        }
                    }

                    forwardItem.GetRecipientList().ForEach(r => emailToForward.Recipients.Add(r));
                    emailToForward.Send();
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        /// <summary>
        /// MailItem can only clear UnRead, so both MarkAs options act the same here; items that are
        /// already read are left untouched.
        /// </summary>
        private void ExecuteChangeReadState(MailItem email)
        {
            try
            {
                if (email.UnRead && this.ReadStateOption != ReadStateOptions.NoChange)
                    email.UnRead = false;
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }
        private void ExecuteChangeReadState(RDOMail email)
        {
            try
            {
                // The flag tells MarkRead whether to suppress a read receipt.
                if (email.UnRead && this.ReadStateOption != ReadStateOptions.NoChange)
                    email.MarkRead(this.ReadStateOption == ReadStateOptions.MarkAsReadSuppressReceipt);
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        /// <summary>
        /// Move returns the item in its new folder, and that item's EntryID is passed out so the
        /// caller can find the email again. If the folder path does not resolve, nothing moves and
        /// newEmailId stays "".
        /// </summary>
        private void ExecuteMoveEmail(MailItem email, ReadStateOptions newReadState, Dictionary<string, string> nameAndPathOfAttachmentsToReplace, out string newEmailId)
        {
            newEmailId = "";
            if (!this.MoveEmail) return;
            try
            {
                // NewEmailFolder is resolved as a folder path within the MAPI namespace.
                Microsoft.Office.Interop.Outlook.Folder newEmailFolder = OutlookHelper.GetFolderFromPath(email.Application.GetNamespace("MAPI"), this.NewEmailFolder);
                if (newEmailFolder != null)
                {
                    email = email.Move(newEmailFolder) as MailItem;

                    if (email != null)
                    {
                        newEmailId = email.EntryID;
                        // Uses the read-state option chosen earlier in ProcessProfiles, not this
                        // profile's own option, so the moved item stays read even if the move
                        // reset it.
                        if (email.UnRead && newReadState != ReadStateOptions.NoChange)
                            email.UnRead = false;
                        if (nameAndPathOfAttachmentsToReplace.Any())
                        {
                            ExecuteReplaceExtractedAttachments(nameAndPathOfAttachmentsToReplace, email);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }
        /// <summary>
        /// Records whether the message was encrypted before the move reassigns email, and skips
        /// attachment replacement for encrypted messages; the logged error also carries the target
        /// folder path.
        /// </summary>
        private void ExecuteMoveEmail(RDOMail email, ReadStateOptions newReadState, Dictionary<string, string> nameAndPathOfAttachmentsToReplace, out string newEmailId)
        {
            newEmailId = "";
            if (!this.MoveEmail) return;
            try
            {
                bool emailEncrypted = (email is RDOEncryptedMessage);

                RDOSession session = email.Session;
                RDOFolder newEmailFolder = session.GetFolderFromPath(this.NewEmailFolder);
                if (newEmailFolder != null)
                {
                    email = email.Move(newEmailFolder);

                    if (email != null)
                    {
                        newEmailId = email.EntryID;
                        if (email.UnRead && newReadState != ReadStateOptions.NoChange)
                            email.MarkRead(newReadState == ReadStateOptions.MarkAsReadSuppressReceipt);
                        if (!emailEncrypted && nameAndPathOfAttachmentsToReplace.Any())
                        {
                            ExecuteReplaceExtractedAttachments(nameAndPathOfAttachmentsToReplace, email);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e, this.NewEmailFolder));
            }
        }

        /// <summary>
        /// Every temp file goes into a "-OAE-" subfolder of the system temp folder. CreateDirectory
        /// does nothing if the folder exists, and if it fails the path is still returned, so the
        /// file writes that follow throw inside their callers' try blocks.
        /// </summary>
        private static string GetTempPath()
        {
            string tempPath = Path.Combine(Path.GetTempPath(), "-OAE-");
            try
            {
                Directory.CreateDirectory(tempPath);
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
            return tempPath;
        }

        /// <summary>
        /// TimeSpan.Days counts only whole days: for an email received 1 day and 23 hours ago,
        /// passedDays is 1, so a postponement of 2 returns false.
        /// </summary>
        public bool GetReplaceExtractedAttachments(DateTime receivedDate)
        {
            if (this.ReplaceExtractedAttachments)
            {
                int passedDays = (DateTime.Now - receivedDate).Days;
                return passedDays >= this.ReplacementPostponement;
            }
            return false;
        }

        /// <summary>
        /// Later, deferred replacement for one ProcessedItem. It needs the extracted file to still
        /// exist and the email to be found by its stored Id; a failed lookup is swallowed and
        /// simply ends the call.
        /// </summary>
        public static void ReplaceExtractedAttachmentsPostponed(Microsoft.Office.Interop.Outlook.Application outlookApplication, ProcessedItem processedItem)
        {
            if (!File.Exists(processedItem.AttachmentPath)) return;

            MailItem email = null;
            try
            {
                email = outlookApplication.Session.GetItemFromID(processedItem.Id);
            }
            catch { }
            if (email == null) return;

            try
            {
                Dictionary<string, string> nameAndPathOfAttachmentsToReplace = new Dictionary<string, string>();
                Attachments attachments = email.Attachments;
                // If attachments is null, the comparison is false and the loop never runs.
                for (int a = 1; a <= attachments?.Count; a++)
                {
                    Attachment attachment = attachments[a];
                    // Only the attachment with the recorded original name is replaced. If two
                    // attachments both match, the second Add throws, which is logged, and nothing
                    // is replaced.
                    if (attachment.FileName == processedItem.OriginalAttachmentName && !attachment.FileName.EndsWith(cAttachmentLinkExtension))
                    {
                        nameAndPathOfAttachmentsToReplace.Add(attachment.FileName, processedItem.AttachmentPath);
                    }
                }
                // AttachmentReplaced is set only when the replacement reports success.
                if (nameAndPathOfAttachmentsToReplace.Any() && ExecuteReplaceExtractedAttachments(nameAndPathOfAttachmentsToReplace, email))
                {
                    processedItem.AttachmentReplaced = true;
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
            }
        }

        /// <summary>
        /// Rebuilds the whole attachment list. Each attachment is saved to the temp folder: a
        /// matched one as a name.attlnk text file holding the extracted path, every other one as
        /// itself. All attachments are then removed and the saved files are attached again. Returns
        /// false on duplicate names or on any exception, and in both cases leaves the caller's
        /// dictionary filled.
        /// </summary>
        private static bool ExecuteReplaceExtractedAttachments(Dictionary<string, string> nameAndPathOfAttachmentsToReplace, MailItem email)
        {
            bool success = true;
            try
            {
                Attachments attachments = email.Attachments;
                Queue<string> tempFilesToDelete = new Queue<string>();

                HashSet<string> names = new HashSet<string>();
                for (int i = 1; i <= attachments.Count; i++)
                {
                    names.Add(attachments[i].FileName);
                }
                // Attachments with the same name would share one temp file and one dictionary key,
                // so the email is left unchanged.
                bool duplicateAttachments = (names.Count != attachments.Count);
                if (duplicateAttachments)
                {
                    return false;
                }

                // Attachments are queued from the last to the first, and they are attached again
                // in that queue order.
                for (int a = attachments.Count; a >= 1; a--)
                {
                    Attachment attachment = attachments[a];

                    if (!attachment.FileName.EndsWith(cAttachmentLinkExtension) && nameAndPathOfAttachmentsToReplace.ContainsKey(attachment.FileName))
                    {
                        string path = nameAndPathOfAttachmentsToReplace[attachment.FileName];
                        // For example, a.pdf becomes a.pdf.attlnk.
                        string newFileName = ((!attachment.FileName.EndsWith(cAttachmentLinkExtension)) ? attachment.FileName + cAttachmentLinkExtension : attachment.FileName ?? "");
                        string attachmentFile = Path.Combine(GetTempPath(), newFileName);
                        // The file's only content is the path where the attachment was extracted;
                        // Encoding.UTF8 puts a byte order mark before it.
                        File.WriteAllText(attachmentFile, path, Encoding.UTF8);

                        tempFilesToDelete.Enqueue(attachmentFile);
                    }
                    else
                    {
                        string attachmentFile = Path.Combine(GetTempPath(), attachment.FileName);
                        // Attachments that are not replaced, including existing .attlnk links, are
                        // saved under their own names so they can be attached again unchanged.
                        attachment.SaveAsFile(attachmentFile);

                        tempFilesToDelete.Enqueue(attachmentFile);
                    }
                }

                for (int a = attachments.Count; a >= 1; a--)
                {
                    attachments.Remove(a);
                }
                while (tempFilesToDelete.Any())
                {
                    string fileToAdd = tempFilesToDelete.Dequeue();

                    // Each temp file is deleted right after it is attached; if the delete fails,
                    // it is ignored and the file stays in the temp folder.
                    attachments.Add(fileToAdd);

                    try
                    {
                        File.Delete(fileToAdd);
                    }
                    catch { }
                }
                email.Save();
                // Clearing the caller's dictionary marks the replacement as done, so the
                // replacement call during the move skips it.
                nameAndPathOfAttachmentsToReplace.Clear();
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Same rebuild as the MailItem overload, except that it empties the collection with Clear
        /// instead of removing attachments one by one. Because an encrypted message returns before
        /// the dictionary is cleared, ProcessProfiles still holds the entries, and the RDOMail move
        /// skips them through its own encryption check.
        /// </summary>
        private static bool ExecuteReplaceExtractedAttachments(Dictionary<string, string> nameAndPathOfAttachmentsToReplace, RDOMail email)
        {
            bool success = true;
            // Encrypted messages count as success without any change.
            if (email is RDOEncryptedMessage) return success;
            try
            {
                Queue<string> tempFilesToDelete = new Queue<string>();

                RDOAttachments attachments = email.Attachments;
                // As in the MailItem overload: attachments of the same name can't be told apart.
                HashSet<string> names = new HashSet<string>();
                for (int i = 1; i <= attachments.Count; i++)
                {
                    names.Add(attachments[i].FileName);
                }
                if (names.Count != attachments.Count)
                {
                    return false;
                }
                for (int a = attachments.Count; a >= 1; a--)
                {
                    RDOAttachment attachment = attachments[a];

                    if (!attachment.FileName.EndsWith(cAttachmentLinkExtension) && nameAndPathOfAttachmentsToReplace.ContainsKey(attachment.FileName))
                    {
                        string path = nameAndPathOfAttachmentsToReplace[attachment.FileName];
                        string newFileName = ((!attachment.FileName.EndsWith(cAttachmentLinkExtension)) ? attachment.FileName + cAttachmentLinkExtension : attachment.FileName ?? "");
                        string attachmentFile = Path.Combine(GetTempPath(), newFileName);
                        File.WriteAllText(attachmentFile, path, Encoding.UTF8);

                        tempFilesToDelete.Enqueue(attachmentFile);
                    }
                    else
                    {
                        string attachmentFile = Path.Combine(GetTempPath(), attachment.FileName);
                        attachment.SaveAsFile(attachmentFile);

                        tempFilesToDelete.Enqueue(attachmentFile);
                    }
                }

                // Every attachment was saved to a temp file above, so clearing the collection
                // loses nothing that is not added back below.
                attachments.Clear();
                while (tempFilesToDelete.Any())
                {
                    string fileToAdd = tempFilesToDelete.Dequeue();
                    attachments.Add(fileToAdd);
                    try
                    {
                        File.Delete(fileToAdd);
                    }
                    catch { }
                }
                // The attachment changes take effect only with this Save; after that, the
                // dictionary is cleared exactly as in the MailItem overload.
                email.Save();
                nameAndPathOfAttachmentsToReplace.Clear();
            }
            catch (System.Exception e)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(e));
                success = false;
            }
            return success;
        }
    }
}
