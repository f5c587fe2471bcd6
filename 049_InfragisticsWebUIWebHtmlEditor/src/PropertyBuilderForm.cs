using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

using Microsoft.Win32;

namespace Infragistics.WebUI.WebHtmlEditor
{
    public partial class PropertyBuilderForm : Form
    {
        #region Event Handlers for Form & controls

        // Control property values;  Set the user interface based on user control properties
        private void PropertyBuilderForm_Load(object sender, System.EventArgs e)
        {
            // Add list of font families to the format panel
            InstalledFontCollection installedFonts = new InstalledFontCollection();
            foreach (FontFamily family in installedFonts.Families)
            {
                cboFormatFontname.Items.Add(family.Name);
            }

            // Create link from left list to right panels
            cmdGeneral.Tag = panelGeneral;
            cmdFormat.Tag = panelFormat;
            cmdToolbar.Tag = panelToolbar;
            cmdTextWindow.Tag = panelTextWindow;
            cmdTabstrip.Tag = panelTabstrip;
            cmdProgressBar.Tag = panelProgress;
            cmdDownLevel.Tag = panelDownLevel;
            cmdLanguages.Tag = panelLanguages;

            // Highlight first object in Format panel;  This will trigger the AfterSelect event
            tvwFormatObjects.SelectedNode = tvwFormatObjects.Nodes[0];

            // Highlight first list in General panel
            lstGeneralListOptions.SelectedIndex = 0;

            AddLanguages();
            
            // Set interface
            SetInterface(htmlBoxWorking);

            // Any other start panel value shows no panel, because the buttons only switch panels
            // through this simulated left click.
            if (startPanel == "General")
            {
                buttons_MouseDown(cmdGeneral, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            else if (startPanel == "Toolbar")
            {
                buttons_MouseDown(cmdToolbar, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            // The upload directory button is shown only when this registry key exists on the
            // machine.
            cmdGeneralUploads.Visible = Registry.LocalMachine.OpenSubKey(
                @"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters\Virtual Roots") != null;  

            cmdOK.Focus();
        }

        private void SetInterface(WebHtmlEditor htmlBox)
        {
            // Occurs when this control builder form is being loaded and when Apply/Undo changes are made
            // General panel
            cboGeneralButtonMode.SelectedItem = htmlBox.ButtonMode.ToString();
            cboGeneralColorPalette.SelectedItem = htmlBox.ColorPaletteSize.ToString();
            cboGeneralRightClick.SelectedItem = htmlBox.RightClickBehavior.ToString();
            chkGeneralFocus.Checked = htmlBox.Focus;
            chkGeneralReadOnly.Checked = htmlBox.ReadOnly;
            txtGeneralBackgroundImage.Text = htmlBox.BackgroundImageName;
            txtGeneralUploads.Text = htmlBox.UploadedFilesDirectory;
            txtGeneralImages.Text = htmlBox.ImageDirectory;
            txtGeneralScripts.Text = htmlBox.JavaScriptDirectory;

            // Force the font list controls to update
            lstGeneralListOptions_SelectedIndexChanged(this, null);

            // Toolbar panel
            if (!htmlBoxWorking.Toolbar.Visible) htmlBoxWorking.Toolbar.Items.Clear();
            // Keeps the position of the selected toolbar item so the same row can be reselected
            // after the list is rebuilt from the editor's items.
            int index = 0;
            if (lvwToolbarItems.SelectedItems.Count > 0)
            {
                BaseToolbarItem selectedItem = (BaseToolbarItem)lvwToolbarItems.SelectedItems[0].Tag;
                index = lvwToolbarItems.SelectedIndices[0];
            }
            lvwToolbarItems.Items.Clear();
            propToolBarItem.SelectedObject = null;

            foreach (BaseToolbarItem item in htmlBox.Toolbar.Items)
            {
                ListViewItem listItem = new ListViewItem(GetListItemText(item.ToString()));
                listItem.Tag = item;
                lvwToolbarItems.Items.Add(listItem);
            }
            // If the list is now shorter than the previously selected index, or empty, setting
            // Selected throws and the selection is simply left empty.
            try
            {
                lvwToolbarItems.Focus();
                lvwToolbarItems.Items[index].Selected = true;
            }
            catch { }

            // Text Window panel
            txtTWText.Text = htmlBox.Text;
            chkTWShowWindowBorder.Checked = htmlBox.TextWindow.ShowWindowBorder;
            chkTWTransparent.Checked = htmlBox.TextWindow.Transparent;
            chkTWUseLineBreak.Checked = htmlBox.UseLineBreak;
            txtTWBackgroundImageName.Text = htmlBox.TextWindow.BackgroundImageName;

            // Tabstrip panel
            if (htmlBox.StartupMode == StartupMode.Design)
            {
                radioTabDesign.Checked = true;
            }
            else
            {
                radioTabHtml.Checked = true;
            }
            txtTabDesignText.Text = htmlBox.TabStrip.DesignText;
            txtTabDesignImage.Text = htmlBox.TabStrip.DesignImageName;
            txtTabHtmlText.Text = htmlBox.TabStrip.HtmlText;
            txtTabHtmlImage.Text = htmlBox.TabStrip.HtmlImageName;
            
            // Progress Bar panel
            txtProgText.Text = htmlBox.ProgressBar.Text;
            updownProgTimeout.Value = htmlBox.ProgressBar.ImageTimeout;
            chkProgEnabled.Checked = htmlBox.ProgressBar.Display;

            // Downlevel panel
            if (htmlBox.DownlevelMode == DownlevelMode.Label)
            {
                radioDLLabel.Checked = true;
            }
            else
            {
                radioDLTextbox.Checked = true;
            }
            // Called directly because setting the same radio state again raises no CheckedChanged,
            // and the row and column controls would otherwise not follow the mode.
            radioDLLabel_CheckedChanged(this, null);
            updownDLRows.Value = htmlBox.DownlevelTextArea.Rows;
            updownDLColumns.Value = htmlBox.DownlevelTextArea.Columns;

            // Force the interface to update
            TreeViewEventArgs e = new TreeViewEventArgs(tvwFormatObjects.SelectedNode);
            // Setting the selected node in Load already raised AfterSelect, but before any values
            // were loaded; calling it again fills the format panel from the current editor.
            tvwFormatObjects_AfterSelect(tvwFormatObjects, e);

            // Must occur after AddLanguages
            this.m_doNOTLocalize = true;
            this.lstLanguages.SelectedItem = htmlBoxWorking.LocalizationType.ToString();
            this.txtLanguagesCustom.Text = htmlBoxWorking.LocalizationFile;
            this.txtLanguagesGreeting.Text = this.GetGreeting();
            this.m_doNOTLocalize = false;
        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            // Nothing was applied to the component, so there is nothing to undo; the component and
            // the working copy are left as they are.
            if (!onceApplied) return;
            onceApplied = false;
            try
            {
                // 1. Undo the changes made by the Apply button
                ApplyChanges(htmlBoxComponent, htmlBoxSaved);

                // 2. Reset the working copy
                htmlBoxWorking = htmlBoxSaved.Clone();

                // 3. Revert the property builder's interface to original look, given the original changes
                SetInterface(htmlBoxWorking);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cmdApply_Click(object sender, System.EventArgs e)
        {
            // Apply new settings to the userControl
            this.Cursor = Cursors.WaitCursor;
            this.Enabled = false;

            try
            {
                // The same button performs Apply and Undo, and its caption records which one;
                // every edit handler sets the caption back to Apply.
                if (cmdApply.Text == strApply)  // "Apply"
                {
                    // Backup settings
                    htmlBoxSaved = htmlBoxComponent.Clone();

                    // Apply changes between working copy and the user control
                    ApplyChanges(htmlBoxComponent, htmlBoxWorking);

                    // Right after the changes were made, the appearance of the form looks exactly the
                    // same;  But some objects that are hidden in the working copy might be displayed in
                    // the modified user control.
                    SetInterface(htmlBoxWorking);
                    cmdApply.Text = strUndo;

                    // For the close button, we need to know whether changes have been undone or not
                    onceApplied = true;
                }
                else  // Undo
                {
                    // 1. Undo the changes made by the Apply button
                    ApplyChanges(htmlBoxComponent, htmlBoxSaved);

                    // 2. Reset the working copy
                    htmlBoxWorking = htmlBoxSaved.Clone();

                    // 3. Revert the property builder's interface to original look
                    SetInterface(htmlBoxWorking);
                    cmdApply.Text = strApply;

                    // For the close button, we need to know whether changes have been undone or not
                    onceApplied = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs after the catch as well, so the form is enabled again even when applying fails.
            this.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            // Apply changes
            this.Cursor = Cursors.WaitCursor;
            this.Enabled = false;
            try
            {
                // Errors here are ignored and the form goes on closing with whatever part of the
                // change was applied.
                ApplyChanges(htmlBoxComponent, htmlBoxWorking);
            }
            catch { }
            this.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        private void buttons_MouseEnter(object sender, System.EventArgs e)
        {
            Button button = (Button)sender;
            button.FlatStyle = FlatStyle.Standard;
        }

        private void buttons_MouseLeave(object sender, System.EventArgs e)
        {
            Button button = (Button)sender;
            // A button with the ControlLightLight background is the selected one and keeps its
            // raised look when the mouse leaves.
            if (button.BackColor != SystemColors.ControlLightLight)
            {
                button.FlatStyle = FlatStyle.Flat;
            }
        }

        private void buttons_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)  // Make this button appear depressed
            {
                Button button = (Button)sender;

                // Set the appearance of all the buttons to not-depressed
                foreach (Control ctrl in panelOptions.Controls)
                {
                    if (ctrl is Button)
                    {
                        Button btn = (Button)ctrl;
                        btn.BackColor = SystemColors.Control;
                        btn.FlatStyle = FlatStyle.Flat;
                    }
                }

                // Make the clicked button look depressed
                button.BackColor = SystemColors.ControlLightLight;
                button.FlatStyle = FlatStyle.Standard;

                // Hide all panels
                panelGeneral.Visible = false;
                panelFormat.Visible = false;
                panelToolbar.Visible = false;
                panelTabstrip.Visible = false;
                panelTextWindow.Visible = false;
                panelDownLevel.Visible = false;
                panelProgress.Visible = false;
                panelLanguages.Visible = false;

                // Show the right panel
                Panel panel = (Panel)(button.Tag);
                panel.Focus();
                panel.Visible = true;
            }
        }

        private void cboGeneralButtonMode_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.ButtonMode = GetButtonMode(cboGeneralButtonMode.Text);
        }

        private void txtGeneralBackgroundImage_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.BackgroundImageName = txtGeneralBackgroundImage.Text;
        }

        private void cmdGeneralBackgroundImage_Click(System.Object sender, System.EventArgs e)
        {
            string[] gif_jpg = {"gif", "jpg"};
            // The file list starts in the image directory text box, so a changed image directory
            // applies here before it is applied to the editor.
            FileListForm fileForm = new FileListForm(txtGeneralImages.Text, true, gif_jpg);
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                // Setting the text raises TextChanged, which stores the name in the working copy.
                txtGeneralBackgroundImage.Text = fileForm.SelectedFile;   // Triggers enable of "Apply" button
            }
        }

        private void cboGeneralRightClick_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.RightClickBehavior = GetRightClickBehavior(cboGeneralRightClick.Text);
        }

        private void cboGeneralColorPalette_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.ColorPaletteSize = GetColorPalette(cboGeneralColorPalette.Text);
        }

        private void chkGeneralFocus_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.Focus = chkGeneralFocus.Checked;
        }

        private void chkGeneralReadOnly_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.ReadOnly = chkGeneralReadOnly.Checked;
        }

