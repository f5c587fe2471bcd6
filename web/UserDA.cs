using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.DirectoryServices;
using System.Linq;
using System.Web.Hosting;
using System.Xml;
using Independentsoft.Webdav.Exchange;
using System.Data.OleDb;
using System.Collections;
using Telerik.Web.UI;


public partial class UserDA
{
    public UserDA()
    {
    }

    public static DataSet GetAnaGroup()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM analgroup"));
    }

    public static DataSet Getstatus()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM [status]"));
    }
    public static DataSet Getstatus(String strstVal)
    {

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [status] WHERE [sys_status]= @sys_stValue";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter stValueName = new SqlParameter();
        stValueName.ParameterName = "@sys_stValue";
        stValueName.Direction = ParameterDirection.Input;
        stValueName.Value = strstVal;
        sqlCommand.Parameters.Add(stValueName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }
    //GetSetting value
    public static DataSet GetsettingVal()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM [status] WHERE [sys_status_value]= 'True' "));
    }
    public static DataSet GetsettingOwnerVal()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM [status] WHERE [sys_status_ownervalue]= 'True' "));
    }
    public static DataSet GetUsers()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM [user] ORDER BY sys_username"));
    }

    public static DataSet GetEnableUsers()
    {
        return (LayUtilDA.GetDSSQL("SELECT COUNT(*) FROM [user] WHERE sys_disabled IS NULL OR sys_disabled=0"));
    }

    public static DataSet GetEnableUserList()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM [user] WHERE sys_disabled IS NULL OR sys_disabled=0 ORDER BY sys_username"));
    }
    /// <summary>
    /// The filter is a contains match on forename, space, surname. For example, "ann" matches
    /// "Joanne Smith". Under SQL Server's default null handling, a NULL forename or surname makes
    /// the whole name NULL, so that user never matches.
    /// </summary>
    public static DataSet GetEnableUserListWithNameFilter(string strFullName)
    {
        SqlCommand sql = new SqlCommand();
        sql.CommandText = "SELECT * FROM [user] WHERE (sys_disabled IS NULL OR sys_disabled=0) AND ((sys_forename + ' ' + sys_surname) LIKE @strFullName) ORDER BY sys_username";
        sql.CommandType = CommandType.Text;
        sql.Parameters.AddWithValue("@strFullName", "%" + strFullName + "%");

        return (LayUtilDA.GetDSCMD(sql));
    }

    public static DataSet GetEnableEUsers()
    {
        return (LayUtilDA.GetDSSQL("SELECT COUNT(*) FROM [euser] WHERE sys_disabled IS NULL OR sys_disabled=0"));
    }

    /// <summary>
    /// Returns 0 when the query gives no DataSet, no table or no row. Otherwise it parses the COUNT
    /// value. A user whose sys_disabled is NULL counts as enabled.
    /// </summary>
    public static int GetEnableUserCnt()
    {
        DataSet ds;
        ds = GetEnableUsers();

        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            return (int.Parse(ds.Tables[0].Rows[0][0].ToString()));

        return 0;
    }

    /// <summary>
    /// Same rule as GetEnableUserCnt, but applied to end users.
    /// </summary>
    public static int GetEnableEUserCnt()
    {
        DataSet ds;
        ds = GetEnableEUsers();

        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            return (int.Parse(ds.Tables[0].Rows[0][0].ToString()));

        return 0;
    }
    /// <summary>
    /// Selects only the user name column, so the inserted row needs just that one field. The
    /// "(All)" entry always sits at index 0, ahead of the sorted names, which suits a drop-down
    /// list.
    /// </summary>
    public static DataSet GetUsersWithAll()
    {
        DataSet ds = LayUtilDA.GetDSSQL("SELECT sys_username FROM [user] ORDER BY sys_username");

        DataRow dr = ds.Tables[0].NewRow();

        dr["sys_username"] = "(All)";

        ds.Tables[0].Rows.InsertAt(dr, 0);

        return ds;
    }

    public static DataSet GetUsersWithoutMe(String strName)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [user] WHERE [sys_username]<>@sys_username";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter uName = new SqlParameter();
        uName.ParameterName = "@sys_username";
        uName.Direction = ParameterDirection.Input;
        uName.Value = strName;
        sqlCommand.Parameters.Add(uName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    public static DataTable GetCompaniesID()
    {
        return LayUtilDA.GetDTSQL("SELECT sys_company_id FROM [company] order by sys_company_id asc");
    }
    public static DataSet GetCompanies()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM [company] order by sys_company_id asc"));
    }

    public static DataSet GetSitesOnly1()
    {
        // Strips everything up to and including the first '/' in each site id. For example,
        // "C1/Main" has length 7 and the slash at position 3, so Right takes 4 characters and
        // gives "Main". An id with no slash gets Charindex 0 and is returned whole.
        return (LayUtilDA.GetDSSQL("select Right(sys_siteid, LEN(sys_siteid)-Charindex('/', sys_siteid))as sys_siteid from [site]"));

    }
    public static DataSet GetSitesOnly(string strcomp)
    {
        SqlCommand sqlCommand = new SqlCommand();
        // Uses the same slash stripping as GetSitesOnly1, limited to one company. A null company
        // is sent as an empty string, so it matches only rows whose company id is empty.
        sqlCommand.CommandText = "select Right(sys_siteid, LEN(sys_siteid)-Charindex('/', sys_siteid))as sys_siteid from [site] where sys_company_id=@strcomp";
        sqlCommand.CommandType = CommandType.Text;
        sqlCommand.Parameters.AddWithValue("@strcomp", strcomp ?? "");

        return (LayUtilDA.GetDSCMD(sqlCommand));

    }
    public static DataSet GetSites()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM [site] order by sys_siteid asc"));

    }
    /// <summary>
    /// Returns at most one marked end user, the first by user name. The result is empty when
    /// nothing is marked.
    /// </summary>
    public static DataSet GetfirstAction()
    {
        return (LayUtilDA.GetDSSQL("select top 1 *from [euser] where sys_action=1 order by sys_eusername asc"));

    }
    //GET vAL from euser
    public static DataSet GetAction()
    {
        return (LayUtilDA.GetDSSQL("select * from [euser] where sys_action = 1"));

    }
    public static DataSet GetActionSite()
    {
        // Gives one row per site among the marked end users, with how many of them are at each
        // site. The count column has no name.
        return (LayUtilDA.GetDSSQL("select sys_siteid, count(sys_siteid) from [euser] where sys_action = 1 group by sys_siteid"));
    }
    /// <summary>
    /// Moves every end user currently marked with sys_action=1 to the given company and site. Site
    /// ids are stored as company, slash, site. For example, "C1" and "Main" are written as
    /// "C1/Main". The two parts are joined here, so callers pass the bare site name. Returns the
    /// result of RunSqlCmd.
    /// </summary>
    public static bool UpdateSite(String strComp, String strSite)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "UPDATE [euser] SET sys_company_id=@strComp , sys_siteid=@strSite WHERE sys_action=1";
        sqlCommand.CommandType = CommandType.Text;
        sqlCommand.Parameters.AddWithValue("@strComp", strComp ?? "");
        // The site value is built from strComp itself, not from the null-coalesced value used for
        // the company column.
        sqlCommand.Parameters.AddWithValue("@strSite", strComp + "/" + strSite);

        return (LayUtilDA.RunSqlCmd(sqlCommand));
    }

    /// <summary>
    /// Overwrites the full site id of the marked end users and leaves their company column
    /// unchanged. The caller must therefore pass an id that already carries the company prefix.
    /// </summary>
    public static bool UpdateSite( String strSite)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "UPDATE [euser] SET sys_siteid=@strSite WHERE sys_action=1";
        sqlCommand.CommandType = CommandType.Text;
        sqlCommand.Parameters.AddWithValue("@strSite", strSite ?? "");

        return (LayUtilDA.RunSqlCmd(sqlCommand));
    }


    /// <summary>
    /// Clears the selection mark on every end user. Run this after UpdateSite, not before, because
    /// both UpdateSite overloads only touch rows where sys_action is still 1.
    /// </summary>
    public static bool UpdateSelectedVal()
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "UPDATE [euser] SET sys_action=0 WHERE sys_action=1";
        sqlCommand.CommandType = CommandType.Text;

        return (LayUtilDA.RunSqlCmd(sqlCommand));
    }
    public static DataSet GetCabGrp()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM cab"));

    }

    /// <summary>
    /// An empty id returns null without querying. Callers must handle null as well as an empty
    /// table.
    /// </summary>
    public static DataSet GetCompanyInfo(String strComId)
    {
        if (strComId == "")
            return null;

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [company] WHERE [sys_company_id]=@strComId";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter getstComId = new SqlParameter();
        getstComId.ParameterName = "@strComId";
        getstComId.Direction = ParameterDirection.Input;
        getstComId.Value = strComId;
        sqlCommand.Parameters.Add(getstComId);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    //Get report access by username
    public static String CheckReportAccess(String strName)
    {
        if (strName == "")
            return "";
        string strResult = "";
        SqlDataReader rdr = null;
        using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
        {
            const string sSql = "select sys_userallowreport from [user] where sys_username=@sys_username";
            conn.Open();
            SqlCommand sqlCommand = new SqlCommand(sSql, conn);

            SqlParameter uName = new SqlParameter();
            uName.ParameterName = "@sys_username";
            uName.Direction = ParameterDirection.Input;
            uName.Value = strName;
            sqlCommand.Parameters.Add(uName);
            try
            {
                rdr = sqlCommand.ExecuteReader();
                while (rdr.Read())
                {
                    strResult = rdr[0].ToString();
                }


            }
            catch (Exception ex)
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDSCMD::" + ex.Source, ex.Message + "\r\n" + ex.StackTrace + "\r\n" + ex.Data + "\r\n" + sqlCommand.CommandText, DateTime.Now);
            }
            finally
            {
                // The reader is closed here, and the connection is closed by the using block even
                // when ExecuteReader throws.
                if (rdr != null) { rdr.Close(); }
            }
        }
        return strResult;
    }

    //Get user info by username
    public static DataSet GetUserInfo(String strName)
    {
        if (strName == "")
            return null;

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [user] WHERE [sys_username]=@sys_username";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter uName = new SqlParameter();
        uName.ParameterName = "@sys_username";
        uName.Direction = ParameterDirection.Input;
        uName.Value = strName;
        sqlCommand.Parameters.Add(uName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }
    public static DataSet GetAnlGrpInfo(String strGrp)
    {
        if (strGrp == "")
            return null;

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [analdefsetting] WHERE [sys_name]=@sys_name";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter uName = new SqlParameter();
        uName.ParameterName = "@sys_name";
        uName.Direction = ParameterDirection.Input;
        uName.Value = strGrp;
        sqlCommand.Parameters.Add(uName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    public static DataSet GetAppPath()
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "select * from dbo.admin where sys_admin_id='ap_serverpath'";
        sqlCommand.CommandType = CommandType.Text;

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    //Get user info and site address by username
    public static DataSet GetUserInfoAndSite(String strName)
    {
        SqlCommand sqlCommand = new SqlCommand();
        // The LEFT JOIN keeps the user even with no analsite row, in which case sys_siteid is
        // NULL. A user with several analsite rows comes back once per row.
        sqlCommand.CommandText = "SELECT *, sys_siteid  FROM [user] LEFT JOIN analsite ON analsite.sys_username = [user].sys_username WHERE [user].sys_username=@sys_username";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter uName = new SqlParameter();
        uName.ParameterName = "@sys_username";
        uName.Direction = ParameterDirection.Input;
        uName.Value = strName;
        sqlCommand.Parameters.Add(uName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }


    //Get euser info by username
    public static DataSet GetEUserInfo(String strName)
    {
        if (strName == "")
            return null;
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [euser] WHERE [sys_eusername]=@sys_eusername";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter euName = new SqlParameter();
        euName.ParameterName = "@sys_eusername";
        euName.Direction = ParameterDirection.Input;
        euName.Value = strName;
        sqlCommand.Parameters.Add(euName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    //Get euser info by email
    public static DataSet GetEUserInfoByEmail(String strEmail)
    {
        if (strEmail == "")
            return null;

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [euser] WHERE [sys_email]=@sys_email";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter emailName = new SqlParameter();
        emailName.ParameterName = "@sys_email";
        emailName.Direction = ParameterDirection.Input;
        emailName.Value = strEmail;
        sqlCommand.Parameters.Add(emailName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    /// <summary>
    /// Lists the distinct users who share any analyst group with strUser, strUser included. An
    /// empty string returns null. A null value is not caught by this check.
    /// </summary>
    public static DataSet GetUsersInSameGrp(String strUser)
    {
        if (strUser == "")
            return null;

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT DISTINCT sys_username FROM useranalgroup WHERE sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE [sys_username]=@strUser) ORDER BY sys_username";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter gtUser = new SqlParameter();
        gtUser.ParameterName = "@strUser";
        gtUser.Direction = ParameterDirection.Input;
        gtUser.Value = strUser;
        sqlCommand.Parameters.Add(gtUser);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    /// <summary>
    /// Lists the distinct users who share at least one analyst group with strUser, filtered by full
    /// name in the same way as GetEnableUserListWithNameFilter. The group list includes strUser
    /// itself when their name matches. An empty user returns null. A null user passes this check
    /// and reaches the query.
    /// </summary>
    public static DataSet GetUsersInSameGrpWithNameFilter(String strUser, String strFullName)
    {
        if (strUser == "")
            return null;

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT DISTINCT useranalgroup.sys_username FROM useranalgroup LEFT JOIN [user] ON useranalgroup.sys_username=[user].sys_username WHERE sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE [sys_username]=@strUser) AND (sys_forename+' ' + sys_surname) LIKE @strFullName ORDER BY useranalgroup.sys_username";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter gtUser = new SqlParameter();
        gtUser.ParameterName = "@strUser";
        gtUser.Direction = ParameterDirection.Input;
        gtUser.Value = strUser;
        sqlCommand.Parameters.Add(gtUser);
        sqlCommand.Parameters.AddWithValue("@strFullName", "%" + strFullName + "%");

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }


    //Get user info by email
    public static DataSet GetUserInfoByEmail(String strEmail)
    {
        if (strEmail == "")
            return null;

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM [user] WHERE [sys_email]=@sys_email";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter emailName = new SqlParameter();
        emailName.ParameterName = "@sys_email";
        emailName.Direction = ParameterDirection.Input;
        emailName.Value = strEmail;
        sqlCommand.Parameters.Add(emailName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    //Get user analgroup settings using the user name
    public static DataSet GetUserGrpSetting(String strName)
    {
        SqlCommand sqlCommand = new SqlCommand();
        // Returns the settings rows of every analyst group the user belongs to, so there can be
        // several rows or none.
        sqlCommand.CommandText = "SELECT * FROM analdefsetting WHERE sys_isgroup=1 AND [sys_name] in (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@sys_username)";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter getsysUsername = new SqlParameter();
        getsysUsername.ParameterName = "@sys_username";
        getsysUsername.Direction = ParameterDirection.Input;
        getsysUsername.Value = strName;
        sqlCommand.Parameters.Add(getsysUsername);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }


    //Get analgroup settings using the group name
    public static DataSet GetGrpSetting(String strName)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM analdefsetting WHERE [sys_name]=@strName AND sys_isgroup=1";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter getstrName = new SqlParameter();
        getstrName.ParameterName = "@strName";
        getstrName.Direction = ParameterDirection.Input;
        getstrName.Value = strName;
        sqlCommand.Parameters.Add(getstrName);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    public static bool HasGrpSetting(String strName)
    {
        DataSet ds = GetGrpSetting(strName);

        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            return true;

        return false;
    }

    /// <summary>
    /// Adds a group settings row with only its name set and sys_isgroup=1. Call HasGrpSetting
    /// first, because this method inserts again even when the name already exists.
    /// </summary>
    public static bool InsertGrpSetting(String strName)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "INSERT INTO analdefsetting(sys_name,sys_isgroup) VALUES(@strName,1)";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter getstrName = new SqlParameter();
        getstrName.ParameterName = "@strName";
        getstrName.Direction = ParameterDirection.Input;
        getstrName.Value = strName;
        sqlCommand.Parameters.Add(getstrName);

        return (LayUtilDA.RunSqlCmd(sqlCommand));
    }

    /// <summary>
    /// The global defaults live in analdefsetting as the one row with a reserved name and
    /// sys_isgroup=0. Group rows use sys_isgroup=1, so a group with the same name cannot be
    /// mistaken for the global row.
    /// </summary>
    public static DataSet GetGlobalSetting()
    {
        return (LayUtilDA.GetDSSQL("SELECT * FROM analdefsetting WHERE [sys_name]='RenralioReservedGlobal' AND sys_isgroup=0"));
    }

    public static bool HasGlobalSetting()
    {
        DataSet ds = GetGlobalSetting();

        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            return true;

        return false;
    }

    /// <summary>
    /// Creates the reserved global row. Callers should check HasGlobalSetting first, for the same
    /// reason as with InsertGrpSetting.
    /// </summary>
    public static bool InsertGlobalSetting()
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "INSERT INTO analdefsetting(sys_name,sys_isgroup) VALUES('RenralioReservedGlobal',0)";
        sqlCommand.CommandType = CommandType.Text;

        return (LayUtilDA.RunSqlCmd(sqlCommand));
    }

    public static DataSet GetUserInGrp(String strGrp)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM useranalgroup WHERE [sys_analgroup]=@sys_analgroup";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter grp = new SqlParameter();
        grp.ParameterName = "@sys_analgroup";
        grp.Direction = ParameterDirection.Input;
        grp.Value = strGrp;
        sqlCommand.Parameters.Add(grp);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    public static DataSet GetUserInGrpFullInfo(String strGrp)
    {
        SqlCommand sqlCommand = new SqlCommand();
        // Users whose flag is NULL are kept here, as sys_disabled <> 1 alone is not true for NULL.
        // The enabled-user queries above count those same users as enabled.
        sqlCommand.CommandText = "SELECT * FROM [user], useranalgroup WHERE [user].sys_username=useranalgroup.sys_username AND ([user].sys_disabled IS NULL OR [user].sys_disabled <> 1) AND [sys_analgroup]=@sys_analgroup";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter grp = new SqlParameter();
        grp.ParameterName = "@sys_analgroup";
        grp.Direction = ParameterDirection.Input;
        grp.Value = strGrp;
        sqlCommand.Parameters.Add(grp);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }
    public static DataSet GetUserInCab(String strGrp)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM usercab WHERE [sys_cab]=@sys_cab";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter grp = new SqlParameter();
        grp.ParameterName = "@sys_cab";
        grp.Direction = ParameterDirection.Input;
        grp.Value = strGrp;
        sqlCommand.Parameters.Add(grp);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    public static DataSet GetUserGrps(String strUser)
    {
        SqlCommand sqlCommand = new SqlCommand();
        // Rows with sys_userdefault set come first, so row 0 is the user's default group when one
        // exists.
        sqlCommand.CommandText = "SELECT * FROM useranalgroup WHERE [sys_username]=@strUser ORDER BY sys_userdefault DESC";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter gtUser = new SqlParameter();
        gtUser.ParameterName = "@strUser";
        gtUser.Direction = ParameterDirection.Input;
        gtUser.Value = strUser;
        sqlCommand.Parameters.Add(gtUser);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }
    public static DataSet GetUserCabGrps(String strUser)
    {

        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM usercab WHERE [sys_username]=@strUser ORDER BY sys_userdefault DESC";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter gtUser = new SqlParameter();
        gtUser.ParameterName = "@strUser";
        gtUser.Direction = ParameterDirection.Input;
        gtUser.Value = strUser;
        sqlCommand.Parameters.Add(gtUser);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }
    public static DataSet GetUserGrpsDef(String strUser)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM useranalgroup WHERE [sys_username]=@strUser AND sys_userdefault=1 ORDER BY sys_userdefault DESC, sys_analgroup";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter gtUser = new SqlParameter();
        gtUser.ParameterName = "@strUser";
        gtUser.Direction = ParameterDirection.Input;
        gtUser.Value = strUser;
        sqlCommand.Parameters.Add(gtUser);

        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    /// <summary>
    /// Returns the name of the user's default analyst group, or "" when there is none. If several
    /// groups are marked as default, the first by group name wins.
    /// </summary>
    public static String GetUserDefGrp(String strUser)
    {
        SqlCommand sqlCommand = new SqlCommand();
        sqlCommand.CommandText = "SELECT * FROM useranalgroup WHERE [sys_username]=@strUser AND sys_userdefault=1 ORDER BY sys_userdefault DESC, sys_analgroup";
        sqlCommand.CommandType = CommandType.Text;
        SqlParameter gtUser = new SqlParameter();
        gtUser.ParameterName = "@strUser";
        gtUser.Direction = ParameterDirection.Input;
        gtUser.Value = strUser;
        sqlCommand.Parameters.Add(gtUser);

        DataSet ds = (LayUtilDA.GetDSCMD(sqlCommand));

        if ((ds != null) && (ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            return ds.Tables[0].Rows[0]["sys_analgroup"].ToString();

        return "";
    }

    /// <summary>
    /// Returns one page of sites whose id contains the given text, ordered by site id, and sets
    /// recordCount to the total number of matches so the caller can size the pager. Both row bounds
    /// are exclusive. For example, minRowNumber 0 and maxRowNumber 11 give rows 1 to 10, and 10 and
    /// 21 give rows 11 to 20.
    /// </summary>
    public static DataSet GetComOffSitesList(out Int32 recordCount, Int32 minRowNumber, Int32 maxRowNumber, String site)
    {
        // A non-empty site acts as a contains filter. An empty string pages over every site. Only
        // the exact empty string selects the unfiltered branch.
        if (site != "")
        {
            // The count must use the same filter as the page query, or recordCount will not match
            // the rows being paged.
            SqlCommand countCommand = new SqlCommand("select COUNT(*) from site where sys_siteid like @site");
            countCommand.Parameters.AddWithValue("@site", "%" + site + "%");
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(countCommand));
            SqlCommand sqlCommand = new SqlCommand("select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site where sys_siteid like @site)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString());
            sqlCommand.CommandType = CommandType.Text;
            sqlCommand.Parameters.AddWithValue("@site", "%" + site + "%");
            return (LayUtilDA.GetDSCMD(sqlCommand));
        }
        else
        {
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(new SqlCommand("select COUNT(*) from site")));
            // The row bounds are Int32 values, so their ToString output can only be digits and an
            // optional sign.
            return (LayUtilDA.GetDSSQL("select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString()));
        }
    }

    //Get site addresses by company id
    public static DataSet GetComSites(String strCompany)
    {
        SqlCommand sqlCommand;
        if ((strCompany == "") || (strCompany == "1") || (strCompany == ("All")))
        {
            sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "SELECT sys_siteid FROM site ORDER BY sys_siteid";
            sqlCommand.CommandType = CommandType.Text;
        }
        else
        {
            sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "SELECT sys_siteid FROM site WHERE [sys_siteid] like @strCompany ORDER BY sys_siteid";
            sqlCommand.CommandType = CommandType.Text;
            SqlParameter gtComId = new SqlParameter();
            gtComId.ParameterName = "@strCompany";
            gtComId.Direction = ParameterDirection.Input;
            gtComId.Value = strCompany + "/%";
            sqlCommand.Parameters.Add(gtComId);
        }
        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

    public static DataSet GetComSitesByInputval(String strSiteInputval)
    {
        SqlCommand sqlCommand = new SqlCommand();
        if (strSiteInputval != "")
        {
            sqlCommand.CommandText = "SELECT sys_siteid FROM site WHERE [sys_siteid] like @strSiteInputval ORDER BY sys_siteid";
            sqlCommand.CommandType = CommandType.Text;
            SqlParameter gtComId = new SqlParameter();
            gtComId.ParameterName = "@strSiteInputval";
            gtComId.Direction = ParameterDirection.Input;
            gtComId.Value = strSiteInputval + "%";
            sqlCommand.Parameters.Add(gtComId);
        }
        else
        {
            sqlCommand.CommandText = "SELECT sys_siteid FROM site ORDER BY sys_siteid";
            sqlCommand.CommandType = CommandType.Text;
        }
        return (LayUtilDA.GetDSCMD(sqlCommand));
    }

   




    /// <summary>
    /// Pages sites by company and an optional site-id text filter, with exclusive row bounds as in
    /// GetComOffSitesList. Company "0" means every company. An empty company id returns null with
    /// recordCount 0. Every other branch sets recordCount from a COUNT with the same filter as its
    /// page query.
    /// </summary>
    public static DataSet GetComSitesList(out Int32 recordCount, String strCompanyId, String strsite, Int32 minRowNumber, Int32 maxRowNumber)
    {
        if (strCompanyId == "")
        {
            recordCount = 0;
            return null;
        }
        else if (strCompanyId == "0" && (strsite == ""))
        {

            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();

            sqlCommand.CommandType = CommandType.Text;
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(new SqlCommand("select COUNT(*) from site")));

            return (LayUtilDA.GetDSCMD(sqlCommand));
        }
        else if (strCompanyId != "0" && (strsite != ""))
        {
            SqlCommand sqlCommand = new SqlCommand();
            // The company is matched on sys_company_id, not on the site-id prefix that GetComSites
            // uses.
            sqlCommand.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site where sys_company_id=@strComId and sys_siteid like @strsite)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
            sqlCommand.CommandType = CommandType.Text;
            SqlParameter gtComId = new SqlParameter();
            gtComId.ParameterName = "@strComId";
            gtComId.Direction = ParameterDirection.Input;
            gtComId.Value = strCompanyId;
            sqlCommand.Parameters.Add(gtComId);
            sqlCommand.Parameters.AddWithValue("@strsite", "%" + strsite + "%");

            SqlCommand countCommand = new SqlCommand("select COUNT(*) from site where sys_company_id =@strComId and sys_siteid like @strsite");
            countCommand.Parameters.AddWithValue("@strComId", strCompanyId ?? "");
            countCommand.Parameters.AddWithValue("@strsite", "%" + strsite + "%");
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(countCommand));
            return (LayUtilDA.GetDSCMD(sqlCommand));
        }
        else if (strCompanyId != "0" && (strsite == ""))
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site where sys_company_id=@strComId)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
            sqlCommand.CommandType = CommandType.Text;
            SqlParameter gtComId = new SqlParameter();
            gtComId.ParameterName = "@strComId";
            gtComId.Direction = ParameterDirection.Input;
            gtComId.Value = strCompanyId;
            sqlCommand.Parameters.Add(gtComId);

            SqlCommand countCommand = new SqlCommand("select COUNT(*) from site where sys_company_id =@strComId");
            countCommand.Parameters.AddWithValue("@strComId", strCompanyId ?? "");
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(countCommand));
            return (LayUtilDA.GetDSCMD(sqlCommand));
        }
        else if (strCompanyId == "0" && (strsite != ""))
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site where sys_siteid like @strsite)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
            sqlCommand.Parameters.AddWithValue("@strsite", "%" + strsite + "%");

            SqlCommand countCommand = new SqlCommand("select COUNT(*) from site where sys_siteid like @strsite");
            countCommand.Parameters.AddWithValue("@strsite", "%" + strsite + "%");
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(countCommand));
            return (LayUtilDA.GetDSCMD(sqlCommand));
        }
        else
        {
            recordCount = 0;
            return null;
        }

    }

    #region merged from UserDA.2.cs
    /// <summary>
    /// Summary description for UserDA
    /// </summary>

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
        cmd.CommandText = "SELECT Top 100 sys_siteid,sys_company_id FROM site WHERE [sys_siteid] like @strSiteInputval And [sys_company_id] like @strCompanyInputval ORDER BY sys_siteid";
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
    #endregion

    #region merged from UserDA.3.cs

    /// <summary>
    /// Returns how many change rows are assigned to the analyst group. The count comes from the
    /// number of rows fetched by SELECT *, so every matching row is loaded into memory just to be
    /// counted. It returns 0 when there are no matches, and also when GetDSCMD returns null or an
    /// empty DataSet.
    /// </summary>
    public static int ChgCheckAnalGrpDependant(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM change WHERE sys_assignedtoanalgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        // A null DataSet, a DataSet with no tables and a table with no rows all give 0. The count
        // of 0 is indistinguishable from a failed query.
        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }
        return 0;
    }
    /// <summary>
    /// Counts the whiteboard rows whose sys_analgroup equals strGrp. The null and empty results map
    /// to 0 in the same way as ChgCheckAnalGrpDependant.
    /// </summary>
    public static int Whiteboard(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM whiteboard WHERE sys_analgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }
        return 0;
    }

    /// <summary>
    /// Counts change approval rows that name this board in sys_cab. Like the other dependency
    /// checks, a failed query also yields 0.
    /// </summary>
    public static int CheckCabGrpDependant(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM changeapproval WHERE sys_cab=@sys_cab";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_cab";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }
        return 0;
    }

    /// <summary>
    /// Deletes every status-deny row for the analyst group and passes back the result of RunSqlCmd.
    /// </summary>
    public static bool DeleteAnalGrpStatusDeny(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [statusdeny] WHERE sys_analgroup=@strGrp";

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;

        thisCommand.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(thisCommand);
    }
    /// <summary>
    /// Removes the group's default-setting row from analdefsetting, keyed on sys_name, before
    /// removing the group itself from analgroup. The result of each RunSqlCmd call is discarded, so
    /// this method returns true whatever either delete does.
    /// </summary>
    public static bool DeleteAnalGrp(string strGrp) {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [analdefsetting] WHERE sys_name=@oldGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);
        
        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [analgroup] WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);
        
        return true;
    }

     /// <summary>
     /// This does not delete whiteboard rows. It detaches them from the group by setting
     /// sys_analgroup to an empty string, so a later call to Whiteboard with the same group name
     /// counts 0.
     /// </summary>
     public static bool DeleteAnalwhite(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "Update [whiteboard] set sys_analgroup = '' WHERE sys_analgroup=@strGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(thisCommand);
    }

    /// <summary>
    /// Deletes only the cab row itself. The board's dependants are removed separately by
    /// DeleteCabGrpDep.
    /// </summary>
    public static bool DeleteCabGrp(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE [cab] WHERE sys_cab=@strGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(thisCommand);
    }

    /// <summary>
    /// Removes every row that refers to the analyst group in four tables: request templates,
    /// request type skills, user memberships and site links. The four deletes run as separate
    /// commands in this order, and none of their results is checked. The method always returns
    /// true, even if nothing matched or a delete failed.
    /// </summary>
    public static bool DeleteAnalGrpDep(string strGrp) {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM requesttemplate WHERE sys_assignedtoanalgroup=@oldGrp";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);
        
        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM requesttypeanalgroup WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM useranalgroup WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM analgroupsite WHERE sys_analgroup=@oldGrp";
        param = new SqlParameter();
        param.ParameterName = "@oldGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        LayUtilDA.RunSqlCmd(thisCommand);

        return true;
    }

    /// <summary>
    /// Renames a change approval board in usercab and changeapproval by rewriting sys_cab from
    /// strOldName to strGrp. The two updates run as separate commands and their results are
    /// ignored, so this always returns true. changeapprovaltemplate is not touched here, although
    /// DeleteCabGrpDep does clear it.
    /// </summary>
    public static bool UpdCabGrpDep(string strOldName, string strGrp)
    {

       // Both parameters are bound by name, so the order in which they are added does not have to
       // match their order in the SQL text.
       SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "UPDATE usercab SET sys_cab=@strGrp WHERE sys_cab=@strOldName";

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strOldName";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldName;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "UPDATE changeapproval SET sys_cab=@strGrp WHERE sys_cab=@strOldName";

        param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strOldName";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldName;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);

        return true;
    }

    /// <summary>
    /// Clears the board from user links, change approvals and approval templates, in that order,
    /// each as its own command. The results are discarded and the method always returns true.
    /// </summary>
    public static bool DeleteCabGrpDep(string strGrp)
    {

        SqlCommand thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM [usercab] WHERE sys_cab=@strGrp";

        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);

        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM [changeapproval] WHERE sys_cab=@strGrp";

        param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);
        
        thisCommand = new SqlCommand();
        thisCommand.CommandText = "DELETE FROM [changeapprovaltemplate] WHERE sys_cab=@strGrp";

        param = new SqlParameter();
        param.ParameterName = "@strGrp";
        param.Direction = ParameterDirection.Input;
        param.Value = strGrp;
        thisCommand.Parameters.Add(param);

        LayUtilDA.RunSqlCmd(thisCommand);


        return true;
    }

    /// <summary>
    /// The INNER JOIN drops a group that has no requesttypeanalgroup rows, so a group without
    /// skills returns an empty table rather than one row with a null request type.
    /// </summary>
    public static DataSet GetAnalGrpSkills(string strGrp) {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT analgroup.sys_analgroup, requesttypeanalgroup.sys_requesttype_id FROM analgroup INNER JOIN requesttypeanalgroup ON analgroup.sys_analgroup=requesttypeanalgroup.sys_analgroup WHERE analgroup.sys_analgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }

    public static DataSet GetAnalSkills(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_username, sys_requesttype_id FROM userrequesttype WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }

    /// <summary>
    /// Removes all request type skills of the group. This is usually paired with AddGrpSkills to
    /// replace the whole set.
    /// </summary>
    public static bool ClearGrpSkills(string strGrp)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM requesttypeanalgroup WHERE sys_analgroup=@strGrp";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Empty strings are rejected before any SQL runs and give false. A null argument is not caught
    /// by this check.
    /// </summary>
    public static bool AddGrpSkills(string strType, string strGrp)
    {
        if (strGrp == "" || strType == "")
        {
            return false;
        }

        SqlCommand Commander = new SqlCommand();

        // The INSERT has no column list, so values bind to the table's columns by position:
        // request type first, then group. A change in the column order of requesttypeanalgroup
        // would silently swap them. Adding an existing pair again is not checked here.
        Commander.CommandText = "INSERT INTO [requesttypeanalgroup] VALUES(@strType, @strGrp)";
        Commander.CommandType = CommandType.Text;


        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strType";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strType;
        Commander.Parameters.Add(param1);
        
        param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Removes all request type skills of the user.
    /// </summary>
    public static bool ClearUserSkills(string strUser)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM userrequesttype WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Empty strings give false without touching the database. A null argument is not caught.
    /// </summary>
    public static bool AddUserSkills(string strType, string strUser)
    {
        if (strUser == "" || strType == "")
        {
            return false;
        }

        SqlCommand Commander = new SqlCommand();

        // The INSERT has no column list, so the request type goes into the first column of
        // userrequesttype and the user name into the second, by position.
        Commander.CommandText = "INSERT INTO [userrequesttype] VALUES(@strType, @strUser)";
        Commander.CommandType = CommandType.Text;


        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strType";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strType;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);


        return LayUtilDA.RunSqlCmd(Commander);
    }

    public static DataSet GetGrpSites(string strGrp)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM analgroupsite WHERE sys_analgroup=@sys_analgroup";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_analgroup";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }

    /// <summary>
    /// This overload takes no filter and returns every analyst-site link for all users.
    /// </summary>
    public static DataSet GetUserSites() {

        return LayUtilDA.GetDSSQL("SELECT * FROM analsite");
    }

    /// <summary>
    /// Returns every user-to-group membership row, with no filter.
    /// </summary>
    public static DataSet GetUserGrps()
    {

        return LayUtilDA.GetDSSQL("SELECT * FROM UserAnalGroup");
    }

    /// <summary>
    /// Returns every user-to-board membership row, with no filter.
    /// </summary>
    public static DataSet GetUserCabGrps()
    {

        return LayUtilDA.GetDSSQL("SELECT * FROM usercab");
    }

    public static DataSet GetUserSites(string strUser) {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT * FROM analsite WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);
        
                
        return LayUtilDA.GetDSCMD(Commander);
    }
    
    public static DataSet GetUserReqClass(string strUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT * FROM userrequestclass WHERE sys_username=@sys_username";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }
    
    /// <summary>
    /// Same join as GetUserReqClassInfo, but sorted by class description in ascending order for
    /// display.
    /// </summary>
    public static DataSet GetUserReqClassInfoOrderByDescription(string strUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        // Only requestclass columns are returned. A userrequestclass row whose class id has no
        // match in requestclass is dropped by the INNER JOIN.
        thisCommand.CommandText = "SELECT requestclass.* FROM userrequestclass INNER JOIN requestclass ON userrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_username=@sys_username ORDER BY sys_requestclass_desc ASC";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }
    
    public static DataSet GetUserReqClassInfo(string strUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT requestclass.* FROM userrequestclass INNER JOIN requestclass ON userrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_username=@sys_username";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }

    /// <summary>
    /// True when at least one userrequestclass row links the user to the class. A failed query or a
    /// null DataSet gives false, the same as having no access.
    /// </summary>
    public static bool UserAccessReqClass(string strUser, string strReqClass)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT * FROM userrequestclass WHERE sys_username=@sys_username AND sys_requestclass_id=@sys_requestclass_id";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_username";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        thisCommand.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@sys_requestclass_id";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strReqClass;
        thisCommand.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(thisCommand);
        
        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The end-user counterpart of GetUserReqClassInfo. It is keyed on sys_eusername in
    /// enduserrequestclass.
    /// </summary>
    public static DataSet GetEUserReqClassInfo(string strEUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT requestclass.* FROM enduserrequestclass INNER JOIN requestclass ON enduserrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_eusername=@sys_eusername";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_eusername";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strEUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }

    public static DataSet GetEUserReqClassInfoOrderByDescription(string strEUser)
    {
        SqlCommand thisCommand = new SqlCommand();

        thisCommand.CommandText = "SELECT requestclass.* FROM enduserrequestclass INNER JOIN requestclass ON enduserrequestclass.sys_requestclass_id = requestclass.sys_requestclass_id WHERE sys_eusername=@sys_eusername ORDER BY sys_requestclass_desc ASC";

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@sys_eusername";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strEUser;
        thisCommand.Parameters.Add(param1);

        return LayUtilDA.GetDSCMD(thisCommand);
    }
    

    /// <summary>
    /// Adds one priority-to-site availability row. Duplicate pairs are not checked here.
    /// </summary>
    public static Boolean AddSite2Priority(string strId, string strSiteId)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "INSERT INTO priorityavail (sys_priority_id, sys_siteid) VALUES (@strId,@strSiteId)";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strId;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Deletes only the single priority and site pair. If the pair does not exist, no rows are
    /// affected.
    /// </summary>
    public static Boolean RmvSiteFrmPriority(string strId, string strSiteId)
    {
        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM priorityavail WHERE sys_priority_id=@strId AND sys_siteid=@strSiteId";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strId;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Links one site to an analyst group. Whether a duplicate link is allowed depends on the
    /// table's constraints.
    /// </summary>
    public static Boolean AddSite2Grp(string strGrp, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "INSERT INTO analgroupsite(sys_analgroup,sys_siteid) values(@strGrp,@strSiteId)";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }
    public static Boolean RmvSiteFrmGrp(string strGrp, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM analgroupsite WHERE sys_analgroup=@strGrp AND sys_siteid=@strSiteId";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strGrp";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strGrp;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Links one site to an analyst user in analsite.
    /// </summary>
    public static Boolean AddSite2User(string strUser, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "INSERT INTO analsite(sys_username,sys_siteid) values(@strUser,@strSiteId)";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    public static Boolean RmvSiteFrmUser(string strUser, string strSiteId)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "DELETE FROM analsite WHERE sys_username=@strUser AND sys_siteid=@strSiteId";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        param1 = new SqlParameter();
        param1.ParameterName = "@strSiteId";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strSiteId;
        Commander.Parameters.Add(param1);

        return LayUtilDA.RunSqlCmd(Commander);
    }

    /// <summary>
    /// Counts requests where the user is the assignee, the owner or the responder. A request
    /// matching in more than one role is still one row. Because of the INNER JOIN on status, a
    /// request whose status id has no status row is not counted.
    /// </summary>
    public static int GetDepReq(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_request_id, sys_status FROM [request] inner join [status] on sys_requeststatus = sys_status_ID WHERE sys_assignedto=@strUser OR sys_ownedby=@strUser OR sys_respondedby=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

     /// <summary>
     /// Returns the same rows as GetDepReq, plus sys_status_ID, as a DataTable rather than a count.
     /// </summary>
     public static DataTable GetDepReq1(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_request_id, sys_status, sys_status_ID FROM [request] inner join [status] on sys_requeststatus = sys_status_ID WHERE sys_assignedto=@strUser OR sys_ownedby=@strUser OR sys_respondedby=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        return LayUtilDA.GetDTCMD(Commander);
      
    }

    /// <summary>
    /// Counts the actions recorded under this user name. 0 also covers a failed query.
    /// </summary>
    public static int GetDepAct(string strUser) 
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_action_id FROM [action] WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

    /// <summary>
    /// Counts priorities that use the user as the auto-resolve assignee or as one of the three
    /// auto-escalation assignees. A priority matching several of these roles counts once.
    /// </summary>
    public static int GetDepPriority(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_priority_id FROM [priority] WHERE sys_autoresolve_assignto=@strUser OR sys_autoesc1_assignto=@strUser OR sys_autoesc2_assignto=@strUser OR sys_autoesc3_assignto=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

    /// <summary>
    /// Counts the user's absence rows in userunavail. 0 means none, or a failed query.
    /// </summary>
    public static int GetAbsenceUser(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_username FROM [userunavail] WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows.Count);
        }

        return 0;
    }

    /// <summary>
    /// Returns the sys_email of the first matching user row, or an empty string when there is no
    /// match. A DBNull email also comes back as an empty string through ToString.
    /// </summary>
    public static string GetAbsenceUseremail(string strUser)
    {

        SqlCommand Commander = new SqlCommand();

        Commander.CommandText = "SELECT sys_email FROM [user] WHERE sys_username=@strUser";
        Commander.CommandType = CommandType.Text;

        SqlParameter param1 = new SqlParameter();
        param1.ParameterName = "@strUser";
        param1.Direction = ParameterDirection.Input;
        param1.Value = strUser;
        Commander.Parameters.Add(param1);

        DataSet thisDataSet = LayUtilDA.GetDSCMD(Commander);

        if (thisDataSet != null && thisDataSet.Tables.Count > 0 && thisDataSet.Tables[0].Rows.Count > 0)
        {
            return (thisDataSet.Tables[0].Rows[0]["sys_email"].ToString());
        }

        return "";
    }
    #endregion

    #region merged from UserDA.4.cs
    #region NameSpaces
    #endregion
    /// <summary>
    /// ASP.NET Data Access Layer for table user
    /// </summary>

    
    #region [Absence]

    /// <summary>
    /// Counts the rows in [userunavail] where strUser is the approver of an absence. It returns 0
    /// when the query yields no DataSet, no table or no rows, so 0 means both "none found" and
    /// "nothing came back".
    /// </summary>
    public static int GetAbsenceApprover(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        // Only the matching column is selected because just the row count is used. A user who
        // approves several absences is counted once per absence.
        sqlcmdType.CommandText = "SELECT sys_approver FROM [userunavail] WHERE sys_approver=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        // strUser is passed through without a null guard. A SqlParameter whose Value is null is
        // treated by ADO.NET as not supplied, so the command fails instead of matching nothing.
        // The Selct methods below avoid this with "?? string.Empty".
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsAbsence = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsAbsence != null && dsAbsence.Tables.Count > 0 && dsAbsence.Tables[0].Rows.Count > 0)
        {
            return dsAbsence.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Request Type Assigned To User]

    /// <summary>
    /// Counts the request types that are assigned to strUser. A nonzero result shows that the user
    /// is still referenced by request types.
    /// </summary>
    public static int GetDepReqTypeAssignTo(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT sys_requesttype_assignto FROM [requesttype] WHERE sys_requesttype_assignto=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsReqTypeAssignTo = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsReqTypeAssignTo != null && dsReqTypeAssignTo.Tables.Count > 0 && dsReqTypeAssignTo.Tables[0].Rows.Count > 0)
        {
            return dsReqTypeAssignTo.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [User Comment]

    /// <summary>
    /// Counts the comments written by strUser, with one row for each comment.
    /// </summary>
    public static int GetDepComm(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT sys_comment_id FROM [comments] WHERE sys_comment_user=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);
        
        DataSet dsComm = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsComm != null && dsComm.Tables.Count > 0 && dsComm.Tables[0].Rows.Count > 0)
        {
            return dsComm.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Request Template]

    /// <summary>
    /// Counts the request templates that refer to strUser in any of three roles. The OR returns
    /// each template once, even when the user fills two or three roles on it. For example, a
    /// template that is assigned to, owned by and responded by the same user adds 1, not 3.
    /// </summary>
    public static int GetDepReqTempl(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        // The single @strUser parameter is referenced three times. SQL Server binds it by name, so
        // one parameter covers all three comparisons.
        sqlcmdType.CommandText = "SELECT sys_request_id FROM [requesttemplate] WHERE sys_assignedto=@strUser OR sys_ownedby=@strUser OR sys_respondedby=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);
        
        DataSet dsReqTemp = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsReqTemp != null && dsReqTemp.Tables.Count > 0 && dsReqTemp.Tables[0].Rows.Count > 0)
        {
            return dsReqTemp.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Action Template]

    /// <summary>
    /// Counts the action templates that belong to strUser.
    /// </summary>
    public static int GetDepActionTempl(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_action_id] FROM [actiontemplate] WHERE [sys_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);
        
        DataSet dsActionTemp = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsActionTemp != null && dsActionTemp.Tables.Count > 0 && dsActionTemp.Tables[0].Rows.Count > 0)
        {
            return dsActionTemp.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Problem]

    /// <summary>
    /// Counts the problems that strUser logged or is assigned to. A problem that matches both
    /// conditions is counted once.
    /// </summary>
    public static int GetDepProblem(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_problem_id] FROM [problem] WHERE [sys_loggedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsProblem = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsProblem != null && dsProblem.Tables.Count > 0 && dsProblem.Tables[0].Rows.Count > 0)
        {
            return dsProblem.Tables[0].Rows.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns the same problems as GetDepProblem, along with each problem's status name and id.
    /// The INNER JOIN leaves out any problem whose sys_problem_status has no matching row in
    /// [status], so this table can hold fewer rows than GetDepProblem counts.
    /// </summary>
    public static DataTable GetDepProblem1(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_problem_id], sys_status, sys_status_ID FROM [problem] inner join [status] on sys_problem_status = sys_status_ID WHERE [sys_loggedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        // The DataTable is handed back as GetDTCMD returns it, without a null or empty check.
        // Callers have to handle both cases.
        return LayUtilDA.GetDTCMD(sqlcmdType);
    }

    /// <summary>
    /// This is the change counterpart of GetDepProblem1, matched on requester or assignee. The
    /// INNER JOIN on [status] also drops any change whose status id has no match.
    /// </summary>
    public static DataTable GetDepChg1(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_change_id], sys_status, sys_status_ID FROM [change] inner join [status] on sys_change_status = sys_status_ID WHERE [sys_requestedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        return LayUtilDA.GetDTCMD(sqlcmdType);
    }
    #endregion

    #region [Change]

    /// <summary>
    /// Counts the changes that strUser requested or is assigned to. Each change counts once, even
    /// when both conditions match.
    /// </summary>
    public static int GetDepChg(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_change_id] FROM [change] WHERE [sys_requestedby]=@strUser OR [sys_assignedto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsChange = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsChange != null && dsChange.Tables.Count > 0 && dsChange.Tables[0].Rows.Count > 0)
        {
            return dsChange.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Change Request Type Assigned To]

    /// <summary>
    /// Counts the change request types that are assigned to strUser.
    /// </summary>
    public static int GetDepChgReqType(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_change_requesttype_assignto] FROM [changerequesttype] WHERE [sys_change_requesttype_assignto]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsChangeReqTypeAssignTo = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsChangeReqTypeAssignTo != null && dsChangeReqTypeAssignTo.Tables.Count > 0 && dsChangeReqTypeAssignTo.Tables[0].Rows.Count > 0)
        {
            return dsChangeReqTypeAssignTo.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Change Approval]

    /// <summary>
    /// Counts the change approval rows for strUser. If the user is on several approvals, each one
    /// adds 1.
    /// </summary>
    public static int GetDepChgApproval(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_username] FROM [changeapproval] WHERE [sys_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsChangeApproval = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsChangeApproval != null && dsChangeApproval.Tables.Count > 0 && dsChangeApproval.Tables[0].Rows.Count > 0)
        {
            return dsChangeApproval.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Request Type Action]

    /// <summary>
    /// Counts the request type action rows that name strUser.
    /// </summary>
    public static int GetDepReqTypeAction(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_username] FROM [requesttypeactions] WHERE [sys_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsReqTypeAction = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsReqTypeAction != null && dsReqTypeAction.Tables.Count > 0 && dsReqTypeAction.Tables[0].Rows.Count > 0)
        {
            return dsReqTypeAction.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Department Manager]

    /// <summary>
    /// Counts the [eclient] rows where strUser is the named manager user.
    /// </summary>
    public static int GetDepDeptManager(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_eclient_username] FROM [eclient] WHERE [sys_eclient_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsDepManager = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsDepManager != null && dsDepManager.Tables.Count > 0 && dsDepManager.Tables[0].Rows.Count > 0)
        {
            return dsDepManager.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Site Manager]

    /// <summary>
    /// Counts the sites where strUser is the named manager user.
    /// </summary>
    public static int GetDepSiteManager(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_site_username] FROM [site] WHERE [sys_site_username]=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsSiteManager = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsSiteManager != null && dsSiteManager.Tables.Count > 0 && dsSiteManager.Tables[0].Rows.Count > 0)
        {
            return dsSiteManager.Tables[0].Rows.Count;
        }
        return 0;
    }

    #endregion

    #region [Suspension]

    /// <summary>
    /// Counts the suspensions that strUser began or ended. A row that matches both conditions is
    /// still counted once. Only the begin-user column is selected, because only the count is read.
    /// </summary>
    public static int GetDepSuspension(string strUser)
    {
        SqlCommand sqlcmdType = new SqlCommand();
        sqlcmdType.CommandText = "SELECT [sys_suspend_begin_user] FROM [suspend] WHERE [sys_suspend_begin_user]=@strUser OR sys_suspend_end_user=@strUser";
        sqlcmdType.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strUser;
        sqlcmdType.Parameters.Add(sqlparam);

        DataSet dsSuspension = LayUtilDA.GetDSCMD(sqlcmdType);

        if (dsSuspension != null && dsSuspension.Tables.Count > 0 && dsSuspension.Tables[0].Rows.Count > 0)
        {
            return dsSuspension.Tables[0].Rows.Count;
        }
        return 0;
    }




    #endregion

    #region [Function]

    /// <summary>
    /// The reassignment methods from here on move every row owned by strName over to strtoUser in a
    /// single UPDATE. They delete nothing and check nothing. Any rows strtoUser already had stay in
    /// place alongside the moved ones. Each call stands alone, so a caller that runs several of
    /// them gets no shared transaction across the calls.
    /// </summary>
    public static bool UpdateUserStatusAccess(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        // The C# argument strName is bound to the SQL parameter @strUser. Keep the two parameter
        // names paired when you edit this.
        sqlcmdUpdUser.CommandText = "UPDATE [statusdeny] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves all of strName's request class links to strtoUser. If both users already have the same
    /// class, they end up with two identical links.
    /// </summary>
    public static bool UpdateUserReqClass(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [userrequestclass] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }
    /// <summary>
    /// Returns the request class ids linked to strName. A null name becomes an empty string so that
    /// the parameter always carries a value. With an empty name, only rows whose username is empty
    /// can match.
    /// </summary>
    public static DataSet SelctReqCls(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_requestclass_id] from [userrequestclass] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the ids of the request types that are assigned to strName, using the same
    /// null-to-empty rule.
    /// </summary>
    public static DataSet SelctReqTypeTo(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_requesttype_id] from [requesttype] where sys_requesttype_assignto = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the request type ids in [userrequesttype] for strName. This is a different table
    /// from the assignee column that SelctReqTypeTo reads.
    /// </summary>
    public static DataSet SelctReqType(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_requesttype_id] from [userrequesttype] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the analyst groups linked to strName.
    /// </summary>
    public static DataSet SelctReqAnl(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_analgroup] from [useranalgroup] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    /// <summary>
    /// Returns the site ids linked to strName in [analsite].
    /// </summary>
    public static DataSet SelctReqSite(string strName)
    {
        SqlCommand sqlcmdSelect = new SqlCommand();
        sqlcmdSelect.CommandText = "SELECT [sys_siteid] from [analsite] where sys_username = @strName";
        sqlcmdSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strName";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strName ?? string.Empty;
        sqlcmdSelect.Parameters.Add(sqlparam);

        return LayUtilDA.GetDSCMD(sqlcmdSelect);
    }

    #region [Exist Check]
    /// <summary>
    /// Returns the number of [analsite] rows for this site and user pair. 0 means the pair is
    /// absent. It is meant to be checked before calling InsReqSite, because that insert does no
    /// check of its own.
    /// </summary>
    public static int SelctExistReqSite(string strSite, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_siteid] from [analsite] where sys_siteid = @strSite and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramSite = new SqlParameter();
        paramSite.ParameterName = "@strSite";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strSite ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        paramSite = new SqlParameter();
        paramSite.ParameterName = "@strName";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        DataSet dsReqSite = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqSite != null && dsReqSite.Tables.Count > 0 && dsReqSite.Tables[0].Rows.Count > 0)
        {
            return dsReqSite.Tables[0].Rows.Count;
        }
        return 0;
    }

    public static bool InsReqSite(string strSite, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // The INSERT has no column list, so the values map to the table's columns in declared
        // order: site first, then user. Changing the column order or adding a column to [analsite]
        // breaks this statement.
        strInsert.CommandText = "INSERT INTO [analsite] values(@strSite,@strName)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramSite = new SqlParameter();
        paramSite.ParameterName = "@strSite";
        paramSite.Direction = ParameterDirection.Input;
        // Unlike the existence checks, the insert keeps null as is. A null argument leaves the
        // parameter without a value.
        paramSite.Value = strSite;
        strInsert.Parameters.Add(paramSite);

        paramSite = new SqlParameter();
        paramSite.ParameterName = "@strName";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strName;
        strInsert.Parameters.Add(paramSite);
        return LayUtilDA.RunSqlCmd(strInsert);
    }

    /// <summary>
    /// Returns the number of [useranalgroup] rows for this group and user pair. 0 means the pair is
    /// absent.
    /// </summary>
    public static int SelctExistReqAnl(string strAnlGrp, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_analgroup] from [useranalgroup] where sys_analgroup = @strAnlGrp and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramSite = new SqlParameter();
        paramSite.ParameterName = "@strAnlGrp";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strAnlGrp ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        paramSite = new SqlParameter();
        paramSite.ParameterName = "@strName";
        paramSite.Direction = ParameterDirection.Input;
        paramSite.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramSite);

        DataSet dsReqSite = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqSite != null && dsReqSite.Tables.Count > 0 && dsReqSite.Tables[0].Rows.Count > 0)
        {
            return dsReqSite.Tables[0].Rows.Count;
        }
        return 0;
    }

    public static bool InsReqAnl(string strReqGrp, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // Values are matched to columns by position. The group and user fill the first two
        // columns, and the literal 0 and four NULLs fill the remaining five. The table therefore
        // has to have exactly seven columns in that order.
        strInsert.CommandText = "INSERT INTO [useranalgroup] values(@strReqGrp,@strName,0,null,null,null,null)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqGrp = new SqlParameter();
        paramReqGrp.ParameterName = "@strReqGrp";
        paramReqGrp.Direction = ParameterDirection.Input;
        paramReqGrp.Value = strReqGrp;
        strInsert.Parameters.Add(paramReqGrp);

        paramReqGrp = new SqlParameter();
        paramReqGrp.ParameterName = "@strName";
        paramReqGrp.Direction = ParameterDirection.Input;
        paramReqGrp.Value = strName;
        strInsert.Parameters.Add(paramReqGrp);

        return LayUtilDA.RunSqlCmd(strInsert);
    }

    /// <summary>
    /// Returns the number of [userrequestclass] rows for this class and user pair. 0 means the pair
    /// is absent.
    /// </summary>
    public static int SelctExistReqCls(string strReqClsID, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_requestclass_id] from [userrequestclass] where sys_requestclass_id = @strReqClsID and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strReqClsID";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strReqClsID ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strName";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        DataSet dsReqGrp = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqGrp != null && dsReqGrp.Tables.Count > 0 && dsReqGrp.Tables[0].Rows.Count > 0)
        {
            return dsReqGrp.Tables[0].Rows.Count;
        }
        return 0;
    }

    /// <summary>
    /// Checks whether the request type is assigned to strName. Because the id is matched as well,
    /// the result is 0 or, when ids are unique, 1.
    /// </summary>
    public static int SelctExistReqTypeto(string strReqTypeID, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        strSelect.CommandText = "SELECT [sys_requesttype_id] from [requesttype] where sys_requesttype_id = @strReqTypeID and sys_requesttype_assignto = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strReqTypeID";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strReqTypeID ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        paramReqCls = new SqlParameter();
        paramReqCls.ParameterName = "@strName";
        paramReqCls.Direction = ParameterDirection.Input;
        paramReqCls.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramReqCls);

        DataSet dsReqGrp = LayUtilDA.GetDSCMD(strSelect);

        if (dsReqGrp != null && dsReqGrp.Tables.Count > 0 && dsReqGrp.Tables[0].Rows.Count > 0)
        {
            return dsReqGrp.Tables[0].Rows.Count;
        }
        return 0;
    }

    public static bool InsReqCls(string strReqClsID, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // The values here run user first, then class id. That is the opposite of the argument
        // order and of the other inserts, and it follows the column order of [userrequestclass].
        // Do not swap the values to match the method signature.
        strInsert.CommandText = "INSERT INTO [userrequestclass] values(@strName,@strReqClsID)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqClsID = new SqlParameter();
        paramReqClsID.ParameterName = "@strReqClsID";
        paramReqClsID.Direction = ParameterDirection.Input;
        paramReqClsID.Value = strReqClsID;
        strInsert.Parameters.Add(paramReqClsID);

        paramReqClsID = new SqlParameter();
        paramReqClsID.ParameterName = "@strName";
        paramReqClsID.Direction = ParameterDirection.Input;
        paramReqClsID.Value = strName;
        strInsert.Parameters.Add(paramReqClsID);
        return LayUtilDA.RunSqlCmd(strInsert);
    }

    /// <summary>
    /// Returns the number of [userrequesttype] rows for this request type and user pair. 0 means
    /// the pair is absent.
    /// </summary>
    public static int SelctExistReqType(string strReqType, string strName)
    {
        SqlCommand strSelect = new SqlCommand();
        // No space is needed before "from", because the closing bracket ends the identifier.
        strSelect.CommandText = "SELECT [sys_requesttype_id]" +
        "from [userrequesttype] where sys_requesttype_id = @strReqType and sys_username = @strName";
        strSelect.CommandType = System.Data.CommandType.Text;

        // Parameters are bound by name, so adding @strName before @strReqType does no harm.
        SqlParameter paramType = new SqlParameter();
        paramType.ParameterName = "@strName";
        paramType.Direction = ParameterDirection.Input;
        paramType.Value = strName ?? string.Empty;
        strSelect.Parameters.Add(paramType);

        paramType = new SqlParameter();
        paramType.ParameterName = "@strReqType";
        paramType.Direction = ParameterDirection.Input;
        paramType.Value = strReqType ?? string.Empty;
        strSelect.Parameters.Add(paramType);

        DataSet dsSelctSite = LayUtilDA.GetDSCMD(strSelect);

        if (dsSelctSite != null && dsSelctSite.Tables.Count > 0 && dsSelctSite.Tables[0].Rows.Count > 0)
        {
            return dsSelctSite.Tables[0].Rows.Count;
        }
        return 0;

    }

    public static bool InsReqType(string strReqType, string strName)
    {
        SqlCommand strInsert = new SqlCommand();
        // Values are matched by position, request type first and then user. This is the reverse of
        // the order used in [userrequestclass].
        strInsert.CommandText = "INSERT INTO [userrequesttype] values(@strReqType,@strName)";
        strInsert.CommandType = System.Data.CommandType.Text;

        SqlParameter paramReqType = new SqlParameter();
        paramReqType.ParameterName = "@strReqType";
        paramReqType.Direction = ParameterDirection.Input;
        paramReqType.Value = strReqType;
        strInsert.Parameters.Add(paramReqType);

        paramReqType = new SqlParameter();
        paramReqType.ParameterName = "@strName";
        paramReqType.Direction = ParameterDirection.Input;
        paramReqType.Value = strName;
        strInsert.Parameters.Add(paramReqType);

        return LayUtilDA.RunSqlCmd(strInsert);

    }

    #endregion


    /// <summary>
    /// Moves all of strName's site links to strtoUser. If both users already have the same site,
    /// the result holds two identical pairs.
    /// </summary>
    public static bool UpdateUserSite(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [analsite] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Reassigns the absence rows that strName owns. The approver column counted by
    /// GetAbsenceApprover is left as it is.
    /// </summary>
    public static bool UpdateUserUnAval(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [userunavail] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Reassigns whiteboard entries through sys_whiteboarduser. This table does not use
    /// sys_username.
    /// </summary>
    public static bool UpdateUserWhiteBoard(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [whiteboard] SET sys_whiteboarduser=@strtoUser WHERE sys_whiteboarduser=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's comment-viewed records to strtoUser.
    /// </summary>
    public static bool UpdateUserCommentsViewed(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [commentsviewed] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves authorship of every comment from strName to strtoUser. Afterwards, GetDepComm returns
    /// 0 for strName.
    /// </summary>
    public static bool UpdateUserComments(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [comments] SET sys_comment_user =@strtoUser WHERE sys_comment_user=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's callback rows to strtoUser.
    /// </summary>
    public static bool UpdateUserCallback(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [callback] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's [usercab] rows to strtoUser.
    /// </summary>
    public static bool UpdateUserCab(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [usercab] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }

    /// <summary>
    /// Moves strName's [userqamenu] rows to strtoUser. If strtoUser already has rows there, both
    /// sets remain.
    /// </summary>
    public static bool UpdateUserQAMenu(string strtoUser, string strName)
    {
        SqlCommand sqlcmdUpdUser = new SqlCommand();
        sqlcmdUpdUser.CommandText = "UPDATE [userqamenu] SET sys_username =@strtoUser WHERE sys_username=@strUser";
        sqlcmdUpdUser.CommandType = System.Data.CommandType.Text;

        SqlParameter sqlparam = new SqlParameter();
        sqlparam.ParameterName = "@strtoUser";
        sqlparam.Direction = ParameterDirection.Input;
        sqlparam.Value = strtoUser;
        sqlcmdUpdUser.Parameters.Add(sqlparam);

        SqlParameter sqlparam1 = new SqlParameter();
        sqlparam1.ParameterName = "@strUser";
        sqlparam1.Direction = ParameterDirection.Input;
        sqlparam1.Value = strName;
        sqlcmdUpdUser.Parameters.Add(sqlparam1);

        return LayUtilDA.RunSqlCmd(sqlcmdUpdUser);
    }


    #endregion
    #endregion

    #region merged from UserDA.5.cs
    /// <summary>
    /// 用戶資料庫操作類
    /// </summary>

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
    #endregion

    #region merged from UserDA.6.cs

    /// <summary>
    /// 获取创建些循环周期的suspension
    /// </summary>
    public static DataSet GetSuspension(string strReqId, string strSiteId, string strCompanyId, DateTime dtBegin, DateTime dtEnd)
    {
        // A suspension row is returned when it belongs to this request, site or company, or when
        // it is global. A global row has every scope column (request, problem, change, eclient,
        // site, company) NULL.
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE ((sys_request_id=@strReqId) OR (sys_siteid=@strSiteId) OR (sys_company_id=@strCompanyId) OR (sys_request_id is NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_eclient_id IS NULL AND sys_siteid is NULL AND sys_company_id is NULL)) " +
            "AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin) AND (sys_suspend_begin < @dtEnd)) ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strReqId";
        param.Direction = ParameterDirection.Input;
        // Any request id that fails LayUtil.IsNumeric is sent as -1 instead of the raw string. The
        // site, company and global branches of the WHERE still apply.
        if (LayUtil.IsNumeric(strReqId))
        {
            param.Value = strReqId;
        }
        else
        {
            param.Value = -1;
        }
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        // In SQL, sys_siteid=NULL never matches. A missing site therefore falls back to company
        // and global rows only. Pass DBNull.Value, not null: a null parameter Value is treated by
        // SqlClient as not supplied.
        param.Value = (object)strSiteId ?? DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strCompanyId";
        param.Direction = ParameterDirection.Input;
        param.Value = strCompanyId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strBegin";
        param.Direction = ParameterDirection.Input;
        param.Value = dtBegin;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@dtEnd";
        param.Direction = ParameterDirection.Input;
        param.Value = dtEnd;
        sqlCmd.Parameters.Add(param);
        // Rows come back ordered by start time. Callers walking the periods in sequence rely on
        // that order.
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// 获取全局suspension
    /// </summary>
    public static DataSet GetGlobalSuspensionReq(DateTime dtBegin)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // The global test names the same six scope columns as the scoped queries, in a different
        // order. A row with any one of them set is excluded.
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE sys_request_id IS NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_siteid IS NULL AND sys_eclient_id IS NULL AND sys_company_id IS NULL " +
            "AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin)) ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strBegin";
        param.Direction = ParameterDirection.Input;
        param.Value = dtBegin;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// This is the problem-ticket counterpart of GetSuspension. strId is matched against
    /// sys_problem_id instead of sys_request_id, and the window and global rules are the same.
    /// </summary>
    public static DataSet GetProblemSuspension(string strId, string strSiteId, string strCompanyId, DateTime dtBegin, DateTime dtEnd)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE ((sys_problem_id=@strId) OR (sys_siteid=@strSiteId) OR (sys_company_id=@strCompanyId) OR (sys_request_id is NULL AND sys_problem_id IS NULL AND sys_change_id IS NULL AND sys_siteid is NULL AND sys_eclient_id IS NULL AND sys_company_id is NULL)) " +
            "AND ( (sys_suspend_end IS NULL OR sys_suspend_end > @strBegin) AND (sys_suspend_begin < @dtEnd)) ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strId";
        param.Direction = ParameterDirection.Input;
        // A non-numeric problem id is replaced by -1, as in GetSuspension.
        if (LayUtil.IsNumeric(strId))
        {
            param.Value = strId;
        }
        else
        {
            param.Value = -1;
        }
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = (object)strSiteId ?? DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strCompanyId";
        param.Direction = ParameterDirection.Input;
        param.Value = strCompanyId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strBegin";
        param.Direction = ParameterDirection.Input;
        param.Value = dtBegin;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@dtEnd";
        param.Direction = ParameterDirection.Input;
        param.Value = dtEnd;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// This returns at most the rows whose sys_suspend_id equals strSusId. The ORDER BY only
    /// matters if that id is not unique.
    /// </summary>
    public static DataSet GetCPSus(string strSusId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT * FROM suspend WHERE sys_suspend_id=@strSusId ORDER BY sys_suspend_begin";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSusId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSusId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// This writes a site-scoped period: sys_siteid is set and sys_eclient_id is NULL.
    /// sys_company_id is not listed, so it takes the column default.
    /// </summary>
    public static bool InsertSiteCPSus(string strSiteId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        // The same user is recorded as both starter and ender, because the whole period is entered
        // at once.
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        // The department column is written as NULL explicitly. Otherwise the row would also count
        // as department-scoped.
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This writes a company-scoped period. Site and department are NULL, so only the company
    /// branch of the read queries matches it.
    /// </summary>
    public static bool InsertCompanyCPSus(string strComId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id,sys_company_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId,@strComId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strComId";
        param.Direction = ParameterDirection.Input;
        param.Value = strComId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// A row is global only if every scope column the read queries test is NULL. Here site and
    /// department are written as NULL, and the request, problem, change and company columns are not
    /// listed.
    /// </summary>
    public static bool InsertGlobalCPSus(DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This rewrites both ends and both user columns on one period. The scope columns are left
    /// untouched, so a period cannot move between site, department, company and global here.
    /// </summary>
    public static bool UpdCPSus(string strSusId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // No row is affected when strSusId matches nothing. What comes back from RunSqlCmd in that
        // case depends on LayUtilDA.
        sqlCmd.CommandText = "UPDATE suspend SET sys_suspend_begin=@start, sys_suspend_end=@end, sys_suspend_begin_user=@startuser, sys_suspend_end_user=@enduser WHERE sys_suspend_id=@strSusId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSusId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSusId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This writes a department-scoped period: the department id goes into sys_eclient_id and the
    /// site is NULL.
    /// </summary>
    public static bool InsertDeptCPSus(string strDeptId, DateTime start, DateTime end, string strUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO suspend(sys_suspend_begin, sys_suspend_end, sys_suspend_begin_user, sys_suspend_end_user, sys_siteid, sys_eclient_id) VALUES " +
        "(@start,@end,@startuser,@enduser,@strSiteId,@strDeptId)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@start";
        param.Direction = ParameterDirection.Input;
        param.Value = start;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@end";
        param.Direction = ParameterDirection.Input;
        param.Value = end;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@startuser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@enduser";
        param.Direction = ParameterDirection.Input;
        param.Value = strUser;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = DBNull.Value;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = strDeptId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This counts the requests tied to a site before the site is deleted or merged. The same
    /// pattern serves the other GetSiteDep* and GetSiteEUser counters.
    /// </summary>
    public static int GetSiteDepReq(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_request_id FROM request WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        // Every row is pulled just to take Rows.Count. For example, 250 requests on the site gives
        // 250.
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        // A null DataSet, a DataSet with no tables, and an empty table all yield 0. A failed query
        // is therefore indistinguishable from a site with no dependents.
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// This counts request templates on the site. The selected column is irrelevant; only the row
    /// count is used.
    /// </summary>
    public static int GetSiteDepReqTempl(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [requesttemplate] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteDepProblem(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [problem] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteDepChg(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [change] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteEUser(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [euser] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    public static int GetSiteDepAnalGrp(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM analgroupsite WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// Site-scoped suspensions count as dependents too. Deleting the site without moving them would
    /// leave rows pointing at a site that no longer exists.
    /// </summary>
    public static int GetSiteDepSuspention(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_siteid FROM [suspend] WHERE sys_siteid=@strSiteId";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// This detaches end users from the site instead of moving them. Afterwards GetSiteEUser
    /// returns 0 for that site.
    /// </summary>
    public static bool UpdSiteEUser(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [euser] SET sys_siteid=NULL WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This moves every row of the given table from the old site to the new one, for merges. The
    /// table name cannot be a parameter, so it is bracket-quoted with each ']' doubled, keeping it
    /// one identifier. For example, "a]b" becomes [a]]b].
    /// </summary>
    public static bool UpdSiteId(string strTbl, string strOldSiteId, string strNewSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // Only sys_siteid is touched. The table must have that column, or the statement fails.
        sqlCmd.CommandText = "UPDATE [" + (strTbl ?? "").Replace("]", "]]") + "] SET sys_siteid=@strNewSiteId WHERE sys_siteid=@strOldSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strOldSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldSiteId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strNewSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strNewSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdDeptId(string strTbl, string strOldDeptId, string strNewDeptId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // The department lives in sys_eclient_id. The table passed in must have that column.
        sqlCmd.CommandText = "UPDATE [" + (strTbl ?? "").Replace("]", "]]") + "] SET sys_eclient_id=@strNewDeptId WHERE sys_eclient_id=@strOldDeptId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strOldDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldDeptId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strNewDeptId";
        param.Direction = ParameterDirection.Input;
        param.Value = strNewDeptId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdComId(string strTbl, string strOldComId, string strNewComId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        // Rows already carrying the new company id are unaffected. After the update, no row in the
        // table keeps the old id.
        sqlCmd.CommandText = "UPDATE [" + (strTbl ?? "").Replace("]", "]]") + "] SET sys_company_id=@strNewComId WHERE sys_company_id=@strOldComId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strOldComId";
        param.Direction = ParameterDirection.Input;
        param.Value = strOldComId;
        sqlCmd.Parameters.Add(param);
        param = new SqlParameter();
        param.ParameterName = "@strNewComId";
        param.Direction = ParameterDirection.Input;
        param.Value = strNewComId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This removes the site's analyst links outright instead of reassigning them.
    /// </summary>
    public static bool DelSiteAnalSite(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM analsite WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelSiteAnalGrpSite(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM [analgroupsite] WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelSitePriorityAvail(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM priorityavail WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelSiteWhiteBoard(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM whiteboard WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Dependent rows have to be moved, cleared or deleted first, since this removes only the site
    /// row itself.
    /// </summary>
    public static bool DelSite(string strSiteId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM site WHERE sys_siteid=@strSiteId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSiteId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSiteId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This deletes only the company row. Records holding its sys_company_id need UpdComId first.
    /// </summary>
    public static bool DelCompany(string strCompanyId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM company WHERE sys_company_id=@sys_company_id";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_company_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strCompanyId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This deletes one period by its id. An unknown id deletes nothing.
    /// </summary>
    public static bool DelSus(string strSusId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM suspend WHERE sys_suspend_id=@strSusId";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@strSusId";
        param.Direction = ParameterDirection.Input;
        param.Value = strSusId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// This counts end users in a department before it is deleted. It returns 0 on a null or empty
    /// result, like the site counters.
    /// </summary>
    public static int GetDetpDepEUser(string strDeptId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT sys_eusername FROM euser WHERE sys_eclient_id=@sys_eclient_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_eclient_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strDeptId;
        sqlCmd.Parameters.Add(param);
        DataSet dsCP = LayUtilDA.GetDSCMD(sqlCmd);
        if (dsCP != null)
        {
            if (dsCP.Tables.Count > 0)
            {
                if (dsCP.Tables[0].Rows.Count > 0)
                {
                    return dsCP.Tables[0].Rows.Count;
                }
                else
                    return 0;
            }
            else
                return 0;
        }
        else
            return 0;
    }

    /// <summary>
    /// This deletes only the eclient row. End users still pointing at it must be moved first with
    /// UpdDeptId.
    /// </summary>
    public static bool DelDept(string strDeptId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM eclient WHERE sys_eclient_id=@sys_eclient_id";
        SqlParameter param = new SqlParameter();
        param.ParameterName = "@sys_eclient_id";
        param.Direction = ParameterDirection.Input;
        param.Value = strDeptId;
        sqlCmd.Parameters.Add(param);
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    #endregion

    #region merged from UserDA.7.cs


        #region "EndUser Maintenance"

        /// <summary>
        /// get end user list
        /// </summary>
        public static DataSet GetEndUsersList(out int recordCount
            , string strCompanyId, string strDeptId, int minRowNumber, int maxRowNumber, string companylevel,string strSite)
        {
            // An empty company id means nothing is selected yet, so the caller gets a null DataSet
            // and a count of 0 instead of a query.
            if (strCompanyId == "")
            {
                recordCount = 0;
                return null;
            }

            // The string "0" means "all" for company, department and site. The eight branches
            // below cover each mix of "0" and a real value, and the order of the tests decides
            // which branch wins.
            if (strCompanyId == "0" && strDeptId == "0" && strSite == "0")
            {
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(new SqlCommand("select COUNT(*) from euser")));
                // Both bounds are exclusive. With minRowNumber 0 and maxRowNumber 11 this returns
                // rows 1 to 10, so a page of n rows needs max = min + n + 1.
                return LayUtilDA.GetDSSQL("select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser)as InnerTable WHERE RowNumber > "+ minRowNumber.ToString() + " and RowNumber < "+ maxRowNumber.ToString());
            }

            // This branch filters by company only. recordCount comes from a second query, so it is
            // the total of matching users, not the size of the returned page.
            if (strCompanyId != "0" && strSite == "0" && strDeptId == "0")
            {
                SqlCommand cmd = new SqlCommand();
                // Company is matched exactly with "=". The site branches below use LIKE with a
                // leading wildcard instead.
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_company_id=@strComId)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);

                // Counting and paging are two separate round trips, so rows added in between can
                // make the count and the page differ by a few users.
                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_company_id =@strComId");
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // This branch filters by site only. The "%" prefix matches any sys_siteid that ends
            // with strSite. For "12", both "12" and "A12" match, but "120" does not.
            if (strCompanyId == "0" && strSite != "0" && strDeptId == "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where [sys_siteid] like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                // The wildcard goes into the parameter value, not the SQL text, so strSite itself
                // is still sent as data.
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            
            // This branch runs when company is "0" and both site and department are given.
            if(strCompanyId =="0" && strSite != "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                string site = "%" + strSite;
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_siteid like @site and sys_eclient_id = @sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.Parameters.AddWithValue("@site", site);
                cmd.CommandType = CommandType.Text;  
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id = @sys_eclient_id and sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // This branch filters by company and department with no site filter.
            if (strCompanyId != "0" && strSite == "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_company_id =@strComId and sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);
                param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);
                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id and sys_company_id like @strComId");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));

                return LayUtilDA.GetDSCMD(cmd);
            }
            // This branch filters by department only. sys_eclient_id is compared exactly.
            if (strCompanyId == "0" && strSite == "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            // This branch filters by company and by a site whose id ends with strSite.
            if (strCompanyId != "0" && strSite != "0" && strDeptId == "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_company_id=@strComId and sys_siteid like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_company_id =@strComId and sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            // When all three filters are given, companylevel decides whether the page query also
            // restricts by company.
            if (strCompanyId != "0" && strSite != "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                // Only the exact string "true" adds the company condition. Any other value,
                // including null or "True", takes the else branch.
                if (companylevel == "true")
                {
                    cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_company_id =@strComId and sys_siteid like @sys_siteid and sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                    cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                    cmd.CommandType = CommandType.Text;
                    SqlParameter param = new SqlParameter();
                    param.ParameterName = "@strComId";
                    param.Direction = ParameterDirection.Input;
                    param.Value = strCompanyId;
                    cmd.Parameters.Add(param);
                    param = new SqlParameter();
                    param.ParameterName = "@sys_eclient_id";
                    param.Direction = ParameterDirection.Input;
                    param.Value = strDeptId;
                    cmd.Parameters.Add(param);

                }
                else

                {
                    // Without company level, users of any company who share the site suffix and
                    // department are listed.
                    cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser WHERE sys_siteid like @sys_siteid and sys_eclient_id=@sys_eclient_id)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                    cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                    cmd.CommandType = CommandType.Text;
                    SqlParameter param = new SqlParameter();
                    param.ParameterName = "@sys_eclient_id";
                    param.Direction = ParameterDirection.Input;
                    param.Value = strDeptId;
                    cmd.Parameters.Add(param);
                }

                // The count adds the company condition only with company level, as the page query
                // does.
                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id and sys_siteid like @sys_siteid" + (companylevel == "true" ? " and sys_company_id =@strComId" : ""));
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                cntCmd.Parameters.AddWithValue("@strComId", strCompanyId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }
            // This is reached only by mixes the branches above do not cover. It returns null with
            // a count of 0, the same as the empty-company case.
            recordCount = 0;
            return null;
        }

        /// <summary>
        /// This returns the unpaged user list for a company and department. It keeps the same "0" =
        /// all and "" = none rules as the paged version.
        /// </summary>
        public static DataSet GetEndUsers(string strCompanyId, string strDeptId)
        {
            // An empty company id gives null rather than an empty DataSet, so callers must check
            // for null.
            if (strCompanyId == "")
            {
                return null;
            }

            // When both ids are "0", every end user is returned with no filter.
            if (strCompanyId == "0" && strDeptId == "0")
            {
                
                return LayUtilDA.GetDSSQL("SELECT * FROM euser");
            }

            // The department is tested after Trim, so a whitespace-only department counts as "not
            // given" here and the list is filtered by company alone.
            if (strCompanyId != "0" && strDeptId.Trim() == "")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "SELECT * FROM euser WHERE sys_company_id=@strComId";
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@strComId";
                param.Direction = ParameterDirection.Input;
                param.Value = strCompanyId;
                cmd.Parameters.Add(param);
                return LayUtilDA.GetDSCMD(cmd);
            }

            // When a department is given, only sys_eclient_id is used. The company id is not part
            // of this query.
            if (strCompanyId != "0" && strDeptId != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "SELECT * FROM euser WHERE sys_eclient_id=@sys_eclient_id";
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);
                return LayUtilDA.GetDSCMD(cmd);
            }
            // Company "0" with a real department, or company set with department "0", falls
            // through to null.
            return null;
        }
        #endregion

        #region "OutsideUser Maintenance"

        /// <summary>
        /// This overload is for outside users. It has no company filter, only department and site,
        /// with the same "0" = all convention and the same exclusive row bounds.
        /// </summary>
        public static DataSet GetEndUsersList(out int recordCount
            , string strDeptId, int minRowNumber, int maxRowNumber, string strSite)
        {
            // The "0" tests come before the empty-string test. A blank department with site "0"
            // therefore lands in this branch, not in the null return further down.
            if(strDeptId !="0" && strSite == "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_eclient_id= @sys_eclient_id )as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // The site is matched by suffix, as in the end-user list. "%" + strSite matches ids
            // ending with strSite.
            if(strDeptId =="0" && strSite != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_siteid like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // When both filters are given, department must match exactly and site by suffix, in
            // both the page and the count.
            if(strDeptId !="0" && strSite != "0")
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser where sys_eclient_id= @sys_eclient_id and sys_siteid like @sys_siteid)as InnerTable WHERE RowNumber > " + minRowNumber.ToString() + " and RowNumber < " + maxRowNumber.ToString();
                cmd.CommandType = CommandType.Text;
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@sys_eclient_id";
                param.Direction = ParameterDirection.Input;
                param.Value = strDeptId;
                cmd.Parameters.Add(param);
                cmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);

                SqlCommand cntCmd = new SqlCommand("select COUNT(*) from euser where sys_eclient_id =@sys_eclient_id and sys_siteid like @sys_siteid");
                cntCmd.Parameters.AddWithValue("@sys_eclient_id", strDeptId);
                cntCmd.Parameters.AddWithValue("@sys_siteid", "%" + strSite);
                recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(cntCmd));
                return LayUtilDA.GetDSCMD(cmd);
            }

            // Only when both values are empty strings does this return null with a count of 0.
            if(strDeptId == "" && strSite == "")
            {
                recordCount = 0;
                return null;
            }
            // Anything left, such as both "0", lists every end user. Here too the count and the
            // page are separate queries.
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(new SqlCommand("select COUNT(*) from euser")));
            return LayUtilDA.GetDSSQL("select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_eusername ASC) AS RowNumber FROM euser)as InnerTable WHERE RowNumber > "+ minRowNumber.ToString() + " and RowNumber < "+ maxRowNumber.ToString());
        }

        /// <summary>
        /// Department "0" returns all end users and "" returns null. Any other value is treated as
        /// a department id and matched exactly.
        /// </summary>
        public static DataSet GetEndUsers(string strDeptId)
        {
            // The "0" check comes first, so "0" never reaches the parameterised query.
            if (strDeptId == "0")
            {
                return LayUtilDA.GetDSSQL("SELECT * FROM euser");
            }

            if(strDeptId == "")
            {
                return null;
            }

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM euser WHERE sys_eclient_id=@sys_eclient_id";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eclient_id";
            param.Direction = ParameterDirection.Input;
            param.Value = strDeptId;
            cmd.Parameters.Add(param);
            return LayUtilDA.GetDSCMD(cmd);
        }

        /// <summary>
        /// Unlike the list methods, the site id here is matched exactly, with no wildcard. "12"
        /// does not match "A12".
        /// </summary>
        public static DataSet GetSiteEUsers(string strSiteId)
        {
            // An empty site id gives null instead of running the query.
            if(strSiteId == "")
            {
                return null;
            }

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM euser WHERE sys_siteid=@sys_siteid";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_siteid";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            cmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(cmd);

        }
        #endregion

        #region "User & Request Class Assign"
        /// <summary>
        /// This returns the request-class rows linked to one end user. An unknown user gives an
        /// empty table, not null, as far as this code goes.
        /// </summary>
        public static DataSet GetEndUserReqClass(string strEUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM enduserrequestclass WHERE sys_eusername=@sys_eusername";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEUser;
            cmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(cmd);
        }

        /// <summary>
        /// The inner join drops users whose sys_eclient_id has no matching eclient row, so such
        /// users get an empty result.
        /// </summary>
        public static DataSet GetDeptByEUser(string strEUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT eclient.* FROM eclient INNER JOIN euser ON eclient.sys_eclient_id = euser.sys_eclient_id WHERE sys_eusername=@sys_eusername";

            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEUser;
            cmd.Parameters.Add(param);

            return LayUtilDA.GetDSCMD(cmd);

        }

        /// <summary>
        /// The INSERT lists no columns, so the values must follow the table's column order: user
        /// name first, then request class id.
        /// </summary>
        public static bool AddReqClass2EndUser(string strUser, string strReqClass)
        {
            SqlCommand cmd = new SqlCommand();
            // Nothing here checks for an existing pair. Calling this twice for the same user and
            // class tries to insert the same row again.
            cmd.CommandText = "INSERT INTO enduserrequestclass values(@strUser,@strReqClass)";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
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
        /// This gives a new end user every request class that LibReqClassDA marks for new users. A
        /// null table means there is nothing to assign.
        /// </summary>
        public static void AddReqClass2NewEndUser(string strEndUser)
        {
            DataTable dt = LibReqClassDA.GetReqClass2NewEUser();
            if (dt == null)
                return;
            // Each class is inserted with its own command. There is no shared transaction, so
            // classes already added stay if a later insert fails.
            foreach (DataRow dr in dt.Rows)
            {
                // sys_requestclass_id is turned into a string because AddReqClass2EndUser takes
                // string ids.
                AddReqClass2EndUser(strEndUser, dr["sys_requestclass_id"].ToString());
            }
        }

        /// <summary>
        /// This removes every request class of the user at once. It is used before a full
        /// reassignment, and AddReqClass2EndUser can then add the new set.
        /// </summary>
        public static bool ClearEuserReqClass(string strUser)
        {

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "DELETE FROM enduserrequestclass WHERE sys_eusername=@strUser";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            cmd.Parameters.Add(param);

            return LayUtilDA.RunSqlCmd(cmd);

        }

        /// <summary>
        /// Both the user and the class must match, so only that one link is removed.
        /// </summary>
        public static bool RmvReqClassFrmEndUser(string strUser, string strReqClass)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "DELETE FROM enduserrequestclass WHERE sys_eusername=@strUser AND sys_requestclass_id=@strReqClass";
            cmd.CommandType = CommandType.Text; //  1) SqlCommand Property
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

        #endregion


        #region “Password Maintenance”
        public static bool UpdEndUserPass(string strEUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_updateEuserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uid";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strEUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            return LayUtilDA.RunSqlCmd(sqlcmd);
        }


        /// <summary>
        /// This checks a user password with sp_verifyUserPwd, which returns its result in a column
        /// named validpwd.
        /// </summary>
        public static bool ChkUserPass(string strUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_verifyUserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uname";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            DataSet ds = LayUtilDA.GetDSCMD(sqlcmd);

            // No DataSet, no table or no row all count as a failed check, so a failed call and a
            // wrong password look the same to the caller.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the text "1" counts as a match. Any other value, including DBNull, gives
                // false.
                if (ds.Tables[0].Rows[0]["validpwd"].ToString() == "1")
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This does the same as UpdEndUserPass but for [user] rows, through sp_updateUserPwd.
        /// </summary>
        public static bool UpdUserPass(string strUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_updateUserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uid";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            return LayUtilDA.RunSqlCmd(sqlcmd);
        }

        /// <summary>
        /// The parameters are bound by name, so the order they are added in does not matter.
        /// </summary>
        public static bool UpdUserEmailSignature(string strUser, string strBody)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [user] SET sys_emailsignature=@sys_emailsignature WHERE sys_username=@sys_username";
            cmd.CommandType = CommandType.Text;			//  1) SqlCommand Property
            cmd.Parameters.AddWithValue("@sys_username", strUser);
            cmd.Parameters.AddWithValue("@sys_emailsignature", strBody);
            return LayUtilDA.RunSqlCmd(cmd);
        }

        /// <summary>
        /// This is the end-user twin of ChkUserPass. It uses sp_verifyEuserPwd and the same rule
        /// that validpwd must be "1".
        /// </summary>
        public static bool ChkEUserPass(string strUser, string strPass)
        {
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.CommandText = "sp_verifyEuserPwd";
            sqlcmd.CommandType = CommandType.StoredProcedure;
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@uname";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strUser;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.ParameterName = "@pwd";
            sqlparam.Direction = ParameterDirection.Input;
            sqlparam.Value = strPass;
            sqlcmd.Parameters.Add(sqlparam);

            DataSet ds = LayUtilDA.GetDSCMD(sqlcmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["validpwd"].ToString() == "1")
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region “User Disable Function”
        /// <summary>
        /// A user who cannot be found, or a failed lookup, is reported as disabled, so an unknown
        /// name is never treated as active.
        /// </summary>
        public static bool IsEndUserDisable(string strEndUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT * FROM euser WHERE sys_eusername=@strEndUser";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strEndUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(cmd);

            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return true;
            }
            else if (ds.Tables[0].Rows[0]["sys_disabled"].ToString() == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The flag is written as the string "1" or "0", which matches what IsEndUserDisable
        /// compares against.
        /// </summary>
        public static bool DisableEUser(string strEndUser, bool bDisable)
        {
            SqlCommand cmd = new SqlCommand();
            // CommandType is not set here and defaults to Text. An unknown user name updates no
            // rows.
            cmd.CommandText = "UPDATE [euser] SET sys_disabled=@sys_disabled WHERE sys_eusername=@sys_eusername";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_disabled";
            param.Direction = ParameterDirection.Input;
            if (bDisable == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }

        /// <summary>
        /// This sets the same flag on staff rows in [user] instead of end users in [euser].
        /// </summary>
        public static bool DisableUser(string strUser, bool bDisable)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [user] SET sys_disabled=@sys_disabled WHERE sys_username=@sys_username";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_disabled";
            param.Direction = ParameterDirection.Input;
            if (bDisable == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }
        #endregion

        #region "Move User"

        //Action under action view for permanent move selected
        public static bool ActionEUser(string strEndUser, bool bAction)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [euser] SET sys_action=@sys_action WHERE sys_eusername=@sys_eusername";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_action";
            param.Direction = ParameterDirection.Input;
            if (bAction == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }

        //Action under update for permanent move selected
        public static bool ActionUpdateEUser(string strEndUser, bool bAction)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [euser] SET sys_selectedaction=@sys_action WHERE sys_eusername=@sys_eusername";
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@sys_eusername";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);
            param = new SqlParameter();
            param.ParameterName = "@sys_action";
            param.Direction = ParameterDirection.Input;
            if (bAction == true)
            {
                param.Value = "1";
            }
            else
            {
                param.Value = "0";
            }
            cmd.Parameters.Add(param);
            return LayUtilDA.RunSqlCmd(cmd);
        }
        #endregion
        #region “User Delete Function”
        /// <summary>
        /// This counts the requests raised by an end user. It loads the ids and returns the row
        /// count rather than running COUNT(*).
        /// </summary>
        public static int GetEndUserDepReq(string strEndUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_request_id FROM [request] WHERE sys_eusername=@strEndUser";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strEndUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(cmd);

            // No DataSet, no table and no rows all give 0, so a failed query looks the same as a
            // user with no requests.
            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return 0;
            }
            else
            {
                return ds.Tables[0].Rows.Count;
            }
        }

        /// <summary>
        /// This does the same as GetEndUserDepReq, but for rows in [change]. It also returns 0 on
        /// failure or when there are none.
        /// </summary>
        public static int GetEndUserDepChgReq(string strEndUser)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "SELECT sys_change_id FROM [change] WHERE sys_eusername=@strEndUser";
            cmd.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strEndUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEndUser;
            cmd.Parameters.Add(param);

            DataSet ds = LayUtilDA.GetDSCMD(cmd);

            if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
            {
                return 0;
            }
            else
            {
                return ds.Tables[0].Rows.Count;
            }
        }
        #endregion
    #endregion

    #region merged from UserDA.8.cs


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

        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        // The number of matching rows is returned. A null or empty result gives 0.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows.Count;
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
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // The first row is the lowest load because of the ORDER BY. An empty string means no
            // analyst qualified, and callers must handle that.
            strReturn = ds.Tables[0].Rows[0]["sys_username"].ToString();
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
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strReturn = ds.Tables[0].Rows[0]["sys_username"].ToString();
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
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strReturn = ds.Tables[0].Rows[0]["sys_username"].ToString();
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
        DataSet ds = LayUtilDA.GetDSSQL(@"SELECT [user].sys_username, [user].sys_assign, 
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
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strReturn = ds.Tables[0].Rows[0]["sys_username"].ToString();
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
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strReturn = ds.Tables[0].Rows[0]["sys_analgroup"].ToString();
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
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strReturn = ds.Tables[0].Rows[0]["sys_analgroup"].ToString();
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
        DataSet ds = LayUtilDA.GetDSSQL(@"SELECT analgroup.sys_analgroup, Count(request.sys_request_id) AS CountOfsys_request_id
FROM analgroup LEFT JOIN request ON analgroup.sys_analgroup = request.sys_assignedtoanalgroup
GROUP BY analgroup.sys_analgroup
ORDER BY Count(request.sys_request_id)");
        string strReturn = "";
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strReturn = ds.Tables[0].Rows[0]["sys_analgroup"].ToString();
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
        DataSet ds = LayUtilDA.GetDSCMD(cmd);
        string strReturn = "";
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            strReturn = ds.Tables[0].Rows[0]["sys_analgroup"].ToString();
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
WHERE sys_blockgroupemail = 0 AND ([user].sys_disabled IS NULL OR [user].sys_disabled <>1) AND useranalgroup.sys_analgroup=@strGrp";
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
    #endregion

    #region merged from UserDA.9.cs

    /// <summary>
    /// Saves every incoming and outgoing mail setting of one site in a single UPDATE. Parameters
    /// are bound by name, so the order they are added in does not have to follow the SET list.
    /// Ports and SSL flags arrive as strings and are passed through unchecked, so the database
    /// column types decide what is accepted.
    /// </summary>
    public static Boolean SaveSiteMails(String strSiteId, String inemailmethod, String inemailpopserver, String inemailpopusr, String inemailpoppwd, String inemailpopport, String inemailpopssl, String inemailimapserver, String inemailimapusr, String inemailimappwd, String inemailimapport, String inemailimapssl,
        String inemailimapmailbox, String outemailsmtpserver, String outemailsmtpport, String outemailsmtpuser, String outemailaddr, String outemailsmtppass, String outemailrpladdr, String outemaildispname, String outemailssl, String inemailimportrequests, String inemailimportcomments) {
        SqlCommand sqlCmd = new SqlCommand();
        // Only the row matching sys_siteid changes. An unknown site id updates no rows and is not
        // treated as an error here. The CDO and WebDAV columns are not in this list, so they keep
        // whatever value was saved earlier.
        sqlCmd.CommandText = "UPDATE site SET inemailmethod=@inemailmethod, inemailpopserver=@inemailpopserver, inemailpopusr=@inemailpopusr, inemailpoppwd=@inemailpoppwd, inemailpopport=@inemailpopport, inemailpopssl=@inemailpopssl, inemailimapserver=@inemailimapserver, inemailimapusr=@inemailimapusr, inemailimappwd=@inemailimappwd, inemailimapport=@inemailimapport, inemailimapssl=@inemailimapssl, inemailimapmailbox=@inemailimapmailbox, outemailsmtpserver=@outemailsmtpserver, outemailsmtpport=@outemailsmtpport, outemailsmtpuser=@outemailsmtpuser, outemailaddr=@outemailaddr, outemailsmtppass=@outemailsmtppass, outemailrpladdr=@outemailrpladdr, outemaildispname=@outemaildispname, outemailssl=@outemailssl, inemailimportrequests=@inemailimportrequests, inemailimportcomments=@inemailimportcomments WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        // AddWithValue and the explicit SqlParameter blocks give the same result here. Both bind
        // an input parameter whose type is taken from the string value.
        sqlCmd.Parameters.AddWithValue("@inemailmethod", inemailmethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopusr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopusr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpoppwd";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpoppwd;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopssl;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@inemailimapserver", inemailimapserver);
        sqlCmd.Parameters.AddWithValue("@inemailimapusr", inemailimapusr);
        sqlCmd.Parameters.AddWithValue("@inemailimappwd", inemailimappwd);
        sqlCmd.Parameters.AddWithValue("@inemailimapport", inemailimapport);
        sqlCmd.Parameters.AddWithValue("@inemailimapssl", inemailimapssl);
        sqlCmd.Parameters.AddWithValue("@inemailimapmailbox", inemailimapmailbox);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpuser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpuser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailaddr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailaddr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtppass";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtppass;
        sqlCmd.Parameters.Add(sqlPar);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailrpladdr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailrpladdr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemaildispname";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemaildispname;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        sqlCmd.Parameters.AddWithValue("@inemailimportrequests", inemailimportrequests);
        sqlCmd.Parameters.AddWithValue("@inemailimportcomments", inemailimportcomments);

        // The returned flag comes straight from RunSqlCmd. This method adds no check of its own on
        // the values or on how many rows were changed.
        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Switches a site to drop-folder mail. Both inemailmethod and outemailmethod get strMethod, so
    /// incoming and outgoing mail always use the same method after this call. The POP, IMAP and
    /// SMTP columns are left as they were.
    /// </summary>
    public static Boolean SaveSiteMailCDO(String strSiteId, String strMethod, String strDropFolder, String strFromAddress) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE site SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailcdodropfolder=@inemailcdodropfolder, outemailcdofromaddress=@outemailcdofromaddress WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        // The same value is bound a second time under its own name, because the statement needs
        // two distinct parameters.
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailcdodropfolder";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDropFolder;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailcdofromaddress";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strFromAddress;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Saves Exchange WebDAV access for a site. As with the CDO save, the in and out methods are
    /// both set from strMethod. strFrom is stored as inemailwebdavemail.
    /// </summary>
    public static Boolean SaveSiteMailWebDAV(String strSiteId, String strMethod, String strURL, String strUser, String strPass, String strFrom) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE site SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailwebdavexchangeurl=@inemailwebdavexchangeurl, inemailwebdavusername=@inemailwebdavusername,inemailwebdavpassword=@inemailwebdavpassword,inemailwebdavemail=@inemailwebdavemail WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavexchangeurl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strURL;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavusername";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavpassword", strPass);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavemail", strFrom);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// This is the company version of SaveSiteMailCDO. The columns and rules are the same, and the
    /// row is keyed by sys_company_id.
    /// </summary>
    public static Boolean SaveCompanyMailCDO(String strComId, String strMethod, String strDropFolder, String strFromAddress) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailcdodropfolder=@inemailcdodropfolder, outemailcdofromaddress=@outemailcdofromaddress WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strComId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailcdodropfolder";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDropFolder;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailcdofromaddress";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strFromAddress;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// This is the company version of SaveSiteMailWebDAV. Both methods are set from strMethod, and
    /// the row is keyed by sys_company_id.
    /// </summary>
    public static Boolean SaveCompanyMailWebDAV(String strComId, String strMethod, String strURL, String strUser, String strPass, String strFrom) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailmethod=@inemailmethod, outemailmethod=@outemailmethod, inemailwebdavexchangeurl=@inemailwebdavexchangeurl, inemailwebdavusername=@inemailwebdavusername,inemailwebdavpassword=@inemailwebdavpassword,inemailwebdavemail=@inemailwebdavemail WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strComId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailmethod";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMethod;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@outemailmethod", strMethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavexchangeurl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strURL;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailwebdavusername";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavpassword", strPass);
        sqlCmd.Parameters.AddWithValue("@inemailwebdavemail", strFrom);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Saves the overdue-request notification settings for one site: the threshold, the group to
    /// notify and the notify interval.
    /// </summary>
    public static Boolean SaveSiteSetting(String strSiteId, String strMailOverReq, String strMailUserGrp, String strMailUserGrpIntvl) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE site SET sys_requestsover=@sys_requestsover,sys_requestsovernotifygroup=@sys_requestsovernotifygroup,sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq WHERE sys_siteid=@sys_siteid";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_siteid";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strSiteId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsover";
        sqlPar.Direction = ParameterDirection.Input;
        // A value that is not numeric, including an empty string, is stored as 0. For example
        // "abc" becomes 0, while "5" is passed on as the string "5" and the server converts it.
        if(LayUtil.IsNumeric(strMailOverReq)) {
            sqlPar.Value = strMailOverReq;
        } else {
            sqlPar.Value = 0;
        }        
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifygroup";
        sqlPar.Direction = ParameterDirection.Input;
        
        // "0" is the value for no group, and it is stored as NULL rather than 0. This lets the
        // column hold NULL when no group is chosen instead of pointing at group 0. Any other
        // value, including an empty string, is stored as given.
        if(strMailUserGrp == "0") {
            sqlPar.Value = System.DBNull.Value;
        } else {
            sqlPar.Value = strMailUserGrp;
        }
        
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifyfreq";
        sqlPar.Direction = ParameterDirection.Input;
        // The interval is not checked here. A non-numeric value reaches the database unchanged.
        sqlPar.Value = strMailUserGrpIntvl;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }

    /// <summary>
    /// Saves POP and SMTP settings for a company. inemailmethod, the IMAP columns and the import
    /// flags are not in this statement, so they keep their stored values.
    /// </summary>
    public static Boolean SaveCompanyMails(String strCompanyId, String inemailpopserver, String inemailpopusr, String inemailpoppwd, String inemailpopport, String inemailpopssl, String outemailsmtpserver, String outemailsmtpport, String outemailsmtpuser, String outemailaddr, String outemailsmtppass, String outemailrpladdr, String outemaildispname, String outemailssl) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailpopserver=@inemailpopserver, inemailpopusr=@inemailpopusr, inemailpoppwd=@inemailpoppwd, inemailpopport=@inemailpopport, inemailpopssl=@inemailpopssl, outemailsmtpserver=@outemailsmtpserver, outemailsmtpport=@outemailsmtpport, outemailsmtpuser=@outemailsmtpuser, outemailaddr=@outemailaddr, outemailsmtppass=@outemailsmtppass, outemailrpladdr=@outemailrpladdr, outemaildispname=@outemaildispname, outemailssl=@outemailssl WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strCompanyId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopusr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopusr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpoppwd";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpoppwd;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopssl;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpuser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpuser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailaddr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailaddr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtppass";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtppass;
        sqlCmd.Parameters.Add(sqlPar);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailrpladdr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailrpladdr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemaildispname";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemaildispname;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// This is the company version of SaveSiteSetting. Non-numeric thresholds become 0 here as
    /// well. The group value is stored exactly as passed, so "0" is saved as "0" and not as NULL.
    /// </summary>
    public static Boolean SaveCompanySetting(String strCompanyId, String strMailOverReq, String strMailUserGrp, String strMailUserGrpIntvl) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET sys_requestsover=@sys_requestsover,sys_requestsovernotifygroup=@sys_requestsovernotifygroup,sys_requestsovernotifyfreq=@sys_requestsovernotifyfreq WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strCompanyId;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsover";
        sqlPar.Direction = ParameterDirection.Input;
        if (LayUtil.IsNumeric(strMailOverReq)) {
            sqlPar.Value = strMailOverReq;
        } else {
            sqlPar.Value = 0;
        }
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifygroup";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMailUserGrp;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_requestsovernotifyfreq";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strMailUserGrpIntvl;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }

    /// <summary>
    /// Saves the full company mail configuration, with the same columns as SaveSiteMails. The POP
    /// SSL column is filled from the parameter named inemailssl.
    /// </summary>
    public static Boolean SaveComMails(String strComId, String inemailmethod, String inemailpopserver, String inemailpopusr, String inemailpoppwd, String inemailpopport, String inemailssl, String inemailimapserver,
        String inemailimapusr, String inemailimappwd, String inemailimapport, String inemailimapssl, String inemailimapmailbox, String outemailsmtpserver, String outemailsmtpport, String outemailsmtpuser, String outemailaddr,
        String outemailsmtppass, String outemailrpladdr, String outemaildispname, String outemailssl, String inemailimportrequests, String inemailimportcomments) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE company SET inemailmethod=@inemailmethod, inemailpopserver=@inemailpopserver, inemailpopusr=@inemailpopusr, inemailpoppwd=@inemailpoppwd, inemailpopport=@inemailpopport, inemailpopssl=@inemailpopssl, inemailimapserver=@inemailimapserver, inemailimapusr=@inemailimapusr, inemailimappwd=@inemailimappwd, inemailimapport=@inemailimapport, inemailimapssl=@inemailimapssl, inemailimapmailbox=@inemailimapmailbox, outemailsmtpserver=@outemailsmtpserver, outemailsmtpport=@outemailsmtpport, outemailsmtpuser=@outemailsmtpuser, outemailaddr=@outemailaddr, outemailsmtppass=@outemailsmtppass, outemailrpladdr=@outemailrpladdr, outemaildispname=@outemaildispname, outemailssl=@outemailssl, inemailimportrequests=@inemailimportrequests, inemailimportcomments=@inemailimportcomments  WHERE sys_company_id=@sys_company_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_company_id";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strComId;
        sqlCmd.Parameters.Add(sqlPar);
        // SqlClient matches this name to @inemailmethod in the statement even though it has no
        // leading @.
        sqlCmd.Parameters.AddWithValue("inemailmethod",inemailmethod);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopusr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopusr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpoppwd";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpoppwd;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailpopport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@inemailpopssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = inemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        sqlCmd.Parameters.AddWithValue("@inemailimapserver", inemailimapserver);
        sqlCmd.Parameters.AddWithValue("@inemailimapusr", inemailimapusr);
        sqlCmd.Parameters.AddWithValue("@inemailimappwd", inemailimappwd);
        sqlCmd.Parameters.AddWithValue("@inemailimapport", inemailimapport);
        sqlCmd.Parameters.AddWithValue("@inemailimapssl", inemailimapssl);
        sqlCmd.Parameters.AddWithValue("@inemailimapmailbox", inemailimapmailbox);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpserver";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpserver;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpport";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpport;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtpuser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtpuser;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailaddr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailaddr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailsmtppass";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailsmtppass;
        sqlCmd.Parameters.Add(sqlPar);

        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailrpladdr";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailrpladdr;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemaildispname";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemaildispname;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@outemailssl";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = outemailssl;
        sqlCmd.Parameters.Add(sqlPar);

        sqlCmd.Parameters.AddWithValue("@inemailimportrequests", inemailimportrequests);
        sqlCmd.Parameters.AddWithValue("@inemailimportcomments", inemailimportcomments);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Returns the sites whose mail the given user imports. A site qualifies when its incoming
    /// method is 'cdo' with a drop folder that is neither NULL nor empty. It also qualifies when it
    /// has a POP server that is neither NULL nor empty. A site with only IMAP settings is not
    /// returned. Sites are limited to those linked to the user in analsite.
    /// </summary>
    public static DataSet GetUserPop3Site(String strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        // Both NULL and '' are tested, because an empty string is not NULL in SQL and would
        // otherwise count as configured.
        sqlCmd.CommandText = "SELECT * FROM [site] WHERE ((inemailmethod='cdo' AND inemailcdodropfolder IS NOT NULL AND inemailcdodropfolder<>'' ) OR (inemailpopserver IS NOT NULL AND inemailpopserver<>'')) AND sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@sys_username)" ;
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@sys_username";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);
        return (LayUtilDA.GetDSCMD(sqlCmd));
    }

    /// <summary>
    /// Adds one row for each login, with the server's current time from GetDate(). Nothing stops a
    /// second row for the same user, so one user can have several rows.
    /// </summary>
    public static Boolean InsUserSession(String strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        // The INSERT has no column list, so it depends on userloggin having exactly these two
        // columns in this order: user name first, then time. Adding or reordering columns in the
        // table breaks this statement.
        sqlCmd.CommandText = "INSERT INTO userloggin VALUES(@strUser, GetDate())";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strUser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Removes every row for the user in one statement. This includes duplicates left by repeated
    /// logins.
    /// </summary>
    public static Boolean DelUserSession(String strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM userloggin WHERE sys_username=@strUser";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strUser";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strUser;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// DISTINCT is needed because InsUserSession can store several rows for the same user. The
    /// result holds one row per user.
    /// </summary>
    public static DataSet GetUsersInSession() {
        return LayUtilDA.GetDSSQL("SELECT DISTINCT(sys_username) FROM userloggin");
    }

    /// <summary>
    /// Deletes every session row for all users, with no filter.
    /// </summary>
    public static Boolean ClearUserSession() {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM userloggin";
        sqlCmd.CommandType = CommandType.Text;
        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Adds a change-approval board group with a name and a description. The INSERT has no column
    /// list, so it depends on [cab] having exactly two columns in the order name, description.
    /// </summary>
    public static Boolean InsCabGrp(String strName, String strDesc) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO [cab] VALUES(@strName,@strDesc)";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strName";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strName;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strDesc";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    /// <summary>
    /// Renames a group and replaces its description. sys_cab is both the match key and a column
    /// that changes. If strOldName matches no row, nothing changes. Rows elsewhere that refer to
    /// the old name are not updated by this statement.
    /// </summary>
    public static Boolean UpdCabGrp(String strOldName, String strName, String strDesc) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE [cab] SET sys_cab=@strName,sys_cab_description=@strDesc WHERE sys_cab=@strOldName";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strName";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strName;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strOldName";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strOldName;
        sqlCmd.Parameters.Add(sqlPar);
        sqlPar = new SqlParameter();
        sqlPar.ParameterName = "@strDesc";
        sqlPar.Direction = ParameterDirection.Input;
        sqlPar.Value = strDesc;
        sqlCmd.Parameters.Add(sqlPar);

        return (LayUtilDA.RunSqlCmd(sqlCmd));
    }
    #endregion

    #region merged from userda.10.cs

    /// <summary>
    /// This returns the user's quick-access entries in their saved order, joined to the menu
    /// library for text, URL, category, icon and key. An entry whose menu id is not in the library
    /// is left out.
    /// </summary>
    public static DataSet GetUserQA(String strUser)
    {
        SqlCommand objCommand = new SqlCommand();

        // The unqualified sys_username resolves to the userqamenu column.
        objCommand.CommandText = "SELECT qamenulib.sys_menu_text,qamenulib.sys_menu_url,qamenulib.sys_menu_category,qamenulib.sys_menu_icon,qamenulib.sys_menu_key,userqamenu.sys_menu_id,userqamenu.sys_menu_val,userqamenu.sys_menu_val2 FROM userqamenu,qamenulib WHERE qamenulib.sys_menu_id=userqamenu.sys_menu_id AND sys_username=@strUser ORDER BY userqamenu.sys_menu_order";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUser;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    public static DataSet GetQALib()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM qamenulib Order BY sys_menu_order");
    }

    /// <summary>
    /// This removes all of the user's quick-access entries. The method returns RunSqlCmd's success
    /// flag.
    /// </summary>
    public static Boolean ClearUserQA(String strUser)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM userqamenu WHERE sys_username=@strUser";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUser;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>
    /// sys_menu_order takes the int given. The order in which GetUserQA lists entries depends on
    /// it.
    /// </summary>
    public static Boolean InsUserQA(String strUser, String strMenuId, String strVal, String strVal2, int strOrder)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "INSERT INTO userqamenu(sys_username, sys_menu_id, sys_menu_val,sys_menu_val2,sys_menu_order)  VALUES(@strUser, @strMenuId, @strVal,@strVal2, @strOrder)";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUser";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUser;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strMenuId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strMenuId;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strVal";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strVal;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strVal2";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strVal2;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strOrder";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strOrder;
        objCommand.Parameters.Add(objParam);
        
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    public static DataSet GetUserADSel(String strId)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "SELECT * FROM directoryincl WHERE sys_ldapserver_id=@strId";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    public static Boolean InsUserADSel(String strId,String strNodeSel)
    {
        SqlCommand objCommand = new SqlCommand();

        // There is no column list, so the values must follow the table's column order: server id,
        // then node.
        objCommand.CommandText = "INSERT INTO directoryincl VALUES (@strId, @strNodeSel)";

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strNodeSel";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strNodeSel;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>
    /// This runs a DELETE through GetDSCMD and returns whatever DataSet that yields, not a success
    /// flag.
    /// </summary>
    public static DataSet DelUserADSel(String strId)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM [directoryincl] WHERE sys_ldapserver_id=@strId";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    public static DataSet GetUserADMapping(String strId)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "SELECT * FROM [directorymapping] WHERE sys_ldap_id=@strId";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    /// <summary>
    /// The caller's SQL text runs exactly as given, with no parameters added.
    /// </summary>
    public static Boolean UpdUserInfo(String strSQL)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = strSQL;
        objCommand.CommandType = CommandType.Text;
     
        return LayUtilDA.RunSqlCmd(objCommand);
    }

        /// <summary>
        /// The caller's SQL text runs exactly as given, with no parameters added.
        /// </summary>
        public static Boolean InsUserInfo(String strSQL)
    {
        SqlCommand objCommand = new SqlCommand();
        objCommand.CommandText = strSQL;
        objCommand.CommandType = CommandType.Text;

        return LayUtilDA.RunSqlCmd(objCommand);
    }
    public static DataSet GetUserADMappingField(String strId,String strUserField)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "SELECT * FROM [directorymapping] WHERE sys_ldap_id=@strId AND sys_euser_attribute=@strUserField";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUserField";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserField;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }

    /// <summary>
    /// This is true only when at least one mapping row matches both the server id and the user
    /// field.
    /// </summary>
    public static Boolean CheckExistUserFldMapping(String strId, String strName)
    {
        DataSet ds = GetUserADMappingField(strId, strName);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }

        return false;
    }

    public static Boolean InsUserFldMapping(String strId, String strUserFld, String strADAttr)
    {
        SqlCommand objCommand = new SqlCommand();

        // There is no column list, so the values must follow the table's column order: directory
        // id, user field, directory attribute.
        objCommand.CommandText = "INSERT INTO directorymapping VALUES (@strId,@strUserFld, @strADAttr)";

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUserFld";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserFld;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strADAttr";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strADAttr;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    public static Boolean UpdUserFldMapping(String strId, String strOldUserFld, String strUserFld, String strADAttr)
    {
        SqlCommand objCommand = new SqlCommand();

        // The mapping is found by its old user field. This lets the user field itself be renamed
        // in the same statement.
        objCommand.CommandText = "Update directorymapping SET sys_euser_attribute=@strUserFld, sys_ad_attribute=@strADAttr WHERE sys_ldap_id=@strId AND sys_euser_attribute=@strOldUserFld";

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strOldUserFld";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strOldUserFld;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strUserFld";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserFld;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strADAttr";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strADAttr;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);
        return LayUtilDA.RunSqlCmd(objCommand);
    }

    /// <summary>
    /// This returns a DataSet from GetDSCMD, not a success flag.
    /// </summary>
    public static DataSet DelUserADMappingField(String strId, String strUserField)
    {
        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM [directorymapping] WHERE sys_ldap_id=@strId AND sys_euser_attribute=@strUserField";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@strUserField";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strUserField;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@strId";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = strId;
        objCommand.Parameters.Add(objParam);

        return LayUtilDA.GetDSCMD(objCommand);
    }
    public static String GetAbsenceMaxId()
    {
        
        // MAX over an empty table gives DBNull, which becomes an empty string, not "0".
        DataTable MaxDS = LayUtilDA.GetDTSQL("SELECT MAX(sys_userunavail_id) FROM userunavail");
        if (MaxDS != null && MaxDS.Rows.Count > 0)
        {
            return MaxDS.Rows[0][0].ToString();
        }

        return "0";
    }

    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id)
    {
        // These overloads fill in the defaults: a null approver, and a status of 0, which is
        // stored as NULL.
        InsertAbsence(Subject,  Start,  End,  RecurrenceRule,  RecurrenceParentID,  RecurrenceState,  AbsentUser,  AbsenceReason,  AbsenceApprover,  AbsenceStatus,  sys_username,  sys_userunavailreason_id,  null, 0);
    }
    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver)
    {
        InsertAbsence(Subject,  Start,  End,  RecurrenceRule,  RecurrenceParentID,  RecurrenceState,  AbsentUser,  AbsenceReason,  AbsenceApprover,  AbsenceStatus,  sys_username,  sys_userunavailreason_id, sys_approver, 0);
    }
    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id,  int sys_status_id)
    {
        InsertAbsence(Subject,  Start,  End,  RecurrenceRule,  RecurrenceParentID,  RecurrenceState,  AbsentUser,  AbsenceReason,  AbsenceApprover,  AbsenceStatus,  sys_username,  sys_userunavailreason_id, null, sys_status_id);
    }
    public static void InsertAbsence(String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver, int sys_status_id)
    {
        // An absence with no owner is dropped silently. No row is written and nothing is synced or
        // mailed.
        if (sys_username == null) return;
        

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "INSERT INTO [userunavail](sys_username, sys_userunavail_startdatetime, sys_userunavail_enddatetime,sys_userunavailreason_id,sys_userunavail_note, sys_status_id, sys_approver) VALUES(@sys_username, @Start, @End, @sys_userunavailreason_id, @Subject, @sys_status_id, @sys_approver); SELECT SCOPE_IDENTITY()";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@sys_username";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_username;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Start";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = Start;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@End";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = End;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_userunavailreason_id";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_userunavailreason_id;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_approver";
        objParam.Direction = ParameterDirection.Input;
        // An empty or null approver is stored as NULL. UpdateAbsence turns only null into NULL, so
        // an empty string is stored as is there.
        if (sys_approver == null || sys_approver == "")
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_approver;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Subject";
        objParam.Direction = ParameterDirection.Input;
        // A null note is stored as NULL. An empty note is stored as an empty string.
        if (Subject == null)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = Subject;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_status_id";
        objParam.Direction = ParameterDirection.Input;
        // A status of 0 means none and is stored as NULL. Later code still passes "0" to
        // IsStatusApproved.
        if (sys_status_id == 0)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_status_id;

        objCommand.Parameters.Add(objParam);

        object objAbsenceId = LayUtilDA.ExecuteCommandString_ExecuteScalar(objCommand);
        if (objAbsenceId == null)
        {
            // If the row was not written, nothing is synced to the mail server and no email is
            // sent.
            return;
        }

        //The id of the row just inserted
        String strAbsenceMax = objAbsenceId.ToString();

        String strApprover = sys_approver;

        String strAbsenceUser = sys_username;
        String strAbsenceUserEmail = GetAbsenceUseremail(sys_username);
        DateTime dtAbsenceStart = Start;
        DateTime dtAbsenceEnd = End;
        String strAbsenceStatus = sys_status_id.ToString();

        //Read global settings for exchange URL/login/account/password

        System.Data.DataTable dt = AppDA.GetGlobalValue();
        Hashtable gValue = new Hashtable();
        // If a setting name appears more than once, the value from the last row wins.
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow rowItem in dt.Rows)
            {
                gValue[rowItem["sys_setting_name"].ToString()] = rowItem["sys_setting_value"].ToString();
            }
        }

        // This flag gates all follow-up work. When it is false, a new absence is neither put in a
        // calendar nor mailed to the approver. Convert.ToBoolean accepts only "true" or "false",
        // in any case.
        if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"].ToString()))
        {
            // An absence that is approved when created goes straight into the calendar. Any other
            // status takes the approver email branch.
            if ((IsStatusApproved(strAbsenceStatus)) == true)
            {
                //New Approved Status
                    String strErrDetail = "";
                    String strExchangeItemId = "";
                // An empty server URL turns calendar sync off. The absence stays in the database
                // only.
                if (gValue["appabsenceexchangeurl"].ToString() != "")
                {

                    // The appointment is booked for the user's email address, not the login name.
                    // The flag is always true here because of the outer check.
                    if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
                    {
                        strAbsenceUser = strAbsenceUserEmail;
                    }
                    if (LayUtil.CreateExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), strAbsenceUser, Subject, dtAbsenceStart, dtAbsenceEnd, out strExchangeItemId, out strErrDetail))
                    {
                        // The calendar item id is stored against the new row so that a later
                        // update or delete can find the appointment.
                        UpdateAbsenceItemId(strAbsenceMax, strExchangeItemId);
                        return;
                    }
                    else
                    {
                        // A failed calendar booking is only logged. The database row stays in
                        // place, with no item id.
                        LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);

                        return;
                    }

                }
            }
            else
            {
                //Not approved, send mail if flag is yes
                if (gValue["appemailapproveruserabsenceflag"].ToString() == "true" && strApprover != "")
                {
                    DataSet UserDS = GetUserInfo(strApprover);
                    DataSet PathDS = GetAppPath();

                    String strPath = "";
                    // When no app path row exists, {{serverpath}} is filled with an empty string.
                    if (PathDS != null && PathDS.Tables.Count > 0 && PathDS.Tables[0].Rows.Count > 0)
                    {
                        DataRow PathDR = PathDS.Tables[0].Rows[0];

                        strPath = PathDR["sys_admin_value"].ToString();
                    }

                    if (UserDS != null && UserDS.Tables.Count > 0 && UserDS.Tables[0].Rows.Count > 0)
                    {
                        DataRow UserDR = UserDS.Tables[0].Rows[0];

                        String username = UserDR["sys_email"].ToString();

                        // An approver without an email address gets no notification. This is not
                        // reported.
                        if (username != "")
                        {
                            Hashtable objCompose = new Hashtable();
                            objCompose["{{subject}}"] = Subject;
                            // "d" gives the short date pattern of the current culture, so the date
                            // format follows the server's culture settings.
                            objCompose["{{startdate}}"] = dtAbsenceStart.ToString("d");
                            objCompose["{{starttime}}"] = dtAbsenceStart.ToString("HH:mm");
                            objCompose["{{enddate}}"] = dtAbsenceEnd.ToString("d");
                            objCompose["{{endtime}}"] = dtAbsenceEnd.ToString("HH:mm");
                            objCompose["{{type}}"] = sys_userunavailreason_id;
                            // In this branch the login name is used, because the switch to email
                            // happens only in the approved branch.
                            objCompose["{{absenceuser}}"] = strAbsenceUser;
                            objCompose["{{approver}}"] = strApprover;
                            // This is the id read back after the insert. The email uses it to
                            // point at the new absence.
                            objCompose["{{id}}"] = strAbsenceMax;
                            objCompose["{{serverpath}}"] = strPath;

                            LayUtil.SendOutEmail(gValue, "userabsenceapprover", username, objCompose);
                        }//if(username!="")
                    }//if approver found
                }//if email notification flag is true
            }
        }
    }//end insert absence

    public static void DeleteAbsence(String ID)
    {

        //Prevent SQL injection
        int ID_Int = Int32.Parse(ID);


        // The row is read before it is deleted, because its owner and calendar item id are needed
        // afterwards and will be gone once the row is removed.
        System.Data.DataTable infotable = GetUserAbsenceById(ID_Int);
        if (infotable == null || infotable.Rows.Count  <= 0)
        {
            return; //no data found to delete
        }
        
        // The owner's login name is passed to the mail server as is, without the email lookup that
        // insert and update use.
        String strAbsenceUser = infotable.Rows[0]["sys_username"].ToString();

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "DELETE FROM [userunavail] WHERE sys_userunavail_id=@ID";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@ID";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = ID;
        objCommand.Parameters.Add(objParam);

        Boolean Res = LayUtilDA.RunSqlCmd(objCommand);
        if (Res)
        {
            //To Exchange to delete
            DataRow infoRow = infotable.Rows[0];
            // The item id comes from the LEFT JOIN. It is empty when the absence was never booked
            // in a calendar, and then nothing on the mail server is touched.
            String objExchangeItemId = infoRow["ExchangeItemId"].ToString();

            if (objExchangeItemId == "")
            {
                return;
            }

            System.Data.DataTable dt = AppDA.GetGlobalValue();
            Hashtable gValue = new Hashtable();
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow rowItem in dt.Rows)
                {
                    gValue[rowItem["sys_setting_name"].ToString()] = rowItem["sys_setting_value"].ToString();
                }
            }

            String strErrMsg = "";

            // Unlike the other paths, the URL is not checked for being empty before this call.
            if (LayUtil.DeleteExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), objExchangeItemId, out strErrMsg, strAbsenceUser))
            {
                DelAbsenceItemId(ID);
            }
            else
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrMsg, DateTime.Now);
                // The item id link is removed even if the calendar delete failed, so the error log
                // holds the only trace of an appointment left behind.
                DelAbsenceItemId(ID);
            }
        }
    }//end DeleteAbsence

    /// <summary>
    /// These overloads fill in the same defaults as InsertAbsence: a null approver and a status of
    /// 0.
    /// </summary>
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id)
    {
        UpdateAbsence(ID, Subject, Start, End, RecurrenceRule, RecurrenceParentID, RecurrenceState, AbsentUser, AbsenceReason, AbsenceApprover, AbsenceStatus, sys_username, sys_userunavailreason_id, null, 0);
    }
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver)
    { 
        UpdateAbsence(ID, Subject, Start, End, RecurrenceRule, RecurrenceParentID, RecurrenceState, AbsentUser, AbsenceReason, AbsenceApprover, AbsenceStatus, sys_username, sys_userunavailreason_id, sys_approver, 0);
    }
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, int sys_status_id)
    {
        UpdateAbsence(ID, Subject, Start, End, RecurrenceRule, RecurrenceParentID, RecurrenceState, AbsentUser, AbsenceReason, AbsenceApprover, AbsenceStatus, sys_username, sys_userunavailreason_id, null, sys_status_id);
    }
    public static void UpdateAbsence(String ID, String Subject, DateTime Start, DateTime End, String RecurrenceRule, Object RecurrenceParentID, RecurrenceState RecurrenceState, String AbsentUser, String AbsenceReason, String AbsenceApprover, int AbsenceStatus, String sys_username, String sys_userunavailreason_id, String sys_approver, int sys_status_id)
    {
        if (sys_username == null)
        {
            return;

        }
        
        // A non-numeric id throws a FormatException here, before any database work.
        int ID_int = Int32.Parse(ID);

        // The row is read before the update. It supplies the old status and the calendar item id,
        // which decide what sync is needed.
        System.Data.DataTable infotable = GetUserAbsenceById(ID_int);
        // The email is looked up before checking that the row exists. It is only used when the
        // email flag is true.
        String strAbsenceUserEmail = GetAbsenceUseremail(sys_username);

        // Updating an id that does not exist is a silent no-op. No insert happens.
        if (infotable == null || infotable.Rows.Count <= 0)
        {
            return; //no data found to update
        }

        SqlCommand objCommand = new SqlCommand();

        objCommand.CommandText = "UPDATE [userunavail] SET sys_username=@sys_username, sys_userunavail_startdatetime=@Start, sys_userunavail_enddatetime=@End,sys_userunavailreason_id=@sys_userunavailreason_id,sys_userunavail_note=@Subject,sys_approver=@sys_approver, sys_status_id=@sys_status_id WHERE sys_userunavail_id=@ID";
        objCommand.CommandType = CommandType.Text;

        SqlParameter objParam = new SqlParameter();
        objParam.ParameterName = "@ID";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = ID;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_username";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_username;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Start";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = Start;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@End";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = End;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_userunavailreason_id";
        objParam.Direction = ParameterDirection.Input;
        objParam.Value = sys_userunavailreason_id;
        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_approver";
        objParam.Direction = ParameterDirection.Input;
        // Unlike insert, an empty approver string is written as is, not as NULL.
        if (sys_approver == null)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_approver;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@Subject";
        objParam.Direction = ParameterDirection.Input;
        if (Subject == null)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = Subject;

        objCommand.Parameters.Add(objParam);

        objParam = new SqlParameter();
        objParam.ParameterName = "@sys_status_id";
        objParam.Direction = ParameterDirection.Input;
        // A status of 0 clears the stored status. That counts as a move away from approved if the
        // old status was approved.
        if (sys_status_id == 0)
            objParam.Value = System.DBNull.Value;
        else
            objParam.Value = sys_status_id;

        objCommand.Parameters.Add(objParam);

        Boolean Res = LayUtilDA.RunSqlCmd(objCommand);
        if (!Res)
        {
            return;
        }

        // The old status comes from the row as read before the update. A NULL status reads as an
        // empty string.
        DataRow infoRow = infotable.Rows[0];
        //Get Current Record Profile
        String OldStatus = infoRow["sys_status_id"].ToString();
           
        //Case insert to Exchange/Delete from Exchange//update exchange
        String NewStatus = sys_status_id.ToString();
        DateTime UpdAbsenceStart = Start;
        DateTime UpdAbsenceEnd = End;

        System.Data.DataTable dt = AppDA.GetGlobalValue();
        Hashtable gValue = new Hashtable();
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow rowItem in dt.Rows)
            {
                gValue[rowItem["sys_setting_name"].ToString()] = rowItem["sys_setting_value"].ToString();
            }
        }

        // Calendar sync follows the approval change. Not approved to approved creates an
        // appointment. Approved to not approved deletes it. Approved to approved updates it. An
        // absence that was never approved and is still not approved is not touched on the mail
        // server.
        if (((IsStatusApproved(OldStatus))==false) && (IsStatusApproved(NewStatus)==true))
        {
            //Exchange Insert
            String strErrDetail = "";
            String strExchangeItemId = "";

            if (gValue["appabsenceexchangeurl"].ToString() != "")
            {

                // Here, unlike InsertAbsence, the email flag only picks the address. It does not
                // turn sync on or off.
                if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
                {
                    sys_username = strAbsenceUserEmail;
                }
                if (LayUtil.CreateExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), sys_username, Subject, UpdAbsenceStart, UpdAbsenceEnd, out strExchangeItemId, out strErrDetail))
                {
                    // This stores the new calendar item id against the existing absence id.
                    UpdateAbsenceItemId(ID, strExchangeItemId);
                }
                else
                {
                    // A failed booking leaves the absence approved in the database but with no
                    // item id. A later approved-to-approved update then passes an empty item id.
                    LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);
                }
            }
        }
        else if ((IsStatusApproved(OldStatus) == true) && (IsStatusApproved(NewStatus) == false))
        {
            //Exchange Delete
            String strErrDetail = "";
            if (gValue["appabsenceexchangeurl"].ToString() != "")
            {

                if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
                {
                    sys_username = strAbsenceUserEmail;
                }
                if (!LayUtil.DeleteExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), infoRow["ExchangeItemId"].ToString(), out strErrDetail, sys_username))
                {
                    LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);
                }
            }

            // The link is dropped whether or not the delete worked, and even when the URL is
            // empty.
            DelAbsenceItemId(ID);

        }
        else if ((IsStatusApproved(OldStatus) == true) && (IsStatusApproved(NewStatus) == true))
        {
            //Exchange Update
            String strErrDetail = "";
            // The address is switched before the URL check. This is harmless when sync is off,
            // because the call below is skipped.
            if (Convert.ToBoolean(gValue["appabsenceexchangeuseemail"]))
            {
                sys_username = strAbsenceUserEmail;
            }
            // The && stops the update call when the URL is empty, so nothing is logged then.
            if (gValue["appabsenceexchangeurl"].ToString() != "" && !LayUtil.UpdateExchangeAppointment(gValue["appabsenceexchangeurl"].ToString(), gValue["appabsenceexchangeversion"].ToString(), gValue["appabsenceexchangeuser"].ToString(), gValue["appabsenceexchangepass"].ToString(), sys_username, Subject, UpdAbsenceStart, UpdAbsenceEnd, infoRow["ExchangeItemId"].ToString(),out strErrDetail))
            {
                LayUtil.LogInfo(LayUtil.LogType.Error, "In UserAbsence.aspx", "Details:" + strErrDetail, DateTime.Now);
            }
            
        }
    }

    public static DataTable GetUserAbsenceById(int sys_userunavail_id)
    {
      SqlCommand objCommand = new SqlCommand();
            
      // The LEFT JOIN keeps absences that have no calendar link. Their ExchangeItemId column is
      // then DBNull, and ToString turns that into an empty string.
      objCommand.CommandText="SELECT * FROM userunavail LEFT JOIN userunavailexchangeitemid ON userunavailexchangeitemid.sys_userunavail_id=userunavail.sys_userunavail_id WHERE userunavail.sys_userunavail_id =@sys_userunavail_id ";
      objCommand.CommandType=CommandType.Text;
      
      objCommand.Parameters.AddWithValue("@sys_userunavail_id",sys_userunavail_id);
      
      return LayUtilDA.GetDTCMD(objCommand);
    }
    #endregion

    #region merged from UserDA.11.cs

    public static Hashtable htStatus = null;
    // Held per request: the absence page sets it from its own view state on every request.
    public static string AbsenceFilter { get { return Convert.ToString(HttpContext.Current.Items["AbsenceFilter"]); } set { HttpContext.Current.Items["AbsenceFilter"] = value; } }

    public static DataSet GetAllAbsence()
    {
        if (AbsenceFilter == "")
            return LayUtilDA.GetDSSQL( @"SELECT sys_userunavail_id AS ID, isnull(sys_userunavail_note, sys_userunavailreason_id) AS [Subject], sys_userunavail_startdatetime AS [Start], sys_userunavail_enddatetime AS [End], 
                            sys_username AS AbsentUser, sys_userunavailreason_id AS AbsenceReason, sys_approver AS AbsenceApprover, sys_approver, sys_status_id AS AbsenceStatus,
                            sys_userunavail_note AS Description, sys_userunavailreason_id, sys_status_id, sys_username FROM userunavail" );

        return LayUtilDA.GetDSSQL( @"SELECT sys_userunavail_id AS ID, isnull(sys_userunavail_note, sys_userunavailreason_id) AS [Subject], sys_userunavail_startdatetime AS [Start], sys_userunavail_enddatetime AS [End], 
                            sys_username AS AbsentUser, sys_userunavailreason_id AS AbsenceReason, sys_approver AS AbsenceApprover, sys_approver, sys_status_id AS AbsenceStatus,
                            sys_userunavail_note AS Description, sys_userunavailreason_id, sys_status_id, sys_username FROM userunavail WHERE " + AbsenceFilter );
    }

    public static bool UpdEuserReqAccess( string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess, string strRestrictAddChg )
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess, sys_restrictaddchange=@strRestrictAddChg WHERE sys_eusername=@strEUser";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strRestrictAddChg";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strRestrictAddChg;
        sqlCmd.Parameters.Add( sqlParam );

        return LayUtilDA.RunSqlCmd( sqlCmd );
    }

    public static bool UpdEuserReqAccessAll( string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess )
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess";
        sqlCmd.CommandType = CommandType.Text;
        
        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add(sqlParam);

        return LayUtilDA.RunSqlCmd(sqlCmd);         
    }

    public static bool UpdEuserReqAccessDept( string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess )
	{
		SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess WHERE sys_eclient_id=
                                (SELECT sys_eclient_id FROM [euser] WHERE sys_eusername=@strEUser)";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value =  strSiteAccess;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
		sqlCmd.Parameters.Add(sqlParam);

		sqlParam = new SqlParameter();
		sqlParam.ParameterName = "@strComAccess";
		sqlParam.Direction = ParameterDirection.Input;
		sqlParam.Value = strComAccess;
		sqlCmd.Parameters.Add(sqlParam);

		sqlParam = new SqlParameter();
		sqlParam.ParameterName = "@strAllAccess";
		sqlParam.Direction = ParameterDirection.Input;
		sqlParam.Value = strAllAccess;
		sqlCmd.Parameters.Add(sqlParam);

		return LayUtilDA.RunSqlCmd( sqlCmd );
	}

    public static bool UpdEuserReqAccessSite(string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess WHERE sys_siteid=
                                (SELECT sys_siteid FROM [euser] WHERE sys_eusername=@strEUser)";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add(sqlParam);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdEuserReqAccessCompany(string strEUser, string strSiteAccess, string strDeptAccess, string strComAccess, string strAllAccess)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [euser] SET sys_requestsiteaccess=@strSiteAccess, sys_requesteclientaccess=@strDeptAccess, 
                                sys_requestcompanyaccess=@strComAccess, sys_requestallaccess=@strAllAccess WHERE sys_company_id=
                                (SELECT sys_company_id FROM [euser] WHERE sys_eusername=@strEUser)";
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strEUser";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strEUser;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strSiteAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strSiteAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strDeptAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strDeptAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strComAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strComAccess;
        sqlCmd.Parameters.Add(sqlParam);

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@strAllAccess";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strAllAccess;
        sqlCmd.Parameters.Add(sqlParam);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    
    public static bool IfUserInGrp( string strUser, string strGrp )
	{
        SqlCommand sqlCmd = new SqlCommand(@" SELECT * FROM [useranalgroup] WHERE sys_username=@sys_username AND sys_analgroup=@sys_analgroup" );
        sqlCmd.CommandType = CommandType.Text;

        SqlParameter sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@sys_username";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strUser;
        sqlCmd.Parameters.Add( sqlParam );

        sqlParam = new SqlParameter();
        sqlParam.ParameterName = "@sys_analgroup";
        sqlParam.Direction = ParameterDirection.Input;
        sqlParam.Value = strGrp;
        sqlCmd.Parameters.Add( sqlParam );

		DataTable dt = LayUtilDA.GetDTCMD( sqlCmd );

		if( dt != null && dt.Rows.Count > 0 )
			return true;
		return false;
	}

    private static bool IsStatusApproved(string strStatusId)
    {
        if (htStatus == null)
        {
            htStatus = new Hashtable();
            DataSet ds = GetUserUnAvlStatus();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow dr in ds.Tables[0].Rows)
                    htStatus[dr["sys_status_id"].ToString()] = dr["sys_status_type"].ToString();
        }
        if (htStatus[strStatusId] != null && htStatus[strStatusId].ToString() == "1")
            return true;

        return false;
    }

    public static DataSet GetUserUnAvlApprover()
    {
        return LayUtilDA.GetDSSQL(@"SELECT sys_username AS sys_approver, sys_username, sys_forename, sys_surname FROM [user] WHERE sys_disabled=0 AND sys_isapprover=1");
    }

    public static DataSet GetUserUnAvlStatus()
    {
        return LayUtilDA.GetDSSQL(@"SELECT sys_status_id, sys_status_name,sys_status_type FROM [userunavailstatus]");
    }

    public static bool UpdUserAsApprover(string strUser, string strIsApprover)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [user] SET sys_isapprover=@sys_isapprover WHERE sys_username=@sys_username";

        sqlCmd.CommandType = CommandType.Text;

        //create data parameter
        sqlCmd.Parameters.AddWithValue("@sys_username", strUser);
        sqlCmd.Parameters.AddWithValue("@sys_isapprover", strIsApprover);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool DelAbsenceItemId( string sys_userunavail_id )
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"DELETE FROM [userunavailexchangeitemid] WHERE sys_userunavail_id=@sys_userunavail_id";
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdateAbsenceItemId(string sys_userunavail_id, string strItemId)
    {
        if (ExistAbsenceIdItemId(sys_userunavail_id))
            return UpdAbsenceItemId(sys_userunavail_id, strItemId);
        else
            return InsAbsenceItemId(sys_userunavail_id, strItemId);
    }

    public static bool ExistAbsenceIdItemId(string sys_userunavail_id)
    {
        SqlCommand sqlCmd = new SqlCommand(@"SELECT sys_userunavail_id FROM [userunavailexchangeitemid] WHERE sys_userunavail_id=@sys_userunavail_id");
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        DataTable dt = LayUtilDA.GetDTCMD(sqlCmd);

        if (dt != null && dt.Rows.Count > 0)
            return true;
        else
            return false;
    }

    public static bool InsAbsenceItemId(string sys_userunavail_id, string strItemId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"INSERT INTO [userunavailexchangeitemid] VALUES(@sys_userunavail_id, @ItemId)";
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        sqlCmd.Parameters.AddWithValue("@ItemId", strItemId);
        
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    public static bool UpdAbsenceItemId(string sys_userunavail_id, string strItemId)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = @"UPDATE [userunavailexchangeitemid] SET ExchangeItemId=@ItemId WHERE sys_userunavail_id=@sys_userunavail_id";
        sqlCmd.CommandType = CommandType.Text;

        sqlCmd.Parameters.AddWithValue("@sys_userunavail_id", sys_userunavail_id);
        sqlCmd.Parameters.AddWithValue("@ItemId", strItemId);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    #endregion
}
