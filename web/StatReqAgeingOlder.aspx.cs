/*
 * Lists requests that have been open more than 50 days in a Telerik grid, filtered by request
 * class, site, company, department and analyst group, and declares two Infragistics chart label
 * renderers alongside. On first load the page takes the user from session, checks their stats
 * access, and fills the class drop-down and hidden filter boxes from the query string; it builds
 * the grid then only if a class was given, and rebuilds it on every postback. GetData puts a
 * parameterised SQL result into the dsData field, which UpdateList binds after SetDG recreates the
 * columns, so GetData must run first. Each cell comes from the nested GridCell template, and a
 * javascript postback with argument PDF redirects to the PDF report page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.UltraChart.Resources;
using Telerik.Web.UI;

/// <summary>
/// Remark: To display the tooltips for the pie chart by using the chart renderer
/// </summary>
public class MyLabelRendererReportPDF : IRenderLabel
{
    /// <summary>
    /// Table whose rows match the chart's data rows by index; column 0 gives the label text and
    /// column 1 the value shown in brackets.
    /// </summary>
    private DataTable _dt;

    public MyLabelRendererReportPDF(DataTable dt)
    {
        _dt = dt;
    }

    /// <summary>
    /// Called by the chart for each label; context["DATA_ROW"] is the index of the row being drawn,
    /// so a row holding "Open" and 12 yields "Open (12)".
    /// </summary>
    public string ToString(System.Collections.Hashtable context)
    {
        // Use the Hashtable to look up the data row being rendered
        int i = (int)context["DATA_ROW"];
        // An index at or past the row count yields an empty tooltip rather than an exception.
        if (i < _dt.Rows.Count)
        {
            string tip = _dt.Rows[i][0].ToString() + " (" + _dt.Rows[i][1].ToString() + ")";
            return tip;

        }
        else
            return "";

    }
}
public partial class StatReqAgeingOlder50 : System.Web.UI.Page
{
    /// <summary>
    /// Filled by GetData and read by UpdateList; it is not kept between requests, so each request
    /// that shows the grid must query again.
    /// </summary>
    private DataSet dsData;

    private void Page_Init()
    {
    }
    /// <summary>
    /// First load sets up the filters and reads data only when a request class came in the query
    /// string; a postback skips InitCtrl because the filter values come back through view state and
    /// the posted controls, but it still re-queries and rebinds.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!this.IsPostBack)
        {
            string strTmp = LayUtil.GetQueryString(Request, "exp");
            //if pdf then get user from the session too (the PDF converter sends its cookie)
            if (strTmp == "pdf")
            {
                this.ViewState["User"] = Session["User"].ToString();
            }
            else
            {
                this.ViewState["User"] = Session["User"].ToString();
            }
            InitCtrl();
            // ViewState["reqclass"] is set by InitCtrl from the query string, and InitCtrl ends
            // the response before this point for users without access, so it is always set here.
            if (this.ViewState["reqclass"].ToString().ToString() != "")
            {
                MyInit();
            }
        }
        else
        {
            // The grid columns are created in code, so they must be rebuilt and rebound on each
            // postback for the grid to render.
            MyInit();
        }

        //Export current PDF if from javascript post back
        ExportCurrentPDF();
    }
    /******************************************************************
   EVENT: ExportCurrentPDF
   PURPOSE:  server side button click event call export current pdf
   INPUT: 
******************************************************************/
    private void ExportCurrentPDF()
    {
        // postEventSourceID and postEventArgumentID are the Page constants for the posted event
        // target and argument fields, so this reacts only to a client-side postback whose target
        // is "Javascript".
        string sourceid = LayUtil.GetQueryString(Request, postEventSourceID);
        if (sourceid == "Javascript")
        {
            string method = LayUtil.GetQueryString(Request, postEventArgumentID);
            switch (method)
            {
                case "PDF":
                    // Passes the page name, the selected class and a file name built from the
                    // application's request term plus "AgeingOlder50", so the PDF page can
                    // reproduce this report for the same class.
                    Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatReqAgeingOlder50")
                        + "&reqclass=" + Server.UrlEncode(ddReqClass.SelectedValue) + "&name=" + Application["apprequestterm"] + "AgeingOlder50");


                    break;
                default:
                    break;
            }
        }
    }
    /******************************************************************
    SUB-ROUTINE: InitCtrl
    PURPOSE:     initial control listbox
    INPUT:		     
    OUTPUT:
    ******************************************************************/
    private void InitCtrl()
    {
        // User row with stats access fields; a missing user, empty result or sys_statsaccess of
        // "1" ends the response with nothing further rendered.
        DataSet ds = UserDA.GetUserInfo(this.ViewState["User"].ToString());
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
        {
            Response.End();
        }
        else
        {
            // Kept in view state so GetData can read the access levels on postbacks, when InitCtrl
            // does not run.
            this.ViewState["sys_statsaccess"] = ds.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            this.ViewState["sys_statsaccesssite"] = ds.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            this.ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
            // An empty string when the query string has no reqclass, which Page_Load uses to skip
            // loading data on first view.
            this.ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
            // "all" is the value GetData treats as no class filter, so this item must stay first
            // and keep that value.
            DropDownItem ddi = new DropDownItem("All", "all");
            ddReqClass.Items.Add(ddi);
            DataSet resultDs = LibReqClassBR.GetReqClassList();
            if (resultDs != null && resultDs.Tables.Count > 0 && resultDs.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow reportRow in resultDs.Tables[0].Rows)
                {
                    ddi = new DropDownItem(reportRow["sys_requestclass_desc"].ToString(), reportRow["sys_requestclass_id"].ToString());
                    ddReqClass.Items.Add(ddi);
                }
            }
            // set the selected item from the querystring values 
            string _rcid = this.ViewState["reqclass"].ToString();
            // A class id from the query string is selected if present; otherwise the "All" item at
            // index 0 is chosen.
            if (_rcid != "")
                ddReqClass.SelectedValue = _rcid;
            else
                ddReqClass.SelectedItemIndex = 0;

            lbTTL.Text = Application["apprequestterm"] + " Ageing Detail";
            lbReqClass.Text = Application["apprequestterm"] + " Class";
            lbAnalGrp.Text = Application["appuserterm"] + " Group";
            //20179-CS
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                // Company filter is only offered when the appcompanylevel setting is "true";
                // otherwise its label, box and placeholder are hidden, though a company from the
                // query string still filters the data.
                lbComp.Text = Application["appcompanyterm"].ToString();
            }
            else
            {
                lbComp.Visible = false;
                tbComp.Visible = false;
                phComp.Visible = false;
            }
            lbDept.Text = Application["appeclientterm"].ToString();
            lbSite.Text = Application["appsiteterm"].ToString();
            // Each query string filter is copied to a visible box and to a hidden field; GetData
            // reads only the hidden fields.
            string strGroup = LayUtil.GetQueryString(Request, "group");
            if (strGroup != "")
            {
                tbGrp.Text = strGroup;
                sys_assignedtoanalgroupH.Text = strGroup;
            }
            //20179-CS
            string strCompany = LayUtil.GetQueryString(Request, "company");
            if (strCompany != "")
            {
                tbComp.Text = strCompany;
                sys_company_idH.Text = strCompany;
            }
            string strDept = LayUtil.GetQueryString(Request, "dept");
            if (strDept != "")
            {
                tbDept.Text = strDept;
                sys_eclient_idH.Text = strDept;
            }
            string strSite = LayUtil.GetQueryString(Request, "site");
            if (strSite != "")
            {
                tbSite.Text = strSite;
                sys_siteidH.Text = strSite;
            }
            LayUtil.SetFont(form1, Application);
        }
    }
    /******************************************************************
    SUB-ROUTINE: MyInit
    PURPOSE:     normal request
    INPUT:		 request analysis form
    OUTPUT:
    ******************************************************************/
    private void MyInit()
    {
        GetData();
        UpdateList();
    }
    /******************************************************************
    SUB-ROUTINE: GetData
    PURPOSE:     gets the Data for the report
    INPUT:		 
    OUTPUT:
    NOTES:     
      202175-IWL
    *******************************************************************/
    private void GetData()
    {
        // All user-supplied values go in as SQL parameters; only fixed clause text is concatenated
        // into the command.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        StringBuilder condition = new StringBuilder();
        //If admin
        if (this.ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                condition.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }

        }
        else
        {
            condition.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmd.Parameters.AddWithValue("@sys_username", this.ViewState["User"].ToString());
            if (sys_siteidH.Text != "")
            {
                condition.Append(" AND request.sys_siteid = @sys_siteid");
                cmd.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        if (sys_eclient_idH.Text != "")
        {
            condition.Append(" AND sys_eclient_id = @sys_eclient_id");
            cmd.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
        }
        if (sys_assignedtoanalgroupH.Text != "")
        {
            condition.Append(" AND sys_assignedtoanalgroup = @sys_assignedtoanalgroup");
            cmd.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
        }
        //20179-CS
        if (sys_company_idH.Text != "")
        {
            // Matches site ids that start with the company id and a slash, e.g. company "C1"
            // becomes "C1/%" and matches "C1/North".
            condition.Append(" AND request.sys_siteid like @sys_company_id");
            cmd.Parameters.AddWithValue("@sys_company_id", sys_company_idH.Text + "/%");

        }

        // Leaves out requests whose status has sys_suspend equal to 2.
        string statusStr = " (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        StringBuilder strCMD = new StringBuilder();

        // reqage is days from the request date to now, and only requests older than 50 days pass,
        // e.g. a request logged 51 days ago has reqage 51 and is listed while one logged 50 days
        // ago is not; the trailing AND is completed by statusStr.
        strCMD.Append("SELECT DATEDIFF(day, sys_requestdate, GETDATE()) AS reqage, * FROM [request] LEFT JOIN [euser] ON [request].sys_eusername=[euser].sys_eusername WHERE DATEDIFF(day, sys_requestdate, GETDATE())>50 AND ");
        strCMD.Append(statusStr);
        strCMD.Append(condition.ToString());

        if (ddReqClass.SelectedValue != "all")
        {
            strCMD.Append(" AND sys_requestclass_id=@sys_requestclass_id ");
            cmd.Parameters.AddWithValue("@sys_requestclass_id", ddReqClass.SelectedValue);
        }

        // Stats access "2" limits rows to those whose sys_username is the current user.
        if (this.ViewState["sys_statsaccess"].ToString() == "2")
        {
            strCMD.Append(" AND sys_username = @strUser ");
            cmd.Parameters.AddWithValue("@strUser", this.ViewState["User"].ToString());
        }
        // This site test uses @sys_siteid2 so it can sit in the same command as @sys_siteid from
        // the condition built above without a duplicate parameter name.
        if (this.ViewState["sys_statsaccesssite"].ToString() == "1")
        {
            strCMD.Append(" AND sys_username IN (SELECT sys_username FROM analsite WHERE [analsite].sys_username = @sys_username2) ");
            cmd.Parameters.AddWithValue("@sys_username2", this.ViewState["User"].ToString());

            if (sys_siteidH.Text != "")
            {
                strCMD.Append(" AND [request].sys_siteid = @sys_siteid2 ");
                cmd.Parameters.AddWithValue("@sys_siteid2", sys_siteidH.Text);
            }
        }
        else
        {
            if (sys_siteidH.Text != "")
            {
                strCMD.Append(" AND [request].sys_siteid = @sys_siteid2 ");
                cmd.Parameters.AddWithValue("@sys_siteid2", sys_siteidH.Text);
            }
        }

        // Oldest requests come first.
        strCMD.Append(" ORDER BY DATEDIFF(day, sys_requestdate, GETDATE()) DESC");

        cmd.CommandText = strCMD.ToString();
        // The result set becomes dsData for UpdateList to bind.
        dsData = LayUtilDA.GetDSCMD(cmd);
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
    }
    /******************************************************************
    SUB-ROUTINE: SetDG
    PURPOSE:     Set the DataGrid properties
    INPUT:		 
    OUTPUT:
    ******************************************************************/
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
        //---------------

        dgResult.Columns.Clear();

        // "Link" is not a data column; GridCell turns it into an icon linking to the request.
        AddColumn("Link", "Link", "30px", HorizontalAlign.Center, false, dgResult);
        AddColumn("reqage", "Number of days open", "40px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_requestdate", "Log Date", "80px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_requestpriority", "Call " + Application["apppriorityterm"], "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_assignedto", "Current Officer", "50px", HorizontalAlign.Center, false, dgResult);
        // Only the request number column counts rows, so the footer shows the number of requests
        // listed.
        AddColumn("sys_request_id", Application["apprequestterm"] + " No", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("usr_Service", "Service Type", "80px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_eusername", Application["appenduserterm"].ToString(), "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_problemdesc", "Problem Description", "200px", HorizontalAlign.Left, false, dgResult);
        AddColumn("sys_solutiondesc", "Solution Description", "150px", HorizontalAlign.Left, false, dgResult);

        dgResult.ID = "dgResult";

        return dgResult;
    }
    /******************************************************************
    SUB-ROUTINE: UpdateList
    PURPOSE:     Set the DataGrid
    INPUT:		 
    OUTPUT:
    ******************************************************************/
    private void UpdateList()
    {
        // Columns must exist before DataBind, since each cell's template creates the control that
        // reads its field during binding.
        SetDG();
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }
    /******************************************************************
    SUB-ROUTINE: AddColumn
    PURPOSE:     Adds columns to the DG
    INPUT:		 
    OUTPUT:
    ******************************************************************/

    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bCount, RadGrid dgResult)
    {
        GridTemplateColumn col = new GridTemplateColumn();

        col.UniqueName = strField;
        col.DataField = strField;
        col.HeaderText = strHeading;
        col.AllowFiltering = false;
        col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bCount)
        {
            col.ItemStyle.HorizontalAlign = align;
            col.FooterStyle.HorizontalAlign = align;
            col.GroupByExpression = "sys_request_id [" + col.HeaderText + "] , count(sys_request_id) GroupCnt [Count] Group By sys_request_id";
            col.Aggregate = GridAggregateFunction.Count;
        }
        else
        {
            col.ItemStyle.HorizontalAlign = align;
        }
        col.Groupable = false;
        // Each column gets its own template instance holding the field name, which decides whether
        // a link or a label is created.
        col.ItemTemplate = new GridCell(this, strField);
        col.HeaderStyle.Width = new Unit(strWidth);

        dgResult.Columns.Add(col);		//add col to the data grid
    }
    //======================================================
    #region Events

    /******************************************************************
    EVENT: imgRun_Click
    PURPOSE:  server side button click event
    INPUT: 
    OUTPUT:
    ******************************************************************/
    protected void imgRun_Click(Object sender, System.Web.UI.ImageClickEventArgs e)
    {
    }

    /******************************************************************
    EVENT: ddGrpBy_ValueChanged
    PURPOSE:  tabs selection
    INPUT: 
    OUTPUT:
    ******************************************************************/
    protected void ddGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }

    #endregion

    /// <summary>
    /// Template for the grid cells: a link to the request for the link column, a label otherwise
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatReqAgeingOlder50 ParentPage;
        private string strField;

        public GridCell(StatReqAgeingOlder50 pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            // The link column gets an icon hyperlink; every other field gets a label whose id is
            // "lb" plus the field name.
            if (strField == "Link")
            {
                HyperLink hlLink = new HyperLink();
                hlLink.ID = "hlLink";
                hlLink.DataBinding += new EventHandler(ctrl_DataBinding);
                container.Controls.Add(hlLink);
                hlLink.ImageUrl = "Application_Images/16x16/view_request.png";
            }
            else
            {
                Label lb = new Label();
                lb.ID = "lb" + strField;
                lb.DataBinding += new EventHandler(lb_DataBinding);
                container.Controls.Add(lb);
            }
        }

        /// <summary>
        /// Runs per row during DataBind; it also stores in Session["ReqList"] the address of this
        /// list with the current class, and the link goes to ReqInfo.aspx for that row's request
        /// id.
        /// </summary>
        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink hlLink = (HyperLink)sender;
            GridDataItem item = (GridDataItem)hlLink.NamingContainer;
            ParentPage.Session["ReqList"] = "StatReqAgeingOlder50.aspx?reqclass=" + ParentPage.ddReqClass.SelectedValue;
            hlLink.NavigateUrl = "ReqInfo.aspx?sys_request_id=" + ((DataRowView)item.DataItem)["sys_request_id"].ToString();
        }

        /// <summary>
        /// Writes the row's value for this column's field as text; the row must contain that field
        /// name or the lookup fails.
        /// </summary>
        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem item = (GridDataItem)lb.NamingContainer;
            lb.Text = ((DataRowView)item.DataItem)[strField].ToString();
        }
    }
}
/// <summary>
/// Remark: To display the tooltips for the pie chart by using the chart renderer
/// </summary>
public class MyLabelRendererStatReqAgeingOlder50 : IRenderLabel
{
    private DataTable _dt;
    private string _Fld;
    private string _Val;

    public MyLabelRendererStatReqAgeingOlder50(DataTable dt, string strFld, string strVal)
    {
        _dt = dt;
        _Fld = strFld;
        _Val = strVal;
    }

    /// <summary>
    /// Builds "label (value)" from the named columns of the row at context["DATA_ROW"]; e.g. with
    /// fields "site" and "cnt" and a row "North", 7 it returns "North (7)".
    /// </summary>
    public string ToString(System.Collections.Hashtable context)
    {
        // Use the Hashtable to look up the data row being rendered
        int i = (int)context["DATA_ROW"];
        // Indexes past the last row give an empty string.
        if (i < _dt.Rows.Count)
        {
            string tip = _dt.Rows[i][_Fld].ToString() + " (" + _dt.Rows[i][_Val].ToString() + ")";
            return tip;

        }
        else
            return "";

    }
}
