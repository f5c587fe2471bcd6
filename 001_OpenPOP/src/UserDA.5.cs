using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Hosting;
using System.Xml;

/// <summary>
/// 用戶資料庫操作類
/// </summary>
public partial class UserDA
{
    /// <summary>
    /// 更新userloggin中的資料:sys_username
    /// </summary>
    /// <param name="strtoUser">指向新用戶</param>
    /// <param name="strName">指向舊用戶</param>
    /// <returns></returns>
    public static bool UpdateUserLogin(string strtoUser, string strName)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Renames the user in this table only: every row whose sys_username equals the old name is
        // switched to the new name. Each table has its own method, so a full rename means calling
        // each of them, and each call runs as its own command with no shared transaction. If no
        // row matches, nothing changes.
        objSqlCmd.CommandText = "UPDATE [userloggin] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strtoUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strtoUser;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strName;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 更新reportallow中的資料:sys_username
    /// </summary>
    /// <param name="strtoUser">指向新用戶</param>
    /// <param name="strName">指向舊用戶</param>
    /// <returns></returns>
    public static bool UpdateUserReportAllow(string strtoUser, string strName)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "UPDATE [reportallow] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strtoUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strtoUser;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strName;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 更新changeapprovaltemplate中的資料:sys_username
    /// </summary>
    /// <param name="strtoUser">指向新用戶</param>
    /// <param name="strName">指向舊用戶</param>
    /// <returns></returns>
    public static bool UpdateUserChangeApprovalTemplate(string strtoUser, string strName)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "UPDATE [changeapprovaltemplate] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strtoUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strtoUser;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strName;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 更新action中的資料:sys_username
    /// </summary>
    /// <param name="strtoUser">指向新用戶</param>
    /// <param name="strName">指向舊用戶</param>
    /// <returns></returns>
    public static bool UpdateUserTask(string strtoUser, string strName)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // The [action] table holds the user's tasks, which is why this method is named
        // UpdateUserTask.
        objSqlCmd.CommandText = "UPDATE [action] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strtoUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strtoUser;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strName;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除statusdeny中的數據:sys_username
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserStatusAccess(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [statusdeny] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除userrequestclass中的數據:sys_username
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserReqClass(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [userrequestclass] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除userrequesttype中的數據:sys_username
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserReqType(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [userrequesttype] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }
    /// <summary>
    /// 刪除requesttype中指派到該用戶的數據
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteReqTypeTo(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // This deletes whole request type rows, not a link row: every request type whose assignee
        // is the user disappears, and anything keyed on those types loses its reference.
        objSqlCmd.CommandText = "DELETE FROM [requesttype] WHERE sys_requesttype_assignto=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除useranalgroup中的數據:sys_username
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserGrp(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [useranalgroup] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除analsite中的數據:sys_username
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserSite(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [analsite] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除userunavail中的數據：sys_username
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserUnAval(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [userunavail] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除白板中的數據
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserWhiteBoard(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Whiteboard entries are keyed on sys_whiteboarduser rather than sys_username.
        objSqlCmd.CommandText = "DELETE FROM [whiteboard] WHERE sys_whiteboarduser=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除comentsviewed中的數據
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserCommentsViewed(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [commentsviewed] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除comments中的數據:sys_comment_user
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserComments(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Comments are keyed on the author column sys_comment_user. Depending on the constraints
        // on [comments], rows that refer to these comments may have to be removed first, or this
        // delete may fail.
        objSqlCmd.CommandText = "DELETE FROM [comments] WHERE sys_comment_user=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 開啟sqlserver FOREIGN_KEY 檢查
    /// </summary>
    /// <returns></returns>
    public static bool TempenablecomtForiegn()
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Re-enables every constraint on [comments] and, because of WITH CHECK, revalidates all
        // existing rows. If a row breaks a foreign key, the statement fails and the method returns
        // whatever RunSqlCmd reports for a failed command. The command takes no parameters.
        objSqlCmd.CommandText = "ALTER TABLE [comments] WITH CHECK CHECK CONSTRAINT ALL";
        
        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除commentsviewedenduser中的數據
    /// </summary>
    /// <param name="strEUser"></param>
    /// <returns></returns>
    public static bool DeleteEUserCommentsViewed(string strEUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // End users are keyed on sys_eusername, a separate name column from the staff
        // sys_username.
        objSqlCmd.CommandText = "DELETE FROM [commentsviewedenduser] WHERE sys_eusername=@strEUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strEUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strEUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除callback中的數據
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserCallback(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [callback] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 刪除CAB中的數據
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool DeleteUserCab(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [usercab] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static bool DeleteUserQAMenu(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [userqamenu] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static bool DeleteUserLogin(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [userloggin] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static bool DeleteUserReportAllow(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [reportallow] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static bool DeleteUserChangeApprovalTemplate(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [changeapprovaltemplate] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static bool DeleteUserSuspend(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Removes every suspension row the user either started or ended, so periods recorded by
        // this user are lost together with any per-request, site, department, company or global
        // scope they belonged to.
        objSqlCmd.CommandText = "DELETE FROM [suspend] WHERE sys_suspend_begin_user=@strUser or sys_suspend_end_user=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static bool DeleteUserApproval(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [changeapproval] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static bool DeleteUserApprovalTemplate(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Runs the same statement as DeleteUserChangeApprovalTemplate, so calling both only
        // removes the rows once; the second call finds nothing left to delete.
        objSqlCmd.CommandText = "DELETE FROM [changeapprovaltemplate] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// Deletes the main user row. If other tables hold foreign keys to [user].sys_username and
    /// still have rows for this user, the delete can fail, so the per-table deletes above normally
    /// run before this one.
    /// </summary>
    public static bool DeleteUser(string strUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [user] WHERE sys_username=@strUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// End users live in [euser], keyed on sys_eusername. The staff deletes above do not touch this
    /// table.
    /// </summary>
    public static bool DeleteEUser(string strEUser)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "DELETE FROM [euser] WHERE sys_eusername=@strEUser";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strEUser";
        p.Direction = ParameterDirection.Input;
        p.Value = strEUser;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    public static DataSet GetUserUnAvlRS()
    {
        // Returns every absence reason type, ordered by its name/id.
        return LayUtilDA.GetDSSQL("SELECT * FROM userunavailreason ORDER BY sys_userunavailreason_id");
    }

    /// <summary>
    /// 請假類型info
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    public static DataSet GetUserUnAvlRSInfo(string strName)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "SELECT * FROM userunavailreason WHERE sys_userunavailreason_id=@strName";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strName";
        p.Direction = ParameterDirection.Input;
        p.Value = strName;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.GetDSCMD(objSqlCmd);
    }

    /// <summary>
    /// 增加請假類型
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strColor"></param>
    /// <returns></returns>
    public static bool AddAbsType(string strName, string strColor)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // The insert gives no column list, so it relies on userunavailreason having exactly two
        // columns in the order name (sys_userunavailreason_id), then colour. Adding or reordering
        // a column breaks this statement. The reason name is itself the key, so inserting a name
        // that already exists may be refused, depending on the table's constraints.
        objSqlCmd.CommandText = "INSERT INTO userunavailreason values(@strName,@strColor)";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strName";
        p.Direction = ParameterDirection.Input;
        p.Value = strName;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@strColor";
        p.Direction = ParameterDirection.Input;
        p.Value = strColor;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 更新請假類型
    /// </summary>
    /// <param name="strOldName"></param>
    /// <param name="strName"></param>
    /// <param name="strColor"></param>
    /// <returns></returns>
    public static bool UpdateAbsType(string strOldName, string strName, string strColor)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Because the name is the key, renaming a reason changes its id. Rows in userunavail that
        // still carry the old id are not updated here; GetDepAbsRs counts those rows.
        objSqlCmd.CommandText = "UPDATE userunavailreason SET sys_userunavailreason_id=@strName,sys_userunavailreason_color=@strColor WHERE sys_userunavailreason_id=@strOldName";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strName";
        p.Direction = ParameterDirection.Input;
        p.Value = strName;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@strColor";
        p.Direction = ParameterDirection.Input;
        p.Value = strColor;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@strOldName";
        p.Direction = ParameterDirection.Input;
        p.Value = strOldName;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 計算引用當前請假類型的條數
    /// </summary>
    /// <param name="strAbsRs"></param>
    /// <returns></returns>
    public static int GetDepAbsRs(string strAbsRs)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Only the rows are counted, so the column list does not matter. A null or empty DataSet
        // gives 0, the same as no matching rows. Example: three absences recorded with reason
        // "Leave" return 3.
        objSqlCmd.CommandText = "SELECT sys_userunavailreason_id FROM userunavail WHERE sys_userunavailreason_id=@strAbsRs";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strAbsRs";
        p.Direction = ParameterDirection.Input;
        p.Value = strAbsRs;
        objSqlCmd.Parameters.Add(p);

        DataSet ds = LayUtilDA.GetDSCMD(objSqlCmd);
        if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 刪除請假類型
    /// </summary>
    /// <param name="strAbsRs"></param>
    /// <returns></returns>
    public static bool DeleteAbsRs(string strAbsRs)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Nothing here checks whether the reason is still in use. Callers can check with
        // GetDepAbsRs first, because rows in userunavail keep referring to the reason id.
        objSqlCmd.CommandText = "DELETE FROM userunavailreason WHERE sys_userunavailreason_id=@strAbsRs";

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@strAbsRs";
        p.Direction = ParameterDirection.Input;
        p.Value = strAbsRs;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    //hours
    /// <summary>
    /// 加載 config_hours.xml
    /// </summary>
    /// <returns></returns>
    public static XmlDocument LoadGlobalHoursXML()
    {
        // The path is resolved through HostingEnvironment.MapPath, so it only works inside a
        // hosted ASP.NET application. A missing or malformed file throws out of Load; unlike the
        // save method, nothing here catches it.
        string strFileName = HostingEnvironment.MapPath(DataCommon.DataFolder + "ConfigXML/config_hours.xml");
        XmlDocument source = new XmlDocument();
        source.Load(strFileName);

        return source;
    }

    /// <summary>
    /// 保存 config_hours.xml
    /// </summary>
    /// <param name="xml"></param>
    /// <returns></returns>
    public static bool SaveGlobalHoursXML(XmlDocument xml)
    {
        string strFileName = HostingEnvironment.MapPath(DataCommon.DataFolder + "ConfigXML/config_hours.xml");
        try
        {
            // Only XmlException is caught and logged, which then returns false. IO and access
            // errors from Save propagate to the caller as exceptions.
            xml.Save(strFileName);
        }
        catch (XmlException ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "ConfigHours:" + ex.Source, ex.Message, DateTime.Now);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 獲取SITE Hours XML by SiteId
    /// </summary>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static string LoadSiteHoursXML(string strSiteId)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "SELECT sys_workinghours_xml FROM site WHERE sys_siteid=@sys_siteid";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_siteid";
        p.Direction = ParameterDirection.Input;
        p.Value = strSiteId;
        objSqlCmd.Parameters.Add(p);

        DataSet ds = LayUtilDA.GetDSCMD(objSqlCmd);
        if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // Returns the first matching row's XML as a string. A DBNull column becomes an empty
            // string through ToString, so a site with no stored hours looks the same as an unknown
            // site id. Callers must treat "" as not set before parsing it.
            return ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// 獲取Dept Hours XML by DeptId
    /// </summary>
    /// <param name="strDeptId"></param>
    /// <returns></returns>
    public static string LoadDeptHoursXML(string strDeptId)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "SELECT sys_workinghours_xml FROM eclient WHERE sys_eclient_id=@sys_eclient_id";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_eclient_id";
        p.Direction = ParameterDirection.Input;
        p.Value = strDeptId;
        objSqlCmd.Parameters.Add(p);

        DataSet ds = LayUtilDA.GetDSCMD(objSqlCmd);
        if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // As with the site version, an empty string means either that no department row
            // matched or that the department has no stored hours.
            return ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// 獲取Company Hours XML by ComId
    /// </summary>
    /// <param name="strComId"></param>
    /// <returns></returns>
    public static string LoadComHoursXML(string strComId)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "SELECT sys_workinghours_xml FROM company WHERE sys_company_id=@sys_company_id";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_company_id";
        p.Direction = ParameterDirection.Input;
        p.Value = strComId;
        objSqlCmd.Parameters.Add(p);

        DataSet ds = LayUtilDA.GetDSCMD(objSqlCmd);
        if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // As with the site version, an empty string means either that no company row matched
            // or that the company has no stored hours.
            return ds.Tables[0].Rows[0]["sys_workinghours_xml"].ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// 設置Site Hours XML
    /// </summary>
    /// <param name="strSiteId"></param>
    /// <param name="strXml"></param>
    /// <returns></returns>
    public static bool SaveSiteHoursXML(string strSiteId, string strXml)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // If no site has this id, the update touches no rows; whether that counts as success
        // depends on how RunSqlCmd reports it.
        objSqlCmd.CommandText = "UPDATE site SET sys_workinghours_xml=@sys_workinghours_xml WHERE sys_siteid=@sys_siteid";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_siteid";
        p.Direction = ParameterDirection.Input;
        p.Value = strSiteId;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_workinghours_xml";
        p.Direction = ParameterDirection.Input;
        p.Value = strXml;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 設置Dept Hours XML
    /// </summary>
    /// <param name="strDeptId"></param>
    /// <param name="strXml"></param>
    /// <returns></returns>
    public static bool SaveDeptHoursXML(string strDeptId, string strXml)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Department hours are stored on the eclient table, keyed by sys_eclient_id.
        objSqlCmd.CommandText = "UPDATE eclient SET sys_workinghours_xml=@sys_workinghours_xml WHERE sys_eclient_id=@sys_eclient_id";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_eclient_id";
        p.Direction = ParameterDirection.Input;
        p.Value = strDeptId;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_workinghours_xml";
        p.Direction = ParameterDirection.Input;
        p.Value = strXml;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 設置Company Hours XML
    /// </summary>
    /// <param name="strComId"></param>
    /// <param name="strXml"></param>
    /// <returns></returns>
    public static bool SaveComHoursXML(string strComId, string strXml)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        objSqlCmd.CommandText = "UPDATE company SET sys_workinghours_xml=@sys_workinghours_xml WHERE sys_company_id=@sys_company_id";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_company_id";
        p.Direction = ParameterDirection.Input;
        p.Value = strComId;
        objSqlCmd.Parameters.Add(p);

        p = new SqlParameter();
        p.ParameterName = "@sys_workinghours_xml";
        p.Direction = ParameterDirection.Input;
        p.Value = strXml;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.RunSqlCmd(objSqlCmd);
    }

    /// <summary>
    /// 獲取SITE的暫停時間資料
    /// </summary>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static DataSet GetSiteCP(string strSiteId)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Site-level suspension periods are the rows with a site id and every other owner column
        // (request, problem, change, company, department) null. A row that also carries a request
        // id belongs to that request, not to the site, so the extra IS NULL tests keep per-ticket
        // suspensions out of this list. Rows come back oldest first by begin time.
        objSqlCmd.CommandText = "SELECT * FROM suspend WHERE sys_request_id IS NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_company_id IS NULL  AND sys_siteid=@sys_siteid AND sys_eclient_id IS NULL ORDER BY sys_suspend_begin";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_siteid";
        p.Direction = ParameterDirection.Input;
        p.Value = strSiteId;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.GetDSCMD(objSqlCmd);
    }

    /// <summary>
    /// 獲取Dept的暫停時間資料
    /// </summary>
    /// <param name="strDeptId"></param>
    /// <returns></returns>
    public static DataSet GetDeptCP(string strDeptId)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Department-level rows are matched on sys_eclient_id with the site, company and
        // per-ticket columns all null. A row that names both a department and a site matches
        // neither this query nor the site query.
        objSqlCmd.CommandText = "SELECT * FROM suspend WHERE sys_request_id IS NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_company_id IS NULL AND sys_eclient_id=@sys_eclient_id AND sys_siteid IS NULL ORDER BY sys_suspend_begin";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_eclient_id";
        p.Direction = ParameterDirection.Input;
        p.Value = strDeptId;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.GetDSCMD(objSqlCmd);
    }

    /// <summary>
    /// 獲取Company的暫停時間資料
    /// </summary>
    /// <param name="strComId"></param>
    /// <returns></returns>
    public static DataSet GetComCP(string strComId)
    {
        SqlCommand objSqlCmd = new SqlCommand();
        // Company-level rows are matched on sys_company_id with every other owner column null,
        // ordered by begin time ascending.
        objSqlCmd.CommandText = "SELECT * FROM suspend WHERE sys_request_id IS NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_company_id=@sys_company_id AND sys_siteid IS NULL AND sys_eclient_id IS NULL ORDER BY sys_suspend_begin";
        objSqlCmd.CommandType = CommandType.Text;

        SqlParameter p = new SqlParameter();
        p.ParameterName = "@sys_company_id";
        p.Direction = ParameterDirection.Input;
        p.Value = strComId;
        objSqlCmd.Parameters.Add(p);

        return LayUtilDA.GetDSCMD(objSqlCmd);
    }

    /// <summary>
    /// 獲取Global的暫停時間資料
    /// </summary>
    /// <returns></returns>
    public static DataSet GetGlobalCP()
    {
        // Global suspension periods are the rows where every owner column is null. Unlike the
        // site, department and company lists, these come back newest first (descending begin
        // time).
        return LayUtilDA.GetDSSQL("SELECT * FROM suspend WHERE sys_request_id IS NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_siteid IS NULL AND sys_eclient_id IS NULL AND sys_company_id IS NULL ORDER BY sys_suspend_begin desc");
    }
}
