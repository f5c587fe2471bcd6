// Jobs that read the shipped schema, forms and settings (db/schema.sql, db/seed.sql), each through its page: a task
// made from a request type's template is open, a solution is deleted from its form, the request settings' auto-assign
// choice, the administrator's Dashboard button, the Utilities menu's request export to a database, the administrator's
// place in a restricted report's users, and an analyst's hourly rate as the labour cost.
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Database.Use runs once, from the static constructor, before the first test in this class
    /// reaches the database.
    /// </summary>
    public class ShippedSchemaAndSettingsTests
    {
        static ShippedSchemaAndSettingsTests() { Use(); }

        [Fact]
        public void TaskFromARequestTypesTemplateIsOpen()
        {
            // The template row's actiondesc is the request type name itself, so finding that name
            // on the analyst's task page shows that a task was made from this type's template.
            string type = Unique("Cabling");
            Db("INSERT INTO requesttype (sys_requesttype_id) VALUES (@t)", new SqlParameter("@t", type));
            Db("INSERT INTO requesttypeactions (sys_requesttype_id, sys_actiontype_id, actiondesc) VALUES (@t, 'Cabling', @t)", new SqlParameter("@t", type));
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqInfo.aspx?reqclass=(Default)");
            // The type goes into both the dropdown and its hidden H field before the save button
            // imgbtnsys_button1 is pressed.
            c.Post(SiteClient.Values("textsys_field16", type, "ddsys_requesttype_id1", type, "sys_requesttype_idH", type), "imgbtnsys_button1");
            // MAX picks the highest request id with this run's type, which is the request the end
            // user just saved.
            string id = Db("SELECT MAX(sys_request_id) FROM request WHERE sys_requesttype_id=@t", new SqlParameter("@t", type)).ToString();
            SiteClient a = SiteClient.Analyst();
            a.Get("UserTask.aspx?sys_request_id=" + id);
            Assert.Contains(type, a.Html);
        }

        [Fact]
        public void SolutionIsDeletedFromItsForm()
        {
            string id = Unique("Fan noise");
            Db("INSERT INTO solution (sys_solution_id, sys_solutiondesc, sys_requesttype_id) VALUES (@i, 'Clean the fan', '')", new SqlParameter("@i", id));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserSolu.aspx");
            // The regex finds the tree node whose text is the solution id and takes its NodeClick
            // argument, so the postback selects that node and opens the solution's form.
            c.PostBack("tree", Regex.Match(c.Html, "(NodeClick:[0-9.]+)[^>]*>" + id + "<").Groups[1].Value);
            // The delete button only opens the confirm dialog in the browser; the next post
            // presses the dialog's delete button directly.
            Assert.Contains("onclick=\"ShowDelConfirm(this);return false;\"", c.Html);
            c.Post(null, "dialogDelConfirm$imgDel");
            Assert.Null(Db("SELECT sys_solution_id FROM solution WHERE sys_solution_id=@i", new SqlParameter("@i", id)));
        }

        [Fact]
        public void RequestSettingsShowAutoAssignOffAndKeepIt()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysReq.aspx");
            // Saving the page unchanged must store the shown "false" under
            // appautopopulateassignedto.
            Assert.Equal("false", c.Fields()["ddAssgnDef"]);
            c.Post(null, "imgSave");
            Assert.Equal("false", Db("SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='appautopopulateassignedto'"));
        }

        [Fact]
        public void AdministratorsToolbarHoldsTheDashboard()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AnalystMenu.aspx");
            // The toolbar script registers each button in an ids map, so a 'Dashboard' key means
            // the administrator's toolbar has that button.
            Assert.Contains("ids['Dashboard']", c.Html);
        }

        [Fact]
        public void UtilitiesMenuOpensTheRequestExportToADatabase()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AnalystMenu.aspx");
            // The regex reads the Utilities button's id from the toolbar script, and posting it
            // back to UltraWebToolbar1 opens that menu, whose link to UtlExportReqDBInfo.aspx is
            // then followed.
            c.PostBack("UltraWebToolbar1", Regex.Match(c.Html, "ids\\['Utilities'\\] = '([0-9_]+)'").Groups[1].Value);
            c.Get(SiteClient.Link(c.Html, "UtlExportReqDBInfo.aspx"));
            Assert.Contains("name=\"dialogInfo$tbExternalField\"", c.Html);
        }

        [Fact]
        public void AdministratorIsAPermittedUserOfARestrictedReport()
        {
            // Both statements run in one batch, and MAX reads back the id of the restricted report
            // just inserted.
            string id = Db("INSERT INTO report (sys_report_name, sys_report_group, sys_report_content, sys_report_resaccess) VALUES (@n, 'request', '<report/>', 'true'); SELECT MAX(sys_report_id) FROM report",
                new SqlParameter("@n", Unique("Restricted"))).ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReportUsers.aspx?sys_report_id=" + id);
            // The Admin box is expected to be both ticked and disabled on the report's user list.
            Assert.Matches("name=\"[^\"]*\\$Admin\" disabled=\"disabled\" checked=\"checked\"", c.Html);
        }

        [Fact]
        public void AnalystsHourlyRateIsTheLabourCost()
        {
            // The name is "rate" plus the last six digits of the tick count; ticks ending in
            // 123456 give "rate123456".
            string user = "rate" + DateTime.Now.Ticks % 1000000;
            Db("INSERT INTO [user] (sys_username, sys_userpwd, sys_forename, sys_surname, sys_email, sys_disabled) VALUES (@u, 'x', 'Ann', 'Lee', 'ann@localhost', 0)", new SqlParameter("@u", user));
            SiteClient c = SiteClient.Analyst();
            c.Get("UserInfo.aspx?sys_username=" + user);
            // The value 25 goes into textsys_field6 on the user form and is saved with
            // sys_button1.
            c.Post(SiteClient.Values("textsys_field6", "25"), "sys_button1");
            c.Get("CostTransn.aspx?back=Req&sys_request_id=900");
            c.PostBack("ddLabourUser", "", SiteClient.Values("ddLabourUser", user));
            // Picking the user in ddLabourUser posts back, and the cost box must end in the rate
            // with two decimals, "25.00", whatever comes before it.
            Assert.EndsWith("25.00", c.Fields()["textLabourCost"]);
        }
    }
}
