/*
 * Shows how many open requests fall into age bands counted back from a chosen date, as both a grid
 * and a chart. The first request checks the user's stats access, stores the site-access setting in
 * ViewState and fills the controls from the query string; no data is loaded then. Each postback
 * runs MyInit, which must call GetData first. GetData reads up to seven band limits from text
 * boxes, runs one count query per band through GetDataRow and collects the rows in dtData, which
 * UpdateList binds to the grid and LoadChart binds to the chart. Chart tooltips show each row's
 * period label through MyLabelRendererStatReqAgeing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebChart;
using System.Text;
using System.Drawing;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using Telerik.Web.UI;

public partial class StatReqAgeing : System.Web.UI.Page
{
    /// <summary>
    /// One row per age band, with Period and CountOpened. GetData builds it fresh on each postback,
    /// cloning the schema from the first query result.
    /// </summary>
    private DataTable dtData;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            DataSet dS = UserDA.GetUserInfo(Session["User"].ToString());
            if (dS != null && dS.Tables.Count > 0 && dS.Tables[0].Rows.Count > 0)
            {
                // A sys_statsaccess value of "1" ends the response, as does a user with no info
                // row.
                if (dS.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
                {
                    Response.End();
                    return;
                }
                else
                {
                    ViewState["sys_statsaccess"] = dS.Tables[0].Rows[0]["sys_statsaccess"].ToString();
                    // sys_statsaccesssite decides, in GetDataRow, whether counts are limited to
                    // the user's sites in analsite.
                    ViewState["sys_statsaccesssite"] = dS.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
                }
            }
            else
            {
                Response.End();
                return;
            }
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
            InitCtrl();
        }
        else
        {
            MyInit();
        }
    }
    
    private void InitCtrl()
    {
        lbTTL.Text = Application["apprequestterm"] + " Ageing";

        string strFrom = LayUtil.GetQueryString(Request, "from");

        // Age is measured back from this date. It defaults to today, and a from value in the query
        // string that fails to parse leaves today in place.
        dpFrom.Value = DateTime.Now.Date;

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

        lbSite.Text = Application["appsiteterm"].ToString();

        string strSite = LayUtil.GetQueryString(Request, "site");

        // A site from the query string is both shown and copied to sys_siteidH, the hidden value
        // GetDataRow filters on.
        if (strSite != "")
        {
            tbSite.Text = strSite;
            sys_siteidH.Text = strSite;
        }

        // Company controls appear only when the appcompanylevel setting is "true"; otherwise they
        // are hidden.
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

        // The custom tooltip format is the MY_VALUE token, which LoadChart maps to the label
        // renderer.
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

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
        // iBand holds 0, up to seven strictly increasing limits and a closing 36600, so nine slots
        // suffice. A limit is kept only when it is numeric and larger than the last kept one;
        // entries 7, 5, 14, blank, 30 give [0, 7, 14, 30, 36600].
        int[] iBand = new int[9];
        iBand[0] = 0;

        int iIdx = 0;

        for (int i = 1; i < 8; i++ )
        {
            TextBox tbBand = (TextBox)form1.FindControl("tbBand" + i.ToString());

            string strV = tbBand.Text;

            if (LayUtil.IsNumeric(strV))
            {
                int iV = int.Parse(strV);

                if (iV > iBand[iIdx])
                {
                    iIdx++;
                    iBand[iIdx] = iV;
                }

            }
        }
        iIdx++;
        iBand[iIdx] = 36600;
        

        // Each pass counts requests dated from iBand[i+1] days back to iBand[i] days back from the
        // chosen day. The earlier bound is passed first, so GetDataRow's dtFrom receives dtTo
        // here. With [0, 7, 14, 30, 36600] the labels are " < 7 days", "8 to 14 days", "15 to 30
        // days" and " > 30 days".
        for (int i = 0; i < iIdx; i ++)
        {
            DateTime dtFrom = (DateTime)dpFrom.Value;
            dtFrom = DateTime.Parse(dtFrom.ToShortDateString() + " 23:59:59 PM");
            DateTime dtTo = dtFrom.AddDays(-iBand[i + 1]);
            dtFrom = dtFrom.AddDays(-iBand[i]);

            DataTable dtRow = GetDataRow(dtTo, dtFrom);
            dtRow.Rows[0]["Period"] = (iBand[i] + 1).ToString() + " to " + iBand[i + 1].ToString() + " days";

            // Adjacent limits such as 7 and 8 give the single-day label "8 days" instead of "8 to
            // 8 days".
            if (iBand[i] + 1 == iBand[i+1])
            {
                dtRow.Rows[0]["Period"] = iBand[i + 1].ToString() + " days";
            }

            // The first band reads " < limit days" and the last reads " > limit days". With no
            // limits entered only one band exists, and the first-band branch labels it " Total
            // Open".
            if (i == 0)
            {
                if (iIdx == 1)
                {
                    dtRow.Rows[0]["Period"] = " Total Open";
                }
                else 
                {
                    dtRow.Rows[0]["Period"] = " < " + iBand[i+1].ToString() + " days";
                }
            }
            else if (i == iIdx - 1)
            {
                dtRow.Rows[0]["Period"] = " > " + iBand[i].ToString() + " days";
            }

            // The first result supplies the schema. Each band's Period and count are then copied
            // into a new dtData row, keeping the bands in ascending age order.
            if (dtData == null) dtData = dtRow.Clone();

            DataRow drF = dtRow.Rows[0];
            DataRow drW = dtData.NewRow();

            drW["Period"] = drF["Period"];
            drW["CountOpened"] = drF["CountOpened"];
            
            dtData.Rows.Add(drW);
        }
    }

    /// <summary>
    /// Builds and runs one COUNT(*) query over open requests whose sys_requestdate lies between
    /// dtFrom and dtTo inclusive, with optional site and company conditions appended. It returns
    /// the result table, or null when there is no row.
    /// </summary>
    private DataTable GetDataRow(DateTime dtFrom, DateTime dtTo)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        StringBuilder sb = new StringBuilder();

        // With sys_statsaccesssite "0", only a chosen site narrows the count. Any other value
        // limits the count to sites listed for the user in analsite, and a chosen site narrows it
        // further.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                sb.Append(" AND sys_siteid = @sys_siteid");

                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            sb.Append(" AND sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");

            cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());

            if (sys_siteidH.Text != "")
            {
                sb.Append(" AND sys_siteid = @sys_siteid");

                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }

        if (sys_company_idH.Text != "")
        {
            // Company matching is by site id prefix: company C matches site ids starting with
            // "C/".
            sb.Append(" AND sys_siteid like @sys_company_id");

            cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }

        string strWhere = sb.ToString();

        // A request counts as open when its status row has sys_suspend other than 2.
        string strOpenedStatus = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";

        StringBuilder sbRequest = new StringBuilder();

        sbRequest.Append("SELECT '' AS Period, ");
        sbRequest.Append("COUNT(*) AS CountOpened FROM [request] WHERE ");
        sbRequest.Append(strOpenedStatus);
        sbRequest.Append(" AND sys_requestdate BETWEEN @DateFrom AND @DateTo");
        sbRequest.Append(strWhere);

        cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd.Parameters.AddWithValue("@DateTo", dtTo);

        cmd.CommandText = sbRequest.ToString();

        DataSet ds = LayUtilDA.GetDSCMD(cmd);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0];
        }

        return null;
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }

    /// <summary>
    /// Resets the grid on each bind. Columns are cleared and re-added, so repeated postbacks do not
    /// duplicate them.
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

        dgResult.Columns.Clear();

        AddColumn("Period", "Age (Days)", "80px", HorizontalAlign.Left, false, dgResult);
        // Only the count column is summed, so its total appears in the footer that ShowFooter
        // enables.
        AddColumn("CountOpened", Application["apprequestterm"] + "s Count", "50px", HorizontalAlign.Center, true, dgResult);

        dgResult.ID = "dgResult";

        return dgResult;
    }

    private void UpdateList()
    {
        SetDG();

        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Each column renders through a GridCell template. bSum centers the column and sets a Sum
    /// aggregate and a group-by expression, while other columns use the given alignment.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        GridTemplateColumn mCol = new GridTemplateColumn();

        mCol.UniqueName = strField;

        mCol.DataField = strField;
        mCol.HeaderText = strHeading;
        mCol.AllowFiltering = false;
        mCol.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        
        if (bSum)
        {
            mCol.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            mCol.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            mCol.GroupByExpression = mCol.DataField + " [" + mCol.HeaderText + "] , Sum(" + mCol.DataField + ") GroupTotal [Total] Group By " + mCol.DataField;
            mCol.Aggregate = GridAggregateFunction.Sum;
            
        }
        else
        {
            mCol.ItemStyle.HorizontalAlign = align;
        }
        

        mCol.Groupable = false;

        mCol.ItemTemplate = new GridCell(this, strField);

        mCol.HeaderStyle.Width = new Unit(strWidth);

        dgResult.Columns.Add(mCol);
    }

    protected void imgRun_Click(Object sender, ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// dtData is added to a new DataSet shared by the chart and the renderer, so the renderer's row
    /// indexes match the chart's data rows.
    /// </summary>
    private void LoadChart()
    {
        chartReq.Width = new Unit("720px");
        chartReq.Height = new Unit("500px");

        Hashtable oColorRenders = new Hashtable();

        DataSet ds = new DataSet();

        ds.Tables.Add(dtData);
        oColorRenders.Add("MY_VALUE", new MyLabelRendererStatReqAgeing(ds, "Period"));
        chartReq.LabelHash = oColorRenders;
        chartReq.DataSource = ds;
        chartReq.DataBind();
    }
    
    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }

    protected void ddPeriod_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }

    /// <summary>
    /// Item template for one grid column: it puts a label named lb plus the field name in each cell
    /// and, on data binding, fills it from that field of the row's DataRowView.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatReqAgeing ParentPage;
        private string strField;

        public GridCell(StatReqAgeing pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            System.Web.UI.WebControls.Label lb = new System.Web.UI.WebControls.Label();
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(lb);
        }

        private void lb_DataBinding(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.Label lb = (System.Web.UI.WebControls.Label)sender;
            GridDataItem item = (GridDataItem)lb.NamingContainer;
            lb.Text = ((DataRowView)item.DataItem)[strField].ToString();
        }
    }
}

/// <summary>
/// Supplies the text for the MY_VALUE tooltip token: the chosen field of the chart's data row, read
/// from the first table of the shared DataSet.
/// </summary>
public class MyLabelRendererStatReqAgeing : IRenderLabel
{
    private System.Data.DataSet _ds;
    private string _Fld;

    public MyLabelRendererStatReqAgeing(System.Data.DataSet ds, string strFld)
    {
        _ds = ds;
        _Fld = strFld;
    }

    public string ToString(System.Collections.Hashtable context)
    {
        // The context's DATA_ROW entry gives the row index; an index past the last row yields an
        // empty label.
        int iRow = (int)context["DATA_ROW"];

        if (iRow < _ds.Tables[0].Rows.Count)
        {
            string strLabel = _ds.Tables[0].Rows[iRow][_Fld].ToString();

            return strLabel;
        }

        return "";
    }
}
