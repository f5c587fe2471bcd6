using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class RequestDA {
	
	#region Get Request Information

	public static DataSet GetReqClassByReqId(string strReqId)
	{
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Returns the class's close-on-tasks-complete flag next to the number of this request's
		// actions still at status 0 (open). A count of 0 means every task is finished, or the
		// request has no tasks at all.
		myCommand.CommandText = "SELECT sys_requestclass_closeontaskscomplete, (SELECT count(sys_action_id) FROM action WHERE action.sys_request_id = request.sys_request_id AND sys_actionstatus = 0) as [IncompleteCount] FROM requestclass INNER JOIN request ON request.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		// An unknown id gives an empty table, not null. Callers should check Rows.Count before
		// reading row 0.
		return LayUtilDA.GetDSCMD(myCommand);
	}
	public static DataSet GetReqFullInfoById(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// spawncount counts only children with link type 1 whose status is not a sys_suspend=2
		// status. linkcount counts children whose link type is NULL, whatever their status. A
		// child with any other link type is counted in neither.
		myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName]," +
								"(SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id " +
									"AND request2.sys_requestlinktype = 1 AND (request2.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS [spawncount]," +
								"(SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype is null) AS [linkcount]" +
								" FROM request WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
    public static DataTable GetReqInfoWithEUserById(string strReqId)
    {
        SqlCommand myCommand = new SqlCommand();
        // LEFT JOIN keeps the request when no euser matches; sys_eclient_id is then DBNull.
        myCommand.CommandText = "SELECT request.*, euser.sys_eclient_id FROM request" +
                                    " LEFT JOIN euser ON request.sys_eusername=euser.sys_eusername" +
                                    " WHERE sys_request_id=@strReqId";
        myCommand.CommandType = CommandType.Text;
        myCommand.Parameters.AddWithValue("@strReqId", strReqId);

        return LayUtilDA.GetDTCMD(myCommand);
    }
    public static DataSet GetReqOpenActions(string strReqId) {
        // parameterized query
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM [action] WHERE sys_actionstatus = 0 AND sys_request_id=@strReqId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParam = new SqlParameter();
        myParam.ParameterName = "@strReqId";
        myParam.Direction = ParameterDirection.Input;
        myParam.Value = strReqId;
        myCommand.Parameters.Add(myParam);

        return LayUtilDA.GetDSCMD(myCommand);
    }
    public static DataSet GetOpenReq() {
		// non-parameterized query
        string strQry;
		// A request is open when its status row has sys_suspend other than 2. A status id with no
		// row in status is excluded, because IN finds no match.
		strQry = "SELECT * FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) ORDER BY sys_request_id desc";

		return LayUtilDA.GetDSSQL(strQry);
	}
	public static DataSet GetReqLinks(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "SELECT * FROM req_problem_change WHERE req_problem_change.sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	#endregion
	
	#region Delete Request(s) from database
	
	public static bool RemvReqLinks(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Removes every problem and change link of the request in one statement. It reports
		// success even when no links existed.
		myCommand.CommandText = "DELETE FROM req_problem_change WHERE req_problem_change.sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}
	public static bool RemvReqCost(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Cost transactions must be deleted first. This subquery finds them through costsummary,
		// so once the summary rows are gone the transactions could no longer be reached by request
		// id.
		myCommand.CommandText = "DELETE FROM costtransaction WHERE sys_cost_id IN (SELECT sys_cost_id FROM costsummary WHERE sys_request_id=@strReqId)";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		// The result of the first delete is discarded. The method reports only whether the
		// costsummary delete succeeded.
		LayUtilDA.RunSqlCmd(myCommand);

		// parameterized query
		myCommand = new SqlCommand();
		myCommand.CommandText = "DELETE FROM costsummary WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}
	#endregion

	#region Sub Forms - Reservd for future
	public static DataSet GetOpenLinkReq4Problem(string strProblemId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Rows include every open request plus any request linked to this problem, even closed
		// ones. LinkedProblem is the link count, so sorting on it descending puts linked requests
		// first. TOP 2000 applies after the sort, so linked requests are kept ahead of unlinked
		// ones when the limit is reached.
		myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strProblemId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strProblemId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	public static DataSet GetOpenLinkReq4Change(string strChangeId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Same layout as the problem version, keyed on the change id: linked requests first,
		// newest id next, capped at 2000 rows.
		myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_change_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_change_id=@strChangeId) AS LinkedChange FROM request " +
									"WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_change_id=@strChangeId)) " +
									"ORDER BY LinkedChange desc, sys_request_id desc";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strChangeId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strChangeId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	public static DataSet GetOpenLinkReqSrh4Problem(string strProblemId, string field, string str) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// field selects the column to search: "1" matches the request id, "2" the request type,
		// "0" a substring of the problem summary.
		if(field == "1")
			myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE request.sys_request_id = @str and (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		else if (field == "2")
			myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE request.sys_requesttype_id = @str and (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		else if (field == "0")
			myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE request.sys_problemsummary like @str and (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam1 = new SqlParameter();
		myParam1.ParameterName = "@strProblemId";
		myParam1.Direction = ParameterDirection.Input;
		myParam1.Value = strProblemId;
		myCommand.Parameters.Add(myParam1);
		SqlParameter myParam2 = new SqlParameter();
		myParam2.ParameterName = "@str";
		myParam2.Direction = ParameterDirection.Input;
		// For the summary search the text is wrapped in % so LIKE matches it anywhere. % or _
		// inside str still act as wildcards.
		if (field == "0")
			myParam2.Value = "%" + str + "%";
		else
			myParam2.Value = str;
		myCommand.Parameters.Add(myParam2);
		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	#endregion
	
	/// <summary>
	/// Runs the full open-request query and counts the rows in memory. Returns 0 when the data set
	/// or its table is missing.
	/// </summary>
	public static int GetOpenReqCnt() {
		DataSet myDs;
		myDs = GetOpenReq();
		if (myDs!=null && myDs.Tables.Count>0)
			return myDs.Tables[0].Rows.Count;
		else
			return 0;
	}

	public static DataSet GetReqWithEUser(String strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// LEFT JOIN keeps requests whose end user has no euser row; sys_blocksurvey is then
		// DBNull.
		myCommand.CommandText = "SELECT request.*, euser.sys_blocksurvey FROM request LEFT JOIN euser ON request.sys_eusername = euser.sys_eusername WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
    }

    public static DataSet GetAllReq2Close(string strReqId, bool bChildIncluded) {
		SqlCommand myCommand = new SqlCommand();
		// With children included, only direct children are returned, one level down. Grandchildren
		// are not fetched.
		if (bChildIncluded)
			myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_request_id=@strReqId OR sys_requestparent_id=@strReqId";
		else
			myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}

	public static DataSet GetSpawnReq(String strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		// Returns every direct child of the request whatever its link type, unlike spawncount,
		// which counts link type 1 only.
		myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_requestparent_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}

	public static bool CheckExistReqSus(String strReqId) {
		SqlCommand myCommand = new SqlCommand();
		// isnull(sys_suspend_end, 0)=0 matches suspensions with no end time, which are the ones
		// still open. The request counts as suspended when at least one such row exists.
		myCommand.CommandText = "SELECT * FROM suspend WHERE sys_request_id=@strReqId AND isnull(sys_suspend_end, 0)=0";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		DataSet myDataSet;
		myDataSet = LayUtilDA.GetDSCMD(myCommand);
		if (myDataSet!=null && myDataSet.Tables.Count>0 && myDataSet.Tables[0].Rows.Count>0)
			return true;

		return false;
   	}

   	public static bool CompleteReqSuspention(String strReqId, DateTime dtEnd, String strUser) {
		SqlCommand myCommand = new SqlCommand();
		// Closes every open suspension row for the request, not just the latest one. If none is
		// open, nothing changes.
		myCommand.CommandText = "UPDATE suspend SET sys_suspend_end=@dtEnd, sys_suspend_end_user=@strUser WHERE sys_request_id=@strReqId AND isnull(sys_suspend_end, 0)=0";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@dtEnd";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtEnd;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@strUser";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strUser;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}

	public static bool UpdReqSuspentionBegin(String strReqId, DateTime dtBegin, String strUser) {
		SqlCommand myCommand = new SqlCommand();
		// Rewrites the start time and user only on the open suspension rows. If the request is not
		// currently suspended, no row is touched.
		myCommand.CommandText = "UPDATE suspend SET sys_suspend_begin=@dtBegin, sys_suspend_begin_user=@strUser WHERE sys_request_id=@strReqId AND isnull(sys_suspend_end, 0)=0";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@dtBegin";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtBegin;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@strUser";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strUser;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
    public static bool UpdReqResolve(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Clears the resolve deadline and its emailed marker only when the deadline lies after
		// dtFrom. A deadline at or before dtFrom, or a NULL one, is left as it is.
		myCommand.CommandText = "UPDATE request SET sys_resolve = NULL, sys_resolve_emailed = NULL WHERE sys_request_id=@strReqId AND sys_resolve>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
	public static bool UpdReqEsc1(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Same rule as the resolve deadline, applied to escalation level 1: cleared only when
		// later than dtFrom.
		myCommand.CommandText = "UPDATE request SET sys_escalate1 = NULL, sys_escalate1_emailed = NULL WHERE sys_request_id=@strReqId AND sys_escalate1>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
	/// <summary>
	/// An empty string writes NULL to its column; any other text is parsed as a date.
	/// DateTime.Parse throws on text it cannot read and on a null argument, because null is not
	/// equal to "". In either case the update is never sent. The emailed markers are left unchanged
	/// here, unlike UpdReqEscEmail.
	/// </summary>
	public static bool UpdEscalation(String strReqId, String strEsc1, String strEsc2, String strEsc3, String strExpire) {
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "UPDATE request SET sys_resolve=@strExpire, sys_escalate1=@strEsc1, sys_escalate2=@strEsc2, sys_escalate3=@strEsc3 WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strExpire";
		myParam.Direction = ParameterDirection.Input;
		// DateTime.Parse uses the culture of the current thread. The same text can therefore give
		// different dates depending on the request's culture, for example 03/04 read as March 4 or
		// April 3.
		if (strExpire != "")
			myParam.Value = System.DateTime.Parse(strExpire);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc1";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc1 != "")
			myParam.Value = System.DateTime.Parse(strEsc1);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc2";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc2 != "")
			myParam.Value = System.DateTime.Parse(strEsc2);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc3";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc3 != "")
			myParam.Value = System.DateTime.Parse(strEsc3);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);
		
		return LayUtilDA.RunSqlCmd(myCommand);
	}
   	public static bool UpdReqEsc2(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Same rule, applied to escalation level 2.
		myCommand.CommandText = "UPDATE request SET sys_escalate2 = NULL, sys_escalate2_emailed = NULL WHERE sys_request_id=@strReqId AND sys_escalate2>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
   	public static bool UpdReqEsc3(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Same rule, applied to escalation level 3.
		myCommand.CommandText = "UPDATE request SET sys_escalate3 = NULL, sys_escalate3_emailed = NULL WHERE sys_request_id=@strReqId AND sys_escalate3>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}

	public static bool UpdReqEscEmail(String strReqId, String strReslv, String strEsc1, String strEsc2, String strEsc3) {
		SqlCommand myCommand = new SqlCommand();
		// Sets all four deadlines and clears all four emailed markers in one statement, so every
		// notice can be sent again against the new times. Empty strings become NULL; other text is
		// parsed as a date and throws if unreadable.
		myCommand.CommandText = "UPDATE request SET sys_resolve=@strReslv, sys_escalate1=@strEsc1,sys_escalate2=@strEsc2,sys_escalate3=@strEsc3, sys_resolve_emailed=NULL,sys_escalate1_emailed=NULL,sys_escalate2_emailed=NULL,sys_escalate3_emailed=NULL WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strReslv";
		myParam.Direction = ParameterDirection.Input;
		if (strReslv == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strReslv);
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc1";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc1 == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strEsc1);
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc2";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc2 == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strEsc2);
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc3";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc3 == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strEsc3);
		myCommand.Parameters.Add(myParam);
		
		return LayUtilDA.RunSqlCmd(myCommand);
	}
	
	public static bool ReOpenReq(String strReqId, String strNewStatus) {
		SqlCommand myCommand = new SqlCommand();
		// Reopening clears the close date and the on-schedule flag, stamps the reopen time from
		// the database clock and adds one to the reopen count. In SQL, NULL + 1 stays NULL, so the
		// count only grows if the column already holds a number.
		myCommand.CommandText = "UPDATE request SET sys_requeststatus=@strNewStatus, sys_requestclosedate = Null, sys_closedonschedule = 0, sys_requestdatereopened=GETDATE(), sys_requestcountreopened = sys_requestcountreopened + 1 WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strNewStatus";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strNewStatus;
		myCommand.Parameters.Add(myParam);
			
		return LayUtilDA.RunSqlCmd(myCommand);
   	}
	
	public static bool UpdReqStatus(String strReqId, String strNewStatus) {
		SqlCommand myCommand = new SqlCommand();
		// Every status change clears the close date and the on-schedule flag, including a change
		// to a closed status. The change time comes from the web server clock (DateTime.Now),
		// while ReOpenReq uses the database clock (GETDATE).
		myCommand.CommandText = "UPDATE request SET sys_requeststatus=@strNewStatus, sys_requestclosedate = Null, sys_closedonschedule = 0, sys_changestatus_date=@sys_changestatus_date WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strNewStatus";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strNewStatus;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@sys_changestatus_date";
		myParam.Direction = ParameterDirection.Input;
		// Local server time, not UTC.
		myParam.Value = DateTime.Now;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}	
	public static DataSet GetLastSurReq() {
		// non-parameterized query
		string strQry;
		// Only surveys whose request has been closed are listed, newest survey id first, so the
		// first row is the most recent survey on a closed request.
		strQry = "SELECT survey.sys_request_id, request.sys_requestclosedate FROM request INNER JOIN survey ON request.sys_request_id = survey.sys_request_id WHERE request.sys_requestclosedate IS NOT NULL ORDER BY survey.sys_survey_id desc";
		return LayUtilDA.GetDSSQL(strQry);
	}
	public static string GetMaxSurveyId() {
		DataSet ds;
		// MAX over an empty table still returns one row holding NULL. DBNull.ToString() gives "",
		// so an empty table and an empty result set both yield "".
		ds=LayUtilDA.GetDSSQL("SELECT max(sys_survey_id) AS newid FROM [survey]");
		if (ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
			return ds.Tables[0].Rows[0][0].ToString();
		else
			return "";
	}
	public static DataSet GetReqSinceLastSur(String strReqId, DateTime dtTime) {
		// A non-empty id counts requests at status 0 closed at or after dtTime, excluding that
		// request itself. An empty id drops both filters and counts every status-0 request.
		if (strReqId != "") {
			SqlCommand myCommand = new SqlCommand();
			// For example, if three status-0 requests closed after dtTime and one of them is
			// strReqId, reqcount is 2.
			myCommand.CommandText = "SELECT count(sys_request_id) AS [reqcount] FROM request WHERE sys_requeststatus = 0 AND sys_request_id<>@strReqId AND sys_requestclosedate >=@strTime";
			myCommand.CommandType = CommandType.Text;
			SqlParameter myParam = new SqlParameter();
			myParam.ParameterName = "@strReqId";
			myParam.Direction = ParameterDirection.Input;
			myParam.Value = strReqId;
			myCommand.Parameters.Add(myParam);
			myParam = new SqlParameter();
			myParam.ParameterName = "@strTime";
			myParam.Direction = ParameterDirection.Input;
			myParam.Value = dtTime;
			myCommand.Parameters.Add(myParam);

			return LayUtilDA.GetDSCMD(myCommand);
		} else
			return LayUtilDA.GetDSSQL("SELECT count(sys_request_id) AS [reqcount] FROM request WHERE sys_requeststatus = 0");
	}
	public static bool InsSurvey(DateTime dtTime, String strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// The survey time is whatever the caller passes, not the database clock.
		myCommand.CommandText = "INSERT INTO survey (sys_surveydate, sys_request_id) VALUES (@dtTime, @strReqId)";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@dtTime";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtTime;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}
}
