/*
 * Reads and writes rows of the changestatus table and counts the change rows that refer to a
 * status. Every query is built as a parameterized SqlCommand and handed to the LayUtilDA helpers:
 * GetDSSQL and GetDSCMD for the DataSet reads, RunSqlCmd for the insert, update and delete, whose
 * bool results are passed straight back. GetStatusIdByName and CheckExist are built on the two
 * lookup methods, and CheckDependant gives the count of change rows that still use a status.
 */
using System.Web;
using System.Data.SqlClient;
using System.Data;

/// <summary>
///LibChgStatusDA 的摘要说明
/// </summary>
public class LibChgStatusDA
{
	public LibChgStatusDA()
	{
	}

    /// <summary>
    /// 根据参数类型返回不同状态设置的信息dataset表，若参数为空，则返回所有状态设置dataset
    /// </summary>
    /// <param name="strStatus">若参数为空，则返回所有状态设置dataset</param>
    /// <returns></returns>
    public static DataSet GetChgStatusList(string strStatus)
    {
        // Only the exact empty string returns the whole list; any other value is an exact match on
        // the status name.
        if (strStatus == "")
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM changestatus ORDER BY sys_change_status");
        }
        else
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM changestatus WHERE [sys_change_status]=@sys_change_status";
            cmd.CommandType = CommandType.Text;

            SqlParameter par = new SqlParameter();
            par.ParameterName = "@sys_change_status";
            par.Direction = ParameterDirection.Input;
            par.Value = strStatus;
            cmd.Parameters.Add(par);

            return LayUtilDA.GetDSCMD(cmd);
        }
    }

    /// <summary>
    /// 根据名字取ID
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    public static string GetStatusIdByName(string strName)
    {
        // An empty name takes the list-all branch, so the result is the id of the first status in
        // name order; a name with no match gives "".
        DataSet wDS = GetChgStatusList(strName);
        if (wDS != null && wDS.Tables.Count > 0 && wDS.Tables[0].Rows.Count >0)
        {
            // If more than one row has the name, only the first row's id is returned.
            return wDS.Tables[0].Rows[0]["sys_change_status_id"].ToString();
        }
        return "";
    }

    /// <summary>
    /// 根据GUID返回状态设置数据集
    /// </summary>
    /// <param name="strStatusID"></param>
    /// <returns></returns>
    public static DataSet GetChgStatusByID(string strStatusID)
    {
        // An empty id returns null and runs no query; CheckExist treats that null as "not found".
        if (strStatusID == "")
        {
            return null;
        }
        else
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM changestatus WHERE [sys_change_status_id]=@sys_change_status_id";
            cmd.CommandType = CommandType.Text;

            SqlParameter par = new SqlParameter();
            par.ParameterName = "@sys_change_status_id";
            par.Direction = ParameterDirection.Input;
            par.Value = strStatusID;
            cmd.Parameters.Add(par);

            return LayUtilDA.GetDSCMD(cmd);
        }
    }

    /// <summary>
    /// 检查是否有相应的状态设置
    /// </summary>
    /// <param name="strStatusID"></param>
    /// <returns></returns>
    public static bool CheckExist(string strStatusID)
    {
        DataSet wDS = GetChgStatusByID(strStatusID);
        // Only Tables[0] is checked for rows.
        if (wDS != null && wDS.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Supplies no value for sys_change_status_id; strOnStatus is stored in sys_change_suspend.
    /// </summary>
    public static bool InsertStatus(string strStatus, string  strOnStatus, string strColor, string strType)
    {        

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO changestatus(sys_change_status, sys_change_suspend,sys_change_statuscolor,sys_change_status_type) VALUES (@sys_change_status, @sys_change_suspend,@sys_change_statuscolor,@sys_change_status_type)";

        SqlParameter par = new SqlParameter();
        par.ParameterName = "@sys_change_status";
        par.Direction = ParameterDirection.Input;
        par.Value = strStatus;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@sys_change_suspend";
        par.Direction = ParameterDirection.Input;
        par.Value = strOnStatus;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@sys_change_statuscolor";
        par.Direction = ParameterDirection.Input;
        par.Value = strColor;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@sys_change_status_type";
        par.Direction = ParameterDirection.Input;
        par.Value = strType;
        cmd.Parameters.Add(par);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static bool UpdateStatus(string strStatusID, string strStatus, string strOnStatus, string strColor, string strType)
    {        

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE changestatus SET sys_change_status=@sys_change_status, sys_change_suspend=@sys_change_suspend,sys_change_statuscolor=@sys_change_statuscolor,sys_change_status_type=@sys_change_status_type WHERE sys_change_status_id=@sys_change_status_id";

        // SqlClient binds parameters by name, so the id can be added first even though it comes
        // last in the SQL text.
        SqlParameter par = new SqlParameter();
        par.ParameterName = "@sys_change_status_id";
        par.Direction = ParameterDirection.Input;
        par.Value = strStatusID;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@sys_change_status";
        par.Direction = ParameterDirection.Input;
        par.Value = strStatus;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@sys_change_suspend";
        par.Direction = ParameterDirection.Input;
        par.Value = strOnStatus;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@sys_change_statuscolor";
        par.Direction = ParameterDirection.Input;
        par.Value = strColor;
        cmd.Parameters.Add(par);

        par = new SqlParameter();
        par.ParameterName = "@sys_change_status_type";
        par.Direction = ParameterDirection.Input;
        par.Value = strType;
        cmd.Parameters.Add(par);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static int CheckDependant(string strStatus)
	{
        SqlCommand cmd = new SqlCommand();
        // Counts rows of change whose sys_change_status equals the argument; @sys_change_status_id
        // is only the parameter's name and does not decide which column is matched.
        cmd.CommandText = "SELECT sys_change_status FROM change WHERE sys_change_status=@sys_change_status_id";
        cmd.CommandType = CommandType.Text;

        SqlParameter par = new SqlParameter();
        par.ParameterName = "@sys_change_status_id";
        par.Direction = ParameterDirection.Input;
        par.Value = strStatus;
        cmd.Parameters.Add(par);

        DataSet wDS = LayUtilDA.GetDSCMD(cmd);

        // Zero means no change row uses this status.
        return wDS.Tables[0].Rows.Count;
	}

    /// <summary>
    /// 删除状态设置
    /// </summary>
    /// <param name="strStatusID"></param>
    public static bool DeleteStatus(string strStatusID)
    {
        // Runs no dependency check itself; CheckDependant gives the count of change rows that
        // still use the status.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM changestatus WHERE sys_change_status_id=@sys_change_status_id";

        SqlParameter par = new SqlParameter();
        par.ParameterName = "@sys_change_status_id";
        par.Direction = ParameterDirection.Input;
        par.Value = strStatusID;
        cmd.Parameters.Add(par);

        return LayUtilDA.RunSqlCmd(cmd);
    }
}