        private void txtGeneralUploads_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.UploadedFilesDirectory = txtGeneralUploads.Text;
        }

        private void txtGeneralImages_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.ImageDirectory = txtGeneralImages.Text;
        }

        private void txtGeneralScripts_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            htmlBoxWorking.JavaScriptDirectory = txtGeneralScripts.Text;
        }

        #endregion

        // Control user events
        private void lstGeneralListOptions_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            switch(lstGeneralListOptions.SelectedIndex)
            {
                case 0:  // Font Name
                    AddToFontList(htmlBoxWorking.FontNameList);
                    break;
                case 1:  // Font Size
                    AddToFontList(htmlBoxWorking.FontSizeList);
                    break;
                case 2:  // Formatting
                    AddToFontList(htmlBoxWorking.FontFormattingList);
                    break;
                case 3:  // Text Style
                    AddToFontList(htmlBoxWorking.FontStyleList);
                    break;
                case 4:  // Special Item
                    AddToFontList(htmlBoxWorking.SpecialCharacterList);
                    break;
            }
        }
        
        private void txtLanguagesCustom_TextChanged(System.Object sender, System.EventArgs e)
        {
            this.cmdApply.Text = strApply;
            this.htmlBoxWorking.LocalizationFile = txtLanguagesCustom.Text;
        }
        
        // Utilities
        private void AddToFontList(ICollection list)
        {
            this.lstGeneralFontLists.Items.Clear();
            // Font lists are either plain lists, shown item by item, or name/value pairs shown as
            // "key","value"; any other collection type leaves the list empty.
            if (list is ArrayList)
            {
                ArrayList normallist = (ArrayList)list;
                for(int i=0; i < normallist.Count; i++)
                {
                    this.lstGeneralFontLists.Items.Add(normallist[i]);
                }

            }
            else if (list is NameValueCollection)
            {
                NameValueCollection customlist = (NameValueCollection)list;
                for(int i=0; i < customlist.Count; i++)
                {
                    this.lstGeneralFontLists.Items.Add(
                        "\"" + customlist.GetKey(i).ToString(CultureInfo.InvariantCulture) + "\",\"" + customlist[i].ToString() + "\"" );
                }
            }
        }
        
        private void cmdGeneralEditList_Click(System.Object sender, System.EventArgs e)
        {
            switch(lstGeneralListOptions.SelectedIndex)
            {
                case 0:  // Font Name
                    ShowFontListForm(htmlBoxWorking.FontNameList);
                    break;
                case 1:  // Font Size
                    ShowFontListForm(htmlBoxWorking.FontSizeList);
                    break;
                case 2:  // Formatting
                    ShowFontListForm(htmlBoxWorking.FontFormattingList);
                    break;
                case 3:  // Text Style
                    ShowFontListForm(htmlBoxWorking.FontStyleList);
                    break;
                case 4:  // Special Item
                    ShowFontListForm(htmlBoxWorking.SpecialCharacterList);
                    break;
            }
            // The font list form edits the working copy's collection directly, so the display is
            // reloaded after the dialog whatever its result.
            lstGeneralListOptions_SelectedIndexChanged(this, null);  // To refresh interface items
        }

        private void ShowFontListForm(ICollection list)
        {
            FontListForm fontForm = new FontListForm(list);

            if (fontForm.ShowDialog() == DialogResult.OK)
            {
                // Setting the caption is the only sign of the change; the list itself was edited
                // in place by the dialog.
                cmdApply.Text = strApply;   // Triggers enable of "Apply" button
            }
        }

        private void cmdGeneralUploads_Click(System.Object sender, System.EventArgs e)
        {
            SelectDirectoryForm dirForm = new SelectDirectoryForm(txtGeneralUploads.Text, false);
            if (dirForm.ShowDialog() == DialogResult.OK)
            {
                txtGeneralUploads.Text = dirForm.SelectedDirectory;   // Triggers enable of "Apply" button
            }
        }

        private void cmdGeneralImages_Click(System.Object sender, System.EventArgs e)
        {
            SelectDirectoryForm dirForm = new SelectDirectoryForm(txtGeneralImages.Text, true);
            if (dirForm.ShowDialog() == DialogResult.OK)
            {
                txtGeneralImages.Text = dirForm.SelectedDirectory;   // Triggers enable of "Apply" button
            }
        }

        private void cmdGeneralScripts_Click(System.Object sender, System.EventArgs e)
        {
            SelectDirectoryForm dirForm = new SelectDirectoryForm(txtGeneralScripts.Text, true);
            if (dirForm.ShowDialog() == DialogResult.OK)
            {
                txtGeneralScripts.Text = dirForm.SelectedDirectory;   // Triggers enable of "Apply" button
            }
        }

        private void tvwFormatObjects_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Return to previous color
            if (tvwFormatObjects.SelectedNode != null)
            {
                // Clears the manual highlight from the node being left; AfterSelect paints the
                // highlight on the new node.
                tvwFormatObjects.SelectedNode.ForeColor = SystemColors.WindowText;
                tvwFormatObjects.SelectedNode.BackColor = SystemColors.Window;
            }
        }

        private string GetFormatObjectsSelectedText()
        {
            string sNode = tvwFormatObjects.SelectedNode.Text;
            string[] names = new string[] {"WebHtmlEditor", "Toolbar", "Text Window", "Normal", "Highlight", "Progress Bar", "Pane", "Dropdowns", "Tabstrip", "Dialogs", "Titlebar", "Down Level", "Label", "Textbox", "Buttons", "Default", "Mouse Over", "Mouse Down", "Mouse Up", "Menus"};

            int i = names.Length;
            // Walks the names from the last index down; if no localized label matches, the loop
            // ends with i at -1 and the caller gets the displayed text back unchanged, which then
            // matches no case in the AfterSelect switch.
            while (i-- > 0)
            {
                // Each resource key is the English node name with spaces removed, so "Text Window"
                // is looked up as "tvwFormatObjects.TreeNode_Label.TextWindow".
                if (resource.GetString("tvwFormatObjects.TreeNode_Label." + names[i].Replace(" ","")).Equals(sNode))
                {
                    break;
                }
            }

            // Return the node in English only;  It has to match the if-statements from the main coding
            return ((i < 0) ? sNode : names[i]);
        }

        private void tvwFormatObjects_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Raised while format controls are refilled for the new node so their change handlers
            // can tell a refresh apart from a user edit.
            switchingFormatObjects = true;

            // We have to switch back to English if the user's language is not English
            string nodetext = this.GetFormatObjectsSelectedText();

            // Highlight
            tvwFormatObjects.SelectedNode.ForeColor = SystemColors.HighlightText;
            tvwFormatObjects.SelectedNode.BackColor = SystemColors.Highlight;

            // The case labels are English names, so localized node text must first go through
            // GetFormatObjectsSelectedText.
            switch (nodetext)  // Must be in English
            {
                // State and mode properties only
                case "WebHtmlEditor":
                case "Toolbar":
                case "Text Window":
                case "Normal":
                case "Highlight":
                case "Progress Bar":
                case "Pane":
                case "Dropdowns":
                case "Tabstrip":
                case "Dialogs":
                case "Titlebar":
                case "Down Level":
                case "Label":
                case "Textbox":
                    this.UpdateFormatSpecial(false, false);
                    break;

                // State and mode and background color properties
                case "Buttons":
                case "Default":
                case "Mouse Over":
                case "Mouse Down":
                case "Mouse Up":
                    this.UpdateFormatSpecial(true, true); // "true" to both
                    break;

                // State properties and background color properties
                case "Menus":
                    this.UpdateFormatSpecial(true, false); // "true" then "false"
                    break;
            }

            // Common Format properties
            this.UpdateFormatPanel(nodetext);

            switchingFormatObjects = false;
        }
    }
}
