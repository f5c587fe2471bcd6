/*
 * Stores and fetches XML form definitions in SQL Server tables: form, brand, request class, quick
 * info, result set and search profiles, XML columns on the user table, and per-user custom forms
 * in userform. Most methods build a SqlCommand with named input parameters and pass it to
 * LayUtilDA, using LoadFirstField or GetDSCMD for reads and RunSqlCmd for writes, which yields the
 * bool they return. Where a column name has to be placed into the SQL text itself, IsSqlNamePart
 * checks it first, and a rejected name returns null, "" or false without a query. Loaders that
 * unpack a DataSet return "" when no row comes back. The userform methods come in Get, Exist, Ins,
 * Upd and Clear sets for each form type, so a caller can test for a row before choosing to insert
 * or update.
 */
using System;
using System.Web;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

public class FormDesignerDA
{
    /// <summary>
    /// Holds no state and every member is static, so creating an instance has no effect on any
    /// call.
    /// </summary>
    public FormDesignerDA()
	{
	}

    /// <summary>
    /// Accepts a string only when each character is a letter, a digit or an underscore.
    /// char.IsLetterOrDigit also accepts non-ASCII Unicode letters and digits. Null and empty
    /// strings return true, so a caller that inserts an empty value gets only the surrounding text.
    /// For example, "header_2" passes, while "x y" fails at the space and "a]" fails at the
    /// bracket.
    /// </summary>
    private static bool IsSqlNamePart(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return true;
        }

        // Returns false at the first character outside the allowed set. There is no length limit,
        // so a long string passes as long as every character is allowed.
        foreach (char ch in str)
        {
            if (!char.IsLetterOrDigit(ch) && ch != '_')
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the sys_formprofile_xml column of the formprofile row whose id equals strForm. The id
    /// is sent as a parameter value, not as SQL text. LoadFormXML further down matches the same row
    /// but returns the whole DataSet with every column.
    /// </summary>
    public static string LoadFormXMLFromDB(string strForm)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT sys_formprofile_xml FROM [formprofile] WHERE sys_formprofile_id = @sys_formprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        // No SqlDbType is set, so SqlClient infers the parameter type from the .NET value; a
        // string becomes NVarChar. Every parameter in this class is built the same way.
        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_formprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        // If strForm is null, Value stays null, and SqlClient treats that as a parameter that was
        // not supplied. The server then rejects the command instead of matching rows whose id is
        // NULL, and the same holds for every parameter below.
        param.Value = strForm;
        cmdSQL.Parameters.Add(param);

        // Returns whatever LoadFirstField gives for the first column of the first row. Unlike the
        // DataSet-based loaders further down, this method adds no handling of its own for an empty
        // result.
        return LayUtilDA.LoadFirstField(cmdSQL);
    }

    public static string LoadFormXMLFromFS(string strForm)
    { 
        string xmlCont = null;

        return xmlCont;
    }

    private static string LoadXMLFromFS(string strRelativFilePathName)
    {
        string strFilePath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.DataFolder + strRelativFilePathName);
        XmlDocument doc = new XmlDocument();

