/*
 * Reads and writes rows of the itservice table, and counts rows in request and itserviceitem that
 * refer to a service. Every method is static and builds a parameterized SqlCommand, then hands it
 * to LayUtilDA: GetDSCMD runs queries and returns a DataSet, and RunSqlCmd runs changes and
 * returns a bool. A service is found either by its sys_itservice name or by its sys_itservice_id
 * key. GetItemIdByName builds on the name lookup and CheckExistId on the id lookup. The class has
 * no fields, so calls share no state and can come in any order.
 */
using System;
using System.Web;
using System.Data;

using System.Data.SqlClient;

public class LibITServiceDA
{
    #region constructor

	public LibITServiceDA()
	{
	}
    #endregion

    #region Retrieve

    /// <summary>
    /// An empty name returns every service sorted by name. Any other name returns only the rows
    /// whose sys_itservice equals it exactly.
    /// </summary>
    public static DataSet GetItemInfo(string strName)
    {
        if (strName == "")
        {
            // get list
            return LayUtilDA.GetDSSQL("SELECT * FROM itservice ORDER BY sys_itservice");
        }
        else
        {
            // get item
            String strSql = "SELECT * FROM itservice " +
                            "WHERE sys_itservice=@sys_itservice";

            // No connection is set on the command here. Running it is left to LayUtilDA.GetDSCMD.
            SqlCommand cmdCmd = new SqlCommand();
            cmdCmd.CommandText = strSql;
            cmdCmd.CommandType = CommandType.Text;

            // sys_itservice
            SqlParameter prmParam1 = new SqlParameter();
            prmParam1.ParameterName = "@sys_itservice";
            prmParam1.Direction = ParameterDirection.Input;
            // The name is bound as a parameter value instead of being joined into the SQL text, so
            // quotes in a name do not change the statement.
            prmParam1.Value = strName;
            cmdCmd.Parameters.Add(prmParam1);

            return LayUtilDA.GetDSCMD(cmdCmd);

        }
    }

    /// <summary>
    /// Returns sys_itservice_id from the first row as a string, or "" when the DataSet is null, has
    /// no tables or has no rows. Because GetItemInfo treats "" as "list all", an empty name yields
    /// the id of the first service in name order, not "".
    /// </summary>
    public static string GetItemIdByName(string strName)
    {
        DataSet dsResult = GetItemInfo(strName);
        if (dsResult != null && dsResult.Tables.Count > 0 &&
            dsResult.Tables[0].Rows.Count > 0)
        {
            return dsResult.Tables[0].Rows[0]["sys_itservice_id"].ToString();
        } else {
            return "";
        }
    }

    public static DataSet GetItemInfoById(string strId)
    {
        // An empty id returns null instead of running a query, so callers must handle a null
        // DataSet.
        if (strId == "")
        {
            return null;
        }

        // get item
        String strSql = "SELECT * FROM itservice " +
                        "WHERE sys_itservice_id=@strId";


        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = strSql;
        cmdCmd.CommandType = CommandType.Text;

        // sys_itservice_id
        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@strId";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strId;
        cmdCmd.Parameters.Add(prmParam1);

        return LayUtilDA.GetDSCMD(cmdCmd);
    }

