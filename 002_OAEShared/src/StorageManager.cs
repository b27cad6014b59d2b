/*
 * Turns tag templates for a folder and a file name into the storage path of a mail attachment, and
 * makes a free file name when the target already exists. The subfolder and file name methods try
 * three tag schemes for every EmailProperty and replace each '<Property...>' tag with the value
 * PropertyReader reads from a MailWrapper. They then replace characters not allowed in names, and
 * subfolder values also lose subject prefixes and are made relative. GetStoragePathCombined joins
 * FixedPath, the expanded subfolders and the expanded file name for a live mail. GetTestPath runs
 * the same steps on a sample wrapper and rewrites the result's text.
 */
namespace OAEShared
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Redemption;

    using static OAEShared.Importer;

    using Attachment = Microsoft.Office.Interop.Outlook.Attachment;
    using MailItem = Microsoft.Office.Interop.Outlook.MailItem;

    [Serializable]
    public class StorageManager : CSV.IAddValuesForCSVExport
    {
        /// <summary>
        /// AddValuesForCSVExport exports this as its integer value, so the explicit numbers tie
        /// stored exports to each option. GetFilenameWithDateProcessed uses the date alone for
        /// AddDateProcessed and date plus time for any other value.
        /// </summary>
        public enum FileExistsOption
        {
            Overwrite = 0,
            AddNumbering = 1,
            Cancel = 2,
            AddDateProcessed = 3,
            AddTimeProcessed = 4
        }

        /// <summary>
        /// Base folder, put first in Path.Combine by the overloads of GetStoragePathCombined that
        /// take no common folder.
        /// </summary>
        public string FixedPath { get; set; } = "";

        /// <summary>
        /// Folder template with '&lt;Property&gt;' tags; it may hold backslashes for several
        /// levels, as only &lt; &gt; ? : | * are replaced after expansion.
        /// </summary>
        public string Subfolders { get; set; } = "";

        /// <summary>
        /// File name template without extension; the attachment's extension is appended after
        /// expansion, and an empty template falls back to the original file name.
        /// </summary>
        public string Filename { get; set; } = "";

        public FileExistsOption ExistsOption { get; set; } = FileExistsOption.AddNumbering;

        public bool SaveAllAttachments { get; set; } // needs true by default, but conversion issues in XMLSerializers would require all new profiles

        public bool PreserveLastModifiedDate { get; set; }

        public bool PreserveLastAccessedDate { get; set; }

        /// <summary>
        /// Adds one entry only for each setting that differs from a new StorageManager, so a
        /// profile on defaults adds nothing. Dictionary.Add throws on an existing key, so
        /// dictValues must not already hold these storage keys. Example: ExistsOption Cancel adds
        /// StorageExistsOption = "2", while AddNumbering adds nothing.
        /// </summary>
        public void AddValuesForCSVExport(Dictionary<ColumnInfo.ProfileProperties, string> dictValues)
        {
            var defaults = new StorageManager();

            if (!string.Equals(FixedPath, defaults.FixedPath))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.StorageFixedPath, FixedPath);
            }

            if (!string.Equals(Subfolders, defaults.Subfolders))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.StorageSubfolders, Subfolders);
            }

            if (!string.Equals(Filename, defaults.Filename))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.StorageFilename, Filename);
            }

            if (!ExistsOption.Equals(defaults.ExistsOption))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.StorageExistsOption, ((int)ExistsOption).ToString());
            }

            if (!SaveAllAttachments.Equals(defaults.SaveAllAttachments))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.StorageSaveAllAttachments, Importer.GetBoolAsString(SaveAllAttachments));
            }

            if (!PreserveLastModifiedDate.Equals(defaults.PreserveLastModifiedDate))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.StoragePreserveLastModifiedDate, Importer.GetBoolAsString(PreserveLastModifiedDate));
            }

            if (!PreserveLastAccessedDate.Equals(defaults.PreserveLastAccessedDate))
            {
                dictValues.Add(ColumnInfo.ProfileProperties.StoragePreserveLastAccessedDate, Importer.GetBoolAsString(PreserveLastAccessedDate));
            }
        }

        /// <summary>
        /// Builds a path from the given templates instead of the stored properties, using a
        /// MailWrapper made from the mail folder path plus an optional sample file name and
        /// subject. Returns "" when fixedPath is blank, and the not-possible text when building the
        /// path throws.
        /// </summary>
        public string GetTestPath(string fixedPath, string subFolders, string fileName, string previewFilename, string previewSubject, string emailFolderPath)
        {
            string result = "";

            var mailWrapper = new MailWrapper(emailFolderPath);

            if (!string.IsNullOrWhiteSpace(previewFilename))
            {
                var filenameWithoutExt = Path.GetFileNameWithoutExtension(previewFilename);
                var ext = Path.GetExtension(previewFilename);
                // The sample name and extension get the same special-character cleaning as mail
                // properties; the dot goes back in front of the cleaned extension only when
                // ReplaceNonAlphaNumericsInProperties is set.
                filenameWithoutExt = MailWrapper.GetPropertyWithoutSpecialCharacters(filenameWithoutExt);
                if (!string.IsNullOrWhiteSpace(ext))
                {
                    ext = (Options.Instance.ReplaceNonAlphaNumericsInProperties ? "." : "") + MailWrapper.GetPropertyWithoutSpecialCharacters(ext);
                }

                // Split like a real attachment (MailWrapper ctor): the extension is appended after
                // the filename template, so it must not be part of <FileName>.
                mailWrapper.FileName = filenameWithoutExt;
                if (!string.IsNullOrWhiteSpace(ext)) mailWrapper.FileExtension = ext;
            }

            if (!string.IsNullOrWhiteSpace(previewSubject))
            {
                mailWrapper.Subject = MailWrapper.GetPropertyWithoutSpecialCharacters(previewSubject);
            }

            subFolders = GetTestSubfolders(mailWrapper, subFolders);
            fileName = GetTestFilename(mailWrapper, fileName);

            if (!string.IsNullOrWhiteSpace(fixedPath))
            {
                try
                {
                    if (fixedPath.StartsWith("/") && !fixedPath.EndsWith("/"))
                    {
                        fixedPath += "/";
                    }

                    // A path starting with a letter gets a trailing backslash, and a lone letter
                    // becomes a drive root. Examples: "D" gives "D:\", "D:" gives "D:\" and "Data"
                    // gives "Data\". Without this, Path.Combine("D:", "x") would yield the
                    // drive-relative "D:x".
                    if (Char.IsLetter(fixedPath[0]) && !fixedPath.EndsWith(@"\"))
                    {
                        if (fixedPath.Length == 1)
                        {
                            fixedPath += @":\";
                        }
                        else
                        {
                            fixedPath += @"\";
                        }
                    }

                    result = Path.Combine(fixedPath, subFolders);
                    result = Path.Combine(result, fileName);

                    // Example: 'C:\A&B\f.pdf' becomes 'C:\A&&B\f.pdf' here and 'C: \ A&&B \ f.pdf'
                    // after the next step.
                    result = result.Replace(@"&", @"&&");

                    result = result.Replace(@"\", " \\ ");

                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.Add(new ErrorLogItem(ex, ""));
                    result = SharedGlobalStrings.VorschauNichtMöglich;
                }
            }

            return result;
        }

        /// <summary>
        /// Same expansion as GetSubfolders(string, MailWrapper), applied to the sample wrapper;
        /// null or empty input returns "".
        /// </summary>
        private string GetTestSubfolders(MailWrapper wrapper, string subFolders)
        {
            string result = subFolders ?? "";

            if (!string.IsNullOrEmpty(result))
            {
                PropertyReader pr = new PropertyReader();
                result = result.Trim();

                // first look for substrings containing properties.
                var schemes = new[] { @"\{(\d*),(\d*)\}>)", @"\{(\d+)\}>)", @"[^\{\d+\}]>*)" };

                foreach (var scheme in schemes)
                {
                    foreach (PropertyReader.EmailProperty emailProperty in Enum.GetValues(typeof(PropertyReader.EmailProperty)))
                    {
                        bool cont;
                        Match mtch;
                        // The search goes on behind the inserted value, so a value holding the tag
                        // itself is not replaced again.
                        int start = 0;

                        // Loops until no tag of this property and scheme is left.
                        do
                        {
                            cont = false;
                            // The property name comes from the enum's ToString, and the regex is
                            // case-sensitive, so a tag must spell the name exactly.
                            var propertyTagRegEx = new Regex("(<" + emailProperty.ToString() + scheme);
                            mtch = propertyTagRegEx.Match(result, start);

                            if (mtch.Success)
                            {
                                string tag = mtch.Groups[0].Value;
                                string propertyValue = pr.GetPropertyValue(wrapper, emailProperty, mtch.Groups);

                                // Subject-type values lose configured prefixes, and then every
                                // value has leading separators and dot-only segments rewritten
                                // before it is inserted.
                                propertyValue = EnsureCleanedUpSubject(emailProperty, propertyValue);
                                propertyValue = GetPropertyValueAsRelativeFolder(propertyValue);

                                // Example: 'Mail\<Subject>' with the subject 'Offer' becomes
                                // 'Mail\Offer', and the next search starts right after 'Offer'.
                                result = result.Remove(mtch.Index, tag.Length).Insert(mtch.Index, propertyValue);
                                start = mtch.Index + propertyValue.Length;
                                cont = true;
                            }
                        }
                        while (cont);
                    }
                }

                // replace characters not allowed in folder names
                foreach (var item in new[] { "<", ">", "?", ":", "|", "*" })
                {
                    // Backslash and slash are left alone here, so a template or a value can create
                    // nested folders; the file name methods replace them as well.
                    result = result.Replace(item, "-");
                }
            }

            return result;
        }

        /// <summary>
        /// Strips leading separators: a value at the start of the template would otherwise make the
        /// subfolder part rooted, and Path.Combine then discards FixedPath. Segments made only of
        /// dots and spaces become dashes. Example: '\..\x' becomes '..\x' and then '--\x'; 'a\.\b'
        /// becomes 'a\-\b'.
        /// </summary>
        private static string GetPropertyValueAsRelativeFolder(string propertyValue)
        {
            if (string.IsNullOrEmpty(propertyValue))
            {
                return propertyValue;
            }

            var result = propertyValue.TrimStart('\\', '/');
            return Regex.Replace(result, @"(^|[\\/])(\s*\.+\s*)(?=[\\/]|$)", m => m.Groups[1].Value + m.Groups[2].Value.Replace('.', '-'));
        }

        /// <summary>
        /// Removes configured subject prefixes, but only for Subject, SubjectPartL and SubjectPartR
        /// and only when RemovePrefixesOfSubjectsUsedForFolderNames is set; all other values pass
        /// through unchanged. Colons in the prefix list become underscores before matching, and
        /// matching ignores case.
        /// </summary>
        private string EnsureCleanedUpSubject(PropertyReader.EmailProperty emailProperty, string propertyValue)
        {
            string result = propertyValue;

            if ((new[] { PropertyReader.EmailProperty.Subject, PropertyReader.EmailProperty.SubjectPartL, PropertyReader.EmailProperty.SubjectPartR }).Contains(emailProperty)
                && Options.Instance.RemovePrefixesOfSubjectsUsedForFolderNames)
            {
                // remove 'Re: ' and others
                var unwantedSubjectPrefixes =
                    (from p in Options.Instance.UnwantedSubjectPrefixes.Replace(':', '_').Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                     select p.Trim()).ToList();

                // Repeats whole passes until one changes nothing, because stacked prefixes may
                // come in any order. Example with prefixes 'Re:;Fw:', matched as 'Re_' and 'Fw_':
                // pass one turns 'Fw_ Re_ Hi' into 'Re_ Hi', pass two gives 'Hi', and pass three
                // changes nothing and ends the loop.
                var lastCleanedUpString = result;
                do
                {
                    lastCleanedUpString = result;
                    foreach (string unwantedPrefix in unwantedSubjectPrefixes)
                    {
                        if (result.StartsWith(unwantedPrefix, StringComparison.CurrentCultureIgnoreCase))
                        {
                            result = result.Substring(unwantedPrefix.Length).TrimStart();
                        }
                    }
                }
                while (lastCleanedUpString != result);
            }

            return result;
        }

        /// <summary>
        /// Same steps as GetFilename, but on the sample wrapper and a template passed in.
        /// </summary>
        private string GetTestFilename(MailWrapper wrapper, string fileName)
        {
            PropertyReader pr = new PropertyReader();
            string result = fileName ?? "";
            if (!string.IsNullOrEmpty(result))
            {
                result = result.Trim();

                // first look for substrings containing properties.
                var schemes = new[] { @"\{(\d*),(\d*)\}>)", @"\{(\d+)\}>)", @"[^\{\d+\}]>*)" };

                foreach (var scheme in schemes)
                {
                    foreach (PropertyReader.EmailProperty emailProperty in Enum.GetValues(typeof(PropertyReader.EmailProperty)))
                    {
                        bool cont;
                        Match mtch;
                        // The search goes on behind the inserted value, so a value holding the tag
                        // itself is not replaced again.
                        int start = 0;

                        do
                        {
                            cont = false;
                            var propertyTagRegEx = new Regex("(<" + emailProperty.ToString() + scheme);
                            mtch = propertyTagRegEx.Match(result, start);

                            if (mtch.Success)
                            {
                                string tag = mtch.Groups[0].Value;
                                string propertyValue = pr.GetPropertyValue(wrapper, emailProperty, mtch.Groups);
                                result = result.Remove(mtch.Index, tag.Length).Insert(mtch.Index, propertyValue);
                                start = mtch.Index + propertyValue.Length;
                                cont = true;
                            }
                        }
                        while (cont);
                    }
                }
            }
            else // no filename -> just the original filename with extension
            {
                result = pr.GetPropertyValue(wrapper, PropertyReader.EmailProperty.FileName, null);
            }

            // delete slashes and backslashes not part of a tag
            foreach (var item in new[] { "<", ">", "?", "\"", ":", "|", @"\", "/", "*" })
            {
                result = result.Replace(item, "-");
            }

            return result + wrapper.FileExtension;
        }

        /// <summary>
        /// Stores in a given common folder: FixedPath and the Subfolders template are not used,
        /// only the expanded file name.
        /// </summary>
        public string GetStoragePathCombined(MailItem mail, Attachment attachment, string commonFolderPath)
        {
            return Path.Combine(commonFolderPath, GetFilename(new MailWrapper(mail, attachment)));
        }

        /// <summary>
        /// Example: FixedPath 'D:\Mail', expanded subfolders 'Offer' and expanded file name 'a.pdf'
        /// give 'D:\Mail\Offer\a.pdf'.
        /// </summary>
        public string GetStoragePathCombined(MailItem mail, Attachment attachment)
        {
            var mailWrapper = new MailWrapper(mail, attachment);
            string subFolders = GetSubfolders(mailWrapper);
            string filename = GetFilename(mailWrapper);
            return Path.Combine(FixedPath, subFolders, filename);
        }

        /// <summary>
        /// Redemption counterpart of the common-folder overload; only the file name is expanded.
        /// </summary>
        public string GetStoragePathCombined(RDOMail mail, RDOAttachment attachment, string commonFolderPath)
        {
            return Path.Combine(commonFolderPath, GetFilename(new MailWrapper(mail, attachment)));
        }

        /// <summary>
        /// Redemption counterpart of the full-path overload, with the same three parts.
        /// </summary>
        public string GetStoragePathCombined(RDOMail mail, RDOAttachment attachment)
        {
            var mailWrapper = new MailWrapper(mail, attachment);
            string subFolders = GetSubfolders(mailWrapper);
            string filename = GetFilename(mailWrapper);
            return Path.Combine(FixedPath, subFolders, filename);
        }

        /// <summary>
        /// Returns "" for an unset template rather than null, because Path.Combine throws on a null
        /// argument.
        /// </summary>
        private string GetSubfolders(MailWrapper mailWrapper)
        {
            var result = Subfolders ?? "";
            if (!string.IsNullOrEmpty(Subfolders))
            {
                result = GetSubfolders(result, mailWrapper);
            }
            return result;
        }

        /// <summary>
        /// Expands the stored subfolder template for a live mail, with the same schemes, subject
        /// cleanup and relative-folder rewrite as the preview.
        /// </summary>
        private string GetSubfolders(string subFolders, MailWrapper wrapper)
        {
            string result = subFolders ?? "";

            if (!string.IsNullOrEmpty(result))
            {
                PropertyReader pr = new PropertyReader();
                result = result.Trim();

                // first look for substrings containing properties.
                var schemes = new[] { @"\{(\d*),(\d*)\}>)", @"\{(\d+)\}>)", @"[^\{\d+\}]>*)" };

                foreach (var scheme in schemes)
                {
                    foreach (PropertyReader.EmailProperty emailProperty in Enum.GetValues(typeof(PropertyReader.EmailProperty)))
                    {
                        bool cont;
                        Match mtch;
                        // The search goes on behind the inserted value, so a value holding the tag
                        // itself is not replaced again.
                        int start = 0;

                        do
                        {
                            cont = false;
                            var propertyTagRegEx = new Regex("(<" + emailProperty.ToString() + scheme);
                            mtch = propertyTagRegEx.Match(result, start);

                            if (mtch.Success)
                            {
                                string tag = mtch.Groups[0].Value;
                                string propertyValue = pr.GetPropertyValue(wrapper, emailProperty, mtch.Groups);

                                propertyValue = EnsureCleanedUpSubject(emailProperty, propertyValue);
                                propertyValue = GetPropertyValueAsRelativeFolder(propertyValue);

                                result = result.Remove(mtch.Index, tag.Length).Insert(mtch.Index, propertyValue);
                                start = mtch.Index + propertyValue.Length;
                                cont = true;
                            }
                        }
                        while (cont);
                    }
                }

                // replace characters not allowed in folder names
                foreach (var item in new[] { "<", ">", "?", ":", "|", "*" })
                {
                    result = result.Replace(item, "-");
                }
            }

            return result;
        }

        /// <summary>
        /// Expands the Filename template, or uses the FileName property when the template is empty,
        /// then appends wrapper.FileExtension.
        /// </summary>
        private string GetFilename(MailWrapper wrapper)
        {
            string result = Filename ?? "";
            PropertyReader pr = new PropertyReader();
            if (!string.IsNullOrEmpty(result))
            {
                result = result.Trim();

                // first look for substrings containing properties.
                var schemes = new[] { @"\{(\d*),(\d*)\}>)", @"\{(\d+)\}>)", @"[^\{\d+\}]>*)" };

                foreach (var scheme in schemes)
                {
                    foreach (PropertyReader.EmailProperty emailProperty in Enum.GetValues(typeof(PropertyReader.EmailProperty)))
                    {
                        bool cont;
                        Match mtch;
                        // The search goes on behind the inserted value, so a value holding the tag
                        // itself is not replaced again.
                        int start = 0;

                        do
                        {
                            cont = false;
                            var propertyTagRegEx = new Regex("(<" + emailProperty.ToString() + scheme);
                            mtch = propertyTagRegEx.Match(result, start);

                            if (mtch.Success)
                            {
                                string tag = mtch.Groups[0].Value;
                                string propertyValue = pr.GetPropertyValue(wrapper, emailProperty, mtch.Groups);
                                result = result.Remove(mtch.Index, tag.Length).Insert(mtch.Index, propertyValue);
                                start = mtch.Index + propertyValue.Length;
                                cont = true;
                            }
                        }
                        while (cont);
                    }
                }
            }
            else // no filename -> just the original filename with extension
            {
                result = pr.GetPropertyValue(wrapper, PropertyReader.EmailProperty.FileName, null);
            }

            // delete slashes and backslashes not part of a tag
            var stringsToReplace = new List<string> { "<", ">", "?", "\"", ":", "|", @"\", "/", "*" };
            // Slashes and backslashes are replaced too, so tag values cannot add folder levels to
            // the name. The extension is appended after this step, so it is not part of the
            // replacement.
            foreach (var item in stringsToReplace)
                result = result.Replace(item, "-");

            return result + wrapper.FileExtension;
        }

        /// <summary>
        /// Adds "(n)" before the extension, counting up from 1 until no file of that name exists.
        /// Example: if 'C:\a\doc.pdf' and 'C:\a\doc(1).pdf' exist, the result is 'C:\a\doc(2).pdf'.
        /// </summary>
        public static string GetFilenameWithNumber(string fileName)
        {
            int i = 0;
            string newFileName;
            bool hasExtension = Path.GetExtension(fileName) != string.Empty;
            string extension = Path.GetExtension(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            string directoryPath = Path.GetDirectoryName(fileName);

            do
            {
                i++;
                // Without an extension, the whole fileName is passed on; Path.Combine returns it
                // unchanged when it is rooted, so 'C:\a\readme' gives 'C:\a\readme(1)'.
                if (hasExtension)
                    newFileName = Path.Combine(directoryPath, name + "(" + i.ToString() + ")" + extension);
                else
                    newFileName = Path.Combine(directoryPath, fileName + "(" + i.ToString() + ")");
            }
            while (File.Exists(newFileName));

            return newFileName;
        }

        /// <summary>
        /// Adds the processing date, in the form "(yyyy-MM-dd)", or the date and time, in the form
        /// "(yyyy-MM-dd_HH-mm-ss)", in front of the extension. If that name is also taken,
        /// numbering is added on top of it, e.g. 'report(yyyy-MM-dd)(1).pdf'.
        /// </summary>
        public static string GetFilenameWithDateProcessed(string fileName, FileExistsOption fileExistsOption, DateTime processedDate)
        {
            string dateString = processedDate.ToString(fileExistsOption == FileExistsOption.AddDateProcessed ? "yyyy-MM-dd" : "yyyy-MM-dd_HH-mm-ss");
            string newFileName;
            bool hasExtension = Path.GetExtension(fileName) != string.Empty;
            string extension = Path.GetExtension(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            string directoryPath = Path.GetDirectoryName(fileName);

            if (hasExtension)
                newFileName = Path.Combine(directoryPath, name + "(" + dateString + ")" + extension);
            else
                newFileName = Path.Combine(directoryPath, fileName + "(" + dateString + ")");

            if (!File.Exists(newFileName))
            {
                return newFileName;
            }
            return GetFilenameWithNumber(newFileName);
        }
    }
}
