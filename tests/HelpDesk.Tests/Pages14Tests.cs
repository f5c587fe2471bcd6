// The pages of parts 009-013 through the running site (./run.sh test starts it at http://127.0.0.1:8080/):
// each page opened at the address its link carries, its form posted, the result read back from the page
// or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class Pages14Tests
    {
        static Pages14Tests() { Database.Use(); }

        private static object Db(string sql, params SqlParameter[] p)
        {
            return Database.Scalar(DataCommon.ConnectionString, sql, p);
        }

        private static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>The postback target of the row link button whose text is the given name.</summary>
        private static string RowLink(string html, string text)
        {
            Match m = Regex.Match(html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\"[^>]*>" + Regex.Escape(text) + "</a>");
            Assert.True(m.Success, "no row for " + text);
            return m.Groups[1].Value;
        }

        [Fact]
        public void ProblemStatusIsAddedRenamedAndDeleted()
        {
            SiteClient c = SiteClient.Analyst();
            string name = Unique("Waiting on vendor"), renamed = Unique("Waiting on supplier");
            c.Get("LibProblemStatus.aspx");
            c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name }, { "dialogInfo$ddOnStatus", "1" } }, "dialogInfo$btnUpdate");
            Assert.Contains(name, c.Html);
            string id = Db("SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_status=@n", new SqlParameter("@n", name)).ToString();
            Assert.Equal("1", Db("SELECT sys_problem_suspend FROM problemstatus WHERE sys_problem_status_id=@id", new SqlParameter("@id", id)).ToString());

            c.PostBack(RowLink(c.Html, name));
            Assert.Equal(name, c.Fields()["dialogInfo$textStatus"]);
            c.Post(new Dictionary<string, string> { { "dialogInfo$textStatus", renamed } }, "dialogInfo$btnUpdate");
            c.Get("LibProblemStatus.aspx");
            Assert.Contains(renamed, c.Html);

            c.Post(new Dictionary<string, string> { { "dialogHidden$textStatusIDH", id } }, "dialogDelConfirm$btnDel");
            c.Get("LibProblemStatus.aspx");
            Assert.DoesNotContain(renamed, c.Html);
        }

        [Fact]
        public void StatusLibrariesRefuseEmptyAndDuplicateNames()
        {
            SiteClient c = SiteClient.Analyst();
            foreach (string page in new[] { "LibProblemStatus.aspx", "LibChgStatus.aspx" })
            {
                string name = Unique("On hold");
                c.Get(page);
                c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", "" } }, "dialogInfo$btnUpdate");
                Assert.Contains("Status cannot be empty", c.Html);
                c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name } }, "dialogInfo$btnUpdate");
                c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name } }, "dialogInfo$btnUpdate");
                Assert.Contains("already exists", c.Html);
            }
        }

        [Fact]
        public void ChangeStatusIsAddedAndDeleted()
        {
            SiteClient c = SiteClient.Analyst();
            string name = Unique("Awaiting CAB");
            c.Get("LibChgStatus.aspx");
            c.Post(new Dictionary<string, string> { { "dialogHidden$textOP", "Add" }, { "dialogInfo$textStatus", name } }, "dialogInfo$btnUpdate");
            Assert.Contains(name, c.Html);
            string id = Db("SELECT sys_change_status_id FROM changestatus WHERE sys_change_status=@n", new SqlParameter("@n", name)).ToString();
            c.Post(new Dictionary<string, string> { { "dialogHidden$textStatusIDH", id } }, "dialogDelConfirm$btnDel");
            c.Get("LibChgStatus.aspx");
            Assert.DoesNotContain(name, c.Html);
        }

        [Fact]
        public void ChangeAndAuditSettingsAreSaved()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysChg.aspx");
            Assert.Contains("Change Settings", c.Html);
            string approve = c.Fields()["ddApprove"] == "1" ? "0" : "1";
            c.Post(new Dictionary<string, string> { { "ddApprove", approve } }, "imgSave");
            Assert.Contains("Saved.", c.Html);
            Assert.Equal(approve == "1" ? "true" : "false", Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appsetchgapprovalonunanimousrec'"));

            string db = Unique("assets").Replace(" ", "");
            c.Get("SysAuditWizd.aspx");
            c.Post(new Dictionary<string, string> { { "textAWDBName", db } }, "imgSave");
            Assert.Contains("Saved.", c.Html);
            Assert.Equal(db, Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appawdbname'"));
            c.Get("SysAuditWizd.aspx");
            Assert.Equal(db, c.Fields()["textAWDBName"]);
        }

        [Fact]
        public void SelectionPopupsHandTheirChoiceBack()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SelPriority.aspx?element=sel");
            string priority = Db("SELECT TOP 1 sys_priority_id FROM priority").ToString();
            Assert.Contains("window.opener.effect_priority(&#39;" + priority + "&#39;,&#39;sel&#39;);self.close();", c.Html);
            c.Get("SelAbsenceStatus.aspx?element=sel");
            Assert.Contains("window.opener.effect_absencestatus(&#39;Approved&#39;,&#39;1&#39;,&#39;sel&#39;);self.close();", c.Html);
            c.Get("SelImpact.aspx?element=sel");
            Assert.Contains("window.opener.effect_impact(&#39;&#39;,&#39;sel&#39;);self.close();", c.Html);
        }

        [Fact]
        public void ProblemCallbackIsSavedAndNeedsANote()
        {
            SiteClient c = SiteClient.Analyst();
            string note = Unique("Call the vendor back");
            c.Get("ProblemCallbackInfo.aspx?from=problem&field=&sys_problem_id=1");
            c.Post(new Dictionary<string, string> { { "textNote", "" } }, "imgSave");
            Assert.Contains("You must specify a callback note.", c.Html);
            c.Post(new Dictionary<string, string> { { "textNote", note } }, "imgSave");
            Assert.Equal("admin", Db("SELECT sys_username FROM callback WHERE sys_problem_id=1 AND sys_callback_note=@n", new SqlParameter("@n", note)));
        }
    }
}
