/*
 * Lets a logged-in admin lay out a report by placing its header fields, its result grid and its
 * chart, and by resizing and reordering grid columns. On every request MyInit loads the report XML
 * and finds its detail and header elements. On a postback, PrepareXML first writes the posted
 * positions and the hidden column edits into that same XmlDocument, and SaveXML stores it. AddHtml
 * then builds the preview grid and sizes the chart from the XML, so the preview always shows the
 * layout just saved. The snap-to-grid setting lives in Session and is only switched by its image
 * button.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using Telerik.Web.UI;

public partial class ReportMngLayout : System.Web.UI.Page
{
    /// <summary>
    /// Last child of the report root whose name starts with "detail", in any case. It stays null if
    /// there is none, and then AddHtml renders nothing.
    /// </summary>
    public XmlElement dgNode = null;
    /// <summary>
    /// Last child of the root whose name starts with "header". PrepareXML walks its children on
    /// every postback, so the report XML must contain such an element.
    /// </summary>
    public XmlElement dgHeader = null;
    public Report gReport = null;
    /// <summary>
    /// Reloaded on every request by MyInit. PrepareXML changes this same instance, and SaveXML
    /// persists it.
    /// </summary>
    public XmlDocument xmlForm = null;

    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session,Response);

        if (!IsPostBack)
        {
            // The id is read from the query only on first load and kept in ViewState, so MyInit
            // and SaveXML use the same id on every later postback.
            ViewState["sys_report_id"] = LayUtil.GetQueryString(Request, "sys_report_id");
            String strsys_report_id = ViewState["sys_report_id"].ToString();
            if (!LayUtil.IsNumeric(strsys_report_id))
            {
                Response.End();
                return;
            }

            // Users other than "Admin" are checked only when the report's sys_report_resaccess is
            // the string "true". In that case ReportingDA.UserAllowed must approve them, or the
            // response ends.
            if (Session["User"].ToString() != "Admin")
            {
                DataRow drReport = ReportingDA.GetReportInfo(strsys_report_id).Tables[0].Rows[0];

                if (drReport["sys_report_resaccess"].ToString() == "true")
                {
                    if (!ReportingDA.UserAllowed(drReport["sys_report_id"].ToString(), Session["User"].ToString()))
                    {
                        Response.End();
                        return;
                    }
                }
            }
        }
        
        // MyInit must run before PrepareXML and AddHtml, because both rely on the xmlForm, dgNode,
        // dgHeader and gReport it sets. It also wires the snap button's click handler, and that
        // has to happen before event handling.
        MyInit();       
        if (IsPostBack)
        {
            // Edits are applied and saved before AddHtml, so the preview rendered below reflects
            // them.
            PrepareXML();
            SaveXML();
        }
        else
        {
            InitCtrl();
        }
        AddHtml();

    }

    /// <summary>
    /// These hidden boxes carry column resize and move requests back from the browser. They start
    /// empty so that a postback only applies an edit the user actually made.
    /// </summary>
    private void InitCtrl()
    {
        textColNameH.Text = "";
        textColWidthH.Text = "";
        textMoveColH.Text = "";
        textTargetIndexH.Text = "";
    }

    private void MyInit()
    {
        LayUtil.SetFont(aspnetForm, Application);
        String strsys_report_id = ViewState["sys_report_id"].ToString();
        xmlForm = ReportingDA.LoadReportXml(strsys_report_id);

        gReport = new Report(xmlForm);

        // Each child is cast to XmlElement, so the root is expected to hold only elements. The
        // length check guards Substring, and names such as "Detail1" still match by their prefix.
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

        SetSnapImg();
        imgGridSwitch4.Click += new ImageClickEventHandler(Snap2Grid_Click);

    }

    private void SetSnapImg()
    {
        // No value yet counts as "false", so snapping starts switched off.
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

    protected void Snap2Grid_Click(object sender, ImageClickEventArgs e)
    {
        // Flips the stored flag between "true" and "false", then refreshes the button image in the
        // same request.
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
        if (dgNode == null) return;

        // The grid appears for Grid reports, and for any other type except Trend Chart when
        // ShowSummaryGrid is set.
        if (gReport.Type == "Grid" ||  (gReport.Type != "Trend Chart" && gReport.ShowSummaryGrid))
        {
            int nwidth = 0 ;

            radGridResults.Columns.Clear();

            radGridResults.Font.Name = Application["appfont"].ToString();
            radGridResults.Font.Size = new FontUnit(Application["appdeffontpx"].ToString());
            radGridResults.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());

            // The grid width is the sum of the column widths, each raised to at least
            // LayUtil.nRadGridFilterMinWidth (call it M), with a non-numeric width counting as M.
            // For example, widths "300" and "abc" give 300 + M px when 300 ≥ M.
            nwidth = 0; 
            foreach (XmlElement node in dgNode.ChildNodes)
            {
                AddColumn(node);

                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                {
                    int n = int.Parse(node.GetAttribute("width"));
                    if (n < LayUtil.nRadGridFilterMinWidth)
                    {
                        n = LayUtil.nRadGridFilterMinWidth;
                    }
                    nwidth += n; 
                }
                else
                {
                    nwidth += LayUtil.nRadGridFilterMinWidth;
                }

            }
            // The total is zero only when the detail node has no child columns, and then the grid
            // keeps its default width.
            if (nwidth != 0)
            {
                radGridResults.Width = new Unit(nwidth.ToString() + "px");
            }
            // Wired before DataBind so the filter row is styled as it is created.
            radGridResults.ItemCreated += new GridItemEventHandler(radGridResults_ItemCreated);

            DataSet ds = LayUtilDA.GetDSSQL("Select TOP 50 * from [user]"); //Test

            radGridResults.DataSource = ds;
            radGridResults.DataBind();
        }

        // Every type other than Grid gets a chart. Its height and width come from chartheight and
        // chartwidth on the detail node, in pixels, and each is applied only when it is numeric.
        if (gReport.Type != "Grid")
        {
            String chartheight = LayUtil.GetAttribute(dgNode, "chartheight");
            if (LayUtil.IsNumeric(chartheight))
            {
                radChartResults.Height = new System.Web.UI.WebControls.Unit(chartheight + "px");   
            }
            String chartwidth = LayUtil.GetAttribute(dgNode, "chartwidth");
            if (LayUtil.IsNumeric(chartwidth))
            {
                radChartResults.Width = new System.Web.UI.WebControls.Unit(chartwidth + "px");   
            }    
        }
    }

    private void radGridResults_ItemCreated(Object sender, GridItemEventArgs e)
    {
        // Only the filter row is styled. Each filter cell is found by the column UniqueName that
        // AddColumn set to the element name, and it is aligned by headingalign, defaulting to
        // left. Columns with showfilter "no" or with the master table's ".LNK" field are skipped,
        // matching the columns that AddColumn builds without filters.
        if (e.Item is GridFilteringItem)
        {
            GridFilteringItem item = e.Item as GridFilteringItem;
            foreach (XmlElement node in dgNode.ChildNodes)
            {
                if (node.GetAttribute("showfilter") != "no" && node.InnerText != gReport.MasterTableName + ".LNK")
                {
                    string style = node.GetAttribute("headingalign");
                    switch (style)
                    {
                        case "left":
                            item[node.Name].Style.Add("text-align", "left");
                          break;

                        case "right":
                            item[node.Name].Style.Add("text-align", "right");
                          break;

                        case "center":
                            item[node.Name].Style.Add("text-align", "center");
                          break;

                        default:
                            item[node.Name].Style.Add("text-align", "left");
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
    /// Builds one template column per detail child element. Its unique name is the element name,
    /// its alignment comes from align and headingalign, and its width and header text come from the
    /// attributes below.
    /// </summary>
    private void AddColumn(XmlNode node)
    {
        string sName = node.Name;
        GridTemplateColumn column = new GridTemplateColumn();
        column.UniqueName = sName;

        // The master table's link column never gets a filter box.
        if (node.InnerText == gReport.MasterTableName + ".LNK")
        {
            column.AllowFiltering = false;
        }

        string style = LayUtil.GetAttribute(node, "align");
        string stylehdr = LayUtil.GetAttribute(node, "headingalign");

        if (style == "center")
        {
            column.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
        }
        else if (style == "right")
        {
            column.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
        }
        else
        {
            column.ItemStyle.HorizontalAlign = HorizontalAlign.Left;
        }

        if (stylehdr == "center")
        {
            column.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
        }
        else if (stylehdr == "right")
        {
            column.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
        }
        else
        {
            column.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;
        }
        
        if (LayUtil.GetAttribute(node, "showfilter") == "no")
        {
            column.AllowFiltering = false;
        }
        
        // With a numeric width, filterable columns are raised to at least M, and their filter box
        // is 35px narrower. The header text still shows the raw width: "50" with M above 50 gives
        // a header M px wide labelled "(50px)".
        String strWidth = LayUtil.GetAttribute(node, "width");
        if (LayUtil.IsNumeric(strWidth))
        {
            //Layout Designer fix
            if (LayUtil.GetAttribute(node, "showfilter") != "no")
            {
                int nwidth = int.Parse(strWidth);
                if (nwidth < LayUtil.nRadGridFilterMinWidth)
                {
                    nwidth = LayUtil.nRadGridFilterMinWidth;
                }

                column.HeaderStyle.Width = new Unit(nwidth + "px");
                column.FilterControlWidth = new Unit((nwidth - 35).ToString() + "px");
            }
            else
            {
                // Columns without a filter keep their exact stored width.
                column.HeaderStyle.Width = new Unit((strWidth) + "px");
            }

            if (LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) != "")
            {
                column.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) + "(" + strWidth + "px)";
            }
            else
            {
                // With no heading, the label is the text after the first '.' of the part before
                // '|'. For example, "req.status|x" gives "status", so InnerText must contain a
                // '.'.
                column.HeaderText = node.InnerText.Split('|')[0].Split('.')[1] + "(" + strWidth + ")";
            }
        }
        else
        {
            // Without a numeric width, the header uses the minimum M, and the filter box is M − 35
            // px.
            column.HeaderStyle.Width = new Unit((LayUtil.nRadGridFilterMinWidth) + "px");

            if (LayUtil.GetAttribute(node, "showfilter") != "no")
            {
                column.FilterControlWidth = new Unit((LayUtil.nRadGridFilterMinWidth - 35).ToString() + "px");
            }

            if (LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) != "")
            {
                column.HeaderText = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading"));
            }
            else
            {
                column.HeaderText = node.InnerText.Split('|')[0].Split('.')[1];
            }
        }

        // Each cell of the column is rendered by RequestCell for this element.
        column.ItemTemplate = new RequestCell(sName, this, node);
        radGridResults.Columns.Add(column);
    }

    private bool SaveXML()
    {
        String strsys_report_id = ViewState["sys_report_id"].ToString();
        return ReportingDA.SaveReport(strsys_report_id, xmlForm)  ;
    }

    /// <summary>
    /// Any value containing "px" has its last two characters dropped. Null, empty or parsed values
    /// below 1 become "1", and unparseable text is returned as it is. For example, "25px" gives
    /// "25", "-4px" gives "1" and "abc" gives "abc".
    /// </summary>
    private string CheckPos(string strLoc)
    {
        if (strLoc == null || strLoc == string.Empty) return "1";

        if (!(strLoc.ToLower().IndexOf("px") == -1))
        {
            strLoc = strLoc.Substring(0, (strLoc.Length - 2));
        }
        try
        {
            int nLoc = int.Parse(strLoc);
            if (nLoc < 1) return "1";

        }
        catch
        {

        }
        return strLoc;
    }

    private bool PrepareXML()
    {
        // Positions arrive as "top,left", such as "120,45", which gives top "120" and left "45". A
        // value without a comma makes Substring throw.
        string eleTBPos = LayUtil.GetQueryString(Request, "ele_toolbox");
        String t = eleTBPos.Substring(0, eleTBPos.IndexOf(","));
        String l = eleTBPos.Substring(eleTBPos.IndexOf(",") + 1);
        t = CheckPos(t);
        l = CheckPos(l);

        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", t);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", l);

        //Reposition Report Header Fields
        foreach (object o in dgHeader.ChildNodes)
        {
            XmlElement fldnode = (XmlElement)o;
            eleTBPos = LayUtil.GetQueryString(Request, "ele_" + fldnode.Name);
            t = eleTBPos.Substring(0, eleTBPos.IndexOf(","));
            l = eleTBPos.Substring(eleTBPos.IndexOf(",") + 1);
            t = CheckPos(t);
            l = CheckPos(l);
            fldnode.SetAttribute("top", t);
            fldnode.SetAttribute("left", l);
        }

        //Reposition Grid Fields
        if (gReport.Type == "Grid" || gReport.ShowSummaryGrid)
        {
            eleTBPos = LayUtil.GetQueryString(Request, "ele_" + dgNode.Name);
            t = eleTBPos.Substring(0, eleTBPos.IndexOf(","));
            l = eleTBPos.Substring(eleTBPos.IndexOf(",") + 1);
            t = CheckPos(t);
            l = CheckPos(l);

            dgNode.SetAttribute("top", t);
            dgNode.SetAttribute("left", l);
        }

        // The chart position goes into charttop and chartleft on the same detail node and is read
        // from "ele_<name>_chart".
        if (gReport.Type != "Grid")
        {
            eleTBPos = LayUtil.GetQueryString(Request, "ele_" + dgNode.Name + "_chart");
            t = eleTBPos.Substring(0, eleTBPos.IndexOf(","));
            l = eleTBPos.Substring(eleTBPos.IndexOf(",") + 1);
            t = CheckPos(t);
            l = CheckPos(l);

            dgNode.SetAttribute("charttop", t);
            dgNode.SetAttribute("chartleft", l);
        }

        //Width,Height
        String strw = textWidthH.Text;
        String strh = textHeightH.Text;

        String strcol = textColNameH.Text;
        String strwid = textColWidthH.Text;

        String strmcol = textMoveColH.Text;
        String strtgi = textTargetIndexH.Text;

        // Only the width is written to the XML. Both boxes are cleared so that a later postback
        // does not apply them again.
        if (strw != "")
        {
            LayUtil.SetAttribute(dgNode, "width", strw);
            textWidthH.Text = "";
        }

        if (strh != "")
        {
            textHeightH.Text = "";
        }

        //Column
        if (strcol != "" || strmcol != "")
        {
            // strcol is a zero-based column index, while element names are one-based: "0" targets
            // "field1". Every element with that name receives strwid as its width.
            if (strcol != "")
            {
                string sField = ("field" + (int.Parse(strcol) + 1).ToString());
                foreach (object o in dgNode.ChildNodes)
                {
                    XmlElement node = (XmlElement)o;
                    if (node.Name == sField)
                    {
                        node.SetAttribute("width", strwid);
                    }
                }
                textColNameH.Text = "";
            }

            if (strmcol != "")
            {
                // Target index "0" moves the column to the front. The loop breaks right after the
                // move because the child list it is enumerating has just changed.
                if (strtgi == "0")
                {
                    foreach (object o in dgNode.ChildNodes)
                    {
                        XmlElement node = (XmlElement)o;
                        if (node.Name == strmcol)
                        {
                            dgNode.RemoveChild(node);
                            dgNode.InsertBefore(node, dgNode.ChildNodes[0]);
                            break;

                        }
                    }
                }
                else
                {
                    // Any other index n inserts the column after the n-th child, picked by
                    // reference before removal. For example, with A,B,C,D, moving A to "2" gives
                    // B,A,C,D.
                    XmlNode tgNode = dgNode.ChildNodes[int.Parse(strtgi) - 1];
                    foreach (object o in dgNode.ChildNodes)
                    {
                        XmlElement node = (XmlElement)o;
                        if (node.Name == strmcol)
                        {
                            // A column cannot be inserted after itself, so a move onto its own
                            // position is skipped.
                            if (tgNode != node)
                            {
                                dgNode.RemoveChild(node);
                                dgNode.InsertAfter(node, tgNode);
                            }
                            break;
                        }
                    }
                }
                textMoveColH.Text = "";
            }
        }
        return true;
    }  

    /// <summary>
    /// Renders one grid cell as a hyperlink showing the field name, which leads to
    /// ReportLayoutField.aspx for this report and element. The link takes its font and colour from
    /// the element's attributes.
    /// </summary>
    private class RequestCell : ITemplate
    {
        private ReportMngLayout ParentPage;
        private XmlNode node;
        private string strField = "";
 
        public RequestCell(string Field, ReportMngLayout pPage, XmlNode child)
        {
            strField = Field;
            ParentPage = pPage;
            node = child;
        }

        public void InstantiateIn(Control container)
        {
            HyperLink temp = new HyperLink();
            temp.Text = strField;
            temp.NavigateUrl = "ReportLayoutField.aspx?view=screen&sys_report_id=" + LayUtil.GetQueryString(ParentPage.Request, "sys_report_id") + "&element=" + node.Name + "&fieldelement" + strField;


            temp.ID = "MyImg";// Control Name
            temp.Font.Name = LayUtil.GetAttribute(node, "font-family");
            temp.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));

            // The colour is set only when the attribute is present, so other cells keep the
            // inherited grid colour.
            if (LayUtil.GetAttribute(node, "color") != "")
            {
                temp.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
            }

            container.Controls.Add(temp);
        }
    }
}
