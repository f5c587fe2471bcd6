/*
 * An ASP.NET pop-up page that lists the groups the logged-in user may pick from and sends the
 * chosen group back to the opener window by calling its effect_analgroup function with group,
 * element and assignee, then closing itself. On the first request, query-string values go into
 * ViewState and the user's group-access-site flag is read. Every request rebuilds the grid from
 * the data layer, skips disabled groups and creates one link per row through a nested template.
 * That template and the suggestion logic both check membership in a hashtable that UpdateList
 * fills. Also on the first request only, a suggested group may be found from request-type
 * preferences or from load balancing, depending on application settings.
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
using Infragistics.Web.UI.GridControls;  

public partial class SelAnalGrp : System.Web.UI.Page
{
    /// <summary>
    /// Grid source rebuilt by UpdateList on every request; rows of disabled groups are deleted from
    /// it before binding.
    /// </summary>
    DataSet dsAtGrp;
    public Hashtable htUserSite;
    /// <summary>
    /// Keys are "lowercased username/group" with the value "true"; UpdateList rebuilds it before
    /// binding, because GrpnameTemplate reads it while rows are created.
    /// </summary>
    public Hashtable htUserGrp;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        if (!IsPostBack)
        {
            // ViewState keeps these values across postbacks, so they are read once; UpdateList
            // depends on ViewState["site"] and ["sys_analgroupaccesssite"], so this must run
            // first.
            InitCtrl();
        }

        // Runs on postbacks too, because the grid's column template is created in code and has to
        // be attached again on each request.
        UpdateList();

        if (!IsPostBack)
        {
            // Needs htUserGrp, which UpdateList has just filled.
            SetSuggestedGrp();
        }         

    }

    private void InitCtrl()
    {
        this.ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        this.ViewState["assignedto"] = LayUtil.GetQueryString(Request, "assignedto");
        this.ViewState["requesttype"] = LayUtil.GetQueryString(Request, "requesttype");
        this.ViewState["suggestgrp"] = LayUtil.GetQueryString(Request, "suggestgrp");
        this.ViewState["site"] = LayUtil.GetQueryString(Request, "site");

        lbTTL.Text = "Select " + Application["appuserterm"] + " Group";

        // Clear sends an empty group and an empty assignee, passing only the element back.
        hlClear.NavigateUrl = "javascript:window.opener.effect_analgroup('','" + JsArg(this.ViewState["element"].ToString()) + "','');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {
            this.ViewState["sys_analgroupaccesssite"] = dsUser.Tables[0].Rows[0]["sys_analgroupaccesssite"].ToString();
        }
        else
        {
            // No user row means an access flag of "0".
            this.ViewState["sys_analgroupaccesssite"] = "0";
        }
    }



    private static string JsArg(string strValue)
    {
        // Escapes text for a single-quoted JavaScript literal, then turns % into %25, because a
        // javascript: URL is percent-decoded before it runs; "50%" becomes "50%25", which decodes
        // back to "50%". Null is treated as an empty string.
        return HttpUtility.JavaScriptStringEncode(strValue ?? "").Replace("%", "%25");
    }

    private bool UserAtSite(string strUser, string strSite)
    {
        if (htUserSite[strUser + "/" + strSite] != null && htUserSite[strUser + "/" + strSite].ToString() == "true")
            return true;
        else
            return false;
    }

    private bool UserInGrp(string strUser, string strGrp)
    {
        // True only when the exact key holds "true"; the username must be passed lowercased to
        // match the keys, but the group name is compared as stored.
        if (htUserGrp[strUser + "/" + strGrp] != null && htUserGrp[strUser + "/" + strGrp].ToString() == "true")
            return true;
        else
            return false;
    }

    private void UpdateList()
    {        
        dg.ClearDataSource();

        htUserGrp = new Hashtable();
        DataSet dsT = UserDA.GetUserGrps();
        foreach (DataRow rowT in dsT.Tables[0].Rows)
        {
            // Only the username is lowercased; the group part keeps its case.
            htUserGrp[rowT["sys_username"].ToString().ToLower() + "/" + rowT["sys_analgroup"].ToString()] = "true";
        }

        dsAtGrp = UserDA.GetAnalGrp_SelGrp(Session["User"].ToString(), this.ViewState["sys_analgroupaccesssite"].ToString(), SysDA.GetSettingValue("appautoassigncontraintosite", Application), this.ViewState["site"].ToString());
     
        if (dsAtGrp != null && dsAtGrp.Tables.Count > 0)
        {
            foreach (DataRow row in dsAtGrp.Tables[0].Rows)
            {
                DataSet dsGrpSetting = UserDA.GetGrpSetting(row["sys_analgroup"].ToString());
                if (dsGrpSetting != null && dsGrpSetting.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow rowG in dsGrpSetting.Tables[0].Rows)
                    { 
                        // Any one settings row with sys_disabled "1" deletes the group's row from
                        // the grid source.
                        if (rowG["sys_disabled"].ToString() == "1")
                        {
                            int irow = dsAtGrp.Tables[0].Rows.IndexOf(row);
                            dsAtGrp.Tables[0].Rows[irow].Delete();
                        }
                    }

                }
            }
        }

        // The column and its template must exist before DataBind creates the rows.
        CreateColumns();
        dg.DataSource = dsAtGrp;
        dg.DataBind();           

        LayUtil.SetFont(this.form1, Application);

    }

    private void CreateColumns()
    {

        TemplateDataField templateFieldGrpname = (TemplateDataField)dg.Columns["Grpname"];
        if (templateFieldGrpname == null)
        {
            templateFieldGrpname = new TemplateDataField();
            templateFieldGrpname.Key = "Grpname";            
            templateFieldGrpname.Header.Text = "Group";            
            // The column is added only once, keyed "Grpname"; on later requests the lookup finds
            // it.
            dg.Columns.Add(templateFieldGrpname);
        }

        templateFieldGrpname = (TemplateDataField)dg.Columns["Grpname"];
        // Sets a new template object on each call, so every request's links use this page
        // instance.
        templateFieldGrpname.ItemTemplate = new GrpnameTemplate(this);

    } 

    private class GrpnameTemplate : System.Web.UI.ITemplate
    {
        private SelAnalGrp pPage;

        public GrpnameTemplate(SelAnalGrp page)
        {
            pPage = page;        
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {

            // Each data item is a DataRowView of the bound table; the link text and argument come
            // from its sys_analgroup.
            string strGrp = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_analgroup"].ToString();                      

            string strAT = pPage.ViewState["assignedto"].ToString();
            string strATTrimmed = "";
            // The incoming assignee is passed on only if they belong to this row's group;
            // otherwise the opener gets an empty assignee.
            if (pPage.UserInGrp(strAT.ToLower(), strGrp))
            {
                strATTrimmed = strAT;
            }
         
            HyperLink strGrpnameLink = new HyperLink();
            strGrpnameLink.NavigateUrl = "javascript:window.opener.effect_analgroup('" + JsArg(strGrp) + "','" + JsArg(pPage.ViewState["element"].ToString()) + "','" + JsArg(strATTrimmed) + "');self.close();";
            strGrpnameLink.Text = strGrp;
            container.Controls.Add(strGrpnameLink);       
        }
    }

    private void SetSuggestedGrp()
    {
        string sSuggestGrp = this.ViewState["suggestgrp"].ToString();
        // Anything other than exactly "yes" hides the suggestion controls.
        if (sSuggestGrp != "yes")
        {
            lbSuggestMsg.Visible = false;
            hlSuggested.Visible = false;
            return;
        }
        string strReqType = this.ViewState["requesttype"].ToString();
        if (strReqType == "")
        {
            // The message label stays visible with "No Suggestion" when no request type is given.
            lbSuggestMsg.Text = "No Suggestion";
            hlSuggested.Visible = false;
            return;
        }

        string strAT = "";        
        string strSuggestedGrp = "";
        string strSite = this.ViewState["site"].ToString();
        string sSetting = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();
        string sContraintosite = SysDA.GetSettingValue("appautoassigncontraintosite", Application);

        Hashtable htReqTypeParent = new Hashtable();
        DataSet dsReqTypeList = RequestDA.GetReqTypeList();
        if (dsReqTypeList != null && dsReqTypeList.Tables.Count > 0)
        {
            foreach (DataRow row in dsReqTypeList.Tables[0].Rows)
            {
                // Maps each request type id to its parent id; Add throws if an id repeats.
                htReqTypeParent.Add(row["sys_requesttype_id"].ToString(), row["sys_requesttypeparent_id"].ToString());
            }            
        }

        #region "Analyst Group Suggestion"
        // Preference modes try the request type and then each ancestor in turn. For example, type
        // 12 with parent 5 looks up 12, then 5, and stops at the first group found or when a
        // parent is missing or empty.
        if (sSetting == "preference load balancing group" || sSetting == "ap preference load balancing group")
        {
            string strCurrReqType = strReqType;
            while (strCurrReqType != "" && strSuggestedGrp == "")
            {
                // The site-restricted lookup is used only when a site is given and the setting is
                // exactly "true".
                if (strSite != "" && sContraintosite == "true")
                {
                    strSuggestedGrp = UserDA.GetReqTypeSuggestedGrpSiteRes(strCurrReqType, strSite);
                }
                else
                {
                    strSuggestedGrp = UserDA.GetReqTypeSuggestedGrp(strCurrReqType);
                }
                if (strSuggestedGrp != "")
                {
                    break;
                }
                else
                {
                    if (htReqTypeParent[strCurrReqType] != null)
                    {
                        strCurrReqType = htReqTypeParent[strCurrReqType].ToString();
                    }
                    else
                        break;
                }
            }

            // Falls back to load balancing only when the skills-constraint setting is exactly
            // "false".
            if (strSuggestedGrp == "" && SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
            {
                if (strSite != "" && sContraintosite == "true")
                {
                    strSuggestedGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
                }
                else
                {                 
                    strSuggestedGrp = UserDA.GetLoadSuggestedGrp();
                }
            }
        }

        // Load-balancing modes; the preference path above may already have set a group, in which
        // case this is skipped.
        if (strSuggestedGrp == "" && (sSetting == "load balancing group" || sSetting == "ap load balancing group"))
        {
            if (strSite != "" && sContraintosite == "true")
            {
                strSuggestedGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
            }
            else
            {
                strSuggestedGrp = UserDA.GetLoadSuggestedGrp();
            }
        }

        if (strSuggestedGrp != "")
        {
            // reassure the suggested assigned to is on the list
                strAT = this.ViewState["assignedto"].ToString();
                // Keeps the assignee only if they are a member of the suggested group; otherwise
                // the group is suggested without one.
                if (!UserInGrp(strAT.ToLower(), strSuggestedGrp))
                {
                    strAT = "";
                }
        }

        if (strSuggestedGrp != "")
        {
            lbSuggestMsg.Text = "Suggested " + Application["appuserterm"] + " Group:";           
            hlSuggested.Visible = true;
            // The link hands the suggested group, the element and the checked assignee to the
            // opener.
            hlSuggested.NavigateUrl = "javascript:window.opener.effect_analgroup('" + JsArg(strSuggestedGrp) + "','" + JsArg(this.ViewState["element"].ToString()) + "','" + JsArg(strAT) + "');self.close();";
            hlSuggested.Text = strSuggestedGrp;
        }
        else
        {
            lbSuggestMsg.Text = "No Suggestion";
            hlSuggested.Visible = false;
        }
        #endregion

    }
   
}
