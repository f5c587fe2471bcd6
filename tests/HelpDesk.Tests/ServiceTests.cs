// The mail and escalation service (part 051) run as it is run, by mono-service, against the SQL
// Server stand-in and Debian's mail servers on 127.0.0.1 (stubs/mailserver-setup.sh: the service's mailbox
// helpdesk/helpdesk, the seeded end user's mailbox enduser/enduser). It runs alone, after the other tests,
// because the service works on every queued and incoming mail of the shared database and mailbox.
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using MailKit.Net.Pop3;
using MailKit.Security;
using Xunit;

[CollectionDefinition("Service", DisableParallelization = true)]
public class ServiceCollection { }

[Collection("Service")]
public class ServiceTests
{
    static readonly string Root = FindRoot();
    static readonly string ExeDir = Path.Combine(Root, "CyleLia", "bin", "Debug", "net48");
    static readonly string Conn = ConnStr();

    // The mail settings rows the service reads on each pass (HBThread.LoadSetting / ReceiveEmail / SendOutEmail).
    static readonly string[,] Settings =
    {
        { "inemailmethod", "pop3" }, { "inemailpopserver", "127.0.0.1" }, { "inemailpopport", "110" },
        { "inemailpopusr", "helpdesk" }, { "inemailpoppwd", "helpdesk" }, { "inemailpopssl", "false" },
        { "inemailimportrequests", "true" }, { "inemailimportcomments", "true" },
        { "inemailimapserver", "127.0.0.1" }, { "inemailimapport", "143" }, { "inemailimapusr", "helpdesk" },
        { "inemailimappwd", "helpdesk" }, { "inemailimapssl", "false" }, { "inemailimapmailbox", "INBOX" },
        { "outemailmethod", "smtp" }, { "outemailsmtpserver", "127.0.0.1" }, { "outemailsmtpport", "25" },
        { "outemailssl", "false" }, { "outemailaddr", "helpdesk@localhost" }, { "outemaildispname", "Help Desk" },
        { "outemailsmtpuser", "" }, { "outemailsmtppass", "" },
    };

    [Fact]
    public void Mail_to_the_mailbox_becomes_a_request_and_a_queued_notification_is_delivered()
    {
        string id = Guid.NewGuid().ToString("N");
        string subject = "Printer jams on floor two " + id, notice = "Your printer ticket " + id;
        // The end user writes to the help desk ...
        using (var smtp = new System.Net.Mail.SmtpClient("127.0.0.1", 25))
            smtp.Send(new System.Net.Mail.MailMessage("enduser@localhost", "helpdesk@localhost", subject, "It jams on every page."));
        // ... and a notification to the end user waits in the queue.
        Queue(notice);
        try
        {
            WithService(() =>
            {
                bool request = false, delivered = false;
                for (DateTime end = DateTime.Now.AddSeconds(90); DateTime.Now < end && !(request && delivered); Thread.Sleep(2000))
                {
                    request = request || Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [request] WHERE sys_problemsummary=@p0 AND sys_eusername='enduser'", subject)) == 1;
                    delivered = delivered || TakeFromMailbox("enduser", "enduser", notice);
                }
                Assert.True(request, "no request from the mail");
                Assert.True(delivered, "the notification did not reach enduser@localhost");
                Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [mail] WHERE sys_mail_subject=@p0", notice)));
                Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [mailin] WHERE sys_mail_subject=@p0", subject)));
            });
        }
        finally
        {
            Scalar("DELETE FROM [mail] WHERE sys_mail_subject=@p0", notice);
        }
    }

    // An interval of "1.5" seconds passes the worker's numeric check but not int.Parse. The worker still sends the
    // queued mail, and after that pass it runs further ones (the next after its 15-second wait).
    [Fact]
    public void An_interval_that_is_not_whole_seconds_still_leaves_the_worker_sending_mail()
    {
        string id = Guid.NewGuid().ToString("N");
        string first = "First notice " + id, second = "Second notice " + id;
        object interval = Scalar("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='bgprocessinterval'");
        try
        {
            Save("bgprocessinterval", "1.5");
            Queue(first);
            WithService(() =>
            {
                Assert.True(Delivered(first), "the first pass sent nothing");
                // Queued after the first pass sent its mail, so only a later pass can send it.
                Queue(second);
                Assert.True(Delivered(second), "the worker ran no further pass");
            });
        }
        finally
        {
            Save("bgprocessinterval", interval);
            Scalar("DELETE FROM [mail] WHERE sys_mail_subject IN (@p0, @p1)", first, second);
        }
    }

