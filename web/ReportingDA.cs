/// <summary>
/// Companyies Data Access Class
/// </summary>
public class ReportingDA
{
    public System.Xml.XmlNode dgHeader;

    //-----------------------------------------

    public ReportingDA()
    {

    }

    #region build_datagrid

    /// <summary>
    /// Looks up the SQL type name of one column in the INFORMATION_SCHEMA.COLUMNS view and returns
    /// it as text, for example "int" or "nvarchar". The table name is compared with TABLE_NAME only
    /// and the schema is not checked, so if tables with the same name exist in more than one
    /// schema, the first row the server returns decides the answer.
    /// </summary>
    public static string GetColumnDataType(string aTableName, string aColumnName)
    {
        // INFORMATION_SCHEMA stores bare names, so a caller's "[request]" has to become "request"
        // before the comparison can match.
        aTableName = RemoveBracketsFromTableName(aTableName);

        string aSqlString = "SELECT data_type FROM information_schema.columns WHERE table_name = @strTableName AND column_name = @strColumnName";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strTableName", aTableName);
        cmdExist.Parameters.AddWithValue("@strColumnName", aColumnName);

        System.Data.DataSet dsReturn = LayUtilDA.GetDSCMD(cmdExist);
        // Reads the first cell of the first row. If the table or column does not exist the result
        // set is empty, and Rows[0] throws instead of returning an empty string.
        return dsReturn.Tables[0].Rows[0][0].ToString();
 
    }

    /// <summary>
    /// Lists the foreign keys that start at one column of a base table. Each row gives the schema,
    /// table and column on the referencing side and the schema, table and column being referenced.
    /// A caller can use it to find which table a lookup column points to.
    /// </summary>
    public static System.Data.DataTable GetReferenceTableName(string aBaseTableName, string aBaseTableColumn)
    {
        aBaseTableName = RemoveBracketsFromTableName(aBaseTableName);

        // The nested join first joins sys.foreign_key_columns to sys.objects on the referenced
        // object, which supplies the referenced table's schema, and then joins that result to
        // sys.foreign_keys on the constraint id. The base table is matched by OBJECT_NAME alone,
        // so same-named tables in other schemas also match. DISTINCT drops repeated rows.
        string aSqlString = "SELECT " + 
                                "DISTINCT " + 
                                "SCHEMA_NAME(f.SCHEMA_ID) SchemaName, " + 
                                "OBJECT_NAME(f.parent_object_id) AS TableName, " + 
                                "COL_NAME(fc.parent_object_id,fc.parent_column_id) AS ColumnName, " + 
                                "SCHEMA_NAME(o.SCHEMA_ID) ReferenceSchemaName, " + 
                                "OBJECT_NAME (f.referenced_object_id) AS ReferenceTableName, " + 
                                "COL_NAME(fc.referenced_object_id,fc.referenced_column_id) AS ReferenceColumnName " +
                            "FROM sys.foreign_keys AS f " +
                                "INNER JOIN sys.foreign_key_columns AS fc INNER JOIN sys.objects AS o " + 
                                "ON o.OBJECT_ID = fc.referenced_object_id ON f.OBJECT_ID = fc.constraint_object_id " + 
                            "WHERE " +
                                "OBJECT_NAME(f.parent_object_id) = @strBaseTableName AND " + 
                                "COL_NAME(fc.parent_object_id,fc.parent_column_id) = @strBaseTableColumn";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strBaseTableName", aBaseTableName);
        cmdExist.Parameters.AddWithValue("@strBaseTableColumn", aBaseTableColumn);

        System.Data.DataSet dsReturn = LayUtilDA.GetDSCMD(cmdExist);
        // Returns the first result table. When no foreign key matches, the table has the six
        // columns and no rows.
        return dsReturn.Tables[0];
    }

    /// <summary>
    /// Returns the foreign-key column pairs that link a base table to one named referenced table,
    /// using the same columns as GetReferenceTableName. Brackets are stripped only from the base
    /// table name, and the reference name is compared exactly as passed.
    /// </summary>
    public static System.Data.DataTable GetTableRelationships(string aBaseTableName, string aReferenceTableName)
    {

        aBaseTableName = RemoveBracketsFromTableName(aBaseTableName);

        string aSqlString = "SELECT " +
                                "DISTINCT " +
                                "SCHEMA_NAME(f.SCHEMA_ID) SchemaName, " +
                                "OBJECT_NAME(f.parent_object_id) AS TableName, " +
                                "COL_NAME(fc.parent_object_id,fc.parent_column_id) AS ColumnName, " +
                                "SCHEMA_NAME(o.SCHEMA_ID) ReferenceSchemaName, " +
                                "OBJECT_NAME (f.referenced_object_id) AS ReferenceTableName, " +
                                "COL_NAME(fc.referenced_object_id,fc.referenced_column_id) AS ReferenceColumnName " +
                            "FROM sys.foreign_keys AS f " +
                                "INNER JOIN sys.foreign_key_columns AS fc INNER JOIN sys.objects AS o " +
                                "ON o.OBJECT_ID = fc.referenced_object_id ON f.OBJECT_ID = fc.constraint_object_id " +
                            "WHERE " +
                                "OBJECT_NAME(f.parent_object_id) = @strBaseTableName AND " +
                                "OBJECT_NAME (f.referenced_object_id) = @strReferenceTableName";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strBaseTableName", aBaseTableName);
        cmdExist.Parameters.AddWithValue("@strReferenceTableName", aReferenceTableName);

        System.Data.DataSet dsReturn = LayUtilDA.GetDSCMD(cmdExist);
        return dsReturn.Tables[0];
    }

    /// <summary>
    /// Returns one row per column of the named table, in a single COLUMN_NAME column. The query has
    /// no ORDER BY, so the order is whatever the server returns, and columns of same-named tables
    /// in different schemas are listed together.
    /// </summary>
    public static System.Data.DataTable GetColumnNamesByTable(string aTableName)
    {
        aTableName = RemoveBracketsFromTableName(aTableName);

        string aSqlString = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @strTableName";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strTableName", aTableName);

