/*
 * Shows request statistics for a chosen date range, grouped by site, in a RadGrid with summed
 * footers and in a chart of one selected measure. On the first request the page checks the user,
 * fills the measure drop-down, stores access settings in ViewState and prefills filters from the
 * query string. Every postback then runs GetData, UpdateList and LoadChart in that order. GetData
 * builds one parameterised SQL query with a correlated subquery for each measure, adds two derived
 * columns, and appends a row for requests without a site. dsData carries that result to both the
 * grid and the chart, whose tooltip labels come from MyLabelRendererStatByPriority.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

public partial class StatBySite : System.Web.UI.Page
{
    /// <summary>
    /// Result of GetData. Table 0 holds one row per site plus an optional no-site row. It is
    /// rebuilt on each postback and is null until GetData has run, so UpdateList and LoadChart must
    /// run after it.
    /// </summary>
    private DataSet dsData;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The user check comes first on every request, on the first load and on postbacks alike.
        LayUtil.CheckLoginUser(Session, Response);

        // Setup happens only on the first load. No statistics are queried until a postback, which
        // goes to MyInit.
        if (!IsPostBack)
        {
            DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
            // The response is ended whenever no user row is available: a null set, a set with no
            // table, or a table with no row. Nothing below runs without a user row.
            if (dsUser == null)
            {
                Response.End();
            }
            else if (dsUser.Tables.Count <= 0)
            {
                Response.End();
            }
            else if (dsUser.Tables[0].Rows.Count <= 0)
            {
                Response.End();
            }
            else if (dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                // A sys_statsaccess value of "1" also ends the response. Any other value continues
                // to the page setup.
                Response.End();
            }
            else
            {
                // Each drop-down value is a column name in dsData's table, so LoadChart can pick
                // the charted column straight from SelectedValue. NoTargetSet and No1AssignCount
                // are the columns GetData derives after its query.
                Infragistics.Web.UI.ListControls.DropDownItem dropdownItemn;
                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Current Open", "CountOfOpen");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Opened In Range", "OpenedInRange");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Re-Opened In Range", "ReOpenedInRange");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Closed In Range", "ResolvedInRange");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Achieved Target", "ResolvedInTarget");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Missed Target", "ResolvedOutTarget");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("No Target Set", "NoTargetSet");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Closed By 1st Assign", "1AssignCount");
                ddGrpBy.Items.Add(dropdownItemn);

                dropdownItemn = new Infragistics.Web.UI.ListControls.DropDownItem("Closed By Later Assign", "No1AssignCount");
                ddGrpBy.Items.Add(dropdownItemn);

                // Index 0 makes Current Open (CountOfOpen) the default charted measure.
                ddGrpBy.SelectedItemIndex = 0;

                // These three values survive postbacks in ViewState. GetData reads the site-access
                // flag, and GridCell reads the duration display setting when it formats the
                // average columns.
                ViewState["sys_statsaccess"] = dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString();
                ViewState["sys_statsaccesssite"] = dsUser.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
                ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

                InitCtrl();
            }
        }
        else
        {
            MyInit();
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = Application["apprequestterm"] + " Statistics by " + Application["appsiteterm"];

        // The from date defaults to today minus two months plus one day, and the to date defaults
        // to now. A query-string value replaces a default only if DateTime.Parse accepts it;
        // otherwise the default stays and no error is shown.
        string strDate = LayUtil.GetQueryString(Request, "from");
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
        if (strDate != "")
        {
            try
            {
                dpFrom.Value = DateTime.Parse(strDate);
            }
            catch
            {
            }
        }
        strDate = LayUtil.GetQueryString(Request, "to");
        dpTo.Value = DateTime.Now;
        if (strDate != "")
        {
            try
            {
                dpTo.Value = DateTime.Parse(strDate);
            }
            catch
            {
            }
        }

        // label
        lbAnalGrp.Text = Application["appuserterm"] + " Group";
        // Company controls appear only when the appcompanylevel setting is exactly "true".
        // Otherwise the label, box and placeholder are hidden, and sys_company_idH stays empty
        // unless the query string sets it.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbComp.Text = Application["appcompanyterm"].ToString();
        }
        else
        {
            lbComp.Visible = false;
            tbComp.Visible = false;
            phComp.Visible = false;
        }
        lbDept.Text = Application["appeclientterm"].ToString();
        lbAnalyst.Text = Application["appuserterm"].ToString();
        // Each query-string filter fills both the visible box and its hidden H field. GetData
        // reads only the hidden fields, so those are what filter the first run.
        string strUser = LayUtil.GetQueryString(Request, "user");
        if (strUser != "")
        {
            tbAnalyst.Text = strUser;
            sys_assignedtoH.Text = strUser;
        }
        string strGroup = LayUtil.GetQueryString(Request, "group");
        if (strGroup != "")
        {
            tbGrp.Text = strGroup;
            sys_assignedtoanalgroupH.Text = strGroup;
        }
        string strCompany = LayUtil.GetQueryString(Request, "company");
        if (strCompany != "")
        {
            tbComp.Text = strCompany;
            sys_company_idH.Text = strCompany;
        }
        string strDept = LayUtil.GetQueryString(Request, "dept");
        if (strDept != "")
        {
            tbDept.Text = strDept;
            sys_eclient_idH.Text = strDept;
        }

        // The <MY_VALUE> placeholder is resolved through the LabelHash entry that LoadChart
        // registers, so each tooltip shows the site and its value.
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.YDataValue;
        chartReq.Tooltips.FormatString = "<MY_VALUE>";

        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Order matters here: UpdateList and LoadChart both read dsData, which GetData replaces.
    /// </summary>
    private void MyInit()
    {
        GetData();
        UpdateList();
        LoadChart();
    }

    /// <summary>
    /// Builds and runs the per-site statistics query, then adds derived columns and a no-site row
    /// to dsData. The filter text in strWhere1 is appended inside every subquery, so a filter
    /// narrows each measure rather than the list of sites.
    /// </summary>
    private void GetData()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        StringBuilder strWhere = new StringBuilder();
        // Any site-access value other than "0" limits the counted requests to sites linked to the
        // current user in analsite. Each hidden filter field adds a condition only when it is
        // non-empty.
        if (ViewState["sys_statsaccesssite"].ToString() != "0")
        {
            strWhere.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
        }
        if (sys_assignedtoH.Text != "")
        {
            strWhere.Append(" AND sys_assignedto = @sys_assignedto");
            cmd.Parameters.AddWithValue("@sys_assignedto", sys_assignedtoH.Text);
        }
        if (sys_eclient_idH.Text != "")
        {
            strWhere.Append(" AND sys_eclient_id = @sys_eclient_id");
            cmd.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
        }
        if (sys_assignedtoanalgroupH.Text != "")
        {
            strWhere.Append(" AND sys_assignedtoanalgroup = @sys_assignedtoanalgroup");
            cmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
        }
        if (sys_company_idH.Text != "")
        {
            // Site ids are matched by prefix. Company X becomes the pattern "X/%", which matches
            // ids such as "X/North".
            strWhere.Append(" AND request.sys_siteid like @sys_company_id");
            cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }
        string strWhere1 = strWhere.ToString();

        // Status rows with sys_suspend equal to 2 are treated as closed. CountOfOpen uses
        // strWhere2 (not 2), while every closed count and average uses strWhere3 (equal to 2).
        string strWhere2 = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        string strWhere3 = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";
        StringBuilder strSQL = new StringBuilder();
        strSQL.Append("SELECT site.sys_siteid, ");
        // The RIGHT JOIN keeps requests that have no matching euser row, so the join never drops a
        // request from a count.
        strSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE request.sys_siteid = site.sys_siteid AND ");
        strSQL.Append(strWhere2);
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [CountOfOpen], ");
        strSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE request.sys_siteid = site.sys_siteid AND request.sys_requestdate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [OpenedInRange], ");
        strSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE request.sys_siteid = site.sys_siteid AND request.sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [ReOpenedInRange], ");
        strSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL.Append(strWhere3);
        strSQL.Append(" AND request.sys_siteid = site.sys_siteid AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [ResolvedInRange], ");
        strSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL.Append(strWhere3);
        // Achieved Target compares the close date to sys_resolve with <= and Missed Target uses >,
        // so a close exactly at sys_resolve counts as achieved. Requests whose sys_resolve is NULL
        // fall into neither count, and they show up in NoTargetSet instead.
        strSQL.Append(" AND request.sys_siteid = site.sys_siteid AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate <= sys_resolve");
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [ResolvedInTarget], ");
        strSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL.Append(strWhere3);
        strSQL.Append(" AND request.sys_siteid = site.sys_siteid AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate > sys_resolve");
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [ResolvedOutTarget], ");
        // HDMins and 24Mins are averages over requests closed in range. AVG returns NULL when
        // there are none, and that value reaches the grid as an empty string.
        strSQL.Append("(SELECT avg(sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL.Append(strWhere3);
        strSQL.Append(" AND request.sys_siteid = site.sys_siteid AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [HDMins], ");
        strSQL.Append("(SELECT avg(sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL.Append(strWhere3);
        strSQL.Append(" AND request.sys_siteid = site.sys_siteid AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strWhere1);
        strSQL.Append(") AS [24Mins], ");
        strSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL.Append(strWhere3);
        strSQL.Append(" AND request.sys_siteid = site.sys_siteid AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL.Append(strWhere1);
        // 1AssignCount counts requests closed in range that have at most one audit record of a
        // change to sys_assignedto.
        strSQL.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");
        strSQL.Append("FROM [site] ");

        // bWhere is still false when it is checked, so the outer site list gets WHERE. Only a
        // site-access value of exactly "1" restricts the listed sites, and it uses its own
        // parameter, @sys_username2.
        bool bWhere = false;
        if (ViewState["sys_statsaccesssite"].ToString() == "1")
        {
            if (bWhere == true)
            {
                strSQL.Append("AND ");
            }
            else
            {
                strSQL.Append("WHERE ");
            }
            bWhere = true;
            strSQL.Append("sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username =@sys_username2) ");

            cmd.Parameters.AddWithValue("@sys_username2", Session["User"].ToString());
        }

        strSQL.Append(" ORDER BY site.sys_siteid");

        // The range is widened to whole days: from becomes midnight of the from date and to
        // becomes the last second of the to date, so BETWEEN includes both end days.
        DateTime dtFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        DateTime dtTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");
        cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd.Parameters.AddWithValue("@DateTo", dtTo);

        cmd.CommandText = strSQL.ToString();

        dsData = LayUtilDA.GetDSCMD(cmd);

        DataTable dtResult = dsData.Tables[0];

        // Two int columns are added after the query because they are differences of query results.
        // NoTargetSet is closed minus (achieved + missed), and No1AssignCount is closed minus
        // closed by first assign.
        DataColumn colToSum = new DataColumn();
        colToSum.DataType = typeof(int);
        colToSum.ColumnName = "NoTargetSet";
        colToSum.AutoIncrement = false;

        // Set other column properties.
        colToSum.Caption = "NoTargetSet";
        colToSum.ReadOnly = false;
        colToSum.Unique = false;

        // Add the column to the DataColumnCollection.
        dtResult.Columns.Add(colToSum);

        DataColumn colToSum2 = new DataColumn();
        colToSum2.DataType = typeof(int);
        colToSum2.ColumnName = "No1AssignCount";
        colToSum2.AutoIncrement = false;

        colToSum2.Caption = "No1AssignCount";
        colToSum2.ReadOnly = false;
        colToSum2.Unique = false;

        dtResult.Columns.Add(colToSum2);

        foreach (DataRow row in dtResult.Rows)
        {
            // Example: with 10 closed, 6 achieved, 3 missed and 7 closed by first assign,
            // NoTargetSet is 10 - (6 + 3) = 1 and No1AssignCount is 10 - 7 = 3. int.Parse works on
            // these values because COUNT never returns NULL.
            row["NoTargetSet"] = int.Parse(row["ResolvedInRange"].ToString()) - (int.Parse(row["ResolvedInTarget"].ToString()) + int.Parse(row["ResolvedOutTarget"].ToString()));
            row["No1AssignCount"] = int.Parse(row["ResolvedInRange"].ToString()) - int.Parse(row["1AssignCount"].ToString());
        }


        // The second command must declare each parameter that strWhere1 references, because its
        // SQL embeds the same filter text; a missing parameter would leave a referenced variable
        // undeclared. It needs no @sys_username2 because it has no outer site filter.
        SqlCommand cmd2 = new SqlCommand();
        cmd2.CommandType = CommandType.Text;

        if (ViewState["sys_statsaccesssite"].ToString() != "0")
        {
            cmd2.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
        }
        if (sys_assignedtoH.Text != "")
        {
            cmd2.Parameters.AddWithValue("@sys_assignedto", sys_assignedtoH.Text);
        }
        if (sys_eclient_idH.Text != "")
        {
            cmd2.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
        }
        if (sys_assignedtoanalgroupH.Text != "")
        {
            cmd2.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
        }
        if (sys_company_idH.Text != "")
        {
            cmd2.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text);
        }

        StringBuilder strSQL2 = new StringBuilder();
        // Selecting TOP 1 from site yields a single row of totals over requests whose sys_siteid
        // is NULL or empty. If the site table is empty, the query returns no row and no no-site
        // row is added.
        strSQL2.Append("SELECT top 1 (null), ");
        strSQL2.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE isnull(request.sys_siteid,'') = '' AND ");
        strSQL2.Append(strWhere2);
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [CountOfOpen], ");
        strSQL2.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE isnull(request.sys_siteid,'') = '' AND request.sys_requestdate BETWEEN @DateFrom AND @DateTo");
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [OpenedInRange], ");
        strSQL2.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE isnull(request.sys_siteid,'') = '' AND request.sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [ReOpenedInRange], ");
        strSQL2.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL2.Append(strWhere3);
        strSQL2.Append(" AND isnull(request.sys_siteid,'') = '' AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [ResolvedInRange], ");
        strSQL2.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL2.Append(strWhere3);
        strSQL2.Append(" AND isnull(request.sys_siteid,'') = '' AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate <= sys_resolve");
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [ResolvedInTarget], ");
        strSQL2.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL2.Append(strWhere3);
        strSQL2.Append(" AND isnull(request.sys_siteid,'') = '' AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate > sys_resolve");
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [ResolvedOutTarget], ");
        strSQL2.Append("(SELECT avg(sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL2.Append(strWhere3);
        strSQL2.Append(" AND isnull(request.sys_siteid,'') = '' AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [HDMins], ");
        strSQL2.Append("(SELECT avg(sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL2.Append(strWhere3);
        strSQL2.Append(" AND isnull(request.sys_siteid,'') = '' AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL2.Append(strWhere1);
        strSQL2.Append(") AS [24Mins], ");
        strSQL2.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        strSQL2.Append(strWhere3);
        strSQL2.Append(" AND isnull(request.sys_siteid,'') = '' AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        strSQL2.Append(strWhere1);
        strSQL2.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");
        strSQL2.Append("FROM [site] ");

        cmd2.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd2.Parameters.AddWithValue("@DateTo", dtTo);

        cmd2.CommandText = strSQL2.ToString();

        DataSet dsResult = LayUtilDA.GetDSCMD(cmd2);
        // The no-site row is labelled "(No <site term>)" and receives the same derived columns.
        // The names "hdmins" and "24mins" resolve to HDMins and 24Mins because DataRow lookup by
        // name falls back to case-insensitive matching.
        if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
        {
            DataRow rowRes = dsResult.Tables[0].Rows[0];
            DataRow row = dtResult.NewRow();
            row["sys_siteid"] = "(No " + Application["appsiteterm"] + ")";
            row["CountOfOpen"] = rowRes["CountOfOpen"];
            row["OpenedInRange"] = rowRes["OpenedInRange"];
            row["ReOpenedInRange"] = rowRes["ReOpenedInRange"];
            row["ResolvedInRange"] = rowRes["ResolvedInRange"];
            row["ResolvedInTarget"] = rowRes["ResolvedInTarget"];
            row["ResolvedOutTarget"] = rowRes["ResolvedOutTarget"];
            row["1AssignCount"] = rowRes["1AssignCount"];
            row["hdmins"] = rowRes["hdmins"];
            row["24mins"] = rowRes["24mins"];

            row["NoTargetSet"] = int.Parse(rowRes["ResolvedInRange"].ToString()) - (int.Parse(rowRes["ResolvedInTarget"].ToString()) + int.Parse(rowRes["ResolvedOutTarget"].ToString()));
            row["No1AssignCount"] = int.Parse(rowRes["ResolvedInRange"].ToString()) - int.Parse(rowRes["1AssignCount"].ToString());

            dtResult.Rows.Add(row);
        }
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    private RadGrid SetDG()
    {
        dgResult.Visible = true;
        dgResult.EnableViewState = true;

        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = System.Web.UI.WebControls.GridLines.None;
        dgResult.Skin = "Default";

        dgResult.ShowFooter = true;
        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Server;
        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        // default font
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        dgResult.Columns.Clear();
        // column template
        AddColumn("sys_siteid", Application["appsiteterm"].ToString(), "150px", HorizontalAlign.Left, false, dgResult);
        AddColumn("CountOfOpen", "Current Open", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInTarget", "Achieved Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dgResult);
        // These duration columns hold minutes, which GridCell formats through Mins2Time.
        AddColumn("hdmins", "Avg Duration", "70px", HorizontalAlign.Right, false, dgResult);
        AddColumn("24mins", "Avg Duration 24hr", "70px", HorizontalAlign.Right, false, dgResult);

        dgResult.ID = "dgResult";
        return dgResult;
    }

    private void UpdateList()
    {
        // Binding comes after SetDG so that the freshly rebuilt columns receive dsData's rows.
        SetDG();
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Item template that creates one Label per cell, with the ID "lb" plus the field name. During
    /// data binding the label takes its text from that field of the row's DataRowView.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatBySite ParentPage;
        private string strField;

        public GridCell(StatBySite pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            System.Web.UI.WebControls.Label lb = new System.Web.UI.WebControls.Label();
            container.Controls.Add(lb);
            lb.ID = "lb" + strField;
            lb.DataBinding += lb_DataBinding;
        }

        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.HyperLink Container = (System.Web.UI.WebControls.HyperLink)sender;
            GridDataItem rowItem = (GridDataItem)Container.NamingContainer;
            Container.Text = ((DataRowView)rowItem.DataItem)[strField].ToString();
        }

        private void lb_DataBinding(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.Label lb = (System.Web.UI.WebControls.Label)sender;
            GridDataItem rowItem = (GridDataItem)lb.NamingContainer;
            // The average-duration fields are converted by RequestDA.Mins2Time using the
            // statsdurationdisplay setting saved in the page's ViewState on first load. Every
            // other field is shown as its plain string.
            if (strField == "hdmins" || strField == "24mins")
            {
                lb.Text = RequestDA.Mins2Time(((DataRowView)rowItem.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                lb.Text = ((DataRowView)rowItem.DataItem)[strField].ToString();
            }
        }
    }


    /// <summary>
    /// Columns with bSum are centered in both cells and footer, summed by the Sum aggregate into
    /// the footer that ShowFooter displays, and given a GroupByExpression that totals the field.
    /// Other columns use the align argument. Groupable is false for every column. The dgResult
    /// parameter shadows the page field of the same name.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        GridTemplateColumn col = new GridTemplateColumn();
        col.UniqueName = strField;
        col.DataField = strField;
        col.HeaderText = strHeading;
        col.AllowFiltering = false;
        col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum)
        {
            col.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            col.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // For OpenedInRange this yields "OpenedInRange [Opened In Range] , Sum(OpenedInRange)
            // GroupTotal [Total] Group By OpenedInRange".
            col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , Sum(" + col.DataField + ") GroupTotal [Total] Group By " + col.DataField;
            col.Aggregate = GridAggregateFunction.Sum;
        }
        else
        {
            col.ItemStyle.HorizontalAlign = align;
        }

        col.Groupable = false;
        col.ItemTemplate = new GridCell(this, strField);
        col.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(col);
    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Charts one measure per site. It works on a copy of table 0 so that removing columns leaves
    /// dsData, which the grid has already bound, intact. When the table has no rows, nothing is
    /// bound to the chart.
    /// </summary>
    private void LoadChart()
    {
        DataTable dt = dsData.Tables[0].Copy();

        if (dt.Rows.Count > 0)
        {
            ddGrpBy.Visible = true;

            chartReq.Width = new Unit("600px");
            chartReq.Height = new Unit("450px");

            string sFld = ddGrpBy.SelectedValue;
            Hashtable h = new Hashtable();
            // Columns are removed from the last index down so that each removal does not shift the
            // columns still to be visited. Only sys_siteid and the column named by the drop-down
            // value remain. Caption defaults to ColumnName for query columns and is set to the
            // same name for the derived ones.
            for (int i = dt.Columns.Count - 1; i >= 0; i--)
            {
                DataColumn dc = dt.Columns[i];
                if (dc.Caption != "sys_siteid" && dc.ColumnName != sFld)
                {
                    dt.Columns.RemoveAt(i);
                }
            }

            // The renderer gets the trimmed table, so tooltip row i reads the site and value from
            // the same row the chart plotted.
            h.Add("MY_VALUE", new MyLabelRendererStatByPriority(dt, "sys_siteid", sFld));
            chartReq.LabelHash = h;

            chartReq.DataSource = dt;
            chartReq.DataBind();
        }
    }

    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
    }
}

/// <summary>
/// Tooltip label renderer for the chart. Given a table, a label column and a value column, it turns
/// a data row index into "label (value)".
/// </summary>
public class MyLabelRendererStatByPriority : Infragistics.UltraChart.Resources.IRenderLabel
{
    private DataTable _dt;
    private string _Fld;
    private string _Val;

    public MyLabelRendererStatByPriority(DataTable dt, string strFld, string strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }

    public string ToString(Hashtable context)
    {
        // DATA_ROW is the chart's row index for the point. An index beyond the table yields an
        // empty label instead of an exception. For example, row 0 with sys_siteid "North" and a
        // value of 12 gives "North (12)".
        int i = (int)context["DATA_ROW"];
        if (i < _dt.Rows.Count)
        {
            string Label = _dt.Rows[i][_Fld].ToString() + " (" + _dt.Rows[i][_Val].ToString() + ")";
            return Label;
        }
        else
        {
            return "";
        }
    }
}
