/*
 * Data access for priorities: reading the priority table, counting and rewriting rows in other
 * tables that refer to a priority id, deleting a priority, and changing priority order through
 * stored procedures. Reads and single writes go through LayUtilDA, which takes a parameterized
 * SqlCommand and returns a DataSet or a bool. Renaming an id is the one multi-step write.
 * UpdateDependant opens its own connection and transaction and hands each of its eight UPDATEs to
 * RunInTran, which enlists the command and, on failure, rolls back and closes the connection. The
 * count methods report how many rows still refer to an id, and DelPriority removes the priority
 * row alone.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public class LibPriorityDA
{
    public LibPriorityDA()
    {
    }

    #region Get Priority Info

    /// <summary>
    /// An empty strPriority returns every priority ordered by sys_priority_order. Otherwise only
    /// the row whose sys_priority_id equals it is returned.
    /// </summary>
    public static DataSet GetPriorityInfo(string strPriority)
    {
        if (strPriority == "")
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM priority ORDER BY sys_priority_order");
        }
        else
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM priority WHERE sys_priority_id=@sys_priority_id";
            myCommand.CommandType = CommandType.Text;
            SqlParameter myParm = new SqlParameter();
            myParm.ParameterName = "@sys_priority_id";
            myParm.Direction = ParameterDirection.Input;
            myParm.Value = strPriority;
            myCommand.Parameters.Add(myParm);
            return LayUtilDA.GetDSCMD(myCommand);
        }
    }
    #endregion

    #region Get RequestClass Info

    /// <summary>
    /// Returns request classes whose sys_formgenerator is not 1, ordered by id. Under SQL
    /// comparison rules, rows with a NULL sys_formgenerator are also left out, because NULL
    /// &lt;&gt; 1 is not true.
    /// </summary>
    public static DataSet GetRequestClass()
    {
        return LayUtilDA.GetDSSQL("select * from [requestclass] where sys_formgenerator <> 1 order by sys_requestclass_id");
    }
    #endregion

    #region Get Site Priority Info
    /// <summary>
    /// Returns the priorities offered at any site that analsite links to strUser, in priority
    /// order. analsite supplies the user's site ids, and priorityavail supplies the priority ids
    /// for those sites. Because of the IN test, each priority appears once even when several of the
    /// user's sites offer it.
    /// </summary>
    public static DataSet GetUserSitePri(string strUser)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM priority WHERE sys_priority_id IN (SELECT sys_priority_id FROM priorityavail WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser)) ORDER BY sys_priority_order";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strUser";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strUser;
        myCommand.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(myCommand);
    }

    /// <summary>
    /// Same chain as GetUserSitePri, except that the user's sites come from euser, matched on
    /// sys_eusername, instead of from analsite.
    /// </summary>
    public static DataSet GetUserSitePriAslam(string strUser)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = @"SELECT * FROM priority WHERE sys_priority_id IN 
                (SELECT sys_priority_id FROM priorityavail WHERE sys_siteid IN (SELECT sys_siteid FROM euser WHERE [sys_eusername]=@strUser)) ORDER BY sys_priority_order";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strUser";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strUser;
        myCommand.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(myCommand);
    }
    #endregion

    #region Check Exist
    public static bool CheckExistPri(string strPriority)
    {
        // An empty id is rejected before any query. GetPriorityInfo("") returns all priorities, so
        // without this check any non-empty priority table would look like a match.
        if (strPriority == "")
            return false;
        else
        {
            DataSet ds = GetPriorityInfo(strPriority);
            // False covers three cases: no matching row, a null DataSet, and a DataSet with no
            // tables.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return true;
            else
                return false;
        }
    }
    #endregion

    #region Update Priority Dependent
    /// <summary>
    /// Moves every reference from strOldId to strNewId across request, requesttemplate,
    /// priorityavail, requesttype, problem, action, actiontemplate and requesttypeactions. The
    /// priority row itself is not touched here. For example, renaming High to Urgent rewrites all
    /// eight tables, but the priority table still lists High until the caller changes it. The
    /// updates share one transaction; the first one that fails rolls them all back and false is
    /// returned.
    /// </summary>
    public static bool UpdateDependant(string strOldId, string strNewId)
    {
        // This method creates and owns the connection. It is closed either in RunInTran when a
        // step fails or right after the commit below.
        SqlConnection conn = new SqlConnection(DataCommon.ConnectionString);
        SqlTransaction tran;
        try
        {
            conn.Open();
            tran = conn.BeginTransaction();
        }
        catch (Exception e)
        {
            // If the connection cannot be opened or the transaction cannot start, the error is
            // logged and false is returned before any row has changed.
            conn.Close();
            LayUtil.LogInfo(LayUtil.LogType.Error, "LibPriorityDA::UpdateDependant", e.Message, DateTime.Now);
            return false;
        }

        // Every step follows one pattern: a fresh command, @strOldId and @strNewId bound to the
        // two ids, then RunInTran. For example, with "P3" and "P5", every request whose
        // sys_requestpriority is "P3" becomes "P5". A false return means RunInTran has already
        // rolled back and closed the connection, so this method only returns.
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE request SET sys_requestpriority=@strNewId WHERE sys_requestpriority=@strOldId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strOldId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strOldId;
        myCommand.Parameters.Add(myParm);
        myParm = new SqlParameter();
        myParm.ParameterName = "@strNewId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strNewId;
        myCommand.Parameters.Add(myParm);
        if (!RunInTran(myCommand, tran))
            return false;

        myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE requesttemplate SET sys_requestpriority=@strNewId WHERE sys_requestpriority=@strOldId";
        myCommand.CommandType = CommandType.Text;
        myParm = new SqlParameter();
        myParm.ParameterName = "@strOldId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strOldId;
        myCommand.Parameters.Add(myParm);
        myParm = new SqlParameter();
        myParm.ParameterName = "@strNewId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strNewId;
        myCommand.Parameters.Add(myParm);
        if (!RunInTran(myCommand, tran))
            return false;

        myCommand = new SqlCommand();
        // priorityavail links priorities to sites, and GetUserSitePri reads through it. Moving its
        // ids keeps the new id offered at the same sites as the old one.
        myCommand.CommandText = "UPDATE priorityavail SET sys_priority_id=@strNewId WHERE sys_priority_id=@strOldId";
        myCommand.CommandType = CommandType.Text; 
        myParm = new SqlParameter();
        myParm.ParameterName = "@strOldId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strOldId;
        myCommand.Parameters.Add(myParm);
        myParm = new SqlParameter();
        myParm.ParameterName = "@strNewId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strNewId;
        myCommand.Parameters.Add(myParm);
        if (!RunInTran(myCommand, tran))
            return false;

        myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE requesttype SET sys_priority_id=@strNewId WHERE sys_priority_id=@strOldId";
        myCommand.CommandType = CommandType.Text;
        myParm = new SqlParameter();
        myParm.ParameterName = "@strOldId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strOldId;
        myCommand.Parameters.Add(myParm);
        myParm = new SqlParameter();
        myParm.ParameterName = "@strNewId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strNewId;
        myCommand.Parameters.Add(myParm);
        if (!RunInTran(myCommand, tran))
            return false;

        myCommand = new SqlCommand();
        // From here on, parameters are added with AddWithValue. It sets the same names and values
        // as the explicit SqlParameter blocks above, and Input is its default direction.
        myCommand.CommandText = "UPDATE problem SET sys_priority=@strNewId WHERE sys_priority=@strOldId";
        myCommand.CommandType = CommandType.Text;
        myCommand.Parameters.AddWithValue("@strOldId", strOldId);
        myCommand.Parameters.AddWithValue("@strNewId", strNewId);
        if (!RunInTran(myCommand, tran))
            return false;

        myCommand = new SqlCommand();
        // The action, actiontemplate and requesttypeactions tables hold the priority in
        // sys_actionpriority rather than in a column named after the priority.
        myCommand.CommandText = "UPDATE action SET sys_actionpriority=@strNewId WHERE sys_actionpriority=@strOldId";
        myCommand.CommandType = CommandType.Text;
        myCommand.Parameters.AddWithValue("@strOldId", strOldId);
        myCommand.Parameters.AddWithValue("@strNewId", strNewId);
        if (!RunInTran(myCommand, tran))
            return false;

        myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE actiontemplate SET sys_actionpriority=@strNewId WHERE sys_actionpriority=@strOldId";
        myCommand.CommandType = CommandType.Text;
        myCommand.Parameters.AddWithValue("@strOldId", strOldId);
        myCommand.Parameters.AddWithValue("@strNewId", strNewId);
        if (!RunInTran(myCommand, tran))
            return false;

        myCommand = new SqlCommand();
        myCommand.CommandText = "UPDATE requesttypeactions SET sys_actionpriority=@strNewId WHERE sys_actionpriority=@strOldId";
        myCommand.CommandType = CommandType.Text;
        myCommand.Parameters.AddWithValue("@strOldId", strOldId);
        myCommand.Parameters.AddWithValue("@strNewId", strNewId);
        if (!RunInTran(myCommand, tran))
            return false;
        // The commit is reached only when all eight updates have succeeded. Until then, any of
        // them can still be rolled back together.
        tran.Commit();
        // On success the connection is closed here; on failure RunInTran has already closed it.
        conn.Close();
        return true;
    }

    // Runs cmd in tran; when it fails, tran is rolled back and its connection closed.
    private static bool RunInTran(SqlCommand cmd, SqlTransaction tran)
    {
        // The connection is read from the transaction before any rollback, because
        // SqlTransaction.Connection becomes null once the transaction has finished.
        SqlConnection conn = tran.Connection;
        // SqlClient requires a command run on a connection with an open local transaction to carry
        // that transaction; without this assignment, execution fails.
        cmd.Transaction = tran;
        // The command runs on the transaction's own connection, not a new one, so that all steps
        // share the transaction.
        if (LayUtilDA.RunSqlCmd(cmd, conn))
            return true;
        // The server may have ended the transaction itself on the error.
        try { tran.Rollback(); } catch (Exception) { }
        // UpdateDependant returns immediately after a false result and does not touch this
        // connection again.
        conn.Close();
        return false;
    }
    #endregion

    #region Delete Priority
    /// <summary>
    /// Deletes only the priority row. References in request, priorityavail and the other tables
    /// that UpdateDependant rewrites stay as they are; the count methods below report how many
    /// remain.
    /// </summary>
    public static bool DelPriority(string strId)
    {
        SqlCommand myCommand = new SqlCommand();
        // T-SQL accepts DELETE without FROM, so this deletes matching rows of the priority table.
        myCommand.CommandText = "DELETE priority WHERE sys_priority_id=@strId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strId;
        myCommand.Parameters.Add(myParm);
        return LayUtilDA.RunSqlCmd(myCommand);
    }
    #endregion

    #region Check Dependent

    /// <summary>
    /// Counts requests that use this priority by fetching their ids and counting the rows; three
    /// requests with sys_requestpriority "P3" give 3. A null DataSet or one with no tables also
    /// gives 0, so 0 covers both "no rows" and "no result set".
    /// </summary>
    public static int GetDepReqCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT sys_request_id FROM request WHERE sys_requestpriority=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;
        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }

    /// <summary>
    /// Same counting for request templates. Only sys_request_id is selected because the rows are
    /// only counted.
    /// </summary>
    public static int GetDepReqTemplateCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT sys_request_id FROM requesttemplate WHERE sys_requestpriority=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;

        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }

    /// <summary>
    /// Counts problem rows that hold the id in sys_priority. Full rows are fetched only to be
    /// counted.
    /// </summary>
    public static int GetDepProblemCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM problem WHERE sys_priority=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;

        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }

    /// <summary>
    /// Counts task templates in actiontemplate whose sys_actionpriority is this id.
    /// </summary>
    public static int GetDepTaskTemplateCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM actiontemplate WHERE sys_actionpriority=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;

        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }

    /// <summary>
    /// Counts requesttypeactions rows whose sys_actionpriority is this id.
    /// </summary>
    public static int GetDepReqTypeTaskCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM requesttypeactions WHERE sys_actionpriority=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;

        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }

    /// <summary>
    /// Counts action rows whose sys_actionpriority is this id. As above, a missing result set reads
    /// as 0.
    /// </summary>
    public static int GetDepTaskCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT * FROM action WHERE sys_actionpriority=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;

        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }

    /// <summary>
    /// Counts priorityavail rows for the id, that is, how many site links offer this priority.
    /// </summary>
    public static int GetPrioritySitesCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT sys_priority_id, sys_siteid FROM [priorityavail] WHERE sys_priority_id=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;

        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }
    
    /// <summary>
    /// Counts request types whose default sys_priority_id is this id.
    /// </summary>
    public static int GetDepReqTypeCount(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "SELECT sys_requesttype_id FROM requesttype WHERE sys_priority_id=@strPriorityId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strPriorityId";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        DataSet ds = LayUtilDA.GetDSCMD(myCommand);
        if (ds == null || ds.Tables.Count <= 0)
        {
            return 0;

        }
        else
        {
            return ds.Tables[0].Rows.Count;
        }
    }
    #endregion

    #region Update Order

    /// <summary>
    /// Calls the stored procedure Priority_Upd with the id, a direction string and the current
    /// order. How the order changes is decided inside that procedure; this method returns only
    /// RunSqlCmd's bool.
    /// </summary>
    public static bool UpdatePriorityOrder(string strPriorityId, int priorityOrder, string priorityDirection)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "Priority_Upd";
        myCommand.CommandType = CommandType.StoredProcedure;

        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_priority_id";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@priorityDirection";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = priorityDirection;
        myCommand.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@current_priority";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = priorityOrder;
        // The order is typed explicitly as Int32. The other two parameters take their type from
        // their string values.
        myParm.DbType = DbType.Int32;
        myCommand.Parameters.Add(myParm);

        return LayUtilDA.RunSqlCmd(myCommand);
    }

    /// <summary>
    /// Runs PriorityOrder_Reset for the id. RunSqlCmd's result is discarded, so this method returns
    /// nothing to its callers.
    /// </summary>
    public static void ResetPriorityOrder(string strPriorityId)
    {
        SqlCommand myCommand = new SqlCommand();
        myCommand.CommandText = "PriorityOrder_Reset";
        myCommand.CommandType = CommandType.StoredProcedure;

        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_priority_id";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strPriorityId;
        myCommand.Parameters.Add(myParm);

        LayUtilDA.RunSqlCmd(myCommand);
    }

    #endregion

}
