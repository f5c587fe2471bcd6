/*
 * Builds a monitoring dashboard of open requests, problems and changes, with summary counts in an
 * explorer bar and four charts. On first load Page_Load may transfer to another dashboard page
 * based on two settings; otherwise InitCtrl checks the user's monitor permission, fills the counts
 * and links, and builds the group-by and class drop-downs, restoring indexes saved in Session. On
 * every request the four chart loaders query DashboardDA for the current drop-down values and bind
 * the results, attaching a MyLabelRendererRPC1 for tooltip text. A drop-down change saves its
 * indexes in Session and redirects to Dashboard.aspx, which reads them back. A chart click builds
 * a parameterised JOIN/WHERE fragment, stores it in Session under a key for the list page, and
 * redirects there.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Data.SqlClient;
using Infragistics.Web.UI.ListControls;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;
using WSS = Infragistics.WebUI.Shared;

public partial class DashboardLargeSize : System.Web.UI.Page
{
    /// <summary>
    /// Instance field, so it starts empty on every request. InitCtrl is its only writer shown, and
    /// InitCtrl runs only on a first load, so on a postback it stays empty for that request.
    /// </summary>
    public string AutoRefresh = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs first on every request, before Session["User"] or Session["Role"] is read anywhere
        // below, and before any setting decides whether this page transfers away.
        LayUtil.CheckLoginUser(Session, Response);

        // This is done only at the very first time when page starts up
        //
        if (IsPostBack == false)
        {
            // Server.Transfer ends processing of this page. InitCtrl runs here only when
            // apprpclevel is "true" and applargedashboard is not "false". It also runs when
            // apprpclevel is neither "true" nor "false".
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                // Dashboard.aspx is this page (class Dashboard): it does not pass itself on again.
                if (SysDA.GetSettingValue("applargedashboard", Application) == "false" && !(this is Dashboard))
                {
                    Server.Transfer("Dashboard.aspx");
                }
            }
            // When apprpclevel is "false", every path transfers away, so nothing below runs for
            // that setting.
            if (SysDA.GetSettingValue("apprpclevel", Application) == "false")
            {
                // Only this inner test picks the target; both outcomes call Server.Transfer, so
                // the apprpclevel "false" case never reaches InitCtrl.
                if (SysDA.GetSettingValue("applargedashboard", Application) == "false")
                {
                    Server.Transfer("DashboardR.aspx");
                }
                else
                {
                    Server.Transfer("DashboardRLargeSize.aspx");
                }
            }

            // Reached only on a first load that was not transferred away. InitCtrl fills the
            // drop-downs that the chart loaders below read, so it must run before them on this
            // request.
            InitCtrl();
        }

        // The charts are rebound on every request, including postbacks. This is so click and
        // drop-down events run against a chart that has data and the current selection.
        LoadReqChart(chartReq, this.ddReqGrpBy, this.ddReqClass);
        LoadReqChart2(chartReq2, this.ddReqGrpBy2, this.ddReqClass2);
        // chartReq3 and chartReq4 take only a group-by drop-down, because the problem and change
        // loaders have no class filter. They are loaded even when InitCtrl hid their rows for a
        // user without problem or change rights.
        LoadReqChart3(chartReq3, this.ddReqGrpBy3);
        LoadReqChart4(chartReq4, this.ddReqGrpBy4);
    }

    /// <summary>
    /// initial page control at first time
    /// </summary>
    private void InitCtrl()
    {
        // checks the monitor permissions and close the page dashbord
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        // A missing user record ends the response before any control is filled.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }

        // Only users whose sys_userallowmonitor is "1" may see the dashboard. Any other value ends
        // the response.
        if (ds.Tables[0].Rows[0]["sys_userallowmonitor"].ToString() != "1")
        {
            Response.End();
            return;
        }

        // DataRow indexing returns DBNull for a null column, and its ToString is an empty string,
        // so a null sys_autorefresh also ends up as no automatic refresh.
        AutoRefresh = ds.Tables[0].Rows[0]["sys_autorefresh"].ToString();
        // A stored value of "0" is turned into an empty string, so zero and empty both mean no
        // automatic refresh.
        if (AutoRefresh == "0") AutoRefresh = "";




        // The role is read with Convert, so a missing Session["Role"] becomes an empty string, not
        // null.
        string sysrole = System.Convert.ToString(Session["Role"]);
        // These columns must hold numbers. Convert.ToInt32 throws on non-numeric text, and DBNull
        // becomes 0, which hides problem or change sections below.
        int uProb = ds.Tables[0].Rows[0].IsNull("sys_userallowproblem") ? 0 : System.Convert.ToInt32(ds.Tables[0].Rows[0]["sys_userallowproblem"]);
        // Read the same way as uProb. Both values feed only the visibility tests further down,
        // where any value of zero or less hides the section for non-administrators.
        int uChg = ds.Tables[0].Rows[0].IsNull("sys_userallowchg") ? 0 : System.Convert.ToInt32(ds.Tables[0].Rows[0]["sys_userallowchg"]);

        // Application values are concatenated as objects, so if apprequestterm were missing the
        // text would read "Open s by:" rather than throwing. The calls to
        // Application[...].ToString() further down do not have that tolerance.
        lbReqGrpBy.Text = "Open " + Application["apprequestterm"] + "s by:";
        lbReqGrpBy2.Text = "Open " + Application["apprequestterm"] + "s by:";
        lbReqGrpBy3.Text = "Open Problems by:";
        lbReqGrpBy4.Text = "Open Changes by:";
        lbReqClass.Text = Application["apprequestterm"] + " Class";
        lbReqClass2.Text = Application["apprequestterm"] + " Class";

        // Index 0 is the "all" class. The chart loaders and click handlers compare against the
        // value "all" to choose the unfiltered queries.
        DropDownItem ddItem = new DropDownItem("All", "all");
        // Each drop-down gets its own DropDownItem instance; the same item object is not added to
        // two lists.
        ddReqClass.Items.Add(ddItem);
        ddItem = new DropDownItem("All", "all");
        ddReqClass2.Items.Add(ddItem);
        // When the class list is null or empty, both class drop-downs hold only the "All" entry
        // and the charts use the unfiltered queries.
        DataSet dsCls = LibReqClassBR.GetReqClassList();
        if (dsCls != null && dsCls.Tables.Count > 0 && dsCls.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow row in dsCls.Tables[0].Rows)
            {
                // Text is the class description and Value is the class id. The Value is what
                // LoadReqChart passes to the filtered DashboardDA overloads and what the click
                // handlers bind as @sys_requestclass_id.
                ddItem = new DropDownItem(row["sys_requestclass_desc"].ToString(), row["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(ddItem);

                ddItem = new DropDownItem(row["sys_requestclass_desc"].ToString(), row["sys_requestclass_id"].ToString());
                ddReqClass2.Items.Add(ddItem);
            }
        }
        // Index 0 is the "All" entry added first. A saved class index from Session may replace
        // this further down.
        ddReqClass.SelectedItemIndex = 0;
        ddReqClass2.SelectedItemIndex = 0;

        // Each Value here must match a case label in LoadReqChart, LoadReqChart2 and the two
        // request click handlers; a value with no case falls to their default, which groups by
        // user.
        ddItem = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy.Items.Add(ddItem);
        // The company entry exists only when company level is on. This shifts the positions of the
        // later items, so saved selection indexes refer to positions in this list as built.
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            ddItem = new DropDownItem(Application["appcompanyterm"].ToString(), "company");
            ddReqGrpBy.Items.Add(ddItem);
        }
        // Site, priority and status labels come from Application terms or fixed text, while their
        // values stay fixed strings used by the switch statements.
        ddItem = new DropDownItem(Application["appsiteterm"].ToString(), "site");
        ddReqGrpBy.Items.Add(ddItem);
        ddItem = new DropDownItem("Department", "dept");
        ddReqGrpBy.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["apppriorityterm"].ToString(), "priority");
        ddReqGrpBy.Items.Add(ddItem);
        ddItem = new DropDownItem("Status", "status");
        ddReqGrpBy.Items.Add(ddItem);
        ddReqGrpBy.SelectedItemIndex = 0;

        // Built with the same items in the same order as ddReqGrpBy, so the same index names the
        // same grouping in both lists.
        ddItem = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy2.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy2.Items.Add(ddItem);
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            ddItem = new DropDownItem(Application["appcompanyterm"].ToString(), "company");
            ddReqGrpBy2.Items.Add(ddItem);
        }
        ddItem = new DropDownItem(Application["appsiteterm"].ToString(), "site");
        ddReqGrpBy2.Items.Add(ddItem);
        ddItem = new DropDownItem("Department", "dept");
        ddReqGrpBy2.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["apppriorityterm"].ToString(), "priority");
        ddReqGrpBy2.Items.Add(ddItem);
        ddItem = new DropDownItem("Status", "status");
        ddReqGrpBy2.Items.Add(ddItem);
        // The second request chart starts grouped by user group, while the first starts grouped by
        // user.
        ddReqGrpBy2.SelectedItemIndex = 1;

        // The problem list has no company or department entries and adds impact and urgency. Its
        // values match the cases in LoadReqChart3 and chartReq3_ChartDataClicked.
        ddItem = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy3.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy3.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["appsiteterm"].ToString(), "site");
        ddReqGrpBy3.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["apppriorityterm"].ToString(), "priority");
        ddReqGrpBy3.Items.Add(ddItem);
        ddItem = new DropDownItem("Status", "status");
        ddReqGrpBy3.Items.Add(ddItem);
        ddItem = new DropDownItem("Impact", "impact");
        ddReqGrpBy3.Items.Add(ddItem);
        ddItem = new DropDownItem("Urgency", "urgency");
        ddReqGrpBy3.Items.Add(ddItem);
        ddReqGrpBy3.SelectedItemIndex = 0;

        // The change list offers "changetype" instead of site and priority. Its values match the
        // cases in LoadReqChart4 and chartReq4_ChartDataClicked.
        ddItem = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy4.Items.Add(ddItem);
        ddItem = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy4.Items.Add(ddItem);
        ddItem = new DropDownItem("Change Type", "changetype");
        ddReqGrpBy4.Items.Add(ddItem);
        ddItem = new DropDownItem("Status", "status");
        ddReqGrpBy4.Items.Add(ddItem);
        ddItem = new DropDownItem("Impact", "impact");
        ddReqGrpBy4.Items.Add(ddItem);
        ddItem = new DropDownItem("Urgency", "urgency");
        ddReqGrpBy4.Items.Add(ddItem);
        ddReqGrpBy4.SelectedItemIndex = 0;

        String strTmp;
        // Selections saved by the ValueChanged handlers are restored here. A non-numeric saved
        // value is ignored and the default index stays.
        if (Session["DshReqByInx"] != null)
        {
            // Session holds the boxed int written by a ValueChanged handler; ToString turns it
            // back into text so it can be checked with LayUtil.IsNumeric before int.Parse.
            strTmp = Session["DshReqByInx"].ToString();
            if (LayUtil.IsNumeric(strTmp) == true) ddReqGrpBy.SelectedItemIndex = int.Parse(strTmp);
        }
        if (Session["DshReqByInx2"] != null)
        {
            strTmp = Session["DshReqByInx2"].ToString();
            if (LayUtil.IsNumeric(strTmp) == true) ddReqGrpBy2.SelectedItemIndex = int.Parse(strTmp);
        }
        if (Session["DshReqByInx3"] != null)
        {
            strTmp = Session["DshReqByInx3"].ToString();
            if (LayUtil.IsNumeric(strTmp) == true) ddReqGrpBy3.SelectedItemIndex = int.Parse(strTmp);
        }
        if (Session["DshReqByInx4"] != null)
        {
            strTmp = Session["DshReqByInx4"].ToString();
            if (LayUtil.IsNumeric(strTmp) == true) ddReqGrpBy4.SelectedItemIndex = int.Parse(strTmp);
        }
        if (Session["DshReqClassInx"] != null)
        {
            strTmp = Session["DshReqClassInx"].ToString();
            if (LayUtil.IsNumeric(strTmp) == true) ddReqClass.SelectedItemIndex = int.Parse(strTmp);
        }
        if (Session["DshReqClassInx2"] != null)
        {
            strTmp = Session["DshReqClassInx2"].ToString();
            if (LayUtil.IsNumeric(strTmp) == true) ddReqClass2.SelectedItemIndex = int.Parse(strTmp);
        }

        //---------------------------------Explorar-------------------------------
        //-------- Request Assigned
        Label tmpLabel = (Label)ebMain.Groups[0].Items[0].FindControl("lbMyAssgnReq");
        // Group 0, item 0 holds the user's own counts. Each entry is a label found by ID and a
        // hyperlink whose text is the count and whose URL is set only when the count is not "0".
        tmpLabel.Text = "My Assigned " + Application["apprequestterm"] + "s";
        HyperLink tmpLink = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyAssgnReq");
        // The count is compared as text, so the later test against "0" depends on the count's
        // ToString giving exactly "0" for zero.
        tmpLink.Text = RequestDA.GetUserOpenReqCnt(Session["User"].ToString()).ToString();
        // The link is set only for a non-zero count, so a zero shows as plain text with nowhere to
        // go.
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&user=" + Session["User"];

        tmpLabel = (Label)ebMain.Groups[0].Items[0].FindControl("lbMyOwnedReq");
        tmpLabel.Text = "My Owned " + Application["apprequestterm"] + "s";
        tmpLink = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyOwnedReq");
        // Owned requests use a different count method and pass the user as owned= instead of user=
        // to the list page.
        tmpLink.Text = RequestDA.GetUserOwnedOpenReqCnt(Session["User"].ToString()).ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&owned=" + Session["User"];

        tmpLabel = (Label)ebMain.Groups[0].Items[0].FindControl("lbMyTask");
        tmpLabel.Text = "My " + Application["appactionterm"] + "s";
        tmpLink = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyTask");
        // Action counts link to UserTask.aspx rather than UserRequest.aspx.
        tmpLink.Text = RequestDA.GetUserOpenActionCnt(Session["User"].ToString()).ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserTask.aspx?dashborad=true&user=" + Session["User"];
        //-------- Problems Assigned
        tmpLink = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyAssgnProblem");
        tmpLink.Text = ProblemDA.GetUserOpenProblemCnt(Session["User"].ToString()).ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserProblem.aspx?dashborad=true&user=" + Session["User"];
        //-------- Changes Assigned
        tmpLink = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyAssgnChg");
        tmpLink.Text = ChangeDA.GetUserOpenChangeCnt(Session["User"].ToString()).ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserChange.aspx?dashborad=true&user=" + Session["User"];
        tmpLink = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyChgAppr");
        tmpLink.Text = ChangeDA.GetUserOpenChangeApprCnt(Session["User"].ToString()).ToString();
        // The approval link reuses UserChange.aspx with the same user parameter plus
        // approval=true, so the list page tells it apart from the assigned-changes link.
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserChange.aspx?dashborad=true&user=" + Session["User"] + "&approval=true";

        HtmlTableRow trMAssign;
        // Administrators always see the problem sections. Other users need a positive
        // sys_userallowproblem. Otherwise the summary row, the chart rows and explorer group 2 are
        // hidden.
        if ((uProb <= 0) && (sysrole != "Administrator"))
        {
            // The row is found inside group 0's first item, so the ID must exist there;
            // FindControl returning null would make the Visible assignment throw.
            trMAssign = (HtmlTableRow)ebMain.Groups[0].Items[0].FindControl("trMyAssignProblem");
            trMAssign.Visible = false;
            TrReqGrpBy3.Visible = false;
            TrReqChart3.Visible = false;
            // Explorer group positions are fixed by this code: 0 is the user's own items, 1
            // requests, 2 problems, 3 changes, 4 system stats. Reordering the groups in markup
            // changes which section these lines touch.
            ebMain.Groups[2].Visible = false;
        }
        HtmlTableRow trMAssign2;
        // This follows the same rule for changes, using sys_userallowchg, and hides the assigned
        // row, the approval row, the chart rows and explorer group 3.
        if ((uChg <= 0) && (sysrole != "Administrator"))
        {
            // trMAssign is reused for the change row; trMAssign2 holds the approval row so both
            // can be hidden.
            trMAssign = (HtmlTableRow)ebMain.Groups[0].Items[0].FindControl("trMyAssignChg");
            trMAssign.Visible = false;
            trMAssign2 = (HtmlTableRow)ebMain.Groups[0].Items[0].FindControl("trMyChgApp");
            trMAssign2.Visible = false;
            TrReqGrpBy4.Visible = false;
            TrReqChart4.Visible = false;
            ebMain.Groups[3].Visible = false;
        }

        //-----------------------------Request Summary Group--------------------------------
        ebMain.Groups[1].Text = Application["apprequestterm"] + "s";
        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbAllOpenReq");
        tmpLabel.Text = "All Open " + Application["apprequestterm"] + "s";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlAllOpenReq");
        // Company-wide counts take no user argument, unlike the group 0 counts above.
        tmpLink.Text = RequestDA.GetOpenReqCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&status=open";

        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbUnAssgnReq");
        tmpLabel.Text = "Unassigned " + Application["apprequestterm"] + "s";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlUnAssgnReq");
        tmpLink.Text = RequestDA.GetUnassignedReqCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&status=unassigned";

        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbMissResp");
        tmpLabel.Text = "Missed Response " + Application["apprequestterm"] + "s";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlMissResp");
        tmpLink.Text = RequestDA.GetMissResponseReqCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&status=missresponse";

        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbOnHoldReq");
        tmpLabel.Text = Application["apprequestterm"] + "s on Hold";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlOnHoldReq");
        tmpLink.Text = RequestDA.GetReqCntByHold().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&status=hold";

        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbOutSLA");
        tmpLabel.Text = Application["apprequestterm"] + "s Outside SLA";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlOutSLA");
        tmpLink.Text = RequestDA.GetReqByOutSLACnt().ToString();
        // The Outside SLA link passes escl=4, and the level 3, 2 and 1 links below pass escl=3, 2
        // and 1, so the list page receives the same escl parameter with different values.
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=4";

        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbReqL3");
        tmpLabel.Text = Application["apprequestterm"] + "s at Level 3";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlReqL3");
        tmpLink.Text = RequestDA.GetReqByLevel3Cnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=3";

        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbReqL2");
        tmpLabel.Text = Application["apprequestterm"] + "s at Level 2";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlReqL2");
        tmpLink.Text = RequestDA.GetReqByLevel2Cnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=2";

        tmpLabel = (Label)ebMain.Groups[1].Items[0].FindControl("lbReqL1");
        tmpLabel.Text = Application["apprequestterm"] + "s at Level 1";
        tmpLink = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlReqL1");
        tmpLink.Text = RequestDA.GetReqByLevel1Cnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=1";

        //-----------------------------Problem Summary Group--------------------------------
        ebMain.Groups[2].Text = "Problems";
        tmpLink = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlAllOpenProblem");
        // Group 2 holds problem counts. Its links point at UserProblem.aspx with the same status
        // and escl parameters used for requests. If the user lacks problem rights these are still
        // filled, but the group was already hidden above.
        tmpLink.Text = ProblemDA.GetOpenProblemCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserProblem.aspx?dashborad=true&status=open";

        tmpLink = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlOnHoldProblem");
        tmpLink.Text = ProblemDA.GetProblemCntByHold().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserProblem.aspx?dashborad=true&status=hold";

        tmpLink = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlOutSLAProblem");
        tmpLink.Text = ProblemDA.GetProblemByOutSLACnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserProblem.aspx?dashborad=true&escl=4";

        tmpLink = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlProblemL3");
        tmpLink.Text = ProblemDA.GetProblemByLevel3Cnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserProblem.aspx?dashborad=true&escl=3";

        tmpLink = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlProblemL2");
        tmpLink.Text = ProblemDA.GetProblemByLevel2Cnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserProblem.aspx?dashborad=true&escl=2";

        tmpLink = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlProblemL1");
        tmpLink.Text = ProblemDA.GetProblemByLevel1Cnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserProblem.aspx?dashborad=true&escl=1";

        //-----------------------------Change Summary Group--------------------------------
        ebMain.Groups[3].Text = "Changes";
        tmpLink = (HyperLink)ebMain.Groups[3].Items[0].FindControl("hlAllOpenChg");
        // Group 3 holds change counts and links to UserChange.aspx. Like group 2, it is filled
        // even when it was hidden above.
        tmpLink.Text = ChangeDA.GetOpenChgCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserChange.aspx?dashborad=true&status=open";


        // The window runs from midnight today to midnight seven days later. Started on a Monday,
        // it covers Monday through the following Monday at 00:00.
        DateTime dDtStart = DateTime.Now.Date;
        DateTime dDtEnd = dDtStart.AddDays(7);

        tmpLink = (HyperLink)ebMain.Groups[3].Items[0].FindControl("hlChgThisWk");
        // The date window is passed as two DateTime values, but the link only says
        // status=thisweek, so the list page works out its own range.
        tmpLink.Text = ChangeDA.GetThisWkChgCnt(dDtStart, dDtEnd).ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserChange.aspx?dashborad=true&status=thisweek";

        tmpLink = (HyperLink)ebMain.Groups[3].Items[0].FindControl("hlChgOD");
        // The overdue count takes no dates here; the link passes status=overdue.
        tmpLink.Text = ChangeDA.GetODChgCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserChange.aspx?dashborad=true&status=overdue";

        //-----------------------------System Stats Group--------------------------------
        ebMain.Groups[4].Text = "System Stats";
        tmpLabel = (Label)ebMain.Groups[4].Items[0].FindControl("lbTDLogReq");
        tmpLabel.Text = Application["apprequestterm"] + "s Logged Today";
        tmpLink = (HyperLink)ebMain.Groups[4].Items[0].FindControl("hlTDLogReq");
        // Today's logged and closed counts take no date arguments; the links add today=true with
        // action=log or action=close.
        tmpLink.Text = RequestDA.GetTDLogReqCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&action=log&today=true";

        tmpLabel = (Label)ebMain.Groups[4].Items[0].FindControl("lbTDClsReq");
        tmpLabel.Text = Application["apprequestterm"] + "s Closed Today";
        tmpLink = (HyperLink)ebMain.Groups[4].Items[0].FindControl("hlTDClsReq");
        tmpLink.Text = RequestDA.GetTDClsReqCnt().ToString();
        if (tmpLink.Text != "0") tmpLink.NavigateUrl = "UserRequest.aspx?dashborad=true&action=close&today=true";



        tmpLabel = (Label)ebMain.Groups[4].Items[0].FindControl("lbAvrReq");
        tmpLabel.Text = "Average Daily " + Application["apprequestterm"] + "s past 30 days";
        // The start is midnight 30 days back and the end is the current moment. The 30 passed with
        // them is the number of days used for the daily average. This count is shown without a
        // link.
        dDtEnd = System.DateTime.Now;
        // Date truncates the start only. Run at 14:30, the range runs from midnight thirty days
        // ago up to 14:30 today.
        dDtStart = dDtEnd.AddDays(-30).Date;
        tmpLink = (HyperLink)ebMain.Groups[4].Items[0].FindControl("hlAvrReq");
        tmpLink.Text = RequestDA.GetReqLoggedCnt(dDtStart, dDtEnd, 30).ToString();


        //---------------------------------Visual Effction-------------------------
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.UseFormatString;
        chartReq2.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.UseFormatString;
        chartReq3.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.UseFormatString;
        chartReq4.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.UseFormatString;

        // The <MY_VALUE> token is filled by the MyLabelRendererRPC1 entry stored under "MY_VALUE"
        // in each chart's LabelHash. The token text and the hash key must stay the same.
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq2.Tooltips.FormatString = "<MY_VALUE>";
        chartReq3.Tooltips.FormatString = "<MY_VALUE>";
        chartReq4.Tooltips.FormatString = "<MY_VALUE>";

        // This rebuilds the pie label font from the current one with only the style changed to
        // Regular, keeping the family and size.
        chartReq3.PieChart.Labels.Font = new Font(chartReq3.PieChart.Labels.Font, FontStyle.Regular);
        chartReq4.PieChart.Labels.Font = new Font(chartReq4.PieChart.Labels.Font, FontStyle.Regular);

        // This runs last so the font setting reaches every control filled above.
        LayUtil.SetFont(this.form1, Application);
    }

    protected void ddReqGrpBy_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // The selection indexes are kept in Session, because the redirect starts a fresh first
        // load where InitCtrl rebuilds the lists. The class index is saved together with the
        // group-by index so that changing one keeps the other.
        Session["DshReqByInx"] = ddReqGrpBy.SelectedItemIndex;
        // Indexes are stored, not values, so restoring them depends on the lists being rebuilt in
        // the same order, including the company entry when company level is on.
        Session["DshReqClassInx"] = ddReqClass.SelectedItemIndex;
        // Redirects to Dashboard.aspx, not to this page. The one-argument Response.Redirect ends
        // the response, so the return after it is normally not reached.
        Response.Redirect("Dashboard.aspx");
        return;
    }
    protected void ddReqGrpBy2_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        Session["DshReqByInx2"] = ddReqGrpBy2.SelectedItemIndex;
        // The second chart's indexes go to separate keys, so the two request charts keep
        // independent selections.
        Session["DshReqClassInx2"] = ddReqClass2.SelectedItemIndex;
        Response.Redirect("Dashboard.aspx");
        return;
    }

    protected void ddReqGrpBy3_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // Problem and change charts have no class filter, so only the group-by index is kept.
        Session["DshReqByInx3"] = ddReqGrpBy3.SelectedItemIndex;
        // Only the problem group-by key is written; the request chart selections stay as they were
        // in Session.
        Response.Redirect("Dashboard.aspx");
        return;
    }
    protected void ddReqGrpBy4_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        // Stores the change chart's group-by index under its own key and redirects like the other
        // handlers.
        Session["DshReqByInx4"] = ddReqGrpBy4.SelectedItemIndex;
        Response.Redirect("Dashboard.aspx");
        return;
    }

    /// <summary>
    /// dd supplies the group-by value and dd2 the class value. The method picks a query, attaches a
    /// tooltip renderer for the same data, sets colours, sets the Y tick interval and binds. It
    /// needs reqDs to be non-null with a first table.
    /// </summary>
    private void LoadReqChart(UltraChart chart, Infragistics.Web.UI.ListControls.WebDropDown dd,
                              Infragistics.Web.UI.ListControls.WebDropDown dd2)
    {
        // SelectedValue is the Value of the chosen item, for example "usergroup" or a class id, as
        // built in InitCtrl.
        String strGrpBy = dd.SelectedValue;
        String strClass = dd2.SelectedValue;
        DataSet reqDs = null;

        // A fresh hashtable is built on every call and replaces the chart's LabelHash, so no
        // renderer from an earlier call is kept.
        System.Collections.Hashtable labels = new System.Collections.Hashtable();

        // "all" uses the unfiltered queries. Any other value is a request class id passed to the
        // filtered overloads.
        if (strClass == "all")
        {
            switch (strGrpBy)
            {
                case "user":
                    // The Application term is passed to the query. The click handler separately
                    // builds "No " plus the same term to recognise the empty bucket, so the label
                    // and the handler test use the same configured word.
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    // The renderer keeps a reference to reqDs and reads sys_username and
                    // CountOfOpen from it when a tooltip is drawn, so the field named here must be
                    // a column of that result.
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    break;
                case "usergroup":
                    reqDs = DashboardDA.GetReqByUserGrp();
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_analgroup"));
                    break;
                case "dept":
                    reqDs = DashboardDA.GetReqByDept();
                    // Department grouping labels rows by sys_eclient_id; the click handler matches
                    // that label against euser.sys_eclient_id.
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_eclient_id"));
                    break;
                case "site":
                    reqDs = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_siteid"));
                    break;
                case "priority":
                    reqDs = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_priority_id"));
                    break;
                case "status":
                    reqDs = DashboardDA.GetReqByStatus();
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_status"));
                    break;
                case "company":
                    reqDs = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_company_id"));
                    break;
                // An unknown group-by value falls back to grouping by user, both here and in the
                // click handler.
                default:
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    break;
            }
        }
        else
        {
            switch (strGrpBy)
            {
                case "user":
                    // Each filtered overload takes the class id as its last argument; the group-by
                    // mapping and label fields are the same as in the unfiltered branch.
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    break;
                case "usergroup":
                    reqDs = DashboardDA.GetReqByUserGrp(strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_analgroup"));
                    break;
                case "dept":
                    reqDs = DashboardDA.GetReqByDept(strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_eclient_id"));
                    break;
                case "site":
                    reqDs = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_siteid"));
                    break;
                case "priority":
                    reqDs = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_priority_id"));
                    break;
                case "status":
                    reqDs = DashboardDA.GetReqByStatus(strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_status"));
                    break;
                case "company":
                    reqDs = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_company_id"));
                    break;
                default:
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    break;
            }
        }
        // Assigned after the switch, so whichever case ran, the chart's MY_VALUE token uses that
        // case's renderer.
        chart.LabelHash = labels;

        // When the colour scheme is off, neither branch runs and the chart keeps its own colour
        // settings.
        if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
        {
            if (strGrpBy == "user")
            {
                // Green is the fallback user colour; appuserdefcolor replaces it only when the
                // setting is not an empty string.
                Color clrDefault = Color.Green;
                string strClr = SysDA.GetSettingValue("appuserdefcolor", Application);
                if (strClr != "")
                {
                    clrDefault = LayUtil.GetColorFrmStr(strClr);
                }
                // Keys are user names and values are Color structs boxed in the hashtable.
                System.Collections.Hashtable userClr = new System.Collections.Hashtable();

                // This builds a map from user name to colour. An empty sys_color maps to the
                // default colour, which is green unless appuserdefcolor is set.
                DataSet usrDs = UserDA.GetUsers();
                if (usrDs != null && usrDs.Tables.Count > 0 && usrDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in usrDs.Tables[0].Rows)
                    {
                        string tmpClr = row["sys_color"].ToString();
                        if (tmpClr == "")
                        {
                            // The indexer overwrites, so if the users list held the same name
                            // twice, the later row's colour would win.
                            userClr[row["sys_username"].ToString()] = clrDefault;
                        }
                        else
                        {
                            userClr[row["sys_username"].ToString()] = LayUtil.GetColorFrmStr(tmpClr);
                        }
                    }
                }

                // Palette entries follow the row order of the result set. A user not in the users
                // table gets the default colour.
                Color[] clrList = new Color[reqDs.Tables[0].Rows.Count];

                int inx = 0;
                String sUsr;
                // This loop assumes the result has a sys_username column, which is the case for
                // user grouping.
                foreach (DataRow row in reqDs.Tables[0].Rows)
                {
                    sUsr = row["sys_username"].ToString();
                    // A Hashtable returns null for a missing key, which is how a user absent from
                    // the users table is detected.
                    if (userClr[sUsr] == null)
                    {
                        clrList[inx] = clrDefault;
                    }
                    else
                    {
                        clrList[inx] = (Color)userClr[sUsr];
                    }
                    inx += 1;
                }

                // CustomSkin makes the chart use CustomPalette, so the user colours replace the
                // chart's own model only in this branch.
                chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
                chart.ColorModel.CustomPalette = clrList;
            }
            else
            {
                // Other groupings use a pink to dark red range instead of per-user colours.
                chart.ColorModel.ColorBegin = Color.Pink;
                chart.ColorModel.ColorEnd = Color.DarkRed;
            }
        }

        int tmpCnt = 0;
        foreach (DataRow row in reqDs.Tables[0].Rows)
        {
            // ToString on a DBNull count gives an empty string, which the numeric check then
            // skips.
            string tmpStr = row["CountOfOpen"].ToString();
            // Non-numeric counts are skipped when finding the largest value.
            if (LayUtil.IsNumeric(tmpStr) == false) continue;
            int tmp = int.Parse(tmpStr);
            if (tmp > tmpCnt) tmpCnt = tmp;
        }
        // The tick interval is one tenth of the largest numeric CountOfOpen, using integer
        // division. A largest count of 47 gives 4. Any largest count below 10 gives 0.
        chart.Axis.Y.TickmarkInterval = tmpCnt / 10;

        // Bound last, after the labels, colours and tick interval have been set, so the render
        // uses all of them.
        chart.DataSource = reqDs;
        chart.DataBind();
    }

    /// <summary>
    /// Same query selection as LoadReqChart, but with the colour scheme on and user grouping it
    /// pivots the result into one column per user and binds that table. It also switches X-axis
    /// labels between item and series mode in every branch.
    /// </summary>
    private void LoadReqChart2(UltraChart chart, Infragistics.Web.UI.ListControls.WebDropDown dd,
                               Infragistics.Web.UI.ListControls.WebDropDown dd2)
    {
        String strGrpBy = dd.SelectedValue;
        String strClass = dd2.SelectedValue;
        DataSet reqDs = null;

        System.Collections.Hashtable labels = new System.Collections.Hashtable();
        if (strClass == "all")
        {
            switch (strGrpBy)
            {
                case "user":
                    // For user grouping the renderer is left out here when the colour scheme is
                    // on, because the pivoted table built below needs its own renderer.
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    // With the colour scheme on, the user label is added later in column mode, not
                    // here.
                    if (SysDA.GetSettingValue("appcolorscheme", Application) != "true")
                    {
                        labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    }
                    break;
                case "usergroup":
                    reqDs = DashboardDA.GetReqByUserGrp();
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_analgroup"));
                    break;
                case "dept":
                    reqDs = DashboardDA.GetReqByDept();
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_eclient_id"));
                    break;
                case "site":
                    reqDs = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_siteid"));
                    break;
                case "priority":
                    reqDs = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_priority_id"));
                    break;
                case "status":
                    reqDs = DashboardDA.GetReqByStatus();
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_status"));
                    break;
                case "company":
                    reqDs = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_company_id"));
                    break;
                default:
                    // The default case adds the row renderer whatever the colour-scheme setting,
                    // unlike the "user" case above.
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    break;
            }
        }
        else
        {
            switch (strGrpBy)
            {
                case "user":
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), strClass);
                    if (SysDA.GetSettingValue("appcolorscheme", Application) != "true")
                    {
                        labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    }
                    break;
                case "usergroup":
                    reqDs = DashboardDA.GetReqByUserGrp(strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_analgroup"));
                    break;
                case "dept":
                    reqDs = DashboardDA.GetReqByDept(strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_eclient_id"));
                    break;
                case "site":
                    reqDs = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_siteid"));
                    break;
                case "priority":
                    reqDs = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_priority_id"));
                    break;
                case "status":
                    reqDs = DashboardDA.GetReqByStatus(strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_status"));
                    break;
                case "company":
                    reqDs = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_company_id"));
                    break;
                default:
                    reqDs = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), strClass);
                    labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                    break;
            }
        }
        // LabelHash refers to this hashtable object, so the entry added later in colour-scheme
        // user mode still reaches the chart.
        chart.LabelHash = labels;

        DataTable dTab;
        // The chart binds the first table unless the colour-scheme user branch replaces it.
        dTab = reqDs.Tables[0];

        if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
        {
            if (strGrpBy == "user")
            {
                // The default colour and user colour map are built exactly as in LoadReqChart.
                Color clrDefault = Color.Green;
                string strClr = SysDA.GetSettingValue("appuserdefcolor", Application);
                if (strClr != "")
                {
                    clrDefault = LayUtil.GetColorFrmStr(strClr);
                }

                System.Collections.Hashtable userClr = new System.Collections.Hashtable();

                DataSet usrDs = UserDA.GetUsers();
                if (usrDs != null && usrDs.Tables.Count > 0 && usrDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in usrDs.Tables[0].Rows)
                    {
                        string tmpClr = row["sys_color"].ToString();
                        if (tmpClr == "")
                        {
                            userClr[row["sys_username"].ToString()] = clrDefault;
                        }
                        else
                        {
                            userClr[row["sys_username"].ToString()] = LayUtil.GetColorFrmStr(tmpClr);
                        }
                    }
                }

                // The palette is sized to all source rows, but only the first inx entries are
                // filled. In the alice/bob/carol example, the palette is [alice colour, carol
                // colour, default Color]. Entry i belongs to the i-th kept column.
                Color[] clrList = new Color[reqDs.Tables[0].Rows.Count];
                int inx = 0;
                // In colour-scheme user mode the result set is pivoted into a single-row table
                // with one Int32 column per user. Rows whose count is not numeric or not positive
                // are skipped. For rows alice 5, bob 0, carol 3, the columns are alice and carol
                // and the one row holds {5, 3}. Column names must be distinct, because DataTable
                // rejects a duplicate column name.
                dTab = new DataTable();
                foreach (DataRow row in reqDs.Tables[0].Rows)
                {
                    string tmpStr = row["CountOfOpen"].ToString();
                    if (LayUtil.IsNumeric(tmpStr) == false) continue;
                    int tmp = int.Parse(tmpStr);
                    // Zero counts are dropped, so users with no open items get no column.
                    if (tmp <= 0) continue;
                    // Read only for rows that pass both checks, so the palette and the column list
                    // advance together.
                    string sUsr = row["sys_username"].ToString();
                    if (userClr[sUsr] == null)
                    {
                        clrList[inx] = clrDefault;
                    }
                    else
                    {
                        clrList[inx] = (Color)userClr[sUsr];
                    }
                    inx += 1;
                    // Columns are added in source row order, which keeps column i matched with
                    // palette entry i.
                    dTab.Columns.Add(sUsr, typeof(System.Int32));
                }
                chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
                chart.ColorModel.CustomPalette = clrList;

                // NewRow takes the columns built above; every column gets a value in the loop
                // below, because both loops skip the same rows.
                DataRow dRow = dTab.NewRow();
                inx = 0;
                // This loop must skip exactly the rows the column loop skipped, so that dRow[inx]
                // lands in the column created for the same user.
                for (int ic = 0; ic < reqDs.Tables[0].Rows.Count; ic++)
                {
                    DataRow row = reqDs.Tables[0].Rows[ic];
                    string tmpStr = row["CountOfOpen"].ToString();
                    if (LayUtil.IsNumeric(tmpStr) == false) continue;
                    int tmp = int.Parse(tmpStr);
                    if (tmp <= 0) continue;
                    // inx is reset to zero before this loop, so dRow[0] is the first kept user.
                    // With alice 5, bob 0, carol 3 this writes 5 to column 0 and 3 to column 1.
                    dRow[inx] = tmp;
                    inx += 1;
                }
                dTab.Rows.Add(dRow);


                // Column mode shows item labels and hides series labels. The other two branches
                // set the opposite.
                chart.Axis.X.Labels.Visible = true;
                chart.Axis.X.Labels.SeriesLabels.Visible = false;

                // The pivoted table goes into its own DataSet only so the renderer, which takes a
                // DataSet, can read it; the chart itself binds dTab.
                DataSet newDs = new DataSet();
                newDs.Tables.Add(dTab);
                // The label entry is added only here for user grouping with the colour scheme on.
                // The switch above leaves it out in that case so that column-mode labels are used.
                // This adds to the same labels object that was already assigned to LabelHash.
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(newDs, "sys_usernamecolumn"));
            }
            else
            {
                // Non-user groupings get the pink to dark red range and show series labels instead
                // of item labels.
                chart.ColorModel.ColorBegin = Color.Pink;
                chart.ColorModel.ColorEnd = Color.DarkRed;

                chart.Axis.X.Labels.Visible = false;
                chart.Axis.X.Labels.SeriesLabels.Visible = true;
            }
        }
        else
        {
            // With the colour scheme off, every grouping, including user, gets the same pink to
            // dark red range and series labels.
            chart.ColorModel.ColorBegin = Color.Pink;
            chart.ColorModel.ColorEnd = Color.DarkRed;

            chart.Axis.X.Labels.Visible = false;
            chart.Axis.X.Labels.SeriesLabels.Visible = true;
        }

        // Unlike LoadReqChart, this parses every CountOfOpen without the numeric check. A
        // non-numeric value here makes int.Parse throw.
        int tmpCnt = 0;
        foreach (DataRow row in reqDs.Tables[0].Rows)
        {
            int tmp = int.Parse(row["CountOfOpen"].ToString());
            if (tmp > tmpCnt) tmpCnt = tmp;
        }
        // Integer division, as in LoadReqChart. A largest count of 120 gives 12, and anything
        // below 10 gives 0.
        chart.Axis.Y.TickmarkInterval = tmpCnt / 10;

        // dTab is the pivoted table only in colour-scheme user mode. Otherwise it is still the
        // first table of reqDs.
        chart.DataSource = dTab;
        chart.DataBind();
    }

    /// <summary>
    /// Problem chart loader. It takes no class filter, offers impact and urgency groupings, and
    /// binds the DataSet directly without touching the tick interval or the axis labels.
    /// </summary>
    private void LoadReqChart3(UltraChart chart, Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        String strGrpBy = dd.SelectedValue;
        DataSet reqDs = null;

        System.Collections.Hashtable labels = new System.Collections.Hashtable();
        switch (strGrpBy)
        {
            case "user":
                reqDs = DashboardDA.GetProblemByUser(Application["appuserterm"].ToString());
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                break;
            case "usergroup":
                reqDs = DashboardDA.GetProblemByUserGrp();
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_analgroup"));
                break;
            case "site":
                reqDs = DashboardDA.GetProblemBySite(Application["appsiteterm"].ToString());
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_siteid"));
                break;
            case "priority":
                reqDs = DashboardDA.GetProblemByPriority(Application["apppriorityterm"].ToString());
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_priority_id"));
                break;
            case "status":
                reqDs = DashboardDA.GetProblemByStatus();
                // Problem status uses the sys_problem_status column for its label; the click
                // handler matches that label against problemstatus.sys_problem_status.
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_problem_status"));
                break;
            case "impact":
                reqDs = DashboardDA.GetProblemByImpact();
                // Impact and urgency labels come from the sys_impact and sys_urgency columns. The
                // click handler treats a label other than "No Impact" or "No Urgency" as a name
                // from the lookup table.
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_impact"));
                break;
            case "urgency":
                reqDs = DashboardDA.GetProblemByUrgency();
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_urgency"));
                break;
            default:
                reqDs = DashboardDA.GetProblemByUser(Application["appuserterm"].ToString());
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                break;
        }
        // The LabelHash is replaced on each call, as in the request loaders.
        chart.LabelHash = labels;

        // The problem chart uses the same colouring rules as the request chart, but it sets no
        // tick interval.
        if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
        {
            if (strGrpBy == "user")
            {
                Color clrDefault = Color.Green;
                string strClr = SysDA.GetSettingValue("appuserdefcolor", Application);
                if (strClr != "")
                {
                    clrDefault = LayUtil.GetColorFrmStr(strClr);
                }

                System.Collections.Hashtable userClr = new System.Collections.Hashtable();

                DataSet usrDs = UserDA.GetUsers();
                if (usrDs != null && usrDs.Tables.Count > 0 && usrDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in usrDs.Tables[0].Rows)
                    {
                        string tmpClr = row["sys_color"].ToString();
                        if (tmpClr == "")
                        {
                            userClr[row["sys_username"].ToString()] = clrDefault;
                        }
                        else
                        {
                            userClr[row["sys_username"].ToString()] = LayUtil.GetColorFrmStr(tmpClr);
                        }
                    }
                }

                // Palette entries are taken one per result row, in row order, like LoadReqChart.
                Color[] clrList = new Color[reqDs.Tables[0].Rows.Count];

                int inx = 0;
                String sUsr;
                foreach (DataRow row in reqDs.Tables[0].Rows)
                {
                    sUsr = row["sys_username"].ToString();
                    if (userClr[sUsr] == null)
                    {
                        clrList[inx] = clrDefault;
                    }
                    else
                    {
                        clrList[inx] = (Color)userClr[sUsr];
                    }
                    inx += 1;
                }

                chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
                chart.ColorModel.CustomPalette = clrList;
            }
            else
            {
                chart.ColorModel.ColorBegin = Color.Pink;
                chart.ColorModel.ColorEnd = Color.DarkRed;
            }
        }

        // Bound after colours are set, so a colour-scheme palette applies to this render.
        chart.DataSource = reqDs;
        chart.DataBind();
    }

    /// <summary>
    /// Change chart loader. It has the same shape as LoadReqChart3 but uses the change queries,
    /// with a changetype grouping in place of site and priority.
    /// </summary>
    private void LoadReqChart4(UltraChart chart, Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        String strGrpBy = dd.SelectedValue;
        DataSet reqDs = null;

        System.Collections.Hashtable labels = new System.Collections.Hashtable();
        switch (strGrpBy)
        {
            case "user":
                reqDs = DashboardDA.GetChgByUser(Application["appuserterm"].ToString());
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                break;
            case "usergroup":
                reqDs = DashboardDA.GetChgByUserGrp();
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_analgroup"));
                break;
            case "changetype":
                reqDs = DashboardDA.GetChgByType();
                // The change type label comes from sys_changetype; the click handler matches it
                // against changetype.sys_changetype through a join.
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_changetype"));
                break;
            case "status":
                reqDs = DashboardDA.GetChgByStatus();
                // The status label comes from sys_change_status, which the click handler matches
                // by name through changestatus.
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_change_status"));
                break;
            case "impact":
                reqDs = DashboardDA.GetChgByImpact();
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_impact"));
                break;
            case "urgency":
                reqDs = DashboardDA.GetChgByUrgency();
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_urgency"));
                break;
            default:
                reqDs = DashboardDA.GetProblemByUser(Application["appuserterm"].ToString());
                labels.Add("MY_VALUE", new MyLabelRendererRPC1(reqDs, "sys_username"));
                break;
        }
        // Assigned after the switch so the tooltip renderer matches the data set chosen above.
        chart.LabelHash = labels;

        // The change chart uses the same colouring rules as the other charts, with no tick
        // interval.
        if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
        {
            if (strGrpBy == "user")
            {
                Color clrDefault = Color.Green;
                string strClr = SysDA.GetSettingValue("appuserdefcolor", Application);
                if (strClr != "")
                {
                    clrDefault = LayUtil.GetColorFrmStr(strClr);
                }


                System.Collections.Hashtable userClr = new System.Collections.Hashtable();

                DataSet usrDs = UserDA.GetUsers();
                if (usrDs != null && usrDs.Tables.Count > 0 && usrDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in usrDs.Tables[0].Rows)
                    {
                        string tmpClr = row["sys_color"].ToString();
                        if (tmpClr == "")
                        {
                            userClr[row["sys_username"].ToString()] = clrDefault;
                        }
                        else
                        {
                            userClr[row["sys_username"].ToString()] = LayUtil.GetColorFrmStr(tmpClr);
                        }
                    }
                }

                // Palette entries follow the result rows in order; a missing user gets clrDefault,
                // as in the other loaders.
                Color[] clrList = new Color[reqDs.Tables[0].Rows.Count];

                int inx = 0;
                String sUsr;
                foreach (DataRow row in reqDs.Tables[0].Rows)
                {
                    sUsr = row["sys_username"].ToString();
                    if (userClr[sUsr] == null)
                    {
                        clrList[inx] = clrDefault;
                    }
                    else
                    {
                        clrList[inx] = (Color)userClr[sUsr];
                    }
                    inx += 1;
                }

                chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
                chart.ColorModel.CustomPalette = clrList;
            }
            else
            {
                chart.ColorModel.ColorBegin = Color.Pink;
                chart.ColorModel.ColorEnd = Color.DarkRed;
            }
        }

        // DataSource is the whole DataSet, as in LoadReqChart and LoadReqChart3.
        chart.DataSource = reqDs;
        chart.DataBind();
    }

    /// <summary>
    /// This handler serves both chartReq and chartReq2 and reads the drop-downs of the chart that
    /// raised the event. It builds the tail of a query (an optional JOIN plus WHERE) and stores the
    /// command in Session for UserRequest.aspx to run.
    /// </summary>
    protected void chartReq_ChartDataClicked(Object sender, ChartDataEventArgs e)
    {
        // The sender is cast to UltraChart so its ID can select which pair of drop-downs to read.
        UltraChart chart = (UltraChart)sender;

        String sGrpBy = "";
        String sClass = "";
        // If the ID matched neither chart, both strings stay empty. An empty class is not "all",
        // so the filtered branch runs, takes its default user case, and binds @sys_requestclass_id
        // to an empty string.
        if (chart.ID == "chartReq")
        {
            sGrpBy = ddReqGrpBy.SelectedValue;
            sClass = ddReqClass.SelectedValue;
        }
        else if (chart.ID == "chartReq2")
        {
            sGrpBy = ddReqGrpBy2.SelectedValue;
            sClass = ddReqClass2.SelectedValue;
        }
        // RowLabel is the label of the clicked data row, which for these charts is the grouping
        // value, or a "No ..." text for the empty bucket.
        String sData = e.RowLabel;

        String sTmp;
        // Every filter is limited to requests whose status row does not have sys_suspend equal to
        // 2.
        String strWhere = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        // The command holds only the JOIN/WHERE tail and its parameters; no connection is set
        // here.
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter par;

        if (sClass == "all")
        {
            switch (sGrpBy)
            {
                case "user":
                    // "No " plus the configured term is the label of the unassigned bucket. It
                    // selects rows whose field is NULL or empty instead of matching a value.
                    sTmp = "No " + Application["appuserterm"];
                    if (sData == sTmp)
                    {
                        // The empty bucket adds no parameter, so the command text has no
                        // placeholder beyond the fixed status filter.
                        sqlCmd.CommandText = " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + strWhere;
                    }
                    else
                    {
                        // The clicked label is bound as a parameter, so it is matched as a value
                        // and never spliced into the SQL text.
                        sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDUser";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "usergroup":
                    // Unlike the user, site and priority buckets, the group bucket text is fixed
                    // and does not use an Application term.
                    sTmp = "No Group";
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_assignedtoanalgroup=@strGrp AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strGrp";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "dept":
                    sTmp = "No Department";
                    if (sData == sTmp)
                    {
                        // A LEFT JOIN keeps requests with no end user or with an end user missing
                        // from euser. Both count as "No Department".
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND " + strWhere;
                    }
                    else
                    {
                        // An INNER JOIN is enough here because a matching department requires an
                        // existing euser row.
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDept";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "site":
                    sTmp = "No " + Application["appsiteterm"];
                    if (sData == sTmp)
                    {
                        // The empty-site test uses the unqualified column, while the value branch
                        // below qualifies it with request.
                        sqlCmd.CommandText = " WHERE (sys_siteid IS NULL OR sys_siteid='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE request.sys_siteid=@strSite AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strSite";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "priority":
                    sTmp = "No " + Application["apppriorityterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE request.sys_requestpriority=@strPriority AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strPriority";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "status":
                    // The status chart has no empty bucket. The clicked label is matched against
                    // the status name through the status table, not against the id.
                    sqlCmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strStatus";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
                case "company":
                    sTmp = "No " + Application["appcompanyterm"];
                    if (sData == sTmp)
                    {
                        // The empty-company bucket uses a LEFT JOIN, so it also counts requests
                        // whose end user has no euser row.
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND " + strWhere;
                    }
                    else
                    {
                        // A company matches either directly on the end user or through the end
                        // user's department belonging to that company. @strCom is used twice but
                        // bound once.
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE (euser.sys_company_id=@strCom OR euser.sys_eclient_id IN (SELECT sys_eclient_id FROM eclient WHERE eclient.sys_company_id=@strCom)) AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strCom";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                default:
                    // The default builds the user filter without the empty-bucket test, following
                    // the loaders' fallback to user grouping.
                    sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strDUser";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
            }
        }
        else
        {
            switch (sGrpBy)
            {
                case "user":
                    sTmp = "No " + Application["appuserterm"];
                    if (sData == sTmp)
                    {
                        // The class parameter is referenced here but added after the switch, so
                        // every branch in this block must use exactly that name.
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedto IS NULL OR sys_assignedto='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDUser";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "usergroup":
                    sTmp = "No Group";
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedtoanalgroup=@strGrp AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strGrp";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "dept":
                    sTmp = "No Department";
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE sys_requestclass_id=@sys_requestclass_id AND ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND " + strWhere;
                    }
                    else
                    {
                        // The class condition sits after the join, so it filters on the request's
                        // class id alongside the department match.
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE sys_requestclass_id=@sys_requestclass_id AND euser.sys_eclient_id=@strDept AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDept";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "site":
                    sTmp = "No " + Application["appsiteterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_siteid IS NULL OR sys_siteid='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_siteid=@strSite AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strSite";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "priority":
                    sTmp = "No " + Application["apppriorityterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_requestpriority=@strPriority AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strPriority";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "status":
                    sqlCmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE sys_requestclass_id=@sys_requestclass_id AND [status].sys_status=@strStatus AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strStatus";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
                case "company":
                    sTmp = "No " + Application["appcompanyterm"];
                    if (sData == sTmp)
                    {
                        // The class condition follows the empty-company test here, in the reverse
                        // order to the user and site branches; AND makes the order irrelevant to
                        // the result.
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + strWhere;
                    }
                    else
                    {
                        // @strCom appears twice in the text but is bound once below, since SQL
                        // Server named parameters may be reused in one statement.
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE (euser.sys_company_id=@strCom OR euser.sys_eclient_id IN (SELECT sys_eclient_id FROM eclient WHERE eclient.sys_company_id=@strCom)) AND sys_requestclass_id=@sys_requestclass_id AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strCom";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                default:
                    sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strDUser";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
            }

            // This is added after the switch because every class-filtered branch above refers to
            // @sys_requestclass_id.
            sqlCmd.Parameters.AddWithValue("@sys_requestclass_id", sClass);
        }

        // The command is kept in Session, and the redirect tells the list page to use it. This
        // handler and chartReq2_ChartDataClicked both write "ReqDashboardCmd", so the last click
        // wins.
        Session["ReqDashboardCmd"] = sqlCmd;
        // srchcmd=true asks UserRequest.aspx to use the command stored under "ReqDashboardCmd".
        Response.Redirect("UserRequest.aspx?dashborad=true&&srchcmd=true");
        return;
    }
    /// <summary>
    /// This builds the same filters as chartReq_ChartDataClicked, except that user clicks in
    /// colour-scheme mode read the column label.
    /// </summary>
    protected void chartReq2_ChartDataClicked(Object sender, ChartDataEventArgs e)
    {
        // The same ID test as in chartReq_ChartDataClicked, so this handler also reads the right
        // drop-downs whichever chart raised it.
        UltraChart chart = (UltraChart)sender;

        String sGrpBy = "";
        String sClass = "";
        if (chart.ID == "chartReq")
        {
            sGrpBy = ddReqGrpBy.SelectedValue;
            sClass = ddReqClass.SelectedValue;
        }
        else if (chart.ID == "chartReq2")
        {
            sGrpBy = ddReqGrpBy2.SelectedValue;
            sClass = ddReqClass2.SelectedValue;
        }
        // Starts as the row label; only the user cases below may replace it with the column label.
        String sData = e.RowLabel;

        String sTmp;
        String strWhere = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter par;

        if (sClass == "all")
        {
            switch (sGrpBy)
            {
                case "user":
                    // The setting is read at click time, so the label source is chosen by the
                    // current setting rather than by how the chart was drawn.
                    if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
                    {
                        // With the colour scheme on, this chart draws users as columns (see
                        // LoadReqChart2), so the clicked user name comes from ColumnLabel instead
                        // of RowLabel.
                        sData = e.ColumnLabel;
                    }
                    sTmp = "No " + Application["appuserterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDUser";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "usergroup":
                    // Group, department, site, priority, status and company filters here are the
                    // same as in chartReq_ChartDataClicked, because the chart shows them in row
                    // mode.
                    sTmp = "No Group";
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_assignedtoanalgroup=@strGrp AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strGrp";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "dept":
                    sTmp = "No Department";
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDept";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "site":
                    sTmp = "No " + Application["appsiteterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE (sys_siteid IS NULL OR sys_siteid='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE request.sys_siteid=@strSite AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strSite";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "priority":
                    sTmp = "No " + Application["apppriorityterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE request.sys_requestpriority=@strPriority AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strPriority";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "status":
                    sqlCmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strStatus";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
                case "company":
                    sTmp = "No " + Application["appcompanyterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE (euser.sys_company_id=@strCom OR euser.sys_eclient_id IN (SELECT sys_eclient_id FROM eclient WHERE eclient.sys_company_id=@strCom)) AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strCom";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                default:
                    // The default reads RowLabel even when the colour scheme is on, because only
                    // the "user" case switches to the column label.
                    sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strDUser";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
            }
        }
        else
        {
            switch (sGrpBy)
            {
                case "user":
                    if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
                    {
                        // Same as the all-classes branch: in column mode the user name is the
                        // column label.
                        sData = e.ColumnLabel;
                    }
                    sTmp = "No " + Application["appuserterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedto IS NULL OR sys_assignedto='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDUser";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "usergroup":
                    sTmp = "No Group";
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedtoanalgroup=@strGrp AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strGrp";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "dept":
                    sTmp = "No Department";
                    if (sData == sTmp)
                    {
                        // In this handler the class condition follows the department test; the
                        // filter is the same as in the first handler with the AND terms reordered.
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND sys_requestclass_id=@sys_requestclass_id AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strDept";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "site":
                    sTmp = "No " + Application["appsiteterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_siteid IS NULL OR sys_siteid='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_siteid=@strSite AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strSite";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "priority":
                    sTmp = "No " + Application["apppriorityterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_requestpriority=@strPriority AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strPriority";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                case "status":
                    // The class condition is placed after the status match; the join and
                    // parameters match the first handler's class-filtered status case.
                    sqlCmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND sys_requestclass_id=@sys_requestclass_id AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strStatus";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
                case "company":
                    sTmp = "No " + Application["appcompanyterm"];
                    if (sData == sTmp)
                    {
                        sqlCmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + strWhere;
                    }
                    else
                    {
                        sqlCmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE (euser.sys_company_id=@strCom OR euser.sys_eclient_id IN (SELECT sys_eclient_id FROM eclient WHERE eclient.sys_company_id=@strCom)) AND sys_requestclass_id=@sys_requestclass_id AND " + strWhere;

                        par = new SqlParameter();
                        par.ParameterName = "@strCom";
                        par.Direction = ParameterDirection.Input;
                        par.Value = sData;
                        sqlCmd.Parameters.Add(par);
                    }
                    break;
                default:
                    sqlCmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strDUser";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                    break;
            }

            // Added once after the switch so every class-filtered branch, including the default,
            // finds its @sys_requestclass_id parameter.
            sqlCmd.Parameters.AddWithValue("@sys_requestclass_id", sClass);
        }

        // The same key and URL as chartReq_ChartDataClicked, so UserRequest.aspx cannot tell which
        // request chart the command came from.
        Session["ReqDashboardCmd"] = sqlCmd;
        Response.Redirect("UserRequest.aspx?dashborad=true&&srchcmd=true");
        return;
    }

    protected void chartReq3_ChartDataClicked(Object sender, ChartDataEventArgs e)
    {
        UltraChart chart = (UltraChart)sender;

        // The problem chart has no class drop-down, so only the group-by value selects the filter.
        String sGrpBy = ddReqGrpBy3.SelectedValue;
        String sData = e.RowLabel;

        String sTmp;
        // Problem filters are limited to statuses whose sys_problem_suspend is not 2.
        String strWhere = "(sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter par;

        switch (sGrpBy)
        {
            case "user":
                sTmp = "No " + Application["appuserterm"];
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + strWhere;
                }
                else
                {
                    // Problem assignment uses the same sys_assignedto column name as requests.
                    sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strDUser";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "usergroup":
                sTmp = "No Group";
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strWhere;
                }
                else
                {
                    sqlCmd.CommandText = " WHERE sys_assignedtoanalgroup=@strGrp AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strGrp";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "site":
                sTmp = "No " + Application["appsiteterm"];
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (sys_siteid IS NULL OR sys_siteid='') AND " + strWhere;
                }
                else
                {
                    // The site value branch qualifies the column with problem, while the empty
                    // bucket above uses the bare name.
                    sqlCmd.CommandText = " WHERE problem.sys_siteid=@strSite AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strSite";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "priority":
                sTmp = "No " + Application["apppriorityterm"];
                if (sData == sTmp)
                {
                    // Problems use sys_priority, not the request table's sys_requestpriority.
                    sqlCmd.CommandText = " WHERE (problem.sys_priority IS NULL OR problem.sys_priority='') AND " + strWhere;
                }
                else
                {
                    sqlCmd.CommandText = " WHERE problem.sys_priority=@strPriority AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strPriority";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "status":
                // Problem status clicks match on the status name through problemstatus. This
                // branch does not append the suspend filter.
                sqlCmd.CommandText = " INNER JOIN [problemstatus] on [problemstatus].sys_problem_status_id=problem.sys_problem_status WHERE [problemstatus].sys_problem_status=@strStatus";

                par = new SqlParameter();
                par.ParameterName = "@strStatus";
                par.Direction = ParameterDirection.Input;
                par.Value = sData;
                sqlCmd.Parameters.Add(par);
                break;
            case "impact":
                // The empty-impact label is fixed text with no Application term.
                sTmp = "No Impact";
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (problem.sys_impact IS NULL OR problem.sys_impact='') AND " + strWhere;
                }
                else
                {
                    // Impact and urgency labels are names. They are matched through their lookup
                    // tables, while the empty bucket tests the id column itself.
                    sqlCmd.CommandText = " INNER JOIN [impact] ON [impact].sys_impact_id=problem.sys_impact WHERE [impact].sys_impact=@strImpact AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strImpact";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "urgency":
                sTmp = "No Urgency";
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (problem.sys_urgency IS NULL OR problem.sys_urgency='') AND " + strWhere;
                }
                else
                {
                    // Urgency follows the impact pattern: a fixed "No Urgency" bucket tests the id
                    // column, while a name is matched through the urgency table.
                    sqlCmd.CommandText = " INNER JOIN [urgency] ON [urgency].sys_urgency_id=problem.sys_urgency WHERE [urgency].sys_urgency=@strUrgency AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strUrgency";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            default:
                // The default repeats the user filter without the empty-bucket test, like the
                // request handlers' default.
                sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                par = new SqlParameter();
                par.ParameterName = "@strDUser";
                par.Direction = ParameterDirection.Input;
                par.Value = sData;
                sqlCmd.Parameters.Add(par);
                break;
        }

        // The problem list page reads its command from "ProblemDashboardCmd".
        Session["ProblemDashboardCmd"] = sqlCmd;
        // srchcmd=true tells UserProblem.aspx to use the command stored under
        // "ProblemDashboardCmd".
        Response.Redirect("UserProblem.aspx?dashborad=true&&srchcmd=true");
        return;
    }

    protected void chartReq4_ChartDataClicked(Object sender, ChartDataEventArgs e)
    {
        UltraChart chart = (UltraChart)sender;

        // Only ddReqGrpBy4 is read; there is no class filter for changes.
        String sGrpBy = ddReqGrpBy4.SelectedValue;
        String sData = e.RowLabel;

        String sTmp;
        // Change filters are limited to statuses whose sys_change_suspend is not 2.
        String strWhere = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter par;

        switch (sGrpBy)
        {
            case "user":
                sTmp = "No " + Application["appuserterm"];
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + strWhere;
                }
                else
                {
                    // Change assignment also uses sys_assignedto and @strDUser, the same names as
                    // the request and problem filters.
                    sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strDUser";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "usergroup":
                sTmp = "No Group";
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strWhere;
                }
                else
                {
                    sqlCmd.CommandText = " WHERE sys_assignedtoanalgroup=@strGrp AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strGrp";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "changetype":
                // The empty change type bucket uses the fixed text "No Type" and tests
                // sys_change_type directly.
                sTmp = "No Type";
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (sys_change_type IS NULL OR sys_change_type='') AND " + strWhere;
                }
                else
                {
                    // Change type labels are names and are matched through changetype. The empty
                    // bucket tests sys_change_type directly.
                    sqlCmd.CommandText = " INNER JOIN changetype ON changetype.sys_changetype_id=change.sys_change_type WHERE changetype.sys_changetype=@strType AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strType";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "status":
                // Change status clicks match on the status name through changestatus without the
                // suspend filter.
                sqlCmd.CommandText = " INNER JOIN [changestatus] on [changestatus].sys_change_status_id=change.sys_change_status WHERE [changestatus].sys_change_status=@strStatus";

                par = new SqlParameter();
                par.ParameterName = "@strStatus";
                par.Direction = ParameterDirection.Input;
                par.Value = sData;
                sqlCmd.Parameters.Add(par);
                break;
            case "impact":
                sTmp = "No Impact";
                if (sData == sTmp)
                {
                    // Change impact and urgency use the same lookup joins as problems, but against
                    // the change table's columns.
                    sqlCmd.CommandText = " WHERE (change.sys_impact IS NULL OR change.sys_impact='') AND " + strWhere;
                }
                else
                {
                    sqlCmd.CommandText = " INNER JOIN [impact] ON [impact].sys_impact_id=change.sys_impact WHERE [impact].sys_impact=@strImpact AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strImpact";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            case "urgency":
                sTmp = "No Urgency";
                if (sData == sTmp)
                {
                    sqlCmd.CommandText = " WHERE (change.sys_urgency IS NULL OR change.sys_urgency='') AND " + strWhere;
                }
                else
                {
                    sqlCmd.CommandText = " INNER JOIN [urgency] ON [urgency].sys_urgency_id=change.sys_urgency WHERE [urgency].sys_urgency=@strUrgency AND " + strWhere;

                    par = new SqlParameter();
                    par.ParameterName = "@strUrgency";
                    par.Direction = ParameterDirection.Input;
                    par.Value = sData;
                    sqlCmd.Parameters.Add(par);
                }
                break;
            default:
                // The default builds the user filter without the empty-bucket test, as in the
                // other click handlers.
                sqlCmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + strWhere;

                par = new SqlParameter();
                par.ParameterName = "@strDUser";
                par.Direction = ParameterDirection.Input;
                par.Value = sData;
                sqlCmd.Parameters.Add(par);
                break;
        }

        // The change list page reads its command from "ChangeDashboardCmd".
        Session["ChangeDashboardCmd"] = sqlCmd;
        // srchcmd=true asks UserChange.aspx to use the command stored under "ChangeDashboardCmd".
        Response.Redirect("UserChange.aspx?dashborad=true&&srchcmd=true");
        return;
    }

    /// <summary>
    /// Builds the text for the MY_VALUE token used in the chart tooltips. When the field is
    /// "sys_usernamecolumn" it reads labels from column names (the pivoted user layout of
    /// LoadReqChart2). Any other field name is treated as a column to read from each data row.
    /// </summary>
    public class MyLabelRendererRPC1 : IRenderLabel
    {
        /// <summary>
        /// Holds a reference to the DataSet the chart is bound to, or for the pivoted layout the
        /// DataSet wrapping that table, so labels read the same rows or columns the chart draws.
        /// </summary>
        private DataSet _dataSource;
        /// <summary>
        /// Either a column name in each data row, or the marker "sys_usernamecolumn" that switches
        /// to column-name labels.
        /// </summary>
        private string _Fld;
        /// <summary>
        /// Only stores both arguments; no data is read until a tooltip asks for a label.
        /// </summary>
        public MyLabelRendererRPC1(DataSet ds, string strFld)
        {
            _dataSource = ds;
            _Fld = strFld;
        }

        /// <summary>
        /// Called with a context hashtable that carries DATA_ROW or DATA_COLUMN for the point being
        /// labelled. The field name chosen in the constructor decides which key is read.
        /// </summary>
        public string ToString(System.Collections.Hashtable context)
        {
            if (_Fld == "sys_usernamecolumn")
            {
                // In column mode each chart column is one user, and the table holds a single row
                // of counts. The label is the column name plus that row's value. For columns alice
                // and carol with row {5, 3}, column 1 gives "carol (3)".
                int dataColumnIndex = (Int32)context["DATA_COLUMN"];
                // An index past the last column returns an empty label rather than throwing.
                if (dataColumnIndex < _dataSource.Tables[0].Columns.Count)
                {
                    // Reads row 0 only, which is the single row built in LoadReqChart2's pivot.
                    return _dataSource.Tables[0].Columns[dataColumnIndex].ColumnName + " (" +
                                _dataSource.Tables[0].Rows[0][dataColumnIndex].ToString() + ")";
                }
                else
                {
                    return "";
                }
            }
            else
            {
                // In row mode each chart row is one row of the source data. The label is the
                // grouping field plus CountOfOpen. A row with sys_siteid "HQ" and CountOfOpen 12
                // gives "HQ (12)". The renderer assumes CountOfOpen exists in every data set it is
                // given.
                int dataRowIndex = (Int32)context["DATA_ROW"];
                // An index past the last row returns an empty label rather than throwing.
                if (dataRowIndex < _dataSource.Tables[0].Rows.Count)
                {
                    // Reads the grouping field and CountOfOpen from the same source row, so for
                    // DATA_ROW 2 the label uses the third row of the first table.
                    return _dataSource.Tables[0].Rows[dataRowIndex][_Fld].ToString() + " (" +
                                _dataSource.Tables[0].Rows[dataRowIndex]["CountOfOpen"].ToString() + ")";
                }
                else
                {
                    return "";
                }
            }
        }
    }
}
