// Stand-in for the MAPI message store behind Outlook and Redemption: the one mailbox both stand-ins
// (Outlook.cs, Redemption.cs) work on. The folder named by the environment variable OAE_MAILSTORE
// holds one subfolder per store (its root folder); deeper subfolders are mail folders, each .eml file
// is a mail (read and written with MimeKit). A "/" in a folder name is written "%2F" on disk.
// Outlook state that .eml has no field for is kept in X-OAE-* headers of the same file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;
using MimeKit.Utils;

namespace Stubs
{
    /// <summary>
    /// The mailbox folder. Its instance is the MAPIOBJECT token that attaches an RDOSession to
    /// Outlook's session.
    /// </summary>
    internal sealed class Mailbox
    {
        public readonly string Root;

        private Mailbox(string root) { Root = root; }

        public static Mailbox Open()
        {
            var root = Environment.GetEnvironmentVariable("OAE_MAILSTORE");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                throw new COMException("Outlook is not available: OAE_MAILSTORE does not name a folder.", unchecked((int)0x80040154));
            return new Mailbox(Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar));
        }

        public static COMException NotFound() => new COMException("The object could not be found.", unchecked((int)0x8004010F));

        public List<string> Stores => SubFolders(Root);

        public static List<string> SubFolders(string dir) =>
            Directory.GetDirectories(dir).Where(d => !Path.GetFileName(d).StartsWith(".")).OrderBy(d => d, StringComparer.OrdinalIgnoreCase).ToList();

        /// <summary>Child folder by 1-based index, or by name (null when there is none).</summary>
        public static string SubFolder(string dir, object index)
        {
            var subs = SubFolders(dir);
            return index is string name ? subs.FirstOrDefault(d => Name(d).Equals(name, StringComparison.OrdinalIgnoreCase)) : subs[Convert.ToInt32(index) - 1];
        }

        public static string Name(string dir) => Path.GetFileName(dir).Replace("%2F", "/").Replace("%5C", "\\");

        private static string Escape(string name) => name.Replace("/", "%2F").Replace("\\", "%5C");

        public bool IsStore(string dir) => Path.GetDirectoryName(dir) == Root;

