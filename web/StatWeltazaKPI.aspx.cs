/*
 * Builds a monthly key-performance report for one chosen date: a per-class activity grid, a
 * per-priority resolution grid and a twelve-month trend chart of requests per class. On the first
 * load, Page_Load copies the session user into ViewState and looks the user up. It ends the
 * response when no user row comes back or the row's stats-access flag is "1"; otherwise InitCtrl
 * sets the title and the date picker. On every request MyInit reads the picker and rebuilds both
 * grids and the chart in that order, and then ExportCurrentPDF may redirect to a PDF page. Queries
 * are built as SQL text with named parameters and run through LayUtilDA, and the grid cells are
 * rendered by the nested ITemplate classes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
using System.Drawing;
using Telerik.Web.UI;

    public partial class StatWeltazaKPI : System.Web.UI.Page
    {
        public StatWeltazaKPI()
        {
        }
        private void Page_Init()
        {

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // User checks and control setup run only on the first load; on postbacks the picker
            // keeps its value between requests and only the data is rebuilt.
            if (!IsPostBack)
            {
                string strExport = LayUtil.GetQueryString(this.Request, "exp");
                // An "exp" value of "pdf" marks a request made for PDF rendering. Session["User"]
                // must hold a value in either branch, because calling ToString on a missing entry
                // throws.
                if (strExport == "pdf")
                {
                    ViewState["User"] = Session["User"].ToString();
                }
                else
                {
                    ViewState["User"] = Session["User"].ToString();
                }
                DataSet dsUser = UserDA.GetUserInfo(ViewState["User"].ToString());
                // Any of four conditions ends the response: a null dataset, no table, no row, or a
                // stats-access flag equal to "1".
                if ((dsUser == null) || (dsUser.Tables.Count <= 0) || (dsUser.Tables[0].Rows.Count <= 0) || (dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1"))   // Disallowed
                {
                    Response.End();
                    return;
                }

                InitCtrl();
            }

            // MyInit runs after InitCtrl, so on the first load the picker already holds a date
            // when it is cast to DateTime.
            MyInit();
            // Runs after the grids and chart are built, so the title and date it puts in the
            // redirect are the ones just shown.
            ExportCurrentPDF();
        }

        /// <summary>
        /// Reacts only to a postback raised from script, where the event target is "Javascript" and
        /// the event argument is "PDF". It reads both values through Page's postEventSourceID and
        /// postEventArgumentID field names.
        /// </summary>
        private void ExportCurrentPDF()
        {
            if (LayUtil.GetQueryString(Request, postEventSourceID) != "Javascript")
            {
                return;
            }
            string strArg = LayUtil.GetQueryString(Request, postEventArgumentID);
            switch (strArg)
            {
                case "PDF":
                    // The date is sent as a short date string, and InitCtrl reads it back from
                    // "from" with DateTime.Parse. Both ends therefore depend on the same culture's
                    // date format.
                    Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatWeltazaKPI") + "&name=" + Server.UrlEncode(lbTTL.Text) + "&from=" + ((DateTime)dpFrom.Value).ToShortDateString());
                    break;
            }
        }

        /// <summary>
        /// Sets the title and defaults the date to today. A "from" value that DateTime.Parse
        /// rejects is swallowed, so the page falls back to today instead of failing.
        /// </summary>
        private void InitCtrl()
        {
            lbTTL.Text = "Key Performance Indicators";
            string strFrom = LayUtil.GetQueryString(this.Request, "from");
            dpFrom.Value = DateTime.Now.Date;
            if (strFrom != "")
            {
                try
                {
                    dpFrom.Value = DateTime.Parse(strFrom);
                }
                catch { }
            }

            LayUtil.SetFont(form1, Application);
        }

        private void MyInit()
        {
            // All three sections use this single date, so they always describe the same month.
            DateTime dtpoint = (DateTime)dpFrom.Value;
            UpdateListActivity(dtpoint);
            UpdateListPriority(dtpoint);
            // LoadTrendChart also loads dsReqClass, which GetDataRow reads, so the class list is
            // fetched freshly on every request before any chart query runs.
            LoadTrendChart(dtpoint);
        }

        /// <summary>
        /// Builds one SELECT over [requestclass] with four correlated count subqueries per class
        /// row. Each subquery's alias is also registered as a grid column through AddColumn, so an
        /// alias and its column's field name must stay identical.
        /// </summary>
        private void UpdateListActivity(DateTime dtPoint)
        {
            // Subtracting the day number steps back to the last day of the previous month; for a
            // point on the 15th, 15 days back is the prior month's final day.
            DateTime dtLastMonth = dtPoint.AddDays(-dtPoint.Day);
            DateTime dtFrom;
            // ToShortDateString drops the time part, and the appended text moves the cutoff to the
            // last second of that day.
            dtFrom= DateTime.Parse(dtLastMonth.ToShortDateString() + " 23:59:59");
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;

            // A request counts as closed only when its status row has sys_suspend=2; the close
            // date alone is not enough for the "Closed During Month" column.
            string strClosedcondition = " (sys_requeststatus IN (" +
                " SELECT sys_status_ID FROM status WHERE sys_suspend=2))";
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [requestclass].sys_requestclass_desc");
            AddColumn("sys_requestclass_desc", Application["apprequestterm"] + " Class", "20%", HorizontalAlign.Left, false, dgActivity);

            // Ties each subquery to the class row of the outer query, giving one count per class.
            string strSelcond = " AND request.sys_requestclass_id=[requestclass].sys_requestclass_id";

            string strField = "Open_End_Last_Month";
            string strHeader = "Open End Last Month";
            sb.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            // Open at the end of last month means created before the cutoff and either never
            // closed or closed after it.
            sb.Append(" (sys_requestdate<@DateLastMonth)");
            sb.Append(" AND (sys_requestclosedate IS NULL OR sys_requestclosedate>@DateLastMonth)");
            sb.Append(strSelcond);
            sb.Append(") AS '" + strField + "' ");
            cmd.Parameters.AddWithValue("@DateLastMonth", dtFrom);
            AddColumn(strField, strHeader, "18%", HorizontalAlign.Center, true, dgActivity);

            // Adding one minus the day number gives the 1st of the month; a point on the 15th
            // moves back 14 days, and the time is then set to midnight.
            DateTime dtThisMonthFrom = DateTime.Parse(dtPoint.AddDays(-dtPoint.Day + 1).ToShortDateString() + " 00:00:00");
            strField = "Opened_During_Month";
            strHeader = "Opened During Month";
            sb.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            // The month runs from midnight on the 1st through the last second of the chosen day,
            // not to the calendar month end.
            sb.Append("(sys_requestdate>=@DateThisMonthFrom AND sys_requestdate<=@DateNow)");
            sb.Append(strSelcond);
            sb.Append(") AS '" + strField + "' ");
            AddColumn(strField, strHeader, "18%", HorizontalAlign.Center, true, dgActivity);

            strField = "Closed_During_Month";
            strHeader = "Closed During Month";
            sb.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            sb.Append(strClosedcondition);
            sb.Append(" AND (sys_requestclosedate>=@DateThisMonthFrom AND sys_requestclosedate<=@DateNow)");
            sb.Append(strSelcond);
            sb.Append(") AS '" + strField + "' ");
            AddColumn(strField, strHeader, "18%", HorizontalAlign.Center, true, dgActivity);

            strField = "Currently_Open";
            strHeader = "Currently Open";
            sb.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            // "Currently" means as of the end of the chosen day, not the time the page is viewed.
            sb.Append(" (sys_requestdate<=@DateNow)");
            sb.Append(" AND (sys_requestclosedate IS NULL OR sys_requestclosedate>@DateNow)");
            sb.Append(strSelcond);
            sb.Append(") AS '" + strField + "' ");
            AddColumn(strField, strHeader, "120px", HorizontalAlign.Center, true, dgActivity);

            // These are named SqlParameters, so adding them after the SQL text is written is fine;
            // the names only need to match the placeholders.
            cmd.Parameters.AddWithValue("@DateThisMonthFrom", dtThisMonthFrom);
            cmd.Parameters.AddWithValue("@DateNow", DateTime.Parse(dtPoint.ToShortDateString() + " 23:59:59"));
            // The space before FROM comes from the trailing space of the last alias.
            sb.Append("FROM [requestclass]");
            cmd.CommandText = sb.ToString();
            dgActivity.Visible = true;

            dgActivity.EnableViewState = true;
            dgActivity.AutoGenerateColumns = false;
            dgActivity.AllowSorting = true;

            dgActivity.GridLines = GridLines.None;
            dgActivity.Skin = "Default";

            // The footer shows the Sum aggregates that AddColumn sets on columns created with bSum
            // set to true.
            dgActivity.ShowFooter = true;
            dgActivity.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;

            dgActivity.ClientSettings.AllowDragToGroup = true;
            dgActivity.ClientSettings.AllowColumnsReorder = true;
            dgActivity.ClientSettings.AllowExpandCollapse = true;
            dgActivity.ClientSettings.AllowGroupExpandCollapse = true;

            dgActivity.ClientSettings.Resizing.AllowColumnResize = true;
            dgActivity.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

            // The Application entries for font, size and color must exist; a missing one makes
            // ToString throw.
            dgActivity.Font.Name = Application["appfont"].ToString();
            dgActivity.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
            dgActivity.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

            dgActivity.ID = "dgActivity";
            dgActivity.DataSource = LayUtilDA.GetDTCMD(cmd);
            dgActivity.DataBind();
        }

        /// <summary>
        /// For each priority, counts the requests closed between the 1st of the month and the end
        /// of the chosen day. A request closed on or before its sys_resolve time counts as met, and
        /// one closed later counts as a breach.
        /// </summary>
        private void UpdateListPriority(DateTime dtPoint)
        {


            DateTime dtThisMonthFrom = DateTime.Parse(dtPoint.AddDays(-dtPoint.Day + 1).ToShortDateString() + " 00:00:00");
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            // SELECT * keeps every priority column, including sys_prioritysla and
            // usr_ResolutionWithinServiceLevel, which are bound as grid columns below. BETWEEN
            // includes both ends of the range.
            string strSQL = "SELECT *, " +
                "(SELECT COUNT(*) FROM [request] " +
                " WHERE (sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AND sys_requestclosedate<=sys_resolve" +
                " AND sys_requestpriority=[priority].sys_priority_id) AS CntMet," +
                "(SELECT COUNT(*) FROM [request] " +
                " WHERE (sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AND sys_requestclosedate>sys_resolve" +
                " AND sys_requestpriority=[priority].sys_priority_id) AS CntBreach FROM [priority]";
            cmd.CommandText = strSQL;
            cmd.Parameters.AddWithValue("@DateFrom", dtThisMonthFrom);
            cmd.Parameters.AddWithValue("@DateTo", DateTime.Parse(dtPoint.ToShortDateString() + " 23:59:59"));
            DataTable dtbl = LayUtilDA.GetDTCMD(cmd);

            // Total and PercentageMet are computed in C#, not in SQL, so they are added to the
            // result table as writable columns.
            DataColumn myDataColumn;
            myDataColumn = new DataColumn();
            myDataColumn.DataType = System.Type.GetType("System.Int32");
            myDataColumn.ColumnName = "Total";
            myDataColumn.AutoIncrement = false;
            myDataColumn.Caption = "Total";
            myDataColumn.ReadOnly = false;
            myDataColumn.Unique = false;
            dtbl.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn();
            myDataColumn.DataType = System.Type.GetType("System.String");
            myDataColumn.ColumnName = "PercentageMet";
            myDataColumn.AutoIncrement = false;
            myDataColumn.Caption = "PercentageMet";
            myDataColumn.ReadOnly = false;
            myDataColumn.Unique = false;
            dtbl.Columns.Add(myDataColumn);

            foreach (DataRow dr in dtbl.Rows)
            {
                int Met = 0;
                int Breach = 0;
                string strMet = dr["CntMet"].ToString();
                string strBreach = dr["CntBreach"].ToString();
                // A count that does not parse as a number is treated as 0 and does not fail the
                // row.
                if (LayUtil.IsNumeric(strMet))
                {
                    Met = int.Parse(strMet);
                }
                if (LayUtil.IsNumeric(strBreach))
                {
                    Breach = int.Parse(strBreach);
                }
                int Total = Met + Breach;
                dr["Total"] = Total;
                if (Total != 0)
                {
                    // The float cast avoids integer division. For example, 3 met and 1 breach give
                    // a Total of 4, and 300 / 4 is 75, shown as "75.00%".
                    dr["PercentageMet"] = String.Format("{0:F2}%",(float)(Met * 100) / Total);
                }
                else
                {
                    // A priority with no closures this month shows "-" and does not divide by
                    // zero.
                    dr["PercentageMet"] = "-";
                }
            }

            dgPriority.Visible = true;

            dgPriority.EnableViewState = true;
            dgPriority.AutoGenerateColumns = false;
            dgPriority.AllowSorting = true;

            dgPriority.GridLines = GridLines.None;
            dgPriority.Skin = "Default";

            dgPriority.ShowFooter = true;
            dgPriority.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;

            dgPriority.ClientSettings.AllowDragToGroup = true;
            dgPriority.ClientSettings.AllowColumnsReorder = true;
            dgPriority.ClientSettings.AllowExpandCollapse = true;
            dgPriority.ClientSettings.AllowGroupExpandCollapse = true;
            dgPriority.ClientSettings.Resizing.AllowColumnResize = true;
            dgPriority.ClientSettings.Resizing.ResizeGridOnColumnResize = true;
            dgPriority.GroupingSettings.RetainGroupFootersVisibility = true;

            dgPriority.Font.Name = Application["appfont"].ToString();
            dgPriority.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
            dgPriority.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

            // Clearing first keeps columns from piling up, since this method runs on every
            // request.
            dgPriority.Columns.Clear();

            AddColumnPriority("sys_priority_id", Application["apppriorityterm"].ToString() + "", "20%", HorizontalAlign.Center, false, dgPriority);
            AddColumnPriority("sys_prioritysla", "Resolution Time", "20%", HorizontalAlign.Center, false, dgPriority);
            AddColumnPriority("usr_ResolutionWithinServiceLevel", "Resolution within Service Level", "20%", HorizontalAlign.Center, false, dgPriority);
            // Total is the only summed column here, so it alone gets a footer total.
            AddColumnPriority("Total", "Closed During Month", "20%", HorizontalAlign.Left, true, dgPriority);
            AddColumnPriority("PercentageMet", "Result", "20%", HorizontalAlign.Center, false, dgPriority);


            dgPriority.ID = "dgResult";
            dgPriority.MasterTableView.ShowGroupFooter = true;

            dgPriority.DataSource = dtbl;
            dgPriority.DataBind();

        }

        /// <summary>
        /// Creates a template column whose UniqueName and DataField are both the result column
        /// name, with cells rendered by GridCellPriority. Passing true for bSum centers the cells
        /// and footer and adds a Sum aggregate and group expression; otherwise the given alignment
        /// applies.
        /// </summary>
        private void AddColumnPriority(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
        {
            GridTemplateColumn dgTColumn = new GridTemplateColumn();

            dgTColumn.UniqueName = strField;
            dgTColumn.DataField = strField;

            // Text of the column heading.
            dgTColumn.HeaderText = strHeading;
            dgTColumn.AllowFiltering = false;
            dgTColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            if (bSum)
            {
                dgTColumn.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                dgTColumn.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
                // For the Total column this gives "Total [Closed During Month] , Sum(Total)
                // GroupTotal [Total] Group By Total".
                dgTColumn.GroupByExpression = dgTColumn.DataField + " [" + dgTColumn.HeaderText + @"] , Sum(" +
                    dgTColumn.DataField + ") GroupTotal [Total] Group By " + dgTColumn.DataField;
                dgTColumn.Aggregate = GridAggregateFunction.Sum;
            }
            else
            {
                dgTColumn.ItemStyle.HorizontalAlign = align;
            }
            dgTColumn.Groupable = false;
            dgTColumn.ItemTemplate = new GridCellPriority(this, strField);
            dgTColumn.HeaderStyle.Width = new System.Web.UI.WebControls.Unit(strWidth);
            dgResult.Columns.Add(dgTColumn);

        }

        protected void dgActivity_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
        {

        }

        private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
        {
        }


        /// <summary>
        /// Works like AddColumnPriority but renders cells with GridCell. The grid parameter hides
        /// the field of the same name, so whichever grid is passed in receives the column.
        /// </summary>
        private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgActivity)
        {
            GridTemplateColumn dgTColumn = new GridTemplateColumn();

            dgTColumn.UniqueName = strField;
            dgTColumn.DataField = strField;

            // Text of the column heading.
            dgTColumn.HeaderText = strHeading;
            dgTColumn.AllowFiltering = false;
            dgTColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            if (bSum)
            {
                dgTColumn.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                dgTColumn.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
                dgTColumn.GroupByExpression = dgTColumn.DataField + " [" + dgTColumn.HeaderText + @"] , Sum(" +
                    dgTColumn.DataField + ") GroupTotal [Total] Group By " + dgTColumn.DataField;
                dgTColumn.Aggregate = GridAggregateFunction.Sum;
            }
            else
            {
                dgTColumn.ItemStyle.HorizontalAlign = align;
            }
            dgTColumn.Groupable = false;
            dgTColumn.ItemTemplate = new GridCell(this, strField);
            dgTColumn.HeaderStyle.Width = new System.Web.UI.WebControls.Unit(strWidth);
            dgActivity.Columns.Add(dgTColumn);
        }

        /// <summary>
        /// The request-class list loaded by LoadTrendChart; GetDataRow builds its columns from it,
        /// so it must be loaded before any call to GetDataRow.
        /// </summary>
        private DataSet dsReqClass;
        /// <summary>
        /// Builds a query with an empty Period column plus one count column per request class for
        /// requests dated within the given range. Because the outer FROM is [request], every result
        /// row carries the same counts, with one row per request in that table; callers use only
        /// the first row, and an empty table returns no rows.
        /// </summary>
        private DataTable GetDataRow(DateTime dtFrom, DateTime dtTo)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT '' AS Period");
            int i=0;
            if (dsReqClass != null && dsReqClass.Tables.Count > 0)
            {
                foreach (DataRow dr in dsReqClass.Tables[0].Rows)
                {
                    // Parameter names are numbered by position in the class list, so the first
                    // class is @sys_requestclass_id0, the next @sys_requestclass_id1, and so on.
                    string strParam = "@sys_requestclass_id" + i.ToString();
                    sb.Append(", (SELECT count(sys_request_id) FROM request WHERE (sys_requestdate BETWEEN @DateFrom AND @DateTo)" +
                        " AND sys_requestclass_id=" + strParam);
                    // Each column is named after the class description, with single quotes doubled
                    // so it fits inside the quoted alias; LoadTrendChart looks the columns up by
                    // that description.
                    sb.Append(") AS '" + dr["sys_requestclass_desc"].ToString().Replace("'", "''") + "' ");
                    cmd.Parameters.AddWithValue(strParam, dr["sys_requestclass_id"].ToString());
                    i++;
                }
            }
            sb.Append("FROM [request] ");
            cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
            cmd.Parameters.AddWithValue("@DateTo", dtTo);
            cmd.CommandText = sb.ToString();
            return LayUtilDA.GetDSCMD(cmd).Tables[0];
        }

        /// <summary>
        /// Collects one row of per-class counts for each month in a twelve-month window ending at
        /// the chosen date. It then pivots them so each class becomes a row and each month a
        /// column, and binds that table to the chart.
        /// </summary>
        private void LoadTrendChart(DateTime dtPoint)
        {
            DataTable dtbl = null;

            dsReqClass = LibReqClassBR.GetReqClassList();

            // The 1st of the chosen month; stepping back 11 more months makes a window of twelve
            // months that includes the current one.
            DateTime dtLastMonth = dtPoint.AddDays(-dtPoint.Day + 1);
            DateTime dtFrom = dtLastMonth.AddMonths(-11);
            DateTime ddfrom = DateTime.Parse(dtFrom.ToShortDateString() + " 00:00:00");
            // A month is included only if it starts before the chosen date. A point on the 15th
            // gives twelve months, but a point at midnight on the 1st leaves out its own month and
            // gives eleven.
            for (DateTime dt = ddfrom; dt < dtPoint; dt = dt.AddMonths(1))
            {
                DateTime dtto = dt.AddMonths(1);
                // The range end is the month's last day, taken as one month ahead minus one day,
                // with a late time of day appended.
                DateTime dtto2 = DateTime.Parse(dtto.AddDays(-1).ToShortDateString() + " 23:59:59 PM");
                DataTable dtblnew = GetDataRow(dt, dtto2);
                // A month with no result row is skipped, so the chart can have fewer than twelve
                // columns.
                if (dtblnew.Rows.Count == 0)
                {
                    continue;
                }

                // Labels are the month number, a slash and the year, with no zero padding; month 3
                // gives "3/" followed by the year.
                dtblnew.Rows[0]["Period"] = dt.Month.ToString() + "/" + dt.Year.ToString();
                if (dtbl == null)
                {
                    // Clone copies only the schema of the first month's result, so every later
                    // month is added as a new row in that shape.
                    dtbl = dtblnew.Clone();
                }

                DataRow drfrom = dtblnew.Rows[0];
                DataRow drto = dtbl.NewRow();
                drto["Period"] = drfrom["Period"];
                if (dsReqClass != null && dsReqClass.Tables.Count>0)
                {
                    foreach (DataRow dr in dsReqClass.Tables[0].Rows)
                    {
                        string strField = dr["sys_requestclass_desc"].ToString();
                        // Copies each class count by its description column name, matching the
                        // aliases GetDataRow wrote.
                        drto[strField] = drfrom[strField];
                    }
                }

                dtbl.Rows.Add(drto);
            }
            if (dtbl == null)
            {
                return;
            }

            // Builds the pivoted table: an IndexName text column, then one Int32 column per month
            // named by its period label.
            DataTable newtbl = new DataTable();  // Convert to a chart-friendly format
            DataColumn myDataColumn;
            myDataColumn = new DataColumn();
            myDataColumn.DataType = System.Type.GetType("System.String");
            myDataColumn.ColumnName = "IndexName";
            myDataColumn.AutoIncrement = false;
            myDataColumn.Caption = "IndexName";
            myDataColumn.ReadOnly = false;
            myDataColumn.Unique = false;
            newtbl.Columns.Add(myDataColumn);

            for (int j = 0; j < dtbl.Rows.Count; j++)
            {
                myDataColumn = new DataColumn();
                myDataColumn.DataType = System.Type.GetType("System.Int32");
                myDataColumn.ColumnName = dtbl.Rows[j]["Period"].ToString();
                myDataColumn.AutoIncrement = false;
                myDataColumn.Caption = dtbl.Rows[j]["Period"].ToString();
                myDataColumn.ReadOnly = false;
                myDataColumn.Unique = false;
                newtbl.Columns.Add(myDataColumn);
            }

            //insert table
            for (int i = 1; i < dtbl.Columns.Count; i++)
            {
                DataRow drset = newtbl.NewRow();
                for (int j = 0; j < dtbl.Rows.Count; j++)
                {
                    drset[j + 1] = dtbl.Rows[j][i];
                }

                newtbl.Rows.Add(drset);
            }
            // Rows are named in the same order as dsReqClass, which GetDataRow also followed when
            // it built the class columns.
            for (int j = 0; j < dsReqClass.Tables[0].Rows.Count; j++)
            {
                newtbl.Rows[j]["IndexName"] = dsReqClass.Tables[0].Rows[j]["sys_requestclass_desc"].ToString();
            }
            // The tooltip shows the series label followed by the value in parentheses.
            chartTrend.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";

            chartTrend.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            chartTrend.Legend.BackgroundColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            chartTrend.Legend.BorderThickness = 0;

            chartTrend.Visible = true;

            // Chart size is fixed at 800 by 450 pixels.
            string strWidth = "800";
            if (LayUtil.IsNumeric(strWidth))
            {
                chartTrend.Width = new Unit(strWidth + "px");
            }

            string strHeight = "450";
            if (LayUtil.IsNumeric(strHeight))
            {
                chartTrend.Height = new Unit(strHeight + "px");
            }
            chartTrend.Legend.Visible = true;

            chartTrend.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";

            // With no request classes there are no rows, so the chart is left shown but unbound.
            if (newtbl.Rows.Count == 0)
            {
                return;
            }
            
            chartTrend.DataSource = newtbl;
            
            chartTrend.DataBind();
        }

        protected void imgRun_Click(object sender, ImageClickEventArgs e)
        {

        }

        /// <summary>
        /// Cell template for the priority grid: each cell gets one Label, filled during data
        /// binding from the row's value for this column. Fields named "hdmins" or "24mins" are
        /// formatted through RequestDA.Mins2Time using the page's "statsdurationdisplay" ViewState
        /// entry.
        /// </summary>
        private class GridCellPriority : ITemplate
        {
            StatWeltazaKPI ParentPage;
            string strField;
            public GridCellPriority(StatWeltazaKPI pPage, string field)
            {
                this.ParentPage = pPage;
                strField = field;

            }

            public void InstantiateIn(System.Web.UI.Control container)
            {
                System.Web.UI.WebControls.Label ctrl = new System.Web.UI.WebControls.Label();
                // Each cell is a separate naming container, so the "lb" prefix plus the field name
                // is unique within it.
                ctrl.ID = "lb" + strField;
                ctrl.DataBinding += new EventHandler(lb_DataBinding);
                container.Controls.Add(ctrl);
            }

            private void lb_DataBinding(object sender, EventArgs e)
            {
                System.Web.UI.WebControls.Label ctrl = (System.Web.UI.WebControls.Label)sender;
                // The label's naming container is the grid row item, and its DataItem is the
                // DataRowView of the bound row.
                GridDataItem container = (GridDataItem)ctrl.NamingContainer;
                {
                    if (strField == "hdmins" || strField == "24mins")
                    {
                        ctrl.Text = RequestDA.Mins2Time(((DataRowView)container.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
                    }
                    else
                    {
                        ctrl.Text = ((DataRowView)container.DataItem)[strField].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Cell template for the activity grid: one Label per cell showing the row's value for this
        /// column as plain text.
        /// </summary>
        private class GridCell : ITemplate
        {
            StatWeltazaKPI ParentPage;
            string strField;
            public GridCell(StatWeltazaKPI pPage, string field)
            {
                this.ParentPage = pPage;
                strField = field;

            }

            public void InstantiateIn(System.Web.UI.Control container)
            {
                System.Web.UI.WebControls.Label ctrl = new System.Web.UI.WebControls.Label();
                ctrl.ID = "lb" + strField;
                ctrl.DataBinding += new EventHandler(lb_DataBinding);
                container.Controls.Add(ctrl);
            }

            private void ctrl_DataBinding(object sender, EventArgs e)
            {

                HyperLink ctrl = (HyperLink)sender;
                GridDataItem container = (GridDataItem)ctrl.NamingContainer;
                {
                    ctrl.Text = ((DataRowView)container.DataItem)[strField].ToString();
                }
            }
            /// <summary>
            /// This is the handler wired in InstantiateIn; it copies the raw field value into the
            /// label text, with no formatting.
            /// </summary>
            private void lb_DataBinding(object sender, EventArgs e)
            {
                System.Web.UI.WebControls.Label ctrl = (System.Web.UI.WebControls.Label)sender;
                GridDataItem container = (GridDataItem)ctrl.NamingContainer;
                {
                    ctrl.Text = ((DataRowView)container.DataItem)[strField].ToString();
                }
            }
        }

    }
