using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Defines the source of data that will be saved on the control value.
	/// </summary>
	public enum MaskDataMode 
	{
		/// <summary>
		/// Only the entered text is used to save the edit mask controls' value. For example if RawText is set to 12-34-5678 only 
		/// 1234-5678 is saved as a value.
		/// </summary>
		RawText = 0,
		/// <summary>
		/// Only the entered text and the prompt chars are used to save the control value. For example if rawText is set to 12-34-5678 
		/// the value saved will be 12_34_5678
		/// </summary>
		RawTextWithAllPrompts = 1,
		/// <summary>
		/// Only the entered text and also any prompt chars that come before the last maskable character are used to save the 
		/// control value. For example if rawText is set to 12-34-5678 the value saved will 
		/// be 12_34_5678 but if rawText is set to 12- (i.e. nothing entered after 12 then the value saved will be 12.
		/// </summary>
		RawTextWithLazyPrompts = 2,
		/// <summary>
		/// This is the default - Only the entered text and the required prompt chars are used to save the 
		/// control value. For example if rawText is set to "1234567 " the value saved will be 1234567_ 
		/// Note that there is no prompt char following the 7 because the final position is optional.
		/// </summary>
		RawTextWithRequiredPrompts = 3,
		/// <summary>
		/// Only the entered text and any optional prompt chars that come before the last maskable character are used to save the control value. 
		/// For example if rawText is set to "1234567" the value saved will be 1234567_
		/// Note that there IS a trailing prompt char following the 7 because the final position is not (and can't be) optional.
		/// </summary>
		RawTextWithOptionalPrompts = 4,
		/// <summary>
		/// Only the entered text and the required prompt chars and literal character are used to save the 
		/// control value. For example if rawText is set to "1234567 " the value saved will be 1234567  
		/// If inputMask had 123-4567, then the saved value will be 1234567 , with 3 prompts included.
		/// </summary>
		RawTextWithRequiredPromptsAndLiterals = 5,
		/// <summary>
		/// This saves all the typed text and prompts
		/// </summary>
		AllText = 6,
		/// <summary>
		/// Only the entered text and the literal characters are used to save the control value. For example
		/// if RawText is set to 1234567 and inputMask is set to 123-4567, the saved value is 1234567.
		/// </summary>
		RawTextWithLiterals = 7
	}

	/// <summary>
	/// Determines the way the mask editor draws itself when it is empty.
	/// </summary>
	public enum MaskDisplayMode 
	{
		/// <summary>
		/// When it has no text, draws itself completely empty. This is the default.
		/// </summary>
		BlankWhenEmpty = 1,
		/// <summary>
		/// When it has no text, draws itself with the mask and the prompt characters
		/// </summary>
		AlwaysShowMask = 0
	}

	/// <summary>
	/// Represents an editor that masks the user's edit entries.
	/// </summary>
	/// <remarks>
	/// <para class="text">
	/// The <see cref="WebMaskEditor"/> supports a mask property <see cref="InputMask"/>, which can be used to
	/// limit what data is entered into the editor control.
	/// </para>
	/// <para class="text">The client API for WebMaskEditor offers a handful of properties and methods for accessing and assigning 
	/// elements of the control at runtime. An example is the "value" property for accessing the data in the text area.
	/// </para>
	/// </remarks>
	[type: ToolboxData("<{0}:WebMaskEditor runat=\"server\"></{0}:WebMaskEditor>")]
	[type: DefaultProperty("InputMask")]
	[type: LicenseProvider(typeof(UltraLicenseProvider)), UltraLicense("WebMaskEditor")]
	[type: ValidationProperty("Value")]
	public class WebMaskEditor 
		: WebTextEditor
	{
		private const string DisplayModeID = "A1";
		private const string ShowMaskOnFocusID = "B1";
		/// <summary>
		/// Twelve 'C' positions; Flag maps each to code 2, an optional general-character position.
		/// </summary>
		private const string DefInputMask = "CCCCCCCCCCCC";
		/// <summary>
		/// Mask codes 1..21 stand for editable positions. Any character code above 21 is a literal
		/// or an entered character. Odd codes are required positions and even codes are optional:
		/// '&amp;' maps to 1 and 'C' to 2.
		/// </summary>
		private const int LastFlag = 21;
		/// <summary>
		/// Holds one entry per display position: a code of 21 or below for an editable slot, or the
		/// literal character itself.
		/// </summary>
		private StringBuilder mask;
		/// <summary>
		/// Parallel to mask. An editable slot holds either the entered character or, when empty,
		/// the mask code.
		/// </summary>
		private StringBuilder txt;
		/// <summary>
		/// True when txt was built from a non-empty RealText, which lets DoMask(null) skip
		/// rebuilding.
		/// </summary>
		private bool realText;
		
		/// <summary>
		/// Creates a new instance of WebMaskEditor.
		/// </summary>
		public WebMaskEditor()
		{
			_editType = EditType.MaskEditor;
		}



		/// <summary>
		/// Gets or sets the Input Mask of the Mask Editor.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_MaskEditor_InputMask")]
		[DefaultValue(DefInputMask)]
		[Editor("Infragistics.Web.UI.Design.MaskUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string InputMask
		{
			get 
			{
				object value = ViewState["P"];
				return (value is string) ? (string)value : DefInputMask;
			}
			set
			{
				object currentValue = ViewState["P"];
				//If the value being set is the same as current, it's a no-op.
				if (currentValue is string && ((string)currentValue).Equals(value))
					return;

				ViewState["P"] = value;
				// Rebuilds mask and txt. Any entered data is carried over into the new mask's
				// editable positions.
				DoMask(value);
			}
		}

		/// <summary>
		/// Gets or sets the character used to fill in the unfilled mask.
		/// </summary>
		[LocalizedDescription("LD_MaskEditor_PadChar")]
		[NotifyParentProperty(true)]
		[DefaultValue(' ')]
		[LocalizedCategory("LC_Behavior")]
		public char PadChar 
		{
			get 
			{
				object value = this.ViewState["L"];
				return (value is char) ? (char)value : ' ';
			}
			set 
			{
				// Control characters are replaced with a space, because codes 21 and below would
				// be mistaken for mask flags.
				ViewState["L"] = value < ' ' ? ' ' : value;
			}
		}

		/// <summary>
		/// Gets or sets the prompt character for unfilled optional portion of the mask.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue('_')]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_MaskEditor_PromptChar")]
		public char PromptChar 
		{
			get 
			{
				object value = ViewState["M"];
				return (value is char) ? (char)value : '_';
			}
			set 
			{
				ViewState["M"] = value < ' ' ? ' ' : value;
			}
		}

		/// <summary>
		/// Gets or sets the value with which the empty position of an optional portion of 
		/// the mask in the data will be filled in.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[NotifyParentProperty(true)]
		[DefaultValue(' ')]
		[LocalizedDescription("LD_MaskEditor_EmptyPositionChar")]
		public char EmptyPositionChar {
			get 
			{
				object value = ViewState["O"];
				return (value is char) ? (char)value : ' ';
			}
			set 
			{
				ViewState["O"] = value < ' ' ? ' ' : value;
			}
		}

		/// <summary>
		/// Gets or sets how the mask editor provides data for property when requested.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(MaskDataMode.RawTextWithRequiredPrompts)]
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_MaskEditor_DataMode")]
		public MaskDataMode DataMode 
		{
			get 
			{
				object value = this.ViewState["F"];
				return (value is MaskDataMode) ? (MaskDataMode)value : MaskDataMode.RawTextWithRequiredPrompts;
			}
			set 
			{
				this.ViewState["F"] = value;
			}
		}

		/// <summary>
		/// Gets or sets how the mask editor is drawn when it is empty.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_MaskEditor_DisplayMode")]
		[DefaultValue(MaskDisplayMode.BlankWhenEmpty)]
		public MaskDisplayMode DisplayMode 
		{
			get 
			{
				object value = this.ViewState[DisplayModeID];
				return (value is MaskDisplayMode) ? (MaskDisplayMode)value : MaskDisplayMode.BlankWhenEmpty;
			}
			set 
			{
				this.ViewState[ DisplayModeID ] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether or not the mask will be shown when the mask control receives focus.
		/// </summary>
		[LocalizedDescription("LD_MaskEditor_ShowMaskOnFocus")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		public bool ShowMaskOnFocus 
		{
			get 
			{
				object value = this.ViewState[ ShowMaskOnFocusID ];
				return (value is bool) ? (bool)value : true;
			}
			set 
			{
				this.ViewState[ ShowMaskOnFocusID ] = value;
			}
		}

		/// <summary>
		/// Not supported for WebMaskEditor.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int MaxLength
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the text selection policy to use when the text box receives focus. Defaults to SelectAll.
		/// </summary>
		[DefaultValue(SelectionOnFocus.SelectAll)]
		public override SelectionOnFocus SelectionOnFocus
		{
			get
			{
				object val = this.ViewState["B"];
				return val is SelectionOnFocus ? (SelectionOnFocus)val : SelectionOnFocus.SelectAll;
			}
			set
			{
				ViewState["B"] = value;
			}
		}

		/// <summary>
		/// Not supported for WebMaskEditor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override TextBoxMode TextMode
		{
			get
			{
				return base.TextMode;
			}
			set
			{
			}
		}

		/// <summary>
		/// Not supported for WebMaskEditor.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override MultiLine MultiLine
		{
			get
			{
				return base.MultiLine;
			}
		}


		/// <summary>
		/// The data minus literals, optionally prompts, and whitespace in mask order.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_MaskEditor_RawText")]
		public string RawText 
		{
			get 
			{
				return GetRawTxt(MaskDataMode.RawText, false);
			}
			set 
			{
				SetRawTxt(value);
			}
		}

		/// <summary>
		/// Provides access to runtime Value of <see cref="WebMaskEditor"/>.
		/// </summary>
		[LocalizedDescription("LD_TextEditor_Value")]
		public override object Value 
		{
			get
			{
				// Modes above 3 (after RequiredPrompts) return the display-order text from
				// GetTxt. Modes up to RequiredPrompts return the compacted raw text.
				return ( this.DataMode > MaskDataMode.RawTextWithRequiredPrompts )
					?  this.GetTxt( this.DataMode, this.EmptyPositionChar ) 
					: this.GetRawTxt( this.DataMode, false ); 
			}
			set
			{	
				if (value == null) value = string.Empty;
				if (this.DataMode > MaskDataMode.RawTextWithRequiredPrompts)
					Text = value.ToString();
				else
					SetRawTxt(value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets the text property, which is typically bound to a data store.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("LD_TextEditor_Text")]
		public override string Text
		{
			get 
			{
				return this.GetTxt( MaskDataMode.AllText, this.PadChar );
			}
			set 
			{
				this.SetTxt( value );
			}
		}

		/// <summary>
		/// Determines whether or not the <see cref="WebMaskEditor.Text"/> property should be persisted.
		/// </summary>
		protected override bool ShouldSerializeText()
		{
			return this.ShouldSerializeRealText();
		}

		/// <summary>
		/// Resets the <see cref="WebMaskEditor.Text"/> property to it default value.
		/// </summary>
		public override void ResetText()
		{
			this.ResetRealText();
		}

		/// <summary>
		/// Provides access to the text field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable( false )]
		public string RealText
		{
			get { return this.PersistantText; } 
			set { this.PersistantText = value; }
		}

		/// <summary>
		/// Determines whether or not the <see cref="RealText"/> property should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeRealText()
		{
			DoMask(null);
			// Persist only if some editable position holds an entered character rather than its
			// mask code.
			for (int n = mask.Length; n-- > 0; )
				if (mask[n] <= LastFlag && n < txt.Length && txt[n] > LastFlag)
					return true;
			return false;
		}

		/// <summary>
		/// Resets the <see cref="RealText"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetRealText()
		{
			if (txt == null)
				return;   //nothing to reset

			DoMask(null);
			for (int n = txt.Length; n-- > 0; )
				if (mask[n] <= LastFlag) txt[n] = mask[n];
			UpdateDesignerTextProperties();
		}

		/// <summary>
		/// Returns the text of the client control.
		/// </summary>
		public override string GetClientText()
		{
			DoMask(null);
			// Uses RequiredPromptsAndLiterals with the pad char. Passing txt explicitly enables
			// the blank-when-empty rule in GetTxt.
			return this.GetTxt( MaskDataMode.RawTextWithRequiredPromptsAndLiterals, (int) PadChar, txt);
		}

		/// <summary>
		/// Loads the <see cref="StateBag"/> contents from the previously saved state.
		/// </summary>
		/// <param name="savedState"></param>
		protected override void LoadViewState(object savedState)
		{
			// Clearing txt and realText forces DoMask to rebuild from the restored state.
			this.txt = null;
			this.realText = false;
			string mask = this.InputMask;

			base.LoadViewState(savedState);

			// Re-applies RealText only when the restored InputMask differs from the one in effect
			// before loading.
			if(!mask.Equals(this.InputMask))
				this.UpdateFromRealText();
		}

		private void UpdateFromRealText()
		{
			this.DoMask(null);
			string txt = this.RealText;
			for (int n = 0; n < this.mask.Length; n++)
				if (this.mask[n] <= LastFlag)
					this.txt[n] = n < txt.Length && txt[n] > 31 ? txt[n] : this.mask[n];
		}


		/// <summary>
		/// Render out the initialize string.
		/// </summary>
		/// <param name="str"></param>
		public override void RenderProps(StringBuilder str)
		{
			// Empty slots are sent as the "~^+=" marker, because GetRawTxt with script uses
			// emptyChar 3.
			str.Append( '"' ).Append( this.ToClientString( this.GetRawTxt( MaskDataMode.RawTextWithAllPrompts, true ) ) ).Append( "\",\"" );
			str.Append( this.ToClientString( this.InputMask ) ).Append( "\",\"" );
			str.Append( this.ToClientString( this.PromptChar ) ).Append( this.ToClientString( this.PadChar ) );
			str.Append( this.ToClientString( this.EmptyPositionChar ) ).Append( (int) this.DataMode );
			// Packs the flags as digits: DisplayMode is inverted (BlankWhenEmpty 1 becomes 0),
			// ShowMaskOnFocus becomes 0 or 4, and a trailing 0 follows.
			str.Append( 1 - (int) this.DisplayMode ).Append( this.ShowMaskOnFocus ? 0 : 4 ).Append( @"0""" );
		}

		/// <summary>
		/// Checks if all required parts of the mask are filled in.
		/// </summary>
		/// <returns>True if all required positions of the mask are filled in.</returns>
		public bool IsRequiredMaskFilled()
		{
			this.DoMask( null );

			for ( int i = 0; i < this.txt.Length; i++ )
			{
				// An odd code below LastFlag is an unfilled required slot. Code 21 ('#') is odd
				// but is exempt here.
				if ( this.txt[i] != WebMaskEditor.LastFlag && this.txt[i] <= WebMaskEditor.LastFlag
					&& ( ( ( this.txt[i] & 1 ) & 0x00000001 ) ==  0x00000001 ) )
					return false;
			}
			return true;
		}

		/// <summary>
		/// Updates some properties in the client.
		/// </summary>
		protected override string[] GetExtraPropertiesToUpdate()
		{
			return new string[] { "RealText", "RawText", "RawTextWithPrompts" };
		}

		private string GetTxt( MaskDataMode prompts, char emptyChar )
		{
			return this.GetTxt( prompts, emptyChar, null );
		}

		private string GetTxt( MaskDataMode prompts, int emptyChar, StringBuilder text )
		{
			DoMask( null );

			// Determine if display needs to be set to null.  This is the case if a text is passed in, empty space should be drawn as empty and nothing was entered in the mask area.
			bool setToNull = text != null;
			// A caller-supplied buffer turns on blank-when-empty. The string becomes empty if no
			// editable slot holds an entered character.
			if ( !setToNull )
				text = this.txt;
			else
				setToNull = this.DisplayMode == MaskDisplayMode.BlankWhenEmpty; // mask mode will not just show a white space

			StringBuilder str = new StringBuilder( text.Length );

			// build string for display
			for ( int i = 0; i < text.Length; i++ )
			{
				int ch = text[i];
				if ( ch <= WebMaskEditor.LastFlag )
				{
					// Literal modes drop every empty slot, or only the optional (even-coded) ones.
					// For other modes, an emptyChar below 1 drops the slot.
					if ( prompts == MaskDataMode.RawTextWithLiterals
						|| ( prompts == MaskDataMode.RawTextWithRequiredPromptsAndLiterals
						&& ( ( ( ch & 1 ) & 0x00000001 ) ==  0 ) ) )
						continue;
					// use prompt char
					if ((ch = emptyChar) < 1)
						continue;
				}
				else if ( setToNull && this.mask[i] <= WebMaskEditor.LastFlag)
					setToNull = false; // found 1st entered character showing user something
				str.Append( (char)ch );
			}
			if (! setToNull)
				return str.ToString();
			return string.Empty;
		}

		private StringBuilder SetTxt( string v )
		{
			return this.SetTxt( v, false );
		}

		private StringBuilder SetTxt( string v, bool renderValue )
		{
			// update mask if needed
			this.DoMask(null);

			// update text
			int n = this.mask.Length;
			StringBuilder txt = renderValue ? new StringBuilder(n) : this.txt;

			// Starts from the mask, so every editable slot is empty. Then v is matched to display
			// positions by index, including literal positions.
			txt.Length = 0;
			txt.Append(mask.ToString()); // set prompt chars
			if (v == null) v = string.Empty;
			for (int i = 0; i < n; i++)
				if (this.mask[i] <= LastFlag && i < v.Length)
					txt[i] = (char)FilterChar(this.mask[i], v, i);

			if (! renderValue)
			{
				this.txt = txt;
				this.RealText = txt.ToString();
				this.UpdateDesignerTextProperties();
			}
			return txt;
		}

		private string GetRawTxt( MaskDataMode prompts, bool script )
		{
			return GetRawTxt(prompts, script ? 3 : EmptyPositionChar, null, script);
		}

		private string GetRawTxt( MaskDataMode prompts, int emptyChar, StringBuilder text, bool script)
		{
			StringBuilder str = new StringBuilder();
			this.DoMask(null);
			if (text == null) text = this.txt;
			bool nonPrompt = false;
			for (int i = 0; i < this.mask.Length; i++)
			{
				// not a literal
				if ( this.mask[i] <= LastFlag)
				{ 
					int ch = text[i];
					if (ch > WebMaskEditor.LastFlag)
					{
						str.Append( (char) ch );
						nonPrompt = true;
					}
					// we should do something otherwise
					else if (prompts != MaskDataMode.RawTextWithRequiredPrompts
						|| ( ( ( ch & 1 ) & 0x00000001 ) ==  0x00000001 ) )
					{
						// prompts are not skipped
						if (prompts != MaskDataMode.RawText && emptyChar > 0)
						{
							if (script) //do it for JS or for common reply
								str.Append("~^+=");
							else
								str.Append( (char) emptyChar );
						}
					}
				}
			}
			// do not store lone prompts, in order to avoid problems with required editors.
			if (emptyChar < 32 && ! nonPrompt)
				return string.Empty;
			return str.ToString();
		}

		private StringBuilder SetRawTxt( string v )
		{
			return this.SetRawTxt( v, false );
		}

		private StringBuilder SetRawTxt( string v, bool renderValue )
		{
			// update mask if needed
			this.DoMask( null );

			// update text
			int n = this.mask.Length;
			StringBuilder txt = renderValue ? new StringBuilder( n ) : this.txt;
			txt.Length = 0;
			// set prompt chars
			txt.Append( mask.ToString() );
			if ( v == null )
				v = string.Empty;

			// Unlike SetTxt, the input is raw. j advances only over editable slots, so "1234567"
			// fills mask "000-0000" as 123-4567.
			for ( int i = 0, j = 0 ; i < n; i++)
				if ( this.mask[i] <= WebMaskEditor.LastFlag && j < v.Length )
				{
					txt[i] = (char) this.FilterChar( this.mask[i], v, j );
					j++;
				}
			
			if ( ! renderValue )
			{
				this.txt = txt;
				this.RealText = txt.ToString();
				this.UpdateDesignerTextProperties();
			}
			return txt;
		}

		/// <summary>
		/// Updates the mask with a new mask, keeps data.
		/// </summary>
		/// <param name="m"> New mask.</param>
		private void DoMask( string m )
		{
			// has to force a new check?
			bool sameMask = ( m == null );
			// store data (previously RawText) if sameMask and mask and txt change lengths, because we cannot
			// store it in txt yet.
			string useThisData = null;
			// return if all the same!
			bool isRealText = this.realText && this.mask != null && this.txt != null && this.txt.Length == this.mask.Length;
			// With m null, the current InputMask is reapplied unless txt is already in sync. With
			// a new mask, the current raw data is saved first so it can be restored afterward.
			if ( sameMask )
				if ( isRealText )
					return; //nothing to update
				else m = this.InputMask;
			else if ( isRealText ) 
				useThisData = GetRawTxt( MaskDataMode.RawText, 0, null, false );

			// Old data
			string oldText = string.Empty;
			string realTxt = string.Empty;

			// Reset control mask always and text if empty
			if ( sameMask ) // load from ControlState only once if sameMask
				realTxt = this.RealText;
			// RealText is read only when reapplying the same mask. For a new mask, realTxt stays
			// empty.
			this.txt = new StringBuilder( realTxt );
			//Store locally extracted text from viewstate if there was any:
			this.realText = realTxt.Length > 0;


			if ( this.mask != null )
			{
				//Extract text alone, unmasked.
				StringBuilder b = new StringBuilder();
				for ( int i = 0; i < this.mask.Length; i++ )
					if ( this.mask[i] <= WebMaskEditor.LastFlag && i < this.txt.Length )
						b.Append( this.txt[i] );
				// Entered characters in order of editable position, used to refill the new mask's
				// slots.
				oldText = b.ToString(); //that text is added behind position of keep cursor if we are loading the mask again.
			}

			this.txt = new StringBuilder();
			this.mask = new StringBuilder();

			// Process new mask
			int leftFlag = 0;
			// j indexes oldText and k indexes realTxt. Both advance together, once per editable
			// slot.
			for ( int i = 0, j = 0, k = 0; i < m.Length; i++ )
			{
				int ch, n;
				char cNext, c = m[i];
				if ( ( n = WebMaskEditor.Flag( (ch = c), leftFlag ) ) != 0 )
				{
					if ( n < 0 ) // closing/opening literal characters!
					{
						// if repeated we ignore
						leftFlag = leftFlag == -n ? 0 : -n;
						continue; // and go on with the next char
					}
					// noramal mask char
					this.mask.Append( (char) n );
					// filter actual text (if any)
					if (j < oldText.Length) //text loaded from input text when new edit process starts, classic literals are also filtered alone avoiding repeated data.
						n = this.FilterChar( n, oldText, j );
					else if (k < realTxt.Length) //This code under will take data from realText, and will reuse previous content when classic literals are edited.
						n = this.FilterChar( n, realTxt, k );

					j++;
					k++;

				}
				else if ( ch == '\\' && i + 1 < m.Length && WebMaskEditor.Flag( ( cNext = m[ ++i ] ), 0 ) != 0 )
					this.mask.Append( (char) ( n = cNext ) ); // literal character
				else
					//Normal or classic literal
					this.mask.Append( (char) ( n = ch)); 

				this.txt.Append( (char) n );
			}
			
			// reset data
			if (useThisData != null) this.SetRawTxt( useThisData );
		}

		/// <summary>
		/// upLow is 0, 1 (upper) or 2 (lower), and adds 0, 2 or 4 to the letter codes. For example,
		/// '&gt;' then 'A' gives 7+2=9, and '&lt;' then 'a' gives 8+4=12. Digit codes ignore case.
		/// </summary>
		internal static int Flag( int c, int upLow) 
		{ 
			switch (c) 
			{
			case '>': return -1;
			case '<': return -2;
				
				// general mask
			case '&': c = 1; break;
			case 'C': c = 2; break;

				// alphabet mask
			case 'A': c = 7; break;
			case 'a': c = 8; break;
			case 'L': c = 13; break; // note that, in VC MSG is 11
			case '?': c = 14; break;

				// number and signs.
			case '0': return 19;
			case '9': return 20;
			case '#': return 21;

			default: return 0;
			}
			return c + upLow * 2;
		}

		private int FilterChar( int f, string s, int i)
		{ 
			int c = s[i];
			if (c <= WebMaskEditor.LastFlag)
				return f;

			// (f-1)/6 groups the codes: 1..6 general, 7..12 alphanumeric, 13..18 letters, 19..21
			// digits.
			switch ( ( f - 1) / 6)
			{
				case 3: // digit and signs
				{
					// Only '#' (code 21) also accepts '+' and '-'.
					if ( f == WebMaskEditor.LastFlag)
						if ( c == '-' || c =='+')
							return c;
					return char.IsDigit( (char) c) ? c : f;
				}
				case 1: // alpha numeric
				{
					if ( !char.IsLetter( (char) c) )
						return char.IsDigit( (char) c) ? c : f;
					break;
				}
				case 2: // just character
				{
					if ( !char.IsLetter( (char) c) )
						return f;
					break;
				}
			}

			// general and alphabet masks
			if ( ( f = ( f - 1) / 2 % 3) == 0)
				return c;
		
			return f == 2
				? char.ToLower( (char) c, CultureInfo.InvariantCulture)
				: char.ToUpper( (char) c, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sets the PostBackValue.
		/// </summary>
		/// <param name="value"></param>
		protected internal override void SetPostValue(string value)
		{
			this.SetTxt(value);
			// The posted text is stored even when invalid. The flag is raised later through
			// OnInvalidValue.
			if(!this.IsRequiredMaskFilled())
				this.invalidValue = new System.EventArgs();
		}

		/// <summary>
		/// Raised when the user attempts to submit a value that would be considered invalid because
		/// of the <see cref="InputMask"/> definition. 
		/// </summary>
		/// <remarks>This event could be called even when trying to set a required field as empty. 
		/// If that field has any prompts, then the invalid value event will be raised.
		/// If the field is set as totally empty (0 chars, all prompts non required), then this event
		/// won't be called when trying to save it</remarks>
		[LocalizedDescription("LD_WebMaskEditor_E_InvalidValue")]
		public event InvalidValueHandler InvalidValue
		{
			add { 
				this.Events.AddHandler( ServerEvent_InvalidValue, value );
			}
			remove
			{
				this.Events.RemoveHandler( ServerEvent_InvalidValue, value );
			}
		}

		/// <summary>
		/// Raises the <see cref="InvalidValue"/> event.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected internal virtual void OnInvalidValue( EventArgs e )
		{
			if ( e == null ) return;
			// Raise server event
			InvalidValueHandler handler = this.Events[ServerEvent_InvalidValue] as InvalidValueHandler;
			if ( handler != null ) 
				handler(this, e);
		}

		#region ControlState

		/// <summary>
		/// Loads the control state.
		/// </summary>
		/// <param name="savedState"></param>
		protected override void LoadControlState(object savedState)
		{
			this.txt = null;
			this.realText = false;

			base.LoadControlState(savedState);
		}

		#endregion //ControlState
	}
}
