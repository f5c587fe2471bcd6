// Stands in for CDO for Windows 2000 (the cdosys COM library) and the two ADODB field types its
// configuration uses. Messages are built with MimeKit. Send hands the message to the SMTP server named
// in the configuration (default the local one, 127.0.0.1:25) through MailKit; in pickup mode with a
// pickup directory set, the .eml file is written there instead. DropDirectory reads the *.eml files
// of a drop folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace ADODB
{
    public class Field
    {
        internal Field(string name) { Name = name; }
        public string Name { get; }
        public object Value { get; set; }
    }

    public class Fields
    {
        readonly Dictionary<string, Field> items = new Dictionary<string, Field>(StringComparer.OrdinalIgnoreCase);
        public Field this[object index]
        {
            get
            {
                string key = index.ToString();
                if (!items.TryGetValue(key, out var f)) items[key] = f = new Field(key);
                return f;
            }
        }
        public int Count { get { return items.Count; } }
        /// <summary>
        /// Does nothing in this stub, because values set through the indexer apply at once. In CDO,
        /// changed configuration fields take effect only after Update is called.
        /// </summary>
        public void Update() { }
        internal string Get(string name, string def)
        {
            return items.TryGetValue(name, out var f) && f.Value != null && f.Value.ToString() != "" ? f.Value.ToString() : def;
        }
    }
}

namespace CDO
{
    public enum cdoSendUsing { cdoSendUsingPickup = 1, cdoSendUsingPort = 2 }

    /// <summary>The configuration interface the callers declare (CDO.IConfiguration).</summary>
    public interface IConfiguration
    {
        ADODB.Fields Fields { get; }
    }

    public class Configuration : IConfiguration
    {
        public ADODB.Fields Fields { get; } = new ADODB.Fields();
    }

    public interface IBodyPart
    {
        string FileName { get; }
        void SaveToFile(string fileName);
    }

    public interface IBodyParts : IEnumerable
    {
        int Count { get; }
        IBodyPart this[int index] { get; }
    }

    public interface IMessage
    {
        string Subject { get; set; }
        string From { get; set; }
        string To { get; set; }
        string HTMLBody { get; set; }
        string TextBody { get; set; }
        IBodyParts Attachments { get; }
        ADODB.Fields Fields { get; }
        Configuration Configuration { get; }
        IBodyPart AddAttachment(string url, string userName, string password);
        void Send();
    }

    class BodyPart : IBodyPart
    {
        internal MimeEntity Entity;
        public string FileName
        {
            get { return (Entity as MimePart)?.FileName ?? (Entity is MessagePart ? "message.eml" : "attachment"); }
        }
        public void SaveToFile(string fileName)
        {
            using (var fs = File.Create(fileName))
            {
                if (Entity is MessagePart mp) mp.Message.WriteTo(fs);
                else ((MimePart)Entity).Content.DecodeTo(fs);
            }
        }
    }

    class BodyParts : List<IBodyPart>, IBodyParts
    {
        public new IBodyPart this[int index] { get { return base[index - 1]; } }
    }

    public class Message : IMessage
    {
        readonly BodyParts attachments = new BodyParts();
        readonly ADODB.Fields fields = new ADODB.Fields();

        public Message() { }

        internal Message(MimeMessage m)
        {
            Subject = m.Subject ?? "";
            From = m.From.ToString();
            To = m.To.ToString();
            HTMLBody = m.HtmlBody ?? "";
            TextBody = m.TextBody ?? "";
            foreach (var p in m.Attachments) attachments.Add(new BodyPart { Entity = p });
            foreach (var h in m.Headers)
                if (fields.Get("urn:schemas:mailheader:" + h.Field, null) == null) fields["urn:schemas:mailheader:" + h.Field].Value = h.Value.Trim();
            fields["urn:schemas:httpmail:from"].Value = From;
            fields["urn:schemas:httpmail:to"].Value = To;
            fields["urn:schemas:httpmail:subject"].Value = Subject;
            fields["urn:schemas:httpmail:date"].Value = m.Date.LocalDateTime;
            // The arrival time is the date of the newest Received header, else the Date header.
            DateTime received = m.Date.LocalDateTime;
            string rcv = m.Headers[HeaderId.Received];
            if (rcv != null && rcv.LastIndexOf(';') >= 0 && MimeKit.Utils.DateUtils.TryParse(rcv.Substring(rcv.LastIndexOf(';') + 1), out var d))
                received = d.LocalDateTime;
            fields["urn:schemas:httpmail:datereceived"].Value = received;
        }

