/*
 * Shows a scheduling page whose appointment list merges task appointments, plain appointments and
 * callbacks into one DataSet, with a user picker filled according to the logged-in user's
 * sys_usecalendar setting. Page_Load checks the login, sets up the picker and work hours on first
 * load, then calls LoadData and LoadAct on every request so the scheduler and its event handlers
 * always have data. The handlers route each entry by its DataKey: a numeric key is a plain
 * appointment, a key starting with "c" is a callback, and one starting with "t" is a task. After
 * each change they rebuild the data.
 */
using System;
using System.Data;
using System.Xml;
using Infragistics.WebUI.WebSchedule;
using Infragistics.Web.UI.ListControls;
using System.Web;

public partial class Calendar : System.Web.UI.Page 
{
    /// <summary>
    /// Combined DataSet built by LoadData, with tables named "Appointments" and "Resources", and
    /// bound to the scheduler by LoadAct. It is replaced on every LoadData call, so LoadAct must
    /// run after LoadData for the new data to be bound.
    /// </summary>
    private DataSet ds = null;

    #region Page event
    // Executes when the user loads the page.
    protected void Page_Load(object sender, EventArgs e)
    {
        // Checks the login before Session["User"] is read below.
        LayUtil.CheckLoginUser(Session, Response); 
        if (!IsPostBack)
        {
            //one time initialization
            string usecalendar = "0";
            // The user's sys_usecalendar value decides what the picker offers. "0", or no user row
            // at all, ends the response and nothing is rendered.
            DataSet dsUserInfo = UserDA.GetUserInfo(Session["User"].ToString());
            if (dsUserInfo != null && dsUserInfo.Tables.Count > 0
                && dsUserInfo.Tables[0].Rows.Count > 0)
            {
                usecalendar = dsUserInfo.Tables[0].Rows[0]["sys_usecalendar"].ToString();
                if (usecalendar == "0")
                {
                    Response.End();
                    return;
                }
            }
            else
            {
                Response.End();
                return;
            }
            // Both branches below always leave at least one item in ddUser. When there is only one
            // choice, the control is hidden but its value still drives the handlers.
            String curr_user = Session["User"].ToString();
            DropDownItem ddi;
            if (usecalendar == "1") //my calendar
            {
                ddi = new DropDownItem(curr_user, curr_user);
                ddUser.Items.Add(ddi);
                ddUser.SelectedItemIndex = 0;
                ddUser.Visible = false;
            }
            else
            {
                DataSet ds = null;
                if (usecalendar == "3")//org
                {
                    ds = UserDA.GetUsersInSameGrp(curr_user);
                }
                else if (usecalendar == "2")//all - any user defied in the system
                {
                    ds = UserDA.GetUsers();
                }

                // The list is shown only when there is more than one user. With a single row, the
                // picker falls back to a hidden entry for the current user.
                if (ds.Tables[0].Rows.Count > 1)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                            ddi = new DropDownItem(dr["sys_username"].ToString(),
                                dr["sys_username"].ToString());
                            ddUser.Items.Add(ddi);
                    }
                    ddUser.SelectedValue = Session["User"].ToString();
                }
                else
                {
                    ddi = new DropDownItem(curr_user, curr_user);
                    ddUser.Items.Add(ddi);
                    ddUser.SelectedItemIndex = 0;
                    ddUser.Visible = false;
                }
            }

            //load working hours, global setting
            LoadGlobalHours();

