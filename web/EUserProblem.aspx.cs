/*
 * Renders the end-user problem list: an XML layout loaded from the profile named defaultproblem is
 * walked element by element to place labels, links, inputs, buttons and one paged, sortable
 * problem grid at absolute positions inside phCtrls. Page_Load copies query-string options into
 * ViewState on the first request. MyInit then applies pending column edits, fills the open-status
 * table and calls LoadCtrl. GenDGControl picks a WHERE clause from those options (saved search,
 * dashboard link, group queue or the filter drop-down), counts the matching rows and fetches one
 * page through ROW_NUMBER. Sort field, direction, page index and page size live in Session, so the
 * sort and pager events store a value and rebuild the grid. Cell colors come from SetColor, which
 * fills per-request tables that the GridCell template reads while each cell is bound.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Infragistics.WebUI.UltraWebChart;
using Infragistics.WebUI.UltraWebTab;
using Telerik.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
// ImageButton and ListItem of the page are the web forms controls (the list controls have types of the same names).
using ImageButton = System.Web.UI.WebControls.ImageButton;
using ListItem = System.Web.UI.WebControls.ListItem;


public partial class EUserProblem : System.Web.UI.Page
{
    /// <summary>
    /// Layout document for the page. Its root's children are dispatched by name prefix (result,
    /// label, filter, field, sys_ and so on) in LoadCtrl and ReBind. CheckColsChange edits it in
    /// place before it is saved back for the user, so everything built later in the same request
    /// sees the edited widths and column order.
    /// </summary>
    public XmlDocument xmlForm;
	public XmlNode dgNode = null;
    /// <summary>
    /// These three values are read by the GridCell template through ParentPage when it formats date
    /// columns. dateformat is the format string, timediff is a number of minutes added to each
    /// stored time, and strbool must equal "true" for that conversion to happen at all.
    /// </summary>
    public string dateformat;
    public int timediff; 
    public string strbool;
    /// <summary>
    /// Lookup caches for this page instance. Each is filled the first time it is needed and then
    /// reused for every grid cell rendered in the same request, so a column costs one query per
    /// request rather than one per row.
    /// </summary>
    private Hashtable htReqType = null;
    /// <summary>
    /// Keys are status ids returned by ProblemDA.GetOpenStatus, each mapped to "true". Only the
    /// presence of a key matters: SetColor tests for a non-null entry to decide whether a row still
    /// counts as open and may get a deadline color.
    /// </summary>
    private Hashtable htOpenStatus = null;
    /// <summary>
    /// Color tables keyed by the sys_problem_id string of each row. SetColor fills them before the
    /// grid binds, and GetProblemColor, GetPriorityColor and GetStatusColor read them back while
    /// GridCell renders each cell.
    /// </summary>
    private Hashtable htProblemColor = null;
    private Hashtable htPriorityColor = null;
    private Hashtable htStatusColor = null;
    private Hashtable htImpact=null;
    private Hashtable htUrgency=null;
    /// <summary>
    /// Filter value in effect for this request. GenDGControl takes it from ddFilter, LoadCtrl may
    /// set it from the query string, and SetAutoUrl puts it into the redirect URL.
    /// </summary>
    private string strFilter = "";
    /// <summary>
    /// Starts at LayUtil.ResSetDefPageSize. MyInit replaces it with the layout's numeric maxrows,
    /// and GetCurPageSize replaces it again with a numeric session value, so the last of these
    /// wins.
    /// </summary>
    private int nPageSize = LayUtil.ResSetDefPageSize;
    public string AutoRefresh = "";
    public string strAutoUrl = "";
    /// <summary>
    /// Page query text and command kept by GenDGControl before any sort is applied, so UpdateDGData
    /// can rerun the same page with a different ORDER BY when a column header is sorted later in
    /// the same request.
    /// </summary>
    private string strDataCmdText = "";
    private SqlCommand cmdData = null;

    #region Page Event
    private void Page_Init()
    {
    }

    /// <summary>
    /// Runs on every request. It checks the sign-in, reads the display settings and stops on the
    /// feature switch. On the first request it also captures the query options and builds the
    /// filter items, then always rebuilds the whole layout through MyInit.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Sign-in check for end users, made before any session value below is read.
        LayUtil.CheckLoginEUser(Session, Response);
        // The end-user sign-in sets no date format of its own; none means the default one.
        dateformat = Convert.ToString(Session["strculture"]);
        // Number of minutes added to stored times in date columns. Convert.ToInt32 turns a missing
        // (null) session value into 0, which means no shift.
        timediff =  System.Convert.ToInt32(Session["UtcTimeset"]);
        // Date columns are only shifted by timediff and reformatted when this setting is exactly
        // "true".
        strbool = SysDA.GetSettingValue("applocaltime",Application);
        Session["EuserAttach"] = "ProbAttachment";
        Session["chkPrbdate"] = "";
        Session["assignedto"] = "";
        // The page renders nothing at all unless the apprpclevel setting is exactly "true".
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            Response.End();
            return;
        }
                
        // Query values are copied into ViewState only on the first request. Postbacks from
        // sorting, paging or the filter then rebuild the same query from ViewState, even though
        // the posted URL may no longer carry those values.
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
            // Records this list's URL for back buttons before anything else can change the query.
            SetPageBack(); 
          
            // Filter choices: a blank item followed by three choices whose values GenDGControl
            // maps to open, closed and all problems of the signed-in end user. They are added only
            // on the first request, so the control is expected to keep its items across postbacks.
            WebDropDown ddFilter1 = ddFilter;
            DropDownItem ddItem1 = new DropDownItem("", "");
            ddFilter1.Items.Add(ddItem1);
            ddItem1 = new DropDownItem("My Assigned Problems(Open)", "myassignedopen");
            ddFilter1.Items.Add(ddItem1);
            ddItem1 = new DropDownItem("My Assigned Problems(Closed)", "myassignedclose");
            ddFilter1.Items.Add(ddItem1);
            ddItem1 = new DropDownItem("My Assigned Problems(All)", "myassignedall");
            ddFilter1.Items.Add(ddItem1); 
            ddFilter1.DisplayMode = DropDownDisplayMode.DropDown; 
        }

        // Runs on every request, postbacks included. The grid keeps no view state and every layout
        // control is created in code, so they all have to be rebuilt each time before events and
        // rendering use them.
        MyInit();
    }

   /// <summary>
   /// Prepares the layout and shared state in a fixed order: load the XML, read the page size,
   /// apply pending column edits, build the open-status table, then create the controls. LoadCtrl
   /// depends on all of the earlier steps.
   /// </summary>
   private void MyInit()
    {
        // Layout XML stored under the name defaultproblem. An empty string leaves the XmlDocument
        // unloaded.
        string strXml = FormDesignerDA.LoadRessetFormFromProfile("defaultproblem");
        xmlForm = new XmlDocument();
        if (strXml != "")
        {
            xmlForm.LoadXml(strXml);
        }

        // The maxrows attribute of the first resultset element sets the grid's default page size.
        // A missing or non-numeric value keeps LayUtil.ResSetDefPageSize.
        string strMaxrow = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        if (LayUtil.IsNumeric(strMaxrow))
        {
            nPageSize = int.Parse(strMaxrow);
        }
       
        // Applied before LoadCtrl so the grid built below already uses the new widths and column
        // order.
        CheckColsChange();
        // htOpenStatus has to be ready before LoadCtrl, because GenDGControl calls SetColor, which
        // looks up each row's status in it.
        if (htOpenStatus == null)
        {
            htOpenStatus = new Hashtable();
            DataSet ds = ProblemDA.GetOpenStatus();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htOpenStatus.Add(dr["sys_problem_status_ID"].ToString(), "true");
                }
            }
            ds = null;
        }
        // false keeps LoadCtrl from reapplying strFilter to the filter drop-down. Only
        // Filter_ValueChanged passes true.
        LoadCtrl(false);
    }

    #endregion Page Event

    #region Style, Back and Query String
    /// <summary>
    /// Saves this list's URL with back=true for return links. For a query of filter=myassignedall
    /// the stored value is EUserProblem.aspx?filter=myassignedall&amp;back=true, and for no query
    /// at all it is EUserProblem.aspx?back=true.
    /// </summary>
    private void SetPageBack()
    {
        string strAll = Request.QueryString.ToString();

        // The marker is appended only once, so returning to the list again does not pile up
        // repeated back=true pairs.
        if (strAll.IndexOf("back=true") == -1)
        {
            if (strAll != "")
                strAll = strAll + "&";

            strAll = strAll + "back=true";
        }

        Session["ProblemList"] = "EUserProblem.aspx?" + strAll;  
        // ButtonBack is given the same URL as ProblemList.
        Session["ButtonBack"] = Session["ProblemList"];  
    }
  
    #endregion Style, Back and Query String


    #region DataGrid View State
    /// <summary>
    /// Returns the sort key stored by dgResult_ColSorted, or "" when nothing has been sorted yet.
    /// The result is used both in the SQL ORDER BY and as a grid column key.
    /// </summary>
    private string GetSortField()
    {
        string strResult = "";
        if (Session["ProblemSortField"] != null)
        {
            strResult = Session["ProblemSortField"].ToString();
            //Modified to have correct sort for columns of date and datetime
            //remove 'dt' from the ending for real field sorting
            if (strResult == "sys_problemdatedt" || strResult == "sys_problem_closedatedt" || strResult == "sys_resolvedt" || strResult == "sys_escalate1dt" || strResult == "sys_escalate2dt" || strResult == "sys_escalate3dt" || strResult == "sys_responddt" || strResult == "sys_closedonscheduledt" || strResult == "sys_problemdatereopeneddt")
            {
                // Drops the trailing "dt" so the SQL sorts on the datetime column itself. For
                // example, sys_resolvedt becomes sys_resolve. Keys not in this list are returned
                // unchanged.
                strResult = strResult.Remove(strResult.Length - 2);
            }
        }
        return strResult;
    }

    /// <summary>
    /// Direction stored by dgResult_ColSorted. Ascending is the default when none has been stored
    /// yet.
    /// </summary>
    private Infragistics.Web.UI.SortDirection GetSortAsc()
    {  
        Infragistics.Web.UI.SortDirection sdResult = Infragistics.Web.UI.SortDirection.Ascending;
        if (Session["ProblemSortAsc"] != null)
        {
            sdResult = (Infragistics.Web.UI.SortDirection)Session["ProblemSortAsc"];
        }
        return sdResult;
    }

    /// <summary>
    /// Page index stored by the pager events. A missing or non-numeric value gives 0, which
    /// GetPageSize later treats as page 1.
    /// </summary>
    private int GetCurPageIndex()
    {
        int nResult = 0;
        if (Session["ProblemListPage"] != null)
        {
            string strPageIndex = Session["ProblemListPage"].ToString();
            if (LayUtil.IsNumeric(strPageIndex))
            {
                nResult = int.Parse(strPageIndex);
            }
        }
        return nResult;
    }

    /// <summary>
    /// Returns nPageSize. A numeric session value overwrites the field itself first, so other
    /// readers of nPageSize later in the request, such as the pager template, see the same size.
    /// </summary>
    private int GetCurPageSize()
    {
        int nResult = nPageSize;
        if (Session["ProblemListPageSize"] != null)
        {
            string strPageSize = Session["ProblemListPageSize"].ToString();
            if (LayUtil.IsNumeric(strPageSize))
            {
                nPageSize = int.Parse(strPageSize);
            }
        }
        return nPageSize;
    }

    /// <summary>
    /// Clears the sort key and the page index. The sort direction and the page size stay in
    /// Session.
    /// </summary>
    private void ClearBackSession()
    {
        Session["ProblemSortField"] = null;
        Session["ProblemListPage"] = null;
    }
    #endregion DataGrid View State


    #region Column Width/Move
    /// <summary>
    /// Applies width and column-order edits carried by the textWidthH, textHeightH, textColNameH,
    /// textColWidthH, textMoveColH and textTargetIndexH text boxes to xmlForm. It empties each box
    /// once it has been used, so the same edit is not applied again on the next postback. Any
    /// pending edit causes the layout to be saved for the user.
    /// </summary>
    private void CheckColsChange()
    {
        string strW = textWidthH.Text;
        string strH = textHeightH.Text;
        string strColName = textColNameH.Text;
        string strColW = textColWidthH.Text;
        string strMoveCol = textMoveColH.Text;
        string strTargetIndex = textTargetIndexH.Text;
        bool bChanged = false;
        // The layout is saved when a width, height, column name or column to move was posted. A
        // lone target index does not count.
        if (strW != "" || strH != "" || strColName != "" || strMoveCol != "")
        {
            bChanged = true;
        }
        if (strW != "")
        {
            // The grid width is stored on the first resultset element, the element MyInit reads
            // maxrows from.
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width", strW);
            textWidthH.Text = "";
        }

        // The height box is only emptied. No layout attribute is written from it.
        if (strH != "")
        {
            textHeightH.Text = "";
        }
        if (strColName != "" || strMoveCol != "")
        {
            // Only the first root child whose name starts with "result" is edited, because the
            // loop breaks after handling it.
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name.Substring(0, 6).ToLower() == "result")
                {
                    if (strColName != "")
                    {
                        foreach (XmlElement child in node.ChildNodes)
                        {
                            // A column element's inner text is its field key, the same value
                            // AddColumn uses as the grid column key. Every column with that key
                            // gets the posted width.
                            if (child.InnerText == strColName)
                            {
                                child.SetAttribute("width", strColW);
                            }
                        }
                        textColNameH.Text = "";
                    }
                    if (strMoveCol != "")
                    {
                        // Target index "0" moves the column to the front. The loop breaks right
                        // after the move, so enumeration does not continue over the changed child
                        // list.
                        if (strTargetIndex == "0")
                        {
                            foreach (XmlElement child in node.ChildNodes)
                            {
                                if (child.InnerText == strMoveCol)
                                {
                                    node.RemoveChild(child);
                                    node.InsertBefore(child, node.ChildNodes[0]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Any other index is taken as 1-based, and the column is inserted
                            // after that child. For index 3 the target is ChildNodes[2], so the
                            // moved column becomes the fourth child. The target is looked up
                            // before the column is removed.
                            XmlNode nodeTarget = node.ChildNodes[int.Parse(strTargetIndex) - 1];
                            foreach (XmlElement child in node.ChildNodes)
                            {
                                if (child.InnerText == strMoveCol)
                                {
                                    // Dropping a column onto itself leaves the order unchanged.
                                    if (nodeTarget != child)
                                    {
                                        node.RemoveChild(child);
                                        node.InsertAfter(child, nodeTarget);
                                    }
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
            // Saved under the profile name problem for the current user. MyInit loads from
            // defaultproblem.
            FormDesignerDA.SaveUserRessetForm("problem", Session["User"].ToString(), xmlForm.InnerXml);
        }
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {
    }

    #endregion Column Width/Move

    #region DataGrid Event

    private void dg_InitializeRow(object sender, RowEventArgs e)
    {
    }

    /// <summary>
    /// Server-side sort event. Only the first sorted column is kept: its key and direction go to
    /// Session, so the sort also survives paging and later visits, and then the grid is rebound.
    /// </summary>
    protected void dgResult_ColSorted(object sender, SortingEventArgs e)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        Session["ProblemSortField"] = ((ControlDataField)e.SortedColumns[0].Column).Key;
        Session["ProblemSortAsc"] = e.SortedColumns[0].SortDirection; 
        UpdateDGData(dg);
    }

    /// <summary>
    /// Reruns the page query saved by GenDGControl in this request, with the stored sort applied.
    /// It relies on cmdData and strDataCmdText having been set while the layout was built, which
    /// MyInit does before control events fire.
    /// </summary>
    private void UpdateDGData(WebDataGrid dg)
    {
         SqlCommand cmd = cmdData;
        string strDataSql = strDataCmdText;
        
        string strField = GetSortField();
        Infragistics.Web.UI.SortDirection sortDir = GetSortAsc();
        if (strField != "")
        {
            string strSort = "";
            if (sortDir == Infragistics.Web.UI.SortDirection.Ascending)
            {
                strSort = strField + " asc";
            }
            else
            {
                strSort = strField + " desc";
            }

            // The replace matches the exact default ROW_NUMBER text of the base query. If either
            // string changes, the sort is silently lost. For field sys_resolve descending, the
            // numbering becomes ORDER BY sys_resolve desc, so the rows chosen for the page follow
            // the new order.
            cmd.CommandText = strDataSql.Replace("(ORDER BY sys_problem_id desc) as RowIndex", "(ORDER BY " + strSort + ") as RowIndex");  
        }
        // Colors are computed from the fresh rows before binding, because GridCell reads them
        // while each cell is created.
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        SetColor(ds);
        if (strField != "")
        {
            //If sort column isn't in datagrid, sorting cannot be shown
            if (dg.Columns.FromKey(strField) != null)
            {
                // Marks the header as sorted and orders the fetched page in the DataView as well.
                // ROW_NUMBER only decides which rows fall on the page, not the order in which they
                // come back.
                dg.Behaviors.Sorting.SortedColumns.Add(strField, sortDir);

                string strSort = sortDir.ToString();
                string strKey = "";
                if (strSort == "Ascending")
                {
                    strKey = "asc";
                }
                else if (strSort == "Descending")
                {
                    strKey = "desc";
                }
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ds.Tables[0].DefaultView.Sort = strField + " " + strKey;
                }
            }
        }
        // Binding the DefaultView rather than the table is what makes the DataView sort visible in
        // the grid.
        dg.DataSource = ds.Tables[0].DefaultView;
        dg.DataBind();
        dg.RequestFullAsyncRender();
    }

    protected void dgResult_PageIndexChanged(object sender)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        Session["ProblemListPage"] = dg.Behaviors.Paging.PageIndex;
    }

    public void dgResult_PageSizeChanged(object sender)
    {
        WebDataGrid dg = (WebDataGrid)sender;
        Session["ProblemListPageSize"] = dg.Behaviors.Paging.PageSize;
    }
    #endregion DataGrid Event

    #region Generate DataGrid
    /// <summary>
    /// Builds an unbound WebDataGrid with paging, resizing, moving, sorting and editing behaviors
    /// and one template column per layout child. bInTab is not read here. The caller binds the data
    /// and sets up paging.
    /// </summary>
    private WebDataGrid GenDG(XmlElement child, bool bInTab)
    {
        WebDataGrid dgResult = new WebDataGrid();
        //View state of the data grid control is not stored, to reduce the page size
        dgResult.EnableViewState = false;
        dgResult.EnableDataViewState = false;
        dgResult.AutoGenerateColumns = false;
        dgResult.Behaviors.CreateBehavior<Paging>();
        dgResult.Behaviors.CreateBehavior<ColumnResizing>();
        dgResult.Behaviors.CreateBehavior<ColumnMoving>();
        dgResult.Behaviors.CreateBehavior<Sorting>();
        dgResult.Behaviors.CreateBehavior<EditingCore>();
        // AutoCRUD is off, so the editing behavior sends no changes back to the data source on its
        // own.
        dgResult.Behaviors.EditingCore.AutoCRUD = false;

        // Column drops and resizes are handled by client script functions of these names.
        dgResult.Behaviors.ColumnMoving.ColumnMovingClientEvents.HeaderDropped = "dgResult_ColDropped";
        dgResult.Behaviors.ColumnResizing.ColumnResizingClientEvents.ColumnResized = "dgResult_ColResized";
        dgResult.Behaviors.Sorting.ColumnSorted += new ColumnSortedHandler(dgResult_ColSorted);

        // Resizing a column posts back, so the page rebuilds after every resize.
        dgResult.Behaviors.ColumnResizing.AutoPostBackFlags.ColumnResized = true;

        // Rendered in place of rows when the bound data is empty.
        dgResult.EmptyRowsTemplate = new MyEmptyRowsTemplate("No Problem");

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        // Width and height are only applied when numeric, and then in pixels. GenDGControl copies
        // this width to the surrounding tab.
        string strWidth = child.GetAttribute("width");
        if (LayUtil.IsNumeric(strWidth))
        {
            dgResult.Width = new Unit(strWidth + "px");
        }
        string strHeight = child.GetAttribute("height");
        if (LayUtil.IsNumeric(strHeight))
        {
            dgResult.Height = new Unit(strHeight + "px");
        }

        // The Open Close column and actionlink columns are never shown in this list.
        foreach (XmlElement item in child.ChildNodes)
        {
            if (item.InnerText == "Open Close" || item.Name == "actionlink")
            {
                continue;
            }
            AddColumn(item, dgResult);
        }
        // Fixed ID. The resizing extender targets it, so only one grid may exist under the same
        // naming container.
        dgResult.ID = "dgResult"; 
        return dgResult;
    }

    /// <summary>
    /// Adds or updates the template column for one layout column element. The element's inner text
    /// is the column key and its element name selects the cell type in GridCell.
    /// </summary>
    private void AddColumn(XmlElement node, WebDataGrid dgResult)
    {
        string strKey = node.InnerText;
        string strType = node.Name;
        // An existing column with the same key is reused, so a key listed twice yields a single
        // column whose template and width come from the last element.
        TemplateDataField field = (TemplateDataField)dgResult.Columns[strKey];
        if (field == null)
        {
            TemplateDataField newField = new TemplateDataField();
            newField.Key = strKey;
            newField.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            string strAlign = LayUtil.GetAttribute(node, "align");
            string strHeadingAlign = LayUtil.GetAttribute(node, "headingalign");
            // Cell and header alignment map to the Col_Left, Col_Right or Col_Center classes. Any
            // value other than left or right centers the content.
            string strCss = "Col_Center";
            if (strAlign == "left")
            {
                strCss = "Col_Left";
            }
            else if (strAlign == "right")
            {
                strCss = "Col_Right";
            }
            newField.CssClass = strCss;
            string strHeadingCss = "Col_Center";
            if (strHeadingAlign == "left")
            {
                strHeadingCss = "Col_Left";
            }
            else if (strHeadingAlign == "right")
            {
                strHeadingCss = "Col_Right";
            }
            newField.Header.CssClass = strHeadingCss;
            dgResult.Columns.Add(newField);
        }

        // Link and icon columns are made unsortable, because their keys are not problem columns
        // that ORDER BY could use.
        if (strType == "commentlink" || strType == "actionlink" || strType == "attachlink" || strType == "opencloselink")
        {
            Sorting sorting = dgResult.Behaviors.Sorting;
            SortingColumnSetting colSetting = new SortingColumnSetting();
            colSetting.ColumnKey = strKey;
            colSetting.Sortable = false;
            sorting.ColumnSettings.Add(colSetting);
        }

        field = (TemplateDataField)dgResult.Columns[strKey];
        // Each column renders through its own GridCell, which receives this layout element and the
        // page.
        field.ItemTemplate = new GridCell(this, node);
        // A percentage is used as given, a number becomes pixels, and anything else becomes 10%.
        // So "25%" stays 25%, "120" becomes 120px and "" becomes 10%.
        string strWidth = LayUtil.GetAttribute(node, "width");
        if (LayUtil.IsPercentage(strWidth))
        {
            field.Width = new Unit(strWidth);
        }
        else if (LayUtil.IsNumeric(strWidth))
        {
            field.Width = new Unit(strWidth + "px");
        }
        else
        {
            field.Width = new Unit("10%");
        }
    }

    #region Generate Layout

    /// <summary>
    /// Empties the ViewState query options captured in Page_Load. The filter, groupque, unassgn and
    /// assigned entries keep their values.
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
    /// Builds the grid for one result layout element. It picks the SQL WHERE clause, counts the
    /// matching rows, fetches the current page and binds it, then wraps the grid and a CustomPager
    /// in a header-less tab and puts that tab into ctrlRoot in place of any earlier one. It also
    /// stores the page query for UpdateDGData.
    /// </summary>
    private void GenDGControl(XmlElement child, Control ctrlRoot)
    {
        // No grid is built when the session user has no end-user record.
        DataSet ds = UserDA.GetEUserInfo(Session["User"].ToString());
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        string strDataSql = "";
        // This local command and the local query text further down share their names with fields.
        // Near the end of the method the final values are copied into those fields on purpose.
        SqlCommand cmdData = null;
        SqlParameter pm;

        // The query built below opens a derived table, and each of these prefixes closes it as
        // InnerTable. The first prefix counts its rows and the second fetches one page of them.
        string strDataCountSql = " Select COUNT(*) From ";
        string strDataSql1 = " Select * From ";
        //Added RowIndex column so the rows always come in order and paging works
        //Added Problem Status Name column

        //SQL2005 compatibility: the ordering is kept inside the subquery (ROW_NUMBER) instead of an outer ORDER BY

        string strDataCmdText = "(SELECT Top 100 percent problem.*,ROW_NUMBER() OVER (ORDER BY sys_problem_id desc) as RowIndex,(SELECT problemstatus.sys_problem_status FROM [problemstatus] WHERE problemstatus.sys_problem_status_id=problem.sys_problem_status) As Status, ";
        strDataCmdText += "(SELECT sys_problem_statusforcecolor FROM problemstatus WHERE sys_problem_status_id=problem.sys_problem_status) As StatusForceColor, ";
        strDataCmdText += "(SELECT sys_problem_statuscolor FROM problemstatus WHERE sys_problem_status_id=problem.sys_problem_status) As StatusColor, ";
        strDataCmdText += "(SELECT Count(sys_action_id) FROM [action] WHERE action.sys_problem_id = problem.sys_problem_id) As [ActionCount], ";
        strDataCmdText += "(SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_problem_id = problem.sys_problem_id) As [CommentCount], ";
        // ReadCommentCount counts comments the current user has viewed, using @strUser. For that
        // reason the parameter is added to every command below, whichever branch built it.
        strDataCmdText += "(SELECT count(comments.sys_comment_id) FROM comments INNER JOIN commentsviewed ON comments.sys_comment_id = commentsviewed.sys_comment_id WHERE commentsviewed.sys_username = @strUser AND comments.sys_problem_id = problem.sys_problem_id) As [ReadCommentCount] FROM problem ";

        // Open condition: statuses whose sys_problem_suspend is not 2. The closed condition below
        // matches status 0 or statuses whose sys_problem_suspend is 2. Both begin with a space so
        // they can follow AND directly.
        string strEmptySys = " (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
        string strEmptyClosed = " (sys_problem_status=0 OR sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=2))"; 

        bool bShowRes = true;

        // Branch precedence: a saved search wins, then a dashboard link, then a group queue, and
        // otherwise the filter drop-down decides.
        if (ViewState["searchsql"] != null && ViewState["searchsql"].ToString() != "" && Session["ProblemSrchCmd"] != null)
        {
            if (Session["ProblemSrchCmd"] != null)
            {
                SqlCommand cmdSrch = (SqlCommand)Session["ProblemSrchCmd"];
                // Clone gives a separate command with copied parameters, so changing its text and
                // adding @strUser here leaves the command kept in Session unchanged.
                cmdData = cmdSrch.Clone();
                strDataSql = cmdData.CommandText;
                if (strDataSql == "")
                {
                    bShowRes = false;
                }
                else
                {
                    bShowRes = true;
                }
                // The saved command text is appended right after FROM problem, so it has to
                // continue the query there, normally with its WHERE part.
                strDataSql = strDataCmdText + strDataSql;
            }
        }
        else if (ViewState["dashborad"] != null && ViewState["dashborad"].ToString() != "")
        {
            // A dashboard link with srchcmd=true reuses a command saved in Session, in the same
            // way as a saved search. Otherwise the query is built from the remaining query
            // options.
            if (ViewState["srchcmd"].ToString() == "true" && Session["ProblemDashboardCmd"] != null)
            {
                SqlCommand cmdSrch = (SqlCommand)Session["ProblemDashboardCmd"];
                cmdData = cmdSrch.Clone();
                strDataSql = cmdData.CommandText;
                if (strDataSql == "")
                {
                    bShowRes = false;
                }
                else
                {
                    bShowRes = true;
                }
                strDataSql = strDataCmdText + strDataSql;
            }
            else
            {
                cmdData = new SqlCommand();
                cmdData.CommandType = CommandType.Text;

                if (ViewState["user"] != null && ViewState["user"].ToString() != "")
                {
                    string strUser = ViewState["user"].ToString();
                    // user=! selects unassigned problems. The analgroup and assigned values then
                    // narrow the list: an empty group means no analyst and no group; "!" with
                    // assigned=false means the same, and "!" otherwise means any problem with an
                    // analyst; a named group is matched through @strGrp, with or without an
                    // analyst.
                    if (strUser == "!")//! -Unassigned
                    {
                        string strGrp = ViewState["analgroup"].ToString();
                        if (strGrp == "")//unassigned
                        {
                            strDataSql = strDataCmdText + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup Is Null AND" + strEmptySys;
                            bShowRes = true;
                        }
                        else if (strGrp == "!")//assigned
                        {
                            string strAssigned = ViewState["assigned"].ToString();
                            if (strAssigned == "false")
                            {
                                strDataSql = strDataCmdText + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup Is Null AND" + strEmptySys;
                                bShowRes = true;
                            }
                            else
                            {
                                strDataSql = strDataCmdText + " WHERE sys_assignedto Is Not Null AND" + strEmptySys;
                                bShowRes = true;
                            }
                        }
                        else
                        {
                            string strAssigned = ViewState["assigned"].ToString();
                            if (strAssigned == "false")
                            {
                                strDataSql = strDataCmdText + " WHERE sys_assignedto Is Null AND sys_assignedtoanalgroup =@strGrp AND" + strEmptySys;
                                pm = new SqlParameter();
                                pm.ParameterName = "@strGrp";
                                pm.Direction = ParameterDirection.Input;
                                pm.Value = strGrp;
                                cmdData.Parameters.Add(pm);
                                bShowRes = true;
                            }
                            else
                            {
                                strDataSql = strDataCmdText + " WHERE sys_assignedto Is Not Null AND sys_assignedtoanalgroup =@strGrp AND" + strEmptySys;
                                pm = new SqlParameter();
                                pm.ParameterName = "@strGrp";
                                pm.Direction = ParameterDirection.Input;
                                pm.Value = strGrp;
                                cmdData.Parameters.Add(pm);
                                bShowRes = true;
                            }
                        }
                    }
                    else
                    {
                        // A user value other than "!" must be the signed-in user. For anyone else
                        // the method returns and no grid is built. The query then matches that
                        // user's own open problems.
                        if (Session["User"].ToString() != strUser)
                            return ;

                        strDataSql = strDataCmdText + "WHERE sys_eusername=@strUser AND " + strEmptySys;
                        bShowRes = true;
                    }
                }
                else if (ViewState["status"] != null && ViewState["status"].ToString() != "")
                {
                    // status=hold lists problems whose status has sys_problem_suspend 1. Any other
                    // status value lists all open problems.
                    if(ViewState["status"].ToString()=="hold")
                     {
                         strDataSql = strDataCmdText + " WHERE sys_problem_status in (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=1)";
                     }
                     else
                     {
                        strDataSql = strDataCmdText + " WHERE " + strEmptySys;
                     }
                    bShowRes = true;
                }
                else if (ViewState["action"] != null && ViewState["action"].ToString() != "")
                {
                    // action=close with a today value lists problems closed today. action=log with
                    // a today value lists problems logged today, without any status condition.
                    // DATEDIFF in days equal to 0 means the same calendar day as GETDATE().
                    if (ViewState["action"].ToString() == "close" && ViewState["today"].ToString() != "")
                    {
                        strDataSql = strDataCmdText + "WHERE DATEDIFF(D,sys_problem_closedate, GETDATE())=0 AND " + strEmptyClosed;
                    }
                    else if (ViewState["action"].ToString() == "log" && ViewState["today"].ToString() != "")
                    {
                        strDataSql = strDataCmdText + "WHERE DATEDIFF(D,sys_problemdate, GETDATE())=0";
                    }
                    bShowRes = true;
                }
                else if (ViewState["escl"] != null && ViewState["escl"].ToString() != "")
                {
                    // Escalation level 4 lists open problems past their resolve time. Levels 3, 2
                    // and 1 list problems past that escalation time but not yet past the next
                    // deadline that is set, skipping deadlines that are null. So level 2 matches a
                    // row with escalate2 passed and escalate3 still ahead. If escalate3 is null,
                    // resolve must still be ahead, and if both are null the row matches.
                    string strLevel = ViewState["escl"].ToString();
                    if (strLevel == "4")
                    {
                        strDataSql = strDataCmdText + "WHERE sys_resolve<getdate() AND " + strEmptySys;
                    }
                    else if (strLevel == "3")
                    {
                        strDataSql = strDataCmdText + "WHERE (sys_escalate3<getdate() AND ((sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_resolve is NULL) )) AND " + strEmptySys;
                    }
                    else if (strLevel == "2")
                    {
                        strDataSql = strDataCmdText + "WHERE (sys_escalate2<getdate() AND ((sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NULL) )) AND " + strEmptySys;
                    }
                    else if (strLevel == "1")
                    {
                        strDataSql = strDataCmdText + "WHERE ( sys_escalate1<getdate() AND ((sys_escalate2 is NOT NULL AND sys_escalate2>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NULL) )) AND " + strEmptySys;
                    }
                    bShowRes = true;
                }
                else if (ViewState["owned"] != null && ViewState["owned"].ToString() != "")
                {
                    // owned lists open problems logged by the given user, passed as @strOwned.
                    strDataSql = strDataCmdText + "WHERE sys_loggedby=@strOwned AND " + strEmptySys;
                    pm = new SqlParameter();
                    pm.ParameterName = "@strOwned";
                    pm.Direction = ParameterDirection.Input;
                    pm.Value = ViewState["owned"].ToString();
                    cmdData.Parameters.Add(pm);
                    bShowRes = true;
                }
                else if (ViewState["homesite"] != null && ViewState["homesite"].ToString() != "")
                {
                    // Builds an OR list with one numbered parameter per site of the user, for
                    // example " AND (sys_siteid='' OR sys_siteid=@strSite0 OR
                    // sys_siteid=@strSite1) ". A user with no sites gets no site condition at all.
                    DataSet dsSite = UserDA.GetUserSites(Session["User"].ToString());
                    string strUserSites = "";
                    if (dsSite != null && dsSite.Tables.Count > 0 && dsSite.Tables[0].Rows.Count > 0)
                    {
                        strUserSites = " AND (sys_siteid=''";
                        int nSite = 0;
                        foreach (DataRow dr in dsSite.Tables[0].Rows)
                        {
                            strUserSites += " OR sys_siteid=@strSite" + nSite;
                            pm = new SqlParameter();
                            pm.ParameterName = "@strSite" + nSite;
                            pm.Direction = ParameterDirection.Input;
                            pm.Value = dr["sys_siteid"].ToString();
                            cmdData.Parameters.Add(pm);
                            nSite++;
                        }
                        strUserSites += ") ";
                    }
                    string strUserGrps = "";
                    // Same pattern for the user's analyst groups, with parameters @strUserGrp0,
                    // @strUserGrp1 and so on. A user without groups gets no group condition.
                    DataSet dsAnalGrp = UserDA.GetUserGrps(Session["User"].ToString());
                    if (dsAnalGrp != null && dsAnalGrp.Tables.Count > 0 && dsAnalGrp.Tables[0].Rows.Count > 0)
                    {
                        strUserGrps = " AND (sys_assignedtoanalgroup=''";
                        int nGrp = 0;
                        foreach (DataRow dr in dsAnalGrp.Tables[0].Rows)
                        {
                            strUserGrps += " OR sys_assignedtoanalgroup=@strUserGrp" + nGrp;
                            pm = new SqlParameter();
                            pm.ParameterName = "@strUserGrp" + nGrp;
                            pm.Direction = ParameterDirection.Input;
                            pm.Value = dr["sys_analgroup"].ToString();
                            cmdData.Parameters.Add(pm);
                            nGrp++;
                        }
                        strUserGrps += ") ";
                    }   

                    // The homesite value chooses one combination: open problems at the user's
                    // sites, all problems at those sites, or assigned or unassigned problems of
                    // the user's groups, each with or without the open condition.
                    string strCmd = ViewState["homesite"].ToString();
                    if (strCmd == "openmy")
                    {
                        strDataSql = strDataCmdText + "WHERE " + strEmptySys + strUserSites;
                        bShowRes = true;
                    }
                    else if (strCmd == "allmy")
                    {
                        strDataSql = strDataCmdText + "WHERE " + strUserSites;
                        bShowRes = true;
                    }
                    else if (strCmd == "assignedmygroup")
                    {                        
                        strDataSql = strDataCmdText + "WHERE sys_assignedto IS NOT NULL " + strUserGrps;
                        bShowRes = true;
                    }
                    else if (strCmd == "unassignedmygroup")
                    {                   
                        strDataSql = strDataCmdText + "WHERE sys_assignedto IS NULL " + strUserGrps;             
                        bShowRes = true;
                    }
                    else if (strCmd == "assignedmygroupopen")
                    {                       
                        strDataSql = strDataCmdText + "WHERE sys_assignedto IS NOT NULL AND " + strEmptySys + strUserGrps ;
                        bShowRes = true;
                    }
                    else if (strCmd == "unassignedmygroupopen")
                    {                        
                        strDataSql = strDataCmdText + "WHERE sys_assignedto IS NULL AND " + strEmptySys + strUserGrps;
                        bShowRes = true;
                    }
                }
                else
                {
                    // A dashboard link with none of the options above lists every open problem.
                    strDataSql = strDataCmdText + "WHERE " + strEmptySys;
                    bShowRes = true;
                }
            }
        }
        else if (ViewState["groupque"].ToString() == "true")
        {
            cmdData = new SqlCommand();
            cmdData.CommandType = CommandType.Text;

            if (ViewState["unassgn"].ToString() == "true")
            {
                string strGrp = ViewState["analgroup"].ToString();
                if (strGrp != "")
                {
                    strDataSql = strDataCmdText + " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup=@strGrp) AND " + strEmptySys;
                    pm = new SqlParameter();
                    pm.ParameterName = "@strGrp";
                    pm.Direction = ParameterDirection.Input;
                    pm.Value = strGrp;
                    cmdData.Parameters.Add(pm);
                }
                else
                {
                    strDataSql = strDataCmdText + " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strEmptySys;
                }
            }
            else
            {
                string strGrp = ViewState["analgroup"].ToString();
                if (strGrp != "")
                {
                    strDataSql = strDataCmdText + " WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup=@strGrp) AND " + strEmptySys;
                    pm = new SqlParameter();
                    pm.ParameterName = "@strGrp";
                    pm.Direction = ParameterDirection.Input;
                    pm.Value = strGrp;
                    cmdData.Parameters.Add(pm);
                }
                else
                {
                    strDataSql = strDataCmdText + " WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strEmptySys;
                }
            }
            bShowRes = true;
        }
        else
        {
            // Without a search, dashboard or queue, the drop-down decides. A blank selection
            // counts as myassignedopen, so the first view lists the user's open problems. All
            // three choices match sys_eusername against @strUser.
            strFilter = ddFilter.SelectedValue;
            if (strFilter == "") strFilter = "myassignedopen";
            cmdData = new SqlCommand();
            cmdData.CommandType = CommandType.Text;
            if (strFilter == "myassignedopen")
            {
                strDataSql = strDataCmdText + "WHERE sys_eusername=@strUser AND " + strEmptySys;
                bShowRes = true;
            }
            if (strFilter == "myassignedclose")
            {
                strDataSql = strDataCmdText + "WHERE sys_eusername=@strUser AND " + strEmptyClosed;
                bShowRes = true;
            }
            else if (strFilter == "myassignedall")
            {
                strDataSql = strDataCmdText + "WHERE sys_eusername=@strUser";
                bShowRes = true;
            }
        }
        //Add Parameter
        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = Session["User"].ToString();
        cmdData.Parameters.Add(pm);
        
        // The grid sits in a single content tab whose header is hidden. The tab is placed at the
        // result element's top and left pixels and takes its border color from the layout's
        // pagecolor.
        WebTab myTab = new WebTab();
        myTab.Tabs.Clear();
        myTab.EnableOverlappingTabs = true;

        myTab.BorderStyle = BorderStyle.None;
        myTab.VisibleHeader = false;
        myTab.ID = "ProblemTabs";
        myTab.BorderWidth = new Unit("0px");
        myTab.BorderColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));
        myTab.Style["Top"] = child.GetAttribute("top") + "px";
        myTab.Style["Left"] = child.GetAttribute("left") + "px";
        myTab.Style["Position"] = "absolute";

        
        ContentTabItem ti = new ContentTabItem();
        ti.BorderStyle = BorderStyle.None;
        ti.AutoSize = Infragistics.Web.UI.DefaultableBoolean.True;

        // The tab is given the grid's width, so a layout width set through CheckColsChange sizes
        // both.
        WebDataGrid dgResult = GenDG(child, false);
        myTab.Width = dgResult.Width;


        // The paging control comes from CustomPager.ascx. Its page-change and size-change events
        // store the new value in Session and rebuild the grid through ReBind.
        CustomPager pger = (CustomPager)LoadControl("~/CustomPager.ascx");
        pger.OnPageChange += new CustomPager.PageChange(pger_Command_All);
        pger.OnPageSizeChange += new CustomPager.PageSizeChange(pgerr_All);
        pger.ControlAttribute = "Single";

        // The pager starts from the session page index and page size.
        pger.CurrentIndex = GetCurPageIndex();
        pger.PageSize = GetCurPageSize();
        pger.GenerateFirstLastSection = true;
        pger.GeneratePagerInfoSection = true;
        pger.GenerateGoToSection = true;

        // cmdCount is the same object as cmdData, not a copy. The count runs first and the command
        // text is replaced by the page query right after. For a filter of my open problems the
        // count text reads " Select COUNT(*) From  (SELECT Top 100 percent problem.*, ... WHERE
        // sys_eusername=@strUser AND  (sys_problem_status IN ...)) as InnerTable".
        SqlCommand cmdCount = cmdData;
        cmdCount.CommandText = strDataCountSql + " " + strDataSql + ") as InnerTable";
        int nRecordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cmdCount));

        pger.ItemCount = nRecordCount;
        // A stored page beyond the last page is pulled back to the last page, for example after a
        // narrower filter leaves fewer rows.
        if (pger.CurrentIndex > pger.NumbersofPages)
            pger.CurrentIndex = pger.NumbersofPages;

        int internalEndRecord;
        int internalStartRecord = GetPageSize(pger, out internalEndRecord);
        pger.MinRowNumber = internalStartRecord + 1;
        // Displayed row range. On page 3 with 10 rows per page and 25 matches, GetPageSize returns
        // start 20 and end 31, so the pager shows rows 21 to 25, because 30 is capped at the row
        // count.
        pger.MaxRowNumber = internalEndRecord - 1 < nRecordCount ? internalEndRecord - 1 : nRecordCount;

        // Fetches only the rows whose RowIndex lies strictly between the start and the end value,
        // for example 21 to 30 for start 20 and end 31.
        cmdData.CommandText = strDataSql1 + strDataSql + ") as InnerTable Where RowIndex > " + internalStartRecord + " and RowIndex < " + internalEndRecord;

        string strField = GetSortField();
        Infragistics.Web.UI.SortDirection sdAsc = GetSortAsc();
        // Saved before the sort is applied, so UpdateDGData can still find the default ORDER BY
        // text and replace it with a different sort.
        this.strDataCmdText = cmdData.CommandText;
        this.cmdData = cmdData;
        if (strField != "")
        {
            string strSort = "";
            if (sdAsc == Infragistics.Web.UI.SortDirection.Ascending)
            {
                strSort = strField + " asc";
            }
            else
            {
                strSort = strField + " desc";
            }

            // Applying the sort inside ROW_NUMBER makes paging follow the chosen column across all
            // matching rows, not just the rows on this page.
            cmdData.CommandText = cmdData.CommandText.Replace("(ORDER BY sys_problem_id desc) as RowIndex", "(ORDER BY " + strSort + ") as RowIndex");                                    
        }
        ds = LayUtilDA.GetDSCMD(cmdData);
        SetColor(ds);
        // The sort is shown on the header and repeated on the DataView so the fetched page
        // displays in the same order. Unlike UpdateDGData, this path does not check that the key
        // is a grid column.
        if (strField != "")
        {
            dgResult.Behaviors.Sorting.SortedColumns.Add(strField, sdAsc);

            string strSort = sdAsc.ToString();
            string strKey = "";
            if (strSort == "Ascending")
            {
                strKey = "ASC";
            }
            else if (strSort == "Descending")
            {
                strKey = "DESC";
            }
            if (ds.Tables[0].Rows.Count > 0)
            {
                ds.Tables[0].DefaultView.Sort = strField + " " + strKey;
            }
        }        
        dgResult.DataSource = ds.Tables[0].DefaultView;
        // The grid's own paging and AJAX are switched off, because the SQL already returns a
        // single page and the CustomPager drives paging through postbacks.
        dgResult.Behaviors.Paging.Enabled = false;
        dgResult.EnableAjax = false;
        dgResult.DataBind();
        dgResult.RequestFullAsyncRender();

        // The grid and the pager each sit in a separate panel inside one outer panel, so the pager
        // renders below the grid.
        Panel pn1 = new Panel();
        pn1.Controls.Add(dgResult);
        Panel pn2 = new Panel();
        pn2.Controls.Add(pger);
        Panel pn = new Panel();
        pn.Controls.Add(pn1);
        pn.Controls.Add(pn2);

        ti.Controls.Add(pn);

        myTab.Tabs.Add(ti);

        ti.BackColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor"));
        ti.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;

        // A tab built earlier in the same request, for example by LoadCtrl before a pager event
        // calls ReBind, is removed first, so only one control with the ID ProblemTabs exists.
        WebTab lstTab = (WebTab)ctrlRoot.FindControl("ProblemTabs");
        if (lstTab != null)
        {
            ctrlRoot.Controls.Remove(lstTab);
        }

        ctrlRoot.Controls.Add(myTab);

        // Lets the user resize the grid in the browser, with both resize events going to the
        // client function myResizeFnc.
        Infragistics.WebUI.WebResizingExtender webResizingExtender = new Infragistics.WebUI.WebResizingExtender();
        webResizingExtender.ID = "extAll";
        webResizingExtender.TargetControlID = dgResult.ID;

        webResizingExtender.OnClientResize = "myResizeFnc";
        webResizingExtender.OnClientResizing = "myResizeFnc";
        ti.Controls.Add(webResizingExtender);
        
    }



    /// <summary>
    /// Turns the pager's 1-based page into the exclusive RowIndex bounds of that page. For page 3
    /// and size 10 it returns 20 with an end of 31. A page of 0 or less gives 0 and 11, and the
    /// pager's CurrentIndex is corrected to 1.
    /// </summary>
    private int GetPageSize(CustomPager pger, out int maxRowNumber)
    {
        int startIndex = (pger.CurrentIndex - 1) * pger.PageSize;
        startIndex = startIndex > 0 ? startIndex : 0;
        pger.CurrentIndex = pger.CurrentIndex > 0 ? pger.CurrentIndex : 1;
        maxRowNumber = (pger.CurrentIndex * pger.PageSize) + 1;
        return startIndex;
    }

    /// <summary>
    /// The command argument carries the chosen page number. It is stored as the session page and
    /// the grid is rebuilt.
    /// </summary>
    private void pger_Command_All(object sender, CommandEventArgs e)
    {
        CustomPager pgr = sender as CustomPager;

        if (pgr != null)
        {
            Session["ProblemListPage"] = Convert.ToInt32(e.CommandArgument);
            ReBind();
        }
    }

    /// <summary>
    /// Stores the new page size for GetCurPageSize and rebuilds the grid. The page index is kept
    /// and gets clamped when it runs past the last page.
    /// </summary>
    private void pgerr_All(int pageSize, string controlAttribute)
    {
        Session["ProblemListPageSize"] = pageSize; 
        ReBind();
    }

    /// <summary>
    /// Rebuilds only the grid tabs, for every root layout element whose name starts with "result".
    /// Each call replaces the tab built earlier in the request. Labels, inputs and buttons stay as
    /// LoadCtrl created them.
    /// </summary>
    private void ReBind()
    {
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            Control ctrlRoot = phCtrls;

            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(child, ctrlRoot);                
            }
        }
    }
   
    #endregion Generate Layout
    #endregion DataGrid Event
	//ESS_00033164 added Auto refresh
	public void SetAutoUrl()
	{
        // Reloads the list with the chosen filter in the query string. The new request is a first
        // request, so Page_Load stores the filter in ViewState and LoadCtrl selects it in the
        // drop-down.
        Response.Redirect("EUserProblem.aspx?filter=" + strFilter);
	}

    #region DropDown Event
    protected void Filter_ValueChanged(object sender,
    DropDownValueChangedEventArgs e)
    {   
        WebDropDown wddFilter = (WebDropDown)sender;
        strFilter = wddFilter.SelectedValue;
        SetAutoUrl();
        ClearVwState();

        Session["ProblemList"] = "EUserProblem.aspx?back=true&filter=" + strFilter;
        Session["ButtonBack"] = Session["ProblemList"];
        phCtrls.Controls.Clear();
        ClearBackSession();
        
        LoadCtrl(true);
    }
    #endregion DropDown Event

    #region Generate Layout

    #region Load Control

    /// <summary>
    /// Clears phCtrls and recreates one control for each root element of the layout, chosen by the
    /// start of the element name. Elements with no matching prefix are ignored. Drop-down font
    /// rules are collected into a style block that is written to StyleArea at the end. bRes true
    /// reapplies strFilter to the filter drop-down on a postback.
    /// </summary>
    private void LoadCtrl(bool bRes)
    {
        Control ctrlRoot = phCtrls;
        phCtrls.Controls.Clear();

        StringBuilder sb = new StringBuilder("<style type=\"text/css\">");
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            // strData starts empty for every element. Inputs created below therefore show no
            // stored value, except that a DateTime field with autopopulate gets the current time
            // and sys_allowedit selects 0.
            string strData = "";
            // The tests run in order. Element names such as filter1 are caught before field, and
            // sys_b before the general sys_ branch, so sys_button1 never reaches the sys_ field
            // handling.
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "result")
            {
                GenDGControl(child, ctrlRoot);
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, child.InnerText);

                // Control IDs are a short prefix plus the element name, so each layout element
                // needs a unique name to avoid duplicate IDs.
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
                ctrlRoot.Controls.Add(lb);
                // The element with tabindex 1 gets the initial focus, which is set after the
                // control has been added.
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "filter")
            {
                // The filter element does not create a control. It styles the ddFilter drop-down
                // already on the page, which GenDGControl reads.
                WebDropDown wdd = ddFilter;
                
                // Position, size, fonts and selection are set only on the first request. Later
                // requests leave the existing drop-down as it is.
                if (!IsPostBack)
                {
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        wdd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strW = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW))
                    {
                        strW = LayUtil.FilterDefWidth;
                    }
                    wdd.Width = new Unit(strW + "px");
                    wdd.DropDownContainerHeight = new Unit("0px");
                    wdd.DropDownContainerMaxHeight = new Unit("500px");
                    wdd.Style["Top"] = child.GetAttribute("top") + "px";
                    wdd.Style["Left"] = child.GetAttribute("left") + "px";
                    wdd.Style["Position"] = "absolute";

                    // Stacking order falls as the top position grows. A drop-down at top 100 gets
                    // 19900 and one at top 300 gets 19700, so a list opened from a higher control
                    // lies above controls placed lower down. A non-numeric top keeps 20000.
                    string strZ = "20000";
                    string strTop = child.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop))
                    {
                        strZ = (20000 - nTop).ToString();
                    }
                    wdd.Style["Z-Index"] = strZ;

                    wdd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd.DropDownContainerHeight = new Unit("0px");
                    wdd.Font.Name = child.GetAttribute("font-family");
                    wdd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    wdd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    //If Has Saved Search Query
                    if (ViewState["searchsql"].ToString() != "" && Session["ProblemSrchCmd"] != null)
                    {
                        wdd.SelectedItemIndex = 0;
                    }
                    else if (ViewState["dashborad"].ToString() != "")
                    {
                        wdd.SelectedItemIndex = 0;
                    }
                    else
                    {
                        wdd.SelectedItemIndex = 1;
                        wdd.SelectedValue = ViewState["filter"].ToString();
                        strFilter = wdd.SelectedValue;
                    }                
                    sb.Append(LayUtil.GetDropDownFontCss(wdd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                }
                else
                {
                    // After a filter change, the value chosen by the user is selected again in the
                    // drop-down.
                    if (bRes)
                    {
                        wdd.SelectedValue = strFilter;
                    }
                }
                if (child.GetAttribute("tabindex") == "1")
                {
                    wdd.Focus();
                }
            }
            else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                // Read-only fields are rendered as labels, and their text is strData, which is
                // empty here.
                Label lb = new Label();
                lb.Text = strData;

                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                ctrlRoot.Controls.Add(lb);
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                // With an image attribute the link shows that image and uses imagealt as its
                // tooltip. Without one it shows the element's text in the element's font and
                // color.
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                hl.NavigateUrl = child.GetAttribute("url");
                if (child.GetAttribute("image") != "")
                {
                    hl.ImageUrl = child.GetAttribute("image");
                    hl.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                }
                else
                {
                    hl.Text = LayUtil.RplTm(Application, child.InnerText);
                    hl.Font.Name = child.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                }
                hl.ID = "hl" + child.Name;
                hl.Style["Top"] = child.GetAttribute("top") + "px";
                hl.Style["Left"] = child.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";
                ctrlRoot.Controls.Add(hl);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            {
                // fieldc elements become empty drop-downs with the same width, position and
                // stacking rules as the filter.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown wdd = new WebDropDown();
                    wdd.ID = "dd" + child.Name;

                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        wdd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strW = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strW))
                    {
                        strW = LayUtil.DDDefWidth;
                    }
                    wdd.Width = new Unit(strW + "px");
                    sb.Append(LayUtil.GetDropDownFontCss(wdd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                    wdd.Style["Top"] = child.GetAttribute("top") + "px";
                    wdd.Style["Left"] = child.GetAttribute("left") + "px";
                    wdd.Style["Position"] = "absolute";

                    string strZ = "20000";
                    string strTop = child.GetAttribute("top");
                    int nTop = 0;
                    if (int.TryParse(strTop, out nTop))
                    {
                        strZ = (20000 - nTop).ToString();
                    }
                    wdd.Style["Z-Index"] = strZ;
                    wdd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                    wdd.DropDownContainerHeight = new Unit("0px");
                    wdd.Font.Name = child.GetAttribute("font-family");
                    wdd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    wdd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                    if (strData != "")
                    {
                        wdd.SelectedValue = strData;
                    }

                    ctrlRoot.Controls.Add(wdd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        wdd.Focus();
                    }
                }
                else
                {
                    // Looks up the field's type in the problem table. A field without a type is
                    // skipped and creates no control.
                    string strType = DataDesignDA.GetFieldType("problem", child.InnerText);
                    if (strType == "")
                    {
                        continue;
                    }

                    // Fields marked htmleditor get a RadEditor, wrapped in an absolutely
                    // positioned div that carries the element's position.
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor re = LayUtil.CreateHTMLEditor(this.Page, child);
                        re.Content = strData;

                        HtmlGenericControl div = new HtmlGenericControl("div");
                        div.Style["Top"] = child.GetAttribute("top") + "px";
                        div.Style["Left"] = child.GetAttribute("left") + "px";
                        div.Style["Position"] = "absolute";
                        div.Controls.Add(re);
                        ctrlRoot.Controls.Add(div);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            re.Focus();
                        }
                    }
                    else if (strType == "DateTime")
                    {
                        string strW = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW))
                        {
                            strW = LayUtil.DatePickerDefWidth;
                        }
                        WebDatePicker wdp = new WebDatePicker();
                        wdp.Width = new Unit(strW + "px");
                        wdp.ID = "datepicker" + child.Name;
                        // "g" is the general short date and time pattern, used both for display
                        // and for editing.
                        wdp.DisplayModeFormat = "g";
                        wdp.EditModeFormat = "g";

                        wdp.Font.Name = child.GetAttribute("font-family");
                        wdp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        wdp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        wdp.Style["Top"] = child.GetAttribute("top") + "px";
                        wdp.Style["Left"] = child.GetAttribute("left") + "px";
                        wdp.Style["Position"] = "absolute";
                        wdp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Horizontal;
                        // With no stored value, autopopulate "true" shows the current server time.
                        // Otherwise the picker is made nullable and left empty.
                        if (strData != "")
                        {
                            DateTime dt = DateTime.Parse(strData);
                            wdp.Value = dt;
                        }
                        else
                        {
                            if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dt = DateTime.Now;
                                wdp.Value = dt;
                            }
                            else
                            {
                                wdp.Nullable = true;
                                wdp.Value = null;
                            }
                        }
                        ctrlRoot.Controls.Add(wdp);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            wdp.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            wdp.Focus();
                        }
                    }
                    else
                    {
                        TextBox tb1 = new TextBox();
                        tb1.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb1.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        tb1.Style["Top"] = child.GetAttribute("top") + "px";
                        tb1.Style["Left"] = child.GetAttribute("left") + "px";
                        tb1.Style["Position"] = "absolute";
                        tb1.Font.Name = child.GetAttribute("font-family");
                        tb1.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb1.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strW = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW))
                        {
                            strW = LayUtil.TextDefWidth;
                        }
                        tb1.Width = new Unit(strW + "px");
                        // A numeric height counts text lines at 16 pixels each and makes the box
                        // multi-line, so a height of 3 gives 48px.
                        string strH = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strH))
                        {
                            tb1.TextMode = TextBoxMode.MultiLine;
                            tb1.Height = new Unit(((int.Parse(strH) * 16).ToString()) + "px");
                        }

                        // A numeric decimal value is shown with two decimals, for example 12.5
                        // becomes 12.50.
                        if (strType == "Decimal")
                        {
                            if (LayUtil.IsNumeric(strData))
                            {
                                strData = string.Format("{0:F2}", decimal.Parse(strData));
                            }
                        }

                        tb1.Text = strData;
                        ctrlRoot.Controls.Add(tb1);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb1.Focus();
                        }
                    }
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                // Images use the element's text as their source. Width and height are applied only
                // when they are numeric.
                HtmlImage imgBox = new HtmlImage();
                imgBox.Src = child.InnerText;
                imgBox.Border = 0;
                imgBox.Style["Cursor"] = "auto !important";
                imgBox.Style["Top"] = child.GetAttribute("top") + "px";
                imgBox.Style["Left"] = child.GetAttribute("left") + "px";
                imgBox.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    imgBox.Width = int.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    imgBox.Height = int.Parse(child.GetAttribute("height"));
                }
                                
                ctrlRoot.Controls.Add(imgBox);
                if (child.GetAttribute("tabindex") == "1")
                {
                    imgBox.Focus();
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Buttons marked hide="true" are not created.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }
                // sys_button1 is an image button that posts back to this page. Every other sys_b
                // element posts to LibPriority.aspx instead.
                if (child.Name == "sys_button1")
                {
                    ImageButton ib = new ImageButton();
                    ib.ImageUrl = child.GetAttribute("image");
                    ib.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    ib.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    ib.Style["cursor"] = "hand";
                    ib.Style["Top"] = child.GetAttribute("top") + "px";
                    ib.Style["Left"] = child.GetAttribute("left") + "px";
                    ib.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(ib);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        ib.Focus();
                    }
                }
                else
                {
                    ImageButton ib = new ImageButton();
                    ib.ImageUrl = child.GetAttribute("image");
                    ib.PostBackUrl = "LibPriority.aspx";
                    ib.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    ib.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    ib.Style["cursor"] = "hand";
                    ib.Style["Top"] = child.GetAttribute("top") + "px";
                    ib.Style["Left"] = child.GetAttribute("left") + "px";
                    ib.Style["Position"] = "absolute";
                    ctrlRoot.Controls.Add(ib);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        ib.Focus();
                    }
                }

            }
            else
            {
                // Remaining sys_ elements are matched by their inner text, the field name.
                // Assignment fields and group fields get a disabled box with a picker icon,
                // sys_allowedit gets a No/Yes drop-down, and any other field gets a plain text
                // box.
                if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    if (child.InnerText == "sys_autoresolve_assignto" || child.InnerText == "sys_autores_assignto" ||
                        child.InnerText == "sys_autoesc1_assignto" || child.InnerText == "sys_autoesc2_assignto" || child.InnerText == "sys_autoesc3_assignto")
                    {
                        TextBox tb1 = new TextBox();
                        tb1.Text = strData;
                        tb1.ID = "text" + child.Name;

                        string strW = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW))
                        {
                            strW = LayUtil.TextDefWidth;
                        }
                        tb1.Width = new Unit(strW + "px");
                        tb1.Font.Name = child.GetAttribute("font-family");
                        tb1.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb1.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        tb1.Enabled = false;
                        tb1.Style["Top"] = child.GetAttribute("top") + "px";
                        tb1.Style["Left"] = child.GetAttribute("left") + "px";
                        tb1.Style["Position"] = "absolute";
                        ctrlRoot.Controls.Add(tb1);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb1.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb1.Focus();
                        }

                        HyperLink hl = new HyperLink();
                        // The picker link calls the client function selectuser with the box's
                        // ClientID, so the chosen value can be written into that disabled box.
                        hl.NavigateUrl = "javascript:selectuser('" + tb1.ClientID + "','sys_requesttype_id');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["appuserterm"];
                        hl.ID = "hl" + child.Name;

                        hl.Style["Top"] = child.GetAttribute("top") + "px";
                        // The picker icon is placed just right of the box. With left 100, width
                        // 150 and LayUtil.PixelSpace added, it sits at 250 plus PixelSpace pixels.
                        // The left attribute has to be numeric here.
                        hl.Style["Left"] = ((int.Parse(child.GetAttribute("left"))) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlRoot.Controls.Add(hl);
                    }
                    else if (child.InnerText == "sys_autoresolve_assigntogroup" || child.InnerText == "sys_autoesc1_assigntogroup" ||
                        child.InnerText == "sys_autoesc2_assigntogroup" || child.InnerText == "sys_autoesc3_assigntogroup" || child.InnerText == "sys_autores_assigntogroup")
                    {
                        TextBox tb1 = new TextBox();
                        tb1.Text = strData;
                        tb1.ID = "text" + child.Name;
                        string strW = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW))
                        {
                            strW = LayUtil.TextDefWidth;
                        }
                        tb1.Width = new Unit(strW + "px");
                        tb1.Font.Name = child.GetAttribute("font-family");
                        tb1.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb1.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        tb1.Enabled = false;
                        tb1.Style["Top"] = child.GetAttribute("top") + "px";
                        tb1.Style["Left"] = child.GetAttribute("left") + "px";
                        tb1.Style["Position"] = "absolute";
                        ctrlRoot.Controls.Add(tb1);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb1.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb1.Focus();
                        }

                        HyperLink hl = new HyperLink();
                        // Same picker pattern for analyst groups, using the client function
                        // selectanalgroup.
                        hl.NavigateUrl = "javascript:selectanalgroup('" + tb1.ClientID + "','sys_requesttype_id');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["appuserterm"] + " Group";
                        hl.ID = "hl" + child.Name;

                        hl.Style["Top"] = child.GetAttribute("top") + "px";
                        hl.Style["Left"] = ((int.Parse(child.GetAttribute("left"))) + int.Parse(strW) + LayUtil.PixelSpace).ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        ctrlRoot.Controls.Add(hl);
                    }
                    else if (child.InnerText == "sys_allowedit")
                    {
                        // sys_allowedit offers No (0) and Yes (1). An empty value selects No.
                        WebDropDown wdd = new WebDropDown();
                        wdd.ID = "dd" + child.Name;

                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            wdd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        string strW = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW))
                        {
                            strW = LayUtil.DDDefWidth;
                        }
                        wdd.Width = new Unit(strW + "px");
                        sb.Append(LayUtil.GetDropDownFontCss(wdd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                        wdd.Style["Top"] = child.GetAttribute("top") + "px";
                        wdd.Style["Left"] = child.GetAttribute("left") + "px";
                        wdd.Style["Position"] = "absolute";

                        string strZ = "20000";
                        string strTop = child.GetAttribute("top");
                        int nTop = 0;
                        if (int.TryParse(strTop, out nTop))
                        {
                            strZ = (20000 - nTop).ToString();
                        }
                        wdd.Style["Z-Index"] = strZ;
                        wdd.DropDownContainerMaxHeight = new Unit(LayUtil.DropDownMaxHeight);
                        wdd.DropDownContainerHeight = new Unit("0px");
                        wdd.Font.Name = child.GetAttribute("font-family");
                        wdd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        wdd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        DropDownItem myItem3 = new DropDownItem("No", "0");
                        wdd.Items.Add(myItem3);
                        myItem3 = new DropDownItem("Yes", "1");
                        wdd.Items.Add(myItem3);
                        if (strData == "")
                        {
                            strData = "0";
                        }
                        wdd.SelectedValue = strData;

                        ctrlRoot.Controls.Add(wdd);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            wdd.Focus();
                        }
                    }
                    else
                    {
                        TextBox tb1 = new TextBox();
                        tb1.Text = strData;

                        tb1.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb1.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }

                        string strW = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strW))
                        {
                            strW = LayUtil.TextDefWidth;
                        }
                        tb1.Width = new Unit(strW + "px");

                        tb1.Style["Top"] = child.GetAttribute("top") + "px";
                        tb1.Style["Left"] = child.GetAttribute("left") + "px";
                        tb1.Style["Position"] = "absolute";
                        tb1.Font.Name = child.GetAttribute("font-family");
                        tb1.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb1.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        ctrlRoot.Controls.Add(tb1);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb1.Focus();
                        }
                    }
                }
            }
        }

        // Closes the style block that collects the drop-down font rules, just before it is written
        // to StyleArea.
        sb.AppendLine("</style>");
        //Set css for dropdown fonts
        StyleArea.InnerHtml = sb.ToString();
    }

    #endregion Load Control

    #region GridView Cell

    /// <summary>
    /// Cell template for one grid column. InstantiateIn runs for each row and builds the cell from
    /// the bound DataRowView according to the layout element's name and inner text. Colors come
    /// from the tables of the page that SetColor filled before binding.
    /// </summary>
    private class GridCell : ITemplate
    {
        EUserProblem ParentPage;
        XmlElement node;

        public GridCell(EUserProblem pPage, XmlElement child)
    {
        ParentPage = pPage;
        node = child;
    }

        /// <summary>
        /// The container is cast to Infragistics' TemplateContainer. Its DataItem is the row's
        /// DataRowView, and its Item is the grid item, gri, that receives color classes.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            Style myStyle = new Style();

            GridRecordItem gri = ((Infragistics.Web.UI.TemplateContainer)container).Item as GridRecordItem;

            // With row coloring on, every cell of the row gets the problem's color, so the whole
            // row is tinted. An empty color leaves the cell unstyled.
            if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) == "true")
            {
                string strBkColor = ParentPage.GetProblemColor(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString());
                if (strBkColor != "")
                {
                    strBkColor = "background-color: " + strBkColor + " !important;";
                    // Registers the rule under a generated class name that fills {0} in the
                    // selector, and gives that class to gri, the grid item of this cell.
                    gri.CssClass = Infragistics.Web.UI.Framework.AppSettings.AppStylingManager.CssRegistry.Add(strBkColor, "tbody tr td.{0}");
                }
            }

            // Elements whose name starts with "field" show data columns, with special handling for
            // a few keys. commentlink and attachlink show icons. Any other type leaves the cell
            // empty.
            string strType = node.Name;
            if (strType.Length >= 5 && strType.Substring(0, 5).ToLower() == "field")
            {
                // The problem id is shown as a link to EProblemInfo.aspx for that problem.
                if (node.InnerText == "sys_problem_id")
                {
                    HyperLink hl = new HyperLink();
                    hl.Style.Add("TEXT-DECORATION", "none");
                    hl.NavigateUrl = "EProblemInfo.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                    hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    container.Controls.Add(hl);
                }
                else if (node.InnerText == "sys_problem_status")
                {
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "EProblemInfo.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color")); 
                    hl.ID = "hl" + node.Name;
                    hl.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hl);
                    
                    string stat = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_status"].ToString();

                    // A numeric status shows the Status name taken from the problemstatus
                    // subquery. Anything else, such as an empty value, shows "Closed".
                    if (LayUtil.IsNumeric(stat))
                    {
                        hl.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["status"].ToString();
                    }
                    else
                    {
                        hl.Text = "Closed";
                    }

                    // Without row coloring, only the status cell takes the status color.
                    if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) != "true")
                    {
                        string strBkColor = ParentPage.GetStatusColor(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString());
                        if (strBkColor != "")
                        {
                            strBkColor = "background-color: " + strBkColor + " !important;";
                            gri.CssClass = Infragistics.Web.UI.Framework.AppSettings.AppStylingManager.CssRegistry.Add(strBkColor, "tbody tr td.{0}");
                        }
                    }
                }
                else if (node.InnerText == "sys_assignedto")
                {
                    string strAssignedto = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_assignedto"].ToString();
                    // A problem with no analyst shows a take-assignment icon linking to
                    // EProblemTake.aspx with option=assign. Otherwise the analyst name links to
                    // the problem.
                    if (strAssignedto == "")
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "EProblemTake.aspx?option=assign&sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                        hl.ImageUrl = "Application_Images/16x16/take_problem.png";
                        hl.ToolTip = "Take Assignment";
                        hl.ID = "hl" + node.Name;
                        hl.Style.Add("TEXT-DECORATION", "none");
                        container.Controls.Add(hl);
                    }
                    else
                    {
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "EProblemInfo.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                        hl.Text = LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                        hl.Font.Name = node.GetAttribute("font-family");
                        hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                        hl.ID = "hl" + node.Name;
                        hl.Style.Add("TEXT-DECORATION", "none");
                        container.Controls.Add(hl);
                    }
                }
                else if (node.InnerText == "sys_requesttype_id")
                {
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "EProblemInfo.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                    // With apptruncatereqtype "true", the request type is shortened by
                    // GetReqTypeShort to the part after its parent.
                    if (SysDA.GetSettingValue("apptruncatereqtype", ParentPage.Application) == "true")
                    {
                        hl.Text = ParentPage.GetReqTypeShort(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    }
                    else
                    {
                        hl.Text = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString();
                    }
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    hl.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hl);
                }
                else if (node.InnerText == "sys_impact")
                {
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "EProblemInfo.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                    // Impact and urgency ids are shown as their names. Unknown ids show an empty
                    // link text.
                    hl.Text = ParentPage.GetImpactText(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    hl.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hl);
                }
                else if (node.InnerText == "sys_urgency")
                {
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "EProblemInfo.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                    hl.Text = ParentPage.GetUrgencyText(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString());
                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    hl.ID = "hl" + node.Name;
                    hl.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hl);
                }
                else
                {
                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "EProblemInfo.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                    // Other columns are HTML-encoded before they are shown, so stored text cannot
                    // inject markup into the page.
                    hl.Text = HttpUtility.HtmlEncode(LayUtil.RplTm(ParentPage.Application, ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)[node.InnerText].ToString()));

                    if (ParentPage.strbool == "true")
                    {
                        // Only these date columns are shifted, and only when applocaltime is
                        // "true". Empty values are left as they are.
                        if (node.InnerText == "sys_problemdate" || node.InnerText == "sys_problem_closedate" || node.InnerText == "sys_resolve" || node.InnerText == "sys_escalate1" || node.InnerText == "sys_escalate2" || node.InnerText == "sys_escalate3" || node.InnerText == "sys_respond" || node.InnerText == "sys_closedonschedule" || node.InnerText == "sys_problemdatereopened")
                        {
                            if (hl.Text != "")
                            {
                                // The encoded text is decoded, parsed, shifted and encoded again.
                                // A stored time of 10:00 with UtcTimeset 120 is shown as 12:00,
                                // formatted with the session's date format.
                                DateTime todo = Convert.ToDateTime(HttpUtility.HtmlDecode(hl.Text)).AddMinutes(ParentPage.timediff);
                                hl.Text = HttpUtility.HtmlEncode(todo.ToString(ParentPage.dateformat));
                            }
                        }

                    }

                    hl.Font.Name = node.GetAttribute("font-family");
                    hl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    hl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // Without row coloring, the priority cell shows the deadline color that
                    // SetColor worked out for the problem.
                    if (node.InnerText == "sys_priority")
                    {
                        if (SysDA.GetSettingValue("appcolorrow", ParentPage.Application) != "true")
                        {
                            string strBkColor = ParentPage.GetPriorityColor(((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString());
                            if (strBkColor != "")
                            {
                                strBkColor = "background-color: " + strBkColor + " !important;";
                                gri.CssClass = Infragistics.Web.UI.Framework.AppSettings.AppStylingManager.CssRegistry.Add(strBkColor, "tbody tr td.{0}");
                            }
                        }
                    }

                    hl.ID = "hl" + node.Name;
                    hl.Style.Add("TEXT-DECORATION", "none");
                    container.Controls.Add(hl);
                }
            }
            else if (strType == "commentlink")
            {
                // Comment counts come from the base query's CommentCount and ReadCommentCount
                // columns. The DataRowView lookup is not case-sensitive, so "commentcount" finds
                // them. Non-numeric counts are treated as 0.
                string strCmt = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["commentcount"].ToString();
                string strReadCmt = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["readcommentcount"].ToString();
                int nCmt = 0;
                if (LayUtil.IsNumeric(strCmt))
                {
                    nCmt = int.Parse(strCmt);
                }
                int nReadCmt = 0;
                if (LayUtil.IsNumeric(strReadCmt))
                {
                    nReadCmt = int.Parse(strReadCmt);
                }
                string strLinkImg = "";
                string strAlt = "";
                // No comments shows the plain icon. More comments than read comments shows the
                // unread icon, for example "(5 Items, 2 Un-Read)" when 5 exist and 3 were read.
                // Otherwise the read icon is shown. Layout attributes can replace each default
                // image.
                if (nCmt == 0)
                {
                    strLinkImg = LayUtil.GetAttribute(node, "linkimg");
                    if (strLinkImg == "")
                    {
                        strLinkImg = "Application_Images/16x16/Comment_icon_16px.png";
                    }
                    strAlt = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strCmt + " Items)";
                }
                else
                {
                    if (nCmt > 0 && nCmt > nReadCmt)
                    {
                        strLinkImg = LayUtil.GetAttribute(node, "linkhasunreaditemsimg");
                        if (strLinkImg == "")
                        {
                            strLinkImg = "Application_Images/16x16/Commentshasunreaditem16px.png";
                        }
                        strAlt = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strCmt + " Items, " + (nCmt - nReadCmt).ToString() + " Un-Read)";
                    }
                    else
                    {
                        strLinkImg = LayUtil.GetAttribute(node, "linkhasitemsimg");
                        if (strLinkImg == "")
                        {
                            strLinkImg = "Application_Images/16x16/Commentshasreaditem16px.png";
                        }
                        strAlt = LayUtil.RplTm(ParentPage.Application, node.GetAttribute("linkimgalt")) + " (" + strCmt + " Items)";
                    }

                }
                HyperLink hl = new HyperLink();
                hl.NavigateUrl = "EProblemComment.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                hl.ImageUrl = strLinkImg;
                hl.ToolTip = strAlt;
                hl.ID = "hl" + node.Name;
                hl.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(hl);
            }
            else if (strType == "attachlink")
            {
                string sys_problem_id = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                // Runs one attachment-count query per row. The icon changes when the count is
                // above 0, and the tooltip always gives the count.
                int nAttchCnt = ProblemDA.GetProblemAttchCnt(sys_problem_id);
                string strLinkImg = LayUtil.GetAttribute(node, "image");
                if (nAttchCnt > 0)
                {
                    strLinkImg = LayUtil.GetAttribute(node, "linkhasitemsimg");
                    if (strLinkImg == "")
                    {
                        strLinkImg = "Application_Images/16x16/attachhasitems_icon_16px.png";
                    }

                }
                else
                {
                    strLinkImg = LayUtil.GetAttribute(node, "linkimg");
                    if (strLinkImg == "")
                    {
                        strLinkImg = "Application_Images/16x16/attach_icon_16px.png";
                    }
                }
                HyperLink hl = new HyperLink();
                hl.NavigateUrl = "ProblemAttach.aspx?sys_problem_id=" + ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_problem_id"].ToString();
                hl.ImageUrl = strLinkImg;
                hl.ToolTip = "Attachments (" + nAttchCnt + " Items)";
                hl.ID = "hl" + node.Name;
                hl.Style.Add("TEXT-DECORATION", "none");
                container.Controls.Add(hl);
            }
        }
    }

    #endregion GridView Cell
    #endregion Generate Layout

    #region Get Detail
    /// <summary>
    /// Shortens a request type id by dropping its parent id and one more character. If the parent
    /// id is 3 characters long, the first 4 characters of the id are removed. Ids with no parent,
    /// or not found in the table, are returned whole.
    /// </summary>
    private string GetReqTypeShort(string strReqType)
    {
        if (htReqType == null)
        {
            htReqType = new Hashtable();
            // The table maps each request type id to its parent id and is loaded once per request,
            // on first use.
            DataSet dsReqType = LibReqTypeDA.GetReqTypeInfo("");
            if (dsReqType != null && dsReqType.Tables.Count > 0)
            {
                foreach (DataRow drReqType in dsReqType.Tables[0].Rows)
                {
                    htReqType[drReqType["sys_requesttype_id"].ToString()] = drReqType["sys_requesttypeparent_id"].ToString();
                }
            }
        }
        if (htReqType[strReqType] != null && htReqType[strReqType].ToString() != "")
        {
            string strParent = htReqType[strReqType].ToString();
            return strReqType.Substring(strParent.Length+1);
        }
        else
        {
            return strReqType;
        }
    }

    private DataSet GetListDataSet()
    {
        return null;
    }

    /// <summary>
    /// Computes color strings for every fetched row before the grid binds. Rows already in a table
    /// keep their color, so repeated binds in the same request do not recompute. The appcolorrow
    /// setting decides which tables are filled, and it must match the setting GridCell reads.
    /// </summary>
    private void SetColor(DataSet ds)
    {
        if (SysDA.GetSettingValue("appcolorrow", Application) == "true")
        {
            if (htProblemColor == null)
            {
                htProblemColor = new Hashtable();
            }
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string strId = dr["sys_problem_id"].ToString();
                    if (htProblemColor[strId] == null)
                    {
                        string strColor = "";
                        // With row coloring on, a status with StatusForceColor "1" always uses the
                        // status color, whatever the deadlines are.
                        if (dr["statusforcecolor"].ToString() == "1")
                        {
                            strColor = dr["statuscolor"].ToString();
                        }
                        else
                        {
                            // Only open statuses get deadline colors. The latest passed deadline
                            // wins: resolve, then escalation 3, then 2, then 1. A row past
                            // escalate1 and escalate2 but not escalate3 or resolve gets
                            // appescalate2color. Closed rows stay "".
                            if (htOpenStatus[dr["sys_problem_status"].ToString()] != null)
                            {
                                if (dr["sys_resolve"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_resolve"].ToString())) > 0)
                                {
                                    strColor = SysDA.GetSettingValue("appexpiredcolor", Application);
                                }
                                else if (dr["sys_escalate3"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_escalate3"].ToString())) > 0)
                                {
                                    strColor = SysDA.GetSettingValue("appescalate3color", Application);
                                }
                                else if (dr["sys_escalate2"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_escalate2"].ToString())) > 0)
                                {
                                    strColor = SysDA.GetSettingValue("appescalate2color", Application);
                                }
                                else if (dr["sys_escalate1"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_escalate1"].ToString())) > 0)
                                {
                                    strColor = SysDA.GetSettingValue("appescalate1color", Application);
                                }
                            }
                        }
                        // Empty colors are stored as well, so each problem is worked out only
                        // once.
                        htProblemColor[strId] = strColor;
                    }
                }
            }
        }
        else
        {
            if (htPriorityColor == null)
            {
                htPriorityColor = new Hashtable();
            }
            if (htStatusColor == null)
            {
                htStatusColor = new Hashtable();
            }
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string strId = dr["sys_problem_id"].ToString();
                    // Without row coloring, every row gets its status color for the status cell,
                    // whether the status is open or closed.
                    if (htStatusColor[strId] == null)
                    {
                        htStatusColor[strId] = dr["statuscolor"].ToString();

                    }
                    // The priority color is computed only for open statuses and also covers the
                    // respond time, which uses appescalate0color. Closed rows get no entry, so
                    // GetPriorityColor returns "" for them.
                    if (htPriorityColor[strId] == null  && htOpenStatus[dr["sys_problem_status"].ToString()] != null )
                    {
                        string strColor = "";
                            if (dr["sys_resolve"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_resolve"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appexpiredcolor", Application);
                            }
                            else if (dr["sys_escalate3"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_escalate3"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate3color", Application);
                            }
                            else if (dr["sys_escalate2"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_escalate2"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate2color", Application);
                            }
                            else if (dr["sys_escalate1"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_escalate1"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate1color", Application);
                            }
                            else if (dr["sys_respond"].ToString() != "" && DateTime.Compare(DateTime.Now, DateTime.Parse(dr["sys_respond"].ToString())) > 0)
                            {
                                strColor = SysDA.GetSettingValue("appescalate0color", Application);
                            }
                            htPriorityColor[strId] = strColor;
                    }
                }
            }
        }
    }



    /// <summary>
    /// Returns "" for unknown ids. GridCell calls this only when appcolorrow is "true", the same
    /// setting under which SetColor creates htProblemColor.
    /// </summary>
    private string GetProblemColor(string strProblemId)
    {
        if (htProblemColor[strProblemId] != null)
        {
            return htProblemColor[strProblemId].ToString();
        }
        else return "";
    }

    /// <summary>
    /// Returns the priority color stored by SetColor, or "" when the problem has none, for example
    /// when it is closed.
    /// </summary>
    private string GetPriorityColor(string strProblemId)
    {
        if (htPriorityColor[strProblemId] != null)
        {
            return htPriorityColor[strProblemId].ToString();
        }
        else return "";
    }

    /// <summary>
    /// Returns the status color stored by SetColor, or "" when none is stored for the problem.
    /// </summary>
    private string GetStatusColor(string strProblemId)
    {
        if (htStatusColor[strProblemId] != null)
        {
            return htStatusColor[strProblemId].ToString();
        }
        else return "";
    }


    /// <summary>
    /// Maps an impact id to its name using a table loaded once per request. An unknown id gives "".
    /// </summary>
    private string GetImpactText(string strId)
    {
        if (htImpact == null)
        {
            htImpact = new Hashtable();
            DataSet ds = LibImpactDA.GetItemInfo("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htImpact[dr["sys_impact_id"].ToString()] = dr["sys_impact"].ToString();
                }
            }
        }
        if (htImpact[strId] != null) return htImpact[strId].ToString();
        else return "";
    }

    /// <summary>
    /// Maps an urgency id to its name in the same way as GetImpactText.
    /// </summary>
    private string GetUrgencyText(string strId)
    {
        if (htUrgency == null)
        {
            htUrgency = new Hashtable();
            DataSet ds = LibUrgencyDA.GetItemInfo("");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htUrgency[dr["sys_urgency_id"].ToString()] = dr["sys_urgency"].ToString();
                }
            }
        }
        if (htUrgency[strId] != null) return htUrgency[strId].ToString();
        else return "";
    }


    #endregion Get Detail

    #region Pager


    /// <summary>
    /// Pager template for a WebDataGrid. It draws first, previous, next and last links, a page
    /// drop-down, a row range and a page-size drop-down. Each change updates its own index or size,
    /// redraws itself and tells the page through dgResult_PageIndexChanged or
    /// dgResult_PageSizeChanged, which store the value in Session.
    /// </summary>
    private class MyPagerTemplateProblem : ITemplate
    {
        private WebDataGrid dg;
        private Control rootCtrl;

        private int nPageIndex;
        private int nCurPageIndex;
        private int nPageSize;

        /// <summary>
        /// Keeps the grid, the 0-based page index and the page size. The page argument is not
        /// stored.
        /// </summary>
        public MyPagerTemplateProblem(WebDataGrid dgGrid, Page page, int pageindex, int pagesize)
        {
            dg = dgGrid;
            nPageIndex = pageindex;
            nPageSize = pagesize;
        }

        /// <summary>
        /// Remembers the container so later redraws from its own event handlers can clear it and
        /// rebuild.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            rootCtrl = container;

            LoadCtrl();
        }

        /// <summary>
        /// The drop-down lists pages from 1, so the selected value minus 1 becomes the 0-based
        /// index.
        /// </summary>
        private void ddlPage_SelectedIndexChanged(Object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            string strPage = ddl.SelectedValue;
            if (LayUtil.IsNumeric(strPage))
            {
                nPageIndex = int.Parse(strPage) - 1;
                LoadCtrl();

                ((EUserProblem)dg.Page).dgResult_PageIndexChanged(dg);
            }
        }

        /// <summary>
        /// A new size is applied to the grid in LoadCtrl, which also clamps the current index to
        /// the new page count.
        /// </summary>
        private void ddlPageSize_SelectedIndexChanged(Object sender, EventArgs e)
        {
            DropDownList ddl = (DropDownList)sender;
            string strPageSize = ddl.SelectedValue;
            if (LayUtil.IsNumeric(strPageSize))
            {
                nPageSize = int.Parse(strPageSize);
                LoadCtrl();

                ((EUserProblem)dg.Page).dgResult_PageSizeChanged(dg);
            }
        }

        /// <summary>
        /// Applies the size and index to the grid's paging behavior and then rebuilds the pager
        /// controls. An index beyond the last page moves to the last page. It returns with an empty
        /// container when there are no rows.
        /// </summary>
        public void LoadCtrl()
        {
            rootCtrl.Controls.Clear();

            int nPS = nPageSize;
            EUserProblem ep = (EUserProblem)(dg.Page);
            dg.Behaviors.Paging.PageSize = nPS;
            if (dg.Behaviors.Paging.PageCount > nPageIndex)
            {
                dg.Behaviors.Paging.PageIndex = nPageIndex;
            }
            else if (dg.Behaviors.Paging.PageCount > 0)
            {
                dg.Behaviors.Paging.PageIndex = dg.Behaviors.Paging.PageCount - 1;
            }
            nPageIndex = dg.Behaviors.Paging.PageIndex;

            int nHasIndex = nPageIndex;

            // Row range of the current page. With size 20 and index 2 it shows rows 41 to 60, but
            // with 45 rows the end is capped to 45, and no rows gives a start of 0.
            int nStRow = nPS * (nHasIndex) + 1;
            int nEnRow = nPS * (nHasIndex + 1);

            // The row count is read from the grid's data source, taken here as a DataSet with the
            // rows in its first table.
            int nRstCnt = ((DataSet)dg.DataSource).Tables[0].Rows.Count;
            if (nRstCnt == 0) nStRow = 0;

            if (nEnRow > nRstCnt)
            {
                nEnRow = nRstCnt;
            }

            // Number of pages, rounded up: 45 rows at 20 per page gives 3.
            int nCnt = (int)(Math.Ceiling((double)nRstCnt / (double)nPS));
            if (nCnt == 0)
            {
                return;
            }

            nCurPageIndex = nPageIndex;

            //First | Back
            HtmlGenericControl div = new HtmlGenericControl("div");
            div.Style["width"] = "100%";
            div.Style["text-align"] = "center";
            // On the first page, first and previous are plain labels instead of links.
            if (nPageIndex != 0)
            {
                LinkButton lbtnFirst = new LinkButton();
                lbtnFirst.Text = ep.Server.HtmlEncode("<<");
                lbtnFirst.Click += new EventHandler(lbtnFirst_Click);
                lbtnFirst.ToolTip = "First Page";
                div.Controls.Add(lbtnFirst);
                Literal lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);

                LinkButton lbtnBack = new LinkButton();
                lbtnBack.Text = ep.Server.HtmlEncode("<");
                lbtnBack.Click += new EventHandler(lbtnPrev_Click);
                lbtnBack.ToolTip = "Previous Page";
                div.Controls.Add(lbtnBack);
                lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);
            }
            else
            {
                Label lbFirst = new Label();
                lbFirst.Text = ep.Server.HtmlEncode("<<");
                div.Controls.Add(lbFirst);

                Literal lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);

                Label lbBack = new Label();
                lbBack.Text = ep.Server.HtmlEncode("<");
                div.Controls.Add(lbBack);

                lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);
            }

            //Page
            Label lb1 = new Label();
            lb1.Text = "Page ";
            div.Controls.Add(lb1);

            DropDownList ddlPage = new DropDownList();
            for (int i = 1; i <= nCnt; i++)
            {
                ddlPage.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // The list's index matches the 0-based page index, because item i+1 sits at position
            // i.
            ddlPage.SelectedIndex = nPageIndex; 
            ddlPage.AutoPostBack = true;
            ddlPage.ID = "idPageIndex";
            ddlPage.SelectedIndexChanged += new EventHandler(ddlPage_SelectedIndexChanged);
            div.Controls.Add(ddlPage);

            Label lb2 = new Label();
            lb2.Text = " of " + nCnt + " (";
            div.Controls.Add(lb2);

            Label lb = new Label();
            lb.Text = nStRow.ToString() + " to " + nEnRow + " of " + nRstCnt + " Problems)";
            lb.ID = "lbPager";
            div.Controls.Add(lb);

            // On the last page, next and last are plain labels instead of links.
            if (nPageIndex != nCnt - 1)
            {
                Literal lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);

                LinkButton lnkNext = new LinkButton();
                lnkNext.Text = ep.Server.HtmlEncode(">");
                lnkNext.Click += new EventHandler(lbtnNext_Click);
                lnkNext.ToolTip = "Next Page";
                div.Controls.Add(lnkNext);
                lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);

                LinkButton lnkLast = new LinkButton();
                lnkLast.Text = ep.Server.HtmlEncode(">>");
                lnkLast.Click += new EventHandler(lbtnLast_Click);
                lnkLast.ToolTip = "Last Page";
                div.Controls.Add(lnkLast);
            }
            else
            {
                Literal lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);

                Label lbNext1 = new Label();
                lbNext1.Text = ep.Server.HtmlEncode(">");
                div.Controls.Add(lbNext1);
                lit0 = new Literal();
                lit0.Text = "&nbsp;";
                div.Controls.Add(lit0);

                Label lbNext = new Label();
                lbNext.Text = ep.Server.HtmlEncode(">>");
                div.Controls.Add(lbNext);
            }

            Literal lit2 = new Literal();
            lit2.Text = "&nbsp;&nbsp;&nbsp;";
            div.Controls.Add(lit2);
            Label lb5 = new Label();
            lb5.Text = "Show ";
            div.Controls.Add(lb5);
            DropDownList ddlPageSize = new DropDownList();
            // Sizes offered are the multiples of LayUtil.nPageSizeStep up to LayUtil.nPageMaxSize.
            // The page's own size is added first when it is not one of them. With a step of 10 and
            // a maximum of 50, a configured 25 appears before 10 to 50.
            int nStdVal = ep.nPageSize;
            if (nStdVal % LayUtil.nPageSizeStep != 0 || nStdVal > LayUtil.nPageMaxSize)
            {
                ddlPageSize.Items.Add(new ListItem(nStdVal.ToString(), nStdVal.ToString()));
            }
            for (int n = LayUtil.nPageSizeStep; n <= LayUtil.nPageMaxSize; n += LayUtil.nPageSizeStep)
            {
                ddlPageSize.Items.Add(new ListItem(n.ToString(), n.ToString()));
            }

            // The current size has to be one of the items added above for this selection to work.
            ddlPageSize.SelectedValue = nPageSize.ToString();
            ddlPageSize.AutoPostBack = true;
            ddlPageSize.ID = "idPageSize";
            ddlPageSize.SelectedIndexChanged += new EventHandler(ddlPageSize_SelectedIndexChanged);
            div.Controls.Add(ddlPageSize);
            Label lb4 = new Label();
            lb4.Text = " Rows Per Page";
            div.Controls.Add(lb4);

            rootCtrl.Controls.Add(div);
        }

        /// <summary>
        /// The first-page link resets the index to 0, redraws the pager and reports the new index
        /// to the page.
        /// </summary>
        private void lbtnFirst_Click(object sender, EventArgs e)
        {
            nPageIndex = 0;

            LoadCtrl();

            ((EUserProblem)dg.Page).dgResult_PageIndexChanged(dg);
        }

        /// <summary>
        /// Shown only when the index is above 0, so stepping back stays at 0 or higher.
        /// </summary>
        private void lbtnPrev_Click(object sender, EventArgs e)
        {
            nPageIndex -= 1;

            LoadCtrl();

            ((EUserProblem)dg.Page).dgResult_PageIndexChanged(dg);
        }

        /// <summary>
        /// Jumps to the grid's last page and reports it to the page.
        /// </summary>
        private void lbtnLast_Click(object sender, EventArgs e)
        {
            nPageIndex = dg.Behaviors.Paging.PageCount - 1;

            LoadCtrl();

            ((EUserProblem)dg.Page).dgResult_PageIndexChanged(dg);
        }

        /// <summary>
        /// Shown only before the last page, so stepping forward stays within the page count.
        /// </summary>
        private void lbtnNext_Click(object sender, EventArgs e)
        {
            nPageIndex += 1;

            LoadCtrl();
            ((EUserProblem)dg.Page).dgResult_PageIndexChanged(dg);
        }


    }

    #endregion Pager
}
