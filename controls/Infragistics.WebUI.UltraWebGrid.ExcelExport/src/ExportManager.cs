#region Using directives
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;

using Infragistics.WebUI.UltraWebGrid.ExcelExport;
using Infragistics.WebUI.UltraWebGrid;

using Infragistics.Documents.Excel;
#endregion Using directives

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	#region SummaryRowExportedEventArgs class

	/// <summary>
	/// Provides data for the <see cref="UltraGridExcelExporter.SummaryRowExported">UltraGridExcelExporter.SummaryRowExported</see> event.
	/// </summary>
	public class SummaryRowExportedEventArgs : ExcelExportEventArgs
	{
		/// <summary>
		/// The level passed in at construction is kept as is and can never change after the event
		/// is raised.
		/// </summary>
		private int		summaryLevel;

		/// <summary>
		/// Summary rows carry no cancel flag, so this event can only report on a row already
		/// written.
		/// </summary>
		internal SummaryRowExportedEventArgs( UltraGridExporterHelper exporterHelper, int summaryLevel ) : base( exporterHelper )
		{
			this.summaryLevel = summaryLevel;
		}

		/// <summary>
		/// Gets the level of the summary row.
		/// </summary>
		public int SummaryLevel
		{
			get
			{
				return summaryLevel;
			}
		}
	}
	#endregion SummaryRowExportedEventArgs class

	#region CellExportingEventArgs class

	/// <summary>
	/// Provides data for the <see cref="UltraGridExcelExporter.CellExporting">UltraGridExcelExporter.CellExporting</see> event. 
	/// </summary>
	public class CellExportingEventArgs : ExcelExportCancelEventArgs
	{
		#region Private variables 
        private UltraGridRow        gridRow;
        private UltraGridColumn     gridColumn;

        /// <summary>
        /// This stays at its default value when the three-argument constructor is used, so header
        /// or footer text then resolves to null.
        /// </summary>
        private ExportCell.CellContext		cellContext;

		/// <summary>
		/// Holds true once a handler has assigned Value on a data cell, and from then on the
		/// exporter reads useCellValue instead of the grid.
		/// </summary>
		private bool				overridesCellValue;
        private object              useCellValue;
		#endregion Private variables 

		#region Constructor
        /// <summary>
        /// Data-cell form, which leaves cellContext at its default value.
        /// </summary>
        internal CellExportingEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, UltraGridColumn gridColumn )  : base( exporterHelper )
        {
            this.gridRow = gridRow;
            this.gridColumn = gridColumn;
            overridesCellValue = false;

        }
        /// <summary>
        /// Header or footer form, where gridRow is null and the context chooses between the
        /// column's HeaderText and FooterText.
        /// </summary>
        internal CellExportingEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, UltraGridColumn gridColumn, 
                                         ExportCell.CellContext context)  : base( exporterHelper )
        {
            this.gridRow    = gridRow;
            this.gridColumn = gridColumn;
            this.cellContext = context;
            overridesCellValue = false;

        }
		#endregion Constructor

		#region Properties 
        /// <summary>
        /// Gets the UltraGridRow instance representing the row that the cell is being exported from.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// If the value is null or Nothing when the <see cref="UltraGridExcelExporter.CellExporting">CellExporting</see> event is being raised,
        /// then the the cell belongs to a band header or column footer. The <see cref="GridColumn">GridColumn</see> property
        /// can be used to determine which column is being exported.
        /// </p>
        /// </remarks>
        public UltraGridRow GridRow
        {
            get
            {
                return this.gridRow;
            }
        }

        /// <summary>
        /// Gets the column that the cell belongs to.
        /// </summary>
        public UltraGridColumn GridColumn
        {
            get
            {
                return this.gridColumn;
            }
        }

		

		/// <summary>
		/// Lets the exporter tell whether a handler replaced the data cell's value, since a
		/// replacement of null cannot be told apart by Value alone.
		/// </summary>
		internal bool IsValueOverriden
		{
			get
			{
				return this.overridesCellValue;
			}
		}

		/// <summary>
        /// Gets or sets the value of the cell.
		/// </summary>
		public object Value
		{
			get 
			{
                // A null row means a header or footer cell, so the text comes from the column and
                // never from a grid row.
                if ( null == this.gridRow )
                {
                    string cellText = null;
                    if ( null != this.gridColumn )
                    {
                        // Any context other than Header or Footer leaves cellText null.
                        if ( this.cellContext == ExportCell.CellContext.Header )
                        {
                            cellText = this.gridColumn.HeaderText;
                        }
                        else if ( this.cellContext == ExportCell.CellContext.Footer )
                        {
                            cellText = this.gridColumn.FooterText;
                        }
                    }
                    return cellText;
                }
                else if ( false == this.overridesCellValue )
                {
				    return this.gridRow.GetCellValue( this.gridColumn ); 
                }
                else
                {
					return this.useCellValue;
                }
			}
			set 
			{
                // For header and footer cells the new text is written straight onto the grid
                // column, so it remains on the column once the export is over.
                if ( null == this.gridRow )
                {
                    if ( null != this.gridColumn )
                    {
                        try
                        {
                            // Only a string can be stored here, and a value of any other type is
                            // dropped without error by the catch below.
                            if ( this.cellContext == ExportCell.CellContext.Header )
                            {
                                this.gridColumn.HeaderText = (string)value;
                            }
                            else if ( this.cellContext == ExportCell.CellContext.Footer )
                            {
                                this.gridColumn.FooterText = (string)value;
                            }
                        }
                        catch( InvalidCastException )
                        {
                        }
                    }
                }
                else if ( null != this.gridColumn )
                {
					this.overridesCellValue = true;
                    this.useCellValue = value; 
                }
			}
		}
		#endregion Properties
	}
	#endregion CellExportingEventArgs class

	#region HeaderCellExportingEventArgs class

	/// <summary>
	/// Provides data for the <see cref="UltraGridExcelExporter.HeaderCellExporting">UltraGridExcelExporter.HeaderCellExporting</see> event.
	/// </summary>
	public class HeaderCellExportingEventArgs : ExcelExportCancelEventArgs
	{
		private UltraGridRow	gridRow;
		private HeaderTypes		headerType;
		private string			headerText;

		internal HeaderCellExportingEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, HeaderTypes headerType ) : base( exporterHelper )
		{
			this.gridRow	 = gridRow;
			this.headerType	 = headerType;
			// Starts empty, and the exporter fills it with the column's header text before the
			// event is raised.
			this.headerText	 = string.Empty;
		}

		/// <summary>
		/// Gets the UltraGridRow instance representing the row that the cell is being exported from. 
		/// May be null or Nothing.
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// Gets the type of header that is being exported. 
		/// </summary>
		public HeaderTypes HeaderType
		{
			get
			{
				return this.headerType;
			}
		}

        /// <summary>
        /// Gets or sets the text of the header cell being exported.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This property can be changed to replace the text of the header cell being exported or can be omitted to use the
        /// the header text of the grid column that is being exported.
        /// </p>
        /// </remarks>
		public string HeaderText
		{
			get
			{
				return this.headerText;
			}
			set
			{
				// Null is turned into an empty string, so readers never see null here.
				if ( null == value )
				{
					this.headerText = string.Empty;
				}
				else
				{
					this.headerText = value;
				}
			}
        }
	}
	#endregion HeaderCellExportingEventArgs class

	#region HeaderCellExportedEventArgs class

	/// <summary>
	/// Provides data for the <see cref="UltraGridExcelExporter.HeaderCellExported">UltraGridExcelExporter.HeaderCellExported</see> event.
	/// </summary>
	public class HeaderCellExportedEventArgs : ExcelExportEventArgs
	{
		private UltraGridRow	gridRow;
		private HeaderTypes		headerType;

		internal HeaderCellExportedEventArgs( UltraGridExporterHelper exporterHelper, UltraGridRow gridRow, HeaderTypes headerType ) : base( exporterHelper )
		{
			this.gridRow	 = gridRow;
			this.headerType	 = headerType;
		}

		/// <summary>
		/// Gets the UltraGridRow instance representing the row that the cell is being exported from. 
		/// May be 'null' or 'Nothing'
		/// </summary>
		public UltraGridRow GridRow
		{
			get
			{
				return this.gridRow;
			}
		}

		/// <summary>
		/// Gets the type of header that is being exported.
		/// </summary>
		public HeaderTypes HeaderType
		{
			get
			{
				return this.headerType;
			}
		}
	}
	#endregion HeaderCellExportedEventArgs class

	#region SummaryCellExportingEventArgs class

	/// <summary>
	/// Provides data for the <see cref="UltraGridExcelExporter.SummaryCellExporting">UltraGridExcelExporter.SummaryCellExporting</see> event.
	/// </summary>
	public class SummaryCellExportingEventArgs : ExcelExportCancelEventArgs
	{
		private int		summaryLevel;

		internal SummaryCellExportingEventArgs( UltraGridExporterHelper exporterHelper, int summaryLevel ) : base( exporterHelper )
		{
			this.summaryLevel	= summaryLevel;
		}

		/// <summary>
		/// Gets the level of the summary row.
		/// </summary>
		public int SummaryLevel
		{
			get
			{
				return summaryLevel;
			}
		}
	}
	#endregion SummaryCellExportingEventArgs class

	#region SummaryCellExportedEventArgs class

	/// <summary>
	/// Provides data for the <see cref="UltraGridExcelExporter.SummaryCellExported">UltraGridExcelExporter.SummaryCellExported</see> event.
	/// </summary>
	public class SummaryCellExportedEventArgs : ExcelExportEventArgs
	{
		private int		summaryLevel;

		internal SummaryCellExportedEventArgs( UltraGridExporterHelper exporterHelper, int summaryLevel ) : base( exporterHelper )
		{
			this.summaryLevel	= summaryLevel;
		}

		/// <summary>
		/// Gets the level of the summary row.
		/// </summary>
		public int SummaryLevel
		{
			get
			{
				return summaryLevel;
			}
		}
	}
	#endregion SummaryCellExportedEventArgs class

	#region EndExportEventArgs class

	/// <summary>
	/// Provides data for the <see cref="UltraGridExcelExporter.EndExport">UltraGridExcelExporter.EndExport</see> event.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// Use the <see cref="Cancelled">Cancelled</see> property to determine whether the export was cancelled before completion.
	/// </p>
	/// </remarks>
	public class EndExportEventArgs : ExcelExportEventArgs
	{
		private bool	cancelled;

		internal EndExportEventArgs( UltraGridExporterHelper exporterHelper, bool cancelled ) : base( exporterHelper )
		{
			this.cancelled	= cancelled;
		}

		/// <summary>
		/// Gets whether the export was cancelled before completion.
		/// </summary>
		public bool Cancelled
		{
			get
			{
				return cancelled;
			}
		}
	}
	#endregion EndExportEventArgs class

	#region NameValidatingEventArgs class


	/// <summary>
	/// Event argument class used for the NameValidating event. This class allows the handler
	/// to prevent the use of a proposed name and to suggest an alternate. 
	/// </summary>
	public class NameValidatingEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Starts as the pre-approved name, and a handler may overwrite it to choose the name used
		/// in the workbook.
		/// </summary>
		private string _approved;
		private string _original;
		private string _proposed;
		private string _property;

		/// <summary>
		/// Initializes a new instance of the NameValidatingEventArgs class.
		/// </summary>
		/// <param name="propertyName">Name of the property for which the handler is being called.</param>
		/// <param name="originalName">Value of original name without any sanitizing as would happen when passed through the WorksheetNameResolver.</param>
		/// <param name="proposedName">Proposed name after having been processed by WorksheetNameResolver to ensure uniqueness</param>
		/// <param name="preApprovedName">Preapproved name for the field</param>
		public NameValidatingEventArgs( string propertyName, string originalName, string proposedName, string preApprovedName )
		{
			_property = propertyName;
			_approved = preApprovedName;
			_proposed = proposedName;
			_original = originalName;
		}

		/// <summary>
		/// Name given to object in exported spreadsheet.
		/// </summary>
		public string ApprovedName
		{
			get { return _approved; }
			set { _approved = value; }
		}

		/// <summary>
		/// Unprocessed value of original name.
		/// </summary>
		public string OriginalName
		{
			get { return _original; }
		}

		///<summary>
		///  Name of the property for which the handler is being called
		///</summary>
		public string PropertyName
		{
			get { return _property; }
		}

		/// <summary>
		///  Proposed name after having been processed by WorksheetNameResolver to ensure uniqueness
		/// </summary>
		public string ProposedName
		{
			get { return _proposed; }
		}
	}
	
	#endregion NameValidatingEventArgs class

	#region IndentChangedEventArgs class

	/// <summary>
	/// Provides data about a change of the outline indent level.
	/// </summary>
	internal class IndentChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Public fields set once by the constructor, and a value of zero means the top outline
		/// level.
		/// </summary>
		public int OldIndent;
		public int NewIndent;

		public IndentChangedEventArgs( int oldLevel, int newLevel )
		{
			OldIndent = oldLevel;
			NewIndent = newLevel;
		}

		/// <summary>
		/// Gets whether the new level is deeper than the old one.
		/// </summary>
		public bool IsIndented
		{
			// An equal old and new level makes both IsIndented and IsOutdented false.
			get { return OldIndent < NewIndent; }
		}

		/// <summary>
		/// Gets whether the new level is shallower than the old one.
		/// </summary>
		public bool IsOutdented
		{
			get { return NewIndent < OldIndent; }
		}
	}

	#endregion IndentChangedEventArgs class
}
