// The hierarchical view the hierarchical grid takes of a flat data source: each item becomes a node with a
// path, a type (the table name of a DataRowView, else the item's type name) and children (the child rows of
// the table's relations, or the list-valued properties of an object). A node exposes the properties of its
// item, so grid columns and templates bind to it as to the item itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>The items of one level of the data, as nodes.</summary>
	public class WHDGListHierarchicalEnumerable : IHierarchicalEnumerable
	{
		/// <summary>
		/// The items of this level; a DataSet, DataTable or list source has already been turned
		/// into a view or list by ResolveSource, and a null source yields no items.
		/// </summary>
		private IEnumerable _source;
		/// <summary>
		/// Prefix for the paths of this level's nodes; empty at the root, and the path of the
		/// parent node for a level made by GetChildren.
		/// </summary>
		private string _parentPath;
		/// <summary>
		/// Passed on unchanged to every child level, so each level of one tree shares the same
		/// dictionary.
		/// </summary>
		private Dictionary<string, string> _keyFields;

		public WHDGListHierarchicalEnumerable(IEnumerable data, Dictionary<string, string> keyFields) : this(data, keyFields, string.Empty) { }

		protected internal WHDGListHierarchicalEnumerable(IEnumerable data, Dictionary<string, string> keyFields, string parentPath)
		{
			// Wrapping another instance takes over its source and parent path and ignores the
			// parentPath argument; only the key fields come from this call.
			WHDGListHierarchicalEnumerable other = data as WHDGListHierarchicalEnumerable;
			if (other != null)
			{
				_source = other._source;
				_parentPath = other._parentPath;
			}
			else
			{
				_source = ResolveRoot(data);
				_parentPath = parentPath ?? string.Empty;
			}
			// A null dictionary becomes an empty one, so KeyFields never returns null.
			_keyFields = keyFields ?? new Dictionary<string, string>();
		}

		public IEnumerable Source { get { return _source; } }
		public string ParentPath { get { return _parentPath; } }
		public Dictionary<string, string> KeyFields { get { return _keyFields; } }

		private static IEnumerable ResolveRoot(IEnumerable data)
		{
			return ResolveSource(data);
		}

		/// <summary>A DataSet stands for the rows of its first table that is nobody's child table.</summary>
		internal static IEnumerable ResolveSource(object data)
		{
			// A DataSet resolves to the view of its first table without parent relations. For
			// example, with Orders (a child of Customers) listed before Customers, Customers is
			// chosen. If every table has a parent, the first table is used. An empty DataSet gives
			// null, which Items treats as no rows.
			DataSet set = data as DataSet;
			if (set != null)
			{
				foreach (DataTable table in set.Tables)
				{
					if (table.ParentRelations.Count == 0)
					{
						return table.DefaultView;
					}
				}
				return set.Tables.Count > 0 ? set.Tables[0].DefaultView : null;
			}
			if (data is DataTable)
			{
				return ((DataTable)data).DefaultView;
			}
			if (data is IListSource)
			{
				return ((IListSource)data).GetList();
			}
			// Anything else is used as an enumerable; a value that is not one gives null.
			return data as IEnumerable;
		}

		/// <summary>
		/// Copies the source into a list so nodes can be addressed by position. Each call
		/// enumerates the source again, so positions follow its current order.
		/// </summary>
		internal List<object> Items()
		{
			List<object> items = new List<object>();
			if (_source != null)
			{
				foreach (object item in _source)
				{
					items.Add(item);
				}
			}
			return items;
		}

		/// <summary>
		/// The one point where the typed subclass changes behaviour: it returns typed nodes from
		/// here.
		/// </summary>
		protected virtual WHDGListNode CreateNode(object item, string path)
		{
			return new WHDGListNode(this, item, path);
		}

		public IEnumerator GetEnumerator()
		{
			List<object> items = this.Items();
			for (int i = 0; i < items.Count; i++)
			{
				// Positions are joined with '/', so item 1 under parent path "0/2" gets "0/2/1",
				// and item 3 at the root gets "3".
				string path = string.IsNullOrEmpty(_parentPath) ? i.ToString(CultureInfo.InvariantCulture) : _parentPath + "/" + i.ToString(CultureInfo.InvariantCulture);
				yield return this.CreateNode(items[i], path);
			}
		}

		public IHierarchyData GetHierarchyData(object enumeratedItem)
		{
			IHierarchyData data = enumeratedItem as IHierarchyData;
			// An item that is not already a node is wrapped with an empty path; such a node
			// reports no parent.
			return data ?? this.CreateNode(enumeratedItem, string.Empty);
		}
	}

	/// <summary>The items of one level of a typed-list data source, as nodes.</summary>
	public class WHDGListHierarchicalEnumerableITyped : WHDGListHierarchicalEnumerable
	{
		public WHDGListHierarchicalEnumerableITyped(IEnumerable data, Dictionary<string, string> keyFields) : base(data, keyFields) { }

		protected internal WHDGListHierarchicalEnumerableITyped(IEnumerable data, Dictionary<string, string> keyFields, string parentPath) : base(data, keyFields, parentPath) { }

		protected override WHDGListNode CreateNode(object item, string path)
		{
			return new WHDGListNodeITyped(this, item, path);
		}
	}

	/// <summary>One item of the data, with its path in the hierarchy and its children.</summary>
	public class WHDGListNode : IHierarchyData, ICustomTypeDescriptor
	{
		private WHDGListHierarchicalEnumerable _owner;
		private object _item;
		private string _path;

		/// <summary>The node at the path ("0/2/1": item 1 of the children of item 2 of the children of item 0).</summary>
		public WHDGListNode(WHDGListHierarchicalEnumerable data, string dataPath)
		{
			_owner = data;
			_path = dataPath ?? string.Empty;
			_item = Resolve(data, _path);
		}

		protected internal WHDGListNode(WHDGListHierarchicalEnumerable owner, object item, string path)
		{
			_owner = owner;
			_item = item;
			_path = path ?? string.Empty;
		}

		private static object Resolve(WHDGListHierarchicalEnumerable data, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			// Each step indexes the current level and then descends into that item's children. For
			// "0/2", item 0 of this level is taken, then child 2 of it. A non-numeric, negative or
			// out-of-range step makes the whole lookup return null.
			string[] steps = path.Split('/');
			List<object> level = data.Items();
			object item = null;
			foreach (string step in steps)
			{
				int index;
				if (!int.TryParse(step, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index < 0 || index >= level.Count)
				{
					return null;
				}
				item = level[index];
				level = ChildItems(item);
			}
			return item;
		}

		/// <summary>The children of an item: the rows of its table's child relations, or its list-valued properties.</summary>
		internal static List<object> ChildItems(object item)
		{
			List<object> children = new List<object>();
			DataRowView rowView = item as DataRowView;
			if (rowView != null)
			{
				// Rows of all child relations are concatenated in relation order, so indices run
				// across relations. With relation A holding 2 rows and B holding 3, index 2 is the
				// first row of B.
				foreach (DataRelation relation in rowView.Row.Table.ChildRelations)
				{
					foreach (object child in rowView.CreateChildView(relation))
					{
						children.Add(child);
					}
				}
				return children;
			}
			// Strings are enumerable as characters, so they and primitives are treated as leaves.
			if (item == null || item is string || item.GetType().IsPrimitive)
			{
				return children;
			}
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(item))
			{
				// Only non-string properties whose type is enumerable count. A null value is
				// skipped at the next check, and the contents of several list properties are
				// concatenated in descriptor order.
				if (pd.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(pd.PropertyType))
				{
					continue;
				}
				IEnumerable list = pd.GetValue(item) as IEnumerable;
				if (list != null)
				{
					foreach (object child in list)
					{
						children.Add(child);
					}
				}
			}
			return children;
		}

		/// <summary>The item of the data source.</summary>
		public object Item { get { return _item; } }

		public string Path { get { return _path; } }

		/// <summary>The data member of the item: its table name, else its type name.</summary>
		public string Type
		{
			get
			{
				DataRowView rowView = _item as DataRowView;
				if (rowView != null)
				{
					return rowView.Row.Table.TableName;
				}
				// A null item, for example from a path that did not resolve, has an empty type.
				return _item == null ? string.Empty : _item.GetType().Name;
			}
		}

		public bool HasChildren
		{
			// Builds the whole child list on every call.
			get { return ChildItems(_item).Count > 0; }
		}

		public IHierarchicalEnumerable GetChildren()
		{
			List<object> children = ChildItems(_item);
			// The child level keeps the typed variant and the key fields. This node's path becomes
			// its parent path, so child i gets "path/i".
			return _owner is WHDGListHierarchicalEnumerableITyped
				? new WHDGListHierarchicalEnumerableITyped(children, _owner.KeyFields, _path)
				: new WHDGListHierarchicalEnumerable(children, _owner.KeyFields, _path);
		}

		public IHierarchyData GetParent()
		{
			// A path without '/' is top-level or empty and has no parent.
			int slash = _path.LastIndexOf('/');
			if (slash < 0)
			{
				return null;
			}
			WHDGListHierarchicalEnumerable root = _owner;
			// Strips the last step ("0/2/1" becomes "0/2") and resolves it against a new
			// enumerable over the owner's Source. The result is a plain node even when the owner
			// is typed.
			return new WHDGListNode(new WHDGListHierarchicalEnumerable(root.Source, root.KeyFields), _path.Substring(0, slash));
		}

		#region ICustomTypeDescriptor: the properties of the item

		/// <summary>Reads a property of the node's item.</summary>
		private class ItemPropertyDescriptor : PropertyDescriptor
		{
			/// <summary>
			/// The item's own descriptor; every read and write is forwarded to it.
			/// </summary>
			private PropertyDescriptor _inner;

			public ItemPropertyDescriptor(PropertyDescriptor inner) : base(inner)
			{
				_inner = inner;
			}

			private static object ItemOf(object component)
			{
				WHDGListNode node = component as WHDGListNode;
				// The node's item, or the component unchanged when it is not a node, so the
				// descriptor also works on a raw item.
				return node == null ? component : node.Item;
			}

			public override Type ComponentType { get { return typeof(WHDGListNode); } }
			public override bool IsReadOnly { get { return _inner.IsReadOnly; } }
			public override Type PropertyType { get { return _inner.PropertyType; } }
			/// <summary>
			/// Reset and serialization are turned off, whatever the inner descriptor supports.
			/// </summary>
			public override bool CanResetValue(object component) { return false; }
			public override object GetValue(object component) { return _inner.GetValue(ItemOf(component)); }
			public override void ResetValue(object component) { }
			public override void SetValue(object component, object value) { _inner.SetValue(ItemOf(component), value); }
			public override bool ShouldSerializeValue(object component) { return false; }
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored; every property of the item is returned.
			return ((ICustomTypeDescriptor)this).GetProperties();
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// Each item property is wrapped, so binding a column to the node reads and writes the
			// item. A null item gives an empty collection.
			List<PropertyDescriptor> list = new List<PropertyDescriptor>();
			if (_item != null)
			{
				foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(_item))
				{
					list.Add(new ItemPropertyDescriptor(pd));
				}
			}
			return new PropertyDescriptorCollection(list.ToArray());
		}

		System.ComponentModel.AttributeCollection ICustomTypeDescriptor.GetAttributes() { return System.ComponentModel.AttributeCollection.Empty; }
		string ICustomTypeDescriptor.GetClassName() { return this.GetType().Name; }
		string ICustomTypeDescriptor.GetComponentName() { return null; }
		TypeConverter ICustomTypeDescriptor.GetConverter() { return null; }
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return null; }
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return null; }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return EventDescriptorCollection.Empty; }
		/// <summary>
		/// The node is reported as owner; ItemPropertyDescriptor maps it back to the item.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

		#endregion
	}

	/// <summary>A node of a typed-list data source.</summary>
	public class WHDGListNodeITyped : WHDGListNode
	{
		/// <summary>
		/// Differs from the base node only by its type, and is created by the typed enumerable's
		/// CreateNode.
		/// </summary>
		public WHDGListNodeITyped(WHDGListHierarchicalEnumerable data, string dataPath) : base(data, dataPath) { }

		protected internal WHDGListNodeITyped(WHDGListHierarchicalEnumerable owner, object item, string path) : base(owner, item, path) { }
	}
}
