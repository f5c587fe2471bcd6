using System;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Collection of per-column move settings for the grid.
    /// </summary>
    public class ColumnMoveSettings : ColumnSettingCollection
    {
        #region Constructor
        public ColumnMoveSettings(WebDataGrid grid)
            : base(grid)
        {
        }
        public ColumnMoveSettings()
            : base()
        { 
        }
        #endregion //Constructor

        #region CreateCollectionObject

        /// <summary>
        /// Every restored item is a ColumnMoveSetting bound to this grid.
        /// </summary>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            return new ColumnMoveSetting(Grid);
        }

        #endregion //CreateCollectionObject

        #region Collection Implementation

        /// <summary>
        /// Adds a ColumnSetting a collection.
        /// </summary>
        public void Add(ColumnMoveSetting ColumnMoveSetting)
        {
            InternalAdd(ColumnMoveSetting);
            // Marks the collection dirty while tracking so the addition survives a postback.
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
        public int IndexOf(ColumnMoveSetting item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Inserts a new ColumnSetting at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the ColumnSetting</param>
        /// <param name="item">The ColumnSetting to insert in the collection.</param>
        public void Insert(int index, ColumnMoveSetting item)
        {
            InternalInsert(index, item);
        }

        /// <summary>
        /// Checks if the ColumnSettingCollection contains the specified ColumnSetting.
        /// </summary>
        /// <param name="item">The ColumnSetting to check for.</param>
        /// <returns>True if the ColumnSetting is in the collection.</returns>
        public bool Contains(ColumnMoveSetting item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Removes a specified ColumnSetting from the collection.
        /// </summary>
        /// <param name="item">The ColumnSetting to remove</param>
        public void Remove(ColumnMoveSetting item)
        {
            InternalRemove(item);
        }

        /// <summary>
        /// Gets the ColumnSetting at the specified index.
        /// </summary>
        public new ColumnMoveSetting this[int index]
        {
            get { return (ColumnMoveSetting)List[index]; }
            set { List[index] = value; }
        }
        /// <summary>
        /// Gets the ColumnSetting at the specified columnKey.
        /// </summary>
        public new ColumnMoveSetting this[string columnKey]
        {

            get
            {

                // Exact, case-sensitive match; null when no setting has this key.
                return base[columnKey] as ColumnMoveSetting;
            }
        }

        #endregion //Collection Implementation
    }
}
