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

// RMS Request relevant data access
public partial class RequestDA
{
	public RequestDA()
	{
	}

    // Whether a path resolves to the given folder or to a location below it
    private static bool IsWithinFolder(string strFolder, string strPath)
    {
        string strBase = Path.GetFullPath(strFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        string strFull = Path.GetFullPath(strPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        return strFull.Equals(strBase, StringComparison.OrdinalIgnoreCase)
            || strFull.StartsWith(strBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// A non-numeric id returns null without querying the database. The other lookups here pass
    /// their value on without this check.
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

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strReqId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strReqId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }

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
        // The sort order is added to the SQL as text, so it is kept only when it is a comma list
        // of names, dots or brackets, each with an optional asc or desc. Anything else, including
        // null, falls back to sys_request_id.
        string strSafeOrder = (strOrder != null && Regex.IsMatch(strOrder, @"^\s*[\w\.\[\]]+(\s+(asc|desc))?(\s*,\s*[\w\.\[\]]+(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase)) ? strOrder : "sys_request_id";
        SqlCommand cmd = new SqlCommand();
        // CommentCount appears twice in the select list. Only requests whose status is not a
        // sys_suspend = 2 status are returned; the same status filter is written twice.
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
        // The id goes straight into the folder path, so it must be numeric. Otherwise the count is
        // 0 with no file access.
        if (!LayUtil.IsNumeric(strReqId))
        {
            return 0;
        }
        string fullPath = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
	    int cnt = 0;
        // Any IO failure is logged and reported as 0 attachments, so callers cannot tell an error
        // from an empty folder.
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
        string fullPath = HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strEuser);
        int cnt = 0;
        try
        {
            // The name is joined onto the root before mapping, so a name containing ".." could
            // reach another folder. It is checked to stay under the root first.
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
				    // An exact, case-sensitive name match, even though Windows file names ignore
				    // case.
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
        if (!LayUtil.IsNumeric(strReqId))
        {
            return "";
        }
        string reqFolder = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
		try
		{
			// strFile is checked to resolve inside the request folder, so a name with "..\" yields
			// "" instead of a path outside it. The folder is created only after that check passes.
			if (!IsWithinFolder(reqFolder, reqFolder + "/" + strFile))
			{
				return "";
			}
			//check if directory created
			if(!Directory.Exists(reqFolder))
			{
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
        string reqFolder = HostingEnvironment.MapPath(DataCommon.EndUserAttachfolder + strEuser);
        try
        {
            // Two checks: the end-user name must stay under the end-user root, and the file must
            // stay under that user's folder. The folder is created only after both pass.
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
    
	     public static string GetSiteFileFullPath(string strSite, string strFile)
    {
        string reqFolder = HostingEnvironment.MapPath(DataCommon.SiteAttachfolder + strSite);
        try
        {
            // The same two checks as for end users, against the site attachment root.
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
        dcol.ReadOnly = true;
        dcol.Unique = false;
        dtbl.Columns.Add(dcol);

        ds.Tables.Add(dtbl);

        DataRow drow;

        // MapPath runs before the numeric check and outside the try, so an id that MapPath rejects
        // throws to the caller instead of returning an empty set.
        string fullPath = HostingEnvironment.MapPath(DataCommon.AttachFolder + strReqId);
        try
        {
            // A non-numeric id returns the empty Attachment table instead of null, so a caller
            // binding to it still gets its two columns.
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

                    // The date is stored as text in the server's current culture, so it sorts as a
                    // string, not as a date.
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
            // An unknown or out-of-root name gives the empty table, not an error.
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
    /// Turns a minute count into hours. With "decimal" the result has two places: 90 gives "1.50".
    /// Any other format gives "1hr 30m". Negative input becomes 0 and non-numeric input gives "".
    /// Fractions of a minute are cut off in the hour and minute form.
    /// </summary>
    public static string Mins2Time(string strMins, string strDispFormat)
    {
        if (!LayUtil.IsNumeric(strMins))
        {
            return "";
        }
   
        string strOutput = "";
        float iMins = float.Parse(strMins);
        if (iMins < 0.0)
        {
            iMins = 0;
        }
        if (strDispFormat == "decimal")
        {
            strOutput = (iMins / 60).ToString("F2");
        }
        else
        {
            // The cast binds before the division, so this is whole-number division: 125.7 minutes
            // gives 2 hours, and 125 % 60 gives 5 minutes.
            int iHour = (int)iMins / 60;
            int iMin = (int)iMins % 60;
            strOutput = iHour.ToString() + "hr " + iMin.ToString() + "m";
        }

        return strOutput;
    }
    /// <summary>
    /// Reverses Mins2Time. A plain number is taken as hours: "1.5" gives "90", with any fraction of
    /// a minute dropped. Otherwise it reads the "1hr 30m" form. A part that is missing or not
    /// numeric counts as 0, and "" gives "".
    /// </summary>
    public static string Time2Mins(string strTime)
    {
        if (strTime == "")
        {
            return "";
        }
        else if (LayUtil.IsNumeric(strTime))
        {
            double dHr = double.Parse(strTime);
            int iMin = (int)(dHr * 60);
            return iMin.ToString();
        }
        else
        {
            int iHour = 0;
            string strReqTimeHr;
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
                    // Skips the two characters after "h", which are "r" and the space in "1hr
                    // 30m". Input written another way, such as "1h30m", loses its first minute
                    // digit.
                    strReqTimeMin = strTime.Substring(iHrPos + 2, iMinPos - iHrPos - 2);
                }

                if (LayUtil.IsNumeric(strReqTimeMin))
                {
                    iMin = int.Parse(strReqTimeMin);
                }
            }

            return ((iHour * 60) + iMin).ToString();
        }
    }

    /// <summary>
    /// Returns the first period in list order that holds dt, or null if none does. Both ends are
    /// inclusive. A period flagged bEndNull has no end date and holds every time from its start
    /// onward.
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
    /// True when the period overlaps the open range dtBegin to dtEnd. The compares are strict, so a
    /// period that only touches either end does not count. sp.dtEnd is read even when the period is
    /// open-ended.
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
    /// Looks only at the last entry, so the list must have the open-ended period last. Returns true
    /// when dt is at or after the start of that open-ended period.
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

    public static DataSet Getchgstatus()
    {
        return LayUtilDA.GetDSSQL("SELECT *from [status] where sys_changestatus<>'off'");
    }

    public static DataSet GetRequestdata()
    {
        // Returns only requests whose status id is 2.
        return LayUtilDA.GetDSSQL("SELECT *from request where sys_requeststatus=2");
    }
    public static bool UpdResolveddDate(string reqId, DateTime dtcurstdate)
    {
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
        SqlCommand cmd = new SqlCommand();

        // Sets the request to status 0 and stamps the close date. It clears
        // sys_currentstatus_date, which is not the sys_currentstatusdate column that
        // UpdResolveddDate writes.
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
    /// Finds the due time: walks forward from strFrom until ts minutes of non-suspended time have
    /// been used. Each pass adds the remaining span, then subtracts only the minutes GetReqDuration
    /// counts inside that window, so time spent in suspension stays owed and pushes the end later.
    /// Returns "" when strFrom does not parse or the walk lands in an open-ended final suspension.
    /// Example: 60 minutes from 09:00 with a suspension 09:30 to 10:00; if GetReqDuration counts 30
    /// minutes for 09:00 to 10:00, the next pass covers 10:00 to 10:30 and the result is 10:30.
    /// </summary>
    public static string GetDurationTime(string strFrom, TimeSpan ts, List<SusPeriod> list)
	{
	    DateTime dtStart;
        try
        {
            dtStart = DateTime.Parse(strFrom);
        }
        catch
        {
            return "";
        }

        DateTime dtNow = dtStart;
		DateTime dtEnd  = dtStart;
		TimeSpan span;
		// The loop ends only when ts drops to zero or below. If a pass counts no minutes outside
		// an open-ended suspension, ts never shrinks, so the DTInLastNull check below is what
		// stops the loop.
		while (ts.TotalMinutes>0)
		{
            dtEnd = dtNow + ts;
		    // The cast to int drops any fraction of a minute from each pass. A timespan that is
		    // not a whole number of minutes can leave a small remainder, which costs one more
		    // pass.
		    span = new TimeSpan(0,(int)GetReqDuration(dtNow, dtEnd, list),0);
            ts = ts - span;
		    dtNow = dtEnd;
		    // Once the end falls inside the last suspension with no end date, no due time can be
		    // reached, so "" is returned instead of a date.
		    if (DTInLastNull(dtEnd, list))
		    {
			    return "";
		    }
		}
		return dtEnd.ToString();
	}
    
    public static DataSet GetActionById (string strActionId)
    {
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
        SqlCommand cmd = new SqlCommand();

        // Stores both durations, marks the task complete with status 1, and stamps the completion
        // date.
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
        SqlCommand cmd = new SqlCommand();

        // Returns the tasks that depend on strActionId, not the ones it depends on.
        cmd.CommandText = "SELECT * FROM [actiondepend] WHERE sys_actiondependson_id=@strActionId";
        cmd.CommandType = CommandType.Text;

        SqlParameter myPara = new SqlParameter();
        myPara.ParameterName = "@strActionId";
        myPara.Direction = ParameterDirection.Input;
        myPara.Value = strActionId;
        cmd.Parameters.Add(myPara);

        return LayUtilDA.GetDSCMD(cmd);
    }
}
