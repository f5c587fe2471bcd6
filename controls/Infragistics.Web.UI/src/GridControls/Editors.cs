#region Using directives
using System;

using System.Data;
using System.Web.UI;
using System.Drawing;
using System.ComponentModel;
using System.Web.Caching;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.ComponentModel.Design;

using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.EditorControls;
#endregion Using directives


namespace Infragistics.Web.UI.GridControls
{
	#region Obsolete. Use DatePickerProvider instead

	/// <summary>
	/// Web DateChooser editor provider.
	/// </summary>
	[Obsolete("This class is obsolete. Use the DatePickerProvider instead.")]
	public class WebDateChooserProvider : ExternalEditorProvider
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public WebDateChooserProvider()
			: base()
		{
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">Provider ID.</param>
		public WebDateChooserProvider(string id) :
			base()
		{
			// A null or empty id leaves the ID the base constructor gave.
			if (id != null && id.Length > 0)
				this.ID = id;
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Gets the name of the assembly that holds the editor control.
		/// </summary>
		public override string AssemblyName
		{
			get
			{
				return "Infragistics.WebUI.WebSchedule";
			}
		}

		/// <summary>
		/// Gets the fully qualified name of the assembly that holds the editor control.
		/// </summary>
		public override string QualifiedAssemblyName
		{
			get
			{
				return this.AssemblyName + ", Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
			}
		}

		/// <summary>
		/// Gets the type name of the editor control.
		/// </summary>
		public override string TypeName
		{
			get
			{
				return "Infragistics.WebUI.WebSchedule.WebDateChooser";
			}
		}

		/// <summary>
		/// Gets the type of the client object class.
		/// </summary>
		/// <value>JavaScript type name.</value>
		protected override string ClientObjectClassName
		{
			get
			{
				return "Infragistics.Web.UI.DateChooserProvider";
			}
		}

		/// <summary>
		/// Returns true if object instance of the specified type can be edited with the editor.
		/// </summary>
		/// <param name="t">System.Type object</param>
		protected override bool CanEditType(Type t)
		{
			// Matching on the name text also accepts types whose full name contains
			// System.DateTime, such as a nullable DateTime.
			string typeName = t.FullName;
			return typeName.Contains("System.DateTime");
		}

		/// <summary>
		/// Initializes the editor control.
		/// </summary>
		protected override void InitializeEditor()
		{
			// The editor draws without its own border and with a white edit area, so it blends
			// into the grid cell.
			GetEditor().BorderStyle = BorderStyle.None;
			SetEditorProp(Color.White, new string[] { "EditStyle", "BackColor" });
			// The drop-down parts stay visible while the editor is in a cell.
			SetEditorProp(false, "HideDropDowns");
		}

		#endregion Overrides

		#region Public Props

		#region WebDateChooser specific

		/// <summary>
		/// Gets or sets the maximum date that can be selected in the WebDateChooser control.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// To clear maximum date, set its value to DateTime.MinValue.
		/// </p>
		/// </remarks>
		[LocalizedDescription("LD_WDG_WDCP_P_MaxDate")]
		[DefaultValue(typeof(DateTime), "")]
		[NotifyParentProperty(true)]
		public DateTime MaxDate
		{
			get
			{
				object val = GetEditorProp("MaxDate");
				// A value that is missing or of another type reads as DateTime.MinValue, the same
				// value that clears the limit.
				return (val is DateTime) ? (DateTime)val : DateTime.MinValue;
			}
			set
			{
				SetEditorProp(value, "MaxDate");
			}
		}

		/// <summary>
		/// Gets or sets the minimum date that can be selected in the WebDateChooser control.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// To clear minimum date, set its value to DateTime.MinValue.
		/// </p>
		/// </remarks>
		[LocalizedDescription("LD_WDG_WDCP_P_MinDate")]
		[DefaultValue(typeof(DateTime), "")]
		[NotifyParentProperty(true)]
		public DateTime MinDate
		{
			get
			{
				object val = GetEditorProp("MinDate");
				return (val is DateTime) ? (DateTime)val : DateTime.MinValue;
			}
			set
			{
				SetEditorProp(value, "MinDate");
			}
		}

		#endregion WebDateChooser specific


		#region colors, borders, font, etc.

		/// <summary>
		/// Gets or sets the background color of the web date chooser edit control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_BackColor")]
		[DefaultValue(typeof(Color), "White")]
		[NotifyParentProperty(true)]
		[Editor(
		  "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
		  typeof(UITypeEditor)
		)]
		public Color BackColor
		{
			get
			{
				object val = GetEditorProp(new string[] { "EditStyle", "BackColor" });
				return (val is Color)
					? (Color)val
					: Color.Empty;
			}
			set { SetEditorProp(value, new string[] { "EditStyle", "BackColor" }); }
		}


		/// <summary>
		/// Gets or sets the foreground color (typically the color of the text) of the WebDateChooser edit control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_ForeColor")]
		[DefaultValue(typeof(Color), "")]
		[NotifyParentProperty(true)]
		[Editor(
		  "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
		  typeof(UITypeEditor)
		)]
		public Color ForeColor
		{
			get
			{
				object val = GetEditorProp(new string[] { "EditStyle", "ForeColor" });
				return (val is Color)
					? (Color)val
					: Color.Empty;
			}
			set { SetEditorProp(value, new string[] { "EditStyle", "ForeColor" }); }
		}


		/// <summary>
		/// Gets or sets the border color of the WebDateChooser edit control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_BorderColor")]
		[DefaultValue(typeof(Color), "")]
		[NotifyParentProperty(true)]
		[Editor(
		  "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb",
		  typeof(UITypeEditor)
		)]
		public Color BorderColor
		{
			get
			{
				object val = GetEditorProp("BorderColor");
				return (val is Color)
					? (Color)val
					: Color.Empty;
			}
			set { SetEditorProp(value, "BorderColor"); }
		}


		/// <summary>
		/// Gets or sets the border width of the WebDateChooser edit control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_BorderWidth")]
		[DefaultValue(typeof(Unit), "")]
		[NotifyParentProperty(true)]
		public Unit BorderWidth
		{
			get
			{
				object val = GetEditorProp("BorderWidth");
				return (val is Unit)
					? (Unit)val
					: Unit.Empty;
			}
			set { SetEditorProp(value, "BorderWidth"); }
		}


		/// <summary>
		/// Gets or sets the border style of the WebDateChooser edit control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_BorderStyle")]
		[DefaultValue(BorderStyle.None)]
		[NotifyParentProperty(true)]
		public BorderStyle BorderStyle
		{
			get
			{
				object val = GetEditorProp("BorderStyle");
				BorderStyle borderStyle = (val is BorderStyle)
					? (BorderStyle)val
					: BorderStyle.None;
				// NotSet is reported as None, so the getter never returns NotSet.
				return (borderStyle != BorderStyle.NotSet)
					? borderStyle
					: BorderStyle.None;
			}
			set { SetEditorProp(value, "BorderStyle"); }
		}


		/// <summary>
		/// Gets or sets the font size of the WebDateChooser edit control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_FontSize")]
		[DefaultValue(typeof(FontUnit), "")]
		[NotifyParentProperty(true)]
		public FontUnit FontSize
		{
			get
			{
				object val = GetEditorProp(new string[] { "EditStyle", "Font", "Size" });
				return (val is FontUnit)
					? (FontUnit)val
					: FontUnit.Empty;
			}
			set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Size" }); }
		}


		/// <summary>
		/// Gets or sets the name of the font used in the WebDateChooser edit control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_FontName")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string FontName
		{
			get
			{
				object val = GetEditorProp(new string[] { "EditStyle", "Font", "Name" });
				return (val is string)
					? (string)val
					: string.Empty;
			}
			set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Name" }); }
		}


		/// <summary>
		/// Gets or sets a value indicating whether the font of the WebDateChooser control content is bold.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_FontBold")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool FontBold
		{
			get
			{
				object val = GetEditorProp(new string[] { "EditStyle", "Font", "Bold" });
				return (val is bool)
					? (bool)val
					: false;
			}
			set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Bold" }); }
		}


		/// <summary>
		/// Gets or sets a value indicating whether the font of the WebDateChooser control content is italic.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_FontItalic")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool FontItalic
		{
			get
			{
				object val = GetEditorProp(new string[] { "EditStyle", "Font", "Italic" });
				return (val is bool)
					? (bool)val
					: false;
			}
			set { SetEditorProp(value, new string[] { "EditStyle", "Font", "Italic" }); }
		}

		#endregion colors, borders, font, etc.


		#region calendar properties

		/// <summary>
		/// Gets or sets the culture information used for the WebDateChooser control's calendar.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_Culture")]
		[NotifyParentProperty(true)]
		[Editor(typeof(UITypeEditor), typeof(CultureInfoConverter))]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				object val = GetEditorProp(new string[] { "CalendarLayout", "Culture" });
				return (val is System.Globalization.CultureInfo)
					? (System.Globalization.CultureInfo)val
					: null;
			}
			set
			{
				// A culture equal to the current thread's culture is cleared, so less is serialized.
				if (value != null && value.Equals(System.Threading.Thread.CurrentThread.CurrentCulture))
					value = null;
				SetEditorProp(value, new string[] { "CalendarLayout", "Culture" });
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Culture"/> property should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCulture()
		{
			System.Globalization.CultureInfo culture = this.Culture;
			// Persisted only when a culture is set and it differs from the current thread's
			// culture.
			return false == (culture == null || culture.Equals(System.Threading.Thread.CurrentThread.CurrentCulture));
		}


		/// <summary>
		/// Resets the value of the <see cref="Culture"/> property back to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCulture()
		{
			// Clears the culture to null, so the calendar falls back to the default culture.
			this.SetEditorProp(null, new string[] { "CalendarLayout", "Culture" });
		}


		/// <summary>
		/// Gets or sets a value indicating whether previous and next month navigation buttons are visible for the calendar.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarNextPrevMonth")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowCalendarNextPrevMonth
		{
			get
			{
				object val = GetEditorProp(new string[] { "CalendarLayout", "ShowNextPrevMonth" });
				return (val is bool)
					? (bool)val
					: true;
			}
			set
			{
				SetEditorProp(value, new string[] { "CalendarLayout", "ShowNextPrevMonth" });
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether the title area of the calendar is visible.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarTitle")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowCalendarTitle
		{
			get
			{
				object val = GetEditorProp(new string[] { "CalendarLayout", "ShowTitle" });
				return (val is bool)
					? (bool)val
					: true;
			}
			set
			{
				SetEditorProp(value, new string[] { "CalendarLayout", "ShowTitle" });
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether the month drop-down list in the calendar is visible.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarMonthDropDown")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowCalendarMonthDropDown
		{
			get
			{
				object val = GetEditorProp(new string[] { "CalendarLayout", "ShowMonthDropDown" });
				return (val is bool)
					? (bool)val
					: true;
			}
			set
			{
				SetEditorProp(value, new string[] { "CalendarLayout", "ShowMonthDropDown" });
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether the year drop-down list in the calendar is visible.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarYearDropDown")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowCalendarYearDropDown
		{
			get
			{
				object val = GetEditorProp(new string[] { "CalendarLayout", "ShowYearDropDown" });
				return (val is bool)
					? (bool)val
					: true;
			}
			set
			{
				SetEditorProp(value, new string[] { "CalendarLayout", "ShowYearDropDown" });
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether the footer of the calendar is visible.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDCP_P_ShowCalendarFooter")]
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool ShowCalendarFooter
		{
			get
			{
				object val = GetEditorProp(new string[] { "CalendarLayout", "ShowFooter" });
				return (val is bool)
					? (bool)val
					: true;
			}
			set
			{
				SetEditorProp(value, new string[] { "CalendarLayout", "ShowFooter" });
			}
		}

		#endregion calendar properties

		#endregion Public Props
	}
	#endregion Obsolete. Use DatePickerProvider instead


	#region Obsolete. Use DateTimeEditorProvider instead

	/// <summary>
	/// Web DateTime editor provider.
	/// </summary>
	[Obsolete("This class is obsolete. Use the DateTimeEditorProvider instead.")]
	public class WebDateTimeEditProvider : WebDataInputProviderBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public WebDateTimeEditProvider()
			: base()
		{
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">Provider ID.</param>
		public WebDateTimeEditProvider(string id) :
			base()
		{
			if (id != null && id.Length > 0)
				this.ID = id;
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Returns true if object instance of the specified type can be edited with the editor.
		/// </summary>
		/// <param name="t">System.Type object</param>
		protected override bool CanEditType(Type t)
		{
			// Also accepts nullable DateTime, because only the name text is checked.
			string typeName = t.FullName;
			return typeName.Contains("System.DateTime");
		}


		/// <summary>
		/// Gets the name of current web data input editor.
		/// </summary>
		/// <value>Name of the editor.</value>
		public override string Name
		{
			get
			{
				return "WebDateTimeEdit";
			}
		}

		#endregion Overrides

		#region Public Props

		/// <summary>
		/// Gets or sets the maximum value that can be entered.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_MaxValue")]
		[DefaultValue(typeof(DateTime), "")]
		[NotifyParentProperty(true)]
		public DateTime MaxValue
		{
			get
			{
				object val = GetEditorProp("MaxValue");
				return (val is DateTime) ? (DateTime)val : DateTime.MinValue;
			}
			set
			{
				SetEditorProp(value, "MaxValue");
			}
		}

		/// <summary>
		/// Gets or sets the minimum value that can be entered.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_MinValue")]
		[DefaultValue(typeof(DateTime), "")]
		[NotifyParentProperty(true)]
		public DateTime MinValue
		{
			get
			{
				object val = GetEditorProp("MinValue");
				return (val is DateTime) ? (DateTime)val : DateTime.MinValue;
			}
			set
			{
				SetEditorProp(value, "MinValue");
			}
		}

		/// <summary>
		/// Gets or sets how the value is returned by the editor.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_DataMode")]
		[DefaultValue(DateDataMode.Date)]
		[NotifyParentProperty(true)]
		public DateDataMode DataMode
		{
			get
			{
				// The editor keeps its own enum type, so the stored value is read as an int and
				// mapped onto DateDataMode by number.
				object val = GetEditorProp("DataMode");
				return (val != null)
					? (DateDataMode)(int)val
					: DateDataMode.Date;
			}
			set
			{
				// The setter converts by name into the editor's own enum type, which it takes from
				// the current value. If nothing is stored yet, the assignment is ignored.
				object val = GetEditorProp("DataMode");
				if (val == null)
					return;
				// Enum.Parse throws ArgumentException if the editor's enum has no member with the
				// same name.
				object editorValue = Enum.Parse(val.GetType(), value.ToString());
				SetEditorProp(editorValue, "DataMode");
			}
		}

		/// <summary>
		/// Gets or sets the format used while editing.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_EditModeFormat")]
		[DefaultValue("d")]
		[NotifyParentProperty(true)]
		public string EditModeFormat
		{
			get
			{
				object val = GetEditorProp("EditModeFormat");
				return (val is string) ? (string)val : "d";
			}
			set
			{
				SetEditorProp(value, "EditModeFormat");
			}
		}

		/// <summary>
		/// Gets or sets the character used to signify a missing character.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_PromptChar")]
		[DefaultValue('_')]
		[NotifyParentProperty(true)]
		public char PromptChar
		{
			get
			{
				object val = GetEditorProp("PromptChar");
				return (val is char) ? (char)val : '_';
			}
			set
			{
				SetEditorProp(value, "PromptChar");
			}
		}

		/// <summary>
		/// Gets or sets the year used to decide the century of two-digit years.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_YearToFillCentury")]
		[DefaultValue(29)]
		[NotifyParentProperty(true)]
		public int YearToFillCentury
		{
			get
			{
				object val = GetEditorProp("YearToFillCentury");
				// The default pivot is 29, matching the DefaultValue attribute above.
				return (val is int) ? (int)val : 29;
			}
			set
			{
				SetEditorProp(value, "YearToFillCentury");
			}
		}

		/// <summary>
		/// Gets or sets the culture information used by the editor.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_Culture")]
		[NotifyParentProperty(true)]
		[Editor(typeof(UITypeEditor), typeof(CultureInfoConverter))]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				object val = GetEditorProp("Culture");
				return (val is System.Globalization.CultureInfo)
					? (System.Globalization.CultureInfo)val
					: null;
			}
			set
			{
				// A culture equal to the current thread's culture is cleared, so less is serialized.
				if (value != null && value.Equals(System.Threading.Thread.CurrentThread.CurrentCulture))
					value = null;
				SetEditorProp(value, "Culture");
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Culture"/> property should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCulture()
		{
			System.Globalization.CultureInfo culture = this.Culture;
			return false == (culture == null || culture.Equals(System.Threading.Thread.CurrentThread.CurrentCulture));
		}

		/// <summary>
		/// Resets the value of the <see cref="Culture"/> property back to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCulture()
		{
			// Clears the culture to null, so the editor falls back to the default culture.
			base.SetEditorProp(null, "Culture");
		}

		/// <summary>
		/// Gets or sets how the spin buttons are displayed.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonDisplay")]
		[DefaultValue(SpinButtonDisplay.None)]
		[NotifyParentProperty(true)]
		public SpinButtonDisplay SpinButtonsDisplay
		{
			get
			{
				object val = GetEditorProp(new string[] { "SpinButtons", "Display" });
				return (val != null)
					? (SpinButtonDisplay)(int)val
					: SpinButtonDisplay.None;
			}
			set
			{
				// Like DataMode, this is mapped by name into the editor's enum type and is ignored
				// while nothing is stored.
				object val = GetEditorProp(new string[] { "SpinButtons", "Display" });
				if (val == null)
					return;
				object editorValue = Enum.Parse(val.GetType(), value.ToString());
				SetEditorProp(editorValue, new string[] { "SpinButtons", "Display" });
			}
		}

		/// <summary>
		/// Gets or sets the amount the value changes on a spin button click.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonDelta")]
		[DefaultValue(1d)]
		[NotifyParentProperty(true)]
		public double SpinButtonsDelta
		{
			get
			{
				object val = GetEditorProp(new string[] { "SpinButtons", "Delta" });
				return (val is double) ? (double)val : 1d;
			}
			set
			{
				SetEditorProp(value, new string[] { "SpinButtons", "Delta" });
			}
		}

		/// <summary>
		/// Gets or sets the width of the spin buttons.
		/// </summary>
		[LocalizedDescription("LD_WDG_WDTEP_P_SpinButtonWidth")]
		[DefaultValue(typeof(Unit), "")]
		[NotifyParentProperty(true)]
		public Unit SpinButtonsWidth
		{
			get
			{
				object val = GetEditorProp(new string[] { "SpinButtons", "Width" });
				return (val is Unit) ? (Unit)val : Unit.Empty;
			}
			set
			{
				SetEditorProp(value, new string[] { "SpinButtons", "Width" });
			}
		}

		#endregion Public Props
	}
	#endregion Obsolete. Use DateTimeEditorProvider instead

	#region Dropdown

	/// <summary>
	/// Drop-down list editor provider class.
	/// </summary>
	public class DropDownProvider : EditorProvider<WebDropDown>
	{
		#region Private Members
		/// <summary>
		/// Keys into the provider's value bag; they must stay unique across this class.
		/// </summary>
		private const string StretchHeightValueField = "DDP0";
		private const string VerticalAlignValueField = "DDP1";
		#endregion Private Members

		// OVERRIDES

		#region Overrides

    protected override bool CanEditType(Type t)
    {
      return true;
    }

    /// <summary>
    /// Indicates whether the editor provider is able to render the given value. 
    /// </summary>
    /// <param name="t">Check the type of provided argument whether it can be rendered.</param>
    /// <returns>Returns true if the specified type can be rendered by the editor control.</returns>
    protected override bool CanRenderType(Type t)
    {
      return true;
    }

		
		/// <summary>
		/// Converts the specified value into a string value that can be rendered.
		/// </summary>
		/// <param name="obj">Object value to convert.</param>
		/// <returns>Object text value.</returns>
		protected override string RenderValue(object obj)
		{
			// Since we are not marshalling it won't be cast properly when 
			// the grid tries to get it from the editor.
            if (null != obj && null != this.ValueType)
            {
                try
                {
                    obj = Convert.ChangeType(obj, this.ValueType);
                }
                catch (InvalidCastException)
                {
                    // just let it do what it does...
                }
            }

            // After any conversion, the type is compared with ValueType to choose between typed
            // equality and text comparison.
            Type objType = null;

			if (obj != null)
				objType = obj.GetType();

			// Items are searched in order and the first match wins, so duplicate item values
			// always show the text of the earlier item.
			foreach (Infragistics.Web.UI.ListControls.DropDownItem item in EditorControl.Items)
			{
				// A null cell value matches only an item whose value is null.
				if (obj == null && item.Value == null)
					return item.Text;

                if (obj != null && null != item.Value)
                {
                    if (objType == this.ValueType)
                    {
                        if (obj.Equals(item.Value))
                            return item.Text;
                    }
                    else if (obj.ToString() == item.Value.ToString())
                        return item.Text;
                }
			}

			// With no matching item, the raw value text is shown; null renders as null.
			return obj == null ? null :  obj.ToString();
		}

		/// <summary>
		/// Gets the type of the client object class.
		/// </summary>
		/// <value>JavaScript type name.</value>
		protected override string ClientObjectClassName
		{
			get
			{
				return "Infragistics.Web.UI.DropDownProvider";
			}
		}


		/// <summary>
		/// Saves the client properties.
		/// </summary>
		protected override void SaveClientProperties()
		{
			base.SaveClientProperties();
			// "sh" and "va" are the client names for StretchHeight and VerticalAlign; the client
			// script must read these same keys.
			this.WriteClientOnlyProperty("sh", this.StretchHeight);
			// The alignment is sent as its integer value.
			this.WriteClientOnlyProperty("va", (int)this.VerticalAlign);
		}

		protected override void InitializeEditor()
		{
			base.InitializeEditor();

			// These settings are applied after the base setup so they override what it sets; the
			// list height is capped at 200 pixels.
			this.EditorControl.EnableDropDownAsChild = false;
			this.EditorControl.DropDownContainerMaxHeight = Unit.Pixel(200);
			this.EditorControl.EnableAnimations = false;
		}



		protected override WebDropDown CreateEditor()
		{
			var control = base.CreateEditor();
			// The flag is set as soon as the control is created, before InitializeEditor runs on
			// it.
			control.IsGridEditor = true;
			return control;
		}

		#endregion Overrides

		#region Public Props

		/// <summary>
		/// Gets or sets a value indicating whether the height of the list will be adjusted to the grid row height upon activation..
		/// </summary>
		/// <value><c>true</c> if [stretch height]; otherwise, <c>false</c>.</value>
		[LocalizedDescription("WDG_EP_WDD_StretchHeight")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool StretchHeight
		{
			get { return this.GetValue<bool>(StretchHeightValueField, false); }
			set { this.SetValue(StretchHeightValueField, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the vertical alignment of the list relative to the grid cell.
		/// </summary>
		/// <value>The vertical align.</value>
		[LocalizedDescription("WDG_EP_WDD_VerticalAlign")]
		[DefaultValue(VerticalAlign.Middle)]
		[NotifyParentProperty(true)]
		public VerticalAlign VerticalAlign
		{
			// Stored as an int in the value bag, so the default is Middle cast to int and the
			// result is cast back to the enum.
			get { return (VerticalAlign)this.GetValue(VerticalAlignValueField, (int)VerticalAlign.Middle); }
			set { this.SetValue(VerticalAlignValueField, (int)value); }
		}

    /// <summary>
    /// Always null, so the conversion step above never runs and matching falls back to text
    /// comparison unless the value and item types agree.
    /// </summary>
    private Type ValueType
    {
      get
      {
        return null;
      }
    }
    #endregion Public Props
  }

  #endregion Dropdown

  #region Obsolete. Use MaskEditorProvider instead

	/// <summary>
	/// Web Mask editor provider.
	/// </summary>
	[Obsolete("This class is obsolete. Use the MaskEditorProvider instead.")]
	public class WebMaskEditProvider : WebDataInputProviderBase
	{
		#region Constants

		private const string DefInputMask = "CCCCCCCCCCCC";

		#endregion Constants

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public WebMaskEditProvider()
			: base()
		{
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">Provider ID.</param>
		public WebMaskEditProvider(string id) :
			base()
		{
			// A null or empty id leaves the default ID.
			if (id != null && id.Length > 0)
				this.ID = id;
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Returns true if object instance of the specified type can be edited with the editor.
		/// </summary>
		/// <param name="t">System.Type object</param>
		protected override bool CanEditType(Type t)
		{
			string typeName = t.FullName;
			// Only an exact string type is accepted; a null type would throw here.
			return typeName == "System.String";
		}


		/// <summary>
		/// Gets the name of current web data input editor.
		/// </summary>
		/// <value>Name of the editor.</value>
		public override string Name
		{
			get
			{
				return "WebMaskEdit";
			}
		}

		#endregion Overrides


		#region Public Props

		/// <summary>
		/// Gets or sets the mask for any text that is typed into the WebMaskEdit control at run time.
		/// </summary>
		/// <returns>
		/// A string that contains the text used to mask the editor's output. The default is "CCCCCCCCCCCC".
		/// </returns>
		[LocalizedDescription("LD_WDG_WMEP_P_InputMask")]
		[DefaultValue("CCCCCCCCCCCC")]
		[NotifyParentProperty(true)]
		public string InputMask
		{
			get
			{
				object val = GetEditorProp("InputMask");
				// A missing value falls back to the twelve-character default mask, matching the
				// DefaultValue attribute.
				return (val is string)
					? (string)val
					: WebMaskEditProvider.DefInputMask;
			}
			set
			{
				this.SetEditorProp(value, "InputMask");
			}
		}


		/// <summary>
		/// Gets or sets the character used to signify that a character has been left out of the masked input text.
		/// </summary>
		/// <returns>
		/// A character that signifies missing input text. The default is '_'.
		/// </returns>
		[LocalizedDescription("LD_WDG_WMEP_P_PromptChar")]
		[DefaultValue('_')]
		[NotifyParentProperty(true)]
		public char PromptChar
		{
			get
			{
				object val = GetEditorProp("PromptChar");
				return (val is char)
					? (char)val
					: '_';
			}
			set
			{
				this.SetEditorProp(value, "PromptChar");
			}
		}


		/// <summary>
		/// Gets or sets the character that represents any unused positions in the input mask of the masked text.
		/// </summary>
		/// <returns>
		/// A character that signifies an empty position in the input mask. The default is ' ' (space).
		/// </returns>
		[LocalizedDescription("LD_WDG_WMEP_P_EmptyPositionChar")]
		[DefaultValue(' ')]
		[NotifyParentProperty(true)]
		public char EmptyPositionChar
		{
			get
			{
				object val = GetEditorProp("EmptyPositionChar");
				return (val is char)
					? (char)val
					: ' ';
			}
			set
			{
				this.SetEditorProp(value, "EmptyPositionChar");
			}
		}

		/// <summary>
		/// Gets or sets how the underlying data source value is returned when you access it through the editing control.
		/// </summary>
		[LocalizedDescription("LD_WDG_WMEP_P_DataMode")]
		[DefaultValue(MaskDataMode.RawTextWithRequiredPrompts)]
		[NotifyParentProperty(true)]
		public MaskDataMode DataMode
		{
			get
			{
				object val = GetEditorProp("DataMode");
				return (val != null)
					? (MaskDataMode)(int)val
					: MaskDataMode.RawTextWithRequiredPrompts;
			}
			set
			{
				// Mapped by name into the editor's enum type; the assignment is ignored if the
				// editor has no value yet.
				object val = GetEditorProp("DataMode");
				if (val == null)
					return;
				object editorValue = Enum.Parse(val.GetType(), value.ToString());
				SetEditorProp(editorValue, "DataMode");
			}
		}

		#endregion Public Props
	}
  #endregion Obsolete. Use MaskEditorProvider instead

  #region Obsolete. Use PercentEditorProvider instead

	/// <summary>
	/// Web Percent editor provider.
	/// </summary>
	[Obsolete("This class is obsolete. Use the PercentEditorProvider instead.")]
	public class WebPercentEditProvider : WebNumericEditProvider
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public WebPercentEditProvider()
			: base()
		{
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">Provider ID</param>
		public WebPercentEditProvider(string id) : base(id)
		{
		}

		#endregion Constructors


		#region Overrides

		/// <summary>
		/// Gets the name of current web data input editor.
		/// </summary>
		/// <value>Name of the editor.</value>
		public override string Name
		{
			get
			{
				return "WebPercentEdit";
			}
		}

		#endregion Overrides
	}
  #endregion Obsolete. Use PercentEditorProvider instead

  #region Obsolete. Use TextEditorProvider instead

	/// <summary>
	/// Web Text editor provider.
	/// </summary>
	[Obsolete("This class is obsolete. Use the TextEditorProvider instead.")]
	public class WebTextEditProvider : WebDataInputProviderBase
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public WebTextEditProvider()
			: base()
		{
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">Provider ID.</param>
		public WebTextEditProvider(string id) :
			base()
		{
			// A null or empty id leaves the default ID.
			if (id != null && id.Length > 0)
				this.ID = id;
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Returns true if object instance of the specified type can be edited with the editor.
		/// </summary>
		/// <param name="t">System.Type object</param>
		protected override bool CanEditType(Type t)
		{
			// This text editor accepts every type.
			return true;
		}

		/// <summary>
		/// Gets the name of current web data input editor.
		/// </summary>
		/// <value>Name of the editor.</value>
		public override string Name
		{
			get
			{
				return "WebTextEdit";
			}
		}

		#endregion Overrides

		#region Public Props

		#region Specific for WebTextEdit

		/// <summary>
		/// Gets or sets the maximum number of characters allowed in the text box.
		/// </summary>
		/// <returns>
		/// The maximum number of characters. The default is zero, which indicates that the property is not set.
		/// </returns>
		[LocalizedDescription("LD_WDG_WTEP_P_MaxLength")]
		[NotifyParentProperty(true)]
		[DefaultValue(0)]
		public int MaxLength
		{
			get
			{
				object val = GetEditorProp("MaxLength");
				// Zero means no limit is set.
				return (val is int)
					? (int)val
					: 0;
			}
			set
			{
				this.SetEditorProp(value, "MaxLength");
			}
		}

		#endregion Specific for WebTextEdit

		#endregion Public Props
	}
	#endregion Obsolete. Use TextEditorProvider instead

}
