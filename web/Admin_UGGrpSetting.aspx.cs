/*
 * Loads, shows and saves the same block of settings for one of three targets chosen by the "type"
 * query value: a single user, a user group, or the global company row. On the first request
 * InitCtrl fills every drop-down with its coded choices and fallback selection, then LoadSetting
 * overwrites those selections from the database, falling back from user to group to global rows.
 * Saving runs a license check for re-enabled users, rewrites the default group, then UpdateDB
 * issues six UPDATE statements against either the [user] table or analdefsetting. The back URL is
 * rebuilt on every request into a field that both button handlers read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;

public partial class Admin_UGGrpSetting : System.Web.UI.Page
{
    /// <summary>
    /// Target page for the save and back buttons, filled by GetBackUrl on every request; it stays
    /// empty for the company type and for an unknown type, and NavigateBack then does nothing.
    /// </summary>
    string strBackUrl = "";
    
    /// <summary>
    /// Runs on every request: the login check and the back URL come first, then either full
    /// initialisation on the first request or only the colour refresh on a postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Called before any query value is read or any setting is loaded, on postbacks as well as
        // the first request.
        LayUtil.CheckLoginAdmin(this.Session, this.Response);
        // Has to run on postbacks too, because strBackUrl is a plain field and is not kept between
        // requests; imgSave_Click and imgBack_Click read it during the postback.
        this.GetBackUrl();
        // InitCtrl must come before LoadSetting: SetCtrlVal selects values from the items InitCtrl
        // adds, so on an empty drop-down no stored value could be picked.
        if (!IsPostBack)
        {
            this.InitCtrl();
            this.LoadSetting();
            
        }
        else
        {
            // On a postback the colour box is restyled from the text that was just posted, so the
            // box shows the colour typed in; using the same value for background and text colour
            // makes the entry show as a plain swatch.
            tbUserColor.Style.Add("background-color", tbUserColor.Text);
            tbUserColor.Style.Add("color", tbUserColor.Text);
        }
    }

    #region Private Functions
    /// <summary>
    /// Builds every label and drop-down on the page once per first request. Each list's item values
    /// are the codes stored in the database, and each SelectedValue set here is the same fallback
    /// that LoadSetting later passes to SetCtrlVal when a column is empty.
    /// </summary>
    private void InitCtrl()
    {
        // Unless the "apprpclevel" setting is exactly "true", the problem/change assignment,
        // list-view and approval controls are hidden. They are still filled below and their
        // selected values are still written by UpdateDB, so a hidden control saves its default or
        // loaded value.
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true") {
            lbProblemAssign.Visible = false;
            ddProblemAssign.Visible = false;
            lbChgAssign.Visible = false;
            ddChgAssign.Visible = false;
            lbProblemLV.Visible = false;
            ddProblemLV.Visible = false;
            lbChgLV.Visible = false;
            ddChgLV.Visible = false;
            lbSetChgApprovalStatus.Visible = false;
            ddSetChgApprovalStatus.Visible = false;
            lbChgApproverList.Visible = false;
            ddChgApproverList.Visible = false;
        }
      

        // "sys_analgroup" names the target: a group name for the group type and a user name for
        // the user type, since the user branches pass it to user lookups and to the WHERE
        // sys_username clause.
        string strGrp = LayUtil.GetQueryString(Request, "sys_analgroup");
        string strType = LayUtil.GetQueryString(Request, "type");
        // The default-group controls are hidden for every type; only the user branch below turns
        // them back on.
        this.lbDefGrp.Visible = false;
        this.ddDefGrp.Visible = false;
        // The type value picks the page title and whether the default-group list is built; any
        // other value, including a missing one, stops initialisation at the final else.
        if (strType == "group")
        {
            // The target name comes from the query string, so it is HTML-encoded before it is
            // placed in the label text.
            lbTTL.Text = Application["appuserterm"] + " Group '" + HttpUtility.HtmlEncode(strGrp) + "' Settings";
        }
        else if (strType == "user")
        {
            lbTTL.Text = Application["appuserterm"] + " '" + HttpUtility.HtmlEncode(strGrp) + "' Settings";
            this.lbDefGrp.Visible = true;
            this.ddDefGrp.Visible = true;
            // The "(None)" item has an empty value; imgSave_Click treats an empty selection as "no
            // default group" and only clears the existing one.
            DropDownItem ddItem = new DropDownItem("(None)","");
            ddDefGrp.Items.Add(ddItem);
            // The choices are limited to the groups returned for this user, one item per row, with
            // the group name as both text and value.
            DataSet dsGrp = UserDA.GetUserGrps(strGrp);
            if (dsGrp != null && dsGrp.Tables.Count > 0)
            {
                foreach (DataRow dr in dsGrp.Tables[0].Rows)
                {
                    ddItem = new DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                    ddDefGrp.Items.Add(ddItem);
                }
            }
            // Index 0 is "(None)", so a user without a stored default group keeps "(None)"
            // selected.
            this.ddDefGrp.SelectedItemIndex = 0;
            DataSet dsGrpDef = UserDA.GetUserGrpsDef(strGrp);
            // Only the first row of the default-group lookup is used; when it returns no rows the
            // "(None)" selection from the line above stays.
            if (dsGrpDef != null && dsGrpDef.Tables.Count > 0 && dsGrpDef.Tables[0].Rows.Count > 0)
            {
                this.ddDefGrp.SelectedValue = dsGrpDef.Tables[0].Rows[0]["sys_analgroup"].ToString();
            }
        }
        else if (strType == "company")
        {
            // The company type only changes the title; the default-group controls stay hidden and
            // GetBackUrl leaves the back URL empty.
            lbTTL.Text = "Global Settings";
        }
        else
        {
            // For an unknown type every later control stays empty and without a selection;
            // LoadSetting then receives null from GetSettingDS and loads nothing.
            return;
        }
        // For the company type this sets an empty URL, matching the empty strBackUrl that
        // GetBackUrl leaves for that type.
        hlBack.NavigateUrl = this.strBackUrl;

        //tab title
        this.wtSetting.Tabs[2].Text = Application["appsiteterm"] + " Access";
        // The fixed tab indexes assume the tab control has at least four tabs in the markup; the
        // loop below then restyles every tab from the application's font name, pixel size and
        // colour settings.
        this.wtSetting.Tabs[3].Text = Application["appcommentterm"].ToString();
        // The font size is built as a string such as "12px" from the "appdeffontpx" value, so that
        // setting must hold a bare number for FontUnit to parse.
        foreach (ContentTabItem cti in this.wtSetting.Tabs)
        {
            cti.Font.Name = Application["appfont"].ToString();
            cti.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
            cti.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        }

        //user disable
        this.lbUserDisbl.Text = Application["appuserterm"] + " Disabled";
        // Stored codes are "0" for enabled and "1" for disabled; LoadSetting saves the loaded code
        // in ViewState so imgSave_Click can spot a change from 1 to 0.
        DropDownItem ddItemNo = new DropDownItem("No", "0");
        this.ddUserDisbl.Items.Add(ddItemNo);
        DropDownItem ddItemYes = new DropDownItem("Yes", "1");
        this.ddUserDisbl.Items.Add(ddItemYes);
        // Each list below follows the same pattern: add items whose values are the stored codes,
        // then select the fallback code that LoadSetting also uses for an empty column.
        this.ddUserDisbl.SelectedValue = "0";

        //ntlmlg
        DropDownItem ddNtlmOff = new DropDownItem("Off", "0");
        // Codes are "0" for off and "1" for on, with on selected by default; the value is saved to
        // sys_ntlmlogin.
        this.ddNTLMLg.Items.Add(ddNtlmOff);
        DropDownItem ddNtlmOn = new DropDownItem("On", "1");
        this.ddNTLMLg.Items.Add(ddNtlmOn);
        this.ddNTLMLg.SelectedValue = "1";

        //refresh
        DropDownItem ddItemNever = new DropDownItem("Never", "0");
        // Item values are the refresh interval in seconds, for example "2 minutes" is stored as
        // 120 and "Never" as 0.
        this.ddRFIntvl.Items.Add(ddItemNever);
        DropDownItem ddItem5s = new DropDownItem("5 seconds", "5");
        this.ddRFIntvl.Items.Add(ddItem5s);
        DropDownItem ddItem10s = new DropDownItem("10 seconds", "10");
        this.ddRFIntvl.Items.Add(ddItem10s);
        DropDownItem ddItem15s = new DropDownItem("15 seconds", "15");
        this.ddRFIntvl.Items.Add(ddItem15s);
        DropDownItem ddItem30s = new DropDownItem("30 seconds", "30");
        this.ddRFIntvl.Items.Add(ddItem30s);
        DropDownItem ddItem45s = new DropDownItem("45 seconds", "45");
        this.ddRFIntvl.Items.Add(ddItem45s);
        DropDownItem ddItem1m = new DropDownItem("1 minute", "60");
        this.ddRFIntvl.Items.Add(ddItem1m);
        DropDownItem ddItem2m = new DropDownItem("2 minutes", "120");
        this.ddRFIntvl.Items.Add(ddItem2m);
        DropDownItem ddItem3m = new DropDownItem("3 minutes", "180");
        this.ddRFIntvl.Items.Add(ddItem3m);
        DropDownItem ddItem4m = new DropDownItem("4 minutes", "240");
        this.ddRFIntvl.Items.Add(ddItem4m);
        DropDownItem ddItem5m = new DropDownItem("5 minutes", "300");
        this.ddRFIntvl.Items.Add(ddItem5m);
        DropDownItem ddItem10m = new DropDownItem("10 minutes", "600");
        this.ddRFIntvl.Items.Add(ddItem10m);
        DropDownItem ddItem20m = new DropDownItem("20 minutes", "1200");
        this.ddRFIntvl.Items.Add(ddItem20m);
        DropDownItem ddItem30m = new DropDownItem("30 minutes", "1800");
        this.ddRFIntvl.Items.Add(ddItem30m);
        // The default refresh is 60 seconds, the same fallback LoadSetting uses when
        // sys_autorefresh is empty.
        this.ddRFIntvl.SelectedValue = "60";

        //home screen
        DropDownItem ddItemBlank = new DropDownItem("(Blank)", "0");
        // Home screen choices are shown grouped by subject, but each keeps its own numeric code,
        // so the codes do not follow display order; for example "Dashboard" is listed second with
        // code 15 and the group queue entry is code 14.
        this.ddHmScn.Items.Add(ddItemBlank);
        DropDownItem ddItemDb = new DropDownItem("Dashboard", "15");
        this.ddHmScn.Items.Add(ddItemDb);
        DropDownItem ddItemMyOpenReq = new DropDownItem("My Assigned " + Application["apprequestterm"] + "s(Open)", "1");
        this.ddHmScn.Items.Add(ddItemMyOpenReq);
        DropDownItem ddItemMyReq = new DropDownItem("My Owned " + Application["apprequestterm"] + "s(Open)", "2");
        this.ddHmScn.Items.Add(ddItemMyReq);
        DropDownItem ddItemUnasnReq = new DropDownItem("Unassigned " + Application["apprequestterm"] + "s", "3");
        this.ddHmScn.Items.Add(ddItemUnasnReq);
        DropDownItem ddItemAllReq = new DropDownItem("All " + Application["apprequestterm"] + "s", "4");
        this.ddHmScn.Items.Add(ddItemAllReq);
        DropDownItem ddItemAllOpenReq = new DropDownItem("All Open " + Application["apprequestterm"] + "s", "5");
        this.ddHmScn.Items.Add(ddItemAllOpenReq);
        DropDownItem ddItemAllOpenReqSite = new DropDownItem("Open " + Application["apprequestterm"] + "s at My " + Application["appsiteterm"] + "s", "8");
        this.ddHmScn.Items.Add(ddItemAllOpenReqSite);
        DropDownItem ddItemAllReqSite = new DropDownItem("All " + Application["apprequestterm"] + "s at My " + Application["appsiteterm"] + "s", "9");
        this.ddHmScn.Items.Add(ddItemAllReqSite);
        DropDownItem ddItemAllSrchReq = new DropDownItem("Search " + Application["apprequestterm"] + "s", "6");
        this.ddHmScn.Items.Add(ddItemAllSrchReq);
        DropDownItem ddItemAllSrchAct = new DropDownItem("Search " + Application["appactionterm"] + "s", "7");
        this.ddHmScn.Items.Add(ddItemAllSrchAct);
        DropDownItem ddItemMyGrpAssignedAll = new DropDownItem("Assigned " + Application["apprequestterm"] + "s In My Group(All)", "10");
        this.ddHmScn.Items.Add(ddItemMyGrpAssignedAll);
        DropDownItem ddItemMyGrpUnassignedAll = new DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(All)", "11");
        this.ddHmScn.Items.Add(ddItemMyGrpUnassignedAll);
        DropDownItem ddItemMyGrpAssignedOpen = new DropDownItem("Assigned " + Application["apprequestterm"] + "s In My Group(Open)", "12");
        this.ddHmScn.Items.Add(ddItemMyGrpAssignedOpen);
        DropDownItem ddItemMyGrpUnassignedOpen = new DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(Open)", "13");
        this.ddHmScn.Items.Add(ddItemMyGrpUnassignedOpen);
        DropDownItem ddItemMyGrpUnassignedOpenMyReq = new DropDownItem("Unassigned " + Application["apprequestterm"] + "s In My Group(Open) & My Assigned " + Application["apprequestterm"] + "s(Open)", "20");
        this.ddHmScn.Items.Add(ddItemMyGrpUnassignedOpenMyReq);
        DropDownItem ddItemAllOpenReqGrp = new DropDownItem("All " + Application["apprequestterm"] + "s In My Group(Open)", "26");
        this.ddHmScn.Items.Add(ddItemAllOpenReqGrp);
        DropDownItem ddItemOutsideSLAReq = new DropDownItem(Application["apprequestterm"] + "s Oustside SLA", "16");
        this.ddHmScn.Items.Add(ddItemOutsideSLAReq);
        DropDownItem ddItemLVL1Req = new DropDownItem(Application["apprequestterm"] + "s at Level 1", "17");
        this.ddHmScn.Items.Add(ddItemLVL1Req);
        DropDownItem ddItemLVL2Req = new DropDownItem(Application["apprequestterm"] + "s at Level 2", "18");
        this.ddHmScn.Items.Add(ddItemLVL2Req);
        DropDownItem ddItemLVL3Req = new DropDownItem(Application["apprequestterm"] + "s at Level 3", "19");
        this.ddHmScn.Items.Add(ddItemLVL3Req);
        DropDownItem ddItemReqQueue = new DropDownItem(Application["appuserterm"] + " Group Queues", "14");
        this.ddHmScn.Items.Add(ddItemReqQueue);
        DropDownItem ddItemMyProblem = new DropDownItem("My Assigned Problems(Open)", "21");
        this.ddHmScn.Items.Add(ddItemMyProblem);
        DropDownItem ddItemUnassignedProblem = new DropDownItem("Unassigned Problems", "23");
        this.ddHmScn.Items.Add(ddItemUnassignedProblem);
        DropDownItem ddItemMyAssignedProblemAll = new DropDownItem("My Assigned Problems(All)", "22");
        this.ddHmScn.Items.Add(ddItemMyAssignedProblemAll);
        DropDownItem ddItemMyGrpProblemAssignedOpen = new DropDownItem("Assigned Problems In My Group(Open)", "32");
        this.ddHmScn.Items.Add(ddItemMyGrpProblemAssignedOpen);
        DropDownItem ddItemMyGrpUnassignedProblemsOpen = new DropDownItem("Unassigned Problems In My Group(Open)", "33");
        this.ddHmScn.Items.Add(ddItemMyGrpUnassignedProblemsOpen);
        DropDownItem ddItemMyGrpAssignedProblemsAll = new DropDownItem("Assigned Problems In My Group(All)", "30");
        this.ddHmScn.Items.Add(ddItemMyGrpAssignedProblemsAll);
        DropDownItem ddItemMyGrpUnassignedProblemsAll = new DropDownItem("Unassigned Problems In My Group(All)", "31");
        this.ddHmScn.Items.Add(ddItemMyGrpUnassignedProblemsAll);
        DropDownItem ddItemOutsideSLAProblem = new DropDownItem("Problems Oustside SLA", "34");
        this.ddHmScn.Items.Add(ddItemOutsideSLAProblem);
        DropDownItem ddItemLVL1Problem = new DropDownItem("Problems at Level 1", "35");
        this.ddHmScn.Items.Add(ddItemLVL1Problem);
        DropDownItem ddItemLVL2Problem = new DropDownItem("Problems at Level 2", "36");
        this.ddHmScn.Items.Add(ddItemLVL2Problem);
        DropDownItem ddItemLVL3Problem = new DropDownItem("Problems at Level 3", "37");
        this.ddHmScn.Items.Add(ddItemLVL3Problem);
        DropDownItem ddItemAllOpenProblem = new DropDownItem("All Open Problems", "25");
        this.ddHmScn.Items.Add(ddItemAllOpenProblem);
        DropDownItem ddItemAllProblem = new DropDownItem("All Problems", "24");
        this.ddHmScn.Items.Add(ddItemAllProblem);
        DropDownItem ddItemMyChg = new DropDownItem("My Assigned Changes(Open)", "41");
        this.ddHmScn.Items.Add(ddItemMyChg);
        DropDownItem ddItemUnassignedChg = new DropDownItem("Unassigned Changes", "43");
        this.ddHmScn.Items.Add(ddItemUnassignedChg);
        DropDownItem ddItemMyAssignedChgAll = new DropDownItem("My Assigned Changes(All)", "42");
        this.ddHmScn.Items.Add(ddItemMyAssignedChgAll);
        DropDownItem ddItemMyGrpChgAssignedOpen = new DropDownItem("Assigned Changes In My Group(Open)", "52");
        this.ddHmScn.Items.Add(ddItemMyGrpChgAssignedOpen);
        DropDownItem ddItemMyGrpUnassignedChgsOpen = new DropDownItem("Unassigned Changes In My Group(Open)", "53");
        this.ddHmScn.Items.Add(ddItemMyGrpUnassignedChgsOpen);
        DropDownItem ddItemMyGrpAssignedChgsAll = new DropDownItem("Assigned Changes In My Group(All)", "50");
        this.ddHmScn.Items.Add(ddItemMyGrpAssignedChgsAll);
        DropDownItem ddItemMyGrpUnassignedChgsAll = new DropDownItem("Unassigned Changes In My Group(All)", "51");
        this.ddHmScn.Items.Add(ddItemMyGrpUnassignedChgsAll);
        DropDownItem ddItemAllOpenChg = new DropDownItem("All Open Changes", "45");
        this.ddHmScn.Items.Add(ddItemAllOpenChg);
        DropDownItem ddItemAllChg = new DropDownItem("All Changes", "44");
        this.ddHmScn.Items.Add(ddItemAllChg);
        // Dashboard (code 15) is preselected, the same fallback LoadSetting uses for an empty
        // sys_home.
        this.ddHmScn.SelectedValue = "15";

        //home page update notify
        DropDownItem ddItemNotify = new DropDownItem("Do Not Advise", "0");
        // Codes are "0" for do not advise and "1" for advise; the value is saved to
        // sys_updatesplash.
        this.ddPdUpd.Items.Add(ddItemNotify);
        DropDownItem ddItemAdvise = new DropDownItem("Advise", "1");
        this.ddPdUpd.Items.Add(ddItemAdvise);
        this.ddPdUpd.SelectedValue = "1";

        //home screen - asn request access level
        this.lbAsnReqAccess.Text = "Assigned " + Application["apprequestterm"] + " Access";
        // Display order and codes differ here: "Group only" is listed third but stored as 3, while
        // "User or Group" is listed last and stored as 2. Code 0 means no restriction and 1 means
        // assigned to the user only.
        DropDownItem ddItemAsnNoRes = new DropDownItem("No Restrictions", "0");
        this.ddAsnReqAccess.Items.Add(ddItemAsnNoRes);
        DropDownItem ddItemAsnUser = new DropDownItem("Show " + Application["apprequestterm"] + "s assigned to " + Application["appuserterm"] + " only", "1");
        this.ddAsnReqAccess.Items.Add(ddItemAsnUser);
        DropDownItem ddItemAsnGrp = new DropDownItem("Show " + Application["apprequestterm"] + "s assigned to Group only", "3");
        this.ddAsnReqAccess.Items.Add(ddItemAsnGrp);
        DropDownItem ddItemAsnBoth = new DropDownItem("Show " + Application["apprequestterm"] + "s assigned to " + Application["appuserterm"] + " or Group", "2");
        this.ddAsnReqAccess.Items.Add(ddItemAsnBoth);
        this.ddAsnReqAccess.SelectedValue = "0";
        //problems
        DropDownItem ddItemAsnOther1 = new DropDownItem("No Restrictions", "0");
        // Uses the same code scheme as the request list above (0 none, 1 user, 3 group, 2 user or
        // group), saved to sys_problemaccess.
        this.ddAsnProblemAccess.Items.Add(ddItemAsnOther1);
        DropDownItem ddItemAsnOther2 = new DropDownItem("Show Problems assigned to " + Application["appuserterm"] + " only", "1");
        this.ddAsnProblemAccess.Items.Add(ddItemAsnOther2);
        DropDownItem ddItemAsnOther4 = new DropDownItem("Show Problems assigned to Group only", "3");
        this.ddAsnProblemAccess.Items.Add(ddItemAsnOther4);
        DropDownItem ddItemAsnOther3 = new DropDownItem("Show Problems assigned to " + Application["appuserterm"] + " or Group", "2");
        this.ddAsnProblemAccess.Items.Add(ddItemAsnOther3);
        this.ddAsnProblemAccess.SelectedValue = "0";
        //change
        DropDownItem ddItemAsnOther1Chg = new DropDownItem("No Restrictions", "0");
        // Same code scheme again for changes, saved to sys_changeaccess.
        this.ddAsnChangeAccess.Items.Add(ddItemAsnOther1Chg);
        DropDownItem ddItemAsnOther2Chg = new DropDownItem("Show Changes assigned to " + Application["appuserterm"] + " only", "1");
        this.ddAsnChangeAccess.Items.Add(ddItemAsnOther2Chg);
        DropDownItem ddItemAsnOther4Chg = new DropDownItem("Show Changes assigned to Group only", "3");
        this.ddAsnChangeAccess.Items.Add(ddItemAsnOther4Chg);
        DropDownItem ddItemAsnOther3Chg = new DropDownItem("Show Changes assigned to " + Application["appuserterm"] + " or Group", "2");
        this.ddAsnChangeAccess.Items.Add(ddItemAsnOther3Chg);
        this.ddAsnChangeAccess.SelectedValue = "0";
        //home screen - stat access
        DropDownItem ddItemAsnStatNoRes = new DropDownItem("No Restrictions", "0");
        // Statistics access codes: 0 for no restriction, 1 for none, and 2 for the user and their
        // group only.
        this.ddStatAccess.Items.Add(ddItemAsnStatNoRes);
        DropDownItem ddItemAsnStatNone = new DropDownItem("None", "1");
        this.ddStatAccess.Items.Add(ddItemAsnStatNone);
        DropDownItem ddItemAsnstatUser = new DropDownItem(Application["appuserterm"] + " and " + Application["appuserterm"] + " Group Only", "2");
        this.ddStatAccess.Items.Add(ddItemAsnstatUser);
        this.ddStatAccess.SelectedValue = "0";

        //report access
        DropDownItem ddItemRptOff = new DropDownItem("Deny", "0");
        // Deny is "0" and Permit is "1" in this and the other access lists below; reports default
        // to permitted.
        this.ddReportAccess.Items.Add(ddItemRptOff);
        DropDownItem ddItemRptOn = new DropDownItem("Permit", "1");
        this.ddReportAccess.Items.Add(ddItemRptOn);
        this.ddReportAccess.SelectedValue = "1";

        //dashboard access
        DropDownItem ddItemDashOff = new DropDownItem("Deny", "0");
        // Dashboard access is saved to sys_userallowmonitor and defaults to permitted.
        this.ddDashboardAccess.Items.Add(ddItemDashOff);
        DropDownItem ddItemDashOn = new DropDownItem("Permit", "1");
        this.ddDashboardAccess.Items.Add(ddItemDashOn);
        this.ddDashboardAccess.SelectedValue = "1";

        //recurring tasks access
        this.lbRecurringTask.Text = "Recurring " + Application["appactionterm"] + " Access";
        // Unlike the other access lists, recurring task access defaults to Deny ("0").
        DropDownItem ddItemRecurTaskOff = new DropDownItem("Deny", "0");
        this.ddRecurringTask.Items.Add(ddItemRecurTaskOff);
        DropDownItem ddItemRecurTaskOn = new DropDownItem("Permit", "1");
        this.ddRecurringTask.Items.Add(ddItemRecurTaskOn);
        this.ddRecurringTask.SelectedValue = "0";

        //ownership
        this.lbReqOwnership.Text = Application["apprequestterm"]+ " Ownership";
        // Ownership codes are 0 for no restriction, 1 for can't assign and 2 for take only; the
        // value is saved to sys_requestowner.
        DropDownItem ddItemOwnNoRestriction = new DropDownItem("No Restrictions", "0");
        this.ddReqOwnership.Items.Add(ddItemOwnNoRestriction);
        DropDownItem ddItemOwnNoRestrictionCantAsn = new DropDownItem("Can't Assign", "1");
        this.ddReqOwnership.Items.Add(ddItemOwnNoRestrictionCantAsn);
        DropDownItem ddItemOwnNoRestrictionTakeOnly = new DropDownItem("Take Only", "2");
        this.ddReqOwnership.Items.Add(ddItemOwnNoRestrictionTakeOnly);
        this.ddReqOwnership.SelectedValue = "0";

        //A&A
        this.lbReqAssign.Text = Application["apprequestterm"] + " Assignment";
        // The request, problem and change assignment lists share the 0/1/2 codes of the ownership
        // list; each is saved to its own column.
        DropDownItem ddItemAATakeNoRestriction = new DropDownItem("No Restrictions", "0");
        this.ddReqAssign.Items.Add(ddItemAATakeNoRestriction);
        DropDownItem ddItemAANoRestrictionCantAsn = new DropDownItem("Can't Assign", "1");
        this.ddReqAssign.Items.Add(ddItemAANoRestrictionCantAsn);
        DropDownItem ddItemAATakeOnly = new DropDownItem("Take Only", "2");
        this.ddReqAssign.Items.Add(ddItemAATakeOnly);
        this.ddReqAssign.SelectedValue = "0";

        //Problem A&A
        this.lbProblemAssign.Text = "Problem Assignment";
        // This list and the change assignment list are hidden when "apprpclevel" is not "true",
        // but they are still filled and saved.
        DropDownItem ddItemProblemAATakeNoRestriction = new DropDownItem("No Restrictions", "0");
        this.ddProblemAssign.Items.Add(ddItemProblemAATakeNoRestriction);
        DropDownItem ddItemProblemAANoRestrictionCantAsn = new DropDownItem("Can't Assign", "1");
        this.ddProblemAssign.Items.Add(ddItemProblemAANoRestrictionCantAsn);
        DropDownItem ddItemProblemAATakeOnly = new DropDownItem("Take Only", "2");
        this.ddProblemAssign.Items.Add(ddItemProblemAATakeOnly);
        this.ddProblemAssign.SelectedValue = "0";

        //Change A&A
        this.lbChgAssign.Text = "Change Assignment";
        // Saved to sys_changeassign and defaulting to no restriction.
        DropDownItem ddItemChgAATakeNoRestriction = new DropDownItem("No Restrictions", "0");
        this.ddChgAssign.Items.Add(ddItemChgAATakeNoRestriction);
        DropDownItem ddItemChgAANoRestrictionCantAsn = new DropDownItem("Can't Assign", "1");
        this.ddChgAssign.Items.Add(ddItemChgAANoRestrictionCantAsn);
        DropDownItem ddItemChgAATakeOnly = new DropDownItem("Take Only", "2");
        this.ddChgAssign.Items.Add(ddItemChgAATakeOnly);
        this.ddChgAssign.SelectedValue = "0";

        //problem
        DropDownItem ddItemProblemOff = new DropDownItem("Deny", "0");
        // Problem and change access are loaded only for the user type (see LoadSetting); for group
        // and company targets these two lists always show the Permit default set here.
        this.ddProblemAccess.Items.Add(ddItemProblemOff);
        DropDownItem ddItemProblemOn = new DropDownItem("Permit", "1");
        this.ddProblemAccess.Items.Add(ddItemProblemOn);
        this.ddProblemAccess.SelectedValue = "1";

        //change
        DropDownItem ddItemChgOff = new DropDownItem("Deny", "0");
        // Saved as the change-access permit value; the same list is loaded only for user targets.
        this.ddChngAccess.Items.Add(ddItemChgOff);
        DropDownItem ddItemChgOn = new DropDownItem("Permit", "1");
        this.ddChngAccess.Items.Add(ddItemChgOn);
        this.ddChngAccess.SelectedValue = "1";

        //changeclassdate restrict
        this.lbCReqChgDate.Text = "Closed " + Application["apprequestterm"] + " Change Close Date";
        this.lbRsReqClass.Text = "Restrict " + Application["apprequestterm"] + " Classes";
        this.lbUserCalendar.Text = "Restrict " + Application["appuserterm"] + " Calendar";
        // The class restriction and close-date lists default to "Yes" ("1"); their labels are set
        // just above from the application terms.
        DropDownItem ddItemCReqClsRsNo = new DropDownItem("No", "0");
        this.ddRsReqClass.Items.Add(ddItemCReqClsRsNo);
        DropDownItem ddItemCReqClsRsYes = new DropDownItem("Yes", "1");
        this.ddRsReqClass.Items.Add(ddItemCReqClsRsYes);
        this.ddRsReqClass.SelectedValue = "1";

        // Saved to sys_requestsclosedatechange.
        DropDownItem ddItemCReqClsChgDteNo = new DropDownItem("No", "0");
        this.ddCReqChgDate.Items.Add(ddItemCReqClsChgDteNo);
        DropDownItem ddItemCReqClsChgDteYes = new DropDownItem("Yes", "1");
        this.ddCReqChgDate.Items.Add(ddItemCReqClsChgDteYes);
        this.ddCReqChgDate.SelectedValue = "1";

        //edit list
        DropDownItem ddItemReqLVNo = new DropDownItem("No", "0");
        // The "Edit ... ListView" lists all use No = 0 and Yes = 1 with Yes as the default; each
        // is saved to its own *_resultset_modify column.
        this.ddReqLV.Items.Add(ddItemReqLVNo);
        DropDownItem ddItemReqLVYes = new DropDownItem("Yes", "1");
        this.ddReqLV.Items.Add(ddItemReqLVYes);
        this.ddReqLV.SelectedValue = "1";

        DropDownItem ddItemActLVNo = new DropDownItem("No", "0");
        this.ddActLV.Items.Add(ddItemActLVNo);
        DropDownItem ddItemActLVYes = new DropDownItem("Yes", "1");
        this.ddActLV.Items.Add(ddItemActLVYes);
        this.ddActLV.SelectedValue = "1";

        // The problem and change list-view lists are among the controls hidden when "apprpclevel"
        // is not "true".
        DropDownItem ddItemProblemLVNo = new DropDownItem("No", "0");
        this.ddProblemLV.Items.Add(ddItemProblemLVNo);
        DropDownItem ddItemProblemLVYes = new DropDownItem("Yes", "1");
        this.ddProblemLV.Items.Add(ddItemProblemLVYes);
        this.ddProblemLV.SelectedValue = "1";

        DropDownItem ddItemChgLVNo = new DropDownItem("No", "0");
        this.ddChgLV.Items.Add(ddItemChgLVNo);
        DropDownItem ddItemChgLVYes = new DropDownItem("Yes", "1");
        this.ddChgLV.Items.Add(ddItemChgLVYes);
        this.ddChgLV.SelectedValue = "1";

        DropDownItem ddItemSurveyLVNo = new DropDownItem("No", "0");
        this.ddSurveyLV.Items.Add(ddItemSurveyLVNo);
        DropDownItem ddItemSurveyLVYes = new DropDownItem("Yes", "1");
        this.ddSurveyLV.Items.Add(ddItemSurveyLVYes);
        this.ddSurveyLV.SelectedValue = "1";

        // Saved to sys_selectenduser_resultset_modify.
        DropDownItem ddItemSelEUserLVNo = new DropDownItem("No", "0");
        this.ddSelEUserLV.Items.Add(ddItemSelEUserLVNo);
        DropDownItem ddItemSelEUserLVYes = new DropDownItem("Yes", "1");
        this.ddSelEUserLV.Items.Add(ddItemSelEUserLVYes);
        this.ddSelEUserLV.SelectedValue = "1";

        // Defaults to "No": user selection is not limited to the user's group unless this is set.
        DropDownItem ddItemShowUserOnlyNo = new DropDownItem("No", "0");
        this.ddShowUserOnly.Items.Add(ddItemShowUserOnlyNo);
        DropDownItem ddItemShowUserOnlyYes = new DropDownItem("Yes", "1");
        this.ddShowUserOnly.Items.Add(ddItemShowUserOnlyYes);
        this.ddShowUserOnly.SelectedValue = "0";

        // Calendar codes are not in display order: "Own Group Access" is listed third but stored
        // as 3, while "Full Access" is listed last and stored as 2.
        DropDownItem ddItemCalendarNoAcs = new DropDownItem("No Access", "0");
        this.ddUserCalendar.Items.Add(ddItemCalendarNoAcs);
        DropDownItem ddItemCalendarOwnAcs = new DropDownItem("Own Access", "1");
        this.ddUserCalendar.Items.Add(ddItemCalendarOwnAcs);
        DropDownItem ddItemCalendarOwnGrpAcs = new DropDownItem("Own Group Access", "3");
        this.ddUserCalendar.Items.Add(ddItemCalendarOwnGrpAcs);
        DropDownItem ddItemCalendarFullAcs = new DropDownItem("Full Access", "2");
        this.ddUserCalendar.Items.Add(ddItemCalendarFullAcs);
        this.ddUserCalendar.SelectedValue = "1";

        // The list-view labels take their wording from the application terms, so renamed terms
        // show up here.
        this.lbReqLV.Text = "Edit " + Application["apprequestterm"] + " ListView";
        this.lbActLV.Text = "Edit " + Application["appactionterm"] + " ListView";
        this.lbSurveyLV.Text = "Edit " + Application["appsurveyterm"] + " ListView";
        this.lbSelEUserLV.Text = "Edit Select " + Application["appenduserterm"] + " ListView";

        // Suspend codes are 0 for no, 1 for current time and 2 for retrospective; retrospective is
        // the default, matching LoadSetting's fallback for sys_status_suspend.
        DropDownItem ddItemSuspndNo = new DropDownItem("No", "0");
        this.ddUseSuspnd.Items.Add(ddItemSuspndNo);
        DropDownItem ddItemSuspndYes = new DropDownItem("Yes (Current Time)", "1");
        this.ddUseSuspnd.Items.Add(ddItemSuspndYes);
        DropDownItem ddItemSuspndYes2 = new DropDownItem("Yes (Retrospective)", "2");
        this.ddUseSuspnd.Items.Add(ddItemSuspndYes2);
        this.ddUseSuspnd.SelectedValue = "2";

        this.lbShowUserOnly.Text = "Show Only " + Application["appuserterm"] + " Within Group";

        //change approval status
        DropDownItem ddItemChgApprovalStatusNo = new DropDownItem("No", "0");
        // The approval status and approver list options default to "No"; both are hidden when
        // "apprpclevel" is not "true".
        this.ddSetChgApprovalStatus.Items.Add(ddItemChgApprovalStatusNo);
        DropDownItem ddItemChgApprovalStatusOn = new DropDownItem("Yes", "1");
        this.ddSetChgApprovalStatus.Items.Add(ddItemChgApprovalStatusOn);
        this.ddSetChgApprovalStatus.SelectedValue = "0";
        //change approver list
        DropDownItem ddItemChgApproverListNo = new DropDownItem("No", "0");
        // Saved to sys_manageapproverlist.
        this.ddChgApproverList.Items.Add(ddItemChgApproverListNo);
        DropDownItem ddItemChgApproverListOn = new DropDownItem("Yes", "1");
        this.ddChgApproverList.Items.Add(ddItemChgApproverListOn);
        this.ddChgApproverList.SelectedValue = "0";


        //site request access level
        this.lbSiteReqAccess.Text = Application["appsiteterm"] + " " + Application["apprequestterm"] + " Access";
        // The site-based restrictions from here on are two-value lists: "0" for no restriction and
        // "1" for limiting to the user's sites.
        DropDownItem ddItemSiteReqNoRes = new DropDownItem("No Restrictions", "0");
        this.ddSiteReqAccess.Items.Add(ddItemSiteReqNoRes);
        DropDownItem ddItemSiteReqSite = new DropDownItem("Show And Assign " + Application["apprequestterm"] + "s at " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s Only", "1");
        this.ddSiteReqAccess.Items.Add(ddItemSiteReqSite);
        this.ddSiteReqAccess.SelectedValue = "0";

        //site Asset access level
        DropDownItem ddItemAssetNoRes = new DropDownItem("No Restrictions", "0");
        // Saved to sys_assetaccesssite; defaults to no restriction.
        this.ddAssetAccess.Items.Add(ddItemAssetNoRes);
        DropDownItem ddItemAssetSite = new DropDownItem("Show Assets at " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s Only", "1");
        this.ddAssetAccess.Items.Add(ddItemAssetSite);
        this.ddAssetAccess.SelectedValue = "0";

        //site EUser access level
        this.lbEUserAccess.Text = Application["appenduserterm"] + " Access";
        // Saved to sys_euseraccesssite; defaults to no restriction.
        DropDownItem ddItemEUserNoRes = new DropDownItem("No Restrictions", "0");
        this.ddEUserAccess.Items.Add(ddItemEUserNoRes);
        DropDownItem ddItemEUserSite = new DropDownItem("Show " + Application["appenduserterm"] + "s at " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s Only", "1");
        this.ddEUserAccess.Items.Add(ddItemEUserSite);
        this.ddEUserAccess.SelectedValue = "0";

        //site stat level
        DropDownItem ddItemSiteStatNoRes = new DropDownItem("No Restrictions", "0");
        // Saved to sys_statsaccesssite; defaults to no restriction.
        this.ddSiteStatAccess.Items.Add(ddItemSiteStatNoRes);
        DropDownItem ddItemSiteStatSite = new DropDownItem("Show Statistics at " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s Only", "1");
        this.ddSiteStatAccess.Items.Add(ddItemSiteStatSite);
        this.ddSiteStatAccess.SelectedValue = "0";

        //site usergp level
        this.lbUserGrpAccess.Text = Application["appuserterm"] + " Groups Access";
        // Saved to sys_analgroupaccesssite; defaults to no restriction.
        DropDownItem ddItemUserGrpNoRes = new DropDownItem("No Restrictions", "0");
        this.ddUserGrpAccess.Items.Add(ddItemUserGrpNoRes);
        DropDownItem ddItemUserGrpSite = new DropDownItem("Show " + Application["appuserterm"] + " Groups at " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s Only", "1");
        this.ddUserGrpAccess.Items.Add(ddItemUserGrpSite);
        this.ddUserGrpAccess.SelectedValue = "0";

        //allow assign to users at any site
        this.lbAllowAnySite.Text = "Allow Assign To Irrespective Of " + Application["appsiteterm"];
        // Cross-site assignment defaults to On ("1"), the same fallback LoadSetting uses for
        // sys_crosssiteassignto.
        DropDownItem ddItemAssingAnyOff = new DropDownItem("Off", "0");
        this.ddAllowAnySite.Items.Add(ddItemAssingAnyOff);
        DropDownItem ddItemAssingAnyOn = new DropDownItem("On", "1");
        this.ddAllowAnySite.Items.Add(ddItemAssingAnyOn);
        this.ddAllowAnySite.SelectedValue = "1";

        //priority access level
        this.lbUserPriorityAccess.Text = Application["appuserterm"] + " " + Application["apppriorityterm"] + " Access";
        // Saved to sys_priorityaccesssite; "1" limits priority assignment to the user's sites.
        DropDownItem ddItemUserPriorityNoRes = new DropDownItem("No Restrictions", "0");
        this.ddUserPriorityAccess.Items.Add(ddItemUserPriorityNoRes);
        DropDownItem ddItemUserPrioritySite = new DropDownItem("Assign " + Application["apppriorityterm"] + " at " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s Only", "1");
        this.ddUserPriorityAccess.Items.Add(ddItemUserPrioritySite);
        this.ddUserPriorityAccess.SelectedValue = "0";

        //whiteboard access level
        this.lbUserWBAccess.Text = Application["appuserterm"] + " Whiteboard Access";
        // Whiteboard codes: 0 for no restriction, 1 for sites only, 2 for groups only, 3 for sites
        // and groups.
        DropDownItem ddItemUserWBNoRes = new DropDownItem("No Restrictions", "0");
        this.ddUserWBAccess.Items.Add(ddItemUserWBNoRes);
        DropDownItem ddItemUserWBSite = new DropDownItem("Show Message for " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s Only", "1");
        this.ddUserWBAccess.Items.Add(ddItemUserWBSite);
        DropDownItem ddItemUserWBGrp = new DropDownItem("Show Message for " + Application["appuserterm"] + " Groups Only", "2");
        this.ddUserWBAccess.Items.Add(ddItemUserWBGrp);
        DropDownItem ddItemUserWBOther = new DropDownItem("Show Message for " + Application["appuserterm"] + " " + Application["appsiteterm"] + "s and Groups Only", "3");
        this.ddUserWBAccess.Items.Add(ddItemUserWBOther);
        this.ddUserWBAccess.SelectedValue = "0";

        //email in access
        this.lbEmailAccessSite.Text = Application["appuserterm"] + " Incoming Mail Access";
        // Incoming mail codes: 0 for none, 1 for default only (the preselected choice), 2 for
        // sites and default, 3 for sites only.
        DropDownItem ddItemEmailNoTrans = new DropDownItem("No Incoming Mail", "0");
        this.ddEmailAccessSite.Items.Add(ddItemEmailNoTrans);
        DropDownItem ddItemEmailDefault = new DropDownItem("Default Incoming Mail Only", "1");
        this.ddEmailAccessSite.Items.Add(ddItemEmailDefault);
        DropDownItem ddItemEmailEither = new DropDownItem(Application["appsiteterm"] + "s & Default Incoming Mail", "2");
        this.ddEmailAccessSite.Items.Add(ddItemEmailEither);
        DropDownItem ddItemEmailSite = new DropDownItem(Application["appsiteterm"] + "s Only", "3");
        this.ddEmailAccessSite.Items.Add(ddItemEmailSite);
        this.ddEmailAccessSite.SelectedValue = "1";

        //comm
        DropDownItem ddItemComDelNo = new DropDownItem("No", "0");
        // Comment delete defaults to Yes and comment edit to No; each list is saved to its own
        // sys_comment_* column.
        this.ddComDel.Items.Add(ddItemComDelNo);
        DropDownItem ddItemComDelYes = new DropDownItem("Yes", "1");
        this.ddComDel.Items.Add(ddItemComDelYes);
        this.ddComDel.SelectedValue = "1";

        DropDownItem ddItemComEditNo = new DropDownItem("No", "0");
        this.ddComEdit.Items.Add(ddItemComEditNo);
        DropDownItem ddItemComEditYes = new DropDownItem("Yes", "1");
        this.ddComEdit.Items.Add(ddItemComEditYes);
        this.ddComEdit.SelectedValue = "0";

        // Saved to sys_comment_pubpriv; defaults to Yes.
        DropDownItem ddItemComPubPriNo = new DropDownItem("No", "0");
        this.ddComPubPri.Items.Add(ddItemComPubPriNo);
        DropDownItem ddItemComPubPriYes = new DropDownItem("Yes", "1");
        this.ddComPubPri.Items.Add(ddItemComPubPriYes);
        this.ddComPubPri.SelectedValue = "1";

        // Code 0 allows viewing all private comments and 1 limits it to the user's groups, which
        // is the default.
        DropDownItem ddItemComAllPri = new DropDownItem("View All Private Comments", "0");
        this.ddComPriCom.Items.Add(ddItemComAllPri);
        DropDownItem ddItemComGrpPri = new DropDownItem("View Private Comments Against " + Application["appuserterm"] + " Groups Only", "1");
        this.ddComPriCom.Items.Add(ddItemComGrpPri);
        this.ddComPriCom.SelectedValue = "1";

        //email
        this.lbMailUserGrp.Text = "Mail " + Application["appuserterm"] + " Group";
        // "(None)" uses the value "0", which UpdateDB writes as a database null; every other item
        // uses the group name as its value, one per row returned by GetAnaGroup.
        DropDownItem ddItemMailNone = new DropDownItem("(None)", "0");
        this.ddMailUserGrp.Items.Add(ddItemMailNone);
        DataSet dsAG = UserDA.GetAnaGroup();
        if (dsAG != null && dsAG.Tables.Count > 0)
        {
            foreach (DataRow dr in dsAG.Tables[0].Rows)
            {
                DropDownItem ddItem = new DropDownItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                this.ddMailUserGrp.Items.Add(ddItem);
            }
        }
        this.ddMailUserGrp.SelectedValue = "0";

        this.lbMailUserGrpIntvl.Text = "Mail " + Application["appuserterm"] + " Group Every";
        // The text boxes are blanked here so a target with no stored row shows empty fields;
        // LoadSetting fills them when a row exists.
        this.textEsc1.Text = "";
        this.textEsc2.Text = "";
        this.textEsc3.Text = "";
        this.textMsRes.Text = "";
        DropDownItem ddItemMailNone2 = new DropDownItem("(None)", "0");
        this.ddMailUserGrpIntvl.Items.Add(ddItemMailNone2);
        // Adds day counts 1 through 31 with the number as the value, so "7 Days" is stored as 7;
        // with "(None)" as 0 the list holds 32 items.
        for (int i = 1; i < 32; i++)
        {
            DropDownItem ddItem = new DropDownItem(i.ToString() + " Days", i.ToString());
            this.ddMailUserGrpIntvl.Items.Add(ddItem);
        }
        this.ddMailUserGrpIntvl.SelectedValue = "0";
        this.lbMailOverReq.Text = "Mail " + Application["appuserterm"] + " Group When Over " + Application["apprequestterm"] + " Assigned";
        // The threshold starts at 0, the same value LoadSetting uses when sys_requestsover is
        // empty and UpdateDB uses for non-numeric text.
        this.textMailOverReq.Text = "0";

        this.lbUserColor.Text = "Color";

        // Called last, after all labels, lists and tabs above have been filled, and given the page
        // form together with the application state.
        LayUtil.SetFont(this.Page.Form, Application);
    }

    /// <summary>
    /// Selects strDef when the stored text is empty and strVal otherwise. Null columns reach here
    /// as "" because DBNull's ToString returns an empty string, so a null sys_home selects the
    /// default "15". A non-empty value is passed through as it is, so it must match one of the
    /// list's item values.
    /// </summary>
    private void SetCtrlVal(WebDropDown dd, string strVal, string strDef)
    {
        if (strVal == "")
        {
            dd.SelectedValue = strDef;
        }
        else
        {
            dd.SelectedValue = strVal;
        }
    }

    /// <summary>
    /// Copies one settings row into the controls that InitCtrl has already filled. Which row is
    /// used comes from GetSettingDS, so a user without settings shows their group's or the global
    /// values. When no row comes back, every control keeps its InitCtrl default.
    /// </summary>
    private void LoadSetting()
    {
        string strType = LayUtil.GetQueryString(Request, "type");
        DataSet ds = this.GetSettingDS(strType);
        // Only the first row of the first table is read.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            // The disabled state is applied to the drop-down and also kept in ViewState for the
            // save handler.
            this.SetCtrlVal(ddUserDisbl, dr["sys_disabled"].ToString(), "0");
            
            // Holds the disabled code as loaded, so imgSave_Click can compare it with the
            // selection posted back. It is only set when a row was found.
            this.ViewState["sys_disabled"] = dr["sys_disabled"].ToString();
                        
            this.SetCtrlVal(ddRFIntvl, dr["sys_autorefresh"].ToString(), "60");
            this.SetCtrlVal(ddHmScn, dr["sys_home"].ToString(), "15");
            this.SetCtrlVal(ddNTLMLg, dr["sys_ntlmlogin"].ToString(), "1");
            this.SetCtrlVal(ddPdUpd, dr["sys_updatesplash"].ToString(), "1");
            this.SetCtrlVal(ddAsnReqAccess, dr["sys_reqaccess"].ToString(), "0");
            this.SetCtrlVal(ddAsnProblemAccess, dr["sys_problemaccess"].ToString(), "0");
            this.SetCtrlVal(ddAsnChangeAccess, dr["sys_changeaccess"].ToString(), "0");
            this.SetCtrlVal(ddStatAccess, dr["sys_statsaccess"].ToString(), "0");
            this.SetCtrlVal(ddReportAccess, dr["sys_userallowreport"].ToString(), "1");
            // Only the user type loads these two permit columns; for group and company targets the
            // lists keep their InitCtrl default of Permit.
            if (strType == "user")
            {
                // Convert.ToString is used for these two columns; for a DBNull value it gives an
                // empty string, which SetCtrlVal maps to the default "1".
                this.SetCtrlVal(ddProblemAccess, Convert.ToString(dr["sys_userallowproblem"]), "1");
                this.SetCtrlVal(ddChngAccess, Convert.ToString(dr["sys_userallowchg"]), "1");
            }            
            this.SetCtrlVal(ddDashboardAccess, dr["sys_userallowmonitor"].ToString(), "1");
            this.SetCtrlVal(ddRecurringTask, dr["sys_userallowrecurtask"].ToString(), "0");

            this.SetCtrlVal(ddReqOwnership, dr["sys_requestowner"].ToString(), "0");
            this.SetCtrlVal(ddReqAssign, dr["sys_requestassign"].ToString(), "0");
            this.SetCtrlVal(ddProblemAssign, dr["sys_problemassign"].ToString(), "0");
            this.SetCtrlVal(ddChgAssign, dr["sys_changeassign"].ToString(), "0");

            // From here on each column is paired with the drop-down that UpdateDB later writes
            // back to it, using the same fallback that InitCtrl preselects.
            this.SetCtrlVal(ddRsReqClass, dr["sys_requestclassrestrict"].ToString(), "1");
            this.SetCtrlVal(ddCReqChgDate, dr["sys_requestsclosedatechange"].ToString(), "1");
            this.SetCtrlVal(ddReqLV, dr["sys_request_resultset_modify"].ToString(), "1");
            this.SetCtrlVal(ddActLV, dr["sys_action_resultset_modify"].ToString(), "1");
            this.SetCtrlVal(ddProblemLV, dr["sys_problem_resultset_modify"].ToString(), "1");
            this.SetCtrlVal(ddChgLV, dr["sys_change_resultset_modify"].ToString(), "1");
            this.SetCtrlVal(ddSurveyLV, dr["sys_survey_resultset_modify"].ToString(), "1");
            this.SetCtrlVal(ddSelEUserLV, dr["sys_selectenduser_resultset_modify"].ToString(), "1");
            this.SetCtrlVal(ddShowUserOnly, dr["sys_selectuser_filteranalgroup"].ToString(), "0");
            this.SetCtrlVal(ddUserCalendar, dr["sys_usecalendar"].ToString(), "1");

            // An empty sys_status_suspend selects "2", the retrospective choice.
            this.SetCtrlVal(ddUseSuspnd, dr["sys_status_suspend"].ToString(), "2");

            this.SetCtrlVal(ddSetChgApprovalStatus, dr["sys_setchgapprovalstatus"].ToString(), "0");
            this.SetCtrlVal(ddChgApproverList, dr["sys_manageapproverlist"].ToString(), "0");

            this.SetCtrlVal(ddSiteReqAccess, dr["sys_reqaccesssite"].ToString(), "0");
            this.SetCtrlVal(ddAssetAccess, dr["sys_assetaccesssite"].ToString(), "0");
            this.SetCtrlVal(ddEUserAccess, dr["sys_euseraccesssite"].ToString(), "0");
            this.SetCtrlVal(ddSiteStatAccess, dr["sys_statsaccesssite"].ToString(), "0");
            this.SetCtrlVal(ddUserGrpAccess, dr["sys_analgroupaccesssite"].ToString(), "0");
            // An empty sys_crosssiteassignto selects "1", cross-site assignment on.
            this.SetCtrlVal(ddAllowAnySite, dr["sys_crosssiteassignto"].ToString(), "1");

            this.SetCtrlVal(ddUserPriorityAccess, dr["sys_priorityaccesssite"].ToString(), "0");
            this.SetCtrlVal(ddUserWBAccess, dr["sys_whiteboardaccesssite"].ToString(), "0");
            this.SetCtrlVal(ddEmailAccessSite, dr["sys_emailaccesssite"].ToString(), "1");

            this.SetCtrlVal(ddComDel, dr["sys_comment_delete"].ToString(), "1");
            this.SetCtrlVal(ddComEdit, dr["sys_comment_edit"].ToString(), "0");
            this.SetCtrlVal(ddComPubPri, dr["sys_comment_pubpriv"].ToString(), "1");
            this.SetCtrlVal(ddComPriCom, dr["sys_comment_grouppriv"].ToString(), "1");

            // The escalation and resolve addresses are copied as text with no fallback, so null
            // columns show as empty boxes.
            this.textEsc1.Text = dr["sys_escalate1email"].ToString();
            this.textEsc2.Text = dr["sys_escalate2email"].ToString();
            this.textEsc3.Text = dr["sys_escalate3email"].ToString();
            this.textMsRes.Text = dr["sys_resolveemail"].ToString();
            // A null notify group reads as "", which selects "0" or "(None)"; this is the reverse
            // of UpdateDB writing "(None)" as DBNull.
            this.SetCtrlVal(ddMailUserGrp, dr["sys_requestsovernotifygroup"].ToString(), "0");
            this.SetCtrlVal(ddMailUserGrpIntvl, dr["sys_requestsovernotifyfreq"].ToString(), "0");
            // An empty threshold shows as 0 rather than a blank box.
            if (dr["sys_requestsover"].ToString() == "")
            {
                this.textMailOverReq.Text = "0";
            }
            else
            {
                this.textMailOverReq.Text = dr["sys_requestsover"].ToString();
            }               

            // The stored colour string feeds the text box, its inline colour style and the colour
            // picker.
            this.tbUserColor.Text = dr["sys_color"].ToString();

            tbUserColor.Style.Add("background-color", tbUserColor.Text);
            tbUserColor.Style.Add("color", tbUserColor.Text);
            // The picker gets the colour converted from the same text, so the picker and the box
            // start out showing one colour.
            cpField.SelectedColor = LayUtil.GetColorFrmStr(tbUserColor.Text);
        }

    }

    /// <summary>
    /// Chooses the row that provides the settings shown. For a user it tries the user's own row,
    /// then the group setting for that name, then the global row. For a group it tries the group
    /// row, then global. Company always reads global. An unknown type gives null.
    /// </summary>
    private DataSet GetSettingDS(string strType)
    {
        string strGrp = LayUtil.GetQueryString(Request, "sys_analgroup");

        DataSet ds = null;
        if (strType == "user")
        {
            // A dataset counts as found only when it has a table with at least one row; otherwise
            // the next source is tried.
            ds = UserDA.GetUserInfo(strGrp);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds;
            }
            else
            {
                // Fallback for a user with no own row, looked up with the same user name taken
                // from the query string.
                ds = UserDA.GetUserGrpSetting(strGrp);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    return ds;
                }
                else
                {
                    // Last fallback for a user: the global row is returned without checking
                    // whether it has rows.
                    return UserDA.GetGlobalSetting();
                }
            }
        }
        else if (strType == "group")
        {
            // A group without its own row is shown with the global values; the group row itself is
            // created only when the page saves.
            ds = UserDA.GetGrpSetting(strGrp);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds;
            }
            else
            {
                return UserDA.GetGlobalSetting();
            }
        }
        else if (strType == "company")
        {
            return UserDA.GetGlobalSetting();
        }
        // Reached only for an unknown type; LoadSetting checks for null and leaves the controls
        // unchanged.
        return null;
    }

    /// <summary>
    /// Saves the page. For users it checks the license and updates the default group, then UpdateDB
    /// writes all settings. On success it redirects to strBackUrl; on failure it shows a message.
    /// For the company type the back URL is empty, so a successful save stays on the page.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        string strGrp = LayUtil.GetQueryString(Request, "sys_analgroup");
        string strType = LayUtil.GetQueryString(Request, "type");
        if (strType == "user")
        {
            // The license check runs only when the loaded state was disabled ("1") and the posted
            // choice is enabled ("0"); a user already enabled, or one being disabled, skips it.
            if (this.ViewState["sys_disabled"].ToString() == "1" && this.ddUserDisbl.SelectedValue == "0")
            {
                // When no license is available, the method returns before touching the default
                // group or calling UpdateDB, so nothing is saved.
                if (LicenseDA.AddNewUser(Application) == false)
                {
                    this.lbMsg.Text = "Cannot Enable this " + Application["appuserterm"] + " because the " + Application["appuserterm"] + " license limit has been reached.";
                    return;
                }
            }
            // The existing default group is always cleared first, so choosing "(None)" (empty
            // value) leaves the user with no default and any other choice ends with exactly that
            // one.
            UserDA.ClrUserDefGrp(strGrp);
            if (this.ddDefGrp.SelectedValue != "")
            {
                UserDA.SetUserDefGrp(this.ddDefGrp.SelectedValue, strGrp);
            }

        }
        // UpdateDB's result decides between redirecting back and showing the failure message.
        if (this.UpdateDB())
        {
            this.NavigateBack();
        }
        else
        {
            this.lbMsg.Text = "Failed to save.";
            return;
        }           
    }

    /// <summary>
    /// Writes every control value to the target row in six UPDATE commands, each with the same
    /// table and WHERE clause for the type. Group and company rows are created first when missing,
    /// so the UPDATEs have a row to match. User rows are not created here. Returns false at once
    /// for an unknown type.
    /// </summary>
    private bool UpdateDB()
    {
        string strGrp = LayUtil.GetQueryString(Request, "sys_analgroup");
        string strType = LayUtil.GetQueryString(Request, "type");
        // For a group, a missing analdefsetting row is inserted before the updates, because an
        // UPDATE with no matching row changes nothing.
        if (strType == "group")
        {
            if (UserDA.HasGrpSetting(strGrp) == false)
            {
                UserDA.InsertGrpSetting(strGrp);
            }
        }
        else if (strType == "user")
        {
        }
        else if (strType == "company")
        {
            // For the company type the global row is created when absent.
            if (UserDA.HasGlobalSetting() == false)
            {
                UserDA.InsertGlobalSetting();
            }
        }
        else
        {
            // An unknown type returns false before any SQL runs, which makes imgSave_Click show
            // "Failed to save.".
            return false;
        }

        // First command: the general settings (disabled, refresh, home screen, login, splash and
        // colour).
        SqlCommand sqlCmd = new SqlCommand();
        if (strType == "group")
        {
            // Group rows are told apart from the global row by sys_isgroup (1 here, 0 in the
            // company command), with the name matched to sys_name.
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_disabled=@sys_disabled, " +
                                 "sys_autorefresh=@sys_autorefresh, sys_home=@sys_home, " +
                                 "sys_autologin=@sys_autologin, sys_ntlmlogin=@sys_ntlmlogin, " +
                                 "sys_updatesplash=@sys_updatesplash, sys_color=@sys_color " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=1";
        }
        else if (strType == "user")
        {
            // The table name is bracketed because USER is a reserved word in T-SQL; user rows are
            // matched by sys_username.
            sqlCmd.CommandText = "UPDATE [user] " +
                                 "SET sys_disabled=@sys_disabled, " +
                                 "sys_autorefresh=@sys_autorefresh, sys_home=@sys_home, " +
                                 "sys_autologin=@sys_autologin, sys_ntlmlogin=@sys_ntlmlogin, " +
                                 "sys_updatesplash=@sys_updatesplash, sys_color=@sys_color " +
                                 " WHERE sys_username=@sys_name";
        }
        else if (strType == "company")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_disabled=@sys_disabled, " +
                                 "sys_autorefresh=@sys_autorefresh, sys_home=@sys_home, " +
                                 "sys_autologin=@sys_autologin, sys_ntlmlogin=@sys_ntlmlogin, " +
                                 "sys_updatesplash=@sys_updatesplash, sys_color=@sys_color " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=0";
        }

        // Every command gets its own @sys_name parameter holding the query-string target name,
        // because each command is a new SqlCommand with an empty parameter list.
        SqlParameter prm = new SqlParameter();
        prm.ParameterName = "@sys_name";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_disabled";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddUserDisbl.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_autorefresh";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddRFIntvl.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_home";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddHmScn.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_autologin";
        prm.Direction = ParameterDirection.Input;
        // Auto-login is not shown on the page; every save writes "0" to sys_autologin.
        prm.Value = "0";
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_ntlmlogin";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddNTLMLg.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_updatesplash";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddPdUpd.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        // The colour is written as raw text from the box.
        sqlCmd.Parameters.AddWithValue("@sys_color", this.tbUserColor.Text);


        LayUtilDA.RunSqlCmd(sqlCmd);

        //access
        sqlCmd = new SqlCommand();
        // Second command: access and permission settings. Only the user statement also sets the
        // problem and change permit columns.
        if (strType == "group")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_reqaccess=@sys_reqaccess, sys_problemaccess=@sys_problemaccess, sys_changeaccess=@sys_changeaccess, " +
                                 "sys_statsaccess=@sys_statsaccess, sys_userallowreport=@sys_userallowreport, " +
                                 "sys_userallowmonitor=@sys_userallowmonitor, " +
                                 "sys_userallowrecurtask=@sys_userallowrecurtask, " +
                                 "sys_requestowner=@sys_requestowner " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=1";
        }
        else if (strType == "user")
        {
            // This is the only statement that writes sys_userallowproblem and sys_userallowchg,
            // matching LoadSetting, which reads them only for users.
            sqlCmd.CommandText = "UPDATE [user] " +
                                 "SET sys_reqaccess=@sys_reqaccess, sys_problemaccess=@sys_problemaccess, sys_changeaccess=@sys_changeaccess, " +
                                 "sys_statsaccess=@sys_statsaccess, sys_userallowreport=@sys_userallowreport, " +
                                 "sys_userallowmonitor=@sys_userallowmonitor, " +
                                 "sys_userallowrecurtask=@sys_userallowrecurtask, " +
                                 "sys_requestowner=@sys_requestowner,sys_userallowproblem=@sys_userallowproblem,sys_userallowchg=@sys_userallowchg " +
                                 " WHERE sys_username=@sys_name";
        }
        else if (strType == "company")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_reqaccess=@sys_reqaccess, sys_problemaccess=@sys_problemaccess, sys_changeaccess=@sys_changeaccess, " +
                                 "sys_statsaccess=@sys_statsaccess, sys_userallowreport=@sys_userallowreport, " +
                                 "sys_userallowmonitor=@sys_userallowmonitor, " +
                                 "sys_userallowrecurtask=@sys_userallowrecurtask, " +
                                 "sys_requestowner=@sys_requestowner " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=0";
        }

        prm = new SqlParameter();
        prm.ParameterName = "@sys_name";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_reqaccess";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddAsnReqAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);
        // Problem and change access use the 0/1/3/2 codes described in InitCtrl.
        sqlCmd.Parameters.AddWithValue("@sys_problemaccess", ddAsnProblemAccess.SelectedValue);
        sqlCmd.Parameters.AddWithValue("@sys_changeaccess", ddAsnChangeAccess.SelectedValue);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_statsaccess";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddStatAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_userallowreport";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddReportAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_userallowmonitor";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddDashboardAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_userallowrecurtask";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddRecurringTask.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_requestowner";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddReqOwnership.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        // The problem and change permit values are added to the command for every type, and the
        // user statement above is the one that refers to them.
        prm = new SqlParameter();
        prm.ParameterName = "@sys_userAllowProblem";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddProblemAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_userAllowChg";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddChngAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        LayUtilDA.RunSqlCmd(sqlCmd);

        // Third command: the assignment rules, class restriction, close-date change and list-view
        // edit permissions.
        sqlCmd = new SqlCommand();
        if (strType == "group")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting SET " +
                                 "sys_requestassign=@sys_requestassign, sys_problemassign=@sys_problemassign, sys_changeassign=@sys_changeassign, sys_requestclassrestrict=@sys_requestclassrestrict, " +
                                 "sys_requestsclosedatechange=@sys_requestsclosedatechange, sys_request_resultset_modify=@sys_request_resultset_modify, " +
                                 "sys_action_resultset_modify=@sys_action_resultset_modify, " +
                                 "sys_problem_resultset_modify=@sys_problem_resultset_modify, " +
                                 "sys_change_resultset_modify=@sys_change_resultset_modify, " +
                                 "sys_survey_resultset_modify=@sys_survey_resultset_modify " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=1";
        }
        else if (strType == "user")
        {
            sqlCmd.CommandText = "UPDATE [user] SET " +
                                 "sys_requestassign=@sys_requestassign, sys_problemassign=@sys_problemassign, sys_changeassign=@sys_changeassign, sys_requestclassrestrict=@sys_requestclassrestrict, " +
                                 "sys_requestsclosedatechange=@sys_requestsclosedatechange, sys_request_resultset_modify=@sys_request_resultset_modify, " +
                                 "sys_action_resultset_modify=@sys_action_resultset_modify, " +
                                 "sys_problem_resultset_modify=@sys_problem_resultset_modify, " +
                                 "sys_change_resultset_modify=@sys_change_resultset_modify, " +
                                 "sys_survey_resultset_modify=@sys_survey_resultset_modify" +
                                 " WHERE sys_username=@sys_name";
        }
        else if (strType == "company")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting SET " +
                                 "sys_requestassign=@sys_requestassign, sys_problemassign=@sys_problemassign, sys_changeassign=@sys_changeassign, sys_requestclassrestrict=@sys_requestclassrestrict, " +
                                 "sys_requestsclosedatechange=@sys_requestsclosedatechange, sys_request_resultset_modify=@sys_request_resultset_modify, " +
                                 "sys_action_resultset_modify=@sys_action_resultset_modify, " +
                                 "sys_problem_resultset_modify=@sys_problem_resultset_modify, " +
                                 "sys_change_resultset_modify=@sys_change_resultset_modify, " +
                                 "sys_survey_resultset_modify=@sys_survey_resultset_modify" +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=0";
        }

        prm = new SqlParameter();
        prm.ParameterName = "@sys_name";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_requestassign";
        prm.Direction = ParameterDirection.Input;
        // Request, problem and change assignment share the 0/1/2 codes; the problem and change
        // values are written even while their controls are hidden.
        prm.Value = this.ddReqAssign.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_problemassign";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddProblemAssign.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_changeassign";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddChgAssign.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_requestclassrestrict";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddRsReqClass.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_requestsclosedatechange";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddCReqChgDate.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_request_resultset_modify";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddReqLV.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_action_resultset_modify";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddActLV.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_problem_resultset_modify";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddProblemLV.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_change_resultset_modify";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddChgLV.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_survey_resultset_modify";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddSurveyLV.SelectedValue;
        sqlCmd.Parameters.Add(prm);
        LayUtilDA.RunSqlCmd(sqlCmd);

        // Fourth command: select-list options, calendar, suspend mode and change approval options.
        sqlCmd = new SqlCommand();
        if (strType == "group")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting SET " +
                                 "sys_selectenduser_resultset_modify=@sys_selectenduser_resultset_modify, " +
                                 "sys_selectuser_filteranalgroup=@sys_selectuser_filteranalgroup, " +
                                 "sys_usecalendar=@sys_usecalendar, sys_status_suspend=@sys_status_suspend," +
                                 "sys_setchgapprovalstatus=@sys_setchgapprovalstatus,sys_manageapproverlist=@sys_manageapproverlist" +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=1";
        }
        else if (strType == "user")
        {
            sqlCmd.CommandText = "UPDATE [user] SET " +
                                 "sys_selectenduser_resultset_modify=@sys_selectenduser_resultset_modify, " +
                                 "sys_selectuser_filteranalgroup=@sys_selectuser_filteranalgroup, " +
                                 "sys_usecalendar=@sys_usecalendar, sys_status_suspend=@sys_status_suspend," +
                                 "sys_setchgapprovalstatus=@sys_setchgapprovalstatus,sys_manageapproverlist=@sys_manageapproverlist" +
                                 " WHERE sys_username=@sys_name";
        }
        else if (strType == "company")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting SET " +
                                 "sys_selectenduser_resultset_modify=@sys_selectenduser_resultset_modify, " +
                                 "sys_selectuser_filteranalgroup=@sys_selectuser_filteranalgroup, " +
                                 "sys_usecalendar=@sys_usecalendar, sys_status_suspend=@sys_status_suspend," +
                                 "sys_setchgapprovalstatus=@sys_setchgapprovalstatus,sys_manageapproverlist=@sys_manageapproverlist" +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=0";
        }

        prm = new SqlParameter();
        prm.ParameterName = "@sys_name";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_selectenduser_resultset_modify";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddSelEUserLV.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_selectuser_filteranalgroup";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddShowUserOnly.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_usecalendar";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddUserCalendar.SelectedValue;
        sqlCmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@sys_status_suspend";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddUseSuspnd.SelectedValue;
        sqlCmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@sys_setchgapprovalstatus";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddSetChgApprovalStatus.SelectedValue;
        sqlCmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@sys_manageapproverlist";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddChgApproverList.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        LayUtilDA.RunSqlCmd(sqlCmd);

        //site access level
        sqlCmd = new SqlCommand();
        // Fifth command: the site-based access limits, each stored as "0" or "1".
        if (strType == "group")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_reqaccesssite=@sys_reqaccesssite, sys_assetaccesssite=@sys_assetaccesssite, sys_euseraccesssite=@sys_euseraccesssite, sys_statsaccesssite=@sys_statsaccesssite," +
                                 "sys_analgroupaccesssite=@sys_analgroupaccesssite,sys_crosssiteassignto=@sys_crosssiteassignto " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=1";
        }
        else if (strType == "user")
        {
            sqlCmd.CommandText = "UPDATE [user] " +
                                 "SET sys_reqaccesssite=@sys_reqaccesssite, sys_assetaccesssite=@sys_assetaccesssite, sys_euseraccesssite=@sys_euseraccesssite, sys_statsaccesssite=@sys_statsaccesssite," +
                                 "sys_analgroupaccesssite=@sys_analgroupaccesssite,sys_crosssiteassignto=@sys_crosssiteassignto " +
                                 " WHERE sys_username=@sys_name";
        }
        else if (strType == "company")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_reqaccesssite=@sys_reqaccesssite, sys_assetaccesssite=@sys_assetaccesssite, sys_euseraccesssite=@sys_euseraccesssite, sys_statsaccesssite=@sys_statsaccesssite," +
                                 "sys_analgroupaccesssite=@sys_analgroupaccesssite,sys_crosssiteassignto=@sys_crosssiteassignto " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=0";
        }

        prm = new SqlParameter();
        prm.ParameterName = "@sys_name";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_reqaccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddSiteReqAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_assetaccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddAssetAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_euseraccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddEUserAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_statsaccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddSiteStatAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_analgroupaccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddUserGrpAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_crosssiteassignto";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddAllowAnySite.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        LayUtilDA.RunSqlCmd(sqlCmd);

        //3rd level access
        sqlCmd = new SqlCommand();
        // Sixth command in order but not the last: priority, whiteboard and incoming-mail access,
        // and the four comment permissions.
        if (strType == "group")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_priorityaccesssite=@sys_priorityaccesssite, sys_whiteboardaccesssite=@sys_whiteboardaccesssite, sys_emailaccesssite=@sys_emailaccesssite, sys_comment_delete=@sys_comment_delete,sys_comment_edit=@sys_comment_edit,sys_comment_pubpriv=@sys_comment_pubpriv,sys_comment_grouppriv=@sys_comment_grouppriv " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=1";
        }
        else if (strType == "user")
        {
            sqlCmd.CommandText = "UPDATE [user] " +
                                 "SET sys_priorityaccesssite=@sys_priorityaccesssite, sys_whiteboardaccesssite=@sys_whiteboardaccesssite, sys_emailaccesssite=@sys_emailaccesssite, sys_comment_delete=@sys_comment_delete,sys_comment_edit=@sys_comment_edit,sys_comment_pubpriv=@sys_comment_pubpriv,sys_comment_grouppriv=@sys_comment_grouppriv " +
                                 " WHERE sys_username=@sys_name";
        }
        else if (strType == "company")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_priorityaccesssite=@sys_priorityaccesssite, sys_whiteboardaccesssite=@sys_whiteboardaccesssite, sys_emailaccesssite=@sys_emailaccesssite, sys_comment_delete=@sys_comment_delete,sys_comment_edit=@sys_comment_edit,sys_comment_pubpriv=@sys_comment_pubpriv,sys_comment_grouppriv=@sys_comment_grouppriv " +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=0";
        }

        prm = new SqlParameter();
        prm.ParameterName = "@sys_name";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_priorityaccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddUserPriorityAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_whiteboardaccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddUserWBAccess.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_emailaccesssite";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddEmailAccessSite.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_comment_delete";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddComDel.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_comment_edit";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddComEdit.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_comment_pubpriv";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddComPubPri.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_comment_grouppriv";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.ddComPriCom.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        LayUtilDA.RunSqlCmd(sqlCmd);

        //email
        sqlCmd = new SqlCommand();
        // Last command: escalation and resolve mail addresses and the over-threshold group
        // notification.
        if (strType == "group")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_escalate1email=@sys_escalate1email, sys_escalate2email=@sys_escalate2email, sys_escalate3email=@sys_escalate3email, " +
                                 "sys_resolveemail=@sys_resolveemail,sys_requestsovernotifygroup=@sys_requestsovernotifygroup," +
                                 "sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq,sys_requestsover=@sys_requestsover" +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=1";
        }
        else if (strType == "user")
        {
            sqlCmd.CommandText = "UPDATE [user] " +
                                 "SET sys_escalate1email=@sys_escalate1email, sys_escalate2email=@sys_escalate2email, sys_escalate3email=@sys_escalate3email, " +
                                 "sys_resolveemail=@sys_resolveemail,sys_requestsovernotifygroup=@sys_requestsovernotifygroup," +
                                 "sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq,sys_requestsover=@sys_requestsover" +
                                 " WHERE sys_username=@sys_name";
        }
        else if (strType == "company")
        {
            sqlCmd.CommandText = "UPDATE analdefsetting " +
                                 "SET sys_escalate1email=@sys_escalate1email, sys_escalate2email=@sys_escalate2email, sys_escalate3email=@sys_escalate3email, " +
                                 "sys_resolveemail=@sys_resolveemail,sys_requestsovernotifygroup=@sys_requestsovernotifygroup," +
                                 "sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq,sys_requestsover=@sys_requestsover" +
                                 " WHERE sys_name=@sys_name AND sys_isgroup=0";
        }
        prm = new SqlParameter();
        prm.ParameterName = "@sys_name";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_escalate1email";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.textEsc1.Text;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_escalate2email";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.textEsc2.Text;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_escalate3email";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.textEsc3.Text;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_resolveemail";
        prm.Direction = ParameterDirection.Input;
        prm.Value = this.textMsRes.Text;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_requestsovernotifygroup";
        prm.Direction = ParameterDirection.Input;
        // "(None)" carries the value "0" and is stored as a database null rather than as the text
        // "0"; LoadSetting maps that null back to "(None)".
        if (this.ddMailUserGrp.SelectedValue == "0")
        {
            prm.Value = DBNull.Value;
        }
        else
        {
            prm.Value = this.ddMailUserGrp.SelectedValue;
        }
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_requestsovernotifyfreq";
        prm.Direction = ParameterDirection.Input;
        // The day count goes in as selected, with 0 for "(None)".
        prm.Value = this.ddMailUserGrpIntvl.SelectedValue;
        sqlCmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@sys_requestsover";
        prm.Direction = ParameterDirection.Input;
        // Text that LayUtil.IsNumeric rejects, such as "abc", is stored as 0; accepted text is
        // passed through as typed.
        if (LayUtil.IsNumeric(this.textMailOverReq.Text))
        {
            prm.Value = this.textMailOverReq.Text;
        }
        else
        {
            prm.Value = "0";
        }
        sqlCmd.Parameters.Add(prm);

        // The method's result is the result of this final command; the five earlier RunSqlCmd
        // calls have already run whatever their outcome.
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Redirects only when GetBackUrl set a page, so for the company type the back and save buttons
    /// leave the user on this page.
    /// </summary>
    private void NavigateBack()
    {
        if (this.strBackUrl != "")
        {
            Response.Redirect(this.strBackUrl);
        }
    }

    /// <summary>
    /// Maps the type to the list page that opened this one: groups go back to UGAnalGroup.aspx and
    /// users to UGAnalyst.aspx. The company type and unknown types leave strBackUrl empty.
    /// </summary>
    private void GetBackUrl()
    {
        string strGrp = LayUtil.GetQueryString(Request, "sys_analgroup");
        string strType = LayUtil.GetQueryString(Request, "type");
        string strPage = "";
        if (strType == "group")
        {
            strPage = "UGAnalGroup.aspx";
        }
        else if (strType == "user")
        {
            strPage = "UGAnalyst.aspx";
        }
        else if (strType == "company")
        {
        }
        else
        {
            return;
        }

        this.strBackUrl = strPage;
    }


    #endregion

    /// <summary>
    /// Returns to the list page without saving; it relies on Page_Load having already filled
    /// strBackUrl for this postback.
    /// </summary>
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        this.NavigateBack();
    }
}
