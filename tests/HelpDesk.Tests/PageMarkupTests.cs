// The pages' markup through the running site: each control where its code looks for it, raising the
// handler its code has, so that the job it serves runs from the page as a user starts it.
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class PageMarkupTests
    {
        /// <summary>
        /// Database.Use sits in the constructor, so it runs before every test: xUnit builds a new
        /// instance of the class for each test method.
        /// </summary>
        public PageMarkupTests() { Database.Use(); }

        /// <summary>The first group of the pattern's match in the page (a control's posted name).</summary>
        private static string Name(string html, string pattern)
        {
            // Singleline lets ".*?" run across the lines between a row's label and its button.
            // When the pattern does not match, the group is empty, so the caller gets "" rather
            // than an exception.
            return Regex.Match(html, pattern, RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>The administrator sets one drop-down of a settings page and saves it; returns its former value.</summary>
        internal static string Set(string page, string field, string value)
        {
            // The administrator signs in with a fresh client, so the settings change is made apart
            // from the session the test itself uses.
            SiteClient admin = SiteClient.Analyst();
            admin.Get(page);
            // The drop-down's value as served is read before the post, so callers can put it back
            // in a finally block and later tests see the setting unchanged.
            string old = admin.Fields()[field];
            // Only this field is given a new value, and the post is made as the imgSave button.
            admin.Post(SiteClient.Values(field, value), "imgSave");
            return old;
        }

        [Fact]
        public void EndUserRequestWithAttachmentsOnItsTabIsSaved()
        {
            // Unique names keep the rows of repeated runs from clashing with each other.
            string cls = Database.Unique("Att"), note = Database.Unique("paper jam");
            // The new class copies the end-user form of "(Default)". REPLACE adds ontab and
            // ontaborder attributes to the sys_button6 element so that its button shows on a tab.
            // The text changes only where the form holds exactly "<sys_button6 ".
            Db("INSERT INTO requestclass (sys_requestclass_id, sys_requestclass_desc, sys_requestclass_xmlenduserform) SELECT @p0, 'x', REPLACE(sys_requestclass_xmlenduserform, '<sys_button6 ', '<sys_button6 ontab=\"true\" ontaborder=\"0\" ') FROM requestclass WHERE sys_requestclass_id='(Default)'",
                new SqlParameter("@p0", cls));
            // End users may add attachments only while this security setting is "true". The old
            // value is put back in the finally block.
            string old = Set("SysSecurity.aspx", "ddEUserAttch", "true");
            try
            {
                SiteClient c = SiteClient.EndUser();
                c.Get("EReqInfo.aspx?reqclass=" + HttpUtility.UrlEncode(cls));
                // The tab's "Attachments (0)" label shows that the attachments control was
                // rendered for the new class.
                Assert.Contains("Attachments (0)", c.Html);
                // The request type goes in both the drop-down and its hidden field "H", and the
                // post is made as the save button imgbtnsys_button1.
                c.Post(SiteClient.Values("textsys_field16", note, "ddsys_requesttype_id1", "General", "sys_requesttype_idH", "General"), "imgbtnsys_button1");
                // Casting to NVARCHAR(255) lets the notes column be compared with "=". The unique
                // note is short enough to fit.
                Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM request WHERE CAST(sys_notes AS NVARCHAR(255))=@p0", new SqlParameter("@p0", note))));
            }
            finally
            {
                Set("SysSecurity.aspx", "ddEUserAttch", old);
            }
        }

        [Fact]
        public void UrgencyEditAndRequestClassLinkPostPastTheEmptyNameBox()
        {
            string name = Database.Unique("Urg");
            Db("INSERT INTO urgency (sys_urgency, sys_urgency_description) VALUES (@p0, 'Soon')", new SqlParameter("@p0", name));
            SiteClient c = SiteClient.Analyst();
            // A link whose script runs the page's validators first is held back by the empty name box.
            c.Get("LibUrgency.aspx");
            // The pattern finds the cell whose text is the new name, then the first __doPostBack
            // link after it whose target ends in btnEdit. &#39; is the HTML-escaped quote around
            // the target. PostBack raises that target directly.
            c.PostBack(Name(c.Html, ">" + Regex.Escape(name) + "<.*?href=\"javascript:__doPostBack\\(&#39;([^&]*btnEdit)&#39;"));
            // The edit dialog's name box is filled from the chosen row, which proves the postback
            // reached the server.
            Assert.Equal(name, c.Fields()["dialogInfo$textName"]);
            c.Get("LibReqClass.aspx");
            // The "(Default)" class's link is picked by its text and its empty event argument.
            c.PostBack(Name(c.Html, "href=\"javascript:__doPostBack\\(&#39;([^&]*btnEditPre)&#39;,&#39;&#39;\\)\"[^>]*>\\(Default\\)<"));
            Assert.Equal("(Default)", c.Fields()["dialogInfo$textClass"]);
        }

        [Fact]
        public void AnalystSkillsSavedFromTheTypeTree()
        {
            string type = Database.Unique("Skill");
            Db("INSERT INTO requesttype (sys_requesttype_id, sys_requesttype_depth) VALUES (@p0, 0)", new SqlParameter("@p0", type));
            SiteClient c = SiteClient.Analyst();
            c.Get("UGAnalyst.aspx");
            // The pattern goes from the Admin row's sys_username=Admin link to the first
            // btnEditSkillsPre after it. Post with null values presses that button with the fields
            // as served, which opens the skills dialog.
            c.Post(null, Name(c.Html, "sys_username=Admin\".*?name=\"([^\"]*btnEditSkillsPre)\""));
            // The tree's check box for the new type comes before its label. The regex allows any
            // tags between them and captures the digits-and-dots value that the box posts.
            string box = Name(c.Html, "name=\"dialogRequestTypes\\$treeRequestTypes\\$chk\" value=\"([\\d.]+)\" />\\s*(?:<[^>]+>\\s*)*" + Regex.Escape(type) + "<");
            // Posting that value under the tree's check-box name marks only this type as chosen,
            // and then the dialog's update button is pressed.
            c.Post(SiteClient.Values("dialogRequestTypes$treeRequestTypes$chk", box), "dialogRequestTypes$btnUpdateReqTypes");
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM userrequesttype WHERE sys_username='admin' AND sys_requesttype_id=@p0", new SqlParameter("@p0", type))));
            // Only the skill link is removed, so the admin's skills go back to what they were. The
            // requesttype row stays.
            Db("DELETE FROM userrequesttype WHERE sys_requesttype_id=@p0", new SqlParameter("@p0", type));
        }

        [Fact]
        public void AnalystAndGroupSitesShowTheirCompanyWithCompaniesOn()
        {
            // The site id is the company name, a slash and the site name, the form the pages use
            // for a company's sites.
            string company = Database.Unique("Co"), site = company + "/North";
            Db("INSERT INTO site (sys_siteid, sys_company_id) VALUES (@p0, @p1)", new SqlParameter("@p0", site), new SqlParameter("@p1", company));
            // The company column appears only while companies are switched on in the application
            // settings. The old setting is restored in the finally block.
            string old = Set("SysApplication.aspx", "ddCompany", "true");
            try
            {
                SiteClient c = SiteClient.Analyst();
                c.Get("UGAnalyst.aspx");
                c.Post(null, Name(c.Html, "sys_username=Admin\".*?name=\"([^\"]*btnEditSitePre)\""));
                // In the sites dialog the company's cell must come directly before the site's
                // cell.
                Assert.Matches(">" + company + "</td><td[^>]*>" + site + "<", c.Html);
                c.Get("UGAnalGroup.aspx");
                // The "Support" group's row is found by its link text, and its sites dialog is
                // opened the same way as the analyst's.
                c.Post(null, Name(c.Html, ">Support</a></td>.*?name=\"([^\"]*btnEditSitePre)\""));
                Assert.Matches(">" + company + "</td><td[^>]*>" + site + "<", c.Html);
            }
            finally
            {
                Set("SysApplication.aspx", "ddCompany", old);
            }
        }

        [Fact]
        public void CompanyHoursAndClosedPeriodSavedByTheirDialogsButtons()
        {
            string company = Database.Unique("Co");
            Db("INSERT INTO company (sys_company_id) VALUES (@p0)", new SqlParameter("@p0", company));
            SiteClient c = SiteClient.Analyst();
            c.Get("UGCompany.aspx");
            // The pattern starts at the company's own link, so btnEditWHPre opens the
            // working-hours dialog of this company and not of another row.
            c.Post(null, Name(c.Html, ">" + company + "</a>.*?name=\"([^\"]*btnEditWHPre)\""));
            // Only Monday's open and close boxes are posted, and ImageButton2 is the dialog's
            // save.
            c.Post(SiteClient.Values("dialogHours$tMonOpen", "07:15", "dialogHours$tMonClose", "15:45"), "dialogHours$ImageButton2");
            // Monday's times are stored as open1 and close1 in the company's working-hours XML.
            Assert.Contains("<open1>07:15</open1><close1>15:45</close1>", (string)Db("SELECT sys_workinghours_xml FROM company WHERE sys_company_id=@p0", new SqlParameter("@p0", company)));
            c.Post(null, Name(c.Html, ">" + company + "</a>.*?name=\"([^\"]*btnEditCPPre)\""));
            // textOP "Add" makes the closed-period dialog insert a new period rather than edit
            // one.
            c.Post(SiteClient.Values("textOP", "Add", "dialogCPInfo$dateStart", "2031-05-01", "dialogCPInfo$dateEnd", "2031-05-03"), "dialogCPInfo$ImageButton3");
            Assert.Equal(1, Convert.ToInt32(Db("SELECT COUNT(*) FROM suspend WHERE sys_company_id=@p0", new SqlParameter("@p0", company))));
            // The closed-period list holds each period's own delete button.
            c.Post(null, Name(c.Html, "name=\"(dialogCP\\$dgCPList[^\"]*btnSusDel)\""));
            Assert.Equal(0, Convert.ToInt32(Db("SELECT COUNT(*) FROM suspend WHERE sys_company_id=@p0", new SqlParameter("@p0", company))));
        }
    }
}
