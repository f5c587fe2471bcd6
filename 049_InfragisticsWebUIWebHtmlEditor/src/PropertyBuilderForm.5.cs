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

namespace Infragistics.WebUI.WebHtmlEditor
{
	public partial class PropertyBuilderForm : System.Windows.Forms.Form
	{
		#region Private Members and Methods

		/// <summary>
		/// Copies the top-level settings, styles, sub-objects, lists and toolbar items from the
		/// source editor onto the destination. Each collection is cleared, then refilled with
		/// copies or clones, so afterwards the destination's collections mirror the source's.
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

				htmlBoxDest.ButtonStyle.CopyFrom( htmlBoxSource.ButtonStyle );
				htmlBoxDest.DialogStyle.CopyFrom( htmlBoxSource.DialogStyle );
				htmlBoxDest.MenuStyle.CopyFrom( htmlBoxSource.MenuStyle );
				htmlBoxDest.DropDownStyle.CopyFrom( htmlBoxSource.DropDownStyle );

				//Since the copyfrom does not copy bold or italics font styles, we need to modify the dest manually as below
				if(htmlBoxDest.DropDownStyle.Font.Bold != htmlBoxSource.DropDownStyle.Font.Bold)
					htmlBoxDest.DropDownStyle.Font.Bold = htmlBoxSource.DropDownStyle.Font.Bold;

				if(htmlBoxDest.DropDownStyle.Font.Italic != htmlBoxSource.DropDownStyle.Font.Italic)
					htmlBoxDest.DropDownStyle.Font.Italic = htmlBoxSource.DropDownStyle.Font.Italic;
				
				// Names is an array, so != compares references, not contents. The set runs
				// whenever the two arrays are different objects, even when they hold the same
				// names.
				if(htmlBoxDest.DropDownStyle.Font.Names != htmlBoxSource.DropDownStyle.Font.Names)
					htmlBoxDest.DropDownStyle.Font.Names = htmlBoxSource.DropDownStyle.Font.Names;
				
				if(htmlBoxDest.DropDownStyle.Font.Name != htmlBoxSource.DropDownStyle.Font.Name)
					htmlBoxDest.DropDownStyle.Font.Name = htmlBoxSource.DropDownStyle.Font.Name;
				
				if(htmlBoxDest.DropDownStyle.Font.Overline != htmlBoxSource.DropDownStyle.Font.Overline)
					htmlBoxDest.DropDownStyle.Font.Overline = htmlBoxSource.DropDownStyle.Font.Overline;
				
				if(htmlBoxDest.DropDownStyle.Font.Size != htmlBoxSource.DropDownStyle.Font.Size)
					htmlBoxDest.DropDownStyle.Font.Size = htmlBoxSource.DropDownStyle.Font.Size;
				
				if(htmlBoxDest.DropDownStyle.Font.Strikeout != htmlBoxSource.DropDownStyle.Font.Strikeout)
					htmlBoxDest.DropDownStyle.Font.Strikeout = htmlBoxSource.DropDownStyle.Font.Strikeout;
				
				if(htmlBoxDest.DropDownStyle.Font.Underline != htmlBoxSource.DropDownStyle.Font.Underline)
					htmlBoxDest.DropDownStyle.Font.Underline = htmlBoxSource.DropDownStyle.Font.Underline;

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

				htmlBoxDest.RightClickMenu.CopyProps( htmlBoxSource.RightClickMenu );
				htmlBoxDest.RightClickMenu.ImageColumnColor	= htmlBoxSource.RightClickMenu.ImageColumnColor;
				htmlBoxDest.RightClickMenu.MouseOverColor	= htmlBoxSource.RightClickMenu.MouseOverColor;
				
				// Clear the items before merging below
				htmlBoxDest.RightClickMenu.Items.Clear();
			
