// Framework-namespace types that only the grids use and the first commit lacks: the localized display name
// attribute of the behaviors, the hierarchical schema of a DataSet (bands generated from its relations), the
// data adapter kinds the grid tests for, the style class indices of the grid's style bot, and the attribute
// naming the item type of a collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web.UI;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Display name attribute whose text is looked up in the string resources.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		private bool _loaded;

		public LocalizedDisplayNameAttribute(string displayName) : base(displayName) { }

		public override string DisplayName
		{
			get
			{
				if (!_loaded)
				{
					_loaded = true;
					string text = SR.GetString(base.DisplayName);
					if (!string.IsNullOrEmpty(text))
					{
						this.DisplayNameValue = text;
					}
				}
				return base.DisplayName;
			}
		}
	}

	/// <summary>Names the type of the items a collection creates.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class ObjectCollectionItemTypeAttribute : Attribute
	{
		private Type _itemType;

		public ObjectCollectionItemTypeAttribute(Type itemType)
		{
			_itemType = itemType;
		}

		public Type ItemType { get { return _itemType; } }
	}

	/// <summary>A control that holds a collection of item templates.</summary>
	public interface ITemplateCollection
	{
		ControlCollection Templates { get; }
	}
}

namespace Infragistics.Web.UI.Framework.AppStyling
{
	/// <summary>The style class indices of the grid's cells.</summary>
	public static class StyleProperty
	{
		public enum TypeClass { ITEM = 0, ALT_ITEM = 1, HEADER = 2, FOOTER = 3 }
	}

	/// <summary>The part of the grid a style role applies to.</summary>
	public enum RolePath { CellContent = 0, RowSelector = 1, RowSelectorImage = 2, FieldHeader = 3 }

	/// <summary>The priorities of the grid's style roles.</summary>
	public static class RolePriority
	{
		public enum Type { Selection_W = 300, Selection_S = 310, Selection_E = 320 }
	}

	/// <summary>The style class indices of the column fixing parts.</summary>
	public static class CssLinkCatalog
	{
		public enum RILocation { FixedCells = 0, RecordCells = 1, FixedSeparaters = 2, FixButtons = 3, HeaderCells = 4, FooterCells = 5 }
	}
}

namespace Infragistics.Web.UI.Framework.Data
{
	/// <summary>An unbound check box field of the grid's data: the state of its header check box.</summary>
	public class UnboundCheckboxDataField : DataField
	{
		public UnboundCheckboxDataField(string name, Type type, PropertyDescriptor descriptor, bool trackViewState) : base(name, type, descriptor, trackViewState) { }

		/// <summary>The state the header check box set for every row; NotSet while it was not clicked.</summary>
		public DefaultableBoolean HeaderChecked { get; set; }

		public Infragistics.Web.UI.GridControls.CheckBoxMode HeaderCheckBoxMode { get; set; }

		/// <summary>Whether the header check box was set to true.</summary>
		public bool WasSetTrue { get; set; }
	}

	/// <summary>An adapter whose data can be filtered and sorted with LINQ expressions.</summary>
	public interface IQueryableDataSourceAdapter
	{
	}

	/// <summary>An adapter over dynamic data (filtered with Entity SQL expressions).</summary>
	public abstract class DynamicDataSourceAdapter : DataSourceAdapter
	{
	}

	/// <summary>An adapter over a DataView; its row filter is built from parts joined with AND.</summary>
	public class DataViewDataSourceAdapter : EnumerableDataSourceAdapter
	{
		public DataViewDataSourceAdapter(DataSourceObjectView owner, object source) : base(owner, source) { }

		/// <summary>Takes one part out of the row filter.</summary>
		public void ClearPartOfRowFilter(string part)
		{
			if (string.IsNullOrEmpty(part) || string.IsNullOrEmpty(this.RowFilter))
			{
				return;
			}
			string filter = this.RowFilter.Replace("(" + part + ")", string.Empty).Replace(part, string.Empty).Trim();
			while (filter.StartsWith("AND ", StringComparison.OrdinalIgnoreCase))
			{
				filter = filter.Substring(4).Trim();
			}
			while (filter.EndsWith(" AND", StringComparison.OrdinalIgnoreCase))
			{
				filter = filter.Substring(0, filter.Length - 4).Trim();
			}
			filter = filter.Replace("AND  AND", "AND");
			if (this.OwnerView != null && this.OwnerView.OwnerDataSource != null)
			{
				this.OwnerView.OwnerDataSource.RowFilter = filter;
			}
		}
	}

	/// <summary>One level of a hierarchical data schema: a table, its key and its child tables.</summary>
	public interface IHierarchicalSchemaView
	{
		string DataMember { get; }
		DataField[] PrimaryKey { get; }
		bool IsSelfReference { get; }
		List<IHierarchicalSchemaView> ChildViews { get; }
	}

	/// <summary>A data source that describes its hierarchy.</summary>
	public interface IHierarchicalSchemaProvider
	{
		List<IHierarchicalSchemaView> GetHierarchicalSchema(int maxDepth);
	}

	/// <summary>The hierarchy of a DataSet: its tables that are nobody's child, with their relations' child tables below.</summary>
	public class DataSetHierarchicalSchemaProvider : IHierarchicalSchemaProvider
	{
		private DataSet _dataSet;

		public DataSetHierarchicalSchemaProvider(DataSet dataSet)
		{
			_dataSet = dataSet;
		}

		private class TableSchemaView : IHierarchicalSchemaView
		{
			private DataTable _table;
			private bool _selfReference;
			private List<IHierarchicalSchemaView> _children = new List<IHierarchicalSchemaView>();

			public TableSchemaView(DataTable table, int depth, int maxDepth, bool selfReference)
			{
				_table = table;
				_selfReference = selfReference;
				if (maxDepth >= 0 && depth >= maxDepth)
				{
					return;
				}
				foreach (DataRelation relation in table.ChildRelations)
				{
					bool self = relation.ChildTable == table;
					_children.Add(new TableSchemaView(relation.ChildTable, depth + 1, self ? depth + 1 : maxDepth, self));
				}
			}

			public string DataMember { get { return _table.TableName; } }

			public DataField[] PrimaryKey
			{
				get
				{
					DataColumn[] key = _table.PrimaryKey;
					DataField[] fields = new DataField[key.Length];
					for (int i = 0; i < key.Length; i++)
					{
						fields[i] = new DataField(key[i].ColumnName, key[i].DataType);
					}
					return fields;
				}
			}

			public bool IsSelfReference { get { return _selfReference; } }

			public List<IHierarchicalSchemaView> ChildViews { get { return _children; } }
		}

		public List<IHierarchicalSchemaView> GetHierarchicalSchema(int maxDepth)
		{
			List<IHierarchicalSchemaView> result = new List<IHierarchicalSchemaView>();
			if (_dataSet == null)
			{
				return result;
			}
			foreach (DataTable table in _dataSet.Tables)
			{
				if (table.ParentRelations.Count == 0)
				{
					result.Add(new TableSchemaView(table, 0, maxDepth, false));
				}
			}
			return result;
		}
	}
}

namespace Infragistics.Web.UI.Layout { }
