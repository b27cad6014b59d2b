// Stand-in for Microsoft Outlook's object model (Microsoft.Office.Interop.Outlook): only the types and
// members the suite calls, working on the .eml mailbox of MailStore.cs (folder named by OAE_MAILSTORE).
// VARIANT results are dynamic, as with embedded interop types; collections are 1-based.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MimeKit;
using Stubs;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlAttachmentType { olByValue = 1, olEmbeddeditem = 5 }

    public enum OlAddressEntryUserType { olExchangeUserAddressEntry = 0, olExchangeRemoteUserAddressEntry = 5, olSmtpAddressEntry = 30 }

    public enum OlInspectorClose { olDiscard = 1 }

    /// <summary>
    /// Outlook; starts no UI and no server. The mail the user has selected and the one open in an
    /// inspector are named by OAE_SELECTED_ENTRYID and OAE_INSPECTOR_ENTRYID (an EntryID, or an .eml
    /// path inside the mailbox); without OAE_INSPECTOR_ENTRYID there is no inspector.
    /// </summary>
    public class Application
    {
        internal readonly Mailbox Box;
        private readonly Explorer _explorer;

        public Application()
        {
            Box = Mailbox.Open();
            Session = new NameSpace(this);
            _explorer = new Explorer(this);
        }

        public NameSpace Session { get; }

        /// <summary>
        /// Type is ignored here; Outlook accepts only "MAPI".
        /// </summary>
        public NameSpace GetNamespace(string Type) => Session;

        public dynamic CreateItemFromTemplate(string TemplatePath, object InFolder = null) => new MailItem(this, StoredMail.FromFile(Box, TemplatePath));

        public Explorer ActiveExplorer() => _explorer;

        public Inspector ActiveInspector()
        {
            var id = Environment.GetEnvironmentVariable("OAE_INSPECTOR_ENTRYID");
            return string.IsNullOrEmpty(id) ? null : new Inspector(new MailItem(this, Box.Find(id)));
        }
    }

    public class Explorer
    {
        private readonly Application _application;
        private readonly List<object> _added = new List<object>();

        internal Explorer(Application application) { _application = application; }

        public Selection Selection
        {
            get
            {
                var items = new List<object>();
                var id = Environment.GetEnvironmentVariable("OAE_SELECTED_ENTRYID");
                if (!string.IsNullOrEmpty(id)) items.Add(new MailItem(_application, _application.Box.Find(id)));
                items.AddRange(_added);
                return new Selection(items);
            }
        }

        /// <summary>
        /// This stub always returns null; Outlook returns the item being composed inline in the
        /// reading pane when there is one.
        /// </summary>
        public dynamic ActiveInlineResponse => null;

        public void AddToSelection(object Item) => _added.Add(Item);
    }

    public class Selection
    {
        private readonly List<object> _items;

        internal Selection(List<object> items) { _items = items; }

        public dynamic this[object Index] => _items[Convert.ToInt32(Index) - 1];
    }

    public class Inspector
    {
        internal Inspector(object item) { CurrentItem = item; }

        public dynamic CurrentItem { get; }
    }

    public class NameSpace
    {
        internal NameSpace(Application application) { Application = application; }

        public Application Application { get; }

        /// <summary>One root folder per store.</summary>
        public Folders Folders => new Folders(this, Application.Box.Root);

        /// <summary>Token that attaches an RDOSession to this mailbox.</summary>
        public dynamic MAPIOBJECT => Application.Box;

        public dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null) =>
            new MailItem(Application, StoredMail.Load(Application.Box, Application.Box.FileFromId(EntryIDItem)));

        /// <summary>
        /// This stub does nothing; Outlook starts a send/receive for its accounts.
        /// </summary>
        public void SendAndReceive(bool showProgressDialog) { }
    }

    public class Folders
    {
        private readonly NameSpace _nameSpace;
        private readonly string _dir;

        internal Folders(NameSpace nameSpace, string dir)
        {
            _nameSpace = nameSpace;
            _dir = dir;
        }

        public int Count => Mailbox.SubFolders(_dir).Count;

        /// <summary>By 1-based index or by name; null when no folder has that name.</summary>
        public MAPIFolder this[object Index] => Mailbox.SubFolder(_dir, Index) is string dir ? new Folder(_nameSpace, dir) : null;
    }

    public class MAPIFolder
    {
        internal readonly NameSpace NameSpace;
        internal readonly string Dir;

        internal MAPIFolder(NameSpace nameSpace, string dir)
        {
            NameSpace = nameSpace;
            Dir = dir;
        }

        public string Name => Mailbox.Name(Dir);

        public string FolderPath => NameSpace.Application.Box.FolderPath(Dir);

        public Folders Folders => new Folders(NameSpace, Dir);

        public Items Items => new Items(NameSpace.Application, MailQuery.Of(Dir));

        /// <summary>The parent folder; for a store's root folder the NameSpace.</summary>
        public dynamic Parent => NameSpace.Application.Box.IsStore(Dir) ? (object)NameSpace : new Folder(NameSpace, Path.GetDirectoryName(Dir));
    }

    public class Folder : MAPIFolder
    {
        internal Folder(NameSpace nameSpace, string dir) : base(nameSpace, dir) { }
    }

    public class Items
    {
        private readonly Application _application;
        private readonly MailQuery _query;

        internal Items(Application application, MailQuery query)
        {
            _application = application;
            _query = query;
        }

        public int Count => _query.Refs.Count;

        public dynamic this[object Index] => new MailItem(_application, _query.Load(_application.Box, Index));

        /// <summary>Dates in the filter are written "yyyy-MM-dd H:mm" (year-month-day).</summary>
        public Items Restrict(string Filter) => new Items(_application, _query.Restrict(Filter, "yyyy-MM-dd H:mm"));

        public void Sort(string Property, object Descending = null) => _query.Sort(Property, Descending);
    }

    public class MailItem
    {
        internal readonly StoredMail Mail;

        internal MailItem(Application application, StoredMail mail)
        {
            Application = application;
            Mail = mail;
        }

        public Application Application { get; }
        public string EntryID => Mail.Id;
        public string Subject => Mail.Subject;
        public string Body => Mail.Body;
        public string HTMLBody => Mail.Html;
        public dynamic RTFBody => Encoding.ASCII.GetBytes(Mail.Rtf);
        public DateTime ReceivedTime => Mail.Received;
        public DateTime SentOn => Mail.SentOn;
        public string ConversationIndex => Mail.Msg.Headers["Thread-Index"] ?? "";
        public string SenderName => Mail.SenderName;
        public string SenderEmailAddress => Mail.Sender?.Address ?? "";
        /// <summary>
        /// This stub always returns "SMTP"; Outlook gives "EX" for an Exchange sender.
        /// </summary>
        public string SenderEmailType => "SMTP";
        public AddressEntry Sender => Mail.Sender == null ? null : new AddressEntry(Mail.Sender);
        public Recipients Recipients => new Recipients(Mail);
        public Attachments Attachments => new Attachments(Mail);
        public PropertyAccessor PropertyAccessor => new PropertyAccessor(Mail.Prop);

        /// <summary>Written to the .eml at once.</summary>
        public bool UnRead
        {
            get => Mail.UnRead;
            set => Mail.SetUnRead(value, false);
        }

        public dynamic Parent => Mail.FilePath == null ? null : new Folder(Application.Session, Mail.Folder);

        public MailItem Forward() => new MailItem(Application, Mail.Forward());

        public dynamic Move(MAPIFolder DestFldr) => new MailItem(Application, Mail.Move(DestFldr.Dir));

        public void Save() => Mail.Save();

        public void Send() => Mail.Send();

        /// <summary>
        /// This stub does nothing; Outlook closes the item's inspector, saving or discarding
        /// changes as SaveMode says.
        /// </summary>
        public void Close(OlInspectorClose SaveMode) { }

        /// <summary>
        /// This stub opens no window; Outlook shows the item in an inspector.
        /// </summary>
        public void Display(object Modal = null) { }
    }

    public class Attachments
    {
        private readonly StoredMail _mail;

        internal Attachments(StoredMail mail) { _mail = mail; }

        public int Count => _mail.Attachments.Count;

        public Attachment this[object Index] => new Attachment(_mail, _mail.Attachments[Convert.ToInt32(Index) - 1]);

        /// <summary>Adds the file at Source (a path) as a by-value attachment; kept on Save.</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null) =>
            new Attachment(_mail, _mail.AddAttachment((string)Source));

        public void Remove(int Index) => _mail.RemoveAttachment(_mail.Attachments[Index - 1]);
    }

    public class Attachment
    {
        private readonly StoredMail _mail;
        private readonly MimeEntity _part;

        internal Attachment(StoredMail mail, MimeEntity part)
        {
            _mail = mail;
            _part = part;
        }

        public string FileName => StoredMail.FileName(_part);
        public OlAttachmentType Type => _part is MessagePart ? OlAttachmentType.olEmbeddeditem : OlAttachmentType.olByValue;
        public int Size => StoredMail.Data(_part).Length;
        public PropertyAccessor PropertyAccessor => new PropertyAccessor(tag => StoredMail.AttachmentProp(_part, tag));

        /// <summary>Writes the data; an embedded mail as an .eml that CreateItemFromTemplate reads.</summary>
        public void SaveAsFile(string Path) => File.WriteAllBytes(Path, StoredMail.Data(_part));
    }

    public class PropertyAccessor
    {
        private readonly Func<int, object> _get;

        internal PropertyAccessor(Func<int, object> get) { _get = get; }

        /// <summary>SchemaName "http://schemas.microsoft.com/mapi/proptag/0x...".</summary>
        public dynamic GetProperty(string SchemaName) => _get(Convert.ToInt32(SchemaName.Substring(SchemaName.LastIndexOf('/') + 1), 16));
    }

    public class Recipients
    {
        private readonly StoredMail _mail;

        internal Recipients(StoredMail mail) { _mail = mail; }

        public int Count => _mail.Recipients.Count;

        public Recipient this[object Index] => new Recipient(_mail.Recipients[Convert.ToInt32(Index) - 1]);

        public Recipient Add(string Name) => new Recipient(_mail.AddRecipient(Name));
    }

    public class Recipient
    {
        private readonly MailboxAddress _address;

        internal Recipient(MailboxAddress address) { _address = address; }

        public string Name => StoredMail.NameOf(_address);
        public string Address => _address.Address;
        public AddressEntry AddressEntry => new AddressEntry(_address);
    }

    public class AddressEntry
    {
        private readonly MailboxAddress _address;

        internal AddressEntry(MailboxAddress address) { _address = address; }

        public string Address => _address.Address;
        /// <summary>
        /// Every entry is reported as SMTP, so callers' Exchange branches never run against this
        /// stub; Outlook reports the entry's actual type.
        /// </summary>
        public OlAddressEntryUserType AddressEntryUserType => OlAddressEntryUserType.olSmtpAddressEntry;
        public PropertyAccessor PropertyAccessor => new PropertyAccessor(tag => StoredMail.AddressProp(_address, tag));

        /// <summary>
        /// This stub always returns null; Outlook returns an ExchangeUser for an Exchange address
        /// entry.
        /// </summary>
        public ExchangeUser GetExchangeUser() => null;
    }

    /// <summary>Never returned: every address entry is an SMTP one.</summary>
    public class ExchangeUser
    {
        public string PrimarySmtpAddress { get; }
    }
}
