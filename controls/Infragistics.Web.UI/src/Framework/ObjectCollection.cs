using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>
	/// Serves as the base class for all the non view related collections.
	/// </summary>

    public abstract class ObjectCollection : System.Collections.CollectionBase, IStateManager
    {
        #region Member Variables

        private bool _tracking;
        /// <summary>
        /// Once tracking starts, every insert is also written as a record in the view state
        /// journal.
        /// </summary>
        protected bool _trackingJournal;
        private object _owner;
        private WebControl _controlMain;
        private ViewStateJournal _viewStateJournal;

        #endregion //Member Variables

        #region Abstract

        protected internal abstract ICollectionObject CreateCollectionObject(string objectType);
        
        #endregion Abstract

        #region Constructor

        protected ObjectCollection()
        {
        }

        #endregion //Constructor

        protected internal virtual void InitializeReferences(WebControl controlMain, object owner)
        {
            this._controlMain = controlMain;
            this._owner = owner;
        }
	
        #region Public Properties

        protected internal object Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        protected internal virtual WebControl ControlMain
        {
            get
            {
                return _controlMain;
            }
            set
            {
                this._controlMain = value;
            }
        }

		#endregion Public Properties

        #region ViewState Collections

        protected ViewStateJournal ViewStateJournal
        {
            get
            {
                if (_viewStateJournal == null)
                    _viewStateJournal = CreateViewStateJournal();

                return _viewStateJournal;
            }
        }

        protected virtual ViewStateJournal CreateViewStateJournal()
        {
            return new ViewStateJournal();
        }

        #endregion  ViewState Collections

        #region Protected Properties

        protected bool HasViewStateJournal
        {
            get
            {
                return (_viewStateJournal == null) ? false : true;
            }
        }
        #endregion  Protected  Properties	        

        #region IStateManager Members

        internal void WriteTrackingJournal()
        {
            if (this._trackingJournal)
            {
                // Writes a clear record followed by one record for each current item, so that
                // loading the journal can rebuild the whole list.
                this.ViewStateJournal.AddRecord(-1, "c", null);
                foreach (ICollectionObject item in List)
                    this.ViewStateJournal.AddRecord(IndexOf(item), "t", item);
            }
        }

        public virtual void SetDirty()
        {
            // set dirty bits on all contained children
            foreach (ICollectionObject item in List)
                item.SetDirty();
        }
        #endregion  IStateManager Members

		#region Collection Event Methods and Related

		#region Collection Events

		/// <summary>
		/// Indicates whether this collection is read-only
		/// </summary>
		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion //Collection Events

		#region GetItem
		/// <summary>
		/// Method to return an individual item of the collection
		/// </summary>
		/// <param name="index">Index of the item</param>
		/// <returns>The item being returned by index.</returns>
		protected internal virtual ICollectionObject GetItem(int index)
		{
			return ((ICollectionObject)(this.InnerList[index]));
		}
		#endregion //GetItem

		#region IndexOf

		/// <summary>
		/// Returns the index of the specified item.
		/// </summary>
		public virtual int IndexOf(ICollectionObject webObject)
		{
			return this.InnerList.IndexOf(webObject);
		}
		#endregion //IndexOf

		#region Contains
		/// <summary>
        /// Determines whether an item is in the collection.
		/// </summary>
        /// <param name="value">The item to locate in the collection.</param>
		/// <returns>true if value is found in the collection; otherwise, false.</returns>
        public bool Contains(ICollectionObject value)
		{
			return this.InnerList.Contains(value);
		}
		#endregion //Contains

		#region InternalAdd
		/// <summary>
		/// An internal method to handle the implementation of the Add
		/// method
		/// </summary>
		protected int InternalAdd(ICollectionObject webObject)
		{
			return InternalInsert(-1, webObject);
		}
		#endregion //InternalAdd

		#region InternalInsert

		protected internal virtual int InternalInsert(int index, ICollectionObject collectionObject)
		{
            bool controlInsert = false;

			if (collectionObject == null)
			{
				throw new ArgumentNullException(string.Format(SR.GetString("LE_ArgumentNullException"), "collectionObject"));
			}

			// OnInsert runs before tracking starts on the new item and before the item is placed
			// in the list.
			OnInsert(index, collectionObject);

			// we need to track the view state if we are in the Init or Load stage
			if (((IStateManager)this).IsTrackingViewState)
			{
				((IStateManager)collectionObject).TrackViewState();
                collectionObject.SetDirty();
            }

			// An index of -1 means append; the index returned is the item's final position.
			if (index == -1)
			{
				this.InnerList.Add(collectionObject);
                index = this.InnerList.Count -1;
			}
			else
			{
                controlInsert = true;
				this.InnerList.Insert(index, collectionObject);
			}
			
			collectionObject.OnAddedToCollection(this);

            Control asControl = collectionObject as Control;

            if (asControl != null)
            {                
                // Inserting in the middle moves every later item, so all IDs are assigned again.
                // Appending only needs the new item's index as its ID.
                if (controlInsert)
                {
                    ReCreateIds();
                }
                else
                {
                    ((CollectionControlObject)collectionObject).SetID(index.ToString());                    
                }
                ((Control)this._owner).Controls.AddAt(index, asControl);
            }
            else
            {
                UIObject asUIObject = collectionObject as UIObject;
                if (asUIObject != null)
                {
                    if (controlInsert)
                        ReCreateIds();
                    else if (asUIObject.HasTemplate)
                        asUIObject.TemplateContainer.ID = asUIObject.FullAddress;
                }
            }                                     
            
            OnInsertComplete(index, collectionObject);

            if (_trackingJournal)
                this.ViewStateJournal.AddRecord(index, "t", collectionObject);

            return index;
            
		}
		#endregion //InternalInsert

        #region ReCreateIds
        private void ReCreateIds()
        {
            for (int i = 0; i < this.Count; i++ )
            {
                // if the collection object is a control object we need to make sure it is added to the entitycollection
                CollectionControlObject asCollectionControlObject = GetItem(i) as CollectionControlObject;
                if (asCollectionControlObject != null)
                {
                    if (asCollectionControlObject.HasTemplate)
                        asCollectionControlObject.TemplateContainer.ID = "tmpl" + asCollectionControlObject.FullAddress;

                    asCollectionControlObject.SetID(i.ToString());                    
                }
                else
                {
                    UIObject asUIObject = GetItem(i) as UIObject;
                    if (asUIObject != null && asUIObject.HasTemplate)
                        asUIObject.TemplateContainer.ID = asUIObject.FullAddress;
                }
            }
        }
        #endregion //ReCreateIds

		#region Clear

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
		public virtual void Clear()
		{
			this.InternalClear();

            // remove the child controls                                
            Control c = this.Owner as Control;
            if (c != null)
                c.Controls.Clear();
		}

		#region ClearList
		/// <summary>
		/// Does not record the interaction with the JournalList
		/// </summary>
		internal void ClearList()
		{
			this.List.Clear();

            if (AppSettings.AllowStateChanges)
            {
                // Unlike InternalClear, this writes a "pc" record instead of a "c" record.
                this.ViewStateJournal.AddRecord(-1, "pc", null); //preserve condition
            }
		}
		#endregion //ClearList

		#region InternalClear
		/// <summary>
		/// A method to do the bulk of the work creating clearing the collection
		/// </summary>
		protected void InternalClear()
		{
			// clear the collection BEFORE firing events
			this.List.Clear();

			if (AppSettings.AllowStateChanges)
			{
				this.ViewStateJournal.AddRecord(-1, "c", null);
			}
		}
		#endregion //InternalClear

		#region OnClear

		protected override void OnClear()
		{
			foreach (object item in this)
			{
				if (item is UIObject)
                    ((UIObject)item).ClearTemplate();
				else if (item is ControlObject)
                    ((ControlObject)item).ClearTemplate();
			}
			base.OnClear();
		}
		#endregion //OnClear

		#endregion //Clear

		#region OnRemove

		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
		}
		#endregion //OnRemove

		#region InternalRemove

		/// <summary>
		/// Internal handling of removing the collection object from the collection
		/// </summary>
		/// <param name="collectionObject">the item to remove from the collection</param>
		protected void InternalRemove(ICollectionObject collectionObject)
		{	
			// The item is told it has been removed before it actually leaves the list.
			collectionObject.OnRemovedFromCollection(this);

			int orignalIndex = this.List.IndexOf(collectionObject);

			// only remove the collection object from the inner list
			if (this.List.Contains(collectionObject))
				this.List.Remove(collectionObject);

			// The record is written even when the item was not in the list, in which case the
			// index is -1.
			this.ViewStateJournal.AddRecord(orignalIndex, "r", null);

            ControlObject asControlObject = collectionObject as ControlObject;

            if (asControlObject != null)
            {
                // remove the template of a templatable collection object
                if ( asControlObject.HasTemplate )
                    asControlObject.ClearTemplate( );

                asControlObject.Parent.Controls.Remove(asControlObject);
            }
            else if ( collectionObject is UIObject )
            {
                UIObject uiObject = (UIObject)collectionObject;

                if ( uiObject != null && uiObject.HasTemplate )
                    uiObject.ClearTemplate( );
            }
            else if (collectionObject is Control && ((Control)collectionObject).Parent != null)
                ((Control)collectionObject).Parent.Controls.Remove((Control)collectionObject);

            // when we remove something we'll force reset the ids.
            ReCreateIds();
		}
	
		#endregion //InternalRemove

        #region InternalMove

        /// <summary>
        /// Moves an item of the collection to a new index.
        /// </summary>
        /// <param name="collectionObject">The object being moved</param>
        /// <param name="newIndex">The new index of the object</param>
        protected void InternalMove(ICollectionObject collectionObject, int newIndex)
        {
            int oldIndex = this.List.IndexOf(collectionObject);

            this.List.Remove(collectionObject);
            this.List.Insert(newIndex, collectionObject);

            // The move is recorded so that loading the journal reproduces the same order.
            this.ViewStateJournal.AddMoveRecord(oldIndex, newIndex);
            ReCreateIds();
        }
        #endregion //InternalMove

        #region InternalRemove

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">the index of the item to remove from the collection</param>
        protected void InternalRemove(int index)
        {
            ICollectionObject collectionObject = (ICollectionObject)this.List[index];
            InternalRemove(collectionObject);
        }
        #endregion //InternalRemove
        
        #region RemoveAt

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">the index of the item to remove from the collection</param>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Index is not a valid index in the <see cref="IList"/>.</exception>
        public virtual void RemoveAt(int index)
        {
            InternalRemove(index);
        }

        #endregion //RemoveAt

        #region Remove

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        /// <param name="collectionObject">The item to remove.</param>
        /// <exception cref="NotSupportedException">The collection is read-only.</exception>
        public virtual void Remove(ICollectionObject collectionObject)
        {
            int index = this.IndexOf(collectionObject);

            // make sure we only remove if found
            if(index >= 0)
                this.RemoveAt(index);
        }

        #endregion  Remove

		#region OnValidate

		protected override void OnValidate( object value) 
        { 
            if (value == null) 
                throw new System.ArgumentNullException(string.Format(SR.GetString("LE_ArgumentNullException"), "value")); 
        } 
		#endregion //OnValidate

		#endregion //Collection Event Methods and Related

		#region Override Methods

		#region LoadViewState

		/// <summary>
		/// we need to override IStateManager.LoadViewState(savedState) because we need to load the strings collection in the viewstate
		/// </summary>
		/// <param name="savedState"></param>
		protected virtual void LoadViewState(object savedState)
		{
			Pair statePair = savedState as Pair;
            if (statePair == null) return;

			object viewStatejournalState = statePair.First;
			System.Collections.ArrayList itemList = (System.Collections.ArrayList)statePair.Second;
			
			if (viewStatejournalState != null)
			{
				// The journal is replayed first so that the item list has the saved structure
				// before item state is applied by index.
				this.ViewStateJournal.LoadJournalState(this, viewStatejournalState as string);
			}

			this.LoadViewStateItems(itemList);
		}

		protected virtual void LoadViewStateItems(System.Collections.ArrayList itemList)
		{
			int index;
			
			int iCount = itemList.Count;
			if (iCount == 0) return;

            // Item state can only be applied to items that already exist. An empty collection
            // ignores the saved items.
            if (this.Count == 0) return;

			for (int i = 0; i < iCount; i++)
			{
				Pair p = itemList[i] as Pair;
				if (p != null && p.Second != null)
				{
					if (p.First is int)
					{
						index = (int)p.First;
						// A saved index outside the current list means the journal and the items
						// disagree, and this throws.
						if (index >= 0 && index < Count)
						{
							((IStateManager)List[index]).LoadViewState(p.Second);							
						}
						else
						{
							throw new InvalidOperationException(string.Format(SR.GetString("LoadViewState_Exception"), this.GetType().FullName));
						}
					}
				}
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
		}
		#endregion //LoadViewState

		#region SaveViewState

		/// <summary>
		/// we need to override IStateManager.SaveViewState because we need to save the strings collection in the viewstate
		/// </summary>
		protected virtual object SaveViewState()
		{
            object journalState = this.ViewStateJournal.SaveJournalState();
            System.Collections.ArrayList itemList = this.SaveViewStateItems();

			if (journalState != null || ((itemList != null) && (itemList.Count > 0)))
				return new Pair(journalState, itemList);

			return null;
		}

		/// <summary>
		/// Gets the list of saved view state items.
		/// </summary>
		protected virtual ArrayList SaveViewStateItems()
		{
			int iCount = this.List.Count;
			ArrayList itemList = new ArrayList(iCount);

			for (int i = 0; i < iCount; i++)
			{
				ICollectionObject collItem = this.InnerList[i] as ICollectionObject; 
				// Every item is marked dirty before saving, so each item saves its full state
				// rather than only the changes.
				collItem.SetDirty();
                
				object itemState = ((IStateManager)collItem).SaveViewState();
                
				if (itemState != null)
				{
					// Each state is paired with its index, and items that save nothing are left
					// out.
					itemList.Add(new Pair(i, itemState));
				}
			}

			return itemList;
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}
		#endregion // SaveViewState

		#region TrackViewState

		/// <summary>
		/// we need to override IStateManager.TrackViewState because we need to track the collection in the viewstate
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_tracking = true;

			// From here on, inserts are recorded in the journal as well.
			_trackingJournal = true;

			foreach (IStateManager i in this.List)
			{
				i.TrackViewState();
			}
		}

		#endregion // TrackViewState

		#region IsTrackingViewState

		/// <summary>
		/// we need to override IStateManager.IsTrackingViewState because we need to describe the collection behavior in the viewstate
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get 
			{
				return _tracking;
			}
		}
		#endregion // IsTrackingViewState

		#endregion //Override Methods

    }
}
