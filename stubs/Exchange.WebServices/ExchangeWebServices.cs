// Stands in for the Microsoft Exchange Web Services Managed API (Microsoft.Exchange.WebServices.Data).
// No Exchange server can be had, so every call that would reach the server throws
// ServiceRequestException with a clear message, which the callers' existing catch blocks report.
using System;
using System.Net;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion { Exchange2007_SP1, Exchange2010, Exchange2010_SP1, Exchange2010_SP2, Exchange2013, Exchange2013_SP1 }
    public enum ConnectingIdType { PrincipalName, SID, SmtpAddress }
    public enum SendInvitationsMode { SendToNone, SendOnlyToAll, SendToAllAndSaveCopy }
    public enum ConflictResolutionMode { NeverOverwrite, AutoResolve, AlwaysOverwrite }
    public enum DeleteMode { HardDelete, SoftDelete, MoveToDeletedItems }

    public class ServiceRequestException : Exception
    {
        public ServiceRequestException(string message) : base(message) { }
    }

    public delegate bool AutodiscoverRedirectionUrlValidationCallback(string redirectionUrl);

    public class AutodiscoverLocalException : Exception
    {
        public AutodiscoverLocalException(string message) : base(message) { }
    }

    public class WebCredentials
    {
        public WebCredentials(string username, string password) { Credentials = new NetworkCredential(username, password); }
        public WebCredentials(NetworkCredential credentials) { Credentials = credentials; }
        public static implicit operator WebCredentials(NetworkCredential credentials) { return new WebCredentials(credentials); }
        public ICredentials Credentials { get; }
    }

    public class ImpersonatedUserId
    {
        public ImpersonatedUserId(ConnectingIdType idType, string id) { IdType = idType; Id = id; }
        public ConnectingIdType IdType { get; }
        public string Id { get; }
    }

    public class ExchangeService
    {
        public ExchangeService() : this(ExchangeVersion.Exchange2013_SP1) { }
        public ExchangeService(ExchangeVersion requestedServerVersion) { RequestedServerVersion = requestedServerVersion; }
        public ExchangeVersion RequestedServerVersion { get; }
        /// <summary>
        /// Credentials and ImpersonatedUserId are only stored in this stub and are never sent,
        /// while the managed API sends them with every request.
        /// </summary>
        public WebCredentials Credentials { get; set; }
        public Uri Url { get; set; }
        public ImpersonatedUserId ImpersonatedUserId { get; set; }

        /// <summary>Autodiscover asks the directory for the Exchange endpoint; none is reachable here.</summary>
        public void AutodiscoverUrl(string emailAddress, AutodiscoverRedirectionUrlValidationCallback validateRedirectionUrlCallback)
        {
            throw new AutodiscoverLocalException("The Autodiscover service couldn't be located.");
        }

        internal Exception Unreachable()
        {
            return new ServiceRequestException("The request failed. The Exchange Web Services endpoint '" + Url + "' cannot be reached: Exchange is not available in this installation.");
        }
    }

    public class ItemId
    {
        public ItemId(string uniqueId) { UniqueId = uniqueId; }
        public string UniqueId { get; }
        public override string ToString() { return UniqueId; }
    }

    public class MessageBody
    {
        public MessageBody(string text) { Text = text; }
        public string Text { get; }
        public static implicit operator MessageBody(string text) { return new MessageBody(text); }
        public override string ToString() { return Text; }
    }

    public class Appointment
    {
        readonly ExchangeService service;
        public Appointment(ExchangeService service) { this.service = service; }
        public ItemId Id { get; private set; }
        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeZoneInfo StartTimeZone { get; set; }

        public static Appointment Bind(ExchangeService service, ItemId id) { throw service.Unreachable(); }
        public void Save(SendInvitationsMode sendInvitationsMode) { throw service.Unreachable(); }
        public void Update(ConflictResolutionMode conflictResolutionMode) { throw service.Unreachable(); }
        public void Delete(DeleteMode deleteMode) { throw service.Unreachable(); }
    }
}
