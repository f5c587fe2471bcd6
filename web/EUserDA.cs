using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// End-user data calls of the directory import. The field mappings of a directory server are the
/// rows of [directorymapping] (server id, end-user field, directory attribute), which UserDA
/// already reads and writes; these calls, and the end-user lookups, are those of UserDA under
/// the end-user names.
/// </summary>
public partial class EUserDA
{
    public static DataSet GetEUserADMapping(String strId)
    {
        return UserDA.GetUserADMapping(strId);
    }

    public static DataSet GetEUserADMappingField(String strId, String strEUserField)
    {
        return UserDA.GetUserADMappingField(strId, strEUserField);
    }

    public static Boolean CheckExistEUserFldMapping(String strId, String strName)
    {
        return UserDA.CheckExistUserFldMapping(strId, strName);
    }

    public static Boolean InsEUserFldMapping(String strId, String strEUserFld, String strADAttr)
    {
        return UserDA.InsUserFldMapping(strId, strEUserFld, strADAttr);
    }

    public static Boolean UpdEUserFldMapping(String strId, String strOldEUserFld, String strEUserFld, String strADAttr)
    {
        return UserDA.UpdUserFldMapping(strId, strOldEUserFld, strEUserFld, strADAttr);
    }

    public static DataSet DelEUserADMappingField(String strId, String strEUserField)
    {
        return UserDA.DelUserADMappingField(strId, strEUserField);
    }

    public static DataSet GetDeptByEUser(String strEUser)
    {
        return UserDA.GetDeptByEUser(strEUser);
    }

    public static DataSet GetEUserInfo(String strName)
    {
        return UserDA.GetEUserInfo(strName);
    }

    // Directory import data of the utility pages.
    // Records the time of the directory import of setting strId under "LDAPImport"+strId in
    // [scheduledevents], the row the service's import schedule reads.
    public static bool UpdADImportSchdl(string strId)
    {
        SqlCommand cmdCheck = new SqlCommand();
        cmdCheck.CommandText = "SELECT * FROM [scheduledevents] WHERE sys_scheduleditem=@sys_scheduleditem";
        cmdCheck.CommandType = CommandType.Text;
        cmdCheck.Parameters.AddWithValue("@sys_scheduleditem", "LDAPImport" + strId);
        DataSet ds = LayUtilDA.GetDSCMD(cmdCheck);

        SqlCommand cmdl = new SqlCommand();
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            cmdl.CommandText = "UPDATE [scheduledevents] SET sys_lastexecution=@dtNow WHERE sys_scheduleditem=@sys_scheduleditem";
        }
        else
        {
            cmdl.CommandText = "INSERT INTO [scheduledevents] (sys_scheduleditem, sys_lastexecution) VALUES(@sys_scheduleditem, @dtNow)";
        }
        cmdl.Parameters.AddWithValue("@sys_scheduleditem", "LDAPImport" + strId);
        cmdl.Parameters.AddWithValue("@dtNow", DateTime.Now);

        return LayUtilDA.RunSqlCmd(cmdl);
    }

    public static bool CheckExistEUser(string strEUser)
    {
        return UserDA.CheckExistEUser(strEUser);
    }

    public static DataSet GetAllEUser()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM euser");
    }

    // The directory containers chosen for import under a directory setting.
    public static DataSet GetEUserADSel(string strId)
    {
        SqlCommand cmdl = new SqlCommand("SELECT * FROM directoryincl WHERE sys_ldapserver_id=@strId");
        cmdl.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.GetDSCMD(cmdl);
    }

    public static bool InsEUserADSel(string strId, string strNodeSel)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "INSERT INTO directoryincl (sys_ldapserver_id, sys_userou_id) VALUES (@strId, @strNodeSel)";
        objCommand.Parameters.AddWithValue("@strId", strId);
        objCommand.Parameters.AddWithValue("@strNodeSel", strNodeSel);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    public static bool DelEUserADSel(string strId)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "DELETE FROM directoryincl WHERE sys_ldapserver_id=@strId";
        objCommand.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

}
