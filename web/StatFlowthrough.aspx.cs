/*
 * Builds a request flowthrough report for a chosen date range, split by no grouping, user, group,
 * site or company. Each row holds counts of requests brought forward, opened, closed, closed after
 * their resolve time, and a carried-forward figure. On first load Page_Load checks stats access,
 * fills the analysis dropdown, saves the access flags in ViewState and reads defaults from the
 * query string. On every postback MyInit runs GetData, which queries the counts into dtData and
 * can append a row for requests with no grouping key. UpdateList then rebuilds the RadGrid columns
 * through SetDG and AddColumn, and GridCell renders each cell as a Label bound to one field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Xml;
using Infragistics.Web.UI.ListControls;

public partial class StatFlowthrough : System.Web.UI.Page
{
    /// <summary>
    /// Result table for the current request; GetData fills it and UpdateList binds it, so it must
    /// be filled before binding.
    /// </summary>
    private DataTable dtData;
    private List<SusPeriod> listSus;
    private XmlDocument xmlHours;
    private Hashtable htOpenHr;
    private Hashtable htCloseHr;
    
    private void Page_Init()
    {

    }
    
    /// <summary>
    /// The first request does the access check and control setup only; the grid is built solely on
    /// postbacks through MyInit.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Login check runs before anything reads Session["User"] below.
        LayUtil.CheckLoginUser(this.Session, this.Response);
        if (!this.IsPostBack)
        {
            DataSet dsSecCheck = UserDA.GetUserInfo(Session["User"].ToString());
            // Ends the response with no further output when the user record is missing or
            // sys_statsaccess is "1".
            if (dsSecCheck == null || dsSecCheck.Tables.Count <= 0 || dsSecCheck.Tables[0].Rows.Count <= 0 || dsSecCheck.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }
            else
            {
                LibReqTypeDA.GetIncidentType();


                // Dropdown ddAnalysis
                DropDownItem All1 = new DropDownItem("All", "");
                ddAnalysis.Items.Add(All1);

                DropDownItem u1 = new DropDownItem(Application["appuserterm"].ToString(), "user");
                ddAnalysis.Items.Add(u1);

                DropDownItem g1 = new DropDownItem(Application["appuserterm"] + " Group", "group");
                ddAnalysis.Items.Add(g1);

                DropDownItem p1 = new DropDownItem(Application["appsiteterm"].ToString(), "site");
                ddAnalysis.Items.Add(p1);

                // Company grouping is offered only when the setting is exactly the string "true".
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    DropDownItem c1 = new DropDownItem(Application["appcompanyterm"].ToString(), "company");
                    ddAnalysis.Items.Add(c1);
                }
                ddAnalysis.SelectedItemIndex = 0;




                // Kept in ViewState because postbacks skip the user lookup, yet GetData still
                // needs sys_statsaccesssite to restrict rows by site.
                ViewState["sys_statsaccess"] = dsSecCheck.Tables[0].Rows[0]["sys_statsaccess"].ToString();
                ViewState["sys_statsaccesssite"] = dsSecCheck.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
                ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);
                InitCtrl();
            }
        }
        else
        {
            MyInit();
        }
    }
    
    /// <summary>
    /// Sets the title and fills date and analysis controls from the query string, falling back to
    /// defaults.
    /// </summary>
    private void InitCtrl()
    {

        lbTTL.Text = Application["apprequestterm"] + " Flowthrough Statistics";

        string strFrom = LayUtil.GetQueryString(Request, "from");
        // Default start is two months back plus one day: if today is the 15th, the range starts on
        // the 16th two months earlier.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1.0);

        if (strFrom != "")
        {
            // An unparseable "from" value is ignored and the default start stays in place.
            try
            {
                dpFrom.Value = DateTime.Parse(strFrom);
            }
            catch
            {
            }
        }
        
        string strTo = LayUtil.GetQueryString(Request, "to");
        // Default end includes the current time, but GetData widens it to the end of that day.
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

        string strAnalysis = LayUtil.GetQueryString(Request, "analysis");
        // A missing "analysis" parameter yields "", the value of the All item.
        ddAnalysis.SelectedValue = strAnalysis;
        LayUtil.SetFont(this.form1, Application);

    }
       
    /// <summary>
    /// GetData must run before UpdateList, because UpdateList binds the dtData that GetData fills.
    /// </summary>
    private void MyInit()
    {
        GetData();
        UpdateList();
    }

    /// <summary>
    /// Builds one SELECT per analysis value, each returning PK plus four request counts from scalar
    /// subqueries, and loads the result into dtData. It then adds a computed cfwd column. For
    /// grouped views a second query adds a caption row for requests with an empty or null grouping
    /// key.
    /// </summary>
    private void GetData()
    {
        SqlCommand currentCMD = new SqlCommand();
        currentCMD.CommandType = CommandType.Text;


        StringBuilder sbSQL = new StringBuilder();
        // A selected value matching no branch leaves sbSQL empty, so the command text is empty.
        if (ddAnalysis.SelectedValue == "")
        {
            // (All)
            sbSQL.Append("SELECT top 1 '(All)' AS PK, ");
            // Brought forward means created before the start and, at the start, either closed
            // later or still open.
            sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) ) AS bfwd, ");
            // BETWEEN is inclusive at both ends, so requests created exactly at either bound
            // count.
            sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo ) AS opened, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo ) AS closed, ");
            // Missed counts requests closed in range after sys_resolve; where sys_resolve is NULL
            // the comparison is unknown, so those requests are not counted.
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve ) AS missed ");
            sbSQL.Append("FROM [user] ");
            // With the site flag set, rows are limited to users who share an analsite site with
            // the current user; in this All branch that only decides whether a row is returned.
            if (this.ViewState["sys_statsaccesssite"].ToString() == "1")
            {
                sbSQL.Append(" WHERE [user].sys_username IN (SELECT sys_username FROM analsite WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username =@sys_username))");
                currentCMD.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            }
        }
        else if (ddAnalysis.SelectedValue == "user")
        {
            // One row per user, each count correlated on request.sys_assignedto equal to that
            // username.
            sbSQL.Append("SELECT sys_username AS PK, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND request.sys_assignedto = [user].sys_username ) AS bfwd, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND request.sys_assignedto = [user].sys_username ) AS opened, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_assignedto = [user].sys_username ) AS closed, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND request.sys_assignedto = [user].sys_username ) AS missed ");
            sbSQL.Append("FROM [user] ");
            if (this.ViewState["sys_statsaccesssite"].ToString() == "1")
            {
                sbSQL.Append(" WHERE [user].sys_username IN (SELECT sys_username FROM analsite WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username =@sys_username))");
                currentCMD.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            }

        }
        else if (ddAnalysis.SelectedValue == "group")
        {
            // One row per group, correlated on sys_assignedtoanalgroup; this branch adds no
            // analsite filter.
            sbSQL.Append("SELECT sys_analgroup AS PK, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND request.sys_assignedtoanalgroup = [analgroup].sys_analgroup ) AS bfwd, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND request.sys_assignedtoanalgroup = [analgroup].sys_analgroup ) AS opened, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_assignedtoanalgroup = [analgroup].sys_analgroup ) AS closed, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND request.sys_assignedtoanalgroup = [analgroup].sys_analgroup ) AS missed ");
            sbSQL.Append("FROM [analgroup] ");
        }
        else if (ddAnalysis.SelectedValue == "site")
        {
            sbSQL.Append("SELECT sys_siteid AS PK, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND request.sys_siteid = [site].sys_siteid ) AS bfwd, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND request.sys_siteid = [site].sys_siteid ) AS opened, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_siteid = [site].sys_siteid ) AS closed, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND request.sys_siteid = [site].sys_siteid ) AS missed ");
            sbSQL.Append("FROM [site] ");
            if (this.ViewState["sys_statsaccesssite"].ToString() == "1")
            {
                // Lists only sites linked to the current user in analsite.
                sbSQL.Append(" WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username =@sys_username)");
                currentCMD.Parameters.AddWithValue("@sys_username", Session["User"].ToString());
            }
        }
        else if (ddAnalysis.SelectedValue == "company")
        {
            sbSQL.Append("SELECT sys_company_id AS PK, ");
            // Matches requests by site prefix: company id C1 matches site C1/North but not a site
            // equal to C1.
            sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND request.sys_siteid LIKE ([company].sys_company_id + '/%') ) AS bfwd, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND request.sys_siteid LIKE ([company].sys_company_id + '/%') ) AS opened, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND request.sys_siteid LIKE ([company].sys_company_id + '/%') ) AS closed, ");
            sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND request.sys_siteid LIKE ([company].sys_company_id + '/%')) AS missed ");
            sbSQL.Append("FROM [company] ");
        }

        // Turns the picked dates into day bounds by formatting each with the short date pattern
        // and parsing it back with a time appended, so the whole To day falls inside the range.
        // For example, a To value of 14:30 on a day still counts requests closed at 23:00 that
        // day.
        DateTime dtFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        DateTime dtTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");

        // Named parameters can follow @sys_username in any order, since SQL Server binds them by
        // name.
        currentCMD.Parameters.AddWithValue("@DateFrom", dtFrom);
        currentCMD.Parameters.AddWithValue("@DateTo", dtTo);

        currentCMD.CommandText = sbSQL.ToString();
        DataSet ds = LayUtilDA.GetDSCMD(currentCMD);

        // Uses the first table directly; the rest of the method assumes the query returned a
        // DataSet.
        dtData = ds.Tables[0];

        // cfwd is computed here in code rather than in SQL, so it is added as an editable Int32
        // column.
        DataColumn colCfwd = new DataColumn();
        colCfwd.DataType = System.Type.GetType("System.Int32");
        colCfwd.ColumnName = "cfwd";
        colCfwd.AutoIncrement = false;
        colCfwd.Caption = "cfwd";
        colCfwd.ReadOnly = false;
        colCfwd.Unique = false;
        dtData.Columns.Add(colCfwd);

        foreach (DataRow dr in dtData.Rows)
        {
            // Carried forward = brought forward + opened − closed; for example 5 + 3 − 4 = 4.
            // COUNT never returns NULL, so the parses receive digits.
            dr["cfwd"] = int.Parse(dr["bfwd"].ToString()) + int.Parse(dr["opened"].ToString()) - int.Parse(dr["closed"].ToString());
        }

        // Only grouped views get the extra row; for All, every request is already in the single
        // total row.
        if (ddAnalysis.SelectedValue != "")
        {
            // A fresh command starts with no parameters, so @DateFrom and @DateTo are each added
            // once, and @sys_username is absent because no site filter is used here.
            currentCMD = new SqlCommand();
            sbSQL = new StringBuilder();

            string strCaption = "";
            if (ddAnalysis.SelectedValue == "user")
            {
                sbSQL.Append("SELECT sys_username AS PK, ");
                // These subqueries ignore the outer [user] row, so every row has identical values
                // and only the first is read below; an empty base table means no caption row is
                // added.
                sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND (request.sys_assignedto IS NULL OR request.sys_assignedto='') ) AS bfwd, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND (request.sys_assignedto IS NULL OR request.sys_assignedto='') ) AS opened, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (request.sys_assignedto IS NULL OR request.sys_assignedto='') ) AS closed, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND (request.sys_assignedto IS NULL OR request.sys_assignedto='') ) AS missed ");
                sbSQL.Append("FROM [user] ");
                strCaption = "(No " + Application["appuserterm"] + ")";
            }
            else if (ddAnalysis.SelectedValue == "group")
            {
                sbSQL.Append("SELECT sys_analgroup AS PK, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND (request.sys_assignedtoanalgroup='' OR request.sys_assignedtoanalgroup IS NULL) ) AS bfwd, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND (request.sys_assignedtoanalgroup='' OR request.sys_assignedtoanalgroup IS NULL) ) AS opened, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (request.sys_assignedtoanalgroup='' OR request.sys_assignedtoanalgroup IS NULL) ) AS closed, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND (request.sys_assignedtoanalgroup='' OR request.sys_assignedtoanalgroup IS NULL) ) AS missed ");
                sbSQL.Append("FROM [analgroup] ");
                strCaption = "(No Group)";
            }
            else if (ddAnalysis.SelectedValue == "site")
            {
                sbSQL.Append("SELECT sys_siteid AS PK, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND (request.sys_siteid='' OR request.sys_siteid IS NULL) ) AS bfwd, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND (request.sys_siteid='' OR request.sys_siteid IS NULL) ) AS opened, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (request.sys_siteid='' OR request.sys_siteid IS NULL) ) AS closed, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND (request.sys_siteid='' OR request.sys_siteid IS NULL) ) AS missed ");
                sbSQL.Append("FROM [site] ");
                strCaption = "(No " + Application["appsiteterm"] + ")";
            }
            else if (ddAnalysis.SelectedValue == "company")
            {
                sbSQL.Append("SELECT sys_company_id AS PK, ");
                // Company uses the empty or null site test, because this view reaches a company
                // only through the site id prefix.
                sbSQL.Append("(SELECT count(sys_request_id) AS CountBfwd FROM [request] WHERE sys_requestdate < @DateFrom AND (sys_requestclosedate > @DateFrom OR sys_requestclosedate is null) AND (request.sys_siteid='' OR request.sys_siteid IS NULL) ) AS bfwd, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountOpened FROM [request] WHERE sys_requestdate BETWEEN @DateFrom AND @DateTo AND (request.sys_siteid='' OR request.sys_siteid IS NULL) ) AS opened, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosed FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND (request.sys_siteid='' OR request.sys_siteid IS NULL) ) AS closed, ");
                sbSQL.Append("(SELECT count(sys_request_id) AS CountClosedOutside FROM [request] WHERE sys_requestclosedate BETWEEN @DateFrom AND @DateTo AND sys_requestclosedate > sys_resolve AND (request.sys_siteid='' OR request.sys_siteid IS NULL)) AS missed ");
                sbSQL.Append("FROM [company] ");
                strCaption = "(No " + Application["appcompanyterm"] + ")";
            }
            currentCMD.Parameters.AddWithValue("@DateFrom", dtFrom);
            currentCMD.Parameters.AddWithValue("@DateTo", dtTo);
            currentCMD.CommandText = sbSQL.ToString();
            DataSet dsNoGrp = LayUtilDA.GetDSCMD(currentCMD);
            // A caption row is appended only when the query returned a row.
            if (dsNoGrp != null && dsNoGrp.Tables.Count> 0 && dsNoGrp.Tables[0].Rows.Count > 0)
            {
                DataRow drNoGrp = dsNoGrp.Tables[0].Rows[0];
                // NewRow already carries the cfwd column added above, so all six fields can be
                // set.
                DataRow dr = dtData.NewRow();
                dr["PK"] = strCaption;
                dr["bfwd"] = drNoGrp["bfwd"];
                dr["opened"] = drNoGrp["opened"];
                dr["closed"] = drNoGrp["closed"];
                dr["missed"] = drNoGrp["missed"];
                // Same cfwd formula as the main rows, applied to the unassigned counts.
                dr["cfwd"] = int.Parse(drNoGrp["bfwd"].ToString()) + int.Parse(drNoGrp["opened"].ToString()) - int.Parse(drNoGrp["closed"].ToString());
                dtData.Rows.Add(dr);
            }
        }


    }
    
    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {

    }

    private void dg_InitializeRow(Object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {

    }

    /// <summary>
    /// Reconfigures dgResult on each bind and rebuilds its six columns; the earlier columns are
    /// cleared first so they do not pile up across postbacks.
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
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;

        dgResult.Font.Name = Application["appfont"].ToString();
        // Font size comes from a pixel-count setting with "px" appended before the FontUnit is
        // parsed.
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString()+"px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        dgResult.Columns.Clear();

        

        string strHeading = "";
        // For All ("") no branch matches, so the first column heading is empty.
        if (ddAnalysis.SelectedValue == "user")
        {
            strHeading = Application["appuserterm"].ToString();
        }
        else if (ddAnalysis.SelectedValue == "group")
        {
            strHeading = Application["appuserterm"] + " Group";
        }
        else if (ddAnalysis.SelectedValue == "site")
        {
            strHeading = Application["appsiteterm"].ToString();
        }
        else if (ddAnalysis.SelectedValue == "company")
        {
            strHeading = Application["appcompanyterm"].ToString();
        }

        // Only the PK column is unsummed; the five count columns get a Sum aggregate shown in the
        // footer.
        AddColumn("PK", strHeading, "50px", HorizontalAlign.Left, false, dgResult);
        AddColumn("bfwd", Application["apprequestterm"] + "s B/Fwd", "70px", HorizontalAlign.Center, true, dgResult);
        AddColumn("opened", Application["apprequestterm"] + "s Opened In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("closed", Application["apprequestterm"] + "s Closed In Range", "50px", HorizontalAlign.Center, true, dgResult);
        AddColumn("missed", Application["apprequestterm"] + "s Closed (Missed Target)", "50px", HorizontalAlign.Center, true, dgResult);
        // Right alignment is passed, but because bSum is true AddColumn centres this column
        // instead.
        AddColumn("cfwd", Application["apprequestterm"] + "s C/Fwd", "70px", HorizontalAlign.Right, true, dgResult);

        dgResult.ID = "dgResult";

        // Returns the same grid instance it configured; UpdateList ignores the return value.
        return dgResult;
    }

    
    /// <summary>
    /// Rebuilds the columns, then binds dtData, which GetData must already have filled.
    /// </summary>
    private void UpdateList()
    {
        SetDG();

        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Adds a template column whose cells come from GridCell. When bSum is true, item and footer
    /// alignment are forced to centre whatever align says, and a Sum aggregate plus a group-by
    /// expression are set. For field "bfwd" with heading H, the expression is "bfwd [H] , Sum(bfwd)
    /// GroupTotal [Total] Group By bfwd".
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult)
    {
        Telerik.Web.UI.GridTemplateColumn col = new Telerik.Web.UI.GridTemplateColumn();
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
            col.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
        }
        else
        {
            col.ItemStyle.HorizontalAlign = align;
        }
        // Columns cannot be grouped on even though drag-to-group is enabled on the grid.
        col.Groupable = false;
        // Each column gets its own GridCell, carrying the field name that cell reads during
        // binding.
        col.ItemTemplate = new GridCell(this, strField);
        col.HeaderStyle.Width = new Unit(strWidth);
        dgResult.Columns.Add(col);
    }

    /// <summary>
    /// Template that puts a Label in each cell and fills it at data-binding time from the bound
    /// row's field.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatFlowthrough ParentPage;
        private string strField;

        public GridCell(StatFlowthrough pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        void ITemplate.InstantiateIn(Control container)
        {

            Label lb = new Label();
            // The ID is derived from the field, so it is unique within each grid item.
            lb.ID = "lb" + this.strField;
            lb.DataBinding += new EventHandler(this.lb_DataBinding);
            container.Controls.Add(lb);
        }

        /// <summary>
        /// Same lookup as lb_DataBinding, but for a HyperLink whose naming container is a
        /// GridDataItem.
        /// </summary>
        private void ctrl_DataBinding(Object sender, EventArgs e)
        {
            HyperLink ctrl = ((HyperLink)(sender));
            Telerik.Web.UI.GridDataItem container;
            container = ((Telerik.Web.UI.GridDataItem)(ctrl.NamingContainer));

            ctrl.Text = ((DataRowView)container.DataItem)[strField].ToString();

        }

        /// <summary>
        /// A DataTable source binds each item as a DataRowView, so the field is read by column
        /// name; DBNull renders as an empty string.
        /// </summary>
        private void lb_DataBinding(Object sender, EventArgs e)
        {
            Label lb = ((Label)(sender));
            Telerik.Web.UI.GridDataItem container;
            container = ((Telerik.Web.UI.GridDataItem)(lb.NamingContainer));

            lb.Text = ((DataRowView)container.DataItem)[strField].ToString();
            

        }

    }
    
    

    /// <summary>
    /// Runs after Page_Load, which has already rebuilt the report on this postback, so the body
    /// needs no code.
    /// </summary>
    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {
        
    }
    
}
