// Stand-in for the Redemption COM library (namespace Redemption), including its RedemptionLoader:
// only the types and members the suite calls, working on the .eml mailbox of MailStore.cs that
// Outlook's NameSpace.MAPIOBJECT hands over. Collections are 1-based.
using System;
using System.IO;
using System.Runtime.InteropServices;
using MimeKit;
using Stubs;

namespace Redemption
{
    public enum rdoAttachmentType { olByValue = 1, olEmbeddedItem = 5 }

    public static class RedemptionLoader
    {
        /// <summary>
        /// This stub builds the session directly; Redemption's loader first loads the Redemption
        /// library without COM registration.
        /// </summary>
        public static RDOSession new_RDOSession() => new RDOSession();

        public static MAPIUtils new_MAPIUtils() => new MAPIUtils();
    }

    public class MAPIUtils
    {
        internal MAPIUtils() { }

        /// <summary>MAPIProp is an RDOMail's MAPIOBJECT.</summary>
        public dynamic HrGetOneProp(object MAPIProp, int PropTag) => ((StoredMail)MAPIProp).Prop(PropTag);
    }

    public class RDOSession
    {
        private Mailbox _box;

        internal RDOSession() { }

        internal Mailbox Box => _box ?? throw new COMException("The session is not logged on.", unchecked((int)0x80040605));

        /// <summary>Set to Outlook's NameSpace.MAPIOBJECT to work on the same mailbox; null detaches.</summary>
        public dynamic MAPIOBJECT
        {
            get => _box;
            set => _box = (Mailbox)value;
        }

        public RDOStores Stores => new RDOStores(this);

        /// <summary>Path "\\Store\Folder\Sub" (names escaped with %2F/%5C); null when there is no such folder.</summary>
        public RDOFolder GetFolderFromPath(string FolderPath) => Box.FindFolder(FolderPath) is string dir ? new RDOFolder2(this, dir) : null;

        public RDOMail GetMessageFromID(string EntryID, object EntryIDStore = null, object Flags = null) =>
            RDOMail.Of(this, StoredMail.Load(Box, Box.FileFromId(EntryID)));

        /// <summary>Opens what RDOMail.SaveAs or RDOAttachment.SaveAsFile wrote.</summary>
        public RDOMail GetMessageFromMsgFile(string FileName, object CreateNew = null) => RDOMail.Of(this, StoredMail.FromFile(_box, FileName));
    }

    public class RDOStores
    {
        private readonly RDOSession _session;

        internal RDOStores(RDOSession session) { _session = session; }

        public int Count => _session.Box.Stores.Count;

        public RDOStore this[object Index] => new RDOStore(new RDOFolder2(_session, _session.Box.Stores[Convert.ToInt32(Index) - 1]));
    }

    public class RDOStore
    {
        internal RDOStore(RDOFolder root) { IPMRootFolder = root; }

        public RDOFolder IPMRootFolder { get; }
    }

    public class RDOFolder
    {
        internal readonly RDOSession Session;
        internal readonly string Dir;

        internal RDOFolder(RDOSession session, string dir)
        {
            Session = session;
            Dir = dir;
        }

        public string Name => Mailbox.Name(Dir);

        public RDOFolders Folders => new RDOFolders(Session, Dir);

        public RDOItems Items => new RDOItems(Session, MailQuery.Of(Dir));

        /// <summary>The parent folder; null for a store's root folder.</summary>
        public dynamic Parent => Session.Box.IsStore(Dir) ? null : new RDOFolder2(Session, Path.GetDirectoryName(Dir));
    }

    public class RDOFolder2 : RDOFolder
    {
        internal RDOFolder2(RDOSession session, string dir) : base(session, dir) { }

        public string FolderPath => Session.Box.FolderPath(Dir);
    }

    public class RDOFolders
    {
        private readonly RDOSession _session;
        private readonly string _dir;

        internal RDOFolders(RDOSession session, string dir)
        {
            _session = session;
            _dir = dir;
        }

        public int Count => Mailbox.SubFolders(_dir).Count;

        public RDOFolder this[object Index] => Mailbox.SubFolder(_dir, Index) is string dir ? new RDOFolder2(_session, dir) : null;
    }

    public class RDOItems
    {
        private readonly RDOSession _session;
        private readonly MailQuery _query;

        internal RDOItems(RDOSession session, MailQuery query)
        {
            _session = session;
            _query = query;
        }

        public int Count => _query.Refs.Count;

        public RDOMail this[object Index] => RDOMail.Of(_session, _query.Load(_session.Box, Index));

        /// <summary>Dates in the filter are written "yyyy-MM-dd HH:mm:ss".</summary>
        public RDOItems Restrict(string Filter) => new RDOItems(_session, _query.Restrict(Filter, "yyyy-MM-dd HH:mm:ss"));

        public void Sort(object Columns, object Descending = null) => _query.Sort(Columns, Descending);
    }

    public class RDOMail
    {
        internal readonly RDOSession S;
        internal readonly StoredMail Mail;

        internal RDOMail(RDOSession session, StoredMail mail)
        {
            S = session;
            Mail = mail;
        }

        internal static RDOMail Of(RDOSession session, StoredMail mail) => mail.Encrypted ? new RDOEncryptedMessage(session, mail) : new RDOMail(session, mail);

