/*
 * Reads and writes rows of the problemstatus table through static methods that build parameterized
 * SqlCommand objects and pass them to LayUtilDA, which runs them. GetStatusList is the shared
 * lookup: an empty string returns every status, and any other string returns only rows whose name
 * matches. GetStatusIdByName and CheckExist build on it. Insert, update and delete return whatever
 * bool LayUtilDA.RunSqlCmd gives back. CheckDependant counts problem rows that reference a status
 * id; DeleteStatus does not call it.
 */
using System.Data;
using System.Data.SqlClient;

public class LibProblemStatusDA
{

    public LibProblemStatusDA()
    {
    }

    #region PROBLEM STATUS

    /// <summary>
    /// Only the exact empty string selects the unfiltered query. Any other value runs the filtered
    /// query, including a name with no match, which yields an empty table.
    /// </summary>
    public static DataSet GetStatusList (string strStatus) 
    {
        if (strStatus == "") {
            // This query takes no parameters, so it is a plain SQL string sorted by id.
            return LayUtilDA.GetDSSQL ("SELECT * FROM problemstatus ORDER BY sys_problem_status_id");
        }
        else 
        {
            SqlCommand cmd = new SqlCommand();
            // The name is bound as a parameter rather than concatenated into the SQL text, so
            // quotes in strStatus stay part of the value.
            cmd.CommandText = "SELECT * FROM problemstatus WHERE [sys_problem_status]=@sys_status";
            cmd.CommandType = CommandType.Text;
            SqlParameter prmStatus = new SqlParameter(); 
            prmStatus.ParameterName = "@sys_status";
            prmStatus.Direction = ParameterDirection.Input; 
            prmStatus.Value = strStatus;
            cmd.Parameters.Add(prmStatus);
            return LayUtilDA.GetDSCMD(cmd);
        }
    }

    /// <summary>
    /// Takes the first matching row's id as a string, or "" when the dataset is null, has no table
    /// or has no rows. An empty name goes through GetStatusList's unfiltered branch, so
    /// GetStatusIdByName("") returns the lowest id in the table instead of "".
    /// </summary>
    public static string GetStatusIdByName(string strName)
    {
        DataSet ds = GetStatusList(strName);
        if ( ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ) {
            return ds.Tables[0].Rows[0]["sys_problem_status_id"].ToString();
        }
        return "";
    }

    /// <summary>
    /// Has no empty-string shortcut, so "" is sent as the id value like any other string.
    /// </summary>
    public static DataSet GetStatusById(string strStatusId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM problemstatus WHERE [sys_problem_status_id]=@sys_problem_status_id";
        cmd.CommandType = CommandType.Text;
        SqlParameter prmStatusId = new SqlParameter();
        prmStatusId.ParameterName = "@sys_problem_status_id";
        prmStatusId.Direction = ParameterDirection.Input;
        prmStatusId.Value = strStatusId;
        cmd.Parameters.Add(prmStatusId);
        return LayUtilDA.GetDSCMD(cmd);
    }

