// Stands in for the EAGetMail library (receiving mail over POP3/IMAP). The work is handed to MailKit/MimeKit.
// ExchangeEWS/ExchangeWebDAV have no counterpart here: they are read over IMAP from the same host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;

namespace EAGetMail
{
    public enum ServerProtocol { Pop3, Imap4, ExchangeWebDAV, ExchangeEWS }
    public enum ServerAuthType { AuthLogin, AuthCRAM5, AuthNTLM, AuthXOAUTH2 }
    [Flags] public enum GetMailInfosOptionType { All = 0, NewOnly = 1, ReadOnly = 2, Header = 4 }

    public class MailServer
    {
        public MailServer(string server, string user, string password, ServerProtocol protocol)
        { Server = server; User = user; Password = password; Protocol = protocol; }
        public string Server { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public ServerProtocol Protocol { get; set; }
        public ServerAuthType AuthType { get; set; }
        public bool SSLConnection { get; set; }
        /// <summary>0 picks the protocol's usual port.</summary>
        public int Port { get; set; }
    }

    public class GetMailInfosParamType { public GetMailInfosOptionType GetMailInfosOptions { get; set; } }

    public class MailInfo
    {
        public int Index { get; internal set; }
        public long Size { get; internal set; }
        public string UIDL { get; internal set; }
        public bool Read { get; internal set; }
        internal UniqueId Uid;
    }

    public class MailAddress
    {
        public MailAddress(string name, string address) { Name = name ?? ""; Address = address ?? ""; }
        public string Name { get; }
        public string Address { get; }
        public string ToRcptToString() { return Address; }
        public override string ToString() { return (Name + " <" + Address + ">").TrimStart(); }
        internal static MailAddress From(InternetAddressList l)
        {
            var m = l.Mailboxes.FirstOrDefault();
            return m == null ? null : new MailAddress(m.Name, m.Address);
        }
    }

