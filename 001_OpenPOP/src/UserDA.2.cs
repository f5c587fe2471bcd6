using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.DirectoryServices;

/// <summary>
/// Summary description for UserDA
/// </summary>
public partial class UserDA
{
    #region sites and streets part

    /// <summary>
    /// GetCompAndSitesByInputval
    /// </summary>
    /// <param name="strSiteInputval"></param>
    /// <param name="strCompanyInputval"></param>
    /// <returns></returns>
    public static DataSet GetCompAndSitesByInputval(string strSiteInputval, string strCompanyInputval)
    {
        // Site ids are matched as "company/site", so a company filter is written as a prefix
        // ending in "/". Only the first branch, with both inputs empty, caps the result at 100
        // rows.
        SqlCommand cmd = new SqlCommand();
        // Both empty: the site pattern becomes "%%", which matches every row, so the OR returns
        // the first 100 sites overall.
        if (strSiteInputval == "" && strCompanyInputval == "")
        {
            cmd.CommandText = "SELECT Top 100 sys_siteid,sys_company_id FROM site " +
                              "WHERE [sys_siteid] like @strSiteInputval OR " +
                              "[sys_company_id] like @strCompanyInputval ORDER BY sys_siteid";
        }
        else if (strSiteInputval != "" && strCompanyInputval != "" &&
                 strCompanyInputval != "0")
        {
            cmd.CommandText = "SELECT sys_siteid,sys_company_id FROM site " +
                              "WHERE [sys_siteid] like @strSiteInputval AND " +
                              "[sys_company_id] like @strCompanyInputval ORDER BY sys_siteid";
        }
        else if (strSiteInputval != "" && strCompanyInputval == "0")
        {
            cmd.CommandText = "SELECT sys_siteid,sys_company_id FROM site " +
                              "WHERE [sys_siteid] like @strSiteInputval OR " +
                              "[sys_company_id] like @strCompanyInputval ORDER BY sys_siteid";
        }
        else
        {
            cmd.CommandText = "SELECT sys_siteid,sys_company_id FROM site " +
                              "WHERE [sys_siteid] like @strSiteInputval OR " +
                              "[sys_company_id] like @strCompanyInputval ORDER BY sys_siteid";
        }

        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteInputval";
        param.Direction = ParameterDirection.Input;
        // The site pattern chosen here has to agree with the query branch picked above. Changing
        // one set of conditions without the other changes which rows match.
        if (strSiteInputval == "" && strCompanyInputval == "")
        {
            param.Value = "%" + strSiteInputval + "%";
        }
        else if (strSiteInputval != "" && strCompanyInputval != "")
        {
            if (strCompanyInputval != "0")
            {
                // Company "ACME" and site "North" give "ACME/%North%": ids that start with "ACME/"
                // and contain "North" after the slash.
                param.Value = strCompanyInputval + "/%" + strSiteInputval + "%";
            }
            else
            {
                param.Value = "%" + strSiteInputval + "%";
            }
        }
        else if (strSiteInputval == "" && strCompanyInputval != "" &&
                 strCompanyInputval != "0")
        {
            param.Value = strSiteInputval;
        }
        else
        {
            // Site given and company empty: "%/%North%" matches any company's site whose part
            // after a "/" contains the text.
            param.Value = "%/%" + strSiteInputval + "%";
        }
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strCompanyInputval";
        param.Direction = ParameterDirection.Input;
        // "0" and "" both reach the company parameter as an empty string. An empty pattern matches
        // only empty company ids, so these cases filter on the site alone.
        if (strCompanyInputval != "0")
        {
            param.Value = strCompanyInputval;
        }
        else if (strCompanyInputval == "0")
        {
            param.Value = "";
        }
        else if (strCompanyInputval == "")
        {
            param.Value = "%";
        }
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// GetSitesByInputval
    /// </summary>
    /// <param name="strSiteInputval"></param>
    /// <returns></returns>
    public static DataSet GetSitesByInputval(string strSiteInputval)
    {
        SqlCommand cmd = new SqlCommand();
        if (strSiteInputval == "")
        {
            cmd.CommandText = "SELECT Top 100 sys_siteid FROM site WHERE [sys_siteid] like @strSiteInputval ORDER BY sys_siteid";
        }
        else
        {
            cmd.CommandText = "SELECT sys_siteid FROM site WHERE [sys_siteid] like @strSiteInputval ORDER BY sys_siteid";
        }
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteInputval";
        param.Direction = ParameterDirection.Input;
        param.Value = "%" + strSiteInputval + "%";
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Prefix search for the initial load. The site text matches only at the start of the id, and
    /// "0" as the company means any company.
    /// </summary>
    public static DataSet GetComSitesByInputvalLoad(string strSiteInputval, string strCompanyInputval)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT Top 100 sys_siteid,sys_company_id FROM site WHERE [sys_siteid] like @strSiteInputval Or [sys_company_id] like @strCompanyInputval ORDER BY sys_siteid";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteInputval";
        param.Direction = ParameterDirection.Input;
        // A trailing "%" only, so "Nor" matches "North..." but not "ANorth".
        param.Value = strSiteInputval + "%";
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strCompanyInputval";
        param.Direction = ParameterDirection.Input;
        if (strCompanyInputval != "0")
        {
            param.Value = strCompanyInputval + "%";
        }
        else
        {
            param.Value = "%";
        }
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Prefix match on the site id, with no row cap. An empty input returns every site.
    /// </summary>
    public static DataSet GetSitesByInputvalLoad(string strSiteInputval)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT sys_siteid FROM site WHERE [sys_siteid] like @strSiteInputval ORDER BY sys_siteid";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteInputval";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteInputval + "%";
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// GetCompanySites
    /// </summary>
    /// <param name="strCompany"></param>
    /// <returns></returns>
    public static DataSet GetCompanySites(string strCompany)
    {
        if (strCompany == "" || strCompany == "0" || strCompany == "All")
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_siteid FROM site ORDER BY sys_siteid";
            cmd.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(cmd);
        }
        else
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_siteid FROM site WHERE [sys_siteid] like @strCompany ORDER BY sys_siteid";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strCompany";
            param.Direction = ParameterDirection.Input;
            // "ACME" becomes "ACME/%", so "ACMEX/..." is not included.
            param.Value = strCompany + "/%";
            cmd.Parameters.Add(param);
            return LayUtilDA.GetDSCMD(cmd);
        }
    }

