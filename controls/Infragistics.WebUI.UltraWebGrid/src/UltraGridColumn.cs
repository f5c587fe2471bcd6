// A column of a band: key, bound field, caption, format and type; its header, value list, and the columns collections.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>The header of a column (its caption and style).</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ColumnHeader
	{
		/// <summary>
		/// Stays null until Style is first read, so HasStyle can report whether a style exists
		/// without creating one.
		/// </summary>
		private GridItemStyle style;
		[DefaultValue("")]
		public string Caption { get; set; }
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridItemStyle Style { get { return style ?? (style = new GridItemStyle()); } }
		[Browsable(false)]
		public bool HasStyle { get { return style != null; } }
		/// <summary>
		/// Returns an empty string rather than null when no caption is set.
		/// </summary>
		public override string ToString() { return Caption ?? string.Empty; }
	}

	/// <summary>An item of a value list: a value and the text shown for it.</summary>
	public class ValueListItem
	{
		public ValueListItem() { }
		public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }
		public object DataValue { get; set; }
		public string DisplayText { get; set; }
		/// <summary>
		/// With no display text the value is formatted in the current culture; a null value with no
		/// text gives an empty string, because Convert.ToString returns empty for null.
		/// </summary>
		public override string ToString() { return DisplayText ?? Convert.ToString(DataValue, CultureInfo.CurrentCulture); }
	}

	/// <summary>The values a column's cells may take, with display texts.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ValueList
	{
		private readonly ArrayList items = new ArrayList();
		[DefaultValue("")]
		public string Prompt { get; set; }
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ArrayList ValueListItems { get { return items; } }

		/// <summary>The display text of a value (null when the list has no item for it).</summary>
		public string GetText(object value)
		{
			// Scans in insertion order and the first match wins, so a duplicate value resolves to
			// the earliest item. The string comparison lets values of different types match, e.g.
			// the int 5 matches an item whose DataValue is the string "5". Every entry is cast to
			// ValueListItem, so any other object in ValueListItems throws InvalidCastException.
			foreach (ValueListItem i in items)
				if (Equals(i.DataValue, value) || (i.DataValue != null && value != null && i.DataValue.ToString() == value.ToString()))
					return i.DisplayText;
			// Null, not an empty string, is the "not found" result that FormatValue uses to fall
			// through to Format.
			return null;
		}
	}

	/// <summary>
	/// A column finds its band and its index through the collection that holds it
	/// (PrimaryCollection), so both are unknown until the column is added to a ColumnsCollection.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UltraGridColumn : KeyedObjectBase
	{
		/// <summary>
		/// Made with the column and never replaced, so Header is never null.
		/// </summary>
		private readonly ColumnHeader header = new ColumnHeader();
		/// <summary>
		/// Created on first read of ValueList and CellStyle; HasValueList and HasCellStyle test the
		/// fields without creating anything.
		/// </summary>
		private ValueList valueList;
		private GridItemStyle cellStyle;

		public UltraGridColumn() { }

		public UltraGridColumn(string key, string headerCaption) : base(key)
		{
			this.header.Caption = headerCaption;
		}

		public UltraGridColumn(bool trackViewState) { }

		/// <summary>
		/// Null when the column's collection is not a ColumnsCollection or the column is in no
		/// collection.
		/// </summary>
		[Browsable(false)]
		public UltraGridBand Band { get { ColumnsCollection c = PrimaryCollection as ColumnsCollection; return c == null ? null : c.Band; } }

		/// <summary>
		/// -1 when the column is in no collection; otherwise a search on every read, so the cost
		/// grows with the number of columns.
		/// </summary>
		[Browsable(false)]
		public int Index { get { return PrimaryCollection == null ? -1 : PrimaryCollection.IndexOf(this); } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ColumnHeader Header { get { return header; } }

		[DefaultValue("")]
		public string BaseColumnName { get; set; }

		/// <summary>The header caption.</summary>
		[Browsable(false)]
		public string HeaderText { get { return header.Caption; } set { header.Caption = value; } }

		[DefaultValue("")]
		public string FooterText { get; set; }

		[DefaultValue(ColumnType.NotSet)]
		public ColumnType Type { get; set; }

		/// <summary>The id of the control that edits the column's cells (Custom columns).</summary>
		[DefaultValue(null)]
		public string EditorControlID { get; set; }

		[DefaultValue(false)]
		public bool ChangeLinksColor { get; set; }

		[DefaultValue(Case.NoChange)]
		public Case Case { get; set; }

		[DefaultValue(CellMultiline.NotSet)]
		public CellMultiline CellMultiline { get; set; }

		/// <summary>Whether equal neighbouring cells of the column are shown merged.</summary>
		[DefaultValue(false)]
		public bool MergeCells { get; set; }

		[DefaultValue("System.String")]
		public string DataType { get; set; }

		[DefaultValue("")]
		public string Format { get; set; }

		[DefaultValue("")]
		public string NullText { get; set; }

		[DefaultValue(false)]
		public bool Hidden { get; set; }

		[DefaultValue(false)]
		public bool IsBound { get; set; }

		[DefaultValue(false)]
		public bool IsGroupByColumn { get; set; }

		[DefaultValue(AllowUpdate.NotSet)]
		public AllowUpdate AllowUpdate { get; set; }

		public Unit Width { get; set; }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueList ValueList { get { return valueList ?? (valueList = new ValueList()); } }

		[Browsable(false)]
		public bool HasValueList { get { return valueList != null; } }

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridItemStyle CellStyle { get { return cellStyle ?? (cellStyle = new GridItemStyle()); } }

		[Browsable(false)]
		public bool HasCellStyle { get { return cellStyle != null; } }

		/// <summary>The column's data type (System.String when not set or unknown).</summary>
		[Browsable(false)]
		public System.Type ResolvedType
		{
			get
			{
				// With throwOnError false, an unknown or unresolvable name gives null instead of
				// an exception, and the column is then treated as string. For example,
				// "System.Int32" resolves to Int32.
				System.Type t = string.IsNullOrEmpty(DataType) ? null : System.Type.GetType(DataType, false);
				return t ?? typeof(string);
			}
		}

		/// <summary>Converts posted text to the column's data type (the text itself when it does not convert).</summary>
		public object ConvertToType(string text)
		{
			// Null text stays null rather than becoming the type's default value.
			if (text == null) return null;
			System.Type t = ResolvedType;
			// String columns return the text unchanged, with no converter involved.
			if (t == typeof(string)) return text;
			try
			{
				TypeConverter conv = TypeDescriptor.GetConverter(t);
				// Converts with the invariant culture, so "1.5" means one and a half for a Double
				// column whatever the page's culture. FormatValue, by contrast, displays values in
				// the current culture.
				return conv.ConvertFromString(null, CultureInfo.InvariantCulture, text);
			}
			catch (Exception)
			{
				// Any conversion failure, e.g. "abc" for an Int32 column, returns the raw text, so
				// callers may get a string back from a non-string column.
				return text;
			}
		}

		/// <summary>The text shown for a value: value-list text, then Format, then the value's string.</summary>
		internal string FormatValue(object value)
		{
			// Null and DBNull both show NullText, or an empty string when NullText is null.
			if (value == null || value is DBNull) return NullText ?? string.Empty;
			if (valueList != null)
			{
				// Value-list text takes priority: a value found in the list is never passed
				// through Format.
				string t = valueList.GetText(value);
				if (t != null) return t;
			}
			// Format applies only to IFormattable values. For example, Format "N2" turns 1234.5
			// into "1,234.50" under an English culture; strings and other objects ignore Format.
			if (!string.IsNullOrEmpty(Format) && value is IFormattable)
				return ((IFormattable)value).ToString(Format, CultureInfo.CurrentCulture);
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>Finds the first cell of this column whose text matches (whole text or, when partial, a prefix).</summary>
		public UltraGridCell Find(string text, bool caseSensitive, bool wholeMatch)
		{
			// Searches only the layout's top-level Rows, not child rows, and returns the first
			// match in row order. Null band, layout or text gives null.
			UltraGridBand band = Band;
			if (band == null || band.Layout == null || text == null) return null;
			StringComparison cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			foreach (UltraGridRow row in band.Layout.Rows)
			{
				// Tries the cell by key first, then falls back to the column's position when the
				// key does not resolve in that row.
				UltraGridCell cell = row.Cells.FromKey(Key);
				if (cell == null && Index >= 0 && Index < row.Cells.Count) cell = row.Cells[Index];
				if (cell == null) continue;
				// A null cell text is compared as empty. With a partial match and an empty search
				// text, StartsWith is always true, so the first row's cell is returned.
				string t = cell.Text ?? string.Empty;
				if (wholeMatch ? string.Equals(t, text, cmp) : t.StartsWith(text, cmp))
					return cell;
			}
			return null;
		}

		internal void RegisterStyles(GridWebAgent agent)
		{
			// Only non-empty styles are registered. The header is checked through HasStyle first,
			// so this never creates a header style just to test it.
			if (cellStyle != null && !cellStyle.IsEmpty()) agent.RegisterStyle(cellStyle);
			if (header.HasStyle && !header.Style.IsEmpty()) agent.RegisterStyle(header.Style);
		}

		public override string ToString() { return Key ?? string.Empty; }
	}

	/// <summary>The columns of a band.</summary>
	public class ColumnsCollection : KeyedObjectCollectionBase, IStateManager
	{
		private readonly UltraGridBand band;
		private bool tracking;

		public ColumnsCollection(UltraGridBand band) { this.band = band; }

		public UltraGridBand Band { get { return band; } }

		/// <summary>
		/// An out-of-range index returns null instead of throwing.
		/// </summary>
		public UltraGridColumn this[int index] { get { return index >= 0 && index < Count ? (UltraGridColumn)GetItem(index) : null; } }
		public UltraGridColumn this[string key] { get { return (UltraGridColumn)GetItem(key); } }

		public UltraGridColumn FromKey(string key) { return this[key]; }

		public int Add(UltraGridColumn column) { return InternalAdd(column); }

		public UltraGridColumn Add(string key, string caption)
		{
			UltraGridColumn c = new UltraGridColumn(key, caption);
			InternalAdd(c);
			return c;
		}

		/// <summary>
		/// Uses the key as the caption too.
		/// </summary>
		public UltraGridColumn Add(string key) { return Add(key, key); }

		public void Insert(int index, UltraGridColumn column) { InternalInsert(index, column); }

		public void Remove(UltraGridColumn column) { InternalRemove(column); }

		bool IStateManager.IsTrackingViewState { get { return tracking; } }
		void IStateManager.TrackViewState() { tracking = true; }

		/// <summary>
		/// Each column is saved as a nine-element array in fixed order: key, base column name,
		/// caption, hidden, data type, format, bound, width, null text. LoadViewState reads these
		/// positions, so both methods must change together. The value list, styles, footer text and
		/// other settings are not saved. An empty collection saves null.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if (Count == 0) return null;
			object[] s = new object[Count];
			for (int i = 0; i < Count; i++)
			{
				UltraGridColumn c = this[i];
				s[i] = new object[] { c.Key, c.BaseColumnName, c.Header.Caption, c.Hidden, c.DataType, c.Format, c.IsBound, c.Width, c.NullText };
			}
			return s;
		}

		void IStateManager.LoadViewState(object state)
		{
			object[] s = state as object[];
			if (s == null) return;
			for (int i = 0; i < s.Length; i++)
			{
				object[] v = (object[])s[i];
				// Existing columns are overwritten in place by position, and saved entries beyond
				// the current count append new columns. Columns past the saved count are left
				// unchanged.
				UltraGridColumn c = i < Count ? this[i] : null;
				if (c == null) { c = new UltraGridColumn(); Add(c); }
				// The casts depend on the saved layout: slots 3 and 6 must hold bools and slot 7 a
				// Unit, or an InvalidCastException is thrown.
				c.Key = (string)v[0]; c.BaseColumnName = (string)v[1]; c.Header.Caption = (string)v[2]; c.Hidden = (bool)v[3];
				c.DataType = (string)v[4]; c.Format = (string)v[5]; c.IsBound = (bool)v[6]; c.Width = (Unit)v[7]; c.NullText = (string)v[8];
			}
		}
	}

	/// <summary>The columns a band is sorted (or grouped) by, in order.</summary>
	public class SortedColsCollection : IEnumerable
	{
		/// <summary>
		/// List order is the sort priority. Add ignores a column that is already present, so it
		/// keeps its first position.
		/// </summary>
		private readonly ArrayList list = new ArrayList();
		private readonly UltraGridBand band;
		internal SortedColsCollection(UltraGridBand band) { this.band = band; }
		public int Count { get { return list.Count; } }
		public UltraGridColumn this[int index] { get { return (UltraGridColumn)list[index]; } }
		public void Add(UltraGridColumn column) { if (!list.Contains(column)) list.Add(column); }
		public void Remove(UltraGridColumn column) { list.Remove(column); }
		public int IndexOf(UltraGridColumn column) { return list.IndexOf(column); }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>Selected columns of the grid.</summary>
	public class SelectedColsCollection : GridSelection<UltraGridColumn> { }
}
