using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Reflection;
using System.Globalization;
using System.Security.Permissions;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework.Persistence;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Helper class to package arguments to an event.
	/// </summary>
	public class TextEditorValueChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="valueChanged">True if value has changed</param>
		public TextEditorValueChangedEventArgs(bool valueChanged)
		{
			ValueChanged = valueChanged;
		}

		/// <summary>
		/// True if value has changed
		/// </summary>
		public bool ValueChanged { get; set; }
	}

	/// <summary>
	/// Delegate for EditorTextEditor
	/// </summary>
	[PersistenceMode(PersistenceMode.EncodedInnerDefaultProperty)]
	public delegate void TextEditorValueChangedEventHandler(
		object sender,
		TextEditorValueChangedEventArgs args);

	/// <summary>
	/// Delegate for EditorTextEditor
	/// </summary>
	[PersistenceMode(PersistenceMode.EncodedInnerDefaultProperty)]
	public delegate void TextEditorEnterKeyPressEventHandler(
		object sender,
		EventArgs args);

	/// <summary>
	/// A server side text editor control.
	/// </summary>
	[Designer("Infragistics.Web.UI.Design.TextEditorDesigner,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[ValidationProperty("Text")]	
	[DefaultProperty("Text")]
	[DefaultEvent("ValueChanged")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[UltraLicense("WebTextEditor")]		
	[ToolboxData("<{0}:WebTextEditor runat=\"server\" ></{0}:WebTextEditor>")]
    [ControlValueProperty("Value")]
    public class WebTextEditor : ControlMain, ISupportSpellCheck, IEditableTextControl, Infragistics.Web.UI.Framework.Persistence.IPasswordContainer
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public WebTextEditor()
		{
			// Starts with the "{0}" default, which GetToolTip hides in Password mode.
			this.ToolTip = ToolTipDef;
		}
		#endregion // Constructors
		
		#region Branding

		private const string ToolTipDef = "{0}";

		#endregion //Branding

		#region Property IDs

		internal const string TextModeID = "A";
		internal const string SelectionOnFocusID = "B";
		private const string FocusOnInitializationID = "C";
		internal const string MaxLengthID = "D";
		private const string TextID = "E";
		internal const string DataModeID = "F";
		private const string ReadOnlyID = "G";
		internal const string NullableID = "J";
		private const string NullTextCssClassID = "I";
		private const string NullTextID = "K";
		internal const string PadCharID = "L";
		internal const string PromptCharID = "M";
		internal const string HorizontalAlignID = "N";
		internal const string EmptyPositionCharID = "O";
		internal const string InputMaskID = "P";
		internal const string MinValueID = "R";
		internal const string MaxValueID = "S";
		internal const string FormatID = "T";
		private const string HideEnterKeyID = "Q";
		internal const string DisplayFormatID = "U";
		private const string EnableAltPlusDigitsID = "W";
		private const string FocusCssClassID = "X";
		private const string HoverCssClassID = "Y";
		private const string CssClassID = "Z";
		internal const string SpinDeltaID = "Z1";
		internal const string SpinOnlyOneFieldID = "Z2";
		private const string CausesValidationID = "Z3";
		private const string ValidationGroupID = "Z4";

		internal const string ServerEvent_ValueChanged = "ValueChanged";
		internal const string ServerEvent_InvalidValue = "InvalidValue";
		internal const string ServerEvent_EnterKeyPress = "EnterKeyPress";
		internal const string ServerEvent_CustomButtonClick = "CustomButtonClick";
		internal const string ServerEvent_TextChanged = "TextChanged";

		#endregion // Property IDs

		#region Private members

		private TextEditorButtons _buttons;
		private TextEditorAutoPostBackFlags _autoPostBackFlags;
		private MultiLine _multiLine;
		private object _value;
		private string _persistantText;
		internal int _editType;
		private int _hasButtons;
		private int enabledWithParents;
		internal bool setFocus;
		internal System.EventArgs invalidValue;
		internal int numericFactorState;
		internal bool UseHiddenDivWrapper;
		internal bool _noNewLines;
		#endregion // Private members
	
		#region Public Properties
	
		#region ReadOnly

		/// <summary>
		/// Gets/sets whether the text can not be edited.
		/// </summary>
		[LocalizedDescription("LD_TextEditor_ReadOnly")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool ReadOnly
		{
			get { return RunBot.GetValue<bool>("G", false); }
			set { RunBot.SetValue("G", value); }
		}
		#endregion //ReadOnly

		#region EnableAltPlusDigits

		/// <summary>
		/// Gets/sets whether Alt plus digit key combinations are enabled.
		/// </summary>
		[LocalizedDescription("LD_TextEditor_EnableAltPlusDigits")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public virtual bool EnableAltPlusDigits
		{
			get { return RunBot.GetValue<bool>("W", true); }
			set { RunBot.SetValue("W", value); }
		}
		#endregion //EnableAltPlusDigits

		#region HideEnterKey

		/// <summary>
		/// Gets/sets whether the Enter key is hidden.
		/// </summary>
		[LocalizedDescription("LD_TextEditor_HideEnterKey")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool HideEnterKey
		{
			get { return RunBot.GetValue<bool>("Q", false); }
			set { RunBot.SetValue("Q", value); }
		}
		#endregion //HideEnterKey

		#region MaxLength

		/// <summary>
		/// Gets/sets the maximum length of the text.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_MaxLength")]
		[DefaultValue(0)]
		[NotifyParentProperty(true)]
		public virtual int MaxLength
		{
			get { return RunBot.GetValue<int>("D", 0); }
			set { RunBot.SetValue("D", value); }
		}
		#endregion // MaxLength

		#region FocusOnInitialization

		/// <summary>
		/// Gets/sets whether the editor gets the focus on initialization.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_FocusOnInitialization")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool FocusOnInitialization
		{
			get { return RunBot.GetValue<bool>("C", false); }
			set { RunBot.SetValue("C", value); }
		}
		#endregion // FocusOnInitialization

		#region FocusCssClass

		/// <summary>
		/// Gets/sets the css class used while the editor has the focus.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_FocusCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string FocusCssClass
		{
			get { return RunBot.GetValue("X", String.Empty); }
			set { RunBot.SetValue("X", ValidateCss(value)); }
		}
		#endregion // FocusCssClass

		#region HoverCssClass

		/// <summary>
		/// Gets/sets the css class used while the mouse is over the editor.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_HoverCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string HoverCssClass
		{
			get { return RunBot.GetValue("Y", String.Empty); }
			set { RunBot.SetValue("Y", ValidateCss(value)); }
		}
		#endregion // HoverCssClass

		#region NullTextCssClass

		/// <summary>
		/// Gets/sets the css class used while the null text is shown.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_NullTextCssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string NullTextCssClass
		{
			get { return RunBot.GetValue("I", String.Empty); }
			set { RunBot.SetValue("I", ValidateCss(value)); }
		}
		#endregion // NullTextCssClass

		#region NullText

		/// <summary>
		/// Gets/sets the text shown when there is no value.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_NullText")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string NullText
		{
			get { return RunBot.GetValue("K", String.Empty); }
			set { RunBot.SetValue("K", value); }
		}
		#endregion // NullText

		#region CausesValidation

		/// <summary>
		/// Gets/sets whether the editor causes validation.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_CausesValidation")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool CausesValidation
		{
			get { return RunBot.GetValue<bool>(CausesValidationID, false); }
			set { RunBot.SetValue(CausesValidationID, value); }
		}
		#endregion // CausesValidation

		#region ValidationGroup

		/// <summary>
		/// Gets/sets the validation group.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_ValidationGroup")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ValidationGroup
		{
			get { return RunBot.GetValue(ValidationGroupID, String.Empty); }
			set
			{
				// A null group is stored as given. Commas and quote characters raise
				// ArgumentException.
				if (value != null)
				{
					if (value.IndexOf(',') >= 0 ||
						value.IndexOf('"') >= 0 ||
						value.IndexOf('\'') >= 0)
					{
						string text = SR.GetString("LS_TextEditor_ValidationGroupException");
						throw new ArgumentException(text);
					}
				}
				RunBot.SetValue(ValidationGroupID, value);
			}
		}
		#endregion // ValidationGroup

		#region Nullable

		/// <summary>
		/// Gets/sets whether the value can be empty.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_Nullable")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual bool Nullable
		{
			get { return RunBot.GetValue<bool>("J", true); }
			set { RunBot.SetValue("J", value); }
		}
		#endregion //Nullable

		#region CssClass

		/// <summary>
		/// Gets/sets the css class of the editor.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_P_CssClass")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string CssClass
		{
			get { return RunBot.GetValue("Z", String.Empty); }
			set { RunBot.SetValue("Z", ValidateCss(value)); }
		}
		#endregion // CssClass
	
		#region TextMode
		
		/// <summary>
		/// Gets/sets the text mode.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_TextMode")]
		[DefaultValue(TextBoxMode.SingleLine)]
		public virtual TextBoxMode TextMode
		{
			// Stored as an int under the "A" key. 0 is TextBoxMode.SingleLine, which matches the
			// DefaultValue attribute.
			get { return (TextBoxMode)RunBot.GetValue<int>("A", 0); }
			set { RunBot.SetValue("A", (int)value); }
		}
		#endregion // TextMode

		#region HorizontalAlign
		/// <summary>
		/// Gets/sets the horizontal alignment of the text.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_TextEditor_HorizontalAlign")]
		[DefaultValue(HorizontalAlign.NotSet)]
		[NotifyParentProperty(true)]
		public virtual HorizontalAlign HorizontalAlign
		{
			get { return (HorizontalAlign)RunBot.GetValue<int>("N", 0);}
			set { RunBot.SetValue("N", (int)value); }
		}
		#endregion // HorizontalAlign

		#region SelectionOnFocus

		/// <summary>
		/// Gets/sets the selection applied when the editor gets the focus.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_SelectionOnFocus")]
		[DefaultValue(SelectionOnFocus.NotSet)]
		[NotifyParentProperty(true)]
		public virtual SelectionOnFocus SelectionOnFocus
		{
			// The stored default is 3. This differs from the declared DefaultValue of
			// SelectionOnFocus.NotSet.
			get { return (SelectionOnFocus)RunBot.GetValue<int>("B", 3); }
			set { RunBot.SetValue("B", (int)value); }
		}
		#endregion // SelectionOnFocus

		#region ToolTip

		/// <summary>
		/// Gets/sets the tooltip.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_TextEditor_Tooltip")]
		[DefaultValue(ToolTipDef)]
		[NotifyParentProperty(true)]
		public override string ToolTip
		{
			get { return base.ToolTip; }
			set { base.ToolTip = value; }
		}

		/// <summary>
		/// In Password mode the default "{0}" tooltip is dropped so that no tooltip is shown. A
		/// tooltip the page has set is kept.
		/// </summary>
		internal string GetToolTip(TextBoxMode mode)
		{
			string s = base.ToolTip;
			if (mode == TextBoxMode.Password && s.Equals(ToolTipDef))
			{
				return String.Empty;
			}
			return s;
		}
		#endregion //ToolTip

		#region BackColor

		/// <summary>
		/// Gets/sets the background color.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		#endregion //BackColor

		#region ForeColor

		/// <summary>
		/// Gets/sets the foreground color.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		#endregion //ForeColor

		#region BorderColor

		/// <summary>
		/// Gets/sets the border color.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		public override Color BorderColor
		{
			get { return base.BorderColor; }
			set { base.BorderColor = value; }
		}
		#endregion //BorderColor

		#region BorderWidth

		/// <summary>
		/// Gets/sets the border width.
		/// </summary>
		[NotifyParentProperty(true)]
		public override Unit BorderWidth
		{
			get { return base.BorderWidth; }
			set { base.BorderWidth = value; }
		}
		#endregion //BorderWidth 

		#region BorderStyle

		/// <summary>
		/// Gets/sets the border style.
		/// </summary>
		[NotifyParentProperty(true)]
		public override BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}
		#endregion //BorderStyle

		#region Value

		/// <summary>
		/// Gets/sets value.
		/// </summary>
		[Bindable(true)]
		[LocalizedDescription("LD_TextEditor_Value")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(StringConverter))]
		[LocalizedCategory("LC_Data")]
		public virtual object Value
		{
			get
			{
				return Text;
			}
			set
			{
				// A null value is stored as empty text, and any other object is stored as its
				// ToString result.
				Text = value == null ? "" : value.ToString();
				if (DesignMode)
					UpdateDesigner(this, "Text");
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeValue()
		{
			return ShouldSerializeText();
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetValue()
		{
			Text = String.Empty;
			if (DesignMode)
				UpdateDesigner(this, "Value");
		}

		#endregion // Value

		#region Text

		/// <summary>
		/// Gets/sets the text.
		/// </summary>
		[LocalizedCategory("LC_Data")]
		[LocalizedDescription("LD_TextEditor_Text")]
		public virtual string Text
		{
			get
			{
				// GetClientText and RenderProps request the text without
				// the new line adjustment.
				bool noNewLines = _noNewLines;
				_noNewLines = false;

				string s = this.PersistantText;

				// Returns the stored text unchanged in design mode, when GetClientText or
				// RenderProps asked for raw text, for any typed edit mode, or when there is no
				// '\n'. Only a plain text editor gets its line breaks rewritten.
				if (DesignMode || noNewLines || _editType != (int)TextEditorType.NotSet || s.IndexOf('\n') < 0)
					return s;

 				// Strips every '\r' first so that both "\r\n" and a bare '\n' become a single
 				// "\r\n". For example, "a\r\nb\nc" becomes "a\r\nb\r\nc".
 				s = s.Replace("\r", String.Empty).Replace("\n", "\r\n");
				// If the "\r\n" form is longer than MaxLength, the text falls back to bare '\n' so
				// that the length counted against MaxLength stays the stored one. The default
				// MaxLength of 0 sets no limit, so the "\r\n" form is kept.
				if (MaxLength > 0 && s.Length > MaxLength)
					s = s.Replace("\r\n", "\n");

				return s;
			}
			set
			{
				// A null value is stored as an empty string, so Text never returns null.
				if (value == null)
					value = string.Empty;
				else
				{
					// Tabs are stored as single spaces in every mode.
					value = value.Replace('\t', ' ');

					// Line breaks survive only for a plain editor in MultiLine mode. Typed edit
					// modes and single-line or password text boxes lose every '\r' and '\n', so
					// "a\nb" is stored as "ab".
					if (_editType > (int)TextEditorType.NotSet || TextMode != TextBoxMode.MultiLine)
					{ 
						value = value.Replace("\r", String.Empty).Replace("\n", String.Empty);
					}
				}				

				this.PersistantText = value;
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeText()
		{
			return Text.Length > 0;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetText()
		{
			Text = String.Empty;
			if (DesignMode)
				UpdateDesigner(this, "Text");
		}

		/// <summary>
        /// Gets/sets the text for persistence.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual string PersistantText
		{
			get
			{
				string s = this._persistantText;

                // The field set when view state is disabled takes priority over the stored "E"
                // entry.
                if ( s == null )
    				s = this.ViewState["E"] as string;

				if (s != null)
					return s;

				return String.Empty;
			}
			set
			{
				if (value == null)
				{
					value = String.Empty;
				}
                else if (_editType >= (int)TextEditorType.Date &&
						 _editType <= (int)TextEditorType.DateTime)
				{
					// uppercase date and time values
					value = value.ToUpper(CultureInfo.InvariantCulture);
				}
				
				// Without view state, the text is kept only in the field for this request. Setting
				// value to null keeps it out of ViewState, and the field is cleared only when the
				// control is re-created.
				if (!this.EnableViewState && !this.DesignMode)
				{
					_persistantText = value;
					value = null;
				}
				
				// only save in viewstate if specified
				if (value != null)
					this.ViewState["E"] = value;

				// Runs on every set, including when the value is kept only in the field. It does
				// nothing outside design mode.
				this.UpdateDesignerTextProperties();
			}
		}

		#endregion // Text

		#region ClientEvents

		/// <summary>
		/// Gets/Sets special server side events for JavaScript to fire.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_ClientEvents")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual TextEditorClientEvents ClientEvents { get { return (TextEditorClientEvents)GetClientEventsObject(); } }
		
		/// <summary>
		/// ClientEvents factory method
		/// </summary>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new TextEditorClientEvents(this, this.IsTrackingViewState);
		}
		#endregion // ClientEvents


		#region AutoPostBackFlags
		
		/// <summary>
		/// Gets the auto postback settings.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_WebTextEditor_AutoPostBackFlags")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public TextEditorAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				// Created on first access so that an unused settings object adds nothing to view
				// state. It starts tracking if the control already is.
				if (_autoPostBackFlags == null)
					_autoPostBackFlags = new TextEditorAutoPostBackFlags(this.IsTrackingViewState);
				return _autoPostBackFlags;
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeAutoPostBackFlags()
		{
			return _autoPostBackFlags != null && !_autoPostBackFlags.IsEmpty;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAutoPostBackFlags()
		{
			if (ShouldSerializeAutoPostBackFlags())
				AutoPostBackFlags.Reset();
		}
		
		#endregion // AutoPostBackFlags

		#region Buttons

		/// <summary>
		/// Gets the button settings.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebTextEditor_Buttons")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public virtual TextEditorButtons Buttons
		{
			get
			{
				if (_buttons == null)
					_buttons = new TextEditorButtons(this, this.IsTrackingViewState);
				return _buttons;
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeButtons()
		{
			return _buttons != null && !_buttons.IsEmpty;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetButtons()
		{
			if (ShouldSerializeButtons())
				this.Buttons.Reset();
		}
		#endregion // Buttons

		#region MultiLine
		
		/// <summary>
		/// Multi-line editing properties.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_WebTextEditor_MultiLine")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public virtual MultiLine MultiLine
		{
			get
			{
				if (_multiLine == null)
					_multiLine = new MultiLine(this.IsTrackingViewState);
				return _multiLine;
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeMultiLine()
		{
			return _multiLine != null && !_multiLine.IsEmpty;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMultiLine()
		{
			if (ShouldSerializeMultiLine())
				this.MultiLine.Reset();
		}

		#endregion // MultiLine

		#region Spin settings

		internal double GetSpinDelta()
		{
			return RunBot.GetValue<double>(SpinDeltaID, 1d);
		}

		internal bool GetSpinOnlyOneField()
		{
			return RunBot.GetValue<bool>(SpinOnlyOneFieldID, false);
		}

		#endregion // Spin settings

		#region EnabledWithParents

		internal bool EnabledWithParents
		{
			get
			{
				Control control = this;
				// The result is cached in enabledWithParents: 0 means not yet computed, 1 means enabled, -1
				// means a WebControl in the parent chain is disabled. The walk stops at the first
				// disabled WebControl or after passing the root.
				while (enabledWithParents == 0)
				{
					if (control == null)
					{
						enabledWithParents = 1;
						break;
					}
					WebControl webControl = control as WebControl;
					if (webControl != null && !webControl.Enabled)
						enabledWithParents = -1;
					else
						control = control.Parent;
				}
				return enabledWithParents >= 0;
			}
		}

		#endregion // EnabledWithParents

		#region RunBot, Renderer and ViewState

		/// <summary>
		/// RunBot factory method
		/// </summary>
		protected override RunBot CreateRunBot()
		{
			return new TextEditorRunBot(this);
		}

		/// <summary>
		/// Renderer factory method
		/// </summary>
		protected override RendererBase CreateRenderer()
		{
			return new TextEditorRenderer();
		}

		/// <summary>
		/// Saves the view state of the buttons, auto postback flags and multi-line settings.
		/// </summary>
		protected override object SaveAdditionalViewState()
		{
			bool hasState = false;
			// The slots keep a fixed order: 0 holds buttons, 1 holds auto postback flags and 2
			// holds multi-line settings. LoadAdditionalViewState reads them in that same order.
			object[] state = new object[3];
			if (_buttons != null && (state[0] = ((IStateManager)_buttons).SaveViewState()) != null)
				hasState = true;
			if (_autoPostBackFlags != null && (state[1] = ((IStateManager)_autoPostBackFlags).SaveViewState()) != null)
				hasState = true;
			if (_multiLine != null && (state[2] = ((IStateManager)_multiLine).SaveViewState()) != null)
				hasState = true;
			// Returns null when no sub-object saved anything, which keeps view state free of an
			// all-null array.
			return hasState ? state : null;
		}

		/// <summary>
		/// Loads the view state of the buttons, auto postback flags and multi-line settings.
		/// </summary>
		/// <param name="savedState">The saved state</param>
		protected override void LoadAdditionalViewState(object savedState)
		{
			object[] state = savedState as object[];
			// Saved state that is not an array of at least three entries is ignored.
			if (state == null || state.Length < 3)
				return;
			if (state[0] != null)
				((IStateManager)this.Buttons).LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)this.AutoPostBackFlags).LoadViewState(state[1]);
			if (state[2] != null)
				((IStateManager)this.MultiLine).LoadViewState(state[2]);
		}

		/// <summary>
		/// Starts tracking the view state.
		/// </summary>
		protected override void TrackViewState()
		{
			// Creates the lazily built sub-objects so that changes made from now on are tracked.
			base.TrackViewState();
			((IStateManager)this.Buttons).TrackViewState();
			((IStateManager)this.AutoPostBackFlags).TrackViewState();
			((IStateManager)this.MultiLine).TrackViewState();
		}

		#endregion // RunBot, Renderer and ViewState

		#region ValueChanged
		/// <summary>
		/// Occurs when the value has changed and the focus is lost
		/// </summary>
		[LocalizedDescription("LD_WebTextEditor_E_ValueChanged")]
		public event TextEditorValueChangedEventHandler ValueChanged
		{
			add { this.Events.AddHandler(ServerEvent_ValueChanged, value); }
			remove { this.Events.RemoveHandler(ServerEvent_ValueChanged, value); }
		}
		#endregion // ValueChanged

		#region TextChanged
		/// <summary>
		/// Occurs when the text has changed and the focus is lost.
		/// </summary>
		[LocalizedDescription("LD_WebTextEditor_E_TextChanged")]
		public event EventHandler TextChanged
		{
			add { this.Events.AddHandler(ServerEvent_TextChanged, value); }
			remove { this.Events.RemoveHandler(ServerEvent_TextChanged, value); }
		}
		#endregion // TextChanged

		#region EnterKeyPress
		/// <summary>
		/// Occurs when the enter key was pressed.
		/// </summary>
		[LocalizedDescription("LD_WebTextEditor_E_EnterKeyPress")]
		public event TextEditorEnterKeyPressEventHandler EnterKeyPress
		{
			add { this.Events.AddHandler(ServerEvent_EnterKeyPress, value); }
			remove { this.Events.RemoveHandler(ServerEvent_EnterKeyPress, value); }
		}
		#endregion // EnterKeyPress

		#region CustomButtonClick
		/// <summary>
		/// Occurs when the custom button is clicked.
		/// </summary>
		[LocalizedDescription("LD_WebTextEditor_E_CustomButtonClick")]
		public event EventHandler CustomButtonClick
		{
			add { this.Events.AddHandler(ServerEvent_CustomButtonClick, value); }
			remove { this.Events.RemoveHandler(ServerEvent_CustomButtonClick, value); }
		}
		#endregion // CustomButtonClick

		#region Protected Functions for events
		/// <summary>
		/// Fires the corresponding event.
		/// </summary>
		protected internal virtual void OnValueChanged(TextEditorValueChangedEventArgs e)
		{
			TextEditorValueChangedEventHandler valueChangedHandler = Events[ServerEvent_ValueChanged] as TextEditorValueChangedEventHandler;
			if (null != valueChangedHandler)
				valueChangedHandler(this, e);
		}

		/// <summary>
		/// Fires the corresponding event.
		/// </summary>
		protected internal virtual void OnTextChanged(EventArgs e)
		{
			EventHandler handler = Events[ServerEvent_TextChanged] as EventHandler;
			if (null != handler)
				handler(this, e);
		}

		/// <summary>
		/// Fires the corresponding event.
		/// </summary>
		protected internal virtual void OnEnterKeyPress(EventArgs e)
		{
			TextEditorEnterKeyPressEventHandler handler = Events[ServerEvent_EnterKeyPress] as TextEditorEnterKeyPressEventHandler;
			if (null != handler)
				handler(this, e);
		}

		/// <summary>
		/// Fires the corresponding event.
		/// </summary>
		protected internal virtual void OnCustomButtonClick(EventArgs e)
		{
			EventHandler handler = Events[ServerEvent_CustomButtonClick] as EventHandler;
			if (null != handler)
				handler(this, e);
		}
		#endregion // Protected Functions for events
		#endregion // Public Properties
   
		#region Non-Public Properties, Methods


		internal bool HasButtons
		{
			get
			{ 
				// The result is cached as 1 or -1. It is recomputed while still 0 and on every
				// read in design mode, where the button settings can change between renders.
				if (_hasButtons == 0 || DesignMode)
				{
					// MultiLine mode never shows buttons, even when spin or custom buttons are
					// configured.
					_hasButtons = (Buttons.SpinButtonsDisplay != ButtonDisplay.None || Buttons.CustomButtonDisplay != ButtonDisplay.Never) && TextMode != TextBoxMode.MultiLine ? 1 : -1;
				}

				return _hasButtons > 0;
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		public override void Focus()
		{
			// Only records the request; it does not move focus when called.
			setFocus = true;
		}

		internal string GetUrl(TextImageButton button, int type, int state)
		{
			return ((TextEditorRunBot)RunBot).GetUrl(button, type, state);
		}

        /// <summary>
        /// Overriden. Handles rendering. 
        /// </summary>
        /// <param name="writer">The writer</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Clears the cached EnabledWithParents result so that enabled changes made after an earlier read
			// are picked up for this render.
			this.enabledWithParents = 0;

			if (!DesignMode)
				BeforeRenderToClient();

			base.Render(writer);
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Control state is requested only at run time and only when the control is on a page.
			if (this.Page != null && !this.DesignMode)
				this.Page.RegisterRequiresControlState(this);
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="savedState">The saved control state</param>
		protected override void LoadControlState(object savedState)
		{
			// Control state carries only _value. Text itself travels in view state or the posted
			// value.
			_value = savedState;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		protected override object SaveControlState()
		{
			return _value;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="value">The posted value</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void SetPostValue(string value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetClientText()
		{
			// Makes the next Text read skip line-break conversion, because the getter clears the
			// flag after one read.
			_noNewLines = true;
			return this.Text;
		}

		internal string ToClientString(char ch)
		{
			if (ch == '\\' || ch == '"')
				return "\\" + ch;
			return ch.ToString(CultureInfo.InvariantCulture);
		}

		internal string ToClientString(string s)
		{
			// Walks backward so that inserting a backslash does not shift the characters not yet
			// checked. For example, a"b becomes a\"b.
			for (int i = s.Length - 1; i >= 0; i--)
			{
				if (s[i] == '\\' || s[i] == '"')
					s = s.Substring(0, i) + "\\" + s.Substring(i);
			}

			return s;
		}

		internal string ToElementValue(string s)
		{
			// Only a plain MultiLine editor has '&' and '"' entity-encoded, and '&' must be
			// replaced first or the "&quot;" just produced would be encoded again. Other modes
			// return s unchanged.
			if (_editType == (int)TextEditorType.NotSet && TextMode == TextBoxMode.MultiLine)
				s = s.Replace("&", "&amp;").Replace("\"", "&quot;");

			return s;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void BeforeRenderToClient()
		{
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="str">The builder that receives the text</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void RenderProps(StringBuilder str)
		{
			// Makes the following Text read return the stored text without line-break conversion.
			_noNewLines = true;

			str.Append(this.Text);
		}

		// Called as UpdateDesigner() by the derived editors.
		internal void UpdateDesigner() { UpdateDesignerTextProperties(); }

        /// <summary>
        /// Notifies the designer that the text related properties have changed.
        /// </summary>
		internal void UpdateDesignerTextProperties()
		{
			if (DesignMode)
			{
				UpdateDesigner(this, "Text");
				UpdateDesigner(this, "Value");
				string[] extra = this.GetExtraPropertiesToUpdate();
				int cnt = extra == null ? 0 : extra.Length;
				// Notifies the extra properties in reverse array order. A null array notifies
				// none.
				while (cnt-- > 0)
					UpdateDesigner(this, extra[cnt]);
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		protected virtual string[] GetExtraPropertiesToUpdate() { return null; }

		/// <summary>
		/// Notifies the design time environment that a property of the control has changed.
		/// </summary>
		internal static void UpdateDesigner(WebControl control, string propName)
		{
			// Notify the design time environment that the control has been updated
			// and needs to be re-rendered.
			//
			System.ComponentModel.ISite site = control.Site;
			// Does nothing for a control without a site, which means it has no design host.
			if (site == null)
				return;

			object host = null;
			object service = site.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
			if (service is System.ComponentModel.Design.IDesignerHost)
			{
				host = ((System.ComponentModel.Design.IDesignerHost)service).
					GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
				if (host is System.ComponentModel.Design.IComponentChangeService)
				{
					// A null propName reports a change to the whole component rather than to one
					// property.
					System.ComponentModel.MemberDescriptor memberDescriptor =
						propName == null ? null :
						System.ComponentModel.TypeDescriptor.GetProperties(control)[propName];

					((System.ComponentModel.Design.IComponentChangeService)host).OnComponentChanged(
						control,
						memberDescriptor,
						null,
						null);
				}
			}
		}

		/// <summary>
		/// Class names containing a comma or either quote character are rejected with
		/// NotSupportedException. Null and other strings are returned unchanged.
		/// </summary>
		internal static string ValidateCss(string css)
		{
			if (css != null)
			{
				if (css.IndexOf(',') >= 0 ||
					css.IndexOf('"') >= 0 ||
					css.IndexOf('\'') >= 0)
				{
					string text = SR.GetString("LS_TextEditor_CssClassException");
					throw new NotSupportedException(text);
				}
			}
			return css;
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		bool ISupportSpellCheck.EnableSpellChecking 
		{ 
			get
			{
				// Password mode and every typed edit mode are kept out of spell checking. Only
				// plain text modes take part.
				if ( TextMode == TextBoxMode.Password || _editType > (int)TextEditorType.NotSet )
					return false;
				else
					return true;
			}
		}

		/// <summary>
		/// Used internally.
		/// </summary>
		string ISupportSpellCheck.ClientSideObjectDelegate { get { return "$find"; } }

		/// <summary>
		/// Used internally.
		/// </summary>
		string ISupportSpellCheck.ClientSideGetTextDelegate { get { return "get_value"; } }

		/// <summary>
		/// Used internally.
		/// </summary>
		string ISupportSpellCheck.ClientSideSetTextDelegate { get { return "set_value"; } }

		#region IPasswordContainer Members

		bool Infragistics.Web.UI.Framework.Persistence.IPasswordContainer.IsInPasswordMode()
		{
			return this.TextMode == TextBoxMode.Password;
		}

		/// <summary>
		/// Gets a handle to the actual password bearing members or properties.
		/// </summary>
		string[] Infragistics.Web.UI.Framework.Persistence.IPasswordContainer.GetPasswordProperty()
		{
			// These are the property names that hold the password while TextMode is Password.
			return new string[] { "Text", "Value" };
		}

		#endregion

		#endregion // Non-Public Properties, Methods
	}
}
