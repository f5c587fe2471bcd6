/*
 * Gives the request pages static data access to requests, comments, tasks, suspensions, surveys,
 * links and attachments. Most query methods put caller values into SqlCommand parameters and hand
 * the command to LayUtilDA, returning the dataset, table or success flag that LayUtilDA gives
 * back. Many count methods simply take the row count of a sibling query. Attachment methods map
 * folders under the DataCommon roots and call IsWithinFolder before reading, creating or deleting
 * anything there. The time methods subtract SusPeriod lists of suspended time from elapsed
 * minutes, and GetDurationTime runs that measure forward to find when an amount of counted time
 * runs out.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Hosting;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Linq;
using System.IO;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Web.Configuration;
using System.Web.Security;
using Infragistics.WebUI.UltraWebTab;

// RMS Request relevant data access
public partial class RequestDA
{
	/// <summary>
	/// Every member of the class is static, so this constructor does no work and an instance
	/// carries no state; callers use the class by its name.
	/// </summary>
	public RequestDA()
	{
	}

    // Whether a path resolves to the given folder or to a location below it
    private static bool IsWithinFolder(string strFolder, string strPath)
    {
        // Both paths go through Path.GetFullPath, which resolves any ".." and "." segments before
        // the comparison. Trailing separators are trimmed, so C:\att\12\ and C:\att\12 compare as
        // the same folder.
        string strBase = Path.GetFullPath(strFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        string strFull = Path.GetFullPath(strPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        // The separator appended to the base keeps a sibling with a longer name out. With base
        // C:\att\12, the path C:\att\123\a.txt fails because it does not start with C:\att\12\,
        // while C:\att\12\sub\..\a.txt resolves to C:\att\12\a.txt and passes. The comparison
        // ignores case.
        return strFull.Equals(strBase, StringComparison.OrdinalIgnoreCase)
            || strFull.StartsWith(strBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns null without touching the database when LayUtil.IsNumeric rejects the id, so callers
    /// such as IsEUserReq must test for null. Otherwise it returns what LayUtilDA.GetDSCMD gives
    /// for the request's row, with every column.
    /// </summary>
    public static DataSet GetReqById(string strReqId)
    {
        if (!LayUtil.IsNumeric(strReqId))
        {
            return null;
        }
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "SELECT * FROM [request] WHERE sys_request_id=@strReqId";
        cmd.CommandType = CommandType.Text;

        // The id travels as a parameter value, not as text inside the SQL, so the numeric test
        // above only decides whether a query runs at all.
        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Whether the request was raised by the end user (names compared without case). An unknown or
    /// non-numeric id is no one's.
    /// </summary>
    public static bool IsEUserReq(string strReqId, string strEUser)
    {
        DataSet ds = GetReqById(strReqId);
        // The tests short-circuit from left to right, so an unknown request never reaches the row
        // index. Both names go through ToLower first, so "ABC" and "abc" match.
        return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0
            && ds.Tables[0].Rows[0]["sys_eusername"].ToString().ToLower() == strEUser.ToLower();
    }

    /// <summary>
    /// Every request raised against the asset, highest request id first, so the first row is the
    /// one with the largest id.
    /// </summary>
    public static DataSet GetReqByAsset(string strAsset)
    {
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "SELECT * FROM [request] WHERE sys_asset_id=@strAsset ORDER BY sys_request_id desc";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strAsset";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strAsset;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Every request whose parent is strParent, whatever its link type. GetLnkSpReqNo counts these
    /// rows, and GetSpawnReq returns the same set with status names added.
    /// </summary>
    public static DataSet GetReqByParent(string strParent)
    {
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "SELECT * FROM request WHERE sys_requestparent_id=@strParent";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strParent";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strParent;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }
    // Link spawn request counts
    public static int GetLnkSpReqNo(string strParent)
    {
        // Counts every child that GetReqByParent returns, linked and spawned alike. A missing
        // dataset or an empty table collection gives 0.
        DataSet ds2 = GetReqByParent(strParent);
        if (ds2 != null) 
        { 
            if (ds2.Tables.Count >0)
	        {
		        return ds2.Tables[0].Rows.Count;
	        }
        }
	    return 0;
    }
    // Linked requests (linktype = 0) to the parent
    public static DataSet GetLnkedReq(string strReqId)
    {
        SqlCommand cmd = new SqlCommand();

        // Requests linked under some parent: link type NULL or 0 (ISNULL folds NULL into 0), a
        // parent id that is neither NULL nor 0, not strReqId itself, and a status whose
        // sys_suspend is not 2. linkcount counts each row's own children with a NULL link type.
        cmd.CommandText = @"SELECT *, (SELECT count(sys_request_id) FROM request AS [request2] 
            WHERE request2.sys_requestparent_id = request.sys_request_id 
            AND request2.sys_requestlinktype is null) AS [linkcount]
            FROM request 
            WHERE (isnull(sys_requestlinktype,0) = 0) AND (isnull(sys_requestparent_id,0) <> 0) 
            AND sys_request_id <>@strReqId
            AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }
    //not link to anyone Linked requests as can be select
    public static DataSet GetNLnkedReqWithoutItSelf(string strReqId)
    {
        SqlCommand cmd = new SqlCommand();

        // The requests that strReqId can still be linked to: rows with no link type and no parent
        // of their own, other than strReqId, in a status whose sys_suspend is not 2. The parent
        // test here is IS NULL alone, so a parent id of 0 is treated as a parent, unlike in
        // GetLnkedReq.
        cmd.CommandText = @"SELECT *, (SELECT count(sys_request_id) FROM request AS [request2] 
            WHERE request2.sys_requestparent_id = request.sys_request_id 
            AND request2.sys_requestlinktype is null) AS [linkcount]
            FROM request 
            WHERE sys_requestlinktype IS NULL AND sys_request_id <>@strReqId
            AND sys_requestparent_id is null
            AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }
    /// <summary>
    /// Removes the whole audit trail of the request in one statement and returns RunSqlCmd's flag.
    /// InsReqAudit and InsReqAuditEUser write the rows that this removes.
    /// </summary>
    public static bool DelReqAudit (string strReqId)
    {
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "DELETE FROM [auditrequest] WHERE sys_request_id=@strReqId";

        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    // GetUserAssignedReq
    public static DataSet GetUserAssignedReq(string strUser, string strReqClassId, string strOrder)
    {
        // The caller's sort text is spliced into ORDER BY, so it must first match a list of column
        // names (letters, digits, underscores, dots, brackets), each with an optional asc or desc,
        // joined by commas. "sys_requestdate desc, sys_request_id" passes. "sys_requestdate desc
        // desc", or any text with a quote or semicolon, falls back to sys_request_id, and so does
        // a null order.
        string strSafeOrder = (strOrder != null && Regex.IsMatch(strOrder, @"^\s*[\w\.\[\]]+(\s+(asc|desc))?(\s*,\s*[\w\.\[\]]+(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase)) ? strOrder : "sys_request_id";
        SqlCommand cmd = new SqlCommand();
        // Each row carries the status name and both status colours looked up from
        // sys_requeststatus. It also counts actions, comments, spawned children (link type 1) and
        // linked children (link type NULL). readCommentCount counts the row's comments that
        // strUser has a read mark for in commentsviewed.
        cmd.CommandText = @"SELECT *, 
            (SELECT Sys_Status FROM status WHERE sys_status_id = sys_requeststatus) As Status, 
            (SELECT Sys_StatusForceColor FROM status WHERE sys_status_id = sys_requeststatus) As StatusForceColor, 
            (SELECT Sys_StatusColor FROM status WHERE sys_status_id = sys_requeststatus) As StatusColor, 
            (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_request_id = request.sys_request_id) As [CommentCount], 
            (SELECT count(comments.sys_comment_id) FROM comments INNER JOIN commentsviewed ON comments.sys_comment_id = commentsviewed.sys_comment_id WHERE commentsviewed.sys_username =@strUser AND comments.sys_request_id = request.sys_request_id) As [readCommentCount], 
            (SELECT Count(sys_action_id) FROM action WHERE action.sys_request_id = request.sys_request_id)As [ActionCount], 
            (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_request_id = request.sys_request_id) As [CommentCount], 
            (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype = 1) AS [spawncount], 
            (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype is null) AS [linkcount]
            FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))
            AND sys_assignedto =@strUser AND (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) AND sys_requestclass_id=@strReqClassId ORDER BY " + strSafeOrder;

        cmd.CommandType = CommandType.Text;

        // @strUser appears twice in the text, in readCommentCount and in the assignee filter, yet
        // needs only one parameter, because SQL Server substitutes a named parameter wherever it
        // occurs.
        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqClassId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqClassId;
        cmd.Parameters.Add(myPara);
        myPara = new SqlParameter();
        myPara.ParameterName = "@strUser";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strUser;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }
    // Request Attachment Tasks
    public static int GetReqAttchCnt(string strReqId)
    {
        // A non-numeric id gives 0 before any path is mapped. The folder is
        // DataCommon.AttachFolder followed by the id. Only files directly inside it count, not
        // subfolders or their contents. A missing folder gives 0, and so does any exception, which
        // is logged first.
        if (!LayUtil.IsNumeric(strReqId))
        {
            return 0;
        }
        string fullPath = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
	    int cnt = 0;
        try
        {
            //check if directory created
		    if(!Directory.Exists(fullPath))
			{
			    return 0;
			}
		    else
			{
				DirectoryInfo dir = new DirectoryInfo(fullPath);
				foreach (FileInfo file in dir.GetFiles())
				{
				    cnt += 1;
			    }
			    return cnt;
             }
        }
        catch (Exception ex)
       {
           LayUtil.LogInfo(LayUtil.LogType.Error, "GetReqAttchCnt", ex.Message, System.DateTime.Now);
           return 0;
       }
    }
     // Request Attachment Tasks to Enduser
    public static int GetEuserAttchCnt(string strEuser)
    {
        // The end-user name is free text, so the mapped folder must resolve inside the end-user
        // root before it is read. A name whose path resolves outside that root gives 0, as do a
        // missing folder and any logged exception.
        string fullPath = HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strEuser);
        int cnt = 0;
        try
        {
            if (!IsWithinFolder(HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder), fullPath))
            {
                return 0;
            }
            //check if directory created
            if (!Directory.Exists(fullPath))
            {
                return 0;
            }
            else
            {
                DirectoryInfo dir = new DirectoryInfo(fullPath);
                foreach (FileInfo file in dir.GetFiles())
                {
                    cnt += 1;
                }
                return cnt;
            }
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "GetReqAttchCnt", ex.Message, System.DateTime.Now);
            return 0;
        }
    }
    // Request file existance
    public static bool ReqFileExist(string strReqId, string strFile)
    {
        // Looks for strFile among the files directly in the request's attachment folder. The name
        // test is ==, an ordinal comparison that respects case, so "Report.pdf" is not found when
        // the file on disk is "report.pdf". A non-numeric id, a missing folder or a logged
        // exception all give false.
        if (!LayUtil.IsNumeric(strReqId))
        {
            return false;
        }
        string fullPath = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
        try
        {
            //check if directory created
		    if(!Directory.Exists(fullPath))
			{
			    return false;
			}
		    else
			{
				DirectoryInfo dir = new DirectoryInfo(fullPath);
				foreach (FileInfo file in dir.GetFiles())
				{
				    if (file.Name == strFile)
				    {
					    return true;
				    }
			    }
			    return false;
             }
        }
        catch (Exception ex)
       {
           LayUtil.LogInfo(LayUtil.LogType.Error, "ReqFileExist", ex.Message, System.DateTime.Now);
           return false;
       }
    }
    // End User file existance
    public static bool EUserFileExist(string strEUser, string strFile)
    {
        // The same search as ReqFileExist, in the end user's folder, which must first resolve
        // inside the end-user root. The file name is only compared against names on disk and never
        // joined to a path, so it needs no containment check of its own.
        string fullPath = HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strEUser);
        try
        {
            if (!IsWithinFolder(HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder), fullPath))
            {
                return false;
            }
            //check if directory created
            if (!Directory.Exists(fullPath))
            {
                return false;
            }
            else
            {
                DirectoryInfo dir = new DirectoryInfo(fullPath);
                foreach (FileInfo file in dir.GetFiles())
                {
                    if (file.Name == strFile)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "EuserFileExist", ex.Message, System.DateTime.Now);
            return false;
        }
    }
    // Request file full path
    public static string GetReqFileFullPath(string strReqId, string strFile)
    {
        // Returns the path where strFile lives, or would be written, in the request's attachment
        // folder. An empty string means refusal or failure: a non-numeric id, a file name that
        // resolves outside the folder (for example ..\13\x.txt), or an exception, which is logged.
        if (!LayUtil.IsNumeric(strReqId))
        {
            return "";
        }
        string reqFolder = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
		try
		{
			// The combined path is checked, not the bare name, because GetFullPath resolves any
			// ".." segments in it. The "/" joined here is read by GetFullPath as a separator
			// alongside backslashes. An empty file name passes, because the trimmed path then
			// equals the folder itself.
			if (!IsWithinFolder(reqFolder, reqFolder + "/" + strFile))
			{
				return "";
			}
			//check if directory created
			if(!Directory.Exists(reqFolder))
			{
				// The folder is created only after the name check passes, so a refused name never
				// leaves a new empty folder behind. A caller can save straight to the returned
				// path.
				Directory.CreateDirectory(reqFolder);
			}

			return (reqFolder + "/" + strFile);
		}
		catch (Exception ex)
		{
		   LayUtil.LogInfo(LayUtil.LogType.Error, "GetReqFileFullPath", ex.Message, System.DateTime.Now);
		   return "";
		}
    }
    // End User file full path
    public static string GetEndUserFileFullPath(string strEuser, string strFile)
    {
        // Two checks run before anything is created: the end user's folder must resolve inside the
        // end-user root, and the file must resolve inside that folder. Both are needed because the
        // end-user name and the file name are both free text.
        string reqFolder = HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strEuser);
        try
        {
            if (!IsWithinFolder(HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder), reqFolder) || !IsWithinFolder(reqFolder, reqFolder + "/" + strFile))
            {
                return "";
            }
            //check if directory created
            if (!Directory.Exists(reqFolder))
            {
                Directory.CreateDirectory(reqFolder);
            }

            return (reqFolder + "/" + strFile);
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "Get Enduser Attachement FileFullPath", ex.Message, System.DateTime.Now);
            return "";
        }
    }
    
	     /// <summary>
	     /// The site form of GetEndUserFileFullPath. The site folder must resolve inside
	     /// DataCommon.SiteAttachfolder and the file inside the site folder. The folder is created
	     /// on first use, and an empty string reports a refusal or a logged exception.
	     /// </summary>
	     public static string GetSiteFileFullPath(string strSite, string strFile)
    {
        string reqFolder = HostingEnvironment.MapPath(DataCommon.SiteAttachfolder + strSite);
        try
        {
            if (!IsWithinFolder(HostingEnvironment.MapPath(DataCommon.SiteAttachfolder), reqFolder) || !IsWithinFolder(reqFolder, reqFolder + "/" + strFile))
            {
                return "";
            }
            //check if directory created
            if (!Directory.Exists(reqFolder))
            {
                Directory.CreateDirectory(reqFolder);
            }

            return (reqFolder + "/" + strFile);
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "Get Enduser Attachement FileFullPath", ex.Message, System.DateTime.Now);
            return "";
        }
    }
    // Delete request attached file
    public static void DelReqFile(string strReqId, string strFile)
    {
        // Deletes one file from the request's attachment folder and reports nothing back. A
        // non-numeric id, a missing folder or a name resolving outside the folder returns quietly,
        // and an exception is logged and swallowed.
        if (!LayUtil.IsNumeric(strReqId))
        {
            return;
        }
        string fullPath = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
		try
		{
			//check if directory created
			if(!Directory.Exists(fullPath))
			{
				return;
			}
			else if (IsWithinFolder(fullPath, fullPath + "/" + strFile))
			{
				// File.Delete does not throw when the file is absent, so deleting the same name
				// twice does no harm.
				File.Delete(fullPath + "/" + strFile);
			}
		}
		catch (Exception ex)
		{
		   LayUtil.LogInfo(LayUtil.LogType.Error, "DelReqFile", ex.Message, System.DateTime.Now);
		}
    }

    // Get attached file list
    public static DataSet GetReqAttachment(string strReqId)
    {
        // Returns a dataset with one table, Attachment, holding a string AttachDate and a FileName
        // for each file directly in the request folder. A non-numeric id, a missing folder or an
        // exception leaves the table empty instead of returning null, so callers need no null
        // check.
        DataSet ds = new DataSet();
        DataTable dtbl = new DataTable("Attachment");
        DataColumn dcol = new DataColumn();

        //date
        dcol.DataType = System.Type.GetType("System.String");
        dcol.ColumnName = "AttachDate";
        dcol.AutoIncrement = false;
        dcol.Caption = "Date/Time";
        dcol.ReadOnly = false;
        dcol.Unique = false;
        dtbl.Columns.Add(dcol);

        //filename
        dcol = new DataColumn();
        dcol.DataType = System.Type.GetType("System.String");
        dcol.ColumnName = "FileName";
        dcol.AutoIncrement = false;
        dcol.Caption = "File";
        // ReadOnly only blocks changes to a value once its row is in the table. The values below
        // are set on a detached row from NewRow before Rows.Add, so the flag does not stop the
        // fill.
        dcol.ReadOnly = true;
        dcol.Unique = false;
        dtbl.Columns.Add(dcol);

        ds.Tables.Add(dtbl);

        DataRow drow;

        string fullPath = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
        try
        {
            // The numeric test sits inside the try, after the path has been mapped; a non-numeric
            // id returns the empty table built above.
            if (!LayUtil.IsNumeric(strReqId))
            {
                return ds;
            }

            if (Directory.Exists(fullPath))
            {
                DirectoryInfo dir = new DirectoryInfo(fullPath);
                foreach (FileInfo file in dir.GetFiles())
                {
                    drow = dtbl.NewRow();

                    // LastWriteTime is local time turned into text in the server culture's default
                    // format, so the column sorts as text rather than by date.
                    drow["AttachDate"] = file.LastWriteTime.ToString();
                    drow["FileName"] = file.Name;

                    dtbl.Rows.Add(drow);
                }
            }
            return ds;
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "GetReqAttchment", ex.Message, System.DateTime.Now);
            return ds;
        }
    }
	    /// <summary>
	    /// Deletes one file from an end user's folder after the same two containment checks as
	    /// GetEndUserFileFullPath. Refusals and a missing folder return quietly, and exceptions are
	    /// logged and swallowed. strEAttachId names the folder exactly as an end-user name does
	    /// elsewhere.
	    /// </summary>
	    public static void DelEAttachFile(string strEAttachId, string strFile)
    {
        string fullPath = HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strEAttachId);
        try
        {
            if (!IsWithinFolder(HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder), fullPath) || !IsWithinFolder(fullPath, fullPath + "/" + strFile))
            {
                return;
            }
            //check if directory created
            if (!Directory.Exists(fullPath))
            {
                return;
            }
            else
            {
                File.Delete(fullPath + "/" + strFile);
            }
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "DelReqFile", ex.Message, System.DateTime.Now);
        }
    }

    // Get attached file list to Enduser
    public static DataSet GetEuserAttachment(string strEuserName)
    {
        // Builds the same two-column table as GetReqAttachment, here named EuserAttachment and
        // with both columns read-only, from the end user's folder.
        DataSet ds = new DataSet();
        DataTable dtbl = new DataTable("EuserAttachment");
        DataColumn dcol = new DataColumn();

        //date
        dcol.DataType = System.Type.GetType("System.String");
        dcol.ColumnName = "AttachDate";
        dcol.AutoIncrement = false;
        dcol.Caption = "Date/Time";
        dcol.ReadOnly = true;
        dcol.Unique = false;
        dtbl.Columns.Add(dcol);

        //filename
        dcol = new DataColumn();
        dcol.DataType = System.Type.GetType("System.String");
        dcol.ColumnName = "FileName";
        dcol.AutoIncrement = false;
        dcol.Caption = "File";
        dcol.ReadOnly = true;
        dcol.Unique = false;
        dtbl.Columns.Add(dcol);

        ds.Tables.Add(dtbl);

        DataRow drow;

        string fullPath = HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strEuserName);
        try
        {
            // The folder is read only when it both resolves inside the end-user root and exists,
            // so every other case returns the empty table.
            if (IsWithinFolder(HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder), fullPath) && Directory.Exists(fullPath))
            {
                DirectoryInfo dir = new DirectoryInfo(fullPath);
                foreach (FileInfo file in dir.GetFiles())
                {
                    drow = dtbl.NewRow();

                    drow["AttachDate"] = file.LastWriteTime.ToString();
                    drow["FileName"] = file.Name;

                    dtbl.Rows.Add(drow);
                }
            }
            return ds;
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "GetReqAttchment", ex.Message, System.DateTime.Now);
            return ds;
        }
    }


      /// <summary>
      /// The site form of DelEAttachFile. The site folder must resolve inside the site root and the
      /// file inside the site folder. Refusals and a missing folder return quietly, and exceptions
      /// are logged.
      /// </summary>
      public static void DelSiteAttachFile(string strSiteAttachId, string strFile)
    {
        string fullPath = HostingEnvironment.MapPath(DataCommon.SiteAttachfolder + strSiteAttachId);
        try
        {
            if (!IsWithinFolder(HostingEnvironment.MapPath(DataCommon.SiteAttachfolder), fullPath) || !IsWithinFolder(fullPath, fullPath + "/" + strFile))
            {
                return;
            }
            //check if directory created
            if (!Directory.Exists(fullPath))
            {
                return;
            }
            else
            {
                File.Delete(fullPath + "/" + strFile);
            }
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "DelReqFile", ex.Message, System.DateTime.Now);
        }
    }

    // Get attached file list to Site
    public static DataSet GetSiteAttachment(string strSiteName)
    {
        // Lists a site's files in the same two-column shape, in a table named SiteAttachment, and
        // returns an empty table on any refusal or failure.
        DataSet ds = new DataSet();
        DataTable dtbl = new DataTable("SiteAttachment");
        DataColumn dcol = new DataColumn();

        //date
        dcol.DataType = System.Type.GetType("System.String");
        dcol.ColumnName = "AttachDate";
        dcol.AutoIncrement = false;
        dcol.Caption = "Date/Time";
        dcol.ReadOnly = true;
        dcol.Unique = false;
        dtbl.Columns.Add(dcol);

        //filename
        dcol = new DataColumn();
        dcol.DataType = System.Type.GetType("System.String");
        dcol.ColumnName = "FileName";
        dcol.AutoIncrement = false;
        dcol.Caption = "File";
        dcol.ReadOnly = true;
        dcol.Unique = false;
        dtbl.Columns.Add(dcol);

        ds.Tables.Add(dtbl);

        DataRow drow;

        string fullPath = HostingEnvironment.MapPath(DataCommon.SiteAttachfolder + strSiteName);
        try
        {
            // A site name that resolves outside the site root, or a folder that does not exist
            // yet, skips the listing and leaves the table empty.
            if (IsWithinFolder(HostingEnvironment.MapPath(DataCommon.SiteAttachfolder), fullPath) && Directory.Exists(fullPath))
            {
                DirectoryInfo dir = new DirectoryInfo(fullPath);
                foreach (FileInfo file in dir.GetFiles())
                {
                    drow = dtbl.NewRow();

                    drow["AttachDate"] = file.LastWriteTime.ToString();
                    drow["FileName"] = file.Name;

                    dtbl.Rows.Add(drow);
                }
            }
            return ds;
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "GetReqAttchment", ex.Message, System.DateTime.Now);
            return ds;
        }
    }
	
	
	
	
	
    // Get task list
    public static DataSet GetReqTask(string strReqId)
    {
        // Returns only the action ids of the request. GetReqTaskCnt counts them, and GetReqTasks
        // returns the full rows with dependency counts.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "SELECT sys_action_id FROM [action] where sys_request_id=@strReqId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }

    // Get task count number
    public static int GetReqTaskCnt(string strReqId)
    {
        // The number of actions on the request, taken from GetReqTask's rows. A missing dataset or
        // table gives 0.
        DataSet ds = GetReqTask(strReqId);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
        }
        return 0;
    }
    // Update request closed date
    public static bool UpdReqClsDate(string strReqId, DateTime dt)
    {
        // Overwrites the close date of one request with dt and returns RunSqlCmd's success flag.
        // No other column changes.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "UPDATE [request] SET sys_requestclosedate=@dt where sys_request_id=@strReqId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@dt";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = dt;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// Formats a minute count either as decimal hours with two places (format "decimal") or as
    /// whole hours and minutes. For "150", decimal gives 2.50 and any other format gives "2hr 30m".
    /// Negative values show as zero, and a non-numeric input gives an empty string.
    /// </summary>
    public static string Mins2Time(string strMins, string strDispFormat)
    {
        if (!LayUtil.IsNumeric(strMins))
        {
            return "";
        }
   
        string strOutput = "";
        // float.Parse reads the text in the server's current culture.
        float iMins = float.Parse(strMins);
        if (iMins < 0.0)
        {
            iMins = 0;
        }
        if (strDispFormat == "decimal")
        {
            // F2 rounds to two places: 100 minutes is 1.666…, shown as 1.67.
            strOutput = (iMins / 60).ToString("F2");
        }
        else
        {
            // The cast binds to iMins before the division, so fractions are dropped and the
            // division is integral. 150.9 minutes becomes 150, which gives 2 hours and 150 % 60 =
            // 30 minutes.
            int iHour = (int)iMins / 60;
            int iMin = (int)iMins % 60;
            strOutput = iHour.ToString() + "hr " + iMin.ToString() + "m";
        }

        return strOutput;
    }
    /// <summary>
    /// Reverses Mins2Time. An empty string stays empty, and a plain number is read as hours: "1.5"
    /// gives "90", with any fraction of a minute dropped by the int cast. Other text is scanned for
    /// an hour part before "h" and a minute part before "m". A part that fails the numeric test
    /// counts as 0, so unreadable text gives "0".
    /// </summary>
    public static string Time2Mins(string strTime)
    {
        if (strTime == "")
        {
            return "";
        }
        else if (LayUtil.IsNumeric(strTime))
        {
            // double.Parse reads the number in the server culture; 0.25 hours is 15 minutes, and
            // 0.01 hours is 0.6 minutes, which the cast turns into 0.
            double dHr = double.Parse(strTime);
            int iMin = (int)(dHr * 60);
            return iMin.ToString();
        }
        else
        {
            int iHour = 0;
            string strReqTimeHr;
            // IndexOf finds the first "h", and the hour part is all the text before it.
            int iHrPos = strTime.IndexOf("h");
            if (iHrPos != -1)
            {
                strReqTimeHr = strTime.Substring(0, iHrPos);
                if (LayUtil.IsNumeric(strReqTimeHr))
                {
                    iHour = int.Parse(strReqTimeHr);
                }
            }

            int iMin = 0;
            string strReqTimeMin;
            int iMinPos = strTime.IndexOf("m");
            if (iMinPos != -1)
            {
                strReqTimeMin = "";
                if (iHrPos == -1)
                {
                    strReqTimeMin = strTime.Substring(0, iMinPos);
                }
                else
                {
                    // With an hour part present, the minute text starts two characters after the
                    // "h", skipping the "r" of the "hr" that Mins2Time writes. For "2hr 30m", h is
                    // at 1 and m at 6, so Substring(3, 3) gives " 30". That text must pass
                    // LayUtil.IsNumeric to add 30 to the 120 from the hours.
                    strReqTimeMin = strTime.Substring(iHrPos + 2, iMinPos - iHrPos - 2);
                }

                if (LayUtil.IsNumeric(strReqTimeMin))
                {
                    iMin = int.Parse(strReqTimeMin);
                }
            }

            // The result is whole minutes as text: "2hr 30m" gives 2 * 60 + 30 = "150", and "45m",
            // which has no hour part, gives "45".
            return ((iHour * 60) + iMin).ToString();
        }
    }

    /// <summary>
    /// Returns the first period, in list order, that contains dt, with both ends inclusive. A
    /// period flagged bEndNull has no end yet and contains every time from its start on. Null means
    /// dt falls in no period. The DateTime overload of GetReqDuration uses this to trim the parts
    /// of a period that lie before dtFrom or after dtEnd.
    /// </summary>
    private static SusPeriod DateInSuspension(DateTime dt, List<SusPeriod> list)
    {
        for (int i = 0; i < list.Count; i++)
		{
            SusPeriod temp = list.ElementAt(i);
            if (DateTime.Compare(temp.dtStart, dt) <= 0)
            {
                // if dt in the null status (the last one status has a null end date)
                if (temp.bEndNull || DateTime.Compare(dt, temp.dtEnd) <= 0)
                {
                    return temp;
                }
            }
		}
        return null;
    }
    /// <summary>
    /// True when the period overlaps the range from dtBegin to dtEnd. Both tests are strict, so a
    /// period that ends exactly at dtBegin or starts exactly at dtEnd does not count. For the range
    /// 09:00 to 10:00, a period from 08:00 to 09:00 is out and one from 08:00 to 09:01 is in.
    /// </summary>
    private static bool SusWithin(DateTime dtBegin, DateTime dtEnd, SusPeriod sp)
    {
        if ((DateTime.Compare(sp.dtStart, dtEnd)<0) && (DateTime.Compare(sp.dtEnd,dtBegin)>0))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True when the last period in the list is still open (bEndNull) and began at or before dt, so
    /// the clock stays stopped from then on. GetDurationTime uses this to return empty, since no
    /// time after that point would ever be counted.
    /// </summary>
    private static bool DTInLastNull(DateTime dt, List<SusPeriod> list)
    {
        if (list.Count > 0)
        {
            SusPeriod temp = list.ElementAt(list.Count - 1);
            if (temp.bEndNull)
            {
                    if (DateTime.Compare(temp.dtStart, dt) <= 0)
                    {
                         return true;
                    }
            }
        }
        return false;
    }

    /// <summary>
    /// Statuses whose sys_changestatus text is anything but 'off'. A NULL value fails the &lt;&gt;
    /// test as well, so those statuses are left out too.
    /// </summary>
    public static DataSet Getchgstatus()
    {
        return LayUtilDA.GetDSSQL("SELECT *from [status] where sys_changestatus<>'off'");
    }

    // Statuses other than the closed kind (sys_suspend 2): open ones and suspended ones.
    public static DataSet GetOpenStatus()
    {
        // A NULL sys_suspend fails the <> test, so a status with no value there is not returned.
        return LayUtilDA.GetDSSQL("SELECT * FROM [status] WHERE sys_suspend<>2");
    }

    // Statuses that suspend the clock (sys_suspend 1).
    public static DataSet GetSusStatus()
    {
        // Returns all columns of every status row whose sys_suspend equals 1, as a dataset from
        // plain SQL text.
        return LayUtilDA.GetDSSQL("SELECT * FROM [status] WHERE sys_suspend=1");
    }

    // Request types of one level: the top level when strParent is empty, else the children of strParent.
    // DenyCount counts the denials of the type for the request class; sys_solution_popupcount counts
    // the type's solutions ("1": of the type itself, "2": of the type and its subtypes, "0": none).
    public static DataSet GetReqTypeByClass(string strReqClass, string strPopupSolutions, string strParent)
    {
        SqlCommand cmd = new SqlCommand();
        // Only one of three fixed SQL fragments is spliced into the text, chosen by
        // strPopupSolutions. Any value other than "1" or "2" gives the constant 0, so the caller's
        // own text never enters the SQL here.
        string strPopup = "0";
        if (strPopupSolutions == "1")
            strPopup = "(SELECT COUNT(*) FROM [solution] WHERE solution.sys_requesttype_id=requesttype.sys_requesttype_id)";
        else if (strPopupSolutions == "2")
            strPopup = "(SELECT COUNT(*) FROM [solution] WHERE solution.sys_requesttype_id=requesttype.sys_requesttype_id OR solution.sys_requesttype_id LIKE requesttype.sys_requesttype_id + ':%')";
        // Subtypes are found by id prefix. With strPopupSolutions "2", a type HW counts its own
        // solutions and those of any type whose id starts with "HW:", such as HW:Printer, but not
        // those of HWX. An empty strParent selects the top level, where the parent column is NULL
        // or empty.
        cmd.CommandText = "SELECT requesttype.*, " +
            "(SELECT COUNT(*) FROM [requesttypedeny] WHERE requesttypedeny.sys_requesttype_id=requesttype.sys_requesttype_id AND requesttypedeny.sys_requestclass_id=@strReqClass) AS DenyCount, " +
            strPopup + " AS sys_solution_popupcount FROM [requesttype] WHERE " +
            (strParent == "" ? "(sys_requesttypeparent_id IS NULL OR sys_requesttypeparent_id='')" : "sys_requesttypeparent_id=@strParent") +
            " ORDER BY sys_requesttype_id";
        cmd.CommandType = CommandType.Text;
        // A null class falls back to an empty string, which only counts deny rows stored with an
        // empty class id.
        cmd.Parameters.AddWithValue("@strReqClass", strReqClass ?? "");
        if (strParent != "")
            cmd.Parameters.AddWithValue("@strParent", strParent);
        return LayUtilDA.GetDSCMD(cmd);
    }

    // The solutions of a request type, with those of its subtypes when bSubTypes is set.
    public static DataSet GetSolutionByReqType(string strReqTypeId, bool bSubTypes)
    {
        // Uses the same id-prefix rule as GetReqTypeByClass: with bSubTypes, a type id A also
        // brings back the solutions of A:B and A:B:C. The one parameter serves both places it
        // appears.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [solution] WHERE sys_requesttype_id=@strReqTypeId" +
            (bSubTypes ? " OR sys_requesttype_id LIKE @strReqTypeId + ':%'" : "") + " ORDER BY sys_solution_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strReqTypeId", strReqTypeId);
        return LayUtilDA.GetDSCMD(cmd);
    }

    // Deletes a comment and its read marks.
    public static bool DelComment(string strCommentId)
    {
        // Runs three deletes in one batch, in order: analyst read marks, end-user read marks, then
        // the comment itself, so no read mark outlives its comment. The flag returned is
        // RunSqlCmd's result for the whole batch.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM [commentsviewed] WHERE sys_comment_id=@strId; DELETE FROM [commentsviewedenduser] WHERE sys_comment_id=@strId; DELETE FROM [comments] WHERE sys_comment_id=@strId";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strId", strCommentId);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    // Marks a comment read by an analyst (once).
    public static bool SetCommentRead(string strCommentId, string strUser)
    {
        // The IF NOT EXISTS guard makes the call repeatable, so a second call for the same comment
        // and user inserts nothing. A null user is stored as an empty name.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "IF NOT EXISTS (SELECT * FROM [commentsviewed] WHERE sys_comment_id=@strId AND sys_username=@strUser) INSERT INTO [commentsviewed] (sys_comment_id, sys_username) VALUES (@strId, @strUser)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strId", strCommentId);
        cmd.Parameters.AddWithValue("@strUser", strUser ?? "");
        return LayUtilDA.RunSqlCmd(cmd);
    }

    // Marks a comment read by an end user (once).
    public static bool SetCommentEUserRead(string strCommentId, string strEUser)
    {
        // Works like SetCommentRead, but on commentsviewedenduser and keyed by end-user name; a
        // repeated call adds no second mark.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "IF NOT EXISTS (SELECT * FROM [commentsviewedenduser] WHERE sys_comment_id=@strId AND sys_eusername=@strEUser) INSERT INTO [commentsviewedenduser] (sys_comment_id, sys_eusername) VALUES (@strId, @strEUser)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strId", strCommentId);
        cmd.Parameters.AddWithValue("@strEUser", strEUser ?? "");
        return LayUtilDA.RunSqlCmd(cmd);
    }

    // An end user's new comment counts as read by its author.
    public static bool InsCommentEUserRead(string strCommentId, string strEUser)
    {
        // Delegates to SetCommentEUserRead, so a mark that already exists is not added twice.
        return SetCommentEUserRead(strCommentId, strEUser);
    }

    public static DataSet GetRequestdata()
    {
        // Every request whose status id is 2, with all columns, from plain SQL text.
        return LayUtilDA.GetDSSQL("SELECT *from request where sys_requeststatus=2");
    }
    public static bool UpdResolveddDate(string reqId, DateTime dtcurstdate)
    {
        // Sets only sys_currentstatusdate to the given time; the status itself is left unchanged.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "UPDATE [request] SET sys_currentstatusdate=@dtcurstdate WHERE sys_request_id=@reqId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara = new SqlParameter();
        myPara.ParameterName = "@reqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = reqId;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@dtcurstdate";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = dtcurstdate;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    public static bool AutoStatusChange(string reqId, DateTime closeddate)
    {
        // In one update, sets the status id to 0, stamps the close date and clears
        // sys_currentstatus_date. The CAST gives that NULL a datetime type.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "UPDATE [request] SET sys_requeststatus = 0,sys_requestclosedate =@closeddate,sys_currentstatus_date = CAST(NULL AS DATETIME) WHERE sys_request_id=@reqId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara = new SqlParameter();
        myPara.ParameterName = "@reqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = reqId;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@closeddate";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = closeddate;
        cmd.Parameters.Add(myPara);
        
        return LayUtilDA.RunSqlCmd(cmd);
    }


    /// <summary>
    /// Finds the moment reached after ts of counted time from strFrom, where time inside suspension
    /// periods does not count. Each pass jumps ahead by what is still owed, measures how much of
    /// the jump GetReqDuration counts, and carries the rest into the next pass. For a start at
    /// 09:00, ts of 60 minutes and a suspension from 09:30 to 10:00: the first pass jumps to 10:00
    /// and counts 30, the second jumps to 10:30 and counts 30, so the result is 10:30.
    /// </summary>
    public static string GetDurationTime(string strFrom, TimeSpan ts, List<SusPeriod> list)
	{
	    DateTime dtStart;
        try
        {
            // DateTime.Parse reads the server culture's date format, and any parse failure returns
            // an empty string.
            dtStart = DateTime.Parse(strFrom);
        }
        catch
        {
            return "";
        }

        DateTime dtNow = dtStart;
		DateTime dtEnd  = dtStart;
		TimeSpan span;
		// The loop ends once less than a whole minute is owed. If a pass counts no minutes outside
		// an open-ended suspension, ts never shrinks, so the DTInLastNull check below is what
		// stops the loop.
		while (ts.TotalMinutes>=1)
		{
            dtEnd = dtNow + ts;
		    // The cast to int drops any fraction of a minute from each pass. A remainder of less
		    // than a minute, which such a pass can never count, ends the loop instead of repeating
		    // it.
		    span = new TimeSpan(0,(int)GetReqDuration(dtNow, dtEnd, list),0);
            ts = ts - span;
		    dtNow = dtEnd;
		    if (DTInLastNull(dtEnd, list))
		    {
			    return "";
		    }
		}
		// The end comes back as text in the server culture's default format. When ts is under a
		// minute, the loop never runs and the start itself is returned.
		return dtEnd.ToString();
	}
    
    public static DataSet GetActionById (string strActionId)
    {
        // The action's row with all columns, looked up by its id as a parameter; an unknown id
        // gives an empty table.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "SELECT * FROM [action] WHERE sys_action_id=@strActionId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strActionId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strActionId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }
    public static bool UpdActionComplete (string strActionId, DateTime dtComplete, string strDurHD, string strDur24)
    {
        // Stores sys_action_hdmins and sys_action_24mins as given, with the completion time, and
        // sets sys_actionstatus to 1 in the same update. GetReqOpenActions and the IncompleteCount
        // of GetReqClassByReqId look for status 0.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "UPDATE [action] SET sys_action_hdmins=@strDurHD, sys_action_24mins=@strDur24, sys_actioncompleteddate=@dtComplete, sys_actionstatus = 1 WHERE sys_action_id=@strActionId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strDurHD";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strDurHD;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@strDur24";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strDur24;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@dtComplete";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = dtComplete;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@strActionId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strActionId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    public static bool UpdReqComplete (string strReqId, string strStatus, DateTime dtComplete, string strDurHD, string strDur24, string strCloseOnSchedule)
    {
        // Writes the closing state in one update: the new status, both duration columns, the close
        // date and sys_closedonschedule, all from the caller. ReOpenReq and UpdReqStatus later
        // clear the close date and set the on-schedule flag back to 0.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "UPDATE [request] SET sys_request_hdmins=@strDurHD, sys_requeststatus=@strStatus, sys_request_24mins=@strDur24, sys_requestclosedate=@dtComplete, sys_closedonschedule=@strCloseOnSchedule WHERE sys_request_id=@strReqId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strStatus";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strStatus;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@strDurHD";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strDurHD;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@strDur24";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strDur24;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@dtComplete";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = dtComplete;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        myPara = new SqlParameter();
        myPara.ParameterName = "@strCloseOnSchedule";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strCloseOnSchedule;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    // request Action Depend list
    public static DataSet GetActionDepnd(string strActionId)
    {
        // Rows where strActionId is the action depended on, that is, the actions waiting for it.
        // ActionPreFined looks the other way, at what one action waits for.
        SqlCommand cmd = new SqlCommand();

        cmd.CommandText = "SELECT * FROM [actiondepend] WHERE sys_actiondependson_id=@strActionId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strActionId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strActionId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }

    #region merged from RequestDA.2.cs

    //check if action is prefined, if so check to see if all preceeding tasks have been completed
    //If yes, return true, if no, return false
    public static bool ActionPreFined(string strActionId)
    {
        //fnd request & actions in the actions table
        SqlCommand cmdSQL = new SqlCommand();
        // Depends counts the action's dependency rows, and DependsComplete counts those whose
        // prerequisite has a completed date. With 3 dependencies of which 2 are done, 3 > 2 and
        // the result is false; with none, 0 > 0 fails and the result is true. An unknown action id
        // or a missing dataset also returns true.
        cmdSQL.CommandText = "SELECT *, (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend WHERE actiondepend.sys_action_id = action.sys_action_id) AS [Depends], (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend INNER JOIN action AS [action2] ON actiondepend.sys_actiondependson_id = action2.sys_action_id WHERE actiondepend.sys_action_id = action.sys_action_id AND action2.sys_actioncompleteddate IS NOT NULL) AS [DependsComplete] FROM action WHERE sys_action_id=@strActionId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strActionId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strActionId;
        cmdSQL.Parameters.Add(pm);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow drTemp = ds.Tables[0].Rows[0];
                    // The aliases are read in lower case; a DataRow lookup by column name ignores
                    // case when only one column matches, so Depends and DependsComplete are found.
                    int intHasDependCnt = int.Parse(drTemp["depends"].ToString());
                    int intDependCptDone = int.Parse(drTemp["dependscomplete"].ToString());

                    if (intHasDependCnt > intDependCptDone)
                    {
                        return false;
                    }
                }
            }
        }
        //default
        return true;
    }

    //===========================================================================
    // returns the value in minutes between the inputs taking into account the suspension timings
    // strFrom can be blank where it returns 0
    //===========================================================================
    public static double GetReqDuration(string strFrom, System.DateTime dtEnd, List<SusPeriod> list)
    {
        System.DateTime dtStart;
        //get the start time
        try
        {
            // strFrom is parsed here only as a test: a blank or unreadable start returns 0 before
            // any suspension work. GetReqDuration24Min then parses it again.
            dtStart = System.DateTime.Parse(strFrom);
        }
        catch
        {
            return 0;
        }

        //Get the span between the two dates
        double dblMins = GetReqDuration24Min(strFrom, dtEnd);

        //no suspensions merely return the span
        if (list == null || list.Count == 0)
        {
            return dblMins;
        }

        //work with the timespan in minutes to compare with the suspension
        TimeSpan spanIn = new TimeSpan(0, (int)dblMins, 0);
        //now loop through the suspensions taking any time away that should not have been counted.
        TimeSpan spanSuspended;
        spanSuspended = new TimeSpan();
        int intSuspLoc = -1;
        // The loop stops at the first period that starts at or after dtEnd, so it relies on the
        // list being ordered by start. Each period before that one is added whole. For 09:00 to
        // 17:00 with periods 12:00–13:00 and 16:30–18:00, 60 + 90 minutes are added and intSuspLoc
        // ends on the second period; it stays -1 when none starts before dtEnd.
        for (int intCounter = 0; intCounter <= list.Count - 1; intCounter++)
        {
            SusPeriod data = list.ElementAt(intCounter);
            if (System.DateTime.Compare(data.dtStart, dtEnd) >= 0)
            {
                break;
            }

            //get the total suspension time within this the suspension time
            spanSuspended = spanSuspended + data.dtEnd.Subtract(data.dtStart);
            intSuspLoc = intCounter;
        }

        // Only the list's first period is trimmed at dtStart.
        SusPeriod dataFirst = list.ElementAt(0);
        if (System.DateTime.Compare(dataFirst.dtStart, dtStart) < 0)
        {
            // For example, with a request open 09:00 to 17:00 (480 minutes) and a suspension from
            // 08:00 to 10:00, 120 minutes are added and 60 are taken off here, which leaves 420
            // minutes counted. A suspension that ended before dtStart is taken off up to its end.
            spanSuspended = spanSuspended - (System.DateTime.Compare(dataFirst.dtEnd, dtStart) < 0 ? dataFirst.dtEnd : dtStart).Subtract(dataFirst.dtStart);
        }

        if (intSuspLoc != -1)
        {
            SusPeriod data = list.ElementAt(intSuspLoc);
            // The tail of the last added period beyond dtEnd is given back. In the example above,
            // 16:30–18:00 against an end at 17:00 returns 60 minutes, leaving 90 suspended and 480
            // - 90 = 390 minutes counted.
            if (System.DateTime.Compare(data.dtEnd, dtEnd) > 0)
            {
                spanSuspended = spanSuspended - data.dtEnd.Subtract(dtEnd);
            }
        }

        dblMins = (spanIn - spanSuspended).TotalMinutes;
        // Periods that overlap each other, or that run past both ends, can subtract more than the
        // span itself, so the result is floored at 0.
        if (dblMins < 0)
        {
            dblMins = 0;
        }

        return dblMins;
    }

    //===========================================================================
    // returns the value in minutes between the inputs taking into account the suspension timings
    //===========================================================================
    public static double GetReqDuration(System.DateTime dtFrom, System.DateTime dtEnd, List<SusPeriod> list)
    {
        //Get the span between the two dates, give me any og beginning or end outside the current suspension period
        double dblMins = GetReqDuration24Min(dtFrom.ToString(), dtEnd);

        //no suspensions merely return the span
        if (list == null || list.Count == 0)
        {
            // The start is passed on as text through DateTime.ToString and parsed back, so seconds
            // survive but parts of a second are lost.
            return dblMins;
        }

        //work with the timespan in minutes to compare with the suspension
        TimeSpan spanIn = new TimeSpan(0, (int)dblMins, 0);
        //now loop through the suspensions taking any time away that should not have been counted.
        TimeSpan spanSuspended;
        // Unlike the string overload, every period is tested for overlap with SusWithin, so list
        // order does not matter, and both ends are trimmed with DateInSuspension. For 09:00 to
        // 17:00 with a suspension from 08:00 to 10:00: 120 minutes are added, dtFrom falls inside
        // the period so 09:00 - 08:00 = 60 are taken back, and 480 - 60 = 420 minutes are
        // returned. The result is not floored at 0.
        spanSuspended = new TimeSpan();
        for (int intCounter = 0; intCounter <= list.Count - 1; intCounter++)
        {
            SusPeriod data = list.ElementAt(intCounter);
            if (SusWithin(dtFrom, dtEnd, data) == true)
            {
                //add on this period
                spanSuspended = spanSuspended + data.dtEnd.Subtract(data.dtStart);
            }
        }

        //check the start and end dates
        SusPeriod dataMatch = DateInSuspension(dtFrom, list);
        // Only the first period containing dtFrom is trimmed. The part of it before dtFrom was
        // added whole in the loop and never belonged to the range.
        if (dataMatch != null)
        {
            spanSuspended = spanSuspended - dtFrom.Subtract(dataMatch.dtStart);
        }
        dataMatch = DateInSuspension(dtEnd, list);
        if (dataMatch != null)
        {
            // The part of the period after dtEnd is given back: an end at 17:00 inside a period
            // from 16:30 to 18:00 returns 60 minutes.
            spanSuspended = spanSuspended - dataMatch.dtEnd.Subtract(dtEnd);
        }

        dblMins = (spanIn - spanSuspended).TotalMinutes;
        return dblMins;
    }

    //===========================================================================
    // returns the value in minutes between the two dates
    //===========================================================================
    public static double GetReqDuration24Min(string strFrom, System.DateTime dtEnd)
    {
        // Plain elapsed minutes from strFrom to dtEnd. The value is fractional, and negative when
        // dtEnd is earlier: 09:00 to 10:30 gives 90, while 10:30 to 09:00 gives -90. A blank or
        // unreadable start gives 0.
        if (strFrom == "")
        {
            return 0;
        }

        //dates may be sent as string
        try
        {
            System.DateTime dtStart = System.DateTime.Parse(strFrom);

            //Get the span between the two dates
            TimeSpan span = dtEnd.Subtract(dtStart);
            //working 24 shift mins
            return span.TotalMinutes;
        }
        catch
        {
            return 0;
        }
    }

    //get the max existing request
    public static string GetMaxReqId()
    {
        // Reads the highest request id as text. On an empty table MAX still returns one row
        // holding NULL, which ToString turns into an empty string.
        DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_request_id) AS newid FROM request");
        //always return a value, even if it is not accurate (would be better to use the sql property in cmd object, but couldnt make it work
        if (ds != null || ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "1";
        }
    }

    //get the max existing action
    public static string GetMaxActionId()
    {
        // Reads the highest action id as text in the same way; an empty action table yields an
        // empty string from the NULL maximum.
        DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_action_id) AS newid FROM action");
        //always return a value, even if it is not accurate (would be better to use the sql property in cmd object, but couldnt make it work
        if (ds != null || ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "1";
        }
    }

    //get the max existing comment
    public static string GetMaxCommentId()
    {
        // Reads the highest comment id as text in the same way; an empty comments table yields an
        // empty string from the NULL maximum.
        DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_comment_id) AS newid FROM comments");
        //always return a value, even if it is not accurate (would be better to use the sql property in cmd object, but couldnt make it work
        if (ds != null || ds.Tables.Count > 0 || ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }
        else
        {
            return "1";
        }
    }


    //strActionId - get request id that actionid is attached to
    public static DataSet GetReqActionInfo(string strActionId)
    {
        //fnd request & actions in the actions table
        SqlCommand cmdSQL = new SqlCommand();
        // The RIGHT JOIN keeps the action's row even when no request matches it, with the request
        // columns NULL. Both tables' columns come back, so sys_request_id appears once for each
        // table.
        cmdSQL.CommandText = "SELECT [action].*, [request].* FROM [request] RIGHT JOIN [action] ON [request].sys_request_id = [action].sys_request_id WHERE sys_action_id=@strActionId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strActionId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strActionId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //strReqId - is request in suspension
    public static bool ReqInSus(string strReqId)
    {
        // Returns true only when the request's status row has sys_suspend equal to "1" as text.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "SELECT request.sys_request_id, request.sys_requestdate, status.sys_status, status.sys_suspend FROM request LEFT JOIN status ON request.sys_requeststatus = status.sys_status_ID WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // An unknown request gives no row. A status id that matches no status row leaves
            // sys_suspend NULL through the LEFT JOIN, which ToString turns into "", and both cases
            // return false.
            if (ds.Tables[0].Rows[0]["sys_suspend"].ToString() == "1")
            {
                //yes it is
                return true;
            }
        }
        //no am not
        return false;
    }

    //insert the start of a suspension for the request
    public static bool ReqInsertSus(string strReqId, string strBegin, string strUser)
    {
        // Opens a suspension row with a begin time and the user who began it, leaving the end
        // columns out of the insert. CheckExistReqSus and CompleteReqSuspention find this row by
        // its empty end.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "INSERT INTO [suspend] (sys_request_id, sys_suspend_begin, sys_suspend_begin_user) VALUES (@strReqId,@strBegin,@strUser)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strBegin";
        pm.Direction = ParameterDirection.Input;
        // DateTime.Parse runs before the query and throws on text it cannot read, outside any
        // catch, so the error reaches the caller.
        pm.Value = System.DateTime.Parse(strBegin);
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        // An empty user is stored as NULL instead of an empty name.
        if (strUser != "")
        {
            pm.Value = strUser;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //insert a full suspension period for the request, blank values are stored as null
    public static bool ReqInsertSus(string strReqId, string strBegin, string strEnd, string strBeginUser, string strEndUser)
    {
        // Writes a complete suspension row in one insert. Each empty argument is stored as NULL,
        // and each non-empty date goes through DateTime.Parse, which throws on unreadable text. An
        // empty strEnd makes the row an open one, like the other overload does.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "INSERT INTO [suspend] (sys_request_id, sys_suspend_begin,sys_suspend_end, sys_suspend_begin_user,sys_suspend_end_user) VALUES (@sys_request_id, @sys_suspend_begin,@sys_suspend_end, @sys_suspend_begin_user,@sys_suspend_end_user)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@sys_request_id";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_begin";
        pm.Direction = ParameterDirection.Input;
        if (strBegin != "")
        {
            pm.Value = System.DateTime.Parse(strBegin);
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_end";
        pm.Direction = ParameterDirection.Input;
        if (strEnd != "")
        {
            pm.Value = System.DateTime.Parse(strEnd);
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_begin_user";
        pm.Direction = ParameterDirection.Input;
        if (strBeginUser != "")
        {
            pm.Value = strBeginUser;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@sys_suspend_end_user";
        pm.Direction = ParameterDirection.Input;
        if (strEndUser != "")
        {
            pm.Value = strEndUser;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool UpdReqEsc(string strReqId)
    {
        // Clears the resolve deadline and all three escalation times to NULL, leaving the emailed
        // flags alone; UpdReqEmail resets those separately.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "UPDATE [request] SET sys_resolve = NULL, sys_escalate1 = NULL, sys_escalate2 = NULL, sys_escalate3 = NULL WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool UpdReqRespond(string strReqId, System.DateTime dt, string strAssignedTo)
    {
        // Stamps when and by whom the request was responded to. GetMissResponseReq leaves out any
        // request whose sys_responded is set. SetReqResponded reaches this method with its
        // arguments reordered.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "UPDATE [request] SET sys_responded=@dt,sys_respondedby=@strAssignedTo WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strAssignedTo";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strAssignedTo;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@dt";
        pm.Direction = ParameterDirection.Input;
        pm.Value = dt;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool UpdReqEmail(string strReqId)
    {
        // Resets the four emailed flags to 0; UpdReqEscEmail and the single-deadline updates set
        // the same flags to NULL instead.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "UPDATE request SET sys_resolve_emailed = 0, sys_escalate1_emailed = 0, sys_escalate2_emailed = 0, sys_escalate3_emailed = 0 WHERE sys_request_id=@strReqId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool InsReqAudit(string strReqId, System.DateTime dt, string strUser, string strSummary, string strField, string strFrm, string strTo)
    {
        // Adds one audit row for a change made by an analyst, who is stored in sys_user.
        // GetReqHistory and GetReqLastPriorityChgAudit read these rows back, and DelReqAudit
        // removes them.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "INSERT INTO auditrequest (sys_request_id, sys_Timestamp, sys_user, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@strReqId, @dt,@strUser,@strSummary,@strField,@strFrm,@strTo)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@dt";
        pm.Direction = ParameterDirection.Input;
        pm.Value = dt;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strSummary";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strSummary;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strField";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strField;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strFrm";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strFrm;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strTo";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strTo;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns true if:-
    //worked, return false if not
    public static bool InsReqAuditEUser(string strReqId, System.DateTime dt, string strEUser, string strSummary, string strField, string strFrm, string strTo)
    {
        // The same row shape as InsReqAudit, but the end user goes into sys_enduser and sys_user
        // is left out of the insert.
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "INSERT INTO auditrequest (sys_request_id, sys_Timestamp, sys_enduser, sys_changesummary, sys_changedfield, sys_changedfrom, sys_changedto) VALUES (@strReqId, @dt,@strEUser,@strSummary,@strField,@strFrm,@strTo)";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@dt";
        pm.Direction = ParameterDirection.Input;
        pm.Value = dt;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strEUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strEUser;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strSummary";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strSummary;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strField";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strField;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strFrm";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strFrm;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strTo";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strTo;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    //returns a dataset of the user in this analyst group
    public static DataSet GetReqGrpEMail(string strGrpId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Members of the analyst group who are not disabled (sys_disabled NULL or anything but 1)
        // and have sys_blockgroupemail 0. Each comes with Absence, the number of their
        // unavailability records with status type 1 whose window contains the database server's
        // current time.
        cmdSQL.CommandText = "SELECT [user].sys_username, [user].sys_email, (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (getdate() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) AS [Absence] FROM [user] INNER JOIN (analgroup INNER JOIN useranalgroup ON analgroup.sys_analgroup = useranalgroup.sys_analgroup) ON [user].sys_username = useranalgroup.sys_username WHERE sys_blockgroupemail = 0 AND ([user].sys_disabled IS NULL OR [user].sys_disabled <> 1) AND useranalgroup.sys_analgroup=@strGrpId";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strGrpId";
        pm.Direction = ParameterDirection.Input;
        // An empty group id is sent as NULL, and "= NULL" matches no row under SQL Server's
        // default null handling, so the result is then empty.
        if (strGrpId != "")
        {
            pm.Value = strGrpId;
        }
        else
        {
            pm.Value = System.DBNull.Value;
        }
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //only allow column names, commas, brackets and sort directions in an order by clause
    private static string SanitizeOrderBy(string strOrder)
    {
        // Allows letters, digits, underscores, whitespace, commas, dots and square brackets.
        // "sys_requestdate desc, sys_request_id" passes. Any quote, semicolon, dash or parenthesis
        // brings back sys_request_id, and so does a null order.
        if (strOrder == null || !Regex.IsMatch(strOrder, @"^[\w\s,\.\[\]]+$"))
        {
            return "sys_request_id";
        }
        return strOrder;
    }

    //returns a dataset of the requests for this end user
    public static DataSet GetEUserReq(string strEUser, string strOrder)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Every request raised by the end user, whatever its status, with the same extra columns
        // as GetUserAssignedReq except readCommentCount. The sort text passes through
        // SanitizeOrderBy before it is appended.
        cmdSQL.CommandText = "SELECT *, (SELECT Sys_Status FROM [status] WHERE sys_status_id = sys_requeststatus) As Status, (SELECT Sys_StatusForceColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusForceColor, (SELECT Sys_StatusColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusColor, (SELECT Count(sys_action_id) FROM [action] WHERE action.sys_request_id = request.sys_request_id) As [ActionCount], (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_request_id = request.sys_request_id) As [CommentCount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype = 1) AS [spawncount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype is null) AS [linkcount] FROM request WHERE sys_eusername=@strEUser ORDER BY " + SanitizeOrderBy(strOrder);
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strEUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strEUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //returns a dataset of the requests for the site
    public static DataSet GetSiteReq(string strSite, string strOrder)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The site form of GetEUserReq: requests whose sys_siteid equals strSite, with the same
        // extra columns and the same sort check.
        cmdSQL.CommandText = "SELECT *, (SELECT Sys_Status FROM [status] WHERE sys_status_id = sys_requeststatus) As Status, (SELECT Sys_StatusForceColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusForceColor, (SELECT Sys_StatusColor FROM [status] WHERE sys_status_id = sys_requeststatus) As StatusColor, (SELECT Count(sys_action_id) FROM [action] WHERE action.sys_request_id = request.sys_request_id) As [ActionCount], (SELECT Count(sys_comment_id) FROM [comments] WHERE comments.sys_request_id = request.sys_request_id) As [CommentCount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype = 1) AS [spawncount], (SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype is null) AS [linkcount] FROM request WHERE sys_siteid=@strSite ORDER BY " + SanitizeOrderBy(strOrder);
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strSite";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strSite;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //returns only the tasks for this request
    public static DataSet GetReqTasks(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // All actions of the request, with Depends and DependsComplete computed as in
        // ActionPreFined, so each row shows whether its prerequisites are done. Rows are sorted by
        // action id, then by action date descending.
        cmdSQL.CommandText = "SELECT *, (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend WHERE actiondepend.sys_action_id = action.sys_action_id) AS [Depends], (SELECT COUNT(actiondepend.sys_action_id) FROM actiondepend INNER JOIN action AS [action2] ON actiondepend.sys_actiondependson_id = action2.sys_action_id WHERE actiondepend.sys_action_id = action.sys_action_id AND action2.sys_actioncompleteddate IS NOT NULL) AS [DependsComplete] FROM action WHERE action.sys_request_id=@strReqId ORDER BY sys_action_id, sys_actiondate DESC";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //Get the request templates for this request class
    public static DataSet GetReqTemplateByClass(string strReqClass)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // All templates of the request class, in the order of their sys_requesttemplate column.
        cmdSQL.CommandText = "SELECT * FROM requesttemplate WHERE sys_requestclass_id=@strReqClass ORDER BY sys_requesttemplate";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqClass";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqClass;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //Get the request details from template id
    public static DataSet GetReqTemplateById(string strTemplateId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Template rows keep their id in a column named sys_request_id, so the template id is
        // matched there.
        cmdSQL.CommandText = "SELECT * FROM requesttemplate WHERE sys_request_id=@strTemplateId ORDER BY sys_request_id";
        cmdSQL.CommandType = CommandType.Text;

        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strTemplateId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strTemplateId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get comment by id, should never return multiple rows
    public static DataSet GetCommentById(string strId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // All columns of the comment, looked up by id as a parameter; GetCommentKeptFromEdit reads
        // its first row.
        cmdSQL.CommandText = "SELECT * from comments where sys_comment_id=@strId";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// The stored row of a comment for a user without the edit right (sys_comment_edit "0"), whose save
    /// keeps the stored subject, text and authors; null where the user may edit or the comment is gone.
    /// </summary>
    public static DataRow GetCommentKeptFromEdit(string strUser, string strId)
    {
        // The user's row is read without a check, so strUser must name an existing user.
        DataSet dsUser = UserDA.GetUserInfo(strUser);
        // Any sys_comment_edit value other than "0", an empty one included, means the user may
        // edit, and null comes back without the comment being read.
        DataSet ds = dsUser.Tables[0].Rows[0]["sys_comment_edit"].ToString() == "0" ? GetCommentById(strId) : null;
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            return null;
        return ds.Tables[0].Rows[0];
    }

    //get comments by Request_Id
    public static DataSet GetCommentByReqId(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The request's comments, highest comment id first; GetCommentCntByReqId counts these
        // rows.
        cmdSQL.CommandText = "SELECT * from comments where sys_request_id=@strReqId ORDER BY sys_comment_id desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get comments by Request_Id that are visible to end user
    public static DataSet GetEUserCommentByReqId(string strReqId)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Only comments whose sys_visible_euser is 1, newest comment date first.
        cmdSQL.CommandText = "SELECT * FROM comments WHERE sys_visible_euser = 1 AND sys_request_id=@strReqId ORDER BY sys_commentdate desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get # comments read by username & Request_Id
    public static DataSet GetCommentReadByUserReqId(string strReqId, string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Joins each comment to strUser's read marks, so the rows are the comments that user has
        // read; each read mark gives one row.
        cmdSQL.CommandText = "SELECT * FROM comments INNER JOIN commentsviewed ON comments.sys_comment_id = commentsviewed.sys_comment_id WHERE commentsviewed.sys_username=@strUser AND comments.sys_request_id=@strReqId ORDER BY comments.sys_comment_id desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //<Comment> get # comments by Request_Id
    public static int GetCommentCntByReqId(string strReqId)
    {
        // The request's comment count, taken from GetCommentByReqId's rows. A missing dataset or
        // table gives 0.
        DataSet ds = GetCommentByReqId(strReqId);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
        }
        return 0;
    }

    /// <summary>
    /// The callbacks that a user has set, newest first.
    /// </summary>
    public static DataSet GetUserCallback(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM callback WHERE sys_username=@strUser ORDER BY sys_callback_id DESC";
        cmd.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmd.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// One callback by its id.
    /// </summary>
    public static DataSet GetCallbackById(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM callback WHERE sys_callback_id=@strId";
        cmd.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strId;
        cmd.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// One request type by its id.
    /// </summary>
    public static DataSet GetReqTypeById(string strReqTypeId)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM requesttype WHERE sys_requesttype_id=@strId";
        cmd.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqTypeId;
        cmd.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Every request type with its parent.
    /// </summary>
    public static DataSet GetReqTypeList()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM requesttype ORDER BY sys_requesttype_id");
    }

    /// <summary>
    /// The request types under a parent (an empty parent gives the top level). denycount is the
    /// number of requesttypedeny rows that keep the type from the request class: 0 means allowed.
    /// </summary>
    public static DataSet GetReqTypeByClassParent(string strReqClass, string strParent)
    {
        SqlCommand cmd = new SqlCommand();
        // ISNULL turns a NULL parent into '', so an empty or null strParent treats both NULL and
        // empty parents as top level, the same set that GetReqTypeByClass picks with an explicit
        // OR.
        cmd.CommandText = "SELECT requesttype.*, (SELECT COUNT(*) FROM requesttypedeny WHERE requesttypedeny.sys_requesttype_id=requesttype.sys_requesttype_id AND requesttypedeny.sys_requestclass_id=@strReqClass) AS denycount FROM requesttype WHERE ISNULL(sys_requesttypeparent_id,'')=@strParent ORDER BY sys_requesttype_id";
        cmd.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();
        pm.ParameterName = "@strReqClass";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqClass ?? "";
        cmd.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strParent";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strParent ?? "";
        cmd.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    //<Comment> get # comments read by username & Request_Id
    public static int GetCommentReadCntByUserReqId(string strReqId, string strUser)
    {
        // The number of rows GetCommentReadByUserReqId returns, one per read mark. A missing
        // dataset or table gives 0.
        DataSet ds = GetCommentReadByUserReqId(strReqId, strUser);
        if (ds != null)
        {
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
        }
        return 0;
    }

    //get comments by Request_Id restricted to the user's analyst groups, with who has read them
    public static DataSet GetCommentByReqIdWithGrpRes(string strReqId, string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // A comment is shown when it has no analyst group or its group is one that strUser belongs
        // to in useranalgroup. readby holds strUser's name when a read mark exists and NULL
        // otherwise, and TOP 1 keeps the subquery to one value if the marks repeat.
        cmdSQL.CommandText = "SELECT comments.*, (SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] FROM comments WHERE (sys_analgroup IS NULL OR sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) AND sys_request_id=@strReqId ORDER BY sys_commentdate desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    //get comments by Request_Id, with who has read them
    public static DataSet GetCommentByReqIdUser(string strReqId, string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The same rows and readby column as GetCommentByReqIdWithGrpRes, without the group
        // filter, newest comment date first.
        cmdSQL.CommandText = "SELECT comments.*, (SELECT top 1 sys_username FROM commentsviewed WHERE comments.sys_comment_id = commentsviewed.sys_comment_id AND commentsviewed.sys_username=@strUser) AS [readby] FROM comments WHERE sys_request_id=@strReqId ORDER BY sys_commentdate desc";
        cmdSQL.CommandType = CommandType.Text;
        SqlParameter pm = new SqlParameter();

        pm = new SqlParameter();
        pm.ParameterName = "@strReqId";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strReqId;
        cmdSQL.Parameters.Add(pm);

        pm = new SqlParameter();
        pm.ParameterName = "@strUser";
        pm.Direction = ParameterDirection.Input;
        pm.Value = strUser;
        cmdSQL.Parameters.Add(pm);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }
    #endregion

    #region merged from RequestDA.3.cs

	
	#region Get Request Information

	public static DataSet GetReqClassByReqId(string strReqId)
	{
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Returns the class's sys_requestclass_closeontaskscomplete value beside IncompleteCount,
		// the request's actions at sys_actionstatus 0. The INNER JOIN gives no row when the
		// request or its class is missing.
		myCommand.CommandText = "SELECT sys_requestclass_closeontaskscomplete, (SELECT count(sys_action_id) FROM action WHERE action.sys_request_id = request.sys_request_id AND sys_actionstatus = 0) as [IncompleteCount] FROM requestclass INNER JOIN request ON request.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
	public static DataSet GetReqFullInfoById(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// spawncount counts only children with link type 1 whose status has sys_suspend other than
		// 2, while linkcount counts children with no link type in any status. StatusName is NULL
		// when the status id matches no status row.
		myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName]," +
								"(SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id " +
									"AND request2.sys_requestlinktype = 1 AND (request2.sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS [spawncount]," +
								"(SELECT count(sys_request_id) FROM request AS [request2] WHERE request2.sys_requestparent_id = request.sys_request_id AND request2.sys_requestlinktype is null) AS [linkcount]" +
								" FROM request WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
    public static DataTable GetReqInfoWithEUserById(string strReqId)
    {
        SqlCommand myCommand = new SqlCommand();
        // Returns a DataTable through GetDTCMD rather than a dataset. The LEFT JOIN keeps the
        // request when its end user has no euser row, with sys_eclient_id then NULL.
        myCommand.CommandText = "SELECT request.*, euser.sys_eclient_id FROM request" +
                                    " LEFT JOIN euser ON request.sys_eusername=euser.sys_eusername" +
                                    " WHERE sys_request_id=@strReqId";
        myCommand.CommandType = CommandType.Text;
        myCommand.Parameters.AddWithValue("@strReqId", strReqId);

        return LayUtilDA.GetDTCMD(myCommand);
    }
    public static DataSet GetReqOpenActions(string strReqId) {
        // parameterized query
        SqlCommand myCommand = new SqlCommand();
        // Actions of the request whose sys_actionstatus is 0; UpdActionComplete moves an action
        // out of this set by setting 1.
        myCommand.CommandText = "SELECT * FROM [action] WHERE sys_actionstatus = 0 AND sys_request_id=@strReqId";
        myCommand.CommandType = CommandType.Text;
        SqlParameter myParam = new SqlParameter();
        myParam.ParameterName = "@strReqId";
        myParam.Direction = ParameterDirection.Input;
        myParam.Value = strReqId;
        myCommand.Parameters.Add(myParam);

        return LayUtilDA.GetDSCMD(myCommand);
    }
    public static DataSet GetOpenReq() {
		// non-parameterized query
        string strQry;
		// Takes no input, so the text goes as plain SQL. It returns every request whose status has
		// sys_suspend other than 2, highest id first. GetOpenReqCnt counts these rows.
		strQry = "SELECT * FROM request WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) ORDER BY sys_request_id desc";

		return LayUtilDA.GetDSSQL(strQry);
	}
	public static DataSet GetReqLinks(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// The link rows of the request. Each row links to a problem or to a change, because
		// LinkReq2Problem and LinkReq2Change each fill only one of the two ids.
		myCommand.CommandText = "SELECT * FROM req_problem_change WHERE req_problem_change.sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	#endregion
	
	#region Delete Request(s) from database
	
	public static bool RemvReqLinks(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Removes every problem and change link of the request in one statement and returns
		// RunSqlCmd's flag.
		myCommand.CommandText = "DELETE FROM req_problem_change WHERE req_problem_change.sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}
	public static bool RemvReqCost(string strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Transactions go first because they are found through costsummary; deleting the summaries
		// first would leave this subquery nothing to match, and the transactions would stay.
		myCommand.CommandText = "DELETE FROM costtransaction WHERE sys_cost_id IN (SELECT sys_cost_id FROM costsummary WHERE sys_request_id=@strReqId)";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		LayUtilDA.RunSqlCmd(myCommand);

		// parameterized query
		myCommand = new SqlCommand();
		// Only this second delete's result is returned; the first delete's flag is not checked.
		myCommand.CommandText = "DELETE FROM costsummary WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}
	#endregion

	#region Sub Forms - Reservd for future
	public static DataSet GetOpenLinkReq4Problem(string strProblemId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// At most 2000 requests that are open (status sys_suspend other than 2) or already linked
		// to the problem. LinkedProblem counts the links to this problem, so sorting on it
		// descending puts the linked requests first, then highest id first.
		myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strProblemId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strProblemId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	public static DataSet GetOpenLinkReq4Change(string strChangeId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// The change form of GetOpenLinkReq4Problem: LinkedChange counts links to this change, and
		// linked requests come first.
		myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_change_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_change_id=@strChangeId) AS LinkedChange FROM request " +
									"WHERE (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_change_id=@strChangeId)) " +
									"ORDER BY LinkedChange desc, sys_request_id desc";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strChangeId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strChangeId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	public static DataSet GetOpenLinkReqSrh4Problem(string strProblemId, string field, string str) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// field picks the search column: "1" the request id, "2" the request type, "0" the problem
		// summary by LIKE. Any other value leaves the command without text. Requests already
		// linked to the problem come back through the OR branch as well.
		if(field == "1")
			myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE request.sys_request_id = @str and (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		else if (field == "2")
			myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE request.sys_requesttype_id = @str and (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		else if (field == "0")
			myCommand.CommandText = "SELECT top 2000 request.*, (select count(sys_problem_id) from req_problem_change where req_problem_change.sys_request_id=request.sys_request_id AND req_problem_change.sys_problem_id=@strProblemId) AS LinkedProblem FROM request " +
									"WHERE request.sys_problemsummary like @str and (sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2)) OR (request.sys_request_id in (SELECT sys_request_id FROM req_problem_change where sys_problem_id=@strProblemId)) " +
									"ORDER BY LinkedProblem desc, sys_request_id desc";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam1 = new SqlParameter();
		myParam1.ParameterName = "@strProblemId";
		myParam1.Direction = ParameterDirection.Input;
		myParam1.Value = strProblemId;
		myCommand.Parameters.Add(myParam1);
		SqlParameter myParam2 = new SqlParameter();
		myParam2.ParameterName = "@str";
		myParam2.Direction = ParameterDirection.Input;
		// Only the summary search wraps the text in %, so "printer" becomes %printer% and matches
		// anywhere in it; the other two searches compare the whole value.
		if (field == "0")
			myParam2.Value = "%" + str + "%";
		else
			myParam2.Value = str;
		myCommand.Parameters.Add(myParam2);
		return LayUtilDA.GetDSCMD(myCommand);
	}
	
	#endregion
	
	/// <summary>
	/// Counts by loading every open request row and reading the table's row count. A missing
	/// dataset or table gives 0.
	/// </summary>
	public static int GetOpenReqCnt() {
		DataSet myDs;
		myDs = GetOpenReq();
		if (myDs!=null && myDs.Tables.Count>0)
			return myDs.Tables[0].Rows.Count;
		else
			return 0;
	}

	public static DataSet GetReqWithEUser(String strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Adds the end user's sys_blocksurvey to the request columns. The LEFT JOIN keeps requests
		// whose end user has no euser row, with that flag NULL.
		myCommand.CommandText = "SELECT request.*, euser.sys_blocksurvey FROM request LEFT JOIN euser ON request.sys_eusername = euser.sys_eusername WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
    }

    public static DataSet GetAllReq2Close(string strReqId, bool bChildIncluded) {
		SqlCommand myCommand = new SqlCommand();
		// With bChildIncluded, one query returns the request itself and every request whose parent
		// is strReqId; each row carries StatusName.
		if (bChildIncluded)
			myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_request_id=@strReqId OR sys_requestparent_id=@strReqId";
		else
			myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}

	public static DataSet GetSpawnReq(String strReqId)
	{
		SqlCommand myCommand = new SqlCommand();
		// All children of the request, whatever their link type, each with StatusName.
		myCommand.CommandText = "SELECT request.*, (SELECT sys_status FROM status WHERE sys_status_ID = request.sys_requeststatus) as [StatusName] FROM request WHERE sys_requestparent_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.GetDSCMD(myCommand);
	}

	public static bool CheckExistReqSus(String strReqId) {
		SqlCommand myCommand = new SqlCommand();
		// A suspension counts as open while its end is NULL: ISNULL maps NULL to 0, which compares
		// equal to 0. The result is true when at least one such row exists for the request.
		myCommand.CommandText = "SELECT * FROM suspend WHERE sys_request_id=@strReqId AND isnull(sys_suspend_end, 0)=0";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		DataSet myDataSet;
		myDataSet = LayUtilDA.GetDSCMD(myCommand);
		if (myDataSet!=null && myDataSet.Tables.Count>0 && myDataSet.Tables[0].Rows.Count>0)
			return true;

		return false;
   	}

   	public static bool CompleteReqSuspention(String strReqId, DateTime dtEnd, String strUser) {
		SqlCommand myCommand = new SqlCommand();
		// Closes every open suspension row of the request at once, with the same end time and
		// user; with no open row it updates nothing.
		myCommand.CommandText = "UPDATE suspend SET sys_suspend_end=@dtEnd, sys_suspend_end_user=@strUser WHERE sys_request_id=@strReqId AND isnull(sys_suspend_end, 0)=0";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@dtEnd";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtEnd;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@strUser";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strUser;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}

	public static bool UpdReqSuspentionBegin(String strReqId, DateTime dtBegin, String strUser) {
		SqlCommand myCommand = new SqlCommand();
		// Moves the begin time and begin user of the request's open suspension rows; closed rows
		// keep theirs.
		myCommand.CommandText = "UPDATE suspend SET sys_suspend_begin=@dtBegin, sys_suspend_begin_user=@strUser WHERE sys_request_id=@strReqId AND isnull(sys_suspend_end, 0)=0";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@dtBegin";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtBegin;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@strUser";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strUser;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
    public static bool UpdReqResolve(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Clears the resolve deadline and its emailed flag only when the deadline is later than
		// dtFrom. A deadline at or before dtFrom is left as it is, and so is a NULL one, since
		// NULL > dtFrom is never true.
		myCommand.CommandText = "UPDATE request SET sys_resolve = NULL, sys_resolve_emailed = NULL WHERE sys_request_id=@strReqId AND sys_resolve>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
	public static bool UpdReqEsc1(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Clears the first escalation time and its emailed flag under the same later-than-dtFrom
		// rule as UpdReqResolve.
		myCommand.CommandText = "UPDATE request SET sys_escalate1 = NULL, sys_escalate1_emailed = NULL WHERE sys_request_id=@strReqId AND sys_escalate1>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
	public static bool UpdEscalation(String strReqId, String strEsc1, String strEsc2, String strEsc3, String strExpire) {
		SqlCommand myCommand = new SqlCommand();
		// Sets the resolve deadline (from strExpire) and the three escalation times together. An
		// empty argument stores NULL, and any other text goes through DateTime.Parse, which throws
		// on text it cannot read. The emailed flags are left untouched, unlike in UpdReqEscEmail.
		myCommand.CommandText = "UPDATE request SET sys_resolve=@strExpire, sys_escalate1=@strEsc1, sys_escalate2=@strEsc2, sys_escalate3=@strEsc3 WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strExpire";
		myParam.Direction = ParameterDirection.Input;
		if (strExpire != "")
			myParam.Value = System.DateTime.Parse(strExpire);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc1";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc1 != "")
			myParam.Value = System.DateTime.Parse(strEsc1);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc2";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc2 != "")
			myParam.Value = System.DateTime.Parse(strEsc2);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc3";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc3 != "")
			myParam.Value = System.DateTime.Parse(strEsc3);
		else
			myParam.Value = DBNull.Value;
		myCommand.Parameters.Add(myParam);
		
		return LayUtilDA.RunSqlCmd(myCommand);
	}
   	public static bool UpdReqEsc2(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Clears the second escalation time and its emailed flag under the same later-than-dtFrom
		// rule as UpdReqResolve.
		myCommand.CommandText = "UPDATE request SET sys_escalate2 = NULL, sys_escalate2_emailed = NULL WHERE sys_request_id=@strReqId AND sys_escalate2>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}
   	public static bool UpdReqEsc3(String strReqId, DateTime dtFrom) {
		SqlCommand myCommand = new SqlCommand();
		// Clears the third escalation time and its emailed flag under the same later-than-dtFrom
		// rule as UpdReqResolve.
		myCommand.CommandText = "UPDATE request SET sys_escalate3 = NULL, sys_escalate3_emailed = NULL WHERE sys_request_id=@strReqId AND sys_escalate3>@dtFrom";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@dtFrom";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtFrom;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
   	}

	public static bool UpdReqEscEmail(String strReqId, String strReslv, String strEsc1, String strEsc2, String strEsc3) {
		SqlCommand myCommand = new SqlCommand();
		// Sets all four deadlines the way UpdEscalation does, with an empty argument stored as
		// NULL, and resets every emailed flag to NULL in the same update.
		myCommand.CommandText = "UPDATE request SET sys_resolve=@strReslv, sys_escalate1=@strEsc1,sys_escalate2=@strEsc2,sys_escalate3=@strEsc3, sys_resolve_emailed=NULL,sys_escalate1_emailed=NULL,sys_escalate2_emailed=NULL,sys_escalate3_emailed=NULL WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strReslv";
		myParam.Direction = ParameterDirection.Input;
		if (strReslv == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strReslv);
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc1";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc1 == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strEsc1);
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc2";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc2 == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strEsc2);
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strEsc3";
		myParam.Direction = ParameterDirection.Input;
		if (strEsc3 == "")
			myParam.Value = DBNull.Value;
		else
			myParam.Value = System.DateTime.Parse(strEsc3);
		myCommand.Parameters.Add(myParam);
		
		return LayUtilDA.RunSqlCmd(myCommand);
	}
	
	public static bool ReOpenReq(String strReqId, String strNewStatus) {
		SqlCommand myCommand = new SqlCommand();
		// Reopening clears the close date and the on-schedule flag, stamps the reopen time from
		// the database clock and adds one to the reopen count (the column starts at 0).
		myCommand.CommandText = "UPDATE request SET sys_requeststatus=@strNewStatus, sys_requestclosedate = Null, sys_closedonschedule = 0, sys_requestdatereopened=GETDATE(), sys_requestcountreopened = sys_requestcountreopened + 1 WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strNewStatus";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strNewStatus;
		myCommand.Parameters.Add(myParam);
			
		return LayUtilDA.RunSqlCmd(myCommand);
   	}
	
	public static bool UpdReqStatus(String strReqId, String strNewStatus) {
		SqlCommand myCommand = new SqlCommand();
		// Also clears the close date and sets sys_closedonschedule to 0, so moving to any status
		// through this call leaves the request without a close date.
		myCommand.CommandText = "UPDATE request SET sys_requeststatus=@strNewStatus, sys_requestclosedate = Null, sys_closedonschedule = 0, sys_changestatus_date=@sys_changestatus_date WHERE sys_request_id=@strReqId";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@strNewStatus";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strNewStatus;
		myCommand.Parameters.Add(myParam);

		myParam = new SqlParameter();
		myParam.ParameterName = "@sys_changestatus_date";
		myParam.Direction = ParameterDirection.Input;
		// sys_changestatus_date takes the web server's local time, whereas ReOpenReq stamps its
		// time from the database clock.
		myParam.Value = DateTime.Now;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}	
	public static DataSet GetLastSurReq() {
		// non-parameterized query
		string strQry;
		// Surveys whose request has a close date, highest survey id first, so the first row gives
		// that survey's request and the request's close date.
		strQry = "SELECT survey.sys_request_id, request.sys_requestclosedate FROM request INNER JOIN survey ON request.sys_request_id = survey.sys_request_id WHERE request.sys_requestclosedate IS NOT NULL ORDER BY survey.sys_survey_id desc";
		return LayUtilDA.GetDSSQL(strQry);
	}
	public static string GetMaxSurveyId() {
		DataSet ds;
		// Returns "" when no row comes back. An empty survey table still yields one row, whose
		// NULL maximum ToString also turns into "".
		ds=LayUtilDA.GetDSSQL("SELECT max(sys_survey_id) AS newid FROM [survey]");
		if (ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
			return ds.Tables[0].Rows[0][0].ToString();
		else
			return "";
	}
	public static DataSet GetReqSinceLastSur(String strReqId, DateTime dtTime) {
		// Counts requests with status id 0 closed at or after dtTime, leaving strReqId out. An
		// empty id drops both the exclusion and the time filter and counts every request with
		// status id 0.
		if (strReqId != "") {
			SqlCommand myCommand = new SqlCommand();
			myCommand.CommandText = "SELECT count(sys_request_id) AS [reqcount] FROM request WHERE sys_requeststatus = 0 AND sys_request_id<>@strReqId AND sys_requestclosedate >=@strTime";
			myCommand.CommandType = CommandType.Text;
			SqlParameter myParam = new SqlParameter();
			myParam.ParameterName = "@strReqId";
			myParam.Direction = ParameterDirection.Input;
			myParam.Value = strReqId;
			myCommand.Parameters.Add(myParam);
			myParam = new SqlParameter();
			myParam.ParameterName = "@strTime";
			myParam.Direction = ParameterDirection.Input;
			myParam.Value = dtTime;
			myCommand.Parameters.Add(myParam);

			return LayUtilDA.GetDSCMD(myCommand);
		} else
			return LayUtilDA.GetDSSQL("SELECT count(sys_request_id) AS [reqcount] FROM request WHERE sys_requeststatus = 0");
	}
	/// <summary>The surveys still to be completed on the requests of this end user, newest first.</summary>
	public static DataSet GetEUserSurvey(String strEUser) {
		SqlCommand myCommand = new SqlCommand();
		myCommand.CommandText = "SELECT survey.* FROM survey INNER JOIN request ON survey.sys_request_id = request.sys_request_id WHERE request.sys_eusername=@strEUser AND survey.sys_completeddate IS NULL ORDER BY survey.sys_survey_id desc";
		myCommand.CommandType = CommandType.Text;
		myCommand.Parameters.AddWithValue("@strEUser", strEUser);
		return LayUtilDA.GetDSCMD(myCommand);
	}
	public static bool InsSurvey(DateTime dtTime, String strReqId) {
		// parameterized query
		SqlCommand myCommand = new SqlCommand();
		// Adds a survey row for the request with the given date. Parameters are matched by name,
		// so the order they are added in does not matter.
		myCommand.CommandText = "INSERT INTO survey (sys_surveydate, sys_request_id) VALUES (@dtTime, @strReqId)";
		myCommand.CommandType = CommandType.Text;
		SqlParameter myParam = new SqlParameter();
		myParam.ParameterName = "@strReqId";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = strReqId;
		myCommand.Parameters.Add(myParam);
		myParam = new SqlParameter();
		myParam.ParameterName = "@dtTime";
		myParam.Direction = ParameterDirection.Input;
		myParam.Value = dtTime;
		myCommand.Parameters.Add(myParam);

		return LayUtilDA.RunSqlCmd(myCommand);
	}
    #endregion

    #region merged from RequestDA.4.cs

        public static DataSet GetLinkedProblem(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Joins each link row to its problem, so change-only links, which have no problem id,
            // drop out; highest problem id first.
            sqlCmd.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [problem] on [problem].sys_problem_id=[req_problem_change].sys_problem_id WHERE sys_request_id=@strReqId ORDER BY [req_problem_change].sys_problem_id desc";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static DataSet GetLinkedChange(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Joins each link row to its change, so problem-only links drop out; highest change id
            // first.
            sqlCmd.CommandText = "SELECT * FROM [req_problem_change] INNER JOIN [change] on [change].sys_change_id=[req_problem_change].sys_change_id  Where sys_request_id=@strReqId  ORDER BY [req_problem_change].sys_change_id desc ";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);


        }

        public static DataSet GetUnLinkedProblem(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Open problems (problem status with sys_problem_suspend other than 2) not yet linked
            // to the request. The IS NOT NULL filter is needed because link rows for changes have
            // no problem id, and a NULL inside NOT IN makes the test unknown for every problem,
            // which would empty the list.
            sqlCmd.CommandText = "SELECT * FROM problem WHERE (sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2)) AND sys_problem_id NOT IN (SELECT sys_problem_id FROM req_problem_change WHERE sys_request_id=@strReqId AND sys_problem_id IS NOT NULL) ORDER BY sys_problem_id desc ";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static DataSet GetUnLinkedChange(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The change form of GetUnLinkedProblem; IS NOT NULL keeps the problem-only link rows,
            // whose change id is NULL, out of the NOT IN list.
            sqlCmd.CommandText = "SELECT * FROM change WHERE (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2)) AND sys_change_id NOT IN (SELECT sys_change_id FROM req_problem_change WHERE sys_request_id=@strReqId AND sys_change_id IS NOT NULL) ORDER BY sys_change_id desc ";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);

        }

        public static bool LinkReq2Problem(string strReqId, string strProblemId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Adds a link row holding only the problem id, leaving the change id column out of the
            // insert. No existing link is looked for, so a second call adds a second row unless a
            // table constraint refuses it.
            sqlCmd.CommandText = "INSERT INTO [req_problem_change](sys_request_id,sys_problem_id) VALUES(@strReqId, @strProblemId)";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strProblemId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strProblemId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static bool DeLinkReq2Problem(string strReqId, string strProblemId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Removes every link row that pairs the request with the problem, duplicates included.
            sqlCmd.CommandText = "DELETE FROM [req_problem_change] WHERE sys_request_id=@strReqId AND sys_problem_id=@strProblemId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strProblemId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strProblemId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        public static bool LinkReq2Change(string strReqId, string strChangeId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Adds a link row holding only the change id, the counterpart of LinkReq2Problem.
            sqlCmd.CommandText = "INSERT INTO [req_problem_change](sys_request_id,sys_change_id) VALUES(@strReqId, @strChangeId)";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strChangeId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strChangeId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static bool DeLinkReq2Change(string strReqId, string strChangeId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Removes every link row that pairs the request with the change.
            sqlCmd.CommandText = "DELETE FROM [req_problem_change] WHERE sys_request_id=@strReqId AND sys_change_id=@strChangeId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strChangeId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strChangeId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }
        public static bool CopySol2Req(string strSol, string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Overwrites the request's solution text with strSol; UpdReqSolution writes the same
            // column.
            sqlCmd.CommandText = "UPDATE request SET sys_solutiondesc=@strSol WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;

            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strSol";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strSol;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static int GetLinkedOpenProblemCnt(string strReqId)
        {
            // The number of the request's links to problems that are still open, taken from
            // GetLinkedOpenProblem's rows. A missing dataset or table gives 0.
            DataSet dsProblem = GetLinkedOpenProblem(strReqId);
            if (dsProblem != null && dsProblem.Tables.Count > 0)
            {
                return dsProblem.Tables[0].Rows.Count;
            }
            return 0;
        }
        public static DataSet GetLinkedOpenProblem(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The comma join with WHERE conditions works as inner joins: a link counts only when
            // its problem exists and that problem's status has sys_problem_suspend other than 2.
            // Only the link columns are returned.
            sqlCmd.CommandText = "SELECT [req_problem_change].* FROM [req_problem_change], [problem],[problemstatus] Where [req_problem_change].sys_request_id=@strReqId AND [req_problem_change].sys_problem_id=[problem].sys_problem_id AND [problem].sys_problem_status=[problemstatus].sys_problem_status_id AND [problemstatus].sys_problem_suspend<>2";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static bool CopyAttachFrmMail(string strMailId, string strReqId)
        {
            // Copies the files directly in the mail's folder under DataCommon.MailInFolder into
            // the request's attachment folder. A mail with no folder counts as success, and the
            // destination folder is created only when there is a source.
            string strDestPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
            string strSourePath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.MailInFolder + strMailId);
            try
            {
                if (!System.IO.Directory.Exists(strSourePath))
                {
                    return true;
                }
                string[] subdirs = System.IO.Directory.GetDirectories(strSourePath);
                if (!System.IO.Directory.Exists(strDestPath))
                {
                    System.IO.Directory.CreateDirectory(strDestPath);
                }
                System.IO.DirectoryInfo fod = new System.IO.DirectoryInfo(strSourePath);
                System.IO.DirectoryInfo[] fsubdirs = fod.GetDirectories();
                string strSourTopFolder = fod.FullName;
                System.IO.FileInfo[] fs = fod.GetFiles();
                foreach (System.IO.FileInfo f in fs)
                {
                    // body.htm is skipped, and so is any file whose extension, in lower case, is
                    // on the list below of executable, script and server page types.
                    if (f.Name.ToLower() == "body.htm")
                        continue;
                    string strSourFile = f.FullName;
                    string strTail = f.Extension.TrimStart('.').ToLower();
                    if (strTail == "dll" || strTail == "hta" || strTail == "exe" || strTail == "vbs" || strTail == "asp" || strTail == "aspx" || strTail == "js"
                        || strTail == "ashx" || strTail == "asmx" || strTail == "asa" || strTail == "cer" || strTail == "cdx" || strTail == "ascx"
                        || strTail == "master" || strTail == "axd" || strTail == "svc" || strTail == "soap" || strTail == "rem" || strTail == "config"
                        || strTail == "cshtml" || strTail == "vbhtml" || strTail == "shtml" || strTail == "shtm" || strTail == "stm" || strTail == "asax")
                        continue;
                    // Replace swaps the source folder for the destination, so C:\mail\7\a.pdf
                    // becomes the request folder followed by \a.pdf. Only top-level files are
                    // read, so the name never contains a subfolder.
                    string strDestFile = strSourFile.Replace(strSourTopFolder, strDestPath);
                    try
                    {
                        // overwrite is false, so a name already present in the request folder
                        // throws. That file is logged and skipped, the rest are still copied, and
                        // the method still returns true.
                        f.CopyTo(strDestFile, false);
                    }
                    catch (Exception excp2)
                    {
                        LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", excp2.Message, DateTime.Now);
                    }
                }

            }
            catch (Exception excp)
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "CopyAttachFrmMail", excp.Message, DateTime.Now);
                // Only a failure outside the per-file copy, such as reading the source folder,
                // returns false.
                return false;
            }
            return true;

        }



        public static SqlCommand GetReqMailCmd(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Returns the command unexecuted for the caller to run. The assigned analyst's and the
            // end user's names and emails come first under sys_user_ and sys_euser_ aliases,
            // because the [user].* and [euser].* that follow repeat same-named columns.
            sqlCmd.CommandText = "SELECT request.*,[user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE sys_request_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }
        public static SqlCommand GetReqCommentsMailCmd(string strCommentId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Starts from the comment through a RIGHT JOIN, so a comment whose request is gone
            // still yields a row; the analyst columns describe the request's assignee.
            sqlCmd.CommandText = "SELECT request.*,[comments].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [comments].sys_comment_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strCommentId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }

        public static SqlCommand GetReqCommentsMailCmd4AdditionalUser(string strCommentId, string strUserEmail)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // [user] is cross-joined and filtered by email, so the sys_user_ columns describe the
            // analyst whose address is strUserEmail, not the assignee. Each user sharing that
            // address gives its own row.
            sqlCmd.CommandText = "SELECT [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email, euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, request.*,[comments].*, [user].*, [euser].* FROM [user], [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [comments].sys_comment_id=@strId and [user].sys_email=@strUserEmail";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strCommentId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlCmd.Parameters.AddWithValue("@strUserEmail", strUserEmail);
            return sqlCmd;
        }

        public static SqlCommand GetReqCommentsMailCmd4AdditionalEndUser(string strCommentId, string strEndUserEmail)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Mirrors the analyst form: [euser] is picked by strEndUserEmail through the cross
            // join, while [user] stays the request's assignee.
            sqlCmd.CommandText = "SELECT [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email, euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, request.*,[comments].*, [user].*, [euser].* FROM [euser], [request] RIGHT JOIN [comments] ON [request].sys_request_id = [comments].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username WHERE [comments].sys_comment_id=@strId and [euser].sys_email=@strEndUserEmail";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strCommentId;
            sqlCmd.Parameters.Add(sqlPara);
            sqlCmd.Parameters.AddWithValue("@strEndUserEmail", strEndUserEmail);
            return sqlCmd;
        }

        public static SqlCommand GetReqActionMailCmd(string strActionId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Here [user] joins on the action's sys_username, so the sys_user_ columns describe
            // the user named on the task, not the request's assignee.
            sqlCmd.CommandText = "SELECT request.*,[action].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [action] ON [request].sys_request_id = [action].sys_request_id left join [user] on [action].sys_username=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [action].sys_action_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strActionId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }

        public static SqlCommand GetReqSurveyMailCmd(string strSurveyId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // Starts from the survey through a RIGHT JOIN, with the request's assignee and end
            // user joined as in GetReqMailCmd.
            sqlCmd.CommandText = "SELECT request.*,[survey].*, [user].sys_forename as sys_user_forename, [user].sys_surname as sys_user_surname,[user].sys_email as sys_user_email ,euser.sys_forename as sys_euser_forename, euser.sys_surname as sys_euser_surname,[euser].sys_email as sys_euser_email,[euser].sys_siteid as sys_enduser_siteid, [user].*, [euser].* FROM [request] RIGHT JOIN [survey] ON [request].sys_request_id = [survey].sys_request_id left join [user] on request.sys_assignedto=[user].sys_username left join [euser] on request.sys_eusername=[euser].sys_eusername WHERE [survey].sys_survey_id=@strId";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strSurveyId;
            sqlCmd.Parameters.Add(sqlPara);

            return sqlCmd;
        }

        public static bool ClearReqTasks(string strReqId)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // The dependency rows of the request's actions are deleted first, while the subquery
            // can still find those actions through sys_request_id. Only the second delete's result
            // is returned.
            sqlCmd.CommandText = "DELETE FROM [actiondepend] WHERE sys_action_id IN (SELECT sys_action_id FROM action WHERE sys_request_id=@strReqId)";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);
            LayUtilDA.RunSqlCmd(sqlCmd);

            sqlCmd = new SqlCommand();
            sqlCmd.CommandText = "DELETE FROM [action] WHERE sys_request_id=@strReqId";
            sqlCmd.CommandType = CommandType.Text;
            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@strReqId";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = strReqId;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.RunSqlCmd(sqlCmd);
        }

        public static DataSet GetReqLogged(DateTime dtStart, DateTime dtEnd)
        {
            SqlCommand sqlCmd = new SqlCommand();
            // BETWEEN includes both ends, so a request logged exactly at dtEnd counts.
            sqlCmd.CommandText = "SELECT * FROM request WHERE sys_requestdate BETWEEN @dtStart AND @dtEnd";
            sqlCmd.CommandType = CommandType.Text;
            SqlParameter sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@dtStart";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = dtStart;
            sqlCmd.Parameters.Add(sqlPara);

            sqlPara = new SqlParameter();
            sqlPara.ParameterName = "@dtEnd";
            sqlPara.Direction = ParameterDirection.Input;
            sqlPara.Value = dtEnd;
            sqlCmd.Parameters.Add(sqlPara);

            return LayUtilDA.GetDSCMD(sqlCmd);
        }

        public static int GetReqLoggedCnt(DateTime dtStart, DateTime dtEnd, int nDays)
        {
            DataSet dsReq = GetReqLogged(dtStart, dtEnd);
            if (dsReq != null && dsReq.Tables.Count > 0)
            {
                // The average number of requests per day, rounded half up: 45 requests over 10
                // days is 4.5 + 0.5 = 5, and 44 over 10 is 4.9, which the cast takes down to 4.
                // nDays must be positive for the average to mean anything.
                return (int)(((double)dsReq.Tables[0].Rows.Count) / nDays + 0.5);
            }
            return 0;
        }

        public static DataSet GetUnassignedReq()
        {
            // The fragment selects requests whose status has sys_suspend other than 2.
            string strClosedReq = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";


            // Unassigned means an assignee that is NULL or empty.
            return LayUtilDA.GetDSSQL("SELECT * FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND " + strClosedReq);

        }

        public static int GetUnassignedReqCnt()
        {
            DataSet dsReq = GetUnassignedReq();
            if (dsReq != null && dsReq.Tables.Count > 0)
            {
                return dsReq.Tables[0].Rows.Count;
            }
            return 0;
        }

        public static DataSet GetMissResponseReq()
        {
            string strClosedReq = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";


            // Open requests whose sys_respond deadline has passed by the database server's clock
            // and that have no sys_responded time yet. A request without a deadline is never
            // listed.
            return LayUtilDA.GetDSSQL("SELECT * FROM request WHERE sys_responded IS NULL AND sys_respond IS NOT NULL AND GetDate() > sys_respond AND " + strClosedReq);

        }

        public static int GetMissResponseReqCnt()
        {
            DataSet dsReq = GetMissResponseReq();
            if (dsReq != null && dsReq.Tables.Count > 0)
            {
                return dsReq.Tables[0].Rows.Count;
            }
            return 0;
        }
        public static DataSet GetGrpQue()
        {

            // Each fragment tests one table for a status whose suspend column is not 2.
            string strClosedReq = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
            string strClosedProblem = "(sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";

            string strClosedChg = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";



            // One row per analyst group with six counts: unassigned and assigned requests,
            // problems and changes in that group that pass the fragments above. Assigned means an
            // assignee that is not NULL and not empty.
            DataSet dsATotal = LayUtilDA.GetDSSQL("SELECT sys_analgroup, (SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedReq + " ) AS UnAssgnReq, (SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedReq + " ) AS AssgnReq, (SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedProblem + " ) AS UnAssgnProblem, (SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedProblem + " ) AS AssgnProblem, (SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedChg + " ) AS UnAssgnChg, (SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strClosedChg + " ) AS AssgnChg FROM analgroup order by sys_analgroup");



            // The totals for items with no group (NULL or empty) are read separately, because they
            // match no analgroup row.
            DataSet dsUnAssgnReq = LayUtilDA.GetDSSQL("SELECT COUNT(sys_request_id) AS UnAssgnReq FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedReq);
            DataSet dsAssgnReq = LayUtilDA.GetDSSQL("SELECT COUNT(sys_request_id) AS AssgnReq FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedReq);
            DataSet dsUnAssgnProblem = LayUtilDA.GetDSSQL("SELECT COUNT(sys_problem_id) AS UnAssgnProblem FROM problem WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedProblem);
            DataSet dsAssgnProblem = LayUtilDA.GetDSSQL("SELECT COUNT(sys_problem_id) AS AssgnProblem FROM problem WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedProblem);
            DataSet dsUnAssgnChg = LayUtilDA.GetDSSQL("SELECT COUNT(sys_change_id) AS UnAssgnChg FROM change WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedChg);
            DataSet dsAssgnChg = LayUtilDA.GetDSSQL("SELECT COUNT(sys_change_id) AS AssgnChg FROM change WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strClosedChg);

            

            // The no-group totals go into a row labelled "No Group", inserted at index 0 so it
            // heads the list. A count query that returns no row leaves "0" in that column.
            DataRow drow = dsATotal.Tables[0].NewRow();
            drow["sys_analgroup"] = "No Group";
            if (dsUnAssgnReq != null && dsUnAssgnReq.Tables.Count > 0 && dsUnAssgnReq.Tables[0].Rows.Count>0)
            {
                drow["UnAssgnReq"] = dsUnAssgnReq.Tables[0].Rows[0]["UnAssgnReq"].ToString();
            }
            else
            {
                drow["UnAssgnReq"] = "0";
            }
            if (dsAssgnReq != null && dsAssgnReq.Tables.Count > 0 && dsAssgnReq.Tables[0].Rows.Count > 0)
            {
                drow["AssgnReq"] = dsAssgnReq.Tables[0].Rows[0]["AssgnReq"].ToString();
            }
            else
            {
                drow["AssgnReq"] = "0";
            }
            if (dsUnAssgnProblem != null && dsUnAssgnProblem.Tables.Count > 0 && dsUnAssgnProblem.Tables[0].Rows.Count > 0)
            {
                drow["UnAssgnProblem"] = dsUnAssgnProblem.Tables[0].Rows[0]["UnAssgnProblem"].ToString();
            }
            else
            {
                drow["UnAssgnProblem"] = "0";
            }
            if (dsAssgnProblem != null && dsAssgnProblem.Tables.Count > 0 && dsAssgnProblem.Tables[0].Rows.Count > 0)
            {
                drow["AssgnProblem"] = dsAssgnProblem.Tables[0].Rows[0]["AssgnProblem"].ToString();
            }
            else
            {
                drow["AssgnProblem"] = "0";
            }
            if (dsUnAssgnChg != null && dsUnAssgnChg.Tables.Count > 0 && dsUnAssgnChg.Tables[0].Rows.Count > 0)
            {
                drow["UnAssgnChg"] = dsUnAssgnChg.Tables[0].Rows[0]["UnAssgnChg"].ToString();
            }
            else
            {
                drow["UnAssgnChg"] = "0";
            }
            if (dsAssgnChg != null && dsAssgnChg.Tables.Count > 0 && dsAssgnChg.Tables[0].Rows.Count > 0)
            {
                drow["AssgnChg"] = dsAssgnChg.Tables[0].Rows[0]["AssgnChg"].ToString();
            }
            else
            {
                drow["AssgnChg"] = "0";
            }
            dsATotal.Tables[0].Rows.InsertAt(drow, 0);
            return dsATotal;

        }
    #endregion

    #region merged from requestDA.5.cs


    public static DataSet GetGrpQue(string strUser) {
        // Same result shape as GetGrpQue(), but the request counts, both per group and in the No
        // Group row, are limited to the request classes listed for strUser in userrequestclass.
        // Problem and change counts are not limited.
        string strReqCond = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        string strProblemCond = "(sys_problem_status IN (SELECT sys_problem_status_id FROM problemstatus WHERE sys_problem_suspend<>2))";
        string strChgCond = " (sys_change_status IN (SELECT sys_change_status_id FROM changestatus WHERE sys_change_suspend<>2))";
        // The user name goes into the SQL text with each single quote doubled, so a name such as
        // ab'c stays one string literal; a null user becomes an empty name.
        string strReqClassCond = "(sys_requestclass_id IN (SELECT sys_requestclass_id FROM userrequestclass WHERE sys_username='" + (strUser ?? "").Replace("'", "''") + "'))";
        DataSet dsGrpQue = LayUtilDA.GetDSSQL(
            "SELECT sys_analgroup, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " AND " + strReqClassCond + ") AS UnAssgnReq, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " AND " + strReqClassCond + ") AS AssgnReq, " +
            "(SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strProblemCond + " ) AS UnAssgnProblem, " +
            "(SELECT COUNT(sys_problem_id) FROM problem WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strProblemCond + " ) AS AssgnProblem, " +
            "(SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strChgCond + " ) AS UnAssgnChg, " +
            "(SELECT COUNT(sys_change_id) FROM change WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strChgCond + " ) AS AssgnChg " +
            "FROM analgroup order by sys_analgroup"
            );
        // strReqCond ends with a closing parenthesis, so joining it directly to "AND " still gives
        // valid SQL.
        DataSet dsReqUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS UnAssgnReq FROM request " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strReqCond + "AND " + strReqClassCond
            );
        DataSet dsReqAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS AssgnReq FROM request " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strReqCond + "AND " + strReqClassCond
            );
        DataSet dsProblemUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_problem_id) AS UnAssgnProblem FROM problem " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strProblemCond
            );
        DataSet dsProblemAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_problem_id) AS AssgnProblem FROM problem " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strProblemCond
            );
        DataSet dsChgUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_change_id) AS UnAssgnChg FROM change " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strChgCond
            );
        DataSet dsChgAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_change_id) AS AssgnChg FROM change " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strChgCond
            );

        // Builds the No Group row from the six separate totals, with "0" wherever a count query
        // returns nothing, and places it at index 0.
        DataRow drNoGrp = dsGrpQue.Tables[0].NewRow();
        drNoGrp["sys_analgroup"] = "No Group";
        if (dsReqUnAssgnDefGrp != null && dsReqUnAssgnDefGrp.Tables.Count > 0 && dsReqUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnReq"] = dsReqUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnReq"].ToString();
        } else {
            drNoGrp["UnAssgnReq"] = "0";
        }
        if (dsReqAssgnDefGrp != null && dsReqAssgnDefGrp.Tables.Count > 0 && dsReqAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnReq"] = dsReqAssgnDefGrp.Tables[0].Rows[0]["AssgnReq"].ToString();
        } else {
            drNoGrp["AssgnReq"] = "0";
        }
        if (dsProblemUnAssgnDefGrp != null && dsProblemUnAssgnDefGrp.Tables.Count > 0 && dsProblemUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnProblem"] = dsProblemUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnProblem"].ToString();
        } else {
            drNoGrp["UnAssgnProblem"] = "0";
        }
        if (dsProblemAssgnDefGrp != null && dsProblemAssgnDefGrp.Tables.Count > 0 && dsProblemAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnProblem"] = dsProblemAssgnDefGrp.Tables[0].Rows[0]["AssgnProblem"].ToString();
        } else {
            drNoGrp["AssgnProblem"] = "0";
        }
        if (dsChgUnAssgnDefGrp != null && dsChgUnAssgnDefGrp.Tables.Count > 0 && dsChgUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnChg"] = dsChgUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnChg"].ToString();
        } else {
            drNoGrp["UnAssgnChg"] = "0";
        }
        if (dsChgAssgnDefGrp != null && dsChgAssgnDefGrp.Tables.Count > 0 && dsChgAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnChg"] = dsChgAssgnDefGrp.Tables[0].Rows[0]["AssgnChg"].ToString();
        } else {
            drNoGrp["AssgnChg"] = "0";
        }
        dsGrpQue.Tables[0].Rows.InsertAt(drNoGrp, 0);

        return dsGrpQue;
    }

    public static DataSet GetReqGrpQue() { 
        // The request-only form of GetGrpQue(): UnAssgnReq and AssgnReq per group. There is no
        // ORDER BY, so the group rows come in whatever order the server returns them, after the No
        // Group row placed first.
        string strReqCond = "(sys_requeststatus IN (SELECT sys_status_ID FROM status WHERE sys_suspend<>2))";
        DataSet dsGrpQue = LayUtilDA.GetDSSQL(
            "SELECT sys_analgroup, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " ) AS UnAssgnReq, " +
            "(SELECT COUNT(sys_request_id) FROM request WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND sys_assignedtoanalgroup=sys_analgroup AND " + strReqCond + " ) AS AssgnReq " +
            "FROM analgroup"
            );
        DataSet dsReqUnAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS UnAssgnReq FROM request " +
            "WHERE (sys_assignedto IS NULL OR sys_assignedto='') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " +
            strReqCond
            );
        DataSet dsReqAssgnDefGrp = LayUtilDA.GetDSSQL(
            "SELECT COUNT(sys_request_id) AS AssgnReq FROM request " +
            "WHERE (sys_assignedto IS NOT NULL AND sys_assignedto<>'') AND (sys_assignedtoanalgroup IS NULL OR sys_assignedtoanalgroup='') AND " + strReqCond
            );
        DataRow drNoGrp = dsGrpQue.Tables[0].NewRow();
        drNoGrp["sys_analgroup"] = "No Group";
        if (dsReqUnAssgnDefGrp != null && dsReqUnAssgnDefGrp.Tables.Count > 0 && dsReqUnAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["UnAssgnReq"] = dsReqUnAssgnDefGrp.Tables[0].Rows[0]["UnAssgnReq"].ToString();
        } else {
            drNoGrp["UnAssgnReq"] = "0";
        }
        if (dsReqAssgnDefGrp != null && dsReqAssgnDefGrp.Tables.Count > 0 && dsReqAssgnDefGrp.Tables[0].Rows.Count > 0) {
            drNoGrp["AssgnReq"] = dsReqAssgnDefGrp.Tables[0].Rows[0]["AssgnReq"].ToString();
        } else {
            drNoGrp["AssgnReq"] = "0";
        }
        dsGrpQue.Tables[0].Rows.InsertAt(drNoGrp, 0);
        return dsGrpQue;
    }

    #region Request Operations
    public static bool UpdReqDuration(string strReqId, string strDurHD) {
        SqlCommand quCmd = new SqlCommand();
        // Rewrites only sys_request_hdmins, leaving sys_request_24mins as UpdReqComplete stored
        // it.
        quCmd.CommandText = "UPDATE [request] SET sys_request_hdmins=@sys_request_hdmins WHERE sys_request_id=@sys_request_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        quCmd.Parameters.AddWithValue("@sys_request_hdmins", strDurHD);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    public static DataTable GetReqLastPriorityChgAudit(string strReqId, string strField) {
        SqlCommand quCmd = new SqlCommand();
        // Audit rows for one changed field, highest audit id first, so row 0 is the latest
        // recorded change of that field. The field is a parameter, so any field can be asked for.
        quCmd.CommandText = "SELECT * FROM auditrequest WHERE sys_request_id=@sys_request_id AND sys_changedfield=@sys_changedfield ORDER BY sys_auditrequest_id DESC";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        quCmd.Parameters.AddWithValue("@sys_changedfield", strField);
        return LayUtilDA.GetDTCMD(quCmd);
    }

    public static bool UpdAuditNotes(string strAuditId, string strNotes) {
        SqlCommand quCmd = new SqlCommand();
        // Sets the note text of one audit row, found by its audit id.
        quCmd.CommandText = "UPDATE [auditrequest] SET sys_changenote=@sys_changenote WHERE sys_auditrequest_id=@sys_auditrequest_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_auditrequest_id", strAuditId);
        quCmd.Parameters.AddWithValue("@sys_changenote", strNotes);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    public static bool UpdReqSolution(string strReqId, string strSolution) {
        SqlCommand quCmd = new SqlCommand();
        // Overwrites the request's solution text, the same column that CopySol2Req writes.
        quCmd.CommandText = "UPDATE [request] SET sys_solutiondesc=@sys_solutiondesc WHERE sys_request_id=@sys_request_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        quCmd.Parameters.AddWithValue("@sys_solutiondesc", strSolution);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    public static bool UpdReqExported(string strReqId) {
        SqlCommand quCmd = new SqlCommand();
        // Marks the request with sys_exported 'true'; no method here sets it back.
        quCmd.CommandText = "UPDATE [request] SET sys_exported='true' WHERE sys_request_id=@sys_request_id";
        quCmd.CommandType = CommandType.Text;
        quCmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        return LayUtilDA.RunSqlCmd(quCmd);
    }

    public static int GetReqStatusSuspend(string reqId) {
        SqlCommand quCmd = new SqlCommand();
        // Reads sys_suspend of the request's current status in one scalar query.
        quCmd.CommandText = "SELECT sys_suspend from [status] where sys_status_ID = (select sys_requeststatus from request where sys_request_id = @sys_requestId)";
        quCmd.CommandType = CommandType.Text;
        SqlParameter pinReqId = new SqlParameter();
        pinReqId.ParameterName = "@sys_requestId";
        pinReqId.Direction = ParameterDirection.Input;
        pinReqId.Value = reqId;
        quCmd.Parameters.Add(pinReqId);
        // Convert.ToInt32 turns a null result into 0, while a DBNull value makes it throw.
        return Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(quCmd));
    }

    #endregion
    #endregion

    #region Members the change-comment, class-change, take and dashboard pages call
    // Records that the user has read the comment.
    public static bool InsCommentRead(string strCommentId, string strUser)
    {
        // Inserts a read mark with no existence check, so each call adds a row unless the table
        // refuses a duplicate; SetCommentRead checks first. The constructor that takes text leaves
        // CommandType at Text.
        SqlCommand cmdSQL = new SqlCommand("INSERT INTO commentsviewed (sys_comment_id, sys_username) VALUES (@strId, @strUser)");
        cmdSQL.Parameters.AddWithValue("@strId", strCommentId);
        cmdSQL.Parameters.AddWithValue("@strUser", strUser);
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    // Moves the request to another class.
    public static bool SetReqClass(string strReqId, string strReqClass)
    {
        // Moves the request to strReqClass, leaving its request type as it was.
        SqlCommand cmdSQL = new SqlCommand("UPDATE [request] SET sys_requestclass_id=@strClass WHERE sys_request_id=@strReqId");
        cmdSQL.Parameters.AddWithValue("@strClass", strReqClass);
        cmdSQL.Parameters.AddWithValue("@strReqId", strReqId);
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    // Moves the request to another class and sets its request type.
    public static bool SetReqClass(string strReqId, string strReqClass, string strReqType)
    {
        // Changes the class and the request type together in one update.
        SqlCommand cmdSQL = new SqlCommand("UPDATE [request] SET sys_requestclass_id=@strClass, sys_requesttype_id=@strType WHERE sys_request_id=@strReqId");
        cmdSQL.Parameters.AddWithValue("@strClass", strReqClass);
        cmdSQL.Parameters.AddWithValue("@strType", strReqType);
        cmdSQL.Parameters.AddWithValue("@strReqId", strReqId);
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    private static bool CopyRow(string strTable, string strIdCol, DataRow dr)
    {
        // Inserts a copy of dr into strTable with every column except strIdCol. Each value travels
        // as @p0, @p1 and so on in column order. For columns sys_action_id, sys_request_id and
        // sys_actiondate with strIdCol sys_action_id, the text is INSERT INTO [action]
        // ([sys_request_id],[sys_actiondate]) VALUES (@p0,@p1).
        string strCols = "", strVals = "";
        SqlCommand cmdIns = new SqlCommand();
        int i = 0;
        foreach (DataColumn dc in dr.Table.Columns)
        {
            if (dc.ColumnName == strIdCol)
                continue;
            // Column names come from the row's own table schema and are bracketed; the table name
            // is inserted as given.
            strCols += (strCols == "" ? "" : ",") + "[" + dc.ColumnName + "]";
            strVals += (strVals == "" ? "" : ",") + "@p" + i;
            cmdIns.Parameters.AddWithValue("@p" + i, dr[dc]);
            i++;
        }
        cmdIns.CommandText = "INSERT INTO [" + strTable + "] (" + strCols + ") VALUES (" + strVals + ")";
        return LayUtilDA.RunSqlCmd(cmdIns);
    }

    private static void CopyChildRows(string strTable, string strIdCol, string strReqId, string strNewReqId)
    {
        // Copies every row of strTable that belongs to strReqId over to strNewReqId; the source
        // rows stay in the database as they are.
        SqlCommand cmdSel = new SqlCommand("SELECT * FROM [" + strTable + "] WHERE sys_request_id=@strReqId");
        cmdSel.Parameters.AddWithValue("@strReqId", strReqId);
        DataSet ds = LayUtilDA.GetDSCMD(cmdSel);
        if (ds == null || ds.Tables.Count <= 0)
            return;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // sys_request_id is overwritten only in the in-memory row before CopyRow inserts it.
            // CopyRow's result is not checked, so a failed row does not stop the rest.
            dr["sys_request_id"] = strNewReqId;
            CopyRow(strTable, strIdCol, dr);
        }
    }

    // Takes the request: assigns it to the user in the analyst group.
    public static bool SetReqAssignment(string strUser, string strGrp, string strReqId)
    {
        // Sets the assignee and the analyst group together in one update, replacing any earlier
        // assignment.
        SqlCommand cmdSQL = new SqlCommand("UPDATE [request] SET sys_assignedto=@strUser, sys_assignedtoanalgroup=@strGrp WHERE sys_request_id=@strReqId");
        cmdSQL.Parameters.AddWithValue("@strUser", strUser);
        cmdSQL.Parameters.AddWithValue("@strGrp", strGrp);
        cmdSQL.Parameters.AddWithValue("@strReqId", strReqId);
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    public static bool SetReqOwnedBy(string strReqId, string strOwnedBy)
    {
        // Sets sys_ownedby of the request to strOwnedBy, replacing any earlier owner.
        SqlCommand cmdSQL = new SqlCommand("UPDATE [request] SET sys_ownedby=@strOwnedBy WHERE sys_request_id=@strReqId");
        cmdSQL.Parameters.AddWithValue("@strOwnedBy", strOwnedBy);
        cmdSQL.Parameters.AddWithValue("@strReqId", strReqId);
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    // Marks the request responded at dt by the user (the same columns as UpdReqRespond).
    public static bool SetReqResponded(string strReqId, string strUser, DateTime dt)
    {
        // The arguments are reordered: this method takes the user before the date, while
        // UpdReqRespond takes the date before the user.
        return UpdReqRespond(strReqId, dt, strUser);
    }

    #endregion

    /// <summary>A request comment with its request's columns.</summary>
    public static DataSet GetReqCommFullInfo(string strId)
    {
        // Returns ChangeDA.GetReqCommFullInfo's result unchanged.
        return ChangeDA.GetReqCommFullInfo(strId);
    }

    /// <summary>The request's last comment date.</summary>
    public static bool UpdCommentdate(string strReqId, DateTime dt)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Sets sys_lastcommentdate of the request to dt; no other column changes.
        cmdSQL.CommandText = "UPDATE [request] SET sys_lastcommentdate=@dt WHERE sys_request_id=@strReqId";
        cmdSQL.Parameters.AddWithValue("@dt", dt);
        cmdSQL.Parameters.AddWithValue("@strReqId", strReqId);
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>Adds a request comment with its additional notification addresses; returns the new comment's id, or "" when the insert fails.</summary>
    public static string InsCommentAdtNotify(string strReqId, DateTime dt, string strSubject, string strComment, string strUserAuthor,
        string strEUserAuthor, string strVisibleEuser, string strResGrp, string strNotifyEmail)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // The batch inserts the row and then selects SCOPE_IDENTITY(), the id made by this insert
        // in this scope, which the scalar call returns. Convert.ToString gives "" for a null or
        // DBNull result.
        cmdSQL.CommandText = "INSERT INTO [comments] (sys_request_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_comment_euser, sys_analgroup, sys_visible_euser, sys_additionalemail) " +
                             "VALUES (@sys_request_id, @sys_commentdate, @sys_commentsubject, @sys_comment, @sys_comment_user, @sys_comment_euser, @sys_analgroup, @sys_visible_euser, @sys_additionalemail); SELECT SCOPE_IDENTITY()";
        cmdSQL.Parameters.AddWithValue("@sys_request_id", strReqId);
        AddCommentParams(cmdSQL, dt, strSubject, strComment, strUserAuthor, strEUserAuthor, strVisibleEuser, strResGrp, strNotifyEmail);
        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(cmdSQL));
    }

    /// <summary>Updates a request comment with its additional notification addresses.</summary>
    public static bool UpdCommentAdtNotify(string strId, string strReqId, DateTime dt, string strSubject, string strComment, string strUserAuthor,
        string strEUserAuthor, string strVisibleEuser, string strResGrp, string strNotifyEmail)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Unlike UpdComment, this rewrites the request id and the comment date along with the
        // content.
        cmdSQL.CommandText = "UPDATE [comments] SET sys_request_id=@sys_request_id, sys_commentdate=@sys_commentdate, sys_commentsubject=@sys_commentsubject, sys_comment=@sys_comment, " +
                             "sys_comment_user=@sys_comment_user, sys_comment_euser=@sys_comment_euser, sys_analgroup=@sys_analgroup, sys_visible_euser=@sys_visible_euser, sys_additionalemail=@sys_additionalemail " +
                             "WHERE sys_comment_id=@sys_comment_id";
        cmdSQL.Parameters.AddWithValue("@sys_comment_id", strId);
        cmdSQL.Parameters.AddWithValue("@sys_request_id", strReqId);
        AddCommentParams(cmdSQL, dt, strSubject, strComment, strUserAuthor, strEUserAuthor, strVisibleEuser, strResGrp, strNotifyEmail);
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>The comment's values; an empty author or group is stored as NULL.</summary>
    private static void AddCommentParams(SqlCommand cmdSQL, DateTime dt, string strSubject, string strComment, string strUserAuthor,
        string strEUserAuthor, string strVisibleEuser, string strResGrp, string strNotifyEmail)
    {
        // Shared by the insert and the update so that both bind the same names. strVisibleEuser
        // and strNotifyEmail are passed as given, even when empty.
        cmdSQL.Parameters.AddWithValue("@sys_commentdate", dt);
        cmdSQL.Parameters.AddWithValue("@sys_commentsubject", strSubject);
        cmdSQL.Parameters.AddWithValue("@sys_comment", strComment);
        cmdSQL.Parameters.AddWithValue("@sys_comment_user", strUserAuthor == "" ? (object)DBNull.Value : strUserAuthor);
        cmdSQL.Parameters.AddWithValue("@sys_comment_euser", strEUserAuthor == "" ? (object)DBNull.Value : strEUserAuthor);
        cmdSQL.Parameters.AddWithValue("@sys_analgroup", strResGrp == "" ? (object)DBNull.Value : strResGrp);
        cmdSQL.Parameters.AddWithValue("@sys_visible_euser", strVisibleEuser);
        cmdSQL.Parameters.AddWithValue("@sys_additionalemail", strNotifyEmail);
    }

    /// <summary>
    /// The audit rows of a request, newest first; a field name keeps only the changes of that field.
    /// </summary>
    public static DataSet GetReqHistory(string strReqId, string strField)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Ties on the timestamp fall back to the higher audit id first.
        cmdSQL.CommandText = "SELECT * FROM auditrequest WHERE sys_request_id=@strReqId" + (strField != "" ? " AND sys_changedfield=@strField" : "") + " ORDER BY sys_Timestamp DESC, sys_auditrequest_id DESC";
        cmdSQL.CommandType = CommandType.Text;
        cmdSQL.Parameters.AddWithValue("@strReqId", strReqId);
        if (strField != "")
            cmdSQL.Parameters.AddWithValue("@strField", strField);
        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    public static DataSet GetReqCallback(string strReqId)
    {
        SqlCommand cmd = new SqlCommand();
        // The request's callbacks, earliest scheduled time first.
        cmd.CommandText = "SELECT * FROM [callback] WHERE sys_request_id=@strReqId ORDER BY sys_callback_datetime";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strReqId", strReqId);
        return LayUtilDA.GetDSCMD(cmd);
    }

    public static bool DeleteReqCallback(string strId)
    {
        SqlCommand cmd = new SqlCommand();
        // Deletes one callback by its id and returns RunSqlCmd's flag.
        cmd.CommandText = "DELETE FROM [callback] WHERE sys_callback_id=@strId";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strId", strId);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    private static object CommentValue(string str)
    {
        // Maps an empty string to DBNull so the column is stored as NULL. Any other text,
        // whitespace included, is kept as it is.
        return str == "" ? (object)DBNull.Value : str;
    }

    /// <summary>A request comment; an empty analyst, end user or group is stored as NULL. Returns the new comment's id, or "" when the insert fails.</summary>
    public static string InsComment(string strReqId, DateTime dt, string strSubject, string strComment, string strUser, string strEUser, string strVisibleEUser, string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        // Unlike AddCommentParams, the visible-to-end-user flag also goes through CommentValue, so
        // an empty flag is stored as NULL.
        cmd.CommandText = "INSERT INTO [comments] (sys_request_id, sys_commentdate, sys_commentsubject, sys_comment, sys_comment_user, sys_comment_euser, sys_visible_euser, sys_analgroup)" +
            " VALUES (@sys_request_id, @sys_commentdate, @sys_commentsubject, @sys_comment, @sys_comment_user, @sys_comment_euser, @sys_visible_euser, @sys_analgroup); SELECT SCOPE_IDENTITY()";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_request_id", strReqId);
        cmd.Parameters.AddWithValue("@sys_commentdate", dt);
        cmd.Parameters.AddWithValue("@sys_commentsubject", strSubject);
        cmd.Parameters.AddWithValue("@sys_comment", strComment);
        cmd.Parameters.AddWithValue("@sys_comment_user", CommentValue(strUser));
        cmd.Parameters.AddWithValue("@sys_comment_euser", CommentValue(strEUser));
        cmd.Parameters.AddWithValue("@sys_visible_euser", CommentValue(strVisibleEUser));
        cmd.Parameters.AddWithValue("@sys_analgroup", CommentValue(strGrp));
        return Convert.ToString(LayUtilDA.ExecuteCommandString_ExecuteScalar(cmd));
    }

    /// <summary>As InsComment; the request and the comment date stay as inserted.</summary>
    public static bool UpdComment(string strId, string strReqId, DateTime dt, string strSubject, string strComment, string strUser, string strEUser, string strVisibleEUser, string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        // Read marks are left untouched, so users who read the old text still count as having read
        // it.
        cmd.CommandText = "UPDATE [comments] SET sys_commentsubject=@sys_commentsubject, sys_comment=@sys_comment, sys_comment_user=@sys_comment_user, sys_comment_euser=@sys_comment_euser," +
            " sys_visible_euser=@sys_visible_euser, sys_analgroup=@sys_analgroup WHERE sys_comment_id=@sys_comment_id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_comment_id", strId);
        cmd.Parameters.AddWithValue("@sys_commentsubject", strSubject);
        cmd.Parameters.AddWithValue("@sys_comment", strComment);
        cmd.Parameters.AddWithValue("@sys_comment_user", CommentValue(strUser));
        cmd.Parameters.AddWithValue("@sys_comment_euser", CommentValue(strEUser));
        cmd.Parameters.AddWithValue("@sys_visible_euser", CommentValue(strVisibleEUser));
        cmd.Parameters.AddWithValue("@sys_analgroup", CommentValue(strGrp));
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>The requests of a request type (the type library refuses to delete a type in use).</summary>
    public static DataSet GetReqByReqType(string strType)
    {
        SqlCommand cmd = new SqlCommand();
        // Only the ids are selected, which is enough to tell whether any request uses the type.
        cmd.CommandText = "SELECT sys_request_id FROM [request] WHERE sys_requesttype_id=@strType";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strType", strType);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>The request templates of a request type.</summary>
    public static DataSet GetReqTemplateByReqType(string strType)
    {
        SqlCommand cmd = new SqlCommand();
        // Selects only the ids of templates that carry the request type, which is enough to tell
        // whether any template uses it.
        cmd.CommandText = "SELECT sys_request_id FROM [requesttemplate] WHERE sys_requesttype_id=@strType";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strType", strType);
        return LayUtilDA.GetDSCMD(cmd);
    }

}