    // A comment mail on a problem whose subject holds a keyword with a new status is taken in once. The
    // keyword's status is a request status, so it is not applied to the problem.
    [Fact]
    public void A_comment_mail_on_a_problem_whose_subject_holds_a_status_keyword_is_taken_in()
    {
        string id = Guid.NewGuid().ToString("N"), keyword = "kw" + id;
        string problem = Convert.ToString(Scalar("INSERT INTO [problem](sys_problem_summary, sys_problem_status, sys_eusername, sys_siteid) VALUES(@p0, 1, 'enduser', 'Main'); SELECT SCOPE_IDENTITY()", "Problem " + id));
        string subject = "Problem " + problem + " " + keyword;
        Scalar("INSERT INTO emailkeywords(sys_keyword, sys_requesttype_id, sys_requestclass_id, sys_casesensitive, sys_request_status) VALUES(@p0, '', '', 0, '2')", keyword);
        using (var smtp = new System.Net.Mail.SmtpClient("127.0.0.1", 25))
            smtp.Send(new System.Net.Mail.MailMessage("enduser@localhost", "helpdesk@localhost", subject, "It is down again."));
        try
        {
            WithService(() =>
            {
                Assert.True(Eventually(() => Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [comments] WHERE sys_problem_id=@p0", problem)) > 0
                    && Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [mailin] WHERE sys_mail_subject=@p0", subject)) == 0), "the comment mail was not taken in");
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [comments] WHERE sys_problem_id=@p0", problem)));
            });
        }
        finally
        {
            Scalar("DELETE FROM emailkeywords WHERE sys_keyword=@p0", keyword);
        }
    }

    // The attachment of a mail is saved and reaches the request even when Data/MailIn already has a folder
    // named by the new mail's id (left from an earlier mail of that id).
    [Fact]
    public void An_attachment_reaches_the_request_when_the_mails_folder_is_there_already()
    {
        string subject = "Printer log attached " + Guid.NewGuid().ToString("N"), request = "";
        string folder = Path.Combine(Root, "web", "Data", "MailIn", (Convert.ToInt32(Scalar("SELECT ISNULL(IDENT_CURRENT('mailin'), 0)")) + 1).ToString());
        Directory.CreateDirectory(folder);
        var mail = new System.Net.Mail.MailMessage("enduser@localhost", "helpdesk@localhost", subject, "See the log.");
        mail.Attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("paper jam")), "printer.log"));
        using (var smtp = new System.Net.Mail.SmtpClient("127.0.0.1", 25))
            smtp.Send(mail);
        try
        {
            WithService(() =>
            {
                Assert.True(Eventually(() => (request = Convert.ToString(Scalar("SELECT sys_request_id FROM [request] WHERE sys_problemsummary=@p0", subject))) != ""), "no request from the mail");
                Assert.True(Eventually(() => File.Exists(Path.Combine(Root, "web", "Data", "RequestAttach", request, "printer.log"))), "the attachment did not reach the request");
            });
        }
        finally
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            if (request != "") Directory.Delete(Path.Combine(Root, "web", "Data", "RequestAttach", request), true);
        }
    }

    // With the IMAP in-mail method on a plain (non-SSL) mailbox, whose server greets with "* OK", mail becomes
    // a request.
    [Fact]
    public void Mail_to_a_plain_IMAP_mailbox_becomes_a_request()
    {
        string subject = "Screen flickers " + Guid.NewGuid().ToString("N");
        using (var smtp = new System.Net.Mail.SmtpClient("127.0.0.1", 25))
            smtp.Send(new System.Net.Mail.MailMessage("enduser@localhost", "helpdesk@localhost", subject, "Since this morning."));
        try
        {
            WithService(() => Assert.True(Eventually(() => Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [request] WHERE sys_problemsummary=@p0", subject)) == 1), "no request from the mail"), "imap");
        }
        finally
        {
            TakeFromMailbox("helpdesk", "helpdesk", subject);
        }
    }

    // An inline image whose file name holds a space: the link that replaces its cid: in the request's description
    // names the file that the image was saved as, over POP3 and over IMAP.
    [Theory]
    [InlineData("pop3")]
    [InlineData("imap")]
    public void An_inline_image_whose_name_has_a_space_is_linked_to_its_saved_file(string method)
    {
        string subject = "Error on screen " + Guid.NewGuid().ToString("N"), desc = "", link = "";
        string mailFolder = Path.Combine(Root, "web", "Data", "MailIn", (Convert.ToInt32(Scalar("SELECT ISNULL(IDENT_CURRENT('mailin'), 0)")) + 1).ToString());
        var body = new MimeKit.BodyBuilder { HtmlBody = "<p>See <img src=\"cid:shot1\"></p>" };
        body.LinkedResources.Add("screen shot.png", new byte[] { 137, 80, 78, 71 }, new MimeKit.ContentType("image", "png")).ContentId = "shot1";
        var mail = new MimeKit.MimeMessage(new[] { MimeKit.MailboxAddress.Parse("enduser@localhost") }, new[] { MimeKit.MailboxAddress.Parse("helpdesk@localhost") }, subject, body.ToMessageBody());
        using (var smtp = new MailKit.Net.Smtp.SmtpClient())
        {
            smtp.Connect("127.0.0.1", 25, SecureSocketOptions.None);
            smtp.Send(mail);
            smtp.Disconnect(true);
        }
        try
        {
            WithService(() =>
            {
                Assert.True(Eventually(() => (desc = Convert.ToString(Scalar("SELECT sys_problemdesc FROM [request] WHERE sys_problemsummary=@p0", subject))) != ""), "no request from the mail");
                link = System.Text.RegularExpressions.Regex.Match(desc, "/MailInlineImage/([^\"]+)\"").Groups[1].Value;
                Assert.True(link != "" && File.Exists(Path.Combine(Root, "web", "Data", "MailInlineImage", link)), "no saved file at the image's link: " + desc);
            }, method);
        }
        finally
        {
            TakeFromMailbox("helpdesk", "helpdesk", subject);
            string request = Convert.ToString(Scalar("SELECT sys_request_id FROM [request] WHERE sys_problemsummary=@p0", subject));
            foreach (string folder in new[] { mailFolder, request == "" ? "" : Path.Combine(Root, "web", "Data", "RequestAttach", request), link == "" ? "" : Path.GetDirectoryName(Path.Combine(Root, "web", "Data", "MailInlineImage", link)) })
                if (folder != "" && Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }

    // Sets the mail settings (with the given in-mail method), starts the service as mono-service runs it, runs
    // the checks, then stops the service and puts the settings back.
    static void WithService(Action checks, string method = "pop3")
    {
        object[] old = new object[Settings.GetLength(0)];
        int pid = 0, saved = 0;
        string pidFile = Path.Combine(Path.GetTempPath(), "cylelia-test-" + Guid.NewGuid().ToString("N") + ".pid");
        try
        {
            for (; saved < old.Length; saved++)
            {
                old[saved] = Scalar("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name=@p0", Settings[saved, 0]);
                Save(Settings[saved, 0], Settings[saved, 0] == "inemailmethod" ? method : Settings[saved, 1]);
            }
            var psi = new ProcessStartInfo("mono-service", "-d:\"" + ExeDir + "\" -l:\"" + pidFile + "\" CyleLia.exe") { WorkingDirectory = ExeDir, UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi)) p.WaitForExit(30000);
            for (int i = 0; i < 50 && pid == 0; i++) { Thread.Sleep(200); if (File.Exists(pidFile)) int.TryParse(File.ReadAllText(pidFile).Trim(), out pid); }
            Assert.NotEqual(0, pid);
            checks();
        }
        finally
        {
            if (pid != 0) Stop(pid);
            File.Delete(pidFile);
            for (int i = 0; i < saved; i++)
                Save(Settings[i, 0], old[i]);
        }
    }

    // Queues a notification to the end user, as LayUtilDA.InsMail queues it.
    static void Queue(string subject)
    {
        Scalar("INSERT INTO mail(sys_mail_to, sys_mail_subject, sys_mail_body, sys_mail_tried, sys_mail_status, sys_mail_creationtime, sys_mail_siteid,sys_mail_signatureuser,sys_reqclass) " +
            "VALUES(@p0, @p1, @p2,0,'Pending',GETDATE(), @p3,@p4,@p5)", "enduser@localhost", subject, "<p>We are on it.</p>", "", "", "");
    }

    static bool Eventually(Func<bool> done)
    {
        for (DateTime end = DateTime.Now.AddSeconds(90); DateTime.Now < end; Thread.Sleep(2000))
            if (done()) return true;
        return false;
    }

    static bool Delivered(string subject)
    {
        return Eventually(() => TakeFromMailbox("enduser", "enduser", subject));
    }

    // Reads the mailbox over POP3 and deletes the message with the given subject, if it is there.
    static bool TakeFromMailbox(string user, string pass, string subject)
    {
        using (var pop = new Pop3Client())
        {
            pop.Connect("127.0.0.1", 110, SecureSocketOptions.None);
            pop.Authenticate(user, pass);
            bool found = false;
            for (int i = 0; i < pop.Count; i++)
                if (pop.GetMessage(i).Subject == subject) { pop.DeleteMessage(i); found = true; }
            pop.Disconnect(true);
            return found;
        }
    }

    static void Stop(int pid)
    {
        using (var kill = Process.Start(new ProcessStartInfo("kill", pid.ToString()) { UseShellExecute = false })) kill.WaitForExit();
        try { using (var p = Process.GetProcessById(pid)) if (!p.WaitForExit(15000)) p.Kill(); }
        catch (ArgumentException) { }
    }

    // Writes a settings row; null (no row before) removes it.
    static void Save(string name, object value)
    {
        Scalar("DELETE FROM [setting] WHERE sys_setting_name=@p0", name);
        if (value != null)
            Scalar("INSERT INTO [setting](sys_setting_name, sys_setting_value) VALUES(@p0, @p1)", name, value);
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

    // The connection string as the service builds it (SysDA.LoadConnStr) from its data folder's config.xml.
    static string ConnStr()
    {
        var config = new XmlDocument();
        config.Load(Path.Combine(Root, "web", "Data", "ConfigXML", "config.xml"));
        Func<string, string> v = n => config.DocumentElement[n].InnerText;
        return "Data Source=" + v("appodbc") + ";Initial Catalog=" + v("appdb") + ";uid=" + v("appdbuid") + ";pwd=" + v("appdbpwd");
    }

    static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "HelpDesk.sln")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
