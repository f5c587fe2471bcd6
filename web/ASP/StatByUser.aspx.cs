/*
 * Shows request statistics per user for a chosen date range, as a grid and a chart. On the first
 * load, Page_Load checks that the signed-in user may see statistics, fills the metric list, and
 * stores two access flags and a duration format in ViewState. InitCtrl then fills the date pickers
 * and filter boxes from settings and the query string. Data is loaded only on postbacks: MyInit
 * runs GetData, UpdateList and LoadChart in that order. The hidden *H text boxes carry the
 * filters, and later requests rely on the ViewState values saved by the first load.
 */
#pragma warning disable 1591

namespace ASP
{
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
    using System.Text;
    using Telerik.Web.UI;
    using Infragistics.Excel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using Infragistics.WebUI.UltraWebChart;
    using Infragistics.UltraChart.Data;
    using Infragistics.UltraChart.Shared.Styles;
    using Infragistics.Web.UI.ListControls;
    using Infragistics.Web.UI.GridControls;

    public partial class StatByUser : System.Web.UI.Page {
        /// <summary>
        /// Holds one request's results. GetData fills it, then UpdateList and LoadChart read it; it
        /// is rebuilt on every postback and not kept between requests.
        /// </summary>
        private DataSet dsData;
        
        private void Page_Init() {
        }
        
