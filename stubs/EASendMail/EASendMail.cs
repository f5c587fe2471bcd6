// Stands in for the EASendMail library (sending mail over SMTP). The work is handed to MailKit/MimeKit.
// ExchangeEWS/ExchangeWebDav have no counterpart here: they are sent as SMTP submission to the same host.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit.Security;
using MimeKit;

namespace EASendMail
{
    public enum ServerProtocol { SMTP, ExchangeEWS, ExchangeWebDav }
    public enum SmtpAuthType { AuthAuto, AuthLogin, AuthPlain, AuthCramMd5, AuthNtlm, XOAUTH2 }
    public enum SmtpConnectType { ConnectNormal, ConnectSSLAuto, ConnectSTARTTLS, ConnectDirectSSL, ConnectTryTLS }

    public class SmtpServer
    {
        public SmtpServer(string server) { Server = server; }
        public SmtpServer(string server, int port) { Server = server; Port = port; }
        public string Server { get; set; }
        public int Port { get; set; } = 25;
        public string User { get; set; } = "";
        public string Password { get; set; } = "";
        public ServerProtocol Protocol { get; set; }
        public SmtpAuthType AuthType { get; set; }
        public SmtpConnectType ConnectType { get; set; } = SmtpConnectType.ConnectTryTLS;
    }

    public class MailAddress
    {
        public MailAddress(string address)
        {
            var m = MailboxAddress.Parse(address);
            Name = m.Name ?? ""; Address = m.Address;
        }
        public MailAddress(string name, string address) { Name = name ?? ""; Address = address; }
        public string Name { get; set; }
        public string Address { get; set; }
        public static implicit operator MailAddress(string s) { return new MailAddress(s); }
        public override string ToString() { return Name == "" ? Address : "\"" + Name + "\" <" + Address + ">"; }
        internal MailboxAddress ToMime() { return new MailboxAddress(Name, Address); }
    }

    public class AddressCollection : List<MailAddress>
    {
        public static implicit operator AddressCollection(string s)
        {
            var c = new AddressCollection();
            foreach (var a in InternetAddressList.Parse(s.Replace(';', ',')).Mailboxes) c.Add(new MailAddress(a.Name, a.Address));
            return c;
        }
        public override string ToString() { return string.Join(", ", this); }
    }

    public class SmtpMail
    {
        readonly List<MimePart> attachments = new List<MimePart>();
        public SmtpMail(string licenseCode) { LicenseCode = licenseCode; }
        public string LicenseCode { get; }
        public MailAddress From { get; set; }
        public MailAddress ReplyTo { get; set; }
        public AddressCollection To { get; set; } = new AddressCollection();
        public AddressCollection Cc { get; set; } = new AddressCollection();
        public AddressCollection Bcc { get; set; } = new AddressCollection();
        public string Subject { get; set; } = "";
        public string HtmlBody { get; set; } = "";
        public string TextBody { get; set; } = "";

        public void AddAttachment(string fileName)
        {
            var part = new MimePart(MimeTypes.GetMimeType(fileName))
            {
                Content = new MimeContent(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(fileName))),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = System.IO.Path.GetFileName(fileName),
                ContentId = MimeKit.Utils.MimeUtils.GenerateMessageId()
            };
            attachments.Add(part);
        }

        internal MimeMessage ToMime()
        {
            var m = new MimeMessage();
            if (From != null) m.From.Add(From.ToMime());
            if (ReplyTo != null) m.ReplyTo.Add(ReplyTo.ToMime());
            m.To.AddRange(To.Select(a => a.ToMime()));
            m.Cc.AddRange(Cc.Select(a => a.ToMime()));
            m.Bcc.AddRange(Bcc.Select(a => a.ToMime()));
            m.Subject = Subject ?? "";
            var b = new BodyBuilder { HtmlBody = string.IsNullOrEmpty(HtmlBody) ? null : HtmlBody, TextBody = string.IsNullOrEmpty(TextBody) ? null : TextBody };
            foreach (var a in attachments) b.Attachments.Add(a);
            m.Body = b.ToMessageBody();
            return m;
        }
    }

    public class SmtpServerException : Exception
    {
        public SmtpServerException(string message, int errorCode, Exception inner) : base(message, inner) { ErrorCode = errorCode; }
        public int ErrorCode { get; }
    }

    public class SmtpClient
    {
        /// <summary>Seconds, as EASendMail counts it; 0 or less keeps MailKit's default.</summary>
        public int Timeout { get; set; }

        public void SendMail(SmtpServer server, SmtpMail mail)
        {
            var msg = mail.ToMime();
            using (var c = new MailKit.Net.Smtp.SmtpClient())
            {
                if (Timeout > 0) c.Timeout = (int)Math.Min(int.MaxValue, Timeout * 1000L);
                c.ServerCertificateValidationCallback = (s, cert, chain, err) => true;
                int port = server.Port;
                var opt = SecureSocketOptions.StartTlsWhenAvailable;
                switch (server.ConnectType)
                {
                    case SmtpConnectType.ConnectNormal: opt = SecureSocketOptions.None; break;
                    case SmtpConnectType.ConnectSSLAuto: opt = SecureSocketOptions.Auto; break;
                    case SmtpConnectType.ConnectSTARTTLS: opt = SecureSocketOptions.StartTls; break;
                    case SmtpConnectType.ConnectDirectSSL: opt = SecureSocketOptions.SslOnConnect; break;
                }
                // Exchange protocols are submitted over SMTP on the submission port of the same host.
                if (server.Protocol != ServerProtocol.SMTP && port == 25) port = 587;
                try
                {
                    c.Connect(server.Server, port, opt);
                    if (!string.IsNullOrEmpty(server.User))
                    {
                        // Only XOAUTH2 changes the login here: AuthAuto, AuthLogin, AuthPlain,
                        // AuthCramMd5 and AuthNtlm all leave the choice of mechanism to MailKit,
                        // whereas EASendMail uses the one that AuthType names.
                        if (server.AuthType == SmtpAuthType.XOAUTH2) c.Authenticate(new SaslMechanismOAuth2(server.User, server.Password));
                        else c.Authenticate(server.User, server.Password ?? "");
                    }
                    c.Send(msg);
                    c.Disconnect(true);
                }
                catch (MailKit.Net.Smtp.SmtpCommandException ex) { throw new SmtpServerException(ex.Message, (int)ex.StatusCode, ex); }
                catch (MailKit.Net.Smtp.SmtpProtocolException ex) { throw new SmtpServerException(ex.Message, 0, ex); }
                catch (AuthenticationException ex) { throw new SmtpServerException(ex.Message, 535, ex); }
            }
        }
    }
}
