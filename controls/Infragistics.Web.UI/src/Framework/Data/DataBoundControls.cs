// Missing data-bound control bases written from their callers: data source handling shared by the list (flat) and
// hierarchical controls.
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataBindingCollection = Infragistics.Web.UI.Framework.Data.DataBindingCollection;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>A library control bound to a DataSource object or a data source control (DataSourceID).</summary>
	public abstract class DataBoundControlMain : ControlMain, IDataBoundControl
	{
		private static readonly object EventDataBound = new object();
		private object _dataSource;
		private bool _requiresDataBinding;
		private bool _preRendered;
		private DataBindingManager _dataBindingManager;

		[Bindable(true), DefaultValue(null), Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; OnDataPropertyChanged(); }
		}

		[DefaultValue("")]
		public virtual string DataSourceID
		{
			get { return RunBot.GetValue<string>("DataSourceID", string.Empty); }
			set { RunBot.SetValue("DataSourceID", value); OnDataPropertyChanged(); }
		}

		[DefaultValue("")]
		public virtual string DataMember
		{
			get { return RunBot.GetValue<string>("DataMember", string.Empty); }
			set { RunBot.SetValue("DataMember", value); OnDataPropertyChanged(); }
		}

		protected bool IsBoundUsingDataSourceID { get { return DataSourceID.Length > 0; } }

		protected bool RequiresDataBinding
		{
			get { return _requiresDataBinding; }
			set
			{
				_requiresDataBinding = value;
				if (value && _preRendered && IsBoundUsingDataSourceID)
					EnsureDataBound();
			}
		}

		protected bool IsDataBound { get { return RunBot.GetValue<bool>("_databound", false); } }

		protected void MarkAsDataBound()
		{
			RunBot.SetValue("_databound", true);
		}

		protected virtual void OnDataPropertyChanged()
		{
			RequiresDataBinding = true;
		}

		protected virtual void EnsureDataBound()
		{
			if (RequiresDataBinding && IsBoundUsingDataSourceID)
				DataBind();
		}

		/// <summary>The data source control named by DataSourceID, else the DataSource object.</summary>
		protected object GetDataSourceObject()
		{
			string id = DataSourceID;
			if (id.Length == 0)
				return DataSource;
			return GetDataSource();
		}

		/// <summary>The data source control named by DataSourceID, else the DataSource object (the
		/// hierarchical grid and the explorer bar bind what this returns).</summary>
		protected internal object GetDataSource()
		{
			string id = DataSourceID;
			if (id.Length == 0)
				return DataSource;
			Control c = null;
			for (Control nc = NamingContainer; nc != null && c == null; nc = nc.NamingContainer)
			{
				c = nc.FindControl(id);
				if (nc == Page)
					break;
			}
			if (c == null && Page != null)
				c = Page.FindControl(id);
			if (c == null)
				throw new HttpException("The DataSourceID '" + id + "' of '" + ID + "' does not name a data source control.");
			return c;
		}

		protected virtual DataSourceSelectArguments CreateDataSourceSelectArguments()
		{
			return DataSourceSelectArguments.Empty;
		}

		protected virtual void ClearDataItems() { }

		protected internal DataBindingManager DataBindingManager
		{
			get
			{
				if (_dataBindingManager == null)
					_dataBindingManager = CreateDataBindingManager(this);
				return _dataBindingManager;
			}
		}

		protected virtual DataBindingManager CreateDataBindingManager(WebControl control)
		{
			return null;
		}

		public event EventHandler DataBound
		{
			add { Events.AddHandler(EventDataBound, value); }
			remove { Events.RemoveHandler(EventDataBound, value); }
		}

		protected virtual void OnDataBound(EventArgs e)
		{
			EventHandler h = Events[EventDataBound] as EventHandler;
			if (h != null)
				h(this, e);
		}

		/// <summary>Binds the control's items to its data source through the DataBindingManager.</summary>
		public override void DataBind()
		{
			object source = GetDataSourceObject();
			if (source != null && DataBindingManager != null)
				DataBindingManager.DataBind(source);
			RequiresDataBinding = false;
			MarkAsDataBound();
			OnDataBound(EventArgs.Empty);
		}

		protected override void OnLoad(EventArgs e)
		{
			if (Page != null && IsBoundUsingDataSourceID && (!Page.IsPostBack || !EnableViewState))
				RequiresDataBinding = true;
			base.OnLoad(e);
		}

		protected override void OnPreRender(EventArgs e)
		{
			_preRendered = true;
			EnsureDataBound();
			base.OnPreRender(e);
		}

		void IDataBoundControl.ClearDataItems() { ClearDataItems(); }
		DataSourceSelectArguments IDataBoundControl.CreateDataSourceSelectArguments() { return CreateDataSourceSelectArguments(); }
		string IDataBoundControl.DataMember { get { return DataMember; } }
	}

	/// <summary>A data-bound control with a flat list of items.</summary>
	public abstract class FlatDataBoundControl : DataBoundControlMain
	{
		private DataSourceObject _dataSourceObject;

		/// <summary>Whether bound data is kept in view state between requests.</summary>
		protected internal bool EnableDataViewStateInternal
		{
			get { return RunBot.GetValue<bool>("EnableDataViewState", EnableViewState); }
			set { RunBot.SetValue("EnableDataViewState", value); }
		}

		/// <summary>The view over the control's data source (filter, sort, paging), or null without data.</summary>
		protected internal DataSourceObjectView GetDataView()
		{
			object source = DataSource;
			if (source == null && DataSourceID.Length > 0)
				source = GetDataSourceObject();
			if (source == null)
				return null;
			if (_dataSourceObject == null || _dataSourceObject.DataSource != source)
			{
				_dataSourceObject = new DataSourceObject(this, source);
				_dataSourceObject.DataMember = DataMember;
			}
			return (DataSourceObjectView)_dataSourceObject.GetView(DataMember);
		}

		protected internal abstract ObjectCollection CreateItemsCollection(CollectionUIObject item);
		protected internal abstract CollectionUIObject CreateItem();
	}

	/// <summary>A data-bound control with a tree of items.</summary>
	public abstract class HierarchicalDataBoundControlMain : DataBoundControlMain, IPostBackDataHandler
	{
		private DataBindingCollection _dataBindings;

		[DefaultValue("")]
		public virtual string RootDataMember
		{
			get { return RunBot.GetValue<string>("RootDataMember", string.Empty); }
			set { RunBot.SetValue("RootDataMember", value); }
		}

		/// <summary>Raises the events found in the posted data; derived controls rebind first when needed.</summary>
		protected new virtual void RaisePostDataChangedEvent()
		{
			RunBot.HandleRaisePostDataChangedEvent();
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent() { RaisePostDataChangedEvent(); }
		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			return LoadPostDataCore(postDataKey, postCollection);
		}

		/// <summary>Reads the posted data; derived controls read their own posted fields first.</summary>
		protected virtual bool LoadPostDataCore(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			return LoadPostData(postDataKey, postCollection);
		}

		private readonly RootItem _rootItem = new RootItem();

		/// <summary>Root object of data binding: its children are the control's top-level items.</summary>
		protected internal virtual RootItem RootItem { get { return _rootItem; } }

		protected internal virtual HierarchicalObjectCollection CreateItemsCollection(HierarchicalUIObject item) { return null; }
		protected internal virtual HierarchicalUIObject CreateItem() { return null; }

		/// <summary>The bindings that map data fields to item properties, per level.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual DataBindingCollection DataBindings { get { return _dataBindings ?? (_dataBindings = new DataBindingCollection()); } }
	}
}
