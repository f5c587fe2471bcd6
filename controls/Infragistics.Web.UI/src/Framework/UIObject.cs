// Missing framework object model written from its callers: UI objects (items with templates and addresses),
// collection and hierarchical variants, and control objects (panes) that are web controls themselves.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>
	/// Defines objects shown inside a library control that can carry a template and know their
	/// position in it, and the control-side variants that are web controls themselves. Collection
	/// members learn their owner through OnAddedToCollection and OnRemovedFromCollection, and work
	/// out Index and FullAddress by searching that owner. Hierarchical items build their child
	/// collection on first use and save their own state and their children's as one Pair.
	/// ControlObject keeps values in its own ViewState under a string key or a positional index
	/// mapped through StateUtil.Key. Positional client state is loaded into those same keys.
	/// </summary>
	public enum ClientUIFlagType { Boolean = 0, DefaultableBoolean = 1 }

	/// <summary>An object shown in the UI: it can carry a template and knows its address within its control.</summary>
	public abstract class UIObject : ObjectBase, ITemplatedObject
	{
		private ITemplate _template;
		private TemplateContainer _templateContainer;
		private WebControl _controlMain;

		/// <summary>
		/// Passes false for trackViewState, so view-state tracking stays off unless the other
		/// constructor is used.
		/// </summary>
		protected UIObject() : base(false) { }
		protected UIObject(bool trackViewState) : base(trackViewState) { }

		/// <summary>The control that owns this object.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual WebControl ControlMain
		{
			get { return _controlMain; }
			set { _controlMain = value; }
		}

		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TemplateContainer))]
		public virtual ITemplate Template
		{
			get { return _template; }
			set { _template = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemplateContainer TemplateContainer
		{
			get { return _templateContainer; }
			set { _templateContainer = value; }
		}

		[Browsable(false)]
		public bool HasTemplate { get { return _templateContainer != null; } }

		/// <summary>
		/// Detaches the container from its parent's Controls before dropping it, so the
		/// instantiated content stops rendering. Template is kept, so the content can be
		/// instantiated again. A second call finds null and does nothing.
		/// </summary>
		public virtual void ClearTemplate()
		{
			if (_templateContainer != null)
			{
				if (_templateContainer.Parent != null)
					_templateContainer.Parent.Controls.Remove(_templateContainer);
				_templateContainer = null;
			}
		}

		/// <summary>
		/// Returns the stored three-state value unchanged, unlike the GetValue overloads below,
		/// which turn NotSet into a caller default.
		/// </summary>
		public DefaultableBoolean GetFlag(ClientUIFlags flag) { return GetValue(flag); }

		/// <summary>
		/// The type argument is not used. NotSet gives defaultValue; otherwise True gives true and
		/// False gives false. For example, a flag never set with a default of true returns true.
		/// </summary>
		protected internal bool GetValue(ClientUIFlags flag, bool defaultValue, ClientUIFlagType type)
		{
			DefaultableBoolean v = GetValue(flag);
			if (v == DefaultableBoolean.NotSet)
				return defaultValue;
			return v == DefaultableBoolean.True;
		}

		protected internal T GetValue<T>(ClientUIFlags flag, T defaultValue, ClientUIFlagType type)
		{
			DefaultableBoolean v = GetValue(flag);
			if (v == DefaultableBoolean.NotSet)
				return defaultValue;
			// Only a set flag reaches StateUtil.Convert, as a bool, with defaultValue passed
			// along.
			return StateUtil.Convert<T>(v == DefaultableBoolean.True, defaultValue);
		}

		protected internal void SetValue(ClientUIFlags flag, bool value)
		{
			// This overload stores only True or False and never NotSet, so it cannot return a flag
			// to its default.
			SetValue(flag, value ? DefaultableBoolean.True : DefaultableBoolean.False);
		}
	}

	/// <summary>A UI object that stands in an ObjectCollection.</summary>
	public abstract class CollectionUIObject : UIObject, ICollectionObject, IDataObject
	{
		/// <summary>
		/// Backs both OwnerCollection and Owner, so writing either property changes what both
		/// return.
		/// </summary>
		private ObjectCollection _ownerCollection;
		private object _dataItem;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}

		protected CollectionUIObject() : base(false) { }
		protected CollectionUIObject(bool trackViewState) : base(trackViewState) { }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ObjectCollection OwnerCollection
		{
			get { return _ownerCollection; }
			set { _ownerCollection = value; }
		}

		/// <summary>The collection or object that owns this one.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ObjectCollection Owner
		{
			get { return _ownerCollection; }
			set { _ownerCollection = value; }
		}

		[Browsable(false)]
		public virtual int Index { get { return _ownerCollection == null ? -1 : _ownerCollection.IndexOf(this); } }

		/// <summary>
		/// Uses the invariant culture so the address text does not depend on the server culture. A
		/// detached object's address is "-1".
		/// </summary>
		protected internal override string FullAddress { get { return Index.ToString(CultureInfo.InvariantCulture); } }

		public virtual string GetObjectType() { return GetType().Name; }

		public virtual void OnAddedToCollection(ObjectCollection owner)
		{
			_ownerCollection = owner;
			// Takes the owner's ControlMain only when this object has none, so a control that was
			// assigned explicitly is kept.
			if (owner != null && owner.ControlMain != null && ControlMain == null)
				ControlMain = owner.ControlMain;
		}

		public virtual void OnRemovedFromCollection(ObjectCollection owner)
		{
			// Clears only the owner; ControlMain keeps the control inherited on add.
			_ownerCollection = null;
		}
	}

	/// <summary>A collection UI object that holds child items of its own.</summary>
	public abstract class HierarchicalUIObject : CollectionUIObject, IHierarchicalDataObject
	{
		private string _dataPath;
		private HierarchicalObjectCollection _innerItems;

		protected HierarchicalUIObject() : base(false) { }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DataPath
		{
			get { return _dataPath ?? string.Empty; }
			set { _dataPath = value; }
		}

		/// <summary>Child items, created on first use.</summary>
		protected internal HierarchicalObjectCollection InnerItems
		{
			get
			{
				// Builds the collection on first read. Because the base CreateInnerItems returns
				// null, every read then calls it again and returns null.
				if (_innerItems == null)
				{
					_innerItems = CreateInnerItems();
					if (_innerItems != null)
					{
						// Wires a new collection to this item and its control. It starts tracking
						// if this item already tracks, so changes made after creation are saved.
						_innerItems.InitializeReferences(ControlMain, this);
						if (IsTrackingViewState)
							((IStateManager)_innerItems).TrackViewState();
					}
				}
				return _innerItems;
			}
			set { _innerItems = value; }
		}

		/// <summary>
		/// Tests the field without triggering creation, unlike reading InnerItems.
		/// </summary>
		protected internal bool InnerItemsInitialized { get { return _innerItems != null; } }

		protected virtual HierarchicalObjectCollection CreateInnerItems() { return null; }

		/// <summary>
		/// Also avoids creation, so it reports false until InnerItems has been read and filled.
		/// </summary>
		public virtual bool HasChildren { get { return _innerItems != null && _innerItems.Count > 0; } }

		/// <summary>The item that contains this one, or null at the top.</summary>
		[Browsable(false)]
		public virtual HierarchicalUIObject ParentItem
		{
			// Null when the object is detached or when its collection's Owner is not a
			// hierarchical item, as at the top level.
			get { return OwnerCollection == null ? null : OwnerCollection.Owner as HierarchicalUIObject; }
		}

		[Browsable(false)]
		public virtual int Level
		{
			get
			{
				// Counts ancestors by walking ParentItem on every read: a top-level item is 0 and
				// its child is 1.
				int level = 0;
				for (HierarchicalUIObject p = ParentItem; p != null; p = p.ParentItem)
					level++;
				return level;
			}
		}

		protected internal override string FullAddress
		{
			get
			{
				HierarchicalUIObject p = ParentItem;
				string own = Index.ToString(CultureInfo.InvariantCulture);
				// Joins the indexes from the root with dots. For example, the child at index 3 of
				// the top-level item at index 1 gets "1.3".
				return p == null ? own : p.FullAddress + "." + own;
			}
		}

		/// <summary>
		/// Reads InnerItems, so asking for Children through the interface creates the child
		/// collection.
		/// </summary>
		IList IHierarchicalDataObject.Children { get { return InnerItems; } }

		protected override void TrackViewState()
		{
			base.TrackViewState();
			// Only a collection that already exists is told to track; one created later starts
			// tracking in the InnerItems getter.
			if (_innerItems != null)
				((IStateManager)_innerItems).TrackViewState();
		}

		protected override object SaveViewState()
		{
			object b = base.SaveViewState();
			object c = _innerItems == null ? null : ((IStateManager)_innerItems).SaveViewState();
			// Stores nothing when neither part has state; otherwise it saves a Pair of own state
			// and child state, which LoadViewState expects.
			return b == null && c == null ? null : new Pair(b, c);
		}

		protected override void LoadViewState(object savedState)
		{
			Pair p = savedState as Pair;
			// State that is not a Pair is ignored entirely, including this object's own part.
			if (p == null)
				return;
			base.LoadViewState(p.First);
			// Reading InnerItems here may create the collection so the saved child state has
			// somewhere to load.
			if (p.Second != null && InnerItems != null)
				((IStateManager)InnerItems).LoadViewState(p.Second);
		}

		public override void SetDirty()
		{
			base.SetDirty();
			// Marks children dirty only if their collection was already created.
			if (_innerItems != null)
				_innerItems.SetDirty();
		}
	}

	/// <summary>A collection of hierarchical UI objects; the owner is the parent item or the control.</summary>
	public abstract class HierarchicalObjectCollection : ObjectCollection
	{
		protected HierarchicalObjectCollection() { }

		public HierarchicalUIObject this[int index]
		{
			// Throws InvalidCastException if the stored item is not a HierarchicalUIObject.
			get { return (HierarchicalUIObject)GetItem(index); }
			set { InnerList[index] = value; }
		}
	}

	/// <summary>A web control that is part of a library control (a pane, a header ...).</summary>
	[ToolboxItem(false)]
	public abstract class ControlObject : WebControl, IClientState, IStateManager
	{
		/// <summary>
		/// These forward to Control's protected view-state members, so owners can drive this
		/// control's state through IStateManager.
		/// </summary>
		bool IStateManager.IsTrackingViewState { get { return IsTrackingViewState; } }
		void IStateManager.TrackViewState() { TrackViewState(); }
		object IStateManager.SaveViewState() { return SaveViewState(); }
		void IStateManager.LoadViewState(object state) { LoadViewState(state); }

		private ITemplate _template;
		private bool _templateInstantiated;
		private WebControl _controlMain;

		/// <summary>The library control this object is part of.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WebControl ControlMain
		{
			get { return _controlMain; }
			set { _controlMain = value; }
		}

		protected ControlObject() : base(HtmlTextWriterTag.Div) { }
		protected ControlObject(HtmlTextWriterTag tag) : base(tag) { }

		protected virtual int PropCount { get { return 0; } }

		#region Values
		/// <summary>
		/// The int overloads map the index through StateUtil.Key, so named and positional access
		/// share one ViewState.
		/// </summary>
		protected internal T GetValue<T>(string key, T defaultValue) { return StateUtil.Convert<T>(ViewState[key], defaultValue); }
		protected internal T GetValue<T>(int index, T defaultValue) { return GetValue<T>(StateUtil.Key(index), defaultValue); }
		/// <summary>
		/// A missing or null entry yields defaultValue.
		/// </summary>
		protected internal object GetValue(string key, object defaultValue) { return ViewState[key] ?? defaultValue; }
		protected internal object GetValue(int index, object defaultValue) { return GetValue(StateUtil.Key(index), defaultValue); }
		/// <summary>A unit value, stored as a unit or as its text.</summary>
		protected internal Unit GetValue(string key, Unit defaultValue, bool allowNegative)
		{
			object v = ViewState[key];
			if (v is Unit)
				return (Unit)v;
			// Accepts a stored Unit or its text. Any other type becomes null through the as cast
			// and yields the default.
			return ConvertToUnit(v as string, defaultValue, allowNegative);
		}
		protected internal Unit GetValue(int index, Unit defaultValue, bool allowNegative) { return GetValue(StateUtil.Key(index), defaultValue, allowNegative); }
		protected internal void SetValue(string key, object value) { ViewState[key] = value; }
		protected internal void SetValue(int index, object value) { SetValue(StateUtil.Key(index), value); }
		/// <summary>
		/// An entry stored as null counts as absent.
		/// </summary>
		protected internal bool HasValue(string key) { return ViewState[key] != null; }
		#endregion

		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TemplateContainer))]
		public virtual ITemplate Template
		{
			get { return _template; }
			set { _template = value; }
		}

		[Browsable(false)]
		public bool HasTemplate { get { return _templateInstantiated || (_template != null && HasControls()); } }

		internal void MarkTemplateInstantiated() { _templateInstantiated = true; }

		public virtual void ClearTemplate()
		{
			_templateInstantiated = false;
			// Removes every child control, not only template content; Template itself is kept.
			Controls.Clear();
		}

		/// <summary>Parses a unit; an empty or bad string gives the default.</summary>
		public static Unit ConvertToUnit(string value, Unit defaultValue, bool allowNegative)
		{
			// Parsed with the invariant culture. For example, "10px" gives 10px. With
			// allowNegative false, "-5px" gives the default, and "abc" makes Unit.Parse throw
			// FormatException, which also gives the default.
			if (string.IsNullOrEmpty(value))
				return defaultValue;
			try
			{
				Unit u = Unit.Parse(value, CultureInfo.InvariantCulture);
				if (!allowNegative && u.Value < 0)
					return defaultValue;
				return u;
			}
			catch (FormatException)
			{
				return defaultValue;
			}
		}

		public virtual void SetDirty()
		{
			// Marks every ViewState entry dirty, so all of them are saved and not only the changed
			// ones.
			ViewState.SetDirty(true);
		}

		#region Client state
		private System.Collections.Generic.Dictionary<string, object> _clientOnly;

		/// <summary>Stores a value sent to the client only.</summary>
		protected void WriteClientOnlyProperty(string name, object value)
		{
			// Created on the first write; writing a name again replaces its value.
			if (_clientOnly == null)
				_clientOnly = new System.Collections.Generic.Dictionary<string, object>();
			_clientOnly[name] = value;
		}

		protected virtual void SaveClientProperties() { }

		void IClientState.LoadClientState(object[] state)
		{
			// Uses only the first element, and only when it is an object[]; any other element
			// leaves props null, so nothing loads.
			if (state != null && state.Length > 0)
				((IClientState)this).LoadClientProperties(state[0] as object[]);
		}

		void IClientState.LoadClientProperties(object[] props)
		{
			// Element i is stored under positional key i, and null entries are skipped so they
			// keep existing values. For example, [null, "5px"] sets only index 1.
			for (int i = 0; props != null && i < props.Length; i++)
				if (props[i] != null)
					SetValue(i, props[i]);
		}

		void IClientState.LoadPositionalProperty(int index, object value) { SetValue(index, value); }
		void IClientState.LoadOccasionalProperty(string name, object value) { SetValue(name, value); }
		void IClientState.LoadTransationList(bool deferLoadPostDataProcessing) { }
		void IClientState.WriteClientState(System.Text.StringBuilder output) { }
		#endregion
	}

	/// <summary>A control object that stands in an ObjectCollection.</summary>
	public abstract class CollectionControlObject : ControlObject, ICollectionObject
	{
		private ObjectCollection _ownerCollection;
		private TemplateContainer _templateContainer;

		protected CollectionControlObject() { }

		[Browsable(false)]
		public ObjectCollection OwnerCollection { get { return _ownerCollection; } }

		/// <summary>The container the pane's template is instantiated into, created on first use.</summary>
		[Browsable(false)]
		public TemplateContainer TemplateContainer
		{
			// Created on first read with this control passed in.
			get { return _templateContainer ?? (_templateContainer = new TemplateContainer(this)); }
			set { _templateContainer = value; }
		}

		public virtual int Index { get { return _ownerCollection == null ? -1 : _ownerCollection.IndexOf(this); } }

		protected internal virtual string FullAddress { get { return Index.ToString(CultureInfo.InvariantCulture); } }

		/// <summary>
		/// Lets code in this assembly assign ID.
		/// </summary>
		internal void SetID(string id) { ID = id; }

		public virtual string GetObjectType() { return GetType().Name; }
		/// <summary>
		/// Unlike CollectionUIObject, this does not copy ControlMain from the owner.
		/// </summary>
		public virtual void OnAddedToCollection(ObjectCollection owner) { _ownerCollection = owner; }
		public virtual void OnRemovedFromCollection(ObjectCollection owner) { _ownerCollection = null; }
	}
}
