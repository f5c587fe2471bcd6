// Writes an in-memory workbook to a file with NPOI: HSSF for the Excel 97-2003 format, XSSF for Excel 2007.
namespace Infragistics.Documents.Excel
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using NPOI.SS.UserModel;
	using NPOI.SS.Util;

	/// <summary>
	/// Workbook.Save and BIFF8Writer call Write, which copies each worksheet's columns, rows,
	/// cells, outline groups and merged regions into a new NPOI workbook, then marks the active
	/// sheet and writes the whole book to the stream.
	/// </summary>
	internal static class NpoiWriter
	{
		internal static void Write(Workbook workbook, Stream stream, bool xlsx)
		{
			IWorkbook book = xlsx ? (IWorkbook)new NPOI.XSSF.UserModel.XSSFWorkbook() : new NPOI.HSSF.UserModel.HSSFWorkbook();
			// Shared by all sheets, so cells whose formats have equal settings and the same date
			// flag reuse one NPOI style instead of each getting its own.
			Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
			foreach (Worksheet ws in workbook.Worksheets)
			{
				ISheet sheet = book.CreateSheet(ws.Name);
				foreach (WorksheetColumn c in ws.Columns.Defined)
				{
					// Widths are in 1/256 of a character and capped at 255 characters; a width of
					// -1 keeps the default.
					if (c.Width >= 0) sheet.SetColumnWidth(c.Index, Math.Min(c.Width, 255 * 256));
					if (c.Hidden) sheet.SetColumnHidden(c.Index, true);
				}
				foreach (WorksheetRow r in ws.Rows)
				{
					IRow row = sheet.CreateRow(r.Index);
					// Heights are in twips and are clamped so the cast to short cannot overflow.
					if (r.Height >= 0) row.Height = (short)Math.Min(r.Height, short.MaxValue);
					if (r.Hidden) row.ZeroHeight = true;
					foreach (WorksheetCell wc in r.Cells)
					{
						ICell cell = row.CreateCell(wc.ColumnIndex);
						SetValue(cell, wc.Value);
						bool isDate = wc.Value is DateTime;
						// A DateTime cell gets a style even without a format, so it shows as a
						// date rather than as a day number.
						if (wc.HasCellFormat || isDate)
							cell.CellStyle = GetStyle(book, styles, (WorksheetCellFormat)wc.CellFormat, isDate);
					}
				}
				// Each pass i groups every run of consecutive rows whose OutlineLevel exceeds i,
				// so repeated calls nest deeper levels; rows 2 to 4 at level 1 with row 3 at level
				// 2 give GroupRow(2,4) on pass 0 and GroupRow(3,3) on pass 1.
				for (int i = 0; i < 8; i++)
				{
					// Outline levels: group consecutive rows at or above each level.
					int start = -1, last = -1;
					foreach (WorksheetRow r in ws.Rows)
					{
						// Rows arrive in ascending index order, so a gap such as rows 2 and 5
						// closes the run at row 2, and row 5 opens a new run when its level
						// qualifies.
						if (r.OutlineLevel > i && (start < 0 || r.Index == last + 1)) { if (start < 0) start = r.Index; last = r.Index; }
						else if (start >= 0) { sheet.GroupRow(start, last); start = r.OutlineLevel > i ? r.Index : -1; last = start; }
					}
					// Closes a run still open after the last row.
					if (start >= 0) sheet.GroupRow(start, last);
				}
				// CellRangeAddress takes first row, last row, first column, last column, an order
				// unlike that of the region collection's Add.
				foreach (WorksheetMergedCellsRegion m in ws.MergedCellsRegions)
					sheet.AddMergedRegion(new CellRangeAddress(m.FirstRow, m.LastRow, m.FirstColumn, m.LastColumn));
			}
			// A workbook with no worksheets still gets one, so the written file holds a sheet.
			if (book.NumberOfSheets == 0)
				book.CreateSheet("Sheet1");
			if (workbook.ActiveWorksheet != null)
			{
				int active = book.GetSheetIndex(workbook.ActiveWorksheet.Name);
				// The sheet is matched by name; a name not found gives -1 and the default
				// selection is kept.
				if (active >= 0) { book.SetActiveSheet(active); book.SetSelectedTab(active); }
			}
			book.Write(stream, true);
		}

		/// <summary>
		/// Null leaves the cell blank; text-like values are written as strings, enums by name, a
		/// TimeSpan as days (six hours is 0.25) and every other number as a double.
		/// </summary>
		private static void SetValue(ICell cell, object v)
		{
			if (v == null) return;
			if (v is string || v is char || v is Guid || v is System.Text.StringBuilder) cell.SetCellValue(v.ToString());
			else if (v is bool) cell.SetCellValue((bool)v);
			else if (v is DateTime) cell.SetCellValue((DateTime)v);
			else if (v is TimeSpan) cell.SetCellValue(((TimeSpan)v).TotalDays);
			else if (v is Enum) cell.SetCellValue(v.ToString());
			else cell.SetCellValue(Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture));
		}

		private static ICellStyle GetStyle(IWorkbook book, Dictionary<string, ICellStyle> cache, WorksheetCellFormat f, bool isDate)
		{
			// The date flag is part of the key because a date cell without a format string gets a
			// date format that the same format on a non-date cell does not.
			string key = f.Signature + "|" + isDate;
			ICellStyle s;
			if (cache.TryGetValue(key, out s)) return s;
			s = book.CreateCellStyle();
			string fmt = f.FormatString;
			if (string.IsNullOrEmpty(fmt) && isDate) fmt = "yyyy-mm-dd hh:mm";
			if (!string.IsNullOrEmpty(fmt)) s.DataFormat = book.CreateDataFormat().GetFormat(fmt);
			s.Alignment = Map(f.Alignment);
			// Default and Bottom both become Bottom.
			s.VerticalAlignment = f.VerticalAlignment == VerticalCellAlignment.Top ? VerticalAlignment.Top : f.VerticalAlignment == VerticalCellAlignment.Center ? VerticalAlignment.Center : f.VerticalAlignment == VerticalCellAlignment.Justify ? VerticalAlignment.Justify : VerticalAlignment.Bottom;
			s.WrapText = f.WrapText == ExcelDefaultableBoolean.True;
			s.BorderLeft = Map(f.LeftBorderStyle); s.BorderRight = Map(f.RightBorderStyle);
			s.BorderTop = Map(f.TopBorderStyle); s.BorderBottom = Map(f.BottomBorderStyle);
			// Unset or fully transparent border colors become black.
			s.LeftBorderColor = ColorIndex(book, f.LeftBorderColor, NPOI.HSSF.Util.HSSFColor.Black.Index);
			s.RightBorderColor = ColorIndex(book, f.RightBorderColor, NPOI.HSSF.Util.HSSFColor.Black.Index);
			s.TopBorderColor = ColorIndex(book, f.TopBorderColor, NPOI.HSSF.Util.HSSFColor.Black.Index);
			s.BottomBorderColor = ColorIndex(book, f.BottomBorderColor, NPOI.HSSF.Util.HSSFColor.Black.Index);
			// Only a solid fill with a color is written; any other pattern leaves the cell
			// unfilled.
			if (f.FillPattern == FillPatternStyle.Solid && !f.FillPatternForegroundColor.IsEmpty)
			{
				s.FillForegroundColor = ColorIndex(book, f.FillPatternForegroundColor, NPOI.HSSF.Util.HSSFColor.White.Index);
				s.FillPattern = FillPattern.SolidForeground;
			}
			IWorkbookFont wf = f.Font;
			IFont font = book.CreateFont();
			if (!string.IsNullOrEmpty(wf.Name)) font.FontName = wf.Name;
			if (wf.Height > 0) font.FontHeight = wf.Height;
			if (!wf.Color.IsEmpty) font.Color = ColorIndex(book, wf.Color, NPOI.HSSF.Util.HSSFColor.Black.Index);
			font.IsBold = wf.Bold == ExcelDefaultableBoolean.True;
			font.IsItalic = wf.Italic == ExcelDefaultableBoolean.True;
			font.IsStrikeout = wf.Strikeout == ExcelDefaultableBoolean.True;
			if (wf.UnderlineStyle == FontUnderlineStyle.Single) font.Underline = FontUnderlineType.Single;
			else if (wf.UnderlineStyle == FontUnderlineStyle.Double) font.Underline = FontUnderlineType.Double;
			s.SetFont(font);
			cache[key] = s;
			return s;
		}

		private static HorizontalAlignment Map(HorizontalCellAlignment a)
		{
			switch (a)
			{
				case HorizontalCellAlignment.Left: return HorizontalAlignment.Left;
				case HorizontalCellAlignment.Center: return HorizontalAlignment.Center;
				case HorizontalCellAlignment.Right: return HorizontalAlignment.Right;
				case HorizontalCellAlignment.Fill: return HorizontalAlignment.Fill;
				case HorizontalCellAlignment.Justify: return HorizontalAlignment.Justify;
			}
			// Default and General both end here as General.
			return HorizontalAlignment.General;
		}

		private static BorderStyle Map(CellBorderLineStyle b)
		{
			switch (b)
			{
				case CellBorderLineStyle.Thin: return BorderStyle.Thin;
				case CellBorderLineStyle.Medium: return BorderStyle.Medium;
				case CellBorderLineStyle.Dashed: return BorderStyle.Dashed;
				case CellBorderLineStyle.Dotted: return BorderStyle.Dotted;
				case CellBorderLineStyle.Thick: return BorderStyle.Thick;
				case CellBorderLineStyle.Double: return BorderStyle.Double;
				case CellBorderLineStyle.Hair: return BorderStyle.Hair;
				case CellBorderLineStyle.MediumDashed: return BorderStyle.MediumDashed;
			}
			// Default and None both end here as None.
			return BorderStyle.None;
		}

		/// <summary>The palette index nearest to the color (the default when no color is set).</summary>
		private static short ColorIndex(IWorkbook book, Color c, short def)
		{
			// For .xls the workbook's own palette picks the nearest color; otherwise the standard
			// indexed colors are scanned for the smallest squared RGB distance, so (250,0,0) lies
			// 25 from (255,0,0).
			if (c.IsEmpty || c.A == 0) return def;
			NPOI.HSSF.UserModel.HSSFWorkbook hssf = book as NPOI.HSSF.UserModel.HSSFWorkbook;
			if (hssf != null)
			{
				NPOI.HSSF.Util.HSSFColor found = hssf.GetCustomPalette().FindSimilarColor(c.R, c.G, c.B);
				return found == null ? def : found.Indexed;
			}
			short best = def;
			int bestDist = int.MaxValue;
			foreach (KeyValuePair<int, NPOI.HSSF.Util.HSSFColor> e in NPOI.HSSF.Util.HSSFColor.GetIndexHash())
			{
				byte[] rgb = e.Value.RGB;
				int d = (rgb[0] - c.R) * (rgb[0] - c.R) + (rgb[1] - c.G) * (rgb[1] - c.G) + (rgb[2] - c.B) * (rgb[2] - c.B);
				// The comparison is strict, so on a tie the first color found is kept.
				if (d < bestDist) { bestDist = d; best = (short)e.Key; }
			}
			return best;
		}
	}
}
