/*
 * Reads and writes rows in SQL Server tables that hold directory server settings, external
 * database and flat-file import sources with their field mappings, flat-file import history,
 * export field mappings and paged site lists. Each method builds a SqlCommand, or plain SQL text
 * for fixed queries, and hands it to LayUtilDA: its GetDS/GetDT methods return the query result
 * and RunSqlCmd returns a bool for writes. No state is kept between calls. Most caller-supplied
 * values go in as named parameters, and an empty string for an optional column becomes DBNull so
 * the column stores NULL. DelExternalDB and DelExternalFlatFile remove child mapping rows before
 * the parent row, while DelServer leaves related rows to DelServerIncl and DelServerMapping.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

/// <summary>
/// Summary description for UtlDA
/// </summary>
public class UtlDA
{
    // To support email external importer cron job.
    public static System.Data.DataSet GetEUserAD()
    {
        // Picks directory rows whose sys_foruser is anything other than 'user', the complement of
        // GetUserAD. A row with NULL in sys_foruser matches neither '<>' nor '=' in SQL, so it
        // appears in neither list.
        return LayUtilDA.GetDSSQL("SELECT * FROM [directory] WHERE sys_foruser<>'user' ORDER BY sys_ldap_id");
    }

    public static System.Data.DataSet GetUserAD()
    {
        // Same table and ordering as GetEUserAD, but keeps only rows whose sys_foruser is exactly
        // 'user', ordered by id so callers see servers in creation-id order.
        return LayUtilDA.GetDSSQL("SELECT * FROM [directory] WHERE sys_foruser='user' ORDER BY sys_ldap_id");
    }

    public static DataSet GetLDAPInfo(string strId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // The id travels as a parameter rather than being spliced into the text, so any string the
        // caller passes is matched literally against sys_ldap_id. The result holds at most the
        // rows with that id, and may hold none.
        SqlCmd.CommandText = "SELECT * FROM [directory] WHERE sys_ldap_id=@strId";
        SqlCmd.CommandType = CommandType.Text;

        SqlParameter SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strId";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strId;
        SqlCmd.Parameters.Add(SqlPmt);
        return LayUtilDA.GetDSCMD(SqlCmd);
    }

    // To return current max ID in database.
    public static string GetMaxId()
    {
        // MAX over an empty table still yields one row holding NULL. That NULL becomes DBNull in
        // the DataSet, and DBNull.ToString() gives an empty string, so an empty table and a
        // missing result both end in "".
        DataSet dsInfo = LayUtilDA.GetDSSQL("SELECT max(sys_ldap_id) FROM [directory]");
        if (dsInfo != null && dsInfo.Tables.Count > 0 && dsInfo.Tables[0].Rows.Count > 0)
            return dsInfo.Tables[0].Rows[0][0].ToString();
        return "";
    }

    /// <summary>
    /// Inserts one directory server row. sys_foruser is set only here, because UpdServer never
    /// writes that column, so the user/non-user split chosen at insert holds for the row's
    /// lifetime.
    /// </summary>
    public static bool InsServer(string strName, string strFor, string strType, string strServer, string strFilter, string strImpIntvl, string strDefPass, string strLDAPUser, string strLDAPPass, string strCompany, string strBaseDN)
    {

        SqlCommand SqlCmd = new SqlCommand();
        // Parameters are bound by name, so the order in which they are added below need not match
        // the order of the VALUES list. sys_ldap_id is not in the column list, so its value comes
        // from the database side.
        SqlCmd.CommandText = "INSERT INTO [directory](sys_ldap_name,sys_foruser,sys_ldap_type,sys_ldap_server,sys_ldap_user,sys_ldap_pass,sys_filter_emptyemail,sys_auto_imp,sys_def_pass, sys_company_id,sys_base_dn) VALUES(@strName,@strFor, @strType, @strServer, @strLDAPUser,@strLDAPPass, @strFilter, @strImpIntvl, @strDefPass,@strCompany,@strBaseDN)";
        SqlCmd.CommandType = CommandType.Text;

        SqlParameter SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strName";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strName;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strFor";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strFor;
        SqlCmd.Parameters.Add(SqlPmt);
        


        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strType";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strType;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strServer";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strServer;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strFilter";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strFilter;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strImpIntvl";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strImpIntvl;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strDefPass";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strDefPass;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strLDAPUser";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strLDAPUser;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strLDAPPass";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strLDAPPass;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strCompany";
        SqlPmt.Direction = ParameterDirection.Input;
        // Only an empty string is turned into DBNull, which stores NULL in sys_company_id; any
        // other string, such as "3", is passed as is. A null string does not equal "" and so is
        // not caught by this test.
        if(strCompany!="")
            SqlPmt.Value = strCompany;
        else
            SqlPmt.Value = DBNull.Value;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strBaseDN";
        SqlPmt.Direction = ParameterDirection.Input;
        // Same empty-to-NULL rule as the company id, here for sys_base_dn: "" stores NULL,
        // anything else is stored unchanged.
        if (strBaseDN != "")
            SqlPmt.Value = strBaseDN;
        else
            SqlPmt.Value = DBNull.Value;
        SqlCmd.Parameters.Add(SqlPmt);

        // The bool is whatever LayUtilDA.RunSqlCmd reports for the insert. This method does not
        // read the new id; GetMaxId or GetMaxServerId return the current highest one.
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    // To return current max server id in database.
    public static string GetMaxServerId()
    {
        // Runs the same MAX query as GetMaxId on the same column, with the same "" result for an
        // empty table.
        DataSet dsInfo = LayUtilDA.GetDSSQL("SELECT MAX(sys_ldap_id) FROM [directory]");
        if (dsInfo != null && dsInfo.Tables.Count > 0 && dsInfo.Tables[0].Rows.Count > 0)
            return dsInfo.Tables[0].Rows[0][0].ToString();
        return "";
    }

    /// <summary>
    /// Rewrites every editable column of the row whose sys_ldap_id equals strId. sys_foruser is
    /// left out of the SET list, so an update never moves a server between the two lists read by
    /// GetUserAD and GetEUserAD.
    /// </summary>
    public static bool UpdServer(string strId, string strName, string strType, string strServer, string strFilter, string strImpIntvl, string strDefPass, string strLDAPUser, string strLDAPPass, string strCompany, string strBaseDN)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // If no row has the given id, the UPDATE touches nothing. The WHERE parameter @strId is
        // added first, but binding is by name, so its position does not matter.
        SqlCmd.CommandText = "UPDATE [directory] SET sys_ldap_name=@strName,sys_ldap_type=@strType,sys_ldap_server=@strServer,sys_ldap_user=@strLDAPUser,sys_ldap_pass=@strLDAPPass,sys_filter_emptyemail=@strFilter,sys_auto_imp=@strImpIntvl,sys_def_pass=@strDefPass,sys_company_id=@strCompany,sys_base_dn=@strBaseDN WHERE sys_ldap_id=@strId";
        SqlCmd.CommandType = CommandType.Text;

        SqlParameter SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strId";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strId;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strName";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strName;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strType";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strType;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strServer";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strServer;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strFilter";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strFilter;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strImpIntvl";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strImpIntvl;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strDefPass";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strDefPass;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strLDAPUser";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strLDAPUser;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strLDAPPass";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strLDAPPass;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strCompany";
        SqlPmt.Direction = ParameterDirection.Input;
        // Mirrors InsServer: an empty company id or base DN clears the column to NULL rather than
        // storing an empty string.
        if (strCompany != "")
            SqlPmt.Value = strCompany;
        else
            SqlPmt.Value = DBNull.Value;
        SqlCmd.Parameters.Add(SqlPmt);

        SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strBaseDN";
        SqlPmt.Direction = ParameterDirection.Input;
        if (strBaseDN != "")
            SqlPmt.Value = strBaseDN;
        else
            SqlPmt.Value = DBNull.Value;
        SqlCmd.Parameters.Add(SqlPmt);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    /// <summary>
    /// Deletes only the directory row itself; rows in directoryincl and directorymapping for the
    /// same id stay until DelServerIncl and DelServerMapping are called.
    /// </summary>
    public static bool DelServer(string strId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "DELETE FROM [directory] WHERE sys_ldap_id=@strId";
        SqlCmd.CommandType = CommandType.Text;

        SqlParameter SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strId";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strId;
        SqlCmd.Parameters.Add(SqlPmt);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    // To delete server include filter
    public static bool DelServerIncl(string strId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // This table links to the server through sys_ldapserver_id, not sys_ldap_id as in the
        // directory and directorymapping tables, so the same id value is matched against a
        // differently named column.
        SqlCmd.CommandText = "DELETE FROM [directoryincl] WHERE [sys_ldapserver_id]=@strId";
        SqlCmd.CommandType = CommandType.Text;

        SqlParameter SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strId";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strId;
        SqlCmd.Parameters.Add(SqlPmt);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelServerMapping(string strId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Removes every mapping row for the server id; zero matching rows is not treated specially
        // here.
        SqlCmd.CommandText = "DELETE FROM [directorymapping] WHERE sys_ldap_id=@strId";
        SqlCmd.CommandType = CommandType.Text;

        SqlParameter SqlPmt = new SqlParameter();
        SqlPmt.ParameterName = "@strId";
        SqlPmt.Direction = ParameterDirection.Input;
        SqlPmt.Value = strId;
        SqlCmd.Parameters.Add(SqlPmt);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    // Import external feature.
    public static string GetImportFileFullPath(string strFile)
    {
        // The import folder value and the file name are joined by plain string concatenation with
        // no separator added, so the result relies on the folder value's own trailing slash.
        // MapPath then turns the virtual path into a physical path on the web server.
        return System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ImportFolder + strFile);
    }

    /// <summary>
    /// Inserts one external database import source. Values go in through AddWithValue, so each
    /// string parameter is typed from the .NET string rather than from the column definition.
    /// </summary>
    public static bool InsExternalDB(string strName, string strDBServer, string strDBName, string strTableName, string strUser, string strPass, string strLSDTableName, string strImpIntvl, string strRunOrder)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "INSERT INTO [importexternaldb](sys_name,sys_db_server,sys_db_name,sys_dbtable_name,sys_user,sys_pass,sys_lsd_tablename,sys_auto_imp,sys_run_order) VALUES(@sys_name,@sys_db_server,@sys_db_name,@sys_dbtable_name,@sys_user,@sys_pass,@sys_lsd_tablename,@sys_auto_imp,@sys_run_order)";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_name", strName);
        SqlCmd.Parameters.AddWithValue("@sys_db_server", strDBServer);
        SqlCmd.Parameters.AddWithValue("@sys_db_name", strDBName);
        SqlCmd.Parameters.AddWithValue("@sys_dbtable_name", strTableName);
        SqlCmd.Parameters.AddWithValue("@sys_user", strUser);
        SqlCmd.Parameters.AddWithValue("@sys_pass", strPass);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_tablename", strLSDTableName);
        SqlCmd.Parameters.AddWithValue("@sys_auto_imp", strImpIntvl);
        // An empty run order is stored as NULL. GetExternalDBList sorts ascending on
        // sys_run_order, and SQL Server puts NULLs first in ascending order, so sources saved with
        // no run order are listed before numbered ones.
        if (strRunOrder != "")
            SqlCmd.Parameters.AddWithValue("@sys_run_order", strRunOrder);
        else
            SqlCmd.Parameters.AddWithValue("@sys_run_order", DBNull.Value);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    /// <summary>
    /// Overwrites all settings of the source whose sys_db_id equals strId, with the same
    /// empty-run-order-to-NULL rule as InsExternalDB.
    /// </summary>
    public static bool UpdExternalDB(string strId, string strName, string strDBServer, string strDBName, string strTableName, string strUser, string strPass, string strLSDTableName, string strImpIntvl, string strRunOrder)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "UPDATE [importexternaldb] SET sys_name=@sys_name,sys_db_server=@sys_db_server,sys_db_name=@sys_db_name,sys_dbtable_name=@sys_dbtable_name,sys_user=@sys_user,sys_pass=@sys_pass,sys_lsd_tablename=@sys_lsd_tablename,sys_auto_imp=@sys_auto_imp,sys_run_order=@sys_run_order WHERE sys_db_id=@sys_db_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_db_id", strId);
        SqlCmd.Parameters.AddWithValue("@sys_name", strName);
        SqlCmd.Parameters.AddWithValue("@sys_db_server", strDBServer);
        SqlCmd.Parameters.AddWithValue("@sys_db_name", strDBName);
        SqlCmd.Parameters.AddWithValue("@sys_dbtable_name", strTableName);
        SqlCmd.Parameters.AddWithValue("@sys_user", strUser);
        SqlCmd.Parameters.AddWithValue("@sys_pass", strPass);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_tablename", strLSDTableName);
        SqlCmd.Parameters.AddWithValue("@sys_auto_imp", strImpIntvl);
        if (strRunOrder != "")
            SqlCmd.Parameters.AddWithValue("@sys_run_order", strRunOrder);
        else
            SqlCmd.Parameters.AddWithValue("@sys_run_order", DBNull.Value);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelExternalDB(string strId)
    {
        // Mappings are removed first so none remain pointing at a deleted source. The bool from
        // this call is discarded, and the method's result reflects only the DELETE of the source
        // row below.
        DelExternalFldMappingByDBId(strId);
        // To delete both setting and mapping

        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "DELETE FROM [importexternaldb] WHERE sys_db_id=@sys_db_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_db_id", strId);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    /// <summary>
    /// Returns the source row or rows with this id; an unknown id gives whatever LayUtilDA.GetDTCMD
    /// returns for an empty result.
    /// </summary>
    public static DataTable GetExternalDBInfoById(string strId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "SELECT * FROM [importexternaldb] WHERE sys_db_id=@sys_db_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_db_id", strId);
        return LayUtilDA.GetDTCMD(SqlCmd);
    }

    public static DataTable GetExternalDBList()
    {
        // The order sets the sequence of sources: by run order, with ties and equal NULLs broken
        // by id. For example, rows (id 5, order 1), (id 2, order 1) and (id 7, NULL) come back as
        // 7, 2, 5.
        return LayUtilDA.GetDTSQL("SELECT * FROM importexternaldb ORDER BY sys_run_order,sys_db_id");
    }


    public static string GetMaxDBId()
    {
        // As with GetMaxId, an empty table yields one NULL row whose ToString() is "", so callers
        // get "" whether the table is empty or no rows come back.
        DataTable dtResult = LayUtilDA.GetDTSQL("SELECT max(sys_db_id) FROM [importexternaldb]");
        if (dtResult != null && dtResult.Rows.Count > 0)
            return dtResult.Rows[0][0].ToString();
        return "";
    }

    //Mapping
    public static DataTable GetExternalDBMapping(string strDBId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Returns all field mappings for one external database source, in no fixed order, since
        // there is no ORDER BY.
        SqlCmd.CommandText = "SELECT * FROM [importexternaldbmapping] WHERE sys_db_id=@sys_db_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_db_id", strDBId);
        return LayUtilDA.GetDTCMD(SqlCmd);
    }

    public static DataTable GetExternalDBMappingById(string strMappingId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Looks up a single mapping by its own id, as opposed to GetExternalDBMapping, which
        // filters by the parent source id.
        SqlCmd.CommandText = "SELECT * FROM [importexternaldbmapping] WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        return LayUtilDA.GetDTCMD(SqlCmd);
    }

    public static bool InsExternalDBFldMapping(string strDBId, string strField, string strLSDField)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // CommandType is not set here, but its default for a SqlCommand is Text, which is what
        // this INSERT needs.
        SqlCmd.CommandText = "INSERT INTO importexternaldbmapping(sys_db_id, sys_field, sys_lsd_field) VALUES (@sys_db_id, @sys_field, @sys_lsd_field)";
        SqlCmd.Parameters.AddWithValue("@sys_db_id", strDBId);
        SqlCmd.Parameters.AddWithValue("@sys_field", strField);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_field", strLSDField);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool UpdExternalDBFldMapping(string strMappingId, string strDBId, string strField, string strLSDField)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // The parent sys_db_id is part of the SET list, so an update can move a mapping to another
        // source as well as change its fields.
        SqlCmd.CommandText = "UPDATE importexternaldbmapping SET sys_db_id=@sys_db_id, sys_field=@sys_field, sys_lsd_field=@sys_lsd_field WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        SqlCmd.Parameters.AddWithValue("@sys_db_id", strDBId);
        SqlCmd.Parameters.AddWithValue("@sys_field", strField);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_field", strLSDField);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelExternalFldMappingByDBId(string strDBId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Deletes every mapping of one source. DelExternalDB calls this before removing the source
        // row itself.
        SqlCmd.CommandText = "DELETE FROM [importexternaldbmapping] WHERE sys_db_id=@sys_db_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_db_id", strDBId);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelExternalFldMappingById(string strMappingId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Removes one mapping by its own id and leaves the source and its other mappings
        // untouched.
        SqlCmd.CommandText = "DELETE FROM [importexternaldbmapping] WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    //Flat file
    public static bool InsExternalFlatFile(string strName, string strPickupFolder, string strDelimiter, string strLSDTableName, string strImpIntvl, string strRunOrder)
    {
        // Inserts one flat-file import source: pickup folder, delimiter, target table name, import
        // interval and optional run order, stored as given.
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "INSERT INTO [importexternalflatfile](sys_name,sys_pickupfolder,sys_delimiter,sys_lsd_tablename,sys_auto_imp,sys_run_order) VALUES(@sys_name,@sys_pickupfolder,@sys_delimiter,@sys_lsd_tablename,@sys_auto_imp,@sys_run_order)";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_name", strName);
        SqlCmd.Parameters.AddWithValue("@sys_pickupfolder", strPickupFolder);
        SqlCmd.Parameters.AddWithValue("@sys_delimiter", strDelimiter);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_tablename", strLSDTableName);
        SqlCmd.Parameters.AddWithValue("@sys_auto_imp", strImpIntvl);
        // Empty run order becomes NULL, which puts the source first in the ascending order used by
        // GetExternalFlatFileList.
        if (strRunOrder != "")
            SqlCmd.Parameters.AddWithValue("@sys_run_order", strRunOrder);
        else
            SqlCmd.Parameters.AddWithValue("@sys_run_order", DBNull.Value);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool UpdExternalFlatFile(string strId, string strName, string strPickupFolder, string strDelimiter, string strLSDTableName, string strImpIntvl, string strRunOrder)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Updates the flat-file source selected by sys_flatfile_id; an id with no row changes
        // nothing.
        SqlCmd.CommandText = "UPDATE [importexternalflatfile] SET sys_name=@sys_name,sys_pickupfolder=@sys_pickupfolder,sys_delimiter=@sys_delimiter,sys_lsd_tablename=@sys_lsd_tablename,sys_auto_imp=@sys_auto_imp,sys_run_order=@sys_run_order WHERE sys_flatfile_id=@sys_flatfile_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_flatfile_id", strId);
        SqlCmd.Parameters.AddWithValue("@sys_name", strName);
        SqlCmd.Parameters.AddWithValue("@sys_pickupfolder", strPickupFolder);
        SqlCmd.Parameters.AddWithValue("@sys_delimiter", strDelimiter);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_tablename", strLSDTableName);
        SqlCmd.Parameters.AddWithValue("@sys_auto_imp", strImpIntvl);
        if (strRunOrder != "")
            SqlCmd.Parameters.AddWithValue("@sys_run_order", strRunOrder);
        else
            SqlCmd.Parameters.AddWithValue("@sys_run_order", DBNull.Value);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelExternalFlatFile(string strId)
    {
        // As with DelExternalDB, mappings are cleared first and that call's result is ignored; the
        // return value comes only from the DELETE of the flat-file row.
        DelExternalFlatFileMappingByFlatFileId(strId);
        // To delete both setting and mapping

        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "DELETE FROM [importexternalflatfile] WHERE sys_flatfile_id=@sys_flatfile_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_flatfile_id", strId);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static DataTable GetExternalFlatFileInfoById(string strId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Returns the settings row for one flat-file source by its id.
        SqlCmd.CommandText = "SELECT * FROM [importexternalflatfile] WHERE sys_flatfile_id=@sys_flatfile_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_flatfile_id", strId);
        return LayUtilDA.GetDTCMD(SqlCmd);
    }

    public static DataTable GetExternalFlatFileList()
    {
        // Sorted by run order, then id, with NULL run orders first, the same rule as
        // GetExternalDBList.
        return LayUtilDA.GetDTSQL("SELECT * FROM importexternalflatfile ORDER BY sys_run_order,sys_flatfile_id");
    }

    public static string GetMaxFlatFileId()
    {
        // Same empty-table behaviour as GetMaxDBId: a NULL maximum turns into "".
        DataTable dtResult = LayUtilDA.GetDTSQL("SELECT max(sys_flatfile_id) FROM [importexternalflatfile]");
        if (dtResult != null && dtResult.Rows.Count > 0)
            return dtResult.Rows[0][0].ToString();
        return "";
    }

    public static DataSet GetComSitesList(out int recordCount, string strCompanyId, int minRowNumber, int maxRowNumber)
    {
        // An empty company id returns null and a zero count before any query runs. The out
        // parameter must be set on every path that returns, so each return assigns it.
        if (strCompanyId == "")
        {
            recordCount = 0;
            return null;
        }

        //Company 0 = GLOBAL ADMIN ======================================================================================================
        if (strCompanyId == "0")
        {
            // Company "0" counts every site with no filter, so recordCount is the total across all
            // companies, while the query below returns only one page.
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(new SqlCommand("select COUNT(*) from site")));

            // The page is the rows whose ROW_NUMBER, ordered by sys_siteid, lies strictly between
            // the two bounds. For example, min 0 and max 11 gives rows 1 to 10, and min 10 and max
            // 21 gives rows 11 to 20. The bounds are ints, so only numbers enter the concatenated
            // text.
            string sqlCommand = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site)as InnerTable WHERE RowNumber > " + minRowNumber + " and RowNumber < " + maxRowNumber;
            return LayUtilDA.GetDSSQL(sqlCommand);
        }

        if (strCompanyId != "0")
        {
            SqlCommand SqlCmd = new SqlCommand();
            // Same paging as the "0" branch, with sites restricted to one company. Row numbers are
            // computed after the company filter, so the page counts only that company's sites.
            SqlCmd.CommandText = "select * from (SELECT *, ROW_NUMBER() OVER(ORDER BY sys_siteid ASC) AS RowNumber FROM site where sys_company_id=@strComId)as InnerTable WHERE RowNumber > " + minRowNumber + " and RowNumber < " + maxRowNumber;
            SqlCmd.CommandType = CommandType.Text;

            SqlParameter SqlPmt = new SqlParameter();
            SqlPmt.ParameterName = "@strComId";
            SqlPmt.Direction = ParameterDirection.Input;
            SqlPmt.Value = strCompanyId;
            SqlCmd.Parameters.Add(SqlPmt);

            SqlCommand CountCmd = new SqlCommand("select COUNT(*) from site where sys_company_id =@strComId");
            // The count uses a separate command with its own copy of the company parameter,
            // because a SqlParameter object cannot belong to two commands. A null id is swapped
            // for DBNull here.
            CountCmd.Parameters.AddWithValue("@strComId", (object)strCompanyId ?? DBNull.Value);
            recordCount = Convert.ToInt32(LayUtilDA.ExecuteCommandString_ExecuteScalar(CountCmd));

            return LayUtilDA.GetDSCMD(SqlCmd);
        }

        recordCount = 0;
        return null;
    }

    public static DataTable GetExternalFlatFileMapping(string strFlatFileId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Mappings come back ordered by sys_order; rows with NULL sys_order sort first.
        SqlCmd.CommandText = "SELECT * FROM [importexternalflatfilemapping] WHERE sys_flatfile_id=@sys_flatfile_id ORDER BY sys_order";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_flatfile_id", strFlatFileId);
        return LayUtilDA.GetDTCMD(SqlCmd);
    }

    public static DataTable GetExternalFlatFileMappingById(string strMappingId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Single flat-file mapping by its own id, independent of the parent flat-file id.
        SqlCmd.CommandText = "SELECT * FROM [importexternalflatfilemapping] WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        return LayUtilDA.GetDTCMD(SqlCmd);
    }

    public static bool InsExternalFlatFileFldMapping(string strFlatFileId, string strOrder, string strLSDField)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "INSERT INTO importexternalflatfilemapping(sys_flatfile_id, sys_order, sys_lsd_field) VALUES (@sys_flatfile_id, @sys_order, @sys_lsd_field)";
        SqlCmd.Parameters.AddWithValue("@sys_flatfile_id", strFlatFileId);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_field", strLSDField);
        // An empty order string is stored as NULL, so such a mapping sorts before ordered ones in
        // GetExternalFlatFileMapping.
        if (strOrder != "")
            SqlCmd.Parameters.AddWithValue("@sys_order", strOrder);
        else
            SqlCmd.Parameters.AddWithValue("@sys_order", DBNull.Value);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    /// <summary>
    /// Can re-parent a mapping to another flat-file source, since sys_flatfile_id is in the SET
    /// list. It uses the same empty-order-to-NULL rule as the insert.
    /// </summary>
    public static bool UpdExternalFlatFileFldMapping(string strMappingId, string strFlatFileId, string strOrder, string strLSDField)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "UPDATE importexternalflatfilemapping SET sys_flatfile_id=@sys_flatfile_id, sys_order=@sys_order, sys_lsd_field=@sys_lsd_field WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        SqlCmd.Parameters.AddWithValue("@sys_flatfile_id", strFlatFileId);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_field", strLSDField);
        if (strOrder != "")
            SqlCmd.Parameters.AddWithValue("@sys_order", strOrder);
        else
            SqlCmd.Parameters.AddWithValue("@sys_order", DBNull.Value);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelExternalFlatFileMappingByFlatFileId(string strFlatFileId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "DELETE FROM [importexternalflatfilemapping] WHERE sys_flatfile_id=@sys_flatfile_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_flatfile_id", strFlatFileId);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelExternalFlatFileMappingById(string strMappingId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "DELETE FROM [importexternalflatfilemapping] WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool FlatFileImported(string strFileName, DateTime dtLastWrite)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // A file counts as imported only if both its name and its last-write time match a history
        // row. The same name with a newer write time returns false, so a rewritten file is treated
        // as new.
        SqlCmd.CommandText = "SELECT * FROM [importexternalflatfilehistory] WHERE sys_file_name=@sys_file_name AND sys_file_lastwritetime=@sys_file_lastwritetime";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_file_name", strFileName);
        SqlCmd.Parameters.AddWithValue("@sys_file_lastwritetime", dtLastWrite);
        DataTable dtResult = LayUtilDA.GetDTCMD(SqlCmd);
        if (dtResult != null && dtResult.Rows.Count > 0)
            //Have imported before
            return true;
        return false;
    }

    public static bool InsFlatFileImportHistory(string strFileName, DateTime dtLastWrite)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Records a file as imported with the database server's clock from GETDATE() and the fixed
        // marker 'Manually' in sys_import_by. FlatFileImported looks up the name and last-write
        // time stored here.
        SqlCmd.CommandText = "INSERT INTO [importexternalflatfilehistory](sys_file_name,sys_file_lastwritetime,sys_import_time,sys_import_by) VALUES(@sys_file_name,@sys_file_lastwritetime, GETDATE(),'Manually')";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_file_name", strFileName);
        SqlCmd.Parameters.AddWithValue("@sys_file_lastwritetime", dtLastWrite);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static DataTable GetExportExternalDBMapping()
    {
        // Lists every export field mapping, ordered by mapping id; unlike the import mappings,
        // these have no parent id.
        return LayUtilDA.GetDTSQL("SELECT * FROM exportexternaldbfieldmapping ORDER BY sys_mapping_id");
    }

    public static DataTable GetExportExternalDBMappingById(string strMappingId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "SELECT * FROM [exportexternaldbfieldmapping] WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        return LayUtilDA.GetDTCMD(SqlCmd);
    }

    public static bool InsExportExternalDBFldMapping(string strLSDField, string strExternalField)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Adds one pair linking an internal field name to an external field name; CommandType
        // stays at its default of Text.
        SqlCmd.CommandText = "INSERT INTO exportexternaldbfieldmapping(sys_lsd_field, sys_external_field) VALUES (@sys_lsd_field, @sys_external_field)";
        SqlCmd.Parameters.AddWithValue("@sys_lsd_field", strLSDField);
        SqlCmd.Parameters.AddWithValue("@sys_external_field", strExternalField);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool UpdExportExternalDBFldMapping(string strMappingId, string strLSDField, string strExternalField)
    {
        SqlCommand SqlCmd = new SqlCommand();
        // Replaces both field names of the mapping with the given id; an unknown id updates no
        // row.
        SqlCmd.CommandText = "UPDATE exportexternaldbfieldmapping SET sys_lsd_field=@sys_lsd_field, sys_external_field=@sys_external_field WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        SqlCmd.Parameters.AddWithValue("@sys_lsd_field", strLSDField);
        SqlCmd.Parameters.AddWithValue("@sys_external_field", strExternalField);

        return LayUtilDA.RunSqlCmd(SqlCmd);
    }

    public static bool DelExportExternalFldMappingById(string strMappingId)
    {
        SqlCommand SqlCmd = new SqlCommand();
        SqlCmd.CommandText = "DELETE FROM [exportexternaldbfieldmapping] WHERE sys_mapping_id=@sys_mapping_id";
        SqlCmd.CommandType = CommandType.Text;
        SqlCmd.Parameters.AddWithValue("@sys_mapping_id", strMappingId);
        return LayUtilDA.RunSqlCmd(SqlCmd);
    }


}
