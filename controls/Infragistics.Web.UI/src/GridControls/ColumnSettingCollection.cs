using System;
using Infragistics.Web.UI.Framework;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Base class for collection of column settings.
    /// </summary>
    public abstract class ColumnSettingCollection : ObjectCollection
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of a ColumnSettingCollection collection.
        /// </summary>
        public ColumnSettingCollection(WebDataGrid grid)
            : base()
        {
            _grid = grid;
        }

        /// <summary>
        /// Initializes a new instance of a ColumnSettingCollection collection.
        /// </summary>
        public ColumnSettingCollection()
            : base()
        { }
        #endregion //Constructor

        #region Member Variables
        private WebDataGrid _grid;
        private IBand _band;
        #endregion //Member Variables

        #region Collection Implementation
        /// <summary>
        /// Adds a ColumnSetting a collection.
        /// </summary>
        public void Add(ColumnSetting columnSetting)
        {
            InternalAdd(columnSetting);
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
        public int IndexOf(ColumnSetting item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Inserts a new ColumnSetting at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the ColumnSetting</param>
        /// <param name="item">The ColumnSetting to insert in the collection.</param>
        public void Insert(int index, ColumnSetting item)
        {
            InternalInsert(index, item);
        }

        /// <summary>
        /// Checks if the ColumnSettingCollection contains the specified ColumnSetting.
        /// </summary>
        /// <param name="item">The ColumnSetting to check for.</param>
        /// <returns>True if the ColumnSetting is in the collection.</returns>
        public bool Contains(ColumnSetting item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Checks if the ColumnSettingCollection contains the ColumnSetting with the specified columnKey.
        /// </summary>
        /// <param name="key">The key of the ColumnSetting to check for.</param>
        /// <returns>True if the ColumnSetting is in the collection.</returns>
        public bool Contains(string key)
        {
            // Exact, case-sensitive comparison of column keys.
            foreach (ColumnSetting cs in this.List)
                if (cs.ColumnKey == key)
                    return true;

            return false;
        }

        /// <summary>
        /// Removes a specified ColumnSetting from the collection.
        /// </summary>
        /// <param name="item">The ColumnSetting to remove</param>
        public void Remove(ColumnSetting item)
        {
            InternalRemove(item);
        }

        /// <summary>
        /// Gets the ColumnSetting at the specified index.
        /// </summary>
        public ColumnSetting this[int index]
        {
            get { return (ColumnSetting)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Gets the ColumnSetting given a specific columnKey
        /// </summary>
        /// <returns>The ColumnSetting associated with the specified colukey.</returns>
        public ColumnSetting this[string columnKey]
        {
            get
            {

                // Returns the first match, or null when no setting has this key.
                foreach (ColumnSetting i in this.List)
                    if (i.ColumnKey == columnKey)
                        return i;


                return null;
            }
        }
        #endregion //Collection Implementation

        protected internal void AttachEventHandlers()
        {
            // Hooks every setting to its column's key changes, e.g. after the grid's columns are
            // rebuilt.
            foreach (ColumnSetting fci in this)
                fci.AttachEventHandlers();
        }

        protected internal void DetachEventHandlers()
        {
            foreach (ColumnSetting fci in this)
                fci.DetachEventHandlers();
        }

        #region Properties

        #region Grid

        /// <summary>
        /// Gets the Grid that this collection belongs to.
        /// </summary>
        protected internal WebDataGrid Grid
        {
            get
            {
                // A grid set explicitly wins over the owning control.
                if (_grid != null)
                    return _grid;

                return ControlMain as WebDataGrid;
            }
            set { _grid = value; }
        }
        #endregion //Grid

        #region Band

        /// <summary>
        /// Gets the Band that this collection belongs to.
        /// </summary>
        protected internal IBand Band
        {
            get { return _band; }
            set { _band = value; }
        }
        #endregion //Band

        #endregion //Properties
    }
}
