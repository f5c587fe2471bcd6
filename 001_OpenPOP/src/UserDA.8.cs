using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;

public partial class UserDA
{

    /// <summary>
    /// Get the count of comments of a eUser
    /// </summary>
    /// <param name="strEUser"></param>
    /// <returns></returns>
    public static int GetEUserDepComm(string strEUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT sys_comment_id FROM [comments] WHERE sys_comment_euser=@strEUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strEUser";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strEUser;
        cmd.Parameters.Add(prm);

        DataSet strDS = LayUtilDA.GetDSCMD(cmd);
        // The number of matching rows is returned. A null or empty result gives 0.
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            return strDS.Tables[0].Rows.Count;
        }
        return 0; 
    }

    /// <summary>
    /// Delete endUserReqClass by eUser
    /// </summary>
    /// <param name="strEndUser"></param>
    /// <returns></returns>
    public static bool DelEndUserReqClass(string strEndUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM enduserrequestclass WHERE sys_eusername=@strEndUser";
        
        SqlParameter prm;
        
        prm = new SqlParameter();
        prm.ParameterName = "@strEndUser";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strEndUser;
        cmd.Parameters.Add(prm);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Delete comments by eUser
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    public static bool DelReqComments(string strName)
    {
        SqlCommand cmd = new SqlCommand();
        // Removes every comment by the end user. DelEndUser does not remove them.
        cmd.CommandText = "DELETE FROM [comments] WHERE sys_comment_euser=@strName";
        cmd.CommandType = CommandType.Text;
        
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strName";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strName;
        cmd.Parameters.Add(prm);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Move  comment from a euser to another euser.
    /// </summary>
    /// <param name="strtoEUser"></param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public static bool MoveCmttoanthEUser(string strtoEUser, string strName)
    {
        SqlCommand cmd = new SqlCommand();
        // Reassigns every comment of one end user to another. Run this before deleting the source
        // user if the comments must be kept.
        cmd.CommandText = "UPDATE [comments] SET sys_comment_euser =@strtoEUser WHERE sys_comment_euser=@strName";
        cmd.CommandType = CommandType.Text;
        
        SqlParameter prm;
        
        prm = new SqlParameter();
        prm.ParameterName = "@strtoEUser";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strtoEUser;
        cmd.Parameters.Add(prm);

        prm = new SqlParameter();
        prm.ParameterName = "@strName";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strName;
        cmd.Parameters.Add(prm);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Delete endUser by eUser
    /// </summary>
    /// <param name="strEndUser"></param>
    /// <returns></returns>
    public static bool DelEndUser(string strEndUser)
    {
        SqlCommand cmd = new SqlCommand();
        // Deletes only the euser row. Comments and request-class links are removed by their own
        // methods.
        cmd.CommandText = "DELETE FROM euser WHERE sys_eusername=@strEndUser";
        
        SqlParameter prm;
        
        prm = new SqlParameter();
        prm.ParameterName = "@strEndUser";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strEndUser;
        cmd.Parameters.Add(prm);

        return LayUtilDA.RunSqlCmd(cmd);

    }

    /// <summary>
    /// Get End user department request
    /// </summary>
    /// <param name="strEndUser"></param>
    /// <returns></returns>
    public static DataTable GetEndUserDepReq1(string strEndUser)
    {
        SqlCommand cmd = new SqlCommand();
        // The inner join on status drops requests whose status id has no status row.
        cmd.CommandText = @"SELECT sys_request_id, sys_status, sys_status_ID FROM [request] inner join [status] on sys_requeststatus = sys_status_ID WHERE sys_eusername=@strEndUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strEndUser";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strEndUser;
        cmd.Parameters.Add(prm);
        return LayUtilDA.GetDTCMD(cmd);

    }

    /// <summary>
    /// Get End user department change request
    /// </summary>
    /// <param name="strEndUser"></param>
    /// <returns></returns>
    public static DataTable GetEndUserDepChgReq1(string strEndUser)
    {
        SqlCommand cmd = new SqlCommand();
        // The inner join on status drops changes whose status id has no status row.
        cmd.CommandText = @"SELECT sys_change_id, sys_status, sys_status_ID FROM [change] inner join [status] on sys_change_status = sys_status_ID WHERE sys_eusername=@strEndUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strEndUser";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strEndUser;
        cmd.Parameters.Add(prm);

        return LayUtilDA.GetDTCMD(cmd);

    }

    /// <summary>
    /// Get the first part (company name) of a company_site composed fileld
    /// </summary>
    /// <param name="objSiteId"></param>
    /// <returns></returns>
    public static string GetComNameFrmSiteId(object objSiteId)
    {
        // The part before the first "/" is returned, e.g. "Acme/London" gives "Acme". With no "/",
        // an empty string is returned. A null argument throws.
        string strSiteId = objSiteId.ToString();
        if (strSiteId.IndexOf("/") == -1)
            return "";
        return strSiteId.Substring(0, strSiteId.IndexOf("/"));

    }

    /// <summary>
    /// Get the second part (site name) of a company_site composed fileld
    /// </summary>
    /// <param name="objSiteId"></param>
    /// <returns></returns>
    public static string GetSiteNameFrmSiteId(object objSiteId)
    {
        // The text after the first "/" is returned, e.g. "Acme/London" gives "London". With no
        // "/", the whole value is returned as the site name.
        string strSiteId = objSiteId.ToString();
        if (strSiteId.IndexOf("/") == -1)
            return strSiteId;
        return strSiteId.Substring(strSiteId.IndexOf("/") + 1);
    }

    /// <summary>
    /// Get the first part (company name) of a company_dept composed fileld
    /// </summary>
    /// <param name="objDeptId"></param>
    /// <returns></returns>
    public static string GetComNameFrmDeptId(object objDeptId)
    {
        // Same split rule as the site id: "Acme/Sales" gives "Acme", and with no "/" the result is
        // empty.
        string strDeptId = objDeptId.ToString();
        if (strDeptId.IndexOf("/") == -1)
            return "";
        return strDeptId.Substring(0, strDeptId.IndexOf("/"));

    }

    /// <summary>
    /// Get the second part (dept name) of a company_dept composed fileld
    /// </summary>
    /// <param name="objDeptId"></param>
    /// <returns></returns>
    public static string GetDeptNameFrmDeptId(object objDeptId)
    {
        // "Acme/Sales" gives "Sales". With no "/", the whole value is returned.
        string strDeptId = objDeptId.ToString();
        if (strDeptId.IndexOf("/") == -1)
            return strDeptId;
        return strDeptId.Substring(strDeptId.IndexOf("/") + 1);
    }

    #region department

    #region company
    /// <summary>
    /// Add a new company
    /// </summary>
    /// <param name="strCompanyId"></param>
    /// <returns></returns>
    public static bool InsCompany(string strCompanyId)
    {

        // An empty id is rejected without querying. A null id is not caught here.
        if (strCompanyId == "")
            return false;
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO company(sys_company_id) VALUES(@sys_company_id)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@sys_company_id", strCompanyId);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    #endregion company

    #region eclient
    /// <summary>
    /// Insert a new department or eclient
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strCom"></param>
    /// <returns></returns>
    public static bool InsDept(string strName, string strCom)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = @"INSERT INTO eclient(sys_eclient_id, sys_company_id) VALUES(@strName, @strCom)";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strName";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strName;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strCom";
        prm.Direction = ParameterDirection.Input;
        // An empty company is stored as NULL instead of an empty string.
        if (strCom != "")
            prm.Value = strCom;
        else
            prm.Value = DBNull.Value;
        cmd.Parameters.Add(prm);

        return LayUtilDA.RunSqlCmd(cmd);

    }
    #endregion eclient

    #region site

    /// <summary>
    /// insert a new site
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strCom"></param>
    /// <returns></returns>
    public static bool InsSite(string strName, string strCom)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = @"INSERT INTO site(sys_siteid,sys_company_id) VALUES(@strName, @strCom)";
        cmd.CommandType = CommandType.Text;

        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strName";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strName;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strCom";
        prm.Direction = ParameterDirection.Input;
        // An empty company is stored as NULL instead of an empty string.
        if (strCom != "")
            prm.Value = strCom;
        else
            prm.Value = DBNull.Value;
        cmd.Parameters.Add(prm);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    #endregion site

    #endregion department

    #region Administration Auto Assigment

    #region Priority

    /// <summary>
    /// Has site by priority
    /// </summary>
    /// <param name="strPriorityId"></param>
    /// <returns></returns>
    public static DataSet GetPrioritySites(string strPriorityId)
    {
        SqlCommand cmd = new SqlCommand();
        // Returns one row per site where the priority is available. Having no rows means no site
        // is configured.
        cmd.CommandText = @"SELECT sys_priority_id, sys_siteid FROM [priorityavail] WHERE sys_priority_id=@strPriorityId";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strPriorityId";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strPriorityId;
        cmd.Parameters.Add(prm);

        return LayUtilDA.GetDSCMD(cmd);
    }

    #endregion Priority

    #region Analyst Group

    /// <summary>
    /// Get Analyst group and Select Analyst group
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static DataSet GetAnalGrp_SelGrp(string strUser, string strCross, string strConstraitSite,string strSite)
    {

        SqlCommand cmd = new SqlCommand();
       
        cmd.CommandType = CommandType.Text;
        // Picks one of four queries from the cross-site flag and the site constraint. In every
        // case except the first, groups flagged sys_crosssiteassignto = 1 are always included. Any
        // strConstraitSite value other than the exact string "true" counts as unconstrained.
        if (strCross == "0" && strConstraitSite != "true")
        {
            cmd.CommandText = @"SELECT * FROM analgroup ORDER BY sys_analgroup";
        }

        else if (strCross != "0" && strConstraitSite != "true")
        {
            // Limits the list to groups at sites the given user belongs to.
            cmd.CommandText = @"SELECT * FROM analgroup WHERE (sys_analgroup IN 
(SELECT sys_analgroup FROM analgroupsite WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @strUser))) 
OR sys_crosssiteassignto = 1 ORDER BY sys_analgroup";
        }
        else if (strCross == "0" && strConstraitSite == "true")
        {
            // Limits the list to groups at the one given site.
            cmd.CommandText = @"SELECT * FROM analgroup WHERE (sys_analgroup IN 
(SELECT sys_analgroup FROM analgroupsite WHERE sys_siteid=@strSite)) 
OR sys_crosssiteassignto = 1 ORDER BY sys_analgroup";
        }
        else
        {
            // Limits the list to groups at the given site, and only if the user also belongs to
            // that site.
            cmd.CommandText = @"SELECT * FROM analgroup WHERE (sys_analgroup IN 
(SELECT sys_analgroup FROM analgroupsite WHERE sys_siteid=@strSite AND sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username = @strUser))) 
OR sys_crosssiteassignto = 1 ORDER BY sys_analgroup";
        }
        // Both parameters are always added, even when the chosen query does not use them. Null is
        // sent as an empty string, so no parameter is left without a value.
        cmd.Parameters.AddWithValue("@strUser", strUser ?? "");
        cmd.Parameters.AddWithValue("@strSite", strSite ?? "");

        return LayUtilDA.GetDSCMD(cmd);
    }

    #endregion Analyst Group

    #region suggested user
    /// <summary>
    /// Get Suggested user of the request type for a site
    /// </summary>
    /// <param name="strReqType"></param>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static string GetReqTypeSuggestedUserSiteRes(string strReqType, string strSiteId)
    {
        SqlCommand cmd = new SqlCommand();
        // Suggests the least-loaded analyst for a request type at a site. The analyst must be
        // linked to the request type, assigned to the site, have auto-assign on and not be
        // disabled. The analyst's open load counts only requests whose status has sys_suspend
        // other than 2. Ties in load come back in no fixed order.
        cmd.CommandText = @"SELECT userrequesttype.sys_requesttype_id, analsite.sys_siteid, [user].sys_username, 
[user].sys_assign, [user].sys_autoassign, (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id
FROM (([user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto) RIGHT JOIN userrequesttype 
ON [user].sys_username = userrequesttype.sys_username) LEFT JOIN analsite ON [user].sys_username =
analsite.sys_username GROUP BY userrequesttype.sys_requesttype_id, analsite.sys_siteid, [user].sys_username, 
[user].sys_assign, [user].sys_autoassign, [user].sys_disabled
HAVING (userrequesttype.sys_requesttype_id =@strReqType
AND analsite.sys_siteid =@strSiteId AND [user].sys_autoassign = 1 
AND [user].sys_disabled = 0)
AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username
AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1)
AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 
ORDER BY (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2)));";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strReqType";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strReqType;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strSiteId";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strSiteId;
        cmd.Parameters.Add(prm);
        DataSet strDS = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            // The first row is the lowest load because of the ORDER BY. An empty string means no
            // analyst qualified, and callers must handle that.
            strReturn = strDS.Tables[0].Rows[0]["sys_username"].ToString();
        }
        return strReturn;

    }

    /// <summary>
    /// Get Suggested user of the request type
    /// </summary>
    /// <param name="strReqType"></param>
    /// <returns></returns>
    public static string GetReqTypeSuggestedUser(string strReqType)
    {
        SqlCommand cmd = new SqlCommand();
        // This is the same selection as the site version, without the site limit. Because of the
        // RIGHT JOIN, a userrequesttype row whose user is missing gives a NULL user. The HAVING
        // tests on autoassign and disabled then drop that row.
        cmd.CommandText = @"SELECT userrequesttype.sys_requesttype_id, [user].sys_username, 
[user].sys_assign, [user].sys_autoassign, (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id
FROM ([user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto) 
RIGHT JOIN userrequesttype ON [user].sys_username = userrequesttype.sys_username
GROUP BY userrequesttype.sys_requesttype_id, [user].sys_username, 
[user].sys_assign, [user].sys_autoassign, [user].sys_disabled
HAVING (userrequesttype.sys_requesttype_id =@strReqType
AND [user].sys_autoassign = 1 AND [user].sys_disabled = 0)
AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username
AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1)
AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 
ORDER BY (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2)));";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strReqType";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strReqType;
        cmd.Parameters.Add(prm);
        DataSet strDS = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            strReturn = strDS.Tables[0].Rows[0]["sys_username"].ToString();
        }
        return strReturn;

    }
    /// <summary>
    /// Get Suggested user for a site
    /// </summary>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static string GetLoadSuggestedUserSiteRes(string strSiteId)
    {
        SqlCommand cmd = new SqlCommand();
        // The INNER JOIN on analsite keeps only analysts assigned to some site. Here sys_assign
        // must be 1, as well as auto-assign on and not disabled.
        cmd.CommandText = @"SELECT [user].sys_username, [user].sys_assign, 
[user].sys_autoassign, analsite.sys_siteid, (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id
FROM ([user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto) 
INNER JOIN analsite ON [user].sys_username = analsite.sys_username
GROUP BY [user].sys_username, [user].sys_assign, 
[user].sys_autoassign, analsite.sys_siteid, [user].sys_disabled
HAVING ([user].sys_assign = 1 AND [user].sys_autoassign = 1 
AND [user].sys_disabled = 0 AND analsite.sys_siteid = @strSiteId)
AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username
AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1)
AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 
ORDER BY (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2)));";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strSiteId";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strSiteId;
        cmd.Parameters.Add(prm);
        DataSet strDS = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            strReturn = strDS.Tables[0].Rows[0]["sys_username"].ToString();
        }
        return strReturn;

    }

    /// <summary>
    /// Get Suggested user
    /// </summary>
    /// <returns></returns>
    public static string GetLoadSuggestedUser()
    {
        // This is the global fallback: the least-loaded analyst of all who can be assigned and are
        // not absent now, with no request type or site limit.
        DataSet strDS = LayUtilDA.GetDSSQL(@"SELECT [user].sys_username, [user].sys_assign, 
[user].sys_autoassign, (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2))) AS CountOfsys_request_id
FROM [user] LEFT JOIN request ON [user].sys_username = request.sys_assignedto 
GROUP BY [user].sys_username, [user].sys_assign, 
[user].sys_autoassign, [user].sys_disabled
HAVING ([user].sys_assign = 1 AND [user].sys_autoassign = 1 
AND [user].sys_disabled = 0)
AND (SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username
AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1)
AND (GETDATE() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) = 0 
ORDER BY (SELECT Count(sys_request_id) FROM request WHERE 
sys_assignedto = [user].sys_username AND (sys_requeststatus IN 
(SELECT sys_status_ID FROM status WHERE sys_suspend<>2)));");
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            strReturn = strDS.Tables[0].Rows[0]["sys_username"].ToString();
        }
        return strReturn;

    }
    #endregion suggested user

    #region suggested group

    /// <summary>
    /// Get Suggested group of the request type
    /// </summary>
    /// <param name="strReqType"></param>
    /// <returns></returns>
    public static string GetReqTypeSuggestedGrp(string strReqType)
    {
        SqlCommand cmd = new SqlCommand();
        // Suggests the group with the fewest requests for a request type. Unlike the user lookups,
        // the count includes requests in every status. A group with no requests counts 0 through
        // the LEFT JOIN, so it ranks first.
        cmd.CommandText = @"SELECT requesttypeanalgroup.sys_requesttype_id, analgroup.sys_analgroup, COUNT(request.sys_request_id)
FROM (analgroup LEFT JOIN request ON analgroup.sys_analgroup = request.sys_assignedtoanalgroup) 
RIGHT JOIN requesttypeanalgroup ON analgroup.sys_analgroup = requesttypeanalgroup.sys_analgroup 
GROUP BY requesttypeanalgroup.sys_requesttype_id, analgroup.sys_analgroup
HAVING (((requesttypeanalgroup.sys_requesttype_id)=@strReqType))
ORDER BY COUNT(request.sys_request_id)";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strReqType";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strReqType;
        cmd.Parameters.Add(prm);
        DataSet strDS = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            strReturn = strDS.Tables[0].Rows[0]["sys_analgroup"].ToString();
        }
        return strReturn;

    }
    /// <summary>
    /// Get Suggested group of the request type for a site
    /// </summary>
    /// <param name="strReqType"></param>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static string GetReqTypeSuggestedGrpSiteRes(string strReqType, string strSiteId)
    {
        SqlCommand cmd = new SqlCommand();
        // A group linked to several sites gets one row per site. The HAVING then keeps only the
        // requested site.
        cmd.CommandText = @"SELECT requesttypeanalgroup.sys_requesttype_id, analgroupsite.sys_siteid, analgroup.sys_analgroup, COUNT(request.sys_request_id)
FROM (analgroup LEFT JOIN request ON analgroup.sys_analgroup = request.sys_assignedtoanalgroup) 
RIGHT JOIN requesttypeanalgroup ON analgroup.sys_analgroup = requesttypeanalgroup.sys_analgroup
LEFT JOIN analgroupsite ON analgroup.sys_analgroup=analgroupsite.sys_analgroup 
GROUP BY requesttypeanalgroup.sys_requesttype_id, analgroupsite.sys_siteid, analgroup.sys_analgroup
HAVING (requesttypeanalgroup.sys_requesttype_id=@strReqType 
AND analgroupsite.sys_siteid=@strSiteId)
ORDER BY COUNT(request.sys_request_id)";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strReqType";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strReqType;
        cmd.Parameters.Add(prm);
        cmd.Parameters.AddWithValue("@strSiteId", strSiteId);
        DataSet strDS = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            strReturn = strDS.Tables[0].Rows[0]["sys_analgroup"].ToString();
        }
        return strReturn;

    }


    /// <summary>
    /// Get Suggested group
    /// </summary>
    /// <returns></returns>
    public static string GetLoadSuggestedGrp()
    {
        // Group load here is the total of all requests ever assigned to the group, with no status
        // filter.
        DataSet strDS = LayUtilDA.GetDSSQL(@"SELECT analgroup.sys_analgroup, Count(request.sys_request_id) AS CountOfsys_request_id
FROM analgroup LEFT JOIN request ON analgroup.sys_analgroup = request.sys_assignedtoanalgroup
GROUP BY analgroup.sys_analgroup
ORDER BY Count(request.sys_request_id)");
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            strReturn = strDS.Tables[0].Rows[0]["sys_analgroup"].ToString();
        }
        return strReturn;

    }

    /// <summary>
    /// Get Suggested group for a site
    /// </summary>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static string GetLoadSuggestedGrpSiteRes(string strSiteId)
    {
        SqlCommand cmd = new SqlCommand();
        // Site-limited group lookup. A group with no analgroupsite row has a NULL site, so the
        // HAVING drops it.
        cmd.CommandText = @"SELECT analgroupsite.sys_siteid, analgroup.sys_analgroup, Count(request.sys_request_id) AS CountOfsys_request_id
FROM analgroup LEFT JOIN request ON analgroup.sys_analgroup = request.sys_assignedtoanalgroup
LEFT JOIN analgroupsite ON analgroup.sys_analgroup=analgroupsite.sys_analgroup 
GROUP BY analgroupsite.sys_siteid, analgroup.sys_analgroup
HAVING analgroupsite.sys_siteid=@strSiteId
ORDER BY Count(request.sys_request_id)";
        cmd.CommandType = CommandType.Text;

        cmd.Parameters.AddWithValue("@strSiteId", strSiteId);
        DataSet strDS = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (strDS != null && strDS.Tables.Count > 0 && strDS.Tables[0].Rows.Count > 0)
        {
            strReturn = strDS.Tables[0].Rows[0]["sys_analgroup"].ToString();
        }
        return strReturn;

    }

    #endregion suggested group

    #endregion Administration Auto Assigment

    #region user home
    /// <summary>
    /// Update user Home page infomation
    /// </summary>
    /// <param name="strUser"></param>
    /// <param name="strRefresh"></param>
    /// <param name="strHome"></param>
    /// <param name="strReqHome"></param>
    /// <param name="strProblemHome"></param>
    /// <param name="strChgHome"></param>
    /// <param name="strdtformat"></param>
    /// <param name="strActionHome"></param>
    /// <returns></returns>
    public static bool UpdUserHome(string strUser, string strRefresh, string strHome, string strReqHome,
        string strProblemHome, string strChgHome, string strdtformat, string strActionHome)
    {
        SqlCommand cmd = new SqlCommand();
        // All seven settings are overwritten together, so callers must pass the current value for
        // any field they are not changing. An unknown user name updates no rows.
        cmd.CommandText = @"UPDATE [user] SET sys_autorefresh=@strRefresh, sys_home=@strHome,sys_reqhome=@strReqHome, 
sys_problemhome=@strProblemHome,sys_chghome=@strChgHome,sys_dateformat=@strdtformat, sys_actionhome=@strActionHome
            WHERE sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strUser";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strUser;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strRefresh";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strRefresh;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strHome";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strHome;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strReqHome";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strReqHome;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strProblemHome";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strProblemHome;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strChgHome";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strChgHome;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strdtformat";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strdtformat;
        cmd.Parameters.Add(prm);
        prm = new SqlParameter();
        prm.ParameterName = "@strActionHome";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strActionHome;
        cmd.Parameters.Add(prm);

        return LayUtilDA.RunSqlCmd(cmd);

    }
    #endregion user home

    #region Group email

    /// <summary>
    /// Get the users of a Analyst group including their absence infomation
    /// </summary>
    /// <param name="strGrp"></param>
    /// <returns></returns>
    public static DataSet GetGrpUserMail(string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        // Absence is the count of current absences of status type 1. Callers can use it to skip
        // absent members. Users who block group mail or are disabled are left out.
        cmd.CommandText = @"SELECT useranalgroup.sys_analgroup, [user].sys_username, [user].sys_email,(SELECT count(sys_userunavail_id) FROM userunavail WHERE userunavail.sys_username = [user].sys_username AND [userunavail].sys_status_id IN (SELECT sys_status_id FROM [userunavailstatus] WHERE sys_status_type=1) AND (getdate() BETWEEN sys_userunavail_startdatetime AND sys_userunavail_enddatetime)) AS [Absence]
FROM [user] INNER JOIN (analgroup INNER JOIN useranalgroup ON analgroup.sys_analgroup = useranalgroup.sys_analgroup) ON [user].sys_username = useranalgroup.sys_username
WHERE sys_blockgroupemail = 0 AND [user].sys_disabled <>1 AND useranalgroup.sys_analgroup=@strGrp";
        cmd.CommandType = CommandType.Text;
        SqlParameter prm;
        prm = new SqlParameter();
        prm.ParameterName = "@strGrp";
        prm.Direction = ParameterDirection.Input;
        prm.Value = strGrp;
        cmd.Parameters.Add(prm);
        return LayUtilDA.GetDSCMD(cmd);

    }

    #endregion Group email

}
