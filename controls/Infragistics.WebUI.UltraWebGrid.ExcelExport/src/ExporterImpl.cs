// The export machinery behind UltraWebGridExcelExporter: the helper the grid walks its rows through, the
// cursor that tracks the worksheet position, the description of each exported column with its style resolver,
// and the implementation that writes headers, rows and footers with the Export* classes.
namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Web.UI.WebControls;
	using Infragistics.Documents.Excel;
	using Infragistics.WebUI.UltraWebGrid;

	/// <summary>Receives the grid's rows during an export and hands them to the exporter; keeps the current worksheet position.</summary>
	public class UltraGridExporterHelper : IUltraGridExporter
	{
		private readonly UltraWebGridExcelExporter exporter;
		private readonly Worksheet worksheet;
		/// <summary>
		/// X is the column and Y is the row, so the constructor builds it as Point(startColumn,
		/// startRow). Event arguments read and write it directly.
		/// </summary>
		internal Point currentPos;
		internal TypeCoercionMode coerceMode;
		internal Hashtable columnExcelFormats = new Hashtable();

		internal UltraGridExporterHelper(UltraWebGridExcelExporter exporter, Worksheet worksheet, int startRow, int startColumn, TypeCoercionMode coerceMode)
		{
			this.exporter = exporter;
			this.worksheet = worksheet;
			this.currentPos = new Point(startColumn, startRow);
			this.coerceMode = coerceMode;
		}

		/// <summary>
		/// Prefers the workbook's active worksheet, so changing the active sheet during an export
		/// redirects the event arguments and new export cells.
		/// </summary>
		public Worksheet CurrentWorksheet { get { return this.worksheet.Workbook.ActiveWorksheet ?? this.worksheet; } }

		/// <summary>
		/// Each of these three calls forwards to the exporter with this helper, so the exporter can
		/// find the state of this export. BeginExport must come before any ProcessRow, and
		/// EndExport comes last.
		/// </summary>
		void IUltraGridExporter.BeginExport(UltraGridLayout layout, RowsCollection rows) { exporter.BeginExportInternal(this, layout, rows); }
		void IUltraGridExporter.ProcessRow(UltraGridRow row, ProcessRowParams processRowParams) { exporter.ProcessGridRowInternal(this, row, processRowParams); }
		void IUltraGridExporter.EndExport(bool cancelled) { exporter.EndExportInternal(this, cancelled); }
	}

	/// <summary>The worksheet position being written: row, column, and the outline level that indents the rows.</summary>
	internal class ExportCursor
	{
		/// <summary>
		/// The column can move right of the indent through NextColumn or SetCurrent. Indent depends
		/// only on startColumn and outlineLevel.
		/// </summary>
		private int row, column, outlineLevel;
		private readonly int startColumn;

		internal event IndentChangedEventHandler IndentChanged;

		internal ExportCursor(int row, int startColumn)
		{
			this.row = row;
			this.startColumn = startColumn;
			this.column = startColumn;
		}

		public int Row { get { return row; } }
		public int Column { get { return column; } }

		/// <summary>The first column of a row at the current outline level.</summary>
		public int Indent { get { return startColumn + outlineLevel; } }

		/// <summary>
		/// Setting the same level returns at once: no event is raised and the column is not reset.
		/// Otherwise the column jumps to the new indent. For example, with startColumn 2, going
		/// from level 0 to 1 moves the indent from 2 to 3, sets the column to 3 and raises
		/// IndentChanged(2, 3).
		/// </summary>
		public int OutlineLevel
		{
			get { return outlineLevel; }
			set
			{
				if (value == outlineLevel) return;
				int old = Indent;
				outlineLevel = value;
				column = Indent;
				if (IndentChanged != null) IndentChanged(this, new IndentChangedEventArgs(old, Indent));
			}
		}

		/// <summary>
		/// Has no upper bound; nothing checks it against the column count.
		/// </summary>
		public void NextColumn() { column++; }

		/// <summary>Moves to the first column of the next row.</summary>
		public void CarriageReturn() { row++; column = Indent; }

		/// <summary>A copy of the cursor on the same row, at the given column offset from the indent.</summary>
		public ExportCursor Reposition(int columnOffset)
		{
			// The copy has no IndentChanged subscribers, and its level is set without the setter,
			// so no event is raised. Moving the copy never moves the original. With indent 3 and
			// offset 2 the copy stands at column 5.
			ExportCursor c = new ExportCursor(row, startColumn);
			c.outlineLevel = outlineLevel;
			c.column = Indent + columnOffset;
			return c;
		}

		/// <summary>
		/// Leaves the outline level alone, so the column may end up left of the indent.
		/// </summary>
		public void SetCurrent(int row, int column) { this.row = row; this.column = column; }
	}

	/// <summary>Style data gathered from a grid style before it becomes an Excel cell format.</summary>
	internal struct AppearanceWarehouse
	{
		public Color BackColor, ForeColor, BorderColor, LeftBorderColor, RightBorderColor, TopBorderColor, BottomBorderColor;
		public int BorderWidth, LeftBorderWidth, RightBorderWidth, TopBorderWidth, BottomBorderWidth;
		public BorderStyle BorderStyle;
		public HorizontalAlign TextHAlign;
		public VerticalAlign TextVAlign;
		public FontInfo FontData;
	}

	/// <summary>Resolves the style a cell is shown with: cell style over column style over band and layout row styles.</summary>
	internal class StyleResolver
	{
		public StyleContext Context { get; set; }

		/// <summary>
		/// A null cell gives an empty style. Otherwise the cell's own style is copied first, then
		/// the column cell style, the row style, the band row style and the layout default are
		/// merged in that order. Each step is skipped when its owner is missing or has no style.
		/// The result is returned as object, so callers cast it.
		/// </summary>
		public object Resolve(UltraGridCell cell)
		{
			GridItemStyle result = new GridItemStyle();
			if (cell == null) return result;
			if (cell.HasStyle) result.CopyFrom(cell.Style);
			UltraGridColumn col = cell.Column;
			if (col != null && col.HasCellStyle) result.MergeWith(col.CellStyle);
			UltraGridRow row = cell.Row;
			if (row != null && row.HasStyle) result.MergeWith(row.Style);
			UltraGridBand band = row == null ? null : row.Band;
			if (band != null && band.HasRowStyle) result.MergeWith(band.RowStyle);
			if (band != null && band.Layout != null && band.Layout.HasRowStyleDefault) result.MergeWith(band.Layout.RowStyleDefault);
			return result;
		}
	}

	/// <summary>One exported column: its grid column, the styles and texts of its header and footer, and the widths seen.</summary>
	internal class ColumnDesc
	{
		private readonly StyleResolver resolver;
		private readonly UltraGridColumn column;

		/// <summary>
		/// MaxWidth starts at 0. Width and Region are filled in later by callers.
		/// </summary>
		public ColumnDesc(StyleResolver resolver, UltraGridColumn column)
		{
			this.resolver = resolver;
			this.column = column;
			this.MaxWidth = 0;
		}

		public StyleResolver Resolver { get { return resolver; } }
		public UltraGridColumn Key { get { return column; } }
		public int Index { get { return column.Index; } }
		public bool Hidden { get { return column.Hidden; } }
		public bool IsGroupBy { get { return column.IsGroupByColumn; } }
		/// <summary>
		/// Falls back to the column key, then to an empty string.
		/// </summary>
		public string HeaderText { get { return column.HeaderText ?? column.Key ?? string.Empty; } }
		public string FooterText { get { return column.FooterText ?? string.Empty; } }
		public CellMultiline MultiLine { get { return column.CellMultiline; } }
		public Case Case { get { return column.Case; } }
		public bool HasEditor { get { return !string.IsNullOrEmpty(column.EditorControlID); } }
		public bool AllowMerge { get { return column.MergeCells; } }
		public ValueList ValueList { get { return column.HasValueList ? column.ValueList : null; } }
		public Type DataType { get { return column.ResolvedType; } }
		public bool IsTextType { get { return DataType == typeof(string); } }
		public VerticalRegion Region { get; set; }
		public int MaxWidth { get; set; }
		public int Width { get; set; }

		/// <summary>
		/// Each get builds a new GridItemStyle, from the header's own style, then the band header
		/// style, then the layout default. Changes to the returned object are not kept. A footer
		/// has no style of its own, only the band and layout footer styles.
		/// </summary>
		public GridItemStyle HeaderStyle { get { return Merge(column.Header.HasStyle ? column.Header.Style : null, true); } }
		public GridItemStyle FooterStyle { get { return Merge(null, false); } }

		private GridItemStyle Merge(GridItemStyle own, bool header)
		{
			GridItemStyle s = new GridItemStyle();
			if (own != null) s.CopyFrom(own);
			UltraGridBand band = column.Band;
			if (band != null)
			{
				if (header && band.HasHeaderStyle) s.MergeWith(band.HeaderStyle);
				if (!header && band.HasFooterStyle) s.MergeWith(band.FooterStyle);
				UltraGridLayout lo = band.Layout;
				if (lo != null)
				{
					if (header && lo.HasHeaderStyleDefault) s.MergeWith(lo.HeaderStyleDefault);
					if (!header && lo.HasFooterStyleDefault) s.MergeWith(lo.FooterStyleDefault);
				}
			}
			return s;
		}

		/// <summary>Converts a value to the column's data type (the text when it does not convert).</summary>
		public object ConvertToType(object value, string text)
		{
			// Null stays null, and a value already of the column type is returned unchanged. A
			// string goes through the type's TypeConverter in the current culture, and anything
			// else through Convert.ChangeType. Any exception returns text: for an int column, "12"
			// gives 12 and "abc" gives "abc".
			if (value == null) return null;
			Type t = DataType;
			if (t.IsInstanceOfType(value)) return value;
			try
			{
				TypeConverter conv = TypeDescriptor.GetConverter(t);
				if (value is string && conv.CanConvertFrom(typeof(string)))
					return conv.ConvertFromString(null, CultureInfo.CurrentCulture, (string)value);
				return Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
				return text;
			}
		}
	}

	/// <summary>The exported columns of a band, and the one at the cursor.</summary>
	internal interface IDescribeColumnSet
	{
		int Count { get; }
		ExportCursor Cursor { get; set; }
		ColumnDesc CurrentColumn { get; }
	}

	internal interface IExportCellFactory
	{
		ExportCell CreateExportCell(ColumnDesc description);
	}

	/// <summary>Writes the grid into the worksheet: the header row, each row (indented by band), and the footer row.</summary>
	internal class ExcelExporterImpl : IDescribeColumnSet, IExportCellFactory
	{
		private readonly UltraGridExporterHelper helper;
		private readonly UltraWebGrid grid;
		private readonly FireExportEvent[] events;
		private readonly StyleResolver resolver = new StyleResolver();
		/// <summary>
		/// Each band's visible columns are built once, on its first use, and kept. A later change
		/// to Hidden is not seen during the same export.
		/// </summary>
		private readonly Dictionary<UltraGridBand, List<ColumnDesc>> bandColumns = new Dictionary<UltraGridBand, List<ColumnDesc>>();
		private List<ColumnDesc> columns = new List<ColumnDesc>();
		private ExportCursor cursor;
		private ExportHeader header;
		private ExportRow rowExporter;
		private ExportFooter footer;
		private UltraGridLayout layout;
		private UltraGridBand currentBand;
		private UltraGridRow lastParent;

		internal ExcelExporterImpl(UltraGridExporterHelper helper, UltraWebGrid grid, FireExportEvent[] events, int startRow, int startColumn)
		{
			this.helper = helper;
			this.grid = grid;
			this.events = events;
			this.cursor = new ExportCursor(startRow, startColumn);
		}

		public int Count { get { return columns.Count; } }
		public ExportCursor Cursor { get { return cursor; } set { cursor = value; } }

		/// <summary>
		/// The index is the cursor's distance from the indent, clamped into range. With 3 columns
		/// and indent 2, cursor column 7 gives 5, clamped to 2, and column 1 gives -1, clamped to
		/// 0. An empty set gives null.
		/// </summary>
		public ColumnDesc CurrentColumn
		{
			get
			{
				if (columns.Count == 0) return null;
				int i = cursor.Column - cursor.Indent;
				return columns[Math.Max(0, Math.Min(columns.Count - 1, i))];
			}
		}

		/// <summary>
		/// The cell belongs to the workbook of the current worksheet.
		/// </summary>
		public ExportCell CreateExportCell(ColumnDesc description)
		{
			return new ExportCell(helper.CurrentWorksheet.Workbook, events, description);
		}

		/// <summary>
		/// A null band gets an empty column list that is not cached. The outline level becomes the
		/// band index, or 0 for a null band or a negative index, so band 1 rows start one column
		/// right of band 0. Changing the level moves the cursor column to the new indent.
		/// </summary>
		private void UseBand(UltraGridBand band)
		{
			currentBand = band;
			List<ColumnDesc> list;
			if (band == null)
				list = new List<ColumnDesc>();
			else if (!bandColumns.TryGetValue(band, out list))
			{
				list = new List<ColumnDesc>();
				foreach (UltraGridColumn c in band.Columns)
					if (!c.Hidden)
						list.Add(new ColumnDesc(resolver, c));
				bandColumns[band] = list;
			}
			columns = list;
			cursor.OutlineLevel = band == null || band.Index < 0 ? 0 : band.Index;
		}

		/// <summary>
		/// Must run before ProcessGridRow, which needs layout, header and rowExporter. The
		/// BeginExport event fires before the writers are made. The row writer shares this cursor
		/// object. The starting band is the rows' band, else the layout's first band, else null. A
		/// header row is written unless column headers are set to No.
		/// </summary>
		internal void BeginExport(UltraGridLayout exportLayout, RowsCollection rows)
		{
			layout = exportLayout;
			events[(int)ExportCallback.BeginExport](new BeginExportEventArgs(helper, exportLayout, rows));
			header = new ExportHeader(this, events, this);
			rowExporter = new ExportRow(events, header, this);
			footer = new ExportFooter(this, events, this);
			rowExporter.Cursor = cursor;
			UltraGridBand band = rows != null && rows.Band != null ? rows.Band : (exportLayout.Bands.Count > 0 ? exportLayout.Bands[0] : null);
			UseBand(band);
			if (band != null && exportLayout.ColHeadersVisibleDefault != ShowMarginInfo.No)
				header.ProcessRows(helper, null, band);
		}

		/// <summary>
		/// The skip and terminate flags are copied back before SkipRow is checked, so they take
		/// effect even for a skipped row. A skipped row also leaves lastParent unchanged.
		/// </summary>
		internal void ProcessGridRow(UltraGridRow row, ProcessRowParams processRowParams)
		{
			ExcelExportInitializeRowEventArgs init = new ExcelExportInitializeRowEventArgs(helper, row);
			events[(int)ExportCallback.InitializeRow](init);
			processRowParams.SkipDescendants = init.SkipDescendants;
			processRowParams.SkipSiblings = init.SkipSiblings;
			processRowParams.TerminateExport = init.TerminateExport;
			if (init.SkipRow)
				return;
			UltraGridBand band = row.Band;
			// Group-by rows never switch bands. A header is repeated only on a band switch when
			// the row has a parent that differs from the previous row's. For example, parent P's
			// first child in band 1 gets a header, the next child in the same band does not, and
			// the next top-level row switches back without one.
			if (!(row is GroupByRow) && band != currentBand)
			{
				UseBand(band);
				if (row.ParentRow != null && row.ParentRow != lastParent && layout.ColHeadersVisibleDefault != ShowMarginInfo.No)
					header.ProcessRows(helper, row, band);
			}
			lastParent = row.ParentRow;
			// Set again for every row, because the Cursor property of this class can be replaced
			// between rows.
			rowExporter.Cursor = cursor;
			rowExporter.ExportRowCells(helper, layout, row);
		}

		internal void EndExport(bool cancelled)
		{
			// Footers need an explicit Yes, while headers show unless set to No. Footers are
			// written with the first band, and never after a cancel or when BeginExport never ran.
			if (!cancelled && layout != null && layout.Bands.Count > 0 && layout.ColFootersVisibleDefault == ShowMarginInfo.Yes)
			{
				UseBand(layout.Bands[0]);
				footer.ProcessRows(helper, null, layout.Bands[0]);
			}
			// Every cached column's Region is flushed, even after a cancel, and before the
			// EndExport event fires.
			foreach (List<ColumnDesc> list in bandColumns.Values)
				foreach (ColumnDesc d in list)
					if (d.Region != null)
						d.Region.Flush();
			events[(int)ExportCallback.EndExport](new EndExportEventArgs(helper, cancelled));
		}
	}
}
