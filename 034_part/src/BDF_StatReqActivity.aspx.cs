/*
 * Builds a weekly request-activity grid: for each service list item it shows how many requests of
 * the chosen request class were open before the reporting window, opened and closed in each week,
 * and still open at the end. On the first request, Page_Load checks the session user's stats
 * access, then InitCtrl fills the class drop-down and start date from the query string. On every
 * request, MyInit rebuilds the grid columns together with one SQL statement whose subqueries line
 * up with those columns, then binds the result. ExportCurrentPDF runs after that and redirects to
 * the PDF page when the posted event target and argument ask for it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Infragistics.Web.UI.EditorControls;
using System.Text;
using Telerik.Web.UI;

public partial class StatReqActivity : System.Web.UI.Page
{
    /// <summary>
    /// Result of the report query from the latest MyInit call, kept as the grid's data source.
    /// </summary>
    DataTable dtData;
    /// <summary>
    /// Saturday 23:59:59 that ends the first reported week; MyInit sets it from dtEndofWeekLast.
    /// </summary>
    DateTime dtEOWFirst;
    DateTime dtEndofWeekLast;

    void Page_Init() {
    }

    /// <summary>
    /// InitCtrl runs only on the first request, while MyInit runs on every request, so columns and
    /// data are rebuilt from the current date and class on each postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        if (!this.IsPostBack) { 
            string strExp = LayUtil.GetQueryString(Request, "exp");
            if (strExp == "pdf") {
                ViewState["User"] = Session["User"].ToString();
            } else {
                ViewState["User"] = Session["User"].ToString();
            }
            DataSet user = UserDA.GetUserInfo(ViewState["User"].ToString());
            // Stops the response when the user record is missing or sys_statsaccess is "1", so
            // nothing is rendered.
            if (user == null || user.Tables.Count <= 0 || user.Tables[0].Rows.Count <= 0 || user.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1") {
                Response.End();
                return;
            }
            InitCtrl();
        }
        // MyInit must run before ExportCurrentPDF because the redirect reads lbTTL, dpFrom and
        // ddReqClass.
        MyInit();
        ExportCurrentPDF();
    }

    private void ExportCurrentPDF() {
        // postEventSourceID and postEventArgumentID are the Page's postback target and argument
        // field names; only a postback whose target is "Javascript" and whose argument is "PDF"
        // redirects.
        if (LayUtil.GetQueryString(Request, postEventSourceID) != "Javascript") return;
        string strFire = LayUtil.GetQueryString(Request, postEventArgumentID);
        switch (strFire) {
            case "PDF":
                // Passes the title, start date and class under the "from" and "reqclass" keys that
                // InitCtrl reads back from the query string.
                Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatReqActivity") + "&name=" + Server.UrlEncode(lbTTL.Text)
                    + "&from=" + ((DateTime)dpFrom.Value).ToShortDateString()
                    + "&reqclass=" + ddReqClass.SelectedValue);
                break;
        }
    }

    /// <summary>
    /// Reads the "reqclass" and "from" query values, fills the class drop-down, sets the labels and
    /// sets the date picker, falling back to today.
    /// </summary>
    private void InitCtrl() {
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");

        DataSet dt = LibReqClassBR.GetReqClassList();
        if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0) {
            foreach (DataRow row in dt.Tables[0].Rows) {
                Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem(row["sys_requestclass_desc"].ToString(), row["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(item);
            }
        }

        // With no class in the query, the first class is selected, so ddReqClass.SelectedValue is
        // set before MyInit uses it.
        string strReqClass = ViewState["reqclass"].ToString();
        if (strReqClass != "")
            ddReqClass.SelectedValue = strReqClass;
        else
            ddReqClass.SelectedItemIndex = 0;

        lbTTL.Text = Application["apprequestterm"] + " Activity";
        lbReqClass.Text = Application["apprequestterm"] + " Class";

        // An unparsable "from" value is ignored and today's date is kept.
        string strFrom = LayUtil.GetQueryString(Request, "from");
        dpFrom.Value = DateTime.Now.Date;
        if (strFrom != "") {
            try {
                dpFrom.Value = DateTime.Parse(strFrom);
            } catch {
            }
        }

        LayUtil.SetFont(form1, Application);
    }

    private void MyInit() {
        dgResult.Visible = true;
        dgResult.EnableViewState = true;
        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = GridLines.None;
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

        DateTime dt = (DateTime)dpFrom.Value;
        // Moves forward to the Saturday of the chosen week (DayOfWeek runs from Sunday = 0 to
        // Saturday = 6) and sets the time to 23:59:59; for a Wednesday (3), it adds 3 days.
        dtEndofWeekLast = DateTime.Parse(dt.AddDays((6 - ((int)dt.DayOfWeek))).ToShortDateString() + " 23:59:59");
        dtEOWFirst = dtEndofWeekLast.AddDays(-21);
        
        // If the Saturday 21 days back is on day 10, the day 7 days before it (day 3) is in the
        // same month, so the window grows from 4 to 5 weeks; if it is on day 5, the window stays
        // at 4 weeks.
        DateTime dtBF7 = dtEOWFirst.AddDays(-7);
        if (dtBF7.Month == dtEOWFirst.Month)
            dtEOWFirst = dtEOWFirst.AddDays(-7);

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        //Closed Service Request
        string pStrStatus = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";
        // One @sys_requestclass_id parameter, added after the loop, serves every subquery.
        string pStrSQLReqClassID = " AND sys_requestclass_id=@sys_requestclass_id";
        string strReqClass = ddReqClass.SelectedValue;

        StringBuilder strSQL = new StringBuilder();
        // Columns are cleared because MyInit runs on every request and would otherwise add them
        // again.
        dgResult.Columns.Clear();
        strSQL.Append("SELECT [listitem].listitem");
        AddColumn("listitem", ddReqClass.SelectedItem.Text, "150px", HorizontalAlign.Left, false, dgResult);

        string fn = "Open_Last_Month";
        string hc = "Open Last Month";
        // Counts requests created before the first reported week's Sunday at midnight that were
        // still unclosed at that moment.
        strSQL.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
        strSQL.Append(" (sys_requestdate<@DateLastMonth)");
        strSQL.Append(" AND (sys_requestclosedate IS NULL OR sys_requestclosedate>@DateLastMonth)");
        strSQL.Append(" AND usr_Service=listitem.listitem");
        strSQL.Append(pStrSQLReqClassID);
        strSQL.Append(") AS '" + fn + "' ");
        cmd.Parameters.AddWithValue("@DateLastMonth", DateTime.Parse(dtEOWFirst.AddDays(-6).ToShortDateString() + " 00:00:00"));
        AddColumn(fn, hc, "100px", HorizontalAlign.Center, true, dgResult);

        int i = 0;
        // Each pass covers one Sunday 00:00 to Saturday 23:59:59 week and adds an Opened and a
        // Closed subquery and column; i numbers the parameters @DateFrom1/@DateTo1,
        // @DateFrom2/@DateTo2 and so on.
        for (DateTime edateweek = dtEOWFirst; edateweek <= dtEndofWeekLast; edateweek = edateweek.AddDays(7)) {
            i++;
            DateTime sdateweek = edateweek.AddDays(-6);
            DateTime sdate = DateTime.Parse(sdateweek.ToShortDateString() + " 00:00:00");

            string strSDate = "@DateFrom" + i;
            string strEdate = "@DateTo" + i;

            //Signup Service Request
            fn = "Opened" + edateweek.Ticks;
            // Ticks keep column names unique per week; the header shows day/month, so a Saturday
            // on day 7 of month 3 gives "07/03".
            hc = "Opened Week Ending " + string.Format("{0:00}", edateweek.Day) + "/" + string.Format("{0:00}", edateweek.Month);
            strSQL.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            strSQL.Append("(sys_requestdate>=" + strSDate + " AND sys_requestdate<=" + strEdate + ")");
            strSQL.Append(" AND usr_Service=listitem.listitem");
            strSQL.Append(pStrSQLReqClassID);
            strSQL.Append(") AS '" + fn + "' ");
            AddColumn(fn, hc, "120px", HorizontalAlign.Center, true, dgResult);

            // Closed counts need both a status with sys_suspend=2 and a close date inside the
            // week.
            fn = "Closed" + edateweek.Ticks;
            hc = "Closed Week Ending " + string.Format("{0:00}", edateweek.Day) + "/" + string.Format("{0:00}", edateweek.Month);
            strSQL.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            strSQL.Append(pStrStatus);
            strSQL.Append(" AND (sys_requestclosedate>=" + strSDate + " AND sys_requestclosedate<=" + strEdate + ")");
            strSQL.Append(" AND usr_Service=listitem.listitem");
            strSQL.Append(pStrSQLReqClassID);
            strSQL.Append(") AS '" + fn + "' ");
            AddColumn(fn, hc, "120px", HorizontalAlign.Center, true, dgResult);

            // Parameter names match the placeholders written into this pass's two subqueries.
            cmd.Parameters.AddWithValue(strSDate, sdate);
            cmd.Parameters.AddWithValue(strEdate, edateweek);
        }

        // Counts requests created by the last Saturday 23:59:59 that were not closed by that
        // moment.
        fn = "Still_Open_This_Month";
        hc = "Still Open This Month";
        strSQL.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
        strSQL.Append(" (sys_requestdate<=@DateThisMonth)");
        strSQL.Append(" AND (sys_requestclosedate IS NULL OR sys_requestclosedate>@DateThisMonth)");
        strSQL.Append(" AND usr_Service=listitem.listitem");
        strSQL.Append(pStrSQLReqClassID);
        strSQL.Append(") AS '" + fn + "' ");
        cmd.Parameters.AddWithValue("@DateThisMonth", dtEndofWeekLast);
        AddColumn(fn, hc, "120px", HorizontalAlign.Center, true, dgResult);

        cmd.Parameters.AddWithValue("@sys_requestclass_id", strReqClass);

        // Each row is a list item under 'Services'; every subquery correlates to it through
        // usr_Service=listitem.listitem.
        strSQL.Append("FROM [listitem] WHERE listitemparent='Services' ");
        cmd.CommandText = strSQL.ToString();
        dgResult.ID = "dgResult";
        dtData = LayUtilDA.GetDTCMD(cmd);
        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e) {
    }

    /// <summary>
    /// Summed columns are always centred and ignore align; the Sum aggregate fills the footer that
    /// MyInit turns on.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult) {
        GridTemplateColumn cBoundColumn = new GridTemplateColumn();
        cBoundColumn.UniqueName = strField;
        cBoundColumn.DataField = strField;
        cBoundColumn.HeaderText = strHeading;
        cBoundColumn.AllowFiltering = false;
        cBoundColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum) {
            cBoundColumn.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            cBoundColumn.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // Grouping expression that labels the field with its header and totals it as
            // GroupTotal.
            cBoundColumn.GroupByExpression = cBoundColumn.DataField + " [" + cBoundColumn.HeaderText + "] , Sum(" + cBoundColumn.DataField + ") GroupTotal [Total] Group By " + cBoundColumn.DataField;
            cBoundColumn.Aggregate = GridAggregateFunction.Sum;
        } else {
            cBoundColumn.ItemStyle.HorizontalAlign = align;
        }
        cBoundColumn.Groupable = false;
        // Cells are drawn by GridCell templates instead of plain bound columns, so every value
        // arrives through lb_DataBinding.
        cBoundColumn.ItemTemplate = new GridCell(this, cBoundColumn.DataField);
        cBoundColumn.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(cBoundColumn);
    }

    /// <summary>
    /// Template that puts one label per cell and fills it from the bound row's field.
    /// </summary>
    class GridCell : ITemplate {
        StatReqActivity ParentPage;
        string strField;

        public GridCell(StatReqActivity pPage, string field) {
            ParentPage = pPage;
            strField = field;
        }

        /// <summary>
        /// The label ID is "lb" plus the field name, unique within each row.
        /// </summary>
        public void InstantiateIn(Control container) {
            Label lb = new Label();
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(lb);
        }

        /// <summary>
        /// The label's naming container is the grid row, whose DataItem is a DataRowView of dtData;
        /// the field's value is shown as text, with DBNull giving an empty string.
        /// </summary>
        void lb_DataBinding(object sender, EventArgs e) {
            Label ctrl = (Label)sender;
            GridDataItem item = (GridDataItem)ctrl.NamingContainer;
            ctrl.Text = ((DataRowView)item.DataItem)[strField].ToString();
        }
    }

    /// <summary>
    /// A postback from this button still reruns MyInit in Page_Load, so the grid is refreshed with
    /// the current date and class.
    /// </summary>
    protected void imgRun_Click(object sender, ImageClickEventArgs e) {
    }
}
