/*
 * A pop-up that lists cab groups as links; clicking one calls effect_cabgroup on the opener window
 * with the group, the opener's target element and, when the assigned user belongs to that group,
 * that user, then closes the pop-up. Query-string values are stored in ViewState on first load and
 * read from there on later requests. UpdateList runs on every request and builds htUserGrp, the
 * user/group membership map, which SetSuggestedGrp then uses on first load. The suggested group
 * follows the auto-assign setting, either walking up the request type's parents or falling back to
 * load balancing.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;

public partial class SelCabGrp : System.Web.UI.Page
{
    private DataSet dsAtGrp;
    public Hashtable htUserSite;
    /// <summary>
    /// Keys are "user/group", for example u1/g1, each mapped to "true"; UpdateList rebuilds it on
    /// every request.
    /// </summary>
    public Hashtable htUserGrp;    

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
        }
        // Must run before SetSuggestedGrp, which checks membership through the htUserGrp built
        // here.
        UpdateList();
        if (!IsPostBack)
        {
            SetSuggestedGrp();
        }
    }

    private void InitCtrl()
    {
        // element is passed back as the second argument of every effect_cabgroup call on this
        // page.
        this.ViewState["element"] = LayUtil.GetQueryString(Request, "element"); 
        this.ViewState["assignedto"] = LayUtil.GetQueryString(Request, "assignedto");
        this.ViewState["suggestgrp"] = LayUtil.GetQueryString(Request, "suggestgrp");       
        this.ViewState["requesttype"] = LayUtil.GetQueryString(Request, "requesttype");
        lbTTL.Text = "Select Cab Group";
        // The Clear link sends empty group and user values for the same element.
        hlClear.NavigateUrl = "javascript:window.opener.effect_cabgroup('','" + JsArg(this.ViewState["element"].ToString()) + "','');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";
    }

    private static string JsArg(string value)
    {
        // JavaScriptStringEncode escapes quotes and backslashes for a quoted script string. Each %
        // then becomes %25, because a javascript: URL is percent-decoded before it runs, so "50%"
        // reaches the script as 50% and is not read as an escape.
        return HttpUtility.JavaScriptStringEncode(value).Replace("%", "%25");
    }

    private bool UserInGrp(string strUser, string strGrp)
    {
        // Anything other than a stored "true" counts as not a member.
        if (htUserGrp[strUser + "/" + strGrp] != null && htUserGrp[strUser + "/" + strGrp].ToString() == "true")
            return true;
        else
            return false;
    }

    /////////////////////////
    //Grid view functionality
    /////////////////////////
    private void UpdateList()
    {
        dg.ClearDataSource();

        htUserGrp = new Hashtable();
        DataSet dsUserGrp = UserDA.GetUserCabGrps();
        foreach (DataRow dr in dsUserGrp.Tables[0].Rows)
        {
            htUserGrp.Add(dr["sys_username"].ToString() + "/" + dr["sys_cab"].ToString(), "true");
        }

        DataSet ds = UserDA.GetCabGrp();
        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Create group column
    /// </summary>
    private void CreateColumns()
    {
        // The Group column is added once. Its template is set again on every call, so each bind
        // builds fresh links for this page.
        TemplateDataField myField = (TemplateDataField)dg.Columns["Grpname"];
        if (myField == null)
        {
            TemplateDataField myField1 = new TemplateDataField();
            myField1.Key = "Grpname";
            myField1.Header.Text = "Group";
            dg.Columns.Add(myField1);
        }
        myField = (TemplateDataField)dg.Columns["Grpname"];
        myField.ItemTemplate = new GrpnameTemplate(this);
    }

    private void SetSuggestedGrp()
    {
        string suggestgrp = this.ViewState["suggestgrp"].ToString();
        // Only a query value of exactly "yes" shows the suggestion area.
        if (suggestgrp != "yes")
        {
            lbSuggestMsg.Visible = false;
            hlSuggested.Visible = false;
            return;
        }
        string strReqType = this.ViewState["requesttype"].ToString();
        if (strReqType == "")
        {
            lbSuggestMsg.Text = "No Suggestion";
            hlSuggested.Visible = false;
            return;
        }
        string sugUser = "";
        string sugGrp = "";
        string autoass = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();
        string strConOL = SysDA.GetSettingValue("appautoassigncontraintosite", Application);
        Hashtable htReqType = new Hashtable();
        DataSet dsReqType = RequestDA.GetReqTypeList();
        if (dsReqType != null && dsReqType.Tables.Count > 0)
        {
            foreach (DataRow dr in dsReqType.Tables[0].Rows)
            {
                htReqType.Add(dr["sys_requesttype_id"].ToString(), dr["sys_requesttypeparent_id"].ToString());
            }
        }
        // In the two preference modes, the request type's own suggested group is tried first, then
        // its parent's, and so on. For example, for type B with parent A, B gives no group so A is
        // tried. The walk ends at a type whose parent is empty or not in htReqType.
        if (autoass == "preference load balancing group" || autoass == "ap preference load balancing group")
        {
            string strRType = strReqType;
            while (strRType != "" && sugGrp == "")
            {
                sugGrp = UserDA.GetReqTypeSuggestedGrp(strRType);
                if (sugGrp != "")
                {
                    break;
                }
                if (htReqType[strRType] != null)
                {
                    strRType = htReqType[strRType].ToString();
                }
                else
                {
                    break;
                }
            }
            // If the chain gives nothing, load balancing is used only when the
            // appautoassigncontrainskills setting is "false".
            if (sugGrp == "")
            {
                if (SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
                {
                    sugGrp = UserDA.GetLoadSuggestedGrp();
                }
            }
        }
        if (sugGrp == "")
        {
            // Only the two plain load balancing modes reach the load-based group here; the
            // preference modes do not match these strings.
            if (autoass == "load balancing group" || autoass == "ap load balancing group")
            {
                sugGrp = UserDA.GetLoadSuggestedGrp();
            }
        }

        if (sugGrp != "")
        {
            // The assigned user is kept only when they are a member of the suggested group;
            // otherwise an empty user is passed.
            sugUser = this.ViewState["assignedto"].ToString();
            if (!UserInGrp(sugUser, sugGrp))
            {
                sugUser = "";
            }
            lbSuggestMsg.Text = "Suggested " + Application["appuserterm"] + " Group:";
            hlSuggested.Visible = true;
            // This link calls effect_cabgroup, as the grid and clear links do.
            hlSuggested.NavigateUrl = "javascript:window.opener.effect_cabgroup('" + JsArg(sugGrp) + "','" + JsArg(this.ViewState["element"].ToString()) + "','" + JsArg(sugUser) + "');self.close();";
            hlSuggested.Text = sugGrp;
        }
        else
        {
            lbSuggestMsg.Text = "No Suggestion";
            hlSuggested.Visible = false;
        }
    }

    private class GrpnameTemplate : ITemplate
    {
        private SelCabGrp pPage;
        public GrpnameTemplate(SelCabGrp page)
        {
            pPage = page;
        }

        public void InstantiateIn(Control container)
        {
            // Each link passes the assigned user only if that user is in this row's group;
            // otherwise the third argument is empty.
            string strGrp = ((DataRowView)((TemplateContainer)container).DataItem)["sys_cab"].ToString();

            string sugUser = pPage.ViewState["assignedto"].ToString();
            string strColor = "";
            if (pPage.UserInGrp(sugUser, strGrp))
            {
                strColor = sugUser;
            }
            HyperLink hl = new HyperLink();
            // Every value is run through JsArg before it goes into the script.
            hl.NavigateUrl = "javascript:window.opener.effect_cabgroup('" + SelCabGrp.JsArg(strGrp) + "','" + SelCabGrp.JsArg(pPage.ViewState["element"].ToString()) + "','" + SelCabGrp.JsArg(strColor) + "');self.close();";
            hl.Text = strGrp;
            container.Controls.Add(hl);
        }
    }    
}
