/*
 * Checks that profiles survive the CSV exchange. One test takes a profile with every kind of
 * setting through export, the CSV reader and import. The other imports a file that has no caption
 * row, using columns picked by position. Both tests go through Import, which turns the picked
 * columns into ColumnInfo entries, hands them to an Importer, saves, and reads the profiles back
 * from storage. Each test first calls TestMailbox.ResetAppData, so the loaded list holds only what
 * was imported.
 */
using Newtonsoft.Json;
using OAEShared;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace OAE.Tests
{
    public class CsvTests
    {
        /// <summary>
        /// Captions are listed in the order of the enum's values, so a caption's position here
        /// matches its property's position. Import casts that position straight back to
        /// ProfileProperties.
        /// </summary>
        private static readonly List<string> Captions = Enum.GetValues(typeof(ColumnInfo.ProfileProperties))
            .Cast<ColumnInfo.ProfileProperties>().Select(ColumnInfo.GetPropertyCaption).ToList();

        /// <summary>As frmProfileImport.btnOk_Click: the picked caption's index is the property.</summary>
        private static List<Profile> Import(List<string[]> rows, bool skipCaptionRow, Dictionary<int, string> pickedCaptions)
        {
            // Each picked column gives one ColumnInfo. The key is the index read from every row
            // and the value is the caption naming the property. With skipCaptionRow the first row
            // is left out, so Values[i] belongs to profile i. A row shorter than a picked index
            // throws.
            var columns = pickedCaptions.Select(p => new ColumnInfo
            {
                Property = (ColumnInfo.ProfileProperties)Captions.IndexOf(p.Value),
                Values = rows.Skip(skipCaptionRow ? 1 : 0).Select(r => r[p.Key]).ToList()
            }).ToList();
            // The importer is given a fixed creation time, which FileWithoutCaptionRow checks on
            // the imported profiles.
            var importer = new Importer(new DateTime(2024, 1, 2));
            importer.AddProfiles(columns);
            // Save writes what AddProfiles built, and Load reads it back, so the result is what
            // was stored rather than the importer's memory.
            importer.Save();
            return Profiles.Load().List;
        }

        [Fact]
        public void ExportThenImport_GivesAnEqualProfile()
        {
            TestMailbox.ResetAppData();
            // The comment holds a semicolon, a comma, quotes and a line break, so the round trip
            // only holds if the export quotes and escapes the field.
            var p = new Profile { Name = "Invoices", Comment = "a;b, \"c\"\nd", Active = false, PreviewFilename = "x.pdf", PreviewSubject = "Subj" };
            p.FolderManager.CheckedFoldersList = new List<string> { @"\\Mailbox\Inbox", @"\\Mailbox\Inbox\Sub" };
            p.FolderManager.IncludingSubFolders = true;
            var f = p.Filter;
            f.Sender = "s"; f.Address = "a"; f.Subject = "su"; f.Filename = "fn"; f.RecipientName = "rn"; f.RecipientAddress = "ra"; f.MessageHeader = "mh"; f.Body = "b";
            f.SenderNameDNC = "s2"; f.SenderAddressDNC = "a2"; f.SubjectDNC = "su2"; f.FilenameDNC = "fn2"; f.RecipientNameDNC = "rn2"; f.RecipientAddressDNC = "ra2"; f.MessageHeaderDNC = "mh2"; f.BodyDNC = "b2";
            f.FileSize = new FileSizeFilter { Operator = FileSizeFilter.ComparisonOperators.Between, Value1 = new FileSizeValue { Value = 5, Unit = FileSizeValue.Units.KB }, Value2 = new FileSizeValue { Value = 2, Unit = FileSizeValue.Units.MB } };
            p.StorageManager = new StorageManager { FixedPath = "/out", Subfolders = "<Subject>", Filename = "<FileName>", ExistsOption = StorageManager.FileExistsOption.AddTimeProcessed, SaveAllAttachments = true, PreserveLastModifiedDate = true, PreserveLastAccessedDate = true };
            var e = p.ExecutionManager;
            e.ReadStateOption = ExecutionManager.ReadStateOptions.MarkAsReadSuppressReceipt; e.RunProgram = true; e.ProgramFilename = "/bin/true"; e.ProgramParameter = "-x"; e.ProgramHidden = true;
            e.MoveEmail = true; e.NewEmailFolder = @"\\Mailbox\Done"; e.ReplaceExtractedAttachments = true; e.ReplacementPostponement = 3; e.PlaySound = true; e.SoundFilename = "ding.wav";
            e.ForwardItems.Active = true;
            // Three forwarding items with different fields empty: full recipients and filters,
            // recipients only, and an exclusion filter only. Equality afterwards needs each of
            // them kept apart.
            e.ForwardItems.Add(new ForwardItem { Recipients = "a@x.com; b@x.com", FilterForFilename = ".pdf<OR>.doc", FilterForFilenameDNC = "tmp" });
            e.ForwardItems.Add(new ForwardItem { Recipients = "c@x.com" });
            e.ForwardItems.Add(new ForwardItem { FilterForFilenameDNC = "x" });
            p.ZipManager = new ZipManager { UnpackZipArchives = true, Password = "pw", FilterForFilename = "z", FilterForFilenameDNC = "z2", EvaluateLeadingAndTrailingSpaces = true, StoreZipArchive = true, ZIPArchiveNameToUse = ZipManager.ZIPArchiveNames.DynamicName };

            Assert.True(Exporter.ExportProfileToFile(p, out string path));
            // The reader gets the current culture's list separator; the round trip only holds if
            // the export wrote with that same character.
            var rows = Importer.ReadFromCSVFile(new CSVSettings { Delimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0], FirstRowContainsCaptions = true, FileName = path });
            // Every column whose caption row names a known property is picked, keyed by its index,
            // as a user mapping all recognised columns would.
            var picked = Enumerable.Range(0, rows[0].Length).Where(c => Captions.Contains(rows[0][c])).ToDictionary(c => c, c => rows[0][c]);
            var imported = Assert.Single(Import(rows, true, picked));

            // The import gives the copy its own Id and creation time, so these two are copied over
            // before the whole object graphs are compared as JSON. Every other property must come
            // through the CSV unchanged.
            imported.Id = p.Id;
            imported.CreationTime = p.CreationTime;
            Assert.Equal(JsonConvert.SerializeObject(p), JsonConvert.SerializeObject(imported));
        }

        [Fact]
        public void FileWithoutCaptionRow_IsMappedByThePickedColumns()
        {
            TestMailbox.ResetAppData();
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // Two semicolon-delimited rows with no caption row. Column 1 is never picked, and the
            // second row's recipients field is empty.
            File.WriteAllText(path, "Invoices;ignored;/out;1;a@x.com|b@x.com\r\nReports;x;/rep;0;\r\n");
            var rows = Importer.ReadFromCSVFile(new CSVSettings { Delimiter = ';', FileName = path });

            var profiles = Import(rows, false, new Dictionary<int, string> {
                { 0, ColumnInfo.GetPropertyCaption(ColumnInfo.ProfileProperties.GeneralName) },
                { 2, ColumnInfo.GetPropertyCaption(ColumnInfo.ProfileProperties.StorageFixedPath) },
                { 3, ColumnInfo.GetPropertyCaption(ColumnInfo.ProfileProperties.GeneralActive) },
                { 4, ColumnInfo.GetPropertyCaption(ColumnInfo.ProfileProperties.ForwardingRecipients) } });

            Assert.Equal(new[] { "Invoices", "Reports" }, profiles.Select(p => p.Name));
            Assert.Equal(new[] { "/out", "/rep" }, profiles.Select(p => p.StorageManager.FixedPath));
            // The fields "1" and "0" become true and false.
            Assert.Equal(new[] { true, false }, profiles.Select(p => p.Active));
            // The '|'-separated field becomes one forwarding item per address, and the empty field
            // gives none.
            Assert.Equal(new[] { "a@x.com", "b@x.com" }, profiles[0].ExecutionManager.ForwardItems.Items.Select(i => i.Recipients));
            Assert.Empty(profiles[1].ExecutionManager.ForwardItems.Items);
            // The creation time comes from the date passed to the Importer.
            Assert.Equal(new DateTime(2024, 1, 2), profiles[1].CreationTime);
        }
    }
}
