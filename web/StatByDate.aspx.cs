/*
 * Builds a per-period table of request counts and average durations over a chosen date range, then
 * shows it in a Telerik grid and an Infragistics chart. The first GET checks the user's stats
 * access, fills the period drop-down and stores access flags and a duration display setting in
 * ViewState; only postbacks compute data. On a postback, GetData runs one single-row SQL query per
 * period through GetDataRow and appends each result to dtData. UpdateList then binds the grid from
 * it, and LoadChart reshapes it for the chart. The nested GridCell template renders each grid cell
 * as a label.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Text.RegularExpressions;
using Infragistics.WebUI;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.ListControls;

public partial class StatByDate : System.Web.UI.Page
{
    /// <summary>
    /// Rows built for the current request, one per period. It starts null because a new page
    /// instance serves each request, and the first GetDataRow result supplies its schema.
    /// </summary>
    private DataTable dtData;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, before the session "User" value is read below.
        LayUtil.CheckLoginUser(Session, Response);

        if (IsPostBack == false)
        {
            DataSet dsAccess = UserDA.GetUserInfo(Session["User"].ToString());

            // The page stops here when the user has no info row, or when that row's
            // sys_statsaccess is "1".
            if (dsAccess == null ||
                dsAccess.Tables.Count <= 0 ||
                dsAccess.Tables[0].Rows.Count <= 0 ||
                dsAccess.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }
            // The values "Daily", "Weekly" and "Monthly" are the exact strings GetData compares
            // against ddPeriod.SelectedValue.
            Infragistics.Web.UI.ListControls.DropDownItem dditem = new Infragistics.Web.UI.ListControls.DropDownItem("Daily", "Daily");
            ddPeriod.Items.Add(dditem);
            dditem = new Infragistics.Web.UI.ListControls.DropDownItem("Weekly", "Weekly");
            ddPeriod.Items.Add(dditem);
            dditem = new Infragistics.Web.UI.ListControls.DropDownItem("Monthly", "Monthly");
            ddPeriod.Items.Add(dditem);
            // Index 1 makes "Weekly" the default. A "period" query value can override it in
            // InitCtrl.
            ddPeriod.SelectedItemIndex = 1;

            // Kept in ViewState because postbacks skip this branch, and GetDataRow and GridCell
            // read these values on those later requests.
            ViewState["sys_statsaccess"] = dsAccess.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            ViewState["sys_statsaccesssite"] = dsAccess.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
            InitCtrl();
        }
        else
        {
            // Data is loaded only on postbacks, so the first GET shows the filter controls without
            // results.
            MyInit();
        }
    }
    private void InitCtrl()
    {
        lbTTL.Text = Application["apprequestterm"] + " Statistics by Date";
        // Defaults to today minus two months plus one day, so the span is just under two months
        // ending now.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
        string strValue = LayUtil.GetQueryString(Request, "from");
        if (strValue != "")
        {
     	    // A "from" value that DateTime.Parse rejects is ignored, and the default stays in
     	    // place. The same applies to "to" below.
     	    try {
                dpFrom.Value = DateTime.Parse(strValue);
            } 
            catch {}
        }

        dpTo.Value = DateTime.Now;
        strValue = LayUtil.GetQueryString(Request, "to");
        if (strValue != "")
        {
            try {
                dpTo.Value = DateTime.Parse(strValue);
            }
            catch {}
        }

        //Site
        lbSite.Text = Application["appsiteterm"].ToString();
        strValue = LayUtil.GetQueryString(Request, "site");
        if (strValue != "")
        {
            // The visible box and the hidden field both get the site. GetDataRow filters on the
            // hidden sys_siteidH.
            tbSite.Text = strValue;
            sys_siteidH.Text = strValue;
        }

        strValue = LayUtil.GetQueryString(Request, "period");
        if (strValue != "")
        {
            // Must be one of the three item values for GetData to produce rows.
            ddPeriod.SelectedValue = strValue;
        }

        //Company
        if (SysDA.GetSettingValue("appcompanylevel",Application) == "true")
        {
            lbComp.Text = Application["appcompanyterm"].ToString();
        }
        else
        {
            // When the company level is off, the label, box and placeholder are all hidden
            // together.
            lbComp.Visible = false;
            tbComp.Visible = false;
            phComp.Visible = false;
        }

        //Chart
        chartReq.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";
        // The chart and legend take the application background color and have no borders, so they
        // blend into the page.
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        chartReq.Border.Thickness = 0;

        chartReq.Legend.BackgroundColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        chartReq.Legend.BorderThickness = 0;
        // PureRandom color model assigns series colors at random.
        chartReq.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.PureRandom;
        
        //Set User Font
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Order matters. GetData fills dtData, UpdateList binds the grid from it, and LoadChart then
    /// removes columns from dtData, so the grid must be bound before the chart is built.
    /// </summary>
    private void MyInit()
    {
        GetData();
        UpdateList();
        LoadChart();
    }
    /// <summary>
    /// Walks from the start date in steps of a day, a week or a month while the step start is
    /// before dtTo. Each step calls GetDataRow for that window, stamps its Period label and copies
    /// the single result row into dtData.
    /// </summary>
    private void GetData()
    {
        // Both date pickers must hold DateTime values here, or these casts throw.
        DateTime dtFrom = (DateTime)dpFrom.Value;
        DateTime dtTo = (DateTime)dpTo.Value;
        
        if (ddPeriod.SelectedValue == "Daily")
        {
            // Each day from the from-date up to the to-date gets one row. Because dtTo usually
            // carries a time of day, the current day is still included.
            for (DateTime dtCurr = dtFrom.Date; dtCurr < dtTo; dtCurr = dtCurr.AddDays(1))
            {
                // The window bounds are built from the short date string with a fixed time of day
                // appended. The loop variable is reassigned to that start.
                dtCurr = DateTime.Parse(dtCurr.ToShortDateString() + " 12:00:00 AM");
                DateTime dtDayEnd = DateTime.Parse(dtCurr.ToShortDateString() + " 23:59:59 PM");
                DataTable dt = GetDataRow(dtCurr, dtDayEnd);
                dt.Rows[0]["Period"] = dtCurr.ToShortDateString();

                if (dtData == null)
                {
                    // Clone copies only the columns, including NoTargetSet and No1AssignCount
                    // added by GetDataRow. Values are then copied field by field into a new row.
                    dtData = dt.Clone();
                }

                DataRow dr = dt.Rows[0];
                DataRow drData = dtData.NewRow();
                drData["Period"] = dr["Period"];
                drData["OpenedInRange"] = dr["OpenedInRange"];
                drData["ReOpenedInRange"] = dr["ReOpenedInRange"];
                drData["ResolvedInRange"] = dr["ResolvedInRange"];
                drData["ResolvedInTarget"] = dr["ResolvedInTarget"];
                drData["ResolvedOutTarget"] = dr["ResolvedOutTarget"];
                drData["1AssignCount"] = dr["1AssignCount"];
                drData["hdmins"] = dr["hdmins"];
                drData["24mins"] = dr["24mins"];
                drData["NoTargetSet"] = dr["NoTargetSet"];
                drData["No1AssignCount"] = dr["No1AssignCount"];

                dtData.Rows.Add(drData);
            }
        }
        else if (ddPeriod.SelectedValue == "Weekly")
        {
            // Weeks start on the from-date, not on a fixed weekday. A 20-day span yields three
            // rows covering days 1–7, 8–14 and 15–21, so the last window can end after dtTo.
            for (DateTime dtCurr = dtFrom.Date; dtCurr < dtTo; dtCurr = dtCurr.AddDays(7))
            {
                dtCurr = DateTime.Parse(dtCurr.ToShortDateString() + " 12:00:00 AM");
                DateTime dtDayEnd = DateTime.Parse(dtCurr.AddDays(6).ToShortDateString() + " 23:59:59 PM");
                DataTable dt = GetDataRow(dtCurr, dtDayEnd);
                dt.Rows[0]["Period"] = dtCurr.ToShortDateString() + " - " + dtDayEnd.ToShortDateString();

                if (dtData == null)
                {
                    dtData = dt.Clone();
                }

                DataRow dr = dt.Rows[0];
                DataRow drData = dtData.NewRow();
                drData["Period"] = dr["Period"];
                drData["OpenedInRange"] = dr["OpenedInRange"];
                drData["ReOpenedInRange"] = dr["ReOpenedInRange"];
                drData["ResolvedInRange"] = dr["ResolvedInRange"];
                drData["ResolvedInTarget"] = dr["ResolvedInTarget"];
                drData["ResolvedOutTarget"] = dr["ResolvedOutTarget"];
                drData["1AssignCount"] = dr["1AssignCount"];
                drData["hdmins"] = dr["hdmins"];
                drData["24mins"] = dr["24mins"];
                drData["NoTargetSet"] = dr["NoTargetSet"];
                drData["No1AssignCount"] = dr["No1AssignCount"];

                dtData.Rows.Add(drData);
            }
        }
        else if (ddPeriod.SelectedValue == "Monthly")
        {
            // Each window runs from the start date to the day before the same date next month. A
            // start on the 15th covers through the 14th of the next month.
            for (DateTime dtCurr = dtFrom.Date; dtCurr < dtTo; dtCurr = dtCurr.AddMonths(1))
            {
                dtCurr = DateTime.Parse(dtCurr.ToShortDateString() + " 12:00:00 AM");
                DateTime dtDayEnd = DateTime.Parse(dtCurr.AddMonths(1).AddDays(-1).ToShortDateString() + " 23:59:59 PM");
                DataTable dt = GetDataRow(dtCurr, dtDayEnd);
                dt.Rows[0]["Period"] = dtCurr.ToShortDateString() + " - " + dtDayEnd.ToShortDateString();

                if (dtData == null)
                {
                    dtData = dt.Clone();
                }

                DataRow dr = dt.Rows[0];
                DataRow drData = dtData.NewRow();
                drData["Period"] = dr["Period"];
                drData["OpenedInRange"] = dr["OpenedInRange"];
                drData["ReOpenedInRange"] = dr["ReOpenedInRange"];
                drData["ResolvedInRange"] = dr["ResolvedInRange"];
                drData["ResolvedInTarget"] = dr["ResolvedInTarget"];
                drData["ResolvedOutTarget"] = dr["ResolvedOutTarget"];
                drData["1AssignCount"] = dr["1AssignCount"];
                drData["hdmins"] = dr["hdmins"];
                drData["24mins"] = dr["24mins"];
                drData["NoTargetSet"] = dr["NoTargetSet"];
                drData["No1AssignCount"] = dr["No1AssignCount"];

                dtData.Rows.Add(drData);
            }
        }
    }

    /// <summary>
    /// Returns a one-row table of counts and averages for requests within [dtFrom, dtTo]. It adds
    /// two derived columns and leaves Period as an empty placeholder for the caller to fill.
    /// </summary>
    private DataTable GetDataRow(DateTime dtFrom, DateTime dtTo)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        StringBuilder sbWhere = new StringBuilder();

        // With sys_statsaccesssite "0", the only site filter is the site chosen on the page, if
        // any.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                sbWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            // Any other value limits requests to the sites listed for this user in analsite,
            // optionally narrowed further to the chosen site.
            sbWhere.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (sys_siteidH.Text != "")
            {
                sbWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        if (sys_company_idH.Text != "")
        {
            // This is a prefix match: company "X" matches euser site ids beginning with "X/".
            sbWhere.Append(" AND euser.sys_siteid like @sys_company_id");
            cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }

        string strWhere = sbWhere.ToString();
        // Used only by the two average subqueries, which limit them to requests whose status has
        // sys_suspend = 2.
        string sqlCondClosed = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";
        StringBuilder sbSQL = new StringBuilder();
        // Period starts as an empty string, and GetData overwrites it with the period label.
        sbSQL.Append("SELECT '' AS Period, ");
        sbSQL.Append("(SELECT count(sys_request_id) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername ");
        sbSQL.Append("WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo");
        // The same filter text goes into every subquery, and the parameters are added once to the
        // command, so all columns share one set of filters.
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS OpenedInRange,");
        sbSQL.Append("(SELECT count(sys_request_id) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS ReOpenedInRange,");

        sbSQL.Append("(SELECT count(sys_request_id) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername ");
        sbSQL.Append("WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(" ) AS ResolvedInRange,");

        sbSQL.Append("(SELECT count(sys_request_id) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername ");
        sbSQL.Append("WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        // The comparisons are strict. A request closed exactly at sys_resolve, or one with no
        // sys_resolve, counts neither here nor under ResolvedOutTarget.
        sbSQL.Append(" AND sys_requestclosedate < sys_resolve) AS ResolvedInTarget,");


        sbSQL.Append("(SELECT count(sys_request_id) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername ");
        sbSQL.Append("WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(" AND sys_requestclosedate > sys_resolve) AS ResolvedOutTarget,");

        sbSQL.Append("(SELECT count(sys_request_id) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername ");
        sbSQL.Append("WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo ");
        sbSQL.Append(strWhere);
        // Counts closed requests whose audit trail shows at most one change to sys_assignedto.
        sbSQL.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount], ");

        // AVG over no matching rows yields NULL, so these columns can be empty for a period.
        sbSQL.Append("(SELECT avg(sys_request_hdmins) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername ");
        sbSQL.Append("WHERE");
        sbSQL.Append(sqlCondClosed);
        sbSQL.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS [HDMins],");

        sbSQL.Append("(SELECT avg(sys_request_24mins) FROM request ");
        sbSQL.Append("LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername ");
        sbSQL.Append("WHERE");
        sbSQL.Append(sqlCondClosed);
        sbSQL.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS [24Mins] ");


        // The outer FROM is a single-row source, so the query always returns exactly one row,
        // which the callers read as Rows[0].
        sbSQL.Append("FROM (SELECT 1 AS OneRow) AS SingleRow ");
        // Both bounds are inclusive because every date test uses BETWEEN.
        cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd.Parameters.AddWithValue("@DateTo", dtTo);
        cmd.CommandText = sbSQL.ToString();

        DataSet dsReq = LayUtilDA.GetDSCMD(cmd); 
        DataTable dtReq = dsReq.Tables[0];

        // These two columns are computed in memory from the query's counts rather than in SQL.
        DataColumn colNo = new DataColumn();
        colNo.DataType = System.Type.GetType("System.Int32");
        colNo.ColumnName = "NoTargetSet";
        colNo.AutoIncrement = false;
        colNo.Caption = "NoTargetSet";
        colNo.ReadOnly = false;
        colNo.Unique = false;
        dtReq.Columns.Add(colNo);

        colNo = new DataColumn();
        colNo.DataType = System.Type.GetType("System.Int32");
        colNo.ColumnName = "No1AssignCount";
        colNo.AutoIncrement = false;
        colNo.Caption = "No1AssignCount";
        colNo.ReadOnly = false;
        colNo.Unique = false;
        dtReq.Columns.Add(colNo);


        foreach (DataRow dr in dtReq.Rows)
        {
            // The closed count minus the in-target and out-of-target counts. With 10 closed, 6 in
            // target and 3 out, the result is 1.
            dr["NoTargetSet"] = int.Parse(dr["ResolvedInRange"].ToString()) - (int.Parse(dr["ResolvedInTarget"].ToString()) + int.Parse(dr["ResolvedOutTarget"].ToString()));
            // The closed count minus those closed with at most one assignment. With 10 closed and
            // 7 in 1AssignCount, the result is 3.
            dr["No1AssignCount"] = int.Parse(dr["ResolvedInRange"].ToString()) - int.Parse(dr["1AssignCount"].ToString());
        }

        return dtReq;
    }
    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    /// <summary>
    /// Resets and reconfigures the grid on each postback. It fixes the column order, widths and
    /// footer sums, and applies the application font and color.
    /// </summary>
    private Telerik.Web.UI.RadGrid SetDG()
    {
        dgResult.Visible = true;
        dgResult.EnableViewState = true;

        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = GridLines.None;
        dgResult.Skin = "Default";
        dgResult.ShowFooter = true;
        dgResult.MasterTableView.GroupLoadMode = Telerik.Web.UI.GridGroupLoadMode.Client;
        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        // Clearing first keeps repeated postbacks from stacking duplicate columns.
        dgResult.Columns.Clear();

        AddColumn("Period", "Period", "80px", HorizontalAlign.Left, false, dgResult);
        AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInTarget", "Achieved Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("hdmins", "Avg Duration", "70px", HorizontalAlign.Right, false, dgResult);
        AddColumn("24mins", "Avg Duration 24hr", "70px", HorizontalAlign.Right, false, dgResult);
        
        dgResult.ID = "dgResult";

        return dgResult;
    }

    private void UpdateList()
    {
        SetDG();   
        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Adds one template column bound to strField. When bSum is true, the column is centered, sums
    /// its values in the footer and gets a group-by expression with a total. Otherwise it uses the
    /// given alignment.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult)
    {
        Telerik.Web.UI.GridTemplateColumn tc = new Telerik.Web.UI.GridTemplateColumn();
        tc.UniqueName = strField;
        tc.DataField = strField;
        tc.HeaderText = strHeading;
        tc.AllowFiltering = false;
        tc.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;

        if (bSum)
        {
            tc.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            tc.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            tc.GroupByExpression = tc.DataField + " [" + tc.HeaderText + "] , Sum(" + tc.DataField + ") GroupTotal [Total] Group By " + tc.DataField;
            tc.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
        }
        else
        {
            tc.ItemStyle.HorizontalAlign = align;
        }

        tc.Groupable = false;
        // Each cell is rendered by a GridCell label instead of the default cell text.
        tc.ItemTemplate = new GridCell(this, strField);
        tc.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(tc);
    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }

    //**Chart**
    private void LoadChart()
    {
        // Turns dtData into a chart table where each metric is a row and each period is a column.
        // It returns early when no period produced data.
        chartReq.Width = new Unit("900px");
        chartReq.Height = new Unit("600px");

        DataTable dtChart = new DataTable();

        // dtData stays null when the from-date is not before the to-date, because no loop step
        // runs.
        if (dtData == null)
        {
            return;
        }

        // dtData holds Period, seven query columns and the two derived ones, 11 in all. Removing
        // index 8 and then index 7 drops the two average columns, leaving Period and eight counts.
        dtData.Columns.RemoveAt(dtData.Columns.Count - 3);
        dtData.Columns.RemoveAt(dtData.Columns.Count - 3);

        DataColumn colNo = new DataColumn();
        colNo.DataType = System.Type.GetType("System.String");
        colNo.ColumnName = "IndexName";
        colNo.AutoIncrement = false;
        colNo.Caption = "IndexName";
        colNo.ReadOnly = false;
        colNo.Unique = false;
        dtChart.Columns.Add(colNo);

        // One Int32 column per period, named by its Period label, after the leading IndexName
        // column.
        for (int i = 0; i < dtData.Rows.Count; i++)
        {
            colNo = new DataColumn();
            colNo.DataType = System.Type.GetType("System.Int32");
            colNo.ColumnName = dtData.Rows[i]["Period"].ToString();
            colNo.AutoIncrement = false;
            colNo.Caption = dtData.Rows[i]["Period"].ToString();
            colNo.ReadOnly = false;
            colNo.Unique = false;
            dtChart.Columns.Add(colNo);
        }

        // Transposes the data. Data column j becomes chart row j−1, and period i fills chart
        // column i+1, giving eight rows.
        for (int j = 1; j < dtData.Columns.Count; j++)
        {
            DataRow drChart = dtChart.NewRow();
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                drChart[i + 1] = dtData.Rows[i][j];
            }
            dtChart.Rows.Add(drChart);
        }

        // These labels follow the remaining column order, in which NoTargetSet comes after
        // 1AssignCount.
        dtChart.Rows[0]["IndexName"] = "Opened In Range";
        dtChart.Rows[1]["IndexName"] = "Re-Opened In Range";
        dtChart.Rows[2]["IndexName"] = "Closed In Range";
        dtChart.Rows[3]["IndexName"] = "Achieved Target";
        dtChart.Rows[4]["IndexName"] = "Missed Target";
        dtChart.Rows[5]["IndexName"] = "Closed By 1st Assign";
        dtChart.Rows[6]["IndexName"] = "No Target Set";
        dtChart.Rows[7]["IndexName"] = "Closed By Later Assign";

        DataSet ds = new DataSet();
        ds.Tables.Add(dtChart);

        chartReq.DataSource = ds;
        chartReq.DataBind();
    }

    protected void ddGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }

    protected void ddPeriod_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }

    /// <summary>
    /// Template for grid cells. Each instance remembers its field name and the page, so it can read
    /// ViewState and the date pickers during data binding.
    /// </summary>
    class GridCell : ITemplate
    {
        private StatByDate ParentPage;
        private string strField;

        public GridCell(StatByDate pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            // The label ID "lb" plus the field is unique within each row's container, and its text
            // is set when the row binds.
            Label ctrl = new Label();
            ctrl.ID = "lb" + strField;
		    ctrl.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(ctrl);
        }

        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink lb = (HyperLink)sender;
            Telerik.Web.UI.GridDataItem container = (Telerik.Web.UI.GridDataItem)lb.NamingContainer;

            DataRowView rowView = (DataRowView)container.DataItem;
            lb.Text = rowView[strField].ToString();
            lb.NavigateUrl = "UserRequest.aspx?stat=true&statby=user&col=" + strField + "&row=" + rowView["sys_username"].ToString()
					+ "&datefrom=" + (ParentPage.dpFrom.Value).ToString() + "&dateto=" + (ParentPage.dpTo.Value).ToString() +"&analgroup=";
        }

        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            Telerik.Web.UI.GridDataItem container = (Telerik.Web.UI.GridDataItem)lb.NamingContainer;

            DataRowView rowView = (DataRowView)container.DataItem;
            // The two average-minute fields are formatted by RequestDA.Mins2Time using the
            // statsdurationdisplay setting saved on the first load. Other fields show their raw
            // value.
            if (strField == "hdmins" || strField == "24mins")
            {
                lb.Text = RequestDA.Mins2Time(rowView[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                lb.Text = rowView[strField].ToString();
            }
        }
    }
}

/// <summary>
/// Chart label renderer that returns the stored field for a chart's data row from the first table
/// of the given DataSet.
/// </summary>
public class MyLabelRendererStatByDate:Infragistics.UltraChart.Resources.IRenderLabel
	{
		private DataSet _ds;
        private string _Fld;
        
        public MyLabelRendererStatByDate(DataSet ds,string strFld)
		{
			_ds = ds;
            _Fld = strFld;
		}

        #region IRenderLabel Members

        public string ToString(System.Collections.Hashtable context)
        {
            // An index at or past the row count yields an empty label instead of throwing.
            int i = (int)context["DATA_ROW"];
            if (i < _ds.Tables[0].Rows.Count)
            {
                return _ds.Tables[0].Rows[i][_Fld].ToString();
            }
            return "";
        }
        #endregion
    }
