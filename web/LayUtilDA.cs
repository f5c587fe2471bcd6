/*
 * Provides shared SqlClient data access helpers, plus a few file-system and mail-queue utilities.
 * Every query and command method creates its own SqlConnection from DataCommon.ConnectionString,
 * except the RunSqlCmd overloads that take a connection. Errors in those methods are logged
 * through LayUtil and turned into an empty result, null, an empty string or false instead of being
 * thrown. The record helpers GetRecFromTbl, UpdRecToTbl and InsRecInTbl are built on these
 * methods: they bracket table and column names after QuoteName and pass key and data values as
 * parameters. DataCommon.ConnectionString must be set first. LoadConnStr builds it from an XML
 * config file, and IsConnStringValid calls LoadConnStr when the string is still empty.
 */
using System;
using System.Data;
using System.Xml;
using System.Text;
using System.Data.SqlClient;
using System.Collections;
using System.Web.Hosting;
using System.Drawing.Imaging;
using System.Web.UI;
using System.IO;
using System.Net.Mail;
using System.DirectoryServices;

public class LayUtilDA
{
    public LayUtilDA()
    {
    }

    /// <summary>
    /// Runs one SQL text and returns every result set it produces as a table in the DataSet. On
    /// error the exception and the SQL are logged and the DataSet is returned without rethrowing,
    /// so callers check Tables.Count before indexing.
    /// </summary>
    public static DataSet GetDSSQL(string strSql)
    {
        DataSet ds = new DataSet();

        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(strSql, conn);
                // Fill opens and closes the connection itself, and the using block disposes it
                // even if Fill throws.
                da.Fill(ds);
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDSSQL::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + strSql, DateTime.Now);
        }
        return ds;
    }

    /// <summary>
    /// Same as GetDSSQL, but fills a single DataTable; after a failure the table is returned as it
    /// stands, without rethrowing.
    /// </summary>
    public static DataTable GetDTSQL(string strSql)
    {
        DataTable dt = new DataTable();

        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(strSql, conn);
                da.Fill(dt);
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDTSQL::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + strSql, DateTime.Now);
        }
        return dt;
    }
    /// <summary>
    /// Runs the command on a fresh connection and returns the first column of the first row. The
    /// result is null when there are no rows or the command fails, and DBNull.Value when that cell
    /// is NULL.
    /// </summary>
    public static object ExecuteCommandString_ExecuteScalar(SqlCommand cmd)
    {
        object rst = null;
        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                // The command's Connection is overwritten, so any connection the caller set is
                // ignored; the other SqlCommand overloads that open their own connection do the
                // same.
                cmd.Connection = conn;
                cmd.Connection.Open();
                rst = cmd.ExecuteScalar();
                cmd.Connection.Close();
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDSCMD::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + cmd.CommandText, DateTime.Now);
        }
        return rst;
    }

    /// <summary>
    /// Fills a DataSet from a command built by the caller, keeping its parameters. On failure the
    /// command text is logged and the DataSet is returned without rethrowing.
    /// </summary>
    public static DataSet GetDSCMD(SqlCommand cmd)
    {
        DataSet ds = new DataSet();

        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                cmd.Connection = conn;
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDSCMD::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + cmd.CommandText, DateTime.Now);
        }
        return ds;
    }


    /// <summary>
    /// Same as GetDSCMD, returning a single DataTable.
    /// </summary>
    public static DataTable GetDTCMD(SqlCommand cmd)
    {
        DataTable dt = new DataTable();

        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                cmd.Connection = conn;
                da.SelectCommand = cmd;
                da.Fill(dt);
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDSCMD::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + cmd.CommandText, DateTime.Now);
        }
        return dt;
    }

    /// <summary>
    /// Returns the first cell of the first row as a string. An empty string comes back when there
    /// are no rows, when the cell is NULL (DBNull converts to an empty string) or when the query
    /// fails, so these cases cannot be told apart from a real empty value.
    /// </summary>
    public static string LoadFirstField(string strSQL)
    {
        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = new SqlCommand(strSQL, conn);
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return ds.Tables[0].Rows[0][0].ToString();
                }

            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::LoadFirstField::" + e.Source, e.Message, DateTime.Now);
        }
        return string.Empty;
    }

    /// <summary>
    /// Same as the string overload, but runs a prebuilt command with its parameters.
    /// </summary>
    public static string LoadFirstField(SqlCommand cmdSelect)
    {
        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                cmdSelect.Connection = conn;
                da.SelectCommand = cmdSelect;
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return ds.Tables[0].Rows[0][0].ToString();
                }

            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::LoadFirstField::" + e.Source, e.Message, DateTime.Now);
        }
        return string.Empty;
    }

    /// <summary>
    /// Wraps plain SQL text in a text command and runs it through the SqlCommand overload.
    /// </summary>
    public static bool RunSqlCmd(string strSQL)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = strSQL;
        cmdSQL.CommandType = CommandType.Text;
        return RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Executes a non-query on its own connection and returns true on success, or false after
    /// logging on any error. True does not mean that any row was affected.
    /// </summary>
    public static bool RunSqlCmd(SqlCommand cmdSQL)
    {
        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                cmdSQL.Connection = conn;
                conn.Open();
                cmdSQL.ExecuteNonQuery();
                conn.Close();
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::RunSqlCmd::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + cmdSQL.CommandText, DateTime.Now);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same contract as RunSqlCmd, except that errors are logged through LayUtil.FlatLogInfo
    /// instead of LayUtil.LogInfo.
    /// </summary>
    public static bool FlatRunSqlCmd(string strSQL)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = strSQL;
        cmdSQL.CommandType = CommandType.Text;
        return FlatRunSqlCmd(cmdSQL);
    }

    public static bool FlatRunSqlCmd(SqlCommand cmdSQL)
    {
        try
        {
            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                cmdSQL.Connection = conn;
                conn.Open();
                cmdSQL.ExecuteNonQuery();
                conn.Close();
            }
        }
        catch (Exception e)
        {
            LayUtil.FlatLogInfo(LayUtil.LogType.Error, "UtilDA::RunSqlCmd::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + e.Data + "\r\n" + cmdSQL.CommandText, DateTime.Now);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs on a connection that the caller owns and must already have opened. This method neither
    /// opens nor closes it, so several commands can share one connection. A closed connection makes
    /// ExecuteNonQuery throw, which is logged and returned as false.
    /// </summary>
    public static bool RunSqlCmd(SqlCommand cmdSQL, SqlConnection conn)
    {
        try
        {
            cmdSQL.Connection = conn;
            cmdSQL.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::RunSqlCmd::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + cmdSQL.CommandText, DateTime.Now);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Text form of the overload above, with the same rule that the caller owns and opens the
    /// connection.
    /// </summary>
    public static bool RunSqlCmd(string strSql, SqlConnection conn)
    {
        try
        {
            SqlCommand _command = new SqlCommand();

            _command.CommandText = strSql;
            _command.CommandType = CommandType.Text;
            _command.Connection = conn;

            _command.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::RunSqlCmd::" + e.Source, e.Message + "\r\n" + e.StackTrace + "\r\n" + strSql, DateTime.Now);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns every row of a table. The name is bracketed after QuoteName, so a name containing
    /// spaces or ] still forms one identifier.
    /// </summary>
    public static DataTable GetTableAllData(string strTbl)
    {
        return GetDTSQL("SELECT * FROM [" + QuoteName(strTbl) + "]");
    }

    /// <summary>
    /// Returns the rows whose strPKCol equals strPK. The key is sent as a parameter, while the
    /// table and column names are bracketed into the text, because identifiers cannot be
    /// parameters. More than one row comes back if the column is not unique.
    /// </summary>
    public static DataSet GetRecFromTbl(string strTbl, string strPK, string strPKCol)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM [" + QuoteName(strTbl) + "] WHERE [" + QuoteName(strPKCol) + "]=@strId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;
        param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strPK;
        sqlCmd.Parameters.Add(param);

        return GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Returns the strValCol value of the first matching row, or an empty string when nothing
    /// matches. A strValCol that is not a column of the table throws, because that lookup is
    /// outside any try.
    /// </summary>
    public static string GetRecFromTbl(string strTbl, string strPK, string strPKCol, string strValCol)
    {
        DataSet dsRec;
        dsRec = GetRecFromTbl(strTbl, strPK, strPKCol);
        if (dsRec != null && dsRec.Tables.Count > 0 && dsRec.Tables[0].Rows.Count > 0)
        {
            return dsRec.Tables[0].Rows[0][strValCol].ToString();
        }
        return "";
    }

    /// <summary>
    /// Sets strValCol to strVal on every row whose strPKCol equals strPK. Returns true whenever the
    /// statement runs, even if no row matched.
    /// </summary>
    public static bool UpdRecToTbl(string strTbl, string strPK, string strPKCol, string strValCol, string strVal)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [" + QuoteName(strTbl) + "] SET [" + QuoteName(strValCol) + "]=@strVal WHERE [" + QuoteName(strPKCol) + "]=@strId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;
        param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strPK;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strVal";
        param.Direction = ParameterDirection.Input;
        param.Value = strVal;
        sqlCmd.Parameters.Add(param);
        return RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Copies each row matching the key back into the same table. The key column is left out of the
    /// INSERT, so the copy does not reuse the source row's key. Returns false for an empty key or
    /// when no row matches.
    /// </summary>
    public static bool InsRecInTbl(string strTbl, string strPK, string strPKCol)
    {
        if (strPK == "") return false;
        DataSet dsRec;
        dsRec = GetRecFromTbl(strTbl, strPK, strPKCol);
        if (dsRec != null && dsRec.Tables.Count > 0 && dsRec.Tables[0].Rows.Count > 0)
        {
            bool bSucc = true;
            foreach (DataRow drRec in dsRec.Tables[0].Rows)
            {
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "";
                sqlCmd.CommandType = CommandType.Text;
                string sInsStr = "INSERT INTO [" + QuoteName(strTbl) + "] (";
                string sInsVal = " VALUES(";
                bool bFlag = true;

                foreach (DataColumn dc in dsRec.Tables[0].Columns)
                {
                    if (dc.ColumnName != strPKCol)
                    {
                        if (!bFlag) { sInsStr = sInsStr + ","; sInsVal = sInsVal + ","; };
                        bFlag = false;
                        string strVal;
                        strVal = drRec[dc.ColumnName].ToString();
                        sInsStr = sInsStr + "[" + QuoteName(dc.ColumnName) + "]";
                        // An empty string is written as a literal NULL instead of a parameter.
                        // This includes a NULL cell, since DBNull converts to an empty string.
                        if (strVal == "")
                        {
                            sInsVal = sInsVal + "NULL";
                        }
                        else
                        {
                            sInsVal = sInsVal + "@" + dc.ColumnName;
                            SqlParameter param;
                            param = new SqlParameter();
                            param.ParameterName = "@" + dc.ColumnName;
                            param.Direction = ParameterDirection.Input;
                            // DateTime columns are parsed back from their string form so the
                            // parameter carries a date. This check queries the table schema once
                            // per column of every copied row.
                            if (DataDesignDA.GetFieldType(strTbl, dc.ColumnName) == "DateTime")
                            {
                                param.Value = DateTime.Parse(strVal);
                            }
                            else
                            {
                                param.Value = strVal;
                            }
                            sqlCmd.Parameters.Add(param);
                        }
                    }
                }
                // For a row id=5, name=A, note=NULL with key column id, this gives INSERT INTO [t]
                // ([name],[note]) VALUES(@name,NULL).
                sInsStr = sInsStr + ")" + sInsVal + ")";
                sqlCmd.CommandText = sInsStr;
                // Because && short-circuits, once one insert fails the remaining rows are not
                // attempted and the result stays false.
                bSucc = bSucc && RunSqlCmd(sqlCmd);
            }
            return bSucc;
        }
        return false;
    }

    /// <summary>
    /// Creates dPath if needed and copies the files directly in sPath into it. It then takes each
    /// subdirectory, creates the matching folder under dPath and copies into it.
    /// </summary>
    public static void CopyDirectory(string sPath, string dPath)
    {
        string[] Dic = Directory.GetDirectories(sPath);
        if (!Directory.Exists(dPath))
        {
            Directory.CreateDirectory(dPath);
        }
        DirectoryInfo sDir = new DirectoryInfo(sPath);
        DirectoryInfo[] fileinfo = sDir.GetDirectories();
        //先复制sPath文件夹中的文件
        CopyFile(sDir, dPath);
        if (fileinfo.Length > 0)//有文件夹的话，复制文件个过程
        {
            foreach (DirectoryInfo subdir in fileinfo)
            {
                string sPath2 = subdir.FullName;
                // The destination is found by replacing sPath inside the subfolder's full name:
                // sPath C:\a, dPath D:\b and subfolder C:\a\x give D:\b\x.
                string dPath2 = sPath2.Replace(sPath, dPath);
                if (!Directory.Exists(dPath2))
                {
                    Directory.CreateDirectory(dPath2);
                }
                CopyFile(subdir, dPath2);
                CopyDirectory(sPath2, dPath2);
            }
        }
    }

    /// <summary>
    /// Deletes every file under sPath and its subfolders but leaves the folders themselves in
    /// place. A path that does not exist does nothing.
    /// </summary>
    public static void DelDirFiles(string sPath)
    {

        if (Directory.Exists(sPath))
        {
            DelDirFiles(new DirectoryInfo(sPath));
        }
    }

    public static void DelDirFiles(DirectoryInfo dir)
    {
        FileInfo[] fileinfo = dir.GetFiles();  //创建文件名数组

        foreach (FileInfo file in fileinfo)
        {
            try
            {
                // A file that cannot be deleted is logged and skipped, so the remaining files are
                // still deleted.
                file.Delete();
            }
            catch (Exception ex)
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "DelDirFiles", ex.Message + ex.StackTrace, System.DateTime.Now);
            }
        }
        DirectoryInfo[] dirs = dir.GetDirectories();
        foreach (DirectoryInfo dirss in dirs)
        {
            DelDirFiles(dirss);
        }
    }

    /// <summary>
    /// Copies only the files directly in path, not its subfolders, overwriting any file of the same
    /// name at the destination.
    /// </summary>
    public static void CopyFile(DirectoryInfo path, string desPath)
    {
        string sPath = path.FullName;
        FileInfo[] fileinfo = path.GetFiles();//创建文件名数组
        foreach (FileInfo file in fileinfo)
        {
            string filename = file.FullName;
            // Uses the same prefix replacement as CopyDirectory: C:\a\f.txt with path C:\a and
            // desPath D:\b becomes D:\b\f.txt.
            string Path = filename.Replace(sPath, desPath);
            file.CopyTo(Path, true);
        }
    }

    //发送邮件
    public static bool InsMail(string strToAddr, string strSub, string strBody, string strSiteId, string strSignatureUser, string strReqClass)
    {
        // Nothing is sent here. A row is queued in the mail table with a tried count of 0, status
        // Pending and the database's current time, and the method returns RunSqlCmd's result.
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO mail(sys_mail_to, sys_mail_subject, sys_mail_body, sys_mail_tried, sys_mail_status, sys_mail_creationtime, sys_mail_siteid,sys_mail_signatureuser,sys_reqclass) VALUES(@sys_mail_to, @sys_mail_subject, @sys_mail_body,0,'Pending',GETDATE(), @sys_mail_siteid,@sys_mail_signatureuser,@sys_reqclass)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;

        param = new SqlParameter();
        param.ParameterName = "@sys_mail_to";
        param.Direction = ParameterDirection.Input;
        param.Value = strToAddr;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@sys_mail_subject";
        param.Direction = ParameterDirection.Input;
        param.Value = strSub;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@sys_mail_body";
        param.Direction = ParameterDirection.Input;
        param.Value = strBody;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@sys_mail_siteid";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        sqlCmd.Parameters.AddWithValue("@sys_mail_signatureuser", strSignatureUser);
        param = new SqlParameter();
        param.ParameterName = "@sys_reqclass";
        param.Direction = ParameterDirection.Input;
        param.Value = strReqClass;
        sqlCmd.Parameters.Add(param);
        return RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Returns the request's site id only if that site has a non-empty outemailsmtpserver.
    /// Otherwise, or when the request is not found, it returns an empty string.
    /// </summary>
    public static string GetSiteMailByReqId(string strId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT request.sys_siteid FROM request INNER JOIN site ON request.sys_siteid = site.sys_siteid WHERE (site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' )AND request.sys_request_id=@strId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;
        param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        sqlCmd.Parameters.Add(param);
        DataSet ds;
        ds = GetDSCMD(sqlCmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            return ds.Tables[0].Rows[0]["sys_siteid"].ToString();
        else
            return "";
    }

    /// <summary>
    /// Same rule as GetSiteMailByReqId, looked up through the problem table by sys_problem_id.
    /// </summary>
    public static string GetSiteMailByProblemId(string strId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT problem.sys_siteid FROM problem INNER JOIN site ON problem.sys_siteid = site.sys_siteid WHERE (site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' )AND problem.sys_problem_id=@strId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;
        param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        param.Value = strId;
        sqlCmd.Parameters.Add(param);
        DataSet ds;
        ds = GetDSCMD(sqlCmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            return ds.Tables[0].Rows[0]["sys_siteid"].ToString();
        else
            return "";
    }

    /// <summary>
    /// Same rule, looked up through analsite by sys_username. If the user is linked to several
    /// qualifying sites, only the first returned row is used.
    /// </summary>
    public static string GetSiteMailByUser(string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT analsite.sys_siteid FROM analsite INNER JOIN site ON site.sys_siteid = analsite.sys_siteid WHERE site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' AND analsite.sys_username =@strUser";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;
        param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        DataSet ds;
        ds = GetDSCMD(sqlCmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            return ds.Tables[0].Rows[0]["sys_siteid"].ToString();
        else
            return "";
    }

    /// <summary>
    /// Same rule, looked up through euser by sys_eusername.
    /// </summary>
    public static string GetSiteMailByEUser(string strEUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT euser.sys_siteid FROM euser INNER JOIN site ON site.sys_siteid = euser.sys_siteid WHERE site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' AND euser.sys_eusername=@strEUser";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param;
        param = new SqlParameter();
        param.ParameterName = "@strEUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strEUser;
        sqlCmd.Parameters.Add(param);
        DataSet ds;
        ds = GetDSCMD(sqlCmd);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            return ds.Tables[0].Rows[0]["sys_siteid"].ToString();
        else
            return "";
    }

    /// <summary>
    /// Builds DataCommon.ConnectionString from ConfigXML\config.xml under DataCommon.DataFolder.
    /// Returns false and leaves the string unchanged when any of appodbc, appdb, appdbuid or
    /// appdbpwd is missing.
    /// </summary>
    public static bool LoadConnStr()
    {
        string strXmlPath;
        strXmlPath = HostingEnvironment.MapPath(DataCommon.DataFolder + @"ConfigXML\config.xml");
        XmlDocument xd;
        xd = new XmlDocument();
        // With a null XmlResolver, Load does not fetch external DTDs or entities.
        xd.XmlResolver = null;
        xd.Load(strXmlPath);
        Hashtable ht;
        ht = new Hashtable();
        // Comments and other non-element nodes at this level are skipped.
        foreach (XmlNode ele in xd.DocumentElement.ChildNodes)
        {
            // Keeps the first element of each name that starts with app in any letter case. The
            // keys keep the element's own case, so only lowercase names match the lookups below.
            if (ele.NodeType == XmlNodeType.Element && ele.Name.Substring(0, 3).ToLower() == "app" && ht[ele.Name] == null)
            {
                ht[ele.Name] = ele.InnerText;
            }
        }
        if (ht["appodbc"] == null || ht["appdb"] == null || ht["appdbuid"] == null || ht["appdbpwd"] == null)
        {
            return false;
        }
        else
        {
            StringBuilder sbConn = new StringBuilder();
            sbConn.Append("Data Source=");
            sbConn.Append(ht["appodbc"].ToString());
            sbConn.Append(";Initial Catalog=");
            sbConn.Append(ht["appdb"].ToString());
            // An empty appdbuid selects integrated security and ignores appdbpwd, giving for
            // example Data Source=s;Initial Catalog=d;integrated security=SSPI. Otherwise uid and
            // pwd are appended instead.
            if (ht["appdbuid"].ToString().Length == 0)
            {
                sbConn.Append(";integrated security=SSPI");
            }
            else
            {
                sbConn.Append(";uid=");
                sbConn.Append(ht["appdbuid"].ToString());
                sbConn.Append(";pwd=");
                sbConn.Append(ht["appdbpwd"].ToString());
            }

            DataCommon.ConnectionString = sbConn.ToString();
            return true;
        }
    }

    /// <summary>
    /// Loads the connection string on first use, while it is still empty, and reports whether one
    /// is now set.
    /// </summary>
    public static bool IsConnStringValid()
    {
        if (DataCommon.ConnectionString == "")
        {
            LoadConnStr();
        }
        if (DataCommon.ConnectionString == "")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Calls the sp_pkeys system procedure and returns the first key column's name in lowercase.
    /// Returns an empty string when the table has no primary key or the call fails. For a composite
    /// key, only the first returned column is given.
    /// </summary>
    public static string GetTablePK(string strTblName)
    {
        SqlCommand cmdSel = new SqlCommand();
        cmdSel.CommandText = "sp_Pkeys";
        cmdSel.CommandType = CommandType.StoredProcedure;
        cmdSel.Parameters.AddWithValue("@table_name", strTblName);

        DataTable dtTmp;
        dtTmp = GetDTCMD(cmdSel);
        if (dtTmp != null && dtTmp.Rows.Count > 0)
        {
            return dtTmp.Rows[0]["COLUMN_NAME"].ToString().ToLower();
        }
        else return "";
    }

    // 转义方括号中的标识符
    internal static string QuoteName(string strName)
    {
        // Doubles each ] so the name can sit inside [...] as one identifier: a]b becomes a]]b and
        // is written [a]]b]. A null name becomes an empty string.
        if (strName == null) return "";
        return strName.Replace("]", "]]");
    }
}
