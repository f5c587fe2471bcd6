/*
 * Data-access helpers for system maintenance. They find closed requests, problems and changes,
 * optionally older than a cutoff or filtered by whether they appear in req_problem_change. They
 * also reassign every record held by one user or end user to another, delete a record's dependent
 * rows and attachment files, purge old actions, unreferenced solutions and end users, list and
 * read import files, and reset the database. Every member is static; each SQL method builds a
 * SqlCommand with named parameters and passes it to LayUtilDA, which returns a DataSet for queries
 * or a bool for commands. The delete helpers each remove one kind of row and leave the order to
 * the caller, but helpers that locate targets through comments or action rows only find them while
 * those rows still exist.
 */
using System;
using System.Data;
using Infragistics.WebUI.UltraWebGrid;
using System.Data.SqlClient;
using System.IO;

/// <summary>
/// Utilities for System
/// </summary>
public class SysUtlDA
{
	/// <summary>
	/// Empty constructor; every member is static, so an instance carries no state.
	/// </summary>
	public SysUtlDA()
	{
	}

	/// <summary>
	/// Returns only sys_request_id for requests whose status has sys_suspend=2 and whose
	/// sys_requestdate is strictly before dt, so a request stamped exactly at dt is left out.
	/// </summary>
	public static DataSet GetReqBefDate(DateTime dt)
    {
        SqlCommand myCommand = new SqlCommand();
        // The status set comes from a subquery on the status table, so which status ids qualify is
        // read at query time rather than fixed in code.
        myCommand.CommandText = "SELECT sys_request_id FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2)) AND sys_requestdate < @dt";
        myCommand.CommandType = CommandType.Text;

        // The cutoff is bound as a typed DateTime parameter, so no date string is formatted and
        // the server compares it as a date value.
        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@dt";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = dt;
        myCommand.Parameters.Add(myParameter);

        return LayUtilDA.GetDSCMD(myCommand);
    }

    /// <summary>
    /// Same closed-and-older filter, narrowed by the inner join to requests with at least one
    /// req_problem_change row.
    /// </summary>
    public static DataSet GetReqBefDateWithLink(DateTime dt)
    {
        SqlCommand myCommand = new SqlCommand();
        // DISTINCT is needed because the join yields one row per link: a request with three link
        // rows would otherwise be listed three times.
        myCommand.CommandText = "SELECT DISTINCT(request.sys_request_id) FROM request INNER JOIN req_problem_change ON req_problem_change.sys_request_id=request.sys_request_id WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2)) AND sys_requestdate < @dt";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@dt";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = dt;
        myCommand.Parameters.Add(myParameter);

        return LayUtilDA.GetDSCMD(myCommand);
    }

    /// <summary>
    /// Complement of GetReqBefDateWithLink within the same closed-and-older set: only requests with
    /// no req_problem_change row.
    /// </summary>
    public static DataSet GetReqBefDateWithoutLink(DateTime dt)
    {
        SqlCommand myCommand = new SqlCommand();
        // The IS NOT NULL filter keeps the NOT IN working: under SQL semantics a single NULL
        // sys_request_id in req_problem_change would make the test unknown for every request and
        // return nothing.
        myCommand.CommandText = "SELECT sys_request_id FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2)) AND sys_request_id NOT IN (SELECT sys_request_id FROM req_problem_change WHERE sys_request_id IS NOT NULL) AND sys_requestdate < @dt";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@dt";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = dt;
        myCommand.Parameters.Add(myParameter);

        return LayUtilDA.GetDSCMD(myCommand);
    }
    
