using System;
using System.ComponentModel;
using Infragistics.Documents.Excel;


namespace Infragistics.Web.UI.GridControls
{
    #region ExcelExportCancelEventArgs class

    
    /// <summary>
    /// Provides data for an ExcelExport* event that can be canceled.
    /// </summary>
    public class ExcelExportCancelEventArgs : CancelEventArgs
    {
        #region Fields

        /// <summary>
        /// Set once by the constructor; no member here replaces it, so the worksheet stays the same
        /// object for the life of the event data.
        /// </summary>
        private Worksheet _worksheet;
        
        /// <summary>
        /// The zero-based index of the row in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each row is added to the worksheet.</remarks>
        protected int _currentRowIndex;
        
        /// <summary>
        /// The zero-based index of the column in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each column is added to the worksheet.</remarks>
        private int _currentColumnIndex;
        
        /// <summary>
        /// The zero-based outline level of the current cell in the grid.
        /// </summary>
        private int _currentOutlineLevel;
        #endregion
        /// <summary>
        /// Internal so that only the grid creates event data; the indexes are the grid's running
        /// export position at the moment the event is raised.
        /// </summary>
        internal ExcelExportCancelEventArgs(Worksheet ws, int rowIndex, int columnIndex, int outlineLevel)
        {
            _worksheet = ws;
            _currentRowIndex = rowIndex;
            _currentColumnIndex = columnIndex;
            _currentOutlineLevel = outlineLevel;
        }

        #region Properties

            #region Public Properties

        /// <summary>
        /// The Excel worksheet.  
        /// </summary>
        /// <remarks>Modify the contents of the worksheet while handling this event if you want the control to use
        /// it while exporting using the same worksheet.</remarks>
        public Worksheet Worksheet
        {
            get { return _worksheet; }
        }

        /// <summary>
        /// The zero-based index of the row in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each row is added to the worksheet.  You can also set this property to update the status on which row
        /// is being exported to the Excel worksheet.  Note, changing this value will cause the control to skip
        /// area of the sheet.  For example, if the currentRowIndex was 5 and you set the value to 10, you will skip rows 5 through 9.</remarks>
        public int CurrentRowIndex
        {
            get { return _currentRowIndex; }
        }

        /// <summary>
        /// The zero-based index of the column in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each column is added to the worksheet.</remarks>
        public int CurrentColumnIndex
        {
            get { return _currentColumnIndex; }
        }

        /// <summary>
        /// The zero-based outline level of the current cell in the grid.
        /// </summary>
        public int CurrentOutlineLevel
        {
            get { return _currentOutlineLevel; }
        }
            #endregion
        #endregion
    }

    #endregion

    #region ExcelExportingEventArgs

    /// <summary>
    /// Provides data for the ExcelExporting event.  This provides you the opportunity to determine the
    /// first row of the Excel worksheet that the control should populate with values.
    /// </summary>
    public class ExcelExportingEventArgs : ExcelExportCancelEventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelExportingEventArgs"/> class
        /// </summary>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        public ExcelExportingEventArgs(Worksheet ws, int rowIndex, int columnIndex, int outlineLevel) : base(ws, rowIndex, columnIndex, outlineLevel)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The zero-based index of the row in the worksheet
        /// </summary>
        /// <remarks>You can use this to modify what row on the worksheet will contain the data.  For example, if the header row is to be in row 3 of the worksheet you can set this value to 3 so the data will start on row 4.</remarks>
        public new int CurrentRowIndex
        {
            // Hides the read-only base property with a settable one, so a handler can move the
            // first data row only through this type. Setting it from 2 to 5 leaves worksheet rows
            // 2 through 4 untouched.
            get
            {
                return _currentRowIndex;
            }
            set
            {
				// Negative values are silently ignored and leave the index as it was; no exception
				// is thrown, so a handler cannot move the export before row 0.
				if (value >= 0)
                {
                    _currentRowIndex = value;
                }
            }
        }

