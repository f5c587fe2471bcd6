/*
 * A grid cell belonging to an unbound column. Its value lives in the data view's UnboundValues
 * table, keyed by the row's IDPairString and then by the column Key. Reading the value looks it up
 * once and caches it. In design mode the read returns a placeholder, and when EnableDataViewState
 * is on and the table has no entry it returns the base value. Writing converts the value to the
 * column's Type and stores it in the cache and the table, and also in the data source record when
 * EnableDataViewState is on. ClearLocalValue empties the cache.
 */
using System;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	public class UnboundGridRecordItem : GridRecordItem
	{
		#region Member Variables
		private const string VALUE_PROP = "ur0";
		private object	_localValue;
		/// <summary>
		/// Records that the table lookup has already run, so a value that is really null does not
		/// trigger another lookup on every read.
		/// </summary>
		private bool	_searched;
		#endregion Member Variables

		#region Constructor
		public UnboundGridRecordItem(GridRecordItemCollection ownerCollection)
			: base (ownerCollection)
		{

		}
		#endregion Constructor

		#region Properties

		public UnboundField Column
		{
			get
			{
				// Found by this cell's Index in Grid.Fields. It is null if that field is not an
				// UnboundField.
				return Grid.Fields[Index] as UnboundField;
			}
		}

		/// <summary>
		/// Gets or sets the value of the GridRecordItem.
		/// </summary>
		public override object Value
		{
			get
			{
				if (_localValue == null && !_searched)
				{
					string rowKey = Row.IDPairString;
					string columnKey = Column.Key;
					Dictionary<string, object> unbound;
					// UnboundValues maps a row key to a dictionary of column keys and values. With
					// no data view, unbound stays null and the read goes to the fallbacks.
					unbound = Grid.GetDataView() == null ? null : (Dictionary<string, object>)Grid.GetDataView().UnboundValues[rowKey];
					if (unbound != null && unbound.ContainsKey(columnKey))
					{
						_localValue = unbound[columnKey];	
					}
					else
					{
						#region Design Time Support
						// The design-time and base-value returns skip the _searched flag, so the
						// lookup runs again on the next read.
						if (Grid != null && Grid.RunBot != null && Grid.RunBot.DesignMode == true)
						{
							return DesignTimeValue;
						}
						#endregion Design Time Support
						if (Grid != null && Grid.EnableDataViewState == true)
						{
							//Bug fix - For AutoGen'd Unbound Fields, data exists in the Grid's DataView but not in the CellValues dict
							// - the baseclass keeps track of this for us.
							return base.Value;

						}
					}
					// Set even when nothing was found, so the cell reads null until a value is set
					// or ClearLocalValue runs.
					_searched = true;
				}

				return _localValue;
			}
			set
			{
				//want to throw an exception
				object val;

				try
				{
					// Only an InvalidCastException is turned into an ArgumentException. Any other
					// exception from ChangeType passes through, and _localValue is then left
					// unchanged.
					val = Infragistics.Web.UI.Framework.Data.DataBot.ChangeType(value, Column.Type);
				}
				catch (InvalidCastException)
				{
					throw new ArgumentException(string.Format(SR.GetString("WDG_UnboundValueTypeMismatch", Column.Type.FullName, value, value.GetType().FullName)));
				}
				_localValue = val;
				string rowKey = Row.IDPairString;
				string columnKey = Column.Key;
				System.Collections.Hashtable dict;

				dict = Grid.GetDataView() == null ? null : Grid.GetDataView().UnboundValues;

				if (dict != null) 
				{
					// The row's dictionary is created on the first write to any unbound cell of
					// that row.
					if (!dict.ContainsKey(rowKey)) 
					{
						dict.Add(Row.IDPairString, new Dictionary<string, object>());
					}

					if (((Dictionary<string, object>)dict[rowKey]).ContainsKey(columnKey))
					{
						((Dictionary<string, object>)dict[rowKey])[columnKey] = val;
					}
					else
					{
						((Dictionary<string, object>)dict[rowKey]).Add(columnKey, val);
					}
				}

				if (Grid.EnableDataViewState)
				{
					
					// The data source record gets the value as it was passed in, while the cache
					// and the table hold the converted val.
					Record.DataSourceRecord.SetValue(columnKey, value);
				}
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// After this call the next read of Value repeats the table lookup.
		/// </summary>
		internal void ClearLocalValue() 
		{
			this._localValue = null;
			this._searched = false;
		}


		#region Design Time Support
		/// <summary>
		/// Returns a value to be shown by the designtime data
		/// </summary>
		protected virtual object DesignTimeValue
		{
			get
			{
				// A localized placeholder shown in place of real data at design time. Subclasses
				// can override it.
				return SR.GetString("WDG_LS_Unbound");
			}

		}

		#endregion Design Time Support

		#endregion Methods
	}
}
