#region Using directives

using System;
using System.Collections.Generic;
using Infragistics.Web.UI.Framework;
using Infragistics.Shared;
using System.Web.UI.WebControls;
using System.Web.UI;
using Infragistics.Web.UI.GridControls.ComponentModel;
using Infragistics.Web.UI.EditorControls;
using System.Resources;
using System.Xml.Serialization;
using Infragistics.Web.UI.LayoutControls.ComponentModel;
using Infragistics.Web.UI.GridControls.GroupBy;

#endregion //Using directives

namespace Infragistics.Web.UI.GridControls
{
    #region ColumnFilters Class

    /// <summary>
    /// Collection of <see cref="ColumnFilter"/> to apply to fields for the data view.
    /// </summary>
    public class ColumnFilters : Infragistics.Web.UI.Framework.ObjectCollection
    {
        #region Member Variables

        /// <summary>
        /// Band is only stored here; nothing in this class reads it.
        /// </summary>
        IBand _band;
        WebDataGrid _grid;

        #endregion //Member Variables

        #region Constructor
        /// <summary>
        /// Creates an instance of ColumnFilters.
        /// </summary>
        /// <param name="grid">the associated WebDataGrid</param>
        public ColumnFilters(WebDataGrid grid)
        {
            // New filters made by this collection, including those rebuilt from state, are bound
            // to this grid.
            this._grid = grid;
        }

        #endregion // Constructor

        #region Base Class Overrides

        #region CreateCollectionObject
        /// <summary>
        /// Creates and returns a new object based on its type.
        /// </summary>
        /// <param name="objectType">The type name of the object to be created.</param>
        /// <returns>A new object based on the specified type.</returns>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // The type name is ignored; every item created here is a ColumnFilter.
            return new ColumnFilter(_grid);
        }
        #endregion // CreateCollectionObject

        #endregion // Base Class Overrides

        #region Methods

        #region Public Methods

        /// <summary>
        /// Adds the specified column filter to the collection.
        /// </summary>
        /// <param name="item"><see cref="ColumnFilter"/> that is being added.</param>
        public void Add(ColumnFilter item)
        {
            // At most one filter is kept per column key. An existing filter with the same key is
            // removed before the new one is added.
            this.DeleteColumnFilterIfExists(item);

            this.InternalAdd(item);

            // Once tracking has started, the whole collection is marked dirty so that the change
            // in membership is saved.
            if (((IStateManager)this).IsTrackingViewState)
                this.SetDirty();
        }

        /// <summary>
        /// Returns the index of the specified <see cref="ColumnFilter"/>
        /// </summary>
        /// <param name="item"><see cref="ColumnFilter"/> that is being located.</param>
        /// <returns>The zero-based index of the item if found in the collection</returns>
        public int IndexOf(ColumnFilter item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Searches through column filters collection by column key and returns column filter on succesful match. Returns null, if not found.
        /// </summary>
        /// <param name="key">Column key of <see cref="ColumnFilter"/>.</param>
        /// <returns><see cref="ColumnFilter"/> with column key being searched on.</returns>
        public ColumnFilter GetFilter(string key)
        {
            // The match is ordinal and case-sensitive, unlike GetFilterSettings. It returns the
            // first match, or null.
            foreach (ColumnFilter cf in this.List)
            {
                if (String.Equals(cf.ColumnKey, key))
                    return cf;
            }
            return null;
        }

        /// <summary>
        /// Inserts a column filter at the given sequence index in the collection.
        /// </summary>
        /// <param name="index">The index to insert the column filter into.</param>
        /// <param name="item"><see cref="ColumnFilter"/> that is being inserted.</param>
        public void Insert(int index, ColumnFilter item)
        {
            // An existing filter with the same key is removed first, which can shift index down by
            // one when that filter sat before it.
            this.DeleteColumnFilterIfExists(item);
            // Unlike Add, this does not mark the collection dirty.
            base.InternalInsert(index, item);
        }

        /// <summary>
        /// Determines whether the specified item exists in the collection.
        /// </summary>
        /// <param name="item"><see cref="ColumnFilter"/> that is being checked if in collection.</param>
        /// <returns>True if the column filter is in the collection, false if not.</returns>
        public bool Contains(ColumnFilter item)
        {
            return this.Contains((ICollectionObject)item);
        }
        /// <summary>
        /// Determines whether the specified item exists in the collection.
        /// </summary>
        /// <param name="key">Columnkey  that is being checked if in collection.</param>
        /// <returns>True if the column filter with the specified key is in the collection, false if not.</returns>
        public bool Contains(string key)
        {
            // This compares the key only. ColumnFilter's key setter uses it to reject duplicate
            // keys.
            foreach (ColumnFilter cf in this.List)
            {
                if (String.Equals(cf.ColumnKey, key))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Removes the specified <see cref="ColumnFilter"/> from the collection.
        /// </summary>
        /// <param name="item">Column filter that is being removed.</param>
        public void Remove(ColumnFilter item)
        {
            base.InternalRemove(item);
        }

        #endregion // Public Methods

        #region Private Methods

        #region DeleteColumnFilterIfExists [Private]
        /// <summary>
        /// Removes the column filter if exists.
        /// </summary>
        /// <param name="item">Selected column.</param>
        private void DeleteColumnFilterIfExists(ColumnFilter item)
        {
            // Matching is by key, so passing an item that is already in the collection removes
            // that same item before it is added back.
            ColumnFilter cf = this.GetFilter(item.ColumnKey);
            if (cf != null)
            {
                this.Remove(cf);
            }
        }

        #endregion // DeleteColumnFilterIfExists

        #endregion // Private Methods

        #endregion // Methods

        #region Properties

        #region Public Properties
        #region Indexers

        /// <summary>
        /// Provides indexing support to access a column filter in the collection by index.
        /// </summary>
        [LocalizedDescription("LD_CF_P_Item")]
        public ColumnFilter this[int index]
        {
            get { return (ColumnFilter)this.List[index]; }
            // This setter writes straight to List: it skips the duplicate-key removal and the
            // owner hook that Add applies.
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Provides indexing support to access a column filter in the collection by column key.
        /// </summary>
        [LocalizedDescription("LD_CF_P_ColumnKey")]
        public ColumnFilter this[string columnKey]
        {
            get { return this.GetFilter(columnKey); }
        }

        #endregion // Indexers
        #endregion // Public Properties

        #region Internal Properties
        #region Grid

        /// <summary>
        /// The associated WebDataGrid
        /// </summary>
        protected internal WebDataGrid Grid
        {
            get { return _grid; }
            set { this._grid = value; }
        }
        #endregion // Grid

        #region Band

        /// <summary>
        /// The owner/parent band
        /// </summary>
        protected internal IBand Band
        {
            get { return _band; }
            set
            {
                _band = value;
            }
        }
        #endregion // Band
        #endregion Internal Properties

        #endregion // Properties
    }
    #endregion //ColumnFilters Class

}
