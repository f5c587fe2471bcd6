/*
 * A popup page shows all action types as a tree under one root node. Clicking a type runs
 * javascript that passes the type id and the "element" query value to the opener's
 * effect_actiontype function, then closes the popup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.NavigationControls;

public partial class SelActionType : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        if (!IsPostBack)
        {

            // The opener's target element name is kept in ViewState and written into every node's
            // link.
            this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");

            LoadTypesTree();
            InitMyCtrl();

        }

        
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select " + Application["appactiontypeterm"].ToString();
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Top-level types come from an empty parent id. Each of them is filled in recursively by
    /// LoadSubTree, using its id as the parent key.
    /// </summary>
    private void LoadTypesTree()
    {
        treeTaskTypes.Nodes.Clear();
        DataSet ds = null;

        ds = LibTaskTypeBR.GetTaskTypeNodes("");

        DataTreeNode nt = new DataTreeNode();
        nt.Text = Application["appactiontypeterm"].ToString();
         
        treeTaskTypes.Nodes.Add(nt);

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            DataTreeNode n = new DataTreeNode();
            n.Text = dr["sys_actiontype_id"].ToString();
            n.NavigateUrl = "javascript:window.opener.effect_actiontype('" + JsUrlArg(dr["sys_actiontype_id"].ToString()) + "','" + JsUrlArg(this.ViewState["element"].ToString()) + "');self.close();";

        nt.Nodes.Add(n);
        LoadSubTree(n.Text, n);


        }
        nt.ExpandChildren();
        nt.Selected = true;
    }

    private static string JsUrlArg(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "\\u0025");
    }

    /// <summary>
    /// Adds each child type under pNode and then recurses into it, so the tree depth follows the
    /// parent links in the data.
    /// </summary>
    private void LoadSubTree(string strParent, DataTreeNode pNode)
    {
        DataSet ds = null;
        ds = LibTaskTypeBR.GetTaskTypeNodes(strParent);
         
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            DataTreeNode n = new DataTreeNode();
            string strText = dr["sys_actiontype_id"].ToString(); 
            n.Text = strText;
            n.NavigateUrl = "javascript:window.opener.effect_actiontype('" + JsUrlArg(dr["sys_actiontype_id"].ToString()) + "','" + JsUrlArg(this.ViewState["element"].ToString()) + "');self.close();";

            pNode.Nodes.Add(n);
            LoadSubTree(strText, n);

            
        }

    }
}
