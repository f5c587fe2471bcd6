/*
 * Runs a popup picker that shows change request types as a tree built from their slash-style
 * paths. Each node links to a javascript: URL that calls effect_chgreqtype on the opener window
 * with the type, the target element, the approval status, the assign type and the assignee, and
 * then closes the popup. The Clear link calls the same function with empty values. The type passed
 * in the query string is preselected and its parents are expanded.
 */
using System;
using System.Web.Profile;
using ASP;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Data.SqlClient;


public partial class SelChgReqType : System.Web.UI.Page
{
    new protected DefaultProfile Profile
    {
        get { return HttpContext.Current.Profile as DefaultProfile; }
    }

    new protected global_asax ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance as global_asax;
        }
    }

    public string strSiteManager = "";
    public string strDeptManager = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        if (IsPostBack == true) return;

        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        ViewState["sys_change_requesttype_id"] = LayUtil.GetQueryString(Request, "sys_change_requesttype_id");

        LoadTypesTree();

        InitMyCtrl();
    }

    private void InitMyCtrl()
    {
        lbTTL.Text = "Select Change Request Type";

        // Clearing passes an empty type, "Pending" approval status, "-1" assign type and an empty
        // assignee.
        hlClear.NavigateUrl = "javascript:window.opener.effect_chgreqtype('','" + ScriptArg(ViewState["element"]) + "','Pending','-1','');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";

        LayUtil.SetFont(form1, Application);
    }

    private void LoadTypesTree()
    {
        treeChgReqTypes.Nodes.Clear();
        //-------------------------------------
        // create node
        //-------------------------------------
        RadTreeNode item = new RadTreeNode();
        // A fixed root node with an empty value holds all top-level types.
        item.Text = "Change Request Type";
        item.Value = "";
        treeChgReqTypes.Nodes.Add(item);

        DataSet ds2;

        ds2 = LibChgReqTypeDA.GetChgReqTypeNodes("");
        LoadSubTree("", item);
        item.Expanded = true;
    }

    /// <summary>
    /// Recursively adds the children of strParent. Value keeps the full path, which is also the
    /// parent key for the next level, and Text drops the parent path and one separator character.
    /// </summary>
    private void LoadSubTree(string strParent, RadTreeNode pNode)
    {
        DataSet ds = LibChgReqTypeDA.GetChgReqTypeNodes(strParent);
        RadTreeNode item;
        string strPath;
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            item = new RadTreeNode();

            strPath = row["sys_change_requesttype_id"].ToString();
            item.Value = strPath;

            if (strParent != "")
                item.Text = strPath.Substring(strParent.Length + 1);
            else
                item.Text = strPath;

            pNode.Nodes.Add(item);

            item.NavigateUrl = "javascript:window.opener.effect_chgreqtype('" + ScriptArg(item.Value) + "','" +
                ScriptArg(ViewState["element"]) + "','" + ScriptArg(row["sys_approvalstatus"]) + "','" +
                ScriptArg(row["sys_change_requesttype_assigntype"]) + "','" + ScriptArg(row["sys_change_requesttype_assignto"]) + "');self.close();";


            // The node matching the incoming type id is selected, and its ancestors are expanded
            // so it is visible.
            if (ViewState["sys_change_requesttype_id"].ToString() == item.Value)
            {
                item.Selected = true;
                item.ExpandParentNodes();
                item.Expanded = true;
            }
            LoadSubTree(strPath, item);
        }
    }

    private static string ScriptArg(object value)
    {
        // JavaScriptStringEncode escapes quotes and backslashes for the single-quoted script
        // literal, and EscapeDataString percent-encodes the result because it sits inside a
        // javascript: URL.
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(Convert.ToString(value)));
    }
}
