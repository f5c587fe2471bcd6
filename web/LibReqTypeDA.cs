/*
 * Keeps the request-type library, where a type's id is its path from the root with '/' between
 * levels: a type's parent is the id before the last '/', and its depth is the number of '/' in it.
 * Inserts and setting updates write single rows, with list choices of "" or "0" stored as NULL.
 * Renames, moves and merges all go through MoveTypeTree, which rewrites a type and its descendants
 * in requesttype and then in every other table listed in TypeTables. DragDropMerge also repoints
 * the source type's own rows to the target before deleting the source type.
 */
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
        // An empty id is the "all types" request; any other id is passed as a parameter, so it is
        // matched exactly.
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
        // Because an empty id lists every type, CheckExist("") is true whenever the table has any
        // row.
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
        // MAX over an empty table gives one row holding NULL, which is caught here as 0 instead of
        // failing in Convert.
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || ds.Tables[0].Rows[0][0] == DBNull.Value)
            return 0;
        // Depths start at 0, so the count of levels is one more than the deepest: a deepest type
        // "a/b/c" has depth 2 and gives 3.
        return Convert.ToInt32(ds.Tables[0].Rows[0][0]) + 1;
    }

    private static object NullIfEmpty(string str)
    {
        // Null, "" and "0" all become DBNull; "0" is how the lists mean none, so a priority of "0"
        // is stored as NULL.
        return string.IsNullOrEmpty(str) || str == "0" ? (object)DBNull.Value : str;
    }

    /// <summary>A new type under strParent ("" for a root type, stored as NULL); "0" in a list means none.</summary>
    public static bool InsReqType(string strType, string strParent, string strIncident, string strPriority, int nDepth, string strAssgnType, string strAssgnto, string strDoNotEmail, string strReqClass)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO requesttype (sys_requesttype_id, sys_requesttypeparent_id, sys_requesttypeincident, sys_priority_id, sys_requesttype_depth, sys_requesttype_assigntype, sys_requesttype_assignto, sys_donotemail, sys_requestclass_id)" +
            " VALUES (@sys_requesttype_id, @sys_requesttypeparent_id, @sys_requesttypeincident, @sys_priority_id, @sys_requesttype_depth, @sys_requesttype_assigntype, @sys_requesttype_assignto, @sys_donotemail, @sys_requestclass_id)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requesttype_id", strType);
        // Only "" marks a root here, and the depth is taken from the caller instead of being
        // counted from the id, so the two must agree.
        cmd.Parameters.AddWithValue("@sys_requesttypeparent_id", strParent == "" ? (object)DBNull.Value : strParent);
        cmd.Parameters.AddWithValue("@sys_requesttypeincident", strIncident);
        cmd.Parameters.AddWithValue("@sys_priority_id", NullIfEmpty(strPriority));
        cmd.Parameters.AddWithValue("@sys_requesttype_depth", nDepth);
        cmd.Parameters.AddWithValue("@sys_requesttype_assigntype", NullIfEmpty(strAssgnType));
        cmd.Parameters.AddWithValue("@sys_requesttype_assignto", NullIfEmpty(strAssgnto));
        cmd.Parameters.AddWithValue("@sys_donotemail", strDoNotEmail);
        cmd.Parameters.AddWithValue("@sys_requestclass_id", NullIfEmpty(strReqClass));
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>Stores a type's settings; its id (a path) changes only through UpdReqTypeName.</summary>
    public static bool UpdReqType(string strType, string strIncident, string strPriority, string strAssgnType, string strAssgnto, string strDoNotEmail, string strReqClass)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE requesttype SET sys_requesttypeincident=@sys_requesttypeincident, sys_priority_id=@sys_priority_id, sys_requesttype_assigntype=@sys_requesttype_assigntype," +
            " sys_requesttype_assignto=@sys_requesttype_assignto, sys_donotemail=@sys_donotemail, sys_requestclass_id=@sys_requestclass_id WHERE sys_requesttype_id=@sys_requesttype_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requesttype_id", strType);
        cmd.Parameters.AddWithValue("@sys_requesttypeincident", strIncident);
        cmd.Parameters.AddWithValue("@sys_priority_id", NullIfEmpty(strPriority));
        cmd.Parameters.AddWithValue("@sys_requesttype_assigntype", NullIfEmpty(strAssgnType));
        cmd.Parameters.AddWithValue("@sys_requesttype_assignto", NullIfEmpty(strAssgnto));
        cmd.Parameters.AddWithValue("@sys_donotemail", strDoNotEmail);
        cmd.Parameters.AddWithValue("@sys_requestclass_id", NullIfEmpty(strReqClass));
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Gives type strOldType the id strNewType under strParent, and every descendant ("old/x") the
    /// new prefix, in the type table and in every row that names one of them.
    /// </summary>
    private static bool MoveTypeTree(string strNewType, string strOldType, string strParent)
    {
        SqlCommand cmd = new SqlCommand();
        // The "/%" pattern matches descendants only, so a type such as "Hardware2" is not caught
        // when moving "Hardware". Ordering by depth rewrites a parent before its children.
        cmd.CommandText = "SELECT * FROM requesttype WHERE sys_requesttype_id=@old OR sys_requesttype_id LIKE @oldsub ORDER BY sys_requesttype_depth";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@old", strOldType);
        cmd.Parameters.AddWithValue("@oldsub", strOldType + "/%");
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return false;
        bool bOk = true;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string strType = dr["sys_requesttype_id"].ToString();
            // For old "Hardware" and new "Devices/Hardware", the row "Hardware/Printer/Laser"
            // becomes "Devices/Hardware/Printer/Laser", its parent "Devices/Hardware/Printer", and
            // its depth 3, the count of '/'.
            string strNew = strType == strOldType ? strNewType : strNewType + strType.Substring(strOldType.Length);
            string strNewParent = strType == strOldType ? strParent : strNew.Substring(0, strNew.LastIndexOf('/'));
            cmd = new SqlCommand();
            cmd.CommandText = "UPDATE requesttype SET sys_requesttype_id=@new, sys_requesttypeparent_id=@parent, sys_requesttype_depth=@depth WHERE sys_requesttype_id=@old";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@new", strNew);
            cmd.Parameters.AddWithValue("@parent", strNewParent == "" ? (object)DBNull.Value : strNewParent);
            cmd.Parameters.AddWithValue("@depth", strNew.Split('/').Length - 1);
            cmd.Parameters.AddWithValue("@old", strType);
            // Only the requesttype updates count toward the result; the updates to the other
            // tables below are run without checking theirs.
            bOk &= LayUtilDA.RunSqlCmd(cmd);
            // Starts at 1 because index 0 is requesttype itself, already rewritten just above.
            for (int i = 1; i < TypeTables.Length; i++)
            {
                cmd = new SqlCommand();
                cmd.CommandText = "UPDATE [" + TypeTables[i] + "] SET sys_requesttype_id=@new WHERE sys_requesttype_id=@old";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@new", strNew);
                cmd.Parameters.AddWithValue("@old", strType);
                LayUtilDA.RunSqlCmd(cmd);
            }
        }
        return bOk;
    }

    /// <summary>Renames a type (and its subtree) under strParent; the assignment is stored on the renamed type.</summary>
    public static bool UpdReqTypeName(string strNewType, string strOldType, string strParent, string strAssgnType, string strAssgnto)
    {
        // A missing old type makes the move return false, and the assignment update is then
        // skipped.
        if (!MoveTypeTree(strNewType, strOldType, strParent)) return false;
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE requesttype SET sys_requesttype_assigntype=@sys_requesttype_assigntype, sys_requesttype_assignto=@sys_requesttype_assignto WHERE sys_requesttype_id=@sys_requesttype_id";
        cmd.CommandType = CommandType.Text;
        // The assignment is written to the renamed type alone; its descendants keep their own.
        cmd.Parameters.AddWithValue("@sys_requesttype_id", strNewType);
        cmd.Parameters.AddWithValue("@sys_requesttype_assigntype", NullIfEmpty(strAssgnType));
        cmd.Parameters.AddWithValue("@sys_requesttype_assignto", NullIfEmpty(strAssgnto));
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>Deletes the rows of one of the type tables that name this type.</summary>
    public static bool DelItemByReqType(string strTable, string strType)
    {
        // The table name is joined into the SQL text and not passed as a parameter, so only names
        // in TypeTables reach the query; any other name returns false with nothing run.
        if (Array.IndexOf(TypeTables, strTable) < 0) return false;
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [" + strTable + "] WHERE sys_requesttype_id=@sys_requesttype_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_requesttype_id", strType);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>Moves a type with its subtree under strParent, as strNewType.</summary>
    public static bool DragDropSub(string strNewType, string strOldType, string strParent)
    {
        // Refusing a taken id keeps a move from producing two types with the same id.
        if (strNewType == strOldType || CheckExist(strNewType)) return false;
        return MoveTypeTree(strNewType, strOldType, strParent);
    }

    /// <summary>
    /// Folds type strSrcType into strDesType: the source's children move under the target, the rows
    /// that name the source name the target, and the source type is removed.
    /// </summary>
    public static bool DragDropMerge(string strDesType, string strSrcType, string strParent)
    {
        if (strDesType == strSrcType) return false;
        DataSet ds = LibReqClassBR.GetRequestTypeNodes(strSrcType);
        if (ds != null && ds.Tables.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string strChild = dr["sys_requesttype_id"].ToString();
                // Each child's id is expected to begin with the source id; for source "A", target
                // "B" and child "A/x", the new id is "B/x". When "B/x" already exists, "A/x" is
                // not moved.
                string strNew = strDesType + strChild.Substring(strSrcType.Length);
                if (!CheckExist(strNew)) MoveTypeTree(strNew, strChild, strDesType);
            }
        }
        // After the children, the rows that name the source itself are made to name the target.
        for (int i = 1; i < TypeTables.Length; i++)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [" + TypeTables[i] + "] SET sys_requesttype_id=@new WHERE sys_requesttype_id=@old";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@new", strDesType);
            cmd.Parameters.AddWithValue("@old", strSrcType);
            LayUtilDA.RunSqlCmd(cmd);
        }
        // The result reflects only this final delete of the source type's row.
        return DelItemByReqType("requesttype", strSrcType);
    }

    /// <summary>
    /// Index 0 must stay requesttype, because both rewrite loops start at 1. A table added here has
    /// its sys_requesttype_id rewritten by renames and merges, and DelItemByReqType may delete from
    /// it.
    /// </summary>
    private static readonly string[] TypeTables = { "requesttype", "request", "requesttypeanalgroup", "userrequesttype", "emailkeywords", "requesttypeactions", "requesttypedeny", "requesttemplate" };
}
