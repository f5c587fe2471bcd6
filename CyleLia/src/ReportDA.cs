/*
 * Static data access for reports and report schedules, built on LayUtilDA. It finds report
 * schedules that are due, records their run times, loads a report row or its stored XML, lists the
 * foreign-key columns between two tables, and lists logged-in user names. Caller values are passed
 * as SQL parameters; queries without input use fixed SQL text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CyleLia
{
    /// <summary>
    /// This serve as the data access layer to Report
    /// </summary>
    class ReportDA
    {
        /// <summary>
        /// get schedule that is due to run.
        /// starting run report / send out report email
        /// </summary>
        /// <returns></returns>
        public static DataSet GetRecurringDueSchedule()
        {
            // Selects only report-type schedules whose next run time is already past,
            // longest-overdue first.
            return LayUtilDA.GetDSSQL("SELECT * FROM schedule WHERE [sys_nextruntime]<GETDATE() AND [sys_schedule_type]='report' ORDER BY [sys_nextruntime] ASC");
        }

        public static bool UpdScheduleRunTime(string strId, string strNextTime, DateTime dtLast)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = "UPDATE [schedule] SET sys_nextruntime=@sys_nextruntime, sys_lastruntime=@dtLast WHERE sys_schedule_id=@strId";
            cmd.CommandType = CommandType.Text;
            System.Data.SqlClient.SqlParameter pr = null;
            pr = new System.Data.SqlClient.SqlParameter();
            pr.ParameterName = "@strId";
            pr.Direction = ParameterDirection.Input;
            pr.Value = strId;
            cmd.Parameters.Add(pr);

            pr = new System.Data.SqlClient.SqlParameter();
            pr.ParameterName = "@sys_nextruntime";
            pr.Direction = ParameterDirection.Input;

            // An empty string stores NULL; since NULL < GETDATE() is never true, that schedule
            // drops out of GetRecurringDueSchedule. Any other text goes through DateTime.Parse
            // with the current culture and throws before the update if it can't be parsed.
            if (strNextTime != "")
                pr.Value = DateTime.Parse(strNextTime);
            else
                pr.Value = DBNull.Value;

            cmd.Parameters.Add(pr);

            pr = new System.Data.SqlClient.SqlParameter();
            pr.ParameterName = "@dtLast";
            pr.Direction = ParameterDirection.Input;
            pr.Value = dtLast;
            cmd.Parameters.Add(pr);

            // Returns whatever RunSqlCmd reports for the update.
            return LayUtilDA.RunSqlCmd(cmd);
        }

        public static bool ExistReport(string strReportId)
        {
            DataSet ds = GetReportInfo(strReportId);
            // True only when the query returns at least one row; a null DataSet counts as not
            // found.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return true;
            else
                return false;
        }

        public static DataSet GetReportInfo(string strReportId)
        {
            string strSql = "SELECT * FROM [report] WHERE sys_report_id = @strReportId";
            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = strSql;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@strReportId", strReportId);

            return LayUtilDA.GetDSCMD(cmd);
        }

        public static System.Xml.XmlDocument LoadReportXml(string strReportId)
        {
            DataSet ds = GetReportInfo(strReportId);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                    // Only the first row's sys_report_content is parsed; malformed XML returns
                    // null, just like a missing report.
                    xml.LoadXml(ds.Tables[0].Rows[0]["sys_report_content"].ToString());
                    return xml;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public static DataTable GetTableRelationships(string aBaseTableName, string aReferenceTableName)
        {
            // Brackets are stripped only from the base name, e.g. "[request]" becomes "request",
            // which is the form OBJECT_NAME returns. The reference name is compared as given.
            aBaseTableName = RemoveBracketsFromTableName(aBaseTableName);

            // Gives one row per foreign-key column pair running from the base table to the
            // reference table; tables with no such key give an empty table.
            string strSql = "SELECT DISTINCT SCHEMA_NAME(f.SCHEMA_ID) SchemaName," +
                                           " OBJECT_NAME(f.parent_object_id) AS TableName," +
                                           " COL_NAME(fc.parent_object_id,fc.parent_column_id) AS ColumnName," +
                                           " SCHEMA_NAME(o.SCHEMA_ID) ReferenceSchemaName," +
                                           " OBJECT_NAME (f.referenced_object_id) AS ReferenceTableName," +
                                           " COL_NAME(fc.referenced_object_id,fc.referenced_column_id) AS ReferenceColumnName" +
                                    " FROM sys.foreign_keys AS f" +
                                    " INNER JOIN sys.foreign_key_columns AS fc" +
                                    " INNER JOIN sys.objects AS o ON o.OBJECT_ID = fc.referenced_object_id" +
                                    " ON f.OBJECT_ID = fc.constraint_object_id" +
                                    " WHERE OBJECT_NAME(f.parent_object_id) = @strBaseTableName" +
                                    " AND OBJECT_NAME (f.referenced_object_id) = @strReferenceTableName";

            SqlCommand cmd = new SqlCommand();
            cmd.CommandText = strSql;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@strBaseTableName", aBaseTableName);
            cmd.Parameters.AddWithValue("@strReferenceTableName", aReferenceTableName);
            return LayUtilDA.GetDSCMD(cmd).Tables[0];
        }

        private static string RemoveBracketsFromTableName(string aTableName)
        {
            return aTableName.Replace("[", "").Replace("]", "");
        }

        public static DataSet GetUsersInSession()
        {
            // DISTINCT lists each user name once, however many rows that user has in userloggin.
            return LayUtilDA.GetDSSQL("SELECT DISTINCT(sys_username) FROM userloggin");
        }
    }
}
