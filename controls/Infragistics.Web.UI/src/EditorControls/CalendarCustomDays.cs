using System;
using System.Collections;
using System.Text;
using System.Globalization;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Represents the collection of <see cref="CalendarCustomDay"/> objects to be assigned to a calendar.
	/// </summary>
	public class CalendarCustomDays : CollectionBase
	{
		#region Class Members
		Infragistics.Web.UI.Framework.RunBot	_owner;
		string									_value;
		#endregion

		#region Constructors

		/// <summary>
		/// The collection is always empty at this point, so this loop does nothing; it only matters
		/// if items exist before the owner is set.
		/// </summary>
		internal CalendarCustomDays( Infragistics.Web.UI.Framework.RunBot owner ) {
			_owner		= owner;

			int			i = Count;

			while ( i-- > 0 ) {
				this[i].owner = this;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds an item to the collection and returns it.
		/// </summary>
		public CalendarCustomDay Add() {
			CalendarCustomDay	day = new CalendarCustomDay();
			day.owner = this;

			InnerList.Add(day);
			SaveProps();

			return day;
		}

		/// <summary>
		/// Adds a new CalendarCustomDay object to the collection.
		/// </summary>
		public void Add( CalendarCustomDay day ) {
			if ( day == null ) {
				return;
			}

			day.owner = this;
			InnerList.Add( day );
			SaveProps();
		}

		/// <summary>
		/// Performs additional custom processes after removing a CalendarCustomDay object from the collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value) {
			base.OnRemoveComplete (index, value);
			SaveProps();
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the collection.
		/// </summary>
		protected override void OnClearComplete() {
			base.OnClearComplete ();
			SaveProps();
		}

		/// <summary>
		/// Removes a specific CalendarCustomDay object from the collection.
		/// </summary>
		public void Remove( CalendarCustomDay day ) {
			day.owner = null;
			RemoveAt( InnerList.IndexOf(day) );
			SaveProps();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Returns the CalendarCustomDay at the specified index.
		/// </summary>
		[ LocalizedDescription("LD_CalendarCustomDays_Item") ]
		public CalendarCustomDay this[ int index ] {
			get									{ return (CalendarCustomDay)List[index]; }
			set									{ if ( value != null ) { value.owner = this; } List[index] = value; SaveProps(); }
		}

		#endregion

		#region Internal

		internal void SetValue( string prop ) {
			if ( prop == null || prop.Length == 0 ) {
				return;
			}

			_value = prop;

			InnerList.Clear();

			string[]				days = prop.Split(',');

			// A value of five characters or fewer (such as "0", written for an empty collection)
			// produces no days.
			if ( prop.Length > 5 ) {

				// Each day takes seven comma-separated fields: year, month, day, weekday, CSS
				// class, text, disabled. A field count that is not a multiple of seven makes the
				// last pass read past the array.
				for ( int i = 0; i < days.Length; i+=7 ) {

					CalendarCustomDay	cday = new CalendarCustomDay();

					cday.Year			= days[i].Length > 0 ? int.Parse( days[i]	, CultureInfo.InvariantCulture ) : 0;
					cday.Month			= days[i+1].Length > 0 ? int.Parse( days[i+1], CultureInfo.InvariantCulture ) : 0;
					cday.Day			= days[i+2].Length > 0 ? int.Parse( days[i+2], CultureInfo.InvariantCulture ) : 0;
					// An empty weekday field maps to 7, which is the value treated as "no
					// weekday".
					cday.DayOfWeek		= (CalendarDayOfWeek)( days[i+3].Length > 0 ? int.Parse( days[i+3], CultureInfo.InvariantCulture ) : 7 );
					cday.CssClass		= days[i+4];
					cday.Text			= days[i+5];
					// Any non-empty field counts as disabled; GetValue writes "1".
					cday.Disabled		= days[i+6].Length > 0;

					InnerList.Add( cday );
					// The owner is set only after the properties are assigned, so building the day
					// does not call SaveProps once per field.
					cday.owner			= this;
				}
			}
		}

		internal string GetValue() {
			// The cached text is reused until SaveProps clears it.
			if ( _value != null ) {
				return _value;
			}

			StringBuilder	sb = new StringBuilder();

			int				t = -1;
			int				k = Count;

			while ( ( t += 1 ) < k ) {

				CalendarCustomDay		day = this[t];

				// Separates records. With two days, "2024,5,1,,,," then "," then the next record's
				// seven fields.
				if ( sb.Length > 1 ) {
					sb.Append(',');
				}

				int			value;

				value = day.Year;
				// Year 0 and 1 are written as an empty field, matching the Year setter, which
				// stores 0 for anything below 2.
				if ( value > 1 ) {
					sb.Append( value.ToString(CultureInfo.InvariantCulture) );
				}
				sb.Append(',');

				value = day.Month;
				if ( value > 0 ) {
					sb.Append( value.ToString(CultureInfo.InvariantCulture) );
				}
				sb.Append(',');

				value = day.Day;
				if ( value > 0 ) {
					sb.Append( value.ToString(CultureInfo.InvariantCulture) );
				}
				sb.Append(',');

				value = (int)day.DayOfWeek;
				// Only real weekdays 0 to 6 are written; anything else leaves the field empty.
				if ( value >= 0 && value <= 6 ) {
					sb .Append( value.ToString(CultureInfo.InvariantCulture) );
				}
				sb.Append(',');

				string		str;

				str = day.CssClass;
				if ( str.Length > 0 ) {
					sb.Append(str);
				}
				sb.Append(',');

				str = day.Text;
				if ( str.Length > 0 ) {
					sb.Append(str);
				}
				sb.Append(',');

				if ( day.Disabled ) {
					sb.Append('1');
				}
			}
			// An empty collection is stored as "0", which SetValue ignores because it is too short
			// to hold a day.
			_value = t < 1 ? "0" : sb.ToString();

			return _value;
		}

		internal void SaveProps() {
			// Clears the cache so that GetValue rebuilds the text from the current items.
			_value = null;
			string		value = GetValue();

			if ( value != null ) {
				_owner.SetValue( "Z2", value );
			}
		}
		#endregion

		#region System.Object

		/// <summary>
		/// Returns a string representation of the object: '(Collection with data)' or an empty string.
		/// </summary>
		public override string ToString() {
			if ( Count == 0 ) {
				return string.Empty;
			}
			return SR.GetString("LD_HasData");
		}

		#endregion
	}
}
