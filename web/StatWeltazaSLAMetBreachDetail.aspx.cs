/*
 * Builds a report of how many requests closed within a date range met or breached their priority's
 * SLA, and lists the requests that breached it. On first load, Page_Load checks the session user's
 * stats access and InitCtrl fills the date pickers from the query string. On every request, MyInit
 * calls GetData, which loads two DataTables and adds Total and PercentageMet to the per-priority
 * one, and then UpdateList, which rebuilds and binds the two RadGrids. Each grid cell is drawn by
 * a GridCell template. ExportCurrentPDF runs last and redirects to the PDF page when the posted
 * event asks for it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using Infragistics.Web.UI.GridControls;
using Telerik.Web.UI;

public partial class StatWeltazaSLAMetBreachDetail : System.Web.UI.Page
{
    /// <summary>
    /// Cell template that adds one Label per cell and fills it from the row's value for the given
    /// field when the cell is data-bound.
    /// </summary>
    private class GridCell : ITemplate
    {
        #region Inner Class
        /// <summary>
        /// Gives the template access to the page's ViewState and date pickers.
        /// </summary>
        StatWeltazaSLAMetBreachDetail ParentPage;
        string strField;
        public GridCell(StatWeltazaSLAMetBreachDetail pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }
        /// <summary>
        /// Called once per cell. The ID "lb" plus the field name stays unique within the row's
        /// naming container.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            Label ctrl = new Label();
            ctrl.ID = "lb" + strField;
            ctrl.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(ctrl);
        }
        void ctrl_DataBinding(Object sender, EventArgs e)
        {
            HyperLink lb = (HyperLink)sender;
            GridDataItem container = (GridDataItem)lb.NamingContainer;

            lb.Text = ((DataRowView)container.DataItem)[strField].ToString();
            lb.NavigateUrl = "UserRequest.aspx?stat=true&statby=user&col=" + strField + "&row=" + ((DataRowView)container.DataItem)["sys_username"].ToString() + "&datefrom=" + ParentPage.dpFrom.Value.ToString() + "&dateto=" + ParentPage.dpTo.Value.ToString()+"&analgroup=";
        }

        /// <summary>
        /// Reads the row as a DataRowView through the cell's GridDataItem. A DBNull value shows as
        /// an empty string because ToString is used.
        /// </summary>
        void lb_DataBinding(Object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem container = (GridDataItem)lb.NamingContainer;

            // Only the fields "hdmins" and "24mins" are converted with RequestDA.Mins2Time, using
            // the display mode held in the page's ViewState. This branch needs
            // ViewState["statsdurationdisplay"] to be set before binding, otherwise ToString on
            // null throws.
            if (strField == "hdmins" || strField == "24mins")
            {
                lb.Text = RequestDA.Mins2Time(((DataRowView)container.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                lb.Text = ((DataRowView)container.DataItem)[strField].ToString();
            }
        }

        #endregion
    }

    /// <summary>
    /// One row per priority with its met and breach counts plus the derived Total and
    /// PercentageMet. It is rebuilt by GetData on every request.
    /// </summary>
    private DataTable dtData;
    /// <summary>
    /// Breached requests joined with their priority row, rebuilt on every request.
    /// </summary>
    private DataTable dtBreach;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // User checks and default dates run only on first load. On postbacks the pickers keep
        // their posted values.
        if (!IsPostBack)
        {
            //Exp user is the session user too (the PDF converter sends its cookie)
            string exp = LayUtil.GetQueryString(Request, "exp").ToString();
            if (exp == "pdf")
            {
                ViewState["User"] = Session["User"].ToString();
            }
            else
            {
                ViewState["User"] = Session["User"].ToString();
            }

            DataSet dsUser = UserDA.GetUserInfo(ViewState["User"].ToString());
            // Ends the response with nothing rendered if no user row is found or if
            // sys_statsaccess is "1".
            if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0 || dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }
            InitCtrl();
        }
        // Runs on postbacks too, so both grids are re-queried with the current picker values and
        // rebuilt each time.
        MyInit();
        ExportCurrentPDF();
    }

    /// <summary>
    /// Reads __EVENTTARGET and __EVENTARGUMENT through LayUtil.GetQueryString. The redirect carries
    /// the URL-encoded title and dates, which InitCtrl parses again when the PDF page loads this
    /// page.
    /// </summary>
    private void ExportCurrentPDF()
    {
        string eventargument = LayUtil.GetQueryString(Request, "__EVENTARGUMENT");
        if (LayUtil.GetQueryString(Request, "__EVENTTARGET") == "Javascript")
        {
            switch (eventargument)
            {
                case "PDF":
                    Response.Redirect("ReportPagePdf.aspx?page=StatWeltazaSLAMetBreachDetail&name=" + Server.UrlEncode(lbTTL.Text) + "&from=" + Server.UrlEncode(dpFrom.Value.ToString()) + "&to=" + Server.UrlEncode(dpTo.Value.ToString()));
                    break;
                default:
                    break;
            }
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = Application["apppriorityterm"] + " Met/Breach Detail";
        lbBreach.Text = "Details of " + Application["apprequestterm"] + "s Breached SLA";

        string from = Server.UrlDecode(LayUtil.GetQueryString(Request, "from"));
        // Default start date is the day after the same date one month back. For example, on the
        // 15th of a month the range starts on the 16th of the previous month.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-1).AddDays(1);
        if (from != "")
        {
            // An unparseable value is ignored and the default start date stays.
            try
            {
                dpFrom.Value = DateTime.Parse(from);
            }
            catch
            {

            }
        }
        string to = Server.UrlDecode(LayUtil.GetQueryString(Request, "to"));
        // Includes the current time, but GetData widens the end date to 23:59:59 of that day.
        dpTo.Value = DateTime.Now;
        if (to != "")
        {
            try
            {
                dpTo.Value = DateTime.Parse(to);
            }
            catch
            {

            }
        }

        LayUtil.SetFont(this.form1, Application);
    }

    private void MyInit()
    {
        GetData();
        UpdateList();
    }

    private void GetData()
    {
        // Cuts both ends to whole days by round-tripping through the current culture's short date
        // format. For example, an end date picked at 14:30 becomes 23:59:59 on the same day.
        DateTime dtFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 00:00:00");
        DateTime dtTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59");

        //Get Met/ Breach Count

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        string sqlquery;
        // A request counts as met when it closed on or before sys_resolve, and as breached when it
        // closed after it. Rows with a NULL close date or a NULL sys_resolve fail both comparisons
        // and are counted in neither column. A priority with no requests in the range still
        // appears, with both counts at zero.
        sqlquery = @"SELECT sys_priority_id,sys_prioritysla, 
(SELECT COUNT(*) FROM [request] WHERE (sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AND sys_requestclosedate<=sys_resolve AND sys_requestpriority=[priority].sys_priority_id) AS CntMet,
(SELECT COUNT(*) FROM [request] WHERE (sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AND sys_requestclosedate>sys_resolve AND sys_requestpriority=[priority].sys_priority_id) AS CntBreach
FROM [priority]";
        cmd.CommandText = sqlquery;
        cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd.Parameters.AddWithValue("@DateTo", dtTo);

        dtData = LayUtilDA.GetDTCMD(cmd);

        //Get Met/ Breach Details
        cmd = new SqlCommand();
        // Uses the same date and breach condition as CntBreach. The LEFT JOIN keeps breached
        // requests that have no matching priority row, and their priority columns come back NULL.
        sqlquery = @"SELECT * FROM [request] LEFT JOIN [priority] ON [request].sys_requestpriority=[priority].sys_priority_id
WHERE (sys_requestclosedate BETWEEN @DateFrom AND @DateTo) AND sys_requestclosedate>sys_resolve";
        cmd.CommandText = sqlquery;
        cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd.Parameters.AddWithValue("@DateTo", dtTo);

        dtBreach = LayUtilDA.GetDTCMD(cmd);

        //Add column 'total'
        DataColumn workColumn;
        // Total and PercentageMet are derived in code, so they are added to the table after the
        // query.
        workColumn = new DataColumn();
        workColumn.DataType = System.Type.GetType("System.Int32");
        workColumn.ColumnName = "Total";
        workColumn.AutoIncrement = false;
        workColumn.Caption = "Total";
        workColumn.ReadOnly = false;
        workColumn.Unique = false;
        dtData.Columns.Add(workColumn);

        workColumn = new DataColumn();
        workColumn.DataType = System.Type.GetType("System.String");
        workColumn.ColumnName = "PercentageMet";
        workColumn.AutoIncrement = false;
        workColumn.Caption = "PercentageMet";
        workColumn.ReadOnly = false;
        workColumn.Unique = false;
        dtData.Columns.Add(workColumn);

        //Calculate values for 'total' and 'PercenatageMet'
        foreach (DataRow dr in dtData.Rows)
        {
            int nBreach = 0;
            int nMet = 0;

            // Counts are read through strings, and any value that is not numeric is treated as 0.
            string cntMet = dr["CntMet"].ToString();
            string cntBreach = dr["CntBreach"].ToString();

            if (LayUtil.IsNumeric(cntMet))
            {
                nMet = int.Parse(cntMet);
            }

            if (LayUtil.IsNumeric(cntBreach))
            {
                nBreach = int.Parse(cntBreach);
            }

            int total = nMet + nBreach;

            dr["Total"] = total;

            // For example, 3 met and 1 breached gives a total of 4 and "75.00%". A total of 0
            // shows "-" instead of dividing by zero.
            if (total > 0)
            {
                dr["PercentageMet"] = String.Format("{0:F2}%", (((float)nMet * 100) / total));
            }
            else
            {
                dr["PercentageMet"] = "-";
            }
        }
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {
    }

    private void dg_InitializeRow(Object sender, RowEventArgs e)
    {

    }

    /// <summary>
    /// Configures dgResult and rebuilds its columns. Columns.Clear matters because this runs on
    /// every request, and without it the columns would be added twice on each postback.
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
        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;

        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dgResult.GroupingSettings.RetainGroupFootersVisibility = true;
        //Table
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        dgResult.Columns.Clear();

        // Only the count columns and Total pass true for bSum, so their footers show sums.
        AddColumn("sys_priority_id", Application["apppriorityterm"].ToString(), "160px", HorizontalAlign.Center, false,dgResult);
        AddColumn("sys_prioritysla", "SLA", "160px", HorizontalAlign.Center, false, dgResult);
        AddColumn("CntMet", "No. of " + Application["apprequestterm"].ToString() + "s Met SLA", "160px", HorizontalAlign.Center, true, dgResult);
        AddColumn("CntBreach", "No. of " + Application["apprequestterm"].ToString() + "s Breached SLA", "180px", HorizontalAlign.Center, true, dgResult);
        AddColumn("Total", "Total", "100px", HorizontalAlign.Left, true, dgResult);
        AddColumn("PercentageMet", "Percentage Met", "120px", HorizontalAlign.Center, false, dgResult);

        dgResult.ID = "dgResult";
        dgResult.MasterTableView.ShowGroupFooter = true;

        return dgResult;
    }

    /// <summary>
    /// Configures dgBreach the same way as SetDG and also groups its rows by priority.
    /// </summary>
    private RadGrid SetDGBreach()
    {
        dgBreach.Visible = true;
        dgBreach.EnableViewState = true;

        dgBreach.AutoGenerateColumns = false;
        dgBreach.AllowSorting = true;
        dgBreach.GridLines = GridLines.None;
        dgBreach.Skin = "Default";
        dgBreach.ShowFooter = true;
        dgBreach.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;

        dgBreach.ClientSettings.AllowDragToGroup = true;
        dgBreach.ClientSettings.AllowColumnsReorder = true;
        dgBreach.ClientSettings.AllowExpandCollapse = true;
        dgBreach.ClientSettings.AllowGroupExpandCollapse = true;
        dgBreach.ClientSettings.Resizing.AllowColumnResize = true;
        dgBreach.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dgBreach.GroupingSettings.RetainGroupFootersVisibility = true;
        //Table
        dgBreach.Font.Name = Application["appfont"].ToString();
        dgBreach.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgBreach.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        dgBreach.Columns.Clear();

        AddColumn("sys_requestpriority", Application["apppriorityterm"].ToString(), "100px", HorizontalAlign.Center, false, dgBreach);
        AddColumn("sys_prioritysla", "SLA", "100px", HorizontalAlign.Center, false, dgBreach);
        AddColumn("sys_request_id", "ID", "60px", HorizontalAlign.Center, false, dgBreach);
        AddColumn("sys_assignedto", "Assignee", "100px", HorizontalAlign.Center, false, dgBreach);
        AddColumn("sys_requesttype_id", Application["apprequesttypeterm"].ToString(), "180px", HorizontalAlign.Center, false, dgBreach);
        AddColumn("sys_resolve", "SLA Date", "160px", HorizontalAlign.Center, false, dgBreach);
        AddColumn("sys_requestclosedate", "Close Date", "160px", HorizontalAlign.Center, false, dgBreach);

        dgBreach.ID = "dgBreach";

        // Group by priority
        GridGroupByExpression expression;
        GridGroupByField groupByField;

        // The select field shows the priority value in bold under the priority term, and the
        // group-by field on the same column puts all rows of one priority into one group.
        expression = new GridGroupByExpression();
        groupByField = new GridGroupByField();
        string fieldName;
        fieldName = "sys_requestpriority";
        groupByField.FieldName = fieldName;
        groupByField.HeaderText = Application["apppriorityterm"].ToString();
        groupByField.FormatString = "<strong>{0}</strong>";
        expression.SelectFields.Add(groupByField);
        groupByField = new GridGroupByField();
        groupByField.FieldName = fieldName;
        expression.GroupByFields.Add(groupByField);
        dgBreach.MasterTableView.GroupByExpressions.Add(expression);
        dgBreach.MasterTableView.ShowGroupFooter = true;

        return dgBreach;
    }

    /// <summary>
    /// Each grid's columns are set up before it is bound, so the templates exist when rows are
    /// created.
    /// </summary>
    private void UpdateList()
    {
        SetDG();

        dgResult.DataSource = dtData;
        dgResult.DataBind();

        SetDGBreach();
        dgBreach.DataSource = dtBreach;
        dgBreach.DataBind();
    }

    /// <summary>
    /// Adds a template column for strField to the grid passed in. Inside this method, that
    /// parameter hides the page's dgResult field. When bSum is true, the item and footer are
    /// centred regardless of align and the footer shows the column's Sum aggregate; otherwise align
    /// sets only the item alignment.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum,RadGrid dgResult)
    {
        GridTemplateColumn cln = new GridTemplateColumn();
        cln.UniqueName = strField;
        cln.DataField = strField;
        cln.HeaderText = strHeading;
        cln.AllowFiltering = false;
        cln.HeaderStyle.HorizontalAlign=HorizontalAlign.Center;
        if (bSum)
        {
            cln.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            cln.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // For CntMet, this builds "CntMet [<heading>] , Sum(CntMet) GroupTotal [Total] Group
            // By CntMet", where the heading is the column's header text.
            cln.GroupByExpression = cln.DataField + " [" + cln.HeaderText + "] , Sum(" + cln.DataField +") GroupTotal [Total] Group By "+ cln.DataField ;
            cln.Aggregate = GridAggregateFunction.Sum;
        }
        else 
        {
            cln.ItemStyle.HorizontalAlign = align;   
        }
        
        cln.Groupable = false;
        // Each column gets its own GridCell instance bound to its own field.
        cln.ItemTemplate = new GridCell(this, strField);
        cln.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(cln);
    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {

    }

    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }
    protected void ddPeriod_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }
}
