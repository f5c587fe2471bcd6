/*
 * Builds the SQL Server queries and updates for problem records that an escalation and
 * notification process uses, and holds no state of its own. The mail methods return unexecuted
 * SqlCommand objects that pair a problem, or one of its comments or actions, with the names of the
 * user who logged it and the user it is assigned to. Each escalation stage (resolve, respond, 1,
 * 2, 3) has a query for overdue rows whose emailed or assigned flag is still unset, and update
 * methods that set those flags. A row stays in its stage query until both flags are set, so the
 * update methods are what stop the next pass from picking the same problem up again. All execution
 * goes through the LayUtilDA static helpers.
 */
using System.Data;
using System.Data.SqlClient;

namespace CyleLia
{
	/// <summary>
	/// Every member is static and builds a fresh SqlCommand per call, so calls share nothing and
	/// can be made in any order.
	/// </summary>
	class ProblemDA
	{
		#region Used For Send EMail

		/// <summary>
		/// The command is returned with no connection attached and is not executed, so the caller
		/// must set a connection and run it. Both user joins are left joins, so a problem whose
		/// logged-by or assigned-to user has no [user] row is still returned, with the matching
		/// name columns null.
		/// </summary>
		public static SqlCommand GetProblemMailCmd(string strProlemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			// The two joins to [user] are aliased and their name columns renamed so that the
			// logged-by and assigned-to names can be told apart in one result row.
			objCmd.CommandText = @"SELECT problem.*,[assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, 
										[loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname 
										FROM [problem] 
										left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username 
										left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username 
										WHERE sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			// No SqlDbType is set, so ADO.NET infers the type from the string value and the server
			// converts it when comparing with sys_problem_id.
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProlemId;
			objCmd.Parameters.Add(objParam);
			return objCmd;
		}

		/// <summary>
		/// Selects one comment by its id together with its problem. The right join keeps the
		/// comment row even when no problem matches, and then every problem column and both
		/// user-name pairs are null.
		/// </summary>
		public static SqlCommand GetProblemCommentsMailCmd(string strCommentId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			// problem.* and [comments].* both contain sys_problem_id, so the result holds that
			// column name twice and callers reading by name should expect it.
			objCmd.CommandText = @"SELECT problem.*,[comments].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, 
										[loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname 
										FROM [problem] RIGHT JOIN [comments] ON [problem].sys_problem_id = [comments].sys_problem_id 
										left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username 
										left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username 
										WHERE [comments].sys_comment_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strCommentId;
			objCmd.Parameters.Add(objParam);
			return objCmd;
		}

		/// <summary>
		/// Same shape as the comment query but keyed on an action id. The right join keeps the
		/// action when its problem is missing, and both problem.* and [action].* contribute a
		/// sys_problem_id column.
		/// </summary>
		public static SqlCommand GetProblemActionMailCmd(string strActionId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = @"SELECT problem.*,[action].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, 
										[loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname 
										FROM [problem] RIGHT JOIN [action] ON [problem].sys_problem_id = [action].sys_problem_id 
										left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username 
										left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username 
										WHERE [action].sys_action_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strActionId;
			objCmd.Parameters.Add(objParam);
			return objCmd;
		}

		#endregion

		#region Used For Resolve Escalation

		/// <summary>
		/// A row is returned when sys_resolve is at or before the server clock, the status is not
		/// one whose sys_problem_suspend is 2, and at least one of the two resolve flags is still
		/// unset. For example, emailed=1 and assigned=0 is returned, emailed=NULL counts as 0 and
		/// is returned, and emailed=1 with assigned=1 is dropped. A NULL sys_resolve_assigned fails
		/// the "= 0" test, so such a row is picked up only through the emailed flag.
		/// </summary>
		public static DataSet GetEscMissReslv()
		{
			// Get all records where resolve time past
			return LayUtilDA.GetDSSQL("SELECT problem.*, priority.*, [user].sys_username, [user].sys_email, (SELECT [user].sys_resolveemail FROM [user] WHERE [user].sys_username = problem.sys_assignedto) AS resolveuserroute, (SELECT [analgroup].sys_resolveemail FROM [analgroup] WHERE [analgroup].sys_analgroup = problem.sys_assignedtoanalgroup) AS resolvegrouproute FROM [user] RIGHT JOIN (priority INNER JOIN problem ON priority.sys_priority_id = problem.sys_priority) ON [user].sys_username = priority.sys_autoresolve_assignto WHERE (isnull(problem.sys_resolve_emailed,0) = 0 OR problem.sys_resolve_assigned = 0) AND (problem.sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_resolve <=GetDate()");
		}

		/// <summary>
		/// Sets the resolve emailed flag, which with the assigned flag takes the row out of
		/// GetEscMissReslv. The bool comes straight from LayUtilDA.RunSqlCmd.
		/// </summary>
		public static bool UpdProblemReslvEMailed(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_resolve_emailed = 1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// With an empty assignee only sys_resolve_assigned is set, and the current assignee stays.
		/// With any other value, the problem is also reassigned to that user.
		/// </summary>
		public static bool UpdProblemAuReslvAssgn(string strAssgnTo, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_resolve_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
            // Only the empty string counts as no assignee; null is not equal to "" and takes the
            // reassigning branch.
            if (strAssgnTo != "")
			{
				// The replacement text still uses @strId, so the parameter added above stays
				// bound. Only the extra @strAssgnTo parameter needs adding.
				objCmd.CommandText = "UPDATE problem SET sys_assignedto=@strAssgnTo, sys_resolve_assigned=1 WHERE problem.sys_problem_id=@strId";
				objParam = new SqlParameter();
				objParam.ParameterName = "@strAssgnTo";
				objParam.Direction = ParameterDirection.Input;
				objParam.Value = strAssgnTo;
				objCmd.Parameters.Add(objParam);
			}
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Group version of the resolve assignment: an empty group only marks the row assigned, and
		/// any other value also writes sys_assignedtoanalgroup.
		/// </summary>
		public static bool UpdProblemAuReslvAssgnGrp(string strAssgnToGrp, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_resolve_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
            if (strAssgnToGrp != "")
			{
				// The new text keeps @strId, so the parameter already in the collection is reused.
				// Only the group parameter is added.
				objCmd.CommandText = "UPDATE problem SET sys_assignedtoanalgroup=@sys_assignedtoanalgroup, sys_resolve_assigned=1 WHERE problem.sys_problem_id=@strId";
				objParam = new SqlParameter();
				objParam.ParameterName = "@sys_assignedtoanalgroup";
				objParam.Direction = ParameterDirection.Input;
				objParam.Value = strAssgnToGrp;
				objCmd.Parameters.Add(objParam);
			}
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		#endregion

		#region Used For Respond Escalation

		/// <summary>
		/// Same selection rules as the resolve query, applied to sys_respond and the respond flags.
		/// The target user is joined through priority.sys_autoesc1_assignto, the column the
		/// escalation 1 query also uses, and the route columns are exposed under the escalate0
		/// names that callers read.
		/// </summary>
		public static DataSet GetEscMissRespd()
		{
			// Get all records where Respond Escalation time past
			return LayUtilDA.GetDSSQL("SELECT problem.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_respondemail FROM [user] WHERE [user].sys_username = problem.sys_assignedto) AS escalate0userroute, (SELECT sys_respondemail FROM [analgroup] WHERE [analgroup].sys_analgroup = problem.sys_assignedtoanalgroup) AS escalate0grouproute FROM [user] RIGHT JOIN (priority INNER JOIN problem ON priority.sys_priority_id = problem.sys_priority) ON [user].sys_username = priority.sys_autoesc1_assignto WHERE (IsNull(problem.sys_respond_emailed,0) = 0 OR problem.sys_respond_assigned = 0) AND (problem.sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_respond <=GetDate()");
		}

		/// <summary>
		/// Sets sys_respond_emailed. The row stays in GetEscMissRespd until sys_respond_assigned is
		/// also 1.
		/// </summary>
		public static bool UpdProblemRespdEMailed(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_respond_emailed = 1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Writes the caller's strEsc1Assgn value into sys_escalate1_assigned along with the new
		/// assignee. sys_respond_assigned is not changed here, so the respond query keeps returning
		/// the row until the one-argument overload runs.
		/// </summary>
		public static bool UpdProblemRespdAssgn(string strAssgnTo, string strEsc1Assgn, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedto=@strAssgnTo, sys_escalate1_assigned=@strEsc1Assgn WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnTo";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnTo;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strEsc1Assgn";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strEsc1Assgn;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Sets only sys_respond_assigned and leaves the assignee as it is. The SQL is the same as
		/// the one-argument group overload below.
		/// </summary>
		public static bool UpdProblemRespdAssgn(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_respond_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Reassigns the group and sets sys_escalate1_assigned to 1. The respond flag is untouched,
		/// so it needs the one-argument overload to leave the respond query.
		/// </summary>
		public static bool UpdProblemRespdAssgnGrp(string strAssgnToGrp, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_escalate1_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnToGrp";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnToGrp;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		public static bool UpdProblemRespdAssgnGrp(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_respond_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		#endregion

		#region Used For Escalation 1

		/// <summary>
		/// Escalation 1 stage: rows past sys_escalate1 with either escalation 1 flag unset and a
		/// status whose sys_problem_suspend is not 2. The auto-assign user comes from
		/// priority.sys_autoesc1_assignto.
		/// </summary>
		public static DataSet GetProblemMissEsc1()
		{
			return LayUtilDA.GetDSSQL("SELECT problem.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_escalate1email FROM [user] WHERE [user].sys_username = problem.sys_assignedto) AS escalate1userroute, (SELECT sys_escalate1email FROM [analgroup] WHERE [analgroup].sys_analgroup = problem.sys_assignedtoanalgroup) AS escalate1grouproute FROM [user] RIGHT JOIN (priority INNER JOIN problem ON priority.sys_priority_id = problem.sys_priority) ON [user].sys_username = priority.sys_autoesc1_assignto WHERE (IsNull(problem.sys_escalate1_emailed,0) = 0 OR problem.sys_escalate1_assigned = 0) AND (problem.sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_escalate1 <=GetDate()");
		}

		/// <summary>
		/// Sets the escalation 1 emailed flag. This is half of what removes the row from
		/// GetProblemMissEsc1.
		/// </summary>
		public static bool UpdProblemEsc1EMailed(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate1_emailed=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Reassigns the problem to a user and marks escalation 1 assigned in one statement, so the
		/// assignee and the flag change together.
		/// </summary>
		public static bool UpdProblemEsc1Assgn(string strAssgnTo, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedto=@strAssgnTo, sys_escalate1_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnTo";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnTo;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Marks escalation 1 assigned without changing the assignee. The SQL is the same as the
		/// one-argument group overload.
		/// </summary>
		public static bool UpdProblemEsc1Assgn(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate1_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Moves the problem to another group and marks escalation 1 assigned. The assigned user
		/// column is left as it is.
		/// </summary>
		public static bool UpdProblemEsc1AssgnGrp(string strAssgnToGrp, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_escalate1_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnToGrp";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnToGrp;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Same update as the one-argument user overload. It only sets sys_escalate1_assigned.
		/// </summary>
		public static bool UpdProblemEsc1AssgnGrp(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate1_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		#endregion

		#region Used For Escalation 2

		/// <summary>
		/// Escalation 2 stage, with the same rules as escalation 1 but using sys_escalate2, its two
		/// flags, the autoesc2 user and the escalate2 email settings.
		/// </summary>
		public static DataSet GetProblemMissEsc2()
		{
			return LayUtilDA.GetDSSQL("SELECT problem.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_escalate2email FROM [user] WHERE [user].sys_username = problem.sys_assignedto) AS escalate2userroute, (SELECT sys_escalate2email FROM [analgroup] WHERE [analgroup].sys_analgroup = problem.sys_assignedtoanalgroup) AS escalate2grouproute FROM [user] RIGHT JOIN (priority INNER JOIN problem ON priority.sys_priority_id = problem.sys_priority) ON [user].sys_username = priority.sys_autoesc2_assignto WHERE (IsNull(problem.sys_escalate2_emailed,0) = 0 OR problem.sys_escalate2_assigned=0) AND (problem.sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_escalate2 <= GetDate()");
		}

		/// <summary>
		/// Sets the escalation 2 emailed flag. The row stays in GetProblemMissEsc2 until
		/// sys_escalate2_assigned is also 1.
		/// </summary>
		public static bool UpdProblemEsc2EMailed(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate2_emailed=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Writes the new assignee and sets sys_escalate2_assigned in one statement.
		/// </summary>
		public static bool UpdProblemEsc2Assgn(string strAssgnTo, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedto=@strAssgnTo, sys_escalate2_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnTo";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnTo;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Sets sys_escalate2_assigned alone and keeps the current assignee.
		/// </summary>
		public static bool UpdProblemEsc2Assgn(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate2_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Writes the new group and sets sys_escalate2_assigned, leaving the assigned user
		/// untouched.
		/// </summary>
		public static bool UpdProblemEsc2AssgnGrp(string strAssgnToGrp, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_escalate2_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnToGrp";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnToGrp;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Same update as the one-argument user overload for escalation 2.
		/// </summary>
		public static bool UpdProblemEsc2AssgnGrp(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate2_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		#endregion

		#region Used For Escalation 3

		/// <summary>
		/// Escalation 3 stage, with the same rules again, using sys_escalate3, its flags, the
		/// autoesc3 user and the escalate3 email settings.
		/// </summary>
		public static DataSet GetProblemMissEsc3()
		{
			return LayUtilDA.GetDSSQL("SELECT problem.*, priority.*, [user].sys_username, [user].sys_email, (SELECT sys_escalate3email FROM [user] WHERE [user].sys_username = problem.sys_assignedto) AS escalate3userroute, (SELECT sys_escalate3email FROM [analgroup] WHERE [analgroup].sys_analgroup = problem.sys_assignedtoanalgroup) AS escalate3grouproute FROM [user] RIGHT JOIN (priority INNER JOIN problem ON priority.sys_priority_id = problem.sys_priority) ON [user].sys_username = priority.sys_autoesc3_assignto WHERE (IsNull(problem.sys_escalate3_emailed,0) = 0 OR problem.sys_escalate3_assigned = 0) AND (problem.sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_escalate3 <=GetDate()");
		}

		/// <summary>
		/// Sets the escalation 3 emailed flag. The row leaves GetProblemMissEsc3 only once
		/// sys_escalate3_assigned is also 1.
		/// </summary>
		public static bool UpdProblemEsc3EMailed(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate3_emailed=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Writes the new assignee and sets sys_escalate3_assigned in one statement.
		/// </summary>
		public static bool UpdProblemEsc3Assgn(string strAssgnTo, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedto=@strAssgnTo, sys_escalate3_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnTo";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnTo;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Sets sys_escalate3_assigned alone and keeps the current assignee.
		/// </summary>
		public static bool UpdProblemEsc3Assgn(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate3_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Writes the new group and sets sys_escalate3_assigned, leaving the assigned user
		/// untouched.
		/// </summary>
		public static bool UpdProblemEsc3AssgnGrp(string strAssgnToGrp, string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_assignedtoanalgroup=@strAssgnToGrp, sys_escalate3_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			objParam = new SqlParameter();
			objParam.ParameterName = "@strAssgnToGrp";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strAssgnToGrp;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}

		/// <summary>
		/// Same update as the one-argument user overload for escalation 3.
		/// </summary>
		public static bool UpdProblemEsc3AssgnGrp(string strProblemId)
		{
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "UPDATE problem SET sys_escalate3_assigned=1 WHERE problem.sys_problem_id=@strId";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@strId";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strProblemId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.RunSqlCmd(objCmd);
		}
		
		#endregion

		/// <summary>
		/// Returns null rather than a DataSet when the id fails LayUtilDA.IsNumeric, so callers
		/// must check for null before reading tables. Otherwise it returns whatever
		/// LayUtilDA.GetDSCMD yields for the single-table select.
		/// </summary>
		public static DataSet GetProblemById(string strId)
		{
			// The check runs before any command is built, so an id that fails it never reaches the
			// server.
			if (! LayUtilDA.IsNumeric(strId))
			{
				return null;
			}
			SqlCommand objCmd = new SqlCommand();
			SqlParameter objParam;
			objCmd.CommandText = "SELECT * FROM [problem] WHERE sys_problem_id=@sys_problem_id";
			objCmd.CommandType = CommandType.Text;
			objParam = new SqlParameter();
			objParam.ParameterName = "@sys_problem_id";
			objParam.Direction = ParameterDirection.Input;
			objParam.Value = strId;
			objCmd.Parameters.Add(objParam);
			return LayUtilDA.GetDSCMD(objCmd);
		}
	}
}
