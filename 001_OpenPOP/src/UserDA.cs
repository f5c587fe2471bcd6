using System;
using System.Data;
using System.Data.SqlClient;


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
        DataTable dt = LayUtilDA.GetDTSQL("SELECT sys_company_id FROM [company] order by sys_company_id asc");
        return dt;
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
        // sys_disabled <> 1 is not true for NULL, so users whose flag is NULL are left out here.
        // The enabled-user queries above count those same users as enabled.
        sqlCommand.CommandText = "SELECT * FROM [user], useranalgroup WHERE [user].sys_username=useranalgroup.sys_username AND [user].sys_disabled <> 1 AND [sys_analgroup]=@sys_analgroup";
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
}
