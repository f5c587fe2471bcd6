// Base of the grid's keyed collections (e.g. a band's Columns): items found by index or by key.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;

	public abstract class KeyedObjectCollectionBase : ICollection
	{
		private readonly ArrayList list = new ArrayList();

		protected ArrayList List { get { return this.list; } }

		public int Count { get { return this.list.Count; } }

		protected IKeyedObject GetItem(int index) { return (IKeyedObject)this.list[index]; }

		protected IKeyedObject GetItem(string key)
		{
			int i = this.IndexOf(key);
			return i < 0 ? null : (IKeyedObject)this.list[i];
		}

		/// <summary>
		/// Linear search comparing keys by ordinal text, ignoring case; the first match wins when
		/// keys repeat, and a null key, or an item whose Key is null, never matches.
		/// </summary>
		public int IndexOf(string key)
		{
			if (key == null)
				return -1;
			for (int i = 0; i < this.list.Count; i++)
				if (string.Equals(((IKeyedObject)this.list[i]).Key, key, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		/// <summary>
		/// Compares items by equality, not by key.
		/// </summary>
		public int IndexOf(object item) { return this.list.IndexOf(item); }

		public bool Exists(string key) { return this.IndexOf(key) >= 0; }

		public bool Contains(object item) { return this.list.Contains(item); }

		protected int InternalAdd(IKeyedObject item)
		{
			int i = this.list.Add(item);
			// The item is told only after it is in the list, so at that point it can already be
			// found in the collection.
			item.OnAddedToCollection(this);
			return i;
		}

		protected void InternalInsert(int index, IKeyedObject item)
		{
			this.list.Insert(index, item);
			item.OnAddedToCollection(this);
		}

		protected void InternalRemove(IKeyedObject item)
		{
			// Removing an item that is not in the list does nothing and sends no notification.
			if (!this.list.Contains(item))
				return;
			this.list.Remove(item);
			item.OnRemovedFromCollection(this);
		}

		public virtual void RemoveAt(int index) { this.InternalRemove((IKeyedObject)this.list[index]); }

		public virtual void Clear()
		{
			// Takes a copy first, so every item is told after the list is already empty.
			ArrayList old = new ArrayList(this.list);
			this.list.Clear();
			foreach (IKeyedObject o in old)
				o.OnRemovedFromCollection(this);
		}

		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }
		public void CopyTo(Array array, int index) { this.list.CopyTo(array, index); }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return this; } }
	}
}
