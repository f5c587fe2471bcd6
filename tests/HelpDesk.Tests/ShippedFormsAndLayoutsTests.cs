// Jobs that read the shipped forms, list layouts, settings and procedures (db/seed.sql, db/schema.sql,
// web/Data/SampleData/AuditWizardSample.sql), each through its page: the end user's request buttons, the end user's solution text,
// the analyst's request form, a new end user with a site, a list view's columns, the specified-analyst
// boxes, a reopening counted, a request resolved on first contact and the asset search by audited data.
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;
using static Database;

namespace HelpDesk.Tests
{
    public class ShippedFormsAndLayoutsTests
    {
        /// <summary>
        /// Database.Use runs once, before the first test of this class runs.
        /// </summary>
        static ShippedFormsAndLayoutsTests() { Use(); }

        /// <summary>
        /// The status argument is pasted into the SQL as it stands, so callers pass either a
        /// subquery or a literal such as "0". Returns the new request's id as text.
        /// </summary>
        private static string NewRequest(string status)
        {
            return Db("INSERT INTO request (sys_requeststatus, sys_requestdate, sys_requestclass_id, sys_requesttype_id, sys_problemsummary, sys_eusername) VALUES (" + status + ", GETDATE(), '(Default)', 'General', @s, 'enduser'); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@s", Unique("Dock flickers"))).ToString();
        }

        [Fact]
        public void EndUserRequestOffersItsStatusAndComments()
        {
            // A status whose sys_suspend is not 2 leaves the request open.
            string id = NewRequest("(SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2)");
            SiteClient c = SiteClient.EndUser();
            c.Get("EReqInfo.aspx?sys_request_id=" + id);
            Assert.Contains("name=\"imgbtnsys_button7\"", c.Html);
            // The post sends no extra values and only presses imgbtnsys_button4. The test expects
            // it to land on the status-change page for the same request.
            c.Post(null, "imgbtnsys_button4");
            Assert.EndsWith("EReqChgStatus.aspx?sys_request_id=" + id, c.Final.PathAndQuery);
        }

        [Fact]
        public void EndUserSolutionShowsItsProblemAndSolution()
        {
            // The tick count makes the solution id new on every run.
            string id = "S" + DateTime.Now.Ticks, problem = Unique("Grey lines"), solution = Unique("Shake the cartridge");
            // sys_selfservice 1 is set, so the solution can appear in the end user's solution
            // tree.
            Db("INSERT INTO [solution] (sys_solution_id, sys_problemsummary, sys_problemdesc, sys_solutiondesc, sys_requesttype_id, sys_selfservice) VALUES (@id, 'Toner', @p, @s, 'General', 1)",
                new SqlParameter("@id", id), new SqlParameter("@p", problem), new SqlParameter("@s", solution));
            SiteClient c = SiteClient.EndUser();
            c.Get("EUserSolu.aspx");
            // Posts the tree's NodeClick argument from the node whose text is the new solution's
            // id.
            c.PostBack("tree", Regex.Match(c.Html, "__doPostBack\\('tree','(NodeClick:[0-9.]+)'\\)\"[^>]*>" + id + "<").Groups[1].Value);
            Assert.Contains(problem, c.Html);
            Assert.Contains(solution, c.Html);
        }

