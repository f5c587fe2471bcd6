/*
 * Edits a site's alternative email settings: incoming mail by CDO drop folder, by an Exchange
 * WebDAV mailbox, or by the default SMTP/POP3 path. The site id comes from the query string and is
 * kept in ViewState. The first load fills the form from the site's database row, and Save writes
 * the choice marked by the radio buttons. Test buttons check that the drop folder exists, place a
 * CDO test message in the pickup folder, or run a WebDAV inbox search. Every result or validation
 * message is shown through the shared popup dialog by ShowMsg.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.IO;
using System.Net;
using Independentsoft.Webdav.Exchange;
using Independentsoft.Webdav.Exchange.Sql;
using Independentsoft.Webdav.Exchange.Properties;

public class UGSiteMailCDO : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Label lbTTL;
    protected Label Label2;
    protected Label Label3;
    protected RadioButton rbSMTPPop3;
    protected RadioButton rbCDO;
    protected Label Label17;
    protected TextBox tbDropFolder;
    protected LinkButton lbTestIncoming;
    protected Label Label43;
    protected TextBox tbFromAddress;
    protected LinkButton lbTestOutgoing;
    protected RadioButton rbWebDAV;
    protected Label Label5;
    protected TextBox tbExchangeURL;
    protected Label Label9;
    protected Label Label6;
    protected TextBox tbUserName;
    protected Label Label7;
    protected TextBox tbPassword;
    protected Label Label8;
    protected TextBox tbFromEmailWebDAV;
    protected LinkButton lbTestWebDAVIncoming;
    protected HyperLink hlPendingEMails;
    protected HyperLink hlPendingInEMails;
    protected Label lbMsg;
    protected HyperLink hlDefault;
    protected ImageButton imgSave;
    protected HtmlGenericControl StyleAreaPage;
    protected Label lbPopMsg;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogMsg;
    protected Label Label4;
    protected TextBox tbToEmail;
    protected ImageButton btnTestSend;
    protected Infragistics.Web.UI.LayoutControls.WebDialogWindow dialogSendEmail;
    protected HtmlForm form1;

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
            // The current password text is written back into the value attribute, so the password
            // typed in the field is still there when the page renders again after a postback.
            tbPassword.Attributes.Add("Value", tbPassword.Text);
        }
    }

    private void InitCtrl()
    {
        ViewState["sys_siteid"] = LayUtil.GetQueryString(Request, "sys_siteid");
        // Without a site id there is nothing to edit, so the response stops here.
        if (ViewState["sys_siteid"].ToString() == "")
        {
            Response.End();
            return;
        }
        hlPendingEMails.NavigateUrl = "SysPendingOutEmails.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());
        
        lbTTL.Text = "Alternative Email settings for " + ViewState["appsiteterm"] + " '" + Server.HtmlEncode(ViewState["sys_siteid"].ToString())  + "'";

        hlPendingInEMails.NavigateUrl = "UserEmailPending.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());

        // Unlike the two links above, this id is added without URL encoding.
        hlDefault.NavigateUrl = "UGSiteMail.aspx?sys_siteid=" + ViewState["sys_siteid"];

        // Both dialogs start hidden; ShowMsg opens the message dialog when there is something to
        // report.
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden; 
        dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden; 

        LayUtil.SetFont(form1, Application);
    }

    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem item = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    private void LoadSettingValue()
    {
        string selSiteId = ViewState["sys_siteid"].ToString(); 

        DataSet ds = UserDA.GetSitesById(selSiteId);

        // An unknown site or an empty result leaves the default control state, with no method
        // radio checked.
        if ((ds == null) || (!(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)))
        {
            return; 
        }

        DataRow rwSite = ds.Tables[0].Rows[0]; 

        string strInEmailMethod = rwSite["inemailmethod"].ToString();
        if (strInEmailMethod == "cdo")
        {
            rbCDO.Checked = true;
            tbDropFolder.Text = rwSite["inemailcdodropfolder"].ToString();
            tbFromAddress.Text = rwSite["outemailcdofromaddress"].ToString();
        }
        else if (strInEmailMethod == "webdav")
        {
            rbWebDAV.Checked = true;
            tbExchangeURL.Text = rwSite["inemailwebdavexchangeurl"].ToString();
            tbUserName.Text = rwSite["inemailwebdavusername"].ToString();
            tbFromEmailWebDAV.Text = rwSite["inemailwebdavemail"].ToString();
        }
        else
        {
            // Any method other than "cdo" or "webdav", including an empty value, is shown as the
            // default SMTP/POP3 option.
            rbSMTPPop3.Checked = true;
        }

    }

    protected void imgSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        SaveSetting();
        AppBR brApp = new AppBR();
        // The application-wide settings are reloaded after every save attempt, whether or not
        // SaveSetting reported success.
        brApp.LoadGlobal(Application);
    }

    /// <summary>
    /// Saves by the checked radio button. WebDAV requires URL, user name and email account, checked
    /// in that order; the first empty one shows a popup and returns false without writing anything.
    /// Any other choice stores method "default" with an empty folder and address.
    /// </summary>
    private bool SaveSetting()
    {
        if (rbCDO.Checked)
        {
            UserDA.SaveSiteMailCDO(ViewState["sys_siteid"].ToString(), "cdo", tbDropFolder.Text, tbFromAddress.Text);
        }
        else if (rbWebDAV.Checked)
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
            UserDA.SaveSiteMailWebDAV(ViewState["sys_siteid"].ToString(), "webdav", tbExchangeURL.Text.Trim(), tbUserName.Text.Trim(), GetWebDAVPassword(), tbFromEmailWebDAV.Text.Trim());
        }
        else
        {
            UserDA.SaveSiteMailCDO(ViewState["sys_siteid"].ToString(), "default", "", "");
        }

        lbMsg.Text = "Saved."; 

        return true;
    }

    private string GetWebDAVPassword()
    {
        // An empty password field keeps the stored password, which is not sent to the browser.
        string strPass = tbPassword.Text.Trim();
        if (strPass != "") return strPass;
        // The stored password is reused only when the site is already set to webdav; switching
        // from another method with an empty field saves an empty password.
        DataSet ds = UserDA.GetSitesById(ViewState["sys_siteid"].ToString());
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) return "";
        if (ds.Tables[0].Rows[0]["inemailmethod"].ToString() != "webdav") return "";
        return ds.Tables[0].Rows[0]["inemailwebdavpassword"].ToString();
    }

    private void NavigateBack()
    {
    }

    protected void imgBack_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        NavigateBack();
    }

    private void ShowMsg(string strMsg)
    {
        lbPopMsg.Text = strMsg; 
        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal; 
        dialogMsg.MaintainLocationOnScroll = false; 
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Centered; 
    }

    private string GetSettingVal(string strSetting)
    {
        return SysDA.GetSettingValue(strSetting, Application);
    }
    /// <summary>
    /// Checks the path on the web server's own file system, as the server process sees it, not on
    /// the browser's machine.
    /// </summary>
    protected void lbTestIncoming_Click(object sender, EventArgs e)
    {
        string strPath = tbDropFolder.Text.Trim();
        if (strPath == "")
        {
            ShowMsg("Drop folder cannot be empty.");
            return;
        }

        if (System.IO.Directory.Exists(strPath))
        {
            ShowMsg("The Drop folder exists.");
        }
        else
        {
            ShowMsg("The Drop folder does not exist. Please specify a valid Drop folder.");
        }

    }
    protected void btnTestSend_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strTo = tbToEmail.Text;
        if (strTo == "")
        {
            ShowMsg("Send to email cannot be empty.");
            return;
        }

        string strFromMail = tbFromAddress.Text;
        if (strFromMail == "")
        {
            ShowMsg("Reply email cannot be empty.");
            return;
        }
        // The send dialog is closed before the test, so only the result popup remains open.
        dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        // The CDO from address field is used as the sender for the test message.
        string strResult = TestSendMail(strFromMail, strTo, "Test email from Renralio ServiceDesk", "This is to test the SMTP Server");
        ShowMsg(strResult);
    }


    /// <summary>
    /// Builds a CDO message set to send by pickup, so Send writes the message into the local pickup
    /// folder instead of opening a network connection. Errors while building return a fixed failure
    /// text, errors from Send return the exception message, and otherwise the pickup success text
    /// is returned.
    /// </summary>
    private string TestSendMail(string strFromMail, string strTo, string strSubject, string strBody)
    {
        // Flag
        bool isSended = false;

        CDO.Message msgMail = null;
        try
        {
            // 1.Set flag
            isSended = false;

            // 2.Construct CDO object
            msgMail = new CDO.MessageClass();

            // 3.Setting CDO object

            // 3.1.Set user's CDO configuration
            CDO.IConfiguration iConfg = msgMail.Configuration;

            // 3.2.Write CDO configuration
            ADODB.Fields oFields = iConfg.Fields;
            ADODB.Field oField;
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            // cdoSendUsingPickup selects the local pickup directory for delivery.
            oField.Value = CDO.CdoSendUsing.cdoSendUsingPickup;
            oFields.Update();
           
            // 3.4.Set what you want to do
            msgMail.HTMLBody = strBody;
            msgMail.Subject = strSubject;
            msgMail.From = strFromMail;
            msgMail.To = strTo;

          }
        catch (Exception ex)
        {
            string strException = ex.ToString();

            return "Failed to construct CDO object.";
        }
        try
        {
            // 4.Send
            // Web Server's Pickup Folder must exist in this place.
            // #define CDO_SEND_USING_PICKUP 1
            msgMail.Send();
            isSended = true;
        }
        catch (Exception ex)
        {
            isSended = false;
            return ex.Message;
        }

        // 5.Return the result whether it is sucessful or not.
        return "Successfully put mail in the Pickup Folder.";
    }
    protected void lbTestWebDAVIncoming_Click(object sender, EventArgs e)
    {
        string strUrl = tbExchangeURL.Text.Trim();
        string strEmail = tbFromEmailWebDAV.Text.Trim();
        // When the URL or the email is empty, the click does nothing and shows no message.
        if (strUrl != "" && strEmail != "")
        {
            TestWebDAVReceiveEmail(strUrl, tbUserName.Text.Trim(), GetWebDAVPassword(), strEmail);
        }
    }

    /// <summary>
    /// Makes a mailbox URL from the Exchange URL and the email, then searches the Inbox for items
    /// whose content class is a message. Success means the search finished without an exception;
    /// the messages found are not inspected. Any exception shows "Setting is not correct" and
    /// returns false.
    /// </summary>
    private bool TestWebDAVReceiveEmail(string strUrl, string strUser, string strPass, string strEmail)
    {
        try
        {
            NetworkCredential credential = new NetworkCredential(strUser, strPass);
            WebdavSession session = new WebdavSession(credential);
            if (!strUrl.EndsWith("/"))
                strUrl += "/"; 
            session.UserMailbox = strUrl + strEmail;
            Resource resource = new Resource(session);

            Mailbox mailbox = resource.Mailbox;

            PropertyName[] selectItemProperties = {ItemProperty.ContentClass};
            Select select = new Select(selectItemProperties);

            From from = new From(mailbox.Inbox);

            Where where = new Where();

            Condition condition1 = new Condition(ItemProperty.ContentClass, Operator.Equals, ContentClassType.Message);
            where.Add(condition1);
            
            SqlQuery sql = new SqlQuery(select, from, where);

            MultiStatus result = resource.Search(sql);
            SearchResult items = new SearchResult(result, selectItemProperties);
            SearchResultRecord[] messages = (SearchResultRecord[])items.Record;

            if (session == null || resource == null)
            {
                ShowMsg("Setting is not correct"); 
                return false; 
            }

        }
        catch (Exception ex)
        {
            string strException = ex.ToString();
            ShowMsg("Setting is not correct"); 
            return false; 
        }

        ShowMsg("Successfully connected");
        return true;

	}
}
