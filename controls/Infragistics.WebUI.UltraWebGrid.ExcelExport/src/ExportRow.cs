/*
 * Writes one grid data row to the worksheet. ExportRowCells raises the row-exporting event and, if
 * allowed, prepares the worksheet row at its own cursor. It writes either a single caption cell
 * for a group-by row or one cell per shown cell, then raises the row-exported event and moves to
 * the next row. The cursor starts null and must be assigned before ExportRowCells runs; column
 * descriptions come from the header's CurrentColumn.
 */
#region Using directives
using System;

using Infragistics.Documents.Excel;

using Infragistics.WebUI.UltraWebGrid;

using TableNode    = System.UInt16;
using TableElement = System.Int16;
#endregion Using directives
namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Responsibility processes data rows
	/// </summary>
	internal class ExportRow
	{
		private FireExportEvent [ ] fireEvent;

		private ExportHeader   header;
		private ExportCursor   mCursor;
		private IExportCellFactory  cellFactory;

		public ExportRow( FireExportEvent [ ] pfnOnEventMethods, ExportHeader bandHeader,
						  IExportCellFactory factory )
		{
			this.fireEvent	 = pfnOnEventMethods;
			this.mCursor = null;
			this.cellFactory = factory;
			this.header = bandHeader;
		}

		public ExportCursor Cursor
		{
			get
			{
				return this.mCursor;
			}
			set
			{
				this.mCursor = value;
			}
		}

		
		public ExportHeader Header
		{
			get
			{
				return this.header;
			}
			set
			{
				this.header = value;
			}
		}

		/// <summary>
		/// Unlike ExportHeader's version, a row whose height is -1 keeps it; any other height is
		/// reset to 280.
		/// </summary>
		private void InitCollapsableRow( WorksheetRow wsRow, int hierarchyLevel )
		{
			if ( wsRow.Height != -1 )
				wsRow.Height = 280;
			if ( 0 != hierarchyLevel )
				wsRow.Expanded = false;
			else
				wsRow.Expanded = true;
			wsRow.OutlineLevel = hierarchyLevel;
		}

		/// <summary>
		/// Processes a single data row from the data set
		/// </summary>
		public bool ExportRowCells( UltraGridExporterHelper exportHelper, UltraGridLayout layout, UltraGridRow row )
		{
			bool bReturn = false;

			exportHelper.currentPos.X = this.mCursor.Column;
			exportHelper.currentPos.Y = this.mCursor.Row;

			// fire off the event
			RowExportingEventArgs args = new RowExportingEventArgs(exportHelper, row);
			bool bExport = this.fireEvent[ 3 ]( args );

			if( bExport )
			{
				this.InitCollapsableRow( exportHelper.CurrentWorksheet.Rows[ this.mCursor.Row ], this.mCursor.OutlineLevel );

				ExportCell cell;
				if ( row is GroupByRow ) 
				{
					GroupByRow groupByRow = row as GroupByRow;
					// The caption cell's description is built from the header's current resolver
					// and the group-by column; it uses that column's header style and takes one
					// column.
					ColumnDesc layoutHelper = new ColumnDesc( this.header.CurrentColumn.Resolver, groupByRow.Column );
					cell = cellFactory.CreateExportCell( layoutHelper );
					cell.Cursor = this.mCursor;
					cell.CellText = groupByRow.Text;
					cell.CellStyle = layoutHelper.HeaderStyle;
					cell.Export( exportHelper, groupByRow);
					this.mCursor.NextColumn( );
				}
				else
				{
					ExportCursor tempCursor = this.mCursor.Reposition( 0 );		
					// Data cells start at the indices the row handler left in args.
					tempCursor.SetCurrent( args.CurrentRowIndex, args.CurrentColumnIndex );

					int indexColumn = 0;
					int columnCount = row.Cells.Count;
					for ( ; indexColumn < columnCount; indexColumn ++ )
					{
						UltraGridCell rowItem = row.Cells[ indexColumn ];
						if( !rowItem.Column.Hidden )
						{
							if( ! ( rowItem.Column.IsGroupByColumn && layout.GroupByColumnsHiddenDefault != GroupByColumnsHidden.No ) )
							{
								cell = cellFactory.CreateExportCell( this.header.CurrentColumn );
								cell.Cursor = tempCursor;
                                cell.CellText = rowItem.GetText();
                                cell.CellStyle = null;
                                cell.Export( exportHelper, row );
								tempCursor.NextColumn( );
							}
							// The row cursor moves for every visible cell and tempCursor only for
							// cells written, so a skipped group-by column leaves no gap in the
							// output.
							this.mCursor.NextColumn( );
						}
					}
				}

				exportHelper.currentPos.X = this.mCursor.Column;
				exportHelper.currentPos.Y = this.mCursor.Row;

				RowExportedEventArgs handlerArgs = new RowExportedEventArgs(exportHelper, row);
				this.fireEvent[ 4 ]( handlerArgs );
				this.mCursor.CarriageReturn( );
			}
			return ! bReturn;
		}
	}
}
