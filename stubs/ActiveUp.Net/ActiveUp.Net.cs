// Stands in for the ActiveUp.Net mail library (ActiveUp.Net.Mail / ActiveUp.Net.Imap4 /
// ActiveUp.Net.Security): its IMAP4 client. The work is handed to MailKit/MimeKit; the server's
// own reply lines are returned where the library returns them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Text;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MailKit.Security;
using MimeKit;

namespace ActiveUp.Net.Security
{
    public class SslHandShake
    {
        public SslHandShake(string serverHostName, SslProtocols protocol) { ServerHostName = serverHostName; SslProtocol = protocol; }
        public string ServerHostName { get; }
        public SslProtocols SslProtocol { get; }
    }
}

namespace ActiveUp.Net.Imap4
{
    /// <summary>Keeps the lines the server sent, which the client methods return.</summary>
    internal class ReplyLogger : IProtocolLogger
    {
        readonly StringBuilder pending = new StringBuilder();
        public readonly List<string> Lines = new List<string>();
        public string LastLine = "";
        public IAuthenticationSecretDetector AuthenticationSecretDetector { get; set; }
        public void LogConnect(Uri uri) { pending.Clear(); Lines.Clear(); }
        public void LogClient(byte[] buffer, int offset, int count) { }
        public void LogServer(byte[] buffer, int offset, int count)
        {
            pending.Append(Encoding.UTF8.GetString(buffer, offset, count));
            string s = pending.ToString();
            int nl = s.LastIndexOf('\n');
            if (nl < 0) return;
            var lines = s.Substring(0, nl).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l != "").ToArray();
            Lines.AddRange(lines);
            if (lines.Length > 0) LastLine = lines[lines.Length - 1];
            pending.Remove(0, nl + 1);
        }
        public void Dispose() { }
    }
}

namespace ActiveUp.Net.Mail
{
    using ActiveUp.Net.Imap4;
    using ActiveUp.Net.Security;

    public class Address
    {
        public Address(string email, string name) { Email = email ?? ""; Name = name ?? ""; }
        public string Email { get; }
        public string Name { get; }
        public override string ToString() { return Name == "" ? Email : "\"" + Name + "\" <" + Email + ">"; }
    }

    public class MimeBody { public string Text { get; internal set; } = ""; }

    public class MimePart
    {
        readonly MimeEntity entity;
        internal MimePart(MimeEntity e) { entity = e; }
        public string ContentId { get { return entity.ContentId == null ? "" : "<" + entity.ContentId + ">"; } }
        public string Filename { get { return (entity as MimeKit.MimePart)?.FileName ?? (entity is MessagePart ? "message.eml" : ""); } }
        public string ContentType { get { return entity.ContentType.MimeType; } }
        public string StoreToFile(string destinationPath)
        {
            using (var fs = File.Create(destinationPath))
            {
                if (entity is MessagePart mp) mp.Message.WriteTo(fs);
                else ((MimeKit.MimePart)entity).Content.DecodeTo(fs);
            }
            return destinationPath;
        }
    }

    public class MimePartCollection : List<MimePart> { }
    public class AttachmentCollection : MimePartCollection { }
    public class EmbeddedObjectCollection : MimePartCollection { }

    public class Message
    {
        internal Message(MimeMessage m, int id)
        {
            Id = id;
            Subject = m.Subject ?? "";
            MessageId = m.MessageId ?? "";
            var f = m.From.Mailboxes.FirstOrDefault();
            From = new Address(f?.Address, f?.Name);
            var r = m.ReplyTo.Mailboxes.FirstOrDefault();
            if (r != null) ReplyTo = new Address(r.Address, r.Name);
            Date = m.Date.LocalDateTime;
            BodyHtml.Text = m.HtmlBody ?? "";
            BodyText.Text = m.TextBody ?? "";
            string rcv = m.Headers[HeaderId.Received];
            if (rcv != null && rcv.LastIndexOf(';') >= 0)
                receivedDate = MimeKit.Utils.DateUtils.TryParse(rcv.Substring(rcv.LastIndexOf(';') + 1), out var d) ? d.LocalDateTime : (DateTime?)null;
            foreach (var p in m.BodyParts)
            {
                if (p is TextPart t && !p.IsAttachment && (t.IsHtml ? t.Text == m.HtmlBody : t.IsPlain && t.Text == m.TextBody)) continue;
                var cd = p.ContentDisposition;
                if (cd == null) UnknownDispositionMimeParts.Add(new MimePart(p));
                else if (cd.IsAttachment) Attachments.Add(new MimePart(p));
                else EmbeddedObjects.Add(new MimePart(p));
            }
        }
        DateTime? receivedDate;
        public int Id { get; }
        public string Subject { get; }
        public string MessageId { get; }
        public Address From { get; }
        public Address ReplyTo { get; }
        public DateTime Date { get; }
        /// <summary>The date of the newest Received header; throws when there is none.</summary>
        public DateTime ReceivedDate { get { if (receivedDate == null) throw new FormatException("Unreadable Received date."); return receivedDate.Value; } }
        public bool IsHtml { get { return BodyHtml.Text != ""; } }
        public MimeBody BodyHtml { get; } = new MimeBody();
        public MimeBody BodyText { get; } = new MimeBody();
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
        public EmbeddedObjectCollection EmbeddedObjects { get; } = new EmbeddedObjectCollection();
        public MimePartCollection UnknownDispositionMimeParts { get; } = new MimePartCollection();
    }

