/*
 * Builds an absence report for a date range, optionally narrowed by user, group, approver and
 * status, and shows it in a grouped, sortable grid. The first request only checks access and fills
 * the filter controls from the query string. Every postback then runs GetData, which builds a
 * parameterized query from the hidden filter boxes into dsData. UpdateList then rebuilds the grid
 * columns and binds dsData to them, so GetData must run first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.EditorControls;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Core.Layers;

using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Telerik.Web.UI;

public class StatUserAbsence : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label1;
    protected WebDatePicker dpFrom;
    protected Label lbAnalyst;
    protected TextBox tbAnalyst;
    protected Label Label2;
    protected WebDatePicker dpTo;
    protected Label lbAnalGrp;
    protected TextBox tbGrp;
    protected Label Label3;
    protected TextBox tbApprover;
    protected Label Label4;
    protected TextBox tbStatus;
    protected ImageButton imgRun;
    protected RadGrid dgResult;
    /// <summary>
    /// Hidden filter values. GetData reads these rather than the visible text boxes, and an empty
    /// value drops that filter from the query.
    /// </summary>
    protected TextBox sys_usernameH;
    protected TextBox sys_analgroupH;
    protected TextBox sys_approverH;
    protected TextBox sys_status_idH;
    protected TextBox sys_ctrlidH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    /// <summary>
    /// Result of the last GetData call. It is null until a postback has run the query, and only
    /// UpdateList reads it.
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
            // The page stops rendering when no user row comes back or when that row's
            // sys_statsaccess value is "1".
            if ((ds == null) || (ds.Tables.Count <= 0) || 
                (ds.Tables[0].Rows.Count <= 0) || (ds.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1"))
            {
                Response.End();
                return;
            }
            // The first request only prepares controls and runs no query, so the grid stays empty
            // until a postback.
            InitCtrl();
        }
        else
        {
            // Every postback re-queries and rebinds here, before any click handler runs.
            MyInit();
        }
    }

    private void InitCtrl()
    {
        lbTTL.Text = Application["appuserterm"] + " Absence";
        String fromW = LayUtil.GetQueryString(Request, "from");
        // The default start is two months back plus one day, so with no "from" parameter the range
        // covers the two months ending today. For example, when today is the 15th, it runs from
        // the 16th of the month two months back.
        dpFrom.Value = DateTime.Now.Date.AddMonths(-2).AddDays(1);
        if (fromW != "")
        {
            try
            {
                // An unparsable "from" value is ignored and the default stays.
                dpFrom.Value = DateTime.Parse(fromW);
            }
            catch (Exception)
            {
            }
        }

        String toW = LayUtil.GetQueryString(Request, "to");
        // The default end is the current date and time; GetData later widens it to the end of that
        // day.
        dpTo.Value = DateTime.Now;
        if (toW != "")
        {
            try
            {
                dpTo.Value = DateTime.Parse(toW);
            }
            catch (Exception)
            {
            }
        }

        lbAnalyst.Text = Application["appuserterm"].ToString();
        lbAnalGrp.Text = Application["appuserterm"] + " Group";

        // Each query-string filter is copied to both the visible box and its hidden twin, so the
        // value already applies to the first postback's query.
        String user = LayUtil.GetQueryString(Request, "user");
        if (user != "")
        {
            tbAnalyst.Text = user;
            sys_usernameH.Text = user;
        }

        String sys_analgroup = LayUtil.GetQueryString(Request, "group");
        if (sys_analgroup != "")
        {
            tbGrp.Text = sys_analgroup;
            sys_analgroupH.Text = sys_analgroup;
        }

        String sys_approver = LayUtil.GetQueryString(Request, "approver");
        if (sys_approver != "")
        {
            tbApprover.Text = sys_approver;
            sys_approverH.Text = sys_approver;
        }

        String sys_status_id = LayUtil.GetQueryString(Request, "status");
        if (sys_status_id != "")
        {
            tbStatus.Text = sys_status_id;
            sys_status_idH.Text = sys_status_id;
        }

        LayUtil.SetFont(form1, Application);
    }

    private void MyInit()
    {
        // Order matters: UpdateList binds dsData, which GetData fills.
        GetData();
        UpdateList();
    }

    private void GetData()
    {
        SqlCommand cmdSrc = new SqlCommand();
        cmdSrc.CommandType = CommandType.Text;

        StringBuilder strBuilder = new StringBuilder();
        // Overlap test: an absence is kept when it starts no later than the range end and ends no
        // earlier than the range start, so absences straddling either boundary are included. For a
        // range of days 10 to 12, an absence from day 8 to day 11 passes, and one ending on day 9
        // does not.
        strBuilder.Append(" (sys_userunavail_startdatetime <= @DateTo AND sys_userunavail_enddatetime >= @DateFrom) ");
        // Time parts are discarded: the start becomes midnight and the end becomes 23:59:59 of its
        // day. This way the whole last day counts even though dpTo may hold the current time.
        DateTime dtmFrom = DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString() + " 00:00:00");
        DateTime dtmTo = DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString() + " 23:59:59");
        cmdSrc.Parameters.AddWithValue("@DateFrom", dtmFrom);
        cmdSrc.Parameters.AddWithValue("@DateTo", dtmTo);

        // Each filter adds one fixed AND clause, and its value travels only as a command
        // parameter. An empty hidden box adds nothing.
        if (sys_usernameH.Text != "")
        {
            strBuilder.Append(" AND userunavail.sys_username = @sys_username");
            cmdSrc.Parameters.AddWithValue("@sys_username", sys_usernameH.Text);
        }
        if (sys_analgroupH.Text != "")
        {
            strBuilder.Append(" AND useranalgroupdef.sys_analgroup = @sys_analgroup");
            cmdSrc.Parameters.AddWithValue("@sys_analgroup", sys_analgroupH.Text);
        }
        if (sys_approverH.Text != "")
        {
            strBuilder.Append(" AND userunavail.sys_approver = @sys_approver");
            cmdSrc.Parameters.AddWithValue("@sys_approver", sys_approverH.Text);
        }
        if (sys_status_idH.Text != "")
        {
            strBuilder.Append(" AND userunavail.sys_status_id=@sys_status_id");
            cmdSrc.Parameters.AddWithValue("@sys_status_id", sys_status_idH.Text);
        }

        String strWhere = strBuilder.ToString();

        StringBuilder sb = new StringBuilder();

        sb.Append("SELECT *, (AbsenceAnalyst.sys_forename + ' ' + AbsenceAnalyst.sys_surname) AS AnalystFullName,");
        sb.Append("(Approver.sys_forename + ' ' + Approver.sys_surname) AS ApproverFullName ");
        sb.Append("FROM userunavail ");
        sb.Append("LEFT JOIN [user] AS AbsenceAnalyst ");
        sb.Append("ON AbsenceAnalyst.sys_username=userunavail.sys_username ");
        sb.Append("LEFT JOIN [user] AS Approver ");
        sb.Append("ON Approver.sys_username=userunavail.sys_approver ");
        // Only each user's default group row (sys_userdefault=1) is joined, so the group filter
        // and the Group column both use that default group.
        sb.Append("LEFT JOIN (SELECT * FROM useranalgroup WHERE sys_userdefault=1) AS useranalgroupdef ");
        sb.Append("ON userunavail.sys_username=useranalgroupdef.sys_username ");
        // This join supplies sys_status_name for the Status column. The LEFT JOINs keep absences
        // whose user, approver, group or status has no matching row.
        sb.Append("LEFT JOIN userunavailstatus ON dbo.userunavail.sys_status_id = userunavailstatus.sys_status_id ");
        // strWhere always begins with the date clause, so appending it right after WHERE yields
        // valid SQL even with no optional filters.
        sb.Append("WHERE ");
        sb.Append(strWhere);
        // Ordering by user name keeps each user's absences together.
        sb.Append(" ORDER BY userunavail.sys_username");

        cmdSrc.CommandText = sb.ToString();
        dsData = LayUtilDA.GetDSCMD(cmdSrc);
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
       
    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        
    }

    /// <summary>
    /// Configures dgResult for client-side grouping, column reordering, expand/collapse and
    /// resizing, and applies the application font settings. Returns the same grid instance.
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

        // SetDG runs on every postback; clearing first leaves exactly the eight columns added
        // below.
        dgResult.Columns.Clear();
        // Each DataField must match a column in the query result, including the computed
        // AnalystFullName and ApproverFullName.
        AddColumn("sys_username", Application["appuserterm"].ToString(), "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("AnalystFullName", Application["appuserterm"].ToString() + " Name", "80px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_analgroup", Application["appuserterm"] + " Group", "80px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_userunavailreason_id", "Type", "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_status_name", "Status", "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("ApproverFullName", "Approver", "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_userunavail_startdatetime", "From", "50px", HorizontalAlign.Center, false, dgResult);
        AddColumn("sys_userunavail_enddatetime", "To", "50px", HorizontalAlign.Center, false, dgResult);

        this.dgResult.ID = "dgResult";

        return dgResult;
    }


    /// <summary>
    /// Rebuilds the grid layout and then binds whatever GetData last put in dsData.
    /// </summary>
    private void UpdateList()
    {
        SetDG();
        dgResult.DataSource = dsData;
        dgResult.DataBind();
    }

    /// <summary>
    /// Creates one bound column whose UniqueName and DataField are both strField. The header is
    /// centred, cells use the given alignment, and the header takes the given width. The column can
    /// be filtered but not grouped.
    /// </summary>
    private void AddColumn(String strField, String strHeading, String strWidth, HorizontalAlign align,
       Boolean bSum, RadGrid dgResult)
    {
        GridBoundColumn gridbfield = new GridBoundColumn();

        gridbfield.UniqueName = strField;
        gridbfield.DataField = strField;
        gridbfield.HeaderText = strHeading;
        gridbfield.AllowFiltering = true;
        gridbfield.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        gridbfield.ItemStyle.HorizontalAlign = align;
        gridbfield.Groupable = false;
        // strWidth is a unit string such as "50px", parsed into a Unit.
        gridbfield.HeaderStyle.Width = new Unit(strWidth);

        dgResult.Columns.Add(gridbfield);
    }

    #region gridCell
    /// <summary>
    /// Item template that renders one Label per cell, with ID "lb" plus the field name. The label
    /// is filled from that field of the row's DataRowView when the row data-binds.
    /// </summary>
    private class GridCell : ITemplate
    {
        private StatUserAbsence ParentPage;
        private String strField;

        public GridCell(StatUserAbsence pPage, string field)
        {
            ParentPage = pPage;
            strField = field;
        }

        public void InstantiateIn(Control container)
        {
            Label lb = new Label();
            lb.ID = "lb" + strField;
            lb.DataBinding += new EventHandler(lb_DataBinding);
            container.Controls.Add(lb);            
        }

        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink imgbtn = (HyperLink)sender;
            GridDataItem rowI = (GridDataItem)(imgbtn.NamingContainer);
            imgbtn.Text = ((DataRowView)rowI.DataItem)[strField].ToString();
        }

        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem rowI = (GridDataItem)(lb.NamingContainer);
            // The label's naming container is the grid row, whose DataItem is the bound
            // DataRowView. A DBNull field becomes an empty string through ToString.
            lb.Text = ((DataRowView)rowI.DataItem)[strField].ToString();
        }
    }
    #endregion

    /// <summary>
    /// The click only causes a postback; Page_Load's postback branch has already re-run the query
    /// and rebound the grid before this handler fires.
    /// </summary>
    protected void imgRun_Click(object sender, ImageClickEventArgs e)
    {       
     
    }  
}
