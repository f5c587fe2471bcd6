// The page script that the pages' code names (web/Scripts/PageScript.js) and the pop-ups' hand-backs, run in node as
// a page runs them: a button's or link's script against a stand-in of the page's elements (by id), with what it posts,
// opens and asks recorded; the pages come from the running site through one signed-in session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageScriptTests
    {
        /// <summary>
        /// The static constructor calls Database.Use once, before the first test of the class runs.
        /// </summary>
        static PageScriptTests() { Database.Use(); }

        // Runs the page's scripts and then the code, in the pop-up's scripts (window.opener is the page) if there is one.
        private const string Runner = @"
const vm = require('vm'), fs = require('fs');
const p = JSON.parse(fs.readFileSync(process.argv[2], 'utf8')), log = [];
function ctx(page, extra) {
  const els = page.els;
  const g = vm.createContext(Object.assign({ location: { pathname: page.path, search: '', href: '' }, self: { close: function () {} },
    alert: function (m) { log.push('alert ' + m); }, confirm: function (m) { log.push('confirm ' + m); return true; },
    open: function (u) { log.push('open ' + u); return {}; }, setTimeout: function (f) { f(); },
    document: { getElementById: function (id) { return Object.prototype.hasOwnProperty.call(els, id) ? els[id] : null; } } }, extra));
  g.window = g; g.parent = g;
  for (const s of page.scripts) { try { vm.runInContext(s, g); } catch (e) { } }
  g.__doPostBack = function (t) { log.push('post ' + t); };
  return g;
}
const page = ctx(p.page);
vm.runInContext(p.code, p.popup ? ctx(p.popup, { opener: page }) : page);
console.log(JSON.stringify({ log: log, els: p.page.els }));";

        /// <summary>
        /// The page, its fetched scripts and its whole HTML travel as one JSON string, which can
        /// pass the serializer's default length limit.
        /// </summary>
        private static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        /// <summary>The page's elements with an id (tag, name, value, text, alt, display) and its inline and Scripts/ scripts.</summary>
        internal static Dictionary<string, object> Page(SiteClient c)
        {
            var els = new Dictionary<string, object>();
            // Only opening tags with at least one attribute and an id become elements. If an id
            // repeats, the later tag replaces the earlier one.
            foreach (Match m in Regex.Matches(c.Html, "<(\\w+)(\\s[^>]*)>([^<]*)"))
                if (SiteClient.Attr(m.Groups[2].Value, "id") != null) els[SiteClient.Attr(m.Groups[2].Value, "id")] = Element(m);
            var scripts = new List<string>();
            foreach (Match m in Regex.Matches(c.Html, "<script([^>]*)>(.*?)</script>", RegexOptions.Singleline))
            {
                string src = SiteClient.Attr(m.Groups[1].Value, "src");
                // Inline scripts are kept as written. External scripts are fetched, relative to
                // the page's final URL, only when their src starts with "Scripts/"; others are
                // left out.
                if (src == null) scripts.Add(m.Groups[2].Value);
                else if (src.StartsWith("Scripts/")) scripts.Add(c.Http.GetStringAsync(new Uri(c.Final, src)).Result);
            }
            // The HTML is kept so that a test can later post this page again from the client.
            return new Dictionary<string, object> { { "path", c.Final.AbsolutePath }, { "els", els }, { "scripts", scripts }, { "html", c.Html } };
        }

        private static Dictionary<string, object> Element(Match tag)
        {
            // The text is only what follows the tag up to the next "<", decoded from HTML
            // entities.
            string attrs = tag.Groups[2].Value, text = HttpUtility.HtmlDecode(tag.Groups[3].Value);
            // tagName is upper-cased as the DOM reports it. A missing name, alt or value becomes
            // "". A textarea's value is its text. style.display is "none" only when the style
            // attribute sets display:none.
            return new Dictionary<string, object> { { "tagName", tag.Groups[1].Value.ToUpper() }, { "id", SiteClient.Attr(attrs, "id") },
                { "name", SiteClient.Attr(attrs, "name") ?? "" }, { "alt", SiteClient.Attr(attrs, "alt") ?? "" }, { "textContent", text },
                { "value", tag.Groups[1].Value == "textarea" ? text : SiteClient.Attr(attrs, "value") ?? "" },
                { "style", new Dictionary<string, object> { { "display", Regex.IsMatch(SiteClient.Attr(attrs, "style") ?? "", "display:\\s*none") ? "none" : "" } } } };
        }

        /// <summary>The script of the page's first element whose handler (onclick, onblur, href) holds the text, as the
        /// browser runs it on that element.</summary>
        private static string Handler(string html, string attr, string holds)
        {
            foreach (Match m in Regex.Matches(html, "<(\\w+)(\\s[^>]*)>([^<]*)"))
            {
                string code = SiteClient.Attr(m.Groups[2].Value, attr);
                if (code == null || !code.Contains(holds)) continue;
                // For links, the "javascript:" prefix is dropped and the URL escaping undone, so
                // the code runs as the browser would run it.
                if (attr == "href") code = Uri.UnescapeDataString(code.Substring("javascript:".Length));
                // The code is wrapped in a function whose "this" is the element found by id. If
                // the page map has no such id, "this" is a copy of the tag's serialized
                // attributes, so the handler can still read its name and value.
                return "(function () { " + code + " }).call(document.getElementById('" + SiteClient.Attr(m.Groups[2].Value, "id") + "') || " + Json.Serialize(Element(m)) + ")";
            }
            throw new Xunit.Sdk.XunitException("no " + attr + " holding " + holds);
        }

        /// <summary>
        /// Log holds the recorded entries in order ("post target", "alert text", "confirm text",
        /// "open url"). Els is the page's element map as the script left it.
        /// </summary>
        internal class Run
        {
            public ArrayList Log;
            public Dictionary<string, object> Els;
            /// <summary>
            /// Throws KeyNotFoundException when the id or the property is not in the map.
            /// </summary>
            public object Of(string id, string property) { return ((Dictionary<string, object>)Els[id])[property]; }
        }

        internal static Run Node(Dictionary<string, object> page, Dictionary<string, object> popup, string code)
        {
            // The input JSON and the runner script go into two temporary files, which the finally
            // block deletes whatever happens.
            string file = Path.GetTempFileName(), runner = file + ".js";
            File.WriteAllText(file, Json.Serialize(new Dictionary<string, object> { { "page", page }, { "popup", popup }, { "code", code } }));
            File.WriteAllText(runner, Runner);
            try
            {
                // node must be on the PATH. The runner gets the JSON file's path as its only
                // argument.
                Process node = Process.Start(new ProcessStartInfo("node", "\"" + runner + "\" \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                string output = node.StandardOutput.ReadToEnd(), error = node.StandardError.ReadToEnd();
                node.WaitForExit();
                // A non-zero exit fails the test, with node's standard error as the message.
                Assert.True(node.ExitCode == 0, error);
                var r = Json.Deserialize<Dictionary<string, object>>(output);
                return new Run { Log = (ArrayList)r["log"], Els = (Dictionary<string, object>)r["els"] };
            }
            finally { File.Delete(file); File.Delete(runner); }
        }

        [Fact]
        public void AnalystsSaveButtonPostsTheRequest()
        {
            string notes = Unique("Printer jams");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?reqclass=(Default)");
            // The save button is found by its onclick calling disablebuttonaftersavee, and that
            // handler runs against the page's elements.
            Run run = Node(Page(c), null, Handler(c.Html, "onclick", "disablebuttonaftersavee"));
            Assert.Equal(new[] { "post imgbtnsys_button1" }, run.Log.ToArray());
            // "disabled" is read back from the element map, so the script must have set it on the
            // button itself.
            Assert.Equal(true, run.Of("imgbtnsys_button1", "disabled"));

            // The server side is then checked by making the same postback with the notes and the
            // hidden request type.
            c.PostBack("imgbtnsys_button1", "", new Dictionary<string, string> { { "textsys_field16", notes }, { "sys_requesttype_idH", "General" } });
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", notes))));
        }

        [Fact]
        public void ReportIsDeletedThroughItsDeleteButton()
        {
            // The batch inserts the report and returns the highest report id, taken as the new
            // report's id.
            string id = Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content, sys_report_resaccess) VALUES (@n, 'custom', '', ''); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", Unique("Weekly"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("Reporing.aspx");
            // The delete button is picked by its exact btnDelPre_Clicked call, which holds this
            // report's id.
            Run run = Node(Page(c), null, Handler(c.Html, "onclick", "btnDelPre_Clicked(this,'" + id + "')"));
            // Because the logged confirm answers true, the script goes on to post btnDel.
            Assert.Equal(new[] { "confirm Delete this item?", "post btnDel" }, run.Log.ToArray());

            // textIdH's value is the one the script wrote into the element map, and it is posted
            // with btnDel.
            c.PostBack("btnDel", "", new Dictionary<string, string> { { "textIdH", (string)run.Of("textIdH", "value") } });
            Assert.Equal(0, Convert.ToInt32(Db("SELECT COUNT(*) FROM report WHERE sys_report_id=@id", new SqlParameter("@id", id))));
            Assert.Contains("name=\"ReportDetailFrm\"", c.Html);   // the list's frame, which its links open reports in
        }

        [Fact]
        public void VerifiedEndUsersNameShowsOnTheRequestForm()
        {
            // A read-only field showing the end user's surname is added to a copy of the default
            // request form. The copy is stored as admin's own userform, and the finally block
            // deletes it.
            string xml = Db("SELECT sys_requestclass_xmluserform FROM requestclass WHERE sys_requestclass_id='(Default)'").ToString();
            string field = "<{0} font-family=\"Verdana\" font-size=\"12\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"\" left=\"184\" top=\"{1}\" fieldreadonly=\"false\" displaytable=\"euser\">{2}</{0}>";
            xml = xml.Replace("</request>", string.Format(field, "readonlyfield2", 440, "sys_surname") + "</request>");
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('admin', 'request', '(Default)', @x)", new SqlParameter("@x", xml));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ReqInfo.aspx?reqclass=(Default)");
                var request = Page(c);
                // Typing is imitated by setting the box's value before running its onblur handler,
                // which calls verify_enduser.
                Run typed = Node(request, null, "document.getElementById('textsys_field21').value = 'enduser';" + Handler(c.Html, "onblur", "verify_enduser"));
                Assert.Equal(new[] { "open SelVerifyEUser.aspx?sys_eusername=enduser" }, typed.Log.ToArray());

                c.Get("SelVerifyEUser.aspx?sys_eusername=enduser");
                // The pop-up's verify() runs with window.opener set to the request page from
                // before, so its hand-back writes into that page's label.
                Run verified = Node(request, Page(c), "verify()");
                Assert.Equal(Db("SELECT sys_surname FROM euser WHERE sys_eusername='enduser'"), verified.Of("lbreadonlyfield2", "textContent"));
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='admin' AND formtype='request' AND formname='(Default)'");
            }
        }

        [Fact]
        public void RequestTypeChosenForASolutionIsSaved()
        {
            string name = Unique("Reset the password");
            SiteClient c = SiteClient.Analyst();
            c.Get("UserSolu.aspx");
            // imgAdd opens an empty solution form, and its page is kept in "solution" for the
            // pop-up run later.
            c.Post(null, "imgAdd");
            var solution = Page(c);
            // The request-type link's script opens the selection pop-up. Its URL is the first
            // logged entry, without the "open " prefix.
            string url = ((string)Node(solution, null, Handler(c.Html, "href", "selectrequesttype(")).Log[0]).Substring("open ".Length);
            Assert.Contains("from=solution", url);

            c.Get(url);
            // The pop-up's "General" link runs with the solution page as opener, so
            // effect_requesttype fills the hidden sys_requesttype_idH there.
            Run run = Node(solution, Page(c), Handler(c.Html, "href", "window.opener.effect_requesttype('General'"));
            Assert.Equal("General", run.Of("sys_requesttype_idH", "value"));

            // The client's HTML and URL are set back to the solution form, so the next post goes
            // to that form and not to the pop-up last fetched.
            c.Html = (string)solution["html"];
            c.Final = new Uri(SiteClient.Site, "UserSolu.aspx");
            c.Post(new Dictionary<string, string> { { "textsys_field1", name }, { "sys_requesttype_idH", (string)run.Of("sys_requesttype_idH", "value") } }, "imgbtnsys_button1");
            // The solution's id is the name typed into textsys_field1.
            Assert.Equal("General", Db("SELECT sys_requesttype_id FROM solution WHERE sys_solution_id=@n", new SqlParameter("@n", name)));
        }
    }
}
