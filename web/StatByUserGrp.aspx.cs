/*
 * Builds a page of request statistics per group. On first load it checks the user's stats access,
 * fills the chart-measure drop-down, sets the date range and filters from the query string, and
 * keeps the access settings in ViewState. Every postback runs GetData, UpdateList and LoadChart in
 * that order, and dsData carries the single result table between them. GetData runs one SQL query
 * with a correlated count or average subquery per measure for each group, runs a second query for
 * requests with no group, adds that as a "(No Group)" row, and derives two more counts in C#. The
 * grid shows the whole table through the GridCell template, while the chart shows only the group
 * name and the measure picked in ddGrpBy.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Collections;
using System.Drawing;
using System.Text;
using Microsoft.Exchange.WebServices.Data;
using System.Net.Mail;
using System.Net.Security;

using System.Data.SqlClient;

using System.Security.Cryptography;
using System.Web.Configuration;


public partial class StatByUserGrp : System.Web.UI.Page 
{
    
    /// <summary>
    /// Result of GetData, read by UpdateList and LoadChart in the same request. It is assigned only
    /// on postbacks, so it stays null during the first load.
    /// </summary>
    private DataSet dsData;
    private void Page_Init () 
    {
        
        
    }
    
    
    /// <summary>
    /// The first load only prepares controls and never queries data. Statistics are computed on
    /// postbacks, so any postback (run button, drop-down change, grid resize) recomputes the whole
    /// page.
    /// </summary>
    protected void Page_Load (object sender, EventArgs e) 
    {
        // Runs before Session["User"] is read on the next line.
        LayUtil.CheckLoginUser (Session, Response);
        if (! IsPostBack) 
        {
            DataSet dsUser = UserDA.GetUserInfo (Session["User"].ToString ());
            // The response ends when the user has no row, or when sys_statsaccess is "1". Any
            // other value continues and is kept in ViewState for GetData.
            if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0 || dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString () == "1")
            {
                Response.End();
                return;
            }

            // Each item value is a column name in dsData. LoadChart keeps only the column whose
            // name equals the selected value, so a new measure needs a matching column in GetData.
            Infragistics.Web.UI.ListControls.DropDownItem tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem ("Current Open", "CountOfOpen");
            ddGrpBy.Items.Add (tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem ("Opened In Range", "OpenedInRange");
            ddGrpBy.Items.Add (tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem ("Re-Opened In Range", "ReOpenedInRange");
            ddGrpBy.Items.Add (tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem ("Closed In Range", "ResolvedInRange");
            ddGrpBy.Items.Add (tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem ("Achieved Target", "ResolvedInTarget");
            ddGrpBy.Items.Add (tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem ("Missed Target", "ResolvedOutTarget");
            ddGrpBy.Items.Add (tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem("No Target Set", "NoTargetSet");
            ddGrpBy.Items.Add(tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem("No ReAssigned", "ResolvedWithoutReassign");
            ddGrpBy.Items.Add(tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem ("Closed By 1st Assign", "1AssignCount");
            ddGrpBy.Items.Add (tDrDown);
            tDrDown = new Infragistics.Web.UI.ListControls.DropDownItem("Closed By Later Assign", "No1AssignCount");
            ddGrpBy.Items.Add(tDrDown);

            ddGrpBy.SelectedItemIndex = 0;
            // Postbacks skip this branch, so these settings are kept in ViewState. GetData reads
            // the two access values and GridCell reads statsdurationdisplay on every later
            // request.
            ViewState["sys_statsaccess"] = dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString ();
            ViewState["sys_statsaccesssite"] = dsUser.Tables[0].Rows[0]["sys_statsaccesssite"].ToString ();
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

            InitCtrl ();
        } 
        else MyInit ();
        
    }
    
    
    private void InitCtrl () 
    {
        // The title is built from the application's configurable terms, e.g. "Request" and
        // "Analyst" give "Request Statistics by Analyst Group".
        lbTTL.Text = string.Concat (Application["apprequestterm"], " Statistics by ", Application["appuserterm"], " Group");
        
        string tStrFrom = LayUtil.GetQueryString (Request, "from");
        // The default start is two months back plus one day from today's date, so the default
        // window is just under two months ending now.
        dpFrom.Value = DateTime.Now.Date.AddMonths (- 2).AddDays(1);
        // A from value that is present but cannot be parsed is swallowed, and the default date
        // stays.
        if (tStrFrom != "") {
            try {
                dpFrom.Value = DateTime.Parse (tStrFrom);
            }
            catch (Exception) {
            }
        }
        
        string tStrTo = LayUtil.GetQueryString (Request, "to");
        // The default end is now. An unparsable to value is ignored in the same way as the from
        // value.
        dpTo.Value = DateTime.Now;
        if (tStrTo != "") {
            try {
                dpTo.Value = DateTime.Parse (tStrTo);
            }
            catch (Exception) {
            }
        }
        lbAnalyst.Text = Application["appuserterm"].ToString ();
        
        // Only the exact string "true" enables the company filter. Otherwise its label, box and
        // placeholder are hidden, and sys_company_idH stays empty unless the query string sets it.
        if (SysDA.GetSettingValue ("appcompanylevel", Application) == "true") {
            lbComp.Text = Application["appcompanyterm"].ToString ();
        }
        else {
            lbComp.Visible = false;
            tbComp.Visible = false;
            phComp.Visible = false;
        }
        lbDept.Text = Application["appeclientterm"].ToString ();
        lbSite.Text = Application["appsiteterm"].ToString ();
        
        // Each query value fills both the visible box and the matching sys_*H box. GetData filters
        // only on the sys_*H boxes, so those decide the query.
        string tStrUser = LayUtil.GetQueryString (Request, "user");
        if (tStrUser != "") {
            tbAnalyst.Text = tStrUser;
            sys_assignedtoH.Text = tStrUser;
        }
        string tStrComp = LayUtil.GetQueryString (Request, "company");
        if (tStrComp != "") {
            tbComp.Text = tStrComp;
            sys_company_idH.Text = tStrComp;
        }
        string tStrDept = LayUtil.GetQueryString (Request, "dept");
        if (tStrDept != "") {
            tbDept.Text = tStrDept;
            sys_eclient_idH.Text = tStrDept;
        }
        string tStrSite = LayUtil.GetQueryString (Request, "site");
        if (tStrSite != "") {
            tbSite.Text = tStrSite;
            sys_siteidH.Text = tStrSite;
        }
        
        // The "<MY_VALUE>" token in the tooltip is resolved through the LabelHash entry that
        // LoadChart registers under the key MY_VALUE.
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        LayUtil.SetFont (form1, Application);
    }
    
    
    /// <summary>
    /// The order matters: UpdateList and LoadChart both read dsData, which GetData fills.
    /// </summary>
    private void MyInit () 
    {
        GetData ();
        UpdateList ();
        LoadChart ();
    }
    
    
    /// <summary>
    /// Builds one shared filter fragment, strwhere, and splices it into every measure subquery.
    /// Each parameter is added once to the command even when the SQL text references it many times.
    /// The same fragment is reused in the "(No Group)" query, so that command must declare the same
    /// parameter names.
    /// </summary>
    private void GetData () 
    {
        SqlCommand tCmd = new SqlCommand ();
        tCmd.CommandType = CommandType.Text;

        StringBuilder sbWhere = new StringBuilder();
        // When sys_statsaccesssite is "0", only an explicit site filter applies. Any other value
        // also restricts requests to sites listed for the logged-in user in analsite, and an
        // explicit site narrows that further.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                sbWhere.Append(" AND request.sys_siteid = @sys_siteid");
                tCmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            sbWhere.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            tCmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (sys_siteidH.Text != "")
            {
                sbWhere.Append(" AND request.sys_siteid = @sys_siteid");
                tCmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        if (sys_eclient_idH.Text != "")
        {
            sbWhere.Append(" AND sys_eclient_id = @sys_eclient_id");
            tCmd.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
        }
        if (sys_assignedtoH.Text != "")
        {
            sbWhere.Append(" AND sys_assignedto = @sys_assignedto");
            tCmd.Parameters.AddWithValue("@sys_assignedto", sys_assignedtoH.Text);
        }
        // The company filter matches site ids by prefix. Company "C1" becomes the pattern "C1/%",
        // which matches site "C1/North" but not "C10/North".
        if (sys_company_idH.Text != "") 
        {
            sbWhere.Append(" AND request.sys_siteid like @sys_company_id");
            tCmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }

        string strwhere = sbWhere.ToString();
        // A request counts as open when its status has sys_suspend other than 2, and as closed
        // when sys_suspend equals 2. A status whose sys_suspend is NULL satisfies neither
        // comparison in SQL.
        string strwhereOpen = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        string strwhereClosed = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";

        StringBuilder sbSql = new StringBuilder();
        // One output row per group. Each measure is a scalar subquery correlated to the outer
        // analgroup row through sys_assignedtoanalgroup. DISTINCT collapses the duplicates that
        // the LEFT JOIN to analgroupsite produces when a group has several sites.
        sbSql.Append("SELECT DISTINCT analgroup.sys_analgroup, ");
        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE "); 
        sbSql.Append(strwhereOpen);

        sbSql.Append(" AND sys_assignedtoanalgroup = analgroup.sys_analgroup ");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [CountOfOpen], ");
        // OpenedInRange and ReOpenedInRange filter only on their own dates, not on status, so they
        // count requests whether or not they are now open.
        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND request.sys_assignedtoanalgroup = analgroup.sys_analgroup");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [OpenedInRange], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_requestdatereopened BETWEEN @DateFrom AND @DateTo AND request.sys_assignedtoanalgroup = analgroup.sys_analgroup");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ReOpenedInRange], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup = analgroup.sys_analgroup AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedInRange], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        // Achieved target means closed strictly before sys_resolve, and missed means closed at or
        // after it. A request with NULL sys_resolve falls in neither, which NoTargetSet later
        // picks up.
        sbSql.Append("AND sys_assignedtoanalgroup = analgroup.sys_analgroup AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate < sys_resolve");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedInTarget], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup = analgroup.sys_analgroup AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate >= sys_resolve");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedOutTarget], ");
        
        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        // Counts closed-in-range requests that have no audit row recording a change of
        // sys_assignedtoanalgroup.
        sbSql.Append("AND sys_assignedtoanalgroup = analgroup.sys_analgroup AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (SELECT Count(Sys_ChangedField) FROM auditrequest WHERE auditrequest.Sys_ChangedField = 'sys_assignedtoanalgroup' AND auditrequest.sys_request_id = request.sys_request_id) = 0");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedWithoutReassign], ");

        // The duration averages cover closed-in-range requests only. AVG over no rows yields NULL,
        // so a group with no closures shows an empty duration.
        sbSql.Append("(SELECT avg(sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup = analgroup.sys_analgroup AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [HDMins], ");

        sbSql.Append("(SELECT avg(sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup = analgroup.sys_analgroup AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [24Mins], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup = analgroup.sys_analgroup AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        // 1AssignCount counts closures with at most one audit row for sys_assignedto. This last
        // measure has no trailing comma because FROM follows directly.
        sbSql.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");

        sbSql.Append("FROM analgroup LEFT JOIN analgroupsite ON analgroup.sys_analgroup = analgroupsite.sys_analgroup ");
        bool tFlgWhere = false;

        // Group selection: with sys_statsaccess "2" the groups must include the logged-in user.
        // With an assignee filter they must include that user, and with both they must include
        // both. Disabled groups listed in analdefsetting are excluded in every case.
        if (ViewState["sys_statsaccess"].ToString() == "2" || sys_assignedtoH.Text != "")
        {
            if (ViewState["sys_statsaccess"].ToString() == "2" && sys_assignedtoH.Text != "")
            {
                sbSql.Append("WHERE analgroup.sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username = @strUser1) AND analgroup.sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username = @strUser2)");
                tCmd.Parameters.AddWithValue("@strUser1", Session["User"].ToString());
                tCmd.Parameters.AddWithValue("@strUser2", sys_assignedtoH.Text);
            }
            else if (ViewState["sys_statsaccess"].ToString() == "2")
            {
                sbSql.Append("WHERE analgroup.sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username = @strUser) ");
                tCmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
            }
            else if (sys_assignedtoH.Text != "")
            {
                sbSql.Append("WHERE analgroup.sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username = @strUser) ");
                tCmd.Parameters.AddWithValue("@strUser", sys_assignedtoH.Text);
            }
            sbSql.Append("And  analgroup.sys_analgroup NOT IN (select sys_name from [analdefsetting] where sys_disabled=1) ");
            tFlgWhere = true;
        }
        else
        {
            sbSql.Append("where analgroup.sys_analgroup NOT IN (select sys_name from [analdefsetting] where sys_disabled=1) ");
            tFlgWhere = true;
        }
        
        // A WHERE clause has always been written by this point, so this restriction joins with
        // AND. It keeps only groups linked to sites the logged-in user has in analsite.
        if (ViewState["sys_statsaccesssite"].ToString() == "1") {
            if (tFlgWhere) sbSql.Append("AND ");
            else sbSql.Append("WHERE ");
            tFlgWhere = true;
            sbSql.Append("analgroup.sys_analgroup IN (SELECT sys_analgroup FROM analgroupsite WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username2)) ");
            tCmd.Parameters.AddWithValue ("@sys_username2", Session ["User"].ToString ());
        }

        sbSql.Append(" ORDER BY analgroup.sys_analgroup");

        // The range is widened to whole days: the start of the from date through the last second
        // of the to date, so requests closed late on the end day still count.
        DateTime tDateFrom = DateTime.Parse (((DateTime) (dpFrom.Value)).ToShortDateString () + " 12:00:00 AM");
        DateTime tDateTo = DateTime.Parse (((DateTime) (dpTo.Value)).ToShortDateString () + " 23:59:59 PM");
        tCmd.Parameters.AddWithValue ("@DateFrom", tDateFrom);
        tCmd.Parameters.AddWithValue ("@DateTo", tDateTo);

        tCmd.CommandText = sbSql.ToString ();
        dsData = LayUtilDA.GetDSCMD (tCmd);

        DataTable tTable = dsData.Tables[0];

        // Two columns are added in C# rather than in SQL. The same arithmetic is repeated for the
        // "(No Group)" row below.
        DataColumn tColumn = new DataColumn();
        tColumn.DataType = typeof(Int32);
        tColumn.ColumnName = "NoTargetSet";
        tColumn.AutoIncrement = false;
        tColumn.Caption = "NoTargetSet";
        tColumn.ReadOnly = false;
        tColumn.Unique = false;
        tTable.Columns.Add(tColumn);

        tColumn = new DataColumn();
        tColumn.DataType = typeof(Int32);
        tColumn.ColumnName = "No1AssignCount";
        tColumn.AutoIncrement = false;
        tColumn.Caption = "No1AssignCount";
        tColumn.ReadOnly = false;
        tColumn.Unique = false;
        tTable.Columns.Add(tColumn);

        foreach (DataRow tRow in tTable.Rows)
        {
            // Example: 10 closed in range, 6 achieved and 3 missed give NoTargetSet 1. With 7
            // closed by the first assignee, No1AssignCount is 10 - 7 = 3.
            tRow["NoTargetSet"] = (Int32.Parse(tRow["ResolvedInRange"].ToString()) - (Int32.Parse(tRow["ResolvedInTarget"].ToString()) + Int32.Parse(tRow["ResolvedOutTarget"].ToString())));
            tRow["No1AssignCount"] = (Int32.Parse(tRow["ResolvedInRange"].ToString()) - Int32.Parse(tRow["1AssignCount"].ToString()));
        }

        // A fresh command carries the parameters of the second query. strwhere is reused there, so
        // each name it references is declared again under the same conditions. The group-selection
        // parameters are not needed because this query does not filter groups.
        tCmd = new SqlCommand(); 
        tCmd.CommandType = CommandType.Text;

        if (ViewState["sys_statsaccesssite"].ToString() != "0")
        {
            tCmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
        }
        if (sys_siteidH.Text != "")
        {
            tCmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
        }
        if (sys_eclient_idH.Text != "")
        {
            tCmd.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
        }
        if (sys_assignedtoH.Text != "")
        {
            tCmd.Parameters.AddWithValue("@sys_assignedto", sys_assignedtoH.Text);
        }
        if (sys_company_idH.Text != "")
        {
            tCmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }

        sbSql = new System.Text.StringBuilder();
        // An aggregate with no GROUP BY over request always returns exactly one row, even for zero
        // requests. The count placed in sys_analgroup is discarded, and the label "(No Group)"
        // replaces it.
        sbSql.Append("SELECT Count(sys_request_id) AS [sys_analgroup], ");
        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereOpen);
        
        // The same measures as the per-group query, but matching requests whose group is NULL
        // instead of correlating to an analgroup row.
        sbSql.Append(" AND sys_assignedtoanalgroup IS NULL ");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [CountOfOpen], ");
        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND request.sys_assignedtoanalgroup IS NULL");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [OpenedInRange], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_requestdatereopened BETWEEN @DateFrom AND @DateTo AND request.sys_assignedtoanalgroup IS NULL");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ReOpenedInRange], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup IS NULL AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedInRange], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup IS NULL AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate < sys_resolve");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedInTarget], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup IS NULL AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate >= sys_resolve");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedOutTarget], ");
        
        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup IS NULL AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (SELECT Count(Sys_ChangedField) FROM auditrequest WHERE auditrequest.Sys_ChangedField = 'sys_assignedtoanalgroup' AND auditrequest.sys_request_id = request.sys_request_id) = 0");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [ResolvedWithoutReassign], ");

        sbSql.Append("(SELECT avg(sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [HDMins], ");

        sbSql.Append("(SELECT avg(sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        sbSql.Append(") AS [24Mins], ");

        sbSql.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
        sbSql.Append(strwhereClosed);
        sbSql.Append("AND sys_assignedtoanalgroup IS NULL AND request.sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
        sbSql.Append(strwhere);
        sbSql.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");

        sbSql.Append("FROM [request] ");

        tCmd.Parameters.AddWithValue ("@DateFrom", tDateFrom);
        tCmd.Parameters.AddWithValue ("@DateTo", tDateTo);
        tCmd.CommandText = sbSql.ToString ();
        DataSet tDSTemp = LayUtilDA.GetDSCMD (tCmd);
        // The ungrouped totals are added after the ordered group rows, so "(No Group)" appears
        // last until the grid is re-sorted. The row is added even when every count is zero.
        if (tDSTemp != null && tDSTemp.Tables.Count > 0 && tDSTemp.Tables[0].Rows.Count > 0) {
            DataRow tRow = tDSTemp.Tables[0].Rows[0];
            DataRow tNewRow = tTable.NewRow ();
            tNewRow["sys_analgroup"] = "(No Group)";
            tNewRow["CountOfOpen"] = tRow["CountOfOpen"];
            tNewRow["OpenedInRange"] = tRow["OpenedInRange"];
            tNewRow["ReOpenedInRange"] = tRow["ReOpenedInRange"];
            tNewRow["ResolvedInRange"] = tRow["ResolvedInRange"];
            tNewRow["ResolvedInTarget"] = tRow["ResolvedInTarget"];
            tNewRow["ResolvedOutTarget"] = tRow["ResolvedOutTarget"];
            tNewRow["1AssignCount"] = tRow["1AssignCount"];
            // DataRow column lookup ignores case when there is no exact match, so "hdmins" and
            // "24mins" find the HDMins and 24Mins columns.
            tNewRow["hdmins"] = tRow["hdmins"];
            tNewRow["24mins"] = tRow["24mins"];
            tNewRow["NoTargetSet"] = (Int32.Parse(tRow["ResolvedInRange"].ToString()) - (Int32.Parse(tRow["ResolvedInTarget"].ToString()) + Int32.Parse(tRow["ResolvedOutTarget"].ToString())));
            tNewRow["No1AssignCount"] = (Int32.Parse(tRow["ResolvedInRange"].ToString()) - Int32.Parse(tRow["1AssignCount"].ToString()));
            tNewRow["ResolvedWithoutReassign"] = tRow["ResolvedWithoutReassign"];
            tTable.Rows.Add (tNewRow);
        }
    }
    
    
    /// <summary>
    /// Empty. The resize postback still reaches Page_Load, which rebuilds the data and the grid.
    /// </summary>
    protected void dgResult_ColumnResized (object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e) {
    }

    
    private void dg_InitializeRow (object sender, Infragistics.Web.UI.GridControls.RowEventArgs e) {
    }

    /// <summary>
    /// Grid columns are created in code, so they are cleared and rebuilt on every bind. Otherwise
    /// each postback would add a duplicate set. Font and colour come from application settings.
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
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString()+"px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        dgResult.Columns.Clear();
        // Count columns pass true so the footer shows their sum. The group name and the two
        // duration averages pass false, since summing them would not give a meaningful total.
        AddColumn("sys_analgroup", string.Concat(Application["appuserterm"], " Group"), "80px", HorizontalAlign.Left, false, dgResult);
        AddColumn("CountOfOpen", "Current Open", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedInTarget", "Achieved Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("ResolvedWithoutReassign", "Not ReAssigned", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("hdmins", "Avg Duration", "70px", HorizontalAlign.Right, false, dgResult);
        AddColumn("24mins", "Avg Duration 24hr", "70px", HorizontalAlign.Right, false, dgResult);
        // The ID is reassigned to the same name that the markup field uses.
        dgResult.ID = "dgResult";
        return dgResult;
    }

    /// <summary>
    /// SetDG must run before DataBind so that the columns and their templates exist when the rows
    /// bind.
    /// </summary>
    private void UpdateList()
    {
        SetDG();
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Builds a template column bound to strField. Its cells are produced by GridCell, which
    /// formats the duration fields.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult)
    {
        Telerik.Web.UI.GridTemplateColumn tCol = new Telerik.Web.UI.GridTemplateColumn();
        tCol.UniqueName = strField;
        tCol.DataField = strField;
        tCol.HeaderText = strHeading;
        tCol.AllowFiltering = false;
        tCol.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        // Summed columns are always centred and ignore the align argument. They get a Sum footer
        // aggregate and a group-by expression labelling the total.
        if (bSum)
        {
            tCol.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            tCol.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            tCol.GroupByExpression = tCol.DataField + " [" + tCol.HeaderText + "] , Sum(" + tCol.DataField + ") GroupTotal [Total] Group By " + tCol.DataField;
            tCol.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
        }
        else
        {
            tCol.ItemStyle.HorizontalAlign = align;
        }
        // Grouping is turned off for each column, even though GroupByExpression is set for summed
        // ones.
        tCol.Groupable = false;
        tCol.ItemTemplate = new GridCell(this, strField);
        tCol.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(tCol);
    }
    
    
    /// <summary>
    /// Empty. The click only triggers a postback, and Page_Load's postback branch reruns GetData,
    /// UpdateList and LoadChart with the current filters.
    /// </summary>
    protected void imgRun_Click (object sender, ImageClickEventArgs e) 
    {
    }

    /// <summary>
    /// Works on a copy so that removing columns for the chart leaves dsData intact for the grid,
    /// which was already bound from it.
    /// </summary>
    private void LoadChart()
    {
        DataTable tTable = dsData.Tables[0].Copy();
        // With no rows the chart is left unbound and ddGrpBy keeps its earlier visibility.
        if (tTable.Rows.Count <= 0)
        {
            return;
        }

        ddGrpBy.Visible = true;
        chartReq.Width = new Unit("600px");
        chartReq.Height = new Unit("450px");
        string myField = ddGrpBy.SelectedValue;

        Hashtable hshLabels = new Hashtable();
        // The loop walks backwards so that RemoveAt does not shift the indices still to be
        // visited. It keeps only sys_analgroup and the column named by the selected value. Query
        // columns have Caption equal to ColumnName, so the Caption test matches the group column.
        for (int i = tTable.Columns.Count - 1; i >= 0; i--)
        {
            DataColumn tCol = tTable.Columns[i];
            if (tCol.Caption != "sys_analgroup" && tCol.ColumnName != myField)
            {
                tTable.Columns.RemoveAt(i);
            }
        }

        // Registers the renderer under MY_VALUE to resolve the "<MY_VALUE>" tooltip token set in
        // InitCtrl. It receives the reduced table, the label column and the measure column.
        hshLabels.Add("MY_VALUE", new MyLabelRendererStatByUserGrp(tTable, "sys_analgroup", myField));
        chartReq.LabelHash = hshLabels;
        chartReq.DataSource = tTable;
        chartReq.DataBind();

    }

    /// <summary>
    /// Empty. Changing the measure posts back, and LoadChart then reads the new SelectedValue.
    /// </summary>
    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
    }
    
    #region PageDriverGenerated
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    
    protected global::System.Web.UI.WebControls.Label lbTTL;
    
    protected global::System.Web.UI.WebControls.Label Label1;
    
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    
    protected global::System.Web.UI.WebControls.Label lbAnalyst;
    
    protected global::System.Web.UI.WebControls.TextBox tbAnalyst;
    
    protected global::System.Web.UI.WebControls.Label Label2;
    
    protected global::Infragistics.Web.UI.EditorControls.WebDatePicker dpTo;
    
    protected global::System.Web.UI.WebControls.Label lbDept;
    
    protected global::System.Web.UI.WebControls.TextBox tbDept;
    
    protected global::System.Web.UI.WebControls.Label lbSite;
    
    protected global::System.Web.UI.WebControls.TextBox tbSite;
    
    protected global::System.Web.UI.WebControls.Label lbComp;
    
    protected global::System.Web.UI.WebControls.TextBox tbComp;
    
    protected global::System.Web.UI.WebControls.PlaceHolder phComp;
    
    protected global::System.Web.UI.WebControls.ImageButton imgRun;
    
    protected global::Telerik.Web.UI.RadGrid dgResult;
    
    protected global::Infragistics.Web.UI.ListControls.WebDropDown ddGrpBy;
    
    protected global::Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    
    /// <summary>
    /// These sys_*H boxes hold the filter values that GetData reads. InitCtrl sets them from the
    /// query string on first load.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox sys_eclient_idH;
    
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoH;
    
    protected global::System.Web.UI.WebControls.TextBox sys_company_idH;
    
    protected global::System.Web.UI.WebControls.TextBox sys_siteidH;
    
    protected global::System.Web.UI.WebControls.TextBox sys_assignedtoanalgroupH;
    
    protected global::Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    /// <summary>
    /// Gets the Profile object for the current request.
    /// </summary>
    /// <value>The Profile object for the current request.</value>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// Gets the ApplicationInstance for the current request.
    /// </summary>
    /// <value>The ApplicationInstance for the current request.</value>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    #endregion

    /// <summary>
    /// A per-cell template: a label with ID "lb" plus the field name, whose text is filled during
    /// data binding from the grid row's DataRowView.
    /// </summary>
    private class GridCell : System.Web.UI.ITemplate
    {
        StatByUserGrp ParentPage;
        string strField;

        public GridCell(StatByUserGrp pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            Label lb = new Label();
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(this.lb_DataBinding);
            container.Controls.Add(lb);
        }

        /// <summary>
        /// Reads the row through the control's naming container and copies the field value as text.
        /// It expects a HyperLink sender.
        /// </summary>
        private void ctrl_DataBinding(Object sender, EventArgs e)
        {
            HyperLink ctrl = (HyperLink)sender;
            Telerik.Web.UI.GridDataItem row = (Telerik.Web.UI.GridDataItem)ctrl.NamingContainer;
            ctrl.Text = ((System.Data.DataRowView)row.DataItem)[strField].ToString();
        }

        private void lb_DataBinding(Object sender, EventArgs e)
        {
            Label ctrl = (Label)sender;
            Telerik.Web.UI.GridDataItem row = (Telerik.Web.UI.GridDataItem)ctrl.NamingContainer;
            // The two duration averages are passed, with the display setting kept in the page's
            // ViewState, to RequestDA.Mins2Time. Every other field is shown as its raw string, so
            // a NULL average becomes an empty string before formatting.
            if (strField == "hdmins" || strField == "24mins")
            {
                ctrl.Text = RequestDA.Mins2Time(((System.Data.DataRowView)row.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                ctrl.Text = ((System.Data.DataRowView)row.DataItem)[strField].ToString();
                
            }
        }
    }
}
