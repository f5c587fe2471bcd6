/*
 * Shows and edits user absences in a Telerik RadScheduler grouped by user, with check-box combo
 * filters for user group, absence reason, approver and status, plus a name search. On the first
 * request Page_Load fills each filter with a leading "All" item. LoadUsers then picks the
 * scheduler's user resources from the current user's calendar visibility setting, and
 * LoadGlobalHours sets the visible day from the Monday opening hours. Filter changes pass through
 * SetComboSelection, which keeps "All" and the specific items exclusive, and then either rebuild
 * the appointment filter text in BuildQuerySql or reload users. That text is kept in
 * UserDA.AbsenceFilter and view state, and advanced-form edits are validated by CheckInput against
 * the form container captured in FormCreated.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Telerik.Web.UI;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Xml;

public partial class UserAbsence : System.Web.UI.Page
{
    /// <summary>
    /// Set by FormCreated to the advanced form container, so CheckInput can find the form's combos
    /// when an insert or update fires in the same request.
    /// </summary>
    private SchedulerFormContainer formCtrl = null;
    /// <summary>
    /// Whether the logged-in user may approve absences, read from the "sys_isapprover" column;
    /// FormCreated recomputes it before use.
    /// </summary>
    private bool bApprover = false;
    private Hashtable htStatus = null;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before anything else so the later Session["User"] lookups have a logged-in user.
        LayUtil.CheckLoginUser(Session, Response);
        // Restored on every request, postbacks included, so the last filter text built by
        // BuildQuerySql is back in UserDA before the scheduler binds.
        UserDA.AbsenceFilter = Convert.ToString(ViewState["AbsenceFilter"]);
        if (!IsPostBack)
        {
            // setup timeline view settings
            RadScheduler1.GroupBy = Application["appuserterm"].ToString();
            RadScheduler1.ResourceTypes[0].Name = Application["appuserterm"].ToString();
            // UTC's base offset is zero, so appointment times are shown without shifting.
            RadScheduler1.TimeZoneOffset = TimeZoneInfo.Utc.BaseUtcOffset;
            // Header dates follow the request thread's culture, e.g. a short pattern like
            // "dd/MM/yyyy" under a UK culture.
            System.Globalization.CultureInfo cur_culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RadScheduler1.TimelineView.ColumnHeaderDateFormat = cur_culture.DateTimeFormat.ShortDatePattern;
            RadScheduler1.TimelineView.HeaderDateFormat = cur_culture.DateTimeFormat.ShortDatePattern;
            RadScheduler1.WeekView.HeaderDateFormat = cur_culture.DateTimeFormat.ShortDatePattern;
            RadScheduler1.DayView.HeaderDateFormat = cur_culture.DateTimeFormat.LongDatePattern;

            lbMsg.Text = "";
            lbAnalGrp.Text = Application["appuserterm"] + " Group";
            lbUserName.Text = Application["appuserterm"] + " Name";
            tbUserName.Text = "";

            // initialize Analyst Group filter
            RadComboBoxItem newItem = new RadComboBoxItem("All", "all");
            // Every filter combo starts with "All" at index 0, checked; LoadUsers, BuildQuerySql
            // and SetComboSelection all rely on index 0 being this item.
            newItem.Checked = true;
            cbAnalGrp.Items.Add(newItem);
            DataSet ds = UserDA.GetAnaGroup();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    newItem = new RadComboBoxItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                    newItem.Checked = false;
                    cbAnalGrp.Items.Add(newItem);
                }
            }

            // initialize Unavailable Reason filter
            newItem = new RadComboBoxItem("All", "all");
            newItem.Checked = true;
            cbType.Items.Add(newItem);
            ds = UserDA.GetUserUnAvlRS();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    newItem = new RadComboBoxItem(dr["sys_userunavailreason_id"].ToString(), dr["sys_userunavailreason_id"].ToString());
                    newItem.Checked = false;
                    cbType.Items.Add(newItem);
                }
            }

            // initialize Approver filter
            newItem = new RadComboBoxItem("All", "all");
            newItem.Checked = true;
            cbApprover.Items.Add(newItem);
            ds = UserDA.GetUserUnAvlApprover();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    newItem = new RadComboBoxItem(dr["sys_approver"].ToString(), dr["sys_approver"].ToString());
                    newItem.Checked = false;
                    cbApprover.Items.Add(newItem);
                }
            }

            // Initialize Status Filter
            newItem = new RadComboBoxItem("All", "all");
            newItem.Checked = true;
            cbStatus.Items.Add(newItem);
            ds = UserDA.GetUserUnAvlStatus();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Status items show the status name but carry the status id as value, so the
                    // status filter compares ids.
                    newItem = new RadComboBoxItem(dr["sys_status_name"].ToString(), dr["sys_status_id"].ToString());
                    newItem.Checked = false;
                    cbStatus.Items.Add(newItem);
                }
            }

            // LoadUsers runs only after all four combos are filled, because it may call
            // BuildQuerySql, which reads their checked items.
            LoadUsers();
            LoadGlobalHours();

            LayUtil.SetFont(form1, Application);
            LayUtil.SetFont(lbMsg, Application);
            lbMsg.ForeColor = System.Drawing.Color.Red;
        }
    }

    /// <summary>
    /// Chooses which users appear as scheduler resources and, unless the visibility is "1",
    /// rebuilds the appointment filter. It is called on first load, when a group is checked and
    /// when the search button is clicked, so it reads the current name box and group combo each
    /// time.
    /// </summary>
    public void LoadUsers()
    {
        string strVisOpt = "0";
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strVisOpt = ds.Tables[0].Rows[0]["sys_usecalendar"].ToString();
        }
        else
        {
            // With no row for the session user the response stops here, so later lines can index
            // Rows[0].
            Response.End();
        }

        // close session if visibility was changed to "None"
        if (strVisOpt == "0")
        {
            Response.End();
        }

        bApprover = false;
        if (ds.Tables[0].Rows[0]["sys_isapprover"].ToString() == "1")
        {
            bApprover = true;
        }

        string userName = Session["User"].ToString();
        //1, only the user themselves; 2, all users; 3, all users in same analyst group
        if (strVisOpt == "1")
        {
            lbAnalGrp.Visible = false;
            cbAnalGrp.Visible = false;
            // With visibility "1" the user's own info row is the only resource. BuildQuerySql is
            // not called on this path, so the filter restored in Page_Load stays as it was.
            RadScheduler1.ResourceTypes[0].DataSource = ds;
        }
        else
        {
            DataSet dsUser = null;
            // Visibility "3" limits users to the caller's own group, so the group filter is
            // hidden; a non-blank name box narrows the list further.
            if (strVisOpt == "3")
            {
                lbAnalGrp.Visible = false;
                cbAnalGrp.Visible = false;
                if (tbUserName.Text.Trim() != "") {
                    dsUser = UserDA.GetUsersInSameGrpWithNameFilter(userName, tbUserName.Text.Trim());
                } else {
                    dsUser = UserDA.GetUsersInSameGrp(userName);
                }
            }
            else if (strVisOpt == "2")
            {
                lbAnalGrp.Visible = true;
                cbAnalGrp.Visible = true;
                // The "All" group item being checked means no group restriction, so the
                // enabled-user list is used, optionally filtered by name.
                if (cbAnalGrp.Items[0].Checked)
                {
                    if (tbUserName.Text.Trim() != "") {
                        dsUser = UserDA.GetEnableUserListWithNameFilter(tbUserName.Text.Trim());
                    } else {
                        dsUser = UserDA.GetEnableUserList();
                    }
                }
                else
                {
                    // Builds one OR term per checked group, e.g. groups Desk and Field give
                    // "(sys_analgroup='Desk' OR sys_analgroup='Field') AND (sys_disabled is NULL
                    // or sys_disabled=0)". Single quotes in values are doubled so each value stays
                    // inside its SQL literal.
                    StringBuilder sb = new StringBuilder();
                    sb.Append("SELECT DISTINCT useranalgroup.[sys_username] FROM [useranalgroup] LEFT JOIN [user] ON [user].sys_username=useranalgroup.sys_username WHERE (");
                    for (int i = 0; i < cbAnalGrp.CheckedItems.Count; i++)
                    {
                        sb.Append("sys_analgroup='");
                        sb.Append(cbAnalGrp.CheckedItems[i].Value.Replace("'", "''"));
                        sb.Append("'");
                        if (i != cbAnalGrp.CheckedItems.Count - 1)
                        {
                            sb.Append(" OR ");
                        }
                    }
                    if (tbUserName.Text.Trim() == "") {
                        sb.Append(") AND (sys_disabled is NULL or sys_disabled=0) ");
                    } else {
                        // The name box is matched as a substring of "forename surname", so "ann"
                        // finds "Joanne Smith".
                        sb.Append(") AND (sys_disabled is NULL or sys_disabled=0) AND ((sys_forename + ' ' + sys_surname) LIKE '%" + tbUserName.Text.Trim().Replace("'", "''") + "%') ");
                    }
                    dsUser = LayUtilDA.GetDSSQL(sb.ToString());
                }
            }
            // Any visibility value other than "1", "2" or "3" leaves dsUser null here.
            RadScheduler1.ResourceTypes[0].DataSource = dsUser;

            BuildQuerySql();
        }
    }

    /// <summary>
    /// Sets the scheduler's day and work-day bounds from the global hours XML. Only the first child
    /// of the "apphoursmonday" element is read, because of the break. Inside it, an "open1" child
    /// gives the start, and every other child name counts as an end, so the last non-empty one
    /// wins.
    /// </summary>
    protected void LoadGlobalHours()
    {
        XmlDocument xml = UserDA.LoadGlobalHoursXML();
        // DateTime.MaxValue marks "not found", so an empty or missing time leaves the scheduler's
        // own defaults in place.
        DateTime dtStart = DateTime.MaxValue;
        DateTime dtEnd = DateTime.MaxValue;
        foreach (XmlElement node in xml.DocumentElement.ChildNodes)
        {
            if (node.Name == "apphoursmonday")
            {
                foreach (XmlElement cNode in node.ChildNodes)
                {
                    foreach (XmlElement cNode2 in cNode.ChildNodes)
                    {
                        if (cNode2.Name == "open1")
                        {
                            if (cNode2.InnerText != "")
                            {
                                dtStart = DateTime.Parse(cNode2.InnerText);
                            }
                        }
                        else
                        {
                            if (cNode2.InnerText != "")
                            {
                                dtEnd = DateTime.Parse(cNode2.InnerText);
                            }
                        }
                    }
                    break;
                }
            }
        }

        if (dtStart != DateTime.MaxValue)
        {
            // Only the time of day is used, so "09:00" parsed onto today's date yields 09:00:00.
            RadScheduler1.DayStartTime = dtStart.TimeOfDay;
            RadScheduler1.WorkDayStartTime = dtStart.TimeOfDay;
        }

        if (dtEnd != DateTime.MaxValue)
        {
            RadScheduler1.DayEndTime = dtEnd.TimeOfDay;
            RadScheduler1.WorkDayEndTime = dtEnd.TimeOfDay;
        }
    }

    /// <summary>
    /// Colours each bound appointment by its absence reason. Appointments without a DataRowView are
    /// left unchanged.
    /// </summary>
    protected void RadScheduler1_AppointmentDataBound(object sender, SchedulerEventArgs e)
    {
        DataRowView drv;
        drv = (DataRowView)e.Appointment.DataItem;
        if(drv == null) return;
        string color = GetAbsenceColor(drv["sys_userunavailreason_id"].ToString());
        // An empty string means the reason is unknown. The text "null" also counts as no colour,
        // since a stored color field can read that way.
        if(color != "" && color != "null")
        {
              e.Appointment.BackColor = LayUtil.GetColorFrmStr(color);
        }
    }

    /// <summary>
    /// Runs only for the advanced insert and edit forms. It sets both time pickers to half-hour
    /// steps across the whole day in four columns, and captures the container for CheckInput.
    /// </summary>
    protected void RadScheduler1_FormCreated(object sender, SchedulerFormCreatedEventArgs e)
    {
        if (e.Container.Mode == SchedulerFormMode.AdvancedEdit || e.Container.Mode == SchedulerFormMode.AdvancedInsert)
        {
            // Customize the Start time RadTimePicker
            RadTimePicker startTime = e.Container.FindControl("StartTime") as RadTimePicker;
            startTime.TimeView.StartTime = new TimeSpan(0, 0, 0);
            startTime.TimeView.Interval = new TimeSpan(0, 30, 0);
            startTime.TimeView.EndTime = new TimeSpan(24, 0, 0);
            startTime.TimeView.Columns = 4;
            startTime.TimeView.DataList.DataSource = null;
            startTime.DataBind();

            // Customize the End time RadTimePicker  
            RadTimePicker endTime = e.Container.FindControl("EndTime") as RadTimePicker;
            endTime.TimeView.StartTime = new TimeSpan(0, 0, 0);
            endTime.TimeView.Interval = new TimeSpan(0, 30, 0);
            endTime.TimeView.EndTime = new TimeSpan(24, 0, 0);
            endTime.TimeView.Columns = 4;
            endTime.TimeView.DataList.DataSource = null;
            endTime.DataBind();

            formCtrl = e.Container;

            // Approver status is reread from the database here rather than trusting the field,
            // because the form can be created on a request where LoadUsers did not run.
            bApprover = false;
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            if (ds.Tables[0].Rows[0]["sys_isapprover"].ToString() == "1")
            {
                bApprover = true;
            }
            if (!bApprover)
            {
                RadComboBox cbStatus = e.Container.FindControl("ResStatus") as RadComboBox;
                if (cbStatus != null)
                {
                    // For non-approvers a new absence is preset to the status at index 1, and the
                    // combo is locked so they cannot change the status on insert or edit.
                    if (e.Container.Mode == SchedulerFormMode.AdvancedInsert)
                    {
                        cbStatus.SelectedIndex = 1;
                    }
                    cbStatus.Enabled = false;
                }
            }
        }
    }

    private Hashtable htColor = null;
    /// <summary>
    /// Looks up the colour string for a reason id. The id-to-colour table is loaded once per page
    /// instance on first use, and an unknown id returns "".
    /// </summary>
    public string GetAbsenceColor(string strAbsence)
    {
        if (htColor == null)
        {
            htColor = new Hashtable();
            DataSet ds = UserDA.GetUserUnAvlRS();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    htColor[dr["sys_userunavailreason_id"].ToString()] = dr["sys_userunavailreason_color"].ToString();
                }
            }
        }
        if (htColor[strAbsence] != null)
            return htColor[strAbsence].ToString();
        else return "";
    }

    /// <summary>
    /// Treats index 0 of the user and type combos as the empty placeholder, writing a message to
    /// lbMsg and returning false if either is still there. A combo that is absent from the form is
    /// not checked.
    /// </summary>
    private bool CheckInput()
    {
        lbMsg.Text = "";
        // Analyst is empty check
        RadComboBox cbAnalyst = formCtrl.FindControl("ResAnalyst") as RadComboBox;
        if (cbAnalyst != null && cbAnalyst.SelectedIndex == 0)
        {
            lbMsg.Text = "Please select " + Application["appuserterm"];
            return false;
        }
        //Type is empty check
        RadComboBox cbType = formCtrl.FindControl("ResType") as RadComboBox;
        if (cbType != null && cbType.SelectedIndex == 0)
        {
            lbMsg.Text = "Please select Type";
            return false;
        }
        return true;
    }

    protected void RadScheduler1_AppointmentInsert(object sender, AppointmentInsertEventArgs e)
    {
        lbMsg.Text = "";
        // Cancelling keeps the form open with lbMsg showing why the appointment was not saved.
        if (!CheckInput())
        {
            e.Cancel = true;
        }
    }

    protected void RadScheduler1_AppointmentUpdate(object sender, AppointmentUpdateEventArgs e)
    {
        lbMsg.Text = "";
        if (!CheckInput())
        {
            e.Cancel = true;
        }
    }

    protected void RadScheduler1_AppointmentCreated(object sender, AppointmentCreatedEventArgs e)
    {
    }

    /// <summary>
    /// Joins the reason, approver and status selections into one condition, leaving out any combo
    /// whose "All" item is checked. For example, reasons Sick and Leave with status 2 give
    /// "(sys_userunavailreason_id='Sick' OR sys_userunavailreason_id='Leave') AND
    /// (sys_status_id='2')". All three checked as "All" gives an empty string, meaning no filter.
    /// </summary>
    private void BuildQuerySql()
    {
        // Type Query SQL
        StringBuilder sbType = new StringBuilder();
        if (!cbType.Items[0].Checked)
        {
            sbType.Append("(");
            for (int i = 0; i < cbType.CheckedItems.Count; i++)
            {
                sbType.Append("sys_userunavailreason_id='");
                sbType.Append(cbType.CheckedItems[i].Value.Replace("'", "''"));
                sbType.Append("'");
                if (i != cbType.CheckedItems.Count - 1)
                {
                    sbType.Append(" OR ");
                }
            }
            sbType.Append(")");
        }

        // Approver Query SQL
        StringBuilder sbApprover = new StringBuilder();
        if (!cbApprover.Items[0].Checked)
        {
            sbApprover.Append("(");
            for (int i = 0; i < cbApprover.CheckedItems.Count; i++)
            {
                sbApprover.Append("sys_approver='");
                sbApprover.Append(cbApprover.CheckedItems[i].Value.Replace("'", "''"));
                sbApprover.Append("'");
                if (i != cbApprover.CheckedItems.Count - 1)
                {
                    sbApprover.Append(" OR ");
                }
            }
            sbApprover.Append(")");
        }

        // Status Query SQL
        StringBuilder sbStatus = new StringBuilder();
        if (!cbStatus.Items[0].Checked)
        {
            sbStatus.Append("(");
            for (int i = 0; i < cbStatus.CheckedItems.Count; i++)
            {
                sbStatus.Append("sys_status_id='");
                sbStatus.Append(cbStatus.CheckedItems[i].Value.Replace("'", "''"));
                sbStatus.Append("'");
                if (i != cbStatus.CheckedItems.Count - 1)
                {
                    sbStatus.Append(" OR ");
                }
            }
            sbStatus.Append(")");
        }

        StringBuilder sb = new StringBuilder();
        if (sbType.Length != 0)
        {
            sb.Append(sbType);
            sb.Append(" AND ");
        }
        if (sbApprover.Length != 0)
        {
            sb.Append(sbApprover);
            sb.Append(" AND ");
        }
        if (sbStatus.Length != 0)
        {
            sb.Append(sbStatus);
            sb.Append(" AND ");
        }
        if (sb.Length != 0)
        {
            // remove the extra " and "
            sb.Remove(sb.Length - 5, 5);
        }

        UserDA.AbsenceFilter = sb.ToString();
        // Saved to view state so Page_Load can restore the filter on later postbacks.
        ViewState["AbsenceFilter"] = UserDA.AbsenceFilter;
        // The scheduler is rebound so it picks up the new filter at once.
        RadScheduler1.Rebind();
    }

    protected void cbType_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox combo = sender as RadComboBox;
        SetComboSelection(combo, e.Item);
        BuildQuerySql();
    }

    protected void cbAnalGrp_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox combo = sender as RadComboBox;
        SetComboSelection(combo, e.Item);
        // A group change alters which users are resources, so users are reloaded, and that also
        // rebuilds the filter unless visibility is "1".
        LoadUsers();
    }

    protected void cbStatus_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox combo = sender as RadComboBox;
        SetComboSelection(combo, e.Item);
        BuildQuerySql();
    }

    protected void cbApprover_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox combo = sender as RadComboBox;
        SetComboSelection(combo, e.Item);
        BuildQuerySql();
    }

    protected void imgSrch_Click(object sender, ImageClickEventArgs e)
    {
        // Reloads users so the current name box text is applied.
        LoadUsers();
    }

    /// <summary>
    /// Keeps "All" and the specific items exclusive after a check change. With items [All, A, B,
    /// C], checking A while All is checked unchecks All. Checking A, B and C then makes 3 = 4 - 1
    /// with All unchecked, so everything resets to All alone. Checking All resets the same way.
    /// Unchecking the last item re-checks All, so a combo never ends with nothing checked.
    /// </summary>
    private void SetComboSelection(RadComboBox cb, RadComboBoxItem item)
    {
        if (cb.CheckedItems.Count == 0)
        {
            cb.Items[0].Checked = true;
        }

        if (cb.CheckedItems.Count > 1)
        {
            if (item.Checked)
            {
                if (item.Value == "all" || (cb.CheckedItems.Count == (cb.Items.Count - 1) && cb.Items[0].Checked == false))
                {
                    cb.Items[0].Checked = true;
                    for (int i = 1; i < cb.Items.Count; i++)
                    {
                        cb.Items[i].Checked = false;
                    }
                }
                else
                {
                    cb.Items[0].Checked = false;
                }
            }
        }
    }

}
