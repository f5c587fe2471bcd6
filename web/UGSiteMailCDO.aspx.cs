/*
 * Admin page that picks and stores, for one site, the alternative email method: a CDO drop folder,
 * an Exchange mailbox read over WebDAV, or the default SMTP/POP3 path. The site id comes from the
 * query string and is kept in ViewState; LoadSettingValue fills the form from that site's row on
 * first load. Saving writes through UserDA and then reloads application globals. Three test
 * actions check the drop folder, send a CDO message and query the WebDAV inbox, each reporting
 * through the popup dialog. The stored WebDAV password is never written into the form; an empty
 * password field means the stored one is used.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Net;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.ListControls;
using Microsoft.Win32;
using Independentsoft.Webdav;
using Independentsoft.Webdav.Exchange;
using Independentsoft.Webdav.Exchange.Properties;

public partial class UGSiteMailCDO : System.Web.UI.Page
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lbTTL;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.RadioButton rbSMTPPop3;
    protected System.Web.UI.WebControls.RadioButton rbCDO;
    protected System.Web.UI.WebControls.Label Label17;
    protected System.Web.UI.WebControls.TextBox tbDropFolder;
    protected System.Web.UI.WebControls.LinkButton lbTestIncoming;
    protected System.Web.UI.WebControls.Label Label43;
    protected System.Web.UI.WebControls.TextBox tbFromAddress;
    protected System.Web.UI.WebControls.LinkButton lbTestOutgoing;
    protected System.Web.UI.WebControls.RadioButton rbWebDAV;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.TextBox tbExchangeURL;
    protected System.Web.UI.WebControls.Label Label9;
    protected System.Web.UI.WebControls.Label Label6;
    protected System.Web.UI.WebControls.TextBox tbUserName;
    protected System.Web.UI.WebControls.Label Label7;
    protected System.Web.UI.WebControls.TextBox tbPassword;
    protected System.Web.UI.WebControls.Label Label8;
    protected System.Web.UI.WebControls.TextBox tbFromEmailWebDAV;
    protected System.Web.UI.WebControls.LinkButton lbTestWebDAVIncoming;
    protected System.Web.UI.WebControls.HyperLink hlPendingEMails;
    protected System.Web.UI.WebControls.HyperLink hlPendingInEMails;
    protected System.Web.UI.WebControls.Label lbMsg;
    protected System.Web.UI.WebControls.HyperLink hlDefault;
    protected System.Web.UI.WebControls.ImageButton imgSave;
    protected System.Web.UI.HtmlControls.HtmlGenericControl StyleAreaPage;
    protected System.Web.UI.WebControls.Label lbPopMsg;
    protected WebDialogWindow dialogMsg;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.TextBox tbToEmail;
    protected System.Web.UI.WebControls.ImageButton btnTestSend;
    protected WebDialogWindow dialogSendEmail;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Uses an "as" cast, so this yields null instead of throwing when the context profile is of
    /// another type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return Context.Profile as System.Web.Profile.DefaultProfile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance as ASP.global_asax;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(this.Session, this.Response);
        
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // On postbacks the posted password is written back as the field's value attribute, so
            // text typed before a test link or a failed save is rendered again.
            tbPassword.Attributes.Add("Value", tbPassword.Text);
        }
    }
	
    private void InitCtrl()
    {
        // With no site id, the response is ended: nothing more is rendered and LoadSettingValue is
        // never reached.
        ViewState["sys_siteid"] = LayUtil.GetQueryString(Request, "sys_siteid");
        if (ViewState["sys_siteid"].ToString() == "")
        {
            Response.End();
            return;
        }

        // The site id is URL-encoded in each link and HTML-encoded in the title, since it comes
        // straight from the query string.
        hlPendingEMails.NavigateUrl = "SysPendingOutEmails.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());
        lbTTL.Text = "Alternative Email settings for "
            + ViewState["appsiteterm"] + " '" + HttpUtility.HtmlEncode(ViewState["sys_siteid"].ToString()) + "'";

        hlPendingInEMails.NavigateUrl = "UserEmailPending.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());

        hlDefault.NavigateUrl =
            "UGSiteMail.aspx?sys_siteid=" + Server.UrlEncode(ViewState["sys_siteid"].ToString());
        dialogMsg.WindowState = DialogWindowState.Hidden;
        dialogSendEmail.WindowState = DialogWindowState.Hidden;

		LayUtil.SetFont(form1, Application);
    }
	
    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem ddItem = new DropDownItem("Off", "false");
        dd.Items.Add(ddItem);
        ddItem = new DropDownItem("On", "true");
        dd.Items.Add(ddItem);
    }
	
    /// <summary>
    /// Chooses the radio button from the stored inemailmethod: "cdo" and "webdav" fill their own
    /// fields, and any other value checks SMTP/POP3. With no row found, no button is checked and
    /// the fields stay empty.
    /// </summary>
    private void LoadSettingValue()
    {
        String strSiteID = ViewState["sys_siteid"].ToString();
        DataSet ds = UserDA.GetSitesById(strSiteID);
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) { return; }
        DataRow dr = ds.Tables[0].Rows[0];

        String strInEmailMethod = dr["inemailmethod"].ToString();
        if (strInEmailMethod == "cdo")
        {
            rbCDO.Checked = true;
            tbDropFolder.Text = dr["inemailcdodropfolder"].ToString();
            // The outgoing From address is filled only for the CDO method.
            tbFromAddress.Text = dr["outemailcdofromaddress"].ToString();
        }
        else if (strInEmailMethod == "webdav")
        {
            rbWebDAV.Checked = true;
            tbExchangeURL.Text = dr["inemailwebdavexchangeurl"].ToString();
            tbUserName.Text = dr["inemailwebdavusername"].ToString();
            tbFromEmailWebDAV.Text = dr["inemailwebdavemail"].ToString();

            // The stored password is not sent to the browser. An empty field keeps the stored
            // password when saving or testing.
        }
        else
        {
            rbSMTPPop3.Checked = true;
        }
        
    }
	
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // AppBR.LoadGlobal runs whether SaveSetting returned true or false, so globals are
        // reloaded even when WebDAV validation failed.
        this.SaveSetting();
        AppBR appBR = new AppBR();
        appBR.LoadGlobal(this.Application);
    }
	
    /// <summary>
    /// Returns false only when a WebDAV field fails validation, with the reason shown in the popup;
    /// a successful save writes "Saved." to the page label instead. The default method is saved
    /// with an empty folder and address.
    /// </summary>
    private bool SaveSetting()
    {
        if (rbCDO.Checked)
        {
            UserDA.SaveSiteMailCDO(ViewState["sys_siteid"].ToString(),
                "cdo",
                tbDropFolder.Text,
                tbFromAddress.Text);
        }
        else if (rbWebDAV.Checked)
        {
            // WebDAV needs a URL, a user name and an email account. An empty password field keeps the stored password.
            if (tbExchangeURL.Text.Trim() == "") { ShowMsg("Exchange Server URL cannot be empty."); return false; }
            if (tbUserName.Text.Trim() == "") { ShowMsg("User Name cannot be empty."); return false; }
            if (tbFromEmailWebDAV.Text.Trim() == "") { ShowMsg("Email Account cannot be empty."); return false; }
            UserDA.SaveSiteMailWebDAV(ViewState["sys_siteid"].ToString(),
                "webdav",
                tbExchangeURL.Text.Trim(),
                tbUserName.Text.Trim(),
                GetWebDAVPassword(),
                tbFromEmailWebDAV.Text.Trim());
        }
        else
        {
            UserDA.SaveSiteMailCDO(ViewState["sys_siteid"].ToString(),
                "default",
                "",
                "");
        }

        lbMsg.Text = "Saved.";
        return true;
    }
    /// <summary>
    /// A trimmed, non-empty typed password always wins. Otherwise the stored password is used only
    /// if the site is already saved as "webdav"; a site moving from "cdo" to WebDAV with an empty
    /// field gets "".
    /// </summary>
    private String GetWebDAVPassword()
    {
        String strPass = tbPassword.Text.Trim();
        if (strPass != "") { return strPass; }
        DataSet ds = UserDA.GetSitesById(ViewState["sys_siteid"].ToString());
        if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0) { return ""; }
        DataRow dr = ds.Tables[0].Rows[0];
        if (dr["inemailmethod"].ToString() != "webdav") { return ""; }
        return dr["inemailwebdavpassword"].ToString();
    }
    private void NavigateBack()
    {
    }
    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        this.NavigateBack();
    }
	
    /// <summary>
    /// Centres the popup and lets it scroll with the page instead of staying fixed.
    /// </summary>
    private void ShowMsg(String strMsg)
    {
        lbPopMsg.Text = strMsg;
        dialogMsg.WindowState = DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = DialogWindowPosition.Centered;
    }
    private String GetSettingVal(String strSetting)
    {
        return SysDA.GetSettingValue(strSetting, Application);
    }
	
    protected void lbTestIncoming_Click(object sender, EventArgs e)
    {
        String strDropFolder = tbDropFolder.Text.Trim();
        if (strDropFolder == "") { ShowMsg("Drop folder cannot be empty."); return; }

        // The check runs on the web server's file system under the application's identity.
        // Directory.Exists also returns false for a path it cannot access.
        if (System.IO.Directory.Exists(strDropFolder))
        {
            ShowMsg("The Drop folder exists.");
            return;
        }
        else
        {
            ShowMsg("The Drop folder does not exist. Please specify a valid Drop folder.");
            return;
        }
    }
    protected void btnTestSend_Click(object sender, ImageClickEventArgs e)
    {
        String strToEmail, strFromEmail;
        strToEmail = tbToEmail.Text;
        // Both addresses are required; the sender is taken from the CDO From Address field, not
        // the WebDAV one.
        if (strToEmail == "") { ShowMsg("Send to email cannot be empty."); return; }

        strFromEmail = tbFromAddress.Text;
        if (strFromEmail == "") { ShowMsg("Reply email cannot be empty."); return; }

        // The send dialog is closed before sending, so only the result popup remains.
        dialogSendEmail.WindowState = DialogWindowState.Hidden;
        String strMsg = this.TestSendMail(strFromEmail, strToEmail
                    , "Test email from Renralio ServiceDesk"
                    , "This is to test the SMTP Server");
        ShowMsg(strMsg);
    }
	
    /// <summary>
    /// Returns a message for display instead of throwing. A failure while building the message
    /// gives a fixed text, a failure in Send gives the exception's own message, and success gives
    /// the pickup-folder text.
    /// </summary>
    private String TestSendMail(
            String strFromMail, String strTo, String strSubject, String strBody)
    {
        CDO.Message msg = null;
        try
        {
            msg = new CDO.MessageClass();
            CDO.IConfiguration iConfg = msg.Configuration;

            ADODB.Fields fields = iConfg.Fields;

            ADODB.Field field = fields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            field = fields["http://schemas.microsoft.com/cdo/configuration/sendusing"];

            // The configuration change takes effect only after fields.Update below, which must
            // come before the message is sent.
            field.Value = 1;
            //Update the CDO.Configuration object with the values...
            fields.Update();

            msg.HTMLBody = strBody;
            msg.Subject = strSubject;
            msg.From = strFromMail;
            msg.To = strTo;
        }
        catch (Exception exc0)
        {
            exc0.ToString();
            return "Failed to construct CDO object.";
        }
        try
        {
            msg.Send();
        }
        catch(Exception exc1)
        {
            return exc1.Message;
        }
        return "Successfully put mail in the Pickup Folder."; 
    }
    
    protected void lbTestWebDAVIncoming_Click(object sender, EventArgs e)
    {
        String strUrl = tbExchangeURL.Text.Trim();
        String strFromEmail = tbFromEmailWebDAV.Text.Trim();
        // If the URL or the email account is empty, the click does nothing and shows no message.
        if (strUrl != "" && strFromEmail != "")
        {
            // Uses the same password fallback as saving, so the stored password can be tested
            // without retyping it.
            TestWebDAVReceiveEmail(strUrl, tbUserName.Text.Trim(), GetWebDAVPassword(), strFromEmail);
        }
    }

    /// <summary>
    /// Success means the inbox search ran without throwing; any exception in the connection or
    /// query shows "Setting is not correct" and returns false.
    /// </summary>
    private bool TestWebDAVReceiveEmail(String strUrl, String strUser, String strPass, String strEmail)
    {
        try
        {
            NetworkCredential nc = new NetworkCredential(strUser, strPass);
            WebdavSession webdavSession = new WebdavSession(nc);

            // The mailbox address is the URL with one trailing slash, followed by the email
            // account: a URL ending in "/exchange" becomes "/exchange/" plus the account.
            if (!strUrl.EndsWith("/"))
            {
                strUrl += "/";
            }
            webdavSession.UserMailbox = strUrl + strEmail;

            Resource mbox = new Resource(webdavSession);
            Mailbox box = mbox.Mailbox;

            PropertyName[] properties = new PropertyName[1];
            properties[0] = ItemProperty.ContentClass;

            // Builds a query on the inbox that selects content class and matches only items whose
            // content class is a message.
            Independentsoft.Webdav.Exchange.Sql.Select select = new Independentsoft.Webdav.Exchange.Sql.Select(properties);
            Independentsoft.Webdav.Exchange.Sql.From from = new Independentsoft.Webdav.Exchange.Sql.From(box.Inbox);
            Independentsoft.Webdav.Exchange.Sql.Where where = new Independentsoft.Webdav.Exchange.Sql.Where();
            Independentsoft.Webdav.Exchange.Sql.Condition condition = new Independentsoft.Webdav.Exchange.Sql.Condition(ItemProperty.ContentClass, Independentsoft.Webdav.Exchange.Sql.Operator.Equal, ContentClassType.Message);

            where.Add(condition);

            Independentsoft.Webdav.Exchange.Sql.SqlQuery query = new Independentsoft.Webdav.Exchange.Sql.SqlQuery(select, from, where);

            MultiStatus mStatus = mbox.Search(query);
            SearchResult result = new SearchResult(mStatus, properties);

            Record[] searchResult = result.Record;

            if (webdavSession == null || mbox == null)
            {
                ShowMsg("Setting is not correct");
                return false;
            }
        }
        catch (Exception ex)
        {
            ex.ToString();
            ShowMsg("Setting is not correct");
            return false;
        }
        ShowMsg("Successfully connected");
        return true;
    }
}
