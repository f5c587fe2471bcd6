/*
 * Admin page for the Exchange connection settings stored under the "appabsenceexchange" keys, with
 * a button to test them. The first request fills the version dropdown and loads the stored values.
 * Saving writes each field, keeps the stored password when the field is empty, and then calls
 * AppBR.LoadGlobal with the Application state. The test creates an appointment through LayUtil and
 * deletes it again when creation succeeds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Exchange.WebServices.Data;
using System.Web.Configuration;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Infragistics.Web.UI;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.GridControls;

public partial class UserAbsenceExchange : System.Web.UI.Page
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
            // On postbacks the typed password is written back into the input's Value attribute,
            // because a password-mode text box does not render its text on its own.
            tbPassword.Attributes.Add("Value", tbPassword.Text);
        }
    }

    private void InitCtrl()
    {
        dialogTestUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        //Exchange server version
        Infragistics.Web.UI.ListControls.DropDownItem defaultversion;
        // Exchange 2003 uses the literal value "2003", while the others use the ExchangeVersion
        // enum's integer value as a string. The stored version setting holds one of these strings.
        defaultversion = new Infragistics.Web.UI.ListControls.DropDownItem("Exchange 2003", "2003");
        ddExchangeVersion.Items.Add(defaultversion);

        defaultversion = new Infragistics.Web.UI.ListControls.DropDownItem("Exchange 2007 SP1", ((int)ExchangeVersion.Exchange2007_SP1).ToString());
        ddExchangeVersion.Items.Add(defaultversion);

        defaultversion = new Infragistics.Web.UI.ListControls.DropDownItem("Exchange 2010", ((int)ExchangeVersion.Exchange2010).ToString());
        ddExchangeVersion.Items.Add(defaultversion);

        defaultversion = new Infragistics.Web.UI.ListControls.DropDownItem("Exchange 2010 SP1", ((int)ExchangeVersion.Exchange2010_SP1).ToString());
        ddExchangeVersion.Items.Add(defaultversion);

        defaultversion = new Infragistics.Web.UI.ListControls.DropDownItem("Exchange 2010 SP2", ((int)ExchangeVersion.Exchange2010_SP2).ToString());
        ddExchangeVersion.Items.Add(defaultversion);

        defaultversion = new Infragistics.Web.UI.ListControls.DropDownItem("Exchange 2013", ((int)ExchangeVersion.Exchange2013).ToString());
        ddExchangeVersion.Items.Add(defaultversion);

        LayUtil.SetFont(form1, Application);
    }
    private void LoadSettingValue()
    {
        tbServerUrl.Text = SysDA.GetSettingValue("appabsenceexchangeurl", Application);
        ddExchangeVersion.SelectedValue = SysDA.GetSettingValue("appabsenceexchangeversion", Application);
        tbUser.Text = SysDA.GetSettingValue("appabsenceexchangeuser", Application);
        // The stored password is not sent to the browser; an empty field keeps the stored value.
        tbPassword.Attributes.Remove("Value");
        string strUseEmail = SysDA.GetSettingValue("appabsenceexchangeuseemail", Application);
        // Convert.ToBoolean reads the "True"/"False" text that SaveSetting writes. Any other
        // non-empty text throws a FormatException, and an empty or null setting leaves the box
        // unchecked.
        if (!String.IsNullOrEmpty(strUseEmail))
        {
            if (Convert.ToBoolean(strUseEmail))
            {
                chkUseEmail.Checked = true;
            }
            else
            {
                chkUseEmail.Checked = false;
            }
        }
        else
        {
            chkUseEmail.Checked = false;
        }
    }

    protected void btnSave_Click(object sender, ImageClickEventArgs e)
    {
        // The result of SaveSetting is not checked. LoadGlobal runs only after every setting has
        // been written.
        SaveSetting();
        AppBR br = new AppBR();
        br.LoadGlobal(Application);
    }
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appabsenceexchangeurl", tbServerUrl.Text.Trim(), Application);
        SysDA.SaveSettingValue("appabsenceexchangeversion", ddExchangeVersion.SelectedValue, Application);
        SysDA.SaveSettingValue("appabsenceexchangeuser", tbUser.Text.Trim(), Application);
        // The password is trimmed like the other fields, so leading and trailing spaces are not
        // stored. An empty field keeps the stored password.
        if (tbPassword.Text.Trim() != "")
            SysDA.SaveSettingValue("appabsenceexchangepass", tbPassword.Text.Trim(), Application);

        // bool.ToString stores "True" or "False", which LoadSettingValue converts back.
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
    /// <summary>
    /// The test uses the values currently in the form, not the saved settings; only an empty
    /// password field takes the saved password. It creates a
    /// two-hour appointment for the test address starting now and, if that succeeds, deletes it
    /// again by its id.
    /// </summary>
    protected void btnTest_Click(object sender, ImageClickEventArgs e)
    {
        lbMsg.Text = "";
        string strServiceURL = tbServerUrl.Text.Trim();
        string strVersion = ddExchangeVersion.SelectedValue;
        string strExchangeName = tbUser.Text.Trim();
        string strExchangePwd = tbPassword.Text.Trim();
        // Mirrors saving: an empty field falls back to the stored password.
        if (strExchangePwd == "")
            strExchangePwd = SysDA.GetSettingValue("appabsenceexchangepass", Application);
        if (strServiceURL == "")
        {
            lbMsg.Text = "Please specify Exchange Server URL.";
            return;
        }
        string strEmailSubject = "Test Appointment From LSD";
        // The test appointment spans two hours from the server's current local time.
        DateTime startTime = DateTime.Now;
        DateTime endTime = startTime.AddHours(2);
        string strErr = "";
        string strEmailAddr = tbTestUser.Text.Trim();
        string uniqueItemId = "";
        if (LayUtil.CreateExchangeAppointment(strServiceURL, strVersion, strExchangeName, strExchangePwd, strEmailAddr, strEmailSubject, startTime, endTime, out uniqueItemId, out strErr))
        {
            lbMsg.Text = "Connected Successfully.";
            // The delete result and its error text are not checked, so the message reports only
            // whether creation succeeded. The account name is passed again as the last argument.
            LayUtil.DeleteExchangeAppointment(strServiceURL, strVersion, strExchangeName, strExchangePwd, uniqueItemId, out strErr, strExchangeName);
        }
        else
        {
            // The library's error text is shown with "impersonation principal name" reworded to
            // "test user name", which matches this form's wording.
            lbMsg.Text = "Failed. Details:" + strErr.Replace("impersonation principal name", "test user name");
        }
        // The test user dialog is hidden after every test, whether it succeeded or failed.
        dialogTestUser.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }
}
