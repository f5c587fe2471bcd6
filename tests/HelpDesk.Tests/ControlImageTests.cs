// The control library's controls and the site's images through the running site: a dialog opened in the browser keeps
// its message after the post, a tree branch opens from its expander, an icon the code names is served, a grid column
// draws its header template and a button on a tab names it.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ControlImageTests
    {
        static ControlImageTests() { Database.Use(); }

        [Fact]
        public void DialogOpenedInTheBrowserShowsItsMessageAfterThePost()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibProblemStatus.aspx");
            // The Add button opens the dialog by its style; the form's submit hands the dialog's state to the post.
            var run = PageScriptTests.Node(PageScriptTests.Page(c), null, "addPre(); WebForm_OnSubmit();");
            c.Post(new Dictionary<string, string> { { "dialogInfo_clientState", (string)run.Of("dialogInfo_clientState", "value") } }, "dialogInfo$btnUpdate");
            Assert.Contains("Status cannot be empty", c.Html);
            Assert.DoesNotMatch("id=\"dialogInfo\"[^>]*display:none", c.Html);
        }

        [Fact]
        public void SolutionUnderItsRequestTypeOpensFromTheExpander()
        {
            string id = Unique("Reseat the toner");
            Db("INSERT INTO solution (sys_solution_id, sys_requesttype_id, sys_problemsummary) VALUES (@i, 'General', 'Toner')", new SqlParameter("@i", id));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserSolu.aspx");
            Match expander = Regex.Match(c.Html, "<a href=\"javascript:__doPostBack\\('tree','(Toggle:[0-9.]+)'\\)\"><img src=\"([^\"]*)\"[^>]*></a>(?:(?!<li ).)*>General \\(");
            Assert.Matches("igdt_\\w*Plus\\.gif$", expander.Groups[2].Value);
            Assert.Equal(HttpStatusCode.OK, c.Http.GetAsync(new Uri(c.Final, expander.Groups[2].Value)).Result.StatusCode);
            c.PostBack("tree", expander.Groups[1].Value);
            Assert.Matches(">General \\(\\d+\\)</a><ul class=\"igdt_Group\">(?:(?!</ul>).)*>" + id + "<", c.Html);
        }

        [Fact]
        public void RequestFormsQuickInfoIconIsServed()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?reqclass=(Default)");
            string icon = Regex.Match(c.Html, "<a [^>]*href=\"javascript:quickinfoenduser[^>]*><img [^>]*src=\"([^\"]*Info_16px\\.png)\"").Groups[1].Value;
            Assert.Equal(HttpStatusCode.OK, c.Http.GetAsync(new Uri(c.Final, icon)).Result.StatusCode);
        }

        [Fact]
        public void CopyListViewsColumnsCarryTheirTickAllBoxes()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesignerResultSetCopyFrmDef.aspx");
            Assert.Matches("<th[^>]*><span Coltag=\"ChkAllRequest\"[^>]*><input [^>]*type=\"checkbox\"[^>]*onclick=\"checkAll\\(this,&#39;Request&#39;\\)\"", c.Html);
        }

        [Fact]
        public void EndUsersChangeTabIsNamedByItsButton()
        {
            string id = Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate, sys_eusername) VALUES ('swap switch', 1, GETDATE(), 'enduser'); SELECT SCOPE_IDENTITY()").ToString();
            Assert.Matches("<a id=\"tabMain_hdr0\"[^>]*>Comments</a>", EndUserTests.OpenChangeWithCommentsOnTab(id).Html);
        }
    }
}
