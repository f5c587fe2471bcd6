using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// The request-type library (table requesttype), written from its callers: GetReqTypeInfo("") lists all
/// types, otherwise the row of the given type id.
/// </summary>
public class LibReqTypeDA
{
    public LibReqTypeDA()
    {
    }

    public static DataSet GetReqTypeInfo(string strId)
    {
        if (strId == "")
            return LayUtilDA.GetDSSQL("SELECT * FROM requesttype ORDER BY sys_requesttype_id");

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM requesttype WHERE sys_requesttype_id=@sys_requesttype_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requesttype_id", strId);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>The request types flagged as incident types (sys_requesttypeincident = 1).</summary>
    public static DataSet GetIncidentType()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM requesttype WHERE sys_requesttypeincident=1 ORDER BY sys_requesttype_id");
    }
}
