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
            // InstalledFontCollection lists the font families on the machine running the designer;
            // only the family names go into the combo, so its text can be compared with and
            // written to the Font.Name strings of the working copy.
            foreach (FontFamily family in installedFonts.Families)
            {
                cboFormatFontname.Items.Add(family.Name);
            }

            // Create link from left list to right panels
            cmdGeneral.Tag = panelGeneral;
            // Each side button's Tag holds the panel it opens, and buttons_MouseDown casts that
            // Tag back to Panel and calls Focus on it, so a button wired to that handler without a
            // Tag here would make the handler throw a NullReferenceException.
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

            // The language list has to be filled before SetInterface runs, because SetInterface
            // selects the current LocalizationType by its enum name and an empty list would leave
            // nothing selected.
            AddLanguages();
            
            // Set interface
            SetInterface(htmlBoxWorking);

            // startPanel picks the page shown first; a synthetic left-button mouse-down reuses the
            // highlight-and-show logic of buttons_MouseDown, and any other value leaves the panels
            // as the layout left them.
            if (startPanel == "General")
            {
                buttons_MouseDown(cmdGeneral, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            else if (startPanel == "Toolbar")
            {
                buttons_MouseDown(cmdToolbar, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            // The uploads browse button shows only when the registry key for the local web
            // service's virtual roots exists; OpenSubKey returns null when the key is missing,
            // which hides the button.
            cmdGeneralUploads.Visible = Registry.LocalMachine.OpenSubKey(
                @"SYSTEM\CurrentControlSet\Services\W3SVC\Parameters\Virtual Roots") != null;  

            // Focus goes to OK last, after SetInterface and the simulated mouse-down have moved
            // focus to list views and panels.
            cmdOK.Focus();
        }

        /// <summary>
        /// Loads every panel from the given editor. Each assignment raises that control's change
        /// handler, which writes the same value back into htmlBoxWorking and sets cmdApply.Text to
        /// strApply, so any caller that wants the button to read Undo must set its text after this
        /// call returns, as cmdApply_Click does.
        /// </summary>
        private void SetInterface(WebHtmlEditor htmlBox)
        {
            // Occurs when this control builder form is being loaded and when Apply/Undo changes are made
            // General panel
            cboGeneralButtonMode.SelectedItem = htmlBox.ButtonMode.ToString();
            // The combos hold enum names, so ToString on the property selects the matching entry;
            // a name that is not in the combo's list leaves the selection unchanged.
            cboGeneralColorPalette.SelectedItem = htmlBox.ColorPaletteSize.ToString();
            cboGeneralRightClick.SelectedItem = htmlBox.RightClickBehavior.ToString();
            // CheckedChanged fires only when the value actually changes, so a checkbox that
            // already matches writes nothing back to the working copy.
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
            // index remembers which toolbar row was selected so the same position can be selected
            // again after the list is rebuilt; with no selection it stays 0, the first row.
            int index = 0;
            if (lvwToolbarItems.SelectedItems.Count > 0)
            {
                BaseToolbarItem selectedItem = (BaseToolbarItem)lvwToolbarItems.SelectedItems[0].Tag;
                // SelectedIndices[0] is read before Items.Clear below, because clearing the list
                // also clears its selection.
                index = lvwToolbarItems.SelectedIndices[0];
            }
            // Clearing the rows and the property grid drops every reference to the old item
            // objects; the grid gets its new object from lvwToolbarItems_SelectedIndexChanged once
            // a row is selected below.
            lvwToolbarItems.Items.Clear();
            propToolBarItem.SelectedObject = null;

            // One row per toolbar item, in the same order, with the item object in Tag; the remove
            // and move handlers rely on row index and Toolbar.Items index being the same.
            foreach (BaseToolbarItem item in htmlBox.Toolbar.Items)
            {
                // GetListItemText swaps the item's ToString text for a resource entry when one
                // exists, so the row may show a localized caption while Tag keeps the object.
                ListViewItem listItem = new ListViewItem(GetListItemText(item.ToString()));
                listItem.Tag = item;
                lvwToolbarItems.Items.Add(listItem);
            }
            // If the list shrank, for example five rows before an Undo and three after with index
            // 4, Items[index] throws ArgumentOutOfRangeException and the empty catch leaves no row
            // selected; an empty list ends the same way.
            try
            {
                lvwToolbarItems.Focus();
                lvwToolbarItems.Items[index].Selected = true;
            }
            catch { }

            // Text Window panel
            txtTWText.Text = htmlBox.Text;
            // The Text Window checkboxes and image name come from the TextWindow sub-object, while
            // the line-break flag and editor text sit on the editor itself.
            chkTWShowWindowBorder.Checked = htmlBox.TextWindow.ShowWindowBorder;
            chkTWTransparent.Checked = htmlBox.TextWindow.Transparent;
            chkTWUseLineBreak.Checked = htmlBox.UseLineBreak;
            txtTWBackgroundImageName.Text = htmlBox.TextWindow.BackgroundImageName;

            // Tabstrip panel
            if (htmlBox.StartupMode == StartupMode.Design)
            {
                // Checking one radio unchecks the other, and radioTabDesign_CheckedChanged fires
                // on both transitions, so StartupMode in the working copy is rewritten either way.
                radioTabDesign.Checked = true;
            }
            else
            {
                radioTabHtml.Checked = true;
            }
            // The tab strip's design and HTML captions and images are separate properties, each
            // with its own text box and handler.
            txtTabDesignText.Text = htmlBox.TabStrip.DesignText;
            txtTabDesignImage.Text = htmlBox.TabStrip.DesignImageName;
            txtTabHtmlText.Text = htmlBox.TabStrip.HtmlText;
            txtTabHtmlImage.Text = htmlBox.TabStrip.HtmlImageName;
            
            // Progress Bar panel
            txtProgText.Text = htmlBox.ProgressBar.Text;
            // Assigning Value to a NumericUpDown outside its Minimum..Maximum range throws
            // ArgumentOutOfRangeException, which is not caught here.
            updownProgTimeout.Value = htmlBox.ProgressBar.ImageTimeout;
            chkProgEnabled.Checked = htmlBox.ProgressBar.Display;

            // Downlevel panel
            if (htmlBox.DownlevelMode == DownlevelMode.Label)
            {
                // Setting the radio only raises CheckedChanged when its state changes, which is
                // why the handler is also called directly below.
                radioDLLabel.Checked = true;
            }
            else
            {
                radioDLTextbox.Checked = true;
            }
            // Called directly so txtDLText and the rows and columns enablement are refreshed from
            // the working copy even when the radio was already in the wanted state and raised no
            // event.
            radioDLLabel_CheckedChanged(this, null);
            // Rows and columns are set after the mode because the mode handler only enables these
            // controls; it does not load their values.
            updownDLRows.Value = htmlBox.DownlevelTextArea.Rows;
            updownDLColumns.Value = htmlBox.DownlevelTextArea.Columns;

            // Force the interface to update
            TreeViewEventArgs e = new TreeViewEventArgs(tvwFormatObjects.SelectedNode);
            // Re-running the AfterSelect handler for the current node refreshes the Format panel
            // from the working copy; that handler sets switchingFormatObjects, so filling the
            // fields writes nothing back.
            tvwFormatObjects_AfterSelect(tvwFormatObjects, e);

            // Must occur after AddLanguages
            this.m_doNOTLocalize = true;
            this.lstLanguages.SelectedItem = htmlBoxWorking.LocalizationType.ToString();
            this.txtLanguagesCustom.Text = htmlBoxWorking.LocalizationFile;
            // The greeting is set explicitly because selecting an item that is already selected
            // raises no SelectedIndexChanged event, so the handler would not refresh it.
            this.txtLanguagesGreeting.Text = this.GetGreeting();
            // The flag is cleared here as well as in the language handler, since that handler does
            // not run when the selection did not change.
            this.m_doNOTLocalize = false;
        }

        /// <summary>
        /// Cancel undoes a pending Apply: only when Apply was pressed and not undone does it copy
        /// htmlBoxSaved back into the component; otherwise nothing is changed.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            if (!onceApplied) return;
            // The flag is cleared before the restore, so if ApplyChanges throws, a second Cancel
            // does not try again.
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
                // The error is shown and the handler returns; the component keeps whatever part of
                // the restore finished before the exception.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The same button acts as Apply and Undo, chosen by comparing its caption with strApply.
        /// Because every change handler resets the caption to strApply, editing anything after an
        /// Apply turns Undo back into Apply, and the next press backs up and applies again.
        /// </summary>
        private void cmdApply_Click(object sender, System.EventArgs e)
        {
            // Apply new settings to the userControl
            this.Cursor = Cursors.WaitCursor;
            // Disabling the form blocks input while the copy runs; the re-enable below sits after
            // the catch, so the form comes back even when ApplyChanges throws.
            this.Enabled = false;

            try
            {
                // strApply is the Apply caption; any other caption, normally strUndo, is taken as
                // a request to undo.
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
                    // This must follow SetInterface, whose control assignments reset the caption
                    // to strApply through the change handlers.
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
                    // After an undo the caption returns to Apply, so the next press applies the
                    // restored working copy again.
                    cmdApply.Text = strApply;

                    // For the close button, we need to know whether changes have been undone or not
                    onceApplied = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs whether or not an exception was caught above, so the form never stays disabled.
            this.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Writes the working copy into the component once more, without taking a backup first.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            // Apply changes
            this.Cursor = Cursors.WaitCursor;
            // Same disable-and-wait pattern as Apply, with the form re-enabled after the catch.
            this.Enabled = false;
            try
            {
                // Errors here are reported to the user, and the form goes on closing with whatever
                // part of the change was applied.
                ApplyChanges(htmlBoxComponent, htmlBoxWorking);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Hovering shows a side button raised by switching it to the standard style.
        /// </summary>
        private void buttons_MouseEnter(object sender, System.EventArgs e)
        {
            Button button = (Button)sender;
            button.FlatStyle = FlatStyle.Standard;
        }

        /// <summary>
        /// Leaving restores the flat look unless this is the pressed button, which
        /// buttons_MouseDown marks by giving it the ControlLightLight back color.
        /// </summary>
        private void buttons_MouseLeave(object sender, System.EventArgs e)
        {
            Button button = (Button)sender;
            if (button.BackColor != SystemColors.ControlLightLight)
            {
                button.FlatStyle = FlatStyle.Flat;
            }
        }

        /// <summary>
        /// Makes one side button look pressed and shows its panel; the pressed state lives only in
        /// BackColor, which buttons_MouseLeave reads.
        /// </summary>
        private void buttons_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button switches pages; right and middle clicks are ignored.
            if (e.Button == MouseButtons.Left)  // Make this button appear depressed
            {
                Button button = (Button)sender;

                // Set the appearance of all the buttons to not-depressed
                foreach (Control ctrl in panelOptions.Controls)
                {
                    // Every Button in panelOptions is reset, not only the side buttons that have a
                    // Tag, so any other button placed there also loses its pressed look.
                    if (ctrl is Button)
                    {
                        Button btn = (Button)ctrl;
                        btn.BackColor = SystemColors.Control;
                        btn.FlatStyle = FlatStyle.Flat;
                    }
                }

                // Make the clicked button look depressed
                button.BackColor = SystemColors.ControlLightLight;
                // Standard style plus the light back color is the pressed look that
                // buttons_MouseLeave keeps.
                button.FlatStyle = FlatStyle.Standard;

                // Hide all panels
                panelGeneral.Visible = false;
                // All eight pages are hidden before one is shown; a new page needs a line here and
                // a Tag assignment in the Load handler.
                panelFormat.Visible = false;
                panelToolbar.Visible = false;
                panelTabstrip.Visible = false;
                panelTextWindow.Visible = false;
                panelDownLevel.Visible = false;
                panelProgress.Visible = false;
                panelLanguages.Visible = false;

                // Show the right panel
                Panel panel = (Panel)(button.Tag);
                // The panel comes from the Tag set in the Load handler.
                panel.Focus();
                panel.Visible = true;
            }
        }

        /// <summary>
        /// General-page handlers share one pattern: reset the caption to Apply and write the
        /// converted value into the working copy. GetButtonMode compares lower-case text and maps
        /// anything it does not know to Image.
        /// </summary>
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

        /// <summary>
        /// The file picker is rooted at the current text of the images directory box and lists only
        /// gif and jpg files.
        /// </summary>
        private void cmdGeneralBackgroundImage_Click(System.Object sender, System.EventArgs e)
        {
            string[] gif_jpg = {"gif", "jpg"};
            FileListForm fileForm = new FileListForm(txtGeneralImages.Text, true, gif_jpg);
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                // Setting the text raises txtGeneralBackgroundImage_TextChanged, which stores the
                // name in the working copy.
                txtGeneralBackgroundImage.Text = fileForm.SelectedFile;   // Triggers enable of "Apply" button
            }
        }

        private void cboGeneralRightClick_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            // Unknown text falls back to HtmlBoxMenu inside GetRightClickBehavior.
            htmlBoxWorking.RightClickBehavior = GetRightClickBehavior(cboGeneralRightClick.Text);
        }

        private void cboGeneralColorPalette_TextChanged(System.Object sender, System.EventArgs e)
        {
            cmdApply.Text = strApply;
            // Unknown text falls back to Average inside GetColorPalette.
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
            // Maps the option list's index to one of five collections on the working copy and
            // shows it; with no selection (index -1) or an index above 4 no case matches and the
            // display list keeps its old contents.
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
        
        /// <summary>
        /// The custom localization file path is stored as typed; lstLanguages_SelectedIndexChanged
        /// checks whether it is empty before it changes languages.
        /// </summary>
        private void txtLanguagesCustom_TextChanged(System.Object sender, System.EventArgs e)
        {
            this.cmdApply.Text = strApply;
            this.htmlBoxWorking.LocalizationFile = txtLanguagesCustom.Text;
        }
        
        // Utilities
        private void AddToFontList(ICollection list)
        {
            // The display list is cleared first, so a collection of any type other than ArrayList
            // or NameValueCollection leaves it empty.
            this.lstGeneralFontLists.Items.Clear();
            if (list is ArrayList)
            {
                // ArrayList entries, such as font names or sizes, are shown one per line as they
                // are.
                ArrayList normallist = (ArrayList)list;
                for(int i=0; i < normallist.Count; i++)
                {
                    this.lstGeneralFontLists.Items.Add(normallist[i]);
                }

            }
            else if (list is NameValueCollection)
            {
                // NameValueCollection entries are shown as a quoted key and value pair: key
                // Heading and value h1 become "Heading","h1" on one line.
                NameValueCollection customlist = (NameValueCollection)list;
                for(int i=0; i < customlist.Count; i++)
                {
                    this.lstGeneralFontLists.Items.Add(
                        "\"" + customlist.GetKey(i).ToString(CultureInfo.InvariantCulture) + "\",\"" + customlist[i].ToString() + "\"" );
                }
            }
        }
        
        /// <summary>
        /// Opens the list editor for the collection chosen in the option list, using the same
        /// index-to-collection map as the display handler above.
        /// </summary>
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
            // The refresh reads the collection from htmlBoxWorking again; nothing is copied back
            // here, so edits show only if the dialog changed the passed collection itself.
            lstGeneralListOptions_SelectedIndexChanged(this, null);  // To refresh interface items
        }

        private void ShowFontListForm(ICollection list)
        {
            FontListForm fontForm = new FontListForm(list);

            // Only OK marks the form changed; Cancel leaves the caption as it was.
            if (fontForm.ShowDialog() == DialogResult.OK)
            {
                cmdApply.Text = strApply;   // Triggers enable of "Apply" button
            }
        }

        /// <summary>
        /// Directory choosers fill their text box, and the text box's TextChanged handler stores
        /// the path in the working copy.
        /// </summary>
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

        /// <summary>
        /// Paired with tvwFormatObjects_AfterSelect: the old node's colors are reset here before
        /// the new node is painted with the highlight colors there, so only one node ever looks
        /// selected.
        /// </summary>
        private void tvwFormatObjects_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Return to previous color
            if (tvwFormatObjects.SelectedNode != null)
            {
                tvwFormatObjects.SelectedNode.ForeColor = SystemColors.WindowText;
                tvwFormatObjects.SelectedNode.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Turns the selected node's displayed text, which may be localized, back into the English
        /// name every Format handler switches on.
        /// </summary>
        private string GetFormatObjectsSelectedText()
        {
            string sNode = tvwFormatObjects.SelectedNode.Text;
            // These names must match the case labels of the Format handlers; each name with spaces
            // removed is also part of a resource key, so "Mouse Over" is looked up as
            // tvwFormatObjects.TreeNode_Label.MouseOver.
            string[] names = new string[] {"WebHtmlEditor", "Toolbar", "Text Window", "Normal", "Highlight", "Progress Bar", "Pane", "Dropdowns", "Tabstrip", "Dialogs", "Titlebar", "Down Level", "Label", "Textbox", "Buttons", "Default", "Mouse Over", "Mouse Down", "Mouse Up", "Menus"};

            // i-- > 0 tests before it decrements, so the body sees indices from Length-1 down to
            // 0; when nothing matches the loop ends with i at -1.
            int i = names.Length;
            while (i-- > 0)
            {
                // Every name needs a resource entry: GetString returns null for a missing key, and
                // calling Equals on null throws. Should two entries carry the same text, the
                // backward scan picks the one later in the array.
                if (resource.GetString("tvwFormatObjects.TreeNode_Label." + names[i].Replace(" ","")).Equals(sNode))
                {
                    // On a match i still holds the index of that name.
                    break;
                }
            }

            // Return the node in English only;  It has to match the if-statements from the main coding
            return ((i < 0) ? sNode : names[i]);
        }

        /// <summary>
        /// Repaints the chosen node and rebuilds the Format panel for it. switchingFormatObjects is
        /// held true across the rebuild, so the field updates raise change handlers that write
        /// nothing to the working copy.
        /// </summary>
        private void tvwFormatObjects_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Must be set before UpdateFormatPanel runs, since every field it blanks or fills
            // raises a handler that checks this flag.
            switchingFormatObjects = true;

            // We have to switch back to English if the user's language is not English
            string nodetext = this.GetFormatObjectsSelectedText();

            // Highlight
            tvwFormatObjects.SelectedNode.ForeColor = SystemColors.HighlightText;
            // The highlight colors stay until tvwFormatObjects_BeforeSelect resets them when
            // another node is chosen.
            tvwFormatObjects.SelectedNode.BackColor = SystemColors.Highlight;

            // The switch sees the English name, so a localized tree still reaches these cases.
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
                    // Visible false hides the whole special section; its label texts are still set
                    // inside UpdateFormatSpecial.
                    this.UpdateFormatSpecial(false, false);
                    break;

                // State and mode and background color properties
                case "Buttons":
                case "Default":
                case "Mouse Over":
                case "Mouse Down":
                case "Mouse Up":
                    // The button nodes show the special section with the cursor and image size
                    // fields.
                    this.UpdateFormatSpecial(true, true); // "true" to both
                    break;

                // State properties and background color properties
                case "Menus":
                    // Menus shows the special section with its two color pickers.
                    this.UpdateFormatSpecial(true, false); // "true" then "false"
                    break;
            }

            // Common Format properties
            this.UpdateFormatPanel(nodetext);

            // Cleared last, so change events raised after this point write into the working copy
            // again.
            switchingFormatObjects = false;
        }
    }
}

