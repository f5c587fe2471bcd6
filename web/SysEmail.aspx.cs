/*
 * An admin page that loads, edits and saves the application's incoming (POP3 or IMAP) and outgoing
 * (SMTP) email settings, and lets the administrator test each connection. On the first request it
 * reloads the global settings into Application, builds the controls, then copies each stored
 * setting into its control. On postback it only puts the typed passwords back into the password
 * inputs. Saving writes every control to its setting key through SysDA and then reloads the
 * globals. Each test button checks the server and port text, calls a private test method that
 * returns a message for the user, and shows that message through ShowMsg.
 */
using System;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.ListControls;
using OpenPOP.POP3;
public partial class SysEmail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin login check runs on every request, postback or not, before any settings are
        // read or changed.
        LayUtil.CheckLoginAdmin(Session, Response);
        // The order matters on the first request: globals must be in Application before InitCtrl
        // reads the terms and settings, and InitCtrl must add the drop-down items before
        // LoadSettingValue sets SelectedValue.
        if (!IsPostBack)
        {
            AppDA aD = new AppDA();
            aD.LoadGlobalFrmDB(Application);
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // Each password text is copied into the Value attribute so the input shows the entered
            // password again after the round trip.
            textPop3Pass.Attributes.Add("Value", textPop3Pass.Text);
            textSMTPPass.Attributes.Add("Value", textSMTPPass.Text);
            tbIMAPPass.Attributes.Add("Value", tbIMAPPass.Text);
        }
    }

    /// <summary>
    /// Builds the labels, the on/off drop-downs, the protocol radios and panels, and the hidden
    /// dialogs. It runs only on the first request.
    /// </summary>
    private void InitCtrl()
    {
        // The label uses the configured term, so with apprequestterm set to "Ticket" it reads
        // "Auto Import Email Tickets".
        lbImpEmailReq.Text = "Auto Import Email " + Application["apprequestterm"] + "s";
        SetDropDownOnOff(ddImpEmailReq);
        lbImpEmailComm.Text = "Auto Import Email " + Application["appcommentterm"] + "s";
        SetDropDownOnOff(ddImpEmailComm);
      

        
        hlPendingInEMails.NavigateUrl = "UserEmailPending.aspx?sys_siteid=def";

        // Only the exact value "imap" selects the IMAP branch; any other stored value, including
        // an empty one, shows the POP3 controls.
        string strInMailMethod = SysDA.GetSettingValue("inemailmethod", Application);
        if (strInMailMethod == "imap")
        {
            radioIMAP.Checked = true;
            radioPOP3.Checked = false;

            Label17.Visible = false;
            Label5.Visible = true;

            pnlIMAP.Visible = true;
            pnlPOP3.Visible = false;

            // Both panels get a zero height in both branches; only their Visible flags differ.
            pnlPOP3.Style["height"] = "0px";
            pnlIMAP.Style["height"] = "0px";
        }
        else
        {
            radioIMAP.Checked = false;
            radioPOP3.Checked = true;

            Label17.Visible = true;
            Label5.Visible = false;

            pnlIMAP.Visible = false;
            pnlPOP3.Visible = true;

            pnlPOP3.Style["height"] = "0px";
            pnlIMAP.Style["height"] = "0px";
        }
        // Both dialogs start hidden; ShowMsg later opens dialogMsg to show a result.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LayUtil.SetFont(form1, Application);
    }
    /// <summary>
    /// Adds "Off" and "On" items whose values are the strings "false" and "true". These are the
    /// same strings stored under the import settings, so LoadSettingValue and SaveSetting can pass
    /// them through unchanged.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new DropDownItem("On", "true");
        dd.Items.Add(item);
    }
    /// <summary>
    /// Copies each stored setting into its control, reading one SysDA key for each field. The
    /// incoming POP3 and IMAP fields and the SMTP fields are all filled, whichever protocol is
    /// selected.
    /// </summary>
    private void LoadSettingValue()
    {
        textPop3Server.Text = SysDA.GetSettingValue("inemailpopserver", Application);
        textPop3Port.Text = SysDA.GetSettingValue("inemailpopport", Application);
        textPop3Account.Text = SysDA.GetSettingValue("inemailpopusr", Application);
        // Passwords are placed in the Value attribute instead of Text, the same way Page_Load
        // restores them on postback.
        textPop3Pass.Attributes.Add("Value", SysDA.GetSettingValue("inemailpoppwd", Application));
        // Only the exact string "true" checks the box; an empty or any other value leaves it
        // unchecked.
        if (SysDA.GetSettingValue("inemailpopssl", Application) == "true") checkPop3SSL.Checked = true;
        else checkPop3SSL.Checked = false;

        tbIMAPServer.Text = SysDA.GetSettingValue("inemailimapserver", Application);
        tbIMAPPort.Text = SysDA.GetSettingValue("inemailimapport", Application);
        tbIMAPAccount.Text = SysDA.GetSettingValue("inemailimapusr", Application);
        tbIMAPPass.Attributes.Add("Value", SysDA.GetSettingValue("inemailimappwd", Application));
        if (SysDA.GetSettingValue("inemailimapssl", Application) == "true") chkIMAPSSL.Checked = true;
        else chkIMAPSSL.Checked = false;
        tbIMAPMailbox.Text = SysDA.GetSettingValue("inemailimapmailbox", Application);

        textSMTPServer.Text = SysDA.GetSettingValue("outemailsmtpserver", Application);
        textSMTPPort.Text = SysDA.GetSettingValue("outemailsmtpport", Application);
        textSMTPUser.Text = SysDA.GetSettingValue("outemailsmtpuser", Application);
        textSMTPPass.Attributes.Add("Value", SysDA.GetSettingValue("outemailsmtppass", Application));
        textSMTPEmail.Text = SysDA.GetSettingValue("outemailaddr", Application);
        textSMTPRplyEmail.Text = SysDA.GetSettingValue("outemailrpladdr", Application);
        textSMTPDispName.Text = SysDA.GetSettingValue("outemaildispname", Application);
        if (SysDA.GetSettingValue("outemailssl", Application) == "true") chkSMTPSSL.Checked = true;
        else chkSMTPSSL.Checked = false;

        // A stored value that is neither "false" nor "true" has no matching item among those added
        // by SetDropDownOnOff.
        ddImpEmailReq.SelectedValue = SysDA.GetSettingValue("inemailimportrequests", Application);
        ddImpEmailComm.SelectedValue = SysDA.GetSettingValue("inemailimportcomments", Application);
    }
    /// <summary>
    /// Saves the form, then reloads the globals into Application so later reads see the new values.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR aBR = new AppBR();
        aBR.LoadGlobal(Application);
    }
    /// <summary>
    /// Writes every field unconditionally, so both the POP3 and the IMAP settings are saved
    /// whichever radio is selected. Checkboxes are stored as the literal strings "true" and
    /// "false", which LoadSettingValue compares against.
    /// </summary>
    private bool SaveSetting()
    {
        #region TAB for Incoming emails

        SysDA.SaveSettingValue("inemailpopserver", textPop3Server.Text, Application);
        SysDA.SaveSettingValue("inemailpopport", textPop3Port.Text, Application);
        SysDA.SaveSettingValue("inemailpopusr", textPop3Account.Text, Application);
        // The password is taken from the posted Text, which holds whatever the input held when the
        // form was submitted.
        SysDA.SaveSettingValue("inemailpoppwd", textPop3Pass.Text, Application);
        if (checkPop3SSL.Checked) SysDA.SaveSettingValue("inemailpopssl", "true", Application);
        else SysDA.SaveSettingValue("inemailpopssl", "false", Application);

        SysDA.SaveSettingValue("inemailimapserver", tbIMAPServer.Text, Application);
        SysDA.SaveSettingValue("inemailimapport", tbIMAPPort.Text, Application);
        SysDA.SaveSettingValue("inemailimapusr", tbIMAPAccount.Text, Application);
        SysDA.SaveSettingValue("inemailimappwd", tbIMAPPass.Text, Application);
        SysDA.SaveSettingValue("inemailimapmailbox", tbIMAPMailbox.Text, Application);

        if (chkIMAPSSL.Checked) SysDA.SaveSettingValue("inemailimapssl", "true", Application);
        else SysDA.SaveSettingValue("inemailimapssl", "false", Application);

        SysDA.SaveSettingValue("outemailsmtpserver", textSMTPServer.Text, Application);
        SysDA.SaveSettingValue("outemailsmtpport", textSMTPPort.Text, Application);
        SysDA.SaveSettingValue("outemailsmtpuser", textSMTPUser.Text, Application);
        SysDA.SaveSettingValue("outemailsmtppass", textSMTPPass.Text, Application);
        SysDA.SaveSettingValue("outemailaddr", textSMTPEmail.Text, Application);
        SysDA.SaveSettingValue("outemailrpladdr", textSMTPRplyEmail.Text, Application);
        SysDA.SaveSettingValue("outemaildispname", textSMTPDispName.Text, Application);
        if (chkSMTPSSL.Checked) SysDA.SaveSettingValue("outemailssl", "true", Application);
        else SysDA.SaveSettingValue("outemailssl", "false", Application);
        SysDA.SaveSettingValue("inemailimportrequests", ddImpEmailReq.SelectedValue, Application);
        SysDA.SaveSettingValue("inemailimportcomments", ddImpEmailComm.SelectedValue, Application);

        // The method setting is changed only when its current value is "imap", "pop3", "default"
        // or empty. Any other stored value is kept as it is, and the radios do not override it.
        string method = SysDA.GetSettingValue("inemailmethod", Application);
        if (method == "imap" || method == "pop3" || method == "default" || method == "")
        {
            // A checked IMAP radio saves "imap"; anything else saves "pop3".
            if (radioIMAP.Checked) SysDA.SaveSettingValue("inemailmethod", "imap", Application);
            else SysDA.SaveSettingValue("inemailmethod", "pop3", Application);
        }

        #endregion

        lbMsg.Text = "Saved.";
        return true;
    }

    private void NavigateBack()
    {
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }

    /// <summary>
    /// Puts the text in the popup label and opens dialogMsg centered. Every test handler reports
    /// its result or validation error through this method.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbPopMsg.Text = strMsg;
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;
    }

    /// <summary>
    /// Reads one setting by key from the Application-backed store through SysDA.
    /// </summary>
    private string GetSettingVal(string strSetting)
    {
        return SysDA.GetSettingValue(strSetting, Application);
    }

    /// <summary>
    /// Tests POP3 with the values currently typed on the form, not the saved ones. The checks run
    /// in order: empty server, then a non-numeric port; each shows a message and stops before any
    /// connection is tried.
    /// </summary>
    protected void lbTestIncoming_Click(object sender, EventArgs e)
    {
        string strServer = textPop3Server.Text;
        LayUtil.LogInfo(LayUtil.LogType.Info, "POP EMAILNEW", "Start POP Test", DateTime.Now);
        if (strServer == "")
        {
            ShowMsg("POP3 Server cannot be empty.");
            return;
        }
        // The 110 default is always replaced by the parsed port once the numeric check passes.
        int nPort = 110;
        string strPort = textPop3Port.Text;

        // The IsNumeric check comes before int.Parse, so the parse only runs on text that passed
        // it.
        if (!LayUtil.IsNumeric(strPort))
        {
            ShowMsg("Port should be a number. Normally it is 143 or 993 for SSL connection.");
            return;
        }
        nPort = int.Parse(strPort);
        LayUtil.LogInfo(LayUtil.LogType.Info, "POP EMAILNEW", "Port :" + nPort, DateTime.Now);
        string strUser = textPop3Account.Text;
        string strPass = textPop3Pass.Text;
        bool bSSL = checkPop3SSL.Checked;
        LayUtil.LogInfo(LayUtil.LogType.Info, "POP EMAILNEW", "User :" + strUser, DateTime.Now);
        LayUtil.LogInfo(LayUtil.LogType.Info, "POP EMAILNEW", "Server :" + strServer, DateTime.Now);
        string strResult = TestReceiveEmail(strServer, nPort, strUser, strPass, bSSL);
        ShowMsg(strResult);
    }
    /// <summary>
    /// Tests IMAP with the typed values, in the same validate-then-test order as the POP3 handler.
    /// </summary>
    protected void lbTestIMAP_Click(object sender, EventArgs e)
    {
        string strServer = tbIMAPServer.Text;
        LayUtil.LogInfo(LayUtil.LogType.Info, "IMAP EMAILNEW", "Start IMAP Test", DateTime.Now);
        if (strServer == "")
        {
            ShowMsg("IMAP Server cannot be empty.");
            LayUtil.LogInfo(LayUtil.LogType.Info, "IMAP EMAILNEW", "IMAP Server cannot be empty.", DateTime.Now);
            return;
        }
        int nPort = 993;
        string strPort = tbIMAPPort.Text;
        LayUtil.LogInfo(LayUtil.LogType.Info, "IMAP EMAILNEW PORT", strPort, DateTime.Now);
        if (!LayUtil.IsNumeric(strPort))
        {
            ShowMsg("Port should be a number. Normally it is 110 or 995 for SSL connection.");
            LayUtil.LogInfo(LayUtil.LogType.Error, "IMAP EMAILNEW PORT", strPort, DateTime.Now);
            return;
        }
        nPort = int.Parse(strPort);

        string strUser = tbIMAPAccount.Text;
        string strPass = tbIMAPPass.Text;
        bool bSSL = chkIMAPSSL.Checked;
        string strIMAPMailbox = tbIMAPMailbox.Text;
        // An empty mailbox field becomes "Testing" for this test only; the setting itself is not
        // changed.
        if (strIMAPMailbox == "") strIMAPMailbox = "Testing";
        LayUtil.LogInfo(LayUtil.LogType.Info, "IMAP EMAILNEW Mailbox", strIMAPMailbox, DateTime.Now);
        string strResult = TestReceiveEmailIMAP(strServer, nPort, strUser, strPass, bSSL, strIMAPMailbox);
        ShowMsg(strResult);
    }


    /// <summary>
    /// Runs two stages, connect and then authenticate, and returns at the first failure. Each
    /// library exception type maps to its own message and is logged with its full text; any other
    /// exception falls through to the generic catch for that stage.
    /// </summary>
    private string TestReceiveEmail(string strServer, int nPort, string strUser, string strPass, bool bSSL)
    {
        OpenPOP.POP3.POPClient pop3 = new OpenPOP.POP3.POPClient();
        pop3.Disconnect();

        try
        {
            pop3.Connect(strServer, nPort, bSSL);
        }
        catch (OpenPOP.POP3.PopServerNotFoundException Exc)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "POP EMAILNEW", Exc.ToString(), DateTime.Now);
            return "Pop3 Server was not found.";
        }
        catch (OpenPOP.POP3.PopServerNotAvailableException Exc1)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "POP EMAILNEW", Exc1.ToString(), DateTime.Now);
            return "Pop3 Server was not available.";
        }
        catch (Exception Exc2)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "POP EMAILNEW", Exc2.ToString(), DateTime.Now);
            return "Pop3 Server Connect Exception.";
        }
        // Authentication is tried only after the connect stage returned without an exception.
        try
        {
            pop3.Authenticate(strUser, strPass);
        }
        catch (OpenPOP.POP3.InvalidLoginException Exc)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "POP EMAILNEW", Exc.ToString(), DateTime.Now);
            return "Wrong Account.";
        }
        catch (OpenPOP.POP3.PopServerLockException Exc1)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "POP EMAILNEW", Exc1.ToString(), DateTime.Now);
            return "Mailbox is locked.";
        }
        catch (InvalidPasswordException Exc2)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "POP EMAILNEW", Exc2.ToString(), DateTime.Now);
            return "Wrong password.";
        }
        catch (Exception Exc3)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "POP EMAILNEW", Exc3.ToString(), DateTime.Now);
            return "Pop3 Server Authenticate Failed.";
        }

        return "Successfully connected to the email account.";
    }

    private string TestReceiveEmailIMAPExchnge(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox)
    {
        
        var service = new Microsoft.Exchange.WebServices.Data.ExchangeService();
        service.Credentials = new System.Net.NetworkCredential(strUser, strPass, "garvivia");
        try
        {
            service.AutodiscoverUrl(strUser, SslRedirectionCallback);
        }
        catch (System.Exception)
        { }
        return "Successfully connected to the email account.";
    }

    private bool SslRedirectionCallback(string serviceUrl)
    {
        // Return true if the URL is an HTTPS URL.
        return serviceUrl.ToLower().StartsWith("https://");
    }

    /// <summary>
    /// Runs three stages: connect, log in, then select the mailbox and search it. Each stage
    /// returns its own message on a failed response or on any exception, and logs the exception
    /// text.
    /// </summary>
    private string TestReceiveEmailIMAP(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox)
    {

        ActiveUp.Net.Mail.Imap4Client imap = new ActiveUp.Net.Mail.Imap4Client();
        LayUtil.LogInfo(LayUtil.LogType.Info, "IMAP EMAILNEW server", strServer, DateTime.Now);
        string strResp;
        try
        {
            strResp = "";
            // With SSL the handshake uses the server name and TLS 1.2; without it a plain
            // connection is opened on the same port.
            if (bSSL) strResp = imap.ConnectSsl(strServer, nPort, new ActiveUp.Net.Security.SslHandShake(strServer, System.Security.Authentication.SslProtocols.Tls12));
            else strResp = imap.Connect(strServer, nPort);
            LayUtil.LogInfo(LayUtil.LogType.Info, "IMAP EMAILNEW server Response : ", strResp, DateTime.Now);
            // The greeting is matched case-insensitively as a prefix, so "* OK ready" passes and
            // "* BYE" fails.
            if (!strResp.ToLower().StartsWith("ok") && !strResp.ToLower().StartsWith("* ok")) return "Cannot connect to IMAP server.";
        }
        catch (Exception Exc)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "IMAP EMAILNEW server Response : ", Exc.ToString(), DateTime.Now);
            return "Cannot connect to IMAP server.";
        }
        string strRespLogin;
        try
        {
            // The login reply is lower-cased and passes if "success" or "ok" appears anywhere in
            // it, for example "a001 ok logged in".
            strRespLogin = imap.Login(strUser, strPass).ToLower();
            LayUtil.LogInfo(LayUtil.LogType.Info, "IMAP EMAILNEW server Response : ", strRespLogin, DateTime.Now);
            if (!strRespLogin.Contains("success") && !strRespLogin.Contains("ok")) return "Authenticate Failed.";
        }
        catch (Exception Exc)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "IMAP EMAILNEW server Response : ", Exc.ToString(), DateTime.Now);
            return "Authenticate Failed.";
        }

        ActiveUp.Net.Mail.Mailbox mb;
        ActiveUp.Net.Mail.MessageCollection msgs;
        try
        {
            // Selecting the mailbox and searching ALL shows the mailbox can be opened and read. A
            // null result counts as failure just like an exception.
            mb = imap.SelectMailbox(strIMAPMailbox);
            msgs = mb.SearchParse("ALL");

            if (msgs == null) return "Cannot connect to Mailbox.";
        }
        catch (Exception Exc)
        {
            LayUtil.LogInfo(LayUtil.LogType.Error, "IMAP EMAILNEW server Response : ", Exc.ToString(), DateTime.Now);
            return "Cannot connect to Mailbox.";
        }
        return "Successfully connected to the email account.";
    }
    /// <summary>
    /// Sends a fixed test message with the current form values. The checks run in order: recipient,
    /// server, then port, and each failure stops before any send.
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
        // The send dialog is hidden before sending, so only the result dialog is open afterwards.
        dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        string strResult = TestSendMail(strFromMail, strFromName, strTo, "Test email from Renralio ServiceDesk",
            "This is to test the SMTP Server", strServer, nPort, bSSL, strReplyTo, strUser, strPass);
        ShowMsg(strResult);
    }

    /// <summary>
    /// Builds the client, then the message, then sends it. Each stage turns its exceptions into a
    /// message string instead of throwing, so the caller only ever shows text.
    /// </summary>
    private string TestSendMail(string strFromMail, string strFromName, string strTo, string strSubject, string strBody, string strServer, int nPort, bool bSSL, string strReplyTo, string strUser, string strPass)
    {
        SmtpClient SMTP;
        try
        {
            // Constructor argument errors are reported here, before any message is built.
            SMTP = new SmtpClient(strServer, nPort);
        }
        catch (ArgumentOutOfRangeException)
        {
            return "SMTP Server was not available.";
        }
        catch (Exception)
        {
            return "SMTP Server connection exception. ";
        }
        SMTP.EnableSsl = bSSL;
        // With a blank user name the client sends without credentials, as the service does.
        // Otherwise it uses the typed user and password, and the password may be empty.
        if (strUser != "")
        {
            SMTP.UseDefaultCredentials = false;
            SMTP.Credentials = new System.Net.NetworkCredential(strUser, strPass);
        }
        MailMessage newMail;
        try
        {
            // The sender comes from the configured address and display name. A null, empty or
            // malformed address throws, and the catches below turn that into "Bad Email Address
            // Format."
            System.Net.Mail.MailAddress frmMail = new System.Net.Mail.MailAddress(strFromMail, strFromName);
            newMail = new MailMessage();
            newMail.From = frmMail;
            string[] AryEmail = strTo.Split(';');
            foreach (string eaEmail in AryEmail)
            {
                string strEmail = eaEmail.Trim();
                if (strEmail != "")
                {
                    try
                    {
                        System.Net.Mail.MailAddress toMail = new System.Net.Mail.MailAddress(strEmail);
                        newMail.To.Add(toMail);
                    }
                    catch (Exception)
                    {
                        return "One of the email addresses we're sending to is not correct.";
                    }
                }
            }
            // Reply-To is set only when the field is not empty; a malformed value is caught by the
            // format catches below.
            if (strReplyTo != "")
            {
                System.Net.Mail.MailAddress replytoMail = new System.Net.Mail.MailAddress(strReplyTo);
                newMail.ReplyTo = replytoMail;
            }
        }
        catch (ArgumentNullException )
        {
            return "Bad Email Address Format.";
        }
        catch (ArgumentException)
        {
            return "Bad Email Address Format.";
        }
        catch (System.FormatException)
        {
            return "Bad Email Address Format.";
        }

        // The body is sent as HTML.
        newMail.IsBodyHtml = true;
        newMail.Body = strBody;
        newMail.Subject = strSubject;
        try
        {
            // SmtpFailedRecipientsException derives from SmtpException, so it has to be caught
            // before SmtpException to be reported under its own name. The final Exception catch
            // takes anything else.
            SMTP.Send(newMail);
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
    /// Both radios route to IncomingOption, which reads the radio states directly.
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
    /// Shows the panel and label for the selected protocol. It also reloads that protocol's saved
    /// password from the settings, so a typed but unsaved password in the shown panel is replaced
    /// by the stored one.
    /// </summary>
    private void IncomingOption()
    {
        if (radioPOP3.Checked)
        {
           
            pnlPOP3.Visible = true;
            pnlIMAP.Visible = false;
            Label17.Visible = true;
            Label5.Visible = false;
            textPop3Pass.Attributes.Add("Value", SysDA.GetSettingValue("inemailpoppwd", Application));
        }
        else
        {
            pnlPOP3.Visible = false;
            pnlIMAP.Visible = true;
            Label17.Visible = false;
            Label5.Visible = true;
            tbIMAPPass.Attributes.Add("Value", SysDA.GetSettingValue("inemailimappwd", Application));
        }
    }
}