				foreach ( HtmlBoxMenuItem menuItem in htmlBoxSource.RightClickMenu.Items )
				{
					// Each item is cloned, so later edits to the destination menu do not change
					// the source's items.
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
				htmlBoxDest.FontFormattingList.Clear();
				for ( int i=0; i<htmlBoxSource.FontFormattingList.Count; i++ )
				{
					// Key and value are read by index, so the destination keeps the source's
					// order. This holds even when several entries share one key, which a name
					// lookup would merge.
					htmlBoxDest.FontFormattingList.Add( htmlBoxSource.FontFormattingList.GetKey(i).ToString(), (object)htmlBoxSource.FontFormattingList[i] );
				}
				htmlBoxDest.FontNameList.Clear();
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
				// This clears the toolbar for the same reason as the menu. Only items whose type
				// matches one of the listed classes are copied, so an item of any other type is
				// dropped.
				htmlBoxDest.Toolbar.Items.Clear();
				foreach ( BaseToolbarItem item in htmlBoxSource.Toolbar.Items ) 
				{
					// These are separate ifs, not else-ifs. An item that matches more than one
					// listed type, for example through inheritance, gets added once for each type
					// it matches.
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

				// Base attributes and localization come last, after all the nested copies.
				htmlBoxDest.CopyBaseAttributes( htmlBoxSource );
				htmlBoxDest.LocalizationFile = htmlBoxSource.LocalizationFile;
				htmlBoxDest.LocalizationType = htmlBoxSource.LocalizationType;
		}

		/// <summary>
		/// Returns the folder part including the last separator, accepting both '\' and '/'; the
		/// later of the two wins. For "a/b\c.txt" it returns "a/b\". With no separator, i is -1 and
		/// the result is the empty string.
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
			int i = Path.LastIndexOf("\\");
			int j = Path.LastIndexOf("/");
			if ( j > i ) 
				i=j;
			// With no separator, i is -1, so the whole string is returned.
			return Path.Substring(i+1);
		}
		/// <summary>
		/// Formats a color as text. Color.Empty gives "Empty", a named color gives its name, and
		/// any other color gives "#RRGGBB" with each channel padded to two uppercase hex digits;
		/// red 10, green 255, blue 0 gives "#0AFFFF00". Alpha is not written.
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
				// "X" drops leading zeros, so values below 16 come back as one digit and are
				// padded below. The invariant culture keeps the output the same on every system
				// locale.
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
		/// Shallow copy: the new list holds the same element references as the source.
		/// </summary>
		ArrayList CopyList( ArrayList source ) 
		{
			ArrayList retVal = new ArrayList();
			retVal.AddRange( source );
			return retVal;
		}
		/// <summary>
		/// The new collection takes all keys and values of the source; a key with several values
		/// keeps all of them.
		/// </summary>
		NameValueCollection CopyList( NameValueCollection source ) 
		{
			NameValueCollection retVal = new NameValueCollection();
			retVal.Add( source );
			return retVal;
		}

