/*
 * Reads and writes problem records, their comments, callbacks, suspensions, audit rows, links to
 * requests and changes, assets and IT services in a SQL Server database, and manages per-problem
 * attachment folders on the web server's disk. Most methods build a SqlCommand with named input
 * parameters, or a fixed SQL string, and hand it to LayUtilDA, returning its DataSet or bool. The
 * counting methods other than GetProblemAttchCnt call a matching query method and count its first
 * table's rows. The methods that return a SqlCommand build it without running it, for the caller
 * to execute. A problem counts as open when its status row in problemstatus has
 * sys_problem_suspend other than 2, and the hold list uses the value 1; most attachment methods
 * map DataCommon.ProblemAttachFolder plus the problem id to a folder and reject ids that
 * LayUtil.IsNumeric refuses before touching files.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web.Hosting;
/// <summary>
/// Holds no fields, and every method is static, so callers use ProblemDA.Method directly and no
/// instance carries connection or result state from one call to the next.
/// </summary>
public class ProblemDA
{
	/// <summary>
	/// Empty constructor; there is nothing to initialize because the class declares no fields.
	/// </summary>
	public ProblemDA()
	{
	}
    #region Problem Methods
    /// <summary>
    /// Returns every problemstatus row whose sys_problem_suspend is not 2, the same test the
    /// open-problem queries use. SQL treats a comparison with NULL as unknown, so a status whose
    /// suspend value is NULL is left out too.
    /// </summary>
    public static DataSet GetOpenStatus()
    {
        string strSql;
        DataSet allDs = new DataSet();
        strSql = "SELECT * FROM problemstatus WHERE sys_problem_suspend<>2";
        allDs = LayUtilDA.GetDSSQL(strSql);
        return allDs;
    }
    /// <summary>
    /// Loads one problem with display extras: Status, StatusForceColor and StatusColor are looked
    /// up from problemstatus by the problem's status id, and ActionCount and CommentCount count its
    /// rows in action and comments. A problem whose status id has no problemstatus row still comes
    /// back, with the three status columns NULL, and one with no actions or comments gets counts of
    /// 0.
    /// </summary>
    public static DataSet GetProblemFullInfoById(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT *, " +
                            "(SELECT problemstatus.sys_problem_status FROM [problemstatus] WHERE problemstatus.sys_problem_status_id=problem.sys_problem_status) As Status, " +
                            "(SELECT sys_problem_statusforcecolor FROM problemstatus WHERE sys_problem_status_id=problem.sys_problem_status) As StatusForceColor, " +
                            "(SELECT sys_problem_statuscolor FROM problemstatus WHERE sys_problem_status_id=problem.sys_problem_status) As StatusColor, " +
                            "(SELECT Count(sys_action_id) FROM [action] WHERE action.sys_problem_id = problem.sys_problem_id) As [ActionCount], " +
                            "(SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_problem_id = problem.sys_problem_id) As [CommentCount] " +
                        "FROM problem WHERE sys_problem_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        // The parameter has no explicit SqlDbType, so ADO.NET infers the type from the .NET value;
        // a string id goes as nvarchar and SQL Server converts it for the comparison with
        // sys_problem_id. The same pattern of untyped input parameters repeats throughout the
        // class.
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Reads the highest sys_problem_id as text. The "1" fallback is reached only when the helper
    /// gives no DataSet, no table or no row; MAX over an empty table still yields one row holding
    /// NULL, and DBNull.ToString() gives an empty string, so an empty problem table comes back as
    /// "".
    /// </summary>
    public static String GetMaxProblemId()
    {
        String strSql;
        DataSet ds = new DataSet();
        strSql = "SELECT max(sys_problem_id) AS newid FROM problem";
        ds = LayUtilDA.GetDSSQL(strSql);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        return "1";
    }
    /// <summary>
    /// Tells whether a problem sits in a suspending status: the problem is left-joined to its
    /// problemstatus row and the answer is true only when sys_problem_suspend reads exactly "1" as
    /// text. A missing problem (no rows), a status id with no problemstatus row (NULL, which
    /// ToString turns into "") or any other suspend value such as 0 or 2 all give false.
    /// </summary>
    public static bool ProblemInSus(String strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT problem.sys_problem_id, problem.sys_problemdate, problemstatus.sys_problem_status, problemstatus.sys_problem_suspend " +
                            "FROM problem LEFT JOIN problemstatus ON problem.sys_problem_status = problemstatus.sys_problem_status_id " +
                            "WHERE problem.sys_problem_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            if (ds.Tables[0].Rows[0]["sys_problem_suspend"].ToString() == "1")
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Opens a suspension record with the problem id, start time and starting user; the end columns
    /// are left unset, which is the condition CheckExistProblemSus and CompleteProblemSuspention
    /// use to find the open suspension. This method does not look for an existing open row first;
    /// CheckExistProblemSus answers that.
    /// </summary>
    public static bool ProblemInsertSus(string strId, string strBegin, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO [suspend] (sys_problem_id, sys_suspend_begin, sys_suspend_begin_user) VALUES (@strId,@strBegin,@strUser)";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strBegin";
        objParam.Direction = System.Data.ParameterDirection.Input;
        // strBegin is parsed by DateTime.Parse under the current culture, so the same text can
        // mean different days on servers with different culture settings; unparsable text throws
        // FormatException and null throws ArgumentNullException, both before the command runs.
        objParam.Value = DateTime.Parse(strBegin);
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);
                
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Clears the resolve deadline and all three escalation deadlines of one problem in a single
    /// statement. The *_emailed columns are not touched here, unlike UpdProblemResolve and
    /// UpdProblemEsc1 to UpdProblemEsc3, which clear each deadline together with its emailed
    /// column.
    /// </summary>
    public static bool UpdProblemEsc(String strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [problem] SET sys_resolve = NULL, sys_escalate1 = NULL, sys_escalate2 = NULL, sys_escalate3 = NULL WHERE sys_problem_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Writes one audit row for a single field change: who made it, when (dt), a summary, the field
    /// name and its before and after text. GetProblemHistory reads these rows back and its field
    /// filter compares with the name stored here, so the same field name must be used on both
    /// sides.
    /// </summary>
    public static bool InsProblemAudit(String strId, DateTime dt, string strUser, string strSummary, string strField, string strFrm, string strTo)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO auditproblem " +
                              "(sys_problem_id, sys_Timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) " +
                          "VALUES (@strId, @dt,@strUser,@strSummary,@strField,@strFrm,@strTo)";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dt";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dt;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strSummary";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strSummary;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strField";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strField;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strFrm";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strFrm;
        cmd.Parameters.Add(objParam);
                
        objParam = new SqlParameter();
        objParam.ParameterName = "@strTo";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strTo;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Returns all action rows of the problem with no ordering or extra columns; GetProblemTaskCnt
    /// counts them, and GetProblemTasks is the variant with dependency counts.
    /// </summary>
    public static DataSet GetProblemTask(string strId)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [action] where sys_problem_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Counts actions by loading every matching row through GetProblemTask and taking the first
    /// table's row count; a null DataSet or one with no tables gives 0.
    /// </summary>
    public static Int32 GetProblemTaskCnt(string strId)
    {
        DataSet ds = GetProblemTask(strId);
        if (ds != null && ds.Tables.Count > 0)
        {
            return ds.Tables[0].Rows.Count;
        }
        return 0;
    }
    /// <summary>
    /// Counts the files in the problem's attachment folder. A strId that LayUtil.IsNumeric rejects
    /// returns 0 before any path is mapped, a missing folder gives 0, and any exception while
    /// reading the folder is swallowed and also gives 0, so the result alone does not tell an error
    /// from an empty folder.
    /// </summary>
    public static Int32 GetProblemAttchCnt(String strId)
    {
        if (LayUtil.IsNumeric(strId) == false)
        {
            return 0;
        }
        String strDir;
        // MapPath turns the virtual attachment root plus the id into a physical folder, so each
        // problem has its own folder named after its id.
        strDir = HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder + strId);
        int intFileCount = 0;
        try
        {
            if (Directory.Exists(strDir) == false)
            {
                return 0;
            }
            DirectoryInfo di = new DirectoryInfo(strDir);
            // GetFiles without a search option lists only the top level, so files inside
            // subfolders are not counted; the loop ends with the same number as files.Length.
            FileInfo[] files = di.GetFiles();
            foreach (FileInfo file in files)
            {
                intFileCount++;
            }
            return intFileCount;
        }
        catch
        {
            return 0;
        }
    }
    /// <summary>
    /// Returns every comment of the problem, highest sys_comment_id first, with no group or read
    /// filtering; GetCommentCntByProblemId counts these rows.
    /// </summary>
    public static DataSet GetCommentByProblemId(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * from comments where sys_problem_id=@strId ORDER BY sys_comment_id desc";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Total comment count of the problem, read from the row count of GetCommentByProblemId; a null
    /// DataSet or one with no tables gives 0.
    /// </summary>
    public static Int32 GetCommentCntByProblemId(string strId)
    {
        DataSet ds = GetCommentByProblemId(strId);
        if (ds != null && ds.Tables.Count > 0)
        {
            return ds.Tables[0].Rows.Count;
        }
        return 0;
    }
    /// <summary>
    /// Returns the problem's comments for which the user has a commentsviewed row, newest id first.
    /// It is an inner join, so unread comments are absent, and a comment with two viewed rows for
    /// the same user appears twice.
    /// </summary>
    public static DataSet GetCommentReadByUserProblemId(string strId, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM comments INNER JOIN commentsviewed ON comments.sys_comment_id = commentsviewed.sys_comment_id WHERE commentsviewed.sys_username=@strUser AND comments.sys_problem_id=@strId ORDER BY comments.sys_comment_id desc";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Number of rows from GetCommentReadByUserProblemId. Subtracting it from
    /// GetCommentCntByProblemId gives an unread count while each comment has at most one viewed row
    /// per user: with 5 comments of which 3 were viewed once each, 5 - 3 = 2.
    /// </summary>
    public static Int32 GetCommentReadCntByUserProblemId(string strId, string strUser)
    {
        DataSet ds = GetCommentReadByUserProblemId(strId, strUser);
        if (ds != null && ds.Tables.Count > 0)
        {
            return ds.Tables[0].Rows.Count;
        }
        return 0;
    }
    /// <summary>
    /// Returns the problem's actions with two dependency counts each. Depends counts the action's
    /// rows in actiondepend; DependsComplete counts those whose depended-on action, joined as
    /// action2, has sys_actioncompleteddate set. An action with 3 dependencies of which 2 are
    /// completed gets Depends 3 and DependsComplete 2, so equal values mean every prerequisite is
    /// done, and 0 and 0 means there are none.
    /// </summary>
    public static DataSet GetProblemTasks(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT *, " +
                            "(SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend WHERE actiondepend.sys_action_id = action.sys_action_id) AS [Depends], " +
                            "(SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend INNER JOIN action AS [action2] ON actiondepend.sys_actiondependson_id = action2.sys_action_id WHERE actiondepend.sys_action_id = action.sys_action_id AND action2.sys_actioncompleteddate IS NOT NULL) AS [DependsComplete] " +
                        "FROM action WHERE action.sys_problem_id=@strId ORDER BY sys_action_id, sys_actiondate DESC";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Lists every problem in an open status, newest id first. The subquery selects status ids
    /// whose suspend value is not 2, so a problem whose status id has no problemstatus row, or
    /// whose status has a NULL suspend value, is not listed.
    /// </summary>
    public static DataSet GetOpenProblem()
    {
        string strSql = "SELECT * FROM problem " +
                        "WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) " +
                        "ORDER BY sys_problem_id desc";
        return LayUtilDA.GetDSSQL(strSql);
    }
    /// <summary>
    /// Builds the list used to link problems to one request: open problems plus any problem already
    /// linked to that request, whatever its status. LinkedReq counts this problem's link rows for
    /// the request, so it is 0 for unlinked rows and 1 or more for linked ones, and sorting on it
    /// descending puts linked problems first.
    /// </summary>
    public static DataSet GetOpenLinkProblem4Req(string strReqId)
    {
        SqlCommand cmd = new SqlCommand();
        // TOP 2000 is applied after ORDER BY, so linked problems survive the cap: with 3 linked
        // problems and 2497 other open ones, the 3 linked rows plus the 1997 highest other ids are
        // returned.
        cmd.CommandText = "SELECT top 2000 problem.*, (select count(sys_request_id) from req_problem_change where req_problem_change.sys_problem_id=problem.sys_problem_id AND req_problem_change.sys_request_id=@strReqId) AS LinkedReq " +
                        "FROM problem " +
                        "WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) " +
                          "OR (problem.sys_problem_id in (SELECT sys_problem_id FROM req_problem_change where sys_request_id=@strReqId)) " +
                        "ORDER BY LinkedReq desc, sys_problem_id desc";


        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strReqId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strReqId;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Same list as GetOpenLinkProblem4Req but keyed on a change: open problems plus those linked
    /// to the change, with LinkedChange counting this problem's link rows for it and putting linked
    /// problems first before the 2000-row cap.
    /// </summary>
    public static DataSet GetOpenLinkProblem4Change(string strChangeId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT top 2000 problem.*, (select count(sys_change_id) from req_problem_change where req_problem_change.sys_problem_id=problem.sys_problem_id AND req_problem_change.sys_change_id=@strChangeId) AS LinkedChange " +
                        "FROM problem " +
                        "WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) " +
                          "OR (problem.sys_problem_id in (SELECT sys_problem_id FROM req_problem_change where sys_change_id=@strChangeId)) " +
                        "ORDER BY LinkedChange desc, sys_problem_id desc";


        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strChangeId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strChangeId;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(cmd);
    }
    public static DataSet GetOpenLinkProblemSrch4Req(string strReqId, string field, string str)
    {
        SqlCommand cmd = new SqlCommand();
        if (field == "1")
        {
            cmd.CommandText = "SELECT top 2000 problem.*, (select count(sys_request_id) from req_problem_change where req_problem_change.sys_problem_id=problem.sys_problem_id AND req_problem_change.sys_request_id=@strReqId) AS LinkedReq " +
                            "FROM problem " +
                            "WHERE problem.sys_problem_id = @str and (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) " +
                              "OR (problem.sys_problem_id in (SELECT sys_problem_id FROM req_problem_change where sys_request_id=@strReqId)) " +
                            "ORDER BY LinkedReq desc, sys_problem_id desc";
        }
        else if (field == "2")
        {
            cmd.CommandText = "SELECT top 2000 problem.*, (select count(sys_request_id) from req_problem_change where req_problem_change.sys_problem_id=problem.sys_problem_id AND req_problem_change.sys_request_id=@strReqId) AS LinkedReq " +
                            "FROM problem " +
                            "WHERE problem.sys_requesttype_id = @str and (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) " +
                              "OR (problem.sys_problem_id in (SELECT sys_problem_id FROM req_problem_change where sys_request_id=@strReqId)) " +
                            "ORDER BY LinkedReq desc, sys_problem_id desc";
        }
        else if (field == "0")
        {
            cmd.CommandText = "SELECT top 2000 problem.*, (select count(sys_request_id) from req_problem_change where req_problem_change.sys_problem_id=problem.sys_problem_id AND req_problem_change.sys_request_id=@strReqId) AS LinkedReq " +
                            "FROM problem " +
                            "WHERE problem.sys_problem_summary like @str and (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) " +
                              "OR (problem.sys_problem_id in (SELECT sys_problem_id FROM req_problem_change where sys_request_id=@strReqId)) " +
                            "ORDER BY LinkedReq desc, sys_problem_id desc";
        }
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strReqId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strReqId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@str";
        objParam.Direction = System.Data.ParameterDirection.Input;
        // For the summary search the term is wrapped in % wildcards, so "disk" becomes "%disk%"
        // and matches any summary containing it; % or _ typed in the term also act as LIKE
        // wildcards. The id and request type searches pass str unchanged for an equality test.
        if (field == "0")
        {
            objParam.Value = "%"+str+"%";
        }
        else
        {
            objParam.Value = str;
        }
        cmd.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Reads audit rows of the problem, newest timestamp first. An empty strField returns the whole
    /// history; any other value keeps only rows whose sys_changedfield equals it, as written by
    /// InsProblemAudit.
    /// </summary>
    public static DataSet GetProblemHistory(string strId, string strField)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandType = System.Data.CommandType.Text;
        if (strField == "")
        {
            cmd.CommandText = "SELECT * FROM AuditProblem WHERE sys_problem_id=@strId ORDER BY sys_timestamp desc";
            SqlParameter objParam = new SqlParameter();
            objParam.ParameterName = "@strId";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strId;
            cmd.Parameters.Add(objParam);
        }
        else
        {
            cmd.CommandText = "SELECT * FROM AuditProblem WHERE sys_problem_id=@strId AND sys_changedfield=@strField ORDER BY sys_timestamp desc";
            SqlParameter objParam = new SqlParameter();
            objParam.ParameterName = "@strId";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strId;
            cmd.Parameters.Add(objParam);

            objParam = new SqlParameter();
            objParam.ParameterName = "@strField";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strField;
            cmd.Parameters.Add(objParam);
        }
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Returns all problems of one request type with no status filter, so closed problems are
    /// included.
    /// </summary>
    public static DataSet GetProblemByReqType(string strReqType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM problem WHERE sys_requesttype_id=@sys_requesttype_id";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@sys_requesttype_id";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strReqType;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Lists attachments as a DataSet holding one table named Attachment with columns AttachDate
    /// and FileName, one row per file in the problem's folder. The table is built before the id
    /// check, so a rejected id or a missing folder returns the same table with no rows; only an
    /// exception inside the try returns null, which callers must handle apart from the empty case.
    /// </summary>
    public static DataSet GetProblemAttachment(string strId)
    {
        DataSet allDs = null;
        String strDir;
        strDir = HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder + strId);
        try
        {
            allDs = new DataSet();
            DataTable dt = new DataTable("Attachment");
            DataColumn cAttachDate = new DataColumn();
            cAttachDate.DataType = System.Type.GetType("System.String");
            cAttachDate.ColumnName = "AttachDate";
            cAttachDate.AutoIncrement = false;
            cAttachDate.Caption = "Date/Time";
            cAttachDate.ReadOnly = false;
            cAttachDate.Unique = false;
            dt.Columns.Add(cAttachDate);

            DataColumn cFileName = new DataColumn();
            cFileName.DataType = System.Type.GetType("System.String");
            cFileName.ColumnName = "FileName";
            cFileName.AutoIncrement = false;
            cFileName.Caption = "File";
            cFileName.ReadOnly = true;
            cFileName.Unique = false;
            dt.Columns.Add(cFileName);
            allDs.Tables.Add(dt);

            if (LayUtil.IsNumeric(strId) == false)
            {
                return allDs;
            }

            DataRow dr;
            if (Directory.Exists(strDir) == true)
            {
                DirectoryInfo di = new DirectoryInfo(strDir);
                FileInfo[] files = di.GetFiles();
                foreach (FileInfo file in files)
                {
                    dr = dt.NewRow();
                    // LastWriteTime is stored as text formatted by the server's current culture,
                    // so the column sorts as text, not by date.
                    dr["AttachDate"] = file.LastWriteTime.ToString();
                    dr["FileName"] = file.Name;
                    dt.Rows.Add(dr);
                }
            }
            return allDs;
        }
        catch
        {
            return null;
        }
    }
    /// <summary>
    /// Resolves the full disk path of one attachment file. It returns "" for a rejected id, for a
    /// file name that resolves outside the problem folder, or on any exception. The folder is
    /// created when missing and the file itself need not exist, so the path can serve both to read
    /// an existing file and to save a new one.
    /// </summary>
    public static String GetProblemFileFullPath(string strId, string strFile)
    {
        if (LayUtil.IsNumeric(strId) == false)
        {
            return "";
        }
        String strDir;
        strDir = HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder+strId);

        try
        {
            // The name is joined with "/" to the mapped folder path; Path.GetFullPath inside
            // IsPathInFolder normalizes the separators and resolves any ".." before the
            // containment test.
            string strPath = strDir + "/" + strFile;
            if (IsPathInFolder(strDir, strPath) == false)
            {
                return "";
            }
            if (Directory.Exists(strDir) == false)
            {
                Directory.CreateDirectory(strDir);
            }
            return strPath;
        }
        catch
        {
            return "";
        }
    }
    /// <summary>
    /// Deletes one attachment file after the same id and inside-folder checks as
    /// GetProblemFileFullPath. Every failure, including a rejected name, is silent: the method
    /// returns nothing and swallows exceptions, so a caller cannot learn whether the file was
    /// removed.
    /// </summary>
    public static void DelProblemFile(string strId, string strFile)
    {
        if (LayUtil.IsNumeric(strId) == false)
        {
            return;
        }
        String strDir;
        strDir = HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder + strId);
        try
        {
            string strPath = strDir + "/" + strFile;
            if (IsPathInFolder(strDir, strPath) == false)
            {
                return;
            }
            // With the folder in place, a missing file ends quietly, because File.Delete does
            // nothing for a missing file but throws for a missing directory.
            if (Directory.Exists(strDir) == false)
            {
                Directory.CreateDirectory(strDir);
            }
            File.Delete(strPath);
        }
        catch
        {
            //Nothing
        }
    }
    /// <summary>
    /// Checks that strPath stays inside strDir after "." and ".." segments are resolved. The folder
    /// path gets exactly one trailing separator so a sibling whose name starts the same is not
    /// accepted. For folder D:\files\12 and name ..\13\a.txt the full path D:\files\13\a.txt does
    /// not start with D:\files\12\, so false; D:\files\123\a.txt fails because of the separator;
    /// D:\files\12\a.txt passes. Case is ignored in the comparison.
    /// </summary>
    private static bool IsPathInFolder(string strDir, string strPath)
    {
        string strBase = Path.GetFullPath(strDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(strPath).StartsWith(strBase, StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Returns the problem's callbacks, highest sys_callback_id first.
    /// </summary>
    public static DataSet GetProblemCallback(string strId)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM callback WHERE sys_problem_id=@strId ORDER BY sys_callback_id DESC";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Rewrites every column of one callback found by sys_callback_id, including sys_problem_id, so
    /// passing another problem id moves the callback to that problem. The reminder flag is sent as
    /// the text "1" or "0" and the interval as the caller's text, both left to SQL Server to
    /// convert to the column types.
    /// </summary>
    public static bool UpdCallback(string strId, string strProblemId, DateTime dtCallback, string strNote, string strUser, bool bReminder, string strIntvl)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE callback SET sys_problem_id=@strProblemId, sys_callback_datetime=@dtCallback,sys_callback_note=@strNote, sys_username=@strUser, sys_EnableReminder=@EnableReminder, sys_ReminderInterval=@ReminderInterval WHERE sys_callback_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

            objParam = new SqlParameter();
            objParam.ParameterName = "@strProblemId";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strProblemId;
            cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtCallback";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtCallback;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strNote";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strNote;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@EnableReminder";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (bReminder)
        {
            objParam.Value = "1"; 
        }
        else
        {
            objParam.Value = "0"; 
        }
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@ReminderInterval";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strIntvl;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Inserts a callback with the same columns and value handling as UpdCallback; the new row's id
    /// is not returned, only the helper's bool.
    /// </summary>
    public static bool InsCallback(string strProblemId, DateTime dtCallback, string strNote, string strUser, bool bReminder, string strIntvl)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO callback(sys_problem_id, sys_callback_datetime,sys_callback_note, sys_username, sys_EnableReminder, sys_ReminderInterval) " +
                                       "VALUES(@strProblemId,@dtCallback,@strNote,@strUser,@EnableReminder,@ReminderInterval)";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtCallback";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtCallback;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strNote";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strNote;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@EnableReminder";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (bReminder)
        {
            objParam.Value = "1";
        }
        else
        {
            objParam.Value = "0";
        }
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@ReminderInterval";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strIntvl;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Deletes a single callback by its own id, not all callbacks of a problem.
    /// </summary>
    public static bool DeleteProblemCallback(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM callback WHERE sys_callback_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Returns the comments of the problem the user may see: those with no group plus those whose
    /// sys_analgroup is one of the user's groups in useranalgroup. readby holds the user's name
    /// when a commentsviewed row exists for that user and comment and NULL otherwise; TOP 1 keeps
    /// it a single value even if several such rows exist. Newest comment date comes first.
    /// </summary>
    public static DataSet GetCommentByProblemIdWithGrpRes(string strId, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT comments.*, (SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] FROM comments WHERE (sys_analgroup IS NULL OR sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) AND sys_problem_id=@strId ORDER BY sys_commentdate desc";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);


        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Same readby column and date order as GetCommentByProblemIdWithGrpRes, but without the group
    /// filter, so every comment of the problem is returned.
    /// </summary>
    public static DataSet GetCommentByProblemIdUser(string strId, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT comments.*, (SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] FROM comments WHERE sys_problem_id=@strId ORDER BY sys_commentdate desc";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);


        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// An empty author or group is stored as NULL. A NULL group makes the comment visible to every
    /// user in GetCommentByProblemIdWithGrpRes. dt is written as the comment date. It returns the new
    /// comment's id, or "" when the insert fails.
    /// </summary>
    public static string InsComment(string strProblemId, DateTime dt, string strSubject, string strComment, String strAuthor, String strResGrp, String strNotifyEmail)
    {
        SqlCommand cmd = new SqlCommand();
        // The insert and SELECT SCOPE_IDENTITY() run as one batch, so the scalar read back is the
        // identity created by this insert in this scope, not one made by a trigger or another
        // session. SCOPE_IDENTITY returns a numeric value, which Convert.ToString turns into plain
        // digits such as "57".
        cmd.CommandText = "INSERT INTO [comments] (sys_problem_id, sys_commentdate, sys_commentsubject, sys_comment,sys_comment_user,sys_analgroup,sys_additionalEmail) VALUES (@sys_problem_id, @sys_commentdate, @sys_commentsubject, @sys_comment,@sys_comment_user,@sys_analgroup,@sys_additionalEmail); SELECT SCOPE_IDENTITY()";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@sys_problem_id";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_commentdate";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dt;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_commentsubject";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strSubject;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strComment;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment_user";
        objParam.Direction = System.Data.ParameterDirection.Input;
        // Only the exact empty string becomes NULL; a null reference is not equal to "" and goes
        // on as the parameter value.
        if (strAuthor == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = strAuthor;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_analgroup";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strResGrp == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = strResGrp;
        cmd.Parameters.Add(objParam);
        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_additionalEmail";
        objParam.Direction = System.Data.ParameterDirection.Input;
        // The extra notification address is stored as given; unlike author and group, an empty
        // string stays an empty string.
        objParam.Value = strNotifyEmail;
        cmd.Parameters.Add(objParam);

        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(cmd));
    }
    /// <summary>
    /// Updates subject, body, author, group and extra email of one comment by sys_comment_id,
    /// turning an empty author or group into NULL as InsComment does. The stored comment date and
    /// problem id are not part of the SET list and stay as they are.
    /// </summary>
    public static bool UpdComment(string strId, string strProblemId, DateTime dt, string strSubject, string strComment, String strAuthor, String strResGrp, String strNotifyEmail)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [comments] SET sys_commentsubject=@sys_commentsubject, sys_comment=@sys_comment, sys_comment_user=@sys_comment_user, sys_analgroup=@sys_analgroup, sys_additionalEmail=@sys_additionalEmail WHERE sys_comment_id=@sys_comment_id";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment_id";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_commentsubject";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strSubject;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strComment;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment_user";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strAuthor == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = strAuthor;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_analgroup";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strResGrp == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = strResGrp;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_additionalEmail";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strNotifyEmail;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// End-user comment: the author goes into sys_comment_euser and no group is set, so the comment
    /// is visible to every analyst. As InsComment, it returns the new comment's id.
    /// </summary>
    public static string EuserInsComment(string strProblemId, DateTime dt, string strSubject, string strComment, String strAuthor, String strNotifyEmail)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO [comments] (sys_problem_id, sys_commentdate, sys_commentsubject, sys_comment,sys_comment_euser,sys_additionalEmail) VALUES (@sys_problem_id, @sys_commentdate, @sys_commentsubject, @sys_comment,@sys_comment_euser,@sys_additionalEmail); SELECT SCOPE_IDENTITY()";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@sys_problem_id";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_commentdate";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dt;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_commentsubject";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strSubject;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strComment;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment_euser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        // An empty end-user name becomes NULL in sys_comment_euser; a non-empty one is stored as
        // given.
        if (strAuthor == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = strAuthor;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_additionalEmail";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strNotifyEmail;
        cmd.Parameters.Add(objParam);

        // As in InsComment, the batch's SCOPE_IDENTITY() value is converted to text and returned
        // as the new comment id.
        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(cmd));
    }
    /// <summary>
    /// End-user counterpart of UpdComment: it changes subject, body, end-user author and extra
    /// email. sys_analgroup and sys_comment_user are not written, so a group or analyst author
    /// stored earlier is kept.
    /// </summary>
    public static bool EuserUpdComment(string strId, string strProblemId, DateTime dt, string strSubject, string strComment, String strAuthor, String strNotifyEmail)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [comments] SET sys_commentsubject=@sys_commentsubject, sys_comment=@sys_comment, sys_comment_euser=@sys_comment_euser, sys_additionalEmail=@sys_additionalEmail WHERE sys_comment_id=@sys_comment_id";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment_id";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_commentsubject";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strSubject;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strComment;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_comment_euser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strAuthor == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = strAuthor;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_additionalEmail";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strNotifyEmail;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Plain problem row by id, without the status and count columns that GetProblemFullInfoById
    /// adds.
    /// </summary>
    public static DataSet GetProblemById(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [problem] WHERE sys_problem_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Returns problems affected by one asset, joining assetsaffected to problem, newest problem
    /// first. Columns of both tables come back, and a problem listed twice for the same asset
    /// appears twice.
    /// </summary>
    public static DataSet GetProblemByAsset(string strAsset)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [assetsaffected] INNER JOIN [problem] ON [assetsaffected].sys_problem_id=[problem].sys_problem_id WHERE [assetsaffected].sys_asset_id=@strAsset ORDER BY [problem].sys_problem_id desc";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strAsset";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strAsset;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Sets the assigned user and analyst group together in one statement; values are stored as
    /// passed, so an empty string is written as an empty string, not NULL.
    /// </summary>
    public static bool SetProblemAssignment(string strUser, string strGrp, string strProblemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_assignedto=@strUser, sys_assignedtoanalgroup=@strGrp WHERE sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strGrp";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strGrp;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Counts all requests linked to the problem, open or closed, from GetLinkedRequest's rows.
    /// </summary>
    public static Int32 GetLinkedRequestCnt(string strProblemId)
    {
        DataSet dsItems = GetLinkedRequest(strProblemId);
        if (dsItems != null && dsItems.Tables.Count > 0)
        {
            return dsItems.Tables[0].Rows.Count;
        }
        return 0;
    }
    /// <summary>
    /// Joins the link table to request, so only link rows whose sys_request_id matches a request
    /// are returned, newest request id first.
    /// </summary>
    public static DataSet GetLinkedRequest(string strProblemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [request] on [request].sys_request_id=[req_problem_change].sys_request_id WHERE sys_problem_id=@strProblemId ORDER BY [req_problem_change].sys_request_id desc ";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Counts the linked requests in an open status, from GetLinkedOpenRequest's rows.
    /// </summary>
    public static Int32 GetLinkedOpenRequestCnt(string strProblemId)
        {
            DataSet dsItems = GetLinkedOpenRequest(strProblemId);
            if (dsItems != null && dsItems.Tables.Count > 0)
            {
                return dsItems.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// Same link lookup as GetLinkedRequest written with comma joins, plus a join to status: a
        /// request counts as open when its status row's sys_suspend is not 2, the same rule as for
        /// problems. A request whose status id has no status row is left out, and with no ORDER BY
        /// the row order is not fixed.
        /// </summary>
        public static DataSet GetLinkedOpenRequest(string strProblemId)
        {
            SqlCommand cmd = new SqlCommand();

           cmd.CommandText = "SELECT [req_problem_change].*, [request].* FROM [req_problem_change], [request], [status] Where [req_problem_change].sys_problem_id=@strProblemId AND [req_problem_change].sys_request_id=[request].sys_request_id AND [request].sys_requeststatus=[status].sys_status_ID AND [status].sys_suspend<>2";

            cmd.CommandType = System.Data.CommandType.Text;
            SqlParameter objParam = new SqlParameter();
            objParam.ParameterName = "@strProblemId";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strProblemId;
            cmd.Parameters.Add(objParam);
            return LayUtilDA.GetDSCMD(cmd);
        }

        /// <summary>
        /// Returns the changes linked to the problem, newest change id first, with link and change
        /// columns together.
        /// </summary>
        public static DataSet GetLinkedChange(string strProblemId)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [change] on [change].sys_change_id=[req_problem_change].sys_change_id  WHERE sys_problem_id=@strProblemId ORDER BY [req_problem_change].sys_change_id desc ";
            cmd.CommandType = System.Data.CommandType.Text;
            SqlParameter objParam = new SqlParameter();
            objParam.ParameterName = "@strProblemId";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strProblemId;
            cmd.Parameters.Add(objParam);
            return LayUtilDA.GetDSCMD(cmd);
        }
    /// <summary>
    /// Adds a link row for a request; sys_change_id is not in the column list. This method does not
    /// look for an existing link, and DeLinkProblem2Req removes every matching row, so repeated
    /// links are cleared together.
    /// </summary>
    public static bool LinkProblem2Req(string strProblemId, string strReqId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO [req_problem_change](sys_request_id,sys_problem_id) VALUES(@strReqId, @strProblemId)";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strReqId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strReqId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Removes every link row joining this problem to this request; change links and the problem
    /// and request rows themselves are untouched.
    /// </summary>
    public static bool DeLinkProblem2Req(string strProblemId, string strReqId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [req_problem_change] WHERE sys_request_id=@strReqId AND sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strReqId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strReqId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Adds a link row for a change, leaving sys_request_id out of the column list; request and
    /// change links share the req_problem_change table.
    /// </summary>
    public static bool LinkProblem2Change(string strProblemId, string strChangeId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO [req_problem_change](sys_problem_id,sys_change_id) VALUES(@strProblemId, @strChangeId)";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strChangeId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strChangeId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Removes every link row joining this problem to this change; the problem's request links are
    /// untouched.
    /// </summary>
    public static bool DeLinkProblem2Change(string strProblemId, string strChangeId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [req_problem_change] WHERE sys_problem_id=@strProblemId AND sys_change_id=@strChangeId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strChangeId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strChangeId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Returns the problem's actions whose sys_actionstatus is 0; any other value, and NULL, is
    /// excluded.
    /// </summary>
    public static DataSet GetProblemOpenActions(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [action] WHERE sys_actionstatus = 0 AND sys_problem_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(cmd);

    }
    /// <summary>
    /// Writes the closing values of a problem: the two duration figures, the new status, the close
    /// time and the closed-on-schedule flag, all as passed. Parameters bind by name, so the order
    /// they are added in does not matter; ReOpenProblem and UpdProblemStatus clear the close date
    /// and flag again.
    /// </summary>
    public static bool UpdProblemComplete(string strProblemId, string strStatus, DateTime dtComplete, string strDurHD, string strDur24, string strCloseOnSchedule)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [problem] " +
                            "SET sys_problem_hdmins=@strDurHD, " +
                            "sys_problem_24mins=@strDur24, " +
                            "sys_problem_status=@strStatus, " +
                            "sys_problem_closedate=@dtComplete, " +
                            "sys_closedonschedule=@strCloseOnSchedule " +
                          "WHERE sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strStatus";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strStatus;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strDurHD";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strDurHD;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strDur24";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strDur24;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtComplete";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtComplete;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strCloseOnSchedule";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strCloseOnSchedule;
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Returns true when the problem has a suspension row whose end is still unset;
    /// isnull(sys_suspend_end, 0)=0 treats NULL as 0. CompleteProblemSuspention uses the same
    /// condition to close exactly those rows.
    /// </summary>
    public static bool CheckExistProblemSus(string strProblemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM suspend WHERE sys_problem_id=@strProblemId AND isnull(sys_suspend_end, 0)=0";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Clears the resolve deadline and its emailed marker only when the deadline is later than
    /// dtFrom. With sys_resolve at 10:00 and dtFrom 09:00 both are cleared; with dtFrom 11:00
    /// nothing changes, and a NULL deadline never matches the comparison.
    /// </summary>
    public static bool UpdProblemResolve(string strProblemId, DateTime dtFrom)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_resolve = NULL, sys_resolve_emailed = NULL WHERE sys_problem_id=@strProblemId AND sys_resolve>@dtFrom";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtFrom";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtFrom;
        cmd.Parameters.Add(objParam);


        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Same rule as UpdProblemResolve for the first escalation: sys_escalate1 and
    /// sys_escalate1_emailed are cleared only when sys_escalate1 is after dtFrom.
    /// </summary>
    public static bool UpdProblemEsc1(string strProblemId, DateTime dtFrom)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_escalate1 = NULL, sys_escalate1_emailed = NULL WHERE sys_problem_id=@strProblemId AND sys_escalate1>@dtFrom";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtFrom";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtFrom;
        cmd.Parameters.Add(objParam);


        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Same rule for the second escalation and its emailed marker.
    /// </summary>
    public static bool UpdProblemEsc2(string strProblemId, DateTime dtFrom)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_escalate2 = NULL, sys_escalate2_emailed = NULL WHERE sys_problem_id=@strProblemId AND sys_escalate2>@dtFrom";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtFrom";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtFrom;
        cmd.Parameters.Add(objParam);


        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Same rule for the third escalation and its emailed marker.
    /// </summary>
    public static bool UpdProblemEsc3(string strProblemId, DateTime dtFrom)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_escalate3 = NULL, sys_escalate3_emailed = NULL WHERE sys_problem_id=@strProblemId AND sys_escalate3>@dtFrom";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtFrom";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtFrom;
        cmd.Parameters.Add(objParam);


        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Replaces all four deadlines at once and resets every emailed marker to NULL. Each string is
    /// "" for NULL or text for DateTime.Parse under the current culture; bad text throws
    /// FormatException and null throws ArgumentNullException while the parameters are built, before
    /// the command runs, so no deadline is half-written.
    /// </summary>
    public static bool UpdProblemEscEmail(string strProblemId, string strReslv, string strEsc1, string strEsc2, string strEsc3)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_resolve=@strReslv, sys_escalate1=@strEsc1,sys_escalate2=@strEsc2,sys_escalate3=@strEsc3, " +
                            "sys_resolve_emailed=NULL,sys_escalate1_emailed=NULL,sys_escalate2_emailed=NULL,sys_escalate3_emailed=NULL " +
                            "WHERE sys_problem_id=@strProblemId";

        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strReslv";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strReslv == "")
        { objParam.Value = System.DBNull.Value; }
        else
        { objParam.Value = DateTime.Parse(strReslv); }
        cmd.Parameters.Add(objParam);
        
        objParam = new SqlParameter();
        objParam.ParameterName = "@strEsc1";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strEsc1 == "")
        { objParam.Value = System.DBNull.Value; }
        else
        { objParam.Value = DateTime.Parse(strEsc1); }
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strEsc2";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strEsc2 == "")
        { objParam.Value = System.DBNull.Value; }
        else
        { objParam.Value = DateTime.Parse(strEsc2); }
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strEsc3";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strEsc3 == "")
        { objParam.Value = System.DBNull.Value; }
        else
        { objParam.Value = DateTime.Parse(strEsc3); }
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Closes every open suspension row of the problem by setting its end time and ending user; the
    /// match is the same as in CheckExistProblemSus, so after the update that check finds none of
    /// the closed rows.
    /// </summary>
    public static bool CompleteProblemSuspention(string strProblemId, DateTime dtEnd, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE suspend SET sys_suspend_end=@dtEnd, sys_suspend_end_user=@strUser WHERE sys_problem_id=@strProblemId AND isnull(sys_suspend_end, 0)=0";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@dtEnd";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = dtEnd;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUser;
        cmd.Parameters.Add(objParam);


        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Moves the problem to a new status, clears its close date and closed-on-schedule flag, stamps
    /// sys_problemdatereopened with the database server's GETDATE() and adds 1 to the reopen count.
    /// If that count is NULL, NULL + 1 stays NULL in SQL.
    /// </summary>
    public static bool ReOpenProblem(string strProblemId, string strNewStatus)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_problem_status=@strNewStatus, sys_problem_closedate = Null, sys_closedonschedule = 0, sys_problemdatereopened=GETDATE(), sys_problemcountreopened = sys_problemcountreopened + 1 WHERE sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strNewStatus";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strNewStatus;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Sets a new status and clears the close date and closed-on-schedule flag like ReOpenProblem,
    /// but leaves the reopen date and count alone.
    /// </summary>
    public static bool UpdProblemStatus(string strProblemId, string strNewStatus)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_problem_status=@strNewStatus, sys_problem_closedate = Null, sys_closedonschedule = 0 WHERE sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strNewStatus";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strNewStatus;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Copies a mail's attachments into the problem's attachment folder. A mail with no folder
    /// returns true, as there is nothing to copy. The target folder is created when missing, then
    /// each file directly in the mail folder is copied unless its extension is in the skip list;
    /// subfolders are not copied. A failure on one file is logged and the loop goes on, while a
    /// failure outside the loop is logged and returns false.
    /// </summary>
    public static bool CopyAttachFrmMail(String strMailId, String strProblemId)
    {
        string strToFolder;
        string strFrFolder;
        strToFolder = HostingEnvironment.MapPath(DataCommon.ProblemAttachFolder + strProblemId);
        strFrFolder = HostingEnvironment.MapPath(DataCommon.MailInFolder + strMailId);
        
        try
        {
            if(Directory.Exists(strFrFolder) == false)
            {
                return true;
            }
            string[] attachdirs;
            attachdirs = Directory.GetDirectories(strFrFolder);
           
            if (Directory.Exists(strToFolder) == false)
            {
                Directory.CreateDirectory(strToFolder);
            }
            
            DirectoryInfo dirInfo = new DirectoryInfo(strFrFolder);

            DirectoryInfo[] tmpdirs = dirInfo.GetDirectories();

            string frFullPath = dirInfo.FullName;

            string extension;
            string fullPath;
            string toPath;

            FileInfo[] allFiles = dirInfo.GetFiles();
            foreach (FileInfo file in allFiles)
            {
                fullPath = file.FullName;
                // Extensions are lowercased first, so ".EXE" and ".exe" are both skipped. The list
                // covers executables, scripts and ASP.NET and IIS page, handler and config types;
                // a file with any of them is not copied and nothing is logged for it.
                extension = file.Extension.ToLower();
                if (
                   extension==".dll" 
                   || extension == ".hta"
                   || extension == ".exe"
                   || extension==".vbs" 
                   || extension==".asp"
                   || extension == ".aspx"
                   || extension==".js"
                   || extension == ".ashx" || extension == ".asmx" || extension == ".asa" || extension == ".cer" || extension == ".cdx" || extension == ".ascx"
                   || extension == ".master" || extension == ".axd" || extension == ".svc" || extension == ".soap" || extension == ".rem" || extension == ".config"
                   || extension == ".cshtml" || extension == ".vbhtml" || extension == ".shtml" || extension == ".shtm" || extension == ".stm" || extension == ".asax")
                {
                    continue;
                }
                else
                {
                    // The target path is the source path with the mail folder's full name replaced
                    // by the problem folder, keeping the file name: a.txt in the mail folder
                    // becomes a.txt in the problem folder.
                    toPath = fullPath.Replace(frFullPath, strToFolder);
                    try
                    {
                        // overwrite is false, so a file that already exists in the problem folder
                        // throws; the catch below logs it and the existing file is kept.
                        file.CopyTo(toPath, false);
                    }
                    catch (Exception er)
                    {
                        LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", er.Message, DateTime.Now);
                    }
                }
            }
        }
        catch (Exception err)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", err.Message, DateTime.Now);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Builds, without running, the query for problem mail content: all problem columns plus the
    /// forename and surname of the logging and assigned users from the user table. Left joins keep
    /// the problem row when either user is missing, with those name columns NULL. No connection is
    /// set on the command.
    /// </summary>
    public static SqlCommand GetProblemMailCmd(string strProlemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT problem.*,[assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname FROM [problem] left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username WHERE sys_problem_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProlemId;
        cmd.Parameters.Add(objParam);
        return cmd;
    }
    public static SqlCommand GetLinkedOpenRequestCmd(string strProblemId, string strReqId)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT [req_problem_change].*, [request].*,[problem].*,[assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname,[linkrequestassignedto].sys_forename as sys_linkrequestassignedto_forename, [linkrequestassignedto].sys_surname as sys_linkrequestassignedto_surname FROM [req_problem_change],[request] left join [user] as linkrequestassignedto on request.sys_assignedto=[linkrequestassignedto].sys_username,[problem] left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username WHERE [req_problem_change].sys_problem_id=[problem].sys_problem_id AND [req_problem_change].sys_problem_id=@strProblemId AND [req_problem_change].sys_request_id=[request].sys_request_id AND [req_problem_change].sys_request_id=@strReqId ";
            cmd.CommandType = System.Data.CommandType.Text;
            SqlParameter objParam = new SqlParameter();
            objParam.ParameterName = "@strProblemId";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strProblemId;
            cmd.Parameters.Add(objParam);

            cmd.Parameters.AddWithValue("@strReqId", strReqId);
            return cmd;
        }

    /// <summary>
    /// Builds the mail query for one comment. The RIGHT JOIN starts from comments, so the comment
    /// row comes back even when its problem row is missing, with the problem and user name columns
    /// NULL.
    /// </summary>
    public static SqlCommand GetProblemCommentsMailCmd(string strCommentId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT problem.*,[comments].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname FROM [problem] RIGHT JOIN [comments] ON [problem].sys_problem_id = [comments].sys_problem_id left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username WHERE [comments].sys_comment_id=@strId";

        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strCommentId;
        cmd.Parameters.Add(objParam);
        return cmd;
    }
    /// <summary>
    /// Like GetProblemCommentsMailCmd, plus the forename and surname of the user row whose
    /// sys_email equals strUserEmail. That row is cross-joined, so no matching user gives no rows,
    /// and two users sharing the address give two rows for the same comment.
    /// </summary>
    public static SqlCommand GetProblemCommentsMailCmd4AdditionalUser(string strCommentId, string strUserEmail)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT [user].sys_forename AS sys_user_forename, [user].sys_surname AS sys_user_surname, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname,problem.*,[comments].* " +
                    "FROM [user], [problem] RIGHT JOIN " +
                        "[comments] ON [problem].sys_problem_id = [comments].sys_problem_id left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username " +
                    "WHERE [comments].sys_comment_id=@strId and [user].sys_email=@strUserEmail";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strCommentId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUserEmail";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUserEmail;
        cmd.Parameters.Add(objParam);

        return cmd;
    }
    /// <summary>
    /// Same as GetProblemCommentsMailCmd4AdditionalUser but the addressee is looked up in euser;
    /// the logging and assigned names still come from user.
    /// </summary>
    public static SqlCommand GetProblemCommentsMailCmd4AdditionalEndUser(string strCommentId, string strUserEmail)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT [euser].sys_forename AS sys_euser_forename, [euser].sys_surname AS sys_euser_surname, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname,problem.*,[comments].* " +
                    "FROM [euser], [problem] RIGHT JOIN " +
                        "[comments] ON [problem].sys_problem_id = [comments].sys_problem_id left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username " +
                    "WHERE [comments].sys_comment_id=@strId and [euser].sys_email=@strUserEmail";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strCommentId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUserEmail";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strUserEmail;
        cmd.Parameters.Add(objParam);

        return cmd;
    }
    /// <summary>
    /// Builds the mail query for one action, with its problem and user names; the RIGHT JOIN keeps
    /// the action row when its problem is missing.
    /// </summary>
    public static SqlCommand GetProblemActionMailCmd(string strActionId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT problem.*,[action].*, [assignedtouser].sys_forename as sys_assignedto_forename, [assignedtouser].sys_surname as sys_assignedto_surname, [loggedbyuser].sys_forename as sys_loggedby_forename, [loggedbyuser].sys_surname as sys_loggedby_surname FROM [problem] RIGHT JOIN [action] ON [problem].sys_problem_id = [action].sys_problem_id left join [user] as loggedbyuser on problem.sys_loggedby=[loggedbyuser].sys_username left join [user] as assignedtouser on problem.sys_assignedto=[assignedtouser].sys_username WHERE [action].sys_action_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strActionId;
        cmd.Parameters.Add(objParam);
        return cmd;
    }
    /// <summary>
    /// Sets the resolve deadline from strExpire and the three escalation deadlines; "" gives NULL
    /// and any other text goes through DateTime.Parse, so a null string reaches Parse and throws.
    /// The emailed markers are not reset here, unlike UpdProblemEscEmail.
    /// </summary>
    public static bool UpdEscalation(string strProblemId, string strEsc1, string strEsc2, string strEsc3, string strExpire)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problem SET sys_resolve=@strExpire, sys_escalate1=@strEsc1, sys_escalate2=@strEsc2, sys_escalate3=@strEsc3 WHERE sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strExpire";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strExpire != "") { objParam.Value = DateTime.Parse(strExpire); } else { objParam.Value = System.DBNull.Value; }
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strEsc1";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strEsc1 != "") { objParam.Value = DateTime.Parse(strEsc1); } else { objParam.Value = System.DBNull.Value; }
        cmd.Parameters.Add(objParam);
        

        objParam = new SqlParameter();
        objParam.ParameterName = "@strEsc2";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strEsc2 != "") { objParam.Value = DateTime.Parse(strEsc2); } else { objParam.Value = System.DBNull.Value; }
        cmd.Parameters.Add(objParam);


        objParam = new SqlParameter();
        objParam.ParameterName = "@strEsc3";
        objParam.Direction = System.Data.ParameterDirection.Input;
        if (strEsc3 != "") { objParam.Value = DateTime.Parse(strEsc3); } else { objParam.Value = System.DBNull.Value; }
        cmd.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Returns the open problems assigned to one user, with the same open-status rule as
    /// GetOpenProblem.
    /// </summary>
    public static DataSet GetUserOpenProblem(string strUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM problem WHERE sys_assignedto=@strUser AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
            cmd.CommandType = System.Data.CommandType.Text;
            SqlParameter objParam = new SqlParameter();
            objParam.ParameterName = "@strUser";
            objParam.Direction = System.Data.ParameterDirection.Input;
            objParam.Value = strUser;
            cmd.Parameters.Add(objParam);

            return LayUtilDA.GetDSCMD(cmd);
        }
        /// <summary>
        /// Count of GetUserOpenProblem rows; 0 when no DataSet or table comes back.
        /// </summary>
        public static Int32 GetUserOpenProblemCnt(string strUser)
        {
            DataSet ds = GetUserOpenProblem(strUser);
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// Count of GetOpenProblem rows, which are loaded in full to be counted.
        /// </summary>
        public static Int32 GetOpenProblemCnt()
        {
            DataSet ds = GetOpenProblem();
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// Returns every problem whose status has sys_problem_suspend equal to 1.
        /// </summary>
        public static DataSet GetProblemByHold()
    {
        string strSql = "SELECT * FROM problem " +
                        "WHERE sys_problem_status in (SELECT sys_problem_status_id FROM [problemstatus] WHERE [sys_problem_suspend]=1)";
        return LayUtilDA.GetDSSQL(strSql);

    }
        /// <summary>
        /// Count of GetProblemByHold rows; 0 when no DataSet or table comes back.
        /// </summary>
        public static Int32 GetProblemCntByHold()
        {
            DataSet ds = GetProblemByHold();
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// Returns open problems whose resolve deadline is before the database server's current
        /// time; a NULL sys_resolve never matches.
        /// </summary>
        public static DataSet GetProblemByOutSLA()
        {
            string strSql = "SELECT * FROM problem " +
                            "WHERE sys_resolve<getdate() AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
            return LayUtilDA.GetDSSQL(strSql);

        }
        /// <summary>
        /// Count of GetProblemByOutSLA rows.
        /// </summary>
        public static Int32 GetProblemByOutSLACnt()
        {
            DataSet ds = GetProblemByOutSLA();
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// Returns open problems at the first escalation level: escalate1 has passed and the next
        /// deadline that is set is still ahead, checking escalate2, then escalate3, then resolve,
        /// or no later deadline exists. With escalate1 an hour ago, escalate2 NULL and escalate3
        /// tomorrow, the second branch matches; once escalate3 passes the problem leaves this list
        /// and GetProblemByLevel3 picks it up.
        /// </summary>
        public static DataSet GetProblemByLevel1()
    {
        string strSql = "SELECT * FROM problem " +
                        "WHERE ( sys_escalate1<getdate() AND ((sys_escalate2 is NOT NULL AND sys_escalate2>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate2 is NULL AND sys_escalate3 is NULL AND sys_resolve is NULL) )) " +
                        "AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
        return LayUtilDA.GetDSSQL(strSql);

    }
        /// <summary>
        /// Count of GetProblemByLevel1 rows.
        /// </summary>
        public static Int32 GetProblemByLevel1Cnt()
        {
            DataSet ds = GetProblemByLevel1();
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// Second level: escalate2 has passed and the next set deadline among escalate3 and resolve
        /// is still ahead, or neither is set. escalate1 is not checked, so its value does not
        /// affect membership.
        /// </summary>
        public static DataSet GetProblemByLevel2()
        {
            string strSql = "SELECT * FROM problem " +
                            "WHERE (sys_escalate2<getdate() AND ((sys_escalate3 is NOT NULL AND sys_escalate3>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_escalate3 is NULL AND sys_resolve is NULL) )) " +
                            "AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
            return LayUtilDA.GetDSSQL(strSql);

        }
        /// <summary>
        /// Count of GetProblemByLevel2 rows.
        /// </summary>
        public static Int32 GetProblemByLevel2Cnt()
        {
            DataSet ds = GetProblemByLevel2();
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// Third level: escalate3 has passed and resolve is still ahead or unset. Once resolve
        /// passes, the problem leaves all three level lists and GetProblemByOutSLA lists it
        /// instead.
        /// </summary>
        public static DataSet GetProblemByLevel3()
        {
            string strSql = "SELECT * FROM problem " +
                            "WHERE (sys_escalate3<getdate() AND ((sys_resolve is NOT NULL AND sys_resolve>getdate()) OR (sys_resolve is NULL) )) " +
                            "AND (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
            return LayUtilDA.GetDSSQL(strSql);

        }
        /// <summary>
        /// Count of GetProblemByLevel3 rows.
        /// </summary>
        public static Int32 GetProblemByLevel3Cnt()
        {
            DataSet ds = GetProblemByLevel3();
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return 0;
        }    
    #endregion
    /// <summary>
    /// Returns the assetsaffected rows of a problem; ClearAssets and InsAssets rewrite that set.
    /// </summary>
    public static DataSet GetAssets(string strItemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [assetsaffected] WHERE sys_problem_id=@strItemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strItemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strItemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Deletes all assetsaffected rows of the item. ClearAssets followed by one InsAssets per asset
    /// replaces the set; these are separate commands, so a failure partway leaves the list partly
    /// written.
    /// </summary>
    public static bool ClearAssets(string strItemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [assetsaffected] WHERE sys_problem_id=@strItemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strItemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strItemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// The insert lists no columns, so values bind by the table's column order: item id, NULL,
    /// text, value. Adding or reordering columns in assetsaffected changes where these values land
    /// or makes the insert fail.
    /// </summary>
    public static bool InsAssets(string strItemId, string strText, string strVal)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO [assetsaffected] VALUES(@strItemId, NULL, @strText, @strVal)";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strItemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strItemId;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strText";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strText;
        cmd.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strVal";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strVal;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Deletes every req_problem_change row of the problem, request and change links alike; the
    /// linked requests and changes remain.
    /// </summary>
    public static bool RemvProblemLinks(string strProblemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM req_problem_change WHERE req_problem_change.sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);

    }
    /// <summary>
    /// Deletes the problem's assetsaffected rows; the same effect as ClearAssets for the same id.
    /// </summary>
    public static bool RemvAssetsAffected(string strProblemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM assetsaffected WHERE assetsaffected.sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);

    }
    /// <summary>
    /// Deletes the problem's itserviceitem rows; the same effect as ClearItServices for the same
    /// id.
    /// </summary>
    public static bool RemvITServiceAffected(string strProblemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM itserviceitem WHERE itserviceitem.sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Deletes the problem's cost records in two steps. Transactions go first because they are
    /// found through costsummary's sys_cost_id values; deleting the summaries first would leave the
    /// subquery empty and the transactions in place. The first step's result is ignored, so the
    /// returned bool reflects only the summary delete.
    /// </summary>
    public static bool RemvProblemCost(string strProblemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM costtransaction WHERE sys_cost_id IN (SELECT sys_cost_id FROM costsummary WHERE sys_problem_id=@strProblemId)";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        LayUtilDA.RunSqlCmd(cmd);

        cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM costsummary WHERE sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;

        // A new SqlParameter is built because the first one already belongs to the previous
        // command's collection, and one parameter cannot be added to two collections.
        objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);

    }
    /// <summary>
    /// Returns the raw link rows of the problem, request and change links alike, without joining
    /// the linked records.
    /// </summary>
    public static DataSet GetProblemLinks(string strProblemId)
    {

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM req_problem_change WHERE req_problem_change.sys_problem_id=@strProblemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strProblemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strProblemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Returns the problem's IT service items joined to their itservice rows; an item whose service
    /// id has no itservice row is left out.
    /// </summary>
    public static DataSet GetItServices(string strItemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [itserviceitem] INNER JOIN [itservice] ON [itserviceitem].sys_itservice_id=[itservice].sys_itservice_id WHERE sys_problem_id=@strItemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strItemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strItemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Deletes all itserviceitem rows of the item; followed by InsItServices calls it replaces the
    /// set.
    /// </summary>
    public static bool ClearItServices(string strItemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [itserviceitem] WHERE sys_problem_id=@strItemId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strItemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strItemId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Column-less insert: values bind by itserviceitem's column order, item id, NULL, then the
    /// service value, so a change to that table's columns changes the mapping.
    /// </summary>
    public static bool InsItServices(string strItemId, string strVal)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO [itserviceitem] VALUES(@strItemId,NULL,@strVal)";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strItemId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strItemId;
        cmd.Parameters.Add(objParam);
        objParam = new SqlParameter();
        objParam.ParameterName = "@strVal";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strVal;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Loads one comment with its problem's columns; the RIGHT JOIN keeps the comment when its
    /// problem row is missing. Both tables carry sys_problem_id, so the result holds that name
    /// twice.
    /// </summary>
    public static DataSet GetPrbCommFullInfo(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT [comments].*, [problem].* FROM [problem] RIGHT JOIN [comments] ON [problem].sys_problem_id = [comments].sys_problem_id WHERE [comments].sys_comment_id=@strId";
        cmd.CommandType = System.Data.CommandType.Text;
        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = System.Data.ParameterDirection.Input;
        objParam.Value = strId;
        cmd.Parameters.Add(objParam);
        return LayUtilDA.GetDSCMD(cmd);
    }

}
