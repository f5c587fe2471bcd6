using System;
using System.Text;
using System.Data;
using System.IO;
using System.Net;
using LayUtil;
using EAGetMail;
using DataBase;
using LayDAO;
using System.Diagnostics;
using LayVu.Renralio.ServiceDesk.Common;

namespace CyleLia
{
    public partial class HBThread
    {
        /// <summary>
        /// Sends requestData as a form-encoded POST and returns the whole response body as text. On
        /// any WebException the error is logged and rethrown, so the caller always sees the
        /// failure; a protocol error (an HTTP error status) also has its status code and body
        /// written out first.
        /// </summary>
        private string _postString_EWS(string uri, string requestData)
        {
            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Start Posting", System.DateTime.Now);
            HttpWebRequest httpRequest = WebRequest.Create(uri) as HttpWebRequest;
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            // Write request content  
            using (Stream stream = httpRequest.GetRequestStream())
            {
                byte[] data = Encoding.UTF8.GetBytes(requestData);
                stream.Write(data, 0, data.Length);
                stream.Close();
            }

            // Read http response  
            try
            {
                using (StreamReader reader = new StreamReader((httpRequest.GetResponse() as HttpWebResponse).GetResponseStream()))
                {
                    string content = reader.ReadToEnd();
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Success Posting", System.DateTime.Now);
                    return content;
                }
            }
            catch (WebException webEx)
            {
                if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse errResp = webEx.Response as HttpWebResponse;
                    if (errResp != null)
                    {
                        Console.WriteLine("HTTP: " + errResp.StatusCode);

                        // On a protocol error the token endpoint sends its reason in the response
                        // body, so the body is read here, before the exception is rethrown.
                        using (StreamReader reader = new StreamReader(errResp.GetResponseStream()))
                        {
                            string content = reader.ReadToEnd();
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth Protocal Error", content, System.DateTime.Now);
                            Console.WriteLine(content);
                        }
                    }
                }
                // Rethrowing keeps the original stack; ValidateExchangeEmail catches it and turns
                // it into an "ERROR:..." result string.
                throw;
            }
        }

