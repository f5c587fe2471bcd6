/*
 * Builds a weekly activity report of requests per service for one request class. On the first
 * request the page checks the session user's stats access through UserDA, then fills the class
 * dropdown, the labels and the start date from the query string. On every request MyInit turns the
 * start date into a span of weeks ending on Saturday, builds one SQL query with a correlated count
 * subquery per report column, adds a matching RadGrid template column for each, and binds the
 * result. The week bounds pass between these steps through dtEOWFirst and dtEndofWeekLast.
 * ExportCurrentPDF runs after MyInit and redirects to ReportPagePdf.aspx when a PDF event is
 * posted.
 */
using System;
using System.Web.UI;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using System.Web;

using System.Web.Profile;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Infragistics.WebUI.UltraWebChart;

using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;

public partial class StatReqActivity : System.Web.UI.Page
{
    /// <summary>
    /// Typed view of the current request's profile, cast from Context.Profile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Typed view of the running application object, cast from Context.ApplicationInstance.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    private void Page_Init()
    {
    }

    // Executes when the user navigates to the page.
    protected void Page_Load(object sender, EventArgs e)
    {
        // The access check and control setup run only on the first request; on postbacks the
        // controls keep their posted state.
        if (IsPostBack == false)
        {
            string strExport = LayUtil.GetQueryString(Request, "exp");

            if (strExport == "pdf")
            {
                ViewState["User"] = Session["User"].ToString();
            }
            else
            {
                ViewState["User"] = Session["User"].ToString();
            }

            DataSet dsUserInfo = UserDA.GetUserInfo(ViewState["User"].ToString());
            //0: everything allowable
            //1: deny statistic request report
            //2: deny all reports
            if (dsUserInfo == null || dsUserInfo.Tables.Count <= 0 || dsUserInfo.Tables[0].Rows.Count <= 0
                || dsUserInfo.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                // The request ends before any controls are set up when the user has no info row or
                // sys_statsaccess is "1"; any other value falls through to InitCtrl.
                Response.End();
                return;
            }
            InitCtrl();
        }
        // Runs on every request, postbacks included, so the grid is rebuilt from the current date
        // picker and class selection each time.
        MyInit();
        ExportCurrentPDF();
    }