        /// <summary>"\\Store\Folder\Sub", each name escaped like SubFolderHelper.ReplaceSlashesWithEntities.</summary>
        public string FolderPath(string dir)
        {
            var names = new List<string>();
            for (var d = dir; d != Root; d = Path.GetDirectoryName(d))
                names.Insert(0, Escape(Name(d)));
            return @"\\" + string.Join(@"\", names);
        }

        public string FindFolder(string folderPath)
        {
            var dir = Root;
            foreach (var segment in folderPath.TrimStart('\\').Split('\\'))
            {
                dir = SubFolders(dir).FirstOrDefault(d => Escape(Name(d)).Equals(segment, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        /// <summary>EntryID: the mail's path inside the mailbox, hex-encoded; a Move gives a new one.</summary>
        public string EntryId(string file) =>
            "00000000" + BitConverter.ToString(Encoding.UTF8.GetBytes(file.Substring(Root.Length + 1).Replace('\\', '/'))).Replace("-", "");

        public string FileFromId(string entryId)
        {
            try
            {
                var bytes = new byte[(entryId.Length - 8) / 2];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = Convert.ToByte(entryId.Substring(8 + 2 * i, 2), 16);
                var rel = Encoding.UTF8.GetString(bytes);
                var file = Path.Combine(Root, rel);
                if (entryId.StartsWith("00000000") && !rel.Contains("..") && File.Exists(file)) return file;
            }
            catch (System.Exception) { }
            throw NotFound();
        }

        /// <summary>A mail named by its EntryID or by its .eml path (absolute or inside the mailbox).</summary>
        public StoredMail Find(string idOrPath) =>
            StoredMail.Load(this, idOrPath.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) ? Path.GetFullPath(Path.Combine(Root, idOrPath)) : FileFromId(idOrPath));

        public static string NewFile(string dir, string name)
        {
            var file = Path.Combine(dir, name);
            for (int i = 2; File.Exists(file); i++)
                file = Path.Combine(dir, Path.GetFileNameWithoutExtension(name) + "-" + i + ".eml");
            return file;
        }
    }

    /// <summary>What Restrict and Sort need of a mail, read from its header block only.</summary>
    internal sealed class MailRef
    {
        public string File;
        public string MessageClass;
        public DateTime Received;

        public static MailRef Of(string file)
        {
            var headers = HeaderList.Load(file);
            return new MailRef { File = file, MessageClass = StoredMail.ClassOf(headers), Received = StoredMail.Time(headers, true) };
        }
    }

    /// <summary>The mails of a folder as Items/RDOItems see them: 1-based, restrictable, sortable.</summary>
    internal sealed class MailQuery
    {
        public readonly List<MailRef> Refs;

        private MailQuery(List<MailRef> refs) { Refs = refs; }

        public static MailQuery Of(string dir) => new MailQuery(Directory.GetFiles(dir, "*.eml").OrderBy(f => f, StringComparer.Ordinal).Select(MailRef.Of).ToList());

        public StoredMail Load(Mailbox box, object index) => StoredMail.Load(box, Refs[Convert.ToInt32(index) - 1].File);

        /// <summary>
        /// Understands the filters the suite sends: conditions on the message class (proptag
        /// 0x001a001e; =, Like with %) and on [ReceivedTime] (&gt;=, &lt;=, ... in dateFormat),
        /// joined with or/And; an optional "@SQL=" prefix.
        /// </summary>
        public MailQuery Restrict(string filter, string dateFormat)
        {
            filter = Regex.Replace(filter.Trim(), "^@SQL=", "", RegexOptions.IgnoreCase);
            var anyOf = Split(filter, "or").Select(part => Split(part, "and").Select(c => Condition(c, dateFormat)).ToList()).ToList();
            return new MailQuery(Refs.Where(r => anyOf.Any(all => all.All(c => c(r)))).ToList());
        }

        private static string[] Split(string s, string keyword) =>
            Regex.Split(s, @"\s+" + keyword + @"\s+(?=(?:[^']*'[^']*')*[^']*$)", RegexOptions.IgnoreCase);

        private static Func<MailRef, bool> Condition(string condition, string dateFormat)
        {
            var m = Regex.Match(condition, @"^\s*(?:""([^""]+)""|\[(\w+)\])\s*(>=|<=|=|>|<|like)\s*'([^']*)'\s*$", RegexOptions.IgnoreCase);
            var property = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
            var op = m.Groups[3].Value.ToLowerInvariant();
            var value = m.Groups[4].Value;
            if (m.Success && property.EndsWith("/0x001a001e", StringComparison.OrdinalIgnoreCase))
            {
                var pattern = new Regex("^" + Regex.Escape(value).Replace("%", ".*") + "$", RegexOptions.IgnoreCase);
                if (op == "like") return r => pattern.IsMatch(r.MessageClass);
                if (op == "=") return r => r.MessageClass.Equals(value, StringComparison.OrdinalIgnoreCase);
            }
            else if (m.Success && property == "ReceivedTime" && op != "like")
            {
                var t = DateTime.ParseExact(value, dateFormat, CultureInfo.CurrentCulture);
                switch (op)
                {
                    case ">=": return r => r.Received >= t;
                    case "<=": return r => r.Received <= t;
                    case ">": return r => r.Received > t;
                    case "<": return r => r.Received < t;
                    default: return r => r.Received == t;
                }
            }
            throw new COMException("Cannot parse condition. Error at \"" + condition.Trim() + "\".", unchecked((int)0x80020009));
        }

        public void Sort(object property, object descending)
        {
            if ((property as string)?.Trim('[', ']') != "ReceivedTime")
                throw new COMException("The property \"" + property + "\" in the sort is unknown.", unchecked((int)0x80020009));
            var sorted = descending is bool d && d ? Refs.OrderByDescending(r => r.Received).ToList() : Refs.OrderBy(r => r.Received).ToList();
            Refs.Clear();
            Refs.AddRange(sorted);
        }
    }

    /// <summary>
    /// One mail: its .eml file (null for a mail that is not stored, e.g. a forward, an embedded or a
    /// decrypted mail, or a file opened as a template) and the parsed message. Attachment changes
    /// stay in memory until Save; the read state is written at once.
    /// </summary>
    internal sealed class StoredMail
    {
        public readonly Mailbox Box;
        public readonly string FilePath;
        public readonly MimeMessage Msg;
        public readonly string Id;

        private StoredMail(Mailbox box, string file, MimeMessage msg, string id)
        {
            Box = box;
            FilePath = file;
            Msg = msg;
            Id = id;
        }

        public static StoredMail Load(Mailbox box, string file) => new StoredMail(box, file, MimeMessage.Load(file), box.EntryId(file));

        public static StoredMail FromFile(Mailbox box, string file) => new StoredMail(box, null, MimeMessage.Load(file), "");

        public string Folder => Path.GetDirectoryName(FilePath);

        public static string ClassOf(HeaderList headers)
        {
            ContentType.TryParse(headers["Content-Type"] ?? "text/plain", out var type);
            if (type == null) return "IPM.Note";
            if (type.IsMimeType("multipart", "report")) return "REPORT.IPM.Note.NDR";
            return IsEncrypted(type) ? "IPM.Note.SMIME" : "IPM.Note";
        }

        private static bool IsEncrypted(ContentType type) =>
            (type.IsMimeType("application", "pkcs7-mime") || type.IsMimeType("application", "x-pkcs7-mime"))
            && !(type.Parameters.TryGetValue("smime-type", out string smimeType) && smimeType.Equals("signed-data", StringComparison.OrdinalIgnoreCase));

        /// <summary>Received time: X-OAE-ReceivedTime if present, else Date; local time; 4501-01-01 if none.</summary>
        public static DateTime Time(HeaderList headers, bool received)
        {
            var value = (received ? headers["X-OAE-ReceivedTime"] : null) ?? headers["Date"];
            return value != null && DateUtils.TryParse(value, out var date) ? date.LocalDateTime : new DateTime(4501, 1, 1);
        }

        public bool Encrypted => IsEncrypted(Msg.Body?.ContentType ?? new ContentType("text", "plain"));
        public string MessageClass => ClassOf(Msg.Headers);
        public DateTime Received => Time(Msg.Headers, true);
        public DateTime SentOn => Time(Msg.Headers, false);
        public string Subject => Msg.Subject ?? "";
        public string Body => Msg.TextBody ?? "";
        public string Html => Msg.HtmlBody ?? "";
        public string Rtf => @"{\rtf1\ansi " + Body.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}").Replace("\n", @"\par ") + "}";
        public MailboxAddress Sender => Msg.From.Mailboxes.FirstOrDefault();
        public string SenderName => Sender == null ? "" : NameOf(Sender);
        public static string NameOf(MailboxAddress a) => string.IsNullOrEmpty(a.Name) ? a.Address : a.Name;

        public List<MailboxAddress> Recipients => Msg.To.Mailboxes.Concat(Msg.Cc.Mailboxes).Concat(Msg.Bcc.Mailboxes).ToList();

        public MailboxAddress AddRecipient(string name)
        {
            var address = MailboxAddress.TryParse(name, out var parsed) ? parsed : new MailboxAddress(name, name);
            Msg.To.Add(address);
            return address;
        }

        public bool UnRead => Msg.Headers["X-OAE-UnRead"] != "false";

        public void SetUnRead(bool unread, bool suppressReceipt)
        {
            var stored = FilePath == null ? null : MimeMessage.Load(FilePath);
            foreach (var m in new[] { Msg, stored }.Where(m => m != null))
            {
                m.Headers["X-OAE-UnRead"] = unread ? "true" : "false";
                if (suppressReceipt) m.Headers["X-OAE-ReadReceiptSuppressed"] = "true";
            }
            stored?.WriteTo(FilePath);
        }

        /// <summary>Transport headers (0x007D001E) = the .eml's header block.</summary>
        public object Prop(int tag)
        {
            if (tag == 0x001A001E) return MessageClass;
            if (tag != 0x007D001E) throw Mailbox.NotFound();
            var stream = new MemoryStream();
            Msg.Headers.WriteTo(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        // Attachments: every leaf part except the body text and an S/MIME signature; message/rfc822
        // parts are embedded mails.
        public List<MimeEntity> Attachments => Msg.BodyParts.Where(e => !(e is TextPart t && !t.IsAttachment && t.FileName == null)
            && !e.ContentType.IsMimeType("application", "pkcs7-signature") && !e.ContentType.IsMimeType("application", "x-pkcs7-signature")).ToList();

        public static string FileName(MimeEntity e)
        {
            if (e is MimePart part) return part.FileName ?? "Untitled Attachment";
            var name = e.ContentDisposition?.FileName ?? ((e as MessagePart)?.Message?.Subject ?? "Untitled") + ".eml";
            return string.Concat(name.Select(c => "\\/:*?\"<>|".IndexOf(c) >= 0 ? '_' : c));
        }

        public static byte[] Data(MimeEntity e)
        {
            var stream = new MemoryStream();
            if (e is MessagePart message) message.Message?.WriteTo(stream);
            else (e as MimePart)?.Content?.DecodeTo(stream);
            return stream.ToArray();
        }

        public static string ContentId(MimeEntity e) => e.ContentId ?? "";

        public bool Hidden(MimeEntity e) => ContentId(e) != "" && Html.Contains("cid:" + ContentId(e));

        public StoredMail Embedded(MimeEntity e) => e is MessagePart message ? new StoredMail(Box, null, message.Message, "") : null;

        /// <summary>Attachment data (0x37010102) and content id (0x3712001E); a property the part lacks throws, as in Outlook.</summary>
        public static object AttachmentProp(MimeEntity e, int tag)
        {
            if (tag == 0x37010102) return Data(e);
            if (tag == 0x3712001E && e.ContentId != null) return e.ContentId;
            throw Mailbox.NotFound();
        }

        /// <summary>SMTP address (0x39FE001E) and proxy addresses (0x800F101E) of an address entry.</summary>
        public static object AddressProp(MailboxAddress a, int tag)
        {
            if (tag == 0x39FE001E) return a.Address;
            if (tag == unchecked((int)0x800F101E)) return new[] { "SMTP:" + a.Address };
            throw Mailbox.NotFound();
        }

        /// <summary>Adds a file by value; a saved mail (.eml) becomes an embedded mail again.</summary>
        public MimeEntity AddAttachment(string file)
        {
            var type = MimeTypes.GetMimeType(file);
            MimeEntity part = type == "message/rfc822" ? new MessagePart { Message = MimeMessage.Load(file) }
                : (MimeEntity)new MimePart(type) { Content = new MimeContent(new MemoryStream(File.ReadAllBytes(file))), ContentTransferEncoding = ContentEncoding.Base64 };
            part.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment) { FileName = Path.GetFileName(file) };
            if (Msg.Body is Multipart mixed && mixed.ContentType.IsMimeType("multipart", "mixed")) mixed.Add(part);
            else Msg.Body = Msg.Body == null ? (MimeEntity)part : new Multipart("mixed") { Msg.Body, part };
            return part;
        }

        public void RemoveAttachment(MimeEntity e)
        {
            var iterator = new MimeIterator(Msg);
            while (iterator.MoveNext())
                if (iterator.Current == e)
                {
                    if (iterator.Parent is Multipart parent) parent.Remove(e);
                    else Msg.Body = new TextPart("plain") { Text = "" };
                    return;
                }
        }

        public void Save()
        {
            if (FilePath != null) Msg.WriteTo(FilePath);
        }

        public StoredMail Move(string dir)
        {
            var file = Mailbox.NewFile(dir, Path.GetFileName(FilePath));
            File.Move(FilePath, file);
            return Load(Box, file);
        }

        private static MimeMessage Copy(MimeMessage message)
        {
            var stream = new MemoryStream();
            message.WriteTo(stream);
            stream.Position = 0;
            return MimeMessage.Load(stream);
        }

        /// <summary>An unsaved copy with all attachments, no recipients and subject "FW: ...".</summary>
        public StoredMail Forward()
        {
            var m = Copy(Msg);
            foreach (var list in new[] { m.From, m.To, m.Cc, m.Bcc, m.ReplyTo }) list.Clear();
            foreach (var header in new[] { "X-OAE-UnRead", "X-OAE-ReceivedTime", "X-OAE-ReadReceiptSuppressed" }) m.Headers.RemoveAll(header);
            m.Subject = "FW: " + Subject;
            m.MessageId = MimeUtils.GenerateMessageId();
            return new StoredMail(Box, null, m, "");
        }

        /// <summary>Writes the mail with its recipients and attachments into "Sent Items" of the first store.</summary>
        public void Send()
        {
            var dir = Path.Combine(Box.Stores.First(), "Sent Items");
            Directory.CreateDirectory(dir);
            Msg.Date = DateTimeOffset.Now;
            Msg.Headers["X-OAE-UnRead"] = "false";
            Msg.WriteTo(Mailbox.NewFile(dir, Guid.NewGuid().ToString("N") + ".eml"));
        }

        /// <summary>The S/MIME content taken as the inner MIME entity (no real decryption).</summary>
        public StoredMail Decrypt()
        {
            var m = Copy(Msg);
            m.Body = MimeEntity.Load(new MemoryStream(Data(m.Body)));
            return new StoredMail(Box, null, m, Id);
        }
    }
}
