/*
 * Checks the shared rules one at a time against a single mail built in a fresh mailbox and read
 * back through Outlook, or through Redemption on the same MAPI session. The rules covered are the
 * text and size filters, placeholder values, storage paths, the handling of existing files, ZIP
 * entry filtering and placement, and log pruning. Expected values are worked out by hand from
 * OneMail's fixed subject, received date and attachment names. Each test that changes a global
 * option saves the old value first and restores it in a finally block, because Options.Instance is
 * shared by every test.
 */
using Ionic.Zip;
using OAEShared;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;
using Op = OAEShared.Filter.ComparisonOperators;
using SizeOp = OAEShared.FileSizeFilter.ComparisonOperators;
using Exists = OAEShared.StorageManager.FileExistsOption;
using P = OAEShared.PropertyReader.EmailProperty;

namespace OAE.Tests
{
    /// <summary>
    /// The OAEShared rules the processor's jobs rest on, run on mails of a stand-in mailbox.
    /// </summary>
    public class SharedRulesTests
    {
        /// <summary>
        /// Every date placeholder is checked against this value: 2024, 24, 03, 05, 14, 07 and 09.
        /// </summary>
        private static readonly DateTime Received = new DateTime(2024, 3, 5, 14, 7, 9);

        /// <summary>A fresh mailbox holding one mail in Mailbox/Inbox, read back through Outlook.</summary>
        private static Outlook.MailItem OneMail(params (string, byte[])[] attachments)
        {
            var root = TestMailbox.Create();
            TestMailbox.AddMail(root, "Mailbox/Inbox", "Re: Invoice 4711", Received, attachments);
            // The fresh mailbox holds only this mail, and Outlook collections are 1-based, so
            // Items[1] is that mail.
            return new Outlook.Application().GetNamespace("MAPI").Folders["Mailbox"].Folders["Inbox"].Items[1];
        }

        /// <summary>The same mail read through Redemption.</summary>
        private static Redemption.RDOMail Rdo(Outlook.MailItem mail)
        {
            var session = Redemption.RedemptionLoader.new_RDOSession();
            // Hands Outlook's MAPI session to Redemption so that the EntryID resolves in the same
            // store.
            session.MAPIOBJECT = mail.Application.Session.MAPIOBJECT;
            return session.GetMessageFromID(mail.EntryID);
        }

        /// <summary>
        /// A uniquely named temp folder per call, so saves from different tests do not collide.
        /// </summary>
        private static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "oae-out-" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void Filter_ContainsAndDoesNotContain_WithAndOr()
        {
            // <AND> binds looser than <OR>: (invoice or bill) and 2024; case is ignored.
            Assert.True(Filter.IsValidProperty("invoice<OR>bill<AND>2024", "BILL 2024", Op.Contains, false));
            // "Bill 2023" satisfies the OR side but not the AND term 2024.
            Assert.False(Filter.IsValidProperty("invoice<OR>bill<AND>2024", "Bill 2023", Op.Contains, false));
            Assert.False(Filter.IsValidProperty("invoice<ODER>bill<UND>2024", "Order 2024", Op.Contains, false));
            // DoesNotContain with OR passes only when none of the terms appears.
            Assert.True(Filter.IsValidProperty("spam<OR>promo", "Invoice", Op.DoesNotContain, false));
            // "Promo" matches "promo" despite the different case, so the value is rejected.
            Assert.False(Filter.IsValidProperty("spam<OR>promo", "Promo offer", Op.DoesNotContain, false));

            var mail = OneMail();
            // Every set field must pass at once: the subject holds both terms, the sender name
            // lacks the excluded term, and the address, recipient name and body each contain their
            // text.
            Assert.True(new Filter { Subject = "invoice<AND>4711", SenderNameDNC = "Mallory", Address = "@example.com", RecipientName = "bob", Body = "hello" }.IsValidMail(mail));
            // One failing field is enough to reject the mail; 4712 is not in the subject.
            Assert.False(new Filter { Subject = "invoice<AND>4712" }.IsValidMail(mail));
            // The first term passed above, so the second term, found in the sender name, is what
            // makes this DNC list fail.
            Assert.False(new Filter { SenderNameDNC = "mallory<OR>alice" }.IsValidMail(mail));
            // Rejects recipient addresses containing this text, which this mail's recipient
            // address does.
            Assert.False(new Filter { RecipientAddressDNC = "bob@" }.IsValidMail(mail));
            Assert.False(new Filter { BodyDNC = "hello" }.IsValidMail(mail));
        }