	/// <summary>
	/// Problem version of the closed-before-cutoff query: statuses come from problemstatus where
	/// sys_problem_suspend=2, and sys_problemdate must be strictly earlier than dt.
	/// </summary>
	public static DataSet GetProblemBefDate(DateTime dt)
	{
		SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT sys_problem_id FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=2)) AND sys_problemdate < @dt";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@dt";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = dt;
		myCommand.Parameters.Add(myParameter);

		return LayUtilDA.GetDSCMD(myCommand);
	}

    /// <summary>
    /// Closed problems older than dt that have no req_problem_change row pointing at them.
    /// </summary>
    public static DataSet GetProblemBefDateWithoutLink(DateTime dt)
    {
        SqlCommand myCommand = new SqlCommand();
        // Same NULL guard as the request variant, here on sys_problem_id, so link rows that only
        // reference a request or change do not empty the result.
        myCommand.CommandText = "SELECT sys_problem_id FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=2)) AND sys_problemdate < @dt AND sys_problem_id NOT IN (SELECT sys_problem_id FROM req_problem_change WHERE sys_problem_id IS NOT NULL)";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@dt";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = dt;
        myCommand.Parameters.Add(myParameter);

        return LayUtilDA.GetDSCMD(myCommand);
    }

	/// <summary>
	/// Change version: statuses from changestatus where sys_change_suspend=2, and sys_changedate
	/// strictly before dt.
	/// </summary>
	public static DataSet GetChgBefDate(DateTime dt)
	{
		SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT sys_change_id FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend=2)) AND sys_changedate < @dt";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@dt";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = dt;
		myCommand.Parameters.Add(myParameter);

		return LayUtilDA.GetDSCMD(myCommand);
	}

    /// <summary>
    /// Closed changes older than dt with no req_problem_change row referencing them.
    /// </summary>
    public static DataSet GetChgBefDateWithoutLink(DateTime dt)
    {
        SqlCommand myCommand = new SqlCommand();
        // The IS NOT NULL filter lets rows in req_problem_change that carry no change id be
        // skipped instead of turning every NOT IN test unknown.
        myCommand.CommandText = "SELECT sys_change_id FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend=2)) AND sys_changedate < @dt AND sys_change_id NOT IN (SELECT sys_change_id FROM req_problem_change WHERE sys_change_id IS NOT NULL)";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@dt";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = dt;
        myCommand.Parameters.Add(myParameter);

        return LayUtilDA.GetDSCMD(myCommand);
    }

    /// <summary>
    /// Closed requests with no date bound; the SQL has no parameters, so it goes through GetDSSQL
    /// as a plain string.
    /// </summary>
    public static DataSet GetClosedReq()
    {
        return LayUtilDA.GetDSSQL("SELECT sys_request_id FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2))");
    }

    /// <summary>
    /// Closed requests with no req_problem_change row, again with no date bound and the same NULL
    /// guard on the subquery.
    /// </summary>
    public static DataSet GetClosedReqWithoutLink()
    {
        return LayUtilDA.GetDSSQL("SELECT sys_request_id FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=2)) AND sys_request_id NOT IN (SELECT sys_request_id FROM req_problem_change WHERE sys_request_id IS NOT NULL)");
    }

    /// <summary>
    /// All closed problems, regardless of date or links.
    /// </summary>
    public static DataSet GetClosedProblem()
    {
        return LayUtilDA.GetDSSQL("SELECT sys_problem_id FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=2))");
    }

	/// <summary>
	/// Full rows of every request whose sys_assignedto equals strName.
	/// </summary>
	public static DataSet GetRequest(string strName)
	{
		SqlCommand myCommand = new SqlCommand("SELECT * FROM request WHERE sys_assignedto = @strName");
		// A null name is sent as the empty string: a NULL parameter would make the equality never
		// true, while the empty string matches rows whose column holds an empty string.
		myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
		return LayUtilDA.GetDSCMD(myCommand);
	}

    /// <summary>
    /// Full request rows where strName is in sys_respondedby rather than sys_assignedto.
    /// </summary>
    public static DataSet GetRequestRespond(string strName)
    {
        SqlCommand myCommand = new SqlCommand("SELECT * FROM request WHERE sys_respondedby = @strName");
        myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
        return LayUtilDA.GetDSCMD(myCommand);
    }

	/// <summary>
	/// Problems where strName is either assignee or logger; the one parameter feeds both
	/// comparisons, and a problem matching both columns is still a single row.
	/// </summary>
	public static DataSet GetProblem(string strName)
	{
        SqlCommand myCommand = new SqlCommand("SELECT * FROM problem WHERE (sys_assignedto = @strName or sys_loggedby = @strName)");
        myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
        return LayUtilDA.GetDSCMD(myCommand);
	}

	/// <summary>
	/// Full change rows assigned to strName.
	/// </summary>
	public static DataSet GetChange(string strName)
	{
		SqlCommand myCommand = new SqlCommand("SELECT * FROM change WHERE sys_assignedto = @strName");
		myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
		return LayUtilDA.GetDSCMD(myCommand);
	}

	/// <summary>
	/// Full rows from the action table whose sys_username equals strName.
	/// </summary>
	public static DataSet GetTask(string strName)
	{
		SqlCommand myCommand = new SqlCommand("SELECT * FROM action WHERE sys_username = @strName");
		myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
		return LayUtilDA.GetDSCMD(myCommand);
	}

	/// <summary>
	/// Comments whose sys_comment_user equals strName; the table name is bracketed as in the other
	/// comment queries.
	/// </summary>
	public static DataSet GetCommentID(string strName)
	{
		SqlCommand myCommand = new SqlCommand("SELECT * FROM [comments] WHERE sys_comment_user = @strName");
		myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
		return LayUtilDA.GetDSCMD(myCommand);
	}

	/// <summary>
	/// All rows of the user table; the name is bracketed because USER is a reserved word in T-SQL.
	/// </summary>
	public static DataSet SelectUser()
	{
		return LayUtilDA.GetDSSQL("SELECT * FROM [user]");
	}

	/// <summary>
	/// Reassigns, in one UPDATE, every request whose sys_assignedto is strName to strtoUser and
	/// returns RunSqlCmd's result; if strName matches nothing, no row changes.
	/// </summary>
	public static bool MoveReqtoAnotherUser(string strtoUser, string strName)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "UPDATE [request] SET sys_assignedto =@strtoUser WHERE sys_assignedto=@strName";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strtoUser";
		myParameter.Direction = ParameterDirection.Input;
		// The target is passed as given. SqlClient treats a parameter whose Value is null as not
		// supplied, so a null strtoUser makes the command error rather than clear the column.
		myParameter.Value = strtoUser;
		myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);
        
		return LayUtilDA.RunSqlCmd(myCommand);
	}
    /// <summary>
    /// Same bulk move on the sys_respondedby column of request.
    /// </summary>
    public static bool MoveReqtoAnotherUserRespond(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [request] SET sys_respondedby =@strtoUser WHERE sys_respondedby=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);
        
        return LayUtilDA.RunSqlCmd(myCommand);
    }
	/// <summary>
	/// Moves authorship of every comment from strName to strtoUser.
	/// </summary>
	public static bool MoveCmttoanthUser(string strtoUser, string strName)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "UPDATE [comments] SET sys_comment_user =@strtoUser WHERE sys_comment_user=@strName";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strtoUser";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strtoUser;
		myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);
        
		return LayUtilDA.RunSqlCmd(myCommand);
	}
    /// <summary>
    /// Moves the sys_requesttype_assignto value on every requesttype row from strName to strtoUser.
    /// </summary>
    public static bool MoveReqtypetoanthUser(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [requesttype] SET sys_requesttype_assignto =@strtoUser WHERE sys_requesttype_assignto=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);
        
        return LayUtilDA.RunSqlCmd(myCommand);
    } 

	/// <summary>
	/// Runs the same UPDATE as MoveCmttoanthUser; if both are called with different names, the
	/// first moves the comments and the second finds no row left under strName.
	/// </summary>
	public static bool MoveComttoanthUser(string strtoUser, string strName)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "UPDATE [comments] SET sys_comment_user =@strtoUser WHERE sys_comment_user=@strName";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strtoUser";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strtoUser;
		myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);
        
		return LayUtilDA.RunSqlCmd(myCommand);
	}

    /// <summary>
    /// Bulk move of sys_ownedby on request from strName to strtoUser.
    /// </summary>
    public static bool MoveReqtoAnotherOwnedby(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [request] SET sys_ownedby =@strtoUser WHERE sys_ownedby=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Moves strName to strtoUser in three requesttemplate columns, sys_assignedto, sys_ownedby and
    /// sys_respondedby, as three separate commands run one after another.
    /// </summary>
    public static bool MoveTemplettoAnotherOwnedby(string strtoUser, string strName)
    {
        // Takes the result of each update in turn; only the third (respondedby) result reaches the
        // caller, so an earlier failure followed by a successful third update returns true.
        bool MoveEndFlag = false;

        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [requesttemplate] SET sys_assignedto =@strtoUser WHERE sys_assignedto=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        // A null or empty target is stored as DBNull, so passing an empty name clears the column
        // on strName's templates instead of writing an empty string.
        if (!string.IsNullOrEmpty(strtoUser))
        {
            myParameter.Value = strtoUser;
        }
        else
        {
            myParameter.Value = System.DBNull.Value;
        }
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        // The first update runs here, before the second command is even built; the three are not
        // grouped, so each commits on its own.
        MoveEndFlag = LayUtilDA.RunSqlCmd(myCommand);

        //ownby
        SqlCommand myCommand2 = new SqlCommand();
        myCommand2.CommandText = "UPDATE [requesttemplate] SET sys_ownedby =@strtoUser WHERE sys_ownedby=@strName";
        myCommand2.CommandType = CommandType.Text;

        // Each command gets its own SqlParameter objects because a parameter already in one
        // command's collection cannot be added to another's.
        SqlParameter myParameter2 = new SqlParameter();
        myParameter2.ParameterName = "@strtoUser";
        myParameter2.Direction = ParameterDirection.Input;
        if (!string.IsNullOrEmpty(strtoUser))
        {
            myParameter2.Value = strtoUser;
        }
        else
        {
            myParameter2.Value = System.DBNull.Value;
        }
        myCommand2.Parameters.Add(myParameter2);

        SqlParameter strUserParameter2 = new SqlParameter();
        strUserParameter2.ParameterName = "@strName";
        strUserParameter2.Direction = ParameterDirection.Input;
        strUserParameter2.Value = strName;
        myCommand2.Parameters.Add(strUserParameter2);

        // Overwrites the first command's result with the ownedby update's result.
        MoveEndFlag = LayUtilDA.RunSqlCmd(myCommand2);

        //respondedby
        SqlCommand myCommand3 = new SqlCommand();
        // Third column, sys_respondedby, with the same DBNull mapping for an empty target.
        myCommand3.CommandText = "UPDATE [requesttemplate] SET sys_respondedby =@strtoUser WHERE sys_respondedby=@strName";
        myCommand3.CommandType = CommandType.Text;

        SqlParameter myParameter3 = new SqlParameter();
        myParameter3.ParameterName = "@strtoUser";
        myParameter3.Direction = ParameterDirection.Input;
        if (!string.IsNullOrEmpty(strtoUser))
        {
            myParameter3.Value = strtoUser;
        }
        else
        {
            myParameter3.Value = System.DBNull.Value;
        }
        myCommand3.Parameters.Add(myParameter3);

        SqlParameter strUserParameter3 = new SqlParameter();
        strUserParameter3.ParameterName = "@strName";
        strUserParameter3.Direction = ParameterDirection.Input;
        strUserParameter3.Value = strName;
        myCommand3.Parameters.Add(strUserParameter3);

        MoveEndFlag = LayUtilDA.RunSqlCmd(myCommand3);
        return MoveEndFlag;
    }
    
    /// <summary>
    /// Moves sys_loggedby on every problem from strName to strtoUser.
    /// </summary>
    public static bool UpdateProblogbytoAnotherUser(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [problem] SET sys_loggedby =@strtoUser WHERE sys_loggedby=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Moves sys_assignedto on every problem from strName to strtoUser.
    /// </summary>
    public static bool UpdateProbtoAnotherUser(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [problem] SET sys_assignedto =@strtoUser WHERE sys_assignedto=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Runs the same sys_loggedby UPDATE as UpdateProblogbytoAnotherUser; calling both performs the
    /// move once, the second call finding no rows left under strName.
    /// </summary>
    public static bool UpdateProbwonedtoAnotherUser(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [problem] SET sys_loggedby =@strtoUser WHERE sys_loggedby=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Moves sys_assignedto on every change from strName to strtoUser.
    /// </summary>
    public static bool UpdateChgtoAnotherUser(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [change] SET sys_assignedto =@strtoUser WHERE sys_assignedto=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Moves sys_requestedby on every change from strName to strtoUser.
    /// </summary>
    public static bool UpdateChgtoanthreqby(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [change] SET sys_requestedby =@strtoUser WHERE sys_requestedby=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Moves every changeapproval row's sys_username from strName to strtoUser.
    /// </summary>
    public static bool UpdateChgapproveto(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [changeapproval] SET sys_username =@strtoUser WHERE sys_username=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Same move on changeapprovaltemplate rows, so template approvers and live approvers are
    /// reassigned by separate calls.
    /// </summary>
    public static bool UpdateChgapproveTempto(string strtoUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [changeapprovaltemplate] SET sys_username =@strtoUser WHERE sys_username=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter strUserParameter = new SqlParameter();
        strUserParameter.ParameterName = "@strName";
        strUserParameter.Direction = ParameterDirection.Input;
        strUserParameter.Value = strName;
        myCommand.Parameters.Add(strUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// All rows of the euser table; end users are kept apart from the user table read by
    /// SelectUser.
    /// </summary>
    public static DataSet SelectEUser()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [euser]");
    }

    /// <summary>
    /// Moves every request whose sys_eusername is strName to the end user strtoEUser.
    /// </summary>
    public static bool MoveReqtoAnotherEUser(string strtoEUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [request] SET sys_eusername =@strtoEUser WHERE sys_eusername=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoEUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoEUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter EUserParameter = new SqlParameter();
        EUserParameter.ParameterName = "@strName";
        EUserParameter.Direction = ParameterDirection.Input;
        EUserParameter.Value = strName;
        myCommand.Parameters.Add(EUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Moves every problem's sys_eusername from strName to strtoEUser.
    /// </summary>
    public static bool UpdateProbtoAnotherEUser(string strtoEUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [problem] SET sys_eusername =@strtoEUser WHERE sys_eusername=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoEUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoEUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter EUserParameter = new SqlParameter();
        EUserParameter.ParameterName = "@strName";
        EUserParameter.Direction = ParameterDirection.Input;
        EUserParameter.Value = strName;
        myCommand.Parameters.Add(EUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Moves every change's sys_eusername from strName to strtoEUser.
    /// </summary>
    public static bool UpdateChgtoAnotherEUser(string strtoEUser, string strName)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE [change] SET sys_eusername =@strtoEUser WHERE sys_eusername=@strName";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strtoEUser";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strtoEUser;
        myCommand.Parameters.Add(myParameter);

        SqlParameter EUserParameter = new SqlParameter();
        EUserParameter.ParameterName = "@strName";
        EUserParameter.Direction = ParameterDirection.Input;
        EUserParameter.Value = strName;
        myCommand.Parameters.Add(EUserParameter);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Full request rows for end user strName; null becomes the empty string as in GetRequest.
    /// </summary>
    public static DataSet GetERequest(string strName)
    {
        SqlCommand myCommand = new SqlCommand("SELECT * FROM request WHERE sys_eusername = @strName");
        myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
        return LayUtilDA.GetDSCMD(myCommand);
    }

    /// <summary>
    /// Full problem rows for end user strName.
    /// </summary>
    public static DataSet GetEProblem(string strName)
    {
        SqlCommand myCommand = new SqlCommand("SELECT * FROM problem WHERE sys_eusername = @strName");
        myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
        return LayUtilDA.GetDSCMD(myCommand);
    }

    /// <summary>
    /// Full change rows for end user strName.
    /// </summary>
    public static DataSet GetEChange(string strName)
    {
        SqlCommand myCommand = new SqlCommand("SELECT * FROM change WHERE sys_eusername = @strName");
        myCommand.Parameters.AddWithValue("@strName", strName ?? string.Empty);
        return LayUtilDA.GetDSCMD(myCommand);
    }

    /// <summary>
    /// Closed problems, with no date bound, that no req_problem_change row references.
    /// </summary>
    public static DataSet GetClosedProblemWithoutLink()
    {
        return LayUtilDA.GetDSSQL("SELECT sys_problem_id FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend=2)) AND sys_problem_id NOT IN (SELECT sys_problem_id FROM req_problem_change WHERE sys_problem_id IS NOT NULL)");
    }

    /// <summary>
    /// All closed changes, regardless of date or links.
    /// </summary>
    public static DataSet GetClosedChg()
    {
        return LayUtilDA.GetDSSQL("SELECT sys_change_id FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend=2))");
    }

    /// <summary>
    /// Closed changes, with no date bound, that no req_problem_change row references.
    /// </summary>
    public static DataSet GetClosedChgWithoutLink()
    {
        return LayUtilDA.GetDSSQL("SELECT sys_change_id FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend=2)) AND sys_change_id NOT IN (SELECT sys_change_id FROM req_problem_change WHERE sys_change_id IS NOT NULL)");
    }

    /// <summary>
    /// Deletes every audit row of one request. The id arrives as a string and is bound as-is, so
    /// any conversion to the column's type happens on the server.
    /// </summary>
    public static bool DelReqAudit(string strReqId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [auditrequest] WHERE sys_request_id=@strReqId";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strReqId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strReqId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Deletes every auditproblem row of one problem.
    /// </summary>
    public static bool DelProblemAudit(string strProblemId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [auditproblem] WHERE sys_problem_id=@strProblemId";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strProblemId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strProblemId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Deletes every auditchange row of one change.
    /// </summary>
    public static bool DelChgAudit(string strChgId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [auditchange] WHERE sys_change_id=@strChgId";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strChgId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strChgId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Deletes the single action row with this sys_action_id; actiondepend rows that mention it are
    /// not touched here.
    /// </summary>
    public static bool DelTask(string strTaskId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [action] WHERE sys_action_id=@strTaskId";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strTaskId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strTaskId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Deletes the viewed markers of one comment.
    /// </summary>
    public static bool DelComtViewed(string strComtId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [commentsviewed] WHERE sys_comment_id=@strComtId";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strComtId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strComtId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

	/// <summary>
	/// Deletes every action of one request. DelReqActionDep finds its rows through this table, so
	/// it must run while these action rows still exist.
	/// </summary>
	public static bool DelReqAction(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [action] WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes every callback row of one request.
	/// </summary>
	public static bool DelReqCallback(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [callback] WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}
    
	/// <summary>
	/// Deletes every action of one problem; DelProblemActionDep depends on these rows and must run
	/// first.
	/// </summary>
	public static bool DelProblemAction(string strProblemId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [action] WHERE sys_problem_id=@strProblemId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strProblemId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strProblemId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes every callback row of one problem.
	/// </summary>
	public static bool DelProblemCallback(string strProblemId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [callback] WHERE sys_problem_id=@strProblemId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strProblemId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strProblemId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes every action of one change; DelChgActionDep depends on these rows and must run
	/// first.
	/// </summary>
	public static bool DelChgAction(string strChgId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [action] WHERE sys_change_id=@strChgId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strChgId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strChgId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes every callback row of one change.
	/// </summary>
	public static bool DelChgCallback(string strChgId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [callback] WHERE sys_change_id=@strChgId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strChgId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strChgId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes actiondepend rows whose actions belong to strReqId, found by looking each dependency
	/// up in the action table.
	/// </summary>
	public static bool DelReqActionDep(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		// For each dependency, TOP 1 picks an action whose id equals either end and compares its
		// sys_request_id with the parameter; if neither action row exists, the subquery yields
		// NULL and the row stays. Example: a dependency between actions 10 and 11, both on request
		// 5, gives 5 and is deleted when strReqId is 5.
		myCommand.CommandText = "DELETE FROM [actiondepend] WHERE (SELECT TOP 1 sys_request_id FROM action WHERE action.sys_action_id = actiondepend.sys_action_id OR action.sys_action_id = actiondepend.sys_actiondependson_id)=@strReqId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}
    
	/// <summary>
	/// Problem version of DelReqActionDep, comparing the looked-up action's sys_problem_id; it only
	/// finds targets while the problem's action rows exist.
	/// </summary>
	public static bool DelProblemActionDep(string strProblemId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [actiondepend] WHERE (SELECT TOP 1 sys_problem_id FROM action WHERE action.sys_action_id = actiondepend.sys_action_id OR action.sys_action_id = actiondepend.sys_actiondependson_id)=@strProblemId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strProblemId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strProblemId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Change version, comparing sys_change_id of the looked-up action; run before DelChgAction for
	/// the same reason.
	/// </summary>
	public static bool DelChgActionDep(string strChgId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [actiondepend] WHERE (SELECT TOP 1 sys_change_id FROM action WHERE action.sys_action_id = actiondepend.sys_action_id OR action.sys_action_id = actiondepend.sys_actiondependson_id)=@strChgId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strChgId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strChgId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Removes viewed markers for every comment of the request. The ids come from the comments
	/// table, so this must run before DelReqComments or it matches nothing.
	/// </summary>
	public static bool DelReqCommentsViewed(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [commentsviewed] WHERE sys_comment_id IN (SELECT sys_comment_id FROM comments WHERE sys_request_id=@strReqId)";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

    /// <summary>
    /// Same as DelReqCommentsViewed, but for the commentsviewedenduser table.
    /// </summary>
    public static bool DelReqCommentsViewedEUser(string strReqId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [commentsviewedenduser] WHERE sys_comment_id IN (SELECT sys_comment_id FROM comments WHERE sys_request_id=@strReqId)";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strReqId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strReqId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }
	
	/// <summary>
	/// Viewed markers for the problem's comments, located through comments; run before
	/// DelProblemComments.
	/// </summary>
	public static bool DelProblemCommentsViewed(string strProblemId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [commentsviewed] WHERE sys_comment_id IN (SELECT sys_comment_id FROM comments WHERE sys_problem_id=@strProblemId)";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strProblemId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strProblemId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

    /// <summary>
    /// End-user viewed markers for the problem's comments, also located through comments.
    /// </summary>
    public static bool DelProblemCommentsViewedEUser(string strProblemId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [commentsviewedenduser] WHERE sys_comment_id IN (SELECT sys_comment_id FROM comments WHERE sys_problem_id=@strProblemId)";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strProblemId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strProblemId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

	/// <summary>
	/// Viewed markers for the change's comments, located through comments; run before
	/// DelChgComments.
	/// </summary>
	public static bool DelChgCommentsViewed(string strChgId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [commentsviewed] WHERE sys_comment_id IN (SELECT sys_comment_id FROM comments WHERE sys_change_id=@strChgId)";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strChgId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strChgId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

    /// <summary>
    /// End-user viewed markers for the change's comments.
    /// </summary>
    public static bool DelChgCommentsViewedEUser(string strChgId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [commentsviewedenduser] WHERE sys_comment_id IN (SELECT sys_comment_id FROM comments WHERE sys_change_id=@strChgId)";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strChgId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strChgId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }
	
	/// <summary>
	/// Removes the request's comments themselves; after this, the viewed-marker helpers find
	/// nothing for the request.
	/// </summary>
	public static bool DelReqComments(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [comments] WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}
	
	/// <summary>
	/// Removes the problem's comments; call the two viewed-marker helpers first.
	/// </summary>
	public static bool DelProblemComments(string strProblemId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [comments] WHERE sys_problem_id=@strProblemId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strProblemId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strProblemId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Removes the change's comments; call the two viewed-marker helpers first.
	/// </summary>
	public static bool DelChgComments(string strChgId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [comments] WHERE sys_change_id=@strChgId";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strChgId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strChgId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes suspend rows that strUser either began or ended, one parameter feeding both tests.
	/// CommandType is left at its default, which is Text.
	/// </summary>
	public static bool DeleteEuserSuspend(string strUser)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [suspend] WHERE sys_suspend_begin_user=@strUser or sys_suspend_end_user=@strUser";
		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strUser";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strUser;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes every suspend row of one request.
	/// </summary>
	public static bool DelReqSuspend(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [suspend] WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text; 
		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

    /// <summary>
    /// Deletes every suspend row of one problem.
    /// </summary>
    public static bool DelProblemSuspend(string strProblemId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [suspend] WHERE sys_problem_id=@strProblemId";
        myCommand.CommandType = CommandType.Text;

        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strProblemId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strProblemId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

	/// <summary>
	/// Deletes every survey row of one request.
	/// </summary>
	public static bool DelReqSurvey(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [survey] WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text; 
		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Detaches child requests by setting their sys_requestparent_id to NULL, so they stay when the
	/// parent request is removed.
	/// </summary>
	public static bool UpdReqDep(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "UPDATE request SET sys_requestparent_id=NULL WHERE sys_requestparent_id=@strReqId";
		myCommand.CommandType = CommandType.Text; 
		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes only the request row. Rows in other tables keyed by this id are cleared by the
	/// helpers above, and attachment files by DelReqAttach.
	/// </summary>
	public static bool DelReq(string strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM request WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text; 
		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strReqId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strReqId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

    /// <summary>
    /// Deletes every requestcost row of one request.
    /// </summary>
    public static bool DelReqCost(string strReqId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [requestcost] WHERE sys_request_id=@strReqId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@strReqId";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.Value = strReqId;
        myCommand.Parameters.Add(myParameter);
        return LayUtilDA.RunSqlCmd(myCommand);
    }

	/// <summary>
	/// Deletes only the problem row; its actions, comments, callbacks, suspends and audit rows have
	/// their own helpers.
	/// </summary>
	public static bool DelProblem(string strProblemId)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM problem WHERE sys_problem_id=@strProblemId";
		myCommand.CommandType = CommandType.Text; 
		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strProblemId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strProblemId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes only the change row; dependent rows and files are handled by the Chg helpers.
	/// </summary>
	public static bool DelChg(string strChgId)
	{
		SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM change WHERE sys_change_id=@strChgId";
		myCommand.CommandType = CommandType.Text; 
		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@strChgId";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = strChgId;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

	/// <summary>
	/// Deletes the files in one request's attachment folder. Only files directly inside go;
	/// subfolders and the folder itself remain, and a missing folder makes this a no-op.
	/// </summary>
	public static void DelReqAttach(string strReqId)
	{
        // The id is appended to DataCommon.AttachFolder with no separator added, so the folder
        // value must end with one; with id 42 the result is that folder plus "42", mapped to disk
        // by MapPath.
        string strAttachFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);

        if (Directory.Exists(strAttachFolder) == true)
        {
            DirectoryInfo di = new DirectoryInfo(strAttachFolder);
            FileInfo[] files = di.GetFiles();
            
            foreach (FileInfo fi in files)
            {
                // Each file is deleted in its own try block, so a locked or read-only file is
                // logged with the request id and skipped while the rest are still removed; the
                // caller never sees a failure.
                try
                {
                    fi.Delete();
                }
                catch (Exception ex)
                {
                    LayUtil.LogInfo(LayUtil.LogType.Error, "Delete Request attachment folder:" + strReqId, ex.Message, DateTime.Now);
                }
            }            
        }
	}
	
	/// <summary>
	/// Problem version of DelReqAttach, rooted at DataCommon.ProblemAttachFolder plus the id;
	/// failures are logged per file.
	/// </summary>
	public static void DelProblemAttach(string strProblemId)
	{
		string strAttachFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder + strProblemId);
		
		if (Directory.Exists(strAttachFolder) == true)
		{
			DirectoryInfo di = new DirectoryInfo(strAttachFolder);
			FileInfo[] files = di.GetFiles();
			
			foreach (FileInfo fi in files)
			{
				try
				{
					fi.Delete();
				}
				catch (Exception ex)
				{
					LayUtil.LogInfo(LayUtil.LogType.Error, "Delete Problem attachment folder:" + strProblemId, ex.Message, DateTime.Now);
				}
			}
		}
	}

	/// <summary>
	/// Change version, rooted at DataCommon.ChangeAttachFolder plus the id; the same skip-and-log
	/// handling applies.
	/// </summary>
	public static void DelChgAttach(string strChgId)
	{
		string strAttachFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder + strChgId);
		
		if (Directory.Exists(strAttachFolder) == true)
		{
			DirectoryInfo di = new DirectoryInfo(strAttachFolder);
			FileInfo[] files = di.GetFiles();
			
			foreach (FileInfo fi in files)
			{
				try
				{
					fi.Delete();
				}
				catch (Exception ex)
				{
					LayUtil.LogInfo(LayUtil.LogType.Error, "Delete Change attachment folder:" + strChgId, ex.Message, DateTime.Now);
				}
			}
		}
	}

	/// <summary>
	/// Deletes actions with sys_actionstatus=1 dated strictly before dt, whatever record they
	/// belong to; actiondepend rows are not touched.
	/// </summary>
	public static bool DelActionBef(DateTime dt)
	{
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM [action] WHERE sys_actionstatus=1 AND sys_actiondate<@dt";
		myCommand.CommandType = CommandType.Text;

		SqlParameter myParameter = new SqlParameter();
		myParameter.ParameterName = "@dt";
		myParameter.Direction = ParameterDirection.Input;
		myParameter.Value = dt;
		myCommand.Parameters.Add(myParameter);
		return LayUtilDA.RunSqlCmd(myCommand);
	}

    /// <summary>
    /// Deletes every action with sys_actionstatus=1 regardless of date; there are no parameters, so
    /// the command is sent as built.
    /// </summary>
    public static bool DelAction()
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [action] WHERE sys_actionstatus=1";
        myCommand.CommandType = CommandType.Text;
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Deletes solutions that no request references through sys_solution_id; the IS NOT NULL filter
    /// keeps requests without a solution from making the NOT IN unknown and blocking every delete.
    /// </summary>
    public static bool DelSolution()
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [solution] WHERE sys_solution_id NOT IN (SELECT sys_solution_id FROM request WHERE sys_solution_id IS NOT NULL)";
        myCommand.CommandType = CommandType.Text;
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Two passes over end users with no request. The first removes their enduserrequestclass rows;
    /// the second removes qualifying euser rows.
    /// </summary>
    public static bool DelEUser()
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "DELETE FROM [enduserrequestclass] WHERE sys_eusername NOT IN (SELECT sys_eusername FROM request WHERE sys_eusername is not null)";
        myCommand.CommandType = CommandType.Text;
        // The first command's result is discarded; the method returns only the second command's
        // result.
        LayUtilDA.RunSqlCmd(myCommand);

        myCommand = new SqlCommand();
        // The inner join limits candidates to end users with at least one commentsviewed row under
        // their name, and the second condition also excludes anyone who wrote a comment. Several
        // matching viewed rows still delete the euser row only once; the viewed rows stay.
        string strSql = "DELETE [euser] FROM [euser] e Inner join commentsviewed com on e.sys_eusername=com.sys_username WHERE e.sys_eusername NOT IN (SELECT sys_eusername FROM request WHERE sys_eusername is not null)";
        strSql += " and sys_eusername NOT IN (SELECT sys_comment_euser FROM comments WHERE sys_comment_euser is not null)";
        myCommand.CommandText = strSql;        
        myCommand.CommandType = CommandType.Text;
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Deletes end users that appear in no request, no comment as sys_comment_euser, and no
    /// commentsviewed row. This covers those DelEUser skips because its join needs a viewed row.
    /// </summary>
    public static bool DelEuser1()
    {
        SqlCommand myCommand = new SqlCommand();
        string strSql = "DELETE [euser] FROM [euser] e WHERE e.sys_eusername NOT IN (SELECT sys_eusername FROM request WHERE sys_eusername is not null)";
        strSql += " and sys_eusername NOT IN (SELECT sys_comment_euser FROM comments WHERE sys_comment_euser is not null) and e.sys_eusername NOT IN (SELECT sys_username FROM commentsviewed)";
        myCommand.CommandText = strSql;
        myCommand.CommandType = CommandType.Text;
        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Builds a one-table DataSet listing the files in the import folder, with the raw name in one
    /// column and a URL-encoded name in the other.
    /// </summary>
    public static DataSet GetImportFileList(System.Web.HttpServerUtility server)
    {
        DataSet myDs = new DataSet();
        DataTable myTable;
        DataColumn myCol;
        DataRow myRow;

        // The table keeps the name "EmailBodyItem"; callers binding to it see that table name.
        myTable = new DataTable("EmailBodyItem");

        myCol = new DataColumn();
        // Both columns are strings, writable and not unique, so two rows may share a name without
        // error.
        myCol.DataType = System.Type.GetType("System.String");
        myCol.ColumnName = "FileName";
        myCol.AutoIncrement = false;
        myCol.Caption = "FileName";
        myCol.ReadOnly = false;
        myCol.Unique = false;
        myTable.Columns.Add(myCol);

        myCol = new DataColumn();
        myCol.DataType = System.Type.GetType("System.String");
        myCol.ColumnName = "FileNameLink";
        myCol.AutoIncrement = false;
        myCol.Caption = "FileNameLink";
        myCol.ReadOnly = false;
        myCol.Unique = false;
        myTable.Columns.Add(myCol);

        myDs.Tables.Add(myTable);

        // Resolves the import folder to a disk path; Directory.GetFiles throws if the folder does
        // not exist.
        string strFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ImportFolder);

        // Only files directly in the folder are listed, subfolders skipped, in the order the file
        // system returns them; an empty folder gives an empty table.
        foreach (string strFileName in System.IO.Directory.GetFiles(strFolder))
        {
            FileInfo fi = new FileInfo(strFileName);

            myRow = myTable.NewRow();
            myRow["FileName"] = fi.Name;
            // FileNameLink is the name encoded for use in a URL, e.g. "a b.csv" becomes "a+b.csv";
            // FileName keeps the raw name for display.
            myRow["FileNameLink"] = server.UrlEncode(fi.Name);
            myTable.Rows.Add(myRow);
        }

        return myDs;
    }

    /// <summary>
    /// Deletes one named file after GetImportFilePath confirms it resolves inside the import
    /// folder. A name that escapes throws before anything is deleted, and FileInfo.Delete does
    /// nothing if the file is absent.
    /// </summary>
    public static void DelImportFile(string strFileName)
    {
        string strFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ImportFolder);
        FileInfo fi = new FileInfo(GetImportFilePath(strFolder, strFileName));
        fi.Delete();
    }

    /// <summary>
    /// Turns a caller-supplied name into a full path and refuses any result outside the import
    /// folder.
    /// </summary>
    private static string GetImportFilePath(string strFolder, string strFileName)
    {
        string strBase = Path.GetFullPath(strFolder);
        // The trailing separator stops a sibling folder from passing the prefix test, e.g. a path
        // in "import2" would otherwise start with "import".
        if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            strBase += Path.DirectorySeparatorChar;
        }
        // GetFullPath collapses "..", so a name like "..\other.txt" resolves outside the folder
        // and fails the check. The name is appended to the raw folder string, so if that lacks a
        // trailing separator, "a.csv" becomes "importa.csv" and is rejected.
        string strPath = Path.GetFullPath(strFolder + strFileName);
        // The comparison ignores case, since Windows paths differ only in case refer to the same
        // place.
        if (!strPath.StartsWith(strBase, StringComparison.OrdinalIgnoreCase))
        {
            throw new UnauthorizedAccessException("File is not in the import folder: " + strFileName);
        }
        return strPath;
    }

    /// <summary>
    /// Returns the column names of an import file by reading its first line and splitting on tabs
    /// and commas, e.g. "Name,Email\tPhone" gives three fields; quotes are not treated specially.
    /// </summary>
    public static string[] GetFileHeader(string strFileName)
    {
        string strFolder = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ImportFolder);
        // Goes through GetImportFilePath, so a name outside the import folder throws before the
        // file is opened.
        FileInfo fi = new FileInfo(GetImportFilePath(strFolder, strFileName));

        string strContent;

        using (FileStream fs = fi.OpenRead())
        {
            StreamReader oSR = new StreamReader(fs);
            // Only the first line is read. For an empty file ReadLine returns null, and the Split
            // below then throws.
            strContent = oSR.ReadLine();
        }

        return strContent.Split(new Char[] { '\t' , ','});
    }

    /// <summary>
    /// Lists user tables via sysobjects rows with xtype 'u', sorted by name.
    /// </summary>
    public static DataSet GetAllTbls()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM sysobjects where xtype='u' ORDER by name asc");
    }

    /// <summary>
    /// Returns every row of the named table. The name is wrapped in brackets with each "]" doubled
    /// so it stays one quoted identifier, e.g. "a]b" becomes "[a]]b]"; null becomes "[]".
    /// </summary>
    public static DataSet GetExpTblData(string strTbl)
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM [" + (strTbl ?? string.Empty).Replace("]", "]]") + "]");
    }

    /// <summary>
    /// Runs the CleanDatabase stored procedure. Only if it reports no error message does it empty
    /// the attachment, mail-in, inline-image and export folders; otherwise it logs and returns
    /// false.
    /// </summary>
    public static bool ClearDB(int seed)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandType = CommandType.StoredProcedure;
        myCommand.CommandText = "CleanDatabase";
        // The timeout is raised to 300 seconds, well above the 30-second default, because the
        // procedure works across the whole database.
        myCommand.CommandTimeout = 300;
        SqlParameter myParameter = new SqlParameter();
        myParameter.ParameterName = "@Seed";
        myParameter.Direction = ParameterDirection.Input;
        myParameter.DbType = DbType.Int32;
        // Seed is passed one lower and floored at zero: 5 becomes 4, while 1, 0 and negative
        // values all become 0.
        myParameter.Value = ((seed>0)?(seed-1):0);
        myCommand.Parameters.Add(myParameter);

        // The scalar result is read as an error message; a null or empty result counts as success.
        string strErrMsg = Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(myCommand));

        // Folders are emptied only after the database step succeeds, so a failed clean leaves
        // attachment files matching the rows that remain.
        if (string.IsNullOrEmpty(strErrMsg))
        {
            LayUtilDA.DelDirFiles(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.AttachFolder));
            LayUtilDA.DelDirFiles(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder));
            LayUtilDA.DelDirFiles(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder));
            LayUtilDA.DelDirFiles(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.MailInFolder));
            LayUtilDA.DelDirFiles(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.MailInLineImageFolder));
            LayUtilDA.DelDirFiles(System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ExportFolder));
            return true;
        }
        else
        {
            // The logged text includes CommandText, which here is the procedure name, with the
            // returned message.
            LayUtil.LogInfo(LayUtil.LogType.Error, "SysUtlDA::ClearDB::", "Clean-up DB failed:\r\n" + strErrMsg + "\r\n" + myCommand.CommandText, DateTime.Now);
            return false;
        }
    }
}
