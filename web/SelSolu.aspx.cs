/*
 * Lets the user browse request types as a tree with solutions beneath them, filter it by keyword,
 * view one solution's problem and solution text, and pick it through a link to
 * SelReqTypeEffectSoluBack.aspx. MyInit loads the solution form XML on every request. The first
 * request stores reqclass, reqlinktype and reqtype in view state, builds the tree and selects the
 * node for reqtype. LoadSubTree builds folders recursively, adds solution leaves marked by a fixed
 * Value string and counts solutions on each ancestor. Clicking a leaf runs LoadVal, whose result
 * GetValue reads.
 */
using System;
using System.Collections;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Xml;
using System.IO;

using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI;

public partial class SelSolu : System.Web.UI.Page
{
    public XmlDocument xmlForm;
    public DataSet dsOldValue;
    public Hashtable htReqSolu;
    public string strBackImg = "";
    public string strNewPK = "";

    private void Page_Init()
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        
        MyInit();
        if (!IsPostBack)
        {
            lbSolDesc.Text = Application["appsolutionterm"] + " Desc:";
            ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
            ViewState["reqlinktype"] = LayUtil.GetQueryString(Request, "reqlinktype");
            // The Clear link returns to the back page with an empty sys_solution_id, keeping the
            // request class and link type.
            hlClear.NavigateUrl = "SelReqTypeEffectSoluBack.aspx?reqclass=" + ViewState["reqclass"] + "&reqlinktype=" + ViewState["reqlinktype"] + "&sys_solution_id=";
            hlClear.Text = "Clear";
            ViewState["reqtype"] = LayUtil.GetQueryString(Request, "reqtype");
			LoadTree();

            string strReqType = LayUtil.GetQueryString(Request, "reqtype");
            if (strReqType != "")
            {
                // Preselects the request type passed in by searching the whole tree from the root;
                // a value not in the tree selects nothing.
                DataTreeNode dtn = GetNodeByReqType(tree.Nodes[0], strReqType);
                if (dtn != null)
                {
                    dtn.Selected = true;
                    dtn.ExpandAnscestors();
                }
            }

            imgAdd.ToolTip = "Add " + Application["appsolutionterm"];
            LayUtil.SetFont(form1, Application);
        }
    }

    private void MyInit()
    {
        xmlForm = FormXMLUtil.LoadFormXML("solution");
    }

    private void LoadTree()
    {
        tree.Nodes.Clear();
        tree.EnableConnectorLines = true;
        tree.EnableExpandImages = true;
        tree.SelectionType = NodeSelectionTypes.Single;
        // Node clicks post back so that tree_NodeClick can load the chosen solution.
        tree.AutoPostBackFlags.NodeClick = AutoPostBackFlag.On;
        tree.NodeClick += new DataTreeNodeClickEventHandler(tree_NodeClick);

        DataTreeNode root = new DataTreeNode();
        root.Text = Application["appsolutionterm"] + "s";
        root.ImageUrl = "~/Application_Images/16x16/Help.gif";
        root.Value = "";
        // ImageToolTip holds each folder's running solution count; LoadSubTree increments it and
        // SetNodeName displays it.
        root.ImageToolTip = "0";
        tree.Nodes.Add(root);

        LoadSubTree("", root, textKeyWord.Text);
        SetNodeName(tree.Nodes[0]);
        LayUtil.SetFont(tree, Application);
    }

    private void SetNodeName(Infragistics.Web.UI.NavigationControls.DataTreeNode node)
    {
        // Solution leaves are skipped so their Text stays the bare solution id that tree_NodeClick
        // reads back; folders get the count appended, e.g. "Printer" with 2 solutions beneath
        // becomes "Printer (2)".
        if (node.Value != "Renralio_HB_Solution" && node.ImageToolTip != "")
        {
            node.Text = node.Text + " (" + node.ImageToolTip + ")";
        }
        foreach(DataTreeNode childNode in node.Nodes)
        {
            SetNodeName(childNode);
        }
    }

    public void tree_NodeClick(object sender, Infragistics.Web.UI.NavigationControls.DataTreeNodeClickEventArgs e)
    {
        DataTreeNode dtn = e.Node;
        // Only solution leaves show details; clicking a folder hides the info panel.
        if (dtn.Value == "Renralio_HB_Solution")
        {
            phInfo.Visible = true;
            // A leaf's Text is the solution id, set in LoadSubTree and left unchanged by
            // SetNodeName.
            ViewState["sys_solution_id"] = dtn.Text;
            LoadVal();
            radProblemDesc.Content = GetValue("sys_problemdesc");
            radSolDesc.Content = GetValue("sys_solutiondesc");

            // The id is URL-encoded so that characters such as & or spaces in it survive in the
            // query string.
            hlSel.NavigateUrl = "SelReqTypeEffectSoluBack.aspx?reqclass=" + ViewState["reqclass"] + "&reqlinktype=" + ViewState["reqlinktype"] +
                        "&sys_solution_id=" + Server.UrlEncode(GetValue("sys_solution_id"));
            hlSel.Text = "Select";
        }
        else
        {
            phInfo.Visible = false;
        }
    }

    private void LoadSubTree(string strParent, DataTreeNode pNode, string strKeyWord)
    {
        // Child request types come back as full paths; the parent prefix plus one separator
        // character is removed for display, so under "Hardware" the value "Hardware/Printer" shows
        // as "Printer".
        DataSet ds = LibReqClassBR.GetRequestTypeNodes(strParent);
        if (ds != null && ds.Tables.Count > 0)
        {
            DataTreeNode node;
            string strNodeName;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                node = new DataTreeNode();
                strNodeName = dr[0].ToString();
                node.Value = strNodeName;
                if (strParent != "")
                {
                    node.Text = strNodeName.Substring(strParent.Length + 1);
                }
                else
                {
                    node.Text = strNodeName;
                }
                node.ImageToolTip = "0";
                node.ImageUrl = "~/Application_Images/16x16/Folder.gif";
                pNode.Nodes.Add(node);

                // Recurses before this folder's own solutions are added, so subfolders come ahead
                // of solution leaves.
                LoadSubTree(strNodeName, node, strKeyWord);
            }
        }

        // Solutions directly under this request type, filtered by the keyword; for the root an
        // empty strParent is passed.
        DataSet dsSolu = SolutionDA.GetSoluByReqType(strParent, strKeyWord);
        if (dsSolu != null && dsSolu.Tables.Count > 0)
        {
            DataTreeNode node;
            foreach (DataRow dr in dsSolu.Tables[0].Rows)
            {
                node = new DataTreeNode();
                node.Text = dr["sys_solution_id"].ToString();
                node.ImageUrl = "~/Application_Images/16x16/File.gif";
                node.Value = "Renralio_HB_Solution";
                pNode.Nodes.Add(node);

                // Walks from the folder up to the root, adding one to each count; a solution under
                // Hardware/Printer raises Printer, Hardware and the root by one. A non-numeric
                // count restarts at 1.
                DataTreeNode dtnTemp = pNode;
                while (dtnTemp != null)
                {
                    string strCount = dtnTemp.ImageToolTip;
                    if (LayUtil.IsNumeric(strCount))
                    {
                        dtnTemp.ImageToolTip = (int.Parse(dtnTemp.ImageToolTip) + 1).ToString();
                    }
                    else
                    {
                        dtnTemp.ImageToolTip = "1";
                    }
                    dtnTemp = dtnTemp.ParentNode;
                }
                // With a keyword, each matching solution has its ancestors expanded so that every
                // result is visible.
                if (strKeyWord != "")
                {
                    node.ExpandAnscestors();
                }
            }
        }

        // Without a keyword, only the folder that matches the reqtype in view state is opened,
        // along with its ancestors.
        if (strKeyWord == "")
        {
            if (pNode.Value == ViewState["reqtype"].ToString())
            {
                pNode.ExpandAnscestors();
                pNode.Expanded = true;
            }
        }
    }


    private void LoadVal()
    {
        // With no form XML, dsOldValue is left unset and GetValue returns its defaults.
        if (xmlForm.DocumentElement == null)
            return;

        string strTbl = "solution";
        string strSelect = "SELECT [" + strTbl + "].* ";
        foreach (XmlElement xeDetail in xmlForm.DocumentElement.ChildNodes)
        {
            string strDisplayTable = xeDetail.GetAttribute("displaytable");
            string strDisTableLink = xeDetail.GetAttribute("displaytablelink");
            string strMasTableLink = xeDetail.GetAttribute("mastertablelink");
            // Each form field shown from another table adds a subquery. It reads InnerText from
            // that table where its displaytablelink column equals the solution's mastertablelink
            // column, and aliases the result with the field name.
            if (strDisplayTable != "" && strDisplayTable != strTbl)
            {
                strSelect = strSelect + ", (SELECT " + xeDetail.InnerText + " FROM [" + strDisplayTable + "] WHERE [" +
                    strDisplayTable + "]." + strDisTableLink + "=[" + strTbl + "]." + strMasTableLink + ") AS " + xeDetail.InnerText;
            }
        }

        strSelect = strSelect + " FROM [" + strTbl + "]";
        // With no solution id a Null comparison is used; otherwise single quotes in the id are
        // doubled inside the literal, so a'b becomes a''b.
        if (ViewState["sys_solution_id"] == null || ViewState["sys_solution_id"].ToString() == "")
        {
            strSelect += " WHERE sys_solution_id = Null";
        }
        else
        {
            strSelect = strSelect + " WHERE sys_solution_id='" + ViewState["sys_solution_id"].ToString().Replace("'", "''") + "'";
        }
        dsOldValue = LayUtilDA.GetDSSQL(strSelect);
    }

    private string GetParentReqType(int nDepth)
    {
        string strRes = "";
        for (int i = 1; i < nDepth; i++)
        {
            if (i != 1)
            {
                strRes += "/";
            }
        }
        return strRes;
    }

    #region Private Methods

    private DataTreeNode GetNodeByReqType(DataTreeNode node, string strReqType)
    {
        // Depth-first search by Value that returns the first match, or null when no node in the
        // subtree has that value.
        if (node.Value == strReqType)
        {
            return node;
        }
        else
        {
            DataTreeNode dtn;
            foreach (Infragistics.Web.UI.NavigationControls.DataTreeNode tempNode in node.Nodes)
            {
                dtn = GetNodeByReqType(tempNode, strReqType);
                if (dtn != null)
                {
                    return dtn;
                }
            }
            return null;
        }
    }
    private string GetSelReqTypeStr()
    {
        if (tree.SelectedNodes.Count <= 0)
        {
            return "";
        }
        DataTreeNode dtn = tree.SelectedNodes[0];
        // Climbs from a selected solution leaf to its request-type folder; with no selection the
        // result is an empty string.
        while (dtn != null && dtn.Value == "Renralio_HB_Solution")
        {
            dtn = dtn.ParentNode;
        }
        if (dtn != null)
        {
            return dtn.Value;
        }
        return "";
    }

    private DataTreeNode GetSelReqTypeNode()
    {
        if (tree.SelectedNodes.Count <= 0)
        {
            // With no selection this falls back to the root node; a selected solution leaf gives
            // its parent folder.
            return tree.Nodes[0];
        }
        DataTreeNode dtn = tree.SelectedNodes[0];
        if (dtn.Value == "Renralio_HB_Solution")
        {
            return dtn.ParentNode;
        }
        else
        {
            return dtn;
        }
    }

    #endregion

    #region Public Methods

    public string GetValue(string strField)
    {
        // With no loaded row, defaults are returned: a "(New ...)" label for the id, the selected
        // request type for sys_requesttype_id, and an empty string for anything else.
        if (dsOldValue == null || dsOldValue.Tables.Count <= 0 || dsOldValue.Tables[0].Rows.Count <= 0)
        {
            switch (strField)
            {
                case "sys_solution_id":
                    return "(New " + Application["appsolutionterm"] + ")";
                case "sys_requesttype_id":
                    return GetSelReqTypeStr();
                default:
                    return "";
            }
        }
        else
        {
            // A field missing from the row returns an empty string instead of throwing.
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
    #endregion

    protected void imgSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Search rebuilds the tree only for a non-empty keyword, which LoadTree passes on from
        // textKeyWord.
        if (textKeyWord.Text != "")
        {
            LoadTree();
        }
    }

    protected void imgRestore_Click(object sender, ImageClickEventArgs e)
    {
        // Restore clears the keyword and rebuilds the full tree; if the box is already empty it
        // does nothing.
        if (textKeyWord.Text != "")
        {
            textKeyWord.Text = "";
            LoadTree();
        }
    }
    
}