        [Fact]
        public void Filter_FileSize_LowerGreaterBetween()
        {
            // The 1500-byte attachment lies between 1 KB and 2 KB, and that decides each case
            // below.
            var mail = OneMail(("scan.pdf", new byte[1500]));
            var attachment = mail.Attachments[1];
            // Builds a filter holding only a size condition; value2 is 0 where the operator takes
            // a single limit.
            bool Passes(SizeOp op, int value1, int value2, FileSizeValue.Units unit) => new Filter
            {
                FileSize = new FileSizeFilter
                {
                    Operator = op,
                    Value1 = new FileSizeValue { Value = value1, Unit = unit },
                    Value2 = new FileSizeValue { Value = value2, Unit = unit }
                }
            }.IsValidAttachment(mail, attachment);

            Assert.True(Passes(SizeOp.LowerThan, 2, 0, FileSizeValue.Units.KB));
            Assert.False(Passes(SizeOp.LowerThan, 1, 0, FileSizeValue.Units.KB));
            Assert.True(Passes(SizeOp.GreaterThan, 1, 0, FileSizeValue.Units.KB));
            // The comparison is strict: 1500 B is not greater than 1500 B.
            Assert.False(Passes(SizeOp.GreaterThan, 1500, 0, FileSizeValue.Units.B));
            Assert.True(Passes(SizeOp.Between, 1, 2, FileSizeValue.Units.KB));
            Assert.False(Passes(SizeOp.Between, 1500, 1600, FileSizeValue.Units.B)); // limits excluded
            // The whole range lies above the attachment's size.
            Assert.False(Passes(SizeOp.Between, 2, 3, FileSizeValue.Units.KB));
        }

        [Fact]
        public void PropertyReader_ReadsTheMailThroughMailWrapper()
        {
            var mail = OneMail(("scan.pdf", new byte[10]));
            var reader = new PropertyReader();
            // The regex splits a tag such as <SubjectPartL{4,4}> into group 1 (the tag) and groups
            // 2 and 3 (its numbers, the second empty when only one is given); with no tag, null is
            // passed.
            string Value(P property, string tag = null) => reader.GetPropertyValue(
                new MailWrapper(mail, mail.Attachments[1]), property, tag == null ? null : Regex.Match(tag, @"(<\w+\{(\d*),?(\d*)\}>)").Groups);

            Assert.Equal("Alice Sender", Value(P.SenderName));
            Assert.Equal("alice@example.com", Value(P.SenderAddress));
            Assert.Equal("example.com", Value(P.SenderDomain));
            Assert.Equal("Bob Receiver", Value(P.RecipientName));
            Assert.Equal("bob@example.com", Value(P.RecipientAddress));
            // The subject's colon comes out as an underscore.
            Assert.Equal("Re_ Invoice 4711", Value(P.Subject));
            // Date parts are zero-padded to two digits, and the two-digit year drops the century.
            Assert.Equal("2024|24|03|05|14|07|09", string.Join("|",
                new[] { P.EmailYear4, P.EmailYear2, P.EmailMonth, P.EmailDay, P.EmailHour, P.EmailMinute, P.EmailSecond }.Select(p => Value(p))));
            // FileName gives the attachment name without its extension.
            Assert.Equal("scan", Value(P.FileName));
            Assert.Contains("Subject: Re: Invoice 4711", Value(P.MessageHeader));
            // The first number skips characters and the second takes that many: skipping "Re: "
            // leaves "Invo".
            Assert.Equal("Invo", Value(P.SubjectPartL, "<SubjectPartL{4,4}>"));
            // A single number on PartR takes that many characters from the end.
            Assert.Equal("4711", Value(P.SubjectPartR, "<SubjectPartR{4}>"));
            // Asking for 40 characters of the 16-character subject yields an empty string, not the
            // whole subject.
            Assert.Equal("", Value(P.SubjectPartL, "<SubjectPartL{40}>"));
            // Levels count upward from the mail's folder: 1 is Inbox and 2 is the store Mailbox.
            Assert.Equal("Inbox", Value(P.ParentFolderName, "<ParentFolderName{1}>"));
            Assert.Equal("Mailbox", Value(P.ParentFolderName, "<ParentFolderName{2}>"));

            var replace = Options.Instance.ReplaceNonAlphaNumericsInProperties;
            try
            {
                Options.Instance.ReplaceNonAlphaNumericsInProperties = true;
                // With the option set, "Re: " comes out as a single underscore.
                Assert.Equal("Re_Invoice_4711", Value(P.Subject));
            }
            finally { Options.Instance.ReplaceNonAlphaNumericsInProperties = replace; }
        }

