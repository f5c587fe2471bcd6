// Event arguments, delegates and enums of the grid's Excel exporter.
namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	using System;
	using System.ComponentModel;
	using Infragistics.Documents.Excel;
	using Infragistics.WebUI.UltraWebGrid;

	/// <summary>Calls one of the exporter's event methods; returns false when the handler cancelled.</summary>
	internal delegate bool FireExportEvent(EventArgs e);

	/// <summary>Positions of the exporter's event methods in its FireExportEvent array.</summary>
	internal enum ExportCallback
	{
		/// <summary>
		/// The members are cast to int and used as indexes into the exporter's FireExportEvent
		/// array, as in events[(int)ExportCallback.BeginExport]. The array must be filled in
		/// exactly this order, with at least 16 entries. Inserting a member shifts every later
		/// index.
		/// </summary>
		BeginExport, InitializeRow, InitializeColumn, RowExporting, RowExported, SummaryRowExporting, SummaryRowExported,
		HeaderRowExporting, HeaderRowExported, CellExporting, CellExported, HeaderCellExporting, HeaderCellExported,
		SummaryCellExporting, SummaryCellExported, EndExport
	}

	public enum ExportMode { Download, InBrowser, FromBrowser, Custom }

	/// <summary>
	/// Kept in UltraGridExporterHelper.coerceMode.
	/// </summary>
	public enum TypeCoercionMode { Default, ConvertText }

	public enum HeaderTypes { ColumnHeader, GroupByHeader, BandHeader }

	/// <summary>
	/// The type of StyleResolver.Context.
	/// </summary>
	public enum StyleContext { Rendering, Exporting }

	/// <summary>Marks a component that raises the grid export events.</summary>
	public interface IGenerateGridExportEvents
	{
	}

	/// <summary>Base of the export event arguments: the workbook, the worksheet and the current position in it.</summary>
	public class ExcelExportEventArgs : EventArgs
	{
		/// <summary>
		/// The arguments keep no snapshot. Every property reads the helper at the moment it is
		/// called.
		/// </summary>
		private readonly UltraGridExporterHelper helper;

		internal ExcelExportEventArgs(UltraGridExporterHelper exporterHelper) { this.helper = exporterHelper; }

		/// <summary>
		/// The worksheet is the workbook's active worksheet when there is one, so Workbook follows
		/// it too.
		/// </summary>
		public Workbook Workbook { get { return helper.CurrentWorksheet.Workbook; } }
		public Worksheet CurrentWorksheet { get { return helper.CurrentWorksheet; } }
		/// <summary>
		/// Row is Y and column is X of the helper's shared position. Because currentPos is a field,
		/// setting it changes that Point in place. Every later args object built on the same helper
		/// sees the new value.
		/// </summary>
		public int CurrentRowIndex { get { return helper.currentPos.Y; } set { helper.currentPos.Y = value; } }
		public int CurrentColumnIndex { get { return helper.currentPos.X; } set { helper.currentPos.X = value; } }
	}

	/// <summary>Export event arguments whose handler can cancel the step.</summary>
	public class ExcelExportCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Repeats the members of ExcelExportEventArgs because it derives from CancelEventArgs.
		/// Cancel starts as false.
		/// </summary>
		private readonly UltraGridExporterHelper helper;

		internal ExcelExportCancelEventArgs(UltraGridExporterHelper exporterHelper) { this.helper = exporterHelper; }

		public Workbook Workbook { get { return helper.CurrentWorksheet.Workbook; } }
		public Worksheet CurrentWorksheet { get { return helper.CurrentWorksheet; } }
		public int CurrentRowIndex { get { return helper.currentPos.Y; } set { helper.currentPos.Y = value; } }
		public int CurrentColumnIndex { get { return helper.currentPos.X; } set { helper.currentPos.X = value; } }
	}

	public class BeginExportEventArgs : ExcelExportEventArgs
	{
		/// <summary>
		/// Layout and rows are passed through from BeginExport unchanged.
		/// ExcelExporterImpl.BeginExport copes with null rows.
		/// </summary>
		internal BeginExportEventArgs(UltraGridExporterHelper helper, UltraGridLayout layout, RowsCollection rows) : base(helper) { Layout = layout; Rows = rows; }
		public UltraGridLayout Layout { get; private set; }
		public RowsCollection Rows { get; private set; }
	}

	public class ExcelExportInitializeRowEventArgs : ExcelExportEventArgs
	{
		/// <summary>
		/// All flags start false. ExcelExporterImpl.ProcessGridRow copies SkipDescendants,
		/// SkipSiblings and TerminateExport back even when SkipRow is set. SkipRow only stops this
		/// row from being written.
		/// </summary>
		internal ExcelExportInitializeRowEventArgs(UltraGridExporterHelper helper, UltraGridRow row) : base(helper) { Row = row; }
		public UltraGridRow Row { get; private set; }
		public bool SkipRow { get; set; }
		public bool SkipDescendants { get; set; }
		public bool SkipSiblings { get; set; }
		public bool TerminateExport { get; set; }
	}

	public class RowExportingEventArgs : ExcelExportCancelEventArgs
	{
		internal RowExportingEventArgs(UltraGridExporterHelper helper, UltraGridRow row) : base(helper) { GridRow = row; }
		public UltraGridRow GridRow { get; private set; }
	}

	public class RowExportedEventArgs : ExcelExportEventArgs
	{
		internal RowExportedEventArgs(UltraGridExporterHelper helper, UltraGridRow row) : base(helper) { GridRow = row; }
		public UltraGridRow GridRow { get; private set; }
	}

	public class SummaryRowExportingEventArgs : ExcelExportCancelEventArgs
	{
		/// <summary>
		/// The summary level is fixed when the arguments are built.
		/// </summary>
		internal SummaryRowExportingEventArgs(UltraGridExporterHelper helper, int summaryLevel) : base(helper) { SummaryLevel = summaryLevel; }
		public int SummaryLevel { get; private set; }
	}

	public class HeaderRowExportingEventArgs : ExcelExportCancelEventArgs
	{
		/// <summary>
		/// Band and GridRow give the place of the header row, and HeaderType tells whether it is a
		/// column, group-by or band header.
		/// </summary>
		internal HeaderRowExportingEventArgs(UltraGridExporterHelper helper, UltraGridBand band, UltraGridRow row, HeaderTypes headerType) : base(helper) { Band = band; GridRow = row; HeaderType = headerType; }
		public UltraGridBand Band { get; private set; }
		public UltraGridRow GridRow { get; private set; }
		public HeaderTypes HeaderType { get; private set; }
	}

	public class HeaderRowExportedEventArgs : ExcelExportEventArgs
	{
		internal HeaderRowExportedEventArgs(UltraGridExporterHelper helper, UltraGridBand band, UltraGridRow row, HeaderTypes headerType) : base(helper) { Band = band; GridRow = row; HeaderType = headerType; }
		public UltraGridBand Band { get; private set; }
		public UltraGridRow GridRow { get; private set; }
		public HeaderTypes HeaderType { get; private set; }
	}

	public class CellExportedEventArgs : ExcelExportEventArgs
	{
		/// <summary>
		/// The value is the one that was written to the cell, and it cannot be changed here.
		/// </summary>
		internal CellExportedEventArgs(UltraGridExporterHelper helper, UltraGridRow row, UltraGridColumn column, object value) : base(helper) { GridRow = row; GridColumn = column; Value = value; }
		public UltraGridRow GridRow { get; private set; }
		public UltraGridColumn GridColumn { get; private set; }
		public object Value { get; private set; }
	}

	/// <summary>Lets a handler choose the Excel number format of a column.</summary>
	public class InitializeColumnEventArgs : EventArgs
	{
		/// <summary>
		/// Only ExcelFormatString can be changed by a handler. FrameworkFormatString and Column are
		/// fixed when the arguments are built.
		/// </summary>
		internal InitializeColumnEventArgs(string frameworkFormatString, string excelFormatString, UltraGridColumn column)
		{
			FrameworkFormatString = frameworkFormatString;
			ExcelFormatString = excelFormatString;
			Column = column;
		}
		public string FrameworkFormatString { get; private set; }
		public string ExcelFormatString { get; set; }
		public UltraGridColumn Column { get; private set; }
	}

	/// <summary>
	/// ExportCursor raises this with the old and new indent whenever its OutlineLevel changes.
	/// </summary>
	internal delegate void IndentChangedEventHandler(object sender, IndentChangedEventArgs e);

	public delegate void BeginExportEventHandler(object sender, BeginExportEventArgs e);
	public delegate void InitializeRowEventHandler(object sender, ExcelExportInitializeRowEventArgs e);
	public delegate void InitializeColumnEventHandler(object sender, InitializeColumnEventArgs e);
	public delegate void RowExportingEventHandler(object sender, RowExportingEventArgs e);
	public delegate void RowExportedEventHandler(object sender, RowExportedEventArgs e);
	public delegate void SummaryRowExportingEventHandler(object sender, SummaryRowExportingEventArgs e);
	public delegate void SummaryRowExportedEventHandler(object sender, SummaryRowExportedEventArgs e);
	public delegate void HeaderRowExportingEventHandler(object sender, HeaderRowExportingEventArgs e);
	public delegate void HeaderRowExportedEventHandler(object sender, HeaderRowExportedEventArgs e);
	public delegate void CellExportingEventHandler(object sender, CellExportingEventArgs e);
	public delegate void CellExportedEventHandler(object sender, CellExportedEventArgs e);
	public delegate void HeaderCellExportingEventHandler(object sender, HeaderCellExportingEventArgs e);
	public delegate void HeaderCellExportedEventHandler(object sender, HeaderCellExportedEventArgs e);
	public delegate void SummaryCellExportingEventHandler(object sender, SummaryCellExportingEventArgs e);
	public delegate void SummaryCellExportedEventHandler(object sender, SummaryCellExportedEventArgs e);
	public delegate void EndExportEventHandler(object sender, EndExportEventArgs e);
	public delegate void NameValidatingEventHandler(object sender, NameValidatingEventArgs e);
}
