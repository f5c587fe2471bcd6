using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Data of the directory imports run from the site's utility pages.
/// </summary>
public class EUserDA
{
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

    public static DataSet GetDeptByEUser(string strEUser)
    {
        return UserDA.GetDeptByEUser(strEUser);
    }

    public static DataSet GetAllEUser()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM euser");
    }

    // The attribute mapping (end-user field to directory attribute) of a directory setting.
    public static DataSet GetEUserADMapping(string strId)
    {
        SqlCommand cmdl = new SqlCommand("SELECT * FROM [directorymapping] WHERE sys_ldap_id=@strId");
        cmdl.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.GetDSCMD(cmdl);
    }

    public static bool InsEUserFldMapping(string strId, string strEUserAttr, string strADAttr)
    {
        SqlCommand cmdl = new SqlCommand("INSERT INTO [directorymapping] (sys_ldap_id, sys_euser_attribute, sys_ad_attribute) VALUES (@strId, @strEUserAttr, @strADAttr)");
        cmdl.Parameters.AddWithValue("@strId", strId);
        cmdl.Parameters.AddWithValue("@strEUserAttr", strEUserAttr);
        cmdl.Parameters.AddWithValue("@strADAttr", strADAttr);
        return LayUtilDA.RunSqlCmd(cmdl);
    }

    // The directory containers chosen for import under a directory setting.
    public static DataSet GetEUserADSel(string strId)
    {
        SqlCommand cmdl = new SqlCommand("SELECT * FROM directoryincl WHERE sys_ldapserver_id=@strId");
        cmdl.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.GetDSCMD(cmdl);
    }
}
