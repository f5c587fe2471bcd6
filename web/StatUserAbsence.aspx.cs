/*
 * Shows staff absence records in a Telerik grid, filtered by a date range and optionally by
 * person, group, approver and status. The first request checks the user's stats access and fills
 * the date pickers and filters from query string values without binding any data. Each postback
 * runs GetData to build a parameterised query from those controls, then UpdateList rebuilds the
 * grid columns and binds the result. Hidden text boxes and ViewState carry the filter values
 * between requests, while dsData lives only for the current request, so GetData must run before
 * UpdateList.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using Infragistics.Documents;
using Infragistics.Documents.Excel;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;

public partial class StatUserAbsence : System.Web.UI.Page
{
	private DataSet dsData=null;
	private void Page_Init()
	{
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginUser(Session, Response);
		if (!IsPostBack)
		{
			//get user's statsaccess priviledge
			DataSet ds=UserDA.GetUserInfo(Session["User"].ToString());
			// The response ends with no content when no user row is found or sys_statsaccess
			// equals "1"; otherwise the controls are set up.
			if(ds==null||ds.Tables.Count<=0||ds.Tables[0].Rows.Count<=0||ds.Tables[0].Rows[0]["sys_statsaccess"].ToString()=="1")
			{
				Response.End();
				return;
			}
			InitCtrl();
			return;
		}
		MyInit();
	}
	private void InitCtrl()
	{
		lbTTL.Text = Application["appuserterm"] + " Absence";
		string strDateFrom=LayUtil.GetQueryString(Request,"from");
		// By default the range starts two months back plus one day, so it covers about two months
		// up to today.
		dpFrom.Value = System.DateTime.Now.Date.AddMonths(-2).AddDays(1);
		if(strDateFrom!="")
		{
			try
			{
				// An unparsable value is ignored and the default stays.
				dpFrom.Value = System.DateTime.Parse(strDateFrom);
			}
			catch
			{
			}
		}
		string strDateTo=LayUtil.GetQueryString(Request,"to");
		dpTo.Value = System.DateTime.Now;
		if(strDateTo!="")
		{
			try
			{
				dpTo.Value = System.DateTime.Parse(strDateTo);
			}
			catch
			{
			}
		}
		lbAnalyst.Text=Application["appuserterm"].ToString();
		lbAnalGrp.Text=Application["appuserterm"].ToString()+" Group";

			
		//parameters from Home.aspx
		string strUser=LayUtil.GetQueryString(Request,"user");
		if(strUser!="")
		{
			tbAnalyst.Text=strUser;
			sys_usernameH.Text=strUser;
		}
		string strGroup=LayUtil.GetQueryString(Request,"group");
		if(strGroup!="")
		{
			// The group filter has no visible control, so it is carried in ViewState for GetData.
			ViewState["group"]=strGroup;
		}
		string strApprover=LayUtil.GetQueryString(Request,"approver");
		if(strApprover!="")
		{
			tbApprover.Text=strApprover;
			sys_approverH.Text=strApprover;
		}
		string strStatus=LayUtil.GetQueryString(Request,"status");
		if(strStatus!="")
		{
			tbStatus.Text=strStatus;
			sys_status_idH.Text=strStatus;
		}

		LayUtil.SetFont(form1, Application);
	}
	
	private void MyInit()
	{
		//load data
		GetData();
		UpdateList();
	}
	private void GetData()
	{
		SqlCommand cmd=new SqlCommand();
		cmd.CommandType=CommandType.Text;

		StringBuilder sbSQLWhere=new StringBuilder();
		// Matches any absence overlapping the range: one starting inside it, one ending inside it,
		// or one starting before and ending after it, which the first two clauses alone would
		// miss.
		sbSQLWhere.Append(" ((sys_userunavail_startdatetime BETWEEN @DateFrom AND @DateTo) OR (sys_userunavail_enddatetime BETWEEN @DateFrom AND @DateTo) OR (sys_userunavail_startdatetime < @DateFrom AND sys_userunavail_enddatetime > @DateTo)) ");
		// The range is widened to whole days, from midnight on the first day to 23:59:59 on the
		// last, so absences on the end day are included.
		DateTime dtFrom=DateTime.Parse(((DateTime)dpFrom.Value).ToShortDateString()+" 00:00:00");
		DateTime dtTo=DateTime.Parse(((DateTime)dpTo.Value).ToShortDateString()+" 23:59:59");
		cmd.Parameters.AddWithValue("@DateFrom",dtFrom);
		cmd.Parameters.AddWithValue("@DateTo",dtTo);

		//analyst
		if(sys_usernameH.Text!="")
		{
			sbSQLWhere.Append(" AND userunavail.sys_username = @sys_username");
			cmd.Parameters.AddWithValue("@sys_username",sys_usernameH.Text);
		}
		//group
		if(Convert.ToString(ViewState["group"])!="")
		{
			sbSQLWhere.Append(" AND useranalgroupdef.sys_analgroup = @sys_analgroup");
			cmd.Parameters.AddWithValue("@sys_analgroup",ViewState["group"].ToString());
		}
		//approver
		if(sys_approverH.Text!="")
		{
			sbSQLWhere.Append(" AND userunavail.sys_approver = @sys_approver");
			cmd.Parameters.AddWithValue("@sys_approver",sys_approverH.Text);
		}
		//status
		if(sys_status_idH.Text!="")
		{
			sbSQLWhere.Append(" AND userunavail.sys_status_id=@sys_status_id");
			cmd.Parameters.AddWithValue("@sys_status_id",sys_status_idH.Text);
		}

		//------------
		string strSQLWhere=sbSQLWhere.ToString();

		//get data
		StringBuilder sbCMD=new StringBuilder();

		sbCMD.Append("SELECT *, (AbsenceAnalyst.sys_forename + ' ' + AbsenceAnalyst.sys_surname) AS AnalystFullName,(Approver.sys_forename + ' ' + Approver.sys_surname) AS ApproverFullName ");
		// Groups come only from the user's default group rows (sys_userdefault=1); the filter
		// values themselves reach SQL only as parameters, and just fixed text is appended.
		sbCMD.Append("FROM userunavail LEFT JOIN [user] AS AbsenceAnalyst ON AbsenceAnalyst.sys_username=userunavail.sys_username LEFT JOIN [user] AS Approver ON Approver.sys_username=userunavail.sys_approver LEFT JOIN (SELECT * FROM useranalgroup WHERE sys_userdefault=1) AS useranalgroupdef ON userunavail.sys_username=useranalgroupdef.sys_username LEFT JOIN userunavailstatus ON dbo.userunavail.sys_status_id = userunavailstatus.sys_status_id WHERE ");
		sbCMD.Append(strSQLWhere);
		sbCMD.Append(" ORDER BY userunavail.sys_username");
		cmd.CommandText=sbCMD.ToString();

		// Stored in the field so UpdateList can bind it later in the same request.
		dsData= LayUtilDA.GetDSCMD(cmd);
	}
	protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
	{

	}
	private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
	{
	}
	private RadGrid SetDG()
	{
        dgResult.Visible = true;
        dgResult.EnableViewState = true;

		dgResult.AutoGenerateColumns = false;
        dgResult.AllowSorting = true;
        dgResult.GridLines = GridLines.None;
        dgResult.Skin = "Default";
		dgResult.ShowFooter = true;
		// Grouped rows are expanded and collapsed in the browser rather than by a round trip.
		dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;
		dgResult.ClientSettings.AllowDragToGroup=true;
		dgResult.ClientSettings.AllowColumnsReorder=true;
		dgResult.ClientSettings.AllowExpandCollapse=true;
		dgResult.ClientSettings.AllowGroupExpandCollapse=true;
		dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = true;
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        // Columns are cleared first because SetDG runs on every bind and would otherwise stack
        // duplicate columns.
        dgResult.Columns.Clear();

		AddColumn("sys_username",Application["appuserterm"].ToString(),"50px",HorizontalAlign.Center,false,dgResult);
		AddColumn("AnalystFullName",Application["appuserterm"].ToString()+ " Name","80px",HorizontalAlign.Center,false,dgResult);
        AddColumn("sys_analgroup", Application["appuserterm"].ToString() + " Group", "80px", HorizontalAlign.Center, false, dgResult);
		AddColumn("sys_userunavailreason_id","Type","50px",HorizontalAlign.Center,false,dgResult);	//CustColumn
		AddColumn("sys_status_name","Status","50px",HorizontalAlign.Center,false,dgResult);	//CustColumn
		AddColumn("ApproverFullName","Approver","50px",HorizontalAlign.Center,false,dgResult);	//CustColumn
		AddColumn("sys_userunavail_startdatetime","From","50px",HorizontalAlign.Center,false,dgResult);	//CustColumn
		AddColumn("sys_userunavail_enddatetime","To","50px",HorizontalAlign.Center,false,dgResult);	//CustColumn

		dgResult.ID = "dgResult";

		return dgResult;
	}
	private void UpdateList()
	{
		SetDG();
		dgResult.DataSource =dsData;
		dgResult.DataBind();
	}
	private void AddColumn(string strField, string strHeading, string strWidth, 
		HorizontalAlign align, bool bSum, RadGrid dgResult)
	{
        GridBoundColumn templateColumn = new GridBoundColumn();
        templateColumn.UniqueName = strField;
        // Each column is bound straight to its data field by name, so a name missing from the
        // query result fails at bind time.
        templateColumn.DataField = strField;
        
		templateColumn.HeaderText = strHeading;
        templateColumn.AllowFiltering = true;

		//Header
        templateColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;	//Horizontal
		//Items
        templateColumn.ItemStyle.HorizontalAlign = align;
		//Group Natural
		templateColumn.Groupable =false;
		//Width
        templateColumn.HeaderStyle.Width = new Unit(strWidth);
		dgResult.Columns.Add(templateColumn);
	}
	protected void imgRun_Click(object sender, ImageClickEventArgs e)
	{

	}
	//ReportModeGrid
	//old fashion
	private class GridCell : System.Web.UI.ITemplate
	{
		StatUserAbsence ParentPage;
		string strField;
		public GridCell(StatUserAbsence pPage,
		string field)
		{
			ParentPage = pPage;
			strField=field;
		}
		public void InstantiateIn(System.Web.UI.Control container)
		{
			// Each cell gets a Label whose text is filled from strField of the row's DataRowView
			// when the label data-binds.
			Label lb=new Label();
			lb.ID="lb"+strField;

			lb.DataBinding += new System.EventHandler(lb_DataBinding);

			container.Controls.Add(lb);
		}
		private void ctrl_DataBinding(object sender, EventArgs e)
		{
			HyperLink hl=(HyperLink)sender;
			GridDataItem dgItem=(GridDataItem)hl.NamingContainer;
            hl.Text = ((System.Data.DataRowView)dgItem.DataItem)[strField].ToString();
		}
		private void lb_DataBinding(object sender, EventArgs e)
		{
			Label lb=(Label)sender;
			GridDataItem dgItem=(GridDataItem)lb.NamingContainer;
            lb.Text = ((System.Data.DataRowView)dgItem.DataItem)[strField].ToString();
		}
	}
}
