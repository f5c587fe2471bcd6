/*
 * Reads and writes the mail tables in SQL Server: the outgoing queue [mail] and its attachment
 * rows, incoming mail [mailin] and its history copy [mailinhis], and lookups of sites, companies,
 * users and out-of-office texts. It also copies an incoming mail's attachment files from the
 * MailIn data folder into a ticket folder. Each method builds either a parameterised SqlCommand or
 * a fixed SQL string and hands it to LayUtilDA. Reads come back as a DataSet, or a DataTable in
 * one case, and writes come back as a bool. Try counters tie the methods together: GetMail2Send
 * and UpdMail share sys_mail_tried on [mail], and GetInMail2Proc and UpdMailFail share it on
 * [mailin]. The class keeps no state of its own, so every call stands alone and all shared state
 * lives in the database and the file system.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Linq;

namespace CyleLia
{
    /// <summary>
    /// Data access for the outgoing mail queue, incoming mail and its history, attachments, sites,
    /// companies and out-of-office texts.
    /// </summary>
    class MailDA
    {

        /// <summary>
        /// Reads the outgoing queue for a sending pass and leaves out mails that have used up their
        /// tries. The returned DataSet is whatever LayUtilDA.GetDSCMD gives back for the prepared
        /// command.
        /// </summary>
        public static DataSet GetMail2Send(string strMaxTry)
        {
            // do not retrieve messages that have already been tried strMaxTry times
            SqlCommand myCommand = new SqlCommand();
            // Mails with the fewest tries come first, then the oldest. Example: strMaxTry "3"
            // returns rows tried 0, 1 or 2. SQL Server converts the string parameter for the
            // comparison.
            myCommand.CommandText = "SELECT * FROM [mail] WHERE sys_mail_tried<@strMaxTry ORDER BY sys_mail_tried, sys_mail_creationtime asc";
            myCommand.CommandType = CommandType.Text;

            // No SqlDbType is set, so SqlClient infers NVarChar from the string value. SQL Server
            // then converts it for the numeric comparison.
            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@strMaxTry";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strMaxTry;
            myCommand.Parameters.Add(prm);

            return LayUtilDA.GetDSCMD(myCommand);
        }

        /// <summary>
        /// Unlike the overload above, no try limit applies, so mails that failed too often are
        /// listed as well.
        /// </summary>
        public static DataSet GetMail2Send()
        {
            // Returns every queued mail, whatever its try count, in the same order as the filtered
            // overload.
            return LayUtilDA.GetDSSQL("SELECT * FROM [mail] ORDER BY sys_mail_tried, sys_mail_creationtime asc");
        }



        /// <summary>
        /// Removes one mail from the outgoing queue, and the bool is RunSqlCmd's result. Its rows
        /// in mailoutattachment are not touched here; ClearMailAttachment deletes those separately.
        /// </summary>
        public static bool DelMail(string strId)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "DELETE FROM [mail] WHERE sys_mail_id=@strId";
            myCommand.CommandType = CommandType.Text;
            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@strId";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strId;
            myCommand.Parameters.Add(prm);
            return LayUtilDA.RunSqlCmd(myCommand);
        }




        /// <summary>
        /// Records one failed send attempt, and the status column takes the new error text in place
        /// of any earlier one. Example: a mail at tried 2 moves to 3 here, and GetMail2Send("3")
        /// then stops returning it.
        /// </summary>
        public static bool UpdMail(string strId, string strError)
        {
            SqlCommand myCommand = new SqlCommand();
            // Each failed attempt raises the try count, so a mail that keeps failing drops out of
            // GetMail2Send(strMaxTry) once it reaches the limit. The last try time comes from the
            // database server clock.
            myCommand.CommandText = "UPDATE [mail] SET sys_mail_status=@strError, sys_mail_tried=sys_mail_tried+1, sys_mail_lasttrytime=GetDate() WHERE sys_mail_id=@strId";
            myCommand.CommandType = CommandType.Text;

            // SqlClient binds parameters by name, so adding @strId before @strError works even
            // though the SQL names them in the other order.
            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@strId";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strId;
            myCommand.Parameters.Add(prm);


            prm = new SqlParameter();
            prm.ParameterName = "@strError";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strError;
            myCommand.Parameters.Add(prm);

            return LayUtilDA.RunSqlCmd(myCommand);
        }


        /// <summary>
        /// Looks up one site by its id. A null id is not equal to "" and so goes on to the query.
        /// </summary>
        public static DataSet GetSitesById(string strSiteId)
        {
            // An empty id returns null rather than an empty DataSet, so callers must check for
            // null.
            if (strSiteId == "") return null;

            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM [site] WHERE [sys_siteid]=@sys_siteid ORDER BY sys_siteid";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@sys_siteid";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strSiteId;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }

        /// <summary>
        /// Lists all sites in id order.
        /// </summary>
        public static DataSet GetSiteList()
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM [site] ORDER BY sys_siteid");
        }

        /// <summary>
        /// Has no ORDER BY, so the row order is whatever SQL Server returns and may differ between
        /// calls.
        /// </summary>
        public static DataSet GetComList()
        {
            return LayUtilDA.GetDSSQL("SELECT * FROM [company]");
        }

        /// <summary>
        /// Stores a received mail in mailin. The message id and reply-to fields turn null into
        /// NULL, and the site and company ids turn "" into NULL. The remaining strings are bound
        /// exactly as given. A null site or company id is not equal to "", so it is bound as null
        /// and not as DBNull.
        /// </summary>
        public static bool InsIncomingMail(string strMessageID, string strFromEmail, string strFrom, string strSubject, string strMessageBody, string strAttach, DateTime dt, string strHTML, string strReplyTo, string strReplyToEmail, string strServer, string strSiteId, string strCompanyId)
        {
            SqlCommand myCommand = new SqlCommand();
            // sys_mail_date is set by the server's GETDATE() at insert time, not taken from dt.
            myCommand.CommandText = "INSERT INTO [mailin](sys_mail_messageid, sys_mail_fromemail,sys_mail_fromname,sys_mail_subject,sys_mail_body,sys_mail_attachment,sys_mail_date,sys_mail_html,sys_mail_replytoname,sys_mail_replytoemail,sys_mail_server, sys_siteid, sys_company_id) VALUES(@sys_mail_messageid, @sys_mail_fromemail,@sys_mail_fromname,@sys_mail_subject,@sys_mail_body,@sys_mail_attachment,GETDATE(),@sys_mail_html,@sys_mail_replytoname,@sys_mail_replytoemail,@sys_mail_server, @sys_siteid, @sys_company_id)";
            myCommand.CommandType = CommandType.Text;

            // CheckExistMailIn searches this column together with the server to tell whether a
            // mail is already stored.
            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_messageid";
            prm.Direction = ParameterDirection.Input;

            // A null message id is stored as NULL. Searches by message id with = never match NULL
            // under default ANSI_NULLS settings.
            if (strMessageID == null) prm.Value = DBNull.Value;
            else prm.Value = strMessageID;

            myCommand.Parameters.Add(prm);



            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_fromemail";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strFromEmail;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_fromname";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strFrom;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_subject";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strSubject;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_body";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strMessageBody;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_attachment";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strAttach;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_html";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strHTML;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_replytoname";
            prm.Direction = ParameterDirection.Input;
            if (strReplyTo == null) prm.Value = DBNull.Value;
            else prm.Value = strReplyTo;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_replytoemail";
            prm.Direction = ParameterDirection.Input;
            if (strReplyToEmail == null) prm.Value = DBNull.Value;
            else prm.Value = strReplyToEmail;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_server";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strServer;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_siteid";
            prm.Direction = ParameterDirection.Input;
            // An empty site or company id is stored as NULL rather than as an empty string.
            if (strSiteId != "")
                prm.Value = strSiteId;
            else
                prm.Value = DBNull.Value;
            myCommand.Parameters.Add(prm);


            prm = new SqlParameter();
            prm.ParameterName = "@sys_company_id";
            prm.Direction = ParameterDirection.Input;
            if (strCompanyId != "")
                prm.Value = strCompanyId;
            else
                prm.Value = DBNull.Value;
            myCommand.Parameters.Add(prm);

            return LayUtilDA.RunSqlCmd(myCommand);
        }

        /// <summary>
        /// Writes the same row shape into mailinhis. GetMailInByMessageIdHis and
        /// GetMailInByMessageDateHis search this table, so CheckExistMailIn still finds a mail
        /// recorded here after DelMailIn removes its mailin row.
        /// </summary>
        public static bool InsIncomingMailHis(string strMessageID, string strFromEmail, string strFrom, string strSubject, string strMessageBody, string strAttach, DateTime dt, string strHTML, string strReplyTo, string strReplyToEmail, string strServer, string strSiteId, string strCompanyId)
        {
            SqlCommand myCommand = new SqlCommand();
            // Same columns and rules as InsIncomingMail, written to the history table.
            myCommand.CommandText = "INSERT INTO [mailinhis](sys_mail_messageid, sys_mail_fromemail,sys_mail_fromname,sys_mail_subject,sys_mail_body,sys_mail_attachment,sys_mail_date,sys_mail_html,sys_mail_replytoname,sys_mail_replytoemail,sys_mail_server, sys_siteid, sys_company_id ) VALUES(@sys_mail_messageid, @sys_mail_fromemail,@sys_mail_fromname,@sys_mail_subject,@sys_mail_body,@sys_mail_attachment,GETDATE(),@sys_mail_html,@sys_mail_replytoname,@sys_mail_replytoemail,@sys_mail_server, @sys_siteid, @sys_company_id)";
            myCommand.CommandType = CommandType.Text;

            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_messageid";
            prm.Direction = ParameterDirection.Input;
            if (strMessageID == null) prm.Value = DBNull.Value;
            else prm.Value = strMessageID;
            myCommand.Parameters.Add(prm);



            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_fromemail";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strFromEmail;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_fromname";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strFrom;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_subject";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strSubject;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_body";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strMessageBody;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_attachment";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strAttach;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_html";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strHTML;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_replytoname";
            prm.Direction = ParameterDirection.Input;
            if (strReplyTo == null) prm.Value = DBNull.Value;
            else prm.Value = strReplyTo;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_replytoemail";
            prm.Direction = ParameterDirection.Input;
            if (strReplyToEmail == null) prm.Value = DBNull.Value;
            else prm.Value = strReplyToEmail;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_mail_server";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strServer;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@sys_siteid";
            prm.Direction = ParameterDirection.Input;
            if (strSiteId != "")
                prm.Value = strSiteId;
            else
                prm.Value = DBNull.Value;
            myCommand.Parameters.Add(prm);


            prm = new SqlParameter();
            prm.ParameterName = "@sys_company_id";
            prm.Direction = ParameterDirection.Input;
            if (strCompanyId != "")
                prm.Value = strCompanyId;
            else
                prm.Value = DBNull.Value;
            myCommand.Parameters.Add(prm);

            return LayUtilDA.RunSqlCmd(myCommand);
        }

        public static string GetMaxMailInId()
        {
            // On an empty table MAX still returns one row holding NULL, so the result is an empty
            // string. "1" comes back only when no data set or row is returned.
            DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_mail_id) AS newid FROM [mailin]");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Column 0 is newid, and ToString gives its text. Example: a largest id of 42
                // returns "42".
                return ds.Tables[0].Rows[0][0].ToString();
            }
            return "1";
        }

        /// <summary>
        /// Follows the same rules as GetMaxMailInId, but over mailinhis. The two values are read
        /// separately and need not match.
        /// </summary>
        public static string GetMaxMailInHisId()
        {
            DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_mail_id) AS newid FROM [mailinhis]");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][0].ToString();
            }
            return "1";
        }
        /// <summary>
        /// Returns the mailin rows for one message id on one server. Both log entries are written
        /// while the command is being built, before it is handed to GetDSCMD.
        /// </summary>
        public static DataSet GetMailInByMessageId(string strMessageId, string strServer)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailInByMessageId Inner Function Started " + strMessageId + "  " + strServer, DateTime.Now);
            SqlCommand myCommand = new SqlCommand();
            // Matches on both message id and server, so the same message id from two servers
            // counts as two mails.
            myCommand.CommandText = "SELECT * FROM [mailin] WHERE sys_mail_messageid=@sys_mail_messageid AND sys_mail_server=@sys_mail_server";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_messageid";
            pm.Direction = ParameterDirection.Input;
            if (strMessageId == null)
                pm.Value = DBNull.Value;
            else
                pm.Value = strMessageId;
            myCommand.Parameters.Add(pm);

            pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_server";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strServer;
            myCommand.Parameters.Add(pm);
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailInByMessageId Inner Function Ends " + strMessageId + "  " + strServer, DateTime.Now);
            return LayUtilDA.GetDSCMD(myCommand);
        }


        /// <summary>
        /// CheckExistMailIn uses this lookup when a mail has no message id. The date is bound as a
        /// DateTime, so a row matches only when its stored date equals dt to the column's
        /// precision. Example: with strMailId "50", a history row with id 51 and the same date and
        /// server is not counted.
        /// </summary>
        public static DataSet GetMailInByMessageDateHis(DateTime dt, string strServer, string strMailId)
        {
            SqlCommand myCommand = new SqlCommand();
            // Needs an exact match on the stored date and server, and only counts history rows
            // whose id is at most strMailId.
            myCommand.CommandText = "SELECT * FROM [mailinhis] WHERE sys_mail_date=@sys_mail_date AND sys_mail_server=@sys_mail_server AND sys_mail_id<=@sys_mail_id";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_date";
            pm.Direction = ParameterDirection.Input;
            pm.Value = dt;
            myCommand.Parameters.Add(pm);

            pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_server";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strServer;
            myCommand.Parameters.Add(pm);

            pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_id";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strMailId;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }


        /// <summary>
        /// History counterpart of GetMailInByMessageId. It handles a null id the same way but
        /// writes no log entries.
        /// </summary>
        public static DataSet GetMailInByMessageIdHis(string strMessageId, string strServer)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM [mailinhis] WHERE sys_mail_messageid=@sys_mail_messageid AND sys_mail_server=@sys_mail_server";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_messageid";
            pm.Direction = ParameterDirection.Input;
            if (strMessageId == null)
                pm.Value = DBNull.Value;
            else
                pm.Value = strMessageId;
            myCommand.Parameters.Add(pm);

            pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_server";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strServer;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }



        /// <summary>
        /// A non-empty message id is looked up in mailin first and then in the history. An empty id
        /// falls back to the date, server and id match in the history only. A null id takes the
        /// first branch.
        /// </summary>
        public static bool CheckExistMailIn(string strMessageId, string strServer, DateTime dt, string strMailId)
        {
            // The mailin check runs first, and the history query runs only when mailin has no
            // match, so a hit in mailin costs one query. An empty string takes the date branch.
            if (strMessageId != "")
            {
                DataSet ds;
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailInByMessageId Started " + strMessageId, DateTime.Now);
                ds = GetMailInByMessageId(strMessageId, strServer);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "GetMailInByMessageId End " + strMessageId, DateTime.Now);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) return true;

                ds = GetMailInByMessageIdHis(strMessageId, strServer);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) return true;
                else return false;
            }
            else
            {
                // Example: a history row on the same server with exactly this date and id 120
                // makes the call return true for strMailId "120" or higher. For "119" it returns
                // false.
                DataSet ds = GetMailInByMessageDateHis(dt, strServer, strMailId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) return true;
                else return false;
            }
        }


        /// <summary>
        /// Returns untried incoming mails in no set order, since the query has no ORDER BY. The
        /// sys_emailnotexists flag set by UpdEMailNotExistsInMailin is not part of this filter.
        /// </summary>
        public static DataSet GetInMail2Proc()
        {
            SqlCommand myCommand = new SqlCommand();
            // Only mails never tried are picked up. UpdMailFail raises the count, so a failed mail
            // is not read again here.
            myCommand.CommandText = "SELECT * FROM [mailin] WHERE sys_mail_tried=0";
            myCommand.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(myCommand);
        }



        /// <summary>
        /// Returns every mailin row, whatever its try count or flags. LoadMailIn issues the
        /// identical query.
        /// </summary>
        public static DataSet GetAllInMail()
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM [mailin]";
            myCommand.CommandType = CommandType.Text;
            return LayUtilDA.GetDSCMD(myCommand);
        }

        /// <summary>
        /// Loads the incoming mail with the given id. The id is sent as a string parameter and
        /// compared with sys_mail_id on the server.
        /// </summary>
        public static DataSet LoadMailInById(string strId)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM [mailin] WHERE sys_mail_id=@strId";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@strId";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strId;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }

        public static DataSet LoadMailIn()
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM [mailin]";
            myCommand.CommandType = CommandType.Text;

            return LayUtilDA.GetDSCMD(myCommand);
        }

        // requester is not found in requester table. The email address is not found. dont keep trying it. stop at 1st try.
        public static DataSet UpdEMailNotExistsInMailin(string strId)
        {
            // Only the flag is set and the try count stays as it is. Whether GetInMail2Proc still
            // selects the row therefore depends on the try count alone.
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "UPDATE [mailin] SET sys_emailnotexists=1 WHERE sys_mail_id=@sys_mail_id";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_id";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strId;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }

        /// <summary>
        /// Counts one failed processing attempt for an incoming mail. Example: a row at tried 0
        /// moves to 1 and is no longer selected by GetInMail2Proc.
        /// </summary>
        public static DataSet UpdMailFail(string strId)
        {
            SqlCommand myCommand = new SqlCommand();
            // Raising the try count takes the mail out of GetInMail2Proc.
            myCommand.CommandText = "UPDATE [mailin] SET sys_mail_tried=sys_mail_tried+1 WHERE sys_mail_id=@sys_mail_id";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@sys_mail_id";
            pm.Direction = ParameterDirection.Input;
            pm.Value = strId;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }



        /// <summary>
        /// Deletes the mailin row only. The copy in mailinhis and any files under the mail's MailIn
        /// folder stay.
        /// </summary>
        public static bool DelMailIn(string strId)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "DELETE FROM [mailin] WHERE sys_mail_id=@strId";
            myCommand.CommandType = CommandType.Text;
            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@strId";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strId;
            myCommand.Parameters.Add(prm);
            return LayUtilDA.RunSqlCmd(myCommand);
        }

        /// <summary>
        /// Finds a sender by address in [user]. Whether letter case matters in the match depends on
        /// the column's collation.
        /// </summary>
        public static DataSet GetUSender(string stremail)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM [user] WHERE sys_email=@stremail";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@stremail";
            pm.Direction = ParameterDirection.Input;
            pm.Value = stremail;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }

        /// <summary>
        /// Does the same lookup as GetUSender, but against [euser]. The two tables are queried
        /// separately, so an address stored in both is found by each.
        /// </summary>
        public static DataSet GetESender(string stremail)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM [euser] WHERE sys_email=@stremail";
            myCommand.CommandType = CommandType.Text;

            SqlParameter pm = new SqlParameter();
            pm.ParameterName = "@stremail";
            pm.Direction = ParameterDirection.Input;
            pm.Value = stremail;
            myCommand.Parameters.Add(pm);

            return LayUtilDA.GetDSCMD(myCommand);
        }
        /// <summary>
        /// type "c" selects the change folder and "p" the problem folder. Any other value selects
        /// the request folder. The value is trimmed and case-sensitive.
        /// </summary>
        public static bool CopyAttachFrmMail(string strMailId, string strReqId, string type = "")
        {
            // Paths are joined with backslashes, so the base directory gets a trailing one first.
            // The DataCommon folder names and strReqId are then concatenated with no separator
            // added here.
            string strBaseDir = AppDomain.CurrentDomain.BaseDirectory;
            if (!strBaseDir.EndsWith(@"\")) strBaseDir += @"\";

            string destination2 = strBaseDir + DataCommon.AttachFolder + strReqId;
            // A null type makes Trim throw here, before the try block, so the exception reaches
            // the caller. Example: " c " trims to "c" and picks the change folder, while "C" picks
            // the request folder.
            if (type.Trim() == "c")
                destination2 = strBaseDir + DataCommon.ChangeAttachFolder + strReqId;

            if (type.Trim() == "p")
                destination2 = strBaseDir + DataCommon.ProblemAttachFolder + strReqId;

            // The source is the per-mail folder under the data folder. Example: mail id 42 reads
            // from <base><DataFolder>\MailIn\42.
            string strSource = strBaseDir + DataCommon.DataFolder + "\\MailIn\\" + strMailId;
            try
            {

                // No folder for this mail means there are no attachments, and this counts as
                // success.
                if (!Directory.Exists(strSource))

                    return true;

                Directory.GetDirectories(strSource);
                // CreateDirectory also creates any missing parent folders of the ticket folder.
                // The folder is created only once the source folder is known to exist.
                if (!Directory.Exists(destination2))

                    Directory.CreateDirectory(destination2);

                DirectoryInfo source = new DirectoryInfo(strSource);





                DirectoryInfo[] dirs3 = source.GetDirectories();
                // FullName has no trailing separator, so replacing it in a file path keeps the
                // backslash before the name. Example: ...\MailIn\42\a.pdf becomes
                // <destination2>\a.pdf.
                string strMailFolder = source.FullName;

                // Only files directly in the mail folder are copied. Subfolders are not copied.
                foreach (FileInfo file in source.GetFiles())
                {
                    // The name check ignores case, so Body.HTM is excluded as well.
                    if (file.Name.ToLower() != "body.htm") //exclude html body
                    {
                        string strFileName = file.FullName;
                        // Extension includes the leading dot, which is trimmed off here. A file
                        // with no extension gives "" and passes the list check below.
                        string extension = file.Extension.TrimStart('.').ToLower();
                        // Files with these extensions are never copied to the ticket folder. The
                        // check ignores case.
                        if (!(extension == "dll" || extension == "hta" || extension == "exe" || extension == "vbs" || extension == "asp" || extension == "aspx" || extension == "js"
                            || extension == "ashx" || extension == "asmx" || extension == "asa" || extension == "cer" || extension == "cdx" || extension == "ascx"
                            || extension == "master" || extension == "axd" || extension == "svc" || extension == "soap" || extension == "rem" || extension == "config"
                            || extension == "cshtml" || extension == "vbhtml" || extension == "shtml" || extension == "shtm" || extension == "stm" || extension == "asax"))
                        {
                            // The destination path is made by swapping the mail folder prefix for
                            // the ticket folder.
                            string destFile = strFileName.Replace(strMailFolder, destination2);
                            try
                            {
                                // A file whose name is free in the ticket folder keeps its name,
                                // and only a clash takes the renaming path.
                                if (!File.Exists(destFile))
                                {
                                    file.CopyTo(destFile, false);
                                }
                                else
                                {
                                    // On a name clash the new name is the part before the first
                                    // dot, then the count of files starting with that part plus
                                    // one, then the last extension. Example: "report.v2.pdf" with
                                    // two "report*" files becomes "report3.pdf".
                                    string Filename = file.Name.IndexOf('.') > 0 ? file.Name.Substring(0, file.Name.IndexOf('.')) : file.Name;
                                    int a = Directory.GetFiles(destination2, String.Format("{0}*", Filename)).Count();
                                    string newName = String.Format("{0}{1}{2}", Filename, a + 1, file.Extension);
                                    destFile = destFile.Replace(file.Name, newName);
                                    // Overwrite is off, so if the new name is also taken this
                                    // throws. The inner catch logs it and moves on to the next
                                    // file.
                                    file.CopyTo(destFile, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error is logged and swallowed, so one file's failure neither
                                // stops the other files nor changes the true result.
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process: CopyAttachFrmMail", ex.Message, DateTime.Now);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside a single file copy, such as reading the source or creating the
                // folder, stop the copy and return false.
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process: CopyAttachFrmMail", ex.Message, DateTime.Now);
                return false;
            }

            // True means the loop ran to the end. Files skipped by name or extension, or that
            // failed to copy, are not reported to the caller.
            return true;
        }


        public static string GetMaxSendOutMailId()
        {
            // Same empty-table rule as GetMaxMailInId: NULL gives an empty string, not "1".
            DataSet ds = LayUtilDA.GetDSSQL("SELECT max(sys_mail_id) AS newid FROM [mail]");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][0].ToString();
            }
            return "1";
        }

        /// <summary>
        /// Adds one attachment file name to an outgoing mail. No duplicate check is made here, so
        /// two calls with the same name send two inserts.
        /// </summary>
        public static bool InsMailAttachment(string strMailId, string strAttachFileName)
        {

            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "INSERT INTO mailoutattachment(sys_mail_id, sys_mail_attach_filename) VALUES(@strMailId, @strAttachFileName)";
            myCommand.CommandType = CommandType.Text;

            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@strMailId";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strMailId;
            myCommand.Parameters.Add(prm);

            prm = new SqlParameter();
            prm.ParameterName = "@strAttachFileName";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strAttachFileName;
            myCommand.Parameters.Add(prm);

            return LayUtilDA.RunSqlCmd(myCommand);
        }

        public static bool ClearMailAttachment(string strMailId)
        {

            SqlCommand myCommand = new SqlCommand();
            // Removes every attachment row for the mail in one statement.
            myCommand.CommandText = "DELETE FROM mailoutattachment WHERE sys_mail_id=@strMailId";
            myCommand.CommandType = CommandType.Text;

            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@strMailId";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strMailId;
            myCommand.Parameters.Add(prm);
            return LayUtilDA.RunSqlCmd(myCommand);
        }

        /// <summary>
        /// Returns the attachment rows stored by InsMailAttachment for one outgoing mail, in no set
        /// order.
        /// </summary>
        public static DataSet GetMailAttach(string strMailId)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandText = "SELECT * FROM mailoutattachment WHERE sys_mail_id=@strMailId";
            myCommand.CommandType = CommandType.Text;

            SqlParameter prm = new SqlParameter();
            prm.ParameterName = "@strMailId";
            prm.Direction = ParameterDirection.Input;
            prm.Value = strMailId;
            myCommand.Parameters.Add(prm);

            return LayUtilDA.GetDSCMD(myCommand);
        }
        /// <summary>
        /// Unlike the other reads, this one returns a DataTable from LayUtilDA.GetDTSQL rather than
        /// a DataSet.
        /// </summary>
        public static DataTable GetOOFMessage()
        {
            // Out-of-office texts are returned in id order.
            return LayUtilDA.GetDTSQL("SELECT * FROM mailoofmsg ORDER BY sys_oofmsg_id");
        }
    }
}
