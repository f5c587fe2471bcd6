// The Exchange Online settings (ExchangeOAuth.aspx), which the first commit lacks: the system settings menu
// opens it. It keeps the settings the mail service signs in to Exchange Online with (clientid, tenantid,
// clientsecret, exchangeusername, read by the service's ValidateExchangeEmail). Exchange's sign-in is not
// rebuilt: the page does not sign in, and says so.
using System;

public partial class ExchangeOAuth : System.Web.UI.Page
{
    private static readonly string[] arySettings = { "clientid", "tenantid", "clientsecret", "exchangeusername" };

    protected void Page_Load(object sender, EventArgs e)
    {
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            foreach (string strSetting in arySettings)
                Box(strSetting).Text = SysDA.GetSettingValue(strSetting, Application);
        }
        LayUtil.SetFont(form1, Application);
    }

    private System.Web.UI.WebControls.TextBox Box(string strSetting)
    {
        return (System.Web.UI.WebControls.TextBox)form1.FindControl("text" + strSetting);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (Box("exchangeusername").Text.Trim() != "" && !Box("exchangeusername").Text.Contains("@"))
        {
            lbMsg.Text = "The mailbox must be an email address.";
            return;
        }
        foreach (string strSetting in arySettings)
            SysDA.SaveSettingValue(strSetting, Box(strSetting).Text.Trim(), Application);
        lbMsg.Text = "Saved. Exchange Online cannot be reached from this installation; the mailbox is not signed in to.";
    }
}
