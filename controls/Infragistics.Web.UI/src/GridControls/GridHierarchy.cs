// The hierarchical grid's rows, row islands, bands and column grouping: ContainerGridRecord (a row that
// holds child grids), grouped rows and grouped columns, the band collection, the hierarchical grouping
// settings and the hierarchical behavior events; written from ContainerGrid, WebHierarchicalDataGrid,
// HierarchicalGridBindingManager, GroupingSettings and the behaviors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>A row of a hierarchical grid level; it can hold child grids (row islands).</summary>
	public class ContainerGridRecord : GridRecord, IHierarchicalDataObject, IXPathDataNavigableParent
	{
		private ContainerGrid _ownerControl;
		private ContainerGridCollection _rowIslands;
		private bool _expanded;
		private bool _populated;
		private bool _isEmptyParent;
		private string _dataPath;

		public ContainerGridRecord(ContainerGrid ownerControl) : base()
		{
			_ownerControl = ownerControl;
			this.ControlMain = ownerControl;
		}

		/// <summary>The grid (row island) the row belongs to.</summary>
		[Browsable(false)]
		public ContainerGrid OwnerControl
		{
			get { return _ownerControl; }
		}

		/// <summary>The collection that holds the row.</summary>
		[Browsable(false)]
		public new ContainerGridRecordCollection Owner
		{
			get { return base.Owner as ContainerGridRecordCollection; }
		}

		/// <summary>The depth of the row's grid in the hierarchy.</summary>
		[Browsable(false)]
		public int Level
		{
			get { return _ownerControl == null ? 0 : _ownerControl.Level; }
		}

		/// <summary>The child grids of the row.</summary>
		[Browsable(false)]
		public ContainerGridCollection RowIslands
		{
			get
			{
				if (_rowIslands == null)
				{
					_rowIslands = new ContainerGridCollection(this);
				}
				return _rowIslands;
			}
		}

		[Browsable(false)]
		public bool HasRowIslands
		{
			get { return _rowIslands != null && _rowIslands.Count > 0; }
		}

		/// <summary>Whether the child grids of the row are shown.</summary>
		[DefaultValue(false)]
		public bool Expanded
		{
			get { return _expanded; }
			set { _expanded = value; }
		}

		/// <summary>Whether the child grids have been bound.</summary>
		[Browsable(false)]
		public bool Populated
		{
			get { return _populated; }
			set { _populated = value; }
		}

		/// <summary>True for a row that may have children but whose children are empty.</summary>
		[Browsable(false)]
		public bool IsEmptyParent
		{
			get { return _isEmptyParent; }
			set { _isEmptyParent = value; }
		}

		/// <summary>The path of the row's item in the hierarchical data.</summary>
		[Browsable(false)]
		public string DataPath
		{
			get { return _dataPath; }
			set { _dataPath = value; }
		}

		IList IHierarchicalDataObject.Children
		{
			get { return this.RowIslands; }
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetFirstChild()
		{
			return this.HasRowIslands ? this.RowIslands : null;
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
		{
			return null;
		}

		IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
		{
			return null;
		}

		/// <summary>The child grid bound to the data member, created when the row has none yet.</summary>
		public ContainerGrid GetRowIsland(string dataMember)
		{
			ContainerGrid grid = this.RowIslands.FindByDataMember(dataMember);
			if (grid != null)
			{
				return grid;
			}
			IBand band = null;
			if (_ownerControl != null && _ownerControl.Band != null && _ownerControl.Band.HasBands)
			{
				band = _ownerControl.Band.Bands.FindByDataMember(dataMember);
			}
			grid = new ContainerGrid(_ownerControl == null ? null : _ownerControl.MainGrid, this.RowIslands, band);
			grid.Level = this.Level + 1;
			if (band == null)
			{
				grid.DataMember = dataMember;
			}
			this.RowIslands.Add(grid);
			return grid;
		}

		/// <summary>The child grid of the band, created when the row has none yet.</summary>
		public ContainerGrid GetRowIsland(IBand band)
		{
			string key = band == null ? null : band.Key;
			ContainerGrid grid = string.IsNullOrEmpty(key) ? null : this.RowIslands.FindByKey(key);
			if (grid == null && band != null)
			{
				grid = this.RowIslands.FindByDataMember(band.DataMember);
			}
			if (grid != null)
			{
				return grid;
			}
			grid = new ContainerGrid(_ownerControl == null ? null : _ownerControl.MainGrid, this.RowIslands, band);
			grid.Level = this.Level + 1;
			this.RowIslands.Add(grid);
			return grid;
		}

		/// <summary>Shows the child grids of this row and of all rows below it.</summary>
		public void ExpandChildren()
		{
			this.Expanded = true;
			this.SetChildrenExpanded(true);
		}

		/// <summary>Hides the child grids of this row and of all rows below it.</summary>
		public void CollapseChildren()
		{
			this.Expanded = false;
			this.SetChildrenExpanded(false);
		}

		private void SetChildrenExpanded(bool expanded)
		{
			if (_rowIslands == null)
			{
				return;
			}
			for (int i = 0; i < _rowIslands.Count; i++)
			{
				foreach (ContainerGridRecord row in _rowIslands[i].Rows)
				{
					if (expanded)
					{
						row.ExpandChildren();
					}
					else
					{
						row.CollapseChildren();
					}
				}
			}
		}

		/// <summary>The markup that opens the row that holds the child grids.</summary>
		public string GetRowIslandStartHTML()
		{
			int span = _ownerControl == null ? 1 : Math.Max(1, _ownerControl.Fields.Count + 1);
			return "<tr><td colspan=\"" + span.ToString(CultureInfo.InvariantCulture) + "\">";
		}

		/// <summary>The markup that closes the row that holds the child grids.</summary>
		public string GetRowIslandEndHTML()
		{
			return "</td></tr>";
		}
	}

	/// <summary>The rows of a hierarchical grid level.</summary>
	public class ContainerGridRecordCollection : GridRecordCollection
	{
		/// <summary>The grid (row island) the rows belong to.</summary>
		public new ContainerGrid ControlMain
		{
			get { return base.ControlMain as ContainerGrid; }
			set { base.ControlMain = value; }
		}

		public new ContainerGridRecord this[int index]
		{
			get { return base[index] as ContainerGridRecord; }
		}

		public new ContainerGridRecord FromIDPair(IDPair idPair)
		{
			return base.FromIDPair(idPair) as ContainerGridRecord;
		}
	}

	/// <summary>A group of rows that share the values of the grouped columns.</summary>
	public class GroupedRecord : ObjectBase, ICollectionObject, IXPathDataNavigableObject, IXPathDataNavigableChild
	{
		private ControlDataField _column;
		private object _value;
		private string _text;
		private GroupedRecordCollection _ownerCollection;
		private GroupedRecordCollection _childGroupRows;
		private int _startRowIndex;
		private int _endRowIndex;
		private bool _expanded = true;
		private string _activeRowCss;
		private string _activeCellCss;
		private XPathDataNavigable _xml;

		public GroupedRecord(ControlDataField column, object value, string text) : base(false)
		{
			_column = column;
			_value = value;
			_text = text;
		}

		/// <summary>The column the rows are grouped by.</summary>
		public ControlDataField Column { get { return _column; } }

		/// <summary>The value the rows of the group share.</summary>
		public object Value { get { return _value; } }

		/// <summary>The text shown for the group.</summary>
		public string Text { get { return _text; } }

		public GroupedRecordCollection OwnerCollection
		{
			get { return _ownerCollection; }
		}

		/// <summary>The grid the group belongs to.</summary>
		public ContainerGrid Grid
		{
			get { return _ownerCollection == null ? null : _ownerCollection.Grid; }
		}

		public int Index
		{
			get { return _ownerCollection == null ? -1 : _ownerCollection.IndexOf(this); }
		}

		/// <summary>The groups of the next grouped column inside this group.</summary>
		public GroupedRecordCollection ChildGroupRows
		{
			get
			{
				if (_childGroupRows == null)
				{
					_childGroupRows = new GroupedRecordCollection(this.Grid, this);
				}
				return _childGroupRows;
			}
		}

		public bool HasChildGroupRows
		{
			get { return _childGroupRows != null && _childGroupRows.Count > 0; }
		}

		/// <summary>The index of the first row of the group in the grid's rows.</summary>
		public int StartRowIndex
		{
			get { return _startRowIndex; }
			set { _startRowIndex = value; }
		}

		/// <summary>The index of the last row of the group in the grid's rows.</summary>
		public int EndRowIndex
		{
			get { return _endRowIndex; }
			set { _endRowIndex = value; }
		}

		/// <summary>The data rows of the group.</summary>
		public GroupRecordEnumerator Rows
		{
			get { return new GroupRecordEnumerator(this); }
		}

		[DefaultValue(true)]
		public bool Expanded
		{
			get { return _expanded; }
			set { _expanded = value; }
		}

		internal string ActiveRowCss
		{
			get { return _activeRowCss; }
			set { _activeRowCss = value; }
		}

		internal string ActiveCellCss
		{
			get { return _activeCellCss; }
			set { _activeCellCss = value; }
		}

		/// <summary>True when the other group stands for the same column and value.</summary>
		internal bool IsSame(GroupedRecord other)
		{
			if (other == null)
			{
				return false;
			}
			string key = _column == null ? null : _column.Key;
			string otherKey = other._column == null ? null : other._column.Key;
			return key == otherKey && object.Equals(_value, other._value);
		}

		internal void SetOwner(GroupedRecordCollection owner)
		{
			_ownerCollection = owner;
			if (_childGroupRows != null)
			{
				_childGroupRows.Grid = owner == null ? null : owner.Grid;
			}
		}

		int ICollectionObject.Index { get { return this.Index; } }
		string ICollectionObject.GetObjectType() { return this.GetType().FullName; }
		void ICollectionObject.OnAddedToCollection(ObjectCollection owner) { this.SetOwner(owner as GroupedRecordCollection); }
		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner) { _ownerCollection = null; }
		void ICollectionObject.SetDirty() { this.SetDirty(); }

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get
			{
				if (_xml == null)
				{
					_xml = new XPathDataNavigable(this, "GroupedRow", _ownerCollection, _childGroupRows, null, null, null, delegate(Hashtable a)
					{
						a["text"] = _text;
						a["expanded"] = _expanded ? "1" : "0";
					});
				}
				return _xml;
			}
		}

		void IXPathDataNavigableObject.Reset() { _xml = null; }

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get { return null; }
			set { }
		}

		int IXPathDataNavigableChild.ChildIndex { get { return this.Index; } }
	}

	/// <summary>The grouped rows of a grid, or the child groups of a group.</summary>
	public class GroupedRecordCollection : ObjectCollection, IXPathDataNavigableChild, IXPathDataNavigableObject
	{
		private ContainerGrid _grid;
		private GroupedRecord _parentRow;
		private XPathDataNavigable _xml;

		public GroupedRecordCollection(ContainerGrid grid) : this(grid, null) { }

		public GroupedRecordCollection(ContainerGrid grid, GroupedRecord parentRow) : base()
		{
			_grid = grid;
			_parentRow = parentRow;
			this.ControlMain = grid;
		}

		public ContainerGrid Grid
		{
			get { return _grid; }
			internal set
			{
				_grid = value;
				for (int i = 0; i < this.Count; i++)
				{
					this[i].SetOwner(this);
				}
			}
		}

		/// <summary>The grid the groups belong to.</summary>
		public new ContainerGrid Owner
		{
			get { return _grid; }
		}

		/// <summary>The nesting depth of the collection: 0 for the grid's top groups.</summary>
		public int Indent
		{
			get
			{
				int indent = 0;
				for (GroupedRecord parent = _parentRow; parent != null && parent.OwnerCollection != null; parent = parent.OwnerCollection.ParentRow)
				{
					indent++;
				}
				return indent;
			}
		}

		/// <summary>The group that holds this collection; null at the top level.</summary>
		public GroupedRecord ParentRow
		{
			get { return _parentRow; }
		}

		public GroupedRecord this[int index]
		{
			get { return (GroupedRecord)this.List[index]; }
		}

		public int Add(GroupedRecord groupedRow)
		{
			return this.InternalAdd(groupedRow);
		}

		/// <summary>The index of the group that stands for the same column and value, or -1.</summary>
		public int IndexOfSame(GroupedRecord groupedRow)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].IsSame(groupedRow))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>The innermost group that holds the row.</summary>
		public GroupedRecord GetGroupedRow(ContainerGridRecord row)
		{
			int index = row.Index;
			for (int i = 0; i < this.Count; i++)
			{
				GroupedRecord group = this[i];
				if (index >= group.StartRowIndex && index <= group.EndRowIndex)
				{
					if (group.HasChildGroupRows)
					{
						GroupedRecord child = group.ChildGroupRows.GetGroupedRow(row);
						if (child != null)
						{
							return child;
						}
					}
					return group;
				}
			}
			return null;
		}

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new GroupedRecord(null, null, null);
		}

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get { return _grid; }
			set { }
		}

		int IXPathDataNavigableChild.ChildIndex { get { return 0; } }

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get
			{
				if (_xml == null)
				{
					_xml = new XPathDataNavigable(this, "GroupedRows", _grid, this.Count > 0 ? this[0] : null, null, null, null, null);
				}
				return _xml;
			}
		}

		void IXPathDataNavigableObject.Reset() { _xml = null; }
	}

	/// <summary>A column the rows of a band are grouped by, with its sort direction.</summary>
	public class GroupedColumn : ObjectBase, ICollectionObject
	{
		private GroupedColumns _owner;

		/// <summary>The band whose rows are grouped by the column.</summary>
		public IBand Band
		{
			get { return _owner == null || _owner.Settings == null ? null : _owner.Settings.Band; }
		}

		public GroupedColumn() : base(false) { }

		public GroupedColumn(string columnKey) : this()
		{
			this.ColumnKey = columnKey;
		}

		[DefaultValue("")]
		public string ColumnKey
		{
			get { return this.GetValue<string>("ColumnKey", string.Empty); }
			set { this.SetValue("ColumnKey", value); }
		}

		[DefaultValue(GroupingSortDirection.Ascending)]
		public GroupingSortDirection SortDirection
		{
			get { return this.GetValue<GroupingSortDirection>("SortDirection", GroupingSortDirection.Ascending); }
			set { this.SetValue("SortDirection", value); }
		}

		/// <summary>The field of the grid that the column key names.</summary>
		public ControlDataField ResolveGroupColumn(WebDataGrid grid)
		{
			if (grid == null)
			{
				return null;
			}
			return grid.Fields.FromKey(this.ColumnKey) ?? grid.Columns.FromKey(this.ColumnKey);
		}

		int ICollectionObject.Index { get { return _owner == null ? -1 : _owner.IndexOf(this); } }
		string ICollectionObject.GetObjectType() { return this.GetType().FullName; }
		void ICollectionObject.OnAddedToCollection(ObjectCollection owner) { _owner = owner as GroupedColumns; }
		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner) { _owner = null; }
		void ICollectionObject.SetDirty() { this.SetDirty(); }
	}

	/// <summary>The grouped columns of a band, in grouping order.</summary>
	public class GroupedColumns : ObjectCollection
	{
		private GroupingSettings _settings;

		public GroupedColumns(GroupingSettings settings) : base()
		{
			_settings = settings;
		}

		public GroupingSettings Settings { get { return _settings; } }

		public GroupedColumn this[int index]
		{
			get { return index < 0 || index >= this.Count ? null : (GroupedColumn)this.List[index]; }
		}

		/// <summary>The grouped column of the column key, or null.</summary>
		public GroupedColumn this[string columnKey]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].ColumnKey == columnKey)
					{
						return this[i];
					}
				}
				return null;
			}
		}

		public int Add(GroupedColumn column)
		{
			return this.InternalAdd(column);
		}

		public void Insert(int index, GroupedColumn column)
		{
			this.InternalInsert(index, column);
		}

		public void Remove(GroupedColumn column)
		{
			base.Remove(column);
		}

		public int IndexOf(GroupedColumn column)
		{
			return base.IndexOf(column);
		}

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new GroupedColumn();
		}
	}

	/// <summary>The bands of a hierarchical grid or of a band.</summary>
	public class BandCollection : ObjectCollection
	{
		public BandCollection() : base() { }

		public Band this[int index]
		{
			get { return (Band)this.List[index]; }
		}

		public Band this[string key]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Key == key)
					{
						return this[i];
					}
				}
				return null;
			}
		}

		public new WebControl ControlMain
		{
			get { return base.ControlMain; }
			set { base.ControlMain = value; }
		}

		public int Add(Band band)
		{
			return this.InternalAdd(band);
		}

		public void Remove(Band band)
		{
			base.Remove(band);
		}

		/// <summary>The band bound to the data member, or null.</summary>
		public Band FindByDataMember(string dataMember)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (string.Equals(this[i].DataMember, dataMember, StringComparison.OrdinalIgnoreCase))
				{
					return this[i];
				}
			}
			return null;
		}

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new Band();
		}
	}

	/// <summary>The grouping settings of the hierarchical grid: those of a band plus the group-by area.</summary>
	public class HierarchicalGridGroupingSettings : GroupingSettings
	{
		public HierarchicalGridGroupingSettings(IBand band) : base(band) { }

		[DefaultValue(GroupSectionVisibility.Hidden)]
		public GroupSectionVisibility GroupAreaVisibility
		{
			get { return this.GetValue<GroupSectionVisibility>("GroupAreaVisibility", GroupSectionVisibility.Hidden); }
			set { this.SetValue("GroupAreaVisibility", value); }
		}

		[DefaultValue(GroupByAreaLocation.Top)]
		public GroupByAreaLocation GroupByAreaLocation
		{
			get { return this.GetValue<GroupByAreaLocation>("GroupByAreaLocation", GroupByAreaLocation.Top); }
			set { this.SetValue("GroupByAreaLocation", value); }
		}
	}

	/// <summary>The events the hierarchical grid raises for its behaviors and row islands.</summary>
	public class GridHierarchicalBehaviorEvents
	{
		public delegate void ShowFooterChangedHandler(object sender);
		public delegate void ShowHeaderChangedHandler(object sender);
		public delegate void RowCollapsingHandler(object sender, RowCollapsingEventArgs e);
		public delegate void GroupedColumnsChangingHandler(object sender, GroupedColumnsChangingInternalEventArgs e);
		public delegate void GroupedColumnAddedHandler(object sender, GroupedColumnAddedEventArgs e);

		public class RowCollapsingEventArgs : System.EventArgs
		{
			private ContainerGridRecord _row;
			private GroupedRecord _groupedRow;
			public RowCollapsingEventArgs(ContainerGridRecord row) { _row = row; }
			public RowCollapsingEventArgs(GroupedRecord groupedRow) { _groupedRow = groupedRow; }
			/// <summary>The row that collapses; null when a grouped row collapses.</summary>
			public ContainerGridRecord Row { get { return _row; } }
			/// <summary>The grouped row that collapses; null when a data row collapses.</summary>
			public GroupedRecord GroupedRow { get { return _groupedRow; } }
		}

		public class GroupedColumnsChangingInternalEventArgs : System.EventArgs
		{
			private IBand _band;
			public GroupedColumnsChangingInternalEventArgs(IBand band) { _band = band; }
			public IBand Band { get { return _band; } }
		}

		public class GroupedColumnAddedEventArgs : System.EventArgs
		{
			private GroupedColumn _groupedColumn;
			public GroupedColumnAddedEventArgs(GroupedColumn groupedColumn) { _groupedColumn = groupedColumn; }
			public GroupedColumn GroupedColumn { get { return _groupedColumn; } }
		}

		private WebHierarchicalDataGrid _grid;

		public GridHierarchicalBehaviorEvents(WebHierarchicalDataGrid grid)
		{
			_grid = grid;
		}

		public WebHierarchicalDataGrid Grid { get { return _grid; } }

		public event ShowFooterChangedHandler ShowFooterChanged;
		public event ShowHeaderChangedHandler ShowHeaderChanged;
		public event RowCollapsingHandler RowCollapsing;
		public event GroupedColumnsChangingHandler GroupedColumnsChanging;
		public event GroupedColumnAddedHandler GroupedColumnAdded;

		/// <summary>Tells the row islands of the band that ShowFooter changed; the band is the sender.</summary>
		public void OnShowFooterChanged(IBand band)
		{
			if (this.ShowFooterChanged != null)
			{
				this.ShowFooterChanged(band);
			}
		}

		public void OnShowHeaderChanged(IBand band)
		{
			if (this.ShowHeaderChanged != null)
			{
				this.ShowHeaderChanged(band);
			}
		}

		public void OnRowCollapsing(ContainerGridRecord row)
		{
			if (this.RowCollapsing != null)
			{
				this.RowCollapsing(_grid, new RowCollapsingEventArgs(row));
			}
		}

		public void OnRowCollapsing(GroupedRecord groupedRow)
		{
			if (this.RowCollapsing != null)
			{
				this.RowCollapsing(_grid, new RowCollapsingEventArgs(groupedRow));
			}
		}

		public void OnGroupedColumnsChanging(IBand band)
		{
			if (this.GroupedColumnsChanging != null)
			{
				this.GroupedColumnsChanging(_grid, new GroupedColumnsChangingInternalEventArgs(band));
			}
		}

		public void OnGroupedColumnAdded(GroupedColumn column)
		{
			if (this.GroupedColumnAdded != null)
			{
				this.GroupedColumnAdded(_grid, new GroupedColumnAddedEventArgs(column));
			}
		}
	}
}
