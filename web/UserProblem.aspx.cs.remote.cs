/*
 * Builds a per-user problem list page from a stored XML layout: a paged, sortable grid plus a
 * filter drop-down, labels, links, images and field controls, each placed at absolute positions.
 * Every request loads the user's result-set XML and applies any column resize or move posted back
 * through hidden text boxes. It then walks the XML to create controls. For the result element, it
 * builds one SQL command from search, dashboard, group-queue or drop-down filter state, adds the
 * user's access restriction, counts the matching rows, fetches a single page and binds it. Sort
 * field, page index and page size are kept in session, so sort and pager events rebind from that
 * state. Grid cells come from a template that reads color and lookup caches filled just before
 * binding.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;
using ListItem = System.Web.UI.WebControls.ListItem;
using System.Text;
using Infragistics.WebUI.WebSchedule;
using System.Data.SqlTypes;
using static Infragistics.Web.UI.Framework.AppSettings;
using SortDirection = Infragistics.Web.UI.SortDirection;
using TemplateContainer = Infragistics.Web.UI.TemplateContainer;

/// <summary>
/// Page class whose fields act as per-request state shared by the methods. The caches (open
/// statuses, colors, lookup tables) and the last data command are filled while the controls are
/// built, and the sort and pager handlers later in the same request read them back.
/// </summary>
public class UserProblem : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.PlaceHolder phCtrls;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFilter;
    protected System.Web.UI.HtmlControls.HtmlGenericControl StyleArea;
    protected System.Web.UI.WebControls.TextBox textColNameH;
    protected System.Web.UI.WebControls.TextBox textColWidthH;
    protected System.Web.UI.WebControls.TextBox textMoveColH;
    protected System.Web.UI.WebControls.TextBox textTargetIndexH;
    protected System.Web.UI.WebControls.TextBox textHeightH;
    protected System.Web.UI.WebControls.TextBox textWidthH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Current filter value. GenDGControl reads it from the drop-down and turns an empty value into
    /// myassignedopen; SetAutoUrl puts it in the redirect URL.
    /// </summary>
    private string strFilter = "";
	/// <summary>
	/// Rows per page. Starts at the LayUtil default, is replaced by the layout's maxrows attribute
	/// in MyInit when that is numeric, and is replaced again by the session size in GetCurPageSize.
	/// The pager template reads it to build its size list.
	/// </summary>
	private int nPageSize = LayUtil.ResSetDefPageSize;
	/// <summary>
	/// Copied from the user's sys_autorefresh column in GenDGControl; a value of "0" is stored as
	/// an empty string.
	/// </summary>
	public string AutoRefresh = "";
	public string strAutoUrl = "";
	/// <summary>
	/// Text of the select command last built by GenDGControl, still holding the default ORDER BY
	/// clause, so UpdateDGData can swap in another sort and run it again.
	/// </summary>
	private string strDataCmdText = "";
	
	/// <summary>
	/// Per-user layout loaded in MyInit. CheckColsChange edits it, LoadCtrl walks its children, and
	/// ReBind walks it again.
	/// </summary>
	public XmlDocument xmlForm;
	public XmlNode dgNode;
	private Hashtable htReqType;
	/// <summary>
	/// Set of status IDs returned by ProblemDA.GetOpenStatus, keyed by the ID as a string with the
	/// value "true". Callers only test whether a lookup is non-null.
	/// </summary>
	private Hashtable htOpenStatus;
	/// <summary>
	/// Row background color per problem ID, filled by SetColor when the appcolorrow setting is
	/// "true" and read by GridCell through GetProblemColor.
	/// </summary>
	private Hashtable htProblemColor;
	/// <summary>
	/// Deadline-based color per problem ID used for the priority cell when row coloring is off; an
	/// empty string means no color.
	/// </summary>
	private Hashtable htPriorityColor;
	/// <summary>
	/// Status color per problem ID taken from the joined StatusColor column; used for the status
	/// cell when row coloring is off.
	/// </summary>
	private Hashtable htStatusColor;
	private Hashtable htImpact;
	private Hashtable htUrgency;
	/// <summary>
	/// Command object last built by GenDGControl, reused by UpdateDGData together with
	/// strDataCmdText when a sort event arrives.
	/// </summary>
	private SqlCommand cmdData;
    /// <summary>
    /// Culture string from session, passed to DateTime.ToString as the format for shifted date
    /// columns in GridCell.
    /// </summary>
    public string dateformat;
    /// <summary>
    /// Minutes added to date columns in GridCell when strbool is "true"; a negative value moves
    /// times earlier.
    /// </summary>
    public int timediff;
    /// <summary>
    /// Value of the applocaltime setting; only "true" turns on the date shift in GridCell.
    /// </summary>
    public string strbool;

    #region Properties from ASPX page
    /// <summary>
    /// Typed access to the request's profile object.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Typed access to the running application instance.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    #endregion
    private void Page_Init() {}

    /// <summary>
    /// Page entry point. It runs on every request, postbacks included, so the dynamically created
    /// grid and controls exist again before any event handler fires.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
	{
        LayUtil.CheckLoginUser(Session, Response);
        // Session["strculture"] and Session["UtcTimeset"] are read without null checks, so both
        // must already be set in the session by the time the page loads.
        dateformat = Session["strculture"].ToString();
        timediff = Convert.ToInt32(Session["UtcTimeset"]);
        strbool = SysDA.GetSettingValue("applocaltime", Application);

        // Both session keys are reset on every load of this list.
        Session["chkPrbdate"] = "";
        Session["assignedto"] = "";
		// When the apprpclevel setting is anything other than "true", the response ends here and
		// nothing is rendered.
		if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            Response.End();
            return;
        }

		// Only on the first request are the query-string values copied into ViewState. Postbacks
		// then keep them without the query string, and GenDGControl and LoadCtrl read them from
		// ViewState.
		if (!IsPostBack)
		{
			ViewState["back"] = LayUtil.GetQueryString(Request, "back");
			ViewState["user"] = LayUtil.GetQueryString(Request, "user");
			ViewState["searchsql"] = LayUtil.GetQueryString(Request, "searchsql");
			ViewState["analgroup"] = LayUtil.GetQueryString(Request, "analgroup");
			ViewState["dashborad"] = LayUtil.GetQueryString(Request, "dashborad");
			ViewState["owned"] = LayUtil.GetQueryString(Request, "owned");
			ViewState["status"] = LayUtil.GetQueryString(Request, "status");
			ViewState["action"] = LayUtil.GetQueryString(Request, "action");
			ViewState["today"] = LayUtil.GetQueryString(Request, "today");
			ViewState["escl"] = LayUtil.GetQueryString(Request, "escl");
			ViewState["srchcmd"] = LayUtil.GetQueryString(Request, "srchcmd");
			ViewState["filter"] = LayUtil.GetQueryString(Request, "filter");

			ViewState["groupque"] = LayUtil.GetQueryString(Request, "groupque");
			ViewState["unassgn"] = LayUtil.GetQueryString(Request, "unassgn");
			ViewState["assigned"] = LayUtil.GetQueryString(Request, "assigned");

			// Stores the return URL for other pages before any controls are built.
			SetPageBack();
			WebDropDown ddFilter = this.ddFilter as WebDropDown;
			// The blank item sits at index 0. LoadCtrl selects it for search and dashboard lists,
			// and GenDGControl treats its empty value as myassignedopen.
			DropDownItem newItem = new DropDownItem("", "");
			ddFilter.Items.Add(newItem);
			// Item values are the exact strings compared in GenDGControl's filter branch; renaming
			// one means changing the matching comparison there as well.
			newItem = new DropDownItem("My Assigned Problems(Open)", "myassignedopen");
			ddFilter.Items.Add(newItem);

			newItem = new DropDownItem("Unassigned Problems", "unassigned");
			ddFilter.Items.Add(newItem);
            
			newItem = new DropDownItem("My Assigned Problems(All)", "myassignedall");
            ddFilter.Items.Add(newItem);

            newItem = new DropDownItem("Assigned Problems In My Group(Open)", "mygroupassginedopen");
            ddFilter.Items.Add(newItem);
			newItem = new DropDownItem("Unassigned Problems In My Group(Open)", "mygroupunassginedopen");
            ddFilter.Items.Add(newItem);

            newItem = new DropDownItem("Assigned Problems In My Group(All)", "mygroupassginedall");
            ddFilter.Items.Add(newItem);
            newItem = new DropDownItem("Unassigned Problems In My Group(All)", "mygroupunassginedall");
            ddFilter.Items.Add(newItem);
			newItem = new DropDownItem("Unassigned Problems In My Group(Open) & My Assigned Problems(Open)", "mygroupunassginedandmyassignedopen");
            ddFilter.Items.Add(newItem);

			newItem = new DropDownItem("Problems Oustside SLA", "outsla");
            ddFilter.Items.Add(newItem);

			newItem = new DropDownItem("Problems at Level 1", "escl1");
			ddFilter.Items.Add(newItem);
			newItem = new DropDownItem("Problems at Level 2", "escl2");
			ddFilter.Items.Add(newItem);
			newItem = new DropDownItem("Problems at Level 3", "escl3");
			ddFilter.Items.Add(newItem);

			newItem = new DropDownItem("All Open Problems", "allopen");
			ddFilter.Items.Add(newItem);
			newItem = new DropDownItem("All Problems", "all");
            ddFilter.Items.Add(newItem);

            // Shows the list as a plain drop-down.
            ddFilter.DisplayMode = DropDownDisplayMode.DropDown;
		}

		// MyInit is called outside the IsPostBack check, so the layout is loaded and the controls
		// are rebuilt on every request.
		MyInit();
	}

	/// <summary>
	/// Order matters here. The layout must be loaded before CheckColsChange edits it, and
	/// htOpenStatus must be filled before LoadCtrl binds the grid, because SetColor and GridCell's
	/// open/close icon look status IDs up in it.
	/// </summary>
	private void MyInit()
	{
		xmlForm = FormXMLUtil.LoadResultSetXML("sys_problem_resultset_xml", Session["User"].ToString());

		// Reads maxrows from the first resultset element. For example "25" makes the default page
		// size 25, while an empty or non-numeric value keeps the LayUtil default.
		string strMaxRows = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
		
		if (LayUtil.IsNumeric(strMaxRows))
			nPageSize = int.Parse(strMaxRows);

		// Applies any pending width or column-order change to xmlForm before the grid is generated
		// from it.
		CheckColsChange();

		// Filled only while null, so at most once per page instance, which is once per request.
		// Hashtable.Add throws on a duplicate key, so the returned status IDs must be unique.
		if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet ds = ProblemDA.GetOpenStatus();

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow rv in ds.Tables[0].Rows)
                {
                    htOpenStatus.Add(rv["sys_problem_status_ID"].ToString(), "true");
                }
            }
        }
		

		// Passing false means a postback does not force the filter drop-down's selection back to
		// strFilter.
		LoadCtrl(false);
	}

    /// <summary>
    /// Builds the list's own URL, always with back=true. For example, a query of "filter=allopen"
    /// becomes "UserProblem.aspx?filter=allopen&amp;back=true", and an empty query becomes
    /// "UserProblem.aspx?back=true".
    /// </summary>
    private void SetPageBack()
    {
        string strQS = Request.QueryString.ToString();
        if (strQS.IndexOf("back=true") == -1)
        {
            if (strQS != "")
                strQS += "&";

            strQS += "back=true";
        }

        // The same URL goes into both ProblemList and ButtonBack.
        Session["ProblemList"] = "UserProblem.aspx?" + strQS;
        Session["ButtonBack"] = Session["ProblemList"];
    }

	/// <summary>
	/// Returns the saved sort key, or an empty string when none is stored. The nine date keys lose
	/// their last two characters so that they name the real column, for example "sys_resolvedt"
	/// becomes "sys_resolve".
	/// </summary>
	private string GetSortField()
	{
		string strCol = "";

		if (Session["ProblemSortField"] != null)
		{
			strCol = Session["ProblemSortField"].ToString();

			if (strCol == "sys_problemdatedt" || strCol == "sys_problem_closedatedt" || strCol == "sys_resolvedt" ||
				strCol == "sys_escalate1dt" || strCol == "sys_escalate2dt" || strCol == "sys_escalate3dt" ||
				strCol == "sys_responddt" || strCol == "sys_closedonscheduledt" || strCol == "sys_problemdatereopeneddt" )
			{
				strCol = strCol.Remove(strCol.Length -2);
			}


		}

		return strCol;
	}

	/// <summary>
	/// Session["ProblemSortAsc"] holds the boxed SortDirection saved by dgResult_ColSorted; when
	/// nothing is saved the direction is Ascending.
	/// </summary>
	private SortDirection GetSortAsc()
	{
		SortDirection asc = SortDirection.Ascending;

		if (Session["ProblemSortAsc"] != null)
		{
			asc = (SortDirection)Session["ProblemSortAsc"];
		}

		return asc;
	}

	/// <summary>
	/// Page number saved by the pager, or 0 when absent or non-numeric. GetPageSize later treats
	/// any value below 1 as page 1.
	/// </summary>
	private int GetCurPageIndex()
	{
		int nPageIndex = 0;

		if (Session["ProblemListPage"] != null)
		{
			string strPageIndex = Session["ProblemListPage"].ToString();

			if (LayUtil.IsNumeric(strPageIndex))
			{
				nPageIndex = int.Parse(strPageIndex);
			}
		}

		return nPageIndex;
	}

	/// <summary>
	/// Besides returning the size, this overwrites the nPageSize field with the numeric session
	/// value, so later readers of nPageSize, such as the pager template, see it too.
	/// </summary>
	private int GetCurPageSize()
	{
		if (Session["ProblemListPageSize"] != null)
		{
			string strPageSize = Session["ProblemListPageSize"].ToString();

			if (LayUtil.IsNumeric(strPageSize))
				nPageSize = int.Parse(strPageSize);

		}

		return nPageSize;
	}

	/// <summary>
	/// Forgets the saved sort field and page number. Sort direction and page size stay in session.
	/// </summary>
	private void ClearBackSession()
	{
		Session["ProblemSortField"] = null;
		Session["ProblemListPage"] = null;
	}

	/// <summary>
	/// Applies layout changes sent back from the client through hidden text boxes. Each box is
	/// emptied once used so the same change is not applied on the next postback. The edited XML is
	/// saved for the user only when something arrived.
	/// </summary>
	private void CheckColsChange()
	{
		string strWidth = textWidthH.Text;
		string strHeight = textHeightH.Text;
		string strColName = textColNameH.Text;
		string strColWidth = textColWidthH.Text;
		string strMoveCol = textMoveColH.Text;
		string strTargetIndex = textTargetIndexH.Text;

		bool bChanged = false;
		// Any non-empty width, height, column name or moved column counts as a change and triggers
		// the save below.
		if (strWidth != "" || strHeight != "" || strColName != "" || strMoveCol != "")
			bChanged = true;

		if (strWidth != "")
		{
			// The grid width is written to the first resultset element; GenDG later reads it when
			// it builds the grid.
			LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width", strWidth);
			textWidthH.Text = "";
		}
		if (strHeight != "")
		{
			textHeightH.Text = "";
		}

		if (strColName != "" || strMoveCol != "")
		{
			// Works only on the first child whose name starts with "result"; the break at the end
			// stops after that element.
			foreach (XmlNode child in xmlForm.DocumentElement.ChildNodes)
			{
			    if (child.Name.Substring(0, 6).ToLower() == "result")
			    {
			        if (strColName != "")
			        {
			            foreach (XmlElement nodeCol in child.ChildNodes)
			            {
			                // Columns are matched by their inner text, which is the field name,
			                // and every matching column element gets the new width.
			                if (nodeCol.InnerText == strColName)
			                {
			                    nodeCol.SetAttribute("width", strColWidth);
			                }
			            }

			            textColNameH.Text = "";
			        }
			        if (strMoveCol != "")
			        {
			            // Index "0" means move the column to the front: it is removed, then
			            // inserted before whatever is now the first child.
			            if (strTargetIndex == "0")
			            {
			                //Insert before first position
			                foreach (XmlElement nodeCol in child.ChildNodes)
			                {
			                    if (nodeCol.InnerText == strMoveCol)
			                    {
			                        child.RemoveChild(nodeCol);
			                        child.InsertBefore((XmlNode)nodeCol, child.ChildNodes[0]);
			                        break;
			                    }
			                }
			            }
			            else
			            {
			                //Insert after target position
			                XmlNode targetNode = child.ChildNodes[int.Parse(strTargetIndex) - 1];

			                foreach (XmlElement nodeCol in child.ChildNodes)
			                {
			                    if (nodeCol.InnerText == strMoveCol)
			                    {
			                        if (targetNode == nodeCol)
			                        {
			                            //No need to move
			                            break;
			                        }
			                        child.RemoveChild(nodeCol);
			                        child.InsertAfter((XmlNode)nodeCol, targetNode);
			                        break;
			                    }
			                }
			            }

			            textMoveColH.Text = "";
			        }
			        break;
			    }
			}
		}
		if (bChanged)
		{
			// Stores the whole edited layout for this user under "problem", so the next load in
			// MyInit returns it.
			FormDesignerDA.SaveUserRessetForm("problem", Session["User"].ToString(), xmlForm.InnerXml);
		}
	}

	protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
	{
	}

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
    }

    /// <summary>
    /// Saves the first sorted column's key and direction in session, then reruns the list query.
    /// UpdateDGData depends on cmdData having been built earlier in this same request by Page_Load.
    /// </summary>
    protected void dgResult_ColSorted(object sender, Infragistics.Web.UI.GridControls.SortingEventArgs e)
	{
		WebDataGrid dgResult = (WebDataGrid)sender;
		Session["ProblemSortField"] = ((ControlDataField)e.SortedColumns[0].Column).Key;
		Session["ProblemSortAsc"] = e.SortedColumns[0].SortDirection;

		UpdateDGData(dgResult);
	}

	/// <summary>
	/// Reruns the last data command with the saved sort. For a sort on "sys_problemdatedt"
	/// descending, the key becomes "sys_problemdate" and the clause becomes "(ORDER BY
	/// sys_problemdate desc) as RowIndex". Row numbering, and with it the rows that fall on the
	/// current page, then follows the chosen sort.
	/// </summary>
	private void UpdateDGData(WebDataGrid dg)
	{
		SqlCommand dataCmd = cmdData;

		string strCmd = strDataCmdText;
		string strSortField = GetSortField();
		SortDirection strSortDir = GetSortAsc();


        string strSortAsc="";
		if (strSortField != "")
		{
            strSortAsc = "";
            if (strSortDir == SortDirection.Ascending)
                strSortAsc = strSortField + " asc";
            else
                strSortAsc = strSortField + " desc";

            // Replace only matches when the text still holds the exact default clause from
            // GenDGControl's strTable; otherwise the command runs unchanged.
            dataCmd.CommandText = strCmd.Replace("(ORDER BY sys_problem_id desc) as RowIndex", "(ORDER BY " + strSortAsc + ") as RowIndex");
            
        }

        DataSet ds = LayUtilDA.GetDSCMD(dataCmd);
		// Colors must be cached before DataBind, because GridCell reads them as each cell is
		// instantiated.
		SetColor(ds);
        // The sort arrow is shown only when the grid has a column with that key. The DefaultView
        // sort then orders the rows already fetched for this page.
        if (strSortField != "" && dg.Columns.FromKey(strSortField) != null)
		{
			dg.Behaviors.Sorting.SortedColumns.Add(strSortField, strSortDir);
            string strDir = strSortDir.ToString();
			string strOne = "";
			if (strDir == "Ascending")
			{
				strOne = "asc";
			}
			else if (strDir == "Descending")
			{
				strOne = "desc";
			}
			if (ds.Tables[0].Rows.Count > 0)
			{
                ds.Tables[0].DefaultView.Sort = strSortField + " " + strOne;
            }
        }

        dg.DataSource = ds.Tables[0].DefaultView;
        dg.DataBind();
        // Makes the whole grid render again on the asynchronous response.
        dg.RequestFullAsyncRender();

    }

	/// <summary>
	/// Saves the grid's current page index in session; the pager template calls this after it
	/// changes pages.
	/// </summary>
	protected void dgResult_PageIndexChanged(object sender)
	{
		WebDataGrid dgResult = (WebDataGrid)sender;
        Session["ProblemListPage"] = dgResult.Behaviors.Paging.PageIndex;
    }

	/// <summary>
	/// Saves the grid's page size in session; the pager template calls this after the size
	/// drop-down changes.
	/// </summary>
	public void dgResult_PageSizeChanged(object sender)
	{
		WebDataGrid dgResult = (WebDataGrid)sender;
        Session["ProblemListPageSize"] = dgResult.Behaviors.Paging.PageSize;
    }

	/// <summary>
	/// Creates the result grid with view state off, so its columns and data are rebuilt and rebound
	/// on every request. Resize and move events call the named client functions. A finished resize
	/// also posts back, which lets CheckColsChange store the new width. Each child element of the
	/// layout node becomes one column through AddColumn.
	/// </summary>
	private WebDataGrid GenDG(XmlElement child, bool bInTab)
	{
		WebDataGrid dgResult = new WebDataGrid();

        dgResult.EnableViewState = false;
		dgResult.EnableDataViewState = false;
		dgResult.AutoGenerateColumns = false;

        dgResult.Behaviors.CreateBehavior<Paging>();
		dgResult.Behaviors.CreateBehavior<ColumnResizing>();
		dgResult.Behaviors.CreateBehavior<ColumnMoving>();
		dgResult.Behaviors.CreateBehavior<Sorting>();
		

		dgResult.Behaviors.CreateBehavior<EditingCore>();
		// Automatic create, update and delete is switched off on the editing behavior.
		dgResult.Behaviors.EditingCore.AutoCRUD = false;
        dgResult.Behaviors.ColumnMoving.ColumnMovingClientEvents.HeaderDropped = "dgResult_ColDropped";
		dgResult.Behaviors.ColumnResizing.ColumnResizingClientEvents.ColumnResized = "dgResult_ColResized";

        dgResult.Behaviors.Sorting.ColumnSorted += dgResult_ColSorted;

		dgResult.Behaviors.ColumnResizing.AutoPostBackFlags.ColumnResized = true;
		dgResult.EmptyRowsTemplate = new MyEmptyRowsTemplate("No Problem");
        dgResult.Font.Name = Application["appfont"].ToString();
		dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
		dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
		// Width and height come from the layout element when numeric, in pixels; otherwise the
		// grid keeps its default size.
		string strWidth = child.GetAttribute("width");
		if (LayUtil.IsNumeric(strWidth))
            dgResult.Width = new Unit(strWidth + "px");

		string strHeight = child.GetAttribute("height");
		if (LayUtil.IsNumeric(strHeight))
			dgResult.Height = new Unit(strHeight + "px");

		foreach (XmlElement colNode in child.ChildNodes)
		{
			AddColumn(colNode, dgResult);
		}
		// The fixed ID is what the resizing extender in GenDGControl targets through dg.ID.
		dgResult.ID = "dgResult";
		return dgResult;
	}

	/// <summary>
	/// Empties the query-derived ViewState keys so that the next GenDGControl pass skips the search
	/// and dashboard branches. The groupque, unassgn, assigned and filter keys keep their values.
	/// </summary>
	private void ClearVwState()
	{
		ViewState["back"] = "";
		ViewState["user"] = "";
		ViewState["searchsql"] = "";
		ViewState["analgroup"] = "";
		ViewState["dashborad"] = "";
		ViewState["owned"] = "";
		ViewState["status"] = "";
		ViewState["action"] = "";
		ViewState["today"] = "";
		ViewState["escl"] = "";
		ViewState["srchcmd"] = "";

	}

	/// <summary>
	/// Builds the SQL for the list, runs a count and a one-page select, binds the grid and places
	/// it with a pager inside a tab container under ctrlRoot. The WHERE part comes from exactly one
	/// source, chosen in this order: a saved search, a dashboard link, a group queue, or the filter
	/// drop-down. The user's access restriction is then appended to it.
	/// </summary>
	private void GenDGControl(System.Xml.XmlElement child, Control ctrlRoot)
	{
		DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());

		// With no user row the method returns early, and no grid or pager is added.
		if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0) {
			return;
		}

		AutoRefresh = dsUser.Tables[0].Rows[0]["sys_autorefresh"].ToString();
		if (AutoRefresh == "0")
		{
			AutoRefresh = "";
		}

		string strWhere = "";
		SqlCommand cmd = null;
		SqlParameter param;
		// The pieces fit together as "Select COUNT(*) From " + strTable + conditions + ") as
		// InnerTable". strTable opens the derived table with "(" and numbers its rows with
		// ROW_NUMBER, which the select step later filters by RowIndex.
		string strCntCmd = " Select COUNT(*) From ";
		string strSlcCmd = " Select * From ";
        string strTable = "(SELECT Top 100 percent problem.*,ROW_NUMBER() OVER (ORDER BY sys_problem_id desc) as RowIndex,(SELECT problemstatus.sys_problem_status FROM [problemstatus] WHERE problemstatus.sys_problem_status_id=problem.sys_problem_status) As Status, (SELECT sys_problem_statusforcecolor FROM problemstatus WHERE sys_problem_status_id=problem.sys_problem_status) As StatusForceColor, (SELECT sys_problem_statuscolor FROM problemstatus WHERE sys_problem_status_id=problem.sys_problem_status) As StatusColor, (SELECT Count(sys_action_id) FROM [action] WHERE action.sys_problem_id = problem.sys_problem_id) As [ActionCount], (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_problem_id = problem.sys_problem_id) As [CommentCount], (SELECT count(comments.sys_comment_id) FROM comments INNER JOIN commentsviewed ON comments.sys_comment_id = commentsviewed.sys_comment_id WHERE commentsviewed.sys_username = @strUser AND comments.sys_problem_id = problem.sys_problem_id) As [ReadCommentCount] FROM problem ";
        
		// strActive matches statuses whose sys_problem_suspend is not 2. strOpen matches status 0
		// or statuses whose suspend flag equals 2.
		string strActive = " (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
		string strOpen = " (sys_problem_status=0 OR sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=2))";
		// Records whether strWhere already contains a WHERE, so the access clause further down is
		// joined with AND instead of starting with WHERE.
		bool bNeedAnd = true;

		// Saved-search branch. It needs both the searchsql marker and the session command. The
		// session command is cloned so the CommandText and parameter changes below leave the
		// stored one untouched, and its text is appended after strTable as the condition part.
		if (ViewState["searchsql"] != null && ViewState["searchsql"].ToString() != "" && Session["ProblemSrchCmd"] != null)
		{
			if (Session["ProblemSrchCmd"] != null)
			{
				SqlCommand dataCmd = (SqlCommand)Session["ProblemSrchCmd"];
				cmd = dataCmd.Clone();
				strWhere = cmd.CommandText;
				if (strWhere == "")
					bNeedAnd = false;
				else
					bNeedAnd = true;


				strWhere = strTable + strWhere;
			}
		}
		else if (ViewState["dashborad"] != null && ViewState["dashborad"].ToString() != "")
		{
			//coming from dashboard
			if (ViewState["srchcmd"].ToString() == "true" && Session["ProblemDashboardCmd"] != null)
			{
				SqlCommand dataCmd = (SqlCommand)Session["ProblemDashboardCmd"];
				cmd = dataCmd.Clone();
				strWhere = cmd.CommandText;
				if (strWhere == "")
					bNeedAnd = false;
				else
					bNeedAnd = true;

                strWhere = strTable + strWhere;
			}
			else
			{
				cmd = new SqlCommand();
				cmd.CommandType = CommandType.Text;

				if (ViewState["user"] != null && ViewState["user"].ToString() != "")
				{
					//dash user
					string strUser = ViewState["user"].ToString();
					// A user of "!" means unassigned work. analgroup "" means problems with no
					// group. "!" means the whole site, split by the assigned flag. Any other value
					// names a group, passed as @strGrp.
					if (strUser == "!")
					{
						//unassigned
						string strGrp = ViewState["analgroup"].ToString();
						if (strGrp == "")
						{
							//with no group
							strWhere = strTable + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup Is Null AND" + strActive;
							bNeedAnd = true;
						}
						else if (strGrp == "!")
						{
							//whole site
							string strAssigned = ViewState["assigned"].ToString();
							if (strAssigned == "false")
							{
								//with no group
								strWhere = strTable + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup Is Null AND" + strActive;
								bNeedAnd = true;
							}
							else
							{
								strWhere = strTable + " WHERE sys_assignedto Is Not Null AND" + strActive;
								bNeedAnd = true;
							}
						}
						else
						{
							//with group
							string strAssigned = ViewState["assigned"].ToString();
							if (strAssigned == "false")
							{
								strWhere = strTable + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup =@strGrp AND" + strActive;
								param = new SqlParameter();
								param.ParameterName = "@strGrp";
								param.Direction = ParameterDirection.Input;
								param.Value = strGrp;
								cmd.Parameters.Add(param);

								bNeedAnd = true;
							}
							else
							{
								strWhere = strTable + " WHERE sys_assignedto Is Not Null AND sys_assignedtoanalgroup =@strGrp AND" + strActive;
								param = new SqlParameter();
								param.ParameterName = "@strGrp";
								param.Direction = ParameterDirection.Input;
								param.Value = strGrp;
								cmd.Parameters.Add(param);
								bNeedAnd = true;
							}

						}
					}
					else
					{
						//User Himself
						if (Session["User"].ToString() != strUser)
							return;

						strWhere = strTable + "WHERE sys_assignedto=@strUser AND " + strActive;
						bNeedAnd = true;
					}
				}
				else if (ViewState["status"] != null && ViewState["status"].ToString() != "")
				{
					//status dash
					if (ViewState["status"].ToString() == "hold")
					{
						strWhere = strTable + " WHERE sys_problem_status in (SELECT sys_problem_status_id FROM [problemstatus] WHERE [sys_problem_suspend]=1)";
					}
					else
					{
						strWhere = strTable + " WHERE " + strActive;
					}

					bNeedAnd = true;
				}
				else if (ViewState["action"] != null && ViewState["action"].ToString() != "")
				{
					//action dash
					if (ViewState["action"].ToString() == "close" && ViewState["today"].ToString() != "")
					{
						//closed today
                        strWhere = strTable + "WHERE DATEDIFF(D,sys_problem_closedate, GETDATE())=0 AND " + strOpen;
					}
					else if (ViewState["action"].ToString() == "log" && ViewState["today"].ToString() != "")
					{
						//logged today
                        strWhere = strTable + "WHERE DATEDIFF(D,sys_problemdate, GETDATE())=0";
                        
					}
					bNeedAnd = true;
				}
				else if (ViewState["escl"] != null && ViewState["escl"].ToString() != "")
				{
					//escalation dash
					string strGroup = ViewState["escl"].ToString();
					if (strGroup == "4")
					{
						strWhere = strTable + "WHERE sys_resolve<getdate() AND " + strActive;
					}
					else if(strGroup == "3")
					{
						strWhere = strTable + "WHERE (sys_escalate3<getdate() AND ((sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_resolve is NULL) )) AND " + strActive;
					}
					else if(strGroup == "2")
					{
						strWhere = strTable + "WHERE (sys_escalate2<getdate() AND ((sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NULL) )) AND " + strActive;
					}
                    else if (strGroup == "1")
					{
						strWhere = strTable + "WHERE ( sys_escalate1<getdate() AND ((sys_escalate2 is NOT NULL AND sys_escalate2>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NULL) )) AND " + strActive;
					}
					bNeedAnd = true;
				}
				else if(ViewState["owned"] != null && ViewState["owned"].ToString() != "")
				{
					// Problems logged by the owned user, passed as @strOwned, in active statuses.
					strWhere = strTable + "WHERE sys_loggedby=@strOwned AND " + strActive;
					param = new SqlParameter();
					param.ParameterName = "@strOwned";
					param.Direction = ParameterDirection.Input;
					param.Value = ViewState["owned"].ToString();
					cmd.Parameters.Add(param);
					bNeedAnd = true;
				}
				else if (ViewState["homesite"] != null && ViewState["homesite"].ToString() != "")
				{
					// Builds an OR list with one parameter per site of the user. Two sites give "
					// AND (sys_siteid='' OR sys_siteid=@strSite0 OR sys_siteid=@strSite1) ". When
					// the user has no sites, the string stays empty.
					DataSet dsUserSite = UserDA.GetUserSites(Session["User"].ToString());
					string strUserSiteWhere = "";
					if (dsUserSite != null && dsUserSite.Tables.Count>0 && dsUserSite.Tables[0].Rows.Count>0)
					{
						strUserSiteWhere = " AND (sys_siteid=''";
						int nSite = 0;
						foreach (DataRow row in dsUserSite.Tables[0].Rows)
						{
							string strSiteParam = "@strSite" + nSite;
							strUserSiteWhere += " OR sys_siteid=" + strSiteParam;
							cmd.Parameters.AddWithValue(strSiteParam, row["sys_siteid"].ToString());
							nSite++;
						}
						strUserSiteWhere += ") ";
					}

					// Builds the same kind of list over the user's groups, using @strUserGrp0,
					// @strUserGrp1 and so on; problems whose group is an empty string always
					// match.
					string strUserGrpWhere = "";
					DataSet dsUsersGrp = UserDA.GetUserGrps(Session["User"].ToString());
					if (dsUsersGrp != null && dsUsersGrp.Tables.Count>0 && dsUsersGrp.Tables[0].Rows.Count>0)
					{
						strUserGrpWhere = " AND (sys_assignedtoanalgroup=''";
						int nGrp = 0;
						foreach (DataRow row in dsUsersGrp.Tables[0].Rows)
						{
							string strGrpParam = "@strUserGrp" + nGrp;
							strUserGrpWhere += " OR sys_assignedtoanalgroup=" + strGrpParam;
							cmd.Parameters.AddWithValue(strGrpParam, row["sys_analgroup"].ToString());
							nGrp++;
						}
						strUserGrpWhere += ") ";
					}

					
					// The homesite value chooses which list is used and whether only active
					// statuses are kept.
					string strHomeSite = ViewState["homesite"].ToString();
					if (strHomeSite == "openmy")
					{
						strWhere = strTable + "WHERE " + strActive + strUserSiteWhere;
						bNeedAnd = true;
					}
					else if (strHomeSite == "allmy")
					{
						strWhere = strTable + "WHERE " + strUserSiteWhere;
						bNeedAnd = true;
					}
					else if (strHomeSite == "assignedmygroup")
					{
						strWhere = strTable + "WHERE sys_assignedto IS NOT NULL " + strUserGrpWhere;
						bNeedAnd = true;
					}
					else if (strHomeSite == "unassignedmygroup")
					{
						strWhere = strTable + "WHERE sys_assignedto IS NULL " + strUserGrpWhere;
						bNeedAnd = true;
					}
					else if (strHomeSite == "assignedmygroupopen")
					{
						strWhere = strTable + "WHERE sys_assignedto IS NOT NULL AND " + strActive + strUserGrpWhere;
						bNeedAnd = true;
					}
					else if (strHomeSite == "unassignedmygroupopen")
					{
						strWhere = strTable + "WHERE sys_assignedto IS NULL AND " + strActive + strUserGrpWhere;
						bNeedAnd = true;
					}					
				}
				else
				{
					// A dashboard link with none of the keys above shows every active problem.
					strWhere = strTable + "WHERE " + strActive;
					bNeedAnd = true;
				}
			}
		}
		else if (ViewState["groupque"].ToString() == "true")
		{
			cmd = new SqlCommand();
			cmd.CommandType = CommandType.Text;

			if (ViewState["unassgn"].ToString() == "true")
			{
				//unassigned
				string strGrp = ViewState["analgroup"].ToString();
				if (strGrp != "")
				{
					//group
					strWhere = strTable + " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup=@strGrp) AND " + strActive;

					param = new SqlParameter();
					param.ParameterName = "@strGrp";
					param.Direction = ParameterDirection.Input;
					param.Value = strGrp;
					cmd.Parameters.Add(param);
				}
				else
				{
					//with no group
					strWhere = strTable + " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strActive;
				}
			}
			else
			{
				//Assigned
				string strGrp = ViewState["analgroup"].ToString();
				if (strGrp != "")
				{
					//with group
					strWhere = strTable + " WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup=@strGrp) AND " + strActive;
					param = new SqlParameter();
					param.ParameterName = "@strGrp";
					param.Direction = ParameterDirection.Input;
					param.Value = strGrp;
					cmd.Parameters.Add(param);
				}
				else
				{
					//with no group
					strWhere = strTable + " WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strActive;
				}
			}
			bNeedAnd = true;
		}
		else
		{
			// Drop-down filter branch. The blank item, or no selection, falls back to the user's
			// open assigned problems.
			strFilter = ddFilter.SelectedValue;

			if (strFilter == "") strFilter = "myassignedopen";

			cmd = new SqlCommand();
			cmd.CommandType = CommandType.Text;

			if (strFilter == "myassignedopen")
			{
				//My Assigned Problems(Open)
				strWhere = strTable + "WHERE sys_assignedto=@strUser AND " + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "myownedopen")
			{
				//My Owned Problems(Open)
				strWhere = strTable + "WHERE sys_loggedby=@strOwned AND " + strActive;
				param = new SqlParameter();
				param.ParameterName = "@strOwned";
				param.Direction = ParameterDirection.Input;
				param.Value = Session["User"].ToString();
				cmd.Parameters.Add(param);
				bNeedAnd = true;
			}
			else if (strFilter == "unassigned")
			{
				//Unassigned Problems
				strWhere = strTable + "WHERE sys_assignedto Is Null AND " + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "myassignedall")
			{
				//My Assigned Problems(All)
				strWhere = strTable + "WHERE sys_assignedto=@strUser";
				bNeedAnd = true;
			}
			else if (strFilter == "myownedall")
			{
				//My Owned Problems(All)
				strWhere = strTable + "WHERE sys_loggedby=@strOwned";
				param = new SqlParameter();
				param.ParameterName = "@strOwned";
				param.Direction = ParameterDirection.Input;
				param.Value = Session["User"].ToString();
				cmd.Parameters.Add(param);
				bNeedAnd = true;
			}
            else if (strFilter == "mygroupassginedopen")
            {
                //Assigned Problems In My Group(Open)
				strWhere = strTable + "WHERE sys_assignedto Is Not Null AND sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser) AND " + strActive;
				bNeedAnd = true;
            }
            else if (strFilter == "mygroupunassginedopen")
            {
                //Unassigned Problems In My Group(Open)
				strWhere = strTable + "WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser) AND " + strActive;
				bNeedAnd = true;
            }
            else if (strFilter == "mygroupassginedall")
            {
                //Assigned Problems In My Group(All)
				strWhere = strTable + "WHERE sys_assignedto Is Not Null AND sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)";
				bNeedAnd = true;
            }
            else if (strFilter == "mygroupunassginedall")
            {
                //Unassigned Problems In My Group(All)
				strWhere = strTable + "WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)";
				bNeedAnd = true;
            }
			else if (strFilter == "mygroupunassginedandmyassignedopen")
            {
                //Unassigned Problems In My Group(Open) & My Assigned Problems(Open)
				strWhere = strTable + "WHERE (sys_assignedto = @strUser or sys_assignedto Is Null AND sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) AND " + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "mysiteopen")
			{
				//Problems In My Site(Open)
				strWhere = strTable + "WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) AND " + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "mysiteall")
			{
				//Problems In My Site(All)
				strWhere = strTable + "WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser)";
				bNeedAnd = true;
			}

			else if (strFilter == "outsla")
			{
				//Problems Oustside SLA
				strWhere = strTable + "WHERE sys_resolve<getdate() AND " + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "escl3")
			{
				//Problems at Level 3
				strWhere = strTable + "WHERE (sys_escalate3<getdate() AND ((sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_resolve is NULL) )) AND " + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "escl2")
			{
				//Problems at Level 2
				strWhere = strTable + "WHERE (sys_escalate2<getdate() AND ((sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NULL) )) AND" + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "escl1")
			{
				//Problems at Level 1
				strWhere = strTable + "WHERE ( sys_escalate1<getdate() AND ((sys_escalate2 is NOT NULL AND sys_escalate2>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NULL) )) AND " + strActive;
				bNeedAnd = true;
			}
			
            else if (strFilter == "allopen")
			{
				//All Open Problems
				strWhere = strTable + "WHERE " + strActive;
				bNeedAnd = true;
			}
			else if (strFilter == "all")
			{
				// "all" adds no WHERE at all, so bNeedAnd is false and an access clause would
				// start with WHERE.
				strWhere = strTable;
				bNeedAnd = false;
			}
		}


		// Access level from the user row. "1" limits the list to problems the user logged or is
		// assigned, "3" to the user's groups, and "2" to either. Any other value adds no
		// restriction.
		string strAccess = dsUser.Tables[0].Rows[0]["sys_problemaccess"].ToString();
		if (strAccess == "1")
		{
			if (bNeedAnd)
				strWhere += " AND ";
			else
				strWhere += " WHERE ";

            strWhere += "(sys_loggedby= @strUser OR sys_assignedto = @strUser) ";
			bNeedAnd = true;
		}
		else if (strAccess == "3")
		{
			if (bNeedAnd)
				strWhere += " AND ";
			else
				strWhere += " WHERE ";

            strWhere += "(sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) ";
			bNeedAnd = true;
		}
		else if (strAccess == "2")
		{
			if (bNeedAnd)
				strWhere += " AND ";
			else
				strWhere += " WHERE ";

            strWhere += "(sys_loggedby= @strUser OR sys_assignedto=@strUser OR sys_assignedtoanalgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) ";
			bNeedAnd = true;
		}

		// @strUser is always added last, so every branch above may reference it without adding the
		// parameter itself.
		param = new SqlParameter();
		param.ParameterName = "@strUser";
		param.Direction = ParameterDirection.Input;
		param.Value = Session["User"].ToString();
		cmd.Parameters.Add(param);

		CustomPager pger;
		// The grid and pager are wrapped in a single headerless tab placed absolutely at the
		// result element's top and left.
		WebTab tabProblem = new WebTab();
		tabProblem.Tabs.Clear();

		tabProblem.EnableOverlappingTabs = true;
		tabProblem.BorderStyle = BorderStyle.None;
		tabProblem.VisibleHeader = false;
		tabProblem.ID = "ProblemTabs";
		tabProblem.BorderWidth = new Unit("0px");
		tabProblem.BorderColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));

		tabProblem.Style["Top"] = child.GetAttribute("top") + "px";
		tabProblem.Style["Left"] = child.GetAttribute("left") + "px";
		tabProblem.Style["Position"] = "absolute";
		ContentTabItem cti = new ContentTabItem();
		cti.BorderStyle = BorderStyle.None;
		cti.AutoSize = Infragistics.Web.UI.DefaultableBoolean.True;

		WebDataGrid dg = GenDG(child, false);

		tabProblem.Width = dg.Width;
		// The pager's current page and size come from session, and its events save new values and
		// rebuild the list through ReBind.
		pger = this.LoadControl("~/CustomPager.ascx") as CustomPager;

		pger.OnPageChange += new CustomPager.PageChange(pger_Command_All);
		pger.OnPageSizeChange += new CustomPager.PageSizeChange(pgerr_All);
		pger.ControlAttribute = "Single";
		pger.CurrentIndex = GetCurPageIndex();
		pger.PageSize = GetCurPageSize();
		pger.GenerateFirstLastSection = true;
		pger.GeneratePagerInfoSection = true;
		pger.GenerateGoToSection = true;

		// cntCmd, slcCmd and cmd are the same object, so each step overwrites CommandText while
		// the parameters stay shared. The count text reads "Select COUNT(*) From (SELECT … FROM
		// problem WHERE …) as InnerTable".
		SqlCommand cntCmd = cmd;
		cntCmd.CommandText = strCntCmd + " " + strWhere + ") as InnerTable";
		int nCnt = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
		pger.ItemCount = nCnt;

		// A saved page beyond the last page is pulled back to the last one, for example after the
		// filter shrinks the result.
		if (pger.CurrentIndex > pger.NumbersofPages)
		{
			pger.CurrentIndex = pger.NumbersofPages;
		}

		int rowNumber;
		// Gets the row offset and the upper bound for the RowIndex window. With page 3 of size 20,
		// the offset is 40, rowNumber is 61, the pager shows rows 41 to 60, and the maximum is
		// capped at the row count.
		int intPageSize = GetPageSize(pger, out rowNumber);
		pger.MinRowNumber = intPageSize + 1;
		pger.MaxRowNumber = ((rowNumber - 1) < nCnt) ? (rowNumber - 1) : nCnt;

		// Only rows with RowIndex strictly between the two bounds are fetched, so the database
		// returns just the current page.
		SqlCommand slcCmd = cmd;
		slcCmd.CommandText = strSlcCmd + strWhere + ") as InnerTable Where RowIndex > " + intPageSize
			+ " and RowIndex < " + rowNumber;

        string strSortField = GetSortField();
        SortDirection strSortDir = GetSortAsc();

        // Keeps the select text and command for UpdateDGData before the sort clause is
        // substituted, so a later sort replaces the default ORDER BY and not an earlier sort.
        strDataCmdText = cmd.CommandText;
		cmdData = cmd;

        string strSortAsc="";
        if (strSortField != "")
        {
            strSortAsc = "";
            if (strSortDir == SortDirection.Ascending)
                strSortAsc = strSortField + " asc";
            else
                strSortAsc = strSortField + " desc";

            // The chosen sort changes the ROW_NUMBER order, so both the rows on the page and their
            // order follow it.
            cmd.CommandText = cmd.CommandText.Replace("(ORDER BY sys_problem_id desc) as RowIndex", "(ORDER BY " + strSortAsc + ") as RowIndex");

        }
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        // Must run before DataBind, because GridCell reads the color caches while it renders each
        // row.
        SetColor(ds);
        if (strSortField != "")
        {
            dg.Behaviors.Sorting.SortedColumns.Add(strSortField, strSortDir);
            string strDir = strSortDir.ToString();
            string strOne = "";
            if (strDir == "Ascending")
            {
                strOne = "ASC";
            }
            else if (strDir == "Descending")
            {
                strOne = "DESC";
            }
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The DefaultView sort is set only when rows exist; with no rows, only the sort
                // indicator is added.
                ds.Tables[0].DefaultView.Sort = strSortField + " " + strOne;
            }
        }

        dg.DataSource = ds.Tables[0].DefaultView;
        // Grid paging and AJAX are switched off because the query already returns a single page
        // and CustomPager handles navigation.
        dg.Behaviors.Paging.Enabled = false;
		dg.EnableAjax = false;
		dg.DataBind();
		dg.RequestFullAsyncRender();

		// The grid goes in its own panel above the pager's panel, and both sit inside one panel
		// within the tab.
		Panel pl1 = new Panel();
		pl1.Controls.Add(dg);

		Panel pl2 = new Panel();
		pl2.Controls.Add(pger);

		Panel plDataGrid = new Panel();
		plDataGrid.Controls.Add(pl1);
		plDataGrid.Controls.Add(pl2);

		cti.Controls.Add(plDataGrid);

		tabProblem.Tabs.Add(cti);

		cti.BackColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));
		cti.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;

		// An existing ProblemTabs is removed first, so a rebuild from ReBind on the same
		// placeholder does not add a second tab container.
		WebTab tabProblemOld = (WebTab)ctrlRoot.FindControl("ProblemTabs");
		if (tabProblemOld != null)
		{
			ctrlRoot.Controls.Remove(tabProblemOld);
		}
		ctrlRoot.Controls.Add(tabProblem);

		// The resizing extender targets the grid through its fixed ID and calls the client
		// function myResizeFnc during and after a resize.
		Infragistics.WebUI.WebResizingExtender ext = new Infragistics.WebUI.WebResizingExtender();
		ext.ID = "extAll";
		ext.TargetControlID = dg.ID;
		ext.OnClientResize = "myResizeFnc";
		ext.OnClientResizing = "myResizeFnc";

		cti.Controls.Add(ext);
	}

	/// <summary>
	/// Converts the pager's 1-based page number into a row window. Page 1 of size 20 returns 0 and
	/// sets maxRowNumber to 21. Page 0 gives a negative offset that is raised to 0, and the page
	/// itself is set to 1, so the result matches page 1.
	/// </summary>
	private int GetPageSize(CustomPager pger, out int maxRowNumber)
	{
		int resultRowCount = ((pger.CurrentIndex - 1) * pger.PageSize);
		resultRowCount = resultRowCount > 0 ? resultRowCount : 0;

		pger.CurrentIndex = pger.CurrentIndex > 0 ? pger.CurrentIndex : 1;

		maxRowNumber = pger.CurrentIndex * pger.PageSize + 1;
		return resultRowCount;
	}

	/// <summary>
	/// The command argument carries the chosen page number. It is saved in session before the list
	/// is rebuilt, so GetCurPageIndex returns it.
	/// </summary>
	private void pger_Command_All(object sender, CommandEventArgs e)
	{
		CustomPager pger = sender as CustomPager;
		if (pger != null)
		{
			Session["ProblemListPage"] = Convert.ToInt32(e.CommandArgument);
			ReBind();
		}
	}

	/// <summary>
	/// The new size is saved in session first; ReBind then reads it through GetCurPageSize.
	/// </summary>
	private void pgerr_All(int pageSize, string controlAttribute)
	{
		Session["ProblemListPageSize"] = pageSize;
		ReBind();
	}

	/// <summary>
	/// Rebuilds only the result elements into phCtrls. GenDGControl removes the previous tab
	/// container, so labels and other controls created by LoadCtrl stay as they are.
	/// </summary>
	private void ReBind()
	{
		Control rootCtrl;
		foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
		{
			rootCtrl = phCtrls;
			if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
			{
				GenDGControl(child, rootCtrl);
			}
		}
	}

	#region MyPagingBar
	/// <summary>
	/// Template that draws a pager bar under a WebDataGrid: first, previous, next and last links, a
	/// page-number drop-down, a record range, and a page-size drop-down. Every change redraws the
	/// bar and reports the new index or size to the owning UserProblem page.
	/// </summary>
	private class MyPagerTemplateProblem : ITemplate
	{
		private WebDataGrid dg;
		private Control rootCtrl;
		private int nPageIndex;
		private int nCurPageIndex;
		private int nPageSize;

		/// <summary>
		/// The page argument is not stored; the owning page is reached later through dg.Page.
		/// </summary>
		public MyPagerTemplateProblem(WebDataGrid dgGrid, Page page, int pageindex, int pagesize)
		{
			dg = dgGrid;
			nPageIndex = pageindex;
			nPageSize = pagesize;
		}

		public void InstantiateIn(Control container)
		{
			rootCtrl = container;
			LoadCtrl();
		}

		private void ddlPage_SelectedIndexChanged(object sender, EventArgs e)
		{
			DropDownList ddlPage = (DropDownList)sender;
			string strIndex = ddlPage.SelectedValue;
			if (LayUtil.IsNumeric(strIndex))
			{
				// The drop-down shows 1-based numbers, so one is subtracted to get the grid's
				// 0-based index.
				nPageIndex = int.Parse(strIndex) - 1;
				LoadCtrl();
				((UserProblem)(dg.Page)).dgResult_PageIndexChanged(dg);
			}
		}

		private void ddlPageSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			DropDownList ddlPageSize = (DropDownList)sender;
			string strIndex = ddlPageSize.SelectedValue;
			if (LayUtil.IsNumeric(strIndex))
			{
				nPageSize = int.Parse(strIndex);
				LoadCtrl();
				((UserProblem)(dg.Page)).dgResult_PageSizeChanged(dg);
			}
		}

		/// <summary>
		/// Clears the container, applies the page size to the grid and keeps the index within the
		/// grid's page count. It then computes the record range. With size 20, index 2 and 55 rows,
		/// the bar shows 41 to 55 of 55 and ceil(55/20) = 3 pages. With zero rows, nothing is
		/// drawn.
		/// </summary>
		public void LoadCtrl()
		{
			rootCtrl.Controls.Clear();

			int pageSize = nPageSize;
			UserProblem parentPage = ((UserProblem)(dg.Page));

			dg.Behaviors.Paging.PageSize = pageSize;
			// An index beyond the page count is moved to the last page, and when the grid has no
			// pages the index is left as it was; the result is then read back into nPageIndex.
			if (dg.Behaviors.Paging.PageCount > nPageIndex)
			{
				dg.Behaviors.Paging.PageIndex = nPageIndex;
			}
			else if (dg.Behaviors.Paging.PageCount > 0)
			{
				dg.Behaviors.Paging.PageIndex = dg.Behaviors.Paging.PageCount - 1;
			}
			nPageIndex = dg.Behaviors.Paging.PageIndex;

			int pageIndex = nPageIndex;
			int minRecord = pageSize * pageIndex + 1;
			int maxRecord = pageSize * (pageIndex + 1);

			int recordCount = ((DataSet)dg.DataSource).Tables[0].Rows.Count;
			if (recordCount == 0)
				minRecord = 0;

			if (maxRecord > recordCount)
				maxRecord = recordCount;

			int totalPage = (int)Math.Ceiling((double)recordCount / (double)pageSize);


			if (totalPage == 0)
			{
				return;
			}

			nCurPageIndex = nPageIndex;

			HtmlGenericControl divDiv = new HtmlGenericControl("div");
			divDiv.Style["width"] = "100%";
			divDiv.Style["text-align"] = "center";

			// On the first page, first and previous are plain labels instead of links, so the bar
			// keeps the same layout without any clickable target.
			if (nPageIndex != 0)
			{
				LinkButton lbtnFirst = new LinkButton();
				lbtnFirst.Text = parentPage.Server.HtmlEncode("<<");
				lbtnFirst.Click += new EventHandler(lbtnFirst_Click);
				lbtnFirst.ToolTip = "First Page";
				divDiv.Controls.Add(lbtnFirst);

				Literal literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);

				LinkButton lbtnPrev = new LinkButton();
				lbtnPrev.Text = parentPage.Server.HtmlEncode("<");
				lbtnPrev.Click += new EventHandler(lbtnPrev_Click);
				lbtnPrev.ToolTip = "Previous Page";
				divDiv.Controls.Add(lbtnPrev);

				literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);
			}
			else
			{
				Label lbtnFirst = new Label();
				lbtnFirst.Text = parentPage.Server.HtmlEncode("<<");
				divDiv.Controls.Add(lbtnFirst);

				Literal literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);

				Label lbtnPrev = new Label();
				lbtnPrev.Text = parentPage.Server.HtmlEncode("<");
				divDiv.Controls.Add(lbtnPrev);

				literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);
			}

			Label lbPage = new Label();
			lbPage.Text = "Page ";
			divDiv.Controls.Add(lbPage);

			DropDownList idPageIndex = new DropDownList();
			int i;
			for (i = 1; i <= totalPage; i++)
			{
				idPageIndex.Items.Add(new ListItem(i.ToString(), i.ToString()));
			}

			// Items are numbered 1 to totalPage, so the 0-based page index is also the position of
			// the matching item.
			idPageIndex.SelectedIndex = nPageIndex;

			idPageIndex.AutoPostBack = true;
			idPageIndex.ID = "idPageIndex";
			idPageIndex.SelectedIndexChanged += new EventHandler(ddlPage_SelectedIndexChanged);
			divDiv.Controls.Add(idPageIndex);

			Label lbOf = new Label();
			lbOf.Text = " of " + totalPage + " (";
			divDiv.Controls.Add(lbOf);

			Label lbPager = new Label();
			lbPager.Text = (minRecord).ToString() + " to " + maxRecord + " of " + recordCount + " Problems)";
			lbPager.ID = "lbPager";
			divDiv.Controls.Add(lbPager);


			// Next and last are links only when the current page is not the last one.
			if (nPageIndex != totalPage - 1)
			{
				Literal literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);

				LinkButton lbtnNext = new LinkButton();
				lbtnNext.Text = parentPage.Server.HtmlEncode(">");
				lbtnNext.Click += new EventHandler(lbtnNext_Click);
				lbtnNext.ToolTip = "Next Page";
				divDiv.Controls.Add(lbtnNext);

				literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);

				LinkButton lbtnLast = new LinkButton();
				lbtnLast.Text = parentPage.Server.HtmlEncode(">>");
				lbtnLast.Click += new EventHandler(lbtnLast_Click);
				lbtnLast.ToolTip = "Last Page";
				divDiv.Controls.Add(lbtnLast);
			}
			else
			{
				Literal literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);

				Label lbtnNext = new Label();
				lbtnNext.Text = parentPage.Server.HtmlEncode(">");
				divDiv.Controls.Add(lbtnNext);

				literal2 = new Literal();
				literal2.Text = "&nbsp;";
				divDiv.Controls.Add(literal2);


				Label lbtnLast = new Label();
				lbtnLast.Text = parentPage.Server.HtmlEncode(">>");
				divDiv.Controls.Add(lbtnLast);
			}

			Literal literal1 = new Literal();
			literal1.Text = "&nbsp;&nbsp;&nbsp;";
			divDiv.Controls.Add(literal1);

			Label lbShow = new Label();
			lbShow.Text = "Show ";
			divDiv.Controls.Add(lbShow);

			DropDownList idPageSize = new DropDownList();

			// Sizes are listed from LayUtil.nPageSizeStep up to nPageMaxSize in steps of
			// nPageSizeStep. A current size that is not a multiple of the step, or is above the
			// maximum, is added first so it can still be selected. For instance, a step of 10, a
			// maximum of 50 and a current size of 25 give 25, 10, 20, 30, 40, 50.
			int pageSizeSelected = parentPage.nPageSize;
			if (pageSizeSelected % LayUtil.nPageSizeStep != 0 || pageSizeSelected > LayUtil.nPageMaxSize)
			{
				idPageSize.Items.Add(new ListItem(pageSizeSelected.ToString(), pageSizeSelected.ToString()));
			}

			for (int j = LayUtil.nPageSizeStep; j <= LayUtil.nPageMaxSize; j = j + LayUtil.nPageSizeStep)
			{
				idPageSize.Items.Add(new ListItem(j.ToString(), j.ToString()));
			}
			idPageSize.SelectedValue = pageSize.ToString();

			idPageSize.AutoPostBack = true;
			idPageSize.ID = "idPageSize";
			idPageSize.SelectedIndexChanged += new EventHandler(ddlPageSize_SelectedIndexChanged);
			divDiv.Controls.Add(idPageSize);

			lbShow = new Label();
			lbShow.Text = " Rows Per Page";
			divDiv.Controls.Add(lbShow);

			rootCtrl.Controls.Add(divDiv);
		}

		/// <summary>
		/// Jumps to page 0, redraws the bar and saves the index through the page.
		/// </summary>
		private void lbtnFirst_Click(Object sender, EventArgs e)
		{
			nPageIndex = 0;
			LoadCtrl();
			((UserProblem)(dg.Page)).dgResult_PageIndexChanged(dg);
		}

		/// <summary>
		/// Steps back one page. The bar only shows this link when the index is above 0.
		/// </summary>
		private void lbtnPrev_Click(Object sender, EventArgs e)
		{
			nPageIndex--;
			LoadCtrl();
			((UserProblem)(dg.Page)).dgResult_PageIndexChanged(dg);
		}

		/// <summary>
		/// Moves to the grid's last page, computed as PageCount minus one.
		/// </summary>
		private void lbtnLast_Click(Object sender, EventArgs e)
		{
			nPageIndex = dg.Behaviors.Paging.PageCount - 1;
			LoadCtrl();
			((UserProblem)(dg.Page)).dgResult_PageIndexChanged(dg);
		}

		/// <summary>
		/// Steps forward one page. The bar only shows this link when the current page is not the
		/// last one.
		/// </summary>
		private void lbtnNext_Click(Object sender, EventArgs e)
		{
			nPageIndex++;
			LoadCtrl();
			((UserProblem)(dg.Page)).dgResult_PageIndexChanged(dg);
		}
	}
	
	#endregion

	/// <summary>
	/// Redirects through SetAutoUrl with the newly chosen filter in the query string, so the next
	/// request picks it up as ViewState["filter"]. The remaining lines reset the search state, the
	/// back URL and the saved sort and page, then rebuild the controls with bRes set.
	/// </summary>
	protected void Filter_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
	{
		WebDropDown ddFilter = (WebDropDown)sender;
		strFilter = ddFilter.SelectedValue;
		SetAutoUrl();

		ClearVwState();
		Session["ProblemList"] = "UserProblem.aspx?back=true&filter=" + strFilter;
        Session["ButtonBack"] = Session["ProblemList"];
        phCtrls.Controls.Clear();
		ClearBackSession();
		LoadCtrl(true);
	}

	/// <summary>
	/// Clears the placeholder, then creates one control per child of the layout XML, choosing the
	/// kind by the element name's prefix. Font CSS for drop-downs is collected into a style block
	/// written to StyleArea at the end. "sys_b" is tested before the wider "sys_", and "fieldc" is
	/// tested inside "field", so the order of the checks decides which branch an element takes.
	/// </summary>
	private void LoadCtrl(bool bRes)
	{
		Control rootCtrl = phCtrls;
		phCtrls.Controls.Clear();

		StringBuilder sb = new StringBuilder("<style type=\"text/css\">");

		string strValue = "";
		Label lb;
		WebDropDown dd;

		foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
		{
			// strValue is reset for every element; the label, field and sys_ branches below use it
			// as the control's initial content.
			strValue = "";
			if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
			{
				GenDGControl(child, rootCtrl);
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
			{
				lb = new Label();
				lb.Text = LayUtil.RplTm(Application, child.InnerText);
				lb.ID = "lb" + child.Name;
				lb.Style["Top"] = child.GetAttribute("top") + "px";
				lb.Style["Left"] = child.GetAttribute("left") + "px";
				lb.Style["Position"] = "absolute";



				lb.Font.Name = child.GetAttribute("font-family");
				lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
				lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				if (child.GetAttribute("font-bold") == "true")
				{
					lb.Font.Bold = true;
				}

				rootCtrl.Controls.Add(lb);
				if (child.GetAttribute("tabindex") == "1")
				{
					lb.Focus();
				}
			}
			else if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "filter")
			{
				dd = ddFilter;
				if (!IsPostBack)
				{
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
					{
						dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
					}
					string strCtrlWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strCtrlWidth))
						strCtrlWidth = LayUtil.FilterDefWidth;

					dd.Width = new Unit(strCtrlWidth + "px");

					dd.DropDownContainerHeight = new Unit("0px");
					dd.DropDownContainerMaxHeight = new Unit("500px");


					dd.Style["Top"] = child.GetAttribute("top") + "px";
					dd.Style["Left"] = child.GetAttribute("left") + "px";
					dd.Style["Position"] = "absolute";

					// A higher control gets a larger z-index so its open list covers controls
					// below it. A top of 120 gives 19880, a top of 300 gives 19700, and a
					// non-numeric top keeps 20000.
					string strZ = "20000";
					string strTop = child.GetAttribute("top");
					int nTop = 0;
					if (Int32.TryParse(strTop, out nTop))
					{
						int nZ = 20000 - nTop;
						strZ = nZ.ToString();
					}
					dd.Style["Z-Index"] = strZ;





					dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
					dd.DropDownContainerHeight = new Unit("0px");

					dd.Font.Name = child.GetAttribute("font-family");
					dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));


					// Search and dashboard lists select the blank item. Otherwise the item at
					// index 1 is chosen first, then the value from the query-string filter when it
					// matches, and strFilter follows the resulting selection.
					if (ViewState["searchsql"].ToString() != "" && Session["ProblemSrchCmd"] != null)
					{
						dd.SelectedItemIndex = 0;
					}
					else if (ViewState["dashborad"].ToString() != "")
					{
						dd.SelectedItemIndex = 0;
					}
					else
					{
						dd.SelectedItemIndex = 1;
						dd.SelectedValue = ViewState["filter"].ToString();
						strFilter = dd.SelectedValue;
					}

					sb.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
				}
				else
				{
					if (bRes)
						dd.SelectedValue = strFilter;
				}

				if (child.GetAttribute("tabindex") == "1")
				{
                    dd.Focus();
				}
			}
			else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
			{
				lb = new Label();
				lb.Text = strValue;
				lb.ID = "lb" + child.Name;
				lb.Style["Top"] = child.GetAttribute("top") + "px";
				lb.Style["Left"] = child.GetAttribute("left") + "px";
				lb.Style["Position"] = "absolute";

				lb.Font.Name = child.GetAttribute("font-family");
				lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
				lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

				rootCtrl.Controls.Add(lb);
				if (child.GetAttribute("tabindex") == "1")
				{
                    lb.Focus();
				}
			}
			else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
			{
				HyperLink hlink = new HyperLink();
				hlink.Target = child.GetAttribute("target");
				hlink.NavigateUrl = child.GetAttribute("url");
				if (child.GetAttribute("image") != "")
				{
					hlink.ImageUrl = child.GetAttribute("image");
					hlink.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
				}
				else
				{
					hlink.Text = LayUtil.RplTm(Application, child.InnerText);

					hlink.Font.Name = child.GetAttribute("font-family");
					hlink.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					hlink.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
				}


				hlink.ID = "hl" + child.Name;
				hlink.Style["Top"] = child.GetAttribute("top") + "px";
				hlink.Style["Left"] = child.GetAttribute("left") + "px";
				hlink.Style["Position"] = "absolute";

				rootCtrl.Controls.Add(hlink);
				if (child.GetAttribute("tabindex") == "1")
				{
                    hlink.Focus();
				}
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
			{
				// Elements starting with "fieldc" become empty drop-downs. Other field elements
				// look up their column type in the "problem" table, and an empty type produces no
				// control.
				if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
				{
					dd = new WebDropDown();
					dd.ID = "dd" + child.Name;
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
					{
						dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
					}
					string strCtrlWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strCtrlWidth))
						strCtrlWidth = LayUtil.DDDefWidth;

					dd.Width = new Unit(strCtrlWidth + "px");
					sb.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

					dd.Style["Top"] = child.GetAttribute("top") + "px";
					dd.Style["Left"] = child.GetAttribute("left") + "px";
					dd.Style["Position"] = "absolute";

					string strZ = "20000";
					string strTop = child.GetAttribute("top");
					int nTop = 0;
					if (Int32.TryParse(strTop, out nTop))
					{
						int nZ = 20000 - nTop;
						strZ = nZ.ToString();
					}
					dd.Style["Z-Index"] = strZ;





					dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
					dd.DropDownContainerHeight = new Unit("0px");

					dd.Font.Name = child.GetAttribute("font-family");
					dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
					if (strValue != "")
						dd.SelectedValue = strValue;

					rootCtrl.Controls.Add(dd);
					if (child.GetAttribute("tabindex") == "1")
					{
                        dd.Focus();
					}
				}
				else
				{
					string strFieldType = DataDesignDA.GetFieldType("problem", child.InnerText);
					if (strFieldType != "")
					{
						// The HTML editor is wrapped in a positioned div, and the div, not the
						// editor, receives the absolute position.
						if (child.GetAttribute("htmleditor") == "true")
						{
							Telerik.Web.UI.RadEditor ftb = LayUtil.CreateHTMLEditor(Page, child);
							ftb.Content = strValue;

							HtmlGenericControl div = new HtmlGenericControl("div");


							div.Style["Top"] = child.GetAttribute("top") + "px";
							div.Style["Left"] = child.GetAttribute("left") + "px";
							div.Style["Position"] = "absolute";
							div.Controls.Add(ftb);

							rootCtrl.Controls.Add(div);
							if (child.GetAttribute("tabindex") == "1")
							{
                                ftb.Focus();
							}
						}
						else if (strFieldType == "DateTime")
						{
							string strCtrlWidth = child.GetAttribute("width");
							if (!LayUtil.IsNumeric(strCtrlWidth))
								strCtrlWidth = LayUtil.DatePickerDefWidth;

							WebDatePicker dp = new WebDatePicker();
							dp.Width = new Unit(strCtrlWidth + "px");
							dp.ID = "datepicker" + child.Name;
							// Both display and edit modes use the "g" format, the short date and
							// time pattern. With no value, the picker shows today when
							// autopopulate is "true" and is empty otherwise.
							dp.DisplayModeFormat = "g";
							dp.EditModeFormat = "g";

							dp.Font.Name = child.GetAttribute("font-family");
							dp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
							dp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
							dp.Style["Top"] = child.GetAttribute("top") + "px";
							dp.Style["Left"] = child.GetAttribute("left") + "px";
							dp.Style["Position"] = "absolute";

							dp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.BottomLeft;

							if (strValue != "")
							{
								DateTime dt = DateTime.Parse(strValue);
								dp.Value = dt;
							}
							else if (child.GetAttribute("autopopulate") == "true")
							{
								DateTime dt = DateTime.Now;
								dp.Value = dt;
							}
							else
							{
								dp.Nullable = true;
								dp.Value = null;
							}

							rootCtrl.Controls.Add(dp);
							if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
							{
								dp.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
							}
							if (child.GetAttribute("tabindex") == "1")
							{
                                dp.Focus();
							}
						}
						else
						{
							TextBox txt = new TextBox();
							txt.ID = "text" + child.Name;
							if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
							{
								txt.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
							}
							txt.Style["Top"] = child.GetAttribute("top") + "px";
							txt.Style["Left"] = child.GetAttribute("left") + "px";
							txt.Style["Position"] = "absolute";

							txt.Font.Name = child.GetAttribute("font-family");
							txt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
							txt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

							string strCtrlWidth = child.GetAttribute("width");
							if (!LayUtil.IsNumeric(strCtrlWidth))
								strCtrlWidth = LayUtil.TextDefWidth;

							txt.Width = new Unit(strCtrlWidth + "px");

							string strHeight = child.GetAttribute("height");
							if (LayUtil.IsNumeric(strHeight))
							{
								txt.TextMode = TextBoxMode.MultiLine;
								// A numeric height counts lines of 16 pixels each and switches the
								// box to multi-line, for example 4 gives 64px.
								txt.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
							}

							if (strFieldType == "Decimal" && LayUtil.IsNumeric(strValue))
							{
								// Decimal values are shown with two places, for example "3.5"
								// becomes "3.50".
								strValue = String.Format("{0:F2}", decimal.Parse(strValue));
							}

							txt.Text = strValue;

							rootCtrl.Controls.Add(txt);
							if (child.GetAttribute("tabindex") == "1")
							{
                                txt.Focus();
							}
						}
					}
				}
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
			{
				HtmlImage img = new HtmlImage();
				// The element text is used directly as the image source; width and height are
				// applied only when numeric.
				img.Src = child.InnerText;
				img.Border = 0;
				img.Style["Cursor"] = "auto !important";
				img.Style["Top"] = child.GetAttribute("top") + "px";
				img.Style["Left"] = child.GetAttribute("left") + "px";
				img.Style["Position"] = "absolute";
				string strCtrlWidth = child.GetAttribute("width");
				if (LayUtil.IsNumeric(strCtrlWidth))
					img.Width = int.Parse(strCtrlWidth);

				string strHeight = child.GetAttribute("height");
				if (LayUtil.IsNumeric(strHeight))
					img.Height = int.Parse(strHeight);

				rootCtrl.Controls.Add(img);
				if (child.GetAttribute("tabindex") == "1")
				{
                    img.Focus();
				}
			}
			else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
			{
				// Buttons marked hide="true" are skipped. sys_button1 is an image button with no
				// target, while every other sys_b element posts back to LibPriority.aspx.
				if (LayUtil.GetAttribute(child, "hide") == "true")
					continue;

				if (child.Name == "sys_button1")
				{
					ImageButton ibtnChangeTab = new ImageButton();
					ibtnChangeTab.ImageUrl = child.GetAttribute("image");

					ibtnChangeTab.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					ibtnChangeTab.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					ibtnChangeTab.Style["cursor"] = "hand";
					ibtnChangeTab.Style["Top"] = child.GetAttribute("top") + "px";
					ibtnChangeTab.Style["Left"] = child.GetAttribute("left") + "px";
					ibtnChangeTab.Style["Position"] = "absolute";

					rootCtrl.Controls.Add(ibtnChangeTab);
					if (child.GetAttribute("tabindex") == "1")
					{
                        ibtnChangeTab.Focus();
					}
				}
				else
				{
					ImageButton ibtnClearFilter = new ImageButton();
					ibtnClearFilter.ImageUrl = child.GetAttribute("image");
					ibtnClearFilter.PostBackUrl = "LibPriority.aspx";
					ibtnClearFilter.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
					ibtnClearFilter.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));

					ibtnClearFilter.Style["cursor"] = "hand";
					ibtnClearFilter.Style["Top"] = child.GetAttribute("top") + "px";
					ibtnClearFilter.Style["Left"] = child.GetAttribute("left") + "px";
					ibtnClearFilter.Style["Position"] = "absolute";
					rootCtrl.Controls.Add(ibtnClearFilter);
					if (child.GetAttribute("tabindex") == "1")
					{
                        ibtnClearFilter.Focus();
					}
				}
			}
			else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
			{
				// The assign-to person elements get a disabled text box and a selection link
				// placed just to its right. With left 100 and width 150, the link sits at 250 plus
				// LayUtil.PixelSpace pixels. The left attribute must be numeric here, because
				// int.Parse is used.
				if (child.InnerText == "sys_autoresolve_assignto"
                    || child.InnerText == "sys_autores_assignto"
					|| child.InnerText == "sys_autoesc1_assignto"
					|| child.InnerText == "sys_autoesc2_assignto"
					|| child.InnerText == "sys_autoesc3_assignto")
				{
					TextBox tbxFrom = new TextBox();
					tbxFrom.Text = strValue;

					tbxFrom.ID = "text" + child.Name;

					string strCtrlWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strCtrlWidth))
						strCtrlWidth = LayUtil.TextDefWidth;

					tbxFrom.Width = new Unit(strCtrlWidth + "px");

					tbxFrom.Font.Name = child.GetAttribute("font-family");
					tbxFrom.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					tbxFrom.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

					tbxFrom.Enabled = false;

					tbxFrom.Style["Top"] = child.GetAttribute("top") + "px";
					tbxFrom.Style["Left"] = child.GetAttribute("left") + "px";
					tbxFrom.Style["Position"] = "absolute";

					rootCtrl.Controls.Add(tbxFrom);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
					{
						tbxFrom.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
					}
					if (child.GetAttribute("tabindex") == "1")
					{
                        tbxFrom.Focus();
					}

					HyperLink hlink = new HyperLink();
					hlink.NavigateUrl = "javascript:selectuser('" + tbxFrom.ClientID + "','sys_requesttype_id');";
					hlink.ImageUrl = "Application_Images/16x16/select_16px.png";
					hlink.ToolTip = "Select " + Application["appuserterm"];
					hlink.ID = "hl" + child.Name;

					hlink.Style["Top"] = child.GetAttribute("top") + "px";
					hlink.Style["Left"] = (int.Parse(child.GetAttribute("left")) +
						int.Parse(strCtrlWidth) + LayUtil.PixelSpace).ToString() + "px";
					hlink.Style["Position"] = "absolute";
					rootCtrl.Controls.Add(hlink);

				}
				else if (child.InnerText == "sys_autoresolve_assigntogroup"
					|| child.InnerText == "sys_autoesc1_assigntogroup"
					|| child.InnerText == "sys_autoesc2_assigntogroup"
					|| child.InnerText == "sys_autoesc3_assigntogroup"
                     || child.InnerText == "sys_autores_assigntogroup")
				{
					TextBox tbxFrom = new TextBox();
					tbxFrom.Text = strValue;

					tbxFrom.ID = "text" + child.Name;

					string strCtrlWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strCtrlWidth))
						strCtrlWidth = LayUtil.TextDefWidth;

					tbxFrom.Width = new Unit(strCtrlWidth + "px");

					tbxFrom.Font.Name = child.GetAttribute("font-family");
					tbxFrom.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					tbxFrom.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

					tbxFrom.Enabled = false;

					tbxFrom.Style["Top"] = child.GetAttribute("top") + "px";
					tbxFrom.Style["Left"] = child.GetAttribute("left") + "px";
					tbxFrom.Style["Position"] = "absolute";

					rootCtrl.Controls.Add(tbxFrom);
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
					{
						tbxFrom.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
					}
					if (child.GetAttribute("tabindex") == "1")
					{
                        tbxFrom.Focus();
					}

					HyperLink hlink = new HyperLink();
					hlink.NavigateUrl = "javascript:selectanalgroup('" + tbxFrom.ClientID + "','sys_requesttype_id');";
					hlink.ImageUrl = "Application_Images/16x16/select_16px.png";
					hlink.ToolTip = "Select " + Application["appuserterm"] + " Group";
					hlink.ID = "hl" + child.Name;

					hlink.Style["Top"] = child.GetAttribute("top") + "px";
					hlink.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strCtrlWidth) + LayUtil.PixelSpace).ToString() + "px";
					hlink.Style["Position"] = "absolute";
					rootCtrl.Controls.Add(hlink);

				}
				else if (child.InnerText == "sys_allowedit")
				{
					dd = new WebDropDown();
					dd.ID = "dd" + child.Name;
					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
					{
						dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
					}
					string strCtrlWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strCtrlWidth))
						strCtrlWidth = LayUtil.DDDefWidth;

					dd.Width = new Unit(strCtrlWidth + "px");
					sb.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

					dd.Style["Top"] = child.GetAttribute("top") + "px";
					dd.Style["Left"] = child.GetAttribute("left") + "px";
					dd.Style["Position"] = "absolute";

					string strZ = "20000";
					string strTop = child.GetAttribute("top");
					int nTop = 0;
					if (Int32.TryParse(strTop, out nTop))
					{
						int nZ = 20000 - nTop;
						strZ = nZ.ToString();
					}
					dd.Style["Z-Index"] = strZ;

					dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
					dd.DropDownContainerHeight = new Unit("0px");

					dd.Font.Name = child.GetAttribute("font-family");
					dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

					DropDownItem newItem = new DropDownItem("No", "0");
					dd.Items.Add(newItem);

					newItem = new DropDownItem("Yes", "1");
					dd.Items.Add(newItem);


					if (strValue == "")
						strValue = "0";

					dd.SelectedValue = strValue;

					rootCtrl.Controls.Add(dd);
					if (child.GetAttribute("tabindex") == "1")
					{
                        dd.Focus();
					}
				}
				else
				{
					// Any other sys_ element becomes a plain positioned text box.
					TextBox txt = new TextBox();
					txt.Text = strValue;

					txt.ID = "text" + child.Name;

					if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
					{
						txt.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
					}

					string strCtrlWidth = child.GetAttribute("width");
					if (!LayUtil.IsNumeric(strCtrlWidth))
						strCtrlWidth = LayUtil.TextDefWidth;

					txt.Width = new Unit(strCtrlWidth + "px");
					txt.Style["Top"] = child.GetAttribute("top") + "px";
					txt.Style["Left"] = child.GetAttribute("left") + "px";
					txt.Style["Position"] = "absolute";
					txt.Font.Name = child.GetAttribute("font-family");
					txt.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
					txt.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

					rootCtrl.Controls.Add(txt);
					if (child.GetAttribute("tabindex") == "1")
					{
                        txt.Focus();
					}
				}
			}
		}
		sb.AppendLine("</style>");
		// Replaces any earlier style block, so the CSS reflects only the drop-downs created in
		// this pass.
		StyleArea.InnerHtml = sb.ToString();
	}

	/// <summary>
	/// Adds or updates one grid column for a layout node. The column key is the node's inner text,
	/// meaning the field name. If a column with that key already exists, only its template, sort
	/// setting and width are applied again.
	/// </summary>
	private void AddColumn(XmlElement node, WebDataGrid dgResult)
	{
		string strCol = node.InnerText;
		string strChildName = node.Name;

		TemplateDataField field = (TemplateDataField)dgResult.Columns[strCol];

		if (field == null)
		{
			field = new TemplateDataField();
			field.Key = strCol;

			//Heading
			string strHeading = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
			field.Header.Text = strHeading;

			//Item Align
			string strAlign = LayUtil.GetAttribute(node, "align");
			string strHeaderAlign = LayUtil.GetAttribute(node, "headingalign");

			// The align and headingalign attributes map "left" and "right" to CSS classes; any
			// other value centers.
			string strAlignCss = "Col_Center";
			if (strAlign == "left")
				strAlignCss = "Col_Left";
			else if (strAlign == "right")
				strAlignCss = "Col_Right";

			field.CssClass = strAlignCss;

			string strHeaderAlignCss = "Col_Center";
			if (strHeaderAlign == "left")
				strHeaderAlignCss = "Col_Left";
			else if (strHeaderAlign == "right")
				strHeaderAlignCss = "Col_Right";

			field.Header.CssClass = strHeaderAlignCss;

			dgResult.Columns.Add(field);
		}

		// The link columns show icons, so sorting is switched off for them.
		if (strChildName == "commentlink" || strChildName == "actionlink" || strChildName == "attachlink" || strChildName == "opencloselink")
		{
			Sorting sorting = dgResult.Behaviors.Sorting;
			SortingColumnSetting scs = new SortingColumnSetting();
			scs.ColumnKey = strCol;
			scs.Sortable = false;
			sorting.ColumnSettings.Add(scs);
		}

		#region Special Columns
		TemplateDataField dgSpecialColumn = (TemplateDataField)dgResult.Columns[strCol];
		// Every column draws its cells through GridCell, which reads the same layout node for
		// fonts, colors and the kind of link.
		GridCell gridItem = new GridCell(this, node);
		dgSpecialColumn.ItemTemplate = gridItem;
		#endregion


        // A percentage width is used as is, a number becomes pixels, and anything else, including
        // an empty value, becomes 10%.
        string strWidth = LayUtil.GetAttribute(node, "width");

		if (LayUtil.IsPercentage(strWidth))
		{
			dgSpecialColumn.Width = new Unit(strWidth);
		}
		else if (LayUtil.IsNumeric(strWidth))
		{
			dgSpecialColumn.Width = new Unit(strWidth + "px");
		}
		else
		{
			dgSpecialColumn.Width = new Unit("10%");

		}
	}

    #region GridCell

    /// <summary>
    /// Cell template run once per grid cell as the grid binds. It reads the bound DataRowView and
    /// the layout node to build links to the problem's detail, task, comment, attachment and status
    /// pages. It colors cells through CSS classes registered with AppStylingManager, using the
    /// caches SetColor filled before binding.
    /// </summary>
    private class GridCell : ITemplate
    {
        private UserProblem ParentPage;
        private XmlElement node;

        public GridCell(UserProblem pPage, XmlElement child)
        {
            ParentPage = pPage;
            node = child;
        }

        public void InstantiateIn(Control container)
        {
            GridRecordItem row = (GridRecordItem)((TemplateContainer)container).Item;
            // With row coloring on, every cell in the row gets the cached problem color as an
            // important background class; an empty color leaves the cell as it is.
            if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) == "true")
            {
                string strColor = ParentPage.GetProblemColor(((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString());
                if (strColor != "")
                {
                    string strFullColor = "background-color: " + strColor + " !important;";
                    row.CssClass = AppStylingManager.CssRegistry.Add(strFullColor, "tbody tr td.{0}");
                }
            }

            string strChildName = node.Name;
            if (strChildName.Length >= 5 && strChildName.Substring(0, 5).ToLower() == "field")
            {
                // The problem ID cell links to its detail page, with the text HTML-encoded after
                // RplTm.
                if (node.InnerText == "sys_problem_id")
                {
                    HyperLink hllProblem = new HyperLink();
                    hllProblem.Style.Add("TEXT-DECORATION", "none");
                    hllProblem.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                    hllProblem.Text = ParentPage.Server.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((DataRowView)(((TemplateContainer)container).DataItem))[node.InnerText].ToString()));
                    hllProblem.Font.Name = node.GetAttribute("font-family");
                    hllProblem.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hllProblem.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hllProblem.ID = "hl" + node.Name;
                    container.Controls.Add(hllProblem);
                }
                else if (node.InnerText == "sys_problem_status")
                {
                    HyperLink hll = new HyperLink();
                    hll.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                    hll.Font.Name = node.GetAttribute("font-family");
                    hll.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hll.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hll.ID = "hl" + node.Name;
                    hll.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hll);

                    string strStatusID = ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_status"].ToString();
                    // A numeric status ID shows the joined Status name; anything else shows
                    // "Closed".
                    if (LayUtil.IsNumeric(strStatusID))
                    {
                        hll.Text = ParentPage.Server.HtmlEncode(((DataRowView)(((TemplateContainer)container).DataItem))["status"].ToString());
                    }
                    else
                    {
                        hll.Text = "Closed";
                    }
                    // With row coloring off, only the status cell is painted, using the status's
                    // own color.
                    if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) != "true")
                    {
                        string strColor = ParentPage.GetStatusColor(((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString());
                        if (strColor != "")
                        {
                            string strFullColor = "background-color: " + strColor + " !important;";
                            row.CssClass = AppStylingManager.CssRegistry.Add(strFullColor, "tbody tr td.{0}");
                        }
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    //add Take link
                    string strAssignedTo = ((DataRowView)(((TemplateContainer)container).DataItem))["sys_assignedto"].ToString();
                    // An empty assignee shows an icon link that opens ProblemTake.aspx to take the
                    // problem; otherwise the assignee's name links to the detail page.
                    if (strAssignedTo == "")
                    {
                        HyperLink hll = new HyperLink();
                        hll.NavigateUrl = "ProblemTake.aspx?option=assign&sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                        hll.ImageUrl = "Application_Images/16x16/take_problem.png";
                        hll.ToolTip = "Take Assignment";
                        hll.ID = "hl" + node.Name;
                        hll.Style.Add("TEXT-DECORATION", "none");
                        container.Controls.Add(hll);
                    }
                    else
                    {
                        HyperLink hll = new HyperLink();
                        hll.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                        hll.Text = ParentPage.Server.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((DataRowView)(((TemplateContainer)container).DataItem))[node.InnerText].ToString()));
                        hll.Font.Name = node.GetAttribute("font-family");
                        hll.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        hll.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        hll.ID = "hl" + node.Name;
                        hll.Style.Add("TEXT-DECORATION", "none");
                        container.Controls.Add(hll);
                    }

                }
                else if (node.InnerText == "sys_requesttype_id")
                {
                    HyperLink hll = new HyperLink();
                    hll.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                    // With apptruncatereqtype set to "true", the request type loses its parent
                    // prefix through GetReqTypeShort before it is encoded.
                    if (SysDA.GetSettingValue("apptruncatereqtype", ParentPage.Application) == "true")
                    {
                        hll.Text = ParentPage.Server.HtmlEncode(ParentPage.GetReqTypeShort(((DataRowView)(((TemplateContainer)container).DataItem))[node.InnerText].ToString()));
                    }
                    else
                    {
                        hll.Text = ParentPage.Server.HtmlEncode(((DataRowView)(((TemplateContainer)container).DataItem))[node.InnerText].ToString());
                    }
                    hll.Font.Name = node.GetAttribute("font-family");
                    hll.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hll.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hll.ID = "hl" + node.Name;
                    hll.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hll);
                }
                else if (node.InnerText == "sys_impact")
                {
                    HyperLink hll = new HyperLink();
                    hll.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                    // Impact and urgency IDs are shown as their names from the lookup tables;
                    // unknown IDs show as empty.
                    hll.Text = ParentPage.Server.HtmlEncode(ParentPage.GetImpactText(((DataRowView)(((TemplateContainer)container).DataItem))[node.InnerText].ToString()));
                    hll.Font.Name = node.GetAttribute("font-family");
                    hll.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hll.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hll.ID = "hl" + node.Name;
                    hll.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hll);
                }
                else if (node.InnerText == "sys_urgency")
                {
                    HyperLink hll = new HyperLink();
                    hll.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                    hll.Text = ParentPage.Server.HtmlEncode(ParentPage.GetUrgencyText(((DataRowView)(((TemplateContainer)container).DataItem))[node.InnerText].ToString()));
                    hll.Font.Name = node.GetAttribute("font-family");
                    hll.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hll.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hll.ID = "hl" + node.Name;
                    hll.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hll);
                }
                else
                {
                    HyperLink hll = new HyperLink();
                    hll.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                    hll.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)(((TemplateContainer)container).DataItem))[node.InnerText].ToString());
                    // Date columns are shifted only when applocaltime is "true" and the value is
                    // non-empty. With timediff 120, a stored 10:00 is shown as 12:00 in the
                    // session's format. The text is HTML-encoded only after formatting.
                    if (ParentPage.strbool == "true")
                    {
                        if (node.InnerText == "sys_problemdate" || node.InnerText == "sys_problem_closedate" || node.InnerText == "sys_resolve" ||
                            node.InnerText == "sys_escalate1" || node.InnerText == "sys_escalate2" || node.InnerText == "sys_escalate3" ||
                            node.InnerText == "sys_respond" || node.InnerText == "sys_closedonschedule" || node.InnerText == "sys_problemdatereopened") {
                            if (hll.Text != "")
                            {
                                DateTime dt = Convert.ToDateTime(hll.Text).AddMinutes(ParentPage.timediff);
                                hll.Text = dt.ToString(ParentPage.dateformat);
                            }

                        }
                    }
                    hll.Text = ParentPage.Server.HtmlEncode(hll.Text);
                    hll.Font.Name = node.GetAttribute("font-family");
                    hll.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hll.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    // With row coloring off, the priority cell is painted with the deadline color
                    // for the problem from htPriorityColor.
                    if (node.InnerText == "sys_priority")
                    {
                        if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) != "true")
                        {
                            string strColor = ParentPage.GetPriorityColor(((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString());
                            if (strColor != "")
                            {
                                string strFullColor = "background-color: " + strColor + " !important;";
                                row.CssClass = AppStylingManager.CssRegistry.Add(strFullColor, "tbody tr td.{0}");
                            }
                        }
                    }

                    hll.ID = "hl" + node.Name;
                    hll.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hll);
                }
            }
            else if (strChildName == "actionlink")
            {
                string strImage;
                string strCnt = ((DataRowView)(((TemplateContainer)container).DataItem))["actioncount"].ToString();

                // An empty or zero action count shows the plain icon; any other count shows the
                // has-items icon. The layout's linkimg and linkhasitemsimg attributes replace the
                // defaults when set.
                if (strCnt == "" || strCnt == "0")
                {
                    strImage = LayUtil.GetAttribute(node, "linkimg");
                    if (strImage == "")
                        strImage = "Application_Images/16x16/task_16px.png";
                }
                else
                {
                    strImage = LayUtil.GetAttribute(node, "linkhasitemsimg");
                    if (strImage == "")
                        strImage = "Application_Images/16x16/task_hasitems.png";
                }
                HyperLink hll = new HyperLink();
                hll.NavigateUrl = "UserTask.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                hll.ImageUrl = strImage;
                hll.ToolTip = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strCnt + " Items)";
                hll.ID = "hl" + node.Name;
                hll.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(hll);
            }
            else if (strChildName == "commentlink")
            {
                string strImage;
                string strCnt = ((DataRowView)(((TemplateContainer)container).DataItem))["commentcount"].ToString();
                string strReadCnt = ((DataRowView)(((TemplateContainer)container).DataItem))["readcommentcount"].ToString();

                // Non-numeric counts are treated as 0. Five comments with three read gives the
                // unread icon and the tooltip "(5 Items, 2 Un-Read)"; when every comment is read,
                // the read icon is shown.
                int nCnt = 0;
                if (LayUtil.IsNumeric(strCnt))
                {
                    nCnt = int.Parse(strCnt);
                }
                int nReadCnt = 0;
                if (LayUtil.IsNumeric(strReadCnt))
                {
                    nReadCnt = int.Parse(strReadCnt);
                }


                string strTooltip;
                if (nCnt == 0)
                {
                    strImage = LayUtil.GetAttribute(node, "linkimg");
                    if (strImage == "")
                        strImage = "Application_Images/16x16/Comment_icon_16px.png";

                    strTooltip = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strCnt + " Items)";
                }
                else if (nCnt > 0 && nCnt > nReadCnt)
                {
                    strImage = LayUtil.GetAttribute(node, "linkhasunreaditemsimg");
                    if (strImage == "")
                        strImage = "Application_Images/16x16/Commentshasunreaditem16px.png";

                    strTooltip = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strCnt
                        + " Items, " + (nCnt - nReadCnt) + " Un-Read)";
                }
                else
                {
                    strImage = LayUtil.GetAttribute(node, "linkhasitemsimg");
                    if (strImage == "")
                        strImage = "Application_Images/16x16/Commentshasreaditem16px.png";

                    strTooltip = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strCnt + " Items)";

                }
                HyperLink hll = new HyperLink();
                hll.NavigateUrl = "ProblemComment.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                hll.ImageUrl = strImage;
                hll.ToolTip = strTooltip;
                hll.ID = "hl" + node.Name;
                hll.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(hll);
            }
            else if (strChildName == "attachlink")
            {
                string pProblemID = ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                // The attachment count is queried from ProblemDA once for every row that has this
                // column.
                int nCnt = ProblemDA.GetProblemAttchCnt(pProblemID);

                string strImage = LayUtil.GetAttribute(node, "image");
                if (nCnt > 0)
                {
                    strImage = LayUtil.GetAttribute(node, "linkhasitemsimg");
                    if (strImage == "")
                        strImage = "Application_Images/16x16/attachhasitems_icon_16px.png";

                }
                else
                {
                    strImage = LayUtil.GetAttribute(node, "linkimg");
                    if (strImage == "")
                        strImage = "Application_Images/16x16/attach_icon_16px.png";
                }
                HyperLink hll = new HyperLink();
                hll.NavigateUrl = "ProblemAttach.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString();
                hll.ImageUrl = strImage;
                hll.ToolTip = "Attachments (" + nCnt + " Items)";
                hll.ID = "hl" + node.Name;
                hll.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(hll);
            }
            else if (strChildName == "opencloselink")
            {
                string pStatusID = ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_status"].ToString();
                string strImage = "";
                string strToolTip = "";
                // A status missing from htOpenStatus, or empty, counts as closed. The link passes
                // the current status ID to ProblemChgStatus.aspx.
                if (pStatusID == "" || ParentPage.htOpenStatus[pStatusID] == null)
                {
                    strImage = "Application_Images/16x16/Request_Close_16px.png";
                    strToolTip = "Status: Closed - Click to change status";
                }
                else
                {
                    strImage = "Application_Images/16x16/Problem_open.png";
                    strToolTip = "Status: Open - Click to change status";
                }

                HyperLink hll = new HyperLink();
                hll.NavigateUrl = "ProblemChgStatus.aspx?sys_problem_id=" + ((DataRowView)(((TemplateContainer)container).DataItem))["sys_problem_id"].ToString()
                    + "&openclose=" + pStatusID;
                hll.ImageUrl = strImage;
                hll.ToolTip = strToolTip;
                hll.ID = "hl" + node.Name;
                hll.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(hll);
            }
        }
    }
    #endregion

    /// <summary>
    /// Response.Redirect with a single argument ends the current response and reloads the list with
    /// the filter in the query string.
    /// </summary>
    public void SetAutoUrl()
	{
		Response.Redirect("UserProblem.aspx?filter=" + strFilter);

    }
    #region ' Code Snippet Function '

    /// <summary>
    /// Returns the request type with its parent ID and one following character removed. For an ID
    /// "Net.Wifi" whose parent is "Net", it returns "Wifi". The parent map is loaded once per page
    /// instance, and a type with no parent, or one not found in the map, is returned unchanged.
    /// </summary>
    private string GetReqTypeShort(string strReqType)
    {
        if (htReqType == null)
        {
            htReqType = new Hashtable();

            DataSet ds = LibReqTypeDA.GetReqTypeInfo("");
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow data in ds.Tables[0].Rows)
                {
                    htReqType[data["sys_requesttype_id"].ToString()] = data["sys_requesttypeparent_id"].ToString();
                }
            }
        }

        if (htReqType[strReqType] != null && htReqType[strReqType].ToString() != "")
        {
            string strParentID = htReqType[strReqType].ToString();
            return strReqType.Substring(strParentID.Length + 1);
        }
        else
            return strReqType;
    }

    private DataSet GetListDataSet()
    {
        return null;
    }

    /// <summary>
    /// Fills the color caches for every row in the data set, computing each problem ID only once
    /// per request. In row-coloring mode, a forced status color wins. Otherwise, only problems with
    /// an open status are colored, by the most severe deadline already passed, checked in the order
    /// resolve, escalate3, escalate2, escalate1. For example, escalate2 passed with escalate3 and
    /// resolve still ahead gives the escalate2 color.
    /// </summary>
    private void SetColor(DataSet ds)
    {
        if (SysDA.GetSettingValue("appcolorrow", Application) == "true")
        {
            //color entire row
            if (htProblemColor == null)
            {
                htProblemColor = new Hashtable();
            }

            if (ds != null && ds.Tables.Count > 0)
            {
                string strID;
                string strColor;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    strID = row["sys_problem_id"].ToString();
                    if (htProblemColor[strID] == null)
                    {
                        strColor = "";
                        if (row["statusforcecolor"].ToString() == "1")
                        {
                            strColor = row["statuscolor"].ToString();
                        }
                        else if (htOpenStatus[row["sys_problem_status"].ToString()] != null)
                        {
                            if (row["sys_resolve"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_resolve"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appexpiredcolor", Application);
                            }
                            else if (row["sys_escalate3"].ToString() != "" && System.DateTime.Compare(System.DateTime.Now, System.DateTime.Parse(row["sys_escalate3"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate3color", Application);
                            }
                            else if (row["sys_escalate2"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate2"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate2color", Application);
                            }
                            else if (row["sys_escalate1"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate1"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate1color", Application);
                            }
                        }
                        // An empty string is cached too, so a problem with no color is not
                        // evaluated again.
                        htProblemColor[strID] = strColor;
                    }
                }

            }
        }
        else
        {
            //color row by priority

            //priority
            if (htPriorityColor == null)
            {
                htPriorityColor = new Hashtable();
            }
            //status
            if (htStatusColor == null)
            {
                htStatusColor = new Hashtable();
            }

            if (ds != null && ds.Tables.Count > 0)
            {
                string strID;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    strID = row["sys_problem_id"].ToString();
                    if (htStatusColor[strID] == null)
                    {
                        htStatusColor[strID] = row["statuscolor"].ToString();
                    }
                    if (htPriorityColor[strID] == null)
                    {
                        // Problems whose status is not open get no priority entry, and
                        // GetPriorityColor returns an empty string for them.
                        if (htOpenStatus[row["sys_problem_status"].ToString()] != null)
                        {
                            string strColor = "";
                            if (row["sys_resolve"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_resolve"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appexpiredcolor", Application);

                            }
                            else if (row["sys_escalate3"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate3"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate3color", Application);
                            }
                            else if (row["sys_escalate2"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate2"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate2color", Application);
                            }
                            else if (row["sys_escalate1"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate1"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate1color", Application);
                            }
                            else if (row["sys_respond"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_respond"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate0color", Application);

                            }
                            htPriorityColor[strID] = strColor;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The getters index caches that SetColor creates. SetColor must therefore have run with the
    /// same appcolorrow mode before any cell is rendered, because indexing a null cache would
    /// throw.
    /// </summary>
    private string GetProblemColor(string strProblemId)
    {
        if (htProblemColor[strProblemId] != null)
            return htProblemColor[strProblemId].ToString();
        else
            return "";
    }

    private string GetPriorityColor(string strProblemId)
    {
        if (htPriorityColor[strProblemId] != null)
            return htPriorityColor[strProblemId].ToString();
        else
            return "";
    }

    private string GetStatusColor(string strProblemId)
    {
        if (htStatusColor[strProblemId] != null)
            return htStatusColor[strProblemId].ToString();
        else
            return "";
    }

    /// <summary>
    /// Loads every impact ID and name once per page instance. An empty result leaves the table
    /// empty, and every lookup then returns an empty string.
    /// </summary>
    private string GetImpactText(string strId)
    {
        if (htImpact == null)
        {
            htImpact = new Hashtable();

            DataSet ds = LibImpactDA.GetItemInfo("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    htImpact[row["sys_impact_id"].ToString()] = row["sys_impact"].ToString();
                }
            }
        }
        if (htImpact[strId] != null)
        {
            return htImpact[strId].ToString();
        }
        return "";
    }

    /// <summary>
    /// Same lazy lookup as GetImpactText, mapping urgency IDs to names and returning an empty
    /// string for unknown IDs.
    /// </summary>
    private string GetUrgencyText(string strId)
    {
        if (htUrgency == null)
        {
            htUrgency = new Hashtable();

            DataSet ds = LibUrgencyDA.GetItemInfo("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    htUrgency[row["sys_urgency_id"].ToString()] = row["sys_urgency"].ToString();
                }
            }
        }
        if (htUrgency[strId] != null)
        {
            return htUrgency[strId].ToString();
        }
        return "";
    }

    #endregion
}
