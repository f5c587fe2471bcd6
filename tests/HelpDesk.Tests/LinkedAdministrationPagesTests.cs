// The pages the first commit links to and lacks, through the running site.
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;

namespace HelpDesk.Tests
{
    /// <summary>
    /// No static constructor here: each test that queries directly calls Database.Use first and
    /// reads DataCommon.ConnectionString. The tests share rows such as admin, enduser and the Minor
    /// change type with the site.
    /// </summary>
    public class LinkedAdministrationPagesTests
    {
        [Fact]
        public void AdministratorAddsAndRemovesACustomFieldAndRefusesAnExistingName()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("DataDesign.aspx?table=site");
            Assert.Contains("sys_siteid", c.Html);
            // The page must add the column with a usr_ prefix, so the name floor becomes
            // usr_floor.
            c.Post(new Dictionary<string, string> { { "tbxName", "floor" }, { "ddType", "Integer" } }, "btnAdd");
            Assert.Contains("Added usr_floor.", c.Html);
            Database.Use();
            // The query throws if the column is missing, so simply running it proves the add
            // reached the site table.
            Database.Scalar(DataCommon.ConnectionString, "SELECT usr_floor FROM site");
            c.Post(new Dictionary<string, string> { { "tbxName", "floor" } }, "btnAdd");
            Assert.Contains("The field usr_floor already exists.", c.Html);
            // A name that starts with a digit must be refused with a message that names the rule.
            c.Post(new Dictionary<string, string> { { "tbxName", "9lives" } }, "btnAdd");
            Assert.Contains("starts with a letter", c.Html);
            c.Post(new Dictionary<string, string> { { "ddCustom", "usr_floor" } }, "btnDel");
            Assert.Contains("Removed usr_floor.", c.Html);
            // Once the column is removed, the same query must now fail with SqlException.
            Assert.Throws<SqlException>(() => Database.Scalar(DataCommon.ConnectionString, "SELECT usr_floor FROM site"));
        }

        [Fact]
        public void AdministratorListsEndUsersByCompany()
        {
            Database.Use();
            string colleague = Database.Unique("colleague").Replace(" ", "");
            // The colleague is filed under company 77, which the filtered list below asks for.
            Database.Scalar(DataCommon.ConnectionString, "INSERT INTO euser (sys_eusername, sys_forename, sys_company_id) VALUES (@u, 'Cora', '77')", new SqlParameter("@u", colleague));
            SiteClient c = SiteClient.Analyst();
            c.Get("UGEUser.aspx");
            Assert.Contains("EUserInfoUser.aspx?sys_eusername=enduser\"", c.Html);
            Assert.Contains("EUserInfoUser.aspx?sys_eusername=" + colleague + "\"", c.Html);
            c.Get("UGEUser.aspx?com=77&dept=0");
            Assert.Contains("Cora", c.Html);
            Assert.Contains("EUserInfoUser.aspx?sys_eusername=" + colleague + "\"", c.Html);
            // With com=77 and dept=0, enduser must drop out of the list while the colleague stays.
            Assert.DoesNotContain("sys_eusername=enduser\"", c.Html);
        }

