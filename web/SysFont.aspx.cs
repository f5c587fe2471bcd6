/*
 * Admin page for editing the application's font settings: font family, default font colour and
 * pixel size, and title font colour and pixel size. On first load it fills the dropdowns with
 * fixed choices and then selects the stored values. On Save it writes the five settings through
 * SysDA by the same keys it reads them with. It then calls AppBR.LoadGlobal on the application
 * state.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ASP;
using Infragistics.Web.UI.ListControls;


public partial class SysFont : System.Web.UI.Page
{
    protected new global_asax ApplicationInstance
    {
        get
        {
            return (global_asax)this.Context.ApplicationInstance;
        }
    }
    protected new DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before any control is filled or saved.
        LayUtil.CheckLoginAdmin(Session, Response);
        if (!IsPostBack)
        {
            // InitCtrl must run before LoadSettingValue so the dropdowns already hold their items
            // when the stored values are selected.
            InitCtrl();
            LoadSettingValue();
        }
        else
        {
            // Reapplies the posted colour text as both background and text colour, so each colour
            // box shows as a swatch of the value it holds.
            textFontColor.Style.Add("background-color", textFontColor.Text);
            textFontColor.Style.Add("color", textFontColor.Text);
            textTTLFontColor.Style.Add("background-color", textTTLFontColor.Text);
            textTTLFontColor.Style.Add("color", textTTLFontColor.Text);
        }
    }

    private void InitCtrl()
    {
        DropDownItem item = new DropDownItem("Verdana", "Verdana");
        ddFont.Items.Add(item);
        item = new DropDownItem("Arial", "Arial");
        ddFont.Items.Add(item);
        item = new DropDownItem("Sans-Serif", "Sans-Serif");
        ddFont.Items.Add(item);
        item = new DropDownItem("Times New Roman", "Times New Roman");
        ddFont.Items.Add(item);

        // Body sizes run from 8 to 20 inclusive, 13 items.
        for (int i = 8; i < 21; i++)
        {
            item = new DropDownItem(i.ToString(), i.ToString());
            ddFontSize.Items.Add(item);
        }
        // Title sizes run from 8 to 36 inclusive, 29 items.
        for (int i = 8; i < 37; i++)
        {
            item = new DropDownItem(i.ToString(), i.ToString());
            ddTTLFontSize.Items.Add(item);
        }

        LayUtil.SetFont(form1, Application);
    }

    private void SetDropDownOnOff(WebDropDown dd)
    {
        DropDownItem item = new DropDownItem("Off", "false");
        dd.Items.Add(item);
        item = new DropDownItem("On", "true");
        dd.Items.Add(item);
    }

    private void LoadSettingValue()
    {
        ddFont.SelectedValue = SysDA.GetSettingValue("appfont", Application);
        textFontColor.Text = SysDA.GetSettingValue("appdeffontcolor", Application);
        // Same swatch styling as on postback, using the stored colour.
        textFontColor.Style.Add("background-color", textFontColor.Text);
        textFontColor.Style.Add("color", textFontColor.Text);

        ddFontSize.SelectedValue = SysDA.GetSettingValue("appdeffontpx", Application);
        textTTLFontColor.Text = SysDA.GetSettingValue("apptitlefontcolor", Application);
        textTTLFontColor.Style.Add("background-color", textTTLFontColor.Text);
        textTTLFontColor.Style.Add("color", textTTLFontColor.Text);

        ddTTLFontSize.SelectedValue = SysDA.GetSettingValue("apptitlefontpx", Application);

    }
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();
        // The settings are saved first, so LoadGlobal runs after the new values have been written.
        AppBR br = new AppBR();
        br.LoadGlobal(Application);

    }

    /// <summary>
    /// Writes the colour box text exactly as entered, without checking it, and reports "Saved."
    /// whatever the calls return. It always returns true.
    /// </summary>
    private bool SaveSetting()
    {
        SysDA.SaveSettingValue("appfont", ddFont.SelectedValue, Application);
        SysDA.SaveSettingValue("appdeffontcolor", textFontColor.Text, Application);
        SysDA.SaveSettingValue("appdeffontpx", ddFontSize.SelectedValue, Application);
        SysDA.SaveSettingValue("apptitlefontcolor", textTTLFontColor.Text, Application);
        SysDA.SaveSettingValue("apptitlefontpx", ddTTLFontSize.SelectedValue, Application);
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
}
