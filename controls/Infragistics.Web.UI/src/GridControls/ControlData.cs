// The data model under the grid: fields (columns), records (rows), items (cells) and their collections,
// written from the grid classes built on them (GridField, GridRecord, GridRecordItem and their collections)
// and from the pages that read rows and cells in InitializeRow.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>Formats a value of a field as text; null when it has no text for it.</summary>
	public delegate string FormatFieldMethod(ControlDataField field, object value);

	public class KeyChangedEventArgs : System.EventArgs
	{
		private ControlDataField _field;
		private string _oldKey;

		public KeyChangedEventArgs(ControlDataField field, string oldKey)
		{
			_field = field;
			_oldKey = oldKey;
		}

		public ControlDataField Field { get { return _field; } }
		public string OldKey { get { return _oldKey; } }
	}

	/// <summary>A field (column) of a data control.</summary>
	public abstract class ControlDataField : ObjectBase, ICollectionObject, IVisibleItem, IXPathDataNavigableObject, IXPathDataNavigableChild
	{
		private FieldCollection _ownerCollection;
		private FieldCaption _headerCaption;
		private FieldCaption _footerCaption;
		private EventHandlerList _events;
		private Type _type;
		private int _visibleIndex = -1;
		private XPathDataNavigable _xml;
		private FormatFieldMethod _formatFieldMethod;

		protected ControlDataField() : base(false) { }

		protected ControlDataField(bool trackViewState) : base(trackViewState) { }

		#region Properties

		/// <summary>The key that identifies the field in its collection.</summary>
		[DefaultValue("")]
		public virtual string Key
		{
			get { return this.GetValue<string>("Key", string.Empty); }
			set
			{
				string oldKey = this.Key;
				this.SetValue("Key", value);
				if (oldKey != value)
				{
					KeyChangedEventHandler handler = this.Events["KeyChanged"] as KeyChangedEventHandler;
					if (handler != null)
					{
						handler(this, new KeyChangedEventArgs(this, oldKey));
					}
				}
			}
		}

		public event KeyChangedEventHandler KeyChanged
		{
			add { this.Events.AddHandler("KeyChanged", value); }
			remove { this.Events.RemoveHandler("KeyChanged", value); }
		}

		/// <summary>The type of the values of the field.</summary>
		[Browsable(false)]
		public virtual Type Type
		{
			get { return _type ?? typeof(string); }
			set { _type = value; }
		}

		[Browsable(false)]
		public virtual bool IsNullable
		{
			get
			{
				Type type = this.Type;
				return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			}
		}

		protected internal EventHandlerList Events
		{
			get
			{
				if (_events == null)
				{
					_events = new EventHandlerList();
				}
				return _events;
			}
		}

		[Browsable(false)]
		public FormatFieldMethod FormatFieldMethod
		{
			get { return _formatFieldMethod; }
			set { _formatFieldMethod = value; }
		}

		[Browsable(false)]
		public FieldCollection OwnerCollection
		{
			get { return _ownerCollection; }
		}

		/// <summary>The position of the field in its collection.</summary>
		[Browsable(false)]
		public int Index
		{
			get { return _ownerCollection == null ? -1 : _ownerCollection.IndexOf(this); }
		}

		/// <summary>The position the field is rendered at.</summary>
		[Browsable(false)]
		public int RenderIndex
		{
			get { return this.VisibleIndexResolved; }
		}

		[DefaultValue(-1)]
		public virtual int VisibleIndex
		{
			get { return _visibleIndex; }
			set { _visibleIndex = value; }
		}

		/// <summary>The visible index, or the collection position when none is set.</summary>
		[Browsable(false)]
		public int VisibleIndexResolved
		{
			get { return _visibleIndex >= 0 ? _visibleIndex : this.Index; }
		}

		int IVisibleItem.VisibleIndex
		{
			get { return _visibleIndex; }
			set { _visibleIndex = value; }
		}

		[DefaultValue(false)]
		public bool Hidden
		{
			get { return this.HiddenInternal == DefaultableBoolean.True; }
			set { this.HiddenInternal = value ? DefaultableBoolean.True : DefaultableBoolean.False; }
		}

		internal virtual DefaultableBoolean HiddenInternal
		{
			get { return this.GetValue<DefaultableBoolean>("Hidden", DefaultableBoolean.NotSet); }
			set { this.SetValue("Hidden", value); }
		}

		[DefaultValue("")]
		public string HiddenCssClass
		{
			get { return this.GetValue<string>("HiddenCssClass", string.Empty); }
			set { this.SetValue("HiddenCssClass", value); }
		}

		[Browsable(false)]
		public IDPair IDPair
		{
			get { return new IDPair(new object[] { this.Key }, this.Index); }
		}

		[Browsable(false)]
		public FieldCaption HeaderCaption
		{
			get
			{
				if (_headerCaption == null)
				{
					_headerCaption = this.CreateHeaderCaption();
				}
				return _headerCaption;
			}
		}

		[Browsable(false)]
		public bool HasHeaderCaption
		{
			get { return _headerCaption != null; }
		}

		[Browsable(false)]
		public FieldCaption FooterCaption
		{
			get
			{
				if (_footerCaption == null)
				{
					_footerCaption = this.CreateFooterCaption();
				}
				return _footerCaption;
			}
		}

		[Browsable(false)]
		public bool HasFooterCaption
		{
			get { return _footerCaption != null; }
		}

		#endregion

		#region Methods

		protected virtual FieldCaption CreateHeaderCaption()
		{
			return new FieldCaption(this);
		}

		protected virtual FieldCaption CreateFooterCaption()
		{
			return new FieldCaption(this);
		}

		/// <summary>Writes the node attributes of the field.</summary>
		protected virtual void GenerateAttributes(Hashtable attributes)
		{
			attributes["key"] = this.Key;
			if (this.Hidden)
			{
				attributes["hidden"] = "1";
			}
		}

		/// <summary>The header caption is saved with the field, so a caption set in code outlives a postback.</summary>
		protected override object SaveViewState()
		{
			object b = base.SaveViewState();
			object h = _headerCaption == null ? null : ((IStateManager)_headerCaption).SaveViewState();
			return b == null && h == null ? null : new Pair(b, h);
		}

		protected override void LoadViewState(object savedState)
		{
			Pair p = savedState as Pair;
			if (p == null)
				return;
			base.LoadViewState(p.First);
			if (p.Second != null)
				((IStateManager)this.HeaderCaption).LoadViewState(p.Second);
		}

		public override void SetDirty()
		{
			base.SetDirty();
			if (_headerCaption != null)
				_headerCaption.SetDirty();
		}

		/// <summary>Copies the settings of this field onto another one.</summary>
		public virtual void CopyPropertiesTo(ControlDataField field)
		{
			this.CopyTo(field);
			field._type = _type;
			field._visibleIndex = _visibleIndex;
			field._formatFieldMethod = _formatFieldMethod;
			if (_headerCaption != null)
			{
				_headerCaption.CopyTo(field.HeaderCaption);
			}
			if (_footerCaption != null)
			{
				_footerCaption.CopyTo(field.FooterCaption);
			}
		}

		#endregion

		#region ICollectionObject

		int ICollectionObject.Index
		{
			get { return this.Index; }
		}

		string ICollectionObject.GetObjectType()
		{
			return this.GetType().FullName.Replace('.', '~');
		}

		void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
		{
			_ownerCollection = owner as FieldCollection;
		}

		void ICollectionObject.SetDirty()
		{
			this.SetDirty();
		}

		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
		{
			if (_ownerCollection == owner)
			{
				_ownerCollection = null;
			}
		}

		#endregion

		#region Navigable xml

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get
			{
				if (_xml == null)
				{
					_xml = new XPathDataNavigable(this, "Field", _ownerCollection, null, null, null, null, new XpathGenerateAttributes(this.GenerateAttributes));
				}
				return _xml;
			}
		}

		void IXPathDataNavigableObject.Reset()
		{
			_xml = null;
		}

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get { return _ownerCollection; }
			set { _ownerCollection = value as FieldCollection; }
		}

		int IXPathDataNavigableChild.ChildIndex
		{
			get { return this.Index; }
		}

		#endregion
	}

	/// <summary>Reads fields of data items; a hierarchical data item (IHierarchyData) is read through its Item.</summary>
	internal static class DataItemValues
	{
		internal static object Unwrap(object dataItem)
		{
			IHierarchyData hierarchyData = dataItem as IHierarchyData;
			return hierarchyData != null && !(dataItem is ICustomTypeDescriptor) ? hierarchyData.Item : dataItem;
		}

		internal static object Eval(object dataItem, string field)
		{
			object value = System.Web.UI.DataBinder.Eval(Unwrap(dataItem), field);
			return value == DBNull.Value ? null : value;
		}
	}

	/// <summary>A record (row) of a data control: its data item and its items (cells).</summary>
	public abstract class ControlDataRecord : CollectionUIObject, IXPathDataNavigableObject, IXPathDataNavigableChild
	{
		/// <summary>Stands for ':' in values written into attributes.</summary>
		protected const string ColonSubs = "%3A";

		private ControlDataItemCollection _items;
		private object _dataItem;
		private DataRecord _dataSourceRecord;
		private object[] _dataKey;
		private TemplateContainer _templateContainer;
		private XPathDataNavigable _xml;
		private Hashtable _xmlAttributes;

		protected ControlDataRecord() : base(false) { }

		/// <summary>Attributes set on the record for rendering (class, style ...).</summary>
		protected internal Hashtable XmlAttributes
		{
			get
			{
				if (_xmlAttributes == null)
				{
					_xmlAttributes = new Hashtable(10);
				}
				return _xmlAttributes;
			}
		}

		/// <summary>The items (cells) of the record.</summary>
		[Browsable(false)]
		public ControlDataItemCollection Items
		{
			get
			{
				if (_items == null)
				{
					_items = this.CreateControlDataItemCollection();
				}
				return _items;
			}
		}

		protected abstract ControlDataItemCollection CreateControlDataItemCollection();

		/// <summary>The object of the data source the record was bound to.</summary>
		[Browsable(false)]
		public object DataItem
		{
			get
			{
				if (_dataItem == null && _dataSourceRecord != null)
				{
					return _dataSourceRecord.DataItem;
				}
				return _dataItem;
			}
			set { _dataItem = value; }
		}

		/// <summary>The record of the data adapter the record was bound to.</summary>
		[Browsable(false)]
		public DataRecord DataSourceRecord
		{
			get { return _dataSourceRecord; }
			set { _dataSourceRecord = value; }
		}

		/// <summary>The values of the data key fields of the grid for this record.</summary>
		[Browsable(false)]
		public object[] DataKey
		{
			get
			{
				if (_dataKey == null)
				{
					WebDataGrid grid = this.ControlMain as WebDataGrid;
					string keys = grid == null ? string.Empty : grid.DataKeyFields;
					if (string.IsNullOrEmpty(keys) || this.DataItem == null)
					{
						return new object[] { this.Index };
					}
					string[] names = keys.Split(',');
					object[] values = new object[names.Length];
					for (int i = 0; i < names.Length; i++)
					{
						values[i] = DataItemValues.Eval(this.DataItem, names[i].Trim());
					}
					return values;
				}
				return _dataKey;
			}
			set { _dataKey = value; }
		}

		[Browsable(false)]
		public IDPair IDPair
		{
			get { return new IDPair(this.DataKey, this.Index); }
		}

		[Browsable(false)]
		public string IDPairString
		{
			get { return this.IDPair.KeyString; }
		}

		/// <summary>The position the record is rendered at.</summary>
		[Browsable(false)]
		public int RenderIndex
		{
			get { return this.Index; }
		}

		[Browsable(false)]
		public TemplateContainer TemplateContainer
		{
			get { return _templateContainer; }
			set { _templateContainer = value; }
		}

		[Browsable(false)]
		public bool HasTemplate
		{
			get { return _templateContainer != null; }
		}

		/// <summary>Writes the node attributes of the record.</summary>
		protected virtual void GenerateAttributes(Hashtable attributes)
		{
		}

		/// <summary>The value of the record's item for the field.</summary>
		public object GetValue(ControlDataField field)
		{
			ControlDataItem item = field == null ? null : this.Items[field.Index];
			return item == null ? null : item.Value;
		}

		/// <summary>Marks the record as changed.</summary>
		protected void NotifyPropertyChange()
		{
			this.SetDirty();
		}

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get
			{
				if (_xml == null)
				{
					_xml = new XPathDataNavigable(this, "Row", this.OwnerCollection, null, null, null, null, new XpathGenerateAttributes(this.GenerateAttributes));
				}
				return _xml;
			}
		}

		void IXPathDataNavigableObject.Reset()
		{
			_xml = null;
		}

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get { return this.OwnerCollection as IXPathDataNavigableParent; }
			set { throw new NotSupportedException(); }
		}

		int IXPathDataNavigableChild.ChildIndex
		{
			get { return this.Index; }
		}
	}

	/// <summary>An item (cell) of a record.</summary>
	public abstract class ControlDataItem : ObjectBase, IXPathDataNavigableObject, IXPathDataNavigableChild
	{
		private ControlDataItemCollection _owner;
		private object _value;
		private bool _hasValue;
		private TemplateContainer _templateContainer;
		private string _templateId;
		private ITemplate _template;
		private XPathDataNavigable _xml;

		protected ControlDataItem(ControlDataItemCollection owner) : base(false)
		{
			_owner = owner;
		}

		/// <summary>The collection that holds the item.</summary>
		[Browsable(false)]
		public ControlDataItemCollection Owner
		{
			get { return _owner; }
		}

		/// <summary>The record that holds the item.</summary>
		[Browsable(false)]
		public ControlDataRecord Record
		{
			get { return _owner == null ? null : _owner.Record; }
		}

		[Browsable(false)]
		public int Index
		{
			get { return _owner == null ? -1 : _owner.IndexOf(this); }
		}

		/// <summary>The id of the cell: the id of its record and of its field.</summary>
		[Browsable(false)]
		public ItemIDPair IDPair
		{
			get
			{
				WebDataGrid grid = _owner == null ? null : _owner.Grid;
				ControlDataField field = grid == null ? null : grid.Fields[this.Index];
				IDPair fieldPair = field == null ? new IDPair(new object[] { this.Index }, this.Index) : field.IDPair;
				return new ItemIDPair(this.Record == null ? null : this.Record.IDPair, fieldPair);
			}
		}

		/// <summary>The value of the cell: the set value, else the value of the bound field of the data item.</summary>
		[Browsable(false)]
		public virtual object Value
		{
			get
			{
				if (_hasValue)
				{
					return _value;
				}
				ControlDataRecord record = this.Record;
				if (record == null)
				{
					return null;
				}
				WebDataGrid grid = record.ControlMain as WebDataGrid;
				BoundDataField field = grid == null ? null : grid.Fields[this.Index] as BoundDataField;
				if (field == null || string.IsNullOrEmpty(field.DataFieldName))
				{
					return null;
				}
				if (record.DataSourceRecord != null)
				{
					return record.DataSourceRecord.GetValue(field.DataFieldName);
				}
				if (record.DataItem == null)
				{
					return null;
				}
				return DataItemValues.Eval(record.DataItem, field.DataFieldName);
			}
			set
			{
				_value = value;
				_hasValue = true;
				this.NotifyPropertyChange();
			}
		}

		[Browsable(false)]
		public TemplateContainer TemplateContainer
		{
			get { return _templateContainer; }
			set { _templateContainer = value; }
		}

		[Browsable(false)]
		public bool HasTemplate
		{
			get { return _templateContainer != null; }
		}

		[Browsable(false)]
		public string TemplateId
		{
			get { return _templateId; }
			set { _templateId = value; }
		}

		[Browsable(false)]
		public ITemplate Template
		{
			get { return _template; }
			set { _template = value; }
		}

		/// <summary>Finds a control in the template of the cell.</summary>
		public Control FindControl(string id)
		{
			return _templateContainer == null ? null : _templateContainer.FindControl(id);
		}

		protected void NotifyPropertyChange()
		{
			this.SetDirty();
		}

		/// <summary>Writes the node attributes of the item.</summary>
		protected virtual void GenerateAttributes(Hashtable attributes)
		{
		}

		/// <summary>The text node of the item.</summary>
		protected virtual IXPathDataNavigableObject GetTextNode()
		{
			return null;
		}

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get
			{
				if (_xml == null)
				{
					_xml = new XPathDataNavigable(this, "Cell", _owner, this.GetTextNode(), null, null, null, new XpathGenerateAttributes(this.GenerateAttributes));
				}
				return _xml;
			}
		}

		void IXPathDataNavigableObject.Reset()
		{
			_xml = null;
		}

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get { return null; }
			set { throw new NotSupportedException(); }
		}

		int IXPathDataNavigableChild.ChildIndex
		{
			get { return this.Index; }
		}
	}

	/// <summary>The records of a data control.</summary>
	public abstract class ControlDataRecordCollection : ObjectCollection, IXPathDataNavigableChild
	{
		protected ControlDataRecordCollection() : base() { }

		/// <summary>Creates a record that belongs to this collection.</summary>
		public abstract ControlDataRecord CreateRecord();

		public ControlDataRecord this[int index]
		{
			get { return (ControlDataRecord)this.List[index]; }
		}

		public new WebControl ControlMain
		{
			get { return base.ControlMain; }
			set { base.ControlMain = value; }
		}

		public int Add(ControlDataRecord record)
		{
			return this.InternalAdd(record);
		}

		/// <summary>Called when a record was restored from view state.</summary>
		protected virtual void OnItemViewStateLoaded(int index, ICollectionObject item)
		{
		}

		/// <summary>Writes the node attributes of the collection.</summary>
		protected virtual void GenerateAttributes(Hashtable attributes)
		{
		}

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get { return this.ControlMain as IXPathDataNavigableParent; }
			set { throw new NotSupportedException(); }
		}

		int IXPathDataNavigableChild.ChildIndex
		{
			get { return 1; }
		}
	}

	/// <summary>The items (cells) of a record, one for each field of the control.</summary>
	public abstract class ControlDataItemCollection : IStateManager, IEnumerable
	{
		private ControlDataRecord _record;
		private List<ControlDataItem> _items = new List<ControlDataItem>();
		private bool _tracking;

		protected ControlDataItemCollection(ControlDataRecord record)
		{
			_record = record;
		}

		public ControlDataRecord Record
		{
			get { return _record; }
		}

		/// <summary>The grid of the record.</summary>
		public WebDataGrid Grid
		{
			get { return _record == null ? null : _record.ControlMain as WebDataGrid; }
		}

		private int FieldCount
		{
			get
			{
				BaseGrid grid = this.Grid as BaseGrid;
				return grid == null ? _items.Count : grid.Fields.Count;
			}
		}

		public int Count
		{
			get { return this.FieldCount; }
		}

		/// <summary>The item at the index, created for its field on first use.</summary>
		public ControlDataItem this[int index]
		{
			get
			{
				if (index < 0 || index >= this.FieldCount)
				{
					return null;
				}
				while (_items.Count <= index)
				{
					_items.Add(null);
				}
				if (_items[index] == null)
				{
					_items[index] = this.CreateControlDataItem(index);
				}
				return _items[index];
			}
		}

		public int IndexOf(ControlDataItem item)
		{
			return _items.IndexOf(item);
		}

		protected abstract ControlDataItem CreateControlDataItem(int index);

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
			{
				yield return this[i];
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return _tracking; }
		}

		void IStateManager.TrackViewState()
		{
			_tracking = true;
		}

		object IStateManager.SaveViewState()
		{
			return null;
		}

		void IStateManager.LoadViewState(object state)
		{
		}
	}
}
