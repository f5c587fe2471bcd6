/*
 * Lets an administrator create, edit, time and delete report schedules listed in a grid. Page_Load
 * calls LayUtil.CheckLoginAdmin, fills the report drop-down and hides the dialogs only on the
 * first request, and rebinds the grid on every request. The hidden text boxes textIDH and textOPH
 * carry the current schedule id and operation between postbacks, and ViewState["newreport"] marks
 * a schedule just added, so saving its timing redirects to the email page. Saving a timing writes
 * the daily, weekly or monthly fields, then GetNextRunTime reads the row back and its result is
 * stored as the next run. The weekly calculation needs LoadDayAval to fill htDayofWeek before
 * GetNextAvalInWeek reads it.
 */
using System;
using System.Text;
using System.Collections;
using System.Data;
using Infragistics.WebUI.UltraWebChart;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;

public partial class ReportScheduling : System.Web.UI.Page
{
    /// <summary>
    /// Maps day keys "0" to "6" (Monday to Sunday) to the strings "true" or "false". LoadDayAval
    /// replaces it for each weekly calculation and GetNextAvalInWeek reads it, so it is null until
    /// LoadDayAval has run.
    /// </summary>
    public Hashtable htDayofWeek;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitMyCtrl();
        }
        // The grid is rebound on every request, postbacks included. Control event handlers run
        // after Page_Load, so handlers that change schedules call UpdateList again to show their
        // change.
        UpdateList();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Hooked in OnInit so the handler is in place before the grid binds its rows in Page_Load.
        dg.InitializeRow += new InitializeRowEventHandler(dg_InitializeRow);
    }

    private void dg_InitializeRow(Object sender, RowEventArgs e)
    {
        // Reapplies the application font to the whole form once for each grid row initialised.
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Fills the report drop-down with a leading "Select report" item, whose empty value
    /// btnUpdName_Click rejects, followed by the reports the current user may pick. It then hides
    /// every dialog and runs only on the first request.
    /// </summary>
    private void InitMyCtrl()
    {
        DataSet ds = ReportingDA.GetAllReports();
        if (ds != null && ds.Tables.Count > 0)
        {
            DropDownItem ddi = new DropDownItem("Select report", "");
            ddReportList.Items.Add(ddi);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A report flagged for restricted access is skipped unless the session user is
                // "Admin" or ReportingDA.UserAllowed allows this user for it.
                if (dr["sys_report_resaccess"].ToString() == "true"
                    && Session["User"].ToString() != "Admin"
                    && !ReportingDA.UserAllowed(dr["sys_report_id"].ToString(), Session["User"].ToString()))
                {
                    continue;
                }
                else
                {
                    // Reports in the "problem" or "change" group are listed only when the
                    // "apprpclevel" setting is "true".
                    if (SysDA.GetSettingValue("apprpclevel", Application) != "true"
                        && (dr["sys_report_group"].ToString() == "problem"
                            || dr["sys_report_group"].ToString() == "change"))
                    {
                        continue;
                    }
                    else
                    {
                        ddi = new DropDownItem(LayUtil.RplTm(Application, dr["sys_report_name"].ToString()), dr["sys_report_id"].ToString());
                        ddReportList.Items.Add(ddi);
                    }
                }
            }
            // Selects the placeholder so no report is chosen by default.
            ddReportList.SelectedItemIndex = 0;
        }

        dialogSchedule.WindowState = DialogWindowState.Hidden;
        dialogScheduleName.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }
    private void UpdateList()
    {
        // The grid's data source is cleared before fetching, so when the query returns no tables
        // the grid is left unbound rather than showing the old rows.
        dg.ClearDataSource();
        DataSet ds = ReportingDA.GetReportSchedule();
        if (ds == null || ds.Tables.Count <= 0)
        {
            return;
        }
        dg.DataSource = ds;
        dg.DataBind();
    }
    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // Deletes the schedule whose id sits in textIDH. On failure the confirm dialog stays open
        // with the message; on success it closes and the grid is rebound.
        string strId = textIDH.Text;
        if (!TaskDA.DelSchedule(strId))
        {
            lbDelMSG.Text = "Failed to Delete.";
            return;
        }
        else
        {
            dialogDelConfirm.WindowState = DialogWindowState.Hidden;
            UpdateList();
        }
    }
    public string GetSchedule(Object obj)
    {
        string schedule = obj.ToString();
        // An empty schedule text becomes "Click to Set", so a schedule with no timing yet still
        // shows a label.
        if (schedule == "") 
        { 
            schedule = "Click to Set"; 
        }
        return schedule;
    }
    protected void btnUpdName_Click(object sender, ImageClickEventArgs e)
    {
        lbMsg.Text = "";

        // The placeholder item has an empty value, so this rejects saving with no report chosen.
        if (ddReportList.SelectedValue == "")
        {
            lbMsg.Text = "Please select report.";
            return;
        }

        string strId = textIDH.Text;
        string strOp = textOPH.Text;
        // PDF is attached unless its box is cleared, and CSV only when its box is checked. Both
        // are stored as the strings "true" or "false".
        string strPdfChk = "true";
        if (!chkPdf.Checked) { strPdfChk = "false"; }
        string strCsvChk = "false";
        if (chkCsv.Checked) { strCsvChk = "true"; }

        // Any operation other than "Add" is treated as an update of the schedule in textIDH.
        if (strOp == "Add")
        {
            if (!ReportingDA.InsSchedule(textName.Text, ddReportList.SelectedValue, strPdfChk, strCsvChk))
            {
                lbMsg.Text = "Failed to save.";
                return;
            }
            else
            {
                dialogScheduleName.WindowState = DialogWindowState.Hidden;
                dialogSchedule.WindowState = DialogWindowState.Normal;
                // Marks the schedule as new, so imgSaveSchedule_Click redirects to the email
                // settings page once its timing is saved.
                ViewState["newreport"] = "true";
                // The new schedule's id is taken as the highest id and stored in textIDH, so the
                // scheduling dialog that opens next saves against it.
                textIDH.Text = ReportingDA.GetMaxScheduleId();
                UpdateList();
            }
        }
        else
        {
            if (!ReportingDA.UpdSchedule(strId, textName.Text, ddReportList.SelectedValue, strPdfChk, strCsvChk))
            {
                lbMsg.Text = "Failed to save.";
                return;
            }
            else
            {
                dialogScheduleName.WindowState = DialogWindowState.Hidden;
                UpdateList();
            }
        }
    }

    protected void btnEditPre_Click(object sender, EventArgs e)
    {
        // The row id comes from the clicked link's CommandArgument and is kept in textIDH with the
        // operation "Update". The name dialog opens even if no row is found, keeping whatever
        // values the fields held.
        LinkButton b = (LinkButton)sender;
        string rowid = b.CommandArgument;
        textIDH.Text = rowid;
        textOPH.Text = "Update";
       
        DataSet ds = TaskDA.GetTaskScheduleById(rowid);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            textName.Text = dr["sys_schedule_name"].ToString();
            ddReportList.SelectedValue = dr["sys_report_id"].ToString();
            if (dr["sys_attach_pdf"].ToString() == "true") { chkPdf.Checked = true; } else { chkPdf.Checked = false; }
            if (dr["sys_attach_csv"].ToString() == "true") { chkCsv.Checked = true; } else { chkCsv.Checked = false; }
            // Hides and clears the CSV option if the loaded report is not a grid report, after the
            // stored CSV flag was applied.
            SetCsvVisibility(ddReportList.SelectedValue);
        }
        textName.Focus();
        dialogScheduleName.WindowState = DialogWindowState.Normal;
    }

    protected void btnSchedulingClick(object sender, EventArgs e)
    {
        // Fills the scheduling dialog from the stored row: the radio matching sys_schedule_by is
        // checked and that type's time and interval are loaded. An empty time is shown as now and
        // a non-numeric interval or day as 1. The dialog opens only when the row exists.
        LinkButton b = (LinkButton)sender;
        string rowid = b.CommandArgument;
        textIDH.Text = rowid;
       
        DataSet ds = TaskDA.GetTaskScheduleById(rowid);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];

            string strDateFrom = dr["sys_schedule_from"].ToString();
            // An empty start date leaves the date picker with its previous value.
            if (strDateFrom != "")
            {
                dateFrom.Value = DateTime.Parse(strDateFrom);
            }
            // All radios are cleared first so only the stored type ends up checked.
            radioDaily.Checked = false;
            radioWeekly.Checked = false;
            radioMonthly.Checked = false;
            string strType = dr["sys_schedule_by"].ToString();
            if (strType == "daily")
            {
                radioDaily.Checked = true;
                
                string strDailyTm = dr["sys_schedule_time"].ToString();
                if (strDailyTm == "")
                {
                    timeDaily.Value = DateTime.Now;
                }
                else
                {
                    timeDaily.Value = DateTime.Parse(strDailyTm);
                }

                string strDailyEvery = dr["sys_schedule_daily_every"].ToString();
                if (LayUtil.IsNumeric(strDailyEvery))
                {
                    nDaily.Value = int.Parse(strDailyEvery);
                }
                else
                {
                    nDaily.Value = 1;
                }
            }
            else if(strType == "weekly")
            {
                radioWeekly.Checked = true;

                string strWeeklyTm = dr["sys_schedule_time"].ToString();
                if (strWeeklyTm == "")
                {
                    timeWeekly.Value = DateTime.Now;
                }
                else
                {
                    timeWeekly.Value = DateTime.Parse(strWeeklyTm);
                }

                string strWeeklyEvery = dr["sys_schedule_weekly_every"].ToString();
                if (LayUtil.IsNumeric(strWeeklyEvery))
                {
                    nWeekly.Value = int.Parse(strWeeklyEvery);
                }
                else
                {
                    nWeekly.Value = 1;
                }
                // A stored day flag of "1" checks its box and any other value unchecks it. Day
                // boxes are set only here, so other types leave them as they were.
                if (dr["sys_schedule_weekly_mon"].ToString() == "1") { chkMon.Checked = true; } else { chkMon.Checked = false; }
                if (dr["sys_schedule_weekly_tue"].ToString() == "1") { chkTue.Checked = true; } else { chkTue.Checked = false; }
                if (dr["sys_schedule_weekly_wed"].ToString() == "1") { chkWed.Checked = true; } else { chkWed.Checked = false; }
                if (dr["sys_schedule_weekly_thu"].ToString() == "1") { chkThu.Checked = true; } else { chkThu.Checked = false; }
                if (dr["sys_schedule_weekly_fri"].ToString() == "1") { chkFri.Checked = true; } else { chkFri.Checked = false; }
                if (dr["sys_schedule_weekly_sat"].ToString() == "1") { chkSat.Checked = true; } else { chkSat.Checked = false; }
                if (dr["sys_schedule_weekly_sun"].ToString() == "1") { chkSun.Checked = true; } else { chkSun.Checked = false; }
            }
            else if (strType == "monthly")
            {
                radioMonthly.Checked = true;
                
                string strMonthlyTm = dr["sys_schedule_time"].ToString();
                if (strMonthlyTm == "")
                {
                    timeMonthly.Value = DateTime.Now;
                }
                else
                {
                    timeMonthly.Value = DateTime.Parse(strMonthlyTm);
                }

                string strMonthlyDay = dr["sys_schedule_monthly_day"].ToString();
                if (LayUtil.IsNumeric(strMonthlyDay))
                {
                    nMonthly.Value = int.Parse(strMonthlyDay);
                }
                else
                {
                    nMonthly.Value = 1;
                }
            }
            else
            {
                // A row with no recognised type opens as daily, every 1 day, at the current time.
                radioDaily.Checked = true;
                nDaily.Value = 1;
                timeDaily.Value = DateTime.Now;
            }
            dialogSchedule.WindowState = DialogWindowState.Normal;
        }
    }

    protected void imgSaveSchedule_Click(object sender, ImageClickEventArgs e)
    {
        // Saves the timing for the schedule in textIDH from whichever radio is checked, together
        // with a readable description built here, then computes and stores the next run time. If
        // no radio is checked, no timing is written but the next run is still recomputed from the
        // stored row.
        string strId = textIDH.Text;
        if (radioDaily.Checked)
        {
            DateTime dtTime = (DateTime)timeDaily.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("At ");
            sb.Append(dtTime.ToLongTimeString());
            sb.Append(" every ");
            // The count is written only when it exceeds 1. With nDaily 3 at 09:00 the text reads
            // like "At 9:00:00 AM every 3 days, starting" plus the start date, while 1 gives the
            // singular "day" with no number. Time and date formats follow the current culture.
            if (int.Parse(nDaily.Value.ToString()) > 1)
            {
                sb.Append(nDaily.Value.ToString());
                sb.Append(" days, starting ");
            }
            else
            {
                sb.Append(" day, starting ");
            }
            sb.Append(dtFrom.ToShortDateString());

            if (!TaskDA.UpdScheduleDaily(strId, dtTime, nDaily.Value.ToString(), dtFrom, sb.ToString()))
            {
                ShowMsg("Failed to save.");
                return;
            }
        }
        else if (radioWeekly.Checked)
        {
            // A weekly timing with no day checked would leave GetNextRunTime with no day to pick,
            // so it is refused.
            if (chkMon.Checked == false
                && chkTue.Checked == false
                && chkWed.Checked == false
                && chkThu.Checked == false
                && chkFri.Checked == false
                && chkSat.Checked == false
                && chkSun.Checked == false)
            {
                ShowMsg("Invalid weekly scheduling. Ensure one or more days are checked.");
                return;
            }

            DateTime dtTime = (DateTime)timeWeekly.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("At ");
            sb.Append(dtTime.ToLongTimeString());
            sb.Append(" every ");
            // bFirst puts ", " only between day names, so Mon and Thu give "Mon, Thu".
            bool bFirst = true;
            if (chkMon.Checked) { if (!bFirst) { sb.Append(", "); } sb.Append("Mon"); bFirst = false; }
            if (chkTue.Checked) { if (!bFirst) { sb.Append(", "); } sb.Append("Tue"); bFirst = false; }
            if (chkWed.Checked) { if (!bFirst) { sb.Append(", "); } sb.Append("Wed"); bFirst = false; }
            if (chkThu.Checked) { if (!bFirst) { sb.Append(", "); } sb.Append("Thu"); bFirst = false; }
            if (chkFri.Checked) { if (!bFirst) { sb.Append(", "); } sb.Append("Fri"); bFirst = false; }
            if (chkSat.Checked) { if (!bFirst) { sb.Append(", "); } sb.Append("Sat"); bFirst = false; }
            if (chkSun.Checked) { if (!bFirst) { sb.Append(", "); } sb.Append("Sun"); bFirst = false; }
            sb.Append(" of every ");
            if (int.Parse(nWeekly.Value.ToString()) > 1)
            {
                sb.Append(nWeekly.Value.ToString());
                sb.Append(" weeks, starting ");
            }
            else
            {
                sb.Append(" week, starting ");
            }
            sb.Append(dtFrom.ToShortDateString());

            if (!TaskDA.UpdScheduleWeekly(strId, (DateTime)timeWeekly.Value, nWeekly.Value.ToString(), (DateTime)dateFrom.Value, sb.ToString(),
                                            chkMon.Checked, chkTue.Checked, chkWed.Checked, chkThu.Checked, chkFri.Checked, chkSat.Checked, chkSun.Checked))
            {
                ShowMsg("Failed to save.");
                return;
            }
        }
        else if (radioMonthly.Checked)
        {
            DateTime dtTime = (DateTime)timeMonthly.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("At ");
            sb.Append(dtTime.ToLongTimeString());
            sb.Append(" on day ");
            sb.Append(nMonthly.Value.ToString());
            sb.Append(" of every month, starting ");
            sb.Append(dtFrom.ToShortDateString());

            if (!TaskDA.UpdScheduleMonthly(strId, (DateTime)timeMonthly.Value, nMonthly.Value.ToString(), (DateTime)dateFrom.Value, sb.ToString()))
            {
                ShowMsg("Failed to save.");
                return;
            }
        }
        // GetNextRunTime reads the row back from the database, so it must run after the
        // type-specific update above has been saved.
        string strNextRun = GetNextRunTime(strId);
        if (!TaskDA.UpdScheduleNextRun(strId, strNextRun))
        {
            ShowMsg("Failed to set next run time.");
            return;
        }
        // A schedule added earlier on this page goes on to its email settings; an edited one just
        // closes the dialog and refreshes the grid.
        if (ViewState["newreport"] != null && ViewState["newreport"].ToString() == "true")
        {
            Response.Redirect("ReportEmail.aspx?sys_schedule_id=" + strId);
        }
        else
        {
            dialogSchedule.WindowState = DialogWindowState.Hidden;
            UpdateList();
        }
    }
    public string GetNextRunTime(string strId)
    {
        // Returns, as a string, the first run not before the current time or the start, or an
        // empty string when the row is missing, the type is unknown or a weekly schedule has no
        // days. Each branch combines the start date, or today when it is empty, with the time of
        // day from sys_schedule_time.
        DataSet ds = TaskDA.GetTaskScheduleById(strId);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return "";
        }
        
        DataRow dr = ds.Tables[0].Rows[0];
        string strFreq = dr["sys_schedule_by"].ToString();
        if (strFreq == "daily")
        {
            string strEvery = dr["sys_schedule_daily_every"].ToString();
            int nEvery = 1;
            if (LayUtil.IsNumeric(strEvery))
            {
                nEvery = int.Parse(strEvery);
                // A zero or negative interval is raised to 1 so the stepping loop below always
                // moves forward.
                if (nEvery <= 0) { nEvery = 1; }
            }
            string strFrm = dr["sys_schedule_from"].ToString();
            DateTime dtFrom = DateTime.Now;
            if (strFrm != "")
            {
                dtFrom = DateTime.Parse(strFrm);
            }
            DateTime dtSchedule = dtFrom.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);
            // Steps whole intervals from the first run. With a start of Monday 09:00, every 2
            // days, and now Thursday 10:00, it goes to Wednesday 09:00 and then returns Friday
            // 09:00.
            while (DateTime.Compare(dtSchedule, DateTime.Now) < 0)
            {
                dtSchedule = dtSchedule.AddDays(nEvery);
            }
            return dtSchedule.ToString();
        }
        else if (strFreq == "weekly")
        {
            string strEvery = dr["sys_schedule_weekly_every"].ToString();
            int nEvery = 1;
            if (LayUtil.IsNumeric(strEvery))
            {
                nEvery = int.Parse(strEvery);
                if (nEvery <= 0) { nEvery = 1; }
            }
            string strFrm = dr["sys_schedule_from"].ToString();
            DateTime dtFrom = DateTime.Now;
            if (strFrm != "")
            {
                dtFrom = DateTime.Parse(strFrm);
            }
            DateTime dtSchedule = dtFrom.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);
            DateTime dtNow = DateTime.Now;
            // Counting begins at the later of now and the first run, so days before a future start
            // date are not picked.
            if (DateTime.Compare(dtNow, dtSchedule) < 0)
            {
                dtNow = dtSchedule;
            }

            // Loads the checked days into htDayofWeek, which GetNextAvalInWeek needs. Passing -1
            // asks for the first checked day from Monday.
            LoadDayAval(dr);
            int nDays = GetNextAvalInWeek(-1);
            if (nDays == -1)
            {
                return "";
            }

            // The week start is the Monday of the start week, keeping the scheduled time of day,
            // so adding nDays lands on that day at the run time.
            DateTime dtAddWk = GetFirstDayofWeek(dtSchedule);
            DateTime dtAddDy = dtAddWk.AddDays(nDays);

            // Week starts advance by nEvery weeks from the start week. Only when a week's end is
            // not before dtNow are its checked days scanned in order for one not before dtNow;
            // otherwise dtAddDy stays behind and the loop moves on. With Mon and Thu checked, a
            // start of Monday 09:00 and now Wednesday noon that week, Mon 09:00 is passed and Thu
            // 09:00 is returned.
            while (DateTime.Compare(dtAddDy, dtNow) < 0)
            {
                if ( DateTime.Compare(dtAddWk.AddDays(7), dtNow) >= 0 )
                {
                    nDays = GetNextAvalInWeek(-1);
                    dtAddDy = dtAddWk.AddDays(nDays);
                    while (DateTime.Compare(dtAddDy, dtNow) < 0)
                    {
                        nDays = GetNextAvalInWeek(nDays);
                        // -1 means no checked day remains in this week, so the next week in the
                        // sequence is tried.
                        if (nDays == -1)
                        {
                            break;
                        }
                        dtAddDy = dtAddWk.AddDays(nDays);
                    }
                }
                dtAddWk = dtAddWk.AddDays(nEvery * 7);
            }
            return dtAddDy.ToString();
        }
        else if (strFreq == "monthly")
        {
            string strDay = dr["sys_schedule_monthly_day"].ToString();
            int nDay = 1;
            if (LayUtil.IsNumeric(strDay))
            {
                nDay = int.Parse(strDay);
            }
            string strFrm = dr["sys_schedule_from"].ToString();
            DateTime dtFrom = DateTime.Now;
            if (strFrm != "")
            {
                dtFrom = DateTime.Parse(strFrm);
            }
            DateTime dtSchedule = dtFrom.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);

            // The first candidate is the chosen day in the start month, capped at that month's
            // length, and can fall before the start date, in which case the loop moves on. With
            // day 31, a 30-day month and a start on the 10th, diff is 20 and the candidate is the
            // 30th.
            int diff = Math.Min(nDay, DateTime.DaysInMonth(dtFrom.Year, dtFrom.Month)) - dtFrom.Day;
            DateTime dtDay = dtFrom.AddDays(diff);
            DateTime dtRun = dtDay.Date.Add(DateTime.Parse(dr["sys_schedule_time"].ToString()).TimeOfDay);
            DateTime dtNow = DateTime.Now;
            // As in the weekly case, a future start raises the comparison point so an earlier
            // candidate is passed over.
            if (DateTime.Compare(dtNow, dtSchedule) < 0)
            {
                dtNow = dtSchedule;
            }
            // Steps a month at a time until the run is not before now or the start, each time on
            // the chosen day or the last day of a shorter month.
            DateTime dtMonth = dtFrom.Date.AddDays(1 - dtFrom.Day);
            while (DateTime.Compare(dtRun, dtNow) < 0)
            {
                dtMonth = dtMonth.AddMonths(1);
                // Takes the month's first day plus the capped day minus one, so day 31 gives the
                // 28th or 29th in February. The time of day is carried over from the previous
                // candidate.
                dtRun = dtMonth.AddDays(Math.Min(nDay, DateTime.DaysInMonth(dtMonth.Year, dtMonth.Month)) - 1).Add(dtRun.TimeOfDay);
            }
            return dtRun.ToString();
        }
        else
        {
            return "";
        }
    }

    public bool WeekContains(DateTime dt, DateTime dtFrm)
    {
        // Returns true when midnight seven days after the Monday of dt's week is later than dtFrm.
        DateTime dtStart = GetFirstDayofWeek(dt);
        if (DateTime.Compare(dtStart.Date.AddDays(7), dtFrm) > 0)
        {
            return true;
        }
        return false;
    }
    
    public DateTime GetFirstDayofWeek(DateTime dt)
    {
        // Moves dt back to the Monday of its week without changing the time of day; a Sunday goes
        // back 6 days.
        return dt.AddDays(-GetDayOfWeek(dt));
    }

    public int GetNextAvalInWeek(int i)
    {
        // Returns the smallest day index after i whose htDayofWeek entry is "true", or -1 when
        // none remains below 7. Passing -1 starts the search at Monday, and LoadDayAval must have
        // run first.
        i++;
        for (; i < 7; i++ )
        {
            if (htDayofWeek[i.ToString()].ToString() == "true")
            {
                return i;
            }
        }
        return -1;
    }

    public int GetDayOfWeek(DateTime dt)
    {
        // Renumbers DayOfWeek so Monday is 0 and Sunday is 6, unlike the framework's numbering
        // where Sunday is 0. This Monday-first order matches the htDayofWeek keys.
        int res = 0;
        switch (dt.DayOfWeek)
        {
            case DayOfWeek.Monday: res = 0; break;
            case DayOfWeek.Tuesday: res = 1; break;
            case DayOfWeek.Wednesday: res = 2; break;
            case DayOfWeek.Thursday: res = 3; break;
            case DayOfWeek.Friday: res = 4; break;
            case DayOfWeek.Saturday: res = 5; break;
            case DayOfWeek.Sunday: res = 6; break;
            default: res = 0; break;
        }
        return res;
    }

    public void LoadDayAval(DataRow dr)
    {
        // Builds a new table on every call so days from an earlier row do not carry over. A day
        // column holding "1" becomes "true" and any other value "false".
        htDayofWeek = new Hashtable();
        if (dr["sys_schedule_weekly_mon"].ToString() == "1") { htDayofWeek.Add("0", "true"); } else { htDayofWeek.Add("0", "false"); }
        if (dr["sys_schedule_weekly_tue"].ToString() == "1") { htDayofWeek.Add("1", "true"); } else { htDayofWeek.Add("1", "false"); }
        if (dr["sys_schedule_weekly_wed"].ToString() == "1") { htDayofWeek.Add("2", "true"); } else { htDayofWeek.Add("2", "false"); }
        if (dr["sys_schedule_weekly_thu"].ToString() == "1") { htDayofWeek.Add("3", "true"); } else { htDayofWeek.Add("3", "false"); }
        if (dr["sys_schedule_weekly_fri"].ToString() == "1") { htDayofWeek.Add("4", "true"); } else { htDayofWeek.Add("4", "false"); }
        if (dr["sys_schedule_weekly_sat"].ToString() == "1") { htDayofWeek.Add("5", "true"); } else { htDayofWeek.Add("5", "false"); }
        if (dr["sys_schedule_weekly_sun"].ToString() == "1") { htDayofWeek.Add("6", "true"); } else { htDayofWeek.Add("6", "false"); }
    }

    private void ShowMsg(string strMsg)
    {
        // Writes the text to the lbMsg label, which the name dialog also uses, and opens the
        // message dialog centred.
        lbMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Center;
    }


    public string GetReportInfo(Object obj)
    {
        // Turns a report id into its display name. A non-numeric value is returned unchanged, and
        // a numeric id with no matching report falls back to the id itself.
        string reportid = obj.ToString();
        if (!LayUtil.IsNumeric(reportid)) {
            return reportid;
        } else {
            string uiname = reportid;
            DataSet ds = ReportingDA.GetReportInfo(reportid);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                uiname = LayUtil.RplTm(Application, ds.Tables[0].Rows[0]["sys_report_name"].ToString());
            }
            return uiname;
        }
    }
    public string GetEmailURL(Object obj)
    {
        // Builds the link to the email settings page for a schedule id, the same address
        // imgSaveSchedule_Click redirects a new schedule to.
        return "ReportEmail.aspx?sys_schedule_id=" + obj.ToString();
    }

    protected void ddReportList_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
        // Refreshes the CSV option for the newly chosen report and clears any earlier message.
        SetCsvVisibility(ddReportList.SelectedValue);
        lbMsg.Text = "";
    }
    private void SetCsvVisibility(string strReportId)
    {
        // CSV is offered only for reports whose XML root has type "Grid"; other reports get the
        // box cleared and hidden. A non-numeric id, such as the placeholder's empty value, leaves
        // the box as it was.
        if(LayUtil.IsNumeric(strReportId))
        {
            XmlDocument xmlDoc = ReportingDA.LoadReportXml(strReportId);
            if (xmlDoc.DocumentElement.GetAttribute("type") != "Grid")
            {
                chkCsv.Checked = false;
                chkCsv.Visible = false;
                return;
            }
            chkCsv.Visible = true;
        }
    }
}
