/*
 * Shows a pop-up tree of asset locations, where a click sends the location's full name back to the
 * opening window. On first load, it keeps the caller's "element" value in view state. For an end
 * user when company level is on, it also looks up that user's company. It then builds the tree by
 * recursion from parent id "0". Postbacks do not rebuild the tree. Each node link calls
 * window.opener.effect_awassetlocation(fullName, element) and then closes the pop-up.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.NavigationControls;

public partial class SelAWAssetLoc : System.Web.UI.Page
{
    /// <summary>
    /// Set only during first load. It stays empty for anyone who is not an end user, or when
    /// company level is off.
    /// </summary>
    public string strEUserCom = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);
        if (!IsPostBack)
        {
            ViewState["element"] = LayUtil.GetQueryString(Request, "element");
            hlClear.NavigateUrl = "javascript:window.opener.effect_awassetlocation('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";

            hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
            hlClose.ImageUrl = "Application_Images/24x24/cancel_icon_24px.png";

            if ((Convert.ToString(Session["Role"]) == "enduser") && (SysDA.GetSettingValue("appcompanylevel", Application) == "true"))
            {
                DataSet ds = UserDA.GetEUserInfo(Session["User"].ToString());
                if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
                {
                    // Only the first row of the user lookup is used. If there are no rows,
                    // strEUserCom stays empty.
                    strEUserCom = ds.Tables[0].Rows[0]["sys_company_id"].ToString();
                }
            }

            LoadLocTree();
            LayUtil.SetFont(form1, Application);
        }
    }

    /// <summary>
    /// Escapes the text as a JavaScript string, then writes "%" as "%25" so the browser's URL
    /// decoding of the javascript: link gives back the original text.
    /// </summary>
    private static string JsArg(string value)
    {
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "%25");
    }

    private void LoadLocTree()
    {
        DataTreeNode root = new DataTreeNode();
        root.Text = "Locations";
        treeLocs.Nodes.Add(root);

        // "0" is the parent id of top-level locations. Their children are loaded by each row's
        // _LOCATIONID.
        LoadSubTree(root, "0");
    }

    /// <summary>
    /// Recursive depth-first build: each row becomes a child of pNode, and its own subtree is
    /// loaded before the next sibling.
    /// </summary>
    private void LoadSubTree(DataTreeNode pNode, string strNodeId)
    {
        DataSet ds =  AssetDA.GetLocsByParent(strNodeId);
        if ((ds != null) && (ds.Tables.Count > 0))
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if ((Session["Role"].ToString() == "enduser") && (SysDA.GetSettingValue("appcompanylevel", Application) == "true"))
                {
                    // The filter applies only to rows whose parent node has Level 1, keeping those
                    // whose _NAME equals strEUserCom. For example, with company "A", only the "A"
                    // node and its subtree remain at that tier.
                    if (pNode.Level == 1) 
                        if (dr["_NAME"].ToString() != strEUserCom) continue;
                }

                DataTreeNode node = new DataTreeNode();
                node.Text = dr["_NAME"].ToString();
                // The node shows _NAME, but the opener receives _FULLNAME.
                node.NavigateUrl = "javascript:window.opener.effect_awassetlocation('" + JsArg(dr["_FULLNAME"].ToString()) + "','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
                    pNode.Nodes.Add(node);
                    LoadSubTree(node, dr["_LOCATIONID"].ToString());
                

            }
        }
    }

}
