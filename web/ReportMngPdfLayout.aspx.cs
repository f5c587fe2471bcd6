/*
 * Lets an administrator arrange where the parts of a report's PDF layout sit and set the column
 * widths and column order of its summary grid. Page_Load checks access on the first request.
 * MyInit then reloads the layout XML on every request and finds its detail and header elements. On
 * postback, PrepareXML writes the posted positions and the hidden-box column edits into xmlForm,
 * and SaveXML stores the result. AddHtml runs last and rebuilds the preview grid and the chart
 * size from the XML, so the preview shows the layout just saved. The public fields carry the
 * loaded document and its key nodes between these steps.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;
using Telerik.Web.UI;

public partial class ReportMngPdfLayout : System.Web.UI.Page
{
    /// <summary>
    /// MyInit reloads this from storage on every request; PrepareXML edits it in place before
    /// SaveXML persists it.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// The last root child whose name starts with "detail", case-insensitively; its children are
    /// grid columns, and it also holds the grid and chart attributes. While it is null, AddHtml
    /// does nothing.
    /// </summary>
    public XmlElement dgNode;
    /// <summary>
    /// The last root child whose name starts with "header"; each of its children is a separately
    /// positioned element.
    /// </summary>
    public XmlElement dgHeader;
    /// <summary>
    /// Built from xmlForm; its Type and ShowSummaryGrid decide what is previewed and which
    /// positions PrepareXML reads.
    /// </summary>
    public Report gReport;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        
        if (!IsPostBack)
        {
            // Kept in ViewState so postbacks, which skip this block, still know the report id.
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            String strScenarioId = ViewState["sys_report_id"].ToString();
            // A non-numeric id ends the response before any data access.
            if (!LayUtil.IsNumeric(strScenarioId))
            {
                Response.End();
                return;
            }
            // Only non-Admin users are checked: a report whose resaccess is "true" requires
            // UserAllowed. Rows[0] expects the report to exist.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow rowReport = ReportingDA.GetReportInfo(strScenarioId).Tables[0].Rows[0];
                if (rowReport["sys_report_resaccess"].ToString() == "true" && !ReportingDA.UserAllowed(rowReport["sys_report_id"].ToString(), Session["User"].ToString()))
                {
                    Response.End();
                    return;
                }
            }
        }

        MyInit();
        
        if (IsPostBack)
        {
            // PrepareXML must fill xmlForm before SaveXML stores it, and AddHtml runs afterwards
            // so the preview reflects the saved layout.
            PrepareXML();
            SaveXML();
        }
        else
        {
            InitCtrl();
        }
        AddHtml();
    }

    private void InitCtrl()
    {
        // Clears the hidden boxes that PrepareXML reads, so the first postback carries no stale
        // column resize or move.
        textColNameH.Text = "";
        textColWidthH.Text = "";
        textMoveColH.Text = "";
        textTargetIndexH.Text = "";
        dialogUpdConfirm.WindowState = DialogWindowState.Hidden;
    }

    private void MyInit()
    {
        LayUtil.SetFont(aspnetForm, Application);

        string strScenarioId = ViewState["sys_report_id"].ToString();

        xmlForm = ReportingDA.LoadReportPdfXml(strScenarioId);

        gReport = new Report(xmlForm);

        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The length check keeps Substring from throwing on names shorter than six characters;
            // if several children match, the later one wins.
            if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "detail")
            {
                dgNode = node;
            }
            if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "header")
            {
                dgHeader = node;
            }
        }
        SetSnapImg();
        // Handlers added in code do not persist between requests, so this is rewired each time;
        // Page_Load runs before postback events, so the click still reaches Snap2Grid_Click.
        imgGridSwitch4.Click += new ImageClickEventHandler(Snap2Grid_Click);
    }

    private void SetSnapImg()
    {
        // A missing Session flag counts as "false".
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            imgGridSwitch4.ImageUrl = "Application_Images/32x32/snap_to_grid_on.png";
            imgGridSwitch4.ToolTip = "Snap to Grid OFF";
        }
        else
        {
            imgGridSwitch4.ImageUrl = "Application_Images/32x32/snap_to_grid_off.png";
            imgGridSwitch4.ToolTip = "Snap to Grid OFF";
        }
    }

    /// <summary>
    /// Page_Load has already saved the posted layout and built the preview by the time this runs.
    /// UpdPdfXml is then applied, and the XML is reloaded and the preview rebuilt from it.
    /// </summary>
    protected void btnUpd_Click(object sender, ImageClickEventArgs e)
    {
        string strScenarioId = ViewState["sys_report_id"].ToString();

        ReportingDA.UpdPdfXml(strScenarioId);

        MyInit();
        AddHtml();
        dialogUpdConfirm.WindowState = DialogWindowState.Hidden;
    }

    protected void Snap2Grid_Click(object sender, ImageClickEventArgs e)
    {
        // A missing value or "false" turns into "true"; any other value turns into "false".
        if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
        {
            Session["SnapGrid"] = "true";
        }
        else
        {
            Session["SnapGrid"] = "false";
        }
        SetSnapImg();
    }

    private void AddHtml()
    {
        if (dgNode == null)
            return;
        // The grid is shown for Grid reports, and for other types except Trend Chart when
        // ShowSummaryGrid is set.
        if (gReport.Type == "Grid" || (gReport.Type != "Trend Chart" && gReport.ShowSummaryGrid == true))
        {
            // Clearing first keeps columns from doubling when AddHtml runs twice in one request,
            // as it does after btnUpd_Click.
            radGridResults.Columns.Clear();
            radGridResults.Font.Name = Application["appfont"].ToString();
            radGridResults.Font.Size = new FontUnit(Application["appdeffontpx"].ToString());
            radGridResults.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

            // Each column adds its width, raised to at least nRadGridFilterMinWidth, or just that
            // minimum when its width is not numeric. With a minimum of 50, widths 40, 120 and none
            // give 50+120+50 = 220px.
            int nTotalWidth = 0;
            foreach (XmlElement node in dgNode.ChildNodes)
            {
                AddColumn(node);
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
            // The total is zero only when there are no columns; the grid then keeps its default
            // width.
            if (nTotalWidth != 0)
            {
                radGridResults.Width = new Unit(nTotalWidth.ToString() + "px");
            }
            radGridResults.ItemCreated += new GridItemEventHandler(radGridResults_ItemCreated);

            // Up to 50 rows from [user] give the preview its row count only, since every cell is
            // drawn by RequestCell with the field name rather than the data.
            DataSet dsRequest = LayUtilDA.GetDSSQL("Select TOP 50 * from [user]");
            radGridResults.DataSource = dsRequest;
            radGridResults.DataBind();
        }
        // Chart size applies to every non-Grid type; non-numeric attributes leave the control's
        // size unchanged.
        if (gReport.Type != "Grid")
        {
            {
                string strHeight = LayUtil.GetAttribute(dgNode, "chartheight");
                if (LayUtil.IsNumeric(strHeight))
                {
                    radChartResults.Height = new Unit(strHeight + "px");
                }
            }
            {
                string strWidth = LayUtil.GetAttribute(dgNode, "chartwidth");
                if (LayUtil.IsNumeric(strWidth))
                {
                    radChartResults.Width = new Unit(strWidth + "px");
                }
            }
        }
    }

    private void radGridResults_ItemCreated(object sender, Telerik.Web.UI.GridItemEventArgs e)
    {
        // Only the filter row is styled. Columns with showfilter "no" and the link column are
        // skipped, and cells are found by node name, which AddColumn set as each column's
        // UniqueName.
        if (e.Item is GridFilteringItem)
        {
            GridFilteringItem filteringItem = e.Item as GridFilteringItem;
		    foreach (XmlElement node in dgNode.ChildNodes)
		    {
                if (node.GetAttribute("showfilter") != "no" && node.InnerText!=gReport.MasterTableName+ ".LNK")
                {
			        TableCell cell = filteringItem[node.Name];
			        // apply "center" or "right" alignment

			        string strAlign = node.GetAttribute("headingalign");
			        // A missing or unknown value falls back to left.
			        switch (strAlign)
			        {
				        case "left":
					        cell.Style.Add("text-align","left");
					        break;
				        case "right":
					        cell.Style.Add("text-align","right");
					        break;
				        case "center":
					        cell.Style.Add("text-align","center");
					        break;
				        default:
					        cell.Style.Add("text-align","left");
					        break;
			        }
                }
		    }
	    }
    }

    protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
    {
    }

    /// <summary>
    /// Builds one template column from a detail child, applying its alignment, filtering, width and
    /// header text.
    /// </summary>
    private void AddColumn(XmlNode node) {
        string strField = node.Name;
        GridTemplateColumn col = new GridTemplateColumn();
        col.UniqueName = strField;
        
        // The link column is recognised when its text equals MasterTableName + ".LNK".
        if (node.InnerText == gReport.MasterTableName + ".LNK")
        {
            col.AllowFiltering = false;
        }
        
        string strAlign = LayUtil.GetAttribute(node, "align");
        string strHeadingAlign = LayUtil.GetAttribute(node, "headingalign");
        if (strAlign == "center") {
            col.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
        } else if (strAlign == "right") {
            col.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        } else {
            col.ItemStyle.HorizontalAlign = HorizontalAlign.Left;
        }
        if (strHeadingAlign == "center") {
            col.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        } else if (strHeadingAlign == "right") {
            col.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
        } else {
            col.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;
        }

        if (LayUtil.GetAttribute(node, "showfilter") == "no")
        {
            col.AllowFiltering = false;
        }


        // When the filter is shown, the width is raised to at least nRadGridFilterMinWidth; when
        // it is hidden, the stored width is used as is.
        string strWidth = LayUtil.GetAttribute(node, "width");
        if (LayUtil.IsNumeric(strWidth))
        {
            if (LayUtil.GetAttribute(node, "showfilter") != "no")
            {
                int nWidth = int.Parse(strWidth);
                if (nWidth < LayUtil.nRadGridFilterMinWidth)
                    nWidth = LayUtil.nRadGridFilterMinWidth;
                col.ItemStyle.Width = new Unit(nWidth + "px");
            }
            else
            {
                col.ItemStyle.Width = new Unit(strWidth + "px");
            }
            // The header shows the stored width. With heading "Name" and width 80 it reads
            // "Name(80px)". With no heading and text "req.title|x", it takes the text before the
            // first '|', then the part after the first '.', giving "title(80)".
            if (LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) != "")
            {
                col.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) + "(" + strWidth + "px)";
            }
            else
            {
                col.HeaderText = node.InnerText.Split('|')[0].Split('.')[1] + "(" + strWidth + ")";
            }
        }
        else {
            // Without a numeric width, the column gets the minimum width and a header without a
            // size.
            col.ItemStyle.Width = new Unit(LayUtil.nRadGridFilterMinWidth + "px");

            if (LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) != "") {
                col.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            } else {
                col.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }
        }
        col.ItemTemplate = new RequestCell(strField, this, node);
        radGridResults.Columns.Add(col);
    }


    /// <summary>
    /// Returns SaveReportPdf's result, which Page_Load does not use.
    /// </summary>
    private bool SaveXML()
    {
        string strScenarioId = ViewState["sys_report_id"].ToString();
        return (ReportingDA.SaveReportPdf(strScenarioId, xmlForm));
    }

    /// <summary>
    /// Normalises one posted coordinate. Empty or null gives "1". If "px" appears anywhere, the
    /// last two characters are cut. Integers below 1 become "1", and non-integers come back
    /// unchanged because the parse error is swallowed. For example, "120px" gives "120" and "-5px"
    /// gives "1".
    /// </summary>
    private string CheckPos(string strLoc)
    {
        if (strLoc == null || strLoc == String.Empty)
            return "1";
        if (strLoc.ToLower().IndexOf("px") != -1)
            strLoc = strLoc.Substring(0, strLoc.Length - 2);
        {
            try
            {
                int nPos = int.Parse(strLoc);
                if (nPos < 1)
                    return "1";
            }
            catch
            {
            }
        }
        return strLoc;
    }

    private bool PrepareXML()
    {
        String strQuery;
        String strTop;
        String strLeft;

        // Each posted value has the form "top,left", split at the first comma. A value without a
        // comma makes Substring throw.
        strQuery = LayUtil.GetQueryString(Request, "ele_toolbox");
        strTop = strQuery.Substring(0, strQuery.IndexOf(","));
        strLeft = strQuery.Substring(strQuery.IndexOf(",") + 1);

        strTop = CheckPos(strTop);
        strLeft = CheckPos(strLeft);

        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", strTop);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", strLeft);

        // Each header child has its own posted value, named "ele_" plus the element name.
        foreach (XmlElement attr in dgHeader.ChildNodes)
        {
            strQuery = LayUtil.GetQueryString(Request, "ele_" + attr.Name);
            strTop = strQuery.Substring(0, strQuery.IndexOf(","));
            strLeft = strQuery.Substring(strQuery.IndexOf(",") + 1);

            strTop = CheckPos(strTop);
            strLeft = CheckPos(strLeft);

            attr.SetAttribute("top", strTop);
            attr.SetAttribute("left", strLeft);
        }

        if (gReport.Type == "Grid" || gReport.ShowSummaryGrid == true)
        {
            strQuery = LayUtil.GetQueryString(Request, "ele_" + dgNode.Name);
            strTop = strQuery.Substring(0, strQuery.IndexOf(","));
            strLeft = strQuery.Substring(strQuery.IndexOf(",") + 1);

            strTop = CheckPos(strTop);
            strLeft = CheckPos(strLeft);

            dgNode.SetAttribute("top", strTop);
            dgNode.SetAttribute("left", strLeft);
        }

        // The chart position is posted under the detail node name with a "_chart" suffix and is
        // stored in charttop and chartleft.
        if (gReport.Type != "Grid")
        {
            strQuery = LayUtil.GetQueryString(Request, "ele_" + dgNode.Name + "_chart");
            strTop = strQuery.Substring(0, strQuery.IndexOf(","));
            strLeft = strQuery.Substring(strQuery.IndexOf(",") + 1);

            strTop = CheckPos(strTop);
            strLeft = CheckPos(strLeft);

            dgNode.SetAttribute("charttop", strTop);
            dgNode.SetAttribute("chartleft", strLeft);
        }

        {
            // Each hidden box is cleared after its value is applied, so the next postback does not
            // apply it again. The height value is only cleared, never written to the XML.
            string strWidth = textWidthH.Text;
            {
                string strHeight = textHeightH.Text;
                {
                    string strHiddenColName = textColNameH.Text;
                    {
                        string strHiddenColWidth = textColWidthH.Text;
                        {
                            string strMoveColName = textMoveColH.Text;
                            {
                                string strTargetIndex = textTargetIndexH.Text;

                                if (strWidth != "")
                                {
                                    LayUtil.SetAttribute(dgNode, "width", strWidth);
                                    textWidthH.Text = "";
                                }

                                if (strHeight != "")
                                {
                                    textHeightH.Text = "";
                                }

                                if (strHiddenColName != "" || strMoveColName != "")
                                {
                                    if (strHiddenColName != "")
                                    {
                                        foreach (XmlElement node in dgNode.ChildNodes)
                                        {
                                            // The column element is named "field" plus the posted
                                            // name, and its width is set to the posted width as
                                            // is, even when that is empty.
                                            String strField = "field" + strHiddenColName;
                                            if (node.Name == strField)
                                            {
                                                node.SetAttribute("width", strHiddenColWidth);
                                            }
                                        }
                                        textColNameH.Text = "";
                                    }
                                    if (strMoveColName != "")
                                    {
                                        // Index "0" moves the column to the front. Any other index
                                        // n places it after the column now at 1-based position n:
                                        // with A,B,C, moving C with "1" gives A,C,B.
                                        if (strTargetIndex == "0")
                                        {
                                            foreach (XmlElement node in dgNode.ChildNodes)
                                            {
                                                if (node.Name == strMoveColName)
                                                {
                                                    dgNode.RemoveChild(node);
                                                    dgNode.InsertBefore(node, dgNode.ChildNodes[0]);
                                                    // Breaking right after moving the node stops the
                                                    // loop from continuing over a collection it has just
                                                    // changed.
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            XmlNode nodeTarget = dgNode.ChildNodes[int.Parse(strTargetIndex) - 1];
                                            foreach (XmlElement node in dgNode.ChildNodes)
                                            {
                                                if (node.Name == strMoveColName)
                                                {
                                                    // A column moved onto itself stays where it is.
                                                    if (nodeTarget == node)
                                                        break;
                                                    dgNode.RemoveChild(node);
                                                    dgNode.InsertAfter(node, nodeTarget);
                                                    break;
                                                }
                                            }
                                        }
                                        textMoveColH.Text = "";
                                    }
                                }

                                return true;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws each grid cell as a link that shows the field name, styled from the column node, and
    /// opens ReportLayoutField.aspx for that element in the pdf view.
    /// </summary>
    private class RequestCell : ITemplate
    {
        ReportMngPdfLayout ParentPage;
        XmlNode node;
        String strField = "";

        public RequestCell(String Field, ReportMngPdfLayout pPage, XmlNode child)
        {
            strField = Field;
            ParentPage = pPage;
            node = child;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            HyperLink myhyperlink = new HyperLink();
            myhyperlink.Text = strField;
            // The report id is read from the request here, not from ViewState.
            myhyperlink.NavigateUrl = "ReportLayoutField.aspx?view=pdf&sys_report_id=" + LayUtil.GetQueryString(ParentPage.Request, "sys_report_id") + "&element=" + node.Name + "&fieldelement" + strField;
            myhyperlink.ID = "MyImg";
            myhyperlink.Font.Name = LayUtil.GetAttribute(node, "font-family");
            myhyperlink.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));

            // With no color attribute, the link keeps the default color.
            if (LayUtil.GetAttribute(node, "color") != "")
            {
                myhyperlink.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
            }
            container.Controls.Add(myhyperlink);
        }
    }
}
