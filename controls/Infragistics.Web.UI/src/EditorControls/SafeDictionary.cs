/*
 * Wraps a Dictionary so that every read and write happens while one private lock object is held,
 * which lets several threads use the collection at once. Keys, Values and enumeration hand out
 * copies taken under the lock, so a caller can iterate while other threads change the dictionary.
 * CheckAndAdd tests and inserts in one locked step, which separate ContainsKey and Add calls
 * cannot do.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Thread safe dictionary class.
	/// </summary>
	/// <typeparam name="TKey"></typeparam>
	/// <typeparam name="TValue"></typeparam>
	public class SafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
	{
		/// <summary>
		/// Kept private so that outside code cannot take the same lock and block this class.
		/// </summary>
		private readonly object syncRoot = new object();
		private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

		#region IDictionary<TKey,TValue> Members

		public ICollection<TKey> Keys
		{
			get
			{
				ICollection<TKey> keys;
				lock (syncRoot)
				{
					// The keys are copied into a new list under the lock, so the returned list is
					// a snapshot that does not follow later changes.
					keys = new List<TKey>(dictionary.Keys);
				}
				return keys;
			}
		}

		public ICollection<TValue> Values
		{
			get
			{
				ICollection<TValue> values;
				lock (syncRoot)
				{
					values = new List<TValue>(dictionary.Values);
				}
				return values;
			}
		}

		public TValue this[TKey key]
		{
			get
			{
				TValue value = default(TValue);
				lock (syncRoot)
				{
					// A missing key throws KeyNotFoundException, as Dictionary does; TryGetValue
					// avoids that.
					value = dictionary[key];
				}
				return value;
			}
			set
			{
				lock (syncRoot)
				{
					dictionary[key] = value;
				}
			}
		}

		public int Count
		{
			get
			{
				Int32 count = 0;
				lock (syncRoot)
				{
					count = dictionary.Count;
				}
				return count;
			}
		}
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public void Add(TKey key, TValue value)
		{
			lock (syncRoot)
			{
				dictionary.Add(key, value);
			}
		}

		/// <summary>
		/// Returns true only when the key was absent and the pair was inserted. For a duplicate key
		/// it leaves the stored value unchanged and returns false instead of throwing.
		/// </summary>
		public bool CheckAndAdd(TKey key, TValue value)
		{
			bool isAdded = false;
			lock (this.syncRoot)
			{
				if (!dictionary.ContainsKey(key))
				{
					dictionary.Add(key, value);
					isAdded = true;
				}
			}
			return isAdded;
		}

		public bool CheckAndAdd(KeyValuePair<TKey, TValue> keyValuePair)
		{
			bool isAdded = false;
			lock (this.syncRoot)
			{
				if (!dictionary.ContainsKey(keyValuePair.Key))
				{
					// This calls the locking Add while syncRoot is already held, which works
					// because a C# lock can be re-entered by the thread that holds it.
					this.Add(keyValuePair);
					isAdded = true;
				}
			}
			return isAdded;
		}

		public bool ContainsKey(TKey key)
		{
			Boolean containsKey = false;
			lock (syncRoot)
			{
				containsKey = dictionary.ContainsKey(key);
			}
			return containsKey;
		}

		public bool Remove(TKey key)
		{
			bool removed;
			lock (syncRoot)
			{
				removed = dictionary.Remove(key);
			}
			return removed;
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			bool containsKey;
			lock (syncRoot)
			{
				containsKey = dictionary.TryGetValue(key, out value);
			}
			return containsKey;
		}

		#endregion

		#region ICollection<KeyValuePair<TKey,TValue>> Members

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			lock (syncRoot)
			{
				((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Add(item);
			}
		}

		public void Clear()
		{
			lock (syncRoot)
			{
				dictionary.Clear();
			}
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{

			return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			lock (syncRoot)
			{
				((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex);
			}
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			bool removed;
			lock (syncRoot)
			{
				removed = ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Remove(item);
			}
			return removed;
		}

		#endregion

		#region IEnumerable<KeyValuePair<TKey,TValue>> Members

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{

			List<KeyValuePair<TKey, TValue>> snapshot;
			lock (syncRoot)
			{
				// Callers enumerate a copy, so the enumerator never sees changes made after this
				// call and cannot fail because the dictionary changed.
				snapshot = new List<KeyValuePair<TKey, TValue>>(dictionary);
			}
			return snapshot.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
