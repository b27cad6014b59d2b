using MimeKit;
using OAEShared;
using System;
using System.IO;
using System.IO.Compression;

namespace OAE.Tests
{
    /// <summary>
    /// A fresh stand-in mailbox (OAE_MAILSTORE) and a fresh app-data folder for a test.
    /// </summary>
    public static class TestMailbox
    {
        public static string Create()
        {
            var root = Path.Combine(Path.GetTempPath(), "oae-mailbox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Mailbox", "Inbox", "Sub"));
            Environment.SetEnvironmentVariable("OAE_MAILSTORE", root);
            ResetAppData();
            return root;
        }

        public static void ResetAppData()
        {
            var dir = AppData.GetAppDataDirectory();
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
        }

        /// <summary>Writes a mail into root/folder (e.g. "Mailbox/Inbox") and returns its file.</summary>
        public static string AddMail(string root, string folder, string subject, DateTime received, params (string Name, byte[] Data)[] attachments)
        {
            var message = new MimeMessage();
            message.From.Add(new MailboxAddress("Alice Sender", "alice@example.com"));
            message.To.Add(new MailboxAddress("Bob Receiver", "bob@example.com"));
            message.Subject = subject;
            message.Date = received;
            var body = new BodyBuilder { TextBody = "Hello " + subject };
            foreach (var (name, data) in attachments)
                body.Attachments.Add(name, data);
            message.Body = body.ToMessageBody();

            var dir = Path.Combine(root, folder);
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".eml");
            message.WriteTo(file);
            return file;
        }

        /// <summary>The EntryID the stand-in gives the mail file in folder (e.g. "Mailbox/Inbox").</summary>
        public static string EntryId(string folder, string file) =>
            "00000000" + BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes(folder + "/" + Path.GetFileName(file))).Replace("-", "");

        /// <summary>A zip holding the folder entry "sub/" and the file "sub/a.txt" with the given data.</summary>
        public static byte[] ZipWithAFolder(byte[] data)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                archive.CreateEntry("sub/");
                using (var stream = archive.CreateEntry("sub/a.txt").Open())
                    stream.Write(data, 0, data.Length);
            }
            return zip.ToArray();
        }
    }
}
