/*
 * Shows how many open requests fall into age bands, counting back from a chosen date, as a grid
 * and a chart. Users whose sys_statsaccess flag is "1" get an empty response. The first load
 * stores the access flags and the duration setting in ViewState and fills the filter controls.
 * Every postback then runs GetData, UpdateList and LoadChart in that order. GetData runs one count
 * query per band through GetDataRow and collects the rows into dtData, which the grid and the
 * chart both read. The page therefore shows no results until the first postback.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;
using System.Drawing;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ButtonControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Resources.Appearance;

public class StatReqAgeing : System.Web.UI.Page
{
    /// <summary>
    /// Collects one row per age band with Period and CountOpened. It is built fresh on each
    /// postback by GetData and shared by UpdateList and LoadChart.
    /// </summary>
    private DataTable dtData;

    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.Label Label1;
    protected Infragistics.Web.UI.EditorControls.WebDatePicker dpFrom;
    protected System.Web.UI.WebControls.Label lbSite;
    protected System.Web.UI.WebControls.TextBox tbSite;
    protected System.Web.UI.WebControls.Label lbComp;
    protected System.Web.UI.WebControls.TextBox tbComp;
    protected System.Web.UI.WebControls.PlaceHolder phComp;
    protected System.Web.UI.WebControls.ImageButton imgRun;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox tbBand1;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox tbBand2;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Label Label6;
    protected System.Web.UI.WebControls.TextBox tbBand3;
    protected System.Web.UI.WebControls.Label Label7;
    protected System.Web.UI.WebControls.Label Label8;
    protected System.Web.UI.WebControls.TextBox tbBand4;
    protected System.Web.UI.WebControls.Label Label9;
    protected System.Web.UI.WebControls.Label Label10;
    protected System.Web.UI.WebControls.TextBox tbBand5;
    protected System.Web.UI.WebControls.Label Label11;
    protected System.Web.UI.WebControls.Label Label12;
    protected System.Web.UI.WebControls.TextBox tbBand6;
    protected System.Web.UI.WebControls.Label Label13;
    protected System.Web.UI.WebControls.Label Label14;
    protected System.Web.UI.WebControls.TextBox tbBand7;
    protected System.Web.UI.WebControls.Label Label15;
    protected Telerik.Web.UI.RadGrid dgResult;
    protected Infragistics.WebUI.UltraWebChart.UltraChart chartReq;
    protected System.Web.UI.WebControls.TextBox sys_siteidH;
    protected System.Web.UI.WebControls.TextBox sys_company_idH;
    protected System.Web.UI.WebControls.TextBox sys_eclient_idH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    private void Page_Init()
    {

    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            // Stops the page when the user record is missing or the user's stats flag is "1".
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }
            // Kept in ViewState so that later postbacks can read the site-access flag in
            // GetDataRow without reloading the user.
            this.ViewState["sys_statsaccess"] = ds.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            this.ViewState["sys_statsaccesssite"] = ds.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            this.ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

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

        string strValue = LayUtil.GetQueryString(Request, "from");

        // Defaults to today. A "from" value in the query string replaces it only if DateTime.Parse
        // accepts it, and otherwise it is silently ignored.
        dpFrom.Value = System.DateTime.Now.Date;
        if (strValue != "")
        {
            try
            {
                dpFrom.Value = DateTime.Parse(strValue);
            }
            catch
            {
            }
        }

        lbSite.Text = Application["appsiteterm"].ToString();
        string sReqSite = LayUtil.GetQueryString(Request, "site");
        if (sReqSite != "")
        {
            tbSite.Text = sReqSite;
            // The hidden id box is what GetDataRow filters on. The visible text box only shows the
            // value.
            sys_siteidH.Text = sReqSite;
        }

        // With company level off, the company label, box and placeholder are hidden. The hidden
        // company id then stays empty and adds no filter.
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
        
        //-----------Chart----------
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        // The token matches the "MY_VALUE" key that LoadChart registers, so chart tooltips show
        // each band's Period text.
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

        LayUtil.SetFont(form1, Application);
    }
    private void MyInit()
    {
        // Order matters: UpdateList and LoadChart both read the dtData that GetData builds.
        GetData();
        UpdateList();
        LoadChart();
    }
    /// <summary>
    /// Reads the seven band boxes into arrBand, a sorted list of day limits. It starts with 0 and
    /// ends with 36600 as a cap, so 9 slots cover at most 7 bands plus both ends. A value is kept
    /// only if it is numeric and larger than the last one kept, so out-of-order or repeated values
    /// drop out. For example, inputs 7, 30, 14, 90 give [0, 7, 30, 90, 36600] and intBandMax 4,
    /// because 14 is skipped.
    /// </summary>
    private void GetData()
    {
        int[] arrBand = new int[9];
        arrBand[0] = 0;
        int intBandMax = 0;
        for (int i = 1; i <= 7; i++)
        {
            TextBox tBox = (TextBox)form1.FindControl("tbBand" + i.ToString());
            string strBand = tBox.Text;
            if (LayUtil.IsNumeric(strBand))
            {
                int intBand = int.Parse(strBand);
                if (intBand > arrBand[intBandMax])
                {
                    intBandMax++;
                    arrBand[intBandMax] = intBand;
                }
            }
        }
        intBandMax++;
        arrBand[intBandMax] = 36600; //100 years

        // Each pass counts the requests raised between arrBand[i+1] and arrBand[i] days before the
        // end of the chosen day. With limits [0, 7, 30, 90, 36600] the labels are " < 7 days", "8
        // to 30 days", "31 to 90 days" and " > 90 days".
        for (int i = 0; i < intBandMax; i++)  //Execute sql from the smallest age
        {
            DateTime dtTo = (DateTime)dpFrom.Value;
            // Moves the reference point to the end of the chosen day, so requests raised at any
            // time that day count as age zero.
            dtTo = System.DateTime.Parse(dtTo.ToShortDateString() + " 23:59:59 PM"); 

            DateTime dtFrom = dtTo.AddDays(-arrBand[i+1]);
            dtTo = dtTo.AddDays(-arrBand[i]);
            DataTable dtOneRow = GetDataRow(dtFrom, dtTo);
            
            dtOneRow.Rows[0]["Period"] = (arrBand[i] + 1).ToString() + " to " + arrBand[i+1].ToString() + " days";
            // A band one day wide, such as 30 to 31, is labelled with its single day, "31 days".
            if (arrBand[i] + 1 == arrBand[i+1])
            {
                dtOneRow.Rows[0]["Period"] = arrBand[i + 1].ToString() + " days";
            }
            if (i == 0)
            {
                // When no band box held a usable number, the only limits are 0 and the cap, and
                // the single row covers every open request.
                if (intBandMax == 1)
                {
                    dtOneRow.Rows[0]["Period"] = " Total Open";
                }
                else
                {
                    dtOneRow.Rows[0]["Period"] = " < " + arrBand[i + 1].ToString() + " days";
                }
            }
            else if (i == intBandMax - 1)
            {
                dtOneRow.Rows[0]["Period"] = " > " + arrBand[i].ToString() + " days";
            }
            
            if (dtData == null)
            {
                // The first result supplies the schema through Clone, which copies the columns but
                // no rows. Only Period and CountOpened are copied across for each band.
                dtData = dtOneRow.Clone();
            }
            DataRow r0 = dtOneRow.Rows[0];
            DataRow r = dtData.NewRow();

            r["Period"] = r0["Period"];
            r["CountOpened"] = r0["CountOpened"];

            dtData.Rows.Add(r);
        }
    }
    /// <summary>
    /// Runs one COUNT query for open requests whose sys_requestdate falls between the two dates,
    /// inclusive at both ends. All user-supplied values are passed as parameters. It returns the
    /// result table, or null when no table or row comes back.
    /// </summary>
    private DataTable GetDataRow(DateTime dtFrom, DateTime dtTo)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        StringBuilder sCon = new StringBuilder();

        // A site-access flag of "0" allows every site, so only the optional chosen site filters.
        // Any other value restricts the count to the sites listed for this user in analsite, and
        // then to the chosen site as well.
        if (this.ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                sCon.Append(" AND sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else
        {
            sCon.Append(" AND sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmd.Parameters.AddWithValue("@sys_username", Session["User"].ToString());

            if (sys_siteidH.Text != "")
            {
                sCon.Append(" AND sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        
        if (sys_company_idH.Text != "")
        {
            sCon.Append(" AND sys_siteid like @sys_company_id");
            // Site ids are matched by prefix: company id "12" matches sites "12/" followed by
            // anything.
            cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");
        }
        string sCondition = sCon.ToString();

        // A request counts as open when its status row has sys_suspend other than 2.
        string sOpenStatus = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";

        StringBuilder sbCommand = new StringBuilder();
        // Period comes back as an empty string placeholder, which GetData overwrites with the band
        // label.
        sbCommand.Append("SELECT '' AS Period, ");
        sbCommand.Append("COUNT(*) AS CountOpened FROM [request] WHERE ");
        sbCommand.Append(sOpenStatus);
        sbCommand.Append(" AND sys_requestdate BETWEEN @DateFrom AND @DateTo");
        sbCommand.Append(sCondition);

        cmd.Parameters.AddWithValue("@DateFrom", dtFrom);
        cmd.Parameters.AddWithValue("@DateTo", dtTo);

        cmd.CommandText = sbCommand.ToString();
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0];
        }
        else
        {
            return null;
        }

    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {
        
    }
    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
    }
    /// <summary>
    /// Reconfigures the grid on every call. Columns are cleared first so that repeated postbacks do
    /// not stack duplicate columns.
    /// </summary>
    private Telerik.Web.UI.RadGrid SetDG()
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
        dgResult.ClientSettings.AllowColumnsReorder = true; //Allow Drag and Drop Column
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;

        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        
        dgResult.Columns.Clear();

        AddColumn("Period", "Age (Days)", "80px", HorizontalAlign.Left, false, dgResult);

        // Only the count column is summed, giving a footer total across all bands.
        AddColumn("CountOpened", Application["apprequestterm"] + "s Count", "50px", HorizontalAlign.Center, true, dgResult);

        dgResult.ID = "dgResult";

        return dgResult;
    }
    private void UpdateList()
    {
        Telerik.Web.UI.RadGrid dgResult = SetDG();
        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }
    /// <summary>
    /// Item template that puts a Label in each cell, filled from the bound row's field when the
    /// grid data-binds.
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

        public void InstantiateIn(System.Web.UI.Control container)
        {
            Label lb = new Label();

            // The label id is derived from the field name, so each column's label has a distinct
            // id within its row.
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(lb_DataBinding);

            container.Controls.Add(lb);
        }
        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink ctrl = (HyperLink)sender;
            Telerik.Web.UI.GridDataItem container = (Telerik.Web.UI.GridDataItem)ctrl.NamingContainer;
            ctrl.Text = ((System.Data.DataRowView)container.DataItem)[strField].ToString();
        }
        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            Telerik.Web.UI.GridDataItem container = (Telerik.Web.UI.GridDataItem)lb.NamingContainer;
            // The naming container is the grid row, and its DataItem is a DataRowView over dtData.
            lb.Text = ((System.Data.DataRowView)container.DataItem)[strField].ToString();
        }

    }
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult)
    {
        Telerik.Web.UI.GridTemplateColumn column = new Telerik.Web.UI.GridTemplateColumn();
        column.UniqueName = strField;
        column.DataField = strField;
        column.HeaderText = strHeading;
        column.AllowFiltering = false;
        column.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;

        if (bSum)
        {
            column.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            column.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // Summed columns are centred and get a Sum aggregate shown in the footer. Other
            // columns use the given alignment.
            column.GroupByExpression = column.DataField + " [" + column.HeaderText + "] , Sum(" + column.DataField + ") GroupTotal [Total] Group By " + column.DataField;
            column.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
        }
        else
        {
            column.ItemStyle.HorizontalAlign = align;
        }
        column.Groupable = false;

        // Every column is a template column, so cell text comes from GridCell rather than
        // DataField binding.
        column.ItemTemplate = new GridCell(this, strField);
        column.HeaderStyle.Width = new Unit(strWidth);

        dgResult.Columns.Add(column);
    }
    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
    }
    /// <summary>
    /// Binds the chart to dtData and registers the renderer that resolves the "&lt;MY_VALUE&gt;"
    /// tooltip token set in InitCtrl.
    /// </summary>
    private void LoadChart()
    {
        chartReq.Width = new Unit("720px");
        chartReq.Height = new Unit("500px");
        
        Hashtable hash = new Hashtable();
        DataSet ds = new DataSet();
        // dtData is a standalone table built by Clone in GetData, so it can be added to this new
        // DataSet.
        ds.Tables.Add(dtData);

        hash.Add("MY_VALUE", new MyLabelRendererStatReqAgeing(ds, "Period"));

        chartReq.LabelHash = hash;
        chartReq.DataSource = ds;
        chartReq.DataBind();
    }
    protected void ddGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }
    protected void ddPeriod_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
}
/// <summary>
/// Tooltip renderer that returns the chosen field of the data row the chart is drawing, looked up
/// by index in the first table.
/// </summary>
public class MyLabelRendererStatReqAgeing : IRenderLabel
{
    private DataSet _ds;
    private string _Fld;

    public MyLabelRendererStatReqAgeing(DataSet ds, string strFld)
    {
        _ds = ds;
        _Fld = strFld;
    }

    public string ToString(Hashtable context)
    {
        // The chart supplies the row index under "DATA_ROW". An index past the last row yields an
        // empty string instead of an exception.
        int iRow = (int)context["DATA_ROW"];
        if (iRow < _ds.Tables[0].Rows.Count)
        {
            string sVal = _ds.Tables[0].Rows[iRow][_Fld].ToString();
            return sVal;
        }
        else
        {
            return "";
        }
    }
}
