/*
 * Shows a popup list of groups the current user may pick from, plus an optional suggested group,
 * and returns the choice to the opener window's effect_analgroup script function. On first load
 * InitCtrl copies the query-string inputs into ViewState and reads the user's site-access flag.
 * UpdateList then runs on every request: it rebuilds the user-to-group lookup and rebinds the
 * grid. SetSuggestedGrp runs only on first load and relies on the ViewState values and on
 * htUserGrp, both filled by the two earlier steps. Each link passes the group, the element value
 * from the query string and, when that user belongs to the group, the assigned user.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Mail;

using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Shared.Render;
using Infragistics.UltraChart.Core.Graphics3D;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data.Primitives;
using Infragistics.UltraChart.Data.Series;
using Infragistics.UltraChart.Data.Processing;
using Infragistics.UltraChart.Shared;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;

using Infragistics.Web.UI;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework;


public partial class SelAnalGrp : System.Web.UI.Page
{
    private DataSet dsAtGrp;
    /// <summary>
    /// Lookup keyed "user/site" whose value is the string "true" for a matching pair; only
    /// UserAtSite reads it.
    /// </summary>
    public Hashtable htUserSite;
    /// <summary>
    /// Lookup keyed lower-cased user name, "/" and group name, holding "true". UpdateList rebuilds
    /// it on every request, and both the grid template and SetSuggestedGrp read it.
    /// </summary>
    public Hashtable htUserGrp;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLogin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
        }

        // Runs on postbacks too, because the grid's item template is assigned in code and is not
        // kept between requests.
        UpdateList();

        if (!IsPostBack)
        {
            // Must follow UpdateList, since the suggestion check calls UserInGrp, which reads the
            // htUserGrp table that UpdateList has just built.
            SetSuggestedGrp();
        }
    }

    private void InitCtrl()
    {
        // The query-string values are kept in ViewState so that postbacks and the grid templates
        // can read them after the first request.
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        ViewState["assignedto"] = LayUtil.GetQueryString(Request, "assignedto");
        ViewState["requesttype"] = LayUtil.GetQueryString(Request, "requesttype");
        ViewState["suggestgrp"] = LayUtil.GetQueryString(Request, "suggestgrp");
        ViewState["site"] = LayUtil.GetQueryString(Request, "site");

        lbTTL.Text = "Select " + Application["appuserterm"] + " Group";
        // Clear sends an empty group and an empty user, keeping only the element value, so the
        // opener can blank its field.
        hlClear.NavigateUrl = "javascript:window.opener.effect_analgroup('','" + JsUrlArg(ViewState["element"].ToString()) + "','');self.close();";
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if (dsUser != null && 
           dsUser.Tables.Count > 0 && 
           dsUser.Tables[0].Rows.Count > 0)
        {
            // This flag is later passed to GetAnalGrp_SelGrp to decide site filtering. When no
            // user row is found, it falls back to "0".
            ViewState["sys_analgroupaccesssite"] = dsUser.Tables[0].Rows[0]["sys_analgroupaccesssite"].ToString();
        }        
        else
        {
            ViewState["sys_analgroupaccesssite"] = "0";
        }

    }

    private static string JsUrlArg(string strValue)
    {
        // The value is first escaped for a quoted JavaScript literal, then percent-encoded,
        // because the browser URL-decodes a javascript: link before running it. For example, A'B
        // becomes A\'B and then A%5C%27B, which decodes back to A\'B inside the quotes. Null is
        // treated as empty.
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(strValue ?? ""));
    }

    private bool UserAtSite(string strUser, string strSite) 
    {
        // A missing key yields null, so the result is false. Only the exact string "true" counts
        // as a match.
        if (htUserSite[strUser + "/" + strSite] != null && htUserSite[strUser + "/" + strSite].ToString() == "true")
        {
            return true;
        }

        return false;
    }

    private bool UserInGrp(string strUser, string strGrp)
    {
        // The Hashtable compares keys case-sensitively. Callers therefore lower-case the user, as
        // UpdateList did when storing it, while group names must match exactly.
        if (htUserGrp[strUser + "/" + strGrp] != null && htUserGrp[strUser + "/" + strGrp].ToString() == "true")
        {
            return true;
        }

        return false;
    }

    private void UpdateList()
    {
        dg.ClearDataSource();
        DataSet dsData;

        htUserGrp = new Hashtable();
        dsData = UserDA.GetUserGrps();

        foreach (DataRow dr in dsData.Tables[0].Rows)
        {
            // Only user names are lower-cased here. Group names keep the case they have in the
            // data.
            htUserGrp[dr["sys_username"].ToString().ToLower() + "/" + dr["sys_analgroup"].ToString()] = "true";
        }

        dsData = UserDA.GetAnalGrp_SelGrp(Session["User"].ToString(),
                                          ViewState["sys_analgroupaccesssite"].ToString(),
                                          SysDA.GetSettingValue("appautoassigncontraintosite", Application),
                                          ViewState["site"].ToString());

        if (dsData != null && dsData.Tables.Count > 0)
        {
            foreach (DataRow dr in dsData.Tables[0].Rows)
            {
                // Each listed group's settings are fetched with one call per row.
                DataSet dsG = UserDA.GetGrpSetting(dr["sys_analgroup"].ToString());
               
                if (dsG != null && 
                    dsG.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drg in dsG.Tables[0].Rows)
                    {
                        // One setting row with sys_disabled "1" is enough to drop the group from
                        // the list. The break stops checking its remaining settings.
                        if (drg["sys_disabled"].ToString() == "1")
                        {
                            int i = dsData.Tables[0].Rows.IndexOf(dr);

                            dsData.Tables[0].Rows[i].Delete();
                            break;
                        }
                    }
                }
            }
        }

        // Columns and their template must be in place before DataBind, or the rows would render
        // without the group links.
        CreateColumns();

        dg.DataSource = dsData;
        dg.DataBind();

        LayUtil.SetFont(form1, Application);
    }

    private void CreateColumns()
    {
        TemplateDataField tdf1;
        // The column is looked up by key. It is null the first time, and later calls reuse the
        // column that already exists.
        tdf1 = (TemplateDataField)dg.Columns["Grpname"];

        if (tdf1 == null)
        {
            TemplateDataField mycolumn = new TemplateDataField();

            mycolumn.Key = "Grpname";
            mycolumn.Header.Text = "Group";
            dg.Columns.Add(mycolumn);
        }
        
        tdf1 = (TemplateDataField)dg.Columns["Grpname"];
        // The template is reassigned on every call so that it holds a reference to the current
        // page instance.
        tdf1.ItemTemplate = new GrpnameTemplate(this);
    }

    /// <summary>
    /// Renders each grid cell as a link that sends the row's group back to the opener and closes
    /// the popup.
    /// </summary>
    private class GrpnameTemplate : ITemplate
    {
        private SelAnalGrp pPage;

        public GrpnameTemplate(SelAnalGrp page)
        {
            pPage = page;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            TemplateContainer tc = (TemplateContainer)container;
            // The data item is a row view over the first table of the DataSet that UpdateList
            // bound.
            String strGrp = ((DataRowView)tc.DataItem)["sys_analgroup"].ToString();

            String strUser = pPage.ViewState["assignedto"].ToString();
            String strSel = "";

            // The assigned user is only passed back when that user belongs to this group. For
            // example, user "Bob" not in "Net" sends "Net" with an empty user.
            if (pPage.UserInGrp(strUser.ToLower(), strGrp))
            {
                strSel = strUser;
            }

            HyperLink hl = new HyperLink();
            hl.NavigateUrl = "javascript:window.opener.effect_analgroup('" + JsUrlArg(strGrp) + "','" + JsUrlArg(pPage.ViewState["element"].ToString()) + "','" + JsUrlArg(strSel) + "');self.close();";        
            hl.Text = strGrp;

            container.Controls.Add(hl);
        }
    }

    private void SetSuggestedGrp()
    {
        // Suggestions appear only when the query string has suggestgrp=yes. If no request type was
        // given, the page shows "No Suggestion" instead.
        if (ViewState["suggestgrp"].ToString() != "yes")
        {
            lbSuggestMsg.Visible = false;
            hlSuggested.Visible = false;
            return;
        }
        else
        {
            if (ViewState["requesttype"].ToString() == "")
            {
                lbSuggestMsg.Text = "No Suggestion";
                hlSuggested.Visible = false;
                return;
            }
        }

        //assignment
        String strSel = "";
        String strSugGrp = "";
        String strSite = ViewState["site"].ToString();

        // The auto-assign mode is lower-cased and compared against four fixed phrases. Any other
        // value leaves the suggestion empty.
        String sys_analgroupauto = SysDA.GetSettingValue("appautoassignrequest", Application).ToLower();        
        string strSiteConst = SysDA.GetSettingValue("appautoassigncontraintosite", Application);        

        // Maps each request type id to its parent id. Add throws if the same id appears twice.
        Hashtable ht = new Hashtable();
        DataSet dsRT = RequestDA.GetReqTypeList();
        if (dsRT != null && dsRT.Tables.Count > 0)
        {
            foreach (DataRow dr in dsRT.Tables[0].Rows)
            {
                ht.Add(dr["sys_requesttype_id"].ToString(), dr["sys_requesttypeparent_id"].ToString());
            }
        }


        // In the preference modes, the loop walks up the request type chain until a type yields a
        // group. For example, type B with parent A: B gives nothing, so A is tried. The loop ends
        // when an id has no parent entry or the parent id is "".
        if (sys_analgroupauto == "preference load balancing group" ||
           sys_analgroupauto == "ap preference load balancing group")
        {                       
            String strRT = ViewState["requesttype"].ToString();
            
            while (strRT != "" && strSugGrp == "")
            {
                // The site-restricted lookup is used only when a site was given and the constraint
                // setting is exactly "true".
                if (strSite != "" && strSiteConst == "true")
                {
                    strSugGrp = UserDA.GetReqTypeSuggestedGrpSiteRes(strRT, strSite);
                }
                else
                {
                    strSugGrp = UserDA.GetReqTypeSuggestedGrp(strRT);
                }

                if (strSugGrp != "") break;
                if (ht[strRT] != null)
                {
                    strRT = ht[strRT].ToString();
                }
                else
                {
                    break;
                }
            }                      

            // Falls back to plain load balancing only when the skills-constraint setting is
            // "false". Otherwise an unmatched type gives no suggestion.
            if (strSugGrp == "" &&
                SysDA.GetSettingValue("appautoassigncontrainskills", Application) == "false")
            {
                if (strSite != "" && strSiteConst == "true")
                {
                    strSugGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
                }
                else
                {
                    strSugGrp = UserDA.GetLoadSuggestedGrp();
                }
            }
        }        
    
        // Load-balancing modes reach here directly. Preference modes reach here only if nothing
        // was found above, and for them this branch does nothing.
        if (strSugGrp == "")
        {
            if (sys_analgroupauto == "load balancing group" ||
                sys_analgroupauto == "ap load balancing group")
            {
                if (strSite != "" && strSiteConst == "true")
                {
                    strSugGrp = UserDA.GetLoadSuggestedGrpSiteRes(strSite);
                }
                else
                {
                    strSugGrp = UserDA.GetLoadSuggestedGrp();
                }
            }                          
        }


        //display
        if (strSugGrp != "")
        {
            // The assigned user is pre-selected only if that user is a member of the suggested
            // group. Otherwise the link passes an empty user.
            strSel = ViewState["assignedto"].ToString();
            if (!UserInGrp(strSel.ToLower(), strSugGrp))
            {
                strSel = "";
            }

            lbSuggestMsg.Text = "Suggested " + Application["appuserterm"] + " Group:";
            hlSuggested.Visible = true;
            hlSuggested.NavigateUrl = "javascript:window.opener.effect_analgroup('" + JsUrlArg(strSugGrp) + "','" + JsUrlArg(ViewState["element"].ToString()) + "','" + JsUrlArg(strSel) + "');self.close();";
            hlSuggested.Text = strSugGrp;
        }
        else
        {
            lbSuggestMsg.Text = "No Suggestion";
            hlSuggested.Visible = false;
        }
    }
}
