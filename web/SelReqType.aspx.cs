/*
 * Shows a pop-up tree of request types for one request class, built once on the first load from
 * query values that are kept in ViewState. LoadTypesTree first looks up the site and department
 * manager names. It then adds each top-level type under a single root node and calls LoadSubTree,
 * which recurses through the child types. Each node's link either calls
 * window.opener.effect_requesttype with the type, priority, element, assignee and group and then
 * closes the window, or moves on to SelReqTypeEffect.aspx or SelReqTypeEffectSolu.aspx. Which link
 * is used depends on the "from" value, the user's role, the popup count and the auto-assign
 * setting.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Infragistics.WebUI.UltraWebTab;
using Infragistics.Web.UI.NavigationControls;

public partial class SelReqType : System.Web.UI.Page
{
    /// <summary>
    /// Filled from the first row of the site lookup and used as the assignee for assign type "1".
    /// It stays empty when no siteid is given or no row is found.
    /// </summary>
    public string strSiteManager = "";
    /// <summary>
    /// Filled from the first row of the department lookup for sys_eusername and used as the
    /// assignee for assign type "2".
    /// </summary>
    public string strDeptManager = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        if (!IsPostBack)
        {
            // The query values are kept in ViewState so they are still available on postbacks. The
            // tree is built only on the first request.
            ViewState["element"] = LayUtil.GetQueryString(Request, "element");
            ViewState["solutionelement"] = LayUtil.GetQueryString(Request, "solutionelement");
            ViewState["solutiondescelement"] = LayUtil.GetQueryString(Request, "solutiondescelement");
            ViewState["reqclass"] = LayUtil.GetQueryString(Request, "reqclass");
            ViewState["forcenonext"] = LayUtil.GetQueryString(Request, "forcenonext");
            ViewState["siteid"] = LayUtil.GetQueryString(Request, "siteid");
            ViewState["sys_eusername"] = LayUtil.GetQueryString(Request, "sys_eusername");
            ViewState["blockpopup"] = LayUtil.GetQueryString(Request, "blockpopup");
            ViewState["from"] = LayUtil.GetQueryString(Request, "from");

            LoadTypesTree();
            InitMyCtrl();
        }
    }
    private void InitMyCtrl()
    {
        lbTTL.Text = "Select " + Application["apprequesttypeterm"].ToString();

        // Clear passes only the element to the opener, with empty type, priority, assignee and
        // group, and then closes the pop-up.
        hlClear.NavigateUrl = "javascript:window.opener.effect_requesttype('','','" + JsArg(ViewState["element"]) + "','','');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// JavaScriptStringEncode escapes the value for use inside a single-quoted JavaScript literal.
    /// EscapeDataString then percent-encodes it because it sits in a javascript: URL, which the
    /// browser decodes before running. For example, "a b" becomes "a%20b" and runs as "a b". A null
    /// value becomes "" through Convert.ToString.
    /// </summary>
    private static string JsArg(object value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(Convert.ToString(value)));
    }
    private void LoadTypesTree()
    {
        DataSet ds;
        if (ViewState["siteid"].ToString() != "")
        {
            ds = UserDA.GetSitesById(ViewState["siteid"].ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                strSiteManager = ds.Tables[0].Rows[0]["sys_site_username"].ToString();
            }
        }
        DataSet ds1;
        if (ViewState["sys_eusername"].ToString() != "")
        {
            ds1 = UserDA.GetDeptByEUser(ViewState["sys_eusername"].ToString());
            if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
            {
                strDeptManager = ds1.Tables[0].Rows[0]["sys_eclient_username"].ToString();
            }
        }
        this.treeReqTypes.Nodes.Clear();

        string sClass = ViewState["reqclass"].ToString();
        string strPopupsolutions = SysDA.GetSettingValue("popupsolutions", Application);
        DataSet treeReqList = null;
        // When the setting is "0" or either solution element is forced to "false", types are
        // fetched with "0". The values "1" and "2" are passed through unchanged. Any other setting
        // leaves treeReqList null, and the loop below then throws NullReferenceException.
        if (strPopupsolutions == "0" || ViewState["solutionelement"].ToString().ToLower() == "false" || ViewState["solutiondescelement"].ToString().ToLower() == "false")
        {
            treeReqList = RequestDA.GetReqTypeByClass(sClass, "0", "");
        }
        else if (strPopupsolutions == "1")
        {
            treeReqList = RequestDA.GetReqTypeByClass(sClass, strPopupsolutions, "");
        }
        else if (strPopupsolutions == "2")
        {
            treeReqList = RequestDA.GetReqTypeByClass(sClass, strPopupsolutions, "");
        }

        // One root node, titled with the request-type term, holds every top-level type. It is
        // expanded and selected after the loop.
        DataTreeNode parentNode = new DataTreeNode();
        parentNode.Text = Application["apprequesttypeterm"].ToString();
        this.treeReqTypes.Nodes.Add(parentNode);

        foreach (DataRow dr in treeReqList.Tables[0].Rows)
        {
            // Rows with a nonzero DenyCount are skipped, and so are their descendants, because
            // LoadSubTree is called only for nodes that were added.
            if (dr["DenyCount"].ToString() != "0") continue;

            string strAssignTo = "";
            string strAssignType = dr["sys_requesttype_assigntype"].ToString();

            // Assign type "1" uses the site manager, "2" the department manager and "3" the row's
            // own assignee. Any other type leaves the assignee empty.
            if (strAssignType == "1") strAssignTo = strSiteManager;
            else if (strAssignType == "2") strAssignTo = strDeptManager;
            else if (strAssignType == "3") strAssignTo = dr["sys_requesttype_assignto"].ToString();

            // The popup count stays "0" for end users or when blockpopup is "true". A count of "0"
            // sends the node to a direct opener call below.
            string popupcount = "0";
            if (Session["Role"].ToString() != "enduser") {
                if (ViewState["blockpopup"].ToString() != "true") {
                    popupcount = dr["sys_solution_popupcount"].ToString();
                }
            }

            DataTreeNode childNode = new DataTreeNode();
            // Top-level node text is the full type id, which LoadSubTree uses as the parent
            // prefix.
            childNode.Text = dr["sys_requesttype_id"].ToString();
            // When the page is opened from a solution or a problem, nodes always call the opener
            // directly and pass an empty group.
            if (ViewState["from"].ToString() == "solution" || ViewState["from"].ToString() == "problem")
            {
                childNode.NavigateUrl = "javascript:window.opener.effect_requesttype('" + JsArg(dr["sys_requesttype_id"]) + "','"
                    + JsArg(dr["sys_priority_id"]) + "','" + JsArg(ViewState["element"]) + "','" + JsArg(strAssignTo) + "','');self.close()";
            }
            else
            {
                // The effect page is used only when solutions would pop up and the auto-assign
                // setting begins with "ap". A value shorter than two characters skips the
                // Substring through the Length check. Top-level and child nodes need a nonzero
                // popup count to get here.
                if (popupcount != "0" && Session["Role"].ToString() != "enduser"
                && SysDA.GetSettingValue("appautoassignrequest",Application).Length >= 2
                && SysDA.GetSettingValue("appautoassignrequest",Application).Substring(0,2).ToLower() == "ap"
                && ViewState["forcenonext"].ToString() == "")
                {
                    // Every value is URL-encoded into the query string, so the next page receives
                    // the element, requester, site, type, priority and popup count.
                    childNode.NavigateUrl = "SelReqTypeEffect.aspx?element=" + HttpUtility.UrlEncode(ViewState["element"].ToString()) + "&sys_eusername="+ HttpUtility.UrlEncode(ViewState["sys_eusername"].ToString()) + "&siteid="+ HttpUtility.UrlEncode(Convert.ToString(ViewState["siteid"]))+ "&requesttype_id="+ HttpUtility.UrlEncode(dr["sys_requesttype_id"].ToString()) + "&priority_id=" + HttpUtility.UrlEncode(dr["sys_priority_id"].ToString())+ "&popupsolutions="+ HttpUtility.UrlEncode(popupcount);
                }
                else if (popupcount != "0")
                {
                    // At this level, the solutions link carries the element, type id, assignee and
                    // solution element, with no priority.
                    childNode.NavigateUrl = "SelReqTypeEffectSolu.aspx?element=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["element"]))
                        + "&requesttype_id=" + HttpUtility.UrlEncode(dr["sys_requesttype_id"].ToString()) + "&assignto=" + HttpUtility.UrlEncode(strAssignTo) + "&solutionelement=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["solutionelement"]));
                }
                else
                {
                    // A group is suggested only when the lower-cased setting exactly matches one
                    // of these two phrases. Otherwise an empty group is passed as the fifth
                    // argument.
                    string appautoassignrequest = SysDA.GetSettingValue("appautoassignrequest",Application).ToLower();
                    string strGroup = string.Empty;
                    if (appautoassignrequest == "ap preference load balancing group")
                    {
                        strGroup = UserDA.GetReqTypeSuggestedGrp(childNode.Text);
                    }
                    else if (appautoassignrequest == "ap load balancing group")
                    {
                        strGroup = UserDA.GetLoadSuggestedGrp();
                    }
                    childNode.NavigateUrl = "javascript:window.opener.effect_requesttype('" + JsArg(dr["sys_requesttype_id"]) + "','"
                    + JsArg(dr["sys_priority_id"]) + "','" + JsArg(ViewState["element"]) + "','" + JsArg(strAssignTo) + "','" + JsArg(strGroup) + "');self.close()";
                }
            }

            parentNode.Nodes.Add(childNode);

            // Recursion starts from the full id, so each level fetches its children by that
            // prefix.
            LoadSubTree(childNode.Text, childNode);
        }

        parentNode.Expanded = true;
        parentNode.Selected = true;
    }

    /// <summary>
    /// Fetches the children of strParent with the same setting rules as the top level and adds each
    /// allowed row under pNode. It recurses until a type has no child rows, so the tree's depth
    /// follows the data.
    /// </summary>
    private void LoadSubTree(string strParent,DataTreeNode pNode)
    {
        DataSet treeSubList = null;
        string sClass = ViewState["reqclass"].ToString();
        string strPopupsolutions = SysDA.GetSettingValue("popupsolutions", Application);
        if (strPopupsolutions == "0" || ViewState["solutionelement"].ToString().ToLower() == "false" || ViewState["solutiondescelement"].ToString().ToLower() == "false")
        {
            // This branch passes "0", so a forced "false" element filters children the same way
            // as the top level.
            treeSubList = RequestDA.GetReqTypeByClass(sClass, "0", strParent);
        }
        else if (strPopupsolutions == "1")
        {
            treeSubList = RequestDA.GetReqTypeByClass(sClass, strPopupsolutions, strParent);
        }
        else if (strPopupsolutions == "2")
        {
            treeSubList = RequestDA.GetReqTypeByClass(sClass, strPopupsolutions, strParent);
        }

        // Here too, a popupsolutions value other than "0", "1" or "2" leaves treeSubList null.
        foreach (DataRow dr in treeSubList.Tables[0].Rows)
        {
            if (dr["DenyCount"].ToString() != "0") continue;

            string strAssignTo = "";
            string strAssignType = dr["sys_requesttype_assigntype"].ToString();

            if (strAssignType == "1") strAssignTo = strSiteManager;
            else if (strAssignType == "2") strAssignTo = strDeptManager;
            else if (strAssignType == "3") strAssignTo = dr["sys_requesttype_assignto"].ToString();

            string popupcount = "0";
            if (Session["Role"].ToString() != "enduser") {
                if (ViewState["blockpopup"].ToString() != "true") {
                    popupcount = dr["sys_solution_popupcount"].ToString();
                }
            }

            DataTreeNode childNode = new DataTreeNode();

            if (ViewState["from"].ToString() == "solution" || ViewState["from"].ToString() == "problem")
            {
                childNode.NavigateUrl = "javascript:window.opener.effect_requesttype('" + JsArg(dr["sys_requesttype_id"]) + "','"
                    + JsArg(dr["sys_priority_id"]) + "','" + JsArg(ViewState["element"]) + "','" + JsArg(strAssignTo) + "','');self.close()";
            }
            else
            {
                // This is the same SelReqTypeEffect test as at the top level, applied to each
                // child row.
                if (popupcount != "0" && Session["Role"].ToString() != "enduser"
                && SysDA.GetSettingValue("appautoassignrequest", Application).Length >= 2
                && SysDA.GetSettingValue("appautoassignrequest", Application).Substring(0, 2).ToLower() == "ap"
                && ViewState["forcenonext"].ToString() == "")
                {
                    childNode.NavigateUrl = "SelReqTypeEffect.aspx?element=" + HttpUtility.UrlEncode(ViewState["element"].ToString()) + "&sys_eusername=" + HttpUtility.UrlEncode(ViewState["sys_eusername"].ToString()) + "&siteid=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["siteid"])) + "&requesttype_id=" + HttpUtility.UrlEncode(dr["sys_requesttype_id"].ToString()) + "&priority_id=" + HttpUtility.UrlEncode(dr["sys_priority_id"].ToString()) + "&popupsolutions=" + HttpUtility.UrlEncode(popupcount);
                }
                else if (popupcount != "0")
                {
                    // Unlike the top-level link, the child link also passes sys_priority_id.
                    childNode.NavigateUrl = "SelReqTypeEffectSolu.aspx?element=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["element"]))
                        + "&sys_priority_id=" + HttpUtility.UrlEncode(dr["sys_priority_id"].ToString()) + "&requesttype_id=" + HttpUtility.UrlEncode(dr["sys_requesttype_id"].ToString()) + "&assignto=" + HttpUtility.UrlEncode(strAssignTo) + "&solutionelement=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["solutionelement"]));
                }
                else
                {
                    // Child nodes never pass a suggested group, even when the auto-assign setting
                    // names one.
                    childNode.NavigateUrl = "javascript:window.opener.effect_requesttype('" + JsArg(dr["sys_requesttype_id"]) + "','"
                    + JsArg(dr["sys_priority_id"]) + "','" + JsArg(ViewState["element"]) + "','" + JsArg(strAssignTo) + "','');self.close()";
                }
            }

            string strVal =  dr["sys_requesttype_id"].ToString();
            // The shown text drops the parent id and one following character. With parent
            // "Hardware" (8 characters), the id "Hardware.Printer" gives Substring(9), which is
            // "Printer". An id shorter than the parent length plus one throws
            // ArgumentOutOfRangeException.
            childNode.Text = strVal.Substring(strParent.Length + 1);
             
            pNode.Nodes.Add(childNode);

            // The full id, not the shortened text, becomes the next parent prefix.
            LoadSubTree(strVal, childNode);
        }
    }
}
