/*
 * Static data-access helpers for whiteboard posts, settings, status values, queued mail and
 * database backups. Most methods build a parameterized SqlCommand and pass it to LayUtilDA, which
 * returns either a DataSet or a bool. The bool comes straight from LayUtilDA.RunSqlCmd. Settings
 * live in two places, HttpApplicationState and the [setting] table, and the save methods write
 * both. SaveDBConfig copies connection values into application state first and then writes them
 * into config.xml, so the file always mirrors what the application holds.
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
using System.Web.Hosting;
using System.Xml;
using System.Text;

public class SysDA
{
    /// <summary>
    /// Holds no state; every other member is static and is called on the type.
    /// </summary>
    public SysDA()
    {
    }
    public static DataSet GetWhiteBoard(string strUser)
    {
        // An empty user name means no filter, so every whiteboard row is returned, oldest date
        // first.
        if (strUser == "") return LayUtilDA.GetDSSQL("SELECT * FROM whiteboard ORDER BY sys_whiteboarddate");
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM whiteboard WHERE sys_whiteboarduser=@strUser ORDER BY sys_whiteboarddate";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }
    public static DataSet GetWBInfo(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM whiteboard WHERE sys_whiteboard_id=@sys_whiteboard_id";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_whiteboard_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Deletes by id and returns the bool from RunSqlCmd unchanged.
    /// </summary>
    public static bool DelWB(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM whiteboard WHERE sys_whiteboard_id=@sys_whiteboard_id";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_whiteboard_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    public static bool InsWB(string strUser, string strSubject, DateTime dtEnd, bool bVisibleEUser)
    {
        SqlCommand cmd = new SqlCommand();
        // The start date is taken from the database server's clock through GETDATE(), not from the
        // web server, and only the end date comes from the caller.
        cmd.CommandText = "INSERT INTO whiteboard (sys_whiteboarduser, sys_whiteboardsubject, sys_whiteboarddate, sys_whiteboarddateend, sys_visible_euser) VALUES (@strUser, @strSubject, GETDATE(), @dtEnd, @nVisible)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strUser", strUser);
        cmd.Parameters.AddWithValue("@strSubject", strSubject);
        cmd.Parameters.AddWithValue("@dtEnd", dtEnd);
        // The visibility flag is stored as the integer 1 or 0, not as a .NET bool.
        cmd.Parameters.AddWithValue("@nVisible", bVisibleEUser ? 1 : 0);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static string GetSettingValue(string strSetting, HttpApplicationState app)
    {
        // A missing key yields an empty string, so callers cannot tell an unset setting from one
        // saved as "".
        if (app[strSetting] == null) return "";
        return app[strSetting].ToString();
    }
    public static bool SaveSettingValue(string strSetting, string strValue, HttpApplicationState app)
    {
        // Application state is changed before the UPDATE runs, so the in-memory value changes even
        // if no [setting] row has that name and nothing is written.
        app[strSetting] = strValue;

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [setting] SET sys_setting_value=@strValue WHERE sys_setting_name=@strSetting";
        cmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSetting";
        param.Direction = ParameterDirection.Input;
        param.Value = strSetting;
        cmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strValue";
        param.Direction = ParameterDirection.Input;
        param.Value = strValue;
        cmd.Parameters.Add(param);
        
        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static bool SaveSettingValueAccessToken(string strSetting, string strValue, HttpApplicationState app)
    {
        app[strSetting] = strValue;

        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE [setting] SET sys_setting_value=@strValue WHERE sys_setting_name=@strSetting";
        cmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSetting";
        param.Direction = ParameterDirection.Input;
        param.Value = strSetting;
        cmd.Parameters.Add(param);

        // Unlike SaveSettingValue, the value is typed explicitly as NVarChar with size -1, i.e.
        // nvarchar(max), instead of letting ADO.NET infer a length from the string.
        cmd.Parameters.Add("@strValue", SqlDbType.NVarChar, -1);
        cmd.Parameters["@strValue"].Value = strValue;

        return LayUtilDA.RunSqlCmd(cmd);
    }


    public static bool SaveStatusValue(string strStatus, string strValue)
    {
      SqlCommand cmd = new SqlCommand();
      // Writes sys_status_value, while SaveStatusOwnerValue below writes sys_status_ownervalue for
      // the same status key.
      cmd.CommandText = "UPDATE [status] SET sys_status_value=@strValue WHERE sys_status=@strStatus";
      cmd.CommandType = CommandType.Text;

      SqlParameter param = new SqlParameter();
      param.ParameterName = "@strStatus";
      param.Direction = ParameterDirection.Input;
      param.Value = strStatus;
      cmd.Parameters.Add(param);

      param = new SqlParameter();
      param.ParameterName = "@strValue";
      param.Direction = ParameterDirection.Input;
      param.Value = strValue;
      cmd.Parameters.Add(param);

      return LayUtilDA.RunSqlCmd(cmd);
    }

    public static bool SaveStatusOwnerValue(string strStatus, string strValue)
    {
      SqlCommand cmd = new SqlCommand();
      // Same shape as SaveStatusValue, but targets the owner column.
      cmd.CommandText = "UPDATE [status] SET sys_status_ownervalue=@strValue WHERE sys_status=@strStatus";
      cmd.CommandType = CommandType.Text;

      SqlParameter param = new SqlParameter();
      param.ParameterName = "@strStatus";
      param.Direction = ParameterDirection.Input;
      param.Value = strStatus;
      cmd.Parameters.Add(param);

      param = new SqlParameter();
      param.ParameterName = "@strValue";
      param.Direction = ParameterDirection.Input;
      param.Value = strValue;
      cmd.Parameters.Add(param);

      return LayUtilDA.RunSqlCmd(cmd);
    }

    public static void SaveDBConfig(string strODBC,string strdb, string strdbuid, string strdbpwd, HttpApplicationState app)
    {
        // These four keys must be set before the XML loop, because that loop reads each element's
        // text back from application state by element name.
        app["appodbc"] = strODBC;
        app["appdb"] = strdb;
        app["appdbuid"] = strdbuid;
        app["appdbpwd"] = strdbpwd;

        string strPath = HostingEnvironment.MapPath(DataCommon.DataFolder + "ConfigXML/config.xml");        
        //Load it into the XmlDocument
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs or entities referenced by the file are not fetched while
        // it loads.
        doc.XmlResolver = null;
        doc.Load(strPath);
        //Loop through all the elements that have an app prefix
        foreach (XmlNode root in doc.DocumentElement.ChildNodes)
        {
            // Only direct children of the root that are elements and whose names start with "app"
            // in any letter case are rewritten. For example, <appdb> receives app["appdb"], and
            // other elements keep their text.
            if (root.NodeType == XmlNodeType.Element && root.Name.Substring(0, 3).ToLower() == "app")
            {
                //Load this element with the application value
                root.InnerText = app[root.Name].ToString();
            }
        }
        // Overwrites the same config.xml that was loaded, so edits made to the file between Load
        // and Save are lost.
        doc.Save(strPath);
    }

    public static DataSet GetMail2Send(string strSite)
    {
        // An empty site id returns mail for all sites. Rows with the fewest tries come first, and
        // ties are broken newest first.
        if (strSite == "") return LayUtilDA.GetDSSQL("SELECT * FROM [mail] ORDER BY sys_mail_tried, sys_mail_creationtime desc");
        
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [mail] WHERE sys_mail_siteid=@strSite ORDER BY sys_mail_tried, sys_mail_creationtime desc";
        cmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSite";
        param.Direction = ParameterDirection.Input;
        param.Value = strSite;
        cmd.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmd);
    }

    public static bool DelMail(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        // Removes a single queued mail row by its id.
        cmd.CommandText = "DELETE FROM [mail] WHERE sys_mail_id=@sys_mail_id";
        cmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_mail_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        cmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static bool BackupDB(string strFile,string strDB)
    {
        SqlCommand cmd = new SqlCommand();
        // Both the database name and the target file path are bound as parameters rather than
        // concatenated into the statement text.
        cmd.CommandText = "BACKUP DATABASE @strDB TO DISK=@strFile";
        cmd.CommandType = CommandType.Text;

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strFile";
        param.Direction = ParameterDirection.Input;
        param.Value = strFile;
        cmd.Parameters.Add(param);

        param = new SqlParameter();
        param.ParameterName = "@strDB";
        param.Direction = ParameterDirection.Input;
        param.Value = strDB;
        cmd.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    public static DataSet GetAdminVal()
    {
        // Returns every row of [admin] unfiltered.
        return LayUtilDA.GetDSSQL("SELECT * FROM [admin]");
    }
    /// <summary>
    /// Puts the listed mail rows back in the queue by clearing the try count and setting the status
    /// to 'Pending'.
    /// </summary>
    public static bool ResetMailIDs(string strIds)
    {
        SqlCommand cmd = new SqlCommand();
        StringBuilder strSQL = new StringBuilder();
        strSQL.Append("UPDATE [mail] SET sys_mail_tried = 0, sys_mail_status = 'Pending' WHERE sys_mail_id IN (");
        // Each comma-separated id gets its own numbered parameter. For "5,9" the statement becomes
        // "... IN (@sys_mail_id0,@sys_mail_id1)" with values "5" and "9". Ids are passed as
        // strings and are not trimmed or checked.
        string [] arrIds = strIds.Split(',');
        for (int i = 0; i < arrIds.Length; i++)
        {
            strSQL.Append("@sys_mail_id" + i.ToString() + ",");
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_mail_id" + i;
            param.Direction = ParameterDirection.Input;
            param.Value = arrIds[i];
            cmd.Parameters.Add(param);
        }
        // Drops the trailing comma left by the loop. Split always returns at least one element,
        // even for "", so at least one parameter is appended and the "(" is never removed.
        strSQL.Length = strSQL.Length - 1;
        strSQL.Append(")");
        cmd.CommandText = strSQL.ToString();
        cmd.CommandType = CommandType.Text;
        return LayUtilDA.RunSqlCmd(cmd);
    }
}