        [Fact]
        public void AdministratorCreatesAReportRunsItAndExportsItsRows()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("Reporing.aspx?newreport=true");
            // A new report opens its property page in a frame with an empty sys_report_id, which
            // the next request loads directly.
            Assert.Contains("src=\"ReportMngProperty.aspx?sys_report_id=\"", c.Html);
            c.Get("ReportMngProperty.aspx?sys_report_id=");
            // Saving with an empty name must be refused before anything is stored.
            c.Post(new Dictionary<string, string> { { "textName", "" } }, "btnSave");
            Assert.Contains("Please enter the report's name.", c.Html);
            // Choosing euser in ddTable posts back first, so the save can then pick
            // euser.sys_eusername from lbFields.
            c.PostBack("ddTable", "", new Dictionary<string, string> { { "ddTable", "euser" } });
            c.Post(new Dictionary<string, string> { { "textName", "End users" }, { "ddType", "Grid" }, { "lbFields", "euser.sys_eusername" } }, "btnSave");
            Assert.Contains("Saved.", c.Html);
            Database.Use();
            // MAX picks the newest report with this name, since earlier runs may have left others
            // under the same name.
            string strId = Database.Scalar(DataCommon.ConnectionString, "SELECT MAX(sys_report_id) FROM report WHERE sys_report_name = 'End users'").ToString();
            Assert.Contains("value=\"End users\"", c.Html);
            c.Get("Reporing.aspx");
            Assert.Contains("href=\"ReportRun.aspx?sys_report_id=" + strId + "\"", c.Html);
            c.Get("ReportRun.aspx?sys_report_id=" + strId);
            Assert.Contains("End users", c.Html);
            Assert.Contains("enduser", c.Html);
            c.Get("ReportRun.aspx?sys_report_id=" + strId + "&export=CSV");
            // The CSV export must open with the quoted column header and hold enduser as a quoted
            // value.
            Assert.StartsWith("\"sys_eusername\"", c.Html);
            Assert.Contains("\"enduser\"", c.Html);
            // Binary exports are read as bytes through Http, since Html holds text. Only the first
            // byte of the spreadsheet is checked.
            byte[] xls = c.Http.GetByteArrayAsync("ReportRun.aspx?sys_report_id=" + strId + "&export=XLS").Result;
            Assert.Equal(0xD0, xls[0]);
            byte[] pdf = c.Http.GetByteArrayAsync("ReportExpPdf.aspx?sys_report_id=" + strId).Result;
            // The first four bytes must be the PDF header.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
        }

        [Fact]
        public void AReportWithoutLayoutIsRefused()
        {
            Database.Use();
            Database.Scalar(DataCommon.ConnectionString, "INSERT INTO report (sys_report_name, sys_report_group, sys_report_content) VALUES ('Bare', 'request', '<report />')");
            // MAX over all reports picks the row just inserted, as long as no other report was
            // added in between.
            string strId = Database.Scalar(DataCommon.ConnectionString, "SELECT MAX(sys_report_id) FROM report").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportRun.aspx?sys_report_id=" + strId);
            // The content holds no header, detail or filter, so the run page must refuse it with
            // the no-layout message.
            Assert.Contains("The report has no layout.", c.Html);
        }

        [Fact]
        public void StatisticsPageIsSentAsPdf()
        {
            SiteClient c = SiteClient.Analyst();
            // The statistics page is converted by name and must come back as a PDF.
            byte[] pdf = c.Http.GetByteArrayAsync("ReportPagePdf.aspx?page=StatByCom&name=Companies").Result;
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
        }
            [Fact]
        public void AdministratorSavesACompanysMailSettings()
        {
            Database.Use();
            // Deleting first lets the insert succeed even when an earlier run left MailCo in
            // place.
            Database.Scalar(DataCommon.ConnectionString, "DELETE FROM company WHERE sys_company_id = 'MailCo'");
            Database.Scalar(DataCommon.ConnectionString, "INSERT INTO company (sys_company_id) VALUES ('MailCo')");
            SiteClient c = SiteClient.Analyst();
            c.Get("UGCompanyMail.aspx?sys_company_id=MailCo");
            // A port that is not a number must be refused, with the server value posted alongside
            // it.
            c.Post(new Dictionary<string, string> { { "outemailsmtpserver", "127.0.0.1" }, { "outemailsmtpport", "twenty" } }, "btnSave");
            Assert.Contains("The port must be a number.", c.Html);
            c.Post(new Dictionary<string, string> { { "outemailsmtpserver", "127.0.0.1" }, { "outemailsmtpport", "25" } }, "btnSave");
            Assert.Contains("Saved.", c.Html);
            // The stored port is compared as the text 25.
            Assert.Equal("25", Database.Scalar(DataCommon.ConnectionString, "SELECT outemailsmtpport FROM company WHERE sys_company_id = 'MailCo'"));
            c.Get("UGCompanyMail.aspx?sys_company_id=MailCo");
            // Reopening the page must show the saved server in its input.
            Assert.Contains("value=\"127.0.0.1\"", c.Html);
        }

        [Fact]
        public void AdministratorAddsAndRemovesAChangeTypesApprover()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("LibChgTypeCabTemplate.aspx?sys_changetype=Minor");
            c.Post(new Dictionary<string, string> { { "ddUser", "Admin" } }, "btnAddUser");
            Assert.Contains("UserInfo.aspx?sys_username=Admin\"", c.Html);
            // Adding the same analyst twice must be refused with the duplicate message.
            c.Post(new Dictionary<string, string> { { "ddUser", "Admin" } }, "btnAddUser");
            Assert.Contains("is already in the approver list.", c.Html);
            Database.Use();
            string strId = Database.Scalar(DataCommon.ConnectionString, "SELECT MAX(sys_changeapproval_id) FROM changeapprovaltemplate WHERE sys_changetype = 'Minor'").ToString();
            c.Post(new Dictionary<string, string> { { "ddApprover", strId } }, "btnDel");
            // The count must reach 0, so Minor must have had no approver rows before this test
            // added Admin.
            Assert.Equal(0L, System.Convert.ToInt64(Database.Scalar(DataCommon.ConnectionString, "SELECT COUNT(*) FROM changeapprovaltemplate WHERE sys_changetype = 'Minor'")));
        }

        [Fact]
        public void AdministratorReadsAndDeletesAnExternalDatabaseImportLog()
        {
            // The Ticks suffix gives the log file a new name on every run, under the
            // web/Data/Export folder of Database.Root.
            string strFile = System.IO.Path.Combine(Database.Root, "web/Data/Export/AD_EUser9001" + System.DateTime.Now.Ticks + ".txt");
            System.IO.File.WriteAllText(strFile, "Import Begin At: now");
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlImportExternalDBVWLog.aspx?sys_db_id=9001&sys_name=Ext");
            // The log page must link to the file through a query containing file=AD_EUser9001, and
            // the opened file must show its text.
            c.Get(SiteClient.Link(c.Html, "file=AD_EUser9001"));
            Assert.Contains("Import Begin At: now", c.Html);
            // ddFile posts the bare file name, not the full path. After the delete the file must
            // be gone from disk.
            c.Post(new Dictionary<string, string> { { "ddFile", System.IO.Path.GetFileName(strFile) } }, "btnDel");
            Assert.False(System.IO.File.Exists(strFile));
        }
            [Fact]
        public void AdministratorAddsAndRemovesARequestXmlExportTag()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("UtlExportReqXMLFormat.aspx");
            c.Post(new Dictionary<string, string> { { "tbxTag", "1st" } }, "btnAdd");
            // A tag that begins with a digit must be refused as an XML tag name.
            Assert.Contains("is not a valid XML tag name.", c.Html);
            c.Post(new Dictionary<string, string> { { "tbxTag", "Caller" }, { "ddField", "sys_requestdate" } }, "btnAdd");
            Assert.Contains("Added Caller.", c.Html);
            c.Post(new Dictionary<string, string> { { "tbxTag", "Caller" } }, "btnAdd");
            // The same tag name must be refused even when no field is posted with it.
            Assert.Contains("The tag Caller is already in use.", c.Html);
            Database.Use();
            string strId = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_requestexportxml_id FROM requestexportxml WHERE sys_xmltagname = 'Caller' AND sys_datafield = 'sys_requestdate'").ToString();
            c.Post(new Dictionary<string, string> { { "ddTag", strId } }, "btnDel");
            // Null means no Caller row remains after the delete.
            Assert.Null(Database.Scalar(DataCommon.ConnectionString, "SELECT sys_requestexportxml_id FROM requestexportxml WHERE sys_xmltagname = 'Caller'"));
        }

        [Fact]
        public void AnalystAddsAndRemovesAWhiteboardNote()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysWhiteBoard.aspx");
            c.Post(new Dictionary<string, string> { { "tbxSubject", "Server down at noon" }, { "tbxEnd", "not a date" } }, "btnAdd");
            // The subject is posted with an end value that is not a date; the page must refuse it
            // before storing anything.
            Assert.Contains("Please enter a valid date.", c.Html);
            c.Post(new Dictionary<string, string> { { "tbxSubject", "Server down at noon" }, { "tbxEnd", "2030-01-01" } }, "btnAdd");
            c.Get("SysWhiteBoard.aspx");
            Assert.Contains("Server down at noon", c.Html);
            Database.Use();
            // MAX picks admin's newest whiteboard note, which is the one added above.
            string strId = Database.Scalar(DataCommon.ConnectionString, "SELECT MAX(sys_whiteboard_id) FROM whiteboard WHERE sys_whiteboarduser = 'admin'").ToString();
            c.Post(new Dictionary<string, string> { { "ddWB", strId } }, "btnDel");
            // The response to the delete must no longer show the subject.
            Assert.DoesNotContain("Server down at noon", c.Html);
        }
            [Fact]
        public void AdministratorSavesTheSolutionFormsTree()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("FormEditTree.aspx?form=solution&reqclass=&element=tree");
            c.Post(new Dictionary<string, string> { { "textwidth", "wide" } }, "btnSave");
            // A width that is not a number must be refused.
            Assert.Contains("The width must be a number.", c.Html);
            c.Post(new Dictionary<string, string> { { "textwidth", "240" }, { "textcaption", "Categories" } }, "btnSave");
            // A valid save must redirect to FormDesigner.aspx. Reopening the editor must then show
            // both saved values.
            Assert.Contains("FormDesigner.aspx", c.Final.AbsolutePath);
            c.Get("FormEditTree.aspx?form=solution&reqclass=&element=tree");
            Assert.Contains("value=\"240\"", c.Html);
            Assert.Contains("value=\"Categories\"", c.Html);
        }
            [Fact]
        public void AdministratorSavesTheExchangeOnlineSettingsWithoutSigningIn()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("ExchangeOAuth.aspx");
            c.Post(new Dictionary<string, string> { { "textclientid", "app-1" }, { "textexchangeusername", "helpdesk" } }, "btnSave");
            // A mailbox without the email form must be refused.
            Assert.Contains("The mailbox must be an email address.", c.Html);
            c.Post(new Dictionary<string, string> { { "textclientid", "app-1" }, { "textexchangeusername", "helpdesk@example.test" } }, "btnSave");
            // Sign-in cannot reach the service, yet the client id must still be stored in the
            // setting table.
            Assert.Contains("cannot be reached", c.Html);
            Database.Use();
            Assert.Equal("app-1", Database.Scalar(DataCommon.ConnectionString, "SELECT sys_setting_value FROM setting WHERE sys_setting_name = 'clientid'"));
        }
            [Fact]
        public void AdministratorEditsAReportsLabel()
        {
            Database.Use();
            // The report's header holds a single label1 element with the text Old title.
            Database.Scalar(DataCommon.ConnectionString, "INSERT INTO report (sys_report_name, sys_report_group, sys_report_content) VALUES ('Labelled', 'request', '<report name=\"Labelled\"><header><label1 left=\"5\" top=\"5\">Old title</label1></header><detail /><filter /></report>')");
            string strId = Database.Scalar(DataCommon.ConnectionString, "SELECT MAX(sys_report_id) FROM report").ToString();
            SiteClient c = SiteClient.Analyst();
            // element=label1 opens the editor for that label in the report's screen view.
            c.Get("ReportLayoutLB.aspx?view=screen&sys_report_id=" + strId + "&global=&element=label1");
            Assert.Contains("value=\"Old title\"", c.Html);
            c.Post(new Dictionary<string, string> { { "textText", "" } }, "btnSave");
            // An empty label text must be refused.
            Assert.Contains("Please enter the label's text.", c.Html);
            c.Post(new Dictionary<string, string> { { "textText", "New title" } }, "btnSave");
            Assert.Contains("ReportMngLayout.aspx", c.Final.AbsolutePath);
            // After the save redirects to the layout page, the stored XML must hold the new text
            // inside label1.
            Assert.Contains(">New title</label1>", Database.Scalar(DataCommon.ConnectionString, "SELECT sys_report_content FROM report WHERE sys_report_id = " + strId).ToString());
        }
            [Fact]
        public void AnalystWhoMayMonitorOpensTheDashboard()
        {
            Database.Use();
            // The monitor flag is set on admin before the dashboard is opened and is left set
            // afterwards.
            Database.Scalar(DataCommon.ConnectionString, "UPDATE [user] SET sys_userallowmonitor = 1 WHERE sys_username = 'admin'");
            SiteClient c = SiteClient.Analyst();
            c.Get("DashboardLargeSize.aspx");
            Assert.Contains("All Open Requests", c.Html);
            Assert.Contains("hlAllOpenReq", c.Html);
        }
    }
}
