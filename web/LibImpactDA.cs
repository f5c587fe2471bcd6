/*
 * Maintains the impact table, whose rows hold a name in sys_impact, a description and an id in
 * sys_impact_id, through the LayUtilDA query helpers. Lookups work by name or by id, while updates
 * and deletes key on the name. Three count methods query the request, problem and change tables
 * and report how many rows there carry a given sys_impact value. DeleteItem itself runs no such
 * count.
 */
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Summary description for LibImpactDA
/// </summary>
public class LibImpactDA
{
    public LibImpactDA()
    {
        ;
    }

    public static DataSet GetItemInfo(string strName)
    {
        // An empty name means no filter and returns every impact ordered by name. Any other value
        // returns only the exact match.
        if (strName == "")
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM impact ORDER BY sys_impact");
        }

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM impact WHERE sys_impact=@sys_impact";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strName;
        cmd.Parameters.Add(parm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Returns the id of the first row found, as text, or "" when nothing matches or the DataSet is
    /// missing. Because GetItemInfo treats "" as no filter, an empty name gives the id of the first
    /// impact in name order rather than "".
    /// </summary>
    public static string GetItemIdByName(string strName)
    {
        DataSet ds = GetItemInfo(strName);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0]["sys_impact_id"].ToString();
        }
        return "";
    }

    /// <summary>
    /// Returns null for an empty id without touching the database, so callers must check for null
    /// before reading Tables.
    /// </summary>
    public static DataSet GetItemInfoById(string strId)
    {
        if (strId == "")
        {
            return null;
        }
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM impact WHERE sys_impact_id=@strId";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@strId";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strId;
        cmd.Parameters.Add(parm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    public static bool CheckExistId(string strId)
    {
        // This empty check must come before GetItemInfoById, because that method returns null for
        // "" and reading ds.Tables would then throw a NullReferenceException.
        if (strId == "")
        {
            return false;
        }
        DataSet ds = GetItemInfoById(strId);
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same exact-name match as GetItemInfo but returns only whether a row exists. An
    /// empty name here matches only a row whose name is empty, instead of listing all rows.
    /// </summary>
    public static bool CheckExist(string strName)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM impact WHERE [sys_impact]=@sys_impact";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strName;
        cmd.Parameters.Add(parm);
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// No duplicate test is made here; CheckExist is the shown way to test a name first.
    /// </summary>
    public static bool InsertItem(string strName , string strDesc)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO impact(sys_impact, sys_impact_description) VALUES (@sys_impact, @sys_impact_description)";

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strName;
        cmd.Parameters.Add(parm);

        parm = new SqlParameter();
        parm.ParameterName = "@sys_impact_description";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strDesc;
        cmd.Parameters.Add(parm);
        return LayUtilDA.RunSqlCmd(cmd);

    }

    /// <summary>
    /// Rows are found by the old name. Passing the same value for old and new changes only the
    /// description.
    /// </summary>
    public static bool UpdateItem(string strOldName, string strNewName, string strDesc)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE impact SET sys_impact=@sys_impact_new, sys_impact_description=@sys_impact_description WHERE sys_impact=@sys_impact_old";

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact_old";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strOldName;
        cmd.Parameters.Add(parm);

        parm = new SqlParameter();
        parm.ParameterName = "@sys_impact_new";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strNewName;
        cmd.Parameters.Add(parm);

        parm = new SqlParameter();
        parm.ParameterName = "@sys_impact_description";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strDesc;
        cmd.Parameters.Add(parm);

        return LayUtilDA.RunSqlCmd(cmd);

    }

    /// <summary>
    /// Returns how many request rows have sys_impact equal to strId. Zero means no request row
    /// carries that value.
    /// </summary>
    public static int CheckDependantReq(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM request WHERE sys_impact=@sys_impact";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strId;
        cmd.Parameters.Add(parm);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        return ds.Tables[0].Rows.Count;
    }

    /// <summary>
    /// Same count as CheckDependantReq, taken over the problem table.
    /// </summary>
    public static int CheckDependantProblem(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM problem WHERE sys_impact=@sys_impact";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strId;
        cmd.Parameters.Add(parm);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        return ds.Tables[0].Rows.Count;
    }

    /// <summary>
    /// Same count as CheckDependantReq, taken over the change table.
    /// </summary>
    public static int CheckDependantChg(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM change WHERE sys_impact=@sys_impact";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strId;
        cmd.Parameters.Add(parm);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        return ds.Tables[0].Rows.Count;
    }

    /// <summary>
    /// Deletes by name without consulting the CheckDependant counts, which are separate calls.
    /// </summary>
    public static bool DeleteItem(string strName)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM impact WHERE sys_impact=@sys_impact";

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@sys_impact";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strName;
        cmd.Parameters.Add(parm);

        return LayUtilDA.RunSqlCmd(cmd);

    }

}
