// Missing data model written from its callers: the data source object a control binds through (filter, sort and
// paging over any data source), its view and adapter, and the fields and records the adapter produces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>An adapter that turns a data source into records.</summary>
	public interface IDataSourceAdapter
	{
		object Source { get; set; }
		DataFieldCollection Schema { get; }
		DataRecordCollection Records { get; }
		DataRecordCollection Select(DataSourceSelectArguments arguments);
		int GetRecordCount();
	}

	/// <summary>A field (column) of the data: name, type and the descriptor that reads it.</summary>
	public class DataField : IStateManager
	{
		/// <summary>
		/// A field always has a name and a type: a null name becomes empty text and a null type
		/// becomes string, here and in the setters.
		/// </summary>
		private string _name = string.Empty;
		private Type _type = typeof(string);
		private PropertyDescriptor _descriptor;
		private bool _tracking;

		public DataField() { }
		public DataField(bool trackViewState) { _tracking = trackViewState; }
		public DataField(string name, Type type) : this(name, type, null, false) { }

		public DataField(string name, Type type, PropertyDescriptor descriptor, bool trackViewState)
		{
			_name = name ?? string.Empty;
			_type = type ?? typeof(string);
			_descriptor = descriptor;
			_tracking = trackViewState;
		}

		public virtual string Name { get { return _name; } set { _name = value ?? string.Empty; } }
		/// <summary>
		/// Key is another name for Name, so setting either one changes both.
		/// </summary>
		public virtual string Key { get { return _name; } set { Name = value; } }
		public virtual Type Type { get { return _type; } set { _type = value ?? typeof(string); } }
		public PropertyDescriptor PropertyDescriptor { get { return _descriptor; } set { _descriptor = value; } }
		public bool IsDataKeyField { get; set; }
		public bool AllowDBNull { get; set; }

		bool IStateManager.IsTrackingViewState { get { return _tracking; } }
		void IStateManager.TrackViewState() { _tracking = true; }
		/// <summary>
		/// Only the name and the assembly-qualified type name are saved. The descriptor,
		/// IsDataKeyField and AllowDBNull are not, so a field restored from view state has no
		/// descriptor and both flags false.
		/// </summary>
		object IStateManager.SaveViewState() { return new Pair(_name, _type == null ? null : _type.AssemblyQualifiedName); }
		void IStateManager.LoadViewState(object state)
		{
			Pair p = state as Pair;
			if (p == null)
				return;
			_name = (string)p.First ?? string.Empty;
			// A type name that no longer resolves falls back to string instead of failing the
			// load.
			_type = p.Second == null ? typeof(string) : (Type.GetType((string)p.Second) ?? typeof(string));
		}
	}

	/// <summary>The fields of the data.</summary>
	public class DataFieldCollection : CollectionBase, IStateManager
	{
		private bool _tracking;

		/// <summary>The property descriptors the schema was built from.</summary>
		public object OriginalSchema { get; set; }

		public DataField this[int index] { get { return (DataField)List[index]; } }
		/// <summary>
		/// Lookup by name ignores case and returns null when no field matches.
		/// </summary>
		public DataField this[string name] { get { return Find(name, true); } }

		public int Add(DataField field) { return List.Add(field); }
		public bool Contains(DataField field) { return List.Contains(field); }
		public int IndexOf(DataField field) { return List.IndexOf(field); }
		public void Remove(DataField field) { List.Remove(field); }

		public DataField Find(string name, bool ignoreCase)
		{
			// A linear scan: when two names differ only in case, the one added first wins.
			foreach (DataField f in List)
				if (string.Equals(f.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
					return f;
			return null;
		}

		/// <summary>Builds the fields from property descriptors.</summary>
		public void Init(PropertyDescriptorCollection descriptors)
		{
			// Replaces the whole schema. A null collection leaves the schema empty but still
			// records null as OriginalSchema.
			Clear();
			OriginalSchema = descriptors;
			if (descriptors == null)
				return;
			foreach (PropertyDescriptor pd in descriptors)
				Add(new DataField(pd.Name, pd.PropertyType, pd, _tracking));
		}

		bool IStateManager.IsTrackingViewState { get { return _tracking; } }
		void IStateManager.TrackViewState() { _tracking = true; }
		object IStateManager.SaveViewState()
		{
			// An empty schema saves nothing, so LoadViewState then receives null and keeps the
			// current fields.
			if (Count == 0)
				return null;
			ArrayList list = new ArrayList();
			foreach (IStateManager f in List)
				list.Add(f.SaveViewState());
			return list;
		}
		void IStateManager.LoadViewState(object state)
		{
			ArrayList list = state as ArrayList;
			if (list == null)
				return;
			// Loading replaces the fields with tracking ones built from the saved name and type
			// pairs, in the saved order.
			Clear();
			foreach (object o in list)
			{
				DataField f = new DataField(true);
				((IStateManager)f).LoadViewState(o);
				Add(f);
			}
		}
	}

	/// <summary>A record (row) of the data: the data item and its key values.</summary>
	public class DataRecord
	{
		private readonly DataRecordCollection _owner;
		private object _dataItem;

		public DataRecord(DataRecordCollection owner, object dataItem)
		{
			_owner = owner;
			_dataItem = dataItem;
		}

		public object DataItem { get { return _dataItem; } set { _dataItem = value; } }
		public object[] DataKey { get; set; }
		public DataRecordCollection Owner { get { return _owner; } }
		private DataSourceAdapter Adapter { get { return _owner == null ? null : _owner.Adapter; } }

		/// <summary>
		/// Goes through the adapter when the record belongs to a collection that has one. Otherwise
		/// it reads the item's property by name, giving null when there is no item or no such
		/// property.
		/// </summary>
		public object GetValue(string fieldName)
		{
			if (Adapter != null)
				return Adapter.GetValue(this, fieldName);
			PropertyDescriptor pd = _dataItem == null ? null : TypeDescriptor.GetProperties(_dataItem)[fieldName];
			return pd == null ? null : pd.GetValue(_dataItem);
		}

		/// <summary>
		/// Routes the same way as GetValue. With no adapter, an unknown field name or a null item
		/// is ignored.
		/// </summary>
		public void SetValue(string fieldName, object value)
		{
			if (Adapter != null)
			{
				Adapter.SetValue(this, fieldName, value);
				return;
			}
			PropertyDescriptor pd = _dataItem == null ? null : TypeDescriptor.GetProperties(_dataItem)[fieldName];
			if (pd != null)
				pd.SetValue(_dataItem, value);
		}

		public IEnumerable<string> GetFieldNames()
		{
			// Prefers the adapter's schema when it has fields; otherwise it lists the item's own
			// properties. Because this is an iterator, the names are read only as the caller
			// enumerates them.
			DataFieldCollection schema = Adapter == null ? null : Adapter.Schema;
			if (schema != null && schema.Count > 0)
			{
				foreach (DataField f in schema)
					yield return f.Name;
				yield break;
			}
			if (_dataItem != null)
				foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(_dataItem))
					yield return pd.Name;
		}
	}

	/// <summary>The records of the data, with aggregates over a field.</summary>
	public class DataRecordCollection : IEnumerable<DataRecord>, IStateManager
	{
		private readonly DataSourceAdapter _adapter;
		private List<DataRecord> _innerList = new List<DataRecord>();
		private IEnumerator _original;
		private bool _tracking;

		public DataRecordCollection(DataSourceAdapter adapter)
		{
			_adapter = adapter;
			SelectArguments = new DataSourceSelectArguments();
		}

		public DataSourceAdapter Adapter { get { return _adapter; } }
		public DataSourceSelectArguments SelectArguments { get; set; }
		public List<DataRecord> InnerList { get { return _innerList; } }
		public int Count { get { return _innerList.Count; } }

		public DataRecord CreateRecord() { return new DataRecord(this, null); }

		public DataRecord Add(object dataItem)
		{
			DataRecord r = new DataRecord(this, dataItem);
			// DataKey holds the primary-key values in PrimaryKey order, read through GetValue.
			// Without a primary key it stays null.
			if (_adapter != null && _adapter.PrimaryKey != null)
				r.DataKey = _adapter.PrimaryKey.Select(f => r.GetValue(f.Name)).ToArray();
			_innerList.Add(r);
			return r;
		}

		public bool Contains(DataRecord record) { return _innerList.Contains(record); }

		public void SetOriginalEnumerator(IEnumerator enumerator) { _original = enumerator; }

		public DataRecord FromKeyInner(object[] keys)
		{
			foreach (DataRecord r in _innerList)
				if (r.DataKey != null && r.DataKey.Length == keys.Length && r.DataKey.Select((k, i) => DataBot.Compare(k, keys[i]) == 0).All(b => b))
					return r;
			return null;
		}

		public void RemoveInner(object[] keys)
		{
			DataRecord r = FromKeyInner(keys);
			if (r != null)
				_innerList.Remove(r);
		}

		public DataRecord AddNewInner()
		{
			// The new record has no item and no DataKey, so FromKeyInner cannot find it until a
			// key is set.
			DataRecord r = new DataRecord(this, null);
			_innerList.Add(r);
			return r;
		}

		/// <summary>
		/// Skips null and DBNull values, so the aggregates below ignore empty cells.
		/// </summary>
		private IEnumerable<object> Values(string field)
		{
			foreach (DataRecord r in _innerList)
			{
				object v = r.GetValue(field);
				if (v != null && v != DBNull.Value)
					yield return v;
			}
		}

		/// <summary>
		/// GetCount(field) counts only the non-empty values of the field, while GetCount() counts
		/// every record.
		/// </summary>
		public int GetCount(string field) { return Values(field).Count(); }
		public int GetCount() { return _innerList.Count; }
		/// <summary>
		/// With no values, the typed Min and Max give default(T). Otherwise the result is converted
		/// through DataBot.ChangeType.
		/// </summary>
		public T GetMax<T>(string field) { object m = GetMax(field); return m == null ? default(T) : (T)DataBot.ChangeType(m, typeof(T)); }
		public T GetMin<T>(string field) { object m = GetMin(field); return m == null ? default(T) : (T)DataBot.ChangeType(m, typeof(T)); }
		public T GetSum<T>(string field) { return (T)DataBot.ChangeType(GetSum(field), typeof(T)); }
		/// <summary>
		/// Strict comparisons keep the first of several equal extremes. With no values the result
		/// is null.
		/// </summary>
		public object GetMin(string field) { object m = null; foreach (object v in Values(field)) if (m == null || DataBot.Compare(v, m) < 0) m = v; return m; }
		public object GetMax(string field) { object m = null; foreach (object v in Values(field)) if (m == null || DataBot.Compare(v, m) > 0) m = v; return m; }
		public object GetSum(string field)
		{
			// Values are summed as decimal. No values gives 0, and a value that Convert.ToDecimal
			// cannot read throws.
			decimal sum = 0;
			foreach (object v in Values(field))
				sum += Convert.ToDecimal(v, CultureInfo.InvariantCulture);
			return sum;
		}
		public object GetAverage(string field)
		{
			// Null cells count neither in the sum nor in n: the values 2, 4 and null give 6 / 2 =
			// 3.
			int n = Values(field).Count();
			return n == 0 ? (object)null : Convert.ToDecimal(GetSum(field), CultureInfo.InvariantCulture) / n;
		}

		public IEnumerator<DataRecord> GetEnumerator() { return _innerList.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		bool IStateManager.IsTrackingViewState { get { return _tracking; } }
		void IStateManager.TrackViewState() { _tracking = true; }
		/// <summary>
		/// Records are not saved, and loading leaves the collection unchanged.
		/// </summary>
		object IStateManager.SaveViewState() { return null; }
		void IStateManager.LoadViewState(object state) { }
	}

	/// <summary>Records whose summaries can be limited to the filtered rows.</summary>
	public class FilterableRecordsCollection : DataRecordCollection
	{
		private readonly List<string> _summaryFields = new List<string>();

		public FilterableRecordsCollection(DataSourceAdapter adapter) : base(adapter) { EnableSummariesFilter = true; }

		public void AddSummaryField(string fieldName)
		{
			// Each field is listed once, so adding it again does nothing.
			if (!_summaryFields.Contains(fieldName))
				_summaryFields.Add(fieldName);
		}

		public bool EnableSummariesFilter { get; set; }
	}

	/// <summary>A row filter (DataView RowFilter syntax) applied to records.</summary>
	public class FilterRecord
	{
		private readonly DataSourceAdapter _adapter;

		public FilterRecord(DataSourceAdapter adapter, string rowFilter, bool caseSensitive)
		{
			_adapter = adapter;
			RowFilter = rowFilter ?? string.Empty;
			CaseSensitive = caseSensitive;
		}

		public string RowFilter { get; private set; }
		public bool CaseSensitive { get; private set; }
	}

	/// <summary>
	/// The adapter used for any data source: reads DataTables/DataViews, IListSource and IEnumerable, applies the owner's
	/// row filter and sort (through a DataView when the data is tabular) and the requested page.
	/// </summary>
	public class EnumerableDataSourceAdapter : DataSourceAdapter
	{
		public EnumerableDataSourceAdapter(DataSourceObjectView owner, object source) : base(owner, source, false) { }

		private IEnumerable Data()
		{
			object src = Source;
			DataSet ds = src as DataSet;
			if (ds != null)
			{
				string member = OwnerView == null ? null : OwnerView.OwnerDataSource.DataMember;
				// A DataSet yields the table named by the owner's DataMember when that table
				// exists, and otherwise its first table. A DataSet without tables gives null.
				src = ds.Tables.Count == 0 ? null : (string.IsNullOrEmpty(member) || !ds.Tables.Contains(member) ? ds.Tables[0] : ds.Tables[member]);
			}
			DataTable table = src as DataTable;
			DataView view = src as DataView;
			if (table != null || view != null)
			{
				// A new view over the table copies the given view's filter and sort, so the steps
				// below never change the caller's DataView.
				DataView v = new DataView(table ?? view.Table, view == null ? string.Empty : view.RowFilter, view == null ? string.Empty : view.Sort, DataViewRowState.CurrentRows);
				DataSourceObject o = OwnerView == null ? null : OwnerView.OwnerDataSource;
				if (o != null)
				{
					// This sets CaseSensitive on the underlying DataTable itself, which affects
					// every view over that table.
					v.Table.CaseSensitive = o.CaseSensitive;
					if (RowFilter.Length > 0)
						v.RowFilter = v.RowFilter.Length > 0 ? "(" + v.RowFilter + ") AND (" + RowFilter + ")" : RowFilter;
					if (!string.IsNullOrEmpty(o.Sort))
						v.Sort = o.Sort;
				}
				return v;
			}
			IListSource ls = src as IListSource;
			if (ls != null)
				return ls.GetList();
			// Anything that is not enumerable gives null, which both callers treat as no data.
			return src as IEnumerable;
		}

		protected internal override void InitSchema(DataSourceSelectArguments arguments)
		{
			IEnumerable data = Data();
			ITypedList typed = data as ITypedList;
			// Typed lists such as DataView give their column descriptors directly. Otherwise the
			// first item's properties are used, so an empty untyped source leaves the schema as it
			// was.
			PropertyDescriptorCollection pdc = typed != null ? typed.GetItemProperties(null) : null;
			if (pdc == null && data != null)
				foreach (object item in data)
				{
					pdc = TypeDescriptor.GetProperties(item);
					break;
				}
			if (pdc != null)
				Schema.Init(pdc);
		}

		protected override void CreateRecords(DataSourceSelectArguments arguments)
		{
			SetRecords(new FilterableRecordsCollection(this));
		}

		protected override void InitRecords(DataSourceSelectArguments arguments)
		{
			// Records are replaced before filling, so each call starts from an empty
			// FilterableRecordsCollection.
			CreateRecords(arguments);
			int start = arguments == null ? 0 : arguments.StartRowIndex;
			int max = arguments == null ? 0 : arguments.MaximumRows;
			int index = 0;
			IEnumerable data = Data();
			if (data != null)
				foreach (object item in data)
				{
					// Only the requested page is kept, and a MaximumRows of zero or less means no
					// limit. With StartRowIndex 10, MaximumRows 5 and 23 items, items 10 to 14 are
					// added and index ends at 23.
					if (index >= start && (max <= 0 || index < start + max))
						Records.Add(item);
					index++;
				}
			if (arguments != null)
			{
				Records.SelectArguments = arguments;
				// TotalRowCount is the count of all items after filtering, not the count of the
				// page.
				arguments.TotalRowCount = index;
			}
			InitRecordCount(index);
		}
	}

	/// <summary>
	/// The data source a library control binds through: wraps its DataSource (an object or a data source control) and
	/// adds a row filter, a sort and paging.
	/// </summary>
	public class DataSourceObject : IDataSource
	{
		private readonly object _owner;
		private DataSourceObjectView _view;
		private EventHandler _changed;

		/// <summary>
		/// Filter, sort and data member start empty and paging starts at zero, which selects every
		/// row.
		/// </summary>
		public DataSourceObject(object owner, object dataSource)
		{
			_owner = owner;
			DataSource = dataSource;
			RowFilter = string.Empty;
			Sort = string.Empty;
			DataMember = string.Empty;
		}

		public object Owner { get { return _owner; } }
		public object DataSource { get; set; }
		public string DataMember { get; set; }
		public string RowFilter { get; set; }
		public string Sort { get; set; }
		public bool CaseSensitive { get; set; }
		public int StartRowIndex { get; set; }
		public int MaximumRows { get; set; }

		public DataSourceView GetView(string viewName)
		{
			// One view is cached. The name passed on the first call sticks, and later names are
			// ignored.
			if (_view == null)
				_view = new DataSourceObjectView(this, viewName ?? string.Empty);
			return _view;
		}

		public ICollection GetViewNames() { return new string[] { DataMember ?? string.Empty }; }

		event EventHandler IDataSource.DataSourceChanged
		{
			add { _changed += value; }
			remove { _changed -= value; }
		}
	}

	/// <summary>The view of a DataSourceObject: selects the filtered, sorted and paged data items.</summary>
	public class DataSourceObjectView : DataSourceView
	{
		private readonly DataSourceObject _owner;
		private DataSourceAdapter _adapter;
		private IEnumerable _selected;

		public DataSourceObjectView(DataSourceObject owner, string name) : base(owner, name)
		{
			_owner = owner;
			DataKeyFields = string.Empty;
		}

		public DataSourceObject OwnerDataSource { get { return _owner; } }
		public string DataKeyFields { get; set; }
		public override bool CanPage { get { return true; } }
		public override bool CanSort { get { return true; } }
		public override bool CanRetrieveTotalRowCount { get { return true; } }

		/// <summary>
		/// Without an adapter, a fresh empty table is returned each time, so entries added to it
		/// are lost.
		/// </summary>
		public Hashtable UnboundValues { get { return DataAdapter == null ? new Hashtable() : DataAdapter.UnboundValues; } }
		public bool RequireSortableCollection
		{
			get { return DataAdapter != null && DataAdapter.RequireSortableCollection; }
			set { if (DataAdapter != null) DataAdapter.RequireSortableCollection = value; }
		}

		/// <summary>The adapter over the underlying data; a data source control is selected first.</summary>
		public DataSourceAdapter DataAdapter
		{
			get
			{
				if (_adapter == null)
				{
					object source = _owner.DataSource;
					IDataSource ds = source as IDataSource;
					// A source that is some other IDataSource is selected once through its view,
					// and the adapter wraps the returned data. A DataSourceObject is passed on as
					// it is.
					if (ds != null && !(ds is DataSourceObject))
					{
						IEnumerable data = null;
						// The adapter gets whatever the callback has assigned by the time Select
						// returns.
						ds.GetView(_owner.DataMember ?? string.Empty).Select(DataSourceSelectArguments.Empty, delegate(IEnumerable d) { data = d; });
						source = data;
					}
					// The adapter is built once. Changing DataSource later does not rebuild it
					// unless DataAdapter is set.
					_adapter = new EnumerableDataSourceAdapter(this, source);
				}
				return _adapter;
			}
			set { _adapter = value; }
		}

		/// <summary>Copies the paging of the owner into select arguments.</summary>
		public void FillSelectArguments(DataSourceSelectArguments arguments)
		{
			arguments.StartRowIndex = _owner.StartRowIndex;
			arguments.MaximumRows = _owner.MaximumRows;
			arguments.RetrieveTotalRowCount = true;
			// An empty owner sort leaves any sort already in the arguments in place.
			if (!string.IsNullOrEmpty(_owner.Sort))
				arguments.SortExpression = _owner.Sort;
		}

		public ParameterCollection UpdateParameters { get { return DataAdapter.UpdateParameters; } }
		public ParameterCollection DeleteParameters { get { return DataAdapter.DeleteParameters; } }
		public ParameterCollection InsertParameters { get { return DataAdapter.InsertParameters; } }
		public override bool CanUpdate { get { return true; } }
		public override bool CanDelete { get { return true; } }
		public override bool CanInsert { get { return true; } }

		/// <summary>Updates a record through the adapter.</summary>
		public void Update(object dataItem, IDictionary keys, IDictionary values, IDictionary oldValues, DataSourceViewOperationCallback callback)
		{
			DataAdapter.Update(dataItem, keys, values, oldValues, callback);
			// After the adapter returns, the callback is told that one row was affected and that
			// there was no exception.
			if (callback != null)
				callback(1, null);
		}

		protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
		{
			DataAdapter.Update(null, keys, values, oldValues, null);
			// Every update, delete and insert reports one affected row.
			return 1;
		}

		protected override int ExecuteDelete(IDictionary keys, IDictionary oldValues)
		{
			DataAdapter.Delete(keys, oldValues, null);
			return 1;
		}

		protected override int ExecuteInsert(IDictionary values)
		{
			DataAdapter.Insert(values, null);
			return 1;
		}

		protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
		{
			DataSourceSelectArguments args = new DataSourceSelectArguments();
			FillSelectArguments(args);
			// The caller's paging overrides the owner's only when the caller asks for a positive
			// MaximumRows. Otherwise the owner's paging applies.
			if (arguments != null && arguments.MaximumRows > 0)
			{
				args.StartRowIndex = arguments.StartRowIndex;
				args.MaximumRows = arguments.MaximumRows;
			}
			DataRecordCollection records = DataAdapter.Select(args);
			if (arguments != null && arguments.RetrieveTotalRowCount)
				arguments.TotalRowCount = args.TotalRowCount;
			List<object> items = new List<object>();
			if (records != null)
				foreach (DataRecord r in records)
					items.Add(r.DataItem);
			_selected = items;
			return items;
		}
	}
}
