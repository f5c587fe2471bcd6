/*
 * Gets an app-only OAuth 2.0 token from the Microsoft identity platform using the client
 * credentials grant. It uses that token to open a mailbox over Exchange Web Services through
 * EAGetMail and count its messages, and it can also send a test message over EWS through
 * EASendMail with a token passed in. ValidateExchangeEmail posts the form request via
 * _postString_EWS, parses the reply with OAuthResponseParser, keeps the token in AccessToken and
 * returns it inside a colon-separated status string. SendEmailWithEWS reads no instance state.
 */
using System.IO;
using System;
using System.Net;
using System.Text;
using System.Globalization;
using EAGetMail;
using EASendMail;
using System.Linq;


/// <summary>
/// The only per-instance state is AccessToken, which ValidateExchangeEmail writes; the other
/// methods work from their arguments alone.
/// </summary>
public class ExchangeOAuth2
{
    /// <summary>
    /// Set from the parsed token response before the mailbox connection is tried, so it holds the
    /// new token even when the later EWS connect fails.
    /// </summary>
    string AccessToken = "";
    #region EAGetMail

    /// <summary>
    /// Returns "SUCCESS:&lt;token&gt;:&lt;log&gt;:&lt;log&gt;" when the mailbox opens and lists, or
    /// "ERROR:&lt;exception text&gt;:&lt;log&gt;" when any step throws. The timestamps in the log
    /// and the exception text can contain colons, so only the first field is reliably delimited.
    /// </summary>
    public string ValidateExchangeEmail(string clientid, string clientsecret, string tenant, string userEmail)
    {
        string tmpResult = "";
        StringBuilder stepLog = new StringBuilder();
        try
        {
            LayUtil.LogInfo(LayUtil.LogType.Info, "ValidateExchangeEmail", "Validation Started", DateTime.Now);
            stepLog.AppendLine(string.Format("{0}-{1}", "ValidateExchangeEmail Started", DateTime.Now));
            string clientID = clientid;
            string clientSecret = clientsecret;
            string tenantID = tenant;

            // client credentials grant with the Exchange Online scope.
            string parameters = string.Format("client_id={0}&client_secret={1}&scope=" +
                "https://outlook.office365.com/.default&grant_type=client_credentials",
                clientID, Uri.EscapeDataString(clientSecret));

            // The tenant ID in the path picks the directory that issues the token. The secret was
            // percent-escaped above because an '&', '=' or '+' in it would otherwise split or
            // alter the form fields.
            string tokenUri = string.Format("https://login.microsoftonline.com/{0}/oauth2/v2.0/token",
                tenantID);
            stepLog.AppendLine(string.Format("{0}-{1}", "Poststring Started", DateTime.Now));
            // An HTTP error here, such as a rejected secret, is rethrown by _postString_EWS and
            // lands in the catch below together with the log gathered so far.
            string response = _postString_EWS(tokenUri, parameters);
            OAuthResponseParser parser = new OAuthResponseParser();
            parser.Load(response);

            string mailAddress = userEmail;
            // set email directory
            string directory = Directory.GetCurrentDirectory() + "\\inbox";
            stepLog.AppendLine(string.Format("{0}-{1}", "Local Inbox ", directory));
            string CurrentDirectory =  AppDomain.CurrentDomain.BaseDirectory;
            // The trailing backslash makes the data folder join as its own path segment instead of
            // being glued onto the last folder name.
            if (!CurrentDirectory.EndsWith("\\"))
            {
                CurrentDirectory += @"\";
            }
            var FilePath = CurrentDirectory + DataCommon.DataFolder + "\\emailbodies\\";
            stepLog.AppendLine(string.Format("{0}-{1}", "File Path ", directory));

            LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth LocalInbox", directory, DateTime.Now);
            LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth FilePath", FilePath, DateTime.Now);

            LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth", "Checking Email Done", DateTime.Now);


            this.AccessToken = parser.AccessToken;
            LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth", "Got Access Token", DateTime.Now);
            LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth", "Checking Email Started", DateTime.Now);
            
            // The mailbox address fills the user slot and the token fills the password slot;
            // AuthXOAUTH2 makes EAGetMail send it as an XOAUTH2 bearer token instead of a
            // password.
            MailServer oServer = new MailServer("outlook.office365.com",
                mailAddress,
                this.AccessToken,
                EAGetMail.ServerProtocol.ExchangeEWS);
            oServer.AuthType = ServerAuthType.AuthXOAUTH2;
            oServer.SSLConnection = true;

            MailClient client = new MailClient("YOUR_EAGETMAIL_LICENSE_CODE");
            client.GetMailInfosParam.GetMailInfosOptions = GetMailInfosOptionType.ReadOnly;

            System.Console.WriteLine("Connecting {0} ...", oServer.Server);
            client.Connect(oServer);

            // Get email index and size, but do not download whole email
            MailInfo[] infos = client.GetMailInfos();
            System.Console.WriteLine("Total {0} email(s)\r\n", infos.Length);
            LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth", "Checking Email Done", DateTime.Now);
            LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth", "Validation Exchange Done", DateTime.Now);

            // With the next line the step log appears twice, once as the third field and again
            // after it.
            tmpResult = string.Format("{0}:{1}:{2}", "SUCCESS", AccessToken, stepLog.ToString());
            tmpResult = tmpResult + ":" + stepLog.ToString();
            client.Quit();
            return tmpResult;
            
        }
        catch (Exception ep)
        {
            LayUtil.LogInfo(LayUtil.LogType.Info, "Validate Exchange Email ", ep.ToString() + "==" + stepLog.ToString(), DateTime.Now);
            Console.WriteLine(ep.ToString());
            tmpResult = string.Format("{0}:{1}:{2}", "ERROR", ep.ToString(),stepLog.ToString());
        }

        return tmpResult;
    }

