/*
 * Data access for scheduled actions and reminders. It finds schedules that are due, reads the
 * actions and template dependencies tied to a schedule or request type, records real dependencies
 * and moves a schedule's run times forward. It also selects actions and callbacks whose reminder
 * window has opened, and marks each as notified so later passes skip it. Every method builds one
 * parameterized statement or fixed SQL text and hands it to LayUtilDA, which returns a DataSet or
 * a bool.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace CyleLia
{
	/// <summary>
	/// TaskDA 的摘要说明。
	/// </summary>
	internal class TaskDA 
	{
		/// <summary>
		/// 取得到期的定时器
		/// </summary>
		/// <returns></returns>
		public static DataSet GetRecurringDueSchedule()
		{
			// Picks action schedules whose next run time has passed, oldest first. Rows with a
			// NULL next run time never match, so clearing that column through UpdScheduleRunTime
			// takes a schedule out of this list.
			return LayUtilDA.GetDSSQL( "SELECT * FROM schedule WHERE [sys_nextruntime]<GETDATE() AND [sys_schedule_type]='action' ORDER BY [sys_nextruntime] ASC");
		}

		/// <summary>
		/// 通过定时器ID，得到该定时器下的Task
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetScheduleTasks( string strId)
		{
			SqlCommand cmdl = new SqlCommand();
			// Ordering by action id gives the template actions of one schedule a stable order.
			cmdl.CommandText = "SELECT * FROM requesttypeactions WHERE sys_schedule_id=@strId ORDER BY sys_action_id";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			return LayUtilDA.GetDSCMD( cmdl );

		}
		/// <summary>
		/// 取得Action表的最大ID
		/// </summary>
		/// <returns></returns>
		public static string GetMaxActionId()
		{
			// MAX always returns one row, so the "1" fallback is reached only when LayUtilDA
			// returns no table or no row. On an empty action table that row holds NULL, and
			// ToString turns it into an empty string rather than "1".
			DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_action_id) AS newid FROM action");

			if (ds != null && ds.Tables.Count >0 && ds.Tables[0].Rows.Count >0)
				return ds.Tables[0].Rows[0][0].ToString();
			else
				return "1";
		}
		/// <summary>
		/// 通过一个实际Action id,得到其模板依赖关系
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetTemplateDependedAction(string strId)
		{		
			SqlCommand cmdl = new SqlCommand();
			// Returns the dependency rows recorded for the given action id in the template
			// dependency table.
			cmdl.CommandText = "SELECT * FROM [requesttypeactionsdepend] WHERE [sys_action_id]=@strId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			return LayUtilDA.GetDSCMD( cmdl );
		}
		/// <summary>
		/// 添加实际依赖关系
		/// </summary>
		/// <param name="strId"></param>
		/// <param name="strDepend"></param>
		/// <returns></returns>
		public static bool InsRealDpd( string strId, string strDepend )
		{
			SqlCommand cmdl = new SqlCommand();
			// The VALUES are matched to columns by position, so this relies on actiondepend having
			// exactly these two columns in this order.
			cmdl.CommandText = "INSERT INTO actiondepend values(@strId,@strDepend)";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@strDepend";
			param.Direction = ParameterDirection.Input;
			param.Value = strDepend;
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}

		/// <summary>
		/// 更新定时器
		/// </summary>
		/// <param name="strId"></param>
		/// <param name="strNextTime"></param>
		/// <param name="dtLast"></param>
		/// <returns></returns>
		public static bool UpdScheduleRunTime( string strId, string strNextTime, DateTime dtLast )
		{
			SqlCommand cmdl = new SqlCommand();
			// Both run times are written in one statement. The last run time is always set, while
			// the next run time may be cleared.
			cmdl.CommandText = "UPDATE [schedule] SET sys_nextruntime=@sys_nextruntime, sys_lastruntime=@dtLast WHERE sys_schedule_id=@strId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@sys_nextruntime";
			param.Direction = ParameterDirection.Input;
			// An empty next time is stored as NULL, which removes the schedule from
			// GetRecurringDueSchedule. Any other text is parsed by DateTime.Parse in the current
			// culture; text that does not parse throws before the database is reached.
			if(strNextTime!="")
				param.Value = DateTime.Parse(strNextTime);
			else
				param.Value = System.DBNull.Value;
			cmdl.Parameters.Add(param);

			param = new SqlParameter();
			param.ParameterName = "@dtLast";
			param.Direction = ParameterDirection.Input;
			param.Value = dtLast;
			cmdl.Parameters.Add(param);

			return LayUtilDA.RunSqlCmd( cmdl );
		}

		/// <summary>
		/// 通过ID取得定时器表
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetTaskScheduleById( string strId )
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [schedule] WHERE sys_schedule_id=@strId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			return LayUtilDA.GetDSCMD( cmdl );
		}

		/// <summary>
		/// 根据操作ID取得操作信息
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetActionById( string strId)
		{
			SqlCommand cmdl = new SqlCommand();
			cmdl.CommandText = "SELECT * FROM [action] where sys_action_id=@strId";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			return LayUtilDA.GetDSCMD( cmdl );
		}


		/// <summary>
		/// 取得所有的到期的提醒任务
		/// </summary>
		/// <returns></returns>
		public static DataSet GetRemdTasks()
		{
            // An action is picked once the current time plus its reminder interval in seconds
            // passes its scheduled date. For example, an interval of 3600 and a due time of 10:00
            // select it from just after 09:00. Only actions that UpdTaskNotified has not yet
            // marked and that have reminders enabled qualify. The LEFT JOIN keeps actions that
            // have no request, giving them a null request class.
            return LayUtilDA.GetDSSQL( "SELECT [user].sys_username, sys_email, request.sys_requestclass_id, action.* " +
                "FROM [user] " +
                "INNER JOIN [action] ON [user].sys_username = action.sys_username " +
                "LEFT JOIN request ON request.sys_request_id=action.sys_request_id " +
                "WHERE sys_action_notifybeforedue_done IS NULL AND sys_EnableReminder=1 AND DateAdd(\"s\",sys_ReminderInterval, GetDate()) > sys_actionscheduleddate" );
		}
        /// <summary>
        /// 取得所有的到期的提醒回呼
        /// </summary>
        /// <returns></returns>
        public static DataSet GetRemdCallback()
        {
            // Uses the same window rule for callbacks. Only rows whose triggered flag holds a
            // value other than 1 match, and a NULL flag does not satisfy <>1. UpdCallbackNotified
            // sets the flag to 1, which drops the callback from later runs.
            return LayUtilDA.GetDSSQL("SELECT [user].sys_username, sys_email, request.sys_requestclass_id, callback.* " +
                "FROM [user] " +
                "INNER JOIN [callback] ON [user].sys_username = callback.sys_username " +
                "LEFT JOIN request ON request.sys_request_id=callback.sys_request_id " +
                "WHERE sys_callback_triggered<>1 AND sys_EnableReminder=1 AND DateAdd(\"s\",sys_ReminderInterval, GetDate()) > sys_callback_datetime");
        }

		/// <summary>
		/// 更新提醒任务为已通知
		/// </summary>
		/// <param name="strId"></param>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static bool UpdTaskNotified( string strId, DateTime dt )
		{
			SqlCommand cmdl = new SqlCommand();
			// Storing the notification time makes this column non-null, which removes the action
			// from GetRemdTasks.
			cmdl.CommandText = "UPDATE [action] SET sys_action_notifybeforedue_done=@dt WHERE sys_action_id=@strId";
			cmdl.CommandType = CommandType.Text;

            cmdl.Parameters.AddWithValue( "strId", strId );

            cmdl.Parameters.AddWithValue("dt", dt);

			return LayUtilDA.RunSqlCmd( cmdl );
		}
        /// <summary>
        /// 更新提醒回呼为已通知
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public static bool UpdCallbackNotified(string strId)
        {
            SqlCommand cmdl = new SqlCommand();
            // Setting the flag to 1 is what excludes the callback from GetRemdCallback.
            cmdl.CommandText = "UPDATE [callback] SET sys_callback_triggered=1 WHERE sys_callback_id=@strId";
            cmdl.CommandType = CommandType.Text;

            cmdl.Parameters.AddWithValue("strId", strId);

            return LayUtilDA.RunSqlCmd(cmdl);
        }


		/// <summary>
		/// 根据需求分类ID取得关联的Task
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public static DataSet GetReqTypeTasks( string strId )
		{
			SqlCommand cmdl = new SqlCommand();
			// Same query shape as GetScheduleTasks, keyed by request type instead of schedule and
			// ordered the same way.
			cmdl.CommandText = "SELECT * FROM requesttypeactions WHERE sys_requesttype_id=@strId ORDER BY sys_action_id";
			cmdl.CommandType = CommandType.Text;

			SqlParameter param = new SqlParameter();
			param.ParameterName = "@strId";
			param.Direction = ParameterDirection.Input;
			param.Value = strId;
			cmdl.Parameters.Add(param);

			return LayUtilDA.GetDSCMD( cmdl );
		}

	}
}
