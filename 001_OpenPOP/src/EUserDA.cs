using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// The end users' directory import: which directory nodes are imported, how directory attributes
/// map to end-user fields, and when the import last ran (the same tables the service reads).
/// </summary>
public class EUserDA
{
    public static DataSet GetEUserADSel(string strId)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "SELECT * FROM directoryincl WHERE sys_ldapserver_id=@strId";
        objCommand.CommandType = CommandType.Text;
        objCommand.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.GetDSCMD(objCommand);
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

    public static bool InsEUserFldMapping(string strId, string strEUserFld, string strADAttr)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "INSERT INTO directorymapping (sys_ldap_id, sys_euser_attribute, sys_ad_attribute) VALUES (@strId, @strEUserFld, @strADAttr)";
        objCommand.Parameters.AddWithValue("@strId", strId);
        objCommand.Parameters.AddWithValue("@strEUserFld", strEUserFld);
        objCommand.Parameters.AddWithValue("@strADAttr", strADAttr);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>Marks the directory's import as run now (the scheduled event "LDAPImport" + id), adding it when missing.</summary>
    public static bool UpdADImportSchdl(string strId)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = "SELECT COUNT(*) FROM scheduledevents WHERE sys_scheduleditem=@sys_scheduleditem";
        objCommand.Parameters.AddWithValue("@sys_scheduleditem", "LDAPImport" + strId);
        DataSet ds = LayUtilDA.GetDSCMD(objCommand);
        bool bExist = ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0;

        objCommand = new SqlCommand();
        if (bExist)
            objCommand.CommandText = "UPDATE scheduledevents SET sys_lastexecution=@dtNow WHERE sys_scheduleditem=@sys_scheduleditem";
        else
            objCommand.CommandText = "INSERT INTO scheduledevents (sys_scheduleditem, sys_lastexecution) VALUES (@sys_scheduleditem, @dtNow)";
        objCommand.Parameters.AddWithValue("@sys_scheduleditem", "LDAPImport" + strId);
        objCommand.Parameters.AddWithValue("@dtNow", DateTime.Now);
        return LayUtilDA.RunSqlCmd(objCommand);
    }
}
