#region Using directives

using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;	

using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

#endregion
namespace Infragistics.WebUI.WebHtmlEditor
{
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Refreshes the format panel for the part named by selected in three steps: set which
		/// fields are enabled, blank every text and number field, then load that part's values from
		/// htmlBoxWorking. Names not listed in the switch (Buttons, Dialogs, Tabstrip, Down Level)
		/// fall to default, so their fields stay blank or zero.
		/// </summary>
		private void UpdateFormatPanel(string selected) {
			// These parts carry a text color and font name and size. Titlebar is in this list but
			// not in the font-style list further down, so it gets name and size without the bold
			// or italic boxes.
			if (selected == "Normal" || selected == "Highlight" || selected == "Progress Bar" || selected == "Titlebar" || selected == "Pane" || selected == "Menus" || selected == "Dropdowns" || selected == "Label" || selected == "Textbox") {
				this.cboFormatForecolor.Enabled = true;
				this.cboFormatFontname.Enabled = true;
				this.cboFormatFontsize.Enabled = true;
				this.cmdFormatForecolor.Enabled = true;
			}
			else {
				this.cboFormatForecolor.Enabled = false;
				this.cboFormatFontname.Enabled = false;
				this.cboFormatFontsize.Enabled = false;
				this.cmdFormatForecolor.Enabled = false;
			}
			// No load case below exists for these four names, so disabling back color keeps an
			// empty field from being edited.
			if (selected == "Buttons" || selected == "Dialogs" || selected == "Tabstrip" || selected == "Down Level") {
				this.cboFormatBackcolor.Enabled = false;
				this.cmdFormatBackcolor.Enabled = false;
			}
			else {
				this.cboFormatBackcolor.Enabled = true;
				this.cmdFormatBackcolor.Enabled = true;
			}
			// Titlebar joins the four names with no load case here: its switch case reads no size
			// or border values.
			if (selected == "Buttons" || selected == "Dialogs" || selected == "Tabstrip" || selected == "Titlebar" || selected == "Down Level") {
				this.updownFormatBorderWidth.Enabled = false;
				this.updownFormatWidth.Enabled = false;
				this.updownFormatHeight.Enabled = false;
				this.cboFormatBorderStyle.Enabled = false;
				this.cboFormatBorderColor.Enabled = false;
				this.cmdFormatBorderColor.Enabled = false;
			}
			else {
				// Highlight has border color and style but no border width of its own, and its
				// case below never loads one, so the width box stays at the cleared 0.
				if (selected == "Highlight") {
					this.updownFormatBorderWidth.Enabled = false;
				}
				else {
					this.updownFormatBorderWidth.Enabled = true;
				}
				this.updownFormatWidth.Enabled = true;
				this.updownFormatHeight.Enabled = true;
				this.cboFormatBorderStyle.Enabled = true;
				this.cboFormatBorderColor.Enabled = true;
				this.cmdFormatBorderColor.Enabled = true;
			}
			if (selected == "Normal" || selected == "Highlight" || selected == "Progress Bar" || selected == "Pane" || selected == "Menus" || selected == "Dropdowns" || selected == "Label" || selected == "Textbox") {
				this.chkFormatFontBold.Enabled = true;
				this.chkFormatFontItalic.Enabled = true;
				this.chkFormatFontUnderline.Enabled = true;
				this.chkFormatFontStrikeout.Enabled = true;
				this.chkFormatFontOverline.Enabled = true;
			}
			else {
				this.chkFormatFontBold.Enabled = false;
				this.chkFormatFontItalic.Enabled = false;
				this.chkFormatFontUnderline.Enabled = false;
				this.chkFormatFontStrikeout.Enabled = false;
				this.chkFormatFontOverline.Enabled = false;
			}
			// The two special colors are enabled for Menus and Titlebar. Only Menus loads them
			// below; for Titlebar they stay blank.
			if (selected == "Menus" || selected == "Titlebar") {
				this.cboFormatSpecialColor1.Enabled = true;
				this.cboFormatSpecialColor2.Enabled = true;
				this.cmdFormatSpecialColor1.Enabled = true;
				this.cmdFormatSpecialColor2.Enabled = true;
			}
			else {
				this.cboFormatSpecialColor1.Enabled = false;
				this.cboFormatSpecialColor2.Enabled = false;
				this.cmdFormatSpecialColor1.Enabled = false;
				this.cmdFormatSpecialColor2.Enabled = false;
			}
			// The cursor box is enabled for all three mouse states, but only Mouse Over loads a
			// cursor value.
			if (selected == "Mouse Over" || selected == "Mouse Down" || selected == "Mouse Up") {
				this.cboFormatCursor.Enabled = true;
			}
			else {
				this.cboFormatCursor.Enabled = false;
			}
			// Only Buttons disables the image size fields. Every other part leaves them enabled,
			// though only Default and the mouse states load a value into them.
			if (selected == "Buttons") {
				this.lblFormatImageWidth.Enabled = false;
				this.lblFormatImageHeight.Enabled = false;
				this.lblFormatpx2.Enabled = false;
				this.lblFormatpx3.Enabled = false;
				this.updownFormatImageWidth.Enabled = false;
				this.updownFormatImageHeight.Enabled = false;
			}
			else {
				this.lblFormatImageWidth.Enabled = true;
				this.lblFormatImageHeight.Enabled = true;
				this.lblFormatpx2.Enabled = true;
				this.lblFormatpx3.Enabled = true;
				this.updownFormatImageWidth.Enabled = true;
				this.updownFormatImageHeight.Enabled = true;
			}
			// This reset runs on every call, so a part without a load case shows empty fields
			// rather than the previous part's values. The font check boxes are not part of it; a
			// part with no font case keeps the earlier check states. Setting a NumericUpDown Value
			// outside Minimum..Maximum throws, so 0 must stay within each box's range.
			this.cboFormatForecolor.Text = "";                          
			this.cboFormatBackcolor.Text = "";
			this.cboFormatBorderColor.Text = "";
			this.updownFormatWidth.Value = 0;
			this.updownFormatHeight.Value = 0;
			this.updownFormatBorderWidth.Value = 0;
			this.cboFormatBorderStyle.Text = "";
			this.cboFormatFontname.Text = "";
			this.cboFormatFontsize.Text = "";
			this.cboFormatSpecialColor1.Text = "";
			this.cboFormatSpecialColor2.Text = "";
			this.cboFormatCursor.Text = "";
			this.updownFormatImageWidth.Value = 0;
			this.updownFormatImageHeight.Value = 0;
			switch (selected) {
				case "WebHtmlEditor":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.BackColor);
					// Unit.Value is the bare number, whatever the unit type, so 100% and 100px
					// both load as 100. Convert.ToInt32(double) rounds half to even: 12.5 becomes
					// 12, 13.5 becomes 14. It throws OverflowException outside the Int32 range,
					// and the box throws if the result is outside its range.
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.BorderStyle.ToString();
					break;
				case "Toolbar":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.Toolbar.BackColor);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.Toolbar.BorderColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.Toolbar.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.Toolbar.Height.Value);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.Toolbar.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.Toolbar.BorderStyle.ToString();
					break;
				case "Text Window":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.TextWindow.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TextWindow.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TextWindow.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.TextWindow.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TextWindow.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.TextWindow.BorderStyle.ToString();
					break;
				// Normal and Highlight share the TabStrip width, height and font. Only the colors
				// and, for Highlight, the border style differ between them.
				case "Normal":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.TabStrip.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.TabStrip.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.TabStrip.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.TabStrip.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.TabStrip.Font.Name;
					// The invariant culture keeps the decimal point fixed, so 8.5 is shown as
					// "8.5" on a system whose culture writes "8,5".
					this.cboFormatFontsize.Text = htmlBoxWorking.TabStrip.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.TabStrip.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.TabStrip.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.TabStrip.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.TabStrip.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.TabStrip.Font.Overline;
					break;
				case "Highlight":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.TabStrip.HighlightForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.TabStrip.HighlightBackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.TabStrip.HighlightBorderColor);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.TabStrip.HighlightBorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.TabStrip.Font.Name;
					this.cboFormatFontsize.Text = htmlBoxWorking.TabStrip.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.TabStrip.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.TabStrip.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.TabStrip.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.TabStrip.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.TabStrip.Font.Overline;
					break;
				case "Progress Bar":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.ProgressBar.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.ProgressBar.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ProgressBar.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ProgressBar.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.ProgressBar.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ProgressBar.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.ProgressBar.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.ProgressBar.Font.Name;
					this.cboFormatFontsize.Text = htmlBoxWorking.ProgressBar.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.ProgressBar.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.ProgressBar.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.ProgressBar.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.ProgressBar.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.ProgressBar.Font.Overline;
					break;
				// Default and the three mouse states all read the same ButtonStyle width, height,
				// border width and image size. Only back color, border color and border style are
				// kept per state.
				case "Default":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.ButtonStyle.BorderStyle.ToString();
					// ImageWidth and ImageHeight are converted directly, not through .Value, so
					// they are plain numbers here rather than Units.
					this.updownFormatImageWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageWidth);
					this.updownFormatImageHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageHeight);
					break;
				case "Mouse Over":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseOverBackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseOverBorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.ButtonStyle.MouseOverBorderStyle.ToString();
					// Cursor is loaded only in this case and shown as its ToString() name.
					this.cboFormatCursor.Text = htmlBoxWorking.ButtonStyle.Cursor.ToString();
					this.updownFormatImageWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageWidth);
					this.updownFormatImageHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageHeight);
					break;
				case "Mouse Down":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseDownBackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseDownBorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.ButtonStyle.MouseDownBorderStyle.ToString();
					this.updownFormatImageWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageWidth);
					this.updownFormatImageHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageHeight);
					break;
				case "Mouse Up":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseUpBackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseUpBorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.ButtonStyle.MouseUpBorderStyle.ToString();
					this.updownFormatImageWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageWidth);
					this.updownFormatImageHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageHeight);
					break;
				// Titlebar loads only fore and back color and a font name and size. The font comes
				// from the separate TitlebarFontName and TitlebarFontSize properties, not from a
				// Font object.
				case "Titlebar":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.DialogStyle.TitlebarForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.DialogStyle.TitlebarBackColor);
					this.cboFormatFontname.Text = htmlBoxWorking.DialogStyle.TitlebarFontName;
					this.cboFormatFontsize.Text = htmlBoxWorking.DialogStyle.TitlebarFontSize.ToString(CultureInfo.InvariantCulture);
					break;
				case "Pane":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.DialogStyle.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.DialogStyle.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DialogStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DialogStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.DialogStyle.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DialogStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.DialogStyle.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.DialogStyle.Font.Name;
					this.cboFormatFontsize.Text = htmlBoxWorking.DialogStyle.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.DialogStyle.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.DialogStyle.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.DialogStyle.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.DialogStyle.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.DialogStyle.Font.Overline;
					break;
				case "Menus":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.MenuStyle.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.MenuStyle.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.MenuStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.MenuStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.MenuStyle.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.MenuStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.MenuStyle.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.MenuStyle.Font.Name;
					this.cboFormatFontsize.Text = htmlBoxWorking.MenuStyle.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.MenuStyle.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.MenuStyle.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.MenuStyle.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.MenuStyle.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.MenuStyle.Font.Overline;
					// For Menus, special color 1 is ImageColumnColor and special color 2 is
					// MouseOverColor. These match the fallback labels set in UpdateFormatSpecial.
					this.cboFormatSpecialColor1.Text = this.SetColor(htmlBoxWorking.MenuStyle.ImageColumnColor);
					this.cboFormatSpecialColor2.Text = this.SetColor(htmlBoxWorking.MenuStyle.MouseOverColor);
					break;
				case "Dropdowns":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.DropDownStyle.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.DropDownStyle.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DropDownStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DropDownStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.DropDownStyle.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DropDownStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.DropDownStyle.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.DropDownStyle.Font.Name;
					this.cboFormatFontsize.Text = htmlBoxWorking.DropDownStyle.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.DropDownStyle.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.DropDownStyle.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.DropDownStyle.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.DropDownStyle.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.DropDownStyle.Font.Overline;
					break;
				case "Label":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.DownlevelLabel.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.DownlevelLabel.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DownlevelLabel.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DownlevelLabel.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.DownlevelLabel.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DownlevelLabel.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.DownlevelLabel.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.DownlevelLabel.Font.Name;
					this.cboFormatFontsize.Text = htmlBoxWorking.DownlevelLabel.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.DownlevelLabel.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.DownlevelLabel.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.DownlevelLabel.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.DownlevelLabel.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.DownlevelLabel.Font.Overline;
					break;
				case "Textbox":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.DownlevelTextArea.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.DownlevelTextArea.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DownlevelTextArea.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DownlevelTextArea.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.DownlevelTextArea.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.DownlevelTextArea.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.DownlevelTextArea.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.DownlevelTextArea.Font.Name;
					this.cboFormatFontsize.Text = htmlBoxWorking.DownlevelTextArea.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.DownlevelTextArea.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.DownlevelTextArea.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.DownlevelTextArea.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.DownlevelTextArea.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.DownlevelTextArea.Font.Overline;
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Shows or hides the special section of the panel. With cursor true it shows the cursor
		/// box and image size fields. With cursor false it shows the two special colors instead. If
		/// visible is false, everything in the section is hidden whatever cursor is.
		/// </summary>
		private void UpdateFormatSpecial(bool visible, bool cursor) {
			this.lblFormatSpecial.Visible = visible;
			this.lblFormatSpecialLine.Visible = visible;
			this.lblFormatSpecialColor1.Visible = visible;
			this.cboFormatSpecialColor1.Visible = (visible && !cursor);
			this.cmdFormatSpecialColor1.Visible = (visible && !cursor);
			this.lblFormatSpecialColor2.Visible = (visible && !cursor);
			this.cboFormatSpecialColor2.Visible = (visible && !cursor);
			this.cmdFormatSpecialColor2.Visible = (visible && !cursor);
			this.lblFormatImageWidth.Visible = (visible && cursor);
			this.updownFormatImageWidth.Visible = (visible && cursor);
			this.lblFormatpx2.Visible = (visible && cursor);
			this.lblFormatImageHeight.Visible = (visible && cursor);
			this.updownFormatImageHeight.Visible = (visible && cursor);
			this.lblFormatpx3.Visible = (visible && cursor);
			this.cboFormatCursor.Visible = (visible && cursor);
			string resourceString;
			if (cursor) {
				// Each label is read from the form's resources. A null or empty string falls back
				// to fixed English text, so a missing resource never leaves a label blank.
				resourceString = resource.GetString("lblFormatSpecial_Cursor.Text");
				if (resourceString == null || resourceString.Length == 0) {
					resourceString = "Button";
				}
				this.lblFormatSpecial.Text = resourceString;
				resourceString = resource.GetString("lblFormatSpecialColor1_Cursor.Text");
				if (resourceString == null || resourceString.Length == 0) {
					resourceString = "Cursor Style:";
				}
				this.lblFormatSpecialColor1.Text = resourceString;
			}
			else {
				// The label set is chosen from the current selection, not from a parameter. The
				// selection must therefore already point at the new part when this runs.
				if (this.GetFormatObjectsSelectedText() == "Titlebar") {
					resourceString = resource.GetString("lblFormatSpecial_TitleBar.Text");
					if (resourceString == null || resourceString.Length == 0) {
						resourceString = "Title X";
					}
					this.lblFormatSpecial.Text = resourceString;
					resourceString = resource.GetString("lblFormatSpecialColor1_TitleBar.Text");
					if (resourceString == null || resourceString.Length == 0) {
						resourceString = "Fore Color";
					}
					this.lblFormatSpecialColor1.Text = resourceString;
					resourceString = resource.GetString("lblFormatSpecialColor2_TitleBar.Text");
					if (resourceString == null || resourceString.Length == 0) {
						resourceString = "Back Color";
					}
					this.lblFormatSpecialColor2.Text = resourceString;
				}
				else {
					resourceString = resource.GetString("lblFormatSpecial.Text");
					if (resourceString == null || resourceString.Length == 0) {
						resourceString = "Menu";
					}
					this.lblFormatSpecial.Text = resourceString;
					resourceString = resource.GetString("lblFormatSpecialColor1.Text");
					if (resourceString == null || resourceString.Length == 0) {
						resourceString = "Image column color:";
					}
					this.lblFormatSpecialColor1.Text = resourceString;
					resourceString = resource.GetString("lblFormatSpecialColor2.Text");
					if (resourceString == null || resourceString.Length == 0) {
						resourceString = "Mouse over color:";
					}
					this.lblFormatSpecialColor2.Text = resourceString;
				}
			}
		}
		/// <summary>
		/// Opens the color builder seeded with the trimmed field text. A null result leaves the
		/// field as it was. A non-null result is written to Text, which raises TextChanged and lets
		/// that handler store the value.
		/// </summary>
		private void cmdFormatForecolor_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatForecolor.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatForecolor.Text = oldColorValue;
			}
		}
		private void cmdFormatBackcolor_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatBackcolor.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatBackcolor.Text = oldColorValue;
			}
		}
		private void cmdFormatBorderColor_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatBorderColor.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatBorderColor.Text = oldColorValue;
			}
		}
		private void cmdFormatSpecialColor1_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatSpecialColor1.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatSpecialColor1.Text = oldColorValue;
			}
		}
		private void cmdFormatSpecialColor2_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatSpecialColor2.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatSpecialColor2.Text = oldColorValue;
			}
		}
		/// <summary>
		/// Writes the edited text color into the matching part of htmlBoxWorking. While
		/// switchingFormatObjects is true, nothing is written. Filling the panel sets Text first to
		/// "" and then to the loaded value, and each step would otherwise be stored on the part.
		/// </summary>
		private void cboFormatForecolor_TextChanged(object sender, System.EventArgs e) {
			if (!(switchingFormatObjects)) {
				try {
					// The Apply caption is reset to strApply before the color is read. It changes
					// even when the text cannot be turned into a color.
					cmdApply.Text = strApply;
					string objectTitle = this.GetFormatObjectsSelectedText();
					switch (objectTitle) {
						case "Normal":
							// If GetColor throws, the empty catch below swallows it and the
							// assignment is skipped. The part keeps its earlier color while the
							// field shows the unparsed text.
							htmlBoxWorking.TabStrip.ForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Highlight":
							htmlBoxWorking.TabStrip.HighlightForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.ForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Titlebar":
							htmlBoxWorking.DialogStyle.TitlebarForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.ForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.ForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.ForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.ForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.ForeColor = GetColor(this.cboFormatForecolor.Text.Trim());
							break;
						// Parts with no fore color case, such as WebHtmlEditor, the toolbar and
						// the button states, are never written from this field.
						default:
							break;
					}
				}
				catch {
				}
			}
		}
	}
}
