/*
 * Reads and writes change records and the data attached to them: statuses, tasks, comments,
 * callbacks, approvals and their dependencies, links to requests and problems, affected assets, IT
 * services, costs and attachment files. Nearly every database method builds a parameterised
 * SqlCommand and passes it to LayUtilDA, using GetDSCMD or GetDSSQL for reads and RunSqlCmd for
 * writes, and returns that result unchanged; the mail methods instead return the built command for
 * the caller to run. Each count method runs the matching query and counts rows, treating a null
 * DataSet or one without tables as 0. The attachment methods accept only numeric change ids and
 * map a per-change folder, and GetFileInFolder keeps file paths inside it. Nothing is kept between
 * calls, but GetMaxChangeId and GetChgApprovalMaxId must run straight after their inserts.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Hosting;
using System.Data;
using System.IO;


/// <summary>
///ChangeDA 的摘要说明
/// </summary>
public class ChangeDA
 {
	/// <summary>
	/// Every member is static, so an instance carries no state and nothing needs to be constructed
	/// before any method is called.
	/// </summary>
	public ChangeDA() { }

    /// <summary>
    /// 获取有效的变更状态，即Suspend!=2的状态，即未关闭的状态
    /// </summary>
    /// <returns></returns>
    static public DataSet GetOpenStatus()
    {
        // sys_change_suspend value 2 marks a closed status; every other value counts as open. The
        // open-change queries below use the same test.
        string strSql = "SELECT * FROM changestatus WHERE sys_change_suspend<>2";

        // The SQL is fixed text with no input from the caller, so it goes straight to GetDSSQL and
        // no parameter is built. The whole changestatus row comes back for each open status,
        // including its suspend flag.
        return (LayUtilDA.GetDSSQL(strSql));
    }


    /// <summary>
    ///  获取Change详细资料，与工单内容完整，用于添加工单
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public DataSet GetChangeFullInfoById(string strId)
    {
        // Returns one change row with five derived columns for screens that show the full change.
        // Each derived column is a correlated subquery evaluated per row, and with the WHERE on
        // sys_change_id that is at most one evaluation per matching change.
        SqlCommand oCmdSelect = new SqlCommand();
        // Status, StatusForceColor and StatusColor look up the change's status id in changestatus,
        // so a status id with no matching row gives NULL in all three. ActionCount and
        // CommentCount count rows in action and comments, giving 0, not NULL, when the change has
        // none.
        oCmdSelect.CommandText = "SELECT *, (SELECT changestatus.sys_change_status FROM [changestatus] WHERE changestatus.sys_change_status_id=change.sys_change_status) " +
                                 "As Status, (SELECT sys_change_statusforcecolor FROM changestatus WHERE sys_change_status_id=change.sys_change_status) As StatusForceColor, " +
                                 "(SELECT sys_change_statuscolor FROM changestatus WHERE sys_change_status_id=change.sys_change_status) As StatusColor, " +
                                 "(SELECT Count(sys_action_id) FROM [action] WHERE action.sys_change_id = change.sys_change_id) As [ActionCount], " +
                                 "(SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_change_id = change.sys_change_id) As [CommentCount] " +
                                 "FROM change WHERE sys_change_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        // Parameters in this file are built with a name, a direction and a value, but no
        // SqlDbType, so SqlClient infers the type from the .NET value; a string id is sent as text
        // and compared with the column on the server.
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        // The DataSet is handed back as LayUtilDA returns it; the caller must check for null, for
        // missing tables and for zero rows when the id matches no change.
        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 获得最大更改工单号，在自动添加后获得其值
    /// </summary>
    /// <returns></returns>
    static public string GetMaxChangeId()
    {
        // After an insert, the highest id is taken to be the new change's id. This holds only as
        // long as no other insert runs between the two statements.
        DataSet myDS;
        // The value is read back by column index 0 below, so the alias newid does not affect the
        // result.
        myDS = LayUtilDA.GetDSSQL("SELECT max(sys_change_id) AS newid FROM change");
        // MAX over an empty table still returns one row, holding NULL, so an empty table yields ""
        // here and not "1". "1" comes back only when the query itself fails.
        if ((myDS != null) && (myDS.Tables.Count > 0) && (myDS.Tables[0].Rows.Count > 0))
            return (myDS.Tables[0].Rows[0][0].ToString());
        else
            return ("1");
    }


    /// <summary>
    /// 根据工单Id判断工单状态是否在挂起状态
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public bool ChangeInSus(string strId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // The LEFT JOIN resolves the change's status id to its changestatus row, so the status's
        // suspend flag can be tested for this one change. Only the first returned row is read.
        oCmdSelect.CommandText = "SELECT change.sys_change_id, change.sys_changedate, changestatus.sys_change_status, changestatus.sys_change_suspend FROM change LEFT JOIN changestatus ON change.sys_change_status = changestatus.sys_change_status_id WHERE change.sys_change_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);
        DataSet ds = LayUtilDA.GetDSCMD(oCmdSelect);
        // A change id with no row, or a failed query, counts as not suspended.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count>0)
        {
            // The LEFT JOIN keeps a change whose status id has no changestatus row; its suspend
            // flag is then DBNull, which becomes "", so it also counts as not suspended. Only the
            // value 1 means suspended.
            if (ds.Tables[0].Rows[0]["sys_change_suspend"].ToString() == "1")
                return (true);
        }

        return (false);
    }

    /// <summary>
    /// 将变更挂起？原来的实现方法其实是插入一个Suspend历史记录
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strBegin"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    static public bool ChangeInsertSus(string strId, string strBegin, string strUser)
    {
        // Suspension is recorded as a new row in suspend holding the change id, the start and the
        // user; the change row itself is not touched, and no end value is written here. strBegin
        // goes in as a string, so any date conversion is left to SQL Server.
        SqlCommand oCmdInsert = new SqlCommand();
        oCmdInsert.CommandText = "INSERT INTO [suspend] (sys_change_id, sys_suspend_begin, sys_suspend_begin_user) VALUES (@strId,@strBegin,@strUser)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strBegin";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strBegin;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdInsert.Parameters.Add(oPrm1);

        // The boolean is whatever RunSqlCmd reports for the insert.
        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }


    /// <summary>
    /// 将工单的各种时间设置为NULL
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public bool UpdChangeEsc(string strId)
    {
        // Clears the resolve target and all three escalation columns in one statement, so they are
        // never left partly cleared. A change id that matches no row updates nothing; the
        // statement still runs.
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE [change] SET sys_resolve = NULL, sys_escalate1 = NULL, sys_escalate2 = NULL, sys_escalate3 = NULL WHERE sys_change_id=@strId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// 插入工单[变更]变动记录
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="dt"></param>
    /// <param name="strUser"></param>
    /// <param name="strSummary"></param>
    /// <param name="strField"></param>
    /// <param name="strFrm"></param>
    /// <param name="strTo"></param>
    /// <returns></returns>
    static public bool InsChangeAudit(string strId, DateTime dt, string strUser, string strSummary, string strField, string strFrm, string strTo)
    {
        // Writes one audit row per call, describing one changed field with its old and new values
        // exactly as given. The timestamp comes from dt, not from the database clock.
        // GetChangeHistory reads these rows back, either all of them or only those for one field
        // name.
        SqlCommand oCmdInsert = new SqlCommand();
        oCmdInsert.CommandText = "INSERT INTO auditchange(sys_change_id, sys_Timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@strId, @dt,@strUser,@strSummary,@strField,@strFrm,@strTo)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@dt";
        oPrm1.Direction = ParameterDirection.Input;
        // dt is a DateTime, so it is sent as a typed value and no culture-specific text parsing is
        // involved.
        oPrm1.Value = dt;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strSummary";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strSummary;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strField";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strField;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strFrm";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strFrm;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strTo";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strTo;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }

    /// <summary>
    /// 获取工单的活动[工作]
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public DataSet GetChangeTask(string strId)
    {
        // Plain task list for the change, without the dependency counts that GetEChgTasks and
        // GetChangeTasks add. GetChangeTaskCnt relies on this method.
        SqlCommand oCmdSelect = new SqlCommand();
        // There is no ORDER BY, so row order is whatever SQL Server returns and may differ between
        // calls.
        oCmdSelect.CommandText = "SELECT * FROM [action] where sys_change_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// 获取工单的Task列表
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public DataSet GetEChgTasks(string strChgId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // Depends counts the tasks this task waits on, and DependsComplete counts how many of
        // those have a completion date. A task is free to start when the two are equal; for
        // example, 3 and 2 means one prerequisite is still open.
        oCmdSelect.CommandText = "SELECT *, (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend WHERE actiondepend.sys_action_id = action.sys_action_id) AS [Depends], " +
                                 "(SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend INNER JOIN action AS [action2] ON actiondepend.sys_actiondependson_id = action2.sys_action_id " +
                                 "WHERE actiondepend.sys_action_id = action.sys_action_id AND action2.sys_actioncompleteddate IS NOT NULL) AS [DependsComplete] FROM action WHERE action.sys_change_id=@strChgId ORDER BY sys_action_id, sys_actiondate DESC";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// Loads every task row of the change just to count them. A change with no tasks gives 0, and a
    /// null DataSet or one with no tables also gives 0, so the caller cannot tell an empty change
    /// from a failed query.
    /// </summary>
    static public int GetChangeTaskCnt(string strId)
    {
        DataSet ds = GetChangeTask(strId);
        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }

    /// <summary>
    /// Counts the files in the change's attachment folder. Every way of failing, including a
    /// non-numeric id, a missing folder or a file-system error, returns 0.
    /// </summary>
    static public int GetChangeAttchCnt(string strId)
    {
        // Only a numeric id may become part of the attachment folder path, so non-numeric input
        // counts as having no attachments.
        if (!LayUtil.IsNumeric(strId))
            return (0);

        // The id is appended to DataCommon.ChangeAttachFolder with no separator added here; for
        // example, a root of ~/att/ and id 12 map the virtual path ~/att/12 to its physical
        // folder.
        string attallfolder = HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder + strId);
        int intItemcount = 0;

        // Any file-system error, such as access being denied, is reported as zero attachments
        // rather than thrown.
        try
        {
            if (!Directory.Exists(attallfolder))
                return (0);

            DirectoryInfo oDir = new DirectoryInfo(attallfolder);
            // GetFiles without a pattern lists every file directly in the folder, with no filter
            // on extension.
            FileInfo[] rgFileInfo = oDir.GetFiles();

            // Counts only the files directly in the folder; files in subfolders are not included.
            foreach (FileInfo oFile in rgFileInfo)
                intItemcount++;

            // The loop leaves intItemcount equal to the array's length; for example, three files
            // give 3.
            return (intItemcount);
        }
        catch
        {
            return (0);
        }
    }

    static public DataSet GetCommentByChangeId(string strId)
    {
        // Every comment of the change, highest comment id first, with no group or end-user
        // visibility filter; GetCommentByChangeIdWithGrpRes is the group-filtered form.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * from comments where sys_change_id=@strId ORDER BY sys_comment_id desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }
    
    
    /// <summary>
    /// Counts the rows of GetCommentByChangeId, so each comment of the change counts regardless of
    /// its group or visibility flag.
    /// </summary>
    static public int GetCommentCntByChangeId(string strId)
    {
        DataSet ds = GetCommentByChangeId(strId);
        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }

    static public DataSet GetCommentReadByUserChangeId(string strId, string strUser)
    {
        // The INNER JOIN keeps only comments that have a commentsviewed row for this user, so a
        // comment the user never viewed is absent. A comment with two view rows for the same user
        // appears twice.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM comments INNER JOIN commentsviewed ON comments.sys_comment_id = commentsviewed.sys_comment_id WHERE commentsviewed.sys_username=@strUser AND comments.sys_change_id=@strId ORDER BY comments.sys_comment_id desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    
    /// <summary>
    /// Counts the rows of the read query, so duplicate view rows for one comment add to the count.
    /// A user who has viewed nothing gets 0.
    /// </summary>
    static public int GetCommentReadCntByUserChangeId(string strId, string strUser)
    {
        DataSet ds = GetCommentReadByUserChangeId(strId, strUser);
        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }

    /// <summary>
    /// 获取工单的全部活动列表
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public DataSet GetChangeTasks(string strId)
    {
        // Returns the same columns as GetEChgTasks, with the dependency counts, ordered by task id
        // first.
        SqlCommand oCmdSelect = new SqlCommand();
        // Same query as GetEChgTasks, with the same Depends and DependsComplete columns.
        oCmdSelect.CommandText = "SELECT *, (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend WHERE actiondepend.sys_action_id = action.sys_action_id) AS [Depends], " +
                                 "(SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend INNER JOIN action AS [action2] ON " +
                                 "actiondepend.sys_actiondependson_id = action2.sys_action_id WHERE actiondepend.sys_action_id = action.sys_action_id AND action2.sys_actioncompleteddate IS NOT NULL) " +
                                 "AS [DependsComplete] FROM action WHERE action.sys_change_id=@strId ORDER BY sys_action_id, sys_actiondate DESC";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// 获取Change的数据源
    /// </summary>
    /// <returns></returns>
    static public DataSet GetChanges()
    {
        // Every change row, highest id first, with no filter or row cap; GetLinkChanges4Req and
        // GetLinkChanges4Problem cap their lists.
        return (LayUtilDA.GetDSSQL("SELECT * FROM change ORDER BY sys_change_id desc"));    
    }



    /// <summary>
    /// 获取变更列表，已关联到该请求的排在前面
    /// </summary>
    /// <param name="strReqId"></param>
    /// <returns></returns>
    static public DataSet GetLinkChanges4Req(string strReqId)
    {
        // Lists changes for linking to one request, with the ones already linked to that request
        // at the top.
        SqlCommand oCmdSelect = new SqlCommand();
        // LinkedReq is the number of links between this change and the given request, so linked
        // changes sort first, then the newest. At most 250 rows come back, so an old linked change
        // is still listed but unlinked old ones may be cut off.
        oCmdSelect.CommandText = "SELECT top 250 change.*, " +
                                    "(select count(sys_request_id) "  +
                                    "from req_problem_change " + 
                                    "where req_problem_change.sys_change_id=change.sys_change_id " +
                                    "AND req_problem_change.sys_request_id=@strReqId) AS LinkedReq " +
                                 "FROM change ORDER BY LinkedReq desc, sys_change_id desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strReqId";
        oPrm1.Direction = ParameterDirection.Input;
        // The request id is used only inside the count subquery, so an unknown request id still
        // returns up to 250 changes, each with LinkedReq 0.
        oPrm1.Value = strReqId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }
    /// <summary>
    /// 获取变更列表，已关联到该问题的排在前面
    /// </summary>
    /// <param name="strProblemId"></param>
    /// <returns></returns>
    static public DataSet GetLinkChanges4Problem(string strProblemId)
    {
        // Lists changes for linking to one problem, with the ones already linked to it at the top.
        SqlCommand oCmdSelect = new SqlCommand();
        // Same scheme as for requests, but keyed on problems and capped at 2000 rows.
        oCmdSelect.CommandText = "SELECT top 2000 change.*, " +
                                    "(select count(sys_problem_id) " +
                                    "from req_problem_change " +
                                    "where req_problem_change.sys_change_id=change.sys_change_id " +
                                    "AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem " +
                                 "FROM change ORDER BY LinkedProblem desc, sys_change_id desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strProblemId";
        oPrm1.Direction = ParameterDirection.Input;
        // As for requests, an unknown problem id still returns changes, each with LinkedProblem 0.
        oPrm1.Value = strProblemId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// Searches changes and reports each one's link count to a request, keeping the row cap and the
    /// linked-first order of GetLinkChanges4Req.
    /// </summary>
    static public DataSet GetLinkChangesSrch4Req(string strReqId, string field, string str)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // field "1" matches the change id exactly; field "0" matches a substring of the summary.
        if (field== "1")
        {
            // With the id search at most the changes carrying exactly that id are returned; the
            // text in @str is compared with the id column on the server.
            oCmdSelect.CommandText = "SELECT top 250 change.*, " +
                                    "(select count(sys_request_id) " +
                                    "from req_problem_change " +
                                    "where req_problem_change.sys_change_id=change.sys_change_id " +
                                    "AND req_problem_change.sys_request_id=@strReqId) AS LinkedReq " +
                                 "FROM change where change.sys_change_id = @str ORDER BY LinkedReq desc, sys_change_id desc";
        }
        else if (field == "0")
        {
            // LIKE follows the database's collation for case, so whether "Disk" finds "disk"
            // depends on the server settings.
            oCmdSelect.CommandText = "SELECT top 250 change.*, " +
                                    "(select count(sys_request_id) " +
                                    "from req_problem_change " +
                                    "where req_problem_change.sys_change_id=change.sys_change_id " +
                                    "AND req_problem_change.sys_request_id=@strReqId) AS LinkedReq " +
                                 "FROM change where change.sys_change_summary like @str ORDER BY LinkedReq desc, sys_change_id desc";
        }
        oCmdSelect.CommandType = CommandType.Text;
        // @strReqId and @str are added in both branches, because both SQL texts use both names.
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strReqId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strReqId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@str";
        oPrm1.Direction = ParameterDirection.Input;
        // For the summary search the text is wrapped in %, so "disk" finds "Replace disk array".
        // Any % or _ typed by the user still acts as a LIKE wildcard.
        if (field == "0")
            oPrm1.Value = "%" + str + "%";
        else
            oPrm1.Value = str;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }



    static public DataSet GetChangeHistory(string strId, string strField)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandType = CommandType.Text;
        // An empty field name returns the whole audit history of the change; otherwise only the
        // rows for that field. Both are newest first.
        if (strField=="")
        {
            // The whole audit trail of one change, in the order the rows were stamped by
            // InsChangeAudit, latest first.
            oCmdSelect.CommandText = "SELECT * FROM AuditChange WHERE sys_change_id=@strId ORDER BY sys_timestamp desc";
            SqlParameter oPrm1 = new SqlParameter();
            oPrm1.ParameterName = "@strId";
            oPrm1.Direction = ParameterDirection.Input;
            oPrm1.Value = strId;
            oCmdSelect.Parameters.Add(oPrm1);
        }
        else
        {
            // strField must equal the sys_changedfield value that InsChangeAudit stored; for
            // example, rows stored under "Status" are found only with "Status".
            oCmdSelect.CommandText = "SELECT * FROM AuditChange WHERE sys_change_id=@strId AND sys_changedfield=@strField ORDER BY sys_timestamp desc";
            SqlParameter oPrm1 = new SqlParameter();
            oPrm1.ParameterName = "@strId";
            oPrm1.Direction = ParameterDirection.Input;
            oPrm1.Value = strId;
            oCmdSelect.Parameters.Add(oPrm1);
            oPrm1 = new SqlParameter();
            oPrm1.ParameterName = "@strField";
            oPrm1.Direction = ParameterDirection.Input;
            oPrm1.Value = strField;
            oCmdSelect.Parameters.Add(oPrm1);            
        }

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// Lists the change's attachment files as a DataSet holding one table named Attachment, one row
    /// per file with its last-write time and name. The table is built before any check, so a bad id
    /// or a missing folder returns the same two columns with no rows; an exception returns null
    /// instead, and callers have to handle both.
    /// </summary>
    static public DataSet GetChangeAttachment(string strId)
    {
        DataSet ds = null;
        // The path is mapped before the numeric check, from whatever id was passed in.
        string attallfolder = HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder + strId);

        try
        {
            ds = new DataSet(); 
            // Code that binds to this result reads the table and column names set here, so
            // renaming them changes what callers see.
            DataTable oTable = new DataTable("Attachment");

            DataColumn column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "AttachDate";
            column.AutoIncrement = false;
            column.Caption = "Date/Time";
            column.ReadOnly = false;
            column.Unique = false;
            oTable.Columns.Add(column);

            column = new System.Data.DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "FileName";
            column.AutoIncrement = false;
            column.Caption = "File";
            // ReadOnly blocks changes only once a row is in the table, so the loop can still set
            // FileName on each new row before Rows.Add.
            column.ReadOnly = true;
            column.Unique = false;
            oTable.Columns.Add(column);

            ds.Tables.Add(oTable);

            // A non-numeric id still returns the empty two-column table, so callers binding to
            // "AttachDate" and "FileName" get the schema with no rows.
            if (!LayUtil.IsNumeric(strId))
                return (ds);

            if (Directory.Exists(attallfolder))
            {
                DirectoryInfo oDir = new DirectoryInfo(attallfolder);

                // Only top-level files are listed, in the order the file system returns them; no
                // sort is applied here.
                foreach (FileInfo oFile in oDir.GetFiles())
                {
                    DataRow oItem = oTable.NewRow();
                    // Stored as text in the server's local time and current culture format, not as
                    // a DateTime, so sorting this column sorts strings.
                    oItem["AttachDate"] = oFile.LastWriteTime.ToString();
                    oItem["FileName"] = oFile.Name;
                    oTable.Rows.Add(oItem);
                }
            }

            return (ds);
        }
        catch
        {
            // Unlike the bad-id case, a failure here returns null and not an empty table.
            return (null);
        }        
    }


    static public string GetChangeFileFullPath(string strId, string strFile)
    {
        // Guards the path the same way as the counting and listing methods; "" means no usable
        // path.
        if (!LayUtil.IsNumeric(strId))
            return ("");

        // Mapped only after the numeric check, so a non-numeric id never reaches MapPath here.
        string attallfolder = HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder + strId);
        try
        {
            // Side effect: asking for a file's path creates the change's attachment folder if it
            // is missing.
            if (!Directory.Exists(attallfolder))
                Directory.CreateDirectory(attallfolder);

            // The file itself is not required to exist; this only builds and bounds the path.
            return (GetFileInFolder(attallfolder, strFile));
        }
        catch
        {
            return ("");
        }
    }


    /// <summary>
    /// Deletes one attachment. An invalid id, a path outside the folder and any file-system error
    /// all end silently, so the caller cannot tell whether anything was deleted.
    /// </summary>
    static public void DelChangeFile(string strId, string strFile)
    {
        if (!LayUtil.IsNumeric(strId))
            return;

        string attallfolder = HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder + strId);
        try
        {
            // The folder is created even on the delete path, so a delete for a change with no
            // folder leaves an empty folder behind.
            if (!Directory.Exists(attallfolder))
                Directory.CreateDirectory(attallfolder);

            // File.Delete does not throw when the file is missing, so deleting a name that does
            // not exist inside the folder ends quietly.
            string strPath = GetFileInFolder(attallfolder, strFile);
            // An empty path means the name pointed outside the change folder, so nothing is
            // deleted.
            if (strPath != "")
                File.Delete(strPath);
        }
        catch
        { }         
    }


    /// <summary>
    /// Maps a file name to a full path inside strFolder. Returns "" when the result would fall
    /// outside that folder; both callers treat "" as "no file".
    /// </summary>
    private static string GetFileInFolder(string strFolder, string strFile)
    {
        // Normalises the folder to a full path with exactly one trailing separator. Without that
        // separator, a folder "12" would also accept a sibling such as "123\x" as inside it,
        // because the prefix check below is a plain string test.
        string strBase = Path.GetFullPath(strFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // Path.Combine followed by GetFullPath resolves any ".." segments in the file name. If the
        // file name is rooted, it replaces the base entirely. Either way the result must still
        // pass the prefix test below.
        string strPath = Path.GetFullPath(Path.Combine(strBase, strFile));
        // Only paths under the change's own folder are returned. For example, with base
        // C:\site\att\12\, the file "..\13\a.txt" resolves to C:\site\att\13\a.txt and yields "".
        // The comparison ignores case because Windows paths do.
        if (!strPath.StartsWith(strBase, StringComparison.OrdinalIgnoreCase))
            return ("");

        // The returned path is the normalised full path, with any "." and ".." segments already
        // resolved.
        return (strPath);
    }


    static public DataSet GetChangeCallback(string strId)
    {
        // All callbacks of the change, newest callback id first.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM callback WHERE sys_change_id=@strId ORDER BY sys_callback_id DESC";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// Rewrites every stored column of one callback, including the change it belongs to, so the
    /// caller must pass all current values, not only those that changed. The row is found by
    /// callback id, and an unknown id updates nothing.
    /// </summary>
    static public bool UpdCallback(string strId, string strChangeId, DateTime dtCallback, string strNote, string strUser, bool bReminder, string strIntvl)
    {
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE callback SET sys_change_id=@strChangeId, sys_callback_datetime=@dtCallback," +
                                 "sys_callback_note=@strNote, sys_username=@strUser, sys_EnableReminder=@EnableReminder, sys_ReminderInterval=@ReminderInterval WHERE sys_callback_id=@strId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@dtCallback";
        oPrm1.Direction = ParameterDirection.Input;
        // Sent as a typed DateTime, so no culture parsing happens here, unlike the string dates in
        // UpdApprvlStateDate.
        oPrm1.Value = dtCallback;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strNote";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strNote;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@EnableReminder";
        oPrm1.Direction = ParameterDirection.Input;

        // The reminder flag is stored as the text "1" or "0".
        if (bReminder)
            oPrm1.Value = "1";
        else
            oPrm1.Value = "0";

        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@ReminderInterval";
        oPrm1.Direction = ParameterDirection.Input;
        // The interval goes in as the string given; any conversion to a number is left to SQL
        // Server.
        oPrm1.Value = strIntvl;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// Inserts a callback with the same column set that UpdCallback writes. The new callback id is
    /// not read back; only RunSqlCmd's result is returned.
    /// </summary>
    static public bool InsCallback(string strChangeId, DateTime dtCallback, string strNote, string strUser, bool bReminder, string strIntvl)
    {
        SqlCommand oCmdInsert = new SqlCommand();
        oCmdInsert.CommandText = "INSERT INTO callback(sys_change_id, sys_callback_datetime,sys_callback_note, sys_username, sys_EnableReminder, sys_ReminderInterval) VALUES(@strChangeId,@dtCallback,@strNote,@strUser,@EnableReminder,@ReminderInterval)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@dtCallback";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = dtCallback;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strNote";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strNote;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@EnableReminder";
        oPrm1.Direction = ParameterDirection.Input;

        // Same "1"/"0" encoding as in UpdCallback.
        if (bReminder)
            oPrm1.Value = "1";
        else
            oPrm1.Value = "0";

        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@ReminderInterval";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strIntvl;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }

    /// <summary>
    /// Deletes by callback id alone and does not check which change the callback belongs to.
    /// </summary>
    static public bool DeleteCallback(string strId)
    {
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM callback WHERE sys_callback_id=@strId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// Returns the change's comments that this user may see: a comment without an analysis group is
    /// visible to everyone, and a grouped one only to members of that group through useranalgroup.
    /// Rows come newest comment date first, each with the readby column.
    /// </summary>
    static public DataSet GetCommentByChangeIdWithGrpRes(string strId, string strUser)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // readby holds the user's name if that user has viewed the comment, otherwise NULL. TOP 1
        // keeps a duplicate view record from producing two values.
        oCmdSelect.CommandText = "SELECT comments.*, " +
                                 "(SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] " +
                                 "FROM comments WHERE (sys_analgroup IS NULL OR sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) " +
                                 "AND sys_change_id=@strId ORDER BY sys_commentdate desc";
        // @strUser appears twice in the SQL, in the readby subquery and in the group filter, and
        // this one parameter fills both.
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// Same readby column as GetCommentByChangeIdWithGrpRes but without the group filter, so every
    /// comment of the change comes back whatever its group.
    /// </summary>
    static public DataSet GetCommentByChangeIdUser(string strId, string strUser)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT comments.*, " +
                                 "(SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] " +
                                 "FROM comments WHERE sys_change_id=@strId ORDER BY sys_commentdate desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    // Returns the new comment's id, or "" when the insert fails.
    static public string InsComment(string strChangeId, DateTime dt, string strSubject, string strComment, string strUserAuthor
                                  , string strEUserAuthor, string strResGrp, string strVisibleEuser)
    {
        SqlCommand oCmdInsert = new SqlCommand();
        // The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the identity returned is the
        // one made by this insert in this scope, not one made by a trigger or another session.
        oCmdInsert.CommandText = "INSERT INTO [comments] (sys_change_id, sys_commentdate, sys_commentsubject, sys_comment,sys_comment_user,sys_comment_euser, sys_analgroup, sys_visible_euser) " +
                                 "VALUES (@sys_change_id, @sys_commentdate, @sys_commentsubject, @sys_comment,@sys_comment_user, @sys_comment_euser, @sys_analgroup, @sys_visible_euser); SELECT SCOPE_IDENTITY()";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_change_id";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_commentdate";
        oPrm1.Direction = ParameterDirection.Input;
        // The comment date is the caller's DateTime, sent typed; the database clock is not used.
        oPrm1.Value = dt;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_commentsubject";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strSubject;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strComment;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_user";
        oPrm1.Direction = ParameterDirection.Input;
        // An empty author is stored as NULL rather than "", so "no author" has a single
        // representation. The same rule applies to the end-user author and the group below.
        if (strUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strUserAuthor;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_euser";
        oPrm1.Direction = ParameterDirection.Input;
        if (strEUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strEUserAuthor;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_analgroup";
        oPrm1.Direction = ParameterDirection.Input;
        if (strResGrp == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strResGrp;
        oCmdInsert.Parameters.Add(oPrm1);
        // Passed as given, with no conversion of an empty string to NULL, unlike the three fields
        // above.
        oCmdInsert.Parameters.AddWithValue("@sys_visible_euser", strVisibleEuser);

        // ExecuteScalar yields the first column of the first row, which is the new id.
        // Convert.ToString turns null or DBNull into "" and a numeric id such as 57 into "57".
        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(oCmdInsert));
    }


    // As InsComment, it returns the new comment's id, or "" when the insert fails.
    static public string InsCommentAdditionalNotify(string strChangeId, DateTime dt, string strSubject, string strComment, string strUserAuthor
                                  , string strEUserAuthor, string strResGrp, string strVisibleEuser, string strNotifyEmail)
    {
        SqlCommand oCmdInsert = new SqlCommand();
        // The same two-statement batch as InsComment with sys_additionalEmail added, so the new id
        // comes back the same way.
        oCmdInsert.CommandText = "INSERT INTO [comments] (sys_change_id, sys_commentdate, sys_commentsubject, sys_comment,sys_comment_user,sys_comment_euser, sys_analgroup, sys_visible_euser,sys_additionalEmail) " +
                                 "VALUES (@sys_change_id, @sys_commentdate, @sys_commentsubject, @sys_comment,@sys_comment_user, @sys_comment_euser, @sys_analgroup, @sys_visible_euser,@sys_additionalEmail); SELECT SCOPE_IDENTITY()";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_change_id";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_commentdate";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = dt;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_commentsubject";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strSubject;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strComment;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_user";
        oPrm1.Direction = ParameterDirection.Input;
        if (strUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strUserAuthor;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_euser";
        oPrm1.Direction = ParameterDirection.Input;
        if (strEUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strEUserAuthor;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_analgroup";
        oPrm1.Direction = ParameterDirection.Input;
        if (strResGrp == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strResGrp;
        oCmdInsert.Parameters.Add(oPrm1);
        // Same rule as InsComment; only sys_additionalEmail is added.
        oCmdInsert.Parameters.AddWithValue("@sys_visible_euser", strVisibleEuser);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_additionalEmail";
        oPrm1.Direction = ParameterDirection.Input;
        // The additional notification address is stored exactly as given, including "".
        oPrm1.Value = strNotifyEmail;
        oCmdInsert.Parameters.Add(oPrm1);

        // Converted as in InsComment, so an empty result becomes "".
        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(oCmdInsert));
    }

    /// <summary>
    /// Rewrites the subject, body, authors, group and visibility of one comment found by its id.
    /// The comment date and its change are not in the SET list, so they keep their stored values.
    /// </summary>
    static public bool UpdComment(string strId, string strChangeId, DateTime dt, string strSubject, string strComment, string strUserAuthor
                                  , string strEUserAuthor, string strResGrp, string strVisibleEuser)
    {
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE [comments] SET sys_commentsubject=@sys_commentsubject, sys_comment=@sys_comment, sys_comment_user=@sys_comment_user, sys_comment_euser=@sys_comment_euser, sys_analgroup=@sys_analgroup," +
                                 "sys_visible_euser=@sys_visible_euser WHERE sys_comment_id=@sys_comment_id";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_id";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_commentsubject";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strSubject;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strComment;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_user";
        oPrm1.Direction = ParameterDirection.Input;
        // Empty authors and groups become NULL exactly as on insert, so updating with "" clears
        // the stored value.
        if (strUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strUserAuthor;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_euser";
        oPrm1.Direction = ParameterDirection.Input;
        if (strEUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strEUserAuthor;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_analgroup";
        oPrm1.Direction = ParameterDirection.Input;
        if (strResGrp == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strResGrp;
        oCmdUpdate.Parameters.Add(oPrm1);
        // Passed as given, as on insert, so no empty-to-NULL conversion happens for this field.
        oCmdUpdate.Parameters.AddWithValue("@sys_visible_euser", strVisibleEuser);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// As UpdComment, plus sys_additionalEmail.
    /// </summary>
    static public bool UpdCommentAdditionalNotify(string strId, string strChangeId, DateTime dt, string strSubject, string strComment, string strUserAuthor
                                  , string strEUserAuthor, string strResGrp, string strVisibleEuser, string strNotifyEmail)
    {
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE [comments] SET sys_commentsubject=@sys_commentsubject, sys_comment=@sys_comment, sys_comment_user=@sys_comment_user, sys_comment_euser=@sys_comment_euser, sys_analgroup=@sys_analgroup," +
                                 "sys_visible_euser=@sys_visible_euser,sys_additionalEmail=@sys_additionalEmail WHERE sys_comment_id=@sys_comment_id";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_id";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_commentsubject";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strSubject;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strComment;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_user";
        oPrm1.Direction = ParameterDirection.Input;
        if (strUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strUserAuthor;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_comment_euser";
        oPrm1.Direction = ParameterDirection.Input;
        if (strEUserAuthor == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strEUserAuthor;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_analgroup";
        oPrm1.Direction = ParameterDirection.Input;
        if (strResGrp == "")
            oPrm1.Value = DBNull.Value;
        else
            oPrm1.Value = strResGrp;
        oCmdUpdate.Parameters.Add(oPrm1);
        oCmdUpdate.Parameters.AddWithValue("@sys_visible_euser", strVisibleEuser);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_additionalEmail";
        oPrm1.Direction = ParameterDirection.Input;
        // The address overwrites the stored one as given, so passing "" stores an empty address
        // and does not keep the old one.
        oPrm1.Value = strNotifyEmail;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// Looks up one comment by its id together with the request it belongs to. An existing comment
    /// id gives one row, with the comment's columns first; an unknown id gives none.
    /// </summary>
    static public DataSet GetReqCommFullInfo(string strId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // RIGHT JOIN keeps the comment even when it belongs to no request, for example a change
        // comment; the request columns are then NULL.
        oCmdSelect.CommandText = "SELECT [comments].*, [request].* FROM [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id WHERE [comments].sys_comment_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// The bare change row, without the status and count columns that GetChangeFullInfoById adds.
    /// </summary>
    static public DataSet GetChangeById(string strId) // DataSet
    {
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM [change] WHERE sys_change_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// Finds changes through the assetsaffected rows written by InsAssets, matching on the asset id
    /// column; each row carries the assetsaffected columns first, then the change columns, highest
    /// change id first.
    /// </summary>
    static public DataSet GetChgByAsset(string strAsset)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // A change that affects the asset once appears once per matching assetsaffected row.
        oCmdSelect.CommandText = "SELECT * FROM [assetsaffected] INNER JOIN [change] ON [assetsaffected].sys_change_id=[change].sys_change_id WHERE [assetsaffected].sys_asset_id=@strAsset ORDER BY [change].sys_change_id desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strAsset";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strAsset;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// Sets the assignee and the CAB group together in one statement. Both are written as given, so
    /// "" is stored as an empty string and not as NULL, unlike the author fields of the comment
    /// methods.
    /// </summary>
    static public bool SetChangeAssignment(string strUser, string strGrp, string strChangeId)
    {
       SqlCommand oCmdUpdate = new SqlCommand();
       oCmdUpdate.CommandText = "UPDATE change SET sys_assignedto=@strUser, sys_assignedtocabgroup=@strGrp WHERE sys_change_id=@strChangeId";
       oCmdUpdate.CommandType = CommandType.Text;
       SqlParameter oPrm1 = new SqlParameter();
       oPrm1.ParameterName = "@strChangeId";
       oPrm1.Direction = ParameterDirection.Input;
       oPrm1.Value = strChangeId;
       oCmdUpdate.Parameters.Add(oPrm1);
       oPrm1 = new SqlParameter();
       oPrm1.ParameterName = "@strUser";
       oPrm1.Direction = ParameterDirection.Input;
       oPrm1.Value = strUser;
       oCmdUpdate.Parameters.Add(oPrm1);
       oPrm1 = new SqlParameter();
       oPrm1.ParameterName = "@strGrp";
       oPrm1.Direction = ParameterDirection.Input;
       oPrm1.Value = strGrp;
       oCmdUpdate.Parameters.Add(oPrm1);
        
       return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }

    /// <summary>
    /// Lists the requests linked to the change, highest request id first. Only link rows whose
    /// request id matches a request row survive the INNER JOIN, and a request linked twice appears
    /// twice.
    /// </summary>
    static public DataSet GetLinkedRequest(string strChangeId)
    {   
      SqlCommand oCmdSelect = new SqlCommand();
      oCmdSelect.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [request] on [request].sys_request_id=[req_problem_change].sys_request_id WHERE sys_change_id=@strChangeId ORDER BY [req_problem_change].sys_request_id desc ";
      oCmdSelect.CommandType = CommandType.Text;
      SqlParameter oPrm1 = new SqlParameter();
      oPrm1.ParameterName = "@strChangeId";
      oPrm1.Direction = ParameterDirection.Input;
      oPrm1.Value = strChangeId;
      oCmdSelect.Parameters.Add(oPrm1);

      return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// The problem counterpart of GetLinkedRequest: only link rows whose problem id matches a
    /// problem row are returned, highest problem id first.
    /// </summary>
    static public DataSet GetLinkedProblem(string strChangeId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [problem] on [problem].sys_problem_id=[req_problem_change].sys_problem_id WHERE sys_change_id=@strChangeId ORDER BY [req_problem_change].sys_problem_id desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// Each call inserts a new link row; nothing here prevents linking the same request twice.
    /// </summary>
    static public bool LinkChange2Req(string strChangeId, string strReqId)
    {
        SqlCommand oCmdInsert = new SqlCommand();
        // The problem column is not written, so the row ties only this request to the change;
        // GetLinkChanges4Req counts such rows in LinkedReq, and a second link raises that count to
        // 2.
        oCmdInsert.CommandText = "INSERT INTO [req_problem_change](sys_request_id,sys_change_id) VALUES(@strReqId, @strChangeId)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strReqId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strReqId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }

    
    /// <summary>
    /// Removes every link row for this request and change pair, including duplicates.
    /// </summary>
    static public bool DeLinkChange2Req(string strChangeId, string strReqId)
    {
        SqlCommand oCmdDelete = new SqlCommand();
        // The filter needs both ids to match, so problem links of the same change are untouched.
        oCmdDelete.CommandText = "DELETE FROM [req_problem_change] WHERE sys_request_id=@strReqId AND sys_change_id=@strChangeId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strReqId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strReqId;
        oCmdDelete.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }


    /// <summary>
    /// Writes the problem id only; the request column of the new row is left unset.
    /// </summary>
    static public bool LinkChange2Problem(string strChangeId, string strProblemId)
    {
        SqlCommand oCmdInsert = new SqlCommand();
        // Each call adds a row, so GetLinkChanges4Problem's LinkedProblem count goes up by one for
        // each duplicate link.
        oCmdInsert.CommandText = "INSERT INTO [req_problem_change](sys_problem_id,sys_change_id) VALUES(@strProblemId, @strChangeId)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strProblemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strProblemId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }


    /// <summary>
    /// Deletes every row that pairs this problem with this change, duplicates included; request
    /// links of the change are not affected.
    /// </summary>
    static public bool DeLinkChange2Problem(string strChangeId, string strProblemId)
    {
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM [req_problem_change] WHERE sys_problem_id=@strProblemId AND sys_change_id=@strChangeId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strProblemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strProblemId;
        oCmdDelete.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// Writes only the status id. It does not check that the id exists in changestatus, and it
    /// writes no audit row and no suspend row; those are separate calls in this class.
    /// </summary>
    static public bool UpdChangeStatus(string strChangeId, string strNewStatus)
    {
        SqlCommand oCmdInsert = new SqlCommand();
        oCmdInsert.CommandText = "UPDATE change SET sys_change_status=@strNewStatus WHERE sys_change_id=@strChangeId";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChangeId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChangeId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strNewStatus";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strNewStatus;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }


    /// <summary>
    /// Returns the user name and email of each enabled member of one CAB group; a NULL sys_disabled
    /// or any value other than 1 counts as enabled.
    /// </summary>
    static public DataSet GetCabGrpEmail(string strCabGrp)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // Only enabled members of the group are returned.
        oCmdSelect.CommandText = "SELECT [user].sys_username, [user].sys_email FROM [user] INNER JOIN ([cab] INNER JOIN usercab ON [cab].[sys_cab] = usercab.[sys_cab]) ON [user].sys_username = usercab.sys_username WHERE [cab].[sys_cab]=@strGrpId AND ([user].sys_disabled IS NULL OR [user].sys_disabled <> 1)";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strGrpId";
        oPrm1.Direction = ParameterDirection.Input;
        // An empty group becomes NULL, and "= NULL" matches no row, so the result is empty.
        if (strCabGrp != "")
            oPrm1.Value = strCabGrp;
        else
            oPrm1.Value = DBNull.Value;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// 从邮件copy附件到工单附件文件夹
    /// </summary>
    /// <param name="strMailId"></param>
    /// <param name="strChangeId"></param>
    /// <returns></returns>
    static public bool CopyAttachFrmMail(string strMailId, string strChangeId)
    {
        // Copies a mail's attachment files into the change's attachment folder, creating it when
        // missing. True comes back when there was nothing to copy and also when single files
        // failed, since those failures are only logged; false comes only from an error outside the
        // per-file copy.
        string chgattachfolder = HostingEnvironment.MapPath(DataCommon.ChangeAttachFolder + strChangeId);
        string mailattchfolder = HostingEnvironment.MapPath(DataCommon.MailInFolder + strMailId);

        try
        {
            // No mail folder means the mail had no attachments, so there is nothing to copy.
            if (!Directory.Exists(mailattchfolder))
                return (true);

            string[] rgDir = Directory.GetDirectories(mailattchfolder);
            if (!Directory.Exists(chgattachfolder))
                Directory.CreateDirectory(chgattachfolder);
            
            System.IO.DirectoryInfo CmdDir = new DirectoryInfo(mailattchfolder);
            DirectoryInfo[] rgSub = CmdDir.GetDirectories();
            // FullName gives the folder's full path in the same form that each oFile.FullName
            // begins with, which is what lets the Replace below swap the folder prefix.
            string BaseFolder = CmdDir.FullName;

            // Only top-level files are copied; subfolders of the mail folder are ignored.
            FileInfo[] rgFiles = CmdDir.GetFiles();
            foreach (FileInfo oFile in rgFiles)
            {
                string strFileName = oFile.FullName; // 源文件名
                string strExtend = oFile.Extension.TrimStart('.').ToLower();  // 扩展名

                // Files with these extensions are never copied. The check uses the lower-cased
                // extension without its dot, so "Setup.EXE" is skipped too.
                if ((strExtend == "dll") || (strExtend == "hta") || (strExtend == "exe") || (strExtend == "vbs") || (strExtend == "asp") || (strExtend == "aspx") || (strExtend == "js")
                    || (strExtend == "ashx") || (strExtend == "asmx") || (strExtend == "asa") || (strExtend == "cer") || (strExtend == "cdx") || (strExtend == "ascx")
                    || (strExtend == "master") || (strExtend == "axd") || (strExtend == "svc") || (strExtend == "soap") || (strExtend == "rem") || (strExtend == "config")
                    || (strExtend == "cshtml") || (strExtend == "vbhtml") || (strExtend == "shtml") || (strExtend == "shtm") || (strExtend == "stm") || (strExtend == "asax"))
                    continue; // 危险文件不备份

                // Swaps the mail folder prefix for the change folder. For example,
                // ...\mailin\7\a.pdf becomes ...\change\12\a.pdf, keeping the file name.
                string strTargetFile = strFileName.Replace(BaseFolder, chgattachfolder);
                try
                {
                    // Does not overwrite. A file already present under that name throws, is logged
                    // below, and the loop goes on with the next file.
                    oFile.CopyTo(strTargetFile, false);
                }
                catch (Exception es)
                {
                    // The log entry holds only the exception message, not the file name, and the
                    // loop goes on with the next file.
                    LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", es.Message, DateTime.Now);             
                }
            }
        }
        catch (Exception ex)
        {
            // Reached for failures outside the per-file copy, such as the target folder not being
            // creatable.
            LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", ex.Message, DateTime.Now);             
            return false;
        }

        return (true);
    }


    /// <summary>
    /// Returns the command without running it; the caller executes it and reads change.* plus the
    /// aliased status and person name columns.
    /// </summary>
    static public SqlCommand GetChgMailCmd(string strChgId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // The LEFT JOINs keep the change when the requester, the assignee or the status has no
        // matching row; those name columns then come back NULL.
        oCmdSelect.CommandText = "SELECT change.*, changestatus.sys_change_status AS changestatusname, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname FROM [change] left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username left join changestatus on change.sys_change_status=changestatus.sys_change_status_id WHERE sys_change_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);
        return (oCmdSelect);
    }

    /// <summary>
    /// Same query as the single-argument overload, adding the approver's forename and surname as
    /// Approver_forename and Approver_surname.
    /// </summary>
    static public SqlCommand GetChgMailCmd(string strChgId, string strApprover)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // The approver table is cross-joined and filtered by user name, so an unknown approver
        // makes the whole query return no row, even though the change exists.
        oCmdSelect.CommandText = "SELECT change.*, [Approver].sys_forename AS Approver_forename, [Approver].sys_surname AS Approver_surname, changestatus.sys_change_status AS changestatusname, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname FROM [user] as [Approver], [change] left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username left join changestatus on change.sys_change_status=changestatus.sys_change_status_id WHERE sys_change_id=@strId AND [Approver].sys_username=@strApprover";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strApprover";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strApprover;
        oCmdSelect.Parameters.Add(oPrm1);

        return (oCmdSelect);
    }

    /// <summary>
    /// Returns the command without running it. Because change.*, comments.* and euser.* are all
    /// selected, names shared between tables repeat, and the explicit aliases such as
    /// sys_euser_email give the caller distinct names to read.
    /// </summary>
    static public SqlCommand GetChgCommentsMailCmd(string strCommentId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // RIGHT JOIN from comments: the comment row is returned even if its change is missing. The
        // end-user columns come from the change's end user, not from the comment's author.
        oCmdSelect.CommandText = "SELECT change.*,[comments].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname, euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [euser].*  FROM [change] RIGHT JOIN [comments] ON [change].sys_change_id = [comments].sys_change_id left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username LEFT JOIN [euser] ON [euser].sys_eusername=[change].sys_eusername WHERE [comments].sys_comment_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strCommentId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (oCmdSelect);
    }

    /// <summary>
    /// Returns the command without running it; the recipient's names come back as sys_user_forename
    /// and sys_user_surname.
    /// </summary>
    static public SqlCommand GetChgCommentsMailCmd4AddtionalUser(string strCommentId, string strUserEmail)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // The user is matched by email through a cross join. No user with that email gives no row;
        // several users sharing it give one row each.
        oCmdSelect.CommandText = "SELECT [user].sys_forename AS sys_user_forename, [user].sys_surname AS sys_user_surname, change.*,[comments].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname FROM [user], [change] RIGHT JOIN [comments] ON [change].sys_change_id = [comments].sys_change_id left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username WHERE [comments].sys_comment_id=@strId AND [user].sys_email=@strUserEmail";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strCommentId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUserEmail";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUserEmail;
        oCmdSelect.Parameters.Add(oPrm1);

        return (oCmdSelect);
    }

    /// <summary>
    /// Returns the command without running it; the recipient's names come back as
    /// sys_euser_forename and sys_euser_surname, the same aliases GetChgCommentsMailCmd uses for
    /// the change's end user.
    /// </summary>
    static public SqlCommand GetChgCommentsMailCmd4AddtionalEndUser(string strCommentId, string strEndUserEmail)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // Same as the user variant, but the recipient is looked up among end users by email.
        oCmdSelect.CommandText = "SELECT [euser].sys_forename AS sys_euser_forename, [euser].sys_surname AS sys_euser_surname, change.*,[comments].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname FROM [euser], [change] RIGHT JOIN [comments] ON [change].sys_change_id = [comments].sys_change_id left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username WHERE [comments].sys_comment_id=@strId AND [euser].sys_email=@strEndUserEmail";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strCommentId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strEndUserEmail";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strEndUserEmail;
        oCmdSelect.Parameters.Add(oPrm1);

        return (oCmdSelect);
    }


    /// <summary>
    /// Returns the command without running it, for one task with its change and the names of the
    /// change's requester and assignee.
    /// </summary>
    static public SqlCommand GetChgActionMailCmd(string strActionId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // RIGHT JOIN keeps the task row even if its change no longer exists.
        oCmdSelect.CommandText = "SELECT change.*, [action].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [requestedbyuser].sys_forename as sys_requestedby_forename, [requestedbyuser].sys_surname as sys_requestedby_surname FROM [change] RIGHT JOIN [action] ON [change].sys_change_id = [action].sys_change_id left join [user] as requestedbyuser on change.sys_requestedby=[requestedbyuser].sys_username left join [user] as assignedtouser on change.sys_assignedto=[assignedtouser].sys_username WHERE [action].sys_action_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strActionId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (oCmdSelect);
    }


    /// <summary>
    /// 获取用户当前工单,指定的用户是assignedto的工单
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    static public DataSet GetUserOpenChange(string strUser)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // Open means the status is not flagged closed (suspend value 2), matching GetOpenStatus.
        oCmdSelect.CommandText = "SELECT * FROM change WHERE sys_assignedto=@strUser AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        // Matches sys_assignedto exactly, so a change assigned to a group with no user name set is
        // not included.
        oPrm1.Value = strUser;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 获取用户当前工单数(CAB模块)指定的用户是assignedto的工单
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    static public int GetUserOpenChangeCnt(string strUser)
    {
        // Counts the rows of GetUserOpenChange; a null or table-less result gives 0.
        DataSet ds = GetUserOpenChange(strUser);

        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }


    /// <summary>
    /// 处理中正等待审批的工单: changeapproval中记录符合:
    ///   SELECT * FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) AND sys_change_id IN 
    ///   (SELECT sys_change_id FROM changeapproval WHERE sys_username="admin" AND sys_approval_state=1)
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    static public DataSet GetUserOpenChangeAppr(string strUser)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // Lists open changes on which this user has an approval in state 1, the state that
        // InsChgApprover stamps with a request time.
        oCmdSelect.CommandText = "SELECT * FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) " +
                                 "AND sys_change_id IN (SELECT sys_change_id FROM changeapproval WHERE sys_username=@strUser AND sys_approval_state=@Requested)";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@Requested";
        oPrm1.Direction = ParameterDirection.Input;
        // Passed as text; SQL Server converts it to the column's type when comparing.
        oPrm1.Value = LayUtil.idChgApprvState_Requested;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 获取用户当前工单数(CAB模块) 指定的用户是approver的工单
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    static public int GetUserOpenChangeApprCnt(string strUser)
    {
        // The IN subquery does not multiply rows, so a change with two requested approvals for the
        // same user still counts once.
        DataSet ds = GetUserOpenChangeAppr(strUser);
        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }



    /// <summary>
    /// 获取未关闭工单
    /// </summary>
    /// <returns></returns>
    static public DataSet GetOpenChg()
    {
        // Open changes for all users, highest id first; GetOpenChgCnt counts these rows.
        return (LayUtilDA.GetDSSQL("SELECT * FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) ORDER BY sys_change_id desc"));
    }

    /// <summary>
    /// 获取未关闭工单数
    /// </summary>
    /// <returns></returns>
    static public int GetOpenChgCnt()
    {
        DataSet ds = GetOpenChg();
        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }


    /// <summary>
    /// Counts the changes whose start date falls in the given range. The caller picks the range,
    /// for example Monday 00:00 to Sunday 23:59:59 for one week.
    /// </summary>
    static public int GetThisWkChgCnt(DateTime dtStart, DateTime dtEnd)
    {
        DataSet ds = GetThisWkChg(dtStart, dtEnd);

        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }

    static public DataSet GetThisWkChg(DateTime dtStart, DateTime dtEnd)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // BETWEEN includes both ends, so a start date exactly at dtEnd counts. Rows with a NULL
        // start date never match.
        oCmdSelect.CommandText = "SELECT * FROM change WHERE sys_startdate BETWEEN @dtStart AND @dtEnd";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@dtStart";
        oPrm1.Direction = ParameterDirection.Input;
        // Both bounds are typed DateTime values, so the time part matters: with dtEnd at midnight,
        // a change starting at 09:00 on that day is outside the range.
        oPrm1.Value = dtStart;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@dtEnd";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = dtEnd;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 获取延期的变更数
    /// </summary>
    /// <returns></returns>
    static public int GetODChgCnt()
    {
        // Counts the rows of GetODChg; a null or table-less result gives 0.
        DataSet ds = GetODChg();
        if ((ds != null) && (ds.Tables.Count > 0))
            return (ds.Tables[0].Rows.Count);
        else
            return (0);
    }

    /// <summary>
    /// 获取延期的变更
    /// </summary>
    /// <returns></returns>
    static public DataSet GetODChg()
    {
        // Compared against the database server's clock, not the web server's. Changes with no
        // finish date are never counted as overdue.
        return (LayUtilDA.GetDSSQL("SELECT * FROM change WHERE (GetDATE()>sys_finishdate) AND (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))"));
    }


    /// <summary>
    /// 获取工单的审批列表
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public DataSet GetChangeApproval(string strId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // In ascending id order, which is the order the approvers were added.
        oCmdSelect.CommandText = "SELECT * FROM changeapproval WHERE sys_change_id=@strId ORDER BY sys_changeapproval_id ASC";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// Keyed on the approval's own id, not the change id, so it returns at most the rows carrying
    /// that id.
    /// </summary>
    static public DataSet GetChangeApprovalById(string strId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM changeapproval WHERE sys_changeapproval_id=@strId ORDER BY sys_changeapproval_id DESC";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }



    /// <summary>
    /// 检查Change的审批中是否已经存在该用户，是否该提示添加
    /// </summary>
    /// <param name="strChgId"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    static public bool CheckUserInApproval(string strChgId, string strUser)
    {
        // True when the user already has any approval row on the change, in any state.
        // InsChgApprover makes no such check, so this is the only guard against adding the same
        // approver twice.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM changeapproval WHERE sys_change_id=@strId AND sys_username=@strUser";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdSelect.Parameters.Add(oPrm1);

        DataSet ds = LayUtilDA.GetDSCMD(oCmdSelect);
        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            return (true);
        else
            return (false);
    }


    /// <summary>
    /// 将用户插入到Change的Approval列，默认状态为0(不需要关心DependsOn)
    /// </summary>
    /// <param name="strChgId"></param>
    /// <param name="strUser"></param>
    /// <param name="strGrp"></param>
    /// <returns></returns>
    static public bool InsChgApprover(string strChgId, string strUser, string strGrp)
    {
        // Adds an approver in the not-yet-requested state with no request time; an empty group is
        // stored as NULL. The new approval id is not returned, and GetChgApprovalMaxId reads the
        // highest id afterwards.
        SqlCommand oCmdInsert = new SqlCommand();
        oCmdInsert.CommandText = "INSERT INTO changeapproval(sys_change_id, sys_username,sys_cab, sys_approval_state) VALUES(@strId,@strUser,@strCab,@strState)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strCab";
        oPrm1.Direction = ParameterDirection.Input;
        if (strGrp != "")
            oPrm1.Value = strGrp;
        else
            oPrm1.Value = DBNull.Value;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strState";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = LayUtil.idChgApprvState_NotYetReq;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }

    /// <summary>
    /// 将用户插入到Change的Approval列，自定义状态，状态为1时记录请求时间
    /// </summary>
    /// <param name="strChgId"></param>
    /// <param name="strUser"></param>
    /// <param name="strGrp"></param>
    /// <param name="strState"></param>
    /// <returns></returns>
    static public bool InsChgApprover(string strChgId, string strUser, string strGrp, string strState)
    {
        // strState is stored as given; only the request time written below depends on it.
        SqlCommand oCmdInsert = new SqlCommand();
        oCmdInsert.CommandText = "INSERT INTO changeapproval(sys_change_id, sys_username,sys_cab, sys_approval_state, sys_approval_requested) VALUES(@strId,@strUser,@strCab,@strState,@sys_approval_requested)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strUser";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strUser;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strCab";
        oPrm1.Direction = ParameterDirection.Input;
        if (strGrp != "")
            oPrm1.Value = strGrp;
        else
            oPrm1.Value = DBNull.Value;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strState";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strState;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_approval_requested";
        oPrm1.Direction = ParameterDirection.Input;
        // Only state "1" records when the approval was requested; any other state leaves that time
        // NULL.
        if (strState == LayUtil.idChgApprvState_Requested)
            oPrm1.Value = DateTime.Now;
        else
            oPrm1.Value = DBNull.Value;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }

    /// <summary>
    /// 删除审批项的全部依赖关系
    /// </summary>
    /// <param name="strId"></param>
    static public void DeleteApproverDep(string strId)
    {
        // Removes the approval's dependency rows in both directions: first those where it waits on
        // another approval, then those where another approval waits on it.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM changeapprovaldepend WHERE sys_changeapproval_id=@strId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdDelete.Parameters.Add(oPrm1);
        // The result of the first delete is not checked; the method reports nothing either way.
        LayUtilDA.RunSqlCmd(oCmdDelete);
        oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM changeapprovaldepend WHERE sys_changeapprovaldependson_id=@strId";
        oCmdDelete.CommandType = CommandType.Text;
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdDelete.Parameters.Add(oPrm1);
        LayUtilDA.RunSqlCmd(oCmdDelete);
    }

    
    /// <summary>
    /// 删除审批项
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public bool DeleteApprover(string strId)
    {
        // Deletes only the approval row; its dependency rows stay unless DeleteApproverDep is
        // called for the same id.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM changeapproval WHERE sys_changeapproval_id=@strId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdDelete.Parameters.Add(oPrm1);
        
        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }


    /// <summary>
    /// 更新审批的结论
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strCommt"></param>
    /// <returns></returns>
    static public bool UpdChgApprovalCommt(string strId, string strCommt)
    {
        // Overwrites the approval's comment with the text given; "" stores an empty comment, not
        // NULL.
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE changeapproval SET sys_approval_commment=@strCommt WHERE sys_changeapproval_id=@strId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strCommt";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strCommt;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }

    /// <summary>
    /// 更新审批的状态
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strState"></param>
    /// <returns></returns>
    static public bool UpdChgApprovalState(string strId, string strState)
    {
        // Changes only the state; the requested and received times keep their stored values,
        // unlike with UpdApprvlStateDate.
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE changeapproval SET sys_approval_state=@strState WHERE sys_changeapproval_id=@strId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strState";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strState;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// 获取依赖，一个Id所依赖的另外一项
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public DataSet GetDependedApprvl(string strId)
    {
        // Rows where strId is the waiting approval, so each row's sys_changeapprovaldependson_id
        // names an approval that strId waits on.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM [changeapprovaldepend] WHERE [sys_changeapproval_id]=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 获取依赖，该项被其他项依赖
    /// </summary>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public DataSet GetDependentApprvl(string strId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // Returns the approvals that wait on strId, joined with their own changeapproval rows so
        // the caller gets each waiting approver's user name.
        oCmdSelect.CommandText = "SELECT *, changeapproval.sys_username FROM [changeapprovaldepend], [changeapproval] WHERE [changeapprovaldepend].sys_changeapproval_id=[changeapproval].sys_changeapproval_id " +
                                 "AND [sys_changeapprovaldependson_id]=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// 获取其他人的审核结果
    /// </summary>
    /// <param name="strChgId"></param>
    /// <param name="strId"></param>
    /// <returns></returns>
    static public DataSet GetChgOtherApprvl(string strChgId, string strId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // The given approval is left out, so the caller sees only the other approvers of the same
        // change.
        oCmdSelect.CommandText = "SELECT * FROM [changeapproval] WHERE sys_change_id=@strChgId AND sys_changeapproval_id<>@strId ORDER BY sys_changeapproval_id";
        // SqlClient binds parameters by name, so adding @strId before @strChgId does not matter.
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 建立依赖关系 ，在changeapprovaldepend
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strDepend"></param>
    /// <returns></returns>
    static public bool AddDepend2Id(string strId, string strDepend)
    {
        // Each call adds a row; neither a repeated pair nor a pair pointing back to itself is
        // checked here.
        SqlCommand oCmdInsert = new SqlCommand();
        // Positional insert: the first column must be the dependent approval and the second the
        // approval it waits on, matching RmvDependFrmId.
        oCmdInsert.CommandText = "INSERT INTO changeapprovaldepend values(@strId,@strDepend)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strDepend";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strDepend;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }


    /// <summary>
    /// 删除依赖关系，在changeapprovaldepend
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strDepend"></param>
    /// <returns></returns>
    static public bool RmvDependFrmId(string strId, string strDepend)
    {
        // Deletes only the one pairing in which both ids match; other dependencies of either
        // approval stay.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM changeapprovaldepend WHERE sys_changeapproval_id=@strId AND sys_changeapprovaldependson_id=@strDepend";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdDelete.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strDepend";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strDepend;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }


    /// <summary>
    /// 更新一项的状态及两个日期
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strState"></param>
    /// <param name="strDTRequested"></param>
    /// <param name="strDTReceived"></param>
    /// <returns></returns>
    static public bool UpdApprvlStateDate(string strId, string strState, string strDTRequested, string strDTReceived)
    {
        // Sets the state and both times in one UPDATE, so they change together. An empty string
        // for a time writes NULL; for example, a requested time with "" for the received time
        // leaves the received time NULL.
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE [changeapproval] SET sys_approval_state=@strState, sys_approval_requested=@strDTRequested, sys_approval_received=@strDTReceived WHERE sys_changeapproval_id=@strId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strState";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strState;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strDTRequested";
        oPrm1.Direction = ParameterDirection.Input;
        // The text is parsed with the current culture and must be a valid date, or DateTime.Parse
        // throws before the update runs. An empty string clears the date to NULL.
        if (strDTRequested != "")
            oPrm1.Value = DateTime.Parse(strDTRequested);
        else
            oPrm1.Value = DBNull.Value;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strDTReceived";
        oPrm1.Direction = ParameterDirection.Input;
        if (strDTReceived != "")
            oPrm1.Value = DateTime.Parse(strDTReceived);
        else
            oPrm1.Value = DBNull.Value;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// 更新一项的状态及DTReceived
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strState"></param>
    /// <param name="strDTReceived"></param>
    /// <returns></returns>
    static public bool UpdApprvlStateDate(string strId, string strState, string strDTReceived)
    {
        // Leaves sys_approval_requested as stored and writes only the state and the received time.
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE [changeapproval] SET sys_approval_state=@strState, sys_approval_received=@strDTReceived WHERE sys_changeapproval_id=@strId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strState";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strState;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strDTReceived";
        oPrm1.Direction = ParameterDirection.Input;
        // Same parsing rule: empty means NULL, and unparsable text throws.
        if (strDTReceived != "")
            oPrm1.Value = DateTime.Parse(strDTReceived);
        else
            oPrm1.Value = DBNull.Value;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// 检查是否有未完成的前置工作，若有，则无需发送通知Mail
    /// </summary>
    /// <param name="strId"></param>
    /// <param name="strUnFinStatus"></param>
    /// <returns></returns>
    static public bool HasUnFinPre(string strId, string strUnFinStatus)
    {
        // strUnFinStatus is appended after AND as raw SQL, so it must be a complete condition on
        // the joined columns, such as a test on changeapproval.sys_approval_state. True means at
        // least one approval that strId waits on meets that condition.
        SqlCommand oCmdSelect = new SqlCommand();
        // The LEFT JOIN keeps dependency rows whose depended-on approval no longer exists; their
        // changeapproval columns come back as NULL when the condition is tested.
        oCmdSelect.CommandText = "SELECT sys_changeapprovaldependson_id FROM [changeapprovaldepend] LEFT JOIN changeapproval ON changeapprovaldepend.sys_changeapprovaldependson_id=changeapproval.sys_changeapproval_id WHERE changeapprovaldepend.sys_changeapproval_id=@strId AND " + strUnFinStatus;
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        DataSet ds = LayUtilDA.GetDSCMD(oCmdSelect);
        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            return (true);
        else
            return (false);
    }

    /// <summary>
    /// 更新Change的状态
    /// </summary>
    /// <param name="strChgId"></param>
    /// <param name="strState"></param>
    /// <returns></returns>
    static public bool UpdChgMainApprovalState(string strChgId, string strState)
    {
        // Writes the overall approval status on the change row itself, separate from the
        // per-approver states in changeapproval.
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE [change] SET sys_approval_status=@strState WHERE sys_change_id=@strChgId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdUpdate.Parameters.Add(oPrm1); 
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strState";
        oPrm1.Direction = ParameterDirection.Input;
        // An empty state clears the change's overall approval status to NULL.
        if (strState != "")
            oPrm1.Value = strState;
        else
            oPrm1.Value = DBNull.Value;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }

 
    /// <summary>
    /// 检查一个工单的所有审批项是不是都已经完成,用于更新整体状态
    /// </summary>
    /// <param name="strChgId"></param>
    /// <param name="strNApproved"></param>
    /// <returns></returns>
    static public bool IsAllApproved(string strChgId, string strNApproved)
    {
        // strNApproved is a raw SQL condition appended after AND and should match approvals that
        // are not yet finished. The result is true when no row matches, which includes a change
        // with no approvals at all.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM [changeapproval] WHERE sys_change_id=@strChgId AND " + strNApproved;
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);

        // A null or table-less result also falls through to true, so a failed query reads as all
        // approved.
        DataSet ds = LayUtilDA.GetDSCMD(oCmdSelect);
        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
        {
            return (false);
        }
        else
        {
            return (true);
        }
    }

    /// <summary>
    /// 获取一个Change相关的全部的ITService信息，用于动态化显示
    /// </summary>
    /// <param name="strItemId"></param>
    /// <returns></returns>
    static public DataSet GetItServices(string strItemId)
    {
        // Joins each link row to its itservice row so the service's columns come with it; link
        // rows whose service id matches no service are dropped.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM [itserviceitem] INNER JOIN [itservice] ON [itserviceitem].sys_itservice_id=[itservice].sys_itservice_id WHERE sys_change_id=@strItemId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strItemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strItemId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// 删除一个工单相关的ITService信息
    /// </summary>
    /// <param name="strItemId"></param>
    /// <returns></returns>
    static public bool ClearItServices(string strItemId)
    {
        // Removes every IT service link of the change; RemvITServiceAffected runs the same delete.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM [itserviceitem] WHERE sys_change_id=@strItemId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strItemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strItemId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }


    /// <summary>
    /// Adds one IT service link per call; nothing here checks whether the same value is already
    /// linked.
    /// </summary>
    static public bool InsItServices(string strItemId, string strVal)
    {
        SqlCommand oCmdInsert = new SqlCommand();  
        // Positional insert: the NULL fills the table's first column, then the change id, then the
        // service value. This relies on the table's column order.
        oCmdInsert.CommandText = "INSERT INTO [itserviceitem] VALUES(NULL, @strItemId,@strVal)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strItemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strItemId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strVal";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strVal;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }


    /// <summary>
    /// 获取某个工单相关的Assets资产信息
    /// </summary>
    /// <param name="strItemId"></param>
    /// <returns></returns>
    static public DataSet GetAssets(string strItemId)
    {
        // Returns the raw assetsaffected rows of the change as written by InsAssets, with no join
        // to asset data.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM [assetsaffected] WHERE sys_change_id=@strItemId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strItemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strItemId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// 清除某个工单相关的Asset信息
    /// </summary>
    /// <param name="strItemId"></param>
    /// <returns></returns>
    static public bool ClearAssets(string strItemId)
    {
        // Removes every affected-asset row of the change; RemvAssetsAffected runs the same delete.
        // Calling this and then InsAssets for each asset replaces the list.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM [assetsaffected] WHERE sys_change_id=@strItemId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strItemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strItemId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// 给某个Change创建相关的Assets
    /// </summary>
    /// <param name="strItemId"></param>
    /// <param name="strText"></param>
    /// <param name="strVal"></param>
    /// <returns></returns>
    static public bool InsAssets(string strItemId, string strText, string strVal)
    {
        SqlCommand oCmdInsert = new SqlCommand();
        // Positional like InsItServices: NULL first, then the change id, the display text and the
        // value, in the table's column order.
        oCmdInsert.CommandText = "INSERT INTO [assetsaffected] VALUES(NULL, @strItemId, @strText, @strVal)";
        oCmdInsert.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strItemId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strItemId;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strText";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strText;
        oCmdInsert.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strVal";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strVal;
        oCmdInsert.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdInsert));
    }

    /// <summary>
    /// 解除某个工单的Req和Problem的绑定，删除req_problem_change中的所有相关的项
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public bool RemvChgLinks(string strChgId)
    {
        // Removes both request and problem links of the change in one statement, since both kinds
        // live in req_problem_change.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM req_problem_change WHERE req_problem_change.sys_change_id=@strChgId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// 删除一个工单的相关的Asset信息，从assetsaffected中删除
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public bool RemvAssetsAffected(string strChgId)
    {
        // Deletes the change's affected-asset rows, the same statement as ClearAssets.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM assetsaffected WHERE assetsaffected.sys_change_id=@strChgId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// 删除一个工单相关的ITService信息，在itserviceitem
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public bool RemvITServiceAffected(string strChgId)
    {
        // Deletes the change's IT service rows, the same statement as ClearItServices.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM itserviceitem WHERE itserviceitem.sys_change_id=@strChgId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }


    /// <summary>
    /// 删除一个工单的相关费用
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public bool RemvChgCost(string strChgId)
    {
        // The transactions are found through costsummary, so they must be deleted before their
        // summaries; in the other order the subquery would find no summary rows and the
        // transactions would remain.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM costtransaction WHERE sys_cost_id IN (SELECT sys_cost_id FROM costsummary WHERE sys_change_id=@strChgId)";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);
        // Only the costsummary delete's result is returned.
        LayUtilDA.RunSqlCmd(oCmdDelete);
        oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM costsummary WHERE sys_change_id=@strChgId";
        oCmdDelete.CommandType = CommandType.Text;
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// 删除一个工单的相关审批信息
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public bool RemvChgApproval(string strChgId)
    {
        // Deletes the approval rows of the change; ClearChgApproval also removes the
        // changeapprovaldepend rows keyed by those approvals.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM changeapproval WHERE sys_change_id=@strChgId";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }


    /// <summary>
    /// 查询一个工单相关的Links，即关联的Request及Problem
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public DataSet GetChgLinks(string strChgId)
    {
        // Raw link rows with no join to requests or problems; each row carries whichever of the
        // two ids was written.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM req_problem_change WHERE req_problem_change.sys_change_id=@strChgId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 设置工作的完成时间
    /// </summary>
    /// <param name="strChgId"></param>
    /// <param name="dtDate"></param>
    /// <returns></returns>
    static public bool SetCompleteTime(string strChgId, DateTime dtDate)
    {
        // dtDate is a typed DateTime, so this method always stores a completion time and cannot
        // clear it to NULL.
        SqlCommand oCmdUpdate = new SqlCommand();
        oCmdUpdate.CommandText = "UPDATE [change] SET sys_completedate=@dtDate WHERE [sys_change_id]=@strChgId";
        oCmdUpdate.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdUpdate.Parameters.Add(oPrm1);
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@dtDate";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = dtDate;
        oCmdUpdate.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdUpdate));
    }


    /// <summary>
    /// 获取某个Change Request Type的Change
    /// </summary>
    /// <param name="strChgReqType"></param>
    /// <returns></returns>
    static public DataSet GetChgByChgReqType(string strChgReqType)
    {
        // Every change with the given request type, in no set order.
        SqlCommand oCmdSelect = new SqlCommand();
        oCmdSelect.CommandText = "SELECT * FROM change WHERE sys_change_requesttype=@sys_change_requesttype";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_change_requesttype";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgReqType;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }


    /// <summary>
    /// 删除approval中的相关工作！
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public bool ClearChgApproval(string strChgId)
    {
        // Dependency rows are found through changeapproval, so they are deleted first; with the
        // order reversed the subquery would match nothing. Only the second delete's result is
        // returned.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM [changeapprovaldepend] WHERE sys_changeapproval_id IN (SELECT sys_changeapproval_id FROM changeapproval WHERE sys_change_id=@strChgId)";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);
        LayUtilDA.RunSqlCmd(oCmdDelete);
        oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM [changeapproval] WHERE sys_change_id=@strChgId";
        oCmdDelete.CommandType = CommandType.Text;
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// 获取审批列表的最大Id，类似活动一样
    /// </summary>
    /// <returns></returns>
    static public string GetChgApprovalMaxId()
    {
        // Same pattern as GetMaxChangeId: the highest approval id, "" when the table is empty, and
        // "1" only when the query fails.
        DataSet myDS;
        myDS = LayUtilDA.GetDSSQL("SELECT max(sys_changeapproval_id) AS newid FROM changeapproval");
        if ((myDS != null) && (myDS.Tables.Count > 0) && (myDS.Tables[0].Rows.Count > 0))
            return (myDS.Tables[0].Rows[0][0].ToString());
        else
            return ("1");
    }


    /// <summary>
    /// 删除work(TASK)表中的全部相关内容，这里不需要Approver
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public bool ClearChgTasks(string strChgId)
    {
        // The dependency rows are found through action, so they go first; deleting the tasks first
        // would leave their actiondepend rows unmatched by the subquery.
        SqlCommand oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM [actiondepend] WHERE sys_action_id IN (SELECT sys_action_id FROM action WHERE sys_change_id=@strChgId)";
        oCmdDelete.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);
        // Only the second delete's result is returned; a failure of the first is not reported.
        LayUtilDA.RunSqlCmd(oCmdDelete);
        oCmdDelete = new SqlCommand();
        oCmdDelete.CommandText = "DELETE FROM [action] WHERE sys_change_id=@strChgId";
        oCmdDelete.CommandType = CommandType.Text;
        oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strChgId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdDelete.Parameters.Add(oPrm1);

        return (LayUtilDA.RunSqlCmd(oCmdDelete));
    }

    /// <summary>
    /// 用户最终外部用户能看到的Comment
    /// </summary>
    /// <param name="strChgId"></param>
    /// <returns></returns>
    static public DataSet GetEUserCommentByChgId(string strChgId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // Only comments flagged 1 for end-user visibility are returned, newest first.
        oCmdSelect.CommandText = "SELECT * FROM comments WHERE sys_visible_euser = 1 AND sys_change_id=@sys_change_id ORDER BY sys_commentdate desc";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_change_id";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strChgId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    static public DataSet GetChgCommFullInfo(string strId)
    {
        SqlCommand oCmdSelect = new SqlCommand();
        // RIGHT JOIN keeps the comment when its change is missing; the change columns are then
        // NULL.
        oCmdSelect.CommandText = "SELECT [comments].*, [change].* FROM [change] RIGHT JOIN [comments] ON [change].sys_change_id = [comments].sys_change_id WHERE [comments].sys_comment_id=@strId";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@strId";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = strId;
        oCmdSelect.Parameters.Add(oPrm1);

        return (LayUtilDA.GetDSCMD(oCmdSelect));
    }

    /// <summary>
    /// 根据工单状态代码得到工单状态名称
    /// </summary>
    /// <param name="chanstatusid"></param>
    /// <returns></returns>
    static public string GetChangeStatustextbyChangestatusId(string chanstatusid)
    {
        string chanstatustext = "";
        SqlCommand oCmdSelect = new SqlCommand();
        // Selects the whole status row, but only the display name in sys_change_status is read
        // below.
        oCmdSelect.CommandText = "SELECT * FROM changestatus WHERE sys_change_status_id = @sys_change_status_id";
        oCmdSelect.CommandType = CommandType.Text;
        SqlParameter oPrm1 = new SqlParameter();
        oPrm1.ParameterName = "@sys_change_status_id";
        oPrm1.Direction = ParameterDirection.Input;
        oPrm1.Value = chanstatusid;
        oCmdSelect.Parameters.Add(oPrm1);

        DataSet ds = LayUtilDA.GetDSCMD(oCmdSelect);
        // An unknown status id gives "".
        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
        {
            // Only the first row is read, and a NULL name turns into "".
            chanstatustext = ds.Tables[0].Rows[0]["sys_change_status"].ToString();
        }
        return (chanstatustext);
    }
}
