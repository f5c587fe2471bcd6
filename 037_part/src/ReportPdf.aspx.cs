/*
 * Builds a report page from a stored XML layout and report definition: the report id and display
 * options come from the query string and are kept in ViewState, the layout's header section
 * becomes absolutely positioned labels, links and images, and the report then renders as a grid of
 * query rows, a pie or column chart of grouped counts, or a trend chart of counts per time period.
 * Queries are built as text from the selected fields, LEFT JOINs found for each field's table
 * path, and filter rows turned into a WHERE clause, with date conditions passed as command
 * parameters. MyInit fills xmlForm, dgNode, dgHeader and gReport, which the later steps read, so
 * it has to run before LoadCtrl and RunReport. Grid rows link to the detail page of their record
 * and leave a return URL in session.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Drawing;
using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Shared.Styles;
using System.Data.SqlClient;
using Telerik.Charting;

using System.Text;

/// <summary>
/// The page declares IRequiresSessionState, so Session is available here and in GridCell, which
/// writes a return list URL into it while rows bind; CheckColsChange also reads Session["User"]
/// when it saves layout edits.
/// </summary>
public class ReportPdf : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    //Filter Operators
    private const string IS = "is";
    /// <summary>
    /// GenerateFilterStatements matches operator text exactly, case included, against these
    /// strings; any other text reaches its default case, which writes it between the field and a
    /// quoted value, so these must equal what filter rows store. BETWEEN also decides, in
    /// GetTrendData and GenerateDateFilterString, whether the range end comes from the second
    /// value.
    /// </summary>
    private const string IS_NOT = "is not";
    private const string IS_EMPTY = "is empty";
    private const string IS_NOT_EMPTY = "is not empty";
    private const string STARTS_WITH = "starts with";
    private const string ENDS_WITH = "ends with";
    private const string CONTAINS = "contains";
    private const string DOES_NOT_CONTAIN = "does not contain";
    private const string ON = "on / within";
    private const string NOT_ON = "not on / within";
    private const string BEFORE = "before";
    private const string AFTER = "after";
    private const string BETWEEN = "between";
    private const string EQUALS = "=";
    private const string NOT_EQUALS = "<>";
    private const string LESS_THAN = "<";
    private const string LESS_THAN_OR_EQUAL = "<=";
    private const string GREATER_THAN = ">";
    private const string GREATER_THAN_OR_EQUAL = ">=";
    //Date
    private const string TODAY = "Today";
    /// <summary>
    /// Relative date keywords recognised by GetFirstDateValue and GetSecondDateValue; a value equal
    /// to none of their cases is returned unchanged and must itself parse as a date wherever it is
    /// later handed to DateTime.Parse.
    /// </summary>
    private const string YESTERDAY = "Yesterday";
    private const string TOMORROW = "Tomorrow";
    private const string THIS_WEEK = "This Week";
    private const string LAST_WEEK = "Last Week";
    private const string NEXT_WEEK = "Next Week";
    private const string THIS_MONTH = "This Month";
    private const string LAST_MONTH = "Last Month";
    private const string NEXT_MONTH = "Next Month";
    private const string THIS_YEAR = "This Year";
    private const string LAST_YEAR = "Last Year";
    private const string NEXT_YEAR = "Next Year";
    private const string LAST_30_DAYS = "Last 30 days";
    private const string NEXT_30_DAYS = "Next 30 days";
    private const string LAST_60_DAYS = "Last 60 days";
    private const string NEXT_60_DAYS = "Next 60 days";
    private const string LAST_90_DAYS = "Last 90 days";
    private const string NEXT_90_DAYS = "Next 90 days";
    private const string LAST_1_HOUR = "Last 1 hour";
    private const string NEXT_1_HOUR = "Next 1 hour";
    private const string LAST_15_MINS = "Last 15 minutes";
    private const string NEXT_15_MINS = "Next 15 minutes";
    private const string LAST_30_MINS = "Last 30 minutes";
    private const string NEXT_30_MINS = "Next 30 minutes";
    private const string LAST_1_MIN = "Last 1 minute";
    private const string NEXT_1_MIN = "Next 1 minute";

    /// <summary>
    /// Chart controls: MyInit styles all three, then RunReportChart shows chartPie for "Pie Chart"
    /// or chartCol for any other chart type, and RunReportTrendChart shows chartTrend.
    /// </summary>
    protected ScriptManager ScriptManager1;
    protected Infragistics.WebUI.UltraWebChart.UltraChart chartTrend;
    protected Infragistics.WebUI.UltraWebChart.UltraChart chartPie;
    protected Infragistics.WebUI.UltraWebChart.UltraChart chartCol;
    protected PlaceHolder phCtrls;
    /// <summary>
    /// Hidden boxes that carry pending layout edits for CheckColsChange; a non-empty value asks for
    /// a change and is cleared there once applied.
    /// </summary>
    protected TextBox textColNameH;
    protected TextBox textColWidthH;
    protected TextBox textMoveColH;
    protected TextBox textTargetIndexH;
    protected TextBox textHeightH;
    protected TextBox textWidthH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    /// <summary>
    /// Item template for the link column that AddColumn creates when a detail field's text is
    /// "&lt;master table&gt;.LNK"; it keeps the page so it can read gReport and write the session
    /// list URL while rows bind.
    /// </summary>
    private class GridCell : ITemplate
    {
        private ReportPdf ParentPage;

        private XmlElement node;
        private string strField;
        
        public GridCell(ReportPdf pPage, XmlElement child)
        {
            ParentPage = pPage;
            node = child;
            // The bound column name is the part after the first dot of the text before the first
            // '|': text "problem.title|problem fields" gives "title". Text with no dot before the
            // '|' makes the index [1] throw here.
            strField = node.InnerText.Split('|')[0].Split('.')[1];
        }

        /// <summary>
        /// Called by the grid for each item the template is instantiated in; a hyperlink is added
        /// only when the layout node's name begins with "field" in any letter case, so for other
        /// names the cell stays empty. The icon depends on the master table, and a master table
        /// outside the four handled ones gets a link with no image.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            string strName = node.Name;

            if (strName.Length >= 5 && strName.Substring(0, 5).ToLower() == "field")
            {
                HyperLink hl = new HyperLink();
                if (ParentPage.gReport.MasterTableName == "request")
                     hl.ImageUrl = "Application_Images/16x16/view_request.png";
                else if (ParentPage.gReport.MasterTableName == "problem")
                     hl.ImageUrl = "Application_Images/16x16/view_problem.png";
                else if (ParentPage.gReport.MasterTableName == "change")
                     hl.ImageUrl = "Application_Images/16x16/view_change.png";
                else if (ParentPage.gReport.MasterTableName == "action")
                     hl.ImageUrl = "Application_Images/16x16/view_task.png";
                // The ID comes from the node name, so it is the same in every row and unique
                // within each row's naming container.
                hl.ID = "hl" + node.Name;
                // The target URL depends on the row's id, which exists only when the row binds, so
                // it is filled in the DataBinding handler rather than here.
                hl.DataBinding += new EventHandler(ctrl_DataBinding);
                container.Controls.Add(hl);
            }
        }

        /// <summary>
        /// Points the link at the detail page of the master table, using the id column that
        /// RunReportGrid places first in its SELECT; for a master table outside the four handled
        /// ones the link keeps no URL. Each handled case also stores a return URL in session.
        /// </summary>
        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink target = (HyperLink)sender;
            // The template control's naming container is the grid row, whose DataItem is a
            // DataRowView from the data set bound in RunReportGrid.
            GridDataItem container = (GridDataItem)target.NamingContainer;
            if (ParentPage.gReport.MasterTableName == "request")
            {
                // This runs for every row and writes the same value each time, so the session
                // holds one URL per master table however many rows there are.
                ParentPage.Session["ReqList"] = "ReportRun.aspx?report="+ParentPage.ViewState["report"]; 
                target.NavigateUrl = "ReqInfo.aspx?sys_request_id=" + ((DataRowView)container.DataItem)["sys_request_id"].ToString();
            }
            else if (ParentPage.gReport.MasterTableName == "problem")
            {
                ParentPage.Session["ProblemList"] = "ReportRun.aspx?report=" + ParentPage.ViewState["report"]; 
                target.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)container.DataItem)["sys_problem_id"].ToString();
            }
            else if (ParentPage.gReport.MasterTableName == "change")
            {
                ParentPage.Session["ChangeList"] = "ReportRun.aspx?report=" + ParentPage.ViewState["report"]; 
                target.NavigateUrl = "ChangeInfo.aspx?sys_change_id=" + ((DataRowView)container.DataItem)["sys_change_id"].ToString();
            }
            else if (ParentPage.gReport.MasterTableName == "action")
            {
                ParentPage.Session["TaskList"] = "ReportRun.aspx?report=" + ParentPage.ViewState["report"]; 
                target.NavigateUrl = "TaskInfo.aspx?sys_action_id=" + ((DataRowView)container.DataItem)["sys_action_id"].ToString();
            }
        }

        /// <summary>
        /// Fills a Literal's text with the row's value for strField.
        /// </summary>
        private void lt_DataBinding(object sender, EventArgs e)
        {
            Literal target = (Literal)sender;
            GridDataItem container = (GridDataItem)target.NamingContainer;
            target.Text = ((DataRowView)container.DataItem)[strField].ToString();
        }

        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label target = (Label)sender;
            GridDataItem container = (GridDataItem)target.NamingContainer;
            target.Text = ((DataRowView)container.DataItem)[strField].ToString();
        }
    }

    /// <summary>
    /// Granularities switched on in AddRationalisedPeriodNames; the report itself carries its
    /// period as text, which GetTrendData compares with "Month", "Week", "Quarter", "Year", "DW"
    /// and "Hour".
    /// </summary>
    private enum TimePeriod
    {
        Year,
        Quarter,
        Month,
        Week,
        Day,
        Hour
    }

    /// <summary>
    /// Set from the dropdown in Filter_ValueChanged and embedded in the session back URL there.
    /// </summary>
    string strFilter = "";

    private int nPageSize = LayUtil.ResSetDefPageSize;

    /// <summary>
    /// Typed accessors over the context's profile and application instance, cast to the site's
    /// generated types.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    private void Page_Init()
    {
    }


    /// <summary>
    /// On the first request the query-string values are copied into ViewState so later postbacks
    /// keep them; a report id that is not numeric ends the response. MyInit runs on postbacks too,
    /// because the layout controls, grid and charts are created in code and must be rebuilt on each
    /// request.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {                                        
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            ViewState["grid"] = LayUtil.GetQueryString(Request, "grid");
            ViewState["cookie"] = LayUtil.GetQueryString(Request, "cookie");
            ViewState["setting"] = LayUtil.GetQueryString(Request, "setting");

            string sId = ViewState["sys_report_id"].ToString();
            if (!LayUtil.IsNumeric(sId))
            {
                // Response.End stops the response; the return keeps MyInit from running if
                // execution continues past it.
                Response.End();
                return;
            }
        }

        MyInit();
    }

    /// <summary>
    /// Set by MyInit and read by the later steps: xmlForm is the whole layout, dgNode the detail
    /// element holding column definitions and chart settings, dgHeader the element holding header
    /// labels, links and images.
    /// </summary>
    public XmlDocument xmlForm;
    public XmlElement dgNode;
    public XmlElement dgHeader;

    /// <summary>
    /// Parsed report definition; its Type, MasterTableName, SelectedFields, FilterFields,
    /// GroupByField and trend settings decide which query is built and how it is shown.
    /// </summary>
    public Report gReport;

    /// <summary>
    /// Loads the layout and report definition, picks the layout sections, styles the charts and
    /// then builds the page. If several children start with "detail" or "header", the last one wins
    /// because later matches overwrite earlier ones. The layout must contain both, since LoadCtrl
    /// reads dgHeader and GenDG reads dgNode without checks.
    /// </summary>
    private void MyInit()
    {
        string sReportId = ViewState["sys_report_id"].ToString();

        xmlForm = ReportingDA.LoadReportXml(sReportId);
        gReport = new Report(xmlForm);
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "detail")
                dgNode = child;
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "header")
                dgHeader = child;
        }

        // Charts get the layout's pagecolor only when it has no background image; with a backimg
        // set, or with no pagecolor, they stay white.
        string strPageColor = "#FFFFFF";
        if (LayUtil.GetAttribute(xmlForm.DocumentElement, "backimg") == "" && LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor") != "")
        {
            strPageColor = LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor");
        }

        // <MY_VALUE> is a custom token resolved by the label renderer that RunReportChart puts in
        // LabelHash under "MY_VALUE".
        chartPie.Tooltips.Format = TooltipStyle.Custom;
        chartPie.Tooltips.FormatString = "<MY_VALUE>";
        chartPie.BackColor = LayUtil.GetColorFrmStr(strPageColor);

        chartCol.Tooltips.Format = TooltipStyle.Custom;
        chartCol.BackColor = LayUtil.GetColorFrmStr(strPageColor);
        chartCol.Tooltips.FormatString = "<MY_VALUE>";

        // Default trend tooltip; RunReportTrendChart replaces it depending on grouping and chart
        // type.
        chartTrend.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";
        chartTrend.BackColor = LayUtil.GetColorFrmStr(strPageColor);
        chartTrend.Legend.BackgroundColor = LayUtil.GetColorFrmStr(strPageColor);
        chartTrend.Legend.BorderThickness = 0;

        // LoadCtrl adds the header controls and then runs the report, so it must follow the layout
        // and chart setup above.
        LoadCtrl();
    }

    /// <summary>
    /// Applies pending layout edits from the hidden boxes to xmlForm and saves the layout for the
    /// session user when any was present. A column width is applied only together with a column
    /// name, and the target index is read only when a column is to be moved.
    /// </summary>
    private void CheckColsChange()
    {
        string strWidth = textWidthH.Text;
        string strHeight = textHeightH.Text;
        string strColName = textColNameH.Text;
        string strColWidth = textColWidthH.Text;
        string strMoveCol = textMoveColH.Text;
        string strTargetInx = textTargetIndexH.Text; 

        bool bChange = false;
        // A column width alone does not count as a change, since it is applied through the column
        // name.
        if(strWidth != "" || strHeight != "" || strColName != "" || strMoveCol != "")
        {
            bChange = true;
        }
        if (strWidth != "")
        {
            // The overall width is written to the first "resultset" element of the layout.
            LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width", strWidth);
            textWidthH.Text = "";
        }
        if (strHeight != "")
        {
            textHeightH.Text = "";
        }
        if (strColName != "" || strMoveCol != "")
        {
            XmlNode targetNode;
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                // Only the first child whose name starts with "result" is edited, because of the
                // break at the end of this block.
                if (node.Name.Substring(0, 6).ToLower() == "result")
                {
                    //Width
                    if (strColName != "")
                    {
                        foreach (XmlElement childNode in node.ChildNodes)
                        {
                            if (childNode.InnerText == strColName)
                            {
                                childNode.SetAttribute("width", strColWidth);
                            }
                        }
                        textColNameH.Text = "";
                    }
                    //Move Col
                    if (strMoveCol != "")
                    {
                        // Index "0" moves the column to the front. Any other index n places it
                        // after the column now at position n-1: with columns A, B, C, D, moving A
                        // with "3" anchors on C and gives B, C, A, D; moving D with "1" anchors on
                        // A and gives A, D, B, C.
                        if (strTargetInx == "0")
                        {
                            foreach (XmlElement childNode in node.ChildNodes)
                            {
                                if (childNode.InnerText == strMoveCol)
                                {
                                    // The node list is changed inside the foreach, so the loop
                                    // must stop right after the move.
                                    node.RemoveChild(childNode);
                                    node.InsertBefore(childNode, node.ChildNodes[0]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // int.Parse and the indexer need a numeric index within the column
                            // count whenever a move is requested.
                            targetNode = node.ChildNodes[int.Parse(strTargetInx) - 1];
                            foreach (XmlElement childNode in node.ChildNodes)
                            {
                                if (childNode.InnerText == strMoveCol)
                                {
                                    // Moving a column after itself would remove the anchor before
                                    // inserting, so that case is left unchanged.
                                    if (targetNode == childNode) break;
                                    node.RemoveChild(childNode);
                                    node.InsertAfter(childNode, targetNode);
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
        if (bChange)
        {
            // Session["User"] must be set here; the edited layout is stored under "problem" for
            // that user.
            FormDesignerDA.SaveUserRessetForm("problem", Session["User"].ToString(), xmlForm.InnerXml);
        }
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {

    }

    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {

    }

    /// <summary>
    /// Builds the result grid with view state off, so it is recreated on each request; columns and
    /// total width come from dgNode, the same element both callers pass as child. Grouping by the
    /// layout's groupbyfield applies only to "Grid" reports; other types show the grid plainly with
    /// a footer.
    /// </summary>
    private RadGrid GenDG(XmlElement child)
    {
        RadGrid dgResult = new RadGrid();

        dgResult.EnableViewState = false;
        dgResult.AutoGenerateColumns = false;
        dgResult.GroupingSettings.ShowUnGroupButton = false;
        dgResult.AllowSorting = false;
        dgResult.GridLines = GridLines.None;
        dgResult.Skin = "Default";

        dgResult.AllowFilteringByColumn = false;
        dgResult.GroupingEnabled = true;
        dgResult.ShowGroupPanel = false;
        dgResult.ShowFooter = true;
        dgResult.GroupingSettings.CaseSensitive = false;
        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Server;
        dgResult.ClientSettings.AllowDragToGroup = false;
        dgResult.ClientSettings.AllowColumnsReorder = false;
        dgResult.ClientSettings.AllowExpandCollapse = false;
        dgResult.ClientSettings.AllowGroupExpandCollapse = false;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = false;

        string strGroupByField = xmlForm.DocumentElement.GetAttribute("groupbyfield");
        if (gReport.Type == "Grid" && strGroupByField != "")
        {
            GridGroupByExpression expGroup = new GridGroupByExpression();
            GridGroupByField expField = new GridGroupByField();
            expField = new GridGroupByField();
            // The stored group field looks like "table.field|path"; "problem.category|problem
            // fields" becomes "category", the name of the data column. Text with no dot keeps its
            // full form.
            string sField = strGroupByField;
            if (sField.Split('|').Length > 0)
            {
                if (sField.Split('|')[0].Split('.').Length > 1)
                {
                    sField = sField.Split('|')[0].Split('.')[1];
                }
            }
            expField.FieldName = sField;
            string sHeading = sField;
            // The group header uses the heading of the detail column whose text equals the full
            // groupbyfield; if several match the last wins, and with none the field name is shown.
            foreach (XmlElement gridChild in child.ChildNodes)
            {
                if (gridChild.InnerText == strGroupByField)
                {
                    sHeading = LayUtil.RplTm(Application, gridChild.GetAttribute("heading"));
                }
            }
            expField.HeaderText = sHeading ;
            expField.FormatString = "<strong>{0}</strong>";

            // The select field sets how the group header reads, in bold, while the separate field
            // added to GroupByFields sets the key rows are grouped on; both name the same column.
            expGroup.SelectFields.Add(expField);

            expField = new GridGroupByField();


            expField.FieldName = sField;
            expGroup.GroupByFields.Add(expField);

            dgResult.MasterTableView.GroupByExpressions.Add(expGroup);

            // Group footers show each group's totals from the column aggregates that AddColumn
            // sets.
            dgResult.MasterTableView.ShowGroupFooter = true;
        }
        else if (gReport.Type != "Grid")
        {
            dgResult.AllowFilteringByColumn = false;
            dgResult.GroupingEnabled = false;
            dgResult.ShowGroupPanel = false;
            dgResult.ShowFooter = true;
        }

        dgResult.ItemCreated += new GridItemEventHandler(dgResult_ItemCreated);
        // Font and color come from application settings, which must exist since ToString is called
        // on them.
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        dgResult.ItemStyle.VerticalAlign = VerticalAlign.Top;
        dgResult.AlternatingItemStyle.VerticalAlign = VerticalAlign.Top;

        // Each column adds its numeric width, raised to LayUtil.nRadGridFilterMinWidth if smaller,
        // and a column without a numeric width adds that minimum. If the minimum were 80, widths
        // "50", "200" and "" would give 80 + 200 + 80 = 360px.
        int nWidth = 0;
        foreach (XmlElement gridChild in dgNode.ChildNodes)
        {
            AddColumn(gridChild, dgResult);
            if (LayUtil.IsNumeric(gridChild.GetAttribute("width")))
            {
                int nCellWidth = int.Parse(gridChild.GetAttribute("width"));
                if (nCellWidth < LayUtil.nRadGridFilterMinWidth)
                {
                    nCellWidth = LayUtil.nRadGridFilterMinWidth;
                }
                nWidth += nCellWidth;
            }
            else
            {
                nWidth += LayUtil.nRadGridFilterMinWidth;
            }

        }
        dgResult.Width = new Unit(nWidth.ToString() + "px");
        if (ViewState["grid"].ToString() != "true") dgResult.AllowFilteringByColumn = false;
        // Position comes from the element's top and left attributes as pixel offsets with absolute
        // placement.
        dgResult.Style["Top"] = child.GetAttribute("top") + "px";
        dgResult.Style["Left"] = child.GetAttribute("left") + "px";
        dgResult.Style["Position"] = "absolute";
        // A fixed ID permits one such grid in the placeholder at a time; Filter_ValueChanged
        // clears the placeholder before rebuilding.
        dgResult.ID = "dgResult";

        return dgResult;
    }

    /// <summary>
    /// Aligns each filter cell like its column heading. Columns with showfilter="no" and the link
    /// column are skipped; cells are found by UniqueName, which AddColumn set to the layout node
    /// name.
    /// </summary>
    private void dgResult_ItemCreated(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridFilteringItem)
        {
            GridFilteringItem item = e.Item as GridFilteringItem;
            string strAlign;
            foreach (XmlElement child in dgNode.ChildNodes)
            {
                if(child.GetAttribute("showfilter") != "no" && child.InnerText != gReport.MasterTableName + ".LNK")
                {
                    strAlign = child.GetAttribute("headingalign");
                    switch (strAlign)
                    {
                        case "center":
                            item[child.Name].Style.Add("text-align", "center");
                            break;
                        case "right":
                            item[child.Name].Style.Add("text-align", "right");
                            break;
                        default:
                            item[child.Name].Style.Add("text-align", "left");
                            break;
                    }
                }
            }
        }
    }
        
    private void dgResult_GroupsChanging(object source, GridGroupsChangingEventArgs e)
    {
    }

    /// <summary>
    /// Resets these view-state entries to empty strings before a new filter is applied.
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
    /// Runs on postback after Page_Load has already called MyInit, which built the controls once;
    /// the placeholder is cleared before LoadCtrl builds them again so IDs such as "dgResult" are
    /// not added twice.
    /// </summary>
    protected void Filter_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        Infragistics.Web.UI.ListControls.WebDropDown ddl = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
        strFilter = ddl.SelectedValue;
        ClearVwState();
	    // The back URL carries the chosen filter value: a selection "open" gives
	    // "UserProblem.aspx?back=true&filter=open".
	    Session["ProblemList"]="UserProblem.aspx?back=true&filter="+strFilter;
        Session["ButtonBack"]=Session["ProblemList"];
        phCtrls.Controls.Clear();
        LoadCtrl();
    }

    /// <summary>
    /// Adds the header layout's labels, hyperlinks and images at their top/left pixel offsets, then
    /// runs the report into the same placeholder. Children are matched by name prefix in any letter
    /// case, so "label3" and "Hyperlink1" both match; other names are ignored.
    /// </summary>
    private void LoadCtrl()
    {       
        Control ctlContainer = phCtrls;
        
        foreach (XmlElement child in dgHeader.ChildNodes)
        {
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                // RplTm is applied to visible text and tooltips before display.
                lb.Text = LayUtil.RplTm(Application, child.InnerText);
                lb.ID = "lb" + child.Name;

                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";

                lb.Font.Name = child.GetAttribute("font-family");
                // The font-size attribute is a bare number with "px" appended, so "12" becomes
                // 12px.
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                {
                    lb.Font.Bold = true;
                }

                ctlContainer.Controls.Add(lb);

                // A control whose tabindex attribute is "1" receives initial focus.
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
            }
            else if(child.Name.Length >= 9 && child.Name.Substring(0,9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                hl.NavigateUrl = child.GetAttribute("url");
                // With an image set, the link shows the image with the alt text as tooltip;
                // otherwise it shows styled text.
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

                ctlContainer.Controls.Add(hl);
                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
               
            }
            else if(child.Name.Length >= 5 && child.Name.Substring(0,5).ToLower() == "image")
            {
                HtmlImage img = new HtmlImage();
                img.Src = child.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = child.GetAttribute("top") + "px";
                img.Style["Left"] = child.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                // Width and height are set only when numeric; otherwise the image keeps its own
                // size.
                if(LayUtil.IsNumeric(child.GetAttribute("width")))
                img.Width = int.Parse(child.GetAttribute("width"));
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                img.Height = int.Parse(child.GetAttribute("height"));
                ctlContainer.Controls.Add(img);
                if (child.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }
            }
        }
        // The report is built after the header controls, so its grid or table comes later in the
        // placeholder's control list.
        RunReport(gReport);
    }

    /// <summary>
    /// Adds one grid column for a detail node: the "&lt;master&gt;.LNK" node becomes a template
    /// column of links, any other node a bound column whose data field is the text after the dot.
    /// Both kinds set alignment, width and heading the same way.
    /// </summary>
    private void AddColumn(XmlElement node, RadGrid dgResult)
    {
        string strCol = node.Name;
        string strSummary = node.GetAttribute("summary");
        
        // With master table "problem", the text "problem.LNK" marks the link column.
        if (node.InnerText == gReport.MasterTableName + ".LNK")
        {

            GridTemplateColumn colTmpl = new GridTemplateColumn();
            colTmpl.UniqueName = strCol;
            colTmpl.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            colTmpl.AllowFiltering = false;

            string strAlign = LayUtil.GetAttribute(node, "align");
            string strAlignHeading = LayUtil.GetAttribute(node, "headingalign");
            if (strAlign == "center")
                colTmpl.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strAlign == "right")
                colTmpl.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                colTmpl.ItemStyle.HorizontalAlign = HorizontalAlign.Left;

            if (strAlignHeading == "center")
                colTmpl.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strAlignHeading == "right")
                colTmpl.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                colTmpl.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;
            colTmpl.Groupable = false;
            string strCellWidth = LayUtil.GetAttribute(node, "width");
            // With a numeric width and filtering shown, the header is at least the filter minimum
            // wide and the filter box is 35px narrower: width "150" with a smaller minimum gives a
            // 150px header and a 115px filter box. Without filtering the raw width is used.
            if (LayUtil.IsNumeric(strCellWidth))
            {
                if (LayUtil.GetAttribute(node, "showfilter") != "no")
                {
                    int nCellWidth = int.Parse(strCellWidth);
                    if (nCellWidth < LayUtil.nRadGridFilterMinWidth)
                    {
                        nCellWidth = LayUtil.nRadGridFilterMinWidth;
                    }
                    colTmpl.HeaderStyle.Width = new Unit(nCellWidth + "px");
                    colTmpl.FilterControlWidth = new Unit((nCellWidth - 35).ToString() + "px");
                }
                else
                {
                    colTmpl.HeaderStyle.Width = new Unit(strCellWidth + "px");
                }

                colTmpl.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                // An empty heading falls back to the field name after the dot.
                if (colTmpl.HeaderText == "") colTmpl.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }
            else
            {
                // Without a numeric width the column gets the filter minimum width.
                colTmpl.HeaderStyle.Width = new Unit(LayUtil.nRadGridFilterMinWidth + "px");
                if (LayUtil.GetAttribute(node, "showfilter") != "no")
                {
                    colTmpl.FilterControlWidth = new Unit((LayUtil.nRadGridFilterMinWidth - 35).ToString() + "px");
                }

                colTmpl.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                if (colTmpl.HeaderText == "") colTmpl.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }

            
            // A new template instance per column carries its own node.
            colTmpl.ItemTemplate = new GridCell(this, node);
            dgResult.Columns.Add(colTmpl);
        }
        else
        {
            
            GridBoundColumn col = new GridBoundColumn();
            col.UniqueName = strCol;
            col.DataField = node.InnerText.Split('|')[0].Split('.')[1];
            col.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            // Per-column filtering stays off unless the query string asked for grid mode.
            if (ViewState["grid"].ToString() != "true") col.AllowFiltering = false;
            // The summary attribute picks the footer aggregate and a matching group expression:
            // for "sum" on field "cost" with heading "Cost" the expression is "cost [Cost] ,
            // Sum(cost) GroupTotal [Total] Group By cost". Any other value means no aggregate.
            switch (strSummary)
            {
                case "sum":
                    col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , Sum(" + col.DataField + ") GroupTotal [Total] Group By " + col.DataField ;
                    col.Aggregate = GridAggregateFunction.Sum;
                    break;
                case "avg":
                    col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , avg(" + col.DataField + ") GroupAvg [Average] Group By " + col.DataField;
                    // Averages show two decimals, so 3.456 appears as "Average: 3.46".
                    col.FooterAggregateFormatString = "Average: {0:F2}";
                    col.Aggregate = GridAggregateFunction.Avg;
                    break;
                case "count":
                    col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , count(" + col.DataField + ") GroupCnt [Count] Group By " + col.DataField;
                    col.Aggregate = GridAggregateFunction.Count;
                    break;
                case "max":
                    col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , max(" + col.DataField + ") GroupMax [Max] Group By " + col.DataField;
                    col.Aggregate = GridAggregateFunction.Max;
                    break;
                case "min":
                    col.GroupByExpression = col.DataField + " [" + col.HeaderText + "] , min(" + col.DataField + ") GroupMin [Min] Group By " + col.DataField;
                    col.Aggregate = GridAggregateFunction.Min;
                    break;
                default:
                    col.Aggregate = GridAggregateFunction.None;
                    break;
            }

            string strAlign = LayUtil.GetAttribute(node, "align");
            string strAlignHeading = LayUtil.GetAttribute(node, "headingalign");
            //Align & Width
            if (strAlign == "center")
                col.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strAlign == "right")
                col.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                col.ItemStyle.HorizontalAlign = HorizontalAlign.Left;

            if (strAlignHeading == "center")
                col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strAlignHeading == "right")
                col.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                col.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;

            // showfilter="no" turns filtering off for this column even in grid mode.
            if (LayUtil.GetAttribute(node, "showfilter") == "no")
            {
                col.AllowFiltering = false;
            }

            col.ItemStyle.Font.Name = LayUtil.GetAttribute(node, "font-family");
            // Unlike the header controls, the column font size is taken as given, without "px"
            // appended.
            col.ItemStyle.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));
            if (LayUtil.GetAttribute(node, "color") != "")
            {
                col.ItemStyle.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
            }

            string strCellWidth = LayUtil.GetAttribute(node, "width");
            if (LayUtil.IsNumeric(strCellWidth))
            {
                if (LayUtil.GetAttribute(node, "showfilter") != "no")
                {
                    int nCellWidth = int.Parse(strCellWidth);
                    if (nCellWidth < LayUtil.nRadGridFilterMinWidth)
                    {
                        nCellWidth = LayUtil.nRadGridFilterMinWidth;
                    }
                    col.HeaderStyle.Width = new Unit(nCellWidth + "px");
                    col.FilterControlWidth = new Unit((nCellWidth - 35).ToString() + "px");
                }
                else
                {
                    col.HeaderStyle.Width = new Unit(strCellWidth + "px");
                }

                col.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                if (col.HeaderText == "") col.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }
            else
            {
                col.HeaderStyle.Width = new Unit(LayUtil.nRadGridFilterMinWidth + "px");
                if (LayUtil.GetAttribute(node, "showfilter") != "no")
                {
                    col.FilterControlWidth = new Unit((LayUtil.nRadGridFilterMinWidth - 35).ToString() + "px");
                }

                col.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                if (col.HeaderText == "") col.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }

            dgResult.Columns.Add(col);
        }
    }

    /// <summary>
    /// Returns a request type id without its parent prefix; the id-to-parent table is loaded on
    /// first use and kept for the page. With parent "Hardware" and id "Hardware/Printer", the
    /// parent's length plus one separator character is cut off, leaving "Printer"; ids with no
    /// parent or an empty parent come back unchanged.
    /// </summary>
    private string GetReqTypeShort(string strReqType)
    {
        if (htReqType == null)
        {
            htReqType = new Hashtable();
            DataSet dsReqType = LibReqTypeDA.GetReqTypeInfo("");
            if (dsReqType != null && dsReqType.Tables.Count > 0)
            {
                foreach (DataRow row in dsReqType.Tables[0].Rows)
                {
                    htReqType[row["sys_requesttype_id"].ToString()] = row["sys_requesttypeparent_id"].ToString();
                }
            }
        }
        
        if (htReqType[strReqType] != null && htReqType[strReqType].ToString() != "")
        {
            string strRoot = htReqType[strReqType].ToString();
            return strReqType.Substring(strRoot.Length + 1);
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
    /// Lookup tables keyed by id, filled on first use and kept for the life of the page object.
    /// </summary>
    private Hashtable htImpact;
    private Hashtable htUrgency;

    Hashtable htReqType;
    Hashtable htProblemColor;
    Hashtable htPriorityColor;
    Hashtable htStatusColor;

    Hashtable htOpenStatus;

    private int nParamCnt;
    /// <summary>
    /// Join clauses gathered for the current query; each Run method makes a new list, and
    /// GetTableJoins appends to it.
    /// </summary>
    private List<string> _listTableJoins;
    /// <summary>
    /// User-entered filter values loaded once by GetUserDefineVal.
    /// </summary>
    private Hashtable htUserDefineVal;
    private Hashtable htAvaFields;
    private Hashtable htSummary;

    /// <summary>
    /// Works out display colors per problem id from a result set and caches them. With the
    /// "appcolorrow" setting on, one row color is chosen: a forced status color first, else for
    /// open statuses the color of the first passed deadline in the order resolve, escalation 3, 2,
    /// 1. Otherwise status and priority colors are kept separately. The first row seen for an id
    /// decides its color.
    /// </summary>
    private void SetColor(DataSet ds)
    {
        string strProblemId;
        string strColor;

        if (SysDA.GetSettingValue("appcolorrow", Application) == "true")
        {
            if (htProblemColor == null)
            {
                htProblemColor = new Hashtable();
            }



            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    strProblemId = row["sys_problem_id"].ToString();
                    if (htProblemColor[strProblemId] == null)
                    {
                        strColor = "";
                        if (row["statusforcecolor"].ToString() == "1")
                        {
                            strColor = row["statuscolor"].ToString();
                        }
                        else if (htOpenStatus[row["sys_problem_status"].ToString()] != null)
                        {
                            // Compare > 0 means the current time is past that deadline; empty
                            // deadlines are skipped.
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
                        }

                        // An empty string is stored when no rule applies, so the id is not looked
                        // at again.
                        htProblemColor[strProblemId] = strColor;
                    }
                }


            }
        }
        else
        {
            // In this mode the response deadline adds a fifth level, checked last, with its own
            // color setting.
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
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    strProblemId = row["sys_problem_id"].ToString();
                    if (htStatusColor[strProblemId] == null)
                    {
                        htStatusColor[strProblemId] = row["statuscolor"].ToString();
                    }

                    if (htPriorityColor[strProblemId] == null)
                    {
                        // Priority colors are stored only for open statuses; others get no entry
                        // and read back as "".
                        if (htOpenStatus[row["sys_problem_status"].ToString()] != null)
                        {
                            strColor = "";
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

                            htPriorityColor[strProblemId] = strColor;
                        }


                    }
                }


            }
        }
    }

    /// <summary>
    /// Returns the cached color for an id, or "" when none was stored; SetColor must have created
    /// the table first.
    /// </summary>
    private string GetProblemColor(string strProblemId)
    {
        if (htProblemColor[strProblemId] != null)
        {
            return htProblemColor[strProblemId].ToString();
        }
        else
        {
            return "";
        }
    }

    private string GetPriorityColor(string strProblemId)
    {
        if (htPriorityColor[strProblemId] != null)
        {
            return htPriorityColor[strProblemId].ToString();
        }
        else
        {
            return "";
        }
    }

    private string GetStatusColor(string strProblemId)
    {
        if (htStatusColor[strProblemId] != null)
        {
            return htStatusColor[strProblemId].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Maps an impact id to its name, loading the whole list on first use; unknown ids give "".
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
        else
        {
            return "";
        }
    }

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
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Chooses the renderer by report type: an empty type renders nothing, "Grid" runs the grid
    /// query, "Trend Chart" the trend chart, and any other type the grouped count chart.
    /// </summary>
    private void RunReport(Report aReport)
    {
        if (aReport.Type == "")
            return;
        if (aReport.Type == "Grid")
        {
            RunReportGrid(aReport);
        }
        else if (aReport.Type == "Trend Chart")
        {
            RunReportTrendChart(aReport);
        }
        else
        {
            RunReportChart(aReport);
        }
    }

    /// <summary>
    /// Builds the grid, applies any saved grid settings, then runs a SELECT of the id column and
    /// the selected fields over the master table with joins and filters, and binds the result.
    /// </summary>
    private void RunReportGrid(Report aReport)
    {
        RadGrid dg = GenDG(dgNode);
        string strGrid = ViewState["grid"].ToString();

        // Saved settings come either from the "EXPGrid" cookie or, when the cookie flag is not
        // "true", from an application entry named by the "setting" value.
        if (strGrid == "true")
        {
            string strSetting = ViewState["setting"].ToString();
            string strCookie = ViewState["cookie"].ToString();
            if (strCookie == "true")
            {
                if(Request.Cookies["EXPGrid"] != null)
                {
                    GridSettingsPersister gridPersister = new GridSettingsPersister(dg);
                    HttpCookie xmlFormSetting = Request.Cookies["EXPGrid"];
                    string strSetted = xmlFormSetting.Value;
                    gridPersister.LoadSettings(strSetted);
                }
            }
            else if(strSetting != "")
            {
                if (Application[strSetting] != null)
                {
                    GridSettingsPersister gridPersister = new GridSettingsPersister(dg);
                    string strSetted = Application[strSetting].ToString();
                    // The application entry is removed as it is read, so the handed-over settings
                    // apply to one request.
                    this.Application.Remove(strSetting);
                    gridPersister.LoadSettings(strSetted);
                }
            } 
        }
        // The grid goes into the placeholder before binding, even when the report has no fields.
        phCtrls.Controls.Add(dg);
        _listTableJoins = new List<string>();
        // The id column leads the list so GridCell can build each row's detail link.
        string strSQL = "SELECT ";

        if (aReport.MasterTableName == "request")
        {
            strSQL += "request.sys_request_id,";
        }
        else if (aReport.MasterTableName == "problem")
        {
            strSQL += "problem.sys_problem_id,";
        }
        else if (aReport.MasterTableName == "change")
        {
            strSQL += "change.sys_change_id,";
        }
        else if (aReport.MasterTableName == "action")
        {
            strSQL += "action.sys_action_id,";
        }
        // With no selected fields the grid stays in the page unbound.
        if (aReport.SelectedFields.Count == 0) return;

        List<string> lstParts = new List<string>();

        // Filter fields only add joins here; their conditions come from GenerateFilterStatements.
        // The second '&' part holds "table.field|path", and everything after its first '|' is the
        // table path: "site.name|problem fields|site fields" yields ["problem fields", "site
        // fields"].
        foreach (string sFilterField in aReport.FilterFields)
        {
            string sPart = sFilterField.Split('&')[1];
            List<string> lstFields = new List<string>();
            string sField = sPart.Substring(sPart.IndexOf("|") + 1);
            foreach (string sName in sField.Split('|'))
            {
                lstFields.Add(sName);
            }
            GetTableJoins(lstFields);
        }

        foreach (string sSelectField in aReport.SelectedFields)
        {
            // The select list takes the text before the first '|', such as "site.name".
            lstParts.Add(sSelectField.Split('|')[0]);

            List<string> lstFields = new List<string>();
            string sField = sSelectField.Substring(sSelectField.IndexOf("|") + 1);
            foreach (string sName in sField.Split('|'))
            {
                lstFields.Add(sName);
            }
            GetTableJoins(lstFields);
        }
        
        // E.g. "SELECT problem.sys_problem_id,problem.title, site.name FROM [problem]".
        strSQL += string.Join(", ", lstParts.ToArray());
        strSQL +=
            " FROM [" + aReport.MasterTableName + "]";
        
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        // Filters are generated before the join list is written into the SQL because
        // GenerateFilterStatements adds the joins its filter paths need. A clause that came out as
        // "WHERE (())" is dropped.
        string strFilterStatements =
            GenerateFilterStatements(aReport.FilterFields, cmd).Replace("WHERE (())", "");
        
        strSQL += string.Join("", _listTableJoins.ToArray());
        strSQL += strFilterStatements;

        cmd.CommandText = strSQL;
        // A null or table-less result hides the grid.
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds != null && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
        else
        {
            dg.Visible = false;
        }
    }

    /// <summary>
    /// Runs a grouped count over the report's group field, binds it to the pie or column chart, and
    /// can show the same counts in a grid. With group field "status" on "problem", the query starts
    /// "SELECT ISNULL(status, 'None') AS status, COUNT(*) AS Total FROM [problem]".
    /// </summary>
    private void RunReportChart(Report aReport)
    {
        //Param Reset
        _listTableJoins = new List<string>();

        Infragistics.WebUI.UltraWebChart.UltraChart aChart = null;
        if (aReport.Type == "Pie Chart")
        {
            aChart = chartPie;

        }
        else
        {
            aChart = chartCol;
        }
        aChart.Visible = true;

        // Chart size and position come from dgNode attributes; a non-numeric size leaves the
        // control's own size.
        string strWidth = dgNode.GetAttribute("chartwidth");
        if (LayUtil.IsNumeric(strWidth))
        {
            aChart.Width = new Unit(strWidth + "px");
        }

        string strHeight = dgNode.GetAttribute("chartheight");
        if (LayUtil.IsNumeric(strHeight))
        {
            aChart.Height = new Unit(strHeight + "px");
        }
        aChart.Style["Top"] = dgNode.GetAttribute("charttop") + "px";
        aChart.Style["Left"] = dgNode.GetAttribute("chartleft") + "px";
        aChart.Style["Position"] = "absolute";

        string strValHeading = "Total";

        XmlNode node = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];
        foreach (XmlElement child in node.ChildNodes)
        {
            if (child.Name == "field1")
            {
                string strHead = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            }
            else if (child.Name == "field2")
            {
                string strHead = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
                strValHeading = strHead;
            }
        }
        // Null group values are counted together under "None".
        string strSQL = "SELECT ISNULL(" + aReport.GroupByField + ", 'None') AS " + aReport.GroupByField +
            ", COUNT(*) AS Total FROM " + AddBracketsToTableName(aReport.MasterTableName);
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        // Filters come first again so their joins are in _listTableJoins before it is written into
        // the SQL.
        string strFilterStatements =
            GenerateFilterStatements(aReport.FilterFields, cmd).Replace("WHERE (())", "");

        strSQL += string.Join("", _listTableJoins.ToArray());
        strSQL += strFilterStatements;

        // Sorting by Total descending puts the largest group first.
        strSQL += " GROUP BY " + aReport.GroupByField + " ORDER BY Total DESC";
        cmd.CommandText = strSQL;
        // The first table is used directly, so the query must return a data set.
        DataTable dsResults = LayUtilDA.GetDSCMD(cmd).Tables[0];


        Hashtable ht = new Hashtable();
        // The renderer gets the result table to resolve the <MY_VALUE> token set up in MyInit.
        ht.Add("MY_VALUE", new MyLabelRendererReportPDF(dsResults));
        aChart.LabelHash = ht;

        aChart.DataSource = dsResults;
        aChart.DataBind();

        // The summary grid is wrapped in a table with a 50px empty row below it, placed at
        // dgNode's top/left. Its bound columns take their data field names from dgNode, so only
        // names present in the result, the group column and Total, show values.
        if (gReport.ShowSummaryGrid)
        {
            RadGrid dg = GenDG(dgNode);
            HtmlTable tbl = new HtmlTable();
            HtmlTableRow row = new HtmlTableRow();
            HtmlTableCell cell = new HtmlTableCell();
            row.Cells.Add(cell);
            cell.Controls.Add(dg);
            tbl.Controls.Add(row);

            row = new HtmlTableRow();
            cell = new HtmlTableCell();
            row.Height = "50px";
            cell.Height = "50px";
            row.Cells.Add(cell);
            tbl.Controls.Add(row);

            phCtrls.Controls.Add(tbl);

            tbl.Style["Top"] = dgNode.GetAttribute("top") + "px";
            tbl.Style["Left"] = dgNode.GetAttribute("left") + "px";
            tbl.Style["Position"] = "absolute";

            dg.DataSource = dsResults;
            dg.DataBind();
        }
    }

    /// <summary>
    /// Names the chart's first series with the field1 heading, or the group field when there is no
    /// field1.
    /// </summary>
    private void radChartResults_DataBound(object sender, EventArgs e)
    {
        string strColHeading = gReport.GroupByField;

        XmlNode node = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];
        foreach (XmlElement child in node.ChildNodes)
        {
            if (child.Name == "field1")
            {
                strColHeading = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            }
            else if (child.Name == "field2")
            {
                LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            }
        }

        RadChart c = (RadChart)sender;
        c.Series[0].Name = strColHeading;
    }

    /// <summary>
    /// Same series naming as the DataBound handler, done as binding starts.
    /// </summary>
    private void radChartResults_DataBinding(object sender, EventArgs e)
    {
        string strColHeading = gReport.GroupByField;

        XmlNode node = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];
        foreach (XmlElement child in node.ChildNodes)
        {
            if (child.Name == "field1")
            {
                strColHeading = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            }
            else if (child.Name == "field2")
            {
                LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            }
        }

        RadChart c = (RadChart)sender;
        c.Series[0].Name = strColHeading;        
    }

    private string AddBracketsToTableName(string aTableName)
    {
        return "[" + aTableName + "]";
    }

    /// <summary>
    /// Shows and sizes the trend chart, picks its type and tooltips from the report, and binds the
    /// table built by GetTrendData. Bar reports become column charts; ungrouped reports hide the
    /// legend.
    /// </summary>
    private void RunReportTrendChart(Report aReport)
    {
        //Param Reset
        _listTableJoins = new List<string>();

        ((Control)chartTrend).Visible = true;

        string strWidth = dgNode.GetAttribute("chartwidth");
        if (LayUtil.IsNumeric(strWidth))
        {
            chartTrend.Width = new Unit(strWidth + "px");
        }

        string strHeight = dgNode.GetAttribute("chartheight");
        if (LayUtil.IsNumeric(strHeight))
        {
            chartTrend.Height = new Unit(strHeight + "px");
        }
        chartTrend.Style["Top"] = dgNode.GetAttribute("charttop") + "px";
        chartTrend.Style["Left"] = dgNode.GetAttribute("chartleft") + "px";
        chartTrend.Style["Position"] = "absolute";

        //Data Query
        DataTable dtResults = GetTrendData(aReport);

        if (aReport.ChartType == "Bar")
        {
            chartTrend.ChartType = Infragistics.UltraChart.Shared.Styles.ChartType.ColumnChart;
            if (aReport.GroupByField == "")
            {
                // An ungrouped bar chart has one series, so a linear color range gives its columns
                // varying colors.
                chartTrend.ColorModel.ModelStyle = ColorModels.LinearRange;
            }
        }

        if (aReport.GroupByField == "")
        {
            chartTrend.Legend.Visible = false;
            chartTrend.Tooltips.FormatString = "<DATA_VALUE>";
        }
        else
        {
            chartTrend.Legend.Visible = true;
            if (aReport.ChartType == "Bar")
            {
                chartTrend.Tooltips.FormatString = "<SERIES_LABEL>: <ITEM_LABEL> (<DATA_VALUE>)";
            }
            else
            {
                chartTrend.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";
            }
        }

        // A missing or empty table leaves the chart shown but unbound; this covers a date range
        // that failed to parse.
        if (dtResults == null || dtResults.Rows.Count == 0)
            return;

        chartTrend.DataSource = dtResults;
        chartTrend.DataBind();
    }

    /// <summary>
    /// Builds the trend table: fetches counts per period, fills every period in the date range, or
    /// the fixed day and hour sets, with zero where no count came back, then pivots into the shape
    /// the chart binds. Without a group field the result is one "Trend" row with a column per
    /// period; with one, bar charts get a row per period and other charts a row per group value.
    /// </summary>
    private DataTable GetTrendData(Report aReport)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;
        string strFilterStatements =
            GenerateFilterStatements(aReport.FilterFields, cmd).Replace("WHERE (())", "");
        // Captured after the filter string is built so the filter joins are included; the caller
        // reset _listTableJoins.
        string strTableJoins = string.Join("", _listTableJoins.ToArray());

        DataTable dtResults = null;
        DataTable dtPeriodResults = null;
        DateTime dtMin = DateTime.MaxValue;
        DateTime dtMax = DateTime.MaxValue;
        //Lookup Table
        Hashtable htPeriodsLookup;
        Hashtable htPeriods = null;//Separate Grouped and Nongrouped

        //Try to Set Min/Max Date
        try
        {
            // The range starts at the first value's start date; its end comes from the second
            // value for "between" and otherwise from the first value's end. For "Last 30 days"
            // that runs from the date 30 days back to tomorrow's date.
            string strMin = GetFirstDateValue(aReport.DateRangeValue1); 
            string strMax = aReport.DateRangeType == BETWEEN ? GetSecondDateValue(aReport.DateRangeValue2) : GetSecondDateValue(aReport.DateRangeValue1);

            // A date without a time gets midnight so the range starts at the beginning of that
            // day.
            if (strMin.IndexOf(":") == -1) strMin = strMin + " 12:00:00 AM";
            if (strMax.IndexOf(":") == -1) strMax = strMax + " 23:59:59 PM";
            dtMin = DateTime.Parse(strMin);
            dtMax = DateTime.Parse(strMax);
        }
        catch
        {
            // An unparsable date ends here with null, which RunReportTrendChart treats as no data.
            return dtResults;
        }

        // A filter that trims to a lone ")" carries no condition and is emptied.
        if (strFilterStatements.Trim() == ")") strFilterStatements = strFilterStatements.Replace(")", "");

        // Month, week and quarter counts are fetched with their year; the keys built below, such
        // as "yy/3", are matched against the TimePeriod text the query returns, so both must use
        // the same form.
        if (aReport.TimePeriod == "Month" ||
            aReport.TimePeriod == "Week" ||
            aReport.TimePeriod == "Quarter")
        {
            //Set Data
            if (aReport.GroupByField == "")
            {
                // cmd is passed on so the date parameters added while building the filter go with
                // the query.
                dtResults = ReportingDA.GetNoneGroupedTrendDataWithYear(aReport.MasterTableName, aReport.TrendField, aReport.TimePeriod, strTableJoins, strFilterStatements, cmd);
            }
            else
            {
                dtResults = ReportingDA.GetGroupedTrendDataWithYear(aReport.MasterTableName, aReport.GroupByField, aReport.TrendField, aReport.TimePeriod, strTableJoins, strFilterStatements, cmd);

                // Distinct group values; every period later gets one row per value.
                htPeriods = new Hashtable();
                foreach (DataRow row in dtResults.Rows)
                {
                    htPeriods[row["Value"].ToString()] = "true";
                }
            }

            // Counts keyed by period, or by period and group value joined with "|||", such as
            // "yy/3|||Open".
            htPeriodsLookup = new Hashtable();
            if (aReport.GroupByField == "")
            {
                foreach (DataRow row in dtResults.Rows)
                {
                    htPeriodsLookup[row["TimePeriod"].ToString()] = row["Count"].ToString();
                }
            }
            else
            {
                foreach (DataRow row in dtResults.Rows)
                {
                    htPeriodsLookup[row["TimePeriod"].ToString() + "|||" + row["Value"].ToString()] = row["Count"].ToString();
                }
            }

            // Clone copies the columns only, so the filled table starts empty.
            dtPeriodResults = dtResults.Clone();
            // Steps from the range start to its end one period at a time, so periods with no
            // records still appear with a count of 0.
            for (DateTime dt = dtMin; dt <= dtMax; )
            {
                string strKey = "";
                string strVal = "";
                // For month 3 of year yy the label is "Mar yy" and the key "yy/3", using the last
                // two digits of the year.
                if (aReport.TimePeriod == "Month")
                {
                    switch (dt.Month.ToString())
                    {
                        case "1": strVal = "Jan"; break;
                        case "2": strVal = "Feb"; break;
                        case "3": strVal = "Mar"; break;
                        case "4": strVal = "Apr"; break;
                        case "5": strVal = "May"; break;
                        case "6": strVal = "Jun"; break;
                        case "7": strVal = "Jul"; break;
                        case "8": strVal = "Aug"; break;
                        case "9": strVal = "Sep"; break;
                        case "10": strVal = "Oct"; break;
                        case "11": strVal = "Nov"; break;
                        case "12": strVal = "Dec"; break;
                    }

                    strVal = strVal + " " + dt.Year.ToString().Substring(2);
                    strKey = dt.Year.ToString().Substring(2) + "/" + dt.Month.ToString();
                }
                else if (aReport.TimePeriod == "Week")
                {
                    // Week number is (DayOfYear - 1) / 7 + 1: days 1 to 7 are week 1, day 8 starts
                    // week 2 and day 365 falls in week 53; week 2 gives label "2-yy" and key
                    // "yy/2".
                    strVal = ((dt.DayOfYear - 1) / 7 + 1).ToString() + "-" + dt.Year.ToString().Substring(2);
                    strKey = dt.Year.ToString().Substring(2) + "/" + ((dt.DayOfYear - 1) / 7 + 1).ToString();
                }
                else if (aReport.TimePeriod == "Quarter")
                {
                    // Quarter is (Month - 1) / 3 + 1, so month 5 gives Q2 with key "yy/2".
                    switch (((dt.Month - 1) / 3 + 1).ToString())
                    {
                        case "1": strVal = "Q1"; break;
                        case "2": strVal = "Q2"; break;
                        case "3": strVal = "Q3"; break;
                        case "4": strVal = "Q4"; break;
                    }
                    strVal = strVal + " " + dt.Year.ToString().Substring(2);
                    strKey = dt.Year.ToString().Substring(2) + "/" + ((dt.Month - 1) / 3 + 1).ToString();
                }

                if (aReport.GroupByField == "")
                {
	                DataRow drNew = dtPeriodResults.NewRow();
	                drNew["TimePeriod"] = strVal;
	                if (htPeriodsLookup[strKey] == null)
	                {
	                    drNew["Count"] = 0;
	                }
	                else
	                {
	                    drNew["Count"] = htPeriodsLookup[strKey];
	                }
	                dtPeriodResults.Rows.Add(drNew);
	            }
	            else
	            {
	                // Hashtable key order is unspecified, so the order of group values within a
	                // period is not fixed.
	                foreach (string strGrpBy in htPeriods.Keys)
	                {
	                    DataRow drNew = dtPeriodResults.NewRow();
	                    drNew["TimePeriod"] = strVal;
	                    drNew["Value"] = strGrpBy;
	                    string strSearchVal = strKey + "|||" + strGrpBy;
	                    if (htPeriodsLookup[strSearchVal] == null)
	                    {
	                        drNew["Count"] = 0;
	                    }
	                    else
	                    {
	                        drNew["Count"] = htPeriodsLookup[strSearchVal];
	                    }
	                    dtPeriodResults.Rows.Add(drNew);
	                }
	            }

                //Next
                if (aReport.TimePeriod == "Month")
                {
                    // AddMonths keeps the day of month where it can and clamps to the month's last
                    // day otherwise, so a start on day 31 continues from the clamped day after a
                    // shorter month.
                    dt = dt.AddMonths(1);
                }
	            else if (aReport.TimePeriod == "Week")
                {
                    dt = dt.AddDays(7);
                }
                else if (aReport.TimePeriod == "Quarter")
                {
                    dt = dt.AddMonths(3);
                }
                else
                {
                    dt = dtMax;
                }
            }
        }
        else //By Days Hours
        {
            // Year, day-of-week ("DW") and hour counts are fetched without the year.
            if (aReport.GroupByField == "")
            {
                dtResults = ReportingDA.GetNoneGroupedTrendData(aReport.MasterTableName, aReport.TrendField, aReport.TimePeriod, strTableJoins, strFilterStatements, cmd);
            }
            else
            {
                dtResults = ReportingDA.GetGroupedTrendData(aReport.MasterTableName, aReport.GroupByField, aReport.TrendField, aReport.TimePeriod, strTableJoins, strFilterStatements, cmd);

                htPeriods = new Hashtable();
                foreach (DataRow row in dtResults.Rows)
                {
                    htPeriods[row["Value"].ToString()] = "true";
                }
            }
            htPeriodsLookup = new Hashtable();
            if (aReport.GroupByField == "")
            {
                foreach (DataRow row in dtResults.Rows)
                {
                    htPeriodsLookup[row["TimePeriod"].ToString()] = row["Count"].ToString();
                }
            }
            else
            {
                foreach (DataRow row in dtResults.Rows)
                {
                    htPeriodsLookup[row["TimePeriod"].ToString() + "|||" + row["Value"].ToString()] = row["Count"].ToString();
                }
            }

            dtPeriodResults = dtResults.Clone();
            // Year results are used as returned, without filling gaps.
            if(aReport.TimePeriod == "Year")
            {
                dtPeriodResults = dtResults.Copy();
            }
            else if (aReport.TimePeriod == "DW")
            {
                string strVal = "";
                // Days 1 to 7 are shown as Sun to Sat when ungrouped; grouped rows keep the number
                // as the period.
                for (int i = 1; i < 8; i++)
                {
                    string strKey = i.ToString();
                    if (aReport.GroupByField == "")
                    {
                        DataRow drNew = dtPeriodResults.NewRow();
                        switch (strKey)
                        {
                            case "1": strVal = "Sun"; break;
                            case "2": strVal = "Mon"; break;
                            case "3": strVal = "Tue"; break;
                            case "4": strVal = "Wed"; break;
                            case "5": strVal = "Thu"; break;
                            case "6": strVal = "Fri"; break;
                            case "7": strVal = "Sat"; break;
                        }
                        drNew["TimePeriod"] = strVal;
                        if (htPeriodsLookup[strKey] == null)
                        {
                            drNew["Count"] = 0;
                        }
                        else
                        {
                            drNew["Count"] = htPeriodsLookup[strKey];
                        }
                        dtPeriodResults.Rows.Add(drNew);
                    }
                    else
                    {
                        foreach (string strGrpBy in htPeriods.Keys)
                        {
                            DataRow drNew = dtPeriodResults.NewRow();
                            drNew["TimePeriod"] = strKey;
                            drNew["Value"] = strGrpBy;
                            string strSearchVal = strKey + "|||" + strGrpBy;
                            if (htPeriodsLookup[strSearchVal] == null)
                            {
                                drNew["Count"] = 0;
                            }
                            else
                            {
                                drNew["Count"] = htPeriodsLookup[strSearchVal];
                            }
                            dtPeriodResults.Rows.Add(drNew);
                        }
                    }
                }
            }
            else if (aReport.TimePeriod == "Hour")
            {
                // All 24 hours, 0 to 23, get a row so the axis is complete.
                for (int i = 0; i < 24; i++)
                {
                    string strKey = i.ToString(); 
                    if (aReport.GroupByField == "")
                    {
                        DataRow drNew = dtPeriodResults.NewRow();
                        drNew["TimePeriod"] = strKey;
                        if (htPeriodsLookup[strKey] == null)
                        {
                            drNew["Count"] = 0;
                        }
                        else
                        {
                            drNew["Count"] = htPeriodsLookup[strKey];
                        }
                        dtPeriodResults.Rows.Add(drNew);
                    }
                    else
                    {
                        foreach (string strGrpBy in htPeriods.Keys)
                        {
                            DataRow drNew = dtPeriodResults.NewRow();
                            drNew["TimePeriod"] = strKey;
                            drNew["Value"] = strGrpBy;
                            string strSearchVal = strKey + "|||" + strGrpBy;
                            if (htPeriodsLookup[strSearchVal] == null)
                            {
                                drNew["Count"] = 0;
                            }
                            else
                            {
                                drNew["Count"] = htPeriodsLookup[strSearchVal];
                            }
                            dtPeriodResults.Rows.Add(drNew);
                        }
                    }
                }
            }


        }
                
        // Ungrouped: one row named "Trend" and one integer column per period, in order. Periods
        // "Jan yy" with 5 and "Feb yy" with none give columns IndexName, "Jan yy", "Feb yy" and
        // the row Trend, 5, 0. The count is read from column 1, which relies on the filled table
        // having TimePeriod first and Count second.
        if (aReport.GroupByField == "")
        {
            DataTable dtTrend = new DataTable();
            //Add Index Column
            DataColumn dtc = new DataColumn();
            dtc.DataType = typeof(System.String);
            dtc.ColumnName = "IndexName";
            dtc.AutoIncrement = false;
            dtc.Caption = "IndexName";
            dtc.ReadOnly = false;
            dtc.Unique = false;
            dtTrend.Columns.Add(dtc);

            //Add Columns
            for (int j = 0; j < dtPeriodResults.Rows.Count; j++)
            {
                dtc = new DataColumn();
                dtc.DataType = typeof(System.Int32);
                dtc.ColumnName = dtPeriodResults.Rows[j]["TimePeriod"].ToString();
                dtc.AutoIncrement = false;
                dtc.Caption = dtPeriodResults.Rows[j]["TimePeriod"].ToString();
                dtc.ReadOnly = false;
                dtc.Unique = false;
                // Period labels become column names, so each must be distinct.
                dtTrend.Columns.Add(dtc);
            }

            DataRow dr = dtTrend.NewRow();
            dr[0] = "Trend";
            for (int i = 0; i < dtPeriodResults.Rows.Count; i++)
            {
                dr[i + 1] = dtPeriodResults.Rows[i][1];
            }
            dtTrend.Rows.Add(dr);
            return dtTrend;
        }

        // Grouped bar: a row per period with a column per group value.
        if (aReport.ChartType == "Bar")
        {
            DataTable dtGrpTrend = new DataTable();

            //Add Index Column
            DataColumn dtc = new DataColumn();
            dtc.DataType = typeof(System.String);
            dtc.ColumnName = "IndexName";
            dtc.AutoIncrement = false;
            dtc.Caption = "IndexName";
            dtc.ReadOnly = false;
            dtc.Unique = false;
            dtGrpTrend.Columns.Add(dtc);

            foreach (string key in htPeriods.Keys)
            {
                dtc = new DataColumn();
                dtc.DataType = typeof(System.Int32);
                dtc.ColumnName = key;
                dtc.AutoIncrement = false;
                dtc.Caption = key;
                dtc.ReadOnly = false;
                dtc.Unique = false;
                dtGrpTrend.Columns.Add(dtc);
            }

            List<string> listDistinctPeriods = new List<string>();
            Hashtable htPeriodsGrpLookup = new Hashtable();

            for (int j = 0; j < dtPeriodResults.Rows.Count; j++)
            {
                htPeriodsGrpLookup[dtPeriodResults.Rows[j]["TimePeriod"].ToString()] = "true";
                string str = dtPeriodResults.Rows[j]["TimePeriod"].ToString();
                // Periods keep the order in which they first appear.
                if (!listDistinctPeriods.Contains(str))
                { listDistinctPeriods.Add(dtPeriodResults.Rows[j]["TimePeriod"].ToString()); }
            }

            for (int j = 0; j < listDistinctPeriods.Count; j++)
            {
                string strPeriodTrendValue = listDistinctPeriods.ElementAt(j);
                DataRow dr = dtGrpTrend.NewRow();
                dr[0] = strPeriodTrendValue;
                foreach (string key in htPeriods.Keys)
                {
                    // Each cell is looked up with GetTableVal; a missing pair counts as 0.
                    dr[key] = int.Parse(GetTableVal(dtPeriodResults, strPeriodTrendValue, key));
                }

                dtGrpTrend.Rows.Add(dr);
            }

            return dtGrpTrend;
        }
        else
        {
            // Grouped non-bar chart: a row per group value, each a series, with a column per
            // period.
            DataTable dtGrpTrend = new DataTable();

            //Add Index Column
            DataColumn dtc = new DataColumn();
            dtc.DataType = typeof(System.String);
            dtc.ColumnName = "IndexName";
            dtc.AutoIncrement = false;
            dtc.Caption = "IndexName";
            dtc.ReadOnly = false;
            dtc.Unique = false;
            dtGrpTrend.Columns.Add(dtc);

            List<string> listDistinctPeriods = new List<string>();
            Hashtable htPeriodsGrpLookup = new Hashtable();

            for (int j = 0; j < dtPeriodResults.Rows.Count; j++)
            {
                htPeriodsGrpLookup[dtPeriodResults.Rows[j]["TimePeriod"].ToString()] = "true";
                string str = dtPeriodResults.Rows[j]["TimePeriod"].ToString();
                if (!listDistinctPeriods.Contains(str))
                { listDistinctPeriods.Add(dtPeriodResults.Rows[j]["TimePeriod"].ToString()); }
            }

            for (int j = 0; j < listDistinctPeriods.Count; j++)
            {
                dtc = new DataColumn();
                dtc.DataType = typeof(System.Int32);
                dtc.ColumnName = listDistinctPeriods.ElementAt(j);
                dtc.AutoIncrement = false;
                dtc.Caption = listDistinctPeriods.ElementAt(j);
                dtc.ReadOnly = false;
                dtc.Unique = false;
                dtGrpTrend.Columns.Add(dtc);
            }

            foreach (string key in htPeriods.Keys)
            {
                DataRow dr = dtGrpTrend.NewRow();
                dr[0] = key;
                int k = 1;
                for (int j = 0; j < listDistinctPeriods.Count; j++)
                {
                    string strPeriodTrendValue = listDistinctPeriods.ElementAt(j);
                    dr[k++] = int.Parse(GetTableVal(dtPeriodResults, strPeriodTrendValue, key));
                }

                dtGrpTrend.Rows.Add(dr);
            }

            return dtGrpTrend;
        }
    }

    /// <summary>
    /// Returns the count for a period and group value as text, scanning rows and taking the first
    /// match; no match or a null table gives "0".
    /// </summary>
    private string GetTableVal(DataTable dt, string strPeriod, string strGrpBy)
    {
        string strRetVal = "0";
        if (dt == null) return strRetVal;

        foreach (DataRow row in dt.Rows)
        {
            if (row["TimePeriod"].ToString() == strPeriod && row["Value"].ToString() == strGrpBy)
            {
                strRetVal = row["Count"].ToString();
                break;
            }
        
        }

        return strRetVal;
    }
    private void AddRationalisedPeriodNames(TimePeriod timePeriod, List<string> listDistinctPeriods)
    {
        string strDisplay = "";
        string strYearNumber = "";
        string strTimeNumber = "";
        foreach (string sProPeriod in listDistinctPeriods)
        {
            if (sProPeriod != "")
            {
                strDisplay = sProPeriod;

                switch (timePeriod)
                {
                    case TimePeriod.Year:
                        break;
                    case TimePeriod.Quarter:
                        strYearNumber = sProPeriod.Split('/')[1];
                        strTimeNumber = sProPeriod.Split('/')[0];
                        switch (strYearNumber)
                        {
                            case "1": strDisplay = "Q1"; break;
                            case "2": strDisplay = "Q2"; break;
                            case "3": strDisplay = "Q3"; break;
                            case "4": strDisplay = "Q4"; break;
                        }
                        strDisplay = strDisplay + " " + strTimeNumber;
                        break;
                    case TimePeriod.Month:
                        strYearNumber = sProPeriod.Split('/')[1];
                        strTimeNumber = sProPeriod.Split('/')[0];
                        switch (strYearNumber)
                        {
                            case "1": strDisplay = "Jan"; break;
                            case "2": strDisplay = "Feb"; break;
                            case "3": strDisplay = "Mar"; break;
                            case "4": strDisplay = "Apr"; break;
                            case "5": strDisplay = "May"; break;
                            case "6": strDisplay = "Jun"; break;
                            case "7": strDisplay = "Jul"; break;
                            case "8": strDisplay = "Aug"; break;
                            case "9": strDisplay = "Sep"; break;
                            case "10": strDisplay = "Oct"; break;
                            case "11": strDisplay = "Nov"; break;
                            case "12": strDisplay = "Dec"; break;
                        }
                        strDisplay = strDisplay + " " + strTimeNumber;
                        break;
                    case TimePeriod.Week:
                        strYearNumber = sProPeriod.Split('/')[1];
                        strTimeNumber = sProPeriod.Split('/')[0];
                        strDisplay = strYearNumber + "-" + strTimeNumber;
                        break;
                    case TimePeriod.Day:
                        strDisplay = sProPeriod;
                        switch (strDisplay)
                        {
                            case "1": strDisplay = "Sun"; break;
                            case "2": strDisplay = "Mon"; break;
                            case "3": strDisplay = "Tue"; break;
                            case "4": strDisplay = "Wed"; break;
                            case "5": strDisplay = "Thu"; break;
                            case "6": strDisplay = "Fri"; break;
                            case "7": strDisplay = "Sat"; break;
                        }
                        break;
                    case TimePeriod.Hour:
                        break;
                }
            }
        }
    }

    //Add Join Relationship For Every Entry
    private void GetTableJoins(List<string> aTableJoins)
    {
        // Turns a table path into LEFT JOINs: for each neighbouring pair, such as "problem fields"
        // then "site fields", the text before " fields" is looked up as a relationship, and its
        // first row's columns 1, 2, 4 and 5 form " LEFT JOIN [site] ON ([a].b = [c].d)". A single
        // entry needs no join, and every entry must contain " fields".
        if (aTableJoins.Count == 1) return;
        string sSql = string.Empty;
        for (int i = 1; i < aTableJoins.Count; i++)
        {
            DataTable dtResult = ReportingDA.GetTableRelationships(
                aTableJoins[i - 1].Substring(0, aTableJoins[i - 1].IndexOf(" fields")),
                aTableJoins[i].Substring(0, aTableJoins[i].IndexOf(" fields")));
            // Pairs without a relationship add nothing.
            if (dtResult.Rows.Count > 0)
            {
                sSql = string.Format(" LEFT JOIN [{0}] ON ([{1}].{2} = [{3}].{4})",
                      aTableJoins[i].Substring(0, aTableJoins[i].IndexOf(" fields")),
                      dtResult.Rows[0][1],
                      dtResult.Rows[0][2],
                      dtResult.Rows[0][4],
                      dtResult.Rows[0][5]);
                // Identical join text is added once, so fields sharing a path join the table once.
                if (!_listTableJoins.Contains(sSql))
                {
                    _listTableJoins.Add(sSql);
                }
            }
        }
    }

    //Add Filter ValueSet; 2 set if present
    private string GetUserDefineVal(int nRow, bool bSnd)
    {
        // Returns the user-supplied value for filter row nRow, or its second value when bSnd is
        // set, from a table handed over through Application under the "filterSetting" query value;
        // keys look like "filter2" and "filter2_2". The table is taken once and removed from
        // Application; until it is found each call looks again and returns "".
        if (htUserDefineVal == null)
        {
            string strKey = LayUtil.GetQueryString(Request, "filterSetting");
            if (Application[strKey] != null)
            {
                htUserDefineVal = (Hashtable)Application[strKey];
                Application.Remove(strKey);
            }
            else
            {
                return "";
            }
        }


        string str = "filter" + nRow.ToString();
        if (bSnd)
        {
            str = str + "_2";
        }
        if (htUserDefineVal[str] != null)
        {
            return htUserDefineVal[str].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside its quoted SQL literal: O'Neil becomes
    /// O''Neil. Null is returned as null.
    /// </summary>
    private string SqlText(string aValue)
    {
        if (aValue == null) return aValue;
        return aValue.Replace("'", "''");
    }

    /// <summary>
    /// A value that parses as a number in the invariant culture is written bare, anything else as a
    /// quoted text literal: "12.5" stays 12.5, while "1,5" and "abc" become '1,5' and 'abc'. Null
    /// is returned as null.
    /// </summary>
    private string SqlNumber(string aValue)
    {
        double dValue;
        if (aValue == null || double.TryParse(aValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue)) return aValue;
        return "'" + SqlText(aValue) + "'";
    }

    /// <summary>
    /// Builds the WHERE clause from filter rows. The first row opens " WHERE ((" and later non-AND
    /// rows join that group; AND rows go to a separate string appended after it closes. Rows AND
    /// status is Open, OR priority = 1, AND title contains x give " WHERE (( problem.status =
    /// 'Open') OR ( problem.priority = 1)) AND ( problem.title LIKE '%x%')". Each row also adds its
    /// table joins, and date rows add parameters to cmd. No rows give "".
    /// </summary>
    private string GenerateFilterStatements(List<string> aRows, SqlCommand cmd)
    {
        StringBuilder AndString = new StringBuilder();
        StringBuilder OrString = new StringBuilder();

        for (int i = 0; i < aRows.Count; i++)
        {
            string aRow = aRows[i];
            string[] aRowArray = aRow.Split('&');
            string aBoolean = aRowArray[0]; //AND, OR
            string aTableField = aRowArray[1].Split('|')[0]; //table.field
            string aFilter = aRowArray[2]; //>, <, etc
            string aFilterValue1 = aRowArray[3]; //Value1 for date range calculation
            string aFilterValue2 = aRowArray[4]; //Value2 for date range calculation
            // True only for the row that opens the clause, which goes into the OR group whatever
            // its boolean.
            bool bOrAtStart = false;

            string strFilterReplace = "false";
            // The replace flag at index 6 is read only when the row has more than seven parts;
            // when it is "true" both values come from GetUserDefineVal for this row index.
            if (aRowArray.Length > 7)
            {
                strFilterReplace = aRowArray[6];
            }
            if (strFilterReplace == "true")
            {
                aFilterValue1 = GetUserDefineVal(i, false);
                aFilterValue2 = GetUserDefineVal(i, true);
            }

            // An opening with no condition in it is discarded so the next row starts the clause
            // again.
            if (OrString.ToString().Trim() == "WHERE (()") OrString.Clear();

            // An AND row after the opening starts its own parenthesis in AndString.
            if (aBoolean == "AND" && !OrString.ToString().Equals(string.Empty))
            {
                bOrAtStart = false;
                if (!OrString.ToString().Equals(string.Empty))
                {
                    AndString.Append(string.Format(" {0} (", aBoolean));
                }
                else
                {
                    AndString.Append(" WHERE (");

                }
            }
            else if (!OrString.ToString().Equals(string.Empty))
            {
                // A non-AND row after the opening joins the OR group with its own boolean.
                OrString.Append(string.Format(" {0} (", aBoolean));
                bOrAtStart = false;
            }
            else
            {
                OrString.Append(" WHERE ((");
                bOrAtStart = true;
            }

            List<string> lstTables = new List<string>();
            // Part 5 is the filter's table path; empty segments are dropped before joins are
            // added.
            foreach (string s in aRowArray[5].Split('|'))
            {
                if (s != "")
                {
                    lstTables.Add(s.ToString());
                }
            }

            GetTableJoins(lstTables);
            switch (aFilter)
            {
                case IS:
                    if (aBoolean == "AND" && !bOrAtStart)
                    {
                        AndString.Append(string.Format(" {0} = '{1}'", aTableField, SqlText(aFilterValue1)));
                        // An empty value also matches NULL; the row's parentheses keep this OR
                        // inside the row, as in "( problem.x = '' OR problem.x IS NULL)".
                        if (aFilterValue1 == "") AndString.Append(string.Format(" OR {0} IS NULL", aTableField, aFilterValue1));
                    }
                    else
                    {
                        OrString.Append(string.Format(" {0} = '{1}'", aTableField, SqlText(aFilterValue1)));
                        if (aFilterValue1 == "") OrString.Append(string.Format(" OR {0} IS NULL", aTableField, aFilterValue1));
                    }
                    break;
                case IS_NOT:
                    if (aBoolean == "AND" && !bOrAtStart)
                    {
                        AndString.Append(string.Format(" {0} <> '{1}'", aTableField, SqlText(aFilterValue1)));
                        // An empty value here also excludes NULL: "( problem.x <> '' AND problem.x
                        // IS NOT NULL)".
                        if (aFilterValue1 == "") AndString.Append(string.Format(" AND {0} IS NOT NULL", aTableField, aFilterValue1));
                    }
                    else
                    {
                        OrString.Append(string.Format(" {0} <> '{1}'", aTableField, SqlText(aFilterValue1)));
                        if (aFilterValue1 == "") OrString.Append(string.Format(" AND {0} IS NOT NULL", aTableField, aFilterValue1));
                    }
                    break;
                case IS_EMPTY:
                    if (aBoolean == "AND" && !bOrAtStart)
                    {
                        // The NULL test is added only when value 1 is empty.
                        AndString.Append(string.Format(" {0} = ''", aTableField, aFilterValue1));
                        if (aFilterValue1 == "") AndString.Append(string.Format(" OR {0} IS NULL", aTableField, aFilterValue1));
                    }
                    else
                    {
                        OrString.Append(string.Format(" {0} = ''", aTableField, aFilterValue1));
                        if (aFilterValue1 == "") OrString.Append(string.Format(" OR {0} IS NULL", aTableField, aFilterValue1));
                    }
                    break;
                case IS_NOT_EMPTY:
                    if (aBoolean == "AND" && !bOrAtStart)
                    {
                        AndString.Append(string.Format(" {0} <> ''", aTableField, aFilterValue1));
                        if (aFilterValue1 == "") AndString.Append(string.Format(" AND {0} IS NOT NULL", aTableField, aFilterValue1));
                    }
                    else
                    {
                        OrString.Append(string.Format(" {0} <> ''", aTableField, aFilterValue1));
                        if (aFilterValue1 == "") OrString.Append(string.Format(" AND {0} IS NOT NULL", aTableField, aFilterValue1));
                    }
                    break;
                // LIKE patterns put the value before, after or around '%'.
                case STARTS_WITH:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} LIKE '{1}%'", aTableField, SqlText(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} LIKE '{1}%'", aTableField, SqlText(aFilterValue1)));
                    break;
                case ENDS_WITH:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} LIKE '%{1}'", aTableField, SqlText(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} LIKE '%{1}'", aTableField, SqlText(aFilterValue1)));
                    break;
                case CONTAINS:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} LIKE '%{1}%'", aTableField, SqlText(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} LIKE '%{1}%'", aTableField, SqlText(aFilterValue1)));
                    break;
                case DOES_NOT_CONTAIN:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} NOT LIKE '%{1}%'", aTableField, SqlText(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} NOT LIKE '%{1}%'", aTableField, SqlText(aFilterValue1)));
                    break;
                // Comparisons go through SqlNumber, so "5" gives "= 5" and text gives "= 'text'".
                case EQUALS:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} = {1}", aTableField, SqlNumber(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} = {1}", aTableField, SqlNumber(aFilterValue1)));
                    break;
                case NOT_EQUALS:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} <> {1}", aTableField, SqlNumber(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} <> {1}", aTableField, SqlNumber(aFilterValue1)));
                    break;
                case LESS_THAN:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} < {1}", aTableField, SqlNumber(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} < {1}", aTableField, SqlNumber(aFilterValue1)));
                    break;
                case LESS_THAN_OR_EQUAL:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} <= {1}", aTableField, SqlNumber(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} <= {1}", aTableField, SqlNumber(aFilterValue1)));
                    break;
                case GREATER_THAN:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} > {1}", aTableField, SqlNumber(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} > {1}", aTableField, SqlNumber(aFilterValue1)));
                    break;
                case GREATER_THAN_OR_EQUAL:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} >= {1}", aTableField, SqlNumber(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} >= {1}", aTableField, SqlNumber(aFilterValue1)));
                    break;
                // Date operators become parameterized conditions built by
                // GenerateDateFilterString.
                case ON:
                case NOT_ON:
                case BEFORE:
                case AFTER:
                case BETWEEN:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(GenerateDateFilterString(aTableField, aFilter, aFilterValue1, aFilterValue2, cmd));
                    else
                        OrString.Append(GenerateDateFilterString(aTableField, aFilter, aFilterValue1, aFilterValue2, cmd));
                    break;
                // Any other operator text is written as given between the field and the quoted
                // value.
                default:
                    if (aBoolean == "AND" && !bOrAtStart)
                        AndString.Append(string.Format(" {0} {1} '{2}'", aTableField, aFilter, SqlText(aFilterValue1)));
                    else
                        OrString.Append(string.Format(" {0} {1} '{2}'", aTableField, aFilter, SqlText(aFilterValue1)));
                    break;
            }

            // Closes the row's parenthesis in whichever string received its condition.
            if (aBoolean == "AND" && !bOrAtStart)
            {
                AndString.Append(")");
            }
            else
            {
                OrString.Append(")");
            }
        }

        // Closes the outer OR group opened by " WHERE ((".
        if (OrString.Length > 0)
        {
            OrString.Append(")");
        }

        if (OrString.ToString().Trim() == "WHERE(())" && string.IsNullOrEmpty(AndString.ToString())) { return ""; }

        return OrString.ToString() + AndString.ToString();
    }

    /// <summary>
    /// Turns a date filter into a condition with parameters added to cmd; two parameter numbers are
    /// taken on every call, even when one is used. With "Today", "on / within" gives field &gt;=
    /// today and &lt; tomorrow, the whole day; "not on / within" gives the outside of that range;
    /// "before" uses the start, "after" the end; "between" is inclusive at both ends with its end
    /// from value 2. Dates go through DateTime.Parse, so custom values must parse in the current
    /// culture.
    /// </summary>
    private string GenerateDateFilterString(string aFilterField, string aDateFilterOperator, string aFilterValue1, string aFilterValue2, SqlCommand cmd)
    {
        StringBuilder ReturnString = new StringBuilder();

        string aFirstDate = GetFirstDateValue(aFilterValue1);
        string aSecondDate = aDateFilterOperator == BETWEEN ? GetSecondDateValue(aFilterValue2) : GetSecondDateValue(aFilterValue1);
        
        nParamCnt++;
        string aParam1 = "@Param" + nParamCnt.ToString();
        nParamCnt++;
        string aParam2 = "@Param" + nParamCnt.ToString();

        switch (aDateFilterOperator)
        {
            case ON:
                ReturnString.Append(string.Format(" {0} >= {1} AND {0} < {2}", aFilterField, aParam1, aParam2));
                cmd.Parameters.AddWithValue(aParam1, DateTime.Parse(aFirstDate));
                cmd.Parameters.AddWithValue(aParam2, DateTime.Parse(aSecondDate));
                break;
            case NOT_ON:
                // The OR stays inside the row's own parentheses added by the caller.
                ReturnString.Append(string.Format(" {0} < {1} OR {0} >= {2}", aFilterField, aParam1, aParam2));
                cmd.Parameters.AddWithValue(aParam1, DateTime.Parse(aFirstDate));
                cmd.Parameters.AddWithValue(aParam2, DateTime.Parse(aSecondDate));
                break;
            case BEFORE:
                ReturnString.Append(string.Format(" {0} < {1}", aFilterField, aParam1));
                cmd.Parameters.AddWithValue(aParam1, DateTime.Parse(aFirstDate));
                break;
            case AFTER:
                // "after" compares against the range end, so after "Today" means from the start of
                // tomorrow.
                ReturnString.Append(string.Format(" {0} >= {1}", aFilterField, aParam2));
                cmd.Parameters.AddWithValue(aParam2, DateTime.Parse(aSecondDate));
                break;
            case BETWEEN:
                ReturnString.Append(string.Format(" {0} BETWEEN {1} AND {2}", aFilterField, aParam1, aParam2));
                cmd.Parameters.AddWithValue(aParam1, DateTime.Parse(aFirstDate));
                cmd.Parameters.AddWithValue(aParam2, DateTime.Parse(aSecondDate));
                break;
        }

        return ReturnString.ToString();
    }

    /// <summary>
    /// Start of a date range: relative keywords become a yyyy-MM-dd date, or a full time for hour
    /// and minute keywords, taken from the current server time; anything else is returned
    /// unchanged. "Last 60 days" gives the date 60 days back, and the "Next" day keywords start at
    /// tomorrow.
    /// </summary>
    private string GetFirstDateValue(string aFilterValue)
    {
        string aReturnDateString = "";

        switch (aFilterValue)
        {
            case TODAY:
                aReturnDateString = DateTime.Now.ToString("yyyy-MM-dd");
                break;
            case YESTERDAY:
                aReturnDateString = (DateTime.Now.AddDays(-1)).ToString("yyyy-MM-dd");
                break;
            case TOMORROW:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_WEEK:
                aReturnDateString = (DateTime.Now.AddDays(-7)).ToString("yyyy-MM-dd");
                break;
            case NEXT_WEEK:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_MONTH:
                aReturnDateString = (DateTime.Now.AddMonths(-1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_MONTH:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_YEAR:
                aReturnDateString = (DateTime.Now.AddYears(-1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_YEAR:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_30_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(-30)).ToString("yyyy-MM-dd");
                break;
            case NEXT_30_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_60_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(-60)).ToString("yyyy-MM-dd");
                break;
            case NEXT_60_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_90_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(-90)).ToString("yyyy-MM-dd");
                break;
            case NEXT_90_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_1_HOUR:
                aReturnDateString = (DateTime.Now.AddHours(-1)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_1_HOUR:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case LAST_30_MINS:
                aReturnDateString = (DateTime.Now.AddMinutes(-30)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_30_MINS:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case LAST_15_MINS:
                aReturnDateString = (DateTime.Now.AddMinutes(-15)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_15_MINS:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case LAST_1_MIN:
                aReturnDateString = (DateTime.Now.AddMinutes(-1)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_1_MIN:
                aReturnDateString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;
            default:
                aReturnDateString = aFilterValue;
                break;
        }

        return aReturnDateString;
    }

    /// <summary>
    /// End of a date range, exclusive for "on / within": "Yesterday" ends at today's date so only
    /// yesterday is covered; the "Last" day keywords end at tomorrow's date to include today; "Next
    /// week" ends 8 days ahead, covering 7 days from tomorrow; hour and minute keywords end now or
    /// the stated time ahead.
    /// </summary>
    private string GetSecondDateValue(string aFilterValue)
    {
        string aReturnDateString = "";

        switch (aFilterValue)
        {
            case TODAY:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case YESTERDAY:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd");
                break;
            case TOMORROW:
                aReturnDateString = (DateTime.Now.AddDays(2)).ToString("yyyy-MM-dd");
                break;
            case LAST_WEEK:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_WEEK:
                aReturnDateString = (DateTime.Now.AddDays(8)).ToString("yyyy-MM-dd");
                break;
            case LAST_MONTH:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_MONTH:
                aReturnDateString = (DateTime.Now.AddMonths(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_YEAR:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_YEAR:
                aReturnDateString = (DateTime.Now.AddYears(1)).ToString("yyyy-MM-dd");
                break;
            case LAST_30_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_30_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(30)).ToString("yyyy-MM-dd");
                break;
            case LAST_60_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_60_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(60)).ToString("yyyy-MM-dd");
                break;
            case LAST_90_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
                break;
            case NEXT_90_DAYS:
                aReturnDateString = (DateTime.Now.AddDays(90)).ToString("yyyy-MM-dd");
                break;
            case LAST_1_HOUR:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_1_HOUR:
                aReturnDateString = (DateTime.Now.AddHours(1)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case LAST_30_MINS:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_30_MINS:
                aReturnDateString = (DateTime.Now.AddMinutes(30)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case LAST_15_MINS:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_15_MINS:
                aReturnDateString = (DateTime.Now.AddMinutes(15)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case LAST_1_MIN:
                aReturnDateString = (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            case NEXT_1_MIN:
                aReturnDateString = (DateTime.Now.AddMinutes(1)).ToString("yyyy-MM-dd HH:mm:ss");
                break;
            default:
                aReturnDateString = aFilterValue;
                break;
        }

        return aReturnDateString;
    }
}
