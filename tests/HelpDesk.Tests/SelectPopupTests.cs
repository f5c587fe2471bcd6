// The selection pop-ups as the pages join them (web/Scripts/SelectPopup.js): a field's link on an
// info page opens its pop-up, the pop-up's choice is handed back to the field, and the page's save
// stores it. The page's and the pop-up's script run in node against a small stand-in of their DOM
// (window.open records the address; document.getElementById gives the page's fields as plain
// objects); the pages themselves come from the running site through one signed-in session.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class SelectPopupTests
    {
        static SelectPopupTests() { Database.Use(); }

        // Runs a page's script and then code in node. Both contexts get document.getElementById over
        // their fields; the pop-up's window.opener is the page.
        private const string Runner = @"
const vm = require('vm'), fs = require('fs');
const p = JSON.parse(fs.readFileSync(process.argv[2], 'utf8')), opened = [];
function ctx(page, extra) {
  const els = page.els, form = { appendChild: function (e) { els[e.id] = e; } };
  for (const id in els) {
    const e = els[id]; e.style = {}; e.form = form;
    if (e.tagName == 'SELECT') { e.options.add = function (o) { this.push(o); }; e.remove = function (i) { this.options.splice(i, 1); }; }
  }
  const g = vm.createContext(Object.assign({ location: { pathname: page.path, href: '' }, self: { close: function () {} },
    document: { forms: [form], getElementById: function (id) { return Object.prototype.hasOwnProperty.call(els, id) ? els[id] : null; },
      createElement: function (t) { return { tagName: t.toUpperCase(), style: {} }; } } }, extra));
  g.window = g;
  for (const s of page.scripts) { try { vm.runInContext(s, g); } catch (e) { } }
  return g;
}
const opener = ctx(p.opener, { open: function (u) { opened.push(u); return { focus: function () {} }; } });
const run = p.popup ? ctx(p.popup, { opener: opener }) : opener;
vm.runInContext(p.code, run);
const values = {};
for (const id in p.opener.els) {
  const e = p.opener.els[id];
  values[id] = { name: e.name, tagName: e.tagName, value: e.tagName == 'SELECT' ? e.options.map(function (o) { return o.value; }).join('|') : String(e.value) };
}
console.log(JSON.stringify({ opened: opened, values: values }));";

        /// <summary>
        /// One fetched page as node sees it. Els maps element ids to dictionaries that
        /// JavaScriptSerializer turns into the plain objects getElementById returns, and Scripts
        /// holds the page's code in document order.
        /// </summary>
        internal class Page
        {
            public string Path, Html;
            /// <summary>
            /// An input or textarea entry holds tagName, name and value. A select entry holds
            /// tagName, name, options and selectedIndex instead.
            /// </summary>
            public Dictionary<string, object> Els = new Dictionary<string, object>();
            /// <summary>
            /// The runner runs these scripts in order in one context. Each runs in its own try, so
            /// one that throws does not stop the later ones.
            /// </summary>
            public List<string> Scripts = new List<string>();
        }

        // The page's fields and its inline scripts, with the scripts it includes from the site. An option's text is
        // what a browser gives (white space collapsed).
        internal static Page Read(SiteClient c)
        {
            // Path becomes location.pathname in node. Html is kept for finding links and for
            // rebuilding the post in Save.
            Page p = new Page { Path = c.Final.AbsolutePath, Html = c.Html };
            // Inputs without an id are skipped, since getElementById could never reach them. A
            // missing name or value becomes "".
            foreach (Match m in Regex.Matches(c.Html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string id = SiteClient.Attr(m.Value, "id");
                if (id != null) p.Els[id] = new Dictionary<string, object> { { "tagName", "INPUT" }, { "name", SiteClient.Attr(m.Value, "name") ?? "" }, { "value", SiteClient.Attr(m.Value, "value") ?? "" } };
            }
            // Leading line feeds are trimmed from the decoded text, since a browser drops the
            // newline right after the start tag. Every textarea must carry an id: a null key makes
            // the dictionary indexer throw.
            foreach (Match m in Regex.Matches(c.Html, "<textarea([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                p.Els[SiteClient.Attr(m.Groups[1].Value, "id")] = new Dictionary<string, object> { { "tagName", "TEXTAREA" }, { "name", SiteClient.Attr(m.Groups[1].Value, "name") }, { "value", HttpUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\n') } };
            foreach (Match m in Regex.Matches(c.Html, "<select([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                // Option text is entity-decoded and its white space collapsed, so "  Main\n   Site
                // " becomes "Main Site". The value comes from the attribute and is null when the
                // option has none.
                var options = Regex.Matches(m.Groups[2].Value, "<option([^>]*)>(.*?)</option>", RegexOptions.Singleline).Cast<Match>()
                    .Select(o => new Dictionary<string, object> { { "value", SiteClient.Attr(o.Groups[1].Value, "value") }, { "text", Regex.Replace(HttpUtility.HtmlDecode(o.Groups[2].Value), "\\s+", " ").Trim() } }).ToList();
                // selectedIndex starts at -1, so nothing is chosen until a script picks an option.
                // The runner adds the options.add and remove methods that scripts call on a
                // select.
                p.Els[SiteClient.Attr(m.Groups[1].Value, "id")] = new Dictionary<string, object> { { "tagName", "SELECT" }, { "name", SiteClient.Attr(m.Groups[1].Value, "name") }, { "options", options }, { "selectedIndex", -1 } };
            }
            // Inline scripts are kept as written. Included scripts are kept only when their src
            // starts with "Scripts/"; they are fetched relative to the page's final address, and
            // any other src is ignored.
            foreach (Match m in Regex.Matches(c.Html, "<script([^>]*)>(.*?)</script>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string src = SiteClient.Attr(m.Groups[1].Value, "src");
                if (src == null) p.Scripts.Add(m.Groups[2].Value);
                else if (src.StartsWith("Scripts/")) p.Scripts.Add(c.Http.GetStringAsync(new Uri(c.Final, src)).Result);
            }
            return p;
        }

        /// <summary>
        /// Writes the pages and the code as JSON to a temp file and the runner beside it, then
        /// starts node on them. It returns node's printed JSON: the addresses passed to window.open
        /// under "opened", and every opener field's name, tagName and value under "values".
        /// </summary>
        private static Dictionary<string, object> Node(Page opener, Page popup, string code)
        {
            // The length limit is raised above the serializer's default, which a page's scripts
            // and view state together can pass.
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            // A null pop-up serializes as null, and the runner then runs the code in the page's
            // own context.
            Func<Page, object> page = pg => pg == null ? null : new Dictionary<string, object> { { "path", pg.Path }, { "els", pg.Els }, { "scripts", pg.Scripts } };
            // The runner's name is the temp file's name plus ".js". The finally below deletes both
            // files whether node succeeds or not.
            string file = System.IO.Path.GetTempFileName(), runner = file + ".js";
            File.WriteAllText(file, json.Serialize(new Dictionary<string, object> { { "opener", page(opener) }, { "popup", page(popup) }, { "code", code } }));
            File.WriteAllText(runner, Runner);
            try
            {
                Process node = Process.Start(new ProcessStartInfo("node", "\"" + runner + "\" \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                string output = node.StandardOutput.ReadToEnd(), error = node.StandardError.ReadToEnd();
                node.WaitForExit();
                // Errors thrown by the page's scripts are caught inside the runner. A nonzero exit
                // therefore comes from the test's code or the runner itself, and node's stderr
                // becomes the failure message.
                Assert.True(node.ExitCode == 0, error);
                // JavaScriptSerializer gives JSON arrays back as ArrayList and objects as
                // Dictionary<string, object>, which is what Open and HandBack cast to.
                return json.Deserialize<Dictionary<string, object>>(output);
            }
            finally { File.Delete(file); File.Delete(runner); }
        }

        // A javascript: link as the browser runs it (percent-decoded).
        internal static string Script(string html, string start)
        {
            // Only hrefs in double quotes are seen, matching how the site writes its links.
            foreach (Match m in Regex.Matches(html, "href=\"javascript:([^\"]*)\""))
            {
                // Entities are decoded before percent escapes, in the order a browser applies
                // them. For example, "selectsite(&#39;a%20b&#39;)" becomes "selectsite('a b')".
                string code = Uri.UnescapeDataString(HttpUtility.HtmlDecode(m.Groups[1].Value));
                // The first link whose code starts with the given text wins, so the prefix must be
                // specific enough to pick one link.
                if (code.StartsWith(start)) return code;
            }
            // Failing with the prefix in the message makes clear which link the page lacked.
            throw new Xunit.Sdk.XunitException("no link javascript:" + start);
        }

        /// <summary>Runs the page's link: the address of the pop-up it opens.</summary>
        internal static string Open(Page page, string link)
        {
            // No pop-up is passed, so the link runs in the page's context, where window.open only
            // records the address.
            var opened = (System.Collections.ArrayList)Node(page, null, link)["opened"];
            // The link must open exactly one window. Zero or several fail here rather than
            // returning the wrong address.
            Assert.Single(opened);
            return (string)opened[0];
        }

        /// <summary>Runs the pop-up's hand-back against the page: the page's fields it changed or added (id → name, value).</summary>
        internal static Dictionary<string, string[]> HandBack(Page page, Page popup, string code)
        {
            // Keyed by element id. Each entry is name, value and tagName in that order, which Save
            // reads as f[0], f[1] and f[2].
            var changed = new Dictionary<string, string[]>();
            foreach (var kv in (Dictionary<string, object>)Node(page, popup, code)["values"])
            {
                var now = (Dictionary<string, object>)kv.Value;
                object before;
                // A field whose value did not change is skipped. A field the script added through
                // form.appendChild has no earlier entry, so it is reported. A select had no
                // "value" key, so it is always reported, with its value as the options' values
                // joined by '|': options 7 and 9 give "7|9".
                if (page.Els.TryGetValue(kv.Key, out before) && ((Dictionary<string, object>)before).ContainsKey("value") && Equals(((Dictionary<string, object>)before)["value"], now["value"])) continue;
                changed[kv.Key] = new[] { (string)now["name"], (string)now["value"], (string)now["tagName"] };
            }
            return changed;
        }

        /// <summary>Posts the page back with the handed-back fields and the given values.</summary>
        internal static void Save(SiteClient c, Page page, Dictionary<string, string[]> handedBack, Dictionary<string, string> values, string button)
        {
            // The pop-up's Gets replaced c.Html and c.Final. Setting them back to the page's makes
            // the post start from the page's own form.
            c.Html = page.Html;
            // The leading slash is dropped because a rooted path would replace any folder in
            // SiteClient.Site's path instead of being added to it.
            c.Final = new Uri(SiteClient.Site, page.Path.TrimStart('/'));
            var post = new Dictionary<string, string>(values);
            foreach (string[] f in handedBack.Values)
                if (f[2] != "SELECT") post[f[0]] = f[1];
            c.Post(post, button);
        }

        // The change form with a site field and a services field, as the user's own layout.
        private static void ChangeFormWithSiteAndServices(string user = "admin")
        {
            // Reads the shipped change layout as text so the two fields can be spliced in before
            // its closing tag.
            string xml = Db("SELECT CAST(sys_formprofile_xml AS NVARCHAR(MAX)) FROM formprofile WHERE sys_formprofile_id='change'").ToString();
            // Placeholder {0} is the layout element's name, {1} its top offset and {2} the
            // database field it shows.
            string field = "<{0} font-family=\"Verdana\" font-size=\"12\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"80\" left=\"220\" top=\"{1}\" fieldreadonly=\"false\">{2}</{0}>";
            // The site field goes in as sys_field30 at top 400 and the services field as
            // sys_field31 at top 440, so they don't overlap.
            xml = xml.Replace("</change>", string.Format(field, "sys_field30", 400, "sys_siteid") + string.Format(field, "sys_field31", 440, "sys_itservice") + "</change>");
            // The old row is deleted first, so the user keeps one change layout however often the
            // test runs.
            Db("DELETE FROM userform WHERE username=@u AND formtype='change'", new SqlParameter("@u", user));
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES (@u, 'change', 'change', @x)", new SqlParameter("@u", user), new SqlParameter("@x", xml));
        }

        [Fact]
        public void SiteChosenInThePopupIsSavedWithTheChange()
        {
            string summary = Unique("Move the printers");
            ChangeFormWithSiteAndServices();
            try
            {
                SiteClient c = SiteClient.Analyst();
                // An empty sys_change_id opens the page for a new change.
                c.Get("ChangeInfo.aspx?sys_change_id=");
                Page change = Read(c);
                string url = Open(change, Script(change.Html, "selectsite("));
                // The pop-up is told which page field to fill: the site field's text box,
                // textsys_field30.
                Assert.StartsWith("SelSite.aspx?element=textsys_field30", url);

                c.Get(url);
                Page popup = Read(c);
                // The pop-up's own link for the site 'Main' runs with window.opener set to the
                // change page.
                var back = HandBack(change, popup, Script(popup.Html, "window.opener.effect_site('Main'"));
                Assert.Equal("Main", back["textsys_field30"][1]);
                // The hand-back fills the hidden sys_siteidH as well as the visible box. The
                // hidden field is what the save is expected to store.
                Assert.Equal("Main", back["sys_siteidH"][1]);

                Save(c, change, back, new Dictionary<string, string> { { "textsys_field1", summary } }, "imgbtnsys_button1");
                Assert.Equal("Main", Db("SELECT sys_siteid FROM change WHERE sys_change_summary=@s", new SqlParameter("@s", summary)));
            }
            finally
            {
                // Removing the user's layout puts the shipped change form back for the other
                // tests.
                Db("DELETE FROM userform WHERE username='admin' AND formtype='change'");
            }
        }

        [Fact]
        public void ServicesChosenInTheListPopupAreSavedWithTheChange()
        {
            string summary = Unique("Patch the mail"), service = Unique("Mail service");
            // The highest id is taken as the service just inserted.
            string serviceId = Db("INSERT INTO itservice (sys_itservice) VALUES (@n); SELECT MAX(sys_itservice_id) FROM itservice", new SqlParameter("@n", service)).ToString();
            ChangeFormWithSiteAndServices();
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ChangeInfo.aspx?sys_change_id=");
                Page change = Read(c);
                string url = Open(change, Script(change.Html, "selitservice("));
                // A new change has nothing chosen, so the pop-up opens with empty seltext and
                // selval.
                Assert.StartsWith("SelItService.aspx?seltext=&selval=&element=lbsys_itservice", url);

                c.Get(url);
                // Posting the list box's "to" button with the service's id moves that service onto
                // the chosen side.
                c.Post(new Dictionary<string, string> { { "RadListBoxSource", serviceId } }, "RadListBoxSource$to");
                Page popup = Read(c);
                var back = HandBack(change, popup, "handback()");
                // The list on the page then holds one option, so its joined value is just the
                // service's id.
                Assert.Equal(serviceId, back["lbsys_itservice"][1]);

                Save(c, change, back, new Dictionary<string, string> { { "textsys_field1", summary } }, "imgbtnsys_button1");
                object id = Db("SELECT sys_change_id FROM change WHERE sys_change_summary=@s", new SqlParameter("@s", summary));
                // The chosen service is stored as an itserviceitem row linked to the saved change,
                // and the join reads back its name.
                Assert.Equal(service, Db("SELECT sys_itservice FROM itserviceitem INNER JOIN itservice ON itserviceitem.sys_itservice_id=itservice.sys_itservice_id WHERE sys_change_id=@id", new SqlParameter("@id", id)));
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='admin' AND formtype='change'");
            }
        }

        [Fact]
        public void EndUserOpensTheServicesPopupFromHisNewChange()
        {
            string service = Unique("Print service");
            Db("INSERT INTO itservice (sys_itservice) VALUES (@n)", new SqlParameter("@n", service));
            // This time the layout is given to the end user, whose change page is
            // EChangeInfo.aspx.
            ChangeFormWithSiteAndServices("enduser");
            try
            {
                SiteClient c = SiteClient.EndUser();
                c.Get("EChangeInfo.aspx?sys_change_id=");
                Page change = Read(c);
                string url = Open(change, Script(change.Html, "selitservice("));
                c.Get(url);
                Assert.EndsWith("SelItService.aspx", c.Final.AbsolutePath);
                // The pop-up must list the service just inserted, so it shows the end user the
                // real service list.
                Assert.Contains(service, c.Html);
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='enduser' AND formtype='change'");
            }
        }

        [Fact]
        public void AssetDroppedInTheTreePopupIsSavedWithTheProblem()
        {
            string summary = Unique("Disk fails"), asset = Unique("PC");
            // Both rows go into the asset database at AssetDA.ConnectionString. The location is a
            // top-level one (parent 0), and the asset is placed in the newest location by
            // MAX(_LOCATIONID).
            Database.Scalar(AssetDA.ConnectionString, "INSERT INTO LOCATIONS (_PARENTID, _NAME, _FULLNAME) VALUES (0, @l, @l); INSERT INTO ASSETS (_NAME, _LOCATIONID, _PARENT_ASSETID, _STOCKSTATUS) SELECT @a, MAX(_LOCATIONID), 0, 1 FROM LOCATIONS",
                new SqlParameter("@l", Unique("Floor")), new SqlParameter("@a", asset));
            // The shipped problem layout is kept here, since the change below applies to every
            // user and is restored in the finally.
            string form = (string)Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='problem'");
            Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='problem'", new SqlParameter("@x", form.Replace("</problem>",
                "<sys_field30 font-family=\"Verdana\" font-size=\"12\" color=\"#000000\" userreq=\"false\" width=\"250\" caption=\"\" tabindex=\"\" height=\"80\" left=\"220\" top=\"400\" fieldreadonly=\"false\">sys_assetsaffected</sys_field30></problem>")));
            // The tree holds every location's assets for an analyst not held to the assets of his sites (sys_assetaccesssite 0).
            object access = Db("SELECT sys_assetaccesssite FROM [user] WHERE sys_username='admin'");
            // The old value was read just above and is written back in the finally.
            Db("UPDATE [user] SET sys_assetaccesssite=0 WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("ProblemInfo.aspx?sys_problem_id=");
                Page problem = Read(c);
                string url = Open(problem, Script(problem.Html, "selassetaffected("));
                Assert.StartsWith("SelAssetAffected.aspx?seltext=&selval=&element=lbsys_assetsaffected", url);

                // The asset's node is dropped on the chosen list through its drop link.
                c.Get(url);
                // Captures the postback argument of the drop link that follows the asset's name in
                // the tree. The &#39; entities are how the page quotes the argument.
                Match drop = Regex.Match(c.Html, Regex.Escape(asset) + "</a> <a href=\"javascript:__doPostBack\\(&#39;treeAsset&#39;,&#39;([^&]+)&#39;\\)\"");
                // On failure the page's html is the message, which shows what the tree held.
                Assert.True(drop.Success, c.Html);
                c.PostBack("treeAsset", drop.Groups[1].Value);
                // Once dropped, the asset's name no longer appears as a tree link.
                Assert.DoesNotContain(asset + "</a>", c.Html);
                var back = HandBack(problem, Read(c), "handback()");
                // The handed-back list holds one option whose value is "asset". The check below
                // expects the asset's name stored as its sys_asset_id.
                Assert.Equal("asset", back["lbsys_assetsaffected"][1]);

                Save(c, problem, back, new Dictionary<string, string> { { "textsys_field1", summary } }, "imgbtnsys_button1");
                object id = Db("SELECT sys_problem_id FROM problem WHERE sys_problem_summary=@s", new SqlParameter("@s", summary));
                Assert.Equal(asset, Db("SELECT sys_asset_id FROM assetsaffected WHERE sys_problem_id=@id AND sys_assettype='asset'", new SqlParameter("@id", id)));
            }
            finally
            {
                // Both restores run even when an assertion fails, so other tests see the shipped
                // layout and the analyst's old access setting.
                Db("UPDATE formprofile SET sys_formprofile_xml=@x WHERE sys_formprofile_id='problem'", new SqlParameter("@x", form));
                Db("UPDATE [user] SET sys_assetaccesssite=@a WHERE sys_username='admin'", new SqlParameter("@a", access));
            }
        }

        [Fact]
        public void AnalystAndGroupChosenInThePopupsAreSavedWithTheRequest()
        {
            string notes = Unique("Laptop swap"), group = Unique("Desk25");
            // The insert runs only when picker25 is absent, so repeated runs reuse the same user.
            Db("INSERT INTO [user] (sys_username, sys_userpwd) SELECT 'picker25', 'x' WHERE NOT EXISTS (SELECT sys_username FROM [user] WHERE sys_username='picker25')");
            // The new group has picker25 as a member, which ties the group pop-up to the chosen
            // analyst.
            Db("INSERT INTO analgroup (sys_analgroup) VALUES (@g); INSERT INTO useranalgroup (sys_analgroup, sys_username) VALUES (@g, 'picker25')", new SqlParameter("@g", group));
            // The assign link is for analysts free to assign (sys_requestassign 0); the group list is
            // every group for an analyst not held to the groups of his sites (sys_analgroupaccesssite 0).
            object assign = Db("SELECT sys_requestassign FROM [user] WHERE sys_username='admin'"), access = Db("SELECT sys_analgroupaccesssite FROM [user] WHERE sys_username='admin'");
            // The old values were read just above and are written back in the finally.
            Db("UPDATE [user] SET sys_requestassign=0, sys_analgroupaccesssite=0 WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                // The address opens a new request in the (Default) class.
                c.Get("ReqInfo.aspx?reqclass=(Default)");
                Page request = Read(c);

                // The analyst link writes into textsys_field40 and leads to
                // Select_MultiUsers.aspx.
                c.Get(Open(request, Script(request.Html, "selectuser('textsys_field40'")));
                Assert.Contains("Select_MultiUsers.aspx", c.Final.AbsolutePath);
                c.Post(new Dictionary<string, string> { { "RadListBoxSource", "picker25" } }, "RadListBoxSource$to");
                var user = HandBack(request, Read(c), "handback()");
                Assert.Equal("picker25", user["sys_assignedtoH"][1]);
                // The handed-back values are written into the page's fields, so the group link
                // sees picker25 as the assignee. The check that follows depends on this.
                foreach (var kv in user)
                    if (request.Els.ContainsKey(kv.Key)) ((Dictionary<string, object>)request.Els[kv.Key])["value"] = kv.Value[1];

                string url = Open(request, Script(request.Html, "selectanalgroup('textsys_field41'"));
                Assert.StartsWith("SelAnalGrp.aspx?element=textsys_field41&assignedto=picker25", url);
                c.Get(url);
                var grp = HandBack(request, Read(c), Script(c.Html, "window.opener.effect_analgroup('" + group + "'"));
                Assert.Equal(group, grp["textsys_field41"][1]);
                Assert.Equal(group, grp["sys_assignedtoanalgroupH"][1]);

                // The analyst's fields are merged into the group's, so one save posts both
                // choices.
                foreach (var kv in user) grp[kv.Key] = kv.Value;
                Save(c, request, grp, new Dictionary<string, string> { { "textsys_field16", notes }, { "sys_requesttype_idH", "General" } }, "imgbtnsys_button1");
                // The notes are cast to NVARCHAR(255) for the comparison. MAX picks the newest
                // request carrying these notes.
                object id = Db("SELECT MAX(sys_request_id) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@n", new SqlParameter("@n", notes));
                Assert.Equal("picker25", Db("SELECT sys_assignedto FROM request WHERE sys_request_id=@id", new SqlParameter("@id", id)));
                Assert.Equal(group, Db("SELECT sys_assignedtoanalgroup FROM request WHERE sys_request_id=@id", new SqlParameter("@id", id)));
            }
            finally
            {
                Db("UPDATE [user] SET sys_requestassign=@a, sys_analgroupaccesssite=@s WHERE sys_username='admin'", new SqlParameter("@a", assign), new SqlParameter("@s", access));
            }
        }

        [Fact]
        public void CompanyChosenInThePopupIsSavedWithTheNewEndUser()
        {
            // Spaces are removed from the company and user names, and the site is named after its
            // company plus "/North".
            string company = Unique("Co").Replace(" ", ""), site = company + "/North", name = Unique("eu").Replace(" ", "");
            Db("INSERT INTO company (sys_company_id) VALUES (@c); INSERT INTO site (sys_siteid, sys_company_id) VALUES (@s, @c)", new SqlParameter("@c", company), new SqlParameter("@s", site));
            SiteClient c = SiteClient.Analyst();
            c.Get("SysApplication.aspx");
            // The current company setting is kept so the finally can put it back.
            string level = c.Fields()["ddCompany"];
            // Turns the company setting on, which shows the company field the test needs.
            c.Post(SiteClient.Values("ddCompany", "true"), "imgSave");
            try
            {
                c.Get("EUserInfoUser.aspx");
                Page user = Read(c);
                string url = Open(user, Script(user.Html, "selectcom("));
                c.Get(url);
                var back = HandBack(user, Read(c), Script(c.Html, "window.opener.effect_com('" + company + "'"));
                Assert.Equal(company, back["sys_company_idH"][1]);

                // The save button is found by its title, since the page does not give it a fixed
                // name.
                string save = Regex.Match(user.Html, "<input type=\"image\" name=\"([^\"]+)\"[^>]*title=\"Save\"").Groups[1].Value;
                // The site sent with the new user belongs to the company chosen in the pop-up.
                Save(c, user, back, new Dictionary<string, string> { { "textsys_field1", name }, { "sys_siteidH", site } }, save);
                Assert.Equal(company, Db("SELECT sys_company_id FROM euser WHERE sys_eusername=@n AND sys_siteid=@s", new SqlParameter("@n", name), new SqlParameter("@s", site)));
            }
            finally
            {
                c.Get("SysApplication.aspx");
                c.Post(SiteClient.Values("ddCompany", level), "imgSave");
            }
        }

        [Fact]
        public void PriorityChosenForABusinessRuleCriterionIsStored()
        {
            string name = Unique("Rule25");
            SiteClient c = SiteClient.Analyst();
            c.Get("SysBRInfo.aspx?sys_businessrule_id=&sys_businessrule_type=r");
            // Takes the value of the ddField option whose text begins "sys_requestpriority ". The
            // space keeps longer names with the same start from matching.
            string field = Regex.Match(c.Html, "<select id=\"ddField\".*?<option value=\"([^\"]*)\">\\s*sys_requestpriority ", RegexOptions.Singleline).Groups[1].Value;
            // Posting back with the field chosen and the name filled rebuilds the page with the
            // priority picker.
            c.PostBack("ddField", "", new Dictionary<string, string> { { "ddField", field }, { "textName", name } });
            Page rule = Read(c);
            string url = Open(rule, Script(rule.Html, "selectpriority('sel')"));
            Assert.Equal("SelPriority.aspx?element=sel", url);

            c.Get(url);
            // Takes the first priority the pop-up offers, from its effect_priority link, where the
            // argument is quoted with &#39; entities.
            string priority = Regex.Match(c.Html, "effect_priority\\(&#39;([^&]+)&#39;").Groups[1].Value;
            var back = HandBack(rule, Read(c), Script(c.Html, "window.opener.effect_priority('" + priority + "'"));
            Assert.Equal(priority, back["textValueH"][1]);

            // Takes the value of the ddOp option whose text is "is".
            string op = Regex.Match(rule.Html, "<select id=\"ddOp\".*?<option value=\"([^\"]*)\">\\s*is\\s*<", RegexOptions.Singleline).Groups[1].Value;
            // imgAddSel adds the criterion to the rule, and the rule is stored under its name.
            Save(c, rule, back, new Dictionary<string, string> { { "ddOp", op } }, "imgAddSel");
            Assert.Equal(priority, Db("SELECT sys_brsel_value FROM businessrulesel INNER JOIN businessrule ON businessrule.sys_businessrule_id=businessrulesel.sys_businessrule_id WHERE sys_businessrule_name=@n AND sys_brsel_field='sys_requestpriority'", new SqlParameter("@n", name)));
        }
    }
}
