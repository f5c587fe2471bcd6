/*
 * Builds a statistics page that counts requests per eclient row, showing them in a Telerik grid
 * and an Infragistics chart. The first GET checks the user's stats access, fills the chart's
 * measure dropdown and keeps settings in ViewState. It then sets the date pickers and filter boxes
 * from the query string. Each postback runs MyInit: GetData builds dsData, UpdateList binds the
 * grid and LoadChart plots one chosen measure. The hidden H-suffixed text boxes carry the site,
 * analyst, group and company filters into GetData. MyLabelRendererStatByDept supplies the chart's
 * value labels.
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
using System.Data.SqlClient;
using System.Drawing;
using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebChart;

public partial class StatByDept : System.Web.UI.Page
{
    //declaration
    private DataSet dsData;

    #region "Event Procedures" 

    //*** Page_Init ***
    private void Page_Init()
    {
    }

    //*** Page_Load ***
    protected void Page_Load(System.Object sender, System.EventArgs e)
    {
        // Runs before any other work, so every request path, postback or not, goes through the
        // login check first.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            // Session["User"] is read with ToString, so the login check above must leave it set.
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());

            // The response ends here if no user row comes back or the user's sys_statsaccess
            // equals "1"; only other values reach the setup branch.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }
            else
            {
                // Each item's value is a column name produced by GetData, and LoadChart keeps only
                // that column. For example, "Closed In Range" maps to ResolvedInRange.
                Infragistics.Web.UI.ListControls.DropDownItem item;
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Current Open", "CountOfOpen");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Opened In Range", "OpenedInRange");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Re-Opened In Range", "ReOpenedInRange");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Closed In Range", "ResolvedInRange");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Achieved Target", "ResolvedInTarget");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Missed Target", "ResolvedOutTarget");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("No Target Set", "NoTargetSet");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Closed By 1st Assign", "1AssignCount");
                ddGrpBy.Items.Add(item);
                item = new Infragistics.Web.UI.ListControls.DropDownItem("Closed By Later Assign", "No1AssignCount");
                ddGrpBy.Items.Add(item);
                // Index 0 makes "Current Open" (CountOfOpen) the chart measure until the user
                // picks another.
                ddGrpBy.SelectedItemIndex = 0;

                // These three values are kept in ViewState because later postbacks read them
                // without querying again. GetData reads sys_statsaccesssite, and GridCell reads
                // statsdurationdisplay to format durations.
                this.ViewState.Add("sys_statsaccess", ds.Tables[0].Rows[0]["sys_statsaccess"].ToString());
                this.ViewState.Add("sys_statsaccesssite", ds.Tables[0].Rows[0]["sys_statsaccesssite"].ToString());
                this.ViewState.Add("statsdurationdisplay", SysDA.GetSettingValue("statsdurationdisplay", Application));
            }

            // On the first load no data is fetched; the grid and chart are filled only on a
            // postback through MyInit.
            InitCtrl();
        }
        else
        {
            //Load DataSet using Current Session from DataBase
            MyInit();
        }
    }

    #endregion

    #region "Internal Procedures"  

    //*** Init Control ***
    private void InitCtrl()
    {
        lbTTL.Text = Application["apprequestterm"] + " Statistics by " + Application["appeclientterm"];

        //From Date
        string strFromDate = LayUtil.GetQueryString(Request, "from");
        // Sets the default range start to today, minus two months, plus one day. On the 15th of a
        // month it gives the 16th two months earlier. A valid "from" query value replaces it.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1F);
        if (strFromDate != "")
        {
            // An unparsable date is ignored on purpose, so the default set above stays in place.
            try
            {
                dpFrom.Value = DateTime.Parse(strFromDate);
            }
            catch
            {
            }
        }

        //To Date
        string strEndDate = LayUtil.GetQueryString(Request, "to");
        // The default end is the current moment; GetData later widens it to the end of that day.
        dpTo.Value = DateTime.Now;
        if (strEndDate != "")
        {
            try
            {
                dpTo.Value = DateTime.Parse(strEndDate);
            }
            catch
            {
            }
        }

        //Analyst Group
        lbAnalGrp.Text = Application["appuserterm"] + " Group";
        lbAnalyst.Text = Application["appuserterm"].ToString();

        //Site
        lbSite.Text = Application["appsiteterm"].ToString();

        //Company
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            // The company label takes the configured term only when the appcompanylevel setting is
            // exactly the string "true". Any other value hides the label, the box and the
            // placeholder.
            lbComp.Text = Application["appcompanyterm"].ToString();
        }
        else
        {
            lbComp.Visible = false;
            tbComp.Visible = false;
            phComp.Visible = false;
        }

        //Analyst
        string strAnalystID = LayUtil.GetQueryString(Request, "user");
        // Each query-string filter is copied into the visible box and its hidden H twin. GetData
        // reads only the hidden twins.
        if (strAnalystID != "")
        {
            tbAnalyst.Text = strAnalystID;
            sys_assignedtoH.Text = strAnalystID;
        }

        //Analyst Group
        string strAnalGrp = LayUtil.GetQueryString(Request, "group");
        if (strAnalGrp != "")
        {
            tbGrp.Text = strAnalGrp;
            sys_assignedtoanalgroupH.Text = strAnalGrp;
        }

        //Site
        string strSiteID = LayUtil.GetQueryString(Request, "site");
        if (strSiteID != "")
        {
            tbSite.Text = strSiteID;
            sys_siteidH.Text = strSiteID;
        }

        //Company
        string strCompID = LayUtil.GetQueryString(Request, "company");
        if (strCompID != "")
        {
            tbComp.Text = strCompID;
            sys_company_idH.Text = strCompID;
        }

        // Tooltips show the text registered under the MY_VALUE key, which LoadChart maps to a
        // MyLabelRendererStatByDept.
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.SelectedValue;
        chartReq.Tooltips.FormatString = "<MY_VALUE>";

        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

        LayUtil.SetFont(form1, Application);
    }

    #region "MyGrid"

    //*** MyInit ***
    private void MyInit()
    {
        // The order matters: UpdateList and LoadChart both read dsData, which only GetData assigns
        // on this request.
        GetData();
        UpdateList();
        LoadChart();
    }

    //*** GetData ***
    private void GetData()
    {
        SqlCommand sqlCmd;
        sqlCmd = new SqlCommand();
        sqlCmd.CommandType = CommandType.Text;

        System.Text.StringBuilder sbWhere = new System.Text.StringBuilder();
        // A sys_statsaccesssite of "0" means requests from any site are counted. Any other value
        // limits requests to the sites linked to the current user in analsite.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            //All Sites
            if (sys_siteidH.Text != "")
            {
                sbWhere.Append(" AND request.sys_siteid = @sys_siteid");
                sqlCmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            //My Sites
            sbWhere.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            sqlCmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());

            if (sys_siteidH.Text != "")
            {
                sbWhere.Append(" AND request.sys_siteid = @sys_siteid");
                sqlCmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }

        // Each optional filter adds an AND clause and its parameter together, so strWhere never
        // refers to a missing parameter.
        if (sys_assignedtoH.Text != "")
        {
            sbWhere.Append(" AND sys_assignedto = @sys_assignedto");
            sqlCmd.Parameters.AddWithValue("@sys_assignedto", sys_assignedtoH.Text);
        }

        if (sys_assignedtoanalgroupH.Text != "")
        {
            sbWhere.Append(" AND sys_assignedtoanalgroup = @sys_assignedtoanalgroup");
            sqlCmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
        }

        // The same strWhere is appended to every subquery below, so all columns apply identical
        // filters.
        string strWhere = sbWhere.ToString();

        // Open means the request's status has sys_suspend other than 2, and finished means
        // sys_suspend equals 2.
        string strWhereOpen = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) ";
        string strWhereFinish = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2)) ";

        System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
        // Each column is a correlated subquery for one eclient row, joining request to euser by
        // username and matching euser.sys_eclient_id to the outer row.
        sbSQL.Append("SELECT sys_eclient_id, ");

        //No of Open
        sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id AND ");
        // Only the current-open count ignores the date range; the other counts filter on a date
        // column between @DateFrom and @DateTo.
        sbSQL.Append(strWhereOpen);
        sbSQL.Append(")"); //Request is Open
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS CountOfOpen ,");

        //No of Open in Date Range
        sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id) AND request.sys_requestdate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS OpenedInRange, ");

        //No of Re-Open in Date Range
        sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id) AND request.sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS ReOpenedInRange, ");

        //No Closed
        sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id AND ");
        // Closed counts need a finished status and a close date in range. The two target variants
        // split them on close date at or before, or after, sys_resolve.
        sbSQL.Append(strWhereFinish);
        sbSQL.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS ResolvedInRange, ");

        //No Closed Target
        sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id AND ");
        sbSQL.Append(strWhereFinish);
        sbSQL.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate <= request.sys_resolve");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS ResolvedInTarget, ");

        //No Closed Out Target
        sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id AND ");
        sbSQL.Append(strWhereFinish);
        sbSQL.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate > request.sys_resolve");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS ResolvedOutTarget, ");

        //Avg Mins
        sbSQL.Append("(SELECT avg(request.sys_request_hdmins) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        // The two average columns take the mean of the stored minute values over finished requests
        // closed in range. They are NULL when none match.
        sbSQL.Append(strWhereFinish);
        sbSQL.Append("AND euser.sys_eclient_id = eclient.sys_eclient_id AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS [HDMins], ");

        //Avg Mins for 24Hrs:00:00
        sbSQL.Append("(SELECT avg(request.sys_request_24mins) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSQL.Append(strWhereFinish);
        sbSQL.Append("AND euser.sys_eclient_id = eclient.sys_eclient_id AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        sbSQL.Append(") AS [24Mins], ");

        //No Closed By 1 Assign
        sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser INNER JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (euser.sys_eclient_id = eclient.sys_eclient_id AND ");
        sbSQL.Append(strWhereFinish);
        sbSQL.Append(") AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSQL.Append(strWhere);
        // A closed request counts as closed by its first assignment when auditrequest holds at
        // most one sys_assignedto change for it.
        sbSQL.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");

        sbSQL.Append("FROM [eclient] ");

        // The company filter matches eclient ids that begin with the company id followed by a
        // slash. For example, "X" becomes the pattern "X/%".
        if (sys_company_idH.Text != "")
        {
            sbSQL.Append(" WHERE sys_eclient_id like @sys_company_id");
            sqlCmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }
        sbSQL.Append(" ORDER BY sys_eclient_id");

        // The range is widened to whole days: the start is set to midnight and the end to the last
        // second of the To day.
        DateTime dateFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        DateTime dateTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");

        sqlCmd.Parameters.AddWithValue("@DateFrom", dateFrom);
        sqlCmd.Parameters.AddWithValue("@DateTo", dateTo);
        sqlCmd.CommandText = sbSQL.ToString();

        // dsData is replaced on every call, and its first table receives the derived columns and
        // the extra row below.
        dsData = LayUtilDA.GetDSCMD(sqlCmd);

        DataTable dt = dsData.Tables[0];
        DataColumn col;
        col = new DataColumn();
        col.DataType = typeof(Int32);
        col.ColumnName = "NoTargetSet";
        col.AutoIncrement = false;
        col.Caption = "NoTargetSet";
        col.ReadOnly = false;
        col.Unique = false;
        dt.Columns.Add(col);

        col = new DataColumn();
        col.DataType = typeof(Int32);
        col.ColumnName = "No1AssignCount";
        col.AutoIncrement = false;
        col.Caption = "No1AssignCount";
        col.ReadOnly = false;
        col.Unique = false;
        dt.Columns.Add(col);

        // Both derived columns are computed here and not in SQL. For example, 10 closed, 6 on
        // target and 3 missed give NoTargetSet 1. With 7 closed by the first assignment,
        // No1AssignCount is 10 - 7 = 3.
        foreach (DataRow r in dt.Rows)
        {
            r["NoTargetSet"] = Int32.Parse(r["ResolvedInRange"].ToString()) - (Int32.Parse(r["ResolvedInTarget"].ToString()) + Int32.Parse(r["ResolvedOutTarget"].ToString()));
            r["No1AssignCount"] = Int32.Parse(r["ResolvedInRange"].ToString()) - Int32.Parse(r["1AssignCount"].ToString());
        }

        //Continue with another
        if (sys_company_idH.Text == "")
        {
            // The second query runs only without a company filter. It counts requests whose
            // username is NULL or whose euser has no eclient, so they still appear in the grid.
            sqlCmd = new SqlCommand();
            sqlCmd.CommandType = CommandType.Text;
            // Parameters are added under the same conditions that put their clauses into strWhere,
            // so the reused clause finds every parameter it names.
            if (ViewState["sys_statsaccesssite"].ToString() != "0")
            {
                sqlCmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            }
            if (sys_siteidH.Text != "")
            {
                sqlCmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
            if (sys_assignedtoH.Text != "")
            {
                sqlCmd.Parameters.AddWithValue("@sys_assignedto", sys_assignedtoH.Text);
            }
            if (sys_assignedtoanalgroupH.Text != "")
            {
                sqlCmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
            }
            sbSQL = new System.Text.StringBuilder();
            sbSQL.Append("SELECT sys_eclient_id, ");

            //No of Open
            sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null OR euser.sys_eclient_id IS NULL) AND ");
            // In this query strWhereOpen is appended without the closing parenthesis used in the
            // first query, because the eclient match is absent.
            sbSQL.Append(strWhereOpen);
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS CountOfOpen ,");

            //No of Open in Date Range
            sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND request.sys_requestdate BETWEEN @DateFrom AND @DateTo");
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS OpenedInRange, ");

            //No of Re-Open in Date Range
            sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND request.sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS ReOpenedInRange, ");

            //No Closed
            sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
            sbSQL.Append(strWhereFinish);
            sbSQL.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS ResolvedInRange, ");

            //No Closed Target
            sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
            sbSQL.Append(strWhereFinish);
            sbSQL.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate <= request.sys_resolve");
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS ResolvedInTarget, ");

            //No Closed Out Target
            sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
            sbSQL.Append(strWhereFinish);
            sbSQL.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_requestclosedate > request.sys_resolve");
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS ResolvedOutTarget, ");

            //Avg Mins
            sbSQL.Append("(SELECT avg(request.sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or ");
            sbSQL.Append(strWhereFinish);
            sbSQL.Append(") AND euser.sys_eclient_id IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS [HDMins], ");

            //Avg Mins for 24Hrs:00:00
            sbSQL.Append("(SELECT avg(request.sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or ");
            sbSQL.Append(strWhereFinish);
            sbSQL.Append(") AND euser.sys_eclient_id IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbSQL.Append(strWhere);
            sbSQL.Append(") AS [24Mins], ");

            //No Closed By 1 Assign
            sbSQL.Append("(SELECT count(request.sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE (request.sys_eusername is null or euser.sys_eclient_id IS NULL) AND ");
            sbSQL.Append(strWhereFinish);
            sbSQL.Append(" AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbSQL.Append(strWhere);
            sbSQL.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");

            // The subqueries do not depend on the eclient row, so every returned row holds the
            // same values. Only the first row is used, and an empty eclient table gives no rows.
            sbSQL.Append("FROM [eclient] ");

            sqlCmd.Parameters.AddWithValue("@DateFrom", dateFrom);
            sqlCmd.Parameters.AddWithValue("@DateTo", dateTo);
            sqlCmd.CommandText = sbSQL.ToString();

            DataSet dsData2 = LayUtilDA.GetDSCMD(sqlCmd);

            // The extra row is added only when the second query returns at least one row.
            if (dsData2 != null && dsData2.Tables.Count > 0 && dsData2.Tables[0].Rows.Count > 0)
            {
                DataRow r = dsData2.Tables[0].Rows[0];
                DataRow rNew = dt.NewRow();
                // The label is the configured eclient term in brackets, so it can sort apart from
                // real ids. The grid shows it as the last row.
                rNew["sys_eclient_id"] = "(No " + Application["appeclientterm"] + ")";
                rNew["CountOfOpen"] = r["CountOfOpen"];
                rNew["OpenedInRange"] = r["OpenedInRange"];
                rNew["ReOpenedInRange"] = r["ReOpenedInRange"];
                rNew["ResolvedInRange"] = r["ResolvedInRange"];
                rNew["ResolvedInTarget"] = r["ResolvedInTarget"];
                rNew["ResolvedOutTarget"] = r["ResolvedOutTarget"];
                rNew["1AssignCount"] = r["1AssignCount"];
                // Lowercase names reach the HDMins and 24Mins columns, because DataRow name lookup
                // ignores case here.
                rNew["hdmins"] = r["hdmins"];
                rNew["24mins"] = r["24mins"];
                rNew["NoTargetSet"] = Int32.Parse(r["ResolvedInRange"].ToString()) - (Int32.Parse(r["ResolvedInTarget"].ToString()) + Int32.Parse(r["ResolvedOutTarget"].ToString()));
                rNew["No1AssignCount"] = Int32.Parse(r["ResolvedInRange"].ToString()) - Int32.Parse(r["1AssignCount"].ToString());
                dt.Rows.Add(rNew);
            }
        }
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }

    //*** InitializeRow ***
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    //*** SetDG ***
    private RadGrid SetDG()
    {
        // Reconfigures the grid on each postback before binding, since columns are rebuilt rather
        // than restored from view state.
        RadGrid dg = dgResult;
        dg.Visible = true;

        dg.EnableViewState = true;
        dg.AutoGenerateColumns = false;
        dg.AllowSorting = true;
        dg.GridLines = GridLines.None;
        dg.Skin = "Default";
        dg.ShowFooter = true;
        dg.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;
        dg.ClientSettings.AllowDragToGroup = true;
        dg.ClientSettings.AllowColumnsReorder = true;
        dg.ClientSettings.AllowExpandCollapse = true;
        dg.ClientSettings.AllowGroupExpandCollapse = true;
        dg.ClientSettings.Resizing.AllowColumnResize = true;
        dg.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dg.Font.Name = Application["appfont"].ToString();
        dg.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dg.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        // Clearing first keeps columns from piling up when SetDG runs on repeated postbacks.
        dg.Columns.Clear();

        // The field names must match the columns GetData produces, including the two derived ones,
        // or binding fails.
        AddColumn("sys_eclient_id", Application["appeclientterm"].ToString(), "150px", HorizontalAlign.Left, false, dg);
        AddColumn("CountOfOpen", "Current Open", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("ResolvedInTarget", "Achieved Target", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dg);
        AddColumn("hdmins", "Avg Duration", "70px", HorizontalAlign.Right, false, dg);
        AddColumn("24mins", "Avg Duration 24hr", "70px", HorizontalAlign.Right, false, dg);

        dg.ID = "dgResult";
        return dg;
    }

    //*** UpdateList ***
    private void UpdateList()
    {
        // The grid is configured before DataSource is set, so the template columns exist when
        // DataBind creates the cells.
        SetDG();

        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Supplies the item template for every grid column. Each cell gets a Label whose text is
    /// filled from the bound row during data binding.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatByDept ParentPage;
        private string strField;

        public GridCell(StatByDept pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        /// <summary>
        /// The label ID is "lb" plus the field name, so it is unique within the row's naming
        /// container.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            Label ctrl = new Label();
            ctrl.ID = "lb" + strField;
            ctrl.DataBinding += new System.EventHandler(lb_DataBinding);
            container.Controls.Add(ctrl);
        }
        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink lb = (HyperLink)sender;
            GridDataItem row = (GridDataItem)lb.NamingContainer;
            lb.Text = ((DataRowView)row.DataItem)[strField].ToString();      
            lb.NavigateUrl = "UserRequest.aspx?stat=true&statby=user&col=" + strField + "&row=" + ((DataRowView)row.DataItem)["sys_username"].ToString() +
                    "&datefrom=" + ParentPage.dpFrom.Value.ToString() + "&dateto=" + ParentPage.dpTo.Value.ToString() + "&analgroup=";
        }
        /// <summary>
        /// Reads the bound DataRowView through the label's naming container, which is the
        /// GridDataItem for the row.
        /// </summary>
        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem row = (GridDataItem)lb.NamingContainer;
            // The two duration columns hold minute values. They are turned into display text with
            // the duration format saved in ViewState on the first load.
            if (strField == "hdmins" || strField == "24mins")
            {
                lb.Text = RequestDA.Mins2Time(((DataRowView)row.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                lb.Text = ((DataRowView)row.DataItem)[strField].ToString();
            }      
        }
    }

    /// <summary>
    /// Adds one template column; bSum decides whether it is centered with a Sum footer or uses the
    /// given alignment.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        GridTemplateColumn col = new GridTemplateColumn();
        col.UniqueName = strField;
        col.DataField = strField;
        col.HeaderText = strHeading;
        col.AllowFiltering = false;
        col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        // Summed columns ignore the align argument and are always centered, both in the cells and
        // in the footer.
        if (bSum)
        {
            col.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            col.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , Sum(" + col.DataField + ") GroupTotal [Total] Group By " + col.DataField;
            col.Aggregate = GridAggregateFunction.Sum;
        }
        else
        {
            col.ItemStyle.HorizontalAlign = align;
        }

        col.Groupable = false;
        // A new GridCell is built per column, so each template knows which field it reads.
        col.ItemTemplate = new GridCell(this, strField);
        col.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(col);
    }
    #endregion

    protected void imgRun_Click(System.Object sender, System.Web.UI.ImageClickEventArgs e)
    {
    }

    private void LoadChart()
    {
        // Works on a copy so that removing columns for the chart leaves dsData, which the grid is
        // bound to, unchanged.
        DataTable dt = dsData.Tables[0].Copy();

        // With no rows the chart is not bound and its size and dropdown visibility are left as
        // they are.
        if (dt.Rows.Count > 0)
        {
            ddGrpBy.Visible = true;
            chartReq.Width = new Unit("600px");
            chartReq.Height = new Unit("450px");
            string Val = ddGrpBy.SelectedValue;
            System.Collections.Hashtable hs = new Hashtable();

            // Loops from the last index down, so RemoveAt does not shift columns that have not
            // been checked yet.
            for (Int32 i = dt.Columns.Count - 1; i >= 0; i--)
            {
                DataColumn col = dt.Columns[i];
                // Only the eclient id column and the column named by the dropdown value survive,
                // giving the chart one label column and one value column.
                if (col.Caption != "sys_eclient_id" && col.ColumnName != Val)
                {
                    dt.Columns.RemoveAt(i);
                }
            }
            // The key "MY_VALUE" matches the "<MY_VALUE>" tooltip format set in InitCtrl.
            hs.Add("MY_VALUE", new MyLabelRendererStatByDept(dt, "sys_eclient_id", Val));
            chartReq.LabelHash = hs;
            chartReq.DataSource = dt;
            chartReq.DataBind();
        }
    }
    #endregion

    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
    }
}
/// <summary>
/// Builds chart label text from a row of the trimmed table: the label-field value, then the measure
/// value in brackets.
/// </summary>
public class MyLabelRendererStatByDept : Infragistics.UltraChart.Resources.IRenderLabel
{
    private DataTable _dt = null;
    private string _Fld;
    private string _Val;
    public MyLabelRendererStatByDept(DataTable dt, string strFld, string strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }

    public string ToString(System.Collections.Hashtable context)
    {
        // The chart passes the row index under the DATA_ROW key, and it is cast straight to int.
        int row = (int)context["DATA_ROW"];

        // A row index outside the table gives an empty label. For example, with 3 rows an index of
        // 3 returns "", while row 0 might give "X/1 (5)".
        if (row < _dt.Rows.Count)
        {
            return _dt.Rows[row][_Fld].ToString() + " (" + _dt.Rows[row][_Val].ToString() + ")";
        }
        else
        {
            return "";
        }
    }
}