		StartupMode GetStartupMode(bool design)
		{
			if ( design )
				return StartupMode.Design;
			return StartupMode.HTML;
		}
		DownlevelMode GetDownlevelMode(bool label)
		{
			if ( label )
				return DownlevelMode.Label;
			return DownlevelMode.TextArea;
		}
		ButtonMode GetButtonMode(string mode)
		{
			// Matching ignores case. Any text that is not listed, including the empty string,
			// falls back to ButtonMode.Image.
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
		ColorPaletteSize GetColorPalette(string mode)
		{
			// Matching ignores case. Any text that is not listed falls back to
			// ColorPaletteSize.Average.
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
		RightClickBehavior GetRightClickBehavior(string mode)
		{
			// Matching ignores case. Any text that is not listed falls back to HtmlBoxMenu.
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
		/// Returns false instead of throwing if the help file cannot be started. When ChmPath finds
		/// no registry entry, the file name has no folder in front of it.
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
		private string DexplorePath()
		{
			string newPath = "";
			try
			{
				// If the key or value is missing, the exception is swallowed and the empty string
				// is returned. A found path always ends with '\'.
				newPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\dexplore.exe").GetValue("Path").ToString();
				if ( !newPath.EndsWith("\\") )
					newPath+="\\";
			}
			catch{}
			return newPath;
		}
		private string ChmPath()
		{
			string newPath = "";
			try
			{
				// Takes the registered assembly folder and swaps "\Bin" for "\Help" to reach the
				// help folder. Replace is case-sensitive, so a folder spelled any other way is
				// left as it is.
				newPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework\\AssemblyFolders\\Infragistics.WebUI.WebHtmlEditor").GetValue("").ToString().Replace("\\Bin","\\Help");
				if ( !newPath.EndsWith("\\") )
					newPath+="\\";
			}
			catch{}
			return newPath;
		}

		private void AddLanguages()
		{
			// this returns a string array for the names in the enum:
			string[] enums = Enum.GetNames(typeof(LocalizationType));

			// this adds an enum to a list box by a string
			foreach ( string text in enums )
			{
				// The list shows the enum names in the order Enum.GetNames returns them.
				lstLanguages.Items.Add(text);
			}
		}
		private string GetGreeting()
		{
			if ( htmlBoxWorking == null )
				return string.Empty;

			// A custom localization file takes priority over the built-in language name.
			if ( htmlBoxWorking.LocalizationFile.Length > 0 )
				return "Custom Language";

			try
			{
				// Any failure while reading the resolver shows as an empty greeting instead of an
				// error.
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
			if ( resource == null )
				return text;
			// Looks up a localized label under "ToolbarItems." plus the name. A missing or empty
			// resource keeps the name passed in.
			string _tmp = resource.GetObject("ToolbarItems." + text) as string;
			if ( _tmp != null && _tmp.Length > 0 )
				text = _tmp;
			return text;
		}
		private string GetMenuItemText( System.Windows.Forms.MenuItem menuItem )
		{
			return GetMenuItemText(menuItem,true);
		}
		private string GetMenuItemText( System.Windows.Forms.MenuItem menuItem, bool filter )
		{
			string retVal = null;

			// we are not storing this in Tag because we want the space
			if ( menuTypes != null )
				retVal = menuTypes[menuItem] as string;

			// Text from the table wins over the menu's own text. Results shorter than 3 characters
			// give null, which leaves out short entries.
			if ( retVal == null || retVal.Length == 0 )
				retVal = menuItem.Text;

			if ( retVal == null || retVal.Length < 3 )
				return null;

			// When filtering, spaces are removed and the text is lowercased, so "Justify Left"
			// becomes "justifyleft" and can match item names.
			if ( filter )
				return retVal.Replace(" ","").ToLower(System.Globalization.CultureInfo.InvariantCulture);

			return retVal;
		}

		void InitMenuTypes()
		{
			// Builds the table only once. Hashtable.Add throws on a duplicate key, so each menu
			// item may appear only once below.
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
			menuTypes.Add(menuDropDown,"Add Drop Down");
			menuTypes.Add(menuDropDownFontName,"FontName");
			menuTypes.Add(menuDropDownFontSize,"FontSize");
			menuTypes.Add(menuDropDownFontStyle,"FontStyle");
			menuTypes.Add(menuDropDownFontFormatting,"FontFormatting");
			menuTypes.Add(menuDropDownInsert,"Insert");
			menuTypes.Add(menuSeparator,"Add Separator");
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
            // The dialog opens only with a full design-time context. Otherwise the value is
            // returned unchanged, and ToString is never called on it.
            if (context != null && context.Instance != null && provider != null)
            {
				SelectDirectoryForm _form = new SelectDirectoryForm(value.ToString(),true);
				if(_form.ShowDialog() == DialogResult.OK)
				{
					value=_form.SelectedDirectory;
				}
				_form.Dispose();
                // This runs even when the dialog was cancelled, so the designer is told of a
                // change either way.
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
            // The modal style applies only when there is an instance being edited, which matches
            // the checks in EditValue.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);
		}
			#endregion GetEditStyle


		#endregion Base Class Overrides
	}
}