        /// <summary>
        /// Gets an app-only token through the OAuth client credentials grant, then proves it works
        /// by opening an IMAP session and listing headers. It never throws: it returns
        /// "SUCCESS:&lt;token&gt;:&lt;status&gt;" or "ERROR:&lt;exception&gt;:&lt;status&gt;", and
        /// callers split that text on ':'.
        /// </summary>
        private string ValidateExchangeEmail(string clientid, string clientsecret, string tenant, string userEmail)
        {
            string uVResult = "";
            string AT = "";
            System.Text.StringBuilder Status = new System.Text.StringBuilder();
            try
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ValidateExchangeEmail", "Validation Started", System.DateTime.Now);

                Status.AppendLine("" + String.Format("{0}-{1}", "ValidateExchangeEmail Started", DateTime.Now));

                string clientId = clientid;
                string clientSecret = clientsecret;
                string tenantId = tenant;
                // The .default scope on outlook.office365.com asks for the application permissions
                // already granted to this app, which is what an IMAP login with XOAUTH2 needs.
                // clientId and clientSecret are not URL-encoded, so a secret holding '&', '+' or
                // '=' changes the form fields.
                string postString = string.Format(@"client_id={0}&client_secret={1}&scope=https://outlook.office365.com/.default&grant_type=client_credentials", clientId, clientSecret);
                // The tenant id goes into the path, so the token is issued by that tenant's
                // authority and not by a common endpoint.
                string uri = string.Format("https://login.microsoftonline.com/{0}/oauth2/v2.0/token", tenantId);
                Status.AppendLine("" + String.Format("{0}-{1}", "Poststring Started", DateTime.Now));
                string content = _postString_EWS(uri, postString);
                Status.AppendLine("" + String.Format("{0}-{1}-{2}", "Poststring End", DateTime.Now, content));
                OAuthResponseParser parser = new OAuthResponseParser();
                parser.Load(content);
                string strUser = userEmail;
                // inboxLocalDir and filepath are only logged and written to the status text;
                // nothing below reads them.
                string inboxLocalDir = System.IO.Directory.GetCurrentDirectory() + @"\inbox";
                Status.AppendLine("" + String.Format("{0}-{1}", "Local Inbox ", inboxLocalDir));
                string filePath1 = AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory can end with a separator or not, so one is added to keep the later
                // join from running two folder names together.
                if (!filePath1.EndsWith(@"\"))
                {
                    filePath1 = filePath1 + @"\";
                }
                string filepath = filePath1 + DataBase.DataCommon.DataFolder + "\\emailbodies\\";
                Status.AppendLine("" + String.Format("{0}-{1}", "File Path ", inboxLocalDir));
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth LocalInbox", inboxLocalDir, System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth FilePath", filepath, System.DateTime.Now);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Checking Email Done", System.DateTime.Now);

                // use the parser to retrieve access_token
                AT = parser.AccessToken;

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Got Access Token", System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Checking Email Started", System.DateTime.Now);
                // A server connection
                MailServer oServer = new MailServer("outlook.office365.com", strUser, AT, ServerProtocol.Imap4);

                // Outlook.com uses SSL connection.
                oServer.AuthType = ServerAuthType.AuthXOAUTH2;
                oServer.SSLConnection = true;

                // The license string is passed to the MailClient constructor as it stands.
                MailClient oClient = new MailClient("YOUR-EAGETMAIL-LICENSE-CODE");

                // Set Email Header only mode to significantly speed up retrieving.
                oClient.GetMailInfosParam.GetMailInfosOptions = GetMailInfosOptionType.Header;

                Console.WriteLine("Connecting {0} ...", oServer.Server);
                oClient.Connect(oServer);


                // The header list is fetched just to prove the mailbox can be read; only its count
                // is printed.
                MailInfo[] infos = oClient.GetMailInfos();
                Console.WriteLine("Total {0} email(s)\r\n", infos.Length);

                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Checking Email Done", System.DateTime.Now);
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "ExchangeOAuth", "Validation Exchange Done", System.DateTime.Now);


                // The access token is the second field, and callers take it from there by
                // splitting on ':'. Because the status text holds timestamps with ':' in them,
                // only the first two fields can be trusted after a split.
                uVResult = String.Format("{0}:{1}:{2}", "SUCCESS", AT, Status.ToString());

                oClient.Quit();

                // After this line the status text appears twice in the result.
                uVResult = uVResult + ":" + Status.ToString();

