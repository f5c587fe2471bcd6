/*
 * Shows how many requests fall under each request type for a chosen date range, site, type prefix
 * and depth, as a Telerik grid and an Infragistics chart. The first load checks the user's stats
 * access, fills the depth list, keeps access flags and the duration format in ViewState, and seeds
 * controls from the query string. Data loads only on postback, where MyInit runs GetTopData, then
 * UpdateList, then LoadChart. Each later step reads the shared dsData field, so GetTopData must
 * come first. MyLabelRendererStatByReqType builds each chart label from the same rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;
using Infragistics.WebUI.UltraWebToolbar;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.NavigationControls;
using Infragistics.UltraChart.Shared.Styles;
using System.Data.SqlTypes;
using Infragistics.WebUI.WebDataInput;
using Infragistics.WebUI.UltraWebEditors;
using Infragistics.WebUI.UltraWebNavigator;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;

public partial class StatByReqTypeParent : System.Web.UI.Page
{
    /// <summary>
    /// Result of the last query; it holds one row per request type with its type columns plus
    /// computed counts, and the grid and chart both bind to it.
    /// </summary>
    private DataSet dsData;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, including postbacks, before any session value is read.
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            // The page ends with no output when the user record is missing or its sys_statsaccess
            // value is "1"; any other value goes on to build the controls.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
            }
            else
            {
                DropDownItem dpItem = new DropDownItem("", "");
                int mxDepth = LibReqTypeDA.GetMaxDepth();
                // Adds depth choices "0" up to mxDepth - 1 as both text and value, so a maximum
                // depth of 3 gives 0, 1 and 2.
                for (int i = 0; i < mxDepth; i++)
                {
                    dpItem = new DropDownItem(i.ToString(), i.ToString());
                    ddTop.Items.Add(dpItem);
                }
                ddTop.SelectedItemIndex = 0;
                // These flags live in ViewState because postbacks skip this branch, yet GetTopData
                // and the grid cells read them.
                ViewState["sys_statsaccess"] = ds.Tables[0].Rows[0]["sys_statsaccess"].ToString();
                ViewState["sys_statsaccesssite"] = ds.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
                ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
                InitCtrl();
            }
        }
        else
        {
            // Data is fetched only here, on postback; the first render shows controls with no grid
            // or chart rows.
            MyInit();
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = Application["apprequestterm"] + " Statistics by " + Application["apprequesttypeterm"] + " Parent";
        string strFrom = LayUtil.GetQueryString(Request, "from");
        // Default range starts two months back plus one day; a valid "from" query value replaces
        // it.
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
        string strTo = LayUtil.GetQueryString(Request, "to");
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
        lblReqTypeDepth.Text = string.Format("{0} Depth", Convert.ToString(Application["apprequesttypeterm"]));
        lbSite.Text = Application["appsiteterm"].ToString();
        string strSID = LayUtil.GetQueryString(Request, "site");
        if (strSID != "")
        {
            // The visible box shows the site, but the queries read only the hidden sys_siteidH
            // value.
            this.tbSite.Text = strSID;
            this.sys_siteidH.Text = strSID;
        }
        string strReqType = LayUtil.GetQueryString(Request, "reqtype");
        if (strReqType != "")
        {
            this.sys_requesttype_idH.Text = strReqType;
        }
        string strTop = LayUtil.GetQueryString(Request, "top");
        if (strTop != "")
        {
            // Preselects the depth; the value must match one of the items added in Page_Load.
            ddTop.SelectedValue =strTop;
        }
        chartReq.Tooltips.Format = TooltipStyle.Custom;
        // The "<MY_VALUE>" token is resolved through the LabelHash key set in LoadChart, so both
        // names must stay the same.
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
    {
        // Order matters: UpdateList and LoadChart both read dsData, which this call fills.
        GetTopData();
        UpdateList();
        LoadChart();
    }

    private void GetTopData()
    {
        SqlCommand sqlcom = new SqlCommand();
        sqlcom.CommandType = CommandType.Text;
        StringBuilder strB = new StringBuilder();
        // With sys_statsaccesssite equal to "0", a site filter applies only if one was chosen. Any
        // other value limits requests to the sites listed in analsite for the session user, plus
        // the chosen site if any.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (this.sys_siteidH.Text != "")
            {
                strB.Append(" AND request.sys_siteid = @sys_siteid");
                sqlcom.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        else
        {
            strB.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            sqlcom.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (this.sys_siteidH.Text != "")
            {
                strB.Append(" AND request.sys_siteid = @sys_siteid");
                sqlcom.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        // The same fragment is spliced into the count subquery, so its parameters are added once
        // to the shared command.
        string strSite = strB.ToString();
        StringBuilder strSelect = new StringBuilder();
        strSelect.Append("SELECT [requesttype].*, ");
        // Counts requests whose type id starts with this type's id, so a type "A1" also counts
        // requests under "A1", "A101", "A102" and so on.
        strSelect.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strSelect.Append(strSite);
        strSelect.Append(") AS [reqcount] ");
        strSelect.Append(" FROM requesttype");
        // Only types at or above the chosen depth are listed, each with the roll-up count of its
        // whole subtree.
        strSelect.Append(" WHERE sys_requesttype_depth <= @depth");
        if (this.sys_requesttype_idH.Text != "")
        {
            strSelect.Append(" AND sys_requesttype_id LIKE @sys_requesttype_id");
            // The trailing % limits the list to the chosen type and the types whose ids start with
            // it.
            sqlcom.Parameters.AddWithValue("@sys_requesttype_id", this.sys_requesttype_idH.Text + "%");
        }
        strSelect.Append(" ORDER BY reqcount desc, sys_requesttype_id");
        // Time is appended to each picked date so that BETWEEN takes in the whole from day through
        // the last second of the to day.
        DateTime dtFrom = DateTime.Parse(((DateTime)this.dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        DateTime dtTo = DateTime.Parse(((DateTime)this.dpTo.Value).ToShortDateString() + " 23:59:59 PM");
        // An empty selection falls back to depth 0.
        int Depth = string.IsNullOrEmpty(ddTop.SelectedValue) ? 0 : Convert.ToInt32(ddTop.SelectedValue);

        sqlcom.Parameters.AddWithValue("@DateFrom", dtFrom);
        sqlcom.Parameters.AddWithValue("@DateTo", dtTo);
        sqlcom.Parameters.AddWithValue("@Depth", Depth);

        sqlcom.CommandText = strSelect.ToString();
        dsData = LayUtilDA.GetDSCMD(sqlcom);
    }

    /// <summary>
    /// Builds a wider query over all types, with no depth limit. For each type it gets a direct
    /// count and a prefix roll-up count, plus the average sys_request_hdmins for the type alone and
    /// for its prefix group. Ordering is by type id. The results are written to dsData like
    /// GetTopData's.
    /// </summary>
    private void GetNormalData()
    {
        SqlCommand sqlcom = new SqlCommand();
        sqlcom.CommandType = CommandType.Text;
        StringBuilder strB = new StringBuilder();
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (this.sys_siteidH.Text != "")
            {
                strB.Append(" AND request.sys_siteid = @sys_siteid");
                sqlcom.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        else
        {
            strB.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            sqlcom.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            if (this.sys_siteidH.Text != "")
            {
                strB.Append(" AND request.sys_siteid = @sys_siteid");
                sqlcom.Parameters.AddWithValue("@sys_siteid", this.sys_siteidH.Text);
            }
        }
        string strSite = strB.ToString();
        StringBuilder strSelect = new StringBuilder();
        strSelect.Append("SELECT [requesttype].*, ");
        // Exact match: counts only requests filed directly under this type, unlike reqcountgrand
        // below.
        strSelect.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id=requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strSelect.Append(strSite);
        strSelect.Append(") AS [reqcount], ");
        strSelect.Append("(SELECT COUNT(sys_request_id) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strSelect.Append(strSite);
        strSelect.Append(") AS [reqcountgrand], ");
        strSelect.Append("(SELECT avg(sys_request_hdmins) FROM [request] WHERE [request].sys_requesttype_id = requesttype.sys_requesttype_id AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strSelect.Append(strSite + " ) AS [AvgResolve], ");
        strSelect.Append("(SELECT avg(sys_request_hdmins) FROM [request] WHERE [request].sys_requesttype_id LIKE (requesttype.sys_requesttype_id+'%') AND sys_requestdate BETWEEN @DateFrom AND @DateTo ");
        strSelect.Append(strSite + " ) AS [AvgResolveGrand] ");
        strSelect.Append(" FROM requesttype");
        if (this.sys_requesttype_idH.Text != "")
        {
            strSelect.Append(" WHERE sys_requesttype_id LIKE @sys_requesttype_id");
            sqlcom.Parameters.AddWithValue("@sys_requesttype_id", this.sys_requesttype_idH.Text + "%");
        }
        strSelect.Append(" ORDER BY sys_requesttype_id");
        DateTime dtFrom = DateTime.Parse(((DateTime)this.dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        DateTime dtTo = DateTime.Parse(((DateTime)this.dpTo.Value).ToShortDateString() + " 23:59:59 PM");

        sqlcom.Parameters.AddWithValue("@DateFrom", dtFrom);
        sqlcom.Parameters.AddWithValue("@DateTo", dtTo);

        sqlcom.CommandText = strSelect.ToString();
        dsData = LayUtilDA.GetDSCMD(sqlcom);
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    /// <summary>
    /// Restyles the grid on each call, using Application settings for the font and color.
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
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        dgResult.Width = new Unit("800px");
        
        // Clearing first keeps repeated calls on postback from stacking duplicate columns.
        dgResult.Columns.Clear();
        AddColumn("sys_requesttype_id", Application["apprequesttypeterm"].ToString(), "80px", HorizontalAlign.Left, false, dgResult);
        // Total column sums reqcount into the footer, which ShowFooter makes visible.
        AddColumn("reqcount", "Total", "50px", HorizontalAlign.Center, true, dgResult);
        dgResult.ID = "dgResult";
        return dgResult;
    }

    private void UpdateList()
    {
        SetDG();
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Item template that renders one field of the bound row as a Label; one instance is made per
    /// column.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatByReqTypeParent ParentPage;
        private string strField;
        public GridCell(StatByReqTypeParent pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }
        public void InstantiateIn(Control container)
        {
            Label lb = new Label();
            // The id is "lb" plus the field name, so each column's label has a distinct id within
            // its row.
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(lb);
        }
        /// <summary>
        /// Casts its sender to HyperLink, so it only fits a handler attached to a HyperLink inside
        /// a GridDataItem.
        /// </summary>
        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink l = (HyperLink)sender;
            GridDataItem rp = (GridDataItem)l.NamingContainer;
            l.Text = ((DataRowView)rp.DataItem)[strField].ToString();
        }
        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label l = (Label)sender;
            GridDataItem rp = (GridDataItem)l.NamingContainer;
            // Average columns hold minutes; Mins2Time formats them with the statsdurationdisplay
            // setting read from the parent page's ViewState.
            if (strField == "AvgResolve" || strField == "AvgResolveGrand")
            {
                l.Text = RequestDA.Mins2Time(((DataRowView)rp.DataItem)[strField].ToString(), ParentPage.ViewState["statsdurationdisplay"].ToString());
            }
            else
            {
                l.Text = ((DataRowView)rp.DataItem)[strField].ToString();
            }
        }
    }

    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        GridTemplateColumn tc1 = new GridTemplateColumn();
        tc1.UniqueName = strField;
        tc1.DataField = strField;
        tc1.HeaderText = strHeading;
        tc1.AllowFiltering = false;
        tc1.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        // Summed columns are centered regardless of align and get a Sum aggregate for the footer.
        if (bSum)
        {
            tc1.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            tc1.FooterStyle.HorizontalAlign = HorizontalAlign.Center;

            // For reqcount titled "Total" this yields "reqcount [Total] , Sum(reqcount) GroupTotal
            // [Total] Group By reqcount".
            tc1.GroupByExpression = tc1.DataField + " [" + tc1.HeaderText + "] , Sum(" + tc1.DataField + ") GroupTotal [Total] Group By " + tc1.DataField;
            tc1.Aggregate = GridAggregateFunction.Sum;
        }
        else
        {
            tc1.ItemStyle.HorizontalAlign = align;
        }
        tc1.Groupable = false;
        tc1.ItemTemplate = new GridCell(this, strField);
        tc1.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(tc1);
    } 

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }

    private void LoadChart()
    {
        // Works on a copy so the column removal below leaves the grid's data source intact.
        DataTable dtC = dsData.Tables[0].Copy();
        // With no rows the chart keeps whatever it held before and nothing is bound.
        if (dtC.Rows.Count > 0)
        {
        chartReq.Width = new Unit("900px");
        chartReq.Height = new Unit("750px");
        string MY_VALUE = "reqcount";
        Hashtable ht = new Hashtable();
        // The renderer keeps this same table instance, so after the trim it still has the id and
        // count columns it reads.
        ht.Add("MY_VALUE", new MyLabelRendererStatByReqType(dtC, "sys_requesttype_id", MY_VALUE));
        // Goes backward so RemoveAt does not shift the indexes of columns not yet checked.
        for (int i = dtC.Columns.Count - 1; i >= 0; i--)
        {
            DataColumn dc = dtC.Columns[i];
            // Keeps only the type id (by caption, which defaults to the column name) and the
            // reqcount column, so the chart plots one value per type.
            if (dc.Caption != "sys_requesttype_id" && dc.ColumnName != MY_VALUE)
            {
                dtC.Columns.RemoveAt(i);
            }
        }
        chartReq.LabelHash = ht;
        chartReq.DataSource = dtC;
        chartReq.DataBind();
        }
    }

    protected void ddGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }
}

/// <summary>
/// Chart label renderer that turns a data row index into "type id (count)" text, for example "A01
/// (12)".
/// </summary>
public class MyLabelRendererStatByReqType : Infragistics.UltraChart.Resources.IRenderLabel
{
    private DataTable _dt;
    private string _Fld;
    private string _Val;
    public MyLabelRendererStatByReqType(DataTable dt, string strFld, string strVal)
    {
        this._dt = dt;
        this._Fld = strFld;
        this._Val = strVal;
    }
    public string ToString(Hashtable context)
    {
        // DATA_ROW is the chart's row index into the table given to the constructor.
        int intRow = (int)context["DATA_ROW"];
        // Indexes past the table's end yield an empty label instead of throwing.
        if (intRow < _dt.Rows.Count)
        {
            string strLabel = _dt.Rows[intRow][_Fld].ToString() + " (" + _dt.Rows[intRow][_Val].ToString() + ")";
            return strLabel;
        }
        else
        {
            return "";
        }
    }
}
