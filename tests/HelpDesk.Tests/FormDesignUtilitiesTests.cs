// The form designer's list views, searches and entry links and the utilities' flat log, through the running site:
// a designed list view or search field changes the request list or search, the designer's links open their
// editors, and the CSV import's log link opens the log.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// These tests change the designer's saved XML or files and put back the saved values in
    /// finally blocks.
    /// </summary>
    public class FormDesignUtilitiesTests
    {
        /// <summary>
        /// Use runs once, in the static constructor, before any test in this class.
        /// </summary>
        static FormDesignUtilitiesTests() { Database.Use(); }

        /// <summary>
        /// A site row is inserted first, then a request at that site. The request id from
        /// SCOPE_IDENTITY comes back as text.
        /// </summary>
        private static string NewRequestAtNewSite(string site)
        {
            Db("INSERT INTO site (sys_siteid) VALUES (@s)", new SqlParameter("@s", site));
            return Db("INSERT INTO request (sys_requestdate, sys_problemsummary, sys_siteid) VALUES (GETDATE(), 'list view', @s); SELECT SCOPE_IDENTITY()", new SqlParameter("@s", site)).ToString();
        }

        [Fact]
        public void ListViewColumnChangesTheRequestList()
        {
            // Each test gets its own site name, so the request can be found by that text alone.
            string site = Unique("Site"), id = NewRequestAtNewSite(site);
            // Admin's own request list layout is read now so that the finally block can write it
            // back unchanged.
            object xml = Db("SELECT sys_request_resultset_xml FROM [user] WHERE sys_username='admin'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                // The editor opens for element field4 of the request result set, with an empty
                // global parameter.
                c.Get("FormEditRSField.aspx?global=&resultset=request&element=field4");
                // The column is pointed at the site table and headed "Where it is", then saved
                // with the imgSave button.
                c.Post(new Dictionary<string, string> { { "ddDispTableName", "site" }, { "textHeading", "Where it is" } }, "imgSave");
                c.Get("UserRequest.aspx?filter=all");
                Assert.Contains(">Where it is</th>", c.Html);
                // The link with the request id is followed by any number of plain cells and then a
                // cell holding the site name, so the new column must appear later in that same
                // row.
                Assert.Matches("sys_request_id=" + id + "\"[^>]*>" + id + "</a></td>(<td>[^<]*</td>)*<td>" + site + "</td>", c.Html);
            }
            finally
            {
                Db("UPDATE [user] SET sys_request_resultset_xml=@x WHERE sys_username='admin'", new SqlParameter("@x", xml));
            }
        }

        [Fact]
        public void DesignedSearchFieldSearchesRequests()
        {
            string site = Unique("Site"), id = NewRequestAtNewSite(site);
            // The request search form's XML is kept so that the designed field can be removed
            // afterwards.
            object xml = Db("SELECT sys_searchformprofile_xml FROM searchformprofile WHERE sys_searchformprofile_id='request'");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormEditSysField.aspx?searchform=request");
                // The new field is bound to sys_siteid and placed at left 220, top 264.
                c.Post(new Dictionary<string, string> { { "ddFieldName", "sys_siteid" }, { "textCaption", "Site" }, { "textLeft", "220" }, { "textTop", "264" } }, "imgSave");
                c.Get("SrchReq.aspx");
                // sys_field5 is the input name that the search page expects for the designed
                // field. Because the site name belongs to this request only, exactly one result is
                // expected.
                c.Post(new Dictionary<string, string> { { "sys_field5", site } }, "btnSearch");
                Assert.Contains("1 found", c.Html);
                Assert.Contains("ReqInfo.aspx?sys_request_id=" + id + "\"", c.Html);
            }
            finally
            {
                Db("UPDATE searchformprofile SET sys_searchformprofile_xml=@x WHERE sys_searchformprofile_id='request'", new SqlParameter("@x", xml));
            }
        }

        [Fact]
        public void CsvImportsFlatLogOpensFromItsLink()
        {
            // Spaces are removed from the Unique value to form the file name, and the file goes
            // into web/Data/Import under Root, where the mapping page looks it up by name.
            string file = Unique("flat").Replace(" ", "") + ".csv", path = Path.Combine(Root, "web", "Data", "Import", file);
            // There is one data row, with an empty sys_eusername and an email built from the file
            // name. The failure line in the log can therefore be traced to this file.
            File.WriteAllText(path, "sys_eusername,sys_email\n," + file + "@example.org\n");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UtlImportEUserMapping.aspx?filename=" + file);
                // Each CSV column is mapped to the field of the same name.
                c.Post(new Dictionary<string, string> { { "ddsys_eusername", "sys_eusername" }, { "ddsys_email", "sys_email" } }, "imgSave");
                // The page must now show a GetAttachment link whose text starts with a word
                // character.
                Assert.Matches("GetAttachment.aspx\\?fn=[^\"]*\"[^>]*>\\w", c.Html);
                c.Get(SiteClient.Link(c.Html, "GetAttachment.aspx?fn="));
                // The log line expected holds the email, a tab, and the message about the empty
                // sys_eusername field.
                Assert.Contains(file + "@example.org\t)  sys_eusername field is empty or null", c.Html);
            }
            finally
            {
                // The CSV is deleted whether or not the assertions pass.
                File.Delete(path);
            }
        }

        [Fact]
        public void CopyToDefaultLeavesTheListsOnDoNotCopy()
        {
            // The default survey list and admin's own survey list are both saved, because the copy
            // overwrites the first and the setup edits the second.
            object def = Db("SELECT sys_resultsetprofile_xml FROM resultsetprofile WHERE sys_resultsetprofile_id='defaultsurvey'");
            object own = Db("SELECT sys_survey_resultset_xml FROM [user] WHERE sys_username='admin'");
            string heading = Unique("Survey");
            // Admin's heading "ID" is replaced with a new heading, so the copied default can be
            // recognised by it.
            Db("UPDATE [user] SET sys_survey_resultset_xml=REPLACE(sys_survey_resultset_xml, 'heading=\"ID\"', @h) WHERE sys_username='admin'", new SqlParameter("@h", "heading=\"" + heading + "\""));
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("FormDesignerResultSetCopyToDef.aspx");
                // ddReq must start on the empty "(Do Not Copy)" option. Only ddSurvey is posted,
                // so only the survey list is copied.
                Assert.Matches("<select id=\"ddReq\"[^>]*>\\s*<option value=\"\" selected=\"selected\">\\s*\\(Do Not Copy\\)", c.Html);
                c.Post(new Dictionary<string, string> { { "ddSurvey", "Admin" } }, "imgSave");
                Assert.Contains("Updated.", c.Html);
                // The default survey profile now contains admin's changed heading.
                Assert.Contains(heading, (string)Db("SELECT sys_resultsetprofile_xml FROM resultsetprofile WHERE sys_resultsetprofile_id='defaultsurvey'"));
            }
            finally
            {
                Db("UPDATE resultsetprofile SET sys_resultsetprofile_xml=@x WHERE sys_resultsetprofile_id='defaultsurvey'", new SqlParameter("@x", def));
                Db("UPDATE [user] SET sys_survey_resultset_xml=@x WHERE sys_username='admin'", new SqlParameter("@x", own));
            }
        }

        [Fact]
        public void DesignersAddLinksOpenTheirEditors()
        {
            SiteClient c = SiteClient.Analyst();
            // Each key is a piece of link text to follow, and each value is the page that the link
            // must reach. Keys that contain "=" are links from the result-set designer; the others
            // are links from the user request form designer.
            var editors = new Dictionary<string, string> { { "FormEditLabel", "FormEditLabel" }, { "FormEditUsrField", "FormEditUsrField" }, { "FormEditROField", "FormEditROField" },
                { "FormEditTab", "FormEditTab" }, { "FormEditImageBrowser", "FormEditImageBrowser" },
                { "FormEditRSField.aspx?resultset=problem", "FormEditRSField" }, { "toelementtype=filter", "FormEditFilter" } };
            foreach (var e in editors)
            {
                // The designer is loaded again on every pass because the previous pass navigated
                // away to an editor.
                c.Get(e.Key.Contains("=") ? "FormDesignerResultSet.aspx?resultset=problem" : "FormDesigner.aspx?form=userrequest&reqclass=(Default)");
                c.Get(SiteClient.Link(c.Html, e.Key));
                Assert.EndsWith(e.Value + ".aspx", c.Final.AbsolutePath);
                // The text "Exception" anywhere in the editor's HTML counts as a failed page.
                Assert.DoesNotContain("Exception", c.Html);
            }
        }

        [Fact]
        public void PreviewAndFieldsUserListShowNoPasswordColumn()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormDesignerResultSet.aspx?resultset=request");
            // The preview link comes from the request result-set designer and must arrive at
            // FormEditRSPrv.aspx.
            c.Get(SiteClient.Link(c.Html, "FormDesignerRSSave.aspx?toelementtype=preview"));
            Assert.EndsWith("FormEditRSPrv.aspx", c.Final.AbsolutePath);
            Assert.DoesNotContain("sys_userpwd", c.Html);
            // The field editor lists users; Admin must be among them while no sys_userpwd column
            // appears.
            c.Get("FormEditSysField.aspx?form=userrequest&reqclass=(Default)&brand=&element=sys_field1");
            Assert.Contains(">Admin<", c.Html);
            Assert.DoesNotContain("sys_userpwd", c.Html);
        }
    }
}
