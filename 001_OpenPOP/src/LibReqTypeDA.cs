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

    /// <summary>
    /// True when a request type of this id exists.
    /// </summary>
    public static bool CheckExist(string strTypeID)
    {
        DataSet ds = GetReqTypeInfo(strTypeID);
        return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
    }

    /// <summary>Request types marked as incidents (sys_requesttypeincident = 1).</summary>
    public static DataSet GetIncidentType()
    {
        return LayUtilDA.GetDSSQL("SELECT sys_requesttype_id FROM requesttype WHERE sys_requesttypeincident=1 ORDER BY sys_requesttype_id");
    }

    /// <summary>The assets named on requests of an incident type, each once.</summary>
    public static DataSet GetIncidentAsset()
    {
        return LayUtilDA.GetDSSQL("SELECT DISTINCT request.sys_asset_id FROM request INNER JOIN requesttype ON requesttype.sys_requesttype_id = request.sys_requesttype_id WHERE requesttype.sys_requesttypeincident=1 ORDER BY request.sys_asset_id");
    }

    /// <summary>The number of levels of the request-type tree (depths run from 0), 0 when there are none.</summary>
    public static int GetMaxDepth()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT MAX(sys_requesttype_depth) FROM [requesttype]";
        cmd.CommandType = CommandType.Text;
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || ds.Tables[0].Rows[0][0] == DBNull.Value)
            return 0;
        return Convert.ToInt32(ds.Tables[0].Rows[0][0]) + 1;
    }
}
