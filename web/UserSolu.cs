/*
 * Maintains solutions through a tree of request-type folders and a form laid out from XML, either
 * the user's own saved form or the default "solution" form. MyInit loads that XML on every
 * request; the tree is built on the first request and on search. When a solution node is clicked,
 * LoadVal reads its row into dsOldValue, and LoadCtrlInfo then LoadCtrl rebuild absolutely
 * positioned controls whose values come from GetValue. Saving runs CheckInput, which also records
 * the new key, then SaveData, which inserts, updates or re-keys the row and keeps the tree's nodes
 * and counters in step. View state carries the selected id, ShowDetail and the one-shot LoadSol
 * flag across postbacks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using Telerik.Web.UI;
using System.Web.SessionState;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using ImageButton = System.Web.UI.WebControls.ImageButton;

public partial class UserSolu : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState 
{
    public String BreakStr = String.Empty;
    
    public String strBackImg = "";
    /// <summary>
    /// Set by CheckInput from the sys_solution_id input. SaveData and the redirect in
    /// sys_button1_Click read it, so CheckInput must run first.
    /// </summary>
    public String strNewPK = "";
    /// <summary>
    /// When false, sys_button2 gets a client CheckAllowed handler instead of a postback and server
    /// click handler.
    /// </summary>
    public bool bAllowChange = true;
    public XmlDocument xmlForm;                     // form definition xml
    /// <summary>
    /// Filled by LoadVal. When it is null or has no row, GetValue serves new-record defaults
    /// instead of stored values.
    /// </summary>
    public DataSet dsOldValue;                     // existing call value
    public DataSet dsTemplateValue;               // values from template
    public String strReqClass = "(Defalut)";
    public String strReqLinkType = "";
    
    /// <summary>
    /// Both tables are filled by CheckInput from the solution table's column list and are used only
    /// there for type and length checks.
    /// </summary>
    public Hashtable htCols;                    // column name & type(text, decimal, etc) of table
    public Hashtable htColSize;                 // column name & column size of table

    public Hashtable htStatus;                  // count based on status
    public DataSet dsUser;
    public int DropDownIndex = 1;

    List<SusPeriod> listSus;
    XmlDocument xmlHours;
    Hashtable htOpenHr;
    Hashtable htCloseHr;

    /// <summary>
    /// Pixel strings such as "30px" taken from the tree element's top and left attributes; both
    /// LoadTreePos and LoadTree set them.
    /// </summary>
    public String strTreeTop = "";
    public String strTreeLeft = "";

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        // MyInit must run before anything else here, because every later step reads xmlForm.
        MyInit();
        
        if(!IsPostBack)
        {
            // LoadSol "true" tells the next LoadCtrl to copy the request type value into the
            // hidden sys_requesttype_idH box once.
            ViewState["LoadSol"] = "true";
    
            dialogMsg.WindowState = DialogWindowState.Hidden;
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            ViewState["reqtype"] = LayUtil.GetQueryString(Request, "reqtype");
            ViewState["new"] = LayUtil.GetQueryString(Request, "new");
            ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
            ViewState["reqlinktype"] = LayUtil.GetQueryString(Request, "reqlinktype");
            lbDelMsg.Text = "Do you wish to delete this " + Application["appsolutionterm"] + "?";

            // The tree is built only here and on search; later postbacks work on the nodes the
            // tree already holds.
            LoadTree();

            ViewState["ShowDetail"] = "false";

            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogDelConfirm, Application);
            LayUtil.SetFont(form1, Application);
            
            // The last "tab" element wins; a non-numeric height gives "200". LoadCtrl later
            // overwrites strTabHeight with the tab's actual height.
            foreach(XmlElement node in xmlForm.DocumentElement.ChildNodes)
            {
                if (node.Name == "tab" )
                {
                    string str = node.GetAttribute("height");
                    if ( LayUtil.IsNumeric( str ) )
                    {
                        strTabHeight = str;
                    }
                    else
                    {
                        strTabHeight = "200";
                    }
                }
                
            }

            // new=true opens an empty form at once. With an empty id and no row loaded, GetValue
            // returns the new-record defaults.
            if (ViewState["new"].ToString() == "true")
            {
                ViewState["ShowDetail"] = "true";
                ViewState["sys_solution_id"] = "";
                ViewState["LoadSol"] = "true";
            }
        }


        // While the detail is shown the dynamic controls are rebuilt on every request so that
        // posted values and button clicks can reach them. A node click or add then rebuilds them a
        // second time with the new state.
        if (ViewState["ShowDetail"].ToString() == "true")
        {
            LoadCtrlInfo();
            LoadCtrl();
        }
    }

    private void MyInit()
    {
        // Kept on every request; AddTabs selects the tab whose element name equals this query
        // value.
        ViewState["field"] = LayUtil.GetQueryString(Request, "field");
        string strXML = "";

        // A user with a saved form gets that XML, and everyone else gets the default "solution"
        // form; CheckTabSize can create the saved copy.
        if (FormDesignerDA.ExistUserSolutionForm(Session["User"].ToString()))
        {
            DataSet ds = FormDesignerDA.GetUserSolutionForm(Session["User"].ToString());
            strXML = ds.Tables[0].Rows[0]["formxml"].ToString();
            xmlForm = new XmlDocument();

            if (strXML != "")
            {
                xmlForm.LoadXml(strXML);
            }
        }
        else
        {
            xmlForm = FormXMLUtil.LoadFormXML("solution");
        }
        // Must follow the XML load, because it writes resized tab dimensions into xmlForm and
        // saves it as the user's form.
        CheckTabSize();
        LoadTreePos();
    }

    /// <summary>
    /// Takes position from the last "tree" element; the form must contain one, because the code
    /// reads its attributes without a null check.
    /// </summary>
    private void LoadTreePos()
    {
        XmlElement nd = null;
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name == "tree")
            {
                nd = node;
            }
        }
        strTreeTop = nd.GetAttribute("top") + "px";
        strTreeLeft = nd.GetAttribute("left") + "px";
    }

    /// <summary>
    /// Rebuilds the whole tree from scratch: it sizes the tree from the tree element (200 by 100 px
    /// when the values are not numeric) and adds a root node. It then fills the folders and
    /// solutions recursively, appends the counts, and selects the root if LoadSubTree selected
    /// nothing.
    /// </summary>
    private void LoadTree()
    {
        XmlElement nd = null;
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.Name == "tree")
            {
                nd = node;
            }
        }
        
        tree.Nodes.Clear();

        string strWidth = LayUtil.GetAttribute(nd, "width");
        
        if (LayUtil.IsNumeric(strWidth))
        {
            tree.Width= new Unit( strWidth + "px");
        }
        else
        {
            tree.Width = new Unit("200px");
        }

        string strHeight = LayUtil.GetAttribute(nd, "height");
        if (LayUtil.IsNumeric(strHeight))
        {
            tree.Height = new Unit(strHeight + "px");
        }
        else
        {
            tree.Height = new Unit("100px");
        }

        tree.ToolTip = LayUtil.GetAttribute(nd, "caption");

        tree.Font.Name = nd.GetAttribute("font-family");
        tree.Font.Size = new FontUnit(nd.GetAttribute("font-size") + "px");

        strTreeTop = nd.GetAttribute("top") + "px";
        strTreeLeft = nd.GetAttribute("left") + "px";

        if (nd.GetAttribute("tabindex") == "1")
        {
            tree.Focus();
        }

        tree.EnableConnectorLines = true;
        tree.EnableExpandImages = true;
        tree.SelectionType = Infragistics.Web.UI.NavigationControls.NodeSelectionTypes.Single;
        tree.AutoPostBackFlags.NodeClick = Infragistics.Web.UI.AutoPostBackFlag.On;

        tree.NodeClick += new Infragistics.Web.UI.NavigationControls.DataTreeNodeClickEventHandler(tree_NodeClick);
        
        Infragistics.Web.UI.NavigationControls.DataTreeNode pNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
        pNode.Text = Application["appsolutionterm"] + "s";
        pNode.ImageUrl = "~/Application_Images/16x16/Help.gif";
        // The root's Value is "", the same as an empty request-type path, so GetSelReqTypeStr
        // returns "" for it and it matches an empty reqtype query value.
        pNode.Value = "";
        // ImageToolTip holds each folder's solution count as text. It starts at "0", is raised by
        // LoadSubTree, and is shown by SetNodeName.
        pNode.ImageToolTip = "0";
        tree.Nodes.Add(pNode);

        string strKeyWord = "";
        if (ViewState["KeyWord"] != null)
        {
            strKeyWord = ViewState["KeyWord"].ToString();
        }

        // Uses the keyword currently in the text box, so a search narrows the listed solutions to
        // those GetSoluByReqType returns for it.
        LoadSubTree("", pNode, textKeyWord.Text);
        SetNodeName(tree.Nodes[0]);

        if (tree.SelectedNodes == null || tree.SelectedNodes.Count == 0)
        {
            pNode.Selected = true;
        }

        LayUtil.SetFont(tree, Application); 
    }

    /// <summary>
    /// Set Node Name with counter
    /// </summary>
    private void SetNodeName(Infragistics.Web.UI.NavigationControls.DataTreeNode node)
    {
        if (node.Value != "Renralio_HB_Solution" && node.ImageToolTip != "")
        {
            node.Text = node.Text + " (" + node.ImageToolTip + ")";
        }

        foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode nd in node.Nodes)
        {
            SetNodeName(nd);
        }
    }

    /// <summary>
    /// Walks from the given folder up to the root, changing every counter by one and rewriting its
    /// bracketed number. For example, "Hardware (3)" becomes "Hardware (4)" when adding. It relies
    /// on SetNodeName having already appended the counts.
    /// </summary>
    private void UpdNodeName(Infragistics.Web.UI.NavigationControls.DataTreeNode node, bool bAdd)
    {
        for (Infragistics.Web.UI.NavigationControls.DataTreeNode nd = node; nd != null; nd = nd.ParentNode)
        {
            string strOrig = "(" + nd.ImageToolTip + ")";
            if (bAdd)
            {
                nd.ImageToolTip = (int.Parse(nd.ImageToolTip) + 1).ToString();
            }
            else
            {
                nd.ImageToolTip = (int.Parse(nd.ImageToolTip) - 1).ToString();
            }
            string strNew = "(" + nd.ImageToolTip + ")";
            nd.Text = nd.Text.Replace(strOrig, strNew);
        }
    }

    /// <summary>
    /// A solution node's text is its id, which LoadVal then reads. A folder click hides the detail.
    /// In both cases the controls are rebuilt after Page_Load has built them with the previous
    /// state; LoadCtrl clears the placeholder first.
    /// </summary>
    public void tree_NodeClick(object sender, Infragistics.Web.UI.NavigationControls.DataTreeNodeClickEventArgs e)
    {
        Infragistics.Web.UI.NavigationControls.DataTreeNode treeNode = e.Node;

        if (treeNode.Value == "Renralio_HB_Solution")
        {
            ViewState["ShowDetail"] = "true";
            ViewState["sys_solution_id"] = treeNode.Text;
            LoadVal();
            ViewState["LoadSol"] = "true";
        }
        else
        {
            ViewState["ShowDetail"] = "false";
        }
        LoadCtrlInfo();
        LoadCtrl();
    }

    /// <summary>
    /// Adds the child request types of strParent and recurses into each one. It then adds the
    /// solutions filed directly under strParent, filtered by strKeyWord, and selects and expands
    /// the folder named by the reqtype query value when there is no keyword.
    /// </summary>
    private void LoadSubTree(string strParent, Infragistics.Web.UI.NavigationControls.DataTreeNode pNode, string strKeyWord)
    {
        DataSet dsReq = LibReqClassBR.GetRequestTypeNodes(strParent);
        if (dsReq != null && dsReq.Tables.Count > 0)
        {
            foreach (DataRow dr in dsReq.Tables[0].Rows)
            {
                Infragistics.Web.UI.NavigationControls.DataTreeNode treeNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                string strVal = dr[0].ToString();
                treeNode.Value = strVal;
                if (strParent != "")
                {
                    // Child type ids are full paths that start with the parent id plus one
                    // separator. For example, parent "Hardware" and child "Hardware/Printer" show
                    // as "Printer".
                    treeNode.Text = strVal.Substring(strParent.Length + 1);
                }
                else
                {
                    treeNode.Text = strVal;
                }
                treeNode.ImageUrl = "~/Application_Images/16x16/Folder.gif";
                treeNode.ImageToolTip = "0";
                    
                pNode.Nodes.Add(treeNode);
                LoadSubTree(strVal, treeNode, strKeyWord);
            }
        }

        DataSet dsSol = SolutionDA.GetSoluByReqType(strParent, strKeyWord);
        if ( dsSol != null && dsSol.Tables.Count > 0)
        {
            
            foreach( DataRow dr in dsSol.Tables[0].Rows)
            {
                Infragistics.Web.UI.NavigationControls.DataTreeNode treeNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                treeNode.Text = dr["sys_solution_id"].ToString();
                treeNode.ImageUrl = "~/Application_Images/16x16/File.gif";
                // Every solution node carries the same marker Value; that is how the other methods
                // tell solution nodes from folder nodes, whose Value is their request-type path.
                treeNode.Value = "Renralio_HB_Solution";
                pNode.Nodes.Add(treeNode);

                // Each solution raises the counter of its folder and of every ancestor up to the
                // root. For example, one solution under "Hardware/Printer" adds 1 to Printer,
                // Hardware and the root.
                for (Infragistics.Web.UI.NavigationControls.DataTreeNode n = pNode; n != null; n = n.ParentNode)
                {
                    n.ImageToolTip = (int.Parse(n.ImageToolTip) + 1).ToString();
                }

                if (strKeyWord != "")
                {
                    // During a search, every folder above a match is opened so that the match is
                    // visible.
                    treeNode.ExpandAnscestors();
                }

            }
        }

        if (strKeyWord == "" && pNode.Value == ViewState["reqtype"].ToString())
        {
            pNode.Selected = true;
            pNode.ExpandAnscestors();
            pNode.Expanded = true;      //to expand first child node

        }
   
    }

    /// <summary>
    /// Builds a query for the selected solution row that also returns, for each form element
    /// showing another table, a subquery column. That column is aliased as the element's text and
    /// joined through displaytablelink to mastertablelink. A form with no root leaves dsOldValue
    /// unchanged.
    /// </summary>
    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null)
        {
            return;
        }

        string strTable = "solution";
        string strSql = "SELECT [" + strTable + "].* ";
        foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes)
        {
            string strDisplayTable = el.GetAttribute("displaytable");
            string strDisplayTableLink = el.GetAttribute("displaytablelink");
            string strMasterTableLink = el.GetAttribute("mastertablelink");
            if (strDisplayTable != "")
            {
                if (strDisplayTable != strTable)
                {
                    strSql += ", (SELECT " + el.InnerText
                        + " FROM [" + strDisplayTable + "]"
                        + " WHERE [" + strDisplayTable + "]." + strDisplayTableLink 
                        + "=[" + strTable + "]." + strMasterTableLink 
                        + ") AS " + el.InnerText;
                }
            }
        }
        strSql += " FROM [" + strTable + "]";

        if (ViewState["sys_solution_id"] == null || ViewState["sys_solution_id"].ToString() == "")
        {
            // new sol 
            strSql += " WHERE sys_solution_id = Null";
        }
        else
        {
            // The id is written into the SQL text with each single quote doubled, so a quote
            // inside the id stays part of the literal.
            strSql += " WHERE sys_solution_id='" + ViewState["sys_solution_id"].ToString().Replace("'", "''") + "'";
        }

        dsOldValue = LayUtilDA.GetDSSQL( strSql );
    }

    private void SetCtrlAtt(System.Web.UI.Control ctrl)
    {
    }

    /// <summary>
    /// Resets the state that LoadCtrl and AddTabs use, so it must run before LoadCtrl. It counts
    /// request-type elements for ReqTypeSel_ValueChanged, maps column names to element names,
    /// starts the JavaScript array text, and files tab elements by their ontaborder.
    /// </summary>
    private void LoadCtrlInfo()
    {
        nReqTypeCtrlCnt = 0;
        htChildName = new Hashtable();
        htTabNode = new Hashtable();
        htTabNodeWithInvIndex = new Hashtable();
        
        sbTxt = new StringBuilder();
        sbTxt.Append("var arrCtrlID = new Array();");
        sbTxt.Append("var arrClientID = new Array();");
        sbTxt.Append("var arrCtrlType = new Array();");
        nLen = 0;

        int nInvalid = 0;
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            if (node.InnerText == "sys_requesttype_id")
            {
                nReqTypeCtrlCnt++;
            }

            // Only elements whose names start with "field" or "sys_" (case-insensitive) enter the
            // column-to-element map.
            if ((node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
                || (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                htChildName[node.InnerText] = node.Name;
            }

            // Tab
            if (LayUtil.GetAttribute(node, "ontab") == "true")
            {
                bShowTab = true;
                string strTabOrder = LayUtil.GetAttribute(node, "ontaborder");
                if (strTabOrder != "")
                {
                    // The first element claiming a tab order keeps it; each later element with the
                    // same order is set aside under a running number.
                    if (htTabNode[strTabOrder] == null)
                    {
                        htTabNode[strTabOrder] = node;
                    }
                    else
                    {
                        nInvalid++;
                        htTabNodeWithInvIndex[nInvalid.ToString()] = node;
                    }
                }
            }
        }

        // tab index conflict
        if (nInvalid > 0)
        {
            // Each element set aside takes the lowest free order from "0" to "99". For example, if
            // two elements both claim "1" and "0" is free, the second one moves to "0".
            foreach (string key in htTabNodeWithInvIndex.Keys)
            {
                for (int i = 0; i < 100; i++)
                {
                    if (htTabNode[i.ToString()] == null)
                    {
                        htTabNode[i.ToString()] = htTabNodeWithInvIndex[key];
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// load ctrl based on form xml
    /// </summary>
    private void LoadCtrl()
    {
        System.Web.UI.Control phParent = phCtrls;
        phCtrls.Controls.Clear();
        htChildName = new Hashtable();

        StringBuilder sbCss = new StringBuilder("<style type=\"text/css\">");

        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            // The stored column value for this element, or the new-record default from GetValue.
            string strVal = GetValue(node.InnerText);

            if (node.Name == "sys_field11" || node.Name == "sys_field2")
            {
                BreakStr = "Break Here 1";
            }

            if (node.Name == "sys_field12")
            {
                BreakStr = "Break Here 2";
            }

            // Runs once after a load or add and then clears the flag, so later rebuilds do not
            // overwrite the hidden request-type box that the picker and dropdowns update.
            if (ViewState["LoadSol"].ToString() == "true" && node.InnerText == "sys_requesttype_id")
            {
                sys_requesttype_idH.Text = strVal;
                ViewState["LoadSol"] = "";
            }

            if (node.Name == "tab")
            {
                // The tab strip exists only when LoadCtrlInfo found at least one element with
                // ontab="true".
                if (bShowTab)
                {
                    Infragistics.Web.UI.LayoutControls.WebTab tab = new Infragistics.Web.UI.LayoutControls.WebTab();
                    tab.Tabs.Clear();
                    tab.EnableViewState = false;

                    string strWidth = node.GetAttribute("width");
                    string strHeight = node.GetAttribute("height");

                    if (LayUtil.IsNumeric(strWidth))
                    {
                        tab.Width = new Unit(strWidth + "px");
                    }
                    else
                    {
                        tab.Width = new Unit("200px");
                    }

                    if (LayUtil.IsNumeric(strHeight))
                    {
                        tab.Height = new Unit(strHeight + "px");
                    }
                    else
                    {
                        tab.Height = new Unit("100px");
                    }
                    strTabHeight = tab.Height.Value.ToString();

                    tab.ToolTip = node.GetAttribute("caption");

                    tab.Font.Name = node.GetAttribute("font-family");
                    tab.Font.Size = new FontUnit(node.GetAttribute("font-sizepx"));
                    tab.Style["Top"] = node.GetAttribute("top") + "px";
                    tab.Style["Left"] = node.GetAttribute("left") + "px";
                    tab.Style["Position"] = "absolute";
                    tab.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        tab.Focus();
                    }
                    // A fixed ID, because GetUserInput looks the tab strip up as "tabMain" and the
                    // resizer below targets it by that name.
                    tab.ID = "tabMain";

                    tab.EnableOverlappingTabs = true;
                    tab.TabMoving.Enabled = false;

                    // The resizer's client handlers report a new size; CheckTabSize picks up a
                    // "width,height" value from ele_tabsize on the next request and saves it into
                    // the form.
                    Infragistics.WebUI.WebResizingExtender extResizer = new Infragistics.WebUI.WebResizingExtender();
                    extResizer.TargetControlID = "tabMain";
                    extResizer.OnClientResize = "myResizeFnc";
                    extResizer.OnClientResizing = "myResizingFnc";
                    extResizer.HandleClass = "hand0";

                    phParent.Controls.Add(tab);
                    phParent.Controls.Add(extResizer);

                    // Passes the tab strip's client ID to page script through the hidden box.
                    textTabCIdH.Text = tab.ClientID;

                    AddTabs(tab);
                    
                    // A hidden detail collapses the tab strip to zero width instead of removing
                    // it.
                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        tab.Width = new Unit("0px");
                    }
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "label")
            {
                Label lbl = new Label();
                lbl.Text = LayUtil.RplTm(Application, node.InnerText);
                lbl.ID = "lb" + node.Name;
                lbl.Style["Top"] = node.GetAttribute("top") + "px";
                lbl.Style["Left"] = node.GetAttribute("left") + "px";
                lbl.Style["Position"] = "absolute";
                lbl.Font.Name = node.GetAttribute("font-family");
                lbl.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                lbl.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                if (node.GetAttribute("font-bold") == "true")
                {
                    lbl.Font.Bold = true;
                }
                phParent.Controls.Add(lbl);

                if (node.GetAttribute("tabindex") == "1")
                {
                    lbl.Focus();
                }

                if (ViewState["ShowDetail"].ToString() != "true")
                {
                    lbl.Visible = false;
                }
            }
            else if (node.Name.Length >= 13 && node.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label n = new Label();
                n.Text = strVal;
                n.ID = "lb" + node.Name;
                n.Style["Top"] = node.GetAttribute("top") + "px";
                n.Style["Left"] = node.GetAttribute("left") + "px";
                n.Style["Position"] = "absolute";
                n.Font.Name = node.GetAttribute("font-family");
                n.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                n.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                phParent.Controls.Add(n);
                if (node.GetAttribute("tabindex") == "1")
                {
                    n.Focus();
                }
                if (ViewState["ShowDetail"].ToString() != "true")
                {
                    n.Visible = false;
                }
            }
            else if (node.Name.Length >= 9 && node.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink n = new HyperLink();
                n.Target = node.GetAttribute("target");

                // Placeholders of the form [[column]] are replaced with the current value of each
                // field or sys_ element's column. For example, "Info.aspx?id=[[sys_solution_id]]"
                // with id "S1" becomes "Info.aspx?id=S1".
                string strUrl = node.GetAttribute("url");
                foreach (XmlElement el in xmlForm.DocumentElement.ChildNodes)
                {
                    if ((el.Name.Length >= 4 && el.Name.Substring(0, 4).ToLower() == "sys_")
                        || (el.Name.Length >= 5 && el.Name.Substring(0, 5).ToLower() == "field"))
                    {
                        strUrl = strUrl.Replace("[[" + el.InnerText + "]]", GetValue(el.InnerText));
                    }
                }
                                
                n.NavigateUrl = strUrl;

                // With an image attribute the link shows that image and its alt text; otherwise it
                // shows the element's text in the element's font.
                if (node.GetAttribute("image") != "")
                {
                    n.ImageUrl = node.GetAttribute("image");
                    n.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));

                }
                else
                {
                    n.Text = LayUtil.RplTm(Application, node.InnerText);
                    n.Font.Name = node.GetAttribute("font-family");
                    n.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    n.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                }

                n.ID = "hl" + node.Name;
               
                if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                {
                    n.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                }
                n.Style["Top"] = node.GetAttribute("top") + "px";
                n.Style["Left"] = node.GetAttribute("left") + "px";
                n.Style["Position"] = "absolute";
                phParent.Controls.Add(n);

                if (node.GetAttribute("tabindex") == "1")
                {
                    n.Focus();
                }

                if (ViewState["ShowDetail"].ToString() != "true")
                {
                    n.Visible = false;
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "field")
			{
                // "fieldc" elements become dropdowns filled from the named value list. Other field
                // elements become an HTML editor, a date picker when the solution column is
                // DateTime, or a text box.
                if (node.Name.Length >= 6 && node.Name.Substring(0, 6).ToLower() == "fieldc")
                {
                    WebDropDown dd = new WebDropDown();

                    dd.ID = "dd" + node.Name;

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    sbCss.Append(LayUtil.GetDropDownFontCss(dd,node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    dd.Style["Z-Index"] = "20000";
                    dd.DropDownContainerHeight = new Unit(0);
                    dd.Font.Name = node.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    dd.DisplayMode = DropDownDisplayMode.DropDown;

                    bool bEmpty = false;
                    if (node.GetAttribute("userreq") != "true")
                    {
                        bEmpty = true;
                    }

                    SetDropDown(dd, node.GetAttribute("values"), bEmpty);
                    // A stored non-empty value is selected after SetDropDown has filled the items,
                    // so it overrides any default selection made there.
                    if (strVal != "")
                    {
                        dd.SelectedValue = strVal;
                    }

                    phParent.Controls.Add(dd);

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        dd.Visible = false;
                    }
                }
                else if (node.GetAttribute("htmleditor") == "true")
                {
                    RadEditor edit = LayUtil.CreateHTMLEditor(this.Page, node);
                                        
                    edit.Content = strVal;

                    HtmlGenericControl div = new HtmlGenericControl("div");
                    div.Style["Top"] = node.GetAttribute("top") + "px";
                    div.Style["Left"] = node.GetAttribute("left") + "px";
                    div.Style["Position"] = "absolute";

                    div.Controls.Add(edit);

                    phParent.Controls.Add(div);

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        edit.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        edit.Visible = false;
                    }

                }
                else if (DataDesignDA.GetFieldType("solution", node.InnerText) == "DateTime")
                {
					string strWidth = node.GetAttribute("width");
					if (!LayUtil.IsNumeric(strWidth))
					{
						strWidth = LayUtil.DatePickerDefWidth;
					}

                    WebDatePicker dp = new WebDatePicker();
                    dp.Width = new Unit(strWidth + "px");
                    dp.ID = "datepicker" + node.Name;

					dp.Nullable = false;
					dp.DisplayModeFormat = "g";
					dp.EditModeFormat = "g";
					dp.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                    
                    dp.Font.Name = node.GetAttribute("font-family");
					dp.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
					dp.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
					dp.Style["Top"] = node.GetAttribute("top") + "px";
                    dp.Style["Left"] = node.GetAttribute("left") + "px";
                    dp.Style["Position"] = "absolute";
					dp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.Down;
                    // A stored date is parsed. If there is none, autopopulate fills in the current
                    // time; otherwise the picker is made nullable and left empty.
                    if (strVal != "")
                    {
						DateTime tmpDate = DateTime.Parse(strVal);
                        dp.Value = tmpDate;
                    }
                    else if (node.GetAttribute("autopopulate") == "true")
                    {
                        DateTime tmpDate = DateTime.Now;
						dp.Value = tmpDate;
                    }
					else
					{
						dp.Nullable = true;
						dp.Value = null;
					}

                    phParent.Controls.Add(dp);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dp.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dp.Focus();
                    }

                    // The date picker is hidden with CSS visibility rather than Visible, so it is
                    // still rendered while the detail is hidden.
                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
						dp.Style["visibility"] = "hidden";
                    }
                    else
                    {
						dp.Style["visibility"] = "visible";
                    }
                }
                else
                {
                    TextBox txt = new TextBox();
                    txt.ID = "text" + node.Name;

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit( strWidth + "px");

                    string strHeight = node.GetAttribute("height");
                    // A numeric height switches the text box to multi-line at that height;
                    // otherwise it stays a single line.
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }

                    txt.Text = strVal;

                    phParent.Controls.Add(txt);

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        txt.Visible = false;
                    }

                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage img = new HtmlImage();
                img.Src = node.InnerText;
                img.Border = 0;
                img.Style["Cursor"] = "auto !important";
                img.Style["Top"] = node.GetAttribute("top") + "px";
                img.Style["Left"] = node.GetAttribute("left") + "px";
                img.Style["Position"] = "absolute";

                if (LayUtil.IsNumeric(node.GetAttribute("width")))
                {
                    img.Width = int.Parse(node.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(node.GetAttribute("height")))
                {
                    img.Height = int.Parse(node.GetAttribute("height"));
                }

                phParent.Controls.Add(img);

                if (node.GetAttribute("tabindex") == "1")
                {
                    img.Focus();
                }

                if (ViewState["ShowDetail"].ToString() != "true")
                {
                    img.Visible = false;
                }
            }
            else if (node.Name.Length >= 5 && node.Name.Substring(0, 5).ToLower() == "sys_b") // can be "sys_save_button or sys_button"
            {
                // An element marked hide="true" gets no control at all.
                if (LayUtil.GetAttribute(node, "hide") == "true")
                {
                    continue;
                }

                if (node.Name == "sys_button1")
                {
                    ImageButton iBtn = new ImageButton();
                    iBtn.ImageUrl = node.GetAttribute("image");
                    iBtn.ID = "imgbtn" + node.Name;
                    // The client script posts back in the button's name and cancels the normal
                    // submit. The server Click handler is attached here on every rebuild, which is
                    // what lets the save event fire.
                    iBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    iBtn.Click += new System.Web.UI.ImageClickEventHandler(this.sys_button1_Click);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        iBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    
                    iBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.Style["cursor"] = "hand";
                    iBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    iBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    iBtn.Style["Position"] = "absolute";
                    phParent.Controls.Add(iBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        iBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        iBtn.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        iBtn.Visible = false;
                    }
                }
                else if (node.Name == "sys_button2")
                {
                    
                    ImageButton iBtn = new ImageButton();
                    iBtn.ID = "imgbtn" + node.Name;
                    iBtn.ImageUrl = node.GetAttribute("image");
                    if (bAllowChange)
                    {
                        iBtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        iBtn.Click += new System.Web.UI.ImageClickEventHandler(this.sys_button2_Click);
                    }
                    else
                    {
                        iBtn.OnClientClick = "CheckAllowed(this);return false;";
                    }

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        iBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    
                    iBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.Style["cursor"] = "hand";
                    iBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    iBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    iBtn.Style["Position"] = "absolute";
                    phParent.Controls.Add(iBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        iBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        iBtn.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        iBtn.Visible = false;
                    }
                    
                }
                else if (node.Name == "sys_button3")
                {
                    String strImage = node.GetAttribute("image");
                    
                    ImageButton iBtn = new ImageButton();
                    iBtn.ImageUrl = strImage;
                    // This button only opens the client-side delete confirmation; no server
                    // handler is attached to it here.
                    iBtn.OnClientClick = "ShowDelConfirm(this);return false;";
                    iBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.Style["cursor"] = "hand";
                    iBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    iBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    iBtn.Style["Position"] = "absolute";
                    phParent.Controls.Add(iBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        iBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        iBtn.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        iBtn.Visible = false;
                    }
                }
                else if (node.Name == "sys_button4")
                {
                }
                else
                {
                    // Any other sys_b element becomes a plain image button with no handler
                    // attached here.
                    ImageButton iBtn = new ImageButton();
                    iBtn.ImageUrl = node.GetAttribute("image");

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        iBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }
                    
                    iBtn.ToolTip = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.AlternateText = LayUtil.RplTm(Application, node.GetAttribute("imagealt"));
                    iBtn.Style["cursor"] = "hand";
                    iBtn.Style["Top"] = node.GetAttribute("top") + "px";
                    iBtn.Style["Left"] = node.GetAttribute("left") + "px";
                    iBtn.Style["Position"] = "absolute";
                    phParent.Controls.Add(iBtn);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        iBtn.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        iBtn.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        iBtn.Visible = false;
                    }
                }
            }
            else if (node.Name.Length >= 4 && node.Name.Substring(0, 4).ToLower() == "sys_")
            {
                // When these descriptions are placed on the tab strip, AddTabs builds their
                // controls, so they are skipped here.
                if ( node.InnerText == "sys_problemdesc" || node.InnerText == "sys_solutiondesc" )
                {
                    // check if on Tab
                    string strTab = LayUtil.GetAttribute(node, "ontab");
                    if ( strTab == "true" )
                    {
                        continue;
                    }
                }

                if (node.InnerText == "sys_selfservice")
                {
                    CheckBox chkbox = new CheckBox();
                    WebDropDown dd = new WebDropDown();


                    // The self-service field is shown as a dotted panel holding a checkbox that is
                    // always checked.
                    Panel pnl = new Panel();
                    pnl.ID = "pnl" + node.Name;

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        pnl.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    pnl.Width = new Unit("200px");
                    pnl.Height = new Unit("50px");

                    sbCss.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    pnl.Style["Top"] = node.GetAttribute("top") + "px";
                    pnl.Style["Left"] = node.GetAttribute("left") + "px";
                    pnl.Style["Position"] = "absolute";
                    pnl.Style["Z-Index"] = "10000";
                    pnl.BorderStyle = BorderStyle.Dotted;

                    chkbox.Checked = true;

                    pnl.Controls.Add(chkbox);
                    phParent.Controls.Add(pnl);

                }

                if (node.InnerText == "sys_solution_popup")
                {
                    // Yes/No
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + node.Name;

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }
                    dd.Width = new Unit(strWidth + "px");

                    sbCss.Append(LayUtil.GetDropDownFontCss(dd, node.GetAttribute("font-family"), node.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = node.GetAttribute("top") + "px";
                    dd.Style["Left"] = node.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    dd.Style["Z-Index"] = "20000";
                    dd.DropDownContainerHeight = new Unit(0);
                    dd.Font.Name = node.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                    DropDownItem item = new DropDownItem("Yes", "1");
                    dd.Items.Add(item);

                    item = new DropDownItem("No", "0");
                    dd.Items.Add(item);
                    
                    // The column is shown as Yes/No with values "1" and "0"; anything other than
                    // "1", including an empty value, selects No.
                    if ( strVal == "1" )
                    {
                        dd.SelectedValue = "1";
                    }
                    else
                    {
                        dd.SelectedValue = "0";
                    }

                    dd.AutoSelectOnMatch = true;

                    dd.DataBind();

                    phParent.Controls.Add(dd);

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        dd.Visible = false;
                    }


                }
                else if (node.InnerText == "sys_requesttype_id")
                {
                    TextBox txt = new TextBox();
                    txt.Text = strVal;
                    txt.ID = "text" + node.Name;

                    string strWidth = node.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.TextDefWidth;
                    }
                    txt.Width = new Unit(strWidth + "px");

                    txt.Font.Name = node.GetAttribute("font-family");
                    txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                    txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));
                    // The request type is read-only here and is changed through the picker link
                    // next to it.
                    txt.ReadOnly = true;


                    txt.Style["Top"] = node.GetAttribute("top") + "px";
                    txt.Style["Left"] = node.GetAttribute("left") + "px";
                    txt.Style["Position"] = "absolute";

                    string strHeight = node.GetAttribute("height");
                    if (LayUtil.IsNumeric(strHeight))
                    {
                        txt.TextMode = TextBoxMode.MultiLine;
                        txt.Height = new Unit(strHeight + "px");
                    }

                    phParent.Controls.Add(txt);

                    if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                    {
                        txt.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                    }

                    if (node.GetAttribute("tabindex") == "1")
                    {
                        txt.Focus();
                    }

                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        txt.Visible = false;
                    }

                    HyperLink hl = new HyperLink();
                    hl.NavigateUrl = "javascript:selectrequesttype('" + txt.ClientID + "');";
                    hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                    hl.ToolTip = "Select " + Application["apprequesttypeterm"];

                    hl.ID = "hl" + node.Name;
                    hl.Style["Top"] = node.GetAttribute("top") + "px";
                    // Places the picker link just right of the box: left + width +
                    // LayUtil.PixelSpace. For example, left 100 and width 150 put it at 250 plus
                    // that spacing. The left attribute must be numeric for int.Parse to succeed.
                    hl.Style["Left"] = ( int.Parse(node.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace ).ToString() + "px";
                    hl.Style["Position"] = "absolute";
                    phParent.Controls.Add(hl);


                    if (ViewState["ShowDetail"].ToString() != "true")
                    {
                        hl.Visible = false;
                    }
                }
                else
                {
                    // When opened with frmsel=true, the summary and the two descriptions come
                    // URL-decoded from the query string instead of from the stored row.
                    if (node.InnerText == "sys_problemsummary" && LayUtil.GetQueryString(Request, "frmsel") == "true")
                    {
                        strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "summary"));
                    }

                    if (node.InnerText == "sys_problemdesc" && LayUtil.GetQueryString(Request, "frmsel") == "true")
                    {
                        strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "problemdesc"));
                    }

                    if (node.InnerText == "sys_solutiondesc" && LayUtil.GetQueryString(Request, "frmsel") == "true")
                    {
                        strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "soludesc"));
                    }

                    if ( node.GetAttribute("htmleditor") == "true" )
                    {
                        RadEditor edit = LayUtil.CreateHTMLEditor(this.Page, node);

                        edit.Content = strVal;

                        HtmlGenericControl div = new HtmlGenericControl("div");
                        div.Style["Top"] = node.GetAttribute("top") + "px";
                        div.Style["Left"] = node.GetAttribute("left") + "px";
                        div.Style["Position"] = "absolute";

                        div.Controls.Add(edit);

                        phParent.Controls.Add(div);

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            edit.Focus();
                        }

                        if (ViewState["ShowDetail"].ToString() != "true")
                        {
                            edit.Visible = false;
                        }

                        // Records the field in the page-script arrays, one index per editable
                        // field. For example, the first text box appends
                        // "arrCtrlID[0]='sys_problemsummary';arrClientID[0]='<client
                        // id>';arrCtrlType[0]='TEXTBOX';".
                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(edit.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("HTML");
                        sbTxt.Append("';");
                        nLen++;
                    }
                    else
                    {
                        TextBox txt = new TextBox();
                        txt.Text = strVal;
                        txt.ID = "text" + node.Name;

                        if (LayUtil.IsNumeric(node.GetAttribute("tabindex")))
                        {
                            txt.TabIndex = short.Parse(node.GetAttribute("tabindex"));
                        }

                        string strWidth = node.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }
                        txt.Width = new Unit(strWidth + "px");

                        txt.Style["Top"] = node.GetAttribute("top") + "px";
                        txt.Style["Left"] = node.GetAttribute("left") + "px";
                        txt.Style["Position"] = "absolute";
                        txt.Font.Name = node.GetAttribute("font-family");
                        txt.Font.Size = new FontUnit(node.GetAttribute("font-size") + "px");
                        txt.ForeColor = LayUtil.GetColorFrmStr(node.GetAttribute("color"));

                        string strHeight = node.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            txt.TextMode = TextBoxMode.MultiLine;
                            txt.Height = new Unit(strHeight + "px");
                        }

                        phParent.Controls.Add(txt);

                        if (node.GetAttribute("tabindex") == "1")
                        {
                            txt.Focus();
                        }

                        if (ViewState["ShowDetail"].ToString() != "true")
                        {
                            txt.Visible = false;
                        }

                        sbTxt.Append("arrCtrlID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(node.InnerText);
                        sbTxt.Append("';");
                        sbTxt.Append("arrClientID[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append(txt.ClientID);
                        sbTxt.Append("';");
                        sbTxt.Append("arrCtrlType[");
                        sbTxt.Append(nLen.ToString());
                        sbTxt.Append("]='");
                        sbTxt.Append("TEXTBOX");
                        sbTxt.Append("';");
                        nLen++;
                    }
                }
            }// if system field
        }// foreach xml node in form

        // Closes the style block that collects each dropdown's font CSS, which is then written
        // into StyleArea.
        sbCss.AppendLine("</style>");

        StyleArea.InnerHtml = sbCss.ToString();

        // ctrlno ends up equal to the number of array entries written, both here and in AddTabs.
        sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");

        // pass to js for draggable
        txtArray.Text = sbTxt.ToString();
    }

    /// <summary>
    /// True only when the element has fieldreadonly="true" and a child element whose name starts
    /// with "readonlyuser" has a user attribute equal to the session user, compared
    /// case-insensitively.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bReadOnly = false;
        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode cn in node.ChildNodes)
            {
                if (cn.Name.Length >= 12 && cn.Name.Substring(0, 12).ToLower() == "readonlyuser")
                {
                    if (LayUtil.GetAttribute(cn, "user").ToLower() == Session["User"].ToString().ToLower())
                    {
                        bReadOnly = true;
                        break;
                    }
                }
            }
        }
        return bReadOnly;
    }

    /// <summary>
    /// Shows the text in the message dialog, which every validation and save failure uses.
    /// </summary>
    private void ShowMsg(String strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// The request type always comes from the hidden box. For other columns the element name is
    /// taken from htChildName and its "text" box is read, falling back to the stored value when no
    /// such box exists. A column that is not on the form gives "".
    /// </summary>
    private string GetUserInputText(string strField)
    {
        string strInput = "";

        System.Web.UI.Control phParent = phCtrls;

        if (strField == "sys_requesttype_id")
        {
            return sys_requesttype_idH.Text;
        }

        // The dropdown and date variants below follow the same lookup, with the "dd" and
        // "datepicker" prefixes.
        if (htChildName[strField] != null)
        {
            TextBox txt = (TextBox)phParent.FindControl("text" + htChildName[strField].ToString());
            if (txt != null)
            {
                strInput = txt.Text;
            }
            else
            {
                strInput = GetValue(strField);
            }
        }
        return strInput;
    }

    private string GetUserInputDD(string strField)
    {
        string strInput = "";

        System.Web.UI.Control phParent = phCtrls;

        if (htChildName[strField] != null)
        {
            WebDropDown dd = (WebDropDown)phParent.FindControl("dd" + htChildName[strField].ToString());
            if (dd != null)
            {
                strInput = dd.SelectedValue;
            }
            else
            {
                strInput = GetValue(strField);
            }
        }
        return strInput;
    }

    private string GetUserInputDate(string strField)
    {
        string strInput = "";

        System.Web.UI.Control phParent = phCtrls;

        if (htChildName[strField] != null)
        {
            WebDatePicker wc = (WebDatePicker)phParent.FindControl("datepicker" + htChildName[strField].ToString());
            if (wc != null)
            {
                strInput = wc.Text;
            }
            else
            {
                strInput = GetValue(strField);
            }

        }
        return strInput;
    }

    /// <summary>
    /// Get User Input from Dynamic Control
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strField = child.InnerText;
        
        if (strField == "sys_requesttype_id")
        {
            return sys_requesttype_idH.Text;
        }

        string strInput = "";

        System.Web.UI.Control phParent = phCtrls;

        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc")
            {
                WebDropDown dd = (WebDropDown)phParent.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    strInput = dd.SelectedValue;
                }
            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                // Editors are looked up as "html" plus the element name.
                RadEditor edit = (RadEditor)phParent.FindControl("html" + child.Name);
                if (edit != null)
                {
                    strInput = edit.Content;
                }
            }
            else if (DataDesignDA.GetFieldType("solution", child.InnerText) == "DateTime")
            {
				WebDatePicker wc = (WebDatePicker)phParent.FindControl("datepicker" + child.Name);
				if (wc != null)
				{
					strInput = wc.Text;
				}
            }
            else
            {
                TextBox txt = (TextBox)phParent.FindControl("text" + child.Name);
                if (txt != null)
                {
                    strInput = txt.Text;
                }
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            if (child.InnerText == "sys_problemdesc" || child.InnerText == "sys_solutiondesc")
            {
                if (child.GetAttribute("ontab") == "true")
                {
                    
                    if (bShowTab)
                    {
                        Infragistics.Web.UI.LayoutControls.WebTab tab = (Infragistics.Web.UI.LayoutControls.WebTab)phParent.FindControl("tabMain");

                        if (tab != null)
                        {
                            foreach (ContentTabItem tabItem in tab.Tabs)
                            {
                                if (tabItem.ImageAltText == child.Name)
                                {
                                    

                                    if (child.GetAttribute("htmleditor") == "true")
                                    {
                                        RadEditor edit = (RadEditor)tabItem.FindControl("html" + child.Name);
                                        if (edit == null)
                                        {
                                            break;
                                        }
                                        strInput = edit.Content;
                                        break;
                                    }
                                    else
                                    {

                                        TextBox txt = (TextBox)tabItem.FindControl("text" + child.Name);
                                        if (txt == null)
                                        {
                                            break;
                                        }
                                        strInput = txt.Text;

                                        break;
                                    }

                                }
                            }
                        }
                    }
                }
                else
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor edit = (RadEditor)phParent.FindControl("html" + child.Name);
                        if (edit != null)
                        {
                            strInput = edit.Content;
                        }
                    }
                    else
                    {
                        TextBox txt = (TextBox)phParent.FindControl("text" + child.Name);
                        if (txt != null)
                        {
                            strInput = txt.Text;
                        }
                    }
                }
            }
            else if (child.InnerText == "sys_solution_popup" || child.InnerText == "sys_selfservice")
            {
               WebDropDown dd = (WebDropDown)phParent.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    strInput = dd.SelectedValue;
                }

            }
            else if (child.GetAttribute("htmleditor") == "true")
            {
                RadEditor edit = (RadEditor)phParent.FindControl("html" + child.Name);
                if (edit != null)
                {
                    strInput = edit.Content;
                }
            }
            else
            {
                TextBox txt = (TextBox)phParent.FindControl("text" + child.Name);
                if (txt != null)
                {
                    strInput = txt.Text;
                }
            }
        }

        return strInput;
    }

    /// <summary>
    /// Loads the solution table's column types and sizes, then checks each field element in form
    /// order, stopping at the first failure with a message. It also sets strNewPK from the
    /// sys_solution_id input, which SaveData relies on.
    /// </summary>
    private bool CheckInput()
    {
		string strKey = "solution";
        DataSet dsTblCol = DataDesignDA.GetTblCol(strKey);

        if (dsTblCol == null || dsTblCol.Tables.Count <= 0)
        {
            ShowMsg("Cannot load '" + strKey + "' table");
            return false;
        }

        htCols = new Hashtable();
        htColSize = new Hashtable();
        foreach (DataRow dr in dsTblCol.Tables[0].Rows)
        {
            htCols.Add(dr["ColName"].ToString(), dr["ColType"].ToString());
            htColSize.Add(dr["ColName"].ToString(), dr["ColSize"].ToString());
        }

        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            string strInput = GetUserInput(node);
            string strFldCaption = node.GetAttribute("caption");

            if (strFldCaption == "")
            {
                strFldCaption = node.InnerText;
            }

            if (node.InnerText == "sys_solution_id")
            {
                strNewPK = strInput;
            }

            // Only elements named sys_field… or field… are checked, with a case-sensitive prefix
            // test, unlike the case-insensitive tests in LoadCtrl.
            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field")
                || (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                if (htCols[node.InnerText] != null)
                {
                    string strColType = htCols[node.InnerText].ToString();
                    if (strColType == "Integer")
                    {
                        if (strInput != "")
                        {
                            if (!LayUtil.IsNumeric(strInput))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strFldCaption + "\" field.");
                                return false;
                            }

                            int nTxtVal;
                            // Integer columns accept -32768 to 32767. For example, "40000" fails
                            // here even though it passes the numeric check above.
                            if (!int.TryParse(strInput, out nTxtVal) || nTxtVal > 32767 || nTxtVal < -32768)
                            {
                                ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \"" + strFldCaption + "\" field.");
                                return false;
                            }
                        }
                    }
                    else if (strColType == "Decimal")
                    {
                        if (strInput != "")
                        {
                            if (!LayUtil.IsNumeric(strInput))
                            {
                                ShowMsg("You must enter a numeric value in the \"" + strFldCaption + "\" field.");
                                return false;
                            }
                        }
                    }
                    else if (strColType == "DateTime")
                    {
                    }
                    else if (strColType == "Text")
                    {
                        string strColSize = "";
                        if (htColSize[node.InnerText] != null)
                        {
                            strColSize = htColSize[node.InnerText].ToString();
                        }

                        // Text length is checked only when the column size is numeric. For
                        // example, size 50 with 51 characters fails.
                        if (LayUtil.IsNumeric(strColSize))
                        {
                            if (strInput.Length > int.Parse(strColSize))
                            {
                                ShowMsg("You can only enter a maximum of " + strColSize + " characters in the \"" + strFldCaption + "\" field.");
                                return false;
                            }
                        }
                    }

                    // The required check runs after the type checks, so an empty required field is
                    // reported only when its column is in the table list.
                    if (node.GetAttribute("userreq") == "true" && strInput == "")
                    {
                        ShowMsg("You must enter a value in the \"" + strFldCaption + "\" field.");
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Get SqlCommand from form, for insert
    /// </summary>
    private SqlCommand GetInsCmd()
    {
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "";

        cmd.CommandType = CommandType.Text; 

        SqlParameter p;

        string strSql;
        string strInput;

        bool bFirst = true;

		strSql = "INSERT INTO [solution] (";
        string strValPart = " VALUES(";

        
        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            strInput = GetUserInput(node);

            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field")
                || (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                // field name
                if (!bFirst)
                {
                    strSql += ",";
                    strValPart += ",";
                }
                bFirst = false;
                strSql += "[" + node.InnerText + "]";

                if (strInput == "")
                {
                    strValPart += "NULL";
                }
                else
                {
                    strValPart += "@" + node.Name;

                    p = new SqlParameter();
                    p.ParameterName = "@" + node.Name;   // node.InnerText; the problem is the chinese char will be encrypted in the sql
                    p.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("solution", node.InnerText) == "DateTime")
                    {
                        // DateTime.Parse throws on text it cannot read. A result equal to
                        // DateTime.MinValue is stored as database null.
                        DateTime tmp = DateTime.Parse(strInput);
                        if (tmp > DateTime.MinValue)
                        {
                            p.Value = tmp;
                        }
                        else
                        {
                            p.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        p.Value = LayUtil.RplTm(Application, strInput);
                    }

                    cmd.Parameters.Add(p);
                }
            }
        }
        strSql += ")" + strValPart + ")";

        cmd.CommandText = strSql;

        return cmd;
    }

    /// <summary>
    /// for update
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "";

        cmd.CommandType = CommandType.Text; 
        
        SqlParameter p;

        string strSql;
        string strInput;

        bool bFirst = true;

		strSql = "UPDATE [solution] SET ";

        foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
        {
            strInput = GetUserInput(node);

            if ((node.Name.Length >= 9 && node.Name.Substring(0, 9) == "sys_field")
                || (node.Name.Length >= 5 && node.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSql += ",";
                }
                bFirst = false;
                if (strInput == "")
                {
                    strSql += "[" + node.InnerText + "]=NULL";
                }
                else
                {
                    strSql += "[" + node.InnerText + "]=@" + node.Name;

                    p = new SqlParameter();
                    p.ParameterName = "@" + node.Name;    // node.InnerText; the problem is the chinese char will be encrypted in the sql
                    p.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType("solution", node.InnerText) == "DateTime")
                    {
                        DateTime tmp = DateTime.Parse(strInput);
                        if (tmp > DateTime.MinValue)
                        {
                            p.Value = tmp;
                        }
                        else
                        {
                            p.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        p.Value = LayUtil.RplTm(Application, strInput);
                    }
                    
                    cmd.Parameters.Add(p);
                }
            }
        }

        strSql += " WHERE [sys_solution_id]=@strOldPK";

        p = new SqlParameter();
        p.ParameterName = "@strOldPK";
        p.Direction = ParameterDirection.Input;
        // The row is found by the id kept in view state, which SaveData uses only when that id
        // equals the new key.
        p.Value = ViewState["sys_solution_id"].ToString();
        cmd.Parameters.Add(p);

        cmd.CommandText = strSql;

        return cmd;
    }

    /// <summary>
    /// Save Form data
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cmd;
        string strOldPK = "";

        if (ViewState["sys_solution_id"] != null)
        {
            strOldPK = ViewState["sys_solution_id"].ToString();
        }

        if (strOldPK == "")    // new
        {
            // check unique
            if (SolutionDA.CheckExist( strNewPK))
            {
                ShowMsg("You already have this " + Application["appsolutionterm"] + " established.");
                return false;
            }
            
            cmd = GetInsCmd();
            if (LayUtilDA.RunSqlCmd(cmd))
            {
                // add node to tree
                Infragistics.Web.UI.NavigationControls.DataTreeNode sNode = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                sNode.Text = strNewPK;
                sNode.ImageUrl = "~/Application_Images/16x16/File.gif";
                sNode.Value = "Renralio_HB_Solution";
                Infragistics.Web.UI.NavigationControls.DataTreeNode parentNode = null;

                // The parent folder is chosen as follows: a blank type uses the folder of the
                // current selection (or the root); a type equal to that folder uses it; any other
                // type is searched for in the tree by its full path.
                string strReqClass = GetUserInputText("sys_requesttype_id");
                if (strReqClass == "")
                {
                    // blank
                    parentNode = GetSelReqTypeNode();
                }
                else
                {
                    // new or Edit
                    if (GetSelReqTypeStr() == strReqClass)
                    {
                        parentNode = GetSelReqTypeNode();
                    }
                    else
                    {
                        parentNode = GetNodeByReqType(tree.Nodes[0], strReqClass);
                    }
                }

                parentNode.Nodes.Add(sNode);
                parentNode.ExpandAnscestors();
                parentNode.ExpandChildren();
                foreach ( Infragistics.Web.UI.NavigationControls.DataTreeNode nd in parentNode.Nodes )
                {
                    nd.CollapseChildren();
                }
                if (tree.SelectedNodes.Count > 0)
                {
                    foreach ( Infragistics.Web.UI.NavigationControls.DataTreeNode nd in tree.SelectedNodes )
                    {
                        nd.Selected = false;
                    }
                }

                sNode.Selected = true;

                // Raises the counters of the new parent and all its ancestors, keeping the
                // bracketed numbers in step with the added solution.
                UpdNodeName( parentNode,true );

                // Storing the new key sends later saves in this session down the update path.
                ViewState["sys_solution_id"] = strNewPK;
                return true;
            }
            else
            {
                ShowMsg("Failed to update database.");
                return false;
            }
        }
        else
        {
            if (strOldPK != strNewPK)
            {
                if (SolutionDA.CheckExist(strNewPK))
                {
                    ShowMsg("You already have this " + Application["appsolutionterm"] + " established.");
                    return false;
                }

                cmd = GetInsCmd();
                if (LayUtilDA.RunSqlCmd(cmd))
                {

                    // update dependant requests
                    SolutionDA.UpdDependant(strOldPK, strNewPK);

                    // remember to update node text!!!!
                    tree.SelectedNodes[0].Text = strNewPK;
                    ViewState["sys_solution_id"] = strNewPK;
                }
                else
                {
                    ShowMsg("Failed to update database.");
                    return false;
                }
            }
            else
            {
                cmd = GetUpdCmd();
                if (!LayUtilDA.RunSqlCmd(cmd))
                {
                    ShowMsg("Failed to update database.");
                    return false;
                }

                // remember to update node text!!!!
                tree.SelectedNodes[0].Text = strNewPK;
                ViewState["sys_solution_id"] = strNewPK;
            }

            // if req class changed
            string strReqClass = GetUserInputText("sys_requesttype_id");
            string strSelReqTypeStr = GetSelReqTypeStr();
            if (strSelReqTypeStr != strReqClass)
            {
                // remove from tree
                Infragistics.Web.UI.NavigationControls.DataTreeNode node = tree.SelectedNodes[0];
                Infragistics.Web.UI.NavigationControls.DataTreeNode parentNode = node.ParentNode;
                parentNode.Nodes.Remove(node);

                // add to tree
                node = new Infragistics.Web.UI.NavigationControls.DataTreeNode();
                node.Text = strNewPK;
                node.ImageUrl = "~/Application_Images/16x16/File.gif";
                node.Value = "Renralio_HB_Solution";

                Infragistics.Web.UI.NavigationControls.DataTreeNode pNode = null;
                if (strReqClass == "")
                {
                    // blank
                    pNode = GetSelReqTypeNode();
                }
                else
                {
                    // new or Edit
                    if (GetSelReqTypeStr() == strReqClass)
                    {
                        pNode = GetSelReqTypeNode();
                    }
                    else
                    {
                        pNode = GetNodeByReqType(tree.Nodes[0], strReqClass);
                        string tmp = pNode.Value;
                    }
                }
                pNode.Nodes.Add(node);
                pNode.ExpandAnscestors();
                pNode.ExpandChildren();
                foreach( Infragistics.Web.UI.NavigationControls.DataTreeNode nd in pNode.Nodes )
                {
                    nd.CollapseChildren();
                }
                if (tree.SelectedNodes.Count > 0)
                {
                    foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode nd in tree.SelectedNodes)
                    {
                        nd.Selected = false;
                    }
                }

                node.Selected = true;
            }

            return true;

        }
    }

    /// <summary>
    /// Validation must come first, because CheckInput also sets strNewPK, which SaveData reads.
    /// </summary>
    private bool SaveSolData()
    {
        if (!CheckInput())
        {
            return false;
        }

        return SaveData();
    }

    protected void sys_button1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        if (SaveSolData())
        {
            // A page opened with new=true hands the new id back to SelReqTypeEffectSoluBack.aspx
            // along with the original reqclass and reqlinktype; otherwise a confirmation is shown.
            if (ViewState["new"].ToString() == "true")
            {
                // call back to reqrequest-reqtype selected earlier
                Response.Redirect("SelReqTypeEffectSoluBack.aspx?reqclass=" + ViewState["reqclass"] + "&reqlinktype=" + ViewState["reqlinktype"] + "&sys_solution_id=" + Server.UrlEncode(strNewPK));
            }
            else 
            { 
                ShowMsg("Saved successfully."); 
            }


        }
    }

    protected void sys_button2_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        
    }

    /// <summary>
    /// Refuses to delete a solution that any request or request template still refers to, and shows
    /// the count. On a successful delete it removes the tree node, lowers the counters above it and
    /// hides the detail.
    /// </summary>
    protected void imgDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strsys_solution_id = ViewState["sys_solution_id"].ToString();

        int nCount = SolutionDA.ChkDependantReq(strsys_solution_id);
        if (nCount > 0)
        {
            ShowMsg("This " + Application["appsolutionterm"] + " is against " + nCount.ToString() + " " + Application["apprequestterm"] + "s.");
            return;
        }

        nCount = SolutionDA.ChkDependantReqTemplate(strsys_solution_id);
        if (nCount > 0)
        {
            ShowMsg("This " + Application["appsolutionterm"] + " is against " + nCount.ToString() + " " + Application["apprequestterm"] + " Templates.");
            return;
        }


        dialogDelConfirm.WindowState = DialogWindowState.Hidden;

        if (SolutionDA.DelSolu(strsys_solution_id))
        {
            // remove node from tree
            Infragistics.Web.UI.NavigationControls.DataTreeNode node = tree.SelectedNodes[0];
            Infragistics.Web.UI.NavigationControls.DataTreeNode parentNode = node.ParentNode;
            parentNode.Nodes.Remove(node);
            // decrease all parents' counter
            UpdNodeName(parentNode, false);

            ViewState["ShowDetail"] = "false";
            ViewState["sys_solution_id"] = "";
        }
        else
        {
            ShowMsg("Failed to delete.");
        }
    }

    protected void sys_button4_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Set Dropdown Values, and set selected
    /// </summary>
    private void SetDropDown(WebDropDown dd, String strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);
        DropDownItem item = new DropDownItem("", "");

        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            // Get info
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new DropDownItem(dr["listitem"].ToString(), dr["listitem"].ToString());
                dd.Items.Add(item);

                if (ViewState["sys_solution_id"] == null || ViewState["sys_solution_id"].ToString() == "")
                {
                    if (dr["isdefault"].ToString() != "")
                    {
                        dd.SelectedValue = dr["listitem"].ToString();
                    }
                }
            }

            if (ViewState["sys_solution_id"] != null && ViewState["sys_solution_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    /// <summary>
    /// Returns the value of the request-type dropdown at the given depth, or "" when no such
    /// dropdown exists.
    /// </summary>
    private string GetReqTypeDD(int nDepth)
    {
        string strRT = "";
        System.Web.UI.Control phParent = phCtrls;

        WebDropDown dd = (WebDropDown)phParent.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (dd != null)
        {
            strRT = dd.SelectedValue;
        }
        else
        {
            strRT = "";
        }

        return strRT;
    }

    /// <summary>
    /// Joins the dropdown values for depths 1 to nDepth-1 with "/". For example, at depth 3 with
    /// "Hardware" and "Printer" chosen, the result is "Hardware/Printer"; at depth 1 it is "".
    /// </summary>
    private string GetParentReqType(int nDepth)
    {
        string strRT = "";

        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1)
            {
                strRT += "/";
            }

            strRT += GetReqTypeDD(i);

        }
        return strRT;
    }

    /// <summary>
    /// Reads the changed dropdown's depth from its Index attribute and empties every deeper
    /// dropdown up to the count from LoadCtrlInfo. It then builds the full path, stores it in the
    /// hidden request-type box, and fills the next level with the types that are not denied.
    /// </summary>
    protected void ReqTypeSel_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        System.Web.UI.Control phParent = phCtrls;

        WebDropDown chgdd = (WebDropDown)sender;

        // get the dd depth
        String strDepth = chgdd.Attributes["Index"].ToString();
        if (!LayUtil.IsNumeric(strDepth))
        {
            return;
        }

        int nDepth = int.Parse(strDepth);

        // clear below dds
        for (int i = nDepth + 1; i <= nReqTypeCtrlCnt; i++)
        {
            WebDropDown dd = (WebDropDown)phParent.FindControl("ddsys_requesttype_id" + i.ToString());
            if (dd != null)
            {
                dd.Items.Clear();
                dd.CurrentValue = "";
            }
        }

        // get parent rt
        string strParentRt = GetParentReqType(nDepth);

        if (e.NewValue.ToString() != "")
        {
            // add chg
            if (strParentRt != "")
            {
                strParentRt += "/";
            }
            // The new value arrives URL-encoded and is decoded before being appended. For example,
            // "Printer" after "Hardware" stores "Hardware/Printer".
            strParentRt += HttpUtility.UrlDecode(e.NewValue.ToString());
        }

        sys_requesttype_idH.Text = strParentRt;

        if (strParentRt == "")
        {
            return;
        }

        // get next dd
        WebDropDown ndd = (WebDropDown)phParent.FindControl("ddsys_requesttype_id" + (nDepth + 1).ToString());
        if (ndd != null)
        {
            // Get info
            DataSet ds = RequestDA.GetReqTypeByClassParent( strReqClass, strParentRt);
            if (ds != null && ds.Tables.Count > 0)
            {
                // The first item has empty text and the parent's id as its value, so leaving the
                // next level blank still yields the parent path.
                if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["denycount"].ToString() == "0")
                {
                    // set real val for parent
                    DropDownItem item = new DropDownItem("", ds.Tables[0].Rows[0]["sys_requesttypeparent_id"].ToString());
                    ndd.Items.Add(item);
                }

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["denycount"].ToString() == "0")
                    {
                        string strFull = dr["sys_requesttype_id"].ToString();
                        string strParent = dr["sys_requesttypeparent_id"].ToString();

                        string strSub = strFull;
                        if (strParent != "")
                        {
                            // Items show only the part after the parent and its separator; for
                            // example, "Hardware/Printer/Laser" under "Hardware/Printer" shows
                            // "Laser".
                            strSub = strFull.Substring(strParent.Length + 1);
                        }

                        DropDownItem item = new DropDownItem(strSub, strSub);
                        ndd.Items.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A priority access value of "0" lists every priority; any other value lists only the
    /// priorities of the user's sites. "(None)" with an empty value always comes first.
    /// </summary>
    private void SetDDPriority(WebDropDown dd, String strVal)
    {
        // get priority for site
        string strAcc = GetUserVal("sys_priorityaccesssite");

        DataSet ds;
        if (strAcc == "0")
        {
            ds = LibPriorityDA.GetPriorityInfo("");
        }
        else
        {
            ds = LibPriorityDA.GetUserSitePri(Session["User"].ToString());
        }

        DropDownItem item = new DropDownItem("(None)", "");
        dd.Items.Add(item);

        if (ds != null && ds.Tables.Count > 0)
        {
            // Get info
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                item = new DropDownItem(dr["sys_priority_id"].ToString(), dr["sys_priority_id"].ToString());
                dd.Items.Add(item);
            }
        }
    }

    /// <summary>
    /// Returns "" when no user data is loaded or when the column is missing, because the exception
    /// is caught.
    /// </summary>
    public String GetUserVal(string strField)
    {
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            return "";
        }

        try
        {
            return dsUser.Tables[0].Rows[0][strField].ToString();
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// A depth-first search that returns the first node, the start node included, whose Value
    /// equals the full request-type path, or null if none matches.
    /// </summary>
    private Infragistics.Web.UI.NavigationControls.DataTreeNode GetNodeByReqType(Infragistics.Web.UI.NavigationControls.DataTreeNode node, string strReqType)
    {
        if (node.Value == strReqType)
        {
            return node;
        }

        foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode nd in node.Nodes)
        {
            Infragistics.Web.UI.NavigationControls.DataTreeNode rnode = GetNodeByReqType(nd, strReqType);
            if (rnode != null)
            {
                return rnode;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Climbs from the selected node past solution nodes to the nearest folder and returns its
    /// path. For example, a solution under "Hardware/Printer" gives "Hardware/Printer". The root,
    /// or no selection, gives "".
    /// </summary>
    private string GetSelReqTypeStr()
    {
        if (tree.SelectedNodes.Count <= 0 )
        {
            return "";
        }
        Infragistics.Web.UI.NavigationControls.DataTreeNode nd = tree.SelectedNodes[0];
        for (; nd != null && nd.Value == "Renralio_HB_Solution"; nd = nd.ParentNode) ;

        if (nd != null)
        {
            return nd.Value;
        }
        return "";
    }
    /// <summary>
    /// return the closes rt node selected in tree, if not return root
    /// </summary>
    private Infragistics.Web.UI.NavigationControls.DataTreeNode GetSelReqTypeNode()
    {
        if (tree.SelectedNodes.Count <= 0 )
        {
            return tree.Nodes[0];
        }
        Infragistics.Web.UI.NavigationControls.DataTreeNode nd = tree.SelectedNodes[0];
        // Solutions are always leaves directly under a folder, so one step up reaches the folder.
        if (nd.Value == "Renralio_HB_Solution")
        {
            return nd.ParentNode;
        }
        else
        {
            return nd;
        }
    }

    /// <summary>
    /// For a loaded row, returns the column's text, or "" when the column is missing. With no row,
    /// returns new-record defaults: "(New …)" for the id, the selected folder's path for the
    /// request type, and "" otherwise.
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            string strRtn = "";
            switch (strField)
            {
                case "sys_solution_id":
                    {
                        strRtn = "(New " + Application["appsolutionterm"] + ")";
                        break;
                    }
                case "sys_requesttype_id":
                    {
                        strRtn = GetSelReqTypeStr();
                        break;
                    }
                case "sys_selfservice":
                    {
                        try
                        {
                            // With no row the indexing throws, so these two cases also end in ""
                            // through the catch.
                            DataRow dr = dsOldValue.Tables[0].Rows[0];
                            string str = dr[strField].ToString();
                            strRtn = str;
                        }
                        catch
                        {
                            strRtn = "";
                        }
                        break;
                    }
                case "sys_solution_popup":
                    {
                        try
                        {
                            DataRow dr = dsOldValue.Tables[0].Rows[0];
                            string str = dr[strField].ToString();
                            strRtn = str;
                        }
                        catch
                        {
                            strRtn = "";
                        }
                        break;
                    }
                default:
                    {
                        strRtn = "";
                        break;
                    }
            }

            return strRtn;
        }
        else
        {
            try
            {
                DataRow dr = dsOldValue.Tables[0].Rows[0];
                return dr[strField].ToString();
            }
            catch
            {
                return "";
            }
        }
    }
    
    /// <summary>
    /// search
    /// </summary>
    protected void imgSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // An empty keyword leaves the tree unchanged; a non-empty one rebuilds it with only the
        // matching solutions and their folders opened.
        if (textKeyWord.Text != "")
        {
            LoadTree();
        }
    }

    /// <summary>
    /// add
    /// </summary>
    protected void imgAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // An empty id makes LoadVal return no row, so the form shows new-record defaults. LoadSol
        // makes the request-type box take the selected folder's path.
        ViewState["sys_solution_id"] = "";
        ViewState["ShowDetail"] = "true";
        LoadVal();
        ViewState["LoadSol"] = "true";

        LoadCtrlInfo();
        LoadCtrl();
    }

    public String strTabHeight;

    public RadEditor edtProblem;
    public RadEditor edtSolution;

    /// <summary>
    /// Filled by LoadCtrlInfo; LoadCtrl replaces it with an empty table at the start of each build.
    /// </summary>
    public Hashtable htChildName;              // contain Field1, Label2, etc
    
    public String strClientIDs;
    
    /// <summary>
    /// Page-script text that declares and fills the control arrays. It is started in LoadCtrlInfo,
    /// extended by LoadCtrl and AddTabs, and written to txtArray.
    /// </summary>
    public StringBuilder sbTxt;
    public int nLen;
    public int nReqTypeCtrlCnt = 0;

    /// <summary>
    /// Maps tab order text ("0", "1", …) to the form element placed at that order on the tab strip.
    /// </summary>
    public Hashtable htTabNode;
    public Hashtable htTabOrders;
    public Hashtable htTabNodeWithInvIndex;
    public Hashtable htTabs;
    public Hashtable htTabText;
    public Hashtable htTabName;

    public String[] strReqTypeArray;
    
    public bool bShowTab = false;
    /// <summary>
    /// create tab if contain Summary and description
    /// </summary>
    private void AddTabs(Infragistics.Web.UI.LayoutControls.WebTab tab)
    {
        int nTabCnt = 0;
        byte byBase = 0;

        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();

        while (nTabCnt < htTabNode.Count && byBase < 255)
        {
            if (htTabNode[byBase.ToString()] == null)
            {
                byBase++;
                continue;
            }
            XmlNode node = (XmlNode)htTabNode[byBase.ToString()];

            if (node.InnerText != "sys_problemdesc" && node.InnerText != "sys_solutiondesc")
            {
                byBase++;
                nTabCnt++;
                continue;
            }
            
            // Records which form order each tab position came from.
            htTabOrders[tab.Tabs.Count.ToString()] = byBase.ToString();

            ContentTabItem pane = new ContentTabItem();
            tab.Tabs.Add(pane);
            pane.ScrollBars = Infragistics.Web.UI.ContentOverflow.Scroll;
            pane.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
            pane.Text = LayUtil.GetAttribute(node, "caption");

            string strVal = GetValue(node.InnerText);

            if (node.InnerText == "sys_problemdesc" && LayUtil.GetQueryString(Request, "frmsel") == "true")
            {
                strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "problemdesc"));
            }

            if (node.InnerText == "sys_solutiondesc" && LayUtil.GetQueryString(Request, "frmsel") == "true")
            {
                strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "soludesc"));
            }

            if (LayUtil.GetAttribute(node, "htmleditor") == "true")
            {
                HtmlTable htmTab = new HtmlTable();
                HtmlTableRow htmRow = new HtmlTableRow();
                HtmlTableCell htmCell = new HtmlTableCell();

                htmTab.Width = "100%";
                htmRow.Cells.Add(htmCell);
                HyperLink fl = new HyperLink();
                fl.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                fl.ToolTip = "Show/Hide Tools";
                fl.ID = "hl" + node.Name;
                htmCell.Align = "right";
                htmCell.Height = "16px";
                htmCell.Controls.Add(fl);
                htmTab.Controls.Add(htmRow);

                htmRow = new HtmlTableRow();
                htmCell = new HtmlTableCell();
                htmCell.Width = "100%";
                htmRow.Cells.Add(htmCell);
                // Inside a tab the editor fills the pane under a row holding the show/hide-tools
                // link, and resizing is turned off because the tab strip itself can be resized.
                RadEditor edit = LayUtil.CreateHTMLEditorInTab(this.Page, node);
                edit.Content = strVal;
                edit.EnableResize = false;
                htmCell.VAlign = "top";
                htmCell.Controls.Add(edit);
                htmTab.Controls.Add(htmRow);

                pane.Controls.Add(htmTab);

                if (node.InnerText == "sys_problemdesc")
                {
                    edtProblem = edit;
                }
                else if (node.InnerText == "sys_solutiondesc")
                {
                    edtSolution = edit;

                }

                // show html tools
                fl.NavigateUrl = "javascript:Show_HTMLTools(this, '" + edit.ClientID + "')";

                sbTxt.Append("arrCtrlID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(node.InnerText);
                sbTxt.Append("';");
                sbTxt.Append("arrClientID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(edit.ClientID);
                sbTxt.Append("';");
                sbTxt.Append("arrCtrlType[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append("HTML");
                sbTxt.Append("';");
                nLen++;
            }
            else
            {
                // Without an HTML editor, the description is a multi-line text box sized to fill
                // the pane.
                TextBox txt = new TextBox();
                txt.ID = "text" + node.Name;
                txt.Font.Name = LayUtil.GetAttribute(node, "font-family");
                txt.Font.Size = new FontUnit(LayUtil.GetAttribute(node, "font-size") + "px");
                txt.ForeColor = LayUtil.GetColorFrmStr( LayUtil.GetAttribute(node, "color"));
                txt.Width = new Unit("100%");
                txt.TextMode = TextBoxMode.MultiLine;
                txt.Height = new Unit("100%");

                txt.Style["overflow"] = "auto";
                txt.Style["height"] = "100%";
                txt.Style["width"] = "100%";
                txt.Style["position"] = "relative";

				txt.Text = LayUtil.RplTm(Application, strVal);

                pane.Controls.Add(txt);

                sbTxt.Append("arrCtrlID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(node.InnerText);
                sbTxt.Append("';");
                sbTxt.Append("arrClientID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(txt.ClientID);
                sbTxt.Append("';");
                sbTxt.Append("arrCtrlType[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append("TEXTBOX");
                sbTxt.Append("';");
                nLen++;
            }

            pane.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());

            // The element name kept here is what GetUserInput matches to find this pane's control.
            pane.ImageAltText = node.Name;

            // Opens the tab whose element name equals the field query value.
            if (ViewState["field"].ToString() == node.Name)
            {
                tab.SelectedIndex = pane.Index;
            }

            tab.ClientEvents.SelectedIndexChanged = "";

            byBase++;
            nTabCnt++;
        }//while
    }
     
     /// <summary>
     /// Applies a size reported from the client as "width,height" (for example "640,300") to every
     /// tab element, clears the box, and saves the form as the user's own. A non-empty value
     /// without a comma makes Substring throw.
     /// </summary>
     private void CheckTabSize()
     {
        // if tab size changed by user
         if (ele_tabsize.Text != "")
         {
             string strSize = ele_tabsize.Text;
             foreach (XmlElement node in xmlForm.DocumentElement.ChildNodes)
             {
                 if (node.Name == "tab")
                 {
                     if (strSize != "")
                     {

                         string strTabWidth = strSize.Substring(0, strSize.IndexOf(","));
                         string strTabHeight = strSize.Substring(strSize.IndexOf(",") + 1);
                         node.SetAttribute("width", strTabWidth);
                         node.SetAttribute("height", strTabHeight);
                     }

                 }
             }

             ele_tabsize.Text = "";
             SaveXML();
         }

     }

     /// <summary>
     /// Stores the whole form XML as the user's own form, which MyInit then loads in place of the
     /// default form.
     /// </summary>
     public bool SaveXML()
     {
         return FormDesignerBR.SaveUserSolutionForm(Session["User"].ToString(), xmlForm.InnerXml);
     }

     /// <summary>
     /// Clears the keyword box, opens the root and collapses everything below its children, and
     /// selects the root when nothing is selected; the nodes themselves are not reloaded here.
     /// </summary>
     protected void imgRestore_Click(object sender, System.Web.UI.ImageClickEventArgs e)
     {
         // clear keyword
         textKeyWord.Text = "";
         
         // clear expansion
         Infragistics.Web.UI.NavigationControls.DataTreeNode head = tree.Nodes[0];
         head.Expanded = true;
         foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode nd in head.Nodes)
         {
             nd.CollapseChildren();
         }

         if (tree.SelectedNodes == null || tree.SelectedNodes.Count == 0)
         {
             head.Selected = true;
         }

         LayUtil.SetFont(tree, Application); 
     }
}
