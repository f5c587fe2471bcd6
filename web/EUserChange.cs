/*
 * Shows the signed-in end user's change requests in a grid laid out by a stored form design.
 * Page_Load checks the sign-in and two settings, copies query values into view state on the first
 * load, and MyInit then loads the "defaultchange" design, page size and open statuses before
 * LoadCtrl builds each design node as a positioned control. GenDGControl turns the "result" node
 * into a query chosen from view state and session, fetches one RowIndex window for the custom
 * pager, and binds the grid through AddColumn and GridCell. Sort, page and page size live in
 * session keys that handlers set before they rebuild the grid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;
using System.Xml;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
// ImageButton and ListItem of the page are the web forms controls (the list controls have types of the same names).
using ImageButton = System.Web.UI.WebControls.ImageButton;
using ListItem = System.Web.UI.WebControls.ListItem;
using SortDirection = Infragistics.Web.UI.SortDirection;
using SlideDirection = Infragistics.Web.UI.SlideDirection;
using TemplateContainer = Infragistics.Web.UI.TemplateContainer;

public class EUserChange : System.Web.UI.Page
{
    /// <summary>
    /// Current filter key. GenDGControl sets it from ddFilter in its default branch, LoadCtrl sets
    /// it from the query filter on the first load, and Filter_ValueChanged sets it from the changed
    /// dropdown. SetAutoUrl then puts it into the redirect URL, so whichever of these ran last
    /// decides the next list.
    /// </summary>
    String strFilter = "";
    /// <summary>
    /// Rows per page. It starts at LayUtil.ResSetDefPageSize, and MyInit replaces it with the
    /// design's maxrows when that is numeric. GenDG, GetCurPageSize and the pager template's size
    /// list all read it as the default when the session holds no size.
    /// </summary>
    int nPageSize = LayUtil.ResSetDefPageSize;
    public String AutoRefresh = "";
    public String strAutoUrl = "";
    /// <summary>
    /// Paged query text that GenDGControl saves before any sort is applied. UpdateDGData applies
    /// the session sort to this unsorted text, so each sort change starts again from the newest-id
    /// order.
    /// </summary>
    String strDataCmdText = "";
    
    private void Page_Init()
    {

    }

    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginEUser(Session, Response);
        // The end-user sign-in sets no date format of its own; none means the default one.
        dateformat = Convert.ToString(Session["strculture"]);
        // Convert.ToInt32 turns a missing session value into 0, so dates are then shown without a
        // shift. The value is a number of minutes, because GridCell adds it with AddMinutes.
        timediff = Convert.ToInt32(Session["UtcTimeset"]);
        // GridCell converts the four date columns only when this setting is exactly "true". Any
        // other value, including a missing one, shows the dates as the database returns them.
        strbool = SysDA.GetSettingValue("applocaltime", Application);

        // This key is written on every request, before the setting checks below, so it is set even
        // when the response then ends with an empty page.
        Session["EuserChgTask"] = "EuserChangeTask";
        
        // Both settings must be exactly "true" for the page to render anything. Otherwise the
        // response ends with an empty page.
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            Response.End();
            return;
        }
        if (SysDA.GetSettingValue("appenduserallowviewchange", Application) != "true")
        {
            Response.End();
            return;
        }

        if (!this.IsPostBack)
        {
            // Query values are copied into view state on the first load only. Later postbacks
            // build the query from these stored values, not from the URL.
            ViewState["back"] = LayUtil.GetQueryString(Request, "back");
            ViewState["user"] = LayUtil.GetQueryString(Request, "user");
            ViewState["searchsql"] = LayUtil.GetQueryString(Request, "searchsql");
            ViewState["analgroup"] = LayUtil.GetQueryString(Request, "analgroup");
            ViewState["assigned"] = LayUtil.GetQueryString(Request, "assigned");
            
            // The key is spelled "dashborad" in the query string and in view state. GenDGControl
            // and LoadCtrl read it under the same spelling, so all of these places must stay
            // identical.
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
            ViewState["approval"] = LayUtil.GetQueryString(Request, "approval");

            // SetPageBack runs only on the first load, so the back link holds the URL the page was
            // opened with and not the URL of a later postback.
            SetPageBack();

            // The empty first item maps to the open filter in GenDGControl.
            ddFilter.Items.Add(new DropDownItem("", ""));
            // These item values are the keys that GenDGControl compares strFilter against. A value
            // renamed here must be renamed in those comparisons as well, or that choice falls
            // through without a query condition.
            ddFilter.Items.Add(new DropDownItem("My Requested Changes(Open)", "myrequestedopen"));
            ddFilter.Items.Add(new DropDownItem("My Requested Changes(Closed)", "myrequestedclosed"));
            ddFilter.Items.Add(new DropDownItem("All My Requested Changes", "myrequestedall"));

            ddFilter.DisplayMode = Infragistics.Web.UI.ListControls.DropDownDisplayMode.DropDown;
        }

        // Controls are rebuilt on every request, not just the first one, so that postback events
        // from the dynamic grid and pager can reach their handlers.
        MyInit();
    }

    private void MyInit()
    {
        // The design XML is loaded on every request, not only the first, because the grid and the
        // other controls are rebuilt each time and have nothing stored between requests.
        String strXml = FormDesignerDA.LoadRessetFormFromProfile("defaultchange");
        xmlForm = new System.Xml.XmlDocument();
        if (strXml != "")
        {
            xmlForm.LoadXml(strXml);
        }
        // The form design must contain a resultset element. Its numeric maxrows attribute replaces
        // the default page size.
        String strPageSize = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        // A missing or non-numeric maxrows keeps the default page size from
        // LayUtil.ResSetDefPageSize.
        if (LayUtil.IsNumeric(strPageSize))
        {
            nPageSize = int.Parse(strPageSize);
        }

        // The open-status ids are loaded once per page instance and used as a lookup set. The
        // value stored with each id is not read.
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();

            DataSet ds = ChangeDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow drStatus in ds.Tables[0].Rows)
                {
                    // Hashtable.Add throws on a key that is already present, so each status id
                    // must appear only once in the GetOpenStatus result. The ids are stored as
                    // strings to match the ToString values that GridCell looks up.
                    htOpenStatus.Add(drStatus["sys_change_status_id"].ToString(), "true");
                }
            }
        }

        // false tells LoadCtrl not to reselect the filter dropdown on a postback. Only
        // Filter_ValueChanged passes true, after it has set strFilter.
        LoadCtrl(false);
    }

    private void SetPageBack()
    {
        // back=true is added only once, so returning to this page through the session link does
        // not stack the flag.
        String strpageurl = Request.QueryString.ToString();
        // For example, a query of "filter=myrequestedall" becomes
        // "filter=myrequestedall&back=true", and an empty query becomes just "back=true". A query
        // that already contains the flag is stored unchanged.
        if (strpageurl.IndexOf("back=true") == -1)
        {
            if (strpageurl != "")
                strpageurl += "&";
            strpageurl += "back=true";
        }
        // Other pages use these session keys to come back to this list with the same query.
        Session["ChangeList"] = "EUserChange.aspx?" + strpageurl;
        Session["ButtonBack"] = Session["ChangeList"];
    }

    /// <summary>
    /// Returns "" when no sort is stored. GenDGControl and UpdateDGData both skip the ORDER BY
    /// swap, the sort indicator and the DataView sort for that value, so the list keeps its
    /// newest-id order.
    /// </summary>
    private String GetSortField()
    {
        String strSortField = "";
        if (Session["ChangeSortField"] != null)
        {
            strSortField = Session["ChangeSortField"].ToString();
            if (strSortField == "sys_changedatedt" ||
                strSortField == "sys_startdatedt" || strSortField == "sys_startdatedt" ||
                strSortField == "sys_finishdatedt" || strSortField == "sys_completedatedt")
            {
                // Grid date keys end in "dt", but the SQL columns do not. Dropping the last two
                // characters maps sys_changedatedt to sys_changedate, so the ORDER BY and the
                // DataView sort name a real column.
                strSortField = strSortField.Remove(strSortField.Length - 2);
            }
        }

        return strSortField;
    }

    private SortDirection GetSortAsc()
    {
        SortDirection isAscending = SortDirection.Ascending;
        if (Session["ChangeSortAsc"] != null)
        {
            // The stored value is the boxed SortDirection written by dgResult_ColSorted, so the
            // cast unboxes it directly. Ascending is kept when the session has no direction yet.
            isAscending = (SortDirection)Session["ChangeSortAsc"];
        }
        return isAscending;
    }

    private int GetCurPageIndex()
    {
        // 0 is returned when the session holds nothing usable, and GetPageSize treats 0 as page 1.
        // pger_Command_All stores the custom pager's 1-based page number under this key.
        int nPageIndex = 0;
        if (Session["ChangeListPage"] != null)
        {
            String strPageIndex = Session["ChangeListPage"].ToString();
            if (LayUtil.IsNumeric(strPageIndex))
            {
                nPageIndex = int.Parse(strPageIndex);
            }
        }

        return nPageIndex;
    }

    private int GetCurPageSize()
    {
        // The local starts from the field, so a size picked in the pager overrides the design's
        // maxrows for as long as the session holds it.
        int nPageSize = this.nPageSize;
        if (Session["ChangeListPageSize"] != null)
        {
            String strPageSize = Session["ChangeListPageSize"].ToString();
            if (LayUtil.IsNumeric(strPageSize))
            {
                nPageSize = int.Parse(strPageSize);
            }
        }

        return nPageSize;
    }

    /// <summary>
    /// Sort and page are reset so a new filter starts at page one in the default order. Page size
    /// is kept.
    /// </summary>
    private void ClearBackSession()
    {
        Session["ChangeSortField"] = null;
        Session["ChangeListPage"] = null;
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {
    }

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
    }

    protected void dgResult_ColSorted(Object sender, Infragistics.Web.UI.GridControls.SortingEventArgs e)
    {
        // The sender is the grid that raised the sort. It is passed on so that UpdateDGData
        // rebinds that same instance instead of building a new one.
        WebDataGrid theGrid = (WebDataGrid)sender;
        // The first sorted column and its direction are kept in the session, so later loads and
        // pager postbacks keep the order.
        Session["ChangeSortField"] = ((ControlDataField)e.SortedColumns[0].Column).Key;
        Session["ChangeSortAsc"] = e.SortedColumns[0].SortDirection;

        UpdateDGData(theGrid);
    }

    private void UpdateDGData(WebDataGrid dg)
    {
        // cmdBak refers to the same SqlCommand as the cmdData field, so the text set below stays
        // on the field's command. strBak keeps the unsorted text, so each swap is made on the
        // original ORDER BY.
        SqlCommand cmdBak = cmdData;
        String strBak = strDataCmdText;

        String strSortField = GetSortField();
        SortDirection isAscending = GetSortAsc();
        if (strSortField != "")
        {
            String strSort = "";
            if (isAscending == SortDirection.Ascending)
                strSort = strSortField + " asc";
            else
                strSort = strSortField + " desc";

            // This repeats the ORDER BY swap on the text saved at the end of GenDGControl. That
            // text already holds the page window, so sorting reorders rows before the window is
            // applied, not just within the shown page.
            cmdBak.CommandText = strBak.Replace("(ORDER BY sys_change_id desc) as RowIndex", "(ORDER BY " + strSort + ") as RowIndex");
        }

        // The command still carries the parameters that GenDGControl added, so the rerun uses the
        // same user, group and date values as the first query.
        DataSet ds = LayUtilDA.GetDSCMD(cmdBak);
        // SetColor must run before DataBind, because GridCell reads the row colours while the rows
        // are being bound.
        SetColor(ds);

        // FromKey returns null when the sort key is not a column of the design. In that case both
        // the sort indicator and the DataView sort are skipped, and the rows keep the order the
        // SQL returned.
        if (strSortField != "" && dg.Columns.FromKey(strSortField) != null)
        {
            dg.Behaviors.Sorting.SortedColumns.Add(strSortField, GetSortAsc());

            String strSortTemp = isAscending.ToString();
            String strSort = "";
            if (strSortTemp == "Ascending")
                strSort = "asc";
            else if (strSortTemp == "Descending")
                strSort = "desc";

            // An empty table is left without a DataView sort, and the grid then shows its empty
            // rows template.
            if (ds.Tables[0].Rows.Count > 0)
            {
                ds.Tables[0].DefaultView.Sort = strSortField + " " + strSort;
            }
        }

        // Binding the DefaultView, not the table itself, makes the grid show the rows in the
        // DataView sort order set above.
        dg.DataSource = ds.Tables[0].DefaultView;
        dg.DataBind();
        dg.RequestFullAsyncRender();
    }

    /// <summary>
    /// Called by the MyPagerTemplateChange handlers after they have changed the grid's page index.
    /// The stored value is read back by GetCurPageIndex on the next build.
    /// </summary>
    protected void dgResult_PageIndexChanged(object sender)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        Session["ChangeListPage"] = dg.Behaviors.Paging.PageIndex;
    }

    /// <summary>
    /// Called by the pager template's size dropdown after it has set a new page size.
    /// GetCurPageSize reads the stored value on the next build.
    /// </summary>
    public void dgResult_PageSizeChanged(object sender)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        Session["ChangeListPageSize"] = dg.Behaviors.Paging.PageSize;
    }

    private WebDataGrid GenDG(System.Xml.XmlElement child, bool bInTab)
    {
        // A new grid is created on each call. GenDGControl places it in a fresh tab and removes
        // any tab built earlier, so no grid object is reused between builds.
        WebDataGrid dgResult = new WebDataGrid();
        // The grid keeps no view state, so it is rebuilt and rebound from SQL on every request.
        // This is why MyInit runs on postbacks too.
        dgResult.EnableViewState = false;
        dgResult.EnableDataViewState = false;
        dgResult.AutoGenerateColumns = false;
        // Each behavior is created before its properties are set below, because those property
        // paths go through the behavior objects that these calls create.
        dgResult.Behaviors.CreateBehavior<Paging>();
        dgResult.Behaviors.CreateBehavior<ColumnResizing>();
        dgResult.Behaviors.CreateBehavior<ColumnMoving>();
        dgResult.Behaviors.CreateBehavior<Sorting>();
        dgResult.Behaviors.CreateBehavior<EditingCore>();
        dgResult.Behaviors.EditingCore.AutoCRUD = false;
        // These strings name client-side functions that the grid calls in the browser. Functions
        // with exactly these names have to exist in the page's script.
        dgResult.Behaviors.ColumnMoving.ColumnMovingClientEvents.HeaderDropped = "dgResult_ColDropped";
        dgResult.Behaviors.ColumnResizing.ColumnResizingClientEvents.ColumnResized = "dgResult_ColResized";
        dgResult.Behaviors.Sorting.ColumnSorted += new ColumnSortedHandler(dgResult_ColSorted);
        // A column resize posts back to the server, which runs Page_Load and MyInit again and so
        // rebuilds the whole form and grid.
        dgResult.Behaviors.ColumnResizing.AutoPostBackFlags.ColumnResized = true;
        dgResult.Behaviors.Paging.PageSize = nPageSize;
        // The empty template shows "No Changes" when the query returns no rows.
        dgResult.EmptyRowsTemplate = new MyEmptyRowsTemplate("No Changes");
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        // Width and height come from the result node. Non-numeric values leave the grid at its
        // default size, and GenDGControl copies whatever width is set here onto the tab.
        String strWidth = child.GetAttribute("width");
        if (LayUtil.IsNumeric(strWidth))
        {
            dgResult.Width = new Unit(strWidth + "px");
        }
        String strHeight = child.GetAttribute("height");
        if (LayUtil.IsNumeric(strHeight))
        {
            dgResult.Height = new Unit(strHeight + "px");
        }

        // Each child of the result node becomes one column, in document order. The foreach casts
        // every child to XmlElement, so the node may hold only element children, not comments or
        // text.
        foreach (System.Xml.XmlElement node in child.ChildNodes)
        {
            AddColumn(node, dgResult);
        }
        // The fixed ID lets the resize extender in GenDGControl target this grid through
        // dgResult.ID.
        dgResult.ID = "dgResult";

        return dgResult;
    }

    /// <summary>
    /// Blanks the search, dashboard, user and status keys, so GenDGControl no longer takes the
    /// branches that test them. The filter, groupque, unassgn, assigned and approval keys are not
    /// touched and keep their values.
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

    private void GenDGControl(System.Xml.XmlElement child, System.Web.UI.Control ctrlRoot)
    {
        String strFrom = "";
        // This local hides the cmdData field. The field is set from it only near the end of the
        // method, for UpdateDGData.
        SqlCommand cmdData = null;

        // Both prefixes are completed by strFrom and a closing ") as InnerTable", so every branch
        // below must leave strFrom starting with strQueryCommandTextInner.
        String strCountCmdText = " Select COUNT(*) From ";
        String strQueryCmdText = " Select * From ";
        // The innermost select already limits rows to sys_eusername=@strUser. Every branch below
        // therefore depends on @strUser, which is added once after the branches.
        String strQueryCommandTextInner = "(SELECT Top 100 percent *, ROW_NUMBER() OVER (ORDER BY sys_change_id desc) as RowIndex, (SELECT changestatus.sys_change_status FROM [changestatus] WHERE changestatus.sys_change_status_id=change.sys_change_status) As Status, (SELECT sys_change_statusforcecolor FROM changestatus WHERE sys_change_status_id=change.sys_change_status) As StatusForceColor, (SELECT sys_change_statuscolor FROM changestatus WHERE sys_change_status_id=change.sys_change_status) As StatusColor, (SELECT Count(sys_action_id) FROM [action] WHERE action.sys_change_id = change.sys_change_id) As [ActionCount], (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_change_id = change.sys_change_id AND sys_visible_euser=1) As [CommentCount], (SELECT count(comments.sys_comment_id) FROM comments INNER JOIN commentsviewedenduser ON comments.sys_comment_id = commentsviewedenduser.sys_comment_id WHERE commentsviewedenduser.sys_eusername=@strUser AND comments.sys_change_id = change.sys_change_id AND sys_visible_euser=1) As [ReadCommentCount] FROM (SELECT * FROM change WHERE sys_eusername=@strUser) AS change ";
        // An open change is one whose status has a suspend class other than 2. strNotOpenCls below
        // is the opposite test, with status 0 added.
        String strOpenCls = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";

        //completed status are: status 0 OR suspendclass 2(completed)
        String strNotOpenCls = " (sys_change_status=0 OR sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend=2))";

        // The advanced search path needs both a non-empty searchsql value in view state and a
        // stored command in the session. Without the session command, control falls through to the
        // dashboard and later branches instead.
        if (this.ViewState["searchsql"] != null && this.ViewState["searchsql"].ToString() != "" && Session["ChangeSrchCmd"] != null)
        {
            if (Session["ChangeSrchCmd"] != null)
            {
                SqlCommand advcmd = (SqlCommand)Session["ChangeSrchCmd"];
                // Clone copies the command's text and parameters, so adding @strUser below changes
                // only this copy and not the command kept in the session.
                cmdData = advcmd.Clone();
                strFrom = cmdData.CommandText;
                // The stored search text is appended after the inner select's "AS change ", so it
                // has to read as the rest of that FROM clause, such as a WHERE condition.
                strFrom = strQueryCommandTextInner + strFrom;
            }
        }
        else if (this.ViewState["dashborad"] != null && this.ViewState["dashborad"].ToString() != "")
        {
            // When srchcmd is "true", the dashboard's stored command supplies the conditions, in
            // the same way as the advanced search above.
            if (this.ViewState["srchcmd"].ToString() == "true" && Session["ChangeDashboardCmd"] != null)
            {
                SqlCommand chartcmd = (SqlCommand)Session["ChangeDashboardCmd"];
                cmdData = chartcmd.Clone();
                strFrom = cmdData.CommandText;
                strFrom = strQueryCommandTextInner + strFrom;
            }
            else
            {
                // Without a stored command, the conditions come from the dashboard values in view
                // state, tested in the order user, status, action and then owned.
                cmdData = new SqlCommand();
                cmdData.CommandType = CommandType.Text;

                if (this.ViewState["user"] != null && this.ViewState["user"].ToString() != "")
                {
                    String strUser = this.ViewState["user"].ToString();
                    if (strUser == "!")
                    {
                        // "!" in user stands for unassigned or group views, with analgroup
                        // choosing the group. "!" in analgroup means all groups.
                        String strGrp = this.ViewState["analgroup"].ToString();
                        if (strGrp == "")
                        {
                            // With an empty group, the list holds open changes that have neither
                            // an assignee nor a group.
                            strFrom = strQueryCommandTextInner + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup Is Null AND" + strOpenCls;
                        }
                        else if (strGrp == "!")
                        {
                            //all my groups tickets
                            String strassignedtome = this.ViewState["assigned"].ToString();
                            // For the "!" group, an assigned value of "false" gives the same
                            // unassigned list as the empty group, and any other value gives every
                            // open change that has an assignee.
                            if (strassignedtome == "false")
                            {
                                strFrom = strQueryCommandTextInner + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup Is Null AND" + strOpenCls;
                            }
                            else
                            {
                                strFrom = strQueryCommandTextInner + " WHERE sys_assignedto Is Not Null AND" + strOpenCls;
                            }
                        }
                        else
                        {
                            String strassignedtome = this.ViewState["assigned"].ToString();
                            if (strassignedtome == "false")
                            {
                                // Both named-group cases pass the group name as the @strGrp
                                // parameter rather than writing it into the SQL text.
                                strFrom = strQueryCommandTextInner + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup=@strGrp AND" + strOpenCls;
                                SqlParameter parUnassigned = new SqlParameter();
                                parUnassigned.ParameterName = "@strGrp";
                                parUnassigned.Direction = ParameterDirection.Input;
                                parUnassigned.Value = strGrp;
                                cmdData.Parameters.Add(parUnassigned);
                            }
                            else
                            {
                                strFrom = strQueryCommandTextInner + " WHERE sys_assignedto Is Not Null AND sys_assignedtoanalgroup=@strGrp AND" + strOpenCls;
                                SqlParameter parAssigned = new SqlParameter();
                                parAssigned.ParameterName = "@strGrp";
                                parAssigned.Direction = ParameterDirection.Input;
                                parAssigned.Value = strGrp;
                                cmdData.Parameters.Add(parAssigned);
                            }
                        }
                    }
                    else
                    {
                        // A dashboard user value that is not the logged-in user builds no grid at
                        // all.
                        if (Session["User"].ToString() != strUser)
                        {
                            return;
                        }
                        
                        // With approval "true", the list holds open changes for which this user
                        // has an approval row in the state passed as @Requested. Otherwise it
                        // holds open changes assigned to this user.
                        String strapproval = this.ViewState["approval"].ToString();
                        if(strapproval == "true")
                        {
                            strFrom = strQueryCommandTextInner + "WHERE sys_change_id IN (SELECT sys_change_id FROM changeapproval WHERE sys_username=@strUser AND sys_approval_state=@Requested) AND " + strOpenCls;
                            SqlParameter parRequested = new SqlParameter();
                            parRequested.ParameterName = "@Requested";
                            parRequested.Direction = ParameterDirection.Input;
                            parRequested.Value = "1";
                            cmdData.Parameters.Add(parRequested);
                        }
                        else
                        {
                            strFrom = strQueryCommandTextInner + "WHERE sys_assignedto=@strUser AND " + strOpenCls;
                        }
                        
                    }
                }
                else if (this.ViewState["status"] != null && this.ViewState["status"].ToString() != "")
                {
                    if (this.ViewState["status"].ToString() == "open")
                    {
                        // "open" lists every open change of the user, with no other condition.
                        strFrom = strQueryCommandTextInner + " WHERE " + strOpenCls;
                    }
                    else if (this.ViewState["status"].ToString() == "thisweek")
                    {
                        // The week window covers today's midnight through seven days later, and
                        // both ends are included by BETWEEN.
                        DateTime dtToday = DateTime.Now.Date;
                        DateTime dtWeekend = dtToday.AddDays(7);
                        // sys_startdate is compared with both bounds, and there is no open-status
                        // test here, so closed changes that start inside the window are listed
                        // too.
                        strFrom = strQueryCommandTextInner + " WHERE (sys_startdate BETWEEN @dtStart AND @dtEnd)";
                        SqlParameter parStart = new SqlParameter();
                        parStart.ParameterName = "@dtStart";
                        parStart.Direction = ParameterDirection.Input;
                        parStart.Value = dtToday;
                        cmdData.Parameters.Add(parStart);
                        SqlParameter parEnd = new SqlParameter();
                        parEnd.ParameterName = "@dtEnd";
                        parEnd.Direction = ParameterDirection.Input;
                        parEnd.Value = dtWeekend;
                        cmdData.Parameters.Add(parEnd);
                    }
                    else if (this.ViewState["status"].ToString() == "overdue")
                    {
                        DateTime dtToday = DateTime.Now.Date;
                        DateTime dtWeekend = dtToday.AddDays(7);
                        // GETDATE() is the database server's clock, not the web server's. A NULL
                        // sys_finishdate makes the comparison unknown, so changes without a finish
                        // date are never listed as overdue.
                        strFrom = strQueryCommandTextInner + " WHERE (GetDATE()>sys_finishdate) AND " + strOpenCls;
                        SqlParameter parStart = new SqlParameter();
                        parStart.ParameterName = "@dtStart";
                        parStart.Direction = ParameterDirection.Input;
                        parStart.Value = dtToday;
                        cmdData.Parameters.Add(parStart);
                        SqlParameter parEnd = new SqlParameter();
                        parEnd.ParameterName = "@dtEnd";
                        parEnd.Direction = ParameterDirection.Input;
                        parEnd.Value = dtWeekend;
                        cmdData.Parameters.Add(parEnd);
                    }
                }
                //home.aspx
                else if (this.ViewState["action"] != null && this.ViewState["action"].ToString() != "")
                {
                    // Both action cases also need a non-empty today value before they add a
                    // condition.
                    if (this.ViewState["action"].ToString() == "close" && this.ViewState["today"].ToString() != "")
                    {
                        // DATEDIFF(D, ..., GETDATE())=0 matches any time on the server's current
                        // calendar day.
                        strFrom = strQueryCommandTextInner + "WHERE DATEDIFF(D,sys_completedate, GETDATE())=0 AND " + strNotOpenCls;
                    }
                    else if (this.ViewState["action"].ToString() == "log" && this.ViewState["today"].ToString() != "")
                    {
                        // This lists changes logged on the server's current day, whether they are
                        // open or closed.
                        strFrom = strQueryCommandTextInner + "WHERE DATEDIFF(D,sys_changedate, GETDATE())=0";
                    }
                }
                else if (this.ViewState["owned"] != null && this.ViewState["owned"].ToString() != "")
                {
                    // The owned value is passed as @strOwned and matched against sys_requestedby,
                    // limited to open changes.
                    strFrom = strQueryCommandTextInner + "WHERE sys_requestedby=@strOwned AND" + strOpenCls;
                    SqlParameter parOwned = new SqlParameter();
                    parOwned.ParameterName = "@strOwned";
                    parOwned.Direction = ParameterDirection.Input;
                    parOwned.Value = this.ViewState["owned"].ToString();
                    cmdData.Parameters.Add(parOwned);
                }
                else
                {
                    // Without any recognised dashboard value there is no WHERE clause, so every
                    // change of the user is listed.
                    strFrom = strQueryCommandTextInner;
                }
            }
        }
        else if (this.ViewState["groupque"].ToString()=="true")
        {
            //------------Group Que----------------
            cmdData = new SqlCommand();
            cmdData.CommandType = CommandType.Text;

            // The group queue view is taken when groupque is "true". unassgn then chooses
            // unassigned or assigned changes, and analgroup limits them either to one named group
            // or to changes with no group.
            if (this.ViewState["unassgn"].ToString() == "true")
            {
                String strGrp = this.ViewState["analgroup"].ToString();
                if (strGrp != "")
                {
                    // Here unassigned covers both NULL and empty-string assignees.
                    strFrom = strQueryCommandTextInner + " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup=@strGrp) AND " + strOpenCls;
                    SqlParameter parUnassigned = new SqlParameter();
                    parUnassigned.ParameterName = "@strGrp";
                    parUnassigned.Direction = ParameterDirection.Input;
                    parUnassigned.Value = strGrp;
                    cmdData.Parameters.Add(parUnassigned);
                }
                else
                {
                    // An empty analgroup means changes with no group, and both NULL and empty
                    // strings count as no group here.
                    strFrom = strQueryCommandTextInner + " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strOpenCls;
                }
            }
            else
            {
                String strGrp = this.ViewState["analgroup"].ToString();
                if (strGrp != "")
                {
                    strFrom = strQueryCommandTextInner + " WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup=@strGrp) AND " + strOpenCls;
                    SqlParameter parassigned = new SqlParameter();
                    parassigned.ParameterName = "@strGrp";
                    parassigned.Direction = ParameterDirection.Input;
                    parassigned.Value = strGrp;
                    cmdData.Parameters.Add(parassigned);
                }
                else
                {
                    strFrom = strQueryCommandTextInner + " WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strOpenCls;
                }
            }
        }
        else
        {
            // The default view reads its filter from the ddFilter dropdown, and the chosen value
            // is also kept in the strFilter field.
            strFilter = ddFilter.SelectedValue;
            // No selection means the open list, the same as the first real item.
            if (strFilter == "")
            {
                strFilter = "myrequestedopen";
            }

            cmdData = new SqlCommand();
            cmdData.CommandType = CommandType.Text;

            //My Changes
            if (strFilter == "myrequestedopen")
            {
                // Each filter adds its status test to the user condition. "myrequestedall" below
                // has none, so it lists the user's changes in every status.
                strFrom = strQueryCommandTextInner + "WHERE sys_eusername=@strUser AND" + strOpenCls;
            }
            else if (strFilter == "myrequestedclosed")
            {
                strFrom = strQueryCommandTextInner + "WHERE sys_eusername=@strUser AND" + strNotOpenCls;
            }
            else if (strFilter == "myrequestedall")
            {
                strFrom = strQueryCommandTextInner + "WHERE sys_eusername=@strUser";
            }
        }

        // The @strUser parameter is added after every branch, because each query text built above
        // refers to it through strQueryCommandTextInner.
        SqlParameter parUser = new SqlParameter();
        parUser.ParameterName = "@strUser";
        parUser.Direction = ParameterDirection.Input;
        parUser.Value = Session["User"].ToString();
        cmdData.Parameters.Add(parUser);

        // A new tab is built on each call with the fixed ID ChangeTabs. That ID is how the
        // FindControl step further down finds and removes the tab from an earlier call.
        WebTab tabChange = new WebTab();
        tabChange.Tabs.Clear();
        tabChange.EnableOverlappingTabs = true;
        tabChange.BorderStyle = BorderStyle.None;
        tabChange.VisibleHeader = false;
        tabChange.ID = "ChangeTabs";
        tabChange.BorderWidth = new Unit("0px");
        // The tab border and the tab item background both use the design's pagecolor, so the tab
        // matches the page around it.
        tabChange.BorderColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));
        tabChange.Style["Top"] = child.GetAttribute("top") + "px";
        tabChange.Style["Left"] = child.GetAttribute("left") + "px";
        tabChange.Style["Position"] = "absolute";

        ContentTabItem ctabItem = new ContentTabItem();
        ctabItem.BorderStyle = BorderStyle.None;
        ctabItem.AutoSize = Infragistics.Web.UI.DefaultableBoolean.True;
        WebDataGrid dgResult = GenDG(child, false);
        // The tab takes the grid's width, which GenDG read from the result node's width attribute.
        tabChange.Width = dgResult.Width;

        //Load Pager Control
        CustomPager catpager = this.LoadControl("~/CustomPager.ascx") as CustomPager;
        catpager.OnPageChange += new CustomPager.PageChange(pger_Command_All);
        catpager.OnPageSizeChange += new CustomPager.PageSizeChange(pgerr_All);
        catpager.ControlAttribute = "Single";
        // The pager index and size come from the session, so a page chosen before a postback or a
        // return from a detail page is kept.
        catpager.CurrentIndex = this.GetCurPageIndex();
        catpager.PageSize = this.GetCurPageSize();
        catpager.GenerateFirstLastSection = true;
        catpager.GeneratePagerInfoSection = true;
        catpager.GenerateGoToSection = true;

        SqlCommand cmdCount = cmdData;
        // cmdCount is the same object as cmdData, so the count and the page query share one
        // parameter set. The command text is set again at the next query step.
        cmdCount.CommandText = strCountCmdText + " " + strFrom + ") as InnerTable";
        // Convert.ToInt32 turns the scalar result into the row total, which the pager uses for its
        // page count and for the row range it shows.
        int nCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cmdCount));
        catpager.ItemCount = (double)nCount;

        // The stored page index can come from an earlier, larger result. It is pulled back to the
        // last page once the count is known, and that must happen before GetPageSize builds the
        // row window.
        if (catpager.CurrentIndex > catpager.NumbersofPages)
        {
            catpager.CurrentIndex = catpager.NumbersofPages;
        }

        int maxRowNumber;
        int nSqlStartIndex = GetPageSize(catpager, out maxRowNumber);
        // MinRowNumber is the first row shown. For example, page 3 at size 20 starts at 41.
        catpager.MinRowNumber = nSqlStartIndex + 1;
        // The last row shown is capped at the total. With 45 rows, page 3 and size 20,
        // maxRowNumber is 61, so 60 is capped to 45 and the pager reads 41 to 45.
        catpager.MaxRowNumber = maxRowNumber - 1 < nCount ? maxRowNumber - 1 : nCount;

        // The ") as InnerTable" closes the parenthesis that opens strQueryCommandTextInner. Any
        // WHERE text appended to strFrom therefore stays inside the derived table that RowIndex
        // belongs to.
        cmdData.CommandText = strQueryCmdText + strFrom + ") as InnerTable Where RowIndex > " + nSqlStartIndex + " and RowIndex < " + maxRowNumber;

        // The sort is read after the window text is built. The swap below changes the ROW_NUMBER
        // order, so the window then selects its rows by the user's sort and not by the newest id.
        String strSortField = GetSortField();
        SortDirection isAscending = GetSortAsc();
        // The text is saved before the sort swap, so UpdateDGData always starts from the default
        // order and applies the current session sort itself.
        this.strDataCmdText = cmdData.CommandText;
        // The field keeps this command, with its parameters, so that UpdateDGData can run it again
        // after a sort.
        this.cmdData = cmdData;

        if (strSortField != "")
        {
            String strSort = "";
            if (isAscending == SortDirection.Ascending)
                strSort = strSortField + " asc";
            else
                strSort = strSortField + " desc";

            // This replace only takes effect while the ROW_NUMBER clause in
            // strQueryCommandTextInner reads exactly "(ORDER BY sys_change_id desc) as RowIndex".
            // If that text is reworded, user sorting silently falls back to newest id first.
            cmdData.CommandText = cmdData.CommandText.Replace("(ORDER BY sys_change_id desc) as RowIndex", "(ORDER BY " + strSort + ") as RowIndex");
        }

        // SetColor runs before DataBind so that GridCell finds each row's status colour while the
        // rows are bound.
        DataSet ds = LayUtilDA.GetDSCMD(cmdData);
        SetColor(ds);

        // When the sort column is in the grid, the grid shows the sort indicator and the DataView
        // repeats the SQL order for the rows of this page.
        if (strSortField != "" && dgResult.Columns.FromKey(strSortField) != null)
        {
            dgResult.Behaviors.Sorting.SortedColumns.Add(strSortField, GetSortAsc());

            String strSortTemp = isAscending.ToString();
            String strSort = "";
            if (strSortTemp == "Ascending")
                strSort = "ASC";
            else if (strSortTemp == "Descending")
                strSort = "DESC";

            if (ds.Tables[0].Rows.Count > 0)
            {
                ds.Tables[0].DefaultView.Sort = strSortField + " " + strSort;
            }
        }

        dgResult.DataSource = ds.Tables[0].DefaultView;
        // Paging is done in SQL through the RowIndex window, so the grid's own paging is turned
        // off and the custom pager drives the page.
        dgResult.Behaviors.Paging.Enabled = false;
        // With Ajax off, grid events such as sorting are sent as full postbacks, which rebuild the
        // form through MyInit.
        dgResult.EnableAjax = false;
        dgResult.DataBind();
        dgResult.RequestFullAsyncRender();

        // The tab item holds one master panel, with the grid panel above the pager panel.
        Panel pnlresult = new Panel();
        pnlresult.Controls.Add(dgResult);
        Panel pnlpager = new Panel();
        pnlpager.Controls.Add(catpager);
        Panel pnlMaster = new Panel();
        pnlMaster.Controls.Add(pnlresult);
        pnlMaster.Controls.Add(pnlpager);
        ctabItem.Controls.Add(pnlMaster);
        tabChange.Tabs.Add(ctabItem);
        ctabItem.BackColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor")); ;
        ctabItem.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
        
        //handle dashboard pager control
        WebTab tabOld = (WebTab)ctrlRoot.FindControl("ChangeTabs");
        if (tabOld != null)
        {
            // On a ReBind, the tab built earlier in the same request is removed here, so the
            // placeholder never holds two grids at once.
            ctrlRoot.Controls.Remove(tabOld);
        }
        
        //load controls
        ctrlRoot.Controls.Add(tabChange);
        // The resize extender lets the grid be resized in the browser. myResizeFnc is a
        // client-side function that the page script must define.
        Infragistics.WebUI.WebResizingExtender resizeExtender = new Infragistics.WebUI.WebResizingExtender();
        resizeExtender.ID = "extAll";
        resizeExtender.TargetControlID = dgResult.ID;
        resizeExtender.OnClientResize = "myResizeFnc";
        resizeExtender.OnClientResizing = "myResizeFnc";
        ctabItem.Controls.Add(resizeExtender);
    }

    private int GetPageSize(CustomPager pger, out int maxRowNumber)
    {
        // CurrentIndex is 1-based and the window is exclusive at both ends. For example, page 3
        // with size 20 gives a start of 40 and a max of 61, so the query takes RowIndex 41 to 60.
        // An index of 0 or less is treated as page 1.
        int nStartIndex = (pger.CurrentIndex - 1) * pger.PageSize;
        nStartIndex = nStartIndex > 0 ? nStartIndex : 0;
        // The corrected index is written back into the pager, so the pager's display agrees with
        // the window that the query uses.
        pger.CurrentIndex = pger.CurrentIndex > 0 ? pger.CurrentIndex : 1;
        maxRowNumber = pger.CurrentIndex * pger.PageSize + 1;
        return nStartIndex;
    }

    /// <summary>
    /// AddColumn creates one GridCell for each column and gives it that column's design node. The
    /// grid calls InstantiateIn once for every bound row, and the method reads the row's
    /// DataRowView to add the cell's link or icon.
    /// </summary>
    private class GridCell : ITemplate
    {
        private EUserChange ParentPage;
        System.Xml.XmlElement node;

        public GridCell(EUserChange pPage, System.Xml.XmlElement child)
        {
            ParentPage = pPage;
            node = child;
        }

        public void InstantiateIn(Control container)
        {
            Style sty = new Style();

            // The record item is the cell itself, so setting its CssClass colours that one cell.
            GridRecordItem item = (GridRecordItem)(((TemplateContainer)container).Item);

            // When appcolorrow is "true", every cell in the row gets the status colour. Otherwise
            // only the status cell is coloured, as handled below.
            if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) == "true")
            {
                // The colour comes from htChgColor, which SetColor fills from the StatusColor
                // column before the grid is bound.
                String strValue = ParentPage.GetChgColor(((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString());
                if (strValue != "")
                {
                    strValue = "background-color: " + strValue + " !important;";
                    // The registry returns a generated class name for the rule. The "!important"
                    // makes the status colour win over the grid's own cell styles.
                    item.CssClass = Infragistics.Web.UI.Framework.AppSettings.AppStylingManager.CssRegistry.Add(strValue, "tbody tr td.{0}");
                }
            }

            String strName = node.Name;

            // Design nodes named "field..." hold a column name as inner text and show that value
            // as a link to EChangeInfo.aspx. The other node names below show icon links instead.
            if (strName.Length >= 5 && strName.Substring(0, 5).ToLower() == "field")
            {
                if (node.InnerText == "sys_change_id")
                {
                    HyperLink p = new HyperLink();
                    p.NavigateUrl = "EChangeInfo.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                    p.Text = LayUtil.RplTm(ParentPage.Application, ((System.Data.DataRowView)((TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    p.Font.Name = node.GetAttribute("font-family");
                    p.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    p.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // Every link in a cell gets the ID "hl" followed by the node name.
                    p.ID = "hl" + node.Name;
                    p.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(p);
                }
                else if (node.InnerText == "sys_change_status")
                {
                    HyperLink p = new HyperLink();
                    p.NavigateUrl = "EChangeInfo.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                    p.Font.Name = node.GetAttribute("font-family");
                    p.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    p.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    p.ID = "hl" + node.Name;
                    p.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(p);

                    String strChgStatus = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_status"].ToString();
                    // A non-numeric status value is shown as "Closed" instead of the looked-up
                    // status name.
                    if (LayUtil.IsNumeric(strChgStatus))
                    {
                        // Status is the status name returned by the subquery in
                        // strQueryCommandTextInner.
                        p.Text = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["status"].ToString();
                    }
                    else
                    {
                        p.Text = "Closed";
                    }

                    // This is the single-cell variant of the colouring. It runs only when the
                    // whole-row colouring above is off, so a cell is never coloured twice.
                    if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) != "true")
                    {
                        String strValue = ParentPage.GetChgColor(((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString());
                        if (strValue != "")
                        {
                            strValue = "background-color: " + strValue + " !important;";
                            item.CssClass = Infragistics.Web.UI.Framework.AppSettings.AppStylingManager.CssRegistry.Add(strValue, "tbody tr td.{0}");
                        }
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    String strAssignto = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_assignedto"].ToString();
                    // An empty assignee leaves the cell blank. A NULL value also ends up here,
                    // since DBNull gives "" through ToString.
                    if (strAssignto == "")
                    {
                        //no link
                        return;
                    }

                    HyperLink p = new HyperLink();
                    p.NavigateUrl = "EChangeInfo.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                    p.Text = LayUtil.RplTm(ParentPage.Application, ((System.Data.DataRowView)((TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    p.Font.Name = node.GetAttribute("font-family");
                    p.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    p.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    p.ID = "hl" + node.Name;
                    p.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(p);
                }
                else if (node.InnerText == "sys_impact")
                {
                    HyperLink p = new HyperLink();
                    p.NavigateUrl = "EChangeInfo.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                    // Impact, urgency and change type are stored as ids and shown through the
                    // page's cached lookups, so an id missing from a lookup shows as blank text.
                    p.Text = ParentPage.GetImpactText(((System.Data.DataRowView)((TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    p.Font.Name = node.GetAttribute("font-family");
                    p.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    p.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    p.ID = "hl" + node.Name;
                    p.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(p);
                }
                else if (node.InnerText == "sys_urgency")
                {
                    HyperLink p = new HyperLink();
                    p.NavigateUrl = "EChangeInfo.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                    p.Text = ParentPage.GetUrgencyText(((System.Data.DataRowView)((TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    p.Font.Name = node.GetAttribute("font-family");
                    p.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    p.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    p.ID = "hl" + node.Name;
                    p.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(p);
                }
                else if (node.InnerText == "sys_change_type")
                {
                    HyperLink p = new HyperLink();
                    p.NavigateUrl = "EChangeInfo.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                    p.Text = ParentPage.GetChgTypeText(((System.Data.DataRowView)((TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    p.Font.Name = node.GetAttribute("font-family");
                    p.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    p.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    p.ID = "hl" + node.Name;
                    p.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(p);
                }
                else
                {
                    HyperLink p = new HyperLink();
                    p.NavigateUrl = "EChangeInfo.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                    // Only this general branch HTML-encodes the text. The date conversion below
                    // decodes it before parsing and encodes the result again.
                    p.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((System.Data.DataRowView)((TemplateContainer)container).DataItem)[node.InnerText].ToString()));
                    if (ParentPage.strbool == "true")
                    {
                        // The conversion applies only to these four columns, and only when
                        // applocaltime is "true".
                        if (node.InnerText == "sys_changedate" || node.InnerText == "sys_startdate" || node.InnerText == "sys_finishdate" || node.InnerText == "sys_completedate")
                        {
                            if (p.Text != "")
                            {
                                // Stored dates are shifted by the session's minute offset and then
                                // formatted with the session's culture format string. Empty dates
                                // are left blank.
                                DateTime dtDate = Convert.ToDateTime(HttpUtility.HtmlDecode(p.Text)).AddMinutes(ParentPage.timediff);
                                p.Text = HttpUtility.HtmlEncode(dtDate.ToString(ParentPage.dateformat));
                            }
                        }
                    }
                    p.Font.Name = node.GetAttribute("font-family");
                    p.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    p.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    p.ID = "hl" + node.Name;
                    p.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(p);
                }

                return;
            }
            else if (strName == "actionlink")
            {
                // actioncount comes from the ActionCount subquery. DataRow column lookup falls
                // back to a case-insensitive match, so the lowercase name finds that column.
                String strcount = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["actioncount"].ToString();
                String strImage;
                // An empty or zero task count shows the plain icon. Any other count shows the "has
                // items" icon.
                if (strcount == "" || strcount == "0")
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

                //view action link
                HyperLink p = new HyperLink();
                // The task icon links to EUserTask.aspx for this change id.
                p.NavigateUrl = "EUserTask.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                p.ImageUrl = strImage;
                // The tooltip adds the raw count in brackets, for example "(3 Items)".
                p.ToolTip = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strcount + " Items)";
                p.ID = "hl" + node.Name;
                p.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(p);
            }
            else if (strName == "commentlink")
            {
                // commentcount counts the comments visible to end users. readcommentcount counts
                // those this user has already viewed, through commentsviewedenduser.
                String strcount = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["commentcount"].ToString();
                String strReadCount = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["readcommentcount"].ToString();
                int nTotalCount = 0;
                if (LayUtil.IsNumeric(strcount))
                {
                    nTotalCount = int.Parse(strcount);
                }
                int nTotalReadCount = 0;
                if (LayUtil.IsNumeric(strReadCount))
                {
                    nTotalReadCount = int.Parse(strReadCount);
                }
                String strimage;
                String strAlt;
                // Three states are possible. For example, 5 comments with 3 read give the unread
                // icon and "(5 Items, 2 Un-Read)", 5 with 5 read give the read icon, and 0 gives
                // the plain icon.
                if (nTotalCount == 0)
                {
                    strimage = LayUtil.GetAttribute(node, "linkimg");
                    if (strimage == "")
                        strimage = "Application_Images/16x16/Comment_icon_16px.png";

                    strAlt = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strcount + " Items)";
                }
                else if (nTotalCount > 0 && nTotalCount > nTotalReadCount)
                {
                    strimage = LayUtil.GetAttribute(node, "linkhasunreaditemsimg");
                    if (strimage == "")
                        strimage = "Application_Images/16x16/Commentshasunreaditem16px.png";

                    strAlt = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strcount + " Items, " + (nTotalCount - nTotalReadCount).ToString() + " Un-Read)";
                }
                else
                {
                    strimage = LayUtil.GetAttribute(node, "linkhasitemsimg");
                    if (strimage == "")
                        strimage = "Application_Images/16x16/Commentshasreaditem16px.png";

                    strAlt = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strcount + " Items)";
                }

                HyperLink p = new HyperLink();
                // The comment icon links to EChgComment.aspx for this change.
                p.NavigateUrl = "EChgComment.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                p.ImageUrl = strimage;
                p.ToolTip = strAlt;
                p.ID = "hl" + node.Name;
                p.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(p);
            }
            else if (strName == "attachlink")
            {
                String strID = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                // The attachment count is queried once for each row as the row is rendered.
                int nCount = ChangeDA.GetChangeAttchCnt(strID);
                // The value read from the image attribute is replaced in both branches below, so
                // only linkimg and linkhasitemsimg decide the icon.
                String strImage = LayUtil.GetAttribute(node, "image");
                if (nCount > 0)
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

                HyperLink p = new HyperLink();
                // The attachment icon opens ChangeAttach.aspx for this change id.
                p.NavigateUrl = "ChangeAttach.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString();
                p.ImageUrl = strImage;
                p.ToolTip = "Attachments (" + nCount + " Items)";
                p.ID = "hl" + node.Name;
                p.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(p);
            }
            else if (strName == "opencloselink")
            {
                String strChgStatus = ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_status"].ToString();

                String strImage = "";
                String strAtlImage = "";

                // Any status missing from the open-status table, including an empty one, shows the
                // completed icon. Only ids loaded from GetOpenStatus count as open.
                if (strChgStatus == "" || ParentPage.htOpenStatus[strChgStatus] == null)
                {
                    strImage = "Application_Images/16x16/Request_Close_16px.png";
                    strAtlImage = "Status: Completed - Click to change status";
                }
                else
                {
                    strImage = "Application_Images/16x16/Change_Open.png";
                    strAtlImage = "Status: Open - Click to change status";
                }

                HyperLink p = new HyperLink();
                p.NavigateUrl = "EChangeChgStatus.aspx?sys_change_id=" + ((System.Data.DataRowView)((TemplateContainer)container).DataItem)["sys_change_id"].ToString() + "&openclose=" + strChgStatus;
                // The current status is passed along so the status page knows which way to switch.
                p.ImageUrl = strImage;
                p.ToolTip = strAtlImage;
                p.ID = "hl" + node.Name;
                p.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(p);
            }
        }
    }

    /// <summary>
    /// Adds or updates one grid column for a design node. The column key is the node's inner text,
    /// the cell template is a new GridCell for the node, and the width comes from the node's width
    /// attribute.
    /// </summary>
    private void AddColumn(System.Xml.XmlElement node, WebDataGrid dgResult)
    {
        String strFieldKey = node.InnerText;
        String strName = node.Name;

        // The user's record is read on each call, which means once for every column node of the
        // result.
        DataSet ds = UserDA.GetEUserInfo(Session["User"].ToString());
        DataRow dr = null;
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            dr = ds.Tables[0].Rows[0];
        }

        // For an end user adding changes, the task and open/close link columns are left out when
        // adding is turned off globally or restricted for this user.
        if (Session["AddChg"] == "AddChgByEuser")
        {
            // The task and open/close columns are dropped when the setting is exactly "false" or
            // when the user's sys_restrictaddchange value is "1".
            if (SysDA.GetSettingValue("appenduserallowaddchange", Application) == "false" || (dr != null && dr["sys_restrictaddchange"].ToString() == "1"))
            {
                if (strName == "actionlink" || strName == "opencloselink")
                {
                    return;
                }
            }
        }

        // An existing column with the same key is reused, so a repeated design node only replaces
        // the template and width.
        TemplateDataField tdf = (TemplateDataField)dgResult.Columns[strFieldKey];
        if (tdf == null)
        {
            tdf = new TemplateDataField();
            tdf.Key = strFieldKey;
            tdf.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));

            String strAlign = LayUtil.GetAttribute(node, "align");
            String strHeadingAlign = LayUtil.GetAttribute(node, "headingalign");

            // Both alignments default to Col_Center. Only the values "left" and "right" choose
            // other classes.
            String strAligncss = "Col_Center";
            if (strAlign == "left")
                strAligncss = "Col_Left";
            else if (strAlign == "right")
                strAligncss = "Col_Right";

            String strHeadingAligncss = "Col_Center";
            if (strHeadingAlign == "left")
                strHeadingAligncss = "Col_Left";
            else if (strHeadingAlign == "right")
                strHeadingAligncss = "Col_Right";

            tdf.CssClass = strAligncss;
            tdf.Header.CssClass = strHeadingAligncss;

            dgResult.Columns.Add(tdf);
        }

        // Link columns have no data field to order by, so sorting is turned off for them.
        if (strName == "commentlink" || strName == "actionlink" || strName == "attachlink" || strName == "opencloselink")
        {
            // Each link column gets its own SortingColumnSetting with Sortable set to false.
            Sorting sorting = dgResult.Behaviors.Sorting;
            SortingColumnSetting sortlink = new SortingColumnSetting();
            sortlink.ColumnKey = strFieldKey;
            sortlink.Sortable = false;
            sorting.ColumnSettings.Add(sortlink);
        }

        // The column is read again, so an existing column and a newly added one both take the same
        // path below.
        tdf = (TemplateDataField)dgResult.Columns[strFieldKey];
        // The template is replaced on every call, so the last node with this key decides how the
        // cells render.
        tdf.ItemTemplate = new GridCell(this, node);

        String strWidth = LayUtil.GetAttribute(node, "width");
        // For example, "25%" is used as it stands, and "120" becomes 120px.
        if (LayUtil.IsPercentage(strWidth))
        {
            tdf.Width = new Unit(strWidth);
        }
        else if (LayUtil.IsNumeric(strWidth))
        {
            tdf.Width = new Unit(strWidth + "px");
        }
        else
        {
            // When the width is neither a percentage nor a number, the column defaults to 10%.
            tdf.Width = new Unit("10%");
        }
    }

    public void SetAutoUrl()
    {
        // Response.Redirect with only a URL ends the current response. The new list is then built
        // from the filter in that URL's query.
        Response.Redirect("EUserChange.aspx?filter=" + strFilter);
    }

    protected void Filter_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        WebDropDown theDD = (WebDropDown)sender;
        // The value from the changed dropdown goes into strFilter, which SetAutoUrl then puts into
        // the redirect URL.
        strFilter = theDD.SelectedValue;
        SetAutoUrl();

        ClearVwState();
        // The back link is rebuilt from the chosen filter alone, dropping search and dashboard
        // options.
        Session["ChangeList"] = "EUserChange.aspx?back=true&filter=" + strFilter;
        Session["ButtonBack"] = Session["ChangeList"];

        phCtrls.Controls.Clear();
        ClearBackSession();
        LoadCtrl(true);
    }

    /// <summary>
    /// Builds every control of the form design under phCtrls, choosing the kind of control by the
    /// prefix of each node's name, and collects dropdown font rules into one style block. bRes is
    /// true only after a filter change, when the filter dropdown is set to strFilter on a postback.
    /// </summary>
    private void LoadCtrl(bool bRes)
    {
        Control ctrlRoot = phCtrls;
        // The placeholder is emptied first, so a second call in the same request does not add the
        // controls twice.
        phCtrls.Controls.Clear();

        StringBuilder sbStyle = new StringBuilder("<style type=\"text/css\">");

        foreach (System.Xml.XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            String strData = "";

            // The prefixes are tested in order. "sys_b" comes before the general "sys_" branch, so
            // buttons are never built as text fields.
            if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "result")
            {
                // Result nodes become the grid tab, and GenDGControl adds that tab to the
                // placeholder itself.
                GenDGControl(node, ctrlRoot);
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb1 = new Label();
                // Label text goes through LayUtil.RplTm with the Application state before it is
                // shown.
                lb1.Text = LayUtil.RplTm(Application, node.InnerText);
                lb1.ID = "lb" + node.Name;

                lb1.Style["Top"] = node.GetAttribute("top") + "px";
                lb1.Style["Left"] = node.GetAttribute("left") + "px";
                lb1.Style["Position"] = "absolute";
                lb1.Font.Name = node.GetAttribute("font-family");
                lb1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lb1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                if (node.GetAttribute("font-bold") == "true")
                {
                    lb1.Font.Bold = true;
                }

                ctrlRoot.Controls.Add(lb1);

                // A tabindex of exactly "1" marks the control that gets focus when the page opens.
                if (node.GetAttribute("tabindex") == "1")
                {
                    lb1.Focus();
                }
            }
            else if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "filter")
            {
                // The filter dropdown is the one declared on the page, not a new control, so it is
                // only styled and selected here and never added to the placeholder.
                WebDropDown dd1 = ddFilter;
                // Styling and selecting the filter happen on the first load only.
                if (IsPostBack == false)
                {
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd1.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    String strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.FilterDefWidth;
                    }
                    dd1.Width = new Unit(strWidth + "px");
                    dd1.DropDownContainerHeight = new Unit("0px");
                    dd1.DropDownContainerMaxHeight = new Unit("500px");
                    dd1.Style["Top"] = node.GetAttribute("top") + "px";
                    dd1.Style["Left"] = node.GetAttribute("left") + "px";
                    dd1.Style["Position"] = "absolute";

                    String strZIndex = "20000";
                    String strTop = node.GetAttribute("top");
                    int intTop = 0;
                    if (Int32.TryParse(strTop, out intTop))
                    {
                        // The z-index falls as the top offset grows, so a dropdown placed higher
                        // on the form opens above controls below it. For example, top 150 gives
                        // 19850. A non-numeric top keeps 20000.
                        int intZIndex = 20000 - intTop;
                        strZIndex = intZIndex.ToString();
                    }

                    dd1.Style["Z-Index"] = strZIndex;
                    // These assignments replace the 500px maximum and 0px height set earlier in
                    // this block, so LayUtil.DropDownMaxHeight decides how tall the list can be.
                    dd1.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd1.DropDownContainerHeight = new Unit("0px");
                    dd1.Font.Name = node.GetAttribute("font-family");
                    dd1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    dd1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    // GetDropDownFontCss returns CSS for this dropdown. It is collected in sbStyle
                    // and written out after the loop.
                    sbStyle.Append(LayUtil.GetDropDownFontCss(dd1, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    // Search and dashboard views select the empty item so the filter does not
                    // suggest the list is narrowed by it.
                    if (this.ViewState["searchsql"].ToString() != "" && Session["ChangeSrchCmd"] != null)
                    {
                        //advance search result
                        dd1.SelectedItemIndex = 0;
                    }
                    else if (this.ViewState["dashborad"].ToString() != "")
                    {
                        dd1.SelectedItemIndex = 0;
                    }
                    else
                    {
                        // Item 1 is chosen first, then SelectedValue from the query string selects
                        // the matching item when the filter is given.
                        dd1.SelectedItemIndex = 1;
                        dd1.SelectedValue = this.ViewState["filter"].ToString();
                        strFilter = dd1.SelectedValue;
                    }
                }
                else if(bRes)
                {
                    // After a filter change the dropdown is set to the new value, because it was
                    // configured only on the first load.
                    dd1.SelectedValue = strFilter;
                }
                
                if (node.GetAttribute("tabindex") == "1")
                {
                    dd1.Focus();
                }
            }
            else if (node.Name.Length >= 13 && node.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Read-only fields show strData in a positioned label.
                Label lb1 = new Label();
                lb1.Text = strData;
                lb1.ID = "lb" + node.Name;
                lb1.Style["Top"] = node.GetAttribute("top") + "px";
                lb1.Style["Left"] = node.GetAttribute("left") + "px";
                lb1.Style["Position"] = "absolute";
                lb1.Font.Name = node.GetAttribute("font-family");
                lb1.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lb1.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                ctrlRoot.Controls.Add(lb1);

                if (node.GetAttribute("tabindex") == "1")
                {
                    lb1.Focus();
                }
            }
            else if (node.Name.Length >= 9 && node.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // Links take their target and URL straight from the design. An image attribute
                // shows that image with imagealt as its tooltip; without it, the inner text is
                // shown in the design's font.
                HyperLink hl = new HyperLink();
                hl.Target = node.GetAttribute("target");
                hl.NavigateUrl = node.GetAttribute("url");
                if (node.GetAttribute("image") != "")
                {
                    hl.ImageUrl = node.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, node.InnerText);
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                }

                hl.ID = "hl" + node.Name;
                hl.Style["Top"] = node.GetAttribute("top") + "px";
                hl.Style["Left"] = node.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ctrlRoot.Controls.Add(hl);

                if (node.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
            {
                // "fieldc" must be tested inside the "field" branch, because every "fieldc" name
                // also starts with "field".
                if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    // fieldc nodes become a new WebDropDown with no items, sized and stacked in
                    // the same way as the filter dropdown.
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    String strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");
                    sbStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));
                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    String strZIndex = "20000";
                    String strTop = node.GetAttribute("top");
                    int intTop = 0;
                    if (Int32.TryParse(strTop, out intTop))
                    {
                        int intZIndex = 20000 - intTop;
                        strZIndex = intZIndex.ToString();
                    }

                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = node.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    if (strData != "")
                    {
                        dd.SelectedValue = strData;
                    }

                    ctrlRoot.Controls.Add(dd);
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // The field type is looked up for the change table by the node's inner text,
                    // and it chooses between an HTML editor, a date picker and a text box.
                    String strtype = DataDesignDA.GetFieldType("change", node.InnerText);

                    if (strtype != "")
                    {
                        if (node.GetAttribute("htmleditor") == "true")
                        {
                            // The RadEditor is wrapped in a div, and the div's style carries the
                            // design position.
                            Telerik.Web.UI.RadEditor editor = LayUtil.CreateHTMLEditor(this.Page, node);
                            editor.Content = strData;

                            HtmlGenericControl divEditor = new HtmlGenericControl("div");
                            divEditor.Style["Top"] = node.GetAttribute("top") + "px";
                            divEditor.Style["Left"] = node.GetAttribute("left") + "px";
                            divEditor.Style["Position"] = "absolute";
                            divEditor.Controls.Add(editor);
                            ctrlRoot.Controls.Add(divEditor);

                            if (node.GetAttribute("tabindex") == "1")
                            {
                                editor.Focus();
                            }
                        }
                        else if (strtype == "DateTime")
                        {
                            String strWidth = node.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.DatePickerDefWidth;
                            }

                            WebDatePicker dt2 = new WebDatePicker();
                            dt2.Width = new Unit(strWidth + "px");
                            dt2.ID = "datepicker" + node.Name;
                            // "g" is the .NET general short date and short time pattern, used here
                            // both for display and for editing.
                            dt2.DisplayModeFormat = "g";
                            dt2.EditModeFormat = "g";

                            dt2.Font.Name = node.GetAttribute("font-family");
                            dt2.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            dt2.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                            dt2.Style["Top"] = node.GetAttribute("top") + "px";
                            dt2.Style["Left"] = node.GetAttribute("left") + "px";
                            dt2.Style["Position"] = "absolute";
                            // The calendar slides open upwards.
                            dt2.CalendarAnimation.SlideOpenDirection = SlideDirection.Up;
                            if (strData != "")
                            {
                                // A non-empty strData must parse as a date. An empty one falls
                                // back to now, or to a null value.
                                DateTime dtSelectedDate = DateTime.Parse(strData);
                                dt2.Value = dtSelectedDate;
                            }
                            else if (node.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dtNow = DateTime.Now;
                                dt2.Value = dtNow;
                            }
                            else
                            {
                                // Without data or autopopulate, the picker is made nullable and
                                // left empty.
                                dt2.Nullable = true;
                                dt2.Value = null;
                            }
                            ctrlRoot.Controls.Add(dt2);

                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                dt2.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }

                            if (node.GetAttribute("tabindex") == "1")
                            {
                                dt2.Focus();
                            }
                        }
                        else
                        {
                            TextBox tb = new TextBox();
                            tb.ID = "text" + node.Name;

                            if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                            }

                            tb.Style["Top"] = node.GetAttribute("top") + "px";
                            tb.Style["Left"] = node.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";
                            tb.Font.Name = node.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                            String strWidth = node.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }

                            tb.Width = new Unit(strWidth + "px");

                            String strHeight = node.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                // The design height is counted in text lines at 16px each. For
                                // example, height 4 gives a 64px multi-line box.
                                tb.Height = new Unit((int.Parse(strHeight) * 16).ToString() + "px");
                            }

                            if (strtype == "Decimal" && LayUtil.IsNumeric(strData))
                            {
                                // Decimal values are shown with two places. For example, 3.5
                                // becomes "3.50".
                                strData = string.Format("{0:F2}", decimal.Parse(strData));
                            }

                            tb.Text = strData;
                            ctrlRoot.Controls.Add(tb);

                            if (node.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus();
                            }
                        }
                    }
                    else
                    {
                        // Fields whose type DataDesignDA does not report are skipped without
                        // adding a control.
                        continue;
                    }
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "image")
            {
                // Image nodes use their inner text as the image source, with an optional numeric
                // width and height.
                HtmlImage img = new HtmlImage();
                img.Src = node.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";

                img.Style["Top"] = node.GetAttribute("top") + "px";
                img.Style["Left"] = node.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                {
                    img.Width = Int32.Parse(node.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(node.GetAttribute("height")))
                {
                    img.Height = Int32.Parse(node.GetAttribute("height"));
                }
                ctrlRoot.Controls.Add(img);
                if (node.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // A hide attribute of "true" skips the button entirely.
                if (LayUtil.GetAttribute(node, "hide") == "true")
                {
                    continue;
                }

                // sys_button1 has no PostBackUrl, so it posts back to this page. Every other sys_b
                // button posts to LibPriority.aspx.
                if (node.Name == "sys_button1")
                {
                    ImageButton btn1 = new ImageButton();
                    btn1.ImageUrl = node.GetAttribute("image");
                    btn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    btn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    btn1.Style["cursor"] = "hand";
                    btn1.Style["Top"] = node.GetAttribute("top") + "px";
                    btn1.Style["Left"] = node.GetAttribute("left") + "px";
                    btn1.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(btn1);
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        btn1.Focus();
                    }
                }
                else
                {
                    ImageButton btn1 = new ImageButton();
                    btn1.ImageUrl = node.GetAttribute("image");
                    btn1.PostBackUrl = "LibPriority.aspx";
                    btn1.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    btn1.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    btn1.Style["cursor"] = "hand";
                    btn1.Style["Top"] = node.GetAttribute("top") + "px";
                    btn1.Style["Left"] = node.GetAttribute("left") + "px";
                    btn1.Style["Position"] = "absolute";

                    ctrlRoot.Controls.Add(btn1);
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        btn1.Focus();
                    }
                }
            }
            else if (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // Assignee fields show a disabled text box and a select icon that calls the client
                // function selectuser with the box's client ID.
                if (node.InnerText == "sys_autoresolve_assignto" || node.InnerText == "sys_autores_assignto" || node.InnerText == "sys_autoesc1_assignto" || node.InnerText == "sys_autoesc2_assignto" || node.InnerText == "sys_autoesc3_assignto")
                {
                    TextBox tb = new TextBox();
                    tb.Text = strData;
                    tb.ID = "text" + node.Name;

                    String strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }

                    tb.Width = new Unit(strWidth + "px");
                    tb.Font.Name = node.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    tb.Enabled = false;

                    tb.Style["Top"] = node.GetAttribute("top") + "px";
                    tb.Style["Left"] = node.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(tb);
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }

                    HyperLink hl = new HyperLink();
                    // ClientID is read after the box has been added to the placeholder, so it
                    // holds the prefixed ID that the browser sees.
                    hl.NavigateUrl = "javascript:selectuser('" + tb.ClientID + "','sys_requesttype_id');";
                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appuserterm"];
                    hl.ID = "hl" + node.Name;
                    hl.Style["Top"] = node.GetAttribute("top") + "px";
                    // The select link sits just to the right of the text box, at left plus width
                    // plus LayUtil.PixelSpace. For example, left 100 and width 150 give 250 plus
                    // the spacing.
                    hl.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(hl);
                }
                else if (node.InnerText == "sys_autoresolve_assigntogroup" || node.InnerText == "sys_autoesc1_assigntogroup" || node.InnerText == "sys_autoesc2_assigntogroup" || node.InnerText == "sys_autoesc3_assigntogroup" || node.InnerText == "sys_autores_assigntogroup")
                {
                    TextBox tb = new TextBox();
                    tb.Text = strData;
                    tb.ID = "text" + node.Name;

                    String strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }

                    tb.Width = new Unit(strWidth + "px");
                    tb.Font.Name = node.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    tb.Enabled = false;
                    tb.Style["Top"] = node.GetAttribute("top") + "px";
                    tb.Style["Left"] = node.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(tb);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }

                    HyperLink hl = new HyperLink();
                    // selectanalgroup is the client function that picks a group for this box.
                    hl.NavigateUrl = "javascript:selectanalgroup('" + tb.ClientID + "','sys_requesttype_id');";
                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["appuserterm"] + " Group";
                    hl.ID = "hl" + node.Name;
                    hl.Style["Top"] = node.GetAttribute("top") + "px";
                    // The group select link is placed in the same way as the user link above, at
                    // left plus width plus PixelSpace, and it also needs left to parse as an
                    // integer.
                    hl.Style["Left"] = (int.Parse(node.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                    hl.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(hl);
                }
                else if (node.InnerText == "sys_allowedit")
                {
                    // sys_allowedit becomes a No/Yes dropdown with the values "0" and "1".
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + node.Name;
                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    String strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }

                    dd.Width = new Unit(strWidth + "px");

                    sbStyle.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";

                    String strZIndex = "20000";
                    String strTop = node.GetAttribute("top");
                    int intTop = 0;
                    if (Int32.TryParse(strTop, out intTop))
                    {
                        int intZIndex = 20000 - intTop;
                        strZIndex = intZIndex.ToString();
                    }

                    dd.Style["Z-Index"] = strZIndex;
                    dd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    dd.DropDownContainerHeight = new Unit("0px");
                    dd.Font.Name = node.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    DropDownItem ddItem = new DropDownItem("No", "0");
                    dd.Items.Add(ddItem);
                    ddItem = new DropDownItem("Yes", "1");
                    dd.Items.Add(ddItem);

                    // An empty value selects "No".
                    if (strData == "")
                    {
                        strData = "0";
                    }
                    dd.SelectedValue = strData;

                    ctrlRoot.Controls.Add(dd);
                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                }
                else
                {
                    // Any other sys_ node becomes a plain editable text box.
                    TextBox tb = new TextBox();
                    tb.Text = strData;
                    tb.ID = "text" + node.Name;

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        tb.TabIndex = Int16.Parse(node.GetAttribute("tabindex"));
                    }

                    String strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }

                    tb.Width = new Unit(strWidth + "px");
                    tb.Style["Top"] = node.GetAttribute("top") + "px";
                    tb.Style["Left"] = node.GetAttribute("left") + "px";
                    tb.Style["Position"] = "absolute";
                    tb.Font.Name = node.GetAttribute("font-family");
                    tb.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    tb.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    ctrlRoot.Controls.Add(tb);

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tb.Focus();
                    }
                }
            }
        }

        sbStyle.AppendLine("</style>");
        // Dropdown font rules collected during the loop are written out in one style block after
        // all controls exist.
        StyleArea.InnerHtml = sbStyle.ToString();
    }

    //------------------Custom Pager---------------------
    void pger_Command_All(object sender, CommandEventArgs e)
    {
        // Only a CustomPager sender is handled. Any other sender is ignored.
        CustomPager result = sender as CustomPager;
        if (result != null)
        {
            // The command argument is the new 1-based page number. ReBind rebuilds only the result
            // grid, not the whole form.
            Session["ChangeListPage"] = Convert.ToInt32(e.CommandArgument);
            ReBind();
        }
    }

    void pgerr_All(int pageSize, string controlAttribute)
    {
        // The chosen size is kept in the session. GetCurPageSize reads it on the next rebuild.
        Session["ChangeListPageSize"] = pageSize;
        // ReBind rebuilds the grid so the new size takes effect in the same response.
        ReBind();
    }

    /// <summary>
    /// Rebuilds only the result grids, reading the page and size that the pager handlers have just
    /// stored in the session. Each GenDGControl call removes the ChangeTabs tab built earlier in
    /// this request before it adds its own.
    /// </summary>
    private void ReBind()
    {
        Control ctrlRoot = phCtrls;

        foreach (System.Xml.XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(node, ctrlRoot);
            }
        }
    }

    #region Classes for Pager

    /// <summary>
    /// This builds a page/size pager for a grid bound to a DataSet. It is kept in the grid's paging
    /// state and reports changes back through the page's handlers.
    /// </summary>
    private class MyPagerTemplateChange : ITemplate
    {
        /// <summary>
        /// dg is the grid this pager serves, nPageIndex is the requested 0-based page,
        /// nCurPageIndex records the page last drawn, and nPageSize is the rows per page that the
        /// template applies to the grid.
        /// </summary>
        private WebDataGrid dg;
        private Control rootCtrl;
        private int nPageIndex;
        private int nCurPageIndex;
        private int nPageSize;

        /// <summary>
        /// The page argument is not stored. The parent page is reached later through dg.Page.
        /// </summary>
        public MyPagerTemplateChange(WebDataGrid dgGrid, System.Web.UI.Page page, int pageindex, int pagesize)
        {
            dg = dgGrid;

            nPageIndex = pageindex;
            nPageSize = pagesize;
        }

        public void InstantiateIn(Control container)
        {
            // The container is kept so that LoadCtrl can clear it and draw the pager again after a
            // click.
            rootCtrl = container;
            LoadCtrl();
        }

        private void ddlPage_SelectedIndexChanged(Object sender, EventArgs e)
        {
            DropDownList ddlPage = (DropDownList)sender;
            String strtxt = ddlPage.SelectedValue;
            if (LayUtil.IsNumeric(strtxt))
            {
                // The dropdown values are 1-based, so choosing "3" sets index 2.
                nPageIndex = int.Parse(strtxt) - 1;
                LoadCtrl();
                EUserChange pageTrans = (EUserChange)dg.Page;
                pageTrans.dgResult_PageIndexChanged(dg);
            }
        }

        private void ddlPageSize_SelectedIndexChanged(Object sender, EventArgs e)
        {
            DropDownList ddlPage = (DropDownList)sender;
            String strtxt = ddlPage.SelectedValue;
            if (LayUtil.IsNumeric(strtxt))
            {
                nPageSize = int.Parse(strtxt);
                LoadCtrl();
                EUserChange pageTrans = (EUserChange)dg.Page;
                pageTrans.dgResult_PageSizeChanged(dg);
            }
        }

        public void LoadCtrl()
        {
            // Clearing first makes each redraw replace the earlier pager controls.
            rootCtrl.Controls.Clear();
            int nPageSize = this.nPageSize;

            EUserChange ParentPage = (EUserChange)dg.Page;
            // The grid's page size is set before the clamp, because PageCount depends on it.
            dg.Behaviors.Paging.PageSize = nPageSize;
            // A requested index beyond the last page is pulled back to the last one. This keeps
            // the page dropdown's SelectedIndex in range.
            if (dg.Behaviors.Paging.PageCount > nPageIndex)
            {
                dg.Behaviors.Paging.PageIndex = nPageIndex;
            }
            else if (dg.Behaviors.Paging.PageCount > 0)
            {
                dg.Behaviors.Paging.PageIndex = dg.Behaviors.Paging.PageCount - 1;
            }

            // Reading the index back from the grid picks up the clamped value.
            nPageIndex = dg.Behaviors.Paging.PageIndex;
            int nPageCur = nPageIndex;
            // These are 1-based display bounds. For example, page index 1 at size 20 gives 21 to
            // 40, and the end is then capped at the item count.
            int nPageStart = nPageSize * nPageCur + 1;
            int nPageEnd = nPageSize * (nPageCur + 1);

            // DataSource must be a DataSet here. A DataView source would not match this cast.
            int nItemCount = ((DataSet)dg.DataSource).Tables[0].Rows.Count;

            if (nItemCount == 0)
            {
                // With no rows the label reads "0 to 0".
                nPageStart = 0;
            }

            if (nPageEnd > nItemCount)
            {
                nPageEnd = nItemCount;
            }

            // The page count rounds up. For example, 45 rows at 20 per page gives 3 pages. With no
            // rows the pager is left empty.
            int nPageCount = (int)Math.Ceiling((double)nItemCount / (double)nPageSize);
            if (nPageCount == 0)
            {
                return;
            }

            nCurPageIndex = nPageIndex;

            HtmlGenericControl lbParentTable = new HtmlGenericControl("div");
            lbParentTable.Style["width"] = "100%";
            lbParentTable.Style["text-align"] = "center";

            //html for first page
            if (nPageIndex != 0)
            {
                // Away from the first page, First and Previous are postback links. On the first
                // page they are plain labels.
                LinkButton lbtnFirst = new LinkButton();
                // HtmlEncode turns the arrows into entities, so they show as text.
                lbtnFirst.Text = ParentPage.Server.HtmlEncode("<<");
                lbtnFirst.Click += new EventHandler(lbtnFirst_Click);
                lbtnFirst.ToolTip = "First Page";
                lbParentTable.Controls.Add(lbtnFirst);

                Literal litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);

                LinkButton lbtnPrev = new LinkButton();
                lbtnPrev.Text = ParentPage.Server.HtmlEncode("<");
                lbtnPrev.Click += new EventHandler(lbtnPrev_Click);
                lbtnPrev.ToolTip = "Previous Page";
                lbParentTable.Controls.Add(lbtnPrev);

                litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);
            }
            else
            {
                Label lbFirst = new Label();
                lbFirst.Text = ParentPage.Server.HtmlEncode("<<");
                lbParentTable.Controls.Add(lbFirst);

                Literal litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);

                Label lbPrev = new Label();
                lbPrev.Text = ParentPage.Server.HtmlEncode("<");
                lbParentTable.Controls.Add(lbPrev);

                litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);
            }

            Label lb0 = new Label();
            lb0.Text = "Page ";
            lbParentTable.Controls.Add(lb0);

            DropDownList ddlPage = new DropDownList();
            for (int i = 1; i <= nPageCount; i++)
            {
                // One item is added per page, for example 3 items for 45 rows at 20 per page.
                ddlPage.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // The dropdown is 1-based by value but 0-based by index, so page index 0 selects "1".
            ddlPage.SelectedIndex = nPageIndex;
            ddlPage.AutoPostBack = true;
            ddlPage.ID = "idPageIndex";
            ddlPage.SelectedIndexChanged += new EventHandler(ddlPage_SelectedIndexChanged);
            lbParentTable.Controls.Add(ddlPage);

            Label lb2 = new Label();
            lb2.Text = " of " + nPageCount + " (";
            lbParentTable.Controls.Add(lb2);

            Label lb3 = new Label();
            // On the last page of 45 rows at 20 per page, this reads "41 to 45 of 45 Changes".
            lb3.Text = nPageStart.ToString() + " to " + nPageEnd + " of " + nItemCount + " Changes)";
            lb3.ID = "lbPager";
            lbParentTable.Controls.Add(lb3);

            //html for next page
            if (nPageIndex != nPageCount - 1)
            {
                // Next and Last are links before the last page and plain labels on it.
                Literal litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);

                LinkButton lbtnNext = new LinkButton();
                lbtnNext.Text = ParentPage.Server.HtmlEncode(">");
                lbtnNext.Click += new EventHandler(lbtnNext_Click);
                lbtnNext.ToolTip = "Next Page";
                lbParentTable.Controls.Add(lbtnNext);

                litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);

                LinkButton lbtnLast = new LinkButton();
                lbtnLast.Text = ParentPage.Server.HtmlEncode(">>");
                lbtnLast.Click += new EventHandler(lbtnLast_Click);
                lbtnLast.ToolTip = "Last Page";
                lbParentTable.Controls.Add(lbtnLast);

            }
            else
            {
                Literal litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);

                Label lbNext = new Label();
                lbNext.Text = ParentPage.Server.HtmlEncode(">");
                lbParentTable.Controls.Add(lbNext);

                litHtmlSpace = new Literal();
                litHtmlSpace.Text = "&nbsp;";
                lbParentTable.Controls.Add(litHtmlSpace);

                Label lbLast = new Label();
                lbLast.Text = ParentPage.Server.HtmlEncode(">>");
                lbParentTable.Controls.Add(lbLast);
            }

            Literal litHtmlSpace1 = new Literal();
            litHtmlSpace1.Text = "&nbsp;&nbsp;&nbsp;";
            lbParentTable.Controls.Add(litHtmlSpace1);

            Label lb4 = new Label();
            lb4.Text = "Show ";
            lbParentTable.Controls.Add(lb4);

            DropDownList ddlShow = new DropDownList();
            // The extra option is checked against the page's configured size, not this template's
            // current size.
            int nSize = ParentPage.nPageSize;
            // The configured size is offered as an extra choice only when the fixed 5 to 100 list
            // would not include it. For example, 12 or 150 is added, while 20 is not.
            if (nSize % LayUtil.nPageSizeStep != 0 || nSize > LayUtil.nPageMaxSize)
            {
                ddlShow.Items.Add(new ListItem(nSize.ToString(), nSize.ToString()));
            }
            for (int i = LayUtil.nPageSizeStep; i <= LayUtil.nPageMaxSize; i += LayUtil.nPageSizeStep)
            {
                ddlShow.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // The current size is selected by its value among the sizes listed above.
            ddlShow.SelectedValue = nPageSize.ToString();
            ddlShow.AutoPostBack = true;
            ddlShow.ID = "idPageSize";
            ddlShow.SelectedIndexChanged += new EventHandler(ddlPageSize_SelectedIndexChanged);
            lbParentTable.Controls.Add(ddlShow);

            lb4 = new Label();
            lb4.Text = " Rows Per Page";
            lbParentTable.Controls.Add(lb4);

            rootCtrl.Controls.Add(lbParentTable);
        }

        //page change event
        private void lbtnFirst_Click(System.Object sender, System.EventArgs e)
        {
            // First sets index 0, redraws, and then tells the page so that the session page is
            // stored.
            nPageIndex = 0;
            LoadCtrl();
            EUserChange pageTrans = (EUserChange)dg.Page;
            pageTrans.dgResult_PageIndexChanged(dg);
        }

        private void lbtnPrev_Click(System.Object sender, System.EventArgs e)
        {
            // The decrement and increment rely on LoadCtrl's clamp. Previous is only shown from
            // index 1 up, and Next only before the last page.
            nPageIndex--;
            LoadCtrl();
            EUserChange pageTrans = (EUserChange)dg.Page;
            pageTrans.dgResult_PageIndexChanged(dg);
        }

        private void lbtnLast_Click(System.Object sender, System.EventArgs e)
        {
            // Last uses the grid's page count, so 3 pages give index 2.
            nPageIndex = dg.Behaviors.Paging.PageCount - 1;
            LoadCtrl();
            EUserChange pageTrans = (EUserChange)dg.Page;
            pageTrans.dgResult_PageIndexChanged(dg);
        }

        private void lbtnNext_Click(System.Object sender, System.EventArgs e)
        {
            nPageIndex++;
            LoadCtrl();
            EUserChange pageTrans = (EUserChange)dg.Page;
            pageTrans.dgResult_PageIndexChanged(dg);
        }
        #endregion
    }

    protected System.Web.UI.ScriptManager ScriptManager1;
    /// <summary>
    /// phCtrls is the placeholder that LoadCtrl fills and clears.
    /// </summary>
    protected PlaceHolder phCtrls;
    protected TextBox textColNameH;
    protected TextBox textColWidthH;
    protected TextBox textMoveColH;
    protected TextBox textTargetIndexH;
    protected TextBox textHeightH;
    protected TextBox textWidthH;
    protected WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    /// <summary>
    /// The form design loaded by MyInit and walked by LoadCtrl and ReBind.
    /// </summary>
    public XmlDocument xmlForm;
    protected Infragistics.Web.UI.ListControls.WebDropDown ddFilter;
    public XmlNode dgNode;
    /// <summary>
    /// StyleArea receives the style block written at the end of LoadCtrl.
    /// </summary>
    protected HtmlGenericControl StyleArea;

    /// <summary>
    /// Set of open status ids, filled once by MyInit and read by GridCell for the open/close icon.
    /// </summary>
    private Hashtable htOpenStatus;
    /// <summary>
    /// Change id to status colour, filled by SetColor and read by GetChgColor.
    /// </summary>
    private Hashtable htChgColor;
    private Hashtable htPriorityColor;
    private Hashtable htStatusColor;
    /// <summary>
    /// htImpact, htUrgency and htChgType map ids to names, and each is filled on its first use.
    /// </summary>
    private Hashtable htImpact;
    private Hashtable htUrgency;
    private Hashtable htChgType;
    /// <summary>
    /// The last paged command built by GenDGControl, kept so that UpdateDGData can run it again.
    /// </summary>
    private SqlCommand cmdData;
    
    /// <summary>
    /// GridCell reads these three through ParentPage: dateformat and timediff format the date
    /// cells, and strbool decides whether they are converted at all.
    /// </summary>
    public string dateformat;
    public int timediff;
    public string strbool;

    /// <summary>
    /// Records each row's StatusColor by change id, and creates the table on its first use.
    /// </summary>
    private void SetColor(DataSet ds)
    {
        if (htChgColor == null)
        {
            htChgColor = new Hashtable();
        }

        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                String strChgId = dr["sys_change_id"].ToString();
                // Only the first colour seen for a change id is kept. Colours gathered on an
                // earlier bind in the same request stay in place.
                if (htChgColor[strChgId] == null)
                {
                    String strColor = "";
                    // StatusColor comes from the changestatus subquery in
                    // strQueryCommandTextInner. A NULL colour becomes "" through ToString.
                    strColor = dr["StatusColor"].ToString();
                    htChgColor[strChgId] = strColor;
                }
            }
        }
    }

    /// <summary>
    /// htChgColor must exist here. SetColor creates it, and SetColor runs before every bind that
    /// creates GridCell rows.
    /// </summary>
    private String GetChgColor(String strChgId)
    {
        // An id with no recorded colour returns "", which callers treat as "leave uncoloured".
        if (htChgColor[strChgId] != null)
        {
            return htChgColor[strChgId].ToString();
        }

        return "";
    }

    private String GetImpactText(String strId)
    {
        if (htImpact == null)
        {
            htImpact = new Hashtable();

            // The impact names are loaded once per page instance. Ids missing from the lookup show
            // blank text.
            DataSet ds = LibImpactDA.GetItemInfo("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The indexer overwrites on a repeated id, so the last row with that id wins,
                    // unlike the Add used for the open statuses.
                    htImpact[dr["sys_impact_id"].ToString()] = dr["sys_impact"].ToString();
                }
            }
        }

        if (htImpact[strId] != null)
        {
            return htImpact[strId].ToString();
        }

        return "";
    }

    private String GetUrgencyText(String strId)
    {
        if (htUrgency == null)
        {
            htUrgency = new Hashtable();

            // The urgency names are loaded once per page instance. Unknown ids show blank.
            DataSet ds = LibUrgencyDA.GetItemInfo("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htUrgency[dr["sys_urgency_id"].ToString()] = dr["sys_urgency"].ToString();
                }
            }
        }

        if (htUrgency[strId] != null)
        {
            return htUrgency[strId].ToString();
        }

        return "";
    }

    private String GetChgTypeText(String strId)
    {
        if (htChgType == null)
        {
            htChgType = new Hashtable();

            // The change-type names are loaded once per page instance. Unknown ids show blank.
            DataSet ds = LibChgTypeDA.GetList("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The keys are id strings, matching the ToString value that GridCell passes
                    // in.
                    htChgType[dr["sys_changetype_id"].ToString()] = dr["sys_changetype"].ToString();
                }
            }
        }

        if (htChgType[strId] != null)
        {
            return htChgType[strId].ToString();
        }

        return "";
    }
}
