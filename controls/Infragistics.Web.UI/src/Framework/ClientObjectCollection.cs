using System;
using System.Collections.Generic;
using System.Collections;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>
	/// Abstract class that implements a collection of objects that relate to control's client behavior.
	/// </summary>
	public abstract class ClientObjectCollection : System.Collections.Generic.ICollection<ClientObjectBase>, System.Collections.ICollection, System.Web.UI.IStateManager, IJQueryOption
	{
		private object _owner;
		private List<ClientObjectBase> _list;
		/// <summary>
		/// Propagated to every item on Add, Insert and through the Control setter, so items and
		/// collection share one owning control.
		/// </summary>
		private ClientControlMain _control;
		private bool _isTrackingViewState;
		/// <summary>
		/// When true, the next save writes every item with its type (a Pair) instead of only
		/// changed items by index (a Triplet).
		/// </summary>
		private bool _saveAll;

		/// <summary>
		/// Initializes a new instance of the ClientObjectCollection class.
		/// </summary>
		public ClientObjectCollection()
		{
			// Initial capacity of 10 only sizes the backing list; the collection has no size
			// limit.
			this._list = new List<ClientObjectBase>(10);
		}

		/// <summary>
		/// Initializes a new instance of the ClientObjectCollection class.
		/// </summary>
		public ClientObjectCollection(int capacity)
		{
			this._list = new List<ClientObjectBase>(capacity);
		}

		/// <summary>
		/// Initializes a new instance of the ClientObjectCollection class.
		/// </summary>
		public ClientObjectCollection(ClientControlMain control)
		{
			this._list = new List<ClientObjectBase>(10);
			this._control = control;
		}

		/// <summary>
		/// Adds the specified item to the collection.
		/// </summary>
		public virtual void Add(ClientObjectBase item)
		{
			item.OwnerCollection = this;
			item.Control = this.Control;
			this._list.Add(item);

			// Items added after tracking starts are marked dirty in full, so their whole state
			// survives the next postback.
			if (this._isTrackingViewState)
			{
				((System.Web.UI.IStateManager)item).TrackViewState();
				item.SetDirty();
			}
		}

		/// <summary>
		/// Inserts the specified item at the specified index.
		/// </summary>
		public virtual void Insert(int index, ClientObjectBase item)
		{
			item.OwnerCollection = this;
			item.Control = this.Control;
			this._list.Insert(index, item);

			if (this._isTrackingViewState)
			{
				((System.Web.UI.IStateManager)item).TrackViewState();
				item.SetDirty();
			}
		}

		/// <summary>
		/// Clears the collection of all its items.
		/// </summary>
		public virtual void Clear()
		{
			this._list.Clear();

			if (this._isTrackingViewState)
			{
				// Index-based deltas cannot describe removals, so any clear, remove or remove-at
				// during tracking forces a full save.
				this._saveAll = true;
			}
		}

		/// <summary>
		/// Returns true if this collection has the specified value.
		/// </summary>
		public bool Contains(ClientObjectBase item)
		{
			return this._list.Contains(item);
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of an item.
		/// </summary>
		public virtual int IndexOf(ClientObjectBase item)
		{
			return this._list.IndexOf(item);
		}

		/// <summary>
		/// Copies each item in the collection into an array.
		/// </summary>
		public void CopyTo(ClientObjectBase[] array, int arrayIndex)
		{
            this._list.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns the number of items in the collection.
		/// </summary>
        [System.ComponentModel.Browsable(false)]
		public int Count
		{
			get
			{
				return this._list.Count;
			}
		}

		/// <summary>
		/// Gets the Boolean value indicating whether or not this is empty.
		/// </summary>
        [System.ComponentModel.Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				return this.Count == 0;
			}
		}

        [System.ComponentModel.Browsable(false)]
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the first occurrence of the specified value from this list.
		/// </summary>
		public virtual bool Remove(ClientObjectBase item)
		{
			// The item is detached even when it is not in the list; the return value tells whether
			// anything was removed.
			item.OwnerCollection = null;
			item.Control = null;

			if (this._isTrackingViewState)
			{
				this._saveAll = true;
			}

			return this._list.Remove(item);
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		public virtual void RemoveAt(int index)
		{
			if (this._isTrackingViewState)
			{
				this._saveAll = true;
			}

			this._list.RemoveAt(index);
		}

		public ClientObjectBase Owner
		{
			get
			{
				// Returns null when the stored owner is not a ClientObjectBase.
				return this._owner as ClientObjectBase;
			}
			internal set 
			{
				this._owner = value;
			}
		}

		protected List<ClientObjectBase> List
		{
			get
			{
				return this._list;
			}
		}


		/// <summary>
		/// Gets an enumerator for all items in this collection.
		/// </summary>
		public System.Collections.Generic.IEnumerator<ClientObjectBase> GetEnumerator()
		{
			return this._list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this._list.GetEnumerator();
		}

		/// <summary>
		/// Copies the items of a collection to a specified one-dimensional array, starting at the specified index.
		/// </summary>
        public void CopyTo(System.Array array, int index)
        {
            // Stops at the end of the target array instead of throwing, so a short array receives
            // only the leading items.
            for (int i = 0; i < _list.Count && array.Length - index - i > 0; ++i)
            {
                array.SetValue(_list[i], index + i);
            }
        }

		/// <summary>
		/// Gets a value indicating whether acccess to a collection is syncrhonized (thread safe).
		/// </summary>
        [System.ComponentModel.Browsable(false)]
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Gets an object that can be used to syncrhonized access to a collection.
		/// </summary>
        [System.ComponentModel.Browsable(false)]
		public object SyncRoot
		{
			// No sync object is offered; callers cannot lock on it.
			get { return null; }
		}

		public ClientObjectBase this[int index]
		{
			get
			{
				// Out-of-range reads return null rather than throwing; the setter still throws for
				// a bad index.
				if (index < 0 || index >= this.Count)
				{
					return null;
				}

				return this._list[index];
			}

			set
			{
				value.OwnerCollection = this;
				value.Control = this.Control;
				this._list[index] = value;

				if (this._isTrackingViewState)
				{
					((System.Web.UI.IStateManager)value).TrackViewState();
					value.SetDirty();
					this._saveAll = true;
				}
			}
		}

		internal ClientControlMain Control
		{
			get
			{
				return this._control;
			}
			set
			{
				this._control = value;

				// Keeps already added items pointing at the new control.
				foreach (ClientObjectBase cob in this._list)
				{
					cob.Control = value;
				}
			}
		}


		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return this._isTrackingViewState;
			}
		}

		void System.Web.UI.IStateManager.LoadViewState(object state)
		{
			if (state == null)
				return;

			if (state is System.Web.UI.Pair)
			{
				// Loaded from a full save, so the next save must also be full to keep index
				// positions consistent.
				this._saveAll = true;

				System.Web.UI.Pair pair = ((System.Web.UI.Pair)state);
				ArrayList typeList = ((ArrayList)pair.First);
				ArrayList stateList = (ArrayList)pair.Second;

				int count = typeList.Count;
				// The list is rebuilt from scratch; items from markup are replaced by the saved
				// ones.
				this._list = new List<ClientObjectBase>(count);

				for (int i = 0; i < count; i++)
				{
					ClientObjectBase item = null;
					// Each item is recreated from its saved runtime type, which needs a public
					// parameterless constructor.
					item = System.Activator.CreateInstance(typeList[i] as Type) as ClientObjectBase; 
					this.Add(item);
					((System.Web.UI.IStateManager)item).LoadViewState(stateList[i]);
				}
			}
			else if (state is System.Web.UI.Triplet)
			{
				System.Web.UI.Triplet triplet = ((System.Web.UI.Triplet)state);
				ArrayList indexList = ((ArrayList)triplet.First);
				ArrayList typeList = (ArrayList)triplet.Second;
				ArrayList stateList = (ArrayList)triplet.Third;

				for (int i = 0; i < indexList.Count; i++)
				{
					int index = (int)indexList[i];

					// Indexes within the current list update the existing item; higher ones are
					// recreated, assuming the gap is filled in order.
					if (index < this.Count)
					{
						((System.Web.UI.IStateManager)this._list[index]).LoadViewState(stateList[i]);
					}
					else
					{
						ClientObjectBase item = null;
						item = System.Activator.CreateInstance(typeList[i] as Type) as ClientObjectBase;
						this.Add(item);
						((System.Web.UI.IStateManager)item).LoadViewState(stateList[i]);
					}
				}
			}
		}

		object System.Web.UI.IStateManager.SaveViewState()
		{
			if (this._saveAll)
			{
				ArrayList typeList = new ArrayList(this.Count);
				ArrayList stateList = new ArrayList(this.Count);

				for (int i = 0; i < this.Count; i++)
				{
					ClientObjectBase item = this._list[i];
					// Every key is marked dirty so each item saves all its values, not only
					// changed ones.
					item.SetDirty();
					typeList.Add(item.GetType());
					stateList.Add(((System.Web.UI.IStateManager)item).SaveViewState());
				}

				// A full save is returned even when empty, so the load clears the list.
				return new System.Web.UI.Pair(typeList, stateList);
			}
			else 
			{
				ArrayList indexList = new ArrayList(this.Count);
				ArrayList typeList = new ArrayList(this.Count);
				ArrayList stateList = new ArrayList(this.Count);

				for (int i = 0; i < this.Count; i++)
				{
					ClientObjectBase item = this._list[i];
					object itemState = ((System.Web.UI.IStateManager)item).SaveViewState();

					// Unchanged items are skipped; their index is stored so the load can match
					// them to existing items.
					if (itemState != null)
					{
						stateList.Add(itemState);
						indexList.Add(i);
						typeList.Add(item.GetType());
					}
				}

				if (indexList.Count > 0)
				{
					return new System.Web.UI.Triplet(indexList, typeList, stateList);
				}
			}

			return null;
		}

		void System.Web.UI.IStateManager.TrackViewState()
		{
			this._isTrackingViewState = true;

			foreach (ClientObjectBase cob in this._list)
			{
				((System.Web.UI.IStateManager)cob).TrackViewState();
			}
		}

		string IJQueryOption.ToOption()
		{
			// Serializes as a script array, for example two items give "[{..},{..}]"; an empty
			// item adds an empty slot.
			string result = "";

			foreach (ClientObjectBase o in this._list)
			{
				if(result.Length>0)
				{
					result += ",";
				}

				result += ((IJQueryOption)o).ToOption();
			}

			result = "[" + result + "]";

			return result;
		}

    }
}
