/*
 * Builds a monitoring dashboard of open requests: a panel of counts with drill-down links, plus
 * four charts. Each chart is grouped by a field chosen in its own dropdown and can be limited to
 * one request class. Page_Load first routes to another dashboard page based on two settings, fills
 * the controls once through InitCtrl on the first GET, then rebinds all four charts on every
 * request from the dropdowns' current values. Changing a grouping saves both dropdown indexes of
 * that chart in Session and redirects so InitCtrl can restore them. Clicking a chart element
 * builds a parameterised SQL filter for that group, stores it in Session["ReqDashboardCmd"] and
 * redirects to UserRequest.aspx.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Profile;
using System.Data.SqlClient;
using System.Drawing;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.UltraChart.Shared.Events;

public partial class DashboardRLargeSize : System.Web.UI.Page
{

    /// <summary>
    /// InitCtrl sets this only on the first GET. The initializer runs on every request, so on a
    /// postback the field stays "" unless that path runs again.
    /// </summary>
    public string AutoRefresh = "";




    /// <summary>
    /// Runs on every request. The settings checks and InitCtrl run only on the first GET, while the
    /// four chart loads run on postbacks too. Page_Load runs before control events, so the
    /// ValueChanged and chart-click handlers read the same dropdown values the charts were just
    /// bound with.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Called before anything else on the page reads Session["User"], which InitCtrl uses as
        // the current user's name for its lookup and count queries.
        LayUtil.CheckLoginUser(Session, Response);


        // Routing and control set-up are skipped on postbacks. The items and selections InitCtrl
        // put into the dropdowns must come back through the controls' own posted state for the
        // chart loads below to find a selected value.
        if (IsPostBack == false)
        {

            // Both settings are compared with exact strings, so only the literal "true" or "false"
            // triggers a transfer. Any other value, such as an empty one, falls through both
            // checks and this page renders. Server.Transfer hands the request to the named page
            // and ends this one, so nothing below runs after it.
            if (SysDA.GetSettingValue("apprpclevel", Application) == "true")
            {
                // With apprpclevel "true", any applargedashboard value other than exactly "false",
                // including an empty one, goes to DashboardLargeSize.aspx.
                if (SysDA.GetSettingValue("applargedashboard", Application) == "false")
                    Server.Transfer("Dashboard.aspx");
                else
                    Server.Transfer("DashboardLargeSize.aspx");
            }

            // Both settings false means the standard-size variant, DashboardR.aspx: this class under that name, which
            // does not pass itself on again.
            if (SysDA.GetSettingValue("apprpclevel", Application) == "false" && SysDA.GetSettingValue("applargedashboard", Application) == "false" && !AppRelativeVirtualPath.EndsWith("/DashboardR.aspx", StringComparison.OrdinalIgnoreCase))
                Server.Transfer("DashboardR.aspx");

            // Reached when apprpclevel is not "true" and either applargedashboard is not "false"
            // or the page already is DashboardR.aspx. It must run before the chart loads below,
            // because it adds the dropdown items and default selections those loads read.
            InitCtrl();

        }

        // Rebinds all four charts on every request, each from a chart plus its grouping and class
        // dropdowns. Charts 3 and 4 share LoadReqChart34. Chart 2 has its own loader because it
        // can reshape per-user rows into columns.
        LoadReqChart(chartReq, ddReqGrpBy, ddReqClass);
        LoadReqChart2(chartReq2, ddReqGrpBy2, ddReqClass2);
        LoadReqChart34(chartReq3, ddReqGrpBy3, ddReqClass3);
        LoadReqChart34(chartReq4, ddReqGrpBy4, ddReqClass4);
    }


    /// <summary>
    /// Fills every control once, on the first GET. In order it checks access, reads the
    /// auto-refresh value, builds captions from the configurable terms and fills the four pairs of
    /// dropdowns. It then restores saved selections from Session, fills the count panel in ebMain
    /// and sets the chart tooltips. Defaults are set before the Session restore, so a saved choice
    /// wins over a default.
    /// </summary>
    private void InitCtrl()
    {
        // Looks up the signed-in user. A null set, no table or no row ends the response at once.
        // Response.End stops the request, so Page_Load's chart loads never run and the browser
        // gets only what was written so far.
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            Response.End();
            return;
        }
        // Only a sys_userallowmonitor value of exactly "1" gets past this point. Anything else
        // ends the response the same way, including a DBNull, whose ToString gives "".
        if (ds.Tables[0].Rows[0]["sys_userallowmonitor"].ToString() != "1")
        {
            Response.End();
            return;
        }

        // For example a stored "60" stays "60", while "0" becomes "" and so reads the same as
        // having no value at all.
        AutoRefresh = ds.Tables[0].Rows[0]["sys_autorefresh"].ToString();
        if (AutoRefresh == "0") AutoRefresh = "";

        // Captions use Application["apprequestterm"], so the wording follows the configured name
        // for a request. A term of "Ticket" gives "Open Tickets by:" here and "Ticket Class"
        // below. The same pattern fills all four chart panels.
        lbReqGrpBy.Text = "Open " + Application["apprequestterm"] + "s by:";
        lbReqGrpBy2.Text = "Open " + Application["apprequestterm"] + "s by:";
        lbReqGrpBy3.Text = "Open " + Application["apprequestterm"] + "s by:";
        lbReqGrpBy4.Text = "Open " + Application["apprequestterm"] + "s by:";
        lbReqClass.Text = Application["apprequestterm"] + " Class";
        lbReqClass2.Text = Application["apprequestterm"] + " Class";
        lbReqClass3.Text = Application["apprequestterm"] + " Class";
        lbReqClass4.Text = Application["apprequestterm"] + " Class";

        // Each dropdown gets its own DropDownItem instance, and its first entry is "All" with
        // value "all". That value is the exact string the chart loaders and click handlers test to
        // leave out the class filter.
        DropDownItem itm = new DropDownItem("All", "all");
        ddReqClass.Items.Add(itm);
        itm = new DropDownItem("All", "all");
        ddReqClass2.Items.Add(itm);
        itm = new DropDownItem("All", "all");
        ddReqClass3.Items.Add(itm);
        itm = new DropDownItem("All", "all");
        ddReqClass4.Items.Add(itm);

        // Class rows are appended after "All" in the order returned, with sys_requestclass_desc as
        // text and sys_requestclass_id as value. The id is what later reaches the data layer and
        // the @sys_requestclass_id parameter. With no rows, each dropdown holds only "All".
        DataSet ds2 = LibReqClassBR.GetReqClassList();
        if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds2.Tables[0].Rows)
            {
                itm = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass.Items.Add(itm);
                itm = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass2.Items.Add(itm);
                itm = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass3.Items.Add(itm);
                itm = new DropDownItem(dr["sys_requestclass_desc"].ToString(), dr["sys_requestclass_id"].ToString());
                ddReqClass4.Items.Add(itm);
            }
        }
        // Index 0 is always the "All" entry, so every chart starts with no class filter until a
        // saved index from Session replaces it below.
        ddReqClass.SelectedItemIndex = 0;
        ddReqClass2.SelectedItemIndex = 0;
        ddReqClass3.SelectedItemIndex = 0;
        ddReqClass4.SelectedItemIndex = 0;


        // Builds chart 1's grouping list. The company item appears only when appcompanylevel is
        // "true", and it shifts every later item. With it the order is user, usergroup, company,
        // site, dept, priority, status (indexes 0 to 6); without it, site becomes 2 and status 5.
        // The item values are the keys the loaders and click handlers switch on.
        itm = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy.Items.Add(itm);
        itm = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy.Items.Add(itm);
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            itm = new DropDownItem(Application["appcompanyterm"].ToString(), "company");
            ddReqGrpBy.Items.Add(itm);
        }
        itm = new DropDownItem(Application["appsiteterm"].ToString(), "site");
        ddReqGrpBy.Items.Add(itm);
        itm = new DropDownItem("Department", "dept");
        ddReqGrpBy.Items.Add(itm);
        itm = new DropDownItem(Application["apppriorityterm"].ToString(), "priority");
        ddReqGrpBy.Items.Add(itm);
        itm = new DropDownItem("Status", "status");
        ddReqGrpBy.Items.Add(itm);
        // Index 0 is the user grouping in both layouts, because the optional company item comes
        // after it.
        ddReqGrpBy.SelectedItemIndex = 0;


        // Chart 2 gets the same item list, built again with new items so that no DropDownItem is
        // shared between dropdowns.
        itm = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy2.Items.Add(itm);
        itm = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy2.Items.Add(itm);
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            itm = new DropDownItem(Application["appcompanyterm"].ToString(), "company");
            ddReqGrpBy2.Items.Add(itm);
        }
        itm = new DropDownItem(Application["appsiteterm"].ToString(), "site");
        ddReqGrpBy2.Items.Add(itm);
        itm = new DropDownItem("Department", "dept");
        ddReqGrpBy2.Items.Add(itm);
        itm = new DropDownItem(Application["apppriorityterm"].ToString(), "priority");
        ddReqGrpBy2.Items.Add(itm);
        itm = new DropDownItem("Status", "status");
        ddReqGrpBy2.Items.Add(itm);
        // Index 1 is usergroup whether or not the company item is present, so chart 2 defaults to
        // grouping by user group.
        ddReqGrpBy2.SelectedItemIndex = 1;


        // Chart 3's list, built the same way as the two above.
        itm = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy3.Items.Add(itm);
        itm = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy3.Items.Add(itm);
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            itm = new DropDownItem(Application["appcompanyterm"].ToString(), "company");
            ddReqGrpBy3.Items.Add(itm);
        }
        itm = new DropDownItem(Application["appsiteterm"].ToString(), "site");
        ddReqGrpBy3.Items.Add(itm);
        itm = new DropDownItem("Department", "dept");
        ddReqGrpBy3.Items.Add(itm);
        itm = new DropDownItem(Application["apppriorityterm"].ToString(), "priority");
        ddReqGrpBy3.Items.Add(itm);
        itm = new DropDownItem("Status", "status");
        ddReqGrpBy3.Items.Add(itm);
        // Charts 3 and 4 select their defaults by value rather than by index, because priority and
        // status sit one place further down when the company item is present. Chart 3 defaults to
        // priority and chart 4 to status.
        ddReqGrpBy3.SelectedValue = "priority";

        // Chart 4's list, again identical in content and order to the other three.
        itm = new DropDownItem(Application["appuserterm"].ToString(), "user");
        ddReqGrpBy4.Items.Add(itm);
        itm = new DropDownItem(Application["appuserterm"].ToString() + " Group", "usergroup");
        ddReqGrpBy4.Items.Add(itm);
        if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
        {
            itm = new DropDownItem(Application["appcompanyterm"].ToString(), "company");
            ddReqGrpBy4.Items.Add(itm);
        }
        itm = new DropDownItem(Application["appsiteterm"].ToString(), "site");
        ddReqGrpBy4.Items.Add(itm);
        itm = new DropDownItem("Department", "dept");
        ddReqGrpBy4.Items.Add(itm);
        itm = new DropDownItem(Application["apppriorityterm"].ToString(), "priority");
        ddReqGrpBy4.Items.Add(itm);
        itm = new DropDownItem("Status", "status");
        ddReqGrpBy4.Items.Add(itm);
        ddReqGrpBy4.SelectedValue = "status";

        // Restores each grouping dropdown from the index the ValueChanged handlers saved. Values
        // pass through ToString and IsNumeric before int.Parse, so an absent or non-numeric entry
        // leaves the default in place. The saved numbers are positions, so they point at the same
        // items only while appcompanylevel and the class list stay as they were when the index was
        // saved.
        if (Session["DshReqByInx"] != null)
        {
            String sv = Session["DshReqByInx"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqGrpBy.SelectedItemIndex = int.Parse(sv);
        }
        if (Session["DshReqByInx2"] != null)
        {
            String sv = Session["DshReqByInx2"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqGrpBy2.SelectedItemIndex = int.Parse(sv);
        }
        if (Session["DshReqByInx3"] != null)
        {
            String sv = Session["DshReqByInx3"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqGrpBy3.SelectedItemIndex = int.Parse(sv);
        }
        if (Session["DshReqByInx4"] != null)
        {
            String sv = Session["DshReqByInx4"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqGrpBy4.SelectedItemIndex = int.Parse(sv);
        }
        // The shown handlers save class indexes only when a grouping dropdown changes, together
        // with that grouping. A chart's class choice is therefore restored here only after its
        // grouping has been changed in this session.
        if (Session["DshReqClassInx"] != null)
        {
            String sv = Session["DshReqClassInx"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqClass.SelectedItemIndex = int.Parse(sv);
        }
        if (Session["DshReqClassInx2"] != null)
        {
            String sv = Session["DshReqClassInx2"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqClass2.SelectedItemIndex = int.Parse(sv);
        }
        if (Session["DshReqClassInx3"] != null)
        {
            String sv = Session["DshReqClassInx3"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqClass3.SelectedItemIndex = int.Parse(sv);
        }
        if (Session["DshReqClassInx4"] != null)
        {
            String sv = Session["DshReqClassInx4"].ToString();
            if (LayUtil.IsNumeric(sv)) ddReqClass4.SelectedItemIndex = int.Parse(sv);
        }


        // The count panel reads controls from fixed ebMain positions: group 0 holds the signed-in
        // user's counts, group 1 the request-wide open counts and group 2 the daily statistics,
        // each inside the template of its first item. FindControl returns null for an ID absent
        // from that template, and the cast then leads to a NullReferenceException on .Text, so
        // these IDs must stay in the markup.
        Label lb = (Label)ebMain.Groups[0].Items[0].FindControl("lbMyAssgnReq");
        lb.Text = "My Assigned " + Application["apprequestterm"] + "s";

        HyperLink hl = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyAssgnReq");
        // The count becomes the link text, and the link gets a NavigateUrl only when that text is
        // not "0". A zero count therefore renders as plain text with nothing to follow. This link
        // passes the user name as user=, while the owned count below passes it as owned=.
        hl.Text = RequestDA.GetUserOpenReqCnt(Session["User"].ToString()).ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&user=" + Session["User"];

        lb = (Label)ebMain.Groups[0].Items[0].FindControl("lbMyOwnedReq");
        lb.Text = "My Owned " + Application["apprequestterm"] + "s";

        hl = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyOwnedReq");
        hl.Text = RequestDA.GetUserOwnedOpenReqCnt(Session["User"].ToString()).ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&owned=" + Session["User"];

        lb = (Label)ebMain.Groups[0].Items[0].FindControl("lbMyTask");
        lb.Text = "My " + Application["appactionterm"] + "s";

        hl = (HyperLink)ebMain.Groups[0].Items[0].FindControl("hlMyTask");
        // The task count links to UserTask.aspx, not UserRequest.aspx, still passing the user name
        // as user=.
        hl.Text = RequestDA.GetUserOpenActionCnt(Session["User"].ToString()).ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserTask.aspx?dashborad=true&user=" + Session["User"];

        // Group 1's header follows the request term too, for example "Tickets" when the term is
        // "Ticket".
        ebMain.Groups[1].Text = Application["apprequestterm"] + "s";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbAllOpenReq");
        lb.Text = "All Open " + Application["apprequestterm"] + "s";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlAllOpenReq");
        // From here on the counts are not tied to the signed-in user. Each link names its filter
        // through a status= value instead.
        hl.Text = RequestDA.GetOpenReqCnt().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&status=open";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbUnAssgnReq");
        lb.Text = "Unassigned " + Application["apprequestterm"] + "s";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlUnAssgnReq");
        hl.Text = RequestDA.GetUnassignedReqCnt().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&status=unassigned";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbMissResp");
        lb.Text = "Missed Response " + Application["apprequestterm"] + "s";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlMissResp");
        hl.Text = RequestDA.GetMissResponseReqCnt().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&status=missresponse";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbOnHoldReq");
        lb.Text = Application["apprequestterm"] + "s on Hold";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlOnHoldReq");
        hl.Text = RequestDA.GetReqCntByHold().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&status=hold";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbOutSLA");
        lb.Text = Application["apprequestterm"] + "s Outside SLA";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlOutSLA");
        hl.Text = RequestDA.GetReqByOutSLACnt().ToString();
        // The escalation links differ only in their escl value. Outside SLA passes 4, and the
        // level 3, 2 and 1 counts below pass their own level number.
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=4";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbReqL3");
        lb.Text = Application["apprequestterm"] + "s at Level 3";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlReqL3");
        hl.Text = RequestDA.GetReqByLevel3Cnt().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=3";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbReqL2");
        lb.Text = Application["apprequestterm"] + "s at Level 2";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlReqL2");
        hl.Text = RequestDA.GetReqByLevel2Cnt().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=2";

        lb = (Label)ebMain.Groups[1].Items[0].FindControl("lbReqL1");
        lb.Text = Application["apprequestterm"] + "s at Level 1";

        hl = (HyperLink)ebMain.Groups[1].Items[0].FindControl("hlReqL1");
        hl.Text = RequestDA.GetReqByLevel1Cnt().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&escl=1";


        // Group 2's header is fixed text and does not use any configured term.
        ebMain.Groups[2].Text = "System Stats";

        lb = (Label)ebMain.Groups[2].Items[0].FindControl("lbTDLogReq");
        lb.Text = Application["apprequestterm"] + "s Logged Today";

        hl = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlTDLogReq");
        hl.Text = RequestDA.GetTDLogReqCnt().ToString();
        // Today's logged and closed links differ only in action=log versus action=close, both with
        // today=true.
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&action=log&today=true";

        lb = (Label)ebMain.Groups[2].Items[0].FindControl("lbTDClsReq");
        lb.Text = Application["apprequestterm"] + "s Closed Today";

        hl = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlTDClsReq");
        hl.Text = RequestDA.GetTDClsReqCnt().ToString();
        if (hl.Text != "0") hl.NavigateUrl = "UserRequest.aspx?dashborad=true&action=close&today=true";

        lb = (Label)ebMain.Groups[2].Items[0].FindControl("lbAvrReq");
        lb.Text = "Average Daily " + Application["apprequestterm"] + "s past 30 days";

        // The window runs from midnight thirty days ago to the current moment, because .Date
        // strips the time from dt1 only. At 15:00, for example, dt1 is 00:00 thirty days earlier
        // and dt2 is 15:00 today, so the span is thirty full days plus today's part. The 30 is
        // passed to the count query alongside the two times, and this count gets no link.
        DateTime dt2 = System.DateTime.Now;
        DateTime dt1 = dt2.AddDays(-30).Date;

        hl = (HyperLink)ebMain.Groups[2].Items[0].FindControl("hlAvrReq");
        hl.Text = RequestDA.GetReqLoggedCnt(dt1, dt2, 30).ToString();
        // Every chart's tooltip becomes a custom string whose only content is the <MY_VALUE>
        // token. Each loader registers a renderer under the key "MY_VALUE" in that chart's
        // LabelHash, and that renderer supplies the token's text. These tooltip settings are made
        // only on the first GET.
        chartReq.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        chartReq2.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        chartReq3.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        chartReq4.Tooltips.Format = Infragistics.UltraChart.Shared.Styles.TooltipStyle.Custom;
        chartReq.Tooltips.FormatString = "<MY_VALUE>";
        chartReq2.Tooltips.FormatString = "<MY_VALUE>";
        chartReq3.Tooltips.FormatString = "<MY_VALUE>";
        chartReq4.Tooltips.FormatString = "<MY_VALUE>";
        // Rebuilds the pie label fonts of charts 3 and 4 from their current font with
        // FontStyle.Regular. This keeps the family and size but drops any bold or italic.
        chartReq3.PieChart.Labels.Font = new Font(chartReq3.PieChart.Labels.Font, FontStyle.Regular);
        chartReq4.PieChart.Labels.Font = new Font(chartReq4.PieChart.Labels.Font, FontStyle.Regular);

        LayUtil.SetFont(form1, Application);

    }


    /// <summary>
    /// Saves chart 1's grouping and class indexes, then redirects to DashboardR.aspx. Page_Load has
    /// already bound the charts with the new grouping on this postback. The redirect turns that
    /// into a fresh GET, on which InitCtrl, when it is this class serving the page, restores both
    /// dropdowns from these keys. Response.Redirect ends the request here.
    /// </summary>
    protected void ddReqGrpBy_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {

        Session["DshReqByInx"] = ddReqGrpBy.SelectedItemIndex;
        Session["DshReqClassInx"] = ddReqClass.SelectedItemIndex;
        Response.Redirect("DashboardR.aspx");
    }

    /// <summary>
    /// Same as chart 1's handler, but for chart 2, with keys suffixed "2" so each chart keeps its
    /// own saved choice.
    /// </summary>
    protected void ddReqGrpBy2_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        Session["DshReqByInx2"] = ddReqGrpBy2.SelectedItemIndex;
        Session["DshReqClassInx2"] = ddReqClass2.SelectedItemIndex;
        Response.Redirect("DashboardR.aspx");
    }

    /// <summary>
    /// Chart 3's version, using the keys suffixed "3".
    /// </summary>
    protected void ddReqGrpBy3_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        Session["DshReqByInx3"] = ddReqGrpBy3.SelectedItemIndex;
        Session["DshReqClassInx3"] = ddReqClass3.SelectedItemIndex;
        Response.Redirect("DashboardR.aspx");
    }
    /// <summary>
    /// Chart 4's version, using the keys suffixed "4".
    /// </summary>
    protected void ddReqGrpBy4_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        Session["DshReqByInx4"] = ddReqGrpBy4.SelectedItemIndex;
        Session["DshReqClassInx4"] = ddReqClass4.SelectedItemIndex;
        Response.Redirect("DashboardR.aspx");
    }


    /// <summary>
    /// Binds one chart to open-request counts grouped by dd's value and, unless dd2 is "all",
    /// limited to the class id in dd2. The switch picks the DashboardDA query and the column whose
    /// values feed the tooltip renderer. ds must come back non-null with at least one table,
    /// because ds.Tables[0] is read below without a check.
    /// </summary>
    private void LoadReqChart(UltraChart chart, WebDropDown dd, WebDropDown dd2)
    {


        String cmd = dd.SelectedValue;
        String cmd2 = dd2.SelectedValue;
        DataSet ds = null;
        Hashtable ht = new Hashtable();



        // The two switches match case for case. The second one only adds cmd2 as the class id
        // argument to each query.
        if (cmd2 == "all")
        {
            switch (cmd)
            {
                case "user":
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
                case "usergroup":
                    ds = DashboardDA.GetReqByUserGrp();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_analgroup"));
                    break;
                case "dept":
                    ds = DashboardDA.GetReqByDept();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_eclient_id"));
                    break;
                case "site":
                    ds = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_siteid"));
                    break;
                case "priority":
                    ds = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_priority_id"));
                    break;
                case "status":
                    ds = DashboardDA.GetReqByStatus();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_status"));
                    break;
                case "company":
                    ds = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_company_id"));
                    break;
                // Any grouping value not listed above, including an empty one, is charted by user,
                // so the chart always gets a data set.
                default:
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
            }
        }
        else
        {
            switch (cmd)
            {
                case "user":
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
                case "usergroup":
                    ds = DashboardDA.GetReqByUserGrp(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_analgroup"));
                    break;
                case "dept":
                    ds = DashboardDA.GetReqByDept(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_eclient_id"));
                    break;
                case "site":
                    ds = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_siteid"));
                    break;
                case "priority":
                    ds = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_priority_id"));
                    break;
                case "status":
                    ds = DashboardDA.GetReqByStatus(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_status"));
                    break;
                case "company":
                    ds = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_company_id"));
                    break;
                default:
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
            }
        }



        // Colours are set only when appcolorscheme is exactly "true". Otherwise this method leaves
        // the chart's colour model as it already was.
        chart.LabelHash = ht;
        if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
        {


            // Per-user colours apply only to the user grouping, where each bar takes its user's
            // sys_color or the default. The default is Green unless appuserdefcolor has a value,
            // which LayUtil.GetColorFrmStr converts.
            if (cmd == "user")
            {
                Color color = Color.Green;
                String sColor = SysDA.GetSettingValue("appuserdefcolor", Application);
                if (sColor != "") color = LayUtil.GetColorFrmStr(sColor);

                // hc maps every user name from UserDA.GetUsers to a Color, and an empty sys_color
                // maps to the default. The Hashtable indexer returns null for a name it does not
                // hold, and the loop below treats that as the default too.
                Hashtable hc = new Hashtable();
                DataSet dc = UserDA.GetUsers();
                if (dc != null && dc.Tables.Count > 0 && dc.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dc.Tables[0].Rows)
                    {
                        String sCHtml = dr["sys_color"].ToString();
                        if (sCHtml == "")
                            hc[dr["sys_username"].ToString()] = color;
                        else
                            hc[dr["sys_username"].ToString()] = LayUtil.GetColorFrmStr(sCHtml);
                    }
                }


                // Palette entries follow ds row order one for one, so the nth bar gets the nth
                // colour. For example, rows u1, u2 and a label absent from hc, with only u2 having
                // a sys_color, give [default, u2's colour, default].
                Color[] cCa = new Color[ds.Tables[0].Rows.Count];
                int iNCC = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    String unm = dr["sys_username"].ToString();
                    if (hc[unm] == null)
                        cCa[iNCC] = color;
                    else
                        cCa[iNCC] = (Color)hc[unm];
                    iNCC++;
                }


                // CustomLinear with CustomPalette makes the chart take these colours in order
                // rather than from a begin-to-end range.
                chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
                chart.ColorModel.CustomPalette = cCa;
            }
            else
            {
                // Groupings other than user take a Pink-to-DarkRed range instead of the per-user
                // palette.
                chart.ColorModel.ColorBegin = Color.Pink;
                chart.ColorModel.ColorEnd = Color.DarkRed;
            }
        }

        {
            // The Y-axis step is a tenth of the largest CountOfOpen, by integer division. A
            // maximum of 57 gives 5, and any maximum under 10 gives 0. Non-numeric counts are
            // skipped in this loop.
            int iMaxCnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                String cntStr = dr["CountOfOpen"].ToString();
                if (LayUtil.IsNumeric(cntStr))
                {
                    int cnt = int.Parse(cntStr);
                    if (cnt > iMaxCnt) iMaxCnt = cnt;
                }
            }
            chart.Axis.Y.TickmarkInterval = iMaxCnt / 10;
            chart.DataSource = ds;
            chart.DataBind();
        }
       
    }

    /// <summary>
    /// Uses the same query choice as LoadReqChart. When appcolorscheme is "true" and the grouping
    /// is user, it reshapes the rows into a one-row table with one column per user who has open
    /// requests, so each user becomes a separately coloured column. The chart is bound to dt, which
    /// is ds.Tables[0] unless that reshaping happened.
    /// </summary>
    private void LoadReqChart2(UltraChart chart, WebDropDown dd, WebDropDown dd2)
    {

        String cmd = dd.SelectedValue;
        String cmd2 = dd2.SelectedValue;
        DataSet ds = null;
        Hashtable ht = new Hashtable();

        if (cmd2 == "all")
        {
            switch (cmd)
            {
                case "user":
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    // With per-user colours on, the renderer is left out here and added after the
                    // reshaping instead. Hashtable.Add throws on a duplicate key, so registering
                    // "MY_VALUE" in both places would fail.
                    if (SysDA.GetSettingValue("appcolorscheme", Application) != "true")
                        ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
                case "usergroup":
                    ds = DashboardDA.GetReqByUserGrp();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_analgroup"));
                    break;
                case "dept":
                    ds = DashboardDA.GetReqByDept();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_eclient_id"));
                    break;
                case "site":
                    ds = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_siteid"));
                    break;
                case "priority":
                    ds = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_priority_id"));
                    break;
                case "status":
                    ds = DashboardDA.GetReqByStatus();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_status"));
                    break;
                case "company":
                    ds = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_company_id"));
                    break;
                // The fallback still registers its renderer here, because the reshaping below runs
                // only when cmd is exactly "user".
                default:
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
            }
        }
        else
        {
            switch (cmd)
            {
                // The class-filtered user case skips the renderer under the same condition, for
                // the same duplicate-key reason.
                case "user":
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), cmd2);
                    if (SysDA.GetSettingValue("appcolorscheme", Application) != "true")
                        ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
                case "usergroup":
                    ds = DashboardDA.GetReqByUserGrp(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_analgroup"));
                    break;
                case "dept":
                    ds = DashboardDA.GetReqByDept(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_eclient_id"));
                    break;
                case "site":
                    ds = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_siteid"));
                    break;
                case "priority":
                    ds = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_priority_id"));
                    break;
                case "status":
                    ds = DashboardDA.GetReqByStatus(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_status"));
                    break;
                case "company":
                    ds = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_company_id"));
                    break;
                default:
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
            }
        }

        chart.LabelHash = ht;
        // dt starts as the query's own table; only the per-user branch below replaces it.
        DataTable dt = ds.Tables[0];
        if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
        {


            if (cmd == "user")
            {
                Color color = Color.Green;
                String sColor = SysDA.GetSettingValue("appuserdefcolor", Application);
                if (sColor != "") color = LayUtil.GetColorFrmStr(sColor);

                Hashtable hc = new Hashtable();
                DataSet dc = UserDA.GetUsers();
                if (dc != null && dc.Tables.Count > 0 && dc.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dc.Tables[0].Rows)
                    {
                        String sCHtml = dr["sys_color"].ToString();
                        if (sCHtml == "")
                            hc[dr["sys_username"].ToString()] = color;
                        else
                            hc[dr["sys_username"].ToString()] = LayUtil.GetColorFrmStr(sCHtml);
                    }
                }


                // cCa is sized for every row in ds, but only users with a positive count get an
                // entry. Entries past the last one filled keep the default Color value.
                Color[] cCa = new Color[ds.Tables[0].Rows.Count];
                int iNCC = 0;
                // First pass: each user whose CountOfOpen parses to more than 0 gets a palette
                // entry and an int column named after the user. Rows with zero or non-numeric
                // counts get neither.
                dt = new DataTable();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    String cntStr = dr["CountOfOpen"].ToString();
                    if (LayUtil.IsNumeric(cntStr))
                    {
                        int cnt = int.Parse(cntStr);
                        if (cnt > 0)
                        {
                            String unm = dr["sys_username"].ToString();
                            if (hc[unm] == null)
                                cCa[iNCC] = color;
                            else
                                cCa[iNCC] = (Color)hc[unm];
                            iNCC++;
                            // Adding a column whose name already exists throws, so this step needs
                            // the user names in ds to be distinct.
                            dt.Columns.Add(unm,typeof(int));
                        }
                    }
                }


                chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
                chart.ColorModel.CustomPalette = cCa;

                // Second pass: fills a single new row with the kept counts. It applies the same
                // IsNumeric and greater-than-zero tests, so column n and colour n belong to the
                // same user. For example, rows (u1, 5), (u2, 0), (u3, 3) give columns u1 and u3,
                // one row [5, 3], and palette entries 0 and 1 filled.
                DataRow drN = dt.NewRow();
                iNCC = 0;
                for (int i=0;i<ds.Tables[0].Rows.Count;i++)
                {
                    DataRow dr = ds.Tables[0].Rows[i];
                    {
                        String cntStr = dr["CountOfOpen"].ToString();
                        if (LayUtil.IsNumeric(cntStr))
                        {
                            int cnt = int.Parse(cntStr);
                            if (cnt > 0)
                            {
                                drN[iNCC] = cnt;
                                iNCC++;
                            }
                        }
                    }
                }
                dt.Rows.Add(drN);
                // Axis labels are shown and series labels hidden, because after reshaping the user
                // names are column names, not row values.
                chart.Axis.X.Labels.Visible = true;
                chart.Axis.X.Labels.SeriesLabels.Visible = false;
                DataSet ds2 = new DataSet(); ds2.Tables.Add(dt);
                // The renderer is registered only now, over ds2, which wraps the reshaped table,
                // with the column name sys_usernamecolumn.
                ht.Add("MY_VALUE", new MyLabelRenderer(ds2, "sys_usernamecolumn"));

            }
            else
            {
                // Groupings other than user keep the unreshaped rows, so series labels are shown
                // instead of axis labels, with the Pink-to-DarkRed range.
                chart.ColorModel.ColorBegin = Color.Pink;
                chart.ColorModel.ColorEnd = Color.DarkRed;
                chart.Axis.X.Labels.Visible = false;
                chart.Axis.X.Labels.SeriesLabels.Visible = true;
            }
        }
        else
        {
            // With appcolorscheme off, every grouping, user included, is drawn unreshaped in the
            // same way.
            chart.ColorModel.ColorBegin = Color.Pink;
            chart.ColorModel.ColorEnd = Color.DarkRed;
            chart.Axis.X.Labels.Visible = false;
            chart.Axis.X.Labels.SeriesLabels.Visible = true;
        }
        {
            // The step is taken from ds even when dt was reshaped; counts of zero left out of dt
            // cannot change the maximum anyway. Each CountOfOpen is parsed without an IsNumeric
            // check, so a DBNull, which gives "", throws FormatException.
            int iMaxCnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int cnt = int.Parse(dr["CountOfOpen"].ToString());
                if (cnt > iMaxCnt) iMaxCnt = cnt;
            }
            chart.Axis.Y.TickmarkInterval = iMaxCnt / 10;

            // Binds dt: either the query's own table or, in the per-user case, the reshaped
            // one-row table.
            chart.DataSource = dt;
            chart.DataBind();
        }

    }






    /// <summary>
    /// Serves charts 3 and 4, whose labels InitCtrl sets to a regular-weight pie font. It follows
    /// LoadReqChart in its query choice, tooltip renderer, per-user palette for the user grouping
    /// and gradient otherwise. It differs only in the max-count loop at the end.
    /// </summary>
    private void LoadReqChart34(UltraChart chart, WebDropDown dd, WebDropDown dd2)
    {
        String cmd = dd.SelectedValue;
        String cmd2 = dd2.SelectedValue;
        DataSet ds = null;
        Hashtable ht = new Hashtable();


        if (cmd2 == "all")
        {
            switch (cmd)
            {
                case "user":
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
                case "usergroup":
                    ds = DashboardDA.GetReqByUserGrp();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_analgroup"));
                    break;
                case "dept":
                    ds = DashboardDA.GetReqByDept();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_eclient_id"));
                    break;
                case "site":
                    ds = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_siteid"));
                    break;
                case "priority":
                    ds = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_priority_id"));
                    break;
                case "status":
                    ds = DashboardDA.GetReqByStatus();
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_status"));
                    break;
                case "company":
                    ds = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_company_id"));
                    break;
                default:
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString());
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
            }
        }
        else
        {
            switch (cmd)
            {
                case "user":
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
                case "usergroup":
                    ds = DashboardDA.GetReqByUserGrp(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_analgroup"));
                    break;
                case "dept":
                    ds = DashboardDA.GetReqByDept(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_eclient_id"));
                    break;
                case "site":
                    ds = DashboardDA.GetReqBySite(Application["appsiteterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_siteid"));
                    break;
                case "priority":
                    ds = DashboardDA.GetReqByPriority(Application["apppriorityterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_priority_id"));
                    break;
                case "status":
                    ds = DashboardDA.GetReqByStatus(cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_status"));
                    break;
                case "company":
                    ds = DashboardDA.GetReqByCompany(Application["appcompanyterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_company_id"));
                    break;
                default:
                    ds = DashboardDA.GetReqByUser(Application["appuserterm"].ToString(), cmd2);
                    ht.Add("MY_VALUE", new MyLabelRenderer(ds, "sys_username"));
                    break;
            }
        }



        chart.LabelHash = ht;
        if (SysDA.GetSettingValue("appcolorscheme", Application) == "true")
        {


            if (cmd == "user")
            {
                Color color = Color.Green;
                String sColor = SysDA.GetSettingValue("appuserdefcolor", Application);
                if (sColor != "") color = LayUtil.GetColorFrmStr(sColor);

                Hashtable hc = new Hashtable();
                DataSet dc = UserDA.GetUsers();
                if (dc != null && dc.Tables.Count > 0 && dc.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dc.Tables[0].Rows)
                    {
                        String sCHtml = dr["sys_color"].ToString();
                        if (sCHtml == "")
                            hc[dr["sys_username"].ToString()] = color;
                        else
                            hc[dr["sys_username"].ToString()] = LayUtil.GetColorFrmStr(sCHtml);
                    }
                }


                // As in LoadReqChart, there is one colour per ds row in row order, with the
                // default for any name hc does not hold.
                Color[] cCa = new Color[ds.Tables[0].Rows.Count];
                int iNCC = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    String unm = dr["sys_username"].ToString();
                    if (hc[unm] == null)
                        cCa[iNCC] = color;
                    else
                        cCa[iNCC] = (Color)hc[unm];
                    iNCC++;
                }


                chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
                chart.ColorModel.CustomPalette = cCa;
            }
            else
            {
                chart.ColorModel.ColorBegin = Color.Pink;
                chart.ColorModel.ColorEnd = Color.DarkRed;
            }
        }

        {
            // Counts are parsed without LoadReqChart's IsNumeric check, so every CountOfOpen must
            // hold an integer or int.Parse throws FormatException. The step is again the maximum
            // over 10 by integer division; a maximum of 23 gives 2.
            int iMaxCnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int cnt = int.Parse(dr["CountOfOpen"].ToString());
                if (cnt > iMaxCnt) iMaxCnt = cnt;
            }
            chart.Axis.Y.TickmarkInterval = iMaxCnt / 10;
            chart.DataSource = ds;
            chart.DataBind();
        }

    }

    /// <summary>
    /// Turns a click on a chart element into a request search. It reads the clicked row label and
    /// builds a JOIN or WHERE fragment that picks open requests with that group value and, when a
    /// class is chosen, that class. It stores the SqlCommand in Session["ReqDashboardCmd"] and
    /// redirects to UserRequest.aspx with srchcmd=true. The text has no SELECT or FROM and
    /// qualifies columns with request, so it is a fragment to append to a query over that table.
    /// </summary>
    protected void chartReq1_ChartDataClicked(object sender, ChartDataEventArgs e)
    {
        UltraChart chart = (UltraChart)sender;
        String cmd1 = "";
        String cmd2 = "";
        // Works for any of the four charts, dispatching on the sender's ID. If the ID matches
        // none, cmd1 and cmd2 stay "", which leads into the class-filtered branch and its default
        // case with an empty class id.
        if (chart.ID == "chartReq")
        {
            cmd1 = ddReqGrpBy.SelectedValue;
            cmd2 = ddReqClass.SelectedValue;
        }
        else if (chart.ID == "chartReq2")
        {
            cmd1 = ddReqGrpBy2.SelectedValue;
            cmd2 = ddReqClass2.SelectedValue;
        }
        else if (chart.ID == "chartReq3")
        {
            cmd1 = ddReqGrpBy3.SelectedValue;
            cmd2 = ddReqClass3.SelectedValue;
        }
        else if (chart.ID == "chartReq4")
        {
            cmd1 = ddReqGrpBy4.SelectedValue;
            cmd2 = ddReqClass4.SelectedValue;
        }

        // The row label is the group value shown for the clicked element, such as a user, group or
        // status name. Apart from the "No ..." labels, it becomes the parameter value unchanged.
        String val = e.RowLabel;

       

        // Appended to every filter: it keeps only requests whose sys_requeststatus is the id of a
        // status row with sys_suspend not equal to 2. As a subquery on status it needs no join, so
        // the same string fits every case.
        String cmdS = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        SqlCommand cmd = new SqlCommand();
       
        cmd.CommandType = CommandType.Text;


        // cmd2 "all" means no class filter. Any other value is a sys_requestclass_id, and every
        // text in the second switch carries a matching @sys_requestclass_id condition.
        if (cmd2 == "all")
        {
            switch (cmd1)
            {
                case "user":
                    // A label equal to "No " plus the user term selects unassigned requests, those
                    // with NULL or empty sys_assignedto, and takes no parameter. Any other label
                    // is matched exactly through @strDUser. With appuserterm "Analyst", clicking
                    // "No Analyst" gives " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND
                    // " followed by the status subquery.
                    if (val == "No "+Application["appuserterm"])
                    {
                        cmd.CommandText = " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText =" WHERE sys_assignedto=@strDUser AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDUser";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "usergroup":
                    // The group case tests the fixed text "No Group", which does not come from any
                    // configured term, unlike the user, site, priority and company cases.
                    if (val == "No Group")
                    {
                        cmd.CommandText = " WHERE (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_assignedtoanalgroup=@strGrp AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strGrp";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "dept":
                    // The no-department text uses a LEFT JOIN, so it keeps requests with no end
                    // user, with no matching euser row, or with an empty sys_eclient_id. A named
                    // department uses an INNER JOIN and must equal euser.sys_eclient_id exactly.
                    if (val == "No Department")
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDept";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "site":
                    // For example, with appsiteterm "Location", a click on "No Location" selects
                    // requests whose sys_siteid is NULL or empty. A click on "North" binds "North"
                    // to @strSite against request.sys_siteid.
                    if (val == "No " + Application["appsiteterm"])
                    {
                        cmd.CommandText = " WHERE (sys_siteid IS NULL OR sys_siteid='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE request.sys_siteid=@strSite AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strSite";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                // The loader labels priority bars from sys_priority_id, and this compares the
                // clicked label with request.sys_requestpriority exactly, so both must hold the
                // same form of value.
                case "priority":
                    if (val == "No " + Application["apppriorityterm"])
                    {
                        cmd.CommandText = " WHERE (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE request.sys_requestpriority=@strPriority AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strPriority";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "status":
                    // Status has no "No ..." branch. The label is matched against
                    // status.sys_status through an INNER JOIN, so only requests whose status id
                    // has a row in status can match.
                    cmd.CommandText =" INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND " + cmdS;
                    SqlParameter param2 = new SqlParameter();
                    param2.ParameterName = "@strStatus";
                    param2.Direction = ParameterDirection.Input;
                    param2.Value = val;
                    cmd.Parameters.Add(param2);
                    break;
                case "company":
                    // Company works like department but on euser.sys_company_id. Its label test
                    // uses appcompanyterm, the same term that named the company grouping item in
                    // InitCtrl.
                    if (val == "No " + Application["appcompanyterm"])
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_company_id=@strCom AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strCom";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                // Unknown groupings match by assignee like the user case, but without the
                // unassigned branch. This mirrors the loaders' fallback to the user query.
                default:
                    cmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + cmdS;
                    SqlParameter param3 = new SqlParameter();
                    param3.ParameterName = "@strDUser";
                    param3.Direction = ParameterDirection.Input;
                    param3.Value = val;
                    cmd.Parameters.Add(param3);
                    break;
            }
        }
        else
        {
            // The same cases as above, each adding sys_requestclass_id=@sys_requestclass_id. In
            // the JOIN cases that condition comes after the join's own test.
            switch (cmd1)
            {
                case "user":
                    if (val == "No "+Application["appuserterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedto IS NULL OR sys_assignedto='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDUser";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "usergroup":
                    if (val == "No Group")
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedtoanalgroup=@strGrp AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strGrp";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "dept":
                    if (val == "No Department")
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDept";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "site":
                    if (val == "No " + Application["appsiteterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_siteid IS NULL OR sys_siteid='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_siteid=@strSite AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strSite";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "priority":
                    if (val == "No " + Application["apppriorityterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_requestpriority=@strPriority AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strPriority";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "status":
                    cmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    SqlParameter param3 = new SqlParameter();
                    param3.ParameterName = "@strStatus";
                    param3.Direction = ParameterDirection.Input;
                    param3.Value = val;
                    cmd.Parameters.Add(param3);
                    break;
                case "company":
                    if (val == "No " + Application["appcompanyterm"])
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_company_id=@strCom AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strCom";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                default:
                    cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + cmdS;
                    SqlParameter param4 = new SqlParameter();
                    param4.ParameterName = "@strDUser";
                    param4.Direction = ParameterDirection.Input;
                    param4.Value = val;
                    cmd.Parameters.Add(param4);
                    break;
            }

            // Added once after the switch, because every text in this branch refers to
            // @sys_requestclass_id. For example, with priority grouping and class id "7", clicking
            // "High" gives " WHERE sys_requestclass_id=@sys_requestclass_id AND
            // request.sys_requestpriority=@strPriority AND " plus the subquery, with @strPriority
            // "High" and @sys_requestclass_id "7".
            cmd.Parameters.AddWithValue("@sys_requestclass_id",cmd2);
        }
        // The command object, with its text and parameters, is stored under one Session key, so a
        // later click replaces an earlier one. Response.Redirect then ends this request.
        Session["ReqDashboardCmd"] = cmd;
        Response.Redirect("UserRequest.aspx?dashborad=true&&srchcmd=true");
    }
    /// <summary>
    /// Behaves like chartReq1_ChartDataClicked except for the user grouping when appcolorscheme is
    /// "true". In that case LoadReqChart2 binds a single row whose columns are user names, so the
    /// clicked user arrives in e.ColumnLabel rather than e.RowLabel.
    /// </summary>
    protected void chartReq2_ChartDataClicked(object sender, ChartDataEventArgs e)
    {
        UltraChart chart = (UltraChart)sender;
        String cmd1 = "";
        String cmd2 = "";
        if (chart.ID == "chartReq")
        {
            cmd1 = ddReqGrpBy.SelectedValue;
            cmd2 = ddReqClass.SelectedValue;
        }
        else if (chart.ID == "chartReq2")
        {
            cmd1 = ddReqGrpBy2.SelectedValue;
            cmd2 = ddReqClass2.SelectedValue;
        }
        else if (chart.ID == "chartReq3")
        {
            cmd1 = ddReqGrpBy3.SelectedValue;
            cmd2 = ddReqClass3.SelectedValue;
        }
        else if (chart.ID == "chartReq4")
        {
            cmd1 = ddReqGrpBy4.SelectedValue;
            cmd2 = ddReqClass4.SelectedValue;
        }

        String val = e.RowLabel;



        String cmdS = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = CommandType.Text;

        if (cmd2 == "all")
        {
            switch (cmd1)
            {
                case "user":
                    // This uses the same appcolorscheme test that makes LoadReqChart2 reshape the
                    // user rows. The label is swapped before the "No ..." test, so a column named
                    // "No " plus the user term still selects unassigned requests.
                    if (SysDA.GetSettingValue("appcolorscheme", Application) == "true") val = e.ColumnLabel;

                    if (val == "No "+Application["appuserterm"])
                    {
                        cmd.CommandText = " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDUser";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "usergroup":
                    if (val == "No Group")
                    {
                        cmd.CommandText = " WHERE (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_assignedtoanalgroup=@strGrp AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strGrp";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "dept":
                    if (val == "No Department")
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDept";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "site":
                    // Site clicks here take the row label as in chart 1's handler, because
                    // LoadReqChart2 reshapes only the user grouping.
                    if (val == "No " + Application["appsiteterm"])
                    {
                        cmd.CommandText = " WHERE (sys_siteid IS NULL OR sys_siteid='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE request.sys_siteid=@strSite AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strSite";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "priority":
                    if (val == "No " + Application["apppriorityterm"])
                    {
                        cmd.CommandText = " WHERE (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE request.sys_requestpriority=@strPriority AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strPriority";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "status":
                    cmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND " + cmdS;
                    SqlParameter param2 = new SqlParameter();
                    param2.ParameterName = "@strStatus";
                    param2.Direction = ParameterDirection.Input;
                    param2.Value = val;
                    cmd.Parameters.Add(param2);
                    break;
                case "company":
                    if (val == "No " + Application["appcompanyterm"])
                    {
                        // The no-company text keeps requests with no end user, with no euser
                        // match, or with an empty sys_company_id, through the LEFT JOIN.
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_company_id=@strCom AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strCom";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                default:
                    cmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + cmdS;
                    SqlParameter param3 = new SqlParameter();
                    param3.ParameterName = "@strDUser";
                    param3.Direction = ParameterDirection.Input;
                    param3.Value = val;
                    cmd.Parameters.Add(param3);
                    break;
            }
        }
        else
        {
            switch (cmd1)
            {
                case "user":
                    // The class-filtered user case swaps in the column label under the same
                    // condition, before both the unassigned test and the parameter.
                    if (SysDA.GetSettingValue("appcolorscheme", Application) == "true") val = e.ColumnLabel;

                    if (val == "No " + Application["appuserterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedto IS NULL OR sys_assignedto='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDUser";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "usergroup":
                    if (val == "No Group")
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedtoanalgroup=@strGrp AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strGrp";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "dept":
                    if (val == "No Department")
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDept";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "site":
                    if (val == "No " + Application["appsiteterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_siteid IS NULL OR sys_siteid='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_siteid=@strSite AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strSite";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "priority":
                    if (val == "No " + Application["apppriorityterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_requestpriority=@strPriority AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strPriority";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "status":
                    cmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    SqlParameter param3 = new SqlParameter();
                    param3.ParameterName = "@strStatus";
                    param3.Direction = ParameterDirection.Input;
                    param3.Value = val;
                    cmd.Parameters.Add(param3);
                    break;
                case "company":
                    if (val == "No " + Application["appcompanyterm"])
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_company_id=@strCom AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strCom";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                default:
                    cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + cmdS;
                    SqlParameter param4 = new SqlParameter();
                    param4.ParameterName = "@strDUser";
                    param4.Direction = ParameterDirection.Input;
                    param4.Value = val;
                    cmd.Parameters.Add(param4);
                    break;
            }

            // For example, a click on company "Acme" with class "7" binds "Acme" to @strCom and
            // "7" here, and the text joins euser to request with an INNER JOIN.
            cmd.Parameters.AddWithValue("@sys_requestclass_id", cmd2);
        }



        // Stored under the same Session key as the other chart handlers, so UserRequest.aspx sees
        // whichever chart was clicked last.
        Session["ReqDashboardCmd"] = cmd;
        Response.Redirect("UserRequest.aspx?dashborad=true&&srchcmd=true");
    }
    /// <summary>
    /// Builds the same filter as chartReq1_ChartDataClicked for every grouping and class, taking
    /// the group value from e.RowLabel in all cases. It dispatches on the sender ID like the other
    /// two handlers.
    /// </summary>
    protected void chartReq34_ChartDataClicked(object sender, ChartDataEventArgs e)
    {
        UltraChart chart = (UltraChart)sender;
        String cmd1 = "";
        String cmd2 = "";
        if (chart.ID == "chartReq")
        {
            cmd1 = ddReqGrpBy.SelectedValue;
            cmd2 = ddReqClass.SelectedValue;
        }
        else if (chart.ID == "chartReq2")
        {
            cmd1 = ddReqGrpBy2.SelectedValue;
            cmd2 = ddReqClass2.SelectedValue;
        }
        else if (chart.ID == "chartReq3")
        {
            cmd1 = ddReqGrpBy3.SelectedValue;
            cmd2 = ddReqClass3.SelectedValue;
        }
        else if (chart.ID == "chartReq4")
        {
            cmd1 = ddReqGrpBy4.SelectedValue;
            cmd2 = ddReqClass4.SelectedValue;
        }

        String val = e.RowLabel;



        String cmdS = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        SqlCommand cmd = new SqlCommand();

        cmd.CommandType = CommandType.Text;

        if (cmd2 == "all")
        {
            switch (cmd1)
            {
                case "user":
                    // For example, a click on "No Analyst" with appuserterm "Analyst" adds no
                    // parameter, while any other user name is bound to @strDUser.
                    if (val == "No " + Application["appuserterm"])
                    {
                        cmd.CommandText = " WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDUser";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "usergroup":
                    // For example, a click on a bar labelled "Network" binds "Network" to @strGrp
                    // against sys_assignedtoanalgroup; the label "No Group" instead selects NULL
                    // or empty groups.
                    if (val == "No Group")
                    {
                        cmd.CommandText = " WHERE (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_assignedtoanalgroup=@strGrp AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strGrp";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "dept":
                    if (val == "No Department")
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDept";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "site":
                    if (val == "No " + Application["appsiteterm"])
                    {
                        cmd.CommandText = " WHERE (sys_siteid IS NULL OR sys_siteid='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE request.sys_siteid=@strSite AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strSite";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "priority":
                    if (val == "No " + Application["apppriorityterm"])
                    {
                        cmd.CommandText = " WHERE (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE request.sys_requestpriority=@strPriority AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strPriority";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "status":
                    // The status name in the label is looked up through the join, so a status
                    // renamed after the chart was drawn no longer matches.
                    cmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND " + cmdS;
                    SqlParameter param2 = new SqlParameter();
                    param2.ParameterName = "@strStatus";
                    param2.Direction = ParameterDirection.Input;
                    param2.Value = val;
                    cmd.Parameters.Add(param2);
                    break;
                case "company":
                    if (val == "No " + Application["appcompanyterm"])
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_company_id=@strCom AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strCom";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                default:
                    cmd.CommandText = " WHERE sys_assignedto=@strDUser AND " + cmdS;
                    SqlParameter param3 = new SqlParameter();
                    param3.ParameterName = "@strDUser";
                    param3.Direction = ParameterDirection.Input;
                    param3.Value = val;
                    cmd.Parameters.Add(param3);
                    break;
            }
        }
        else
        {
            // Each text in this switch carries the class condition; the single
            // @sys_requestclass_id parameter is added after the switch.
            switch (cmd1)
            {
                case "user":
                    if (val == "No " + Application["appuserterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedto IS NULL OR sys_assignedto='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDUser";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "usergroup":
                    if (val == "No Group")
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedtoanalgroup=@strGrp AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strGrp";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "dept":
                    if (val == "No Department")
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_eclient_id IS NULL OR euser.sys_eclient_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_eclient_id=@strDept AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strDept";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "site":
                    if (val == "No " + Application["appsiteterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (sys_siteid IS NULL OR sys_siteid='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_siteid=@strSite AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strSite";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "priority":
                    if (val == "No " + Application["apppriorityterm"])
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND (request.sys_requestpriority IS NULL OR request.sys_requestpriority='') AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND request.sys_requestpriority=@strPriority AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strPriority";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                case "status":
                    // For example, status "Open" with class "7" binds "Open" to @strStatus, and
                    // "7" is bound after the switch.
                    cmd.CommandText = " INNER JOIN [status] on [status].sys_status_ID=request.sys_requeststatus WHERE [status].sys_status=@strStatus AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    SqlParameter param3 = new SqlParameter();
                    param3.ParameterName = "@strStatus";
                    param3.Direction = ParameterDirection.Input;
                    param3.Value = val;
                    cmd.Parameters.Add(param3);
                    break;
                case "company":
                    if (val == "No " + Application["appcompanyterm"])
                    {
                        cmd.CommandText = " LEFT JOIN euser ON euser.sys_eusername = request.sys_eusername WHERE ((request.sys_eusername IS NULL OR request.sys_eusername='') OR (euser.sys_company_id IS NULL OR euser.sys_company_id='')) AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                    }
                    else
                    {
                        cmd.CommandText = " INNER JOIN euser on euser.sys_eusername = request.sys_eusername WHERE euser.sys_company_id=@strCom AND sys_requestclass_id=@sys_requestclass_id AND " + cmdS;
                        SqlParameter param = new SqlParameter();
                        param.ParameterName = "@strCom";
                        param.Direction = ParameterDirection.Input;
                        param.Value = val;
                        cmd.Parameters.Add(param);
                    }
                    break;
                default:
                    cmd.CommandText = " WHERE sys_requestclass_id=@sys_requestclass_id AND sys_assignedto=@strDUser AND " + cmdS;
                    SqlParameter param4 = new SqlParameter();
                    param4.ParameterName = "@strDUser";
                    param4.Direction = ParameterDirection.Input;
                    param4.Value = val;
                    cmd.Parameters.Add(param4);
                    break;
            }

            // cmd2 here is the class dropdown's value, the sys_requestclass_id that InitCtrl put
            // into the item, not its description.
            cmd.Parameters.AddWithValue("@sys_requestclass_id", cmd2);
        }



        // Hands the command to UserRequest.aspx through Session, and the redirect ends this
        // request, as in the other two handlers.
        Session["ReqDashboardCmd"] = cmd;
        Response.Redirect("UserRequest.aspx?dashborad=true&&srchcmd=true");
    }
}
