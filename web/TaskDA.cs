/*
 * Reads and writes the rows behind scheduled actions in SQL Server. These are schedule rows typed
 * 'action', the requesttypeactions rows tied to a schedule, a request type or a change request
 * type, and requesttypeactionsdepend pairs recording which action waits on which. Apart from the
 * two fixed-text queries, each method builds a SqlCommand with named input parameters and hands it
 * to LayUtilDA, which runs it. Reads return a DataSet, except GetTaskInfoById, which returns a
 * DataTable; writes return LayUtilDA's bool. Deletes cascade only where a method does so itself:
 * DelScheduleTask clears both directions of dependencies before the action, while DelSchedule
 * removes just the schedule row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// All members are static; the public constructor creates an instance with no state.
/// </summary>
public class TaskDA
{
	public TaskDA()
	{
	}
    /// <summary>
    /// Lists only schedules typed 'action', the type InsScheduleName writes, in id order. The SQL
    /// is a constant, so it goes through GetDSSQL without parameters.
    /// </summary>
    public static DataSet GetTaskSchedule()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [schedule] WHERE sys_schedule_type='action' ORDER BY sys_schedule_id");
    }
    /// <summary>
    /// Fetches one schedule by id without filtering on sys_schedule_type, so a non-action
    /// schedule's row also comes back; an unknown id gives an empty table rather than an error.
    /// </summary>
    public static DataSet GetTaskScheduleById(string strId)
    {
        SqlCommand strSqlCmd = new SqlCommand();
        strSqlCmd.CommandText = "SELECT * FROM [schedule] WHERE sys_schedule_id=@strId";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    /// <summary>
    /// Returns the actions attached to one schedule in action id order; the next two methods run
    /// the same query keyed on the request type and change request type columns instead.
    /// </summary>
    public static DataSet GetScheduleTasks(string strId)
    {
        SqlCommand strSqlCmd = new SqlCommand();
        strSqlCmd.CommandText = "SELECT * FROM requesttypeactions WHERE sys_schedule_id=@strId ORDER BY sys_action_id";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    public static DataSet GetReqTypeTasks(string strId)
    {
        SqlCommand strSqlCmd = new SqlCommand();
        strSqlCmd.CommandText = "SELECT * FROM requesttypeactions WHERE sys_requesttype_id=@strId ORDER BY sys_action_id";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    public static DataSet GetChgReqTypeTasks(string strId)
    {
        SqlCommand strSqlCmd = new SqlCommand();
        strSqlCmd.CommandText = "SELECT * FROM requesttypeactions WHERE sys_change_requesttype_id=@strId ORDER BY sys_action_id";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    public static DataSet GetOtherTask(string strScheduleId, string strId)
    {
        SqlCommand strSqlCmd = new SqlCommand();
        strSqlCmd.CommandText = "SELECT * FROM [requesttypeactions] WHERE sys_schedule_id=@strScheduleId AND sys_action_id<>@strId ORDER BY sys_action_id";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strScheduleId";
        param.Direction = ParameterDirection.Input;
        param.Value = strScheduleId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    /// <summary>
    /// Same exclusion as GetOtherTask, but scoped to a request type instead of a schedule.
    /// </summary>
    public static DataSet GetReqTypeOtherTask(string strReqTypeId, string strId)
    {
        SqlCommand strSqlCmd = new SqlCommand();
        strSqlCmd.CommandText = "SELECT * FROM [requesttypeactions] WHERE sys_requesttype_id=@strReqTypeId AND sys_action_id<>@strId ORDER BY sys_action_id";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strReqTypeId";
        param.Direction = ParameterDirection.Input;
        param.Value = strReqTypeId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    /// <summary>
    /// Same exclusion as GetOtherTask, scoped to a change request type.
    /// </summary>
    public static DataSet GetChgReqTypeOtherTask(string strChgReqTypeId, string strId)
    {
        SqlCommand strSqlCmd = new SqlCommand();
        strSqlCmd.CommandText = "SELECT * FROM [requesttypeactions] WHERE sys_change_requesttype_id=@strChgReqTypeId AND sys_action_id<>@strId ORDER BY sys_action_id";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strChgReqTypeId";
        param.Direction = ParameterDirection.Input;
        param.Value = strChgReqTypeId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    /// <summary>
    /// Matches strId in sys_action_id, so it returns the pairs where this action is the dependent
    /// one, not the pairs where other actions wait on it.
    /// </summary>
    public static DataSet GetDependedAction(string strId)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "SELECT * FROM [requesttypeactionsdepend] WHERE [sys_action_id]=@strId";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(strSqlCmd);
    }
    /// <summary>
    /// Creates a schedule with only a name and the 'action' type; timing columns stay at their
    /// table defaults until an UpdSchedule* call. The new id is not returned here, and
    /// GetMaxScheduleId reads the highest id separately.
    /// </summary>
    public static bool InsScheduleName(string strName)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "INSERT INTO [schedule](sys_schedule_name,sys_schedule_type) VALUES(@strName,'action')";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strName";
        param.Direction = ParameterDirection.Input;
        param.Value = strName;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }

    /// <summary>
    /// Renames one schedule in place; its type and timing columns are untouched.
    /// </summary>
    public static bool UpdScheduleName(string strId, string strName)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "UPDATE [schedule] SET sys_schedule_name=@strName WHERE [sys_schedule_id]=@strId";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strName";
        param.Direction = ParameterDirection.Input;
        param.Value = strName;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }

    /// <summary>
    /// Removes only the schedule row; its actions stay in requesttypeactions until
    /// DelScheduleTaskByScheduleId runs for the same id.
    /// </summary>
    public static bool DelSchedule(string strId)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "DELETE FROM [schedule] WHERE [sys_schedule_id]=@strId";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }

    /// <summary>
    /// Deletes every action of a schedule in one statement but leaves their
    /// requesttypeactionsdepend rows, which DelScheduleTask would clear per action.
    /// </summary>
    public static bool DelScheduleTaskByScheduleId(string strId)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "DELETE FROM [requesttypeactions] WHERE [sys_schedule_id]=@strId";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }

    /// <summary>
    /// Removes one action in three steps: the pairs where it depends on something, then the pairs
    /// where something depends on it, then the action itself. The first two results are discarded,
    /// so the returned bool reflects only the final delete.
    /// </summary>
    public static bool DelScheduleTask(string strId)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "DELETE FROM requesttypeactionsdepend WHERE sys_action_id=@strId";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(strSqlCmd);

        strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "DELETE FROM requesttypeactionsdepend WHERE sys_actiondependson_id=@strId";
        strSqlCmd.CommandType = CommandType.Text;
        param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(strSqlCmd);

        strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "DELETE FROM [requesttypeactions] WHERE [sys_action_id]=@strId";
        strSqlCmd.CommandType = CommandType.Text;
        param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }

    public static bool AddDepend2Id(string strId, string strDepend)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "INSERT INTO requesttypeactionsdepend values(@strId,@strDepend)";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strDepend";
        param.Direction = ParameterDirection.Input;
        param.Value = strDepend;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }

    /// <summary>
    /// Removes exactly one pair; any other dependencies of either action remain.
    /// </summary>
    public static bool RmvDependFrmId(string strId, string strDepend)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "DELETE FROM requesttypeactionsdepend WHERE sys_action_id=@strId AND sys_actiondependson_id=@strDepend";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strDepend";
        param.Direction = ParameterDirection.Input;
        param.Value = strDepend;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }


    /// <summary>
    /// Switches a schedule to daily mode and sets its time, interval, start and description. The
    /// weekly and monthly columns keep their old values, so within the row only sys_schedule_by
    /// tells the modes apart.
    /// </summary>
    public static bool UpdScheduleDaily(string strId, DateTime dt, string strEvery, DateTime dtFrm, string strDesc)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "UPDATE [schedule] SET sys_schedule_by='daily', sys_schedule_time=@dt, sys_schedule_daily_every=@strEvery, sys_schedule_from=@dtFrm, sys_schedule_desc=@strDesc WHERE sys_schedule_id=@strId";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strEvery";
        param.Direction = ParameterDirection.Input;
        param.Value = strEvery;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@dt";
        param.Direction = ParameterDirection.Input;
        param.Value = dt;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@dtFrm";
        param.Direction = ParameterDirection.Input;
        param.Value = dtFrm;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strDesc";
        param.Direction = ParameterDirection.Input;
        param.Value = strDesc;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }
    /// <summary>
    /// Weekly mode writes all seven day flags on every call, each as an int: bMon true and bSun
    /// false store sys_schedule_weekly_mon=1 and sys_schedule_weekly_sun=0. Daily and monthly
    /// columns are left as they were.
    /// </summary>
    public static bool UpdScheduleWeekly(string strId, DateTime dt, string strEvery, DateTime dtFrm, string strDesc, bool bMon, bool bTue, bool bWed, bool bThu, bool bFri, bool bSat, bool bSun)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "UPDATE [schedule] SET sys_schedule_by='weekly',sys_schedule_time=@dt, sys_schedule_weekly_every=@strEvery, sys_schedule_from=@dtFrm, sys_schedule_desc=@strDesc, sys_schedule_weekly_mon=@bMon, sys_schedule_weekly_tue=@bTue, sys_schedule_weekly_wed=@bWed, sys_schedule_weekly_thu=@bThu, sys_schedule_weekly_fri=@bFri, sys_schedule_weekly_sat=@bSat, sys_schedule_weekly_sun=@bSun WHERE sys_schedule_id=@strId";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strEvery";
        param.Direction = ParameterDirection.Input;
        param.Value = strEvery;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@dt";
        param.Direction = ParameterDirection.Input;
        param.Value = dt;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@dtFrm";
        param.Direction = ParameterDirection.Input;
        param.Value = dtFrm;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strDesc";
        param.Direction = ParameterDirection.Input;
        param.Value = strDesc;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@bMon";
        param.Direction = ParameterDirection.Input;
        if (bMon)
        {
        param.Value = 1;
        }
        else
        {
        param.Value = 0;
        }
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@bTue";
        param.Direction = ParameterDirection.Input;
        if (bTue)
            {
        param.Value = 1;
        }
        else
        {
        param.Value = 0;
        }
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@bWed";
        param.Direction = ParameterDirection.Input;
        if (bWed)
        {
        param.Value = 1;
        }
        else
        {
        param.Value = 0;
        }
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@bThu";
        param.Direction = ParameterDirection.Input;
        if (bThu)
        {
        param.Value = 1;
        }
        else
        {
        param.Value = 0;
        }
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@bFri";
        param.Direction = ParameterDirection.Input;
        if (bFri) 
        {
        param.Value = 1;
        }
        else
        {
        param.Value = 0;
        }
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@bSat";
        param.Direction = ParameterDirection.Input;
        if (bSat)
        {
            param.Value = 1;
        }
        else
        {
            param.Value = 0;
        }
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@bSun";
        param.Direction = ParameterDirection.Input;
        if (bSun)
        {
            param.Value = 1;
        } 
        else
        {
            param.Value = 0;
        }
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }
    
    /// <summary>
    /// Monthly mode stores strEvery in sys_schedule_monthly_day rather than in an "every" column;
    /// daily and weekly columns stay unchanged.
    /// </summary>
    public static bool UpdScheduleMonthly(string strId, DateTime dt, string strEvery,DateTime dtFrm, string strDesc)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "UPDATE [schedule] SET sys_schedule_by='monthly',sys_schedule_time=@dt, sys_schedule_monthly_day=@strEvery,sys_schedule_from=@dtFrm, sys_schedule_desc=@strDesc  WHERE sys_schedule_id=@strId";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strEvery";
        param.Direction = ParameterDirection.Input;
        param.Value = strEvery;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@dt";
        param.Direction = ParameterDirection.Input;
        param.Value = dt;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@dtFrm";
        param.Direction = ParameterDirection.Input;
        param.Value = dtFrm;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strDesc";
        param.Direction = ParameterDirection.Input;
        param.Value = strDesc;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
    }

    /// <summary>
    /// An empty strNextTime writes NULL. Any other text goes through DateTime.Parse with the
    /// current culture, so unparseable text throws FormatException and null throws
    /// ArgumentNullException, both before any SQL runs.
    /// </summary>
    public static bool UpdScheduleNextRun(string strId,string strNextTime)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "UPDATE [schedule] SET sys_nextruntime=@sys_nextruntime WHERE sys_schedule_id=@strId";
        strSqlCmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@sys_nextruntime";
        param.Direction = ParameterDirection.Input;
        if (strNextTime != "") { param.Value = DateTime.Parse(strNextTime); } else { param.Value = DBNull.Value; }
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(strSqlCmd);
        }
        /// <summary>
        /// Runs the same query against requesttypeactionsdepend as GetDependedAction.
        /// </summary>
        public static DataSet GetTemplateDependedAction(string strId)
        {
            System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

            strSqlCmd.CommandText = "SELECT * FROM [requesttypeactionsdepend] WHERE [sys_action_id]=@strId";
            strSqlCmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strId;
            strSqlCmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(strSqlCmd);
        }

        /// <summary>
        /// Inserts into actiondepend, a separate table from requesttypeactionsdepend; as in
        /// AddDepend2Id, the values map to columns by position.
        /// </summary>
        public static bool InsRealDpd(string strId, string strDepend)
        {
            System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

            strSqlCmd.CommandText = "INSERT INTO actiondepend values(@strId,@strDepend)";
            strSqlCmd.CommandType = CommandType.Text;

            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strId;
            strSqlCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@strDepend";
            param.Direction = ParameterDirection.Input;
            param.Value = strDepend;
            strSqlCmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(strSqlCmd);
        }
    /// <summary>
    /// Returns the highest schedule id as text, or "0" only when the DataSet is null or has no
    /// table or row. MAX over an empty schedule table still returns one row holding NULL, and that
    /// converts to an empty string rather than "0".
    /// </summary>
    public static string GetMaxScheduleId()
    {
        DataSet tbResult = LayUtilDA.GetDSSQL("SELECT max(sys_schedule_id) FROM schedule");
        if (tbResult != null && tbResult.Tables.Count > 0 && tbResult.Tables[0].Rows.Count > 0)
        {
            return tbResult.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "0";
        }
    }
    /// <summary>
    /// Reads the action table rather than requesttypeactions, and hands back the DataTable directly
    /// instead of a DataSet.
    /// </summary>
    public static DataTable GetTaskInfoById(string strId)
    {
        System.Data.SqlClient.SqlCommand strSqlCmd = new System.Data.SqlClient.SqlCommand();

        strSqlCmd.CommandText = "SELECT * FROM [action] WHERE sys_action_id=@sys_action_id";
        strSqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_action_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        strSqlCmd.Parameters.Add(param);

        return LayUtilDA.GetDTCMD(strSqlCmd);
    }
}