    public class MessageCollection : List<Message> { }

    public class Fetch
    {
        readonly IMailFolder folder;
        internal Fetch(IMailFolder f) { folder = f; }
        /// <summary>Fetches the whole message with the given sequence number (1-based).</summary>
        public Message MessageObject(int messageOrdinal) { return new Message(folder.GetMessage(messageOrdinal - 1), messageOrdinal); }
    }

    public class Mailbox
    {
        readonly IMailFolder folder;
        internal Mailbox(IMailFolder f) { folder = f; Fetch = new Fetch(f); }
        public string Name { get { return folder.FullName; } }
        public int MessageCount { get { return folder.Count; } }
        public Fetch Fetch { get; }

        /// <summary>
        /// Only these five keywords are accepted in this stub, and any other query throws
        /// NotSupportedException. ActiveUp.Net instead sends the query text to the server as an
        /// IMAP SEARCH command.
        /// </summary>
        static SearchQuery Query(string query)
        {
            switch (query.Trim().ToUpperInvariant())
            {
                case "ALL": return SearchQuery.All;
                case "SEEN": return SearchQuery.Seen;
                case "UNSEEN": return SearchQuery.NotSeen;
                case "DELETED": return SearchQuery.Deleted;
                case "UNDELETED": return SearchQuery.NotDeleted;
                default: throw new NotSupportedException("Search query not supported: " + query);
            }
        }

        /// <summary>Sequence numbers (1-based) of the messages matching the query, as IMAP SEARCH gives them.</summary>
        public int[] Search(string query)
        {
            var uids = folder.Search(Query(query));
            if (uids.Count == 0) return new int[0];
            return folder.Fetch(uids, MessageSummaryItems.UniqueId).Select(s => s.Index + 1).OrderBy(i => i).ToArray();
        }

        public MessageCollection SearchParse(string query)
        {
            var c = new MessageCollection();
            foreach (int n in Search(query)) c.Add(Fetch.MessageObject(n));
            return c;
        }

        public void DeleteMessage(int messageOrdinal, bool expunge)
        {
            folder.AddFlags(messageOrdinal - 1, MessageFlags.Deleted, true);
            if (expunge) folder.Expunge();
        }
    }

    public class Imap4Client
    {
        ImapClient client;
        readonly ReplyLogger log = new ReplyLogger();

        public bool IsConnected { get { return client != null && client.IsConnected; } }

        string Open(string host, int port, SecureSocketOptions opt, SslProtocols protocols)
        {
            if (client != null) client.Dispose();
            client = new ImapClient(log) { ServerCertificateValidationCallback = (s, c, ch, e) => true };
            if (protocols != SslProtocols.None) client.SslProtocols = protocols;
            client.Connect(host, port, opt);
            return log.LastLine;
        }

        /// <summary>Returns the server greeting.</summary>
        public string Connect(string host, int port) { return Open(host, port, SecureSocketOptions.None, SslProtocols.None); }
        public string ConnectSsl(string host, int port) { return Open(host, port, SecureSocketOptions.SslOnConnect, SslProtocols.None); }
        public string ConnectSsl(string host, int port, SslHandShake sslHandShake)
        { return Open(host, port, SecureSocketOptions.SslOnConnect, sslHandShake != null ? sslHandShake.SslProtocol : SslProtocols.None); }

        /// <summary>Returns the server's reply to the login.</summary>
        public string Login(string username, string password)
        {
            int start = log.Lines.Count;
            client.Authenticate(username, password);
            // The tagged completion of the login command, before any command the client sends after it.
            return log.Lines.Skip(start).FirstOrDefault(l => !l.StartsWith("*") && !l.StartsWith("+")) ?? log.LastLine;
        }

        public Mailbox SelectMailbox(string mailboxName)
        {
            var f = string.IsNullOrEmpty(mailboxName) || mailboxName.Equals("INBOX", StringComparison.OrdinalIgnoreCase) ? client.Inbox : client.GetFolder(mailboxName);
            f.Open(FolderAccess.ReadWrite);
            return new Mailbox(f);
        }

        public string Disconnect()
        {
            client.Disconnect(true);
            string r = log.LastLine;
            client.Dispose();
            client = null;
            return r;
        }
    }
}
