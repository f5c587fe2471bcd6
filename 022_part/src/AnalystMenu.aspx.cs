/*
 * Builds the analyst's navigation page on the server and stores per-user time settings in session
 * state. Page_Load reads the signed-in user's row into drUser on every request, and only on the
 * first load prunes the icon menu, the toolbar buttons and the quick-action list. Toolbar clicks
 * come back as postbacks, and their handlers run after Page_Load, read drUser and rebuild the
 * second menu for the chosen key. Page_LoadComplete then stores a date-time pattern and a minute
 * offset in session. GetEMailImg picks the email icon and writes that entry's tooltip, so it runs
 * while the email entry is still at index 2.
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
using System.Security;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.WebUI.UltraWebToolbar;

/// <summary>
/// Instance fields last for one request only. drUser and bEmailAllowed therefore start fresh on
/// every postback, and Page_Load must fill drUser again before any click handler reads it.
/// </summary>
public class Analyst_AnalystMenu : System.Web.UI.Page
{
    /// <summary>
    /// Starts true on every request. It becomes false only on a first load where GetEMailImg
    /// returns an empty path and the email entry is removed. On postbacks that branch does not run,
    /// so the field stays true.
    /// </summary>
    public bool bEmailAllowed = true;
    /// <summary>
    /// This is the target name given to almost every generated menu link, so the linked pages open
    /// in the frame or window with that name. Browsers open a new window for a target name that
    /// matches no existing frame, so this value has to match the name of the content frame.
    /// </summary>
    public const string InnerFrm = "innerContentFrm";
    /// <summary>
    /// Holds the signed-in user's row from UserDA.GetUserInfo. Page_Load sets it on every request.
    /// GetEMailImg and GroupButtonClicked read it later in the same request.
    /// </summary>
    private DataRow drUser;

    /// <summary>
    /// ClientTarget only takes effect when it is set in PreInit, before controls are created. A
    /// user agent that contains 'Chrome' in any letter case is forced to uplevel rendering; any
    /// other browser keeps the normal browser detection.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {        
        if (Request.ServerVariables["http_user_agent"].IndexOf("Chrome", StringComparison.CurrentCultureIgnoreCase) != -1)
        { 
            Page.ClientTarget = "uplevel";
        }
    }

    /// <summary>
    /// Runs after Page_Load and after the postback event handlers, on every request that gets this
    /// far. It writes strculture (a date-time pattern or empty) and UtcTimeset (minutes as text, or
    /// '+0'). It also clears cultureInfo, but only when local time is enabled.
    /// </summary>
    protected void Page_LoadComplete(object sender, EventArgs e) {
        // Cleared first so that a pattern from an earlier request never survives. It stays empty
        // unless local time is enabled and the user row is found.
        Session["strculture"] = "";

        // Only the exact string 'true' turns on per-user time handling. Any other setting value
        // goes straight to the '+0' offset at the end.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true") {
            // Session['User'] must be set here. The result's first table is read without a check,
            // which holds because Page_Load has already ended the response for any user whose
            // lookup returned nothing.
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            string cultureDateFormat = "";
            string setdateformat = "";
            if (ds.Tables[0].Rows.Count > 0) {
                // An empty or '0' user value means the user has made no choice, so the application
                // default is used instead. Example: a user value of '3' gives 'dd/MM/yyyy hh:mm
                // tt'; a user value of '0' with a default of '6' gives 'yyyy-MM-dd HH:mm'.
                if (ds.Tables[0].Rows[0]["sys_dateformat"].ToString() != "" && ds.Tables[0].Rows[0]["sys_dateformat"].ToString() != "0") {
                    setdateformat = ds.Tables[0].Rows[0]["sys_dateformat"].ToString();
                    // Codes 1 to 6 pair a day order (MM/dd/yyyy, dd/MM/yyyy or yyyy-MM-dd) with a
                    // clock. Odd codes use the 12-hour clock with AM/PM (hh and tt); even codes
                    // use the 24-hour clock (HH). Any other code leaves cultureDateFormat empty.
                    switch (setdateformat) {

                        case ("0"):
                            {
                                break;
                            }
                        case ("1"):
                            {
                                cultureDateFormat = "MM/dd/yyyy hh:mm tt";
                                break;
                            }
                        case ("2"):
                            {
                                cultureDateFormat = "MM/dd/yyyy HH:mm";
                                break;
                            } 
                       case ("3"):
                            {
                                cultureDateFormat = "dd/MM/yyyy hh:mm tt";
                                break;
                            }
                        case ("4"):
                            {
                                cultureDateFormat = "dd/MM/yyyy HH:mm";
                                break;
                            }
                        case ("5"):
                            {
                                cultureDateFormat = "yyyy-MM-dd hh:mm tt";
                                break;
                            }
                        case ("6"):
                            {
                                cultureDateFormat = "yyyy-MM-dd HH:mm";
                                break;
                            }                      
                    }
                }
                else {
                    // Uses the same code table, applied to the application default. If the default
                    // is also '0', empty or an unknown code, strculture ends up as an empty
                    // string.
                    setdateformat = SysDA.GetSettingValue("appanaldefaultdateformat", Application);
                    switch (setdateformat) {

                        case ("0"):
                            {
                                break;
                            }
                        case ("1"):
                            {
                                cultureDateFormat = "MM/dd/yyyy hh:mm tt";
                                break;
                            }
                        case ("2"):
                            {
                                cultureDateFormat = "MM/dd/yyyy HH:mm";
                                break;
                            }
                        case ("3"):
                            {
                                cultureDateFormat = "dd/MM/yyyy hh:mm tt";
                                break;
                            }
                        case ("4"):
                            {
                                cultureDateFormat = "dd/MM/yyyy HH:mm";
                                break;
                            }
                        case ("5"):
                            {
                                cultureDateFormat = "yyyy-MM-dd hh:mm tt";
                                break;
                            }
                        case ("6"):
                            {
                                cultureDateFormat = "yyyy-MM-dd HH:mm";
                                break;
                            }
                    }
                }
                // Written only when the user row exists. If the lookup returned no rows,
                // strculture keeps the empty value set at the top of the method.
                Session["strculture"] = cultureDateFormat;
            }
            // Both keys are cleared on every request that has local time enabled, so each path
            // below writes UtcTimeset again.
            Session["cultureInfo"] = null;
            Session["UtcTimeset"] = null;
            // The hidden field is posted with the form. An empty value skips the calculation and
            // stores '+0'.
            if (HiddenFieldClientTime.Value != "") {
                DateTime dtNow = System.DateTime.Now;
                DateTime dtNowUtc = System.DateTime.UtcNow;
                // This is the server's own offset from UTC, for example +60 minutes for a server
                // one hour ahead of UTC.
                TimeSpan tsLocalTimezone = dtNow - dtNowUtc;
                DateTime dtNowLocalTime = System.DateTime.Now;
                // The field must hold a whole number of minutes. A value that is not numeric makes
                // Convert.ToInt32 throw a FormatException, which the method does not catch.
                int clientTimeOffset = Convert.ToInt32(HiddenFieldClientTime.Value);
                TimeSpan tsTotalOffset = TimeSpan.FromMinutes(clientTimeOffset); 
                // The result is the negated sum of the server offset and the posted value.
                // Example: a server at +60 minutes and a posted -120 sum to -60, which is negated
                // to +60. A server at UTC and a posted 300 sum to 300, which gives -300.
                TimeSpan tsTimeDifference = (tsLocalTimezone + tsTotalOffset);
                tsTimeDifference = -tsTimeDifference;
                // Only the Hours and Minutes components are combined, so a whole-day part of the
                // span and any seconds are dropped. Both components carry the span's sign: -300
                // minutes is -5 hours and 0 minutes, which gives -300 again.
                int hours = tsTimeDifference.Hours;
                int totalMinutes = hours * 60 + tsTimeDifference.Minutes;
                // int.ToString puts a minus sign before negative numbers but no plus sign before
                // positive ones. So +60 minutes is stored as '60', while a zero offset is stored
                // as '+0' below.
                string timeoffset = totalMinutes.ToString();

                // A zero offset is stored in the same '+0' form that the other branches use, so
                // anything reading UtcTimeset sees a single form for 'no shift'.
                if (timeoffset != "" && timeoffset != "0") {
                    Session["UtcTimeset"] = timeoffset;
                }
                else {
                    Session["UtcTimeset"] = "+0";
                }
            }
            else {
                Session["UtcTimeset"] = "+0";
            }
        }
        else {
            Session["UtcTimeset"] = "+0";
        }
    }
    /// <summary>
    /// Runs on every request. It clears two session keys, checks the login and loads drUser for the
    /// handlers. Only on the first load does it then set up WebDataMenu1, the toolbar button group
    /// and the quick actions under WebDataMenu3.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)            
    {
        // Both keys are blanked whenever this page loads, so a request class or request id stored
        // earlier in the session is cleared at this point.
        Session["reqclassname"] = "";
        Session["reqId"] = "";

        // The login check comes first, because Session['User'] is used right after it.
        LayUtil.CheckLoginUser(Session, Response);

        DataSet ds;
        ds = UserDA.GetUserInfo(Session["User"].ToString());

        // A missing DataSet, table or row ends the response here. Response.End stops the rest of
        // the page life cycle, so Page_LoadComplete and the click handlers never run without
        // drUser.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) {
            Response.End();
        }
        else {
            // Set on every request, including postbacks. Instance fields do not survive between
            // requests, and the toolbar click handlers that read this row run after Page_Load.
            drUser = ds.Tables[0].Rows[0]; 

                // Everything from here to the end of the method runs only on the first,
                // non-postback request. Postbacks skip the icon menu, toolbar and quick-action
                // setup, and only the click handlers change WebDataMenu2.
                if (!IsPostBack)
                {
                    // Counts the pixels to take off the menu width for each entry removed below.
                    int nRemoveW = 0;

                    // Items 0 to 4 are addressed by position, so WebDataMenu1 needs at least five
                    // items at this point.
                    WebDataMenu1.Items[0].ImageUrl = "~/Application_Images/Taskbar/main_menu.png";
                    WebDataMenu1.Items[1].ImageUrl = "~/Application_Images/Taskbar/admin.png";

                    string ImgName;
                    // Called while the email entry is still at index 2, because GetEMailImg sets
                    // that item's tooltip. An empty result marks the entry for removal further
                    // down.
                    ImgName = GetEMailImg();
                    WebDataMenu1.Items[2].ImageUrl = ImgName;
                    WebDataMenu1.Items[3].ImageUrl = "~/Application_Images/Taskbar/icons_Help_24px_small.png";

                    // Only the exact value 'false' keeps the log-off entry; any other value
                    // removes it. The link carries the current 'brand' query value and targets
                    // _parent, so the login page opens in the parent browsing context rather than
                    // inside this page's frame.
                    if (SysDA.GetSettingValue("securityhideuserlogoff", Application) == "false") {
                        WebDataMenu1.Items[4].ImageUrl = "~/Application_Images/Taskbar/Icon_exit_24px_small.png";
                        WebDataMenu1.Items[4].NavigateUrl = "Login.aspx?brand=" + LayUtil.GetQueryString(Request, "brand");
                        WebDataMenu1.Items[4].Target = "_parent";
                    }
                    else {
                        // Removals go from the highest index down (4, then 2, then 0), so each
                        // RemoveAt still hits the item it means. Removing index 0 first would
                        // shift the email and log-off entries to other positions.
                        WebDataMenu1.Items.RemoveAt(4);
                        nRemoveW += 24;
                    }

                    if (ImgName == "") {
                        // Index 2 is still the email entry here, because only index 4 can have
                        // been removed before this line.
                        WebDataMenu1.Items.RemoveAt(2);
                        nRemoveW += 24;
                        bEmailAllowed = false;
                    }

                    // Item 0 is dropped for every role other than exactly 'administrator'. The
                    // string comparison is case-sensitive.
                    if (Session["Role"].ToString() != "administrator")
                    {
                        WebDataMenu1.Items.RemoveAt(0);
                        nRemoveW += 22;
                    }

                    // With every entry kept, the width is 105px. A non-administrator with no email
                    // and log-off hidden gets 105 - 24 - 24 - 22 = 35px.
                    WebDataMenu1.Width = new Unit((105 - nRemoveW).ToString() + "px");

 
                // The toolbar's first item must be a button group, or the cast throws. Button 6 is
                // renamed before any button is removed, so the index still points at the original
                // seventh button, and its text is the solution term plus 's'.
                TBButtonGroup grp = (TBButtonGroup)this.UltraWebToolbar1.Items[0];
                grp.Buttons[6].Text = Application["appsolutionterm"].ToString() + "s";

                // Buttons are removed from the highest index down (5, 2, 0), for the same reason
                // as in the icon menu above. Each check is independent, so any combination of the
                // three buttons may go.
                if (SysDA.GetSettingValue("appawenabled", Application) != "true") {
                    grp.Buttons.RemoveAt(5);
                }
                // Button 2 is removed only when sys_usecalendar is exactly '0'. Any other value,
                // including an empty one, keeps it.
                if (drUser["sys_usecalendar"].ToString() == "0") {
                    grp.Buttons.RemoveAt(2);
                }

                // The logic is reversed here: button 0 stays only when sys_userallowmonitor is
                // exactly '1'. The same flag controls the dashboard quick actions further down.
                if(drUser["sys_userallowmonitor"].ToString()!="1")
                {
                    grp.Buttons.RemoveAt(0);
                }

                DataSet dsEntReqClassInfo;
                // A user with restriction flag '1' sees only their own request classes; everyone
                // else sees the full list. Tables[0] is read without a check, so either lookup
                // must return at least one table.
                if (drUser["sys_requestclassrestrict"].ToString() == "1")
                {
                    dsEntReqClassInfo = UserDA.GetUserReqClassInfoOrderByDescription(Session["User"].ToString());
                }
                else
                {
                    dsEntReqClassInfo = LibReqClassBR.GetReqClassListOrderByDescription();
                }

                // Works as a set of allowed class ids. The stored value is only a marker, and
                // looking up a missing key returns null, which the reqclass branch treats as not
                // allowed. A duplicate id just overwrites the same key.
                Hashtable htAllowedReqClass = new Hashtable();
                foreach (DataRow dr in dsEntReqClassInfo.Tables[0].Rows)
                {
                    htAllowedReqClass[dr["sys_requestclass_id"].ToString()] = "true";
                }
                DataMenuItem dmiMenuItem,dmiSecMenuItem;
                // Item 0 of WebDataMenu3 is the parent of every quick action. Its children are
                // cleared first so that the list is rebuilt from scratch.
                DataMenuItem dmiQAitems = WebDataMenu3.Items[0];
                dmiQAitems.Items.Clear();
                

                //////////////////////////////////////////
                //* Retrieve the menu items from DB below:            
                ds = UserDA.GetUserQA(Session["User"].ToString());
                // When the user has no quick-action rows, nothing is added here, not even the
                // separator. Only the Customize entry appears.
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) {
                }
                else {
                    // Rows are added in the order the lookup returns them. Each one becomes a
                    // javascript: link that calls Navto with the row's key and URL, and its
                    // category decides whether it is shown.
                    foreach (DataRow drMenuItem in ds.Tables[0].Rows) {
                        string strMenuCategory;
                        strMenuCategory = drMenuItem["sys_menu_category"].ToString();

                        // A reqclass row is shown only when sys_menu_val is an allowed class id.
                        // The {{reqclass}} token becomes sys_menu_val2 in the text and
                        // sys_menu_val in the URL. Example: val 7 and val2 'Hardware' turn 'New
                        // {{reqclass}}' into 'New Hardware' and 'x.aspx?c={{reqclass}}' into
                        // 'x.aspx?c=7'.
                        if (strMenuCategory == "reqclass") {
                            if (htAllowedReqClass[drMenuItem["sys_menu_val"].ToString()] != null) {
                                
                                string strText = drMenuItem["sys_menu_text"].ToString().Replace("{{reqclass}}", drMenuItem["sys_menu_val2"].ToString());
                                // LayUtil.RplTm is applied to the text only after the token has
                                // been replaced.
                                dmiMenuItem = dmiQAitems.Items.Add(LayUtil.RplTm(Application, strText));
                                dmiMenuItem.NavigateUrl = "javascript:Navto('" + drMenuItem["sys_menu_key"].ToString() + "','" + drMenuItem["sys_menu_url"].ToString().Replace("{{reqclass}}", drMenuItem["sys_menu_val"].ToString()) + "');";
                                // An empty icon value leaves the item's image unset.
                                if (drMenuItem["sys_menu_icon"].ToString() != "") {
                                    dmiMenuItem.ImageUrl = drMenuItem["sys_menu_icon"].ToString();
                                }
                            }
                        }
                        else if (strMenuCategory == "pc") {
                            // A pc row is shown only when the apprpclevel setting is 'true'. Its
                            // text and URL are used as stored.
                            if (SysDA.GetSettingValue("apprpclevel", Application) == "true") {
                                dmiMenuItem = dmiQAitems.Items.Add(LayUtil.RplTm(Application, drMenuItem["sys_menu_text"].ToString()));
                                dmiMenuItem.NavigateUrl = "javascript:Navto('" + drMenuItem["sys_menu_key"].ToString() + "','" + drMenuItem["sys_menu_url"].ToString() + "');";
                                if (drMenuItem["sys_menu_icon"].ToString() != "") {
                                    dmiMenuItem.ImageUrl = drMenuItem["sys_menu_icon"].ToString();
                                }
                            }
                        }
                        else if (strMenuCategory == "dashboard") {
                            // A dashboard row follows the same sys_userallowmonitor rule as
                            // toolbar button 0.
                            if (drUser["sys_userallowmonitor"].ToString() == "1") {
                                dmiMenuItem = dmiQAitems.Items.Add(LayUtil.RplTm(Application, drMenuItem["sys_menu_text"].ToString()));
                                dmiMenuItem.NavigateUrl = "javascript:Navto('" + drMenuItem["sys_menu_key"].ToString() + "','" + drMenuItem["sys_menu_url"].ToString() + "');";
                                if (drMenuItem["sys_menu_icon"].ToString() != "") {
                                    dmiMenuItem.ImageUrl = drMenuItem["sys_menu_icon"].ToString();
                                }
                            }
                        }
                        else if (strMenuCategory == "reqtemplate") {
                            
                            // A reqtemplate row uses different tokens: {{name}} in the text takes
                            // sys_menu_val2, and {{id}} in the URL takes sys_menu_val. No access
                            // check applies to these rows.
                            string strText = drMenuItem["sys_menu_text"].ToString().Replace("{{name}}", drMenuItem["sys_menu_val2"].ToString());
                            dmiMenuItem = dmiQAitems.Items.Add(LayUtil.RplTm(Application, strText));
                            dmiMenuItem.NavigateUrl = "javascript:Navto('" + drMenuItem["sys_menu_key"].ToString() + "','" + drMenuItem["sys_menu_url"].ToString().Replace("{{id}}", drMenuItem["sys_menu_val"].ToString()) + "');";
                            if (drMenuItem["sys_menu_icon"].ToString() != "") {
                                dmiMenuItem.ImageUrl = drMenuItem["sys_menu_icon"].ToString();
                            }
                        }
                        else {

                            // A row with any other category, including an empty one, is added with
                            // no condition.
                            dmiMenuItem = dmiQAitems.Items.Add(LayUtil.RplTm(Application, drMenuItem["sys_menu_text"].ToString()));
                            dmiMenuItem.NavigateUrl = "javascript:Navto('" + drMenuItem["sys_menu_key"].ToString() + "','" + drMenuItem["sys_menu_url"].ToString() + "');";
                            if (drMenuItem["sys_menu_icon"].ToString() != "") {
                                dmiMenuItem.ImageUrl = drMenuItem["sys_menu_icon"].ToString();
                            }
                        }
                    }

                    // The separator comes after the last quick action and before Customize. It is
                    // added whenever the lookup returned rows, even if every row was filtered out
                    // above.
                    dmiMenuItem = new DataMenuItem();
                    dmiMenuItem.IsSeparator = true;
                    dmiQAitems.Items.Add(dmiMenuItem);
                }

                //add for customize page 
                dmiSecMenuItem = dmiQAitems.Items.Add("Customize ...");
                // Customize is always present and always last. It goes through Navto with the
                // AnalystSettings key.
                dmiSecMenuItem.NavigateUrl = "javascript:Navto('AnalystSettings','QAItems.aspx');";
                
            }
        }
    }
    #region Public Functions
    /// <summary>
    /// Counts the rows in the mailin table that this user may see, maps the count to an icon path,
    /// and writes the count into the tooltip of WebDataMenu1 item 2. An empty return value, for
    /// access level '0' or when no table comes back, makes Page_Load remove the email entry.
    /// </summary>
    private string GetEMailImg()
    {
        string strImage;
        strImage = "";

        string strSQL;
        // The WHERE clause is finished by the access-level branch below.
        strSQL = "SELECT * FROM [mailin] WHERE ";
        
        SqlCommand sqlCmd;
        sqlCmd = new SqlCommand();
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter signal;

        // The access level selects which rows are counted. '0' shows no email entry. '1' counts
        // rows with a null or empty sys_siteid. '2' counts those rows plus rows for the user's
        // sites. '3' counts only rows for the user's sites.
        string strEmailAccessSite = drUser["sys_emailaccesssite"].ToString();

        // Returning before the query also skips the tooltip. That has no effect, because the entry
        // is removed.
        if (strEmailAccessSite == "0") 
        { 
            return ""; 
        }
        else if (strEmailAccessSite == "1") 
        {                                
            strSQL += "sys_siteid is null or sys_siteid=''";            
        }
        else if (strEmailAccessSite == "2") {            
            // The user name goes in as the @strUser parameter rather than as part of the SQL text.
            // The subquery picks the sites linked to that user in analsite.
            strSQL += " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) or sys_siteid is null or sys_siteid=''";
            signal = new SqlParameter();
            signal.ParameterName = "@strUser";
            signal.Direction = ParameterDirection.Input;
            signal.Value = Session["User"].ToString();
            sqlCmd.Parameters.Add(signal);
        }
        else if (strEmailAccessSite == "3") {
            // Level '3' leaves out rows with no site, so a user with no analsite rows gets a count
            // of zero.
            strSQL += " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) ";
            signal = new SqlParameter();
            signal.ParameterName = "@strUser";
            signal.Direction = ParameterDirection.Input;
            signal.Value = Session["User"].ToString();
            sqlCmd.Parameters.Add(signal);            
        }

        sqlCmd.CommandText = strSQL;
        DataSet ds;
        ds = LayUtilDA.GetDSCMD(sqlCmd);
        // No DataSet, or one with no table, leaves strImage empty. 0 rows shows the plain icon. 1
        // to 50 rows use a numbered file, so 7 rows gives Email_24Px_7.png. More than 50 rows all
        // share Email_24Px_51.png, while the tooltip shows the exact count, such as '120 Incoming
        // Emails'.
        if (ds != null && ds.Tables.Count > 0)
        {
            int nCount = ds.Tables[0].Rows.Count;         
            WebDataMenu1.Items[2].ToolTip = nCount.ToString() + " Incoming Emails";
            if (nCount == 0)
                strImage = "~/Application_Images/Email/email_icon_24spx.png";
            else if (nCount <= 50)
                strImage = "~/Application_Images/Email/Email_24Px_" + nCount.ToString() + ".png";
            else
                strImage = "~/Application_Images/Email/Email_24Px_51.png";
        }

        return strImage;
        
    }

    #endregion
    #region Event Handler

    /// <summary>
    /// Rebuilds WebDataMenu2 for the button now selected in the toolbar group. Each known key makes
    /// the menu visible, clears it and adds new items, while any other key clears and hides it. It
    /// reads drUser, so it depends on Page_Load having run earlier in the same request.
    /// </summary>
    protected void UltraWebToolbar1_GroupButtonClicked(object sender, GroupButtonEvent e)
    {

        DataMenuItem dmi,dmiMenuItem,dmiSecMenuItem;
        // The full class list is fetched on every click, even for keys that don't use it. The
        // FormDesign case always uses this full list, whatever the user's restriction.
        DataSet dsRC = LibReqClassBR.GetReqClassListOrderByDescription();
        DataSet dsEntReqClassInfo;

        // Same restriction rule as the quick actions. Here the restricted lookup is not the one
        // ordered by description, and the unrestricted case reuses dsRC.
        if (drUser["sys_requestclassrestrict"].ToString() == "1")
        {
            dsEntReqClassInfo = UserDA.GetUserReqClassInfo(Session["User"].ToString());
        }
        else
        {
            dsEntReqClassInfo = dsRC;
        }

        // The selected button's key picks the case; Dashboard and ListView share a single case.
        switch (e.Group.SelectedButton.Key)
        {
            // Password, Home Screen, Quick Action Menu and Email Signature are always offered.
            // List View Settings appears only when at least one resultset-modify flag is not '0'.
            case "AnalystSettings":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmi = WebDataMenu2.Items.Add("Password");
                dmi.NavigateUrl = "AnalPass.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Home Screen");
                dmi.NavigateUrl = "AnalHomeSetting.aspx";
                dmi.Target = InnerFrm;

                // The parent is created when any of the six flags is not '0', and each child then
                // checks its own flag. If apprpclevel is not 'true' and only the problem or change
                // flag is set, the parent is added with no children.
                if ((drUser["sys_request_resultset_modify"].ToString() != "0") || (drUser["sys_action_resultset_modify"].ToString() != "0") || (drUser["sys_problem_resultset_modify"].ToString() != "0") || (drUser["sys_change_resultset_modify"].ToString() != "0") || (drUser["sys_survey_resultset_modify"].ToString() != "0") || (drUser["sys_selectenduser_resultset_modify"].ToString() != "0"))
                {
                    dmiMenuItem = WebDataMenu2.Items.Add("List View Settings");

                    if (drUser["sys_request_resultset_modify"].ToString() != "0")
                    {
                        dmi = dmiMenuItem.Items.Add(Application["apprequestterm"].ToString());
                        dmi.NavigateUrl = "FormDesignerResultSet.aspx?resultset=request";
                        dmi.Target = InnerFrm;
                    }

                    if (drUser["sys_action_resultset_modify"].ToString() != "0")
                    {
                        dmi = dmiMenuItem.Items.Add(Application["appactionterm"].ToString());
                        dmi.NavigateUrl = "FormDesignerResultSet.aspx?resultset=action";
                        dmi.Target = InnerFrm;
                    }

                    // The Problem and Change entries also need apprpclevel to be 'true'.
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        if (drUser["sys_problem_resultset_modify"].ToString() != "0")
                        {
                            dmi = dmiMenuItem.Items.Add("Problem");
                            dmi.NavigateUrl = "FormDesignerResultSet.aspx?resultset=problem";
                            dmi.Target = InnerFrm;
                        }

                        if (drUser["sys_change_resultset_modify"].ToString() != "0")
                        {
                            dmi = dmiMenuItem.Items.Add("Change");
                            dmi.NavigateUrl = "FormDesignerResultSet.aspx?resultset=change";
                            dmi.Target = InnerFrm;
                        }
                    }
                    if (drUser["sys_survey_resultset_modify"].ToString() != "0")
                    {
                        dmi = dmiMenuItem.Items.Add(Application["appsurveyterm"].ToString());
                        dmi.NavigateUrl = "FormDesignerResultSet.aspx?resultset=survey";
                        dmi.Target = InnerFrm;
                    }

                    if (drUser["sys_selectenduser_resultset_modify"].ToString() != "0")
                    {
                        dmi = dmiMenuItem.Items.Add("Select " + Application["appenduserterm"].ToString());
                        dmi.NavigateUrl = "FormDesignerResultSet.aspx?resultset=selectenduser";
                        dmi.Target = InnerFrm;
                    }
                }

                dmi = WebDataMenu2.Items.Add("Quick Action Menu");
                dmi.NavigateUrl = "QAItems.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Email Signature");
                dmi.NavigateUrl = "EmailSignature.aspx";
                dmi.Target = InnerFrm;

                break;
            case "Calendar":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmi = WebDataMenu2.Items.Add("Calendar View");
                dmi.NavigateUrl = "Calendar.aspx";
                dmi.Target = InnerFrm;

                // An Application value joined with + shows as empty text when it is null. The
                // .ToString() calls used elsewhere would throw on a null value instead.
                dmi = WebDataMenu2.Items.Add(Application["appuserterm"] + " Availability View");
                dmi.NavigateUrl = "UserAbsence.aspx";
                dmi.Target = InnerFrm;
                break;
            // Dashboard and ListView build the same menu: the views of work items, a whiteboard, a
            // group queue and a New submenu.
            case "Dashboard":
            case "ListView":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmi = WebDataMenu2.Items.Add("View " +Application["apprequestterm"] + "s");
                dmi.NavigateUrl = "UserReqHome.aspx";
                dmi.ImageUrl = "~/Application_Images/16x16/request_16x6px.png";
                dmi.Target = InnerFrm;

                // The problem and change views appear together, only when apprpclevel is 'true'.
                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("View Problems");
                    dmi.NavigateUrl = "UserProblemHome.aspx";
                    dmi.ImageUrl = "~/Application_Images/16x16/problem_16x16px.png";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("View Changes");
                    dmi.NavigateUrl = "UserChgHome.aspx";
                    dmi.ImageUrl = "~/Application_Images/16x16/change16x6px.png";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("View " + Application["appactionterm"] + "s");
                // The tasks view receives the current user name as its user query value.
                dmi.NavigateUrl = "UserTask.aspx?user=" + Session["User"].ToString();
                dmi.ImageUrl = "~/Application_Images/16x16/tasks_16.png";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Whiteboard");
                dmi.NavigateUrl = "SysWhiteBoard.aspx";
                dmi.ImageUrl = "~/Application_Images/16x16/Whiteboard_3.png";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Group Queue");
                dmi.NavigateUrl = "UserGrpQue.aspx";
                dmi.ImageUrl = "~/Application_Images/16x16/Analyst_group.png";
                dmi.Target = InnerFrm;

                // New lists the permitted request classes first, then Problem and Change when
                // apprpclevel is on, and the action term last.
                dmiSecMenuItem = WebDataMenu2.Items.Add("New");
                dmiSecMenuItem.ImageUrl = "~/Application_Images/16x16/add_icon_16px.png";

                // A class is listed only when sys_formgenerator is not '1' and
                // sys_requestanalclass is '1'. Example: a class with '0' and '1' appears, while
                // one with '1' and '1' does not. A missing or empty dataset simply adds no class
                // entries.
                if (dsEntReqClassInfo != null && dsEntReqClassInfo.Tables.Count > 0 && dsEntReqClassInfo.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsEntReqClassInfo.Tables[0].Rows)
                    {
                        if (dr["sys_formgenerator"].ToString() != "1")
                        {
                            if (dr["sys_requestanalclass"].ToString() == "1")
                            {
                                dmiMenuItem = dmiSecMenuItem.Items.Add(dr["sys_requestclass_desc"].ToString());
                                dmiMenuItem.NavigateUrl = "ReqInfo.aspx?reqclass=" + dr["sys_requestclass_id"].ToString();
                                dmiMenuItem.Target = InnerFrm;
                                dmiMenuItem.ImageUrl = "~/Application_Images/16x16/request_16x6px.png";
                            }
                        }
                    }
                }

                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmiMenuItem = dmiSecMenuItem.Items.Add("Problem");
                    dmiMenuItem.ImageUrl = "~/Application_Images/16x16/problem_16x16px.png";
                    dmiMenuItem.NavigateUrl = "ProblemInfo.aspx";
                    dmiMenuItem.Target = InnerFrm;


                    dmiMenuItem = dmiSecMenuItem.Items.Add("Change");
                    dmiMenuItem.ImageUrl = "~/Application_Images/16x16/change16x6px.png";
                    dmiMenuItem.NavigateUrl = "ChangeInfo.aspx";
                    dmiMenuItem.Target = InnerFrm;
                }

                dmiMenuItem = dmiSecMenuItem.Items.Add(Application["appactionterm"].ToString());
                dmiMenuItem.ImageUrl = "~/Application_Images/16x16/tasks_16.png";
                dmiMenuItem.NavigateUrl = "TaskInfo.aspx";
                dmiMenuItem.Target = InnerFrm;

                break;
            case "Search":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                dmi = WebDataMenu2.Items.Add("Search " + Application["apprequestterm"]);
                dmi.NavigateUrl = "SrchReq.aspx";
                dmi.ImageUrl = "~/Application_Images/16x16/search_request.png";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("Search Problems");
                    dmi.NavigateUrl = "SrchProblem.aspx";
                    dmi.ImageUrl = "~/Application_Images/16x16/search_problem.png";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Search Changes");
                    dmi.NavigateUrl = "SrchChange.aspx";
                    dmi.ImageUrl = "~/Application_Images/16x16/search_change.png";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Search " + Application["appactionterm"]);
                dmi.NavigateUrl = "SrchTask.aspx";
                dmi.ImageUrl = "~/Application_Images/16x16/search_task.png";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Search " + Application["appsurveyterm"]);
                dmi.NavigateUrl = "SrchSurvey.aspx";
                dmi.ImageUrl = "~/Application_Images/16x16/search_survey.png";
                dmi.Target = InnerFrm;
                break;            
            case "Assets":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                // Search Asset runs the navinternal script instead of opening a page URL, even
                // though a target is set.
                dmi = WebDataMenu2.Items.Add("Search Asset");
                dmi.NavigateUrl = "javascript:navinternal(this);";
                dmi.ImageUrl = "~/Application_Images/16x16/search.png";
                dmi.Target = InnerFrm;
                break;
            case "Reporting":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                // The report-access result is stored in session on the first Reporting click and
                // reused from then on for the rest of the session.
                if (Session["RepAccess"] == null) {
                    Session["RepAccess"] = UserDA.CheckReportAccess(Session["User"].ToString());
                }
                
                // New Report, Restore default and Schedule Reports need both the administrator
                // role and a cached access value of '1'. The three export entries are offered to
                // everyone, and each calls exportreport with its format code.
                if (Session["Role"].ToString() == "administrator" && Session["RepAccess"].ToString() == "1") {
                    dmi = WebDataMenu2.Items.Add("New Report");
                    dmi.NavigateUrl = "javascript:GotoNewReport(this);";
                    dmi.ImageUrl = "~/Application_Images/16x16/Reports.png";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Restore default");
                    dmi.NavigateUrl = "ReportMngRestore.aspx";
                    dmi.ImageUrl = "~/Application_Images/16x16/restore_to_defaulat.png";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Schedule Reports");
                    dmi.NavigateUrl = "ReportScheduling.aspx";
                    dmi.ImageUrl = "~/Application_Images/16x16/schedule.png";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Export PDF");
                dmi.NavigateUrl = "javascript:exportreport('PDF');";
                dmi.ImageUrl = "~/Application_Images/16x16/export_pdf.png";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Export XLS");
                dmi.NavigateUrl = "javascript:exportreport('XLS');";
                dmi.ImageUrl = "~/Application_Images/16x16/export_xls.png";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Export CSV");
                dmi.NavigateUrl = "javascript:exportreport('CSV');";
                dmi.ImageUrl = "~/Application_Images/16x16/export_csv.png";
                dmi.Target = InnerFrm;          

                break; 
            // Always uses the full class list dsRC. It builds nested form-designer links grouped
            // under request and action, problem and change, search, organisation and user, login,
            // quick info, general, and a top-level Settings entry.
            case "FormDesign":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                // This parent has no link of its own; its children open the individual form
                // designers.
                dmiMenuItem = WebDataMenu2.Items.Add(Application["apprequestterm"] + " + " + Application["appactionterm"] + " Forms");

                dmiSecMenuItem = dmiMenuItem.Items.Add(Application["appenduserterm"] + " " + Application["apprequestterm"]);
                
                // With more than one class, each class gets its own child link. With exactly one,
                // the parent item links to that class itself and has no children. With none, it
                // has neither. Example: a single class with id 4 makes the item open
                // FormDesigner.aspx?form=enduserrequest&reqclass=4.
                if (dsRC != null && dsRC.Tables.Count > 0 && dsRC.Tables[0].Rows.Count > 0)
                {
                    if (dsRC.Tables[0].Rows.Count > 1)
                    {
                        foreach (DataRow dr in dsRC.Tables[0].Rows)
                        {
                            dmi = dmiSecMenuItem.Items.Add(dr["sys_requestclass_desc"].ToString());
                            dmi.NavigateUrl = "FormDesigner.aspx?form=enduserrequest&reqclass=" + dr["sys_requestclass_id"];
                            dmi.Target = InnerFrm;
                        }
                    }
                    else
                    {
                        dmiSecMenuItem.NavigateUrl = "FormDesigner.aspx?form=enduserrequest&reqclass=" + dsRC.Tables[0].Rows[0]["sys_requestclass_id"];
                        dmiSecMenuItem.Target = InnerFrm;
                    }
                }

                // Same one-versus-many rule for the spawn form.
                dmiSecMenuItem = dmiMenuItem.Items.Add("Spawn " + Application["apprequestterm"]);
                if (dsRC != null && dsRC.Tables.Count > 0 && dsRC.Tables[0].Rows.Count > 0)
                {
                    if (dsRC.Tables[0].Rows.Count > 1)
                    {
                        foreach (DataRow dr in dsRC.Tables[0].Rows)
                        {
                            dmi = dmiSecMenuItem.Items.Add(dr["sys_requestclass_desc"].ToString());
                            dmi.NavigateUrl = "FormDesigner.aspx?form=userspawnedrequest&reqclass=" + dr["sys_requestclass_id"];
                            dmi.Target = InnerFrm;
                        }
                    }
                    else
                    {
                        dmiSecMenuItem.NavigateUrl = "FormDesigner.aspx?form=userspawnedrequest&reqclass=" + dsRC.Tables[0].Rows[0]["sys_requestclass_id"];
                        dmiSecMenuItem.Target = InnerFrm;
                    }
                }

                // Same one-versus-many rule for the form named with the user term and the request
                // term.
                dmiSecMenuItem = dmiMenuItem.Items.Add(Application["appuserterm"] + " " + Application["apprequestterm"]);
                if (dsRC != null && dsRC.Tables.Count > 0 && dsRC.Tables[0].Rows.Count > 0)
                {
                    if (dsRC.Tables[0].Rows.Count > 1)
                    {
                        foreach (DataRow dr in dsRC.Tables[0].Rows)
                        {
                            dmi = dmiSecMenuItem.Items.Add(dr["sys_requestclass_desc"].ToString());
                            dmi.NavigateUrl = "FormDesigner.aspx?form=userrequest&reqclass=" + dr["sys_requestclass_id"];
                            dmi.Target = InnerFrm;
                        }
                    }
                    else
                    {
                        dmiSecMenuItem.NavigateUrl = "FormDesigner.aspx?form=userrequest&reqclass=" + dsRC.Tables[0].Rows[0]["sys_requestclass_id"];
                        dmiSecMenuItem.Target = InnerFrm;
                    }
                }

                dmi = dmiMenuItem.Items.Add(Application["appactionterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=action";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Copy " + Application["apprequestterm"] + " Forms");
                dmi.NavigateUrl = "FormDesignerCpyReqClassForm.aspx";
                dmi.Target = InnerFrm;

                // The Problem + Change Forms group exists only when apprpclevel is 'true'.
                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmiMenuItem = WebDataMenu2.Items.Add("Problem + Change Forms");

                    dmi = dmiMenuItem.Items.Add("Problem");
                    dmi.NavigateUrl = "FormDesigner.aspx?form=problem";
                    dmi.Target = InnerFrm;

                    dmi = dmiMenuItem.Items.Add("Change");
                    dmi.NavigateUrl = "FormDesigner.aspx?form=change";
                    dmi.Target = InnerFrm;
                }

                // Problem and change search forms again depend on apprpclevel; the others are
                // always listed.
                dmiMenuItem = WebDataMenu2.Items.Add("Search Forms");

                dmi = dmiMenuItem.Items.Add("Search " + Application["apprequestterm"] + "s");
                dmi.NavigateUrl = "FormDesignerSrch.aspx?searchform=request";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = dmiMenuItem.Items.Add("Search Problems");
                    dmi.NavigateUrl = "FormDesignerSrch.aspx?searchform=problem";
                    dmi.Target = InnerFrm;

                    dmi = dmiMenuItem.Items.Add("Search Changes");
                    dmi.NavigateUrl = "FormDesignerSrch.aspx?searchform=change";
                    dmi.Target = InnerFrm;
                }

                dmi = dmiMenuItem.Items.Add("Search " + Application["appactionterm"] + "s");
                dmi.NavigateUrl = "FormDesignerSrch.aspx?searchform=action";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Search " + Application["appsurveyterm"] + "s");
                dmi.NavigateUrl = "FormDesignerSrch.aspx?searchform=survey";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Search " + Application["appenduserterm"]);
                dmi.NavigateUrl = "FormDesignerSrch.aspx?searchform=searchselectenduser";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appenduserterm"] + " Search " + Application["apprequestterm"]);
                dmi.NavigateUrl = "FormDesignerSrch.aspx?searchform=enduserrequest";
                dmi.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("Organisation + User Forms");

                dmi = dmiMenuItem.Items.Add(Application["appuserterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=user";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appenduserterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=enduser";
                dmi.Target = InnerFrm;

                // The company form needs appcompanylevel to be 'true'.
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    dmi = dmiMenuItem.Items.Add(Application["appcompanyterm"].ToString());
                    dmi.NavigateUrl = "FormDesigner.aspx?form=company";
                    dmi.Target = InnerFrm;
                }

                dmi = dmiMenuItem.Items.Add(Application["appsiteterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=site";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appeclientterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=client";
                dmi.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("Login Forms");

                dmi = dmiMenuItem.Items.Add("Login");
                dmi.NavigateUrl = "FormDesigner.aspx?form=loginuser";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Login " + Application["appuserterm"]);
                dmi.NavigateUrl = "FormDesigner.aspx?form=standaloneloginuser";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Login " + Application["appenduserterm"]);
                dmi.NavigateUrl = "FormDesigner.aspx?form=standaloneloginenduser";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Register " + Application["appenduserterm"]);
                dmi.NavigateUrl = "FormDesigner.aspx?form=registerenduser";
                dmi.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("Quick Info Forms");

                dmi = dmiMenuItem.Items.Add(Application["appsiteterm"] + " Quick Info");
                dmi.NavigateUrl = "FormDesignerQuk.aspx?quickinfo=site";
                dmi.Target = InnerFrm;

                // Both quick-info list views go to the resultset designer with global=true, not to
                // the quick-info designer.
                dmi = dmiMenuItem.Items.Add(Application["appsiteterm"] + " Quick Info List View");
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=siteqilistview";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appenduserterm"] + " Quick Info");
                dmi.NavigateUrl = "FormDesignerQuk.aspx?quickinfo=enduser";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appenduserterm"] + " Quick Info List View");
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=enduserqilistview";
                dmi.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("General Forms");

                dmi = dmiMenuItem.Items.Add(Application["apppriorityterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=priority";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appsurveyterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=survey";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appsolutionterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=solution";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["appenduserterm"] + " " + Application["appsolutionterm"].ToString());
                dmi.NavigateUrl = "FormDesigner.aspx?form=endusersolution";
                dmi.Target = InnerFrm;


                DataSet dsBrd;
                // The brand list feeds the banner entries below.
                dsBrd = BrandDA.GetBrandList();

                // dmiMenuItem is reassigned to a Banners child of General Forms, so the brand
                // entries sit one level deeper. Settings below is added at the top level again.
                dmiMenuItem = dmiMenuItem.Items.Add("Banners");

                dmi = dmiMenuItem.Items.Add("Default");
                // The Default banner passes an empty brand value; each brand row then adds its own
                // id.
                dmi.NavigateUrl = "FormDesigner.aspx?form=banner&brand=";
                dmi.Target = InnerFrm;

                // Only a null result or one with no table is skipped. An empty table leaves
                // Default as the only banner.
                if (dsBrd != null && dsBrd.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsBrd.Tables[0].Rows)
                    {
                        dmi = dmiMenuItem.Items.Add(dr["sys_brand_desc"].ToString());
                        dmi.NavigateUrl = "FormDesigner.aspx?form=banner&brand=" + dr["sys_brand_id"];
                        dmi.Target = InnerFrm;
                    }
                }

                dmiMenuItem = WebDataMenu2.Items.Add("Settings");
                dmiMenuItem.NavigateUrl = "FormDesignerSetting.aspx";
                dmiMenuItem.Target = InnerFrm;

                break;
            // Lists one data designer per table name, with problem and change gated on apprpclevel
            // and company on appcompanylevel.
            case "DataDesign":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                dmi = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=request";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appactionterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=action";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("Problem Data");
                    dmi.NavigateUrl = "DataDesign.aspx?table=problem";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Change Data");
                    dmi.NavigateUrl = "DataDesign.aspx?table=change";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add(Application["appuserterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=user";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appenduserterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=euser";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add(Application["appcompanyterm"] + " Data");
                    dmi.NavigateUrl = "DataDesign.aspx?table=company";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add(Application["appeclientterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=eclient";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appsiteterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=site";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appsolutionterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=solution";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["apppriorityterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=priority";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appsurveyterm"] + " Data");
                dmi.NavigateUrl = "DataDesign.aspx?table=survey";
                dmi.Target = InnerFrm;
                break;
            case "GlobalListViews":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                // Every entry here passes global=true to the resultset designer. The problem and
                // change defaults need apprpclevel.
                dmi = WebDataMenu2.Items.Add("Default " + Application["apprequestterm"].ToString());
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultrequest";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Default " + Application["appactionterm"].ToString());
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultaction";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Default Select " + Application["appenduserterm"]);
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultselectenduser";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Default " + Application["appsurveyterm"]);
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultsurvey";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appenduserterm"] + " " + Application["apprequestterm"]);
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=enduserrequest";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appenduserterm"] + " " + Application["appactionterm"]);
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=enduseraction";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("Default Problem");
                    dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultproblem";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Default Change");
                    dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultchange";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Asset");
                dmi.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=asset";
                dmi.Target = InnerFrm;

                // Copy is both a link and a parent: clicking it opens the same page as its first
                // child.
                dmiMenuItem = WebDataMenu2.Items.Add("Copy");
                dmiMenuItem.NavigateUrl = "FormDesignerResultSetCopyFrmDef.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Copy List Views From Default");
                dmi.NavigateUrl = "FormDesignerResultSetCopyFrmDef.aspx";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Copy List Views To Default");
                dmi.NavigateUrl = "FormDesignerResultSetCopyToDef.aspx";
                dmi.Target = InnerFrm;
                break;
            case "Libraries":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                // The request-term item links to the class library and is also the parent of the
                // four request libraries.
                dmiMenuItem = WebDataMenu2.Items.Add(Application["apprequestterm"].ToString());
                dmiMenuItem.NavigateUrl = "LibReqClass.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["apprequestterm"] + " Classes");
                dmi.NavigateUrl = "LibReqClass.aspx";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["apprequesttypeterm"].ToString() + "s");
                dmi.NavigateUrl = "LibReqType.aspx";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["apprequestterm"] + " Statuses");
                dmi.NavigateUrl = "LibReqStatus.aspx";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add(Application["apprequestterm"] + " Templates");
                dmi.NavigateUrl = "LibReqTemplate.aspx";
                dmi.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add(Application["appactionterm"] + " Types");
                dmiMenuItem.NavigateUrl = "LibTaskType.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add(Application["apppriorityterm"].ToString());
                dmiMenuItem.NavigateUrl = "LibPriority.aspx";
                dmiMenuItem.Target = InnerFrm;

                // Problem statuses and the Change group appear only when apprpclevel is 'true'.
                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmiMenuItem = WebDataMenu2.Items.Add("Problem Statuses");

                    dmiMenuItem.NavigateUrl = "LibProblemStatus.aspx";
                    dmiMenuItem.Target = InnerFrm;

                    // The Change item links to the status page itself and also holds the status,
                    // type and request-type children.
                    dmiMenuItem = WebDataMenu2.Items.Add("Change");

                    dmiMenuItem.NavigateUrl = "LibChgStatus.aspx";
                    dmiMenuItem.Target = InnerFrm;

                    dmi = dmiMenuItem.Items.Add("Change Statuses");
                    dmi.NavigateUrl = "LibChgStatus.aspx";
                    dmi.Target = InnerFrm;

                    dmi = dmiMenuItem.Items.Add("Change Types");
                    dmi.NavigateUrl = "LibChgType.aspx";
                    dmi.Target = InnerFrm;

                    dmi = dmiMenuItem.Items.Add("Change Request Types");
                    dmi.NavigateUrl = "LibChgReqType.aspx";
                    dmi.Target = InnerFrm;
                }

                dmiMenuItem = WebDataMenu2.Items.Add("Services");
                dmiMenuItem.NavigateUrl = "LibITService.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("Impact");
                dmiMenuItem.NavigateUrl = "LibImpact.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("Urgency");
                dmiMenuItem.NavigateUrl = "LibUrgency.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("Email");
                dmiMenuItem.NavigateUrl = "LibEmailKeyWords.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Email Keywords");
                dmi.NavigateUrl = "LibEmailKeyWords.aspx";
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Email Settings & Bodies");
                // The settings-and-bodies page differs by apprpclevel: LibEmailBodyRPC.aspx when
                // it is 'true', LibEmailBody.aspx otherwise.
                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi.NavigateUrl = "LibEmailBodyRPC.aspx";
                }
                else
                {
                    dmi.NavigateUrl = "LibEmailBody.aspx";
                }
                dmi.Target = InnerFrm;

                dmi = dmiMenuItem.Items.Add("Out Of Office");
                dmi.NavigateUrl = "LibEmailOOF.aspx";
                dmi.Target = InnerFrm;

                dmiMenuItem = WebDataMenu2.Items.Add("Cost Items");
                dmiMenuItem.NavigateUrl = "CostItem.aspx";
                dmiMenuItem.Target = InnerFrm;


                dmiMenuItem = WebDataMenu2.Items.Add("Drop Down Lists");
                dmiMenuItem.NavigateUrl = "LibCombo.aspx";
                dmiMenuItem.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Brands");
                dmi.NavigateUrl = "LibBrands.aspx";
                dmi.Target = InnerFrm;
                break;
            // Lists management pages for users, groups, end users, clients and sites, plus absence
            // pages. Company depends on appcompanylevel and the CAB group on apprpclevel.
            case "CompanyStructure":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmi = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"]);
                dmi.NavigateUrl = "UGAnalyst.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"] + " Group");
                dmi.NavigateUrl = "UGAnalGroup.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Manage " + Application["appenduserterm"]);
                dmi.NavigateUrl = "UGEUser.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Manage " + Application["appeclientterm"]);
                dmi.NavigateUrl = "UGDept.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Manage " + Application["appsiteterm"]);
                dmi.NavigateUrl = "UGSite.aspx";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("Manage " + Application["appcompanyterm"]);
                    dmi.NavigateUrl = "UGCompany.aspx";
                    dmi.Target = InnerFrm;
                }

                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("Manage CAB Group");
                    dmi.NavigateUrl = "UGCabGrp.aspx";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"] + " Absence Approver");
                dmi.NavigateUrl = "UserAbsenceApprover.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"] + " Absence Types");
                dmi.NavigateUrl = "UGAbsType.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appuserterm"] + " Availability Server");
                dmi.NavigateUrl = "UserAbsenceExchange.aspx";
                dmi.Target = InnerFrm;

                break;
            // This case adds two entries; only Manage Reports gets a URL and a target.
            case "Reports":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmi = WebDataMenu2.Items.Add("Manage Reports");
                dmi.NavigateUrl = "Reporing.aspx";
                dmi.Target = InnerFrm;

                WebDataMenu2.Items.Add("Schedule Reports");
                break;
            case "GeneralSettings":

                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmi = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Settings");
                dmi.NavigateUrl = "SysReq.aspx";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("Problem Settings");
                    dmi.NavigateUrl = "SysProblem.aspx";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Change Settings");
                    dmi.NavigateUrl = "SysChg.aspx";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Auto Assignment Options");
                dmi.NavigateUrl = "SysAssignment.aspx";
                dmi.Target = InnerFrm;

                // With apprpclevel on, business rules are split into three lists by type letter r,
                // p and c. Otherwise a single list uses type r.
                if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Business Rules");
                    dmi.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=r";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Problem Business Rules");
                    dmi.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=p";
                    dmi.Target = InnerFrm;

                    dmi = WebDataMenu2.Items.Add("Change Business Rules");
                    dmi.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=c";
                    dmi.Target = InnerFrm;
                }
                else
                {
                    dmi = WebDataMenu2.Items.Add("Business Rules");
                    dmi.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=r";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Security");
                dmi.NavigateUrl = "SysSecurity.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["appsurveyterm"].ToString());
                dmi.NavigateUrl = "SysSurvey.aspx";
                dmi.Target = InnerFrm;


                dmi = WebDataMenu2.Items.Add("Default Closed Periods");
                dmi.NavigateUrl = "SysGlobalCP.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Default Working Hours");
                dmi.NavigateUrl = "SysGlobalWH.aspx";
                dmi.Target = InnerFrm;

                break;
            // Flat-file import and external-database export appear only when their own settings
            // are 'true'; the remaining utilities are always listed.
            case "Utilities":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                dmi = WebDataMenu2.Items.Add("LDAP (AD) Import " + Application["appenduserterm"]);
                dmi.NavigateUrl = "UtlImpEUserADList.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("LDAP (AD) Import " + Application["appuserterm"]);
                dmi.NavigateUrl = "UtlImpUserADList.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Import " + Application["appenduserterm"] + " .CSV .TXT");
                dmi.NavigateUrl = "UtlImportEUserMenu.aspx";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("appenableimportflatfile", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add("Import Flat File");
                    dmi.NavigateUrl = "UtlImportExternalFlatFile.aspx";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Export Data");
                dmi.NavigateUrl = "UtlExportTbl.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Export XML");
                dmi.NavigateUrl = "UtlExportReqXMLFormat.aspx";
                dmi.Target = InnerFrm;

                if (SysDA.GetSettingValue("appenableexportreqexternaldb", Application) == "true")
                {
                    dmi = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Export DB");
                    dmi.NavigateUrl = "UtlExportReqDBInfo.aspx";
                    dmi.Target = InnerFrm;
                }

                dmi = WebDataMenu2.Items.Add("Purging");
                dmi.NavigateUrl = "UtlPurge.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Clear Down Database");
                dmi.NavigateUrl = "UtlClearDB.aspx";
                dmi.Target = InnerFrm;

                break;
            // A fixed list of system pages with no condition.
            case "SystemSettings":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmi = WebDataMenu2.Items.Add("Application Settings");
                dmi.NavigateUrl = "SysApplication.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Application Database Connection");
                dmi.NavigateUrl = "SysDBConn.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Application Terms");
                dmi.NavigateUrl = "SysTerms.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Application Font");
                dmi.NavigateUrl = "SysFont.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("Email Server Settings");
                dmi.NavigateUrl = "SysEmail.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("AuditWizard");
                dmi.NavigateUrl = "SysAuditWizd.aspx";
                dmi.Target = InnerFrm;

                dmi = WebDataMenu2.Items.Add("License Information");
                dmi.NavigateUrl = "SysLics.aspx";
                dmi.Target = InnerFrm;

                break;
            // Any unknown key, including an empty one, empties the menu and hides it.
            default:
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Visible = false;

                break;
        }
    }

    /// <summary>
    /// Handles plain toolbar button clicks by key, filling WebDataMenu2 with fixed text entries.
    /// Apart from the first ListView entry, which has a URL and a target, the added items carry
    /// text only. appcompanylevel is the only setting read, and an unknown key clears and hides the
    /// menu.
    /// </summary>
    protected void UltraWebToolbar1_ButtonClicked(object sender, ButtonEvent be)
    {
        // sender must be a TBarButton, or the cast throws an InvalidCastException. The ButtonEvent
        // argument is not read.
        TBarButton button = (TBarButton)sender;
        DataMenuItem dmiMenuItem;

        switch (button.Key)
        {
            case "ListView":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                dmiMenuItem = new DataMenuItem("View Requests", "ReqInfo.aspx?sys_request_id=123", InnerFrm);
                WebDataMenu2.Items.Add(dmiMenuItem);
                    WebDataMenu2.Items.Add("View Problems");
                    WebDataMenu2.Items.Add("View Changes");

                WebDataMenu2.Items.Add("View Tasks");

                    // Only the three class entries are children of Log New Request; the entries
                    // around it are top-level siblings.
                    dmiMenuItem = WebDataMenu2.Items.Add("Log New Request");
                    dmiMenuItem.Items.Add("Request Class A");
                    dmiMenuItem.Items.Add("Request Class B");
                    dmiMenuItem.Items.Add("Request Class C");
              
                WebDataMenu2.Items.Add("Log New Problem");


                WebDataMenu2.Items.Add("Log New Change");

                WebDataMenu2.Items.Add("Log New Task");
                break;
            case "Search":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Items.Add("Search Requests");
                WebDataMenu2.Items.Add("Search Problems");
                WebDataMenu2.Items.Add("Search Changes");
                WebDataMenu2.Items.Add("Search Tasks");
                WebDataMenu2.Items.Add("Search Surveys");
                break;
            case "FormDesign":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                // All the entries below are siblings under one parent, so labels such as 'Sub
                // Class 1' appear more than once in the same list.
                dmiMenuItem = WebDataMenu2.Items.Add("Request + Task Forms");
                    dmiMenuItem.Items.Add("End User Request");
                    dmiMenuItem.Items.Add("Sub Class 1");
                    dmiMenuItem.Items.Add("Sub Class 2");

                    dmiMenuItem.Items.Add("Spawn Request");
                    dmiMenuItem.Items.Add("Sub Class 1");
                    dmiMenuItem.Items.Add("Sub Class 2");

                    dmiMenuItem.Items.Add("Copy Request Forms");
                    dmiMenuItem.Items.Add("Task");

                    dmiMenuItem.Items.Add("Analyst Request");
                    dmiMenuItem.Items.Add("Sub Class 1");
                    dmiMenuItem.Items.Add("Sub Class 2");

                dmiMenuItem = WebDataMenu2.Items.Add("Problem + Change Forms");
                    dmiMenuItem.Items.Add("Problem");
                    dmiMenuItem.Items.Add("Change Request");

                dmiMenuItem = WebDataMenu2.Items.Add("Search Forms");
                    dmiMenuItem.Items.Add("Search Requests");
                    dmiMenuItem.Items.Add("Search Problems");
                    dmiMenuItem.Items.Add("Search Changes");
                    dmiMenuItem.Items.Add("Search Tasks");
                    dmiMenuItem.Items.Add("Search Surveys");
                    dmiMenuItem.Items.Add("End User Search Request");

                dmiMenuItem = WebDataMenu2.Items.Add("Organisation + User Forms");
                    dmiMenuItem.Items.Add("Analyst");
                    dmiMenuItem.Items.Add("End User");
                    
                // The Company entry follows the same appcompanylevel setting as the group handler.
                if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        dmiMenuItem.Items.Add("Company");
                    }

                    dmiMenuItem.Items.Add("Site");
                    dmiMenuItem.Items.Add("Department");

                dmiMenuItem = WebDataMenu2.Items.Add("Login Forms");
                    dmiMenuItem.Items.Add("Login");
                    dmiMenuItem.Items.Add("Login Analyst");
                    dmiMenuItem.Items.Add("Login End User");
                    dmiMenuItem.Items.Add("Register End User");

                dmiMenuItem = WebDataMenu2.Items.Add("Quick Info Forms");
                    dmiMenuItem.Items.Add("Site Quick Info");
                    dmiMenuItem.Items.Add("End User Quick Info");

                // Priority and Solution are added to WebDataMenu2 itself, not under General Forms,
                // so General Forms has no children.
                dmiMenuItem = WebDataMenu2.Items.Add("General Forms");
                WebDataMenu2.Items.Add("Priority");
                WebDataMenu2.Items.Add("Solution");
                break;
            case "GlobalListViews":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Items.Add("Request");
                WebDataMenu2.Items.Add("Task");
                WebDataMenu2.Items.Add("Problem");
                WebDataMenu2.Items.Add("Changes");
                WebDataMenu2.Items.Add("Select End User");
                WebDataMenu2.Items.Add("End User Request");
                WebDataMenu2.Items.Add("End User Task");
                WebDataMenu2.Items.Add("End User List View");
                WebDataMenu2.Items.Add("Company List View");
                WebDataMenu2.Items.Add("Site List View");
                WebDataMenu2.Items.Add("Copy List Views From Default");
                WebDataMenu2.Items.Add("Copy List Views To Default");
                break;
            case "Libraries":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Items.Add("Request Classes");
                WebDataMenu2.Items.Add("Request Types");
                WebDataMenu2.Items.Add("Request Statuses");
                WebDataMenu2.Items.Add("Request Templates");
                WebDataMenu2.Items.Add("Recurring Requests");

                WebDataMenu2.Items.Add("Task Types");
                WebDataMenu2.Items.Add("Recurring Tasks");

                WebDataMenu2.Items.Add("Change Types");
                WebDataMenu2.Items.Add("Change Statuses");

                WebDataMenu2.Items.Add("Priority / SLA");
                WebDataMenu2.Items.Add("Problem Statuses");

                WebDataMenu2.Items.Add("Services");
                WebDataMenu2.Items.Add("Impact");
                WebDataMenu2.Items.Add("Urgency");

                WebDataMenu2.Items.Add("Email Notifications");
                WebDataMenu2.Items.Add("Email Keywords");

                WebDataMenu2.Items.Add("Combination Drop Down Lists");
                break;
            case "AssignmentAndOwnership":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                WebDataMenu2.Items.Add("General Auto Assignment Options");
                WebDataMenu2.Items.Add("Assign Analyst Skills");
                WebDataMenu2.Items.Add("Assign Analyst Group Skills");
                WebDataMenu2.Items.Add("Business Rules");
                break;
            case "CompanyStructure":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Items.Add("Organisation Details");
                WebDataMenu2.Items.Add("Assign Analyst Skills");
                WebDataMenu2.Items.Add("Assign Analyst Group Skills");
                WebDataMenu2.Items.Add("Business Rules");
                break;
            case "Reports":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Items.Add("Manage Reports");
                WebDataMenu2.Items.Add("Schedule Reports");
                break;
            case "GeneralSettings":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Items.Add("Request Settings");

                WebDataMenu2.Items.Add("General Security");
                WebDataMenu2.Items.Add("Global End User Security");
                WebDataMenu2.Items.Add("Global Analyst Security");
                WebDataMenu2.Items.Add("Survey");
                break;
            case "Utilities":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();

                WebDataMenu2.Items.Add("LDAP (Active Directory) Import");
                WebDataMenu2.Items.Add("Import End User .CSV .TXT");
                WebDataMenu2.Items.Add("Import Analysts .CSV .TXT");
                WebDataMenu2.Items.Add("Import Solutions");
                WebDataMenu2.Items.Add("Import Request Types");


                WebDataMenu2.Items.Add("AuditWizard");
                WebDataMenu2.Items.Add("Single User");
                WebDataMenu2.Items.Add("Export Data");
                WebDataMenu2.Items.Add("Export Bin");
                WebDataMenu2.Items.Add("Database Backup");
                WebDataMenu2.Items.Add("Clear Down Database");


                break;
            case "SystemSettings":
                WebDataMenu2.Visible = true;
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Items.Add("Application Settings");


                WebDataMenu2.Items.Add("Application Database Connection");

                WebDataMenu2.Items.Add("License Information");
                WebDataMenu2.Items.Add("Email Server Settings");
                WebDataMenu2.Items.Add("Application Terms");
                WebDataMenu2.Items.Add("Application Colour Theme");
                WebDataMenu2.Items.Add("Banners");
                break;
            default:
                
                WebDataMenu2.Items.Clear();
                WebDataMenu2.Visible = false;
                break;
        }
    }
    #endregion
    #region WebForm Designer generated code
    protected HtmlHead Head1;
    /// <summary>
    /// Carries the posted minute value that Page_LoadComplete reads. When it is not empty it must
    /// parse as an integer.
    /// </summary>
    protected HiddenField HiddenFieldClientTime;
    protected ScriptManager ScriptManager1;
    /// <summary>
    /// Icon menu whose items 0 to 4 are filled in and pruned in Page_Load; its pixel width shrinks
    /// with each entry removed.
    /// </summary>
    protected Infragistics.Web.UI.NavigationControls.WebDataMenu WebDataMenu1;
    /// <summary>
    /// Only its first item is used, as the parent of the quick actions.
    /// </summary>
    protected Infragistics.Web.UI.NavigationControls.WebDataMenu WebDataMenu3;
    /// <summary>
    /// Its first item is the button group that Page_Load prunes. Selecting a button in it drives
    /// GroupButtonClicked.
    /// </summary>
    protected Infragistics.WebUI.UltraWebToolbar.UltraWebToolbar UltraWebToolbar1;
    /// <summary>
    /// Rebuilt on each toolbar click by whichever handler runs. It is hidden again whenever a key
    /// matches no case.
    /// </summary>
    protected Infragistics.Web.UI.NavigationControls.WebDataMenu WebDataMenu2;
    protected Panel Panel1;
    protected UpdatePanel UpdatePanel2;
    protected HtmlForm form1;
#endregion
}
