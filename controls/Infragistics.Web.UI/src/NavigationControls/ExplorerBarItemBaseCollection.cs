using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.UI;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
	/// A base class for typed collections
	/// </summary>
	public abstract class ExplorerBarItemBaseCollection : ICollection<ExplorerBarItemBase>, ICollection, IStateManager
	{
		private WebExplorerBar _control;

		// This indicates whether tracking of view state changes of one or more  
		// SubObjects is being tracked.
		// 
		private bool _isTrackingViewState;

		/// <summary>
		/// When set, the next save writes the whole list instead of only the changed items, because
		/// indexes may have shifted.
		/// </summary>
		private bool _saveAll;

		#region Private Vars

		/// <summary>
		/// The owner of the collection - currently not set
		/// </summary>
		protected object		_owner;

        /// <summary>
        /// The list of ExplorerBarItemBases
        /// </summary>
        protected List<ExplorerBarItemBase> _list;

		#endregion // Private Vars
		#region Constructor(s)
        /// <summary>
        /// Constructor
        /// </summary>
        public ExplorerBarItemBaseCollection()
		{
            _list = new List<ExplorerBarItemBase>(10);
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="capacity">Initial capacity of the collection</param>
        public ExplorerBarItemBaseCollection(int capacity)
		{
            _list = new List<ExplorerBarItemBase>(capacity);
		}
		#endregion //Constructor

		#region Methods
		/// <summary>
		/// Method to append an object (type of the collection set as internal field in constructor) to the collection.
		/// </summary>
		/// <param name="item"></param>
		public virtual void Add(ExplorerBarItemBase item) 
		{ 
            // The owner and control are set before the item is listed, so it is fully attached
            // once it becomes visible in the list.
            item.Owner = this;

            item.Control = this.Control;

            _list.Add(item);

            if (_isTrackingViewState)
            {
                ((IStateManager)item).TrackViewState();
                // An item added after tracking starts is marked dirty so its whole state is saved
                // and it is recreated on the next request.
                item.SetDirty();
            }
		}

		/// <summary>
		/// Empties the collection.
		/// </summary>
		public virtual void Clear() 
		{
            _list.Clear();
            
			// Clearing shifts every index, so the next save must write the whole list.
			if ( _isTrackingViewState )
				_saveAll = true;
		}

		/// <summary>
		/// Determines whether a element is in the collection
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
        public bool Contains(ExplorerBarItemBase item)
		{
			//return true if there is an element that
			//returns true to equals
            return _list.Contains(item);
		}

		/// <summary>
		/// Copies elements to an array
		/// </summary>
		/// <param name="array">An array that specifies the destination of the elements copied from the collection</param>
		/// <param name="arrayIndex">The index in the destination array at which storing begins.</param>
        public void CopyTo(ExplorerBarItemBase[] array, int arrayIndex)
		{
            _list.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Gets the number of elements actually contained in the collection
		/// </summary>
		[Browsable( false )]
        public int Count
		{
			get 
			{ 
				return _list.Count;
			}
		}

		/// <summary>
		/// Gets a Boolean value that indicates whether the collection is empty.
		/// </summary>
		[Browsable( false )]
		public bool IsEmpty
		{
			get
			{
				return this.Count == 0;
			}
		}

		/// <summary>
		/// Gets a Boolean value indicating whether the collection is read-only
		/// </summary>
		[Browsable( false )]
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the <see cref="IList" /> object.
		/// </summary>
		/// <param name="item">The object removed.</param>
        public virtual bool Remove(ExplorerBarItemBase item)
		{
            // The item is detached even when it is not in this list; Remove still returns false
            // then.
            item.Owner = null;

            item.Control = null;
            
            // Removal shifts later indexes, so a save by index would no longer be correct.
            if (_isTrackingViewState) 
				_saveAll = true;

			return _list.Remove(item);
		}
        
		/// <summary>
		/// The owner of the collection.
		/// </summary>
		public ExplorerBarItemBase Owner
		{
			get 
			{
				return this._owner as ExplorerBarItemBase;
			}
		}
		#endregion //Methods

        #region Implementation of IEnumerable<ExplorerBarItemBase>

        /// <summary>
        /// Returns an enumerator over the items of the collection.
        /// </summary>
        public IEnumerator<ExplorerBarItemBase> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region Implementation of IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region Implementation of ICollection

        /// <summary>
        /// Copies the items to an array, starting at the specified index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            int length = _list.Count;
            // Copies only as many items as fit after index, instead of throwing when the array is
            // too short. For example, with 5 items, array length 4 and index 1, three items are
            // copied.
            for (int i = 0; i < length && array.Length - index - i > 0; i++)
            {
                array.SetValue(_list[i], index + i);
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized.
        /// </summary>
        [Browsable(false)]
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        [Browsable(false)]
        public object SyncRoot
        {
            // Returns null instead of an object to lock on.
            get { return null; }
        }
        #endregion

        #region Indexer

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        public ExplorerBarItemBase this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                value.Owner = this;

                value.Control = this.Control;

                _list[index] = value;

                if (_isTrackingViewState)
                {
                    ((IStateManager)value).TrackViewState();
                    value.SetDirty();
                    _saveAll = true;
                }
            }
        }

        #endregion

        /// <summary>
		/// Returns the ExplorerBarItemBase with the corresponding value
		/// </summary>
		/// <param name="value"></param>
		/// <returns>The ExplorerBarItemBase with the corresponding value, null otherwise</returns>
		public ExplorerBarItemBase FromValue( string value )
		{
            return FromValue(value, true);
		}

        /// <summary>
        /// Returns the ExplorerBarItemBase with the corresponding value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="searchChildren">Indicates whether to search the children.</param>
        /// <returns>The ExplorerBarItemBase with the corresponding value, null otherwise</returns>
        public ExplorerBarItemBase FromValue(string value, bool searchChildren)
        {
            // A null or empty value never matches, so null is returned.
            if (!string.IsNullOrEmpty(value))
            {
                foreach (ExplorerBarItemBase item in _list)
                {
                    // Depth first: an item's own value is checked before its children, and the
                    // first match wins.
                    if (item.Value.Equals(value))
                    {
                        return item;
                    }
                    else if (item.HasChildren)
                    {
                        if (searchChildren)
                        {
                            // Nested lookups always search their own children too.
                            ExplorerBarItemBase child = item.Items.FromValue(value);
                            if (child != null)
                                return child;
                        }
                    }
                }
            }

            return null;
        }

		internal WebExplorerBar Control
		{
			get
			{
				return this._control;
			}
			set
			{
				this._control = value;

				// Items already in the list are given the new control as well, so all of them keep
				// the same control.
				foreach (ExplorerBarItemBase item in _list)
				{
					item.Control = value;
				}
			}
		}

        internal ExplorerBarItemBase FindItemByAddress(string address)
        {
            if (String.IsNullOrEmpty(address))
                return null;

            foreach (ExplorerBarItemBase element in _list)
            {                
                // Addresses are compared exactly; the first depth-first match is returned, and
                // null or empty input gives null.
                if (element.FullAddress.Equals(address))
                    return element;
                else if (element.HasChildren)
                {
                    ExplorerBarItemBase childItem = element.Items.FindItemByAddress(address);
                    if (childItem != null)
                        return childItem;
                }
            }

            return null;
        }

        internal void CollapseAll()
        {
            this.CollapseAll(false);
        }

        internal virtual void CollapseAll(bool collapseChildren)
        {
            foreach ( ExplorerBarItemBase item in _list )
			{
                // Each item is collapsed before its children, which are visited only when
                // collapseChildren is true.
                item.Expanded = false;
                if (collapseChildren && item.HasChildren)
                {
                    item.Items.CollapseAll(collapseChildren);
                }
			}
        }

        internal void ExpandAll()
        {
            this.ExpandAll(false);
        }

        internal virtual void ExpandAll(bool expandChildren)
        {
            foreach (ExplorerBarItemBase item in _list)
            {
                item.Expanded = true;
                if (expandChildren && item.HasChildren)
                {
                    item.Items.ExpandAll(expandChildren);
                }
            }
        }

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return _isTrackingViewState;
			}
		}
		/// <summary>
		/// Pair holds the whole list, as types and item states. Triplet holds only changed items,
		/// as indexes, types and states. Null means there is nothing to load.
		/// </summary>
		void IStateManager.LoadViewState( object state )
		{
			if ( state == null )
				return;

			if ( state is Pair )
			{
				// If there are no modification made and save all is true then just load from
				// the view state.
				//
				_saveAll = true;

                Pair pair = (Pair)state;
				ArrayList types = (ArrayList)pair.First;
				ArrayList itemStates = (ArrayList)pair.Second;

				int count = types.Count;
				// A full load replaces the list; existing items are discarded.
				_list = new List<ExplorerBarItemBase>(count);

				for ( int i = 0; i < count; i++ )
				{
					ExplorerBarItemBase curItem = null;
					// The type codes are 'i' for an item and 'g' for a group, matching
					// SaveViewState. Items are made without a node, so TreeNode finds the bar's
					// tree node by the address loaded from state.
					switch ( (char)types[i] )
					{
						case 'i':
							curItem = new ExplorerBarItem( (DataTreeNode)null );
							break;
						case 'g':
							curItem = new ExplorerBarGroup( (DataTreeNode)null );							
							break;
					}
					
					// Add runs before LoadViewState so the item has its owner and control, and is
					// tracked when tracking is on.
					Add( curItem );
					((IStateManager)curItem).LoadViewState( itemStates[i] );
				}
			}
			else if ( state is Triplet )
			{
				Triplet triplet = (Triplet)state;
                ArrayList indexes = (ArrayList)triplet.First;
                ArrayList types = (ArrayList)triplet.Second;
                ArrayList itemStates = (ArrayList)triplet.Third;

				for ( int i = 0; i < indexes.Count; i++ )
				{
                    int index = (int)indexes[i];
					// An index inside the current list updates that item in place. Any other index
					// adds a new item at the end, so saved indexes must be in ascending order and
					// contiguous past Count.
					if ( index < this.Count )						
						((IStateManager)_list[index]).LoadViewState( itemStates[i] );
					else
					{
						ExplorerBarItemBase curItem = null;
						if ( (char)types[i] == 'i' )						
							curItem = new ExplorerBarItem( (DataTreeNode)null );
						else if ( (char)types[i] == 'g' )							
							curItem = new ExplorerBarGroup( (DataTreeNode)null );
						
						this.Add( curItem );
						((IStateManager)curItem).LoadViewState( itemStates[i] );
					}
				}
			}
			else
			{
				Debug.Assert( false, "Invalid view state passed" );
			}
		}

		object IStateManager.SaveViewState( )
		{
			// A full save writes every item in order, marking each dirty so its whole state is
			// written. An empty list returns null.
			if ( _saveAll ) 
			{
                ArrayList types = new ArrayList(this.Count);
                ArrayList itemStates = new ArrayList(this.Count);

				for ( int i = 0; i < this.Count; i++ )
				{
                    ExplorerBarItemBase elem = _list[i];

					// Marked dirty before saving so the item writes all of its state, not only its
					// changes.
					elem.SetDirty();

                    if (elem is ExplorerBarItem)
                        types.Add('i');
                    else if (elem is ExplorerBarGroup)
                        types.Add('g');

                    itemStates.Add(((IStateManager)elem).SaveViewState());
				}

				if ( types.Count > 0 )
					return new Pair( types, itemStates );
			}
			else
			{
                // A partial save writes only items whose state is not null. For example, if only
                // item 1 of 3 has changed and it is a group, the result is Triplet([1], ['g'],
                // [state]).
                ArrayList indexes = new ArrayList(this.Count);
                ArrayList types = new ArrayList(this.Count);
                ArrayList itemStates = new ArrayList(this.Count);

				for ( int i = 0; i < this.Count; i++ ) 
				{
                    ExplorerBarItemBase elem = _list[i];

                    object itemState = ((IStateManager)elem).SaveViewState();

					if ( itemState != null )
					{
						itemStates.Add( itemState );
						indexes.Add( i );

                        if (elem is ExplorerBarItem)
                            types.Add('i');
                        else if (elem is ExplorerBarGroup)
                            types.Add('g');
					}
				}

				if ( indexes.Count > 0 )
					return new Triplet( indexes, types, itemStates );
			}

			// Null means there is nothing to save.
			return null;
		}

		void IStateManager.TrackViewState( )
		{
			// Items added after this point are tracked by Add.
			_isTrackingViewState = true;

			foreach ( ExplorerBarItemBase elem in _list )
			{
				((IStateManager)elem).TrackViewState();
			}
		}
    }
}
