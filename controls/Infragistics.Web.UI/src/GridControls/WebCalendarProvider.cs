using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using Infragistics.Web.UI.EditorControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A column editor which allows the user to pick a date from a Calendar object.
	/// </summary>
    [Obsolete("This class is obsolete. Use the MonthCalendarProvider instead.")]
    public class WebCalendarProvider : ExternalEditorProvider
	{
		#region Class Specific

		#region Constructor
		/// <summary>
		/// Constructor creates a new instance of a WebCalendarProvider object.
		/// </summary>
		public WebCalendarProvider()
			: base()
		{			
		}

		/// <summary>
		/// Constructor creates a new instance of a WebCalendarProvider object and sets the ID property from the argument passed in.
		/// </summary>
		public WebCalendarProvider( string id )
			: base()
		{
            // A null or empty id leaves ID unset.
            if (id != null && id.Length > 0)
            {
                this.ID = id;
            }
		}
		#endregion

		#region Methods

		#region InitializeEditor
		/// <summary>
		/// Applies the initial settings to the calendar editor.
		/// </summary>
		protected override void InitializeEditor()
		{
			// Sets White explicitly, which matches both the getter fallback and the DefaultValue.
			this.BackColor = System.Drawing.Color.White;
		}
		#endregion //InitializeEditor

		#region CanEditType
		/// <summary>
		/// Returns true if the editor is compatible with editing a column of the specified type.
		/// </summary>
		/// <param name="t">Type of the column to be edited.</param>
		/// <returns></returns>
		protected override bool CanEditType( Type t )
		{
			// Only DateTime columns are accepted; nullable DateTime has a different full name and
			// is rejected.
			System.String typeName = t.FullName;
			switch (typeName)
			{
				case "System.DateTime":
					return true;
				default:
					return false;
			}
		}
		#endregion //CanEditType

		#endregion //Methods

		#region Properties

		#region Public

		/// <summary>
		/// Gets the name of the assembly containing the client-side object. 
		/// Overriden in descendants to provide the name of their respective assembly.
		/// </summary>
		public override string AssemblyName
		{
			get
			{
                return "Infragistics.WebUI.WebSchedule";
			}
		}

		/// <summary>
		/// Gets the assembly qualified name of the client-side object.
		/// Derived from the <b>AssemblyName</b> property in the base.
		/// </summary>
		public override string QualifiedAssemblyName
		{
			get
			{                
				// The version and key suffix must match the assembly actually deployed, or the
				// client type cannot be resolved.
				return this.AssemblyName + ", Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
			}
		}

		/// <summary>
		/// Gets the type name of the object to be serialized. 
		/// This is overridden in descendants to provide the name of their respective classes.
		/// </summary>
		public override string TypeName
		{
			get
			{
				return "Infragistics.WebUI.WebSchedule.WebCalendar";
			}
		}
		#endregion //Public

		#region Protected

		#region ClientObjectClassName
		/// <summary>
		/// Returns the name of the javascript type that the client-side component should use
		/// to create the client-side equivalent to this object when serialized over.
		/// </summary>
		protected override string ClientObjectClassName
		{
			get
			{
				return "Infragistics.Web.UI.CalendarProvider";
			}
		}
		#endregion //ClientObjectClassName

		#endregion //Protected

		#region Private

		#region MaxDate
		/// <summary>
		/// Gets/Sets the latest date that can be picked in the calendar.
		/// </summary>
		[LocalizedDescription( "LD_WDG_WCP_P_MaxDate" )]
		[DefaultValue( typeof( DateTime ), "" )]
		[NotifyParentProperty( true )]
		public DateTime MaxDate
		{
			get
			{
				// The editor property path is walked segment by segment, here Layout then MaxDate;
				// anything other than a DateTime stored there reads as DateTime.MinValue.
				object val = this.GetEditorProp( "Layout", "MaxDate" );
				if ( val is DateTime )
				{
					return (DateTime)val;
				}
				else
				{
					// MinValue stands for an unset limit, so an explicit MinValue cannot be told
					// apart from no limit.
					return DateTime.MinValue;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "MaxDate" );
			}
		}
		#endregion //MaxDate

		#region MinDate
		/// <summary>
		/// Gets/Sets the earliest date that can be picked in the calendar.
		/// </summary>
		[NotifyParentProperty( true )]
		[DefaultValue( typeof( DateTime ), "" )]
		[LocalizedDescription( "LD_WDG_WCP_P_MinDate" )]
		public DateTime MinDate
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "MinDate" );
				if ( val is DateTime )
				{
					return (DateTime)val;
				}
				else
				{
					return DateTime.MinValue;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "MinDate" );
			}
		}
		#endregion //MinDate

		#region BackColor
		/// <summary>
		/// Gets/Sets the background color for the calendar.
		/// </summary>
		/// <value>The background <see cref="Color"/> of the calendar.</value>
		/// <seealso cref="DefaultCalendarContainer.CalendarStyle.BackColor"/>
		[DefaultValue( typeof( Color ), @"White" )]
		[Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_BackColor" )]
		public System.Drawing.Color BackColor
		{
			get
			{

				// A missing or non-Color value reads as White, not Color.Empty, unlike the other
				// colour properties in this class.
				object val = this.GetEditorProp( "Layout", "CalendarStyle", "BackColor" );
				if ( val is System.Drawing.Color )
				{
					return (System.Drawing.Color)val;
				}
				else
				{
					return System.Drawing.Color.White;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "BackColor" );
			}
		}
		#endregion //BackColor	

		#region BorderColor
		/// <summary>
		/// Gets/Sets the border color for the calendar.
		/// </summary>
		/// <value>The border color <see cref="Color"/> of the calendar.</value>
		/// <seealso cref="DefaultCalendarContainer.CalendarStyle.BorderColor"/>
		[DefaultValue( typeof( Color ), @"" )]
		[Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_BorderColor" )]
		public System.Drawing.Color BorderColor
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "CalendarStyle", "BorderColor" );
				if ( val is System.Drawing.Color )
				{
					return (System.Drawing.Color)val;
				}
				else
				{
					return System.Drawing.Color.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "BorderColor" );
			}
		}
		#endregion //BorderColor	

		#region BorderWidth
		/// <summary>
		/// Gets/Sets the border width for the calendar.
		/// </summary>
		/// <value>The border width <see cref="Unit"/> of the calendar.</value>
		/// <seealso cref="DefaultCalendarContainer.CalendarStyle.BorderWidth"/>
		[DefaultValue( typeof( Unit ), @"" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_BorderWidth" )]
		public System.Web.UI.WebControls.Unit BorderWidth
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "CalendarStyle", "BorderWidth" );
				if ( val is Unit )
				{
					return (Unit)val;
				}
				else
				{
					return Unit.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "BorderWidth" );
			}
		}
		#endregion //BorderWidth	

		#region BorderStyle
		/// <summary>
		/// Gets/Sets the border style for the calendar.
		/// </summary>
		/// <value><see cref="BorderStyle"/> of the calendar.</value>
		/// <seealso cref="DefaultCalendarContainer.CalendarStyle.BorderStyle"/>
		[DefaultValue( typeof( BorderStyle ), @"NotSet" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_BorderStyle" )]
		public System.Web.UI.WebControls.BorderStyle BorderStyle
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "CalendarStyle", "BorderStyle" );
				if ( val is BorderStyle )
				{
					return (BorderStyle)val;
				}
				else
				{
					return BorderStyle.NotSet;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "BorderStyle" );
			}
		}
		#endregion //BorderStyle	

		#region DayFontSize
		/// <summary>
		/// Gets/Sets the font size for the calendar day body.
		/// </summary>
		/// <value><see cref="FontUnit"/> of the calendar.</value>
		/// <seealso cref="DefaultCalendarContainer.DayStyle.Font.Size"/>
		[DefaultValue( typeof( System.Web.UI.WebControls.FontUnit ), @"" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_FontSize" )]
		public System.Web.UI.WebControls.FontUnit DayFontSize
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "DayStyle", "Font", "Size" );
				if ( val is FontUnit )
				{
					return (FontUnit)val;
				}
				else
				{
					return FontUnit.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Size" );
			}
		}
		#endregion //DayFontSize	

		#region FontName
		/// <summary>
		/// Gets/Sets the font name for the calendar day body.
		/// </summary>
		/// <value>Font name string of the calendar day body.</value>
		/// <seealso cref="DefaultCalendarContainer.DayStyle.Font.Name"/>
		[DefaultValue( @"" )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_FontName" )]
		public string FontName
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "DayStyle", "Font", "Name" );
				if ( val is string )
				{
					return (string)val;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Name" );
			}
		}
		#endregion //FontName	

		#region FontBold
		/// <summary>
		/// Gets/Sets the font bold setting for the calendar day body.
		/// </summary>
		/// <value>True if the calendar day body font is bold.</value>
		/// <seealso cref="DefaultCalendarContainer.DayStyle.Font.Bold"/>
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_FontBold" )]
		public bool FontBold
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "DayStyle", "Font", "Bold" );
				if ( val is bool )
				{
					return (bool)val;
				}
				else
				{
					return false;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Bold" );
			}
		}
		#endregion //FontBold	

		#region FontItalic
		/// <summary>
		/// Gets/Sets the font italic setting for the calendar day body.
		/// </summary>
		/// <value>True if the calendar day body font is italic.</value>
		/// <seealso cref="DefaultCalendarContainer.DayStyle.Font.Italic"/>
		[DefaultValue( false )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_FontItalic" )]
		public bool FontItalic
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "DayStyle", "Font", "Italic" );
				if ( val is bool )
				{
					return (bool)val;
				}
				else
				{
					return false;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "DayStyle", "Font", "Italic" );
			}
		}
		#endregion //FontItalic	

		#region ForeColor
		/// <summary>
		/// Gets/Sets the foreground color for the calendar.
		/// </summary>
		/// <value>Foreground <see cref="Color"/> of the calendar.</value>
		/// <seealso cref="DefaultCalendarContainer.CalendarStyle.ForeColor"/>
		[DefaultValue( typeof( Color ), @"" )]
		[Editor( "Infragistics.Web.UI.Design.ColorUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
		[NotifyParentProperty( true )]
		[LocalizedDescription( "LD_WDG_WCP_P_ForeColor" )]
		public System.Drawing.Color ForeColor
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "CalendarStyle", "ForeColor" );
				if ( val is System.Drawing.Color )
				{
					return (System.Drawing.Color)val;
				}
				else
				{
					return System.Drawing.Color.Empty;
				}
			}
			set
			{
				this.SetEditorProp( value, "Layout", "CalendarStyle", "ForeColor" );
			}
		}
		#endregion //ForeColor	

		#region Culture
		/// <summary>
		/// Gets/Sets the System.Globalization.CultureInfo for this instance.
		/// </summary>
		/// <value><see cref="CultureInfo"/> specifying the date display format.</value>
		[NotifyParentProperty( true )]
		[Editor( typeof( System.Drawing.Design.UITypeEditor ), typeof( System.ComponentModel.CultureInfoConverter ) )]
		[LocalizedDescription( "LD_WDG_WCP_P_Culture" )]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				// Anything other than a CultureInfo stored here reads as null.
				object val = this.GetEditorProp("Layout", "Culture");
				if ( val is System.Globalization.CultureInfo )
				{
					return (System.Globalization.CultureInfo)val;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if ( value != null )
				{
					// A culture equal to the current thread's culture is stored as null, so it
					// follows whichever thread culture is in effect later instead of being fixed.
					if ( value.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
					{
						value = null;
					}
				}

				this.SetEditorProp( value, "Layout", "Culture" );
			}
		}

		#region ShouldSerializeCulture
		/// <summary>
		/// Determines whether the <b>Culture</b> property should be serialized.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable( EditorBrowsableState.Never ) ]
		protected bool ShouldSerializeCulture()
		{
			System.Globalization.CultureInfo ci = this.Culture;

			// Not serialized when null or equal to the thread culture. This repeats the setter's
			// rule because the thread culture may differ between the time of setting and the time
			// of serializing.
			if ( ci == null || ci.Equals( System.Threading.Thread.CurrentThread.CurrentCulture ) )
			{
				return false;
			}

			return true;
		}
		#endregion //ShouldSerializeCulture	

		#region ResetCulture
		/// <summary>
		/// Resets the <b>Culture</b> property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetCulture( )
		{
			// Storing null lets the editor fall back to the thread culture.
			this.SetEditorProp( null, "Layout", "Culture" );
		}
		#endregion //ResetCulture	
		#endregion //Culture	

		#region ShowNextPrevMonth
		/// <summary>
		/// Determines whether the arrows to go to the previous/next month appear.
		/// </summary>
		[DefaultValue(true)]		
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_ShowNextPrevMonth")]
		public bool ShowNextPrevMonth
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "ShowNextPrevMonth" );
				if ( val is bool )
				{
					return (bool)val;
				}
				else
				{
					// Reads as true when unset, matching DefaultValue(true); the same holds for
					// the other Show* properties.
					return true;
				}

			}
			set
			{
				this.SetEditorProp( value, "Layout", "ShowNextPrevMonth" );
			}

		}
		#endregion // ShowNextPrevMonth

		#region ShowTitle
		/// <summary>
		/// Determines whether the title appears.
		/// </summary>
		[DefaultValue(true)]		
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_ShowTitle")]
		public bool ShowTitle
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "ShowTitle" );
				if ( val is bool )
				{
					return (bool)val;
				}
				else
				{
					return true;
				}

			}
			set
			{
				this.SetEditorProp( value, "Layout", "ShowTitle" );
			}

		}
		#endregion // ShowTitle

		#region ShowMonthDropDown
		/// <summary>
		/// Determines whether the month dropdown appears.
		/// </summary>
		[DefaultValue(true)]		
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_ShowMonthDropDown")]
		public bool ShowMonthDropDown
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "ShowMonthDropDown" );
				if ( val is bool )
				{
					return (bool)val;
				}
				else
				{
					return true;
				}

			}
			set
			{
				this.SetEditorProp( value, "Layout", "ShowMonthDropDown" );
			}

		}
		#endregion // ShowMonthDropDown

		#region ShowYearDropDown
		/// <summary>
		/// Determines whether the year dropdown appears.
		/// </summary>
		[DefaultValue(true)]		
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_ShowYearDropDown")]
		public bool ShowYearDropDown
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "ShowYearDropDown" );
				if ( val is bool )
				{
					return (bool)val;
				}
				else
				{
					return true;
				}

			}
			set
			{
				this.SetEditorProp( value, "Layout", "ShowYearDropDown" );
			}

		}
		#endregion // ShowYearDropDown

		#region ShowFooter
		/// <summary>
		/// Determines whether the footer with the currently selected date appears.
		/// </summary>
		[DefaultValue(true)]		
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_ShowFooter")]
		public bool ShowFooter
		{
			get
			{
				object val = this.GetEditorProp( "Layout", "ShowFooter" );
				if ( val is bool )
				{
					return (bool)val;
				}
				else
				{
					return true;
				}

			}
			set
			{
				this.SetEditorProp( value, "Layout", "ShowFooter" );
			}

		}
		#endregion // ShowFooter

		#region Width
		/// <summary>
		/// Gets/Sets the width of the calendar.
		/// </summary>		
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]		
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_Width")]
		public new System.Web.UI.WebControls.Unit Width
		{
			get
			{
				// Width and Height sit at the root of the editor property path, not under Layout,
				// and hide the inherited members through 'new'.
				object val = this.GetEditorProp( "Width" );
				if ( val is System.Web.UI.WebControls.Unit )
				{
					return (System.Web.UI.WebControls.Unit)val;
				}
				else
				{
					return System.Web.UI.WebControls.Unit.Empty;
				}

			}
			set
			{
				this.SetEditorProp(value, "Width");
			}

		}
		#endregion // Width

		#region Height
		/// <summary>
		/// Gets/Sets the height of the calendar.
		/// </summary>		
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), "")]	
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_WDG_WCP_P_Height")]
		public new Unit Height
		{
			get
			{
				object val = this.GetEditorProp( "Height" );
				if ( val is System.Web.UI.WebControls.Unit )
				{
					return (System.Web.UI.WebControls.Unit)val;
				}
				else
				{
					return System.Web.UI.WebControls.Unit.Empty;
				}

			}
			set
			{
				this.SetEditorProp( value, "Height" );
			}

		}
		#endregion // Height
		#endregion //Private

		#endregion //Properties

		#endregion //Class Specific

	}
}
