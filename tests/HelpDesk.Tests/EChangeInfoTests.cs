// The end user's change page EChangeInfo.aspx through the running site (./run.sh test starts it at
// http://127.0.0.1:8080/): opened from the end user's change list, its fields shown, its form saved and
// read back from the database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class EChangeInfoTests
    {
        static EChangeInfoTests() { Database.Use(); }

        /// <summary>
        /// An open change of the end user "enduser" (its id), with end users allowed to view changes,
        /// as the administrator sets it on the security settings page.
        /// </summary>
        private static string NewChange(string summary)
        {
            SiteClient admin = SiteClient.Analyst();
            admin.Get("SysSecurity.aspx");
            admin.Post(new Dictionary<string, string> { { "ddEUserAllowViewChange", "true" } }, "imgSave");
            Assert.Equal("true", Db("SELECT sys_setting_value FROM setting WHERE sys_setting_name='appenduserallowviewchange'"));
            return Db("INSERT INTO change (sys_change_summary, sys_change_status, sys_changedate, sys_eusername) VALUES (@s, 1, GETDATE(), 'enduser'); SELECT MAX(sys_change_id) FROM change",
                new SqlParameter("@s", summary)).ToString();
        }

        /// <summary>The end user's session on the change page, opened from the link of the change list.</summary>
        private static SiteClient OpenFromList(string id)
        {
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserChange.aspx");
            string link = SiteClient.Link(c.Html, "EChangeInfo.aspx?sys_change_id=" + id);
            Assert.Equal("EChangeInfo.aspx?sys_change_id=" + id, link);
            c.Get(link);
            Assert.EndsWith("EChangeInfo.aspx", c.Final.AbsolutePath);
            return c;
        }

        [Fact]
        public void OpensFromTheListWithItsFields()
        {
            string summary = "Swap switch " + Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient c = OpenFromList(NewChange(summary));
            Assert.Equal(summary, c.Fields()["textsys_field1"]);
            Assert.Contains(">Open</span>", c.Html);
        }

        [Fact]
        public void SaveStoresTheEditAndGoesBackToTheList()
        {
            string id = NewChange("Patch the router");
            SiteClient c = OpenFromList(id);
            c.Post(new Dictionary<string, string> { { "textsys_field1", "Patch both routers" }, { "textsys_field2", "Out of hours" } }, "imgbtnsys_button1");
            Assert.EndsWith("EUserChange.aspx", c.Final.AbsolutePath);
            Assert.Equal("Patch both routers", Db("SELECT sys_change_summary FROM change WHERE sys_change_id=@id", new SqlParameter("@id", id)));
            Assert.Equal("Out of hours", Db("SELECT sys_change_description FROM change WHERE sys_change_id=@id", new SqlParameter("@id", id)));
        }

        [Fact]
        public void RefusesEmptyRequiredFieldAndUnknownChange()
        {
            string id = NewChange("Rename the share");
            // The end user's own layout of the change form, with the summary required.
            string form = Db("SELECT sys_formprofile_xml FROM formprofile WHERE sys_formprofile_id='change'").ToString()
                .Replace("userreq=\"false\" width=\"500\" caption=\"\"", "userreq=\"true\" width=\"500\" caption=\"Summary\"");
            Db("INSERT INTO userform (username, formtype, formname, formxml) VALUES ('enduser', 'change', '', @x)", new SqlParameter("@x", form));
            try
            {
                SiteClient c = OpenFromList(id);
                c.Post(new Dictionary<string, string> { { "textsys_field1", "" } }, "imgbtnsys_button1");
                Assert.Contains("You must enter a value in the \"Summary\" field.", System.Net.WebUtility.HtmlDecode(c.Html));
                Assert.Equal("Rename the share", Db("SELECT sys_change_summary FROM change WHERE sys_change_id=@id", new SqlParameter("@id", id)));

                c.Get("EChangeInfo.aspx?sys_change_id=99999");
                Assert.Contains("Couldn't find this Change", System.Net.WebUtility.HtmlDecode(c.Html));
            }
            finally
            {
                Db("DELETE FROM userform WHERE username='enduser' AND formtype='change'");
            }
        }
    }
}
