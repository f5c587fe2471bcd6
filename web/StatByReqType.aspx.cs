/*
 * Reports request counts and average resolve times per request type for a date range, in a grid
 * and, when a top-N limit is chosen, in a chart. First load checks the user's stats access, fills
 * the top-N list, and seeds the dates, site and type filter from the query string. Data is only
 * queried on postbacks, through MyInit. MyInit fills dsData with GetTopData or GetNormalData,
 * depending on whether a limit is selected. UpdateList then builds and binds the grid, and
 * LoadChart charts a reduced copy of the same table. Two label renderer classes format chart
 * tooltips as "id (value)".
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections;

using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;

using Telerik.Web.UI;

using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Shared.Render;
using Infragistics.UltraChart.Core.Graphics3D;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data.Primitives;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Data.Processing;
using Infragistics.UltraChart.Shared;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;

public partial class StatByReqType : System.Web.UI.Page
{
    /// <summary>
    /// Filled by GetTopData or GetNormalData earlier in the same request and read by UpdateList and
    /// LoadChart. It is not kept across requests.
    /// </summary>
    private DataSet dsData;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
                      
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());

            // The response ends when no user row exists or when sys_statsaccess is "1", so the
            // rest of the page is never set up.
            if (ds == null || 
                ds.Tables.Count <= 0 || 
                ds.Tables[0].Rows.Count <= 0 || 
                ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }

            // The blank first item means no limit, which makes MyInit use the full per-type query.
            DropDownItem di = new DropDownItem("", "");
            ddTop.Items.Add(di);            
            // Adds 20 choices, from 5 to 100 in steps of 5.
            for (int i = 5; i <= 100; i += 5)
            {                
                di = new DropDownItem(i.ToString(), i.ToString());
                ddTop.Items.Add(di);
            }
            ddTop.SelectedItemIndex = 0;

            // Saved for postbacks: the site-access value picks the site filter in both queries,
            // and the duration setting formats the averages.
            ViewState["sys_statsaccess"] = ds.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            ViewState["sys_statsaccesssite"] = ds.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

            InitCtrl();
        }
        else
        {
            // The grid and chart are filled only on postback, so the first view shows the filters
            // without results.
            MyInit();
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = Application["apprequestterm"] + " Statistics by " + Application["apprequesttypeterm"];
        
        //from
        String strFrom = LayUtil.GetQueryString(Request, "from");
        // The default start is today, minus two months, plus one day. A "from" value that parses
        // replaces it, and one that fails is ignored.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);        
        if (strFrom != "")
        {
            try
            {
                dpFrom.Value = DateTime.Parse(strFrom);
            }
            catch
            {
            }
        }

        //to
        String strTo = LayUtil.GetQueryString(Request, "to");
        dpTo.Value = DateTime.Now;
        if (strTo != "")
        {
            try
            {
                dpTo.Value = DateTime.Parse(strTo);
            }
            catch
            {
            }
        }


        lbReqType.Text = Application["apprequesttypeterm"].ToString();
        lbSite.Text = Application["appsiteterm"].ToString();

        String strSite = LayUtil.GetQueryString(Request, "site");
        if (strSite != "")
        {
            // The hidden field's text is what the queries read. The textbox only shows the value.
            tbSite.Text = strSite;
            sys_siteidH.Text = strSite;
        }

        String strReqType = LayUtil.GetQueryString(Request, "reqtype");
        if (strReqType != "")
        {
            tbReqType.Text = strReqType;
            sys_requesttype_idH.Text = strReqType;
        }       
        
        String strTop = LayUtil.GetQueryString(Request, "top");
        if (strTop != "")
        {
            ddTop.SelectedValue = strTop;
        }

        // The chart replaces <MY_VALUE> with the renderer that LoadChart registers under
        // "MY_VALUE" in its LabelHash.
        chartReq.Tooltips.Format = TooltipStyle.Custom;
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

        //common font
        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
    {
        // A blank selection means no limit. Each branch leaves its own column set in dsData, which
        // SetDG matches.
        if (ddTop.SelectedValue != "")
        {
            GetTopData();
        }
        else
        {
            GetNormalData();
        }

        UpdateList();
        LoadChart();
    }

    private void GetTopData()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        StringBuilder sb = new StringBuilder();

        // Builds a fragment starting with " AND" that is pasted into both subqueries. With access
        // "0", only an explicitly chosen site filters. Otherwise rows are limited to the user's
        // sites in analsite, and to the chosen site as well when one is set.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                sb.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            sb.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());

            if (sys_siteidH.Text != "")
            {
                sb.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }

        String strSite = sb.ToString();

        int iTop;
        // The value comes from the numeric list, so it parses. A failed parse would leave 0.
        int.TryParse(ddTop.SelectedValue, out iTop);

        sb = new StringBuilder();
        // The outer query is sorted by reqcount descending, so TOP N keeps the N busiest request
        // types in the range.
        sb.Append("SELECT TOP " + iTop.ToString() + " [requesttype].*, ");
        sb.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id=requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        sb.Append(strSite);
        sb.Append(") AS [reqcount], ");
        sb.Append("(SELECT avg(sys_request_hdmins) FROM [request] WHERE [request].sys_requesttype_id = requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        sb.Append(strSite);
        sb.Append(" ) AS [AvgResolve] ");
        sb.Append(" FROM requesttype");
        // Prefix match: "%" is appended, so "HW" also selects "HW1" and "HWPC".
        if (sys_requesttype_idH.Text != "")
        {
            sb.Append(" WHERE sys_requesttype_id LIKE @sys_requesttype_id");
            cmd.Parameters.AddWithValue("@sys_requesttype_id", sys_requesttype_idH.Text + "%");
        }
        sb.Append(" ORDER BY reqcount desc, sys_requesttype_id");

        DateTime dFrom;
        DateTime dTo;
              
        // Each picker value is cut to its date and padded to the start or end of that day, so
        // BETWEEN covers both whole days.
        dFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        dTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");
        
        cmd.Parameters.AddWithValue("@DateFrom", dFrom);
        cmd.Parameters.AddWithValue("@DateTo", dTo);

        cmd.CommandText = sb.ToString();

        dsData = LayUtilDA.GetDSCMD(cmd);
    }

    private void GetNormalData()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        StringBuilder sb = new StringBuilder();

        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                sb.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            sb.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());

            if (sys_siteidH.Text != "")
            {
                sb.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }

        String strSite = sb.ToString();

        sb = new StringBuilder();
        // Unlike the top query, this one returns every type, ordered by id, and adds "grand"
        // columns.
        sb.Append("SELECT [requesttype].*, ");
        sb.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id=requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        sb.Append(strSite);
        sb.Append(") AS [reqcount], ");
        // The grand count uses LIKE id+'%', so it includes every type whose id begins with this
        // row's id. For example, "HW" counts both "HW" and "HWPC" requests.
        sb.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        sb.Append(strSite);
        sb.Append(") AS [reqcountgrand], ");
        sb.Append("(SELECT avg(sys_request_hdmins) FROM [request] WHERE [request].sys_requesttype_id = requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        sb.Append(strSite);
        sb.Append(" ) AS [AvgResolve], ");
        sb.Append("(SELECT avg(sys_request_hdmins) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        sb.Append(strSite);
        sb.Append(" ) AS [AvgResolveGrand] ");
        sb.Append(" FROM requesttype");
        if (sys_requesttype_idH.Text != "")
        {
            sb.Append(" WHERE sys_requesttype_id LIKE @sys_requesttype_id");
            cmd.Parameters.AddWithValue("@sys_requesttype_id", sys_requesttype_idH.Text + "%");
        }
        sb.Append(" ORDER BY sys_requesttype_id");

        DateTime dFrom;
        DateTime dTo;

        dFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        dTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");

        cmd.Parameters.AddWithValue("@DateFrom", dFrom);
        cmd.Parameters.AddWithValue("@DateTo", dTo);

        cmd.CommandText = sb.ToString();

        dsData = LayUtilDA.GetDSCMD(cmd);
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {

    }

    #region RowInit
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }
    #endregion

    
    #region Grid
    /// <summary>
    /// Columns are cleared and rebuilt on each call, so the grid always matches the column set of
    /// the current query.
    /// </summary>
    private Telerik.Web.UI.RadGrid SetDG()
    {
        //Column Creation

        dgResult.Visible = true;
        dgResult.EnableViewState = true;
        
        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = GridLines.None;
        dgResult.Skin = "Default";
        // The footer shows the Sum aggregate that AddColumn sets on the reqcount column.
        dgResult.ShowFooter = true; //show footer column totals enabled

        dgResult.MasterTableView.GroupLoadMode = Telerik.Web.UI.GridGroupLoadMode.Client; //enable group by functionality on the client. Works with AllowDragToGroup

        //actually enable group by support on the client.
        dgResult.ClientSettings.AllowDragToGroup = true;

        dgResult.ClientSettings.AllowColumnsReorder = true;

        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;        
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;


        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        dgResult.Width = new Unit("800px");
        dgResult.Columns.Clear();

        // Top mode has no grand columns in its data, so it gets three columns. The full query gets
        // five.
        if (ddTop.SelectedValue != "")
        {
            AddColumn("sys_requesttype_id", Application["apprequesttypeterm"].ToString(), "80px", HorizontalAlign.Left, false, dgResult);
            AddColumn("reqcount", "Sub Total", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("AvgResolve", "Average Time", "50px", HorizontalAlign.Right, false, dgResult);
        }
        else
        {
            AddColumn("sys_requesttype_id", Application["apprequesttypeterm"].ToString(), "80px", HorizontalAlign.Left, false, dgResult);
            AddColumn("reqcount", "Sub Total", "50px", HorizontalAlign.Center, true, dgResult);
            AddColumn("reqcountgrand", "Grand Total", "50px", HorizontalAlign.Center, false, dgResult);
            AddColumn("AvgResolve", "Sub Total Avg Time", "50px", HorizontalAlign.Right, false, dgResult);
            AddColumn("AvgResolveGrand", "Grand Total Avg Time", "50px", HorizontalAlign.Right, false, dgResult);
        }

        // The returned grid is ignored by UpdateList, which uses the field directly.
        dgResult.ID = "dgResult";
        return dgResult;
    }

    private void UpdateList()
    {
        // SetDG must run before binding so that the template columns exist when rows are created.
        SetDG();
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Adds a template column for one data field. With bSum, the column is centred and gets a sum
    /// footer and group total; otherwise it uses the given alignment. Only reqcount passes true.
    /// </summary>
    private void AddColumn(String strField, String strHeading, String strWidth, HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult)
    {        
        GridTemplateColumn column = new GridTemplateColumn();
        column.UniqueName = strField;
        column.DataField = strField;
        column.HeaderText = strHeading;
        column.AllowFiltering = false;
        column.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;

        if (bSum)
        {            
            column.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            column.FooterStyle.HorizontalAlign = HorizontalAlign.Center;

            //for grouping totals, Important to understand how this works.
            column.GroupByExpression = column.DataField + " [" + column.HeaderText + "] , Sum(" + column.DataField + ") GroupTotal [Total] Group By " + column.DataField;

            //for total at bottom of grid, uses DataField not HeaderText.
            column.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
        }
        else 
        {
            column.ItemStyle.HorizontalAlign = align;
        }

        // All columns are non-groupable, so the GroupByExpression on reqcount is not reachable by
        // dragging this column.
        column.Groupable = false; //prevents user from draging column to "group by" region at top of grid, so does not allow user to group by this column
        
        // Each column gets its own GridCell, which knows which field to show.
        column.ItemTemplate = new GridCell(this, strField);
        
        //these above set columns properties, these below just set the grid object
        column.HeaderStyle.Width = new Unit(strWidth);                       
        dgResult.Columns.Add(column);        
    }

    /// <summary>
    /// Builds a Label for each cell and fills its text during data binding from the row's value for
    /// the field.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatByReqType ParentPage;
        private string strField;

        public GridCell(StatByReqType pPage, string field)
        {
            this.ParentPage = pPage;
            this.strField = field;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            Label lb = new Label();
            // The ID depends on the field, so labels are unique within a row.
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(this.lb_DataBinding);
            container.Controls.Add(lb);
        }

        private void ctrl_DataBinding(Object sender, EventArgs e)
        {
                 HyperLink lb = (HyperLink)sender;
                GridDataItem container = (GridDataItem)lb.NamingContainer;

                lb.Text = ((DataRowView)container.DataItem)[strField].ToString();
        }

        private void lb_DataBinding(Object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem container = (GridDataItem)lb.NamingContainer;

            // The average columns hold minutes and are converted with Mins2Time, using the saved
            // duration setting. An average with no requests is passed as an empty string.
            if (strField == "AvgResolve" || strField == "AvgResolveGrand")
            {
                lb.Text = RequestDA.Mins2Time(((DataRowView)container.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                lb.Text = ((DataRowView)container.DataItem)[strField].ToString();
            }

        }
    }
    #endregion

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {

    }

    #region Chart
    private void LoadChart()
    {
        // A copy is used so that the column removals below do not change the table already bound
        // to the grid.
        DataTable dt = dsData.Tables[0].Copy();
        if (dt.Rows.Count <= 0)
            return;

        // The chart is only drawn in top-N mode. An empty result also leaves it undrawn.
        if (ddTop.SelectedValue == "")
        {
            return;
        }

        chartReq.Width = new Unit("600px");
        chartReq.Height = new Unit("450px");

  
        string strYCol = "reqcount";

        Hashtable ht = new Hashtable();

        // The loop runs backwards so that RemoveAt does not shift columns it has not visited yet.
        // Only the type id column and reqcount remain.
        for (int i = dt.Columns.Count - 1; i >= 0; i--)
        {
            DataColumn dc = dt.Columns[i];

            if (dc.Caption != "sys_requesttype_id" && dc.ColumnName != strYCol)
            {
                dt.Columns.RemoveAt(i);
            }
        }

        // The renderer is given the same reduced table, so the chart's DATA_ROW index points to
        // the matching row.
        ht.Add("MY_VALUE", new MyLabelRendererStatByReqTypeA(dt, "sys_requesttype_id", strYCol));

        chartReq.LabelHash = ht;
        chartReq.DataSource = dt;
        chartReq.DataBind();
    }

    #endregion


    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }
}

/// <summary>
/// Formats a chart label as "id (value)" from the row at the chart's DATA_ROW index, for example
/// "HW (12)". An index past the last row gives "".
/// </summary>
public class MyLabelRendererStatByReqTypeA : IRenderLabel
{
    private DataTable _dt;
    private string _Fld;
    private string _Val;

    public MyLabelRendererStatByReqTypeA(DataTable dt, String strFld, String strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }

    public string ToString(Hashtable context)
    {
        // The context must hold an int under DATA_ROW, or the cast throws.
        int i = (int)context["DATA_ROW"];

        if (i < _dt.Rows.Count)
        {
            return _dt.Rows[i][_Fld].ToString() + " (" + _dt.Rows[i][_Val].ToString() + ")";
        }
        else
        {
            return "";
        }
    }
}

/// <summary>
/// Same formatting as MyLabelRendererStatByReqTypeA: "field (value)" for the row at DATA_ROW, or ""
/// when that index is past the end of the table.
/// </summary>
public class MyLabelRendererStatByUserGrp : IRenderLabel
{
    private DataTable _dt;
    private string _Fld;
    private string _Val;

    public MyLabelRendererStatByUserGrp(DataTable dt, String strFld, String strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }

    public string ToString(Hashtable context)
    {
        int i = (int)context["DATA_ROW"];

        if (i < _dt.Rows.Count)
        {
            return _dt.Rows[i][_Fld].ToString() + " (" + _dt.Rows[i][_Val].ToString() + ")";
        }
        else
        {
            return "";
        }
    }
}
