/*
 * Builds an editor page for solution records: a tree of request types with their solutions on the
 * left, and a form on the right whose layout comes from a per-user or default form XML. Page_Load
 * always runs MyInit to load that XML. On first load it also builds the tree; whenever a record is
 * shown it runs LoadCtrlInfo and then LoadCtrl, which rebuild every form control so that posted
 * values and click events survive. Values come from dsOldValue through GetValue. They are read
 * back from the controls by GetUserInput, checked by CheckInput and saved by SaveData. ViewState
 * keys such as "ShowDetail", "sys_solution_id" and "LoadSol" carry the page state between
 * requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq; 
using System.Xml;
using System.Data.SqlClient;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.LayoutControls;
using Telerik.Web.UI;
using Infragistics.Web.UI.NavigationControls;

public partial class UserSolu : System.Web.UI.Page
{
    public string BreakStr = string.Empty;
    public string strBackImg = "";
    /// <summary>
    /// Primary key typed into the form. CheckInput sets it from the sys_solution_id element, and
    /// SaveData reads it, so CheckInput must run before SaveData.
    /// </summary>
    public string strNewPK = "";
    /// <summary>
    /// When false, the sys_button2 image runs the client CheckAllowed script instead of posting
    /// back to sys_button2_Click.
    /// </summary>
    public bool bAllowChange = true;
    /// <summary>
    /// Request class passed to RequestDA.GetReqTypeByClassParent when the next request-type
    /// dropdown level is filled.
    /// </summary>
    public string strReqClass = "(Defalut)";
    public string strReqLinkType = "";
    private List<SusPeriod> listSus = null;
    private XmlDocument xmlHours = null;
    private Hashtable htOpenHr = null; 
    private Hashtable htCloseHr = null;
    /// <summary>
    /// Layout document. Each child element of its root describes one control, and the element name
    /// picks the control kind: tree, tab, label*, readonlyfield*, hyperlink*, field*, image*,
    /// sys_b* or other sys_* names.
    /// </summary>
    public XmlDocument xmlForm = null;
    /// <summary>
    /// Row of the record being edited, loaded by LoadVal. GetValue reads it, or falls back to
    /// defaults when it holds no row.
    /// </summary>
    public DataSet dsOldValue = null;
    public DataSet dsTemplateValue = null;
    /// <summary>
    /// JavaScript that declares and fills arrCtrlID, arrClientID and arrCtrlType. LoadCtrlInfo
    /// resets it, LoadCtrl and AddTabs append to it, and LoadCtrl finally writes it into txtArray.
    /// </summary>
    public StringBuilder sbTxt = null;
    /// <summary>
    /// Next free index in the JavaScript arrays built in sbTxt. It is emitted as ctrlno, so it
    /// equals the number of entries.
    /// </summary>
    public int nLen = 0;
    /// <summary>
    /// Number of form elements bound to sys_requesttype_id. ReqTypeSel_ValueChanged uses it as the
    /// highest dropdown level to clear.
    /// </summary>
    public int nReqTypeCtrlCnt = 0;
    /// <summary>
    /// Column name to column type for the solution table, filled by CheckInput from
    /// DataDesignDA.GetTblCol.
    /// </summary>
    public Hashtable htCols = null;
    /// <summary>
    /// Column name to column size, used by CheckInput for the length check on Text columns.
    /// </summary>
    public Hashtable htColSize = null;
    public string[] strReqTypeArray = null;
    public string strTreeTop = "";
    public string strTreeLeft = "";
    public bool bShowTab = false;
    /// <summary>
    /// Tab-order key (a numeric string) to the form element placed on a tab. LoadCtrlInfo builds it
    /// and AddTabs walks it in key order.
    /// </summary>
    public Hashtable htTabNode = null;
    public Hashtable htTabOrders = null;
    /// <summary>
    /// Elements whose ontaborder was already taken, keyed "1", "2", and so on, until LoadCtrlInfo
    /// moves them into free numeric slots of htTabNode.
    /// </summary>
    public Hashtable htTabNodeWithInvIndex = null;
    public Hashtable htTabs = null;
    public Hashtable htTabText = null;
    public Hashtable htTabName = null;
    public Hashtable htStatus = null;
    public DataSet dsUser = null;
    /// <summary>
    /// Editor built for sys_problemdesc when that field is shown inside a tab as an HTML editor.
    /// </summary>
    public RadEditor edtProblem = null;
    public RadEditor edtSolution = null;
    public string strClientIDs = null;
    /// <summary>
    /// Field (column) name to form element name. GetUserInputText and GetUserInputDD use it to turn
    /// a column into a control ID.
    /// </summary>
    public Hashtable htChildName = null;
    /// <summary>
    /// Tab height as a string. Page_Load sets it from the last "tab" element's height (default
    /// "200"), and LoadCtrl later replaces it with the height of the tab it builds (default 100).
    /// </summary>
    public string strTabHeight = null;

    private void Page_Init()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Must be the first step, before any form or session data is read.
        LayUtil.CheckLoginUser(Session, Response);  /* must call this check on first page.*/
         
        // Runs on every request, postbacks included, because everything after it reads xmlForm and
        // it also applies any tab resize posted in ele_tabsize.
        MyInit(); 

        if (!IsPostBack)
        {
            // Tells LoadCtrl to copy the stored request type into the sys_requesttype_idH hidden
            // field once. After that copy, the hidden field keeps what the user chose on later
            // postbacks.
            this.ViewState["LoadSol"] = "true";

            dialogMsg.WindowState = DialogWindowState.Hidden;
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;   
            // Query values are kept in ViewState because later postbacks still need them, for
            // example "new" in sys_button1_Click and "reqtype" in LoadSubTree.
            this.ViewState["reqtype"] = LayUtil.GetQueryString(Request, "reqtype");  
            this.ViewState["new"] = LayUtil.GetQueryString(Request, "new");  
            this.ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
            this.ViewState["reqlinktype"] = LayUtil.GetQueryString(Request, "reqlinktype");
            lbDelMsg.Text = "Do you wish to delete this " + Application["appsolutionterm"] + "?";  

            // The tree is built only on the first load and relies on the control's own state
            // across postbacks. Search and save change it later in place.
            LoadTree();

            this.ViewState["ShowDetail"] = "false";
             
            LayUtil.SetFont(dialogMsg, Application);
            LayUtil.SetFont(dialogDelConfirm, Application);
            LayUtil.SetFont(form1, Application);

            string strXMLHeight;
            // When several "tab" elements exist, the last one decides strTabHeight. A value that
            // is not numeric falls back to "200".
            foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
            {
                if (child.Name == "tab")
                {
                    strXMLHeight = child.GetAttribute("height");
                    if (LayUtil.IsNumeric(strXMLHeight))
                    {
                        strTabHeight = strXMLHeight; 
                    }
                    else
                    {
                        strTabHeight = "200";
                    }
                }
            }

            // With new=true the page opens straight into an empty form for a new solution. The
            // empty key makes GetValue return the defaults for a new record.
            if (this.ViewState["new"].ToString() == "true")
            {
                this.ViewState["ShowDetail"] = "true";
                this.ViewState["sys_solution_id"] = "";
                this.ViewState["LoadSol"] = "true";
            }
        } 
        // Dynamic controls are rebuilt on every request while a record is shown. ASP.NET restores
        // posted values and raises click events such as sys_button1_Click only for controls that
        // exist again during the postback.
        if (this.ViewState["ShowDetail"].ToString() == "true")
        {
            
            LoadCtrlInfo();
            LoadCtrl();
        } 
    }

    private void MyInit()
    {
        // The "field" query value names a form element. AddTabs selects the tab whose element has
        // that name.
        this.ViewState["field"] = LayUtil.GetQueryString(Request, "field"); 

        string strXML = "";
        // A form saved for this user replaces the default "solution" form. An empty stored formxml
        // leaves the document without a root element.
        if (FormDesignerDA.ExistUserSolutionForm(Session["User"].ToString()))
        {
            DataSet ds = FormDesignerDA.GetUserSolutionForm(Session["User"].ToString());
            strXML = ds.Tables[0].Rows[0]["formxml"].ToString(); 
            xmlForm = new XmlDocument();
            if (strXML != "") 
                xmlForm.LoadXml(strXML);
        }
        else
        { 
            xmlForm = FormXMLUtil.LoadFormXML("solution");
        }

        // Runs before any control is built, so a resize posted in ele_tabsize applies in this same
        // request as well as being saved.
        CheckTabSize();

        LoadTreePos();
    }

    /// <summary>
    /// Reads the tree position on every request, because LoadTree, which also sets it, runs only on
    /// the first load. The form XML must contain a "tree" element, otherwise childTree stays null
    /// here.
    /// </summary>
    private void LoadTreePos()
    {
        XmlElement childTree = null;
        // If more than one "tree" element exists, the last one wins.
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.Name == "tree")
            {
                childTree = child;
            }
        }

        strTreeTop = childTree.GetAttribute("top") + "px";
        strTreeLeft = childTree.GetAttribute("left") + "px";
    }
     
    /// <summary>
    /// Builds the whole navigation tree. The root shows the solution term plus "s", and below it
    /// come request types as folders and solutions as file nodes. Each node's ImageToolTip holds
    /// the number of solutions under it, and SetNodeName and UpdNodeName show that number in the
    /// node text.
    /// </summary>
    private void LoadTree()
    {
        XmlElement childTree = null;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.Name == "tree")
            {
                childTree = child;
            }
        }  

        tree.Nodes.Clear();
        
        string strWidth = LayUtil.GetAttribute(childTree, "width");
        // Width and height fall back to 200px and 100px when the attribute is missing or not
        // numeric.
        if (LayUtil.IsNumeric(strWidth))
        {
            tree.Width = new Unit(strWidth + "px");
        }
        else
        {
            tree.Width = new Unit("200px");
        }

        string strHeight = LayUtil.GetAttribute(childTree, "height");
        if (LayUtil.IsNumeric(strHeight))
        {
            tree.Height = new Unit(strHeight + "px");
        }
        else
        {
            tree.Height = new Unit("100px");
        }

        tree.ToolTip = LayUtil.GetAttribute(childTree, "caption");
        tree.Font.Name = childTree.GetAttribute("font-family");
        tree.Font.Size = new FontUnit(childTree.GetAttribute("font-size") + "px");

        strTreeTop = childTree.GetAttribute("top") + "px";
        strTreeLeft = childTree.GetAttribute("left") + "px";

        if (childTree.GetAttribute("tabindex") == "1")
        {
            tree.Focus();
        }

        tree.EnableConnectorLines = true;
        tree.EnableExpandImages = true;

        tree.SelectionType = NodeSelectionTypes.Single;
        // Node clicks post back and reach tree_NodeClick, which decides between showing a solution
        // and hiding the form.
        tree.AutoPostBackFlags.NodeClick = Infragistics.Web.UI.AutoPostBackFlag.On;

        tree.NodeClick += new DataTreeNodeClickEventHandler(tree_NodeClick); 

        DataTreeNode nodeRoot = new DataTreeNode();
        nodeRoot.Text = Application["appsolutionterm"] + "s";
        nodeRoot.ImageUrl = "~/Application_Images/16x16/Help.gif";
        // The root has an empty value. GetSelReqTypeStr therefore yields "" for it, and
        // GetNodeByReqType(…, "") returns the root.
        nodeRoot.Value = "";
        // Counter start. LoadSubTree adds one to this node and every ancestor for each solution
        // found.
        nodeRoot.ImageToolTip = "0";

        tree.Nodes.Add(nodeRoot);

        string strKeyWord = "";
        if (this.ViewState["KeyWord"] != null) 
            strKeyWord = this.ViewState["KeyWord"].ToString();
         
        // The keyword comes from the search box. When it is not empty, matching solutions expand
        // their ancestors and the reqtype auto-selection in LoadSubTree is skipped.
        LoadSubTree("", nodeRoot, textKeyWord.Text);

        // Counts are appended only after the whole tree is built, so each node's text shows its
        // final total.
        SetNodeName(tree.Nodes[0]);

        if (tree.SelectedNodes == null || tree.SelectedNodes.Count == 0)
        {
            nodeRoot.Selected = true;
        }


        LayUtil.SetFont(tree, Application);
    }

    /// <summary>
    /// Appends the solution count to every node that is not a solution leaf, recursing through all
    /// children. For example, a root with ImageToolTip "12" gets the text "… (12)".
    /// </summary>
    private void SetNodeName(DataTreeNode node)
    {
        if (node.Value != "Renralio_HB_Solution" && node.ImageToolTip != "")
        {
            node.Text += " (" + node.ImageToolTip + ")";
        }

        foreach (DataTreeNode n in node.Nodes)
        {
            SetNodeName(n);
        }
    }

    /// <summary>
    /// Adds or subtracts one solution from the count of this node and every ancestor up to the
    /// root, and updates the "(n)" in each text. For example, "Printers (3)" becomes "Printers (4)"
    /// when bAdd is true. The text must already contain the old "(n)", which SetNodeName adds.
    /// </summary>
    private void UpdNodeName(DataTreeNode node, bool bAdd)
    {
        DataTreeNode n = node; 
        while (n != null)
        {
            string strOld = "(" + n.ImageToolTip + ")";
            if (bAdd)
            {
                // ImageToolTip must hold an integer string here, as LoadTree and LoadSubTree set
                // it. Other text would make int.Parse throw.
                n.ImageToolTip = (int.Parse(n.ImageToolTip) + 1).ToString();
            }
            else
            {
                n.ImageToolTip = (int.Parse(n.ImageToolTip) - 1).ToString();
            }
            string strNew = "(" + n.ImageToolTip + ")";
            n.Text = n.Text.Replace(strOld, strNew);
            n = n.ParentNode;
        }
    }

    /// <summary>
    /// A solution leaf (marker value "Renralio_HB_Solution") shows that record, and its text is the
    /// key. Any other node hides the form. In both cases the dynamic controls are rebuilt, so they
    /// show the new state in this response.
    /// </summary>
    public void tree_NodeClick(Object sender, DataTreeNodeClickEventArgs e)
    {
        DataTreeNode node = e.Node; 
        if (node.Value == "Renralio_HB_Solution")
        {
            this.ViewState["ShowDetail"] = "true";
            this.ViewState["sys_solution_id"] = node.Text;
            LoadVal();
            this.ViewState["LoadSol"] = "true";
        }
        else
        {
            this.ViewState["ShowDetail"] = "false";
        }
         
        LoadCtrlInfo();
        LoadCtrl();
    }

    /// <summary>
    /// Recursively adds the child request types of strParent and then the solutions filed directly
    /// under strParent. An empty parent means the top level.
    /// </summary>
    private void LoadSubTree(string strParent, DataTreeNode pNode, string strKeyWord)
    {
        DataSet ds = LibReqClassBR.GetRequestTypeNodes(strParent);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                DataTreeNode node = new DataTreeNode();
                string strReqType = row[0].ToString();
                node.Value = strReqType;
                if (strParent != "")
                {
                    // Child request types carry their full path. The parent prefix and one
                    // separator character are removed for display, so a parent "Hardware" with a
                    // child "Hardware/Printer" shows "Printer".
                    node.Text = strReqType.Substring(strParent.Length + 1);
                }
                else
                {
                    node.Text = strReqType;
                }
                node.ImageUrl = "~/Application_Images/16x16/Folder.gif";
                // Starts at zero. The recursive call below and the solution loop raise it.
                node.ImageToolTip = "0"; 

                pNode.Nodes.Add(node);

                LoadSubTree(strReqType, node, strKeyWord);
            }
        }

        DataSet ds1 = SolutionDA.GetSoluByReqType(strParent, strKeyWord);
        if (ds1 != null && ds1.Tables.Count > 0)
        {
            foreach (DataRow row in ds1.Tables[0].Rows)
            {
                DataTreeNode node = new DataTreeNode();
                node.Text = row["sys_solution_id"].ToString();
                node.ImageUrl = "~/Application_Images/16x16/File.gif";
                // Every solution leaf carries this same marker value. The code uses it to tell
                // leaves from request-type folders, and the solution key sits in the node text
                // instead.
                node.Value = "Renralio_HB_Solution"; 
                pNode.Nodes.Add(node);

                // The new solution counts toward its folder and every ancestor up to the root, so
                // the root ends with the total number of solutions.
                DataTreeNode n = pNode; 
                while (n != null)
                {
                    n.ImageToolTip = (int.Parse(n.ImageToolTip) + 1).ToString();
                    n = n.ParentNode;
                }

                if (strKeyWord != "")
                {
                    node.ExpandAnscestors();
                }
            }
        }

        // Without a search, the folder matching the "reqtype" query value is preselected and
        // expanded. This also puts a new solution under that type by default through
        // GetSelReqTypeNode.
        if (strKeyWord == "")
        {
            if (pNode.Value == this.ViewState["reqtype"].ToString())
            {
                pNode.Selected = true;
                pNode.ExpandAnscestors();
                pNode.Expanded = true;
            }
        }
    }

    /// <summary>
    /// Builds and runs a SELECT for the current solution. Extra columns come from other tables
    /// through correlated subqueries taken from displaytable, displaytablelink and mastertablelink
    /// attributes. The result is kept in dsOldValue, where GetValue reads it.
    /// </summary>
    private void LoadVal()
    {
        if (xmlForm.DocumentElement == null) return;

        string strTable = "solution";
        string strSql = "SELECT [" + strTable + "].* ";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            string strDispTable = child.GetAttribute("displaytable");
            string strDispTableLink = child.GetAttribute("displaytablelink");
            string strMasterTableLink = child.GetAttribute("mastertablelink");
            if (strDispTable != "" && strDispTable != strTable)
            {
                // For an element whose InnerText is "desc" on display table "x", this adds ",
                // (SELECT desc FROM [x] WHERE [x].link=[solution].master) AS desc", which gives
                // the row an extra column of that name.
                strSql += ", (SELECT " + child.InnerText + " FROM [" + strDispTable + "] WHERE [" + strDispTable + "]." + strDispTableLink 
                    + "=[" + strTable + "]." + strMasterTableLink + ") AS " + child.InnerText;
            }
        }

        strSql += " FROM [" + strTable + "]";

        if (this.ViewState["sys_solution_id"] == null || this.ViewState["sys_solution_id"].ToString() == "") 
        {
            // With an empty key the WHERE compares against Null instead of a quoted value. When
            // the result has no rows, GetValue falls back to its defaults for a new record.
            strSql += " WHERE sys_solution_id = Null";   
        }
        else
        {
            // Single quotes in the key are doubled before it is placed inside the quoted SQL
            // literal.
            strSql += " WHERE sys_solution_id='" + this.ViewState["sys_solution_id"].ToString().Replace("'", "''") + "'";   
        }

        dsOldValue = LayUtilDA.GetDSSQL(strSql);
    }

    private void SetCtrlAtt(Control ctrl)
    { 
    }

    /// <summary>
    /// Prepares the state that LoadCtrl and AddTabs need. It resets the JavaScript array text,
    /// counts request-type elements, maps field names to element names, and orders the elements
    /// marked ontab. It must run before every LoadCtrl, because AddTabs reads htTabNode and appends
    /// to sbTxt.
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

        int n = 0;
        string strTabOrder = "";
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        {
            if (child.InnerText == "sys_requesttype_id")
            {
                nReqTypeCtrlCnt = nReqTypeCtrlCnt + 1;
            }

            // Only field* and sys_* element names are mapped. The key is the column (InnerText)
            // and the value is the element name used in control IDs.
            if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field" ||
                (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_"))
            {
                htChildName[child.InnerText] = child.Name;
            }

            if (LayUtil.GetAttribute(child, "ontab") == "true")
            {
                bShowTab = true;
                strTabOrder = LayUtil.GetAttribute(child, "ontaborder");
                if (strTabOrder != "")
                {
                    // The first element with a given ontaborder keeps that slot. Later elements
                    // with the same order go into the overflow table.
                    if (htTabNode[strTabOrder] == null)
                    {
                        htTabNode[strTabOrder] = child;
                    }
                    else
                    {
                        n++;
                        htTabNodeWithInvIndex[n.ToString()] = child;
                    }
                }
            }  
        }

        // Each overflow element takes the lowest free numeric key from "0" to "99". For example,
        // two elements both marked ontaborder "0" end up at "0" and "1", if "1" is free. Hashtable
        // key order is not defined, so the order among several overflow elements is not fixed.
        if (n > 0)
        {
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
    /// Clears the placeholder and creates one positioned control for each form element, filled from
    /// GetValue. Every control is hidden when ShowDetail is not "true". Control IDs are a prefix
    /// ("text", "dd", "datepicker", "lb", "hl", "imgbtn") plus the element name, and GetUserInput
    /// and the GetUserInput* helpers look controls up by these same IDs, so the two sides must
    /// change together.
    /// </summary>
    private void LoadCtrl()
    {
        Control holder = phCtrls; 
     
        phCtrls.Controls.Clear();  

        htChildName = new Hashtable();

        StringBuilder sbCSS = new StringBuilder("<style type=\"text/css\">");
         
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        { 
            string strVal = GetValue(child.InnerText);
            if (child.Name == "sys_field11")
            {
                BreakStr = "Break Here 1";
            }
            if (child.Name == "sys_field12")
            {
                BreakStr = "Break Here 2";
            }

            // One-time copy, armed by Page_Load, tree_NodeClick and imgAdd_Click. The first
            // sys_requesttype_id element loads the stored or default request type into the hidden
            // field that GetUserInput treats as the value.
            if (this.ViewState["LoadSol"].ToString() == "true")
            {
                if (child.InnerText == "sys_requesttype_id")
                {
                    sys_requesttype_idH.Text = strVal;
                    this.ViewState["LoadSol"] = "";
                }
            }

            if (child.Name == "tab")
            {
                // bShowTab is set by LoadCtrlInfo only when some element has ontab="true". Without
                // one, the "tab" element builds nothing.
                if (!bShowTab) continue;

                WebTab tab = new WebTab();
                tab.Tabs.Clear();
                tab.EnableViewState = false;

                string strWidth = child.GetAttribute("width");
                string strHeight = child.GetAttribute("height");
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

                tab.ToolTip = child.GetAttribute("caption");
                tab.Font.Name = child.GetAttribute("font-family");
                tab.Font.Size = new FontUnit(child.GetAttribute("font-sizepx"));
                tab.Style["Top"] = child.GetAttribute("top") + "px";
                tab.Style["Left"] = child.GetAttribute("left") + "px";
                tab.Style["Position"] = "absolute";
                tab.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color")); 
                if (child.GetAttribute("tabindex") == "1")
                {
                    tab.Focus();
                }   
   
                // The fixed ID "tabMain" is what the resizing extender targets and what
                // GetUserInput searches for, so only one tab control can work per page.
                tab.ID = "tabMain";
                tab.EnableOverlappingTabs = true;
                tab.TabMoving.Enabled = false;

                Infragistics.WebUI.WebResizingExtender ext = new Infragistics.WebUI.WebResizingExtender();
                ext.TargetControlID = "tabMain";
                ext.OnClientResize = "myResizeFnc";
                ext.OnClientResizing = "myResizingFnc";
                ext.HandleClass = "hand0";

                holder.Controls.Add(tab);
                holder.Controls.Add(ext);
                // Stores the tab's client ID in a field so client script can find the tab.
                textTabCIdH.Text = tab.ClientID;
                AddTabs(tab);

                if (this.ViewState["ShowDetail"].ToString() != "true")
                {
                    // The tab is collapsed to zero width instead of being hidden, so the control
                    // and its tab content still exist for postbacks.
                    tab.Width = new Unit("0px");
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "label")
            { 
                Label lb = new Label();
                // Label text and link text go through LayUtil.RplTm together with Application
                // before display.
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
 
                holder.Controls.Add(lb); 
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                if (this.ViewState["ShowDetail"].ToString() != "true")
                {
                    lb.Visible = false;
                }
            } 
            else if (child.Name.Length >= 13 && child.Name.Substring(0, 13).ToLower() == "readonlyfield")
            {
                Label lb = new Label();
                lb.Text = strVal;
                lb.ID = "lb" + child.Name;
                lb.Style["Top"] = child.GetAttribute("top") + "px";
                lb.Style["Left"] = child.GetAttribute("left") + "px";
                lb.Style["Position"] = "absolute";
                lb.Font.Name = child.GetAttribute("font-family");
                lb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                lb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color")); 
 
                holder.Controls.Add(lb); 
                if (child.GetAttribute("tabindex") == "1")
                {
                    lb.Focus();
                }
                if (this.ViewState["ShowDetail"].ToString() != "true")
                {
                    lb.Visible = false;
                }
            }

            else if (child.Name.Length >= 9 && child.Name.Substring(0, 9).ToLower() == "hyperlink")
            {
                HyperLink hl = new HyperLink();
                hl.Target = child.GetAttribute("target");
                string strUrl = child.GetAttribute("url");
                // Every [[column]] in the url is replaced with that column's current value for all
                // sys_* and field* elements. For example, "page.aspx?id=[[sys_solution_id]]" gets
                // the key of the record shown.
                foreach (XmlElement field in  xmlForm.DocumentElement.ChildNodes)
                {
                    if ((field.Name.Length >= 4 && field.Name.Substring(0, 4).ToLower() == "sys_") ||
                        (field.Name.Length >= 5 && field.Name.Substring(0, 5).ToLower() == "field"))
                    {
                        strUrl = strUrl.Replace("[[" + field.InnerText + "]]", GetValue(field.InnerText));
                    }
                }
                hl.NavigateUrl = strUrl;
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
                if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                {
                    hl.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                }
                hl.Style["Top"] = child.GetAttribute("top") + "px";
                hl.Style["Left"] = child.GetAttribute("left") + "px";
                hl.Style["Position"] = "absolute";

                holder.Controls.Add(hl); 
                if (child.GetAttribute("tabindex") == "1")
                {
                    hl.Focus();
                }
                if (this.ViewState["ShowDetail"].ToString() != "true")
                {
                    hl.Visible = false;
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
            { 
                // Elements named fieldc* become dropdowns whose items come from the list named in
                // the "values" attribute. Other field* elements become HTML editors, date pickers
                // or text boxes.
                if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc") //combo
                {
                    WebDropDown dd = new WebDropDown();
                    dd.ID = "dd" + child.Name;
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    string strWidth = child.GetAttribute("width");
                    if (!LayUtil.IsNumeric(strWidth))
                    {
                        strWidth = LayUtil.DDDefWidth;
                    }

                    dd.Width = new Unit(strWidth + "px");  
                    sbCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));

                    dd.Style["Top"] = child.GetAttribute("top") + "px";
                    dd.Style["Left"] = child.GetAttribute("left") + "px";
                    dd.Style["Position"] = "absolute";
                    dd.Style["Z-Index"] = "20000";
                    dd.DropDownContainerHeight = new Unit("0"); 
                    dd.Font.Name = child.GetAttribute("font-family");
                    dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                    dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                    dd.DisplayMode = DropDownDisplayMode.DropDownList;

                    bool bAllowEmpty = false;
                    // An empty choice is allowed unless userreq is "true". SetDropDown always adds
                    // a blank first item whatever this flag says.
                    if (child.GetAttribute("userreq") != "true")
                    {
                        bAllowEmpty = true;
                    }
                    SetDropDown(dd, child.GetAttribute("values"), bAllowEmpty);
                    // The stored value is applied after SetDropDown, so for an existing record it
                    // replaces any default selection made there.
                    if (strVal != "")
                    {
                        dd.SelectedValue = strVal;
                    }

                    holder.Controls.Add(dd);
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        dd.Focus();
                    }
                    if (this.ViewState["ShowDetail"].ToString() != "true")
                    {
                        dd.Visible = false;
                    }
                }
                else //textbox
                {
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        RadEditor ed = LayUtil.CreateHTMLEditor(Page, child);
                        ed.Content = strVal;

                        HtmlGenericControl divTest = new HtmlGenericControl("div");
                        divTest.Style["Top"] = child.GetAttribute("top") + "px";
                        divTest.Style["Left"] = child.GetAttribute("left") + "px";
                        divTest.Style["Position"] = "absolute";
                        divTest.Controls.Add(ed);
                        holder.Controls.Add(divTest);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            ed.Focus();
                        }
                        if (this.ViewState["ShowDetail"].ToString() != "true")
                        {
                            ed.Visible = false;
                        }
                    }
                    else if (DataDesignDA.GetFieldType("solution", child.InnerText) == "DateTime")
                    {
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DatePickerDefWidth;
                        }
                         
                        WebDatePicker dtp = new WebDatePicker();
                        dtp.Width = new Unit(strWidth + "px");
                        dtp.ID = "datepicker" + child.Name;
                        dtp.Nullable = false;
                        dtp.DisplayModeFormat = "g";
                        dtp.EditModeFormat = "g";
                        dtp.Buttons.SpinButtonsDisplay = ButtonDisplay.OnRight;
                        dtp.Font.Name = child.GetAttribute("font-family");
                        dtp.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dtp.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dtp.Style["Top"] = child.GetAttribute("top") + "px";
                        dtp.Style["Left"] = child.GetAttribute("left") + "px";
                        dtp.Style["Position"] = "absolute";
                        dtp.CalendarAnimation.SlideOpenDirection = Infragistics.Web.UI.SlideDirection.BottomRight;
                        if (strVal != "")
                        {
                            // A stored non-empty value must parse as a date, otherwise
                            // DateTime.Parse throws. An empty value becomes the current time only
                            // when autopopulate is "true", and otherwise the picker is left
                            // nullable and empty.
                            DateTime dVal = DateTime.Parse(strVal);
                            dtp.Value = dVal;
                        }
                        else
                        {
                            if (child.GetAttribute("autopopulate") == "true")
                            {
                                DateTime dVal = DateTime.Now;
                                dtp.Value = dVal;
                            }
                            else
                            {
                                dtp.Nullable = true;
                                dtp.Value = null;
                            }
                        }

                        holder.Controls.Add(dtp);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            dtp.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            dtp.Focus();
                        }
                        if (this.ViewState["ShowDetail"].ToString() != "true")
                        {
                            // Unlike the other controls, the date picker is kept rendered and
                            // hidden only through CSS visibility.
                            dtp.Style["visibility"] = "hidden";
                        }
                        else
                        {
                            dtp.Style["visibility"] = "visible";
                        }
                    }
                    else
                    {
                        TextBox tb = new TextBox(); 
                        tb.ID = "text" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex")); 
                        }
                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }

                        tb.Width = new Unit(strWidth + "px");

                        string strHeight = child.GetAttribute("height");
                        // A numeric height turns the text box into a multi-line box of that
                        // height. Without one it stays single-line.
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }
                        tb.Text = strVal;

                        holder.Controls.Add(tb);
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                        if (this.ViewState["ShowDetail"].ToString() != "true")
                        {
                            tb.Visible = false;
                        }
                    }
                }
            } 
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "image")
            {
                HtmlImage im = new HtmlImage();
                im.Src = child.InnerText;
                im.Border = 0;
                im.Style["Cursor"] = "auto !important";
                im.Style["Top"] = child.GetAttribute("top") + "px";
                im.Style["Left"] = child.GetAttribute("left") + "px";
                im.Style["Position"] = "absolute";
                if (LayUtil.IsNumeric(child.GetAttribute("width")))
                {
                    im.Width = int.Parse(child.GetAttribute("width"));
                }
                if (LayUtil.IsNumeric(child.GetAttribute("height")))
                {
                    im.Height = int.Parse(child.GetAttribute("height"));
                }

                holder.Controls.Add(im);
                if (child.GetAttribute("tabindex") == "1")
                {
                    im.Focus();
                }
                if (this.ViewState["ShowDetail"].ToString() != "true")
                {
                    im.Visible = false;
                }
            }
            else if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "sys_b")
            {
                // Buttons marked hide="true" are not created at all, so they have neither client
                // nor server behaviour.
                if (LayUtil.GetAttribute(child, "hide") == "true")
                {
                    continue;
                }

                if (child.Name == "sys_button1")
                {
                    ImageButton imgbtn = new ImageButton();  
                    imgbtn.ImageUrl = child.GetAttribute("image");
                    imgbtn.ID = "imgbtn" + child.Name;
                    // The client script posts back with this button's name, which makes ASP.NET
                    // raise the Click event wired to sys_button1_Click. The button must therefore
                    // be rebuilt on the postback, as Page_Load does.
                    imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                    imgbtn.Click += new ImageClickEventHandler(sys_button1_Click);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtn.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    imgbtn.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.Style["cursor"] = "hand";
                    imgbtn.Style["Top"] = child.GetAttribute("top") + "px";
                    imgbtn.Style["Left"] = child.GetAttribute("left") + "px";
                    imgbtn.Style["Position"] = "absolute";
                    holder.Controls.Add(imgbtn);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtn.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgbtn.Focus();
                    }
                    if (this.ViewState["ShowDetail"].ToString() != "true")
                    {
                        imgbtn.Visible = false;
                    }
                }
                else if (child.Name == "sys_button2")
                {
                    ImageButton imgbtn = new ImageButton();
                    imgbtn.ID = "imgbtn" + child.Name;
                    imgbtn.ImageUrl = child.GetAttribute("image");
                    if (bAllowChange)
                    {
                        imgbtn.OnClientClick = "javascript:__doPostBack(this.name,'');return false;";
                        imgbtn.Click += new ImageClickEventHandler(sys_button2_Click);
                    }
                    else
                    {
                        imgbtn.OnClientClick = "CheckAllowed(this);return false;";
                    }
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtn.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    imgbtn.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.Style["cursor"] = "hand"; 
                    imgbtn.Style["Top"] = child.GetAttribute("top") + "px";
                    imgbtn.Style["Left"] = child.GetAttribute("left") + "px";
                    imgbtn.Style["Position"] = "absolute";
                    holder.Controls.Add(imgbtn);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtn.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgbtn.Focus();
                    }
                    if (this.ViewState["ShowDetail"].ToString() != "true")
                    {
                        imgbtn.Visible = false;
                    }
                }
                else if (child.Name == "sys_button3")
                {
                    string strImg = child.GetAttribute("image");

                    ImageButton imgbtn = new ImageButton();
                    imgbtn.ImageUrl = strImg;
                    // The click only runs the client ShowDelConfirm script and returns false, so
                    // this button itself never posts back.
                    imgbtn.OnClientClick = "ShowDelConfirm(this);return false;";
                    imgbtn.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.Style["cursor"] = "hand";
                    imgbtn.Style["Top"] = child.GetAttribute("top") + "px";
                    imgbtn.Style["Left"] = child.GetAttribute("left") + "px";
                    imgbtn.Style["Position"] = "absolute";
                    holder.Controls.Add(imgbtn);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtn.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgbtn.Focus();
                    }
                    if (this.ViewState["ShowDetail"].ToString() != "true")
                    {
                        imgbtn.Visible = false;
                    }
                }
                else if (child.Name == "sys_button4")
                {
                    continue;
                }
                else
                {
                    ImageButton imgbtn = new ImageButton();
                    imgbtn.ImageUrl = child.GetAttribute("image");
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtn.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    imgbtn.ToolTip = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.AlternateText = LayUtil.RplTm(Application, child.GetAttribute("imagealt"));
                    imgbtn.Style["cursor"] = "hand";
                    imgbtn.Style["Top"] = child.GetAttribute("top") + "px";
                    imgbtn.Style["Left"] = child.GetAttribute("left") + "px";
                    imgbtn.Style["Position"] = "absolute";
                    holder.Controls.Add(imgbtn);
                    if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                    {
                        imgbtn.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                    }
                    if (child.GetAttribute("tabindex") == "1")
                    {
                        imgbtn.Focus();
                    }
                    if (this.ViewState["ShowDetail"].ToString() != "true")
                    {
                        imgbtn.Visible = false;
                    }
                }
            }
            else
            {
                if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
                {
                    
                    // When these two description fields are placed on a tab, AddTabs renders them
                    // inside the tab, and they are skipped here so they are not created twice.
                    if (child.InnerText == "sys_problemdesc" || child.InnerText == "sys_solutiondesc")
                    {
                        string strOnTab = LayUtil.GetAttribute(child, "ontab");
                        if (strOnTab == "true")
                        {
                            continue;
                        }
                    }

                    // These two flag fields are shown as a Yes/No dropdown with the values "1" and
                    // "0".
                    if (child.InnerText == "sys_solution_popup" || child.InnerText == "sys_selfservice")
                    {
                        //show as yes / no drop down
                        WebDropDown dd = new WebDropDown();
                        dd.ID = "dd" + child.Name;
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            dd.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.DDDefWidth;
                        }

                        dd.Width = new Unit(strWidth + "px");
                        sbCSS.Append(LayUtil.GetDropDownFontCss(dd, child.GetAttribute("font-family"), child.GetAttribute("font-size") + "px"));
                        dd.Style["Top"] = child.GetAttribute("top") + "px";
                        dd.Style["Left"] = child.GetAttribute("left") + "px";
                        dd.Style["Position"] = "absolute";
                        dd.Style["Z-Index"] = "20000";
                        dd.DropDownContainerHeight = new Unit("0");
                        dd.Font.Name = child.GetAttribute("font-family");
                        dd.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        dd.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        dd.DisplayMode = DropDownDisplayMode.DropDownList;

                        List<string> values = new List<string>();
                        List<DropDownItem> items = new List<DropDownItem>(); 
                        DropDownItem item = new DropDownItem("Yes", "1");
                        dd.Items.Add(item);
                        items.Add(item);
                        item = new DropDownItem("No", "0");
                        dd.Items.Add(item);
                        items.Add(item);
                        dd.ClearSelection();
                        dd.DataBind(); 
                        // Only the stored value "1" selects Yes. An empty value or anything else
                        // selects No, so a new record defaults to "0".
                        if (strVal == "1")
                        {
                            if (strVal != "")
                            {
                                if (strVal == "1")
                                {
                                    dd.SelectedValue = "1";
                                    dd.TextField = "Yes";
                                }
                                else
                                {
                                    dd.SelectedValue = "0";
                                    dd.TextField = "No";
                                }
                            }
                        }
                        else
                        {
                            dd.SelectedValue = "0";
                            dd.TextField = "No";
                        }

                        holder.Controls.Add(dd);
                        holder.DataBind(); 
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            dd.Focus();
                        }
                        if (this.ViewState["ShowDetail"].ToString() != "true")
                        {
                            dd.Visible = false;
                        }
                    }
                    else if (child.InnerText == "sys_requesttype_id")
                    { 
                        // The request type is shown read-only. The user changes it through the
                        // picker link below, and the value that gets saved is read from
                        // sys_requesttype_idH.
                        TextBox tb = new TextBox();
                        tb.Text = strVal; 
                        tb.ID = "text" + child.Name;
                        string strWidth = child.GetAttribute("width");
                        if (!LayUtil.IsNumeric(strWidth))
                        {
                            strWidth = LayUtil.TextDefWidth;
                        }

                        tb.Width = new Unit(strWidth + "px");
                        tb.Font.Name = child.GetAttribute("font-family");
                        tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                        tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));
                        tb.ReadOnly = true;

                        tb.Style["Top"] = child.GetAttribute("top") + "px";
                        tb.Style["Left"] = child.GetAttribute("left") + "px";
                        tb.Style["Position"] = "absolute";

                        string strHeight = child.GetAttribute("height");
                        if (LayUtil.IsNumeric(strHeight))
                        {
                            tb.TextMode = TextBoxMode.MultiLine;
                            tb.Height = new Unit(strHeight + "px");
                        }

                        holder.Controls.Add(tb);
                        if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                        {
                            tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                        }
                        if (child.GetAttribute("tabindex") == "1")
                        {
                            tb.Focus();
                        }
                        if (this.ViewState["ShowDetail"].ToString() != "true")
                        {
                            tb.Visible = false;
                        }


                        bool bShowReqSel = false;
                        HyperLink hl = new HyperLink();
                        hl.NavigateUrl = "javascript:selectrequesttype('" + tb.ClientID + "');";
                        hl.ImageUrl = "Application_Images/16x16/select_16px.png";
                        hl.ToolTip = "Select " + Application["apprequesttypeterm"];
                        hl.ID = "hl" + child.Name;

                        hl.Style["Top"] = child.GetAttribute("top") + "px";
                        // The picker icon sits right of the text box: left plus width plus
                        // LayUtil.PixelSpace. With left 100 and width 200 it is placed at 300 plus
                        // PixelSpace. The "left" attribute must be an integer, otherwise int.Parse
                        // throws.
                        hl.Style["Left"] = (int.Parse(child.GetAttribute("left")) + int.Parse(strWidth) + LayUtil.PixelSpace).ToString() + "px";
                        hl.Style["Position"] = "absolute";
                        holder.Controls.Add(hl);
                        if (this.ViewState["ShowDetail"].ToString() != "true")
                        {
                            hl.Visible = false;
                        }
                    }
                    else
                    {
                        // When opened with frmsel=true, the summary and both descriptions come
                        // from URL-decoded query values instead of the stored row.
                        if (child.InnerText == "sys_problemsummary")
                        {
                            if (LayUtil.GetQueryString(Request, "frmsel") == "true")
                            {
                                strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "summary"));
                            }
                        }
                        if (child.InnerText == "sys_problemdesc")
                        {
                            if (LayUtil.GetQueryString(Request, "frmsel") == "true")
                            {
                                strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "problemdesc"));
                            }
                        }
                        if (child.InnerText == "sys_solutiondesc")
                        {
                            if (LayUtil.GetQueryString(Request, "frmsel") == "true")
                            {
                                strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "soludesc"));
                            }
                        }

                        if (child.GetAttribute("htmleditor") == "true")
                        {
                            RadEditor ed = LayUtil.CreateHTMLEditor(Page, child);
                            ed.Content = strVal;

                            HtmlGenericControl divTest = new HtmlGenericControl("div");
                            divTest.Style["Top"] = child.GetAttribute("top") + "px";
                            divTest.Style["Left"] = child.GetAttribute("left") + "px";
                            divTest.Style["Position"] = "absolute";
                            divTest.Controls.Add(ed);
                            holder.Controls.Add(divTest);
                            if (child.GetAttribute("tabindex") == "1")
                            {
                                ed.Focus();
                            }
                            if (this.ViewState["ShowDetail"].ToString() != "true")
                            {
                                ed.Visible = false;
                            }
                            // Registers the control for client script: the field name, the
                            // rendered client ID and the kind ("HTML" or "TEXTBOX") all share
                            // index nLen.
                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(child.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(ed.ClientID);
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
                            TextBox tb = new TextBox();
                            tb.Text = strVal;
                            tb.ID = "text" + child.Name;
                            if (LayUtil.IsNumeric(child.GetAttribute("tabindex")))
                            {
                                tb.TabIndex = Int16.Parse(child.GetAttribute("tabindex"));
                            }
                            string strWidth = child.GetAttribute("width");
                            if (!LayUtil.IsNumeric(strWidth))
                            {
                                strWidth = LayUtil.TextDefWidth;
                            }

                            tb.Width = new Unit(strWidth + "px");
                            tb.Style["Top"] = child.GetAttribute("top") + "px";
                            tb.Style["Left"] = child.GetAttribute("left") + "px";
                            tb.Style["Position"] = "absolute";
                            tb.Font.Name = child.GetAttribute("font-family");
                            tb.Font.Size = new FontUnit(child.GetAttribute("font-size") + "px");
                            tb.ForeColor = LayUtil.GetColorFrmStr(child.GetAttribute("color"));

                            string strHeight = child.GetAttribute("height");
                            if (LayUtil.IsNumeric(strHeight))
                            {
                                tb.TextMode = TextBoxMode.MultiLine;
                                tb.Height = new Unit(strHeight + "px");
                            }

                            holder.Controls.Add(tb);
                            if (child.GetAttribute("tabindex") == "1")
                            {
                                tb.Focus();
                            }
                            if (this.ViewState["ShowDetail"].ToString() != "true")
                            {
                                tb.Visible = false;
                            }

                            sbTxt.Append("arrCtrlID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(child.InnerText);
                            sbTxt.Append("';");
                            sbTxt.Append("arrClientID[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append(tb.ClientID);
                            sbTxt.Append("';");
                            sbTxt.Append("arrCtrlType[");
                            sbTxt.Append(nLen.ToString());
                            sbTxt.Append("]='");
                            sbTxt.Append("TEXTBOX");
                            sbTxt.Append("';");
                            nLen++;
                        }
                    }
                }
            }
        }

        sbCSS.AppendLine("</style>");
        // Font rules collected for the dropdowns are written into the page's style block in a
        // single step.
        StyleArea.InnerHtml = sbCSS.ToString();

		// Ends the script with the number of registered controls. With two registered controls the
		// text ends "var ctrlno=2;".
		sbTxt.Append("var ctrlno=");
        sbTxt.Append(nLen.ToString());
        sbTxt.Append(";");

        txtArray.Text = sbTxt.ToString();
    }

    /// <summary>
    /// Returns true only when the element has fieldreadonly="true" and one of its readonlyuser*
    /// child nodes has a user attribute equal to the current session user, ignoring case.
    /// </summary>
    private bool UserReadOnly(XmlElement node)
    {
        bool bReadOnly = false;
        if (node.GetAttribute("fieldreadonly") == "true")
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name.Length >= 12 && child.Name.Substring(0, 12).ToLower() == "readonlyuser")
                {
                    if (LayUtil.GetAttribute(child, "user").ToLower() == Session["User"].ToString().ToLower())
                    {
                        bReadOnly = true;
                        break;
                    }
                }
            }
        }

        return bReadOnly;
    }
    
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        // Opens the message dialog, which Page_Load starts hidden on the first load.
        dialogMsg.WindowState = DialogWindowState.Normal;
    }

    /// <summary>
    /// Reads a field by column name. The request type always comes from the hidden field. Other
    /// columns are resolved through htChildName to a "text" control, fall back to the stored value
    /// when no such control exists, and give "" when the column is not in the map.
    /// </summary>
    private string GetUserInputText(string strField)
    {
        string strOutput = "";

        Control holder = phCtrls; 
        if (strField == "sys_requesttype_id")
        {
            return sys_requesttype_idH.Text;
        }
        
        if (htChildName[strField] != null)
        {
            // A direct cast: if a control with this ID exists but is not a TextBox, it throws
            // instead of returning null.
            TextBox tb = (TextBox)holder.FindControl("text" + htChildName[strField].ToString());
            if (tb != null)
            {
                strOutput = tb.Text;
            }
            else
            {
                strOutput = GetValue(strField);
            }
        }
        
        return strOutput;
    }

    private string GetUserInputDD(string strField)
    {
        string strOutput = "";

        Control holder = phCtrls; 
        if (htChildName[strField] != null)
        {
            WebDropDown dd = (WebDropDown)holder.FindControl("dd" + htChildName[strField].ToString());
            if (dd != null)
            {
                strOutput = dd.SelectedValue;
            }
            else
            {
                strOutput = GetValue(strField);
            }
        }

        return strOutput;
    }

    private string GetUserInputDate(string strField)
    {
        string strOutput = ""; 
        Control holder = phCtrls; 
        if (htChildName[strField] != null)
        {
            WebDatePicker dt = (WebDatePicker)holder.FindControl("datepicker" + htChildName[strField].ToString());
            if (dt != null)
            {
                strOutput = dt.Text; 
            }
            else
            {
                strOutput = GetValue(strField);
            }
        }

        return strOutput;
    }

    /// <summary>
    /// Reads the current input for one form element by repeating the branch choice LoadCtrl made
    /// when it created the control. Returns "" for element kinds that hold no input, and when the
    /// control cannot be found.
    /// </summary>
    private string GetUserInput(XmlElement child)
    {
        string strField = child.InnerText;
        if (strField == "sys_requesttype_id")
        {
            return sys_requesttype_idH.Text;
        }
        
		string strValue = "";
        Control holder = phCtrls; 
        if (child.Name.Length >= 5 && child.Name.Substring(0, 5).ToLower() == "field")
        {  
            if (child.Name.Length >= 6 && child.Name.Substring(0, 6).ToLower() == "fieldc") //combo
            {
                WebDropDown dd = (WebDropDown)holder.FindControl("dd" + child.Name );
                if (dd != null)
                {
                    strValue = dd.SelectedValue;
                }
            }
            else //textbox
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    // Looks for an editor with the ID "html" plus the element name, so the value
                    // is found only if LayUtil.CreateHTMLEditor gave the editor that ID.
                    RadEditor ed = (RadEditor)holder.FindControl("html" + child.Name);
                    if (ed != null)
                    {
                        strValue = ed.Content;
                    }
                }
                else if (DataDesignDA.GetFieldType("solution", child.InnerText) =="DateTime")
                {
                    WebDatePicker dt = (WebDatePicker)holder.FindControl("datepicker" + child.Name);
                    if (dt != null)
                    {
                        strValue = dt.Text; 
                    }
                }
                else
                {
                    TextBox tb = (TextBox)holder.FindControl("text" + child.Name);
                    if (tb != null)
                    {
                        strValue = tb.Text;
                    }
                }
            }
        }
        else if (child.Name.Length >= 4 && child.Name.Substring(0, 4).ToLower() == "sys_")
        {
            if (child.InnerText == "sys_problemdesc" || child.InnerText == "sys_solutiondesc")
            {
                string strOnTab = child.GetAttribute("ontab");
                if (strOnTab == "true")
                {
                    if (bShowTab)
                    {
                        WebTab tab = (WebTab)holder.FindControl("tabMain");
                        if (tab != null)
                        {
                            // A tabbed description is found by matching the tab item's
                            // ImageAltText, which AddTabs sets to the element name.
                            foreach (ContentTabItem item in tab.Tabs)
                            {
                                if (item.ImageAltText == child.Name)
                                {
                                    RadEditor ed;
                                    if (child.GetAttribute("htmleditor") == "true")
                                    {
                                        ed = (RadEditor)item.FindControl("html" + child.Name);
                                        if (ed != null)
                                        {
                                            strValue = ed.Content;
                                        }
                                    }
                                    else
                                    {
                                        TextBox tb;
                                        tb = (TextBox)item.FindControl("text" + child.Name);
                                        if (tb != null)
                                        {
                                            strValue = tb.Text;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    RadEditor ed;
                    if (child.GetAttribute("htmleditor") == "true")
                    {
                        ed = (RadEditor)holder.FindControl("html" + child.Name);
                        if (ed != null)
                        {
                            strValue = ed.Content;
                        }
                    }
                    else
                    {
                        TextBox tb;
                        tb = (TextBox)holder.FindControl("text" + child.Name);
                        if (tb != null)
                        {
                            strValue = tb.Text;
                        }
                    }
                }
            }
            else if (child.InnerText == "sys_solution_popup" || child.InnerText == "sys_selfservice")
            {
                WebDropDown dd = (WebDropDown)holder.FindControl("dd" + child.Name);
                if (dd != null)
                {
                    strValue = dd.SelectedValue;
                }
            }
            else
            {
                if (child.GetAttribute("htmleditor") == "true")
                {
                    RadEditor ed = (RadEditor)holder.FindControl("html" + child.Name);
                    if (ed != null)
                    {
                        strValue = ed.Content;
                    }
                }
                else
                {
                    TextBox tb = (TextBox)holder.FindControl("text" + child.Name);
                    if (tb != null)
                    {
                        strValue = tb.Text;
                    }
                }
            }
        }

        return strValue;
    }

    /// <summary>
    /// Validates the input before saving and captures strNewPK along the way. Only sys_field* and
    /// field* elements whose column exists in the solution table are checked. The first failure
    /// shows a message and returns false.
    /// </summary>
    private bool CheckInput()
    {
        string strTable = "solution";
        DataSet dsCol = DataDesignDA.GetTblCol(strTable);
        if (dsCol == null || dsCol.Tables.Count <= 0)
        {
            ShowMsg("Cannot load '" + strTable + "' table");
            return false;
        }

        htCols = new Hashtable();
        htColSize = new Hashtable();
        foreach (DataRow row in dsCol.Tables[0].Rows)
        {
            // Hashtable.Add throws if the table definition lists the same column name twice.
            htCols.Add(row["ColName"].ToString(), row["ColType"].ToString());
            htColSize.Add(row["ColName"].ToString(), row["ColSize"].ToString());
        }
 
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        { 
            string strInput = GetUserInput(child);

            string strCaption = "";
            if (string.IsNullOrEmpty(child.GetAttribute("caption")))
            {
                strCaption = child.InnerText;
            }
            else
            {
                strCaption = child.GetAttribute("caption");
            }

            if (child.InnerText == "sys_solution_id")
            {
                strNewPK = strInput;
            }

            //not sys field
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (htCols[child.InnerText] == null) continue;
 
                string strType = htCols[child.InnerText].ToString();
                if (strType == "Integer")
                {
                    if (strInput != "")
                    {
                        if (!LayUtil.IsNumeric(strInput))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                        int nVal;
                        // Integer columns accept only the 16-bit range. For example, "40000"
                        // passes IsNumeric but fails here with the range message.
                        if (!int.TryParse(strInput, out nVal) || nVal > 32767 || nVal < -32768)
                        {
                            ShowMsg("You must enter a numeric value between -32,768 and 32,767 in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                } 
                else if (strType == "Decimal")
                {
                    if (strInput != "")
                    {
                        if (!LayUtil.IsNumeric(strInput))
                        {
                            ShowMsg("You must enter a numeric value in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                }
                else if (strType == "Text")
                {
                    string strSize = "";
                    if (htColSize[(child.InnerText)] != null)
                    {
                        strSize = htColSize[(child.InnerText)].ToString();
                    }

                    if (LayUtil.IsNumeric(strSize))
                    {
                        // Text columns with a numeric size reject longer input. With size 50, a
                        // 51-character entry fails.
                        if (strInput.Length > int.Parse(strSize))
                        {
                            ShowMsg("You can only enter a maximum of " + strSize + " characters in the \"" + strCaption + "\" field.");
                            return false;
                        }
                    }
                }

                // The required check runs after the type checks, so an empty required field
                // reaches this message only when no earlier check failed.
                if (child.GetAttribute("userreq") == "true" && strInput == "")
                {
                    ShowMsg("You must enter a value in the \"" + strCaption + "\" field.");
                    return false;
                }
            }
        }

        return true;
    }

    private SqlCommand GetInsCmd()
    {
        string strTable = "solution";
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = ""; 
        cmd.CommandType = CommandType.Text;
        SqlParameter spVal;

        string strSql = "INSERT INTO [" + strTable + "] (";
        bool bFirst = true;
        string strInput, strParams;
        strParams = " VALUES(";

        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        { 
            strInput = GetUserInput(child);

            //not sys field
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            { 
                if (!bFirst)
                {
                    strSql += ",";
                    strParams += ",";
                }
                bFirst = false;
                strSql += "[" + child.InnerText + "]";
                if (strInput == "")
                {
                    strParams += "NULL";
                }
                else
                {
                    strParams += "@" + child.Name;
                    spVal = new SqlParameter();
                    spVal.ParameterName = "@" + child.Name;
                    spVal.Direction = ParameterDirection.Input; 
                    if (DataDesignDA.GetFieldType(strTable, child.InnerText) == "DateTime")
                    {
                        // The value must parse as a date, otherwise DateTime.Parse throws.
                        // DateTime.MinValue is stored as DBNull.
                        DateTime dValTemp = DateTime.Parse(strInput);
                        if (dValTemp > DateTime.MinValue)
                        {
                            spVal.Value = dValTemp;
                        }
                        else
                        {
                            spVal.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        spVal.Value = LayUtil.RplTm(Application, strInput);
                    }
                    cmd.Parameters.Add(spVal);
                }
            }
        }
        strSql = strSql + ")" + strParams + ")";

        cmd.CommandText = strSql;
        return cmd;
    }

    /// <summary>
    /// Builds a parameterised UPDATE over the same elements as GetInsCmd, with empty inputs set to
    /// NULL. The row is selected by the key held in ViewState, so a key typed into the form does
    /// not change which row is updated.
    /// </summary>
    private SqlCommand GetUpdCmd()
    {
        string strTable = "solution";
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "";
        cmd.CommandType = CommandType.Text;
        SqlParameter spVal;

        string strSql = "UPDATE [" + strTable + "] SET ";
        bool bFirst = true;
        string strInput;
        foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
        { 
            strInput = GetUserInput(child);

            //not sys field
            if ((child.Name.Length >= 9 && child.Name.Substring(0, 9) == "sys_field") ||
                (child.Name.Length >= 5 && child.Name.Substring(0, 5) == "field"))
            {
                if (!bFirst)
                {
                    strSql += ",";
                }
                bFirst = false;
                if (strInput == "")
                {
                    strSql += "[" + child.InnerText + "]=NULL";
                }
                else
                {
                    strSql += "[" + child.InnerText + "]=@" + child.Name; 
                    spVal = new SqlParameter();
                    spVal.ParameterName = "@" + child.Name;
                    spVal.Direction = ParameterDirection.Input;
                    if (DataDesignDA.GetFieldType(strTable, child.InnerText) == "DateTime")
                    {
                        DateTime dValTemp = DateTime.Parse(strInput);
                        if (dValTemp > DateTime.MinValue)
                        {
                            spVal.Value = dValTemp;
                        }
                        else
                        {
                            spVal.Value = DBNull.Value;
                        }
                    }
                    else
                    {
                        spVal.Value = LayUtil.RplTm(Application, strInput);
                    }
                    cmd.Parameters.Add(spVal);
                }
            }
        }
        strSql += " WHERE [sys_solution_id]=@strOldPK";

        spVal = new SqlParameter();
        spVal.ParameterName = "@strOldPK";
        spVal.Direction = ParameterDirection.Input;
        spVal.Value = this.ViewState["sys_solution_id"].ToString();
        cmd.Parameters.Add(spVal);

        cmd.CommandText = strSql;
        return cmd;
    }

    /// <summary>
    /// Writes the record and keeps the tree in step. With no current key it inserts and adds a
    /// leaf. When the key was changed it inserts the new key and calls SolutionDA.UpdDependant with
    /// the old and new keys. Otherwise it updates the row. When the request type changed, the leaf
    /// is moved under the new type's folder. Duplicate keys are rejected before any write.
    /// </summary>
    private bool SaveData()
    {
        SqlCommand cmd;
        string strOldPK = "";
        if (this.ViewState["sys_solution_id"] != null)
        {
            strOldPK = this.ViewState["sys_solution_id"].ToString();
        }
        
        if (strOldPK == "")
        {
            if (SolutionDA.CheckExist(strNewPK))
            {
                ShowMsg("You already have this " + Application["appsolutionterm"] + " established.");
                return false;
            }

            cmd = GetInsCmd();
            if (LayUtilDA.RunSqlCmd(cmd))
            {
                DataTreeNode node = new DataTreeNode();
                node.Text = strNewPK;
                node.ImageUrl = "~/Application_Images/16x16/File.gif";
                node.Value = "Renralio_HB_Solution";

                DataTreeNode parentNode = null;
                // The new leaf goes under the folder of the entered request type. It uses the
                // selected folder when the type is empty or equals the selected one, and otherwise
                // searches the tree by value.
                string strNewReqType = GetUserInputText("sys_requesttype_id");
                if (strNewReqType == "")
                {
                    parentNode = GetSelReqTypeNode();
                }
                else
                {
                    if (GetSelReqTypeStr() == strNewReqType)
                    {
                        parentNode = GetSelReqTypeNode();
                    }
                    else
                    {
                        parentNode = GetNodeByReqType(tree.Nodes[0], strNewReqType);
                    }
                }

                parentNode.Nodes.Add(node);
                parentNode.ExpandAnscestors();
                parentNode.ExpandChildren();
                // Expands the folder to show its direct children and collapses their subtrees, so
                // only one level below it is open.
                foreach (DataTreeNode n in parentNode.Nodes)
                {
                    n.CollapseChildren();
                }

                if (tree.SelectedNodes.Count > 0)
                {
                    foreach (DataTreeNode n in tree.SelectedNodes)
                    {
                        DataTreeNode node1 = n;
                        node1.Selected = false;
                    }
                }

                node.Selected = true;

                // Adds one to the count of the folder and every ancestor, so the "(n)" texts stay
                // correct without rebuilding the tree.
                UpdNodeName(parentNode, true);
               
                // From here on the page treats the record as existing, so the next save takes the
                // update path.
                this.ViewState["sys_solution_id"] = strNewPK;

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

                SqlCommand cmdIns = GetInsCmd();

                if (LayUtilDA.RunSqlCmd(cmdIns))
                {
                    SolutionDA.UpdDependant(strOldPK, strNewPK);
                    // The selected leaf, which is the one being edited, takes the new key as its
                    // text, since leaf text is what tree_NodeClick loads.
                    tree.SelectedNodes[0].Text = strNewPK;
                    this.ViewState["sys_solution_id"] = strNewPK;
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
                tree.SelectedNodes[0].Text = strNewPK;
                this.ViewState["sys_solution_id"] = strNewPK;
            }

            string strNewReqType = GetUserInputText("sys_requesttype_id");
            // A changed request type removes the leaf from its old folder and recreates it under
            // the new one, then selects it.
            if (GetSelReqTypeStr() != strNewReqType)
            {
                DataTreeNode node = tree.SelectedNodes[0]; 

                DataTreeNode parentNode2 = node.ParentNode;
                parentNode2.Nodes.Remove(node);

                node = new DataTreeNode();
                node.Text = strNewPK;
                node.ImageUrl = "~/Application_Images/16x16/File.gif";
                node.Value = "Renralio_HB_Solution";

                DataTreeNode parentNode3 = null;
                
                if (strNewReqType == "")
                {
                    parentNode3 = GetSelReqTypeNode();
                }
                else
                {
                    if (GetSelReqTypeStr() == strNewReqType)
                    {
                        parentNode3 = GetSelReqTypeNode();
                    }
                    else
                    {
                        parentNode3 = GetNodeByReqType(tree.Nodes[0], strNewReqType);
                        string strPPNodeVal = ((DataTreeNode)parentNode3).Value;
                    }
                }


                parentNode3.Nodes.Add(node);
                parentNode3.ExpandAnscestors();
                parentNode3.ExpandChildren();
                foreach (DataTreeNode n in parentNode3.Nodes)
                {
                    n.CollapseChildren();
                }

                if (tree.SelectedNodes.Count > 0)
                {
                    foreach (DataTreeNode n in tree.SelectedNodes)
                    {
                        DataTreeNode node2 = n;
                        node2.Selected = false;
                    }
                }

                node.Selected = true;
            }

            return true;
        }
    }

    private bool SaveSolData()
    {
        // Validation must come first, because it also sets strNewPK, which SaveData relies on.
        if (!CheckInput()) return false;

        return SaveData();
    }

    protected void sys_button1_Click(Object sender, ImageClickEventArgs e)
    {
        if (SaveSolData())
        {
            if (this.ViewState["new"].ToString() == "true")
            {
                // In "new" mode, a successful save leaves the page and passes the request class,
                // link type and URL-encoded new key to SelReqTypeEffectSoluBack.aspx.
                Response.Redirect("SelReqTypeEffectSoluBack.aspx?reqclass=" + this.ViewState["reqclass"] + "&reqlinktype="
                    + this.ViewState["reqlinktype"] + "&sys_solution_id=" + Server.UrlEncode(strNewPK));
            }
            else
            {
                ShowMsg("Saved successfully.");
            }
        }
    }

    protected void sys_button2_Click(Object sender, ImageClickEventArgs e)
    {
    }
    
    /// <summary>
    /// Deletes the current solution only if no requests and no request templates refer to it, and
    /// otherwise reports how many do. On success the selected leaf is removed, the ancestor counts
    /// drop by one and the form is hidden.
    /// </summary>
    protected void imgDel_Click(Object sender, ImageClickEventArgs e)
    {
        string strDelPK = this.ViewState["sys_solution_id"].ToString();
        int nDependantReq = SolutionDA.ChkDependantReq(strDelPK);
        if (nDependantReq > 0)
        {
            ShowMsg("This " + Application["appsolutionterm"] + " is against " + nDependantReq.ToString() + " " + Application["apprequestterm"] + "s.");
        }
        else
        {
            nDependantReq = SolutionDA.ChkDependantReqTemplate(strDelPK);
            if (nDependantReq > 0)
            {
                ShowMsg("This " + Application["appsolutionterm"] + " is against " + nDependantReq.ToString() + " " + Application["apprequestterm"] + " Templates.");
            }
            else
            {
                // Closes the delete confirmation dialog before the delete is attempted.
                dialogDelConfirm.WindowState = DialogWindowState.Hidden;

                if (SolutionDA.DelSolu(strDelPK))
                {
                    // Assumes the selected tree node is the leaf of the solution being deleted.
                    DataTreeNode node = tree.SelectedNodes[0]; 

                    DataTreeNode parentNode = node.ParentNode;
                    parentNode.Nodes.Remove(node);

                    UpdNodeName(parentNode, false);

                    this.ViewState["ShowDetail"] = "false";
                    this.ViewState["sys_solution_id"] = "";
                }
                else
                {
                    ShowMsg("Failed to delete.");
                }
            }
        }
    }

    protected void sys_button4_Click(Object sender, ImageClickEventArgs e)
    {
    }

    /// <summary>
    /// Fills a dropdown with a blank first item followed by the entries of the list named strList.
    /// For a new record (empty key) a row with a non-empty isdefault is preselected, and when
    /// several are flagged the last one wins.
    /// </summary>
    private void SetDropDown(WebDropDown dd, string strList, bool bEmpty)
    {
        DataSet ds = LibComboDA.GetSubItemList(strList);
        DropDownItem item = new DropDownItem("", "");
        dd.Items.Add(item);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                item = new DropDownItem(row["listitem"].ToString(), row["listitem"].ToString());
                dd.Items.Add(item);
                if (this.ViewState["sys_solution_id"] == null || this.ViewState["sys_solution_id"].ToString() == "")
                {
                    if (row["isdefault"].ToString() != "")
                    {
                        dd.SelectedValue = row["listitem"].ToString();
                    }
                }

            }

            if (this.ViewState["sys_solution_id"] != null && this.ViewState["sys_solution_id"].ToString() != "")
            {
                dd.SelectedValue = strList;
            }
        }
    }

    /// <summary>
    /// Returns the selected value of the request-type dropdown at level nDepth, or "" when no
    /// dropdown with that ID exists.
    /// </summary>
    private string GetReqTypeDD(int nDepth)
    {
        string strReqType = "";
        Control holder = phCtrls; 
        WebDropDown dd = (WebDropDown)holder.FindControl("ddsys_requesttype_id" + nDepth.ToString());
        if (dd != null)
        {
            strReqType = dd.SelectedValue;
        }
        else
        {
            strReqType = "";
        }
        return strReqType;
    }

    /// <summary>
    /// Joins the dropdown values of levels 1 to nDepth-1 with "/". For nDepth 3 with the values "A"
    /// and "B" this gives "A/B", and for nDepth 1 it gives "".
    /// </summary>
    private string GetParentReqType(int nDepth)
    {
        string strReqType = "";
        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1)
            {
                strReqType += "/";
            }
            strReqType += GetReqTypeDD(i);
        }
        return strReqType;
    }

    /// <summary>
    /// Cascading request-type selection. Each dropdown carries its level in the "Index" attribute.
    /// A change clears all deeper levels, builds the full path, stores it in the hidden
    /// request-type field, and fills the next level with the allowed child types.
    /// </summary>
    protected void ReqTypeSel_ValueChanged(Object sender, DropDownValueChangedEventArgs e)
    {
        Control holder = phCtrls; 
        WebDropDown ddNew = null;
        WebDropDown dd = (WebDropDown)sender;
        string strIndex = dd.Attributes["Index"].ToString(); 
        if (!LayUtil.IsNumeric(strIndex)) return;

        int nIndex = int.Parse(strIndex);
        // Levels after the changed one are emptied first, so a stale deeper choice cannot stay in
        // the path.
        for (int i = nIndex + 1; i <= nReqTypeCtrlCnt; i++)
        {
            ddNew = (WebDropDown)holder.FindControl("ddsys_requesttype_id" + i.ToString());
            if (ddNew != null)
            {
                ddNew.Items.Clear();
                ddNew.CurrentValue = "";
            }
        }

        string strParent = GetParentReqType(nIndex);
        if (e.NewValue.ToString() != "")
        {
            if (strParent != "")
            {
                strParent += "/";
            }
            // For example, level 2 changed to "Printer" under level 1 "Hardware" gives
            // "Hardware/Printer".
            strParent += HttpUtility.UrlDecode(e.NewValue.ToString());
        }

        sys_requesttype_idH.Text = strParent;

        // An empty path (the top level set to blank) leaves the deeper levels empty.
        if (strParent == "")
        {
            return;
        }

        ddNew = (WebDropDown)holder.FindControl("ddsys_requesttype_id" + (nIndex + 1).ToString());
        if (ddNew != null)
        {
            DataSet ds = RequestDA.GetReqTypeByClassParent(strReqClass, strParent);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // If the first returned row is allowed (denycount "0"), a blank entry is added
                    // whose value is that row's parent ID, so the next level can be left unset.
                    if (ds.Tables[0].Rows[0]["denycount"].ToString() == "0")
                    {
                        DropDownItem item = new DropDownItem("", ds.Tables[0].Rows[0]["sys_requesttypeparent_id"].ToString());
                        ddNew.Items.Add(item);
                    }
                }

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (row["denycount"].ToString() == "0")
                    {
                        String strReqType = row["sys_requesttype_id"].ToString();
                        String strReqTypeParent = row["sys_requesttypeparent_id"].ToString();
                        string strReqTypeChild = strReqType;

                        // Children are shown by their last segment only. "Hardware/Printer" under
                        // "Hardware" appears as "Printer".
                        if (strReqTypeParent != "") 
                            strReqTypeChild = strReqType.Substring(strReqTypeParent.Length + 1);

                        DropDownItem item = new DropDownItem(strReqTypeChild, strReqTypeChild);
                        ddNew.Items.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills a priority dropdown that starts with "(None)". A sys_priorityaccesssite of "0" lists
    /// every priority, and any other value, including "" when dsUser has no row, lists only the
    /// priorities of the user's sites.
    /// </summary>
    private void SetDDPriority(WebDropDown dd, string strVal)
    {
        string strPriAccessType = GetUserVal("sys_priorityaccesssite");
        DataSet ds;
        if (strPriAccessType == "0")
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
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                item = new DropDownItem(row["sys_priority_id"].ToString(), row["sys_priority_id"].ToString());
                dd.Items.Add(item);
            }
        }
    }

    /// <summary>
    /// Reads a column from the first row of dsUser. Returns "" when there is no row or when the
    /// column does not exist.
    /// </summary>
    public string GetUserVal(string strField)
    {
        if (dsUser == null || dsUser.Tables.Count <= 0 ||
            dsUser.Tables[0].Rows.Count <= 0)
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
    /// Depth-first search for the first node whose value equals strReqType. Returns null when no
    /// node matches, and returns the root for "" because the root's value is empty.
    /// </summary>
    private DataTreeNode GetNodeByReqType(DataTreeNode node, string strReqType)
    {
        if (node.Value == strReqType)
            return node;
        else
        {
            foreach (DataTreeNode n in node.Nodes)
            {
                DataTreeNode result = GetNodeByReqType(n, strReqType);
                if (result != null)
                    return result;
            }
            return null;
        }
    }

    /// <summary>
    /// Request-type path of the selection. It climbs from a solution leaf to its folder, and
    /// returns "" when nothing is selected or the root is selected.
    /// </summary>
    private string GetSelReqTypeStr()
    {
        if (tree.SelectedNodes.Count > 0)
        {
            DataTreeNode node = tree.SelectedNodes[0];
            while (node != null && node.Value == "Renralio_HB_Solution")
            {
                node = node.ParentNode;
            }

            if (node != null)
            {
                return node.Value;
            }
            else
                return "";
        }
        else
            return "";
    }

    /// <summary>
    /// Folder that a new solution belongs under: the selected node itself if it is a folder, the
    /// parent if it is a leaf, and the root when nothing is selected.
    /// </summary>
    private DataTreeNode GetSelReqTypeNode()
    {
        if (tree.SelectedNodes.Count > 0)
        {
            DataTreeNode node = tree.SelectedNodes[0];
            if (node.Value != "Renralio_HB_Solution")
            {
                return node; 
            }
            else
            {
                return node.ParentNode; 
            }
        }
        else
        {
            return tree.Nodes[0]; 
        }
    }

    /// <summary>
    /// Current stored value of a column. With no loaded row it returns defaults for a new record:
    /// "(New " plus the solution term plus ")" for the key, the selected tree folder for the
    /// request type, and "" for anything else. A column missing from the row also gives "".
    /// </summary>
    public string GetValue(string strField)
    {
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 ||
             dsOldValue.Tables[0].Rows.Count <= 0)
        {
            string strVal = "";  
            switch (strField)
            {
                case "sys_solution_id":
                    strVal = "(New " + Application["appsolutionterm"] + ")";
                    break;
                case "sys_requesttype_id":
                    strVal = GetSelReqTypeStr(); 
                    break; 
                default:
                    strVal = ""; 
                    break;
            }
            
            return strVal;
        } 

        try
        {
            DataRow dr = dsOldValue.Tables[0].Rows[0];
            string strVal = dr[strField].ToString();
            return strVal;
        }
        catch
        {
            return "";
        }
    }

    protected void imgSearch_Click(object sender, ImageClickEventArgs e)
    {
        // An empty keyword does nothing. Any other keyword rebuilds the whole tree, filtered and
        // expanded for that keyword.
        if (textKeyWord.Text != "")
        {
            LoadTree();
        }
    }

    /// <summary>
    /// Switches to an empty form for a new solution. The empty key makes LoadVal return no row and
    /// GetValue return the new-record defaults, and re-arming LoadSol sets the request type to the
    /// selected folder.
    /// </summary>
    protected void imgAdd_Click(object sender, ImageClickEventArgs e)
    {
        this.ViewState["sys_solution_id"] = "";
        this.ViewState["ShowDetail"] = "true";

        LoadVal();
        this.ViewState["LoadSol"] = "true";
            
        LoadCtrlInfo();
        LoadCtrl();
    }

    /// <summary>
    /// Adds one content tab for each sys_problemdesc or sys_solutiondesc element in htTabNode, in
    /// ascending numeric key order. Other ontab elements are counted but skipped. Each tab holds an
    /// HTML editor or a full-size text box, and each is registered in the client arrays like the
    /// other inputs.
    /// </summary>
    private void AddTabs(WebTab tab)
    {
        int nCount = 0;
        Byte btmp = 0;
        htTabOrders = new Hashtable();
        htTabs = new Hashtable();
        htTabText = new Hashtable();
        htTabName = new Hashtable();
        // Scans the keys "0" to "254". nCount counts every element found, tabbed or not, so the
        // loop stops once all htTabNode entries have been seen.
        while (nCount < htTabNode.Count && btmp < 255)
        {
            if (htTabNode[btmp.ToString()] == null)
            {
                btmp++;
                continue;
            }

            XmlNode child = (XmlNode)htTabNode[btmp.ToString()];
            if (child.InnerText != "sys_problemdesc" && child.InnerText != "sys_solutiondesc")
            {
                btmp++;
                nCount++;
                continue;
            }

            // Maps the index of the new tab to the order key it came from.
            htTabOrders[tab.Tabs.Count.ToString()] = btmp.ToString();
            ContentTabItem item = new ContentTabItem();
            tab.Tabs.Add(item);
            item.ScrollBars = Infragistics.Web.UI.ContentOverflow.Auto;
            item.ScrollBars = Infragistics.Web.UI.ContentOverflow.Scroll;
            
            item.Text = LayUtil.GetAttribute(child, "caption");
            
            string strVal = GetValue(child.InnerText);
            if (child.InnerText == "sys_problemdesc")
            {
                if (LayUtil.GetQueryString(Request, "frmsel") == "true")
                {
                    strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "problemdesc"));
                }
            }
            if (child.InnerText == "sys_solutiondesc")
            {
                if (LayUtil.GetQueryString(Request, "frmsel") == "true")
                {
                    strVal = Server.UrlDecode(LayUtil.GetQueryString(Request, "soludesc"));
                }
            }

            if (LayUtil.GetAttribute(child, "htmleditor") == "true")
            {
                HtmlTable table = new HtmlTable();
                HtmlTableRow tr = new HtmlTableRow();
                HtmlTableCell td = new HtmlTableCell();
                table.Width = "100%";
                tr.Cells.Add(td);
                HyperLink hl = new HyperLink();
                hl.ImageUrl = "~/Application_Images/16x16/icons_edit_16px.png";
                hl.ToolTip = "Show/Hide Tools";
                hl.ID = "hl" + child.Name; 
                td.Align = "right";
                td.Height = "16px";
                td.Controls.Add(hl);
                table.Controls.Add(tr);
                tr = new HtmlTableRow();
                td = new HtmlTableCell();
                td.Width = "100%";
                tr.Cells.Add(td);
                RadEditor ed = LayUtil.CreateHTMLEditorInTab(Page, child);
                ed.Content = strVal;
                ed.EnableResize = false;
                td.VAlign = "top";
                td.Controls.Add(ed);
                table.Controls.Add(tr);
                item.Controls.Add(table);

                if (child.InnerText == "sys_problemdesc")
                {
                    edtProblem = ed;
                }
                else if (child.InnerText == "sys_solutiondesc")
                {
                    edtSolution = ed;
                }

                // The edit icon toggles the editor's tools on the client, and needs the editor's
                // client ID.
                hl.NavigateUrl = "javascript:Show_HTMLTools(this, '" + ed.ClientID + "')";
                
                sbTxt.Append("arrCtrlID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(child.InnerText);
                sbTxt.Append("';");
                sbTxt.Append("arrClientID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(ed.ClientID);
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
                TextBox tb = new TextBox();

                tb.ID = "text" + child.Name;
                tb.Font.Name = LayUtil.GetAttribute(child, "font-family");
                tb.Font.Size = new FontUnit(LayUtil.GetAttribute(child, "font-size") + "px");
                tb.ForeColor = LayUtil.GetColorFrmStr(LayUtil.GetAttribute(child, "color"));
                tb.Width = new Unit("100%");
                tb.TextMode = TextBoxMode.MultiLine;
                tb.Height = new Unit("100%");
                tb.Style["overflow"] = "auto";
                tb.Style["height"] = "100%";
                tb.Style["width"] = "100%";
                tb.Style["position"] = "relative";
                tb.Text = LayUtil.RplTm(Application, strVal);
                item.Controls.Add(tb);

                sbTxt.Append("arrCtrlID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(child.InnerText);
                sbTxt.Append("';");
                sbTxt.Append("arrClientID[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append(tb.ClientID);
                sbTxt.Append("';");
                sbTxt.Append("arrCtrlType[");
                sbTxt.Append(nLen.ToString());
                sbTxt.Append("]='");
                sbTxt.Append("TEXTBOX");
                sbTxt.Append("';");
                nLen++; 
            }

            item.BackColor = LayUtil.GetColorFrmStr(Application["appbackcolor"].ToString());
            // The element name is stored on the tab item so that GetUserInput can find this
            // field's control again on postback.
            item.ImageAltText = child.Name;
            // A "field" query value equal to this element's name selects this tab on load.
            if (ViewState["field"].ToString() == child.Name)
            {
                tab.SelectedIndex = item.Index;
            }

            tab.ClientEvents.SelectedIndexChanged = ""; 

            btmp++;
            nCount++;
        }
    }

    /// <summary>
    /// Applies a tab resize sent from the client in ele_tabsize as "width,height". For example,
    /// "640,300" sets width "640" and height "300" on every "tab" element. It then clears the field
    /// and saves the form XML for this user. The value must contain a comma.
    /// </summary>
    private void CheckTabSize()
    {
        if (ele_tabsize.Text != "")
        {
            string strTabSize = ele_tabsize.Text;
            foreach (XmlElement child in xmlForm.DocumentElement.ChildNodes)
            {
                if (child.Name == "tab" && strTabSize != "")
                {
                    string strWidth = strTabSize.Substring(0, strTabSize.IndexOf(","));
                    string strHeight = strTabSize.Substring(strTabSize.IndexOf(",") + 1);
                    child.SetAttribute("width", strWidth);
                    child.SetAttribute("height", strHeight); 
                }
            }

            ele_tabsize.Text = "";
            SaveXML();
        }
    }

    public bool SaveXML()
    {
        // Stores the whole form XML under the current user. After that, MyInit loads this copy
        // instead of the default form.
        return FormDesignerBR.SaveUserSolutionForm(Session["User"].ToString(), xmlForm.InnerXml);
    }

    /// <summary>
    /// Clears the search box and resets expansion so that only the root's direct children are
    /// visible. The tree is not rebuilt, so the nodes loaded by the last search stay.
    /// </summary>
    protected void imgRestore_Click(object sender, ImageClickEventArgs e)
    {
        textKeyWord.Text = "";
        DataTreeNode nodeRoot = tree.Nodes[0];
        nodeRoot.Expanded = true;
        foreach (DataTreeNode node in nodeRoot.Nodes)
        {
            node.CollapseChildren();
        }
        if (tree.SelectedNodes == null || tree.SelectedNodes.Count == 0)
        {
            nodeRoot.Selected = true;
        }


        LayUtil.SetFont(tree, Application);
    }
}
