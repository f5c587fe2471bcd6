// The administrator's library and company-structure pages through the running site: each job started
// from the button or link the page offers (its client click's mode posted as the browser would), and
// the result read back from the page or the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so Database.Use runs before every one; the tests
    /// drive the site through an analyst's SiteClient and check its tables with Db.
    /// </summary>
    public class AdministrationTests
    {
        public AdministrationTests() { Database.Use(); }

        private static object Db(string sql, params object[] values)
        {
            var ps = new List<SqlParameter>();
            for (int i = 0; i < values.Length; i++) ps.Add(new SqlParameter("@p" + i, values[i]));
            return Database.Scalar(DataCommon.ConnectionString, sql, ps.ToArray());
        }

        /// <summary>
        /// Reads key, value pairs: V("textOP", "Add", "dialogInfo$textName", name) gives two
        /// fields. A repeated key keeps its last value; an odd count throws at pairs[i + 1].
        /// </summary>
        private static Dictionary<string, string> V(params string[] pairs)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>The decoded onclick of the element whose name is the given one.</summary>
        private static string Click(string html, string name)
        {
            // The name is escaped because the site's names hold $. The [^>]* keeps the match
            // inside one tag, and the first such tag wins. With no onclick the result is empty, so
            // a caller's Contains fails instead of throwing.
            Match m = Regex.Match(html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>");
            Assert.True(m.Success, "no " + name);
            return SiteClient.Attr(m.Value, "onclick") ?? "";
        }

        /// <summary>
        /// Singleline lets .*? cross line breaks, so a pattern can run from a row's text to a
        /// button later in that row; the pattern must hold a group, and group 1 is returned.
        /// </summary>
        internal static string Name(string html, string pattern)
        {
            Match m = Regex.Match(html, pattern, RegexOptions.Singleline);
            Assert.True(m.Success, "nothing matches " + pattern);
            return m.Groups[1].Value;
        }

        [Fact]
        public void StatusIsAddedAndTheChosenOneDeleted()
        {
            string name = "Sts" + Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient c = SiteClient.Analyst();
            c.Get("LibReqStatus.aspx");
            // The Add button only sets textOP in the browser, so its script is checked and the
            // same mode is posted here with the dialog's field.
            Assert.Contains("getElementById('textOP').value='Add'", Click(c.Html, "btnAddPre"));
            c.Post(V("textOP", "Add", "dialogInfo$textStatus", name), "dialogInfo$btnUpdate");
            Assert.NotNull(Db("SELECT sys_status_ID FROM status WHERE sys_status=@p0", name));
            // Closed (0) was the one edited last; the row's delete chooses the new one.
            c.Post(V("textStatusIDH", "0"), Name(c.Html, ">" + name + "<.*?name=\"([^\"]*btnDelPre)\""));
            // The confirmation posts only the page's state; the delete acts on the row chosen by
            // the post above.
            c.Post(null, "dialogDelConfirm$btnDel");
            Assert.Null(Db("SELECT sys_status_ID FROM status WHERE sys_status=@p0", name));
        }

        [Fact]
        public void StatusRuleWithADashInItsClosedByIsSavedAndReadBack()
        {
            string name = Database.Unique("Sts");
            Db("INSERT INTO status (sys_status, sys_suspend, sys_allowenduser, sys_statusforcecolor, sys_statuscolor, sys_status_type, sys_status_value, sys_changestatus) VALUES (@p0, 0, 0, '0', '#FFFFFF', 1, 'False', '5-Open Date-1-admin-Reset')", name);
            SiteClient c = SiteClient.Analyst();
            c.Get("LibReqStatus.aspx");
            // The capture is the __doPostBack target of the link showing the name, quoted as &#39;
            // in the HTML; posting it opens that row's edit dialog.
            string edit = Name(c.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\"[^>]*>" + name + "</a>");
            c.PostBack(edit);
            c.Post(V("dialogInfo$txtClosedby", "Jean-Paul", "dialogInfo$txtSolution", "Reset - done"), "dialogInfo$btnUpdate");
            // Reopening the row reads the saved values back from the page, dashes and all.
            c.PostBack(edit);
            Assert.Equal("Jean-Paul", c.Fields()["dialogInfo$txtClosedby"]);
            Assert.Equal("Reset - done", c.Fields()["dialogInfo$txtSolution"]);
        }

        [Fact]
        public void UrgencyIsAdded()
        {
            string name = Database.Unique("Urg");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibUrgency.aspx");
            Assert.Contains("getElementById('textOP').value='Add'", Click(c.Html, "btnAddPre"));
            c.Post(V("textOP", "Add", "dialogInfo$textName", name, "dialogInfo$textDesc", "Soon"), "dialogInfo$btnUpdate");
            Assert.Equal("Soon", Db("SELECT sys_urgency_description FROM urgency WHERE sys_urgency=@p0", name));
        }

        [Fact]
        public void TaskTypeIsAddedAndRenamedFromItsButtons()
        {
            string name = Database.Unique("Visit"), renamed = Database.Unique("Call");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibTaskType.aspx");
            Assert.Contains("getElementById('tbOpH').value='Add'", Click(c.Html, "btnAddPre"));
            Assert.Contains("getElementById('tbOpH').value='Update'", Click(c.Html, "btnEditPre"));
            // "c:" is posted before the add, and "c:" with the new name selects that node before
            // the rename.
            c.PostBack("treeTaskTypes", "c:");
            c.Post(V("tbOpH", "Add", "textTypeName", name), "btnUpdate");
            c.PostBack("treeTaskTypes", "c:" + name);
            c.Post(V("tbOpH", "Update", "textTypeName", renamed), "btnUpdate");
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM actiontype WHERE sys_actiontype_id=@p0", renamed)));
        }

        [Fact]
        public void TaskTypeRenameCarriesItsTemplates()
        {
            string name = Database.Unique("Visit"), renamed = Database.Unique("Call");
            SiteClient c = SiteClient.Analyst();
            c.Get("LibTaskType.aspx");
            c.PostBack("treeTaskTypes", "c:");
            c.Post(V("tbOpH", "Add", "textTypeName", name), "btnUpdate");
            // A template tied to the old name; SCOPE_IDENTITY's number is turned into text here
            // and parsed back to int for the lookup below.
            string id = Db("INSERT INTO actiontemplate (sys_actiontype_id) VALUES (@p0); SELECT SCOPE_IDENTITY()", name).ToString();
            c.PostBack("treeTaskTypes", "c:" + name);
            c.Post(V("tbOpH", "Update", "textTypeName", renamed), "btnUpdate");
            Assert.Equal(renamed, Db("SELECT sys_actiontype_id FROM actiontemplate WHERE sys_action_id=@p0", int.Parse(id)));
        }

        [Fact]
        public void GroupIsAddedAndItsSettingsSaved()
        {
            string name = Database.Unique("Grp");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalGroup.aspx");
            Assert.Contains("getElementById('textOP').value='Add'", Click(c.Html, "btnAddPre"));
            c.Post(V("textOP", "Add", "dialogInfo$textName", name), "dialogInfo$btnUpdate");
            string settings = "UGGrpSetting.aspx?type=group&sys_analgroup=" + HttpUtility.UrlEncode(name);
            // The page writes the link with &amp; between its parameters, so the HTML is decoded
            // before the search.
            Assert.Contains(settings, HttpUtility.HtmlDecode(c.Html));
            c.Get(settings);
            // The drop-down's full name is found by its suffix; saving should return to the group
            // list with the setting stored as 0.
            c.Post(V(Name(c.Html, "name=\"([^\"]*ddDashboardAccess)\""), "0"), "imgSave");
            Assert.EndsWith("UGAnalGroup.aspx", c.Final.AbsolutePath);
            Assert.Equal("0", Db("SELECT sys_userallowmonitor FROM analdefsetting WHERE sys_name=@p0 AND sys_isgroup=1", name).ToString());
        }

        [Fact]
        public void AddedGroupIsOfferedAsMailGroupOnTheSamePage()
        {
            string name = Database.Unique("Grp");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalGroup.aspx");
            c.Post(V("textOP", "Add", "dialogInfo$textName", name), "dialogInfo$btnUpdate");
            // The capture spans the mail group select up to its closing tag, so the option must be
            // inside that list and not elsewhere in the page.
            Assert.Contains("<option value=\"" + name + "\"", Name(c.Html, "(<select[^>]*name=\"[^\"]*ddMailGrp\".*?</select>)"));
        }

        [Fact]
        public void AnalystSitesAreSetFromTheirRow()
        {
            string user = "site" + DateTime.Now.Ticks % 1000000;
            Db("INSERT INTO [user] (sys_username, sys_userpwd) VALUES (@p0, 'x')", user);
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalyst.aspx");
            // The button comes from the row whose link names this user; null posts just the page's
            // state with that button.
            c.Post(null, Name(c.Html, "sys_username=" + user + "\".*?name=\"([^\"]*btnEditSitePre)\""));
            Assert.Contains("Select Site for " + user, c.Html);
            string box = Name(c.Html, "name=\"([^\"]*\\$" + user + "Main)\"");
            // The box is both the post back's target and a posted field set to on, as a ticked box
            // posts itself.
            c.PostBack(box, "", V(box, "on"));
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM analsite WHERE sys_username=@p0 AND sys_siteid='Main'", user)));
        }

        [Theory]
        [InlineData("UGSite.aspx", "UGSiteInfo.aspx", "SELECT COUNT(*) FROM site WHERE sys_siteid=@p0")]
        [InlineData("UGDept.aspx", "UGDeptInfo.aspx", "SELECT COUNT(*) FROM eclient WHERE sys_eclient_id=@p0")]
        [InlineData("UGCompany.aspx", "UGCompanyInfo.aspx", "SELECT COUNT(*) FROM company WHERE sys_company_id=@p0")]
        public void SiteDepartmentAndCompanyAreAddedFromTheirLists(string list, string info, string count)
        {
            string name = Database.Unique("Org");
            SiteClient c = SiteClient.Analyst();
            c.Get(list);
            Assert.Contains("href=\"" + info + "\"", c.Html);
            c.Get(info);
            // The info page's first field names the new row; its Save image button is found by an
            // attribute valued Save.
            c.Post(V("textsys_field1", name), Name(c.Html, "<input type=\"image\" name=\"([^\"]*)\"[^>]*=\"Save\""));
            Assert.Equal(1, Convert.ToInt32(Db(count, name)));
        }
    }
}
