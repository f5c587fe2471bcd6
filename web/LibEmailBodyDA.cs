/*
 * Reads and writes named values in the setting table. The HttpApplicationState overloads store
 * booleans as the strings true and false through SysDA. The string overloads query the table
 * directly through LayUtilDA, and SetEmailSetting updates an existing row or inserts a new one
 * depending on CheckExist. GetAnalGroupSetting and SetAnalGroupSetting use the same lookup and
 * upsert.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web;

public class LibEmailBodyDA
{
    public LibEmailBodyDA()
    {
    }

    public static bool GetEmailSetting(string strSetting, HttpApplicationState app)
    {
        // Only the exact lowercase value true counts as set; True, 1 or a missing setting all give
        // false.
        if (SysDA.GetSettingValue(strSetting, app) == "true")
            return true;
        else
            return false;
    }

    public static bool SetEmailSetting(string strSetting, bool bValue, HttpApplicationState app)
    {
        if (bValue)
            return SysDA.SaveSettingValue(strSetting, "true", app);
        else
            return SysDA.SaveSettingValue(strSetting, "false", app);
    }

    /// <summary>
    /// Checks for the name first, then updates the existing row or inserts a new one, as two
    /// separate database calls. Both paths return RunSqlCmd's result.
    /// </summary>
    public static bool SetEmailSetting(string strSetting, string strValue)
    {
        SqlCommand sqlCmd = new SqlCommand();

        if (CheckExist(strSetting))
        {
            //更新
            sqlCmd.CommandText = "UPDATE setting SET sys_setting_value=@sys_setting_value WHERE sys_setting_name=@sys_setting_name";

            SqlParameter param;
            param = new SqlParameter();
            param.ParameterName = "@sys_setting_name";
            param.Direction = ParameterDirection.Input;
            param.Value = strSetting;
            sqlCmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_setting_value";
            param.Direction = ParameterDirection.Input;
            param.Value = strValue;
            sqlCmd.Parameters.Add(param);


            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        else
        {
            //插入
            sqlCmd.CommandText = "INSERT INTO setting(sys_setting_name, sys_setting_value) VALUES (@sys_setting_name, @sys_setting_value)";
            SqlParameter param;
            param = new SqlParameter();
            param.ParameterName = "@sys_setting_name";
            param.Direction = ParameterDirection.Input;
            param.Value = strSetting;
            sqlCmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_setting_value";
            param.Direction = ParameterDirection.Input;
            param.Value = strValue;
            sqlCmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
    }

    public static bool CheckExist(string strSetting)
    {
        DataSet dsRec;
        dsRec = GetSetting(strSetting);
        // A name found on one or more rows counts as existing.
        if (dsRec.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static string GetAnalGroupSetting(string strSetting)
    {
        DataSet dsRec;
        dsRec = GetSetting(strSetting);
        if (dsRec.Tables[0].Rows.Count > 0)
        {
            // When several rows share the name, the first one returned wins; a missing setting
            // gives an empty string.
            return dsRec.Tables[0].Rows[0]["sys_setting_value"].ToString();
        }
        else
        {
            return "";
        }
    }

    public static bool SetAnalGroupSetting(string strSetting, string strValue)
    {
        return SetEmailSetting(strSetting, strValue);
    }

    /// <summary>
    /// Returns every setting row with exactly that name, passing the name as a parameter.
    /// </summary>
    public static DataSet GetSetting(string strSetting)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM setting WHERE sys_setting_name=@sys_setting_name";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;
        param = new SqlParameter();
        param.ParameterName = "@sys_setting_name";
        param.Direction = ParameterDirection.Input;
        param.Value = strSetting;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }
}
