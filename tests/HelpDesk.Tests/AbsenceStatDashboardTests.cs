// Page markup, through the running site: the analyst absence statistics take
// the analyst, approver and status from their pop-ups into the hidden boxes the run filters by; the dashboard
// shows each count beside its own caption.
using System.Collections.Generic;
using System.Data.SqlClient;
using Xunit;
using static Database;
using static HelpDesk.Tests.SelectPopupTests;

namespace HelpDesk.Tests
{
    /// <summary>
    /// Two end-to-end tests drive the running site as the analyst through SiteClient, with the
    /// pop-up helpers from SelectPopupTests standing in for the browser. The first seeds two
    /// absences, one for Admin and one for a new user. It fills the approver, status and analyst
    /// boxes through their pop-ups' hand-backs and runs the statistics, expecting only Admin's
    /// absence in the result. The second reads the dashboard and checks that each count link is
    /// followed directly by its caption. The static constructor calls Use once, before the first
    /// test of the class runs.
    /// </summary>
    public class AbsenceStatDashboardTests
    {
        static AbsenceStatDashboardTests() { Use(); }

        [Fact]
        public void AbsenceStatisticsFilterByTheAnalystChosenInThePopup()
        {
            // Two distinct reasons: the first is recorded against Admin and must appear in the
            // run, the second against a freshly made user and must not.
            string mine = Unique("Leave"), other = Unique("Away");
            Db("UPDATE [user] SET sys_statsaccess=0 WHERE sys_username='admin'");
            // Both rows start and end now and carry status 1, the value the Approved status
            // hand-back yields below, so the status filter keeps both and only the analyst filter
            // can tell them apart.
            Db("INSERT INTO userunavail (sys_username, sys_userunavailreason_id, sys_userunavail_startdatetime, sys_userunavail_enddatetime, sys_status_id) VALUES ('Admin', @m, GETDATE(), GETDATE(), 1); " +
               "INSERT INTO userunavail (sys_username, sys_userunavailreason_id, sys_userunavail_startdatetime, sys_userunavail_enddatetime, sys_status_id) VALUES (@u, @o, GETDATE(), GETDATE(), 1)",
                new SqlParameter("@m", mine), new SqlParameter("@o", other), new SqlParameter("@u", Unique("absent")));
            SiteClient c = SiteClient.Analyst();
            c.Get("StatUserAbsence.aspx");
            var stat = Read(c);
            // The tempered pattern allows no closing div between the hidden div's opening tag and
            // the box's id, so each box must lie inside a display:none block.
            foreach (string twin in new[] { "sys_usernameH", "sys_approverH", "sys_status_idH" })
                Assert.Matches("<div style=\"display:none\">(?:(?!</div>)[\\s\\S])*id=\"" + twin + "\"", stat.Html);
            // The approver button's script must open the users' pop-up aimed at tbApprover.
            Assert.Contains("element=tbApprover", Open(stat, Script(stat.Html, "selectuser('tbApprover')")));
            // Calling effect_user for tbApprover with Admin must write Admin into the hidden
            // approver box.
            Assert.Equal("Admin", HandBack(stat, null, "effect_user('Admin', 'Admin', 'tbApprover')")["sys_approverH"][1]);
            c.Get(Open(stat, Script(stat.Html, "sp_open('SelAbsenceStatus.aspx'")));
            // The status pop-up's Approved choice calls back into the opener and must write 1 into
            // the hidden status box.
            Assert.Equal("1", HandBack(stat, Read(c), Script(c.Html, "window.opener.effect_absencestatus('Approved'"))["sys_status_idH"][1]);
            // The analyst chosen in the users' pop-up limits the run to that analyst's absence.
            c.Get(Open(stat, Script(stat.Html, "selectuser('tbAnalyst')")));
            // Adds Admin to the pop-up's destination list and calls handback, as the user's pick
            // would.
            var analyst = HandBack(stat, Read(c), "document.getElementById('RadListBoxDestination').options.add({ text: 'Admin', value: 'Admin' }); handback();");
            Assert.Equal("Admin", analyst["sys_usernameH"][1]);
            // Posts the page with the hand-back's values and no extra fields, pressing imgRun.
            Save(c, stat, analyst, new Dictionary<string, string>(), "imgRun");
            // Admin's reason appears and the other user's does not, which shows the run is limited
            // to the chosen analyst.
            Assert.Contains(mine, c.Html);
            Assert.DoesNotContain(other, c.Html);
        }

        [Fact]
        public void DashboardCountsStandBesideTheirCaptions()
        {
            Db("UPDATE [user] SET sys_userallowmonitor='1' WHERE sys_username='admin'");
            SiteClient c = SiteClient.Analyst();
            c.Get("Dashboard.aspx");
            // Each key is the id tail of a dashboard count link; each value is the caption that
            // must follow it.
            var captions = new Dictionary<string, string> {
                { "hlMyAssgnReq", "My Assigned Requests" }, { "hlMyOwnedReq", "My Owned Requests" }, { "hlMyTask", "My Tasks" },
                { "hlMyAssgnProblem", "My Assigned Problems" }, { "hlMyAssgnChg", "My Assigned Changes" }, { "hlMyChgAppr", "My Change Approvals" },
                { "hlAllOpenReq", "All Open Requests" }, { "hlUnAssgnReq", "Unassigned Requests" }, { "hlMissResp", "Missed Response Requests" },
                { "hlOnHoldReq", "Requests on Hold" }, { "hlOutSLA", "Requests Outside SLA" }, { "hlReqL3", "Requests at Level 3" },
                { "hlReqL2", "Requests at Level 2" }, { "hlReqL1", "Requests at Level 1" },
                { "hlAllOpenProblem", "All Open Problems" }, { "hlOnHoldProblem", "Problems on Hold" }, { "hlOutSLAProblem", "Problems Outside SLA" },
                { "hlProblemL3", "Problems at Level 3" }, { "hlProblemL2", "Problems at Level 2" }, { "hlProblemL1", "Problems at Level 1" },
                { "hlAllOpenChg", "All Open Changes" }, { "hlChgThisWk", "Changes Starting This Week" }, { "hlChgOD", "Overdue Changes" },
                { "hlTDLogReq", "Requests Logged Today" }, { "hlTDClsReq", "Requests Closed Today" }, { "hlAvrReq", "Average Daily Requests past 30 days" } };
            // For hlMyTask this needs `_hlMyTask_0"…>3</a> My Tasks<`: tag-free link text, one
            // space, an optional opening span, then the caption ended by optional whitespace and a
            // tag, so a caption cannot match as the prefix of a longer one.
            foreach (var link in captions)
                Assert.Matches("_" + link.Key + "_0\"[^>]*>[^<]*</a> (?:<span[^>]*>)?" + link.Value + "\\s*<", c.Html);
        }
    }
}