    private void ExportCurrentPDF()
    {
        // Acts only when the posted event source reads "Javascript"; the event argument then picks
        // the action, and "PDF" is the only one handled.
        if (LayUtil.GetQueryString(Request, postEventSourceID) != "Javascript")
            return;

        string arg = LayUtil.GetQueryString(Request, postEventArgumentID);

        switch (arg)
        {
            case "PDF":
                // The title, the short start date from dpFrom and the selected class id go on the
                // query string, so ReportPagePdf.aspx receives the same report inputs.
                Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatReqActivity") + "&name=" + Server.UrlEncode( lbTTL.Text )
                    + "&from=" + ((DateTime)dpFrom.Value).ToShortDateString() + "&reqclass=" + ddReqClass.SelectedValue);
                break;
        }
    }

    private void InitCtrl()
    {
        // The class id from the query string is read once here and, if not empty, selects the
        // dropdown item with that value.
        ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");

        // Add Request class
        DropDownItem ddi;
        DataSet dsReqClass = LibReqClassBR.GetReqClassList();
        if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in dsReqClass.Tables[0].Rows)
            {
                // Each row becomes an item that shows the class description and carries the class
                // id as its value, which MyInit later binds to @sys_requestclass_id.
                ddi = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(ddi);
            }
        }

        // Selet a request class
        string strclass = ViewState["reqclass"].ToString(); ;
        if (strclass != "")
        {
            ddReqClass.SelectedValue = strclass;
        }
        else
        {
            // With no class in the query string, the first loaded class is selected.
            ddReqClass.SelectedItemIndex = 0;
        }

        lbTTL.Text = Application["apprequestterm"] + " Activity";
        lbReqClass.Text = Application["apprequestterm"] + " Class";

        //Prepare the date
        string strFrom = LayUtil.GetQueryString(Request, "from");

        // Defaults to today's date; a from value that DateTime.Parse rejects is ignored, and the
        // default stays.
        dpFrom.Value = DateTime.Now.Date;
        if (strFrom != "")
        {
            try {
                dpFrom.Value = DateTime.Parse(strFrom);
            }
            catch {
            }
        }

        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Holds the table from the last query bound to dgResult.
    /// </summary>
    private DataTable dtData = null;

    /// <summary>
    /// Configures dgResult, works out the week range from dpFrom, builds one SELECT with a count
    /// subquery per report column alongside the matching grid columns, then runs the query and
    /// binds it.
    /// </summary>
    private void MyInit()
    {
        dgResult.Visible = true;
        dgResult.EnableViewState = true;
        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;

        dgResult.GridLines = GridLines.None;
        dgResult.Skin = "Default";
        dgResult.ShowFooter = true;

        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Server;
        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        const int numberOfReportSections = 3;

        // DayOfWeek runs from Sunday 0 to Saturday 6, so adding 6 minus it reaches that week's
        // Saturday, reparsed at 23:59:59: a Wednesday (3) gives the Saturday 3 days later, and a
        // Saturday stays where it is.
        DateTime DateFrom = (DateTime)dpFrom.Value;

        // We always do the report to the end of the week.
        dtEndofWeekLast = DateTime.Parse(DateFrom.AddDays(6 - (int)DateFrom.DayOfWeek).ToShortDateString() + " 23:59:59");

        // Three weeks earlier is again a Saturday at 23:59:59, the end of the first week column.
        dtEOWFirst = dtEndofWeekLast.AddDays(-(7 * numberOfReportSections));

        // When the Saturday one more week back falls in the same month, the range starts a week
        // earlier and gains a fifth week; this step is taken at most once.
        if (dtEOWFirst.AddDays(-7).Month == dtEOWFirst.Month)
        {
            dtEOWFirst = dtEOWFirst.AddDays(-7);
        }
            
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandType = CommandType.Text;
        
        // Only statuses with sys_suspend = 2 count as closed.
        string strClosed = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))";
        // Appended to every subquery, so all counts share the single @sys_requestclass_id
        // parameter added after the loop.
        string strClassFilter = " AND sys_requestclass_id=@sys_requestclass_id";
        string strClass = ddReqClass.SelectedValue;
        {
            StringBuilder strCommand = new StringBuilder();
            // Each outer row is one listitem, and the subqueries below correlate on usr_Service =
            // listitem.listitem; each alias must equal the DataField passed to AddColumn, or its
            // cells cannot find their value.
            strCommand.Append("SELECT [listitem].listitem");

            // Request class column
            dgResult.Columns.Clear();
            // Columns are cleared first because MyInit runs on every request; the first column
            // shows the service name under the selected class's text.
            AddColumn("listitem", ddReqClass.SelectedItem.Text, "150px", HorizontalAlign.Left, false, dgResult);

            // OPEN LAST MONTH column
            string strField = "Open_Last_Month";
            string strHeading = "Open Last Month";

            // Counts requests created before the first week begins and still open at that instant,
            // either with no close date or with a later one.
            strCommand.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            strCommand.Append(" (sys_requestdate<@DateLastMonth)");
            strCommand.Append(" AND (sys_requestclosedate IS NULL OR sys_requestclosedate>@DateLastMonth)");
            strCommand.Append(" AND usr_Service=listitem.listitem");
            strCommand.Append(strClassFilter);
            strCommand.Append(") AS '" + strField + "' ");

            // dtEOWFirst minus 6 days at midnight is the Sunday that starts the first week.
            myCommand.Parameters.AddWithValue("@DateLastMonth",
                DateTime.Parse(dtEOWFirst.AddDays(-6).ToShortDateString() + " 00:00:00"));

            AddColumn(strField, strHeading, "100px", HorizontalAlign.Center, true, dgResult);

            // Process the 21 (numberOfReportSections * 7 days = full weeks) before now
            DateTime curDateFrom = dtEOWFirst;
            int dateCount = 0;

            // Steps one week at a time; with dtEOWFirst 21 days before dtEndofWeekLast, this runs
            // for offsets 0, 7, 14 and 21, which is four passes, or five when the start was moved
            // back.
            for (; curDateFrom <= dtEndofWeekLast; curDateFrom = curDateFrom.AddDays(7))
            {
                dateCount++;
                // A week runs from Sunday 00:00:00 to curDateFrom, Saturday 23:59:59; numbered
                // parameter names keep each week's bounds apart within the one command.
                DateTime dateBeginOfWeek = DateTime.Parse(curDateFrom.AddDays(-6).ToShortDateString() + " 00:00:00");
                string paramBeginOfWeek = "@DateFrom" + dateCount;
                string paramEndOfWeek = "@DateTo" + dateCount;

                // Opened in the week ending
                strField = "Opened" + curDateFrom.Ticks;
                // Ticks make each alias unique per week; the heading shows day/month with two
                // digits, so a week ending on day 5 of month 3 reads 05/03.
                strHeading = "Opened Week Ending " + String.Format("{0:00}", curDateFrom.Day) + "/" + String.Format("{0:00}", curDateFrom.Month);

                // Counts requests created inside the week, with both bounds inclusive.
                strCommand.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
                strCommand.Append("(sys_requestdate>=" + paramBeginOfWeek + " AND sys_requestdate<=" + paramEndOfWeek + ")");
                strCommand.Append(" AND usr_Service=listitem.listitem");
                strCommand.Append(strClassFilter);
                strCommand.Append(") AS '" + strField + "' ");

                AddColumn(strField, strHeading, "120px", HorizontalAlign.Center, true, dgResult);

                // Closed in the week ending
                strField = "Closed" + curDateFrom.Ticks;
                strHeading = "Closed Week Ending " + String.Format("{0:00}", curDateFrom.Day) + "/" + String.Format("{0:00}", curDateFrom.Month);

                // Counts requests in a closed status whose close date falls inside the same week.
                strCommand.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
                strCommand.Append(strClosed);
                strCommand.Append(" AND (sys_requestclosedate>=" + paramBeginOfWeek + " AND sys_requestclosedate<=" + paramEndOfWeek + ")");
                strCommand.Append(" AND usr_Service=listitem.listitem");
                strCommand.Append(strClassFilter);
                strCommand.Append(") AS '" + strField + "' ");

                AddColumn(strField, strHeading, "120px", HorizontalAlign.Center, true, dgResult);

                // Parameters are added after their SQL text, which works because SqlClient binds
                // them by name.
                myCommand.Parameters.AddWithValue(paramBeginOfWeek, dateBeginOfWeek);
                myCommand.Parameters.AddWithValue(paramEndOfWeek, curDateFrom);
            }

            //StILL_OPEN_THIS_MONTH, 
            strField = "Still_Open_This_Month";
            strHeading = "Still Open This Month";
            // Counts requests created by the end of the last week and not closed by then.
            strCommand.Append(", (SELECT count(sys_request_id) FROM [request] WHERE ");
            strCommand.Append(" (sys_requestdate<=@DateThisMonth)");
            strCommand.Append(" AND (sys_requestclosedate IS NULL OR sys_requestclosedate>@DateThisMonth)");
            strCommand.Append(" AND usr_Service=listitem.listitem");
            strCommand.Append(strClassFilter);
            strCommand.Append(") AS '" + strField + "' ");

            myCommand.Parameters.AddWithValue("@DateThisMonth", dtEndofWeekLast);

            AddColumn(strField, strHeading, "120px", HorizontalAlign.Center, true, dgResult);

            // This one value serves the class filter in every subquery.
            myCommand.Parameters.AddWithValue("@sys_requestclass_id", strClass);

            // Only listitems under the Services parent become rows, so a service with no requests
            // still appears, with counts of zero.
            strCommand.Append("FROM [listitem] WHERE listitemparent='Services' ");

            myCommand.CommandText = strCommand.ToString();
        }

        dgResult.ID = "dgResult";
        
        dtData = LayUtilDA.GetDTCMD(myCommand);

        // ShowFooter, together with the Sum aggregates set in AddColumn, gives a total under each
        // count column.
        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Item template that shows one field of the bound row in a Label; AddColumn fixes the field
    /// for each column.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatReqActivity ParentPage;
        private string strField;

        public GridCell(StatReqActivity pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            Label lb = new Label();
            // The field is part of the ID, so each cell in a row gets a distinct label ID.
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(lb_DataBinding);

            container.Controls.Add(lb);
        }

        void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink ctrl = (HyperLink)sender;
            GridDataItem item = (GridDataItem)ctrl.NamingContainer;
            ctrl.Text = ((DataRowView)item.DataItem)[strField].ToString();
        }

        /// <summary>
        /// Reads the field from the DataRowView of the row that holds the label; a DBNull value
        /// becomes an empty string through ToString.
        /// </summary>
        void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem item = (GridDataItem)lb.NamingContainer;
            lb.Text = ((DataRowView)item.DataItem)[strField].ToString();
        }
    }

    /// <summary>
    /// Set by MyInit to the first and last Saturday at 23:59:59 of the report range.
    /// </summary>
    private DateTime dtEOWFirst;
    private DateTime dtEndofWeekLast;

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {

    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    /// <summary>
    /// Adds a template column bound to strField; bSum marks count columns, which are centred and
    /// summed in the footer, and align applies only to the columns that are not summed.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        GridTemplateColumn gtc = new GridTemplateColumn();
        gtc.UniqueName = strField;
        gtc.DataField = strField;
        gtc.HeaderText = strHeading;
        gtc.AllowFiltering = false;
        gtc.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;

        if (bSum)
        {
            gtc.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            gtc.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // The group-by expression totals the field under the label Total, though Groupable is
            // turned off below.
            gtc.GroupByExpression = gtc.DataField + " [" + gtc.HeaderText + "] , Sum(" + gtc.DataField + ") GroupTotal [Total] Group By " + gtc.DataField;
            gtc.Aggregate = GridAggregateFunction.Sum; //telerik
        }
        else
        {
            gtc.ItemStyle.HorizontalAlign = align;
        }

        gtc.Groupable = false;
        // Each column gets its own GridCell, so the template knows which field to show.
        gtc.ItemTemplate = new GridCell(this, strField);
        gtc.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(gtc);
    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }

}
