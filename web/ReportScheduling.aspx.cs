/*
 * Lists report schedules in a grid and edits them through a chain of dialogs. A name dialog picks
 * the report, the schedule name and the PDF/CSV attachments, and a schedule dialog then sets a
 * daily, weekly or monthly recurrence. The hidden text boxes textIDH and textOPH carry the current
 * schedule id and the Add/Update mode across postbacks. ViewState "newreport" marks a schedule
 * just inserted, so that saving its recurrence moves on to ReportEmail.aspx. Each recurrence save
 * writes the fields and a readable summary through TaskDA, then reads the row back to compute the
 * next run time, whose weekly case depends on the day table filled by LoadDayAval.
 */
using System;
using System.Collections;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data.Series;
using System.Data;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.Web.UI.ListControls;
using Telerik.Web.UI;
using System.Text;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.EditorControls;

public partial class ReportScheduling : System.Web.UI.Page
{
    #region ProtectedMethod
    /// <summary>
    /// Runs the admin login check first. It builds the report list and hides the dialogs only on
    /// the first request, but rebinds the schedule grid on every request. Page_Load runs before the
    /// click handlers, which is why handlers that change data call UpdateList again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Validate the user's login
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitMyCtrl();
        }

        UpdateList();

    }

    #endregion

    #region EventMethod
    /// <summary>
    /// Hooks the grid's row event during init, so it is in place before the binding done in
    /// Page_Load.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    /// <summary>
    /// Called for each grid row as it is bound, and reapplies the form-wide font each time.
    /// </summary>
    void dg_InitializeRow(object sender, RowEventArgs e)
    {
        // Set the default font for all the child.
        LayUtil.SetFont(form1, Application);
    }
    private void InitMyCtrl()
    {
        DataSet dsReport = ReportingDA.GetAllReports();
        if (dsReport != null && dsReport.Tables.Count > 0)
        {
            // The placeholder has an empty value. btnUpdName_Click treats an empty selection as no
            // report chosen, and SetCsvVisibility skips it as non-numeric.
            DropDownItem ddItem = new DropDownItem("Select report", "");
            ddReportList.Items.Add(ddItem);
            foreach (DataRow dr in dsReport.Tables[0].Rows)
            {
                // Check for USER access
                if (dr["sys_report_resaccess"].ToString() == "true" && Session["User"].ToString() != "Admin")
                {
                    // Reports flagged for restricted access are listed for a non-Admin user only
                    // when UserAllowed grants them. The Admin user sees every report.
                    if (!ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString())) { continue; }
                }
                // Unless the apprpclevel setting is exactly "true", reports in the problem and
                // change groups are left out for every user.
                if (SysDA.GetSettingValue("apprpclevel", Application) != "true")
                {
                    if (dr["sys_report_group"].ToString() == "problem" || dr["sys_report_group"].ToString() == "change") { continue; }
                }
                // The display text goes through RplTm, while the item value stays the raw report
                // id that schedules store.
                ddItem = new DropDownItem(LayUtil.RplTm(Application, dr["sys_report_name"].ToString()), dr["sys_report_id"].ToString());
                ddReportList.Items.Add(ddItem);
            }
            ddReportList.SelectedItemIndex = 0; // Select "Select report"
        }

        // All five dialogs start hidden, and each handler opens only the one it needs by setting
        // WindowState to Normal.
        dialogSchedule.WindowState = DialogWindowState.Hidden;
        dialogScheduleName.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;

        // Set the default font for all the child.
        LayUtil.SetFont(form1, Application);

    }

    /// <summary>
    /// Clears the grid and binds it to the current schedules. When the data layer returns no
    /// tables, the grid stays empty.
    /// </summary>
    private void UpdateList()
    {
        dg.ClearDataSource();
        DataSet ds = ReportingDA.GetReportSchedule();
        if (ds == null || ds.Tables.Count <= 0) { return; }

        dg.DataSource = ds;
        dg.DataBind();


    }
    /// <summary>
    /// Deletes the schedule whose id is in textIDH. On failure the confirm dialog stays open with
    /// the message in lbDelMSG; only on success does it close and the grid refresh.
    /// </summary>
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        string strId = textIDH.Text;

        if (!TaskDA.DelSchedule(strId))
        {
            lbDelMSG.Text = "Failed to Delete.";
        }
        else
        {
            // Return to normal state
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;

            UpdateList();
        }
    }
    #endregion

    #region PublicMethod
    /// <summary>
    /// Grid binding helper: an empty stored schedule summary is shown as "Click to Set".
    /// </summary>
    public string GetSchedule(object obj)
    {
        string val = obj.ToString();
        if (val == "")
        {
            val = "Click to Set";
        }
        return val;
    }
    #endregion

    #region ReportBloc
    /// <summary>
    /// Saves the name dialog. textOPH chooses the insert branch for "Add" and the update branch for
    /// any other value, which btnEditPre_Click sets to "Update". The PDF flag defaults to "true"
    /// and the CSV flag to "false", and both are stored as the strings "true"/"false".
    /// </summary>
    protected void btnUpdName_Click(object sender, ImageClickEventArgs e)
    {
        // Validate & update the name
        lbMsg.Text = "";
        if (ddReportList.SelectedValue == "")
        {
            lbMsg.Text = "Please select report.";
        }
        else
        {
            string strId = textIDH.Text;
            string strOP = textOPH.Text;
            string strAttachPDF = "true";
            if (!chkPdf.Checked) { strAttachPDF = "false"; }

            string strAttachCSV = "false";
            if (chkCsv.Checked) { strAttachCSV = "true"; }

            // A successful insert opens the schedule dialog straight away, because the new row has
            // no recurrence yet.
            if (strOP == "Add")
            {
                if (!ReportingDA.InsSchedule(textName.Text, ddReportList.SelectedValue, strAttachPDF, strAttachCSV))
                {
                    lbMsg.Text = "Failed to save.";
                }
                else
                {
                    dialogScheduleName.WindowState = DialogWindowState.Hidden;

                    // Must schedule
                    dialogSchedule.WindowState = DialogWindowState.Normal;
                    // The new schedule's editors start daily, every 1, at and from now, as btnSchedulingClick sets them.
                    radioDaily.Checked = true;
                    nDaily.Value = nWeekly.Value = nMonthly.Value = 1;
                    timeDaily.Value = timeWeekly.Value = timeMonthly.Value = dateFrom.Value = DateTime.Now;
                    // To indicate that it is a new report.
                    this.ViewState["newreport"] = "true";
                    // Get the current max scheduel.
                    textIDH.Text = ReportingDA.GetMaxScheduleId();


                    // textIDH now holds the highest schedule id, which is taken to be the row just
                    // inserted. imgSaveSchedule_Click writes the recurrence to that id and then
                    // redirects because of the newreport flag.
                    UpdateList();
                }
            }
            else
            {
                // The update path writes to the id kept in textIDH. On failure the dialog stays
                // open and shows the message.
                if (!ReportingDA.UpdSchedule(strId, textName.Text, ddReportList.SelectedValue, strAttachPDF, strAttachCSV))
                {
                    lbMsg.Text = "Failed to save.";
                }
                else
                {
                    dialogScheduleName.WindowState = DialogWindowState.Hidden;
                    UpdateList();
                }
            }
        }
    }

    /// <summary>
    /// Opens the name dialog for an existing schedule whose id comes from the LinkButton's
    /// CommandArgument. Setting the mode to "Update" sends btnUpdName_Click down its update branch.
    /// If no row is found, the fields keep their previous values but the dialog still opens.
    /// </summary>
    protected void btnEditPre_Click(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        string strId = btn.CommandArgument;
        textIDH.Text = strId;
        textOPH.Text = "Update";

        DataSet ds = TaskDA.GetTaskScheduleById(strId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            textName.Text = dr["sys_schedule_name"].ToString();
            ddReportList.SelectedValue = dr["sys_report_id"].ToString();
            if (dr["sys_attach_pdf"].ToString() == "true")
            {
                chkPdf.Checked = true;
            }
            else
            {
                chkPdf.Checked = false;
            }
            if (dr["sys_attach_csv"].ToString() == "true")
            {
                chkCsv.Checked = true;
            }
            else
            {
                chkCsv.Checked = false;
            }
            // This runs after chkCsv is loaded. For a report whose XML type is not "Grid", the
            // stored CSV flag is therefore overridden to unchecked and the box is hidden.
            SetCsvVisibility(ddReportList.SelectedValue);
        }
        textName.Focus();

        dialogScheduleName.WindowState = DialogWindowState.Normal;

    }
    #endregion

    #region SchedulingBloc
    /// <summary>
    /// Loads a schedule into the recurrence dialog. Only the controls for the stored mode are
    /// filled, and the others keep whatever values they had. If no row is found, the dialog is not
    /// shown.
    /// </summary>
    protected void btnSchedulingClick(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        string strId = btn.CommandArgument;
        textIDH.Text = strId;
        DataSet ds = TaskDA.GetTaskScheduleById(strId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            string schedulingFrm = dr["sys_schedule_from"].ToString();
            // An empty start date leaves dateFrom at its previous value, such as the current time
            // set after an insert.
            if (schedulingFrm != "")
            {
                dateFrom.Value = DateTime.Parse(schedulingFrm);
            }

            // Clearing all three radios first leaves exactly one checked after the branches below,
            // the fallback branch included.
            radioDaily.Checked = false;
            radioWeekly.Checked = false;
            radioMonthly.Checked = false;

            string schedulingBy = dr["sys_schedule_by"].ToString();
            string val;
            if (schedulingBy == "daily")
            {
                radioDaily.Checked = true;
                val = dr["sys_schedule_time"].ToString();
                if (val == "")
                {
                    timeDaily.Value = DateTime.Now;
                }
                else
                {
                    timeDaily.Value = DateTime.Parse(val);
                }
                val = dr["sys_schedule_daily_every"].ToString();
                // A non-numeric stored interval falls back to 1.
                if (LayUtil.IsNumeric(val))
                {
                    nDaily.Value = int.Parse(val);
                }
                else
                {
                    nDaily.Value = 1;
                }
            }
            else if (schedulingBy == "weekly")
            {
                radioWeekly.Checked = true;
                val = dr["sys_schedule_time"].ToString();
                if (val == "")
                {
                    timeWeekly.Value = DateTime.Now;
                }
                else
                {
                    timeWeekly.Value = DateTime.Parse(val);
                }
                val = dr["sys_schedule_weekly_every"].ToString();
                if (LayUtil.IsNumeric(val))
                {
                    nWeekly.Value = int.Parse(val);
                }
                else
                {
                    nWeekly.Value = 1;
                }

                // The weekday columns use "1" for a checked day, and any other value unchecks the
                // box.
                if (dr["sys_schedule_weekly_mon"].ToString() == "1")
                {
                    chkMon.Checked= true;
                }
                else
                {
                    chkMon.Checked = false;
                }
                if (dr["sys_schedule_weekly_tue"].ToString() == "1")
                {
                    chkTue.Checked = true;
                }
                else
                {
                    chkTue.Checked = false;
                }
                if (dr["sys_schedule_weekly_wed"].ToString() == "1")
                {
                    chkWed.Checked = true;
                }
                else
                {
                    chkWed.Checked = false;
                }
                if (dr["sys_schedule_weekly_thu"].ToString() == "1")
                {
                    chkThu.Checked = true;
                }
                else
                {
                    chkThu.Checked = false;
                }
                if (dr["sys_schedule_weekly_fri"].ToString() == "1")
                {
                    chkFri.Checked = true;
                }
                else
                {
                    chkFri.Checked = false;
                }
                if (dr["sys_schedule_weekly_sat"].ToString() == "1")
                {
                    chkSat.Checked = true;
                }
                else
                {
                    chkSat.Checked = false;
                }
                if (dr["sys_schedule_weekly_sun"].ToString() == "1")
                {
                    chkSun.Checked = true;
                }
                else
                {
                    chkSun.Checked = false;
                }

            }
            else if (schedulingBy == "monthly")
            {
                radioMonthly.Checked = true;
                val = dr["sys_schedule_time"].ToString();
                if (val == "")
                {
                    timeMonthly.Value = DateTime.Now;
                }
                else
                {
                    timeMonthly.Value = DateTime.Parse(val);
                }
                val = dr["sys_schedule_monthly_day"].ToString();
                // A non-numeric stored day of the month falls back to 1.
                if (LayUtil.IsNumeric(val))
                {
                    nMonthly.Value = int.Parse(val);
                }
                else
                {
                    nMonthly.Value = 1;
                }
            }
            else
            {
                // Init
                radioDaily.Checked = true;
                // An unset or unknown mode opens as daily, every 1 day, at the current time, the
                // same as a newly inserted schedule.
                nDaily.Value = 1;
                timeDaily.Value = DateTime.Now;
            }

            dialogSchedule.WindowState = DialogWindowState.Normal;
        }

    }
    /// <summary>
    /// Saves the recurrence for the schedule in textIDH according to the checked radio, storing
    /// both the fields and a readable summary. Any save failure shows dialogMsg and returns before
    /// the next run time is touched. If no radio is checked, nothing is written before the next-run
    /// step.
    /// </summary>
    protected void imgSaveSchedule_Click(object sender, ImageClickEventArgs e)
    {
        string strId = textIDH.Text;
        if (radioDaily.Checked)
        {
            DateTime dtDaily = (DateTime)timeDaily.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            StringBuilder strScheduled = new StringBuilder();
            strScheduled.Append("At ");
            strScheduled.Append(dtDaily.ToLongTimeString());
            strScheduled.Append(" every ");
            // Example: nDaily 3 gives "At <long time> every 3 days, starting <short date>". With 1
            // the count is left out and "day" stays singular. Both formats follow the current
            // culture.
            if (int.Parse(nDaily.Value.ToString()) > 1)
            {
                strScheduled.Append(nDaily.Value.ToString());
                strScheduled.Append(" days, starting ");
            }
            else
            {
                strScheduled.Append(" day, starting ");
            }
            strScheduled.Append(dtFrom.ToShortDateString());

            if (!TaskDA.UpdScheduleDaily(strId, dtDaily, nDaily.Value.ToString(), dtFrom, strScheduled.ToString()))
            {
                ShowMsg("Failed to save.");
                return;
            }

        }
        else if (radioWeekly.Checked)
        {
            // A weekly schedule needs at least one day. GetNextRunTime would return an empty next
            // run for a schedule with none.
            if (!chkMon.Checked && !chkTue.Checked && !chkWed.Checked && !chkThu.Checked && !chkFri.Checked && !chkSat.Checked && !chkSun.Checked)
            {
                ShowMsg("Invalid weekly scheduling. Ensure one or more days are checked.");
                return;
            }
            DateTime dtWeekly = (DateTime)timeWeekly.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            StringBuilder strScheduled = new StringBuilder();
            strScheduled.Append("At ");
            strScheduled.Append(dtWeekly.ToLongTimeString());
            strScheduled.Append(" every ");

            // blnFirst puts ", " only between day names, which follow Monday-to-Sunday order.
            // Example: Mon and Fri with nWeekly 2 give "At <time> every Mon, Fri of every 2 weeks,
            // starting <date>".
            bool blnFirst = true;
            if (chkMon.Checked)
            {
                if (!blnFirst) { strScheduled.Append(", "); }
                strScheduled.Append("Mon");
                blnFirst = false;
            }
            if (chkTue.Checked)
            {
                if (!blnFirst) { strScheduled.Append(", "); }
                strScheduled.Append("Tue");
                blnFirst = false;
            }
            if (chkWed.Checked)
            {
                if (!blnFirst) { strScheduled.Append(", "); }
                strScheduled.Append("Wed");
                blnFirst = false;
            }
            if (chkThu.Checked)
            {
                if (!blnFirst) { strScheduled.Append(", "); }
                strScheduled.Append("Thu");
                blnFirst = false;
            }
            if (chkFri.Checked)
            {
                if (!blnFirst) { strScheduled.Append(", "); }
                strScheduled.Append("Fri");
                blnFirst = false;
            }
            if (chkSat.Checked)
            {
                if (!blnFirst) { strScheduled.Append(", "); }
                strScheduled.Append("Sat");
                blnFirst = false;
            }
            if (chkSun.Checked)
            {
                if (!blnFirst) { strScheduled.Append(", "); }
                strScheduled.Append("Sun");
                blnFirst = false;
            }

            strScheduled.Append(" of every ");
            if (int.Parse(nWeekly.Value.ToString()) > 1)
            {
                strScheduled.Append(nWeekly.Value.ToString());
                strScheduled.Append(" weeks, starting ");
            }
            else
            {
                strScheduled.Append(" week, starting ");
            }
            strScheduled.Append(dtFrom.ToShortDateString());


            if (!TaskDA.UpdScheduleWeekly(strId, (DateTime)timeWeekly.Value, nWeekly.Value.ToString(), (DateTime)dateFrom.Value, strScheduled.ToString(), chkMon.Checked, chkTue.Checked, chkWed.Checked, chkThu.Checked, chkFri.Checked, chkSat.Checked, chkSun.Checked))
            {
                ShowMsg("Failed to save.");
                return;
            }
        }
        else if (radioMonthly.Checked)
        {
            // Example: nMonthly 15 gives "At <time> on day 15 of every month, starting <date>".
            // Unlike daily and weekly, there is no singular/plural switch here.
            DateTime dtMonthly = (DateTime)timeMonthly.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            StringBuilder strScheduled = new StringBuilder();
            strScheduled.Append("At ");
            strScheduled.Append(dtMonthly.ToLongTimeString());
            strScheduled.Append(" on day ");
            strScheduled.Append(nMonthly.Value.ToString());
            strScheduled.Append(" of every month, starting ");
            strScheduled.Append(dtFrom.ToShortDateString());

            if (!TaskDA.UpdScheduleMonthly(strId, (DateTime)timeMonthly.Value, nMonthly.Value.ToString(), (DateTime)dateFrom.Value, strScheduled.ToString()))
            {
                ShowMsg("Failed to save.");
                return;
            }

        }

        // Update next run time.
        string strNextRun = GetNextRunTime(strId);
        // GetNextRunTime reads the schedule back from the database, so it must run after the
        // mode-specific update above. It yields an empty string for a missing row, an unknown mode
        // or a weekly schedule with no day.
        if (!TaskDA.UpdScheduleNextRun(strId, strNextRun))
        {
            ShowMsg("Failed to set next run time.");
        }
        else
        {
            // Only the Add path in btnUpdName_Click sets newreport. For a new schedule the page
            // moves on to ReportEmail.aspx for the same id instead of closing the dialog.
            if (this.ViewState["newreport"] != null && this.ViewState["newreport"].ToString() == "true")
            {
                Response.Redirect("ReportEmail.aspx?sys_schedule_id=" + strId);
            }
            else
            {
                dialogSchedule.WindowState = DialogWindowState.Hidden;
                UpdateList();
            }
        }
    }

    /// <summary>
    /// Computes the next run from the stored row and returns it through DateTime.ToString, in the
    /// current culture's format. The start is the date of sys_schedule_from, or today when it is
    /// empty, plus the time of day from sys_schedule_time. A missing row or an unrecognised mode
    /// gives an empty string.
    /// </summary>
    public string GetNextRunTime(string strId)
    {
        DataSet ds = TaskDA.GetTaskScheduleById(strId);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        else
        {
            DataRow dr = ds.Tables[0].Rows[0];
            string schedulingBy = dr["sys_schedule_by"].ToString();
            if (schedulingBy == "daily")
            {
                string strEvery = dr["sys_schedule_daily_every"].ToString();
                int iEvery=1;
                if (LayUtil.IsNumeric(strEvery))
                {
                    iEvery = int.Parse(strEvery);
                    // Clamping non-positive intervals to 1 keeps the loop below moving forward,
                    // since a zero step would never pass the current time.
                    if (iEvery <= 0) { iEvery = 1; }
                }
                string strFrom = dr["sys_schedule_from"].ToString();
                DateTime dtFrom = DateTime.Now;
                if (strFrom != "")
                {
                    dtFrom = DateTime.Parse(strFrom);
                }
                DateTime dtSchedule = dtFrom.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);
                // Example: start 10 days ago at 08:00, every 3 days, with the time now 09:00
                // today. The candidates fall 10, 7, 4 and 1 days ago, then 2 days ahead at 08:00,
                // which is returned. Only times earlier than now are skipped.
                while (System.DateTime.Compare(dtSchedule, System.DateTime.Now) < 0)
                {
                    dtSchedule = dtSchedule.AddDays(iEvery);
                }
                return dtSchedule.ToString();
            }
            // Weekly schedule
            else if (schedulingBy == "weekly")
            {
                string strEvery = dr["sys_schedule_weekly_every"].ToString();
                int iEvery = 1;
                if (LayUtil.IsNumeric(strEvery))
                {
                    iEvery = int.Parse(strEvery);
                    if (iEvery <= 0) { iEvery = 1; }
                }
                string strFrom = dr["sys_schedule_from"].ToString();
                DateTime dtFrom = DateTime.Now;
                if (strFrom != "")
                {
                    dtFrom = DateTime.Parse(strFrom);
                }
                DateTime dtSchedule = dtFrom.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);

                // The target is the later of now and the start, so no run is placed before the
                // start date.
                DateTime dtTarget = System.DateTime.Now;
                if (System.DateTime.Compare(dtTarget, dtSchedule) < 0) 
                { 
                    dtTarget = dtSchedule; 
                }
                LoadDayAval(dr);
                // Check current week
                int iNext = GetNextAvalInWeek(-1);
                if (iNext == -1)
                {
                    return "";
                }
                // dtFrmOrg is the Monday of the start's week at the schedule time, because
                // GetFirstDayofWeek keeps the time of day. Cycle weeks count from it in steps of
                // iEvery weeks.
                DateTime dtFrmOrg = GetFirstDayofWeek(dtSchedule);
                DateTime dtFrm = dtFrmOrg.AddDays(iNext);

                // Each pass handles one cycle week. Weeks that end before the target are skipped
                // whole. In a week reaching the target, the inner loop walks the checked days in
                // order until one is not before the target. If none is left (-1), the next cycle
                // week starts after the target, so its first checked day wins. Example: start
                // Wednesday 08:00, Mon and Thu checked, every week, now before the start: Monday
                // is too early, so Thursday 08:00 of that week is returned.
                while (System.DateTime.Compare(dtFrm, dtTarget) < 0)
                {
                    if (!(System.DateTime.Compare(dtFrmOrg.AddDays(7), dtTarget) < 0))
                    {
                        iNext = GetNextAvalInWeek(-1);
                        dtFrm = dtFrmOrg.AddDays(iNext);
                        while (System.DateTime.Compare(dtFrm, dtTarget) < 0)
                        {
                            iNext = GetNextAvalInWeek(iNext);
                            if (iNext == -1) { break; }
                            dtFrm = dtFrmOrg.AddDays(iNext);
                        }
                    }
                    // The week also advances after a hit, which has no effect because dtFrm
                    // already ends the loop.
                    dtFrmOrg = dtFrmOrg.AddDays(iEvery * 7);
                }
                return dtFrm.ToString();
            }
            else if (schedulingBy == "monthly")
            {
                // Here the value is the day of the month, defaulting to 1 when it is non-numeric.
                string strEvery = dr["sys_schedule_monthly_day"].ToString();
                int iEvery = 1;
                if (LayUtil.IsNumeric(strEvery))
                {
                    iEvery = int.Parse(strEvery);
                }
                string strFrom = dr["sys_schedule_from"].ToString();
                DateTime dtFrom = DateTime.Now;
                if (strFrom != "")
                {
                    dtFrom = DateTime.Parse(strFrom);
                }
                DateTime dtSchedule = dtFrom.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);
                // Moves the start date to the chosen day number in the same month. Example: from
                // the 20th with day 5 gives -15 days, so the 5th. A day past the month's end
                // gives the month's last day.
                int iEveryday = Math.Min(iEvery, DateTime.DaysInMonth(dtFrom.Year, dtFrom.Month)) - dtFrom.Day;
                // The first candidate is the chosen day in the start month at the schedule time.
                // It can fall before the start, and then the loop below moves to the next month.
                DateTime dtAdd = dtFrom.AddDays(iEveryday);
                DateTime dtSot = dtAdd.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);
                DateTime dtTarget = System.DateTime.Now;
                if (System.DateTime.Compare(dtTarget, dtSchedule) < 0)
                {
                    dtTarget = dtSchedule;
                }
                // Steps a month at a time until the run is not before the target, each time on the
                // chosen day or the last day of a shorter month, so a day like 31 comes back after a
                // short month.
                DateTime dtMonth = dtFrom.Date.AddDays(1 - dtFrom.Day);
                while (System.DateTime.Compare(dtSot, dtTarget) < 0)
                {
                    dtMonth = dtMonth.AddMonths(1);
                    dtSot = dtMonth.AddDays(Math.Min(iEvery, DateTime.DaysInMonth(dtMonth.Year, dtMonth.Month)) - 1).Add(dtSot.TimeOfDay);
                }
                // Example: start on the 20th of a 30-day month, day 31, with now before the start.
                // The first candidate is the 30th, which is not before the target, so it is
                // returned directly.
                return dtSot.ToString();
            }
            else
            {
                return "";
            }

        }
    }


    /// <summary>
    /// Returns true when dtFrm is earlier than midnight of the Monday after dt's Monday-based week.
    /// Dates in earlier weeks also return true, because only that upper bound is checked.
    /// </summary>
    public bool WeekContains(DateTime dt, DateTime dtFrm)
    {
        DateTime dtFirstDay = GetFirstDayofWeek(dt);
        dtFirstDay = dtFirstDay.Date;
            if (System.DateTime.Compare(dtFirstDay.AddDays(7), dtFrm) > 0) 
            { 
                return true; 
            }
        return false;
    }

    /// <summary>
    /// Returns the Monday of dt's week and keeps dt's time of day, since AddDays shifts the whole
    /// value. Example: Sunday 14:00 gives Monday 14:00, six days earlier.
    /// </summary>
    public DateTime GetFirstDayofWeek(DateTime dt)
    {
        return dt.AddDays(-GetDayOfWeek(dt));
    }

    /// <summary>
    /// Returns the next checked day index after i, from 0 (Monday) to 6 (Sunday), or -1 when none
    /// follow. Passing -1 starts from Monday. It reads htDayofWeek, so LoadDayAval must first be
    /// called for the schedule row.
    /// </summary>
    public int GetNextAvalInWeek(int i)
    {
        i++;
        for (; i < 7; i++)
        {
            if (htDayofWeek[i.ToString()].ToString() == "true")
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Maps DayOfWeek to a Monday-first index, Monday 0 through Sunday 6, unlike the enum, where
    /// Sunday is 0. This index matches the keys of htDayofWeek.
    /// </summary>
    public int GetDayOfWeek(DateTime dt)
    {
        int iRet = 0;
        switch (dt.DayOfWeek)
        {
            case DayOfWeek.Monday:
                iRet = 0;
                break;
            case DayOfWeek.Tuesday:
                iRet = 1;
                break;
            case DayOfWeek.Wednesday:
                iRet = 2;
                break;
            case DayOfWeek.Thursday:
                iRet = 3;
                break;
            case DayOfWeek.Friday:
                iRet = 4;
                break;
            case DayOfWeek.Saturday:
                iRet = 5;
                break;
            case DayOfWeek.Sunday:
                iRet = 6;
                break;
            default :
                iRet = 0;
                break;
        }
        return iRet;
    }


    /// <summary>
    /// Weekday flags filled by LoadDayAval and read by GetNextAvalInWeek. The keys "0" to "6" run
    /// Monday first, and the values are the strings "true" or "false".
    /// </summary>
    public Hashtable htDayofWeek = null;
    /// <summary>
    /// Rebuilds the table with a fresh Hashtable on each call, since Add throws on a key that
    /// already exists. A column value of "1" marks the day "true", and anything else marks it
    /// "false".
    /// </summary>
    public void LoadDayAval(DataRow dr)
    {
        htDayofWeek = new Hashtable();

        if (dr["sys_schedule_weekly_mon"].ToString() == "1")
        { htDayofWeek.Add("0", "true"); }
        else
        { htDayofWeek.Add("0", "false"); }

        if (dr["sys_schedule_weekly_tue"].ToString() == "1")
        { htDayofWeek.Add("1", "true"); }
        else
        { htDayofWeek.Add("1", "false"); }

        if (dr["sys_schedule_weekly_wed"].ToString() == "1")
        { htDayofWeek.Add("2", "true"); }
        else
        { htDayofWeek.Add("2", "false"); }

        if (dr["sys_schedule_weekly_thu"].ToString() == "1")
        { htDayofWeek.Add("3", "true"); }
        else
        { htDayofWeek.Add("3", "false"); }

        if (dr["sys_schedule_weekly_fri"].ToString() == "1")
        { htDayofWeek.Add("4", "true"); }
        else
        { htDayofWeek.Add("4", "false"); }

        if (dr["sys_schedule_weekly_sat"].ToString() == "1")
        { htDayofWeek.Add("5", "true"); }
        else
        { htDayofWeek.Add("5", "false"); }

        if (dr["sys_schedule_weekly_sun"].ToString() == "1")
        { htDayofWeek.Add("6", "true"); }
        else
        { htDayofWeek.Add("6", "false"); }

    }

    /// <summary>
    /// Shows text in the centred message dialog. It uses lbMsg, the same label the name dialog uses
    /// for validation.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    #endregion

    /// <summary>
    /// Grid binding helper: a numeric value is treated as a report id and replaced by the report's
    /// name through RplTm. Non-numeric values, and ids with no report row, come back unchanged.
    /// </summary>
    public string GetReportInfo(object obj)
    {
        string val = obj.ToString();
        if (!LayUtil.IsNumeric(val)) { return val; }
        string v = val;
        DataSet ds = ReportingDA.GetReportInfo(val);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            v = LayUtil.RplTm(Application, ds.Tables[0].Rows[0]["sys_report_name"].ToString());
        }
        return v;
    }

    /// <summary>
    /// Builds the email page link for a schedule id, the same address imgSaveSchedule_Click
    /// redirects a new schedule to.
    /// </summary>
    public string GetEmailURL(object obj)
    {
        return "ReportEmail.aspx?sys_schedule_id=" + obj.ToString();
    }

    #region Dropdownchange
    /// <summary>
    /// Re-evaluates the CSV option for the newly chosen report and clears any earlier validation
    /// message.
    /// </summary>
    protected void ddReportList_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        SetCsvVisibility(ddReportList.SelectedValue);
        lbMsg.Text = "";
    }
    /// <summary>
    /// Only numeric ids are looked up, so the placeholder leaves the checkbox as it was. The type
    /// attribute on the report XML's root decides the rest. "Grid" shows the CSV option and keeps
    /// its state. Any other type hides and unchecks it, so btnUpdName_Click saves CSV as "false".
    /// </summary>
    private void SetCsvVisibility(string strReportId)
    {
        if (LayUtil.IsNumeric(strReportId))
        {
            // Load the report from Xml
            XmlDocument xmlReportList = ReportingDA.LoadReportXml(strReportId);
            if (xmlReportList.DocumentElement.GetAttribute("type") != "Grid")
            {
                chkCsv.Checked = false;
                chkCsv.Visible = false;
            }
            else
            {
                chkCsv.Visible = true;
            }
        }

    }
    #endregion
}
