/*
 * Runs a popup that lists sites, or companies with their sites, and hands the picked site id back
 * to the opener window through its effect_site script function. On the first load, Page_Load
 * copies the query flags into ViewState, InitMyCtrl builds the clear link and the company
 * dropdown, and UpdateList chooses a data set from the session user, the role and the
 * appcompanylevel setting. The search button later reruns that choice through UpdateSearchList,
 * using the company kept in Session["CompID"]. Both list methods end in CreateColumns and
 * DataBind, where NameTemplate cells read the page's ViewState to build one link per row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;

public partial class SelSite : System.Web.UI.Page
{
    /// <summary>
    /// Company filter for one request only. It starts empty on every load and is set by
    /// ddCom_ValueChanged or by the search click from Session["CompID"].
    /// </summary>
    private string strcompanyID = "";
    /// <summary>
    /// Per request. NameTemplate writes it while rows bind, and Page_Load copies it into
    /// Session["CtrID"].
    /// </summary>
    private string strpgelement="";  
    /// <summary>
    /// Last data set bound to the grid. Each list method resets it to null first, so a branch that
    /// loads nothing leaves it null and binding is skipped.
    /// </summary>
    public DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The query string is read only inside this block, so postbacks depend on the values kept
        // in ViewState.
        if (!IsPostBack)
        {
            // These are stored before InitMyCtrl, which calls ToString on Cancel and SaveSite and
            // uses CtrlID for the clear link.
            ViewState["SaveSite"] = LayUtil.GetQueryString(Request, "SaveSite");
            ViewState["CtrlID"] = LayUtil.GetQueryString(Request, "CtrlID");
            ViewState["Cancel"] = LayUtil.GetQueryString(Request, "Cancel");
            // InitMyCtrl has to run before UpdateList: it fills element and the company dropdown,
            // which UpdateList and the row templates read.
            InitMyCtrl();
            UpdatePanel1.Visible = true;
            lblsearch.Visible = false;
            lblsite.Visible = true; txtsite.Visible = true;
            // strcompanyID is still empty here, so the first list is not narrowed by a company
            // from the dropdown.
            UpdateList(txtsite.Text, strcompanyID);
        }
        // Runs on every load, postbacks included. On the first load the grid was bound just above,
        // so this copies the element value the templates stored during binding, when one was stored.
        if (strpgelement != "")
            Session["CtrID"] = strpgelement;
        // The add button is shown only when the session user equals some sys_username in the user
        // table, and the loop stops at the first match. With no session user nothing matches and
        // the button keeps its markup visibility.
        string sSQL = "select * from [user]";
        DataSet dSet = LayUtilDA.GetDSSQL(sSQL);
        if (dSet.Tables.Count > 0)
        {
            foreach (DataRow row in dSet.Tables[0].Rows)
            {
                if (Session["user"] != null)
                {
                    if (row["sys_username"].ToString() == Session["user"].ToString())
                    {
                        ImgAdd.Visible = true;
                        break;
                    }
                }
            }
        }
        string sSQL1 = "select *from [setting] where sys_setting_name = 'appcompanylevel'";
        DataSet dSet1 = LayUtilDA.GetDSSQL(sSQL1);
        if (dSet1.Tables.Count > 0)
        {
            foreach (DataRow row in dSet1.Tables[0].Rows)
            {
                if (row["sys_setting_value"].ToString() == "false")
                {
                }
                else
                {
                    if (ViewState["sys_sited"] != "")
                    {
                    }
                    else
                    {
                        if (ViewState["sys_sited"] != "")
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Initialise controls
    /// </summary>
    private void InitMyCtrl()
    {
        // Titles use the site and company terms configured in Application state.
        lbTTL.Text = "Select " + Application["appsiteterm"];

        // element names the opener control that receives the picked site when neither Cancel nor
        // SaveSite is "true".
        ViewState["element"] = LayUtil.GetQueryString(Request, "element");
        ViewState["sys_sited"] = LayUtil.GetQueryString(Request, "sys_sited");
        // The clear link sends an empty site id to the opener. The target is CtrlID when the
        // Cancel or SaveSite flag is "true", otherwise element, which is the same rule the row
        // links follow.
        if (ViewState["Cancel"].ToString() == "true" || ViewState["SaveSite"].ToString() == "true")
        {
            hlClear.NavigateUrl = "javascript:window.opener.effect_site('','" + JsArg(ViewState["CtrlID"]) + "');self.close();";
        }
        else
        {
            hlClear.NavigateUrl = "javascript:window.opener.effect_site('','" + JsArg(ViewState["element"].ToString()) + "');self.close();";
        }
        hlClear.ImageUrl = "Application_Images/24x24/clear_icon_24px.png";
        hlClear.Text = "Clear";

        //...................Set label for company----------------------
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            // In company mode the dropdown gets a blank first item with value "0", then one item
            // per company whose text and value are both sys_company_id. It starts on "0", so
            // SelectedItem is set for the list methods.
            lbCompany.Text ="Select " +Application["appcompanyterm"];
            DropDownItem ddItem;

            DataSet ds = UserDA.GetCompanies();
            ddItem = new DropDownItem("", "0");
            ddCom.Items.Add(ddItem);
            
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                ddItem = new DropDownItem(row["sys_company_id"].ToString(), row["sys_company_id"].ToString());
                ddCom.Items.Add(ddItem);
            }

            ddCom.SelectedValue = "0";
        }
        else
        {
            // Outside company mode the company picker is hidden.
            lbCompany.Visible = false;
            ddCom.Visible = false;
        }
    }
    #region Control Events
  

    #endregion
    #region Data Handling
    /// <summary>
    /// Update list base on searching criteria
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        ds = null;
        if (Session["User"] == null)
        {
            ds = UserDA.GetComSites("");
        }
        else if (Session["Role"].ToString() == "enduser")
        {

            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                DataSet ds1 = EUserDA.GetEUserInfo(Session["User"].ToString());

                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds1.Tables[0].Rows[0];
                    // An end user with no sys_siteid gets the sites of their company. That company
                    // comes from sys_company_id, or from the part of sys_eclient_id before the
                    // first "/". For example, eclientid "12/7" gives cmpid "12". An eclientid
                    // without "/" is used whole.
                    string strSiteId = row["sys_siteid"].ToString();
                    if (strSiteId == "")
                    {
                        string eclientid = row["sys_eclient_id"].ToString();
                        string cmpid = "";
                        if (eclientid == "")
                        {
                            cmpid = row["sys_company_id"].ToString();
                            ds = UserDA.GetComSites(cmpid);

                        }
                        else
                        {
                            cmpid = eclientid;
                            int num = eclientid.IndexOf("/");
                            if (num != -1)
                            {
                                cmpid = eclientid.Substring(0, num);
                            }
                            ds = UserDA.GetComSites(cmpid);
                        }

                    }
                    else
                    {
                        string siteid = strSiteId;
                        // Only a sys_siteid containing "/" loads a list, the sites of the site's
                        // company. A site id without "/" leaves ds null.
                        int ind = strSiteId.IndexOf("/");
                        if (ind != -1)
                        {
                            siteid = strSiteId.Substring(0, ind);
                            ds = UserDA.GetComSites(siteid);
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
            string sys_reqaccesssite = "";
            if (ViewState["sys_reqaccesssite"] == null)
            {
                DataSet ds1 = UserDA.GetUserInfo(Session["User"].ToString());
                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds1.Tables[0].Rows[0];
                    sys_reqaccesssite = row["sys_reqaccesssite"].ToString();
                    ViewState["sys_reqaccesssite"] = sys_reqaccesssite;
                }
            }
            else
            {
                sys_reqaccesssite = ViewState["sys_reqaccesssite"].ToString();
            }

            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                if (ViewState["sys_sited"] != "")
                {
                    ds = UserDA.GetComSitesByInputval(ViewState["sys_sited"].ToString());
                    ViewState["sys_sited"] = "";
                }
                else
                {
                    if (sys_reqaccesssite == "1")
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
                if (sys_reqaccesssite == "1")
                {
                    ds = UserDA.GetUserComSites(Session["User"].ToString());
                }
                else
                {
                    ds = UserDA.GetComSites("");
                }
            }
        }
        if (ds == null || ds.Tables.Count <= 0) return;
        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(this.form1, Application);
 
    }  

    /// <summary>
    /// Rebuilds the grid for the search button from the typed site text and a company id. A request
    /// with no session user lists GetComSites with an empty company. End users are resolved from
    /// their end-user record in company mode and filtered by the typed text otherwise. Other users
    /// follow sys_reqaccesssite and, in company mode, the dropdown.
    /// </summary>
    private void UpdateSearchList( string strsiteid, string companyid)
    {
        // Clearing first means an early return at the end leaves the grid without its previous
        // results.
        dg.ClearDataSource();
        ds = null;
        if (Session["User"] == null)
        {
            ds = UserDA.GetComSites("");
        }
        else if (Session["Role"].ToString() == "enduser")
        {

            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
               

                DataSet ds1 = EUserDA.GetEUserInfo(Session["User"].ToString());

                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds1.Tables[0].Rows[0];
                    // An empty sys_siteid falls back to the company from sys_eclient_id or
                    // sys_company_id. A sys_siteid without "/" loads nothing, and the grid stays
                    // empty.
                    string strSiteId = row["sys_siteid"].ToString();
                    if (strSiteId == "")
                    {
                        string eclientid = row["sys_eclient_id"].ToString();
                        string cmpid = "";
                        if (eclientid == "")
                        {
                            cmpid = row["sys_company_id"].ToString();
                            ds = UserDA.GetComSites(cmpid);

                        }
                        else
                        {
                            cmpid = eclientid;
                            int num = eclientid.IndexOf("/");
                            if (num != -1)
                            {
                                cmpid = eclientid.Substring(0, num);
                            }
                            ds = UserDA.GetComSites(cmpid);
                        }

                    }
                    else
                    {
                        string siteid = strSiteId;
                        int ind = strSiteId.IndexOf("/");
                        if (ind != -1)
                        {
                            // siteid keeps the text before "/" and is then used as a company id:
                            // sys_siteid "5/3" gives "5".
                            siteid = strSiteId.Substring(0, ind);

                            // Both operands of "&" are always evaluated. With no criteria, the
                            // dropdown is set to value "1" and the sites of the user's company are
                            // loaded.
                            if (strsiteid == "" & companyid == "")
                            {
                                ddCom.SelectedValue = "1";
                                ds = UserDA.GetComSites(siteid);
                            }

                            if (strsiteid != "" || companyid != "")
                            {
                                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                                {
                                    // The typed site text is matched within the user's own company
                                    // prefix, not the dropdown company.
                                    ds = UserDA.GetCompAndSitesByInputval(strsiteid, siteid);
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
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    ds = UserDA.GetCompAndSitesByInputval(strsiteid, companyid);

                }
                else
                {
                    // Reached when appcompanylevel is not "true": the typed site text alone
                    // filters the list.
                    ds = UserDA.GetSitesByInputval(strsiteid);

                }
            }
        }
        else
        {
            // sys_reqaccesssite is read from the user record once and then cached in ViewState, so
            // later postbacks skip the lookup. A missing record leaves it empty, which is treated
            // like any value other than "1".
            string sys_reqaccesssite = "";
            if (ViewState["sys_reqaccesssite"] == null)
            {
                DataSet ds1 = UserDA.GetUserInfo(Session["User"].ToString());
                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds1.Tables[0].Rows[0];
                    sys_reqaccesssite = row["sys_reqaccesssite"].ToString();
                    ViewState["sys_reqaccesssite"] = sys_reqaccesssite;
                }
            }
            else
            {
                sys_reqaccesssite = ViewState["sys_reqaccesssite"].ToString();
            }

            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                // When any criterion is given and the user is not limited by reqaccesssite, the
                // list is filtered by that criterion alone.
                if (sys_reqaccesssite != "1" && (strsiteid != "" || companyid != ""))
                {
                    ds = UserDA.GetCompAndSitesByInputval(strsiteid, companyid);
                }
                
                else
                {
                    // Users with sys_reqaccesssite "1" get only the sites granted to them within
                    // the dropdown company, and the typed text is not applied.
                    if (sys_reqaccesssite == "1")
                    {
                        ds = UserDA.GetUserComSites(ddCom.SelectedItem.Value, Session["User"].ToString());
                    }
                    else
                    {
                        // This point is reached only with both inputs empty, so the dropdown is
                        // moved to value "1" and the input query runs with empty text and company.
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
                // Outside company mode, a sys_reqaccesssite of "1" lists the user's granted sites,
                // and everyone else gets the typed-text filter.
                if (sys_reqaccesssite == "1")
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
        // With no data set, or one without tables, the method returns before any columns are
        // created and before binding.
        if (ds == null || ds.Tables.Count <= 0) return;
        // Columns and their templates must exist before DataBind, because binding instantiates the
        // NameTemplate cells row by row.
        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(this.form1, Application);

    }  
    /// <summary>
    /// Builds the first-load grid. It follows UpdateSearchList's branches but calls the *Load
    /// variants of the input queries. For non-end users in company mode, any typed text or company
    /// takes precedence over sys_reqaccesssite.
    /// </summary>
    private void UpdateList(string strsiteid, string companyid)
    {
        dg.ClearDataSource();
        ds = null;
        if (Session["User"] == null)
        {
            ds = UserDA.GetComSites("");
        }
        else if (Session["Role"].ToString() == "enduser")
        {

            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {

                DataSet ds1 = EUserDA.GetEUserInfo(Session["User"].ToString());

                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds1.Tables[0].Rows[0];
                    string strSiteId = row["sys_siteid"].ToString();
                    if (strSiteId == "")
                    {
                        string eclientid = row["sys_eclient_id"].ToString();
                        string cmpid = "";
                        if (eclientid == "")
                        {
                            cmpid = row["sys_company_id"].ToString();
                            ds = UserDA.GetComSites(cmpid);

                        }
                        else
                        {
                            cmpid = eclientid;
                            int num = eclientid.IndexOf("/");
                            if (num != -1)
                            {
                                cmpid = eclientid.Substring(0, num);
                            }
                            ds = UserDA.GetComSites(cmpid);
                        }

                    }
                    else
                    {
                        string siteid = strSiteId;
                        int ind = strSiteId.IndexOf("/");
                        if (ind != -1)
                        {
                            siteid = strSiteId.Substring(0, ind);

                            // With both inputs empty, the dropdown moves to "1" and the list holds
                            // the sites of the user's company prefix. Any input instead filters
                            // within that company, for example sys_siteid "5/3" with text "A"
                            // searches "A" in company "5".
                            if (strsiteid == "" & companyid == "")
                            {
                                ddCom.SelectedValue = "1";
                                ds = UserDA.GetComSites(siteid);
                            }

                            if (strsiteid != "" || companyid != "")
                            {
                                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                                {
                                    ds = UserDA.GetComSitesByInputvalLoad(strsiteid, siteid);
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
                // End users outside company mode get the inputs-only query without their end-user
                // record being read.
                ds = UserDA.GetComSitesByInputvalLoad(strsiteid, companyid);
            }
        }
        else
        {
            // Uses the same ViewState cache of sys_reqaccesssite as UpdateSearchList.
            string sys_reqaccesssite = "";
            if (ViewState["sys_reqaccesssite"] == null)
            {
                DataSet ds1 = UserDA.GetUserInfo(Session["User"].ToString());
                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds1.Tables[0].Rows[0];
                    sys_reqaccesssite = row["sys_reqaccesssite"].ToString();
                    ViewState["sys_reqaccesssite"] = sys_reqaccesssite;
                }
            }
            else
            {
                sys_reqaccesssite = ViewState["sys_reqaccesssite"].ToString();
            }

            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                // Any input wins here, even for users whose sys_reqaccesssite is "1".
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
                    // With no inputs, a sys_reqaccesssite of "1" lists only the user's granted
                    // sites in the dropdown company. That needs a selected ddCom item, which
                    // InitMyCtrl provides by selecting "0".
                    if (sys_reqaccesssite == "1")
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
                // Outside company mode, sys_reqaccesssite "1" gives the user's granted sites, and
                // other users get the input query.
                if (sys_reqaccesssite == "1")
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
        if (ds == null || ds.Tables.Count <= 0) return;
        CreateColumns();
        dg.DataSource = ds;
        dg.DataBind();
        LayUtil.SetFont(this.form1, Application);

    }  
    /// <summary>
    /// Prepares a value for a single-quoted JavaScript string inside a javascript: URL.
    /// JavaScriptStringEncode escapes quotes, backslashes and control characters. Replacing % with
    /// %25 stops the browser's percent-decoding of the URL from turning a %xx sequence into a quote
    /// before the script runs. A null value becomes an empty string through Convert.ToString.
    /// </summary>
    private static string JsArg(object value)
    {
        return HttpUtility.JavaScriptStringEncode(Convert.ToString(value)).Replace("%", "%25");
    }

    //Java script Injection Prevention - Encode javascript parameters
    class NameTemplate : ITemplate
    {
        /// <summary>
        /// The page whose ViewState supplies the link target and whose private strpgelement this
        /// nested class writes.
        /// </summary>
        private SelSite pPage;
        /// <summary>
        /// Cell mode: "Company", "SiteOnly", or any other value for a site-name cell.
        /// </summary>
        string strComorSite;
        public NameTemplate(SelSite page, string name) 
        {
            pPage = page;
            strComorSite = name;
        }
    

        /// <summary>
        /// Called once per grid row during DataBind with that row's TemplateContainer. The bound
        /// DataRowView must have a sys_siteid column. Company and site-name cells each make a
        /// UserDA lookup per row. Every link calls the opener's effect_site with the site id and
        /// the target control, then closes the popup.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            string sid = ((DataRowView)((Infragistics.Web.UI.TemplateContainer)container).DataItem)["sys_siteid"].ToString();
            if (strComorSite == "Company")
            {
                string cmpname = UserDA.GetComNameFrmSiteId(sid);
                //Encoding javascript parameter
                string jsSid = JsArg(sid);
                HyperLink hl = new HyperLink();
                // The target control is CtrlID when the Cancel or SaveSite query flag is "true",
                // otherwise element.
                if (pPage.ViewState["Cancel"].ToString() == "true" || pPage.ViewState["SaveSite"].ToString() == "true")
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + jsSid + "','" + JsArg(pPage.ViewState["CtrlID"]) + "');self.close();";
                }
                else
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + jsSid + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                }
                pPage.strpgelement = pPage.ViewState["element"].ToString();
                // The visible text is HTML-encoded. The site id becomes part of the control ID, so
                // rows with distinct site ids get distinct IDs.
                hl.Text = HttpUtility.HtmlEncode(cmpname);
                hl.ID = "Company" + sid;
                container.Controls.Add(hl);
            }
            else if(strComorSite == "SiteOnly")
            {
                string siteonly=sid;
                //Encoding javascript parameter
                string jsSid = JsArg(sid);
                HyperLink hl = new HyperLink();
                if (pPage.ViewState["Cancel"].ToString() == "true" || pPage.ViewState["SaveSite"].ToString() == "true")
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + jsSid + "','" + JsArg(pPage.ViewState["CtrlID"]) + "');self.close();";
                    // In this mode the stored value is the same control the link targets.
                    pPage.strpgelement = pPage.ViewState["CtrlID"].ToString();
                }
                else
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + jsSid + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                    pPage.strpgelement = pPage.ViewState["element"].ToString();
                }
                hl.Text = HttpUtility.HtmlEncode(siteonly);
                hl.ID = "SiteOnly" + sid;
                container.Controls.Add(hl);
            }
            else
            {
                // Any mode other than Company and SiteOnly shows the site name looked up from the
                // site id.
                string sitename = UserDA.GetSiteNameFrmSiteId(sid);
                //Encoding javascript parameter
                string jsSid = JsArg(sid);
                HyperLink hl = new HyperLink();
              
                if (pPage.ViewState["Cancel"].ToString() == "true" || pPage.ViewState["SaveSite"].ToString() == "true")
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + jsSid + "','" + JsArg(pPage.ViewState["CtrlID"]) + "');self.close();";
                }
                else
                {
                    hl.NavigateUrl = "javascript:window.opener.effect_site('" + jsSid + "','" + JsArg(pPage.ViewState["element"].ToString()) + "');self.close();";
                }
                pPage.strpgelement = pPage.ViewState["element"].ToString();
                hl.Text = HttpUtility.HtmlEncode(sitename);
                hl.ID = "Site" + sid;
                container.Controls.Add(hl);
            }
        }
    }
   
    #endregion

    #region WebGrid Events

    /// <summary>
    /// Raise when DropDown value controll event fire
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ddCom_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // strcompanyID does not survive the request, so the choice is kept in Session["CompID"],
        // where imgbtnsearchprv_Click reads it.
        strcompanyID = ddCom.SelectedValue.ToString();
        Session["CompID"] = strcompanyID;        
    }
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Subscribed in OnInit so the handler is already attached when Page_Load binds the grid.
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // Reapplies the font to the whole form once for every initialized row.
        LayUtil.SetFont(this.form1, Application);
    }

    private void CreateColumns()
    {
        // Any setting value other than "false" gives Company and Site columns. "false" gives a
        // single Site column that shows raw site ids.
        if (SysDA.GetSettingValue("appcompanylevel", Application) != "false")
        {
            
            // A column already in the grid under this key is reused, so repeated binds don't add a
            // duplicate. The item template is replaced on every call either way.
            TemplateDataField col = (TemplateDataField)dg.Columns["Company"];
            if (col == null)
            {
                col = new TemplateDataField();
                col.Key = "Company";
                col.Header.Text = Application["appcompanyterm"].ToString();
                col.CssClass = "Col_Left";
                dg.Columns.Add(col);
            }
            col = (TemplateDataField)dg.Columns["Company"];
            col.ItemTemplate = new NameTemplate(this, "Company");
            
            col = (TemplateDataField)dg.Columns["Site"];
            if (col == null)
            {
                col = new TemplateDataField();
                col.Key = "Site";
                col.Header.Text = Application["appsiteterm"].ToString();
                col.CssClass = "Col_Left";
                dg.Columns.Add(col);
            }
            col = (TemplateDataField)dg.Columns["Site"];
            col.ItemTemplate = new NameTemplate(this, "Site");

          
            
        }
        else
        {
 
            TemplateDataField col = (TemplateDataField)dg.Columns["Site"];
            if (col == null)
            {
                col = new TemplateDataField();
                col.Key = "Site";
                col.Header.Text = Application["appsiteterm"].ToString();
                col.CssClass = "Col_Left";
                dg.Columns.Add(col);
            }
            col = (TemplateDataField)dg.Columns["Site"];
            col.ItemTemplate = new NameTemplate(this,"SiteOnly");
            
        }
    }
   

  
    #endregion
    /// <summary>
    /// Passes the target element to the add-site page through both Session["CtrID"] and the query
    /// string. Response.Redirect ends this request.
    /// </summary>
    protected void ImgAdd_Click(object sender, ImageClickEventArgs e)
    {
        Session["CtrID"] = ViewState["element"].ToString();
        Response.Redirect("UGSiteInfo.aspx?Addsite=true&element=" + ViewState["element"].ToString());
    }
    /// <summary>
    /// Reruns the list from the search box and the company saved by ddCom_ValueChanged. When no
    /// company was saved, Convert.ToString yields an empty string.
    /// </summary>
    protected void imgbtnsearchprv_Click(object sender, ImageClickEventArgs e)
    {
        UpdatePanel1.Visible = true;
        strcompanyID = Convert.ToString(Session["CompID"]);
        UpdateSearchList(txtsite.Text, strcompanyID);
    }
}
