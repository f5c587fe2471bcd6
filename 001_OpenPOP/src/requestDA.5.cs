using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using Infragistics.WebUI.UltraWebTab;

public partial class RequestDA {

    /// <summary>
    /// Builds one row per support group with unassigned and assigned counts of requests, problems
    /// and changes, plus a leading "No Group" row. A record counts as unassigned when
    /// sys_assignedto is NULL or empty. The two predicates are exact complements, so each record
    /// lands in exactly one column.
    /// </summary>
    public static DataSet GetGrpQue(string strUser) {
        // Only records whose status has sys_suspend other than 2 are counted. The same status
        // filter is applied to every count below, so per-group and no-group totals follow one
        // rule.
        string strReqCond = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        string strProblemCond = "(sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
        string strChgCond = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";
        // A null user becomes an empty string, and embedded single quotes are doubled so the name
        // stays inside the SQL literal. For example, O'Neil becomes O''Neil. Only requests are
        // filtered by the user's request classes; problems and changes are counted for all users.
        string strReqClassCond = "(sys_requestclass_id IN (SELECT sys_requestclass_id FROM userrequestclass WHERE sys_username='" + (strUser ?? "").Replace("'", "''") + "'))";
        DataSet dsGrpQue = LayUtilDA.GetDSSQL(
            "SELECT sys_analgroup, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " AND " + strReqClassCond + ") AS UnAssgnReq, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " AND " + strReqClassCond + ") AS AssgnReq, " +
            "(SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strProblemCond + " ) AS UnAssgnProblem, " +
            "(SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strProblemCond + " ) AS AssgnProblem, " +
            "(SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strChgCond + " ) AS UnAssgnChg, " +
            "(SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strChgCond + " ) AS AssgnChg " +
            "FROM analgroup order by sys_analgroup"
            );
        // Rows whose group is NULL or empty never match sys_assignedtoanalgroup=sys_analgroup in
        // the per-group query, so they are counted separately here and shown as the "No Group"
        // row.
        DataSet dsReqUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS UnAssgnReq FROM request " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strReqCond + "AND " + strReqClassCond
            );
        DataSet dsReqAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS AssgnReq FROM request " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strReqCond + "AND " + strReqClassCond
            );
        DataSet dsProblemUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_problem_id) AS UnAssgnProblem FROM problem " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strProblemCond
            );
        DataSet dsProblemAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_problem_id) AS AssgnProblem FROM problem " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strProblemCond
            );
        DataSet dsChgUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_change_id) AS UnAssgnChg FROM change " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strChgCond
            );
        DataSet dsChgAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_change_id) AS AssgnChg FROM change " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strChgCond
            );

        // NewRow takes its schema from the per-group result, so the column names assigned below
        // must match the aliases in that SELECT. If that query failed and returned null, this line
        // throws.
        DataRow drNoGrp = dsGrpQue.Tables[0].NewRow();
        drNoGrp["sys_analgroup"] = "No Group";
        // Each count falls back to "0" when its query returns no DataSet, no table or no row. The
        // value is written as a string and converted by the DataTable to the column's type.
        if (dsReqUnAssgnDefGrp != null && dsReqUnAssgnDefGrp.Tables.Count > 0 && dsReqUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnReq"] = dsReqUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnReq"].ToString();
        } else {
            drNoGrp["UnAssgnReq"] = "0";
        }
        if (dsReqAssgnDefGrp != null && dsReqAssgnDefGrp.Tables.Count > 0 && dsReqAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnReq"] = dsReqAssgnDefGrp.Tables[0].Rows[0]["AssgnReq"].ToString();
        } else {
            drNoGrp["AssgnReq"] = "0";
        }
        if (dsProblemUnAssgnDefGrp != null && dsProblemUnAssgnDefGrp.Tables.Count > 0 && dsProblemUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnProblem"] = dsProblemUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnProblem"].ToString();
        } else {
            drNoGrp["UnAssgnProblem"] = "0";
        }
        if (dsProblemAssgnDefGrp != null && dsProblemAssgnDefGrp.Tables.Count > 0 && dsProblemAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnProblem"] = dsProblemAssgnDefGrp.Tables[0].Rows[0]["AssgnProblem"].ToString();
        } else {
            drNoGrp["AssgnProblem"] = "0";
        }
        if (dsChgUnAssgnDefGrp != null && dsChgUnAssgnDefGrp.Tables.Count > 0 && dsChgUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnChg"] = dsChgUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnChg"].ToString();
        } else {
            drNoGrp["UnAssgnChg"] = "0";
        }
        if (dsChgAssgnDefGrp != null && dsChgAssgnDefGrp.Tables.Count > 0 && dsChgAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnChg"] = dsChgAssgnDefGrp.Tables[0].Rows[0]["AssgnChg"].ToString();
        } else {
            drNoGrp["AssgnChg"] = "0";
        }
        // The synthetic "No Group" row is inserted at index 0, so callers always see it first,
        // ahead of the groups sorted by name. It is added to the table but never accepted, so it
        // stays in the Added row state.
        dsGrpQue.Tables[0].Rows.InsertAt(drNoGrp, 0);

        return dsGrpQue;
    }

    /// <summary>
    /// Request-only variant of GetGrpQue. It applies no request-class filter, so counts cover every
    /// request class. It also has no ORDER BY, so group order depends on the database.
    /// </summary>
    public static DataSet GetReqGrpQue() { 
        string strReqCond = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        DataSet dsGrpQue = LayUtilDA.GetDSSQL(
            "SELECT sys_analgroup, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " ) AS UnAssgnReq, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " ) AS AssgnReq " +
            "FROM analgroup"
            );
        DataSet dsReqUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS UnAssgnReq FROM request " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strReqCond
            );
        DataSet dsReqAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS AssgnReq FROM request " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strReqCond
            );
        DataRow drNoGrp = dsGrpQue.Tables[0].NewRow();
        drNoGrp["sys_analgroup"] = "No Group";
        if (dsReqUnAssgnDefGrp != null && dsReqUnAssgnDefGrp.Tables.Count > 0 && dsReqUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnReq"] = dsReqUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnReq"].ToString();
        } else {
            drNoGrp["UnAssgnReq"] = "0";
        }
        if (dsReqAssgnDefGrp != null && dsReqAssgnDefGrp.Tables.Count > 0 && dsReqAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnReq"] = dsReqAssgnDefGrp.Tables[0].Rows[0]["AssgnReq"].ToString();
        } else {
            drNoGrp["AssgnReq"] = "0";
        }
        // The "No Group" row is placed first here as well, matching GetGrpQue.
        dsGrpQue.Tables[0].Rows.InsertAt(drNoGrp, 0);
        return dsGrpQue;
    }

    #region Request Operations
    /// <summary>
    /// The duration is passed as a string parameter, and AddWithValue types it as nvarchar. SQL
    /// Server converts it to the column type, and the update fails if the text cannot be converted.
    /// </summary>
    public static bool UpdReqDuration(string strReqId, string strDurHD) {
        SqlCommand quCmd = new SqlCommand();
        quCmd.CommandText = "UPDATE [request] SET sys_request_hdmins=@sys_request_hdmins WHERE sys_request_id=@sys_request_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        quCmd.Parameters.AddWithValue("@sys_request_hdmins", strDurHD);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    /// <summary>
    /// Rows are ordered newest first by audit id, so row 0 is the latest change of strField. An
    /// empty table means the field has no audit entry.
    /// </summary>
    public static DataTable GetReqLastPriorityChgAudit(string strReqId, string strField) {
        SqlCommand quCmd = new SqlCommand();
        quCmd.CommandText = "SELECT * FROM auditrequest WHERE sys_request_id=@sys_request_id AND sys_changedfield=@sys_changedfield ORDER BY sys_auditrequest_id DESC";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        quCmd.Parameters.AddWithValue("@sys_changedfield", strField);
        return LayUtilDA.GetDTCMD(quCmd);
    }

    public static bool UpdAuditNotes(string strAuditId, string strNotes) {
        SqlCommand quCmd = new SqlCommand();
        quCmd.CommandText = "UPDATE [auditrequest] SET sys_changenote=@sys_changenote WHERE sys_auditrequest_id=@sys_auditrequest_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_auditrequest_id", strAuditId);
        quCmd.Parameters.AddWithValue("@sys_changenote", strNotes);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    public static bool UpdReqSolution(string strReqId, string strSolution) {
        SqlCommand quCmd = new SqlCommand();
        quCmd.CommandText = "UPDATE [request] SET sys_solutiondesc=@sys_solutiondesc WHERE sys_request_id=@sys_request_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        quCmd.Parameters.AddWithValue("@sys_solutiondesc", strSolution);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    /// <summary>
    /// Sets the export flag as the literal 'true'. Calling it again on an already exported request
    /// rewrites the same value.
    /// </summary>
    public static bool UpdReqExported(string strReqId) {
        SqlCommand quCmd = new SqlCommand();
        quCmd.CommandText = "UPDATE [request] SET sys_exported='true' WHERE sys_request_id=@sys_request_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    /// <summary>
    /// The scalar subquery must yield at most one status, which holds when sys_request_id is
    /// unique. If the request or its status is missing, the scalar result is null or DBNull.
    /// Convert.ToInt32 turns null into 0 but throws on DBNull.
    /// </summary>
    public static int GetReqStatusSuspend(string reqId) {
        SqlCommand quCmd = new SqlCommand();
        quCmd.CommandText = "SELECT sys_suspend from [status] where sys_status_ID = (select sys_requeststatus from request where sys_request_id = @sys_requestId)";
        quCmd.CommandType = CommandType.Text;
        SqlParameter pinReqId = new SqlParameter();
        pinReqId.ParameterName = "@sys_requestId";
        pinReqId.Direction = ParameterDirection.Input;
        pinReqId.Value = reqId;
        quCmd.Parameters.Add(pinReqId);
        return Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(quCmd));
    }

    #endregion
}
