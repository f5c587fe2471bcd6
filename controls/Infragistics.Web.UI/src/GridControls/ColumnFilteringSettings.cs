#region Using directives

using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Drawing.Design;
using Infragistics.Shared;
using Infragistics.Web.UI.GridControls.ComponentModel;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.EditorControls;
using System.Security.Permissions;
using Infragistics.Web.UI.LayoutControls.ComponentModel;
using Infragistics.Web.UI.GridControls.GroupBy;
#endregion //Using directives

namespace Infragistics.Web.UI.GridControls
{
    #region ColumnFilteringSettings Class

    /// <summary>
    /// Class that holds a collection of ColumnFilteringSetting objects.
    /// </summary>
    public class ColumnFilteringSettings : ColumnSettingCollection
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ColumnFilteringSettings() { }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="grid">
        /// <see cref="WebDataGrid">Webdatagrid</see> object being set.
        /// </param>
        public ColumnFilteringSettings(WebDataGrid grid)
            : base(grid)
        {
        }
        #endregion //Constructor

        #region Base Class Overrides

        #region CreateCollectionObject
        /// <summary>
        /// Creates and returns a new object based on its type.
        /// </summary>
        /// <param name="objectType">The type name of the object to be created.</param>
        /// <returns>A new object based on the specified type.</returns>
        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // The type name is ignored; every item created here is bound to this collection's
            // grid.
            return new ColumnFilteringSetting(this.Grid);
        }
        #endregion // CreateCollectionObject

        #endregion // Base Class Overrides

        #region Methods

        #region Public Methods

        #region Add
        /// <summary>
        /// Adds the specified column filter setting to the collection.
        /// </summary>
        /// <param name="item"><see cref="ColumnFilteringSetting"/> to add to the collection.</param>
        public void Add(ColumnFilteringSetting item)
        {
            // Unlike ColumnFilters.Add, this does not remove an existing setting for the same key,
            // so duplicates are possible.
            this.InternalAdd(item);

            if (((IStateManager)this).IsTrackingViewState)
                this.SetDirty();
        }
        #endregion //Add

        #region IndexOf
        /// <summary>
        /// Returns the index of the specified <see cref="ColumnFilteringSetting"/>
        /// </summary>
        /// <param name="item"><see cref="ColumnFilteringSetting"/> that is being located.</param>
        /// <returns>The zero-based index of the item if found in the collection</returns>
        public int IndexOf(ColumnFilteringSetting item)
        {
            return base.IndexOf(item);
        }
        #endregion //IndexOf

        #region GetFilterSettings
        /// <summary>
        /// Matches the given column key to the column setting object
        /// </summary>
        /// <param name="key">Columnkey.</param>
        /// <returns><see cref="ColumnFilteringSetting"/> object corresponds to the given column key.</returns>
        public ColumnFilteringSetting GetFilterSettings(string key)
        {
            foreach (ColumnFilteringSetting cfs in this.List)
            {
                // The match ignores case using the current culture, unlike ColumnFilters lookups,
                // which are ordinal. The first match wins.
                if (String.Equals(cfs.ColumnKey, key, StringComparison.CurrentCultureIgnoreCase))
                {
                    return cfs;
                }
            }
            return null;
        }
        #endregion //GetFilterSettings

        #region Insert
        /// <summary>
        /// Inserts a columnfiltersetting at the given sequence index in the collection.
        /// </summary>
        /// <param name="index">The index to insert the columnfiltersetting into.</param>
        /// <param name="item"><see cref="ColumnFilteringSetting"/> to insert to the collection</param>
        public void Insert(int index, ColumnFilteringSetting item)
        {
            base.InternalInsert(index, item);
        }
        #endregion //Insert

        /// <summary>
        /// Determines whether the specified item exists in the collection.
        /// </summary>
        /// <param name="item"><see cref="ColumnFilteringSetting"/> whose existence will be checked.</param>
        /// <returns>True if the column filter setting is in the collection, false if not.</returns>
        public bool Contains(ColumnFilteringSetting item)
        {
            return this.Contains((ColumnSetting)item);
        }

        #region Remove
        /// <summary>
        /// Removes the specified <see cref="ColumnFilteringSetting"/> from the index of the collection.
        /// </summary>
        /// <param name="item">ColumnFilteringSetting to remove.</param>
        public void Remove(ColumnFilteringSetting item)
        {
            base.InternalRemove(item);
        }
        #endregion //Remove

        #endregion Public Methods

        #endregion Methods

        #region Properties

        #region Public Properties
        #region Indexers

        /// <summary>
        /// Retrieves the corresponding <see cref="ColumnFilteringSetting"/> for the given column key.
        /// </summary>
        /// <value>ColumnFilteringSetting for the given column key</value>
        public ColumnFilteringSetting this[string columnKey]
        {
            // Lookup is left to the base indexer. An item of another setting type gives null.
            get { return base[columnKey] as ColumnFilteringSetting; }
        }
        /// <summary>
        /// Provides indexing support to access a column filter settings in the collection by index.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="ColumnFilteringSetting"/> being accessed.</param>
        /// <value>ColumnFilteringSetting for the given index.</value>
        public ColumnFilteringSetting this[int index]
        {
            get
            {
                return (ColumnFilteringSetting)this.List[index];
            }
            set { this.List[index] = value; }
        }

        #endregion Indexers
        #endregion Public Properties

        #endregion Properties
    }
    #endregion //ColumnFilteringSettings Class

}