    public static bool CheckExistId(string strId)
    {
        if (strId == "")
        {
            return false;
        }
        // The empty-id guard above is what keeps GetItemInfoById's null result from reaching the
        // Tables[0] access below.
        DataSet CheckData = GetItemInfoById(strId);

        if (CheckData.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Unlike GetItemInfo, this gives an empty name no special meaning. It is sent as a literal
    /// value, so it matches only a row whose name is ''.
    /// </summary>
    public static bool CheckExist(string strName)
    {
 
        String strSql = "SELECT * FROM itservice " +
                        "WHERE [sys_itservice]=@sys_itservice";


        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = strSql;
        cmdCmd.CommandType = CommandType.Text;

        // sys_itservice
        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strName;
        cmdCmd.Parameters.Add(prmParam1);

        DataSet CheckData = LayUtilDA.GetDSCMD(cmdCmd);
        if (CheckData.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The insert is not checked against existing names here, so CheckExist is a separate call. The
    /// result is whatever RunSqlCmd reports.
    /// </summary>
    public static bool InsertItem(string strName, string strDesc)
    {

        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = "INSERT INTO itservice(sys_itservice, sys_itservice_description) " +
                                "VALUES (@sys_itservice, @sys_itservice_description)";
        // sys_itservice
        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strName;
        cmdCmd.Parameters.Add(prmParam1);

        // sys_itservice_description
        prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice_description";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strDesc;
        cmdCmd.Parameters.Add(prmParam1);

        return LayUtilDA.RunSqlCmd(cmdCmd);
    }

    /// <summary>
    /// Rows are matched on the old name, so a rename and a description change happen in one
    /// statement. If no row has strOldName, nothing is changed.
    /// </summary>
    public static bool UpdateItem(string strOldName, string strNewName, string strDesc)
    {
        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = "UPDATE itservice SET sys_itservice=@sys_itservice_new, " +
                                        "sys_itservice_description=@sys_itservice_description " +
                                        "WHERE sys_itservice=@sys_itservice_old";

        // Parameters are added in a different order than they appear in the SQL. SqlClient binds
        // them by name, so the order does not matter.
        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice_old";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strOldName;
        cmdCmd.Parameters.Add(prmParam1);

        prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice_new";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strNewName;
        cmdCmd.Parameters.Add(prmParam1);

        prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice_description";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strDesc;
        cmdCmd.Parameters.Add(prmParam1);
        // Run sql command
        return LayUtilDA.RunSqlCmd(cmdCmd);
    }

    public static int CheckDependant(string strName)
    {
        return 0;
    }
    /// <summary>
    /// Deletes by name only. The CheckDependant* counts are separate calls and are not consulted
    /// here.
    /// </summary>
    public static bool DeleteItem(string strName)
    {
        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = "DELETE FROM itservice WHERE sys_itservice=@sys_itservice";

        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strName;
        cmdCmd.Parameters.Add(prmParam1);

        return LayUtilDA.RunSqlCmd(cmdCmd);
    }

    /// <summary>
    /// Counts request rows whose sys_itservice column equals the value passed. The count is the
    /// number of rows loaded into the DataSet, not a COUNT(*) query.
    /// </summary>
    public static int CheckDependantReq(string strId)
    {
        String strSql = "SELECT * FROM request WHERE sys_itservice=@sys_itservice";
        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = strSql;
        cmdCmd.CommandType = CommandType.Text;

        // sys_itservice
        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strId;
        cmdCmd.Parameters.Add(prmParam1);

        DataSet dsCount = LayUtilDA.GetDSCMD(cmdCmd);
        return dsCount.Tables[0].Rows.Count;
    }

    /// <summary>
    /// Counts itserviceitem rows for this service id that carry a problem link. Rows with a null
    /// sys_problem_id are excluded.
    /// </summary>
    public static int CheckDependantProblem(string strId)
    {
        String strSql = "SELECT * FROM itserviceitem WHERE sys_itservice_id=@sys_itservice_id " +
                            "AND sys_problem_id IS NOT NULL";

        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = strSql;
        cmdCmd.CommandType = CommandType.Text;

        // sys_itservice_id
        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice_id";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strId;
        cmdCmd.Parameters.Add(prmParam1);

        DataSet dsCount = LayUtilDA.GetDSCMD(cmdCmd);
        return dsCount.Tables[0].Rows.Count;
    }

    /// <summary>
    /// Same as CheckDependantProblem, but it counts only the rows whose sys_change_id is set.
    /// </summary>
    public static int CheckDependantChg(string strId)
    {
        String strSql = "SELECT * FROM itserviceitem WHERE sys_itservice_id=@sys_itservice_id " +
                            "AND sys_change_id IS NOT NULL";

        SqlCommand cmdCmd = new SqlCommand();
        cmdCmd.CommandText = strSql;
        cmdCmd.CommandType = CommandType.Text;

        // sys_itservice_id
        SqlParameter prmParam1 = new SqlParameter();
        prmParam1.ParameterName = "@sys_itservice_id";
        prmParam1.Direction = ParameterDirection.Input;
        prmParam1.Value = strId;
        cmdCmd.Parameters.Add(prmParam1);

        DataSet dsCount = LayUtilDA.GetDSCMD(cmdCmd);
        return dsCount.Tables[0].Rows.Count;
    }

    #endregion
}
