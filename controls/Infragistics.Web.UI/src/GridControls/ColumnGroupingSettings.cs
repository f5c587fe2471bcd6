using System;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents a collection of <see cref="ColumnGroupingSetting" /> objects.
    /// </summary>
    /// <seealso cref="ColumnGroupingSetting" />
    public class ColumnGroupingSettings : ColumnSettingCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGroupingSettings" /> class.
        /// </summary>
        public ColumnGroupingSettings()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnGroupingSettings"/> class.
        /// </summary>
        /// <param name="band">The band.</param>
        public ColumnGroupingSettings(IBand band)
        {
            // This binds the collection to its band. The parameterless constructor leaves Band
            // unset.
            this.Band = band;
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(ColumnGroupingSetting item)
        {
            // The collection is marked dirty only while tracking, so additions made after tracking
            // begins are saved in view state.
            this.InternalAdd(item);

            if (((System.Web.UI.IStateManager)this).IsTrackingViewState)
                this.SetDirty();
        }

        /// <summary>
        /// Searches for the specified item and returns the zero-based index of the first occurrence within the entire collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public int IndexOf(ColumnGroupingSetting item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Gets the column grouping setting.
        /// </summary>
        /// <param name="key">The key.</param>
        public ColumnGroupingSetting GetColumnGroupingSetting(string key)
        {
            // This is a linear scan. Keys compare case-insensitively under the current culture, so
            // "Name" and "NAME" find the same setting. It returns null when nothing matches,
            // including on an empty collection.
            foreach(ColumnGroupingSetting item in this.List)
            {
                if(string.Equals(item.ColumnKey, key, StringComparison.CurrentCultureIgnoreCase))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void Insert(Int32 index, ColumnGroupingSetting item)
        {
            this.InternalInsert(index, item);
        }

        /// <summary>
        /// Determines whether the collection contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool Contains(ColumnGroupingSetting item)
        {
            return base.Contains((ColumnSetting)item);
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Remove(ColumnGroupingSetting item)
        {
            this.InternalRemove(item);
        }

        /// <summary>
        /// Gets the <see cref="ColumnSetting"/> with the specified column key.
        /// </summary>
        /// <param name="columnKey">Key of the column.</param>
        public new ColumnGroupingSetting this[string columnKey]
        {
            get
            {
                // This returns null when the base lookup finds nothing or finds an item that is
                // not a ColumnGroupingSetting.
                return base[columnKey] as ColumnGroupingSetting;
            }
        }

        /// <summary>
        /// Gets the column grouping setting at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public new ColumnGroupingSetting this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if the list holds any other ColumnSetting
                // type.
                return (ColumnGroupingSetting) this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }

        /// <summary>
        /// Creates the collection object with the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>Infragistics.Web.UI.Framework.ICollectionObject</returns>
        protected internal override Infragistics.Web.UI.Framework.ICollectionObject CreateCollectionObject(string objectType)
        {
            // objectType is ignored, so every restored item is a ColumnGroupingSetting.
            return new ColumnGroupingSetting();
        }
    }
}
