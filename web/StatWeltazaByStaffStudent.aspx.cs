/*
 * Builds a statistics page that counts requests logged in a chosen date range, split by the
 * usr_StaffStudent value of the client linked to each request's user. On first load it checks the
 * session user's stats access, stores settings in ViewState and sets the date pickers and chart
 * style. On every load MyInit then queries the detail rows into dtData, binds them to a grid
 * grouped by usr_StaffStudent, and binds a grouped count query to the chart. A postback whose
 * event argument is "PDF" redirects to ReportPagePdf.aspx with the page name, title and date
 * range.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Data.UltraChartWebControl;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using System.Drawing.Drawing2D;
using Telerik.Web.UI;

public partial class StatWeltazaByStaffStudent : System.Web.UI.Page {

    /// <summary>
    /// Detail rows for the current date range, filled by GetData on every load and read afterwards
    /// by UpdateList and LoadChart, so GetData must run first.
    /// </summary>
    DataTable dtData;

    private void Page_Init(){
    }

    /// <summary>
    /// First load only: authorise, cache settings and set controls; the data is rebuilt on every
    /// load, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack) {
            string exp = LayUtil.GetQueryString(Request, "exp");
            if (exp == "pdf") {
                ViewState["User"] = Session["User"].ToString();
            }
            else {
                ViewState["User"] = Session["User"].ToString();
            }

            DataSet dsrptUsr = UserDA.GetUserInfo(ViewState["User"].ToString());
            // Ends the response with no output when the user lookup returns no table or no row, or
            // when the user's sys_statsaccess value is "1".
            if (dsrptUsr == null || dsrptUsr.Tables.Count <= 0 || dsrptUsr.Tables[0].Rows.Count <= 0 || dsrptUsr.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1") {
                Response.End();
                return;
            }

            // These ViewState values survive postbacks; GridCell reads statsdurationdisplay
            // through its parent page when formatting minute columns.
            ViewState["sys_statsaccess"] = dsrptUsr.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            ViewState["sys_statsaccesssite"] = dsrptUsr.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

            InitCtrl();
        }

        // InitCtrl has already run on first load, so the date pickers hold values before GetData
        // casts them to DateTime.
        MyInit();
        ExportCurrentPDF();
    }

    /// <summary>
    /// Reads the event target and argument keys that Page defines from the query string, and acts
    /// only when the target is "Javascript".
    /// </summary>
    private void ExportCurrentPDF() {
        if (LayUtil.GetQueryString(Request, postEventSourceID) != "Javascript") return;
        string actionID = LayUtil.GetQueryString(Request, postEventArgumentID);
        switch (actionID) {
            case "PDF":
                // Passes the current title and both picker dates URL-encoded, so the target page
                // can rebuild the same report from its query string.
                Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatWeltazaByStaffStudent") + "&name=" + Server.UrlEncode(lbTTL.Text) + "&from=" + Server.UrlEncode(((DateTime)dpFrom.Value).ToString()) + "&to=" + Server.UrlEncode(((DateTime)dpTo.Value).ToString()));
                break;
        }
    }

    /// <summary>
    /// Sets the title and the default date range, then lets the "from" and "to" query-string values
    /// override it, which is how the PDF redirect reproduces a range.
    /// </summary>
    private void InitCtrl() {
        lbTTL.Text = Application["apprequestterm"] + " Logged By Staff or Student";
        string vFrom = Server.UrlDecode(LayUtil.GetQueryString(Request, "from"));
        // Starts at midnight one day after the date two months back; for example, on the 15th of a
        // month the range starts on the 16th two months earlier.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
        if (vFrom != "") {
            try {
                // A value that DateTime.Parse rejects is ignored and the default stays.
                dpFrom.Value = DateTime.Parse(vFrom);
            }
            catch {
            }
        }

        string vTo = Server.UrlDecode(LayUtil.GetQueryString(Request, "to"));
        // Defaults to the current moment, with its time of day, rather than to midnight.
        dpTo.Value = DateTime.Now;
        if (vTo != "") {
            try {
                dpTo.Value = DateTime.Parse(vTo);
            }
            catch {
            }
        }

        // Tooltips show the series label followed by the data value in brackets.
        chartReq.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        chartReq.Border.Thickness = 0;
        chartReq.Legend.BackgroundColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        chartReq.Legend.BorderThickness = 0;
        chartReq.ColorModel.ModelStyle = ColorModels.CustomSkin;

        LayUtil.SetFont(form1, Application);
    }

    private void MyInit() {
        GetData();
        UpdateList();
        LoadChart();
    }

    /// <summary>
    /// Selects every column of each request in the range, left-joined to its user and client, so
    /// requests with no matching user or client still appear with null client fields.
    /// </summary>
    private void GetData() {
        DateTime vFrom = (DateTime) dpFrom.Value;
        DateTime vTo = (DateTime) dpTo.Value;

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandType = CommandType.Text;
        // BETWEEN includes both ends, so requests at exactly the from or to time are counted.
        string strCommand = "SELECT * FROM [request] LEFT JOIN [euser] ON [request].sys_eusername=[euser].sys_eusername LEFT JOIN [eclient] ON [euser].sys_eclient_id=[eclient].sys_eclient_id WHERE (sys_requestdate BETWEEN @DateFrom AND @DateTo)";

        objCommand.CommandText = strCommand;
        objCommand.Parameters.AddWithValue("@DateFrom", vFrom);
        objCommand.Parameters.AddWithValue("@DateTo", vTo);

        dtData = LayUtilDA.GetDTCMD(objCommand);
    }

    /// <summary>
    /// Uses the same joins and date filter as GetData but returns one row per usr_StaffStudent
    /// value with its count; the chart binds to this table.
    /// </summary>
    private DataTable GetPieData() {
        DateTime vFrom = (DateTime) dpFrom.Value;
        DateTime vTo = (DateTime) dpTo.Value;

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandType = CommandType.Text;
        // COUNT of the column skips nulls, so the group of requests with no client value gets a
        // count of zero.
        string strCommand = "SELECT [eclient].usr_StaffStudent, COUNT([eclient].usr_StaffStudent) FROM [request] LEFT JOIN [euser] ON [request].sys_eusername=[euser].sys_eusername LEFT JOIN [eclient] ON [euser].sys_eclient_id=[eclient].sys_eclient_id WHERE (sys_requestdate BETWEEN @DateFrom AND @DateTo) GROUP BY [eclient].usr_StaffStudent";

        objCommand.CommandText = strCommand;
        objCommand.Parameters.AddWithValue("@DateFrom", vFrom);
        objCommand.Parameters.AddWithValue("@DateTo", vTo);

        return LayUtilDA.GetDTCMD(objCommand);
    }

    protected void dgResult_ColumnResized(Object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e) {
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e) {
    }

    /// <summary>
    /// Reconfigures the existing dgResult on each call, and adds columns and a group-by expression
    /// grouping rows under a "Came From" header.
    /// </summary>
    private RadGrid SetDG() {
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
        dgResult.GroupingSettings.RetainGroupFootersVisibility = true;

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        // SetDG runs on every load, so clearing first keeps the columns from being added again
        // each postback.
        dgResult.Columns.Clear();
        AddColumn("sys_request_id", Application["apprequestterm"] + " No", "80px", HorizontalAlign.Center, true, dgResult);
        AddColumn("sys_requestdate", "Log Date", "160px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_requestpriority", Application["apppriorityterm"].ToString(), "120px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_problemsummary", Application["apprequestterm"] + " Description", "320px", HorizontalAlign.Left, false, dgResult);
        AddColumn("sys_resolve", "SLA Date", "160px", HorizontalAlign.Center, false, dgResult);
        AddColumn("usr_Service", "Service Type", "120px", HorizontalAlign.Center, false, dgResult);

        dgResult.ID = "dgResult";

        // The select field makes the group header show the usr_StaffStudent value in bold, and the
        // group-by field splits the rows by that same column.
        Telerik.Web.UI.GridGroupByExpression expression = new Telerik.Web.UI.GridGroupByExpression();
        Telerik.Web.UI.GridGroupByField fd = new Telerik.Web.UI.GridGroupByField();
        fd = new Telerik.Web.UI.GridGroupByField();
        string key = "usr_StaffStudent";
        fd.FieldName = key;
        string value = "Came From";
        fd.HeaderText = value;
        fd.FormatString = "<strong>{0}</strong>";
        expression.SelectFields.Add(fd);

        fd = new Telerik.Web.UI.GridGroupByField();
        fd.FieldName = key;
        if (key == "sys_count") {
            fd.SortOrder = Telerik.Web.UI.GridSortOrder.Descending;
        }
        expression.GroupByFields.Add(fd);
        dgResult.MasterTableView.GroupByExpressions.Add(expression);
        dgResult.MasterTableView.ShowGroupFooter = true;

        return dgResult;
    }

    /// <summary>
    /// Template for each grid cell: creates a Label whose ID is "lb" plus the field name and fills
    /// it from the bound row when data binding runs.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatWeltazaByStaffStudent ParentPage;
        private string strField;

        public GridCell(StatWeltazaByStaffStudent pPage, string field) {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container) {
            Label ctrl;
            ctrl = new Label();
            ctrl.ID = "lb" + strField;
            ctrl.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(ctrl);
        }

        private void ctrl_DataBinding(Object sender, EventArgs e) {
            HyperLink lbctrl = (HyperLink) sender;
            GridDataItem container = (GridDataItem) lbctrl.NamingContainer;
            lbctrl.Text = ((DataRowView) container.DataItem)[strField].ToString();
            lbctrl.NavigateUrl = "UserRequest.aspx?stat=true&statby=user&col=" + strField + "&row=" + ((DataRowView) container.DataItem)["sys_username"].ToString() + "&datefrom=" + ((DateTime) ParentPage.dpFrom.Value).ToString() + "&dateto=" + ((DateTime) ParentPage.dpTo.Value).ToString() + "&analgroup=";
        }

        private void lb_DataBinding(Object sender, EventArgs e) {
            Label lbctrl = (Label) sender;
            GridDataItem container = (GridDataItem) lbctrl.NamingContainer;
            if (strField == "hdmins" || strField == "24mins") {
                // Minute columns named hdmins or 24mins are turned into a time text by
                // RequestDA.Mins2Time using the statsdurationdisplay setting; every other field
                // shows the raw value as a string.
                lbctrl.Text = RequestDA.Mins2Time(((DataRowView) container.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else {
                lbctrl.Text = ((DataRowView) container.DataItem)[strField].ToString();
            }
        }
    }

    /// <summary>
    /// Rebuilds the columns and grouping, then binds the detail rows from GetData.
    /// </summary>
    private void UpdateList() {
        dgResult = SetDG();
        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Adds a template column whose cells come from GridCell; only a column flagged bCount gets
    /// centred cells and footer and a Count aggregate, which with ShowGroupFooter gives a per-group
    /// count.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bCount, RadGrid dgResult) {
        GridTemplateColumn objField = new GridTemplateColumn();

        objField.UniqueName = strField;
        objField.DataField = strField;
        objField.HeaderText = strHeading;
        objField.AllowFiltering = false;
        objField.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bCount) {
            objField.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            objField.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // For the request-number column with a request term of "Request", this builds
            // "sys_request_id [Request No] , Sum(sys_request_id) GroupTotal [Total] Group By
            // sys_request_id".
            objField.GroupByExpression = objField.DataField + " [" + objField.HeaderText + "] , Sum(" + objField.DataField + ") GroupTotal [Total] Group By " + objField.DataField;
            objField.Aggregate = Telerik.Web.UI.GridAggregateFunction.Count;
        }
        else {
            objField.ItemStyle.HorizontalAlign = align;
        }

        // Set for every column, so users cannot drag columns to regroup; the grouping comes only
        // from SetDG's expression.
        objField.Groupable = false;

        objField.ItemTemplate = new GridCell(this, strField);
        objField.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(objField);
    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e) {
    }

    /// <summary>
    /// Skips chart setup and binding entirely when the range has no detail rows.
    /// </summary>
    private void LoadChart() {
        DataTable objResult = dtData;

        if (!(objResult.Rows.Count > 0)){
            return;
        }
        chartReq.Width = new Unit("600px");
        chartReq.Height = new Unit("450px");

        Hashtable Labelhash = new Hashtable();

        MyLabelRendererStatWeltazaByStaffStudent objLableSplitLableValue;
        // The renderer looks up usr_StaffStudent in the detail table by the chart's row index, and
        // the chart reaches it through the "MY_VALUE" key of LabelHash.
        objLableSplitLableValue = new MyLabelRendererStatWeltazaByStaffStudent(objResult, "usr_StaffStudent");

        Labelhash.Add("MY_VALUE", objLableSplitLableValue);
        chartReq.LabelHash = Labelhash;

        // Binds the grouped counts, one chart row per usr_StaffStudent value.
        chartReq.DataSource = GetPieData();
        chartReq.DataBind();
    }

    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e) {
    }

    protected void ddPeriod_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e) {
    }
}

/// <summary>
/// Label renderer for the chart: returns the text of a fixed column in a given row of the DataTable
/// it was constructed with.
/// </summary>
public class MyLabelRendererStatWeltazaByStaffStudent : IRenderLabel
{
    private DataTable _dt;
    private string _Fld;

    public MyLabelRendererStatWeltazaByStaffStudent(DataTable dt, string strFld) {
        _dt = dt;
        _Fld = strFld;
    }

    /// <summary>
    /// Reads the row index from the "DATA_ROW" context entry; an index at or past the table's row
    /// count returns an empty string instead of throwing.
    /// </summary>
    public string ToString(Hashtable context) {
        int rowIndex = (int) context["DATA_ROW"];
        if (rowIndex < _dt.Rows.Count) {
            string strResult = _dt.Rows[rowIndex][_Fld].ToString();
            return strResult;
        }
        else {
            return "";
        }
    }
}