        [Fact]
        public void StorageManager_BuildsThePathFromPlaceholders()
        {
            var mail = OneMail(("scan.pdf", new byte[10]));
            var attachment = mail.Attachments[1];
            var dir = NewFolder();
            var storage = new StorageManager
            {
                FixedPath = dir,
                Subfolders = Path.Combine("<SenderName>", "<EmailYear4>-<EmailMonth>", "<ParentFolderName{1}>"),
                Filename = "<SubjectPartR{4}>_<FileNamePartL{0,2}>_<EmailDay>"
            };
            // The subfolders give the sender name, 2024-03 and Inbox; the file name gives 4711,
            // "sc" (the first two characters of scan) and 05, followed by the attachment's .pdf
            // extension.
            Assert.Equal(Path.Combine(dir, "Alice Sender", "2024-03", "Inbox", "4711_sc_05.pdf"), storage.GetStoragePathCombined(mail, attachment));

            // No file name pattern: the attachment's own name. A common folder replaces fixed path and subfolders.
            Assert.Equal(Path.Combine(dir, "scan.pdf"), new StorageManager { FixedPath = dir }.GetStoragePathCombined(mail, attachment));
            Assert.Equal(Path.Combine(dir, "all", "4711_sc_05.pdf"), storage.GetStoragePathCombined(mail, attachment, Path.Combine(dir, "all")));

            // Subject prefixes are removed from folder names when the option says so.
            var remove = Options.Instance.RemovePrefixesOfSubjectsUsedForFolderNames;
            try
            {
                storage.Subfolders = "<Subject>";
                // Without the option the prefix stays, with its colon shown as an underscore.
                Assert.Equal(Path.Combine(dir, "Re_ Invoice 4711", "4711_sc_05.pdf"), storage.GetStoragePathCombined(mail, attachment));
                Options.Instance.RemovePrefixesOfSubjectsUsedForFolderNames = true;
                // With the option set, "Re: " is dropped from the folder name.
                Assert.Equal(Path.Combine(dir, "Invoice 4711", "4711_sc_05.pdf"), storage.GetStoragePathCombined(mail, attachment));
            }
            finally { Options.Instance.RemovePrefixesOfSubjectsUsedForFolderNames = remove; }

            // A header that holds the tag itself is put in once.
            var root = TestMailbox.Create();
            // The subject is the placeholder tag itself, so the header text contains that tag.
            TestMailbox.AddMail(root, "Mailbox/Inbox", "<MessageHeader>", Received, ("scan.pdf", new byte[10]));
            var tagged = new Outlook.Application().GetNamespace("MAPI").Folders["Mailbox"].Folders["Inbox"].Items[1];
            var header = new StorageManager { FixedPath = dir, Subfolders = "<MessageHeader>", Filename = "<MessageHeader>" }.GetStoragePathCombined(tagged, tagged.Attachments[1]);
            // In the path, ':', '<' and '>' show as '-', so each of the two inserted headers
            // contributes one "Subject- -MessageHeader-"; a third match would mean the tag inside
            // the header was expanded again.
            Assert.Equal(2, Regex.Matches(header, "Subject- -MessageHeader-").Count);
        }

        [Fact]
        public void RedemptionOverloads_FollowTheSameRules()
        {
            var mail = OneMail(("scan.pdf", new byte[1500]));
            var rdoMail = Rdo(mail);
            var rdoAttachment = rdoMail.Attachments[1];
            var dir = NewFolder();

            var storage = new StorageManager { FixedPath = dir, Subfolders = "<SenderDomain>", Filename = "<SubjectPartR{4}>_<ParentFolderName{1}>" };
            // The Redemption overload follows the same placeholder rules: the domain folder, then
            // 4711 and the parent folder name with the attachment's extension.
            Assert.Equal(Path.Combine(dir, "example.com", "4711_Inbox.pdf"), storage.GetStoragePathCombined(rdoMail, rdoAttachment));

            // The Outlook test compares the displayed size, this one the data length.
            var sizeType = Options.Instance.FilterSizeType;
            try
            {
                // ActualSize makes the filter compare the 1500-byte data length, which is above 1
                // KB and below 2 KB.
                Options.Instance.FilterSizeType = FileSizeFilter.SizeTypes.ActualSize;
                var filter = new Filter { Subject = "invoice", SenderNameDNC = "mallory", FileSize = new FileSizeFilter { Operator = SizeOp.GreaterThan, Value1 = new FileSizeValue { Value = 1, Unit = FileSizeValue.Units.KB } } };
                // The subject contains "invoice" and the sender name lacks the excluded text.
                Assert.True(filter.IsValidMail(rdoMail) && filter.IsValidAttachment(rdoAttachment));
                filter.FileSize.Value1.Value = 2;
                Assert.False(filter.IsValidAttachment(rdoAttachment));
                // The excluded term now matches the sender's name, ignoring case.
                filter.SenderNameDNC = "alice";
                Assert.False(filter.IsValidMail(rdoMail));
            }
            finally { Options.Instance.FilterSizeType = sizeType; }
        }