        #endregion
    }

    #endregion

    #region ExcelRowExportingEventArgs

    /// <summary>
    /// Provides data for the ExcelRowExporting event.<p></p>
    /// IsHeader, IsFooter and IsSummary properties are used only in MultiGrid export.
    /// </summary>
    public class ExcelRowExportingEventArgs : ExcelExportCancelEventArgs
    {
        #region Fields

        /// <summary>
        /// The row flags below are stored as given; they are not checked against each other, so a
        /// row may be marked as more than one kind at once.
        /// </summary>
        private WorksheetRow _worksheetRow;
        private bool _isHeaderRow;
        private bool _isFooterRow;
        private bool _isSummaryRow;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelRowExportingEventArgs"/> class
        /// </summary>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetRow">The worksheet row</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet row is a header row</param>
        /// <param name="isFooter">Specifies whether or not the worksheet row is a footer row</param>
        /// <param name="isSummary">Specifies whether or not the worksheet row is a summary row</param>
        public ExcelRowExportingEventArgs(Worksheet ws, WorksheetRow worksheetRow, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) : base(ws, rowIndex, columnIndex, outlineLevel)
        {
            _worksheetRow = worksheetRow;
            _isHeaderRow = isHeader;
            _isFooterRow = isFooter;
            _isSummaryRow = isSummary;
        }

        #endregion

        #region Properties

            #region Public Properties

        /// <summary>
        /// The worksheet row
        /// </summary>
        public WorksheetRow WorksheetRow
        {
            get { return _worksheetRow; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet row is a header row
        /// </summary>
        public bool IsHeaderRow
        {
            get { return _isHeaderRow; }
            // Writable so a handler can change how the row is classified; whether the exporter
            // reads the value back after the event depends on the caller.
            set { _isHeaderRow = value; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet row is a footer row
        /// </summary>
        public bool IsFooterRow
        {
            get { return _isFooterRow; }
            set { _isFooterRow = value; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet row is a summary row
        /// </summary>
        public bool IsSummaryRow
        {
            get { return _isSummaryRow; }
            set { _isSummaryRow = value; }
        }
            #endregion
        #endregion
    }

    #endregion

    #region ExcelCellExportingEventArgs

    /// <summary>
    /// Provides data for the ExcelCellExporting event.  <p></p>IsHeader, IsFooter and IsSummary properties are used only in MultiGrid export.
    /// </summary>
    public class ExcelCellExportingEventArgs : ExcelExportCancelEventArgs
    {
        #region Fields

        /// <summary>
        /// Summary is not passed to the constructor; it stays null unless the caller assigns it
        /// after creating the event data.
        /// </summary>
        private WorksheetCell _worksheetCell;        
        private bool _isHeaderCell;
        private bool _isFooterCell;
        private bool _isSummaryCell;
		private Summary _summary;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelCellExportingEventArgs"/> class
        /// </summary>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetCell">The worksheet cell</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet cell is a header cell</param>
        /// <param name="isFooter">Specifies whether or not the worksheet cell is a footer cell</param>
        /// <param name="isSummary">Specifies whether or not the worksheet cell is a summary cell</param>
        public ExcelCellExportingEventArgs(Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) : base(ws, rowIndex, columnIndex, outlineLevel)
        {
            _worksheetCell = worksheetCell;
            _isHeaderCell = isHeader;
            _isFooterCell = isFooter;
            _isSummaryCell = isSummary;            
        }

        #endregion

        #region Properties

            #region Public Properties

        /// <summary>
        /// The worksheet cell
        /// </summary>
        public WorksheetCell WorksheetCell
        {
            get { return _worksheetCell; }
        }
        
        /// <summary>
        /// Specifies whether or not the worksheet cell is a header cell
        /// </summary>
        public bool IsHeaderCell
        {
            get { return _isHeaderCell; }
            // Writable like the row flags; the stored value is simply whatever was last assigned.
            set { _isHeaderCell = value; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet cell is a footer cell
        /// </summary>
        public bool IsFooterCell
        {
            get { return _isFooterCell; }
            set { _isFooterCell = value; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet cell is a summary cell
        /// </summary>
        public bool IsSummaryCell
        {
            get { return _isSummaryCell; }
            set { _isSummaryCell = value; }
        }
            #endregion
		#region Public Properties

		/// <summary>
		/// The Summary object to which the current cell belongs. This property applies only to multigrids.
		/// </summary>
		public Summary Summary
		{
			get { return this._summary; }
			// Only the multigrid export path is documented to fill this; for other exports expect
			// null.
			set { this._summary = value; }
		}
		#endregion //Public Properties

		#endregion
	}

	#endregion

	#region GridFieldCaptionExportingEventArgs
    /// <remarks>
    /// Provides data for the GridFieldCaptionExporting event.
    /// </remarks>
    public class GridFieldCaptionExportingEventArgs : ExcelCellExportingEventArgs
    {
        #region Fields

        /// <summary>
        /// The caption is kept alongside the worksheet cell so handlers can reach both the grid
        /// object and the spreadsheet target.
        /// </summary>
        private GridFieldCaption caption;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GridFieldCaptionExportingEventArgs"/> class
        /// </summary>
        /// <param name="caption">The grid caption</param>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetCell">The worksheet cell</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet cell is a header cell</param>
        /// <param name="isFooter">Specifies whether or not the worksheet cell is a footer cell</param>
        /// <param name="isSummary">Specifies whether or not the worksheet cell is a summary cell</param>
        public GridFieldCaptionExportingEventArgs(GridFieldCaption caption, Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) :
            base(ws, worksheetCell, rowIndex, columnIndex, outlineLevel, isHeader, isFooter, isSummary){
                this.caption = caption;        
            }

        #endregion
        #region Properties
        /// <summary>
        /// The grid caption.
        /// </summary>
        public GridFieldCaption GridCell
        {
            // Named GridCell to match the other per-cell event data types, although the value held
            // here is a caption.
            get { return caption; }
        }
        #endregion
    }
    #endregion

    #region ExcelExportEventArgs

    /// <summary>
    /// Provides information for the ExcelExportCompleted event.
    /// </summary>
    public class ExcelExportEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// This family derives from EventArgs rather than CancelEventArgs, so the "Exported" events
        /// come after the write and cannot be cancelled.
        /// </summary>
        private Worksheet _worksheet;

        /// <summary>
        /// The zero-based index of the row in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each row is added to the worksheet.</remarks>
        private int _currentRowIndex;

        /// <summary>
        /// The zero-based index of the column in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each column is added to the worksheet.</remarks>
        private int _currentColumnIndex;

        /// <summary>
        /// The zero-based outline level of the current cell in the grid.
        /// </summary>
        private int _currentOutlineLevel;

        #endregion

        /// <summary>
        /// Duplicates the fields of ExcelExportCancelEventArgs because the two hierarchies have
        /// different base classes and cannot share them.
        /// </summary>
        internal ExcelExportEventArgs(Worksheet ws, int rowIndex, int columnIndex, int outlineLevel)
        {
            _worksheet = ws;
            _currentRowIndex = rowIndex;
            _currentColumnIndex = columnIndex;
            _currentOutlineLevel = outlineLevel;
        }

        #region Properties

        #region Public Properties

        /// <summary>
        /// The Excel worksheet.  
        /// </summary>
        /// <remarks>Modify the contents of the worksheet while handling this event if you want the control to use
        /// it while exporting using the same worksheet.</remarks>
        public Worksheet Worksheet
        {
            get { return _worksheet; }
        }

        /// <summary>
        /// The zero-based index of the row in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each row is added to the worksheet.  You can also set this property to update the status on which row
        /// is being exported to the Excel worksheet.  Note, changing this value will cause the control to skip
        /// area of the sheet.  For example, if the currentRowIndex was 5 and you set the value to 10, you will skip rows 5 through 9.</remarks>
        public int CurrentRowIndex
        {
            // Read-only here; changing the position only has an effect in the cancelable
            // "Exporting" events.
            get { return _currentRowIndex; }
        }

        /// <summary>
        /// The zero-based index of the column in the worksheet
        /// </summary>
        /// <remarks>This will be modified as each column is added to the worksheet.</remarks>
        public int CurrentColumnIndex
        {
            get { return _currentColumnIndex; }
        }

        /// <summary>
        /// The zero-based outline level of the current cell in the grid.
        /// </summary>
        public int CurrentOutlineLevel
        {
            get { return _currentOutlineLevel; }
        }


        #endregion

        #endregion
    }

    #endregion

    #region ExcelCellExportedEventArgs

    /// <summary>
    /// Provides information for the ExcelCellExported event.<p></p>IsHeader, IsFooter and IsSummary properties are used only in MultiGrid export.
    /// </summary>
    public class ExcelCellExportedEventArgs : ExcelExportEventArgs
    {
        #region Fields

        private WorksheetCell _worksheetCell;        
        private bool _isHeaderCell;
        private bool _isFooterCell;
        private bool _isSummaryCell;
		/// <summary>
		/// As in the exporting counterpart, this stays null until the caller assigns it.
		/// </summary>
		private Summary _summary;

        #endregion

        /// <summary>
        /// Internal, unlike the caption, record and summary subclasses, whose public constructors
        /// still reach it through base.
        /// </summary>
        internal ExcelCellExportedEventArgs(Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) : base(ws, rowIndex, columnIndex, outlineLevel)
        {
            _worksheetCell = worksheetCell;
            _isHeaderCell = isHeader;
            _isFooterCell = isFooter;
            _isSummaryCell = isSummary;            
        }

        #region Properties

        #region Public Properties

        /// <summary>
        /// The worksheet cell
        /// </summary>
        public WorksheetCell WorksheetCell
        {
            get { return _worksheetCell; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet cell is a header cell
        /// </summary>
        public bool IsHeaderCell
        {
            get { return _isHeaderCell; }
            set { _isHeaderCell = value; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet cell is a footer cell
        /// </summary>
        public bool IsFooterCell
        {
            get { return _isFooterCell; }
            set { _isFooterCell = value; }
        }

        /// <summary>
        /// Specifies whether or not the worksheet cell is a summary cell
        /// </summary>
        public bool IsSummaryCell
        {
            get { return _isSummaryCell; }
            set { _isSummaryCell = value; }
        }
        #endregion

		#region Public Properties

		/// <summary>
		/// The Summary object to which the current cell belongs. This property applies only to multigrids.
		/// </summary>
		public Summary Summary
		{
			get { return this._summary; }
			set { this._summary = value; }
		}
		#endregion //Public Properties

		#endregion
    }

    #endregion
    #region GridFieldCaptionExportedEventArgs
    /// <remarks>
    /// Provides data for the GridFieldCaptionExported event.
    /// </remarks>
    public class GridFieldCaptionExportedEventArgs : ExcelCellExportedEventArgs
    {
        #region Fields

        private GridFieldCaption caption;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GridFieldCaptionExportedEventArgs"/> class
        /// </summary>
        /// <param name="caption">The grid caption</param>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetCell">The worksheet cell</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet cell is a header cell</param>
        /// <param name="isFooter">Specifies whether or not the worksheet cell is a footer cell</param>
        /// <param name="isSummary">Specifies whether or not the worksheet cell is a summary cell</param>
        public GridFieldCaptionExportedEventArgs(GridFieldCaption caption, Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) :
            base(ws, worksheetCell, rowIndex, columnIndex, outlineLevel, isHeader, isFooter, isSummary){
                this.caption = caption;        
            }

        #endregion
        #region Properties

        /// <summary>
        /// The grid caption.
        /// </summary>
        public GridFieldCaption GridCell
        {
            get { return caption; }
        }

        #endregion
    }
    #endregion
    #region GridRecordItemExportingEventArgs
    /// <remarks>
    /// Provides data for the GridRecordItemExporting event.
    /// </remarks>
    public class GridRecordItemExportingEventArgs : ExcelCellExportingEventArgs
    {
        #region Fields
        /// <summary>
        /// The record cell being written; it is passed by the caller and may be null if the caller
        /// passes null.
        /// </summary>
        private GridRecordItem cell;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRecordItemExportingEventArgs"/> class
        /// </summary>
        /// <param name="cell">The record cell</param>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetCell">The worksheet cell</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet cell is a header cell</param>
        /// <param name="isFooter">Specifies whether or not the worksheet cell is a footer cell</param>
        /// <param name="isSummary">Specifies whether or not the worksheet cell is a summary cell</param>
        public GridRecordItemExportingEventArgs(GridRecordItem cell, Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) :
            base(ws, worksheetCell, rowIndex, columnIndex, outlineLevel, isHeader, isFooter, isSummary){
                this.cell = cell;        
            }
        #endregion
        #region Properties
        /// <summary>
        /// The record cell.
        /// </summary>
        public GridRecordItem GridCell
        {
            get { return cell; }
        }
        #endregion
    }
    #endregion
    #region GridRecordItemExportedEventArgs
    /// <remarks>
    /// Provides data for the GridRecordItemExported event.
    /// </remarks>
    public class GridRecordItemExportedEventArgs : ExcelCellExportedEventArgs
    {
        #region Fields
        private GridRecordItem cell;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRecordItemExportedEventArgs"/> class
        /// </summary>
        /// <param name="cell">The record cell</param>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetCell">The worksheet cell</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet cell is a header cell</param>
        /// <param name="isFooter">Specifies whether or not the worksheet cell is a footer cell</param>
        /// <param name="isSummary">Specifies whether or not the worksheet cell is a summary cell</param>
        public GridRecordItemExportedEventArgs(GridRecordItem cell, Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) :
            base(ws, worksheetCell, rowIndex, columnIndex, outlineLevel, isHeader, isFooter, isSummary){
                this.cell = cell;        
            }
        #endregion
        #region Properties
        /// <summary>
        /// The record cell.
        /// </summary>
        public GridRecordItem GridCell
        {
            get { return cell; }
        }
        #endregion
    }
    #endregion
    #region SummaryCellExportingEventArgs
    /// <remarks>
    /// Provides data for the SummaryCellExporting event.
    /// </remarks>
    public class SummaryCellExportingEventArgs : ExcelCellExportingEventArgs
        #endregion
    {
        #region Fields
        /// <summary>
        /// The summary is identified by its owning field, not by a summary object; use Summary for
        /// the multigrid summary itself.
        /// </summary>
        private ControlDataField summaryCell;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SummaryCellExportingEventArgs"/> class
        /// </summary>
        /// <param name="summaryCell">The summary cell</param>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetCell">The worksheet cell</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet cell is a header cell</param>
        /// <param name="isFooter">Specifies whether or not the worksheet cell is a footer cell</param>
        /// <param name="isSummary">Specifies whether or not the worksheet cell is a summary cell</param>
        public SummaryCellExportingEventArgs(ControlDataField summaryCell, Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) :
			base(ws, worksheetCell, rowIndex, columnIndex, outlineLevel, isHeader, isFooter, isSummary){
            
                // The value is stored unchecked; GridCell returns whatever was passed in, null
                // included.
                this.summaryCell = summaryCell;        
            }
        #region Properties
        /// <summary>
        /// The summary cell.
        /// </summary>
        public ControlDataField GridCell
        {
            get { return summaryCell; }
        }
        #endregion
    }
    
    #endregion
    #region SummaryCellExportedEventArgs
    /// <remarks>
    /// Provides data for the SummaryCellExported event.
    /// </remarks>
    public class SummaryCellExportedEventArgs : ExcelCellExportedEventArgs
    #endregion
    {
        #region Fields
        private ControlDataField summaryCell;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SummaryCellExportedEventArgs"/> class
        /// </summary>
        /// <param name="summaryCell">The summary cell</param>
        /// <param name="ws">The Excel worksheet</param>
        /// <param name="worksheetCell">The worksheet cell</param>
        /// <param name="rowIndex">The zero-based index of the row in the worksheet</param>
        /// <param name="columnIndex">The zero-based index of the column in the worksheet</param>
        /// <param name="outlineLevel">The zero-based outline level of the current cell in the grid.</param>
        /// <param name="isHeader">Specifies whether or not the worksheet cell is a header cell</param>
        /// <param name="isFooter">Specifies whether or not the worksheet cell is a footer cell</param>
        /// <param name="isSummary">Specifies whether or not the worksheet cell is a summary cell</param>
        public SummaryCellExportedEventArgs(ControlDataField summaryCell, Worksheet ws, WorksheetCell worksheetCell, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) :
			base(ws, worksheetCell, rowIndex, columnIndex, outlineLevel, isHeader, isFooter, isSummary){
                this.summaryCell = summaryCell;        
            }
        #region Properties
        /// <summary>
        /// The summary cell.
        /// </summary>
        public ControlDataField GridCell
        {
            get { return summaryCell; }
        }
        #endregion
    }
    
    #endregion


    #region ExcelExportedEventArgs

    /// <summary>
    /// Provides information for the ExcelExported event.
    /// </summary>
    public class ExcelExportedEventArgs : ExcelExportEventArgs
    {
        /// <summary>
        /// Adds nothing to the base; it exists so the completion event has its own distinct type.
        /// </summary>
        internal ExcelExportedEventArgs(Worksheet ws, int rowIndex, int columnIndex, int outlineLevel): base(ws, rowIndex, columnIndex, outlineLevel)
        {
        }
    }

    #endregion

	#region ExcelRowExportedEventArgs

	/// <summary>
	/// Provides information about the row that was just exported to the Excel spreadsheet.<p></p>IsHeader, IsFooter and IsSummary properties are used only in MultiGrid export.
	/// </summary>
	public class ExcelRowExportedEventArgs : ExcelExportEventArgs
	{
		#region Fields

		/// <summary>
		/// The fields are declared in a different order from the constructor parameters; the
		/// assignments below match them by name, not by position.
		/// </summary>
		private WorksheetRow _worksheetRow;		
		private bool _isFooterRow;
		private bool _isHeaderRow;
		private bool _isSummaryRow;

		#endregion

        internal ExcelRowExportedEventArgs(Worksheet ws, WorksheetRow worksheetRow, int rowIndex, int columnIndex, int outlineLevel, bool isHeader, bool isFooter, bool isSummary) : base(ws, rowIndex, columnIndex, outlineLevel)
		{
			_worksheetRow = worksheetRow;			
			_isFooterRow = isFooter;
			_isHeaderRow = isHeader;
			_isSummaryRow = isSummary;
		}

		#region Properties

            #region Public Properties

		/// <summary>
		/// The worksheet row
		/// </summary>
		public WorksheetRow WorksheetRow
		{
			get { return _worksheetRow; }
		}

		/// <summary>
		/// Specifies whether or not the worksheet row is a header row
		/// </summary>
		public bool IsHeaderRow
		{
			get { return _isHeaderRow; }
			set { _isHeaderRow = value; }
		}

		/// <summary>
		/// Specifies whether or not the worksheet row is a footer row
		/// </summary>
		public bool IsFooterRow
		{
			get { return _isFooterRow; }
			set { _isFooterRow = value; }
		}

		/// <summary>
		/// Specifies whether or not the worksheet row is a summary row
		/// </summary>
		public bool IsSummaryRow
		{
			get { return _isSummaryRow; }
			set { _isSummaryRow = value; }
		}
            #endregion

		#endregion
	}
    #endregion

}
