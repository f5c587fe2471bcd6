/*
 * Tests the data-access classes directly against the database, without going through the site.
 * Each test prepares rows with Database.Scalar or gets an application state from
 * Database.NewApplicationState, calls AppDA, SysDA, UserDA, RequestDA or AssetDA, and compares the
 * result with what it inserted or read straight from the tables. The constructor calls
 * Database.Use before every test, because xUnit creates a new instance of the class for each test.
 * The settings test writes the old title back in a finally block, so later tests see the same
 * setting.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Xunit;

/// <summary>The project's data classes against the SQL Server stand-in and the schema in db/.</summary>
public class DataTests
{
    public DataTests() { Database.Use(); }

    [Fact]
    public void Settings_rows_fill_application_state()
    {
        HttpApplicationState app = Database.NewApplicationState();
        Assert.True(new AppDA().LoadGlobalFrmDB(app));

        // The title in application state must equal the apptitle row read straight from the
        // setting table.
        Assert.Equal(Database.Scalar(DataCommon.ConnectionString, "SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='apptitle'"), app["apptitle"]);
        Assert.False(string.IsNullOrEmpty((string)app["apptheme"]));
        // The asset database's connection string must name the catalog stored under appawdbname.
        Assert.Contains("Initial Catalog=" + app["appawdbname"], AssetDA.ConnectionString);

        new AppDA().LoadDBVersion(app);
        // LoadDBVersion sets msde, which is expected to be false on this server.
        Assert.Equal(false, app["msde"]);
    }

    [Fact]
    public void Saved_setting_is_read_back()
    {
        HttpApplicationState app = Database.NewApplicationState();
        // Six hex characters from a new Guid make the saved title differ from the current one.
        string title = "Help desk " + Guid.NewGuid().ToString("N").Substring(0, 6);
        string old = (string)Database.Scalar(DataCommon.ConnectionString, "SELECT sys_setting_value FROM [setting] WHERE sys_setting_name='apptitle'");
        try
        {
            Assert.True(SysDA.SaveSettingValue("apptitle", title, app));
            new AppDA().LoadGlobalFrmDB(app);
            Assert.Equal(title, app["apptitle"]);
        }
        finally
        {
            // The old title is saved back through the same method, even when an assertion fails.
            SysDA.SaveSettingValue("apptitle", old, app);
        }
    }

    [Fact]
    public void Analyst_is_found_by_name()
    {
        DataSet ds = UserDA.GetUserInfo("admin");
        // The lookup is made with "admin" and the row holds "Admin", as stored.
        Assert.Equal("Admin", ds.Tables[0].Rows[0]["sys_username"]);
        Assert.Empty(UserDA.GetUserInfo("nobody").Tables[0].Rows);
    }

    [Fact]
    public void Request_linked_to_a_problem_comes_first_even_when_closed()
    {
        // The first status with sys_suspend=2 serves as the closed status for the request.
        string closed = Database.Scalar(DataCommon.ConnectionString, "SELECT sys_status_ID FROM status WHERE sys_suspend=2").ToString();
        string reqId = Database.Scalar(DataCommon.ConnectionString,
            "INSERT INTO request (sys_requeststatus, sys_requestdate) VALUES (@status, GETDATE()); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@status", int.Parse(closed))).ToString();
        // A random six-digit problem id. No problem row is inserted for it.
        string problemId = new Random().Next(100000, 999999).ToString();

        Assert.True(RequestDA.LinkReq2Problem(reqId, problemId));
        DataTable rows = RequestDA.GetOpenLinkReq4Problem(problemId).Tables[0];

        // The linked request must be the first row, flagged with LinkedProblem 1.
        Assert.Equal(reqId, rows.Rows[0]["sys_request_id"].ToString());
        Assert.Equal(1, Convert.ToInt32(rows.Rows[0]["LinkedProblem"]));
        // No row without the link may be closed. The closed request comes back only because it is
        // linked.
        Assert.DoesNotContain(rows.Select("LinkedProblem = 0"), r => r["sys_requeststatus"].ToString() == closed);
    }

    [Fact]
    public void Asset_and_its_audited_items_come_from_the_audit_procedures()
    {
        string assetId = Database.Scalar(AssetDA.ConnectionString,
            "INSERT INTO ASSETS (_NAME, _STOCKSTATUS, _LASTAUDIT) VALUES ('PC-TEST', 1, GETDATE()); SELECT SCOPE_IDENTITY()").ToString();
        Database.Scalar(AssetDA.ConnectionString, "INSERT INTO AUDITEDITEMS (_ASSETID, _CATEGORY, _NAME, _VALUE, _DISPLAYUNITS, _GROUPED) VALUES "
            + "(@asset, 'Hardware|Memory', 'Total', '8', 'GB', 0); INSERT INTO AUDITEDITEMS (_ASSETID, _CATEGORY, _NAME, _VALUE, _GROUPED) VALUES "
            + "(@asset, 'System', 'OS', 'Linux', 0)", new SqlParameter("@asset", int.Parse(assetId)));

        AssetObj asset = new AssetObj(AssetDA.GetAssetByID(int.Parse(assetId)).Tables[0].Rows[0]);
        Assert.Equal("PC-TEST", asset._name);
        // Stock status 1 must read back as STOCKSTATUS.inuse.
        Assert.Equal(STOCKSTATUS.inuse, asset._stockStatus);
        Assert.NotEqual(DateTime.MinValue, asset._lastAudit);

        // Only the Hardware category is requested. The 'Hardware|Memory' item matches and 'System'
        // does not, so exactly one item comes back.
        AuditedItemList items = new AuditedItemList(AssetDA.GetAssetAuditedData(asset._assetID, "Hardware").Tables[0]);
        AuditedItem memory = Assert.Single(items);
        Assert.Equal("8", memory.Value);
        Assert.Equal("GB", memory.DisplayUnits);
    }

    [Fact]
    public void Open_tasks_of_an_analyst_are_counted()
    {
        // "counter" plus up to five digits of the current ticks gives a user with no tasks at
        // first.
        string user = "counter" + DateTime.Now.Ticks % 100000;
        Assert.Equal(0, RequestDA.GetUserOpenActionCnt(user));
        Database.Scalar(DataCommon.ConnectionString, "INSERT INTO [action] (sys_username, sys_actionstatus, sys_actiondate) VALUES (@u, 0, GETDATE())", new SqlParameter("@u", user));
        // One open task (status 0) and one completed task (status 1) are added. Only the open task
        // may be counted.
        Database.Scalar(DataCommon.ConnectionString, "INSERT INTO [action] (sys_username, sys_actionstatus, sys_actiondate, sys_actioncompleteddate) VALUES (@u, 1, GETDATE(), GETDATE())", new SqlParameter("@u", user));
        Assert.Equal(1, RequestDA.GetUserOpenActionCnt(user));
    }

    [Fact]
    public void Due_time_is_found_for_an_allowance_with_seconds()
    {
        DateTime start = new DateTime(2024, 1, 8, 9, 0, 0);
        string due = null;
        // Runs on a task with a 10 s wait, so a calculation that never ends fails the test instead
        // of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => due = RequestDA.GetDurationTime(start.ToString(), TimeSpan.FromSeconds(90), new System.Collections.Generic.List<SusPeriod>())).Wait(TimeSpan.FromSeconds(10)), "no due time within 10 s");
        // With 90 s allowed and no suspension, the due time is the start plus 90 s.
        Assert.Equal(start.AddSeconds(90), DateTime.Parse(due));

        // A single suspension from 10.5 to 20 minutes after the start, which is 9.5 minutes long.
        System.Collections.Generic.List<SusPeriod> suspended = new System.Collections.Generic.List<SusPeriod> { new SusPeriod { dtStart = start.AddSeconds(630), dtEnd = start.AddMinutes(20), bEndNull = false } };
        Assert.True(System.Threading.Tasks.Task.Run(() => due = RequestDA.GetDurationTime(start.ToString(), TimeSpan.FromMinutes(60), suspended)).Wait(TimeSpan.FromSeconds(10)), "no due time within 10 s");
        // The 60 minutes plus the 9.5 suspended minutes give at least 69.5 minutes. Only this
        // lower bound is checked.
        Assert.True(DateTime.Parse(due) >= start.AddMinutes(69.5), due);
    }
}
