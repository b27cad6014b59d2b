/*
 * Opens zip attachments from Outlook mail items and works out where their entries should be
 * extracted to. It decides whether an attachment counts as an archive and copies it to disk or
 * finds the file it links to. It then opens the archive, filters its entries by filename and
 * builds checked extraction paths. OpenArchive sets the shared fields `_archive`, `_zipPath` and
 * `_deleteZIPArchiveAfterClosing`, which GetValidEntries and CloseArchive read, so it must run
 * first and CloseArchive should follow to dispose and clean up. Settings that differ from their
 * defaults can also be written out for CSV export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ionic.Zip;

using Microsoft.Office.Interop.Outlook;
using Redemption;

namespace OAEShared
{
    public class ZipManager : CSV.IAddValuesForCSVExport
    {
        ZipFile _archive = null;
        string _zipPath = "";  // Path of opened zip archive
        /// <summary>
        /// Set to true only when OpenArchive made its own temp copy, so a file that a .zip.attlnk
        /// link points to is never deleted.
        /// </summary>
        bool _deleteZIPArchiveAfterClosing = false;  // If true on closing of archive the .zip file should be deleted

        public string Password { get; set; } = "";
        public bool UnpackZipArchives { get; set; }
        public bool EvaluateLeadingAndTrailingSpaces { get; set; }
        public string FilterForFilename { get; set; } = "";  // Used to filter entries
        public string FilterForFilenameDNC { get; set; } = "";  // Used to filter entries
        public bool StoreZipArchive { get; set; }
        public enum ZIPArchiveNames { OriginalName=0, DynamicName=1 };
        public ZIPArchiveNames ZIPArchiveNameToUse { get; set; }

        public bool IncludeNameOfZIPArchive { get; set; }
        public bool ExtractFilesToSubFolder { get; set; }  // If TRUE then .zip archive was unpack then a new subfolder will be created with this .zip archive files

        #region CSV Methods

        /// <summary>
        /// Each setting is compared against a freshly constructed default instance, and only values
        /// that differ are added. Because Dictionary.Add throws on an existing key, dictValues must
        /// not already hold these keys.
        /// </summary>
        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
            ZipManager emptyInstance = new ZipManager(); ;

            if (!this.UnpackZipArchives.Equals(emptyInstance.UnpackZipArchives))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.ZipUnpackZipArchives, Importer.GetBoolAsString(this.UnpackZipArchives));
            }

            if (!string.Equals(this.Password, emptyInstance.Password))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.ZipEncryptedPassword, this.Password);
            }

            if (!string.Equals(this.FilterForFilename, emptyInstance.FilterForFilename))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.ZipFilterForFilename, this.FilterForFilename);
            }

            if (!string.Equals(this.FilterForFilenameDNC, emptyInstance.FilterForFilenameDNC))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.ZipFilterForFilenameDNC, this.FilterForFilenameDNC);
            }

            if (!this.EvaluateLeadingAndTrailingSpaces.Equals(emptyInstance.EvaluateLeadingAndTrailingSpaces))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.ZipEvaluateLeadingAndTrailingSpaces, Importer.GetBoolAsString(this.EvaluateLeadingAndTrailingSpaces));
            }

            if (!this.StoreZipArchive.Equals(emptyInstance.StoreZipArchive))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.ZipStoreZipArchive, Importer.GetBoolAsString(this.StoreZipArchive));
            }

            if (!this.ZIPArchiveNameToUse.Equals(emptyInstance.ZIPArchiveNameToUse))
            {
                // The enum is written as its numeric text, for example DynamicName becomes "1".
                dictValues.Add(ColumnInfo.ProfileProperties.ZIPArchiveNameToUse, ((int)this.ZIPArchiveNameToUse == 0 ? "0" : "1"));
            }
        }

        #endregion

        #region Check archive

        public bool GetIsValidArchive(Attachment attachment)
        {
            return InternalGetIsValidArchive(attachment);
        }

        public bool GetIsValidArchive(RDOAttachment attachment)
        {
            return InternalGetIsValidArchive(attachment);
        }

        /// <summary>
        /// Using dynamic lets both the Outlook and the Redemption attachment types share this
        /// check, with members resolved at runtime. Any exception is logged and false is returned,
        /// as it also is when UnpackZipArchives is off.
        /// </summary>
        bool InternalGetIsValidArchive(dynamic attachment)
        {
            bool isValid = false;

            try
            {
                if (this.UnpackZipArchives)
                {
                    if (attachment.FileName.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase))
                    {
                        isValid = true;
                    }
                    else if (attachment.FileName.EndsWith(".zip.attlnk"))  // Sometimes this is a .zip file but Outlook "types" attachment like this
                    {
                        string tempFile = Path.GetTempFileName();
                        attachment.SaveAsFile(tempFile);
                        // The saved file's text is taken as a path, so an attachment whose content
                        // is an existing path ending in "report.zip" is valid.
                        string tempPath = File.ReadAllText(tempFile, Encoding.UTF8);
                        isValid = tempPath.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase) && File.Exists(tempPath);
                        try { File.Delete(tempFile); } catch { /* we don't care if it fails */ }
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc, ""));
            }

            return isValid;
        }

        #endregion

        #region Archive handling

        /// <summary>
        /// Gets archive entries which are valid based on filter restrictions
        /// </summary>
        /// <returns></returns>
        public List<ZipEntry> GetValidEntries()
        {
            // With no archive open, an empty list is returned rather than null.
            List<ZipEntry> validEntries = new List<ZipEntry>();

            if (this._archive != null)
            {
                // An entry is kept only if its name passes both filters: the Contains test against
                // FilterForFilename and the DoesNotContain test against FilterForFilenameDNC.
                validEntries = this._archive.Entries.Where(e =>
                    Filter.IsValidProperty(this.FilterForFilename, e.FileName, Filter.ComparisonOperators.Contains, this.EvaluateLeadingAndTrailingSpaces)
                    && 
                    Filter.IsValidProperty(this.FilterForFilenameDNC, e.FileName, Filter.ComparisonOperators.DoesNotContain, this.EvaluateLeadingAndTrailingSpaces)
                ).ToList();
            }

            return validEntries;
        }

        /// <summary>
        /// UnpackZipArchives is not checked here. State is reset first, so after a failed open
        /// `_archive` is null, GetValidEntries returns an empty list and CloseArchive does nothing.
        /// </summary>
        public bool OpenArchive(dynamic attachment)
        {
            bool result = false;

            try
            {
                this._archive = null;
                this._zipPath = "";
                this._deleteZIPArchiveAfterClosing = false;

                if (attachment.FileName.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Path.GetFileName strips any directory part of the attachment name, so the
                    // copy always lands directly in the temp folder.
                    this._zipPath = Path.Combine(Path.GetTempPath(), Path.GetFileName((string)attachment.FileName));
                    attachment.SaveAsFile(this._zipPath);
                    this._deleteZIPArchiveAfterClosing = true;
                }
                else if (attachment.FileName.EndsWith(".zip.attlnk"))  // Sometimes this is a .zip file but Outlook "types" attachment like this
                {
                    // The temporary file only holds the link's text.
                    string tempFile = Path.GetTempFileName();
                    attachment.SaveAsFile(tempFile);
                    string tempPath = File.ReadAllText(tempFile, Encoding.UTF8);
                    try { File.Delete(tempFile); } catch { }
                    // The linked file is opened in place and is left on disk after closing.
                    if (tempPath.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase) && File.Exists(tempPath))
                    {
                        this._zipPath = tempPath;
                        this._deleteZIPArchiveAfterClosing = false;
                    }
                }

                // If neither branch matched, `_zipPath` is still empty when it is read here.
                this._archive = ZipFile.Read(this._zipPath);
                result = this._archive != null;
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc, ""));
                // CloseArchive does nothing without an archive, so a copy that could not be read
                // is deleted here.
                if (this._deleteZIPArchiveAfterClosing) try { File.Delete(this._zipPath); } catch { }
            }

            return result;
        }

        /// <summary>
        /// Closing disposes the archive, deletes only a temp copy this class made, then resets the
        /// path and flag. If Dispose throws, the error is logged and the remaining fields keep
        /// their values.
        /// </summary>
        public void CloseArchive()
        {
            if (this._archive == null)
            {
                return;
            }
            
            try
            {
                this._archive.Dispose();
                this._archive = null;
                if (this._deleteZIPArchiveAfterClosing && File.Exists(this._zipPath))
                {
                    File.Delete(this._zipPath);
                }
                this._zipPath = "";
                this._deleteZIPArchiveAfterClosing = false;
            }
            catch (Exception exc)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(exc, ""));
            }
        }

        /// <summary>
        /// For example, with both flags on, archive "a", entry "docs/b.txt" and folder "C:\out":
        /// the folder becomes "C:\out\a" and the entry becomes "a-docs/b.txt", then "a-docs\b.txt".
        /// The result is "C:\out\a\a-docs\b.txt".
        /// </summary>
        public string GetDestinationPath(string zipArchiveName, string zipEntryName, string folderPath)
        {
            // The original folder is kept so the final path can also be checked against it, not
            // only against the subfolder.
            string baseFolderPath = folderPath;

            if (this.ExtractFilesToSubFolder)
            {
                folderPath = Path.Combine(folderPath, zipArchiveName);
            }

            if (this.IncludeNameOfZIPArchive)
            {
                zipEntryName = zipArchiveName + "-" + zipEntryName;
            }

            // Entry separators are converted to the style the folder path uses, so the combined
            // path does not mix both kinds.
            if (folderPath.Contains("\\") && zipEntryName.Contains("/"))
            {
                zipEntryName = zipEntryName.Replace("/", "\\");
            }
            else if (folderPath.Contains("/") && zipEntryName.Contains("\\"))
            {
                zipEntryName = zipEntryName.Replace("\\", "/");
            }

            string destinationPath = Path.Combine(folderPath, zipEntryName);

            // Entries such as "../x.txt" resolve outside the folder and are rejected with an
            // IOException instead of a path being returned.
            if (!IsInsideFolder(destinationPath, folderPath) || !IsInsideFolder(destinationPath, baseFolderPath))
            {
                throw new IOException("The entry '" + zipEntryName + "' would be extracted outside of the destination folder.");
            }

            return destinationPath;
        }

        /// <summary>
        /// Both paths are made absolute, and an empty folder means the current directory. The
        /// trailing separator stops "C:\out2" from counting as inside "C:\out". The comparison
        /// ignores case.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
