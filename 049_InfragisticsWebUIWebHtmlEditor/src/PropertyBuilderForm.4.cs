using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Windows.Forms;

namespace Infragistics.WebUI.WebHtmlEditor 
{
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelToolbar;
		private System.Windows.Forms.Button cmdApply;
		private System.Windows.Forms.ContextMenu cmenuAddToolbarItem;
        private System.Windows.Forms.CheckBox chkTWShowWindowBorder;
        private System.Windows.Forms.CheckBox chkTWTransparent;
        private System.Windows.Forms.TextBox txtTWBackgroundImageName;
        private System.Windows.Forms.CheckBox chkTWUseLineBreak;
        private System.Windows.Forms.TextBox txtTWText;
        private System.Windows.Forms.TextBox txtTabHtmlImage;
        private System.Windows.Forms.TextBox txtTabHtmlText;
        private System.Windows.Forms.TextBox txtTabDesignImage;
        private System.Windows.Forms.TextBox txtTabDesignText;
        private System.Windows.Forms.RadioButton radioDLLabel;
        private System.Windows.Forms.TextBox txtDLText;
        private System.Windows.Forms.NumericUpDown updownDLRows;
        private System.Windows.Forms.Label lblDLRows;
        private System.Windows.Forms.Label lblDLColumns;
        private System.Windows.Forms.NumericUpDown updownDLColumns;
        private System.Windows.Forms.TextBox txtGeneralImages;
        private System.Windows.Forms.TextBox txtProgText;
        private System.Windows.Forms.NumericUpDown updownProgTimeout;
        private System.Windows.Forms.CheckBox chkProgEnabled;
        private System.Windows.Forms.PropertyGrid propToolBarItem;
        private System.Windows.Forms.RadioButton radioTabDesign;
        private System.Windows.Forms.NumericUpDown updownFormatImageWidth;
        private System.Windows.Forms.NumericUpDown updownFormatImageHeight;
        private System.Windows.Forms.ListView lvwToolbarItems;
        private System.Windows.Forms.TextBox txtLanguagesCustom;
        private System.Windows.Forms.TextBox txtLanguagesGreeting;
        private System.Windows.Forms.ListBox lstLanguages;
        /// <summary>
        /// htmlBoxComponent is the control on the page. Edits go to htmlBoxWorking and reach it
        /// only through ApplyChanges.
        /// </summary>
        private WebHtmlEditor htmlBoxComponent;
        private string strApply;
        private bool m_doNOTLocalize;
        private WebHtmlEditor htmlBoxWorking;
        /// <summary>
        /// While this is true, the image-size handlers neither mark the dialog as changed nor write
        /// to the working copy.
        /// </summary>
        private bool switchingFormatObjects = false;

        private void updownFormatImageWidth_TextChanged(object sender, System.EventArgs e)
        {
            if (!switchingFormatObjects)
            {
                // Every handler sets the Apply button's caption to strApply to show that the
                // working copy has unapplied changes.
                cmdApply.Text = this.strApply;
                // An exception from the setter is swallowed, so the working copy keeps its
                // previous value.
                try
                {
                    this.htmlBoxWorking.ButtonStyle.ImageWidth = (int) this.updownFormatImageWidth.Value;
                }
                catch
                {
                }
            }
        }

        private void updownFormatImageHeight_TextChanged(object sender, System.EventArgs e)
        {
            if (!switchingFormatObjects)
            {
                cmdApply.Text = this.strApply;
                try
                {
                    this.htmlBoxWorking.ButtonStyle.ImageHeight = (int) this.updownFormatImageHeight.Value;
                }
                catch
                {
                }
            }
        }

        private Color GetColor(string sourceColor)
        {
            // The literal "Empty" maps to Color.Empty. Any other string goes to
            // ColorTranslator.FromHtml, so "#FF0000" gives red and an unknown name throws.
            if (sourceColor == "Empty")
            {
                return Color.Empty;
            }
            else
            {
                return ColorTranslator.FromHtml(sourceColor);
            }
        }

