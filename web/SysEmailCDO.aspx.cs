/*
 * Edits the incoming and outgoing email settings and tests them, with three modes: a CDO drop
 * folder, an Exchange mailbox reached over WebDAV, or the default SMTP/POP3 method. The first
 * request loads the stored settings into the controls, and saving writes them back and then
 * reloads the application-wide settings through AppBR.LoadGlobal. Separate test actions check that
 * the drop folder exists, search the WebDAV inbox, and send a test message through CDO to a pickup
 * folder. Results and validation errors share one popup that ShowMsg opens.
 */
using System;
using System.Data;

using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class SysEmailCDO : System.Web.UI.Page
{
    #region Property
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return this.Context.Profile as System.Web.Profile.DefaultProfile; }
    }
	
    protected ASP.global_asax ApplicationInstance
    { 
        get { return this.Context.ApplicationInstance as ASP.global_asax; }
    }
	
	#endregion

    #region Event

    protected void Page_Load(object sender, System.EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);       
        
        // On a postback the typed password is copied into the Value attribute, since a password
        // box does not write its text back into the page on its own.
        if (!IsPostBack)
        {
            this.InitCtrl();
            this.LoadSettingValue();
        }
        else
        {
            // must do this explicitly for webdav password
            tbPassword.Attributes.Add("Value", tbPassword.Text);
        }
    }

    private void InitCtrl()
    {
        hlPendingInEMails.NavigateUrl = "UserEmailPending.aspx?sys_siteid=def";

        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        LayUtil.SetFont(form1, Application);
    }

    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {

        Infragistics.Web.UI.ListControls.DropDownItem ddi = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(ddi);

        ddi = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(ddi);
    }

    private void LoadSettingValue()
    {
        // incoming email method
        string strMethod = SysDA.GetSettingValue("inemailmethod", Application);
        // Any stored method other than "cdo" or "webdav", an empty one included, selects the
        // SMTP/POP3 option.
        if (strMethod == "cdo")
            this.rbCDO.Checked = true;
        else if (strMethod == "webdav")
            this.rbWebDAV.Checked = true;
        else
            this.rbSMTPPop3.Checked = true;

        // cdo
        tbDropFolder.Text = SysDA.GetSettingValue("inemailcdodropfolder", Application);
        tbFromAddress.Text = SysDA.GetSettingValue("outemailcdofromaddress", Application);

        // webdav
        tbExchangeURL.Text = SysDA.GetSettingValue("inemailwebdavexchangeurl", Application);
        tbUserName.Text = SysDA.GetSettingValue("inemailwebdavusername", Application);
        tbFromEmailWebDAV.Text = SysDA.GetSettingValue("inemailwebdavemail", Application);
        // The stored password is not written into the page; the password box renders empty and
        // leaving it empty keeps the stored password.
    }

    /// <summary>
    /// Saves the settings and then reloads the global Application settings so the new values take
    /// effect. The reload runs whether or not SaveSetting stored anything.
    /// </summary>
    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        SaveSetting();

        // refresh Application
        AppBR refreshApp = new AppBR();
        refreshApp.LoadGlobal(Application);   
    }

    /// <summary>
    /// The chosen method is written to both the incoming and outgoing method settings, with
    /// "default" for SMTP/POP3. Only the WebDAV mode checks its fields and returns false with a
    /// popup when one is blank. Every CDO and WebDAV field is saved whatever the mode, and an empty
    /// password box keeps the stored password.
    /// </summary>
    private bool SaveSetting()
    {
        if (rbCDO.Checked)
        {
            SysDA.SaveSettingValue("inemailmethod", "cdo", Application);
            SysDA.SaveSettingValue("outemailmethod", "cdo", Application);
        }
        else if (rbWebDAV.Checked)
        {
            if (tbExchangeURL.Text.Trim() == "")
            {
                this.ShowMsg("Exchange Server URL cannot be empty.");
                return false;
            }

            if (tbUserName.Text.Trim() == "")
            {
                this.ShowMsg("User Name cannot be empty.");
                return false;
            }

            if (tbFromEmailWebDAV.Text.Trim() == "")
            {
                this.ShowMsg("Email Account cannot be empty.");
                return false;
            }

            SysDA.SaveSettingValue("inemailmethod", "webdav", Application);
            SysDA.SaveSettingValue("outemailmethod", "webdav", Application);
        }
        else
        { 
            //rbSMTPPop3

            SysDA.SaveSettingValue("inemailmethod", "default", Application);
            SysDA.SaveSettingValue("outemailmethod", "default", Application);
        }

        // cdo
        SysDA.SaveSettingValue("inemailcdodropfolder", tbDropFolder.Text.Trim(), Application);
        SysDA.SaveSettingValue("outemailcdofromaddress", tbFromAddress.Text.Trim(), Application);

        // webdav
        SysDA.SaveSettingValue("inemailwebdavexchangeurl", tbExchangeURL.Text.Trim(), Application);
        SysDA.SaveSettingValue("inemailwebdavusername", tbUserName.Text.Trim(), Application);
        if (tbPassword.Text.Trim() != "")
            SysDA.SaveSettingValue("inemailwebdavpassword", tbPassword.Text.Trim(), Application);
        SysDA.SaveSettingValue("inemailwebdavemail", tbFromEmailWebDAV.Text.Trim(), Application);

        this.lbMsg.Text = "Saved.";

        return true;
    }

    private void NavigateBack()
    {       
    }

    protected void imgBack_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        this.NavigateBack();
    }

    /// <summary>
    /// Every message on this page goes through the same popup, shown centered and not following the
    /// scroll.
    /// </summary>
    private void ShowMsg(String strMsg)
    {
        this.lbPopMsg.Text = strMsg;

        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered;

    }

    private string GetSettingVal(string strSetting)
    {
        return SysDA.GetSettingValue(strSetting, Application);
    }

    /// <summary>
    /// Checks only that the typed drop folder exists on the web server, not the saved value.
    /// </summary>
    protected void lbTestIncoming_Click(object sender, System.EventArgs e)
    {
        string strFolder = tbDropFolder.Text.Trim();
        if (strFolder == "")
        {
            this.ShowMsg("Drop folder cannot be empty.");
            return;
        }

        if (Directory.Exists(strFolder))
            this.ShowMsg("The Drop folder exists.");
        else
            this.ShowMsg("The Drop folder does not exist. Please specify a valid Drop folder.");
    }

    /// <summary>
    /// Does nothing when the URL or the email account is empty. An empty password box falls back to
    /// the stored WebDAV password, which the page never renders.
    /// </summary>
    protected void lbTestWebDAVIncoming_Click(object sender, System.EventArgs e)
    {
        string strExchangeURL = tbExchangeURL.Text.Trim();
        string strEmailAccount = tbFromEmailWebDAV.Text.Trim();

        if (strExchangeURL != "" && strEmailAccount != "")
        {
            string strPass = tbPassword.Text.Trim();
            if (strPass == "")
                strPass = GetSettingVal("inemailwebdavpassword");
            this.TestWebDAVReceiveEmail(strExchangeURL, tbUserName.Text.Trim(), strPass, strEmailAccount);
        }
    }

    /// <summary>
    /// Opens a WebDAV session with the given credentials on the mailbox at the URL plus the
    /// account, adding a "/" first when the URL lacks one. It then searches the inbox for items
    /// whose content class is a message. Any exception during these steps shows "Setting is not
    /// correct"; otherwise the popup reports a successful connection.
    /// </summary>
    private bool TestWebDAVReceiveEmail(string strUrl, string strUser, string strPass, string strEmail)
    {
        // begin test
        try
        {
            System.Net.NetworkCredential credentials = new System.Net.NetworkCredential(strUser, strPass);
            Independentsoft.Webdav.Exchange.WebdavSession webdav = new Independentsoft.Webdav.Exchange.WebdavSession(credentials);
            if (!strUrl.EndsWith("/"))
                strUrl += "/";
            webdav.UserMailbox = strUrl + strEmail;
            Independentsoft.Webdav.Exchange.Resource resource = new Independentsoft.Webdav.Exchange.Resource(webdav);

			// Get mailbox.
			Independentsoft.Webdav.Exchange.Mailbox mailbox = resource.Mailbox; 

			// All properties.
			Independentsoft.Webdav.Exchange.PropertyName[] propertyNames = new Independentsoft.Webdav.Exchange.PropertyName[1];
			propertyNames[0] = Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass;            

			// Create select object.
			Independentsoft.Webdav.Exchange.Sql.Select select = new Independentsoft.Webdav.Exchange.Sql.Select(propertyNames);

			// Create~ from object according to mailbox Inbox folder.
			Independentsoft.Webdav.Exchange.Sql.From from = new Independentsoft.Webdav.Exchange.Sql.From(mailbox.Inbox);

			// Create where object.
			Independentsoft.Webdav.Exchange.Sql.Where where = new Independentsoft.Webdav.Exchange.Sql.Where();

			// Messages only condition.
			Independentsoft.Webdav.Exchange.Sql.Condition condition = new Independentsoft.Webdav.Exchange.Sql.Condition(Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass, Independentsoft.Webdav.Exchange.Sql.Operator.Equal, Independentsoft.Webdav.Exchange.ContentClassType.Message);
			where.Add(condition);                    

			// Create search query.
			Independentsoft.Webdav.Exchange.Sql.SqlQuery query = new Independentsoft.Webdav.Exchange.Sql.SqlQuery(select, from, where);

			// Execute search query.
			Independentsoft.Webdav.Exchange.MultiStatus multiStatus = resource.Search(query);

			// Create search result.
            Independentsoft.Webdav.Exchange.SearchResult searchResult = new Independentsoft.Webdav.Exchange.SearchResult(multiStatus, propertyNames);

            var records = searchResult.Record;

            if (webdav == null || resource == null)
            {
                this.ShowMsg("Setting is not correct");
                return false;
            }
        }
        catch (Exception)
        {
            this.ShowMsg("Setting is not correct");
            return false;
        }
        // end of Test

        this.ShowMsg("Successfully connected");

        return true;

    }

    /// <summary>
    /// The send-test dialog is hidden before the result popup opens, so only the result stays
    /// visible.
    /// </summary>
    protected void btnTestSend_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strTo = this.tbToEmail.Text;
        if (strTo == "")
        {
            this.ShowMsg("Send to email cannot be empty.");
            return;
        }

        string strFrom = this.tbFromAddress.Text;
        if (strFrom == "")
        {
            this.ShowMsg("Reply email cannot be empty.");
            return;
        }

        this.dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        string msg = this.TestSendMail(strFrom, strTo, "Test email from Renralio ServiceDesk", "This is to test the SMTP Server");
        this.ShowMsg(msg);
    }

    /// <summary>
    /// Builds a CDO message whose configuration places it in the local SMTP pickup directory rather
    /// than sending it over the network. Errors while building the message return a fixed text,
    /// while a failed Send returns the exception's own message, so the popup can tell the two
    /// apart.
    /// </summary>
    private string TestSendMail(string strFromMail, string strTo, string strSubject, string strBody)
    {
        CDO.Message oMsg = null;

        try
        {
            oMsg = new CDO.MessageClass();
            

            CDO.IConfiguration iConfg = oMsg.Configuration;
            ADODB.Fields oFields = iConfg.Fields;
            ADODB.Field oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            oField.Value = 1;
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/smtpserverpickupdirectory"];
            oField.Value = @"C:\inetpub\mailroot\pickup";
            // The configuration fields take effect only after Update, so it must come before Send.
            oFields.Update();

            oMsg.HTMLBody = strBody;
            oMsg.Subject = strSubject;
            oMsg.From = strFromMail;
            oMsg.To = strTo;
        }
        catch (Exception)
        {
            return "Failed to construct CDO object.";
        }

        try
        {
            oMsg.Send();
        }
        catch (Exception ex)
        {            
            return ex.Message;
        }


        return "Successfully put mail in the Pickup Folder.";
    }

    #endregion  

}