                return uVResult;
            }
            catch (Exception e)
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Validate Exchange Email ", e.ToString() + "==" + Status.ToString(), System.DateTime.Now);
                Console.WriteLine(e.ToString());
                uVResult = String.Format("{0}:{1}:{2}", "ERROR", e.ToString(), Status.ToString());
            }
            return uVResult;
        }
        /// <summary>
        /// Receives mail for the Exchange mailbox over IMAP with OAuth, but only when an access
        /// token is given; with a blank token it does nothing and returns "". If the receive
        /// reports "ERROR:UNAUTHORIZED", a fresh token is fetched and saved in the settings for the
        /// next run, and this run is not retried. Any exception makes it return "0".
        /// </summary>
        private string ExchangeReceiveMails(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox, string strSiteId, string strCompanyId, string ExchangeEmail, string AccessToken)
        {
            string nVal = "";
            string newAccessToken = "";
            try
            {
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 26", ExchangeEmail, System.DateTime.Now);
                if (!String.IsNullOrWhiteSpace(AccessToken)) //oAuth
                {
                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 27", "IMAP", System.DateTime.Now);
                    //RetrieveSettings
                    string oAuthUserName = GetSettingVal("clientid");
                    // These three settings are read but not used below; the refresh path reads
                    // them again itself.
                    string oAuthClientKey = GetSettingVal("tenantid");
                    string oAuthClientSecret = GetSettingVal("clientsecret");

                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ExchangeReceiveMails 27.1", " Eachange Email " + ExchangeEmail, System.DateTime.Now);

                    if (ExchangeEmail != "")
                    {
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 28", "Started", System.DateTime.Now);
                        // ExchangeEmail is passed both as the login user and as the last-but-one
                        // argument, while strUser is ignored.
                        nVal = ReceiveExchangeEmailIMAP(strServer, nPort, ExchangeEmail, strPass, bSSL, strIMAPMailbox, strSiteId, strCompanyId, ExchangeEmail, AccessToken);
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5050", "End " + nVal, System.DateTime.Now);
                        if (!string.IsNullOrEmpty(nVal))
                        {
                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5051", "End " + nVal, System.DateTime.Now);
                            // IndexOf > 0 means a colon that is not the first character, so
                            // ErrorArray[0] is never empty. ErrorArray[1] is always there, since
                            // one colon at least gives two parts.
                            if (nVal.IndexOf(":") > 0)
                            {
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5052", "End " + nVal, System.DateTime.Now);
                                ErrorArray = nVal.Split(':');
                                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5053", "End " + nVal, System.DateTime.Now);
                                if (ErrorArray[0] == "ERROR")
                                {
                                    LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail End Unauthorized A: " + ErrorArray[0] + ":" + ErrorArray[1], System.DateTime.Now);
                                    if (ErrorArray[1] == "UNAUTHORIZED")
                                    {
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail End Unauthorized B: " + ErrorArray[1], System.DateTime.Now);

                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Call ReceiveExchangeEmailIMAP AAA: " + ErrorArray[1], System.DateTime.Now);
                                        string uVClientId = GetSettingVal("clientid");
                                        string uVTenantId = GetSettingVal("tenantid");
                                        string uVClientSecret = GetSettingVal("clientsecret");
                                        // The token is checked against the mailbox stored in the
                                        // "exchangeusername" setting, which may differ from
                                        // ExchangeEmail.
                                        string uVExchangeEmail = GetSettingVal("exchangeusername");
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Call Validating Exchange : " + uVClientId + ":" + uVTenantId, System.DateTime.Now);

                                        string tempExchangeEmailResult = ValidateExchangeEmail(uVClientId, uVClientSecret, uVTenantId, uVExchangeEmail);
                                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process", "SendOutExchangeEmail Calling SendExchangeMail Call Validated Exchange : " + tempExchangeEmailResult, System.DateTime.Now);

                                        string[] uVResultArr = tempExchangeEmailResult.Split(':');
                                        if (uVResultArr[0] == "SUCCESS")
                                        {
                                            // This is the token field of "SUCCESS:<token>:...".
                                            // Tokens issued this way carry no ':', so the split
                                            // does not break the token apart.
                                            newAccessToken = uVResultArr[1].ToString();
                                            LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 5054 Fresh Access Token", "End", System.DateTime.Now);
                                            // The token is saved only on success. On a failed
                                            // refresh the old stored token stays, and the next run
                                            // hits the same unauthorized path again.
                                            UtlDA.SaveSettingValue("accesstoken", newAccessToken);
                                        }
                                        // This line runs even when the refresh fails, leaving
                                        // AccessToken empty. The value is local, so only the saved
                                        // setting reaches the next run.
                                        AccessToken = newAccessToken;
                                    }
                                }
                            }
                        }
                        LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 50", "End " + nVal, System.DateTime.Now);
                    }
                }
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 51", "End " + nVal, System.DateTime.Now);
                return nVal;
            }
            catch (Exception uvEx)
            {
                // "0" marks an unexpected failure for the caller, as opposed to "" (no OAuth
                // token) or the receive result text.
                nVal = "0";
                LayUtilDA.LogInfo(LayUtilDA.LogType.Info, "Background Process ReceiveExchangeEmailIMAP 999", uvEx.ToString(), System.DateTime.Now);
            }
            return nVal;
        }
    }
}
