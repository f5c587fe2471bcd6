// Stands in for the Independentsoft WebDAV .NET library for Exchange 2000/2003 (Independentsoft.Webdav.*).
// No Exchange server can be had, so every call that would reach the server throws WebdavException with a
// clear message, which the callers' existing catch blocks report. Objects that are only built locally work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Independentsoft.Webdav
{
    public class WebdavException : Exception
    {
        public WebdavException(string message) : base(message) { }
    }

    public class Response { public string HRef { get; set; } }

}

// Namespaces the callers import; nothing in them is called.
namespace Independentsoft.Webdav.Common { internal class Placeholder { } }
namespace Independentsoft.Webdav.Exchange.Entity { internal class Placeholder { } }
namespace Independentsoft.Webdav.Exchange.Message { internal class Placeholder { } }
namespace Independentsoft.Webdav.Exchange.Access { internal class Placeholder { } }
namespace Independentsoft.Webdav.Exchange.Method { internal class Placeholder { } }
namespace Independentsoft.Webdav.Exchange.Rule { internal class Placeholder { } }
namespace Independentsoft.Webdav.Exchange.FreeBusyInformation { internal class Placeholder { } }
namespace Independentsoft.Webdav.Exchange.Acl { internal class Placeholder { } }

namespace Independentsoft.Webdav.Exchange.Enum
{
    public enum TimeZoneID { GMT }
}

namespace Independentsoft.Webdav.Exchange.Properties
{
    public static class ItemProperty
    {
        public static readonly PropertyName ContentClass = new PropertyName("contentclass", "DAV:");
    }
}

namespace Independentsoft.Webdav.Exchange.Sql
{
    public enum Operator { Eq, IsEqualTo, Equal }
    public class Select { public Select(PropertyName[] properties) { Properties = properties; } public PropertyName[] Properties { get; } }
    public class From { public From(string folderUrl) { FolderUrl = folderUrl; } public string FolderUrl { get; } }
    public class Condition
    {
        public Condition(PropertyName property, Operator op, string value) { Property = property; Operator = op; Value = value; }
        public PropertyName Property { get; }
        public Operator Operator { get; }
        public string Value { get; }
    }
    public class Where : List<Condition> { }
    public class SqlQuery
    {
        public SqlQuery(Select select, From from, Where where) { Select = select; From = from; Where = where; }
        public Select Select { get; }
        public From From { get; }
        public Where Where { get; }
    }
}

namespace Independentsoft.Webdav.Exchange.ContentClass
{
    public class Item
    {
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string HtmlBody { get; set; } = "";
    }

    public class Message : Item
    {
        readonly List<string> attachments = new List<string>();
        public string To { get; set; } = "";
        public string FromEmail { get; set; }
        public string FromName { get; set; }
        public string ReplyTo { get; set; }
        public string MessageID { get; set; } = "";
        public DateTime Date { get; set; }
        public IList<string> AttachmentFiles { get { return attachments; } }
        public void AddAttachment(string filePath)
        {
            if (!File.Exists(filePath)) throw new FileNotFoundException("Attachment not found.", filePath);
            attachments.Add(filePath);
        }
    }

    public class Appointment : Item
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Independentsoft.Webdav.Exchange.Enum.TimeZoneID TimeZoneID { get; set; }
        public bool IsRecurring { get; set; }
    }
}

namespace Independentsoft.Webdav.Exchange
{
    using Independentsoft.Webdav.Exchange.ContentClass;

    /// <summary>The multi-status answer of the server (what CreateItem and Search return).</summary>
    public class MultiStatus { public Response[] Response { get; set; } = new Response[0]; }

    public class PropertyName
    {
        public PropertyName(string name, string nameSpace) { Name = name; Namespace = nameSpace; }
        public string Name { get; }
        public string Namespace { get; }
    }

    public static class ContentClassType
    {
        public const string Message = "urn:content-classes:message";
        public const string Appointment = "urn:content-classes:appointment";
    }

    public class WebdavSession
    {
        public WebdavSession(ICredentials credentials) { Credentials = credentials; }
        public ICredentials Credentials { get; }
        public string UserMailbox { get; set; }
    }

    public class Mailbox
    {
        internal Mailbox(string url) { Url = url.TrimEnd('/'); }
        public string Url { get; }
        public string Inbox { get { return Url + "/Inbox"; } }
        public string Calendar { get { return Url + "/Calendar"; } }
        public string MailSubmission { get { return Url + "/##DavMailSubmissionURI##"; } }
    }

    public class Attachment
    {
        public string Address { get; set; }
        public string FileName { get; set; }
        public string ContentID { get; set; }
    }

    public class SearchResultRecord { public string Address { get; set; } }
    public class Record : SearchResultRecord { }

    public class SearchResult : MultiStatus
    {
        public SearchResult() { }
        public SearchResult(MultiStatus multiStatus, PropertyName[] properties)
        {
            Response = multiStatus.Response;
            var list = new List<Record>();
            foreach (var r in multiStatus.Response) list.Add(new Record { Address = r.HRef });
            Record = list.ToArray();
        }
        public Record[] Record { get; private set; } = new Record[0];
    }

    public class Resource
    {
        public Resource(WebdavSession session) { Session = session; }
        public WebdavSession Session { get; }
        public Mailbox Mailbox { get { return new Mailbox(Session.UserMailbox ?? ""); } }

        Exception Unreachable()
        {
            return new WebdavException("The Exchange WebDAV server at '" + Session.UserMailbox + "' cannot be reached: Exchange WebDAV is not available in this installation.");
        }

        /// <summary>
        /// These methods ignore their item, message, query and url arguments and throw before doing
        /// anything else, unlike the Independentsoft library, where the same calls send WebDAV
        /// requests to the Exchange server and return what it answers.
        /// </summary>
        public MultiStatus CreateItem(Item item) { throw Unreachable(); }
        public void SaveItem(Item item) { throw Unreachable(); }
        public void SendMessage(Independentsoft.Webdav.Exchange.ContentClass.Message message) { throw Unreachable(); }
        public void SetProperty(string url, string name, string nameSpace, string value) { throw Unreachable(); }
        public void Move(string sourceUrl, string destinationUrl) { throw Unreachable(); }
        public void Delete(string url) { throw Unreachable(); }
        public SearchResult Search(Independentsoft.Webdav.Exchange.Sql.SqlQuery query) { throw Unreachable(); }
        public Independentsoft.Webdav.Exchange.ContentClass.Message GetMessage(string url) { throw Unreachable(); }
        public Appointment GetAppointment(string url) { throw Unreachable(); }
        public Attachment[] GetAttachment(string url) { throw Unreachable(); }
        public Stream GetInputStream(string url) { throw Unreachable(); }
    }
}
