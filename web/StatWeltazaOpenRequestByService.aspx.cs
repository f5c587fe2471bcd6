/*
 * Shows how many open requests each service has as of a chosen date, as a grid and a chart. On the
 * first request, Page_Load reads the user from the session and ends the response if no user record
 * is found or its sys_statsaccess is "1". Otherwise InitCtrl sets the title, the date picker and
 * the request-class dropdown. On every load, MyInit runs the count query for the picker's date and
 * binds one result table to both the grid and the chart. ExportCurrentPDF runs last and can
 * redirect to the PDF report page.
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

using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.ListControls;

public partial class StatWeltazaOpenRequestByService : System.Web.UI.Page
{
    private void Page_Init()
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            String strExport = LayUtil.GetQueryString(Request, "exp");
            if (strExport == "pdf")
            {
                ViewState["User"] = Session["User"].ToString();
            }
            else
            {
                ViewState["User"] = Session["User"].ToString();
            }
            DataSet ds = UserDA.GetUserInfo(ViewState["User"].ToString());
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                // Response.End stops the request here, so InitCtrl and the later steps never run
                // for an unknown user.
                Response.End();
            }
            else
            {
                // A value of "1" in this column also ends the response before any control is
                // filled.
                if (ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
                {
                    Response.End();
                }
            }

            InitCtrl();
        }
        // This runs on postbacks too, so the grid and chart always follow the current picker date
        // and dropdown choice.
        MyInit();

        ExportCurrentPDF();
    }

    #region Export Processing

    private void ExportCurrentPDF()
    {
        // postEventSourceID is the page's __EVENTTARGET field. Only a postback whose target is the
        // literal "Javascript" and whose argument is "PDF" triggers the redirect.
        if (LayUtil.GetQueryString(Request, postEventSourceID) == "Javascript")
        {
            String strArg = LayUtil.GetQueryString(Request, postEventArgumentID);
            switch (strArg)
            {
                case "PDF":
                    // The report page gets the page name, the current title and the picker date as
                    // a short date string. Response.Redirect ends this response.
                    Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatWeltazaOpenRequestByService") + "&name=" + Server.UrlEncode(this.lbTTL.Text) + "&from=" + ((DateTime)this.dpFrom.Value).ToShortDateString());
                    break;
            }
        }
    }

    #endregion

    private void InitCtrl()
    {
        lbTTL.Text = "Open " + Application["apprequestterm"] + "s by Service ";
        String strFromDate = LayUtil.GetQueryString(Request, "from");
        // Today is the default. An unparsable "from" value is swallowed, so the picker keeps
        // today's date.
        dpFrom.Value = DateTime.Now.Date;
        if (strFromDate != "")
        {
            try
            {
                dpFrom.Value = DateTime.Parse(strFromDate);
            }
            catch (Exception)
            {
            }
        }

        //init ddReqClass
        DropDownItem item = new DropDownItem("All", "");
        // "All" with an empty value sits at index 0, and UpdateList reads index 0 as no class
        // filter.
        ddReqClass.Items.Add(item);
        DataSet ds = LibReqClassBR.GetReqClassList();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(item);
            }
        }
        ddReqClass.SelectedItemIndex = 0;

        LayUtil.SetFont(this.form1, this.Application);
    }

    private void MyInit()
    {
        DateTime dtPoint = (DateTime)this.dpFrom.Value;
        UpdateList(dtPoint);
    }

    private void UpdateList(DateTime dtPoint)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        string strSql = "";
        
        // Index 0 ("All") takes the query without the class condition, so no @sys_requestclass_id
        // parameter is added.
        if (ddReqClass.SelectedItemIndex == 0)
        {
            // Counts requests whose status type is 1 and whose request date is before @AsDate. It
            // skips any request with a suspension row that has a null sys_suspend_begin_user and a
            // period containing @AsDate. The result is one row per usr_Service.
            strSql = "SELECT usr_Service AS Service, COUNT(*) AS Total FROM [request] LEFT JOIN [status] on [request].sys_requeststatus=[status].sys_status_ID WHERE sys_status_type=1 AND sys_requestdate<@AsDate AND (NOT EXISTS (SELECT * FROM suspend WHERE sys_request_id=request.sys_request_id AND sys_suspend_begin_user IS NULL AND (@AsDate BETWEEN sys_suspend_begin AND sys_suspend_end))) GROUP BY usr_Service";
        }
        else
        {
            strSql = "SELECT usr_Service AS Service, COUNT(*) AS Total FROM [request] LEFT JOIN [status] on [request].sys_requeststatus=[status].sys_status_ID WHERE sys_status_type=1 AND sys_requestclass_id=@sys_requestclass_id AND sys_requestdate<@AsDate AND (NOT EXISTS (SELECT * FROM suspend WHERE sys_request_id=request.sys_request_id AND sys_suspend_begin_user IS NULL AND (@AsDate BETWEEN sys_suspend_begin AND sys_suspend_end))) GROUP BY usr_Service";
            cmd.Parameters.AddWithValue("@sys_requestclass_id", ddReqClass.SelectedValue);
        }
        cmd.Parameters.AddWithValue("@AsDate", dtPoint);
        cmd.CommandText = strSql;

        // The columns are cleared and rebuilt on each call, so repeated postbacks don't stack
        // duplicate columns.
        dg.Columns.Clear();
        AddColumn("Service", "Service", "80%", HorizontalAlign.Left, false, dg);
        // bSum is true here, so the Total column gets a Sum aggregate and the footer shows the
        // grand total.
        AddColumn("Total", "Total", "20%", HorizontalAlign.Center, true, dg);
        dg.Visible = true;
        dg.EnableViewState = true;
        dg.AutoGenerateColumns = false;
        dg.AllowSorting = true;
        dg.GridLines = GridLines.None;
        dg.Skin = "Default";
        dg.ShowFooter = true;
        dg.MasterTableView.GroupLoadMode = Telerik.Web.UI.GridGroupLoadMode.Client;
        dg.ClientSettings.AllowDragToGroup = true;
        dg.ClientSettings.AllowColumnsReorder = true;
        dg.ClientSettings.AllowExpandCollapse = true;
        dg.ClientSettings.AllowGroupExpandCollapse = true;
        dg.ClientSettings.Resizing.AllowColumnResize = true;
        dg.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dg.Font.Name = Application["appfont"].ToString();
        dg.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dg.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        dg.ID = "dg";

        // One DataTable feeds both the grid and the chart, so the two always show the same counts.
        DataTable dt = LayUtilDA.GetDTCMD(cmd);

        dg.DataSource = dt;
        dg.DataBind();

        //chart data
        chartReq.DataSource = dt;
        chartReq.DataBind();
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {

    }

    /// <summary>
    /// Adds a template column bound to strField. When bSum is true, align is ignored: the cells are
    /// centred, the column sums, and it gets a group-by expression. For "Total" that expression
    /// reads "Total [Total] , Sum(Total) GroupTotal [Total] Group By Total".
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgActivity)
    {
        GridTemplateColumn col = new GridTemplateColumn();
        col.UniqueName = strField;
        col.DataField = strField;
        col.HeaderText = strHeading;
        col.AllowFiltering = false;
        col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum)
        {
            col.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            col.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , Sum(" + col.DataField + ") GroupTotal [Total] Group By " + col.DataField;
            col.Aggregate = GridAggregateFunction.Sum;
        }
        else
        {
            col.ItemStyle.HorizontalAlign = align;
        }
        col.Groupable = false;
        // Each cell is drawn by a GridCell, which writes the row's strField value as label text.
        col.ItemTemplate = new GridCell(this, strField);
        col.HeaderStyle.Width = new Unit(strWidth);
        dgActivity.Columns.Add(col);
    }

    /// <summary>
    /// An item template that puts one label with ID "lb" plus the field name in each cell. The
    /// label's DataBinding handler fills in the text from the bound row.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatWeltazaOpenRequestByService ParentPage;
        private string strField;

        public GridCell(StatWeltazaOpenRequestByService pPage, string field)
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

        void ctrl_DataBinding(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.HyperLink l = (System.Web.UI.WebControls.HyperLink)sender;
            GridDataItem container = (GridDataItem)l.NamingContainer;
            l.Text = ((System.Data.DataRowView)(container.DataItem))[strField].ToString();
        }

        void lb_DataBinding(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.Label l = (System.Web.UI.WebControls.Label)sender;
            GridDataItem container = (GridDataItem)l.NamingContainer;
            // DataItem is cast to DataRowView, which holds because the grid is bound to a
            // DataTable. A missing field name throws here.
            l.Text = ((System.Data.DataRowView)(container.DataItem))[strField].ToString();
        }

    }

    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {

    }

    
}
