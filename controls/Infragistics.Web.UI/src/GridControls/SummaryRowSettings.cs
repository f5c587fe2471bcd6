using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.GridControls
{
	#region SummaryRowSettings Class
	/// <summary>
	/// Maintains a list of <see cref="SummaryRowSetting"/> objects
	/// </summary>
	public class SummaryRowSettings: ColumnSettingCollection
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public SummaryRowSettings() { }

		/// <summary>
		/// Initializes an instance of a <see cref="SummaryRowSettings"/>
		/// </summary>
		/// <param name="grid"></param>
		public SummaryRowSettings(WebDataGrid grid) : base(grid) { }
		#endregion // Constructors

		#region Public Methods
		/// <summary>
		/// Adds the specified item to this collection
		/// </summary>
		/// <param name="item"></param>
		public void Add(SummaryRowSetting item)
		{
			// Marked dirty only while tracking; additions before tracking are assumed to come from
			// markup.
			InternalAdd(item);
			if (((IStateManager)this).IsTrackingViewState)
				SetDirty();
		}

		/// <summary>
		/// Provides typesafe version of the IndexOf method
		/// </summary>
		/// <param name="item"></param>
		public int IndexOf(SummaryRowSetting item)
		{
			return base.IndexOf(item);
		}

		/// <summary>
		/// Returns the summary row setting for a given column key
		/// </summary>
		/// <param name="key"></param>
		public SummaryRowSetting GetSummaryRowSetting(string key)
		{
			// Linear scan with culture-aware, case-insensitive matching; the first match wins, so
			// a duplicate column key hides later entries. Returns null when nothing matches.
			foreach (SummaryRowSetting item in this.List)
			{
				if (String.Equals(item.ColumnKey, key, StringComparison.CurrentCultureIgnoreCase))
					return item;
			}
			return null;
		}

		/// <summary>
		/// Provides wrapper 
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		public void Insert(int index, SummaryRowSetting item)
		{
			// Unlike Add, this does not mark the collection dirty.
			base.InternalInsert(index, item);
		}

		/// <summary>
		/// Provides typesafe wrapper to the contains method
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Contains(SummaryRowSetting item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Provides wrapper to <see cref="ObjectCollection.InternalRemove"/>
		/// </summary>
		/// <param name="item"></param>
		public void Remove(SummaryRowSetting item)
		{
			InternalRemove(item);
		}
		#endregion //Public Methods

		#region Indexers
		/// <summary>
		/// Returns the item for the specified column key
		/// </summary>
		/// <param name="columnKey"></param>
		public new SummaryRowSetting this[string columnKey]
		{
			// Returns null rather than throwing if the item found is not a SummaryRowSetting.
			get { return base[columnKey] as SummaryRowSetting; }
		}

		/// <summary>
		/// Returns or sets the item from the list
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public new SummaryRowSetting this[int index]
		{
			get { return (SummaryRowSetting)this.List[index]; }
			// Replaces the slot directly, bypassing InternalAdd and the add notification.
			set { this.List[index] = value; }
		}
		#endregion //Indexers

		#region CreateCollectionObject
		/// <summary>
		/// Return a new summary row setting
		/// </summary>
		/// <param name="objectType"></param>
		internal protected override ICollectionObject CreateCollectionObject(string objectType)
		{
			// The object type is ignored; every loaded item is bound to this collection's grid.
			return new SummaryRowSetting(Grid);
		} 
		#endregion //CreateCollectionObject
	}
	#endregion // SummaryRowSettings Class
}
