// Stands in for the Infragistics.Documents.Excel workbook model that the grid exporters write into:
// workbooks, worksheets, rows, columns, cells, merged regions, cell formats and fonts, kept in memory and
// written out through NPOI (BIFF8 .xls with BIFF8Writer, or .xlsx when the workbook's format is Excel 2007).
namespace Infragistics.Documents.Excel
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;

	/// <summary>
	/// Default marks a setting as unset: the SetFormatting methods skip it, and NpoiWriter treats
	/// it like General, None, Bottom or off.
	/// </summary>
	public enum WorkbookFormat { Excel97To2003, Excel2007, Excel2007MacroEnabled }
	public enum ExcelDefaultableBoolean { Default, True, False }
	public enum CellBorderLineStyle { Default, None, Thin, Medium, Dashed, Dotted, Thick, Double, Hair, MediumDashed }
	public enum FillPatternStyle { Default, None, Solid }
	public enum HorizontalCellAlignment { Default, General, Left, Center, Right, Fill, Justify }
	public enum VerticalCellAlignment { Default, Top, Center, Bottom, Justify }
	public enum FontUnderlineStyle { Default, None, Single, Double }

	/// <summary>
	/// Holds the worksheets and the output format; Save hands the whole model to NpoiWriter, which
	/// writes .xls or .xlsx according to CurrentFormat.
	/// </summary>
	public class Workbook
	{
		private readonly WorksheetCollection worksheets;
		/// <summary>
		/// Stays null until assigned, and the ActiveWorksheet getter then falls back.
		/// </summary>
		private Worksheet activeWorksheet;
		private WorkbookFormat currentFormat;

		/// <summary>
		/// Without an argument the workbook starts in the Excel 97-2003 format.
		/// </summary>
		public Workbook() : this(WorkbookFormat.Excel97To2003) { }

		public Workbook(WorkbookFormat format)
		{
			this.currentFormat = format;
			// The collection keeps this workbook so every sheet it creates knows its owner.
			this.worksheets = new WorksheetCollection(this);
		}

		public WorksheetCollection Worksheets { get { return worksheets; } }

		/// <summary>The selected worksheet (the first one added until another is chosen).</summary>
		public Worksheet ActiveWorksheet
		{
			// Falls back to the first worksheet, or to null when there is none; assigning null
			// brings the fallback back.
			get { return activeWorksheet ?? (worksheets.Count > 0 ? worksheets[0] : null); }
			set { activeWorksheet = value; }
		}

		public WorkbookFormat CurrentFormat { get { return currentFormat; } }

		/// <summary>
		/// Changes only which path Save takes, not the content; any format but Excel97To2003, the
		/// macro-enabled one included, is written as .xlsx.
		/// </summary>
		public void SetCurrentFormat(WorkbookFormat format) { currentFormat = format; }

		/// <summary>
		/// The returned format is attached to no cell; it takes effect only when copied in through
		/// a cell's CellFormat.SetFormatting.
		/// </summary>
		public IWorksheetCellFormat CreateNewWorksheetCellFormat() { return new WorksheetCellFormat(); }

		/// <summary>
		/// Likewise attached to nothing; it takes effect when copied in with SetFontFormatting on a
		/// format's Font.
		/// </summary>
		public IWorkbookFont CreateNewWorkbookFont() { return new WorkbookFont(); }

		/// <summary>Writes the workbook in its current format.</summary>
		public void Save(Stream stream) { NpoiWriter.Write(this, stream, currentFormat != WorkbookFormat.Excel97To2003); }

		public void Save(string fileName)
		{
			// File.Create replaces an existing file, and the using block closes it even when
			// writing throws.
			using (FileStream fs = File.Create(fileName))
				Save(fs);
		}
	}

	/// <summary>
	/// Keeps worksheets in the order they were added, with names unique regardless of case.
	/// </summary>
	public class WorksheetCollection : IEnumerable<Worksheet>
	{
		private readonly List<Worksheet> list = new List<Worksheet>();
		private readonly Workbook workbook;

		internal WorksheetCollection(Workbook workbook) { this.workbook = workbook; }

		public int Count { get { return list.Count; } }
		/// <summary>
		/// A position outside the list throws, unlike the row and cell indexers, which create
		/// entries.
		/// </summary>
		public Worksheet this[int index] { get { return list[index]; } }

		public Worksheet this[string name]
		{
			get
			{
				// A linear search ignoring case, so "data" finds a sheet named "Data"; null when
				// nothing matches.
				foreach (Worksheet w in list)
					if (string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase)) return w;
				return null;
			}
		}

		public Worksheet Add(string name)
		{
			// A null or empty name becomes "Sheet" plus the next position, so with two sheets it
			// is "Sheet3"; if a sheet already has that name, the duplicate check below throws.
			if (string.IsNullOrEmpty(name))
				name = "Sheet" + (list.Count + 1);
			if (this[name] != null)
				throw new ArgumentException("A worksheet named '" + name + "' already exists.", "name");
			Worksheet w = new Worksheet(workbook, name);
			list.Add(w);
			return w;
		}

		/// <summary>
		/// Does nothing when the worksheet is not in the list.
		/// </summary>
		public void Remove(Worksheet worksheet) { list.Remove(worksheet); }
		public IEnumerator<Worksheet> GetEnumerator() { return list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
	}

	public class Worksheet
	{
		private readonly Workbook workbook;
		private readonly WorksheetRowCollection rows;
		private readonly WorksheetColumnCollection columns;
		private readonly WorksheetMergedCellsRegionCollection merged;

		internal Worksheet(Workbook workbook, string name)
		{
			this.workbook = workbook;
			this.Name = name;
			this.rows = new WorksheetRowCollection(this);
			this.columns = new WorksheetColumnCollection(this);
			this.merged = new WorksheetMergedCellsRegionCollection(this);
		}

		/// <summary>
		/// Renaming through this setter is not checked against the other sheets; only Add checks
		/// names.
		/// </summary>
		public string Name { get; set; }
		public Workbook Workbook { get { return workbook; } }
		public WorksheetRowCollection Rows { get { return rows; } }
		public WorksheetColumnCollection Columns { get { return columns; } }
		public WorksheetMergedCellsRegionCollection MergedCellsRegions { get { return merged; } }
	}

	public class WorksheetRowCollection : IEnumerable<WorksheetRow>
	{
		/// <summary>
		/// Sorted by index so rows enumerate in ascending order, which NpoiWriter's outline
		/// grouping relies on to detect consecutive rows.
		/// </summary>
		private readonly SortedDictionary<int, WorksheetRow> rows = new SortedDictionary<int, WorksheetRow>();
		private readonly Worksheet worksheet;

		internal WorksheetRowCollection(Worksheet worksheet) { this.worksheet = worksheet; }

		/// <summary>The row at the index (made on first use).</summary>
		public WorksheetRow this[int index]
		{
			get
			{
				// Reading any valid index creates the row, so even a lookup adds a row that will
				// be written out; indexes run from 0 to 1048575.
				if (index < 0 || index > 1048575) throw new ArgumentOutOfRangeException("index");
				WorksheetRow r;
				// TryGetValue before storing keeps one row object per index for the life of the
				// sheet.
				if (!rows.TryGetValue(index, out r))
					rows[index] = r = new WorksheetRow(worksheet, index);
				return r;
			}
		}

		public IEnumerator<WorksheetRow> GetEnumerator() { return rows.Values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class WorksheetRow
	{
		private readonly Worksheet worksheet;
		private readonly int index;
		private readonly WorksheetCellCollection cells;

		internal WorksheetRow(Worksheet worksheet, int index)
		{
			this.worksheet = worksheet;
			this.index = index;
			this.cells = new WorksheetCellCollection(this);
			// -1 means the default height; Expanded starts true.
			this.Height = -1;
			this.Expanded = true;
		}

		public int Index { get { return index; } }
		public Worksheet Worksheet { get { return worksheet; } }
		public WorksheetCellCollection Cells { get { return cells; } }

		/// <summary>Height in twips (1/20 point); -1 for the default height.</summary>
		public int Height { get; set; }
		public bool Expanded { get; set; }
		/// <summary>
		/// 0 means ungrouped; NpoiWriter builds its outline groups from this level.
		/// </summary>
		public int OutlineLevel { get; set; }
		public bool Hidden { get; set; }
	}

	public class WorksheetCellCollection : IEnumerable<WorksheetCell>
	{
		/// <summary>
		/// Same scheme as the rows: sorted by column index, with cells created on first access.
		/// </summary>
		private readonly SortedDictionary<int, WorksheetCell> cells = new SortedDictionary<int, WorksheetCell>();
		private readonly WorksheetRow row;

		internal WorksheetCellCollection(WorksheetRow row) { this.row = row; }

		public WorksheetCell this[int index]
		{
			get
			{
				// Column indexes run from 0 to 16383.
				if (index < 0 || index > 16383) throw new ArgumentOutOfRangeException("index");
				WorksheetCell c;
				if (!cells.TryGetValue(index, out c))
					cells[index] = c = new WorksheetCell(row, index);
				return c;
			}
		}

		public IEnumerator<WorksheetCell> GetEnumerator() { return cells.Values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class WorksheetCell
	{
		private readonly WorksheetRow row;
		private readonly int columnIndex;
		private object value;
		private WorksheetCellFormat format;

		internal WorksheetCell(WorksheetRow row, int columnIndex) { this.row = row; this.columnIndex = columnIndex; }

		public WorksheetRow Row { get { return row; } }
		public int RowIndex { get { return row.Index; } }
		public int ColumnIndex { get { return columnIndex; } }
		public Worksheet Worksheet { get { return row.Worksheet; } }

		public object Value
		{
			get { return value; }
			set
			{
				// An unsupported type throws NotSupportedException and the old value stays; a
				// DBNull is stored as null, so the cell is written blank.
				if (value != null && !(value is DBNull) && !IsCellTypeSupported(value.GetType()))
					throw new NotSupportedException("A cell cannot hold a value of type " + value.GetType() + ".");
				this.value = value is DBNull ? null : value;
			}
		}

		/// <summary>
		/// Reading CellFormat creates the format, which makes HasCellFormat true and so gives the
		/// cell a style when written, even if nothing was set on it.
		/// </summary>
		public IWorksheetCellFormat CellFormat { get { return format ?? (format = new WorksheetCellFormat()); } }

		/// <summary>
		/// Lets NpoiWriter skip styling cells whose format was never touched.
		/// </summary>
		internal bool HasCellFormat { get { return format != null; } }

		/// <summary>True for the value types a cell can hold (text, numbers, booleans, dates, times).</summary>
		public static bool IsCellTypeSupported(Type type)
		{
			// Called with value.GetType(), so a boxed nullable arrives as its underlying type; an
			// enum of any kind is accepted.
			if (type == null) return false;
			if (type.IsEnum) return true;
			switch (Type.GetTypeCode(type))
			{
				// Decimal and the 64-bit integers are accepted too, and NpoiWriter converts them
				// to double.
				case TypeCode.Boolean: case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single:
				case TypeCode.Double: case TypeCode.Decimal: case TypeCode.DateTime: case TypeCode.String: case TypeCode.Char:
				case TypeCode.DBNull:
					return true;
			}
			// Guid and StringBuilder are written as text and TimeSpan as a number of days.
			return type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(System.Text.StringBuilder);
		}
	}

	public class WorksheetColumnCollection
	{
		/// <summary>
		/// Holds only columns reached through the indexer, sorted by index; like cells, column
		/// indexes run from 0 to 16383.
		/// </summary>
		private readonly SortedDictionary<int, WorksheetColumn> columns = new SortedDictionary<int, WorksheetColumn>();
		private readonly Worksheet worksheet;

		internal WorksheetColumnCollection(Worksheet worksheet) { this.worksheet = worksheet; }

		public WorksheetColumn this[int index]
		{
			get
			{
				if (index < 0 || index > 16383) throw new ArgumentOutOfRangeException("index");
				WorksheetColumn c;
				if (!columns.TryGetValue(index, out c))
					columns[index] = c = new WorksheetColumn(worksheet, index);
				return c;
			}
		}

		/// <summary>
		/// Only touched columns are listed, in index order, and NpoiWriter sets widths and hidden
		/// flags for these alone.
		/// </summary>
		internal IEnumerable<WorksheetColumn> Defined { get { return columns.Values; } }
	}

	public class WorksheetColumn
	{
		private readonly Worksheet worksheet;
		private readonly int index;

		internal WorksheetColumn(Worksheet worksheet, int index) { this.worksheet = worksheet; this.index = index; Width = -1; }

		public int Index { get { return index; } }
		public Worksheet Worksheet { get { return worksheet; } }

		/// <summary>Width in 1/256 of a character; -1 for the default width.</summary>
		public int Width { get; set; }
		public bool Hidden { get; set; }
	}

	public class WorksheetMergedCellsRegionCollection : IEnumerable<WorksheetMergedCellsRegion>
	{
		private readonly List<WorksheetMergedCellsRegion> list = new List<WorksheetMergedCellsRegion>();
		private readonly Worksheet worksheet;

		internal WorksheetMergedCellsRegionCollection(Worksheet worksheet) { this.worksheet = worksheet; }

		public int Count { get { return list.Count; } }

		public WorksheetMergedCellsRegion Add(int firstRow, int firstColumn, int lastRow, int lastColumn)
		{
			// Coordinates are stored as given, with arguments ordered first row, first column,
			// last row, last column.
			WorksheetMergedCellsRegion r = new WorksheetMergedCellsRegion(worksheet, firstRow, firstColumn, lastRow, lastColumn);
			list.Add(r);
			return r;
		}

		public IEnumerator<WorksheetMergedCellsRegion> GetEnumerator() { return list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>Cells merged into one; its value is the value of its top-left cell.</summary>
	public class WorksheetMergedCellsRegion
	{
		private readonly Worksheet worksheet;
		internal WorksheetMergedCellsRegion(Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
		{
			this.worksheet = worksheet;
			FirstRow = firstRow; FirstColumn = firstColumn; LastRow = lastRow; LastColumn = lastColumn;
		}
		public int FirstRow { get; private set; }
		public int FirstColumn { get; private set; }
		public int LastRow { get; private set; }
		public int LastColumn { get; private set; }
		public object Value
		{
			// Goes through the row and cell indexers, so reading Value also creates the top-left
			// row and cell when they are absent.
			get { return worksheet.Rows[FirstRow].Cells[FirstColumn].Value; }
			set { worksheet.Rows[FirstRow].Cells[FirstColumn].Value = value; }
		}
	}

	public interface IWorkbookFont
	{
		string Name { get; set; }
		/// <summary>Height in twips (1/20 point); -1 for the default.</summary>
		int Height { get; set; }
		Color Color { get; set; }
		ExcelDefaultableBoolean Bold { get; set; }
		ExcelDefaultableBoolean Italic { get; set; }
		ExcelDefaultableBoolean Strikeout { get; set; }
		FontUnderlineStyle UnderlineStyle { get; set; }
		void SetFontFormatting(IWorkbookFont source);
	}

	public interface IWorksheetCellFormat
	{
		IWorkbookFont Font { get; }
		string FormatString { get; set; }
		HorizontalCellAlignment Alignment { get; set; }
		VerticalCellAlignment VerticalAlignment { get; set; }
		ExcelDefaultableBoolean WrapText { get; set; }
		FillPatternStyle FillPattern { get; set; }
		Color FillPatternForegroundColor { get; set; }
		Color LeftBorderColor { get; set; }
		Color RightBorderColor { get; set; }
		Color TopBorderColor { get; set; }
		Color BottomBorderColor { get; set; }
		CellBorderLineStyle LeftBorderStyle { get; set; }
		CellBorderLineStyle RightBorderStyle { get; set; }
		CellBorderLineStyle TopBorderStyle { get; set; }
		CellBorderLineStyle BottomBorderStyle { get; set; }
		void SetFormatting(IWorksheetCellFormat source);
	}

	internal class WorkbookFont : IWorkbookFont
	{
		/// <summary>
		/// -1 marks the height unset, so the writer keeps the default font height.
		/// </summary>
		public WorkbookFont() { Height = -1; }
		public string Name { get; set; }
		public int Height { get; set; }
		public Color Color { get; set; }
		public ExcelDefaultableBoolean Bold { get; set; }
		public ExcelDefaultableBoolean Italic { get; set; }
		public ExcelDefaultableBoolean Strikeout { get; set; }
		public FontUnderlineStyle UnderlineStyle { get; set; }

		/// <summary>Takes every setting the source has set.</summary>
		public void SetFontFormatting(IWorkbookFont s)
		{
			if (s == null) return;
			// Only set values are copied: a non-empty name, a positive height, a non-empty color
			// and non-Default flags, so an unset source value never clears one already set here.
			if (!string.IsNullOrEmpty(s.Name)) Name = s.Name;
			if (s.Height > 0) Height = s.Height;
			if (!s.Color.IsEmpty) Color = s.Color;
			if (s.Bold != ExcelDefaultableBoolean.Default) Bold = s.Bold;
			if (s.Italic != ExcelDefaultableBoolean.Default) Italic = s.Italic;
			if (s.Strikeout != ExcelDefaultableBoolean.Default) Strikeout = s.Strikeout;
			if (s.UnderlineStyle != FontUnderlineStyle.Default) UnderlineStyle = s.UnderlineStyle;
		}
	}

	internal class WorksheetCellFormat : IWorksheetCellFormat
	{
		private readonly WorkbookFont font = new WorkbookFont();
		/// <summary>
		/// The font belongs to this format, so changes made through Font go straight into the
		/// format and its Signature.
		/// </summary>
		public IWorkbookFont Font { get { return font; } }
		public string FormatString { get; set; }
		public HorizontalCellAlignment Alignment { get; set; }
		public VerticalCellAlignment VerticalAlignment { get; set; }
		public ExcelDefaultableBoolean WrapText { get; set; }
		public FillPatternStyle FillPattern { get; set; }
		public Color FillPatternForegroundColor { get; set; }
		public Color LeftBorderColor { get; set; }
		public Color RightBorderColor { get; set; }
		public Color TopBorderColor { get; set; }
		public Color BottomBorderColor { get; set; }
		public CellBorderLineStyle LeftBorderStyle { get; set; }
		public CellBorderLineStyle RightBorderStyle { get; set; }
		public CellBorderLineStyle TopBorderStyle { get; set; }
		public CellBorderLineStyle BottomBorderStyle { get; set; }

		/// <summary>Takes every setting the source has set (including its font's).</summary>
		public void SetFormatting(IWorksheetCellFormat s)
		{
			// A null source and copying from itself are skipped; the font is merged first, then
			// each setting the source has set.
			if (s == null || s == this) return;
			font.SetFontFormatting(s.Font);
			// Unlike the other settings, an empty FormatString is copied, since only null is
			// skipped.
			if (s.FormatString != null) FormatString = s.FormatString;
			if (s.Alignment != HorizontalCellAlignment.Default) Alignment = s.Alignment;
			if (s.VerticalAlignment != VerticalCellAlignment.Default) VerticalAlignment = s.VerticalAlignment;
			if (s.WrapText != ExcelDefaultableBoolean.Default) WrapText = s.WrapText;
			if (s.FillPattern != FillPatternStyle.Default) FillPattern = s.FillPattern;
			if (!s.FillPatternForegroundColor.IsEmpty) FillPatternForegroundColor = s.FillPatternForegroundColor;
			if (!s.LeftBorderColor.IsEmpty) LeftBorderColor = s.LeftBorderColor;
			if (!s.RightBorderColor.IsEmpty) RightBorderColor = s.RightBorderColor;
			if (!s.TopBorderColor.IsEmpty) TopBorderColor = s.TopBorderColor;
			if (!s.BottomBorderColor.IsEmpty) BottomBorderColor = s.BottomBorderColor;
			if (s.LeftBorderStyle != CellBorderLineStyle.Default) LeftBorderStyle = s.LeftBorderStyle;
			if (s.RightBorderStyle != CellBorderLineStyle.Default) RightBorderStyle = s.RightBorderStyle;
			if (s.TopBorderStyle != CellBorderLineStyle.Default) TopBorderStyle = s.TopBorderStyle;
			if (s.BottomBorderStyle != CellBorderLineStyle.Default) BottomBorderStyle = s.BottomBorderStyle;
		}

		internal string Signature
		{
			get
			{
				// Every setting is joined with "|", so formats with equal settings give equal
				// strings and share one style in NpoiWriter's cache; colors go through ToArgb so
				// equal colors match however they were made.
				return string.Join("|", new object[] { font.Name, font.Height, font.Color.ToArgb(), font.Bold, font.Italic, font.Strikeout, font.UnderlineStyle,
					FormatString, Alignment, VerticalAlignment, WrapText, FillPattern, FillPatternForegroundColor.ToArgb(),
					LeftBorderColor.ToArgb(), RightBorderColor.ToArgb(), TopBorderColor.ToArgb(), BottomBorderColor.ToArgb(),
					LeftBorderStyle, RightBorderStyle, TopBorderStyle, BottomBorderStyle }.ToStringArray());
			}
		}
	}

	internal static class Extensions
	{
		internal static string[] ToStringArray(this object[] values)
		{
			string[] s = new string[values.Length];
			// Invariant culture keeps the strings the same on every machine, and a null gives the
			// same text as an empty string, so an unset name and an empty one match.
			for (int i = 0; i < values.Length; i++) s[i] = Convert.ToString(values[i], System.Globalization.CultureInfo.InvariantCulture);
			return s;
		}
	}

	/// <summary>Writes workbooks in the Excel 97-2003 (BIFF8) file format.</summary>
	public static class BIFF8Writer
	{
		public static void WriteWorkbookToStream(Workbook workbook, Stream stream)
		{
			if (workbook == null) throw new ArgumentNullException("workbook");
			// Always writes .xls, whatever the workbook's CurrentFormat.
			NpoiWriter.Write(workbook, stream, false);
		}

		public static void WriteWorkbookToFile(Workbook workbook, string fileName)
		{
			// Replaces an existing file, and the stream is closed even if writing throws.
			using (FileStream fs = File.Create(fileName))
				WriteWorkbookToStream(workbook, fs);
		}
	}
}
