using System;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Encapsulate the definition of single-key hot keys that will work with a hierarchical date picker.
	/// </summary>
    public class CalendarHotKeys
	{
		#region Class Members

		/// <summary>
		/// These keys name the hot-key values in the owner's state and must match what the client
		/// script reads.
		/// </summary>
		const string		OpenListOfMonthsID					= "HK0";
		const string		OpenListOfYearsID					= "HK1";
		const string		OpenListOfYearGroupsID				= "HK2";
		const string		NextRangeID							= "HK3";
		const string		PreviousRangeID						= "HK4";
		const string		OpenNextListID						= "HK5";
		const string		OpenPreviousListID					= "HK6";
		const string		SelectTodayID						= "HK7";
		const string		ShowTodayID							= "HK8";

		/// <summary>
		/// These defaults must stay the same as the DefaultValue attributes and the checks in
		/// IsEmpty, or the designer will persist values that are unchanged.
		/// </summary>
		const string		OpenNextListDef						= "Ctrl+UpArrow";
		const string		OpenPreviousListDef					= "Ctrl+DownArrow";
		const string		NextRangeDef						= "Ctrl+RightArrow";
		const string		PreviousRangeDef					= "Ctrl+LeftArrow";
		const string		SelectTodayDef						= "Ctrl+Home";

		Infragistics.Web.UI.Framework.RunBot		_owner;

		#endregion

		#region Constructors

		internal CalendarHotKeys( Infragistics.Web.UI.Framework.RunBot owner ) {
			_owner				= owner;	
		}

		#endregion

		#region Methods

		/// <summary>
		/// Resets the class members to their default values.
		/// </summary>
		public void Reset() {
			// Without an owner there is no place to store values, and the getters already return
			// the defaults.
			if ( _owner == null ) {
				return;
			}

			// Assigning an empty string stores it explicitly, instead of removing the key from the
			// owner's state.
			OpenListOfYearGroups	= string.Empty;
			OpenListOfMonths		= string.Empty;
			OpenListOfYears			= string.Empty;
			ShowToday				= string.Empty;
			OpenNextList			= OpenNextListDef;
			OpenPreviousList		= OpenPreviousListDef;
			NextRange				= NextRangeDef;
			PreviousRange			= PreviousRangeDef;
			SelectToday				= SelectTodayDef;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the single-keystroke combination used to open the list of months.
		/// </summary>
		[ LocalizedDescription("LD_CalendarHotKeys_P_OpenListOfMonths")]
		[ System.ComponentModel.DefaultValue("")]
		[ System.ComponentModel.NotifyParentProperty( true )]
		public string		OpenListOfMonths {
			get								{ return GetValue( OpenListOfMonthsID, string.Empty );	}
			set								{ SetValue( OpenListOfMonthsID, value );				}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to open the list of years.
		/// </summary>
		[ System.ComponentModel.DefaultValue("")]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_OpenListOfYears")]
		public string		OpenListOfYears {
			get								{ return GetValue( OpenListOfYearsID, string.Empty );	}
			set								{ SetValue( OpenListOfYearsID, value );					}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to open a list of year groups.
		/// </summary>
		[ System.ComponentModel.DefaultValue("")]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_OpenListOfYearGroups")]
		public string		OpenListOfYearGroups {
			get								{ return GetValue( OpenListOfYearGroupsID, string.Empty );		}
			set								{ SetValue( OpenListOfYearGroupsID, value );					}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to open the next list, whatever that may be..
		/// </summary>
		[ System.ComponentModel.DefaultValue(OpenNextListDef)]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_OpenNextList")]
		public string		OpenNextList {
			get								{ return GetValue( OpenNextListID, OpenNextListDef );			}
			set								{ SetValue( OpenNextListID, value );							}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to open the preceding list, whatever that may be.
		/// </summary>
		[ System.ComponentModel.DefaultValue(OpenPreviousListDef)]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_OpenPreviousList")]
		public string		OpenPreviousList {
			get								{ return GetValue( OpenPreviousListID, OpenPreviousListDef );	}
			set								{ SetValue( OpenPreviousListID, value );						}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to forward to the next visible range.
		/// </summary>
		[ System.ComponentModel.DefaultValue(NextRangeDef)]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_NextRange")]
		public string		NextRange {
			get								{ return GetValue( NextRangeID, NextRangeDef );					}
			set								{ SetValue( NextRangeID, value );								}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to return to the preceding range.
		/// </summary>
		[ System.ComponentModel.DefaultValue(PreviousRangeDef)]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_PreviousRange")]
		public string		PreviousRange {
			get								{ return GetValue( PreviousRangeID, PreviousRangeDef );					}
			set								{ SetValue( PreviousRangeID, value );									}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to select the current day.
		/// </summary>
		[ System.ComponentModel.DefaultValue(SelectTodayDef)]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_SelectToday")]
		public string		SelectToday {
			get								{ return GetValue( SelectTodayID, SelectTodayDef );				}
			set								{ SetValue( SelectTodayID, value );								}
		}

		/// <summary>
		/// Returns or sets the single-keystroke combination used to show the current day.
		/// </summary>
		[ System.ComponentModel.DefaultValue("")]
		[ System.ComponentModel.NotifyParentProperty( true )]
		[ LocalizedDescription("LD_CalendarHotKeys_P_ShowToday")]
		public string		ShowToday {
			get								{ return GetValue( ShowTodayID, string.Empty );		}
			set								{ SetValue( ShowTodayID, value );					}
		}

		/// <summary>
		/// Returns true if no property values have been assigned.
		/// </summary>
		[ System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden) ]
		[ System.ComponentModel.Browsable(false) ]
		public bool			IsEmpty {
			// A detached instance always reports empty, whatever the defaults are.
			get								{	if ( _owner == null )	{ 
												 		return true;
												 }
												 return 
			OpenListOfYearGroups.Length == 0 &&
			OpenListOfMonths.Length == 0 &&
			OpenListOfYears.Length == 0 &&
			ShowToday.Length == 0 &&
			OpenNextList.Equals(OpenNextListDef) &&
			OpenPreviousList.Equals(OpenPreviousListDef) &&
			NextRange.Equals(NextRangeDef) &&
			PreviousRange.Equals(PreviousRangeDef) &&
			SelectToday.Equals(SelectTodayDef);
			}
		}
		#endregion

		#region System.Object
		/// <summary>
		/// Returns a string representation of the object: '(The schema holds data)' or an empty string.
		/// </summary>
		public override string ToString() {
			if ( IsEmpty ) {
				return string.Empty;
			}
			return SR.GetString("LD_HasData");
		}
		#endregion

		#region Internal

		internal string GetValue( string id, string def ) {
			if ( _owner != null ) {
				// The owner supplies def when the key is absent.
				return _owner.GetValue( id , def );
			}
			return def;
		}

		internal void SetValue( string id, string val ) {
			// Without an owner, assignments are silently dropped.
			if ( _owner != null ) {
				_owner.SetValue( id, val );
			}
		}
		#endregion
	}
}
