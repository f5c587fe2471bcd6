/*
 * Static data-access layer for an asset inventory database that turns each lookup into a
 * SqlCommand (a stored procedure or parameterized SQL text) and returns the rows as a DataSet.
 * Most query methods pass their command to GetDSCMD, and raw SQL goes to GetDSSQL. Both open a new
 * connection from the static ConnectionString, fill a DataSet and dispose the connection, so
 * ConnectionString must be set before any call and is shared by every caller in the process.
 * Database errors inside these helpers are logged through LayUtil.LogInfo and never rethrown;
 * callers get an empty or partly filled DataSet, or false from RunSqlCmd. A few wrappers reduce a
 * DataSet to one string and return "" when there is no row, and two methods map boxed enum values
 * to display text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// All members are static and the constructor does nothing, so creating an instance adds no state;
/// every call goes through the class itself.
/// </summary>
public class AssetDA
{
    /// <summary>
    /// Public static flag that starts as false. GetGroups and GetAssets each take a parameter with
    /// the same name that hides this field, so those methods read their argument, not this value.
    /// </summary>
    public static bool bDomain = false;
    private static string strConn;
    public AssetDA()
    {
    }
    #region Public Properties

    /// <summary>
    /// Read by GetDSSQL, GetDSCMD and RunSqlCmd each time they open a connection, so it must be
    /// assigned before the first query. Because it is static, a change affects every later call in
    /// the process. If it is never set, opening fails and the helpers log the error instead of
    /// returning data.
    /// </summary>
    public static string ConnectionString
    {
        get { return strConn; }
        set { strConn = value; }
    }

    #endregion
    #region Data Get Operations.

    /// <summary>
    /// Runs the SQL text exactly as given, with no parameters, and loads each result set into its
    /// own DataTable. Fill opens and closes the connection itself, so no explicit Open is needed.
    /// The using block disposes the connection even when Fill throws.
    /// </summary>
    public static DataSet GetDSSQL(string strSql)
    {
        DataSet ds = new DataSet();
        try
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();

                cmd.CommandText = strSql;
                cmd.Connection = conn;

                da.SelectCommand = cmd;
                da.Fill(ds);
            }
        }
        catch (Exception e)
        {
            // The exception is logged and not rethrown, so the method still returns the DataSet,
            // which is empty if the failure came before any rows loaded. Callers cannot tell a
            // failed query from one that found nothing.
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDSSQL::" + e.Source, e.Message, System.DateTime.Now);
        }
        return ds;
    }


    /// <summary>
    /// Runs a command the caller has already built, with its text, type and parameters, against a
    /// fresh connection and returns the filled DataSet. The command's Connection is overwritten
    /// here, so callers leave it unset. After return it still points at the disposed connection;
    /// passing the same command in again simply assigns a new one.
    /// </summary>
    public static DataSet GetDSCMD(System.Data.SqlClient.SqlCommand cmd)
    {
        DataSet ds = new DataSet();
        try
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                cmd.Connection = conn;
                da.SelectCommand = cmd;
                da.Fill(ds);
            }
        }
        catch (Exception e)
        {
            // This also catches parameter values that cannot be converted to their declared
            // SqlDbType, because the conversion happens while Fill executes. The caller receives
            // an empty DataSet rather than an exception.
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::GetDSCMD::" + e.Source, e.Message, System.DateTime.Now);
        }
        return ds;
    }



    /// <summary>
    /// Runs a command that returns no rows and reports the outcome as a bool: true once
    /// ExecuteNonQuery returns, false after any exception, which is logged first. Unlike Fill,
    /// ExecuteNonQuery needs an open connection, so Open must come before the call. The
    /// affected-row count is discarded, so a statement that matches zero rows still returns true.
    /// </summary>
    public static bool RunSqlCmd(System.Data.SqlClient.SqlCommand cmdSQL)
    {
        try
        {
            using (System.Data.SqlClient.SqlConnection con = new SqlConnection(ConnectionString))
            {
                cmdSQL.Connection = con;
                con.Open();
                cmdSQL.ExecuteNonQuery();
                con.Close();
            }
        }
        catch (Exception e)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::RunSqlCmd::" + e.Source, e.Message, System.DateTime.Now);
            return false;
        }

        return true;
    }
    #endregion

    //This method returns all assets
    public static System.Data.DataSet GetAllAsset()
    {
        // The left join keeps assets that have no location, and for those rows LOC_NAME is null.
        // The aliases ASSET_NAME, IPAddr, ASSET_TAG and LOC_NAME are the column names callers read
        // from the returned table.
        string strSql = "SELECT [ASSETS]._NAME AS ASSET_NAME, [ASSETS]._IPADDRESS AS IPAddr, [ASSETS]._ASSETTAG AS ASSET_TAG, [LOCATIONS]._FULLNAME AS LOC_NAME FROM [ASSETS] Left join [LOCATIONS] ON [ASSETS]._LOCATIONID = [LOCATIONS]._LOCATIONID";
        return GetDSSQL(strSql);
    }

    //This method returns asset with provided id.
    public static DataSet GetAssetByID(int nAssetId)
    {
        // The command is created without a connection; GetDSCMD supplies one. The id is sent as a
        // typed Int parameter.
        SqlCommand dbComm = new SqlCommand("hb_asset_getbyid");
        dbComm.CommandType = CommandType.StoredProcedure;
        dbComm.Parameters.Add("@assetID", SqlDbType.Int);
        dbComm.Parameters["@assetID"].Value = nAssetId;

        return (GetDSCMD(dbComm));
    }

    //This method returns asset with provided name.
    public static DataSet GetAssetByName(string strName)
    {
        // This sets the pattern for the search methods that follow: one input parameter with no
        // SqlDbType, so SqlClient infers its type from the string value. The named stored
        // procedure does all the matching, and no filtering happens in C#.
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikename";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetName";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided tag name.
    public static DataSet GetAssetByTagName(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbyliketagname";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assettagName";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByIPAddr(string strName)
    {
        // Only the procedure name and parameter name differ from GetAssetByName. The argument is
        // still called strName, although here it carries IP address text.
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikeipaddr";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@ipaddr";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByApplication(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikeapplication";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetAppName";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByInternet(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikeinternet";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetInet";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByFiles(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikefiles";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetFile";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByHardware(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikehardware";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetHardware";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByMACAddr(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        // Same single-parameter pattern; the text in strName is passed to the procedure unchanged
        // as @macaddr.
        cmdSQL.CommandText = "hb_asset_getbylikemac";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@macaddr";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByMake(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikemake";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetMake";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByModel(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikemodel";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetModel";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByUserData(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikeuserdata";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetUserData";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }


    public static DataSet GetAssetByUserDataField(string strName, int nUserDefId)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        // Builds parameterized SQL text instead of calling a procedure. Each row is one user-data
        // value joined to its asset and that asset's type, location, domain and supplier, with the
        // matched value returned as ItemValue.
        string strSql = "SELECT ASSETS.* , ASSET_TYPES._NAME AS ASSETTYPENAME , ASSET_TYPES._ICON AS ICON , ASSET_TYPES._AUDITABLE AS AUDITABLE,";
        strSql += " LOCATIONS._NAME AS LOCATIONNAME , LOCATIONS._FULLNAME AS FULLLOCATIONNAME , DOMAINS._NAME AS DOMAINNAME , ISNULL(SUPPLIERS._NAME, '''') SUPPLIER_NAME,";
        strSql += " uv._VALUE AS ItemValue FROM USERDATA_VALUES uv LEFT JOIN ASSETS ON (ASSETS._ASSETID = uv._PARENTID) LEFT JOIN ASSET_TYPES ON (ASSETS._ASSETTYPEID=ASSET_TYPES._ASSETTYPEID)";
        strSql += " LEFT JOIN LOCATIONS   ON (ASSETS._LOCATIONID=LOCATIONS._LOCATIONID) LEFT JOIN DOMAINS ON (ASSETS._DOMAINID=DOMAINS._DOMAINID) LEFT JOIN SUPPLIERS   ON (ASSETS._SUPPLIERID = SUPPLIERS._SUPPLIERID)";
        // The test on ASSETS._PARENT_ASSETID=0 also removes values with no matching asset, because
        // their ASSETS columns are null despite the left join. The LIKE pattern wraps the argument
        // in % on both sides, so "abc" matches "xabcx". Any % or _ inside strName still acts as a
        // wildcard.
        strSql += " WHERE ASSETS._PARENT_ASSETID=0 AND uv._USERDEFID=@nUserDefId AND uv._VALUE LIKE +'%' +@assetUserData+'%'";

        cmdSQL.CommandText = strSql;
        cmdSQL.CommandType = System.Data.CommandType.Text;
        // The search text is declared as VarChar(50), and the user-data definition id is a typed
        // Int. SqlClient binds both by name, so their order in the array does not matter.
        System.Data.SqlClient.SqlParameter[] parameters = new SqlParameter[]{
                new System.Data.SqlClient.SqlParameter("@assetUserData", System.Data.SqlDbType.VarChar, 50),
                new System.Data.SqlClient.SqlParameter("@nUserDefId", System.Data.SqlDbType.Int)};
        parameters[0].Value = strName;
        parameters[1].Value = nUserDefId;
        cmdSQL.Parameters.AddRange(parameters);

        return (GetDSCMD(cmdSQL));
    }

    public static DataSet GetAssetByDateUserDataField(string strFromDate, string strToDate, int nUserDefId)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        // Same joins and top-level-asset filter as GetAssetByUserDataField, but it selects values
        // in a range for one user-data definition instead of matching a substring.
        string strSql = "SELECT ASSETS.* , ASSET_TYPES._NAME AS ASSETTYPENAME , ASSET_TYPES._ICON AS ICON , ASSET_TYPES._AUDITABLE AS AUDITABLE , LOCATIONS._NAME AS LOCATIONNAME,";
        strSql += " LOCATIONS._FULLNAME AS FULLLOCATIONNAME , DOMAINS._NAME AS DOMAINNAME , ISNULL(SUPPLIERS._NAME, '''') SUPPLIER_NAME , uv._VALUE AS ItemValue FROM USERDATA_VALUES uv ";
        strSql += " LEFT JOIN ASSETS ON (ASSETS._ASSETID = uv._PARENTID) LEFT JOIN ASSET_TYPES ON (ASSETS._ASSETTYPEID=ASSET_TYPES._ASSETTYPEID) LEFT JOIN LOCATIONS   ON (ASSETS._LOCATIONID=LOCATIONS._LOCATIONID)";
        // BETWEEN includes both ends. The bounds are sent as VarChar(50) text, so the comparison
        // follows SQL Server's rules for the column type against strings, not DateTime values
        // built in C#.
        strSql += " LEFT JOIN DOMAINS\tON (ASSETS._DOMAINID=DOMAINS._DOMAINID)\tLEFT JOIN SUPPLIERS   ON (ASSETS._SUPPLIERID = SUPPLIERS._SUPPLIERID) WHERE ASSETS._PARENT_ASSETID=0 AND uv._USERDEFID=@nUserDefId AND uv._VALUE BETWEEN @FromDate AND @ToDate";

        cmdSQL.CommandText = strSql;
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter[] parameters = new SqlParameter[]{
                new System.Data.SqlClient.SqlParameter("@FromDate", System.Data.SqlDbType.VarChar, 50),
                new System.Data.SqlClient.SqlParameter("@ToDate", System.Data.SqlDbType.VarChar, 50),
                new System.Data.SqlClient.SqlParameter("@nUserDefId", System.Data.SqlDbType.Int)};
        parameters[0].Value = strFromDate;
        parameters[1].Value = strToDate;
        parameters[2].Value = nUserDefId;
        cmdSQL.Parameters.AddRange(parameters);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetBySN(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikesn";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetSN";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns assets with provided site.
    public static DataSet GetAssetBySite(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "hb_asset_getbylikesite";
        cmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@site";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset with provided.
    public static DataSet GetAssetByUsername(string strName)
    {
        System.Data.SqlClient.SqlCommand cmdSQL = new SqlCommand();
        // The comma join with AUDITEDITEMS works as an inner join through the WHERE condition on
        // _ASSETID. An asset with several matching audited username rows therefore appears once
        // per row.
        string strSql = "SELECT [ASSETS].*, [LOCATIONS]._FULLNAME AS FULLLOCATIONNAME, ASSET_TYPES._ICON AS ICON, [AUDITEDITEMS]._VALUE AS UserName ";
        strSql += "FROM [AUDITEDITEMS],[ASSETS] Left join [LOCATIONS] ON [ASSETS]._LOCATIONID = [LOCATIONS]._LOCATIONID ";
        strSql += "LEFT JOIN ASSET_TYPES ON (ASSETS._ASSETTYPEID=ASSET_TYPES._ASSETTYPEID) WHERE [ASSETS]._ASSETID = [AUDITEDITEMS]._ASSETID ";
        // Only audited items in category 'Hardware|Network' named 'Username' are considered. The
        // value is matched as a substring in the same way as GetAssetByUserDataField.
        strSql += "AND [AUDITEDITEMS]._CATEGORY='Hardware|Network' AND [AUDITEDITEMS]._NAME='Username' AND [AUDITEDITEMS]._VALUE like +'%' +@user+'%'";

        cmdSQL.CommandText = strSql;
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@user";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strName;
        cmdSQL.Parameters.Add(sqlParm);

        return (GetDSCMD(cmdSQL));
    }
    //This method returns asset based on username, last operation was done.
    public static DataSet GetEUserReqLastAssetDS(string strEUser)
    {
        SqlCommand cmdSQL = new SqlCommand();
        // Keeps only requests by this user that carry a non-null, non-empty asset id, sorted
        // newest first by sys_request_id. The two wrappers below depend on that order.
        cmdSQL.CommandText = "SELECT sys_asset_id, sys_asset_location FROM request WHERE sys_eusername=@strEUser AND sys_asset_id IS NOT NULL AND sys_asset_id<>'' ORDER BY sys_request_id desc";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@strEUser";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strEUser;
        cmdSQL.Parameters.Add(sqlParm);

        // This query runs through LayUtilDA.GetDSCMD, not this class's own GetDSCMD.
        return (LayUtilDA.GetDSCMD(cmdSQL));
    }
    //This method returns asset based on username, last operation was done.
    public static string GetEUserReqLastAssetID(string strEUser)
    {
        // Row 0 is the request with the highest sys_request_id, because of the descending sort.
        // The method returns "" when the user has no such request or the query failed.
        DataSet ds = GetEUserReqLastAssetDS(strEUser);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0]["sys_asset_id"].ToString();
        }
        return "";
    }
    //This method returns asset based on username, last operation was done.
    public static string GetEUserReqLastAssetLoc(string strEUser)
    {
        // Runs the same query again rather than sharing a result with GetEUserReqLastAssetID.
        // Calling both makes two round trips, and a request added in between could make them
        // disagree.
        DataSet ds = GetEUserReqLastAssetDS(strEUser);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0]["sys_asset_location"].ToString();
        }
        return "";
    }


    public static DataSet GetLocsByParent(string strParent)
    {
        System.Data.SqlClient.SqlCommand dbComm = new SqlCommand();
        dbComm.CommandText = "hb_locations_enumerate";

        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@nParentID";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strParent;
        dbComm.Parameters.Add(sqlParm);

        sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@bShowAll";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = 1;
        dbComm.Parameters.Add(sqlParm);

        dbComm.CommandType = CommandType.StoredProcedure;

        return GetDSCMD(dbComm);
    }

    //This method returns assetId with provided asset name.
    public static string GetAssetIdByName(string strAsset)
    {
        // Returns the _ASSETID of the first matching row, or "" when no asset matches, strAsset is
        // empty, or the query failed.
        DataSet ds = GetAssetByExactName(strAsset);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0]["_ASSETID"].ToString();
        }
        return "";
    }

    //This method returns asset with exactly the provided name.
    public static DataSet GetAssetByExactName(string strAsset)
    {
        // An empty name returns null without touching the database. Callers such as
        // GetAssetIdByName check for null before reading tables.
        if (strAsset == "") return null;

        System.Data.SqlClient.SqlCommand dbComm = new SqlCommand();
        dbComm.CommandText = "hb_asset_getbyname";

        System.Data.SqlClient.SqlParameter sqlParm = new SqlParameter();
        sqlParm.ParameterName = "@assetName";
        sqlParm.Direction = System.Data.ParameterDirection.Input;
        sqlParm.Value = strAsset;
        dbComm.Parameters.Add(sqlParm);

        dbComm.CommandType = CommandType.StoredProcedure;
        return GetDSCMD(dbComm);
    }


    /// <summary>
    /// Both branches build the same two parameters and differ only in the procedure: the domain one
    /// when bDomain is true, the location one otherwise. Here bDomain is the argument, not the
    /// static field.
    /// </summary>
    public static DataSet GetGroups(bool bDomain, string strGrpID)
    {
        System.Data.SqlClient.SqlCommand dbComm;

        if (bDomain)
        {
            SqlParameter[] parameters = new SqlParameter[]
								{
									new SqlParameter("@nParentID", SqlDbType.Int),
									new SqlParameter("@bShowAll", SqlDbType.Bit)
				};

            // strGrpID is assigned to an Int parameter and converted when the command executes. A
            // non-numeric string makes the query fail, and GetDSCMD logs the error and returns an
            // empty DataSet.
            parameters[0].Value = strGrpID;
            parameters[1].Value = 1;
            dbComm = new SqlCommand("hb_domains_enumerate");
            dbComm.Parameters.AddRange(parameters);
        }
        else
        {
            SqlParameter[] parameters = new SqlParameter[]
								{
									new SqlParameter("@nParentID", SqlDbType.Int),
									new SqlParameter("@bShowAll", SqlDbType.Bit)
							};

            parameters[0].Value = strGrpID;
            parameters[1].Value = 1;
            dbComm = new SqlCommand("hb_locations_enumerate");
            dbComm.Parameters.AddRange(parameters);
        }
        dbComm.CommandType = CommandType.StoredProcedure;
        return GetDSCMD(dbComm);
    }

    //This method returns assets.
    //bDomain = True means it should return domain assets.
    //bDomain = False means it should return location assets.
    public static DataSet GetAssets(bool bDomain, string strGrpID)
    {
        // Lists assets under either a location or a domain, never both. The id goes to the
        // parameter chosen by bDomain and the other parameter receives "0". For example, bDomain
        // true and strGrpID "5" send @nLocationID 0 and @nDomainID 5.
        SqlCommand dbComm = new SqlCommand("hb_asset_enumerate");
        dbComm.CommandType = CommandType.StoredProcedure;

        dbComm.Parameters.Add("@nLocationID", SqlDbType.Int);
        dbComm.Parameters["@nLocationID"].IsNullable = true;
        if (bDomain == false)
        {
            dbComm.Parameters["@nLocationID"].Value = strGrpID;
        }
        else
        {
            dbComm.Parameters["@nLocationID"].Value = "0";
        }

        dbComm.Parameters.Add("@nDomainID", SqlDbType.Int);
        dbComm.Parameters["@nDomainID"].IsNullable = true;
        if (bDomain == true)
        {
            dbComm.Parameters["@nDomainID"].Value = strGrpID;
        }
        else
        {
            dbComm.Parameters["@nDomainID"].Value = "0";
        }

        // All four status flags are true, so assets in stock, in use, pending disposal and
        // disposed are all requested.
        dbComm.Parameters.Add("@showStock", SqlDbType.Bit);
        dbComm.Parameters["@showStock"].Value = true;

        dbComm.Parameters.Add("@showInUse", SqlDbType.Bit);
        dbComm.Parameters["@showInUse"].Value = true;

        dbComm.Parameters.Add("@showPending", SqlDbType.Bit);
        dbComm.Parameters["@showPending"].Value = true;

        dbComm.Parameters.Add("@showDisposed", SqlDbType.Bit);
        dbComm.Parameters["@showDisposed"].Value = true;

        return GetDSCMD(dbComm);
    }

    //This method returns all the assets under parent asset
    public static DataSet GetChildAssets(int assetID)
    {
        // Single typed Int parameter; the procedure decides which rows count as children of
        // assetID.
        SqlParameter[] parameters = new SqlParameter[]
								{
                        new SqlParameter("@nAssetID", SqlDbType.Int)
				};

        parameters[0].Value = assetID;
        SqlCommand dbComm = new SqlCommand("hb_childasset_enumerate");
        dbComm.Parameters.AddRange(parameters);

        dbComm.CommandType = CommandType.StoredProcedure;

        return GetDSCMD(dbComm);
    }

    #region User Data

    //This method returns all the user data definitions.
    public static DataSet GetUserDataDefinitions()
    {
        SqlParameter[] parameters = new SqlParameter[]
								{
									new SqlParameter("@nScope", SqlDbType.Int)
				};

        // The scope is fixed at 0 for every call, so callers cannot pick a different scope through
        // this method.
        parameters[0].Value = 0;
        SqlCommand dbComm = new SqlCommand("hb_udd_enumerate");
        dbComm.Parameters.AddRange(parameters);

        dbComm.CommandType = CommandType.StoredProcedure;

        return GetDSCMD(dbComm);
    }

    //This method returns the user data definition with provided id.
    public static DataSet GetFieldTypeByUserDefinedId(int nUserdefId)
    {
        SqlParameter[] parameters = new SqlParameter[]
								{
									new SqlParameter("@nUserdefId", SqlDbType.Int)
				};

        parameters[0].Value = nUserdefId;
        // Parameterized text query, not a stored procedure. It returns every column of the
        // definition rows whose _USERDEFID equals nUserdefId, or an empty table if none match.
        string strQuery = "SELECT USERDATA_DEFINITIONS.* FROM dbo.USERDATA_DEFINITIONS WHERE USERDATA_DEFINITIONS._USERDEFID=@nUserdefId";
        SqlCommand dbComm = new SqlCommand(strQuery);
        dbComm.CommandType = CommandType.Text;
        dbComm.Parameters.AddRange(parameters);
        return GetDSCMD(dbComm);
    }
    #endregion

    //This method returns all the asset types.
    public static DataSet GetAssetType()
    {
        SqlCommand dbComm = new SqlCommand("hb_assettype_enumerate");
        dbComm.CommandType = CommandType.StoredProcedure;
        return GetDSCMD(dbComm);
    }

    //This method returns all the folders of an asset.
    public static DataSet GetAssetFSFolder(int nAssetId)
    {
        SqlParameter[] parameters = new SqlParameter[]
								{
									new SqlParameter("@nAssetID", SqlDbType.Int)
				};

        parameters[0].Value = nAssetId;
        // Same one-parameter shape as GetAssetFSFile; only the procedure name differs.
        SqlCommand dbComm = new SqlCommand("hb_fs_folder_enumerate");
        dbComm.CommandType = CommandType.StoredProcedure;
        dbComm.Parameters.AddRange(parameters);

        return GetDSCMD(dbComm);
    }

    //This method returns all the files of an asset.
    public static DataSet GetAssetFSFile(int nAssetId)
    {
        SqlParameter[] parameters = new SqlParameter[]
								{
									new SqlParameter("@nAssetID", SqlDbType.Int)
				};

        parameters[0].Value = nAssetId;
        SqlCommand dbComm = new SqlCommand("hb_fs_file_enumerate");
        dbComm.CommandType = CommandType.StoredProcedure;
        dbComm.Parameters.AddRange(parameters);
        return GetDSCMD(dbComm);
    }

    //This method returns all the files in a folder
    public static DataSet GetFileInFolder(int nFolderId)
    {
        SqlParameter[] parameters = new SqlParameter[]
                {new SqlParameter("@nFolderId", SqlDbType.Int)};

        parameters[0].Value = nFolderId;
        // The folder id, not an asset id, is the only key passed.
        SqlCommand dbComm = new SqlCommand("hb_fs_fileinfolder");
        dbComm.CommandType = CommandType.StoredProcedure;
        dbComm.Parameters.AddRange(parameters);

        return GetDSCMD(dbComm);
    }

    //This method returns all the audited items corresponding to an asset.
    public static DataSet GetAssetAuditedData(int nAssetId, string strParentCategory)
    {
        SqlCommand dbComm = new SqlCommand("hb_auditeditems_enumerate");
        dbComm.CommandType = CommandType.StoredProcedure;

        dbComm.Parameters.Add("@assetID", SqlDbType.Int);
        dbComm.Parameters["@assetID"].Value = nAssetId;

        // The category filter is VarChar(1024), and @bAllChildren is always true, so that choice
        // is not left to the caller.
        dbComm.Parameters.Add("@parentCategory", SqlDbType.VarChar, 1024);
        dbComm.Parameters["@parentCategory"].Value = strParentCategory;

        dbComm.Parameters.Add("@bAllChildren", SqlDbType.Bit);
        dbComm.Parameters["@bAllChildren"].Value = true;

        return GetDSCMD(dbComm);
    }

    //This method returns the OS detail corresponding to an asset.
    public static DataSet GetAssetOS(int nAssetID)
    {
        SqlCommand dbComm = new SqlCommand("hb_asset_getos");
        dbComm.CommandType = CommandType.StoredProcedure;

        dbComm.Parameters.Add("@assetID", SqlDbType.Int);
        dbComm.Parameters["@assetID"].Value = nAssetID;

        return GetDSCMD(dbComm);
    }

    //This method returns the applications corresponding to an asset.
    public static DataSet GetAssetAppItems(int nAssetID)
    {
        SqlCommand dbComm = new SqlCommand("hb_asset_applications_enumerate");
        dbComm.CommandType = CommandType.StoredProcedure;

        dbComm.Parameters.Add("@assetID", SqlDbType.Int);
        dbComm.Parameters["@assetID"].Value = nAssetID;

        dbComm.Parameters.Add("@forPublisher", SqlDbType.VarChar);
        // The publisher filter is always an empty string and both include flags are true. The
        // caller only chooses the asset.
        dbComm.Parameters["@forPublisher"].Value = string.Empty;

        dbComm.Parameters.Add("@showIncluded", SqlDbType.Bit);
        dbComm.Parameters["@showIncluded"].Value = true;

        dbComm.Parameters.Add("@showIgnored", SqlDbType.Bit);
        dbComm.Parameters["@showIgnored"].Value = true;

        return GetDSCMD(dbComm);
    }

    //This method returns the audit history corresponding to an asset.
    public static DataSet GetAssetHisItems(int nAssetID)
    {
        SqlParameter[] parameters = new SqlParameter[]
                {
                        new SqlParameter("@nAssetID", SqlDbType.Int),
                            new SqlParameter("@dtStartDate" , SqlDbType.DateTime ),
                            new SqlParameter("@dtEndDate" , SqlDbType.DateTime) 
                };

        // DBNull.Value sends SQL NULL for both dates explicitly. How the procedure handles a
        // missing range is decided inside it.
        parameters[0].Value = nAssetID;
        parameters[1].IsNullable = true;
        parameters[1].Value = System.DBNull.Value;
        parameters[2].IsNullable = true;
        parameters[2].Value = System.DBNull.Value;

        SqlCommand dbComm = new SqlCommand("hb_audittrail_getassethistory");
        dbComm.CommandType = CommandType.StoredProcedure;
        dbComm.Parameters.AddRange(parameters);

        return GetDSCMD(dbComm);
    }

    //This method returns user data corresponding to an asset.
    public static DataSet GetUserDataVal(int nAssetId, int nCatId)
    {
        SqlParameter[] parameters = new SqlParameter[]
                {
                        new SqlParameter("@nParentType", SqlDbType.Int),
                            new SqlParameter("@nParentID" , SqlDbType.Int ),
                            new SqlParameter("@nCategoryID" , SqlDbType.Int)
                };

        // The parent type is fixed at 0, so only nAssetId and nCatId vary between calls.
        parameters[0].Value = 0;
        parameters[1].Value = nAssetId;
        parameters[2].Value = nCatId;
        SqlCommand dbComm = new SqlCommand("hb_userdata_getvalues");
        dbComm.CommandType = CommandType.StoredProcedure;
        dbComm.Parameters.AddRange(parameters);

        return GetDSCMD(dbComm);
    }
    //Return agent status
    public static string GetAgentStatusText(object obj)
    {
        // obj must be a boxed AGENTSTATUS or a boxed value of its exact underlying integer type.
        // Anything else, such as DBNull from an empty column, throws InvalidCastException here,
        // and nothing in this method catches it.
        switch ((AGENTSTATUS)obj)
        {
            case AGENTSTATUS.deployed:
                return "Not Running";
            case AGENTSTATUS.notdeployed:
                return "Not Deployed";
            // Every value except deployed and notdeployed, including numbers with no named member,
            // is shown as "Running".
            default:
                return "Running";
        }
    }

    //Returns curent Stock Status (In Stock, Pending Disposal, Disposed)
    public static string GetStockStatusText(object obj)
    {
        // Has the same unboxing requirement as GetAgentStatusText. Unlike that method, unmatched
        // values fall to "Unknown" rather than a real status.
        STOCKSTATUS nStock = (STOCKSTATUS)obj;

        switch (nStock)
        {
            case STOCKSTATUS.disposed:
                return "Disposed";

            case STOCKSTATUS.inuse:
                return "In Use";

            case STOCKSTATUS.pendingdisposal:
                return "Pending Disposal";

            case STOCKSTATUS.stock:
                return "Stock";

            default:
                return "Unknown";
        }
    }
}