        private void lvwToolbarItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // When nothing is selected, the property grid keeps showing the previous object.
            if (this.lvwToolbarItems.SelectedItems.Count > 0)
            {
                this.propToolBarItem.SelectedObject = this.lvwToolbarItems.SelectedItems[0].Tag;
            }
        }

        private void panelToolbar_VisibleChanged(object sender, System.EventArgs e)
        {
            // The first item is selected so the property grid has an object as soon as the panel
            // is shown.
            if (this.panelToolbar.Visible && lvwToolbarItems.Items.Count > 0)
            {
                // Select first item
                this.lvwToolbarItems.Focus();
                this.lvwToolbarItems.Items[0].Selected = true;
                this.lvwToolbarItems.Items[0].Focused = true;
            }
        }

        private void propToolBarItem_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            cmdApply.Text = this.strApply;
        }

        private void cmdToolbarAddItem_Click(object sender, System.EventArgs e)
        {
            // The menu opens at (-2, 24) relative to the clicked button. The chosen entry is added
            // by the menu handlers below.
            this.cmenuAddToolbarItem.Show((System.Windows.Forms.Control) sender, new Point(-2, 24));
            if (this.htmlBoxWorking.Toolbar.Items.Count > 0)
            {
                this.htmlBoxWorking.Toolbar.Visible = true;
            }
        }

        private void cmdToolbarRemoveItem_Click(object sender, System.EventArgs e)
        {
            if (this.lvwToolbarItems.Items.Count > 0)
            {
                cmdApply.Text = this.strApply;
                // The list view and Toolbar.Items are kept in the same order, and each list item's
                // Tag is its toolbar item. Every add, remove and move here changes both.
                this.htmlBoxWorking.Toolbar.Items.Remove((BaseToolbarItem) this.lvwToolbarItems.SelectedItems[0].Tag);
                // The index is read before the list item is removed, because the count changes
                // afterwards. With 5 items, removing index 4 (the last) gives i = 3, so the new
                // last item is selected. Removing index 2 keeps i = 2, which selects the item that
                // moved up into that slot.
                int i = this.lvwToolbarItems.SelectedIndices[0];
                if (i == this.lvwToolbarItems.Items.Count - 1)
                {
                    i--;
                }
                this.lvwToolbarItems.Items.Remove(this.lvwToolbarItems.SelectedItems[0]);
                if (this.lvwToolbarItems.Items.Count > 0)
                {
                    // Select next item
                    this.lvwToolbarItems.Focus();
                    this.lvwToolbarItems.Items[i].Selected = true;
                }
                else
                {
                    // When the last item is removed, the working copy's toolbar is hidden.
                    this.htmlBoxWorking.Toolbar.Visible = false;
                }
            }
        }

        private void cmdToolbarItemUp_Click(object sender, System.EventArgs e)
        {
            if (this.lvwToolbarItems.SelectedItems[0] != null)
            {
                if (this.lvwToolbarItems.SelectedIndices[0] > 0)
                {
	                cmdApply.Text = this.strApply;
	            	// The move swaps the selected item with the one above it. That neighbour is
	            	// taken out and reinserted at the selected index. With the selection at 3, the
	            	// item at 2 goes to 3 and the selected item ends at 2.
	            	int newIndex = this.lvwToolbarItems.SelectedIndices[0];
	                ListViewItem lviDest = this.lvwToolbarItems.Items[newIndex - 1];
	                BaseToolbarItem btDest = (BaseToolbarItem) lviDest.Tag;
	                this.lvwToolbarItems.Items.Remove(lviDest);
	                this.lvwToolbarItems.Items.Insert(newIndex, lviDest);
	                this.lvwToolbarItems.Items[newIndex - 1].EnsureVisible();
                    // The same swap is applied to the working copy so both orders stay aligned.
                    this.htmlBoxWorking.Toolbar.Items.Remove(btDest);
                    this.htmlBoxWorking.Toolbar.Items.Insert(newIndex, btDest);
	                this.lvwToolbarItems.Focus();
	                this.lvwToolbarItems.Items[newIndex - 1].Selected = true;
	        	}
	        	else
	        	{
	        	    // The item is already at the top, so it is only reselected to return focus to
	        	    // the list.
	        	    lvwToolbarItems.Focus();
	                lvwToolbarItems.Items[0].Selected = true;
	            }
	        }
        }

        private void cmdToolbarItemDown_Click(object sender, System.EventArgs e)
        {
            if (this.lvwToolbarItems.SelectedItems[0] != null)
            {
                if (this.lvwToolbarItems.SelectedIndices[0] < lvwToolbarItems.Items.Count - 1)
                {
                   	cmdApply.Text = this.strApply;
                	// This mirrors the move up. With the selection at 3, the item at 4 is inserted
                	// at 3, which pushes the selected item to 4.
                	int newIndex = this.lvwToolbarItems.SelectedIndices[0];
                	ListViewItem lviDest = this.lvwToolbarItems.Items[newIndex + 1];
                	BaseToolbarItem btDest = (BaseToolbarItem) lviDest.Tag;
                	this.lvwToolbarItems.Items.Remove(lviDest);
                	this.lvwToolbarItems.Items.Insert(newIndex, lviDest);
                	lviDest.EnsureVisible();
                	this.htmlBoxWorking.Toolbar.Items.Remove(btDest);
                	this.htmlBoxWorking.Toolbar.Items.Insert(newIndex, btDest);
                	this.lvwToolbarItems.Focus();
                	this.lvwToolbarItems.Items[newIndex + 1].Selected = true;
                }
                else
                {
                	// The item is already at the bottom, so it is only reselected.
                	lvwToolbarItems.Focus();
                	lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
                }
            }
        }

        private void menuButtonType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            // A null menu text adds nothing.
            if (s == null)
            {
                return;
            }

            // The generic entry named after the category maps to the Custom member. Other texts
            // must match a ToolbarButtonType name, ignoring case, or Enum.Parse throws.
            if (s == "button")
            {
                s = "custom";
            }

            ToolbarButtonType bt = (ToolbarButtonType) Enum.Parse(typeof(ToolbarButtonType), s, true);
            ToolbarButton b = new ToolbarButton(bt);
            ListViewItem l = new ListViewItem(GetListItemText(b.ToString()));
            l.Tag = b;
            // The list item and the toolbar item are appended together, so both stay at the same
            // index. Adding any item makes the toolbar visible.
            lvwToolbarItems.Items.Add(l);
            lvwToolbarItems.Focus();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].EnsureVisible();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
            htmlBoxWorking.Toolbar.Items.Add(b);
            htmlBoxWorking.Toolbar.Visible = true;
            cmdApply.Text = this.strApply;
        }

        private void menuDropDownType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            if (s == null)
            {
                return;
            }

            if (s == "dropdown")
            {
                s = "custom";
            }

            ToolbarDropDownType ddt = (ToolbarDropDownType) Enum.Parse(typeof(ToolbarDropDownType), s, true);
            ToolbarDropDown b = new ToolbarDropDown(ddt);
            ListViewItem l = new ListViewItem(GetListItemText(b.ToString()));
            l.Tag = b;
            lvwToolbarItems.Items.Add(l);
            lvwToolbarItems.Focus();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].EnsureVisible();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
            htmlBoxWorking.Toolbar.Items.Add(b);
            htmlBoxWorking.Toolbar.Visible = true;
            cmdApply.Text = this.strApply;
        }

        private void menuImageType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            if (s == null)
            {
                return;
            }

            // Menu texts that differ from ToolbarImageType names are translated before parsing.
            // For example, "singlebar|" becomes "separator".
            if (s == "image")
            {
                s = "custom";
            }
            else if (s == "doublebar||")
            {
                s = "doubleseparator";
            }
            else if (s == "horizontalline")
            {
                s = "rowseparator";
            }
            else if (s == "singlebar|")
            {
                s = "separator";
            }

            ToolbarImageType it = (ToolbarImageType) Enum.Parse(typeof(ToolbarImageType), s, true);
            ToolbarImage i = new ToolbarImage(it);
            ListViewItem l = new ListViewItem(GetListItemText(i.ToString()));
            l.Tag = i;
            lvwToolbarItems.Items.Add(l);
            lvwToolbarItems.Focus();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].EnsureVisible();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
            htmlBoxWorking.Toolbar.Items.Add(i);
            htmlBoxWorking.Toolbar.Visible = true;
            cmdApply.Text = this.strApply;
        }

        private void menuTextType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            if (s == null)
            {
                return;
            }

            // As with image items, menu texts are mapped to ToolbarTextType names. "noline"
            // becomes "break" and "nobars" becomes "tab".
            if (s == "text")
            {
                s = "custom";
            }
            else if (s == "noline")
            {
                s = "break";
            }
            else if (s == "nobars")
            {
                s = "tab";
            }

            ToolbarTextType tt = (ToolbarTextType) Enum.Parse(typeof(ToolbarTextType), s, true);
            ToolbarText t = new ToolbarText(tt);
            ListViewItem l = new ListViewItem(GetListItemText(t.ToString()));
            l.Tag = t;
            lvwToolbarItems.Items.Add(l);
            lvwToolbarItems.Focus();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].EnsureVisible();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
            htmlBoxWorking.Toolbar.Items.Add(t);
            htmlBoxWorking.Toolbar.Visible = true;
            cmdApply.Text = this.strApply;
        }

        private void menuDialogButtonType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            if (s == null)
            {
                return;
            }

            if (s == "dialogbutton")
            {
                s = "custom";
            }

            ToolbarDialogButtonType dbt = (ToolbarDialogButtonType) Enum.Parse(typeof(ToolbarDialogButtonType), s, true);
            // Dialog buttons are built with the real control, htmlBoxComponent, rather than the
            // working copy.
            ToolbarDialogButton dlgb = new ToolbarDialogButton(dbt, htmlBoxComponent);
            ListViewItem l = new ListViewItem(GetListItemText(dlgb.ToString()));
            l.Tag = dlgb;
            lvwToolbarItems.Items.Add(l);
            lvwToolbarItems.Focus();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].EnsureVisible();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
            htmlBoxWorking.Toolbar.Items.Add(dlgb);
            htmlBoxWorking.Toolbar.Visible = true;
            cmdApply.Text = this.strApply;
        }

        private void menuMenuButtonType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            if (s == null)
            {
                return;
            }

            if (s == "menubutton")
            {
                s = "custom";
            }

            ToolbarMenuButtonType mbt = (ToolbarMenuButtonType) Enum.Parse(typeof(ToolbarMenuButtonType), s, true);
            ToolbarMenuButton mb = new ToolbarMenuButton(mbt);
            ListViewItem l = new ListViewItem(GetListItemText(mb.ToString()));
            l.Tag = mb;
            lvwToolbarItems.Items.Add(l);
            lvwToolbarItems.Focus();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].EnsureVisible();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
            htmlBoxWorking.Toolbar.Items.Add(mb);
            htmlBoxWorking.Toolbar.Visible = true;
            cmdApply.Text = this.strApply;
        }

        private void menuUploadButtonType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m, false);

            if (s == null)
            {
                return;
            }

            // Texts ending in " File" keep only the part before the first space, so "Abc Def File"
            // becomes "Abc". Other texts lose their spaces and are lowercased with the invariant
            // culture, so "Abc Def" becomes "abcdef".
            if (s.EndsWith(" File"))
            {
                s = s.Substring(0, s.IndexOf(' '));
            }
            else
            {
                s = s.Replace(" ", "").ToLower(System.Globalization.CultureInfo.InvariantCulture);
            }

            ToolbarUploadButtonType ubt = (ToolbarUploadButtonType) Enum.Parse(typeof(ToolbarUploadButtonType), s, true);
            ToolbarUploadButton ub = new ToolbarUploadButton(ubt);
            ListViewItem l = new ListViewItem(GetListItemText(ub.ToString()));
            l.Tag = ub;
            lvwToolbarItems.Items.Add(l);
            lvwToolbarItems.Focus();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].EnsureVisible();
            lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
            htmlBoxWorking.Toolbar.Items.Add(ub);
            htmlBoxWorking.Toolbar.Visible = true;
            cmdApply.Text = this.strApply;
        }

        private void txtTWText_TextChanged(object sender, System.EventArgs e)
        {
    		cmdApply.Text = this.strApply;
            this.htmlBoxWorking.Text = this.txtTWText.Text;
    	}

        private void chkTWShowWindowBorder_CheckedChanged(object sender, System.EventArgs e)
        {
    		cmdApply.Text = this.strApply;
            this.htmlBoxWorking.TextWindow.ShowWindowBorder = this.chkTWShowWindowBorder.Checked;
    	}

        private void chkTWTransparent_CheckedChanged(object sender, System.EventArgs e)
        {
        	cmdApply.Text = this.strApply;
        	this.htmlBoxWorking.TextWindow.Transparent = this.chkTWTransparent.Checked;
    	}

        private void chkTWUseLineBreak_CheckedChanged(object sender, System.EventArgs e)
        {
        	cmdApply.Text = this.strApply;
        	this.htmlBoxWorking.UseLineBreak = this.chkTWUseLineBreak.Checked;
    	}
        
        private void txtTWBackgroundImageName_TextChanged(object sender, System.EventArgs e)
        {
        	cmdApply.Text = this.strApply;
        	this.htmlBoxWorking.TextWindow.BackgroundImageName = this.txtTWBackgroundImageName.Text;
    	}

    	private void cmdTWBackgroundImageName_Click(object sender, System.EventArgs e)
        {
            string[] suffixes = {"gif", "jpg"};
            // The picker starts from the folder in txtGeneralImages and lists only gif and jpg
            // files. Cancelling leaves the name unchanged. Choosing a file updates the working
            // copy through the text box's TextChanged handler.
            FileListForm fileForm = new FileListForm(this.txtGeneralImages.Text, true, suffixes);
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                this.txtTWBackgroundImageName.Text = fileForm.SelectedFile;
            }
    	}

    	private void radioTabDesign_CheckedChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.StartupMode = this.GetStartupMode(this.radioTabDesign.Checked);
    	}

    	private void txtTabDesignText_TextChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.TabStrip.DesignText = this.txtTabDesignText.Text;
    	}

    	private void txtTabDesignImage_TextChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.TabStrip.DesignImageName = this.txtTabDesignImage.Text;
    	}

    	private void txtTabHtmlText_TextChanged(object sender, System.EventArgs e)
    	{
    	    cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.TabStrip.HtmlText = this.txtTabHtmlText.Text;
    	}

    	private void txtTabHtmlImage_TextChanged(object sender, System.EventArgs e)
    	{
    	    cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.TabStrip.HtmlImageName = this.txtTabHtmlImage.Text;
    	}

    	private void cmdTabDesignImage_Click(object sender, System.EventArgs e)
    	{
            string[] suffixes = {"gif", "jpg"};
            FileListForm fileForm = new FileListForm(this.txtGeneralImages.Text, true, suffixes);
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                this.txtTabDesignImage.Text = fileForm.SelectedFile;
            }
    	}

    	private void cmdTabHtmlImage_Click(object sender, System.EventArgs e)
    	{
            string[] suffixes = {"gif", "jpg"};
            FileListForm fileForm = new FileListForm(this.txtGeneralImages.Text, true, suffixes);
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                this.txtTabHtmlImage.Text = fileForm.SelectedFile;
            }
    	}

    	private void txtProgText_TextChanged(object sender, System.EventArgs e)
    	{
    	    cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.ProgressBar.Text = this.txtProgText.Text;
    	}

    	private void updownProgTimeout_TextChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.ProgressBar.ImageTimeout = (int) this.updownProgTimeout.Value;
    	}

    	private void chkProgEnabled_CheckedChanged(object sender, System.EventArgs e)
    	{
    	    cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.ProgressBar.Display = this.chkProgEnabled.Checked;
    	}

    	private void lstLanguages_SelectedIndexChanged(object sender, System.EventArgs e)
    	{
    		// m_doNOTLocalize breaks the loop caused by resetting the selection below. Setting
    		// SelectedItem raises this handler again, and that nested call skips the prompt and
    		// the parse, refreshes the greeting and clears the flag.
    		if (!this.m_doNOTLocalize)
    		{
    			// The warning appears only when txtLanguagesCustom has text. Otherwise the new
    			// language is applied straight away.
    			if (this.txtLanguagesCustom.Text.Length > 0)
    			{
    				string str = SR.GetString("LD_LocalizationFile_Change_Message");
    				// If the resource is missing or empty, the built-in English text is used. The
    				// title at 547 falls back the same way.
    				if (str == null || str.Length == 0)
    				{
    					str = "If LocalizationFile is set, then that change will have no effect, otherwise, it will reset all labels to the new language.\r\nProceed?";
    				}
    				string str2 = SR.GetString("LD_LocalizationFile_Change_Title");
    				if (str2 == null || str2.Length == 0)
    				{
    					str2 = "Warning";
    				}
    				if (MessageBox.Show(str, str2, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
    				{
    					this.m_doNOTLocalize = true;
    					// This reselects the language the working copy already has, so the list
    					// only matches if its entries are LocalizationType names.
    					this.lstLanguages.SelectedItem = this.htmlBoxWorking.LocalizationType.ToString();
    					return;
    				}
    			}
                // The parse ignores case and throws if the selected entry is not a
                // LocalizationType member.
                LocalizationType lan = (LocalizationType) Enum.Parse(typeof(LocalizationType), this.lstLanguages.SelectedItem.ToString(), true);
    		    this.htmlBoxWorking.LocalizationType = lan;    
    		}
    		this.txtLanguagesGreeting.Text = this.GetGreeting();
    		this.m_doNOTLocalize = false;
    		cmdApply.Text = this.strApply;
    	}

    	private void radioDLLabel_CheckedChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		// Switching mode loads the text box from the other object. That assignment fires
    		// txtDLText_TextChanged, which writes the same text back into whichever object the
    		// radio now selects.
    		if (this.radioDLLabel.Checked)
    		{
    			this.txtDLText.Text = this.htmlBoxWorking.DownlevelLabel.Text;
    		}
    		else
    		{
    			this.txtDLText.Text = this.htmlBoxWorking.DownlevelTextArea.Text;
    		}
    		// Rows and columns only affect the text area, so they are disabled in label mode.
    		this.lblDLRows.Enabled = !this.radioDLLabel.Checked;
    		this.lblDLColumns.Enabled = !this.radioDLLabel.Checked;
    		this.updownDLRows.Enabled = !this.radioDLLabel.Checked;
    		this.updownDLColumns.Enabled = !this.radioDLLabel.Checked;
    		this.htmlBoxWorking.DownlevelMode = this.GetDownlevelMode(this.radioDLLabel.Checked);
    	}

    	private void txtDLText_TextChanged(object sender, System.EventArgs e)
    	{
    		// An exception from either Text setter is swallowed, so the working copy keeps its
    		// previous text.
    		try
    		{
    			cmdApply.Text = this.strApply;
    			if (this.radioDLLabel.Checked)
    			{
    				this.htmlBoxWorking.DownlevelLabel.Text = this.txtDLText.Text;
    			}
    			else
    			{
    				this.htmlBoxWorking.DownlevelTextArea.Text = this.txtDLText.Text;
    			}
    		}
    		catch
    		{
    		}
    	}

    	private void updownDLRows_TextChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.DownlevelTextArea.Rows = (int) this.updownDLRows.Value;
    	}

    	private void updownDLColumns_TextChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		this.htmlBoxWorking.DownlevelTextArea.Columns = (int) this.updownDLColumns.Value;
    	}

    	/// <summary>
    	/// The source is copied into the destination first. The designer is then told the control
    	/// changed so it can refresh its view.
    	/// </summary>
    	private void ApplyChanges(WebHtmlEditor htmlBoxDest, WebHtmlEditor htmlBoxSource)
        {
            this.CopyProperties(htmlBoxDest, htmlBoxSource);
            System.ComponentModel.ISite s = htmlBoxDest.Site;
            // A control that is not sited, or has no designer host or designer, still receives the
            // copied properties but no notification.
            if (s == null)
            {
                return;
            }
            System.ComponentModel.Design.IDesignerHost i = (System.ComponentModel.Design.IDesignerHost) s.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
            if (i == null)
            {
                return;
            }
            // The cast throws if the designer is not a ControlDesigner.
            ControlDesigner p = (ControlDesigner) i.GetDesigner(htmlBoxDest);
            if (p == null)
            {
                return;
            }
            // Passing null for the member and the values reports a general change rather than a
            // single property.
            p.OnComponentChanged(p, new System.ComponentModel.Design.ComponentChangedEventArgs(htmlBoxDest, null, null, null));
        }
    } // End of PropertyBuilderForm class.
} // End of Infragistics.WebUI.WebHtmlEditor namespace.
