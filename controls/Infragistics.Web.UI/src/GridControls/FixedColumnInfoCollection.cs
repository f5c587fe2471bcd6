using Infragistics.Web.UI.Framework;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A collection of FixedColumnInfo objects.
	/// </summary>
    public class FixedColumnInfoCollection : System.Collections.CollectionBase
	{
        private WebDataGrid _grid;
        /// <summary>
        /// Number of left and right fixed entries; every add and remove must keep these in step
        /// with InnerList.
        /// </summary>
        private int _leftFixed;
        private int _rightFixed;


		/// <summary>
        /// Initializes a new instance of the FixedColumnInfoCollection class.
		/// </summary>
        public FixedColumnInfoCollection(WebDataGrid grid)
		{
            _grid = grid;
        }

        public int LeftFixedCount
        {
            get { return _leftFixed; }
        }

        public int RightFixedCount
        {
            get { return _rightFixed; }
        }

        //Used internally to simulate adding in the *same* order as they were when the ViewState was saved
        internal void ReAdd(FixedColumnInfo item)
        {
            // Fields must exist before the item's side or column can be resolved.
            if (this.Grid.Fields.Count == 0)
                this.Grid.EnsureDataBoundInternal();

            item.Grid = Grid;
            // Counts the item by side but leaves VisibleIndex alone, since the restored columns
            // already hold their positions.
            if (item.FixLocation == FixLocation.Left)
                _leftFixed++;
            else
                _rightFixed++;

            InnerList.Add(item);
        }

        /// <summary>
        /// Adds a FixedColumnInfo to the collection.
        /// </summary>
        public void Add(FixedColumnInfo item)
		{
            // Null items and keys already present are ignored, so each column appears at most
            // once.
            if (item == null || this.Contains(item.ColumnKey))
                return;

            item.Grid = Grid;

            // Binds first so item.Column can find the field when VisibleIndex is set below.
            if (Grid.Fields.Count == 0)
                Grid.EnsureDataBoundInternal();

            ColumnFixing f = this.Grid.Behaviors.ColumnFixing;
            if ( f == null )
                return;

            // A column whose setting turns fixing off is silently skipped and not counted.
            if (f.ColumnSettings.Contains(item.ColumnKey) && !f.ColumnSettings[item.ColumnKey].EnableFixing)
                return;

            if (item.FixLocation == FixLocation.Left)
            {
                // Left columns are packed from index 0 in the order they were added: with 2
                // already fixed, the new one gets index 2.
                item.Column.VisibleIndex = _leftFixed;
                _leftFixed++;
            }
            else
            {
                // Right columns move to the last index, so the most recently added sits at the far
                // right.
                item.Column.VisibleIndex = Grid.Fields.Count-1;
                _rightFixed++;
            }

            InnerList.Add(item);
		}

        /// <summary>
        /// Persists addition of a column of to the fixed columns collection
        /// </summary>
        /// <param name="columnKey"></param>
        public void Add(string columnKey)
        {
            Add(new FixedColumnInfo(columnKey));
        }

        /// <summary>
        /// Persists addition of a column of to the fixed columns collection
        /// </summary>
        /// <param name="columnKey"></param>
        /// <param name="direction"></param>
        public void Add(string columnKey, FixLocation direction)
        {
            Add(new FixedColumnInfo(columnKey, direction));
        }

        /// <summary>
        /// Persists addition of a column of to the fixed columns collection
        /// </summary>
        /// <param name="column"></param>
        public void Add(GridField column)
        {
            Add(new FixedColumnInfo(column.Key));
        }

        /// <summary>
        /// Persists addition of a column of to the fixed columns collection
        /// </summary>
        /// <param name="column"></param>
        /// <param name="direction"></param>
        public void Add(GridField column, FixLocation direction)
        {
            Add(new FixedColumnInfo(column.Key, direction));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public int IndexOf(FixedColumnInfo item)
        {
            return InnerList.IndexOf(item);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void Insert(int index, FixedColumnInfo item)
        {
            if (Grid.Fields.Count == 0)
                Grid.EnsureDataBoundInternal();

            if (!this.Contains(item.ColumnKey))
            {
                item.Grid = Grid;
                // The new item takes the index of the nearest left entry at or before the insert
                // position; with none, it goes after the current left block.
                if (item.FixLocation == FixLocation.Left)
                {
                    FixedColumnInfo colInfo = FindPreviousLeftFixedColumn(index);
                    if (colInfo != null)
                        item.Column.VisibleIndex =
                            colInfo.Column.VisibleIndex;
                    else
                        item.Column.VisibleIndex =
                            _leftFixed;
                    _leftFixed++;
                }
                else
                {
                    // A right item goes just before the nearest right entry at or after the
                    // position; with none, it goes to the last index.
                    FixedColumnInfo colInfo = FindNextRightFixedColumn(index);
                    if (colInfo != null)
                        item.Column.VisibleIndex =
                            colInfo.Column.VisibleIndex - 1;
                    else
                        item.Column.VisibleIndex =
                            Grid.Fields.Count-1;
                    _rightFixed++;
                }
                // The item is inserted only when its key is new; a duplicate key leaves the
                // collection unchanged.
                InnerList.Insert(index, item);
            }
        }

        /// <summary>
        /// Indicates whether the specified FixedColumnInfo object is found in the collection
        /// </summary>
        public bool Contains(FixedColumnInfo item)
        {
            return InnerList.Contains(item);
        }

        /// <summary>
        /// Determines whether this FixedColumnInfoCollection contains a FixedColumnInfo with the specified column key.
        /// </summary>
        public bool Contains(string key)
        {
            for (int i = 0; i < InnerList.Count; i++)
            {
                if (((FixedColumnInfo)InnerList[i]).ColumnKey == key)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the specified FixedColumnInfo from the collection.
        /// </summary>
        public void Remove(FixedColumnInfo item)
        {
            if (Grid.Fields.Count == 0)
                Grid.EnsureDataBoundInternal();

            InnerList.Remove(item);
            // The side is read after removal, so an item with no explicit side still resolves
            // through its grid reference.
            if (item.FixLocation == FixLocation.Left)
            {
                _leftFixed--;
                // Left columns are renumbered from 0 so no gap remains; right columns keep their
                // indexes.
                ReorderLeftFixed();
            }
            else
                _rightFixed--;
        }

        /// <summary>
        /// Removes the FixedColumnInfo at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            // Read the side before removal, because the item can no longer be reached by index
            // afterwards.
            FixLocation location = this[index].FixLocation;
            InnerList.RemoveAt(index);

            if (location == FixLocation.Left)
            {
                _leftFixed--;
                ReorderLeftFixed();
            }
            else
                _rightFixed--;
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        protected override void OnClear()
        {
            // Counts reset together with the list, so Clear leaves both at zero.
            _leftFixed = 0;
            _rightFixed = 0;
            base.OnClear();
        }
        

        /// <summary>
        /// Returns the FixedColumnInfo at the specified index.
        /// </summary>
        public FixedColumnInfo this[int index]
		{
			get
			{
                return (FixedColumnInfo)InnerList[index]; 
			}
			set
			{
				// Replacing an entry does not update the side counts or column positions.
				InnerList[index] = value; 
			}
		}

        /// <summary>
        /// Returns the FixedColumnInfo for the specified key
        /// </summary>
        public FixedColumnInfo this[string key]
        {
            get
            {
                for (int i = 0; i < InnerList.Count; i++)
                {
                    if (((FixedColumnInfo)InnerList[i]).ColumnKey == key)
                        return (FixedColumnInfo)InnerList[i];
                }
                return null;
            }
        }


        /// <summary>
        /// Gets the Grid that this collection belongs to.
        /// </summary>
        protected internal WebDataGrid Grid
        {
            get { return _grid; }
        }
		

        #region Indexer

        private void ReorderLeftFixed()
        {
            // Walks the list in order and gives the i-th left entry index i, e.g. left entries at
            // positions 0 and 3 get indexes 0 and 1.
            for ( int i = 0, j = 0; j < this.Count && i < _leftFixed ; j++)
            {
                if (this[j].FixLocation == FixLocation.Left)
                {
                    this[j].Column.VisibleIndex = i;
                    i++;
                }
            }
        }

        //A helper method to find the first left fixed column before a particular FCI, incl. self
        private FixedColumnInfo FindPreviousLeftFixedColumn(int index)
        {
            // An index out of range returns null, which callers treat as no neighbor.
            if (index > -1 && index < InnerList.Count)
            {
                for (int i = index; i > -1; i--)
                {
                    if (this[i].FixLocation == FixLocation.Left)
                    {
                        return this[i];
                    }
                }
            }

            return null;
        }

        //A helper method to find the first right fixed column after a particular FCI, incl. self
        private FixedColumnInfo FindNextRightFixedColumn(int index)
        {
            if (index > -1 && index < InnerList.Count)
            {
                for (int i = index; i < InnerList.Count; i++)
                {
                    if (this[i].FixLocation == FixLocation.Right)
                    {
                        return this[i];
                    }
                }
            }

            return null;
        }
        #endregion //Indexer
	}
}
