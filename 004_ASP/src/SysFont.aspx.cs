/*
 * Admin page for application-wide font settings: body font family, default color and pixel size,
 * plus title color and pixel size. First load fills the lists and reads the current values through
 * SysDA. Save writes them back under the same keys, such as "appfont" and "appdeffontpx", that
 * other pages read from Application. It then calls AppBR.LoadGlobal so the new values reach
 * Application.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.ListControls;

using System.Security.Cryptography;

public partial class SysFont : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		LayUtil.CheckLoginAdmin(Session, Response);
		
		if (!this.IsPostBack) 
		{
			InitCtrl();
			LoadSettingValue();
		}
		else
		{
			// Reapplies the swatch style from the posted text, so each color box shows whatever
			// color was submitted.
			textFontColor.Style.Add("background-color", textFontColor.Text);
			textFontColor.Style.Add("color", textFontColor.Text);
			textTTLFontColor.Style.Add("background-color", textTTLFontColor.Text);
			textTTLFontColor.Style.Add("color", textTTLFontColor.Text);
		}
	}

	private void InitCtrl()
	{
		DropDownItem ddItem = new DropDownItem("Verdana", "Verdana");
		ddFont.Items.Add(ddItem);
		ddItem = new DropDownItem("Arial", "Arial");
		ddFont.Items.Add(ddItem);
		ddItem = new DropDownItem("Sans-Serif", "Sans-Serif");
		ddFont.Items.Add(ddItem);
		ddItem = new DropDownItem("Times New Roman", "Times New Roman");
		ddFont.Items.Add(ddItem);

		// Body font sizes run from 8 to 20 and title sizes from 8 to 36.
		for (int i = 8; i < 21; i++)
		{
			ddItem = new DropDownItem(i.ToString(), i.ToString());
			ddFontSize.Items.Add(ddItem);
		}

		for (int i = 8; i < 37; i++)
		{
			ddItem = new DropDownItem(i.ToString(), i.ToString());
			ddTTLFontSize.Items.Add(ddItem);
		}

		LayUtil.SetFont(form1, this.Application);
	}

	private void SetDropDownOnOff(WebDropDown dd)
	{
		DropDownItem ddItem = new DropDownItem("Off", "false");
		dd.Items.Add(ddItem);
		ddItem = new DropDownItem("On", "true");
		dd.Items.Add(ddItem);
	}

	private void LoadSettingValue()
	{
		ddFont.SelectedValue = SysDA.GetSettingValue("appfont", this.Application);
		textFontColor.Text = SysDA.GetSettingValue("appdeffontcolor", this.Application);
		textFontColor.Style.Add("background-color", textFontColor.Text);
		textFontColor.Style.Add("color", textFontColor.Text);
		ddFontSize.SelectedValue = SysDA.GetSettingValue("appdeffontpx", this.Application);

		textTTLFontColor.Text = SysDA.GetSettingValue("apptitlefontcolor", this.Application);
		textTTLFontColor.Style.Add("background-color", textTTLFontColor.Text);
		textTTLFontColor.Style.Add("color", textTTLFontColor.Text);
		ddTTLFontSize.SelectedValue = SysDA.GetSettingValue("apptitlefontpx", this.Application);
	}

	/// <summary>
	/// Global settings are reloaded after saving so the new values take effect in Application.
	/// </summary>
	protected void imgSave_Click(object sender, ImageClickEventArgs e)
	{
		SaveSetting();

		AppBR appBR = new AppBR();
		appBR.LoadGlobal(this.Application);
	}

	private bool SaveSetting()
	{
		SysDA.SaveSettingValue("appfont", ddFont.SelectedValue, this.Application);
		SysDA.SaveSettingValue("appdeffontcolor", textFontColor.Text, this.Application);
		SysDA.SaveSettingValue("appdeffontpx", ddFontSize.SelectedValue, this.Application);

		SysDA.SaveSettingValue("apptitlefontcolor", textTTLFontColor.Text, this.Application);
		SysDA.SaveSettingValue("apptitlefontpx", ddTTLFontSize.SelectedValue, this.Application);
		
		// The confirmation is set unconditionally; SaveSetting always returns true.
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