    public static bool InsertStatus (string strStatus,
                                        int nSuspend,
                                        int nForceColor,
                                        string strColor,
                                        int nType)
    {
        // CommandType is left at SqlCommand's default, Text, which is what this statement needs.
        SqlCommand cmd = new SqlCommand();

        // No id column is supplied, so the new row's id is left to the database. The column list
        // and the VALUES list must stay in the same order.
        cmd.CommandText = "INSERT INTO problemstatus(sys_problem_status, sys_problem_suspend, sys_problem_statusforcecolor, sys_problem_statuscolor,sys_problem_status_type)"
                        + " VALUES (@sys_problem_status, @sys_problem_suspend, @sys_problem_statusforcecolor, @sys_problem_statuscolor,@sys_problem_status_type)";

        SqlParameter prmSys_problem_status = new SqlParameter();
        prmSys_problem_status.ParameterName = "@sys_problem_status";
        prmSys_problem_status.Direction = ParameterDirection.Input;
        prmSys_problem_status.Value = strStatus;
        cmd.Parameters.Add(prmSys_problem_status);

        SqlParameter prmSys_problem_suspend = new SqlParameter();
        prmSys_problem_suspend.ParameterName = "@sys_problem_suspend";
        prmSys_problem_suspend.Direction = ParameterDirection.Input;
        prmSys_problem_suspend.Value = nSuspend;
        cmd.Parameters.Add(prmSys_problem_suspend);

        SqlParameter prmSys_problem_statusforcecolor = new SqlParameter();
        prmSys_problem_statusforcecolor.ParameterName = "@sys_problem_statusforcecolor";
        prmSys_problem_statusforcecolor.Direction = ParameterDirection.Input;
        prmSys_problem_statusforcecolor.Value = nForceColor;
        cmd.Parameters.Add(prmSys_problem_statusforcecolor);

        SqlParameter prmSys_problem_statuscolor = new SqlParameter();
        prmSys_problem_statuscolor.ParameterName = "@sys_problem_statuscolor";
        prmSys_problem_statuscolor.Direction = ParameterDirection.Input;
        prmSys_problem_statuscolor.Value = strColor;
        cmd.Parameters.Add(prmSys_problem_statuscolor);

        SqlParameter prmType = new SqlParameter();
        prmType.ParameterName = "@sys_problem_status_type";
        prmType.Direction = ParameterDirection.Input;
        prmType.Value = nType;
        cmd.Parameters.Add(prmType);


        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Overwrites all five columns of the row with the given id, so callers must pass the current
    /// value of every field they do not mean to change.
    /// </summary>
    public static bool UpdateStatus(    string strStatusID, 
                                        string strStatus, 
                                        int nSuspend, 
                                        int nForceColor,
                                        string strColor,
                                        int nType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE problemstatus SET sys_problem_status=@sys_problem_status, sys_problem_suspend=@sys_problem_suspend, sys_problem_statusforcecolor=@sys_problem_statusforcecolor, sys_problem_statuscolor=@sys_problem_statuscolor,sys_problem_status_type=@sys_problem_status_type WHERE sys_problem_status_id=@sys_problem_status_id";

        // The id is added first, although it appears last in the SQL. SqlClient binds parameters
        // by name, not by position, so the order of Parameters.Add calls does not matter.
        SqlParameter prmId = new SqlParameter();
        prmId.ParameterName = "@sys_problem_status_id";
        prmId.Direction = ParameterDirection.Input;
        prmId.Value = strStatusID;
        cmd.Parameters.Add(prmId);

        SqlParameter prmStatus = new SqlParameter();
        prmStatus.ParameterName = "@sys_problem_status";
        prmStatus.Direction = ParameterDirection.Input;
        prmStatus.Value = strStatus;
        cmd.Parameters.Add(prmStatus);

        SqlParameter prmSuspend = new SqlParameter();
        prmSuspend.ParameterName = "@sys_problem_suspend";
        prmSuspend.Direction = ParameterDirection.Input;
        prmSuspend.Value = nSuspend;
        cmd.Parameters.Add(prmSuspend);

        SqlParameter prmForceColor = new SqlParameter();
        prmForceColor.ParameterName = "@sys_problem_statusforcecolor";
        prmForceColor.Direction = ParameterDirection.Input;
        prmForceColor.Value = nForceColor;
        cmd.Parameters.Add(prmForceColor);

        SqlParameter prmColor = new SqlParameter();
        prmColor.ParameterName = "@sys_problem_statuscolor";
        prmColor.Direction = ParameterDirection.Input;
        prmColor.Value = strColor;
        cmd.Parameters.Add(prmColor);

        SqlParameter prmType = new SqlParameter();
        prmType.ParameterName = "@sys_problem_status_type";
        prmType.Direction = ParameterDirection.Input;
        prmType.Value = nType;
        cmd.Parameters.Add(prmType);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Returns the number of problem rows that use this status. For example, if three problems
    /// carry status id 4, CheckDependant("4") returns 3. It indexes Tables[0] with no null check,
    /// so it relies on GetDSCMD returning a dataset that has a table.
    /// </summary>
    public static int CheckDependant(string strStatusID) 
    {
        SqlCommand cmd = new SqlCommand();
        // In the problem table, sys_problem_status holds a status id. In problemstatus, the column
        // with the same name holds the status text.
        cmd.CommandText = "SELECT sys_problem_id FROM problem WHERE problem.sys_problem_status=@strStatusID";
        cmd.CommandType = CommandType.Text;

        SqlParameter prmStatus = new SqlParameter();
        prmStatus.ParameterName = "@strStatusID";
        prmStatus.Direction = ParameterDirection.Input;
        prmStatus.Value = strStatusID;
        cmd.Parameters.Add(prmStatus);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        return ds.Tables[0].Rows.Count;

    }

    /// <summary>
    /// Deletes by id alone. Whether any problem rows still reference that id is checked only if the
    /// caller calls CheckDependant first.
    /// </summary>
    public static bool DeleteStatus (string strStatusID) 
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM problemstatus WHERE sys_problem_status_id=@strStatusID";

        SqlParameter prmStatus = new SqlParameter();
        prmStatus.ParameterName = "@strStatusID";
        prmStatus.Direction = ParameterDirection.Input;
        prmStatus.Value = strStatusID;
        cmd.Parameters.Add(prmStatus);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// An empty name is rejected up front, because GetStatusList("") would return every status and
    /// make this method report true whenever the table has any rows.
    /// </summary>
    public static bool CheckExist (string strStatus) 
    {
        if (strStatus == "")
            return false;

        DataSet ds = GetStatusList(strStatus);
        if (ds.Tables[0].Rows.Count > 0)
            return true;
        else
            return false;
    }

    #endregion
}
