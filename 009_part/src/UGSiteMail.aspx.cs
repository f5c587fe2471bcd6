/*
 * Admin page that edits one site's incoming (POP3 or IMAP) and outgoing SMTP mail settings. The
 * site id is read from the query string on first load and kept in ViewState, and every later
 * postback relies on it. First load runs InitCtrl, which builds the dropdowns and links, then
 * LoadSettingValue, which fills the controls from the site row. Save reloads that row, settles the
 * method, hands every field to UserDA.SaveSiteMails and returns to UGSite.aspx. The test buttons
 * try the entered values against live servers and report the outcome in the dialogMsg popup.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Web.UI;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;

public partial class UGSiteMail : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
            return;
        }
        // Copies each posted password back into the box's value attribute, so the rendered box
        // carries the entered password across postbacks such as a test click.
        textPop3Pass.Attributes.Add("Value", textPop3Pass.Text);
        textSMTPPass.Attributes.Add("Value", textSMTPPass.Text);
        tbIMAPPass.Attributes.Add("Value", tbIMAPPass.Text);
    }

    private void InitCtrl()
    {
        // A missing site id ends the response at once, so nothing renders and no later handler
        // runs without a ViewState id.
        ViewState["sys_siteid"] = LayUtil.GetQueryString(Request, "sys_siteid");
        if (ViewState["sys_siteid"].ToString() == "")
        {
            Response.End();
            return;
        }

        lbImpEmailReq.Text = "Auto Import Email " + Application["apprequestterm"] + "s";
        // "Inherited" carries an empty value, so a site whose stored import flag is empty selects
        // it on load and saves an empty string back.
        DropDownItem item = new DropDownItem("Inherited", "");
        ddImpEmailReq.Items.Add(item);
        SetDropDownOnOff(ddImpEmailReq);

        lbImpEmailComm.Text = "Auto Import Email " + Application["appcommentterm"] + "s";
        item = new DropDownItem("Inherited", "");
        ddImpEmailComm.Items.Add(item);
        SetDropDownOnOff(ddImpEmailComm);

        hlPendingEMails.NavigateUrl = "SysPendingOutEmails.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());
        hlPendingInEMails.NavigateUrl = "UserEmailPending.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());

        lbTTL.Text = "Email settings for " + Application["appsiteterm"] + " '" + Server.HtmlEncode(ViewState["sys_siteid"].ToString()) + "'";

        hlCDO.NavigateUrl = "UGSiteMailCDO.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());

        dialogMsg.WindowState = DialogWindowState.Hidden;
        dialogSendEmail.WindowState = DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }

    /// <summary>
    /// Appends Off and On after Inherited, giving the values "", "false" and "true", the same
    /// strings the site row stores.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    /// <summary>
    /// Fills the controls from the first row UserDA.GetSitesById returns. If no row exists the
    /// controls stay blank. Passwords go into the value attribute rather than Text, matching the
    /// postback handling in Page_Load.
    /// </summary>
    private void LoadSettingValue()
    {
        string strSiteId = ViewState["sys_siteid"].ToString();
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        DataRow dr = dsSite.Tables[0].Rows[0];

        textPop3Server.Text = dr["inemailpopserver"].ToString();
        textPop3Port.Text = dr["inemailpopport"].ToString();
        textPop3Account.Text = dr["inemailpopusr"].ToString();
        textPop3Pass.Attributes.Add("Value", dr["inemailpoppwd"].ToString());
        // Only the exact lower-case string "true" ticks the box; any other stored value, including
        // empty, leaves it unticked.
        if (dr["inemailpopssl"].ToString() == "true")
        {
            checkPop3SSL.Checked = true;
        }
        else
        {
            checkPop3SSL.Checked = false;
        }

        tbIMAPServer.Text = dr["inemailimapserver"].ToString();
        tbIMAPPort.Text = dr["inemailimapport"].ToString();
        tbIMAPAccount.Text = dr["inemailimapusr"].ToString();
        tbIMAPPass.Attributes.Add("Value", dr["inemailimappwd"].ToString());
        if (dr["inemailimapssl"].ToString() == "true")
        {
            chkIMAPSSL.Checked = true;
        }
        else
        {
            chkIMAPSSL.Checked = false;
        }
        tbIMAPMailbox.Text = dr["inemailimapmailbox"].ToString();

        textSMTPServer.Text = dr["outemailsmtpserver"].ToString();
        textSMTPPort.Text = dr["outemailsmtpport"].ToString();
        textSMTPUser.Text = dr["outemailsmtpuser"].ToString();
        textSMTPPass.Attributes.Add("Value", dr["outemailsmtppass"].ToString());
        textSMTPEmail.Text = dr["outemailaddr"].ToString();
        textSMTPRplyEmail.Text = dr["outemailrpladdr"].ToString();
        textSMTPDispName.Text = dr["outemaildispname"].ToString();
        if (dr["outemailssl"].ToString() == "true")
        {
            chkSMTPSSL.Checked = true;
        }
        else
        {
            chkSMTPSSL.Checked = false;
        }

        ddImpEmailReq.SelectedValue = dr["inemailimportrequests"].ToString();
        ddImpEmailComm.SelectedValue = dr["inemailimportcomments"].ToString();

        // Only "imap" selects the IMAP panel; every other stored method, including empty or
        // "default", falls through to POP3.
        string strMethod = dr["inemailmethod"].ToString();
        if (strMethod == "imap")
        {
            radioIMAP.Checked = true;
            radioPOP3.Checked = false;
            pnlPOP3.Style["visibility"] = "hidden";
            pnlIMAP.Style["visibility"] = "visible";
            pnlPOP3.Style["height"] = "0px";
            pnlIMAP.Style["height"] = "0px";
            return;
        }
        radioIMAP.Checked = false;
        radioPOP3.Checked = true;
        pnlPOP3.Style["visibility"] = "visible";
        pnlIMAP.Style["visibility"] = "hidden";
        pnlPOP3.Style["height"] = "0px";
        pnlIMAP.Style["height"] = "0px";
    }

    /// <summary>
    /// On success the page redirects away; a failed save stays on the page with the data still in
    /// the controls.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveSetting())
        {
            NavigateBack();
            return;
        }
        lbMsg.Text = "Failed to Save.";
    }

    /// <summary>
    /// Converts the SSL boxes to the strings "true" or "false", which LoadSettingValue reads back.
    /// It then reloads the site row so the stored method can be checked before writing. Returns
    /// false when the site row no longer exists.
    /// </summary>
    private bool SaveSetting()
    {
        string strPop3SSL = "false";
        if (checkPop3SSL.Checked)
        {
            strPop3SSL = "true";
        }
        string strIMAPSSL = "false";
        if (chkIMAPSSL.Checked)
        {
            strIMAPSSL = "true";
        }
        string strSMTPSSL = "false";
        if (chkSMTPSSL.Checked)
        {
            strSMTPSSL = "true";
        }

        string strSiteId = ViewState["sys_siteid"].ToString();
        DataSet dsSite = UserDA.GetSitesById(strSiteId);
        if (dsSite == null || dsSite.Tables.Count <= 0 || dsSite.Tables[0].Rows.Count <= 0)
        {
            return false;
        }

        DataRow dr = dsSite.Tables[0].Rows[0];
        string strMethod = dr["inemailmethod"].ToString();
        // The radio buttons decide the method only when the stored value is imap, pop3, default or
        // empty. Any other stored method is written back unchanged, whichever radio is ticked.
        if (strMethod == "imap" || strMethod == "pop3" || strMethod == "default" || strMethod == "")
        {
            if (radioIMAP.Checked)
            {
                strMethod = "imap";
            }
            else
            {
                strMethod = "pop3";
            }
        }

        // POP3 and IMAP fields are both saved whatever the chosen method, so switching method
        // keeps the other protocol's values.
        return UserDA.SaveSiteMails(ViewState["sys_siteid"].ToString(), strMethod,
            textPop3Server.Text, textPop3Account.Text, textPop3Pass.Text, textPop3Port.Text, strPop3SSL,
            tbIMAPServer.Text, tbIMAPAccount.Text, tbIMAPPass.Text, tbIMAPPort.Text, strIMAPSSL, tbIMAPMailbox.Text,
            textSMTPServer.Text, textSMTPPort.Text, textSMTPUser.Text, textSMTPEmail.Text, textSMTPPass.Text,
            textSMTPRplyEmail.Text, textSMTPDispName.Text, strSMTPSSL,
            ddImpEmailReq.SelectedValue, ddImpEmailComm.SelectedValue);
    }

    private void NavigateBack()
    {
        Response.Redirect("UGSite.aspx");
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }

    /// <summary>
    /// Shows the popup centred and not following scroll, with the given text; the test handlers use
    /// it to report every result.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbPopMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }

    private string GetSettingVal(string strSetting)
    {
        return SysDA.GetSettingValue(strSetting, Application);
    }

    /// <summary>
    /// Checks for a non-empty server and a numeric port before any connection attempt, and shows
    /// the problem in the popup instead of throwing.
    /// </summary>
    protected void lbTestIncoming_Click(object sender, EventArgs e)
    {
        string strServer = textPop3Server.Text;
        if (strServer == "")
        {
            ShowMsg("POP3 Server cannot be empty.");
            return;
        }

        int nPort = 110;
        string strPort = textPop3Port.Text;
        if (!LayUtil.IsNumeric(strPort))
        {
            ShowMsg("Port should be a number. Normally it is 110 or 995 for SSL connection.");
            return;
        }
        nPort = int.Parse(strPort);

        string strUser = textPop3Account.Text;
        string strPass = textPop3Pass.Text;
        bool bSSL = checkPop3SSL.Checked;

        string strResult = TestReceiveEmail(strServer, nPort, strUser, strPass, bSSL);
        ShowMsg(strResult);
    }

    protected void lbTestIMAP_Click(object sender, EventArgs e)
    {
        string strServer = tbIMAPServer.Text;
        if (strServer == "")
        {
            ShowMsg("IMAP Server cannot be empty.");
            return;
        }

        // Same checks as the POP3 test. An empty mailbox name falls back to "Inbox" for the test
        // only; the stored field stays empty.
        int nPort = 993;
        string strPort = tbIMAPPort.Text;
        if (!LayUtil.IsNumeric(strPort))
        {
            ShowMsg("Port should be a number. Normally it is 110 or 995 for SSL connection.");
            return;
        }
        nPort = int.Parse(strPort);

        string strUser = tbIMAPAccount.Text;
        string strPass = tbIMAPPass.Text;
        bool bSSL = chkIMAPSSL.Checked;
        string strMailbox = tbIMAPMailbox.Text;
        if (strMailbox == "")
        {
            strMailbox = "Inbox";
        }

        string strResult = TestReceiveEmailIMAP(strServer, nPort, strUser, strPass, bSSL, strMailbox);
        ShowMsg(strResult);
    }

    /// <summary>
    /// Runs two stages, connect and then authenticate. Each known OpenPOP exception maps to its own
    /// message and anything else to a generic message for that stage. Success is reported only when
    /// both stages throw nothing.
    /// </summary>
    private string TestReceiveEmail(string strServer, int nPort, string strUser, string strPass, bool bSSL)
    {
        OpenPOP.POP3.POPClient popClient = new OpenPOP.POP3.POPClient();
        popClient.Disconnect();
        try
        {
            popClient.Connect(strServer, nPort, bSSL);
        }
        catch (OpenPOP.POP3.PopServerNotFoundException)
        {
            return "Pop3 Server was not found.";
        }
        catch (OpenPOP.POP3.PopServerNotAvailableException)
        {
            return "Pop3 Server was not available.";
        }
        catch (Exception)
        {
            return "Pop3 Server Connect Exception.";
        }

        try
        {
            popClient.Authenticate(strUser, strPass);
        }
        catch (OpenPOP.POP3.InvalidLoginException)
        {
            return "Wrong Account.";
        }
        catch (OpenPOP.POP3.PopServerLockException)
        {
            return "Mailbox is locked.";
        }
        catch (OpenPOP.POP3.InvalidPasswordException)
        {
            return "Wrong password.";
        }
        catch (Exception)
        {
            return "Pop3 Server Authenticate Failed.";
        }

        return "Successfully connected to the email account.";
    }

    /// <summary>
    /// Runs three stages: connect, log in, then select the mailbox and search it. Any exception in
    /// a stage gives that stage's failure message.
    /// </summary>
    private string TestReceiveEmailIMAP(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox)
    {
        ActiveUp.Net.Mail.Imap4Client imapClient = new ActiveUp.Net.Mail.Imap4Client();

        string strConnect;
        try
        {
            strConnect = "";
            if (bSSL)
            {
                strConnect = imapClient.ConnectSsl(strServer, nPort);
            }
            else
            {
                strConnect = imapClient.Connect(strServer, nPort);
            }
            // The case-insensitive check accepts a greeting that starts with "ok" or "* ok"; any
            // other reply counts as a failed connection.
            if (!strConnect.ToLower().StartsWith("ok") && !strConnect.ToLower().StartsWith("* ok"))
            {
                return "Cannot connect to IMAP server.";
            }
        }
        catch (Exception)
        {
            return "Cannot connect to IMAP server.";
        }

        string strLogin;
        try
        {
            // Login succeeds only when the lower-cased reply contains "success".
            strLogin = imapClient.Login(strUser, strPass).ToLower();
            if (!strLogin.Contains("success"))
            {
                return "Authenticate Failed.";
            }
        }
        catch (Exception)
        {
            return "Authenticate Failed.";
        }

        ActiveUp.Net.Mail.Mailbox mailbox;
        ActiveUp.Net.Mail.MessageCollection messages;
        try
        {
            mailbox = imapClient.SelectMailbox(strIMAPMailbox);
            // Searching ALL proves the mailbox can actually be read; a null collection is treated
            // as failure.
            messages = mailbox.SearchParse("ALL");
            if (messages == null)
            {
                return "Cannot connect to Mailbox.";
            }
        }
        catch (Exception)
        {
            return "Cannot connect to Mailbox.";
        }

        return "Successfully connected to the email account.";
    }

    /// <summary>
    /// Needs a recipient, a server and a numeric port. It hides the send dialog before the result
    /// popup appears, then sends a fixed subject and body with the SMTP values as typed, saved or
    /// not.
    /// </summary>
    protected void btnTestSend_Click(object sender, ImageClickEventArgs e)
    {
        string strTo = tbToEmail.Text;
        if (strTo == "")
        {
            ShowMsg("Send to email cannot be empty.");
            return;
        }

        string strServer = textSMTPServer.Text;
        if (strServer == "")
        {
            ShowMsg("SMTP Server cannot be empty.");
            return;
        }

        int nPort = 25;
        string strPort = textSMTPPort.Text;
        if (!LayUtil.IsNumeric(strPort))
        {
            ShowMsg("Port should be a number. Normally it is 110 or 995 for SSL connection.");
            return;
        }
        nPort = int.Parse(strPort);

        string strUser = textSMTPUser.Text;
        string strPass = textSMTPPass.Text;
        bool bSSL = chkSMTPSSL.Checked;
        string strFromMail = textSMTPEmail.Text;
        string strReplyTo = textSMTPRplyEmail.Text;
        string strFromName = textSMTPDispName.Text;

        dialogSendEmail.WindowState = DialogWindowState.Hidden;

        string strResult = TestSendMail(strFromMail, strFromName, strTo, "Test email from Renralio ServiceDesk", "This is to test the SMTP Server", strServer, nPort, bSSL, strReplyTo, strUser, strPass);
        ShowMsg(strResult);
    }

    /// <summary>
    /// Builds the client, message and recipients, then sends, turning each failure into a message
    /// string instead of throwing. Returns at the first problem found.
    /// </summary>
    private string TestSendMail(string strFromMail, string strFromName, string strTo, string strSubject, string strBody, string strServer, int nPort, bool bSSL, string strReplyTo, string strUser, string strPass)
    {
        SmtpClient smtpClient = null;
        try
        {
            smtpClient = new SmtpClient(strServer, nPort);
        }
        catch (ArgumentOutOfRangeException)
        {
            return "SMTP Server was not available.";
        }
        catch (Exception)
        {
            return "SMTP Server connection exception. ";
        }

        smtpClient.EnableSsl = bSSL;
        // A non-empty user name sends explicit credentials with the password; an empty one falls
        // back to the process's default credentials.
        if (strUser != "")
        {
            smtpClient.UseDefaultCredentials = false;
            smtpClient.Credentials = new NetworkCredential(strUser, strPass);
        }
        else
        {
            smtpClient.UseDefaultCredentials = true;
        }

        MailMessage message;
        MailAddress fromAddress;
        try
        {
            fromAddress = new MailAddress(strFromMail, strFromName);
            message = new MailMessage();
            message.From = fromAddress;

            // Recipients are split on ';', trimmed, and blank entries skipped. Two addresses with
            // an empty entry between them yield two recipients. The first invalid address returns
            // the recipient message before any later ones are checked.
            string[] arrTo = strTo.Split(new char[] { ';' });
            foreach (string strItem in arrTo)
            {
                string strAddr = strItem.Trim();
                if (strAddr != "")
                {
                    try
                    {
                        MailAddress toAddress = new MailAddress(strAddr);
                        message.To.Add(toAddress);
                    }
                    catch (Exception)
                    {
                        return "One of the email addresses we're sending to is not correct.";
                    }
                }
            }

            if (strReplyTo != "")
            {
                MailAddress replyAddress = new MailAddress(strReplyTo);
                message.ReplyTo = replyAddress;
            }
        }
        catch (ArgumentNullException)
        {
            return "Bad Email Address Format.";
        }
        catch (ArgumentException)
        {
            return "Bad Email Address Format.";
        }
        catch (FormatException)
        {
            return "Bad Email Address Format.";
        }

        // The body is sent as HTML.
        message.IsBodyHtml = true;
        message.Body = strBody;
        message.Subject = strSubject;

        // Every send failure is reported as its exception type plus message.
        // SmtpFailedRecipientsException derives from SmtpException, so it must be caught before
        // it, and Exception last.
        try
        {
            smtpClient.Send(message);
            return "Successfully sent out the email.";
        }
        catch (ArgumentNullException ex)
        {
            return "ArgumentNullException: " + ex.Message;
        }
        catch (ArgumentOutOfRangeException ex)
        {
            return "ArgumentOutOfRangeException: " + ex.Message;
        }
        catch (ObjectDisposedException ex)
        {
            return "ObjectDisposedException: " + ex.Message;
        }
        catch (InvalidOperationException ex)
        {
            return "InvalidOperationException: " + ex.Message;
        }
        catch (SmtpFailedRecipientsException ex)
        {
            return "SmtpFailedRecipientsException: " + ex.Message;
        }
        catch (SmtpException ex)
        {
            return "SmtpException: " + ex.Message;
        }
        catch (Exception ex)
        {
            return "Exception: " + ex.Message;
        }
    }

    /// <summary>
    /// Both radio buttons share IncomingOption, so the panels follow whichever one ended up
    /// checked.
    /// </summary>
    protected void radioPOP3_CheckedChanged(object sender, EventArgs e)
    {
        IncomingOption();
    }

    protected void radioIMAP_CheckedChanged(object sender, EventArgs e)
    {
        IncomingOption();
    }

    /// <summary>
    /// Only changes visibility and leaves the panel heights set by LoadSettingValue as they are.
    /// </summary>
    private void IncomingOption()
    {
        if (radioPOP3.Checked)
        {
            pnlPOP3.Style["visibility"] = "visible";
            pnlIMAP.Style["visibility"] = "hidden";
            return;
        }
        pnlPOP3.Style["visibility"] = "hidden";
        pnlIMAP.Style["visibility"] = "visible";
    }
}
