/*
 * Reads and writes a two-level list kept in the single listitem table. A top-level item has a null
 * listitemparent, and a sub-item stores its parent's listitem text in that column, so the link is
 * by name rather than by id. Every query is handed to LayUtilDA, which runs it and returns either
 * a DataSet or a success flag. The insert methods make no duplicate test of their own, so callers
 * use the Check methods first.
 */
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Summary description for LibComboDA
/// </summary>
public class LibComboDA
{
	public LibComboDA()
	{
        ;
	}

    /// <summary>
    /// Returns top-level items only, sorted by name. The query has no parameters, so it goes
    /// through GetDSSQL instead of GetDSCMD.
    /// </summary>
    public static DataSet GetItemList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM listitem WHERE listitemparent is null ORDER BY listitem");
    }

    /// <summary>
    /// Returns the children of one top-level item, matched on the parent's name and sorted by name.
    /// </summary>
    public static DataSet GetSubItemList(string strParentItem)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM listitem WHERE listitemparent=@listitemparent ORDER BY listitem";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@listitemparent";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strParentItem;
        cmd.Parameters.Add(parm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// True when a top-level item with this name already exists. A sub-item of the same name under
    /// some parent does not count, because of the null-parent condition.
    /// </summary>
    public static bool CheckItemExist(string strName)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM listitem WHERE listitem=@listitem AND listitemparent is null";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@listitem";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strName;
        cmd.Parameters.Add(parm);
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        // Any matching row counts, so a name already stored twice still gives true.
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Duplicate test scoped to one parent, so the same sub-item name under two different parents
    /// is allowed.
    /// </summary>
    public static bool CheckSubItemExist(string strItemName, string strParentItemName)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM listitem WHERE listitem=@listitem AND listitemparent=@listitemparent";
        cmd.CommandType = CommandType.Text;

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@listitem";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strItemName;
        cmd.Parameters.Add(parm);

        parm = new SqlParameter();
        parm.ParameterName = "@listitemparent";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strParentItemName;
        cmd.Parameters.Add(parm);

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    public static bool InsertItem(string strItemName)
    {
        SqlCommand cmd = new SqlCommand();
        // Only listitem is set, so the new row gets a null listitemparent and becomes a top-level
        // item.
        cmd.CommandText = "INSERT INTO listitem(listitem) VALUES (@listitem)";

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@listitem";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strItemName;
        cmd.Parameters.Add(parm);

        return LayUtilDA.RunSqlCmd(cmd);

    }

    /// <summary>
    /// strParentItemName must be the parent's listitem text, the same value that GetSubItemList and
    /// DeleteItem match on.
    /// </summary>
    public static bool InsertSubItem(string strItemName, string strParentItemName)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO listitem(listitem, listitemparent) VALUES (@listitem,@listitemparent)";

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@listitem";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strItemName;
        cmd.Parameters.Add(parm);

        parm = new SqlParameter();
        parm.ParameterName = "@listitemparent";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strParentItemName;
        cmd.Parameters.Add(parm);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static int CheckDependant(string strName)
    {
        return 0;
    }

    /// <summary>
    /// Removes a top-level item together with its children in two statements, children first.
    /// </summary>
    public static bool DeleteItem(string strItemName)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM listitem WHERE listitemparent=@listitemparent";

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@listitemparent";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strItemName;
        cmd.Parameters.Add(parm);

        // If the child delete fails, the method returns before the parent delete runs, so the
        // parent row is kept. If the second statement fails, the children are already gone.
        bool ret = LayUtilDA.RunSqlCmd(cmd);
        if (!ret)
        {
            return false;
        }

        cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM listitem WHERE listitem=@listitem AND listitemparent is null";

        parm = new SqlParameter();
        parm.ParameterName = "@listitem";
        parm.Direction = ParameterDirection.Input;
        parm.Value = strItemName;
        cmd.Parameters.Add(parm);

        return LayUtilDA.RunSqlCmd(cmd);

    }

    /// <summary>
    /// Sub-items are deleted by their numeric listitem_id, unlike top-level items, which are
    /// deleted by name.
    /// </summary>
    public static bool DeleteSubItem(int nItemId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM listitem WHERE listitem_id=@listitem_id";

        SqlParameter parm = new SqlParameter();
        parm.ParameterName = "@listitem_id";
        parm.Direction = ParameterDirection.Input;
        parm.Value = nItemId;
        cmd.Parameters.Add(parm);

        return LayUtilDA.RunSqlCmd(cmd);

    }

    /// <summary>
    /// Sets isdefault for one sub-item when strItem is non-empty. When strItem equals "", the same
    /// strDefault is written to every child of strParentItem.
    /// </summary>
    public static bool UpdateCheckStatus(string strItem, string strParentItem, string strDefault)
    {
        SqlCommand cmd = new SqlCommand();
        if (strItem != "")
        {
            cmd.CommandText = "UPDATE listitem SET isdefault=@isdefault WHERE listitem=@listitem AND listitemparent=@listitemparent";
            SqlParameter parm = new SqlParameter();
            parm.ParameterName = "@listitem";
            parm.Direction = ParameterDirection.Input;
            parm.Value = strItem;
            cmd.Parameters.Add(parm);
        }
        else
        {
            cmd.CommandText = "UPDATE listitem SET isdefault=@isdefault WHERE listitemparent=@listitemparent";
        }
        cmd.CommandType = CommandType.Text;

        // @listitemparent and @isdefault are added in both branches, while @listitem is added only
        // in the branch whose SQL names it.
        SqlParameter parm1 = new SqlParameter();
        parm1.ParameterName = "@listitemparent";
        parm1.Direction = ParameterDirection.Input;
        parm1.Value = strParentItem;
        cmd.Parameters.Add(parm1);

        parm1 = new SqlParameter();
        parm1.ParameterName = "@isdefault";
        parm1.Direction = ParameterDirection.Input;
        parm1.Value = strDefault;
        cmd.Parameters.Add(parm1);

        return LayUtilDA.RunSqlCmd(cmd);
    }
}
