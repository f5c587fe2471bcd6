/*
 * Enumerates IVisibleItem entries in visible order rather than stored order, optionally skipping
 * hidden ones. A lazily built list maps each visible position to the item's stored position;
 * MoveNext steps through that list and Current walks the collection to the mapped stored position.
 * AdjustVisibleIndices moves one item within the list and writes the resulting positions back to
 * every item. Invalidate discards the list, so it is rebuilt from the items' VisibleIndex values
 * on next use.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Infragistics.Web.UI.GridControls
{
    public class VisibleItemsEnumerator : IEnumerator 
    {
        private bool _showHidden = true;
        private int _currentIndex = -1;
        private IEnumerable _items;
        private List<int> _mappedIndices = null;
        /// <summary>
        /// An empty list counts as unbuilt, so any read after Invalidate, or over an empty list,
        /// runs MapIndices again.
        /// </summary>
        List<int> MappedIndices
        {
            get
            {
                if (_mappedIndices == null)
                {
                    _mappedIndices = new List<int>();
                }
                if (_mappedIndices.Count == 0)
                {
                    MapIndices();
                }
                return _mappedIndices;
            }
        }

        /// <summary>
        /// Example: items A (VisibleIndex 2), B (-1) and C (0) build [-1,-1,0], then [-1,1,0]
        /// because B uses its stored position 1, then [2,1,0], giving the order C, B, A. Slots no
        /// item claims stay -1, and when two items share a VisibleIndex the later one overwrites
        /// the earlier.
        /// </summary>
        private void MapIndices()
        {
            int index = 0;
            foreach (IVisibleItem item in _items)
            {
                int visibleIndex = item.VisibleIndex;
                if (visibleIndex < 0)
                {
                    visibleIndex = index;
                }
                while (visibleIndex >= _mappedIndices.Count)
                {
                    _mappedIndices.Add(-1);
                }
                _mappedIndices[visibleIndex] = index;
                index++;
            }

        }

        public void Invalidate()
        {
            Reset();
            if (_mappedIndices != null)
            {
                _mappedIndices.Clear();
            }
        }

        public void AdjustVisibleIndices(IVisibleItem item, int newIndex)
        {
            int currentIndex = item.VisibleIndex;
            if (currentIndex == newIndex || newIndex == -1)
            {
                return;
            }
            // An item with no visible index is found by its stored position.
            if (currentIndex == -1)
            {
                int count = 0;
                foreach (IVisibleItem sibling in _items)
                {
                    if (sibling == item)
                    {
                        currentIndex = count;
                        break;
                    }
                    count++;
                }
            }
            // Example: with the list [0,1,2], moving the item in slot 2 to slot 0 removes the 2,
            // leaving [0,1], and inserts it at 0, giving [2,0,1].
            int tempIndex = MappedIndices[currentIndex];
            MappedIndices.RemoveAt(currentIndex);
            if (_mappedIndices != null && _mappedIndices.Count == 0 && newIndex == 0)
            {
                _mappedIndices.Add(currentIndex);
            }
            else
            {
                MappedIndices.Insert(newIndex, tempIndex);
            }

            //re-adjust visible indices
            tempIndex = 0;
            // Each item at stored position p gets as its VisibleIndex the slot that holds p; in
            // the example above, stored positions 0, 1 and 2 get 1, 2 and 0.
            foreach (IVisibleItem sibling in _items)
            {
                for (int i = 0; i < MappedIndices.Count; i++)
                {
                    if (MappedIndices[i] == tempIndex)
                    {
                        //adjust visible indices
                        sibling.VisibleIndex = i;
                        break;
                    }
                }

                tempIndex++;
            }
        }

        #region IEnumerator Members

        public object Current
        {
            get { return CurrentObject; }
        }

        private object _currentObject;
        private object CurrentObject
        {
            get
            {
                if (_currentIndex == -1)
                {
                    return null;
                }
                else if (_currentObject == null)
                {
                    if (_currentIndex >= MappedIndices.Count)
                    {
                        return null;
                    }
                    // The object found is cached until MoveNext or Reset clears it.
                    int index = 0;
                    int realIndex = MappedIndices[_currentIndex];
                    foreach (object item in _items)
                    {
                        _currentObject = item;
                        if (index++ == realIndex)
                        {
                            break;
                        }
                    }
                }
                return _currentObject;
            }
        }

        public bool MoveNext()
        {
            bool moveNext = true;
            while (moveNext)
            {
                moveNext = false;
                _currentIndex++;
                _currentObject = null;
                IVisibleItem visibleItem = CurrentObject as IVisibleItem;
                // Hidden items are skipped only when showHidden was false at construction;
                // stepping past the end makes CurrentObject null, which ends the loop.
                if (visibleItem != null && !ShowHidden && visibleItem.Hidden)
                {
                    moveNext = true;
                }
            }
            // Past the end the index returns to -1, so a later MoveNext starts again from the
            // first visible slot.
            if (_currentIndex >= MappedIndices.Count)
            {
                _currentIndex = -1;
            }
            return _currentIndex != -1;

        }

        public void Reset()
        {
            _currentIndex = -1;
            _currentObject = null;
        }

        public bool ShowHidden
        {
            get { return _showHidden; }
        }

        public IEnumerable Items
        {
            get { return _items; }
        }
        
        #endregion

        public VisibleItemsEnumerator(IEnumerable items, bool showHidden)
        {
            _items = items;
            _showHidden = showHidden;
        }
    }
}
