/*
 * Loads a user's result-set form definition as XML, applies the layout edits posted back from the
 * designer page, saves the XML, and draws a preview grid from it. Page_Load first checks access:
 * it compares the "resultset" query value with a per-user flag. MyInit then loads xmlForm and
 * picks dgNode, the column list. On postback, PrepareXML changes xmlForm in memory before SaveXML
 * stores it. AddHtml runs on every request after that, so the preview grid shows the edited XML in
 * the same response. Hidden text boxes carry pending size and column edits, and each one is
 * cleared once its edit is applied.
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

using Telerik.Web.UI;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;

using WebChart;

public partial class Admin_FormDesignerResultSet : System.Web.UI.Page
{
    #region [ Variable ]
    /// <summary>
    /// The form definition, loaded by MyInit on every request. PrepareXML changes it and SaveXML
    /// writes its InnerXml back.
    /// </summary>
    public XmlDocument xmlForm;
    /// <summary>
    /// Column list for the preview grid: the last direct child of the root whose name starts with
    /// "result" (case-insensitive). It stays null when no child matches, and AddHtml then builds
    /// nothing.
    /// </summary>
    public XmlNode dgNode = null;
    #endregion
   
    #region [ Page Event ]
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // If the session user has no user row, the response ends before any form is loaded.
        DataSet dsu = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsu == null || dsu.Tables.Count <= 0 || dsu.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }
        DataRow dru = dsu.Tables[0].Rows[0];
        // Each known result-set name maps to its own column on the user row. A value of "0" there
        // refuses the page, and any other value allows it. Names outside the list instead require
        // an admin login through CheckLoginAdmin.
        string strRSet = LayUtil.GetQueryString(Request, "resultset").ToLower();
        bool allowpage = true;
        switch (strRSet)
        {
        case "request":
            if (dru["sys_request_resultset_xml"].ToString() == "0") allowpage = false;
            break;
        case "action":
            if (dru["sys_action_resultset_xml"].ToString() == "0") allowpage = false;
            break;
        case "problem":
            if (dru["sys_problem_resultset_xml"].ToString() == "0") allowpage = false;
            break;
        case "change":
            if (dru["sys_change_resultset_xml"].ToString() == "0") allowpage = false;
            break;
        case "survey":
            if (dru["sys_survey_resultset_xml"].ToString() == "0") allowpage = false;
            break;
        case "selectenduser":
            if (dru["sys_selectenduser_resultset_xml"].ToString() == "0") allowpage = false;
            break;
        default:
            LayUtil.CheckLoginAdmin(Session, Response);
            break;
        }

        if (!allowpage)
        {
            Response.End();
            return;
        }


        // MyInit has to run first on both paths, because PrepareXML, SaveXML and AddHtml all read
        // xmlForm and dgNode.
        MyInit();

        // On postback the posted positions and edits are applied and stored before AddHtml
        // rebuilds the grid, so the preview already shows the new layout.
        if (IsPostBack)
        {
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
        // Keeps hidden copies of the query values. The four edit fields start empty, so the first
        // postback changes no column unless they have been filled in before it.
        textRessetH.Text = LayUtil.GetQueryString(Request, "resultset");
        textGlobalH.Text = LayUtil.GetQueryString(Request, "global");

        textColNameH.Text = "";
        textColWidthH.Text = "";
        textMoveColH.Text = "";
        textTargetIndexH.Text = "";
    }

    private void MyInit()
    {
        LayUtil.SetFont(aspnetForm, Application);

        this.xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
        foreach (XmlNode child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.Name.Substring(0, 6).ToLower() == "result")
            {
                dgNode = child;
            }
        }

        SetSnapImg();
        // The handler is attached during Load on every request so that the image's click event can
        // still be raised for the current postback.
        imgGridSwitch4.Click += new ImageClickEventHandler(Snap2Grid_Click);
    }

    private void SetSnapImg()
    {
        // Session "SnapGrid" holds the text "true" or "false". A missing value is treated as
        // "false".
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
        // Flips the stored text between "true" and "false" and refreshes the icon. A missing value
        // becomes "true".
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
        // Clearing the columns lets AddColumn rebuild them from dgNode on each request, in the XML
        // child order.
        dgResult.Columns.Clear();

        // Height and width come from the first "resultset" element and are applied only when
        // numeric, as pixels. For example, "300" becomes 300px; anything else leaves the grid's
        // own size.
        string strHeight = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height");
        if (LayUtil.IsNumeric(strHeight))
        {
            dgResult.Height = new Unit(strHeight + "px");
        }

        string strWidth = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width");
        if (strWidth != "")
        {
            if (LayUtil.IsNumeric(strWidth))
            {
                dgResult.Width = new Unit(strWidth + "px");
            }
        }

        // maxrows sets the rows per page. A missing or non-numeric value falls back to 15.
        string strMaxRows = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
        if (LayUtil.IsNumeric(strMaxRows))
        {
            dgResult.Behaviors.Paging.PageSize = int.Parse(strMaxRows);
        }
        else dgResult.Behaviors.Paging.PageSize = 15;

        dgResult.Font.Name = Application["appfont"].ToString();
        dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString());
        dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        foreach (XmlNode node in dgNode.ChildNodes)
        {
            AddColumn(node);
        }

        // Up to 50 rows from the user table are bound only so the grid has rows in which to draw
        // the template cells. The cells show field links, not the row data.
        string strSQL = "Select TOP 50 * from [user]";
        DataSet ds = LayUtilDA.GetDSSQL(strSQL);
        dgResult.DataSource = ds;
        dgResult.DataBind();
    }

    protected void dgResult_ColumnResized(object sender, ColumnResizingEventArgs e)
    {

    }

    private void AddColumn(XmlNode node)
    {
        // The column key is the XML element name, so each grid column corresponds to one child of
        // dgNode.
        string strField = node.Name;

        TemplateDataField col = (TemplateDataField)dgResult.Columns[strField];
        // A new column takes its cell and header CSS class from "align" and "headingalign". "left"
        // and "right" map to Col_Left and Col_Right; any other value gives Col_Center.
        if (col == null)
        {
            col = new TemplateDataField();
            col.Key = strField;
            string strAlign = LayUtil.GetAttribute(node, "align");
            string strHeadAlign = LayUtil.GetAttribute(node, "headingalign");

            string strClass = "Col_Center";
            if (strAlign == "left")
            {
                strClass = "Col_Left";
            }
            else if (strAlign == "right")
            {
                strClass = "Col_Right";
            }
            col.CssClass = strClass;

            strClass = "Col_Center";
            if (strHeadAlign == "left")
            {
                strClass = "Col_Left";
            }
            else if (strHeadAlign == "right")
            {
                strClass = "Col_Right";
            }
            col.Header.CssClass = strClass;
            dgResult.Columns.Add(col);
        }

        // The template and width are set again on every call, even when the column already
        // existed.
        col = (TemplateDataField)dgResult.Columns[strField];
        col.ItemTemplate = new RequestCell(strField, this, node);

        // A percentage width is used as given, e.g. "25%" gives width 25% and header "Name(25%)".
        // A number becomes pixels, e.g. "120" gives 120px and "Name(120px)". Anything else gives
        // 10%. The heading text passes through LayUtil.RplTm first.
        string strWidth = LayUtil.GetAttribute(node, "width");
        if (LayUtil.IsPercentage(strWidth))
        {
            col.Width = new Unit(strWidth);
            col.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) + "(" + strWidth + ")";
        }
        else if (LayUtil.IsNumeric(strWidth))
        {
            col.Width = new Unit(strWidth + "px");
            col.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) + "(" + strWidth + "px)";
        }
        else
        {
            col.Width = new Unit("10%");
            col.Header.Text = LayUtil.RplTm(Application, LayUtil.GetAttribute(node, "heading")) + "(10%)";
        }
    }

    #endregion

    #region [ Prepare XML / Save ]    
    private bool SaveXML()
    {
        // Stores the whole XML text under the result-set name from the query and the session user.
        return FormDesignerDA.SaveUserRessetForm(LayUtil.GetQueryString(Request, "resultset"), Session["User"].ToString(), xmlForm.InnerXml);
    }

    /// <summary>
    /// Normalizes a coordinate. Empty gives "1". A value containing "px" loses its last two
    /// characters, and a whole number below 1 becomes "1". Text that fails to parse is returned as
    /// it stands. Examples: "0px" → "0" → "1", "45px" → "45", "-3" → "1".
    /// </summary>
    private string CheckPos(string strLoc)
    {
        if (strLoc == null || strLoc == string.Empty) return "1";

        if (strLoc.ToLower().IndexOf("px") != -1)
        {
            strLoc = strLoc.Substring(0, strLoc.Length - 2);
        }
        try
        {
            int intLoc = int.Parse(strLoc);
            if (intLoc < 1) return "1";
        }
        catch
        {
        }
        return strLoc;
    }

    private bool PrepareXML()
    {
        // Each position arrives as a "top,left" query value. For example, "40px,120px" gives top
        // "40" and left "120" after CheckPos. The toolbox position goes on the root as toolboxtop
        // and toolboxleft.
        string strRS = LayUtil.GetQueryString(Request, "ele_toolbox");
        string strTop = strRS.Substring(0, strRS.IndexOf(","));
        string strLeft = strRS.Substring(strRS.IndexOf(",") + 1);

        strTop = CheckPos(strTop);
        strLeft = CheckPos(strLeft);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", strTop);
        LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", strLeft);

        // Each direct child of the root reads its own "ele_" plus element-name value and gets top
        // and left attributes from it.
        foreach (XmlElement ele in xmlForm.DocumentElement.ChildNodes)
        {
            strRS = LayUtil.GetQueryString(Request, "ele_" + ele.Name);
            strTop = strRS.Substring(0, strRS.IndexOf(","));
            strLeft = strRS.Substring(strRS.IndexOf(",") + 1);

            strTop = CheckPos(strTop);
            strLeft = CheckPos(strLeft);
            ele.SetAttribute("top", strTop);
            ele.SetAttribute("left", strLeft);
        }

        string strResultWidth = textWidthH.Text;
        string strResultHeight = textHeightH.Text;
        string strColName = textColNameH.Text;
        string strColWidth = textColWidthH.Text;
        string strMoveCol = textMoveColH.Text;
        string strTargetIndex = textTargetIndexH.Text;

        // Sizes from the hidden fields go onto the first "resultset" element. Each field is then
        // emptied so a later postback does not apply the same value again.
        if (strResultWidth != "")
        {
            LayUtil.SetAttribute(
                  (XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0],
                "width", strResultWidth);
            textWidthH.Text = "";
        }

        if (strResultHeight != "")
        {
            LayUtil.SetAttribute(
                  (XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0],
                "height", strResultHeight);
            textHeightH.Text = "";
        }

        // Column edits touch only the first child whose name begins with "result"; the loop breaks
        // after handling it.
        if (strColName != "" || strMoveCol != "")
        {
            foreach (XmlNode child in xmlForm.DocumentElement.ChildNodes)
            {
                if (child.Name.Substring(0, 6).ToLower() == "result")
                {
                    // Sets the width attribute of each column element named strColName to
                    // strColWidth exactly as posted.
                    if (strColName != "")
                    {
                        foreach (XmlElement ele in child.ChildNodes)
                        {
                            if (ele.Name == strColName)
                            {
                                ele.SetAttribute("width", strColWidth);
                            }
                        }
                        textColNameH.Text = "";
                    }
                    if (strMoveCol != "")
                    {
                        // A target index of "0" moves the column to the front of the list.
                        if (strTargetIndex == "0")
                        {
                            foreach (XmlElement ele in child.ChildNodes)
                            {
                                if (ele.Name == strMoveCol)
                                {
                                    child.RemoveChild(ele);
                                    child.InsertBefore(ele, child.ChildNodes[0]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the column goes after the node at target minus one, looked
                            // up before the column is removed. With A,B,C,D, moving A to target 2
                            // picks B and gives B,A,C,D; moving D to target 2 gives A,B,D,C. If
                            // that node is the column itself, nothing moves. The break stops
                            // enumeration as soon as the child list changes.
                            XmlNode nd = child.ChildNodes[int.Parse(strTargetIndex) - 1];
                            foreach (XmlElement ele in child.ChildNodes)
                            {
                                if (ele.Name == strMoveCol)
                                {
                                    if (!(object.ReferenceEquals(nd, ele)))
                                    {
                                        child.RemoveChild(ele);
                                        child.InsertAfter(ele, nd);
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

        return true;
    }
    #endregion
    #region [ Inner Class ]
    /// <summary>
    /// Cell template for one designer column. Each cell it builds links to the page that edits that
    /// column's element.
    /// </summary>
    private class RequestCell : ITemplate
    {
        Admin_FormDesignerResultSet ParentPage;
        XmlNode node;
        string strField = "";
        public RequestCell(String Field, Admin_FormDesignerResultSet pPage, XmlNode child)
        {
            strField = Field;
            ParentPage = pPage;
            node = child;
        }
        public void InstantiateIn(System.Web.UI.Control container)
        {
            // Link-type fields show an image button using the "linkimg" attribute or a default
            // icon, posting to FormEditRSLink.aspx. Other fields show a text link with the field
            // name, posting to FormEditRSField.aspx and styled from the element's font-family,
            // font-size and color. Both pass global, resultset, element and fieldelement in the
            // query.
            if (strField == "actionlink" || strField == "opencloselink" || strField == "commentlink" ||
                strField == "attachlink"|| strField=="deletelink" || strField=="completelink")
            {
                string strImg = LayUtil.GetAttribute(node, "linkimg");
                if (strImg == "")
                {
                    strImg = GetDefImg(strField);
                }
                ImageButton mylink = new ImageButton();
                mylink.ImageUrl = strImg;
                mylink.PostBackUrl = "FormEditRSLink.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global")
                + "&resultset=" + LayUtil.GetQueryString(ParentPage.Request, "resultset")
                + "&element=" + node.Name + "&fieldelement=" + strField;
                
                mylink.ID = "MyLink";
                container.Controls.Add(mylink);
            }
            else
            {
                LinkButton link = new LinkButton();
                link.Text = strField;
                link.PostBackUrl = "FormEditRSField.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global")
                + "&resultset=" + LayUtil.GetQueryString(ParentPage.Request, "resultset")
                + "&element=" + node.Name + "&fieldelement=" + strField;
                link.ID = "MyImg";
                link.Font.Name = LayUtil.GetAttribute(node, "font-family");
                link.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));
                link.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
                container.Controls.Add(link);
            }
        }

        /// <summary>
        /// Maps four link types to their icons. deletelink, completelink and any other name get
        /// images/x.gif.
        /// </summary>
        private string GetDefImg(string strField)
        {
            string strFld;
            switch (strField)
            {
            case "opencloselink":
                strFld = "images/open.gif";
                break;
            case "attachlink":
                strFld = "images/attachicon.gif";
                break;
            case "commentlink":
                strFld = "images/commenticon.gif";
                break;
            case "actionlink":
                strFld = "images/view.gif";
                break;
            default:
                strFld = "images/x.gif";
                break;
            }
            return strFld;
        }
    }
    #endregion
}
