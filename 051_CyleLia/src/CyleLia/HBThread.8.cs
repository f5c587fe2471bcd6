using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.IO;

using EASendMail;
using ActiveUp.Net.Mail;
using CyleLia.SharedClass;
using System.Linq;

namespace CyleLia
{
    public partial class HBThread
    {
        /// <summary>
        /// Polls every configured inbound mailbox in a fixed order: the global setting first, then
        /// each site row, then each company row when company level is on. Site runs pass the site
        /// id and leave the company id empty, and company runs do the reverse, so a request is
        /// tagged with only one of them.
        /// </summary>
        private void ReceiveEmail()
        {


            // These locals are shared by all three passes and every row. Each branch resets the
            // port and SSL flag before reading a row, so a value from the previous row never
            // carries over.
            string strDropFolder = "";
            string strWebDAVURL = "";
            string strWebDavUserName = "";
            string strWebDavPassword = "";
            string strWebDavEmail = "";
            string strInEmailMethod = "";

            string strPOPServer = "";
            // Ports fall back to the standard defaults, 110 for POP and 143 for IMAP, unless the
            // setting holds a numeric value.
            int iPOPPort = 110;
            string strPOPUserName = "";
            string strPOPPassword = "";
            bool bPOPSSL = false;

            string strIMAPServer = "";
            int iIMAPPort = 143;
            string strIMAPUserName = "";
            string strIMAPPassword = "";
            bool bIMAPSSL = false;
            string strIMAPMailBox = "";
            string strExchangeToken = "";

            string strMailInFolder = "";
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail", DateTime.Now);

            strMailInFolder = strAppRoot + DataCommon.DataFolder + @"MailIn\";
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "MailIn Folder Path", strMailInFolder, DateTime.Now);

            strInEmailMethod = GetSettingVal("inemailmethod");
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ", "Start ReceiveEmail Method: " + strInEmailMethod, DateTime.Now);

