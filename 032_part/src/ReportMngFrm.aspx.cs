/*
 * Builds the report navigation page: after the login and report-access checks, it fills the
 * explorer bar ebMain with one group per report area and lists each report as a link that opens in
 * the ReportDetailFrm target. Page_Load handles access and, on first load only, picks an initial
 * detail URL from the query string before calling InitCtrl. InitCtrl removes groups the
 * installation or user cannot use, then recomputes the group indexes to match the positions that
 * are left. It fills per-group tables with rows from CreateRow for stored reports and from
 * CreateStatRow for fixed statistics pages. Administrators also get edit, layout and delete
 * controls, and deletion posts back to btnDel_Click.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using Infragistics.Web.UI.GridControls;

public partial class ReportMngFrm : System.Web.UI.Page
{
    /// <summary>
    /// Stays empty unless the first request carries run=true, newreport=true or a numeric
    /// sys_report_id; then it holds a relative page URL whose sys_report_id is copied from the
    /// query string.
    /// </summary>
    public string strURL = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        // RepAccess starts as "1" and is replaced only when the check returns something else, so
        // after a denial the session holds whatever value UserAccess returned.
        Session["RepAccess"] = "1";
        //Check report access
        string strRepAccess = UserDA.CheckReportAccess(Session["User"].ToString());
        if (strRepAccess != "1")
        {
            Session["RepAccess"] = strRepAccess;
            // A user without report access gets only this message; ending the response keeps the
            // explorer and its report list from being built or sent.
            Response.Write("Sorry! You do not have access to Reports.");
            Response.End();
            return;
        }

        // Setup and the initial URL are handled only on the first GET; postbacks do not rebuild
        // the explorer content here.
        if (!IsPostBack)
        {
            // run=true wins over the other cases: with run=true the report runs, otherwise
            // newreport=true or a numeric sys_report_id opens the property page with the same id.
            if (LayUtil.GetQueryString(Request, "run") == "true")
            {
                this.strURL = "ReportRun.aspx?sys_report_id=" + LayUtil.GetQueryString(Request, "sys_report_id");
            }
            else if (LayUtil.GetQueryString(Request, "newreport") == "true" || LayUtil.IsNumeric(LayUtil.GetQueryString(Request, "sys_report_id")))
            {
                this.strURL = "ReportMngProperty.aspx?sys_report_id=" + LayUtil.GetQueryString(Request, "sys_report_id");
            }
            InitCtrl();
        }
    }

    /// <summary>
    /// Order matters here: flags are read first, group indexes are adjusted, groups are removed,
    /// and only then are tables placed and filled by index.
    /// </summary>
    private void InitCtrl()
    {
        bool bProblem = true;
        // Problem and charge groups exist only when the apprpclevel setting is exactly "true"; any
        // other value, including a missing one, removes them.
        if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
        {
            bProblem = false;
        }

        bool bStat = true;
        DataSet dsUser = UserDA.GetUserInfo(Session["User"].ToString());
        // Without a user row the page ends with no output, because the statistics flag and the
        // problem and change permissions below are all read from that row.
        if (dsUser == null || dsUser.Tables.Count <= 0 || dsUser.Tables[0].Rows.Count <= 0)
        {
            Response.End();
            return;
        }
        // A sys_statsaccess value of "1" turns statistics off for this user; every other value
        // keeps the statistics group.
        if (dsUser.Tables[0].Rows[0]["sys_statsaccess"].ToString() == "1")
        {
            bStat = false;
        }

        //Explorer group for statistics
        int iID_IdG = 0;

        //Explorer group for request
        int iID_ReqG = 1;
        //Explorer group for problem
        int iID_PblG = 2;
        //Explorer group for charge
        int iID_ChgG = 3;
        //Explorer group for task
        int iID_TskG = 4;
        //Explorer group for priority
        int iID_PrtG = 5;
        //Explorer group for misc
        int iID_MscG = 6;
        //Explorer group for custom
        int iID_CstG = 7;

        // The indexes describe positions after removal. Example: with both statistics and problems
        // off, request becomes 1-1=0, task 4-1-2=1, priority 5-3=2, misc 6-3=3 and custom 7-3=4;
        // the problem and charge indexes are then unused.
        if (!bStat)
        {
            //if no statistics access, all the groups below will change id -1
            iID_ReqG--;
            iID_PblG--;
            iID_ChgG--;
            iID_TskG--;
            iID_PrtG--;
            iID_MscG--;
            iID_CstG--;
        }

        if (!bProblem)
        {
            //If there is no problem access, remove problem, charge groups
            iID_TskG -= 2;
            iID_PrtG -= 2;
            iID_MscG -= 2;
            iID_CstG -= 2;

        }

        if (!bProblem)
        {
            // Charges at 3 goes before problems at 2, because removing 2 first would shift charges
            // down to 2; both removals happen while statistics still sits at 0, so these fixed
            // positions stay correct.
            ebMain.Groups.Remove(ebMain.Groups[3]);//Charges
            ebMain.Groups.Remove(ebMain.Groups[2]);//Problems
        }

        if (!bStat)
        {
            ebMain.Groups.Remove(ebMain.Groups[0]);//Statistics
        }

        this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // These titles use the application terms, and the adjusted indexes make each label land on
        // the right group whatever was removed.
        ebMain.Groups[iID_ReqG].Text = Application["apprequestterm"] + " reports";
        ebMain.Groups[iID_TskG].Text = Application["appactionterm"] + " reports";
        ebMain.Groups[iID_PrtG].Text = Application["apppriorityterm"] + " / SLA reports";

        // Administrators get a wider pane because CreateRow adds three icon cells to each report
        // row for them; both this check and CreateRow compare against the lowercase role
        // "administrator".
        if (Session["Role"].ToString() != "administrator")
        {
            this.wsMain.Panes[0].Size = new Unit("240px");
        }
        else
        {
            this.wsMain.Panes[0].Size = new Unit("320px");
        }

        // All eight tables are always created so the switch below can add rows without checking;
        // rows added to a table that was never placed, such as problem rows when problems are off,
        // are never rendered.
        HtmlTable htbl_stat = new HtmlTable();
        HtmlTable htbl_req = new HtmlTable();
        HtmlTable htbl_prb = new HtmlTable();
        HtmlTable htbl_chg = new HtmlTable();
        HtmlTable htbl_tsk = new HtmlTable();
        HtmlTable htbl_prt = new HtmlTable();
        HtmlTable htbl_msc = new HtmlTable();
        HtmlTable htbl_cst = new HtmlTable();


        htbl_stat.Width = "100%";
        htbl_req.Width = "100%";
        htbl_prb.Width = "100%";
        htbl_chg.Width = "100%";
        htbl_tsk.Width = "100%";
        htbl_prt.Width = "100%";
        htbl_msc.Width = "100%";
        htbl_cst.Width = "100%";

        // Each table goes into a PlaceHolder found by ID inside the first item of its group; if
        // FindControl returns null, the as cast yields null and the Add call throws.
        if (bStat)
        {
            (ebMain.Groups[iID_IdG].Items[0].FindControl("phStat") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_stat);
        }

        (ebMain.Groups[iID_ReqG].Items[0].FindControl("phRequest") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_req);
        if (bProblem)
        {
            (ebMain.Groups[iID_PblG].Items[0].FindControl("phProblem") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_prb);
            (ebMain.Groups[iID_ChgG].Items[0].FindControl("phChange") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_chg);
        }

        (ebMain.Groups[iID_TskG].Items[0].FindControl("phTask") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_tsk);
        (ebMain.Groups[iID_PrtG].Items[0].FindControl("phPriority") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_prt);
        (ebMain.Groups[iID_MscG].Items[0].FindControl("phMisc") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_msc);
        (ebMain.Groups[iID_CstG].Items[0].FindControl("phCustom") as System.Web.UI.WebControls.PlaceHolder).Controls.Add(htbl_cst);


        // If no data set or table comes back, the groups stay on the page with empty tables.
        DataSet ds = ReportingDA.GetAllReports();
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Do not list reports that the user does not have access to.
                if (dr["sys_report_resaccess"].ToString() == "true" && Session["User"].ToString() != "Admin")
                {
                    //Special Restriction
                    if (!ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString()))
                        continue;
                }

                // The role and the two permission values come from the session and the user row
                // loaded above and are the same for every report row.
                string roleaccess = Convert.ToString(Session["Role"]);
                int problemaccess = Convert.ToInt32(dsUser.Tables[0].Rows[0]["sys_userallowproblem"]);
                int changeaccess = Convert.ToInt32(dsUser.Tables[0].Rows[0]["sys_userallowchg"]);
                // A problem or change report the user may not see hides its whole group instead of
                // skipping one row. The bProblem guard matters: without those groups the problem
                // index points at another group, for example index 2 would be the task group when
                // statistics are shown.
                if (Convert.ToString(dr["sys_report_group"]) == "problem" && problemaccess <= 0 && roleaccess != "Administrator")
                {
                    if (bProblem)
                    {
                        ebMain.Groups[iID_PblG].Visible = false;
                    }
                }
                else if(Convert.ToString(dr["sys_report_group"]) == "change" && changeaccess <= 0 && roleaccess != "Administrator")
                {
                    if (bProblem)
                    {
                        ebMain.Groups[iID_ChgG].Visible = false;
                    }
                }
                else
                {
                    // A report whose group matches none of these cases is not listed anywhere.
                    switch (dr["sys_report_group"].ToString())
                    {
                        case "request":
                            htbl_req.Controls.Add(CreateRow(dr));
                            break;

                        case "problem":
                            htbl_prb.Controls.Add(CreateRow(dr));
                            break;

                        case "change":
                            htbl_chg.Controls.Add(CreateRow(dr));
                            break;

                        case "task":
                            htbl_tsk.Controls.Add(CreateRow(dr));
                            break;

                        case "priority":
                            htbl_prt.Controls.Add(CreateRow(dr));
                            break;

                        case "misc":
                            htbl_msc.Controls.Add(CreateRow(dr));
                            break;

                        case "custom":
                            htbl_cst.Controls.Add(CreateRow(dr));
                            break;

                        default:
                            break;
                    }
                }

            }
        }

        //statistics
        if (bStat)
        {
            // Statistics entries are fixed pages rather than stored reports; their names carry
            // placeholders that CreateStatRow passes through LayUtil.RplTm.
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by {{user}}", "StatByUser.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by {{user}} Group", "StatByUserGrp.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by {{enduser}}", "StatByEUser.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by {{eclient}}", "StatByDept.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by {{site}}", "StatBySite.aspx"));
            // The company statistics entry appears only when the appcompanylevel setting is
            // "true".
            if (SysDA.GetSettingValue("appcompanylevel", Application) == "true")
            {
                htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by {{company}}", "StatByCom.aspx"));
            }
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by Date", "StatByDate.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by Incident", "StatByIncident.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Flowthrough Statistics", "StatFlowthrough.aspx"));
            // Here the request type term from Application is joined into the text directly instead
            // of being written as a placeholder.
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by " + Application["apprequesttypeterm"], "StatByReqType.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Statistics by " + Application["apprequesttypeterm"] + " Parent", "StatByReqTypeParent.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{request}} Ageing", "StatReqAgeing.aspx"));
            // The two default-class entries appear only when a "(Default)" request class is found,
            // and their labels take its description.
            DataSet dsReqClass = LibReqClassDA.GetReqClass("(Default)");
            if (dsReqClass != null && dsReqClass.Tables.Count > 0 && dsReqClass.Tables[0].Rows.Count > 0)
            {
                string strReqClass = dsReqClass.Tables[0].Rows[0]["sys_requestclass_desc"].ToString();
                htbl_stat.Controls.Add(CreateStatRow("{{request}}(" + strReqClass + ") Ageing", "StatReqAgeingDefault.aspx"));
                htbl_stat.Controls.Add(CreateStatRow(strReqClass + " First {{request}} Resolution", "StatFirstResolution.aspx"));
            }
            htbl_stat.Controls.Add(CreateStatRow("All Requests First Resolution", "StatFirstAllResolution.aspx"));

            // Each optional entry needs its Application flag to be present and equal to "true"; a
            // missing flag hides the entry without an error.
            if (Application["customizeweltazarequestageingolder50"] != null && Application["customizeweltazarequestageingolder50"].ToString() == "true")
            {
                htbl_stat.Controls.Add(CreateStatRow("{{request}} Ageing Detail Report", "StatReqAgeingOlder50.aspx"));
            }
            if (Application["customizeweltazarequestslametbreachdetail"] != null && Application["customizeweltazarequestslametbreachdetail"].ToString() == "true")
            {
                htbl_stat.Controls.Add(CreateStatRow("{{priority}} Met/Breached Details", "StatWeltazaSLAMetBreachDetail.aspx"));
            }
            if (Application["customizeweltazarequestactivity"] != null && Application["customizeweltazarequestactivity"].ToString() == "true")
            {
                htbl_stat.Controls.Add(CreateStatRow("{{request}} Activity", "StatReqActivity.aspx"));
            }
            if (Application["customizeweltazamanagementreport"] != null && Application["customizeweltazamanagementreport"].ToString() == "true")
            {
                htbl_stat.Controls.Add(CreateStatRow("Key Performance Indicators", "StatWeltazaKPI.aspx"));
            }
            if (Application["customizeweltazastaffstudentreport"] != null && Application["customizeweltazastaffstudentreport"].ToString() == "true")
            {
                htbl_stat.Controls.Add(CreateStatRow("{{request}} Logged By Staff or Student", "StatWeltazaByStaffStudent.aspx"));
            }
            if (Application["customizeweltazaopenrequestbyservice"] != null && Application["customizeweltazaopenrequestbyservice"].ToString() == "true")
            {
                htbl_stat.Controls.Add(CreateStatRow("Open {{request}} By Service", "StatWeltazaOpenRequestByService.aspx"));
            }
            htbl_stat.Controls.Add(CreateStatRow("{{survey}} Statistics by Date", "StatSurveyByDate.aspx"));
            htbl_stat.Controls.Add(CreateStatRow("{{user}} Absence", "StatUserAbsence.aspx"));
        }

        // Called last, so the rows generated above are already inside form1 when LayUtil.SetFont
        // runs on it.
        LayUtil.SetFont(this.form1, Application);
    }

    /// <summary>
    /// Builds one report row: a link that runs the report in the detail frame, plus, for
    /// administrators only, cells for properties, layout and delete.
    /// </summary>
    private HtmlTableRow CreateRow(DataRow dr)
    {
        HtmlTableRow htr = new HtmlTableRow();

        HtmlTableCell htc = new HtmlTableCell();
        htr.Controls.Add(htc);
        HyperLink hl = new HyperLink();
        hl.Text = LayUtil.RplTm(Application, dr["sys_report_name"].ToString());
        // The link ID "hl" plus the report id stays unique on the page only while report ids are
        // unique.
        hl.NavigateUrl = "ReportRun.aspx?sys_report_id=" + dr["sys_report_id"];
        hl.Target = "ReportDetailFrm";
        hl.ID = "hl" + dr["sys_report_id"];
        htc.Controls.Add(hl);

        //Add edit url button
        if (Session["Role"].ToString() != "administrator")
        {
            // Non-administrators get a single cell, so the name link takes the full width.
            htc.Width = "100%";
        }
        else
        {
            // The name cell shrinks to 75% so the three right-aligned icon cells fit on the same
            // row.
            htc.Width = "75%";
            htc = new HtmlTableCell();
            htr.Controls.Add(htc);
            htc.Align = "right";
            hl = new HyperLink();
            hl.ImageUrl = "~/Application_Images/16x16/design_report.png";
            hl.NavigateUrl = "ReportMngProperty.aspx?sys_report_id=" + dr["sys_report_id"];
            hl.Target = "ReportDetailFrm";
            hl.ToolTip = "Edit Properties";
            htc.Controls.Add(hl);

            htc = new HtmlTableCell();
            htr.Controls.Add(htc);
            htc.Align = "right";
            hl = new HyperLink();
            hl.ImageUrl = "~/Application_Images/16x16/design.png";
            hl.NavigateUrl = "ReportMngLayout.aspx?sys_report_id=" + dr["sys_report_id"];
            hl.Target = "ReportDetailFrm";
            hl.ToolTip = "Design Layout";
            htc.Controls.Add(hl);

            htc = new HtmlTableCell();
            htr.Controls.Add(htc);
            htc.Align = "right";
            ImageButton btnDel = new ImageButton();
            btnDel.ImageUrl = "~/Application_Images/16x16/delete_icon_16px.png";
            // The client handler gets the report id, and return false stops the ImageButton from
            // posting back; the deletion itself runs in btnDel_Click, which takes the id from
            // textIdH.
            btnDel.OnClientClick = "btnDelPre_Clicked(this,'" + dr["sys_report_id"] + "');return false;";
            btnDel.ToolTip = "Delete Report";
            htc.Controls.Add(btnDel);
        }

        return htr;
    }

    /// <summary>
    /// Builds a one-cell row that links to a statistics page in the detail frame; unlike CreateRow
    /// it has no admin icons and no control ID.
    /// </summary>
    private HtmlTableRow CreateStatRow(string strName, string strStatUrl)
    {
        HtmlTableRow htr = new HtmlTableRow();

        HtmlTableCell htc = new HtmlTableCell();
        htr.Controls.Add(htc);
        HyperLink hl = new HyperLink();
        hl.Text = LayUtil.RplTm(Application, strName);
        hl.NavigateUrl = strStatUrl;
        hl.Target = "ReportDetailFrm";
        htc.Controls.Add(hl);
        htc.Width = "100%";

        return htr;
    }

    /// <summary>
    /// Deletes the report whose id is in textIdH. Only the lowercase role "administrator" may
    /// delete; other users return without any message.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        if (Session["Role"].ToString() != "administrator")
        {
            return;
        }
        // Access entries and schedules are cleared only after DelReport succeeds; if it fails,
        // nothing else changes.
        if (ReportingDA.DelReport(textIdH.Text))
        {
            //Delete report access entries
            ReportingDA.ClearReportAllow(textIdH.Text);

            //Delete relative reports schedule if any
            ReportingDA.ClearReportSchedule(textIdH.Text);

            // The redirect starts a fresh GET, so InitCtrl rebuilds the explorer without the
            // deleted report.
            Response.Redirect("ReportMngFrm.aspx");
            this.dialogDelConfirm.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        }
    }
}
