/*
 * Turns CSV text into new saved profiles. ReadFromCSVFile splits a file into rows of fields. The
 * caller gathers those fields into ColumnInfo objects, each mapped to a ProfileProperties member.
 * AddProfiles then builds one Profile per row through SetValue, and Save appends the collected
 * profiles to the stored list. An Importer is used in that order: construct it with the import
 * time, call AddProfiles, then call Save. Its list of profiles carries over from one AddProfiles
 * call to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace OAEShared
{
    /// <summary>
    /// Imports profiles from mapped CSV columns: one profile per data row. Each value is parsed
    /// back from the form the managers' AddValuesForCSVExport writes; empty cells keep the
    /// default, just as the export leaves default values out.
    /// </summary>
    public class Importer
    {
        /// <summary>
        /// Every profile built by this instance gets this as CreationTime, so all profiles of one
        /// import share the same time.
        /// </summary>
        private readonly DateTime _importTime;
        /// <summary>
        /// Filled by AddProfiles and written only by Save.
        /// </summary>
        private readonly List<Profile> _profiles = new List<Profile>();

        public Importer(DateTime importTime)
        {
            _importTime = importTime;
        }

        /// <summary>
        /// Counterpart of GetBoolFromString: true becomes "1" and false becomes "0".
        /// </summary>
        public static string GetBoolAsString(bool value)
        {
            return value ? "1" : "0";
        }

        private static bool GetBoolFromString(string value)
        {
            // Besides "1", accepts "true"/"false" as typed in by hand.
            value = value.Trim();
            // Never throws. "1" and any casing of "true" give true; "0", "false", "yes" or any
            // other text give false.
            return value == "1" || (bool.TryParse(value, out bool result) && result);
        }

        /// <summary>
        /// Returns every line as its fields, the caption row included. A quoted field may hold the
        /// delimiter, doubled quotes and line breaks. Blank lines are left out. A UTF-8 file needs
        /// its byte order mark, otherwise it is read in the system's ANSI code page.
        /// </summary>
        public static List<string[]> ReadFromCSVFile(CSVSettings settings)
        {
            // File.ReadAllText still honours a byte order mark when one is present, so
            // Encoding.Default applies only to files without one.
            string text = File.ReadAllText(settings.FileName, Encoding.Default);
            var rows = new List<string[]>();
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;

            // The loop runs one step past the end and treats that step as a '\n', so the last line
            // is closed even when the file lacks a final line break.
            for (int i = 0; i <= text.Length; i++)
            {
                // At i == text.Length the quoted branch is skipped, so the synthetic '\n' closes
                // the line even while a quote is still open.
                char c = i < text.Length ? text[i] : '\n';
                // The end of the text closes the last line, even inside an unclosed quote.
                if (quoted && i < text.Length)
                {
                    // Inside quotes, a doubled quote yields one quote and a single quote ends
                    // quoting. "a""b" thus gives a"b. A quote outside quotes starts quoting
                    // anywhere in a field, so ab"c;d" gives the single field abc;d.
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == settings.Delimiter) { fields.Add(field.ToString()); field.Clear(); }
                else if (c == '\r' || c == '\n')
                {
                    // CR LF counts as a single line break; a lone CR or LF also ends a line.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    fields.Add(field.ToString());
                    field.Clear();
                    // A blank line leaves exactly one empty field and is dropped. A line holding
                    // only ";" gives two empty fields and is kept.
                    if (fields.Count > 1 || fields[0] != "") rows.Add(fields.ToArray());
                    fields.Clear();
                }
                else field.Append(c);
            }
            // Rows may differ in field count; callers must not assume every row is as long as the
            // caption row.
            return rows;
        }

        /// <summary>
        /// Builds one profile per row that has at least one value. A value that cannot be parsed
        /// throws, and nothing is saved.
        /// </summary>
        public void AddProfiles(List<ColumnInfo> columns)
        {
            // The longest column sets the row count; with no columns at all, no profile is built.
            int rowCount = columns.Any() ? columns.Max(c => c.Values.Count) : 0;
            for (int row = 0; row < rowCount; row++)
            {
                // A column shorter than the current row counts as empty for that row.
                var filledColumns = columns.Where(c => row < c.Values.Count && !string.IsNullOrEmpty(c.Values[row])).ToList();
                // A row with every cell empty yields no profile, so profile positions need not
                // match row positions.
                if (!filledColumns.Any()) continue;

                // The profile starts with its defaults; only filled cells overwrite them, which
                // mirrors the export leaving default values out.
                var profile = new Profile() { CreationTime = _importTime };
                foreach (var column in filledColumns)
                {
                    // Cells are applied in column order, so if two columns map to the same
                    // property, the later column wins.
                    SetValue(profile, column.Property, column.Values[row]);
                }
                // An exception from SetValue leaves AddProfiles before this row is added, but
                // profiles from earlier rows stay in _profiles.
                _profiles.Add(profile);
            }
        }

        /// <summary>
        /// Adds the imported profiles to those saved in Profile.json.
        /// </summary>
        public void Save()
        {
            // The stored profiles are loaded fresh here, so profiles saved since the import began
            // are kept alongside the new ones.
            Profiles profiles = Profiles.Load();
            profiles.List.AddRange(_profiles);
            profiles.Save();
        }

        private static void SetValue(Profile profile, ColumnInfo.ProfileProperties property, string value)
        {
            // Short aliases for the profile's own sub-objects; assigning through them changes the
            // profile itself.
            Filter f = profile.Filter;
            StorageManager s = profile.StorageManager;
            ExecutionManager e = profile.ExecutionManager;
            ZipManager z = profile.ZipManager;

            switch (property)
            {
                // The name is taken as is; nothing here checks for an empty or duplicate name.
                case ColumnInfo.ProfileProperties.GeneralName: profile.Name = value; break;
                case ColumnInfo.ProfileProperties.GeneralComment: profile.Comment = value; break;
                case ColumnInfo.ProfileProperties.GeneralActive: profile.Active = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.PreviewFilename: profile.PreviewFilename = value; break;
                case ColumnInfo.ProfileProperties.PreviewSubject: profile.PreviewSubject = value; break;

                // FolderManager joins the folder paths with ';'.
                case ColumnInfo.ProfileProperties.FolderMonitoredFolders: profile.FolderManager.CheckedFoldersList = value.Split(';').ToList(); break;
                // Boolean columns go through GetBoolFromString, so an unrecognised word silently
                // becomes false instead of failing the import.
                case ColumnInfo.ProfileProperties.FolderIncludingSubFolders: profile.FolderManager.IncludingSubFolders = GetBoolFromString(value); break;

                case ColumnInfo.ProfileProperties.FilterSender: f.Sender = value; break;
                case ColumnInfo.ProfileProperties.FilterAddress: f.Address = value; break;
                case ColumnInfo.ProfileProperties.FilterSubject: f.Subject = value; break;
                case ColumnInfo.ProfileProperties.FilterFilename: f.Filename = value; break;
                case ColumnInfo.ProfileProperties.FilterRecipientName: f.RecipientName = value; break;
                case ColumnInfo.ProfileProperties.FilterRecipientAddress: f.RecipientAddress = value; break;
                case ColumnInfo.ProfileProperties.FilterMessageHeader: f.MessageHeader = value; break;
                case ColumnInfo.ProfileProperties.FilterBody: f.Body = value; break;
                case ColumnInfo.ProfileProperties.FilterSenderNameDNC: f.SenderNameDNC = value; break;
                case ColumnInfo.ProfileProperties.FilterSenderAddressDNC: f.SenderAddressDNC = value; break;
                case ColumnInfo.ProfileProperties.FilterSubjectDNC: f.SubjectDNC = value; break;
                case ColumnInfo.ProfileProperties.FilterFilenameDNC: f.FilenameDNC = value; break;
                case ColumnInfo.ProfileProperties.FilterRecipientNameDNC: f.RecipientNameDNC = value; break;
                case ColumnInfo.ProfileProperties.FilterRecipientAddressDNC: f.RecipientAddressDNC = value; break;
                case ColumnInfo.ProfileProperties.FilterMessageHeaderDNC: f.MessageHeaderDNC = value; break;
                case ColumnInfo.ProfileProperties.FilterBodyDNC: f.BodyDNC = value; break;

                case ColumnInfo.ProfileProperties.StorageFixedPath: s.FixedPath = value; break;
                case ColumnInfo.ProfileProperties.StorageSubfolders: s.Subfolders = value; break;
                case ColumnInfo.ProfileProperties.StorageFilename: s.Filename = value; break;
                // int.Parse throws on text that is not a number, which aborts the import. A number
                // outside the enum's members is still cast without error.
                case ColumnInfo.ProfileProperties.StorageExistsOption: s.ExistsOption = (StorageManager.FileExistsOption)int.Parse(value); break;
                case ColumnInfo.ProfileProperties.StorageSaveAllAttachments: s.SaveAllAttachments = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.StoragePreserveLastModifiedDate: s.PreserveLastModifiedDate = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.StoragePreserveLastAccessedDate: s.PreserveLastAccessedDate = GetBoolFromString(value); break;

                // The read-state option is stored as the enum's numeric value, exactly like the
                // other enum columns.
                case ColumnInfo.ProfileProperties.ExecutionReadStateOption: e.ReadStateOption = (ExecutionManager.ReadStateOptions)int.Parse(value); break;
                case ColumnInfo.ProfileProperties.ExecutionRunProgram: e.RunProgram = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.ExecutionProgramFilename: e.ProgramFilename = value; break;
                case ColumnInfo.ProfileProperties.ExecutionProgramParameter: e.ProgramParameter = value; break;
                case ColumnInfo.ProfileProperties.ExecutionProgramHidden: e.ProgramHidden = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.ExecutionMoveEmail: e.MoveEmail = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.ExecutionNewEmailFolder: e.NewEmailFolder = value; break;
                case ColumnInfo.ProfileProperties.ExecutionReplaceExtractedAttachments: e.ReplaceExtractedAttachments = GetBoolFromString(value); break;
                // A plain integer is expected; "1.5" or " 1 000" makes int.Parse throw.
                case ColumnInfo.ProfileProperties.ExecutionReplacementPostponement: e.ReplacementPostponement = int.Parse(value); break;
                case ColumnInfo.ProfileProperties.ExecutionPlaySound: e.PlaySound = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.ExecutionSoundFilename: e.SoundFilename = value; break;

                case ColumnInfo.ProfileProperties.ZipUnpackZipArchives: z.UnpackZipArchives = GetBoolFromString(value); break;
                // The password is exported as stored, i.e. encrypted.
                case ColumnInfo.ProfileProperties.ZipEncryptedPassword: z.Password = value; break;
                case ColumnInfo.ProfileProperties.ZipFilterForFilename: z.FilterForFilename = value; break;
                case ColumnInfo.ProfileProperties.ZipFilterForFilenameDNC: z.FilterForFilenameDNC = value; break;
                case ColumnInfo.ProfileProperties.ZipEvaluateLeadingAndTrailingSpaces: z.EvaluateLeadingAndTrailingSpaces = GetBoolFromString(value); break;
                case ColumnInfo.ProfileProperties.ZipStoreZipArchive: z.StoreZipArchive = GetBoolFromString(value); break;
                // The archive-name choice is parsed from the enum's number, like the other enum
                // columns.
                case ColumnInfo.ProfileProperties.ZIPArchiveNameToUse: z.ZIPArchiveNameToUse = (ZipManager.ZIPArchiveNames)int.Parse(value); break;

                // Active belongs to the forwarding list as a whole, not to any single item.
                case ColumnInfo.ProfileProperties.ForwardingActive: e.ForwardItems.Active = GetBoolFromString(value); break;
                // Each forwarding column fills one field across several items. With an empty list,
                // "a|b" creates two items with Recipients "a" and "b". Later columns reuse those
                // items by position.
                case ColumnInfo.ProfileProperties.ForwardingRecipients: SetForwardItemValues(e.ForwardItems, value, (i, v) => i.Recipients = v); break;
                case ColumnInfo.ProfileProperties.ForwardingFilterForFilename: SetForwardItemValues(e.ForwardItems, value, (i, v) => i.FilterForFilename = v); break;
                case ColumnInfo.ProfileProperties.ForwardingFilterForFilenameDNC: SetForwardItemValues(e.ForwardItems, value, (i, v) => i.FilterForFilenameDNC = v); break;

                // Operator and units are enum numbers. The values must be integers, so a size such
                // as "1.5" throws.
                case ColumnInfo.ProfileProperties.FilterFileSizeOperator: f.FileSize.Operator = (FileSizeFilter.ComparisonOperators)int.Parse(value); break;
                case ColumnInfo.ProfileProperties.FilterFileSizeValue1: f.FileSize.Value1.Value = int.Parse(value); break;
                case ColumnInfo.ProfileProperties.FilterFileSizeUnit1: f.FileSize.Value1.Unit = (FileSizeValue.Units)int.Parse(value); break;
                case ColumnInfo.ProfileProperties.FilterFileSizeValue2: f.FileSize.Value2.Value = int.Parse(value); break;
                case ColumnInfo.ProfileProperties.FilterFileSizeUnit2: f.FileSize.Value2.Unit = (FileSizeValue.Units)int.Parse(value); break;
            }
        }

        /// <summary>
        /// Sets the field of one item per "|"-separated value, adding items as needed.
        /// </summary>
        private static void SetForwardItemValues(ForwardItems forwardItems, string value, Action<ForwardItem, string> setValue)
        {
            // Every '|' starts a new value, so "x||y" gives three values with an empty middle one;
            // no trimming is done.
            string[] values = value.Split('|');
            while (forwardItems.Items.Count < values.Length) forwardItems.Add(new ForwardItem());
            // Items beyond the number of values keep their current field values.
            for (int i = 0; i < values.Length; i++) setValue(forwardItems.Items[i], values[i]);
        }
    }
}
