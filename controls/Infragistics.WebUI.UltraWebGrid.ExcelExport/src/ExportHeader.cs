/*
 * Writes a band's column header row and holds the pieces the footer row reuses. Cursor and
 * CurrentColumn forward to the column-set manager, so cursor moves here are seen by every user of
 * that manager. ProcessRows raises the header-row event, prepares the worksheet row and places a
 * write cursor at the handler's row and column indices. It then calls ExportColumnCells, which
 * writes each column's header text, possibly replaced by the cell handler. LinifyText and
 * ConvertBreaks turn HTML break tags into line feeds and raise the row height to fit.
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
	/// Responsibility processes header/footer/title rows (made for code reusability)
	/// </summary>
	internal class ExportHeader
	{
		/// <summary>
		/// Event raisers indexed by event kind; each takes event args and returns a bool that the
		/// exporting events use to allow or cancel. This class uses slots 7, 8, 11 and 12.
		/// </summary>
		protected FireExportEvent [ ] fireEvent;
		protected IExportCellFactory  cellFactory;

		/// <summary>
		/// Supplies the column count, the current column and the shared cursor.
		/// </summary>
		protected IDescribeColumnSet manager;

		public ExportHeader( IDescribeColumnSet exportManager, 
						   FireExportEvent[ ] pfnOnEventMethods, 
						   IExportCellFactory factory )
		{
			this.fireEvent	   = pfnOnEventMethods;
			this.cellFactory = factory;
			this.manager = exportManager;
		}

		/// <summary>
		/// Gets the current cursor
		/// </summary>
		public ExportCursor Cursor
		{
			get
			{
				return this.manager.Cursor;
			}
			set
			{
				this.manager.Cursor = value;
			}
		}

		/// <summary>
		/// Gets the current column in iteration from IMS
		/// </summary>
		public ColumnDesc CurrentColumn
		{
			get
			{
				return this.manager.CurrentColumn;
			}
		}


		/// <summary>
		/// Returns the input unchanged when it has no '&lt;'. Otherwise it replaces &lt;br&gt;,
		/// &lt;br/&gt;, &lt;br /&gt; and &lt;br &gt; in all four letter cases with one line feed,
		/// so "Net&lt;BR/&gt;Sales" becomes "Net\nSales". It works in three rounds and stops early
		/// once the lowercase copy has no "&lt;br" left. Restarting the search at idx stays valid
		/// because replacements only touch text at or after the first match. Other spellings, such
		/// as two spaces before the slash, are kept.
		/// </summary>
		private string ConvertBreaks( string headingText )
		{
			int idx = headingText.IndexOf( '<' );
			if ( -1 == idx )
				return headingText;

			string test = headingText.ToLower( );
			idx = test.IndexOf( "<br", idx );
			if ( -1 != idx )
			{
				headingText = headingText.Replace( "<br>", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<br/>", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<BR>", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<BR/>", string.Concat( (char) 10 ) );

				test = headingText.ToLower( );
				idx = test.IndexOf( "<br", idx );
				if ( -1 == idx )
					return headingText;

				headingText = headingText.Replace( "<br />", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<br >", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<BR />", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<BR >", string.Concat( (char) 10 ) );

				test = headingText.ToLower( );
				idx = test.IndexOf( "<br", idx );
				if ( -1 == idx )
					return headingText;

				headingText = headingText.Replace( "<bR/>", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<bR>", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<bR />", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<bR >", string.Concat( (char) 10 ) );

				headingText = headingText.Replace( "<Br/>", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<Br>", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<Br />", string.Concat( (char) 10 ) );
				headingText = headingText.Replace( "<Br >", string.Concat( (char) 10 ) );
			}

			return headingText;
		}

        /// <summary>
        /// Null comes back as null with mustWrap untouched. After ConvertBreaks it counts line
        /// feeds, searching from index 0 since idx starts at -1. With n feeds it sets mustWrap and
        /// raises the row height to at least 280 × (n + 1), so "A\nB\nC" gives 840. Height is never
        /// lowered here and mustWrap is never cleared, so callers reset it.
        /// </summary>
        protected string LinifyText( string headingText, UltraGridExporterHelper exportHelper, int wsRowIndex, ref bool mustWrap )
		{
			if ( null == headingText )
				return null;

			// process HTML line break tags
			headingText = ConvertBreaks( headingText );

			int idx = -1;
			int cntLineBreaks = 0;
			while( ( idx = headingText.IndexOf( '\n', idx+1 ) ) != -1 )
			{
				cntLineBreaks ++;
			}

			if ( 0 < cntLineBreaks )
			{
				mustWrap = true;
				WorksheetRow wsRow = exportHelper.CurrentWorksheet.Rows[ wsRowIndex ];
                if ( wsRow.Height < ( 280 * ( cntLineBreaks + 1 ) ) )
                    wsRow.Height = 280 * ( cntLineBreaks + 1 );
			}

			return headingText;
		}

		/// <summary>
		/// Sets height to 280 and the given outline level, expanded only at level 0. It must run
		/// before the row's cells are written, since it would undo heights LinifyText raised.
		/// </summary>
		protected void InitCollapsableRow( WorksheetRow wsRow, int hierarchyLevel )
		{
			wsRow.Height = 280;
			if ( 0 != hierarchyLevel )
				wsRow.Expanded = false;
			else
				wsRow.Expanded = true;
			wsRow.OutlineLevel = hierarchyLevel;
		}
        /// <summary>
        /// Deprecated, use the ExportColumnCells( UltraGridExporterHelper, UltraGridRow, UltraGridBand, ExportCursor) method instead
        /// </summary>
        /// <param name="exportHelper"></param>
        /// <param name="row"></param>
        /// <param name="band"></param>
        [Obsolete( "Method replaced by ExportColumnCells( UltraGridExporterHelper, UltraGridRow, UltraGridBand, ExportCursor)" , false )]
        protected virtual void ExportColumnCells( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band )
        {
            this.ExportColumnCells( exportHelper, row, band, this.Cursor );
        }

        /// <summary>
        /// The handler sees the current column's header text in HeaderText and the write position
        /// in CurrentRowIndex and CurrentColumnIndex, and may change either. The shared cursor
        /// advances once per column whether or not the cell is exported; tempCursor advances only
        /// for columns with a worksheet column. Both cursors end with CarriageReturn.
        /// </summary>
        protected virtual void ExportColumnCells( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band, ExportCursor tempCursor )
		{
			ExportCell cell;
			// Shared across the loop and reset after each wrapped cell, so one multi-line header
			// does not turn on wrap for the next.
			bool mustWrap = false;

			int columnCount = this.manager.Count;
			for ( int indexColumn = 0; indexColumn < columnCount; indexColumn ++ )
			{
				exportHelper.currentPos.X = tempCursor.Column;
				exportHelper.currentPos.Y = tempCursor.Row;
				HeaderCellExportingEventArgs headerCellExporting = new HeaderCellExportingEventArgs( exportHelper, row, HeaderTypes.ColumnHeader );
				tempCursor.SetCurrent( exportHelper.currentPos.Y, exportHelper.currentPos.X );
				headerCellExporting.HeaderText = this.manager.CurrentColumn.HeaderText;
				bool bExport = fireEvent[ 11 ]( headerCellExporting );

				ColumnDesc layoutHelper = this.manager.CurrentColumn;
				// Group-by columns have a worksheet column only when the layout shows hidden
				// group-by columns as No.
				bool bHasColumn = ! ( layoutHelper.IsGroupBy &&  band.Grid.DisplayLayout.GroupByColumnsHiddenDefault != GroupByColumnsHidden.No );
				if ( bExport )
				{
					if ( bHasColumn )
					{
						cell = cellFactory.CreateExportCell( layoutHelper );
						cell.Context = ExportCell.CellContext.Header;
						// Takes the position the handler left in the event args, which may differ
						// from where tempCursor was.
						tempCursor.SetCurrent( headerCellExporting.CurrentRowIndex, headerCellExporting.CurrentColumnIndex );
						cell.Cursor = tempCursor;
                        cell.CellText = LinifyText( headerCellExporting.HeaderText, exportHelper, tempCursor.Row, ref mustWrap );
						cell.CellStyle = layoutHelper.HeaderStyle;
						if ( mustWrap )
						{
							cell.CellFormat.WrapText = ExcelDefaultableBoolean.True;
							mustWrap = false;
						}
						cell.Export( exportHelper, null );
						tempCursor.NextColumn( );
					}

					this.Cursor.NextColumn( );

					HeaderCellExportedEventArgs headerCellExported = new HeaderCellExportedEventArgs( exportHelper, row, HeaderTypes.ColumnHeader );
                    fireEvent[ 12 ]( headerCellExported );
				}
				else
				{
					// A cancelled header cell still moves the shared cursor so the next column is read,
					// and leaves its worksheet column empty, as the footer does, so later headers stay
					// above their data columns.
					if ( bHasColumn )
						tempCursor.NextColumn( );
					this.Cursor.NextColumn( );
				}
			}
			this.Cursor.CarriageReturn( );
			tempCursor.CarriageReturn( );
		}

		/// <summary>
		/// If the slot-7 handler cancels the row, nothing is written and neither cursor moves.
		/// </summary>
		public virtual void ProcessRows( UltraGridExporterHelper exportHelper, UltraGridRow row, UltraGridBand band )
		{
			exportHelper.currentPos.X = this.Cursor.Column;
			exportHelper.currentPos.Y = this.Cursor.Row;
			// fire off the event
			HeaderRowExportingEventArgs args = new HeaderRowExportingEventArgs( exportHelper, band, row, HeaderTypes.ColumnHeader );
			bool bExport = fireEvent[ 7 ]( args );

			ExportCursor tempCursor = this.Cursor.Reposition( 0 );
			if ( bExport )
			{
				// start a new worksheet row and set its height
                this.InitCollapsableRow( exportHelper.CurrentWorksheet.Rows[ this.Cursor.Row ], this.Cursor.OutlineLevel );
                // The header cells start at the indices the row handler left in args.
                tempCursor.SetCurrent( args.CurrentRowIndex, args.CurrentColumnIndex );
                this.ExportColumnCells( exportHelper, row, band, tempCursor );

				exportHelper.currentPos.X = tempCursor.Column;
				exportHelper.currentPos.Y = tempCursor.Row;

				HeaderRowExportedEventArgs eventArgs = new HeaderRowExportedEventArgs( exportHelper, band, row, HeaderTypes.ColumnHeader );
				fireEvent[ 8 ]( eventArgs );
			}
		}
	}
}