    public class Attachment
    {
        readonly MimeEntity entity;
        internal Attachment(MimeEntity e)
        {
            entity = e;
            ContentID = e.ContentId ?? "";
            Name = (e as MimePart)?.FileName ?? (e.ContentId != null ? e.ContentId : (e is MessagePart ? "message.eml" : "attachment"));
            ContentType = e.ContentType.MimeType;
        }
        public string Name { get; }
        public string ContentID { get; }
        public string ContentType { get; }
        public byte[] Content
        {
            get
            {
                using (var ms = new MemoryStream())
                {
                    if (entity is MessagePart mp) mp.Message.WriteTo(ms);
                    else ((MimePart)entity).Content.DecodeTo(ms);
                    return ms.ToArray();
                }
            }
        }
        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName)) throw new IOException("File already exists: " + fileName);
            File.WriteAllBytes(fileName, Content);
        }
    }

    public class Mail
    {
        internal Mail(MimeMessage m, DateTimeOffset? received)
        {
            Message = m;
            Subject = m.Subject ?? "";
            From = MailAddress.From(m.From) ?? MailAddress.From(m.Sender != null ? new InternetAddressList(new[] { m.Sender }) : new InternetAddressList()) ?? new MailAddress("", "");
            ReplyTo = MailAddress.From(m.ReplyTo);
            To = m.To.Mailboxes.Select(a => new MailAddress(a.Name, a.Address)).ToArray();
            Cc = m.Cc.Mailboxes.Select(a => new MailAddress(a.Name, a.Address)).ToArray();
            SentDate = m.Date.LocalDateTime;
            ReceivedDate = (received ?? m.Date).LocalDateTime;
            TextBody = m.TextBody ?? "";
            HtmlBody = m.HtmlBody ?? "";
            var bodies = new HashSet<MimeEntity>(m.BodyParts.OfType<TextPart>().Where(t => !t.IsAttachment && (t.IsHtml || t.IsPlain)));
            Attachments = m.BodyParts.Where(p => p.IsAttachment || !bodies.Contains(p)).Select(p => new Attachment(p)).ToArray();
        }
        public MimeMessage Message { get; }
        public string Subject { get; }
        public MailAddress From { get; }
        public MailAddress ReplyTo { get; }
        public MailAddress[] To { get; }
        public MailAddress[] Cc { get; }
        public DateTime SentDate { get; }
        public DateTime ReceivedDate { get; }
        public string TextBody { get; }
        public string HtmlBody { get; }
        public Attachment[] Attachments { get; }
    }

    public class MailClient
    {
        Pop3Client pop;
        ImapClient imap;
        bool deleted;

        public MailClient(string licenseCode) { LicenseCode = licenseCode; }
        public string LicenseCode { get; }
        public GetMailInfosParamType GetMailInfosParam { get; } = new GetMailInfosParamType();
        public bool Connected { get { return (pop != null && pop.IsConnected) || (imap != null && imap.IsConnected); } }

        public void Connect(MailServer server)
        {
            bool isPop = server.Protocol == ServerProtocol.Pop3;
            int port = server.Port != 0 ? server.Port : isPop ? (server.SSLConnection ? 995 : 110) : (server.SSLConnection ? 993 : 143);
            var opt = server.SSLConnection ? SecureSocketOptions.Auto : SecureSocketOptions.StartTlsWhenAvailable;
            MailService c = isPop ? (MailService)(pop = new Pop3Client()) : (imap = new ImapClient());
            c.ServerCertificateValidationCallback = (s, cert, chain, err) => true;
            c.Connect(server.Server, port, opt);
            // Only AuthXOAUTH2 changes how this stub logs in: AuthLogin, AuthCRAM5 and AuthNTLM
            // all leave the choice of mechanism to MailKit, whereas EAGetMail uses the mechanism
            // the AuthType property names.
            if (server.AuthType == ServerAuthType.AuthXOAUTH2) c.Authenticate(new SaslMechanismOAuth2(server.User, server.Password));
            else c.Authenticate(server.User, server.Password ?? "");
            if (imap != null)
                imap.Inbox.Open((GetMailInfosParam.GetMailInfosOptions & GetMailInfosOptionType.ReadOnly) != 0 ? FolderAccess.ReadOnly : FolderAccess.ReadWrite);
        }

        public MailInfo[] GetMailInfos()
        {
            var list = new List<MailInfo>();
            if (pop != null)
            {
                int n = pop.Count;
                var sizes = n > 0 ? pop.GetMessageSizes() : new List<int>();
                var uids = n > 0 && (pop.Capabilities & Pop3Capabilities.UIDL) != 0 ? pop.GetMessageUids() : null;
                for (int i = 0; i < n; i++)
                    list.Add(new MailInfo { Index = i + 1, Size = sizes[i], UIDL = uids != null ? uids[i] : (i + 1).ToString() });
            }
            else
            {
                var inbox = imap.Inbox;
                if (inbox.Count > 0)
                    foreach (var s in inbox.Fetch(0, -1, MessageSummaryItems.UniqueId | MessageSummaryItems.Size | MessageSummaryItems.Flags))
                    {
                        bool read = s.Flags.HasValue && s.Flags.Value.HasFlag(MessageFlags.Seen);
                        if ((GetMailInfosParam.GetMailInfosOptions & GetMailInfosOptionType.NewOnly) != 0 && read) continue;
                        list.Add(new MailInfo { Index = s.Index + 1, Size = s.Size ?? 0, UIDL = s.UniqueId.Id.ToString(), Uid = s.UniqueId, Read = read });
                    }
            }
            return list.ToArray();
        }

        public Mail GetMail(MailInfo info)
        {
            if (pop != null) return new Mail(pop.GetMessage(info.Index - 1), null);
            var summary = imap.Inbox.Fetch(new[] { info.Uid }, MessageSummaryItems.InternalDate).FirstOrDefault();
            return new Mail(imap.Inbox.GetMessage(info.Uid), summary?.InternalDate);
        }

        public void Delete(MailInfo info)
        {
            if (pop != null) pop.DeleteMessage(info.Index - 1);
            else
            {
                if (imap.Inbox.Access != FolderAccess.ReadWrite) imap.Inbox.Open(FolderAccess.ReadWrite);
                imap.Inbox.AddFlags(info.Uid, MessageFlags.Deleted, true);
                deleted = true;
            }
        }

        public void Quit()
        {
            if (pop != null) { if (pop.IsConnected) pop.Disconnect(true); pop.Dispose(); pop = null; }
            if (imap != null)
            {
                if (imap.IsConnected) { if (deleted) imap.Inbox.Expunge(); imap.Disconnect(true); }
                imap.Dispose(); imap = null;
            }
            deleted = false;
        }

        public void Close() { Quit(); }
    }
}