    /// <summary>
    /// Posts requestData as a UTF-8 form body and returns the full response text. On an HTTP error
    /// status, the server's error body (for example an OAuth error JSON) goes to the log and
    /// console, and then the original WebException is rethrown. Failures while writing the request
    /// body are not caught here.
    /// </summary>
    private string _postString_EWS(string uri, string requestData)
    {
        LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth", "Start Posting", DateTime.Now);
        HttpWebRequest request = (System.Net.WebRequest.Create(uri) as HttpWebRequest);
        request.Method = "POST";

        request.ContentType = "application/x-www-form-urlencoded";

        using (System.IO.Stream reqStream = request.GetRequestStream())
        {
            byte[] arr = System.Text.Encoding.UTF8.GetBytes(requestData);
            reqStream.Write(arr, 0, arr.Length);
            reqStream.Close();
        }

        try
        {
            HttpWebResponse httpResponse = (request.GetResponse() as HttpWebResponse);
            using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream()))
            {
                string strResult = sr.ReadToEnd();
                LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth", "Success Posting", DateTime.Now);
                return strResult;
            }
        }
        catch (WebException ex)
        {
            // Only protocol errors carry a server response; timeouts or name-resolution failures
            // have none and are rethrown unchanged.
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                HttpWebResponse httpResponse = (ex.Response as HttpWebResponse);
                if (httpResponse != null)
                {
                    Console.WriteLine("HTTP: " + httpResponse.StatusCode);
                    using (var reader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        string strResult = reader.ReadToEnd();
                        LayUtil.LogInfo(LayUtil.LogType.Info, "ExchangeOAuth Protocal Error", strResult, DateTime.Now);
                        Console.WriteLine(strResult);
                    }
                }
            }

            throw;
        }
    }


    /// <summary>
    /// Builds a name such as yyyyMMddHHmmss-045-007.eml for millisecond 45 and sequence 7. The
    /// fixed en-US culture keeps the Gregorian calendar whatever the server culture is, and a
    /// sequence above 999 prints more than three digits.
    /// </summary>
    private string _generateFileName_EWS(int sequence)
    {
        DateTime currentTime = System.DateTime.Now;
        return string.Format("{0}-{1:000}-{2:000}.eml",
            currentTime.ToString("yyyyMMddHHmmss", new CultureInfo("en-US")),
            currentTime.Millisecond,
            sequence);
    }

    #endregion

    /// <summary>
    /// Sends one fixed HTML test message from FromEmail to ToEmail over EWS, signing in as
    /// FromEmail with an access token such as the one ValidateExchangeEmail obtains. It never
    /// throws: it returns "SUCCESS" or the full exception text.
    /// </summary>
    public string SendEmailWithEWS(string FromEmail, string ToEmail, string accessToken)
    {
        string strReturn = "";
        try
        {
            SmtpServer oServer = new SmtpServer("outlook.office365.com");
            // Send through Exchange Web Services.
            oServer.Protocol = EASendMail.ServerProtocol.ExchangeEWS;

            //User and password properties should be set using your Microsoft Mailbox and
            //OAuth 2.0 access token.
            oServer.User = FromEmail;
            oServer.Password = accessToken;
            oServer.AuthType = SmtpAuthType.XOAUTH2;
            oServer.ConnectType = SmtpConnectType.ConnectSSLAuto;

            SmtpMail oMail = new SmtpMail("YOUR_EASENDMAIL_LICENSE_CODE");

            oMail.From = FromEmail;
            oMail.To = ToEmail;
            oMail.Subject = "Test email from Renralio ServiceDesk";
            oMail.HtmlBody = "<h3>Hi</h3><p>Do not reply to this mail.</p><br/><br/>" +
                "<p>This is to test the Microsoft Exchange Server Online </p>";
            EASendMail.SmtpClient oSmtp = new EASendMail.SmtpClient();
            oSmtp.SendMail(oServer, oMail);
            Console.WriteLine("Message delivered!");
            strReturn = "SUCCESS";
        }
        catch (Exception ep)
        {
            Console.WriteLine(ep.ToString());
            strReturn = ep.ToString();
        }

        return strReturn;
    }
}