        protected void Page_Load(object sender, System.EventArgs e) {
            // Runs before any other step, so the session user is checked on both first loads and
            // postbacks.
            LayUtil.CheckLoginUser(Session, Response);
            if (!IsPostBack) {
                
                // The user record decides whether the page renders and, through the two stored
                // flags, how GetData narrows its rows.
                DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
                if ((dsUser == null) 
                            || (dsUser.Tables.Count <= 0) 
                            || (dsUser.Tables[0].Rows.Count <= 0) 
                            || (dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")) {
                    // A missing user record, or a sys_statsaccess value of "1", ends the response
                    // at once, so none of the controls are filled.
                    Response.End();
                }
                else {
                    // Each item's value is a column name in dsData, and LoadChart keeps only the
                    // column whose name matches the selected value. Any new item must therefore
                    // use one of those column names.
                    Infragistics.Web.UI.ListControls.DropDownItem ddItem;
                    ddItem = new DropDownItem("Current Open", "CountOfOpen");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("Opened In Range", "OpenedInRange");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("Re-Opened In Range", "ReOpenedInRange");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("Closed In Range", "ResolvedInRange");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("Achieved Target", "ResolvedInTarget");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("Missed Target", "ResolvedOutTarget");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("No Target Set", "NoTargetSet");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("Closed By 1st Assign", "1AssignCount");
                    ddGrpBy.Items.Add(ddItem);
                    
                    ddItem = new DropDownItem("Closed By Later Assign", "No1AssignCount");
                    ddGrpBy.Items.Add(ddItem);
                    
                    // Selecting the first item means a metric is chosen even before the user picks
                    // one.
                    ddGrpBy.SelectedItemIndex = 0;
                    
                    // These ViewState entries are read on later postbacks by GetData and by
                    // GridCell when it formats durations, so they must be set here on the first
                    // load.
                    this.ViewState["sys_statsaccess"] = dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString();
                    this.ViewState["sys_statsaccesssite"] = dsUser.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
                    this.ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
                    
                    // The first load only prepares the filters; no query runs until the next
                    // postback.
                    this.InitCtrl();
                }
            }
            else {
                
                // Every postback reloads data, whatever control caused it, so the empty event
                // handlers below need no body.
                this.MyInit();
            }
        }
        
        private void InitCtrl() {
            
            this.lbTTL.Text = Application["apprequestterm"] + " Statistics by " + Application["appuserterm"];
            
            string strFrom = LayUtil.GetQueryString(Request, "from");
            
            // The default window runs from one day after the date two months back up to now. A
            // "from" value that cannot be parsed is ignored and this default stays.
            dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
            if (strFrom != "") {
                try {
                    
                    dpFrom.Value = DateTime.Parse(strFrom);
                }
                catch {
                }
            }
            
            string strTo = LayUtil.GetQueryString(Request, "to");
            
            // An unparsable "to" value is swallowed the same way, so now stays the upper bound.
            dpTo.Value = DateTime.Now;
            if (strTo != "") {
                try {
                    
                    dpTo.Value = DateTime.Parse(strTo);
                }
                catch {
                }
            }
            
            lbAnalGrp.Text = Application["appuserterm"] + " Group";
            // Only the exact string "true" shows the company filter; any other value hides its
            // label, box and placeholder.
            if ((SysDA.GetSettingValue("appcompanylevel", Application) == "true")) {
                
                lbComp.Text = Application["appcompanyterm"].ToString();
            }
            else {
                
                this.lbComp.Visible = false;
                this.tbComp.Visible = false;
                this.phComp.Visible = false;
            }
            
            lbDept.Text = Application["appeclientterm"].ToString();
            lbSite.Text = Application["appsiteterm"].ToString();
            
            // Each query-string filter fills both the visible box and its hidden *H twin, and
            // GetData reads only the hidden one.
            string strGroup = LayUtil.GetQueryString(Request, "group");
            if (strGroup != "") {
                
                tbGrp.Text = strGroup;
                sys_assignedtoanalgroupH.Text = strGroup;
            }
            
            string strComp = LayUtil.GetQueryString(Request, "company");
            if (strComp != "") {
                
                tbComp.Text = strComp;
                sys_company_idH.Text = strComp;
            }
            
            string strDept = LayUtil.GetQueryString(Request, "dept");
            if (strDept != "") {
                
                tbDept.Text = strDept;
                sys_eclient_idH.Text = strDept;
            }
            
            string strSite = LayUtil.GetQueryString(Request, "site");
            if (strSite != "") {
                
                tbSite.Text = strSite;
                sys_siteidH.Text = strSite;
            }
            
            this.chartReq.Tooltips.Format = TooltipStyle.Custom;
            
            // The token <MY_VALUE> matches the LabelHash key that LoadChart registers, so tooltips
            // are produced by that renderer.
            this.chartReq.Tooltips.FormatString = "<MY_VALUE>";
            this.chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            
            LayUtil.SetFont(form1, Application);
        }
        
        /// <summary>
        /// The order matters: GetData must fill dsData before UpdateList and LoadChart read it.
        /// </summary>
        private void MyInit() {
            this.GetData();
            this.UpdateList();
            this.LoadChart();
        }
        
        /// <summary>
        /// Runs two queries. The first gives one row of counts per enabled user, and the second
        /// gives one row of the same counts for unassigned requests, which is appended as an extra
        /// row. sWhere1 is shared by both queries, so the parameters added to each command must
        /// match the placeholders it contains.
        /// </summary>
        private void GetData() {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            System.Text.StringBuilder sbWhere1 = new System.Text.StringBuilder();
            // When sys_statsaccesssite is "0", only the optional site filter applies. Any other
            // value limits requests to the sites listed in analsite for the current user, and the
            // chosen site is added on top.
            if (this.ViewState["sys_statsaccesssite"].ToString() == "0") {
                
                if (sys_siteidH.Text != "") {
                    sbWhere1.Append(" AND request.sys_siteid = @sys_siteid");
                    cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
                }
            }
            else {
                
                sbWhere1.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
                cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
                if (sys_siteidH.Text != "") {
                    
                    sbWhere1.Append(" AND request.sys_siteid = @sys_siteid");
                    cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
                }
            }
            
            if (sys_eclient_idH.Text != "") {
                sbWhere1.Append(" AND sys_eclient_id = @sys_eclient_id");
                cmd.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
            }
            
            if (sys_assignedtoanalgroupH.Text != "") {
                sbWhere1.Append(" AND sys_assignedtoanalgroup = @sys_assignedtoanalgroup");
                cmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
            }
            
            if (sys_company_idH.Text != "") {
                // Matches sites by prefix. For example, company "C1" becomes the pattern "C1/%",
                // which matches a site id such as "C1/North".
                sbWhere1.Append(" AND request.sys_siteid like @sys_company_id");
                cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
            }
            
            string sWhere1 = sbWhere1.ToString();
            // A request counts as closed when its status has sys_suspend = 2, and as open
            // otherwise. Each metric below uses one of these two conditions.
            string sWhereOpen = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
            string sWhereClosed = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";
            
            System.Text.StringBuilder sbSQL = new System.Text.StringBuilder();
            sbSQL.Append("SELECT [user].sys_username, ");
            // Each subquery is tied to the outer row through sys_assignedto = [user].sys_username.
            // The RIGHT JOIN keeps requests that have no matching euser row, so they are still
            // counted.
            sbSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbSQL.Append(sWhereOpen);
            sbSQL.Append(" AND sys_assignedto = [user].sys_username ");
            sbSQL.Append(sWhere1);
            sbSQL.Append(" ) AS CountOfOpen, ");
            
            sbSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_assignedto = [user].sys_username AND sys_requestdate BETWEEN @DateFrom AND @DateTo");
            
            sbSQL.Append(sWhere1);
            sbSQL.Append(") AS OpenedInRange, ");
            
            sbSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_assignedto = [user].sys_username AND sys_requestdatereopened BETWEEN @DateFrom AND @DateTo" +
                    "");
            
            sbSQL.Append(sWhere1);
            sbSQL.Append(") AS ReOpenedInRange, ");
            
            sbSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbSQL.Append(sWhereClosed);
            
            sbSQL.Append("AND sys_assignedto = [user].sys_username AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo" +
                    "");
            
            sbSQL.Append(sWhere1);
            sbSQL.Append(") AS ResolvedInRange, ");
            sbSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbSQL.Append(sWhereClosed);
            
            // Rows where sys_resolve is NULL fail both this < test and the >= test below. Those
            // rows are counted later as NoTargetSet.
            sbSQL.Append("AND sys_assignedto = [user].sys_username AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo" +
                    " AND sys_requestclosedate < sys_resolve");
            
            sbSQL.Append(sWhere1);
            sbSQL.Append(") AS ResolvedInTarget, ");
            sbSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbSQL.Append(sWhereClosed);
            
            sbSQL.Append("AND sys_assignedto = [user].sys_username AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo" +
                    " AND sys_requestclosedate >= sys_resolve");
            
            sbSQL.Append(sWhere1);
            sbSQL.Append(") AS ResolvedOutTarget, ");
            
            // An average over no rows is NULL, so HDMins and 24Mins may be empty for a user with
            // no closures in the range.
            sbSQL.Append("(SELECT avg(sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE");
            
            sbSQL.Append(sWhereClosed);
            sbSQL.Append("AND sys_assignedto = [user].sys_username AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo" +
                    "");
            
            sbSQL.Append(sWhere1);
            sbSQL.Append(") AS [HDMins], ");
            
            sbSQL.Append("(SELECT avg(sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE");
            
            sbSQL.Append(sWhereClosed);
            sbSQL.Append("AND sys_assignedto = [user].sys_username AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo" +
                    "");
            
            sbSQL.Append(sWhere1);
            sbSQL.Append(") AS [24Mins], ");
            
            sbSQL.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE");
            
            sbSQL.Append(sWhereClosed);
            sbSQL.Append("AND sys_assignedto = [user].sys_username AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo" +
                    "");
            
            sbSQL.Append(sWhere1);
            // A closed request counts as first-assign when the audit table records at most one
            // change to sys_assignedto.
            sbSQL.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");
            
            if (sys_assignedtoanalgroupH.Text == "") {
                // Only users with sys_disabled NULL or 0 get a row, and each user's counts come
                // from the correlated subqueries above.
                sbSQL.Append("FROM [user] WHERE (sys_disabled IS NULL OR sys_disabled=0) ");
            }
            else {
                
                sbSQL.Append("FROM [user] WHERE (sys_disabled IS NULL OR sys_disabled=0) AND [user].sys_username IN (SELECT s" +
                        "ys_username FROM [useranalgroup] WHERE sys_analgroup=@sys_analgroupfilter)");
                
                cmd.Parameters.AddWithValue("@sys_analgroupfilter", sys_assignedtoanalgroupH.Text);
            }
            
            if (this.ViewState["sys_statsaccess"].ToString() == "2") {
                
                // An access value of "2" keeps only the current user's own row.
                sbSQL.Append("AND sys_username = @strUser ");
                cmd.Parameters.AddWithValue("@strUser", Session["User"].ToString());
            }
            
            if (this.ViewState["sys_statsaccesssite"].ToString() == "1") {
                
                // Keeps the row whose name matches the current user, and only if that user has at
                // least one analsite row.
                sbSQL.Append("AND sys_username IN (SELECT sys_username FROM analsite WHERE [analsite].sys_username = @s" +
                        "ys_username2) ");
                
                cmd.Parameters.AddWithValue("@sys_username2", Session["User"].ToString());
            }
            
            sbSQL.Append(" ORDER BY sys_username");
            
            // The dates are cut to whole days so that BETWEEN covers the full From day and runs to
            // the last second of the To day.
            DateTime from = DateTime.Parse(((DateTime)(this.dpFrom.Value)).ToShortDateString() + " 12:00:00 AM");
            DateTime to = DateTime.Parse(((DateTime)(this.dpTo.Value)).ToShortDateString() + " 23:59:59 PM");
            cmd.Parameters.AddWithValue("@DateFrom", from);
            cmd.Parameters.AddWithValue("@DateTo", to);
            cmd.CommandText = sbSQL.ToString();
            
            // Tables[0] is read directly, so the helper must return a DataSet that has a table.
            this.dsData = LayUtilDA.GetDSCMD(cmd);
            
            DataTable dt = this.dsData.Tables[0];
            // NoTargetSet and No1AssignCount are not query columns. They are added and computed
            // here, and the grid and chart bind them like the others.
            DataColumn dc = new DataColumn();
            dc.DataType = typeof(int);
            dc.ColumnName = "NoTargetSet";
            dc.AutoIncrement = false;
            dc.Caption = "NoTargetSet";
            dc.ReadOnly = false;
            dc.Unique = false;
            dt.Columns.Add(dc);
            
            dc = new DataColumn();
            dc.DataType = typeof(int);
            dc.ColumnName = "No1AssignCount";
            dc.AutoIncrement = false;
            dc.Caption = "No1AssignCount";
            dc.ReadOnly = false;
            dc.Unique = false;
            dt.Columns.Add(dc);
            foreach (DataRow dr in dt.Rows) {
                
                // Closed requests that were neither within nor past target are those with no
                // target. For example, 10 closed, 6 achieved and 3 missed gives 10 - (6 + 3) = 1.
                dr["NoTargetSet"] = (Convert.ToInt32(dr["ResolvedInRange"].ToString()) - (Convert.ToInt32(dr["ResolvedInTarget"].ToString()) + Convert.ToInt32(dr["ResolvedOutTarget"].ToString())));
                
                // For example, 10 closed with 7 closed by the first assignee gives 3 closed by a
                // later one.
                dr["No1AssignCount"] = (Convert.ToInt32(dr["ResolvedInRange"].ToString()) - Convert.ToInt32(dr["1AssignCount"].ToString()));
            }
            
            // This command reuses sWhere1, so it adds @sys_username and @sys_siteid under the same
            // conditions that put them into that string. The outer-only parameters from the first
            // command are left out.
            cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            if (this.ViewState["sys_statsaccesssite"].ToString() != "0") {
                cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            }
            if (sys_siteidH.Text != "") {
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
            if (sys_eclient_idH.Text != "") {
                cmd.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
            }
            if (sys_assignedtoanalgroupH.Text != "") {
                cmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
            }
            if (sys_company_idH.Text != "") {
                cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
            }
            System.Text.StringBuilder sbNoUser = new System.Text.StringBuilder();
            // Here the subqueries test sys_assignedto IS NULL instead of matching a user. The
            // first column is a NULL placeholder.
            sbNoUser.Append("SELECT null, ");
            sbNoUser.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbNoUser.Append(sWhereOpen);
            sbNoUser.Append(" AND sys_assignedto IS NULL");
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS CountOfOpen, ");
            
            sbNoUser.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_assignedto IS NULL AND sys_requestdate BETWEEN @DateFrom AND @DateTo");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS OpenedInRange, ");
            
            sbNoUser.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE sys_assignedto IS NULL AND sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS ReOpenedInRange, ");
            
            sbNoUser.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbNoUser.Append(sWhereClosed);
            
            sbNoUser.Append(" AND sys_assignedto IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS ResolvedInRange, ");
            
            sbNoUser.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbNoUser.Append(sWhereClosed);
            
            sbNoUser.Append("AND sys_assignedto IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sy" +
                    "s_requestclosedate < sys_resolve");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS ResolvedInTarget, ");
            sbNoUser.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbNoUser.Append(sWhereClosed);
            
            sbNoUser.Append(" AND sys_assignedto IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sy" +
                    "s_requestclosedate >= sys_resolve");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS ResolvedOutTarget, ");
            
            sbNoUser.Append("(SELECT avg(sys_request_hdmins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbNoUser.Append(sWhereClosed);
            
            sbNoUser.Append(" AND sys_assignedto IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS [HDMins], ");
            
            sbNoUser.Append("(SELECT avg(sys_request_24mins) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbNoUser.Append(sWhereClosed);
            
            sbNoUser.Append(" AND sys_assignedto IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(") AS [24Mins], ");
            
            sbNoUser.Append("(SELECT count(sys_request_id) FROM euser RIGHT JOIN request ON euser.sys_eusername = request.sys_eusername WHERE ");
            sbNoUser.Append(sWhereClosed);
            
            sbNoUser.Append(" AND sys_assignedto IS NULL AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            
            sbNoUser.Append(sWhere1);
            sbNoUser.Append(" AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id" +
                    " = request.sys_request_id AND sys_changedfield=\'sys_assignedto\') <=1 ) AS [1AssignCount]" +
                    " ");
            // None of the subqueries refer to [user], so every row of this result holds the same
            // values and Rows[0] is enough. If [user] has no rows, the result is empty and no
            // unassigned row is added.
            sbNoUser.Append("FROM [user] ");
            
            cmd.Parameters.AddWithValue("@DateFrom", from);
            cmd.Parameters.AddWithValue("@DateTo", to);
            cmd.CommandText = sbNoUser.ToString();
            DataSet noUser = LayUtilDA.GetDSCMD(cmd);
            if (((noUser != null) 
                        && ((noUser.Tables.Count > 0) 
                        && (noUser.Tables[0].Rows.Count > 0)))) {
                DataRow drNoUser = noUser.Tables[0].Rows[0];
                DataRow dr = dt.NewRow();
                // The label uses the application's user term; for example, a term of "Analyst"
                // gives "(No Analyst)". Because it is added after the query's ORDER BY, this row
                // comes last in the table.
                dr["sys_username"] = ("(No " + Application["appuserterm"]) + ")";
                dr["CountOfOpen"] = drNoUser["CountOfOpen"];
                dr["OpenedInRange"] = drNoUser["OpenedInRange"];
                dr["ReOpenedInRange"] = drNoUser["ReOpenedInRange"];
                dr["ResolvedInRange"] = drNoUser["ResolvedInRange"];
                
                dr["ResolvedInTarget"] = drNoUser["ResolvedInTarget"];
                dr["ResolvedOutTarget"] = drNoUser["ResolvedOutTarget"];
                dr["1AssignCount"] = drNoUser["1AssignCount"];
                // "hdmins" finds the HDMins column because DataTable column lookup falls back to a
                // case-insensitive match. "24mins" finds 24Mins the same way.
                dr["hdmins"] = drNoUser["hdmins"];
                dr["24mins"] = drNoUser["24mins"];
                // The same derivations as the per-user loop are applied to this row.
                dr["NoTargetSet"] = (Convert.ToInt32(drNoUser["ResolvedInRange"].ToString()) - (Convert.ToInt32(drNoUser["ResolvedInTarget"].ToString()) + Convert.ToInt32(drNoUser["ResolvedOutTarget"].ToString())));
                
                dr["No1AssignCount"] = (Convert.ToInt32(drNoUser["ResolvedInRange"].ToString()) - Convert.ToInt32(drNoUser["1AssignCount"].ToString()));
                dt.Rows.Add(dr);
            }
        }
        
        protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e) {
        }
        
        /// <summary>
        /// Rebuilds the grid's settings and columns on each postback. Columns.Clear stops columns
        /// from piling up, since this runs every time data is bound.
        /// </summary>
        private RadGrid SetDG() {
            this.dgResult.Visible = true;
            this.dgResult.EnableViewState = true;
            
            this.dgResult.AutoGenerateColumns = false;
            this.dgResult.AllowSorting = true;
            this.dgResult.GridLines = System.Web.UI.WebControls.GridLines.None;
            this.dgResult.Skin = "Default";
            this.dgResult.ShowFooter = true;
            this.dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;
            this.dgResult.ClientSettings.AllowDragToGroup = true;
            this.dgResult.ClientSettings.AllowColumnsReorder = true;
            this.dgResult.ClientSettings.AllowExpandCollapse = true;
            this.dgResult.ClientSettings.AllowGroupExpandCollapse = true;
            this.dgResult.ClientSettings.Resizing.AllowColumnResize = true;
            this.dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;
            this.dgResult.Font.Name = Application["appfont"].ToString();
            this.dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
            this.dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
            this.dgResult.Columns.Clear();
            AddColumn("sys_username", Application["appuserterm"].ToString(), "80px", HorizontalAlign.Left, false, dgResult);
            AddColumn("CountOfOpen", "Current Open", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedInTarget", "Achieved Target", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dgResult);
            // The two duration columns are not summed, and their cells are formatted by GridCell
            // through Mins2Time.
            AddColumn("hdmins", "Avg Duration", "70px", HorizontalAlign.Right, false, dgResult);
            AddColumn("24mins", "Avg Duration 24hr", "70px", HorizontalAlign.Right, false, dgResult);
            this.dgResult.ID = "dgResult";
            return this.dgResult;
        }
        
        private void UpdateList() {
            this.SetDG();
            this.dgResult.DataSource = this.dsData;
            this.dgResult.DataBind();
        }
        
        /// <summary>
        /// Each column uses a GridCell template instead of bound text. When bSum is true, the
        /// column is centred with a footer Sum, and the align argument is ignored; it is used only
        /// when bSum is false.
        /// </summary>
        private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dg) {
            GridTemplateColumn col = new GridTemplateColumn();
            col.UniqueName = strField;
            
            col.DataField = strField;
            col.HeaderText = strHeading;
            
            col.AllowFiltering = false;
            col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            if (bSum) {
                col.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                col.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
                // For example, CountOfOpen with heading "Current Open" gives "CountOfOpen [Current
                // Open] , Sum(CountOfOpen) GroupTotal [Total] Group By CountOfOpen".
                col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , Sum(" + col.DataField + ") GroupTotal" +
                    " [Total] Group By " + col.DataField;
                
                col.Aggregate = GridAggregateFunction.Sum;
            }
            else {
                col.ItemStyle.HorizontalAlign = align;
            }
            
            col.Groupable = false;
            
            col.ItemTemplate = new GridCell(this, strField);
            
            col.HeaderStyle.Width = new Unit(strWidth);
            dg.Columns.Add(col);
        }
        
        protected void imgRun_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        }
        
        /// <summary>
        /// Creates one label per grid cell and fills it from the bound row's column when the cell
        /// data-binds.
        /// </summary>
        private class GridCell : System.Web.UI.ITemplate {
            
            /// <summary>
            /// The page reference lets the binding code read the statsdurationdisplay value stored
            /// in the page's ViewState on the first load.
            /// </summary>
            StatByUser ParentPage;
            
            string strField;
            
            public GridCell(StatByUser pPage, string field) {
                this.ParentPage = pPage;
                this.strField = field;
            }
            
            public void InstantiateIn(System.Web.UI.Control container) {
                Label lb = new Label();
                // The label ID is built from the field name, so each column's label has its own ID
                // within a row.
                lb.ID = "lb" + this.strField;
                lb.DataBinding += new System.EventHandler(this.lb_DataBinding);
                container.Controls.Add(lb);
            }
            
            private void lb_DataBinding(object sender, System.EventArgs e) {
                Label lb = ((Label)(sender));
                // The label's naming container is the grid row, and its DataItem is the
                // DataRowView of the dsData row being bound.
                GridDataItem container = ((GridDataItem)(lb.NamingContainer));
                if (((this.strField == "hdmins") 
                            || (this.strField == "24mins"))) {
                    // Only hdmins and 24mins pass through Mins2Time with the stored display
                    // format; every other field shows its raw value as text.
                    lb.Text = RequestDA.Mins2Time(((DataRowView)(container.DataItem))[this.strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
                }
                else {
                    lb.Text = ((DataRowView)(container.DataItem))[this.strField].ToString();
                }
            }
        }
        
        protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e) {
        }
        
        /// <summary>
        /// Works on a copy so that removing columns does not change the table the grid is bound to.
        /// </summary>
        private void LoadChart() {
            DataTable dt = this.dsData.Tables[0].Copy();
            // With no rows, the chart is not bound and the dropdown's visibility is left as it
            // was.
            if (dt.Rows.Count > 0) {
                this.ddGrpBy.Visible = true;
                this.chartReq.Width = new Unit("600px");
                this.chartReq.Height = new Unit("450px");
                
                string sFld = this.ddGrpBy.SelectedValue;
                
                Hashtable hash = new Hashtable();
                // Walks backwards so that RemoveAt does not shift columns that have not been
                // checked yet. For example, choosing "ResolvedInTarget" leaves only sys_username
                // and ResolvedInTarget.
                for (int col = (dt.Columns.Count - 1); (col >= 0); col--) {
                    DataColumn dc = dt.Columns[col];
                    if (((dc.Caption != "sys_username") 
                                && (dc.ColumnName != sFld))) {
                        dt.Columns.RemoveAt(col);
                    }
                }
                
                // The key "MY_VALUE" must match the <MY_VALUE> token set as the tooltip format in
                // InitCtrl.
                hash.Add("MY_VALUE", new MyLabelRendererStatByUser(dt, "sys_username", sFld));
                
                this.chartReq.LabelHash = hash;
                this.chartReq.DataSource = dt;
                this.chartReq.DataBind();
            }
        }
    }
}
