using System;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.LayoutControls;
using System.Collections.Generic;
namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents collection of column settings, that specify if a column will be fixed.
    /// </summary>
    public class ColumnFixingSettings : ColumnSettingCollection
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of a ColumnFixingSettings collection.
        /// </summary>
        public ColumnFixingSettings()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of a ColumnFixingSettings collection.
        /// </summary>
        public ColumnFixingSettings(WebDataGrid grid)
            : base(grid)
        {
        }
        #endregion //Constructor
        #region CreateCollectionObject

        /// <summary>
        /// Every restored item is a ColumnFixingSetting bound to this grid, whatever objectType
        /// names.
        /// </summary>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            return new ColumnFixingSetting(Grid);
        }

        #endregion //CreateCollectionObject

        #region Collection Implementation
        /// <summary>
        /// Adds a ColumnSetting a collection.
        /// </summary>
        public void Add(ColumnFixingSetting item)
        {
            InternalAdd(item);
            // While tracking, the whole collection is marked dirty so the new item is saved in
            // ViewState.
            if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
            {
                SetDirty();
            }
        }

        /// <summary>
        /// Gets the index of the specified ColumnSetting
        /// </summary>
        /// <param name="item">The specified ColumnSetting for which to retrieve the index.</param>
        /// <returns>The integer index of the specified ColumSEtting.</returns>
        public int IndexOf(ColumnFixingSetting item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Gets the ColumnSetting given a specific columnKey
        /// </summary>
        /// <returns>The ColumnSetting associated with the specified colukey.</returns>
        public ColumnFixingSetting GetColumnFixingSetting(string key)
        {
            // Unlike the indexer, this lookup ignores case using the current culture; returns null
            // when no key matches.
            foreach (ColumnFixingSetting i in this.List)
                if (String.Equals(i.ColumnKey, key, StringComparison.CurrentCultureIgnoreCase))
                    return i;


            return null;
        }

        /// <summary>
        /// Inserts a new ColumnSetting at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the ColumnSetting</param>
        /// <param name="item">The ColumnSetting to insert in the collection.</param>
        public void Insert(int index, ColumnFixingSetting item)
        {
            InternalInsert(index, item);
        }

        /// <summary>
        /// Checks if the ColumnSettingCollection contains the specified ColumnSetting.
        /// </summary>
        /// <param name="item">The ColumnSetting to check for.</param>
        /// <returns>True if the ColumnSetting is in the collection.</returns>
        public bool Contains(ColumnFixingSetting item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Removes a specified ColumnSetting from the collection.
        /// </summary>
        /// <param name="item">The ColumnSetting to remove</param>
        public void Remove(ColumnFixingSetting item)
        {
            InternalRemove(item);
        }

        /// <summary>
        /// Gets the ColumnSetting with the specified column key.
        /// </summary>
        public new ColumnFixingSetting this[string columnKey]
        {
            get
            {

                // Exact key match; yields null when the key is absent or the item is another
                // setting type.
                return base[columnKey] as ColumnFixingSetting;
            }
        }

        /// <summary>
        /// Gets the ColumnSetting given a specific index
        /// </summary>
        /// <returns>The ColumnSetting at the specified index.</returns>
        public new ColumnFixingSetting this[int index]
        {
            get { return (ColumnFixingSetting)List[index]; }
            set { List[index] = value; }
        }
        #endregion
    }
}
