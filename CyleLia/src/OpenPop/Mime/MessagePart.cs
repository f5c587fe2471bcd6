// Part of the POP3/MIME library whose other pieces stand in this folder: one leaf part of a
// message (body text or attachment), backed by a MimeKit part.
using System.IO;
using MimeKit;

namespace OpenPop.Mime
{
    public class MessagePart
    {
        private readonly MimePart part;

        internal MessagePart(MimePart part)
        {
            this.part = part;
        }

        public string ContentId
        {
            get { return part.ContentId; }
        }

        public string FileName
        {
            get { return string.IsNullOrEmpty(part.FileName) ? "(no name)" : part.FileName; }
        }

        public string GetBodyAsText()
        {
            TextPart text = part as TextPart;
            if (text != null)
                return text.Text;
            using (StreamReader reader = new StreamReader(new MemoryStream(GetBody())))
                return reader.ReadToEnd();
        }

        public byte[] GetBody()
        {
            MemoryStream ms = new MemoryStream();
            if (part.Content != null)
                part.Content.DecodeTo(ms);
            return ms.ToArray();
        }

        public void Save(FileInfo file)
        {
            using (FileStream fs = file.Open(FileMode.Create, FileAccess.Write))
            {
                byte[] body = GetBody();
                fs.Write(body, 0, body.Length);
            }
        }
    }
}
