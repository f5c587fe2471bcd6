// Missing framework core types written from their callers: state-holding objects, collections' journal, client state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Client UI flags kept per object.</summary>
	public enum ClientUIFlags { Visible = 0, Enabled = 1, Selectable = 2, Selected = 3, Hoverable = 4, Draggable = 5, Droppable = 6 }

	/// <summary>Loads state posted by the client for an object.</summary>
	public interface IClientState
	{
		/// <summary>
		/// ObjectBase reads slot 0 of the array as properties, slot 1 as objects and slot 2 as
		/// collections.
		/// </summary>
		void LoadClientState(object[] state);
		void LoadClientProperties(object[] props);
		void LoadPositionalProperty(int index, object value);
		void LoadOccasionalProperty(string name, object value);
		/// <summary>
		/// ObjectBase forwards this to LoadClientObjectsTransactionList.
		/// </summary>
		void LoadTransationList(bool deferLoadPostDataProcessing);
		void WriteClientState(StringBuilder output);
	}

	/// <summary>An object with an address inside its control.</summary>
	public interface IObjectBase
	{
		string FullAddress { get; }
	}

	/// <summary>An object that can carry a template.</summary>
	public interface ITemplatedObject
	{
		bool HasTemplate { get; }
		TemplateContainer TemplateContainer { get; }
	}

	/// <summary>An object that can stand in an ObjectCollection.</summary>
	public interface ICollectionObject
	{
		string GetObjectType();
		void OnAddedToCollection(ObjectCollection owner);
		void OnRemovedFromCollection(ObjectCollection owner);
		void SetDirty();
		int Index { get; }
	}

	/// <summary>Value conversions shared by the state holders.</summary>
	internal static class StateUtil
	{
		/// <summary>
		/// This never throws. Null gives def, a value already of type T is returned as it is, and a
		/// failed conversion also gives def. For example, Convert&lt;int&gt;("3", 0) is 3 and
		/// Convert&lt;int&gt;("x", 0) is 0.
		/// </summary>
		internal static T Convert<T>(object v, T def)
		{
			if (v == null)
				return def;
			if (v is T)
				return (T)v;
			try
			{
				// Nullable targets convert to their underlying type, and enum text parses
				// case-insensitively.
				Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				if (t.IsEnum)
					return (T)(v is string ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, v));
				// Units and strings use the invariant culture, so stored text reads back the same
				// under any request culture.
				if (t == typeof(Unit))
					return (T)(object)Unit.Parse(v.ToString(), CultureInfo.InvariantCulture);
				if (t == typeof(string))
					return (T)(object)System.Convert.ToString(v, CultureInfo.InvariantCulture);
				return (T)System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return def;
			}
		}

		/// <summary>
		/// Positional key: index 5 is stored under "5", so GetValue(5, …) and GetValue("5", …)
		/// reach the same entry.
		/// </summary>
		internal static string Key(int index)
		{
			return index.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Base of the library's state-holding objects: properties live in a StateBag that takes part in view state.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class ObjectBase : IStateManager, IClientState, ICloneable, IObjectBase
	{
		string IObjectBase.FullAddress { get { return FullAddress; } }

		/// <summary>
		/// The ViewState getter creates this on first write. It is left out of serialization, and
		/// Clone sets it to null in the copy before copying values.
		/// </summary>
		[NonSerialized] private StateBag _viewState;
		/// <summary>
		/// Remembered so that a bag created after tracking began starts tracking too.
		/// </summary>
		private bool _tracking;
		private object _owner;
		/// <summary>
		/// Values written to the client but never saved in view state.
		/// </summary>
		private Dictionary<string, object> _clientOnly;

		protected ObjectBase() : this(false) { }

		/// <summary>
		/// Passing true starts tracking at once, so every value set afterwards is saved with view
		/// state.
		/// </summary>
		protected ObjectBase(bool trackViewState)
		{
			if (trackViewState)
				((IStateManager)this).TrackViewState();
		}

		/// <summary>
		/// Reading through this creates the bag. The Get and Has methods read _viewState directly,
		/// so lookups on an empty object allocate nothing.
		/// </summary>
		protected internal StateBag ViewState
		{
			get
			{
				if (_viewState == null)
				{
					// StateBag(false) makes keys case-sensitive, so "Width" and "width" are
					// different entries.
					_viewState = new StateBag(false);
					if (_tracking)
						((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}

		/// <summary>Object owning this one (a control, a collection or another object).</summary>
		protected internal virtual object OwnerObject
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>Address of the object within its control ("" at the top).</summary>
		protected internal virtual string FullAddress { get { return string.Empty; } }

		/// <summary>Number of indexed (client) properties.</summary>
		protected virtual int PropCount { get { return 0; } }

		/// <summary>False when the object cannot yet hold data.</summary>
		protected internal virtual bool IsDataPossible { get { return true; } }

		/// <summary>
		/// Also true when the bag exists but holds nothing, for example after Reset.
		/// </summary>
		[Browsable(false)]
		public virtual bool IsEmpty { get { return _viewState == null || _viewState.Count == 0; } }

		#region Values
		protected internal T GetValue<T>(string key, T defaultValue)
		{
			if (_viewState == null)
				return defaultValue;
			// Stored values may be text posted by the client, so they are converted to T; values
			// that cannot be converted give the default.
			return StateUtil.Convert<T>(_viewState[key], defaultValue);
		}

		protected internal T GetValue<T>(int index, T defaultValue)
		{
			return GetValue<T>(StateUtil.Key(index), defaultValue);
		}

		protected internal object GetValue(string key, object defaultValue)
		{
			// No conversion here: the stored object, or the default when there is none, is
			// returned as it is.
			object v = _viewState == null ? null : _viewState[key];
			return v ?? defaultValue;
		}

		protected internal object GetValue(int index, object defaultValue)
		{
			return GetValue(StateUtil.Key(index), defaultValue);
		}

		/// <summary>A unit value, stored as a unit or as its text.</summary>
		protected internal Unit GetValue(string key, Unit defaultValue, bool allowNegative)
		{
			object v = _viewState == null ? null : _viewState[key];
			// A stored Unit is returned directly. Text goes to ControlObject.ConvertToUnit with
			// the default and the negative rule; a stored value of any other type is passed as
			// null text.
			if (v is Unit)
				return (Unit)v;
			return ControlObject.ConvertToUnit(v as string, defaultValue, allowNegative);
		}
		protected internal Unit GetValue(int index, Unit defaultValue, bool allowNegative) { return GetValue(StateUtil.Key(index), defaultValue, allowNegative); }

		protected internal string GetValue(string key)
		{
			return GetValue<string>(key, string.Empty);
		}

		protected internal bool HasValue(string key)
		{
			// A stored null counts as no value.
			return _viewState != null && _viewState[key] != null;
		}

		protected internal bool HasValue(int index)
		{
			return HasValue(StateUtil.Key(index));
		}

		protected internal virtual void SetValue(string key, object value)
		{
			// Writing always goes through the ViewState getter, so the first write creates the
			// bag.
			ViewState[key] = value;
			// While tracking, the key is marked dirty explicitly, so it is saved even when the
			// value equals the one loaded.
			if (_tracking)
				ViewState.SetItemDirty(key, true);
			OnPropertyChange(key, value);
		}

		/// <summary>Called after a value changed.</summary>
		protected virtual void OnPropertyChange(string id, object value) { }

		/// <summary>Stores a value; the default value clears it.</summary>
		protected internal void SetValue(string key, object value, object defaultValue)
		{
			// Storing the default removes the key instead, which keeps view state small.
			// OnPropertyChange fires only if a value was actually removed, and it receives the
			// default value. Equals compares boxed values by value, so SetValue("a", 0, 0) clears
			// "a".
			if (Equals(value, defaultValue))
			{
				if (_viewState != null && _viewState[key] != null)
				{
					_viewState.Remove(key);
					OnPropertyChange(key, value);
				}
			}
			else
				SetValue(key, value);
		}

		protected internal void SetValue(int index, object value, object defaultValue)
		{
			SetValue(StateUtil.Key(index), value, defaultValue);
		}

		protected internal void SetValue<T>(string key, T value)
		{
			SetValue(key, (object)value);
		}

		protected internal void SetValue(int index, object value)
		{
			SetValue(StateUtil.Key(index), value);
		}

		protected internal void ClearValue(string key)
		{
			// Unlike the three-argument SetValue, this raises no OnPropertyChange.
			if (_viewState != null)
				_viewState.Remove(key);
		}

		/// <summary>UI flags are kept with the other values (key "f" + flag), so they take part in view state.</summary>
		protected internal void SetValue(ClientUIFlags flag, DefaultableBoolean value)
		{
			// Stored as the enum's integer, so it reads back through GetValue<int>.
			SetValue(FlagKey(flag), (int)value);
		}

		private static string FlagKey(ClientUIFlags flag)
		{
			// For example, Selected (3) is stored under "f3", apart from the plain numbered
			// positional keys.
			return "f" + ((int)flag).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Flag setter called with an explicit type argument (SetValue&lt;DefaultableBoolean&gt;(flag, value)).</summary>
		protected internal void SetValue<T>(ClientUIFlags flag, DefaultableBoolean value)
		{
			SetValue(flag, value);
		}

		protected internal DefaultableBoolean GetValue(ClientUIFlags flag)
		{
			// NotSet when the flag was never stored.
			return (DefaultableBoolean)GetValue<int>(FlagKey(flag), (int)DefaultableBoolean.NotSet);
		}

		protected void EnsureFlag(ClientUIFlags flag, DefaultableBoolean value)
		{
			// Only fills flags that are still NotSet, so values set explicitly or loaded from
			// state are kept.
			if (GetValue(flag) == DefaultableBoolean.NotSet)
				SetValue(flag, value);
		}

		protected void EnsureFlag(ClientUIFlags flag, bool value)
		{
			EnsureFlag(flag, value ? DefaultableBoolean.True : DefaultableBoolean.False);
		}

		/// <summary>
		/// Called by SaveClientProperties before client state is written, so overrides can fill
		/// defaults with EnsureFlag.
		/// </summary>
		protected virtual void EnsureFlags() { }

		/// <summary>Marks every stored value dirty so it is saved with view state.</summary>
		public virtual void SetDirty()
		{
			// Marks the whole bag dirty, so every value is saved even if it has not changed since
			// tracking began.
			if (_viewState != null)
				_viewState.SetDirty(true);
		}
		#endregion

		#region Client state
		/// <summary>Stores a value sent to the client only (not kept in view state).</summary>
		protected virtual void WriteClientOnlyProperty(string name, object value)
		{
			// Created on first use; these values never enter the StateBag.
			if (_clientOnly == null)
				_clientOnly = new Dictionary<string, object>();
			_clientOnly[name] = value;
		}

		protected internal IDictionary<string, object> ClientOnlyProperties
		{
			// Reading this creates an empty dictionary when none exists yet.
			get { return _clientOnly ?? (_clientOnly = new Dictionary<string, object>()); }
		}

		protected virtual void SaveClientProperties() { EnsureFlags(); }
		protected virtual void SaveClientObjects(ArrayList propertyObjectList) { }
		protected virtual void SaveClientCollections(ArrayList collectionList) { }
		protected virtual int LoadClientObjects(object[] objects) { return 0; }
		protected virtual void LoadClientCollections(object[] collections) { }
		protected virtual void LoadClientObjectsTransactionList() { }
		protected virtual void LoadClientCollectionsTransactionList(object[] collections) { }
		/// <summary>
		/// Each posted pair goes through SetValue, so it is marked dirty and raises
		/// OnPropertyChange just like a change made in code.
		/// </summary>
		protected virtual void LoadClientPropsTransactionList(Dictionary<string, object> list)
		{
			if (list == null)
				return;
			foreach (KeyValuePair<string, object> p in list)
				SetValue(p.Key, p.Value);
		}
		protected virtual void WriteAdditionalClientProperties(StringBuilder builder) { }

		/// <summary>Writes the client state of this object as JSON-like text.</summary>
		protected virtual void WriteClientState(StringBuilder output)
		{
			// Runs first so that EnsureFlags can fill defaults before anything is written.
			SaveClientProperties();
			output.Append('[');
			bool first = true;
			// Only client-only values are written here, not StateBag values. Each becomes
			// "name":"value", with both sides JavaScript-escaped and the value as invariant text;
			// for example, {"t": 1.5} gives ["t":"1.5"].
			if (_clientOnly != null)
				foreach (KeyValuePair<string, object> p in _clientOnly)
				{
					if (!first) output.Append(',');
					first = false;
					output.Append('"').Append(HttpUtility.JavaScriptStringEncode(p.Key)).Append("\":\"")
						.Append(HttpUtility.JavaScriptStringEncode(Convert.ToString(p.Value, CultureInfo.InvariantCulture))).Append('"');
				}
			// Subclasses append further entries after those pairs and before the closing bracket.
			WriteAdditionalClientProperties(output);
			output.Append(']');
		}

		void IClientState.LoadClientState(object[] state)
		{
			if (state == null)
				return;
			// A shorter array loads only the slots it has, and a slot that is not an object array
			// arrives as null.
			if (state.Length > 0)
				((IClientState)this).LoadClientProperties(state[0] as object[]);
			if (state.Length > 1)
				LoadClientObjects(state[1] as object[]);
			if (state.Length > 2)
				LoadClientCollections(state[2] as object[]);
		}

		void IClientState.LoadClientProperties(object[] props)
		{
			if (props == null)
				return;
			// Position i is stored under key "i". Null entries are skipped, so values the client
			// did not send keep their current state.
			for (int i = 0; i < props.Length; i++)
				if (props[i] != null)
					SetValue(i, props[i]);
		}

		/// <summary>
		/// Gives subclasses access to the explicit interface method.
		/// </summary>
		protected internal void LoadClientProperties(object[] props) { ((IClientState)this).LoadClientProperties(props); }

		void IClientState.LoadPositionalProperty(int index, object value) { SetValue(index, value); }
		void IClientState.LoadOccasionalProperty(string name, object value) { SetValue(name, value); }
		void IClientState.LoadTransationList(bool deferLoadPostDataProcessing) { LoadClientObjectsTransactionList(); }
		void IClientState.WriteClientState(StringBuilder output) { WriteClientState(output); }
		#endregion

		#region View state
		protected bool IsTrackingViewState { get { return _tracking; } }

		protected virtual void TrackViewState()
		{
			// Set before the bag is touched, so a bag created later also tracks.
			_tracking = true;
			if (_viewState != null)
				((IStateManager)_viewState).TrackViewState();
		}

		protected virtual object SaveViewState()
		{
			// Null when nothing was ever stored.
			return _viewState == null ? null : ((IStateManager)_viewState).SaveViewState();
		}

		protected virtual void LoadViewState(object savedState)
		{
			// Uses the ViewState getter, so a bag exists to receive the loaded values.
			if (savedState != null)
				((IStateManager)ViewState).LoadViewState(savedState);
		}

		bool IStateManager.IsTrackingViewState { get { return IsTrackingViewState; } }
		void IStateManager.TrackViewState() { TrackViewState(); }
		object IStateManager.SaveViewState() { return SaveViewState(); }
		void IStateManager.LoadViewState(object state) { LoadViewState(state); }
		#endregion

		/// <summary>Copies the stored values of this object onto another of the same kind.</summary>
		public virtual void CopyTo(ObjectBase target)
		{
			// Values go through target.SetValue, so the target marks them dirty if it is tracking
			// and raises OnPropertyChange. The stored objects are handed over by reference, not
			// deep-copied.
			if (target == null || _viewState == null)
				return;
			foreach (string key in _viewState.Keys)
				target.SetValue(key, _viewState[key]);
		}

		public virtual object Clone()
		{
			// MemberwiseClone would leave the copy sharing the bag and dictionary, so both are
			// nulled and the values copied in. Client-only values are not carried over; the owner
			// and the tracking flag are kept as they are.
			ObjectBase copy = (ObjectBase)MemberwiseClone();
			copy._viewState = null;
			copy._clientOnly = null;
			CopyTo(copy);
			return copy;
		}

		/// <summary>Resets the object to its defaults.</summary>
		public virtual void Reset()
		{
			// Client-only values and the tracking state are kept.
			if (_viewState != null)
				_viewState.Clear();
		}

		public override string ToString()
		{
			// Empty when nothing is stored.
			return IsEmpty ? string.Empty : "(Has Data)";
		}
	}

	/// <summary>
	/// Records additions, removals, moves and clears of an ObjectCollection so that items added in code are recreated
	/// on postback before their view state is applied.
	/// </summary>
	public class ViewStateJournal
	{
		/// <summary>
		/// Each record is "operation:index:type", for example "t:2:Item"; moves are recorded as
		/// "m:old:new".
		/// </summary>
		private readonly List<string> _records = new List<string>();
		/// <summary>
		/// Set during LoadJournalState, so changes the replay makes to the collection are not
		/// recorded again.
		/// </summary>
		private bool _replaying;

		public virtual void AddRecord(int index, string operation, object item)
		{
			if (_replaying)
				return;
			// A clear makes earlier records pointless, so they are dropped and the clear becomes
			// the first record.
			if (operation == "c")
				_records.Clear();
			string type = string.Empty;
			ICollectionObject co = item as ICollectionObject;
			if (co != null)
				type = co.GetObjectType() ?? string.Empty;
			// '|' is removed from the type name because it separates records in the saved string.
			_records.Add(operation + ":" + index.ToString(CultureInfo.InvariantCulture) + ":" + type.Replace("|", ""));
		}

		public virtual void AddMoveRecord(int oldIndex, int newIndex)
		{
			if (_replaying)
				return;
			_records.Add("m:" + oldIndex.ToString(CultureInfo.InvariantCulture) + ":" + newIndex.ToString(CultureInfo.InvariantCulture));
		}

		public bool HasRecords { get { return _records.Count > 0; } }

		public virtual object SaveJournalState()
		{
			// Null when there is nothing to replay; records "t:0:Item" and "r:1:" are saved as
			// "t:0:Item|r:1:".
			return _records.Count == 0 ? null : string.Join("|", _records.ToArray());
		}

		public virtual void LoadJournalState(ObjectCollection collection, string state)
		{
			if (string.IsNullOrEmpty(state))
				return;
			// The loaded records replace any in memory, so later changes are recorded on top of
			// the posted history.
			_records.Clear();
			_records.AddRange(state.Split('|'));
			_replaying = true;
			try
			{
				foreach (string rec in _records)
				{
					// Split into at most three parts, so a type name containing ':' stays whole.
					string[] parts = rec.Split(new char[] { ':' }, 3);
					int index = int.Parse(parts[1], CultureInfo.InvariantCulture);
					switch (parts[0])
					{
						case "c":
						case "pc":
							collection.ClearList();
							break;
						case "t":
							// The collection builds a new object from the recorded type name; an
							// index outside the current list is passed as -1.
							ICollectionObject item = collection.CreateCollectionObject(parts[2]);
							if (item != null)
								collection.InternalInsert(index < 0 || index >= collection.Count ? -1 : index, item);
							break;
						case "r":
							// Removals at an index outside the list are ignored.
							if (index >= 0 && index < collection.Count)
								collection.RemoveAt(index);
							break;
						case "m":
							int to = int.Parse(parts[2], CultureInfo.InvariantCulture);
							if (index >= 0 && index < collection.Count)
							{
								// The target is capped at the count after removal, so a move past
								// the end puts the object last.
								object o = collection.GetItem(index);
								((IList)collection).RemoveAt(index);
								((IList)collection).Insert(Math.Min(to, collection.Count), o);
							}
							break;
					}
				}
			}
			finally
			{
				// Reset even when a record fails, so later changes are recorded again.
				_replaying = false;
			}
		}
	}
}
