/*
 * Builds one scheduling data set from four CalendarDA queries and binds it to the sdlData provider
 * on every request. Page_Load runs LoadData and then LoadAct, so the ds field is filled before
 * anything binds to it. The sdlMain event handlers write each add, update, delete or dismissed
 * reminder through CalendarDA and then rebuild ds from the database.
 */
using System;
using System.Web.UI;
using Infragistics.WebUI.WebSchedule;
using System.Data;
using System.Web.Security;
using System.Web;

public partial class CalendarRMD : System.Web.UI.Page
{
    /// <summary>
    /// Holds the "Appointments" and "Resources" tables. LoadData creates a new one each time it
    /// runs, and LoadAct binds whatever it holds at that moment.
    /// </summary>
    DataSet ds;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before Session["User"] is read below and in the event handlers.
        LayUtil.CheckLoginUser(this.Session, Response);
       
        try
        {

            // Only on the first request, the logged-in user becomes the one item in the dropdown
            // and is selected. Later handlers read ddUser.SelectedValue and get that user.
            if(!IsPostBack)
            {
                string strU = this.Session["User"].ToString();
                Infragistics.Web.UI.ListControls.DropDownItem did = new Infragistics.Web.UI.ListControls.DropDownItem(strU, strU);
                ddUser.Items.Add(did);
                ddUser.SelectedItemIndex = 0;
            }
            // Runs on postbacks too, so the schedule event handlers that fire later in the page
            // lifecycle find ds already built and bound.
            LoadData();
            LoadAct();
        }
        catch (Exception ex)
        {
            // Any exception is logged and swallowed, so the page still renders without schedule
            // data.
            LayUtil.LogInfo(LayUtil.LogType.PageInLoad, "CalendarRMD Page_Load::" + ex.Source, ex.Message + "\r\n" + ex.StackTrace + "\r\n" + ex.Data + "\r\n", System.DateTime.Now);
        }
    }

    private void LoadData()
    {

        DataSet Task = CalendarDA.GetAppmntFrmTask(this.Application["appactionterm"].ToString());
        DataSet UserM = CalendarDA.GetResFrmUser();
        DataSet Appm = CalendarDA.GetNormalAppmnt();
        DataSet Callback = CalendarDA.GetAppmntFrmCallback();

        ds = new DataSet("GenericDataProviderSample");

        // Each table is removed from its source DataSet before use because a DataTable can belong
        // to only one DataSet. Adding it to ds without removing it would throw.
        DataTable dt = Task.Tables[0];
        Task.Tables.Remove(dt);

        DataTable dtAppm = Appm.Tables[0];
        Appm.Tables.Remove(dtAppm);

        DataTable dtCb = Callback.Tables[0];
        Callback.Tables.Remove(dtCb);

        //Callback
        
        foreach (DataRow dr in dtCb.Rows)
        {
            // Only the first non-empty link is used, checked as request, then problem, then
            // change. Example: Subject "Call", sys_request_id 42 and apprequestterm "Request" give
            // "Call for Request ID 42".
            if(dr["sys_request_id"].ToString()!="")
            {
                dr["Subject"] = dr["Subject"] + " for " + this.Application["apprequestterm"]+ " ID " + dr["sys_request_id"];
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
        // The link columns are dropped once the subject text is built, so Merge does not add them
        // as extra columns to the combined table.
        dtCb.Columns.Remove("sys_request_id");
        dtCb.Columns.Remove("sys_problem_id");
        dtCb.Columns.Remove("sys_change_id");

        // Task rows form the base table, and appointment and callback rows are merged into it
        // before it is renamed "Appointments".
        dt.Merge(dtAppm);
        dt.Merge(dtCb);


        dt.TableName = "Appointments";
        ds.Tables.Add(dt);

        // dt is reused for the user table, which becomes "Resources".
        dt = UserM.Tables[0];
        UserM.Tables.Remove(dt);
        dt.TableName = "Resources";
        ds.Tables.Add(dt);

    }



    private void LoadAct()
    {
        // ds is null until LoadData has run, so this call must come after it.
        sdlData.ActivityDataSource = ds;
        sdlData.ResourceDataSource = ds;
        sdlData.VarianceDataSource = ds;
    }

    /// <summary>
    /// The owner is the selected dropdown user, or the session user if the selection is empty.
    /// AddAct returns "-1" on failure, which cancels the add. Any other value must parse as an int,
    /// because it becomes the activity's DataKey.
    /// </summary>
    protected void sdlMain_ActivityAdding(object sender, CancelableActivityEventArgs e)
    {
        Appointment appt = e.Activity as Appointment;
 
        string appUser = "";
        if (ddUser.SelectedValue != "")
        {
            appUser = ddUser.SelectedValue;
        }
        else
        {
            appUser = this.Session["User"].ToString();
        }
        

        string intKey = CalendarDA.AddAct( appt, appUser);

        if (intKey != "-1")
        {
            e.Activity.DataKey = int.Parse(intKey);
        }
        else
        {
            e.Cancel = true;
        }

        //Load Data
        LoadData();

    }

    protected void sdlMain_VarianceAdding(object sender, CancelableActivityEventArgs e)
    {
        // A variance only gets a random int as its key. Nothing is written through CalendarDA
        // here.
        e.Activity.DataKey = new Random().Next();
    }

    protected void ddUser_ValueChanged(object sender, Infragistics.Web.UI.ListControls.DropDownValueChangedEventArgs e)
    {
        

    }

    /// <summary>
    /// When the active resource differs from the dropdown, a named resource other than "Unassigned"
    /// is removed from the visible list and replaced by the selected user. An empty or "Unassigned"
    /// name falls back to the session user.
    /// </summary>
    protected void sdlMain_ResourcesFetched(object sender, EventArgs e)
    {
        string strResourceName = this.sdlMain.ActiveResourceName;

        if (strResourceName != this.ddUser.SelectedValue)
        {
            if (strResourceName != "" && strResourceName != "Unassigned")
            {
                Infragistics.WebUI.WebSchedule.Resource userR = sdlMain.VisibleResources.GetResourceFromName(strResourceName);
                if (userR != null)
                {
                    this.sdlMain.VisibleResources.Remove(userR);
                }
                this.sdlMain.ActiveResourceName = this.ddUser.SelectedValue;
            }
            else
            {
                this.sdlMain.ActiveResourceName = this.Session["User"].ToString();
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
        // Only a key that is numeric after trimming is deleted. For any other key, no delete and
        // no reload happen.
        String intKey = appt.DataKey.ToString().Trim();
        if (LayUtil.IsNumeric(intKey))
        {
            CalendarDA.DelAct(intKey);

            LoadData();

            LoadAct();


        }
    }

    protected void sdlMain_ActivityUpdating(object sender, CancelableActivityEventArgs e)
    {
        Appointment appt = e.Activity as Appointment;
        String intKey = appt.DataKey.ToString();
        
        // Non-numeric keys are not saved, but the data is reloaded either way.
        if (LayUtil.IsNumeric(intKey))
        {
            CalendarDA.UpdAct(appt);
        }
        
        //Load Data
        LoadData();
        LoadAct();
    }

    protected void sdlMain_ReminderDismissed(object sender, ReminderEventArgs e)
    {
        // A numeric key is an appointment. Other keys carry a one-letter prefix, case-insensitive:
        // "c" for a callback and "t" for a task, followed by the id. Example: "T15" calls
        // UpdTaskStatus("15", false). Keys of one character or with any other prefix change
        // nothing, but the data is still reloaded.
        String intKey = e.DataKey.ToString();

        if (LayUtil.IsNumeric(intKey))
        {
            CalendarDA.UpdActStatus(intKey,false);
        }
        else
        {
            if (intKey.Length >1)
            {
                string sFirst = intKey.Substring(0, 1).ToLower();
                intKey = intKey.Substring(1);
                if (sFirst == "c")
                {
                    CalendarDA.UpdCallbackStatus(intKey, false);
                }
                else if (sFirst == "t")
                {
                    CalendarDA.UpdTaskStatus(intKey, false);
                }
            }
        }
        



        //Load Data
        LoadData();
        LoadAct();
    }
}
