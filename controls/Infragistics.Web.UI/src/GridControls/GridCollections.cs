// Collections of the grid behaviors that the first commit lacks: per-column settings of editing and sorting,
// the column summaries of the summary row, and the selected cells, rows and columns; written from the
// behaviors that fill and read them (CellEditing, Sorting, SummaryRow, Selection, Filtering, EditingCore).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	#region Column settings

	/// <summary>The editing settings of a column.</summary>
	public class EditingColumnSetting : ColumnEditSetting
	{
		public EditingColumnSetting() : base() { }

		public EditingColumnSetting(WebDataGrid grid) : base(grid) { }

		/// <summary>Whether the cells of the column cannot be edited.</summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return this.GetValue<bool>("ReadOnly", false); }
			set { this.SetValue("ReadOnly", value); }
		}
	}

	/// <summary>The editing settings of the columns.</summary>
	public class EditingColumnSettings : ColumnSettingCollection
	{
		public EditingColumnSettings() { }

		public EditingColumnSettings(WebDataGrid grid) : base(grid) { }

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new EditingColumnSetting(this.Grid);
		}

		public void Add(EditingColumnSetting item)
		{
			this.InternalAdd(item);
			if (((IStateManager)this).IsTrackingViewState)
			{
				this.SetDirty();
			}
		}

		public void Remove(EditingColumnSetting item)
		{
			base.InternalRemove(item);
		}

		public EditingColumnSetting this[string columnKey]
		{
			get { return base[columnKey] as EditingColumnSetting; }
		}

		public EditingColumnSetting this[int index]
		{
			get { return (EditingColumnSetting)this.List[index]; }
		}
	}

	/// <summary>The sorting settings of a column.</summary>
	public class SortingColumnSetting : ColumnSetting
	{
		public SortingColumnSetting() : base() { }

		public SortingColumnSetting(WebDataGrid grid) : base(grid) { }

		/// <summary>Whether the column can be sorted.</summary>
		[DefaultValue(true)]
		public bool Sortable
		{
			get { return this.GetValue<bool>("Sortable", true); }
			set { this.SetValue("Sortable", value); }
		}
	}

	/// <summary>The sorting settings of the columns.</summary>
	public class SortingColumnSettings : ColumnSettingCollection
	{
		public SortingColumnSettings() { }

		public SortingColumnSettings(WebDataGrid grid) : base(grid) { }

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new SortingColumnSetting(this.Grid);
		}

		public void Add(SortingColumnSetting item)
		{
			this.InternalAdd(item);
			if (((IStateManager)this).IsTrackingViewState)
			{
				this.SetDirty();
			}
		}

		public void Remove(SortingColumnSetting item)
		{
			base.InternalRemove(item);
		}

		public SortingColumnSetting this[string columnKey]
		{
			get { return base[columnKey] as SortingColumnSetting; }
		}

		public SortingColumnSetting this[int index]
		{
			get { return (SortingColumnSetting)this.List[index]; }
		}
	}

	#endregion

	#region Summaries

	/// <summary>The summaries of one column.</summary>
	public class Summaries : ObjectCollection
	{
		public Summaries() : base() { }

		public Summary this[int index]
		{
			get { return (Summary)this.List[index]; }
		}

		/// <summary>The summary of the type, or null.</summary>
		public Summary this[SummaryType type]
		{
			get
			{
				foreach (Summary summary in this.List)
				{
					if (summary.SummaryType == type)
					{
						return summary;
					}
				}
				return null;
			}
		}

		/// <summary>The custom summary of the name, or null.</summary>
		public Summary CustomSummaryByName(string name)
		{
			foreach (Summary summary in this.List)
			{
				if (summary.SummaryType == SummaryType.Custom && summary.CustomSummaryName == name)
				{
					return summary;
				}
			}
			return null;
		}

		public int Add(Summary summary)
		{
			return this.InternalAdd(summary);
		}

		public void Remove(Summary summary)
		{
			base.Remove(summary);
		}

		public int IndexOf(Summary summary)
		{
			return base.IndexOf(summary);
		}

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new Summary();
		}
	}

	/// <summary>The summaries shown for a column.</summary>
	public class ColumnSummaryInfo : ObjectBase, ICollectionObject
	{
		private Summaries _summaries;
		private ColumnSummaryInfoCollection _owner;

		public ColumnSummaryInfo() : base(false) { }

		[DefaultValue("")]
		public string ColumnKey
		{
			get { return this.GetValue<string>("ColumnKey", string.Empty); }
			set { this.SetValue("ColumnKey", value); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public Summaries Summaries
		{
			get
			{
				if (_summaries == null)
				{
					_summaries = new Summaries();
					if (this.IsTrackingViewState)
					{
						((IStateManager)_summaries).TrackViewState();
					}
				}
				return _summaries;
			}
		}

		protected override object SaveViewState()
		{
			return new object[] { base.SaveViewState(), _summaries == null ? null : ((IStateManager)_summaries).SaveViewState() };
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
				((IStateManager)this.Summaries).LoadViewState(state[1]);
			}
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			if (_summaries != null)
			{
				((IStateManager)_summaries).TrackViewState();
			}
		}

		int ICollectionObject.Index { get { return _owner == null ? -1 : _owner.IndexOf(this); } }
		string ICollectionObject.GetObjectType() { return "ColumnSummaryInfo"; }
		void ICollectionObject.OnAddedToCollection(ObjectCollection owner) { _owner = owner as ColumnSummaryInfoCollection; }
		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner) { _owner = null; }
		void ICollectionObject.SetDirty() { this.SetDirty(); }
	}

	/// <summary>The column summaries of the summary row.</summary>
	public class ColumnSummaryInfoCollection : ObjectCollection
	{
		private WebDataGrid _grid;

		public ColumnSummaryInfoCollection(WebDataGrid grid) : base()
		{
			_grid = grid;
		}

		public WebDataGrid Grid
		{
			get { return _grid; }
			set { _grid = value; }
		}

		public ColumnSummaryInfo this[int index]
		{
			get { return (ColumnSummaryInfo)this.List[index]; }
		}

		/// <summary>The summaries of the column, or null.</summary>
		public ColumnSummaryInfo this[string columnKey]
		{
			get
			{
				foreach (ColumnSummaryInfo info in this.List)
				{
					if (info.ColumnKey == columnKey)
					{
						return info;
					}
				}
				return null;
			}
		}

		public int Add(ColumnSummaryInfo info)
		{
			return this.InternalAdd(info);
		}

		public void Remove(ColumnSummaryInfo info)
		{
			base.Remove(info);
		}

		public int IndexOf(ColumnSummaryInfo info)
		{
			return base.IndexOf(info);
		}

		/// <summary>The largest number of summaries any column has.</summary>
		public int GetMaxSummaryCount()
		{
			int max = 0;
			foreach (ColumnSummaryInfo info in this.List)
			{
				max = Math.Max(max, info.Summaries.Count);
			}
			return max;
		}

		/// <summary>The number of summary rows the footer needs.</summary>
		public int GetMaxSummaryRows()
		{
			return this.GetMaxSummaryCount();
		}

		/// <summary>The number of summary rows shown; columns of hidden fields do not count.</summary>
		public int GetMaxSummaryNumberVisible()
		{
			int max = 0;
			foreach (ColumnSummaryInfo info in this.List)
			{
				ControlDataField field = _grid == null ? null : _grid.Fields.FromKey(info.ColumnKey);
				if (field == null || !field.Hidden)
				{
					max = Math.Max(max, info.Summaries.Count);
				}
			}
			return max;
		}

		/// <summary>Whether the summary row at the index has a summary in a shown column.</summary>
		public bool IsVisibleRow(int index)
		{
			return index < this.GetMaxSummaryNumberVisible();
		}

		/// <summary>The summary of the column at the position, or null.</summary>
		public Summary GetSummaryByOrder(string columnKey, int order)
		{
			ColumnSummaryInfo info = this[columnKey];
			if (info == null || order < 0 || order >= info.Summaries.Count)
			{
				return null;
			}
			return info.Summaries[order];
		}

		protected internal override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new ColumnSummaryInfo();
		}
	}

	#endregion

	#region Selection

	/// <summary>The selected cells: cells of the rows shown, or ids of cells sent by the client.</summary>
	public class SelectedCellCollection : IEnumerable
	{
		private WebDataGrid _grid;
		private List<GridRecordItem> _cells = new List<GridRecordItem>();
		internal List<IDPair> _idPairs = new List<IDPair>();

		public SelectedCellCollection(WebDataGrid grid)
		{
			_grid = grid;
		}

		public int Count
		{
			get { return _idPairs.Count; }
		}

		/// <summary>The cell at the index; null when its row is not among the rows shown.</summary>
		public GridRecordItem this[int index]
		{
			get
			{
				if (_cells[index] == null && _grid != null)
				{
					IDPair pair = _idPairs[index];
					IDPair row = pair["rowIDPair"] as IDPair;
					IDPair column = pair["columnIDPair"] as IDPair;
					if (row != null && column != null)
					{
						_cells[index] = _grid.Rows.GetCellFromIDPair(new ItemIDPair(row, column));
					}
				}
				return _cells[index];
			}
		}

		public void Add(GridRecordItem cell)
		{
			IDPair pair = new IDPair();
			pair["rowIDPair"] = cell.Row == null ? null : cell.Row.IDPair;
			pair["columnIDPair"] = cell.Column == null ? null : cell.Column.IDPair;
			_cells.Add(cell);
			_idPairs.Add(pair);
		}

		/// <summary>Adds a cell by the ids the client sent: {rowIDPair, columnIDPair}.</summary>
		public void Add(Dictionary<string, object> idPair)
		{
			IDPair pair = new IDPair();
			pair["rowIDPair"] = ToIDPair(idPair["rowIDPair"]);
			pair["columnIDPair"] = ToIDPair(idPair["columnIDPair"]);
			_cells.Add(null);
			_idPairs.Add(pair);
		}

		private static IDPair ToIDPair(object value)
		{
			return value as IDPair ?? new IDPair(value as Dictionary<string, object>);
		}

		public object GetIDPair(int index)
		{
			return _idPairs[index];
		}

		public void Remove(GridRecordItem cell)
		{
			int index = _cells.IndexOf(cell);
			if (index >= 0)
			{
				this.RemoveAt(index);
			}
		}

		public void RemoveAt(int index)
		{
			_cells.RemoveAt(index);
			_idPairs.RemoveAt(index);
		}

		public void Clear()
		{
			_cells.Clear();
			_idPairs.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
			{
				yield return this[i];
			}
		}
	}

	/// <summary>The selected rows: rows shown, or ids of rows sent by the client.</summary>
	public class SelectedRowCollection : IEnumerable
	{
		private WebDataGrid _grid;
		private List<GridRecord> _rows = new List<GridRecord>();
		internal List<IDPair> _idPairs = new List<IDPair>();

		public SelectedRowCollection(WebDataGrid grid)
		{
			_grid = grid;
		}

		public int Count
		{
			get { return _idPairs.Count; }
		}

		/// <summary>The row at the index; null when it is not among the rows shown.</summary>
		public GridRecord this[int index]
		{
			get
			{
				if (_rows[index] == null && _grid != null)
				{
					_rows[index] = _grid.Rows.FromIDPair(_idPairs[index]);
				}
				return _rows[index];
			}
		}

		public void Add(GridRecord row)
		{
			_rows.Add(row);
			_idPairs.Add(row.IDPair);
		}

		/// <summary>Adds a row by the id the client sent.</summary>
		public void Add(Dictionary<string, object> idPair)
		{
			_rows.Add(null);
			_idPairs.Add(idPair as IDPair ?? new IDPair(idPair));
		}

		public object GetIDPair(int index)
		{
			return _idPairs[index];
		}

		public void Remove(GridRecord row)
		{
			int index = _rows.IndexOf(row);
			if (index >= 0)
			{
				this.RemoveAt(index);
			}
		}

		public void RemoveAt(int index)
		{
			_rows.RemoveAt(index);
			_idPairs.RemoveAt(index);
		}

		public void Clear()
		{
			_rows.Clear();
			_idPairs.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
			{
				yield return this[i];
			}
		}
	}

	/// <summary>The selected columns.</summary>
	public class SelectedColumnCollection : IEnumerable
	{
		private WebDataGrid _grid;
		private List<ControlDataField> _columns = new List<ControlDataField>();

		public SelectedColumnCollection(WebDataGrid grid)
		{
			_grid = grid;
		}

		public int Count
		{
			get { return _columns.Count; }
		}

		public ControlDataField this[int index]
		{
			get { return _columns[index]; }
		}

		public void Add(ControlDataField column)
		{
			_columns.Add(column);
		}

		public void Remove(ControlDataField column)
		{
			_columns.Remove(column);
		}

		public void RemoveAt(int index)
		{
			_columns.RemoveAt(index);
		}

		public void Clear()
		{
			_columns.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return _columns.GetEnumerator();
		}
	}

	#endregion
}