        [Fact]
        public void ReplaceByLinks_LeavesAMailWithTwoAttachmentsOfOneNameWhole()
        {
            // Two attachments with the same name that differ only in content.
            var mail = OneMail(("a.txt", new byte[] { 1 }), ("a.txt", new byte[] { 2 }));
            var rdoMail = Rdo(mail);

            // No profiles and a name-to-path map with one entry whose key fits both attachments.
            ExecutionManager.ProcessProfiles(rdoMail, new System.Collections.Generic.List<Profile>(), new System.Collections.Generic.Dictionary<string, string> { { "a.txt", NewFolder() + "/a.txt" } }, out string _);
            // Both attachments remain, so neither was replaced by a link.
            Assert.Equal(2, rdoMail.Attachments.Count);
        }

        [Fact]
        public void FileWriter_AppliesTheExistsOption()
        {
            var data = new byte[] { 1, 2, 3 };
            var mail = OneMail(("scan.pdf", data));
            var dir = NewFolder();
            var profile = new Profile();
            profile.StorageManager.FixedPath = dir;
            // "inv" plus the last four subject characters gives inv4711, followed by the
            // attachment's .pdf extension.
            profile.StorageManager.Filename = "inv<SubjectPartR{4}>";
            var target = Path.Combine(dir, "inv4711.pdf");
            // Each call reuses the profile and the mail but builds a new item, so only the exists
            // option changes between saves.
            ProcessedItem Save(Exists option)
            {
                profile.StorageManager.ExistsOption = option;
                var item = new ProcessedItem { Profile = profile, EMail = mail, Attachment = mail.Attachments[1], OriginalAttachmentName = "scan.pdf", ProcessedDate = new DateTime(2024, 6, 1) };
                FileWriter.Save(item);
                return item;
            }

            var suppress = Options.Instance.SuppressErrorMessages;
            try
            {
                Options.Instance.SuppressErrorMessages = true;
                // No file exists yet, so Cancel still writes to the plain target.
                Assert.Equal(target, Save(Exists.Cancel).AttachmentPath);
                // The target now exists, so AddNumbering inserts (1) before the extension.
                Assert.Equal(Path.Combine(dir, "inv4711(1).pdf"), Save(Exists.AddNumbering).AttachmentPath);
                // AddDateProcessed inserts the item's ProcessedDate as yyyy-MM-dd before the
                // extension.
                Assert.Equal(Path.Combine(dir, "inv4711(2024-06-01).pdf"), Save(Exists.AddDateProcessed).AttachmentPath);

                // The target now holds other content, which Cancel must leave untouched while
                // reporting NotOverwritten.
                File.WriteAllText(target, "old");
                var cancelled = Save(Exists.Cancel);
                Assert.Equal(ProcessedItem.ItemProcessStatus.NotOverwritten, cancelled.ProcessStatus);
                Assert.Equal("old", File.ReadAllText(target));

                // Overwrite replaces that content with the attachment data again.
                Assert.Equal(ProcessedItem.ItemProcessStatus.Success, Save(Exists.Overwrite).ProcessStatus);
                Assert.Equal(data, File.ReadAllBytes(target));
                // Three files remain: the target plus the numbered and the dated variants; the
                // overwrites added none.
                Assert.Equal(3, Directory.GetFiles(dir).Length);
            }
            finally { Options.Instance.SuppressErrorMessages = suppress; }
        }

