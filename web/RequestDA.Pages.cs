/*
 * Runs parameterized SQL against the request, callback, action and solution tables for page code.
 * It covers callback writes, task deletion, solution lookup, dashboard counts and copying a whole
 * request. Every statement is built by PagesCmd from alternating name and value arguments and run
 * through LayUtilDA. The counts come from PagesCount, which fetches the matching ids and counts
 * the returned rows instead of asking SQL for COUNT. CopyReq reinserts the source row through
 * PagesInsertRow without its identity column, takes the highest request id as the new id, and then
 * copies comments, tasks and the attachment folder under that id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web.Hosting;

// Request data access called by the pages of parts 004-005 (callbacks, end-user comment reads,
// dashboard counts, request copy, request type lists).
public partial class RequestDA
{
    private static SqlCommand PagesCmd(string strSql, params object[] nameValues)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = strSql;
        cmd.CommandType = CommandType.Text;
        for (int i = 0; i + 1 < nameValues.Length; i += 2)
        {
            SqlParameter pm = new SqlParameter();
            pm.ParameterName = nameValues[i].ToString();
            pm.Direction = ParameterDirection.Input;
            pm.Value = nameValues[i + 1] ?? DBNull.Value;
            cmd.Parameters.Add(pm);
        }
        return cmd;
    }

    /// <summary>
    /// Counts the rows of the first result table. A null dataset or one without tables gives 0, the
    /// same as a query that matched nothing.
    /// </summary>
    private static int PagesCount(SqlCommand cmd)
    {
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds != null && ds.Tables.Count > 0)
        {
            return ds.Tables[0].Rows.Count;
        }
        return 0;
    }

    /// <summary>Rewrites every field of one request callback; the reminder flag is stored as "1" or "0".</summary>
    public static bool UpdCallback(string strId, string strReqId, DateTime dtCallback, string strNote, string strUser, bool bReminder, string strIntvl)
    {
        // All six columns are overwritten, so a caller must pass every value and not only the
        // changed ones. The interval text is stored exactly as given.
        return LayUtilDA.RunSqlCmd(PagesCmd("UPDATE callback SET sys_request_id=@strReqId, sys_callback_datetime=@dtCallback,sys_callback_note=@strNote, sys_username=@strUser, sys_EnableReminder=@EnableReminder, sys_ReminderInterval=@ReminderInterval WHERE sys_callback_id=@strId",
            "@strId", strId, "@strReqId", strReqId, "@dtCallback", dtCallback, "@strNote", strNote, "@strUser", strUser,
            "@EnableReminder", bReminder ? "1" : "0", "@ReminderInterval", strIntvl));
    }

    /// <summary>
    /// Uses the same column set and the same "1"/"0" reminder encoding as UpdCallback.
    /// sys_callback_id is not written.
    /// </summary>
    public static bool InsCallback(string strReqId, DateTime dtCallback, string strNote, string strUser, bool bReminder, string strIntvl)
    {
        return LayUtilDA.RunSqlCmd(PagesCmd("INSERT INTO callback(sys_request_id, sys_callback_datetime,sys_callback_note, sys_username, sys_EnableReminder, sys_ReminderInterval) VALUES(@strReqId,@dtCallback,@strNote,@strUser,@EnableReminder,@ReminderInterval)",
            "@strReqId", strReqId, "@dtCallback", dtCallback, "@strNote", strNote, "@strUser", strUser,
            "@EnableReminder", bReminder ? "1" : "0", "@ReminderInterval", strIntvl));
    }

    /// <summary>
    /// The table name is bracketed because ACTION is a reserved word in T-SQL. An unknown id
    /// deletes nothing.
    /// </summary>
    public static bool DelTask(string strTaskId)
    {
        return LayUtilDA.RunSqlCmd(PagesCmd("DELETE FROM [action] WHERE sys_action_id=@strTaskId", "@strTaskId", strTaskId));
    }

    /// <summary>
    /// Returns every column of the matching solution. The result table is empty when the id is
    /// unknown.
    /// </summary>
    public static DataSet GetSolutionById(string strId)
    {
        return LayUtilDA.GetDSCMD(PagesCmd("SELECT * FROM solution WHERE sys_solution_id=@strId", "@strId", strId));
    }

    /// <summary>
    /// A request counts as open when its status row has sys_suspend other than 2. Every open count
    /// below appends this condition with AND.
    /// </summary>
    private const string OpenReqFilter = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";

    /// <summary>
    /// Counts open requests assigned to the user through sys_assignedto.
    /// </summary>
    public static int GetUserOpenReqCnt(string strUser)
    {
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE sys_assignedto=@strUser AND " + OpenReqFilter, "@strUser", strUser));
    }

    /// <summary>
    /// Counts open requests owned by the user through sys_ownedby, so the same request can appear
    /// in both this count and the assigned count.
    /// </summary>
    public static int GetUserOwnedOpenReqCnt(string strUser)
    {
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE sys_ownedby=@strUser AND " + OpenReqFilter, "@strUser", strUser));
    }

    /// <summary>Open tasks assigned to the user: not yet completed.</summary>
    public static int GetUserOpenActionCnt(string strUser)
    {
        return PagesCount(PagesCmd("SELECT sys_action_id FROM [action] WHERE sys_username=@strUser AND sys_actioncompleteddate IS NULL", "@strUser", strUser));
    }

    /// <summary>Requests whose status has sys_suspend equal to 1 (on hold).</summary>
    public static int GetReqCntByHold()
    {
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend=1)"));
    }

    /// <summary>Open requests whose resolve date has passed.</summary>
    public static int GetReqByOutSLACnt()
    {
        // getdate() is evaluated by the database server, so "passed" follows the server clock and
        // not the web server's clock. The escalation counts below follow the same rule.
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE sys_resolve<getdate() AND " + OpenReqFilter));
    }

    /// <summary>
    /// A request is at level 1 when sys_escalate1 has passed but the next deadline set on it has
    /// not. The next deadline is taken in the order escalate2, escalate3, resolve. If none of those
    /// is set, a passed escalate1 alone is enough. For example, with escalate2 NULL and escalate3
    /// set for tomorrow the request counts, but with escalate3 an hour ago it does not.
    /// </summary>
    public static int GetReqByLevel1Cnt()
    {
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE ( sys_escalate1<getdate() AND ((sys_escalate2 is NOT NULL AND sys_escalate2>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NULL) )) AND " + OpenReqFilter));
    }

    public static int GetReqByLevel2Cnt()
    {
        // Level 2 applies the same rule from sys_escalate2, with escalate3 and then resolve as the
        // next deadline.
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE (sys_escalate2<getdate() AND ((sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NULL) )) AND " + OpenReqFilter));
    }

    public static int GetReqByLevel3Cnt()
    {
        // Level 3 needs sys_escalate3 passed and a resolve date that is either unset or still
        // ahead.
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE (sys_escalate3<getdate() AND ((sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_resolve is NULL) )) AND " + OpenReqFilter));
    }

    /// <summary>Requests logged today.</summary>
    public static int GetTDLogReqCnt()
    {
        // "Today" is the half-open range from midnight today up to, but not including, midnight
        // tomorrow on the web server's clock. A row stamped exactly at tomorrow's midnight falls
        // into the next day.
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE sys_requestdate>=@dtFrom AND sys_requestdate<@dtTo", "@dtFrom", DateTime.Today, "@dtTo", DateTime.Today.AddDays(1)));
    }

    /// <summary>Requests closed today.</summary>
    public static int GetTDClsReqCnt()
    {
        // Uses the same half-open day range as the logged count, applied to the close date.
        return PagesCount(PagesCmd("SELECT sys_request_id FROM request WHERE sys_requestclosedate>=@dtFrom AND sys_requestclosedate<@dtTo", "@dtFrom", DateTime.Today, "@dtTo", DateTime.Today.AddDays(1)));
    }

    /// <summary>
    /// Copies a request into a new one (new id, logged now by the user) and, as asked, its
    /// comments, attachments and tasks. Returns the new request id, or "" when the request is unknown.
    /// </summary>
    public static string CopyReq(string strReqId, bool bComm, bool bAttch, bool bAction, string strUser)
    {
        DataSet ds = LayUtilDA.GetDSCMD(PagesCmd("SELECT * FROM request WHERE sys_request_id=@strReqId", "@strReqId", strReqId));
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return "";
        }
        DataRow dr = ds.Tables[0].Rows[0];
        // These edits change only the fetched row in memory. The source request row in the
        // database is left as it was.
        dr["sys_requestdate"] = DateTime.Now;
        // The column checks let the copy work on schemas that lack these columns.
        if (ds.Tables[0].Columns.Contains("sys_loggedby")) dr["sys_loggedby"] = strUser;
        if (ds.Tables[0].Columns.Contains("sys_requestclosedate")) dr["sys_requestclosedate"] = DBNull.Value;
        // The identity column is left out so the database gives the copy its own key. A failed
        // insert returns "" before any related rows are copied.
        if (!PagesInsertRow("request", dr, "sys_request_id"))
        {
            return "";
        }
        // The new id is read as the highest sys_request_id after the insert.
        string strNewId = LayUtilDA.LoadFirstField("SELECT MAX(sys_request_id) FROM request");

        if (bComm)
        {
            // Comments are copied in id order, each reinserted under the new request id. A failed
            // comment insert does not stop the others.
            DataSet dsC = LayUtilDA.GetDSCMD(PagesCmd("SELECT * FROM comments WHERE sys_request_id=@strReqId ORDER BY sys_comment_id", "@strReqId", strReqId));
            foreach (DataRow drC in dsC.Tables[0].Rows)
            {
                drC["sys_request_id"] = strNewId;
                PagesInsertRow("comments", drC, "sys_comment_id");
            }
        }
        if (bAction)
        {
            DataSet dsA = LayUtilDA.GetDSCMD(PagesCmd("SELECT * FROM [action] WHERE sys_request_id=@strReqId ORDER BY sys_action_id", "@strReqId", strReqId));
            foreach (DataRow drA in dsA.Tables[0].Rows)
            {
                drA["sys_request_id"] = strNewId;
                // The table name is passed without brackets because PagesInsertRow adds them.
                PagesInsertRow("action", drA, "sys_action_id");
            }
        }
        if (bAttch)
        {
            try
            {
                // The attachment folder is the virtual AttachFolder path plus the request id. It
                // is copied only when it exists on disk.
                string sPath = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
                if (sPath != null && Directory.Exists(sPath))
                {
                    LayUtilDA.CopyDirectory(sPath, HostingEnvironment.MapPath(DataCommon.AttachFolder + strNewId));
                }
            }
            catch (Exception ex)
            {
                // Attachment errors are logged and not rethrown, so the new id is still returned
                // even if the files were not copied.
                LayUtil.LogInfo(LayUtil.LogType.Error, "RequestDA::CopyReq", ex.Message, DateTime.Now);
            }
        }
        return strNewId;
    }

    private static bool PagesInsertRow(string strTable, DataRow dr, string strIdentity)
    {
        StringBuilder cols = new StringBuilder();
        StringBuilder vals = new StringBuilder();
        SqlCommand cmd = new SqlCommand();
        int n = 0;
        foreach (DataColumn dc in dr.Table.Columns)
        {
            if (dc.ColumnName == strIdentity) continue;
            if (n > 0) { cols.Append(","); vals.Append(","); }
            cols.Append("[" + dc.ColumnName + "]");
            vals.Append("@p" + n);
            // Values are passed exactly as held in the row, so DBNull cells are written as NULL.
            cmd.Parameters.AddWithValue("@p" + n, dr[dc]);
            n++;
        }
        cmd.CommandText = "INSERT INTO [" + strTable + "](" + cols + ") VALUES(" + vals + ")";
        return LayUtilDA.RunSqlCmd(cmd);
    }
}
