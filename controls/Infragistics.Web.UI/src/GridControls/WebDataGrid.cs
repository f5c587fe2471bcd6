// The flat data grid (BaseGrid and WebDataGrid), written from its callers: the grid behaviors, ContainerGrid,
// WebHierarchicalDataGrid and the pages. It binds its rows on the server from the data source (DataTable,
// DataView, DataSet, IListSource or any IEnumerable), raises InitializeRow for each row, instantiates
// column templates and renders a plain HTML table; paging and sorting post back through ASP.NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;
using Infragistics.Web.UI.ListControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>Base of the data grids: the serializer the grid objects use for client values.</summary>
	public abstract class BaseGrid : FlatDataBoundControl, IXPathDataNavigableParent, IXPathDataNavigableObject
	{
		[Browsable(false)]
		public new RunBot RunBot
		{
			get { return base.RunBot; }
		}

		/// <summary>
		/// Created on first use and then shared by every grid in the process, because the field is
		/// static. GetJSONDataSource serializes each cell value through it.
		/// </summary>
		private static JavaScriptSerializer _serializer;

		public static JavaScriptSerializer JavaScriptSerializer
		{
			get
			{
				if (_serializer == null)
				{
					_serializer = new JavaScriptSerializer();
				}
				return _serializer;
			}
		}

		private GridFieldCollection _fields;
		private XPathDataNavigable _xmlRoot;
		private List<IXPathDataNavigableChild> _xpathChildren;

		/// <summary>
		/// Root of the XPath navigation over the grid. It is built lazily and dropped by ResetXml,
		/// so the next read builds a fresh one.
		/// </summary>
		internal XPathDataNavigable XmlRoot
		{
			get
			{
				if (_xmlRoot == null)
				{
					_xmlRoot = new XPathDataNavigable(this);
				}
				return _xmlRoot;
			}
		}

		/// <summary>
		/// Ordered children that the navigation walks: Fields first, then whatever overrides of
		/// EnsureXPathChildren append (WebDataGrid appends Rows).
		/// </summary>
		internal List<IXPathDataNavigableChild> XPathChildren
		{
			get
			{
				if (_xpathChildren == null)
				{
					_xpathChildren = new List<IXPathDataNavigableChild>();
				}
				return _xpathChildren;
			}
		}

		/// <summary>
		/// Fills the child list only when it is empty and returns true only in that case. This lets
		/// an override append its own children exactly once, after the base's.
		/// </summary>
		protected internal virtual bool EnsureXPathChildren()
		{
			if (_xpathChildren != null && _xpathChildren.Count > 0)
			{
				return false;
			}
			this.XPathChildren.Add(this.Fields);
			return true;
		}

		/// <summary>
		/// Clearing both caches makes the next navigation rebuild the root and run
		/// EnsureXPathChildren again.
		/// </summary>
		protected virtual void ResetXml()
		{
			_xmlRoot = null;
			_xpathChildren = null;
		}

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get { return this.XmlRoot; }
		}

		void IXPathDataNavigableObject.Reset()
		{
			this.ResetXml();
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetFirstChild()
		{
			// The list is filled before it is read, so the first navigation after a reset sees
			// Fields; an empty list yields null.
			this.EnsureXPathChildren();
			return this.XPathChildren.Count > 0 ? this.XPathChildren[0] : null;
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
		{
			// IndexOf returns -1 for an item that is not in the list, so an unknown item and the
			// last item both give null.
			int index = this.XPathChildren.IndexOf(item);
			return index >= 0 && index + 1 < this.XPathChildren.Count ? this.XPathChildren[index + 1] : null;
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
		{
			int index = this.XPathChildren.IndexOf(item);
			// Index 0 has no previous sibling and an unknown item gives -1; both give null.
			return index > 0 ? this.XPathChildren[index - 1] : null;
		}

		private HeaderCaptionCollection _headerCaptions;
		private FooterCaptionCollection _footerCaptions;

		/// <summary>The header captions of the fields.</summary>
		[Browsable(false)]
		public HeaderCaptionCollection HeaderCaptions
		{
			get
			{
				if (_headerCaptions == null)
				{
					// Built over the run-time Fields, not Columns, so the captions follow the
					// fields that a bind generates.
					_headerCaptions = new HeaderCaptionCollection(this.Fields);
				}
				return _headerCaptions;
			}
		}

		/// <summary>The footer captions of the fields.</summary>
		[Browsable(false)]
		public FooterCaptionCollection FooterCaptions
		{
			get
			{
				if (_footerCaptions == null)
				{
					_footerCaptions = new FooterCaptionCollection(this.Fields);
				}
				return _footerCaptions;
			}
		}

		/// <summary>The fields the grid shows at run time: its columns plus the fields generated from the data.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridFieldCollection Fields
		{
			get
			{
				if (_fields == null)
				{
					_fields = new GridFieldCollection(this);
				}
				return _fields;
			}
		}
	}

	[ToolboxData("<{0}:WebDataGrid runat=server></{0}:WebDataGrid>")]
	[UltraLicense("WebDataGrid")]
	[LicenseProvider(typeof(UltraLicenseProvider))]
	[ParseChildren(true)]
	[PersistChildren(false)]
	public class WebDataGrid : BaseGrid, IPostBackEventHandler
	{
		#region Event ids

		/// <summary>
		/// Keys into GridEvents. Each key is a distinct object, so handlers are matched by
		/// reference and one event's handlers never mix with another's.
		/// </summary>
		public static readonly object EventActiveCellChangedID = new object();
		public static readonly object EventCalculateCustomSummaryID = new object();
		public static readonly object EventCalculateSummaryID = new object();
		public static readonly object EventSummaryCalculatedID = new object();
		public static readonly object EventCellSelectionChangedID = new object();
		public static readonly object EventColumnSelectionChangedID = new object();
		public static readonly object EventRowSelectionChangedID = new object();
		public static readonly object EventColumnMovedID = new object();
		public static readonly object EventColumnResizedID = new object();
		public static readonly object EventColumnSortedID = new object();
		public static readonly object EventDataFilteredID = new object();
		public static readonly object EventDataFilteringID = new object();
		public static readonly object EventFixedStateChangedID = new object();
		public static readonly object EventPageChangedID = new object();
		public static readonly object EventRowAddedID = new object();
		public static readonly object EventRowAddingID = new object();
		public static readonly object EventRowDeletedID = new object();
		public static readonly object EventRowDeletingID = new object();
		public static readonly object EventRowUpdatedID = new object();
		public static readonly object EventRowUpdatingID = new object();
		private static readonly object EventInitializeRowID = new object();
		private static readonly object EventItemCommandID = new object();
		private static readonly object EventHeaderCheckBoxClickedID = new object();

		#endregion

		#region Members

		/// <summary>
		/// Keys under which RunBot stores these settings; a key with no stored value reads back as
		/// the default given at its property.
		/// </summary>
		protected const string AUTOGENERATECOLUMNS_PROP = "AutoGenerateColumns";
		protected const string SHOWHEADER_PROP = "ShowHeader";
		protected const string SHOWFOOTER_PROP = "ShowFooter";
		protected const string CELLSPACING_PROP = "CellSpacing";
		protected const string DEFAULTCOLUMNWIDTH_PROP = "DefaultColumnWidth";
		protected const string ITEMCSSCLASS_PROP = "ItemCssClass";
		protected const string ALTITEMCSSCLASS_PROP = "AltItemCssClass";
		protected const string HEADERCSSCLASS = "HeaderCaptionCssClass";
		protected const string FOOTERCSSCLASS = "FooterCaptionCssClass";

		private GridFieldCollection _columns;
		private ControlDataRecordCollection _rows;
		private EventHandlerList _gridEvents;
		private GridBehaviorEvents _behaviorEvents;
		protected internal GridBehaviorCollection _behaviors;
		private GridDataBot _dataBot;
		private EditorProviderCollection _editorProviders;
		private GridClientEvents _clientEvents;
		private DataGridAutoPostBackFlags _autoPostBackFlags;
		private ClientBindingDataContext _clientBindingDataContext;
		private List<ClientBinding> _clientBindingSettings;
		private DataFieldCollection _unboundFields;
		private Control _templatesHolder;
		private ITemplate _emptyRowsTemplate;
		private TemplateContainer _emptyRowsTemplateContainer;
		private ITemplate _errorTemplate;
		private TemplateContainer _errorTemplateContainer;
		private Control _templateHolder;
		/// <summary>
		/// Set in OnLoad, before the behaviors load.
		/// </summary>
		protected internal bool _isLoaded;
		/// <summary>
		/// List of key positions that hold dates, each followed by a comma, such as "0,2,".
		/// FixIdPair looks up each position as its number plus a comma. An empty value means there
		/// are no date keys, which HasDateDataKey reports.
		/// </summary>
		protected internal string _dateIndeces = string.Empty;
		private bool _isDataBinding;
		private bool _requireRecordsClear;
		private bool _needsDataSourceInvalidated;
		private bool _viewStateLoaded;
		private bool _isInitialized;
		private bool _isError;
		private string _errorMessage;
		private string _errorStackTrace;
		/// <summary>
		/// Row count of the last bind. It is saved with _totalRowCount in control state, so both
		/// survive a post back even with view state off.
		/// </summary>
		private int _rowCount;
		/// <summary>
		/// -1 until a bind counts the data; until then TotalRowCount falls back to Rows.Count.
		/// </summary>
		private int _totalRowCount = -1;
		/// <summary>
		/// Items resolved by the last bind; InvalidateDataSource and ClearDataSource set it back to
		/// null.
		/// </summary>
		private IEnumerable _dataItems;

		#endregion

		public WebDataGrid() : base()
		{
		}

		#region Events

		/// <summary>Fires for each row once it is bound to its data item.</summary>
		public event InitializeRowEventHandler InitializeRow
		{
			// Handlers are stored in GridEvents under the event's key object. OnInitializeRow
			// reads them back, and SkipInitializeRow checks whether there are any before a
			// RowEventArgs is built for each row.
			add { this.GridEvents.AddHandler(EventInitializeRowID, value); }
			remove { this.GridEvents.RemoveHandler(EventInitializeRowID, value); }
		}

		/// <summary>Fires when a control inside a template raises a command.</summary>
		public event ItemCommandEventHandler ItemCommand
		{
			add { this.GridEvents.AddHandler(EventItemCommandID, value); }
			remove { this.GridEvents.RemoveHandler(EventItemCommandID, value); }
		}

		public event HeaderCheckBoxClickedEventHandler HeaderCheckBoxClicked
		{
			add { this.GridEvents.AddHandler(EventHeaderCheckBoxClickedID, value); }
			remove { this.GridEvents.RemoveHandler(EventHeaderCheckBoxClickedID, value); }
		}

		public event ColumnSortedHandler ColumnSorted
		{
			add { this.GridEvents.AddHandler(EventColumnSortedID, value); }
			remove { this.GridEvents.RemoveHandler(EventColumnSortedID, value); }
		}

		public event PageIndexChangedHandler PageIndexChanged
		{
			add { this.GridEvents.AddHandler(EventPageChangedID, value); }
			remove { this.GridEvents.RemoveHandler(EventPageChangedID, value); }
		}

		public event ColumnResizedEventHandler ColumnResized
		{
			add { this.GridEvents.AddHandler(EventColumnResizedID, value); }
			remove { this.GridEvents.RemoveHandler(EventColumnResizedID, value); }
		}

		public event ColumnMovedEventHandler ColumnMoved
		{
			add { this.GridEvents.AddHandler(EventColumnMovedID, value); }
			remove { this.GridEvents.RemoveHandler(EventColumnMovedID, value); }
		}

		public event ActiveCellChangedEventHandler ActiveCellChanged
		{
			add { this.GridEvents.AddHandler(EventActiveCellChangedID, value); }
			remove { this.GridEvents.RemoveHandler(EventActiveCellChangedID, value); }
		}

		public event FixedStateChangedHandler FixedStateChanged
		{
			add { this.GridEvents.AddHandler(EventFixedStateChangedID, value); }
			remove { this.GridEvents.RemoveHandler(EventFixedStateChangedID, value); }
		}

		public event RowUpdatingHandler RowUpdating
		{
			add { this.GridEvents.AddHandler(EventRowUpdatingID, value); }
			remove { this.GridEvents.RemoveHandler(EventRowUpdatingID, value); }
		}

		public event RowUpdatedHandler RowUpdated
		{
			add { this.GridEvents.AddHandler(EventRowUpdatedID, value); }
			remove { this.GridEvents.RemoveHandler(EventRowUpdatedID, value); }
		}

		public event RowDeletingHandler RowsDeleting
		{
			add { this.GridEvents.AddHandler(EventRowDeletingID, value); }
			remove { this.GridEvents.RemoveHandler(EventRowDeletingID, value); }
		}

		public event RowDeletedHandler RowDeleted
		{
			add { this.GridEvents.AddHandler(EventRowDeletedID, value); }
			remove { this.GridEvents.RemoveHandler(EventRowDeletedID, value); }
		}

		public event RowAddingHandler RowAdding
		{
			add { this.GridEvents.AddHandler(EventRowAddingID, value); }
			remove { this.GridEvents.RemoveHandler(EventRowAddingID, value); }
		}

		public event RowAddedHandler RowAdded
		{
			add { this.GridEvents.AddHandler(EventRowAddedID, value); }
			remove { this.GridEvents.RemoveHandler(EventRowAddedID, value); }
		}

		public event DataFilteringHandler DataFiltering
		{
			add { this.GridEvents.AddHandler(EventDataFilteringID, value); }
			remove { this.GridEvents.RemoveHandler(EventDataFilteringID, value); }
		}

		public event DataFilteredHandler DataFiltered
		{
			add { this.GridEvents.AddHandler(EventDataFilteredID, value); }
			remove { this.GridEvents.RemoveHandler(EventDataFilteredID, value); }
		}

		public event SelectedCellEventHandler CellSelectionChanged
		{
			add { this.GridEvents.AddHandler(EventCellSelectionChangedID, value); }
			remove { this.GridEvents.RemoveHandler(EventCellSelectionChangedID, value); }
		}

		public event SelectedRowEventHandler RowSelectionChanged
		{
			add { this.GridEvents.AddHandler(EventRowSelectionChangedID, value); }
			remove { this.GridEvents.RemoveHandler(EventRowSelectionChangedID, value); }
		}

		public event SelectedColumnEventHandler ColumnSelectionChanged
		{
			add { this.GridEvents.AddHandler(EventColumnSelectionChangedID, value); }
			remove { this.GridEvents.RemoveHandler(EventColumnSelectionChangedID, value); }
		}

		public event CalculateCustomSummaryHandler CalculateCustomSummary
		{
			add { this.GridEvents.AddHandler(EventCalculateCustomSummaryID, value); }
			remove { this.GridEvents.RemoveHandler(EventCalculateCustomSummaryID, value); }
		}

		public event CalculateCustomSummaryHandler CalculateSummary
		{
			add { this.GridEvents.AddHandler(EventCalculateSummaryID, value); }
			remove { this.GridEvents.RemoveHandler(EventCalculateSummaryID, value); }
		}

		public event SummaryCalculatedHandler SummaryCalculated
		{
			add { this.GridEvents.AddHandler(EventSummaryCalculatedID, value); }
			remove { this.GridEvents.RemoveHandler(EventSummaryCalculatedID, value); }
		}

		/// <summary>The handlers of the grid and of its behaviors.</summary>
		[Browsable(false)]
		public EventHandlerList GridEvents
		{
			// Created on first use; every event accessor above adds to and removes from this list,
			// so subscribing to any event creates it.
			get
			{
				if (_gridEvents == null)
				{
					_gridEvents = new EventHandlerList();
				}
				return _gridEvents;
			}
		}

		[Browsable(false)]
		public GridBehaviorEvents BehaviorEvents
		{
			get
			{
				if (_behaviorEvents == null)
				{
					_behaviorEvents = new GridBehaviorEvents(this);
				}
				return _behaviorEvents;
			}
		}

		#endregion

		#region Columns, fields and rows

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual GridFieldCollection Columns
		{
			get
			{
				// A collection created after view state tracking has started begins tracking at
				// once, so changes made from then on are saved. TrackViewState covers a collection
				// created earlier.
				if (_columns == null)
				{
					_columns = new GridFieldCollection(this);
					if (this.IsTrackingViewState)
					{
						((IStateManager)_columns).TrackViewState();
					}
				}
				return _columns;
			}
		}

		[Browsable(false)]
		public bool HasColumns
		{
			// Reads the field directly, so asking does not create an empty collection.
			get { return _columns != null && _columns.Count > 0; }
		}

		[Browsable(false)]
		public DataFieldCollection UnboundFields
		{
			get
			{
				if (_unboundFields == null)
				{
					_unboundFields = new DataFieldCollection();
				}
				return _unboundFields;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridRecordCollection Rows
		{
			get
			{
				if (_rows == null)
				{
					// CreateRecordCollection is virtual; the cast below yields null if an override
					// returns a collection that is not a GridRecordCollection.
					_rows = this.CreateRecordCollection();
					// ControlMain ties the collection to this grid.
					_rows.ControlMain = this;
				}
				return _rows as GridRecordCollection;
			}
		}

		protected internal virtual ControlDataRecordCollection CreateRecordCollection()
		{
			return new GridRecordCollection();
		}

		protected internal virtual ControlDataRecord CreateRecord()
		{
			return new GridRecord();
		}

		/// <summary>
		/// The base's generic item factories are routed to the grid's record factories, so both
		/// paths create the same record types.
		/// </summary>
		protected internal override ObjectCollection CreateItemsCollection(CollectionUIObject item)
		{
			return this.CreateRecordCollection();
		}

		protected internal override CollectionUIObject CreateItem()
		{
			return this.CreateRecord();
		}

		internal GridDataBot DataBot
		{
			get
			{
				if (_dataBot == null)
				{
					_dataBot = new GridDataBot(this);
				}
				return _dataBot;
			}
		}

		/// <summary>Adds a run-time field under the given key with the given header text.</summary>
		internal void AddField(GridField field, string key, string headerText)
		{
			// The key is set before Add, so the collection sees the final key; a null headerText
			// keeps the header's existing text.
			field.Key = key;
			if (headerText != null)
			{
				field.Header.Text = headerText;
			}
			this.Fields.Add(field, false);
		}

		internal void ClearFields()
		{
			this.Fields.Clear();
		}

		/// <summary>Rebuilds the run-time fields from the columns and, when columns are generated, from the data.</summary>
		protected virtual void ReinitFields()
		{
		}

		private void EnsureFields(IEnumerable items)
		{
			if (this.Fields.Count > 0)
			{
				return;
			}
			// The run-time fields are copies of the columns, so the columns keep their collection.
			for (int i = 0; i < this.Columns.Count; i++)
			{
				GridField column = this.Columns[i] as GridField;
				if (column == null)
				{
					continue;
				}
				// Activator.CreateInstance needs a public parameterless constructor on the
				// column's type. The key is copied separately, so FromKey finds the copy under the
				// column's key.
				GridField field = (GridField)Activator.CreateInstance(column.GetType());
				column.CopyPropertiesTo(field);
				field.Key = column.Key;
				this.Fields.Add(field, false);
			}
			if (this.AutoGenerateColumns && items != null)
			{
				foreach (PropertyDescriptor pd in GetItemProperties(items))
				{
					if (this.Fields.FromKey(pd.Name) != null)
					{
						continue;
					}
					AutoGeneratedDataField field = new AutoGeneratedDataField();
					field.DataFieldName = pd.Name;
					this.AddField(field, pd.Name, pd.Name);
				}
			}
			this.ReinitFields();
		}

		/// <summary>
		/// An ITypedList describes its own properties; otherwise the properties of the first item,
		/// unwrapped, stand for all items. The loop returns on its first pass, so an empty sequence
		/// yields the empty collection and no fields are generated.
		/// </summary>
		private static PropertyDescriptorCollection GetItemProperties(IEnumerable items)
		{
			if (items is ITypedList)
			{
				return ((ITypedList)items).GetItemProperties(null);
			}
			foreach (object item in items)
			{
				return TypeDescriptor.GetProperties(DataItemValues.Unwrap(item));
			}
			return PropertyDescriptorCollection.Empty;
		}

		internal void EnsureHeaderCaptions()
		{
			foreach (ControlDataField field in this.Fields)
			{
				if (field.HeaderCaption == null) { }
			}
		}

		internal void EnsureFooterCaptions()
		{
			foreach (ControlDataField field in this.Fields)
			{
				if (field.FooterCaption == null) { }
			}
		}

		internal void ResetXmlDueToColumnChanges()
		{
			this.ResetXml();
		}

		#endregion

		#region Behaviors

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Behaviors Behaviors
		{
			// Null when CreateBehaviors is overridden to return a collection of another type, a
			// case that BindRows checks for.
			get { return this.BehaviorsInternal as Behaviors; }
		}

		protected internal virtual GridBehaviorCollection BehaviorsInternal
		{
			get
			{
				// Created on first use and tracked at once when tracking has begun, as with
				// Columns.
				if (_behaviors == null)
				{
					_behaviors = this.CreateBehaviors();
					if (this.IsTrackingViewState)
					{
						((IStateManager)_behaviors).TrackViewState();
					}
				}
				return _behaviors;
			}
		}

		protected virtual GridBehaviorCollection CreateBehaviors()
		{
			Behaviors behaviors = new Behaviors();
			// ControlMain links the collection back to this grid.
			behaviors.ControlMain = this;
			return behaviors;
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public EditorProviderCollection EditorProviders
		{
			get
			{
				if (_editorProviders == null)
				{
					_editorProviders = new EditorProviderCollection(this);
				}
				return _editorProviders;
			}
		}

		[Browsable(false)]
		public bool HasEditorProviders
		{
			get { return _editorProviders != null && _editorProviders.Count > 0; }
		}

		internal bool ShouldRegisterEditorProviders
		{
			// TreatEditorProvidersAsCallBack is false here, so this equals HasEditorProviders
			// unless an override changes it.
			get { return this.HasEditorProviders && !this.TreatEditorProvidersAsCallBack; }
		}

		protected virtual bool TreatEditorProvidersAsCallBack
		{
			get { return false; }
		}

		#endregion

		#region Appearance and settings

		[DefaultValue(true)]
		public virtual bool AutoGenerateColumns
		{
			// Read by EnsureFields and ResetToDefault: while this is true, a bind adds fields from
			// the data and a reset drops all fields.
			get { return this.RunBot.GetValue<bool>(AUTOGENERATECOLUMNS_PROP, true); }
			set { this.RunBot.SetValue(AUTOGENERATECOLUMNS_PROP, value); }
		}

		[DefaultValue("")]
		public virtual string DataKeyFields
		{
			get { return this.RunBot.GetValue<string>("DataKeyFields", string.Empty); }
			set { this.RunBot.SetValue("DataKeyFields", value); }
		}

		[DefaultValue(true)]
		public virtual bool ShowHeader
		{
			get { return this.RunBot.GetValue<bool>(SHOWHEADER_PROP, true); }
			set { this.RunBot.SetValue(SHOWHEADER_PROP, value); }
		}

		[DefaultValue(false)]
		public virtual bool ShowFooter
		{
			get { return this.RunBot.GetValue<bool>(SHOWFOOTER_PROP, false); }
			set { this.RunBot.SetValue(SHOWFOOTER_PROP, value); }
		}

		[DefaultValue(0)]
		public virtual int CellSpacing
		{
			get { return this.RunBot.GetValue<int>(CELLSPACING_PROP, 0); }
			set { this.RunBot.SetValue(CELLSPACING_PROP, value); }
		}

		public virtual Unit DefaultColumnWidth
		{
			get { return this.RunBot.GetValue<Unit>(DEFAULTCOLUMNWIDTH_PROP, Unit.Empty); }
			set { this.RunBot.SetValue(DEFAULTCOLUMNWIDTH_PROP, value); }
		}

		[DefaultValue("")]
		public virtual string ItemCssClass
		{
			get { return this.RunBot.GetValue<string>(ITEMCSSCLASS_PROP, string.Empty); }
			set { this.RunBot.SetValue(ITEMCSSCLASS_PROP, value); }
		}

		[DefaultValue("")]
		public virtual string AltItemCssClass
		{
			get { return this.RunBot.GetValue<string>(ALTITEMCSSCLASS_PROP, string.Empty); }
			set { this.RunBot.SetValue(ALTITEMCSSCLASS_PROP, value); }
		}

		[DefaultValue("")]
		public virtual string HeaderCaptionCssClass
		{
			get { return this.RunBot.GetValue<string>(HEADERCSSCLASS, string.Empty); }
			set { this.RunBot.SetValue(HEADERCSSCLASS, value); }
		}

		[DefaultValue("")]
		public virtual string FooterCaptionCssClass
		{
			get { return this.RunBot.GetValue<string>(FOOTERCSSCLASS, string.Empty); }
			set { this.RunBot.SetValue(FOOTERCSSCLASS, value); }
		}

		[DefaultValue("")]
		public new virtual string StyleSetName
		{
			get { return base.StyleSetName; }
			set { base.StyleSetName = value; }
		}

		[DefaultValue("")]
		public new virtual string StyleSetPath
		{
			get { return base.StyleSetPath; }
			set { base.StyleSetPath = value; }
		}

		[DefaultValue(true)]
		public virtual bool EnableAjax
		{
			// These four flags live in ViewState; a missing entry means the default, which is true
			// for EnableAjax and false for the others. SelectionClientEvents reads EnableAjax to
			// choose an async post back.
			get { object o = this.ViewState["EnableAjax"]; return o == null ? true : (bool)o; }
			set { this.ViewState["EnableAjax"] = value; }
		}

		[DefaultValue(false)]
		public virtual bool EnableDataViewState
		{
			get { object o = this.ViewState["EnableDataViewState"]; return o == null ? false : (bool)o; }
			set { this.ViewState["EnableDataViewState"] = value; }
		}

		[DefaultValue(false)]
		public virtual bool EnableRelativeLayout
		{
			get { object o = this.ViewState["EnableRelativeLayout"]; return o == null ? false : (bool)o; }
			set { this.ViewState["EnableRelativeLayout"] = value; }
		}

		[DefaultValue(false)]
		public bool EnableClientRendering
		{
			get { object o = this.ViewState["EnableClientRendering"]; return o == null ? false : (bool)o; }
			set { this.ViewState["EnableClientRendering"] = value; }
		}

		public virtual AjaxIndicator AjaxIndicator
		{
			get { return this.RunBot.AjaxIndicator; }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public virtual DataGridAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				if (_autoPostBackFlags == null)
				{
					// Tracks view state from creation only if the grid is already tracking; later
					// reads return the same instance.
					_autoPostBackFlags = new DataGridAutoPostBackFlags(this.IsTrackingViewState);
				}
				return _autoPostBackFlags;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridClientEvents ClientEvents
		{
			// The cast yields the GridClientEvents that CreateClientEvents builds.
			get { return this.GetClientEventsObject() as GridClientEvents; }
		}

		protected override ClientEventsBase CreateClientEvents()
		{
			return new GridClientEvents(this, this.IsTrackingViewState);
		}

		[Browsable(false)]
		public ClientBindingDataContext ClientBindingDataContext
		{
			get
			{
				if (_clientBindingDataContext == null)
				{
					_clientBindingDataContext = new ClientBindingDataContext();
				}
				return _clientBindingDataContext;
			}
		}

		[Browsable(false)]
		public List<ClientBinding> ClientBindingSettings
		{
			get
			{
				if (_clientBindingSettings == null)
				{
					_clientBindingSettings = new List<ClientBinding>();
				}
				return _clientBindingSettings;
			}
		}

		/// <summary>Rows the behaviors render above the data rows (a filter row, ...).</summary>
		internal List<GridRecord> HeaderXml
		{
			get
			{
				if (_headerXml == null)
				{
					_headerXml = new List<GridRecord>();
				}
				return _headerXml;
			}
		}

		/// <summary>Rows the behaviors render below the data rows.</summary>
		internal List<GridRecord> FooterXml
		{
			get
			{
				if (_footerXml == null)
				{
					_footerXml = new List<GridRecord>();
				}
				return _footerXml;
			}
		}

		private List<GridRecord> _headerXml;
		private List<GridRecord> _footerXml;
		private Hashtable _unboundValues;
		internal bool _hasHandledHeaderChecked;
		internal int _customBindingRecordCount;
		private bool _customBinding;
		/// <summary>
		/// Null until a behavior sets ShowFooterInternal; until then ShowFooter decides.
		/// </summary>
		private bool? _showFooterInternal;
		private int _scrollTop;

		/// <summary>The records of the grid, as the behaviors create rows of their own through it.</summary>
		internal GridRecordCollection Records
		{
			get { return this.Rows; }
		}

		[Browsable(false)]
		public bool HasBehaviors
		{
			get { return _behaviors != null && _behaviors.Count > 0; }
		}

		internal bool HasFields
		{
			get { return this.Fields.Count > 0; }
		}

		internal bool HasTemplatedColumn
		{
			get
			{
				// Scans the run-time fields, so it is false before the first bind fills them.
				foreach (ControlDataField field in this.Fields)
				{
					if (field is TemplateDataField)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>Values of the unbound cells, by row key.</summary>
		internal Hashtable UnboundValues
		{
			get
			{
				if (_unboundValues == null)
				{
					_unboundValues = new Hashtable();
				}
				return _unboundValues;
			}
		}

		/// <summary>True when a handler of the data binding supplied the data (and its record count) itself.</summary>
		internal bool CustomBinding
		{
			get { return _customBinding; }
			set { _customBinding = value; }
		}

		internal bool EnableDataSummarization
		{
			// A missing entry reads as false.
			get { object o = this.ViewState["EnableDataSummarization"]; return o != null && (bool)o; }
			set { this.ViewState["EnableDataSummarization"] = value; }
		}

		/// <summary>Whether the footer shows, as the behaviors set it, falling back to ShowFooter.</summary>
		internal bool ShowFooterInternal
		{
			get { return _showFooterInternal ?? this.ShowFooter; }
			set { _showFooterInternal = value; }
		}

		[DefaultValue(0)]
		public int ScrollTop
		{
			get { return _scrollTop; }
			set { _scrollTop = value; }
		}

		/// <summary>Turns the date parts of an id sent to the client into their client string form.</summary>
		internal object FixIdPairForClient(IDPair idPair)
		{
			return this.FixIdPair(idPair, true);
		}

		/// <summary>Turns the date parts of an id sent by the client back into dates.</summary>
		internal object FixIdPairFromClient(IDPair idPair)
		{
			return this.FixIdPair(idPair, false);
		}

		/// <summary>
		/// Converts only the key positions listed in _dateIndeces, in place, and returns the same
		/// IDPair. Example: with _dateIndeces "1,", a key of [7, a DateTime] going to the client
		/// becomes [7, its "~"-joined string]. Coming back, the string at position 1 is parsed into
		/// a DateTime again. A value of another type at a listed position is left as it is.
		/// </summary>
		private object FixIdPair(IDPair idPair, bool forClient)
		{
			// With no key or no date key positions there is nothing to convert, and the same
			// object comes back.
			if (idPair == null || idPair.Key == null || !this.HasDateDataKey)
			{
				return idPair;
			}
			for (int i = 0; i < idPair.Key.Length; i++)
			{
				if (!_dateIndeces.Contains(i.ToString(CultureInfo.InvariantCulture) + ","))
				{
					continue;
				}
				if (forClient && idPair.Key[i] is DateTime)
				{
					idPair.Key[i] = this.ConvertServerDateToClientString((DateTime)idPair.Key[i]);
				}
				else if (!forClient && idPair.Key[i] is string)
				{
					idPair.Key[i] = this.ConvertClientStringToServerDate((string)idPair.Key[i]);
				}
			}
			return idPair;
		}

		/// <summary>Puts the grid back to its state before binding: no rows, no generated fields.</summary>
		internal void ResetToDefault()
		{
			// Rows always go, fields only when they were generated, and the behaviors then reset
			// their own state.
			this.Rows.Clear();
			if (this.AutoGenerateColumns)
			{
				this.Fields.Clear();
			}
			this.BehaviorEvents.OnResetToDefault();
		}

		protected internal new virtual bool EnableDataViewStateInternal
		{
			get { return this.EnableDataViewState; }
			set { this.EnableDataViewState = value; }
		}

		internal bool IsWidthEmpty
		{
			get { return this.Width.IsEmpty; }
		}

		internal bool IsSetVisibleOnClient
		{
			get { return false; }
		}


		#endregion

		#region Templates

		/// <summary>The named item templates of the grid.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public ControlCollection Templates
		{
			get
			{
				// A bare holder control collects the items parsed from the Templates markup, and
				// FindTemplateById searches it.
				if (_templatesHolder == null)
				{
					_templatesHolder = new Control();
				}
				return _templatesHolder.Controls;
			}
		}

		/// <summary>The item template of the id, or null.</summary>
		public virtual ItemTemplate FindTemplateById(string templateId)
		{
			// Returns null without creating the holder when no templates were ever added.
			if (_templatesHolder == null)
			{
				return null;
			}
			foreach (object o in _templatesHolder.Controls)
			{
				ItemTemplate template = o as ItemTemplate;
				// The first ItemTemplate whose TemplateID is equal, compared ordinally, wins.
				if (template != null && template.TemplateID == templateId)
				{
					return template;
				}
			}
			return null;
		}

		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		[TemplateContainer(typeof(TemplateContainer))]
		public ITemplate EmptyRowsTemplate
		{
			get { return _emptyRowsTemplate; }
			set { _emptyRowsTemplate = value; }
		}

		[Browsable(false)]
		public bool HasEmptyRowsTemplate
		{
			get { return _emptyRowsTemplate != null; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemplateContainer EmptyRowsTemplateContainer
		{
			get
			{
				// Instantiated and added to TemplateHolder once: on first read, and only when a
				// template is set. Later reads return the same container, and
				// ClearTemplateContainers skips it, so it stays across binds.
				if (_emptyRowsTemplateContainer == null && _emptyRowsTemplate != null)
				{
					_emptyRowsTemplateContainer = new TemplateContainer();
					_emptyRowsTemplateContainer.ID = "EmptyRows";
					_emptyRowsTemplate.InstantiateIn(_emptyRowsTemplateContainer);
					this.TemplateHolder.Controls.Add(_emptyRowsTemplateContainer);
				}
				return _emptyRowsTemplateContainer;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		[TemplateContainer(typeof(TemplateContainer))]
		public ITemplate ErrorTemplate
		{
			get { return _errorTemplate; }
			set { _errorTemplate = value; }
		}

		[Browsable(false)]
		public bool HasErrorTemplate
		{
			get { return _errorTemplate != null; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemplateContainer ErrorTemplateContainer
		{
			get
			{
				if (_errorTemplateContainer == null && _errorTemplate != null)
				{
					// Built once in the same way as the empty-rows container, under the ID
					// "Error".
					_errorTemplateContainer = new TemplateContainer();
					_errorTemplateContainer.ID = "Error";
					_errorTemplate.InstantiateIn(_errorTemplateContainer);
					this.TemplateHolder.Controls.Add(_errorTemplateContainer);
				}
				return _errorTemplateContainer;
			}
		}

		[Browsable(false)]
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set { _errorMessage = value; }
		}

		[Browsable(false)]
		public string ErrorStackTrace
		{
			get { return _errorStackTrace; }
			set { _errorStackTrace = value; }
		}

		[Browsable(false)]
		public bool IsError
		{
			get { return _isError; }
			set { _isError = value; }
		}

		/// <summary>Shows the error template with the message; false when the grid has no error template.</summary>
		internal bool InitErrorTemplate(string message, string stackTrace)
		{
			// Without an error template nothing changes and false is returned.
			if (!this.HasErrorTemplate)
			{
				return false;
			}
			_isError = true;
			_errorMessage = message;
			_errorStackTrace = stackTrace;
			// Data binding after the fields are set lets binding expressions in the template read
			// ErrorMessage and ErrorStackTrace.
			this.ErrorTemplateContainer.DataBind();
			return true;
		}

		internal void ResetErrorTemplate()
		{
			// Clears the error state without touching the container, which stays in
			// TemplateHolder.
			_isError = false;
			_errorMessage = null;
			_errorStackTrace = null;
		}

		/// <summary>The control that holds the template containers of cells, empty rows and errors.</summary>
		private Control TemplateHolder
		{
			get
			{
				if (_templateHolder == null)
				{
					// Falls back to the grid itself when TemplateContainerControl is null. The
					// choice is cached, so a later change of TemplateContainerControl is not seen.
					_templateHolder = this.TemplateContainerControl ?? this;
				}
				return _templateHolder;
			}
		}

		#endregion

		#region State

		[Browsable(false)]
		public bool IsInitialized
		{
			get { return _isInitialized; }
		}

		internal bool IsDesignMode
		{
			get { return this.DesignMode; }
		}

		internal bool IsDataBinding
		{
			get { return _isDataBinding; }
		}

		internal bool IsViewStateLoaded
		{
			get { return _viewStateLoaded; }
		}

		internal bool RequireRecordsClear
		{
			get { return _requireRecordsClear; }
			set { _requireRecordsClear = value; }
		}

		internal bool NeedsDataSourceInvalidated
		{
			get { return _needsDataSourceInvalidated; }
			set { _needsDataSourceInvalidated = value; }
		}

		/// <summary>Asks for the rows to be bound again before rendering.</summary>
		public void RequireDataBinding(bool clearRecords)
		{
			// clearRecords only ever sets the flag; BindRows resets it when it binds.
			if (clearRecords)
			{
				_requireRecordsClear = true;
			}
			// EnsureDataBoundInternal binds in PreRender when this is set and a data source
			// exists.
			this.RequiresDataBinding = true;
		}

		public void InvalidateDataSource()
		{
			// Clears the invalidation flag and drops the cached items; BindRows resolves the items
			// again from the data source on its next run.
			_needsDataSourceInvalidated = false;
			_dataItems = null;
		}

		/// <summary>Under a full post back the whole grid renders anyway; kept for the callers that ask for it.</summary>
		public void RequestFullAsyncRender()
		{
			this.RequireDataBinding(true);
		}

		internal void PartialResetToDefault()
		{
			this.BehaviorEvents.OnPartialResetToDefault();
		}

		internal bool HasDateDataKey
		{
			get { return !string.IsNullOrEmpty(_dateIndeces); }
		}

		internal DateTime ConvertClientStringToServerDate(string value)
		{
			// A client string is seven integers joined by '~' in the order year, month, day, hour,
			// minute, second, millisecond, as ConvertServerDateToClientString writes them. With
			// six parts the millisecond stays 0, and parts past the seventh are ignored. Fewer
			// than six parts go to DateTime.Parse with the invariant culture.
			string[] parts = value.Split('~');
			if (parts.Length >= 6)
			{
				int[] n = new int[7];
				for (int i = 0; i < parts.Length && i < 7; i++)
				{
					// int.Parse throws on a part that is not a number, and the DateTime
					// constructor throws on a part out of its range.
					n[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
				}
				return new DateTime(n[0], n[1], n[2], n[3], n[4], n[5], n[6]);
			}
			return DateTime.Parse(value, CultureInfo.InvariantCulture);
		}

		internal string ConvertServerDateToClientString(DateTime value)
		{
			// The invariant culture keeps the digits the same whatever the server's culture.
			return string.Format(CultureInfo.InvariantCulture, "{0}~{1}~{2}~{3}~{4}~{5}~{6}", value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond);
		}

		protected virtual void FinishInitializing()
		{
			_isInitialized = true;
		}

		protected internal virtual void GenerateHiddenCssClasses()
		{
		}

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			// IsInitialized turns true only after the base's Init has run.
			this.FinishInitializing();
			if (this.Page != null)
			{
				// Registering makes ASP.NET call SaveControlState and LoadControlState, so the row
				// counts survive a post back even with view state disabled.
				this.Page.RegisterRequiresControlState(this);
			}
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			_isLoaded = true;
			// _isLoaded is set before the behaviors load, so they already see the grid as loaded.
			this.BehaviorsInternal.LoadBehaviors();
		}

		protected override void OnUnload(System.EventArgs e)
		{
			// Behaviors are unloaded only if they were ever created, since reading
			// BehaviorsInternal would create them.
			if (_behaviors != null)
			{
				_behaviors.UnloadBehaviors();
			}
			base.OnUnload(e);
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			// A bind still pending after the post back events, such as a page or sort change from
			// ProcessGridAction, runs here before the behaviors' PreRender.
			this.EnsureDataBoundInternal();
			this.BehaviorEvents.OnPreRender();
		}

		protected override object SaveControlState()
		{
			// Three slots: the base state, then the two counts. LoadControlState checks for
			// exactly this shape.
			return new object[] { base.SaveControlState(), _rowCount, _totalRowCount };
		}

		protected override void LoadControlState(object savedState)
		{
			object[] state = savedState as object[];
			// Mono gives control state back by the order in which controls asked for it, so a grid that a page adds
			// in an event handler can be handed another control's state (the date picker calendar's): only the grid's own shape is read.
			if (state == null || state.Length != 3 || !(state[1] is int))
			{
				base.LoadControlState(savedState);
				return;
			}
			base.LoadControlState(state[0]);
			_rowCount = (int)state[1];
			_totalRowCount = (int)state[2];
		}

		protected override object SaveViewState()
		{
			// A slot is null when its collection was never created, and LoadViewState then skips
			// it instead of creating an empty collection.
			return new object[]
			{
				base.SaveViewState(),
				_columns == null ? null : ((IStateManager)_columns).SaveViewState(),
				_behaviors == null ? null : ((IStateManager)_behaviors).SaveViewState()
			};
		}

		protected override void LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
			// State of any other shape is handed whole to the base.
			if (states == null || states.Length != 3)
			{
				base.LoadViewState(savedState);
			}
			else
			{
				base.LoadViewState(states[0]);
				if (states[1] != null)
				{
					((IStateManager)this.Columns).LoadViewState(states[1]);
				}
				if (states[2] != null)
				{
					((IStateManager)this.BehaviorsInternal).LoadViewState(states[2]);
				}
			}
			// Set on both paths, so IsViewStateLoaded means LoadViewState ran, whatever the shape
			// of the state.
			_viewStateLoaded = true;
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (_columns != null)
			{
				((IStateManager)_columns).TrackViewState();
			}
			if (_behaviors != null)
			{
				((IStateManager)_behaviors).TrackViewState();
			}
		}

		#endregion

		#region Data binding

		[Browsable(false)]
		public virtual bool HasDataSource
		{
			// A DataSourceID counts even if no control with that ID is found. ResolveDataItems
			// then yields null and the bind makes no rows.
			get { return this.DataSource != null || !string.IsNullOrEmpty(this.DataSourceID); }
		}

		/// <summary>Drops the data source and the rows bound from it.</summary>
		public void ClearDataSource()
		{
			// Fields go too, so the next bind copies or generates them again.
			this.DataSource = null;
			_dataItems = null;
			this.Rows.Clear();
			this.Fields.Clear();
			this.ClearTemplateContainers();
		}

		protected virtual void DataSourceReassigned()
		{
			// A new data source clears the old records on the next bind.
			this.RequireDataBinding(true);
		}

		internal virtual DataSourceObjectView GetCrudDataView()
		{
			return this.GetDataView();
		}

		public override void DataBind()
		{
			// Guards against re-entry, such as a DataBinding or InitializeRow handler calling
			// DataBind again. The flag is reset in finally, even if binding throws.
			if (_isDataBinding)
			{
				return;
			}
			_isDataBinding = true;
			try
			{
				// Page and behavior DataBinding handlers run before OnCustomDataBinding and before
				// any row is built, so they can still change the data source or the sorting.
				// RequiresDataBinding is cleared only once the rows exist, and the behaviors hear
				// of DataBound before the page does.
				this.OnDataBinding(System.EventArgs.Empty);
				this.BehaviorEvents.OnDataBinding();
				this.OnCustomDataBinding();
				this.BindRows();
				this.RequiresDataBinding = false;
				this.MarkAsDataBound();
				this.BehaviorEvents.OnDataBound();
				this.OnDataBound(System.EventArgs.Empty);
			}
			finally
			{
				_isDataBinding = false;
			}
		}

		/// <summary>The arguments of a custom data binding over the view.</summary>
		protected DataBindingEventArgs CreateDataBindingEventArgs(DataSourceObjectView view)
		{
			return new DataBindingEventArgs(view);
		}

		/// <summary>When a handler cancelled the binding and supplied the data, the grid binds that data itself.</summary>
		protected void HandleCustomBindingCancel(DataSourceObjectView view, DataBindingEventArgs e)
		{
			// Only a cancelled binding counts as custom. A non-null DataSource replaces the grid's
			// own, and a negative RowCount leaves the earlier record count in place.
			if (e == null || !e.Cancel)
			{
				return;
			}
			_customBinding = true;
			if (e.DataSource != null)
			{
				this.DataSource = e.DataSource;
			}
			if (e.RowCount >= 0)
			{
				_customBindingRecordCount = e.RowCount;
			}
		}

		/// <summary>Called while binding, before the rows are created.</summary>
		protected virtual void OnCustomDataBinding()
		{
		}

		internal void EnsureDataBoundInternal()
		{
			// Nothing binds without a data source, so a grid with neither DataSource nor
			// DataSourceID keeps the rows it has.
			if (this.RequiresDataBinding && this.HasDataSource)
			{
				this.DataBind();
			}
		}

		/// <summary>The data items of the data source, resolved from DataSet/DataTable/IListSource/IEnumerable.</summary>
		internal IEnumerable ResolveDataItems()
		{
			object source = this.DataSource;
			// A DataSourceID is looked up in the naming container only when DataSource itself is
			// null.
			if (source == null && !string.IsNullOrEmpty(this.DataSourceID) && this.NamingContainer != null)
			{
				IDataSource ds = this.NamingContainer.FindControl(this.DataSourceID) as IDataSource;
				if (ds != null)
				{
					IEnumerable result = null;
					// The select callback stores the data it receives, and whatever it holds when
					// Select returns is the result. A data source control that is found ends the
					// resolution here.
					ds.GetView(this.DataMember).Select(DataSourceSelectArguments.Empty, delegate(IEnumerable data) { result = data; });
					return result;
				}
			}
			if (source is DataSet)
			{
				DataSet set = (DataSet)source;
				if (set.Tables.Count == 0)
				{
					return null;
				}
				// Without a DataMember the first table is used; a DataMember that names no table
				// gives null.
				DataTable table = string.IsNullOrEmpty(this.DataMember) ? set.Tables[0] : set.Tables[this.DataMember];
				return table == null ? null : table.DefaultView;
			}
			if (source is DataTable)
			{
				return ((DataTable)source).DefaultView;
			}
			if (source is IListSource)
			{
				IList list = ((IListSource)source).GetList();
				// When the list source holds lists and its list is an ITypedList with at least one
				// entry, the first entry is used as an IEnumerable (null if that entry is not
				// enumerable). Otherwise the list itself is used.
				if (((IListSource)source).ContainsListCollection && list is ITypedList && list.Count > 0)
				{
					return ((IListSource)source).GetList()[0] as IEnumerable;
				}
				return list;
			}
			// Any other source that is not enumerable gives null.
			return source as IEnumerable;
		}

		/// <summary>Builds the rows from the data items: one record per item, the page's slice when paging is on.</summary>
		private void BindRows()
		{
			// Resolved afresh on every bind; the cached _dataItems is only written here.
			IEnumerable items = this.ResolveDataItems();
			_dataItems = items;
			// The rows and cell containers of the previous bind go before anything new is built.
			this.Rows.Clear();
			this.ClearTemplateContainers();
			// The rows and their cell containers are built again from the data, so the view state
			// posted back for the containers of the previous rows is dropped: a page that sets its
			// empty-rows template only on the first request would otherwise hand one container's
			// state to another's controls.
			TemplateContainer holder = this.TemplateHolder as TemplateContainer;
			if (holder != null)
				holder.ClearPendingChildViewState();
			else
				this.ClearChildViewState();
			// The empty-rows container always comes before the cell containers, whether or not the page
			// read it before binding, so the posted-back view state of each container finds its own.
			TemplateContainer emptyRows = this.EmptyRowsTemplateContainer;
			// Fields are cleared so that EnsureFields rebuilds them from the current columns and
			// data.
			this.Fields.Clear();
			_requireRecordsClear = false;
			// With no data the row count is zeroed and no fields, header templates or rows are
			// made; _totalRowCount keeps its last value.
			if (items == null)
			{
				_rowCount = 0;
				return;
			}
			this.EnsureFields(items);
			this.InstantiateHeaderTemplates();
			// The DataView is sorted before it is enumerated below, so the rows come out in sorted
			// order; other sources are left unsorted.
			this.ApplySortedColumns(items as DataView);

			// The behaviors read counts and records through the data view (Paging.PageCount, summaries),
			// so its records are selected as well.
			DataSourceObjectView dataView = this.GetDataView();
			if (dataView != null && dataView.DataAdapter != null)
			{
				dataView.DataAdapter.Select(new DataSourceSelectArguments());
			}

			// Items are copied into a list so they can be counted and the page's slice indexed.
			List<object> all = new List<object>();
			foreach (object item in items)
			{
				all.Add(item);
			}
			_totalRowCount = all.Count;

			int first = 0, count = all.Count;
			Paging paging = this.Behaviors == null ? null : this.Behaviors.GetBehaviorByType(typeof(Paging)) as Paging;
			// Example: 23 items with a PageSize of 10 give a pageCount of (23 + 9) / 10 = 3. A
			// PageIndex of 5 is pulled back to 2, so first is 20 and count is min(10, 3) = 3. No
			// items still give one page, with a count of 0. A negative PageIndex starts at item 0.
			if (paging != null && paging.Enabled && paging.PageSize > 0)
			{
				int pageCount = Math.Max(1, (all.Count + paging.PageSize - 1) / paging.PageSize);
				if (paging.PageIndex >= pageCount)
				{
					paging.PageIndex = pageCount - 1;
				}
				first = Math.Max(0, paging.PageIndex) * paging.PageSize;
				count = Math.Min(paging.PageSize, all.Count - first);
			}

			for (int i = 0; i < count; i++)
			{
				// Each record is created, given its item and added; then its cell templates are
				// filled and InitializeRow fires, so a handler sees the row with its template
				// controls in place.
				GridRecord row = this.Rows.CreateRecord() as GridRecord;
				row.DataItem = all[first + i];
				this.Rows.Add(row);
				this.InstantiateCellTemplates(row);
				if (!this.SkipInitializeRow)
				{
					this.OnInitializeRow(this, new RowEventArgs(row));
				}
			}
			_rowCount = count;
		}

		/// <summary>The number of data items in the whole data source (all pages).</summary>
		internal int TotalRowCount
		{
			get { return _totalRowCount < 0 ? this.Rows.Count : _totalRowCount; }
		}

		/// <summary>Instantiates each template column's header template into its header caption, which the renderer draws.</summary>
		private void InstantiateHeaderTemplates()
		{
			for (int i = 0; i < this.Fields.Count; i++)
			{
				TemplateDataField field = this.Fields[i] as TemplateDataField;
				// Skips fields whose caption already holds a template, so a repeated call does not
				// instantiate a second copy.
				if (field == null || field.HeaderTemplate == null || field.HeaderCaption.HasTemplate)
				{
					continue;
				}
				TemplateContainer container = field.HeaderCaption.TemplateContainer;
				// The "h" prefix plus the field index, such as "h2", is what
				// ClearTemplateContainers matches to remove header containers on the next bind.
				container.ID = "h" + i.ToString(CultureInfo.InvariantCulture);
				field.HeaderTemplate.InstantiateIn(container);
				this.TemplateHolder.Controls.Add(container);
			}
		}

		private void InstantiateCellTemplates(GridRecord row)
		{
			for (int i = 0; i < this.Fields.Count; i++)
			{
				TemplateDataField field = this.Fields[i] as TemplateDataField;
				if (field == null || field.ItemTemplate == null)
				{
					continue;
				}
				// Cells are indexed in field order, so row.Items[i] is the cell of field i.
				GridRecordItem cell = row.Items[i];
				// The cell is the container's Item, so a template can style the cell it fills.
				TemplateContainer container = new TemplateContainer(cell);
				// For row 2 and field 3 the ID is "r2c3". It is unique for each cell, and its "r"
				// prefix lets ClearTemplateContainers find it.
				container.ID = "r" + row.Index.ToString(CultureInfo.InvariantCulture) + "c" + i.ToString(CultureInfo.InvariantCulture);
				container.DataItem = row.DataItem;
				field.ItemTemplate.InstantiateIn(container);
				cell.TemplateContainer = container;
				// The container joins the holder before DataBind, so its binding expressions run
				// inside the page's control tree.
				this.TemplateHolder.Controls.Add(container);
				container.DataBind();
			}
		}

		/// <summary>
		/// Removes the cell template containers of the rows bound before, and the header template
		/// containers of the fields bound before (both callers drop those fields; a bind makes them anew).
		/// </summary>
		private void ClearTemplateContainers()
		{
			Control holder = this.TemplateHolder;
			// Matches are gathered first and removed afterwards, since removing from
			// holder.Controls while enumerating it would break the enumeration.
			List<Control> remove = new List<Control>();
			foreach (Control c in holder.Controls)
			{
				// Removes every TemplateContainer child whose ID begins with "r" or "h", except
				// the empty-rows and error containers, which stay across binds.
				if (c is TemplateContainer && c != _emptyRowsTemplateContainer && c != _errorTemplateContainer && c.ID != null && (c.ID.StartsWith("r", StringComparison.Ordinal) || c.ID.StartsWith("h", StringComparison.Ordinal)))
				{
					remove.Add(c);
				}
			}
			foreach (Control c in remove)
			{
				holder.Controls.Remove(c);
			}
		}

		protected virtual bool SkipInitializeRow
		{
			// True when no handler is attached to InitializeRow, which lets BindRows skip building
			// a RowEventArgs for each row.
			get { return this.GridEvents[EventInitializeRowID] == null; }
		}

		protected virtual void OnInitializeRow(object sender, RowEventArgs e)
		{
			InitializeRowEventHandler handler = this.GridEvents[EventInitializeRowID] as InitializeRowEventHandler;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		protected virtual bool OnItemCommand(object sender, HandleCommandEventArgs e)
		{
			bool handled = false;
			// Enabled behaviors are asked in collection order, and the first one that handles the
			// command stops the loop.
			for (int i = 0; i < this.BehaviorsInternal.Count && !handled; i++)
			{
				GridBehavior behavior = this.BehaviorsInternal[i] as GridBehavior;
				if (behavior != null && behavior.Enabled)
				{
					handled = behavior.HandleItemCommand(sender, e);
				}
			}
			// The page's ItemCommand handler runs whether or not a behavior handled the command,
			// and its presence alone makes the result true.
			ItemCommandEventHandler handler = this.GridEvents[EventItemCommandID] as ItemCommandEventHandler;
			if (handler != null)
			{
				handler(this, e);
				handled = true;
			}
			return handled;
		}

		protected override bool OnBubbleEvent(object source, System.EventArgs args)
		{
			CommandEventArgs command = args as CommandEventArgs;
			// Only command events are handled; anything else returns false and keeps bubbling to
			// the grid's parent.
			if (command == null)
			{
				return false;
			}
			GridRecordItem cell = null;
			// Walks up from the source to the nearest TemplateContainer below the grid. A header
			// container, or no container at all, leaves cell null, because only cell containers
			// belong to row items.
			for (Control c = source as Control; c != null && c != this; c = c.Parent)
			{
				if (c is TemplateContainer)
				{
					cell = this.FindCellByContainer((TemplateContainer)c);
					break;
				}
			}
			// The result tells ASP.NET whether the event stops bubbling here.
			return this.OnItemCommand(this, new HandleCommandEventArgs(source, command, cell));
		}

		private GridRecordItem FindCellByContainer(TemplateContainer container)
		{
			// A linear search over every cell of every row on the page.
			foreach (GridRecord row in this.Rows)
			{
				for (int i = 0; i < row.Items.Count; i++)
				{
					if (row.Items[i].TemplateContainer == container)
					{
						return row.Items[i];
					}
				}
			}
			return null;
		}

		protected virtual void OnHeaderCheckBoxClicked(object sender, HeaderCheckBoxEventArgs e)
		{
			HeaderCheckBoxClickedEventHandler handler = this.GridEvents[EventHeaderCheckBoxClickedID] as HeaderCheckBoxClickedEventHandler;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>Carries out an action posted for the grid: "page" changes the page, "sort" sorts by a column key.</summary>
		internal void ProcessGridAction(string type, object value, object tag)
		{
			switch (type)
			{
				case "page":
					{
						// The new index is stored before the rebind is requested, so BindRows
						// reads it, and BindRows also clamps an index past the last page. The
						// handler receives the old index.
						Paging paging = this.Behaviors.GetBehaviorByType(typeof(Paging)) as Paging;
						if (paging != null)
						{
							int oldIndex = paging.PageIndex;
							// Convert.ToInt32 throws on a value that is not an integer.
							paging.PageIndex = Convert.ToInt32(value, CultureInfo.InvariantCulture);
							this.RequireDataBinding(true);
							PageIndexChangedHandler handler = this.GridEvents[EventPageChangedID] as PageIndexChangedHandler;
							if (handler != null)
							{
								handler(this, new PagingEventArgs(oldIndex));
							}
						}
						break;
					}
				case "sort":
					{
						Sorting sorting = this.Behaviors.GetBehaviorByType(typeof(Sorting)) as Sorting;
						// The header posts the direction it wants: "key:desc" where the column is drawn sorted ascending, else "key",
						// so a grid rebuilt on each request sorts both ways as one that keeps its view state does.
						string key = value as string;
						// Example: "Price:desc" ends in five extra characters, so the key becomes
						// "Price" and the sort is descending; "Price" alone sorts ascending.
						bool descending = key != null && key.EndsWith(":desc");
						key = descending ? key.Substring(0, key.Length - 5) : key;
						// The run-time fields are searched first and then the declared columns, so
						// generated columns are found too.
						ControlDataField field = this.Fields.FromKey(key) ?? this.Columns.FromKey(key);
						if (sorting != null && field != null)
						{
							Infragistics.Web.UI.SortDirection direction = descending ? Infragistics.Web.UI.SortDirection.Descending : Infragistics.Web.UI.SortDirection.Ascending;
							// The new sort replaces all earlier sorted columns. The DataView is
							// sorted at once, and BindRows applies the same sort again from
							// SortedColumns on the rebind.
							sorting.SortedColumns.Clear();
							sorting.SortedColumns.Add(new SortedColumnInfo(field.OwnerCollection, field.IDPair, direction));
							this.ApplySort(field, direction == Infragistics.Web.UI.SortDirection.Descending);
							ColumnSortedHandler handler = this.GridEvents[EventColumnSortedID] as ColumnSortedHandler;
							if (handler != null)
							{
								handler(this, new SortingEventArgs(sorting.SortedColumns, field));
							}
							// No rebind is requested when there is no Sorting behavior or no field
							// for the key.
							this.RequireDataBinding(true);
						}
						break;
					}
			}
		}

		/// <summary>Sorts a DataView data source by the sorted columns of the Sorting behavior.</summary>
		private void ApplySortedColumns(DataView view)
		{
			// Only a DataView source is sorted here; without one, or without the Sorting behavior,
			// nothing changes.
			Sorting sorting = view == null || _behaviors == null ? null : _behaviors.GetBehaviorByType(typeof(Sorting)) as Sorting;
			if (sorting == null || !sorting.Enabled || sorting.SortedColumns.Count == 0)
			{
				return;
			}
			StringBuilder sort = new StringBuilder();
			foreach (SortedColumnInfo info in sorting.SortedColumns)
			{
				ControlDataField field = this.Fields.FromKey(info.ColumnKey);
				BoundDataField bound = field as BoundDataField;
				// A bound field sorts on its data field name, and any other field on the column
				// key.
				string name = bound != null && !string.IsNullOrEmpty(bound.DataFieldName) ? bound.DataFieldName : info.ColumnKey;
				// Columns missing from the table, and columns whose direction is None, are skipped
				// and not added to the sort.
				if (view.Table == null || !view.Table.Columns.Contains(name) || info.SortDirection == Infragistics.Web.UI.SortDirection.None)
				{
					continue;
				}
				if (sort.Length > 0)
				{
					sort.Append(", ");
				}
				// Builds a DataView sort expression such as "[Name] ASC, [Age] DESC".
				sort.Append('[').Append(name).Append(']').Append(info.SortDirection == Infragistics.Web.UI.SortDirection.Descending ? " DESC" : " ASC");
			}
			// When every column was skipped, the view keeps its existing sort.
			if (sort.Length > 0)
			{
				view.Sort = sort.ToString();
			}
		}

		/// <summary>Sorts a DataView data source on the bound field of the column.</summary>
		private void ApplySort(ControlDataField field, bool descending)
		{
			BoundDataField bound = field as BoundDataField;
			string name = bound != null && !string.IsNullOrEmpty(bound.DataFieldName) ? bound.DataFieldName : field.Key;
			// For a DataTable or DataSet source, ResolveDataItems gives the table's DefaultView,
			// so the sort lands on the view that the next bind enumerates.
			DataView view = this.ResolveDataItems() as DataView;
			if (view != null && view.Table != null && view.Table.Columns.Contains(name))
			{
				view.Sort = "[" + name + "]" + (descending ? " DESC" : " ASC");
			}
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			if (string.IsNullOrEmpty(eventArgument))
			{
				return;
			}
			// The argument is split at its first colon only: "page:2" gives type "page" and value
			// "2", and "sort:Price:desc" keeps "Price:desc" as the value. An argument without a
			// colon is ignored.
			int colon = eventArgument.IndexOf(':');
			if (colon < 0)
			{
				return;
			}
			this.ProcessGridAction(eventArgument.Substring(0, colon), eventArgument.Substring(colon + 1), null);
		}

		/// <summary>The rows as JSON: an array of arrays with the values of the bound and the unbound fields.</summary>
		internal string GetJSONDataSource(StringBuilder builder, List<string> boundFields, List<string> unboundFields)
		{
			// Example: with bound field A and unbound field U over two rows, the output is
			// [[1,"x"],[2,null]]. Bound values are read from each data item by name and unbound
			// values from the cell with that key, with null where either is missing. The builder's
			// whole content is returned, including anything it held before.
			builder.Append('[');
			bool firstRow = true;
			foreach (GridRecord row in this.Rows)
			{
				if (!firstRow)
				{
					builder.Append(',');
				}
				firstRow = false;
				builder.Append('[');
				bool firstValue = true;
				foreach (string name in boundFields)
				{
					if (!firstValue)
					{
						builder.Append(',');
					}
					firstValue = false;
					object value = string.IsNullOrEmpty(name) || row.DataItem == null ? null : DataItemValues.Eval(row.DataItem, name);
					builder.Append(JavaScriptSerializer.Serialize(value));
				}
				foreach (string name in unboundFields)
				{
					if (!firstValue)
					{
						builder.Append(',');
					}
					firstValue = false;
					GridRecordItem cell = row.Items.FindItemByKey(name);
					builder.Append(JavaScriptSerializer.Serialize(cell == null ? null : cell.Value));
				}
				builder.Append(']');
			}
			builder.Append(']');
			return builder.ToString();
		}

		#endregion

		#region Rendering

		protected override RendererBase CreateRenderer()
		{
			return new GridRenderer();
		}

		protected internal override bool EnsureXPathChildren()
		{
			// Rows are appended after Fields only when the base has just filled the list, so they
			// are never added twice.
			bool added = base.EnsureXPathChildren();
			if (added)
			{
				this.XPathChildren.Add(this.Rows);
			}
			return added;
		}

		/// <summary>The script descriptors of the grid, as the script manager asks for them.</summary>
		protected IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			return ((IScriptControl)this).GetScriptDescriptors();
		}

		protected override RunBot CreateRunBot()
		{
			return new GridBot(this);
		}

		/// <summary>The grid's markup as a string.</summary>
		internal string GetRenderHTML()
		{
			System.IO.StringWriter sw = new System.IO.StringWriter(CultureInfo.InvariantCulture);
			HtmlTextWriter writer = new HtmlTextWriter(sw);
			// Only the contents are rendered, into a writer that formats with the invariant
			// culture.
			this.Renderer.RenderContents(writer);
			return sw.ToString();
		}

		#endregion
	}
}