        [Fact]
        public void ZipManager_FiltersEntriesAndPlacesThem()
        {
            // Each entry's content is its own name, which lets the last assertion identify the
            // saved entry.
            var zip = new MemoryStream();
            using (var archive = new ZipFile())
            {
                foreach (var name in new[] { "docs/a.pdf", "b.txt", "c.pdf" })
                    archive.AddEntry(name, name);
                archive.Save(zip);
            }
            var mail = OneMail(("bundle.zip", zip.ToArray()));
            var attachment = mail.Attachments[1];
            var dir = NewFolder();

            // A default ZipManager does not unpack, so the archive does not count as valid.
            Assert.False(new ZipManager().GetIsValidArchive(attachment));
            // Keeps names containing .pdf and drops names containing docs/, which leaves only
            // c.pdf.
            var zipManager = new ZipManager { UnpackZipArchives = true, FilterForFilename = ".pdf", FilterForFilenameDNC = "docs/" };
            Assert.True(zipManager.GetIsValidArchive(attachment));

            // By default the entry is placed directly in the target folder.
            Assert.Equal(Path.Combine(dir, "c.pdf"), zipManager.GetDestinationPath("bundle", "c.pdf", dir));
            zipManager.IncludeNameOfZIPArchive = true;
            // The archive name is put in front of the entry name, joined by a hyphen.
            Assert.Equal(Path.Combine(dir, "bundle-c.pdf"), zipManager.GetDestinationPath("bundle", "c.pdf", dir));
            zipManager.IncludeNameOfZIPArchive = false;
            zipManager.ExtractFilesToSubFolder = true;
            // Extracting to a subfolder nests the entry's own folders under a folder named after
            // the archive.
            Assert.Equal(Path.Combine(dir, "bundle", "docs", "a.pdf"), zipManager.GetDestinationPath("bundle", "docs/a.pdf", dir));
            // An entry name that climbs out of the target folder is refused with an IOException.
            Assert.Throws<IOException>(() => zipManager.GetDestinationPath("bundle", "../../x.pdf", dir));

            // As the processor does with ZIPArchiveNameToUse = DynamicName: the archive is named
            // like the path its attachment would get, and each valid entry is saved below it.
            var profile = new Profile { ZipManager = zipManager };
            profile.StorageManager.FixedPath = dir;
            profile.StorageManager.Filename = "inv<SubjectPartR{4}>";
            var item = new ProcessedItem { Profile = profile, EMail = mail, Attachment = attachment, OriginalAttachmentName = "bundle.zip" };
            // The attachment path would end in inv4711.zip, so the archive name becomes inv4711.
            item.ZipArchiveName = Path.GetFileNameWithoutExtension(FileWriter.GetAttachmentPath(item));
            // The archive stays open while its entries are read and saved; finally closes it even
            // when an assertion fails.
            Assert.True(zipManager.OpenArchive(attachment));
            try
            {
                var entries = zipManager.GetValidEntries();
                // Only c.pdf passes both name filters.
                Assert.Equal(new[] { "c.pdf" }, entries.Select(e => e.FileName));
                item.ZipEntry = entries[0];
                Assert.True(FileWriter.Save(item));
            }
            finally { zipManager.CloseArchive(); }
            // ExtractFilesToSubFolder is still on, so the entry lands in a folder named inv4711,
            // holding its own name as content.
            Assert.Equal("c.pdf", File.ReadAllText(Path.Combine(dir, "inv4711", "c.pdf")));
        }

        [Fact]
        public void ProcessedItems_DropsItemsOlderThanTheSafekeepingPeriod()
        {
            TestMailbox.Create();
            var period = Options.Instance.LogSafekeepingPeriod;
            try
            {
                // With a 40-day period, the item 41 days old falls outside it and the one 39 days
                // old inside; the item with no date set is also expected to be kept.
                Options.Instance.LogSafekeepingPeriod = 40;
                var items = new ProcessedItems(ProcessedItem.ItemProcessType.Regular);
                items.Add(new ProcessedItem { Id = "old", ProcessedDate = DateTime.Now.AddDays(-41) });
                items.Add(new ProcessedItem { Id = "kept", ProcessedDate = DateTime.Now.AddDays(-39) });
                items.Add(new ProcessedItem { Id = "new" });
                items.Save(ProcessedItem.ItemProcessType.Regular);

                // Only "old" is dropped, and the expected order lists "new" before "kept", the
                // reverse of the order in which they were added.
                Assert.Equal(new[] { "new", "kept" }, ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Regular).Items.Select(i => i.Id));
                // Saving to the Regular log leaves the Subsequent log empty.
                Assert.Empty(ProcessedItems.Load(false, ProcessedItem.ItemProcessType.Subsequent).Items);
            }
            finally { Options.Instance.LogSafekeepingPeriod = period; }
        }
    }
}
