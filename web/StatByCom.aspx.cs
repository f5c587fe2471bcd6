/*
 * Builds a statistics page that counts service requests per company over a chosen date range. It
 * then shows the counts both in a grid and in a bar chart. The first request checks the user,
 * fills the metric drop-down and reads filters and dates from the query string into controls.
 * Every postback then runs one pipeline in order: GetData runs SQL into dsData, UpdateList binds
 * the grid to it, and LoadChart charts one chosen column of it. The hidden filter text boxes and
 * the ViewState values saved on first load are the state that carries the filters between
 * requests.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.DirectoryServices;
using System.ComponentModel;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Shared.Styles;
using Telerik.Web.UI;

public partial class StatByCom : System.Web.UI.Page
{
    #region Controls
    
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    protected global::System.Web.UI.WebControls.Label Label1;
    
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    
    protected global::System.Web.UI.WebControls.Label lbAnalyst;
    
    protected global::System.Web.UI.WebControls.TextBox tbAnalyst;
    
    protected global::System.Web.UI.WebControls.Label Label2;
    
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    
    protected global::System.Web.UI.WebControls.Label lbAnalGrp;
    
    protected global::System.Web.UI.WebControls.TextBox tbGrp;
    
    protected global::System.Web.UI.WebControls.Label lbSite;
    
    protected global::System.Web.UI.WebControls.TextBox tbSite;
    
    protected global::System.Web.UI.WebControls.ImageButton imgRun;
    
    protected global::Telerik.Web.UI.RadGrid dgResult;
    
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddGrpBy;
    
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    
    protected global::System.Web.UI.WebControls.TextBox sys_siteidH;
    
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoanalgroupH;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    #endregion

    /// <summary>
    /// Holds the per-company results that GetData fills on each postback; UpdateList and LoadChart
    /// both read it, so GetData must run before either of them.
    /// </summary>
    private DataSet dsData;

    /// <summary>
    /// Typed view of the request's profile, obtained by casting Context.Profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Typed view of the running application object, obtained by casting
    /// Context.ApplicationInstance.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    #region Page Events
    private void Page_Init()
    {
    }

    /// <summary>
    /// The first request sets up controls only and runs no query; data is fetched only on
    /// postbacks, through MyInit.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!this.IsPostBack)
        {
            // The user row is needed below for both stats-access flags, which are copied into
            // ViewState.
            System.Data.DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
            if ((dsUser == null) || (dsUser.Tables.Count <= 0) || (dsUser.Tables[0].Rows.Count <= 0)
               || (dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1"))
            {
                // The response stops when no user row is found or when the row's sys_statsaccess
                // value is "1".
                Response.End();
            }

            // Check to see if this is analyst company level
            if (SysDA.GetSettingValue("appcompanylevel", Application) != "true")
            {
                // The page only serves output when the appcompanylevel setting is exactly the
                // string "true"; any other value, including a missing one, stops the response.
                Response.End();
            }

            // Set up the drp
            DropDownItem ddi = new DropDownItem("Current Open", "CountOfOpen");
            // Each item's value must equal a column name in dsData, because LoadChart keeps only
            // the column whose name matches the selected value.
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("Opened In Range", "OpenedInRange");
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("Re-Opened In Range", "ReOpenedInRange");
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("Closed In Range", "ResolvedInRange");
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("Achieved Target", "ResolvedInTarget");
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("Missed Target", "ResolvedOutTarget");
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("No Target Set", "NoTargetSet");
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("Closed By 1st Assign", "1AssignCount");
            ddGrpBy.Items.Add(ddi);

            ddi = new DropDownItem("Closed By Later Assign", "No1AssignCount");
            ddGrpBy.Items.Add(ddi);

            // Preselects "Current Open", so the first chart after a postback plots CountOfOpen
            // unless the user picks another metric.
            ddGrpBy.SelectedItemIndex = 0;

            // Saved in ViewState because GetData runs on later postbacks and no longer has the
            // user row; "0" there means no site restriction applies.
            ViewState["sys_statsaccess"] = dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString();

            ViewState["sys_statsaccesssite"] = dsUser.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();

            // Read on postbacks by GridCell to format the two average-duration columns.
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

            // Runs only on the first request; control values set here persist through view state
            // into later postbacks.
            InitCtrl();
        }
        else
        {
            // Any postback, whether from the run button or the drop-down, reruns the whole query,
            // grid and chart pipeline.
            MyInit();
        }
    }
    #endregion

    #region Private
    /// <summary>
    /// Sets labels from the application terms and seeds the date pickers and filter boxes from the
    /// query string.
    /// </summary>
    private void InitCtrl()
    {
        // normal Analyst case
        this.lbTTL.Text = Application["apprequestterm"] + " Statistics by " + Application["appcompanyterm"];

        string from = LayUtil.GetQueryString(Request, "from");
        // The default start is two months back plus one day from today's date; for example, from
        // the 10th of a month it gives the 11th of the month two months earlier.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
        if (from != "")
        {
            try
            {
                // A value that will not parse is ignored by the empty catch, so the default date
                // already assigned stays in place.
                dpFrom.Value = DateTime.Parse(from);
            }
            catch { }

        }

        string to = LayUtil.GetQueryString(Request, "to");
        // The default end is the current moment; GetData later widens it to the last second of
        // that day.
        dpTo.Value = DateTime.Now;
        if (to != "")
        {
            try
            {
                dpTo.Value = DateTime.Parse(to);
            }
            catch { }
        }

        lbAnalyst.Text = Application["appuserterm"].ToString();
        lbAnalGrp.Text = Application["appuserterm"] + " Group";
        lbSite.Text = Application["appsiteterm"].ToString();

        string user = LayUtil.GetQueryString(Request, "user");
        if (user != "")
        {
            tbAnalyst.Text = user;
            // The hidden box gets the same value as the visible one, because GetData filters only
            // on the hidden boxes.
            sys_assignedtoH.Text = user;
        }

        string group = LayUtil.GetQueryString(Request, "group");
        if (group != "")
        {
            tbGrp.Text = group;
            sys_assignedtoanalgroupH.Text = group;
        }

        string site = LayUtil.GetQueryString(Request, "site");
        if (site != "")
        {
            tbSite.Text = site;
            sys_siteidH.Text = site;
        }

        // display the Y value for bar chart
        chartReq.Tooltips.Format = TooltipStyle.Custom;
        // This custom tooltip token is resolved through the "MY_VALUE" entry that LoadChart puts
        // into the chart's LabelHash.
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

        // set font to all the controls
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// The order matters: UpdateList and LoadChart both read dsData, which only GetData assigns.
    /// </summary>
    private void MyInit()
    {
        GetData();
        UpdateList();
        LoadChart();
    }

    /// <summary>
    /// Runs one query with a row for each company and one column for each metric, then derives two
    /// extra columns in memory. It also runs a second query over requests with no client. One
    /// filter fragment, strQuery, is appended to every subquery, so all metrics honour the same
    /// site, analyst and group filters. The command's parameters are shared by all of those
    /// subqueries.
    /// </summary>
    private void GetData()
    {
        System.Data.SqlClient.SqlCommand sqlCmd = new System.Data.SqlClient.SqlCommand();
        sqlCmd.CommandType = System.Data.CommandType.Text;

        StringBuilder strQuery = new StringBuilder();
        // With access mode "0", only the optional site box filters by site. Any other mode limits
        // requests to sites linked to the current user in analsite, and the site box can narrow
        // that further.
        if (this.ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (this.sys_siteidH.Text != "")
            {
                strQuery.Append(" AND request.sys_siteid = @sys_siteid");
                sqlCmd.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        else
        {
            strQuery.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            sqlCmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (this.sys_siteidH.Text != "")
            {
                strQuery.Append(" AND request.sys_siteid = @sys_siteid");
                sqlCmd.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }

        // Each filter is added only when its hidden box is non-empty, so an empty box means no
        // restriction on that field.
        if (this.sys_assignedtoH.Text != "")
        {
            strQuery.Append(" AND sys_assignedto = @sys_assignedto");
            sqlCmd.Parameters.AddWithValue("@sys_assignedto", this.sys_assignedtoH.Text);
        }
        if (this.sys_assignedtoanalgroupH.Text != "")
        {
            strQuery.Append(" AND sys_assignedtoanalgroup = @sys_assignedtoanalgroup");
            sqlCmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", this.sys_assignedtoanalgroupH.Text);
        }

        // A status counts as closed when its sys_suspend is 2; every other status counts as open.
        string strOpenedStatuses = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) ";
        string strClosedStatuses = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2)) ";

        StringBuilder sqlQuery = new StringBuilder();
        sqlQuery.Append("SELECT sys_company_id, ");
        // A request belongs to a company when the company id followed by '/' occurs anywhere in
        // the end user's sys_eclient_id; for example, company "A1" matches "A1/Sales". CountOfOpen
        // ignores the date range.
        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0 AND ");
        sqlQuery.Append(strOpenedStatuses);
        sqlQuery.Append(")");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS CountOfOpen ,");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0) AND request.sys_requestdate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS OpenedInRange, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0) AND request.sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ReOpenedInRange, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0 AND ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ResolvedInRange, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0 AND ");
        sqlQuery.Append(strClosedStatuses);
        // A closed request meets target when its close date is on or before sys_resolve and misses
        // it when the close date is after. A row where neither comparison holds, such as one with
        // a null sys_resolve, lands in neither count.
        sqlQuery.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate <= request.sys_resolve");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ResolvedInTarget, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0 AND ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate > request.sys_resolve");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ResolvedOutTarget, ");

        // Averages the stored minute values over closed requests in range; AVG skips null values
        // and returns null when no rows match.
        sqlQuery.Append("(SELECT avg(request.sys_request_hdmins) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append("AND charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0 AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS [HDMins], ");

        sqlQuery.Append("(SELECT avg(request.sys_request_24mins) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append("AND charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0 AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS [24Mins], ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (charindex(company.sys_company_id + '/', euser.sys_eclient_id) <> 0 AND ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        // Counts closed requests whose audit trail shows at most one change to sys_assignedto,
        // which means they were closed without being reassigned.
        sqlQuery.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");
        sqlQuery.Append("FROM [company] ");

        sqlQuery.Append(" ORDER BY sys_company_id");

        // Widens the picked dates to whole days: from starts at midnight and to ends at 23:59:59,
        // so BETWEEN includes every request on the last day.
        DateTime from = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        DateTime to = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");
        sqlCmd.Parameters.AddWithValue("@DateFrom", from);
        sqlCmd.Parameters.AddWithValue("@DateTo", to);

        sqlCmd.CommandText = sqlQuery.ToString();
        // The company rows come back ordered by sys_company_id, which is the row order for both
        // grid and chart.
        dsData = LayUtilDA.GetDSCMD(sqlCmd);

        #region Add 2 field for counting
        // Add 1 fields
        DataTable table = dsData.Tables[0];
        DataColumn column = new DataColumn();
        column.DataType = System.Type.GetType("System.Int32");
        column.ColumnName = "NoTargetSet";
        column.AutoIncrement = false;
        column.Caption = "NoTargetSet";
        column.ReadOnly = false;
        column.Unique = false;
        table.Columns.Add(column);

        // Add 1 fields
        column = new DataColumn();
        column.DataType = System.Type.GetType("System.Int32");
        column.ColumnName = "No1AssignCount";
        column.AutoIncrement = false;
        column.Caption = "No1AssignCount";
        column.ReadOnly = false;
        column.Unique = false;
        table.Columns.Add(column);


        foreach (System.Data.DataRow dr in table.Rows)
        {
            // Closed requests that fell into neither the in-target nor the out-of-target count;
            // for example, 10 closed with 6 in target and 3 out gives 1.
            dr["NoTargetSet"] = int.Parse(dr["ResolvedInRange"].ToString()) - (int.Parse(dr["ResolvedInTarget"].ToString()) + int.Parse(dr["ResolvedOutTarget"].ToString()));
            // Closed requests that had more than one assignment change; for example, 10 closed
            // with 7 closed by the first assignee gives 3.
            dr["No1AssignCount"] = int.Parse(dr["ResolvedInRange"].ToString()) - int.Parse(dr["1AssignCount"].ToString());
        }

        #endregion

        #region To calcualte total figure
        // To Get the total figure of the unassigned euser
        sqlCmd = new System.Data.SqlClient.SqlCommand();
        sqlCmd.CommandType = System.Data.CommandType.Text;

        // strQuery is reused unchanged in this second command, so every parameter it names must be
        // added again to the new command under the same conditions.
        if (this.ViewState["sys_statsaccesssite"].ToString() != "0")
        {
            sqlCmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
        }
        if (this.sys_siteidH.Text != "")
        {
            sqlCmd.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
        }

        if (this.sys_assignedtoH.Text != "")
        {
            sqlCmd.Parameters.AddWithValue("@sys_assignedto", this.sys_assignedtoH.Text);
        }
        if (this.sys_assignedtoanalgroupH.Text != "")
        {
            sqlCmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", this.sys_assignedtoanalgroupH.Text);
        }

        sqlQuery = new StringBuilder();
        sqlQuery.Append("SELECT sys_company_id, ");
        // These subqueries count requests with no matching end user, or whose end user has no
        // client id, using the right join so that such requests are kept.
        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null OR euser.sys_eclient_id IS NULL) AND ");
        sqlQuery.Append(strOpenedStatuses);
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS CountOfOpen ,");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND request.sys_requestdate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS OpenedInRange, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND request.sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ReOpenedInRange, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ResolvedInRange, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate <= request.sys_resolve");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ResolvedInTarget, ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate > request.sys_resolve");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS ResolvedOutTarget, ");

        sqlQuery.Append("(SELECT avg(request.sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(") AND euser.sys_eclient_id IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS [HDMins], ");

        sqlQuery.Append("(SELECT avg(request.sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(") AND euser.sys_eclient_id IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(") AS [24Mins], ");

        sqlQuery.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
        sqlQuery.Append(strClosedStatuses);
        sqlQuery.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sqlQuery.Append(strQuery.ToString());
        sqlQuery.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");
        sqlQuery.Append("FROM [company] ");


        sqlCmd.Parameters.AddWithValue("@DateFrom", from);
        sqlCmd.Parameters.AddWithValue("@DateTo", to);


        sqlCmd.CommandText = sqlQuery.ToString();
        // The query result is stored in dsTotal.
        DataSet dsTotal = LayUtilDA.GetDSCMD(sqlCmd);
        #endregion

    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }

    private void dg_InitializeRow(Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    /// <summary>
    /// Rebuilds the grid's settings and columns on every postback, because the columns are created
    /// in code and are cleared before being added again.
    /// </summary>
    private RadGrid SetDG()
    {
        dgResult.Visible = true;
        dgResult.EnableViewState = true;
        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = System.Web.UI.WebControls.GridLines.None;
        dgResult.Skin = "Default";
        dgResult.ShowFooter = true;
        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;
        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        // Without clearing first, each postback would append a second copy of every column.
        dgResult.Columns.Clear();
        AddColumn("sys_company_id", Application["appcompanyterm"].ToString(), "80px", HorizontalAlign.Left, false, dgResult);
        AddColumn("CountOfOpen", "Current Open", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInTarget", "Achieved Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dgResult);
        // The field names "hdmins" and "24mins" are also the values that GridCell tests to decide
        // when to apply duration formatting.
        AddColumn("hdmins", "Avg Duration", "70px", HorizontalAlign.Right, false, dgResult);
        AddColumn("24mins", "Avg Duration 24hr", "70px", HorizontalAlign.Right, false, dgResult);

        dgResult.ID = "dgResult";

        return dgResult;
    }

    private void UpdateList()
    {
        // update from the Session
        SetDG();
        // The grid binds to the DataSet's first table, which holds the company rows that GetData
        // returned.
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Adds one template column whose cells are drawn by GridCell. A true bSum value centres the
    /// column, adds a footer Sum aggregate and sets a group-by total expression; otherwise the
    /// given alignment applies. The dgResult parameter hides the page field of the same name.
    /// </summary>
    private void AddColumn(
        string strField,
        string strHeading,
        string strWidth,
        System.Web.UI.WebControls.HorizontalAlign align,
        bool bSum,
        RadGrid dgResult)
    {
        GridTemplateColumn column = new GridTemplateColumn();
        column.UniqueName = strField;
        column.DataField = strField;
        column.HeaderText = strHeading;
        column.AllowFiltering = false;
        column.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum)
        {
            column.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            column.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // For "CountOfOpen" headed "Current Open", this yields "CountOfOpen [Current Open] ,
            // Sum(CountOfOpen) GroupTotal [Total] Group By CountOfOpen".
            column.GroupByExpression = column.DataField + " [" + column.HeaderText +
            "] , Sum(" + column.DataField + ") GroupTotal [Total] Group By " + column.DataField;
            column.Aggregate = GridAggregateFunction.Sum;
        }
        else
        {
            column.ItemStyle.HorizontalAlign = align;
        }

        column.Groupable = false;
        // Each cell gets a fresh label from GridCell, which reads strField from the bound row
        // during data binding.
        column.ItemTemplate = new GridCell(this, strField);
        column.HeaderStyle.Width = new Unit(strWidth);

        dgResult.Columns.Add(column);
    }
    #endregion

    /// <summary>
    /// The handler body is empty; the refresh happens because the postback makes Page_Load call
    /// MyInit.
    /// </summary>
    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }

    #region Chart

    private void LoadChart()
    {
        // A copy is taken because columns are removed below, and that must not affect the grid's
        // table in dsData.
        DataTable objDs = dsData.Tables[0].Copy();
        if (objDs.Rows.Count > 0)
        {
            this.ddGrpBy.Visible = true;
            chartReq.Width = new Unit("600px");
            chartReq.Height = new Unit("450px");

            string strGroupBy = ddGrpBy.SelectedValue;

            Hashtable labelHash = new Hashtable();

            // The loop walks backwards so that RemoveAt does not shift the columns still to be
            // visited.
            for (int i = objDs.Columns.Count - 1; i >= 0; i--)
            {
                DataColumn dc = objDs.Columns[i];

                // Keeps only the company id column, matched by caption, and the selected metric
                // column; the caption of a DataColumn equals its name unless set otherwise.
                if (dc.Caption != "sys_company_id" && dc.ColumnName != strGroupBy)
                {
                    objDs.Columns.RemoveAt(i);
                }
            }

            // Registers the renderer under the key that the "<MY_VALUE>" tooltip format from
            // InitCtrl looks up.
            labelHash.Add("MY_VALUE", new MyLabelRendererStatByCom(objDs, "sys_company_id", strGroupBy));

            chartReq.LabelHash = labelHash;
            // Set up data source
            chartReq.DataSource = objDs;
            chartReq.DataBind();
        }
    }

    /// <summary>
    /// The handler body is empty; a value change that posts back triggers Page_Load, which rebinds
    /// the chart for the new selection.
    /// </summary>
    protected void ddGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }
    #endregion

    /// <summary>
    /// A cell template that gives each grid cell a Label bound to one field of the row. It keeps
    /// the page so that it can read the duration display setting from the page's ViewState.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatByCom ParentPage;
        private string strField;

        public GridCell(StatByCom pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        } //End sub

        public void InstantiateIn(Control container)
        {
            Label lbCtrl = new Label();

            // The ID is built from the field name, so each column's labels have a distinct ID
            // within their row's naming container.
            lbCtrl.ID = "lb" + strField;
            lbCtrl.DataBinding += new EventHandler(this.lb_DataBinding);
            container.Controls.Add(lbCtrl);

        } //End sub

        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink lb = (HyperLink)(sender);
            GridDataItem Container = (GridDataItem)(lb.NamingContainer);
            lb.Text = ((DataRowView)Container.DataItem)[strField].ToString();
        } //End sub

        /// <summary>
        /// Reads the field from the row's DataRowView. The two average columns become display text
        /// through RequestDA.Mins2Time, using the statsdurationdisplay value saved on first load;
        /// all other fields are shown as their plain string value.
        /// </summary>
        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)(sender);
            GridDataItem Container = (GridDataItem)(lb.NamingContainer);
            if (strField == "hdmins" || strField == "24mins")
            {
                lb.Text = RequestDA.Mins2Time(((DataRowView)Container.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                lb.Text = ((DataRowView)Container.DataItem)[strField].ToString();
            }
        }

    } //End class
}
