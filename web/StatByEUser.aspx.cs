/*
 * Builds a request-statistics page that counts requests per enabled end user over a date range and
 * shows the counts in a grid and a bar chart. The first GET only checks access, fills the
 * chart-metric dropdown and sets default filters from the query string; the data itself is loaded
 * on every postback through MyInit, which runs GetData, UpdateList and LoadChart in that order.
 * GetData fills the shared dsData field, which the grid binds to and the chart copies. Site,
 * company and date filters travel between requests in hidden text fields and ViewState rather than
 * being re-read from the query string.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using Infragistics.Web.UI.GridControls;
using System.Data.SqlClient;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.Web.UI.ListControls;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Basic.Style;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Core.Primitives;

    public partial class StatByEUser : System.Web.UI.Page
    {
    /// <summary>
    /// Result set built by GetData on each postback; UpdateList and LoadChart both read its first
    /// table, so GetData must run before them or this stays null.
    /// </summary>
    DataSet dsData;
        private void Page_Init()
        {
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Runs before anything else so Session["User"] can be dereferenced below.
            LayUtil.CheckLoginUser(Session, Response);
            // On the first GET no statistics are queried; the grid and chart stay empty until a
            // postback.
            if (!this.IsPostBack)
            {
                DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
                // A missing user row, or sys_statsaccess equal to "1", ends the response with
                // whatever output exists so far instead of building the page.
                if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0 || dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
                {
                    Response.End();
                }
                else
                {
                    // Each item's value is a column name in the GetData result table; LoadChart
                    // keeps only the column whose name equals the selected value.
                    DropDownItem item;
                    item = new DropDownItem("Current Open", "CountOfOpen");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("Opened In Range", "OpenedInRange");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("Re-Opened In Range", "ReOpenedInRange");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("Closed In Range", "ResolvedInRange");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("Achieved Target", "ResolvedInTarget");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("Missed Target", "ResolvedOutTarget");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("No Target Set", "NoTargetSet");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("Closed By 1st Assign", "1AssignCount");
                    ddGrpBy.Items.Add(item);
                    item = new DropDownItem("Closed By Later Assign", "No1AssignCount");
                    ddGrpBy.Items.Add(item);

                    ddGrpBy.SelectedItemIndex = 0;

                    // Kept in ViewState because postbacks skip this branch, yet GetData reads the
                    // site-access flag on every postback.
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
            // Title text is assembled from application-level terms, so the same page adapts to
            // whatever the site calls requests and end users.
            lbTTL.Text = Application["apprequestterm"] + " Statistics by " + Application["appenduserterm"];

            string strDateFrom = LayUtil.GetQueryString(Request, "from");
            // Default start is one day after the date two months back, e.g. today 15 March gives
            // 16 January.
            dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
            if (strDateFrom != "")
            {
                // A query-string date that cannot be parsed is ignored and the default above stays
                // in place.
                try
                {
                    dpFrom.Value = DateTime.Parse(strDateFrom);
                }
                catch
                { }
            }

            string strDateTo = LayUtil.GetQueryString(Request, "to");
            // Default end is now; GetData later widens whatever date is here to the last second of
            // that day.
            dpTo.Value = DateTime.Now;
            if (strDateTo != "")
            {
                try
                {
                    dpTo.Value = DateTime.Parse(strDateTo);
                }
                catch
                { }
            }

            lbSite.Text = Application["appsiteterm"].ToString();
            // Company filtering is only offered when the appcompanylevel setting is exactly
            // "true"; otherwise its label, box and placeholder are hidden.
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

            string strSite = LayUtil.GetQueryString(Request, "site");
            if (strSite != "")
            {
                // The value is written both to the visible box and to the hidden field; GetData
                // reads only the hidden field.
                tbSite.Text = strSite;
                sys_siteidH.Text = strSite;
            }

            string strCompany = LayUtil.GetQueryString(Request, "company");
            if (strCompany != "")
            {
                tbComp.Text = strCompany;
                sys_company_idH.Text = strCompany;
            }

            chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
            // The token MY_VALUE is resolved through the LabelHash key of the same name that
            // LoadChart registers.
            chartReq.Tooltips.FormatString = "<MY_VALUE>";
            chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            LayUtil.SetFont(form1, Application);
        }

        /// <summary>
        /// Order matters: UpdateList and LoadChart both read dsData, which GetData replaces.
        /// </summary>
        private void MyInit()
        {
            GetData();
            UpdateList();
            LoadChart();
        }

        /// <summary>
        /// Builds one query with a correlated count subquery per metric for every enabled end user,
        /// drops users with nothing to report, derives two extra columns in memory and, when no
        /// company filter is set, appends a row for requests with no end user.
        /// </summary>
        private void GetData()
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;

            // One site clause shared by every subquery; its parameters are added once to cmd and
            // reused by each reference to the same name.
            StringBuilder sqlSite = new StringBuilder();
            // Site-access "0" means no restriction beyond an optional chosen site; any other value
            // limits counts to sites listed in analsite for the logged-in user.
            if (ViewState["sys_statsaccesssite"].ToString() == "0")
            {
                if (sys_siteidH.Text != "")
                {
                    sqlSite.Append(" AND sys_siteid = @sys_siteid");
                    cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
                }
            }
            else
            {
                sqlSite.Append(" AND sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
                cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
                if (sys_siteidH.Text != "")
                {
                    sqlSite.Append(" AND sys_siteid = @sys_siteid");
                    cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
                }
            }

            string strSqlSite = sqlSite.ToString();
            // Open means the request's status has sys_suspend other than 2; closed means
            // sys_suspend equals 2.
            string strOpenStatus = " AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
            string strClosedStatus = " AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";

            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT [euser].sys_eusername, ");
            // CountOfOpen ignores the date range: it counts every currently open request of this
            // end user.
            sql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername = [euser].sys_eusername");
            sql.Append(strSqlSite);
            sql.Append(strOpenStatus);
            sql.Append(") AS CountOfOpen, ");

            sql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername = [euser].sys_eusername ");
            sql.Append(strSqlSite);
            sql.Append(" AND sys_requestdate BETWEEN @DateFrom AND @DateTo) AS OpenedInRange, ");

            sql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername = [euser].sys_eusername ");
            sql.Append(strSqlSite);
            sql.Append(" AND sys_requestdatereopened BETWEEN @DateFrom AND @DateTo) AS ReOpenedInRange, ");

            sql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername = [euser].sys_eusername ");
            sql.Append(strSqlSite);
            sql.Append(strClosedStatus);
            sql.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AS ResolvedInRange, ");

            sql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername = [euser].sys_eusername ");
            sql.Append(strSqlSite);
            sql.Append(strClosedStatus);
            // Achieved target needs the close date strictly before sys_resolve; a request closed
            // exactly at sys_resolve counts as missed below.
            sql.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate < sys_resolve) AS ResolvedInTarget, ");

            sql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername = [euser].sys_eusername ");
            sql.Append(strSqlSite);
            sql.Append(strClosedStatus);
            sql.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate >= sys_resolve) AS ResolvedOutTarget, ");

            sql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername = [euser].sys_eusername ");
            sql.Append(strSqlSite);
            sql.Append(strClosedStatus);
            // Counts closed-in-range requests whose audit trail holds at most one change of
            // sys_assignedto, so requests never reassigned are included.
            sql.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");

            sql.Append("FROM [euser]  WHERE (sys_disabled IS NULL OR sys_disabled=0) ");

            if (sys_company_idH.Text != "")
            {
                // Matches site ids that begin with the company id followed by a slash, e.g. "C1"
                // becomes the pattern "C1/%", which matches "C1/North".
                sql.Append(" AND sys_siteid like @sys_company_id");
                cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
            }

            // This restricts which end users are listed, not just which requests are counted, and
            // uses its own parameter name so it does not collide with @sys_username used inside
            // the subqueries.
            if (ViewState["sys_statsaccesssite"].ToString() == "1")
            {
                sql.Append(" AND [euser].sys_siteid IN (SELECT sys_siteid FROM analsite WHERE [analsite].sys_username = @sys_username2) ");
                cmd.Parameters.AddWithValue("@sys_username2", Session["User"].ToString());
            }
            else
            {
            }

            sql.Append(" ORDER BY sys_eusername");

            System.DateTime dateFrom;
            System.DateTime dateTo;
            // Start is set to midnight of the chosen From day so requests logged earlier that day
            // are included.
            dateFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
            // End is pushed to 23:59:59 of the chosen To day so BETWEEN takes in the whole last
            // day.
            dateTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");

            cmd.Parameters.AddWithValue("@DateFrom", dateFrom);
            cmd.Parameters.AddWithValue("@DateTo", dateTo);

            cmd.CommandText = sql.ToString();
            dsData = LayUtilDA.GetDSCMD(cmd);

            DataTable dtResult = dsData.Tables[0];
            // Walks backwards so RemoveAt does not shift rows that have not been checked yet.
            for (int i = dtResult.Rows.Count - 1; i >= 0; i--)
            {
                // All other count columns are subsets of these four, so a user with zero here has
                // nothing to show and is dropped.
                if (dtResult.Rows[i]["CountOfOpen"].ToString() == "0" && dtResult.Rows[i]["OpenedInRange"].ToString() == "0" && dtResult.Rows[i]["ReOpenedInRange"].ToString() == "0" && dtResult.Rows[i]["ResolvedInRange"].ToString() == "0")
                {
                    dtResult.Rows.RemoveAt(i);
                }
            }

            // Derived columns are added after the query and filled below; the dropdown items
            // "NoTargetSet" and "No1AssignCount" rely on these names.
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "NoTargetSet";
            dc.AutoIncrement = false;
            dc.Caption = "NoTargetSet";
            dc.ReadOnly = false;
            dc.Unique = false;
            dtResult.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "No1AssignCount";
            dc.AutoIncrement = false;
            dc.Caption = "No1AssignCount";
            dc.ReadOnly = false;
            dc.Unique = false;
            dtResult.Columns.Add(dc);

            foreach (DataRow dr in dtResult.Rows)
            {
                // Closed requests that are neither before nor at-or-after sys_resolve, for
                // instance when sys_resolve is null, end up here: 10 closed, 6 achieved, 3 missed
                // gives 1 with no target set.
                dr["NoTargetSet"] = int.Parse(dr["ResolvedInRange"].ToString()) - (int.Parse(dr["ResolvedInTarget"].ToString()) + int.Parse(dr["ResolvedOutTarget"].ToString()));
                // Everything closed in range but not by the first assignee, e.g. 10 closed, 7 with
                // one assignment gives 3.
                dr["No1AssignCount"] = int.Parse(dr["ResolvedInRange"].ToString()) - int.Parse(dr["1AssignCount"].ToString());
            }

            // The unassigned row is skipped under a company filter because requests with no end
            // user cannot be tied to a company site.
            if (sys_company_idH.Text == "")
            {
                // A new command is needed because the first command's parameter collection was
                // already used; only the parameters that strSqlSite references are added again.
                cmd = new SqlCommand();
                cmd.CommandType = CommandType.Text;

                // Mirrors the condition that put @sys_username into strSqlSite, so the reused
                // clause always finds its parameter.
                if (ViewState["sys_statsaccesssite"].ToString() != "0")
                {
                    cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
                }

                if (sys_siteidH.Text != "")
                {
                    cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
                }

                StringBuilder sqlU = new StringBuilder();
                sqlU.Append("SELECT [user].sys_username, ");
                // Same metrics as the per-user query, but counting requests whose sys_eusername is
                // null.
                sqlU.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername IS NULL");
                sqlU.Append(strSqlSite);
                sqlU.Append(strOpenStatus);
                sqlU.Append(" ) AS CountOfOpen, ");

                sqlU.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername IS NULL ");
                sqlU.Append(strSqlSite);
                sqlU.Append(" AND sys_requestdate BETWEEN @DateFrom AND @DateTo) AS OpenedInRange, ");

                sqlU.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername IS NULL ");
                sqlU.Append(strSqlSite);
                sqlU.Append(" AND sys_requestdatereopened BETWEEN @DateFrom AND @DateTo) AS ReOpenedInRange, ");

                sqlU.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername IS NULL ");
                sqlU.Append(strSqlSite);
                sqlU.Append(strClosedStatus);
                sqlU.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AS ResolvedInRange, ");

                sqlU.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername IS NULL ");
                sqlU.Append(strSqlSite);
                sqlU.Append(strClosedStatus);
                sqlU.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate < sys_resolve) AS ResolvedInTarget, ");

                sqlU.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername IS NULL ");
                sqlU.Append(strSqlSite);
                sqlU.Append(strClosedStatus);
                sqlU.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate >= sys_resolve) AS ResolvedOutTarget, ");

                sqlU.Append("(SELECT count(sys_request_id) FROM request WHERE sys_eusername IS NULL ");
                sqlU.Append(strSqlSite);
                sqlU.Append(strClosedStatus);
                sqlU.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (SELECT COUNT(sys_auditrequest_id) FROM auditrequest WHERE auditrequest.sys_request_id = request.sys_request_id AND sys_changedfield='sys_assignedto') <=1 ) AS [1AssignCount] ");


                // The subqueries never refer to [user]; this row only makes the query return
                // exactly one row, so if no user named Admin exists no unassigned row is added.
                sqlU.Append("FROM [user] WHERE sys_username = 'Admin' ");

                cmd.Parameters.AddWithValue("@DateFrom", dateFrom);
                cmd.Parameters.AddWithValue("@DateTo", dateTo);

                cmd.CommandText = sqlU.ToString();
                DataSet dsU = LayUtilDA.GetDSCMD(cmd);
                if (dsU != null && dsU.Tables.Count > 0 && dsU.Tables[0].Rows.Count > 0)
                {
                    DataRow drU = dsU.Tables[0].Rows[0];

                    DataRow dr = dtResult.NewRow();
                    // Added after the ORDER BY result, so it is the last row; unlike user rows it
                    // is kept even when every count is zero.
                    dr["sys_eusername"] = "(No " + Application["appenduserterm"] + ")";
                    dr["CountOfOpen"] = drU["CountOfOpen"];
                    dr["OpenedInRange"] = drU["OpenedInRange"];
                    dr["ReOpenedInRange"] = drU["ReOpenedInRange"];
                    dr["ResolvedInRange"] = drU["ResolvedInRange"];
                    dr["ResolvedInTarget"] = drU["ResolvedInTarget"];
                    dr["ResolvedOutTarget"] = drU["ResolvedOutTarget"];
                    dr["1AssignCount"] = drU["1AssignCount"];

                    // Same derivations as in the per-user loop, computed from the query row before
                    // it is copied.
                    dr["NoTargetSet"] = int.Parse(drU["ResolvedInRange"].ToString()) - (int.Parse(drU["ResolvedInTarget"].ToString()) + int.Parse(drU["ResolvedOutTarget"].ToString()));
                    dr["No1AssignCount"] = int.Parse(drU["ResolvedInRange"].ToString()) - int.Parse(drU["1AssignCount"].ToString());

                    dtResult.Rows.Add(dr);
                }

            }

        }

        protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
        {

        }

        private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the grid definition on every call; clearing the columns first keeps repeated
        /// postbacks from adding duplicate columns.
        /// </summary>
        private RadGrid SetDG()
        {
            dgResult.Visible = true;
            dgResult.EnableViewState = true;
            dgResult.AutoGenerateColumns = false;
            dgResult.AllowSorting = true;

            dgResult.GridLines = GridLines.None;
            dgResult.Skin = "Default";
            // The footer shows the Sum aggregates that AddColumn sets on every numeric column.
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

            dgResult.Columns.Clear();

            // The end-user name column is the only one passed false, so it gets no total and is
            // left-aligned.
            AddColumn("sys_eusername", Application["appenduserterm"].ToString(), "80px", HorizontalAlign.Left, false, dgResult);
            AddColumn("CountOfOpen", "Current Open", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedInTarget", "Achieved Target", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dgResult);

            dgResult.ID = "dgResult";
            return dgResult;
        }

        private void UpdateList()
        {
            SetDG();

            // Binding to the DataSet makes the grid use its first table, the one GetData filled
            // and extended.
            dgResult.DataSource = dsData;
            dgResult.DataBind();
        }

        /// <summary>
        /// Creates a template column whose cells are filled by GridCell; bSum true centers the
        /// cells and footer and adds a Sum aggregate, otherwise only the given alignment is
        /// applied.
        /// </summary>
        private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
        {
            GridTemplateColumn col;

            col = new GridTemplateColumn();
            col.UniqueName = strField;
            col.DataField = strField;
            col.HeaderText = strHeading;
            col.AllowFiltering = false;
            col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            if (bSum == true)
            {
                col.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                col.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
                // Builds a group-by expression with a summed GroupTotal, though Groupable is then
                // set to false for every column.
                col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , Sum(" + col.DataField + ") GroupTotal [Total] Group By " + col.DataField;
                col.Aggregate = GridAggregateFunction.Sum;
            }
            else
            {
                col.ItemStyle.HorizontalAlign = align;
            }

            col.Groupable = false;
            // Each cell gets its own GridCell bound to this field name, which it reads from the
            // row's DataRowView.
            col.ItemTemplate = new GridCell(this, strField);
            col.HeaderStyle.Width = new Unit(strWidth);
            dgResult.Columns.Add(col);
        }

        protected void imgRun_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
        }

        /// <summary>
        /// Charts one metric per end user; when there are no rows nothing is changed and the
        /// dropdown keeps its current visibility.
        /// </summary>
        private void LoadChart()
        {
            // Works on a copy so removing columns here does not strip dsData, which the grid is
            // bound to.
            DataTable dt = dsData.Tables[0].Copy();
            if (dt.Rows.Count > 0)
            {
                ddGrpBy.Visible = true;
                chartReq.Width = new Unit("600px");
                chartReq.Height = new Unit("450px");

                string strValue = ddGrpBy.SelectedValue;

                Hashtable labelHash = new Hashtable();
                // Goes backwards so removals do not skip columns; e.g. selecting "ResolvedInRange"
                // leaves just sys_eusername and ResolvedInRange.
                for (int i = dt.Columns.Count - 1; i >= 0; i--)
                {
                    DataColumn curDC = dt.Columns[i];
                    // The name column is matched by Caption, which for query columns equals the
                    // column name.
                    if (curDC.Caption != "sys_eusername" && curDC.ColumnName != strValue)
                    {
                        dt.Columns.RemoveAt(i);
                    }
                }

                // The renderer gets the reduced table so its row indexes line up with the chart's
                // data rows.
                labelHash.Add("MY_VALUE", new MyLabelRendererStatByEUser(dt, "sys_eusername", strValue));
                chartReq.LabelHash = labelHash;
                chartReq.DataSource = dt;
                chartReq.DataBind();
            }
        }

        protected void ddGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
        {

        }

        /// <summary>
        /// Item template for grid cells: each instance places one Label in the cell and fills it at
        /// data-binding time.
        /// </summary>
        private class GridCell : ITemplate
        {
            private StatByEUser ParentPage;
            private string strField;

            public GridCell(StatByEUser pPage, string field)
            {
                ParentPage = pPage;
                strField = field;
            }

            public void InstantiateIn(System.Web.UI.Control container)
            {
                Label lb = new Label();
                // The ID is prefixed with the field name, so controls in one row differ per
                // column.
                lb.ID = "lb" + strField;
                lb.DataBinding += new EventHandler(lb_DataBinding);

                container.Controls.Add(lb);
            }

            private void ctrl_DataBinding(object sender, EventArgs e)
            {
                HyperLink ctrl = (HyperLink)sender;

                GridDataItem item = (GridDataItem)ctrl.NamingContainer;
                ctrl.Text = ((DataRowView)item.DataItem)[strField].ToString();
            }

            private void lb_DataBinding(object sender, EventArgs e)
            {
                Label ctrl = (Label)sender;

                // The label's naming container is the grid row, whose DataItem is the DataRowView
                // for that data row.
                GridDataItem item = (GridDataItem)ctrl.NamingContainer;
                ctrl.Text = ((DataRowView)item.DataItem)[strField].ToString();
            }
        }
    }

    /// <summary>
    /// Supplies custom chart tooltip text, resolved for the MY_VALUE token set in InitCtrl.
    /// </summary>
    public class MyLabelRendererStatByEUser : IRenderLabel
    {
        private DataTable _dt;
        private string _Fld;
        private string _Val;

        public MyLabelRendererStatByEUser(DataTable dt, string strFld, string strVal)
        {
            _dt = dt;
            _Fld = strFld;
            _Val = strVal;
        }

        /// <summary>
        /// Uses the chart's DATA_ROW index into the reduced table and returns the name followed by
        /// the value in brackets, e.g. "user1 (4)"; any index past the last row gives an empty
        /// string.
        /// </summary>
        public string ToString(Hashtable context)
        {

            int value = (int)context["DATA_ROW"];
            if (value < _dt.Rows.Count)
            {
                string strTip = _dt.Rows[value][_Fld].ToString() + " (" + _dt.Rows[value][_Val].ToString() + ")";
                return (strTip);
            }
            else
            {
                return ("");
            }
        }
    }