    /// <summary>
    /// Number of sites under the company, with the same "", "0" and "All" meaning as
    /// GetCompanySites. It returns 0 when the lookup yields no rows or no table.
    /// </summary>
    public static int GetComDepSite(string strCompany)
    {
        DataSet ds = GetCompanySites(strCompany);
        if((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return ds.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Number of departments (eclient rows) under the company. It returns 0 when nothing is found.
    /// </summary>
    public static int GetComDepDept(string strCompany)
    {
        DataSet ds = GetComDepts(strCompany);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return ds.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// GetComLdaps
    /// </summary>
    /// <param name="strCompany"></param>
    /// <returns></returns>
    public static DataSet GetComLdaps(string strCompany)
    {
        // An empty company returns null instead of querying. Callers must handle null; GetComLdap
        // turns it into 0.
        if (strCompany == "")
        {
            return null;
        }
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM [directory] WHERE sys_company_id=@strCompany";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strCompany";
        param.Direction = ParameterDirection.Input;
        param.Value = strCompany;
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Count of directory settings rows for the company. It is 0 for an empty company or no rows.
    /// </summary>
    public static int GetComLdap(string strCompany)
    {
        DataSet ds = GetComLdaps(strCompany);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return ds.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// GetComDepts
    /// </summary>
    /// <param name="strCompany"></param>
    /// <returns></returns>
    public static DataSet GetComDepts(string strCompany)
    {
        if (strCompany == "" || strCompany == "0" || strCompany == "All")
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_eclient_id FROM eclient ORDER BY sys_eclient_id";
            cmd.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(cmd);
        }
        else
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_eclient_id FROM eclient WHERE [sys_eclient_id] like @strCompany ORDER BY sys_eclient_id";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strCompany";
            param.Direction = ParameterDirection.Input;
            param.Value = strCompany + "/%";
            cmd.Parameters.Add(param);
            return LayUtilDA.GetDSCMD(cmd);
        }
    }

    /// <summary>
    /// GetSites
    /// </summary>
    /// <returns></returns>
    public static DataSet GetSites(string strSite)
    {
        if (strSite == "" || strSite == "0" || strSite == "All")
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_siteid FROM [site] ORDER BY sys_siteid";
            cmd.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(cmd);
        }
        else
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_siteid FROM [site] WHERE [sys_company_id] =@strCompany ORDER BY sys_company_id";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strCompany";
            param.Direction = ParameterDirection.Input;
            param.Value = strSite;
            cmd.Parameters.Add(param);
            return LayUtilDA.GetDSCMD(cmd);
        }
    }

    /// <summary>
    /// Sites linked to the user through analsite. With a company given, the result is also limited
    /// to ids starting with "company/".
    /// </summary>
    public static DataSet GetUserComSites(string strCompany, string strUser)
    {
        SqlCommand cmd;
        // "" and "0" mean no company filter. Only @strUser is bound in that case, which matches
        // the only parameter the query uses.
        if (strCompany == "" || strCompany == "0")
        {
            cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_siteid FROM site " + 
                              "WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) " + 
                              "ORDER BY sys_siteid";
            cmd.CommandType = CommandType.Text;
        }
        else 
        {
            cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_siteid FROM site " +
                              "WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) " +
                              "AND [sys_siteid] like @strCompany ORDER BY sys_siteid";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strCompany";
            param.Direction = ParameterDirection.Input;
            param.Value = strCompany + "/%";
            cmd.Parameters.Add(param);
        }
        // The user parameter is added after the branch because both query forms use it.
        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        cmd.Parameters.Add(param1);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Every site linked to the user through analsite, with no company filter.
    /// </summary>
    public static DataSet GetUserComSites(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT sys_siteid FROM site " +
                          "WHERE sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) " +
                          "ORDER BY sys_siteid";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// GetSitesById
    /// </summary>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static DataSet GetSitesById(string strSiteId)
    {
        // An empty id returns null, so CheckExistSiteById("") is false without reaching the
        // database.
        if (strSiteId == "")
        {
            return null;
        }
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM site WHERE [sys_siteid]=@sys_siteid ORDER BY sys_siteid";
        cmd.CommandType = CommandType.Text; 
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_siteid";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// CheckExistSiteById
    /// </summary>
    /// <param name="strSiteId"></param>
    /// <returns></returns>
    public static bool CheckExistSiteById(string strSiteId)
    {
        DataSet ds = GetSitesById(strSiteId);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when GetUserInfo returns at least one row. A null result or an empty table counts as
    /// absent.
    /// </summary>
    public static bool CheckExistUser(string strName)
    {
        DataSet ds = GetUserInfo(strName);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same rule as CheckExistUser, using GetEUserInfo.
    /// </summary>
    public static bool CheckExistEUser(string strName)
    {
        DataSet ds = GetEUserInfo(strName);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    /// <summary>
    /// GetDeptsById
    /// </summary>
    /// <param name="strDeptId"></param>
    /// <returns></returns>
    public static DataSet GetDeptsById(string strDeptId)
    {
        // An empty id returns every department. CheckExistDeptById("") is therefore true whenever
        // any eclient row exists.
        if (strDeptId == "")
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM eclient ORDER BY sys_eclient_id";
            cmd.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(cmd);
        }
        else
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM eclient WHERE [sys_eclient_id]=@sys_eclient_id";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eclient_id";
            param.Direction = ParameterDirection.Input;
            param.Value = strDeptId;
            cmd.Parameters.Add(param);
            return LayUtilDA.GetDSCMD(cmd);
        }
    }

    /// <summary>
    /// CheckExistDeptById
    /// </summary>
    /// <param name="strDeptId"></param>
    /// <returns></returns>
    public static bool CheckExistDeptById(string strDeptId)
    {
        // True if at least one row comes back. See GetDeptsById for the empty-id case.
        DataSet ds = GetDeptsById(strDeptId);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// AddUser2Grp
    /// </summary>
    /// <param name="strGrp"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool AddUser2Grp(string strGrp, string strUser)
    {
        // New memberships always start as non-default (sys_userdefault=0). SetUserDefGrp marks one
        // as default.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO useranalgroup(sys_analgroup,sys_username,sys_userdefault) values(@strGrp,@strUser,0)";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        // The result is whatever RunSqlCmd reports. Adding a membership that already exists
        // inserts a second row unless the table rejects it.
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// RmvUserFrmGrp
    /// </summary>
    /// <param name="strGrp"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool RmvUserFrmGrp(string strGrp, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM useranalgroup WHERE sys_analgroup=@strGrp AND sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// SetUserDefGrp
    /// </summary>
    /// <param name="strGrp"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool SetUserDefGrp(string strGrp, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        // Only sets the flag. Other memberships of the user keep theirs, so to keep a single
        // default call ClrUserDefGrp(strUser) first.
        cmd.CommandText = "UPDATE useranalgroup SET sys_userdefault=1 WHERE sys_analgroup=@strGrp AND sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        // SqlClient binds parameters by name, so the order in which they are added does not
        // matter.
        cmd.Parameters.AddWithValue("@strUser", strUser);
        cmd.Parameters.AddWithValue("@strGrp", strGrp);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// ClrUserDefGrp
    /// </summary>
    /// <param name="strGrp"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool ClrUserDefGrp(string strGrp, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "UPDATE useranalgroup SET sys_userdefault=0 WHERE sys_analgroup=@strGrp AND sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// ClrUserDefGrp
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool ClrUserDefGrp(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        // Clears the default flag on every group of the user, leaving no default until one is set
        // again.
        cmd.CommandText = "UPDATE useranalgroup SET sys_userdefault=0 WHERE sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@strUser", strUser);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// AddUser2CabGrp
    /// </summary>
    /// <param name="strGrp"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool AddUser2CabGrp(string strGrp, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        // Same shape as AddUser2Grp, for approval-board membership. Boards also start as
        // non-default.
        cmd.CommandText = "INSERT INTO usercab(sys_cab,sys_username,sys_userdefault) values(@strGrp,@strUser,0)";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// RmvUserFrmCabGrp
    /// </summary>
    /// <param name="strGrp"></param>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool RmvUserFrmCabGrp(string strGrp, string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM usercab WHERE sys_cab=@strGrp AND sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// AddReqClass2User
    /// </summary>
    /// <param name="strUser"></param>
    /// <param name="strReqClass"></param>
    /// <returns></returns>
    public static bool AddReqClass2User(string strUser, string strReqClass)
    {
        SqlCommand cmd = new SqlCommand();
        // No column list, so the values go in table column order: user first, then request class.
        // Reordering the table's columns breaks this insert.
        cmd.CommandText = "INSERT INTO userrequestclass values(@strUser,@strReqClass)";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = ParameterDirection.Input;
        param.Value = strReqClass;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// AddReqClass2NewUser
    /// </summary>
    /// <param name="strUser"></param>
    public static void AddReqClass2NewUser(string strUser)
    {
        // Gives the user every request class returned for new users. A null table means nothing is
        // added.
        DataTable dt = LibReqClassDA.GetReqClass2NewUser();
        if (dt == null)
        {
            return;
        }
        // The result of each insert is ignored. A failure on one class does not stop the rest.
        foreach (DataRow dr in dt.Rows)
        {
            AddReqClass2User(strUser, dr["sys_requestclass_id"].ToString());
        }
    }

    /// <summary>
    /// RmvReqClassFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <param name="strReqClass"></param>
    /// <returns></returns>
    public static bool RmvReqClassFrmUser(string strUser, string strReqClass)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM userrequestclass WHERE sys_username=@strUser AND sys_requestclass_id=@strReqClass";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = ParameterDirection.Input;
        param.Value = strReqClass;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// RmvAllReqClassFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool RmvAllReqClassFrmUser(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        // Removes all of the user's request classes. No rows is not treated specially.
        cmd.CommandText = "DELETE FROM userrequestclass WHERE sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// CpyReqClassFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <param name="strToUser"></param>
    /// <returns></returns>
    public static bool CpyReqClassFrmUser(string strUser, string strToUser)
    {
        // Copies the source user's request classes onto the target in one INSERT ... SELECT.
        // Existing rows of the target are kept, so call RmvAllReqClassFrmUser(strToUser) first to
        // replace them rather than add to them. A source with no rows inserts nothing.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO userrequestclass (sys_username, sys_requestclass_id) (SELECT " +
                          "@strToUser, sys_requestclass_id FROM userrequestclass WHERE sys_username=@strUser)";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        cmd.Parameters.AddWithValue("@strToUser", strToUser);
        return LayUtilDA.RunSqlCmd(cmd);
    }
    /// <summary>
    /// RmvAllSkillFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool RmvAllSkillFrmUser(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM userrequesttype WHERE sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// CpySkillFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <param name="strToUser"></param>
    /// <returns></returns>
    public static bool CpySkillFrmUser(string strUser, string strToUser)
    {
        // Same copy rule as CpyReqClassFrmUser, for skills (userrequesttype). Clear the target
        // first with RmvAllSkillFrmUser to avoid duplicates.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO userrequesttype (sys_username, sys_requesttype_id) (SELECT " +
                          "@strToUser, sys_requesttype_id FROM userrequesttype WHERE sys_username=@strUser)";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        cmd.Parameters.AddWithValue("@strToUser", strToUser);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// RmvAllGroupFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool RmvAllGroupFrmUser(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM useranalgroup WHERE sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// CpyGroupFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <param name="strToUser"></param>
    /// <returns></returns>
    public static bool CpyGroupFrmUser(string strUser, string strToUser)
    {
        // The copy keeps each row's sys_userdefault, so the target inherits the source's default
        // group as well. Clear the target with RmvAllGroupFrmUser first, or it may end up with two
        // defaults.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO useranalgroup (sys_username, sys_analgroup, sys_userdefault) (SELECT " +
                          "@strToUser, sys_analgroup, sys_userdefault FROM useranalgroup WHERE sys_username=@strUser)";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        cmd.Parameters.AddWithValue("@strToUser", strToUser);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// RmvAllSiteFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <returns></returns>
    public static bool RmvAllSiteFrmUser(string strUser)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "DELETE FROM analsite WHERE sys_username=@strUser";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// CpySiteFrmUser
    /// </summary>
    /// <param name="strUser"></param>
    /// <param name="strToUser"></param>
    /// <returns></returns>
    public static bool CpySiteFrmUser(string strUser, string strToUser)
    {
        // Copies site links. Clear the target with RmvAllSiteFrmUser first so the target holds
        // exactly the source's sites.
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "INSERT INTO analsite (sys_username, sys_siteid) (SELECT " +
                          "@strToUser, sys_siteid FROM analsite WHERE sys_username=@strUser)";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        cmd.Parameters.Add(param);
        cmd.Parameters.AddWithValue("@strToUser", strToUser);
        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// GetAnaGroupInfo
    /// </summary>
    /// <param name="strGrp"></param>
    /// <returns></returns>
    public static DataSet GetAnaGroupInfo(string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM analgroup WHERE [sys_analgroup]=@sys_analgroup";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_analgroup";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// GetCabGroupInfo
    /// </summary>
    /// <param name="strGrp"></param>
    /// <returns></returns>
    public static DataSet GetCabGroupInfo(string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM cab WHERE [sys_cab]=@sys_cab";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_cab";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// True when the support group row exists. Null or an empty table gives false.
    /// </summary>
    public static bool CheckExistAnaGrp(string strGrp)
    {
        DataSet ds = GetAnaGroupInfo(strGrp);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when the approval board row exists.
    /// </summary>
    public static bool CheckExistCabGrp(string strGrp)
    {
        DataSet ds = GetCabGroupInfo(strGrp);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// True when GetCompanyInfo returns a row.
    /// </summary>
    public static bool CheckExistCom(string strName)
    {
        DataSet ds = GetCompanyInfo(strName);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// True when GetUserUnAvlRSInfo returns a row for the name.
    /// </summary>
    public static bool CheckExistAbsType(string strName)
    {
        DataSet ds = GetUserUnAvlRSInfo(strName);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// CheckAnalGrpDependant
    /// </summary>
    /// <param name="strGrp"></param>
    /// <returns></returns>
    public static int CheckAnalGrpDependant(string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM request WHERE sys_assignedtoanalgroup=@sys_analgroup";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_analgroup";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return ds.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same count as CheckAnalGrpDependant, taken over problem records instead of requests.
    /// </summary>
    public static int PrbCheckAnalGrpDependant(string strGrp)
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "SELECT * FROM problem WHERE sys_assignedtoanalgroup=@sys_analgroup";
        cmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_analgroup";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        cmd.Parameters.Add(param);
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        if ((ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0))
        {
            return ds.Tables[0].Rows.Count;
        }
        else
        {
            return 0;
        }
    }
}