        public string Subject { get; set; } = "";
        public string From { get; set; } = "";
        public string To { get; set; } = "";
        public string CC { get; set; } = "";
        public string HTMLBody { get; set; } = "";
        public string TextBody { get; set; } = "";
        public IBodyParts Attachments { get { return attachments; } }
        public ADODB.Fields Fields { get { return fields; } }
        public Configuration Configuration { get; } = new Configuration();

        public IBodyPart AddAttachment(string url, string userName, string password)
        {
            var part = new MimePart(MimeTypes.GetMimeType(url))
            {
                Content = new MimeContent(new MemoryStream(File.ReadAllBytes(url))),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = Path.GetFileName(url)
            };
            var bp = new BodyPart { Entity = part };
            attachments.Add(bp);
            return bp;
        }

        MimeMessage ToMime()
        {
            var m = new MimeMessage();
            m.From.AddRange(InternetAddressList.Parse(From.Replace(';', ',')));
            if (To.Trim() != "") m.To.AddRange(InternetAddressList.Parse(To.Replace(';', ',')));
            if (CC.Trim() != "") m.Cc.AddRange(InternetAddressList.Parse(CC.Replace(';', ',')));
            m.Subject = Subject ?? "";
            var b = new BodyBuilder { HtmlBody = string.IsNullOrEmpty(HTMLBody) ? null : HTMLBody, TextBody = string.IsNullOrEmpty(TextBody) ? null : TextBody };
            foreach (BodyPart a in attachments) b.Attachments.Add(a.Entity);
            m.Body = b.ToMessageBody();
            return m;
        }

        public void Send()
        {
            const string cfg = "http://schemas.microsoft.com/cdo/configuration/";
            var f = Configuration.Fields;
            var msg = ToMime();
            string pickup = f.Get(cfg + "smtpserverpickupdirectory", "");
            if (f.Get(cfg + "sendusing", "2") == "1" || f.Get(cfg + "sendusing", "") == "cdoSendUsingPickup")
            {
                if (pickup != "")
                {
                    Directory.CreateDirectory(pickup);
                    msg.WriteTo(Path.Combine(pickup, Guid.NewGuid().ToString("N") + ".eml"));
                    return;
                }
            }
            using (var c = new MailKit.Net.Smtp.SmtpClient())
            {
                c.ServerCertificateValidationCallback = (s, cert, chain, err) => true;
                int timeout = int.Parse(f.Get(cfg + "smtpconnectiontimeout", "30"));
                c.Timeout = timeout * 1000;
                bool ssl = f.Get(cfg + "smtpusessl", "false").ToLower() == "true";
                c.Connect(f.Get(cfg + "smtpserver", "127.0.0.1"), int.Parse(f.Get(cfg + "smtpserverport", "25")),
                    ssl ? MailKit.Security.SecureSocketOptions.Auto : MailKit.Security.SecureSocketOptions.StartTlsWhenAvailable);
                string user = f.Get(cfg + "sendusername", "");
                if (user != "") c.Authenticate(user, f.Get(cfg + "sendpassword", ""));
                c.Send(msg);
                c.Disconnect(true);
            }
        }
    }

    /// <summary>The creatable class of the message (new MessageClass()).</summary>
    public class MessageClass : Message { }

    public interface IMessages
    {
        int Count { get; }
        IMessage this[int index] { get; }
        FileNames FileName { get; }
        void Delete(int index);
    }

    /// <summary>The indexed FileName property of IMessages: the file a message was read from.</summary>
    public class FileNames
    {
        internal readonly Dictionary<IMessage, string> Map = new Dictionary<IMessage, string>();
        public string this[IMessage message] { get { return Map[message]; } }
    }

    class Messages : IMessages
    {
        readonly List<string> files;
        readonly Dictionary<int, IMessage> loaded = new Dictionary<int, IMessage>();
        public Messages(List<string> files) { this.files = files; }
        public int Count { get { return files.Count; } }
        public FileNames FileName { get; } = new FileNames();
        public IMessage this[int index]
        {
            get
            {
                if (!loaded.TryGetValue(index, out var m))
                {
                    m = new Message(MimeMessage.Load(files[index - 1]));
                    loaded[index] = m;
                    FileName.Map[m] = files[index - 1];
                }
                return m;
            }
        }
        // Removes the file; message numbers of the others stay as they were.
        public void Delete(int index) { File.Delete(files[index - 1]); }
    }

    public interface DropDirectory
    {
        IMessages GetMessages(string dirName);
    }

    public class DropDirectoryClass : DropDirectory
    {
        public IMessages GetMessages(string dirName)
        {
            var files = Directory.Exists(dirName) ? Directory.GetFiles(dirName, "*.eml").OrderBy(x => x).ToList() : new List<string>();
            return new Messages(files);
        }
    }
}
