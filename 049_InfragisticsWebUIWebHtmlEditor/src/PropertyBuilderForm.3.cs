using System;
using System.Drawing;
using System.Web.UI.WebControls;
using BorderStyle = System.Web.UI.WebControls.BorderStyle;

using System.Windows.Forms;
using Infragistics.WebUI.WebHtmlEditor;
using Infragistics.WebUI.WebHtmlEditor.Design;

namespace Infragistics.WebUI.WebHtmlEditor
{
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each handler in this file follows one pattern. When switchingFormatObjects is set, it
		/// does nothing, so loading another format object's values into the controls does not write
		/// them back onto the working copy. Otherwise it changes the Apply button text and writes
		/// the control's value onto the part named by GetFormatObjectsSelectedText. Any exception
		/// is swallowed, so half-typed or unparsable input simply leaves the previous value in
		/// place.
		/// </summary>
		private void cboFormatBackcolor_TextChanged(object sender, System.EventArgs e)
		{
			// This guard must stay ahead of the Apply text change as well as the writes. Without
			// it, filling the controls for a newly selected part would mark the dialog as changed
			// and copy those values onto whatever part the selection now names.
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					// The selected text is matched against fixed captions. A caption changed in
					// the list without changing these cases matches nothing, and the edit is
					// silently ignored.
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						// The cast makes the assignment go through WebControl's members rather
						// than any member of the same name declared on htmlBoxWorking's own type.
						case "WebHtmlEditor":
							((WebControl)htmlBoxWorking).BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Toolbar":
							htmlBoxWorking.Toolbar.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Text Window":
							htmlBoxWorking.TextWindow.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						// Normal and Highlight are two states of the tab strip. Here, unlike width
						// and height, each state has its own back colour property.
						case "Normal":
							htmlBoxWorking.TabStrip.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Highlight":
							htmlBoxWorking.TabStrip.HighlightBackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						// Default and the three mouse states all belong to ButtonStyle. Each state
						// has its own back colour, but they share one width, height and border
						// width.
						case "Default":
							htmlBoxWorking.ButtonStyle.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Mouse Over":
							htmlBoxWorking.ButtonStyle.MouseOverBackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Mouse Down":
							htmlBoxWorking.ButtonStyle.MouseDownBackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Mouse Up":
							htmlBoxWorking.ButtonStyle.MouseUpBackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						// Titlebar appears only in the colour, border-free font and name/size
						// handlers. Width, height, bold, italic and border cases have no Titlebar
						// entry, so those edits do nothing while it is selected.
						case "Titlebar":
							htmlBoxWorking.DialogStyle.TitlebarBackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// Values are truncated to whole numbers by the int cast, so 12.7 becomes a 12-pixel Unit.
		/// If the value cannot be read, the exception is swallowed and the size is left as it was.
		/// </summary>
		private void updownFormatWidth_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "WebHtmlEditor":
							((WebControl)htmlBoxWorking).Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Toolbar":
							htmlBoxWorking.Toolbar.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Text Window":
							htmlBoxWorking.TextWindow.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						// Both tab states write the same TabStrip width, so changing it under
						// either state changes it for both.
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						// All four button states share ButtonStyle.Width, so a width set under
						// Mouse Over also applies to Default.
						case "Default":
						case "Mouse Over":
						case "Mouse Down":
						case "Mouse Up":
							htmlBoxWorking.ButtonStyle.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// This mirrors the width handler: the value is cast to int pixels, tab states share one
		/// height, and button states share one height.
		/// </summary>
		private void updownFormatHeight_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "WebHtmlEditor":
							((WebControl)htmlBoxWorking).Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Toolbar":
							htmlBoxWorking.Toolbar.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Text Window":
							htmlBoxWorking.TextWindow.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Default":
						case "Mouse Over":
						case "Mouse Down":
						case "Mouse Up":
							htmlBoxWorking.ButtonStyle.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.Height = new Unit((int)this.updownFormatHeight.Value);
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// Font edits apply only to the parts listed here. WebHtmlEditor, Toolbar, Text Window and
		/// the button states are not handled, so typing a font name with one of them selected
		/// changes nothing. The name is trimmed but not checked, so any text, including an empty
		/// string, is stored as typed.
		/// </summary>
		private void cboFormatFontname_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.Font.Name = this.cboFormatFontname.Text.Trim();
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.Font.Name = this.cboFormatFontname.Text.Trim();
							break;
						// The dialog title bar keeps its font name in a separate property rather
						// than inside a Font object.
						case "Titlebar":
							htmlBoxWorking.DialogStyle.TitlebarFontName = this.cboFormatFontname.Text.Trim();
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.Font.Name = this.cboFormatFontname.Text.Trim();
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.Font.Name = this.cboFormatFontname.Text.Trim();
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.Font.Name = this.cboFormatFontname.Text.Trim();
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.Font.Name = this.cboFormatFontname.Text.Trim();
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.Font.Name = this.cboFormatFontname.Text.Trim();
							break;
					} // switch
				}
				catch {}
			}
		}

		/// <summary>
		/// FontUnit parses the trimmed text. Text it cannot parse throws and is swallowed, which
		/// leaves the old size in place. This is what happens mid-typing, before a complete size
		/// has been entered.
		/// </summary>
		private void cboFormatFontsize_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.Font.Size = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.Font.Size = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
						// As with the name, the title bar size has its own property apart from
						// DialogStyle.Font.
						case "Titlebar":
							htmlBoxWorking.DialogStyle.TitlebarFontSize = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.Font.Size = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.Font.Size = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.Font.Size = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.Font.Size = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.Font.Size = new FontUnit(this.cboFormatFontsize.Text.Trim());
							break;
					} // switch
				}
				catch {}
			}
		}

		/// <summary>
		/// The bold, italic, underline, strikeout and overline handlers cover the same parts as the
		/// font name handler, except Titlebar, which has no style flags here.
		/// </summary>
		private void chkFormatFontBold_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						// Both tab states share a single TabStrip font, so bold set under
						// Highlight also shows under Normal.
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.Font.Bold = this.chkFormatFontBold.Checked;
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.Font.Bold = this.chkFormatFontBold.Checked;
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.Font.Bold = this.chkFormatFontBold.Checked;
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.Font.Bold = this.chkFormatFontBold.Checked;
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.Font.Bold = this.chkFormatFontBold.Checked;
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.Font.Bold = this.chkFormatFontBold.Checked;
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.Font.Bold = this.chkFormatFontBold.Checked;
							break;
					} // switch
				}
				catch {}
			}
		}

		private void chkFormatFontItalic_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.Font.Italic = this.chkFormatFontItalic.Checked;
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.Font.Italic = this.chkFormatFontItalic.Checked;
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.Font.Italic = this.chkFormatFontItalic.Checked;
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.Font.Italic = this.chkFormatFontItalic.Checked;
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.Font.Italic = this.chkFormatFontItalic.Checked;
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.Font.Italic = this.chkFormatFontItalic.Checked;
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.Font.Italic = this.chkFormatFontItalic.Checked;
							break;
					} // switch
				}
				catch {}
			}
		}

		private void chkFormatFontUnderline_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Normal":
						case "Highlight":
							// The value is written only when it differs from the current one.
							// Re-checking the same state therefore never assigns, which leaves the
							// stored font value untouched.
							if (htmlBoxWorking.TabStrip.Font.Underline != this.chkFormatFontUnderline.Checked)
								htmlBoxWorking.TabStrip.Font.Underline = this.chkFormatFontUnderline.Checked;
							break;
						case "Progress Bar":
							if (htmlBoxWorking.ProgressBar.Font.Underline != this.chkFormatFontUnderline.Checked)
								htmlBoxWorking.ProgressBar.Font.Underline = this.chkFormatFontUnderline.Checked;
							break;
						case "Pane":
							if (htmlBoxWorking.DialogStyle.Font.Underline != this.chkFormatFontUnderline.Checked)
								htmlBoxWorking.DialogStyle.Font.Underline = this.chkFormatFontUnderline.Checked;
							break;
						case "Menus":
							if (htmlBoxWorking.MenuStyle.Font.Underline != this.chkFormatFontUnderline.Checked)
								htmlBoxWorking.MenuStyle.Font.Underline = this.chkFormatFontUnderline.Checked;
							break;
						case "Dropdowns":
							if (htmlBoxWorking.DropDownStyle.Font.Underline != this.chkFormatFontUnderline.Checked)
								htmlBoxWorking.DropDownStyle.Font.Underline = this.chkFormatFontUnderline.Checked;
							break;
						case "Label":
							if (htmlBoxWorking.DownlevelLabel.Font.Underline != this.chkFormatFontUnderline.Checked)
								htmlBoxWorking.DownlevelLabel.Font.Underline = this.chkFormatFontUnderline.Checked;
							break;
						case "Textbox":
							if (htmlBoxWorking.DownlevelTextArea.Font.Underline != this.chkFormatFontUnderline.Checked)
								htmlBoxWorking.DownlevelTextArea.Font.Underline = this.chkFormatFontUnderline.Checked;
							break;
					} // switch
				}
				catch {}
			}
		}

		private void chkFormatFontStrikeout_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Normal":
						case "Highlight":
							// This uses the same compare-before-assign pattern as underline, so an
							// unchanged checkbox leaves the strikeout value as it is.
							if (htmlBoxWorking.TabStrip.Font.Strikeout != this.chkFormatFontStrikeout.Checked)
								htmlBoxWorking.TabStrip.Font.Strikeout = this.chkFormatFontStrikeout.Checked;
							break;
						case "Progress Bar":
							if (htmlBoxWorking.ProgressBar.Font.Strikeout != this.chkFormatFontStrikeout.Checked)
								htmlBoxWorking.ProgressBar.Font.Strikeout = this.chkFormatFontStrikeout.Checked;
							break;
						case "Pane":
							if (htmlBoxWorking.DialogStyle.Font.Strikeout != this.chkFormatFontStrikeout.Checked)
								htmlBoxWorking.DialogStyle.Font.Strikeout = this.chkFormatFontStrikeout.Checked;
							break;
						case "Menus":
							if (htmlBoxWorking.MenuStyle.Font.Strikeout != this.chkFormatFontStrikeout.Checked)
								htmlBoxWorking.MenuStyle.Font.Strikeout = this.chkFormatFontStrikeout.Checked;
							break;
						case "Dropdowns":
							if (htmlBoxWorking.DropDownStyle.Font.Strikeout != this.chkFormatFontStrikeout.Checked)
								htmlBoxWorking.DropDownStyle.Font.Strikeout = this.chkFormatFontStrikeout.Checked;
							break;
						case "Label":
							if (htmlBoxWorking.DownlevelLabel.Font.Strikeout != this.chkFormatFontStrikeout.Checked)
								htmlBoxWorking.DownlevelLabel.Font.Strikeout = this.chkFormatFontStrikeout.Checked;
							break;
						case "Textbox":
							if (htmlBoxWorking.DownlevelTextArea.Font.Strikeout != this.chkFormatFontStrikeout.Checked)
								htmlBoxWorking.DownlevelTextArea.Font.Strikeout = this.chkFormatFontStrikeout.Checked;
							break;
					} // switch
				}
				catch {}
			}
		}

		private void chkFormatFontOverline_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Normal":
						case "Highlight":
							// This also uses compare-before-assign, and overline is shared across
							// both tab states the same way as the other flags.
							if (htmlBoxWorking.TabStrip.Font.Overline != this.chkFormatFontOverline.Checked)
								htmlBoxWorking.TabStrip.Font.Overline = this.chkFormatFontOverline.Checked;
							break;
						case "Progress Bar":
							if (htmlBoxWorking.ProgressBar.Font.Overline != this.chkFormatFontOverline.Checked)
								htmlBoxWorking.ProgressBar.Font.Overline = this.chkFormatFontOverline.Checked;
							break;
						case "Pane":
							if (htmlBoxWorking.DialogStyle.Font.Overline != this.chkFormatFontOverline.Checked)
								htmlBoxWorking.DialogStyle.Font.Overline = this.chkFormatFontOverline.Checked;
							break;
						case "Menus":
							if (htmlBoxWorking.MenuStyle.Font.Overline != this.chkFormatFontOverline.Checked)
								htmlBoxWorking.MenuStyle.Font.Overline = this.chkFormatFontOverline.Checked;
							break;
						case "Dropdowns":
							if (htmlBoxWorking.DropDownStyle.Font.Overline != this.chkFormatFontOverline.Checked)
								htmlBoxWorking.DropDownStyle.Font.Overline = this.chkFormatFontOverline.Checked;
							break;
						case "Label":
							if (htmlBoxWorking.DownlevelLabel.Font.Overline != this.chkFormatFontOverline.Checked)
								htmlBoxWorking.DownlevelLabel.Font.Overline = this.chkFormatFontOverline.Checked;
							break;
						case "Textbox":
							if (htmlBoxWorking.DownlevelTextArea.Font.Overline != this.chkFormatFontOverline.Checked)
								htmlBoxWorking.DownlevelTextArea.Font.Overline = this.chkFormatFontOverline.Checked;
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// This handler fires on ValueChanged, unlike width and height, which fire on TextChanged.
		/// The value is cast to int before becoming a pixel Unit, so fractional input is cut off.
		/// </summary>
		private void updownFormatBorderWidth_ValueChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "WebHtmlEditor":
							((WebControl)htmlBoxWorking).BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Toolbar":
							htmlBoxWorking.Toolbar.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Text Window":
							htmlBoxWorking.TextWindow.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						// There is one border width for the tab strip and one for all button
						// states, while border style and colour are kept per state.
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Default":
						case "Mouse Over":
						case "Mouse Down":
						case "Mouse Up":
							htmlBoxWorking.ButtonStyle.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.BorderWidth = new Unit((int)this.updownFormatBorderWidth.Value);
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// Enum.Parse is case-sensitive here and needs an exact BorderStyle name after trimming,
		/// such as "Solid". Anything else throws and is swallowed, so no change is made.
		/// </summary>
		private void cboFormatBorderStyle_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "WebHtmlEditor":
							((WebControl)htmlBoxWorking).BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Toolbar":
							htmlBoxWorking.Toolbar.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Text Window":
							htmlBoxWorking.TextWindow.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						// Border style is stored per state: Normal writes BorderStyle and
						// Highlight writes HighlightBorderStyle.
						case "Normal":
							htmlBoxWorking.TabStrip.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Highlight":
							htmlBoxWorking.TabStrip.HighlightBorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						// Each button state has its own border style property, unlike width,
						// height and border width.
						case "Default":
							htmlBoxWorking.ButtonStyle.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Mouse Over":
							htmlBoxWorking.ButtonStyle.MouseOverBorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Mouse Down":
							htmlBoxWorking.ButtonStyle.MouseDownBorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Mouse Up":
							htmlBoxWorking.ButtonStyle.MouseUpBorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// Colour text goes through GetColor. If GetColor throws on some text, the colour stays
		/// unchanged because of the empty catch.
		/// </summary>
		private void cboFormatBorderColor_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "WebHtmlEditor":
							((WebControl)htmlBoxWorking).BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Toolbar":
							htmlBoxWorking.Toolbar.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Text Window":
							htmlBoxWorking.TextWindow.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						// Border colour also keeps the tab strip's Normal and Highlight states
						// separate.
						case "Normal":
							htmlBoxWorking.TabStrip.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Highlight":
							htmlBoxWorking.TabStrip.HighlightBorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Default":
							htmlBoxWorking.ButtonStyle.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Mouse Over":
							htmlBoxWorking.ButtonStyle.MouseOverBorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Mouse Down":
							htmlBoxWorking.ButtonStyle.MouseDownBorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Mouse Up":
							htmlBoxWorking.ButtonStyle.MouseUpBorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Pane":
							htmlBoxWorking.DialogStyle.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Menus":
							htmlBoxWorking.MenuStyle.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Dropdowns":
							htmlBoxWorking.DropDownStyle.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Label":
							htmlBoxWorking.DownlevelLabel.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
						case "Textbox":
							htmlBoxWorking.DownlevelTextArea.BorderColor = this.GetColor(this.cboFormatBorderColor.Text.Trim());
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// Special colour 1 has meaning only for Menus, where it sets the image column colour. For
		/// every other part this control has no effect.
		/// </summary>
		private void cboFormatSpecialColor1_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Menus":
							htmlBoxWorking.MenuStyle.ImageColumnColor = this.GetColor(this.cboFormatSpecialColor1.Text.Trim());
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// Special colour 2 has meaning only for Menus, where it sets the menu mouse-over colour.
		/// </summary>
		private void cboFormatSpecialColor2_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Menus":
							htmlBoxWorking.MenuStyle.MouseOverColor = this.GetColor(this.cboFormatSpecialColor2.Text.Trim());
							break;
					} // switch
				}
				catch {}
			}
		}
		/// <summary>
		/// The cursor is set only when Mouse Over is selected, and it is stored on
		/// ButtonStyle.Cursor, so it applies to the buttons as a whole. The text must exactly match
		/// a name in the Infragistics.WebUI.Shared.Cursors enum, or the change is dropped.
		/// </summary>
		private void cboFormatCursor_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						case "Mouse Over":
							htmlBoxWorking.ButtonStyle.Cursor = (Infragistics.WebUI.Shared.Cursors)Enum.Parse(typeof(Infragistics.WebUI.Shared.Cursors), this.cboFormatCursor.Text.Trim());
							break;
					} // switch
				}
				catch {}
			}
		}
	}
}
