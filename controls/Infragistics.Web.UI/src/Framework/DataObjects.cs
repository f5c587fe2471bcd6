// Missing data-binding core written from its callers: data objects, binding interfaces and the data bots that walk a
// data source and create the control's items through its DataBindingManager.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>An object created from a data item.</summary>
	public interface IDataObject
	{
		/// <summary>
		/// The data bots set this before any field is bound, so a binding's BindValue and the
		/// manager's OnItemBound can already read it.
		/// </summary>
		object DataItem { get; set; }
	}

	/// <summary>Stands for the control itself as the parent of its top-level items during data binding.</summary>
	public class RootItem : IHierarchicalDataObject
	{
		public object DataItem { get; set; }
		public string DataPath { get; set; }
		/// <summary>
		/// Always null here; the top-level items go into the collection the bots get from
		/// Manager.CreateCollection for the root object.
		/// </summary>
		public IList Children { get { return null; } }
	}

	/// <summary>A data object with children.</summary>
	public interface IHierarchicalDataObject : IDataObject
	{
		/// <summary>
		/// HierarchicalDataBot sets this from IHierarchyData.Path, so a bound object can be traced
		/// back to its node in the source.
		/// </summary>
		string DataPath { get; set; }
		IList Children { get; }
	}
}

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>
	/// This is what DataBot.AnalyzeDataSource returns; Unknown (0) is its result for anything it
	/// does not recognise, including null.
	/// </summary>
	public enum DataSourceType { Unknown = 0, DataSourceObject, IListSource, IEnumerable, IHierarchicalEnumerable, IHierarchicalDataSource, INavigateUIData, DataSet }

	/// <summary>A binding that copies fields of a data item onto a data object.</summary>
	public interface IDataBinding
	{
		/// <summary>
		/// The flat and DataSet bots call this once per bound list, with the descriptors of its
		/// first item. HierarchicalDataBot calls it for every item, because the binding can change
		/// from item to item.
		/// </summary>
		void PreBind(PropertyDescriptorCollection descriptors);
		void BindValue(IDataObject webObject, object value);
		/// <summary>
		/// This is asked only after an item is bound, its node has children and the depth limit
		/// allows another level; false leaves that node's children unbound.
		/// </summary>
		bool ShouldBindToNextLevel(IHierarchicalDataObject webObject, IHierarchyData hierarchyData);
	}

	/// <summary>A control that its DataBindingManager fills.</summary>
	public interface IDataBoundControl
	{
		void ClearDataItems();
		/// <summary>
		/// DSDataBot passes the result to DataSourceView.Select; when the control does not
		/// implement this interface, DataSourceSelectArguments.Empty is used instead.
		/// </summary>
		DataSourceSelectArguments CreateDataSourceSelectArguments();
		string DataMember { get; }
	}

	/// <summary>Walks a data source and creates the control's data objects.</summary>
	public abstract class DataBot
	{
		private readonly WebControl _control;
		private readonly object _dataSource;
		private readonly DataBindingManager _manager;

		protected DataBot(WebControl control, object dataSource, DataBindingManager manager)
		{
			_control = control;
			_dataSource = dataSource;
			_manager = manager;
		}

		protected WebControl Control { get { return _control; } }
		protected object DataSource { get { return _dataSource; } }
		/// <summary>
		/// Null when the source does not implement IEnumerable.
		/// </summary>
		protected IEnumerable Data { get { return _dataSource as IEnumerable; } }
		protected DataBindingManager Manager { get { return _manager; } }

		public abstract void DataBind();

		/// <summary>
		/// The order of the tests matters. DataSet comes first because it also implements
		/// IListSource. A source that is both IDataSource and IHierarchicalDataSource counts as
		/// DataSourceObject. IHierarchicalEnumerable and IListSource are tested before IEnumerable,
		/// which they would otherwise fall into. Null matches nothing and gives Unknown.
		/// </summary>
		public static DataSourceType AnalyzeDataSource(object dataSource)
		{
			if (dataSource is DataSet)
				return DataSourceType.DataSet;
			if (dataSource is IHierarchicalDataSource && !(dataSource is IDataSource))
				return DataSourceType.IHierarchicalDataSource;
			if (dataSource is IDataSource)
				return DataSourceType.DataSourceObject;
			if (dataSource is IHierarchicalEnumerable)
				return DataSourceType.IHierarchicalEnumerable;
			if (dataSource is IListSource)
				return DataSourceType.IListSource;
			if (dataSource is IEnumerable)
				return DataSourceType.IEnumerable;
			return DataSourceType.Unknown;
		}

		/// <summary>Converts a value to a type; DBNull gives null, an empty string gives null for non-strings.</summary>
		public static object ChangeType(object value, Type type)
		{
			// DBNull becomes null whatever the target type, before the type check.
			if (value == DBNull.Value)
				return null;
			// With no target type, a null value, or a value already of the type, the value passes
			// through unchanged.
			if (type == null || value == null || type.IsInstanceOfType(value))
				return value;
			// Nullable targets convert to their underlying type, so ("5", typeof(int?)) gives a
			// boxed 5.
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			string s = value as string;
			// An empty string means no value for non-string targets: ("", typeof(int)) gives null
			// instead of a format error.
			if (s != null && s.Length == 0 && t != typeof(string))
				return null;
			// Enum names parse case-insensitively; numbers go through Enum.ToObject, so 2 gives
			// the enum value 2 even if no member is defined for it.
			if (t.IsEnum)
				return s != null ? Enum.Parse(t, s, true) : Enum.ToObject(t, value);
			// Guid is built from the value's text, since Convert.ChangeType has no conversion to
			// it.
			if (t == typeof(Guid))
				return new Guid(value.ToString());
			// Other conversions use the current culture, unlike Compare, which uses the invariant
			// one. A conversion that fails throws.
			return Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
		}

		/// <summary>Compares two values; nulls sort first.</summary>
		public static int Compare(object a, object b)
		{
			// DBNull counts as null, so database nulls sort together with nulls, first.
			if (a == DBNull.Value) a = null;
			if (b == DBNull.Value) b = null;
			if (a == null) return b == null ? 0 : -1;
			if (b == null) return 1;
			// For mixed types, b is converted to a's type with the invariant culture. For example,
			// Compare(5, "7") turns "7" into 7 and returns a negative number. If the conversion
			// throws, both values are compared as ordinal strings.
			if (a.GetType() != b.GetType())
			{
				try { b = Convert.ChangeType(b, a.GetType(), CultureInfo.InvariantCulture); }
				catch (Exception) { return string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal); }
			}
			// Values that are not IComparable also fall back to ordinal comparison of their text.
			IComparable c = a as IComparable;
			return c != null ? c.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal);
		}

		/// <summary>Creates one data object per item of a list and binds it.</summary>
		protected void BindList(IEnumerable items, IList collection, DataBinding binding)
		{
			// A null list or collection binds nothing, and an empty list never calls PreBind.
			if (items == null || collection == null)
				return;
			IDataBinding b = binding;
			bool preBound = false;
			foreach (object item in items)
			{
				// PreBind gets the descriptors of the first item only, so later items are bound
				// with that item's shape.
				if (b != null && !preBound)
				{
					b.PreBind(TypeDescriptor.GetProperties(item));
					preBound = true;
				}
				// A null from the manager skips the item entirely: no DataItem, no binding and no
				// OnItemBound.
				IDataObject obj = _manager.CreateWebObject(collection);
				if (obj == null)
					continue;
				obj.DataItem = item;
				if (b != null)
					b.BindValue(obj, item);
				// This is raised after the fields are bound, so handlers see the bound values.
				_manager.OnItemBound(obj);
			}
		}

		/// <summary>
		/// Turns a DataSet or IListSource into something enumerable. A DataSet gives the
		/// DefaultView of its first table, or of the table named by member. An empty DataSet gives
		/// null, which BindList treats as nothing to bind.
		/// </summary>
		protected static IEnumerable ResolveList(object source, string member)
		{
			DataSet ds = source as DataSet;
			if (ds != null)
			{
				if (ds.Tables.Count == 0)
					return null;
				return (string.IsNullOrEmpty(member) ? ds.Tables[0] : ds.Tables[member]).DefaultView;
			}
			IListSource ls = source as IListSource;
			if (ls != null)
				return ls.GetList();
			return source as IEnumerable;
		}
	}

	/// <summary>Binds a flat list (IListSource: DataTable, DataView ...).</summary>
	public class FlatDataBot : DataBot
	{
		public FlatDataBot(WebControl control, object dataSource, DataBindingManager manager) : base(control, dataSource, manager) { }

		public override void DataBind()
		{
			IDataBoundControl c = Control as IDataBoundControl;
			// Top-level items go into the collection created with a null owner; the control's
			// DataMember picks the DataSet table.
			BindList(ResolveList(DataSource, c == null ? null : c.DataMember), Manager.CreateCollection(null), Manager.GetDefaultBinding());
		}
	}

	/// <summary>Binds any enumerable.</summary>
	public class EnumDataBot : DataBot
	{
		public EnumDataBot(WebControl control, IEnumerable dataSource, DataBindingManager manager) : base(control, dataSource, manager) { }

		public override void DataBind()
		{
			BindList((IEnumerable)DataSource, Manager.CreateCollection(null), Manager.GetDefaultBinding());
		}
	}

	/// <summary>Binds a data source control through its view.</summary>
	public class DSDataBot : DataBot
	{
		public DSDataBot(WebControl control, object dataSource, DataBindingManager manager) : base(control, dataSource, manager) { }

		public override void DataBind()
		{
			IDataSource ds = (IDataSource)DataSource;
			IDataBoundControl c = Control as IDataBoundControl;
			// A null DataMember is sent as "", which asks for the default view.
			DataSourceView view = ds.GetView(c == null ? string.Empty : c.DataMember ?? string.Empty);
			IEnumerable data = null;
			// Items are taken from the Select callback. If that callback has not run by the time
			// Select returns, data stays null and nothing is bound.
			view.Select(c == null ? DataSourceSelectArguments.Empty : c.CreateDataSourceSelectArguments(), delegate(IEnumerable d) { data = d; });
			BindList(data, Manager.CreateCollection(null), Manager.GetDefaultBinding());
		}
	}

	/// <summary>Binds hierarchical data (IHierarchicalEnumerable, hierarchical data source controls, site maps).</summary>
	public class HierarchicalDataBot : DataBot
	{
		public HierarchicalDataBot(WebControl control, object dataSource, DataBindingManager manager) : base(control, dataSource, manager) { }

		/// <summary>The top level of the data, below a root object.</summary>
		public virtual IHierarchicalEnumerable GetHierarchicalData(object rootObject)
		{
			// An IHierarchicalEnumerable is used as it is; otherwise a hierarchical data source
			// control gives its view at the empty path.
			IHierarchicalEnumerable root = DataSource as IHierarchicalEnumerable;
			IHierarchicalDataSource hds = DataSource as IHierarchicalDataSource;
			if (root == null && hds != null)
				root = hds.GetHierarchicalView(string.Empty).Select();
			return root;
		}

		public override void DataBind()
		{
			// Top-level items go into the root object's collection at depth 0.
			BindLevel(GetHierarchicalData(null), Manager.CreateCollection(Manager.CreateRootObject()), 0);
		}

		private void BindLevel(IHierarchicalEnumerable items, IList collection, int depth)
		{
			if (items == null || collection == null)
				return;
			// A negative MaxDataBindDepth means no limit.
			int max = Manager.MaxDataBindDepth;
			foreach (object item in items)
			{
				IHierarchyData hd = items.GetHierarchyData(item);
				// Items without hierarchy data are bound as themselves.
				object value = hd == null ? item : hd.Item;
				DataBinding binding = FindBinding(depth, hd);
				IDataObject obj = Manager.CreateWebObject(collection);
				if (obj == null)
					continue;
				obj.DataItem = value;
				IHierarchicalDataObject h = obj as IHierarchicalDataObject;
				if (h != null && hd != null)
					h.DataPath = hd.Path;
				if (binding != null)
				{
					IDataBinding b = binding;
					// PreBind runs for every item here because FindBinding may pick a different
					// binding for each node type and depth.
					b.PreBind(TypeDescriptor.GetProperties(value));
					b.BindValue(obj, value);
				}
				Manager.OnItemBound(obj);
				// Children are bound only for hierarchical data objects with child nodes, within
				// the depth limit, and when the binding agrees. For example, with MaxDataBindDepth
				// 2, levels 0 and 1 are bound; for nodes at depth 1 the test depth + 1 < 2 fails,
				// so level 2 is never bound.
				if (hd != null && hd.HasChildren && h != null && (max < 0 || depth + 1 < max)
					&& (binding == null || ((IDataBinding)binding).ShouldBindToNextLevel(h, hd)))
					BindLevel(hd.GetChildren(), Manager.CreateCollection(obj), depth + 1);
			}
		}

		private DataBinding FindBinding(int depth, IHierarchyData hd)
		{
			DataBindingCollection bindings = Manager.DataBindings;
			// The node type comes from IHierarchyData.Type and is "" when unknown.
			string type = hd == null ? string.Empty : hd.Type ?? string.Empty;
			if (bindings != null)
			{
				// First choice is a binding for exactly this depth whose DataMember is empty or
				// equal to the node type; the first one in collection order wins.
				foreach (DataBinding b in bindings)
					if (b.Depth == depth && (b.DataMember.Length == 0 || b.DataMember == type))
						return b;
				// Next comes a depth-free binding (Depth -1) named for the node type. For example,
				// a "Category" node at depth 3 with no depth-3 binding takes the -1 binding for
				// "Category".
				foreach (DataBinding b in bindings)
					if (b.Depth == -1 && type.Length > 0 && b.DataMember == type)
						return b;
			}
			// Otherwise the manager's default binding is used.
			return Manager.GetDefaultBinding();
		}
	}

	/// <summary>Binds a DataSet along its relations: rows of the top table, then their child rows.</summary>
	public class DataSetDataBot : DataBot
	{
		public DataSetDataBot(WebControl control, object dataSource, DataBindingManager manager) : base(control, dataSource, manager) { }

		public override void DataBind()
		{
			DataSet ds = (DataSet)DataSource;
			// A DataSet with no tables binds nothing.
			if (ds.Tables.Count == 0)
				return;
			DataTable top = ds.Tables[0];
			// The top table is the first one with no parent relation; if every table has one,
			// Tables[0] stays the top.
			foreach (DataTable t in ds.Tables)
				if (t.ParentRelations.Count == 0) { top = t; break; }
			BindRows(top.Rows, Manager.CreateCollection(Manager.CreateRootObject()), 0);
		}

		private void BindRows(IEnumerable rows, IList collection, int depth)
		{
			DataBinding binding = Manager.GetDefaultBinding();
			DataBindingCollection bindings = Manager.DataBindings;
			// A level's binding is the first whose Depth equals it, regardless of DataMember;
			// otherwise the default binding is used.
			if (bindings != null)
				foreach (DataBinding b in bindings)
					if (b.Depth == depth) { binding = b; break; }
			// This is reset on each call, so PreBind runs once for each list of sibling rows.
			bool preBound = false;
			foreach (DataRow row in rows)
			{
				IDataObject obj = Manager.CreateWebObject(collection);
				if (obj == null)
					continue;
				object view = FindView(row);
				obj.DataItem = view;
				if (binding != null)
				{
					IDataBinding b = binding;
					if (!preBound)
					{
						b.PreBind(TypeDescriptor.GetProperties(view));
						preBound = true;
					}
					b.BindValue(obj, view);
				}
				Manager.OnItemBound(obj);
				// Each child relation of the row's table gets its own collection under the row's
				// object, one level deeper.
				foreach (DataRelation rel in row.Table.ChildRelations)
					BindRows(row.GetChildRows(rel), Manager.CreateCollection(obj), depth + 1);
			}
		}

		/// <summary>
		/// Prefers the row's DataRowView in its table's DefaultView, so bindings see the view's
		/// properties. A row filtered out of the view is bound as the plain DataRow.
		/// </summary>
		private static object FindView(DataRow row)
		{
			foreach (DataRowView v in row.Table.DefaultView)
				if (v.Row == row)
					return v;
			return row;
		}
	}

	/// <summary>Binds an enumerable into a hierarchical control (one level).</summary>
	public class EnumHierarchicalDataBot : DataBot
	{
		public EnumHierarchicalDataBot(WebControl control, object dataSource, DataBindingManager manager) : base(control, dataSource, manager) { }

		/// <summary>The hierarchical data under a data path; none for a plain enumerable.</summary>
		public virtual IHierarchicalEnumerable GetData(string dataPath)
		{
			// Always null here, since a plain enumerable has no paths.
			return null;
		}

		public override void DataBind()
		{
			// Binds one flat level into the root object's collection, and never gives items
			// children.
			BindList((IEnumerable)DataSource, Manager.CreateCollection(Manager.CreateRootObject()), Manager.GetDefaultBinding());
		}
	}
}