        try
        {
            doc.Load(strFilePath);
            return doc.InnerXml;
        }
        catch (Exception ex)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "UtilDA::LoadXMLFromFS::" + ex.Source, ex.Message, System.DateTime.Now);
        }

        return null;
    }

    /// <summary>
    /// Reads one of several XML columns on a brand row, whose name is built as "sys_brand" +
    /// strForm + "_xml". For example, strForm "header" reads sys_brandheader_xml for the brand
    /// whose id is strBanner. Because strForm becomes part of the SQL text, it must pass
    /// IsSqlNamePart; a rejected name returns null before any query runs. strBanner is sent as a
    /// parameter.
    /// </summary>
    public static string LoadBannerFormXML(string strForm, string strBanner)
    {
        if (!IsSqlNamePart(strForm))
        {
            return null;
        }

        SqlCommand cmdSQL = new SqlCommand();

        // IsSqlNamePart lets an empty strForm through, so "" reads the column sys_brand_xml. The
        // fixed prefix means the spliced name never starts with a digit, even when strForm does.
        cmdSQL.CommandText = "SELECT sys_brand" + strForm + "_xml FROM [brand] WHERE sys_brand_id=@sys_brand_id";

        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_brand_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strBanner;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.LoadFirstField(cmdSQL);
    }

    /// <summary>
    /// Fetches the whole requestclass row for strClass and returns the column named strField from
    /// it. strField is used only to look up a DataRow column and never enters the SQL text, which
    /// is why it is not passed through IsSqlNamePart. If strField is not a column of the result,
    /// the DataRow indexer throws ArgumentException.
    /// </summary>
    public static string LoadClassFormXML(string strField, string strClass)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT * FROM [requestclass] WHERE sys_requestclass_id=@sys_requestclass_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;

        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_requestclass_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strClass;
        cmdSQL.Parameters.Add(param);

        // SELECT * returns every requestclass column, so any column name passed as strField can be
        // read from the single row.
        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);

        // Each test short-circuits the next. A null DataSet, a DataSet with no tables, or a table
        // with no rows all fall through to the "" return, so a caller cannot tell a missing class
        // from an empty column.
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // Only the first row is read. A database NULL comes back as "" because DBNull.ToString
            // returns an empty string.
            return ds.Tables[0].Rows[0][strField].ToString();
        }

        return "";
    }

    /// <summary>
    /// Overwrites sys_formprofile_xml on the formprofile row whose id is strForm and returns the
    /// bool from RunSqlCmd. An UPDATE that matches no row creates nothing. SaveFormXML runs the
    /// same statement when its strClass is "".
    /// </summary>
    public static bool SaveFormXMLToDB(string strForm, string strXML)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [formprofile] SET sys_formprofile_xml=@strXML WHERE sys_formprofile_id=@strForm";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXML";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXML;
        cmdSQL.Parameters.Add(param);
        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strForm";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strForm;
        cmdSQL.Parameters.Add(param);

        // The command carries no connection of its own; RunSqlCmd is the only place it is
        // executed.
        return LayUtilDA.RunSqlCmd(cmdSQL);

    }

    /// <summary>
    /// Write counterpart of LoadBannerFormXML, using the same column-name rule. For example,
    /// strForm "footer" writes [sys_brandfooter_xml] on brand strBanner. A name rejected by
    /// IsSqlNamePart returns false with no update, which the caller cannot tell apart from a false
    /// returned by RunSqlCmd.
    /// </summary>
    public static bool SaveBannerFormXML(string strForm, string strBanner, string strXML)
    {
        if (!IsSqlNamePart(strForm))
        {
            return false;
        }

        SqlCommand cmdSQL = new SqlCommand();

        // The brackets make the built name a single delimited identifier. IsSqlNamePart has
        // already excluded ']', so strForm cannot close the bracket early.
        cmdSQL.CommandText = "UPDATE [brand] SET [sys_brand" + strForm + "_xml]=@strXML WHERE sys_brand_id=@sys_brand_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXML";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXML;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_brand_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strBanner;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);

    }

    /// <summary>
    /// Writes strXML into the requestclass column named by strField, on the row whose id is
    /// strClass. strField is inserted whole as the column name, with no prefix or brackets. After
    /// passing IsSqlNamePart it must therefore name an existing column, such as
    /// sys_requestclass_xmluserform, or the server rejects the statement.
    /// </summary>
    public static bool SaveClassFormXML(string strField, string strClass, string strXML)
    {
        if (!IsSqlNamePart(strField))
        {
            return false;
        }

        SqlCommand cmdSQL = new SqlCommand();

        // Unlike the banner methods, the caller supplies the full column name here, not just a
        // fragment placed between a fixed prefix and suffix.
        cmdSQL.CommandText = "UPDATE [requestclass] SET " + strField + "=@strXML WHERE sys_requestclass_id=@sys_requestclass_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXML";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXML;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_requestclass_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strClass;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);

    }

    /// <summary>
    /// Uses the same column rule as the overload above, but the statement has no WHERE clause.
    /// Every requestclass row therefore receives the same strXML in column strField.
    /// </summary>
    public static bool SaveClassFormXML(string strField, string strXML)
    {
        if (!IsSqlNamePart(strField))
        {
            return false;
        }

        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [requestclass] SET " + strField + "=@strXML";
        cmdSQL.CommandType = System.Data.CommandType.Text;

        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXML";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXML;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);

    }

    /// <summary>
    /// One query returns the resultsetprofile rows whose id equals either strDefProfileId or
    /// strProfileId. There is no ORDER BY, so row order is not fixed and a caller has to tell the
    /// rows apart by sys_resultsetprofile_id. If both ids are equal, or only one id has a row, a
    /// single row comes back.
    /// </summary>
    public static DataSet GetResultSetXML(string strProfileId, string strDefProfileId)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // The two conditions are joined with OR, so a missing row for one id does not hide the row
        // for the other.
        cmdSQL.CommandText = "SELECT * FROM resultsetprofile WHERE sys_resultsetprofile_id=@strDefProfileId OR sys_resultsetprofile_id=@strProfileId";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strDefProfileId";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strDefProfileId;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strProfileId";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strProfileId;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// Takes no input and passes a fixed SQL string straight to GetDSSQL. It returns the
    /// searchformprofile rows with ids 'request' and 'enduserrequest' together in one DataSet.
    /// LoadSrchForm, by contrast, reads a single row by a caller-supplied id.
    /// </summary>
    public static DataSet GetSrchFormXML()
    {
        return LayUtilDA.GetDSSQL("SELECT * FROM searchformprofile WHERE sys_searchformprofile_id='request' OR sys_searchformprofile_id='enduserrequest'");
    }

    /// <summary>
    /// Returns the whole DataSet for the formprofile row strForm, with every column, and does no
    /// row check. The caller has to test it for null, no tables and no rows, as the string loaders
    /// in this class do for themselves.
    /// </summary>
    public static DataSet LoadFormXML(string strForm)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT * FROM [formprofile] WHERE sys_formprofile_id = @sys_formprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_formprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strForm;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// Returns sys_quickinfoprofile_xml for the quickinfoprofile row strQukInfo, or "" when there
    /// is no row. LoadRessetFormFromQukInfo runs the identical query and reads the same value by
    /// position instead of by name.
    /// </summary>
    public static string LoadQukInfoFormXML(string strQukInfo)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT sys_quickinfoprofile_xml FROM [quickinfoprofile] WHERE sys_quickinfoprofile_id=@sys_quickinfoprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_quickinfoprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strQukInfo;
        cmdSQL.Parameters.Add(param);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // The column is read by name, and that name matches the single column the SELECT
            // lists.
            return ds.Tables[0].Rows[0]["sys_quickinfoprofile_xml"].ToString();
        }

        return "";
    }

    /// <summary>
    /// Here strResset is a full column name on [user], such as sys_request_resultset_xml, not the
    /// short key that SaveUserRessetForm takes. It is placed into the SELECT list, so it must pass
    /// IsSqlNamePart first, and it is then reused to pick the value out of the row. A rejected name
    /// returns "", the same as a missing user.
    /// </summary>
    public static string LoadUserRessetForm(string strResset, string strUser)
    {
        if (!IsSqlNamePart(strResset))
        {
            return "";
        }

        SqlCommand cmdSQL = new SqlCommand();

        // IsSqlNamePart has kept out spaces, commas and brackets, so strResset can name at most
        // one column in this select list.
        cmdSQL.CommandText = "SELECT " + strResset + " FROM [user] WHERE sys_username=@sys_username";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_username";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // The row is indexed by the same strResset string that was selected, so the lookup
            // finds exactly the one column the query returned.
            return ds.Tables[0].Rows[0][strResset].ToString();
        }

        return "";
    }

    /// <summary>
    /// Returns sys_resultsetprofile_xml for one resultsetprofile id, or "" when the row is missing.
    /// GetResultSetXML can fetch two such rows in one query but returns the DataSet rather than a
    /// string.
    /// </summary>
    public static string LoadRessetFormFromProfile(string strProfileId)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT sys_resultsetprofile_xml FROM [resultsetprofile] WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_resultsetprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strProfileId;
        cmdSQL.Parameters.Add(param);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            // Reading column 0 by position works because the SELECT names exactly one column.
            // Adding columns ahead of it in the query would change what this returns.
            return ds.Tables[0].Rows[0][0].ToString();
        }

        return "";
    }

    /// <summary>
    /// Runs the same query as LoadQukInfoFormXML. As in LoadRessetFormFromProfile, it takes the
    /// value from column 0 by position, which here is sys_quickinfoprofile_xml.
    /// </summary>
    public static string LoadRessetFormFromQukInfo(string strProfileId)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT sys_quickinfoprofile_xml FROM [quickinfoprofile] WHERE sys_quickinfoprofile_id=@sys_quickinfoprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_quickinfoprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strProfileId;
        cmdSQL.Parameters.Add(param);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][0].ToString();
        }

        return "";
    }
    
    /// <summary>
    /// Returns sys_searchformprofile_xml for one search form id, or "" when no row matches.
    /// SaveSrchForm writes the same column.
    /// </summary>
    public static string LoadSrchForm(string strSrchForm)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT sys_searchformprofile_xml FROM [searchformprofile] WHERE sys_searchformprofile_id=@sys_searchformprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_searchformprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strSrchForm;
        cmdSQL.Parameters.Add(param);

        DataSet ds = LayUtilDA.GetDSCMD(cmdSQL);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0]["sys_searchformprofile_xml"].ToString();
        }

        return "";
    }

    /// <summary>
    /// Chooses the target from the two keys. If strClass is "", the formprofile row whose id is
    /// strForm is updated, whatever strForm is. Otherwise strForm chooses one of four requestclass
    /// columns on the row strClass. For example, ("enduserrequest", "") writes formprofile row
    /// 'enduserrequest', while ("enduserrequest", "hw") writes sys_requestclass_xmlenduserform on
    /// class hw.
    /// </summary>
    public static bool SaveFormXML(string strForm, string strClass, string strXML)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // The == comparison is ordinal and case-sensitive, and null is not equal to "". A null
        // strClass therefore skips this branch and goes on to the strForm checks.
        if (strClass == "")
        {
            cmdSQL.CommandText = "UPDATE [formprofile] SET sys_formprofile_xml=@strXML WHERE sys_formprofile_id=@sys_formprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_formprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strForm;
            cmdSQL.Parameters.Add(param);
        }
        else if (strForm == "userrequest")
        {
            // The four requestclass branches differ only in the target column. The row is always
            // chosen by strClass, and strForm only selects the column and is never stored.
            cmdSQL.CommandText = "UPDATE [requestclass] SET sys_requestclass_xmluserform=@strXML WHERE sys_requestclass_id=@strClass";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strClass";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strClass;
            cmdSQL.Parameters.Add(param);
        }
        else if (strForm == "userspawnedrequest")
        {
            cmdSQL.CommandText = "UPDATE [requestclass] SET sys_requestclass_xmluserformspawn=@strXML WHERE sys_requestclass_id=@strClass";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strClass";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strClass;
            cmdSQL.Parameters.Add(param);
        }
        else if (strForm == "enduserrequest")
        {
            cmdSQL.CommandText = "UPDATE [requestclass] SET sys_requestclass_xmlenduserform=@strXML WHERE sys_requestclass_id=@strClass";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strClass";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strClass;
            cmdSQL.Parameters.Add(param);
        }
        else if (strForm == "enduserrequestspawn")
        {
            // Mirrors the 'userspawnedrequest' branch, but for the end-user spawn column,
            // sys_requestclass_xmlenduserformspawn.
            cmdSQL.CommandText = "UPDATE [requestclass] SET sys_requestclass_xmlenduserformspawn=@strXML WHERE sys_requestclass_id=@strClass";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strClass";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strClass;
            cmdSQL.Parameters.Add(param);
        }

        // All branches share this single call, so what it runs depends entirely on which branch
        // set CommandText above.
        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Overwrites sys_quickinfoprofile_xml on the quickinfoprofile row strQukInfo.
    /// SaveUserRessetForm runs the same statement with a fixed id for its 'enduserqilistview' and
    /// 'siteqilistview' keys.
    /// </summary>
    public static bool SaveQukInfoFormXML(string strQukInfo, string strXML)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [quickinfoprofile] SET sys_quickinfoprofile_xml=@strXML WHERE sys_quickinfoprofile_id=@sys_quickinfoprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        // The id parameter is added before the XML even though the SQL text names @strXML first.
        // SqlClient binds parameters by name, so the order of Add calls does not matter.
        param.ParameterName = "@sys_quickinfoprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strQukInfo;
        cmdSQL.Parameters.Add(param);
        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXML";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXML;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Maps a short key to a target row. Seven keys (request, action, problem, change, survey,
    /// selectenduser, enduserqirequest) write a column on the [user] row for strUser. Nine keys
    /// (enduserrequest, enduseraction, defaultrequest, asset, defaultaction, defaultproblem,
    /// defaultchange, defaultsurvey, defaultselectenduser) write the resultsetprofile row whose id
    /// is the key itself. Two keys write quickinfoprofile rows. For example, ("action", "u1", x)
    /// writes sys_action_resultset_xml for user u1.
    /// </summary>
    public static bool SaveUserRessetForm(string strResset, string strUser, string strXML)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // Keys are compared with string ==, which is ordinal and case-sensitive, and the first
        // matching branch wins.
        if (strResset == "request")
        {
            cmdSQL.CommandText = "UPDATE [user] SET sys_request_resultset_xml=@strXML WHERE sys_username=@sys_username";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            // As elsewhere, username is added before @strXML, and SqlClient binds by name, so the
            // order of Add calls does not matter.
            param.ParameterName = "@sys_username";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strUser;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "action")
        {
            cmdSQL.CommandText = "UPDATE [user] SET sys_action_resultset_xml=@strXML WHERE sys_username=@sys_username";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strUser;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "problem")
        {
            cmdSQL.CommandText = "UPDATE [user] SET sys_problem_resultset_xml=@strXML WHERE sys_username=@sys_username";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strUser;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "change")
        {
            cmdSQL.CommandText = "UPDATE [user] SET sys_change_resultset_xml=@strXML WHERE sys_username=@sys_username";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strUser;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "survey")
        {
            cmdSQL.CommandText = "UPDATE [user] SET sys_survey_resultset_xml=@strXML WHERE sys_username=@sys_username";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strUser;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "selectenduser")
        {
            cmdSQL.CommandText = "UPDATE [user] SET sys_selectenduser_resultset_xml=@strXML WHERE sys_username=@sys_username";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strUser;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);
        }
        else if (strResset == "enduserqirequest")
        {
            // This key's column is sys_enduserqirequest_xml, without the _resultset part the other
            // [user] columns above have.
            cmdSQL.CommandText = "UPDATE [user] SET sys_enduserqirequest_xml=@strXML WHERE sys_username=@sys_username";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_username";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strUser;
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);
        }
        else if (strResset == "enduserrequest")
        {
            // From here on the key itself becomes the row id, sent as a parameter. strUser is not
            // used, so ("defaultaction", "u1", x) and ("defaultaction", "u2", x) write the same
            // row.
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            // The id is a fixed literal that matches the key tested in this branch, so the branch
            // condition and the row it writes cannot drift apart without editing both.
            param.Value = "enduserrequest";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "enduseraction")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "enduseraction";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "defaultrequest")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "defaultrequest";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "asset")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "asset";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "defaultaction")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "defaultaction";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "defaultproblem")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "defaultproblem";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "defaultchange")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "defaultchange";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "defaultsurvey")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "defaultsurvey";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);
        }
        else if (strResset == "defaultselectenduser")
        {
            cmdSQL.CommandText = "UPDATE [resultsetprofile] SET sys_resultsetprofile_xml=@strXML WHERE sys_resultsetprofile_id=@sys_resultsetprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_resultsetprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "defaultselectenduser";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }
        else if (strResset == "enduserqilistview")
        {
            // Writes quickinfoprofile rather than resultsetprofile. This is the same statement as
            // SaveQukInfoFormXML with the id fixed to the key.
            cmdSQL.CommandText = "UPDATE [quickinfoprofile] SET sys_quickinfoprofile_xml=@strXML WHERE sys_quickinfoprofile_id=@sys_quickinfoprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_quickinfoprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "enduserqilistview";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);
        }
        else if (strResset == "siteqilistview")
        {
            // Same as the branch above, for the quickinfoprofile id 'siteqilistview'.
            cmdSQL.CommandText = "UPDATE [quickinfoprofile] SET sys_quickinfoprofile_xml=@strXML WHERE sys_quickinfoprofile_id=@sys_quickinfoprofile_id";
            cmdSQL.CommandType = System.Data.CommandType.Text;
            System.Data.SqlClient.SqlParameter param;

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@sys_quickinfoprofile_id";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = "siteqilistview";
            cmdSQL.Parameters.Add(param);

            param = new System.Data.SqlClient.SqlParameter();
            param.ParameterName = "@strXML";
            param.Direction = System.Data.ParameterDirection.Input;
            param.Value = strXML;
            cmdSQL.Parameters.Add(param);

        }

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Overwrites sys_searchformprofile_xml on the searchformprofile row strSrchForm. As elsewhere,
    /// the parameters are added in a different order from the SQL text, which does not matter for
    /// named binding.
    /// </summary>
    public static bool SaveSrchForm(string strSrchForm, string strXML)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [searchformprofile] SET sys_searchformprofile_xml=@strXML WHERE sys_searchformprofile_id=@sys_searchformprofile_id";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@sys_searchformprofile_id";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strSrchForm;
        cmdSQL.Parameters.Add(param);
        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXML";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXML;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);

    }

    #region USER DEFINED FORM ******************************************************

    /// <summary>
    /// Returns a user's custom request form for one request class, matched on username, the fixed
    /// formtype 'request' and formname. GetUserSpawnReqForm uses the same key with formtype
    /// 'spawnrequest', so each user and class can have one row of each kind.
    /// </summary>
    public static DataSet GetUserReqForm(string strUser, string strReqClass)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "SELECT * FROM [userform] WHERE username=@strUser AND formtype='request' AND formname=@strReqClass";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strReqClass;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// Returns true only when GetUserReqForm yields at least one row. A null DataSet or a missing
    /// table counts as false, so this is how a caller chooses between InsUserReqForm and
    /// UpdUserReqForm.
    /// </summary>
    public static bool ExistUserReqForm(string strUser, string strReqClass)
    {
        DataSet ds = GetUserReqForm(strUser, strReqClass);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Adds a new userform row without checking for an existing one. Calling ExistUserReqForm first
    /// is how the Ins/Upd pair is kept to one row per user and class.
    /// </summary>
    public static bool InsUserReqForm(string strUser, string strReqClass, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // A VALUES list with no column names binds by position. The userform columns must
        // therefore run username, formtype, formname, formxml, which are the names the other
        // userform queries use.
        cmdSQL.CommandText = "INSERT INTO [userform] VALUES(@strUser,'request',@strReqClass, @strXml)";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strReqClass;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Replaces formxml on the matching row. If no row matches, nothing is written, so this only
    /// takes effect after a true ExistUserReqForm or an earlier insert.
    /// </summary>
    public static bool UpdUserReqForm(string strUser, string strReqClass, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // The literal formtype 'request' leaves the same user's 'spawnrequest' row for the same
        // class untouched.
        cmdSQL.CommandText = "UPDATE [userform] SET formxml=@strXml WHERE username=@strUser AND formtype='request' AND formname=@strReqClass";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strReqClass;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Same lookup as GetUserReqForm but with formtype 'spawnrequest'.
    /// </summary>
    public static DataSet GetUserSpawnReqForm(string strUser, string strReqClass)
    {
        SqlCommand cmdSQL = new SqlCommand();
        cmdSQL.CommandText = "SELECT * FROM [userform] WHERE username=@strUser AND formtype='spawnrequest' AND formname=@strReqClass";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strReqClass;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// Returns true when GetUserSpawnReqForm yields any row. A null DataSet reads as false, which
    /// selects InsUserSpawnReqForm over UpdUserSpawnReqForm.
    /// </summary>
    public static bool ExistUserSpawnReqForm(string strUser, string strReqClass)
    {
        DataSet ds = GetUserSpawnReqForm(strUser, strReqClass);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool InsUserSpawnReqForm(string strUser, string strReqClass, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // Positional VALUES, as in InsUserReqForm, with 'spawnrequest' placed in the formtype
        // slot.
        cmdSQL.CommandText = "INSERT INTO [userform] VALUES(@strUser,'spawnrequest',@strReqClass, @strXml)";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strReqClass;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Updates only the 'spawnrequest' row for this user and class. If no row matches, nothing is
    /// written.
    /// </summary>
    public static bool UpdUserSpawnReqForm(string strUser, string strReqClass, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [userform] SET formxml=@strXml WHERE username=@strUser AND formtype='spawnrequest' AND formname=@strReqClass";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strReqClass;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Deletes the rows with the given formtype and formname for every user at once. Since
    /// strFormType is a parameter, one method covers both 'request' and 'spawnrequest'. For
    /// example, ("spawnrequest", "hw") removes each user's spawn form for class hw and leaves their
    /// 'request' forms in place.
    /// </summary>
    public static bool ClearUserReqForm(string strFormType, string strReqClass)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // The WHERE clause has no username condition, which is what makes the delete apply to
        // every user.
        cmdSQL.CommandText = "DELETE FROM [userform] WHERE formtype=@strFormType AND formname=@strReqClass";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strFormType";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strFormType;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strReqClass";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strReqClass;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Problem forms are keyed only by user and the fixed formtype 'problem'. The query does not
    /// filter on formname, matching the NULL that InsUserProblemForm stores there.
    /// </summary>
    public static DataSet GetUserProblemForm(string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT * FROM [userform] WHERE username=@strUser AND formtype='problem'";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// Returns true when GetUserProblemForm yields any row. A null DataSet counts as false.
    /// </summary>
    public static bool ExistUserProblemForm(string strUser)
    {
        DataSet ds = GetUserProblemForm(strUser);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool InsUserProblemForm(string strUser, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // formname is written as NULL because problem forms are not tied to a class. The values
        // are positional, in the same column order as the request insert.
        cmdSQL.CommandText = "INSERT INTO [userform] VALUES(@strUser,'problem',NULL, @strXml)";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Replaces formxml on the user's 'problem' row. With no matching row, nothing changes.
    /// </summary>
    public static bool UpdUserProblemForm(string strUser, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [userform] SET formxml=@strXml WHERE username=@strUser AND formtype='problem'";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Takes no arguments and deletes the 'problem' row of every user. The change and solution sets
    /// below have the same kind of method.
    /// </summary>
    public static bool ClearUserProblemForm()
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "DELETE FROM [userform] WHERE formtype='problem'";
        cmdSQL.CommandType = System.Data.CommandType.Text;

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Same pattern as the problem form, with formtype 'change': the key is username only, and
    /// formname is not filtered.
    /// </summary>
    public static DataSet GetUserChangeForm(string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT * FROM [userform] WHERE username=@strUser AND formtype='change'";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// Returns true when GetUserChangeForm yields any row. A null DataSet counts as false.
    /// </summary>
    public static bool ExistUserChangeForm(string strUser)
    {
        DataSet ds = GetUserChangeForm(strUser);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool InsUserChangeForm(string strUser, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // Stores NULL in formname and binds the values by position, as InsUserProblemForm does.
        cmdSQL.CommandText = "INSERT INTO [userform] VALUES(@strUser,'change',NULL, @strXml)";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Replaces formxml on the user's 'change' row. With no matching row, nothing changes.
    /// </summary>
    public static bool UpdUserChangeForm(string strUser, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [userform] SET formxml=@strXml WHERE username=@strUser AND formtype='change'";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Deletes the 'change' row of every user in one statement.
    /// </summary>
    public static bool ClearUserChangeForm()
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "DELETE FROM [userform] WHERE formtype='change'";
        cmdSQL.CommandType = System.Data.CommandType.Text;

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Same pattern again, with formtype 'solution', keyed by username alone.
    /// </summary>
    public static DataSet GetUserSolutionForm(string strUser)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "SELECT * FROM [userform] WHERE username=@strUser AND formtype='solution'";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmdSQL);
    }

    /// <summary>
    /// Returns true when GetUserSolutionForm yields any row. A null DataSet counts as false.
    /// </summary>
    public static bool ExistUserSolutionForm(string strUser)
    {
        DataSet ds = GetUserSolutionForm(strUser);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool InsUserSolutionForm(string strUser, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        // Stores NULL in formname and binds the values by position, in the order username,
        // formtype, formname, formxml.
        cmdSQL.CommandText = "INSERT INTO [userform] VALUES(@strUser,'solution',NULL, @strXml)";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Replaces formxml on the user's 'solution' row. With no matching row, nothing changes.
    /// </summary>
    public static bool UpdUserSolutionForm(string strUser, string strXml)
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "UPDATE [userform] SET formxml=@strXml WHERE username=@strUser AND formtype='solution'";
        cmdSQL.CommandType = System.Data.CommandType.Text;
        System.Data.SqlClient.SqlParameter param;

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strUser";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strUser;
        cmdSQL.Parameters.Add(param);

        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = "@strXml";
        param.Direction = System.Data.ParameterDirection.Input;
        param.Value = strXml;
        cmdSQL.Parameters.Add(param);

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    /// <summary>
    /// Deletes the 'solution' row of every user in one statement.
    /// </summary>
    public static bool ClearUserSolutionForm()
    {
        SqlCommand cmdSQL = new SqlCommand();

        cmdSQL.CommandText = "DELETE FROM [userform] WHERE formtype='solution'";
        cmdSQL.CommandType = System.Data.CommandType.Text;

        return LayUtilDA.RunSqlCmd(cmdSQL);
    }

    #endregion ********************** USER DEFINED FORM ******************************************************
}