#region Using directives



#endregion
namespace Infragistics.WebUI.WebHtmlEditor
{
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
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Works in two steps: it enables or disables each field for the chosen object, then blanks
		/// every field and fills those the object has from htmlBoxWorking. It runs from the
		/// AfterSelect handler while switchingFormatObjects is true, so none of these assignments
		/// reach the working copy.
		/// </summary>
		private void UpdateFormatPanel(string selected) {
			// Fore color and font name and size are on for the objects that show text, including
			// Titlebar, whose font is stored as separate name and size values.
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
			// These four have no case in the fill switch below and none in
			// cboFormatBackcolor_TextChanged, so their back color fields are disabled.
			if (selected == "Buttons" || selected == "Dialogs" || selected == "Tabstrip" || selected == "Down Level") {
				this.cboFormatBackcolor.Enabled = false;
				this.cmdFormatBackcolor.Enabled = false;
			}
			else {
				this.cboFormatBackcolor.Enabled = true;
				this.cmdFormatBackcolor.Enabled = true;
			}
			// Size and border fields are off for the same four plus Titlebar, which keeps only
			// colors and font name and size.
			if (selected == "Buttons" || selected == "Dialogs" || selected == "Tabstrip" || selected == "Titlebar" || selected == "Down Level") {
				this.updownFormatBorderWidth.Enabled = false;
				this.updownFormatWidth.Enabled = false;
				this.updownFormatHeight.Enabled = false;
				this.cboFormatBorderStyle.Enabled = false;
				this.cboFormatBorderColor.Enabled = false;
				this.cmdFormatBorderColor.Enabled = false;
			}
			else {
				// Highlight keeps width, height, border style and border color but not border
				// width; the fill below leaves its width at 0, while the border width handler maps
				// Highlight to the shared TabStrip.BorderWidth.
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
			// Font style checkboxes are on for exactly the objects whose fill case below sets
			// them; Titlebar has no bold or italic setting.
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
			// Both special color pickers are on for Menus and Titlebar, but
			// cboFormatSpecialColor1_TextChanged and cboFormatSpecialColor2_TextChanged write only
			// for Menus.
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
			// The cursor combo is on for all three mouse states, yet the fill reads
			// ButtonStyle.Cursor and cboFormatCursor_TextChanged writes it only for Mouse Over.
			if (selected == "Mouse Over" || selected == "Mouse Down" || selected == "Mouse Up") {
				this.cboFormatCursor.Enabled = true;
			}
			else {
				this.cboFormatCursor.Enabled = false;
			}
			// Image size is off only on the Buttons node itself; on other nodes it is enabled but
			// shows only when UpdateFormatSpecial got cursor true.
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
			// Every field is blanked before the fill, so one the next object lacks shows empty or
			// 0 instead of the last object's value. The font checkboxes are not reset; objects
			// without a font case keep their old ticks, disabled by the block above.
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
			// Only the fields that exist for the object are filled; names without a case, such as
			// Buttons or Dialogs, keep the blank values set above.
			switch (selected) {
				case "WebHtmlEditor":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.BackColor);
					// Unit.Value is a double; Convert.ToInt32 rounds to the nearest even integer
					// on a tie, so 100.5 shows as 100 and 101.5 as 102. The unit type is dropped,
					// so a 50% width shows as 50 and a later edit stores new Unit(50), a pixel
					// value.
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.BorderWidth.Value);
					// BorderStyle.ToString gives the enum name, such as Solid, which
					// cboFormatBorderStyle_TextChanged parses back with Enum.Parse.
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
				// Normal is the tab strip's own look; Highlight below shares its width, height and
				// font but has its own colors and border style.
				case "Normal":
					this.cboFormatForecolor.Text = this.SetColor(htmlBoxWorking.TabStrip.ForeColor);
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.TabStrip.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.TabStrip.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.TabStrip.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.TabStrip.BorderStyle.ToString();
					this.cboFormatFontname.Text = htmlBoxWorking.TabStrip.Font.Name;
					// InvariantCulture gives text such as 10pt, which
					// cboFormatFontsize_TextChanged turns back into a FontUnit.
					this.cboFormatFontsize.Text = htmlBoxWorking.TabStrip.Font.Size.ToString(CultureInfo.InvariantCulture);
					this.chkFormatFontBold.Checked = htmlBoxWorking.TabStrip.Font.Bold;
					this.chkFormatFontItalic.Checked = htmlBoxWorking.TabStrip.Font.Italic;
					this.chkFormatFontUnderline.Checked = htmlBoxWorking.TabStrip.Font.Underline;
					this.chkFormatFontStrikeout.Checked = htmlBoxWorking.TabStrip.Font.Strikeout;
					this.chkFormatFontOverline.Checked = htmlBoxWorking.TabStrip.Font.Overline;
					break;
				// No border width is read for Highlight; the field stays at 0, and it is disabled
				// by the enablement block above.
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
				// Width, height, border width and image size are shared by all four button states;
				// only back color, border color and border style differ per state.
				case "Default":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.BackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.BorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.ButtonStyle.BorderStyle.ToString();
					this.updownFormatImageWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageWidth);
					this.updownFormatImageHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.ImageHeight);
					break;
				// Mouse Over is the only state that also loads the cursor.
				case "Mouse Over":
					this.cboFormatBackcolor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseOverBackColor);
					this.updownFormatWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Width.Value);
					this.updownFormatHeight.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.Height.Value);
					this.cboFormatBorderColor.Text = this.SetColor(htmlBoxWorking.ButtonStyle.MouseOverBorderColor);
					this.updownFormatBorderWidth.Value = (decimal) System.Convert.ToInt32(htmlBoxWorking.ButtonStyle.BorderWidth.Value);
					this.cboFormatBorderStyle.Text = htmlBoxWorking.ButtonStyle.MouseOverBorderStyle.ToString();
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
				// The titlebar keeps only colors and a separate font name and size, so its size
				// and border fields stay at 0.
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
				// Menus is the only object whose special colors are loaded: the image column color
				// into picker 1 and the mouse-over color into picker 2.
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
					this.cboFormatSpecialColor1.Text = this.SetColor(htmlBoxWorking.MenuStyle.ImageColumnColor);
					this.cboFormatSpecialColor2.Text = this.SetColor(htmlBoxWorking.MenuStyle.MouseOverColor);
					break;
				// The drop-down style is loaded like the other font-bearing styles; CopyProperties
				// later copies its font fields one by one.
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
				// Label and Textbox are the two down-level renderings, loaded from DownlevelLabel
				// and DownlevelTextArea.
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
		/// Lays out the special section. visible false hides all of it; with visible true, cursor
		/// true shows the cursor combo and image size fields, and cursor false shows the two color
		/// pickers. The section's label texts are set in every case, even when hidden.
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
			// Each label text comes from the resource set, with a built-in English text used when
			// the entry is null or empty.
			string resourceString;
			if (cursor) {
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
				// Reached only with cursor false; Titlebar gets its own captions here, although
				// the AfterSelect handler passes visible false for it, so the section stays
				// hidden.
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
		/// Opens the web color builder seeded with the current text. ColorBuilder.BuildColor
		/// returns null when the dialog is cancelled, leaving the text unchanged; otherwise the new
		/// text raises the combo's TextChanged handler, which stores the color.
		/// </summary>
		private void cmdFormatForecolor_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatForecolor.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatForecolor.Text = oldColorValue;
			}
		}
		/// <summary>
		/// Same pattern as the fore color button, for the back color combo.
		/// </summary>
		private void cmdFormatBackcolor_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatBackcolor.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatBackcolor.Text = oldColorValue;
			}
		}
		/// <summary>
		/// Same pattern, for the border color combo.
		/// </summary>
		private void cmdFormatBorderColor_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatBorderColor.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatBorderColor.Text = oldColorValue;
			}
		}
		/// <summary>
		/// Same pattern, for special color 1; only Menus stores a value from it.
		/// </summary>
		private void cmdFormatSpecialColor1_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatSpecialColor1.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatSpecialColor1.Text = oldColorValue;
			}
		}
		/// <summary>
		/// Same pattern, for special color 2; only Menus stores a value from it.
		/// </summary>
		private void cmdFormatSpecialColor2_Click(object sender, System.EventArgs e) {
			string oldColorValue = this.cboFormatSpecialColor2.Text.Trim();
			oldColorValue = ColorBuilder.BuildColor(htmlBoxComponent, this, oldColorValue);
			if ((oldColorValue != null)) {
				this.cboFormatSpecialColor2.Text = oldColorValue;
			}
		}
		/// <summary>
		/// Writes the typed fore color into the property that belongs to the selected object.
		/// TextChanged fires on each keystroke, so partial text such as #1A makes GetColor throw,
		/// and the empty catch keeps the last color that parsed.
		/// </summary>
		private void cboFormatForecolor_TextChanged(object sender, System.EventArgs e) {
			if (!(switchingFormatObjects)) {
				try {
					cmdApply.Text = strApply;
					string objectTitle = this.GetFormatObjectsSelectedText();
					switch (objectTitle) {
						case "Normal":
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



namespace Infragistics.WebUI.WebHtmlEditor
{
    using System;
    using System.Drawing;
    using System.Web.UI.WebControls;
    using BorderStyle = System.Web.UI.WebControls.BorderStyle;
    using System.Windows.Forms;
    using Infragistics.WebUI.WebHtmlEditor;
    using Infragistics.WebUI.WebHtmlEditor.Design;
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Back color counterpart of the fore color handler, covering every object with a back
		/// color, including the editor itself and the toolbar. Text that does not parse throws
		/// inside GetColor and is dropped by the empty catch.
		/// </summary>
		private void cboFormatBackcolor_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.switchingFormatObjects)
			{
				cmdApply.Text = this.strApply;
				try
				{
					string fo_selText = GetFormatObjectsSelectedText();
					switch (fo_selText)
					{
						// The cast sets the back color through the WebControl type of the editor
						// itself, not one of its sub-styles.
						case "WebHtmlEditor":
							((WebControl)htmlBoxWorking).BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Toolbar":
							htmlBoxWorking.Toolbar.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Text Window":
							htmlBoxWorking.TextWindow.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Normal":
							htmlBoxWorking.TabStrip.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Highlight":
							htmlBoxWorking.TabStrip.HighlightBackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.BackColor = this.GetColor(this.cboFormatBackcolor.Text.Trim());
							break;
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
		/// Writes the width as a pixel Unit; the cast to int drops the fraction, so 12.7 becomes
		/// 12. Normal and Highlight share TabStrip.Width, and all four button states share
		/// ButtonStyle.Width.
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
						case "Normal":
						case "Highlight":
							htmlBoxWorking.TabStrip.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.Width = new Unit((int)this.updownFormatWidth.Value);
							break;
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
		/// Height counterpart of the width handler, with the same shared targets and the same
		/// truncation.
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
		/// Normal and Highlight share one tab strip font name, while Titlebar writes the separate
		/// TitlebarFontName.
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
		/// new FontUnit parses text such as 12pt or Large; text it rejects throws inside the try
		/// and the previous size stays.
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
		/// Bold is stored only for the objects whose font checkboxes are enabled; Titlebar has no
		/// case.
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

		/// <summary>
		/// Italic follows the same object map as Bold.
		/// </summary>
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

		/// <summary>
		/// Underline, strikeout and overline are assigned only when the stored value differs from
		/// the checkbox, so an unchanged value is never assigned again.
		/// </summary>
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

		/// <summary>
		/// Strikeout uses the same compare-then-assign pattern as underline.
		/// </summary>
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

		/// <summary>
		/// Overline uses the same compare-then-assign pattern as underline.
		/// </summary>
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
		/// Uses ValueChanged rather than TextChanged, so it runs when the up-down commits a value,
		/// not on each keystroke; Normal and Highlight share TabStrip.BorderWidth.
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
		/// Enum.Parse is called without ignoring case, so Solid is accepted while solid throws and
		/// is dropped. Normal and Highlight write separate border style properties, as do the four
		/// button states.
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
						case "Normal":
							htmlBoxWorking.TabStrip.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Highlight":
							htmlBoxWorking.TabStrip.HighlightBorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
						case "Progress Bar":
							htmlBoxWorking.ProgressBar.BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), this.cboFormatBorderStyle.Text.Trim());
							break;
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
		/// Border color uses the same object map as border style, with its own Highlight and
		/// per-state properties.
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
		/// Only Menus stores special color 1, as the menu image column color.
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
		/// Only Menus stores special color 2, as the menu mouse-over color.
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
		/// Only Mouse Over stores the cursor; the text must be an exact, case-sensitive name of the
		/// shared Cursors enum.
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


namespace Infragistics.WebUI.WebHtmlEditor 
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Windows.Forms;
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelToolbar;
		private System.Windows.Forms.Button cmdApply;
		/// <summary>
		/// Context menu opened under the Add button; its items' click handlers create the new
		/// toolbar items.
		/// </summary>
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
        /// <summary>
        /// Shows the selected toolbar item; since the grid edits the object it displays, which is
        /// the same object held in Toolbar.Items, grid edits change the working copy directly.
        /// </summary>
        private System.Windows.Forms.PropertyGrid propToolBarItem;
        private System.Windows.Forms.RadioButton radioTabDesign;
        private System.Windows.Forms.NumericUpDown updownFormatImageWidth;
        private System.Windows.Forms.NumericUpDown updownFormatImageHeight;
        /// <summary>
        /// Parallel to htmlBoxWorking.Toolbar.Items: one row per item in the same order, with the
        /// item object in each row's Tag.
        /// </summary>
        private System.Windows.Forms.ListView lvwToolbarItems;
        private System.Windows.Forms.TextBox txtLanguagesCustom;
        private System.Windows.Forms.TextBox txtLanguagesGreeting;
        private System.Windows.Forms.ListBox lstLanguages;
        /// <summary>
        /// The control being designed; ApplyChanges writes into it, and it is also handed to the
        /// color builder and to new dialog buttons.
        /// </summary>
        private WebHtmlEditor htmlBoxComponent;
        /// <summary>
        /// Apply caption; change handlers set cmdApply.Text to it, and cmdApply_Click compares the
        /// caption with it to choose between apply and undo.
        /// </summary>
        private string strApply;
        /// <summary>
        /// When true, the language list handler neither prompts nor rewrites LocalizationType.
        /// </summary>
        private bool m_doNOTLocalize;
        /// <summary>
        /// The copy every input edits; it only reaches the real control through ApplyChanges.
        /// </summary>
        private WebHtmlEditor htmlBoxWorking;
        /// <summary>
        /// True while the Format panel is being refilled; each Format handler returns early when it
        /// is set.
        /// </summary>
        private bool switchingFormatObjects = false;

        /// <summary>
        /// Image size is stored only on ButtonStyle, because the field is shown only for the button
        /// nodes.
        /// </summary>
        private void updownFormatImageWidth_TextChanged(object sender, System.EventArgs e)
        {
            if (!switchingFormatObjects)
            {
                cmdApply.Text = this.strApply;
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

        /// <summary>
        /// Inverse of SetColor: "Empty" becomes Color.Empty; anything else goes to
        /// ColorTranslator.FromHtml, which accepts forms such as #0A0B0C (R 10, G 11, B 12), #ABC
        /// and known color names, and throws on text it cannot read.
        /// </summary>
        private Color GetColor(string sourceColor)
        {
            if (sourceColor == "Empty")
            {
                return Color.Empty;
            }
            else
            {
                return ColorTranslator.FromHtml(sourceColor);
            }
        }

        /// <summary>
        /// With no selection the grid keeps showing the last item; it changes only when a row is
        /// selected.
        /// </summary>
        private void lvwToolbarItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.lvwToolbarItems.SelectedItems.Count > 0)
            {
                this.propToolBarItem.SelectedObject = this.lvwToolbarItems.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Each time the toolbar page is shown, the first row is selected, replacing the row
        /// SetInterface selected.
        /// </summary>
        private void panelToolbar_VisibleChanged(object sender, System.EventArgs e)
        {
            if (this.panelToolbar.Visible && lvwToolbarItems.Items.Count > 0)
            {
                // Select first item
                this.lvwToolbarItems.Focus();
                this.lvwToolbarItems.Items[0].Selected = true;
                this.lvwToolbarItems.Items[0].Focused = true;
            }
        }

        /// <summary>
        /// The grid already changed the item object; only the caption needs resetting.
        /// </summary>
        private void propToolBarItem_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            cmdApply.Text = this.strApply;
        }

        /// <summary>
        /// The menu opens just below the Add button; the new item itself is added by the menu item
        /// handlers.
        /// </summary>
        private void cmdToolbarAddItem_Click(object sender, System.EventArgs e)
        {
            this.cmenuAddToolbarItem.Show((System.Windows.Forms.Control) sender, new Point(-2, 24));
            if (this.htmlBoxWorking.Toolbar.Items.Count > 0)
            {
                this.htmlBoxWorking.Toolbar.Visible = true;
            }
        }

        /// <summary>
        /// Removes the selected item from both lists and selects the row that takes its place. With
        /// three rows, removing index 2 selects the new last row 1, while removing index 0 selects
        /// index 0, the former second row.
        /// </summary>
        private void cmdToolbarRemoveItem_Click(object sender, System.EventArgs e)
        {
            if (this.lvwToolbarItems.SelectedItems.Count > 0)
            {
                cmdApply.Text = this.strApply;
                this.htmlBoxWorking.Toolbar.Items.Remove((BaseToolbarItem) this.lvwToolbarItems.SelectedItems[0].Tag);
                // The index is read before the row is removed; removing the last row steps it back
                // one so it stays in range.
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
                    // An empty toolbar is hidden, and SetInterface clears its items whenever it is
                    // hidden.
                    this.htmlBoxWorking.Toolbar.Visible = false;
                }
            }
        }

        /// <summary>
        /// Moves the selected item up by taking the row above it and reinserting it below: with the
        /// selection at 3, the row at 2 moves to 3 and the selected item ends at 2. Toolbar.Items
        /// gets the same move, keeping both lists aligned.
        /// </summary>
        private void cmdToolbarItemUp_Click(object sender, System.EventArgs e)
        {
            if (this.lvwToolbarItems.SelectedItems.Count > 0)
            {
                if (this.lvwToolbarItems.SelectedIndices[0] > 0)
                {
	                cmdApply.Text = this.strApply;
	            	int newIndex = this.lvwToolbarItems.SelectedIndices[0];
	                ListViewItem lviDest = this.lvwToolbarItems.Items[newIndex - 1];
	                BaseToolbarItem btDest = (BaseToolbarItem) lviDest.Tag;
	                this.lvwToolbarItems.Items.Remove(lviDest);
	                this.lvwToolbarItems.Items.Insert(newIndex, lviDest);
	                this.lvwToolbarItems.Items[newIndex - 1].EnsureVisible();
                    this.htmlBoxWorking.Toolbar.Items.Remove(btDest);
                    this.htmlBoxWorking.Toolbar.Items.Insert(newIndex, btDest);
	                this.lvwToolbarItems.Focus();
	                this.lvwToolbarItems.Items[newIndex - 1].Selected = true;
	        	}
	        	else
	        	{
	        	    // Already at the top: nothing moves and the first row is selected again.
	        	    lvwToolbarItems.Focus();
	                lvwToolbarItems.Items[0].Selected = true;
	            }
	        }
        }

        /// <summary>
        /// Moves the selected item down by taking the row below it and reinserting it above: with
        /// the selection at 3, the row at 4 moves to 3 and the selected item ends at 4.
        /// </summary>
        private void cmdToolbarItemDown_Click(object sender, System.EventArgs e)
        {
            if (this.lvwToolbarItems.SelectedItems.Count > 0)
            {
                if (this.lvwToolbarItems.SelectedIndices[0] < lvwToolbarItems.Items.Count - 1)
                {
                   	cmdApply.Text = this.strApply;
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
                	// Already at the bottom: nothing moves and the last row is selected again.
                	lvwToolbarItems.Focus();
                	lvwToolbarItems.Items[lvwToolbarItems.Items.Count - 1].Selected = true;
                }
            }
        }

        /// <summary>
        /// Adds a standard button named by the menu item's English name in lower case without
        /// spaces, so Justify Left becomes justifyleft for a case-insensitive Enum.Parse. The
        /// generic Button entry maps to the custom type, and a name with no enum member makes
        /// Enum.Parse throw out of the handler.
        /// </summary>
        private void menuButtonType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            // GetMenuItemText returns null for names shorter than three characters, and no item is
            // added.
            if (s == null)
            {
                return;
            }

            if (s == "button")
            {
                s = "custom";
            }

            // The row is added before the toolbar item, both at the end, so row index and item
            // index stay equal.
            ToolbarButtonType bt = (ToolbarButtonType) Enum.Parse(typeof(ToolbarButtonType), s, true);
            ToolbarButton b = new ToolbarButton(bt);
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

        /// <summary>
        /// Adds a drop-down; the generic Drop Down entry filters to dropdown and maps to the custom
        /// type.
        /// </summary>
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

        /// <summary>
        /// Adds an image item. Separator captions are mapped to enum names: Single Bar | filters to
        /// singlebar| and becomes separator, Double Bar || becomes doubleseparator, Horizontal Line
        /// becomes rowseparator, and Image becomes custom.
        /// </summary>
        private void menuImageType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            if (s == null)
            {
                return;
            }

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

        /// <summary>
        /// Adds a text item: No Line filters to noline and becomes break, No Bars becomes tab, and
        /// Text becomes custom.
        /// </summary>
        private void menuTextType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m);

            if (s == null)
            {
                return;
            }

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

        /// <summary>
        /// Adds a dialog button; unlike the other item types, its constructor receives the real
        /// control rather than the working copy.
        /// </summary>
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

        /// <summary>
        /// Adds a menu button; the generic Menu Button entry filters to menubutton and maps to
        /// custom.
        /// </summary>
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

        /// <summary>
        /// Uses the unfiltered caption: Open File and Upload File keep only the first word, giving
        /// Open and Upload; any other caption loses its spaces and is lower-cased. Enum.Parse then
        /// matches it ignoring case.
        /// </summary>
        private void menuUploadButtonType_Click(object sender, System.EventArgs e)
        {
            MenuItem m = (MenuItem) sender;
            string s = GetMenuItemText(m, false);

            if (s == null)
            {
                return;
            }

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

        /// <summary>
        /// Text Window handlers store each value in the working copy as soon as it changes.
        /// </summary>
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

    	/// <summary>
    	/// The text window background picker is rooted at the general images directory, like the
    	/// other image pickers.
    	/// </summary>
    	private void cmdTWBackgroundImageName_Click(object sender, System.EventArgs e)
        {
            string[] suffixes = {"gif", "jpg"};
            FileListForm fileForm = new FileListForm(this.txtGeneralImages.Text, true, suffixes);
            if (fileForm.ShowDialog() == DialogResult.OK)
            {
                this.txtTWBackgroundImageName.Text = fileForm.SelectedFile;
            }
    	}

    	/// <summary>
    	/// Fires on both check and uncheck, so this one handler keeps StartupMode correct for both
    	/// radios.
    	/// </summary>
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

    	/// <summary>
    	/// Tab strip image pickers use the same gif and jpg filter rooted at the images directory.
    	/// </summary>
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

    	/// <summary>
    	/// The cast to int drops any fraction of the timeout value.
    	/// </summary>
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

    	/// <summary>
    	/// Changes the language after a warning when a custom localization file is set. On No, the
    	/// flag is set and the old item is selected again, which reenters this handler: the inner
    	/// call skips the prompt, refreshes the greeting and clears the flag, and then the outer
    	/// call returns.
    	/// </summary>
    	private void lstLanguages_SelectedIndexChanged(object sender, System.EventArgs e)
    	{
    		if (!this.m_doNOTLocalize)
    		{
    			if (this.txtLanguagesCustom.Text.Length > 0)
    			{
    				string str = SR.GetString("LD_LocalizationFile_Change_Message");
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
    					this.lstLanguages.SelectedItem = this.htmlBoxWorking.LocalizationType.ToString();
    					return;
    				}
    			}
                // Parse ignores case; the list holds the enum's own names from AddLanguages.
                LocalizationType lan = (LocalizationType) Enum.Parse(typeof(LocalizationType), this.lstLanguages.SelectedItem.ToString(), true);
    		    this.htmlBoxWorking.LocalizationType = lan;    
    		}
    		// Runs on every call, including the sync done from SetInterface, so the greeting
    		// always matches the working copy.
    		this.txtLanguagesGreeting.Text = this.GetGreeting();
    		this.m_doNOTLocalize = false;
    		cmdApply.Text = this.strApply;
    	}

    	/// <summary>
    	/// One text box serves both down-level modes: it shows the label's text or the text area's,
    	/// and rows and columns are enabled only for the text area.
    	/// </summary>
    	private void radioDLLabel_CheckedChanged(object sender, System.EventArgs e)
    	{
    		cmdApply.Text = this.strApply;
    		if (this.radioDLLabel.Checked)
    		{
    			this.txtDLText.Text = this.htmlBoxWorking.DownlevelLabel.Text;
    		}
    		else
    		{
    			this.txtDLText.Text = this.htmlBoxWorking.DownlevelTextArea.Text;
    		}
    		this.lblDLRows.Enabled = !this.radioDLLabel.Checked;
    		this.lblDLColumns.Enabled = !this.radioDLLabel.Checked;
    		this.updownDLRows.Enabled = !this.radioDLLabel.Checked;
    		this.updownDLColumns.Enabled = !this.radioDLLabel.Checked;
    		// Writing the mode here also covers the unchecked transition, since the text area
    		// radio has no handler of its own in view.
    		this.htmlBoxWorking.DownlevelMode = this.GetDownlevelMode(this.radioDLLabel.Checked);
    	}

    	/// <summary>
    	/// The text goes to whichever down-level object the radio selects.
    	/// </summary>
    	private void txtDLText_TextChanged(object sender, System.EventArgs e)
    	{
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
    	/// Copies every property from source to destination, then tells the destination's control
    	/// designer the component changed. Outside a design host, with no site, no designer host or
    	/// no designer, it stops silently after the copy.
    	/// </summary>
    	private void ApplyChanges(WebHtmlEditor htmlBoxDest, WebHtmlEditor htmlBoxSource)
        {
            this.CopyProperties(htmlBoxDest, htmlBoxSource);
            System.ComponentModel.ISite s = htmlBoxDest.Site;
            if (s == null)
            {
                return;
            }
            System.ComponentModel.Design.IDesignerHost i = (System.ComponentModel.Design.IDesignerHost) s.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
            if (i == null)
            {
                return;
            }
            ControlDesigner p = (ControlDesigner) i.GetDesigner(htmlBoxDest);
            if (p == null)
            {
                return;
            }
            // The change notice names only the component, with null member and values.
            p.OnComponentChanged(p, new System.ComponentModel.Design.ComponentChangedEventArgs(htmlBoxDest, null, null, null));
        }
    } // End of PropertyBuilderForm class.
} // End of Infragistics.WebUI.WebHtmlEditor namespace.


namespace Infragistics.WebUI.WebHtmlEditor
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Web.UI.WebControls;
    using System.Resources;
    using System.Diagnostics;
    using Infragistics.WebUI.Shared;
    using System.Security;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Win32;
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		#region Private Members and Methods

		/// <summary>
		/// Makes the destination match the source: scalar properties first, then styles and
		/// sub-objects, then lists and toolbar items, which are cleared and refilled so the result
		/// replaces the old content instead of merging with it. Localization is set last.
		/// </summary>
		void CopyProperties( WebHtmlEditor htmlBoxDest, WebHtmlEditor htmlBoxSource ) 
		{
				htmlBoxDest.BackgroundImageName					= htmlBoxSource.BackgroundImageName;
				htmlBoxDest.ButtonMode							= htmlBoxSource.ButtonMode;
				htmlBoxDest.ColorPaletteSize					= htmlBoxSource.ColorPaletteSize;
				htmlBoxDest.DownlevelMode						= htmlBoxSource.DownlevelMode;
				htmlBoxDest.Focus								= htmlBoxSource.Focus;
				htmlBoxDest.ImageDirectory	    				= htmlBoxSource.ImageDirectory;
				htmlBoxDest.StartupMode							= htmlBoxSource.StartupMode;
				htmlBoxDest.ReadOnly							= htmlBoxSource.ReadOnly;
				htmlBoxDest.RightClickBehavior					= htmlBoxSource.RightClickBehavior;
				htmlBoxDest.JavaScriptDirectory	    			= htmlBoxSource.JavaScriptDirectory;
				htmlBoxDest.Text								= htmlBoxSource.Text;
				htmlBoxDest.ToolTip								= htmlBoxSource.ToolTip;
				htmlBoxDest.TabIndex							= htmlBoxSource.TabIndex;
				htmlBoxDest.UploadedFilesDirectory				= htmlBoxSource.UploadedFilesDirectory;
				htmlBoxDest.UseLineBreak						= htmlBoxSource.UseLineBreak;
				htmlBoxDest.Visible								= htmlBoxSource.Visible;
				htmlBoxDest.TopMargin							= htmlBoxSource.TopMargin;
				htmlBoxDest.BottomMargin						= htmlBoxSource.BottomMargin;

				// Use the static copy method
				WebHtmlEditor.CopyStyle( htmlBoxDest, htmlBoxSource );

				// The four shared styles are copied with CopyFrom; the drop-down font is then set
				// field by field below.
				htmlBoxDest.ButtonStyle.CopyFrom( htmlBoxSource.ButtonStyle );
				htmlBoxDest.DialogStyle.CopyFrom( htmlBoxSource.DialogStyle );
				htmlBoxDest.MenuStyle.CopyFrom( htmlBoxSource.MenuStyle );
				htmlBoxDest.DropDownStyle.CopyFrom( htmlBoxSource.DropDownStyle );

				//Since the copyfrom does not copy bold or italics font styles, we need to modify the dest manually as below
				if(htmlBoxDest.DropDownStyle.Font.Bold != htmlBoxSource.DropDownStyle.Font.Bold)
					htmlBoxDest.DropDownStyle.Font.Bold = htmlBoxSource.DropDownStyle.Font.Bold;

				if(htmlBoxDest.DropDownStyle.Font.Italic != htmlBoxSource.DropDownStyle.Font.Italic)
					htmlBoxDest.DropDownStyle.Font.Italic = htmlBoxSource.DropDownStyle.Font.Italic;
				
				// FontInfo.Names is an array, so != compares references; any two distinct arrays
				// differ and the names are assigned.
				if(htmlBoxDest.DropDownStyle.Font.Names != htmlBoxSource.DropDownStyle.Font.Names)
					htmlBoxDest.DropDownStyle.Font.Names = htmlBoxSource.DropDownStyle.Font.Names;
				
				if(htmlBoxDest.DropDownStyle.Font.Name != htmlBoxSource.DropDownStyle.Font.Name)
					htmlBoxDest.DropDownStyle.Font.Name = htmlBoxSource.DropDownStyle.Font.Name;
				
				if(htmlBoxDest.DropDownStyle.Font.Overline != htmlBoxSource.DropDownStyle.Font.Overline)
					htmlBoxDest.DropDownStyle.Font.Overline = htmlBoxSource.DropDownStyle.Font.Overline;
				
				// FontUnit compares by value, so an equal size is not assigned again.
				if(htmlBoxDest.DropDownStyle.Font.Size != htmlBoxSource.DropDownStyle.Font.Size)
					htmlBoxDest.DropDownStyle.Font.Size = htmlBoxSource.DropDownStyle.Font.Size;
				
				if(htmlBoxDest.DropDownStyle.Font.Strikeout != htmlBoxSource.DropDownStyle.Font.Strikeout)
					htmlBoxDest.DropDownStyle.Font.Strikeout = htmlBoxSource.DropDownStyle.Font.Strikeout;
				
				if(htmlBoxDest.DropDownStyle.Font.Underline != htmlBoxSource.DropDownStyle.Font.Underline)
					htmlBoxDest.DropDownStyle.Font.Underline = htmlBoxSource.DropDownStyle.Font.Underline;

				// CopyProps copies the common style values; the fields listed after each call are
				// the ones each object has beyond those.
				htmlBoxDest.DownlevelLabel.CopyProps( htmlBoxSource.DownlevelLabel );
				htmlBoxDest.DownlevelLabel.Text				= htmlBoxSource.DownlevelLabel.Text;
				htmlBoxDest.DownlevelTextArea.CopyProps( htmlBoxSource.DownlevelTextArea );
				htmlBoxDest.DownlevelTextArea.Columns		= htmlBoxSource.DownlevelTextArea.Columns;
				htmlBoxDest.DownlevelTextArea.Rows			= htmlBoxSource.DownlevelTextArea.Rows;
				htmlBoxDest.DownlevelTextArea.Text			= htmlBoxSource.DownlevelTextArea.Text;
				htmlBoxDest.DownlevelTextArea.Wrap			= htmlBoxSource.DownlevelTextArea.Wrap;

				htmlBoxDest.TabStrip.CopyProps( htmlBoxSource.TabStrip );
				htmlBoxDest.TabStrip.DesignImageName		= htmlBoxSource.TabStrip.DesignImageName;
				htmlBoxDest.TabStrip.DesignText				= htmlBoxSource.TabStrip.DesignText;
				htmlBoxDest.TabStrip.HighlightBackColor		= htmlBoxSource.TabStrip.HighlightBackColor;
				htmlBoxDest.TabStrip.HighlightBorderColor	= htmlBoxSource.TabStrip.HighlightBorderColor;
				htmlBoxDest.TabStrip.HighlightBorderStyle	= htmlBoxSource.TabStrip.HighlightBorderStyle;
				htmlBoxDest.TabStrip.HighlightForeColor		= htmlBoxSource.TabStrip.HighlightForeColor;
				htmlBoxDest.TabStrip.HtmlImageName			= htmlBoxSource.TabStrip.HtmlImageName;
				htmlBoxDest.TabStrip.HtmlText				= htmlBoxSource.TabStrip.HtmlText;

				// The right-click menu is copied even though no page of this dialog edits it.
				htmlBoxDest.RightClickMenu.CopyProps( htmlBoxSource.RightClickMenu );
				htmlBoxDest.RightClickMenu.ImageColumnColor	= htmlBoxSource.RightClickMenu.ImageColumnColor;
				htmlBoxDest.RightClickMenu.MouseOverColor	= htmlBoxSource.RightClickMenu.MouseOverColor;
				
				// Clear the items before merging below
				htmlBoxDest.RightClickMenu.Items.Clear();
			
				// Each menu item is cloned, so source and destination never share item objects.
				foreach ( HtmlBoxMenuItem menuItem in htmlBoxSource.RightClickMenu.Items )
				{
					htmlBoxDest.RightClickMenu.Items.Add( menuItem.Clone() );
				}

				htmlBoxDest.ProgressBar.CopyProps( htmlBoxSource.ProgressBar );
				htmlBoxDest.ProgressBar.BoxBackColor		= htmlBoxSource.ProgressBar.BoxBackColor;
				htmlBoxDest.ProgressBar.BoxBorderColor		= htmlBoxSource.ProgressBar.BoxBorderColor;
				htmlBoxDest.ProgressBar.BoxBorderStyle		= htmlBoxSource.ProgressBar.BoxBorderStyle;
				htmlBoxDest.ProgressBar.BoxBorderWidth		= htmlBoxSource.ProgressBar.BoxBorderWidth;
				htmlBoxDest.ProgressBar.ImageTimeout		= htmlBoxSource.ProgressBar.ImageTimeout;
				htmlBoxDest.ProgressBar.Text				= htmlBoxSource.ProgressBar.Text;
				htmlBoxDest.ProgressBar.Display				= htmlBoxSource.ProgressBar.Display;

				htmlBoxDest.TextWindow.CopyProps( htmlBoxSource.TextWindow );
				htmlBoxDest.TextWindow.BackgroundImageName	= htmlBoxSource.TextWindow.BackgroundImageName;
				htmlBoxDest.TextWindow.ShowWindowBorder		= htmlBoxSource.TextWindow.ShowWindowBorder;
				htmlBoxDest.TextWindow.Text					= htmlBoxSource.TextWindow.Text;
				htmlBoxDest.TextWindow.Transparent			= htmlBoxSource.TextWindow.Transparent;
				// Key-value lists are rebuilt by index with GetKey(i) and the value at i, keeping
				// their order.
				htmlBoxDest.FontFormattingList.Clear();
				for ( int i=0; i<htmlBoxSource.FontFormattingList.Count; i++ )
				{
					htmlBoxDest.FontFormattingList.Add( htmlBoxSource.FontFormattingList.GetKey(i).ToString(), (object)htmlBoxSource.FontFormattingList[i] );
				}
				htmlBoxDest.FontNameList.Clear();
				// Plain lists are refilled item by item, in source order.
				foreach ( string item in htmlBoxSource.FontNameList ) 
				{
					htmlBoxDest.FontNameList.Add( item );
				}
				htmlBoxDest.FontSizeList.Clear();
				foreach ( string item in htmlBoxSource.FontSizeList ) 
				{
					htmlBoxDest.FontSizeList.Add( item );
				}
				htmlBoxDest.FontStyleList.Clear();
				for ( int i=0; i<htmlBoxSource.FontStyleList.Count; i++ )
				{
					htmlBoxDest.FontStyleList.Add( htmlBoxSource.FontStyleList.GetKey(i).ToString(), (object)htmlBoxSource.FontStyleList[i] );
				}
				htmlBoxDest.SpecialCharacterList.Clear();
				foreach ( string item in htmlBoxSource.SpecialCharacterList ) 
				{
					htmlBoxDest.SpecialCharacterList.Add( item );
				}

				// Use the generated copy property methods
				htmlBoxDest.Toolbar.CopyProps( htmlBoxSource.Toolbar );
				// Items are cloned, so the control never holds the objects the dialog keeps
				// editing.
				htmlBoxDest.Toolbar.Items.Clear();
				// Each type check is separate; an item matching none of the seven types is left
				// out of the copy.
				foreach ( BaseToolbarItem item in htmlBoxSource.Toolbar.Items ) 
				{
					if ( item is ToolbarButton ) 
					{
						ToolbarButton newitem = (ToolbarButton)item;
						htmlBoxDest.Toolbar.Items.Add( (BaseToolbarItem)newitem.Clone() );
					}
					if ( item is ToolbarDialogButton ) 
					{
						ToolbarDialogButton newitem = (ToolbarDialogButton)item;
						htmlBoxDest.Toolbar.Items.Add( (BaseToolbarItem)newitem.Clone() );
					}
					if ( item is ToolbarDropDown ) 
					{
						ToolbarDropDown newitem = (ToolbarDropDown)item;
						htmlBoxDest.Toolbar.Items.Add( (BaseToolbarItem)newitem.Clone() );
					}
					if ( item is ToolbarImage ) 
					{
						ToolbarImage newitem = (ToolbarImage)item;
						htmlBoxDest.Toolbar.Items.Add( (BaseToolbarItem)newitem.Clone() );
					}
					if ( item is ToolbarMenuButton ) 
					{
						ToolbarMenuButton newitem = (ToolbarMenuButton)item;
						htmlBoxDest.Toolbar.Items.Add( (BaseToolbarItem)newitem.Clone() );
					}
					if ( item is ToolbarText ) 
					{
						ToolbarText newitem = (ToolbarText)item;
						htmlBoxDest.Toolbar.Items.Add( (BaseToolbarItem)newitem.Clone() );
					}
					if ( item is ToolbarUploadButton ) 
					{
						ToolbarUploadButton newitem = (ToolbarUploadButton)item;
						htmlBoxDest.Toolbar.Items.Add( (BaseToolbarItem)newitem.Clone() );
					}
				}

				// CopyBaseAttributes copies the WebControl base values, such as access key,
				// enabled, tool tip, tab index and extra attributes.
				htmlBoxDest.CopyBaseAttributes( htmlBoxSource );
				htmlBoxDest.LocalizationFile = htmlBoxSource.LocalizationFile;
				htmlBoxDest.LocalizationType = htmlBoxSource.LocalizationType;
		}

		/// <summary>
		/// Returns the directory part with its trailing separator; whichever of backslash or slash
		/// comes last wins. img\a/b.gif gives img\a/, and a name with no separator gives an empty
		/// string since i is -1.
		/// </summary>
		string GetPath( string Filename ) 
		{
			int i = Filename.LastIndexOf("\\");
			int j = Filename.LastIndexOf("/");
			if ( j > i ) 
				i=j;
			return Filename.Substring(0,i+1);
		}
		/// <summary>
		/// Returns the file name part of a path, allowing both '\' and '/' as separators.
		/// </summary>
		public static string GetFilename( string Path ) 
		{
			// Same scan as GetPath: dir/x.gif gives x.gif, a name with no separator comes back
			// whole, and a trailing separator gives an empty string.
			int i = Path.LastIndexOf("\\");
			int j = Path.LastIndexOf("/");
			if ( j > i ) 
				i=j;
			return Path.Substring(i+1);
		}
		/// <summary>
		/// Inverse of GetColor: Color.Empty becomes "Empty", named colors give their name, and
		/// others become #RRGGBB with two hex digits per channel, so (10, 200, 5) gives #0AC805.
		/// Alpha is dropped.
		/// </summary>
		string SetColor( Color c ) 
		{
			if ( c == Color.Empty ) 
				return "Empty";
			string retVal="";
			string red="";
			string green="";
			string blue="";
			if ( c.IsNamedColor) 
				retVal=c.Name;
			else 
			{
				// A value below 16 gives one hex digit, so a zero is put in front: 10 gives A,
				// then 0A.
				red = c.R.ToString("X", System.Globalization.CultureInfo.InvariantCulture );
				if ( red.Length == 1 ) 
					red="0" + red;

				green = c.G.ToString("X", System.Globalization.CultureInfo.InvariantCulture );
				if ( green.Length == 1 ) 
					green="0" + green;

				blue = c.B.ToString("X", System.Globalization.CultureInfo.InvariantCulture );
				if ( blue.Length == 1 ) 
					blue="0" + blue;

				retVal = "#" + red + green + blue;
			}
			return retVal;
		}
		/// <summary>
		/// Shallow copy: the new list holds the same element objects.
		/// </summary>
		ArrayList CopyList( ArrayList source ) 
		{
			ArrayList retVal = new ArrayList();
			retVal.AddRange( source );
			return retVal;
		}
		/// <summary>
		/// NameValueCollection.Add with a collection copies all of its keys and values into the new
		/// one.
		/// </summary>
		NameValueCollection CopyList( NameValueCollection source ) 
		{
			NameValueCollection retVal = new NameValueCollection();
			retVal.Add( source );
			return retVal;
		}

		/// <summary>
		/// The bool comes straight from the design radio: true gives Design, false gives HTML.
		/// </summary>
		StartupMode GetStartupMode(bool design)
		{
			if ( design )
				return StartupMode.Design;
			return StartupMode.HTML;
		}
		/// <summary>
		/// true from the label radio gives Label; false gives TextArea.
		/// </summary>
		DownlevelMode GetDownlevelMode(bool label)
		{
			if ( label )
				return DownlevelMode.Label;
			return DownlevelMode.TextArea;
		}
		/// <summary>
		/// The combo text is lower-cased with the invariant culture, so TwoStateImage becomes
		/// twostateimage; Image and any unknown text give Image.
		/// </summary>
		ButtonMode GetButtonMode(string mode)
		{
			switch ( mode.ToLower(System.Globalization.CultureInfo.InvariantCulture) )
			{
				case "html":
					return ButtonMode.HTML;
				case "twostateimage":
					return ButtonMode.TwoStateImage;
				case "threestateimage":
					return ButtonMode.ThreeStateImage;
				default:
					return ButtonMode.Image;
			}
		}
		/// <summary>
		/// VeryLarge, Large, Extended and Small match by lower-case name; any other text gives
		/// Average.
		/// </summary>
		ColorPaletteSize GetColorPalette(string mode)
		{
			switch ( mode.ToLower(System.Globalization.CultureInfo.InvariantCulture) )
			{
				case "verylarge":
					return ColorPaletteSize.VeryLarge;
				case "large":
					return ColorPaletteSize.Large;
				case "extended":
					return ColorPaletteSize.Extended;
				case "small":
					return ColorPaletteSize.Small;
				default:
					return ColorPaletteSize.Average;
			}
		}
		/// <summary>
		/// Nothing and WindowsMenu match by lower-case name; any other text gives HtmlBoxMenu.
		/// </summary>
		RightClickBehavior GetRightClickBehavior(string mode)
		{
			switch ( mode.ToLower(System.Globalization.CultureInfo.InvariantCulture) )
			{
				case "nothing":
					return RightClickBehavior.Nothing;
				case "windowsmenu":
					return RightClickBehavior.WindowsMenu;
				default:
					return RightClickBehavior.HtmlBoxMenu;
			}
		}

		private void cmdHelp_Click(object sender, System.EventArgs e)
		{
		}
		private bool UsingIntegratedHelp()
		{
			return false;
		}
		private bool LaunchIntegratedHelp()
		{
			return true;
		}
		/// <summary>
		/// Starts the compiled help file found under ChmPath; any failure to start it returns
		/// false.
		/// </summary>
		private bool LaunchChmHelp()
		{
			Process help = new Process();
			try
			{
				help.StartInfo.FileName 	= ChmPath() + "PowerWEBTextBox.chm";
				help.StartInfo.WindowStyle	= ProcessWindowStyle.Normal;
				help.Start();
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Reads the Path value from a registry application-paths key and ensures a trailing
		/// backslash; a missing key makes OpenSubKey return null, the call then throws, and the
		/// catch returns an empty string.
		/// </summary>
		private string DexplorePath()
		{
			string newPath = "";
			try
			{
				newPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\dexplore.exe").GetValue("Path").ToString();
				if ( !newPath.EndsWith("\\") )
					newPath+="\\";
			}
			catch{}
			return newPath;
		}
		/// <summary>
		/// Reads the default value of the assembly-folder registry key and swaps \Bin for \Help, so
		/// C:\X\Bin gives C:\X\Help\; a missing key throws and returns an empty string.
		/// </summary>
		private string ChmPath()
		{
			string newPath = "";
			try
			{
				newPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework\\AssemblyFolders\\Infragistics.WebUI.WebHtmlEditor").GetValue("").ToString().Replace("\\Bin","\\Help");
				if ( !newPath.EndsWith("\\") )
					newPath+="\\";
			}
			catch{}
			return newPath;
		}

		/// <summary>
		/// Adds one entry per LocalizationType name, in declaration order; SetInterface and the
		/// language handler depend on these names matching the enum exactly.
		/// </summary>
		private void AddLanguages()
		{
			// this returns a string array for the names in the enum:
			string[] enums = Enum.GetNames(typeof(LocalizationType));

			// this adds an enum to a list box by a string
			foreach ( string text in enums )
			{
				lstLanguages.Items.Add(text);
			}
		}
		/// <summary>
		/// A custom localization file always gives a fixed greeting; otherwise the editor's
		/// resolver supplies the Language entry, and any error gives an empty string.
		/// </summary>
		private string GetGreeting()
		{
			if ( htmlBoxWorking == null )
				return string.Empty;

			if ( htmlBoxWorking.LocalizationFile.Length > 0 )
				return "Custom Language";

			try
			{
				return htmlBoxWorking.Resolver["Language"];
			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// This allows a button to be passed as a string so it can get its name right in the
		/// lstToolbar (it is not the text of the menu item)
		/// </summary>
		private string GetListItemText(string text)
		{
			// Looks up ToolbarItems. plus the item's text, so a Bold item looks for
			// ToolbarItems.Bold; a missing, empty or non-string entry keeps the text as given.
			if ( resource == null )
				return text;
			string _tmp = resource.GetObject("ToolbarItems." + text) as string;
			if ( _tmp != null && _tmp.Length > 0 )
				text = _tmp;
			return text;
		}
		/// <summary>
		/// Defaults to the filtered form, lower case with no spaces.
		/// </summary>
		private string GetMenuItemText( System.Windows.Forms.MenuItem menuItem )
		{
			return GetMenuItemText(menuItem,true);
		}
		/// <summary>
		/// Prefers the English name stored in menuTypes, so the result does not depend on the
		/// menu's displayed, possibly localized text; menuItem.Text is the fallback. Names shorter
		/// than three characters give null, and with filter set Justify Left becomes justifyleft.
		/// </summary>
		private string GetMenuItemText( System.Windows.Forms.MenuItem menuItem, bool filter )
		{
			string retVal = null;

			// we are not storing this in Tag because we want the space
			if ( menuTypes != null )
				retVal = menuTypes[menuItem] as string;

			if ( retVal == null || retVal.Length == 0 )
				retVal = menuItem.Text;

			if ( retVal == null || retVal.Length < 3 )
				return null;

			if ( filter )
				return retVal.Replace(" ","").ToLower(System.Globalization.CultureInfo.InvariantCulture);

			return retVal;
		}

		/// <summary>
		/// Builds the menu-item-to-name table once; later calls return at once. Hashtable.Add
		/// throws on a duplicate key, so each menu item can be listed only once.
		/// </summary>
		void InitMenuTypes()
		{
			if ( menuTypes != null )
				return;
			menuTypes = new Hashtable();
			menuTypes.Add(menuButtonBold,"Bold");
			menuTypes.Add(menuButtonItalic,"Italic");
			menuTypes.Add(menuButtonUnderline,"Underline");
			menuTypes.Add(menuButtonStrikethrough,"Strikethrough");
			menuTypes.Add(menuButtonSubscript,"Subscript");
			menuTypes.Add(menuButtonSuperscript,"Superscript");
			menuTypes.Add(menuButtonCut,"Cut");
			menuTypes.Add(menuButtonCopy,"Copy");
			menuTypes.Add(menuButtonPaste,"Paste");
			menuTypes.Add(menuButtonPasteHtml,"PasteHtml");
			menuTypes.Add(menuButtonSpellCheck,"SpellCheck");
			menuTypes.Add(menuButtonUndo,"Undo");
			menuTypes.Add(menuButtonRedo,"Redo");
			menuTypes.Add(menuButtonJustify,"Justify Full");
			menuTypes.Add(menuButtonLeftJustify,"Justify Left");
			menuTypes.Add(menuButtonCenterJustify,"Justify Center");
			menuTypes.Add(menuButtonRightJustify,"Justify Right");
			menuTypes.Add(menuButtonIndent,"Indent");
			menuTypes.Add(menuButtonOutdent,"Outdent");
			menuTypes.Add(menuButtonOrderedList,"OrderedList");
			menuTypes.Add(menuButtonUnorderedList,"UnorderedList");
			menuTypes.Add(menuButtonOpenFile,"Open File");
			menuTypes.Add(menuButtonUploadFile,"Upload File");
			menuTypes.Add(menuButtonSave,"Save");
			menuTypes.Add(menuButtonPrint,"Print");
			menuTypes.Add(menuButtonFindReplace,"FindReplace");
			menuTypes.Add(menuButtonCleanWord,"CleanWord");
			menuTypes.Add(menuButtonHelp,"Help");
			menuTypes.Add(menuButtonFontColor,"FontColor");
			menuTypes.Add(menuButtonFontHighlight,"FontHighlight");
			menuTypes.Add(menuButtonSpecialCharacter,"SpecialCharacter");
			menuTypes.Add(menuButtonInsertImage,"InsertImage");
			menuTypes.Add(menuButtonInsertTable,"InsertTable");
			menuTypes.Add(menuButtonInsertRule,"InsertRule");
			menuTypes.Add(menuButtonInsertBookmark,"InsertBookmark");
			menuTypes.Add(menuButtonInsertLink,"InsertLink");
			menuTypes.Add(menuButtonRemoveLink,"RemoveLink");
			menuTypes.Add(menuButtonInsertWindowsMedia,"InsertWindowsMedia");
			menuTypes.Add(menuButtonInsertFlash,"InsertFlash");
			menuTypes.Add(menuButtonTogglePositioning,"TogglePositioning");
			menuTypes.Add(menuButtonBringForward,"BringForward");
			menuTypes.Add(menuButtonSendBackward,"SendBackward");
			menuTypes.Add(menuButtonZoom,"Zoom");
			menuTypes.Add(menuButtonToggleBorders,"ToggleBorders");
			menuTypes.Add(menuButtonWordCount,"WordCount");
			menuTypes.Add(menuButtonPreview,"Preview");
			// The Add entries belong to the parent menus; their names make no item of their own.
			menuTypes.Add(menuDropDown,"Add Drop Down");
			menuTypes.Add(menuDropDownFontName,"FontName");
			menuTypes.Add(menuDropDownFontSize,"FontSize");
			menuTypes.Add(menuDropDownFontStyle,"FontStyle");
			menuTypes.Add(menuDropDownFontFormatting,"FontFormatting");
			menuTypes.Add(menuDropDownInsert,"Insert");
			menuTypes.Add(menuSeparator,"Add Separator");
			// These captions keep their bar characters; the image handler maps the filtered forms
			// singlebar| and doublebar|| to separator enum names.
			menuTypes.Add(menuSeparatorSingle,"Single Bar |");
			menuTypes.Add(menuSeparatorDouble,"Double Bar ||");
			menuTypes.Add(menuSeparatorNoBars,"No Bars");
			menuTypes.Add(menuRowSeparator,"Add Row Separator");
			menuTypes.Add(menuRowSeparatorLine,"Horizontal Line");
			menuTypes.Add(menuRowSeparatorNoLine,"No Line");
			menuTypes.Add(menuCustomItem,"Add Custom Item");
			menuTypes.Add(menuCustomButton,"Button");
			menuTypes.Add(menuCustomDialogButton,"Dialog Button");
			menuTypes.Add(menuCustomMenuButton,"Menu Button");
			menuTypes.Add(menuCustomDropDown,"Drop Down");
			menuTypes.Add(menuCustomImage,"Image");
			menuTypes.Add(menuCustomText,"Text");
		}
		#endregion
	}

	/// <summary>
	/// UI Type Editor that lets the user pick a directory in a modal dialog.
	/// </summary>
	internal class SelectDirectory : UITypeEditor
	{
		#region Base Class Overrides

			#region EditValue
		/// <summary>
		/// Displays a modal dialog providing the directory choices.
		/// </summary>
		/// <param name="context">Provides contextual information such as the component being editing and access to the PropertyGrid control.</param>
		/// <param name="provider">Provides access to editing services such as a the expanded property editor via a call to GetService and relaying changes made via calls to ValueChanged.</param>
		/// <param name="value">The value to edit as an object.</param>
		/// <returns>The selected directory, or the input without modification if the dialog was cancelled.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // Shows the directory dialog only with a context, an instance and a provider;
            // otherwise the value goes back unchanged. value.ToString needs a non-null value, and
            // OnComponentChanged is raised even when the dialog is cancelled.
            if (context != null && context.Instance != null && provider != null)
            {
				SelectDirectoryForm _form = new SelectDirectoryForm(value.ToString(),true);
				if(_form.ShowDialog() == DialogResult.OK)
				{
					value=_form.SelectedDirectory;
				}
				_form.Dispose();
                context.OnComponentChanged();
            }

			return value;
		}
			#endregion EditValue
			#region GetEditStyle
		/// <summary>
		/// Returns the editing style of the EditValue method. This one is the <see cref="System.Drawing.Design.UITypeEditorEditStyle.Modal"/>.
		/// </summary>
		/// <param name="context">Provides contextual information such as the component being editing and access to the PropertyGrid control.</param>
		/// <returns><see cref="System.Drawing.Design.UITypeEditorEditStyle.Modal"/></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
            // Modal is reported under the same context checks EditValue uses; otherwise the base
            // result, which for UITypeEditor is None, means no editor button.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);
		}
			#endregion GetEditStyle


		#endregion Base Class Overrides
	}
}
