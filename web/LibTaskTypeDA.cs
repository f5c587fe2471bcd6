/*
 * Reads and edits a tree of task categories in the actiontype table, where each row holds a
 * category id and an optional parent id, and a NULL parent marks a top-level category. Callers
 * pass an empty string to mean that NULL parent. Every method builds a parameterized SqlCommand
 * and hands it to LayUtilDA: GetDSCMD for queries and RunSqlCmd for changes. No connection or
 * state is kept between calls. The check methods let callers test for duplicates, children and
 * tasks that use a category before editing. Renames and merges repoint tasks, templates,
 * request-type links and child categories, then delete the old row, sending each statement as a
 * separate call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


/// <summary>
/// LibTaskTypeDA 的摘要说明
/// </summary>
public class LibTaskTypeDA
{
    /// <summary>
    /// All members are static, so an instance holds nothing and is never needed to call them.
    /// </summary>
    public LibTaskTypeDA()
	{
	}

    #region   方法二 GetTaskTypeNodes 获取任务节点
    /// <summary>
    /// Returns the direct children of strParentType, or the top-level categories when it is empty.
    /// For example, "" yields the rows whose parent is NULL, and "Repair" yields the rows whose
    /// parent is "Repair". The empty case needs IS NULL because comparing a column with NULL using
    /// = matches no row in SQL.
    /// </summary>
    public static DataSet GetTaskTypeNodes(string strParentType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [actiontype]";
        if (strParentType == "")
        {
            cmd.CommandText = "SELECT * FROM [actiontype] WHERE [sys_actiontypeparent_id] is NULL";
        }
        else
        {
            cmd.CommandText = "SELECT * FROM [actiontype] WHERE [sys_actiontypeparent_id]=@sys_actiontypeparent_id";
            SqlParameter parameter = new SqlParameter();
            parameter.ParameterName = "@sys_actiontypeparent_id";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = strParentType;
            cmd.Parameters.Add(parameter);
        }
        cmd.CommandType = CommandType.Text;
        // The caller reads the category rows from the first table of the returned DataSet.
        return LayUtilDA.GetDSCMD(cmd);
    }
    #endregion


    #region   方法三 CheckExist 检查是否已经存在
    /// <summary>
    /// Returns true when a category with this id already sits under this parent. Only the
    /// id-and-parent pair is matched, so the same id under a different parent gives false. For
    /// example, CheckExist("", "B") looks only for a top-level B.
    /// </summary>
    public static bool CheckExist(string strParent, string strTaskType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [actiontype] WHERE [sys_actiontype_id]=@strTaskType AND sys_actiontypeparent_id=@strParent";
        SqlParameter parameter = new SqlParameter();
        parameter.ParameterName = "@strTaskType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strTaskType;
        cmd.Parameters.Add(parameter);

        parameter = new SqlParameter();
        parameter.ParameterName = "@strParent";
        parameter.Direction = ParameterDirection.Input;
        if( strParent == "" )
        {
            // An empty parent switches the query to IS NULL, since an equality test against a NULL
            // value would never match a top-level row.
            cmd.CommandText = "SELECT * FROM [actiontype] WHERE [sys_actiontype_id]=@strTaskType AND sys_actiontypeparent_id IS NULL";
            parameter.Value = DBNull.Value;
        }
        else
        {
            parameter.Value = strParent;
        }
        cmd.Parameters.Add(parameter);

        cmd.CommandType = CommandType.Text;
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        // Any matching row counts, so one row or several both give true.
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }
    #endregion


    #region   方法四 InsertTaskType 添加任务类型
    /// <summary>
    /// Adds a category under strParent, or at top level when it is empty, and returns what
    /// RunSqlCmd reports. It does not test for duplicates itself; CheckExist is the method for
    /// that.
    /// </summary>
    public static bool InsertTaskType(string strParent, string strTaskType)
    {
        SqlCommand cmd = new SqlCommand();
        if (strParent == "")
        {
            // Only the id column is listed, so no value is supplied for the parent column here.
            cmd.CommandText = "INSERT INTO [actiontype](sys_actiontype_id) VALUES(@strTaskType)";
        }
        else
        {
            // Without a column list, the two values fill the table's columns by position, so this
            // form depends on the id column coming before the parent column.
            cmd.CommandText = @"INSERT INTO [actiontype] VALUES(@strTaskType,@strParent)";
            SqlParameter parameter = new SqlParameter();
            parameter.ParameterName = "@strParent";
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = strParent;
            cmd.Parameters.Add(parameter);
        }
        // The id parameter is added in both branches; SqlParameter binds by name, so its position
        // after @strParent does not matter.
        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strTaskType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strTaskType;
        cmd.Parameters.Add(parameter2);

        cmd.CommandType = CommandType.Text;
        return LayUtilDA.RunSqlCmd(cmd);
    }
    #endregion


    #region  UpdateTaskType 更新任务类型名称 UpdateTaskChild/UpdateTask 更新父级/子级任务类型
    /// <summary>
    /// Renames by copying the category. The new row is inserted first, so it exists before child
    /// categories and tasks are repointed at it. The old row is deleted only after the child
    /// categories and tasks no longer name it. The method stops at the first step that returns
    /// false. Steps already run are not undone, so a failure can leave both names in place.
    /// Templates and request-type links are repointed before the delete, as in DragDropMerge.
    /// </summary>
    public static bool UpdateTaskType(string strOldType, string strNewType, string strParentType)
    {
        //插入新值
        if (!InsertTaskType(strParentType, strNewType)) { return false; }
        //更新下级记录
        if (!UpdateTaskChild(strOldType, strNewType)) { return false; }
        //更新任务
        if (!UpdateTask(strOldType, strNewType)) { return false; }
        //更新任务模板及需求类型关联表
        if (!UpdateTypeRefs("actiontemplate", strOldType, strNewType)) { return false; }
        if (!UpdateTypeRefs("requesttypeactions", strOldType, strNewType)) { return false; }
        //删除旧值
        if (!DeleteTaskType(strOldType)) { return false; }

        return true;
    }
    /// <summary>
    /// Moves every child of strOldType under strNewType in one statement and keeps each child's own
    /// id. CommandType is left at the SqlCommand default, Text.
    /// </summary>
    public static bool UpdateTaskChild(string strOldType, string strNewType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE actiontype SET sys_actiontypeparent_id=@strNewType WHERE sys_actiontypeparent_id=@strOldType";

        SqlParameter parameter = new SqlParameter();
        parameter.ParameterName = "@strNewType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strNewType;
        cmd.Parameters.Add(parameter);

        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strOldType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strOldType;
        cmd.Parameters.Add(parameter2);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Repoints rows of the given table from the old category id to the new one.
    /// </summary>
    private static bool UpdateTypeRefs(string strTable, string strOldType, string strNewType)
    {
        SqlCommand cmd = new SqlCommand();
        // The table name is joined into the SQL text because parameters can carry values but not
        // identifiers. UpdateTaskType passes only the fixed names actiontemplate and
        // requesttypeactions.
        cmd.CommandText = "UPDATE " + strTable + " SET sys_actiontype_id=@strNewType WHERE sys_actiontype_id=@strOldType";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strNewType", strNewType);
        cmd.Parameters.AddWithValue("@strOldType", strOldType);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Repoints every task in the action table from the old category to the new one. UpdateTaskType
    /// runs it after inserting the new row and before deleting the old one.
    /// </summary>
    public static bool UpdateTask(string strOldType, string strNewType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE action SET sys_actiontype_id=@strNewType WHERE sys_actiontype_id=@strOldType";

        SqlParameter parameter = new SqlParameter();
        parameter.ParameterName = "@strNewType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strNewType;
        cmd.Parameters.Add(parameter);

        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strOldType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strOldType;
        cmd.Parameters.Add(parameter2);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    #endregion


    #region   方法五 DeleteTaskType/CheckTypeReferred/CheckTypeHaveChild 删除任务类型
    /// <summary>
    /// 检查删除类型是否被引用
    /// </summary>
    /// <param name="strTaskType">类型名称</param>
    /// <returns></returns>
    public static bool CheckTypeReferred(string strTaskType)
    {
        // Only the action table is searched, so a category used only by templates or request-type
        // links still returns false.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM action WHERE sys_actiontype_id=@strTaskType";
        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strTaskType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strTaskType;
        cmd.Parameters.Add(parameter2);
        cmd.CommandType = CommandType.Text;
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查是否有下级
    /// </summary>
    /// <param name="strTaskType"></param>
    /// <returns></returns>
    public static bool CheckTypeHaveChild(string strTaskType)
    {
        // Matches direct children only, but any single child is enough to return true, whatever
        // lies deeper in the tree.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM actiontype WHERE sys_actiontypeparent_id=@strTaskType";
        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strTaskType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strTaskType;
        cmd.Parameters.Add(parameter2);
        cmd.CommandType = CommandType.Text;
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 删除任务类型
    /// </summary>
    /// <param name="strTaskType">类型名称</param>
    /// <returns></returns>
    public static bool DeleteTaskType(string strTaskType)
    {
        // Removes just the category row and leaves tasks and child categories untouched. For that
        // reason, UpdateTaskType and DragDropMerge repoint those rows before calling this, and
        // callers can test with CheckTypeReferred and CheckTypeHaveChild first.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM actiontype WHERE sys_actiontype_id=@strTaskType";
        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strTaskType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strTaskType;
        cmd.Parameters.Add(parameter2);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    #endregion


    #region   方法十 DragDropSub
    /// <summary>
    /// Moves category strOldType under the parent strNewType and keeps its id, tasks and children.
    /// Note the argument roles: strNewType is the new parent and strOldType is the category being
    /// moved. For example, DragDropSub("A", "B") makes B a child of A, and DragDropSub("", "B")
    /// makes B top level.
    /// </summary>
    public static bool DragDropSub(string strNewType,string strOldType)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE actiontype SET sys_actiontypeparent_id=@strNewType WHERE sys_actiontype_id=@strOldType";
        cmd.CommandType = CommandType.Text;

        SqlParameter parameter = new SqlParameter();
        parameter.ParameterName = "@strOldType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strOldType;
        cmd.Parameters.Add(parameter);

        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strNewType";
        parameter2.Direction = ParameterDirection.Input;
        // An empty new parent makes the category top level, which is stored as NULL.
        parameter2.Value = strNewType == "" ? (object)DBNull.Value : strNewType;
        cmd.Parameters.Add(parameter2);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    #endregion



    #region   方法十一 DragDropMerge
    /// <summary>
    /// Merges category strOldType into strNewType. Its tasks, templates, request-type links and
    /// child categories are repointed to strNewType, and then the old row is deleted. For example,
    /// merging B into A leaves A holding B's tasks and B's former children.
    /// </summary>
    public static bool DragDropMerge(string strNewType, string strOldType)
    {
        #region 更新任务
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "Update action SET sys_actiontype_id=@strNewType WHERE sys_actiontype_id=@strOldType";
        cmd.CommandType = CommandType.Text;

        SqlParameter parameter = new SqlParameter();
        parameter.ParameterName = "@strOldType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strOldType;
        cmd.Parameters.Add(parameter);

        SqlParameter parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strNewType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strNewType;
        cmd.Parameters.Add(parameter2);

        // The results of this update and the next three are not checked, so the method's return
        // value reflects only the final delete.
        LayUtilDA.RunSqlCmd(cmd);
        #endregion

        #region 更新任务模板
        cmd = new SqlCommand();
        cmd.CommandText = "Update actiontemplate SET sys_actiontype_id=@strNewType WHERE sys_actiontype_id=@strOldType";
        cmd.CommandType = CommandType.Text;

        parameter = new SqlParameter();
        parameter.ParameterName = "@strOldType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strOldType;
        cmd.Parameters.Add(parameter);

        parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strNewType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strNewType;
        cmd.Parameters.Add(parameter2);

        LayUtilDA.RunSqlCmd(cmd);
        #endregion

        #region 更新需求类型关联表
        cmd = new SqlCommand();
        cmd.CommandText = "Update requesttypeactions SET sys_actiontype_id=@strNewType WHERE sys_actiontype_id=@strOldType";
        cmd.CommandType = CommandType.Text;

        parameter = new SqlParameter();
        parameter.ParameterName = "@strOldType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strOldType;
        cmd.Parameters.Add(parameter);

        parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strNewType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strNewType;
        cmd.Parameters.Add(parameter2);

        LayUtilDA.RunSqlCmd(cmd);
        #endregion

        #region 更新任务分类

        // Child categories are moved before the delete, so no row is left naming a parent that no
        // longer exists.
        cmd = new SqlCommand();
        cmd.CommandText = "Update actiontype SET sys_actiontypeparent_id=@strNewType WHERE sys_actiontypeparent_id=@strOldType";
        cmd.CommandType = CommandType.Text;

        parameter = new SqlParameter();
        parameter.ParameterName = "@strOldType";
        parameter.Direction = ParameterDirection.Input;
        parameter.Value = strOldType;
        cmd.Parameters.Add(parameter);

        parameter2 = new SqlParameter();
        parameter2.ParameterName = "@strNewType";
        parameter2.Direction = ParameterDirection.Input;
        parameter2.Value = strNewType;
        cmd.Parameters.Add(parameter2);

        LayUtilDA.RunSqlCmd(cmd);
        #endregion

        // If the four updates took effect, no task, template, request-type link or child category
        // still names strOldType when its row is removed.
        return DeleteTaskType(strOldType);
    }
    #endregion
}
