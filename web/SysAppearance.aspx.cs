/*
 * Lets an administrator choose the application's theme, default font, default font color and size,
 * and title font color and size. On the first request InitCtrl fills the font and size drop-downs
 * and styles the tabs from current application state. LoadSettingValue then selects the stored
 * values. Saving writes each value through SysDA.SaveSettingValue and points Infragistics app
 * styling at the theme's style set. It then reloads application-wide settings with
 * AppBR.LoadGlobal.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Infragistics.Web.UI.GridControls;
using Infragistics.WebUI.UltraWebChart;
using System.Drawing;
using System.Data.SqlClient;

public partial class SysAppearance : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // The admin check runs before any control is filled or any data source is configured.
        LayUtil.CheckLoginAdmin(Session, Response);

        // LoadSettingValue sets SelectedValue on the drop-downs, so InitCtrl must add their items
        // first.
        if (!IsPostBack)
        {
            InitCtrl();
            LoadSettingValue();
        }

        // These are assigned outside the IsPostBack check, so the data sources have a connection
        // string on every request, postbacks included.
        SqlDataSource1.ConnectionString = DataCommon.ConnectionString;
        SqlDataSource2.ConnectionString = DataCommon.ConnectionString;
    }

    private void InitCtrl()
    {

        // The tab fonts come from the settings already in application state, not from the stored
        // values that LoadSettingValue reads next.
        foreach (Infragistics.Web.UI.LayoutControls.ContentTabItem tI in wtSetting.Tabs)
        {
            tI.Font.Name = Application["appfont"].ToString();
            // A stored size of "12" becomes a FontUnit of "12px".
            tI.Font.Size = new FontUnit(Application["appdeffontpx"].ToString() + "px");
            tI.ForeColor = LayUtil.GetColorFrmStr(Application["appdeffontcolor"].ToString());
        }

        {
            // Each font item's value equals its text, so the stored appfont setting is the family
            // name itself.
            Infragistics.Web.UI.ListControls.DropDownItem pItem = new Infragistics.Web.UI.ListControls.DropDownItem("Verdana", "Verdana");
            ddFont.Items.Add(pItem);
            pItem = new Infragistics.Web.UI.ListControls.DropDownItem("Arial", "Arial");
            ddFont.Items.Add(pItem);
            pItem = new Infragistics.Web.UI.ListControls.DropDownItem("Sans-Serif", "Sans-Serif");
            ddFont.Items.Add(pItem);
            pItem = new Infragistics.Web.UI.ListControls.DropDownItem("Times New Roman", "Times New Roman");
            ddFont.Items.Add(pItem);

            // Body sizes run from 8 to 20 inclusive, giving 13 items.
            for (int i = 8; i < 21; i++)
            {
                pItem = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
                ddFontSize.Items.Add(pItem);
            }

            // Title sizes run from 8 to 36 inclusive, giving 29 items.
            for (int i = 8; i < 37; i++)
            {
                pItem = new Infragistics.Web.UI.ListControls.DropDownItem(i.ToString(), i.ToString());
                ddTTLFontSize.Items.Add(pItem);
            }

            LayUtil.SetFont(form1, Application);
        }
    }

    private void SetDropDownOnOff(Infragistics.Web.UI.ListControls.WebDropDown dd)
    {
        Infragistics.Web.UI.ListControls.DropDownItem pItem = new Infragistics.Web.UI.ListControls.DropDownItem("Off", "false");
        dd.Items.Add(pItem);
        pItem = new Infragistics.Web.UI.ListControls.DropDownItem("On", "true");
        dd.Items.Add(pItem);
    }

    private void LoadSettingValue()
    {

        // An unknown or missing theme name selects Renralio, so one radio button is always
        // checked.
        string pTheme = SysDA.GetSettingValue("apptheme", Application);
        switch (pTheme)
        {
            case "Appletini": radioAppletini.Checked = true; break;
            case "Caribbean": radioCaribbean.Checked = true; break;
            case "Claymation": radioClaymation.Checked = true; break;
            case "ElectricBlue": radioElectricBlue.Checked = true; break;
            case "Harvest": radioHarvest.Checked = true; break;
            case "LucidDream": radioLucidDream.Checked = true; break;
            case "Nautilus": radioNautilus.Checked = true; break;
            case "Office2007Black": radioOffice2007Black.Checked = true; break;
            case "Office2007Blue": radioOffice2007Blue.Checked = true; break;
            case "Office2007Silver": radioOffice2007Silver.Checked = true; break;
            case "Pear": radioPear.Checked = true; break;
            case "RedPlanet": radioRedPlanet.Checked = true; break;
            case "RubberBlack": radioRubberBlack.Checked = true; break;
            case "Trendy": radioTrendy.Checked = true; break;
            case "Renralio": radioRenralio.Checked = true; break;
            default: radioRenralio.Checked = true; break;
        }

        ddFont.SelectedValue = SysDA.GetSettingValue("appfont", Application);
        textFontColor.Text = SysDA.GetSettingValue("appdeffontcolor", Application);
        // The color string is used for both the background and the text color, so the box shows a
        // swatch; "#FF0000" gives a solid red box.
        textFontColor.Style.Add("background-color", textFontColor.Text);
        textFontColor.Style.Add("color", textFontColor.Text);
        ddFontSize.SelectedValue = SysDA.GetSettingValue("appdeffontpx", Application);
        textTTLFontColor.Text = SysDA.GetSettingValue("apptitlefontcolor", Application);
        textTTLFontColor.Style.Add("background-color", textTTLFontColor.Text);
        textTTLFontColor.Style.Add("color", textTTLFontColor.Text);
        ddTTLFontSize.SelectedValue = SysDA.GetSettingValue("apptitlefontpx", Application);

    }

    /// <summary>
    /// The reload must follow the save so that application state picks up the values just written.
    /// </summary>
    protected void imgSave_Click(object sender, ImageClickEventArgs e)
    {
        SaveSetting();

        //Reload the application setting
        AppBR aBR = new AppBR();
        aBR.LoadGlobal(Application);
    }

    private bool SaveSetting()
    {
        // If no theme radio button is checked, Office2007Silver is saved.
        string pTheme = "Office2007Silver";

        // The buttons are tested in this order, and the first checked one wins.
        if (radioAppletini.Checked) { pTheme = "Appletini"; }
        else if (radioCaribbean.Checked) { pTheme = "Caribbean"; }
        else if (radioClaymation.Checked) { pTheme = "Claymation"; }
        else if (radioElectricBlue.Checked) { pTheme = "ElectricBlue"; }
        else if (radioHarvest.Checked) { pTheme = "Harvest"; }
        else if (radioLucidDream.Checked) { pTheme = "LucidDream"; }
        else if (radioNautilus.Checked) { pTheme = "Nautilus"; }
        else if (radioOffice2007Black.Checked) { pTheme = "Office2007Black"; }
        else if (radioOffice2007Blue.Checked) { pTheme = "Office2007Blue"; }
        else if (radioOffice2007Silver.Checked) { pTheme = "Office2007Silver"; }
        else if (radioPear.Checked) { pTheme = "Pear"; }
        else if (radioRedPlanet.Checked) { pTheme = "RedPlanet"; }
        else if (radioRubberBlack.Checked) { pTheme = "RubberBlack"; }
        else if (radioTrendy.Checked) { pTheme = "Trendy"; }
        else if (radioRenralio.Checked) { pTheme = "Renralio"; }

        SysDA.SaveSettingValue("apptheme", pTheme, Application);

        Infragistics.WebUI.Shared.AppStyling.AppStylingManager settings = Infragistics.WebUI.Shared.AppStyling.AppStylingManager.Settings;
        settings.EnableAppStyling = true;
        settings.StyleSetPath = "~/ig_res/";
        // The style set is looked up under ~/ig_res/ by the name in Application["apptheme"];
        // ToString throws if that entry is missing.
        settings.StyleSetName = Application["apptheme"].ToString();

        // The font and color values are saved as entered; nothing here checks the color text.
        SysDA.SaveSettingValue("appfont", ddFont.SelectedValue, Application);
        SysDA.SaveSettingValue("appdeffontcolor", textFontColor.Text, Application);
        SysDA.SaveSettingValue("appdeffontpx", ddFontSize.SelectedValue, Application);

        SysDA.SaveSettingValue("apptitlefontcolor", textTTLFontColor.Text, Application);
        SysDA.SaveSettingValue("apptitlefontpx", ddTTLFontSize.SelectedValue, Application);

        lbMsg.Text = "Saved.";

        // Every path reaches this return, and imgSave_Click ignores the result.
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
