/*
 * Shows user absences in a Telerik RadScheduler grouped by user, and lets the viewer filter them
 * by user group, name, absence type, approver and status. On first load Page_Load fills four
 * checkbox combos, each led by an "All" item at index 0. It then calls LoadUsers, which picks the
 * users shown as scheduler resources from the viewer's calendar permission and calls
 * BuildQuerySql. BuildQuerySql turns the type, approver and status choices into a WHERE fragment,
 * stores it in view state and UserDA.AbsenceFilter, and rebinds the scheduler. Each request
 * Page_Load copies the stored fragment back into UserDA.AbsenceFilter before binding, and every
 * combo handler runs SetComboSelection before refiltering.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Xml;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using Telerik.Web.UI;

public partial class UserAbsence : System.Web.UI.Page
{
    /// <summary>
    /// Maps an absence reason id to its colour string; GetAbsenceColor fills it on first use and it
    /// lasts only for this page instance.
    /// </summary>
    private Hashtable htColor;
    /// <summary>
    /// The advanced insert/edit form container, captured in FormCreated; CheckInput looks up the
    /// analyst and type combos in it.
    /// </summary>
    private SchedulerFormContainer formCtrl;
    /// <summary>
    /// Set from sys_isapprover in LoadUsers and again in FormCreated, because a page instance does
    /// not keep field values between requests.
    /// </summary>
    private bool bApprover;
    private Hashtable htStatus;
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);
        // Restores the filter built on an earlier request; on the first request view state is
        // empty, Convert.ToString of null gives "", and no absence filter applies.
        UserDA.AbsenceFilter = Convert.ToString(ViewState["AbsenceFilter"]);

        if (!IsPostBack)
        {
            // GroupBy names a resource type, so both values use the same application term for a
            // user, or grouping would find no matching resource type.
            RadScheduler1.GroupBy = Application["appuserterm"].ToString();
            RadScheduler1.ResourceTypes[0].Name = Application["appuserterm"].ToString();

            // A zero offset, since UTC's base offset is zero, so appointment times are shown
            // without a time-zone shift.
            RadScheduler1.TimeZoneOffset = TimeZoneInfo.Utc.BaseUtcOffset;

            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            RadScheduler1.TimelineView.ColumnHeaderDateFormat = ci.DateTimeFormat.ShortDatePattern;
            RadScheduler1.TimelineView.HeaderDateFormat = ci.DateTimeFormat.ShortDatePattern;

            ((BaseMultiDayViewSettings)RadScheduler1.WeekView).HeaderDateFormat = ci.DateTimeFormat.ShortDatePattern;
            ((BaseMultiDayViewSettings)RadScheduler1.DayView).HeaderDateFormat = ci.DateTimeFormat.LongDatePattern;
            
            lbMsg.Text = "";

            lbAnalGrp.Text = Application["appuserterm"] + " Group";
            lbUserName.Text = Application["appuserterm"] + " Name";
            tbUserName.Text = "";

            // The "All" item must be index 0 in every filter combo: BuildQuerySql, LoadUsers and
            // SetComboSelection test Items[0] for it.
            RadComboBoxItem newItem = new RadComboBoxItem("All", "all");
            newItem.Checked = true;
            cbAnalGrp.Items.Add(newItem);

            DataSet ds = UserDA.GetAnaGroup();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The group name is both text and value; LoadUsers quotes the value into its
                    // SQL.
                    newItem = new RadComboBoxItem(dr["sys_analgroup"].ToString(), dr["sys_analgroup"].ToString());
                    newItem.Checked = false;
                    cbAnalGrp.Items.Add(newItem);
                }
            }

            newItem = new RadComboBoxItem("All", "all");
            newItem.Checked = true;
            cbType.Items.Add(newItem);

            DataSet dsu = UserDA.GetUserUnAvlRS();
            if (dsu != null && dsu.Tables.Count > 0 && dsu.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsu.Tables[0].Rows)
                {
                    newItem = new RadComboBoxItem(dr["sys_userunavailreason_id"].ToString(), dr["sys_userunavailreason_id"].ToString());
                    newItem.Checked = false;
                    cbType.Items.Add(newItem);
                }
            }

            newItem = new RadComboBoxItem("All", "all");
            newItem.Checked = true;
            cbApprover.Items.Add(newItem);

            DataSet dsu1 = UserDA.GetUserUnAvlApprover();
            if (dsu1 != null && dsu1.Tables.Count > 0 && dsu1.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr1 in dsu1.Tables[0].Rows)
                {
                    newItem = new RadComboBoxItem(dr1["sys_approver"].ToString(), dr1["sys_approver"].ToString());
                    newItem.Checked = false;
                    cbApprover.Items.Add(newItem);
                }
            }

            newItem = new RadComboBoxItem("All", "all");
            newItem.Checked = true;
            cbStatus.Items.Add(newItem);

            DataSet dsu2 = UserDA.GetUserUnAvlStatus();
            if (dsu2 != null && dsu2.Tables.Count > 0 && dsu2.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsu2.Tables[0].Rows)
                {
                    // Shows the status name but keeps the id as value; BuildQuerySql appends that
                    // id without quotes.
                    newItem = new RadComboBoxItem(dr["sys_status_name"].ToString(), dr["sys_status_id"].ToString());
                    newItem.Checked = false;
                    cbStatus.Items.Add(newItem);
                }
            }

            // LoadUsers ends in BuildQuerySql for most permission levels, so the first request
            // stores an empty filter with every "All" checked.
            LoadUsers();

            LoadGlobalHours();
            LayUtil.SetFont(form1, Application);
            LayUtil.SetFont(lbMsg, Application);
            lbMsg.ForeColor = Color.Red;
        }
    }
    
    /// <summary>
    /// Sets the scheduler's user resources from the viewer's sys_usecalendar value: "0" ends the
    /// response, "1" shows only the viewer's own row, "3" users sharing a group with the viewer,
    /// and "2" all enabled users or those in the checked groups. For "2" and "3", tbUserName
    /// narrows the list by name. Path "1" returns before BuildQuerySql, and any other value leaves
    /// the resource source null.
    /// </summary>
    public void LoadUsers()
    {
        string strAnaUsr = "0";
        DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            // Ends the response when the logged-in user has no user row.
            Response.End();
            return;
        }
        strAnaUsr = ds.Tables[0].Rows[0]["sys_usecalendar"].ToString();
        if (strAnaUsr == "0") // if analyst does not have permission to check absence data
        {
            Response.End();
            return;
        }
        this.bApprover = false;
        if (ds.Tables[0].Rows[0]["sys_isapprover"].ToString() == "1")
        {
            this.bApprover = true;
        }

        string strUserName = Session["User"].ToString();

        if (strAnaUsr == "1")
        {
            lbAnalGrp.Visible = false;
            cbAnalGrp.Visible = false;
            // The dataset is the viewer's own user info, so the scheduler shows only the viewer.
            RadScheduler1.ResourceTypes[0].DataSource = ds;
            return;
        }
        else
        {
            DataSet dsUsr = null;
            if (strAnaUsr == "3")    // if user only allowed to check those analyst with the same analyst group
            {
                lbAnalGrp.Visible = false;
                cbAnalGrp.Visible = false;
                if (tbUserName.Text.Trim() != "")
                {
                    dsUsr = UserDA.GetUsersInSameGrpWithNameFilter(strUserName, tbUserName.Text.Trim());
                }
                else
                {
                    dsUsr = UserDA.GetUsersInSameGrp(strUserName);
                }
            }
            else if (strAnaUsr == "2")   // if user allow to check all useranalyst data.
            {
                lbAnalGrp.Visible = true;
                cbAnalGrp.Visible = true;

                // "All" checked in the group combo means no group restriction.
                if (cbAnalGrp.Items[0].Checked)
                {
                    if (tbUserName.Text.Trim() != "")
                    {
                        dsUsr = UserDA.GetEnableUserListWithNameFilter(tbUserName.Text.Trim());
                    }
                    else
                    {
                        dsUsr = UserDA.GetEnableUserList();
                    }
                }
                else
                {
                    // Lists distinct usernames in any checked group, with single quotes doubled.
                    // For groups A and B checked and an empty name box, the text is "WHERE
                    // (sys_analgroup='A' OR sys_analgroup='B') AND (sys_disabled is NULL or
                    // sys_disabled=0)".
                    StringBuilder strSqlUsr = new StringBuilder();
                    strSqlUsr.Append("SELECT DISTINCT useranalgroup.[sys_username] FROM [useranalgroup] ");
                    strSqlUsr.Append("LEFT JOIN [user] ON [user].sys_username=useranalgroup.sys_username ");
                    strSqlUsr.Append("WHERE (");
                    for (int i = 0; i < cbAnalGrp.CheckedItems.Count; i++)
                    {
                        strSqlUsr.Append("sys_analgroup='");
                        strSqlUsr.Append(cbAnalGrp.CheckedItems[i].Value.Replace("'", "''"));
                        strSqlUsr.Append("'");
                        // Adds " OR " between terms but not after the last one.
                        if (i != cbAnalGrp.CheckedItems.Count - 1)
                        {
                            strSqlUsr.Append(" OR ");
                        }
                    }
                    if (tbUserName.Text.Trim() == "")
                    {
                        strSqlUsr.Append(") AND (sys_disabled is NULL or sys_disabled=0) ");
                    }
                    else
                    {
                        // Matches users whose forename, a space and surname contain the typed text
                        // anywhere.
                        strSqlUsr.Append(") AND (sys_disabled is NULL or sys_disabled=0) AND ((sys_forename + ' ' + sys_surname) LIKE '%" + tbUserName.Text.Trim().Replace("'", "''") + "%') ");
                    }

                    dsUsr = LayUtilDA.GetDSSQL(strSqlUsr.ToString());
                }
            }

            RadScheduler1.ResourceTypes[0].DataSource = dsUsr;
        }

        BuildQuerySql();
    }

    /// <summary>
    /// Uses Monday's opening hours from the global hours XML as the scheduler's visible range and
    /// work-day range. The break means only the first child of apphoursmonday is read. Within it,
    /// open1 sets the start and every other child sets the end, so the last non-empty one wins.
    /// DateTime.MaxValue marks "not found", so empty or missing times keep the scheduler defaults.
    /// </summary>
    protected void LoadGlobalHours()
    {
        XmlDocument xmDoc = UserDA.LoadGlobalHoursXML();
        DateTime dtStart = DateTime.MaxValue;
        DateTime dtEnd = DateTime.MaxValue;

        foreach (XmlElement xE in xmDoc.DocumentElement.ChildNodes)
        {
            if (xE.Name == "apphoursmonday")
            {
                foreach (XmlElement xE1 in xE.ChildNodes)
                {
                    foreach (XmlElement xE2 in xE1.ChildNodes)
                    {
                        if (xE2.Name == "open1")
                        {
                            if (xE2.InnerText != "")
                            {
                                // DateTime.Parse throws if the text is not a readable time; only
                                // the time-of-day part is used below.
                                dtStart = DateTime.Parse(xE2.InnerText);
                            }
                        }
                        else
                        {
                            if (xE2.InnerText != "")
                            {
                                dtEnd = DateTime.Parse(xE2.InnerText);
                            }
                        }
                    }
                    break;
                }
            }
        }
        if (dtStart != DateTime.MaxValue)
        {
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
    /// Colours each bound appointment by its absence reason; reasons with no colour, or the text
    /// "null", keep the default colour.
    /// </summary>
    protected void RadScheduler1_AppointmentDataBound(object sender, SchedulerEventArgs e)
    {

        // DataItem is a row view when appointments come from a data source; otherwise there is
        // nothing to colour.
        DataRowView drView = (DataRowView)e.Appointment.DataItem;
        if (drView == null)
        {
            return;
        }

        string str = GetAbsenceColor(drView["sys_userunavailreason_id"].ToString());
        if (str != "" && str != "null")
        {
            e.Appointment.BackColor = LayUtil.GetColorFrmStr(str);
        }
    }

    protected void RadScheduler1_FormCreated(object sender, SchedulerFormCreatedEventArgs e)
    {
        // Only the advanced forms hold the time pickers and the resource combos used below and in
        // CheckInput.
        if (e.Container.Mode == SchedulerFormMode.AdvancedInsert || e.Container.Mode == SchedulerFormMode.AdvancedEdit)
        {
            RadTimePicker startPicker = e.Container.FindControl("StartTime") as RadTimePicker;
            // Gives both pickers 48 half-hour slots from 00:00 to 24:00 in four columns; clearing
            // DataSource and calling DataBind rebuilds the list from these settings.
            startPicker.TimeView.StartTime = new TimeSpan(0, 0, 0);
            startPicker.TimeView.Interval = new TimeSpan(0, 30, 0);
            startPicker.TimeView.EndTime = new TimeSpan(24, 0, 0);
            startPicker.TimeView.Columns = 4;
            startPicker.TimeView.DataList.DataSource = null;
            startPicker.DataBind();

            RadTimePicker endPicker = e.Container.FindControl("EndTime") as RadTimePicker;
            endPicker.TimeView.StartTime = new TimeSpan(0, 0, 0);
            endPicker.TimeView.Interval = new TimeSpan(0, 30, 0);
            endPicker.TimeView.EndTime = new TimeSpan(24, 0, 0);
            endPicker.TimeView.Columns = 4;
            endPicker.TimeView.DataList.DataSource = null;
            endPicker.DataBind();

            // Kept for CheckInput, which runs later in the same postback when the form is
            // submitted.
            formCtrl = e.Container;

            //check whether request user is an approver
            this.bApprover = false;
            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            if (ds.Tables[0].Rows[0]["sys_isapprover"].ToString() == "1")
            {
                this.bApprover = true;
            }

            //if user is not an approver, disable status
            if (!this.bApprover)
            {
                // For non-approvers the status combo is locked; a new absence is forced to the
                // item at index 1.
                RadComboBox rb = e.Container.FindControl("ResStatus") as RadComboBox;
                if (rb != null)
                {
                    if (e.Container.Mode == SchedulerFormMode.AdvancedInsert)
                    {
                        rb.SelectedIndex = 1;
                    }
                    rb.Enabled = false;
                }
            }

        }

    }

    /// <summary>
    /// Returns the colour string stored for a reason id, or "" for an unknown id.
    /// </summary>
    public string GetAbsenceColor(string strAbsence)
    {
        // Loads all reasons once and reuses the table for every appointment bound in this request.
        if (htColor == null)
        {
            htColor = new Hashtable();

            DataSet dsu = UserDA.GetUserUnAvlRS();
            if (dsu != null && dsu.Tables.Count > 0 && dsu.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsu.Tables[0].Rows)
                {
                    htColor[dr["sys_userunavailreason_id"].ToString()] = dr["sys_userunavailreason_color"].ToString();
                }
            }
        }

        if (htColor[strAbsence] != null)
        {
            return htColor[strAbsence].ToString();
        }

        return "";
    }

    /// <summary>
    /// Treats index 0 of the analyst and type combos as "nothing chosen", sets a message and
    /// returns false. A combo missing from the form skips its check. formCtrl must already be set
    /// by FormCreated.
    /// </summary>
    private bool CheckInput()
    {
        lbMsg.Text = "";

        RadComboBox rbUserName = formCtrl.FindControl("ResAnalyst") as RadComboBox;
        if (rbUserName != null && rbUserName.SelectedIndex == 0)
        {
            lbMsg.Text = "Please select " + Application["appuserterm"];
            return false;
        }

        RadComboBox rbType = formCtrl.FindControl("ResType") as RadComboBox;
        if (rbType != null && rbType.SelectedIndex == 0)
        {
            lbMsg.Text = "Please select Type";
            return false;
        }

        return true;
    }

    protected void RadScheduler1_AppointmentInsert(object sender, AppointmentInsertEventArgs e)
    {
        lbMsg.Text = "";

        // Cancelling stops the scheduler from saving, and lbMsg tells the user what is missing.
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
    /// Each combo whose "All" is unchecked adds a bracketed OR list, and the lists are joined with
    /// AND. For type Sick plus statuses 1 and 2, the result is "(sys_userunavailreason_id='Sick')
    /// AND (sys_status_id=1 OR sys_status_id=2)". With every "All" checked the filter is empty.
    /// SetComboSelection rechecks "All" when nothing is checked, so a list is never empty.
    /// </summary>
    private void BuildQuerySql()
    {
        StringBuilder strSqlType = new StringBuilder();
        if (!cbType.Items[0].Checked)
        {
            strSqlType.Append("(");
            for (int i = 0; i < cbType.CheckedItems.Count; i++)
            {
                strSqlType.Append("sys_userunavailreason_id='");
                strSqlType.Append(cbType.CheckedItems[i].Value.Replace("'", "''"));
                strSqlType.Append("'");
                if (i != cbType.CheckedItems.Count - 1)
                {
                    strSqlType.Append(" OR ");
                }
            }
            strSqlType.Append(")");
        }

        StringBuilder strSqlApprover = new StringBuilder();
        if (!cbApprover.Items[0].Checked)
        {
            strSqlApprover.Append("(");
            for (int i = 0; i < cbApprover.CheckedItems.Count; i++)
            {
                strSqlApprover.Append("sys_approver='");
                strSqlApprover.Append(cbApprover.CheckedItems[i].Value.Replace("'", "''"));
                strSqlApprover.Append("'");
                if (i != cbApprover.CheckedItems.Count - 1)
                {
                    strSqlApprover.Append(" OR ");
                }
            }
            strSqlApprover.Append(")");
        }

        StringBuilder strSqlStatus = new StringBuilder();
        if (!cbStatus.Items[0].Checked)
        {
            strSqlStatus.Append("(");
            for (int i = 0; i < cbStatus.CheckedItems.Count; i++)
            {
                strSqlStatus.Append("sys_status_id=");
                // Status values are numeric ids, so they are appended without quotes.
                strSqlStatus.Append(cbStatus.CheckedItems[i].Value);
                if (i != cbStatus.CheckedItems.Count - 1)
                {
                    strSqlStatus.Append(" OR ");
                }
            }
            strSqlStatus.Append(")");
        }

        StringBuilder strSqlTotal = new StringBuilder();
        if (strSqlType.Length != 0)
        {
            strSqlTotal.Append(strSqlType);
            strSqlTotal.Append(" AND ");
        }
        if (strSqlApprover.Length != 0)
        {
            strSqlTotal.Append(strSqlApprover);
            strSqlTotal.Append(" AND ");
        }
        if (strSqlStatus.Length != 0)
        {
            strSqlTotal.Append(strSqlStatus);
            strSqlTotal.Append(" AND ");
        }

        if (strSqlTotal.Length != 0)
        {
            // Drops the trailing " AND ", which is five characters long.
            strSqlTotal.Remove(strSqlTotal.Length - 5, 5);
        }

        // The filter is kept in this page's view state and handed to the data source through
        // UserDA.AbsenceFilter, which holds it for this request only (Page_Load sets it again on
        // each postback), so other users' filters never reach this page and no lock is needed.
        UserDA.AbsenceFilter = strSqlTotal.ToString();
        // View state carries the filter to later postbacks, where Page_Load puts it back.
        ViewState["AbsenceFilter"] = UserDA.AbsenceFilter;
        // Rebinding reloads appointments so the new filter takes effect.
        RadScheduler1.Rebind();
    }
    protected void cbType_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox cb = sender as RadComboBox;
        SetComboSelection(cb, e.Item);
        BuildQuerySql();
    }

    protected void cbAnalGrp_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox cb = sender as RadComboBox;
        SetComboSelection(cb, e.Item);
        // A group change alters which users are resources, so the user list is rebuilt; LoadUsers
        // then rebuilds the absence filter as well.
        LoadUsers();
    }

    protected void cbStatus_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox cb = sender as RadComboBox;
        SetComboSelection(cb, e.Item);
        BuildQuerySql();
    }
    protected void cbApprover_ItemChecked(object sender, RadComboBoxItemEventArgs e)
    {
        RadComboBox cb = sender as RadComboBox;
        SetComboSelection(cb, e.Item);
        BuildQuerySql();
    }

    protected void imgSrch_Click(object sender, ImageClickEventArgs e)
    {
        // Reapplies the name box through LoadUsers; the name only narrows users for permission
        // levels "2" and "3".
        LoadUsers();
    }

    /// <summary>
    /// Keeps "All" and specific items exclusive after a check change. If nothing is checked, "All"
    /// is checked again. Checking "All", or checking the last unchecked specific item, collapses
    /// the combo to "All" alone. Otherwise checking a specific item clears "All". With items All,
    /// A, B, C and only All checked, checking A leaves A; checking B and then C resets to All
    /// alone.
    /// </summary>
    private void SetComboSelection(RadComboBox cb, RadComboBoxItem item)
    {
        if (cb.CheckedItems.Count == 0)
        {
            cb.Items[0].Checked = true;
        }

        // Only acts when an item was just checked and more than one is now checked; unchecking
        // never reaches this branch.
        if (cb.CheckedItems.Count > 1 && item.Checked)
        {
            if (item.Value == "all" || (cb.CheckedItems.Count == cb.Items.Count - 1 && !cb.Items[0].Checked))
            {
                cb.Items[0].Checked = true;

                for (int i = 1; i < cb.Items.Count; i++)
                {
                    cb.Items[i].Checked = false;
                }
                return;
            }
            cb.Items[0].Checked = false;
        }
    }

}
