/*
 * Shows the signed-in user's calendar of appointments, action tasks and callbacks, and writes
 * adds, edits, deletions and reminder dismissals back through CalendarDA. On the first request,
 * the user's sys_usecalendar setting decides access and which users appear in the user drop-down,
 * and the Monday business hours set the work day. On every request, LoadData rebuilds one DataSet
 * with an Appointments and a Resources table, and LoadAct binds the data provider to it; each
 * handler that changes data repeats that pair so the schedule reflects the store. Activity keys
 * tell the kinds apart: numeric keys are plain appointments, a c prefix marks a callback and a t
 * prefix marks a task.
 */
using System;
using System.Data;
using System.Xml;
using Infragistics.Web.UI.ListControls;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.Shared;

public class Calendar : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected WebCalendarView WebCalendarView1;
    protected WebDropDown ddUser;
    protected WebDayView sdlDay;
    protected WebWeekView sdlWeek;
    protected WebMonthView sdlMonth;
    protected Infragistics.Web.UI.LayoutControls.WebTab WebTab1;
    protected WebScheduleInfo sdlMain;
    protected Infragistics.WebUI.Data.WebScheduleGenericDataProvider sdlData;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// LoadData rebuilds this and LoadAct binds it. The local ds declared in Page_Load is a
    /// separate variable.
    /// </summary>
    private DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginUser(Session, Response);

        if (!IsPostBack)
        {
            string view = "0";

            DataSet ds = UserDA.GetUserInfo(Session["User"].ToString());
            if ((ds == null) || (ds.Tables.Count <= 0) ||
                (ds.Tables[0].Rows.Count <= 0))
            {
                Response.End();
                return;
            }

            view = ds.Tables[0].Rows[0]["sys_usecalendar"].ToString();
            // A setting of 0 means no calendar for this user, so the page ends with no output.
            if (view == "0")
            {
                Response.End();
                return;
            }

            string sys_userid = Session["User"].ToString();
            // Setting 1 limits the user to their own calendar, so the drop-down holds only them
            // and is hidden.
            if (view == "1")
            {
                DropDownItem item;
                item = new DropDownItem(sys_userid, sys_userid);
                ddUser.Items.Add(item);
                ddUser.SelectedItemIndex = 0;
                ddUser.Visible = false;
            }
            else
            {
                DataSet dsUsers = null;
                // Setting 3 lists the users in the same group, and setting 2 lists every user.
                if (view == "3")
                {
                    dsUsers = UserDA.GetUsersInSameGrp(sys_userid);
                }
                else if (view == "2")
                {
                    dsUsers = UserDA.GetUsers();
                }

                // With one user or none there is nothing to choose, so the same hidden
                // single-entry drop-down as setting 1 is used.
                if (dsUsers.Tables[0].Rows.Count > 1)
                {
                    DropDownItem item;
                    foreach (DataRow dr in dsUsers.Tables[0].Rows)
                    {
                        item = new DropDownItem(dr["sys_username"].ToString(),
                            dr["sys_username"].ToString());
                        ddUser.Items.Add(item);
                    }
                    ddUser.SelectedValue = Session["User"].ToString();
                }
                else
                {
                    DropDownItem item;
                    item = new DropDownItem(sys_userid, sys_userid);
                    ddUser.Items.Add(item);
                    ddUser.SelectedItemIndex = 0;
                    ddUser.Visible = false;
                }
            }

            LoadGlobalHours();
            sdlMonth.Style["overflow"] = "hidden";
        }


        LoadData();
        LoadAct();
    }

    protected void LoadGlobalHours()
    {
        XmlDocument xmlDoc = UserDA.LoadGlobalHoursXML();

        // MaxValue marks a time that was not found, in which case the scheduler keeps its default
        // start or end.
        DateTime openTime = DateTime.MaxValue;
        DateTime closeTime = DateTime.MaxValue;

        foreach (XmlElement weekday in xmlDoc.DocumentElement.ChildNodes)
        {
            // Only the Monday entry is read, and the break after its first child means only its
            // first set of hours counts. Within that set, open1 gives the start and any other node
            // gives the end, and a later node overwrites an earlier one.
            if (weekday.Name == "apphoursmonday")
            {
                foreach (XmlElement hourNode in weekday.ChildNodes)
                {
                    foreach (XmlElement timeNode in hourNode.ChildNodes)
                    {
                        if (timeNode.Name == "open1")
                        {
                            if (timeNode.InnerText != "")
                            {
                                openTime = DateTime.Parse(timeNode.InnerText);
                            }
                        }
                        else
                        { 
                            if (timeNode.InnerText != "")
                            {
                                closeTime = DateTime.Parse(timeNode.InnerText);
                            }
                        }
                    }
                    break;
                }
            }
        }

        if (openTime != DateTime.MaxValue)
        {
            sdlMain.WorkDayStartTime = new SmartDate(openTime);
        }

        if (closeTime != DateTime.MaxValue)
        {
            sdlMain.WorkDayEndTime = new SmartDate(closeTime);
        }
    }

    private void LoadData()
    {
        DataSet dsAppmntTask = CalendarDA.GetAppmntFrmTask(Application["appactionterm"].ToString());
        DataSet dsUser = CalendarDA.GetResFrmUser();
        DataSet dsAppmnt = CalendarDA.GetNormalAppmnt();
        DataSet dsAppmntCallback = CalendarDA.GetAppmntFrmCallback();

        ds = new DataSet("GenericDataProviderSample");
        DataTable dt;
        // Each table is removed from its source DataSet before being merged or added, because a
        // DataTable can belong to only one DataSet at a time.
        dt = dsAppmntTask.Tables[0];
        dsAppmntTask.Tables.Remove(dt);
        DataTable dtAppmnt;
        dtAppmnt = dsAppmnt.Tables[0];
        dsAppmnt.Tables.Remove(dtAppmnt);
        DataTable dtApptCallback;
        dtApptCallback = dsAppmntCallback.Tables[0];
        dsAppmntCallback.Tables.Remove(dtApptCallback);

        foreach (DataRow dr in dtApptCallback.Rows)
        {
            // The first non-empty id wins. A row with 42 in sys_request_id and the subject Call
            // gets " for ", the request term, " ID " and 42 appended, and any problem or change id
            // on that row is ignored.
            if (dr["sys_request_id"].ToString() != "")
            {
                dr["Subject"] = dr["Subject"] + " for " + Application["apprequestterm"] + 
                    " ID " + dr["sys_request_id"];
            }
            else if (dr["sys_problem_id"].ToString() != "")
            {
                dr["Subject"] = dr["Subject"] + " for Problem ID " +
                    dr["sys_problem_id"];
            }
            else if (dr["sys_change_id"].ToString() != "")
            {
                dr["Subject"] = dr["Subject"] + " for Change ID " +
                    dr["sys_change_id"];
            }
        }
        // The id columns are dropped after the subjects are built, so the callback rows merge into
        // the Appointments table without adding those columns.
        dtApptCallback.Columns.Remove("sys_request_id");
        dtApptCallback.Columns.Remove("sys_problem_id");
        dtApptCallback.Columns.Remove("sys_change_id");

        dt.Merge(dtAppmnt);
        dt.Merge(dtApptCallback);
        dt.TableName = "Appointments";
        ds.Tables.Add(dt);

        dt = dsUser.Tables[0];
        dsUser.Tables.Remove(dt);
        dt.TableName = "Resources";
        ds.Tables.Add(dt);
    }

    private void LoadAct()
    {
        // All three sources share the DataSet built by LoadData, so LoadData must run before this.
        sdlData.ActivityDataSource = ds;
        sdlData.ResourceDataSource = ds;
        sdlData.VarianceDataSource = ds;
    }

    protected void sdlMain_ActivityAdding(object sender, CancelableActivityEventArgs e)
    {
        Appointment appt = e.Activity as Appointment;
        string sys_username = "";
        if (ddUser.SelectedValue != "")
        {
            sys_username = ddUser.SelectedValue;
        }
        else
        {
            sys_username = Session["User"].ToString();
        }

        // AddAct returns the new key as a string. A value of -1 signals failure and cancels the
        // add; any other value must parse as an integer.
        string strTmp = CalendarDA.AddAct(appt, sys_username);
        if (strTmp != "-1")
        {
            e.Activity.DataKey = int.Parse(strTmp);
        }
        else
        {
            e.Cancel = true;
        }

        // Reloading picks up the stored row together with its new key.
        LoadData();
        LoadAct();
    }

    protected void sdlMain_VarianceAdding(object sender, CancelableActivityEventArgs e)
    {
        Random rnd = new Random();
        // Variances get a random key, which this page does not store.
        e.Activity.DataKey = rnd.Next();
    }

    protected void ddUser_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        
    }

    protected void sdlMain_ResourcesFetched(object sender, EventArgs e)
    {
        // When the active resource differs from the user picked in the drop-down, a named resource
        // is removed from the visible set and the drop-down selection becomes active. An empty or
        // Unassigned name falls back to the session user instead.
        string sys_username = sdlMain.ActiveResourceName;
        if (sys_username != ddUser.SelectedValue)
        {
            if ((sys_username != "") && (sys_username != "Unassigned"))
            {
                Resource res = sdlMain.VisibleResources.GetResourceFromName(sys_username);
                if (res != null)
                {
                    sdlMain.VisibleResources.Remove(res);
                }
                sdlMain.ActiveResourceName = ddUser.SelectedValue;
            }
            else
            {
                sdlMain.ActiveResourceName = Session["User"].ToString();
            }
        }
    }

    protected void sdlMain_ActivityAdded(object sender, ActivityEventArgs e)
    {
    }

    protected void sdlMain_ActivityDeleted(object sender, ActivityEventArgs e)
    {
    }

    protected void sdlMain_ActivityUpdated(object sender, ActivityEventArgs e)
    {
    }

    protected void sdlMain_ActivityDeleting(object sender, CancelableActivityEventArgs e)
    {
        Appointment appt = e.Activity as Appointment;
        string key = appt.DataKey.ToString().Trim();

        // Only plain appointments and callbacks can be deleted here. A callback key such as c15
        // deletes callback 15, and any other key, including a task key, cancels the deletion.
        if (LayUtil.IsNumeric(key))
        {
            CalendarDA.DelAct(key);
            LoadData();
            LoadAct();
        }
        else if (key.Substring(0, 1).ToLower() == "c")
        {
            CalendarDA.DelCallback(key.Substring(1));
            LoadData();
            LoadAct();
        }
        else
        {
            e.Cancel = true;
        }
    }

    protected void sdlMain_ActivityUpdating(object sender, CancelableActivityEventArgs e)
    {
        Appointment appt = e.Activity as Appointment;
        string key = appt.DataKey.ToString();

        // Keys that match none of the three forms are not saved, but the data is still reloaded.
        if (LayUtil.IsNumeric(key))
        {
            CalendarDA.UpdAct(appt);
        }
        else if (key.Substring(0, 1).ToLower() == "c")
        {
            CalendarDA.UpdCallback(appt);
        }
        else if (key.Substring(0, 1).ToLower() == "t")
        {
            CalendarDA.UpdTask(appt);
        }

        LoadData();
        LoadAct();
    }

    protected void sdlMain_ReminderDismissed(object sender, ReminderEventArgs e)
    {
        string key = e.DataKey.ToString();

        if (LayUtil.IsNumeric(key))
        {
            CalendarDA.UpdActStatus(key, false);
        }
        else if (key.Length > 1)
        {
            string dataKey = key.Substring(0, 1).ToLower();
            key = key.Substring(1);

            if (dataKey == "c")
            {
                CalendarDA.UpdCallbackStatus(key, false);
            }
            else if (dataKey == "t")
            {
                CalendarDA.UpdTaskStatus(key, false);
            }
        }

        LoadData();
        LoadAct();
    }
}