        public RDOSession Session => S;
        public string EntryID => Mail.Id;
        public string Subject => Mail.Subject;
        public string Body => Mail.Body;
        public string HTMLBody => Mail.Html;
        public string RTFBody => Mail.Rtf;
        public DateTime ReceivedTime => Mail.Received;
        public DateTime SentOn => Mail.SentOn;
        public string SenderName => Mail.SenderName;
        public string SenderEmailAddress => Mail.Sender?.Address ?? "";
        public RDOAddressEntry Sender => Mail.Sender == null ? null : new RDOAddressEntry(Mail.Sender);
        public RDORecipients Recipients => new RDORecipients(Mail);
        public RDOAttachments Attachments => new RDOAttachments(this);
        /// <summary>
        /// Read-only in this stub; Redemption's RDOMail.UnRead can also be set.
        /// </summary>
        public bool UnRead => Mail.UnRead;

        /// <summary>For MAPIUtils.HrGetOneProp.</summary>
        public dynamic MAPIOBJECT => Mail;

        public dynamic Parent => Mail.FilePath == null ? null : new RDOFolder2(S, Mail.Folder);

        /// <summary>Written to the .eml at once.</summary>
        public void MarkRead(bool SuppressReceipt) => Mail.SetUnRead(false, SuppressReceipt);

        public RDOMail Forward() => Of(S, Mail.Forward());

        public RDOMail Move(RDOFolder DestFolder) => Of(S, Mail.Move(DestFolder.Dir));

        public void Save() => Mail.Save();

        /// <summary>
        /// Type is ignored, so the mail is always written as MIME whatever format is asked for;
        /// GetMessageFromMsgFile reads that back.
        /// </summary>
        public void SaveAs(string Path, object Type = null) => Mail.Msg.WriteTo(Path);

        public void Send() => Mail.Send();
    }

    /// <summary>An S/MIME encrypted mail (application/pkcs7-mime).</summary>
    public class RDOEncryptedMessage : RDOMail
    {
        internal RDOEncryptedMessage(RDOSession session, StoredMail mail) : base(session, mail) { }

        /// <summary>Takes the S/MIME content as the inner MIME entity; no real decryption.</summary>
        public RDOMail GetDecryptedMessage() => new RDOMail(S, Mail.Decrypt());
    }

    public class RDOAttachments
    {
        private readonly RDOMail _mail;

        internal RDOAttachments(RDOMail mail) { _mail = mail; }

        public int Count => _mail.Mail.Attachments.Count;

        public RDOAttachment this[object Index] => new RDOAttachment(_mail, _mail.Mail.Attachments[Convert.ToInt32(Index) - 1]);

        /// <summary>Adds the file at Source (a path) as a by-value attachment; kept on Save.</summary>
        public RDOAttachment Add(object Source, object Type = null, object Position = null, object DisplayName = null) =>
            new RDOAttachment(_mail, _mail.Mail.AddAttachment((string)Source));

        public void Remove(object Index) => _mail.Mail.RemoveAttachment(_mail.Mail.Attachments[Convert.ToInt32(Index) - 1]);

        public void Clear() => _mail.Mail.Attachments.ForEach(_mail.Mail.RemoveAttachment);
    }

    public class RDOAttachment
    {
        private readonly RDOMail _mail;
        private readonly MimeEntity _part;

        internal RDOAttachment(RDOMail mail, MimeEntity part)
        {
            _mail = mail;
            _part = part;
        }

        public string FileName => StoredMail.FileName(_part);
        public rdoAttachmentType Type => _part is MessagePart ? rdoAttachmentType.olEmbeddedItem : rdoAttachmentType.olByValue;

        /// <summary>True for an inline part that the HTML body references by content id.</summary>
        public bool Hidden => _mail.Mail.Hidden(_part);

        public RDOMail EmbeddedMsg => _part is MessagePart ? RDOMail.Of(_mail.S, _mail.Mail.Embedded(_part)) : null;
        public string AsText => System.Text.Encoding.UTF8.GetString(StoredMail.Data(_part));
        public int Size => StoredMail.Data(_part).Length;
        public int FileSize => StoredMail.Data(_part).Length;

        public void SaveAsFile(string Path) => File.WriteAllBytes(Path, StoredMail.Data(_part));
    }

    public class RDORecipients
    {
        private readonly StoredMail _mail;

        internal RDORecipients(StoredMail mail) { _mail = mail; }

        public int Count => _mail.Recipients.Count;

        public RDORecipient this[object Index] => new RDORecipient(_mail.Recipients[Convert.ToInt32(Index) - 1]);

        public RDORecipient Add(object Name) => new RDORecipient(_mail.AddRecipient((string)Name));
    }

    public class RDORecipient
    {
        private readonly MailboxAddress _address;

        internal RDORecipient(MailboxAddress address) { _address = address; }

        public string Name => StoredMail.NameOf(_address);
        public string Address => _address.Address;
        /// <summary>
        /// This stub returns the same value as Address; in Redemption the two differ for Exchange
        /// recipients, whose Address is not an SMTP address.
        /// </summary>
        public string SMTPAddress => _address.Address;
    }

    public class RDOAddressEntry
    {
        private readonly MailboxAddress _address;

        internal RDOAddressEntry(MailboxAddress address) { _address = address; }

        public string Address => _address.Address;
        /// <summary>
        /// This stub returns the same value as Address; Redemption differs here for Exchange
        /// entries.
        /// </summary>
        public string SMTPAddress => _address.Address;
    }
}
