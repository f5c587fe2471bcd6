using System;
using System.Data;
using System.Data.SqlClient;

// End-user directory import data access called by the import pages of part 005.
public partial class UserDA
{
    /// <summary>The end-user field to directory attribute mapping of one directory server.</summary>
    public static DataSet GetEUserADMapping(string strId)
    {
        SqlCommand cmd = new SqlCommand("SELECT * FROM [directorymapping] WHERE sys_ldap_id=@strId");
        cmd.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.GetDSCMD(cmd);
    }

    public static DataSet GetAllEUser()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM euser");
    }

    /// <summary>The directory nodes chosen for import from one directory server.</summary>
    public static DataSet GetEUserADSel(string strId)
    {
        SqlCommand cmd = new SqlCommand("SELECT * FROM directoryincl WHERE sys_ldapserver_id=@strId");
        cmd.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>Records the time of the last import of one directory server ("LDAPImport" + id).</summary>
    public static bool UpdADImportSchdl(string strId)
    {
        SqlCommand cmd = new SqlCommand("SELECT * FROM [scheduledevents] WHERE sys_scheduleditem=@sys_scheduleditem");
        cmd.Parameters.AddWithValue("@sys_scheduleditem", "LDAPImport" + strId);
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        bool bExist = ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;

        cmd = new SqlCommand(bExist
            ? "UPDATE [scheduledevents] SET sys_lastexecution=@dtNow WHERE sys_scheduleditem=@sys_scheduleditem"
            : "INSERT INTO [scheduledevents](sys_scheduleditem, sys_lastexecution) VALUES(@sys_scheduleditem, @dtNow)");
        cmd.Parameters.AddWithValue("@sys_scheduleditem", "LDAPImport" + strId);
        cmd.Parameters.AddWithValue("@dtNow", DateTime.Now);
        return LayUtilDA.RunSqlCmd(cmd);
    }
}
