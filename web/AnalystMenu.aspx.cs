/*
 * Builds the analyst frame's navigation: a taskbar menu (WebDataMenu1), a toolbar
 * (UltraWebToolbar1), a quick-action menu (WebDataMenu3) and a sub-menu (WebDataMenu2) that is
 * refilled whenever a toolbar button is clicked. Page_Load loads the signed-in user's row into
 * drUser on every request. On the first request only, it also trims taskbar items and toolbar
 * buttons by role, per-user flags and application settings, calling GetEMailImg for the mail icon.
 * The two toolbar handlers rebuild WebDataMenu2, and nearly every linked item opens its page in
 * the frame named by InnerFrm. Page_LoadComplete then stores a date format and a UTC offset in
 * session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.WebUI.UltraWebToolbar;

/// <summary>
/// ASP.NET creates one instance per request, so drUser is loaded again and bEmailAllowed starts at
/// true on each request, postbacks included.
/// </summary>
public class Analyst_AnalystMenu : System.Web.UI.Page
{
    /// <summary>
    /// Frame name given as the Target of sub-menu items and as the window name in the Reporting
    /// startup script, so those pages load into that named frame rather than replacing this page.
    /// </summary>
    public const string InnerFrm = "innerContentFrm";

    /// <summary>
    /// ASP.NET fills these protected fields from the markup's controls of the same IDs.
    /// </summary>
    protected HtmlHead Head1;
    /// <summary>
    /// Holds text posted by the client that Page_LoadComplete reads as a whole number of minutes.
    /// </summary>
    protected HiddenField HiddenFieldClientTime;
    protected ScriptManager ScriptManager1;
    /// <summary>
    /// Taskbar whose first five items Page_Load addresses by index (0 to 4), so their order in the
    /// markup must match what those indexes assume.
    /// </summary>
    protected WebDataMenu WebDataMenu1;
    /// <summary>
    /// Its first item is the root of the quick-action entries that Page_Load rebuilds on the first
    /// request.
    /// </summary>
    protected WebDataMenu WebDataMenu3;
    protected Infragistics.WebUI.UltraWebToolbar.UltraWebToolbar UltraWebToolbar1;
    /// <summary>
    /// Sub-menu that both toolbar handlers clear and refill, or hide for keys they do not handle.
    /// </summary>
    protected WebDataMenu WebDataMenu2;
    protected Panel Panel1;
    /// <summary>
    /// Passed to RegisterStartupScript in the Reporting case, so the script is registered against
    /// this panel.
    /// </summary>
    protected UpdatePanel UpdatePanel2;
    protected HtmlForm form1;

    /// <summary>
    /// Set in Page_Load on every request, postbacks included, before GetEMailImg or either toolbar
    /// handler reads it. Holds per-user flags such as sys_emailaccesssite, sys_userallowmonitor and
    /// the *_resultset_modify permissions.
    /// </summary>
    private DataRow drUser;

    /// <summary>
    /// Cleared only by the first-request branch of Page_Load when the email item is removed. On
    /// postbacks that branch is skipped, so the field keeps its initial true.
    /// </summary>
    public bool bEmailAllowed = true;

    /// <summary>
    /// PreInit comes before controls render. A user agent containing "Chrome" in any letter case
    /// gets ClientTarget "uplevel", so ASP.NET renders for a full-capability browser instead of the
    /// capabilities it detects.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        if (Request.ServerVariables["http_user_agent"].IndexOf("Chrome", StringComparison.CurrentCultureIgnoreCase) != -1)
        {
            this.Page.ClientTarget = "uplevel";
        }

    }

    /// <summary>
    /// Runs after Page_Load and any postback event handlers. The "strculture" key is filled only
    /// when the "applocaltime" setting is "true" and the user row exists; otherwise it stays empty.
    /// UtcTimeset ends as either a minute count or "+0".
    /// </summary>
    protected void Page_LoadComplete(object sender, EventArgs e)
    {

        // Cleared first, so a format chosen on an earlier request does not outlive a change of
        // setting or of the user's choice.
        Session["strculture"] = "";
        // Exact, case-sensitive compare: only the string "true" turns on per-user local time. Any
        // other value falls through to the "+0" offset at the bottom.
        if (SysDA.GetSettingValue("applocaltime", Application) == "true")
        {

            // Queries the user again instead of reusing drUser. If no row comes back, strculture
            // stays empty but the UTC offset is still worked out below.
            DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
            string strFormat = "";
            string strFormatVal = "";

            if (dsUser.Tables[0].Rows.Count > 0)
            {

                // A stored "" or "0" means the user picked no format, so the application-wide
                // default is used instead.
                if (dsUser.Tables[0].Rows[0]["sys_dateformat"].ToString() != "" && dsUser.Tables[0].Rows[0]["sys_dateformat"].ToString() != "0")
                {
                    strFormatVal = dsUser.Tables[0].Rows[0]["sys_dateformat"].ToString();
                    // Codes 1 and 2 put the month first, 3 and 4 put the day first, and 5 and 6
                    // use year-month-day. Odd codes use a 12-hour clock with AM/PM (tt), even
                    // codes a 24-hour clock. Any other code leaves strFormat empty, e.g. "4" gives
                    // "dd/MM/yyyy HH:mm" and "7" gives "".
                    switch (strFormatVal)
                    {
                        case "1":
                            strFormat = "MM/dd/yyyy hh:mm tt";
                            break;
                        case "2":
                            strFormat = "MM/dd/yyyy HH:mm";
                            break;
                        case "3":
                            strFormat = "dd/MM/yyyy hh:mm tt";
                            break;
                        case "4":
                            strFormat = "dd/MM/yyyy HH:mm";
                            break;
                        case "5":
                            strFormat = "yyyy-MM-dd hh:mm tt";
                            break;
                        case "6":
                            strFormat = "yyyy-MM-dd HH:mm";
                            break;
                        default:
                            break;

                    }
                }
                else
                {
                    // Uses the same code table as the user branch above, so both switches must be
                    // kept in step when a format is added.
                    strFormatVal = SysDA.GetSettingValue("appanaldefaultdateformat", Application);
                    switch (strFormatVal)
                    {
                        case "1":
                            strFormat = "MM/dd/yyyy hh:mm tt";
                            break;
                        case "2":
                            strFormat = "MM/dd/yyyy HH:mm";
                            break;
                        case "3":
                            strFormat = "dd/MM/yyyy hh:mm tt";
                            break;
                        case "4":
                            strFormat = "dd/MM/yyyy HH:mm";
                            break;
                        case "5":
                            strFormat = "yyyy-MM-dd hh:mm tt";
                            break;
                        case "6":
                            strFormat = "yyyy-MM-dd HH:mm";
                            break;
                        default:
                            break;

                    }

                }

                // Stored even when empty, which happens when the code was not 1 to 6.
                Session["strculture"] = strFormat;
            }

            // Dropped on each request while local time is on; nothing in this page sets it again.
            Session["cultureInfo"] = null;

            // Cleared so that each branch below has to set a fresh value.
            Session["UtcTimeset"] = null;

            // Empty text means the client posted nothing, so the offset falls back to "+0".
            // Non-empty text must parse as a whole number of minutes, because Convert.ToInt32
            // throws on anything else.
            if (this.HiddenFieldClientTime.Value != "")
            {
                DateTime date1 = DateTime.Now;
                DateTime date2 = DateTime.UtcNow;
                // The server's own offset from UTC, e.g. about +01:00 on a server clock one hour
                // ahead of UTC.
                TimeSpan difference = date1 - date2;
                int ClientUserDiff = Convert.ToInt32(this.HiddenFieldClientTime.Value);
                TimeSpan daylightTime = TimeSpan.FromMinutes(ClientUserDiff);
                // Adds the client's minutes to the server offset, and the next line negates the
                // sum. Worked case: a server clock at UTC and a field value of -60 give -(0 - 60
                // min) = +60 minutes.
                TimeSpan adjustDst = (difference + daylightTime);
                adjustDst = -(adjustDst);
                // Only the Hours and Minutes components are kept, and whole days beyond 24 hours
                // would be lost. Continuing the example, 1 hour × 60 + 0 minutes = 60, stored as
                // "60".
                int difVal = adjustDst.Hours;
                int totalMin = difVal * 60;
                totalMin = totalMin + adjustDst.Minutes;
                string Utctime = totalMin.ToString();

                // totalMin.ToString() is never empty, so in practice this only separates zero from
                // other values. Zero is stored as "+0", a positive count carries no sign, and a
                // negative one keeps its minus, e.g. "60" or "-330".
                if (Utctime != "" && Utctime != "0")
                {
                    Session["UtcTimeset"] = Utctime;

                }
                else
                {
                    Session["UtcTimeset"] = "+0";

                }
            }
            else
            {
                // No client value posted, so a zero offset is assumed.
                Session["UtcTimeset"] = "+0";
            }


        }
        else
        {
            // Local time is switched off, so the offset is fixed at zero whatever the client sent.
            Session["UtcTimeset"] = "+0";
        }
    }




    /// <summary>
    /// Runs on every request, postbacks included, and before the toolbar event handlers in the page
    /// lifecycle. It clears two session keys, checks the login, loads the user row into drUser, and
    /// on the first request only shapes the taskbar, toolbar and quick-action menu.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both keys are emptied each time this page loads, so values kept from earlier pages do
        // not stay in session past it.
        Session["reqclassname"] = "";
        Session["reqId"] = "";

        LayUtil.CheckLoginUser(Session, Response);

        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        // Accepts only a data set with at least one table holding at least one row; the first row
        // becomes drUser.
        if (dsUser != null && dsUser.Tables.Count > 0 && dsUser.Tables[0].Rows.Count > 0)
        {
            drUser = dsUser.Tables[0].Rows[0];
        }
        else
        {
            // Without a user row the response is ended here, because the rest of the page reads
            // drUser without testing it for null.
            Response.End();
            return;
        }
        // Menu shaping runs only on the first request. On postbacks this block is skipped and
        // bEmailAllowed keeps its default.
        if (!IsPostBack)
        {
            // Pixels to take off the taskbar's 105px width: 24 for each of the logoff and email
            // items removed, and 22 for the first item.
            int intMoveWidth = 0;

            //Menu
            WebDataMenu1.Items[0].ImageUrl = "~/Application_Images/Taskbar/main_menu.png";
            WebDataMenu1.Items[1].ImageUrl = "~/Application_Images/Taskbar/admin.png";


            string strImg;
            // Has to run before any RemoveAt below. It also writes the tooltip of Items[2], which
            // is the email item only while no earlier item has been removed.
            strImg = GetEMailImg();

            // Set before any removal; if the path is empty, the item is removed further down.
            WebDataMenu1.Items[2].ImageUrl = strImg;
            WebDataMenu1.Items[3].ImageUrl = "~/Application_Images/Taskbar/icons_Help_24px_small.png";
            // Only the exact value "false" keeps the logoff item. "true", an empty value or any
            // other text removes it.
            if (SysDA.GetSettingValue("securityhideuserlogoff", Application) == "false")
            {
                WebDataMenu1.Items[4].ImageUrl = "~/Application_Images/Taskbar/Icon_exit_24px_small.png";
                // The current brand query value is carried onto the login link, and target _parent
                // loads it into the parent frame instead of this one.
                WebDataMenu1.Items[4].NavigateUrl = "Login.aspx?brand="+ LayUtil.GetQueryString(Request, "brand");
                WebDataMenu1.Items[4].Target = "_parent";
            }
            else
            {
                // Index 4 is removed before index 2 and index 0. Removing the highest index first
                // means each later RemoveAt still hits the item its index named before any
                // removal.
                WebDataMenu1.Items.RemoveAt(4);
                intMoveWidth = intMoveWidth + 24;
            }


            // GetEMailImg returns an empty path when the analyst's access code is "0" or the mail
            // query gives no table. The item then goes and bEmailAllowed turns false.
            if (strImg == "")
            {
                WebDataMenu1.Items.RemoveAt(2);
                intMoveWidth = intMoveWidth + 24;
                bEmailAllowed = false;
            }

            // Compared case-sensitively with "administrator". Any other role loses the first
            // taskbar item.
            if (Session["Role"].ToString() != "administrator")
            {
                WebDataMenu1.Items.RemoveAt(0);
                intMoveWidth = intMoveWidth + 22;
                // The administrator's sections, the toolbar's second group, likewise.
                UltraWebToolbar1.Items.RemoveAt(1);
            }

            // E.g. a non-administrator with logoff hidden and no email access: 105 - (24 + 24 +
            // 22) = 35px.
            WebDataMenu1.Width = new Unit((105 - intMoveWidth).ToString()+"px");



            // The first toolbar group, whose buttons are addressed by their original indexes. The
            // text change at 6 comes before any removal, and the removals run 5, 2, 0 in
            // descending order so no index shifts under a later one.
            TBButtonGroup tbg = (TBButtonGroup)UltraWebToolbar1.Items[0];
            // The plural is formed by appending "s" to the configured solution term.
            tbg.Buttons[6].Text = Application["appsolutionterm"].ToString() + "s";
            // Button 5 stays only when "appawenabled" is exactly "true".
            if (SysDA.GetSettingValue("appawenabled", Application) != "true")
            {
                tbg.Buttons.RemoveAt(5);
            }

            // Button 2 goes only when sys_usecalendar is exactly "0"; any other value, including
            // an empty one from a null column, keeps it.
            if (drUser["sys_usecalendar"].ToString() == "0")
            {
                tbg.Buttons.RemoveAt(2);
            }
            // Opposite test: button 0 stays only for exactly "1". The same flag gates the
            // dashboard quick actions below.
            if (drUser["sys_userallowmonitor"].ToString() != "1")
            {
                tbg.Buttons.RemoveAt(0);
            }

            DataSet dsReqClass = null;
            // Restricted users ("1") get only their assigned classes; everyone else gets the full
            // class list.
            if (drUser["sys_requestclassrestrict"].ToString() == "1")
            {
                dsReqClass = UserDA.GetUserReqClassInfoOrderByDescription(Session["User"].ToString());

            }
            else
            {
                dsReqClass = LibReqClassBR.GetReqClassListOrderByDescription();
            }

            // Set of permitted class ids used to filter quick actions. The "true" value only marks
            // presence and is tested as non-null below.
            Hashtable htReqClass = new Hashtable();
            foreach (DataRow rwReqClass in dsReqClass.Tables[0].Rows)
            {
                htReqClass[rwReqClass["sys_requestclass_id"].ToString()] = "true";
            }


            // Children of the quick-action root are cleared and rebuilt from the user's stored
            // rows on each first request.
            DataMenuItem diParent = WebDataMenu3.Items[0];
            diParent.Items.Clear();

            // Each row supplies a category, a caption (sys_menu_text), two values (sys_menu_val,
            // sys_menu_val2), a key, a URL and an optional icon. Every item added calls the client
            // function Navto with the row's key and URL.
            DataSet dsQA = UserDA.GetUserQA(Session["User"].ToString());

            if (dsQA != null && dsQA.Tables.Count > 0 && dsQA.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow rw in dsQA.Tables[0].Rows)
                {
                    string strCat = rw["sys_menu_category"].ToString();
                    // reqclass rows appear only when their class id in sys_menu_val is in
                    // htReqClass, so a shortcut to a class the user may not use is left out. In
                    // the caption, {{reqclass}} becomes sys_menu_val2; in the URL, it becomes
                    // sys_menu_val. E.g. "Log {{reqclass}}" with val2 "Hardware" reads "Log
                    // Hardware".
                    if (strCat == "reqclass")
                    {
                        if (htReqClass[rw["sys_menu_val"].ToString()] != null)
                        {
                            string strVal = rw["sys_menu_text"].ToString().Replace("{{reqclass}}", rw["sys_menu_val2"].ToString());
                            // The caption goes through LayUtil.RplTm after the placeholder is
                            // replaced.
                            DataMenuItem dsiItem = diParent.Items.Add(LayUtil.RplTm(Application, strVal));
                            dsiItem.NavigateUrl = "javascript:Navto('" + rw["sys_menu_key"].ToString() + "','" + rw["sys_menu_url"].ToString().Replace("{{reqclass}}", rw["sys_menu_val"].ToString()) + "');";
                            // An empty icon column leaves the item's default image in place.
                            if (rw["sys_menu_icon"].ToString()!="")
                            {
                                dsiItem.ImageUrl = rw["sys_menu_icon"].ToString();
                            }
                        }
                    }
                    else if (strCat == "pc")
                    {
                        // pc rows are shown only while the "apprpclevel" setting is exactly
                        // "true".
                        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                        {
                            DataMenuItem dsiItem = diParent.Items.Add(LayUtil.RplTm(Application, rw["sys_menu_text"].ToString()));
                            dsiItem.NavigateUrl = "javascript:Navto('" + rw["sys_menu_key"].ToString() + "','" + rw["sys_menu_url"].ToString() + "');";
                            if (rw["sys_menu_icon"].ToString() != "")
                            {
                                dsiItem.ImageUrl = rw["sys_menu_icon"].ToString();
                            }
                        }
                    }
                    else if (strCat == "dashboard")
                    {
                        // dashboard rows use the same sys_userallowmonitor "1" test that keeps
                        // toolbar button 0.
                        if (drUser["sys_userallowmonitor"].ToString() == "1")
                        {
                            DataMenuItem dsiItem = diParent.Items.Add(LayUtil.RplTm(Application, rw["sys_menu_text"].ToString()));
                            dsiItem.NavigateUrl = "javascript:Navto('" + rw["sys_menu_key"].ToString() + "','" + rw["sys_menu_url"].ToString() + "');";
                            if (rw["sys_menu_icon"].ToString() != "")
                            {
                                dsiItem.ImageUrl = rw["sys_menu_icon"].ToString();
                            }
                        }
                    }
                    else if (strCat == "reqtemplate")
                    {
                        // reqtemplate rows are not filtered. {{name}} in the caption becomes
                        // sys_menu_val2, and {{id}} in the URL becomes sys_menu_val.
                        string strVal= rw["sys_menu_text"].ToString().Replace("{{name}}", rw["sys_menu_val2"].ToString());
                        DataMenuItem dsiItem = diParent.Items.Add(LayUtil.RplTm(Application, strVal));
                        dsiItem.NavigateUrl = "javascript:Navto('" + rw["sys_menu_key"].ToString() + "','" + rw["sys_menu_url"].ToString().Replace("{{id}}", rw["sys_menu_val"].ToString()) + "');";
                        if (rw["sys_menu_icon"].ToString() != "")
                        {
                            dsiItem.ImageUrl = rw["sys_menu_icon"].ToString();
                        }


                    }
                    else
                    { 
                        // Any other category, including an empty one, is added with its caption
                        // and URL as stored, with no placeholder replacement.
                        DataMenuItem dsiItem = diParent.Items.Add(LayUtil.RplTm(Application, rw["sys_menu_text"].ToString()));
                        dsiItem.NavigateUrl = "javascript:Navto('" + rw["sys_menu_key"].ToString() + "','" + rw["sys_menu_url"].ToString() + "');";
                        if (rw["sys_menu_icon"].ToString() != "")
                        {
                            dsiItem.ImageUrl = rw["sys_menu_icon"].ToString();
                        }


                    }



                }



                // The separator is added whenever the user has stored rows, even if every row was
                // filtered out above.
                DataMenuItem dsiSep = new DataMenuItem();
                dsiSep.IsSeparator = true;
                diParent.Items.Add(dsiSep);
            }

            // Added in every case, so the quick-action menu always has at least this entry. It
            // opens the quick-action editor through Navto under the AnalystSettings key.
            DataMenuItem dsiAdd = diParent.Items.Add("Customize ...");
            dsiAdd.NavigateUrl = "javascript:Navto('AnalystSettings','QAItems.aspx');";

   
        }
    }

    /// <summary>
    /// Picks the taskbar email icon from how many mailin rows the analyst may see, and sets the
    /// email item's tooltip to that count. Reads drUser, so Page_Load must set it first. Returns ""
    /// when the access code is "0" or no result table comes back, which makes Page_Load remove the
    /// email item.
    /// </summary>
    private string GetEMailImg()

    {
        string strRet = "";

        // The WHERE clause is completed by the branch that matches the user's sys_emailaccesssite
        // code.
        string strSQL = "SELECT * FROM [mailin] WHERE ";

        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        string strPerm = drUser["sys_emailaccesssite"].ToString();
        // "0" means no mail access: returns before any query runs or the tooltip changes.
        if (strPerm == "0")
        {
            return "";


        }

        // "1" counts only mail with no site, i.e. a null or empty sys_siteid.
        if (strPerm == "1")
        {
            // generic
            strSQL = strSQL + "sys_siteid is null or sys_siteid=''";
        }

        else if (strPerm == "2")
        {
            // assigned
            strSQL = strSQL + " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) or sys_siteid is null or sys_siteid=''";
            // For "2", @strUser is bound as a parameter to the session user. The subquery matches
            // that analyst's sites in analsite, and mail with no site counts too.
            SqlParameter spUser = new SqlParameter();
            spUser.ParameterName = "@strUser";
            spUser.Direction = ParameterDirection.Input;
            spUser.Value = Session["User"].ToString();
            cmd.Parameters.Add(spUser);

        }

        else if (strPerm == "3")
        {
            // assigned only
            strSQL = strSQL + " sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) ";
            // "3" binds the same parameter but leaves out mail with no site, so only mail for the
            // analyst's own sites counts.
            SqlParameter spUser = new SqlParameter();
            spUser.ParameterName = "@strUser";
            spUser.Direction = ParameterDirection.Input;
            spUser.Value = Session["User"].ToString();
            cmd.Parameters.Add(spUser);
        }

        // The completed clause is set on the command only after every branch has added its text
        // and parameters.
        cmd.CommandText = strSQL;

        
        // Only the row count of the first returned table is used; the row contents are ignored.
        DataSet dsMail = LayUtilDA.GetDSCMD(cmd);

        // A null result, or one with no tables, leaves strRet empty and the tooltip as it was.
        if (dsMail!=null && dsMail.Tables.Count>0)
        {
            int intMail = dsMail.Tables[0].Rows.Count;
            // Written to Items[2] while Page_Load has removed nothing yet, so it lands on the
            // email item.
            WebDataMenu1.Items[2].ToolTip = intMail + " Incoming Emails";
            // The count picks the image: 0 gives the plain icon, 1 to 50 a numbered icon (e.g. 7
            // gives Email_24Px_7.png), and anything above 50 the "51" image.
            if (intMail == 0)
            {
                strRet = "~/Application_Images/Email/email_icon_24spx.png";
            }
            else if (intMail <= 50)
            {
                strRet = "~/Application_Images/Email/Email_24Px_" + intMail.ToString() + ".png";
            }
            else
            {
                strRet = "~/Application_Images/Email/Email_24Px_51.png";
            }
        }

        return strRet;

    }



    /// <summary>
    /// Refills WebDataMenu2 for the group button whose key is selected. Request classes are loaded
    /// before the switch: the Dashboard/ListView case reads the permitted set and the FormDesign
    /// case the full list. Each known key shows the sub-menu, clears it and adds items. Any other
    /// key clears and hides it. drUser comes from Page_Load, which runs before control events.
    /// </summary>
    protected void UltraWebToolbar1_GroupButtonClicked(object sender, Infragistics.WebUI.UltraWebToolbar.GroupButtonEvent e)
    {

        DataSet dsReqClass = LibReqClassBR.GetReqClassListOrderByDescription();
        DataSet dsReqClassPerm = null;
        // Restricted users ("1") get their assigned classes for the New sub-menu. Everyone else
        // gets dsReqClass itself, the same object as the full list.
        if (drUser["sys_requestclassrestrict"].ToString() == "1")
        {
            dsReqClassPerm = UserDA.GetUserReqClassInfo(Session["User"].ToString());

        }
        else
        {
            dsReqClassPerm = dsReqClass;
        }

        // The selected button's key chooses the case; keys that share a case get identical menus.
        switch (e.Group.SelectedButton.Key)
        {
            case "AnalystSettings":
                {

                    WebDataMenu2.Visible = true;
                    // Each case clears before adding, so items from an earlier click never remain
                    // beside the new ones.
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diSettingPass = WebDataMenu2.Items.Add("Password");
                    diSettingPass.NavigateUrl = "AnalPass.aspx";
                    // Loads in the frame named by InnerFrm, as do the linked items in the cases
                    // below.
                    diSettingPass.Target = InnerFrm;


                    DataMenuItem diSettingHome = WebDataMenu2.Items.Add("Home Screen");
                    diSettingHome.NavigateUrl = "AnalHomeSetting.aspx";
                    diSettingHome.Target = InnerFrm;



                    // List View Settings appears when at least one of the six resultset-modify
                    // flags is anything other than "0"; each child then checks its own flag.
                    if (drUser["sys_request_resultset_modify"].ToString() != "0" || drUser["sys_action_resultset_modify"].ToString() != "0" || drUser["sys_problem_resultset_modify"].ToString() != "0" || drUser["sys_change_resultset_modify"].ToString() != "0" || drUser["sys_survey_resultset_modify"].ToString() != "0" || drUser["sys_selectenduser_resultset_modify"].ToString() != "0")
                    {

                        DataMenuItem diSettingLV = WebDataMenu2.Items.Add("List View Settings");


                        if (drUser["sys_request_resultset_modify"].ToString() != "0")
                        {
                            // Captions come from configured terms in Application state, so the
                            // visible wording follows the application's terminology settings.
                            DataMenuItem diUserD = diSettingLV.Items.Add(Application["apprequestterm"].ToString());
                            diUserD.NavigateUrl = "FormDesignerResultSet.aspx?resultset=request";
                            diUserD.Target = InnerFrm;
                        }

                        if (drUser["sys_action_resultset_modify"].ToString() != "0")
                        {
                            DataMenuItem diUserD = diSettingLV.Items.Add(Application["appactionterm"].ToString());
                            diUserD.NavigateUrl = "FormDesignerResultSet.aspx?resultset=action";
                            diUserD.Target = InnerFrm;
                        }


                        // Problem and Change list views also need "apprpclevel" to be exactly
                        // "true", on top of their own flags.
                        if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                        {
                            if (drUser["sys_problem_resultset_modify"].ToString() != "0")
                            {
                                DataMenuItem diUserD = diSettingLV.Items.Add("Problem");
                                diUserD.NavigateUrl = "FormDesignerResultSet.aspx?resultset=problem";
                                diUserD.Target = InnerFrm;
                            }

                            if (drUser["sys_change_resultset_modify"].ToString() != "0")
                            {
                                DataMenuItem diUserD = diSettingLV.Items.Add("Change");
                                diUserD.NavigateUrl = "FormDesignerResultSet.aspx?resultset=change";
                                diUserD.Target = InnerFrm;
                            }
                        }

                        if (drUser["sys_survey_resultset_modify"].ToString() != "0")
                        {
                            DataMenuItem diUserD = diSettingLV.Items.Add(Application["appsurveyterm"].ToString());
                            diUserD.NavigateUrl = "FormDesignerResultSet.aspx?resultset=survey";
                            diUserD.Target = InnerFrm;
                        }




                        if (drUser["sys_selectenduser_resultset_modify"].ToString() != "0")
                        {
                            DataMenuItem diUserD = diSettingLV.Items.Add("Select " + Application["appenduserterm"].ToString());
                            diUserD.NavigateUrl = "FormDesignerResultSet.aspx?resultset=selectenduser";
                            diUserD.Target = InnerFrm;
                        }
                    }


                    // Quick Action Menu and Email Signature are added for every analyst, whatever
                    // the flags above.
                    DataMenuItem diCustomiseQA = WebDataMenu2.Items.Add("Quick Action Menu");
                    diCustomiseQA.NavigateUrl = "QAItems.aspx";
                    diCustomiseQA.Target = InnerFrm;


                    DataMenuItem dEmailSignature = WebDataMenu2.Items.Add("Email Signature");
                    dEmailSignature.NavigateUrl = "EmailSignature.aspx";
                    dEmailSignature.Target = InnerFrm;



                    break;
                }

            case "Calendar":
                {
                    // Two fixed entries: the calendar itself and the user availability view,
                    // captioned with the configured user term.
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diSettingPass = WebDataMenu2.Items.Add("Calendar View");
                    diSettingPass.NavigateUrl = "Calendar.aspx";
                    diSettingPass.Target = InnerFrm;


                    DataMenuItem diSettingHome = WebDataMenu2.Items.Add(Application["appuserterm"] + " Availability View");
                    diSettingHome.NavigateUrl = "UserAbsence.aspx";
                    diSettingHome.Target = InnerFrm;
                    break;

                }

            // Dashboard and ListView fall into one case and build the same menu.
            case "Dashboard":
            case "ListView":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diUR = WebDataMenu2.Items.Add("View " + Application["apprequestterm"] + "s");
                    diUR.NavigateUrl = "UserReqHome.aspx";
                    diUR.ImageUrl = "~/Application_Images/16x16/request_16x6px.png";
                    diUR.Target = InnerFrm;


                    // Problem and Change views are added between Requests and Actions only when
                    // "apprpclevel" is "true".
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem diUP = WebDataMenu2.Items.Add("View Problems");
                        diUP.NavigateUrl = "UserProblemHome.aspx";
                        diUP.ImageUrl = "~/Application_Images/16x16/problem_16x16px.png";
                        diUP.Target = InnerFrm;


                        DataMenuItem diUC = WebDataMenu2.Items.Add("View Changes");
                        diUC.NavigateUrl = "UserChgHome.aspx";
                        diUC.ImageUrl = "~/Application_Images/16x16/change16x6px.png";
                        diUC.Target = InnerFrm;

                    }


                    DataMenuItem diUT = WebDataMenu2.Items.Add("View " + Application["appactionterm"] + "s");
                    diUT.NavigateUrl = "UserTaskHome.aspx";
                    diUT.ImageUrl = "~/Application_Images/16x16/tasks_16.png";
                    diUT.Target = InnerFrm;

                    DataMenuItem diUWB = WebDataMenu2.Items.Add("Whiteboard");
                    diUWB.NavigateUrl = "SysWhiteBoard.aspx";
                    diUWB.ImageUrl = "~/Application_Images/16x16/Whiteboard_3.png";
                    diUWB.Target = InnerFrm;


                    DataMenuItem diUGQ = WebDataMenu2.Items.Add("Group Queue");
                    diUGQ.NavigateUrl = "UserGrpQue.aspx";
                    diUGQ.ImageUrl = "~/Application_Images/16x16/Analyst_group.png";
                    diUGQ.Target = InnerFrm;




                    // The New item has no link of its own; its children open the create forms.
                    DataMenuItem diU3 = WebDataMenu2.Items.Add("New");
                    diU3.ImageUrl = "~/Application_Images/16x16/add_icon_16px.png";


                    // Uses the permitted set, so restricted users can create only in their
                    // assigned classes.
                    if (dsReqClassPerm != null && dsReqClassPerm.Tables.Count > 0 && dsReqClassPerm.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow rw3 in dsReqClassPerm.Tables[0].Rows)
                        {
                            // Classes with sys_formgenerator "1" are left out, and of the rest
                            // only those with sys_requestanalclass "1" are offered.
                            if (rw3["sys_formgenerator"].ToString() != "1")
                            {

                                if (rw3["sys_requestanalclass"].ToString() == "1")
                                {
                                    DataMenuItem rc1 = diU3.Items.Add(rw3["sys_requestclass_desc"].ToString());
                                    rc1.NavigateUrl = "ReqInfo.aspx?reqclass=" + rw3["sys_requestclass_id"].ToString();
                                    rc1.Target = InnerFrm;
                                    rc1.ImageUrl = "~/Application_Images/16x16/request_16x6px.png";
                                }
                            }
                        }
                    }
                    // Problem and Change create forms follow the same "apprpclevel" setting as the
                    // views above.
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem diP = diU3.Items.Add("Problem");
                        diP.ImageUrl = "~/Application_Images/16x16/problem_16x16px.png";
                        diP.NavigateUrl = "ProblemInfo.aspx";
                        diP.Target = InnerFrm;

                        DataMenuItem diC = diU3.Items.Add("Change");
                        diC.ImageUrl = "~/Application_Images/16x16/change16x6px.png";
                        diC.NavigateUrl = "ChangeInfo.aspx";
                        diC.Target = InnerFrm;
                    }

                    // The action create form is always offered, after any class entries.
                    DataMenuItem td = diU3.Items.Add(Application["appactionterm"].ToString());
                    td.ImageUrl = "~/Application_Images/16x16/tasks_16.png";
                    td.NavigateUrl = "TaskInfo.aspx";
                    td.Target = InnerFrm;

                    break;
                }


            case "Search":
                {
                    // Search entries mirror the view list: requests and actions always, problems
                    // and changes only with "apprpclevel", plus surveys.
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();



                    DataMenuItem diSr = WebDataMenu2.Items.Add("Search " + Application["apprequestterm"]);
                    diSr.NavigateUrl = "SrchReq.aspx";
                    diSr.ImageUrl = "~/Application_Images/16x16/search_request.png";
                    diSr.Target = InnerFrm;

                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem diSp = WebDataMenu2.Items.Add("Search Problems");
                        diSp.NavigateUrl = "SrchProblem.aspx";
                        diSp.ImageUrl = "~/Application_Images/16x16/search_problem.png";
                        diSp.Target = InnerFrm;


                        DataMenuItem diSc = WebDataMenu2.Items.Add("Search Changes");
                        diSc.NavigateUrl = "SrchChange.aspx";
                        diSc.ImageUrl = "~/Application_Images/16x16/search_change.png";
                        diSc.Target = InnerFrm;
                    }

                    DataMenuItem diSt = WebDataMenu2.Items.Add("Search " + Application["appactionterm"]);
                    diSt.NavigateUrl = "SrchTask.aspx";
                    diSt.ImageUrl = "~/Application_Images/16x16/search_task.png";
                    diSt.Target = InnerFrm;

                    DataMenuItem diSv = WebDataMenu2.Items.Add("Search " + Application["appsurveyterm"]);
                    diSv.NavigateUrl = "SrchSurvey.aspx";
                    diSv.ImageUrl = "~/Application_Images/16x16/search_survey.png";
                    diSv.Target = InnerFrm;

                    break;
                }
            case "Assets":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();



                    DataMenuItem diSr = WebDataMenu2.Items.Add("Search Asset");
                    // The link runs the client function navinternal with the clicked item.
                    diSr.NavigateUrl = "javascript:navinternal(this);";
                    diSr.ImageUrl = "~/Application_Images/16x16/search.png";
                    diSr.Target = InnerFrm;



                    break;
                }
            case "Reporting":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    // Report access is looked up once per session and cached under RepAccess;
                    // later clicks reuse the cached value.
                    if (Session["RepAccess"] == null)
                    {
                        Session["RepAccess"] = UserDA.CheckReportAccess(Session["User"].ToString());
                    }

                    // The three management entries need both the administrator role and a cached
                    // access value of "1".
                    if (Session["Role"].ToString() == "administrator" && Session["RepAccess"].ToString() == "1")
                    {
                        DataMenuItem diNR = WebDataMenu2.Items.Add("New Report");
                        diNR.NavigateUrl = "javascript:GotoNewReport(this);";
                        diNR.ImageUrl = "~/Application_Images/16x16/Reports.png";
                        diNR.Target = InnerFrm;

                        DataMenuItem diRD = WebDataMenu2.Items.Add("Restore default");
                        diRD.NavigateUrl = "ReportMngRestore.aspx";
                        diRD.ImageUrl = "~/Application_Images/16x16/restore_to_defaulat.png";
                        diRD.Target = InnerFrm;

                        DataMenuItem diRS = WebDataMenu2.Items.Add("Schedule Reports");
                        diRS.NavigateUrl = "ReportScheduling.aspx";
                        diRS.ImageUrl = "~/Application_Images/16x16/schedule.png";
                        diRS.Target = InnerFrm;
                    }

                    // Export entries call the client function exportreport with the format name
                    // and are shown to anyone who reaches this case.
                    DataMenuItem diEP = WebDataMenu2.Items.Add("Export PDF");
                    diEP.NavigateUrl = "javascript:exportreport('PDF');";
                    diEP.ImageUrl = "~/Application_Images/16x16/export_pdf.png";
                    diEP.Target = InnerFrm;

                    DataMenuItem diEX = WebDataMenu2.Items.Add("Export XLS");
                    diEX.NavigateUrl = "javascript:exportreport('XLS');";
                    diEX.ImageUrl = "~/Application_Images/16x16/export_xls.png";
                    diEX.Target = InnerFrm;

                    DataMenuItem diEC = WebDataMenu2.Items.Add("Export CSV");
                    diEC.NavigateUrl = "javascript:exportreport('CSV');";
                    diEC.ImageUrl = "~/Application_Images/16x16/export_csv.png";
                    diEC.Target = InnerFrm;

                    // The button also opens the report list (the reports this analyst may run) in the content
                    // frame, as the Solutions button opens its page.
                    ScriptManager.RegisterStartupScript(UpdatePanel2, GetType(), "Reporting", "window.open('Reporing.aspx', '" + InnerFrm + "');", true);
                    break;
                }
            // Form designer menu. Every request-form item is built from dsReqClass, the full class
            // list, whatever the user's class restriction.
            case "FormDesign":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diip = WebDataMenu2.Items.Add(Application["apprequestterm"] + " + " + Application["appactionterm"] + " Forms");

                    DataMenuItem diEU = diip.Items.Add(Application["appenduserterm"] + " " + Application["apprequestterm"]);


                    // With exactly one class the item links straight to that class's form. With
                    // more, it gets one child per class; with none, it has no link. E.g. classes A
                    // and B give two children whose reqclass values are their ids.
                    if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
                    {
                        // Rows.Count is already at least 1 here, so "<= 1" means exactly one.
                        if (dsReqClass.Tables[0].Rows.Count <= 1)
                        {
                            diEU.NavigateUrl = "FormDesigner.aspx?form=enduserrequest&reqclass=" + dsReqClass.Tables[0].Rows[0]["sys_requestclass_id"];
                            diEU.Target = InnerFrm;
                        }
                        else
                        {
                            foreach (DataRow drrc in dsReqClass.Tables[0].Rows)
                            {
                                DataMenuItem dirc = diEU.Items.Add(drrc["sys_requestclass_desc"].ToString());
                                dirc.NavigateUrl = "FormDesigner.aspx?form=enduserrequest&reqclass=" + drrc["sys_requestclass_id"];
                                dirc.Target = InnerFrm;

                            }

                        }

                    }



                    DataMenuItem disp = diip.Items.Add("Spawn " + Application["apprequestterm"]);

                    // Same one-or-many rule as the end-user item, for the spawned request form.
                    if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
                    {
                        if (dsReqClass.Tables[0].Rows.Count <= 1)
                        {
                            disp.NavigateUrl = "FormDesigner.aspx?form=userspawnedrequest&reqclass=" + dsReqClass.Tables[0].Rows[0]["sys_requestclass_id"];
                            disp.Target = InnerFrm;
                        }
                        else
                        {
                            foreach (DataRow drrc in dsReqClass.Tables[0].Rows)
                            {
                                DataMenuItem dirc = disp.Items.Add(drrc["sys_requestclass_desc"].ToString());
                                dirc.NavigateUrl = "FormDesigner.aspx?form=userspawnedrequest&reqclass=" + drrc["sys_requestclass_id"];
                                dirc.Target = InnerFrm;

                            }

                        }
                    }

                    DataMenuItem diUS = diip.Items.Add(Application["appuserterm"] + " " + Application["apprequestterm"]);


                    // Same one-or-many rule again, for the user request form.
                    if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
                    {
                        if (dsReqClass.Tables[0].Rows.Count <= 1)
                        {
                            diUS.NavigateUrl = "FormDesigner.aspx?form=userrequest&reqclass=" + dsReqClass.Tables[0].Rows[0]["sys_requestclass_id"];
                            diUS.Target = InnerFrm;
                        }
                        else
                        {
                            foreach (DataRow drrc in dsReqClass.Tables[0].Rows)
                            {
                                DataMenuItem dirc = diUS.Items.Add(drrc["sys_requestclass_desc"].ToString());
                                dirc.NavigateUrl = "FormDesigner.aspx?form=userrequest&reqclass=" + drrc["sys_requestclass_id"];
                                dirc.Target = InnerFrm;

                            }

                        }
                    }


                    DataMenuItem dita = diip.Items.Add(Application["appactionterm"].ToString());
                    dita.NavigateUrl = "FormDesigner.aspx?form=action";
                    dita.Target = InnerFrm;

                    DataMenuItem ditc = diip.Items.Add("Copy " + Application["apprequestterm"] + " Forms");
                    ditc.NavigateUrl = "FormDesignerCpyReqClassForm.aspx";
                    ditc.Target = InnerFrm;

                    // The Problem + Change forms group is added only when "apprpclevel" is "true".
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {

                        DataMenuItem dipc = WebDataMenu2.Items.Add("Problem + Change Forms");
                        DataMenuItem dip5 = dipc.Items.Add("Problem");
                        dip5.NavigateUrl = "FormDesigner.aspx?form=problem";
                        dip5.Target = InnerFrm;


                        DataMenuItem dic5 = dipc.Items.Add("Change");
                        dic5.NavigateUrl = "FormDesigner.aspx?form=change";
                        dic5.Target = InnerFrm;
                    }

                    DataMenuItem dipS = WebDataMenu2.Items.Add("Search Forms");
                    DataMenuItem disr = dipS.Items.Add("Search " + Application["apprequestterm"] + "s");
                    disr.NavigateUrl = "FormDesignerSrch.aspx?searchform=request";
                    disr.Target = InnerFrm;

                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem disp5 = dipS.Items.Add("Search Problems");
                        disp5.NavigateUrl = "FormDesignerSrch.aspx?searchform=problem";
                        disp5.Target = InnerFrm;


                        DataMenuItem disc5 = dipS.Items.Add("Search Changes");
                        disc5.NavigateUrl = "FormDesignerSrch.aspx?searchform=change";
                        disc5.Target = InnerFrm;
                    }

                    DataMenuItem diss = dipS.Items.Add("Search " + Application["appactionterm"] + "s");
                    diss.NavigateUrl = "FormDesignerSrch.aspx?searchform=action";
                    diss.Target = InnerFrm;

                    DataMenuItem dist = dipS.Items.Add("Search " + Application["appsurveyterm"] + "s");
                    dist.NavigateUrl = "FormDesignerSrch.aspx?searchform=survey";
                    dist.Target = InnerFrm;

                    DataMenuItem disu = dipS.Items.Add("Search " + Application["appenduserterm"]);
                    disu.NavigateUrl = "FormDesignerSrch.aspx?searchform=searchselectenduser";
                    disu.Target = InnerFrm;

                    DataMenuItem disus = dipS.Items.Add(Application["appenduserterm"] +" Search "+ Application["apprequestterm"]);
                    disus.NavigateUrl = "FormDesignerSrch.aspx?searchform=enduserrequest";
                    disus.Target = InnerFrm;

                    DataMenuItem dil = WebDataMenu2.Items.Add("Organisation + User Forms");

                    DataMenuItem disur = dil.Items.Add(Application["appuserterm"].ToString());
                    disur.NavigateUrl = "FormDesigner.aspx?form=user";
                    disur.Target = InnerFrm;

                    DataMenuItem diseur = dil.Items.Add(Application["appenduserterm"].ToString());
                    diseur.NavigateUrl = "FormDesigner.aspx?form=enduser";
                    diseur.Target = InnerFrm;


                    // The company form is offered only when "appcompanylevel" is exactly "true".
                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        DataMenuItem discmp = dil.Items.Add(Application["appcompanyterm"].ToString());
                        discmp.NavigateUrl = "FormDesigner.aspx?form=company";
                        discmp.Target = InnerFrm;
                    }

                    DataMenuItem dissite = dil.Items.Add(Application["appsiteterm"].ToString());
                    dissite.NavigateUrl = "FormDesigner.aspx?form=site";
                    dissite.Target = InnerFrm;

                    DataMenuItem diseclient = dil.Items.Add(Application["appeclientterm"].ToString());
                    diseclient.NavigateUrl = "FormDesigner.aspx?form=client";
                    diseclient.Target = InnerFrm;


                    DataMenuItem dipLI = WebDataMenu2.Items.Add("Login Forms");

                    DataMenuItem dil2 = dipLI.Items.Add("Login");
                    dil2.NavigateUrl = "FormDesigner.aspx?form=loginuser";
                    dil2.Target = InnerFrm;

                    DataMenuItem dil3 = dipLI.Items.Add("Login " + Application["appuserterm"]);
                    dil3.NavigateUrl = "FormDesigner.aspx?form=standaloneloginuser";
                    dil3.Target = InnerFrm;

                    DataMenuItem dil4 = dipLI.Items.Add("Login " + Application["appenduserterm"]);
                    dil4.NavigateUrl = "FormDesigner.aspx?form=standaloneloginenduser";
                    dil4.Target = InnerFrm;

                    DataMenuItem dil5 = dipLI.Items.Add("Register " + Application["appenduserterm"]);
                    dil5.NavigateUrl = "FormDesigner.aspx?form=registerenduser";
                    dil5.Target = InnerFrm;



                    DataMenuItem diQI = WebDataMenu2.Items.Add("Quick Info Forms");

                    DataMenuItem diQIS = diQI.Items.Add(Application["appsiteterm"] + " Quick Info");
                    diQIS.NavigateUrl = "FormDesignerQuk.aspx?quickinfo=site";
                    diQIS.Target = InnerFrm;

                    DataMenuItem dids = diQI.Items.Add(Application["appsiteterm"]+" Quick Info List View");
                    dids.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=siteqilistview";
                    dids.Target = InnerFrm;

                    DataMenuItem diQIU = diQI.Items.Add(Application["appenduserterm"] + " Quick Info");
                    diQIU.NavigateUrl = "FormDesignerQuk.aspx?quickinfo=enduser";
                    diQIU.Target = InnerFrm;

                    DataMenuItem didu = diQI.Items.Add(Application["appenduserterm"] + " Quick Info List View");
                    didu.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=enduserqilistview";
                    didu.Target = InnerFrm;

                    DataMenuItem diG = WebDataMenu2.Items.Add("General Forms");

                    DataMenuItem dip4 = diG.Items.Add(Application["apppriorityterm"].ToString());
                    dip4.NavigateUrl = "FormDesigner.aspx?form=priority";
                    dip4.Target = InnerFrm;

                    DataMenuItem diSu = diG.Items.Add(Application["appsurveyterm"].ToString());
                    diSu.NavigateUrl = "FormDesigner.aspx?form=survey";
                    diSu.Target = InnerFrm;

                    DataMenuItem diSol = diG.Items.Add(Application["appsolutionterm"].ToString());
                    diSol.NavigateUrl = "FormDesigner.aspx?form=solution";
                    diSol.Target = InnerFrm;

                    DataMenuItem diESol = diG.Items.Add(Application["appenduserterm"] + " " + Application["appsolutionterm"].ToString());
                    diESol.NavigateUrl = "FormDesigner.aspx?form=endusersolution";
                    diESol.Target = InnerFrm;

                    // Banner editors: a Default entry with an empty brand value, then one entry
                    // per brand row with that brand's id.
                    DataSet dsBrand = BrandDA.GetBrandList();
                    DataMenuItem diBan = diG.Items.Add("Banners");

                    DataMenuItem diBD = diBan.Items.Add("Default");
                    diBD.NavigateUrl = "FormDesigner.aspx?form=banner&brand=";
                    diBD.Target = InnerFrm;

                    // A null result or one with no table leaves only the Default banner entry.
                    if (dsBrand != null && dsBrand.Tables.Count > 0)
                    {

                        foreach (DataRow rw3 in dsBrand.Tables[0].Rows)
                        {
                            DataMenuItem diBrnd = diBan.Items.Add(rw3["sys_brand_desc"].ToString());
                            diBrnd.NavigateUrl = "FormDesigner.aspx?form=banner&brand=" + rw3["sys_brand_id"];
                            diBrnd.Target = InnerFrm;
                        }

                    }


                    DataMenuItem diS = WebDataMenu2.Items.Add("Settings");
                    diS.NavigateUrl = "FormDesignerSetting.aspx";
                    diS.Target = InnerFrm;



                    break;
                }
            case "DataDesign":
                {
                    // One entry per data table, with the table name passed in the query string.
                    // Problem, change and company entries depend on their settings.
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    DataMenuItem diR = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Data");
                    diR.NavigateUrl = "DataDesign.aspx?table=request";
                    diR.Target = InnerFrm;

                    DataMenuItem diT = WebDataMenu2.Items.Add(Application["appactionterm"] + " Data");
                    diT.NavigateUrl = "DataDesign.aspx?table=action";
                    diT.Target = InnerFrm;


                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {

                        DataMenuItem diP = WebDataMenu2.Items.Add("Problem Data");
                        diP.NavigateUrl = "DataDesign.aspx?table=problem";
                        diP.Target = InnerFrm;

                        DataMenuItem diC = WebDataMenu2.Items.Add("Change Data");
                        diC.NavigateUrl = "DataDesign.aspx?table=change";
                        diC.Target = InnerFrm;
                    }

                    DataMenuItem diU = WebDataMenu2.Items.Add(Application["appuserterm"] + " Data");
                    diU.NavigateUrl = "DataDesign.aspx?table=user";
                    diU.Target = InnerFrm;

                    DataMenuItem diE = WebDataMenu2.Items.Add(Application["appenduserterm"] + " Data");
                    diE.NavigateUrl = "DataDesign.aspx?table=euser";
                    diE.Target = InnerFrm;

                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        DataMenuItem diCmp = WebDataMenu2.Items.Add(Application["appcompanyterm"] + " Data");
                        diCmp.NavigateUrl = "DataDesign.aspx?table=company";
                        diCmp.Target = InnerFrm;
                    }

                    DataMenuItem diC2 = WebDataMenu2.Items.Add(Application["appeclientterm"] + " Data");
                    diC2.NavigateUrl = "DataDesign.aspx?table=eclient";
                    diC2.Target = InnerFrm;

                    DataMenuItem diST = WebDataMenu2.Items.Add(Application["appsiteterm"] + " Data");
                    diST.NavigateUrl = "DataDesign.aspx?table=site";
                    diST.Target = InnerFrm;

                    DataMenuItem diS = WebDataMenu2.Items.Add(Application["appsolutionterm"] + " Data");
                    diS.NavigateUrl = "DataDesign.aspx?table=solution";
                    diS.Target = InnerFrm;

                    DataMenuItem diPri = WebDataMenu2.Items.Add(Application["apppriorityterm"] + " Data");
                    diPri.NavigateUrl = "DataDesign.aspx?table=priority";
                    diPri.Target = InnerFrm;

                    DataMenuItem diSu = WebDataMenu2.Items.Add(Application["appsurveyterm"] + " Data");
                    diSu.NavigateUrl = "DataDesign.aspx?table=survey";
                    diSu.Target = InnerFrm;

                    break;
                }

            case "GlobalListViews":
                {
                    // Every entry passes global=true with a resultset name to
                    // FormDesignerResultSet.aspx. Problem and change entries depend on
                    // "apprpclevel".
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diR = WebDataMenu2.Items.Add("Default " + Application["apprequestterm"].ToString());
                    diR.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultrequest";
                    diR.Target = InnerFrm;

                    DataMenuItem diA = WebDataMenu2.Items.Add("Default " + Application["appactionterm"].ToString());
                    diA.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultaction";
                    diA.Target = InnerFrm;

                    DataMenuItem diSP = WebDataMenu2.Items.Add("Default Select " + Application["appenduserterm"]);
                    diSP.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultselectenduser";
                    diSP.Target = InnerFrm;

                    DataMenuItem diS = WebDataMenu2.Items.Add("Default " + Application["appsurveyterm"]);
                    diS.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultsurvey";
                    diS.Target = InnerFrm;

                    DataMenuItem diUR = WebDataMenu2.Items.Add(Application["appenduserterm"] + " " + Application["apprequestterm"]);
                    diUR.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=enduserrequest";
                    diUR.Target = InnerFrm;

                    DataMenuItem diUA = WebDataMenu2.Items.Add(Application["appenduserterm"] + " " + Application["appactionterm"]);
                    diUA.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=enduseraction";
                    diUA.Target = InnerFrm;

                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem diPr = WebDataMenu2.Items.Add("Default Problem");
                        diPr.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultproblem";
                        diPr.Target = InnerFrm;

                        DataMenuItem diCh = WebDataMenu2.Items.Add("Default Change");
                        diCh.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=defaultchange";
                        diCh.Target = InnerFrm;
                    }

                    DataMenuItem diAss = WebDataMenu2.Items.Add("Asset");
                    diAss.NavigateUrl = "FormDesignerResultSet.aspx?global=true&resultset=asset";
                    diAss.Target = InnerFrm;

                    // The Copy parent links to the same page as its first child, so clicking the
                    // parent or that child opens the same page.
                    DataMenuItem diCopy = WebDataMenu2.Items.Add("Copy");
                    diCopy.NavigateUrl = "FormDesignerResultSetCopyFrmDef.aspx";
                    diCopy.Target = InnerFrm;


                    DataMenuItem diCopy2 = diCopy.Items.Add("Copy List Views From Default");
                    diCopy2.NavigateUrl = "FormDesignerResultSetCopyFrmDef.aspx";
                    diCopy2.Target = InnerFrm;

                    DataMenuItem diCopy3 = diCopy.Items.Add("Copy List Views To Default");
                    diCopy3.NavigateUrl = "FormDesignerResultSetCopyToDef.aspx";
                    diCopy3.Target = InnerFrm;

                    break;
                }
            case "Libraries":
                {
                    // Library pages. Some parents link to the same page as their first child:
                    // request classes, change statuses and email keywords.
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    DataMenuItem diRC = WebDataMenu2.Items.Add(Application["apprequestterm"].ToString());
                    diRC.NavigateUrl = "LibReqClass.aspx";
                    diRC.Target = InnerFrm;


                    DataMenuItem diRC2 = diRC.Items.Add(Application["apprequestterm"] + " Classes");
                    diRC2.NavigateUrl = "LibReqClass.aspx";
                    diRC2.Target = InnerFrm;


                    DataMenuItem diRT2 = diRC.Items.Add(Application["apprequesttypeterm"].ToString() + "s");
                    diRT2.NavigateUrl = "LibReqType.aspx";
                    diRT2.Target = InnerFrm;

                    DataMenuItem diRS2 = diRC.Items.Add(Application["apprequestterm"] + " Statuses");
                    diRS2.NavigateUrl = "LibReqStatus.aspx";
                    diRS2.Target = InnerFrm;

                    DataMenuItem diRTe = diRC.Items.Add(Application["apprequestterm"] + " Templates");
                    diRTe.NavigateUrl = "LibReqTemplate.aspx";
                    diRTe.Target = InnerFrm;


                    DataMenuItem diM = WebDataMenu2.Items.Add(Application["appactionterm"] + " Types");
                    diM.NavigateUrl = "LibTaskType.aspx";
                    diM.Target = InnerFrm;


                    DataMenuItem diP = WebDataMenu2.Items.Add(Application["apppriorityterm"].ToString());
                    diP.NavigateUrl = "LibPriority.aspx";
                    diP.Target = InnerFrm;


                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem diP2 = WebDataMenu2.Items.Add("Problem Statuses");
                        diP2.NavigateUrl = "LibProblemStatus.aspx";
                        diP2.Target = InnerFrm;

                        DataMenuItem diC = WebDataMenu2.Items.Add("Change");
                        diC.NavigateUrl = "LibChgStatus.aspx";
                        diC.Target = InnerFrm;

                        DataMenuItem diC2 = diC.Items.Add("Change Statuses");
                        diC2.NavigateUrl = "LibChgStatus.aspx";
                        diC2.Target = InnerFrm;

                        DataMenuItem diCT = diC.Items.Add("Change Types");
                        diCT.NavigateUrl = "LibChgType.aspx";
                        diCT.Target = InnerFrm;

                        DataMenuItem diCRT = diC.Items.Add("Change Request Types");
                        diCRT.NavigateUrl = "LibChgReqType.aspx";
                        diCRT.Target = InnerFrm;

                    }

                    DataMenuItem diSO = WebDataMenu2.Items.Add("Services");
                    diSO.NavigateUrl = "LibITService.aspx";
                    diSO.Target = InnerFrm;

                    DataMenuItem diI = WebDataMenu2.Items.Add("Impact");
                    diI.NavigateUrl = "LibImpact.aspx";
                    diI.Target = InnerFrm;

                    DataMenuItem diU = WebDataMenu2.Items.Add("Urgency");
                    diU.NavigateUrl = "LibUrgency.aspx";
                    diU.Target = InnerFrm;


                    DataMenuItem diE = WebDataMenu2.Items.Add("Email");
                    diE.NavigateUrl = "LibEmailKeyWords.aspx";
                    diE.Target = InnerFrm;



                    DataMenuItem diE1 = diE.Items.Add("Email Keywords");
                    diE1.NavigateUrl = "LibEmailKeyWords.aspx";
                    diE1.Target = InnerFrm;

                    DataMenuItem diE2 = diE.Items.Add("Email Settings & Bodies");
                    // The email settings page depends on "apprpclevel": the RPC variant when it is
                    // "true", the plain one otherwise.
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        diE2.NavigateUrl = "LibEmailBodyRPC.aspx";
                    }
                    else
                    {
                        diE2.NavigateUrl = "LibEmailBody.aspx";
                    }
                    diE2.Target = InnerFrm;

                    DataMenuItem diE3 = diE.Items.Add("Email Filter");
                    diE3.NavigateUrl = "LibEmailOOF.aspx";
                    diE3.Target = InnerFrm;

                    DataMenuItem diCI = WebDataMenu2.Items.Add("Cost Items");
                    diCI.NavigateUrl = "CostItem.aspx";
                    diCI.Target = InnerFrm;

                    DataMenuItem diCb = WebDataMenu2.Items.Add("Drop Down Lists");
                    diCb.NavigateUrl = "LibCombo.aspx";
                    diCb.Target = InnerFrm;


                    DataMenuItem diBrnd = WebDataMenu2.Items.Add("Brands");
                    diBrnd.NavigateUrl = "LibBrands.aspx";
                    diBrnd.Target = InnerFrm;







                    break;
                }

            case "CompanyStructure":
                {
                    // Entries for managing users, groups, end users, clients and sites. Company
                    // and CAB group entries depend on "appcompanylevel" and "apprpclevel".
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    DataMenuItem diAn = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"]);
                    diAn.NavigateUrl = "UGAnalyst.aspx";
                    diAn.Target = InnerFrm;


                    DataMenuItem diAGSL = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"] + " Group");
                    diAGSL.NavigateUrl = "UGAnalGroup.aspx";
                    diAGSL.Target = InnerFrm;

                    DataMenuItem diEn = WebDataMenu2.Items.Add("Manage " + Application["appenduserterm"]);
                    diEn.NavigateUrl = "UGEUser.aspx";
                    diEn.Target = InnerFrm;

                    DataMenuItem diDep = WebDataMenu2.Items.Add("Manage " + Application["appeclientterm"]);
                    diDep.NavigateUrl = "UGDept.aspx";
                    diDep.Target = InnerFrm;

                    DataMenuItem diSit = WebDataMenu2.Items.Add("Manage " + Application["appsiteterm"]);
                    diSit.NavigateUrl = "UGSite.aspx";
                    diSit.Target = InnerFrm;

                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        DataMenuItem diCom = WebDataMenu2.Items.Add("Manage " + Application["appcompanyterm"]);
                        diCom.NavigateUrl = "UGCompany.aspx";
                        diCom.Target = InnerFrm;
                    }

                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem diCab = WebDataMenu2.Items.Add("Manage CAB Group");
                        diCab.NavigateUrl = "UGCabGrp.aspx";
                        diCab.Target = InnerFrm;
                    }

                    DataMenuItem diAb = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"] + " Absence Approver");
                    diAb.NavigateUrl = "UserAbsenceApprover.aspx";
                    diAb.Target = InnerFrm;

                    DataMenuItem diAbT = WebDataMenu2.Items.Add("Manage " + Application["appuserterm"] + " Absence Types");
                    diAbT.NavigateUrl = "UGAbsType.aspx";
                    diAbT.Target = InnerFrm;


                    DataMenuItem diSE = WebDataMenu2.Items.Add(Application["appuserterm"] + " Availability Server");
                    diSE.NavigateUrl = "UserAbsenceExchange.aspx";
                    diSE.Target = InnerFrm;

                    break;
                }

            case "Reports":
                {
                    // Two fixed entries for managing and scheduling reports.
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diMR = WebDataMenu2.Items.Add("Manage Reports");
                    diMR.NavigateUrl = "Reporing.aspx";
                    diMR.Target = InnerFrm;

                    DataMenuItem diSR = WebDataMenu2.Items.Add("Schedule Reports");
                    diSR.NavigateUrl = "ReportScheduling.aspx";
                    diSR.Target = InnerFrm;
                    break;
                }

            case "GeneralSettings":
                {
                    // General settings; the problem and change settings pages appear only with
                    // "apprpclevel".
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diRS = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Settings");
                    diRS.NavigateUrl = "SysReq.aspx";
                    diRS.Target = InnerFrm;
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {
                        DataMenuItem diPS = WebDataMenu2.Items.Add("Problem Settings");
                        diPS.NavigateUrl = "SysProblem.aspx";
                        diPS.Target = InnerFrm;

                        DataMenuItem diCS = WebDataMenu2.Items.Add("Change Settings");
                        diCS.NavigateUrl = "SysChg.aspx";
                        diCS.Target = InnerFrm;

                    }


                    DataMenuItem diAo = WebDataMenu2.Items.Add("Auto Assignment Options");
                    diAo.NavigateUrl = "SysAssignment.aspx";
                    diAo.Target = InnerFrm;

                    // With "apprpclevel", there are three business-rule lists for types r, p and
                    // c. Otherwise a single "Business Rules" entry opens type r.
                    if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
                    {

                        DataMenuItem diBRR = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Business Rules");
                        diBRR.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=r";
                        diBRR.Target = InnerFrm;

                        DataMenuItem diBRP = WebDataMenu2.Items.Add("Problem Business Rules");
                        diBRP.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=p";
                        diBRP.Target = InnerFrm;

                        DataMenuItem diBRC = WebDataMenu2.Items.Add("Change Business Rules");
                        diBRC.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=c";
                        diBRC.Target = InnerFrm;

                    }
                    else
                    {

                        DataMenuItem diBR = WebDataMenu2.Items.Add("Business Rules");
                        diBR.NavigateUrl = "SysBRList.aspx?sys_businessrule_type=r";
                        diBR.Target = InnerFrm;

                    }



                    DataMenuItem diGS = WebDataMenu2.Items.Add("Security");
                    diGS.NavigateUrl = "SysSecurity.aspx";
                    diGS.Target = InnerFrm;


                    DataMenuItem diGSu = WebDataMenu2.Items.Add(Application["appsurveyterm"].ToString());
                    diGSu.NavigateUrl = "SysSurvey.aspx";
                    diGSu.Target = InnerFrm;


                    DataMenuItem diDefClose = WebDataMenu2.Items.Add("Default Closed Periods");
                    diDefClose.NavigateUrl = "SysGlobalCP.aspx";
                    diDefClose.Target = InnerFrm;

                    DataMenuItem diDefWH = WebDataMenu2.Items.Add("Default Working Hours");
                    diDefWH.NavigateUrl = "SysGlobalWH.aspx";
                    diDefWH.Target = InnerFrm;


                    break;
                }

            case "Utilities":
                {
                    // Import and export utilities, with two settings-dependent entries.
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diaim1 = WebDataMenu2.Items.Add("LDAP (AD) Import " + Application["appenduserterm"]);
                    diaim1.NavigateUrl = "UtlImpEUserADList.aspx";
                    diaim1.Target = InnerFrm;

                    DataMenuItem diaim2 = WebDataMenu2.Items.Add("LDAP (AD) Import " + Application["appuserterm"]);
                    diaim2.NavigateUrl = "UtlImpUserADList.aspx";
                    diaim2.Target = InnerFrm;

                    DataMenuItem diti1 = WebDataMenu2.Items.Add("Import " + Application["appenduserterm"] + " .CSV .TXT");
                    diti1.NavigateUrl = "UtlImportEUserMenu.aspx";
                    diti1.Target = InnerFrm;

                    // Flat-file import appears only when "appenableimportflatfile" is exactly
                    // "true".
                    if (SysDA.GetSettingValue("appenableimportflatfile", Application) == "true")
                    {
                        DataMenuItem diti3 = WebDataMenu2.Items.Add("Import Flat File");
                        diti3.NavigateUrl = "UtlImportExternalFlatFile.aspx";
                        diti3.Target = InnerFrm;
                    }

                    DataMenuItem dieu = WebDataMenu2.Items.Add("Export Data");
                    dieu.NavigateUrl = "UtlExportTbl.aspx";
                    dieu.Target = InnerFrm;


                    DataMenuItem dieux = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Export XML");
                    dieux.NavigateUrl = "UtlExportReqXMLFormat.aspx";
                    dieux.Target = InnerFrm;




                    // Export to an external database appears only when
                    // "appenableexportreqexternaldb" is exactly "true".
                    if (SysDA.GetSettingValue("appenableexportreqexternaldb", Application) == "true")
                    {
                        DataMenuItem diext = WebDataMenu2.Items.Add(Application["apprequestterm"] + " Export DB");
                        diext.NavigateUrl = "UtlExportReqDBInfo.aspx";
                        diext.Target = InnerFrm;
                    }

                    DataMenuItem diP = WebDataMenu2.Items.Add("Purging");
                    diP.NavigateUrl = "UtlPurge.aspx";
                    diP.Target = InnerFrm;


                    DataMenuItem diC = WebDataMenu2.Items.Add("Clear Down Database");
                    diC.NavigateUrl = "UtlClearDB.aspx";
                    diC.Target = InnerFrm;


                    break;
                }
            case "SystemSettings":
                {
                    // A fixed list of system configuration pages, with no setting or flag checks.
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    DataMenuItem diSS = WebDataMenu2.Items.Add("Application Settings");
                    diSS.NavigateUrl = "SysApplication.aspx";
                    diSS.Target = InnerFrm;

                    DataMenuItem diSD = WebDataMenu2.Items.Add("Application Database Connection");
                    diSD.NavigateUrl = "SysDBConn.aspx";
                    diSD.Target = InnerFrm;

                    DataMenuItem diST = WebDataMenu2.Items.Add("Application Terms");
                    diST.NavigateUrl = "SysTerms.aspx";
                    diST.Target = InnerFrm;

                    DataMenuItem diSF = WebDataMenu2.Items.Add("Application Font");
                    diSF.NavigateUrl = "SysFont.aspx";
                    diSF.Target = InnerFrm;

                    DataMenuItem diSE = WebDataMenu2.Items.Add("Email Server Settings");
                    diSE.NavigateUrl = "SysEmail.aspx";
                    diSE.Target = InnerFrm;

                    DataMenuItem diEOA = WebDataMenu2.Items.Add("Exchange Online Settings");
                    diEOA.NavigateUrl = "ExchangeOAuth.aspx";
                    diEOA.Target = InnerFrm;

                    DataMenuItem diAW = WebDataMenu2.Items.Add("AuditWizard");
                    diAW.NavigateUrl = "SysAuditWizd.aspx";
                    diAW.Target = InnerFrm;


                    DataMenuItem diSL = WebDataMenu2.Items.Add("License Information");
                    diSL.NavigateUrl = "SysLics.aspx";
                    diSL.Target = InnerFrm;

                    break;
                }

            default:
                {
                    // An unhandled key leaves the sub-menu empty and hidden.
                    WebDataMenu2.Items.Clear();
                    WebDataMenu2.Visible = false;
                    break;
                }
        }
    }



    /// <summary>
    /// Fills WebDataMenu2 for a plain toolbar button click, chosen by the key of the button passed
    /// as sender. The cast throws InvalidCastException if the sender is not a TBarButton. Captions
    /// are fixed English text rather than Application terms, and only the FormDesign case reads a
    /// setting. Any other key clears and hides the sub-menu.
    /// </summary>
    protected void UltraWebToolbar1_ButtonClicked(object sender, Infragistics.WebUI.UltraWebToolbar.ButtonEvent be)
    {
        Infragistics.WebUI.UltraWebToolbar.TBarButton oTBButton = (Infragistics.WebUI.UltraWebToolbar.TBarButton)sender;
        switch (oTBButton.Key)
        {
            case "ListView":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    // The three-argument constructor sets caption, URL and target at once. It is
                    // the only item in this handler given a link.
                    DataMenuItem diVR = new DataMenuItem("View Requests", "ReqInfo.aspx?sys_request_id=123", InnerFrm);
                    WebDataMenu2.Items.Add(diVR);
                    WebDataMenu2.Items.Add("View Problems");
                    WebDataMenu2.Items.Add("View Changes");
                    WebDataMenu2.Items.Add("View Tasks");

                    DataMenuItem diLR = WebDataMenu2.Items.Add("Log New Request");
                    // Child captions under Log New Request, added without links.
                    diLR.Items.Add("Request Class A");
                    diLR.Items.Add("Request Class B");
                    diLR.Items.Add("Request Class C");

                    WebDataMenu2.Items.Add("Log New Problem");
                    WebDataMenu2.Items.Add("Log New Change");
                    WebDataMenu2.Items.Add("Log New Task");
                    break;
                }

            case "Search":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    WebDataMenu2.Items.Add("Search Requests");
                    WebDataMenu2.Items.Add("Search Problems");
                    WebDataMenu2.Items.Add("Search Changes");
                    WebDataMenu2.Items.Add("Search Tasks");
                    WebDataMenu2.Items.Add("Search Surveys");
                    break;
                }

            case "FormDesign":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    // Children are added in the order shown, with repeated captions as separate
                    // entries.
                    DataMenuItem dip = WebDataMenu2.Items.Add("Request + Task Forms");
                    dip.Items.Add("End User Request");
                    dip.Items.Add("Sub Class 1");
                    dip.Items.Add("Sub Class 2");

                    dip.Items.Add("Spawn Request");
                    dip.Items.Add("Sub Class 1");
                    dip.Items.Add("Sub Class 2");

                    dip.Items.Add("Copy Request Forms");

                    dip.Items.Add("Task");
                    dip.Items.Add("Analyst Request");
                    dip.Items.Add("Sub Class 1");
                    dip.Items.Add("Sub Class 2");

                    DataMenuItem dipc = WebDataMenu2.Items.Add("Problem + Change Forms");
                    dipc.Items.Add("Problem");
                    dipc.Items.Add("Change Request");


                    DataMenuItem dipS = WebDataMenu2.Items.Add("Search Forms");

                    dipS.Items.Add("Search Requests");

                    dipS.Items.Add("Search Problems");
                    dipS.Items.Add("Search Changes");


                    dipS.Items.Add("Search Tasks");
                    dipS.Items.Add("Search Surveys");
                    dipS.Items.Add("End User Search Request");

                    DataMenuItem dil = WebDataMenu2.Items.Add("Organisation + User Forms");
                    dil.Items.Add("Analyst");
                    dil.Items.Add("End User");

                    // The same "appcompanylevel" test as the group handler uses for its company
                    // form.
                    if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                    {
                        dil.Items.Add("Company");
                    }
                    dil.Items.Add("Site");
                    dil.Items.Add("Department");

                    DataMenuItem dipLI = WebDataMenu2.Items.Add("Login Forms");
                    dipLI.Items.Add("Login");
                    dipLI.Items.Add("Login Analyst");
                    dipLI.Items.Add("Login End User");
                    dipLI.Items.Add("Register End User");

                    DataMenuItem diQI = WebDataMenu2.Items.Add("Quick Info Forms");
                    diQI.Items.Add("Site Quick Info");
                    diQI.Items.Add("End User Quick Info");


                    DataMenuItem diGL = WebDataMenu2.Items.Add("General Forms");
                    // These two are added to WebDataMenu2 itself, not to the General Forms item
                    // created on the line above.
                    WebDataMenu2.Items.Add("Priority");
                    WebDataMenu2.Items.Add("Solution");


                    break;
                }

            case "GlobalListViews":
                {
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
                }
            case "Libraries":
                {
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
                }

            case "AssignmentAndOwnership":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    WebDataMenu2.Items.Add("General Auto Assignment Options");
                    WebDataMenu2.Items.Add("Assign Analyst Skills");
                    WebDataMenu2.Items.Add("Assign Analyst Group Skills");
                    WebDataMenu2.Items.Add("Business Rules");

                    break;
                }
            case "CompanyStructure":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    WebDataMenu2.Items.Add("Organisation Details");
                    WebDataMenu2.Items.Add("Assign Analyst Skills");
                    WebDataMenu2.Items.Add("Assign Analyst Group Skills");
                    WebDataMenu2.Items.Add("Business Rules");
                    break;
                }

            case "Reports":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();
                    WebDataMenu2.Items.Add("Manage Reports");
                    WebDataMenu2.Items.Add("Schedule Reports");
                    break;
                }
            case "GeneralSettings":
                {
                    WebDataMenu2.Visible = true;
                    WebDataMenu2.Items.Clear();

                    WebDataMenu2.Items.Add("Request Settings");


                    WebDataMenu2.Items.Add("General Security");

                    WebDataMenu2.Items.Add("Global End User Security");
                    WebDataMenu2.Items.Add("Global Analyst Security");


                    WebDataMenu2.Items.Add("Survey");
                    break;
                }

            case "Utilities":
                {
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
                }



            case "SystemSettings":
                {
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
                }
            default:
                {


                    // As in the group handler, an unhandled key empties and hides the sub-menu.
                    WebDataMenu2.Items.Clear();
                    WebDataMenu2.Visible = false;
                    break;
                }
        }
    }
}
