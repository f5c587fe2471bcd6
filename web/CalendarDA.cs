/*
 * Loads and saves calendar appointments drawn from three tables: action rows (tasks), callback
 * rows, and Activity rows joined to ActivityResource. The read methods shape each source into the
 * same column set (ID, StartDateTimeUtc, Duration, Subject, ResourceKey, reminder fields and so
 * on) so the results can be bound the same way. Task IDs get a "t" prefix and callback IDs a "c"
 * prefix, and the full-appointment task and callback updates strip that first character again.
 * Activity rows are written through stored procedures, while callback and task rows are updated
 * with parameterized SQL, all run through LayUtilDA.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;


public class CalendarDA
{
    public CalendarDA(){}

    /// <summary>
    /// strAction becomes the start of every Subject. Its single quotes are doubled because it is
    /// concatenated into a SQL string literal, and null becomes empty. For example, strAction
    /// "Task" with action 42 of type "Call" gives ID "t42" and Subject "Task(42) - Call".
    /// </summary>
    public static DataSet GetAppmntFrmTask(string strAction)
    {
        string strActionSafe = (strAction ?? "").Replace("'", "''");
        // Only actions with sys_actionstatus 0 and a scheduled date are returned. The start adds
        // the server's local-to-UTC hour difference to the stored date, so stored dates are read
        // as server-local time. The GUID is generated once per call, so every row in the result
        // shares the same VarianceID.
        DataSet ds = LayUtilDA.GetDSSQL("SELECT 't'+RTRIM(convert(char,sys_action_id)) AS ID, dateAdd(hour,datediff(hour, getdate(), getutcdate()), sys_actionscheduleddate) AS StartDateTimeUtc, 0 AS Duration, '" + strActionSafe + "('+RTRIM(convert(char,sys_action_id))+') - '+ isnull(sys_actiontype_id,'') AS Subject, '' AS Location, actiondesc AS ActivityDescription, sys_ReminderInterval AS ReminderInterval, 0 AS Status, 3 AS ShowTimeAs, 1 AS Importance, '" + Guid.NewGuid().ToString() + "' AS VarianceID, '' AS RecurrencePattern, NULL AS RecurrenceID, sys_username AS ResourceKey, sys_EnableReminder AS EnableReminder FROM action AS Appointments WHERE sys_actionscheduleddate is NOT NULL AND sys_actionstatus=0");

        // The query returns no AllDayEvent, so the column is added here and every row is given 0.
        ds.Tables[0].Columns.Add("AllDayEvent", typeof(Boolean));
        
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            dr["AllDayEvent"] = 0;
        }

        return ds;
    }

    public static DataSet GetAppmntFrmCallback()
    {
        // Mirrors the task query but with a fixed Subject, a "c" prefix, and no status filter. It
        // also carries sys_request_id, sys_problem_id and sys_change_id through for callers.
        DataSet ds = LayUtilDA.GetDSSQL("SELECT 'c'+RTRIM(convert(char,sys_callback_id)) AS ID, dateAdd(hour,datediff(hour, getdate(), getutcdate()), sys_callback_datetime) AS StartDateTimeUtc, 0 AS Duration, 'Callback Reminder' AS Subject, '' AS Location, sys_callback_note AS ActivityDescription, sys_ReminderInterval AS ReminderInterval, 0 AS Status, 3 AS ShowTimeAs, 1 AS Importance, '" + Guid.NewGuid().ToString() + "' AS VarianceID, '' AS RecurrencePattern, NULL AS RecurrenceID, sys_username AS ResourceKey, sys_EnableReminder AS EnableReminder,sys_request_id,sys_problem_id,sys_change_id FROM callback AS Appointments WHERE sys_callback_datetime is NOT NULL");

        ds.Tables[0].Columns.Add("AllDayEvent", typeof(Boolean));

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            dr["AllDayEvent"] = 0;
        }

        return ds;
    }

    public static DataSet GetResFrmUser()
    {
        // The username fills ID, name and description, so it matches the ResourceKey that the task
        // and callback queries take from sys_username.
        return LayUtilDA.GetDSSQL("SELECT sys_username AS ID, sys_username AS ResourceName, sys_username AS ResourceDescription, sys_email AS EmailAddress FROM [user] AS Resources");
    }

    public static DataSet GetUserAppmnt()
    {
        // Returns every Activity column, plus ActivityID duplicated under the name ID.
        return LayUtilDA.GetDSSQL("SELECT ActivityID AS ID, * FROM Activity");
    }

    /// <summary>
    /// Sends the appointment to Activity_Add, with durations as total seconds, enums as their int
    /// values, and strUser as ResourceName. It returns the first column of the first returned row
    /// as text, or "-1" when the procedure returns no row or LayUtilDA returns null.
    /// </summary>
    public static String AddAct(Infragistics.WebUI.WebSchedule.Appointment appt, string strUser)
    {
		SqlCommand cmd = new SqlCommand();
		cmd.CommandText = "Activity_Add";
		cmd.CommandType = CommandType.StoredProcedure;

        cmd.Parameters.Add(new SqlParameter("@AllDayEvent", appt.AllDayEvent));
		cmd.Parameters.Add(new SqlParameter("@ActivityDescription", appt.Description));
		cmd.Parameters.Add(new SqlParameter("@Duration", appt.Duration.TotalSeconds));
		cmd.Parameters.Add(new SqlParameter("@Location", appt.Location));
		// The ToString and DateTime.Parse round trip drops fractions of a second and relies on the
		// current culture's date format in both directions.
		cmd.Parameters.Add(new SqlParameter("@StartDateTimeUtc", DateTime.Parse(appt.StartDateTimeUtc.ToString())));
		cmd.Parameters.Add(new SqlParameter("@Subject", appt.Subject));
		cmd.Parameters.Add(new SqlParameter("@EnableReminder", appt.EnableReminder));
		cmd.Parameters.Add(new SqlParameter("@ReminderInterval", appt.ReminderInterval.TotalSeconds));
		cmd.Parameters.Add(new SqlParameter("@ShowTimeAs", (int)appt.ShowTimeAs));
		cmd.Parameters.Add(new SqlParameter("@Importance", (int)appt.Importance));
		cmd.Parameters.Add(new SqlParameter("@Status", (int)appt.Status));
        SqlParameter paramRecurrence = new SqlParameter("@RecurrenceKey", appt.RecurrenceKey);
        // A missing recurrence key is sent as "-999" instead of a null value.
        if (appt.RecurrenceKey == null)
        {
            paramRecurrence.Value = "-999";
        }
        cmd.Parameters.Add(paramRecurrence);
		cmd.Parameters.Add(new SqlParameter("@ResourceName", strUser));

		DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds!=null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        else
            return "-1";
    }



    /// <summary>
    /// strId goes to Activity_Rem unchanged, and the result is whatever LayUtilDA.RunSqlCmd
    /// reports.
    /// </summary>
    public static Boolean DelAct(string strId)
	{
		SqlCommand cmd = new SqlCommand();
		cmd.CommandText = "Activity_Rem";
		cmd.CommandType = CommandType.StoredProcedure;

		cmd.Parameters.Add(new SqlParameter("@DataKey", strId));

		return LayUtilDA.RunSqlCmd(cmd);
	}



    public static DataSet GetNormalAppmnt()
    {
        // The inner join yields one row per activity and resource pair, so an activity linked to
        // two resources appears twice, each time with a different ResourceKey. These IDs carry no
        // prefix, unlike task and callback IDs.
        return LayUtilDA.GetDSSQL("SELECT RTRIM(convert(char,Activity.ActivityID)) AS ID, StartDateTimeUtc,Duration,Subject,Location,ActivityDescription,ReminderInterval,Status,ShowTimeAs,Importance ,RTRIM(convert(char,VarianceID)) AS VarianceID,'' AS RecurrencePattern,RecurrenceID,ActivityResource.ResourceID AS ResourceKey, AllDayEvent, EnableReminder FROM Activity, ActivityResource WHERE Activity.ActivityID=ActivityResource.ActivityID");
    }

    /// <summary>
    /// Uses the same parameters as AddAct, keyed by the trimmed DataKey, but with no ResourceName.
    /// VarianceKey is always sent as DBNull.
    /// </summary>
    public static Boolean UpdAct(Infragistics.WebUI.WebSchedule.Appointment appt)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "Activity_Upd";
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.Add(new SqlParameter("@DataKey", appt.DataKey.ToString().Trim()));
        cmd.Parameters.Add(new SqlParameter("@AllDayEvent", appt.AllDayEvent));
        cmd.Parameters.Add(new SqlParameter("@ActivityDescription", appt.Description));
        cmd.Parameters.Add(new SqlParameter("@Duration", appt.Duration.TotalSeconds));
        cmd.Parameters.Add(new SqlParameter("@Location", appt.Location));
        cmd.Parameters.Add(new SqlParameter("@StartDateTimeUtc", DateTime.Parse(appt.StartDateTimeUtc.ToString())));
        cmd.Parameters.Add(new SqlParameter("@Subject", appt.Subject));
        cmd.Parameters.Add(new SqlParameter("@EnableReminder", appt.EnableReminder));
        cmd.Parameters.Add(new SqlParameter("@ReminderInterval", appt.ReminderInterval.TotalSeconds));
        cmd.Parameters.Add(new SqlParameter("@ShowTimeAs", (int)appt.ShowTimeAs));
        cmd.Parameters.Add(new SqlParameter("@Importance", (int)appt.Importance));
        cmd.Parameters.Add(new SqlParameter("@Status", (int)appt.Status));
        SqlParameter paramRecurrence = new SqlParameter("@RecurrenceKey", appt.RecurrenceKey);
        if (appt.RecurrenceKey == null)
        {
            paramRecurrence.Value = "-999";
        }
        cmd.Parameters.Add(paramRecurrence);
        cmd.Parameters.Add(new SqlParameter("@VarianceKey", System.DBNull.Value));

		return LayUtilDA.RunSqlCmd(cmd);
	}


    /// <summary>
    /// Changes only EnableReminder. strId is the bare ActivityID.
    /// </summary>
    public static Boolean UpdActStatus(string strId, Boolean bEnable)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE Activity SET EnableReminder=@bEnable WHERE ActivityID=@strId";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.Add(new SqlParameter("@strId", strId));
        cmd.Parameters.Add(new SqlParameter("@bEnable", bEnable));

        return LayUtilDA.RunSqlCmd(cmd);
    }


    public static Boolean UpdCallback(Infragistics.WebUI.WebSchedule.Appointment appt)
    {

        SqlCommand cmd = new SqlCommand();
        // Only the start, reminder flag, reminder interval and note are stored, so edits to
        // subject, duration or location are not saved for callbacks.
        cmd.CommandText = "UPDATE [callback] SET sys_callback_datetime=@StartDateTimeUtc, sys_EnableReminder=@EnableReminder, sys_callback_note=@ActivityDescription, sys_ReminderInterval=@ReminderInterval WHERE sys_callback_id=@strId";
        cmd.CommandType = CommandType.Text;
        // The first character, the "c" prefix added by GetAppmntFrmCallback, is dropped: "c17"
        // becomes "17". An empty key makes Substring throw.
        cmd.Parameters.Add(new SqlParameter("@strId", appt.DataKey.ToString().Trim().Substring(1)));
        cmd.Parameters.Add(new SqlParameter("@ActivityDescription", appt.Description));
        // The start is converted to local time before storing, which reverses the hour shift in
        // the read query. On a server at UTC+2, 08:00 UTC is stored as 10:00.
        cmd.Parameters.Add(new SqlParameter("@StartDateTimeUtc", DateTime.Parse(appt.StartDateTimeUtc.ToLocalTime().ToString())));
        cmd.Parameters.Add(new SqlParameter("@EnableReminder", appt.EnableReminder));
        cmd.Parameters.Add(new SqlParameter("@ReminderInterval", appt.ReminderInterval.TotalSeconds));

        return LayUtilDA.RunSqlCmd(cmd);
    }


    /// <summary>
    /// Unlike UpdCallback, this expects the bare callback id without the "c" prefix.
    /// </summary>
    public static Boolean UpdCallbackStatus(string strId, Boolean bEnable)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [callback] SET sys_EnableReminder=@EnableReminder WHERE sys_callback_id=@strId";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.Add(new SqlParameter("@strId", strId));
        cmd.Parameters.Add(new SqlParameter("@EnableReminder", bEnable));

        return LayUtilDA.RunSqlCmd(cmd);
    }


    /// <summary>
    /// Deletes the callback row itself. strId must be the bare id without the "c" prefix.
    /// </summary>
    public static Boolean DelCallback(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [callback] WHERE sys_callback_id=@strId";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.Add(new SqlParameter("@strId", strId));

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Mirrors UpdCallback for the action table. The "t" prefix is stripped, and only date,
    /// reminder flag, interval and description are written.
    /// </summary>
    public static Boolean UpdTask(Infragistics.WebUI.WebSchedule.Appointment appt)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [action] SET sys_actionscheduleddate=@StartDateTimeUtc, sys_EnableReminder=@EnableReminder, actiondesc=@ActivityDescription, sys_ReminderInterval=@ReminderInterval WHERE sys_action_id=@strId";                    
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.Add(new SqlParameter("@strId", appt.DataKey.ToString().Trim().Substring(1)));
        cmd.Parameters.Add(new SqlParameter("@ActivityDescription", appt.Description));
        cmd.Parameters.Add(new SqlParameter("@StartDateTimeUtc", DateTime.Parse(appt.StartDateTimeUtc.ToLocalTime().ToString())));
        cmd.Parameters.Add(new SqlParameter("@EnableReminder", appt.EnableReminder));
        cmd.Parameters.Add(new SqlParameter("@ReminderInterval", appt.ReminderInterval.TotalSeconds));

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Expects the bare sys_action_id without the "t" prefix, and toggles only the reminder flag.
    /// </summary>
    public static Boolean UpdTaskStatus(string strId, Boolean bEnable)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [action] SET sys_EnableReminder=@EnableReminder WHERE sys_action_id=@strId";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.Add(new SqlParameter("@strId", strId));
        cmd.Parameters.Add(new SqlParameter("@EnableReminder", bEnable));

        return LayUtilDA.RunSqlCmd(cmd);
    }
}