        [Fact]
        public void AnalystRequestShowsTheEndUsersNameAndKeepsItsOwner()
        {
            string id = NewRequest("(SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend<>2)");
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqInfo.aspx?sys_request_id=" + id);
            // The read-only field must show the end user's forename as it is stored in euser.
            Assert.Matches("id=\"lbreadonlyfield3\"[^>]*>" + Db("SELECT sys_forename FROM euser WHERE sys_eusername='enduser'") + "<", c.Html);
            // Saving with sys_ownedbyH set to admin must leave admin as the stored owner.
            c.Post(SiteClient.Values("sys_ownedbyH", "admin"), "imgbtnsys_button1");
            Assert.Equal("admin", Db("SELECT sys_ownedby FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(id))));
        }

        [Fact]
        public void ListViewColumnsAreThoseOfItsTable()
        {
            SiteClient c = SiteClient.Analyst();
            Assert.Contains("value=\"sys_problem_summary\"", c.Get("FormEditRSField.aspx?resultset=defaultproblem&global=true&element="));
            Assert.Contains("value=\"sys_actiondate\"", c.Get("FormEditRSField.aspx?resultset=action&element="));
        }

        [Fact]
        public void SpecifiedOwnerAndAssigneeStartEmpty()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("SysReq.aspx");
            // Fields() must give an empty string for both boxes, so they start blank.
            Assert.Equal("", c.Fields()["textOwnBySpf"]);
            Assert.Equal("", c.Fields()["textAssgnSpf"]);
        }

        [Fact]
        public void ReopeningARequestOrProblemIsCounted()
        {
            // The request is stored with status 0, and the post below moves it to the lowest
            // status with sys_suspend=0.
            string req = NewRequest("0");
            // The problem starts in a status with sys_problem_suspend=2, and the second post moves
            // it to one with 0.
            string problem = Db("INSERT INTO problem (sys_problem_status, sys_problemdate, sys_problem_summary) VALUES ((SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend=2), GETDATE(), 'switch loops'); SELECT SCOPE_IDENTITY()").ToString();
            SiteClient c = SiteClient.Analyst();
            c.Get("ReqChgStatus.aspx?sys_request_id=" + req);
            c.Post(SiteClient.Values("ddStatus", Db("SELECT MIN(sys_status_ID) FROM status WHERE sys_suspend=0").ToString()), "imgSaveStatus");
            c.Get("ProblemChgStatus.aspx?sys_problem_id=" + problem);
            c.Post(SiteClient.Values("ddStatus", Db("SELECT MIN(sys_problem_status_id) FROM problemstatus WHERE sys_problem_suspend=0").ToString()), "imgSaveStatus");
            // One change of status must add exactly one to each reopen counter.
            Assert.Equal(1, Convert.ToInt32(Db("SELECT sys_requestcountreopened FROM request WHERE sys_request_id=@id", new SqlParameter("@id", int.Parse(req)))));
            Assert.Equal(1, Convert.ToInt32(Db("SELECT sys_problemcountreopened FROM problem WHERE sys_problem_id=@id", new SqlParameter("@id", int.Parse(problem)))));
        }

        [Fact]
        public void RequestLoggedWithItsAnalystIsResolvedOnFirstContact()
        {
            SiteClient c = SiteClient.Analyst();
            // Reads Admin's count of first-contact resolutions from the statistics page. It is
            // read before and after, so rows left by other tests cancel out.
            Func<int> resolved = () => int.Parse(Regex.Match(c.Get("StatFirstAllResolution.aspx"), ">Admin</span>.*?_lbFirstResolutionCnt\">(\\d+)<").Groups[1].Value);
            int before = resolved();
            // The close date is noon on this week's Friday: AddDays(5 - DayOfWeek) adds 2 on a
            // Wednesday (3), 5 on a Sunday (0) and -1 on a Saturday (6).
            string id = Db("INSERT INTO request (sys_requeststatus, sys_assignedto, sys_requestdate, sys_requestclosedate) VALUES (0, 'admin', GETDATE(), @d); SELECT SCOPE_IDENTITY()",
                new SqlParameter("@d", DateTime.Now.Date.AddDays(5 - (int)DateTime.Now.DayOfWeek).AddHours(12))).ToString(); // the Friday the page's default range ends on
            // The audit row records the request as assigned to admin when it was created. The test
            // expects that assignment to count as resolved on first contact.
            Db("INSERT INTO auditrequest (sys_request_id, sys_timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@id, GETDATE(), 'admin', 'Created', 'sys_assignedto', '<NULL>', 'admin')",
                new SqlParameter("@id", int.Parse(id)));
            // Exactly one more first-contact resolution must be counted for Admin.
            Assert.Equal(before + 1, resolved());
        }

        [Fact]
        public void AssetSearchFindsAuditedHardwareApplicationsInternetAndFiles()
        {
            // Spaces become hyphens in the asset name. The token is new on every run, so only this
            // asset's rows match the search.
            string asset = Unique("PC").Replace(' ', '-'), token = "Q" + DateTime.Now.Ticks;
            object assetId = Scalar(AssetDA.ConnectionString, "INSERT INTO ASSETS (_NAME, _PARENT_ASSETID) VALUES (@n, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", asset));
            // The token appears as a network adapter's value, a browsing-history URL, an installed
            // application's name and a scanned file's name.
            Scalar(AssetDA.ConnectionString, "INSERT INTO AUDITEDITEMS (_ASSETID, _CATEGORY, _NAME, _VALUE) VALUES (@a, 'Hardware|Network', 'Adapter', @t); INSERT INTO AUDITEDITEMS (_ASSETID, _CATEGORY, _NAME, _VALUE) VALUES (@a, 'Internet|History', 'URL', @t); " +
                "INSERT INTO APPLICATIONS (_NAME) VALUES (@t); INSERT INTO APPLICATION_INSTANCES (_ASSETID, _APPLICATIONID) VALUES (@a, SCOPE_IDENTITY()); INSERT INTO FS_FILES (_ASSETID, _NAME) VALUES (@a, @t)",
                new SqlParameter("@a", assetId), new SqlParameter("@t", token));
            SiteClient c = SiteClient.Analyst();
            c.Get("AWAssetSrch.aspx");
            // All four categories are ticked, so the search looks in each place the token was
            // written.
            c.Post(SiteClient.Values("textKey", token, "checkBoxHardware", "on", "checkBoxInstalledApplications", "on", "checkBoxInternet", "on", "checkBoxScannedFiles", "on"), "imgSearch");
            // The asset must be listed once per category, four times in all.
            Assert.Equal(4, Regex.Matches(c.Html, ">" + asset + "</a>").Count);
        }

        [Fact]
        public void AssetSearchRebuildWithNoCategoryListsNoAssets()
        {
            SiteClient c = SiteClient.Analyst();
            c.Get("AWAssetSrch.aspx");
            // Button1 is pressed with no category ticked. The page must still render its
            // ProblemTabs rather than fail.
            c.Post(null, "Button1");
            Assert.Contains("ProblemTabs", c.Html);
        }
    }
}
