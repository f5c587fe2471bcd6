// The control library's menu, tree and drop-down as the pages use them: a menu's script link runs in the menu's
// own frame, a tree is shown with its nodes, and a drop-down's option carries its item's value both ways.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

namespace HelpDesk.Tests
{
    public class NavigationControlTests
    {
        [Fact]
        public void ReportingMenusScriptLinkRunsInTheMenusFrame()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get(SignInTests.ScriptTarget(c.Html));
            c.Get(SiteClient.Link(c.Html, "AnalystMenu.aspx"));
            // Posts the Reporting section's toolbar id, read from the same script map the menu
            // tests use.
            string menu = c.PostBack("UltraWebToolbar1", Regex.Match(c.Html, "ids\\['Reporting'\\] = '([0-9_]+)'").Groups[1].Value);
            // Captures the whole opening anchor tag whose href calls exportreport. An empty value
            // means no such link was found.
            string export = Regex.Match(menu, "<a [^>]*href=\"javascript:exportreport[^>]*>").Value;
            Assert.NotEqual("", export);
            Assert.DoesNotContain("target=", export);
        }

        [Fact]
        public void RequestTypePopUpShowsItsTree()
        {
            SiteClient c = SiteClient.Analyst();
            // The query names the element to fill, the request class and the page it was opened
            // from.
            c.Get("SelReqType.aspx?element=ddsys_requesttype_id1&reqclass=(Default)&from=problem");
            // Singleline lets .*? run across lines from the tree's div to its first General node;
            // &#39; is the page's encoded quote. Group 1 holds the div's attributes, which must
            // not hide it.
            Match tree = Regex.Match(c.Html, "<div id=\"treeReqTypes\"([^>]*)>.*?effect_requesttype\\(&#39;General&#39;", RegexOptions.Singleline);
            Assert.True(tree.Success, "no General node in the tree");
            Assert.DoesNotContain("visibility:hidden", tree.Groups[1].Value);
        }

        [Fact]
        public void RequestClassOptionCarriesTheClassBothWays()
        {
            // Spaces are removed so the id can stand verbatim inside the option patterns below.
            string cls = Database.Unique("Cls").Replace(" ", "");
            Database.Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc) VALUES (@c, 'Printers')", new SqlParameter("@c", cls));
            SiteClient c = SiteClient.Analyst();
            c.Get("LibReqTemplate.aspx");
            Assert.Matches("<option value=\"" + cls + "\">\\s*Printers\\s*<", c.Html);
            // Posts the dialog's drop-down with the new class. The reply must mark that same
            // option as selected.
            c.Post(new Dictionary<string, string> { { "dialogSelReqClass$ddReqClass", cls } });
            Assert.Matches("<option value=\"" + cls + "\" selected=\"selected\">", c.Html);
        }
    }
}
