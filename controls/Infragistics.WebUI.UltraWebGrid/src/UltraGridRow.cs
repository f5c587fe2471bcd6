// Rows and cells of the grid and their collections (including the selection collections and the sort helper).
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Web.UI.WebControls;

	/// <summary>
	/// A row learns its band, parent row and index from the RowsCollection holding it
	/// (parentCollection, set by that collection's Add and Insert), so these are null or -1 until
	/// the row is added.
	/// </summary>
	public class UltraGridRow
	{
		/// <summary>
		/// Cells and child rows are created on first read of Cells and Rows.
		/// </summary>
		private CellsCollection cells;
		internal RowsCollection rows;
		internal RowsCollection parentCollection;
		private GridItemStyle style;

		public UltraGridRow() { }

		/// <summary>
		/// Adds one cell per value in array order; each cell is matched to its column by that
		/// position once the row sits in a band.
		/// </summary>
		public UltraGridRow(object[] values) : this()
		{
			if (values != null)
				foreach (object v in values)
					Cells.Add(new UltraGridCell(v));
		}

		public CellsCollection Cells { get { return cells ?? (cells = new CellsCollection(this)); } }

		/// <summary>The child rows (of a child band or of a group-by row).</summary>
		public RowsCollection Rows { get { return rows ?? (rows = new RowsCollection(this)); } }

		/// <summary>
		/// Tests the field, so asking never creates a child collection.
		/// </summary>
		public bool HasChildRows { get { return rows != null && rows.Count > 0; } }

		public RowsCollection ParentCollection { get { return parentCollection; } }

		public UltraGridRow ParentRow { get { return parentCollection == null ? null : parentCollection.ParentRow; } }

		public UltraGridBand Band { get { return parentCollection == null ? null : parentCollection.Band; } }

		public int Index { get { return parentCollection == null ? -1 : parentCollection.IndexOf(this); } }

		public object DataKey { get; set; }

		public object DataItem { get; set; }

		public object Tag { get; set; }

		public bool Hidden { get; set; }

		public Unit Height { get; set; }

		public GridItemStyle Style { get { return style ?? (style = new GridItemStyle()); } }

		[Browsable(false)]
		public bool HasStyle { get { return style != null; } }

		/// <summary>
		/// Selection is held by the layout's SelectedRows, not by the row. A row with no band or
		/// layout always reads false, and setting it is ignored.
		/// </summary>
		public bool Selected
		{
			get
			{
				UltraGridLayout lo = Band == null ? null : Band.Layout;
				return lo != null && lo.SelectedRows.Contains(this);
			}
			set
			{
				UltraGridLayout lo = Band == null ? null : Band.Layout;
				if (lo == null) return;
				// Setting true twice has no extra effect, because GridSelection ignores
				// duplicates.
				if (value) lo.SelectedRows.Add(this); else lo.SelectedRows.Remove(this);
			}
		}

		private UltraGridCell CellOf(UltraGridColumn column)
		{
			if (column == null) return null;
			// Looks up by key first and falls back to position. A column with an empty key goes
			// straight to position; e.g. a column at index 2 whose key is not found takes
			// Cells[2], or null if the row has fewer cells.
			UltraGridCell c = string.IsNullOrEmpty(column.Key) ? null : Cells.FromKey(column.Key);
			if (c == null && column.Index >= 0 && column.Index < Cells.Count) c = Cells[column.Index];
			return c;
		}

		/// <summary>
		/// Null when the row has no cell for the column, the same as for a cell holding null.
		/// </summary>
		public object GetCellValue(UltraGridColumn column)
		{
			UltraGridCell c = CellOf(column);
			return c == null ? null : c.Value;
		}

		public string GetCellText(UltraGridColumn column)
		{
			UltraGridCell c = CellOf(column);
			return c == null ? null : c.Text;
		}
	}

	public class GroupByRow : UltraGridRow
	{
		public UltraGridColumn Column { get; set; }
		public object Value { get; set; }

		/// <summary>The text shown for the group: the layout's description mask filled in.</summary>
		public string Text
		{
			get
			{
				UltraGridLayout lo = Band == null ? null : Band.Layout;
				// Uses the layout's mask, or the static default when the row is in no layout.
				string mask = lo == null ? UltraGridLayout.groupByRowDescriptionMaskDefault : lo.GroupByRowDescriptionMaskDefault;
				// The key is used only when the caption is null; an empty caption stays empty.
				string caption = Column == null ? string.Empty : (Column.Header.Caption ?? Column.Key);
				string value = Column == null ? Convert.ToString(Value) : Column.FormatValue(Value);
				// Fills in the placeholders. For example, the mask "[caption]: [value] ([count])"
				// with caption "City", value "Paris" and 3 child rows gives "City: Paris (3)".
				return (mask ?? string.Empty).Replace("[caption]", caption).Replace("[value]", value).Replace("[count]", HasChildRows ? Rows.Count.ToString() : "0");
			}
		}
	}

	/// <summary>
	/// A cell reaches its row through the CellsCollection holding it, and its column by its
	/// position in that row, so Column is null until the row belongs to a band.
	/// </summary>
	public class UltraGridCell
	{
		internal CellsCollection cells;
		private object value;
		private string text;
		private GridItemStyle style;

		public UltraGridCell() { }
		public UltraGridCell(object value) { this.value = value; }

		public UltraGridRow Row { get { return cells == null ? null : cells.Row; } }

		public int Index { get { return cells == null ? -1 : cells.IndexOf(this); } }

		public UltraGridColumn Column
		{
			get
			{
				UltraGridBand band = Row == null ? null : Row.Band;
				// Matched by position, not key: the cell at index 3 belongs to band.Columns[3],
				// and the columns indexer returns null past its count.
				return band == null || Index < 0 ? null : band.Columns[Index];
			}
		}

		public string Key { get { UltraGridColumn c = Column; return c == null ? null : c.Key; } }

		public object Value
		{
			get { return value; }
			// Setting Value clears any explicit text, so Text is recomputed from the new value;
			// set Text after Value to override it.
			set { this.value = value; text = null; }
		}

		/// <summary>The text shown for the cell: the one set, else the value formatted by its column.</summary>
		public string Text
		{
			get
			{
				if (text != null) return text;
				UltraGridColumn c = Column;
				// Without a column the value's own ToString is used, so Format, NullText and value
				// lists apply only to cells whose row is in a band.
				return c != null ? c.FormatValue(value) : (value == null ? string.Empty : value.ToString());
			}
			set { text = value; }
		}

		/// <summary>The display text of the cell.</summary>
		public string GetText() { return Text; }

		public object Tag { get; set; }

		public GridItemStyle Style { get { return style ?? (style = new GridItemStyle()); } }

		[Browsable(false)]
		public bool HasStyle { get { return style != null; } }

		public bool Selected { get; set; }

		public override string ToString() { return Text; }
	}

	public class CellsCollection : IEnumerable
	{
		private readonly List<UltraGridCell> list = new List<UltraGridCell>();
		private readonly UltraGridRow row;

		internal CellsCollection(UltraGridRow row) { this.row = row; }

		public UltraGridRow Row { get { return row; } }
		public int Count { get { return list.Count; } }

		/// <summary>
		/// An out-of-range index returns null rather than throwing.
		/// </summary>
		public UltraGridCell this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }
		public UltraGridCell this[string key] { get { return FromKey(key); } }

		public UltraGridCell FromKey(string key)
		{
			// Resolves the key to a position through the band's columns and returns the cell at
			// that position. Null when the row has no band, the key is null or unknown, or the row
			// has fewer cells.
			UltraGridBand band = row.Band;
			if (band == null || key == null) return null;
			int i = band.Columns.IndexOf(key);
			return i < 0 || i >= list.Count ? null : list[i];
		}

		public int Add(UltraGridCell cell) { cell.cells = this; list.Add(cell); return list.Count - 1; }
		public void Insert(int index, UltraGridCell cell) { cell.cells = this; list.Insert(index, cell); }
		public void RemoveAt(int index) { list.RemoveAt(index); }
		public void Clear() { list.Clear(); }
		public int IndexOf(UltraGridCell cell) { return list.IndexOf(cell); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>
	/// Owns its rows' back-references: Add and Insert set each row's parentCollection, and Remove
	/// and Clear reset it. Rows depend on this to find their band and parent.
	/// </summary>
	public class RowsCollection : IEnumerable, IDisposable, IXPathDataNavigable
	{
		private readonly List<UltraGridRow> list = new List<UltraGridRow>();
		private UltraGridBand band;
		private readonly UltraGridRow parentRow;
		internal long CurrentRowNumber;

		public RowsCollection() { }
		internal RowsCollection(UltraGridRow parentRow) { this.parentRow = parentRow; }

		/// <summary>The band of the rows (a child collection's rows belong to the band after its parent's band).</summary>
		public UltraGridBand Band
		{
			get
			{
				// An explicitly set band wins. Otherwise rows under a GroupByRow share the
				// parent's band, and rows under an ordinary row belong to the next band by index:
				// a parent in band 0 gives band 1. A parent in the last band falls through to the
				// null field. The derived band is recomputed on every read and never stored.
				if (band == null && parentRow != null && parentRow.Band != null)
				{
					if (parentRow is GroupByRow) return parentRow.Band;
					BandsCollection bands = parentRow.Band.bands;
					int i = parentRow.Band.Index;
					if (bands != null && i + 1 < bands.Count) return bands[i + 1];
				}
				return band;
			}
			set { band = value; }
		}

		public UltraGridRow ParentRow { get { return parentRow; } }

		public int Count { get { return list.Count; } }

		public UltraGridRow this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }

		public int Add(UltraGridRow row) { row.parentCollection = this; list.Add(row); return list.Count - 1; }
		public void Insert(int index, UltraGridRow row) { row.parentCollection = this; list.Insert(index, row); }
		/// <summary>
		/// The back-reference is reset only when the row was actually in this list.
		/// </summary>
		public void Remove(UltraGridRow row) { if (list.Remove(row)) row.parentCollection = null; }
		/// <summary>
		/// Goes through Remove so the back-reference is cleared; an invalid index throws from the
		/// list indexer.
		/// </summary>
		public void RemoveAt(int index) { Remove(list[index]); }
		public void Clear() { foreach (UltraGridRow r in list) r.parentCollection = null; list.Clear(); }
		public int IndexOf(UltraGridRow row) { return list.IndexOf(row); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

		/// <summary>
		/// List.Sort is not stable, so rows that compare equal may change their relative order.
		/// </summary>
		internal void Sort(Comparison<UltraGridRow> comparison) { list.Sort(comparison); }

		/// <summary>The footer text of the column at the index for these rows (the column's footer text).</summary>
		public string GetFooterText(int columnIndex)
		{
			UltraGridBand b = Band;
			// The columns indexer returns null for an out-of-range index, so GetFooterText then
			// returns null.
			UltraGridColumn c = b == null ? null : b.Columns[columnIndex];
			return c == null ? null : c.FooterText;
		}

		/// <summary>
		/// Dispose only detaches and clears the rows.
		/// </summary>
		public void Dispose() { Clear(); }

		#region IXPathDataNavigable
		/// <summary>
		/// Exposes the collection as an element named Rows with one attribute, "count" at index 0,
		/// holding the row count, and no children.
		/// </summary>
		string IXPathDataNavigable.GetAttribute(string name) { return name == "count" ? Count.ToString() : null; }
		int IXPathDataNavigable.GetAttributeIndex(string name) { return name == "count" ? 0 : -1; }
		string IXPathDataNavigable.GetAttribute(int index) { return index == 0 ? Count.ToString() : null; }
		string IXPathDataNavigable.GetAttributeName(int index) { return index == 0 ? "count" : null; }
		bool IXPathDataNavigable.HasAttributes { get { return true; } }
		string IXPathDataNavigable.LocalName { get { return "Rows"; } }
		string IXPathDataNavigable.Value { get { return null; } }
		System.Xml.XPath.XPathNodeType IXPathDataNavigable.GetType() { return System.Xml.XPath.XPathNodeType.Element; }
		bool IXPathDataNavigable.HasChildren { get { return false; } }
		/// <summary>
		/// Navigation goes through the layout: the first sibling is the layout itself, the previous
		/// sibling its bands, and the parent the layout's parent. All are null when the rows have
		/// no band or layout.
		/// </summary>
		IXPathDataNavigable IXPathDataNavigable.GetFirstSibling() { UltraGridLayout lo = Band == null ? null : Band.Layout; return lo; }
		IXPathDataNavigable IXPathDataNavigable.GetNextSibling() { return null; }
		IXPathDataNavigable IXPathDataNavigable.GetPreviousSibling() { UltraGridLayout lo = Band == null ? null : Band.Layout; return lo == null ? null : (IXPathDataNavigable)lo.Bands; }
		IXPathDataNavigable IXPathDataNavigable.GetParent() { UltraGridLayout lo = Band == null ? null : Band.Layout; return lo == null ? null : ((IXPathDataNavigable)lo).GetParent(); }
		IXPathDataNavigable IXPathDataNavigable.GetFirstChild() { return null; }
		#endregion
	}

	/// <summary>A selection (rows, cells or columns) of the grid's layout.</summary>
	public class GridSelection<T> : IEnumerable, IDisposable where T : class
	{
		/// <summary>
		/// Keeps insertion order and never holds duplicates; Add ignores null.
		/// </summary>
		private readonly List<T> list = new List<T>();
		internal UltraGridLayout lo;
		public int Count { get { return list.Count; } }
		public T this[int index] { get { return list[index]; } }
		public void Add(T item) { if (item != null && !list.Contains(item)) list.Add(item); }
		public void Remove(T item) { list.Remove(item); }
		public bool Contains(T item) { return list.Contains(item); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
		/// <summary>
		/// Also drops the layout reference.
		/// </summary>
		public void Dispose() { list.Clear(); lo = null; }
	}

	public class SelectedRowsCollection : GridSelection<UltraGridRow> { }
	public class SelectedCellsCollection : GridSelection<UltraGridCell> { }

	/// <summary>Sorts a rows collection by the band's sorted columns.</summary>
	public class SortRowsCollection
	{
		public virtual void Sort(RowsCollection rows, UltraGridBand band)
		{
			// Does nothing for null input or when the band has no sorted columns.
			if (rows == null || band == null || band.SortedColumns.Count == 0) return;
			rows.Sort(delegate(UltraGridRow a, UltraGridRow b)
			{
				// Compares the sorted columns in priority order, and the first non-zero result
				// decides. Comparer.Default puts null before any value, and throws
				// ArgumentException when the values cannot be compared, e.g. an int against a
				// string.
				foreach (UltraGridColumn c in band.SortedColumns)
				{
					int r = Comparer.Default.Compare(a.GetCellValue(c), b.GetCellValue(c));
					if (r != 0) return r;
				}
				return 0;
			});
		}
	}
}
