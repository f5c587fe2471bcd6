// Part of the POP3/MIME library whose other pieces stand in this folder: the headers of a
// message that HBThread reads (subject, id, date, From, Reply-To).
using System;
using System.Linq;
using MimeKit;

namespace OpenPop.Mime.Header
{
    public class MessageHeader
    {
        public string Subject { get; private set; }
        public string MessageId { get; private set; }
        /// <summary>Date header in UTC; DateTime.MinValue when the header is missing.</summary>
        public DateTime DateSent { get; private set; }
        public RfcMailAddress From { get; private set; }
        /// <summary>Null when the message has no Reply-To header.</summary>
        public RfcMailAddress ReplyTo { get; private set; }

        internal MessageHeader(MimeMessage mime)
        {
            Subject = mime.Subject ?? "";
            MessageId = mime.MessageId ?? "";
            DateSent = mime.Headers.Contains(HeaderId.Date) ? mime.Date.UtcDateTime : DateTime.MinValue;
            From = RfcMailAddress.From(mime.From.Mailboxes.FirstOrDefault()) ?? new RfcMailAddress("", "");
            ReplyTo = RfcMailAddress.From(mime.ReplyTo.Mailboxes.FirstOrDefault());
        }
    }

    public class RfcMailAddress
    {
        public string Address { get; private set; }
        public string DisplayName { get; private set; }

        public RfcMailAddress(string address, string displayName)
        {
            Address = address;
            DisplayName = displayName;
        }

        internal static RfcMailAddress From(MailboxAddress box)
        {
            return box == null ? null : new RfcMailAddress(box.Address, box.Name ?? "");
        }
    }
}