            //don't' scroll out of schedual control. It might resizing the form.
            sdlMonth.Style["overflow"] = "hidden";
        }

        // Runs on postbacks too, so the scheduler events that follow see current data.
        LoadData();
        LoadAct();
    }
    #endregion Page event

    /// <summary>
    /// Reads the global appointment hours XML and uses only the first child of the "apphoursmonday"
    /// element as the scheduler's work day. Inside that child, an "open1" element gives the start
    /// time and any other element gives the end time. Empty text is skipped.
    /// </summary>
    protected void LoadGlobalHours()
    {
        // load global appointmnet hours to calendar business hours and working hours
        XmlDocument xmldoc = UserDA.LoadGlobalHoursXML();

        //appointment hours
        DateTime dtOpen = DateTime.MaxValue;
        // DateTime.MaxValue marks "not found". If a time stays at MaxValue, the scheduler keeps
        // its own default for that edge of the work day.
        DateTime dtClosed = DateTime.MaxValue;

        foreach (XmlElement xElement in xmldoc.DocumentElement.ChildNodes)
        {
            if (xElement.Name == "apphoursmonday")//handle 1st
            {
                foreach (XmlElement xElementTime in xElement.ChildNodes)
                {

                    foreach (XmlElement xElementOpen in xElementTime.ChildNodes)
                    {
                        if (xElementOpen.Name == "open1")
                        {
                            if (xElementOpen.InnerText != "")
                            {
                                dtOpen = DateTime.Parse(xElementOpen.InnerText);
                            }
                        }
                        else
                        {
                            if (xElementOpen.InnerText != "")
                            {
                                dtClosed = DateTime.Parse(xElementOpen.InnerText);
                            }
                        }
                    }
                    // Only the first time block under apphoursmonday is read. Any later open/close
                    // pairs are ignored.
                    break;
                }
            }
        }
        if (dtOpen != DateTime.MaxValue)
        {
            this.sdlMain.WorkDayStartTime = new Infragistics.WebUI.Shared.SmartDate(dtOpen);
        }
        if (dtClosed != DateTime.MaxValue)
        {
            this.sdlMain.WorkDayEndTime = new Infragistics.WebUI.Shared.SmartDate(dtClosed);
        }
    }

    /// <summary>
    /// Builds ds from four store queries. Every table is taken out of its own DataSet first,
    /// because a DataTable can belong to only one DataSet and Tables.Add would throw otherwise.
    /// </summary>
    private void LoadData()
    {
        DataSet dsApp = CalendarDA.GetAppmntFrmTask(Application["appactionterm"].ToString());
        DataSet dsTask = CalendarDA.GetResFrmUser();
        DataSet dsNormApp = CalendarDA.GetNormalAppmnt();
        DataSet dsCallback = CalendarDA.GetAppmntFrmCallback();

        ds = new DataSet("GenericDataProviderSample");

        DataTable dtApp = dsApp.Tables[0];
        dsApp.Tables.Remove(dtApp);

        DataTable dtNormApp = dsNormApp.Tables[0];
        dsNormApp.Tables.Remove(dtNormApp);

        DataTable dtCallback = dsCallback.Tables[0];
        dsCallback.Tables.Remove(dtCallback);
        //add res no and task no for request and problem, change call back
        foreach (DataRow dr in dtCallback.Rows)
        {
            // Adds the linked record to the callback's subject. For example, Subject "Call back"
            // with sys_request_id 42 becomes "Call back for <apprequestterm value> ID 42". Request
            // takes priority over problem, and problem over change.
            if (dr["sys_request_id"].ToString() != "")
            {
                dr["Subject"] = dr["Subject"] + " for " + Application["apprequestterm"] + " ID " + dr["sys_request_id"];
            }
            else if (dr["sys_problem_id"].ToString() != "")
            {
                dr["Subject"] = dr["Subject"] + " for Problem ID " + dr["sys_problem_id"];
            }
            else if (dr["sys_change_id"].ToString() != "")
            {
                dr["Subject"] = dr["Subject"] + " for Change ID " + dr["sys_change_id"];
            }
        }

        // The ID columns are dropped before merging, so the merge does not add them to the
        // appointments table.
        dtCallback.Columns.Remove("sys_request_id");
        dtCallback.Columns.Remove("sys_problem_id");
        dtCallback.Columns.Remove("sys_change_id");


        // Merge appends the plain-appointment and callback rows to the task-appointment table,
        // which becomes the single "Appointments" table.
        dtApp.Merge(dtNormApp);
        dtApp.Merge(dtCallback);

        dtApp.TableName = "Appointments";
        ds.Tables.Add(dtApp);

        DataTable dtTask = dsTask.Tables[0];
        dsTask.Tables.Remove(dtTask);

        dtTask.TableName = "Resources";
        ds.Tables.Add(dtTask);
    }

    /// <summary>
    /// Binds the same DataSet to all three scheduler sources. Call it only after LoadData has
    /// filled ds.
    /// </summary>
    private void LoadAct()
    {
        sdlData.ActivityDataSource = ds;
        sdlData.ResourceDataSource = ds;
        sdlData.VarianceDataSource = ds;
    }

    #region web calendar event handler
    /// <summary>
    /// Saves a new appointment for the user picked in ddUser. The returned key becomes the
    /// activity's DataKey, so later updates and deletes route it as a plain appointment.
    /// </summary>
    protected void sdlMain_ActivityAdding(object sender, CancelableActivityEventArgs e)
    {
        Appointment myAppontment = e.Activity as Appointment;

        // get user
        string user = "";
        if (ddUser.SelectedValue != "")
        {
            user = ddUser.SelectedValue;
        }
        else //um, the selected user was deleted. use the logged in user. 
        {
            user = Session["User"].ToString();        
        }

        //insert into DB
        string newinx = CalendarDA.AddAct(myAppontment, user);

        // AddAct signals failure with "-1". Cancelling then stops the scheduler from showing an
        // entry that was never stored.
        if (newinx != "-1")
        {
            ((Infragistics.WebUI.Shared.WebDataObject)e.Activity).DataKey = int.Parse(newinx);
        }
        else //failed, cancel this aciton
        {
            e.Cancel = true;
        }

        //reload data
        LoadData();
    }
    /// <summary>
    /// Gives each new occurrence variance a random DataKey. It is not written to the store here.
    /// </summary>
    protected void sdlMain_VarianceAdding(object sender, CancelableActivityEventArgs e)
    {
        //mark entry  
        ((Infragistics.WebUI.Shared.WebDataObject)e.Activity).DataKey
            = new System.Random().Next();
        
    }

    protected void ddUser_ValueChanged(object sender, DropDownValueChangedEventArgs e)
    {
    }

    // display the busniess hour for the selected user
    protected void sdlMain_ResourcesFetched(object sender, EventArgs e)
    {
        // If the scheduler's active resource differs from the picked user, that resource is
        // removed from the visible list and the picked user becomes active.
        string curUser = sdlMain.ActiveResourceName;

        if (curUser != ddUser.SelectedValue)
        {
            // An empty or "Unassigned" active resource falls back to the logged-in user.
            if (curUser != "" && curUser != "Unassigned")
            {
                Resource res = sdlMain.VisibleResources.GetResourceFromName(curUser);
                if (res != null)
                {
                    sdlMain.VisibleResources.Remove(res);
                }
                sdlMain.ActiveResourceName = ddUser.SelectedValue;
            }
            else //um, the selected user was deleted. use the logged in user. 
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
    /// <summary>
    /// Numeric keys delete a plain appointment. A "c" prefix deletes the callback whose ID follows,
    /// so "c15" deletes callback "15". Any other key cancels the delete, which leaves task entries
    /// in place.
    /// </summary>
    protected void sdlMain_ActivityDeleting(object sender, CancelableActivityEventArgs e)
    {
        Appointment myAppontment = e.Activity as Appointment;

        string dataKey = myAppontment.DataKey.ToString().Trim();

        if (LayUtil.IsNumeric(dataKey))
        {
            CalendarDA.DelAct(dataKey);
            //reload data
            LoadData();
            LoadAct();
        }
        else if (dataKey.Substring(0, 1).ToLower() == "c") // call back
        {
            CalendarDA.DelCallback(dataKey.Substring(1));
            //reload data
            LoadData();
            LoadAct();
        }
        else //other entries, cancel event
        {
            e.Cancel = true;
        }
    }
    /// <summary>
    /// Sends the update to the store matching the key's type. A non-numeric key with an unknown
    /// prefix is not stored, but the data is still reloaded.
    /// </summary>
    protected void sdlMain_ActivityUpdating(object sender, CancelableActivityEventArgs e)
    {
        Appointment myAppontment = e.Activity as Appointment;

        string dataKey = myAppontment.DataKey.ToString();

        if (LayUtil.IsNumeric(dataKey))
        {
            CalendarDA.UpdAct(myAppontment);
        }
        else
        {
            if (dataKey.Substring(0, 1).ToLower() == "c") // call back
            {
                CalendarDA.UpdCallback(myAppontment);
            }
            else if (dataKey.Substring(0, 1).ToLower() == "t") // task
            {
                CalendarDA.UpdTask(myAppontment);
            }
        }
        //reload data
        LoadData();
        LoadAct();
    }

    /// <summary>
    /// Clears the reminder flag in the store. Numeric keys are plain appointments. Prefixed keys
    /// need at least one character after the prefix, so "t7" calls UpdTaskStatus("7", false) while
    /// a bare "t" is ignored.
    /// </summary>
    protected void sdlMain_ReminderDismissed(object sender, ReminderEventArgs e)
    {
        string dataKey = e.DataKey.ToString();

        if (LayUtil.IsNumeric(dataKey))
        {
            CalendarDA.UpdActStatus(dataKey, false);
        }
        else
        {
            if (dataKey.Length > 1)
            {
                string firstC = dataKey.Substring(0, 1).ToLower();

                dataKey = dataKey.Substring(1);

                if (firstC == "c") // call back
                {
                    CalendarDA.UpdCallbackStatus(dataKey, false);
                }
                else if (firstC == "t")
                {
                    CalendarDA.UpdTaskStatus(dataKey,false);
                }
            }
        }
        LoadData();
        LoadAct();
    }
    #endregion web calendar event handler
}
