/*
 * Forwards task-type reads and changes to LibTaskTypeDA, adding a duplicate check before inserts
 * and renames.
 */
using System.Data;

public class LibTaskTypeBR
{
    public LibTaskTypeBR()
    { }

    public static DataSet GetTaskTypeNodes(string strParentType)
    {
        return LibTaskTypeDA.GetTaskTypeNodes(strParentType);
    }

    public static bool InsertTaskType(string strRoot, string strParent, string strTaskType)
    {
        // A type added directly under the root is stored with an empty parent, so both the
        // existence check and the insert use "" rather than the root name.
        if (strParent == strRoot) strParent = "";

        if (LibTaskTypeDA.CheckExist(strParent, strTaskType) == true)
            return false;   //   Already exists

        return (LibTaskTypeDA.InsertTaskType(strParent, strTaskType));
    }

    public static bool CheckTypeHaveChild(string strTaskType)
    { return LibTaskTypeDA.CheckTypeHaveChild(strTaskType); }

    public static bool CheckTypeReferred(string strTaskType)
    { return LibTaskTypeDA.CheckTypeReferred(strTaskType); }

    public static bool DeleteTaskType(string strTaskType)
    { return LibTaskTypeDA.DeleteTaskType(strTaskType); }

    public static bool UpdateTaskType(string strOldType, string strNewType, string strParentType)
    {
        // The check uses the new name, so an update that keeps the same name under the same parent
        // also returns false.
        if (LibTaskTypeDA.CheckExist(strParentType, strNewType) == true)
            return false;   //   Already exists

        return (LibTaskTypeDA.UpdateTaskType(strOldType, strNewType, strParentType));

    }
}
