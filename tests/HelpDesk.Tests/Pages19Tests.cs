// The pages of parts 032-037 through the running site (./run.sh test starts it): each opens from the
// address its link uses, posts its form and the result is read back from the page or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class Pages19Tests
    {
        public Pages19Tests() { Database.Use(); }

        /// <summary>Runs SQL with the values as @p0, @p1, ... and returns the first column of the first row.</summary>
        private static object Sql(string sql, params object[] values)
        {
            var ps = new List<SqlParameter>();
            for (int i = 0; i < values.Length; i++) ps.Add(new SqlParameter("@p" + i, values[i]));
            return Database.Scalar(DataCommon.ConnectionString, sql, ps.ToArray());
        }

        private static int Count(string sql, params object[] values) { return Convert.ToInt32(Sql(sql, values)); }

        /// <summary>A new problem's id.</summary>
        private static string NewProblem(string summary)
        {
            Sql("INSERT INTO problem (sys_problem_summary) VALUES (@p0)", summary);
            return Sql("SELECT MAX(sys_problem_id) FROM problem").ToString();
        }

        /// <summary>The value a drop-down posts for the option showing the text.</summary>
        private static string Option(string html, string text)
        {
            Match m = Regex.Match(html, "<option value=\"([^\"]*)\"[^>]*>\\s*" + Regex.Escape(text) + "\\s*<");
            Assert.True(m.Success, "no option " + text);
            return m.Groups[1].Value;
        }

        private static Dictionary<string, string> Values(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        [Fact]
        public void RequestSettingsAreSavedAndShownOnReload()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysReq.aspx");
            c.Post(Values("textCurrency", "EUR19"), "imgSave");
            Assert.Equal("EUR19", Sql("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appcostcurrency'"));
            c.Get("SysReq.aspx");
            Assert.Contains("value=\"EUR19\"", c.Html);
        }

        [Fact]
        public void ProblemCallbacksAreListedAndDeleted()
        {
            string id = NewProblem("Callback problem");
            Sql("INSERT INTO callback (sys_problem_id, sys_callback_datetime, sys_callback_note, sys_username, sys_enablereminder) VALUES (@p0, @p1, 'ring back 19', 'admin', 1)", int.Parse(id), DateTime.Now.AddDays(1));
            string cb = Sql("SELECT MAX(sys_callback_id) FROM callback").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemCallback.aspx?sys_problem_id=" + id);
            Assert.Contains("ring back 19", c.Html);
            Assert.Contains("ProblemCallbackInfo.aspx?sys_callback_id=" + cb, c.Html);
            c.Post(Values("textNameH", cb), "btnDel");
            Assert.DoesNotContain("ring back 19", c.Html);
            Assert.Equal(0, Count("SELECT COUNT(*) FROM callback WHERE sys_callback_id=@p0", int.Parse(cb)));
        }

        [Fact]
        public void ProblemHistoryListsChangesOfTheChosenField()
        {
            string id = NewProblem("History problem");
            Sql("INSERT INTO auditproblem (sys_problem_id, sys_timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@p0, @p1, 'admin', 'status 19 changed', 'sys_problem_status', '1', '2')", int.Parse(id), DateTime.Now);
            SiteClient c = SiteClient.Analyst();
            c.Get("ProblemHistory.aspx?sys_problem_id=" + id);
            Assert.Contains("status 19 changed", c.Html);
            c.Post(Values("ddField", Option(c.Html, "sys_assignedto")));
            Assert.DoesNotContain("status 19 changed", c.Html);
            c.Post(Values("ddField", Option(c.Html, "sys_problem_status")));
            Assert.Contains("status 19 changed", c.Html);
        }

        [Fact]
        public void ItServiceIsAddedEditedAndDeleted()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibITService.aspx");
            c.Post(Values("textOP", "Add", "textNameH", "", "textName", "Svc19", "textDesc", "first"), "btnUpdate");
            Assert.Contains(">Svc19<", c.Html);
            string edit = Regex.Match(c.Html, "__doPostBack\\(&#39;([^&]*)&#39;[^>]*>Svc19<").Groups[1].Value;
            c.PostBack(edit);
            Assert.Contains("value=\"first\"", c.Html);
            c.Post(Values("textDesc", "second"), "btnUpdate");
            Assert.Equal("second", Sql("SELECT sys_itservice_description FROM itservice WHERE sys_itservice='Svc19'"));
            c.Post(Values("textNameH", "Svc19"), "btnDel");
            Assert.Equal(0, Count("SELECT COUNT(*) FROM itservice WHERE sys_itservice='Svc19'"));
        }

        [Fact]
        public void ItServiceRefusesEmptyBadAndDuplicateNames()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibITService.aspx");
            c.Post(Values("textOP", "Add", "textName", "", "textDesc", ""), "btnUpdate");
            Assert.Contains("cannot be empty", c.Html);
            c.Post(Values("textOP", "Add", "textName", "bad~name"), "btnUpdate");
            Assert.Contains("Name can only consist of Characters and Numbers.", c.Html);
            c.Post(Values("textOP", "Add", "textNameH", "", "textName", "Dup19"), "btnUpdate");
            c.Post(Values("textOP", "Add", "textNameH", "", "textName", "Dup19"), "btnUpdate");
            Assert.Contains("&#39;Dup19&#39; already exists.", c.Html.Replace("'", "&#39;"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM itservice WHERE sys_itservice='Dup19'"));
        }
    }
}
