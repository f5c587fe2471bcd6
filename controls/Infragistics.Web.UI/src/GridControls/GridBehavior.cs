// Grid behaviors: the behavior base class, its collections (grid, band and editing behaviors), the client
// events base of behaviors, the editable behavior base and the image buttons behaviors render; written from
// the behaviors of part 039 and the pages that create and read them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>What the grid and its bot call on every behavior.</summary>
	public interface IGridBehavior
	{
		void OnUnload();
		void RegisterScripts(List<ScriptReference> scriptReferences);
		int GetRoleCount();
		RoleInfo GetRoleInfo(int index);
		void OnAction(string actionType, object id, object value, object tag);
	}

	public interface ISelectionBehavior : IBehaviorInterface
	{
		SelectedCellCollection SelectedCells { get; }
		SelectedRowCollection SelectedRows { get; }
	}

	/// <summary>Base of the grid behaviors (paging, sorting, selection, ...).</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class GridBehavior : ObjectBase, ICollectionObject, IGridBehavior
	{
		private GridBehaviorCollection _ownerCollection;
		private ClientEventsBase _clientEvents;
		private bool _loaded;
		private GridBehaviorEvents.RegisterScriptsHandler _registerScripts;
		private List<Pair> _eventList;

		/// <summary>The view state key of Enabled.</summary>
		protected const string ENABLED = "Enabled";

		protected GridBehavior() : base(false) { }

		/// <summary>The changes collected during a post back, raised as server events by RaiseServerEvents.</summary>
		protected List<Pair> EventList
		{
			get
			{
				if (_eventList == null)
				{
					_eventList = new List<Pair>();
				}
				return _eventList;
			}
		}

		/// <summary>The css class of a style role of the behavior, followed by the class set by the user.</summary>
		protected string ResolveCssClass(string cssClass, int roleIndex)
		{
			RoleInfo role = roleIndex < this.GetRoleCount() ? this.GetRoleInfo(roleIndex) : null;
			string roleClass = role == null || this.Grid == null ? string.Empty : this.Grid.RunBot.StyleBot.GetStyleClassString(role.Name);
			if (string.IsNullOrEmpty(cssClass))
			{
				return roleClass;
			}
			return string.IsNullOrEmpty(roleClass) ? cssClass : roleClass + " " + cssClass;
		}

		/// <summary>The name the behavior is known by on the client and in the collection.</summary>
		public abstract string Name { get; }

		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public virtual bool Enabled
		{
			get { return this.GetValue<bool>("Enabled", true); }
			set { this.SetValue("Enabled", value); }
		}

		/// <summary>The collection that holds the behavior.</summary>
		[Browsable(false)]
		public GridBehaviorCollection OwnerCollection
		{
			get { return _ownerCollection; }
		}

		/// <summary>The grid the behavior acts on.</summary>
		[Browsable(false)]
		public WebDataGrid Grid
		{
			get
			{
				if (_ownerCollection == null)
				{
					return null;
				}
				return _ownerCollection.Grid;
			}
		}

		/// <summary>The run bot of the control that owns the behavior.</summary>
		protected RunBot ControlRunBot
		{
			get
			{
				IControlMain main = _ownerCollection == null ? null : _ownerCollection.ControlMain as IControlMain;
				return main == null ? null : main.RunBot;
			}
		}

		[Browsable(false)]
		public ClientEventsBase ClientEvents
		{
			get
			{
				if (_clientEvents == null)
				{
					_clientEvents = this.CreateClientEvents();
				}
				return _clientEvents;
			}
		}

		protected virtual ClientEventsBase CreateClientEvents()
		{
			return null;
		}

		/// <summary>True when the behavior needs the grid to bind its rows again.</summary>
		protected virtual bool RequiresDataBinding
		{
			get { return false; }
		}

		#region Life cycle

		internal void Load()
		{
			if (_loaded)
			{
				return;
			}
			_loaded = true;
			if (this.Grid != null)
			{
				_registerScripts = new GridBehaviorEvents.RegisterScriptsHandler(this.BehaviorEvents_RegisterScripts);
				this.Grid.BehaviorEvents.RegisterScripts += _registerScripts;
			}
			this.OnLoad();
		}

		internal void Unload()
		{
			if (!_loaded)
			{
				return;
			}
			_loaded = false;
			if (_registerScripts != null && this.Grid != null)
			{
				this.Grid.BehaviorEvents.RegisterScripts -= _registerScripts;
			}
			_registerScripts = null;
			this.OnUnload();
		}

		private void BehaviorEvents_RegisterScripts(object sender, RegisterScriptsEventArgs e)
		{
			this.RegisterScripts(e.ScriptReferences);
		}

		/// <summary>Called when the behavior joins a loaded grid.</summary>
		protected virtual void OnLoad() { }

		/// <summary>Called when the behavior leaves the grid.</summary>
		protected virtual void OnUnload() { }

		/// <summary>Called when the behaviors are partially cleared.</summary>
		protected virtual void OnPartialClear() { }

		internal void PartialClear()
		{
			this.OnPartialClear();
		}

		protected virtual void RegisterScripts(List<ScriptReference> scriptReferences) { }

		protected virtual int GetRoleCount()
		{
			return 0;
		}

		protected virtual RoleInfo GetRoleInfo(int index)
		{
			return null;
		}

		/// <summary>Carries out an action the client asked for.</summary>
		protected virtual void OnAction(string actionType, object id, object value, object tag) { }

		protected virtual void OnCallbackCreated(CallbackObject callbackObject) { }

		protected virtual void OnCallbackRender(CallbackObject callbackObject, StringBuilder responseJSONString) { }

		internal void CallbackCreated(CallbackObject callbackObject)
		{
			this.OnCallbackCreated(callbackObject);
		}

		internal void CallbackRender(CallbackObject callbackObject, StringBuilder responseJSONString)
		{
			this.OnCallbackRender(callbackObject, responseJSONString);
		}

		/// <summary>A command bubbled up from a template; true when the behavior handled it.</summary>
		protected virtual bool OnItemCommand(object source, HandleCommandEventArgs args)
		{
			return false;
		}

		internal bool HandleItemCommand(object source, HandleCommandEventArgs args)
		{
			return this.OnItemCommand(source, args);
		}

		/// <summary>Raises the server events the behavior collected during the post back.</summary>
		protected internal virtual void RaiseServerEvents() { }

		/// <summary>Loads a property the client sent by its position.</summary>
		protected virtual void LoadPositionalProperty(int index, object value)
		{
			this.SetValue(index, value);
		}

		#endregion

		public virtual void CopyTo(ObjectBase obj, bool deep)
		{
			base.CopyTo(obj);
		}

		public override void CopyTo(ObjectBase obj)
		{
			this.CopyTo(obj, false);
		}

		#region IGridBehavior

		void IGridBehavior.OnUnload()
		{
			this.Unload();
		}

		void IGridBehavior.RegisterScripts(List<ScriptReference> scriptReferences)
		{
			this.RegisterScripts(scriptReferences);
		}

		int IGridBehavior.GetRoleCount()
		{
			return this.GetRoleCount();
		}

		RoleInfo IGridBehavior.GetRoleInfo(int index)
		{
			return this.GetRoleInfo(index);
		}

		void IGridBehavior.OnAction(string actionType, object id, object value, object tag)
		{
			this.OnAction(actionType, id, value, tag);
		}

		#endregion

		#region ICollectionObject

		int ICollectionObject.Index
		{
			get { return _ownerCollection == null ? -1 : _ownerCollection.IndexOf(this); }
		}

		string ICollectionObject.GetObjectType()
		{
			return this.GetType().AssemblyQualifiedName;
		}

		void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
		{
			_ownerCollection = owner as GridBehaviorCollection;
		}

		void ICollectionObject.SetDirty()
		{
			this.SetDirty();
		}

		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
		{
			this.Unload();
			_ownerCollection = null;
		}

		#endregion
	}

	/// <summary>A collection of grid behaviors.</summary>
	public class GridBehaviorCollection : ObjectCollection
	{
		private object _owner;

		public GridBehaviorCollection() : base() { }

		public GridBehaviorCollection(object owner, WebControl controlMain) : base()
		{
			_owner = owner;
			this.ControlMain = controlMain;
		}

		/// <summary>The object that holds the collection: a grid, a band or a behavior container.</summary>
		public new object Owner
		{
			get { return _owner ?? this.ControlMain; }
			set { _owner = value; }
		}

		public new WebControl ControlMain
		{
			get { return base.ControlMain; }
			set { base.ControlMain = value; }
		}

		/// <summary>The grid the behaviors act on.</summary>
		public WebDataGrid Grid
		{
			get { return this.ControlMain as WebDataGrid; }
		}

		public GridBehavior this[int index]
		{
			get { return (GridBehavior)this.List[index]; }
		}

		public int Add(GridBehavior behavior)
		{
			int index = this.InternalAdd(behavior);
			if (this.Grid != null && this.Grid.IsInitialized)
			{
				behavior.Load();
			}
			return index;
		}

		public void Remove(GridBehavior behavior)
		{
			base.Remove(behavior);
		}

		/// <summary>The behavior of the type, created and added when the collection has none.</summary>
		public T CreateBehavior<T>() where T : GridBehavior, new()
		{
			T behavior = this.GetBehavior<T>();
			if (behavior == null)
			{
				behavior = new T();
				this.Add(behavior);
			}
			return behavior;
		}

		/// <summary>The behavior of the type, or null.</summary>
		public T GetBehavior<T>() where T : GridBehavior
		{
			return this.GetBehaviorByType(typeof(T)) as T;
		}

		/// <summary>The behavior of the name, or null.</summary>
		public GridBehavior GetBehavior(string name)
		{
			foreach (GridBehavior behavior in this.List)
			{
				if (behavior.Name == name)
				{
					return behavior;
				}
			}
			return null;
		}

		public GridBehavior GetBehaviorByType(Type type)
		{
			foreach (GridBehavior behavior in this.List)
			{
				if (behavior.GetType() == type)
				{
					return behavior;
				}
			}
			foreach (GridBehavior behavior in this.List)
			{
				if (type.IsAssignableFrom(behavior.GetType()))
				{
					return behavior;
				}
			}
			return null;
		}

		public T GetBehaviorByInterface<T>() where T : class
		{
			foreach (GridBehavior behavior in this.List)
			{
				if (behavior is T && behavior.Enabled)
				{
					return behavior as T;
				}
			}
			return null;
		}

		/// <summary>Loads every behavior into the grid.</summary>
		public void LoadBehaviors()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Load();
			}
		}

		public void UnloadBehaviors()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].Unload();
			}
		}

		public void PartialClear()
		{
			this.PartiallyClearBehaviors();
		}

		/// <summary>The index of the first record shown, from the behaviors that show a slice of the rows (paging, virtual scrolling).</summary>
		internal int GetRecordOffsetIndex(GridBehaviorCollection behaviors)
		{
			int offset = 0;
			for (int i = 0; i < behaviors.Count; i++)
			{
				IRecordOffsetIndex offsetBehavior = behaviors[i] as IRecordOffsetIndex;
				if (offsetBehavior != null && behaviors[i].Enabled)
				{
					offset += offsetBehavior.RecordOffsetIndex;
				}
			}
			return offset;
		}

		public void PartiallyClearBehaviors()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].PartialClear();
			}
		}

		/// <summary>The number of style roles of all behaviors, nested containers included.</summary>
		internal int GetRoleCount()
		{
			int count = 0;
			for (int i = 0; i < this.Count; i++)
			{
				count += ((IGridBehavior)this[i]).GetRoleCount();
				IGridBehaviorContainer container = this[i] as IGridBehaviorContainer;
				if (container != null && container.Behaviors != null)
				{
					count += container.Behaviors.GetRoleCount();
				}
			}
			return count;
		}

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			Type type = Type.GetType(objectType, false);
			if (type == null)
			{
				type = typeof(GridBehavior).Assembly.GetType(typeof(GridBehavior).Namespace + "." + objectType, false);
			}
			return type == null ? null : Activator.CreateInstance(type) as ICollectionObject;
		}
	}

	/// <summary>The behaviors of a grid, with a property for each kind.</summary>
	public class Behaviors : GridBehaviorCollection
	{
		public Behaviors() : base() { }

		public Behaviors(object owner, WebControl controlMain) : base(owner, controlMain) { }

		public Activation Activation { get { return this.CreateBehavior<Activation>(); } }
		public ColumnFixing ColumnFixing { get { return this.CreateBehavior<ColumnFixing>(); } }
		public ColumnMoving ColumnMoving { get { return this.CreateBehavior<ColumnMoving>(); } }
		public ColumnResizing ColumnResizing { get { return this.CreateBehavior<ColumnResizing>(); } }
		public EditingCore EditingCore { get { return this.CreateBehavior<EditingCore>(); } }
		public Filtering Filtering { get { return this.CreateBehavior<Filtering>(); } }
		public Paging Paging { get { return this.CreateBehavior<Paging>(); } }
		public RowEditingTemplate RowEditTemplate { get { return this.CreateBehavior<RowEditingTemplate>(); } }
		public RowSelectors RowSelectors { get { return this.CreateBehavior<RowSelectors>(); } }
		public Selection Selection { get { return this.CreateBehavior<Selection>(); } }
		public Sorting Sorting { get { return this.CreateBehavior<Sorting>(); } }
		public SummaryRow SummaryRow { get { return this.CreateBehavior<SummaryRow>(); } }
		public VirtualScrolling VirtualScrolling { get { return this.CreateBehavior<VirtualScrolling>(); } }
	}

	/// <summary>The behaviors of a band of the hierarchical grid.</summary>
	public class BandBehaviors : Behaviors
	{
		public BandBehaviors() : base() { }

		public BandBehaviors(object owner, WebControl controlMain) : base(owner, controlMain) { }
	}

	/// <summary>The editing behaviors held by EditingCore.</summary>
	public class EditingBehaviorCollection : GridBehaviorCollection
	{
		public EditingBehaviorCollection(EditingCore owner, WebControl controlMain) : base(owner, controlMain) { }

		public CellEditing CellEditing { get { return this.CreateBehavior<CellEditing>(); } }
		public RowEditingTemplate RowEditTemplate { get { return this.CreateBehavior<RowEditingTemplate>(); } }
	}

	/// <summary>Base of the client events of the behaviors.</summary>
	public abstract class BehaviorClientEventsBase : ClientEventsBase
	{
		protected BehaviorClientEventsBase(WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	}

	/// <summary>Base of the behaviors that edit cells (cell editing and filtering) and keep per-column settings.</summary>
	public abstract class EditableBehaviorBase : GridBehavior, IColumnSettings
	{
		private ColumnSettingCollection _columnSettings;
		private GridBehaviorEvents.PreRenderHandler _preRender;

		public abstract ColumnSettingCollection CreateColumnSettings();

		/// <summary>True once the column settings have been created.</summary>
		protected bool HasColumnSettings
		{
			get { return _columnSettings != null; }
		}

		ColumnSettingCollection IColumnSettings.ColumnSettings
		{
			get
			{
				if (_columnSettings == null)
				{
					_columnSettings = this.CreateColumnSettings();
				}
				return _columnSettings;
			}
		}

		string IColumnSettings.ItemName
		{
			get { return "Column"; }
		}

		/// <summary>Whether the bands inherit the settings of this behavior.</summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool EnableInheritance
		{
			get { return this.GetValue<bool>("EnableInheritance", false); }
			set { this.SetValue("EnableInheritance", value); }
		}

		protected override void OnLoad()
		{
			base.OnLoad();
			if (_preRender == null && this.Grid != null)
			{
				_preRender = new GridBehaviorEvents.PreRenderHandler(this.BehaviorEvents_PreRender);
				this.Grid.BehaviorEvents.PreRender += _preRender;
			}
		}

		protected override void OnUnload()
		{
			if (_preRender != null && this.Grid != null)
			{
				this.Grid.BehaviorEvents.PreRender -= _preRender;
			}
			_preRender = null;
			base.OnUnload();
		}

		/// <summary>Called before the grid renders.</summary>
		protected virtual void BehaviorEvents_PreRender(object sender) { }

		protected override object SaveViewState()
		{
			object settings = _columnSettings == null ? null : ((IStateManager)_columnSettings).SaveViewState();
			return new object[] { base.SaveViewState(), settings };
		}

		protected override void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null || state.Length != 2)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state[0]);
			if (state[1] != null)
			{
				((IStateManager)((IColumnSettings)this).ColumnSettings).LoadViewState(state[1]);
			}
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (_columnSettings != null)
			{
				((IStateManager)_columnSettings).TrackViewState();
			}
		}
	}

	/// <summary>Client events of the editable behaviors.</summary>
	public class EditableClientEvents : BehaviorClientEventsBase
	{
		public EditableClientEvents(WebControl owner, bool trackViewState) : base(owner, trackViewState) { }
	}

	/// <summary>An image button a behavior renders (expand/collapse, pin, summary, remove ...).</summary>
	public class GridBehaviorsImageButton : Infragistics.Web.UI.Framework.ImageButton
	{
		public GridBehaviorsImageButton(RunBot runBot, string name, string defaultAltText) : base(runBot, name, defaultAltText) { }
	}

	/// <summary>An image a behavior renders (the filter buttons).</summary>
	public class ImageObject : Infragistics.Web.UI.Framework.ImageButton
	{
		public ImageObject(RunBot runBot, string name, string defaultAltText) : base(runBot, name, defaultAltText) { }
	}
}
