using System;
using System.ComponentModel;
using System.Text;
using System.Globalization;
using Infragistics.Web.UI.IGFrameworkLibrary;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Represents an entry in the collection of custom days included in a calendar.
	/// </summary>
	public class CalendarCustomDay
	{
		#region Class Members
		internal CalendarCustomDays		owner;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CalendarCustomDay class.
		/// </summary>
		public CalendarCustomDay() {
		}

		/// <summary>
		/// Initializes a new instance of the CalendarCustomDay class with the specified date .
		/// </summary>
		public CalendarCustomDay( DateTime date ) {
			// The weekday is left as None, so this entry matches by date alone.
			_day	= date.Day;
			_month	= date.Month;
			_year	= date.Year;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns or sets the CSS class name for the day.
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDay_CssClass")]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string		CssClass {
			get										{ return _css;							}
			set										{ _css		= value == null ? 
															"" : 
															value.Trim().Replace("\"","").Replace(",",""); 
													  // Each property change re-serializes the whole
													  // collection into the owner's state.
													  if ( owner != null ) {
														  owner.SaveProps();
													  }
													}
		}

		/// <summary>
		/// Returns or sets the text (displayed in the tool tip of the day, if given).
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDay_Text")]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string		Text {
			get										{ return _text;							}
			set										{ _text		= value == null ? 
														"" : 
														value.Trim().Replace( "\"", "&quot;" ).Replace(",", "&coma;"); 
													  if ( owner != null ) {
														  owner.SaveProps();
													  }
													}
		}

		/// <summary>
		/// Returns or sets whether the day is disabled.
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDay_Disabled")]
		[DefaultValue(false)]
		[NotifyParentProperty( true )]
		public bool			Disabled {
			get										{ return _disabled;						}
			set										{ _disabled	= value;
													  if ( owner != null ) {
														  owner.SaveProps();
													  }
													}
		}

		/// <summary>
		/// Returns or sets the year.
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDay_Year")]
		[DefaultValue(0)]
		[NotifyParentProperty( true )]
		public int			Year {
			get										{ return _year;							}
			// Values outside 2 to 9999 become 0, meaning any year. Year 1 is therefore also stored
			// as 0.
			set										{ _year		= value < 2 || value > 9999 ?
														0 :
														value;
													  if ( owner != null ) {
														  owner.SaveProps();
													  }
													}
		}

		/// <summary>
		/// Returns or sets the month.
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDay_Month")]
		[DefaultValue(0)]
		[NotifyParentProperty( true )]
		public int			Month {
			get										{ return _month;						}
			// Out-of-range months become 0, meaning any month; ToString relies on 1 to 12 to index
			// MonthNames.
			set										{ _month	= value < 1 || value > 12 ?
														0 :
														value;
													  if ( owner != null ) {
														  owner.SaveProps();
													  }
													}
		}

		/// <summary>
		/// Returns or sets the day.
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDay_Day")]
		[DefaultValue(0)]
		[NotifyParentProperty( true )]
		public int			Day {
			get										{ return _day;							}
			// The range check does not depend on the month, so 31 is kept for every month.
			set										{ _day	= value < 1 || value > 31 ?
														0 :
														value;
													  if ( owner != null ) {
														  owner.SaveProps();
													  }
													}
		}

		/// <summary>
		/// Returns or sets the weekday.
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDay_DayOfWeek")]
		[DefaultValue(CalendarDayOfWeek.None)]
		[NotifyParentProperty( true )]
		public CalendarDayOfWeek DayOfWeek {
			get										{ return _dow;							}
			// No range check is made here; ToString indexes DayNames with this value unless it is
			// None.
			set										{ _dow		= value;
													  if ( owner != null ) {
														  owner.SaveProps();
													  }
													}
		}

		/// <summary>
		/// Returns true if no properties are specified for this object (used by the designer experience).
		/// </summary>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool			IsEmpty {
			get										{ return _day == 0 
														&& _month == 0 
														&& _year == 0 
														&& _dow == CalendarDayOfWeek.None
														&& !_disabled
														&& _css.Length == 0
														&& _text.Length == 0;
													}
		}

		#endregion

		#region Private Vars
			private int					_year;
			private int					_month;
			private int					_day;
			private bool				_disabled;
			private CalendarDayOfWeek	_dow			= CalendarDayOfWeek.None;
			private string				_css			= string.Empty;
			private string				_text			= string.Empty;
		#endregion

		#region System.Object

		/// <summary>
		/// Returns a string representation of the object: A friendly description of what the day holds (depends on what properties are set).
		/// </summary>
		public override string ToString() {
			if ( IsEmpty ) {
				return string.Empty;
			}

			StringBuilder	sb			= new StringBuilder();

			if ( Year > 1 ) {
				sb.Append( Year );
			}

			if ( Month > 0 ) {
				if ( sb.Length > 0 ) {
					sb.Append(", ");
				}
				sb.Append( CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[ Month - 1 ] );
			}

			if ( Day > 0 ) {
				if ( sb.Length > 0 ) {
					sb.Append(", ");
				}
				sb.Append( Day );
			}

			if ( DayOfWeek != CalendarDayOfWeek.None ) {
				if ( sb.Length > 0 ) {
					sb.Append(", ");
				}
				// This assumes the enum values 0 to 6 line up with DayNames, Sunday first.
				sb.Append( CultureInfo.CurrentCulture.DateTimeFormat.DayNames[ (int)DayOfWeek ] );
			}

			// Reached when only the CSS class, text or disabled flag is set, so the entry applies
			// to every day.
			if ( sb.Length == 0 ) {
				sb.Append( SR.GetString("LS_CalendarCustomDay_AllDays") );
			}
			return sb.ToString();
		}

		#endregion
	}
}
