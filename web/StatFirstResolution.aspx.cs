/*
 * Builds a first-contact resolution statistics page: for each user and user group it counts the
 * default-class requests in a date range, the minutes spent on them and how many were never
 * reassigned away from their owner. On the first request, Page_Load checks the user's stats access
 * in UserDA, keeps the access flags in ViewState and fills the filter controls from the query
 * string through InitCtrl. On every request MyInit runs GetData, which fills the shared dsData
 * field, and then UpdateList, which rebuilds the RadGrid columns through SetDG and binds it to
 * dsData. While binding, GridCell templates format each cell, and dgResult_CustomAggregate
 * computes the group and grand footers, the grand footers again from dsData, so GetData must run
 * before the grid is bound. ExportCurrentPDF runs last and redirects to the PDF report page when
 * the client posts back with the "PDF" argument.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Drawing;
using System.Web.Configuration;
using System.Data.SqlClient;
using System.Text;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;

using Telerik.Web.UI;


public partial class StatFirstResolution : System.Web.UI.Page
{
    // 2021-09-01: TTACH2-717
    private class GridCell : ITemplate
    {
        /// <summary>
        /// Owning page, stored by the constructor; none of the shown binding code reads it.
        /// </summary>
        private StatFirstResolution ParentPage;
        /// <summary>
        /// Name of the dataset column this template renders; it also chooses between an image and a
        /// label and picks the formatting.
        /// </summary>
        private string strField;
        public GridCell(StatFirstResolution pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        /// <summary>
        /// Called once per grid row for the column. The control ID is the prefix plus the field,
        /// such as "lbTotalCnt" or "imgPercentageIndicator", so IDs stay unique per column inside a
        /// row's naming container.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // 2022-03-16
            if (strField == "PercentageIndicator") {
                System.Web.UI.WebControls.Image img1 = new System.Web.UI.WebControls.Image();
                img1.ID = "img" + strField;
                img1.DataBinding += new System.EventHandler(this.img_DataBinding);
                container.Controls.Add(img1);
            }
            else
            {
                System.Web.UI.WebControls.Label lb1 = new System.Web.UI.WebControls.Label();
                lb1.ID = "lb" + strField;
                lb1.DataBinding += new System.EventHandler(this.lb_DataBinding);
                container.Controls.Add(lb1);
            }
        }

        /// <summary>
        /// Sets a traffic-light image from the row's Percentage fraction, which GetData computed.
        /// For 0.65 the image is red, and for 0.7 or 0.75 it stays green. A Percentage left as
        /// DBNull becomes an empty string; if LayUtil.IsNumeric rejects it, the image is hidden.
        /// </summary>
        private void img_DataBinding(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.Image img1 = (System.Web.UI.WebControls.Image)sender;
            GridDataItem item = (GridDataItem)img1.NamingContainer;

            string strTotal = ((System.Data.DataRowView)item.DataItem)["Percentage"].ToString();
            if (LayUtil.IsNumeric(strTotal))
            {
                // Green is set first and replaced only below the threshold, so the threshold value
                // itself counts as green.
                img1.ImageUrl = "~/Application_Images/16x16/green_light_16px.png";
                float fPerc = float.Parse(strTotal);
                if (fPerc < 0.7)
                {
                    img1.ImageUrl = "~/Application_Images/16x16/red_light_16px.png";
                }
            }
            else
            {
                img1.Visible = false;
            }
        }

        /// <summary>
        /// Copies the bound field into a HyperLink's text; InstantiateIn creates only Image and
        /// Label controls and never attaches this handler.
        /// </summary>
        private void ctrl_DataBinding(object sender, System.EventArgs e)
        {
            HyperLink hyp1 = (HyperLink)sender;
            GridDataItem item = (GridDataItem)hyp1.NamingContainer;

            hyp1.Text = ((System.Data.DataRowView)item.DataItem)[strField].ToString();
        }

        /// <summary>
        /// Formats the label by field: minute columns go through RequestDA.Mins2Time with "hr", and
        /// Percentage is turned from a fraction into a percent with two decimals. Every other field
        /// is shown as its raw string.
        /// </summary>
        private void lb_DataBinding(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.Label lb1 = (System.Web.UI.WebControls.Label)sender;
            GridDataItem item = (GridDataItem)lb1.NamingContainer;

            if (strField == "TotalMinutes" || strField == "AvgMinutes")
            {
                lb1.Text = RequestDA.Mins2Time(((System.Data.DataRowView)item.DataItem)[strField].ToString(), "hr");
            }
            else if (strField == "Percentage")
            {
                string strPerc = ((System.Data.DataRowView)item.DataItem)["Percentage"].ToString();
                if (LayUtil.IsNumeric(strPerc))
                {
                    // Example: a fraction of 0.6667 becomes 66.67, formatted as "66.67%". A
                    // non-numeric value leaves the label text empty.
                    lb1.Text = string.Format("{0:F2}", (float.Parse(strPerc) * 100d)) + "%";
                }
            }
            else
            {
                lb1.Text = ((System.Data.DataRowView)item.DataItem)[strField].ToString();
            }
        }
    }

    private void Page_Init()
    {

    }

    /// <summary>
    /// The user lookup and the control setup run only on the first request. GetData and the grid
    /// rebuild run on every request, because the grid's columns and templates are created in code
    /// and are not restored from view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string strExp = LayUtil.GetQueryString(Request, "exp");
            if (strExp == "pdf")
            {
                // The user name is copied into ViewState, so postbacks use the stored copy instead
                // of reading the session again.
                ViewState["User"] = Session["User"].ToString();
            } // 2017-07-21: MAIS-2650
            else
            {
                ViewState["User"] = Session["User"].ToString();
            }
            DataSet dsGetUserInfo = UserDA.GetUserInfo(ViewState["User"].ToString());
            // The response stops when no user row is found or sys_statsaccess is "1"; nothing is
            // rendered and MyInit is not reached.
            if (dsGetUserInfo == null || dsGetUserInfo.Tables.Count <= 0 || dsGetUserInfo.Tables[0].Rows.Count <= 0 ||
                dsGetUserInfo.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }
            // These flags are read by GetData on every later postback, so they must be stored
            // before MyInit runs.
            ViewState["sys_statsaccess"] = dsGetUserInfo.Tables[0].Rows[0]["sys_statsaccess"].ToString();
            ViewState["sys_statsaccesssite"] = dsGetUserInfo.Tables[0].Rows[0]["sys_statsaccesssite"].ToString();
            ViewState["statsdurationdisplay"] = SysDA.GetSettingValue("statsdurationdisplay", Application);

            InitCtrl();
        }

        MyInit();
        //Get client side postback
        ExportCurrentPDF();
    }

    /// <summary>
    /// Reads the postback event source and argument through LayUtil.GetQueryString. On a source of
    /// "Javascript" and an argument of "PDF", it redirects to ReportPagePdf.aspx with this page's
    /// name, the current title and the date range. Any other source or argument does nothing.
    /// </summary>
    private void ExportCurrentPDF()
    {
        string strPostID = LayUtil.GetQueryString(Request, postEventSourceID);
        if (strPostID != "Javascript") return;
        string pagePara = LayUtil.GetQueryString(Request, postEventArgumentID);
        switch (pagePara)
        {
            case "PDF":
                // The from and to values sent here are the same query keys that InitCtrl parses,
                // so the page can be reopened with the same range.
                Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatFirstResolution") + "&name=" + Server.UrlEncode(lbTTL.Text) + "&from=" + Server.UrlEncode(((DateTime)dpFrom.Value).ToString()) + "&to=" + Server.UrlEncode(((DateTime)dpTo.Value).ToString()));
                break;
        }
    }

    /// <summary>
    /// Runs only on the first request. It builds the title and labels from Application terms, sets
    /// the date range and copies the filter values from the query string into the text boxes and
    /// the hidden fields that GetData reads.
    /// </summary>
    private void InitCtrl()
    {
        lbTTL.Text = "First " + Application["apprequestterm"] + " Resolution";
        DataSet dsReqClass = LibReqClassDA.GetReqClass("(Default)");
        string strClass;
        if (dsReqClass != null)
        {
            if (dsReqClass.Tables.Count > 0)
            {
                if (dsReqClass.Tables[0].Rows.Count > 0)
                {
                    strClass = dsReqClass.Tables[0].Rows[0]["sys_requestclass_desc"].ToString();
                    // The default class description is put in front, so a class description D and
                    // a request term T give the title "D First T Resolution". If no class row
                    // exists, the title stays "First T Resolution".
                    lbTTL.Text = strClass + " " + lbTTL.Text;
                }
            }
        }

        string strFrom = Server.UrlDecode(LayUtil.GetQueryString(Request, "from"));
        string strTo = Server.UrlDecode(LayUtil.GetQueryString(Request, "to"));
        try
        {
            dpFrom.Value = DateTime.Parse(strFrom);
            dpTo.Value = DateTime.Parse(strTo);
        }
        catch
        {
            // A missing or unparsable from or to value falls back to Monday through Friday of the
            // current week. Example: on a Wednesday (DayOfWeek 3) dtTo is today plus 2 days, the
            // Friday, and dtFrom is that Friday minus 4, the Monday. On a Saturday (6) the offset
            // is -1, so the range is the week just ended.
            DateTime dtNow = DateTime.Now;
            DateTime dtTo = dtNow.AddDays(5 - (int)dtNow.DayOfWeek);
            dpTo.Value = dtTo;
            DateTime dtFrom = dtTo.AddDays(-4);
            dpFrom.Value = dtFrom;
        }
        lbAnalGrp.Text = Application["appuserterm"] + " Group";
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbComp.Text = Application["appcompanyterm"].ToString();
        }
        else
        {
            // When company level is off, the company label, text box and placeholder are all
            // hidden, and the company query value below still fills the hidden company field.
            lbComp.Visible = false;
            tbComp.Visible = false;
            phComp.Visible = false;
        }

        lbDept.Text = Application["appeclientterm"].ToString();
        lbSite.Text = Application["appsiteterm"].ToString();

        string strGrp = LayUtil.GetQueryString(Request, "group");
        // Each filter from the query string goes both to the visible text box and to the hidden
        // field ending in "H". GetData reads only the hidden fields.
        if (strGrp != "")
        {
            tbGrp.Text = strGrp;
            sys_assignedtoanalgroupH.Text = strGrp;
        }
        string strComp = LayUtil.GetQueryString(Request, "company");
        if (strComp != "")
        {
            tbComp.Text = strComp;
            sys_company_idH.Text = strComp;
        }
        string strDept = LayUtil.GetQueryString(Request, "dept");
        if (strDept != "")
        {
            tbDept.Text = strDept;
            sys_eclient_idH.Text = strDept;
        }
        string strStie = LayUtil.GetQueryString(Request, "site");
        if (strStie != "")
        {
            tbSite.Text = strStie;
            sys_siteidH.Text = strStie;
        }
        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
    {
        GetData();
        UpdateList();
    }

    private DataSet dsData;
    /// <summary>
    /// Builds one parameterized SQL command that returns a row per user and user-group pair, with
    /// four correlated subqueries, and stores the result in dsData. It then adds a Percentage
    /// column that holds FirstResolutionCnt divided by TotalCnt.
    /// </summary>
    private void GetData()
    {
        SqlCommand cmdGet = new System.Data.SqlClient.SqlCommand();
        cmdGet.CommandType = CommandType.Text;
        StringBuilder strBWhere = new StringBuilder("");
        // Collects site, client, group and company conditions in strBWhere; their parameters are
        // added to cmdGet as each condition is appended.
        if (ViewState["sys_statsaccesssite"].ToString() == "0")
        {
            if (sys_siteidH.Text != "")
            {
                strBWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cmdGet.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }
        else 
        {
            strBWhere.Append(" AND request.sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @sys_username)");
            cmdGet.Parameters.AddWithValue("@sys_username", ViewState["User"].ToString());
            if (sys_siteidH.Text != "")
            {
                strBWhere.Append(" AND request.sys_siteid = @sys_siteid");
                cmdGet.Parameters.AddWithValue("@sys_siteid", sys_siteidH.Text);
            }
        }

        if (sys_eclient_idH.Text != "")
        {
            strBWhere.Append(" AND sys_eclient_id = @sys_eclient_id");
            cmdGet.Parameters.AddWithValue("@sys_eclient_id", sys_eclient_idH.Text);
        }
        if (sys_assignedtoanalgroupH.Text != "")
        {
            strBWhere.Append(" AND sys_assignedtoanalgroup = @sys_assignedtoanalgroup");
            cmdGet.Parameters.AddWithValue("@sys_assignedtoanalgroup", sys_assignedtoanalgroupH.Text);
        }
        if (sys_company_idH.Text != "")
        {
            strBWhere.Append(" AND request.sys_siteid like @sys_company_id");
            // The company value becomes a LIKE prefix on the site ID, so a company "C1" matches
            // site IDs that start with "C1/".
            cmdGet.Parameters.AddWithValue("@sys_company_id", (sys_company_idH.Text + "/%"));
        }

        StringBuilder strBSql = new StringBuilder("SELECT [user].sys_username,sys_analgroup,");
        // TotalCnt counts requests of class '(Default)' owned by the user that were logged in the
        // range and were closed in the range. A request also counts when the first audited change
        // of sys_requeststatus to a value starting with '0' falls in the range.
        strBSql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_requestclass_id='(Default)'");
        strBSql.Append(" AND (sys_requestdate BETWEEN @DateFrom AND @DateTo) AND ((sys_requestclosedate BETWEEN @DateFrom AND @DateTo) ");
        strBSql.Append("OR ((SELECT TOP 1 sys_timestamp FROM auditrequest WHERE auditrequest.sys_request_id=[request].sys_request_id AND sys_changedfield='sys_requeststatus' AND sys_changedto like '0%') BETWEEN @DateFrom AND @DateTo)) AND sys_ownedby=[user].sys_username ");
        strBSql.Append(") AS TotalCnt, ");

        // TotalMinutes and AvgMinutes repeat the same request conditions, using sum and avg of
        // sys_request_hdmins. When a user has no matching requests, both are NULL.
        strBSql.Append("(SELECT sum(sys_request_hdmins) FROM request WHERE sys_requestclass_id='(Default)'");
        strBSql.Append(" AND (sys_requestdate BETWEEN @DateFrom AND @DateTo) AND ((sys_requestclosedate BETWEEN @DateFrom AND @DateTo) ");
        strBSql.Append("OR ((SELECT TOP 1 sys_timestamp FROM auditrequest WHERE auditrequest.sys_request_id=[request].sys_request_id AND sys_changedfield='sys_requeststatus' AND sys_changedto like '0%') BETWEEN @DateFrom AND @DateTo)) AND sys_ownedby=[user].sys_username ");
        strBSql.Append(" ) AS TotalMinutes, ");
        strBSql.Append("(SELECT avg(sys_request_hdmins) FROM request WHERE sys_requestclass_id='(Default)'");
        strBSql.Append(" AND (sys_requestdate BETWEEN @DateFrom AND @DateTo) AND ((sys_requestclosedate BETWEEN @DateFrom AND @DateTo) ");
        strBSql.Append("OR ((SELECT TOP 1 sys_timestamp FROM auditrequest WHERE auditrequest.sys_request_id=[request].sys_request_id AND sys_changedfield='sys_requeststatus' AND sys_changedto like '0%') BETWEEN @DateFrom AND @DateTo)) AND sys_ownedby=[user].sys_username ");
        strBSql.Append(" ) AS AvgMinutes, ");

        // FirstResolutionCnt repeats the same conditions and also drops any request whose audit
        // shows an assignment to anyone other than the request's owner. It is therefore never
        // larger than TotalCnt.
        strBSql.Append("(SELECT count(sys_request_id) FROM request WHERE sys_requestclass_id='(Default)'");
        strBSql.Append(" AND (sys_requestdate BETWEEN @DateFrom AND @DateTo) AND ((sys_requestclosedate BETWEEN @DateFrom AND @DateTo) ");
        strBSql.Append("OR ((SELECT TOP 1 sys_timestamp FROM auditrequest WHERE auditrequest.sys_request_id=[request].sys_request_id AND sys_changedfield='sys_requeststatus' AND sys_changedto like '0%') BETWEEN @DateFrom AND @DateTo)) AND sys_request_id NOT IN (SELECT DISTINCT sys_request_id FROM auditrequest WHERE sys_changedfield='sys_assignedto' AND CAST(sys_changedto AS NVARCHAR(MAX))<>request.sys_ownedby) AND request.sys_ownedby=[user].sys_username");
        strBSql.Append(" ) AS FirstResolutionCnt ");

        // 2019-09-17: TTADV-7
        strBSql.Append("FROM [user] LEFT JOIN useranalgroup ON useranalgroup.sys_username=[user].sys_username ");

        // The range starts at midnight of the from date. The to date is built as a string with a
        // time near the end of the day, so requests logged on the last selected day are included.
        DateTime dateFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 12:00:00 AM");
        DateTime dateTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59 PM");
        cmdGet.Parameters.AddWithValue("@DateFrom", dateFrom);
        cmdGet.Parameters.AddWithValue("@DateTo", dateTo);

        // 2020-07-21: TTADV-189
        bool hasWhere = false;
        // 2019-06-10: statsaccess
        if (ViewState["sys_statsaccess"].ToString() == "2")
        {
            strBSql.Append("WHERE [user].sys_username = @strUser ");
            cmdGet.Parameters.AddWithValue("@strUser", ViewState["User"].ToString());
            hasWhere = true;
        }
        // A sys_statsaccesssite of "1" keeps only user names found in analsite rows for the
        // current user. A selected site also requires each listed user to have an analsite row for
        // that site.
        if (ViewState["sys_statsaccesssite"].ToString() == "1")
        {
            if (hasWhere)
            {
                strBSql.Append("AND ");
            }
            else
            {
                strBSql.Append("WHERE ");
            }
            hasWhere = true;
            strBSql.Append("[user].sys_username IN (SELECT sys_username FROM analsite WHERE [analsite].sys_username = @sys_username2) ");
            cmdGet.Parameters.AddWithValue("@sys_username2", ViewState["User"].ToString());
            // 2020-07-21: TTADV-189
            if (sys_siteidH.Text != "")
            {
                strBSql.Append("AND (SELECT count(sys_siteid) FROM analsite WHERE [analsite].sys_username = [user].sys_username AND [analsite].sys_siteid = @sys_siteid2) > 0 ");
                cmdGet.Parameters.AddWithValue("@sys_siteid2", sys_siteidH.Text);
            }
        }
        else {
            // Without that site restriction, a selected site still limits the listed users to
            // those with an analsite row for it.
            if (sys_siteidH.Text != "")
            {
                if (hasWhere)
                {
                    strBSql.Append("AND ");
                }
                else
                {
                    strBSql.Append("WHERE ");
                }
                hasWhere = true;
                strBSql.Append(" (SELECT count(sys_siteid) FROM analsite WHERE [analsite].sys_username = [user].sys_username AND [analsite].sys_siteid = @sys_siteid2) > 0 ");
                cmdGet.Parameters.AddWithValue("@sys_siteid2", sys_siteidH.Text);
            }
        }

        // 2018-06-29: Grouping
        strBSql.Append(" ORDER BY [user].sys_username");

        cmdGet.CommandText = strBSql.ToString();
        dsData = LayUtilDA.GetDSCMD(cmdGet);
        // 2020-05-20: TTADV-100
        DataTable dtNew = dsData.Tables[0];
        DataColumn colNew = new DataColumn();
        colNew.DataType = typeof(float);
        colNew.ColumnName = "Percentage";
        colNew.AutoIncrement = false;
        colNew.Caption = "Percentage";
        colNew.ReadOnly = false;
        colNew.Unique = false;
        dtNew.Columns.Add(colNew);
        foreach (DataRow drNew in dtNew.Rows)
        {
            string strTotalCnt = drNew["TotalCnt"].ToString();
            string strFirstResolutionCnt = drNew["FirstResolutionCnt"].ToString();
            if (LayUtil.IsNumeric(strTotalCnt) && LayUtil.IsNumeric(strFirstResolutionCnt))
            {
                int nTotalCnt = int.Parse(strTotalCnt);
                int nFirstResolutionCnt = int.Parse(strFirstResolutionCnt);
                // Rows with a TotalCnt of 0 keep a DBNull Percentage, which avoids a division by
                // zero; their label stays blank and their indicator goes through the non-numeric
                // branch. Example: 3 first-contact resolutions out of 4 requests store 0.75.
                if (nTotalCnt > 0.1)
                {
                    drNew["Percentage"] = (float)nFirstResolutionCnt / (float)nTotalCnt;
                }
            }
        }
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {

    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {

    }

    /// <summary>
    /// Configures dgResult on every request: client-side grouping, reordering and resizing, font
    /// from Application settings, then a fresh set of template columns and a group-by on
    /// sys_analgroup with group footers. Columns.Clear runs first so repeated postbacks do not add
    /// duplicate columns.
    /// </summary>
    RadGrid SetDG()
    {
        //
        // dgResult
        //
        dgResult.Visible = true;
        dgResult.EnableViewState = true;
        dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = GridLines.None;
        dgResult.Skin = "Default";
        dgResult.ShowFooter = true;

        // 2014-06-24: 
        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;
        dgResult.ClientSettings.AllowDragToGroup = true;
        dgResult.ClientSettings.AllowColumnsReorder = true;
        dgResult.ClientSettings.AllowExpandCollapse = true;
        dgResult.ClientSettings.AllowGroupExpandCollapse = true;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;
        // The custom aggregate handler supplies the footer values of the columns that AddColumn
        // marks as Custom.
        dgResult.CustomAggregate += new Telerik.Web.UI.GridCustomAggregateEventHandler(dgResult_CustomAggregate);
        dgResult.GroupingSettings.RetainGroupFootersVisibility = true;

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        dgResult.PreRender += new EventHandler(dgResult_PreRender);

        dgResult.Columns.Clear();
        AddColumn("sys_username", Application["appuserterm"].ToString(), "100px", HorizontalAlign.Left, false, dgResult);
        AddColumn("TotalCnt", "Logged In Period", "120px", HorizontalAlign.Center, true, dgResult);
        AddColumn("TotalMinutes", "Total Time Spent", "100px", HorizontalAlign.Center, false, dgResult);
        AddColumn("AvgMinutes", "Average Time Spent", "150px", HorizontalAlign.Center, false, dgResult);
        AddColumn("FirstResolutionCnt", "Resolved on First Contact", "150px", HorizontalAlign.Center, true, dgResult);
        AddColumn("Percentage", "% Resolved on First Contact", "150px", HorizontalAlign.Center, false, dgResult);
        // 2022-03-16: TTNR2-33
        AddColumn("PercentageIndicator", "", "100px", HorizontalAlign.Center, false, dgResult);

        // 2018-06-29: Grouping
        string strGrpBy = "sys_analgroup";

        // The select field shows the group value in bold with the user-group term as its header,
        // and the matching group-by field does the actual grouping on the same column.
        GridGroupByExpression expr = new GridGroupByExpression();
        GridGroupByField gbgrpfield = new GridGroupByField();
        gbgrpfield = new GridGroupByField();
        gbgrpfield.FieldName = strGrpBy;
        string strGrpByStr = strGrpBy;
        gbgrpfield.HeaderText = Application["appuserterm"] + " Group";
        gbgrpfield.FormatString = "<strong>{0}</strong>";
        expr.SelectFields.Add(gbgrpfield);

        gbgrpfield = new GridGroupByField();
        gbgrpfield.FieldName = strGrpBy;
        expr.GroupByFields.Add(gbgrpfield);

        dgResult.MasterTableView.GroupByExpressions.Add(expr);

        dgResult.MasterTableView.ShowGroupFooter = true;
        dgResult.ID = "dgResult";
        
        return dgResult;
    }

    /// <summary>
    /// Hides any data item in edit mode before rendering, so the report only ever shows read-only
    /// rows.
    /// </summary>
    private void dgResult_PreRender(object sender, System.EventArgs e)
    {
        foreach (GridDataItem dataItem in dgResult.MasterTableView.Items)
        {
            if (dataItem.Edit)
            {
                dataItem.Visible = false;
            }
        }
    }

    /// <summary>
    /// Fills the footers of the Custom-aggregate columns. For a group footer it finds the group
    /// header with the same GroupIndex and sums that group's data items. For the grand footer it
    /// sums every row of dsData, so a user listed in two groups counts twice there.
    /// </summary>
    private void dgResult_CustomAggregate(object sender, GridCustomAggregateEventArgs e)
    {
        // 2021-05-31
        if (e.Item is GridGroupFooterItem)
        {
            GridGroupFooterItem item = e.Item as GridGroupFooterItem;
            GridItem[] groupHeaders = dgResult.MasterTableView.GetItems(GridItemType.GroupHeader);
            foreach (GridGroupHeaderItem group in groupHeaders)
            {
                if (group.GroupIndex == item.GroupIndex)
                {
                    switch (e.Column.UniqueName)
                    {
                        case "TotalMinutes":
                            int nTotalMinutes = 0;
                            GridItem[] items = group.GetChildItems();
                            foreach (GridItem dataItem in items)
                            {
                                if (dataItem is GridDataItem)
                                {
                                    string strTot = ((DataRowView)dataItem.DataItem)["TotalMinutes"].ToString();
                                    if (LayUtil.IsNumeric(strTot))
                                    {
                                        nTotalMinutes = (nTotalMinutes + int.Parse(strTot));
                                    }
                                }
                            }
                            // An integer sum of 0 leaves the group footer's result unset.
                            if (nTotalMinutes > 0.1)
                            {
                                e.Result = RequestDA.Mins2Time(nTotalMinutes.ToString(), "hr");
                            }
                            break;
                        case "AvgMinutes":
                            nTotalMinutes = 0;
                            int nTotalRes = 0;
                            items = group.GetChildItems();
                            foreach (GridItem dataItem in items)
                            {
                                if (dataItem is GridDataItem)
                                {
                                    string strTot = ((DataRowView)dataItem.DataItem)["TotalMinutes"].ToString();
                                    string strTotRes = ((DataRowView)dataItem.DataItem)["TotalCnt"].ToString();
                                    if (LayUtil.IsNumeric(strTot))
                                    {
                                        nTotalMinutes = (nTotalMinutes + int.Parse(strTot));
                                    }
                                    if (LayUtil.IsNumeric(strTotRes))
                                    {
                                        nTotalRes = (nTotalRes + int.Parse(strTotRes));
                                    }
                                }
                            }
                            if (nTotalRes > 0.1)
                            {
                                // The group average is total minutes over total requests, using
                                // integer division. Example: 600 minutes over 7 requests gives 85,
                                // so each request counts equally instead of averaging each user's
                                // own average.
                                e.Result = RequestDA.Mins2Time((nTotalMinutes / nTotalRes).ToString(), "hr");
                            }
                            break;
                        case "Percentage":
                            int nTotal = 0;
                            nTotalRes = 0;
                            items = group.GetChildItems();
                            foreach (GridItem dataItem in items)
                            {
                                if (dataItem is GridDataItem)
                                {
                                    string strTot = ((DataRowView)dataItem.DataItem)["TotalCnt"].ToString();
                                    string strTotRes = ((DataRowView)dataItem.DataItem)["FirstResolutionCnt"].ToString();
                                    if (LayUtil.IsNumeric(strTot))
                                    {
                                        nTotal = (nTotal + int.Parse(strTot));
                                    }
                                    if (LayUtil.IsNumeric(strTotRes))
                                    {
                                        nTotalRes = (nTotalRes + int.Parse(strTotRes));
                                    }
                                }
                            }
                            if (nTotal > 0.1)
                            {
                                // The group percentage comes from summed counts. Example: users at
                                // 1 of 2 and 9 of 10 give 10 of 12, shown as "83.33%", not the 70%
                                // mean of the two rates.
                                e.Result = string.Format("{0:F2}", (nTotalRes * 100f / nTotal)) + "%";
                            }
                            break;
                        // 2022-03-16: TTNR2-33
                        case "PercentageIndicator":
                            nTotal = 0;
                            nTotalRes = 0;
                            items = group.GetChildItems();
                            foreach (GridItem dataItem in items)
                            {
                                if (dataItem is GridDataItem)
                                {
                                    string strTot = ((DataRowView)dataItem.DataItem)["TotalCnt"].ToString();
                                    string strTotRes = ((DataRowView)dataItem.DataItem)["FirstResolutionCnt"].ToString();
                                    if (LayUtil.IsNumeric(strTot))
                                    {
                                        nTotal = (nTotal + int.Parse(strTot));
                                    }
                                    if (LayUtil.IsNumeric(strTotRes))
                                    {
                                        nTotalRes = (nTotalRes + int.Parse(strTotRes));
                                    }
                                }
                            }
                            if (nTotal > 0.1)
                            {
                                System.Web.UI.WebControls.Image img1 = new System.Web.UI.WebControls.Image();
                                float ldPerc = nTotalRes * 100f / nTotal;
                                // The 70 here is on the percent scale and matches the 0.7 fraction
                                // used for data rows, so a group at exactly 70% shows green.
                                if (ldPerc < 70)
                                {
                                    img1.ImageUrl = "~/Application_Images/16x16/red_light_16px.png";
                                }
                                else
                                {
                                    img1.ImageUrl = "~/Application_Images/16x16/green_light_16px.png";
                                }
                                img1.Visible = true;
                                img1.AlternateText = "test";
                                item.Cells[item.Cells.Count - 1].Controls.Add(img1);
                            }
                            break;
                    }
                }
            }
        }

        // Grand footer. TotalMinutes is always written, even when the sum is 0, and
        // PercentageIndicator has no case here, so the grand footer shows no traffic light.
        if (e.Item is GridFooterItem)
        {
            switch (e.Column.UniqueName)
            {
                case "TotalMinutes":
                    int nTotal = 0;
                    foreach (DataRow dr in dsData.Tables[0].Rows)
                    {
                        string strTot = dr["TotalMinutes"].ToString();
                        if (LayUtil.IsNumeric(strTot))
                        {
                            nTotal = (nTotal + int.Parse(strTot));
                        }
                    }
                    e.Result = RequestDA.Mins2Time(nTotal.ToString(), "hr");
                    break;
                case "AvgMinutes":
                    nTotal = 0;
                    int nTotalRes = 0;
                    foreach (DataRow dr in dsData.Tables[0].Rows)
                    {
                        string strTot = dr["TotalMinutes"].ToString();
                        string strTotRes = dr["TotalCnt"].ToString();
                        if (LayUtil.IsNumeric(strTot))
                        {
                            nTotal = (nTotal + int.Parse(strTot));
                        }
                        if (LayUtil.IsNumeric(strTotRes))
                        {
                            nTotalRes = (nTotalRes + int.Parse(strTotRes));
                        }
                    }
                    if (nTotalRes > 0.1)
                    {
                        // Same request-weighted integer average as the group footer, taken over
                        // all rows.
                        e.Result = RequestDA.Mins2Time((nTotal / nTotalRes).ToString(), "hr");
                    }
                    break;
                case "Percentage":
                    nTotal = 0;
                    nTotalRes = 0;
                    foreach (DataRow dr in dsData.Tables[0].Rows)
                    {
                        string strTot = dr["TotalCnt"].ToString();
                        string strTotRes = dr["FirstResolutionCnt"].ToString();
                        if (LayUtil.IsNumeric(strTot))
                        {
                            nTotal = (nTotal + int.Parse(strTot));
                        }
                        if (LayUtil.IsNumeric(strTotRes))
                        {
                            nTotalRes = (nTotalRes + int.Parse(strTotRes));
                        }
                    }
                    if (nTotal > 0.1)
                    {
                        e.Result = string.Format("{0:F2}", (nTotalRes * 100f / nTotal)) + "%";
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// SetDG must run before binding so the templates and aggregate handler exist; the data source
    /// is the dsData that GetData filled earlier in MyInit.
    /// </summary>
    private void UpdateList()
    {
        dgResult = SetDG();
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Creates a template column that renders through GridCell. Columns with bSum get a Sum
    /// aggregate and "Total: " footer text, and a group-by expression that totals the field.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, RadGrid dgResult)
    {
        GridTemplateColumn tempCol = new GridTemplateColumn();
        tempCol.UniqueName = strField;
        tempCol.DataField = strField;
        tempCol.HeaderText = strHeading;
        tempCol.AllowFiltering = false;
        tempCol.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum)
        {
            tempCol.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            tempCol.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            // 2014-06-24
            tempCol.GroupByExpression = tempCol.DataField + " [" + tempCol.HeaderText + "] , Sum(" + tempCol.DataField + ") GroupTotal [Total] Group By " + tempCol.DataField;
            tempCol.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
            tempCol.FooterText = "Total: ";
        }
        else
        {
            tempCol.ItemStyle.HorizontalAlign = align;
        }
        // This check runs after the bSum branch and overrides it: the minute and percentage
        // columns get a Custom aggregate and blank footer text, so dgResult_CustomAggregate
        // provides their footers.
        if (strField == "TotalMinutes" || strField == "AvgMinutes" || 
            strField == "Percentage" || strField == "PercentageIndicator")
        {
            tempCol.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            tempCol.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            tempCol.Aggregate = Telerik.Web.UI.GridAggregateFunction.Custom;
            tempCol.FooterText = " ";
        }

        tempCol.Groupable = true;
        tempCol.ItemTemplate = new GridCell(this, strField);
        
        // The width is a string such as "150px", parsed into a Unit for the header, which sets the
        // column width.
        tempCol.HeaderStyle.Width = Unit.Parse(strWidth);
        dgResult.Columns.Add(tempCol);
    }

    protected void imgRun_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {

    }
    protected void ddGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {

    }
}
