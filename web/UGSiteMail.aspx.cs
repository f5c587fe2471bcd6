/*
 * Lets an administrator view and edit one site's incoming mail settings (POP3 or IMAP) and
 * outgoing SMTP settings, with the site taken from the sys_siteid query value and kept in
 * ViewState. On the first request the controls are built and then filled from the site's row in
 * UserDA.GetSitesById. On postbacks the password boxes get their typed text back. Saving writes
 * every field through UserDA.SaveSiteMails and returns to UGSite.aspx. The test links try the
 * current, unsaved form values against the real servers and show the outcome in dialogMsg, and the
 * POP3/IMAP radio buttons switch which panel is visible.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.GridControls;
using System.Net.Mail;
using OpenPOP.POP3;
using ActiveUp.Net.Mail;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.LayoutControls;

public partial class UGSiteMail : System.Web.UI.Page
{
    #region "Page"
    /// <summary>
    /// Checks the administrator login before anything else. On the first request InitCtrl must run
    /// before LoadSettingValue, because LoadSettingValue reads the site id from ViewState and
    /// selects values in the drop-downs that InitCtrl fills.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // When we TestEmail, these password boxes will be emptied, this fixes it.
            textPop3Pass.Attributes.Add("Value", textPop3Pass.Text);
            // The posted text is copied into the Value attribute so that each password box renders
            // with the same text again after any postback, including saves that fail.
            textSMTPPass.Attributes.Add("Value", textSMTPPass.Text);
            tbIMAPPass.Attributes.Add("Value", tbIMAPPass.Text);
        }
    }
    private void InitCtrl()
    {
        // SaveSetting and LoadSettingValue read the site id back from ViewState. An empty id ends
        // the response here, so nothing else on the page is set up.
        ViewState["sys_siteid"] = LayUtil.GetQueryString(Request, "sys_siteid");
        if (ViewState["sys_siteid"].ToString() == "")
        {
            Response.End();
            return;
        }


        lbImpEmailReq.Text = "Auto Import Email " + Application["apprequestterm"] + "s";
        // Each import drop-down gets Inherited (empty value) first and then Off ("false") and On
        // ("true"). These three values are what LoadSettingValue selects from the stored column.
        DropDownItem ddi = new DropDownItem("Inherited", "");
        ddImpEmailReq.Items.Add(ddi);
        SetDropDownOnOff(ddImpEmailReq);

        lbImpEmailComm.Text = "Auto Import Email " + Application["appcommentterm"] + "s";
        ddi = new DropDownItem("Inherited", "");
        ddImpEmailComm.Items.Add(ddi);
        SetDropDownOnOff(ddImpEmailComm);


        hlPendingEMails.NavigateUrl = "SysPendingOutEmails.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());
        hlPendingInEMails.NavigateUrl = "UserEmailPending.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());

        lbTTL.Text = "Email settings for " + Application["appsiteterm"] + " '" + Server.HtmlEncode(ViewState["sys_siteid"].ToString()) + "'";

        // Links to the CDO variant of this page for the same site.
        hlCDO.NavigateUrl = "UGSiteMailCDO.aspx?sys_siteid=" + ViewState["sys_siteid"].ToString();

        // Both dialogs start hidden; ShowMsg makes dialogMsg visible again when a test or check
        // needs to report something.
        dialogMsg.WindowState = DialogWindowState.Hidden;

        dialogSendEmail.WindowState = DialogWindowState.Hidden;
        LayUtil.SetFont(form1, this.Application);
    }
    /// <summary>
    /// Appends Off and On after any items the drop-down already holds, so an item added earlier
    /// stays first.
    /// </summary>
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem ddi = new DropDownItem("Off", "false");
        dd.Items.Add(ddi);

        ddi = new DropDownItem("On", "true");
        dd.Items.Add(ddi);
    }

    /// <summary>
    /// If the site has no row, the method returns with every control left empty rather than
    /// reporting an error.
    /// </summary>
    private void LoadSettingValue()
    {
        string strSiteId = ViewState["sys_siteid"].ToString();

        DataSet ds = UserDA.GetSitesById(strSiteId);

        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return;
        }

        DataRow dr = ds.Tables[0].Rows[0];

        textPop3Server.Text = dr["inemailpopserver"].ToString();
        textPop3Port.Text = dr["inemailpopport"].ToString();
        textPop3Account.Text = dr["inemailpopusr"].ToString();
        // Password boxes are filled through their Value attribute rather than Text, in the same
        // way Page_Load restores them on postback.
        textPop3Pass.Attributes.Add("Value", dr["inemailpoppwd"].ToString());
        // Only the exact lowercase string "true" checks the box; NULL, "false" or any other text
        // leaves it unchecked. The IMAP and SMTP SSL flags follow the same rule.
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

        // site import options
        ddImpEmailReq.SelectedValue = dr["inemailimportrequests"].ToString();
        ddImpEmailComm.SelectedValue = dr["inemailimportcomments"].ToString();

        string strMethod = dr["inemailmethod"].ToString();

        // Only the stored value "imap" selects IMAP. Every other value, including NULL or empty,
        // shows the POP3 panel with its radio button checked.
        if (strMethod == "imap")
        {
            radioIMAP.Checked = true;
            radioPOP3.Checked = false;
            pnlPOP3.Style["visibility"] = "hidden";
            pnlIMAP.Style["visibility"] = "visible";
            pnlPOP3.Style["height"] = "0px";
            pnlIMAP.Style["height"] = "0px";
        }
        else
        {
            // including NULL
            radioIMAP.Checked = false;
            radioPOP3.Checked = true;
            pnlPOP3.Style["visibility"] = "visible";
            pnlIMAP.Style["visibility"] = "hidden";
            pnlPOP3.Style["height"] = "0px";
            pnlIMAP.Style["height"] = "0px";
        }
    }

    /// <summary>
    /// A successful save redirects to the site list. A failed save stays on the page and shows the
    /// message.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        if (SaveSetting())
        {
            NavigateBack();
        }
        else
        {
            lbMsg.Text = "Failed to Save.";
        }
    }
    /// <summary>
    /// Checkbox states are turned into the strings "true" and "false", the same strings
    /// LoadSettingValue tests for.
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

        string strSmtpSSL = "false";
        if (chkSMTPSSL.Checked)
        {
            strSmtpSSL = "true";
        }

        string strSiteId = ViewState["sys_siteid"].ToString();

        // The site row is read again to get the stored method. If the row is missing, the method
        // returns false and nothing is saved.
        DataSet ds = UserDA.GetSitesById(strSiteId);

        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
        {
            return false;
        }

        DataRow dr = ds.Tables[0].Rows[0];
        string method = dr["inemailmethod"].ToString();
        // The radio choice replaces the stored method only when that method is imap, pop3, default
        // or empty; any other stored method is written back unchanged. For example, a stored
        // "default" with the IMAP radio checked saves "imap".
        if (method == "imap" || method == "pop3" || method == "default" || method == "")
        {
            if (radioIMAP.Checked)
            {
                method = "imap";
            }
            else
            {
                method = "pop3";
            }
        }
        // Text values are passed untrimmed. Argument order must match SaveSiteMails' parameter
        // list, where the SMTP sender address comes before the SMTP password.
        return UserDA.SaveSiteMails(ViewState["sys_siteid"].ToString(),
          method,
          textPop3Server.Text,
          textPop3Account.Text,
          textPop3Pass.Text,
          textPop3Port.Text,
          strPop3SSL,
          tbIMAPServer.Text,
          tbIMAPAccount.Text,
          tbIMAPPass.Text,
          tbIMAPPort.Text,
          strIMAPSSL,
          tbIMAPMailbox.Text,
          textSMTPServer.Text,
          textSMTPPort.Text,
          textSMTPUser.Text,
          textSMTPEmail.Text,
          textSMTPPass.Text,
          textSMTPRplyEmail.Text,
          textSMTPDispName.Text,
          strSmtpSSL,
          ddImpEmailReq.SelectedValue,
          ddImpEmailComm.SelectedValue);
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
    /// Puts the text in the popup label and shows dialogMsg centred, without following the page as
    /// it scrolls.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        lbPopMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Center;
    }

    /// <summary>
    /// Reads a named application setting through SysDA.GetSettingValue with this page's Application
    /// state.
    /// </summary>
    private string GetSettingVal(string strSetting)
    {
        return SysDA.GetSettingValue(strSetting, this.Application);
    }

    /// <summary>
    /// Tests the values currently typed in the form, not the saved ones. The server must be
    /// non-empty and the port numeric before any connection is tried; for example, "995" becomes
    /// port 995, while "abc" stops with a message.
    /// </summary>
    protected void lbTestIncoming_Click(object sender, EventArgs e)
    {
        // test the incoming mail settings.
        string strPop3Server = textPop3Server.Text;
        if (strPop3Server == "")
        {
            ShowMsg("POP3 Server cannot be empty.");
            return;
        }

        int nPort = 110;
        string strPop3Port = textPop3Port.Text;
        if (!LayUtil.IsNumeric(strPop3Port))
        {
            ShowMsg("Port should be a number. Normally it is 110 or 995 for SSL connection.");
            return;
        }
        else
        {
            nPort = int.Parse(strPop3Port);
        }

        string strPop3Account = textPop3Account.Text;
        string strPop3Password = textPop3Pass.Text;
        bool chkSSL = checkPop3SSL.Checked;

        string strTest = TestReceiveEmail(strPop3Server,
          nPort,
          strPop3Account,
          strPop3Password,
          chkSSL);

        ShowMsg(strTest);
        return;
    }
    /// <summary>
    /// Checks the IMAP server and port in the same way as the POP3 test and uses "Inbox" when no
    /// mailbox is typed.
    /// </summary>
    protected void lbTestIMAP_Click(object sender, EventArgs e)
    {
        // test the incoming mail settings.
        string strIMAPServer = tbIMAPServer.Text;
        if (strIMAPServer == "")
        {
            ShowMsg("IMAP Server cannot be empty.");
            return;
        }

        int nPort = 993;
        string strIMAPPort = tbIMAPPort.Text;
        if (!LayUtil.IsNumeric(strIMAPPort))
        {
            ShowMsg("Port should be a number. Normally it is 110 or 995 for SSL connection.");
            return;
        }
        else
        {
            nPort = int.Parse(strIMAPPort);
        }

        string strIMAPAccount = tbIMAPAccount.Text;
        string strIMAPPassword = tbIMAPPass.Text;
        bool chkIMAPSSL = this.chkIMAPSSL.Checked;

        string strIMAPMailbox = tbIMAPMailbox.Text;
        if (strIMAPMailbox == "")
        {
            strIMAPMailbox = "Inbox";
        }

        string strTest = TestReceiveEmailIMAP(strIMAPServer,
          nPort,
          strIMAPAccount,
          strIMAPPassword,
          chkIMAPSSL,
          strIMAPMailbox);

        ShowMsg(strTest);
        return;
    }

    /// <summary>
    /// Runs Connect and then Authenticate, and returns at the first failing stage with a message
    /// for that stage. The specific OpenPOP exceptions are caught before the general Exception, so
    /// their order decides which message appears.
    /// </summary>
    private string TestReceiveEmail(string strServer, int nPort, string strUser, string strPass, bool bSSL)
    {
        OpenPOP.POP3.POPClient client = new OpenPOP.POP3.POPClient();

        client.Disconnect();

        try
        {
            client.Connect(strServer, nPort, bSSL);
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
            client.Authenticate(strUser, strPass);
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


        return ("Successfully connected to the email account.");
    }

    /// <summary>
    /// Runs three stages, each returning its own message on failure. The connect greeting must
    /// begin with "ok" or "* ok", ignoring case. The login reply must contain "success". Finally
    /// the mailbox must be selectable and a search for ALL must return a collection rather than
    /// null.
    /// </summary>
    private string TestReceiveEmailIMAP(string strServer, int nPort, string strUser, string strPass, bool bSSL, string strIMAPMailbox)
    {
        ActiveUp.Net.Mail.Imap4Client imapClient = new ActiveUp.Net.Mail.Imap4Client();

        try
        {
            string strResultConnect = "";
            if (bSSL)
            {
                strResultConnect = imapClient.ConnectSsl(strServer, nPort);
            }
            else
            {
                strResultConnect = imapClient.Connect(strServer, nPort);
            }

            if (!strResultConnect.ToLower().StartsWith("ok") && !strResultConnect.ToLower().StartsWith("* ok"))
                return "Cannot connect to IMAP server.";
        }
        catch (Exception)
        {
            return "Cannot connect to IMAP server.";
        }

        try
        {
            string strResultLogin = imapClient.Login(strUser, strPass).ToLower();
            if (!strResultLogin.Contains("success"))
            {
                return "Authenticate Failed.";
            }
        }
        catch (Exception)
        {
            return "Authenticate Failed.";
        }

        try
        {
            Mailbox box = imapClient.SelectMailbox(strIMAPMailbox);

            MessageCollection mci = box.SearchParse("ALL");
            if (mci == null)
            {
                return "Cannot connect to Mailbox.";
            }
        }
        catch (Exception)
        {
            return "Cannot connect to Mailbox.";
        }


        return ("Successfully connected to the email account.");
    }
    #endregion
    #region "Send Test Email"
    /// <summary>
    /// Sends a fixed test message to the address or addresses typed in tbToEmail, using the SMTP
    /// values currently in the form.
    /// </summary>
    protected void btnTestSend_Click(object sender, ImageClickEventArgs e)
    {
        // Test sending an email out via SMTP Server.
        string strTo = tbToEmail.Text;
        if (strTo == "")
        {
            ShowMsg("Send to email cannot be empty.");
            return;
        }

        string strSmtpServer = textSMTPServer.Text;
        if (strSmtpServer == "")
        {
            ShowMsg("SMTP Server cannot be empty.");
            return;
        }

        // The default of 25 is always replaced, because a non-numeric port returns before the
        // connection is tried.
        int nPort = 25;
        string strSmtpPort = textSMTPPort.Text;
        if (!LayUtil.IsNumeric(strSmtpPort))
        {
            ShowMsg("Port should be a number. Normally it is 110 or 995 for SSL connection.");
            return;
        }
        else
        {
            nPort = int.Parse(strSmtpPort);
        }



        string strSmtpUser = textSMTPUser.Text;
        string strSmtpPassword = textSMTPPass.Text;
        bool chkSSL = chkSMTPSSL.Checked;
        string strSmtpFrom = textSMTPEmail.Text;
        string strSmtpReply = textSMTPRplyEmail.Text;
        string strSmtpName = textSMTPDispName.Text;

        // Hides the send dialog before sending, so only the result message dialog stays open.
        dialogSendEmail.WindowState = DialogWindowState.Hidden;
        string strTest = TestSendMail(strSmtpFrom,
          strSmtpName,
          strTo,
          "Test email from Renralio ServiceDesk",
          "This is to test the SMTP Server",
          strSmtpServer,
          nPort,
          chkSSL,
          strSmtpReply,
          strSmtpUser,
          strSmtpPassword);

        ShowMsg(strTest);
        return;
    }

    /// <summary>
    /// Builds an SmtpClient from the server and port, sets SSL, and adds credentials only when a
    /// user name is given; otherwise the client's default credential handling applies. It then
    /// builds and sends an HTML message and turns every outcome into a readable string.
    /// </summary>
    private string TestSendMail(string strFromMail, string strFromName, string strTo, string strSubject, string strBody, string strServer, int nPort, bool bSSL, string strReplyTo, string strUser, string strPass)
    {
        SmtpClient client = null;
        try
        {
            client = new SmtpClient(strServer, nPort);
        }
        catch (ArgumentOutOfRangeException)
        {
            return "SMTP Server was not available.";
        }
        catch (Exception)
        {
            return "SMTP Server connection exception. ";
        }


        client.EnableSsl = bSSL;


        if (strUser != "")
        {
            client.UseDefaultCredentials = false;
            client.Credentials = new System.Net.NetworkCredential(strUser, strPass);
        }


        //Create Email for Sending
        MailMessage eMail;
        MailAddress mailFrom;
        string[] tos;
        string eTo;
        string eTemp;

        try
        {
            mailFrom = new MailAddress(strFromMail, strFromName);
            eMail = new MailMessage();
            eMail.From = mailFrom;
            tos = strTo.Split(';');
            foreach (string to in tos)
            {

                eTo = to;
                eTemp = eTo.Trim();
                if (eTemp != "")
                {
                    try
                    {
                        MailAddress mailTo = new MailAddress(eTemp);
                        eMail.To.Add(mailTo);
                    }
                    catch (Exception)
                    {
                        return "One of the email addresses we're sending to is not correct.";
                    }

                }
            }
            // A reply-to address is set only when one is given. A malformed reply-to or sender
            // address lands in the outer catches below.
            if (strReplyTo != "")
            {
                MailAddress mailReply = new MailAddress(strReplyTo);
                eMail.ReplyTo = mailReply;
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


        eMail.IsBodyHtml = true;
        eMail.Body = strBody;
        eMail.Subject = strSubject;
        try
        {
            // Send exceptions are reported with their type name. SmtpFailedRecipientsException
            // must stay above SmtpException because it derives from it; otherwise the more general
            // clause would catch it first.
            client.Send(eMail);

            return ("Successfully sent out the email.");
        }
        catch (ArgumentNullException anull)
        {
            return ("ArgumentNullException: " + anull.Message);
        }
        catch (ArgumentOutOfRangeException orange)
        {
            return ("ArgumentOutOfRangeException: " + orange.Message);
        }
        catch (ObjectDisposedException dis)
        {
            return ("ObjectDisposedException: " + dis.Message);
        }
        catch (InvalidOperationException op)
        {
            return ("InvalidOperationException: " + op.Message);
        }
        catch (SmtpFailedRecipientsException rec)
        {
            return ("SmtpFailedRecipientsException: " + rec.Message);
        }
        catch (SmtpException smtp)
        {
            return ("SmtpException: " + smtp.Message);
        }
        catch (Exception excp)
        {
            return ("Exception: " + excp.Message);
        }
    }
    #endregion

    #region "Incoming POP3 or IMAP4 choice"
    protected void radioPOP3_CheckedChanged(object sender, EventArgs e)
    {
        IncomingOption();
    }

    protected void radioIMAP_CheckedChanged(object sender, EventArgs e)
    {
        IncomingOption();
    }

    /// <summary>
    /// Both radio handlers call this method, so whichever button is checked after the postback
    /// decides the result. Only the panels' visibility changes; the fields inside both panels are
    /// still posted and saved.
    /// </summary>
    private void IncomingOption()
    {
        if (radioPOP3.Checked)
        {
            pnlPOP3.Style["visibility"] = "visible";
            pnlIMAP.Style["visibility"] = "hidden";
        }
        else
        {
            pnlPOP3.Style["visibility"] = "hidden";
            pnlIMAP.Style["visibility"] = "visible";
        }
    }
    #endregion
}