        System.Data.DataSet dsReturn = LayUtilDA.GetDSCMD(cmdExist);
        return dsReturn.Tables[0];
    }

    /// <summary>
    /// Returns five rows labelled Count, Sum, Avg, Max and Min, each with the aggregate of one
    /// column over the whole table. Both names are placed into the SQL text, so they must be valid
    /// identifiers for that position. SUM and AVG need a numeric column, or the whole query fails.
    /// Because each row has a different label, UNION removes nothing, but it sets no row order
    /// either.
    /// </summary>
    public static System.Data.DataTable GetSummaryValues(string aTableName, string aColumnName)
    {
        string aSqlString = string.Format("SELECT 'Count' as Summary , COUNT({1}) as Value FROM {0} UNION SELECT 'Sum' as Summary, SUM({1}) as Value FROM {0} UNION SELECT 'Avg' as Summary, AVG({1}) as Value FROM {0} UNION SELECT 'Max' as Summary, Max({1}) as Value FROM {0} UNION SELECT 'Min' as Summary, MIN({1}) as Value FROM {0}", aTableName, aColumnName);
        return LayUtilDA.GetDSSQL(aSqlString).Tables[0];

    }

    /// <summary>
    /// Counts rows per time period and labels each period with its year, so the same period number
    /// in different years stays separate. timePeriod is a DATEPART unit such as month or week, and
    /// trendField is the date column. strTables goes straight after the bracketed table name, with
    /// filterExp after it, so together they must form valid SQL for that spot, such as joins and a
    /// WHERE clause, or be empty.
    /// </summary>
    public static System.Data.DataTable GetNoneGroupedTrendDataWithYear(string tableName, string trendField, string timePeriod,
                                                                          string strTables, string filterExp, System.Data.SqlClient.SqlCommand cmd)
    {
        // The label is the last two digits of the year, a slash and the period number. A year
        // ending in 07 with month 3 gives "07/3". Sorting by MIN of the date keeps the groups in
        // time order; sorting the labels as text would put "07/10" before "07/2".
        var aSqlString = string.Format("SELECT (RIGHT(DATEPART(YEAR, {1}),2) +'/' + CONVERT(varchar,DATEPART({2}, {1}))) as TimePeriod, COUNT(*) as Count FROM [{0}] {3} {4} GROUP BY (RIGHT(DATEPART(YEAR, {1}),2) +'/' + CONVERT(varchar,DATEPART({2}, {1}))) ORDER BY MIN({1})",
                 tableName,
                 trendField,
                 timePeriod,
                 strTables,
                 filterExp);

        // Only CommandText is replaced, so any parameters the caller has already added to cmd stay
        // attached for GetDSCMD.
        cmd.CommandText = aSqlString;

        return LayUtilDA.GetDSCMD(cmd).Tables[0];
    }

    /// <summary>
    /// Works like GetNoneGroupedTrendDataWithYear but also splits each period by the value of
    /// groupBy, giving TimePeriod, Value and Count columns. Rows where groupBy is NULL form one
    /// group, shown with the Value "None".
    /// </summary>
    public static System.Data.DataTable GetGroupedTrendDataWithYear(string tableName, string groupBy, string trendField,
                                                                      string timePeriod, string strTable, string filterExp, System.Data.SqlClient.SqlCommand cmd)
    {
        // Groups are ordered by year, then period number, then group value, taking MIN of each
        // because the grouping key is the text label. Ordering numerically keeps "07/2" ahead of
        // "07/10".
        var aSqlString = string.Format("SELECT (RIGHT(DATEPART(YEAR, {2}),2) +'/' + CONVERT(varchar,DATEPART({3}, {2}))) as TimePeriod, ISNULL({1},'None') as Value, COUNT(*) as Count FROM [{0}] {4} {5} GROUP BY {1}, (RIGHT(DATEPART(YEAR, {2}),2) +'/' + CONVERT(varchar,DATEPART({3}, {2}))) ORDER BY MIN(DATEPART(YEAR, {2})), MIN(DATEPART({3}, {2})), {1}",
                tableName,
                groupBy,
                trendField,
                timePeriod,
                strTable,
                filterExp);

        cmd.CommandText = aSqlString;

        return LayUtilDA.GetDSCMD(cmd).Tables[0];
    }

    /// <summary>
    /// Counts rows per DATEPART period with no year, so rows from different years that share a
    /// period number fall into one group. For example, month 3 of every year gives a single
    /// TimePeriod "3". The ORDER BY uses the numeric period, so 10 comes after 2 even though the
    /// label is text.
    /// </summary>
    public static System.Data.DataTable GetNoneGroupedTrendData(string tableName, string trendField, string timePeriod,
                                                                          string strTables, string filterExp, System.Data.SqlClient.SqlCommand cmd)
    {
        var aSqlString = string.Format("SELECT CONVERT(varchar,DATEPART({2}, {1})) as TimePeriod, COUNT(*) as Count FROM [{0}] {3} {4} GROUP BY DATEPART({2}, {1}) ORDER BY DATEPART({2}, {1})", 
            tableName, 
            trendField,
            timePeriod, 
            strTables,
            filterExp);

        cmd.CommandText = aSqlString;

        return LayUtilDA.GetDSCMD(cmd).Tables[0];
    }

    /// <summary>
    /// Same as GetNoneGroupedTrendData but split by groupBy. It returns TimePeriod, Value and
    /// Count, with NULL group values shown as "None". Rows are ordered by period number and then by
    /// group value.
    /// </summary>
    public static System.Data.DataTable GetGroupedTrendData(string tableName, string groupBy, string trendField,
                                                                      string timePeriod, string strTable, string filterExp, System.Data.SqlClient.SqlCommand cmd)
    {
        var aSqlString = string.Format("SELECT CONVERT(varchar,DATEPART({3}, {2})) as TimePeriod, ISNULL({1},'None') as Value, COUNT(*) as Count FROM [{0}] {4} {5} GROUP BY {1}, DATEPART({3}, {2}) ORDER BY DATEPART({3}, {2}), {1}",
                tableName,
                groupBy,
                trendField,
                timePeriod,
                strTable,
                filterExp);

        cmd.CommandText = aSqlString;

        return LayUtilDA.GetDSCMD(cmd).Tables[0];
    }

    /// <summary>
    /// Runs the caller's complete SQL text and returns the whole DataSet, so a batch with several
    /// SELECTs gives several tables.
    /// </summary>
    public static System.Data.DataSet RunReportQuery(string aSqlString)
    {
        return LayUtilDA.GetDSSQL(aSqlString);
    }

    /// <summary>
    /// Stores a report definition as a row in REPORTS. The two field lists are saved as Base64 text
    /// of their BinaryFormatter output, so anything reading sys_report_filterfields or
    /// sys_report_selectedfields must Base64-decode the text and then deserialize it with
    /// BinaryFormatter into the same list types.
    /// </summary>
    public static void InsertReport(Report aReport)
    {
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bn = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        System.IO.MemoryStream mm = new System.IO.MemoryStream();

        bn.Serialize(mm, aReport.FilterFields);
        string bnFilterFields = System.Convert.ToBase64String(mm.ToArray());

        // A new formatter and a new stream are used for the second list so that the
        // selected-fields payload contains none of the filter-fields bytes.
        bn = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        mm = new System.IO.MemoryStream();

        bn.Serialize(mm, aReport.SelectedFields);
        string bnSelectedFields = System.Convert.ToBase64String(mm.ToArray());


        foreach (string str in aReport.SelectedFields)
        {
        }

        string aSqlString = "INSERT INTO REPORTS " +
                                    "(sys_report_name, " +
                                    "sys_report_type, " +
                                    "sys_report_mastertable, " +
                                    "sys_report_groupbyfield, " +
                                    "sys_report_trendfield, " +
                                    "sys_report_timeperiod, " +
                                    "sys_report_charttype, " +
                                    "sys_report_chartorientation, " +
                                    "sys_report_summarygrid, " +
                                    "sys_report_filterfields, " +
                                    "sys_report_selectedfields) " +
                            "VALUES " +
                                    "(@cName, " +
                                    "@cType, " +
                                    "@cMasterTable, " +
                                    "@cGroupBy, " +
                                    "@cTrendField, " +
                                    "@cTimePeriod, " +
                                    "@ChartType, " +
                                    "@ChartOrientation, " +
                                    "@bSummaryGrid, " +
                                    "@bnFilterFields, " +
                                    "@bnSelectedFields)";

        // Each report property goes in as a parameter. The two list columns get the Base64 strings
        // built above, not the lists themselves.
        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@cName", aReport.Name);
        cmdExist.Parameters.AddWithValue("@cType", aReport.Type);
        cmdExist.Parameters.AddWithValue("@cMasterTable", aReport.MasterTableName);
        cmdExist.Parameters.AddWithValue("@cGroupBy", aReport.GroupByField);
        cmdExist.Parameters.AddWithValue("@cTrendField", aReport.TrendField);
        cmdExist.Parameters.AddWithValue("@cTimePeriod", aReport.TimePeriod);
        cmdExist.Parameters.AddWithValue("@ChartType", aReport.ChartType);
        cmdExist.Parameters.AddWithValue("@ChartOrientation", aReport.ChartOrientation); 
        cmdExist.Parameters.AddWithValue("@bSummaryGrid", aReport.ShowSummaryGrid);
        cmdExist.Parameters.AddWithValue("@bnFilterFields", bnFilterFields);
        cmdExist.Parameters.AddWithValue("@bnSelectedFields", bnSelectedFields);

        LayUtilDA.RunSqlCmd(cmdExist);
    }

    #endregion


    #region Build Filter

    /// <summary>
    /// Returns the distinct values of one column, sorted, for example to fill a filter's drop-down
    /// list. Table and column names are joined straight into the SQL, so they must be valid
    /// identifiers, optionally bracketed. In SQL Server a NULL value appears as a single row and
    /// sorts first.
    /// </summary>
    public static System.Data.DataTable GetLookupValues(string aTableName, string aColumnName)
    {
        string aSqlString = "SELECT DISTINCT " + aColumnName +
                            " FROM " + aTableName +
                            " ORDER BY " + aColumnName;

        return LayUtilDA.GetDSSQL(aSqlString).Tables[0];
    }

    /// <summary>
    /// Lists every table and view name in INFORMATION_SCHEMA.TABLES in alphabetical order.
    /// </summary>
    public static System.Data.DataTable GetAllTables()
    {
        string aSqlString = @"SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES ORDER BY TABLE_NAME";

        return LayUtilDA.GetDSSQL(aSqlString).Tables[0];
    }

    /// <summary>
    /// Returns every foreign key whose referencing side is the named table, with the same six
    /// columns as GetReferenceTableName. The name is compared as given, without removing brackets.
    /// </summary>
    public static System.Data.DataTable FindLinkColumns(string aTableName)
    {
        string aSqlString = "SELECT " + 
                                "DISTINCT " + 
                                "SCHEMA_NAME(f.SCHEMA_ID) SchemaName, " + 
                                "OBJECT_NAME(f.parent_object_id) AS TableName, " + 
                                "COL_NAME(fc.parent_object_id,fc.parent_column_id) AS ColumnName, " + 
                                "SCHEMA_NAME(o.SCHEMA_ID) ReferenceSchemaName, " + 
                                "OBJECT_NAME (f.referenced_object_id) AS ReferenceTableName, " + 
                                "COL_NAME(fc.referenced_object_id,fc.referenced_column_id) AS ReferenceColumnName " +
                            "FROM sys.foreign_keys AS f " +
                                "INNER JOIN sys.foreign_key_columns AS fc INNER JOIN sys.objects AS o " + 
                                "ON o.OBJECT_ID = fc.referenced_object_id ON f.OBJECT_ID = fc.constraint_object_id " + 
                            "WHERE " +
                                "OBJECT_NAME(f.parent_object_id) = @strTableName";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strTableName", aTableName);

        System.Data.DataSet dsReturn = LayUtilDA.GetDSCMD(cmdExist);

        // Setting DefaultView.Sort orders only the table's default view by ColumnName. The Rows
        // collection keeps the query's order, so callers that want sorted output must bind to or
        // read DefaultView.
        dsReturn.Tables[0].DefaultView.Sort = "ColumnName ASC";

        return dsReturn.Tables[0];
    }

    #endregion

    #region Chart

    /// <summary>
    /// Counts rows per value of one column and returns them with the most frequent value first, in
    /// a Total column. aWhereClause is placed between the table name and GROUP BY, so it must be
    /// empty or begin with WHERE.
    /// </summary>
    public static System.Data.DataTable GetChartData(string aTableName, string aColumnName, string aWhereClause, string aLeft)
    {
        string aSqlString = "SELECT " + aColumnName + ", COUNT(*) AS Total " +
                            "FROM " + aTableName + " " + aWhereClause +
                            " GROUP BY " + aColumnName + 
                            " ORDER BY Total DESC";

        System.Data.DataTable dtReturn = LayUtilDA.GetDSSQL(aSqlString).Tables[0];

        return dtReturn;
    }

    /// <summary>
    /// Returns the highest sys_report_id in the reports table. If the table is empty there is no
    /// row, and Rows[0] throws.
    /// </summary>
    public static int GetLastReportID()
    {
        int nId;
        string aSqlString = @"SELECT TOP 1 sys_report_id FROM reports ORDER BY sys_report_id DESC";
        nId = System.Convert.ToInt32(LayUtilDA.GetDSSQL(aSqlString).Tables[0].Rows[0].ItemArray[0]);
        return nId;

    }

    /// <summary>
    /// Reads the full row of one report from the [reports] table. The id is passed as an int
    /// parameter.
    /// </summary>
    public static System.Data.DataTable GetReportById(int reportID)
    {
        string aSqlString = @"SELECT * FROM [reports] WHERE sys_report_id = @nReportID";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@nReportID", reportID);

        return LayUtilDA.GetDSCMD(cmdExist).Tables[0];
    }

    #endregion

    /// <summary>
    /// Removes every square bracket anywhere in the name, so "[request]" becomes "request" and
    /// "[dbo].[request]" becomes "dbo.request". A null name throws.
    /// </summary>
    private static string RemoveBracketsFromTableName(string aTableName)
    {
        return aTableName.Replace("[", "").Replace("]", "");
    }
    
    #region report chart

    /// <summary>
    /// Checks for a report XML file under DataCommon.ReportFolder. "Sales" maps to that folder plus
    /// "Sales.xml". An empty name returns false without building a path.
    /// </summary>
    public static bool ReportExist(string strReportName)
    {
        if (strReportName == "")
        {
            return false;
        }

        string strFullPath = System.Web.Hosting.HostingEnvironment.MapPath(DataCommon.ReportFolder + strReportName + ".xml");
        // Only the existence check is inside the try. Any exception it raises is reported as
        // false.
        try
        {
            return System.IO.File.Exists(strFullPath);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Reads one report row from the [report] table. Most of the methods below read or update this
    /// same table, keyed by sys_report_id and given the id as a string parameter.
    /// </summary>
    public static System.Data.DataSet GetReportInfo(string strReportId)
    {
        string aSqlString = @"SELECT * FROM [report] WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        return LayUtilDA.GetDSCMD(cmdExist);
    }

    /// <summary>
    /// Same as GetReportInfo but reads from the [reportlib] table. UpdFrmLib and InsFrmLib copy
    /// rows from there into [report].
    /// </summary>
    public static System.Data.DataSet GetLibReportInfo(string strReportId)
    {
        string aSqlString = @"SELECT * FROM [reportlib] WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        return LayUtilDA.GetDSCMD(cmdExist);
    }

    /// <summary>
    /// A report counts as existing when GetReportInfo returns at least one row. A null DataSet or
    /// one with no tables also gives false.
    /// </summary>
    public static bool ExistReport(string strReportId)
    {
        System.Data.DataSet ds = GetReportInfo(strReportId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parses the sys_report_content column of the report row into an XmlDocument. It returns null
    /// when no row is found or when parsing fails. A NULL column becomes "" through ToString, which
    /// LoadXml rejects, so that case also ends up as null.
    /// </summary>
    public static System.Xml.XmlDocument LoadReportXml(string strReportId)
    {
        System.Data.DataSet ds = GetReportInfo(strReportId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            try
            {
                // Any exception from loading is caught, and control falls through to the final
                // return null.
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                xml.LoadXml(ds.Tables[0].Rows[0]["sys_report_content"].ToString());
                return xml;
            }
            catch (System.Exception)
            {
            }
        }

        return null;
    }
    
    /// <summary>
    /// Returns the layout used for PDF output, read from sys_report_pdf_content. When that column
    /// is empty or NULL it falls back to the normal layout through LoadReportXml, which reads the
    /// row a second time. It returns null if the row is missing or either parse fails.
    /// </summary>
    public static System.Xml.XmlDocument LoadReportPdfXml(string strReportId)
    {
        System.Data.DataSet ds = GetReportInfo(strReportId);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            try
            {
                System.Xml.XmlDocument xml = null;
                string s = ds.Tables[0].Rows[0]["sys_report_pdf_content"].ToString();
                // An empty string here covers both a NULL column and a stored empty value, because
                // DBNull.ToString gives "".
                if (s != "")
                {
                    xml = new System.Xml.XmlDocument();
                    xml.LoadXml(s);
                }
                else
                {
                    xml = LoadReportXml(strReportId);
                }
                return xml;
            }
            catch (System.Exception)
            {
            }
        }

        return null;
    }
    
    /// <summary>
    /// Replaces only the layout XML of an existing report row with the document's full markup. The
    /// bool comes straight from LayUtilDA.RunSqlCmd.
    /// </summary>
    public static bool SaveReport(string strReportId, System.Xml.XmlDocument xml)
    {
        string aSqlString = @"UPDATE [report] SET sys_report_content=@strXml WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        cmdExist.Parameters.AddWithValue("@strXml", xml.InnerXml);
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// Same as the two-argument SaveReport but writes the PDF layout column, which LoadReportPdfXml
    /// reads first.
    /// </summary>
    public static bool SaveReportPdf(string strReportId, System.Xml.XmlDocument xml)
    {
        string aSqlString = @"UPDATE [report] SET sys_report_pdf_content=@strXml WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        cmdExist.Parameters.AddWithValue("@strXml", xml.InnerXml);
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// Rebuilds a report layout document from a Report object and saves it. The document must
    /// already contain header, detail and filter elements, and app["appfont"] must be set, or the
    /// code throws. A numeric strReportId updates that row. Any other id inserts a new row. bCpy
    /// reuses the formatting of the document's existing detail fields even when a new row is
    /// inserted.
    /// </summary>
    public static bool SaveReport(string strReportId, System.Xml.XmlDocument xml, Report aReport, System.Web.HttpApplicationState app, bool bCpy)
    {
        // Every setting of the report is copied onto the root element as attributes, replacing
        // earlier values of the same name.
        xml.DocumentElement.SetAttribute("name", aReport.Name);
        xml.DocumentElement.SetAttribute("group", aReport.Group);
        xml.DocumentElement.SetAttribute("type", aReport.Type);
        xml.DocumentElement.SetAttribute("mastertable", aReport.MasterTableName);
        xml.DocumentElement.SetAttribute("groupbyfield", aReport.GroupByField);
        xml.DocumentElement.SetAttribute("sortbyfield", aReport.SortByField);
        xml.DocumentElement.SetAttribute("sortdirection", aReport.SortDirection);
        xml.DocumentElement.SetAttribute("trendfield", aReport.TrendField);
        xml.DocumentElement.SetAttribute("timeperiod", aReport.TimePeriod);
        xml.DocumentElement.SetAttribute("charttype", aReport.ChartType);
        xml.DocumentElement.SetAttribute("chartorientation", aReport.ChartOrientation);
        xml.DocumentElement.SetAttribute("trenddaterangetype", aReport.DateRangeType);
        xml.DocumentElement.SetAttribute("trenddaterangevalue1", aReport.DateRangeValue1);
        xml.DocumentElement.SetAttribute("trenddaterangevalue2", aReport.DateRangeValue2);
        
        // Written as the literal strings "true" and "false" rather than bool.ToString, which would
        // give "True" and "False".
        if (aReport.ShowSummaryGrid)
        {
            xml.DocumentElement.SetAttribute("showsummarygrid", "true");
        }
        else
        {
            xml.DocumentElement.SetAttribute("showsummarygrid", "false");
        }

        System.Xml.XmlNode xheader = xml.GetElementsByTagName("header").Item(0);
        // The child list is copied with ToList first, because AppendChild on a node that is
        // already a child moves it to the end and would change ChildNodes during the loop. After
        // the loop the elements keep their order but come after any non-element child nodes.
        foreach (System.Xml.XmlElement xElement in System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<System.Xml.XmlElement>(xheader.ChildNodes)))
        {
            // An existing title label is reset to the report name and a fixed style: size 20 at
            // left 350, top 50, in black.
            if (xElement.Name == "label1")
            {
                xElement.InnerText = aReport.Name;
                LayUtil.SetAttribute(xElement, "font-family", app["appfont"].ToString());
                LayUtil.SetAttribute(xElement, "font-size", "20");
                LayUtil.SetAttribute(xElement, "left", "350");
                LayUtil.SetAttribute(xElement, "top", "50");
                LayUtil.SetAttribute(xElement, "color", "#000000");
                LayUtil.SetAttribute(xElement, "font-bold", "false");
            }
            xheader.AppendChild(xElement);
        }

        System.Xml.XmlElement xdetail = (System.Xml.XmlElement)xml.GetElementsByTagName("detail").Item(0);
        // The detail element's position and size, and the chart's position and size, are read
        // first, because RemoveAll below deletes attributes as well as child nodes. The same eight
        // values are written back afterwards.
        string strtop = LayUtil.GetAttribute(xdetail, "top");
        string strleft = LayUtil.GetAttribute(xdetail, "left");
        string strwidth = LayUtil.GetAttribute(xdetail, "width");
        string strheight = LayUtil.GetAttribute(xdetail, "height");
        string strchartTop = LayUtil.GetAttribute(xdetail, "charttop");
        string strchartLeft = LayUtil.GetAttribute(xdetail, "chartleft");
        string strchartWidth = LayUtil.GetAttribute(xdetail, "chartwidth");
        string strchartHeight = LayUtil.GetAttribute(xdetail, "chartheight");
        
        // Maps existing detail fields to their elements, so new field elements can copy their
        // formatting. The Hashtable indexer returns null for a missing key, which the branches
        // below treat as "no old format".
        System.Collections.Hashtable tt = new System.Collections.Hashtable();
        // Edit mode covers a numeric id, meaning an existing row, and copy mode. In both, the
        // current detail children give the formatting to keep.
        if (LayUtil.IsNumeric(strReportId) || bCpy)
        {
            //Edit mode
            if (aReport.Type == "Grid")
            {
                // Grid fields are keyed by their text, such as "request.sys_requestdate".
                // Formatting then follows the column even if its position number changes.
                foreach (System.Xml.XmlElement xfield in xdetail.ChildNodes)
                {
                    tt[xfield.InnerText] = xfield;
                }
            }
            else
            {
                // Chart fields are keyed by element name (field1, field2), because the summary
                // grid built below always uses those two names.
                foreach (System.Xml.XmlElement xfield in xdetail.ChildNodes)
                {
                    tt[xfield.Name] = xfield;
                }                
            }
        }
        else if (! bCpy)
        {
            //Create New
            xheader = xml.GetElementsByTagName("header").Item(0);
            // Reached for a non-numeric id without copying. A title element is added with the
            // report name and the same font, size, position and color used for an existing label1.
            System.Xml.XmlElement xtext = xml.CreateElement("label1");
            xtext.InnerText = aReport.Name;
            LayUtil.SetAttribute(xtext, "font-family", app["appfont"].ToString());
            LayUtil.SetAttribute(xtext, "font-size", "20");
            LayUtil.SetAttribute(xtext, "left", "350");
            LayUtil.SetAttribute(xtext, "top", "50");
            LayUtil.SetAttribute(xtext, "color", "#000000");
            xheader.AppendChild(xtext);
        }
        
        // Clears the old fields and the attributes saved above. The eight saved values are written
        // back next, so only the child fields are really rebuilt.
        xdetail.RemoveAll();
        LayUtil.SetAttribute(xdetail, "top", strtop);
        LayUtil.SetAttribute(xdetail, "left", strleft);
        LayUtil.SetAttribute(xdetail, "width", strwidth);
        LayUtil.SetAttribute(xdetail, "height", strheight);
        LayUtil.SetAttribute(xdetail, "charttop", strchartTop);
        LayUtil.SetAttribute(xdetail, "chartleft", strchartLeft);
        LayUtil.SetAttribute(xdetail, "chartwidth", strchartWidth);
        LayUtil.SetAttribute(xdetail, "chartheight", strchartHeight);
        
        // A Grid report gets one numbered field element per column. Names run field1, field2 and
        // so on, with the column reference as the element's text.
        if (aReport.Type == "Grid")
        {
            string strWidth="100";
            int nIndex = 0;
            // For these four master tables a link column comes first. With master table "request"
            // it becomes field1 holding "request.LNK", and the selected fields start at field2.
            if (aReport.MasterTableName == "request" || aReport.MasterTableName == "problem" || aReport.MasterTableName == "change" || aReport.MasterTableName == "action")
            {
                nIndex++;
                System.Xml.XmlElement xlnk = xml.CreateElement("field" + nIndex.ToString());
                xlnk.InnerText = aReport.MasterTableName + ".LNK";
                // With no earlier format, the link column gets width 20, heading "Link" and black
                // text. Otherwise eight formatting attributes are copied from the old element.
                // GetAttribute returns "" for any the old element lacked.
                if (tt[xlnk.InnerText] == null)
                {
                    xlnk.SetAttribute("width", "20");
                    xlnk.SetAttribute("heading","Link");
                    xlnk.SetAttribute("color", "#000000");
                }
                else
                {
                    System.Xml.XmlElement xfield = (System.Xml.XmlElement)tt[xlnk.InnerText];
                    xlnk.SetAttribute("width", xfield.GetAttribute("width"));
                    xlnk.SetAttribute("heading", xfield.GetAttribute("heading"));
                    xlnk.SetAttribute("font-family", xfield.GetAttribute("font-family"));
                    xlnk.SetAttribute("font-size", xfield.GetAttribute("font-size"));
                    xlnk.SetAttribute("color", xfield.GetAttribute("color"));
                    xlnk.SetAttribute("align", xfield.GetAttribute("align"));
                    xlnk.SetAttribute("headingalign", xfield.GetAttribute("headingalign"));
                    xlnk.SetAttribute("showfilter", xfield.GetAttribute("showfilter"));
                }
                xdetail.AppendChild(xlnk);
            }
            foreach (string strfield in aReport.SelectedFields)
            {
                nIndex++;
                System.Xml.XmlElement xs = xml.CreateElement("field" + nIndex.ToString());
                xs.InnerText = strfield;
                // A summary setting for this field, if present, is stored as its text form in a
                // summary attribute.
                if (aReport.FieldsSummary[strfield] != null)
                {
                    xs.SetAttribute("summary", aReport.FieldsSummary[strfield].ToString());
                }
                // A new column gets width 100 and a heading built from its name.
                // "request.sys_requestdate|x" splits on '|' to "request.sys_requestdate", then on
                // '.' to "sys_requestdate", which GetFieldHeading maps to "{{request}} Date". A
                // field with no '.' before any '|' makes Split('.')[1] throw.
                if (tt[xs.InnerText] == null)
                {
                    xs.SetAttribute("width", strWidth);
                    var xheading = strfield.Split('|')[0];
                    var xHeadingDesc = xheading.Split('.')[1];
                    xs.SetAttribute("heading",GetFieldHeading(xHeadingDesc));
                    xs.SetAttribute("color", "#000000");
                }
                else
                {
                    // An existing column keeps its old width, heading, fonts, color, alignments
                    // and filter flag. A heading the user edited survives even if the list of
                    // selected columns changed.
                    System.Xml.XmlElement xfield = (System.Xml.XmlElement)tt[xs.InnerText];
                    xs.SetAttribute("width", xfield.GetAttribute("width"));
                    xs.SetAttribute("heading", xfield.GetAttribute("heading"));
                    xs.SetAttribute("font-family", xfield.GetAttribute("font-family"));
                    xs.SetAttribute("font-size", xfield.GetAttribute("font-size"));
                    xs.SetAttribute("color", xfield.GetAttribute("color"));
                    xs.SetAttribute("align", xfield.GetAttribute("align"));
                    xs.SetAttribute("headingalign", xfield.GetAttribute("headingalign"));
                    xs.SetAttribute("showfilter", xfield.GetAttribute("showfilter"));
                }
                xdetail.AppendChild(xs);
            }
        }
        else if (aReport.ShowSummaryGrid)
        {
            // For a non-grid report with a summary grid, the detail holds exactly two fields.
            // field1 is the group-by column as "<master table>.<group field>". Its default width
            // is 150, and its heading comes from GetFieldHeading.
            System.Xml.XmlElement xs = xml.CreateElement("field1");
            xs.InnerText = aReport.MasterTableName + "." + aReport.GroupByField;
            if (tt[xs.Name] == null)
            {
                xs.SetAttribute("width", "150");
                xs.SetAttribute("heading", GetFieldHeading(aReport.GroupByField));
                xs.SetAttribute("color", "#000000");
            }
            else
            {
                System.Xml.XmlElement xfield = (System.Xml.XmlElement)tt[xs.Name];
                xs.SetAttribute("width", xfield.GetAttribute("width"));
                xs.SetAttribute("heading", xfield.GetAttribute("heading"));
                xs.SetAttribute("font-family", xfield.GetAttribute("font-family"));
                xs.SetAttribute("font-size", xfield.GetAttribute("font-size"));
                xs.SetAttribute("color", xfield.GetAttribute("color"));
                xs.SetAttribute("align", xfield.GetAttribute("align"));
                xs.SetAttribute("headingalign", xfield.GetAttribute("headingalign"));
                xs.SetAttribute("showfilter", xfield.GetAttribute("showfilter"));
            }
            xdetail.AppendChild(xs);

            // field2 is the count column named "<master table>.Total", the same alias GetChartData
            // gives its COUNT(*). It always carries summary="sum", so the grid can show a grand
            // total whether the format is new or copied.
            xs = xml.CreateElement("field2");
            xs.InnerText = aReport.MasterTableName + ".Total";
            xs.SetAttribute("summary", "sum");
            if (tt[xs.Name] == null)
            {
                xs.SetAttribute("width", "150");
                xs.SetAttribute("heading", "Total");
                xs.SetAttribute("color", "#000000");
            }
            else
            {
                System.Xml.XmlElement xfield = (System.Xml.XmlElement)tt[xs.Name];
                xs.SetAttribute("width", xfield.GetAttribute("width"));
                xs.SetAttribute("heading", xfield.GetAttribute("heading"));
                xs.SetAttribute("font-family", xfield.GetAttribute("font-family"));
                xs.SetAttribute("font-size", xfield.GetAttribute("font-size"));
                xs.SetAttribute("color", xfield.GetAttribute("color"));
                xs.SetAttribute("align", xfield.GetAttribute("align"));
                xs.SetAttribute("headingalign", xfield.GetAttribute("headingalign"));
                xs.SetAttribute("showfilter", xfield.GetAttribute("showfilter"));
            }
            xdetail.AppendChild(xs);
        }

        // Filters are rebuilt from scratch as filter1, filter2 and so on, each holding one filter
        // string. RemoveAll also removes any attributes on the filter element.
        System.Xml.XmlNode xfilter = xml.GetElementsByTagName("filter").Item(0);
        xfilter.RemoveAll();
        int indexfilter = 0;
        foreach (string filterfield in aReport.FilterFields)
        {
            indexfilter++;
            System.Xml.XmlElement xdata = xml.CreateElement("filter" + indexfilter.ToString());
            xdata.InnerText = filterfield;
            xfilter.AppendChild(xdata);
        }

        //Save to database
        if (LayUtil.IsNumeric(strReportId))
        {
            // For an existing row the layout, group and name are updated together, so the list
            // columns match the XML attributes.
            string aSqlString = @"UPDATE [report] SET sys_report_content=@strXml,sys_report_group=@strGrp, sys_report_name=@strReportName WHERE sys_report_id = @strReportId";

            System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
            cmdExist.CommandText = aSqlString;
            cmdExist.CommandType = System.Data.CommandType.Text;
            cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
            cmdExist.Parameters.AddWithValue("@strXml", xml.InnerXml);
            cmdExist.Parameters.AddWithValue("@strGrp", aReport.Group);
            cmdExist.Parameters.AddWithValue("@strReportName", aReport.Name);
            return LayUtilDA.RunSqlCmd(cmdExist);
        }
        else
        {
            // No id column is given. InsFrmLib has to switch on IDENTITY_INSERT to write
            // sys_report_id, which shows that the id is an identity value the database assigns
            // here.
            string aSqlString = @"INSERT INTO [report](sys_report_name,sys_report_group,sys_report_content) VALUES(@strReportName, @strGrp,@strXml)";

            System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
            cmdExist.CommandText = aSqlString;
            cmdExist.CommandType = System.Data.CommandType.Text;
            cmdExist.Parameters.AddWithValue("@strXml", xml.InnerXml);
            cmdExist.Parameters.AddWithValue("@strGrp", aReport.Group);
            cmdExist.Parameters.AddWithValue("@strReportName", aReport.Name);
            return LayUtilDA.RunSqlCmd(cmdExist);
        }
    }

    /// <summary>
    /// Turns a column name into a display heading, for example "sys_ownedby" into "Owner". Names
    /// with no case, including any that differ only in letter case, are returned unchanged. Several
    /// headings contain tokens in double braces, such as "{{priority}}". They are returned as they
    /// are.
    /// </summary>
    public static string GetFieldHeading(string strField)
    {
        // Starts as the input, so unmatched names fall through the switch and come back as given.
        string x = strField;
        switch (strField)
        {
            case "sys_request_id":
            case "sys_problem_id":
            case "sys_change_id":
            case "sys_action_id":
                x = "ID";
                break;
                
            case "sys_requestdate":
                x = "{{request}} Date";
                break;
            case "sys_problemdate":
                x = "Problem Date";
                break;
            case "sys_changedate":
                x = "Change Date";
                break;
            case "sys_actiondate":
                x = "{{action}} Date";
                break;
                
            case "sys_ownedby":
                x = "Owner";
                break;
            case "sys_eusername":
                x = "{{enduser}}";
                break;
            case "sys_asset_id":
                x = "Asset";
                break;
            case "sys_asset_location":
                x = "Asset Location";
                break;                
            case "sys_requesttype_id":
                x = "{{requesttype}}";
                break;
            case "sys_problemsummary":
            case "sys_problem_summary":
            case "sys_change_summary":
                x = "Summary";
                break;
            case "sys_solution_id":
                x = "{{solution}}";
                break;
            case "sys_assignedto":
                x = "Assignee";
                break;
            case "sys_assignedtoanalgroup":
                x = "{{user}} Group";
                break;
            case "sys_requeststatus":
            case "sys_problem_status":
            case "sys_change_status":
            case "sys_actionstatus":
                x = "Status";
                break;
            case "sys_problemdesc":
            case "sys_problem_description":
            case "sys_change_description":
            case "actiondesc":
                x = "Description";
                break;
            case "sys_solutiondesc":
            case "sys_problem_solution":
                x = "Solution Description";
                break;
            case "sys_requestclosedate":
            case "sys_problem_cosedate":
                x = "Closed Date";
                break;
            case "sys_requestpriority":
            case "sys_priority":
            case "sys_actionpriority":
                x = "{{priority}}";
                break;
            case "sys_resolve":
                x = "Due By";
                break;
            case "sys_escalate1":
                x = "Level 1";
                break;
            case "sys_escalate2":
                x = "Level 2";
                break;
            case "sys_escalate3":
                x = "Level 3";
                break;
            case "sys_siteid":
                x = "{{site}}";
                break;
            case "sys_requestclass_id":
                x = "{{request}} Class";
                break;
            case "sys_request_hdmins":
            case "sys_problem_hdmins":
            case "sys_action_hdmins":
                x = "HD Minutes";
                break;
            case "sys_request_24mins":
            case "sys_problem_24mins":
            case "sys_action_24mins":
                x = "24hr Minutes";
                break;
            case "sys_timespent":
            case "sys_problem_timespent":
            case "sys_action_timespent":
                x = "Time Spent";
                break;
            case "sys_respond":
                x = "Response Due";
                break;
            case "sys_responded":
                x = "Responded On";
                break;
            case "sys_respondedby":
                x = "Responded By";
                break;
            case "sys_impact":
                x = "Impact";
                break;
            case "sys_urgency":
                x = "Urgency";
                break;
            case "sys_itservice":
                x = "Service";
                break;
            case "sys_loggedby":
                x = "Logged By";
                break;
            case "sys_problem_cause":
                x = "Problem Cause";
                break;
            case "sys_requestedby":
                x = "Requested By";
                break;
            case "sys_startdate":
                x = "Scheduled Start";
                break;
            case "sys_finishdate":
                x = "Scheduled Finish";
                break;
            case "sys_change_impact":
                x = "Change Impact";
                break;
            case "sys_change_implementation":
                x = "Change Implementation";
                break;
            case "sys_change_rollback":
                x = "Change Rollback";
                break;
            case "sys_change_review":
                x = "Change Review";
                break;
            case "sys_approval_status":
                x = "Approval Status";
                break;
            case "sys_completedate":
            case "sys_actioncompleteddate":
                x = "Completed On";
                break;
            case "sys_actiontype_id":
                x = "{{action}} Type";
                break;
            case "sys_analgroup":
                x = "{{user}} Group";
                break;
            case "sys_cab":
                x = "CAB";
                break;
            case "sys_changeapproval_id":
                x = "Approval ID";
                break;
            case "sys_approval_state":
                x = "Approval State";
                break;
            case "sys_approval_comment":
                x = "Approval Comment";
                break;
            case "sys_approval_requested":
                x = "Requested On";
                break;
            case "sys_approval_received":
                x = "Received On";
                break;
            case "sys_changetype":
                x = "Change Type";
                break;
            case "sys_comment_id":
                x = "{{comment}} ID";
                break;
            case "sys_commentdate":
                x = "{{comment}} Date";
                break;
            case "sys_commentsubject":
                x = "{{comment}} Subject";
                break;
            case "sys_comment":
                x = "{{comment}}";
                break;
            case "sys_comment_user":
                x = "{{user}} Author";
                break;
            case "sys_comment_euser":
                x = "{{end user}} Author";
                break;
            case "sys_company_id":
                x = "{{company}}";
                break;
            case "sys_company_address":
                x = "{{company}} Address";
                break;
            case "sys_company_address1":
                x = "{{company}} Address 1";
                break;
            case "sys_company_address2":
                x = "{{company}} Address 2";
                break;
            case "sys_company_address3":
                x = "{{company}} Address 3";
                break;
            case "sys_company_city":
                x = "City";
                break;
            case "sys_company_state":
                x = "State";
                break;
            case "sys_company_postcode":
                x = "Zip/PostCode";
                break;
            case "sys_company_country":
                x = "Country";
                break;
            case "sys_company_phone":
                x = "Phone";
                break;
            case "sys_company_fax":
                x = "Fax";
                break;
            case "sys_company_email":
                x = "Email";
                break;
            case "sys_company_website":
                x = "Website";
                break;
            case "sys_costitem":
                x = "Item";
                break;
            case "sys_costitem_description":
                x = "Item Description";
                break;
            case "sys_costitem_value":
            case "sys_cost_value":
            case "sys_costtransaction_value":
                x = "Item Value";
                break;
            case "sys_costdate":
                x = "Transaction Date";
                break;
            case "sys_cost_description":
                x = "Transaction Description";
                break;
            case "sys_costtransaction_id":
                x = "Transaction ID";
                break;
            case "sys_costtransaction":
                x = "{{user}} Resource";
                break;
            case "sys_costtransaction_description":
                x = "Transaction Description";
                break;
            case "sys_costtransaction_quantity":
                x = "Quantity";
                break;
            case "sys_costtransaction_total":
                x = "Transaction Total";
                break;
            case "sys_costransaction_starttime":
                x = "Start Time";
                break;
            case "sys_costransaction_finishtime":
                x = "Finish Time";
                break;
            case "sys_eclient_id":
                x = "{{eclient}}";
                break;
            case "sys_forename":
                x = "Forename";
                break;
            case "sys_surname":
                x = "Surname";
                break;
            case "sys_phone":
                x = "Phone";
                break;
            case "sys_fax":
                x = "Fax";
                break;
            case "sys_email":
                x = "Email";
                break;
            case "sys_prioirtysla":
                x = "{{priority}} SLA";
                break;
            case "sys_survey_id":
                x = "Survey ID";
                break;
            case "sys_requestcost_rate":
                x = "{{user}} Rate";
                break;
        }
        return x;
    }

    /// <summary>
    /// Returns all rows of the [report] table ordered by name.
    /// </summary>
    public static System.Data.DataSet GetAllReports()
    {
        return LayUtilDA.GetDSSQL(@"SELECT * FROM [report] ORDER BY sys_report_name");
    }
    
    /// <summary>
    /// Lists the id and name of every library report, ordered by name.
    /// </summary>
    public static System.Data.DataSet GetReportInLib()
    {
        return LayUtilDA.GetDSSQL(@"SELECT sys_report_id, sys_report_name FROM [reportlib] ORDER BY sys_report_name");
    }
    /// <summary>
    /// Same list as GetReportInLib with an extra "(All)" row whose id is "0". It is inserted at
    /// position 0 so it shows first, ahead of the name order that the query set.
    /// </summary>
    public static System.Data.DataSet GetReportInLibWithAll()
    {
        System.Data.DataSet ds = LayUtilDA.GetDSSQL(@"SELECT sys_report_id, sys_report_name FROM [reportlib] ORDER BY sys_report_name");
        System.Data.DataRow xnew = ds.Tables[0].NewRow();
        xnew["sys_report_id"] = "0";
        xnew["sys_report_name"] = "(All)";
        ds.Tables[0].Rows.InsertAt(xnew,0);
        return ds;
    }

    /// <summary>
    /// Library reports whose group is neither 'problem' nor 'change'. A row with a NULL group is
    /// also left out, because a &lt;&gt; comparison with NULL is not true in SQL.
    /// </summary>
    public static System.Data.DataSet GetReportInLibNoPC()
    {
        return LayUtilDA.GetDSSQL(@"SELECT sys_report_id, sys_report_name FROM [reportlib] WHERE sys_report_group<>'problem' AND sys_report_group<>'change' ORDER BY sys_report_name");
    }
    /// <summary>
    /// The filtered list of GetReportInLibNoPC with the same "(All)" row, id "0", placed first.
    /// </summary>
    public static System.Data.DataSet GetReportInLibNoPCWithAll()
    {
        System.Data.DataSet ds = LayUtilDA.GetDSSQL(@"SELECT sys_report_id, sys_report_name FROM [reportlib] WHERE sys_report_group<>'problem' AND sys_report_group<>'change' ORDER BY sys_report_name");
        System.Data.DataRow xnew = ds.Tables[0].NewRow();
        xnew["sys_report_id"] = "0";
        xnew["sys_report_name"] = "(All)";
        ds.Tables[0].Rows.InsertAt(xnew, 0);
        return ds;
    }

    /// <summary>
    /// Deletes only the [report] row. Rows for the same id in [reportallow] and [schedule] are
    /// removed only by ClearReportAllow and ClearReportSchedule.
    /// </summary>
    public static bool DelReport(string strReportId)
    {
        string aSqlString = @"DELETE FROM [report] WHERE sys_report_id = @strReportId";
        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// Returns the largest report id as text. On an empty table MAX still returns one row, holding
    /// NULL, so the result is "" rather than "0". "0" comes back only when no DataSet or no row is
    /// returned.
    /// </summary>
    public static string GetMaxReportId()
    {
        System.Data.DataSet ds = LayUtilDA.GetDSSQL(@"SELECT max(sys_report_id) as id FROM [report]");
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0]["id"].ToString();
        }
        return "0";
    }

    /// <summary>
    /// Copies the normal layout column into the PDF layout column on the server. After this,
    /// LoadReportPdfXml returns that copy until SaveReportPdf changes it.
    /// </summary>
    public static bool UpdPdfXml(string strReportId)
    {
        string aSqlString = @"UPDATE [report] SET sys_report_pdf_content=sys_report_content WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// Returns the [reportallow] rows for one report, one per permitted user as added by
    /// InsReportAllow.
    /// </summary>
    public static System.Data.DataSet GetReportAllow(string strReportId)
    {
        string aSqlString = @"SELECT * FROM [reportallow] WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        return LayUtilDA.GetDSCMD(cmdExist);
    }

    /// <summary>
    /// Stores the flag as the text "true" or "false" in sys_report_resaccess, matching the text
    /// form SaveReport uses for showsummarygrid.
    /// </summary>
    public static bool UpdReportRes(string strReportId, bool bRes)
    {
        string aSqlString = @"UPDATE [report] SET sys_report_resaccess=@strRes WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        if (bRes)
        {
            cmdExist.Parameters.AddWithValue("@strRes", "true");
        }
        else
        {
            cmdExist.Parameters.AddWithValue("@strRes", "false");
        }
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// Removes every user permission row of one report. Replacing the list takes this call followed
    /// by one InsReportAllow per user, since InsReportAllow only adds.
    /// </summary>
    public static bool ClearReportAllow(string strReportId)
    {
        string aSqlString = @"DELETE FROM [reportallow] WHERE sys_report_id = @strReportId";
        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// The INSERT names no columns, so the values fill [reportallow]'s columns in table order:
    /// report id, then user name. A second call with the same pair inserts another row unless the
    /// table forbids it.
    /// </summary>
    public static bool InsReportAllow(string strReportId, string strUser)
    {
        string aSqlString = @"INSERT INTO [reportallow] VALUES(@strReportId, @strUser)";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        cmdExist.Parameters.AddWithValue("@strUser", strUser);
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// True when at least one [reportallow] row matches both the report id and the user name.
    /// </summary>
    public static bool UserAllowed(string strReportId, string strUser)
    {
        string aSqlString = @"SELECT * FROM [reportallow] WHERE sys_report_id=@strReportId AND sys_username=@strUser";
        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        cmdExist.Parameters.AddWithValue("@strUser", strUser);
        System.Data.DataSet ds = LayUtilDA.GetDSCMD(cmdExist);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns only schedules of type 'report', in id order.
    /// </summary>
    public static System.Data.DataSet GetReportSchedule()
    {
        return LayUtilDA.GetDSSQL(@"SELECT * FROM [schedule] WHERE sys_schedule_type='report' ORDER BY sys_schedule_id");
    }

    /// <summary>
    /// Reads one schedule row by id. The parameter is built by hand with no explicit type, so its
    /// SQL type is inferred from the string value, as with AddWithValue.
    /// </summary>
    public static System.Data.DataSet GetReportScheduleById(string strId)
    {
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        // prepare a SQL string
        cmd.CommandText = @"SELECT * FROM [schedule] WHERE sys_schedule_id=@strId";
        // set command type
        cmd.CommandType = System.Data.CommandType.Text;
        // create new parameter
        System.Data.SqlClient.SqlParameter param = new System.Data.SqlClient.SqlParameter();
        // assign parameter name
        param.ParameterName = "@strId";
        // mark it as an input parameter (default)
        param.Direction = System.Data.ParameterDirection.Input;
        // set value
        param.Value = strId;
        // add parameter to the command
        cmd.Parameters.Add(param);

        return LayUtilDA.GetDSCMD(cmd);
    }

    /// <summary>
    /// Creates a schedule row whose type is fixed to 'report', so GetReportSchedule lists it. The
    /// PDF and CSV attachment flags are stored as the strings passed in.
    /// </summary>
    public static bool InsSchedule(string strName, string strReportId, string strPDF, string strCSV)
    {
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        // prepare a SQL string
        cmd.CommandText = @"INSERT INTO [schedule](sys_schedule_name,sys_schedule_type, sys_report_id, sys_attach_pdf,sys_attach_csv) VALUES(@strName,'report',@strReportId,@strPDF,@strCSV)";
        // set command type
        cmd.CommandType = System.Data.CommandType.Text;
        // add parameter to the command
        cmd.Parameters.AddWithValue("@strName", strName);
        cmd.Parameters.AddWithValue("@strReportId", strReportId);
        cmd.Parameters.AddWithValue("@strPDF", strPDF);
        cmd.Parameters.AddWithValue("@strCSV", strCSV);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Updates the name, report and attachment flags of one schedule by its id. The type and the
    /// e-mail fields are left unchanged. SaveEmailBody writes the e-mail fields.
    /// </summary>
    public static bool UpdSchedule(string strId, string strName, string strReportId, string strPDF, string strCSV)
    {
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        // prepare a SQL string
        cmd.CommandText = @"UPDATE [schedule] SET sys_schedule_name=@strName, sys_report_id=@strReportId, sys_attach_pdf=@strPDF, sys_attach_csv=@strCSV WHERE [sys_schedule_id]=@strId";
        // set command type
        cmd.CommandType = System.Data.CommandType.Text;
        // add parameter to the command
        cmd.Parameters.AddWithValue("@strId", strId);
        cmd.Parameters.AddWithValue("@strName", strName);
        cmd.Parameters.AddWithValue("@strReportId", strReportId);
        cmd.Parameters.AddWithValue("@strPDF", strPDF);
        cmd.Parameters.AddWithValue("@strCSV", strCSV);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Deletes every schedule, of any type, that refers to the given report id.
    /// </summary>
    public static bool ClearReportSchedule(string strReportId)
    {
        string aSqlString = @"DELETE FROM [schedule] WHERE sys_report_id = @strReportId";

        System.Data.SqlClient.SqlCommand cmdExist = new System.Data.SqlClient.SqlCommand();
        cmdExist.CommandText = aSqlString;
        cmdExist.CommandType = System.Data.CommandType.Text;
        cmdExist.Parameters.AddWithValue("@strReportId", strReportId);
        return LayUtilDA.RunSqlCmd(cmdExist);
    }

    /// <summary>
    /// Sets the recipients, subject and body used when the schedule sends its report. It touches
    /// only those three columns of one schedule row.
    /// </summary>
    public static bool SaveEmailBody(string strId, string strSentto, string strSub, string strBody)
    {
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        // prepare a SQL string
        cmd.CommandText = @"UPDATE [schedule] SET sys_report_sentto=@strSentto, sys_reportmail_subject=@strSub, sys_reportmail_body=@strBody WHERE [sys_schedule_id]=@strId";
        // set command type
        cmd.CommandType = System.Data.CommandType.Text;
        // add parameter to the command
        cmd.Parameters.AddWithValue("@strId", strId);
        cmd.Parameters.AddWithValue("@strSentto", strSentto);
        cmd.Parameters.AddWithValue("@strSub", strSub);
        cmd.Parameters.AddWithValue("@strBody", strBody);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Returns the largest schedule id as text. As with GetMaxReportId, an empty table gives ""
    /// from the NULL MAX value, and "0" is returned only when no row comes back.
    /// </summary>
    public static string GetMaxScheduleId()
    {
        System.Data.DataSet ds = LayUtilDA.GetDSSQL(@"SELECT max(sys_schedule_id) as id FROM [schedule]");
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0]["id"].ToString();
        }
        return "0";
    }

    /// <summary>
    /// Overwrites the name, group and layout of a [report] row with those of the library row that
    /// has the same id. It returns false without running any UPDATE when the library row is
    /// missing. sys_report_resaccess and the PDF layout are not copied.
    /// </summary>
    public static bool UpdFrmLib(string strReportId)
    {
        System.Data.DataSet ds = GetLibReportInfo(strReportId);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return false;
        }
        System.Data.DataRow dr = ds.Tables[0].Rows[0];
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        // prepare a SQL string
        cmd.CommandText = @"UPDATE [report] SET sys_report_name=@sys_report_name, sys_report_group=@sys_report_group, sys_report_content=@sys_report_content WHERE sys_report_id=@sys_report_id";
        // set command type
        cmd.CommandType = System.Data.CommandType.Text;
        // add parameter to the command
        cmd.Parameters.AddWithValue("@sys_report_id", strReportId);
        // The DataRow values are passed as they are, so a NULL library column becomes a DBNull
        // parameter and writes NULL.
        cmd.Parameters.AddWithValue("@sys_report_name", dr["sys_report_name"]);
        cmd.Parameters.AddWithValue("@sys_report_group", dr["sys_report_group"]);
        cmd.Parameters.AddWithValue("@sys_report_content", dr["sys_report_content"]);

        return LayUtilDA.RunSqlCmd(cmd);
    }

    /// <summary>
    /// Copies a library report into [report] under the same id, including its restricted-access
    /// flag. IDENTITY_INSERT is turned on to allow an explicit id and turned off again in the same
    /// batch, because a session can have it on for only one table at a time.
    /// </summary>
    public static bool InsFrmLib(string strReportId)
    {
        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
        // prepare a SQL string
        cmd.CommandText = @"Set Identity_Insert [report] ON;INSERT INTO report([sys_report_id],[sys_report_name],[sys_report_group],[sys_report_content],[sys_report_resaccess]) (SELECT [sys_report_id],[sys_report_name],[sys_report_group],[sys_report_content],[sys_report_resaccess] FROM reportlib WHERE sys_report_id=@sys_report_id);Set Identity_Insert [report] OFF";
        // set command type
        cmd.CommandType = System.Data.CommandType.Text;
        // add parameter to the command
        cmd.Parameters.AddWithValue("@sys_report_id", strReportId);

        return LayUtilDA.RunSqlCmd(cmd);
    }
    #endregion

}
