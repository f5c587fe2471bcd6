// The mail stand-ins (stubs/CDO, stubs/ActiveUp.Net) driven through the service's own mail code
// (CyleLia.HBThread) against the Debian mail servers on 127.0.0.1 (stubs/mailserver-setup.sh: exim4 on 25,
// dovecot on 110/143/993, mailbox helpdesk/helpdesk) and the SQL Server stand-in the service keeps its
// queue and incoming mail in.
extern alias service;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

public class MailTests : IDisposable
{
    const string Box = "helpdesk@localhost", User = "helpdesk", Pass = "helpdesk";
    static readonly string Conn = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQL_PORT") ?? "14330") + ";Initial Catalog=helpdesk;uid=sa;pwd=" + (Environment.GetEnvironmentVariable("DB_PASSWORD") ?? "HelpDesk#1");

    // The service's code runs in an application domain of its own that reads the service's own
    // settings file (CyleLia.exe.config, copied beside the tests), as it does under mono-service.
    static readonly Lazy<Service> Svc = new Lazy<Service>(() =>
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        var d = AppDomain.CreateDomain("CyleLia", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = Path.Combine(dir, "CyleLia.exe.config") });
        var s = (Service)d.CreateInstanceAndUnwrap(typeof(Service).Assembly.FullName, typeof(Service).FullName);
        s.Start(Conn);
        return s;
    });

    // The worker thread's set-up of a pass: connection string (SysDA.LoadConnStr builds it from
    // web/Data/ConfigXML/config.xml; the same values), program folder and the settings table (LoadSetting).
    public class Service : MarshalByRefObject
    {
        service::CyleLia.HBThread svc;
        public void Start(string conn)
        {
            typeof(service::CyleLia.HBThread).Assembly.GetType("DataCommon").GetProperty("ConnectionString").SetValue(null, conn);
            svc = new service::CyleLia.HBThread { strAppRoot = AppDomain.CurrentDomain.BaseDirectory + "\\" };
            Call("LoadSetting");
        }

        public object Call(string name, params object[] args)
        {
            foreach (var m in svc.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                {
                    var p = m.GetParameters();
                    bool fits = true;
                    for (int i = 0; i < p.Length && fits; i++) fits = args[i] == null || p[i].ParameterType.IsInstanceOfType(args[i]);
                    if (fits) return m.Invoke(svc, args);
                }
            throw new MissingMethodException(name);
        }
    }

    internal static object Call(string name, params object[] args) { return Svc.Value.Call(name, args); }

    // Each test's mail gets its own subject; its rows are removed afterwards, so the service run by
    // ServiceTests does not meet them.
    readonly List<string> subjects = new List<string>();
    string Subject(string kind) { string s = kind + " " + Guid.NewGuid().ToString("N"); subjects.Add(s); return s; }

    public void Dispose()
    {
        foreach (string s in subjects)
        {
            Scalar("DELETE FROM [mailin] WHERE sys_mail_subject=@p0", s);
            Scalar("DELETE FROM [mail] WHERE sys_mail_subject=@p0", s);
        }
    }

    static object Scalar(string sql, params object[] values)
    {
        using (var c = new SqlConnection(Conn))
        using (var cmd = new SqlCommand(sql, c))
        {
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
            c.Open();
            return cmd.ExecuteScalar();
        }
    }

    // A mail queued as the web application queues it: a row of [mail].
    static string Queue(string to, string subject, string body)
    {
        return Convert.ToString(Scalar("INSERT INTO [mail](sys_mail_to, sys_mail_subject, sys_mail_body, sys_mail_tried, sys_mail_creationtime, sys_mail_siteid, sys_mail_signatureuser, sys_reqclass) VALUES(@p0, @p1, @p2, 0, GETDATE(), '', '', ''); SELECT SCOPE_IDENTITY()", to, subject, body));
    }

    static int InCount(string subject) { return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [mailin] WHERE sys_mail_subject=@p0", subject)); }

    // Delivery by exim is asynchronous: poll the mailbox through the given reader until the mail is in [mailin].
    static bool Until(Func<bool> f)
    {
        for (int i = 0; i < 40; i++) { if (f()) return true; Thread.Sleep(500); }
        return false;
    }

    [Fact]
    public void CdoSendIsDeliveredAndReadBackByThePop3Reader()
    {
        string subject = Subject("CDO send");
        string id = Queue(Box, subject, "<p>Printer on floor 2 is jammed</p>");
        Assert.True((bool)Call("SendMail", id, "desk@localhost", Box, subject, "<p>Printer on floor 2 is jammed</p>"));
        Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [mail] WHERE sys_mail_id=@p0", id)));
        Assert.True(Until(() => { Call("ReceiveEmail", "127.0.0.1", 110, User, Pass, false, "", ""); return InCount(subject) == 1; }));
        Assert.Contains("Printer on floor 2", Convert.ToString(Scalar("SELECT sys_mail_body FROM [mailin] WHERE sys_mail_subject=@p0", subject)));
    }

    [Fact]
    public void CdoSendThatFailsStaysQueuedWithTheError()
    {
        string subject = Subject("CDO failed");
        string id = Queue("ann@@example..com", subject, "x");
        Assert.False((bool)Call("SendMail", id, "desk@localhost", "ann@@example..com", subject, "x"));
        Assert.NotEqual("", Convert.ToString(Scalar("SELECT sys_mail_status FROM [mail] WHERE sys_mail_id=@p0", id)));
    }

    [Fact]
    public void CdoDropFolderMailBecomesIncomingMail()
    {
        string dir = Path.Combine(Path.GetTempPath(), "drop" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string subject = Subject("Drop");
        File.WriteAllText(Path.Combine(dir, "m1.eml"), "From: Ann User <ann@example.com>\r\nTo: " + Box + "\r\nSubject: " + subject +
            "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@example.com>\r\nDate: " + DateTime.UtcNow.ToString("r") +
            "\r\nContent-Type: text/plain\r\n\r\nMy monitor is dark.\r\n");
        Assert.True((bool)Call("ReceiveEmail", dir, "", ""));
        Assert.Equal(1, InCount(subject));
        Assert.Equal("ann@example.com", Convert.ToString(Scalar("SELECT sys_mail_fromemail FROM [mailin] WHERE sys_mail_subject=@p0", subject)));
        Assert.Empty(Directory.GetFiles(dir));
    }

    // The service's IMAP reader over TLS, IMAPS on 993 (ServiceTests reads a plain IMAP mailbox).
    [Fact]
    public void ActiveUpImapReaderStoresMailSentThroughSmtp()
    {
        string subject = Subject("IMAP");
        string id = Queue(Box, subject, "<b>VPN drops every hour</b>");
        Assert.True((bool)Call("SendMail", id, "desk@localhost", "Desk", Box, subject, "<b>VPN drops every hour</b>", "127.0.0.1", 25, false, "", "", "", ""));
        Assert.True(Until(() => (bool)Call("ReceiveEmailIMAPold", "127.0.0.1", 993, User, Pass, true, "INBOX", "", "") && InCount(subject) == 1));
        Assert.Contains("VPN drops", Convert.ToString(Scalar("SELECT sys_mail_body FROM [mailin] WHERE sys_mail_subject=@p0", subject)));
    }
}
