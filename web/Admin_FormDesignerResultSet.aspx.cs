/*
 * Lets a user lay out the result-set grid of a form and saves the layout per user and per result
 * set. Page_Load first checks the login, then checks a per-type flag in the user's row; unknown
 * types go to an admin check instead. MyInit loads the user's form XML into xmlForm and finds the
 * result node (dgNode); every later step reads or edits these two fields, so MyInit has to run
 * first. On postback, PrepareXML writes positions, sizes and column moves into xmlForm, and
 * SaveXML stores it before the grid is rebuilt. AddHtml then builds one grid column per child of
 * dgNode, and each cell is drawn by a RequestCell template that links to an editor page.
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
using Infragistics.Web.UI.NavigationControls;
// ImageButton and ListItem of the page are the web forms controls (the list controls have types of the same names).
using ImageButton = System.Web.UI.WebControls.ImageButton;

    public partial class Admin_FormDesignerResultSet : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Loaded from the user's form in MyInit on every request; PrepareXML edits it in place and
        /// SaveXML stores its InnerXml.
        /// </summary>
        public XmlDocument xmlForm;
        /// <summary>
        /// Holds the last root child whose name starts with "result", in any case; if no child
        /// matches it stays null and AddHtml draws nothing.
        /// </summary>
        public XmlNode dgNode;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The login check runs before Session["User"] is read below.
            LayUtil.CheckLoginUser(Session, Response); 
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            // When there is no user row, the response ends with no page output.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                Response.End();
                return;
            }
            DataRow dr = ds.Tables[0].Rows[0]; 
            // Lowercased so that a query value such as "Request" still matches the "request" case.
            string type = LayUtil.GetQueryString(Request, "resultset").ToLower();

            // Stays true unless the user's column for the chosen type holds "0". For example, type
            // "action" with sys_action_resultset_xml equal to "0" ends the response at the check
            // below.
            bool bCheck = true;
            switch (type)
            {
                case "request":
                    {
                        if (dr["sys_request_resultset_xml"].ToString() == "0")
                            bCheck = false;
                        break;
                    }
                case "action":
                    {
                        if (dr["sys_action_resultset_xml"].ToString() == "0")
                            bCheck = false;
                        break;
                    }
                case "problem":
                    {
                        if (dr["sys_problem_resultset_xml"].ToString() == "0")
                            bCheck = false;
                        break;
                    }
                case "change":
                    {
                        if (dr["sys_change_resultset_xml"].ToString() == "0")
                            bCheck = false;
                        break;
                    }
                case "survey":
                    {
                        if (dr["sys_survey_resultset_xml"].ToString() == "0")
                            bCheck = false;
                        break;
                    }
                case "selectenduser":
                    {
                        if (dr["sys_selectenduser_resultset_xml"].ToString() == "0")
                            bCheck = false;
                        break;
                    }
                // Any other or empty resultset value gets the admin login check instead of a
                // per-user flag.
                default:
                    LayUtil.CheckLoginAdmin(Session, Response);
                    break;
            }
            if (!bCheck)
            {
                Response.End();
                return;
            }

            // Must come before both branches, because PrepareXML, SaveXML and AddHtml all use
            // xmlForm and dgNode.
            MyInit();
            // On postback the edits are saved before AddHtml runs, so the grid drawn below already
            // shows the saved layout; on first load the hidden boxes are seeded instead.
            if (IsPostBack)
            {
                PrepareXML();
                SaveXML();
            }
            else
            {
                InitCtrl();
            }
            // Runs on every request, since AddHtml clears the grid columns and rebuilds them from
            // the XML.
            AddHtml(); 

        }
        private void InitCtrl()
        {
            // Copies resultset and global from the query into hidden boxes and empties the resize
            // and move boxes, so the first postback has no column change to apply.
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
            xmlForm = FormXMLUtil.LoadXML(Request, Session["User"].ToString());
            // The loop does not stop at a match, so when several children start with "result" the
            // last one is kept.
            foreach (XmlNode xnode in xmlForm.DocumentElement.ChildNodes)
            {
                if (xnode.Name.Substring(0, 6).ToLower() == "result")
                {
                    dgNode = xnode;
                }
            }
            SetSnapImg(); 
            // Attached on every request so the click can be raised on postback.
            imgGridSwitch4.Click+=new ImageClickEventHandler(Snap2Grid_Click);
        }

        private void SetSnapImg()
        {
            // A missing session value counts the same as "false".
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

        protected void Snap2Grid_Click(object sender,ImageClickEventArgs  e)
        {
            // Toggles the setting: null or "false" becomes "true", and any other value becomes
            // "false". SetSnapImg then updates the image, because MyInit set it earlier in this
            // same request before the click event ran.
            if (Session["SnapGrid"] == null || Session["SnapGrid"].ToString() == "false")
                Session["SnapGrid"] = "true";
            else
                Session["SnapGrid"] = "false";
            SetSnapImg();
        }

        private void AddHtml()
        {
            if (dgNode == null)
                return;
            // The columns are cleared so that AddColumn recreates them in the order of the XML
            // children.
            dgResult.Columns.Clear();
             
            string strHeight = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height");
            // The height is used only when it is numeric, and it is read as pixels; the width
            // below is handled the same way.
            if (LayUtil.IsNumeric(strHeight)) dgResult.Height = new Unit(strHeight + "px");
            string strWidth = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width");
            if (strWidth != "" && LayUtil.IsNumeric(strWidth)) dgResult.Width = new Unit(strWidth + "px");
            string strMaxRows = LayUtil.GetAttribute(xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "maxrows");
            // For example, a missing or non-numeric maxrows attribute gives a page size of 15.
            if (LayUtil.IsNumeric(strMaxRows))
                dgResult.Behaviors.Paging.PageSize =int.Parse(strMaxRows);
            else
                dgResult.Behaviors.Paging.PageSize =15;
            dgResult.Font.Name = Application["appfont"].ToString();
            dgResult.Font.Size = new FontUnit(Application["appdeffontpx"].ToString());
            dgResult.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
            // Each child element of the result node becomes one column, keyed by its element name.
            foreach (XmlNode child in dgNode.ChildNodes)
            {
                AddColumn(child);
            }
            // Up to 50 rows from the user table are bound only to decide how many rows appear; the
            // cells show field names from RequestCell, not these data values.
            DataSet ds = LayUtilDA.GetDSSQL("Select TOP 50 * from [user]");
            dgResult.DataSource = ds;
            dgResult.DataBind();  
        }

        protected void dgResult_ColumnResized(object sender, Infragistics.Web.UI.GridControls.ColumnResizingEventArgs e)
        {

        }
 

        private void AddColumn(XmlNode node)
        {
            String strField=node.Name;
            // Because AddHtml cleared the columns, this lookup normally finds nothing and a new
            // column is built.
            TemplateDataField col = (TemplateDataField)dgResult.Columns[strField];
            if (col == null)
            {
                col = new TemplateDataField();
                col.Key = strField;
                string strAlign=LayUtil.GetAttribute(node,"align");
                string strHeadingalign=LayUtil.GetAttribute(node,"headingalign");
                // The value "left" or "right" picks a side class; any other value, including
                // empty, gives Col_Center.
                string cls="Col_Center";
                if (strAlign=="left")cls="Col_Left";
                else if (strAlign=="right")cls="Col_Right";
                col.CssClass = cls;

                string clsH = "Col_Center";
                if (strHeadingalign == "left") clsH = "Col_Left";
                else if (strHeadingalign == "right") clsH = "Col_Right";
                col.Header.CssClass = clsH;
                dgResult.Columns.Add(col);
            }
            // Fetched again by key so the steps below act on the column held by the grid.
            col = (TemplateDataField)dgResult.Columns[strField];
            // Each column gets its own template instance, which holds the column's XML node.
            RequestCell r=new RequestCell(strField,this,node);
            col.ItemTemplate = r;
             
            string strWidth=LayUtil.GetAttribute(node,"width");
            // A percentage is used as given, a plain number is read as pixels, and anything else
            // falls back to 10%. For example, width "120" with heading "Name" gives a 120px column
            // with the header "Name(120px)".
            if (LayUtil.IsPercentage(strWidth))
            {
                col.Width =new Unit(strWidth);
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

        /// <summary>
        /// The grid calls InstantiateIn once for each cell of the column; the cell shows a control
        /// that posts to an editor page for this field.
        /// </summary>
        class RequestCell : ITemplate
        {
            private Admin_FormDesignerResultSet ParentPage;
            private XmlNode node;
            private string strField="";

            public RequestCell(string Field, Admin_FormDesignerResultSet pPage, XmlNode child)
            {
                strField = Field;
                ParentPage = pPage;
                node = child;
            }
            public void InstantiateIn(System.Web.UI.Control container)
            {
                // These link-type fields get an image button; a "linkimg" attribute on the node
                // replaces the default image.
                if (strField == "actionlink" || strField=="opencloselink" || strField=="commentlink" || strField=="attachlink" || strField=="deletelink" || strField=="completelink")
                {
                    string strImg = LayUtil.GetAttribute(node, "linkimg");
                    if (strImg == "") strImg = GetDefImg(strField);
                    ImageButton myLink = new ImageButton();
                    myLink.ImageUrl = strImg;
                    // Passes global and resultset on from the current request. element and
                    // fieldelement carry the same name, because AddColumn passes node.Name as the
                    // field.
                    myLink.PostBackUrl = "FormEditRSLink.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global") + "&resultset=" + LayUtil.GetQueryString(ParentPage.Request, "resultset") + "&element=" + node.Name + "&fieldelement=" + strField;
                    myLink.ID = "MyLink";
                    container.Controls.Add(myLink); 
                    return;
                }
                // All other fields show their name as a link styled by the node's font-family,
                // font-size and color attributes.
                LinkButton myImg = new LinkButton();
                myImg.Text = strField ;
                myImg.PostBackUrl = "FormEditRSField.aspx?global=" + LayUtil.GetQueryString(ParentPage.Request, "global") + "&resultset=" + LayUtil.GetQueryString(ParentPage.Request, "resultset") + "&element=" + node.Name + "&fieldelement=" + strField;
                myImg.ID = "MyImg";
                myImg.Font.Name = LayUtil.GetAttribute(node, "font-family");
                myImg.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size"));
                myImg.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(node, "color"));
                container.Controls.Add(myImg); 
            }
            private string GetDefImg(string strField)
            {
                string ret;
                // deletelink and completelink have no case of their own, so they fall to the
                // default image.
                switch (strField)
                {
                    case "opencloselink":
                        ret = "images/open.gif"; 
                        break;
                    case "attachlink":
                        ret = "images/attachicon.gif"; 
                        break;
                    case "commentlink":
                        ret = "images/commenticon.gif"; 
                        break;
                    case "actionlink":
                        ret = "images/view.gif"; 
                        break;
                    default:
                        ret = "images/x.gif"; 
                        break;
                }
                return ret;
            }
        }

        private bool SaveXML()
        {
            // Stores the whole form XML under the resultset query value and the user; Page_Load
            // ignores the returned result.
            return FormDesignerDA.SaveUserRessetForm(LayUtil.GetQueryString(Request, "resultset"), Session["User"].ToString(), xmlForm.InnerXml);
        }
        private String CheckPos(string strLoc)
        {
            // Null or empty input gives "1". When "px" appears, the last two characters are
            // dropped, so "30px" becomes "30". Numbers below 1 are clamped, so "-5px" gives "1".
            // Text that is not an integer is returned after the px step, with no change.
            if (strLoc == null || strLoc==String.Empty) return "1";
            if (strLoc.ToLower().IndexOf("px") != -1) strLoc = strLoc.Substring(0, strLoc.Length - 2);
            try
            {
                int i = int.Parse(strLoc );
                if (i < 1) return "1";
            }
            catch 
            {}
            return strLoc;
        }
        private bool PrepareXML()
        {
            // The value is expected as "top,left"; for example, "40px,120px" gives top "40" and
            // left "120".
            string str = LayUtil.GetQueryString(Request, "ele_toolbox");
            string strTop = str.Substring(0, str.IndexOf(","));
            string strLeft = str.Substring(str.IndexOf(",") +1);
            strTop = CheckPos(strTop);
            strLeft = CheckPos(strLeft);
 
            LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxtop", strTop);
            LayUtil.SetAttribute(xmlForm.DocumentElement, "toolboxleft", strLeft);

            // Each root child is read as an element and gets its top and left from the query value
            // named "ele_" plus its own name.
            foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
            {
                str = LayUtil.GetQueryString(Request, "ele_" + child.Name);
                strTop = str.Substring(0, str.IndexOf(","));
                strLeft = str.Substring(str.IndexOf(",") + 1);
                strTop = CheckPos(strTop);
                strLeft = CheckPos(strLeft);
                child.SetAttribute("top", strTop);
                child.SetAttribute("left", strLeft);
            }


            // The client fills these hidden boxes. Each box is emptied after use so that the same
            // change is not applied again on the next postback.
            string strWidth = textWidthH.Text;
            string strHeight = textHeightH.Text; 
            string strResizeCol = textColNameH.Text;
            string strResizeColWidth = textColWidthH.Text; 
            string strMoveCol=textMoveColH.Text;
            string strTargetIndex = textTargetIndexH.Text; 

            if (strWidth != "") 
                { 
                    // The width and height go onto the first resultset element, the same one
                    // AddHtml reads.
                    LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "width", strWidth);
                    textWidthH.Text = "";
                }
            if (strHeight != "")
                {
                    LayUtil.SetAttribute((XmlElement)xmlForm.DocumentElement.GetElementsByTagName("resultset")[0], "height", strHeight);
                    textHeightH.Text = "";
                }
            if (strResizeCol!="" || strMoveCol!="")
            {
                foreach (XmlNode xnode in xmlForm.DocumentElement.ChildNodes)
                {
                    // Only the first child whose name starts with "result" is changed, because of
                    // the break at the end of this block.
                    if (xnode.Name.Substring(0, 6).ToLower() == "result")
                    {
                        if (strResizeCol != "")
                        {
                            foreach (XmlElement e in xnode.ChildNodes)
                            {
                                if (e.Name == strResizeCol)
                                {
                                    // Every child with the resized name gets the width, and the
                                    // text is stored as sent.
                                    e.SetAttribute("width", strResizeColWidth);
                                }
                            }
                            textColNameH .Text = "";
                        }
                        if (strMoveCol != "")
                        {
                            string strT = strTargetIndex;
                            // A target of "0" moves the column to the front.
                            if (strT == "0")
                            {
                                foreach (XmlElement e in xnode.ChildNodes)
                                {
                                    if (e.Name == strMoveCol)
                                    {
                                        xnode.RemoveChild(e);
                                        xnode.InsertBefore(e, xnode.ChildNodes[0]);
                                        // The loop stops right after the move, because the child
                                        // list it is walking has just changed.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // The anchor is picked before the move. For example, with A,B,C,
                                // moving A to target "2" makes B the anchor, and the order becomes
                                // B,A,C.
                                XmlNode afterNode = xnode.ChildNodes[int.Parse(strT)-1];
                                foreach (XmlElement e in xnode.ChildNodes)
                                {
                                    if (e.Name == strMoveCol)
                                    {
                                        // When the moved column is the anchor itself, the order
                                        // stays as it is.
                                        if (afterNode == e)  
                                            break;
                                        xnode.RemoveChild(e);
                                        xnode.InsertAfter(e, afterNode);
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
  
            // Returns true when the method runs to the end; Page_Load does not use the result.
            return true;
        }
    }
