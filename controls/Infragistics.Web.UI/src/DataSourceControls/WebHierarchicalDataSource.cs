// Missing data source control written from its callers (the pages and the hierarchical grid): data views (each over a
// data source such as a DataSet table) joined by relations into a hierarchy that data-bound controls walk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.DataSourceControls
{
	/// <summary>One flat source of rows of the hierarchy.</summary>
	[ToolboxItem(false)]
	public class DataView
	{
		[DefaultValue("")]
		public string ID { get; set; }

		[Browsable(false)]
		public object DataSource { get; set; }

		[DefaultValue("")]
		public string DataMember { get; set; }

		/// <summary>ID of a data source control on the page to read the rows from.</summary>
		[DefaultValue("")]
		public string DataSourceID { get; set; }

		/// <summary>
		/// Set by DataViewCollection.Add and again by the data source before each read, because
		/// GetRows needs it to find a DataSourceID control and to work out the view's table
		/// position.
		/// </summary>
		internal WebHierarchicalDataSource Owner { get; set; }

		/// <summary>The rows of the view: DataRowViews for tables, else the items of the source.</summary>
		internal IEnumerable GetRows()
		{
			// Source order: a DataSource set directly wins, and DataSourceID is looked up only
			// when DataSource is null.
			object source = DataSource;
			if (source == null && !string.IsNullOrEmpty(DataSourceID) && Owner != null && Owner.NamingContainer != null)
			{
				// The control is searched for in the owner's naming container. If it is not found
				// or is not an IDataSource, the checks below see a null source and return null.
				IDataSource ds = Owner.NamingContainer.FindControl(DataSourceID) as IDataSource;
				if (ds != null)
				{
					IEnumerable data = null;
					// The callback stores the rows, which are returned once Select returns.
					// DataMember names the source control's view, and an empty name means its
					// default view.
					ds.GetView(DataMember ?? string.Empty).Select(DataSourceSelectArguments.Empty, delegate(IEnumerable d) { data = d; });
					return data;
				}
			}
			DataSet set = source as DataSet;
			if (set != null)
			{
				// A DataSet without tables yields null, which callers treat as no rows.
				if (set.Tables.Count == 0)
					return null;
				// Tables are tried in this order: DataMember, then the view's ID, then the table
				// at this view's position in DataViews, clamped to the last table. For example,
				// the third view (index 2) over a two-table DataSet reads Tables[1].
				DataTable t = !string.IsNullOrEmpty(DataMember) && set.Tables.Contains(DataMember) ? set.Tables[DataMember]
					: !string.IsNullOrEmpty(ID) && set.Tables.Contains(ID) ? set.Tables[ID] : set.Tables[Math.Min(Owner == null ? 0 : Owner.DataViews.IndexOf(this), set.Tables.Count - 1)];
				// DefaultView yields DataRowView items, which Value and the DataSet-relation path
				// in ChildRows rely on.
				return t.DefaultView;
			}
			DataTable table = source as DataTable;
			if (table != null)
				return table.DefaultView;
			// Other list providers go through IListSource. Anything else is used as an enumerable,
			// or gives null when it is not one.
			IListSource ls = source as IListSource;
			if (ls != null)
				return ls.GetList();
			return source as IEnumerable;
		}
	}

	public class DataViewCollection : List<DataView>
	{
		private readonly WebHierarchicalDataSource _owner;

		internal DataViewCollection(WebHierarchicalDataSource owner) { _owner = owner; }

		/// <summary>
		/// Hides List.Add so that it can stamp the owner. Adds through a List&lt;DataView&gt;
		/// reference or AddRange skip this, which is why the data source sets Owner again before
		/// reading.
		/// </summary>
		public new void Add(DataView view)
		{
			view.Owner = _owner;
			base.Add(view);
		}

		/// <summary>
		/// Returns the first view with this ID, or null when no view has it.
		/// </summary>
		public DataView this[string id] { get { return Find(v => v.ID == id); } }
	}

	/// <summary>A parent-child link between two data views by column values.</summary>
	[ToolboxItem(false)]
	public class DataRelation
	{
		[DefaultValue("")]
		public string ParentDataViewID { get; set; }
		[DefaultValue("")]
		public string ChildDataViewID { get; set; }
		/// <summary>Parent column names separated by commas.</summary>
		[DefaultValue("")]
		public string ParentColumns { get; set; }
		/// <summary>Child column names separated by commas.</summary>
		[DefaultValue("")]
		public string ChildColumns { get; set; }
	}

	public class DataRelationCollection : List<DataRelation>
	{
	}

	/// <summary>
	/// A row of the hierarchy: the data item and its place. It describes itself by its item's
	/// properties, so data-binding expressions (Eval) in grid templates read the item's fields.
	/// </summary>
	public class WebHierarchyData : IHierarchyData, ICustomTypeDescriptor
	{
		private readonly WebHierarchicalDataSource _source;
		private readonly DataView _view;
		private readonly object _item;
		private readonly string _path;

		/// <summary>
		/// Path is the row's place in the hierarchy: root rows are "0", "1", … and each child
		/// appends ".n". For example, the second child of the first root row is "0.1".
		/// </summary>
		internal WebHierarchyData(WebHierarchicalDataSource source, DataView view, object item, string path)
		{
			_source = source;
			_view = view;
			_item = item;
			_path = path;
		}

		public object Item { get { return _item; } }
		public string Path { get { return _path; } }
		public string Type { get { return _view.ID ?? string.Empty; } }
		public DataView DataView { get { return _view; } }

		/// <summary>
		/// The type-descriptor members forward to the item, so the row reports the item's
		/// attributes, converter and events as its own.
		/// </summary>
		System.ComponentModel.AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(_item); }
		string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(_item); }
		string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(_item); }
		TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(_item); }
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(_item); }
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(_item); }
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(_item, editorBaseType); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(_item); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(_item, attributes); }
		/// <summary>
		/// Properties are wrapped so that a value read from this row reaches the item's property
		/// instead of being looked for on WebHierarchyData.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ItemProperties(TypeDescriptor.GetProperties(_item)); }
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) { return ItemProperties(TypeDescriptor.GetProperties(_item, attributes)); }

		private static PropertyDescriptorCollection ItemProperties(PropertyDescriptorCollection props)
		{
			PropertyDescriptor[] list = new PropertyDescriptor[props.Count];
			for (int i = 0; i < list.Length; i++)
				list[i] = new ItemPropertyDescriptor(props[i]);
			return new PropertyDescriptorCollection(list, true);
		}

		/// <summary>A property of the item, read and written through the row that holds it.</summary>
		private sealed class ItemPropertyDescriptor : PropertyDescriptor
		{
			private readonly PropertyDescriptor _inner;
			public ItemPropertyDescriptor(PropertyDescriptor inner) : base(inner) { _inner = inner; }
			/// <summary>
			/// Unwraps a row to its item and passes any other component on unchanged, so the
			/// descriptor also works on the bare item.
			/// </summary>
			private static object Item(object component) { WebHierarchyData d = component as WebHierarchyData; return d == null ? component : d._item; }
			/// <summary>
			/// The property is presented as a member of the row type, while reads and writes go to
			/// the inner descriptor on the item.
			/// </summary>
			public override Type ComponentType { get { return typeof(WebHierarchyData); } }
			public override bool IsReadOnly { get { return _inner.IsReadOnly; } }
			public override Type PropertyType { get { return _inner.PropertyType; } }
			public override bool CanResetValue(object component) { return _inner.CanResetValue(Item(component)); }
			public override object GetValue(object component) { return _inner.GetValue(Item(component)); }
			public override void ResetValue(object component) { _inner.ResetValue(Item(component)); }
			public override void SetValue(object component, object value) { _inner.SetValue(Item(component), value); }
			public override bool ShouldSerializeValue(object component) { return _inner.ShouldSerializeValue(Item(component)); }
		}
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return _item; }
		/// <summary>
		/// ChildRows is lazy, so MoveNext stops at the first matching child. Each call runs the
		/// query anew, with no caching.
		/// </summary>
		public bool HasChildren { get { return _source.ChildRows(_view, _item, _path).GetEnumerator().MoveNext(); } }
		/// <summary>
		/// Children are gathered again on each call and copied into a list.
		/// </summary>
		public IHierarchicalEnumerable GetChildren() { return new WebHierarchicalEnumerable(_source.ChildRows(_view, _item, _path)); }
		public IHierarchyData GetParent() { return null; }
		public override string ToString() { return Convert.ToString(_item, CultureInfo.CurrentCulture); }
	}

	internal class WebHierarchicalEnumerable : IHierarchicalEnumerable
	{
		/// <summary>
		/// The copy lets the children be enumerated more than once while the lazy query behind them
		/// runs only once.
		/// </summary>
		private readonly List<WebHierarchyData> _items;

		internal WebHierarchicalEnumerable(IEnumerable<WebHierarchyData> items) { _items = new List<WebHierarchyData>(items); }

		public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
		/// <summary>
		/// Items are already WebHierarchyData, so an item is its own hierarchy data. Other objects
		/// give null.
		/// </summary>
		public IHierarchyData GetHierarchyData(object enumeratedItem) { return enumeratedItem as IHierarchyData; }
	}

	internal class WebHierarchicalDataSourceView : HierarchicalDataSourceView
	{
		private readonly WebHierarchicalDataSource _owner;

		internal WebHierarchicalDataSourceView(WebHierarchicalDataSource owner) { _owner = owner; }

		/// <summary>
		/// Each Select re-reads the root view's rows; nothing is kept between calls.
		/// </summary>
		public override IHierarchicalEnumerable Select() { return new WebHierarchicalEnumerable(_owner.RootRows()); }
	}

	/// <summary>Data source of hierarchical data made of data views and the relations between them.</summary>
	[ParseChildren(true), PersistChildren(false)]
	[ToolboxData("<{0}:WebHierarchicalDataSource runat=\"server\"></{0}:WebHierarchicalDataSource>")]
	public class WebHierarchicalDataSource : HierarchicalDataSourceControl
	{
		/// <summary>
		/// Created on first use because the collection needs this control as its owner, and a field
		/// initializer cannot pass this.
		/// </summary>
		private DataViewCollection _views;
		private readonly DataRelationCollection _relations = new DataRelationCollection();

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DataViewCollection DataViews { get { return _views ?? (_views = new DataViewCollection(this)); } }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public DataRelationCollection DataRelations { get { return _relations; } }

		/// <summary>
		/// The view path is ignored, so every request gets a view rooted at RootView.
		/// </summary>
		protected override HierarchicalDataSourceView GetHierarchicalView(string viewPath)
		{
			return new WebHierarchicalDataSourceView(this);
		}

		/// <summary>The view no relation makes a child: the first such view.</summary>
		private DataView RootView()
		{
			// Returns the first view that no relation lists as a child, and a view without an ID
			// is also taken as root. If every view is a child, the first view is used. Each view
			// passed over gets its Owner stamped.
			foreach (DataView v in DataViews)
			{
				v.Owner = this;
				if (!_relations.Exists(r => r.ChildDataViewID == v.ID) || string.IsNullOrEmpty(v.ID))
					return v;
			}
			return DataViews.Count > 0 ? DataViews[0] : null;
		}

		internal IEnumerable<WebHierarchyData> RootRows()
		{
			DataView root = RootView();
			IEnumerable rows = root == null ? null : root.GetRows();
			if (rows == null)
				yield break;
			// Root paths are the zero-based row positions as invariant-culture text.
			int i = 0;
			foreach (object row in rows)
				yield return new WebHierarchyData(this, root, row, i++.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>Rows of the related child views whose columns match the parent row (or the DataSet relations).</summary>
		internal IEnumerable<WebHierarchyData> ChildRows(DataView view, object item, string path)
		{
			// One counter spans all relations of this parent, so numbering continues across them.
			// For example, if the first relation yields two rows and the second one row, their
			// paths end in .0, .1 and .2.
			int i = 0;
			bool any = false;
			foreach (DataRelation rel in _relations)
			{
				if (rel.ParentDataViewID != view.ID)
					continue;
				DataView child = DataViews[rel.ChildDataViewID];
				if (child == null)
					continue;
				// Set once a relation finds its child view, even if that view has no rows or no
				// matches; it turns off the DataSet-relation path below.
				any = true;
				child.Owner = this;
				// Columns pair up by position after trimming, and pairs beyond the shorter list
				// are ignored.
				string[] pc = (rel.ParentColumns ?? string.Empty).Split(',');
				string[] cc = (rel.ChildColumns ?? string.Empty).Split(',');
				// The child view's rows are read again for each parent row and scanned in full.
				IEnumerable rows = child.GetRows();
				if (rows == null)
					continue;
				foreach (object row in rows)
				{
					bool match = true;
					// Every paired column must be equal. Object.Equals compares the boxed values,
					// so the types must agree too: an int 1 does not match a long 1.
					for (int c = 0; c < pc.Length && c < cc.Length && match; c++)
						match = Equals(Value(item, pc[c].Trim()), Value(row, cc[c].Trim()));
					if (match)
						yield return new WebHierarchyData(this, child, row, path + "." + (i++).ToString(CultureInfo.InvariantCulture));
				}
			}
			// Only when no configured relation found a child view for this parent, the DataSet
			// relations of the row's table are followed. Each leads to the view whose DataMember
			// or ID is the child table's name, and CreateChildView yields the related child rows.
			DataRowView drv = item as DataRowView;
			if (!any && drv != null)
				foreach (System.Data.DataRelation r in drv.Row.Table.ChildRelations)
				{
					DataView child = DataViews.Find(v => v.DataMember == r.ChildTable.TableName || v.ID == r.ChildTable.TableName);
					if (child == null)
						continue;
					foreach (DataRowView row in drv.CreateChildView(r))
						yield return new WebHierarchyData(this, child, row, path + "." + (i++).ToString(CultureInfo.InvariantCulture));
				}
		}

		private static object Value(object item, string column)
		{
			// A null item, an empty name, or an unknown column or property all give null.
			if (item == null || column.Length == 0)
				return null;
			DataRowView drv = item as DataRowView;
			if (drv != null)
				return drv.Row.Table.Columns.Contains(column) ? drv[column] : null;
			// Items other than DataRowView are read through their type descriptor by property
			// name.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(item)[column];
			return pd == null ? null : pd.GetValue(item);
		}
	}
}
