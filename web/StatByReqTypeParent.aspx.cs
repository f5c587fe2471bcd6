/*
 * Shows how many requests fall in a date range for each request type, as a grid and a chart. The
 * list is limited to types up to a depth picked in a dropdown, and can be narrowed by site and by
 * a type id prefix. On the first GET the page checks the session user, fills the depth list,
 * stores the user's stats settings in ViewState, and fills the filter controls from the query
 * string without running any query. On each postback MyInit fills dsData from SQL and then binds
 * the grid and the chart from it. The chart's tooltips come from MyLabelRendererStatByReqType,
 * which is registered under the MY_VALUE key.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Text;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;


public partial class StatByReqTypeParent : System.Web.UI.Page
{
    /// <summary>
    /// Holds the query result for the current request only. It is not kept in ViewState, so
    /// GetTopData rebuilds it on every postback before the grid and the chart read it.
    /// </summary>
    DataSet dsData;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            // Check if user is access to this page
            DataSet dsUserInfo = UserDA.GetUserInfo(Session["User"].ToString());
            // If no user row is found, the response is ended and the page renders nothing.
            if ((dsUserInfo == null) || (dsUserInfo.Tables.Count <= 0) || (dsUserInfo.Tables[0].Rows.Count <= 0)) { Response.End(); return; }
            if (dsUserInfo.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1") { Response.End(); return; }
            // depth
            Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("", "");// empty
            // The dropdown offers depths 0 to maxDepth-1, each as both text and value; for
            // example, a maxDepth of 3 gives 0, 1 and 2.
            int maxDepth = LibReqTypeDA.GetMaxDepth();
            for (int i = 0; i <  maxDepth; i++)
            {
                item = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
                this.ddTop.Items.Add(item);
            }
            this.ddTop.SelectedItemIndex = 0;

            // Postbacks read these ViewState values: sys_statsaccesssite chooses the site filter
            // in the query, and statsdurationdisplay sets the duration format in grid cells.
            ViewState["sys_statsaccess"] = dsUserInfo.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            ViewState["sys_statsaccesssite"] = dsUserInfo.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
            this.InitCtrl();
        }
        else
        {
            // Data is loaded only on postback, so the first view shows the filter controls with an
            // unbound grid and chart.
            this.MyInit();
        }
    }

    private void InitCtrl()
    {
        this.lbTTL.Text = Application["apprequestterm"] +" Statistics by " +Application["apprequesttypeterm"]+" Parent";
        // dates
        string strDateFrom = LayUtil.GetQueryString(Request, "from");
        // By default the range starts two months back plus one day; for example, 15 May gives 16
        // March. An unparseable from value is ignored and this default stays.
        this.dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
        if (strDateFrom != "")
        {
            try
            {
                this.dpFrom.Value = DateTime.Parse(strDateFrom);
            }
            catch
            {
            }
        }
        // dates
        string strDateTo = LayUtil.GetQueryString(Request, "to");
        // By default the range ends now. The query later widens the end to the last second of that
        // day, and an unparseable to value keeps this default.
        this.dpTo.Value = DateTime.Now;
        if (strDateTo != "")
        {
            try
            {
                this.dpTo.Value = DateTime.Parse(strDateTo);
            }
            catch
            {
            }
        }
        this.lblReqTypeDepth.Text = string.Format("{0} Depth", Convert.ToString (Application["apprequesttypeterm"]));
        this.lbSite.Text = Application["appsiteterm"].ToString(); ;
        // The site from the query string goes into both the visible box and the hidden
        // sys_siteidH, which is the field the query reads.
        string strSite = LayUtil.GetQueryString(Request, "site");
        if (strSite != "")
        {
            tbSite.Text = strSite;
            this.sys_siteidH.Text = strSite;
        }
        // req type
        string strReqType = LayUtil.GetQueryString(Request, "reqtype");
        if (strReqType != "")
        {
            // The hidden type id later limits the query to types whose id starts with this value.
            this.sys_requesttype_idH.Text = strReqType;
        }

        string reqTop = LayUtil.GetQueryString(Request, "top");
        if (reqTop != "")
        {
            this.ddTop.SelectedValue = reqTop;
        }
        // chart
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        // The chart replaces the <MY_VALUE> token through the renderer that LoadChart registers
        // under the same key.
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
    {
        // GetTopData must run first, because UpdateList and LoadChart both read the dsData it
        // fills.
        this.GetTopData();
        this.UpdateList();
        this.LoadChart();
    }
    /// <summary>
    /// Top by most request
    /// </summary>
    private void GetTopData()
    {
        System.Data.SqlClient.SqlCommand cm = new System.Data.SqlClient.SqlCommand();
        cm.CommandType = System.Data.CommandType.Text;
        System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
        // A value of 0 means requests are filtered only by the chosen site, if any. Any other
        // value limits requests to the sites listed in analsite for the session user, and a chosen
        // site narrows that further.
        if (this.ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (this.sys_siteidH.Text != "")
            {
                strWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cm.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        else
        {
            strWhere.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cm.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (this.sys_siteidH.Text != "")
            {
                strWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cm.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        // The same filter text is placed inside the correlated subquery, so its parameters apply
        // to the count on every type row.
        string strCon = strWhere.ToString();

        System.Text.StringBuilder strCommand = new System.Text.StringBuilder();
        strCommand.Append("SELECT [requesttype].*, ");
        // Counts requests whose type id begins with this type's id, so a type's total includes
        // every type under that prefix. For example, type 01 counts requests of type 01, 0101 and
        // 0102.
        strCommand.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strCommand.Append(strCon); // Site
        strCommand.Append(") AS [reqcount] ");
        strCommand.Append(" FROM requesttype");
        // Only types at or above the selected depth are returned; the value is bound further down.
        strCommand.Append(" WHERE sys_requesttype_depth <= @depth");
        if (this.sys_requesttype_idH.Text != "")
        {
            strCommand.Append(" AND sys_requesttype_id LIKE @sys_requesttype_id");
            cm.Parameters.AddWithValue("@sys_requesttype_id",this.sys_requesttype_idH.Text +"%");
        }
        // The busiest types come first, and ties are ordered by type id.
        strCommand.Append(" ORDER BY reqcount desc, sys_requesttype_id");

        DateTime newDateFrom;
        DateTime newDateTo;
        // The start is cut to midnight so BETWEEN covers the whole first day. Both pickers must
        // hold a DateTime, or the casts throw.
        newDateFrom = DateTime.Parse(((DateTime)(dpFrom.Value)).ToShortDateString() + " 12:00:00 AM");
        newDateTo = DateTime.Parse(((DateTime)(dpTo.Value)).ToShortDateString() + " 23:59:59 PM");

        // An empty depth selection becomes depth 0.
        int top = string.IsNullOrEmpty(ddTop.SelectedValue) ? 0 : Convert.ToInt32(ddTop.SelectedValue);
        cm.Parameters.AddWithValue("@DateFrom", newDateFrom);
        cm.Parameters.AddWithValue("@DateTo", newDateTo);
        cm.Parameters.AddWithValue("@Depth", top);

        cm.CommandText = strCommand.ToString();
        this.dsData = LayUtilDA.GetDSCMD(cm);
    }

    /// <summary>
    /// For every type, returns its exact-match request count and average sys_request_hdmins, plus
    /// the same two figures over all types sharing its id prefix. There is no depth limit.
    /// </summary>
    private void GetNormalData()
    {
        System.Data.SqlClient.SqlCommand cm = new System.Data.SqlClient.SqlCommand();
        cm.CommandType = System.Data.CommandType.Text;
        System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
        if (this.ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (this.sys_siteidH.Text != "")
            {
                strWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cm.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        else
        {
            strWhere.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cm.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (this.sys_siteidH.Text != "")
            {
                strWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cm.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        string strCon = strWhere.ToString();

        System.Text.StringBuilder strCommand = new System.Text.StringBuilder();
        strCommand.Append("SELECT [requesttype].*, ");
        // The equality match counts only requests of exactly this type, while the LIKE subqueries
        // below also take in every type under the prefix.
        strCommand.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id=requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strCommand.Append(strCon); // Site
        strCommand.Append(") AS [reqcount], ");
        strCommand.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strCommand.Append(strCon); // Site
        strCommand.Append(") AS [reqcountgrand], ");
        strCommand.Append("(SELECT avg(sys_request_hdmins) FROM [request] WHERE [request].sys_requesttype_id = requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strCommand.Append(strCon); // Site
        strCommand.Append(" ) AS [AvgResolve], ");
        strCommand.Append("(SELECT avg(sys_request_hdmins) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strCommand.Append(strCon); // Site
        strCommand.Append(" ) AS [AvgResolveGrand] ");
        strCommand.Append(" FROM requesttype");
        if (this.sys_requesttype_idH.Text != "")
        {
            strCommand.Append(" WHERE sys_requesttype_id LIKE @sys_requesttype_id");
            cm.Parameters.AddWithValue("@sys_requesttype_id",this.sys_requesttype_idH.Text +"%");
        }
        strCommand.Append(" ORDER BY sys_requesttype_id");
        DateTime newDateFrom;
        DateTime newDateTo;
        newDateFrom = DateTime.Parse(((DateTime)(dpFrom.Value)).ToShortDateString() + " 12:00:00 AM");
        newDateTo = DateTime.Parse(((DateTime)(dpTo.Value)).ToShortDateString() + " 23:59:59 PM");

        cm.Parameters.AddWithValue("@DateFrom", newDateFrom);
        cm.Parameters.AddWithValue("@DateTo", newDateTo);

        cm.CommandText = strCommand.ToString();
        this.dsData = LayUtilDA.GetDSCMD(cm);
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {

    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    /// <summary>
    /// Reconfigures the grid and rebuilds its columns on each bind. Clearing the columns first
    /// stops repeated postbacks from stacking duplicate columns.
    /// </summary>
    private RadGrid SetDG()
    {
        this.dgResult.Visible = true;
        this.dgResult.EnableViewState = true;
        this.dgResult.AutoGenerateColumns = false;
        this.dgResult.AllowSorting = true;
        this.dgResult.GridLines = GridLines.None;
        this.dgResult.Skin = "Default";
        this.dgResult.ShowFooter = true;
        this.dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;

        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;

        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        this.dgResult.Font.Name = Application["appfont"].ToString();
        this.dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        this.dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        this.dgResult.Width = new Unit("800px");


        this.dgResult.Columns.Clear();

        this.AddColumn("sys_requesttype_id", Application["apprequesttypeterm"].ToString(), "80px", HorizontalAlign.Left, false, dgResult);
        // Only the type id and the summed total are shown as columns, even though the query
        // returns every requesttype column.
        this.AddColumn("reqcount", "Total", "50px", HorizontalAlign.Center, true, dgResult);

        dgResult.ID = "dgResult";
        return dgResult;
    }

    /// <summary>
    /// A cell template that puts one Label in each cell and fills it at binding time from the named
    /// column of the row's DataRowView.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatByReqTypeParent ParentPage;
        private string strField;

        public GridCell(StatByReqTypeParent pPage, string Field)
        {
            ParentPage = pPage;
            this.strField = Field;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            Label lb = new Label();
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(this.lb_DataBinding);
            container.Controls.Add(lb);
        }

        private void ctrl_DataBinding(object sender, System.EventArgs e)
        {
            HyperLink ctrl = ((HyperLink)sender);
            GridDataItem container = ((GridDataItem)(ctrl).NamingContainer); // GridItem, so we use ^ to get that

            // getting text from datarow
            ctrl.Text = ((DataRowView)(container.DataItem))[this.strField].ToString();
        }

        private void lb_DataBinding(System.Object sender, System.EventArgs e)
        {
            Label lb = ((Label)sender);
             GridDataItem container = ((GridDataItem)(lb).NamingContainer); // GridItem, so we use ^ to get that
             // The average columns hold minutes and are formatted by RequestDA.Mins2Time using the
             // page's statsdurationdisplay setting. Every other field is shown as its raw string.
             if (strField == "AvgResolve" || strField == "AvgResolveGrand")
             {
                 lb.Text = RequestDA.Mins2Time(((DataRowView)(container.DataItem))[this.strField].ToString(),
                                               ParentPage.ViewState["statsdurationdisplay"].ToString());
             }
             else
             {
                 lb.Text = ((DataRowView)(container.DataItem))[this.strField].ToString();
             }
        }


    }

    private void UpdateList()
    {
        // Columns are set up before DataSource and DataBind so the templates exist when the rows
        // bind.
        this.SetDG();
        this.dgResult.DataSource = dsData;

        this.dgResult.DataBind();
    }

    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        GridTemplateColumn targetColumn = new GridTemplateColumn();
        targetColumn.UniqueName = strField;
        targetColumn.DataField = strField;
        targetColumn.HeaderText = strHeading;
        targetColumn.AllowFiltering = false;
        targetColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        // Summed columns are centred and get a Sum aggregate, which appears in the footer that
        // SetDG turns on.
        if (bSum)
        {
            targetColumn.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            targetColumn.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            targetColumn.GroupByExpression = targetColumn.DataField + " [" + targetColumn.HeaderText + "] , Sum(" + targetColumn.DataField + ") GroupTotal [Total] Group By " + targetColumn.DataField;
            targetColumn.Aggregate = GridAggregateFunction.Sum;
        }
        else
        {
            targetColumn.ItemStyle.HorizontalAlign = align;
        }
        targetColumn.Groupable = false;
        // Each column gets its own template instance, bound to its field name.
        targetColumn.ItemTemplate = new GridCell(this, strField);
        targetColumn.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(targetColumn);
    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }
    #region Chart
    private void LoadChart()
    {
        // Works on a copy, so dropping columns for the chart leaves dsData whole for the grid.
        System.Data.DataTable dt = this.dsData.Tables[0].Copy();
        // With no rows, the chart is left unbound.
        if (dt.Rows.Count <= 0) { return; }
        this.chartReq.Width = new System.Web.UI.WebControls.Unit("900px");
        this.chartReq.Height = new System.Web.UI.WebControls.Unit("750px");

        string strVal = "reqcount";
        // The loop runs backwards so that removing a column does not shift columns still to be
        // checked. Only the type id and reqcount columns remain.
        for (int i = dt.Columns.Count - 1; i >= 0; i--)
        {
            System.Data.DataColumn curCol = dt.Columns[i];
            if ((curCol.Caption != "sys_requesttype_id") && (curCol.ColumnName != strVal))
            {
                dt.Columns.RemoveAt(i);
            }
        }
        System.Collections.Hashtable myClasses = new System.Collections.Hashtable();
        myClasses.Add("MY_VALUE", new MyLabelRendererStatByReqType(dt, "sys_requesttype_id", "reqcount"));
        this.chartReq.LabelHash = myClasses;
        this.chartReq.DataSource = dt;
        this.chartReq.DataBind();
    }

    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }
    #endregion
}
/// <summary>
/// Builds the chart's tooltip text for a data row from a type id column and a count column of the
/// table passed in.
/// </summary>
public class MyLabelRendererStatByReqType : Infragistics.UltraChart.Resources.IRenderLabel
{
    private System.Data.DataTable _dt;
    private string _Fld;
    private string _Val;
    public MyLabelRendererStatByReqType(System.Data.DataTable dt, string strFld, string strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }
    public string ToString(System.Collections.Hashtable context)
    {
        // DATA_ROW from the chart context indexes the table. For example, a row with id 0102 and
        // count 15 gives "0102 (15)". A row index past the table's end gives an empty label.
        int dataRow = (int)context["DATA_ROW"];
        if (dataRow < _dt.Rows.Count)
        {
            string strValue = _dt.Rows[dataRow][_Fld].ToString() + " (" + _dt.Rows[dataRow][_Val].ToString() + ")";
            return strValue;
        }
        return "";
    }
}
