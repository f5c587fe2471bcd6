/*
 * Reads and writes the brand table and reads the whiteboard table. Each method builds its SQL as a
 * SqlCommand with named input parameters and hands it to LayUtilDA, which returns a DataSet for
 * queries or a bool for INSERT, UPDATE and DELETE. The class holds no state, so its static methods
 * can be called in any order. Each whiteboard query keeps only rows whose start date has passed
 * and whose end date is still ahead or unset. The queries differ only in which scope columns a row
 * must match for the given user.
 */
using System.Data;
using System.Data.SqlClient;

public class BrandDA
{
	public BrandDA()
	{
	}

    /// <summary>
    /// Reads the whole brand table as plain SQL text, with no filter and no parameters.
    /// </summary>
    public static DataSet GetBrandList() {
        return LayUtilDA.GetDSSQL("SELECT * FROM brand");
    }

    /// <summary>
    /// Looks up one brand by its sys_brand_id key. The id goes in as a parameter, so quotes in it
    /// stay data rather than SQL.
    /// </summary>
    public static DataSet GetBrandInfo(string strBrandId) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT *" +
            " FROM brand WHERE " +
            "sys_brand_id=@sys_brand_id";
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_id";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strBrandId;
        sqlCmd.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Reuses GetBrandInfo and checks whether its first result table has any row. For example, an
    /// id already in brand yields one or more rows and so true.
    /// </summary>
    public static bool CheckExist(string strName) {
        DataSet ds = GetBrandInfo(strName);
        if (ds.Tables[0].Rows.Count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A row qualifies if all four scope columns are NULL, if its site is one of the user's
    /// analsite sites, or if its company owns one of those sites. The isnull check lets a NULL end
    /// date count as open-ended.
    /// </summary>
    public static DataSet GetUserSiteWB(string strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT *" +
            " FROM whiteboard WHERE " +
            "((sys_siteid IS NULL AND sys_company_id IS NULL AND sys_analgroup IS NULL AND sys_eclient_id IS NULL ) OR " +
            "(sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) ) OR " +
            "(sys_company_id in (select sys_company_id from site, analsite where analsite.sys_siteid=site.sys_siteid AND analsite.sys_username=@strUser) )) " +
            "AND sys_whiteboarddate<=GetDate() AND (sys_whiteboarddateend >=GetDate() OR isnull(sys_whiteboarddateend,0) = 0) ";
            
        sqlCmd.CommandType = CommandType.Text;
        // One parameter serves every @strUser reference in the text, because SQL Server binds a
        // named parameter wherever it appears.
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strUser";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strUser;
        sqlCmd.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Uses the same date window as GetUserSiteWB, but the scope test is group membership: the row
    /// is unscoped, or its sys_analgroup appears in the user's useranalgroup entries.
    /// </summary>
    public static DataSet GetUserGroupWB(string strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT *" +
            " FROM whiteboard WHERE " +
            "((sys_siteid IS NULL AND sys_company_id IS NULL AND sys_analgroup IS NULL AND sys_eclient_id IS NULL) OR " +
            "sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser)) " +
            "AND sys_whiteboarddate<=GetDate() AND (sys_whiteboarddateend >=GetDate() OR isnull(sys_whiteboarddateend,0) = 0) ";
            
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strUser";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strUser;
        sqlCmd.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Both tests are joined with AND. The site, company or unscoped condition must hold, and
    /// separately the row's sys_analgroup must be one of the user's groups.
    /// </summary>
    public static DataSet GetUserSiteGroupWB(string strUser) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT *" +
            " FROM whiteboard WHERE " +
            "((sys_siteid IS NULL AND sys_company_id IS NULL AND sys_analgroup IS NULL AND sys_eclient_id IS NULL ) OR " +
            "(sys_siteid IN (SELECT sys_siteid FROM analsite WHERE sys_username=@strUser) ) OR " +
            "(sys_company_id in (select sys_company_id from site, analsite where analsite.sys_siteid=site.sys_siteid AND analsite.sys_username=@strUser) ))  " +
            "AND sys_analgroup IN (SELECT sys_analgroup FROM useranalgroup WHERE sys_username=@strUser) " +
            "AND sys_whiteboarddate<=GetDate() AND (sys_whiteboarddateend >=GetDate() OR isnull(sys_whiteboarddateend,0) = 0) ";
            
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strUser";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strUser;
        sqlCmd.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Applies only the date window and ignores the scope columns, so it returns every whiteboard
    /// entry that is active now.
    /// </summary>
    public static DataSet GetAllAvailWB() {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "SELECT *" +
            " FROM whiteboard WHERE " +
            "sys_whiteboarddate<=GetDate() AND (sys_whiteboarddateend >=GetDate() OR isnull(sys_whiteboarddateend,0) = 0) ";
        sqlCmd.CommandType = CommandType.Text;
        return LayUtilDA.GetDSCMD(sqlCmd);
    }

    /// <summary>
    /// Matches an external user through euser. Site, eclient and company must each be NULL or match
    /// that user, and the company can come through the user's site or through their eclient. Rows
    /// also need sys_visible_euser = 1 and the date window, which here uses IS NULL for an open
    /// end.
    /// </summary>
    public static DataSet GetEUserSiteWB(string strEUser)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText =
            @"SELECT *
FROM whiteboard
WHERE (sys_siteid IS NULL OR sys_siteid IN (SELECT sys_siteid FROM euser WHERE sys_eusername=@strEUser))
	AND (sys_eclient_id IS NULL OR sys_eclient_id IN (SELECT sys_eclient_id FROM euser WHERE sys_eusername =@strEUser))
	AND (sys_company_id IS NULL 
		OR sys_company_id in (select site.sys_company_id from site, euser where euser.sys_siteid=site.sys_siteid and euser.sys_eusername=@strEUser)
		OR sys_company_id in (select eclient.sys_company_id from eclient, euser where euser.sys_eclient_id=eclient.sys_eclient_id AND euser.sys_eusername=@strEUser))
	AND (sys_whiteboarddate <= GetDate() AND (sys_whiteboarddateend >= GetDate() OR sys_whiteboarddateend IS NULL) AND sys_visible_euser = 1)";        
        sqlCmd.CommandType = CommandType.Text;
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@strEUser";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strEUser;
        sqlCmd.Parameters.Add(myParm);
        return LayUtilDA.GetDSCMD(sqlCmd);
    }
  
    /// <summary>
    /// CommandType is left at the SqlCommand default, which is Text.
    /// </summary>
    public static bool InsertItem(string strName, string strDesc) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "INSERT INTO brand(sys_brand_id, sys_brand_desc)" +
            " VALUES (@sys_brand_id, @sys_brand_desc)";
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_id";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strName;
        sqlCmd.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_desc";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strDesc;
        sqlCmd.Parameters.Add(myParm);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }

    /// <summary>
    /// Changes the key from strOldName to strNewName and replaces the description in one statement.
    /// Parameters bind by name, so the order they are added in need not follow the SQL.
    /// </summary>
    public static bool UpdateItem(string strOldName, string strNewName, string strDesc) {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "UPDATE brand SET " +
            "sys_brand_id=@sys_brand_id_new, " +
            "sys_brand_desc=@sys_brand_desc " +
            "WHERE sys_brand_id=@sys_brand_id_old";
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_id_old";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strOldName;
        sqlCmd.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_id_new";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strNewName;
        sqlCmd.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_desc";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strDesc;
        sqlCmd.Parameters.Add(myParm);
        
        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
    /// <summary>
    /// Replaces both banner XML columns of one brand together.
    /// </summary>
    public static bool UpdateXML(string strBrand, string strXml, string strAdminXml) {
        SqlCommand sqlCmd = new SqlCommand();

        sqlCmd.CommandText = "UPDATE brand SET sys_brandbanner_xml=@strXml, sys_brandadminbanner_xml=@strAdminXml WHERE sys_brand_id=@sys_brand_id";
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_id";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strBrand;
        sqlCmd.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@strXml";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strXml;
        sqlCmd.Parameters.Add(myParm);

        myParm = new SqlParameter();
        myParm.ParameterName = "@strAdminXml";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strAdminXml;
        sqlCmd.Parameters.Add(myParm);

        return LayUtilDA.RunSqlCmd(sqlCmd);

    }
    public static bool DeleteItem(string strName)
    {
        SqlCommand sqlCmd = new SqlCommand();
        sqlCmd.CommandText = "DELETE FROM brand WHERE sys_brand_id=@sys_brand_id";
       
        SqlParameter myParm = new SqlParameter();
        myParm.ParameterName = "@sys_brand_id";
        myParm.Direction = ParameterDirection.Input;
        myParm.Value = strName;
        sqlCmd.Parameters.Add(myParm);

        return LayUtilDA.RunSqlCmd(sqlCmd);
    }
}
