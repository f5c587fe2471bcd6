/*
 * Shows request counts for each Daily, Weekly or Monthly period between two dates, as a grid and
 * as a chart. On the first request it checks the user's stats access, fills the period list and
 * takes the From, To, site and period defaults from the query string. Every postback then runs
 * GetData, UpdateList and LoadChart, in that order. GetData calls GetDataRow once per period; each
 * call returns a one-row table that is appended to the dtData field. UpdateList binds dtData to
 * the grid through GridCell templates, and LoadChart then drops the two average columns from
 * dtData and transposes it for the chart.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using System.Data.SqlClient;
using System.Text;
using Telerik.Web.UI;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Layout;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Data.Processing;

    public partial class StatByDate : System.Web.UI.Page
    {
        /// <summary>
        /// Filled again on each postback by GetData. It stays null when the date range gives no
        /// period, a case LoadChart checks for.
        /// </summary>
        private DataTable dtData;

        private void Page_Init()
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            LayUtil.CheckLoginUser(Session, Response);
            if(!IsPostBack)
            {
                DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
                // A missing user row, or a sys_statsaccess value of "1", ends the response with no
                // page output.
                if(ds == null || ds.Tables.Count<=0 || ds.Tables[0].Rows.Count<=0 || ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
                {
                    Response.End();
                    return;
                }
                DropDownItem item = new DropDownItem("Daily", "Daily");
                ddPeriod.Items.Add(item);
                item = new DropDownItem("Weekly", "Weekly");
                ddPeriod.Items.Add(item);
                item = new DropDownItem("Monthly", "Monthly");
                ddPeriod.Items.Add(item);
                // Index 1 is Weekly, which is the default.
                ddPeriod.SelectedItemIndex = 1;
                // Postbacks read these values later: GetDataRow reads sys_statsaccesssite and
                // GridCell reads statsdurationdisplay.
                this.ViewState["sys_statsaccess"] = ds.Tables[0].Rows[0]["sys_statsaccess"].ToString();                  
                this.ViewState["sys_statsaccesssite"] = ds.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();                  
                this.ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
                InitCtrl();
            }
            else
            {
                // Data is queried only on postback, so the first load shows the controls with no
                // results.
                MyInit();
            }
        }

        private void InitCtrl()
        {
            lbTTL.Text = Application["apprequestterm"] + " Statistics by Date";

            string strFrom = LayUtil.GetQueryString(Request, "from");
            // The default From is today minus two months plus one day. A From or To that
            // DateTime.Parse rejects is ignored and the default is kept.
            dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);         // Default two months
            if (strFrom != "")
            {
                try
                {
                    dpFrom.Value = DateTime.Parse(strFrom);
                }
                catch { };
            }
            string strTo = LayUtil.GetQueryString(Request, "to");
            dpTo.Value = DateTime.Now;         // Default today
            if(strTo != "")
            {
                try
                {
                    dpTo.Value = DateTime.Parse(strTo);
                }
                catch { };
            }
            lbSite.Text = Application["appsiteterm"].ToString(); 
            string strSiteID = LayUtil.GetQueryString(Request, "site");
            if(strSiteID != "")
            {
                // The site filter goes into the hidden sys_siteidH box, which GetDataRow reads.
                tbSite.Text = strSiteID;
                sys_siteidH.Text = strSiteID;
            }
            string strPeriod = LayUtil.GetQueryString(Request, "period");
            if (strPeriod != "")
                ddPeriod.SelectedValue = strPeriod;
            // company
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
            this.chartReq.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";
            this.chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            this.chartReq.Border.Thickness = 0;
            this.chartReq.Legend.BackgroundColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            this.chartReq.Legend.BorderThickness = 0;
            this.chartReq.ColorModel.ModelStyle = ColorModels.PureRandom;
            LayUtil.SetFont(form1, Application);
        }

        private void MyInit()
        {
            GetData();
            UpdateList();
            LoadChart();
        }

        private void GetData()
        {
            // These casts assume both date pickers hold a value.
            DateTime dtFrom = (DateTime)dpFrom.Value;
            DateTime dtTo = (DateTime)dpTo.Value;
            if (ddPeriod.SelectedValue == "Daily")
            {
                // Each bucket covers one day, from midnight to 23:59:59. The loop stops once a
                // start reaches To, so a From later than To produces no rows.
                for (DateTime dtDay = dtFrom.Date; dtDay < dtTo; dtDay = dtDay.AddDays(1))
                {
                    dtDay = DateTime.Parse(dtDay.ToShortDateString() + " 12:00:00 AM");
                    DateTime dtTmpTo = DateTime.Parse(dtDay.ToShortDateString() + " 23:59:59 PM");
                    // GetDataRow returns a single row with an empty Period, which is filled here
                    // with the label the grid and chart show.
                    DataTable dt = GetDataRow(dtDay, dtTmpTo);
                    dt.Rows[0]["Period"] = dtDay.ToShortDateString();
                    // The schema of the first result, including its two derived columns, becomes
                    // the schema of dtData.
                    if (dtData == null)
                        dtData = dt.Clone();
                    DataRow dr = dt.Rows[0];
                    // The values are copied field by field into a new row, because a DataRow
                    // belongs to one table only.
                    DataRow drNew = dtData.NewRow();
                    drNew["Period"] = dr["Period"];
                    drNew["OpenedInRange"] = dr["OpenedInRange"];
                    drNew["ReOpenedInRange"] = dr["ReOpenedInRange"];
                    drNew["ResolvedInRange"] = dr["ResolvedInRange"];
                    drNew["ResolvedInTarget"] = dr["ResolvedInTarget"];
                    drNew["ResolvedOutTarget"] = dr["ResolvedOutTarget"];
                    drNew["1AssignCount"] = dr["1AssignCount"];
                    // The query names these columns [HDMins] and [24Mins]. Lookup by name falls
                    // back to a case-insensitive match, so "hdmins" and "24mins" resolve.
                    drNew["hdmins"] = dr["hdmins"];
                    drNew["24mins"] = dr["24mins"];
                    drNew["NoTargetSet"] = dr["NoTargetSet"];
                    drNew["No1AssignCount"] = dr["No1AssignCount"];
                    dtData.Rows.Add(drNew);
                }
            }
            else if(ddPeriod.SelectedValue == "Weekly")
            {
                // Weekly buckets cover seven days, from the start through the start plus six. Only
                // the start is compared with To, so the last bucket may run past To.
                for (DateTime dtWeek = dtFrom.Date; dtWeek < dtTo; dtWeek = dtWeek.AddDays(7))
                {
                    dtWeek = DateTime.Parse(dtWeek.ToShortDateString() + " 12:00:00 AM");
                    DateTime dtTmp = dtWeek.AddDays(6);
                    DateTime dtTmpTo = DateTime.Parse(dtTmp.ToShortDateString() + " 23:59:59 PM");
                    DataTable dt = GetDataRow(dtWeek, dtTmpTo);
                    // The label reads "start - end", for example the 1st through the 7th.
                    dt.Rows[0]["Period"] = dtWeek.ToShortDateString() + " - " + dtTmpTo.ToShortDateString();
                    if (dtData == null)
                        dtData = dt.Clone();
                    DataRow dr = dt.Rows[0];
                    DataRow drNew = dtData.NewRow();
                    drNew["Period"] = dr["Period"];
                    drNew["OpenedInRange"] = dr["OpenedInRange"];
                    drNew["ReOpenedInRange"] = dr["ReOpenedInRange"];
                    drNew["ResolvedInRange"] = dr["ResolvedInRange"];
                    drNew["ResolvedInTarget"] = dr["ResolvedInTarget"];
                    drNew["ResolvedOutTarget"] = dr["ResolvedOutTarget"];
                    drNew["1AssignCount"] = dr["1AssignCount"];
                    drNew["hdmins"] = dr["hdmins"];
                    drNew["24mins"] = dr["24mins"];
                    drNew["NoTargetSet"] = dr["NoTargetSet"];
                    drNew["No1AssignCount"] = dr["No1AssignCount"];
                    dtData.Rows.Add(drNew);
                }
            }
            else if(ddPeriod.SelectedValue == "Monthly")
            {
                // Monthly buckets run from the start day to the day before the same day of the
                // next month, for example from the 15th to the 14th. The last bucket can also run
                // past To.
                for (DateTime dtMonth = dtFrom.Date; dtMonth < dtTo; dtMonth = dtMonth.AddMonths(1))
                {
                    dtMonth = DateTime.Parse(dtMonth.ToShortDateString() + " 12:00:00 AM");
                    DateTime dtTmp = dtMonth.AddMonths(1);
                    dtTmp = dtTmp.AddDays(-1);
                    DateTime dtTmpTo = DateTime.Parse(dtTmp.ToShortDateString() + " 23:59:59 PM");
                    DataTable dt = GetDataRow(dtMonth, dtTmpTo);
                    dt.Rows[0]["Period"] = dtMonth.ToShortDateString() + " - " + dtTmpTo.ToShortDateString();
                    if (dtData == null)
                        dtData = dt.Clone();
                    DataRow dr = dt.Rows[0];
                    DataRow drNew = dtData.NewRow();
                    drNew["Period"] = dr["Period"];
                    drNew["OpenedInRange"] = dr["OpenedInRange"];
                    drNew["ReOpenedInRange"] = dr["ReOpenedInRange"];
                    drNew["ResolvedInRange"] = dr["ResolvedInRange"];
                    drNew["ResolvedInTarget"] = dr["ResolvedInTarget"];
                    drNew["ResolvedOutTarget"] = dr["ResolvedOutTarget"];
                    drNew["1AssignCount"] = dr["1AssignCount"];
                    drNew["hdmins"] = dr["hdmins"];
                    drNew["24mins"] = dr["24mins"];
                    drNew["NoTargetSet"] = dr["NoTargetSet"];
                    drNew["No1AssignCount"] = dr["No1AssignCount"];
                    dtData.Rows.Add(drNew);
                }
            }
        }

        private DataTable GetDataRow(DateTime dtFrom, DateTime dtTo)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            StringBuilder sbSite = new StringBuilder();
            // 1 = view own, 0 = view all
            if(this.ViewState["sys_statsaccesssite"].ToString() == "0")
            {
                if(sys_siteidH.Text != "")
                {
                    sbSite.Append(" AND sys_siteid = @sys_siteid");
                    cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);                        
                }

            }
            else
            {
                sbSite.Append(" AND sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
                cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());                   
                if(sys_siteidH.Text != "")
                {
                    sbSite.Append(" AND sys_siteid = @sys_siteid");
                    cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);                        
                }
            }
            if(sys_company_idH.Text != "")
            {
                // Companies are matched by site id prefix. Company id C1 becomes the pattern
                // "C1/%", so any site id that begins with "C1/" qualifies.
                sbSite.Append(" AND euser.sys_siteid like @sys_company_id");
                cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");                      
            }
            string strSite = sbSite.ToString();
            // Where clause
            string strAnalGrp = "";
            // The two average-duration columns count only requests whose status row has
            // sys_suspend = 2.
            strAnalGrp = @" (sys_requeststatus IN 
                                (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";

            StringBuilder sbOpen = new StringBuilder();
            sbOpen.Append(@"SELECT '' AS Period, ");
            sbOpen.Append(@"(SELECT count(sys_request_id) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo");
            sbOpen.Append(strSite);
            sbOpen.Append(") AS OpenedInRange,");
            sbOpen.Append(@"(SELECT count(sys_request_id) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE sys_requestdatereopened BETWEEN @DateFrom AND @DateTo");
            sbOpen.Append(strSite);
            sbOpen.Append(") AS ReOpenedInRange,");
            sbOpen.Append(@"(SELECT count(sys_request_id) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbOpen.Append(strSite);
            sbOpen.Append(" ) AS ResolvedInRange,");
            sbOpen.Append(@"(SELECT count(sys_request_id) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbOpen.Append(strSite);
            // A close strictly before sys_resolve counts as achieved, and strictly after as
            // missed. Equal times, or a NULL sys_resolve, fall in neither group, and NoTargetSet
            // later picks them up.
            sbOpen.Append(" AND sys_requestclosedate < sys_resolve) AS ResolvedInTarget,");
            sbOpen.Append(@"(SELECT count(sys_request_id) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbOpen.Append(strSite);
            sbOpen.Append(" AND sys_requestclosedate > sys_resolve) AS ResolvedOutTarget,");
            sbOpen.Append(@"(SELECT count(sys_request_id) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo ");
            sbOpen.Append(strSite);
            sbOpen.Append(@" AND ");
            // A request counts as closed by its first assignee when the audit log has at most one
            // sys_assignedto change for it.
            sbOpen.Append(@" (SELECT COUNT(sys_auditrequest_id) FROM auditrequest 
                                    WHERE auditrequest.sys_request_id = request.sys_request_id
                                    AND sys_changedfield='sys_assignedto') <=1 ");
            sbOpen.Append(@") AS [1AssignCount], ");
            // AVG returns NULL when no request matches, so these two columns can come back as
            // DBNull.
            sbOpen.Append(@"(SELECT avg(sys_request_hdmins) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE");
            sbOpen.Append(strAnalGrp);
            sbOpen.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbOpen.Append(strSite);
            sbOpen.Append(@") AS [HDMins],");
            sbOpen.Append(@"(SELECT avg(sys_request_24mins) FROM request 
                            LEFT JOIN euser  ON euser.sys_eusername = request.sys_eusername
                            WHERE");
            sbOpen.Append(strAnalGrp);
            sbOpen.Append(" AND sys_requestclosedate BETWEEN @DateFrom AND @DateTo");
            sbOpen.Append(strSite);
            sbOpen.Append(") AS [24Mins] ");
            // The outer FROM is a single-row source, so the query always returns exactly one row,
            // which the caller reads as row 0.
            sbOpen.Append(" FROM (SELECT 1 AS OneRow) AS SingleRow ");

            cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
            cmd.Parameters.AddWithValue("@DateTo", dtTo);
            cmd.CommandText = sbOpen.ToString();
            DataSet ds = LayUtilDA.GetDSCMD(cmd);
            DataTable dt = ds.Tables[0];
            DataColumn myDataColumn;
            myDataColumn = new DataColumn();
            myDataColumn.DataType = typeof(System.Int32);
            myDataColumn.ColumnName = "NoTargetSet";
            myDataColumn.AutoIncrement = false;
            myDataColumn.Caption = "NoTargetSet";
            myDataColumn.ReadOnly = false;
            myDataColumn.Unique = false;
            dt.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn();
            myDataColumn.DataType = typeof(System.Int32);
            myDataColumn.ColumnName = "No1AssignCount";
            myDataColumn.AutoIncrement = false;
            myDataColumn.Caption = "No1AssignCount";
            myDataColumn.ReadOnly = false;
            myDataColumn.Unique = false;
            dt.Columns.Add(myDataColumn);
            foreach(DataRow dr in dt.Rows)
            {
                // Example: 10 closed, 6 achieved and 3 missed give NoTargetSet 1. With 7 closed by
                // the first assignee, No1AssignCount is 3. COUNT never returns NULL, so int.Parse
                // of these values succeeds.
                dr["NoTargetSet"] = int.Parse(dr["ResolvedInRange"].ToString()) - (int.Parse(dr["ResolvedInTarget"].ToString()) + int.Parse(dr["ResolvedOutTarget"].ToString()));
                dr["No1AssignCount"] = int.Parse(dr["ResolvedInRange"].ToString()) - int.Parse(dr["1AssignCount"].ToString());
            }
            return dt;
        }

        protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
        {

        }

        private void dg_InitializeRow(object sender, RowEventArgs e)
        {

        }

        /// <summary>
        /// Sets up dgResult from scratch on each bind. The columns are cleared and added again, so
        /// the grid always holds these eleven columns in this order. Columns passed true get a Sum
        /// footer; Period and the two durations do not.
        /// </summary>
        private RadGrid SetDG()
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

            dgResult.Columns.Clear();
            AddColumn("Period", "Period", "80px", HorizontalAlign.Left, false, dgResult);
            AddColumn("OpenedInRange", "Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ReOpenedInRange", "Re-Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedInRange", "Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);

            AddColumn("ResolvedInTarget", "Achieved Target", "50px",HorizontalAlign.Center, true, dgResult);
            AddColumn("ResolvedOutTarget", "Missed Target", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("NoTargetSet", "No Target Set", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("1AssignCount", "Closed By 1st Assign", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("No1AssignCount", "Closed By Later Assign", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("hdmins", "Avg Duration", "70px", HorizontalAlign.Right, false, dgResult);
            AddColumn("24mins", "Avg Duration 24hr", "70px", HorizontalAlign.Right, false, dgResult);
            dgResult.ID="dgResult";

            return dgResult;
        }

        private void UpdateList()
        {
            // This must run before LoadChart, which removes from dtData the two duration columns
            // this grid binds to.
            dgResult = SetDG();
            dgResult.DataSource = dtData;
            dgResult.DataBind();
        }

        private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
        {
            GridTemplateColumn column = new GridTemplateColumn();
            column.UniqueName = strField;
            column.DataField = strField;
            column.HeaderText = strHeading;
            column.AllowFiltering = false;
            column.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            if(bSum)
            {
                column.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                column.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
                // For OpenedInRange this gives "OpenedInRange [Opened In Range] ,
                // Sum(OpenedInRange) GroupTotal [Total] Group By OpenedInRange".
                column.GroupByExpression = column.DataField + " [" + column.HeaderText + "] , " + "Sum(" + column.DataField + ")" + " GroupTotal [Total] Group By " + column.DataField;
                column.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
            }
            else
                column.ItemStyle.HorizontalAlign = align;
            column.Groupable = false;
            // Every cell renders through GridCell, which reads the field and formats the
            // durations.
            column.ItemTemplate = new GridCell(this, strField);
            column.HeaderStyle.Width = new Unit(strWidth);
            dgResult.Columns.Add(column);
        }

        protected void imgRun_Click(object sender, ImageClickEventArgs e)
        {
        }

        private void LoadChart()
        {
            this.chartReq.Width = new System.Web.UI.WebControls.Unit("900px");
            this.chartReq.Height = new System.Web.UI.WebControls.Unit("600px");

            if (dtData == null)
                return;

            DataTable dtChart = new DataTable();
            // With eleven columns, Count-3 is index 8, [24Mins]. After it is removed, Count-3 is
            // index 7, [HDMins]. That leaves Period, six counts and the two derived columns.
            dtData.Columns.RemoveAt(dtData.Columns.Count-3);
            dtData.Columns.RemoveAt(dtData.Columns.Count-3);
            DataColumn myDataColumn;
            myDataColumn = new DataColumn();
            myDataColumn.DataType = typeof(System.String);
            myDataColumn.ColumnName = "IndexName";
            myDataColumn.AutoIncrement = false;
            myDataColumn.Caption = "IndexName";
            myDataColumn.ReadOnly = false;
            myDataColumn.Unique = false;
            dtChart.Columns.Add(myDataColumn);
            // Each period becomes one chart column named by its label. Labels must be distinct,
            // since a duplicate column name throws.
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                myDataColumn = new DataColumn();
                myDataColumn.DataType = typeof(System.Int32);
                myDataColumn.ColumnName = dtData.Rows[i]["Period"].ToString();
                myDataColumn.AutoIncrement = false;
                myDataColumn.Caption = dtData.Rows[i]["Period"].ToString();
                myDataColumn.ReadOnly = false;
                myDataColumn.Unique = false;
                dtChart.Columns.Add(myDataColumn);
            }

            // Transposes the table: each dtData column after Period becomes one chart row, with
            // one cell per period. The eight remaining metrics fill rows 0 to 7.
            for (int i = 1; i < dtData.Columns.Count; i++)
            {
                DataRow drNew = dtChart.NewRow();
                for (int j = 0; j < dtData.Rows.Count; j++)
                {
                    drNew[j + 1] = dtData.Rows[j][i];
                }
                dtChart.Rows.Add(drNew);
            }
            // These names follow the column order of dtData after the removals. Reordering the
            // query or the derived columns changes which label belongs to which row.
            dtChart.Rows[0]["IndexName"] = "Opened In Range";
            dtChart.Rows[1]["IndexName"] = "Re-Opened In Range";
            dtChart.Rows[2]["IndexName"] = "Closed In Range";

            dtChart.Rows[3]["IndexName"] = "Achieved Target";
            dtChart.Rows[4]["IndexName"] = "Missed Target";
            dtChart.Rows[5]["IndexName"] = "Closed By 1st Assign";
            dtChart.Rows[6]["IndexName"] = "No Target Set";
            dtChart.Rows[7]["IndexName"] = "Closed By Later Assign";

            DataSet dsData = new DataSet();
            dsData.Tables.Add(dtChart);

            chartReq.DataSource = dsData;
            chartReq.DataBind();
        }


        protected void ddGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
        {

        }

        protected void ddPeriod_ValueChanged(object sender, DropDownValueChangedEventArgs e)
        {

        }

        private class GridCell : ITemplate
        {             
            private StatByDate ParentPage;
            private string strField;
            public GridCell(StatByDate pPage, string field)
            {
                this.ParentPage = pPage;
                this.strField = field;
            }
            public void InstantiateIn(System.Web.UI.Control container)
            {
                Label ctrImg = new Label();
                // The ID is "lb" plus the field, for example lbOpenedInRange.
                ctrImg.ID = "lb" + strField;
                ctrImg.DataBinding += new System.EventHandler(this.lb_DataBinding);
                container.Controls.Add(ctrImg);
            }

            private void ctrl_DataBinding(Object sender, EventArgs e)
            {
                HyperLink value = (HyperLink)sender;
                GridDataItem container = (GridDataItem)value.NamingContainer;
                value.Text = ((DataRowView)container.DataItem)[strField].ToString();
                value.NavigateUrl = "UserRequest.aspx?stat=true&statby=user&col=" + strField + "&row=" + ((DataRowView)container.DataItem)["sys_username"].ToString() + 
                                    "&datefrom=" + ((WebDatePicker)ParentPage.dpFrom).Value.ToString() +
                                    "&dateto=" + ((WebDatePicker)ParentPage.dpTo).Value.ToString() +
                                    "&analgroup=" ;
            }
        
            private void lb_DataBinding(Object sender, EventArgs e)
            {
                Label value = (Label)sender;
                GridDataItem container = (GridDataItem)value.NamingContainer;
                // Durations in minutes are formatted by RequestDA.Mins2Time, using the setting
                // saved in ViewState on the first load. A NULL average arrives as an empty string.
                if(strField == "hdmins" || strField == "24mins")
                {
                    value.Text = RequestDA.Mins2Time(((DataRowView)container.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
                }
                else
                    value.Text = ((DataRowView)container.DataItem)[strField].ToString();
            }
        }
    }


/// <summary>
/// Chart label renderer that returns the given field from the first table's row at index DATA_ROW
/// in the context. It returns an empty string when that index is past the last row. The context
/// must hold DATA_ROW as a boxed int, or the cast throws.
/// </summary>
public class MyLabelRendererStatByDate : Infragistics.UltraChart.Resources.IRenderLabel
{
    private DataSet _ds;
    private string _Fld;
    public MyLabelRendererStatByDate(DataSet ds, string strFld)
    {
        _ds = ds;
        _Fld = strFld;
    }

    public string ToString(System.Collections.Hashtable context)
    {
        int row = (int)context["DATA_ROW"];
        if(row < _ds.Tables[0].Rows.Count)
        {
            string str = _ds.Tables[0].Rows[row][_Fld].ToString();
            return str;
        }
        else
        {
            return "";
        }
    }
}
