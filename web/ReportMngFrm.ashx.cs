/*
 * Builds the report navigation pane after a login check and a report-access check. InitCtrl
 * removes explorer-bar groups that settings or the user's profile exclude and then recomputes the
 * positions of the remaining groups. It routes each report row into its group's link table through
 * CreateRow and fills the statistics group through CreateStatRow, with every link targeting the
 * "ReportDetailFrm" frame. strURL, set from the query string on the first load, names a run page
 * or a property page for a given report id. Administrators get edit, layout and delete controls on
 * each report. Deletion goes through a client script that receives the report id, and btnDel_Click
 * then removes the report together with its allow and schedule records.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class ReportMngFrm : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Infragistics.Web.UI.NavigationControls.WebExplorerBar ebMain;
    protected Infragistics.Web.UI.LayoutControls.WebSplitter wsMain;
    protected Label lbDelMSG;
    protected ImageButton btnDel;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogDelConfirm;
    protected TextBox textIdH;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogHidden;
    protected HtmlForm form1;

    public string strURL = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        // RepAccess is preset to "1" and replaced with the returned value only on denial, so the
        // session always records the outcome of this check.
        Session["RepAccess"] = "1";
        string strRepAccess = UserDA.CheckReportAccess(Session["User"].ToString());
        if (strRepAccess != "1")
        {
            Session["RepAccess"] = strRepAccess;
            Response.Write("Sorry! You do not have access to Reports.");
            Response.End();
        }
        else
        {
            if (!IsPostBack)
            {
                // run=true points strURL at the run page. Otherwise the property page is used for
                // a new report or a numeric id, and in every other case strURL stays empty.
                if (LayUtil.GetQueryString(Request, "run") == "true")
                {
                    strURL = "ReportRun.aspx?sys_report_id=" + LayUtil.GetQueryString(Request, "sys_report_id");
                }
                else
                {
                    if (LayUtil.GetQueryString(Request, "newreport") == "true" ||
                        LayUtil.IsNumeric(LayUtil.GetQueryString(Request, "sys_report_id")))
                        strURL = "ReportMngProperty.aspx?sys_report_id=" +
                                 LayUtil.GetQueryString(Request, "sys_report_id");
                }
                InitCtrl();
            }
        }
    }

    private void InitCtrl()
    {
        bool blnResAccess = true;
        // blnResAccess governs the problem and change groups; they exist only when apprpclevel is
        // "true".
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            blnResAccess = false;
        }

        bool blnStatAccess = true;
        DataSet udsUser = UserDA.GetUserInfo(Session["User"].ToString());
        if (udsUser == null || udsUser.Tables.Count == 0 || udsUser.Tables[0].Rows.Count == 0)
        {
            Response.End();
            return;
        }

        // A sys_statsaccess value of "1" removes the statistics group for this user.
        if (udsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
        {
            blnStatAccess = false;
        }

        // These defaults assume all eight groups are present in this order: statistics, request,
        // problem, change, task, priority, misc, custom.
        int intStat = 0;
        int intRequest = 1;
        int intProblem = 2;
        int intChange = 3;
        int intTask = 4;
        int intPriority = 5;
        int intMisc = 6;
        int intCustom = 7;
        // Worked example: without statistics every group shifts down one, so request becomes 0 and
        // task 3. Without problem/change, task, priority, misc and custom drop two more, so with
        // both off request is 0, task 1, priority 2, misc 3 and custom 4. The problem and change
        // indices are used only when blnResAccess is true.
        if (!blnStatAccess)
        {
            intRequest = intRequest - 1;
            intProblem = intProblem - 1;
            intChange = intChange - 1;
            intTask = intTask - 1;
            intPriority = intPriority - 1;
            intMisc = intMisc - 1;
            intCustom = intCustom - 1;

        }

        if (!blnResAccess)
        {
            intTask = intTask - 2;
            intPriority = intPriority - 2;
            intMisc = intMisc - 2;
            intCustom = intCustom - 2;
        }

        // Groups are removed from the highest index down, 3 then 2 and then 0, so each removal
        // leaves the positions still to be removed unchanged.
        if (!blnResAccess)
        {
            ebMain.Groups.Remove(ebMain.Groups[3]);
            ebMain.Groups.Remove(ebMain.Groups[2]);
        }

        if (!blnStatAccess)
        {
            ebMain.Groups.Remove(ebMain.Groups[0]);
        }

        dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // Group captions use the application's configured terms for requests, actions and
        // priorities.
        ebMain.Groups[intRequest].Text = Application["apprequestterm"] + " reports";
        ebMain.Groups[intTask].Text = Application["appactionterm"] + " reports";
        ebMain.Groups[intPriority].Text = Application["apppriorityterm"] + " / SLA reports";

        // Administrators get a wider pane to fit the three icon cells that CreateRow adds for
        // them.
        if (Session["Role"].ToString() != "administrator")
        {
            wsMain.Panes[0].Size = new Unit("240px");
        }
        else
        {
            wsMain.Panes[0].Size = new Unit("320px");
        }

        HtmlTable hrTableStat = new HtmlTable();
        HtmlTable hrTableRequest = new HtmlTable();
        HtmlTable hrTableProblem = new HtmlTable();
        HtmlTable hrTableChange = new HtmlTable();
        HtmlTable hrTableTask = new HtmlTable();
        HtmlTable hrTablePriority = new HtmlTable();
        HtmlTable hrTableMisc = new HtmlTable();
        HtmlTable hrTableCustom = new HtmlTable();

        hrTableStat.Width = "100%";
        hrTableRequest.Width = "100%";
        hrTableProblem.Width = "100%";
        hrTableChange.Width = "100%";
        hrTableTask.Width = "100%";
        hrTablePriority.Width = "100%";
        hrTableMisc.Width = "100%";
        hrTableCustom.Width = "100%";

        // Each group's first item must contain a PlaceHolder with the given ID; the FindControl
        // result is cast and used directly, so a missing placeholder throws
        // NullReferenceException.
        if (blnStatAccess)
            (((PlaceHolder)
                (ebMain.Groups[intStat].Items[0]).FindControl("phStat")))
                .Controls.Add(hrTableStat);
        (((PlaceHolder)
            (ebMain.Groups[intRequest].Items[0]).FindControl("phRequest")))
            .Controls.Add(hrTableRequest);


        if (blnResAccess )
            (((PlaceHolder)
                (ebMain.Groups[intProblem].Items[0]).FindControl("phProblem")))
                .Controls.Add(hrTableProblem);
        if (blnResAccess)
            (((PlaceHolder)
                (ebMain.Groups[intChange].Items[0]).FindControl("phChange")))
                .Controls.Add(hrTableChange);
        (((PlaceHolder)
            (ebMain.Groups[intTask].Items[0]).FindControl("phTask")))
            .Controls.Add(hrTableTask);
        (((PlaceHolder)
            (ebMain.Groups[intPriority].Items[0]).FindControl("phPriority")))
            .Controls.Add(hrTablePriority);
        (((PlaceHolder)
            (ebMain.Groups[intMisc].Items[0]).FindControl("phMisc")))
            .Controls.Add(hrTableMisc);
        (((PlaceHolder)
            (ebMain.Groups[intCustom].Items[0]).FindControl("phCustom")))
            .Controls.Add(hrTableCustom);


        DataSet ds;
        ds = ReportingDA.GetAllReports();
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Reports flagged for restricted access are skipped unless the user is literally
                // "Admin" or UserAllowed returns true for this report and user.
                if (dr["sys_report_resaccess"].ToString() == "true" && Session["User"].ToString() != "Admin")
                    if (!ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString()))
                        continue;
                string strRole = Convert.ToString(Session["Role"]);
                // A null allow value counts as 0, which means not allowed.
                int iProblemAllow = udsUser.Tables[0].Rows[0].IsNull("sys_userallowproblem") ? 0 : Convert.ToInt32(udsUser.Tables[0].Rows[0]["sys_userallowproblem"]);
                int iChgAllow = udsUser.Tables[0].Rows[0].IsNull("sys_userallowchg") ? 0 : Convert.ToInt32(udsUser.Tables[0].Rows[0]["sys_userallowchg"]);
                // A problem report seen by a user without problem rights who is not in the
                // Administrator role hides the whole problem group, and that report is not listed.
                // The change branch below works the same way.
                if (Convert.ToString(dr["sys_report_group"]) == "problem" && iProblemAllow <= 0 && strRole != "Administrator")
                {
                    if (blnResAccess)
                        ebMain.Groups[intProblem].Visible = false;

                } else if (Convert.ToString(dr["sys_report_group"]) == "change" && iChgAllow <= 0 && strRole != "Administrator")
                {
                    if (blnResAccess)
                        ebMain.Groups[intChange].Visible = false;
                }

                else
                {
                    // Reports whose group matches none of these cases are not shown anywhere.
                    switch (dr["sys_report_group"].ToString())
                    {
                        case "request":
                            hrTableRequest.Controls.Add(CreateRow(dr));
                            break;
                        case "problem":
                            hrTableProblem.Controls.Add(CreateRow(dr));
                            break;
                        case "change":
                            hrTableChange.Controls.Add(CreateRow(dr));
                            break;
                        case "task":
                            hrTableTask.Controls.Add(CreateRow(dr));
                            break;
                        case "priority":
                            hrTablePriority.Controls.Add(CreateRow(dr));
                            break;
                        case "misc":
                            hrTableMisc.Controls.Add(CreateRow(dr));
                            break;
                        case "custom":
                            hrTableCustom.Controls.Add(CreateRow(dr));
                            break;
                    }
                }
            }
        }

        // The statistics names carry {{...}} term placeholders, which CreateStatRow replaces
        // through RplTm.
        if (blnStatAccess)
        {
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by {{user}}", "StatByUser.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by {{user}} Group", "StatByUserGrp.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by {{enduser}}", "StatByEUser.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by {{eclient}}", "StatByDept.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by {{site}}", "StatBySite.aspx"));
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
                hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by {{company}}", "StatByCom.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by Date", "StatByDate.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by Incident", "StatByIncident.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Flowthrough Statistics", "StatFlowthrough.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Statistics by " + Application["apprequesttypeterm"],
                "StatByReqType.aspx"));
            hrTableStat.Controls.Add(CreateStatRow(
                "{{request}} Statistics by " + Application["apprequesttypeterm"] + " Parent",
                "StatByReqTypeParent.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{request}} Ageing", "StatReqAgeing.aspx"));

            // The default request class, when found, adds two more rows labelled with its
            // description.
            DataSet dsCls = LibReqClassDA.GetReqClass("(Default)");
            if (dsCls != null && dsCls.Tables.Count > 0 && dsCls.Tables[0].Rows.Count > 0)
            {
                string strRequestClassDesc = dsCls.Tables[0].Rows[0]["sys_requestclass_desc"].ToString();
                hrTableStat.Controls.Add(CreateStatRow("{{request}}("+ strRequestClassDesc +") Ageing", "StatReqAgeingDefault.aspx"));
                hrTableStat.Controls.Add(CreateStatRow(strRequestClassDesc + " First {{request}} Resolution", "StatFirstResolution.aspx"));
            }

            hrTableStat.Controls.Add(CreateStatRow("All Requests First Resolution", "StatFirstAllResolution.aspx"));
            // Each optional customisation row appears only when its application value exists and
            // is exactly "true"; the null check keeps ToString from throwing.
            if (Application["customizeweltazarequestageingolder50"] != null && Application["customizeweltazarequestageingolder50"].ToString() == "true")
                hrTableStat.Controls.Add(CreateStatRow("{{request}} Ageing Detail Report", "StatReqAgeingOlder50.aspx"));
            if (Application["customizeweltazarequestslametbreachdetail"] != null && Application["customizeweltazarequestslametbreachdetail"].ToString() == "true")
                hrTableStat.Controls.Add(CreateStatRow("{{priority}} Met/Breached Details", "StatWeltazaSLAMetBreachDetail.aspx"));
            if (Application["customizeweltazarequestactivity"] != null && Application["customizeweltazarequestactivity"].ToString() == "true")
                hrTableStat.Controls.Add(CreateStatRow("{{request}} Activity", "StatReqActivity.aspx"));
            if (Application["customizeweltazamanagementreport"] != null && Application["customizeweltazamanagementreport"].ToString() == "true")
                hrTableStat.Controls.Add(CreateStatRow("Key Performance Indicators", "StatWeltazaKPI.aspx"));
            if (Application["customizeweltazastaffstudentreport"] != null && Application["customizeweltazastaffstudentreport"].ToString() == "true")
                hrTableStat.Controls.Add(CreateStatRow("{{request}} Logged By Staff or Student", "StatWeltazaByStaffStudent.aspx"));
            if (Application["customizeweltazaopenrequestbyservice" ] != null && Application["customizeweltazaopenrequestbyservice"].ToString() == "true")
                hrTableStat.Controls.Add(CreateStatRow("Open {{request}} By Service", "StatWeltazaOpenRequestByService.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{survey}} Statistics by Date", "StatSurveyByDate.aspx"));
            hrTableStat.Controls.Add(CreateStatRow("{{user}} Absence", "StatUserAbsence.aspx"));
        }
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Builds one report row. The name link has its terms replaced and gets the ID "hl" plus the
    /// report id. Non-administrators get a single full-width cell, while administrators get a 75%
    /// name cell plus property, layout and delete cells.
    /// </summary>
    private HtmlTableRow CreateRow(DataRow dr)
    {
        HtmlTableRow hrRow = new HtmlTableRow();
        HtmlTableCell hrCell = new HtmlTableCell();
        hrRow.Controls.Add(hrCell);
        HyperLink lnk = new HyperLink();
        lnk.Text = LayUtil.RplTm(Application, dr["sys_report_name"].ToString());
        lnk.NavigateUrl = "ReportRun.aspx?sys_report_id=" + dr["sys_report_id"];
        lnk.Target = "ReportDetailFrm";
        lnk.ID = "hl" + dr["sys_report_id"];
        hrCell.Controls.Add(lnk);

        if (Session["Role"].ToString() != "administrator")
        {
            hrCell.Width = "100%";
        }
        else
        {
            hrCell.Width = "75%";
            hrCell = new HtmlTableCell();
            hrRow.Controls.Add(hrCell);
            hrCell.Align = "right";
            lnk = new HyperLink();
            lnk.ImageUrl = "~/Application_Images/16x16/design_report.png";
            lnk.NavigateUrl = "ReportMngProperty.aspx?sys_report_id=" + dr["sys_report_id"];
            lnk.Target = "ReportDetailFrm";
            lnk.ToolTip = "Edit Properties";
            hrCell.Controls.Add(lnk);

            hrCell = new HtmlTableCell();
            hrRow.Controls.Add(hrCell);
            hrCell.Align = "right";
            lnk = new HyperLink();
            lnk.ImageUrl = "~/Application_Images/16x16/design.png";
            lnk.NavigateUrl = "ReportMngLayout.aspx?sys_report_id=" + dr["sys_report_id"];
            lnk.Target = "ReportDetailFrm";
            lnk.ToolTip = "Design Layout";
            hrCell.Controls.Add(lnk);

            hrCell = new HtmlTableCell();
            hrRow.Controls.Add(hrCell);
            hrCell.Align = "right";
            ImageButton btnDel = new ImageButton();
            btnDel.ImageUrl = "~/Application_Images/16x16/delete_icon_16px.png";
            // Returning false cancels the button's own postback, so deletion goes only through the
            // page's btnDelPre_Clicked script, which receives the report id.
            btnDel.OnClientClick = "btnDelPre_Clicked(this,'" + dr["sys_report_id"] + "');return false;";
            btnDel.ToolTip = "Delete Report";
            hrCell.Controls.Add(btnDel);
        }
        return hrRow;
    }

    /// <summary>
    /// Builds a single full-width link row to a statistics page, opened in the report detail frame.
    /// </summary>
    private HtmlTableRow CreateStatRow(string strName, string strStatUrl)
    {
        HtmlTableRow hrRow = new HtmlTableRow();
        HtmlTableCell hrCell = new HtmlTableCell();
        hrRow.Controls.Add(hrCell);
        HyperLink lnk = new HyperLink();
        lnk.Text = LayUtil.RplTm(Application, strName);
        lnk.NavigateUrl = strStatUrl;
        lnk.Target = "ReportDetailFrm";
        hrCell.Controls.Add(lnk);
        hrCell.Width = "100%";
        return hrRow;
    }

    /// <summary>
    /// The role is checked again on the server, so this handler does nothing for non-administrators
    /// whatever markup was rendered.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        if (Session["Role"].ToString() != "administrator")
            return;
        // Allow and schedule records are cleared only after DelReport reports success, and the
        // redirect reloads the list without the deleted report.
        if (ReportingDA.DelReport(textIdH.Text))
        {
            ReportingDA.ClearReportAllow(textIdH.Text);
            ReportingDA.ClearReportSchedule(textIdH.Text);
            Response.Redirect("ReportMngFrm.aspx");
            dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
    }
}
