/*
 * Admin page for the Exchange settings used for absence appointments: the server URL, version,
 * account, password and a use-email flag. First load fills the version list and shows the stored
 * settings. Save writes them back and reloads the application globals through AppBR. Test uses
 * LayUtil to create a two-hour appointment for the entered test user and deletes it again when
 * creation succeeds. The stored password is never put into the field, and a blank field keeps the
 * stored password for both saving and testing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Microsoft.Exchange.WebServices.Data;

using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.Web.UI.ListControls;



public partial class UserAbsenceExchange : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only a logged-in admin gets past this check, which runs on every request.
        LayUtil.CheckLoginAdmin(Session, Response);

        if (!IsPostBack)
        {
            InitCtrl();

            LoadSettingValue();
        }
        else
        {
            // On postback the typed password is written back into the Value attribute, so the box
            // shows the entered text again after the round trip.
            tbPassword.Attributes.Add("Value", tbPassword.Text);
        }
    }

    private void InitCtrl()
    {
        dialogTestUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;

        // The 2003 entry's value is the plain string "2003". The others use the integer value of
        // the ExchangeVersion enum as text, and this string is what gets saved and passed to
        // LayUtil.
        DropDownItem item = new DropDownItem("Exchange 2003", "2003");
        ddExchangeVersion.Items.Add(item);

        item = new DropDownItem("Exchange 2007 SP1", ((int)ExchangeVersion.Exchange2007_SP1).ToString());
        ddExchangeVersion.Items.Add(item);

        item = new DropDownItem("Exchange 2010", ((int)ExchangeVersion.Exchange2010).ToString());
        ddExchangeVersion.Items.Add(item);

        item = new DropDownItem("Exchange 2010 SP1", ((int)ExchangeVersion.Exchange2010_SP1).ToString());
        ddExchangeVersion.Items.Add(item);

        item = new DropDownItem("Exchange 2010 SP2", ((int)ExchangeVersion.Exchange2010_SP2).ToString());
        ddExchangeVersion.Items.Add(item);

        item = new DropDownItem("Exchange 2013", ((int)ExchangeVersion.Exchange2013).ToString());
        ddExchangeVersion.Items.Add(item);

        LayUtil.SetFont(form1, Application);
    }

    private void LoadSettingValue()
    {
        tbServerUrl.Text = SysDA.GetSettingValue("appabsenceexchangeurl", Application);
        // The stored version string selects the entry with the same value.
        ddExchangeVersion.SelectedValue = SysDA.GetSettingValue("appabsenceexchangeversion", Application);
        tbUser.Text = SysDA.GetSettingValue("appabsenceexchangeuser", Application);
        // The stored password is not sent to the browser; an empty field keeps the stored value.
        tbPassword.Attributes.Remove("Value");
        // A missing or empty setting leaves the box unchecked. Otherwise Convert.ToBoolean parses
        // the "True"/"False" text that SaveSetting writes, and any other text makes it throw
        // FormatException.
        if (!string.IsNullOrEmpty(SysDA.GetSettingValue("appabsenceexchangeuseemail", Application)))
            if (Convert.ToBoolean(SysDA.GetSettingValue("appabsenceexchangeuseemail", Application)))
                chkUseEmail.Checked = true;
            else
                chkUseEmail.Checked = false;
        else
            chkUseEmail.Checked = false;
    }

    protected void btnSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();

        // After saving, the globals are reloaded into Application so later reads see the new
        // values.
        AppBR appBR = new AppBR();
        appBR.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appabsenceexchangeurl", tbServerUrl.Text.Trim(), Application);
        SysDA.SaveSettingValue("appabsenceexchangeversion", ddExchangeVersion.SelectedValue, Application);
        SysDA.SaveSettingValue("appabsenceexchangeuser", tbUser.Text.Trim(), Application);
        // A blank password field leaves the stored password unchanged.
        if (tbPassword.Text.Trim() != "")
            SysDA.SaveSettingValue("appabsenceexchangepass", tbPassword.Text.Trim(), Application);
        SysDA.SaveSettingValue("appabsenceexchangeuseemail", chkUseEmail.Checked.ToString(), Application);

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

    protected void btnTest_Click(object sender, ImageClickEventArgs e)
    {
        lbMsg.Text = "";
        string strUrl = tbServerUrl.Text.Trim();
        string strVer = ddExchangeVersion.SelectedValue;
        string strUser = tbUser.Text.Trim();
        string strPass = tbPassword.Text.Trim();
        // With the field blank, the test uses the stored password.
        if (strPass == "")
            strPass = SysDA.GetSettingValue("appabsenceexchangepass", Application);

        if (strUrl == "")
        {
            lbMsg.Text = "Please specify Exchange Server URL.";
            return;
        }

        string strErrMsg = "";
        string strAppID = "";
        DateTime dtBegin = DateTime.Now;
        // The appointment runs from now to two hours later. Its id comes back through strAppID so
        // the delete below can find it.
        if (LayUtil.CreateExchangeAppointment(strUrl, strVer, strUser, strPass, tbTestUser.Text.Trim(), "Test Appointment From LSD", dtBegin, dtBegin.AddHours(2), out strAppID, out strErrMsg))
        {
            lbMsg.Text = "Connected Successfully.";
            // The delete's outcome and error text are not shown, so the message stays "Connected
            // Successfully."
            LayUtil.DeleteExchangeAppointment(strUrl, strVer, strUser, strPass, strAppID, out strErrMsg, strUser);
        }
        else
        {
            // The library's error text is reworded so it refers to the test user name field on
            // this page.
            lbMsg.Text = "Failed. Details:" + strErrMsg.Replace("impersonation principal name", "test user name");
        }
        // The test dialog is hidden after each attempt, but not after the early return for a
        // missing URL.
        dialogTestUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }
}
