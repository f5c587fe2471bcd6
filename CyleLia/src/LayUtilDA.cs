/*
 * Static data-access and utility helpers: SQL Server query and command wrappers, a daily text-file
 * logger, schema lookups, string checks, and an email path that queues messages in a mail table.
 * The query helpers GetDSSQL, GetDTSQL, GetDSCMD, GetDTCMD and RunSqlCmd each open a new
 * connection from DataCommon.ConnectionString. They log failures through LogInfo and return an
 * empty result or false instead of throwing. SendOutEmail loads an XML template, swaps configured
 * term tokens via RplTm, fills column placeholders from the caller's query, picks a site id
 * through the GetSiteMail lookups, and hands the text to an InsMail overload that inserts a
 * Pending row. The calls share no state beyond the connection string, the data folder and the log
 * folder under the application base directory.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml;
using System.IO;

namespace CyleLia
{
	/// <summary>
	/// Holds only static members; the empty public constructor adds nothing, so callers use the
	/// class without creating an instance.
	/// </summary>
	public class LayUtilDA
	{
        /// <summary>
        /// Severity level, written by its name (for example Error) as the first tab-separated field
        /// of each log entry.
        /// </summary>
        public enum LogType
        {
            Info,
            Warning,
            Error
        };
        
        public LayUtilDA()
		{
		}

        /// <summary>
        /// subString is a regular expression, not literal text, so characters such as '.' or '('
        /// keep their regex meaning, and an invalid pattern throws ArgumentException to the caller.
        /// With ignoreCase set, a case-insensitive hit returns true at once; otherwise the
        /// case-sensitive test decides.
        /// </summary>
        public static bool ChkString(string mainString, string subString, bool ignoreCase)
        {
            if(ignoreCase)
            {
                if(System.Text.RegularExpressions.Regex.Match(mainString,subString,System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success)
                {
                    return true;
                } 
            }
            if(System.Text.RegularExpressions.Regex.Match(mainString,subString).Success)
			{
				return true;
			}
			return false;
        }

        /// <summary>
        /// Runs raw SQL text and returns every result set in one DataSet. Fill opens and closes the
        /// connection itself, and the using block disposes it. On any failure the error is logged
        /// with the SQL text and an empty DataSet is returned. Callers therefore see the same
        /// result for a failed query and for one with no rows; only the log tells them apart.
        /// </summary>
        public static DataSet GetDSSQL(string strSql)
        {
            
			DataSet userDataset = new DataSet();
			
            try {
                using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
                {
                    SqlDataAdapter myCommand = new SqlDataAdapter();
                    myCommand.SelectCommand = new SqlCommand(strSql, conn);
                    myCommand.Fill(userDataset);
                }
			}
			catch(Exception e)
			{ 
                // The source field combines this method's name with the exception's source; the
                // detail holds the message, the stack trace and the failing SQL.
                LogInfo(LayUtilDA.LogType.Error,"LayUtilDA::GetDSSQL::" + e.Source, e.Message+"\r\n"+e.StackTrace+"\r\n"+strSql, DateTime.Now);
			}
			
			return userDataset ;
        }

        /// <summary>
        /// Same as GetDSSQL, but fills a single DataTable, which receives the first result set.
        /// </summary>
        public static DataTable GetDTSQL(string strSql)
        {
            
			DataTable userDataset = new DataTable();
			try {
                using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
                {
                    SqlDataAdapter myCommand = new SqlDataAdapter();
                    myCommand.SelectCommand = new SqlCommand(strSql, conn);
                    myCommand.Fill(userDataset);
                }
			}
			catch(Exception e)
			{ 
                LogInfo(LayUtilDA.LogType.Error,"LayUtilDA::GetDTSQL::" + e.Source, e.Message+"\r\n"+e.StackTrace+"\r\n"+strSql, DateTime.Now);
			}
			
			return userDataset ;
        }

        /// <summary>
        /// Runs a prepared command, such as a parameterised one, on a new connection. The caller's
        /// command has its Connection replaced, so after return it is still bound to the disposed
        /// connection. Errors are logged with the command text and yield an empty DataSet.
        /// SendOutEmail, the GetSiteMail lookups and GetRecFromTbl all read through here.
        /// </summary>
        public static DataSet GetDSCMD(SqlCommand cmd)
        {
			
			DataSet userDataset=new DataSet();
			try {
			
                using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
                {
                    cmd.Connection = conn;
                    SqlDataAdapter myCommand = new SqlDataAdapter();	
                    myCommand.SelectCommand = cmd;
                    myCommand.Fill(userDataset);
                }
			}
			catch(Exception e)
			{ 
                LogInfo(LayUtilDA.LogType.Error,"LayUtilDA::GetDSCMD::" + e.Source, e.Message+"\r\n"+e.StackTrace+"\r\n"+cmd.CommandText, DateTime.Now);
			}
			return userDataset ;
        }

        /// <summary>
        /// DataTable counterpart of GetDSCMD, with the same error handling; GetTablePK uses it to
        /// run a stored procedure.
        /// </summary>
        public static DataTable GetDTCMD(SqlCommand cmd)
        {
			
			DataTable userDataset=new DataTable();
			try {
			
                using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
                {
                    cmd.Connection = conn;
                    SqlDataAdapter myCommand = new SqlDataAdapter();	
                    myCommand.SelectCommand = cmd;
                    myCommand.Fill(userDataset);
                }
			}
			catch (Exception e)
			{
                LogInfo(LayUtilDA.LogType.Error,"LayUtilDA::GetDTCMD::" + e.Source, e.Message+"\r\n"+e.StackTrace+"\r\n"+cmd.CommandText, DateTime.Now);
			}
			
			return userDataset ;
        }

        /// <summary>
        /// Wraps plain SQL text in a text command and delegates, so it shares the
        /// log-and-return-false behaviour of the command overload.
        /// </summary>
        public static bool RunSqlCmd(string strSQL)
        {
            SqlCommand cmdSQL = new SqlCommand();

            cmdSQL.CommandText = strSQL;
            cmdSQL.CommandType = CommandType.Text;

            return RunSqlCmd(cmdSQL);
        }

        /// <summary>
        /// Executes a non-query command. It returns true once ExecuteNonQuery completes, whatever
        /// the affected row count. On any exception, including a failed open, it logs and returns
        /// false. The InsMail overloads report their result through this method.
        /// </summary>
        public static bool RunSqlCmd(SqlCommand cmdSQL)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
                {
                    cmdSQL.Connection = conn;

                    conn.Open();
                    cmdSQL.ExecuteNonQuery();

                    conn.Close();
                }
            }
            catch(Exception e)
            {
                LogInfo(LayUtilDA.LogType.Error,"LayUtilDA::RunSqlCmd::" + e.Source, e.Message+"\r\n"+e.StackTrace+"\r\n"+cmdSQL.CommandText, DateTime.Now);
                return false;
            }

            return true;
        }

        public static string RunSqlCmdScalar(string strSQL)
        {
            SqlCommand cmdSQL = new SqlCommand();
            cmdSQL.CommandText = strSQL;
            cmdSQL.CommandType = CommandType.Text;

            return RunSqlCmdScalar(cmdSQL);
        }

        /// <summary>
        /// Returns the first column of the first row as text. Convert.ToString turns a null result
        /// (no rows) or DBNull into an empty string, so an empty return means there was no value.
        /// Unlike the other helpers, this method catches nothing, so errors reach the caller.
        /// </summary>
        public static string RunSqlCmdScalar(SqlCommand cmdSQL)
        {
            string strResult = String.Empty;

            using (SqlConnection conn = new SqlConnection(DataCommon.ConnectionString))
            {
                cmdSQL.Connection = conn;

                conn.Open();
                strResult = Convert.ToString(cmdSQL.ExecuteScalar());
                conn.Close();
            }

            return strResult;
        }

        /// <summary>
        /// Variant that also records exception details: the source, Data, stack trace and inner
        /// exception follow the detail field. The outer catch swallows every failure, including one
        /// caused by a null ex, so this logger never throws to its caller.
        /// </summary>
        public static void LogInfo(LayUtilDA.LogType iType, string strSrc, string strDetail, Exception ex, DateTime dt)
        {
            try
            {
                StringBuilder sbOut = new StringBuilder();

                sbOut.Append(iType.ToString());
                sbOut.Append("\t");
                sbOut.Append(strSrc);
                sbOut.Append("\t");
                sbOut.Append(strDetail);
                sbOut.Append("\t");
                sbOut.Append(ex.Source);
                sbOut.Append("\t");
                sbOut.Append(ex.Data);
                sbOut.Append("\t");
                sbOut.Append(ex.StackTrace);
                sbOut.Append("\t");
                sbOut.Append(ex.InnerException);
                sbOut.Append("\t");
                sbOut.Append(dt.ToLongTimeString());

                string strFileName;

                // One file per calendar day. The parts are not zero-padded, so month 3, day 5
                // gives a name ending in _3_5.txt. Only the time goes into the entry, because the
                // file name carries the date.
                strFileName = "lsd_log_" + dt.Year.ToString() + "_" + dt.Month.ToString() + "_" + dt.Day.ToString() + ".txt";

                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory may lack a trailing backslash; adding one keeps the LogFiles path
                // from running into the folder name.
                if (!dir.EndsWith("\\")) dir += "\\";

                try
                {
                    System.IO.StreamWriter strWrit;
                    // Opens the file in append mode. The LogFiles folder must already exist,
                    // because StreamWriter does not create directories; the exception it throws is
                    // caught and the entry is dropped silently.
                    strWrit = new StreamWriter(dir + "LogFiles\\" + strFileName, true);
                    // Each entry is a row of asterisks followed by one tab-separated line.
                    strWrit.WriteLine("****************************************************************");
                    strWrit.WriteLine(sbOut.ToString());
                    strWrit.Flush();
                    strWrit.Close();
                }
                catch
                {
                    return;
                }
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Main logger used by the query helpers and SendOutEmail. It writes level, source, detail
        /// and time, tab-separated, to the day's file under LogFiles. A failing write is caught and
        /// the entry is lost without raising an error.
        /// </summary>
        public static void LogInfo(LayUtilDA.LogType iType, string strSrc, string strDetail, DateTime dt)
        {
            StringBuilder sbOut=new StringBuilder();

            sbOut.Append(iType.ToString());
            sbOut.Append("\t");
            sbOut.Append(strSrc);
            sbOut.Append("\t");
            sbOut.Append(strDetail);
            sbOut.Append("\t");
            sbOut.Append(dt.ToLongTimeString());
            
            string strFileName;

            strFileName = "lsd_log_" + dt.Year.ToString() + "_" + dt.Month.ToString() + "_" + dt.Day.ToString() + ".txt";

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("\\")) dir += "\\";

            try
            {
                System.IO.StreamWriter strWrit;
                strWrit = new StreamWriter(dir + "LogFiles\\" + strFileName, true);
                strWrit.WriteLine("****************************************************************");
                strWrit.WriteLine(sbOut.ToString());
                strWrit.Flush();
                strWrit.Close();
            }
            catch 
            {
                return;
            }

        }//LogInfo

        /// <summary>
        /// Like LogInfo, but puts a sender field between source and detail. SendOutEmail passes the
        /// recipient address there when it logs a blank body.
        /// </summary>
        public static void DebugLogInfo(LayUtilDA.LogType iType, string strSrc, string strDetail, string strSender, DateTime dt)
        {
            StringBuilder sbOut = new StringBuilder();

            sbOut.Append(iType.ToString());
            sbOut.Append("\t");
            sbOut.Append(strSrc);
            sbOut.Append("\t");
            sbOut.Append(strSender);
            sbOut.Append("\t");
            sbOut.Append(strDetail);
            sbOut.Append("\t");
            sbOut.Append(dt.ToLongTimeString());

            string strFileName;

            strFileName = "lsd_log_" + dt.Year.ToString() + "_" + dt.Month.ToString() + "_" + dt.Day.ToString() + ".txt";

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("\\")) dir += "\\";

            try
            {
                System.IO.StreamWriter strWrit;
                strWrit = new StreamWriter(dir + "LogFiles\\" + strFileName, true);
                strWrit.WriteLine("****************************************************************");
                strWrit.WriteLine(sbOut.ToString());
                strWrit.Flush();
                strWrit.Close();
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// After trimming, accepts an optional sign, digits, at most one point and more digits. So
        /// "-12.5" and "+7" pass, while "1e5" and "1,000" fail. Both digit runs may be empty, so a
        /// lone "." or "-" also passes. SendOutEmail uses this test to decide whether an id can be
        /// looked up.
        /// </summary>
        public static Boolean IsNumeric(string value)
        {
            value = value.Trim();
            if (value == "")
                return false;
            else
            {
                return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
            }
        }

        public static Boolean IsDigit(string value)
        {
            value = value.Trim();
            if (value == "")
                return false;
            else
            {
                return Regex.IsMatch(value, @"^[]?\d*[.]?\d*$");
            }
        }

        /// <summary>
        /// Escapes a name for use inside square brackets by doubling ']', so a]b becomes a]]b and
        /// cannot close the identifier early; null becomes empty.
        /// </summary>
        private static string QuoteName(string strName)
        {
            return strName == null ? "" : strName.Replace("]", "]]");
        }

        /// <summary>
		/// Get columns' info in specific table
		/// </summary>
		/// <param name="strTblName"></param>
		/// <returns></returns>
		public static DataSet GetTblCol(string strTblName)
		{
			// FillSchema reads only column metadata, no rows, into a table named after strTblName,
			// and the loop below looks that table up by the same name. If the read fails, finally
			// still closes the connection and the exception reaches the caller.
			DataSet dsStd=new DataSet();
            OleDbConnection oconn = new OleDbConnection("Provider=SQLOLEDB;" + DataCommon.ConnectionString);
			OleDbDataAdapter da=new OleDbDataAdapter("select * from [" + QuoteName(strTblName) + "]",oconn);
			try
			{
				oconn.Open();
				da.FillSchema(dsStd,SchemaType.Source,strTblName);
			}
			catch (Exception e)
			{
				throw(e);
			}
			finally
			{
				oconn.Close();
			}
			
			// The result is a new DataSet with one table, TblCols, whose three read-only string
			// columns are ColName, ColType and ColSize.
			DataSet dsRtn=new DataSet();
			//Define data table
			DataTable dt=new DataTable("TblCols");
			//Define columns of datatable
			DataColumn dc=new DataColumn();
			dc.DataType=Type.GetType("System.String");
			dc.ColumnName="ColName";
			dc.AutoIncrement=false;
			dc.Caption="ColName";
			dc.ReadOnly=true;
			dc.Unique=false;
			dt.Columns.Add(dc);
			dc=new DataColumn();
			dc.DataType=Type.GetType("System.String");
			dc.ColumnName="ColType";
			dc.AutoIncrement=false;
			dc.Caption="ColType";
			dc.ReadOnly=true;
			dc.Unique=false;
			dt.Columns.Add(dc);

			dc=new DataColumn();
			dc.DataType=Type.GetType("System.String");
			dc.ColumnName="ColSize";
			dc.AutoIncrement=false;
			dc.Caption="ColSize";
			dc.ReadOnly=true;
			dc.Unique=false;
			dt.Columns.Add(dc);

			dsRtn.Tables.Add(dt);

			DataRow dr;
			// Maps each column's .NET type to a label: Int32 becomes Integer, String becomes Text
			// with its MaxLength as the size, DateTime and Decimal keep their names, and every
			// other type becomes Integer. ColSize stays empty except for text columns; a string
			// column with MaxLength 50 gives Text and "50".
			foreach (DataColumn dcStd in dsStd.Tables[strTblName].Columns)
			{
                dr = dt.NewRow();
                dr["ColName"] = dcStd.ColumnName;
                dr["ColSize"] = "";
                switch (dcStd.DataType.Name)
                {
                    case "Int32":
                        dr["ColType"] = "Integer";
                        break;
                    case "String":
                        dr["ColType"] = "Text";
                        dr["ColSize"] = dcStd.MaxLength.ToString();
                        break;
                    case "DateTime":
                        dr["ColType"] = "DateTime";
                        break;
                    case "Decimal":
                        dr["ColType"] = "Decimal";
                        break;
                    default:
                        dr["ColType"] = "Integer";
                        break;
                }
				
				dt.Rows.Add(dr);
			}

			return dsRtn;
		}

        /// <summary>
        /// Removes one leading "re:" or "fw:" prefix, in any letter case. It drops the first four
        /// characters (the prefix plus the character after the colon) and then trims. "RE: Budget"
        /// gives "Budget", and a subject that is only the three prefix characters gives empty.
        /// "Fwd:" is not matched, and only one of several stacked prefixes is removed.
        /// </summary>
        public static string RmvSubjectPrefix(string strSubject)
        {
            string strReturn;
            strReturn = strSubject;
            if (strSubject.Length >= 3)
            {
                string strTemp;
                strTemp = strSubject.Substring(0, 3).ToLower();
                if (strTemp == "re:" || strTemp == "fw:")
                {
                    if (strSubject.Length >= 4)
                    {
                        strReturn = strSubject.Substring(4).Trim();
                    }
                    else
                    {
                        strReturn = "";
                    }
                }
            }

            return strReturn;
        }
        
        /// <summary>
        /// Replaces the thirteen fixed term tokens, {{user}} through {{company}}, with display
        /// terms stored in htSetting under keys such as appuserterm. All thirteen keys must be
        /// present, because ToString on a missing entry throws. A null template becomes empty.
        /// {{request}} is matched together with its closing braces, so {{requesttype}} is left
        /// intact for its own replacement.
        /// </summary>
        public static string RplTm(Hashtable htSetting, String strOrg)
        {

            if (strOrg == null)
            {
                return string.Empty;
            }
            else
            {
                return  strOrg.Replace("{{user}}", htSetting["appuserterm"].ToString()).Replace("{{enduser}}", htSetting["appenduserterm"].ToString()).Replace("{{request}}", htSetting["apprequestterm"].ToString())
                                            .Replace("{{requesttype}}", htSetting["apprequesttypeterm"].ToString()).Replace("{{solution}}", htSetting["appsolutionterm"].ToString()).Replace("{{eclient}}", htSetting["appeclientterm"].ToString())
                                            .Replace("{{action}}", htSetting["appactionterm"].ToString()).Replace("{{actiontype}}", htSetting["appactiontypeterm"].ToString()).Replace("{{priority}}", htSetting["apppriorityterm"].ToString())
                                            .Replace("{{site}}", htSetting["appsiteterm"].ToString()).Replace("{{survey}}", htSetting["appsurveyterm"].ToString()).Replace("{{comment}}", htSetting["appcommentterm"].ToString())
                                            .Replace("{{company}}", htSetting["appcompanyterm"].ToString());
            }
        }//RplTm

        /// <param name="strTemplate">The message content template, stored in the data folder as an xml file of the same name</param>
        /// <param name="strToAddr">'It can be multiaddr seperate by ";" </param>
        /// <param name="strTbl">the origination table of the request, e.g.: "request", "problem"</param>
        /// <param name="strId">the sys_request_id or sys_problem_id</param>
        /// <param name="cmd">SQL Statement to retrieve all the data replacement fields in the template.</param>
        public static Boolean SendOutEmail(Hashtable htSetting, string strTemplate, string strToAddr, String strToUser, String strEUser, String strTbl, String strId, String strReqClass, SqlCommand cmd)
        {
          
            // For request mail with a numeric id, the request and its type are checked first. A
            // missing request or type returns false, and a type flagged sys_donotemail returns
            // false so no mail is queued. A request with no type skips the type check.
            if (strTbl == "request" && IsNumeric(strId))
            {

                DataSet reqInfo = ReqDA.GetReqById(strId);
                if (reqInfo == null || reqInfo.Tables.Count<= 0 || reqInfo.Tables[0].Rows.Count<=0) return false;
                string sReqType = reqInfo.Tables[0].Rows[0]["sys_requesttype_id"].ToString();

                if(sReqType!="")
                {
                    DataSet reqTypeInfo = ReqDA.GetReqTypeInfo(sReqType);
                    if (reqTypeInfo == null || reqTypeInfo.Tables.Count <= 0 || reqTypeInfo.Tables[0].Rows.Count <= 0) return false;
                    // The flag is compared as text, so only a value that prints as "1" suppresses
                    // the mail.
                    if (reqTypeInfo.Tables[0].Rows[0]["sys_donotemail"].ToString() == "1") return false;
                }
            }

            if (strToAddr == "" || strTemplate == "" || cmd == null) return false;//Can not find required parameter

            //Load the contents of the template

            
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("\\")) dir += "\\";

            // The template file is <base dir>\<DataFolder>\emailbodies\<strTemplate>.xml. Its root
            // holds <subject> and <body> children. Load reads a path as a URI, where the doubled
            // separator of "<base dir>\/../" climbs one folder short, so it gets the full path.
            string strTemplatePath = dir + DataCommon.DataFolder + "\\emailbodies\\" + strTemplate+".xml";

            LogInfo(LayUtilDA.LogType.Error, "Emailbodies Path", strTemplatePath, DateTime.Now);

            XmlDocument xmldoc = new XmlDocument();
            try
            {
                xmldoc.Load(Path.GetFullPath(strTemplatePath));
            }
            catch
            {
                // A load failure is only logged; execution continues into the template loops
                // below.
                LogInfo(LayUtilDA.LogType.Error, "SendOutEmail", "Failed to load Template file", DateTime.Now);
            }

            string strBodyTemplate = "";
            string strSubjectTemplate = "";

            if (strTbl == "request")
            {
                // "(default)", in any letter case, is mapped to the same value that sR0sub and
                // sR0bod hold, so asking for the default class selects the default nodes directly.
                if (strReqClass.ToLower() == "(default)") strReqClass = "";
                string sR0sub = ""; //The (default) request class
                string sR0bod = "";
                string strDefaultSubject = ""; //The (default) request class's subject and body
                string strDefaultBody = "";
                Boolean bMsgFound = false;  //Is there a template specific to this request class?

                // Each subject or body child is tested twice: a node whose reqclass matches the
                // default value fills the fallback, and a node matching the requested class fills
                // the result. GetAttribute returns an empty string when the attribute is absent.
                // When several nodes match, the last one wins. Every child must be an element,
                // because the loop casts each node to XmlElement.
                foreach (XmlElement nodeXML in xmldoc.DocumentElement.ChildNodes)
                {
                    if (nodeXML.Name == "subject")
                    {
                        if (nodeXML.GetAttribute("reqclass") == sR0sub) strDefaultSubject = nodeXML.InnerText;
                        if (nodeXML.GetAttribute("reqclass") == strReqClass)
                        {
                            strSubjectTemplate = nodeXML.InnerText;
                            bMsgFound = true;
                        }
                    }
                    else if (nodeXML.Name == "body")
                    {
                        if (nodeXML.GetAttribute("reqclass") == sR0bod) strDefaultBody = nodeXML.InnerText;
                        if (nodeXML.GetAttribute("reqclass") == strReqClass)
                        {
                            strBodyTemplate = nodeXML.InnerText;
                            bMsgFound = true;
                        }
                    }
                }

                // bMsgFound is set by either a subject match or a body match. A class that defines
                // only one of the two therefore keeps an empty other part rather than the default.
                if (!bMsgFound)
                {
                    strSubjectTemplate = strDefaultSubject;
                    strBodyTemplate = strDefaultBody;
                }


            }
            else
            {
                // Other tables ignore reqclass and take the last subject child and the last body
                // child.
                foreach (XmlElement nodeXML in xmldoc.DocumentElement.ChildNodes)
                {
                    if (nodeXML.Name == "subject") strSubjectTemplate = nodeXML.InnerText;
                    else if (nodeXML.Name == "body") strBodyTemplate = nodeXML.InnerText;
                }
            }

            //Replace the terms
            strSubjectTemplate = RplTm(htSetting, strSubjectTemplate);
            // Terms are replaced before column placeholders. A term token therefore takes priority
            // over a column with the same name, and text brought in from the data is never scanned
            // for terms.
            strBodyTemplate = RplTm(htSetting, strBodyTemplate);


            
            //Replace the placeholders
            DataSet dsTemplate = GetDSCMD(cmd);
            // Only the first row of the caller's query is used, and each column name becomes a
            // placeholder. A column sys_request_id with value 42 turns {{sys_request_id}} into 42
            // in both subject and body. Names are matched case-sensitively, and tokens with no
            // matching column stay in the text.
            if (dsTemplate != null && dsTemplate.Tables.Count > 0 && dsTemplate.Tables[0].Rows.Count > 0)
            {
                DataRow drTemplate = dsTemplate.Tables[0].Rows[0];
                foreach (DataColumn dcTemplate in dsTemplate.Tables[0].Columns)
                {
                    string sCol = dcTemplate.ColumnName;

                   
                    
                    strSubjectTemplate = strSubjectTemplate.Replace("{{" + sCol + "}}", drTemplate[sCol].ToString());
                    strBodyTemplate = strBodyTemplate.Replace("{{" + sCol + "}}", drTemplate[sCol].ToString());
                }
            }

            string strSiteId = "";

            // The site comes from the first source that yields one: the request or problem record,
            // then the assigned user, then the end user. Each lookup returns only sites with an
            // outgoing SMTP server set. A site without one falls through to the next source, and
            // if no source yields a site the id stays empty.
            if (IsNumeric(strId))
            {
                if (strTbl == "request")
                {
                    strSiteId = GetSiteMailByReqId(strId);
                }
                else if (strTbl == "problem")
                {
                    strSiteId = GetSiteMailByProblemId(strId);
                }
            }

            if (strSiteId == "" && strToUser != "")
            {
                strSiteId = GetSiteMailByUser(strToUser);
            }

            if (strSiteId == "" && strEUser != "")
            {
                strSiteId = GetSiteMailByEUser(strEUser);
            }

            // A blank body is still queued; it is only noted in the log, with the recipient in the
            // sender field.
            if (strBodyTemplate == "")
            {//write blank body emails into log for used of debug
                LayUtilDA.DebugLogInfo(LayUtilDA.LogType.Error, "SendOutEmail", "Blank Email Body", strToAddr, DateTime.Now);
            }
            // Uses the four-argument InsMail, so no signature user or request class is stored.
            return InsMail(strToAddr, strSubjectTemplate, strBodyTemplate, strSiteId);

        }//'SendOutEmail

        /// <summary>
        /// Variant that also stores a signature user and the request class with the queued mail and
        /// turns the status placeholder into status text. It does not log blank bodies.
        /// </summary>
        public static Boolean SendOutEmail(Hashtable htSetting, string strTemplate, string strToAddr, String strToUser, String strEUser, String strTbl, String strId, String strReqClass, SqlCommand cmd, string strSignatureUser)
        {

            if (strTbl == "request" && IsNumeric(strId))
            {

                DataSet reqInfo = ReqDA.GetReqById(strId);
                if (reqInfo == null || reqInfo.Tables.Count <= 0 || reqInfo.Tables[0].Rows.Count <= 0) return false;
                string sReqType = reqInfo.Tables[0].Rows[0]["sys_requesttype_id"].ToString();

                if (sReqType != "")
                {
                    DataSet reqTypeInfo = ReqDA.GetReqTypeInfo(sReqType);
                    if (reqTypeInfo == null || reqTypeInfo.Tables.Count <= 0 || reqTypeInfo.Tables[0].Rows.Count <= 0) return false;
                    if (reqTypeInfo.Tables[0].Rows[0]["sys_donotemail"].ToString() == "1") return false;
                }
            }

            if (strToAddr == "" || strTemplate == "" || cmd == null) return false;//Can not find required parameter

            //Load the contents of the template
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("\\")) dir += "\\";

            string strTemplatePath = dir + DataCommon.DataFolder + "\\emailbodies\\" + strTemplate + ".xml";

            LogInfo(LayUtilDA.LogType.Error, "Emailbodies Path", strTemplatePath, DateTime.Now);

            XmlDocument xmldoc = new XmlDocument();
            try
            {
                xmldoc.Load(Path.GetFullPath(strTemplatePath));
            }
            catch
            {
                LogInfo(LayUtilDA.LogType.Error, "SendOutEmail", "Failed to load Template file", DateTime.Now);
            }

            string strBodyTemplate = "";
            string strSubjectTemplate = "";

            if (strTbl == "request")
            {
                // In this overload the rewritten value is also the class stored with the mail, so
                // "(default)" is queued as an empty class.
                if (strReqClass.ToLower() == "(default)") strReqClass = "";
                string sR0sub = ""; //The (default) request class
                string sR0bod = "";
                string strDefaultSubject = ""; //The (default) request class's subject and body
                string strDefaultBody = "";
                Boolean bMsgFound = false;  //Is there a template specific to this request class?

                foreach (XmlElement nodeXML in xmldoc.DocumentElement.ChildNodes)
                {
                    if (nodeXML.Name == "subject")
                    {
                        if (nodeXML.GetAttribute("reqclass") == sR0sub) strDefaultSubject = nodeXML.InnerText;
                        if (nodeXML.GetAttribute("reqclass") == strReqClass)
                        {
                            strSubjectTemplate = nodeXML.InnerText;
                            bMsgFound = true;
                        }
                    }
                    else if (nodeXML.Name == "body")
                    {
                        if (nodeXML.GetAttribute("reqclass") == sR0bod) strDefaultBody = nodeXML.InnerText;
                        if (nodeXML.GetAttribute("reqclass") == strReqClass)
                        {
                            strBodyTemplate = nodeXML.InnerText;
                            bMsgFound = true;
                        }
                    }
                }

                if (!bMsgFound)
                {
                    strSubjectTemplate = strDefaultSubject;
                    strBodyTemplate = strDefaultBody;
                }


            }
            else
            {
                foreach (XmlElement nodeXML in xmldoc.DocumentElement.ChildNodes)
                {
                    if (nodeXML.Name == "subject") strSubjectTemplate = nodeXML.InnerText;
                    else if (nodeXML.Name == "body") strBodyTemplate = nodeXML.InnerText;
                }
            }

            //Replace the terms
            strSubjectTemplate = RplTm(htSetting, strSubjectTemplate);
            strBodyTemplate = RplTm(htSetting, strBodyTemplate);



            //Replace the placeholders
            DataSet dsTemplate = GetDSCMD(cmd);
            if (dsTemplate != null && dsTemplate.Tables.Count > 0 && dsTemplate.Tables[0].Rows.Count > 0)
            {
                DataRow drTemplate = dsTemplate.Tables[0].Rows[0];

                foreach (DataColumn dcTemplate in dsTemplate.Tables[0].Columns)
                {
                    string sCol = dcTemplate.ColumnName;

                    // sys_requeststatus holds a status id. It is looked up through
                    // ReqDA.GetReqStatusById and the placeholder gets the sys_status text, or
                    // empty text when no status is found, instead of the raw id.
                    if (sCol == "sys_requeststatus")
                    {
                        string sResult = "";
                        DataSet dsStatus = ReqDA.GetReqStatusById(drTemplate[sCol].ToString());
                        if (dsStatus != null && dsStatus.Tables.Count > 0 && dsStatus.Tables[0].Rows.Count > 0)
                        {
                            sResult = dsStatus.Tables[0].Rows[0]["sys_status"].ToString();
                        }
                        strSubjectTemplate = strSubjectTemplate.Replace("{{" + sCol + "}}", sResult);
                        strBodyTemplate = strBodyTemplate.Replace("{{" + sCol + "}}", sResult);
                    }
                    else
                    {
                        strSubjectTemplate = strSubjectTemplate.Replace("{{" + sCol + "}}", drTemplate[sCol].ToString());
                        strBodyTemplate = strBodyTemplate.Replace("{{" + sCol + "}}", drTemplate[sCol].ToString());
                    }
                }
            }


            string strSiteId = "";

            if (IsNumeric(strId))
            {
                if (strTbl == "request")
                {
                    strSiteId = GetSiteMailByReqId(strId);
                }
                else if (strTbl == "problem")
                {
                    strSiteId = GetSiteMailByProblemId(strId);
                }
            }

            if (strSiteId == "" && strToUser != "")
            {
                strSiteId = GetSiteMailByUser(strToUser);
            }

            if (strSiteId == "" && strEUser != "")
            {
                strSiteId = GetSiteMailByEUser(strEUser);
            }

            // Uses the six-argument InsMail, which adds the signature user and request class
            // columns.
            return InsMail(strToAddr, strSubjectTemplate, strBodyTemplate, strSiteId,strSignatureUser, strReqClass);

        }//'SendOutEmail

        /// <summary>
        /// Queues one message as a mail row with zero tries, status Pending and the database
        /// server's current time from GETDATE. It returns RunSqlCmd's result, so false means the
        /// insert failed and was logged.
        /// </summary>
        public static Boolean InsMail(string strToAddr, string strSub, string strBody, string strSiteId,string strSignatureUser,string strReqClass)
        {
            SqlCommand cmdMail = new SqlCommand();

            cmdMail.CommandText = "INSERT INTO mail(sys_mail_to, sys_mail_subject, sys_mail_body, sys_mail_tried, sys_mail_status, sys_mail_creationtime, sys_mail_siteid,sys_mail_signatureuser,sys_reqclass) "
            + "VALUES(@sys_mail_to, @sys_mail_subject, @sys_mail_body,0,'Pending',GETDATE(), @sys_mail_siteid,@sys_mail_signatureuser,@sys_reqclass)";

            cmdMail.CommandType = CommandType.Text;

            SqlParameter param;

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_to";
            param.Direction = ParameterDirection.Input;
            param.Value = strToAddr;
            cmdMail.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_subject";
            param.Direction = ParameterDirection.Input;
            param.Value = strSub;
            cmdMail.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_body";
            param.Direction = ParameterDirection.Input;
            param.Value = strBody;
            cmdMail.Parameters.Add(param);


            param = new SqlParameter();
            param.ParameterName = "@sys_mail_siteid";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            cmdMail.Parameters.Add(param);

            cmdMail.Parameters.AddWithValue("@sys_mail_signatureuser", strSignatureUser);

            param = new SqlParameter();
            param.ParameterName = "@sys_reqclass";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqClass;
            cmdMail.Parameters.Add(param);

            return RunSqlCmd(cmdMail);

        }//InsMail

        /// <summary>
        /// Returns a request's site id only when that site has a non-empty outemailsmtpserver. A
        /// missing request, or a site without a server, gives an empty string.
        /// </summary>
        public static string GetSiteMailByReqId(string strId)
        {            
            SqlCommand cmdTemplate = new SqlCommand();
            cmdTemplate.CommandText = "SELECT request.sys_siteid FROM request INNER JOIN site ON request.sys_siteid = site.sys_siteid WHERE (site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' )AND request.sys_request_id=@strId";
            cmdTemplate.CommandType = CommandType.Text;
            SqlParameter param;
            param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strId;
            cmdTemplate.Parameters.Add(param);

            DataSet dsTemplate = GetDSCMD(cmdTemplate);
            if (dsTemplate != null && dsTemplate.Tables.Count > 0 && dsTemplate.Tables[0].Rows.Count > 0)
            {
                return dsTemplate.Tables[0].Rows[0]["sys_siteid"].ToString();
            }
            else
            {
                return "";
            }
        }//GetSiteMailByReqId

        /// <summary>
        /// Problem-record counterpart of GetSiteMailByReqId, with the same SMTP-server condition
        /// and empty-string result.
        /// </summary>
        public static string GetSiteMailByProblemId(string strId)
        {
            SqlCommand cmdTemplate = new SqlCommand();
            cmdTemplate.CommandText = "SELECT problem.sys_siteid FROM problem INNER JOIN site ON problem.sys_siteid = site.sys_siteid WHERE (site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' )AND problem.sys_problem_id=@strId";
            cmdTemplate.CommandType = CommandType.Text;
            SqlParameter param;
            param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strId;
            cmdTemplate.Parameters.Add(param);

            DataSet dsTemplate = GetDSCMD(cmdTemplate);
            if (dsTemplate != null && dsTemplate.Tables.Count > 0 && dsTemplate.Tables[0].Rows.Count > 0)
            {
                return dsTemplate.Tables[0].Rows[0]["sys_siteid"].ToString();
            }
            else
            {
                return "";
            }
        }//GetSiteMailByProblemId

        /// <summary>
        /// Looks the user up in analsite and returns a linked site that has an SMTP server set. If
        /// the user is linked to several such sites, the first row the database returns is used.
        /// </summary>
        public static string GetSiteMailByUser(string strUser)
        {
            SqlCommand cmdTemplate = new SqlCommand();
            cmdTemplate.CommandText = "SELECT analsite.sys_siteid FROM analsite INNER JOIN site ON site.sys_siteid = analsite.sys_siteid WHERE site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' AND analsite.sys_username =@strUser";
            cmdTemplate.CommandType = CommandType.Text;
            SqlParameter param;
            param = new SqlParameter();
            param.ParameterName = "@strUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strUser;
            cmdTemplate.Parameters.Add(param);

            DataSet dsTemplate = GetDSCMD(cmdTemplate);
            if (dsTemplate != null && dsTemplate.Tables.Count > 0 && dsTemplate.Tables[0].Rows.Count > 0)
            {
                return dsTemplate.Tables[0].Rows[0]["sys_siteid"].ToString();
            }
            else
            {
                return "";
            }
        }//GetSiteMailByUser

        /// <summary>
        /// End-user counterpart, reading the site from euser by sys_eusername with the same
        /// SMTP-server condition.
        /// </summary>
        public static string GetSiteMailByEUser(string strEUser)
        {
            SqlCommand cmdTemplate = new SqlCommand();
            cmdTemplate.CommandText = "SELECT euser.sys_siteid FROM euser INNER JOIN site ON site.sys_siteid = euser.sys_siteid WHERE site.outemailsmtpserver IS NOT NULL AND site.outemailsmtpserver<>'' AND euser.sys_eusername=@strEUser";
            cmdTemplate.CommandType = CommandType.Text;
            SqlParameter param;
            param = new SqlParameter();
            param.ParameterName = "@strEUser";
            param.Direction = ParameterDirection.Input;
            param.Value = strEUser;
            cmdTemplate.Parameters.Add(param);

            DataSet dsTemplate = GetDSCMD(cmdTemplate);
            if (dsTemplate != null && dsTemplate.Tables.Count > 0 && dsTemplate.Tables[0].Rows.Count > 0)
            {
                return dsTemplate.Tables[0].Rows[0]["sys_siteid"].ToString();
            }
            else
            {
                return "";
            }
        }//GetSiteMailByEUser

        /// <summary>
        /// Insert email into mail table for pending sending, with additional parameter - strSiteId
        /// </summary>
        /// <param name="strToAddr">recipent</param>
        /// <param name="strSub">subject</param>
        /// <param name="strBody">body</param>
        /// <param name="strSiteId">site id - match user, endusr or sender</param>
        /// <returns></returns>
        public static Boolean InsMail(string strToAddr, string strSub, string strBody, string strSiteId)
        {
            // Leaves the signature user and request class columns out of the insert, so they take
            // whatever default the table defines.
            SqlCommand cmdMail = new SqlCommand();

            cmdMail.CommandText = "INSERT INTO mail(sys_mail_to, sys_mail_subject, sys_mail_body, sys_mail_tried, sys_mail_status, sys_mail_creationtime, sys_mail_siteid) "
            + "VALUES(@sys_mail_to, @sys_mail_subject, @sys_mail_body,0,'Pending',GETDATE(), @sys_mail_siteid)";

            cmdMail.CommandType = CommandType.Text;

            SqlParameter param;

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_to";
            param.Direction = ParameterDirection.Input;
            param.Value = strToAddr;
            cmdMail.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_subject";
            param.Direction = ParameterDirection.Input;
            param.Value = strSub;
            cmdMail.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_body";
            param.Direction = ParameterDirection.Input;
            param.Value = strBody;
            cmdMail.Parameters.Add(param);


            param = new SqlParameter();
            param.ParameterName = "@sys_mail_siteid";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            cmdMail.Parameters.Add(param);

            return RunSqlCmd(cmdMail);

        }//InsMail

        /// <summary>
        /// Stores the request class but not the signature user; otherwise it builds the same
        /// Pending row as the other overloads.
        /// </summary>
        public static Boolean InsMail(string strToAddr, string strSub, string strBody, string strSiteId, String strReqClass) 
        {
            SqlCommand cmdMail = new SqlCommand();

            cmdMail.CommandText = "INSERT INTO mail(sys_mail_to, sys_mail_subject, sys_mail_body, sys_mail_tried, sys_mail_status, sys_mail_creationtime, sys_mail_siteid, sys_reqclass) "
            + "VALUES(@sys_mail_to, @sys_mail_subject, @sys_mail_body,0,'Pending',GETDATE(), @sys_mail_siteid, @sys_reqclass)";

            cmdMail.CommandType = CommandType.Text;

            SqlParameter param;

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_to";
            param.Direction = ParameterDirection.Input;
            param.Value = strToAddr;
            cmdMail.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_subject";
            param.Direction = ParameterDirection.Input;
            param.Value = strSub;
            cmdMail.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@sys_mail_body";
            param.Direction = ParameterDirection.Input;
            param.Value = strBody;
            cmdMail.Parameters.Add(param);


            param = new SqlParameter();
            param.ParameterName = "@sys_mail_siteid";
            param.Direction = ParameterDirection.Input;
            param.Value = strSiteId;
            cmdMail.Parameters.Add(param);

            param = new SqlParameter();
            param.ParameterName = "@sys_reqclass";
            param.Direction = ParameterDirection.Input;
            param.Value = strReqClass;
            cmdMail.Parameters.Add(param);

            return RunSqlCmd(cmdMail);

        }//InsMail


        /// <summary>
        /// Returns the .NET type name of a column, such as String, DateTime or Decimal, read from
        /// the table's schema. A failed schema read is logged, and the method then returns an empty
        /// string, as it does for an unknown table or column.
        /// </summary>
        public static string GetFieldType(string strTbl, string strField)
		{
			DataSet dsStd=new DataSet();
            OleDbConnection oconn = new OleDbConnection("Provider=SQLOLEDB;" + DataCommon.ConnectionString);
            OleDbDataAdapter da=new OleDbDataAdapter("select * from [" + QuoteName(strTbl) + "]",oconn);
			try
			{
				oconn.Open();
				da.FillSchema(dsStd,SchemaType.Source,strTbl);
			}
			catch(Exception e)
			{
                LayUtilDA.LogInfo(LogType.Error, "DataDesignDA.GetFieldType", e.Message, DateTime.Now);
			}
			finally
			{
				oconn.Close();
			}

			/* 
			 * String
			 * DateTime
			 * UInt16
			 * UInt32
			 * Boolean
			 * Decimal
			 * 
            */
            if (dsStd.Tables[strTbl] != null && dsStd.Tables[strTbl].Columns[strField] != null)
            {
                return dsStd.Tables[strTbl].Columns[strField].DataType.Name;
            }
            else
            {
                return "";
            }
		}//public static string GetFieldType(string strTbl, string strField)

        /// <summary>
        /// Parses a "#RRGGBB" string: "#FF8000" gives red 255, green 128, blue 0. Any length other
        /// than 7 returns White. The first character is not checked, and non-hex digits make
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        public static Color GetColorFrmStr(string strColor)
        {
            if (strColor.Length != 7) return Color.White;

            int intRed = Convert.ToInt32(strColor.Substring(1, 2), 16);
            int intGreen = Convert.ToInt32(strColor.Substring(3, 2), 16);
            int intBlue = Convert.ToInt32(strColor.Substring(5, 2), 16);

            return Color.FromArgb(intRed, intGreen, intBlue);
        }//public static Color GetColorFrmStr(string strColor)

        /// <summary>
        /// Returns one column's value from the first row matching the key. It returns an empty
        /// string when no row matches or the query fails. strValCol must name a column of the
        /// table, or the row indexer throws.
        /// </summary>
        public static string GetRecFromTbl(string strTbl, String strPK, String strPKCol, String strValCol)
        {
            DataSet ds=GetRecFromTbl(strTbl, strPK, strPKCol);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][strValCol].ToString();
            }
            else
            {
                return "";
            }
        }//getRecFromTbl

        /// <summary>
        /// Table and key-column names are escaped into brackets by QuoteName, while the key value
        /// travels as a parameter. Every column of each matching row is returned.
        /// </summary>
        public static DataSet GetRecFromTbl(string strTbl, String strPK, String strPKCol)
        {
            SqlCommand cmdRec = new SqlCommand();
            cmdRec.CommandText = "SELECT * FROM [" + QuoteName(strTbl) + "] WHERE [" + QuoteName(strPKCol) + "]=@strId";
            cmdRec.CommandType = CommandType.Text;
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@strId";
            param.Direction = ParameterDirection.Input;
            param.Value = strPK;
            cmdRec.Parameters.Add(param);

            return GetDSCMD(cmdRec);
        }

        /// <summary>
        /// Keeps characters with codes above 31, plus tab, line feed and carriage return. Other
        /// control characters such as NUL or form feed are dropped. Null input returns an empty
        /// string.
        /// </summary>
        public static String RemoveTroublesomeCharacters(String inString)
        {
            if (inString == null) return "";

            StringBuilder newString = new StringBuilder();
            char ch;

            for (int i = 0; i < inString.Length; i++)
            {

                ch = inString[i];
                // remove all control characters except tabs and new lines
                if ((ch > 31 || ch == '\t' || ch == '\n' || ch == '\r'))
                {
                    newString.Append(ch);
                }
            }
            return newString.ToString();
        }

        /// <summary>
        /// Runs the sp_pkeys system procedure and returns the first key column's name in lower
        /// case. It returns an empty string when the table has no primary key or the call fails.
        /// For a composite key, only the first row returned is used.
        /// </summary>
        public static String GetTablePK(String strTblName)
        {
            SqlCommand cmdPKey;
            cmdPKey = new SqlCommand();
            cmdPKey.CommandText = "sp_Pkeys";
            cmdPKey.CommandType = CommandType.StoredProcedure;
            cmdPKey.Parameters.AddWithValue("@table_name", strTblName);

            DataTable dtKey = GetDTCMD(cmdPKey);
            if (dtKey != null && dtKey.Rows.Count > 0)
            {
                return dtKey.Rows[0]["COLUMN_NAME"].ToString().ToLower();
            }
            else
            {
                return ""; ;
            }
        }

        /// <summary>
        /// Reads every row of the table through GetDTSQL, with the name escaped by QuoteName;
        /// failures give an empty table.
        /// </summary>
        public static DataTable GetTableAllData(string strTbl)
        {
            return GetDTSQL("SELECT * FROM [" + QuoteName(strTbl) + "]");
        }

        /// <summary>
        /// Returns just the address from either a "display name &lt;address&gt;" string or a plain
        /// address, using MailAddress to parse it. The pattern's first group takes the text before
        /// '&lt;' and the second group takes the part between the angle brackets that contains '@'.
        /// </summary>
        public static string ExtractEmail(string Email)
        {
            Regex rexEmail = new Regex("(.+?(?=<))<(.*@.*?)>");

            string emailAddr = "";

            try
            {
                // Null input is returned as null.
                if (Email == null)
                {
                    emailAddr = Email;
                    return emailAddr;
                }
                string email = Email.Trim();

                GroupCollection rcGroup = rexEmail.Match(email).Groups;

                // When the match reports a single group, the whole trimmed text is parsed as a
                // plain address; otherwise the two captured parts are trimmed and parsed as
                // address and display name.
                if (rcGroup.Count == 1)
                {
                    //just address without external name
                    MailAddress maEmail = new MailAddress(email);
                    emailAddr = maEmail.Address;
                }
                else
                {
                    //extract external name and address
                    string strAddr = rcGroup[2].Value.Trim();
                    string strExName = rcGroup[1].Value.Trim();
                    MailAddress maEmail = new MailAddress(strAddr, strExName);
                    emailAddr = maEmail.Address;
                }

            }
            catch (Exception ex)
            {
                // Any parse failure, such as text that MailAddress rejects, returns the input
                // unchanged and untrimmed.
                emailAddr = Email;
                return Email;
            }
            return emailAddr;
        }
    }
}
