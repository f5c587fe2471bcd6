/*
 * Edits a company's alternative mail method: a CDO drop folder with a reply address, WebDAV access
 * to an Exchange mailbox, or the default method. The first load reads the company id from the
 * query string into ViewState and fills the controls from the company record; postbacks then take
 * the id from ViewState. Save checks the WebDAV fields, writes the chosen method through UserDA
 * and reloads the global application settings. The test buttons check that the drop folder exists,
 * send a message through CDO, or run a WebDAV inbox search, and each shows its outcome in a popup
 * through ShowMsg.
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
using System.IO;
using Infragistics.Web.UI.ListControls;
using System.Net;

public partial class UGCompanyMailCDO : System.Web.UI.Page
{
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
            // On postbacks the typed password is written back as the box's value attribute, so it
            // is rendered again; with GetWebDAVPassword, an empty box still means keep the stored
            // password.
            this.tbPassword.Attributes.Add("Value", this.tbPassword.Text);
        }
    }

    private void InitCtrl()
    {
        // Postback handlers use this ViewState copy of the id, so the company edited is fixed by
        // the first request.
        this.ViewState["sys_company_id"] = LayUtil.GetQueryString(Request, "sys_company_id");
        if (this.ViewState["sys_company_id"].ToString() == "")
        {
            // Without a company id the response ends before any control is set up.
            Response.End();
            return;
        }
        hlPendingEMails.NavigateUrl = "SysPendingOutEmails.aspx";
        lbTTL.Text = "Alternative Email settings for "+Application["appcompanyterm"]+" '" + this.ViewState["sys_company_id"] + "'";
        hlDefault.NavigateUrl = "UGCompanyMail.aspx?sys_company_id="+this.ViewState["sys_company_id"];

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

    /// <summary>
    /// The radio is chosen from inemailmethod: "cdo" and "webdav" fill their own fields, and any
    /// other value, including empty, selects SMTP/POP3. When there is no company row, every control
    /// keeps its default.
    /// </summary>
    private void LoadSettingValue()
    {
        string strCompanyId = this.ViewState["sys_company_id"].ToString();
        DataSet ds = UserDA.GetCompanyInfo(strCompanyId);
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return;
        }
        DataRow dr = ds.Tables[0].Rows[0];
        string strInMethod = dr["inemailmethod"].ToString();
        if (strInMethod == "cdo")
        {
            rbCDO.Checked = true;
            this.tbDropFolder.Text = dr["inemailcdodropfolder"].ToString();
            this.tbFromAddress.Text = dr["outemailcdofromaddress"].ToString();
        }
        else if (strInMethod == "webdav")
        {
            rbWebDAV.Checked = true;
            this.tbExchangeURL.Text = dr["inemailwebdavexchangeurl"].ToString();
            this.tbUserName.Text = dr["inemailwebdavusername"].ToString();
            // The stored password is not sent to the browser. An empty field keeps the stored
            // password when saving or testing.
            this.tbFromEmailWebDAV.Text = dr["inemailwebdavemail"].ToString();
        }
        else
        {
            rbSMTPPop3.Checked = true;
        }
        
    }

    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        // LoadGlobal runs after every save attempt, whether or not SaveSetting wrote anything.
        SaveSetting();

        AppBR appBr = new AppBR();
        appBr.LoadGlobal(Application);
    }



    /// <summary>
    /// Returns false only when a trimmed WebDAV field is blank. CDO fields are saved without checks
    /// and untrimmed, and the third choice stores method "default" with an empty folder and
    /// address.
    /// </summary>
    private bool SaveSetting()
    {
        if (rbCDO.Checked)
        {
            UserDA.SaveCompanyMailCDO(this.ViewState["sys_company_id"].ToString(), "cdo", this.tbDropFolder.Text, this.tbFromAddress.Text);
        }
        else if (rbWebDAV.Checked)
        {
            if (this.tbExchangeURL.Text.Trim() == "")
            {
                ShowMsg("Exchange Server URL cannot be empty.");
                return false;
            }
            if (this.tbUserName.Text.Trim() == "")
            {
                ShowMsg("User Name cannot be empty.");
                return false;
            }
            if (this.tbFromEmailWebDAV.Text.Trim() == "")
            {
                ShowMsg("Email Account cannot be empty.");
                return false;
            }
            // The password is trimmed before saving, so leading or trailing spaces are lost. An
            // empty field keeps the stored password.
            UserDA.SaveCompanyMailWebDAV(this.ViewState["sys_company_id"].ToString(), "webdav", this.tbExchangeURL.Text.Trim(), this.tbUserName.Text.Trim(), GetWebDAVPassword(), this.tbFromEmailWebDAV.Text.Trim());
        }
        else
        {
            UserDA.SaveCompanyMailCDO(this.ViewState["sys_company_id"].ToString(), "default", "", "");
        }
        this.lbMsg.Text = "Saved.";
        return true;
    }

    /// <summary>
    /// A typed password wins after trimming. An empty box falls back to the stored password, but
    /// only if the company already uses webdav; otherwise it returns an empty string. Example:
    /// switching from cdo to webdav with the box left empty saves an empty password.
    /// </summary>
    private string GetWebDAVPassword()
    {
        string strPass = this.tbPassword.Text.Trim();
        if (strPass != "") return strPass;
        DataSet ds = UserDA.GetCompanyInfo(this.ViewState["sys_company_id"].ToString());
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return "";
        if (ds.Tables[0].Rows[0]["inemailmethod"].ToString() != "webdav") return "";
        return ds.Tables[0].Rows[0]["inemailwebdavpassword"].ToString();
    }

    private void NavigateBack()
    {
    }

    protected void imgBack_Click(object sender, ImageClickEventArgs e)
    {
        NavigateBack();
    }

    private void ShowMsg(string strMsg)
    {
        lbPopMsg.Text = strMsg;

        dialogMsg.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        dialogMsg.MaintainLocationOnScroll = false;
        dialogMsg.InitialLocation = Infragistics.Web.UI.LayoutControls.DialogWindowPosition.Center;
    }

    private string GetSettingVal(string strSetting)
    {
        return SysDA.GetSettingValue(strSetting, Application);
    }

    /// <summary>
    /// This checks only that the trimmed path exists as a directory on the web server; a path the
    /// process cannot read is also reported as missing.
    /// </summary>
    protected void lbTestIncoming_Click(object sender, EventArgs e)
    {
        string strDropFolder = this.tbDropFolder.Text.Trim();
        if (strDropFolder == "")
        {
            ShowMsg("Drop folder cannot be empty.");
            return;
        }

        if (System.IO.Directory.Exists(strDropFolder))
        {
            ShowMsg("The Drop folder exists.");
        }
        else
        {
            ShowMsg("The Drop folder does not exist. Please specify a valid Drop folder.");
        }
    }

    protected void btnTestSend_Click(object sender, ImageClickEventArgs e)
    {
        // Unlike the other tests, these values are not trimmed, so a box holding only spaces
        // passes the empty check.
        string strToMail = this.tbToEmail.Text;
        if (strToMail == "")
        {
            ShowMsg("Send to email cannot be empty.");
            return;
        }
        string strFromMail = this.tbFromAddress.Text;
        if (strFromMail == "")
        {
            ShowMsg("Reply email cannot be empty.");
            return;
        }

        dialogSendEmail.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        string strResult = "";
        strResult = this.TestSendMail(strFromMail, strToMail, "Test email from Renralio ServiceDesk", "This is to test the SMTP Server");
        ShowMsg(strResult);
    }

    /// <summary>
    /// Builds a CDO message whose sendusing field is set to 1, the CDO pickup-directory mode, so
    /// Send drops the message into a folder instead of contacting a mail server, as the success
    /// text says. Errors while building the message return a fixed text, while errors from Send
    /// return the exception message.
    /// </summary>
    private string TestSendMail(string strFromMail, string strTo, string strSubject, string strBody)
    {
        CDO.Message msg = null;
        try
        {
            msg = new CDO.MessageClass();

            CDO.IConfiguration iConfg;
            iConfg = msg.Configuration;
            ADODB.Fields oFields;
            ADODB.Field oField;
            oFields = iConfg.Fields;
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            oField = oFields["http://schemas.microsoft.com/cdo/configuration/sendusing"];
            // The Update call after this commits the field change to the message configuration
            // before Send is called.
            oField.Value = 1;
            oFields.Update();

            //--------- E-Mail Body -------
            msg.HTMLBody = strBody;
            msg.Subject = strSubject;
            msg.From = strFromMail;
            msg.To = strTo;
        }
        catch (Exception ex)
        {
            return "Failed to construct CDO object.";
        }

        try
        {
            msg.Send();
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
        return "Successfully put mail in the Pickup Folder.";
    }

    protected void lbTestWebDAVIncoming_Click(object sender, EventArgs e)
    {
        string strExchgURL = this.tbExchangeURL.Text.Trim();
        string strEmail = this.tbFromEmailWebDAV.Text.Trim();
        // The test runs only when both the URL and the email are filled; otherwise nothing happens
        // and no message is shown. The user name may be empty.
        if (strExchgURL != "" && strEmail != "")
        {
            TestWebDAVReceiveEmail(strExchgURL, this.tbUserName.Text.Trim(), GetWebDAVPassword(), strEmail);
        }
    }

    private bool TestWebDAVReceiveEmail(string strUrl, string strUser, string strPass, string strEmail)
    {
        try
        {
            NetworkCredential credential = new NetworkCredential(strUser, strPass);
            Independentsoft.Webdav.Exchange.WebdavSession session = new Independentsoft.Webdav.Exchange.WebdavSession(credential);
            // The mailbox URL is the server URL, a slash if it is missing, then the email.
            // Example: ".../exchange" with account "box" gives ".../exchange/box".
            if (!strUrl.EndsWith("/"))
            {
                strUrl = strUrl+"/";
            }
            strUrl = strUrl + strEmail;

            session.UserMailbox = strUrl;

            Independentsoft.Webdav.Exchange.Resource resource = new Independentsoft.Webdav.Exchange.Resource(session);

            Independentsoft.Webdav.Exchange.Mailbox mailbox = resource.Mailbox;

            Independentsoft.Webdav.Exchange.PropertyName[] properties = {Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass};

            Independentsoft.Webdav.Exchange.Sql.Select select = new Independentsoft.Webdav.Exchange.Sql.Select(properties);

            Independentsoft.Webdav.Exchange.Sql.From from = new Independentsoft.Webdav.Exchange.Sql.From(mailbox.Inbox);

            Independentsoft.Webdav.Exchange.Sql.Where where = new Independentsoft.Webdav.Exchange.Sql.Where();
            Independentsoft.Webdav.Exchange.Sql.Condition contentClassCondition = new Independentsoft.Webdav.Exchange.Sql.Condition(Independentsoft.Webdav.Exchange.Properties.ItemProperty.ContentClass, Independentsoft.Webdav.Exchange.Sql.Operator.Equal
                    , Independentsoft.Webdav.Exchange.ContentClassType.Message);
            where.Add(contentClassCondition);

            Independentsoft.Webdav.Exchange.Sql.SqlQuery query = new Independentsoft.Webdav.Exchange.Sql.SqlQuery(select, from, where);

            // This inbox search for message items is the real connection check: any failure here
            // throws, and the catch reports it as an incorrect setting.
            Independentsoft.Webdav.Exchange.MultiStatus multistatus = resource.Search(query);
            Independentsoft.Webdav.Exchange.SearchResult searchResult = new Independentsoft.Webdav.Exchange.SearchResult(multistatus, properties);
            Independentsoft.Webdav.Exchange.SearchResultRecord[] m_items = searchResult.Record;

            if (session == null || resource == null)
            {
                ShowMsg("Setting is not correct");
                return false;
            }
        }
        catch (Exception ex)
        {
            ShowMsg("Setting is not correct");
            return false;
        }
        ShowMsg("Successfully connected");
        return true;
    }
}
