// Editors of a time, the scheduler's form, the service's PDF and the asset search's grid, through the running site
// (HELPDESK_URL): a report schedule added is saved with the editors as served and keeps its time, an absence
// requested in the scheduler's form is stored, a due report schedule with PDF is made into a PDF by the service,
// and the asset search lists its rows.
extern alias service;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class EditorSchedulerTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so Database.Use runs before
        /// every test here rather than once for the class.
        /// </summary>
        public EditorSchedulerTests() { Database.Use(); }

        /// <summary>
        /// Adds a Grid report over the request table with one detail field, the request id, and an
        /// empty filter. The id comes back as the highest sys_report_id after the insert, as a
        /// string, which the PDF test passes on as the schedule's sys_report_id.
        /// </summary>
        static string NewReport(string name)
        {
            return Database.Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content) VALUES (@n, 'request', '<report type=\"Grid\" mastertable=\"request\"><detail><field1>[request].[sys_request_id]|request</field1></detail><filter/></report>'); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", name)).ToString();
        }

        [Fact]
        public void ReportScheduleKeepsItsTime()
        {
            string name = Database.Unique("Nightly"), report = Database.Unique("Request ids");
            NewReport(report);
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportScheduling.aspx");
            // Picks the report's option in the report list: \s* allows whitespace between the tag
            // and its text, and group 1 holds the digits of its value. A failed match leaves the
            // value empty.
            string option = Regex.Match(c.Html, "<option value=\"(\\d+)\">\\s*" + report).Groups[1].Value;
            // textOPH "Add" with btnUpdName creates the schedule for the chosen report, and the
            // page then carries the new schedule's id in textIDH.
            c.Post(SiteClient.Values("textName", name, "textOPH", "Add", "ddReportList", option), "btnUpdName");
            string id = c.Fields()["textIDH"];
            // Saving the dialog without any values of the test's own stores the schedule with the
            // editors as the page served them. Convert.ToString gives "" for null or DBNull, so an
            // empty time column fails the next assertion.
            c.Post(null, "dialogSchedule$imgSaveSchedule");
            Assert.NotEqual("", Convert.ToString(Database.Db("SELECT sys_schedule_time FROM schedule WHERE sys_schedule_id=@i", new SqlParameter("@i", id))));
            c.Get("ReportScheduling.aspx");
            // Takes the first btnScheduling postback after the schedule's name in the reloaded
            // page. The target sits between HTML-encoded quotes (&#39;), so [^&]* stops at the
            // closing one. If the name were absent, IndexOf gives -1 and Substring throws.
            string scheduling = Regex.Match(c.Html.Substring(c.Html.IndexOf(name)), "__doPostBack\\(&#39;([^&]*btnScheduling)&#39;").Groups[1].Value;
            c.PostBack(scheduling);
            // A daily schedule, every 1 day from 2030-01-01, whose time editor posts
            // "2030-01-01T14:30", a date and a time joined by T.
            c.Post(SiteClient.Values("dialogSchedule$grp", "radioDaily", "dialogSchedule$timeDaily", "2030-01-01T14:30", "dialogSchedule$nDaily", "1", "dialogSchedule$dateFrom", "2030-01-01"), "dialogSchedule$imgSaveSchedule");
            // Only the time of day is compared, so the stored date part may be anything: the 14:30
            // posted must read back as 14:30:00.
            Assert.Equal(new TimeSpan(14, 30, 0), Convert.ToDateTime(Database.Db("SELECT sys_schedule_time FROM schedule WHERE sys_schedule_id=@i", new SqlParameter("@i", id))).TimeOfDay);
            c.PostBack(scheduling);
            // Reopening the dialog must put the stored time back into the time editor in the same
            // date-T-time form it was posted in. The regex isolates that one input tag.
            Assert.Contains("value=\"2030-01-01T14:30\"", Regex.Match(c.Html, "<input[^>]*name=\"dialogSchedule\\$timeDaily\"[^>]*>").Value);
        }

        [Fact]
        public void AbsenceRequestedInTheSchedulersFormIsStoredAndApprovedInTheReview()
        {
            string note = Database.Unique("Dentist");
            // Before the page opens, admin gets sys_usecalendar '2' and sys_isapprover 1, because
            // the form below names Admin as both analyst and approver.
            Database.Db("UPDATE [user] SET sys_usecalendar='2', sys_isapprover=1 WHERE sys_username='admin'");
            // The Holiday reason is added only when no row with that id exists, so repeated runs
            // leave a single one.
            Database.Db("INSERT INTO userunavailreason (sys_userunavailreason_id) SELECT 'Holiday' WHERE NOT EXISTS (SELECT sys_userunavailreason_id FROM userunavailreason WHERE sys_userunavailreason_id='Holiday')");
            SiteClient c = SiteClient.Analyst();
            c.Get("UserAbsence.aspx");
            // The "insert" command opens the scheduler's form. "save" then posts its fields, with
            // start and end each given as a separate date and time.
            c.PostBack("RadScheduler1", "insert");
            c.PostBack("RadScheduler1", "save", SiteClient.Values("RadScheduler1$Form$Subject", note, "RadScheduler1$Form$StartDate", "2030-03-04", "RadScheduler1$Form$StartTime", "09:30",
                "RadScheduler1$Form$EndDate", "2030-03-04", "RadScheduler1$Form$EndTime", "11:00", "RadScheduler1$Form$ResAnalyst", "Admin", "RadScheduler1$Form$ResType", "Holiday",
                "RadScheduler1$Form$ResApprover", "Admin", "RadScheduler1$Form$ResStatus", "2"));
            Assert.Contains("<td>" + note + "</td>", c.Html);
            // Start date 2030-03-04 and start time 09:30 must be stored as the single value
            // 2030-03-04 09:30.
            Assert.Equal(new DateTime(2030, 3, 4, 9, 30, 0), Convert.ToDateTime(Database.Db("SELECT sys_userunavail_startdatetime FROM userunavail WHERE sys_userunavail_note=@n AND sys_username='admin'", new SqlParameter("@n", note))));
            // The approver's review (the page the approver's mail links) approves it.
            object id = Database.Db("SELECT sys_userunavail_id FROM userunavail WHERE sys_userunavail_note=@n", new SqlParameter("@n", note));
            c.Get("UserAbsenceReview.aspx?id=" + id);
            // cbStatus "1" is saved to sys_status_id, replacing the "2" the scheduler's form
            // posted as ResStatus.
            c.Post(SiteClient.Values("cbStatus", "1"), "imgSave");
            Assert.Equal(1, Convert.ToInt32(Database.Db("SELECT sys_status_id FROM userunavail WHERE sys_userunavail_id=@i", new SqlParameter("@i", id))));
        }

        [Fact]
        public void AbsenceTypeFilterOfOneSessionLeavesAnotherSessionsCalendarAlone()
        {
            string note = Database.Unique("Ski trip");
            Database.Db("UPDATE [user] SET sys_usecalendar='2' WHERE sys_username='admin'");
            // Adds Holiday and Sick in one statement: the derived table x holds both names, and
            // NOT IN keeps only those missing.
            Database.Db("INSERT INTO userunavailreason (sys_userunavailreason_id) SELECT r FROM (SELECT 'Holiday' AS r UNION SELECT 'Sick') x WHERE r NOT IN (SELECT sys_userunavailreason_id FROM userunavailreason)");
            Database.Db("INSERT INTO userunavail (sys_username, sys_userunavailreason_id, sys_userunavail_startdatetime, sys_userunavail_enddatetime, sys_userunavail_note, sys_status_id) VALUES ('admin', 'Holiday', GETDATE(), DATEADD(day, 1, GETDATE()), @n, 1)", new SqlParameter("@n", note));
            // Two separate analyst sessions signed in as the same user. The type filter is set in
            // a only.
            SiteClient a = SiteClient.Analyst(), b = SiteClient.Analyst();
            a.Get("UserAbsence.aspx");
            // Posts the type filter with the value of the cbType checkbox labelled Sick, so the
            // Holiday absence inserted above must not appear on a's page.
            a.Post(SiteClient.Values("cbType$c", Regex.Match(a.Html, "name=\"cbType\\$c\" value=\"(\\d+)\"[^>]*>Sick").Groups[1].Value));
            Assert.DoesNotContain(note, a.Html);
            // The other session sees only its own absences, unfiltered.
            Database.Db("UPDATE [user] SET sys_usecalendar='1' WHERE sys_username='admin'");
            // b requests the page only now, after a has filtered, so the note showing here proves
            // a's filter did not reach b.
            Assert.Contains(note, b.Get("UserAbsence.aspx"));
        }

        // The service's pass over due report schedules, in a domain that reads the service's settings file, with the
        // program folder as the service builds it (its folder and a backslash, HBThread.Worker).
        public class ReportPass : MarshalByRefObject
        {
            /// <summary>
            /// Runs inside the separate domain. It points the service's data layer at the test
            /// database, then makes one pass over due report schedules with appRoot as the program
            /// folder.
            /// </summary>
            public void Run(string conn, string appRoot)
            {
                Type hb = typeof(service::CyleLia.HBThread);
                // This DataCommon is the service assembly's own type, found through hb's assembly
                // rather than the test project's DataCommon. Its static ConnectionString is set by
                // reflection with a null target.
                hb.Assembly.GetType("DataCommon").GetProperty("ConnectionString").SetValue(null, conn);
                // ProcessRecurringReports is a non-public instance method without parameters, so
                // it is invoked on a fresh HBThread with strAppRoot set and null arguments.
                hb.GetMethod("ProcessRecurringReports", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new service::CyleLia.HBThread { strAppRoot = appRoot }, null);
            }
        }

        [Fact]
        public void DueReportScheduleWithPdfIsMadeIntoAPdfByTheService()
        {
            string name = Database.Unique("Weekly PDF");
            // The schedule's next run is one minute in the past, so it is due when the pass runs.
            // It asks for a PDF and no CSV, and its mail subject is the schedule name, which is
            // how the mail is found afterwards.
            Database.Db("INSERT INTO schedule (sys_schedule_name, sys_schedule_type, sys_report_id, sys_attach_pdf, sys_attach_csv, sys_nextruntime, sys_report_sentto, sys_reportmail_subject, sys_schedule_by, sys_schedule_time, sys_schedule_daily_every, sys_schedule_from) " +
                "VALUES (@n, 'report', @r, 'true', 'false', DATEADD(minute, -1, GETDATE()), 'admin@localhost', @n, 'daily', GETDATE(), '1', '2030-01-01')", new SqlParameter("@n", name), new SqlParameter("@r", NewReport(name)));
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The domain shares the test's base directory but reads CyleLia.exe.config as its
            // configuration file, so the service code sees its own settings.
            var domain = AppDomain.CreateDomain("CyleLia reports", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = Path.Combine(dir, "CyleLia.exe.config") });
            // ReportPass derives from MarshalByRefObject, so CreateInstanceAndUnwrap returns a
            // proxy and Run executes in the new domain. The finally unloads that domain whether or
            // not Run throws.
            try
            {
                ((ReportPass)domain.CreateInstanceAndUnwrap(typeof(ReportPass).Assembly.FullName, typeof(ReportPass).FullName))
                    .Run(DataCommon.ConnectionString, Path.Combine(Database.Root, "CyleLia", "bin", "Debug", "net48") + "/\\");
            }
            finally { AppDomain.Unload(domain); }
            // The attachment is found by joining its row to the mail through the mail subject,
            // which is the schedule name.
            string pdf = (string)Database.Db("SELECT a.sys_mail_attach_filename FROM mailoutattachment a JOIN mail m ON m.sys_mail_id=a.sys_mail_id WHERE m.sys_mail_subject=@n", new SqlParameter("@n", name));
            // The mail is deleted before the assertions, so a failing assertion still leaves no
            // test mail behind.
            Database.Db("DELETE FROM mail WHERE sys_mail_subject=@n", new SqlParameter("@n", name));
            Assert.EndsWith(".pdf", pdf);
            // The stored file is read from disk, and its first four bytes must be the PDF header
            // "%PDF".
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf), 0, 4));
        }

        [Fact]
        public void AssetSearchListsTheAssetsOnceItsProfileExists()
        {
            string asset = Database.Unique("PC").Replace(' ', '-');
            // The 'asset' result-set profile is inserted only when none exists, with one Name
            // column showing _NAME. An existing profile is kept as it is.
            Database.Db("INSERT INTO resultsetprofile (sys_resultsetprofile_id, sys_resultsetprofile_xml) SELECT 'asset', @x WHERE NOT EXISTS (SELECT sys_resultsetprofile_id FROM resultsetprofile WHERE sys_resultsetprofile_id='asset')",
                new SqlParameter("@x", "<asset pagecolor=\"#F8F8F8\"><resultset top=\"40\" left=\"8\" width=\"900\" height=\"400\" maxrows=\"20\"><field1 heading=\"Name\" width=\"200\" align=\"left\" headingalign=\"left\" font-family=\"Verdana\" font-size=\"12\" color=\"#000000\">_NAME</field1></resultset></asset>"));
            // The asset row goes in through AssetDA.ConnectionString, not through the connection
            // Database.Db uses, with _PARENT_ASSETID 0.
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO ASSETS (_NAME, _PARENT_ASSETID) VALUES (@n, 0)", new SqlParameter("@n", asset));
            SiteClient c = SiteClient.Analyst();
            c.Get("AWAssetSrch.aspx");
            // Searches by asset name only (checkBoxAssetNames on) for the new name. Each listed
            // asset is a link whose text is its name.
            c.Post(SiteClient.Values("textKey", asset, "checkBoxAssetNames", "on"), "imgSearch");
            Assert.Contains(">" + asset + "</a>", c.Html);
            // The second search posts no values of its own, so it runs from the fields the result
            // page carries, and the asset must still be listed.
            c.Post(null, "imgSearch");
            Assert.Contains(">" + asset + "</a>", c.Html);
        }
    }
}
