// The working-hours duration of a request as the analyst's request page (ReqInfo.aspx) shows it: only
// the site's working hours count, and overlapping suspensions are merged before they are taken off.
using System;
using System.Data.SqlClient;
using System.Globalization;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class DurationTests
    {
        static DurationTests() { Database.Use(); }

        private static void Suspend(string id, DateTime begin, object end)
        {
            Db("INSERT INTO suspend (sys_request_id, sys_suspend_begin, sys_suspend_end) VALUES (@id, @b, @e)",
                new SqlParameter("@id", int.Parse(id)), new SqlParameter("@b", begin), new SqlParameter("@e", end));
        }

        [Fact]
        public void DurationCountsWorkingHoursAndMergesOverlappingSuspensions()
        {
            // A Tuesday at least a week ago, 16:00; the global hours are 09:00-17:00 on weekdays.
            DateTime tue = DateTime.Today.AddDays(-7 - ((int)DateTime.Today.DayOfWeek + 5) % 7);
            string id = Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_notes, sys_assignedto, sys_siteid) VALUES ((SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2), @d, 'Duration', 'duration', 'admin', 'Main'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@d", tue.AddHours(16))).ToString();
            DateTime wed = tue.AddDays(1);
            Suspend(id, wed.AddHours(9.5), wed.AddHours(10));
            Suspend(id, wed.AddHours(9.75), wed.AddHours(10.5));
            Suspend(id, wed.AddHours(12), DBNull.Value);

            // The analyst's own layout of the request's class, the Default form with the duration field on it.
            string xml = Db("SELECT CAST(sys_requestclass_xmluserform AS NVARCHAR(MAX)) FROM requestclass WHERE sys_requestclass_id='(Default)'").ToString();
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', 'Duration', @x)",
                new SqlParameter("@x", xml.Replace("</request>", "<sys_field90 font-family=\"Verdana\" font-size=\"11\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"56\" top=\"500\" htmleditor=\"false\" htmleditorheight=\"\" htmleditorwidth=\"\" fieldreadonly=\"false\" closereq=\"false\" IgnoreBRNew=\"false\" IgnoreBRUpd=\"false\">sys_request_hdmins</sys_field90></request>")));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?sys_request_id=" + id);
                double mins = double.Parse(c.Fields()["textsys_field90"], CultureInfo.InvariantCulture);
                // Tuesday 16:00-17:00, Wednesday 09:00-09:30 and 10:30-12:00; the page counts whole
                // minutes of the span, so the seconds of the current minute come off.
                Assert.InRange(mins, 179, 180);
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='Duration'");
            }
        }
    }
}
