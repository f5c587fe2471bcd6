/*
 * Manages recurring schedules on an ASP.NET page. It lists them in a grid, lets the user add,
 * rename or delete one, and edit its daily, weekly or monthly recurrence in dialogs. The grid is
 * rebound from TaskDA on every request. The dialog handlers carry the chosen schedule id between
 * postbacks in textIDH, and textOPH chooses between adding and renaming. Saving a recurrence
 * writes the settings and a readable summary, then reads the row back so GetNextRunTime can work
 * out the next run from the stored values and save it. The weekly calculation needs LoadDayAval to
 * fill htDayofWeek before GetNextAvalInWeek walks it, using Monday-first indexes from
 * GetDayOfWeek.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.LayoutControls;

public partial class SchedulingTasks : System.Web.UI.Page
{
    public Hashtable htDepend = new Hashtable();
    /// <summary>
    /// Maps Monday-first day indexes "0" to "6" to the strings "true" or "false". LoadDayAval
    /// replaces it and GetNextAvalInWeek reads it, so they must run in that order.
    /// </summary>
    public Hashtable htDayofWeek = new Hashtable();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Checked on every request, postbacks included, before any control setup or data access.
        LayUtil.CheckLoginUser(Session, Response);
        if (!IsPostBack)
        {
            this.InitMyCtrl();
        }
        // The grid is rebound on every request, postbacks included, so it is current before event
        // handlers run. Handlers that change data call UpdateList again to show their changes.
        UpdateList();
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // Hooks the grid's per-row event so LayUtil.SetFont runs again as each row is created.
        this.dg.InitializeRow += new Infragistics.Web.UI.GridControls.InitializeRowEventHandler(this.dg_InitializeRow);
    }
    /// <summary>
    /// Runs once per grid row, and each time it applies the font to the whole form rather than only
    /// to the row.
    /// </summary>
    private void dg_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        LayUtil.SetFont(this.form1, Application);
    }
    private void InitMyCtrl()
    {
        // The action term comes from application state, so the title and the grid header both use
        // whatever word the application holds.
        lbTTL.Text = "Manage Recurring " + Application["appactionterm"];

        // All five dialogs start hidden. Handlers open one by setting its WindowState to Normal.
        dialogSchedule.WindowState = DialogWindowState.Hidden;
        dialogScheduleName.WindowState = DialogWindowState.Hidden;
        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        dialogHidden.WindowState = DialogWindowState.Hidden;
        dialogMsg.WindowState = DialogWindowState.Hidden;

        // Column index 5 is fixed, so reordering the grid's columns would put the pluralized term
        // on a different header.
        dg.Columns[5].Header.Text = Application["appactionterm"] + "s";

        LayUtil.SetFont(this.form1, Application);

    }

    private void UpdateList()
    {
        // The grid is cleared first, so when TaskDA returns null or no tables it shows no rows
        // rather than old data.
        dg.ClearDataSource();
        DataSet ds = TaskDA.GetTaskSchedule();
        if (ds != null && ds.Tables.Count > 0)
        {
            dg.DataSource = ds;
            dg.DataBind();
        }
    }

    protected void btnDel_Click(object sender, ImageClickEventArgs e)
    {
        // The id to delete is read from textIDH, not from the button that was clicked.
        string strId = textIDH.Text;

        // If the schedule row cannot be deleted, the handler stops here with the confirm dialog
        // still open and the failure shown. No linked tasks are touched.
        if (!TaskDA.DelSchedule(strId))
        {
            lbDelMSG.Text = "Failed to Delete.";
            return;
        }

        // Linked tasks are looked up only after the schedule delete succeeds, and each is deleted
        // by its sys_action_id. The result of each task delete does not stop the loop.
        DataSet dsTasks = TaskDA.GetScheduleTasks(strId);
        if (dsTasks != null && dsTasks.Tables.Count > 0)
        {
            foreach (DataRow row in dsTasks.Tables[0].Rows)
            {
                TaskDA.DelScheduleTask(row["sys_action_id"].ToString());
            }
        }

        dialogDelConfirm.WindowState = DialogWindowState.Hidden;
        UpdateList();
    }

    /// <summary>
    /// Builds the link from a grid row to that schedule's task list. obj is the schedule id and
    /// must not be null, since ToString is called on it.
    /// </summary>
    public string GetURL(Object obj)
    {
        return "SchedulingTaskList.aspx?sys_schedule_id=" + obj.ToString();
    }

    /// <summary>
    /// A schedule with no stored summary shows the prompt "Click to Set" instead of a blank cell,
    /// because DBNull.ToString gives an empty string.
    /// </summary>
    public string GetSchedule(Object obj)
    {
        string s = obj.ToString();
        if (s == "")
        {
            s = "Click to Set";
        }
        return s;
    }

    /// <summary>
    /// JavaScriptStringEncode escapes quotes and backslashes in the name so it can sit inside the
    /// single-quoted literal. The trailing return false keeps the click from posting back.
    /// </summary>
    public string GetRenameJS(Object obj)
    {
        return "btnRenamePre_Clicked(this,'" + HttpUtility.JavaScriptStringEncode(obj.ToString()) + "');return false;";
    }

    protected void btnUpdName_Click(object sender, ImageClickEventArgs e)
    {
        lbMsg.Text = "";
        string strId = textIDH.Text;
        string strOp = textOPH.Text;
        // Only the exact value "Add" inserts a new name. Any other value, such as the "Update" set
        // by btnEditPre_Click, renames the schedule whose id is in textIDH.
        if (strOp == "Add")
        {
            if (!TaskDA.InsScheduleName(textName.Text))
            {
                // On a failed save the name dialog stays open with the message, so the user can
                // retry.
                lbMsg.Text = "Failed to save.";
                return;
            }

            UpdateList();
            dialogScheduleName.WindowState = DialogWindowState.Hidden;
        }
        else
        {
            if (!TaskDA.UpdScheduleName(strId, textName.Text))
            {
                lbMsg.Text = "Failed to save.";
                return;
            }

            UpdateList();
            dialogScheduleName.WindowState = DialogWindowState.Hidden;
        }
    }

    protected void btnEditPre_Click(object sender, EventArgs e)
    {
        // The sender is cast to LinkButton, so this handler works only for link buttons whose
        // CommandArgument carries the schedule id.
        LinkButton lb = (LinkButton)sender;
        string scheduleId = lb.CommandArgument;
        textIDH.Text = scheduleId;
        textOPH.Text = "Update";
        DataSet dsSchedule = TaskDA.GetTaskScheduleById(scheduleId);
        // When no row comes back, textName keeps whatever it held before, and the dialog still
        // opens.
        if (dsSchedule != null && dsSchedule.Tables.Count > 0 && dsSchedule.Tables[0].Rows.Count > 0)
        {
            textName.Text = dsSchedule.Tables[0].Rows[0]["sys_schedule_name"].ToString();
        }

        textName.Focus();
        dialogScheduleName.WindowState = DialogWindowState.Normal;
    }

    protected void btnSchedulingClick(object sender, EventArgs e)
    {
        LinkButton lb = (LinkButton)sender;
        string scheduleId = lb.CommandArgument;
        textIDH.Text = scheduleId;
        // If the id matches no row, no control is touched and the recurrence dialog stays closed.
        DataSet dsSchedule = TaskDA.GetTaskScheduleById(scheduleId);
        if (dsSchedule != null && dsSchedule.Tables.Count > 0 && dsSchedule.Tables[0].Rows.Count > 0)
        {
            DataRow rs = dsSchedule.Tables[0].Rows[0];
            string strFrom = rs["sys_schedule_from"].ToString();
            // An empty start date leaves dateFrom with its previous value rather than clearing it.
            if (strFrom != "")
            {
                this.dateFrom.Value = DateTime.Parse(strFrom);
            }

            // All three radios are cleared first so that only the branch below decides which one
            // is checked.
            this.radioDaily.Checked = false;
            this.radioWeekly.Checked = false;
            this.radioMonthly.Checked = false;

            string s = rs["sys_schedule_by"].ToString();
            // Each mode fills only its own controls. A missing time falls back to the current
            // time, and a non-numeric interval falls back to 1.
            if (s == "daily")
            {
                this.radioDaily.Checked = true;
                string strTime = rs["sys_schedule_time"].ToString();
                if (strTime == "")
                {
                    this.timeDaily.Value = DateTime.Now;
                }
                else
                {
                    this.timeDaily.Value = DateTime.Parse(strTime);
                }

                string strEvery = rs["sys_schedule_daily_every"].ToString();
                if (LayUtil.IsNumeric(strEvery))
                {
                    this.nDaily.Value = int.Parse(strEvery);
                }
                else
                {
                    this.nDaily.Value = 1;
                }
            }
            else if (s == "weekly")
            {
                this.radioWeekly.Checked = true;
                string strTime = rs["sys_schedule_time"].ToString();
                if (strTime == "")
                {
                    this.timeWeekly.Value = DateTime.Now;
                }
                else
                {
                    this.timeWeekly.Value = DateTime.Parse(strTime);
                }

                string strEvery = rs["sys_schedule_weekly_every"].ToString();
                if (LayUtil.IsNumeric(strEvery))
                {
                    this.nWeekly.Value = int.Parse(strEvery);
                }
                else
                {
                    this.nWeekly.Value = 1;
                }

                // A weekday is checked only when its column holds the string "1". Any other value,
                // including an empty one, leaves it unchecked.
                if (rs["sys_schedule_weekly_mon"].ToString() == "1")
                {
                    this.chkMon.Checked = true;
                }
                else
                {
                    this.chkMon.Checked = false;
                }

                if (rs["sys_schedule_weekly_tue"].ToString() == "1")
                {
                    this.chkTue.Checked = true;
                }
                else
                {
                    this.chkTue.Checked = false;
                }

                if (rs["sys_schedule_weekly_wed"].ToString() == "1")
                {
                    this.chkWed.Checked = true;
                }
                else
                {
                    this.chkWed.Checked = false;
                }

                if (rs["sys_schedule_weekly_thu"].ToString() == "1")
                {
                    this.chkThu.Checked = true;
                }
                else
                {
                    this.chkThu.Checked = false;
                }

                if (rs["sys_schedule_weekly_fri"].ToString() == "1")
                {
                    this.chkFri.Checked = true;
                }
                else
                {
                    this.chkFri.Checked = false;
                }

                if (rs["sys_schedule_weekly_sat"].ToString() == "1")
                {
                    this.chkSat.Checked = true;
                }
                else
                {
                    this.chkSat.Checked = false;
                }

                if (rs["sys_schedule_weekly_sun"].ToString() == "1")
                {
                    this.chkSun.Checked = true;
                }
                else
                {
                    this.chkSun.Checked = false;
                }
            }
            else if (s == "monthly")
            {
                this.radioMonthly.Checked = true;
                string strTime = rs["sys_schedule_time"].ToString();
                if (strTime == "")
                {
                    this.timeMonthly.Value = DateTime.Now;
                }
                else
                {
                    this.timeMonthly.Value = DateTime.Parse(strTime);
                }
                // For monthly schedules the number is the day of the month, not an interval. A
                // non-numeric value becomes day 1.
                string strOn = rs["sys_schedule_monthly_day"].ToString();
                if (LayUtil.IsNumeric(strOn))
                {
                    this.nMonthly.Value = int.Parse(strOn);
                }
                else
                {
                    this.nMonthly.Value = 1;
                }
            }
            else 
            {
                // Any other mode value, including an empty one, opens the dialog with daily
                // defaults: every 1 day at the current time.
                this.radioDaily.Checked = true;
                this.nDaily.Value = 1;
                this.timeDaily.Value = DateTime.Now;
            }

            dialogSchedule.WindowState = DialogWindowState.Normal;
        }
    }

    protected void imgSaveSchedule_Click(object sender, ImageClickEventArgs e)
    {
        // The target schedule is the one btnSchedulingClick put in textIDH when the dialog opened.
        string strId = textIDH.Text;

        // Only the checked mode is saved. If no radio is checked, nothing is written here, but the
        // next run time below is still recalculated.
        if (radioDaily.Checked)
        {
            // The casts assume the editors hold values. The summary uses the current culture's
            // long time and short date formats.
            DateTime dtTime = (DateTime)timeDaily.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("At ");
            sb.Append(dtTime.ToLongTimeString());
            sb.Append(" every ");
            // The count is written only when it is above 1. An interval of 3 reads "At <time>
            // every 3 days, starting <date>", while an interval of 1 leaves out the number.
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
            // A weekly schedule needs at least one day. Without one, the message dialog opens and
            // nothing is saved.
            if (!chkMon.Checked && !chkTue.Checked && !chkWed.Checked
                && !chkThu.Checked && !chkFri.Checked && !chkSat.Checked && !chkSun.Checked)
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
            // firstone stays true until the first checked day is written, so commas go only
            // between days, in Monday-to-Sunday order. Mon and Wed with an interval of 2 give
            // "every Mon, Wed of every 2 weeks".
            bool firstone = true;
            if (chkMon.Checked)
            {
                if (!firstone)
                {
                    sb.Append(", ");
                }

                sb.Append("Mon");
                firstone = false;
            }
            if (chkTue.Checked)
            {
                if (!firstone)
                {
                    sb.Append(", ");
                }

                sb.Append("Tue");
                firstone = false;
            }
            if (chkWed.Checked)
            {
                if (!firstone)
                {
                    sb.Append(", ");
                }

                sb.Append("Wed");
                firstone = false;
            }
            if (chkThu.Checked)
            {
                if (!firstone)
                {
                    sb.Append(", ");
                }

                sb.Append("Thu");
                firstone = false;
            }
            if (chkFri.Checked)
            {
                if (!firstone)
                {
                    sb.Append(", ");
                }

                sb.Append("Fri");
                firstone = false;
            }
            if (chkSat.Checked)
            {
                if (!firstone)
                {
                    sb.Append(", ");
                }

                sb.Append("Sat");
                firstone = false;
            }
            if (chkSun.Checked)
            {
                if (!firstone)
                {
                    sb.Append(", ");
                }

                sb.Append("Sun");
                firstone = false;
            }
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
            // The seven day flags are passed in Monday-to-Sunday order.
            if (!TaskDA.UpdScheduleWeekly(strId, 
                        (DateTime)timeWeekly.Value, 
                        nWeekly.Value.ToString(), 
                        (DateTime)dateFrom.Value, 
                        sb.ToString(),
                        chkMon.Checked,
                        chkTue.Checked,
                        chkWed.Checked,
                        chkThu.Checked,
                        chkFri.Checked,
                        chkSat.Checked,
                        chkSun.Checked))
            {
                ShowMsg("Failed to save.");
                return;
            }
        }
        else if (radioMonthly.Checked)
        {
            DateTime dtTime = (DateTime)timeMonthly.Value;
            DateTime dtFrom = (DateTime)dateFrom.Value;
            // Day 15 reads "At <time> on day 15 of every month, starting <date>". The day is
            // written as entered, even though shorter months cannot reach it.
            StringBuilder sb = new StringBuilder();
            sb.Append("At ");
            sb.Append(dtTime.ToLongTimeString());
            sb.Append(" on day ");
            sb.Append(nMonthly.Value.ToString());
            sb.Append(" of every month, starting ");
            sb.Append(dtFrom.ToShortDateString());
            if (!TaskDA.UpdScheduleMonthly(strId,
                        (DateTime)timeMonthly.Value,
                        nMonthly.Value.ToString(),
                        (DateTime)dateFrom.Value,
                        sb.ToString()))
            {
                ShowMsg("Failed to save.");
                return;
            }
        }

        // This must run after the save above, because GetNextRunTime reads the schedule back from
        // TaskDA and so works from the stored values. An empty result is stored as it is.
        string strNextTime = GetNextRunTime(strId);
        if (!TaskDA.UpdScheduleNextRun(strId, strNextTime))
        {
            ShowMsg("Failed to set next run time.");
            return;
        }

        // The dialog closes only when both writes succeed. On either failure, ShowMsg reports it
        // and the schedule dialog stays open.
        dialogSchedule.WindowState = DialogWindowState.Hidden;
        UpdateList();

    }

    /// <summary>
    /// Returns the next run as DateTime.ToString text in the current culture. It returns an empty
    /// string when the id matches no row, when the mode is unknown, or, for weekly schedules, when
    /// no day is enabled. Each branch expects sys_schedule_time to hold a time, because
    /// DateTime.Parse throws on an empty string.
    /// </summary>
    public string GetNextRunTime(string strId)
    {
        DataSet dsSchedule = TaskDA.GetTaskScheduleById(strId);
        if (dsSchedule != null && dsSchedule.Tables.Count > 0 && dsSchedule.Tables[0].Rows.Count > 0)
        {
            DataRow rs = dsSchedule.Tables[0].Rows[0];
            string strMode = rs["sys_schedule_by"].ToString();
            if (strMode == "daily")
            {
                string strEvery = rs["sys_schedule_daily_every"].ToString();
                // The interval is forced to at least 1, so the stepping loop below always moves
                // forward and ends.
                int v = 1;
                if (LayUtil.IsNumeric(strEvery))
                {
                    v = int.Parse(strEvery);
                    if (v <= 0)
                    {
                        v = 1;
                    }
                }

                string strFrom = rs["sys_schedule_from"].ToString();
                DateTime dtFrom = DateTime.Now;
                if (strFrom != "")
                {
                    dtFrom = DateTime.Parse(strFrom);
                }
                DateTime dt1 = dtFrom.Date;
                DateTime dt2 = DateTime.Parse(rs["sys_schedule_time"].ToString());
                // The first candidate is the start date at the stored time of day, and it is
                // stepped by whole intervals until it is no longer earlier than now. Example:
                // start on day D at 09:00, every 3 days, with now at 10:00 on day D+4. D and D+3
                // are passed over, and D+6 at 09:00 is returned.
                DateTime dtNext = dt1.Add(dt2.TimeOfDay);

                while (DateTime.Compare(dtNext, DateTime.Now) < 0)
                {
                    dtNext = dtNext.AddDays(v);
                }

                return dtNext.ToString();
            }
            else if (strMode == "weekly")
            {
                string strEvery = rs["sys_schedule_weekly_every"].ToString();
                int v = 1;
                if (LayUtil.IsNumeric(strEvery))
                {
                    v = int.Parse(strEvery);
                    if (v <= 0)
                    {
                        v = 1;
                    }
                }

                string strFrom = rs["sys_schedule_from"].ToString();
                DateTime dtFrom = DateTime.Now;
                if (strFrom != "")
                {
                    dtFrom = DateTime.Parse(strFrom);
                }
                DateTime dt1 = dtFrom.Date;
                DateTime dt2 = DateTime.Parse(rs["sys_schedule_time"].ToString());
                DateTime dtTime = dt1.Add(dt2.TimeOfDay);
                DateTime dtNext;
                DateTime dtNow = DateTime.Now;
                // dtNow becomes the later of now and the first possible run, so a time before the
                // start is never returned.
                if (DateTime.Compare(dtNow, dtTime) < 0)
                {
                    dtNow = dtTime;
                }

                // Fills htDayofWeek from this row. A result of -1 means no weekday is enabled.
                LoadDayAval(rs);
                int iNow = GetNextAvalInWeek(-1);
                if (iNow == -1)
                {
                    return "";
                }
                // dtWeek is the Monday of the start week at the run's time of day, so adding a day
                // index gives a full candidate run time.
                DateTime dtWeek = GetFirstDayofWeek(dtTime);
                dtNext = dtWeek.AddDays(iNow);               
                // A week's enabled days are scanned only when that week ends at or after dtNow.
                // dtWeek then moves on by v weeks, so only every v-th week from the start week
                // counts. Example: Mon and Thu every 2 weeks, starting Monday M at 08:00, with now
                // at 09:00 on Tuesday M+8. Week M ends too early, week M+7 is never checked, and
                // Monday M+14 at 08:00 is returned.
                while (DateTime.Compare(dtNext, dtNow) < 0)
                {
                    if (DateTime.Compare(dtWeek.AddDays(7), dtNow) >= 0)
                    {
                        iNow = GetNextAvalInWeek(-1);
                        dtNext = dtWeek.AddDays(iNow);
                        while (DateTime.Compare(dtNext, dtNow) < 0)
                        {
                            iNow = GetNextAvalInWeek(iNow);
                            if (iNow == -1)
                            {
                                // No enabled day is left in this week, so the search moves on to
                                // the next eligible week.
                                break;
                            }
                            dtNext = dtWeek.AddDays(iNow);
                        }
                    }

                    dtWeek = dtWeek.AddDays(v * 7);
                }

                return dtNext.ToString();
            }
            else if (strMode == "monthly")
            {
                string strOn = rs["sys_schedule_monthly_day"].ToString();
                int v = 1;
                if (LayUtil.IsNumeric(strOn))
                {
                    v = int.Parse(strOn);
                }

                string strFrom = rs["sys_schedule_from"].ToString();
                DateTime dtFrom = DateTime.Now;
                if (strFrom != "")
                {
                    dtFrom = DateTime.Parse(strFrom);
                }
                DateTime dt1 = dtFrom.Date;
                DateTime dt2 = DateTime.Parse(rs["sys_schedule_time"].ToString());
                DateTime dtTime = dt1.Add(dt2.TimeOfDay);
                // The first candidate is the chosen day in the start month, capped at that month's
                // length, and the offset can be negative. Example: a start on day 20 with day 5
                // chosen gives an offset of -15. That lands on the 5th, which is before the start,
                // so the loop below moves to the 5th of the next month.
                int dist = Math.Min(v, DateTime.DaysInMonth(dtFrom.Year, dtFrom.Month)) - dtFrom.Day;
                DateTime dtCd = dtFrom.AddDays(dist);
                DateTime dt3 = dtCd.Date;
                DateTime dt4 = DateTime.Parse(rs["sys_schedule_time"].ToString());
                DateTime dtNext = dt3.Add(dt4.TimeOfDay);
                DateTime dtNow = DateTime.Now;
                if (DateTime.Compare(dtNow, dtTime) < 0)
                {
                    dtNow = dtTime;
                }
                // Each step moves to the next month and takes the chosen day, or the last day of a
                // shorter month, so day 31 returns to the 31st in longer months.
                DateTime dtMonth = dtFrom.Date.AddDays(1 - dtFrom.Day);
                while (DateTime.Compare(dtNext, dtNow) < 0)
                {
                    dtMonth = dtMonth.AddMonths(1);
                    dtNext = dtMonth.AddDays(Math.Min(v, DateTime.DaysInMonth(dtMonth.Year, dtMonth.Month)) - 1).Add(dt4.TimeOfDay);
                }

                return dtNext.ToString();
            }
        }

        return "";
    }

    /// <summary>
    /// Returns true when dtFrm is earlier than midnight on the Monday after dt's week. There is no
    /// lower bound, so any earlier dtFrm, however early, also gives true.
    /// </summary>
    public bool WeekContains(DateTime dt, DateTime dtFrm)
    {
        DateTime dtw = GetFirstDayofWeek(dt);
        if (DateTime.Compare(dtw.Date.AddDays(7), dtFrm) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Steps back by GetDayOfWeek days, so weeks run Monday to Sunday and the time of day is kept.
    /// A Sunday at 14:00 moves back 6 days to Monday at 14:00.
    /// </summary>
    public DateTime GetFirstDayofWeek(DateTime dt)
    {
        return dt.AddDays(-GetDayOfWeek(dt));
    }

    /// <summary>
    /// Returns the first enabled day index after i, or -1 when none remains up to Sunday (6). Pass
    /// -1 to get the first enabled day. LoadDayAval must have filled htDayofWeek first, because a
    /// missing key yields null and ToString then throws.
    /// </summary>
    public int GetNextAvalInWeek(int i)
    {
        i++;
        while (i < 7)
        {
           if (htDayofWeek[i.ToString()].ToString() == "true")
            {
                return i;
            }

            i++;
        }

        return -1;
    }

    /// <summary>
    /// Maps .NET's Sunday-first DayOfWeek to Monday-first indexes 0 to 6, matching the htDayofWeek
    /// keys. The default case is reached only by values outside the enum.
    /// </summary>
    public int GetDayOfWeek(DateTime dt)
    {
        int d;
        switch (dt.DayOfWeek)
        {
            case DayOfWeek.Monday:
                d = 0;
                break;

            case DayOfWeek.Tuesday:
                d = 1;
                break;

            case DayOfWeek.Wednesday:
                d = 2;
                break;

            case DayOfWeek.Thursday:
                d = 3;
                break;

            case DayOfWeek.Friday:
                d = 4;
                break;

            case DayOfWeek.Saturday:
                d = 5;
                break;

            case DayOfWeek.Sunday:
                d = 6;
                break;

            default:
                d = 0;
                break;
        }

        return d;
    }
   
    /// <summary>
    /// A new table is made on each call because Hashtable.Add throws on a key that already exists.
    /// A column value of "1" enables the day, and anything else disables it.
    /// </summary>
    public void LoadDayAval(DataRow dr)
    {
        htDayofWeek = new Hashtable();
        if (dr["sys_schedule_weekly_mon"].ToString() == "1")
        {
            htDayofWeek.Add("0", "true");
        }
        else
        {
            htDayofWeek.Add("0", "false");
        }
        if (dr["sys_schedule_weekly_tue"].ToString() == "1")
        {
            htDayofWeek.Add("1", "true");
        }
        else
        {
            htDayofWeek.Add("1", "false");
        }
        if (dr["sys_schedule_weekly_wed"].ToString() == "1")
        {
            htDayofWeek.Add("2", "true");
        }
        else
        {
            htDayofWeek.Add("2", "false");
        }
        if (dr["sys_schedule_weekly_thu"].ToString() == "1")
        {
            htDayofWeek.Add("3", "true");
        }
        else
        {
            htDayofWeek.Add("3", "false");
        }
        if (dr["sys_schedule_weekly_fri"].ToString() == "1")
        {
            htDayofWeek.Add("4", "true");
        }
        else
        {
            htDayofWeek.Add("4", "false");
        }
        if (dr["sys_schedule_weekly_sat"].ToString() == "1")
        {
            htDayofWeek.Add("5", "true");
        }
        else
        {
            htDayofWeek.Add("5", "false");
        }
        if (dr["sys_schedule_weekly_sun"].ToString() == "1")
        {
            htDayofWeek.Add("6", "true");
        }
        else
        {
            htDayofWeek.Add("6", "false");
        }
    }
    /// <summary>
    /// Writes to the same lbMsg label that btnUpdName_Click uses, and opens the message dialog
    /// centered rather than following the scroll position.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        this.lbMsg.Text = strMsg;
        this.dialogMsg.WindowState = DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
}
