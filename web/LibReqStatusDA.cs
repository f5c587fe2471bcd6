/*
 * Data access for request statuses and their end-user deny lists. Each method builds a SQL query
 * or command over the status, statusdeny or request table and passes it to LayUtilDA, getting back
 * a DataSet, DataTable or bool. Values travel as named SqlParameters rather than being joined into
 * the SQL text. Lookups go either by status name or by sys_status_ID: GetStatusIdByName and
 * CheckExist build on GetReqStatusList, and CheckExistId on GetReqStatusById. The class keeps no
 * state, so its static methods need no call order.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Every member except the empty constructor is static, so an instance carries nothing and the
/// methods are used through the type.
/// </summary>
public class LibReqStatusDA
{
	public LibReqStatusDA()
	{
	}

    /// <summary>
    /// Exactly the empty string returns the full status table ordered by id. Any other value
    /// returns only rows whose sys_status equals it, so a name held by several rows yields all of
    /// them.
    /// </summary>
    public static DataSet GetReqStatusList(string strStatus)
    {
        // if the status is "", get the whole list
        if (strStatus == "")
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM status ORDER BY sys_status_id");
        }
        
        // query with param, prevent from SQL injection
        SqlCommand cmdReqStatus = new SqlCommand();
        cmdReqStatus.CommandText = "SELECT * FROM status WHERE [sys_status]=@sys_status";
        cmdReqStatus.CommandType = CommandType.Text;
        SqlParameter pReqStatus = new SqlParameter();
        pReqStatus.ParameterName = "@sys_status";
        pReqStatus.Direction = ParameterDirection.Input;
        // The name is sent as a parameter value, so quotes or other SQL characters in it are
        // compared literally.
        pReqStatus.Value = strStatus;
        cmdReqStatus.Parameters.Add(pReqStatus);

        return LayUtilDA.GetDSCMD(cmdReqStatus);
    }

    // get the status id by passing in the status name
    public static string GetStatusIdByName(string strName)
    {
        // An empty name takes the whole-list branch of GetReqStatusList, so the id returned is
        // that of the lowest sys_status_id row, if the table has any rows.
        DataSet dsStatus = LibReqStatusDA.GetReqStatusList(strName);
        // Each level is checked before indexing, so a missing DataSet, table or row ends at the
        // empty-string return instead of throwing.
        if (dsStatus != null)
        {
            if (dsStatus.Tables.Count > 0)
            {
                if (dsStatus.Tables[0].Rows.Count > 0)
                {
                    // Only the first match is used; with duplicate names the later rows are
                    // ignored.
                    return dsStatus.Tables[0].Rows[0]["sys_status_id"].ToString();
                }
            }
        }


        // An empty string, not null, is the no-match result.
        return "";
    }

    // get status list by status id
    public static DataSet GetReqStatusById(string strStatusId)
    {
        // query with param, prevent from SQL injection
        SqlCommand cmdReqStatus = new SqlCommand();
        cmdReqStatus.CommandText = "SELECT * FROM status WHERE [sys_status_ID]=@sys_status_ID";
        cmdReqStatus.CommandType = CommandType.Text;
        SqlParameter pReqStatus = new SqlParameter();
        pReqStatus.ParameterName = "@sys_status_ID";
        pReqStatus.Direction = ParameterDirection.Input;
        pReqStatus.Value = strStatusId;
        cmdReqStatus.Parameters.Add(pReqStatus);

        return LayUtilDA.GetDSCMD(cmdReqStatus);
    }

    public static bool CheckExist(string strStatus)
    {
        // The empty-name guard keeps GetReqStatusList out of its whole-list branch, which would
        // otherwise report any non-empty table as a match.
        if (strStatus == "")
        {
            return false;
        }
        System.Data.DataSet ds = GetReqStatusList(strStatus);
        // Relies on GetReqStatusList returning a DataSet with at least one table; true means one
        // or more rows carry the name.
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool CheckExistId(string strStatusId)
    {
        // An empty id returns false without querying the database.
        if (strStatusId == "")
        {
            return false;
        }
        System.Data.DataSet ds = GetReqStatusById(strStatusId);
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Inserts one status row. sys_status_ID is not in the column list, so its value comes from the
    /// table. The result is whatever LayUtilDA.RunSqlCmd reports for the command.
    /// </summary>
    public static bool InsertStatus(string strStatus, int nSuspend, int nAllowUser, int nForceColor, string strColor, int nType, string statusVal,string statuschgdays)
    {
        SqlCommand cmdReqStatus = new SqlCommand();
        cmdReqStatus.CommandText = "INSERT INTO status(sys_status, sys_suspend, sys_allowenduser, sys_statusforcecolor, sys_statuscolor, sys_status_type, sys_status_value, sys_changestatus) VALUES (@sys_status, @sys_suspend, @sys_allowenduser, @sys_statusforcecolor, @sys_statuscolor, @sys_status_type, @sys_status_value, @sys_changestatus)";
        // The integer flags and type are bound as int values; color, status value and change-days
        // are bound as strings.
        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_status";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatus;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        p.ParameterName = "@sys_suspend";
        p.Direction = ParameterDirection.Input;
        p.Value = nSuspend;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        p.ParameterName = "@sys_allowenduser";
        p.Direction = ParameterDirection.Input;
        p.Value = nAllowUser;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        p.ParameterName = "@sys_statusforcecolor";
        p.Direction = ParameterDirection.Input;
        p.Value = nForceColor;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        p.ParameterName = "@sys_statuscolor";
        p.Direction = ParameterDirection.Input;
        p.Value = strColor;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        p.ParameterName = "@sys_status_type";
        p.Direction = ParameterDirection.Input;
        p.Value = nType;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        p.ParameterName = "@sys_status_value";
        p.Direction = ParameterDirection.Input;
        p.Value = statusVal;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        p.ParameterName = "@sys_changestatus";
        p.Direction = ParameterDirection.Input;
        p.Value = statuschgdays;
        cmdReqStatus.Parameters.Add(p);
        return LayUtilDA.RunSqlCmd(cmdReqStatus);
    }


    /// <summary>
    /// Matches by old name, so every row whose sys_status equals strOldStatus receives the new
    /// values. sys_status_type, sys_status_value and sys_changestatus stay unchanged. Passing the
    /// same name as old and new keeps the name and changes only the flags and color.
    /// </summary>
    public static bool UpdateStatus(string strOldStatus, string strStatus, int nSuspend, int nAllowUser, int nForceColor, string strColor)
    {
        SqlCommand cmdReqStatus = new SqlCommand();

        cmdReqStatus.CommandText = "UPDATE status SET sys_status=@sys_status, sys_suspend=@sys_suspend, sys_allowenduser=@sys_allowenduser, sys_statusforcecolor=@sys_statusforcecolor, sys_statuscolor=@sys_statuscolor WHERE sys_status=@sys_status_old";

        // SqlClient binds parameters by name for text commands, so adding @sys_status_old first
        // does not need to match its place at the end of the command text.
        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_status_old";
        p.Direction = ParameterDirection.Input;
        p.Value = strOldStatus;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_status";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatus;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_suspend";
        p.Direction = ParameterDirection.Input;
        p.Value = nSuspend;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_allowenduser";
        p.Direction = ParameterDirection.Input;
        p.Value = nAllowUser;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_statusforcecolor";
        p.Direction = ParameterDirection.Input;
        p.Value = nForceColor;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_statuscolor";
        p.Direction = ParameterDirection.Input;
        p.Value = strColor;
        cmdReqStatus.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(cmdReqStatus);
    }

    /// <summary>
    /// Updates one status by id, including its type and change-days. It does not touch
    /// sys_status_value, which in this class only InsertStatus writes.
    /// </summary>
    public static bool UpdateStatusById(string strStatusID, string strStatus, int nSuspend, int nAllowUser, int nForceColor, string strColor, int nType,string statuschgdays)
    {
        SqlCommand cmdReqStatus = new SqlCommand();

        cmdReqStatus.CommandText = "UPDATE status SET sys_status=@sys_status, sys_suspend=@sys_suspend, sys_allowenduser=@sys_allowenduser, sys_statusforcecolor=@sys_statusforcecolor, sys_statuscolor=@sys_statuscolor,sys_status_type=@sys_status_type, sys_changestatus=@statuschgdays WHERE sys_status_ID=@sys_status_ID";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_status_ID";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatusID;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_status";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatus;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_suspend";
        p.Direction = ParameterDirection.Input;
        p.Value = nSuspend;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_allowenduser";
        p.Direction = ParameterDirection.Input;
        p.Value = nAllowUser;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_statusforcecolor";
        p.Direction = ParameterDirection.Input;
        p.Value = nForceColor;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_statuscolor";
        p.Direction = ParameterDirection.Input;
        p.Value = strColor;
        cmdReqStatus.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_status_type";
        p.Direction = ParameterDirection.Input;
        p.Value = nType;
        cmdReqStatus.Parameters.Add(p);
        p = new SqlParameter();
        // The parameter name differs from the column sys_changestatus. It only has to match the
        // @statuschgdays placeholder in the command text.
        p.ParameterName = "@statuschgdays";
        p.Direction = ParameterDirection.Input;
        p.Value = statuschgdays;
        cmdReqStatus.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(cmdReqStatus);
    }

    // check to see if there are dependant records of this status
    public static int CheckDependant(string strStatusID)
    {
        // Counts requests whose sys_requeststatus holds this id by fetching their ids and counting
        // the returned rows. Zero means no request refers to the status.
        SqlCommand cmdReqStatus = new SqlCommand();
        cmdReqStatus.CommandText = "SELECT sys_request_id FROM request WHERE request.sys_requeststatus=@sys_status_ID";
        cmdReqStatus.CommandType = CommandType.Text;
        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_status_ID";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatusID;
        cmdReqStatus.Parameters.Add(p);

        DataSet dsDepend = LayUtilDA.GetDSCMD(cmdReqStatus);

        return dsDepend.Tables[0].Rows.Count;
    }

    public static bool DeleteStatusDeny(string strStatusID)
    {
        SqlCommand cmdReqStatus = new SqlCommand();
        // Removes every deny entry for the status, user and group entries alike, because the
        // filter is the status id alone.
        cmdReqStatus.CommandText = "DELETE FROM statusdeny WHERE sys_status_ID=@sys_status_ID";
        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_status_ID";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatusID;
        cmdReqStatus.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(cmdReqStatus);
    }

    public static bool DeleteStatus(string strStatusID)
    {
        SqlCommand cmdReqStatus = new SqlCommand();
        // Deletes only the status row. Deny entries and requests that point at the id are handled
        // separately, through DeleteStatusDeny and CheckDependant.
        cmdReqStatus.CommandText = "DELETE FROM status WHERE sys_status_ID=@sys_status_ID";
        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_status_ID";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatusID;
        cmdReqStatus.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(cmdReqStatus);
    }
    // get end user's status list
    public static DataSet GetEUserStatus()
    {
        // sys_allowenduser = 1 selects statuses flagged for end users. Ordering by id matches the
        // whole-list order of GetReqStatusList.
        return LayUtilDA.GetDSSQL("SELECT * FROM status WHERE sys_allowenduser = 1 ORDER BY sys_status_id");
    }

    // get end user's status list - which are not for closed status
    public static DataSet GetEUserOpenStatus()
    {
        // Adds sys_suspend<>2 to the end-user filter. Rows with a NULL sys_suspend also drop out,
        // because a comparison with NULL is not true in SQL.
        return LayUtilDA.GetDSSQL("SELECT * FROM status WHERE sys_allowenduser = 1 AND sys_suspend<>2 ORDER BY sys_status_id");
    }
    // get a status's end user deny list
    public static DataTable GetStatusDeny(string strStatusID)
    {
        SqlCommand cmdStatusDeny = new SqlCommand();
        // Returns user and group deny rows together. Rows from AddUser2StatusDeny fill
        // sys_username, and rows from AddGrp2StatusDeny fill sys_analgroup; the other column keeps
        // the table's default.
        cmdStatusDeny.CommandText = "SELECT * FROM statusdeny WHERE sys_status_ID=@sys_status_ID";
        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_status_ID";
        p.Direction = ParameterDirection.Input;
        p.Value = strStatusID;
        cmdStatusDeny.Parameters.Add(p);
        return LayUtilDA.GetDTCMD(cmdStatusDeny);
    }

    // remove a user from end user's status deny list
    public static bool RmUserFromStatusDeny(string strStatusID, string strUser)
    {
        SqlCommand cmdStatusDeny = new SqlCommand();
        cmdStatusDeny.CommandText = "DELETE FROM statusdeny WHERE sys_status_ID=@sys_status_ID AND sys_username=@sys_username";
        // AddWithValue infers the SQL type from the .NET value, so the id and the name are both
        // sent as strings. Every matching row is deleted, so duplicate entries for the user all
        // go.
        cmdStatusDeny.Parameters.AddWithValue("@sys_status_ID", strStatusID);
        cmdStatusDeny.Parameters.AddWithValue("@sys_username", strUser);

        return LayUtilDA.RunSqlCmd(cmdStatusDeny);
    }

    // add user to end user's status deny list
    public static bool AddUser2StatusDeny(string strStatusID, string strUser)
    {
        SqlCommand cmdStatusDeny = new SqlCommand();
        // Nothing here checks for an existing entry, so a repeated call adds another row unless
        // the table rejects it.
        cmdStatusDeny.CommandText = "INSERT INTO statusdeny(sys_status_ID, sys_username) VALUES(@sys_status_ID, @sys_username)";
        cmdStatusDeny.Parameters.AddWithValue("@sys_status_ID", strStatusID);
        cmdStatusDeny.Parameters.AddWithValue("@sys_username", strUser);

        return LayUtilDA.RunSqlCmd(cmdStatusDeny);
    }

    // remove group from end user's status deny list
    public static bool RmGrpFromStatusDeny(string strStatusID, string strGrp)
    {
        SqlCommand cmdStatusDeny = new SqlCommand();
        // Removes only group rows for this status whose sys_analgroup matches; user rows for the
        // same status stay.
        cmdStatusDeny.CommandText = "DELETE FROM statusdeny WHERE sys_status_ID=@sys_status_ID AND sys_analgroup=@sys_analgroup";
        cmdStatusDeny.Parameters.AddWithValue("@sys_status_ID", strStatusID);
        cmdStatusDeny.Parameters.AddWithValue("@sys_analgroup", strGrp);

        return LayUtilDA.RunSqlCmd(cmdStatusDeny);
    }

    // add group to end user's status deny list
    public static bool AddGrp2StatusDeny(string strStatusID, string strGrp)
    {
        SqlCommand cmdStatusDeny = new SqlCommand();
        // As with users, no existing-entry check is made before inserting the group row.
        cmdStatusDeny.CommandText = "INSERT INTO statusdeny(sys_status_ID, sys_analgroup) VALUES(@sys_status_ID, @sys_analgroup)";
        cmdStatusDeny.Parameters.AddWithValue("@sys_status_ID", strStatusID);
        cmdStatusDeny.Parameters.AddWithValue("@sys_analgroup", strGrp);

        return LayUtilDA.RunSqlCmd(cmdStatusDeny);
    }

    // get a list of status that in deny list with the corresponding useraccount
    public static DataTable GetUserDenyStatusList(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        // Matches on user name only, so group deny rows are not included, and the result spans
        // every status that lists the user.
        cmd.CommandText = "SELECT * FROM statusdeny WHERE sys_username=@sys_username";
        cmd.Parameters.AddWithValue("@sys_username", strUser);
        
        return LayUtilDA.GetDTCMD(cmd);
   }
}
