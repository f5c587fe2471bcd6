/*
 * Serves a popup page for picking a site and sends the chosen site id back to the opener window.
 * On the first request, Page_Load copies query-string flags into ViewState and calls InitMyCtrl to
 * set up the title, the clear link and the company dropdown. It then calls UpdateList(text,
 * company) to choose a UserDA query from the user's role, the appcompanylevel setting and stored
 * access fields. CreateColumns adds the grid's template columns, and NameTemplate renders each row
 * as a link that calls window.opener.effect_site. The search button reruns the selection through
 * UpdateSearchList, using the company that ddCom_ValueChanged saved in Session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Data.SqlClient;
using System.Web.Profile;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebChart;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlTypes;

using Infragistics.Web.UI.GridControls;

using System.Web.Configuration;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls.Exporting;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Layout;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Core.Primitives;

public partial class SelSite : System.Web.UI.Page
{
    /// <summary>
    /// Holds the company id for the current request only, because the page instance is rebuilt on
    /// each request. It is "" on first load and is refilled from Session["CompID"] before a search.
    /// </summary>
    string strcompanyID = "";
    /// <summary>
    /// Set by NameTemplate while the grid binds its rows, to the id of the opener control the links
    /// target. Page_Load copies it into Session["CtrID"] when it is not empty.
    /// </summary>
    private string strpgelement = "";

    /// <summary>
    /// Result of the most recent list query; it stays null when no branch in the list methods
    /// matched.
    /// </summary>
    public DataSet ds;


    /// <summary>
    /// Runs the setup and first list load only on the initial GET, so ViewState keeps the
    /// query-string flags across postbacks. The add button check runs on every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // These three values must be stored before InitMyCtrl runs, because it and
            // NameTemplate read them with ToString.
            ViewState["SaveSite"] = LayUtil.GetQueryString(Request, "SaveSite");
            ViewState["CtrlID"] = LayUtil.GetQueryString(Request, "CtrlID");
            ViewState["Cancel"] = LayUtil.GetQueryString(Request, "Cancel");

            // InitMyCtrl also stores "element" and "sys_sited" in ViewState, and UpdateList needs
            // both, so it has to run first.
            InitMyCtrl();
            UpdatePanel1.Visible = true;
            lblsearch.Visible = false;
            lblsite.Visible = true;
            txtsite.Visible = true;
           
            // strcompanyID is still "" here, because no dropdown event has fired on the first
            // load. The list is therefore filtered only by the site textbox text.
            UpdateList(txtsite.Text, strcompanyID);
        }

        // This is only non-empty when a grid bind earlier in this same request ran
        // NameTemplate.InstantiateIn, because the field starts as "" on every request.
        if (strpgelement != "")
            Session["CtrID"] = strpgelement;

        // Reads every user row and shows the add button only when one row's sys_username equals
        // the session user. With no session user the button keeps its markup visibility, since
        // this code never hides it.
        string strsql = "select * from [user]";
        DataSet dsrole = LayUtilDA.GetDSSQL(strsql);
        if (dsrole.Tables.Count > 0)
        {
            foreach (DataRow dr in dsrole.Tables[0].Rows)
            {
                if (Session["user"] != null && dr["sys_username"].ToString() == Session["user"].ToString())
                {
                    ImgAdd.Visible = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sets up the controls that do not depend on the grid data. It also copies "element" and
    /// "sys_sited" from the query string into ViewState for later requests.
    /// </summary>
    private void InitMyCtrl()
    {
        lbTTL.Text = "Select " + Application["appsiteterm"];


        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        ViewState["sys_sited"] = LayUtil.GetQueryString(Request, "sys_sited");

        // The Clear link passes an empty site id to effect_site so the opener clears its field.
        // The target is CtrlID when Cancel or SaveSite is "true" and element otherwise, the same
        // rule the row links use.
        if (ViewState["Cancel"].ToString() == "true" || ViewState["SaveSite"].ToString() == "true")
        {
            hlClear.NavigateUrl = "javascript:window.opener.effect_site('','" + ScriptArg(ViewState["CtrlID"]) + "');self.close();";
        }
        else
        {
            hlClear.NavigateUrl = "javascript:window.opener.effect_site('','" + ScriptArg(ViewState["element"].ToString()) + "');self.close();";
        }
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";


        // Company selection is shown only when the appcompanylevel setting is exactly "true".
        // Otherwise the label and dropdown are hidden and the list methods skip ddCom.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            lbCompany.Text = "Select " + Application["appcompanyterm"];

            DataSet comDS = UserDA.GetCompanies();
            DropDownItem newItem;
            // A blank item with value "0" comes first. Each company id that follows is used as
            // both its text and its value.
            newItem = new DropDownItem("", "0");
            ddCom.Items.Add(newItem);
            foreach (DataRow dr in comDS.Tables[0].Rows)
            {
                newItem = new DropDownItem(dr["sys_company_id"].ToString(), dr["sys_company_id"].ToString());
                ddCom.Items.Add(newItem);
            }
            // Preselects the blank "0" item, so the company-level lookups that read
            // ddCom.SelectedItem get "0" until the user picks a company.
            ddCom.SelectedValue = "0";
        }
        else
        {
            lbCompany.Visible = false;
            ddCom.Visible = false;

        }

        

    }
    /// <summary>
    /// Makes a value safe to embed inside a single-quoted argument of a javascript: URL.
    /// JavaScriptStringEncode escapes quotes and backslashes, and EscapeDataString then
    /// percent-encodes the result. The browser decodes the URL before it runs the script. A null
    /// value becomes "" through Convert.ToString.
    /// </summary>
    private static string ScriptArg(object value)
    {
        return Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(Convert.ToString(value)));
    }

    /// <summary>
    /// Chooses the site query from the session user alone, with no search text, then binds the
    /// grid. Anonymous sessions get GetComSites(""). End users are limited by their stored site,
    /// eclient or company fields. Other roles are limited by sys_reqaccesssite, and when company
    /// level is on, by the dropdown or sys_sited.
    /// </summary>
    private void UpdateList()
    {

        dg.ClearDataSource();

        ds = null;
        // With no logged-in user, every site is listed through GetComSites with an empty company
        // id.
        if (Session["User"] == null)
        {
            ds = UserDA.GetComSites("");
        }
        else 
        {
            // Session["Role"] is read without a null check, so any logged-in session must also
            // have a role set.
            if (Session["Role"].ToString() == "enduser")
            {
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    DataSet dsEUser = UserDA.GetEUserInfo(Session["User"].ToString());

                    if ((dsEUser != null) && (dsEUser.Tables.Count > 0) && (dsEUser.Tables[0].Rows.Count > 0))
                    {
                        string strAccess = dsEUser.Tables[0].Rows[0]["sys_siteid"].ToString();

                        // For an end user, sys_siteid takes precedence, then sys_eclient_id, then
                        // sys_company_id. Only the first non-empty one of these is used to scope
                        // the list.
                        if (strAccess == "")
                        {
                            string strEclient = dsEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();

                            if (strEclient == "")
                            {
                                string strCompID = dsEUser.Tables[0].Rows[0]["sys_company_id"].ToString();
                                ds = UserDA.GetComSites(strCompID);
                            }
                            else
                            {
                                string strEclientArray = strEclient;

                                // Only the part before the first "/" is used. For example,
                                // "ABC/DEF" gives IndexOf 3 and Substring(0,3) = "ABC". A value
                                // without "/" is passed through whole.
                                int intPosition = strEclient.IndexOf("/");
                                if (intPosition != -1)
                                {
                                    strEclientArray = strEclient.Substring(0, intPosition);
                                }
                                ds = UserDA.GetComSites(strEclientArray);
                            }
                        }
                        else
                        {
                            // Unlike the eclient case, a sys_siteid without "/" leaves ds null, so
                            // the grid stays cleared and is not rebound.
                            int intPosition = strAccess.IndexOf("/");
                            if (intPosition != -1)
                            {
                                string strAccessArray = strAccess.Substring(0, intPosition);

                                ds = UserDA.GetComSites(strAccessArray);

                            }
                        }


                    }

                }
                else
                {
                    ds = UserDA.GetComSites("");
                }
            }
            else
            {
                string strCom = "";

                // sys_reqaccesssite is read from the database once per page lifetime and then
                // cached in ViewState for postbacks. If the user row is missing, strCom stays ""
                // and nothing is cached.
                if (ViewState["sys_reqaccesssite"] == null)
                {
                     
                    DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
                    
                    if ((dsUser != null) && (dsUser.Tables.Count > 0) && (dsUser.Tables[0].Rows.Count > 0))
                    {
                        strCom = dsUser.Tables[0].Rows[0]["sys_reqaccesssite"].ToString();
                        ViewState["sys_reqaccesssite"] = strCom;
                    }
                    
                   

                }
                else
                {
                    strCom = ViewState["sys_reqaccesssite"].ToString();
                }



                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                        // A sys_sited value from the query string drives one lookup by that input.
                        // It is then reset to "" so later refreshes fall back to the company
                        // dropdown.
                        if (ViewState["sys_sited"] != "")
                        {

                            ds = UserDA.GetComSitesByInputval(ViewState["sys_sited"].ToString());
                            ViewState["sys_sited"] = "";
                            
                        }
                        else
                        {
                            // A sys_reqaccesssite of "1" restricts the list to the user's own
                            // sites in the selected company through GetUserComSites. Any other
                            // value lists all of that company's sites.
                            if (strCom == "1")
                            {
                                ds = UserDA.GetUserComSites(ddCom.SelectedItem.Value, Session["User"].ToString());
                            }
                            else
                            {
                                ds = UserDA.GetComSites(ddCom.SelectedItem.Value);
                            }
                        }
               
                }
                else
                { 
                    if (strCom =="1")
                    {
                        ds = UserDA.GetUserComSites(Session["User"].ToString());
                    }
                    else
                    {
                        ds = UserDA.GetComSites("");
                    }
                }
            }
        }

        // Columns are created just before binding, so the templates see the current ViewState
        // flags. The font is applied again after DataBind because the binding adds new row
        // controls.
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {

                CreateColumns();

                dg.DataSource = ds;
                dg.DataBind();


                LayUtil.SetFont(form1, Application);
            }
        }
    }



    /// <summary>
    /// Runs the search button's query. The branching matches UpdateList, but it uses the
    /// GetCompAndSitesByInputval and GetSitesByInputval lookups with the typed site text and the
    /// saved company id. The grid is only rebound when a query returned a DataSet with at least one
    /// table.
    /// </summary>
    private void UpdateSearchList(string strsiteid, string companyid)
    {

        dg.ClearDataSource();

        ds = null;

        if (Session["User"] == null)
        {
            ds = UserDA.GetComSites("");
        }
        else
        {
            if (Session["Role"].ToString() == "enduser")
            {
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    DataSet dsEUser = UserDA.GetEUserInfo(Session["User"].ToString());

                    if ((dsEUser != null) && (dsEUser.Tables.Count > 0) && (dsEUser.Tables[0].Rows.Count > 0))
                    {
                        string strAccess = dsEUser.Tables[0].Rows[0]["sys_siteid"].ToString();

                        if (strAccess == "")
                        {
                            string strEclient = dsEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();

                            if (strEclient == "")
                            {
                                string strCompID = dsEUser.Tables[0].Rows[0]["sys_company_id"].ToString();
                                ds = UserDA.GetComSites(strCompID);
                            }
                            else
                            {
                                string strEclientArray = strEclient;

                                int intPosition = strEclient.IndexOf("/");
                                if (intPosition != -1)
                                {
                                    strEclientArray = strEclient.Substring(0, intPosition);
                                }
                                ds = UserDA.GetComSites(strEclientArray);
                            }
                        }
                        else
                        {
                            int intPosition = strAccess.IndexOf("/");
                            if (intPosition != -1)
                            {
                                string strAccessArray = strAccess.Substring(0, intPosition);


                                // With no search text and no company, the dropdown is set to "1"
                                // and the end user's scoped site list is shown. The
                                // non-short-circuit & is harmless here because both operands are
                                // plain string comparisons.
                                if (strsiteid == "" & companyid == "")
                                {
                                    ddCom.SelectedValue = "1";
                                    ds = UserDA.GetComSites(strAccessArray);
                                }


                                // When either filter is given, the end user's company part from
                                // before the "/" replaces the saved company id as the company
                                // filter.
                                if (strsiteid != "" || companyid != "")
                                {

                                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                                    {
                                        ds = UserDA.GetCompAndSitesByInputval(strsiteid, strAccessArray);
                                    }
                                    else
                                    {
                                        ds = UserDA.GetSitesByInputval(strsiteid);
                                    }

                                }
                            }
                        }


                    }

                }
                else
                {
                    // An end user without company level gets the filters passed straight to the
                    // input lookup. With company level, strsiteid and companyid are passed as
                    // given.
                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        ds = UserDA.GetCompAndSitesByInputval(strsiteid, companyid);
                    }
                    else
                    {
                        ds = UserDA.GetSitesByInputval(strsiteid);
                    }
                }
            }
            else
            {
                string strCom = "";

                if (ViewState["sys_reqaccesssite"] == null)
                {
                    DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());

                    if ((dsUser != null) && (dsUser.Tables.Count > 0) && (dsUser.Tables[0].Rows.Count > 0))
                    {
                        strCom = dsUser.Tables[0].Rows[0]["sys_reqaccesssite"].ToString();
                        ViewState["sys_reqaccesssite"] = strCom;
                    }

                }
                else
                {
                    strCom = ViewState["sys_reqaccesssite"].ToString();
                }


                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                        // A restricted user ("1") never reaches the filtered query here. They
                        // always get GetUserComSites for the dropdown company, and the typed site
                        // text is not used.
                        if (strCom != "1" && (strsiteid != "" || companyid != ""))
                        {
                            ds = UserDA.GetCompAndSitesByInputval(strsiteid, companyid);
                        }
                        else
                        {
                            if (strCom == "1")
                            {
                                ds = UserDA.GetUserComSites(ddCom.SelectedItem.Value, Session["User"].ToString());
                            }
                            else
                            {
                                // This branch is only reached when appcompanylevel is "true", so
                                // the GetCompAndSitesByInputval call below is the one that runs.
                                // Empty filters also reset the dropdown to "1".
                                if (strsiteid == "" & companyid == "")
                                {
                                    ddCom.SelectedValue = "1";
                                }
                                    
                                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                                {
                                    ds = UserDA.GetCompAndSitesByInputval(strsiteid, companyid);
                                }
                                else
                                {
                                    ds = UserDA.GetSitesByInputval(strsiteid);
                                }
                            }
                        }

                    
                }

                else
                {
                    if (strCom == "1")
                    {
                        ds = UserDA.GetUserComSites(Session["User"].ToString());
                    }
                    else
                    {

                        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                        {
                            ds = UserDA.GetCompAndSitesByInputval(strsiteid, companyid);
                        }
                        else
                        {
                            ds = UserDA.GetSitesByInputval(strsiteid);
                        }
                    }
                }
            }
        }


        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                CreateColumns();

                dg.DataSource = ds;
                dg.DataBind();

               LayUtil.SetFont(form1, Application);
            }
        }
    }

    

    /// <summary>
    /// Runs the initial-load query. It keeps the same role and access branching as UpdateSearchList
    /// but calls the *Load variants, GetComSitesByInputvalLoad and GetSitesByInputvalLoad.
    /// Page_Load calls it with the textbox text and an empty company id.
    /// </summary>
    private void UpdateList(string strsiteid, string companyid)
    {
       
        dg.ClearDataSource();

        ds = null;

        if (Session["User"] == null)
        {
            ds = UserDA.GetComSites("");
        }
        else
        {
            if (Session["Role"].ToString() == "enduser")
            {
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    DataSet dsEUser = UserDA.GetEUserInfo(Session["User"].ToString());

                    if ((dsEUser != null) && (dsEUser.Tables.Count > 0) && (dsEUser.Tables[0].Rows.Count > 0))
                    {
                        string strAccess = dsEUser.Tables[0].Rows[0]["sys_siteid"].ToString();

                        if (strAccess == "")
                        {
                            string strEclient = dsEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();

                            if (strEclient == "")
                            {
                                string strCompID = dsEUser.Tables[0].Rows[0]["sys_company_id"].ToString();
                                ds = UserDA.GetComSites(strCompID);
                            }
                            else
                            {
                                string strEclientArray = strEclient;

                                int intPosition = strEclient.IndexOf("/");
                                if (intPosition != -1)
                                {
                                    strEclientArray = strEclient.Substring(0, intPosition);
                                }
                                ds = UserDA.GetComSites(strEclientArray);
                            }
                        }
                        else
                        {
                            int intPosition = strAccess.IndexOf("/");
                            if (intPosition != -1)
                            {
                                string strAccessArray = strAccess.Substring(0, intPosition);

                                if (strsiteid == "" & companyid == "")
                                {
                                    ddCom.SelectedValue = "1";
                                    ds = UserDA.GetComSites(strAccessArray);

                                }



                                // A filtered end-user load passes the company part from before the
                                // "/" as the company. The site-only lookup ignores company
                                // entirely.
                                if (strsiteid != "" || companyid != "")
                                {
                                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                                    {
                                        ds = UserDA.GetComSitesByInputvalLoad(strsiteid, strAccessArray);
                                    }
                                    else
                                    {
                                        ds = UserDA.GetSitesByInputvalLoad(strsiteid);
                                    }

                                }

                            }
                        }


                    }

                }
                else
                {
                    // End users without company level always go through GetComSitesByInputvalLoad,
                    // even though company is off. On first load companyid is "".
                    ds = UserDA.GetComSitesByInputvalLoad(strsiteid, companyid);
                }
            }
            else
            {
                string strCom = "";
           
                if (ViewState["sys_reqaccesssite"] == null)
                {

                    DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
                    
                   
                    
                    if ((dsUser != null) && (dsUser.Tables.Count > 0) && (dsUser.Tables[0].Rows.Count > 0))
                    {
                        strCom = dsUser.Tables[0].Rows[0]["sys_reqaccesssite"].ToString();
                        ViewState["sys_reqaccesssite"] = strCom;
                    }
                }
                else
                {
                    strCom = ViewState["sys_reqaccesssite"].ToString();
                }

                
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                        // Any non-empty filter goes straight to the Load lookup, even for
                        // restricted users. Only unfiltered loads consult strCom.
                        if (strsiteid != "" || companyid != "")
                        {
                            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                            {
                                
                                ds = UserDA.GetComSitesByInputvalLoad(strsiteid, companyid);
                            }
                            else
                            {
                                ds = UserDA.GetSitesByInputvalLoad(strsiteid);
                            }

                        }

                        else
                        {
                            if (strCom == "1")
                            {
                                ds = UserDA.GetUserComSites(ddCom.SelectedItem.Value, Session["User"].ToString());
                            }
                            else
                            {
                                
                                if (strsiteid == "" & companyid == "")
                                {
                                    ddCom.SelectedValue = "1";
                                }

                                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                                {
                                    ds = UserDA.GetComSitesByInputvalLoad(strsiteid, companyid);
                                }
                                else
                                {
                                    ds = UserDA.GetSitesByInputvalLoad(strsiteid);
                                }
                            }
                        }

                    
                }

                else
                {
                        if (strCom == "1")
                        {
                            ds = UserDA.GetUserComSites(Session["User"].ToString());
                        }
                        else
                        {
                            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                            {
                                ds = UserDA.GetComSitesByInputvalLoad(strsiteid, companyid);
                            }
                            else
                            {
                                ds = UserDA.GetSitesByInputvalLoad(strsiteid);
                            }    
                        }
                    
                }
            }

        }


        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                CreateColumns();

                dg.DataSource = ds;
                dg.DataBind();
               
                LayUtil.SetFont(form1, Application);
            }
        }
    }

   

    /// <summary>
    /// Item template for the grid's Company and Site columns. It renders one hyperlink per row that
    /// returns the row's sys_siteid to the opener and closes the popup. The mode string decides the
    /// link text: "Company" shows the company name, "SiteOnly" shows the raw id, and any other
    /// value shows the site name.
    /// </summary>
    class NameTemplate : ITemplate
    {
        SelSite pPage;
        string strComorSite;

        public NameTemplate(SelSite page, string name)
        {
            pPage = page;
            strComorSite = name;
        }

        public void InstantiateIn(Control container)
        {
          
           
          // Each row's DataItem is a DataRowView of the bound DataSet, so every query used by the
          // list methods must return a sys_siteid column.
          string  strsiteid = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)(container)).DataItem)["sys_siteid"].ToString();
          

         string strrr;
            if(strComorSite == "Company")
            {
                strrr = UserDA.GetComNameFrmSiteId(strsiteid);
                string strsiteID = strsiteid;

                // The id with escaped quotes is used only to build the control ID. For example,
                // "A'1" gives ID "CompanyA\'1", while the link and text use the unchanged copy in
                // strsiteID.
                if (strsiteid.Contains("'"))
                {
                    strsiteid = strsiteid.Replace("'", @"\'");
                   
                }

                HyperLink  hl = new HyperLink();

                // Uses the same target choice as the Clear link: CtrlID when Cancel or SaveSite is
                // "true", otherwise element.
                if (pPage.ViewState["Cancel"].ToString() == "true" || pPage.ViewState["SaveSite"].ToString() == "true")
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + ScriptArg(strsiteID) + "','" + ScriptArg(pPage.ViewState["CtrlID"]) + "');self.close();";

                }
                else
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + ScriptArg(strsiteID) + "','" + ScriptArg(pPage.ViewState["element"].ToString()) + "');self.close();";

                }



                // In the Company and Site modes strpgelement is always set to element, whichever
                // target the link uses. Only SiteOnly sets it to the chosen target.
                pPage.strpgelement = pPage.ViewState["element"].ToString();


                hl.Text = HttpUtility.HtmlEncode(strrr);
                hl.ID = "Company" + strsiteid;
                container.Controls.Add(hl);

            }
            else if (strComorSite == "SiteOnly")
            {
                string strsiteID = strsiteid;

                if (strsiteid.Contains("'"))
                {
                    strsiteid = strsiteid.Replace("'", @"\'");

                }

                HyperLink hl = new HyperLink();

                if (pPage.ViewState["Cancel"].ToString() == "true" || pPage.ViewState["SaveSite"].ToString() == "true")
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + ScriptArg(strsiteID) + "','" + ScriptArg(pPage.ViewState["CtrlID"]) + "');self.close();";
                    pPage.strpgelement = pPage.ViewState["CtrlID"].ToString();
                }
                else
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + ScriptArg(strsiteID) + "','" + ScriptArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                    pPage.strpgelement = pPage.ViewState["element"].ToString();
                }


                // HtmlEncode keeps ids containing markup characters from being rendered as HTML in
                // the link text.
                hl.Text = HttpUtility.HtmlEncode(strsiteID);
                hl.ID = "SiteOnly" + strsiteid;
                container.Controls.Add(hl);

            }
            else
            {
                // Any mode other than "Company" or "SiteOnly" makes one GetSiteNameFrmSiteId
                // lookup per row to get the display name.
                strrr = UserDA.GetSiteNameFrmSiteId(strsiteid);
                string strsiteID = strsiteid;

                if (strsiteid.Contains("'"))
                {
                    strsiteid = strsiteid.Replace("'", @"\'");
                    
                }

                HyperLink hl = new HyperLink();

                if (pPage.ViewState["Cancel"].ToString() == "true" || pPage.ViewState["SaveSite"].ToString() == "true")
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + ScriptArg(strsiteID) + "','" + ScriptArg(pPage.ViewState["CtrlID"]) + "');self.close();";

                }
                else
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + ScriptArg(strsiteID) + "','" + ScriptArg(pPage.ViewState["element"].ToString()) + "');self.close();";

                }



                pPage.strpgelement = pPage.ViewState["element"].ToString();

                hl.Text = HttpUtility.HtmlEncode(strrr);
                hl.ID = "Site" + strsiteid;
                container.Controls.Add(hl);
           
            }

            
        }
    }  


    /// <summary>
    /// Builds the grid's template columns so they match the appcompanylevel setting. It reuses a
    /// column that already has the same key rather than adding a duplicate, and it always assigns a
    /// fresh NameTemplate.
    /// </summary>
    private void CreateColumns()
    {
        // Any setting value other than "false" shows both columns, unlike the == "true" checks
        // used elsewhere. With the setting unset, this method shows Company and Site while
        // InitMyCtrl hides the dropdown.
        if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
        { 


            // FromKey returns null on the first bind, and the column is created then. On later
            // binds the existing column is found again.
            TemplateDataField tf = (TemplateDataField)dg.Columns.FromKey("Company");
            if (tf == null)
            {
                tf = new TemplateDataField();
                tf.Key = "Company";
                tf.Header.Text = Application["appcompanyterm"].ToString();
                tf.CssClass = "Col_Left";
                dg.Columns.Add(tf);
            }

            // The lookup is repeated so tf is the column that actually sits in the grid, whether
            // it was found or just added.
            tf = (TemplateDataField)dg.Columns.FromKey("Company");
            tf.ItemTemplate = new NameTemplate(this, "Company");



            tf = (TemplateDataField)dg.Columns.FromKey("Site");

            if (tf == null)
            {
                tf = new TemplateDataField();
                tf.Key = "Site";
                tf.Header.Text = Application["appsiteterm"].ToString();
                tf.CssClass = "Col_Left";
                dg.Columns.Add(tf);
            }

            tf = (TemplateDataField)dg.Columns.FromKey("Site");
            tf.ItemTemplate = new NameTemplate(this, "Site");

        }
        else
        {
            TemplateDataField tf = (TemplateDataField)dg.Columns.FromKey("Site");

            if (tf == null)
            {
                tf = new TemplateDataField();
                tf.Key = "Site";
                tf.Header.Text = Application["appsiteterm"].ToString();
                tf.CssClass = "Col_Left";
                dg.Columns.Add(tf);
            }

            tf = (TemplateDataField)dg.Columns.FromKey("Site");
            tf.ItemTemplate = new NameTemplate(this, "SiteOnly");
            
        }
    }






    /// <summary>
    /// Saves the selected company in Session because the strcompanyID field does not survive to the
    /// request where the search button fires.
    /// </summary>
    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        strcompanyID = ddCom.SelectedValue.ToString();
        Session["CompID"] = strcompanyID;
    }
   
    
    /// <summary>
    /// The row handler is attached in OnInit so it is in place before any DataBind that happens
    /// during Page_Load.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);

        dg.InitializeRow +=
           new InitializeRowEventHandler(dg_InitializeRow);
    }

    /// <summary>
    /// Reapplies LayUtil.SetFont to the whole form each time the grid initializes a row.
    /// </summary>
    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Passes the current element to the add-site page in both Session and the query string, so
    /// that page can target the same opener control.
    /// </summary>
    protected void ImgAdd_Click(object sender, ImageClickEventArgs e)
    {
        Session["CtrID"] = ViewState["element"].ToString();  
        Response.Redirect("UGSiteInfo.aspx?Addsite=true&element="+ViewState["element"].ToString());
    }

   
    /// <summary>
    /// Rebuilds the list from the search textbox and the company saved in Session.
    /// </summary>
    protected void imgbtnsearchprv_Click(object sender, ImageClickEventArgs e)
    {
        UpdatePanel1.Visible = true;

        // Convert.ToString turns a missing Session["CompID"] into "". UpdateSearchList treats that
        // as no company filter.
        strcompanyID = Convert.ToString(Session["CompID"]);
            UpdateSearchList(txtsite.Text, strcompanyID);
    }
}
