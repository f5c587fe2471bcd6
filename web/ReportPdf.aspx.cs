/*
 * Renders a saved report, whose numeric id arrives in the query string, as absolutely positioned
 * header controls followed by one of three outputs: a results grid, a pie or column count chart
 * with an optional summary grid, or a time-trend chart. Page_Load keeps the query values in
 * ViewState, and on every request MyInit loads the report XML, picks its detail and header
 * elements, styles the charts and calls LoadCtrl, which builds the header controls and then calls
 * RunReport to choose a renderer by report type. Each renderer builds SQL text from the report's
 * field lists. GetTableJoins adds LEFT JOIN clauses to the shared _listTableJoins list, and
 * GenerateFilterStatements turns filter rows into a WHERE clause and adds date parameters to the
 * SqlCommand under names numbered by nParamCnt. The filter text must be generated before
 * _listTableJoins is joined into the FROM part, because filter rows can add joins of their own,
 * while GridCell builds the per-row link icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Drawing;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.GridControls;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Shared.Styles;
using Telerik.Web.UI;

public partial class ReportPdf : System.Web.UI.Page
{
    #region Declaration
    /// <summary>
    /// Last child of the report root whose name starts with "detail", in any letter case; MyInit
    /// sets it, its children become the grid columns in GenDG, AddColumn and the filter-row
    /// alignment, and its chart attributes place the charts.
    /// </summary>
    public XmlElement dgNode = null;
    /// <summary>
    /// Last root child whose name starts with "header"; LoadCtrl turns each label, hyperlink and
    /// image child of it into an absolutely positioned control placed ahead of the report output.
    /// </summary>
    public XmlElement dgHeader = null;
    /// <summary>
    /// Report object built from the same XML in MyInit; its Type picks the renderer in RunReport,
    /// and its MasterTableName, field lists, group-by field and trend settings feed every SQL
    /// statement built here.
    /// </summary>
    public Report gReport = null;
    /// <summary>
    /// Request type id to parent id map that GetReqTypeShort fills on its first call and reuses for
    /// the rest of the request.
    /// </summary>
    private Hashtable htReqType = null;
    /// <summary>
    /// Status values looked up by SetColor; a row whose status has an entry here gets a color from
    /// its passed deadlines, any other row gets none.
    /// </summary>
    private Hashtable htOpenStatus = null;
    /// <summary>
    /// Problem id to row color, filled by SetColor when the appcolorrow setting is "true" and read
    /// back through GetProblemColor; the first row seen for an id decides its color.
    /// </summary>
    private Hashtable htProblemColor = null;
    /// <summary>
    /// Problem id to deadline color, filled by SetColor in its second mode, where status color and
    /// priority color are kept apart, and read through GetPriorityColor.
    /// </summary>
    private Hashtable htPriorityColor = null;
    private Hashtable htStatusColor = null;
    /// <summary>
    /// Impact id to impact text, filled once by GetImpactText from the impact lookup and reused for
    /// the rest of the request.
    /// </summary>
    private Hashtable htImpact = null;
    private Hashtable htUrgency = null;
    /// <summary>
    /// Value last picked in the filter drop-down; Filter_ValueChanged sets it and carries it into
    /// the back-navigation URL stored in Session.
    /// </summary>
    private string strFilter = "";
    private int nPageSize = LayUtil.ResSetDefPageSize;
    private int nParamCnt = 0;

    private Hashtable htAvaFields = null;
    private Hashtable htSummary = null;

    #endregion

    #region "Filter related"

    /// <summary>
    /// Operator texts matched against the third '&amp;'-separated segment of each filter row; the
    /// word operators quote the value, the symbol operators leave numeric values unquoted, and ON
    /// through BETWEEN are handed to GenerateDateFilterString.
    /// </summary>
    private const string IS = "is";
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
    /// <summary>
    /// Relative date keywords matched against the raw entered filter value by GetFirstDateValue and
    /// GetSecondDateValue; any other text passes through unchanged and is parsed as a literal date.
    /// </summary>
    private const string TODAY = "Today";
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

    #endregion

    private void Page_Init()
    {
    }

    /// <summary>
    /// Stores the query parameters on the first request, refuses a non-numeric report id, and
    /// rebuilds the whole page through MyInit on every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Later postbacks read these four values from ViewState, not from the query string, so
            // the same report, grid mode and settings key are reused.
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            ViewState["grid"] = LayUtil.GetQueryString(Request, "grid");
            ViewState["cookie"] = LayUtil.GetQueryString(Request, "cookie");
            ViewState["setting"] = LayUtil.GetQueryString(Request, "setting");
            string strReportId = ViewState["sys_report_id"].ToString();
            // A non-numeric id ends the response before any report XML is loaded or any SQL is
            // built.
            if (!LayUtil.IsNumeric(strReportId))
            {
                Response.End();
                return;
            }
        }
        // Runs on postbacks too, because the grid, charts and header controls are created in code
        // and must be recreated on each request for the page to render them.
        MyInit();
    }

    public XmlDocument xmlForm;
    private List<string> _listTableJoins;
    /// <summary>
    /// Loads the report XML for the stored id, finds its detail and header elements, applies the
    /// page background and tooltip formats to the three charts, then builds everything through
    /// LoadCtrl.
    /// </summary>
    private void MyInit()
    {
        string sys_report_id = ViewState["sys_report_id"].ToString();
        xmlForm = ReportingDA.LoadReportXml(sys_report_id);
        gReport = new Report(xmlForm);
        // When several children share a prefix, the last one wins because each match overwrites
        // the field; the length checks keep Substring from throwing on names shorter than six
        // characters.
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "detail")
            {
                dgNode = node;
            }
            if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "header")
            {
                dgHeader = node;
            }

        }
        string backcolor = "#FFFFFF";
        // The page color is used only when no background image is set; otherwise the charts keep
        // the white default so they do not clash with the image.
        if (LayUtil.GetAttribute(xmlForm.DocumentElement, "backimg") == "" && LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor") != "")
            backcolor = LayUtil.GetAttribute(xmlForm.DocumentElement, "pagecolor");

        chartPie.Tooltips.Format = TooltipStyle.Custom;
        // The <MY_VALUE> token is resolved through the LabelHash entry that RunReportChart
        // registers with a MyLabelRendererReportPDF built from the chart's data.
        chartPie.Tooltips.FormatString = "<MY_VALUE>";
        chartPie.BackColor = LayUtil.GetColorFrmStr(backcolor);
        chartCol.Tooltips.Format = TooltipStyle.Custom;
        chartCol.BackColor = LayUtil.GetColorFrmStr(backcolor);
        chartCol.Tooltips.FormatString = "<MY_VALUE>";
        // Default trend tooltip; RunReportTrendChart replaces it depending on whether the report
        // is grouped and whether it is a bar chart.
        chartTrend.Tooltips.FormatString = "<SERIES_LABEL> (<DATA_VALUE>)";
        chartTrend.BackColor = LayUtil.GetColorFrmStr(backcolor);
        chartTrend.Legend.BackgroundColor = LayUtil.GetColorFrmStr(backcolor);
        chartTrend.Legend.BorderThickness = 0;
        LoadCtrl();
    }

    /// <summary>
    /// Applies layout changes posted through hidden text boxes: a result-set width, one column's
    /// width, or a move of one column to a new position, and saves the edited form XML when any of
    /// these changed. Each box is cleared after use so the same change is not applied twice on the
    /// next postback.
    /// </summary>
    private void CheckColsChange()
    {
        string strScreenW = textWidthH.Text;
        string strScreenH = textHeightH.Text;
        string strColName = textColNameH.Text;
        string strColWidth = textColWidthH.Text;
        string strMoveCol = textMoveColH.Text;
        string strTargetIndex = textTargetIndexH.Text;
        bool isChanged = false;
        // A column width on its own or a target index on its own does not count as a change; they
        // only take effect together with a column name or a column to move.
        if (strScreenW != "" || strScreenH != "" || strColName != "" || strMoveCol != "")
        {
            isChanged = true;
        }

        if (strScreenW != "")
        {
            // GetElementsByTagName("resultset")[0] needs a resultset element in the form; its
            // width attribute takes the posted screen-width text as it is.
            LayUtil.SetAttribute((XmlElement)(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0]), "width", strScreenW);
            textWidthH.Text = "";
        }
        if (strScreenH != "")
        {
            // The posted height is only cleared; nothing in the form XML records it.
            textHeightH.Text = "";
        }
        if (strColName != "" || strMoveCol != "")
        {
            foreach (XmlNode node in xmlForm.DocumentElement.ChildNodes)
            {
                // Substring(0, 6) has no length check here, so every root child scanned before the
                // match needs a name of at least six characters; only the first child starting
                // with "result" is edited, as the break at the end stops the scan.
                if (node.Name.Substring(0, 6).ToLower() == "result")
                {
                    if (strColName != "")
                    {
                        // Every column whose inner text equals the posted column name gets the new
                        // width, so duplicate entries all change.
                        foreach (XmlElement child in node.ChildNodes)
                            if (child.InnerText == strColName)
                                child.SetAttribute("width", strColWidth);
                        textColNameH.Text = "";
                    }
                    if (strMoveCol != "")
                    {
                        // Target index "0" moves the column to the front; a positive index N
                        // places it right after the current child at position N-1, so "3" puts it
                        // after the third column.
                        if (strTargetIndex == "0")
                        {
                            foreach (XmlElement child in node.ChildNodes)
                                if (child.InnerText == strMoveCol)
                                {
                                    // The loop exits right after the node is re-inserted, so
                                    // enumeration never continues over a child list that has just
                                    // changed.
                                    node.RemoveChild(child);
                                    node.InsertBefore(child, node.ChildNodes[0]);
                                    break;
                                }
                        }
                        else
                        {
                            // int.Parse throws when the posted target index is not a whole number.
                            XmlNode targetNode = node.ChildNodes[int.Parse(strTargetIndex) - 1];
                            foreach (XmlElement child in node.ChildNodes)
                                if (child.InnerText == strMoveCol)
                                {
                                    // A column dropped onto itself stays put; removing it first
                                    // would leave InsertAfter with a reference node that is no
                                    // longer a child.
                                    if (targetNode != child)
                                    {
                                        node.RemoveChild(child);
                                        node.InsertAfter(child, targetNode);
                                    }
                                    break;
                                }
                        }
                        textMoveColH.Text = "";
                    }
                    break;
                }
            }
        }
        if (isChanged == true)
        {
            // Saves the entire edited form XML under the form name "problem" and the current user;
            // Session["User"] must be set or ToString throws.
            FormDesignerDA.SaveUserRessetForm("problem", Session["User"].ToString(), xmlForm.InnerXml);
        }

    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {
    }
    void dg_InitializeRow(object sender, RowEventArgs e)
    {
    }

    /// <summary>
    /// Creates a read-only RadGrid for the report: no sorting, dragging or expand/collapse,
    /// optional grouping on the report's groupbyfield for Grid reports, one column per detail child
    /// through AddColumn, and a total width summed from those columns. The child element supplies
    /// the grid's position and the group heading; the columns always come from dgNode.
    /// </summary>
    private RadGrid GenDG(XmlElement child)
    {
        RadGrid dgResult = new RadGrid();
        // View state is off because MyInit rebuilds and rebinds the grid on every request.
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

        dgResult.MasterTableView.GroupLoadMode = GridGroupLoadMode.Client;

        dgResult.ClientSettings.AllowDragToGroup = false;
        dgResult.ClientSettings.AllowColumnsReorder = false;
        dgResult.ClientSettings.AllowExpandCollapse = false;
        dgResult.ClientSettings.AllowGroupExpandCollapse = false;
        dgResult.ClientSettings.Resizing.AllowColumnResize = true;
        dgResult.ClientSettings.Resizing.ResizeGridOnColumnResize = false;

        // groupbyfield uses the same "table.field|..." form as the column texts, and is applied
        // only for Grid reports.
        string strGroupByField = xmlForm.DocumentElement.GetAttribute("groupbyfield");
        if (gReport.Type == "Grid" && strGroupByField != "")
        {
            GridGroupByExpression groupByExpression = new GridGroupByExpression();
            GridGroupByField gbf = new GridGroupByField();

            gbf = new GridGroupByField();
            string strFName = strGroupByField;
            // Takes the part after the first dot of the first pipe segment:
            // "problem.status|problem fields" gives "status", the same name AddColumn uses as
            // DataField; a value without a dot is used whole.
            if (strGroupByField.Split('|').Length > 0 && strGroupByField.Split('|')[0].Split('.').Length > 1)
                strFName = strGroupByField.Split('|')[0].Split('.')[1];
            gbf.FieldName = strFName;

            string strHeading = strFName;
            // The heading comes from the column whose inner text equals the full group-by value,
            // pipes included; with no match the bare field name is shown.
            foreach (XmlElement ch in child.ChildNodes)
            {
                if (ch.InnerText == strGroupByField)
                {
                    strHeading = LayUtil.RplTm(Application, ch.GetAttribute("heading"));
                }
            }
            gbf.HeaderText = strHeading;
            gbf.FormatString = "<strong>{0}</strong>";
            // Two separate field objects are needed: the select field sets the group header's text
            // and bold format, and the group-by field sets what rows are grouped on; both name the
            // same column.
            groupByExpression.SelectFields.Add(gbf);

            gbf = new GridGroupByField();
            gbf.FieldName = strFName;
            groupByExpression.GroupByFields.Add(gbf);

            dgResult.MasterTableView.GroupByExpressions.Add(groupByExpression);
            dgResult.MasterTableView.ShowGroupFooter = true;
        }
        // Chart summary grids are always flat, with no grouping or filter row, whatever the XML
        // says.
        if (gReport.Type != "Grid")
        {
            dgResult.AllowFilteringByColumn = false;
            dgResult.GroupingEnabled = false;
            dgResult.ShowGroupPanel = false;
            dgResult.ShowFooter = true;
        }
        // The handler aligns the filter-row cells; it relies on dgNode holding the same children
        // that AddColumn turned into columns.
        dgResult.ItemCreated += new GridItemEventHandler(dgResult_ItemCreated);

        // The application font, size in pixels and color must be present in Application state,
        // since ToString on a missing entry throws.
        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

        dgResult.ItemStyle.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
        dgResult.AlternatingItemStyle.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
        int nTotalWidth = 0;

        // Sums widths over every detail column, raising each to at least nRadGridFilterMinWidth
        // and counting a non-numeric width as that minimum; if the minimum were 100, widths 60,
        // 250 and blank give 100 + 250 + 100 = 450px.
        foreach (XmlElement node in dgNode.ChildNodes)
        {
            AddColumn(node, dgResult);
            if (LayUtil.IsNumeric(node.GetAttribute("width")))
            {
                int nWidth = int.Parse(node.GetAttribute("width"));
                if (nWidth < LayUtil.nRadGridFilterMinWidth)
                    nWidth = LayUtil.nRadGridFilterMinWidth;
                nTotalWidth += nWidth;
            }
            else
            {
                nTotalWidth += LayUtil.nRadGridFilterMinWidth;
            }
        }
        dgResult.Width = new Unit(nTotalWidth.ToString() + "px");
        if (ViewState["grid"].ToString() != "true")
            dgResult.AllowFilteringByColumn = false;
        // Top and left come from the element passed in, so the caller decides where the grid sits.
        dgResult.Style["Top"] = child.GetAttribute("top") + "px";
        dgResult.Style["Left"] = child.GetAttribute("left") + "px";
        dgResult.Style["Position"] = "absolute";

        // Fixed ID shared by the grid from RunReportGrid and the summary grid from RunReportChart;
        // RunReport builds only one of them per request.
        dgResult.ID = "dgResult";
        return dgResult;
    }

    /// <summary>
    /// For the filter row only, aligns each filter cell like its column heading. The indexer key is
    /// node.Name, which AddColumn gave the column as UniqueName; link columns and showfilter="no"
    /// columns are skipped, and any headingalign other than center or right falls back to left.
    /// </summary>
    void dgResult_ItemCreated(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridFilteringItem)
        {
            GridFilteringItem fi = e.Item as GridFilteringItem;
            string strAlign;
            foreach (XmlElement node in dgNode.ChildNodes)
            {
                if (node.GetAttribute("showfilter") != "no" && node.InnerText != gReport.MasterTableName + ".LNK")
                {
                    strAlign = node.GetAttribute("headingalign");
                    switch (strAlign)
                    {
                        case "center":
                            {
                                fi[node.Name].Style.Add("text-align", "center");
                                break;
                            }
                        case "right":
                            {
                                fi[node.Name].Style.Add("text-align", "right");
                                break;
                            }
                        default:
                            {
                                fi[node.Name].Style.Add("text-align", "left");
                                break;
                            }
                    }
                }
            }
        }
    }

    private void dgResult_GroupsChanging(object source, GridGroupsChangingEventArgs e)
    {
    }

    /// <summary>
    /// Blanks these ViewState keys so list parameters from an earlier view do not carry over once
    /// the filter changes.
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
    /// Reacts to a new drop-down filter choice by storing it, pointing the list and back-button
    /// session entries at the problem list with that filter, and rebuilding every control.
    /// </summary>
    protected void Filter_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        Infragistics.Web.UI.ListControls.WebDropDown combo = (Infragistics.Web.UI.ListControls.WebDropDown)sender;
        strFilter = combo.SelectedValue;
        ClearVwState();
        Session["ProblemList"] = "UserProblem.aspx?back=true&filter=" + strFilter;
        Session["ButtonBack"] = Session["ProblemList"];
        // MyInit has already filled the placeholder during Load, so it is emptied first; building
        // again without this would add a second set of controls with the same IDs.
        phCtrls.Controls.Clear();
        LoadCtrl();
    }

    /// <summary>
    /// Adds every header label, hyperlink and image from dgHeader to phCtrls, each positioned
    /// absolutely from its top and left attributes, then renders the report output.
    /// </summary>
    private void LoadCtrl()
    {
        Control container = phCtrls;
        foreach (XmlElement child in dgHeader.ChildNodes)
        {
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lb = new Label();
                lb.Text = LayUtil.RplTm(Application, child.InnerText);
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                // font-size holds a bare number, so "px" is appended to make a pixel font unit.
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                if (child.GetAttribute("font-bold") == "true")
                    lb.Font.Bold = true;
                container.Controls.Add(lb);
                // The element with tabindex "1" takes focus; if several carry it, the last one
                // added wins.
                if (child.GetAttribute("tabindex") == "1") lb.Focus();
            }
            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                hl.NavigateUrl = child.GetAttribute("url");
                // A link with an image shows the picture with imagealt as tooltip; otherwise it
                // shows styled text.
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
                container.Controls.Add(hl);
                if (child.GetAttribute("tabindex") == "1") hl.Focus();
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage img = new HtmlImage();
                // The image source is the element's inner text; width and height are set only when
                // the attributes are numeric, so the browser sizes the image otherwise.
                img.Src = child.InnerText;
                img.Border = 0;
                // Disables Mouse Curser Caret from being displayed for the Image -  Leave as 'auto' or 
                // inherit from the font parameters of the Cell that's holding this image
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = child.GetAttribute("top") + "px";
                img.Style["Left"] = child.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                    img.Width = int.Parse(child.GetAttribute("width"));
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                    img.Height = int.Parse(child.GetAttribute("height"));
                container.Controls.Add(img);
                if (child.GetAttribute("tabindex") == "1") img.Focus();
            }
        }
        // The report output is built after the header controls, so the grid or summary table lands
        // after them in phCtrls.
        RunReport(gReport);
    }

    /// <summary>
    /// Adds one column for a detail child. The master table's LNK entry becomes a template column
    /// of link icons; every other entry becomes a bound column with optional footer aggregate,
    /// alignment, font and width. The column's UniqueName is the element name, which the filter-row
    /// alignment in dgResult_ItemCreated later looks up.
    /// </summary>
    private void AddColumn(XmlElement node, RadGrid dgResult)
    {
        string strField = node.Name;
        string strSummary = node.GetAttribute("summary");
        // The link column is found by comparing the inner text with the master table name followed
        // by ".LNK".
        if (node.InnerText == gReport.MasterTableName + ".LNK")
        {
            GridTemplateColumn field = new GridTemplateColumn();
            field.UniqueName = strField;
            field.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            field.AllowFiltering = false;
            string strAlign = LayUtil.GetAttribute(node, "align");
            string strHAlign = LayUtil.GetAttribute(node, "headingalign");
            if (strAlign == "center")
                field.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strAlign == "right")
                field.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                field.ItemStyle.HorizontalAlign = HorizontalAlign.Left;

            if (strHAlign == "center")
                field.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strHAlign == "right")
                field.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                field.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;
            field.Groupable = false;
            string wd = LayUtil.GetAttribute(node, "width");
            // With filtering shown, the header width is raised to at least nRadGridFilterMinWidth
            // and the filter box is 35px narrower, so a width of 150 gives a 115px filter box;
            // without filtering the raw width is used.
            if (LayUtil.IsNumeric(wd))
            {
                if (LayUtil.GetAttribute(node, "showfilter") != "no")
                {
                    int nWidth = int.Parse(wd);
                    if (nWidth < LayUtil.nRadGridFilterMinWidth)
                        nWidth = LayUtil.nRadGridFilterMinWidth;
                    field.HeaderStyle.Width = new Unit(nWidth + "px");
                    field.FilterControlWidth = new Unit((nWidth - 35).ToString() + "px");
                }
                else
                    field.HeaderStyle.Width = new Unit(wd + "px");
                field.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                if (field.HeaderText == "")
                    field.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }
            else
            {
                field.HeaderStyle.Width = new Unit(LayUtil.nRadGridFilterMinWidth + "px");
                if (LayUtil.GetAttribute(node, "showfilter") != "no")
                    field.FilterControlWidth = new Unit((LayUtil.nRadGridFilterMinWidth - 35).ToString() + "px");
                field.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                if (field.HeaderText == "")
                    field.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }
            // GridCell creates the link control for each data row and fills its URL when the row
            // is bound.
            field.ItemTemplate = new GridCell(this, node);
            dgResult.Columns.Add(field);
        }
        else
        {
            GridBoundColumn field = new GridBoundColumn();
            field.UniqueName = strField;
            // The field after the dot is used because SQL Server names a selected "table.column"
            // result column by the column alone, so "problem.title" is bound as "title".
            field.DataField = node.InnerText.Split('|')[0].Split('.')[1];
            field.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            if (ViewState["grid"].ToString() != "true") field.AllowFiltering = false;

            // The summary attribute sets the footer aggregate and a group-by expression; for
            // DataField cost, heading Cost and "sum" the expression is "cost [Cost] , Sum(cost)
            // GroupTotal [Total] Group By cost".
            switch (strSummary)
            {
                case "sum":
                    {
                        field.GroupByExpression = field.DataField + " [" + field.HeaderText + "] , Sum(" + field.DataField + ") GroupTotal [Total] Group By " + field.DataField;
                        field.Aggregate = GridAggregateFunction.Sum;
                        break;
                    }
                case "avg":
                    {
                        field.GroupByExpression = field.DataField + " [" + field.HeaderText + "] , avg(" + field.DataField + ") GroupAvg [Average] Group By " + field.DataField;
                        // Two decimals in the average footer, so an average of 3.14159 shows as
                        // "Average: 3.14".
                        field.FooterAggregateFormatString = "Average: {0:F2}";
                        field.Aggregate = GridAggregateFunction.Avg;
                        break;
                    }
                case "count":
                    {
                        field.GroupByExpression = field.DataField + " [" + field.HeaderText + "] , count(" + field.DataField + ") GroupCnt [Count] Group By " + field.DataField;
                        field.Aggregate = GridAggregateFunction.Count;
                        break;
                    }
                case "max":
                    {
                        field.GroupByExpression = field.DataField + " [" + field.HeaderText + "] , max(" + field.DataField + ") GroupMax [Max] Group By " + field.DataField;
                        field.Aggregate = GridAggregateFunction.Max;
                        break;
                    }
                case "min":
                    {
                        field.GroupByExpression = field.DataField + " [" + field.HeaderText + "] , min(" + field.DataField + ") GroupMin [Min] Group By " + field.DataField;
                        field.Aggregate = GridAggregateFunction.Min;
                        break;
                    }
                default:
                    {
                        // Any other or missing summary value leaves the column without a footer
                        // aggregate.
                        field.Aggregate = GridAggregateFunction.None;
                        break;
                    }
            }

            string strAlign = LayUtil.GetAttribute(node, "align");
            string strHAlign = LayUtil.GetAttribute(node, "headingalign");
            if (strAlign == "center")
                field.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strAlign == "right")
                field.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                field.ItemStyle.HorizontalAlign = HorizontalAlign.Left;

            if (strHAlign == "center")
                field.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
            else if (strHAlign == "right")
                field.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
            else
                field.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;

            if (LayUtil.GetAttribute(node, "showfilter") == "no")
                field.AllowFiltering = false;
            field.ItemStyle.Font.Name = LayUtil.GetAttribute(node, "font-family");
            // The font size is passed to FontUnit as written in the XML, without the "px" that
            // header labels add.
            field.ItemStyle.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));

            if (LayUtil.GetAttribute(node, "color") != "")
                field.ItemStyle.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));

            string wd = LayUtil.GetAttribute(node, "width");

            // Same width and heading rules as the link column above, so both kinds of columns line
            // up with the width total GenDG computes.
            if (LayUtil.IsNumeric(wd))
            {
                {
                    if (LayUtil.GetAttribute(node, "showfilter") != "no")
                    {
                        int nWidth = int.Parse(wd);
                        if (nWidth < LayUtil.nRadGridFilterMinWidth)
                            nWidth = LayUtil.nRadGridFilterMinWidth;
                        field.HeaderStyle.Width = new Unit(nWidth + "px");
                        field.FilterControlWidth = new Unit((nWidth - 35).ToString() + "px");
                    }
                    else
                        field.HeaderStyle.Width = new Unit(wd + "px");
                }
                field.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                if (field.HeaderText == "")
                    field.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }
            else
            {
                field.HeaderStyle.Width = new Unit(LayUtil.nRadGridFilterMinWidth + "px");
                if (LayUtil.GetAttribute(node, "showfilter") != "no")
                    field.FilterControlWidth = new Unit((LayUtil.nRadGridFilterMinWidth - 35).ToString() + "px");
                field.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
                if (field.HeaderText == "")
                    field.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }

            dgResult.Columns.Add(field);
        }
    }

    /// <summary>
    /// Returns a request type id without its parent prefix, loading the id-to-parent table once on
    /// first use. If the parent of "A/B" is "A", the result skips the parent's length plus one
    /// separator character and gives "B"; ids with no parent, or unknown ids, come back unchanged.
    /// The id must start with its parent's text for the cut to be meaningful.
    /// </summary>
    private string GetReqTypeShort(string strReqType)
    {
        if (htReqType == null)
        {
            htReqType = new Hashtable();
            DataSet ds = LibReqTypeDA.GetReqTypeInfo("");
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    htReqType[row["sys_requesttype_id"].ToString()] = row["sys_requesttypeparent_id"].ToString();
                }
            }
        }
        string strRet;
        if (htReqType[strReqType] != null && htReqType[strReqType].ToString() != "")
        {
            strRet = htReqType[strReqType].ToString();
            return strReqType.Substring(strRet.Length + 1);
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

    private Hashtable htUserDefineVal = null;
    /// <summary>
    /// Returns a user-defined filter value for filter row nRow; bSnd picks the second value of a
    /// range. The table of values is taken from Application under the name given in the
    /// filterSetting query value and is then removed there, so it can be read only once and is
    /// cached in htUserDefineVal for the rest of the request.
    /// </summary>
    private string GetUserDefineVal(int nRow, bool bSnd)
    {
        if (htUserDefineVal == null)
        {
            string strN = LayUtil.GetQueryString(Request, "filterSetting");
            if (Application[strN] != null)
            {
                htUserDefineVal = (Hashtable)Application[strN];
                Application.Remove(strN);
            }
            else
            {
                // The cache stays null when no table is found, so every later call checks
                // Application again and gets "".
                return "";
            }
        }
        // Keys are "filter" plus the row index, with "_2" for the second value: row 2's second
        // value is read from "filter2_2".
        string strFilterN = "filter" + nRow.ToString();
        if (bSnd)
            strFilterN += "_2";
        if (htUserDefineVal[strFilterN] != null)
        {
            return htUserDefineVal[strFilterN].ToString();
        }
        else
            return "";
    }

    /// <summary>
    /// The GenerateFilterStatements Generates the Filter Statement derived from adding Filter conditions in the Report Screen
    /// </summary>
    /// <param name="aRows"></param>
    /// <param name="cmd"></param>
    /// <returns></returns>
    private string GenerateFilterStatements(List<string> aRows, SqlCommand cmd)
    {
        // sbWhere holds the opening WHERE, the first row and every later non-AND row; sbAndStmts
        // holds each later AND row as its own group appended after sbWhere is closed. Rows "a =
        // 5", then "OR b is x", then "AND c contains y" give " WHERE (( a = 5) OR ( b = 'x')) AND
        // ( c LIKE '%y%')".
        StringBuilder sbAndFilter = new StringBuilder();
        StringBuilder sbAndStmts = new StringBuilder();
        StringBuilder sbWhere = new StringBuilder();

        for (int i = 0; i < aRows.Count; i++)
        {
            var c = aRows[i];
            // Segments of a row: 0 joiner (AND, OR or other), 1 column expression followed by
            // "|table" entries, 2 operator, 3 first value, 4 second value, 5 pipe-separated table
            // chain, 6 user-defined flag; a row with fewer than five segments makes the indexing
            // throw.
            string[] stmts = c.Split('&');
            string AndOr = stmts[0];
            string FilterValue = stmts[1].Split('|')[0];
            string DateFilterOperator = stmts[2];
            string EnteredFilterValue1 = stmts[3];
            string EnteredFilterValue2 = stmts[4];
            bool bAndStmts = false;

            string bUsd = "false";
            // The user-defined flag at index 6 is read only when the row has more than seven
            // segments.
            if (stmts.Length > 7)
            {
                bUsd = stmts[6];
            }
            // For a user-defined row the entered values are replaced by those stored for this row
            // index, which can be "" when none were stored.
            if (bUsd == "true")
            {
                EnteredFilterValue1 = GetUserDefineVal(i, false);
                EnteredFilterValue2 = GetUserDefineVal(i, true);
            }

            // Single quotes are doubled for the quoted forms, and the symbol operators leave a
            // value unquoted only if it parses as a number in the invariant culture: "42" or
            // "1.5e3" stay bare, "1,5" or "abc" become quoted.
            string SafeFilterValue1 = EnteredFilterValue1.Replace("'", "''");
            double dNumber;
            string SqlFilterValue1 = double.TryParse(EnteredFilterValue1, NumberStyles.Float, CultureInfo.InvariantCulture, out dNumber) ? EnteredFilterValue1 : "'" + SafeFilterValue1 + "'";

            // An opening WHERE that received no condition text is discarded so the next row starts
            // a fresh one.
            if (sbWhere.ToString().Trim() == "WHERE (()") sbWhere.Clear();
            // An AND row goes to sbAndStmts only once sbWhere has content; the first row always
            // lands in sbWhere, whatever its joiner.
            if (AndOr == "AND" && !(sbWhere.ToString().Equals(string.Empty)))
            {
                bAndStmts = false;
                if (!(sbWhere.ToString().Equals(string.Empty)))
                    sbAndStmts.Append(string.Format(" {0} (", AndOr));
                else
                    sbAndStmts.Append(" WHERE (");
            }
            else
            {
                if (!(sbWhere.ToString().Equals(string.Empty)))
                {
                    sbWhere.Append(string.Format(" {0} (", AndOr));
                    bAndStmts = false;
                }
                else
                {
                    // The first row opens two parentheses: one closed after this row, one closed
                    // after the loop around all non-AND rows.
                    sbWhere.Append(" WHERE ((");
                    bAndStmts = true;

                }
            }

            // Entries of segment 5 form a chain such as "A fields|B fields"; GetTableJoins turns
            // neighbouring pairs into LEFT JOINs on the shared list, so a filter can reach columns
            // of related tables.
            string sTablesAdded = string.Empty;

            List<string> oListofTables = new List<string>();


            ///
            /// Add table names along with the field name that is used in the Filter statement
            ///
            foreach (string sFld in c.Split('&')[5].Split('|'))
            {
                string sFile = sFld;
                if (sFile != "") oListofTables.Add(sFile.ToString());
            }
            ///
            /// With all the table names added to the List<>, call GetTableJoins() to get the foreign key join statements
            ///
            GetTableJoins(oListofTables);

            // Every case writes into sbAndStmts for a later AND row and into sbWhere otherwise,
            // using the bAndStmts flag set above.
            switch (DateFilterOperator)
            {
                case IS:
                    if (AndOr == "AND" && !(bAndStmts))
                    {
                        sbAndStmts.Append(string.Format(" {0} = '{1}'", FilterValue, SafeFilterValue1));
                        // An empty value for "is" also matches NULL, giving " f = '' OR f IS
                        // NULL"; for "is not" the empty value adds " AND f IS NOT NULL".
                        if (EnteredFilterValue1 == "")
                        {
                            sbAndStmts.Append(string.Format(" OR {0} IS NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    else
                    {
                        sbWhere.Append(string.Format(" {0} = '{1}'", FilterValue, SafeFilterValue1));
                        if (EnteredFilterValue1 == "")
                        {
                            sbWhere.Append(string.Format(" OR {0} IS NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    break;

                case IS_NOT:
                    if (AndOr == "AND" && !(bAndStmts))
                    {
                        sbAndStmts.Append(string.Format(" {0} <> '{1}'", FilterValue, SafeFilterValue1));
                        if (EnteredFilterValue1 == "")
                        {
                            sbAndStmts.Append(string.Format(" AND {0} IS NOT NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    else
                    {
                        sbWhere.Append(string.Format(" {0} <> '{1}'", FilterValue, SafeFilterValue1));
                        if (EnteredFilterValue1 == "")
                        {
                            sbWhere.Append(string.Format(" AND {0} IS NOT NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    break;

                // "is empty" and "is not empty" compare with the empty string; the NULL check is
                // added only when the entered value is also empty, which for these operators is
                // the usual case.
                case IS_EMPTY:
                    if (AndOr == "AND" && !(bAndStmts))
                    {
                        sbAndStmts.Append(string.Format(" {0} = ''", FilterValue, SafeFilterValue1));
                        if (EnteredFilterValue1 == "")
                        {
                            sbAndStmts.Append(string.Format(" OR {0} IS NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    else
                    {
                        sbWhere.Append(string.Format(" {0} = ''", FilterValue, SafeFilterValue1));
                        if (EnteredFilterValue1 == "")
                        {
                            sbWhere.Append(string.Format(" OR {0} IS NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    break;

                case IS_NOT_EMPTY:
                    if (AndOr == "AND" && !(bAndStmts))
                    {
                        sbAndStmts.Append(string.Format(" {0} <> ''", FilterValue, SafeFilterValue1));
                        if (EnteredFilterValue1 == "")
                        {
                            sbAndStmts.Append(string.Format(" AND {0} IS NOT NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    else
                    {
                        sbWhere.Append(string.Format(" {0} <> ''", FilterValue, SafeFilterValue1));
                        if (EnteredFilterValue1 == "")
                        {
                            sbWhere.Append(string.Format(" AND {0} IS NOT NULL", FilterValue, SafeFilterValue1));
                        }
                    }
                    break;

                // LIKE patterns use the doubled-quote value, so "starts with ab" becomes " f LIKE
                // 'ab%'"; % and _ typed by the user keep their LIKE meaning.
                case STARTS_WITH:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} LIKE '{1}%'", FilterValue, SafeFilterValue1));
                    else sbWhere.Append(string.Format(" {0} LIKE '{1}%'", FilterValue, SafeFilterValue1));
                    break;

                case ENDS_WITH:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} LIKE '%{1}'", FilterValue, SafeFilterValue1));
                    else sbWhere.Append(string.Format(" {0} LIKE '%{1}'", FilterValue, SafeFilterValue1));
                    break;

                case CONTAINS:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} LIKE '%{1}%'", FilterValue, SafeFilterValue1));
                    else sbWhere.Append(string.Format(" {0} LIKE '%{1}%'", FilterValue, SafeFilterValue1));
                    break;

                case DOES_NOT_CONTAIN:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} NOT LIKE '%{1}%'", FilterValue, SafeFilterValue1));
                    else sbWhere.Append(string.Format(" {0} NOT LIKE '%{1}%'", FilterValue, SafeFilterValue1));
                    break;

                // With value 10 the condition is " f = 10"; with value x it is " f = 'x'".
                case EQUALS:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} = {1}", FilterValue, SqlFilterValue1));
                    else sbWhere.Append(string.Format(" {0} = {1}", FilterValue, SqlFilterValue1));
                    break;

                case NOT_EQUALS:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} <> {1}", FilterValue, SqlFilterValue1));
                    else sbWhere.Append(string.Format(" {0} <> {1}", FilterValue, SqlFilterValue1));
                    break;

                case LESS_THAN:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} < {1}", FilterValue, SqlFilterValue1));
                    else sbWhere.Append(string.Format(" {0} < {1}", FilterValue, SqlFilterValue1));
                    break;

                case LESS_THAN_OR_EQUAL:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} <= {1}", FilterValue, SqlFilterValue1));
                    else sbWhere.Append(string.Format(" {0} <= {1}", FilterValue, SqlFilterValue1));
                    break;

                case GREATER_THAN:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} > {1}", FilterValue, SqlFilterValue1));
                    else sbWhere.Append(string.Format(" {0} > {1}", FilterValue, SqlFilterValue1));
                    break;

                case GREATER_THAN_OR_EQUAL:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} >= {1}", FilterValue, SqlFilterValue1));
                    else sbWhere.Append(string.Format(" {0} >= {1}", FilterValue, SqlFilterValue1));
                    break;

                // The date operators produce parameterised text and add their parameters to cmd,
                // so the same command must later run the SQL this text is spliced into.
                case ON:
                case NOT_ON:
                case BEFORE:
                case AFTER:
                case BETWEEN:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(GenerateDateFilterString(FilterValue, DateFilterOperator, EnteredFilterValue1, EnteredFilterValue2, cmd));
                    else sbWhere.Append(GenerateDateFilterString(FilterValue, DateFilterOperator, EnteredFilterValue1, EnteredFilterValue2, cmd));
                    break;

                // Any other operator text is placed between field and quoted value exactly as
                // given.
                default:
                    if (AndOr == "AND" && !(bAndStmts)) sbAndStmts.Append(string.Format(" {0} {1} '{2}'", FilterValue, DateFilterOperator, SafeFilterValue1));
                    else sbWhere.Append(string.Format(" {0} {1} '{2}'", FilterValue, DateFilterOperator, SafeFilterValue1));
                    break;
            }
            // Each row closes the group it opened in the builder it wrote to.
            if (AndOr == "AND" && bAndStmts == false)
                sbAndStmts.Append(")");
            else
                sbWhere.Append(")");
        }

        // Closes the outer parenthesis opened by the first row.
        if (sbWhere.Length > 0)
            sbWhere.Append(")");

        if (sbWhere.ToString().Trim() == "WHERE(())" && string.IsNullOrEmpty(sbAndStmts.ToString()))
            return "";

        // An empty row list returns ""; callers still strip "WHERE (())" from the result before
        // appending it.
        return sbWhere.ToString() + sbAndStmts.ToString();
    }

    /// <summary>
    /// This function generates the Date Filter String
    /// </summary>
    /// <param name="aFilterField">Date Field</param>
    /// <param name="aDateFilterOperator"></param>
    /// <param name="aFilterValue1"></param>
    /// <param name="aFilterValue2"></param>
    /// <param name="cmd"></param>
    /// <returns></returns>
    private string GenerateDateFilterString(string aFilterField, string aDateFilterOperator, string aFilterValue1, string aFilterValue2, SqlCommand cmd)
    {
        // Resolves both ends of the date range with the keyword helpers, then writes a comparison
        // on the field with freshly numbered parameters and adds their parsed values to cmd.
        StringBuilder sbDateFilter = new StringBuilder();

        string filterValue1 = GetFirstDateValue(aFilterValue1);
        // BETWEEN takes its end from the second entered value; every other operator takes both
        // ends from the first value, so a keyword such as "Today" spans today up to tomorrow.
        string filterValue2 = aDateFilterOperator == BETWEEN ? GetSecondDateValue(aFilterValue2) : GetSecondDateValue(aFilterValue1);
        // A literal date is returned unchanged by GetSecondDateValue, so ON and NOT ON widen it
        // here to one day: a date D becomes the range from D up to D plus one day.
        if ((aDateFilterOperator == ON || aDateFilterOperator == NOT_ON) && filterValue2 == aFilterValue1)
            filterValue2 = DateTime.Parse(filterValue2).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");

        // Both numbers are taken even for BEFORE and AFTER, which use only one, so the counter
        // always advances by two.
        nParamCnt++;
        string DateValue1 = "@Param" + nParamCnt.ToString();
        nParamCnt++;
        string DateValue2 = "@Param" + nParamCnt.ToString();

        switch (aDateFilterOperator)
        {
            // Half-open range: start included, end excluded.
            case ON:
                sbDateFilter.Append(string.Format(" {0} >= {1} AND {0} < {2}", aFilterField, DateValue1, DateValue2));
                cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                break;

            // The complement of ON: before the start or at or after the end.
            case NOT_ON:
                sbDateFilter.Append(string.Format(" {0} < {1} OR {0} >= {2}", aFilterField, DateValue1, DateValue2));
                cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                break;

            case BEFORE:
                sbDateFilter.Append(string.Format(" {0} < {1}", aFilterField, DateValue1));
                cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                break;

            // AFTER compares with the range end, so "after Today" means from tomorrow on, and a
            // literal date D means from D on.
            case AFTER:
                sbDateFilter.Append(string.Format(" {0} >= {1}", aFilterField, DateValue2));
                cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                break;

            // SQL BETWEEN includes both ends.
            case BETWEEN:
                sbDateFilter.Append(string.Format(" {0} BETWEEN {1} AND {2}", aFilterField, DateValue1, DateValue2));
                cmd.Parameters.AddWithValue(DateValue1, DateTime.Parse(filterValue1));
                cmd.Parameters.AddWithValue(DateValue2, DateTime.Parse(filterValue2));
                break;
        }

        return sbDateFilter.ToString();
    }

    /// <summary>
    /// Returns the start of the range named by a relative keyword as text, dates as yyyy-MM-dd and
    /// hour or minute ranges with a time, or the input itself when it is no keyword.
    /// </summary>
    private string GetFirstDateValue(string aFilterValue)
    {
        string firstDateValue = "";
        switch (aFilterValue)
        {
            case TODAY:

                firstDateValue = DateTime.Now.ToString("yyyy-MM-dd");
                break;

            case YESTERDAY:
                firstDateValue = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
                break;

            case TOMORROW:
                firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case THIS_WEEK:
                // Steps back by DayOfWeek, where Sunday is 0, so on a Wednesday (3) the week
                // starts three days earlier, on Sunday.
                firstDateValue = DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek).ToString("yyyy-MM-dd");
                break;

            case THIS_MONTH:
                firstDateValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("yyyy-MM-dd");
                break;

            case THIS_YEAR:
                firstDateValue = new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM-dd");
                break;

            // "Last" day-based keywords start that many days back from today, and
            // GetSecondDateValue ends them at tomorrow, so today is included.
            case LAST_WEEK:
                firstDateValue = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
                break;

            case NEXT_WEEK:
                // "Next" day-based keywords start tomorrow, leaving today out.
                firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case LAST_MONTH:
                firstDateValue = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                break;

            case NEXT_MONTH:
                firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case LAST_YEAR:
                firstDateValue = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
                break;

            case NEXT_YEAR:
                firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case LAST_30_DAYS:
                firstDateValue = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd");
                break;

            case NEXT_30_DAYS:
                firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case LAST_60_DAYS:
                firstDateValue = DateTime.Now.AddDays(-60).ToString("yyyy-MM-dd");
                break;

            case NEXT_60_DAYS:
                firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case LAST_90_DAYS:
                firstDateValue = DateTime.Now.AddDays(-90).ToString("yyyy-MM-dd");
                break;

            case NEXT_90_DAYS:
                firstDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            // Hour and minute ranges keep the time of day, so they start exactly the given span
            // before the current moment.
            case LAST_1_HOUR:
                firstDateValue = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_1_HOUR:
                firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case LAST_30_MINS:
                firstDateValue = DateTime.Now.AddMinutes(-30).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_30_MINS:
                firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case LAST_15_MINS:
                firstDateValue = DateTime.Now.AddMinutes(-15).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_15_MINS:
                firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case LAST_1_MIN:
                firstDateValue = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_1_MIN:
                firstDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            // Any other text is taken as a literal date and parsed later by DateTime.Parse.
            default:
                firstDateValue = aFilterValue;
                break;
        }

        return firstDateValue;
    }

    /// <summary>
    /// Returns the exclusive end that pairs with GetFirstDateValue for the same keyword, or the
    /// input itself when it is no keyword.
    /// </summary>
    private string GetSecondDateValue(string aFilterValue)
    {
        string secondDateValue = "";
        switch (aFilterValue)
        {
            case TODAY:
                secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case YESTERDAY:
                secondDateValue = DateTime.Now.ToString("yyyy-MM-dd");
                break;

            case TOMORROW:
                secondDateValue = DateTime.Now.AddDays(2).ToString("yyyy-MM-dd");
                break;

            case THIS_WEEK:
                // Adds 7 - DayOfWeek days, so on a Wednesday (3) the end is four days later, the
                // following Sunday, closing the Sunday-to-Saturday week.
                secondDateValue = DateTime.Now.AddDays(7 - (int)DateTime.Now.DayOfWeek).ToString("yyyy-MM-dd");
                break;

            case THIS_MONTH:
                // First day of next month, so the whole current month falls before it.
                secondDateValue = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).ToString("yyyy-MM-dd");
                break;

            case THIS_YEAR:
                // First day of next year.
                secondDateValue = new DateTime(DateTime.Now.Year + 1, 1, 1).ToString("yyyy-MM-dd");
                break;

            case LAST_WEEK:
                secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case NEXT_WEEK:
                secondDateValue = DateTime.Now.AddDays(8).ToString("yyyy-MM-dd");
                break;

            case LAST_MONTH:
                secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case NEXT_MONTH:
                secondDateValue = DateTime.Now.AddMonths(1).ToString("yyyy-MM-dd");
                break;

            case LAST_YEAR:
                secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case NEXT_YEAR:
                secondDateValue = DateTime.Now.AddYears(1).ToString("yyyy-MM-dd");
                break;

            case LAST_30_DAYS:
                secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case NEXT_30_DAYS:
                secondDateValue = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");
                break;

            case LAST_60_DAYS:
                secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case NEXT_60_DAYS:
                secondDateValue = DateTime.Now.AddDays(60).ToString("yyyy-MM-dd");
                break;

            case LAST_90_DAYS:
                secondDateValue = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                break;

            case NEXT_90_DAYS:
                secondDateValue = DateTime.Now.AddDays(90).ToString("yyyy-MM-dd");
                break;

            case LAST_1_HOUR:
                secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_1_HOUR:
                secondDateValue = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case LAST_30_MINS:
                secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_30_MINS:
                secondDateValue = DateTime.Now.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case LAST_15_MINS:
                secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_15_MINS:
                secondDateValue = DateTime.Now.AddMinutes(15).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case LAST_1_MIN:
                secondDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                break;

            case NEXT_1_MIN:
                secondDateValue = DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss");
                break;

            default:
                secondDateValue = aFilterValue;
                break;
        }

        return secondDateValue;
    }

    /// <summary>
    /// Period names matched by their ToString text against the report's TimePeriod in GetTrendData.
    /// </summary>
    private enum TimePeriod
    {
        Year = 0,
        Quarter,
        Month,
        Week,
        Day,
        Hour
    }

    /// <summary>
    /// An empty type renders nothing; "Grid" and "Trend Chart" have their own renderers, and every
    /// other type goes to the pie or column chart.
    /// </summary>
    private void RunReport(Report aReport)
    {
        if (aReport.Type == "") return;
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
    /// Builds the results grid, applies saved grid settings when grid mode is on, then selects the
    /// master table's key column plus every selected field, with joins and filters, and binds the
    /// result.
    /// </summary>
    private void RunReportGrid(Report aReport)
    {
        Control container = phCtrls;
        RadGrid dgResult = GenDG(dgNode);
        string sView = ViewState["grid"].ToString();

        if (ViewState["grid"].ToString() == "true")
        {
            string strSetting = ViewState["setting"].ToString();
            string strCookie = ViewState["cookie"].ToString();
            // The cookie takes precedence: when cookie is "true" the settings key is not consulted
            // even if no cookie was sent.
            if (strCookie == "true")
            {
                if (Request.Cookies["EXPGrid"] != null)
                {
                    GridSettingsPersister gsp = new GridSettingsPersister(dgResult);
                    HttpCookie cookie = Request.Cookies["EXPGrid"];
                    string s = cookie.Value;
                    gsp.LoadSettings(s);
                }
            }
            else if (strSetting != "")
            {
                if (Application[strSetting] != null)
                {
                    GridSettingsPersister gsp = new GridSettingsPersister(dgResult);
                    string _settingss = Application[strSetting].ToString();
                    // The settings entry is removed once read, so it is applied once only.
                    Application.Remove(strSetting);
                    gsp.LoadSettings(_settingss);
                }
            }
        }

        // The grid is added before the query runs, so it stays on the page even when the method
        // returns early.
        phCtrls.Controls.Add(dgResult);
        // Fresh join list for this statement; both loops below and the filter builder add to it.
        _listTableJoins = new List<string>();

        string sSelectStmt = "SELECT ";

        /// <summary>
        /// Add the Reference Numbers Along with the Displayed fields for the Reporting SELECT Statement.
        /// This Reference Number sys_<file_module>_id is used for hyperlinking to the actual record's page
        /// </summary>
        if (aReport.MasterTableName == "request")
        {
            sSelectStmt += "request.sys_request_id,";
        }
        else if (aReport.MasterTableName == "problem")
        {
            sSelectStmt += "problem.sys_problem_id,";
        }
        else if (aReport.MasterTableName == "change")
        {
            sSelectStmt += "change.sys_change_id,";
        }
        else if (aReport.MasterTableName == "action")
        {
            sSelectStmt += "action.sys_action_id,";
        }


        /// <summary>
        /// Selected Fields' Name and displayed-column heading can be refreshed from the below 
        /// datasource <see cref="aReport.SelectedFields"/>
        /// </summary>
        if (aReport.SelectedFields.Count == 0) return;
        // With no selected fields the grid stays on the page unbound. Filter rows are walked first
        // only to collect their joins.
        List<string> SelectFields = new List<string>();
        foreach (string sFilter in aReport.FilterFields)
        {
            string sField = sFilter;
            string FieldandTable = sField.Split('&')[1];
            List<string> oListofTables = new List<string>();
            // Text after the first "|" of segment 1 is the table chain; without a "|" IndexOf
            // gives -1 and the whole text is one entry, for which GetTableJoins adds nothing.
            string newStr = FieldandTable.Substring(FieldandTable.IndexOf("|") + 1);
            foreach (string sFld in newStr.Split('|'))
            {
                string sFile = sFld;
                oListofTables.Add(sFile.ToString());
            }
            GetTableJoins(oListofTables);
        }
        foreach (string strField in aReport.SelectedFields)
        {
            string sField = strField;
            // The part before the first "|" is the column expression, such as "request.title"; the
            // rest is its table chain.
            SelectFields.Add(sField.Split('|')[0]);

            /// <summary>
            /// If others part of the Selected fields are referenced to the below columns, then add the mentioned 
            /// trail of file_<TableName> to and fro references in List<> variable <see cref="oListofTables"/> and 
            /// later on call "GetTableJoins()" to get the foreign key joins for the tables mentioned.
            /// </summary>
            List<string> oListofTables = new List<string>();
            string newStr = sField.Substring(sField.IndexOf("|") + 1);
            foreach (string sFld in newStr.Split('|'))
            {
                string sFile = sFld;
                oListofTables.Add(sFile.ToString());
            }
            //Add list of file_<TableName> to variable(_listTableJoins) and get the foreign keys from GetTableJoins()
            GetTableJoins(oListofTables);
        }
        sSelectStmt += string.Join(", ", SelectFields.ToArray());
        // The master table is bracketed so names such as "action" or "change" are read as
        // identifiers.
        sSelectStmt += " FROM [" + aReport.MasterTableName + "]";
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = System.Data.CommandType.Text;
        // The filter text must be built before the joins are joined below, since its rows can add
        // joins too.
        string sFilterStmt = GenerateFilterStatements(aReport.FilterFields, cmd).Replace("WHERE (())", "");
        sSelectStmt += string.Join("", _listTableJoins.ToArray());
        sSelectStmt += sFilterStmt;

        cmd.CommandText = sSelectStmt;
        DataSet data = LayUtilDA.GetDSCMD(cmd);

        // A null result or one without tables hides the grid.
        if (data != null && data.Tables.Count > 0)
        {
            dgResult.DataSource = data;
            dgResult.DataBind();
        }
        else
        {
            dgResult.Visible = false;
        }
    }

    /// <summary>
    /// Counts rows per value of the group-by field and binds the counts to the pie chart for "Pie
    /// Chart" reports or to the column chart otherwise, optionally adding a summary grid bound to
    /// the same table. The chart's size and position come from the detail element's chart
    /// attributes.
    /// </summary>
    private void RunReportChart(Report aReport)
    {
        _listTableJoins = new List<string>();
        UltraChart chart = null;


        if (aReport.Type == "Pie Chart")
        {
            chart = chartPie;
        }
        else
        {
            chart = chartCol;
        }

        chart.Visible = true;
        string ww = dgNode.GetAttribute("chartwidth");
        // Width and height change only when numeric, so the designer sizes stay otherwise.
        if (LayUtil.IsNumeric(ww))
        {
            chart.Width = new Unit(ww + "px");
        }
        string hh = dgNode.GetAttribute("chartheight");
        if (LayUtil.IsNumeric(hh))
        {
            chart.Height = new Unit(hh + "px");
        }
        chart.Style["Top"] = dgNode.GetAttribute("charttop") + "px";
        chart.Style["Left"] = dgNode.GetAttribute("chartleft") + "px";
        chart.Style["Position"] = "absolute";
        string strSeriesLabel = aReport.GroupByField;
        string strCount = "Total";

        XmlNode chartNode = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];

        foreach (XmlElement child in chartNode.ChildNodes)
            if (child.Name == "field1") strSeriesLabel = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            else if (child.Name == "field2") strCount = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");

        // For group field G this gives "SELECT ISNULL(G, 'None') AS G, COUNT(*) AS Total FROM
        // [table]" plus joins, filter, "GROUP BY G ORDER BY Total DESC", so NULL groups show as
        // None and the largest count comes first.
        string strSql = "SELECT ISNULL(" + aReport.GroupByField + ", 'None') AS " + aReport.GroupByField + ", COUNT(*) AS Total FROM " + AddBracketsToTableName(aReport.MasterTableName);
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = System.Data.CommandType.Text;
        string sFilterStmt = GenerateFilterStatements(aReport.FilterFields, cmd).Replace("WHERE (())", "");
        strSql += string.Join("", _listTableJoins.ToArray());
        strSql += sFilterStmt;
        strSql += " GROUP BY " + aReport.GroupByField + " ORDER BY Total DESC";

        cmd.CommandText = strSql;
        // Tables[0] is read without a null or count check.
        DataTable dtFilteredData = LayUtilDA.GetDSCMD(cmd).Tables[0];

        Hashtable htStaffPieChart = new Hashtable();
        // The renderer gets the filtered table so it can resolve the <MY_VALUE> tooltip token set
        // in MyInit.
        htStaffPieChart.Add("MY_VALUE", new MyLabelRendererReportPDF(dtFilteredData));
        chart.LabelHash = htStaffPieChart;
        chart.DataSource = dtFilteredData;
        chart.DataBind();

        // The summary grid sits in a table with a 50px spacer row below it, placed at the detail
        // element's top and left.
        if (gReport.ShowSummaryGrid)
        {
            RadGrid dgResult = GenDG(dgNode);
            HtmlTable htbl = new HtmlTable();
            HtmlTableRow tr = new HtmlTableRow();
            HtmlTableCell td = new HtmlTableCell();
            tr.Cells.Add(td);
            td.Controls.Add(dgResult);
            htbl.Controls.Add(tr);
            tr = new HtmlTableRow();
            td = new HtmlTableCell();
            tr.Height = "50px";
            td.Height = "50px";
            tr.Cells.Add(td);
            htbl.Controls.Add(tr);
            phCtrls.Controls.Add(htbl);
            htbl.Style["Top"] = dgNode.GetAttribute("top") + "px";
            htbl.Style["Left"] = dgNode.GetAttribute("left") + "px";
            htbl.Style["Position"] = "absolute";
            dgResult.DataSource = dtFilteredData;
            dgResult.DataBind();
        }
    }

    /// <summary>
    /// Names the first series of a bound chart after the heading of the detail element's field1,
    /// with quotes doubled; without a field1 the group-by field name is used.
    /// </summary>
    private void radChartResults_DataBound(object sender, EventArgs e)
    {
        string strSeriesLabel = gReport.GroupByField;
        string strCount = "Total";

        XmlNode chartNode = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];

        foreach (XmlElement child in chartNode.ChildNodes)
            if (child.Name == "field1") strSeriesLabel = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            else if (child.Name == "field2") strCount = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
        Telerik.Web.UI.RadChart chart = (Telerik.Web.UI.RadChart)sender;
        chart.Series[0].Name = strSeriesLabel;
    }

    private void radChartResults_DataBinding(object sender, EventArgs e)
    {
        string strSeriesLabel = gReport.GroupByField;
        string strCount = "Total";

        XmlNode chartNode = xmlForm.DocumentElement.GetElementsByTagName("detail")[0];

        foreach (XmlElement child in chartNode.ChildNodes)
            if (child.Name == "field1") strSeriesLabel = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
            else if (child.Name == "field2") strCount = LayUtil.RplTm(Application, child.GetAttribute("heading")).Replace("'", "''");
        Telerik.Web.UI.RadChart chart = (Telerik.Web.UI.RadChart)sender;
        chart.Series[0].Name = strSeriesLabel;
    }



    /// <summary>
    /// Wraps a table name in square brackets, so "problem" becomes "[problem]".
    /// </summary>
    private string AddBracketsToTableName(string aTableName)
    {
        return "[" + aTableName + "]";
    }

    /// <summary>
    /// Sizes and positions the trend chart, sets its type, legend and tooltip from the report's
    /// chart type and grouping, then binds the pivoted table from GetTrendData. The tooltip and
    /// legend settings are applied even when there is no data to bind.
    /// </summary>
    private void RunReportTrendChart(Report aReport)
    {
        _listTableJoins = new List<string>();
        List<string> SelectFields = new List<string>();
        string strTime = string.Empty;

        chartTrend.Visible = true;
        string ww = dgNode.GetAttribute("chartwidth");
        if (LayUtil.IsNumeric(ww))
        {
            chartTrend.Width = new Unit(ww + "px");
        }
        string hh = dgNode.GetAttribute("chartheight");
        if (LayUtil.IsNumeric(hh))
        {
            chartTrend.Height = new Unit(hh + "px");
        }
        chartTrend.Style["Top"] = dgNode.GetAttribute("charttop") + "px";
        chartTrend.Style["Left"] = dgNode.GetAttribute("chartleft") + "px";
        chartTrend.Style["Position"] = "absolute";

        DataTable dt = GetTrendData(aReport);
        // "Bar" switches to a column chart, and ungrouped bars use a custom linear color model.
        if (aReport.ChartType == "Bar")
        {
            chartTrend.ChartType = Infragistics.UltraChart.Shared.Styles.ChartType.ColumnChart;
            if (aReport.GroupByField == "")
            {
                chartTrend.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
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

        // No data leaves the chart visible but unbound.
        if (dt == null || dt.Rows.Count == 0) return;
        chartTrend.DataSource = dt;
        chartTrend.DataBind();
    }

    /// <summary>
    /// Fetches trend counts per time period, optionally per group value, fills in zero rows for
    /// periods with no data, and pivots the result into the shape the chart binds to. The date
    /// range comes from the report's range settings through the keyword helpers; any parse failure
    /// returns null.
    /// </summary>
    private DataTable GetTrendData(Report aReport)
    {
        string strTable = aReport.MasterTableName;
        string strGroupBy = aReport.GroupByField;
        string strTrend = aReport.TrendField;
        string strTime = aReport.TimePeriod;
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = System.Data.CommandType.Text;
        // Built first so the joins it adds are in _listTableJoins when strFrom is taken from the
        // list below.
        string sFilterStmt = GenerateFilterStatements(aReport.FilterFields, cmd).Replace("WHERE (())", "");


        string strFrom = string.Join("", _listTableJoins.ToArray());
        DataTable dtTrend = null;
        DataTable dtRet = null;
        DateTime dtStartT = DateTime.MaxValue;
        DateTime dtEndT = DateTime.MaxValue;

        try
        {
            var firstValue = GetFirstDateValue(aReport.DateRangeValue1);
            var secondValue = aReport.DateRangeType == BETWEEN ? GetSecondDateValue(aReport.DateRangeValue2) : GetSecondDateValue(aReport.DateRangeValue1);

            // A date-only start gets a midnight time, and a date-only end gets an end-of-day time,
            // so the whole last day is inside the range.
            if (firstValue.IndexOf(":") == -1)
            {
                firstValue = firstValue + " 12:00:00 AM";
            }

            if (secondValue.IndexOf(":") == -1)
            {
                secondValue = secondValue + " 23:59:59 PM";
            }

            dtStartT = DateTime.Parse(firstValue);
            dtEndT = DateTime.Parse(secondValue);
        }
        catch
        {
            // Returns null, which RunReportTrendChart treats as no data.
            return dtTrend;
        }

        Hashtable htStaff = null;
        // A filter that came back as a lone closing parenthesis is emptied before it reaches the
        // trend query.
        if (sFilterStmt.Trim() == ")") sFilterStmt = sFilterStmt.Replace(")", "");
        if (strTime == TimePeriod.Month.ToString() || strTime == TimePeriod.Week.ToString() || strTime == TimePeriod.Quarter.ToString())
        {
            //Month Week Quarter
            if (strGroupBy == "")
            {
                // cmd already holds any @ParamN values the filter text refers to, and is passed
                // along so the query runs with them.
                dtTrend = ReportingDA.GetNoneGroupedTrendDataWithYear(strTable, strTrend, strTime, strFrom, sFilterStmt, cmd);
            }
            else
            {
                // htStaff collects each distinct group value as a key; its order is Hashtable
                // enumeration order, not sorted and not insertion order.
                dtTrend = ReportingDA.GetGroupedTrendDataWithYear(strTable, strGroupBy, strTrend, strTime, strFrom, sFilterStmt, cmd);
                htStaff = new Hashtable();
                foreach (DataRow row in dtTrend.Rows)
                {
                    htStaff[row["Value"].ToString()] = "true";
                }
            }
            // Counts keyed by period key, or by period key plus "|||" plus group value, so missing
            // periods can be filled with zero below.
            Hashtable htTime = new Hashtable();
            if (strGroupBy == "")
            {
                foreach (DataRow row in dtTrend.Rows)
                {
                    htTime[row["TimePeriod"].ToString()] = row["Count"].ToString();
                }
            }
            else
            {
                foreach (DataRow row in dtTrend.Rows)
                {
                    htTime[row["TimePeriod"].ToString() + "|||" + row["Value"].ToString()] = row["Count"].ToString();
                }
            }

            // Clone copies the columns only; rows are added in time order by the loop below.
            dtRet = dtTrend.Clone();
            DateTime d = dtStartT;
            // Walks from the start date to the end, one step per period. Month steps keep the
            // start's day of the month, so a range starting on the 20th samples the 20th of each
            // month, and a month whose 20th falls after the end is left out.
            while (d <= dtEndT)
            {
                string timeV = "";
                string timeT = "";
                switch (strTime)
                {
                    case "Month":
                        switch (d.Month.ToString())
                        {
                            case "1":
                                timeT = "Jan";
                                break;
                            case "2":
                                timeT = "Feb";
                                break;
                            case "3":
                                timeT = "Mar";
                                break;
                            case "4":
                                timeT = "Apr";
                                break;
                            case "5":
                                timeT = "May";
                                break;
                            case "6":
                                timeT = "Jun";
                                break;
                            case "7":
                                timeT = "Jul";
                                break;
                            case "8":
                                timeT = "Aug";
                                break;
                            case "9":
                                timeT = "Sep";
                                break;
                            case "10":
                                timeT = "Oct";
                                break;
                            case "11":
                                timeT = "Nov";
                                break;
                            case "12":
                                timeT = "Dec";
                                break;
                        }
                        // Labels use the last two digits of the year: month 3 gives label "Mar yy"
                        // and key "yy/3", which must match the TimePeriod text the query returns.
                        timeT = timeT + " " + d.Year.ToString().Substring(2);
                        timeV = d.Year.ToString().Substring(2) + "/" + d.Month.ToString();
                        break;

                    case "Week":
                        // Week number is (DayOfYear - 1) / 7 + 1, so day 15 is week 3 and day 365
                        // is week 53; label "3-yy", key "yy/3".
                        timeT = ((d.DayOfYear - 1) / 7 + 1).ToString() + "-" + d.Year.ToString().Substring(2);
                        timeV = d.Year.ToString().Substring(2) + "/" + ((d.DayOfYear - 1) / 7 + 1).ToString();
                        break;

                    case "Quarter":
                        // Quarter is (Month - 1) / 3 + 1, so month 8 gives Q3 with key "yy/3".
                        switch (((d.Month - 1) / 3 + 1).ToString())
                        {
                            case "1":
                                timeT = "Q1";
                                break;
                            case "2":
                                timeT = "Q2";
                                break;
                            case "3":
                                timeT = "Q3";
                                break;
                            case "4":
                                timeT = "Q4";
                                break;
                        }
                        timeT = timeT + " " + d.Year.ToString().Substring(2);
                        timeV = d.Year.ToString().Substring(2) + "/" + ((d.Month - 1) / 3 + 1).ToString();
                        break;
                }
                // Periods without data get a count of 0, so the chart shows gaps as zero bars or
                // points.
                if (strGroupBy == "")
                {
                    DataRow dr = dtRet.NewRow();
                    dr["TimePeriod"] = timeT;
                    if (htTime[timeV] == null) dr["Count"] = 0; else dr["Count"] = htTime[timeV];
                    dtRet.Rows.Add(dr);
                }
                else
                {
                    // Grouped output has one row per group value for every period, each with its
                    // own count or 0.
                    foreach (string strGB in htStaff.Keys)
                    {
                        DataRow dr = dtRet.NewRow();
                        dr["TimePeriod"] = timeT;
                        dr["Value"] = strGB;
                        string timeGroupKey = timeV + "|||" + strGB;
                        if (htTime[timeGroupKey] == null) dr["Count"] = 0; else dr["Count"] = htTime[timeGroupKey];
                        dtRet.Rows.Add(dr);
                    }
                }

                // Advances by one period; the outer test admits only Month, Week and Quarter.
                switch (strTime)
                {
                    case "Month":
                        d = d.AddMonths(1);
                        break;
                    case "Week":
                        d = d.AddDays(7);
                        break;
                    case "Quarter":
                        d = d.AddMonths(3);
                        break;
                    default:
                        d = dtEndT;
                        break;
                }
            }
        }
        else // Year Day Hour
        {
            if (strGroupBy == "")
            {
                dtTrend = ReportingDA.GetNoneGroupedTrendData(strTable, strTrend, strTime, strFrom, sFilterStmt, cmd);
            }
            else
            {
                dtTrend = ReportingDA.GetGroupedTrendData(strTable, strGroupBy, strTrend, strTime, strFrom, sFilterStmt, cmd);
                htStaff = new Hashtable();
                foreach (DataRow row in dtTrend.Rows)
                {
                    htStaff[row["Value"].ToString()] = "true";
                }
            }
            Hashtable htTime = new Hashtable();
            if (strGroupBy == "")
            {
                foreach (DataRow row in dtTrend.Rows)
                {
                    htTime[row["TimePeriod"].ToString()] = row["Count"].ToString();
                }
            }
            else
            {
                foreach (DataRow row in dtTrend.Rows)
                {
                    htTime[row["TimePeriod"].ToString() + "|||" + row["Value"].ToString()] = row["Count"].ToString();
                }
            }

            dtRet = dtTrend.Clone();
            DataRow dr;
            string timeV;
            string timeT;
            // Year rows are taken as the query returned them, without filling gaps.
            if (strTime == "Year")
            {
                dtRet = dtTrend.Copy();
            }
            else if (strTime == "DW")
            {
                // Ungrouped rows get day names Sun to Sat for values 1 to 7; grouped rows below
                // keep the numbers.
                timeT = "";
                for (int i = 1; i < 8; i++)
                {
                    timeV = i.ToString();
                    if (strGroupBy == "")
                    {
                        dr = dtRet.NewRow();
                        switch (timeV)
                        {
                            case "1":
                                timeT = "Sun";
                                break;
                            case "2":
                                timeT = "Mon";
                                break;
                            case "3":
                                timeT = "Tue";
                                break;
                            case "4":
                                timeT = "Wed";
                                break;
                            case "5":
                                timeT = "Thu";
                                break;
                            case "6":
                                timeT = "Fri";
                                break;
                            case "7":
                                timeT = "Sat";
                                break;
                        }
                        dr["TimePeriod"] = timeT;
                        if (htTime[timeV] == null) dr["Count"] = 0; else dr["Count"] = htTime[timeV];
                        dtRet.Rows.Add(dr);
                    }
                    else
                    {
                        foreach (string strGB in htStaff.Keys)
                        {
                            dr = dtRet.NewRow();
                            dr["TimePeriod"] = timeV;
                            dr["Value"] = strGB;
                            string timeGroupKey = timeV + "|||" + strGB;
                            if (htTime[timeGroupKey] == null) dr["Count"] = 0; else dr["Count"] = htTime[timeGroupKey];
                            dtRet.Rows.Add(dr);
                        }
                    }
                }
            }
            else if (strTime == "Hour")
            {
                // Hours 0 to 23 are always all listed, filled with 0 where the query returned
                // nothing.
                for (int i = 0; i < 24; i++)
                {
                    timeV = i.ToString();
                    if (strGroupBy == "")
                    {
                        dr = dtRet.NewRow();
                        dr["TimePeriod"] = timeV;
                        if (htTime[timeV] == null) dr["Count"] = 0; else dr["Count"] = htTime[timeV];
                        dtRet.Rows.Add(dr);
                    }
                    else
                    {
                        foreach (string strGB in htStaff.Keys)
                        {
                            dr = dtRet.NewRow();
                            dr["TimePeriod"] = timeV;
                            dr["Value"] = strGB;
                            string timeGroupKey = timeV + "|||" + strGB;
                            if (htTime[timeGroupKey] == null) dr["Count"] = 0; else dr["Count"] = htTime[timeGroupKey];
                            dtRet.Rows.Add(dr);
                        }
                    }
                }
            }
        }

        // Ungrouped data becomes one row named "Trend" with one integer column per period label;
        // the labels must be distinct, since each one becomes a column name.
        if (strGroupBy == "")
        {
            //simple grids
            DataTable dtTmp = new DataTable();
            DataColumn dc1 = new DataColumn();
            dc1.DataType = typeof(string);
            dc1.ColumnName = "IndexName";
            dc1.AutoIncrement = false;
            dc1.Caption = "IndexName";
            dc1.ReadOnly = false;
            dc1.Unique = false;
            dtTmp.Columns.Add(dc1);
            for (int j = 0; j < dtRet.Rows.Count; j++)
            {
                dc1 = new DataColumn();
                dc1.DataType = typeof(int);
                dc1.ColumnName = dtRet.Rows[j]["TimePeriod"].ToString();
                dc1.AutoIncrement = false;
                dc1.Caption = dtRet.Rows[j]["TimePeriod"].ToString(); ;
                dc1.ReadOnly = false;
                dc1.Unique = false;
                dtTmp.Columns.Add(dc1);
            }

            DataRow drt = dtTmp.NewRow();
            drt[0] = "Trend";
            for (int i = 0; i < dtRet.Rows.Count; i++)
            {
                // Reads the second column of each row as the count.
                drt[i + 1] = dtRet.Rows[i][1];
            }
            dtTmp.Rows.Add(drt);
            return dtTmp;
        }
        else
        {
            // Grouped bars: one row per period and one integer column per group value.
            if (aReport.ChartType == "Bar")
            {
                //cluster BAR
                DataTable dtTmp = new DataTable();
                DataColumn dc1 = new DataColumn();
                dc1.DataType = typeof(string);
                dc1.ColumnName = "IndexName";
                dc1.AutoIncrement = false;
                dc1.Caption = "IndexName";
                dc1.ReadOnly = false;
                dc1.Unique = false;
                dtTmp.Columns.Add(dc1);

                foreach (string strGB in htStaff.Keys)
                {
                    dc1 = new DataColumn();
                    dc1.DataType = typeof(int);
                    dc1.ColumnName = strGB;
                    dc1.AutoIncrement = false;
                    dc1.Caption = strGB;
                    dc1.ReadOnly = false;
                    dc1.Unique = false;
                    dtTmp.Columns.Add(dc1);
                }

                // Distinct periods in first-seen order, which is the time order the rows were
                // added in.
                List<string> ltime = new List<string>();
                Hashtable htTimePeriod = new Hashtable();
                for (int i = 0; i < dtRet.Rows.Count; i++)
                {
                    htTimePeriod[dtRet.Rows[i]["TimePeriod"].ToString()] = "true";
                    string strT = dtRet.Rows[i]["TimePeriod"].ToString();
                    if (!ltime.Contains(strT))
                    {
                        ltime.Add(dtRet.Rows[i]["TimePeriod"].ToString());
                    }
                }

                for (int i = 0; i < ltime.Count; i++)
                {
                    var key = ltime.ElementAt(i);
                    DataRow drt = dtTmp.NewRow();
                    drt[0] = key;
                    foreach (string strGB in htStaff.Keys)
                    {
                        // Looks up each period and group cell through GetTableVal; a missing pair
                        // gives 0.
                        drt[strGB] = int.Parse(GetTableVal(dtRet, key, strGB));
                    }
                    dtTmp.Rows.Add(drt);
                }
                return dtTmp;
            }
            else
            {
                //cluster COLUMN
                DataTable dtTmp = new DataTable();
                DataColumn dc1 = new DataColumn();
                dc1.DataType = typeof(string);
                dc1.ColumnName = "IndexName";
                dc1.AutoIncrement = false;
                dc1.Caption = "IndexName";
                dc1.ReadOnly = false;
                dc1.Unique = false;
                dtTmp.Columns.Add(dc1);

                // Grouped lines or columns: one row per group value and one integer column per
                // period, the reverse of the bar layout.
                List<string> ltime = new List<string>();
                Hashtable htTimePeriod = new Hashtable();
                for (int i = 0; i < dtRet.Rows.Count; i++)
                {
                    htTimePeriod[dtRet.Rows[i]["TimePeriod"].ToString()] = "true";
                    string strT = dtRet.Rows[i]["TimePeriod"].ToString();
                    if (!ltime.Contains(strT))
                    {
                        ltime.Add(dtRet.Rows[i]["TimePeriod"].ToString());
                    }
                }

                for (int i = 0; i < ltime.Count; i++)
                {
                    var key = ltime.ElementAt(i);
                    dc1 = new DataColumn();
                    dc1.DataType = typeof(int);
                    dc1.ColumnName = key;
                    dc1.AutoIncrement = false;
                    dc1.Caption = key;
                    dc1.ReadOnly = false;
                    dc1.Unique = false;
                    dtTmp.Columns.Add(dc1);
                }

                foreach (string strGB in htStaff.Keys)
                {
                    DataRow drt = dtTmp.NewRow();
                    drt[0] = strGB;
                    
                    int iCol = 1;
                    for (int i = 0; i < ltime.Count; i++)
                    {
                        var key = ltime.ElementAt(i);
                        drt[iCol++] = int.Parse(GetTableVal(dtRet, key, strGB));
                    }
                    dtTmp.Rows.Add(drt);
                }
                return dtTmp;
            }
        }
    }

    /// <summary>
    /// Returns the count text of the first row matching both period and group value by a linear
    /// scan, or "0" when there is none or the table is null.
    /// </summary>
    private string GetTableVal(DataTable dt, string strPeriod, string strGrpBy)
    {
        string strVal = "0";

        if (dt == null)
            return strVal;
        foreach (DataRow dr in dt.Rows)
        {
            if (dr["TimePeriod"].ToString() == strPeriod && dr["Value"].ToString() == strGrpBy)
            {
                strVal = dr["Count"].ToString();
                break;
            }
        }
        return strVal;
    }

    private void AddRationalisedPeriodNames(TimePeriod timePeriod, List<string> listDistinctPeriods)
    {
        string periodName = "";
        string year = "";
        string periodValue = "";
        foreach (string period in listDistinctPeriods)
        {
            if (period == "") continue;

            //Set 'string periodName' to be same as value of 'period', as a default value
            periodName = period;

            switch (timePeriod)
            {
                case TimePeriod.Quarter:
                    //QUARTER is saved as '13/1' ('13' = Year '2013', '1' = Quarter); displayed as Q1 13
                    periodValue = period.Split('/')[1];
                    year = period.Split('/')[0];

                    switch (periodValue)
                    {
                        case "1":
                            periodName = "Q1";
                            break;
                        case "2":
                            periodName = "Q2";
                            break;
                        case "3":
                            periodName = "Q3";
                            break;
                        case "4":
                            periodName = "Q4";
                            break;
                    }
                    periodName = periodName + " " + year;
                    break;

                case TimePeriod.Month:
                    //MONTH is saved as '13/1' ('13' = Year '2013', '1' = January); displayed as Jan 13
                    periodValue = period.Split('/')[1];
                    year = period.Split('/')[0];

                    switch (periodValue)
                    {
                        case "1":
                            periodName = "Jan";
                            break;
                        case "2":
                            periodName = "Feb";
                            break;
                        case "3":
                            periodName = "Mar";
                            break;
                        case "4":
                            periodName = "Apr";
                            break;
                        case "5":
                            periodName = "May";
                            break;
                        case "6":
                            periodName = "Jun";
                            break;
                        case "7":
                            periodName = "Jul";
                            break;
                        case "8":
                            periodName = "Aug";
                            break;
                        case "9":
                            periodName = "Sep";
                            break;
                        case "10":
                            periodName = "Oct";
                            break;
                        case "11":
                            periodName = "Nov";
                            break;
                        case "12":
                            periodName = "Dec";
                            break;
                    }
                    periodName = periodName + " " + year;
                    break;

                case TimePeriod.Week:
                    //WEEK is saved as '12/26' ('12' = Year '2012', '26' = 26th Week); displayed as 26-12
                    periodValue = period.Split('/')[1];
                    year = period.Split('/')[0];

                    periodName = periodValue + "-" + year;
                    break;

                case TimePeriod.Day:
                    periodValue = period;

                    switch (periodValue)
                    {
                        case "1":
                            periodName = "Sun";
                            break;
                        case "2":
                            periodName = "Mon";
                            break;
                        case "3":
                            periodName = "Tue";
                            break;
                        case "4":
                            periodName = "Wed";
                            break;
                        case "5":
                            periodName = "Thu";
                            break;
                        case "6":
                            periodName = "Fri";
                            break;
                        case "7":
                            periodName = "Sat";
                            break;
                    }
                    break;
            }
        }
    }

    //connect tables
    private void GetTableJoins(List<string> aTableJoins)
    {
        // Turns a chain of "X fields" entries into LEFT JOINs between neighbouring tables, adding
        // each new clause to _listTableJoins. ["A fields", "B fields", "C fields"] looks up A with
        // B and then B with C, adding LEFT JOIN [B] and LEFT JOIN [C]; a chain of one entry adds
        // nothing.
        if (aTableJoins.Count == 1) return;

        string strFKMapping = string.Empty;
        for (int i = 1; i < aTableJoins.Count; i++)
        {
            // The table name is the text before " fields"; an entry without it makes IndexOf
            // return -1 and Substring throw.
            string sTable1 = aTableJoins[i - 1].Substring(0, aTableJoins[i - 1].IndexOf(" fields"));
            string sTable2 = aTableJoins[i].Substring(0, aTableJoins[i].IndexOf(" fields"));
            DataTable tables = ReportingDA.GetTableRelationships(sTable1, sTable2);
            if (tables.Rows.Count > 0)
            {
                // Only the first relationship row is used; its columns 1 and 2 give one side of
                // the ON condition and columns 4 and 5 the other.
                strFKMapping = string.Format(" LEFT JOIN [{0}] ON ([{1}].{2} = [{3}].{4})", sTable2, tables.Rows[0][1], tables.Rows[0][2], tables.Rows[0][4], tables.Rows[0][5]);
                // Identical clauses from several fields or filters are added once, so the FROM
                // part never joins the same table twice in the same way.
                if (!_listTableJoins.Contains(strFKMapping)) _listTableJoins.Add(strFKMapping);
            }
        }
    }


    /// <summary>
    /// Grid template for the master table's link column: each row gets an icon link whose URL is
    /// filled at data binding from the row's key column.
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
            // The field name after the first dot, used by the label and literal binding handlers;
            // an inner text without a dot makes the constructor throw.
            strField = node.InnerText.Split('|')[0].Split('.')[1];
        }
        public void InstantiateIn(Control container)
        {
            string strName = node.Name;
            // The link is created only for elements named with a "field" prefix; the icon depends
            // on the master table, and other tables get a link with no image.
            if (strName.Length >= 5 && strName.Substring(0, 5).ToLower() == "field")
            {
                HyperLink hl = new HyperLink();
                if (ParentPage.gReport.MasterTableName == "request")
                    hl.ImageUrl = "Application_Images/16x16/view_request.png";
                else if (ParentPage.gReport.MasterTableName == "problem")
                {
                    hl.ImageUrl = "Application_Images/16x16/view_problem.png";
                }
                else if (ParentPage.gReport.MasterTableName == "change")
                {
                    hl.ImageUrl = "Application_Images/16x16/view_change.png";
                }
                else if (ParentPage.gReport.MasterTableName == "action")
                {
                    hl.ImageUrl = "Application_Images/16x16/view_task.png";
                }
                hl.ID = "hl" + node.Name;
                // The URL is set at binding time, when the row's data is available.
                hl.DataBinding += new EventHandler(ctrl_DataBinding);
                container.Controls.Add(hl);
            }
        }

        /// <summary>
        /// Points the link at the record page for the row's key column and records the report as
        /// the return list in Session; the key column is available because RunReportGrid selects
        /// sys_&lt;table&gt;_id first.
        /// </summary>
        private void ctrl_DataBinding(object sender, EventArgs e)
        {
            HyperLink hl = (HyperLink)sender;
            GridDataItem item = (GridDataItem)hl.NamingContainer;
            if (ParentPage.gReport.MasterTableName == "request")
            {
                ParentPage.Session["ReqList"] = "ReportRun.aspx?report=" + ParentPage.ViewState["report"];
                hl.NavigateUrl = "ReqInfo.aspx?sys_request_id=" + ((DataRowView)item.DataItem)["sys_request_id"].ToString();

            }
            else if (ParentPage.gReport.MasterTableName == "problem")
            {
                ParentPage.Session["ProblemList"] = "ReportRun.aspx?report=" + ParentPage.ViewState["report"];
                hl.NavigateUrl = "ProblemInfo.aspx?sys_problem_id=" + ((DataRowView)item.DataItem)["sys_problem_id"].ToString();
            }
            else if (ParentPage.gReport.MasterTableName == "change")
            {
                ParentPage.Session["ChangeList"] = "ReportRun.aspx?report=" + ParentPage.ViewState["report"];
                hl.NavigateUrl = "ChangeInfo.aspx?sys_change_id=" + ((DataRowView)item.DataItem)["sys_change_id"].ToString();
            }
            else if (ParentPage.gReport.MasterTableName == "action")
            {
                ParentPage.Session["TaskList"] = "ReportRun.aspx?report=" + ParentPage.ViewState["report"];
                hl.NavigateUrl = "TaskInfo.aspx?sys_action_id=" + ((DataRowView)item.DataItem)["sys_action_id"].ToString();
            }
        }

        /// <summary>
        /// Copies the row's value of strField into the literal as text.
        /// </summary>
        private void lt_DataBinding(object sender, EventArgs e)
        {
            Literal lt = (Literal)sender;
            GridDataItem item = (GridDataItem)lt.NamingContainer;
            lt.Text = ((DataRowView)item.DataItem)[strField].ToString();
        }

        private void lb_DataBinding(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            GridDataItem item = (GridDataItem)lb.NamingContainer;
            lb.Text = ((DataRowView)item.DataItem)[strField].ToString();
        }
    }

    /// <summary>
    /// Works out row colors per problem id from a result set. With the appcolorrow setting "true",
    /// a forced status color wins; otherwise an open row takes the color of the first passed
    /// deadline in the order resolve, escalate3, escalate2, escalate1. In the other mode the status
    /// color is kept separately and the deadline color also considers the respond deadline. Rows
    /// already cached by id are skipped, and deadline texts must parse with DateTime.Parse.
    /// </summary>
    private void SetColor(DataSet ds)
    {
        if (SysDA.GetSettingValue("appcolorrow", Application) == "true")
        {
            if (htProblemColor == null) htProblemColor = new Hashtable();

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    string id = row["sys_problem_id"].ToString();
                    if (htProblemColor[id] == null)
                    {
                        string bgColorNonOpen = "";
                        // "1" in statusforcecolor makes the status color win over any deadline.
                        if (row["statusforcecolor"].ToString() == "1")
                        {
                            bgColorNonOpen = row["statuscolor"].ToString();
                        }
                        else
                        {
                            if (htOpenStatus[row["sys_problem_status"].ToString()] != null)
                            {
                                // A deadline counts only when present and already past; the later
                                // stages are checked first, so a row past both escalate3 and
                                // escalate1 gets the escalate3 color.
                                if (row["sys_resolve"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_resolve"].ToString())) > 0))
                                {
                                    bgColorNonOpen = SysDA.GetSettingValue("appexpiredcolor", Application);
                                }
                                else if (row["sys_escalate3"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate3"].ToString())) > 0))
                                {
                                    bgColorNonOpen = SysDA.GetSettingValue("appescalate3color", Application);
                                }
                                else if (row["sys_escalate2"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate2"].ToString())) > 0))
                                {
                                    bgColorNonOpen = SysDA.GetSettingValue("appescalate2color", Application);
                                }
                                else if (row["sys_escalate1"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate1"].ToString())) > 0))
                                {
                                    bgColorNonOpen = SysDA.GetSettingValue("appescalate1color", Application);
                                }
                            }
                        }
                        htProblemColor[id] = bgColorNonOpen;
                    }
                }
            }
        }
        else
        {
            // Second mode: status color and deadline color are stored in separate tables keyed by
            // problem id.
            if (htPriorityColor == null) htPriorityColor = new Hashtable();
            if (htStatusColor == null) htStatusColor = new Hashtable();
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    string id = row["sys_problem_id"].ToString();
                    if (htStatusColor[id] == null)
                        htStatusColor[id] = row["statuscolor"].ToString();
                    if (htPriorityColor[id] == null)
                    {
                        // Rows whose status is not in htOpenStatus get no deadline color entry,
                        // which GetPriorityColor reports as "".
                        if (htOpenStatus[row["sys_problem_status"].ToString()] != null)
                        {
                            string bgColorNonOpen = "";
                            if (row["sys_resolve"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_resolve"].ToString())) > 0))
                            {
                                bgColorNonOpen = SysDA.GetSettingValue("appexpiredcolor", Application);
                            }
                            else if (row["sys_escalate3"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate3"].ToString())) > 0))
                            {
                                bgColorNonOpen = SysDA.GetSettingValue("appescalate3color", Application);
                            }
                            else if (row["sys_escalate2"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate2"].ToString())) > 0))
                            {
                                bgColorNonOpen = SysDA.GetSettingValue("appescalate2color", Application);
                            }
                            else if (row["sys_escalate1"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_escalate1"].ToString())) > 0))
                            {
                                bgColorNonOpen = SysDA.GetSettingValue("appescalate1color", Application);
                            }
                            else if (row["sys_respond"].ToString() != "" && (DateTime.Compare(DateTime.Now, DateTime.Parse(row["sys_respond"].ToString())) > 0))
                            {
                                bgColorNonOpen = SysDA.GetSettingValue("appescalate0color", Application);
                            }
                            htPriorityColor[id] = bgColorNonOpen;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the cached row color for a problem id, or "" when SetColor stored none.
    /// </summary>
    private string GetProblemColor(string strProblemId)
    {
        if (htProblemColor[strProblemId] != null)
        {
            return htProblemColor[strProblemId].ToString();
        }
        else
            return "";
    }
    private string GetPriorityColor(string strProblemId)
    {
        if (htPriorityColor[strProblemId] != null)
        {
            return htPriorityColor[strProblemId].ToString();
        }
        else
            return "";
    }
    private string GetStatusColor(string strProblemId)
    {
        if (htStatusColor[strProblemId] != null)
        {
            return htStatusColor[strProblemId].ToString();
        }
        else
            return "";
    }

    /// <summary>
    /// Returns the impact text for an id, loading the whole lookup on the first call; unknown ids
    /// give "". An empty lookup still leaves a non-null cache, so it is not queried again.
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
        if (htImpact[strId] != null) return htImpact[strId].ToString();
        else return "";
    }

    private string GetUrgencyText(string strId)
    {

        // Same lazy cache as GetImpactText, for urgency ids and their texts.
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
        if (htUrgency[strId] != null) return htUrgency[strId].ToString();
        else return "";
    }

}
