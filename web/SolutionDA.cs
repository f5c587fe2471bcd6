/*
 * Reads and changes solution records in the database and manages each solution's attachment files
 * on disk. The database methods each build a parameterized text SqlCommand and hand it to
 * LayUtilDA, which either fills a DataSet (GetDSCMD) or executes it and reports success
 * (RunSqlCmd). The file methods map the attachment folder plus a solution id to a physical path
 * with HostingEnvironment.MapPath, after IsPlainName has vetted the names. UpdDependant ties the
 * two kinds of row together: it moves requests and request templates from an old solution id to a
 * new one and then deletes the old solution.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.IO;

/// <summary>
/// Holds no state; every member is static, so callers never need an instance.
/// </summary>
public class SolutionDA
{
	/// <summary>
	/// Empty constructor; nothing here depends on it being run.
	/// </summary>
	public SolutionDA()
	{
	}
   
    /// <summary>
    /// Picks one of four query shapes from which of the two filters are non-empty. An empty request
    /// type does not mean "any type": it matches only solutions whose request type is NULL or ''.
    /// Rows come back ordered by solution id.
    /// </summary>
    public static DataSet GetSoluByReqType(String strReqType, String strKeyWord)
    {
        SqlCommand SqlCmdB = new SqlCommand();
        SqlParameter ParamB;
        if (strReqType != "")
        {
            if (strKeyWord != "")
            {
                // One @strKeyWord parameter is reused across all four LIKE tests, so a row matches
                // if the keyword occurs in any of the id, summary, description or solution text.
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE [sys_requesttype_id]=@strReqType AND (sys_solution_id like @strKeyWord OR sys_problemsummary like @strKeyWord OR sys_problemdesc like @strKeyWord OR sys_solutiondesc like @strKeyWord) ORDER BY sys_solution_id";
                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strReqType";
                ParamB.Direction = ParameterDirection.Input;
                ParamB.Value = strReqType;
                SqlCmdB.Parameters.Add(ParamB);

                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strKeyWord";
                ParamB.Direction = ParameterDirection.Input;
                // Wrapping in % makes this a substring match, e.g. "vpn" becomes "%vpn%". Any % or
                // _ typed by the user still acts as a LIKE wildcard.
                ParamB.Value = "%" + strKeyWord + "%";
                SqlCmdB.Parameters.Add(ParamB);
            }
            else
            {
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE [sys_requesttype_id]=@strReqType ORDER BY sys_solution_id";
                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strReqType";
                ParamB.Direction = ParameterDirection.Input;
                ParamB.Value = strReqType;
                SqlCmdB.Parameters.Add(ParamB);
            }
        }
        else
        {
            if (strKeyWord != "")
            {
                // Same keyword search as above, restricted to solutions that have no request type.
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE ([sys_requesttype_id] is NULL OR [sys_requesttype_id]='') AND (sys_solution_id like @strKeyWord OR sys_problemsummary like @strKeyWord OR sys_problemdesc like @strKeyWord OR sys_solutiondesc like @strKeyWord) ORDER BY sys_solution_id";
                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strKeyWord";
                ParamB.Direction = ParameterDirection.Input;
                ParamB.Value = "%" + strKeyWord + "%";
                SqlCmdB.Parameters.Add(ParamB);
            }
            else
            {
                // Both filters empty: returns every solution without a request type, not the whole
                // table.
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE ([sys_requesttype_id] is NULL OR [sys_requesttype_id]='') ORDER BY sys_solution_id";
            }
        }
        
        SqlCmdB.CommandType = CommandType.Text;
        return LayUtilDA.GetDSCMD(SqlCmdB);
    }

    /// <summary>
    /// Same four query shapes as GetSoluByReqType, with each one also requiring sys_selfservice to
    /// be non-zero. Only solutions flagged for self-service are returned.
    /// </summary>
    public static DataSet GetEUserSoluByReqType(String strReqType, String strKeyWord)
    {
        SqlCommand SqlCmdB = new SqlCommand();
        SqlParameter ParamB;
        if (strReqType != "")
        {
            if (strKeyWord != "")
            {
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE sys_selfservice<>0 AND [sys_requesttype_id]=@strReqType AND (sys_solution_id like @strKeyWord OR sys_problemsummary like @strKeyWord OR sys_problemdesc like @strKeyWord OR sys_solutiondesc like @strKeyWord) ORDER BY sys_solution_id";
                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strReqType";
                ParamB.Direction = ParameterDirection.Input;
                ParamB.Value = strReqType;
                SqlCmdB.Parameters.Add(ParamB);

                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strKeyWord";
                ParamB.Direction = ParameterDirection.Input;
                ParamB.Value = "%" + strKeyWord + "%";
                SqlCmdB.Parameters.Add(ParamB);
            }
            else
            {
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE sys_selfservice<>0 AND [sys_requesttype_id]=@strReqType ORDER BY sys_solution_id";
                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strReqType";
                ParamB.Direction = ParameterDirection.Input;
                ParamB.Value = strReqType;
                SqlCmdB.Parameters.Add(ParamB);
            }
        }
        else
        {
            if (strKeyWord != "")
            {
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE sys_selfservice<>0 AND ([sys_requesttype_id] is NULL OR [sys_requesttype_id]='') AND (sys_solution_id like @strKeyWord OR sys_problemsummary like @strKeyWord OR sys_problemdesc like @strKeyWord OR sys_solutiondesc like @strKeyWord) ORDER BY sys_solution_id";
                ParamB = new SqlParameter();
                ParamB.ParameterName = "@strKeyWord";
                ParamB.Direction = ParameterDirection.Input;
                ParamB.Value = "%" + strKeyWord + "%";
                SqlCmdB.Parameters.Add(ParamB);
            }
            else
            {
                SqlCmdB.CommandText = "SELECT * FROM [solution] WHERE sys_selfservice<>0 AND ([sys_requesttype_id] is NULL OR [sys_requesttype_id]='') ORDER BY sys_solution_id";
            }
        }

        SqlCmdB.CommandType = CommandType.Text;
        return LayUtilDA.GetDSCMD(SqlCmdB);
    }

    /// <summary>
    /// Returns true when at least one solution row has this exact id.
    /// </summary>
    public static bool CheckExist(String strSolutionId)
    {
        SqlCommand SqlCmdA = new SqlCommand();
        SqlCmdA.CommandText = "SELECT sys_solution_id FROM solution WHERE [sys_solution_id]=@strSolutionId";
        SqlCmdA.CommandType = CommandType.Text;
        SqlParameter ParamA;

        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strSolutionId";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strSolutionId;
        SqlCmdA.Parameters.Add(ParamA);

        DataSet ds = LayUtilDA.GetDSCMD(SqlCmdA);

        // Reads Tables[0] without checking for null or a missing table, unlike ChkDependantReq
        // below.
        if (ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        	return false;
    }

    /// <summary>
    /// Moves dependents from one solution id to another and then removes the old solution. Requests
    /// are repointed first, then request templates, and only then is the old row deleted, so
    /// nothing still refers to strOldPk when it disappears.
    /// </summary>
    public static bool UpdDependant(String strOldPk, String strNewPk)
    {
        SqlCommand SqlCmdA = new SqlCommand();
        SqlCmdA.CommandText = "UPDATE request SET sys_solution_id=@strNewPk WHERE [sys_solution_id]=@strOldPk";
        SqlCmdA.CommandType = CommandType.Text;
        SqlParameter ParamA;
        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strOldPk";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strOldPk;
        SqlCmdA.Parameters.Add(ParamA);
        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strNewPk";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strNewPk;
        SqlCmdA.Parameters.Add(ParamA);
        // The result of this update is not checked; the method carries on whatever it returns.
        LayUtilDA.RunSqlCmd(SqlCmdA);

        SqlCmdA = new SqlCommand();
        SqlCmdA.CommandText = "UPDATE requesttemplate SET sys_solution_id=@strNewPk WHERE [sys_solution_id]=@strOldPk";
        SqlCmdA.CommandType = CommandType.Text;
        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strOldPk";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strOldPk;
        SqlCmdA.Parameters.Add(ParamA);
        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strNewPk";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strNewPk;
        SqlCmdA.Parameters.Add(ParamA);
        LayUtilDA.RunSqlCmd(SqlCmdA);

        // The method's result is only the outcome of the delete, not of the two updates.
        return DelSolu(strOldPk);
    }

    /// <summary>
    /// Deletes the solution row with this id and returns whatever RunSqlCmd reports. Dependent
    /// requests and templates are not touched here; UpdDependant repoints them before calling this.
    /// </summary>
    public static bool DelSolu(String strOldPk)
    {
        SqlCommand SqlCmdA = new SqlCommand();
        SqlCmdA.CommandText = "DELETE solution WHERE [sys_solution_id]=@strOldPk";
        SqlCmdA.CommandType = CommandType.Text;
        SqlParameter ParamA;
        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strOldPk";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strOldPk;
        SqlCmdA.Parameters.Add(ParamA);
        return LayUtilDA.RunSqlCmd(SqlCmdA);
        
    }

    /// <summary>
    /// Counts the requests that point at this solution id by fetching all matching rows and taking
    /// the row count. Returns 0 when no rows are found, or when the DataSet is null or has no
    /// tables.
    /// </summary>
    public static int ChkDependantReq(String strPk)
    {
        SqlCommand SqlCmdA = new SqlCommand();
        SqlCmdA.CommandText = "SELECT sys_solution_id FROM request WHERE [sys_solution_id]=@strPk";
        SqlCmdA.CommandType = CommandType.Text;
        SqlParameter ParamA;
        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strPk";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strPk;
        SqlCmdA.Parameters.Add(ParamA);
        DataSet dSource = LayUtilDA.GetDSCMD(SqlCmdA);
        if (dSource != null && dSource.Tables.Count > 0 && dSource.Tables[0].Rows.Count > 0)
        {
            return dSource.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same counting approach as ChkDependantReq, applied to request templates.
    /// </summary>
    public static int ChkDependantReqTemplate(String strPk)
    {
        SqlCommand SqlCmdA = new SqlCommand();
        SqlCmdA.CommandText = "SELECT sys_solution_id FROM requesttemplate WHERE [sys_solution_id]=@strPk";
        SqlCmdA.CommandType = CommandType.Text;
        SqlParameter ParamA;
        ParamA = new SqlParameter();
        ParamA.ParameterName = "@strPk";
        ParamA.Direction = ParameterDirection.Input;
        ParamA.Value = strPk;
        SqlCmdA.Parameters.Add(ParamA);
        DataSet dSource = LayUtilDA.GetDSCMD(SqlCmdA);
        if (dSource != null && dSource.Tables.Count > 0 && dSource.Tables[0].Rows.Count > 0)
        {
            return dSource.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Vets a single path segment before it is appended to the attachment folder. Null or empty
    /// counts as plain, which leaves the base folder itself. Any forward or back slash fails. A
    /// name made only of dots and spaces, such as ".." or ". ", also fails because trimming those
    /// trailing characters leaves nothing.
    /// </summary>
    private static bool IsPlainName(String strName)
    {
        if (strName == null || strName.Length == 0)
        {
            return true;
        }
        if (strName.IndexOfAny(new char[] { '/', '\\' }) >= 0)
        {
            return false;
        }
        return strName.TrimEnd('.', ' ').Length > 0;
    }

    /// <summary>
    /// Counts the files directly inside the solution's attachment folder; subfolders are not
    /// counted. Returns 0 for a rejected id, a missing folder, or any I/O error, which is logged.
    /// </summary>
    public static int GetSolutionAttchCnt(String strSoluId)
    {
        if (!IsPlainName(strSoluId))
        {
            return 0;
        }
        // The id is appended directly to SolutionAttachFolder, e.g. id "S1" maps the virtual path
        // of that folder followed by "S1".
        string strFolderName = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SolutionAttachFolder + strSoluId);
        int attcnt = 0;
        try
        {
            if (!Directory.Exists(strFolderName))
            {
                return 0;
            }
            else
            {
                DirectoryInfo dinfo = new DirectoryInfo(strFolderName);
                FileInfo[] Files = dinfo.GetFiles();
                foreach (FileInfo file in Files)
                {
                    attcnt = attcnt + 1;
                }
                return (attcnt);
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "GetSolutionAttchCnt", e.Message, DateTime.Now);
            return 0;
        }
    }

    /// <summary>
    /// Always returns a DataSet holding one "Attachment" table with string columns AttachDate and
    /// FileName. When the id is rejected, the folder is missing or an error occurs, that table is
    /// just empty, so callers can bind it without checking for null.
    /// </summary>
    public static DataSet GetSolutionAttachment(String strSoluId)
    {
        DataSet ds = new DataSet();
        DataTable dtAtth = new DataTable("Attachment");
        DataColumn auto = new DataColumn();
        auto.DataType = System.Type.GetType("System.String");
        auto.ColumnName = "AttachDate";
        auto.AutoIncrement = false;
        auto.Caption = "Date/Time";
        auto.ReadOnly = true;
        auto.Unique = false;
        dtAtth.Columns.Add(auto);
        auto = new DataColumn();
        auto.DataType = System.Type.GetType("System.String");
        auto.ColumnName = "FileName";
        auto.AutoIncrement = false;
        auto.Caption = "File";
        auto.ReadOnly = true;
        auto.Unique = false;
        dtAtth.Columns.Add(auto);
        ds.Tables.Add(dtAtth);
        DataRow newrow;

        if (!IsPlainName(strSoluId))
        {
            return (ds);
        }

        string strFolderName = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SolutionAttachFolder + strSoluId);

        try
        {
            if (Directory.Exists(strFolderName))
            {
                DirectoryInfo dinfo = new DirectoryInfo(strFolderName);
                FileInfo[] Files = dinfo.GetFiles();
                foreach (FileInfo file in Files)
                {
                    newrow = dtAtth.NewRow();
                    // The timestamp is stored as text in the server's current culture format, so
                    // it will not sort chronologically as a string.
                    newrow["AttachDate"] = file.LastWriteTime.ToString();
                    newrow["FileName"] = file.Name;
                    dtAtth.Rows.Add(newrow);
                }
            }
            return (ds);
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "GetSolutionAttachment", e.Message, DateTime.Now);
            return (ds);
        }
    }

    /// <summary>
    /// Reports whether a file with exactly this name is in the solution's folder. The check walks
    /// the listing with string.Equals, which is ordinal and case-sensitive. Errors are logged and
    /// reported as false.
    /// </summary>
    public static bool SolutionFileExist(String strSoluId, String strFile)
    {
        if (!IsPlainName(strSoluId))
        {
            return false;
        }
        string strFolderName = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SolutionAttachFolder + strSoluId);
        try
        {
            if (!Directory.Exists(strFolderName))
            {
                return false;
            }
            else
            {
                DirectoryInfo dinfo = new DirectoryInfo(strFolderName);
                FileInfo[] Files = dinfo.GetFiles();
                foreach (FileInfo file in Files)
                {
                    if (file.Name.Equals(strFile))
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "SolutionFileExist", e.Message, DateTime.Now);
            return false;
        }
    }

    /// <summary>
    /// Builds the physical path for an attachment and creates the solution's folder if it does not
    /// exist yet, so callers can write to the result straight away. Returns "" if either name is
    /// rejected, or if folder creation fails, since strFileName is still "" at that point.
    /// </summary>
    public static String GetSolutionFileFullPath(String strSoluId, String strFile)
    {
        if (!IsPlainName(strSoluId) || !IsPlainName(strFile))
        {
            return "";
        }
        string strFolderName = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SolutionAttachFolder + strSoluId);
        string strFileName = "";
        try
        {
            if (!Directory.Exists(strFolderName))
            {
                Directory.CreateDirectory(strFolderName);
            }
            // Joins with "/", e.g. folder C:\site\att\S1 and file a.pdf give C:\site\att\S1/a.pdf.
            // An empty strFile passes IsPlainName and yields the folder path with a trailing "/".
            strFileName = strFolderName + "/" + strFile;
            return strFileName;
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "GetSolutionFileFullPath", e.Message, DateTime.Now);
            return strFileName;
        }
    }

    /// <summary>
    /// Deletes one attachment and reports nothing to the caller. A rejected name or a missing
    /// folder returns quietly, and any I/O error is only logged.
    /// </summary>
    public static void DelSoluFile(String strSoluId, String strFile)
    {
        if (!IsPlainName(strSoluId) || !IsPlainName(strFile))
        {
            return;
        }
        string strFolderName = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.SolutionAttachFolder + strSoluId);
        string strFileName = "";
        try
        {
            if (!Directory.Exists(strFolderName))
            {
                return;
            }
            strFileName = strFolderName + "/" + strFile;
            // File.Delete does not throw when the file itself is absent, so deleting an already
            // removed attachment is a no-op.
            File.Delete(strFileName);
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "DelSoluFile", e.Message, DateTime.Now);
        }
    }
}
