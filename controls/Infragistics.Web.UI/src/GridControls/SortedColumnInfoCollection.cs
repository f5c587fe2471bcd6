using System;
using System.Text;
using System.Collections;

using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents a collection of <see cref="SortedColumnInfo"/> items.
    /// </summary>
    public class SortedColumnInfoCollection : CollectionBase
    {
        private WebDataGrid _grid;

        /// <summary>
        /// Initializes a new instance of the SortedColumnInfoCollection class.
        /// </summary>
        public SortedColumnInfoCollection(WebDataGrid grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// Throws an error if the column is part of the grouped columns
        /// </summary>
        /// <param name="columnKey"></param>
        private void ValidateColumnNotGrouped(string columnKey)
        {
            if (IsColumnGrouped(columnKey))
            {
                throw new Exception(string.Format(SR.GetString("WHDG_GroupedSortedException"), columnKey));
            }
        }

        /// <summary>
        /// Determines whether a specific column key is part of the grouping conditions
        /// </summary>
        /// <param name="columnKey"></param>
        private bool IsColumnGrouped(string columnKey)
        {
            // We only support band level column grouping now
            if (_grid is ContainerGrid)
            {
                ContainerGrid containerGrid = _grid as ContainerGrid;
                if (containerGrid.Band != null &&
                    containerGrid.Band.GroupingSettings.EnableColumnGroupingResolved &&
                    containerGrid.Band.GroupingSettings.GroupedColumns[columnKey] != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adding here skips grouped and duplicate keys silently and never requests a rebind,
        /// unlike the public overloads, which throw on grouped columns and rebind.
        /// </summary>
        internal void Add(SortedColumnInfo item)
        {
            if (item != null && 
                !this.IsColumnGrouped(item.ColumnKey) &&
                !Contains(item.ColumnKey))
            {
                this.InnerList.Add(item);
            }
        }

        /// <summary>
        /// Adds a new column to sort by
        /// </summary>
        /// <param name="column">The column to sort by</param>
        /// <param name="sortDirection">The SortDirection direction</param>
        public void Add(GridField column, SortDirection sortDirection)
        {
            if (column != null)
            {
                // Throws before any change is made, so a grouped column never enters the list
                // through this path.
                this.ValidateColumnNotGrouped(column.Key);
                
                // A column already present only has its direction updated, so each key appears at
                // most once and keeps its position in the sort order.
                if (!Contains(column.Key))
                {
                    // Fields come from the column's owning grid rather than this collection's
                    // grid.
                    this.InnerList.Add(new SortedColumnInfo(column.OwnerCollection.Grid.Fields, column.IDPair, sortDirection));
                }
                else
                {
                    this[column.Key].SortDirection = sortDirection;
                }
                RequestGridToDataBinding();
            }
        }

        /// <summary>
        /// Adds a new column to sort by
        /// </summary>
		/// <param name="columnKey">A key of a <see cref="ControlDataField"/> in the <see cref="WebDataGrid.Fields"/> collection</param>
        /// <param name="sortDirection">The SortDirection direction</param>
        public void Add(string columnKey, SortDirection sortDirection)
        {
            // Null or empty keys are ignored without an exception or a rebind.
            if (String.IsNullOrEmpty(columnKey)) return;

            this.ValidateColumnNotGrouped(columnKey);
            
            if (!Contains(columnKey))
            {
                // Index -1 marks an ID built from a key alone; Column still resolves it by key.
                this.InnerList.Add(new SortedColumnInfo(_grid.Fields, new IDPair(new object[]{columnKey}, -1), sortDirection));
            }
            else
            {
                this[columnKey].SortDirection = sortDirection;
            }
            RequestGridToDataBinding();
        }

        /// <summary>
        /// Gets the index in the collection that the given item is stored at.
        /// </summary>
        /// <param name="item">The SortedColumnInfo item to search for</param>
        /// <returns>The index of the given item, or -1 if the item is not found</returns>
        public new int IndexOf(SortedColumnInfo item)
        {
            return InnerList.IndexOf(item);
        }

        /// <summary>
        /// Adds a given item to the collection at the specified index. This method is not valid for the OnDemand implementation.
        /// </summary>
        /// <param name="index">The index to add the item at</param>
        /// <param name="item">The item to add</param>
        public new void Insert(int index, SortedColumnInfo item)
        {
            if (item != null)
            {
                this.ValidateColumnNotGrouped(item.ColumnKey);
                // Insert checks grouping but not duplicates, so the same key can appear twice
                // here.
                this.InnerList.Insert(index, item);
                RequestGridToDataBinding();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection contains a given item.
        /// </summary>
        /// <param name="item">The SortedColumnInfo item to check for.</param>
        /// <returns>true if the collection contains the given item, false otherwise</returns>
        public new bool Contains(SortedColumnInfo item)
        {
            return InnerList.Contains(item);
        }

        /// <summary>
        /// Gets a value indicating whether the collection contains a given item.
        /// </summary>
        /// <param name="key">The key to check for.</param>
        /// <returns>true if the collection contains the given item, false otherwise</returns>
        public bool Contains(string key)
        {
            for (int i = 0; i < this.InnerList.Count; i++)
            {
                // Keys are compared with ordinal, case-sensitive string equality.
                if (((SortedColumnInfo)this.InnerList[i]).ColumnKey == key) return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a given item from the collection.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public void Remove(SortedColumnInfo item)
        {
            // The rebind is requested even when the item was not in the list.
            InnerList.Remove(item);
            RequestGridToDataBinding();
        }

        /// <summary>
        /// Called after the collection is cleared
        /// </summary>
        protected override void OnClear()
        {
            if ((_grid as ContainerGrid) != null)
            {
                // The current sort expression is kept before the list empties, so the old sort
                // stays available after clearing.
                _grid.Behaviors.Sorting.OldSortExpression = _grid.Behaviors.Sorting.Sort;
            }

            base.OnClear();
            RequestGridToDataBinding();
        }

        public SortedColumnInfo this[int index]
        {
            get
            {
                return (SortedColumnInfo)this.InnerList[index];
            }
            set 
            {
                this.InnerList[index] = value;
                RequestGridToDataBinding();
            }
        }

        public SortedColumnInfo this[string key]
        {
            get
            {
                for (int i = 0; i < this.InnerList.Count; i++)
                {
                    if (((SortedColumnInfo)this.InnerList[i]).ColumnKey == key)  return (SortedColumnInfo)this.InnerList[i];
                }
                return null;
            }
        }

        /// <summary>
        /// Every change to the sorted columns goes through here so the grid rebinds with the new
        /// order.
        /// </summary>
        private void RequestGridToDataBinding()
        {          
            ContainerGrid child = _grid as ContainerGrid;
            if (child != null)
            {
				// Once post data has been processed, the child grid's existing records must be
				// cleared too.
				if ( child.IsPostDataChangedProccessed)
				    child.RequireRecordsClear = true;
            }

            // With data view state on, a rebind is requested only after sorting's client state has
            // loaded, so restoring that state does not trigger one.
            if (!_grid.EnableDataViewState ||
                (_grid.EnableDataViewState && _grid.Behaviors.Sorting.IsClientStateLoaded)
                )
            {
                _grid.RequireDataBinding(true);
            }
        }
    }
}
