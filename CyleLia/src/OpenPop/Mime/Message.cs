// Part of the POP3/MIME library whose other pieces stand in this folder: a parsed mail message
// (headers, body versions, attachments). Parsing is handed to MimeKit.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    public class Message
    {
        private readonly MimeMessage mime;

        public byte[] RawMessage { get; private set; }
        public MessageHeader Headers { get; private set; }

        public Message(byte[] rawMessageContent)
        {
            RawMessage = rawMessageContent;
            mime = MimeMessage.Load(new MemoryStream(rawMessageContent));
            Headers = new MessageHeader(mime);
        }

        public MessagePart FindFirstPlainTextVersion()
        {
            return FindFirstMessagePartWithMediaType("text/plain");
        }

        public MessagePart FindFirstHtmlVersion()
        {
            return FindFirstMessagePartWithMediaType("text/html");
        }

        public MessagePart FindFirstMessagePartWithMediaType(string mediaType)
        {
            MimePart part = mime.BodyParts.OfType<MimePart>().FirstOrDefault(p => !p.IsAttachment && p.ContentType.MimeType.ToLowerInvariant() == mediaType);
            return part == null ? null : new MessagePart(part);
        }

        /// <summary>Every leaf part that is not a text body: attachments and inline images.</summary>
        public List<MessagePart> FindAllAttachments()
        {
            return mime.BodyParts.OfType<MimePart>().Where(p => p.IsAttachment || !(p is TextPart)).Select(p => new MessagePart(p)).ToList();
        }
    }
}
