/*
 * Shows a popup tree of request types and hands the chosen type back to the opener window or to a
 * follow-up selection page. On the first load, Page_Load copies the query-string options into
 * ViewState, then LoadTypesTree looks up the site and department managers and adds a root node
 * with one child per top-level type. LoadSubTree then recursively adds each type's descendants.
 * Each node's link depends on the calling page, the user's role, the type's solution popup count
 * and the auto-assign setting. The manager fields must be filled before any node is built, because
 * assignment types 1 and 2 copy them into the links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.NavigationControls;
public class SelReqType : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected WebDataTree treeReqTypes;
    protected Panel Panel1;
    protected HyperLink hlClear;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    /// <summary>
    /// Set by LoadTypesTree before the tree is built and read by both tree builders for rows whose
    /// assign type is 1 (strSiteManager) or 2 (strDeptManager); they stay empty when no id is given
    /// or the lookup finds no row.
    /// </summary>
    public string strSiteManager = "";
    public string strDeptManager = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // The login check runs before any query-string or ViewState work, on postbacks as well.
        LayUtil.CheckLogin(Session, Response);
        // The options and the tree are built only on the first request; postbacks reuse the values
        // stored in ViewState.
        if (!IsPostBack)
        {
            // ViewState keeps the caller's options for the life of the page; the tree builders
            // read them with ToString, so each key is set here even when the query string lacks
            // it.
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
        // The clear link calls the opener's effect_requesttype with an empty type, priority and
        // assignee, so the target element is reset, and then closes the popup.
        hlClear.NavigateUrl = @"javascript:window.opener.effect_requesttype('','','" + JsArg(ViewState["element"]) + @"','','');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        LayUtil.SetFont(form1, Application);
    }
    private static string JsArg(object value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(Convert.ToString(value)));
    }
    private void LoadTypesTree()
    {
        // Only the first row's user name is taken as the site manager.
        if (ViewState["siteid"].ToString() != "")
        {
            DataSet dSites = UserDA.GetSitesById(ViewState["siteid"].ToString());
            if (dSites != null && dSites.Tables.Count > 0 && dSites.Tables[0].Rows.Count > 0)
            {
                strSiteManager = dSites.Tables[0].Rows[0]["sys_site_username"].ToString();
            }
        }
        if (ViewState["sys_eusername"].ToString() != "")
        {
            DataSet dDept = EUserDA.GetDeptByEUser(ViewState["sys_eusername"].ToString());
            if (dDept != null && dDept.Tables.Count > 0 && dDept.Tables[0].Rows.Count > 0)
            {
                strDeptManager = dDept.Tables[0].Rows[0]["sys_eclient_username"].ToString();
            }
        }
        //Clear Nodes
        treeReqTypes.Nodes.Clear();
        //Get DataSet
        string strReqClass = ViewState["reqclass"].ToString();
        // The popupsolutions setting picks the query variant. A "0" setting, or an explicit
        // "false" for either solution element, forces variant "0"; otherwise the setting value "1"
        // or "2" is passed through. The empty third argument asks for top-level types only.
        string settingpopupsolution = SysDA.GetSettingValue("popupsolutions", Application);
        DataSet ds = null;
        if (settingpopupsolution == "0" || ViewState["solutionelement"].ToString().ToLower() == "false" || ViewState["solutiondescelement"].ToString().ToLower() == "false")
        {
            ds = RequestDA.GetReqTypeByClass(strReqClass, "0", "");
        }
        else if (settingpopupsolution == "1")
        {
            ds = RequestDA.GetReqTypeByClass(strReqClass, settingpopupsolution, "");
        }
        else if (settingpopupsolution == "2")
        {
            ds = RequestDA.GetReqTypeByClass(strReqClass, settingpopupsolution, "");
        }
        //Catalog Level
        DataTreeNode nCata = new DataTreeNode();
        nCata.Text = Application["apprequesttypeterm"].ToString();
        treeReqTypes.Nodes.Add(nCata);
        //Load Master Level
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            // Rows with a DenyCount other than "0" are left out of the tree, and so are their
            // descendants, because LoadSubTree is only reached for nodes that are added.
            if (ds.Tables[0].Rows[i]["DenyCount"].ToString() != "0")
            {
                continue;
            }
            string strAssignTo = "";
            // Assign type 1 uses the site manager, 2 the department manager and 3 the row's own
            // assignee; any other value leaves the assignee empty.
            string strAssignType=ds.Tables[0].Rows[i]["sys_requesttype_assigntype"].ToString();
            if( strAssignType== "1")//manager
            {
                strAssignTo = strSiteManager;
            }
            else if (strAssignType == "2")//department manager
            {
                strAssignTo = strDeptManager;
            }
            else if (strAssignType == "3")//person
            {
                strAssignTo = ds.Tables[0].Rows[i]["sys_requesttype_assignto"].ToString();
            }
            //Solutions
            string strSoluCount = "0";
            // End users and callers that pass blockpopup=true keep a count of "0", so for them a
            // node never leads to the solution pages.
            if (Session["Role"].ToString() != "enduser" && ViewState["blockpopup"].ToString() != "true")
            {
                strSoluCount = ds.Tables[0].Rows[i]["sys_solution_popupcount"].ToString();
            }
            //Add Node
            DataTreeNode nMaster = new DataTreeNode();
            // At the top level the node text is the full type id, which LoadSubTree later uses as
            // the parent prefix.
            nMaster.Text = ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString();
            // When the caller is the solution or problem page, the choice is always returned
            // directly to the opener, whatever the solution count.
            if (ViewState["from"].ToString() == "solution" || ViewState["from"].ToString() == "problem")
            {
                nMaster.NavigateUrl = @"javascript:window.opener.effect_requesttype('" + ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString() + @"','" + ds.Tables[0].Rows[i]["sys_priority_id"].ToString() + @"','" + JsArg(ViewState["element"]) + @"','" + strAssignTo + @"','');self.close()";
            }
            else if (strSoluCount != "0" && Session["Role"].ToString() != "enduser" && SysDA.GetSettingValue("appautoassignrequest", Application).Length >= 2 && SysDA.GetSettingValue("appautoassignrequest", Application).Substring(0, 2).ToLower() == "ap" && ViewState["forcenonext"].ToString() == "")
            {
                // Used when solutions exist, the user is not an end user, the auto-assign setting
                // begins with "ap" in any case (for example "AP load balancing group"), and
                // forcenonext is empty; the next page receives the type, priority and solution
                // count.
                nMaster.NavigateUrl = @"SelReqTypeEffect.aspx?element" + @"=" + HttpUtility.UrlEncode(ViewState["element"].ToString()) + @"&sys_eusername=" + HttpUtility.UrlEncode(ViewState["sys_eusername"].ToString()) + @"&siteid=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["siteid"])) + @"&requesttype_id=" + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString()) + @"&priority_id=" + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["sys_priority_id"].ToString()) + @"&popupsolutions=" + HttpUtility.UrlEncode(strSoluCount);
            }
            else if (strSoluCount != "0")
            {
                // Used when solutions exist but the auto-assign conditions above fail; this
                // top-level link passes the computed assignee but no priority.
                nMaster.NavigateUrl = @"SelReqTypeEffectSolu.aspx?element=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["element"])) + @"&requesttype_id=" + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString()) + @"&assignto=" + HttpUtility.UrlEncode(strAssignTo) + @"&solutionelement=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["solutionelement"]));
            }
            else
            {
                // With no solutions to show, a suggested group is looked up only for the two exact
                // lower-cased setting values below; any other setting sends an empty fifth
                // argument.
                string settingautoassign = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();
                string strAssignee = string.Empty;
                if (settingautoassign == "ap preference load balancing group")
                {
                    strAssignee = UserDA.GetReqTypeSuggestedGrp(nMaster.Text);
                }
                else if (settingautoassign == "ap load balancing group")
                {
                    strAssignee = UserDA.GetLoadSuggestedGrp();
                }


                nMaster.NavigateUrl = @"javascript:window.opener.effect_requesttype('" + ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString() + @"','" + ds.Tables[0].Rows[i]["sys_priority_id"].ToString() + @"','" + JsArg(ViewState["element"]) + @"','" + strAssignTo + @"','" + strAssignee + @"');self.close()";
            }
            // The node is attached before its children are loaded, so descendants hang under it in
            // id order.
            nCata.Nodes.Add(nMaster);
            //Load Sub-Categ Level
            LoadSubTree(nMaster.Text, nMaster);
        }
        // The root is expanded and selected, so the top-level types are visible when the popup
        // opens.
        nCata.Expanded = true;
        nCata.Selected = true;
    }
    /// <summary>
    /// Repeats the top-level logic for the types under strParent, running the query again with that
    /// parent id. Each added row recurses on its own full id, so the depth of the tree follows the
    /// depth of the id nesting.
    /// </summary>
    private void LoadSubTree(string strParent, DataTreeNode pNode)
    {
        DataSet ds = null;
        string strReqClass = ViewState["reqclass"].ToString();
        string settingpopupsolution = SysDA.GetSettingValue("popupsolutions", Application);
        if (settingpopupsolution == "0" || ViewState["solutionelement"].ToString().ToLower() == "false" || ViewState["solutiondescelement"].ToString().ToLower() == "false")
        {
            ds = RequestDA.GetReqTypeByClass(strReqClass, "0", strParent);
        }
        else if (settingpopupsolution == "1")
        {
            ds = RequestDA.GetReqTypeByClass(strReqClass, settingpopupsolution, strParent);
        }
        else if (settingpopupsolution == "2")
        {
            ds = RequestDA.GetReqTypeByClass(strReqClass, settingpopupsolution, strParent);
        }
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            if (ds.Tables[0].Rows[i]["DenyCount"].ToString() != "0")
            {
                continue;
            }
            string strAssignTo = "";
            string strAssignType = ds.Tables[0].Rows[i]["sys_requesttype_assigntype"].ToString();
            if (strAssignType == "1")//manager
            {
                strAssignTo = strSiteManager;
            }
            else if (strAssignType == "2")//department manager
            {
                strAssignTo = strDeptManager;
            }
            else if (strAssignType == "3")//person
            {
                strAssignTo = ds.Tables[0].Rows[i]["sys_requesttype_assignto"].ToString();
            }
            //Solutions
            string strSoluCount = "0";
            if (Session["Role"].ToString() != "enduser" && ViewState["blockpopup"].ToString() != "true")
            {
                strSoluCount = ds.Tables[0].Rows[i]["sys_solution_popupcount"].ToString();
            }
            //Add Node
            DataTreeNode nMaster = new DataTreeNode();
            if (ViewState["from"].ToString() == "solution" || ViewState["from"].ToString() == "problem")
            {
                nMaster.NavigateUrl = @"javascript:window.opener.effect_requesttype('" + ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString() + @"','" + ds.Tables[0].Rows[i]["sys_priority_id"].ToString() + @"','" + JsArg(ViewState["element"]) + @"','" + strAssignTo + @"','');self.close()";
            }
            else if (strSoluCount != "0" && Session["Role"].ToString() != "enduser" && SysDA.GetSettingValue("appautoassignrequest", Application).Length >= 2 && SysDA.GetSettingValue("appautoassignrequest", Application).Substring(0, 2).ToLower() == "ap" && ViewState["forcenonext"].ToString() == "")
            {
                nMaster.NavigateUrl = @"SelReqTypeEffect.aspx?element" + @"=" + HttpUtility.UrlEncode(ViewState["element"].ToString()) + @"&sys_eusername=" + HttpUtility.UrlEncode(ViewState["sys_eusername"].ToString()) + @"&siteid=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["siteid"])) + @"&requesttype_id=" + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString()) + @"&priority_id=" + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["sys_priority_id"].ToString()) + @"&popupsolutions=" + HttpUtility.UrlEncode(strSoluCount);
            }
            else if (strSoluCount != "0")
            {
                // Unlike the top-level link, a sub-level link to the solution page also passes the
                // row's priority.
                nMaster.NavigateUrl = @"SelReqTypeEffectSolu.aspx?element=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["element"])) + @"&sys_priority_id=" + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["sys_priority_id"].ToString()) + @"&requesttype_id=" + HttpUtility.UrlEncode(ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString()) + @"&assignto=" + HttpUtility.UrlEncode(strAssignTo) + @"&solutionelement=" + HttpUtility.UrlEncode(Convert.ToString(ViewState["solutionelement"]));
            }
            else
            {
                // Sub-level nodes without solutions send an empty suggested group; no auto-assign
                // lookup is done here.
                nMaster.NavigateUrl = @"javascript:window.opener.effect_requesttype('" + ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString() + @"','" + ds.Tables[0].Rows[i]["sys_priority_id"].ToString() + @"','" + JsArg(ViewState["element"]) + @"','" + strAssignTo + @"','');self.close()";
            }
            string strID = ds.Tables[0].Rows[i]["sys_requesttype_id"].ToString();
            // The label drops the parent id and the one separator character after it. For example,
            // with an 8-character parent id and a 16-character child id, Substring(9) leaves the
            // last 7 characters.
            nMaster.Text = strID.Substring(strParent.Length + 1);
            pNode.Nodes.Add(nMaster);
            //Load Sub-Categ Level
            LoadSubTree(strID, nMaster);
        }
    }
    /// <summary>
    /// Gives typed access to the request's profile through the default profile class.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// Gives typed access to the running application object as the site's global_asax class.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
