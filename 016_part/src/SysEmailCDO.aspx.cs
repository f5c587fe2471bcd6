/*
 * Page for choosing and storing how the system receives and sends email: through a CDO drop
 * folder, through a WebDAV mailbox, or the default method. Each choice is kept as named settings
 * read and written through SysDA. On first load the stored settings are copied into the form, and
 * Save writes them back and then reloads the global settings through AppBR. Three test actions
 * check a setup without saving it: one checks that the drop folder exists, one runs a search on
 * the WebDAV inbox, and one sends a test message by CDO. Results and validation errors all go to a
 * popup dialog through ShowMsg.
 */
using System;
using System.IO;
using System.Data;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using Independentsoft.Webdav.Exchange;

public partial class SysEmailCDO : System.Web.UI.Page
{
    /// <summary>
    /// The login check runs on every request, before any control is filled or any handler runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
        else   // fix .NetlFrameWork Enter auto submit bug. sometimes won't submit.
        {
            // Writes the posted password back as the box's Value attribute, so a typed password is
            // rendered again after a postback such as a test click and still reaches SaveSetting
            // on the next submit.
            tbPassword.Attributes.Add("Value", tbPassword.Text);
        }
    }

    /// <summary>
    /// Both dialogs start hidden on first load; ShowMsg is what makes the message dialog visible
    /// later.
    /// </summary>
    private void InitCtrl()
    {
        hlPendingInEMails.NavigateUrl = "UserEmailPending.aspx?sys_siteid=def";

        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }
    

    /// <summary>
    /// Adds two items in a fixed order, with the values "false" for Off and "true" for On.
    /// </summary>
    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem li = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(li);
        li = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(li);
    }


    /// <summary>
    /// Any stored method other than "cdo" or "webdav", including an empty value, selects the third
    /// radio button, which matches the "default" value that SaveSetting writes for it.
    /// </summary>
    private void LoadSettingValue()
    {
        string strMethod = SysDA.GetSettingValue("inemailmethod", Application);
        if (strMethod == "cdo")
        {
            this.rbCDO.Checked = true;
        }
        else if (strMethod == "webdav")
        {
            this.rbWebDAV.Checked = true;
        }
        else
        {
            this.rbSMTPPop3.Checked = true;
        }

        this.tbDropFolder.Text = SysDA.GetSettingValue("inemailcdodropfolder", Application);

        this.tbFromAddress.Text = SysDA.GetSettingValue("outemailcdofromaddress", Application);

        this.tbExchangeURL.Text = SysDA.GetSettingValue("inemailwebdavexchangeurl", Application);
        this.tbUserName.Text = SysDA.GetSettingValue("inemailwebdavusername", Application);
        this.tbFromEmailWebDAV.Text = SysDA.GetSettingValue("inemailwebdavemail", Application);
        // The stored password is not written into the page; the password box renders empty and
        // leaving it empty keeps the stored password.
    }


    /// <summary>
    /// After SaveSetting runs, AppBR.LoadGlobal re-reads the global settings held in Application.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();

        AppBR appbr = new AppBR();
        appbr.LoadGlobal(Application);
    }


    /// <summary>
    /// The incoming and outgoing methods are always stored as the same value. Only the WebDAV
    /// choice is validated: an empty or blank URL, user name or account shows a popup and returns
    /// false before anything is stored. When validation passes, the trimmed text of every field is
    /// saved, whichever method was chosen.
    /// </summary>
    private bool SaveSetting()
    {
        if (this.rbCDO.Checked)
        {
            SysDA.SaveSettingValue("inemailmethod", "cdo", Application);
            SysDA.SaveSettingValue("outemailmethod", "cdo", Application);
        }
        else if (this.rbWebDAV.Checked)  // validate webdav
        {
            if (tbExchangeURL.Text.Trim() == "")
            {
                ShowMsg("Exchange Server URL cannot be empty.");
                return false;
            }
            if (tbUserName.Text.Trim() == "")
            {
                ShowMsg("User Name cannot be empty.");
                return false;
            }
            if (tbFromEmailWebDAV.Text.Trim() == "")
            {
                ShowMsg("Email Account cannot be empty.");
                return false;
            }

            SysDA.SaveSettingValue("inemailmethod", "webdav", Application);
            SysDA.SaveSettingValue("outemailmethod", "webdav", Application);
        }
        else
        {
            SysDA.SaveSettingValue("inemailmethod", "default", Application);
            SysDA.SaveSettingValue("outemailmethod", "default", Application);
        }

        SysDA.SaveSettingValue("inemailcdodropfolder", this.tbDropFolder.Text.Trim(), Application);

        SysDA.SaveSettingValue("outemailcdofromaddress", this.tbFromAddress.Text.Trim(), Application);

        SysDA.SaveSettingValue("inemailwebdavexchangeurl", this.tbExchangeURL.Text.Trim(), Application);
        SysDA.SaveSettingValue("inemailwebdavusername", this.tbUserName.Text.Trim(), Application);
        // An empty password box keeps the stored password, because LoadSettingValue never fills
        // the box. A password made only of spaces also counts as empty.
        if (this.tbPassword.Text.Trim() != "")
        {
            SysDA.SaveSettingValue("inemailwebdavpassword", this.tbPassword.Text.Trim(), Application);
        }
        SysDA.SaveSettingValue("inemailwebdavemail", this.tbFromEmailWebDAV.Text.Trim(), Application);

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
    /// Each call overwrites the label text, so only the last message set during a request is shown,
    /// centred in the dialog.
    /// </summary>
    private void ShowMsg(string strMsg)
    {
        this.lbPopMsg.Text = strMsg;
        this.dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        this.dialogMsg.MaintainLocationOnScroll = false;
        this.dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Center;
    }


    private string GetSettingVal(string strSetting)
    {
        return SysDA.GetSettingValue(strSetting, Application);
    }


    /// <summary>
    /// Only checks the path on the web server's file system, and nothing is saved. Directory.Exists
    /// also returns false when the process cannot see the path, so the "does not exist" message
    /// covers both cases.
    /// </summary>
    protected void lbTestIncoming_Click(object sender, EventArgs e)
    {
        string strFolder = tbDropFolder.Text.Trim();
        if (strFolder == "")
        {
            ShowMsg("Drop folder cannot be empty.");
            return;
        }
        if (Directory.Exists(strFolder))
        {
            ShowMsg("The Drop folder exists.");
        }
        else
        {
            ShowMsg("The Drop folder does not exist. Please specify a valid Drop folder.");
        }
    }


    /// <summary>
    /// When the URL or the account is blank, nothing happens and no message is shown. An empty
    /// password box falls back to the stored password, so a saved setup can be tested without
    /// typing the password again.
    /// </summary>
    protected void lbTestWebDAVIncoming_Click(object sender, EventArgs e)
    {
        // exchange
        string strExchangeServer = tbExchangeURL.Text.Trim();
        string strWebAccount = tbFromEmailWebDAV.Text.Trim();

        if (strExchangeServer != "" && strWebAccount != "")
        {
            string strPass = tbPassword.Text.Trim();
            if (strPass == "")
            {
                strPass = GetSettingVal("inemailwebdavpassword");
            }
            TestWebDAVReceiveEmail(strExchangeServer, tbUserName.Text.Trim(), strPass, strWebAccount);
        }
    }



    /// <summary>
    /// The mailbox address is the server URL followed by the account, with a slash added if the URL
    /// lacks one: URL "srv/exch" and account "box" give "srv/exch/box". Success means that an inbox
    /// search ran without an exception; the returned records are not used. Any exception, such as a
    /// login or network failure, ends in the same popup text.
    /// </summary>
    private bool TestWebDAVReceiveEmail(string strUrl, string strUser, string strPass, string strEmail)
    {
        try
        {
            System.Net.NetworkCredential cd = new System.Net.NetworkCredential(strUser, strPass);
            WebdavSession webdavSession = new WebdavSession(cd);
            if (!strUrl.EndsWith("/"))
            {
                strUrl = strUrl + "/";
            }
            webdavSession.UserMailbox = strUrl + strEmail;
            Independentsoft.Webdav.Exchange.Resource resource = new Resource(webdavSession);

            Mailbox mailbox = resource.Mailbox;

            // The query fetches only the content class and keeps the inbox items whose content
            // class equals the message class.
            PropertyName[] properties = { Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass };
            Independentsoft.Webdav.Exchange.Sql.Select select = new Independentsoft.Webdav.Exchange.Sql.Select(properties);

            Independentsoft.Webdav.Exchange.Sql.From from = new Independentsoft.Webdav.Exchange.Sql.From(mailbox.Inbox);
            Independentsoft.Webdav.Exchange.Sql.Where where = new Independentsoft.Webdav.Exchange.Sql.Where();
            Independentsoft.Webdav.Exchange.Sql.Condition condition = new Independentsoft.Webdav.Exchange.Sql.Condition(Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass, Independentsoft.Webdav.Exchange.Sql.Operator.Equal, ContentClassType.Message);
            where.Add(condition);
            Independentsoft.Webdav.Exchange.Sql.SqlQuery sqlQuery = new Independentsoft.Webdav.Exchange.Sql.SqlQuery(select, from, where);
            Independentsoft.Webdav.Exchange.MultiStatus multiStatus = resource.Search(sqlQuery);
            Independentsoft.Webdav.Exchange.SearchResult result = new Independentsoft.Webdav.Exchange.SearchResult(multiStatus, properties);
            SearchResultRecord[] emailRecords = result.Record;

            if (webdavSession == null || resource == null)
            {
                ShowMsg("Setting is not correct");
                return false;
            }
        }
        catch (System.Exception ex)
        {
            ShowMsg("Setting is not correct");
            return false;
        }

        ShowMsg("Successfully connected");
        return true;
    }


    /// <summary>
    /// The typed addresses are used without trimming and are not saved. The reply address becomes
    /// the From of the test message.
    /// </summary>
    protected void btnTestSend_Click(object sender, ImageClickEventArgs e)
    {
        String toEmail = tbToEmail.Text;
        if (toEmail == "")
        {
            ShowMsg("Send to email cannot be empty.");
            return;
        }

        String fromMail = tbFromAddress.Text;
        if (fromMail == "")
        {
            ShowMsg("Reply email cannot be empty.");
            return;
        }

        

            // The send dialog is hidden first, so that only the result popup is left showing.
            this.dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
            string strMsg = TestSendMail(fromMail, toEmail, "Test email from Renralio ServiceDesk", "This is to test the SMTP Server");
            ShowMsg(strMsg);

    }




    /// <summary>
    /// Builds a CDO message configured for pickup-directory delivery into a fixed folder, then
    /// calls Send, which writes the message file there for the local SMTP service to pick up. A
    /// success result therefore means the file was written, not that the mail was delivered. A
    /// failure while building the message returns a fixed text, and a failure in Send returns the
    /// exception's own message.
    /// </summary>
    private string TestSendMail(String strFromMail, String strTo, string strSubject, string strBody)
    {
        CDO.Message oMsg = null;
        try
        {
            oMsg = new CDO.Message();
            CDO.IConfiguration oConfig = oMsg.Configuration;

            ADODB.Fields oFields = oConfig.Fields;
            ADODB.Field oField;
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            oField.Value = 1;
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/smtpserverpickupdirectory"];
            oField.Value = "C:\\inetpub\\mailroot\\pickup";
            // Update commits the field values to the message configuration; they are not applied
            // until it is called.
            oFields.Update();

            oMsg.HTMLBody = strBody;
            oMsg.Subject = strSubject;

            oMsg.From = strFromMail;
            oMsg.To = strTo;
        }
        catch (System.Exception ex)
        {
            return "Failed to construct CDO object.";
        }

        string strResult = "";
        bool bSent = false;
        try
        {
            oMsg.Send();
            bSent = true;
        }
        catch (System.Exception ex) 
        {
            return ex.Message;
        }

        return "Successfully put mail in the Pickup Folder.";
    }
}
