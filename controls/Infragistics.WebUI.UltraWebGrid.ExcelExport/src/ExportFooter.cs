/*
 * Writes a band's footer (summary) row. ProcessRows raises the summary-row event at the shared
 * cursor and prepares that worksheet row. It then hands a separate write cursor to
 * ExportColumnCells, which writes one footer cell per column that has a worksheet column and
 * raises the summary-cell events around each cell. this.Cursor belongs to the column-set manager
 * and walks the column list, while tempCursor is where cells land. exportHelper.currentPos mirrors
 * tempCursor before each event, and a handler that moves it moves tempCursor too.
 */
using System;

using Infragistics.Documents.Excel;

using Infragistics.WebUI.UltraWebGrid;

using TableNode    = System.UInt16;
using TableElement = System.Int16;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Responsibility processes footer rows
	/// </summary>
	internal class ExportFooter : ExportHeader
	{
		public ExportFooter( IDescribeColumnSet exportManager, 
							 FireExportEvent[ ] pfnOnEventMethods, 
						     IExportCellFactory factory )
											: base( exportManager, pfnOnEventMethods, factory )
		{
		}

        /// <summary>
        /// Deprecated, use the ExportColumnCells( UltraGridExporterHelper, UltraGridRow, UltraGridBand, ExportCursor) method instead
        /// </summary>
        /// <param name="exportHelper"></param>
        /// <param name="row"></param>
        /// <param name="band"></param>
        [Obsolete( "Method replaced by ExportColumnCells( UltraGridExporterHelper, UltraGridRow, UltraGridBand, ExportCursor)" , false )]
        protected override void ExportColumnCells( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band )
        {
            this.ExportColumnCells( exportHelper, row, band, this.Cursor );
        }
		protected override void ExportColumnCells( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band, ExportCursor tempCursor )
		{
			exportHelper.currentPos.X = tempCursor.Column;
			exportHelper.currentPos.Y = tempCursor.Row;

			ExportCell cell;
			int indexColumn = 0;
			int columnCount = manager.Count;
			for ( ; indexColumn < columnCount; indexColumn ++ )
			{
				ColumnDesc layoutHelper = manager.CurrentColumn;
				// A hidden column gets no worksheet column, but the shared cursor advances for
				// every column, as in the header, so the next column is read.
				if ( ! layoutHelper.Hidden )
				{
					// Group-by columns get a worksheet column only when
					// GroupByColumnsHiddenDefault is No; otherwise the cell is skipped and
					// tempCursor stays put.
					if ( ! ( layoutHelper.IsGroupBy && band.Grid.DisplayLayout.GroupByColumnsHiddenDefault != GroupByColumnsHidden.No ) )
					{
						exportHelper.currentPos.X = tempCursor.Column;
						exportHelper.currentPos.Y = tempCursor.Row;
						SummaryCellExportingEventArgs summaryCellExporting = new SummaryCellExportingEventArgs( exportHelper, tempCursor.OutlineLevel );
						// Slot 13 receives the cell-exporting args. A false result leaves the cell
						// empty, but tempCursor still advances below, so later footers stay under
						// their columns.
						bool bExport = fireEvent[ 13 ]( summaryCellExporting );
						if ( tempCursor.Column != exportHelper.currentPos.X || tempCursor.Row != exportHelper.currentPos.Y )
							tempCursor.SetCurrent( exportHelper.currentPos.Y, exportHelper.currentPos.X );// restore sanity

						//export data cell
						if ( bExport )
						{
							bool mutWrap = false;
							cell = cellFactory.CreateExportCell( layoutHelper );
							cell.Context = ExportCell.CellContext.Footer;
							cell.Cursor = tempCursor;
							// With a row, the text comes from its parent collection's
							// GetFooterText for this column's index; with no row or no collection,
							// it comes from the column's FooterText.
							if ( null != row )
							{
								RowsCollection rows = row.ParentCollection;
								if( null != rows )
									cell.CellText = rows.GetFooterText( layoutHelper.Index );
								else
									cell.CellText = layoutHelper.FooterText; ;
							}
							else
								cell.CellText = layoutHelper.FooterText;

                            // LinifyText turns break tags into line feeds; for "A<br>B" it returns
                            // "A\nB", sets mutWrap and makes the worksheet row at least 560 high.
                            cell.CellText = LinifyText( cell.CellText, exportHelper, tempCursor.Row, ref mutWrap );
							cell.CellStyle = layoutHelper.FooterStyle;
							if ( mutWrap )
							{
								cell.CellFormat.WrapText = ExcelDefaultableBoolean.True;
								mutWrap = false;
							}
							cell.Export( exportHelper, null );

							SummaryCellExportedEventArgs summaryCellExported = new SummaryCellExportedEventArgs( exportHelper, this.Cursor.OutlineLevel );
							fireEvent[ 14 ]( summaryCellExported );
						}
						tempCursor.NextColumn( );
					}
				}
				this.Cursor.NextColumn( );
				exportHelper.currentPos.X = tempCursor.Column;
				exportHelper.currentPos.Y = tempCursor.Row;

			}
			// Only the shared cursor returns to the row start; tempCursor is left at the end of
			// the row.
			this.Cursor.CarriageReturn( );
		}
		
		/// <summary>
		/// Nothing is written and no cursor moves when the slot-5 handler returns false. On true,
		/// the row is initialized before its cells so LinifyText's height increases are not
		/// overwritten by InitCollapsableRow's reset to 280.
		/// </summary>
		public override void ProcessRows( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band )
		{
			exportHelper.currentPos.X = this.Cursor.Column;
			exportHelper.currentPos.Y = this.Cursor.Row;

			// fire off the event
			SummaryRowExportingEventArgs summaryRowExporting = new SummaryRowExportingEventArgs( exportHelper, band.Index );

			bool bExport = fireEvent[ 5 ]( summaryRowExporting );

			if ( bExport )
			{
				// start a new worksheet row and set its height
				this.InitCollapsableRow( exportHelper.CurrentWorksheet.Rows[ this.Cursor.Row ], this.Cursor.OutlineLevel );
				ExportCursor tempCursor = this.Cursor.Reposition( 0 );
				// Copies any position change a handler made through currentPos into the write
				// cursor.
				if ( tempCursor.Column != exportHelper.currentPos.X || tempCursor.Row != exportHelper.currentPos.Y )
					tempCursor.SetCurrent( exportHelper.currentPos.Y, exportHelper.currentPos.X );// restore sanity

				this.ExportColumnCells( exportHelper, row, band, tempCursor );

				// Leaves currentPos at the end of the written row for the slot-6 row-exported
				// handler.
				exportHelper.currentPos.X = tempCursor.Column;
				exportHelper.currentPos.Y = tempCursor.Row;

				SummaryRowExportedEventArgs handlerArgs = new SummaryRowExportedEventArgs( exportHelper, band.Index );
				fireEvent[ 6 ]( handlerArgs );
			}
		}
	}
}
