/*
 * Renders a per-service report of change records over four or five weeks ending on Saturdays: a
 * backlog column, opened and closed counts for each week, and a still-open column. Page_Load
 * checks the session user's access on the first request and sets the start date. MyInit then runs
 * on every load and rebuilds both the grid columns and one SQL query from that date, keeping
 * column order matched to the query's select list. Each cell is a label template that reads its
 * column by name from the bound row, and a posted PDF command redirects to a separate export page.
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
using Infragistics.Web.UI.GridControls;
using System.Text;

public partial class StatChgActivity : System.Web.UI.Page
{
    /// <summary>
    /// Saturday 23:59:59 that closes the first week column and is the lower bound of the week loop
    /// in MyInit.
    /// </summary>
    private DateTime dtEOWFirst;
    /// <summary>
    /// Saturday 23:59:59 of the week holding the chosen start date; it closes the last week column
    /// and is the cut-off for the still-open count.
    /// </summary>
    private DateTime dtEndofWeekLast;
    /// <summary>
    /// Query result with one row per service, bound to the grid.
    /// </summary>
    private DataTable dtData = null;
    
    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string strExp = LayUtil.GetQueryString(Request, "exp");
            if (strExp == "pdf")
            {
                // Copies the session user into ViewState so later postbacks keep it; a null
                // session entry throws on ToString.
                ViewState["User"] = Session["User"].ToString();
            }
            else
            {
                ViewState["User"] = Session["User"].ToString();
            }

            DataSet dsUsr = UserDA.GetUserInfo(ViewState["User"].ToString());
            // The request stops when the user has no record or the user's sys_statsaccess value is
            // "1"; any other value lets the page continue.
            if (dsUsr == null || dsUsr.Tables.Count <= 0 || dsUsr.Tables[0].Rows.Count <= 0 || dsUsr.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
            {
                Response.End();
                return;
            }
            else
            {
                InitCtrl();
            }
        }

        // Runs on postbacks too, so the grid and its columns are rebuilt from dpFrom on each
        // request before any export redirect.
        MyInit();
        ExportCurrentPDF();
    }

    private void ExportCurrentPDF()
    {
        // Only a postback whose event source reads "Javascript" counts as an export command;
        // postEventSourceID and postEventArgumentID are the page's standard event target and
        // argument names.
        if (LayUtil.GetQueryString(Request, postEventSourceID) != "Javascript") return;

        string strPostArg = LayUtil.GetQueryString(Request, postEventArgumentID);
        switch (strPostArg)
        {
            case ("PDF"):
                // The title and start date go in the query string so the PDF page can rebuild the
                // same report; the cast relies on dpFrom always holding a date, which InitCtrl
                // sets.
                Response.Redirect("ReportPagePdf.aspx?page=" + Server.UrlEncode("StatChgActivity") + "&name="
                    + Server.UrlEncode(lbTTL.Text)
                    + "&from=" + ((DateTime)dpFrom.Value).ToShortDateString());
                break;
            default:
                break;
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = "Change Activity";
        
        string strDate = LayUtil.GetQueryString(Request, "from");
        // Defaults to today at midnight; a "from" value that DateTime.Parse rejects is swallowed
        // and leaves this default.
        dpFrom.Value = System.DateTime.Now.Date;
        if (strDate != "")
        {
            try
            {
                dpFrom.Value = DateTime.Parse(strDate);
            }
            catch
            { }
        }
        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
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
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        DateTime dtFrm = (DateTime)dpFrom.Value;
        // DayOfWeek counts Sunday as 0, so adding 6 minus it lands on Saturday: a Wednesday the
        // 10th (3) moves 3 days to Saturday the 13th, and the time is then set to 23:59:59.
        dtEndofWeekLast = DateTime.Parse(dtFrm.AddDays(6 - (int)dtFrm.DayOfWeek).ToShortDateString() + " 23:59:59");
        // Three weeks back gives an earlier Saturday; if the Saturday a further week back is still
        // in the same month it becomes the start, so the loop covers four or five weeks (from
        // Saturday the 13th: 23rd, then 16th, giving 16th, 23rd, 30th, 6th, 13th).
        dtEOWFirst = dtEndofWeekLast.AddDays(-21);
        if (dtEOWFirst.AddDays(-7).Month == dtEOWFirst.Month)
        {
            dtEOWFirst = dtEOWFirst.AddDays(-7);
        }

        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandType = CommandType.Text;

        string cndOpenChange = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";
        // A change counts as closed when its status has sys_change_suspend equal to 2; the weekly
        // closed counts use this.
        string cndCloseChange = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend=2))";
        System.Text.StringBuilder strSQL = new StringBuilder();
        // Each subquery is correlated on usr_Service matching the outer listitem, so each row
        // counts changes for one service, and each select item is paired with an AddColumn call in
        // the same order.
        strSQL.Append("SELECT [listitem].listitem");
        AddColumn("listitem", "", "150px", HorizontalAlign.Left, false, dgResult);

        string strHdr = "Open Last Month";
        strSQL.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
        strSQL.Append(" (sys_changedate<@DateLastMonth)");
        strSQL.Append(" AND (sys_completedate IS NULL OR sys_completedate>@DateLastMonth)");
        strSQL.Append(" AND usr_Service=listitem.listitem");
        strSQL.Append(") AS '" + strHdr + "' ");
        // The backlog cut-off is Sunday 00:00 at the start of the first week: changes made before
        // then and not completed by then.
        sqlCmd.Parameters.AddWithValue("@DateLastMonth", DateTime.Parse(dtEOWFirst.AddDays(-6).ToShortDateString()+ " 00:00:00"));

        AddColumn(strHdr, strHdr, "100px", HorizontalAlign.Center, true, dgResult);

        DateTime dtTemp = dtEOWFirst;
        int iCount = 0;
        // Adds one opened and one closed column per Saturday, with parameter names numbered by
        // iCount so each week binds its own @DateFromN and @DateToN.
        while (dtTemp <= dtEndofWeekLast)
        {
            iCount += 1;
            // The week runs from Sunday 00:00:00 to Saturday 23:59:59, and the SQL includes both
            // ends.
            DateTime dtBeginOfWeek = DateTime.Parse(dtTemp.AddDays(-6).ToShortDateString() + " 00:00:00");
            string strDateFrm = "@DateFrom" + iCount;
            string strDateTo = "@DateTo" + iCount;
            // Shows day and month as two digits each, so Saturday the 13th of the third month
            // reads 13/03; the header is also the SQL alias and the column's DataField.
            strHdr = "Opened Week Ending " + string.Format("{0:00}", dtTemp.Day) + "/" + string.Format("{0:00}", dtTemp.Month);
            strSQL.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
            strSQL.Append("(sys_changedate>=" + strDateFrm + " AND sys_changedate<=" + strDateTo + ")");
            strSQL.Append(" AND usr_Service=listitem.listitem");
            strSQL.Append(") AS '" + strHdr + "' ");
            AddColumn(strHdr, strHdr, "120px", HorizontalAlign.Center, true, dgResult);

            strHdr = "Closed Week Ending " + string.Format("{0:00}", dtTemp.Day) + "/" + string.Format("{0:00}", dtTemp.Month);
            strSQL.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
            strSQL.Append(cndCloseChange);
            strSQL.Append(" AND (sys_completedate>=" + strDateFrm + " AND sys_completedate<=" + strDateTo + ")");
            strSQL.Append(" AND usr_Service=listitem.listitem");
            strSQL.Append(") AS '" + strHdr + "' ");
            AddColumn(strHdr, strHdr, "120px", HorizontalAlign.Center, true, dgResult);

            sqlCmd.Parameters.AddWithValue(strDateFrm, dtBeginOfWeek);
            sqlCmd.Parameters.AddWithValue(strDateTo, dtTemp);

            dtTemp = dtTemp.AddDays(7);
        }

        strHdr = "Still Open This Month";
        strSQL.Append(", (SELECT count(sys_change_id) FROM [change] WHERE ");
        strSQL.Append(" (sys_changedate<=@DateThisMonth)");
        strSQL.Append(" AND (sys_completedate IS NULL OR sys_completedate>@DateThisMonth)");
        strSQL.Append(" AND usr_Service=listitem.listitem");
        strSQL.Append(") AS '" + strHdr + "' ");
        // Counts changes made by the last Saturday's end that are not completed by that time.
        sqlCmd.Parameters.AddWithValue("@DateThisMonth", dtEndofWeekLast);

        AddColumn(strHdr, strHdr, "120px", HorizontalAlign.Center, true, dgResult);

        // Only list items whose parent is 'Services' become rows.
        strSQL.Append("FROM [listitem] WHERE listitemparent='Services' ");
        sqlCmd.CommandText = strSQL.ToString();
        
        dgResult.ID = "dgResult";
        dtData = LayUtilDA.GetDTCMD(sqlCmd);

        dgResult.DataSource = dtData;
        dgResult.DataBind();
    }
    
    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {

    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
    }

    /// <summary>
    /// Item template that puts one label per cell, named after the field, and fills it at
    /// data-binding time from the bound DataRowView column of that name.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatChgActivity ParentPage;
        private string strField;

        public GridCell(StatChgActivity pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            Label ctrl = new Label();
            ctrl.ID = "lb" + strField;
            ctrl.DataBinding += new EventHandler(lb_DataBinding);

            container.Controls.Add(ctrl);
        }

        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink lb = (HyperLink)sender;
            Telerik.Web.UI.GridDataItem row = (Telerik.Web.UI.GridDataItem)lb.NamingContainer;

            lb.Text = ((DataRowView)row.DataItem)[strField].ToString();
        }

        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            Telerik.Web.UI.GridDataItem row = (Telerik.Web.UI.GridDataItem)lb.NamingContainer;

            lb.Text = ((DataRowView)row.DataItem)[strField].ToString();
        }
    }

    /// <summary>
    /// Adds a template column whose DataField and UniqueName are the SQL alias; bSum columns are
    /// centred and summed into the footer, which MyInit turns on, while other columns use the given
    /// alignment.
    /// </summary>
    private void AddColumn(string strField, string strHeading, string strWidth, HorizontalAlign align, bool bSum, Telerik.Web.UI.RadGrid dgResult)
    {
        Telerik.Web.UI.GridTemplateColumn gridCol = new Telerik.Web.UI.GridTemplateColumn();
        gridCol.UniqueName = strField;
        gridCol.DataField = strField;
        gridCol.HeaderText = strHeading;
        gridCol.AllowFiltering = false;
        gridCol.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        if (bSum)
        {
            gridCol.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            gridCol.FooterStyle.HorizontalAlign = HorizontalAlign.Center;
            gridCol.GroupByExpression = gridCol.DataField + " [" + gridCol.HeaderText + "] , Sum(" + gridCol.DataField + ") GroupTotal [Total] Group By " + gridCol.DataField;
            gridCol.Aggregate = Telerik.Web.UI.GridAggregateFunction.Sum;
        }
        else
        {
            gridCol.ItemStyle.HorizontalAlign = align;
        }
               
        gridCol.Groupable = false;
        gridCol.ItemTemplate = new GridCell(this, strField);
        // Unit.Parse expects a width string such as "120px".
        gridCol.HeaderStyle.Width = Unit.Parse(strWidth);

        dgResult.Columns.Add(gridCol);
    }
    
    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {

    }

    /// <summary>
    /// Typed access to the current request's profile object.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }

    // ADDED AS WORKAROUND FOR INTELLISENSE IN VISUAL STUDIO AND WEB DEVELOPMENT EXPRESS
    protected ASP.global_asax ApplicationInstance
    { get { return (ASP.global_asax)Context.ApplicationInstance; } }
}