            strExchangeToken = GetSettingVal("accesstoken");
            // The method name is compared exactly and is case sensitive. Any unknown or empty
            // value falls through to POP.
            if (strInEmailMethod == "cdo")
            {
                strDropFolder = GetSettingVal("inemailcdodropfolder");
                if (Directory.Exists(strDropFolder))
                {
                    ReceiveEmail(strDropFolder, "", "");
                }
            }
            else if (strInEmailMethod == "webdav")
            {
                strWebDAVURL = GetSettingVal("inemailwebdavexchangeurl").Trim();
                strWebDavEmail = GetSettingVal("inemailwebdavemail").Trim();
                if (strWebDAVURL != "" && strWebDavEmail != "")
                {
                    ReceiveEmail(strWebDAVURL, GetSettingVal("inemailwebdavusername"), GetSettingVal("inemailwebdavpassword"), strWebDavEmail, "", "");
                }
            }
            else if (strInEmailMethod == "imap")
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 25", "End", DateTime.Now);
                strIMAPServer = GetSettingVal("inemailimapserver");
                iIMAPPort = 143;
                strIMAPUserName = GetSettingVal("inemailimapusr");
                strIMAPPassword = GetSettingVal("inemailimappwd");
                bIMAPSSL = false;
                strIMAPMailBox = GetSettingVal("inemailimapmailbox");
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmail Starts 22", "IMAP", DateTime.Now);
                if (strIMAPServer != "")
                {
                    string strPort = GetSettingVal("inemailimapport");
                    if (LayUtilDA.IsNumeric(strPort)) { iIMAPPort = int.Parse(strPort); }
                    // SSL is enabled only when the setting is exactly "true". "True" or "1" leave
                    // it off.
                    if (GetSettingVal("inemailimapssl") == "true") { bIMAPSSL = true; }
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmail Starts 70", "IMAP", DateTime.Now);
                    ReceiveEmailIMAPold(strIMAPServer, iIMAPPort, strIMAPUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox, "", "");
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveEmail Ends 70", "IMAP", DateTime.Now);
                }
            }
            else if (strInEmailMethod == "exchange")
            {

                // Without an access token the exchange method does nothing, even if the other
                // exchange settings are filled in.
                if (!string.IsNullOrWhiteSpace(strExchangeToken))
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process Exchange 4", "IMAP", DateTime.Now);
                    strIMAPServer = GetSettingVal("inemailimapserver");
                    string strClientId = GetSettingVal("clientid");
                    string tenantid = GetSettingVal("tenantid");
                    string strClientSecret = GetSettingVal("clientsecret");
                    string strUserName = GetSettingVal("exchangeusername");
                    if (strUserName != "")
                    {
                        // Exchange always uses port 993, SSL and the "Inbox" folder. The
                        // configured user name serves both as the login and as the mailbox owner,
                        // and the password is passed empty.
                        ExchangeReceiveMails(strIMAPServer, 993, strUserName, "", true, "Inbox", "", "", strUserName, strExchangeToken);
                    }
                }
            }
            else
            {

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process POP", "POP", DateTime.Now);

                strPOPServer = GetSettingVal("inemailpopserver");
                iPOPPort = 110;
                strPOPUserName = GetSettingVal("inemailpopusr");
                strPOPPassword = GetSettingVal("inemailpoppwd");
                bPOPSSL = false;
                if (strPOPServer != "")
                {
                    string strPort = GetSettingVal("inemailpopport");
                    if (LayUtilDA.IsNumeric(strPort)) { iPOPPort = int.Parse(strPort); }
                    if (GetSettingVal("inemailpopssl") == "true") { bPOPSSL = true; }
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", " RecieveEmail Starts ", DateTime.Now);
                    ReceiveEmail(strPOPServer, iPOPPort
                            , strPOPUserName, strPOPPassword, bPOPSSL, "", "");
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", " RecieveEmail Ends ", DateTime.Now);
                }
            }
            // Every site row is processed, whether or not the global pass above fetched anything.
            DataSet dsTenant = MailDA.GetSiteList();
            if (dsTenant != null && dsTenant.Tables.Count > 0)
            {
                foreach (DataRow dr in dsTenant.Tables[0].Rows)
                {

                    if (dr["inemailmethod"].ToString() == "cdo")
                    {
                        strDropFolder = dr["inemailcdodropfolder"].ToString();
                        if (Directory.Exists(strDropFolder))
                        {
                            ReceiveEmail(strDropFolder, dr["sys_siteid"].ToString(),"");
                        }
                    }
                    else if (dr["inemailmethod"].ToString() == "webdav")
                    {
                        strWebDAVURL = dr["inemailwebdavexchangeurl"].ToString().Trim();
                        strWebDavEmail = dr["inemailwebdavemail"].ToString().Trim();
                        if (strWebDAVURL != "" && strWebDavEmail != "")
                        {
                            ReceiveEmail(strWebDAVURL, dr["inemailwebdavusername"].ToString()
                                , dr["inemailwebdavpassword"].ToString(), strWebDavEmail,
                                dr["sys_siteid"].ToString(), "");
                        }
                    }
                    else if (dr["inemailmethod"].ToString() == "imap")
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process 5", "IMAP Site", DateTime.Now);
                        strIMAPServer = dr["inemailimapserver"].ToString().Trim();
                        // Reset to the defaults for this row before the row's own port and SSL
                        // values are read.
                        iIMAPPort = 143;
                        strIMAPUserName = dr["inemailimapusr"].ToString().Trim();
                        strIMAPPassword = dr["inemailimappwd"].ToString().Trim();
                        bIMAPSSL = false;
                        strIMAPMailBox = dr["inemailimapmailbox"].ToString().Trim();
                        string strUserName = GetSettingVal("exchangeusername");
                        ExchangeReceiveMails(strIMAPServer, iIMAPPort, strUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox,
                            dr["sys_siteid"].ToString(), "", strUserName, strExchangeToken);
                        if (strIMAPServer != "")
                        {
                            string strPort = dr["inemailimapport"].ToString().Trim();
                            if (LayUtilDA.IsNumeric(strPort)) { iIMAPPort = int.Parse(strPort); }
                            if (dr["inemailimapssl"].ToString().Trim() == "true") { bIMAPSSL = true; }

                            ReceiveEmailIMAPold(strIMAPServer, iIMAPPort, strIMAPUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox,
                                dr["sys_siteid"].ToString(), "");

                        }
                    }
                    else if (dr["inemailpopserver"].ToString() != "")
                    {
                        strPOPServer = dr["inemailpopserver"].ToString();
                        iPOPPort = 110;
                        string strPort = dr["inemailpopport"].ToString();
                        if (LayUtilDA.IsNumeric(strPort)) { iPOPPort = int.Parse(strPort); }
                        strPOPUserName = dr["inemailpopusr"].ToString();
                        strPOPPassword = dr["inemailpoppwd"].ToString();
                        bPOPSSL = false;
                        if (dr["inemailpopssl"].ToString() == "true") { bPOPSSL = true; }

                        ReceiveEmail(strPOPServer, iPOPPort, strPOPUserName, strPOPPassword, bPOPSSL,
                            dr["sys_siteid"].ToString(),"");
                    }
                }
            }


            /// if methods setting is company level
            if (GetSettingVal("appcompanylevel") == "true")
            {

                DataSet dsCom = MailDA.GetComList();

                if (dsCom != null && dsCom.Tables.Count > 0)
                {
                    foreach (DataRow dr in dsCom.Tables[0].Rows)
                    {
                        if (dr["inemailmethod"].ToString() == "cdo")
                        {
                            strDropFolder = dr["inemailcdodropfolder"].ToString();
                            if (Directory.Exists(strDropFolder))
                            {
                                ReceiveEmail(strDropFolder, "", dr["sys_company_id"].ToString());
                            }
                        }
                        else if (dr["inemailmethod"].ToString() == "webdav")
                        {
                            strWebDAVURL = dr["inemailwebdavexchangeurl"].ToString().Trim();
                            strWebDavEmail = dr["inemailwebdavemail"].ToString().Trim();
                            if (strWebDAVURL != "" && strWebDavEmail != "")
                            {
                                ReceiveEmail(strWebDAVURL, dr["inemailwebdavusername"].ToString()
                                    , dr["inemailwebdavpassword"].ToString(), strWebDavEmail,
                                   "", dr["sys_company_id"].ToString());
                            }
                        }
                        else if (dr["inemailmethod"].ToString() == "imap")
                        {
                            strIMAPServer = dr["inemailimapserver"].ToString().Trim();
                            iIMAPPort = 143;
                            strIMAPUserName = dr["inemailimapusr"].ToString().Trim();
                            strIMAPPassword = dr["inemailimappwd"].ToString().Trim();
                            bIMAPSSL = false;
                            strIMAPMailBox = dr["inemailimapmailbox"].ToString().Trim();

                            if (strIMAPServer != "")
                            {
                                string strPort = dr["inemailimapport"].ToString().Trim();
                                if (LayUtilDA.IsNumeric(strPort)) { iIMAPPort = int.Parse(strPort); }
                                if (dr["inemailimapssl"].ToString().Trim() == "true") { bIMAPSSL = true; }
                                ReceiveEmailIMAPold(strIMAPServer, iIMAPPort, strIMAPUserName, strIMAPPassword, bIMAPSSL, strIMAPMailBox, 
                                    "", dr["sys_company_id"].ToString());
                            }
                        }
                        else if (dr["inemailpopserver"].ToString() != "")
                        {
                            strPOPServer = dr["inemailpopserver"].ToString();
                            iPOPPort = 110;
                            string strPort = dr["inemailpopport"].ToString();
                            if (LayUtilDA.IsNumeric(strPort)) { iPOPPort = int.Parse(strPort); }
                            strPOPUserName = dr["inemailpopusr"].ToString();
                            strPOPPassword = dr["inemailpoppwd"].ToString();
                            bPOPSSL = false;
                            if (dr["inemailpopssl"].ToString() == "true") { bPOPSSL = true; }

                            ReceiveEmail(strPOPServer, iPOPPort, strPOPUserName, strPOPPassword, bPOPSSL,
                                "", dr["sys_company_id"].ToString());
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Inserts one request built from a mail and returns false only if the insert itself fails.
        /// After a successful insert, a failure in attachment copying, notification or auditing
        /// does not change the result. Columns are added only for non-empty arguments, so an empty
        /// string means "leave the database default".
        /// </summary>
        private bool SaveNewReq2DB(string strMailId, string strReqClass, string strEUser
            , string strSiteId, string strReqDate, string strReqType, string strSummary, string strDesc, string strPriority
            , string strAssignedTo, string strAssignedToGrp, string strOwnedBy, string strAssetId, string strAssetLoc
            , string strImpact, string strUrgency, string strItService, string strCreatedBy, string strKeywordStatus)
        {

            SqlCommand cmdTmp = new SqlCommand(); // for parameter use
            cmdTmp.CommandText = "";
            cmdTmp.CommandType = CommandType.Text;
            SqlParameter parm;

            StringBuilder strFields = new StringBuilder();
            StringBuilder strValues = new StringBuilder();
            // The field list and the value list are built side by side. Every append to one needs
            // a matching append to the other in the same position, or the INSERT columns and
            // values fall out of step.
            strFields.Append("INSERT INTO request (sys_requestclass_id, sys_source, sys_requeststatus "); // 'EMail'
            // The request class and status parameters are always added below, so these two
            // placeholders always have values.
            strValues.Append(" VALUES(@strReqClass,'EMail',@strReqStatus");
            if (strReqClass != "")
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqClass";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strReqClass;
                cmdTmp.Parameters.Add(parm);
            }
            else
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqClass";
                parm.Direction = ParameterDirection.Input;
                // An empty request class falls back to the application default class.
                parm.Value = GetSettingVal("appdefaultreqclass");
                cmdTmp.Parameters.Add(parm);
            }
            // Both an empty value and "-1" mean that no keyword override applies, and the default
            // status is used.
            if (strKeywordStatus != "" && strKeywordStatus != "-1") // From Keyword override setting in setting_keyword
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqStatus";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strKeywordStatus;
                cmdTmp.Parameters.Add(parm);
            }
            else
            {
                parm = new SqlParameter();
                parm.ParameterName = "@strReqStatus";
                parm.Direction = ParameterDirection.Input;
                parm.Value = GetSettingVal("appdefaultstatus");
                cmdTmp.Parameters.Add(parm);
            }
            if (strSiteId != "")
            {
                strFields.Append(", sys_siteid");
                strValues.Append(",@sys_siteid");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_siteid";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strSiteId;
                cmdTmp.Parameters.Add(parm);
            }
            if (strReqDate != "")
            {
                strFields.Append(", sys_requestdate");
                strValues.Append(",@sys_requestdate");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_requestdate";
                parm.Direction = ParameterDirection.Input;
                // The request date is parsed with the current culture. A string that does not
                // parse throws here, before anything is written.
                parm.Value = DateTime.Parse(strReqDate);
                cmdTmp.Parameters.Add(parm);
            }
            if (strEUser != "")
            {
                strFields.Append(", sys_eusername");
                strValues.Append(",@sys_eusername");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_eusername";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strEUser;
                cmdTmp.Parameters.Add(parm);
            }
            if (strSummary != "")
            {
                strFields.Append(", sys_problemsummary");
                strValues.Append(",@sys_problemsummary");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_problemsummary";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strSummary;
                cmdTmp.Parameters.Add(parm);
            }
            if (strDesc != "")
            {
                strFields.Append(", sys_problemdesc");
                strValues.Append(",@sys_problemdesc");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_problemdesc";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strDesc;
                cmdTmp.Parameters.Add(parm);
            }
            if (strReqType != "")
            {
                strFields.Append(", sys_requesttype_id");
                strValues.Append(",@sys_requesttype_id");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_requesttype_id";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strReqType;
                cmdTmp.Parameters.Add(parm);
            }
            if (strPriority != "")
            {
                strFields.Append(", sys_requestpriority");
                strValues.Append(",@sys_requestpriority");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_requestpriority";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strPriority;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssignedTo != "")
            {
                strFields.Append(", sys_assignedto");
                strValues.Append(",@sys_assignedto");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_assignedto";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssignedTo;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssignedToGrp != "")
            {
                strFields.Append(", sys_assignedtoanalgroup");
                strValues.Append(",@sys_assignedtoanalgroup");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_assignedtoanalgroup";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssignedToGrp;
                cmdTmp.Parameters.Add(parm);
            }
            if (strOwnedBy != "")
            {
                strFields.Append(", sys_ownedby");
                strValues.Append(",@sys_ownedby");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_ownedby";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strOwnedBy;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssetId != "")
            {
                strFields.Append(", sys_asset_id");
                strValues.Append(",@sys_asset_id");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_asset_id";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssetId;
                cmdTmp.Parameters.Add(parm);
            }
            if (strAssetLoc != "")
            {
                strFields.Append(", sys_asset_location");
                strValues.Append(",@sys_asset_location");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_asset_location";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strAssetLoc;
                cmdTmp.Parameters.Add(parm);
            }
            if (strImpact != "")
            {
                strFields.Append(", sys_impact");
                strValues.Append(",@sys_impact");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_impact";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strImpact;
                cmdTmp.Parameters.Add(parm);
            }
            if (strUrgency != "")
            {
                strFields.Append(", sys_urgency");
                strValues.Append(",@sys_urgency");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_urgency";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strUrgency;
                cmdTmp.Parameters.Add(parm);
            }
            if (strItService != "")
            {
                strFields.Append(", sys_itservice");
                strValues.Append(",@sys_itservice");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_itservice";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strItService;
                cmdTmp.Parameters.Add(parm);
            }
            if (strCreatedBy != "")
            {
                strFields.Append(", sys_createdby");
                strValues.Append(",@sys_createdby");
                parm = new SqlParameter();
                parm.ParameterName = "@sys_createdby";
                parm.Direction = ParameterDirection.Input;
                parm.Value = strCreatedBy;
                cmdTmp.Parameters.Add(parm);
            }
            // Only business-rule values whose key contains "usr_" become columns, and the key is
            // used as the column name. Null entries are skipped entirely. An empty string is
            // stored as NULL rather than as an empty text.
            foreach (string key in htBRVal.Keys)
            {
                if (htBRVal[key] != null && key.Contains("usr_"))
                {
                    strFields.Append(", " + key);
                    strValues.Append(", @" + key);
                    string strVal = htBRVal[key].ToString();
                    if (strVal == "")
                    {
                        cmdTmp.Parameters.AddWithValue("@" + key, DBNull.Value);
                    }
                    else
                    {
                        cmdTmp.Parameters.AddWithValue("@" + key, strVal);
                    }
                }
            }

            // Deadlines are looked up only when a priority is given. With no priority, or no
            // matching row, all hour values stay 0 and no deadline columns are written.
            DataSet dsPriority = null;
            if (strPriority != "")
            {
                dsPriority = ReqDA.GetPriorityInfo(strPriority);
            }
            double dblResHour = 0;
            double dblEscalate1Hours = 0;
            double dblEscalate2Hours = 0;
            double dblEscalate3Hours = 0;
            double dblRespHours = 0;
            if (dsPriority != null && dsPriority.Tables.Count > 0 && dsPriority.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsPriority.Tables[0].Rows[0];
                // A non-numeric or empty hour value counts as 0, which means "no deadline" for
                // that column.
                if (LayUtilDA.IsNumeric(dr["sys_resolvehours"].ToString())) { dblResHour = double.Parse(dr["sys_resolvehours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_escalate1hours"].ToString())) { dblEscalate1Hours = double.Parse(dr["sys_escalate1hours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_escalate2hours"].ToString())) { dblEscalate2Hours = double.Parse(dr["sys_escalate2hours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_escalate3hours"].ToString())) { dblEscalate3Hours = double.Parse(dr["sys_escalate3hours"].ToString()); }
                if (LayUtilDA.IsNumeric(dr["sys_respondhours"].ToString())) { dblRespHours = double.Parse(dr["sys_respondhours"].ToString()); }
            }

            string strReqDate2 = strReqDate;
            // Deadlines are computed only when at least one hour value is non-zero and a request
            // date is available.
            if (dblResHour != 0 || dblEscalate1Hours != 0 || dblEscalate2Hours != 0 || dblEscalate3Hours != 0 || dblRespHours != 0)
            {
                if (strReqDate2 != "")
                {
                    DateTime reqDate = DateTime.Parse(strReqDate2);
                    // LoadSus fills listSus for this site and date. It must run before the
                    // GetDurationTime calls, which skip those suspension periods when adding
                    // hours.
                    LoadSus("", "", strSiteId, strReqDate2);

                    if (dblResHour != 0)
                    {
                        // Hours are turned into whole minutes, and any fraction of a minute is
                        // dropped. For example, 1.5 h gives 90 minutes, while 0.01 h gives 0.6,
                        // which truncates to 0 minutes.
                        TimeSpan tsResTime = new TimeSpan(0, (int)(dblResHour * 60), 0);
                        string strResolveTime = ReqDA.GetDurationTime(strReqDate2, tsResTime, listSus);
                        // An empty result from GetDurationTime means no date could be worked out,
                        // so the column is left out.
                        if (strResolveTime != "")
                        {
                            strFields.Append(", [sys_resolve]");
                            strValues.Append(",@sys_resolve");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_resolve";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strResolveTime);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                    if (dblEscalate1Hours != 0)
                    {
                        TimeSpan tsEscalate1Time = new TimeSpan(0, (int)(dblEscalate1Hours * 60), 0);
                        string strEscalate1Time = ReqDA.GetDurationTime(strReqDate2, tsEscalate1Time, listSus);
                        if (strEscalate1Time != "")
                        {
                            strFields.Append(", [sys_escalate1]");
                            strValues.Append(", @sys_escalate1");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_escalate1";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strEscalate1Time);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                    if (dblEscalate2Hours != 0)
                    {
                        TimeSpan tsEscalate2Time = new TimeSpan(0, (int)(dblEscalate2Hours * 60), 0);
                        string strEscalate2Time = ReqDA.GetDurationTime(strReqDate2, tsEscalate2Time, listSus);
                        if (strEscalate2Time != "")
                        {
                            strFields.Append(", [sys_escalate2]");
                            strValues.Append(", @sys_escalate2");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_escalate2";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strEscalate2Time);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                    if (dblEscalate3Hours != 0)
                    {
                        TimeSpan tsEscalate3Time = new TimeSpan(0, (int)(dblEscalate3Hours * 60), 0);
                        string strEscalate3Time = ReqDA.GetDurationTime(strReqDate2, tsEscalate3Time, listSus);
                        if (strEscalate3Time != "")
                        {
                            strFields.Append(", [sys_escalate3]");
                            strValues.Append(", @sys_escalate3");
                            parm = new SqlParameter();
                            parm.ParameterName = "@sys_escalate3";
                            parm.Direction = ParameterDirection.Input;
                            parm.Value = DateTime.Parse(strEscalate3Time);
                            cmdTmp.Parameters.Add(parm);
                        }
                    }
                }
            }


            // This closes the column list, appends the VALUES part and closes it, giving INSERT
            // INTO request (...) VALUES(...).
            strFields.Append(")" + strValues.ToString() + ")");
            cmdTmp.CommandText = strFields.ToString();

            // Start Create Request
            if (!LayUtilDA.RunSqlCmd(cmdTmp)) { return false; }

            // The new request id is taken as the highest id after the insert, so it has to run
            // straight after the insert succeeds.
            String strReqId = ReqDA.GetMaxReqId();
            // Attachment copy failure is only logged. The request stays created and the method
            // still returns true.
            if (!MailDA.CopyAttachFrmMail(strMailId, strReqId, ""))
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Error, "Background Process", "Failed to copy attachments from Mail '" + strMailId + "' to request '" + strReqId + "'", DateTime.Now);
            }
            // If the new request falls in a suspension period, the suspension is recorded and the
            // escalation times are recalculated after the insert.
            if (ReqDA.ReqInSus(strReqId))
            {
                ReqDA.ReqInsertSus(strReqId, strReqDate);
                ReqDA.UpdReqEsc(strReqId);
            }

            // When the response is marked on creation (setting "0") and a user is assigned, the
            // request is marked responded now by that user.
            if (SysDA.GetSettingValue("responsemarkwhen") == "0" && strReqId != "" && strAssignedTo != "")
            {
                ReqDA.UpdReqRespond(strReqId, DateTime.Now, strAssignedTo);
            }


            // The requester's address is looked up once and reused by both end-user mails below.
            if (GetSettingVal("inemailnewreqacknowledge") == "true" || GetSettingVal("appemailassignenduserflag") == "true")
            {
                // Send email to EndUser
                string strEmail = "";
                if (strEUser != "")
                {
                    DataSet dsTmp = ReqDA.GetEUserInfo(strEUser);
                    if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                    {
                        strEmail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                    }
                }
                // An acknowledgement needs the setting, a requester and a stored address. Without
                // an address no mail is sent and nothing is logged.
                if (GetSettingVal("inemailnewreqacknowledge") == "true" && strEUser != "" && strEmail != "")
                {
                    LayUtilDA.SendOutEmail(htSetting, "requestacknow", strEmail, "", strEUser
                        , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                }
                // The auto-assign notice to the requester is sent only if the request was assigned
                // to a user or a group.
                if (GetSettingVal("appemailautoassignenduserflag") == "true" &&
                    (strAssignedTo != "" || strAssignedToGrp != ""))
                {
                    if (strEUser != "" && strEmail != "")
                    {
                        LayUtilDA.SendOutEmail(htSetting, "req_autoassign_enduser", strEmail, "", strEUser
                            , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                    }
                }

            }

            string strNewReqUserGrp = SysDA.GetSettingValue("appemailnewrequsergroup");
            // Staff in the new-request group are told only when the request has neither a user nor
            // a group assigned.
            if (strNewReqUserGrp != "" && strAssignedTo == "" && strAssignedToGrp == "")
            {
                string strEmail = "";
                DataSet dsGrp = ReqDA.GetReqGrpEMail(strNewReqUserGrp);
                if (dsGrp != null && dsGrp.Tables.Count > 0 && dsGrp.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsGrp.Tables[0].Rows)
                    {
                        strEmail = dr["sys_email"].ToString();
                        // Only members with an address and an Absence value of exactly "0" are
                        // mailed.
                        if (strEmail != "" && dr["Absence"].ToString() == "0")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_newunassigned_usergroup", strEmail, dr["sys_username"].ToString(), ""
, "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                        }
                    }
                }
            }

            if (GetSettingVal("appemailautoassignuserflag") == "true" && strAssignedTo != "")
            {
                DataSet dsTmp = ReqDA.GetUserInfo(strAssignedTo);
                if (dsTmp != null && dsTmp.Tables.Count > 0 && dsTmp.Tables[0].Rows.Count > 0)
                {
                    string strEmail = dsTmp.Tables[0].Rows[0]["sys_email"].ToString();
                    if (strEmail != "")
                    {
                        LayUtilDA.SendOutEmail(htSetting, "req_autoassign_user", strEmail, strAssignedTo, ""
                           , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                    }
                }
            }

            if (GetSettingVal("appemailautoassignusergroupflag") == "true" && strAssignedToGrp != "")
            {
                string strEmail = "";
                DataSet dsGrp;
                // When a user is also assigned, the group lookup is called with an empty group
                // instead of the assigned group.
                if (GetSettingVal("appemailautoassignusergroupflag") == "true" && strAssignedTo == "")
                {
                    dsGrp = ReqDA.GetReqGrpEMail(strAssignedToGrp);
                }
                else
                {
                    dsGrp = ReqDA.GetReqGrpEMail("");
                }
                if (dsGrp != null && dsGrp.Tables.Count > 0 && dsGrp.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsGrp.Tables[0].Rows)
                    {
                        strEmail = dr["sys_email"].ToString();
                        if (strEmail != "" && dr["Absence"].ToString() == "0")
                        {
                            LayUtilDA.SendOutEmail(htSetting, "req_autoassign_usergroup", strEmail
                                , dr["sys_username"].ToString(), ""
                                        , "request", strReqId, strReqClass, ReqDA.GetReqMailCmd(strReqId));
                        }
                    }
                }

            }

            // All audit rows share one timestamp, so they record a single creation event.
            DateTime datTmp = System.DateTime.Now;

            // Save Audit
            if (strReqClass != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_requestclass_id", "", strReqClass);
            }
            if (strEUser != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_eusername", "", strEUser);
            }
            if (strAssetId != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_asset_id", "", strAssetId);
            }
            if (strAssetLoc != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                            , "sys_asset_location", "", strAssetLoc);
            }
            if (strSiteId != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                            , "sys_siteid", "", strSiteId);
            }
            if (strSummary != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_problemsummary", "", strSummary);
            }
            if (strDesc != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_problemdesc", "", strDesc);
            }
            if (strAssignedTo != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_assignedto", "", strAssignedTo);
            }
            if (strAssignedToGrp != "")
            {
                ReqDA.InsReqAudit(strReqId, datTmp, "Backgound Process", "'Created'"
                     , "sys_assignedtoanalgroup", "", strAssignedToGrp);
            }
            return true;
        }


        /// <summary>
        /// Checks one routing-rule condition row against the current mail. Both sides are
        /// lower-cased first, so every operator compares without regard to case. An unknown
        /// operator never matches.
        /// </summary>
        private bool MatchSel(DataRow dr)
        {
            string strBRSel_Field = dr["sys_brsel_field"].ToString();
            string strBRSel_Op = dr["sys_brsel_op"].ToString();
            string strBRSel_Val = dr["sys_brsel_value"].ToString().ToLower();
            // "sys_eclientid" is accepted as another name for "sys_eclient_id".
            if (strBRSel_Field == "sys_eclientid")
            {
                strBRSel_Field = "sys_eclient_id";
            }
            string strBRInVal = "";
            if (strBRSel_Field == "sys_company_id" || strBRSel_Field == "sys_eclient_id")
            {
                if (strBRSel_Field == "sys_eclient_id")
                {
                    // When there is no end-user row to read, the condition fails instead of
                    // throwing.
                    try
                    {
                        strBRInVal = dsMailEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else if (strBRSel_Field == "sys_company_id")
                {
                    string strClientId = "";
                    try
                    {
                        strClientId = dsMailEUser.Tables[0].Rows[0]["sys_eclient_id"].ToString();
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    // For a company condition, the rule value is compared with the company name
                    // found from the end user's client id, not with the id itself.
                    strBRInVal = ReqDA.GetComNameFrmDeptId(strClientId);
                }
            }
            else if (strBRSel_Field == "sys_requestclass_id")
            {
                strBRInVal = htMailVal["sys_requestclass_id"].ToString();
            }
            else if (strBRSel_Field == "sys_createdby")
            {
                // For created-by, the compared value is a placeholder token: "{{enduser}}" when
                // the sender is a known end user, otherwise "{{user}}".
                if (bEUserEmail)
                {
                    strBRInVal = "{{enduser}}";
                }
                else
                {
                    strBRInVal = "{{user}}";
                }
            }
            else if (strBRSel_Field == "euser_sys_ouname")
            {
                strBRInVal = Convert.ToString(dsMailEUser.Tables[0].Rows[0]["sys_ouname"]);
            }
            else if (htMailVal[strBRSel_Field] != null)
            {
                strBRInVal = htMailVal[strBRSel_Field].ToString();
            }

            strBRInVal = strBRInVal.ToLower();

            bool bMatch = false;
            switch (strBRSel_Op)
            {
                case IS:
                    {
                        if (strBRInVal == strBRSel_Val)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case IS_NOT:
                    {
                        if (strBRInVal != strBRSel_Val)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case CONTAINS:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) != -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                // "exact" needs the rule value to appear somewhere first. If the input has spaces
                // and the rule value does not, a whole word must equal it. For example, "printer
                // down" matches "down" but not "dow". Otherwise the whole input must equal the
                // rule value.
                case "exact":
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) != -1)
                        {
                            String oneWord = strBRInVal;
                            if (oneWord.Contains(' ') && !strBRSel_Val.Contains(' '))
                            {
                                //for seatch one word
                                string[] array = oneWord.Split(new char[] { ' ', '\t' });
                                for (int j = 0; j < array.Length; j++)
                                {
                                    if (array[j] == strBRSel_Val)
                                    {
                                        bMatch = true;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                bMatch = strBRInVal.Equals(strBRSel_Val, StringComparison.Ordinal);
                            }
                        }
                    }
                    break;
                case DOES_NOT_CONTAIN:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) == -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case "begins with":
                    {
                        bMatch = strBRInVal.StartsWith(strBRSel_Val);
                    }
                    break;
                case ENDS_WITH:
                    {
                        bMatch = strBRInVal.EndsWith(strBRSel_Val);
                    }
                    break;
                case AFTER:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) == -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
                case BETWEEN:
                    {
                        if (strBRInVal.IndexOf(strBRSel_Val) == -1)
                        {
                            bMatch = true;
                        }
                    }
                    break;
            }
            return bMatch;
        }




    }

}
