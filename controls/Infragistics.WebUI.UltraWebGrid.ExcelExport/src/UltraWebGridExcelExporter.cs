using System.Web;
using System.Web.UI;
using Infragistics.Documents.Excel;
using Infragistics.WebUI.UltraWebGrid;
using System;
using System.ComponentModel;
using System.Text;
using System.IO;
namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Class representing a exporter for one UltraWebGrid's data.
	/// </summary>
	[
		Designer("Infragistics.WebUI.UltraWebGrid.ExcelExport.Design.ExcelExporterDesigner,Infragistics.WebUI.UltraWebGrid.ExcelExport.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb"),
		ToolboxData("<{0}:UltraWebGridExcelExporter runat='server'></{0}:UltraWebGridExcelExporter>"),
		DefaultEvent("BeginExport"),
		DefaultProperty("ExportMode"),
		LicenseProvider(typeof(Infragistics.WebUI.Shared.UltraLicenseProvider)),
		Infragistics.WebUI.Shared.UltraLicense("UltraWebGridExcelExporter"),
		Infragistics.WebUI.Design.IntellisenseTargetNamespace("http://schemas.vendor.example/ASPNET/WebControls/ExcelExporter")
	]
	public class UltraWebGridExcelExporter : System.Web.UI.Control, Infragistics.WebUI.Shared.IUltraLicensedComponent, IDisposable, IGenerateGridExportEvents 
	{
		#region Static members

		private static string DefaultWorksheetName = SR.GetString("Worksheet_Default");
		private static StringBuilder DownloadDisposition = new StringBuilder("attachment; filename=");
		private static StringBuilder InBrowserDisposition = new StringBuilder("inline; filename=");
		private static StringBuilder DefaultExcelStartColumn = new StringBuilder("A");
		private const string DefaultFileExtension = ".XLS";
		private const string Excel2007FileExtension = ".XLSX";
		private const string Excel2007MacroEnabledFileExtension = ".XLSM";

		#endregion static members

		#region Members

		private byte[] rawBiff;
		private Infragistics.WebUI.Shared.UltraLicense license;
		private ExcelExporterImpl impl;
		private bool isInitd;
		private bool isDeferredAccumulationMode;
		private Workbook accumulatedWorkbook;
		private ExportMode exportMode;
		private WorkbookFormat workbookFormat;
		private TypeCoercionMode coerceMode;
		private string worksheetName;
		private string downloadFileName;
		private int exportStartCol;
		private int exportStartRow;
		private string exportedGridID;

		#endregion Members

		#region Constructors & Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public UltraWebGridExcelExporter()
		{
			// Each delegate's position in this array is its sequence number, and ExcelExporterImpl
			// receives the array as is. Reordering or inserting entries would fire the wrong
			// event.
			this.onEventMethods = new FireExportEvent[]
			{
				new FireExportEvent(this._onBeginExport),			// Sequence 0
				new FireExportEvent(this._onInitializeRow),			// Sequence 1
				new FireExportEvent(this._onInitializeColumn),		// Sequence 2
				new FireExportEvent(this._onRowExporting),			// Sequence 3
				new FireExportEvent(this._onRowExported),			// Sequence 4
				new FireExportEvent(this._onSummaryRowExporting),	// Sequence 5
				new FireExportEvent(this._onSummaryRowExported),	// Sequence 6
				new FireExportEvent(this._onHeaderRowExporting),	// Sequence 7
				new FireExportEvent(this._onHeaderRowExported),		// Sequence 8
				new FireExportEvent(this._onCellExporting),			// Sequence 9
				new FireExportEvent(this._onCellExported),			// Sequence 10
				new FireExportEvent(this._onHeaderCellExporting),	// Sequence 11
				new FireExportEvent(this._onHeaderCellExported),	// Sequence 12
				new FireExportEvent(this._onSummaryCellExporting),	// Sequence 13
				new FireExportEvent(this._onSummaryCellExported),	// Sequence 14
				new FireExportEvent(this._onEndExport)				// Sequence 15
			};
			// Validate throws if no license is granted, so construction fails before any state is
			// set.
			this.license = (Infragistics.WebUI.Shared.UltraLicense)
				LicenseManager.Validate( typeof(UltraWebGridExcelExporter), this );
			exportedGridID = null;
			worksheetName = DefaultWorksheetName;
			downloadFileName = string.Empty;
			exportStartCol = 0;
			exportStartRow = 0;
			exportMode = ExportMode.Download;
			coerceMode = TypeCoercionMode.Default;
			// isInitd is set at Init. Name setters fire NameValidating only after that, so values
			// set declaratively are applied without validation.
			this.Init += new EventHandler(this.Control_Init);
			// At Load, property values are copied from ViewState into the fields that Export and
			// Render read directly.
			this.Load += new EventHandler(this.FreshenProperties);
		}

		public UltraWebGridExcelExporter( string id )
			: this()
		{
			this.ID = id;
		}
		
		/// <summary>
		/// Indicates whether the exporter has been tied to a grid and used.
		/// </summary>
		protected bool ExportCalled
		{
			// depends on whether the exportedGridID string has been set, so it stays
			// usable to determine whether we can Render() an existing generated file.
			get
			{
				// Export sets this, and Render clears it after writing the response, so it is true
				// only between an export and its delivery.
				return null != this.exportedGridID;
			}
		}

		#endregion Constructors & Destructor

		#region IDisposable Members

		/// <summary>
		/// Implementation of IDisposable
		/// </summary>
		void IDisposable.Dispose()
		{
			if( null != this.license )
			{
				this.license.Dispose();
				this.license = null;
			}
			
			base.Dispose();
		}

		#endregion IDisposable Members

		#region IUltraLicensedComponent Members

		/// <summary>
		/// Implementation of IUltraLicensedComponent.License
		/// </summary>
		Infragistics.WebUI.Shared.UltraLicense Infragistics.WebUI.Shared.IUltraLicensedComponent.License 
		{ 
			get { return this.license; } 
		}

		#endregion IUltraLicensedComponent Members

		#region Properties

		#region 'About dialog' support

		/// <summary>
		/// Used by the development environment to show the About Dialog
		/// </summary>
		[ 
			LocalizedCategory("LC_Design"),
			LocalizedDescription("LD_UltraWebGridExcelExporter_P_AboutGetReturn"),
			Editor("Infragistics.WebUI.Shared.AboutDialogEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor)),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			ParenthesizePropertyName(true),
			DesignOnly(true),
			EditorBrowsable(EditorBrowsableState.Never),
		]
		public object About
		{
			get
			{
				return null;
			}
		}		
		#endregion "About dialog" support

		/// <summary>
		/// The current mode of operation, which governs how the Excel document will be delivered after export.
		/// </summary>
		[ 
			LocalizedCategory("LC_Behavior"),
			LocalizedDescription("LD_Behavior_P_ExportMode"),
			DefaultValue(ExportMode.Download),
			Bindable(true)
		]
		public ExportMode ExportMode
		{
			get
			{
				// ViewState wins over the field, so a value restored on postback replaces the
				// constructor default.
				if (null != this.ViewState["xM"])
					this.exportMode = (ExportMode)this.ViewState["xM"];
				return this.exportMode;
			}
			set
			{
				// Assigning an enum does not validate it, so an undefined value is stored as is
				// and not replaced by Download.
				try
				{
					this.exportMode = value;
					this.ViewState["xM"] = this.exportMode;
				}
				catch (InvalidCastException) // if value isn't a valid enum value
				{
					this.exportMode = ExportMode.Download;
				}
			}
		}

		/// <summary>
		/// The name that is used for the exported Excel worksheet.
		/// </summary>
		[ 
			LocalizedCategory("LC_Behavior"),
			LocalizedDescription("LD_Behavior_P_WorksheetName"),
			DefaultValue(@"Sheet1"),
			Bindable(true)
		]
		public string WorksheetName
		{
			get
			{
				if (this.ViewState["wN"] != null)
					this.worksheetName = (string) this.ViewState["wN"];
				return this.worksheetName;
			}
			set
			{
				// strip bad excel chars.
				// temporary use the same file chars method
				//
				if ( null != value && value.Trim().Length > 0)
				{
					string possiblyNewName = this.RemoveBadNameChars(value);
					bool allowChange = true;
					if (this.isInitd)
					{
						// Handlers see the old name, the raw value and the cleaned name. They may
						// replace the cleaned name through ApprovedName or cancel the change.
						NameValidatingEventArgs args = new NameValidatingEventArgs("WorksheetName", this.worksheetName, value, possiblyNewName);
						allowChange = this.OnNameValidating(args);
						possiblyNewName = args.ApprovedName;
					}

					if (allowChange)
					{
						this.worksheetName = possiblyNewName;
						this.ViewState["wN"] = this.worksheetName;
					}
				}
				else
				{
					this.worksheetName = DefaultWorksheetName;
					this.ViewState["wN"] = null;
				}
			}
		}

		/// <summary>
		/// The name of the file that will be used for the export. Only meaningful if ExportMode is download
		/// </summary>
		[ 
			LocalizedCategory("LC_Behavior"),
			LocalizedDescription("LD_Behavior_P_DownloadName"),
			DefaultValue(""),
			Bindable(true)
		]
		public string DownloadName
		{
			get
			{
				if (this.ViewState["dN"] != null)
					this.downloadFileName = (string) this.ViewState["dN"];
				return this.downloadFileName;
			}
			set
			{
				if ( null != value && value.Length > 0)
				{
					string possiblyNewName = RemoveBadFileChars(value);
					bool allowChange = true;

					// The extension is compared case-insensitively, and any other extension is
					// replaced. For example, "report.csv" becomes "report.XLS" and "data" becomes
					// "data.XLS".
					if (!possiblyNewName.ToUpper().EndsWith(DefaultFileExtension))
					{
						int dot = possiblyNewName.LastIndexOf('.');
						if (-1 != dot)
							possiblyNewName = possiblyNewName.Remove(dot, possiblyNewName.Length - dot);
						possiblyNewName += DefaultFileExtension;
					}

					if (this.isInitd)
					{
						NameValidatingEventArgs args = new NameValidatingEventArgs("DownloadName", this.downloadFileName, value, possiblyNewName);
						allowChange = this.OnNameValidating(args);
						possiblyNewName = args.ApprovedName;
					}

					if (allowChange)
					{
						this.downloadFileName = possiblyNewName;
						this.ViewState["dN"] = this.downloadFileName;
					}
				}
				else
				{
					this.downloadFileName = string.Empty;
					this.ViewState["dN"] = null;
				}
			}
		}

		/// <summary>
		/// The row index in the Excel doc at which export should begin. Setting this property to 0 is equivalent
		/// to setting it to 1. Max value is 65536.
		/// </summary>
		[ 
			LocalizedCategory("LC_Behavior"),
			LocalizedDescription("LD_Behavior_P_ExcelStartRow"),
			DefaultValue(1),
			Bindable(true)
		]
		public int ExcelStartRow
		{
			get
			{
				object tmpVal = this.ViewState["sR"];
				if (null != tmpVal)
					this.exportStartRow = (int) tmpVal;
				// The field is zero-based and the property is one-based. For example, setting 0 or
				// 1 stores 0 and reads back 1; setting 70000 stores 65535 and reads back 65536.
				return Math.Min(Math.Max(this.exportStartRow + 1, 1), 65536);
			}
			set
			{
				this.exportStartRow = Math.Min(Math.Max(1, value), 65536) - 1;
				this.ViewState["sR"] = this.exportStartRow ;
			}
		}

		/// <summary>
		/// The Excel column the export should begin writing out on. Setting this property to either "" or
		/// null will cause the column to be reset to A.
		/// </summary>
		[ 
			LocalizedCategory("LC_Behavior"),
			LocalizedDescription("LD_Behavior_P_ExcelStartColumn"),
			DefaultValue("A"),
			Bindable(true)
		]
		public string ExcelStartColumn
		{
			get
			{
				object tmpVal = this.ViewState["sC"];
				if (null != tmpVal)
					this.exportStartCol = (int) tmpVal;
				// The stored column is zero-based. For example, 0 reads as "A", 27 as "AB" and 255
				// as "IV".
				return this.ConvertZeroBasedToExcelColumn(this.exportStartCol);
			}
			set 
			{
				if (null != value)
				{
					// Text that cannot be parsed becomes column 0 ("A"). For example, "" and "ABC"
					// both give 0.
					this.exportStartCol = this.ConvertExcelColumnToZeroBased(value);
					this.ViewState["sC"] = this.exportStartCol ;
				}
				else
				{
					this.exportStartCol= 0;
				}
			}
		}

		/// <summary>
		/// Mode in which the exporter coerces values to excel types for export.
		/// </summary>
		[ 
			LocalizedCategory("LC_Behavior"),
			LocalizedDescription("LD_Behavior_P_TypeCoercion"),
			DefaultValue(TypeCoercionMode.Default),
			Bindable(true)
		]
		public TypeCoercionMode TypeCoercion
		{
			get
			{
				object tmpVal = this.ViewState["tC"];
				if (null != tmpVal)
					this.coerceMode = (TypeCoercionMode) tmpVal;
				return this.coerceMode;
			}
			set
			{
				// Every non-Default value is stored as ConvertText, so only these two modes ever
				// persist.
				if (TypeCoercionMode.Default != value)
				{
					this.coerceMode = TypeCoercionMode.ConvertText;
					this.ViewState["tC"] = TypeCoercionMode.ConvertText;
				}
				else
				{
					// Default is signalled by a null ViewState entry rather than a stored value.
					this.ViewState["tC"] = null;
					this.coerceMode = TypeCoercionMode.Default;
				}
			}
		}

		/// <summary>
		/// Overcome Browsable(false) to allow rendering of stuff for debug purposes. Visible is basically 
		/// ignored by this control as we are always sure to render export data for debugging on the client.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override bool Visible
		{
			get
			{
				// This always returns true and the setter does nothing, so hiding the control
				// cannot stop the export from being written out.
				return true;
			}
			set
			{
			}
		}
		#endregion Properties

		#region Overridden methdods

		private void Control_Init(object sender, EventArgs args)
		{
			this.isInitd = true;
		}

		private void FreshenProperties(object sender, EventArgs args)
		{
			// call these for our side-effects
			string junk = this.DownloadName;
			// Each getter copies its ViewState value into the backing field; the returned strings
			// are discarded.
			junk = this.ExportMode.ToString();
			junk = this.ExcelStartColumn;
			junk = this.ExcelStartRow.ToString();
			junk = this.WorksheetName;
			junk = this.TypeCoercion.ToString();
		}

		/// <summary>
		/// Overrides control's Render to write the grid content.
		/// </summary>
		/// <param name="output">current HtmlTextWriter</param>
		protected override void Render(HtmlTextWriter output)
		{
			// Get stream if an export was performed
			if (this.ExportCalled)
			{
				if (this.Site == null || !this.Site.DesignMode)
				{
					// In FromBrowser mode nothing is written to the response, and the page renders
					// normally.
					if (this.exportMode == ExportMode.FromBrowser)
						return;

					if (this.isDeferredAccumulationMode)
					{
						// Serialize the workbook that Export held back, as late as possible, so
						// changes a page makes to it after Export are included.
						MemoryStream writeMem = new MemoryStream(128 * 1024);
						BIFF8Writer.WriteWorkbookToStream(this.accumulatedWorkbook, writeMem);

						this.rawBiff = new byte[writeMem.Length];
						// GetBuffer returns the whole backing array, which is usually longer than
						// the data written, so only Length bytes are copied.
						Array.Copy(writeMem.GetBuffer(), this.rawBiff, (int)writeMem.Length);

						writeMem.Close();

						// gotta reset this since if render comes along again, we have the saved
						// biff content contained within this.rawBiff, and we don't need to 
						// write again.
						this.isDeferredAccumulationMode = false;
						this.accumulatedWorkbook = null;
					}

					try
					{
						// The page's own output and headers are removed so that the response
						// carries only the workbook.
						Page.Response.ClearContent();
						Page.Response.ClearHeaders();
					}
					catch (HttpException) // in some cases response can be read only and we will get HTTP exception
					{
						// ignored
					}

					string name = this.downloadFileName;
					// A name shorter than 5 characters cannot hold more than the 4-character
					// ".XLS" extension, so the grid ID is used instead. For example, grid "Grid1"
					// in Excel2007 format gives "GRID1.XLSX".
					if (name.Length < 5 )
					{
                        string fileExtension;
                        switch (this.workbookFormat)
                        {
                            case WorkbookFormat.Excel2007:
                                fileExtension = Excel2007FileExtension;
                                break;
                            case WorkbookFormat.Excel2007MacroEnabled:
                                fileExtension = Excel2007MacroEnabledFileExtension;
                                break;
                            default:
                                fileExtension = DefaultFileExtension;
                                break;
                        }
						name = this.exportedGridID.ToUpper() + fileExtension;
					}

					StringBuilder dispositionType = null;

					if (this.exportMode == ExportMode.InBrowser) 
					{
						// The static builders are shared by every instance, so a fresh copy is
						// made before Append to keep the shared prefix unchanged.
						dispositionType = new StringBuilder(UltraWebGridExcelExporter.InBrowserDisposition.ToString());
						Page.Response.ContentType = "application/vnd.ms-excel";
					}
					else if (this.exportMode == ExportMode.Download)
					{
						dispositionType = new StringBuilder(UltraWebGridExcelExporter.DownloadDisposition.ToString());
						Page.Response.ContentType = "application/ms-excel";
					}

					// dispositionType is set only for InBrowser and Download; FromBrowser has
					// already returned above.
					Page.Response.AddHeader("content-disposition", dispositionType.Append(name).ToString());
					Page.Response.Buffer = true;
					Page.Response.BinaryWrite(this.rawBiff);
					Page.Response.Flush();

					// Reset the ExportCalled property so it behaves the same way
					// as the chart exporter which writes to the response stream in an
					// onbeginexport since the user may access the actual export
					// component and may not touch the ExporterCalled property.
					//
					this.exportedGridID = null;

					// occurs after Response.Flush because if in inBrowser mode, the browser will stop loading page after .End
					Page.Response.End();

					// freeing all the resources we could so the whole rendering page was not rendered
					Page.Controls.Clear();
					return;
				}
			}

			// Otherwise render the design-time generic
			if (this.Site != null && this.Site.DesignMode)
			{
				output.WriteLine("<table cellspacing=\"5\" border=\"1\"><tr><td bgcolor=\"cyan\">");
				output.WriteLine("<b>Infragistics UltraGrid<sup>TM</sup> Exporter</b>&nbsp;(application/ms-excel)</b>");
				output.WriteLine("</td></tr></table>");
			}
		}
		#endregion Overridden methods

		#region IGenerateGridExportEvents participant methods

		#region IGenerateGridExportEvents methods

		/// <summary>
		/// Used by the grid to begin export and start the processes off
		/// </summary>
		internal void BeginExportInternal(UltraGridExporterHelper exportHelper, UltraGridLayout exportLayout, RowsCollection rows)
		{
			impl.BeginExport(exportLayout, rows);
		}

		/// <summary>
		/// Use by the grid to do per-row processing
		/// </summary>
		internal void ProcessGridRowInternal(UltraGridExporterHelper exportHelper, UltraGridRow row, ProcessRowParams processRowParams)
		{
			impl.ProcessGridRow(row, processRowParams);
		}

		/// <summary>
		/// Use by the grid to end the export process
		/// </summary>
		internal void EndExportInternal(UltraGridExporterHelper exportHelper, bool cancelled)
		{
			impl.EndExport(cancelled);
		}
		#endregion IGenerateGridExportEvents methods

		#endregion IGenerateGridExportEvents participant methods

		#region Export methods

		/// <summary>
		/// Writes the grid content into the specified file.
		/// </summary>
		/// <param name="grid">The UltraWebGrid instance to export</param>
		/// <param name="fileSpec">A valid UNC file spec to write the file to. The file will be created
		/// if it doesn't already exist. We return null from this overload because the workbook will
		/// be written to disk directly instead of to our per-iteration MemStream.
		/// </param>
		public Workbook Export(UltraWebGrid grid, string fileSpec)
		{
			Workbook workbook = this.Export(grid);
			BIFF8Writer.WriteWorkbookToFile(workbook, fileSpec);
			// The workbook is written straight to disk, so no Workbook is returned.
			return null;
		}
		
		/// <summary>
		/// Outputs the grid content as an Excel document to a specific stream.
		/// </summary>
		/// <param name="grid">The grid to export data from</param>
		/// <param name="sink">the Stream to write the excel file data to</param>
		public Workbook Export(UltraWebGrid grid, Stream sink)
		{
			if (null == sink)
				throw new ArgumentNullException("sink");

			Workbook workbook = this.Export(grid);
			// The caller owns the sink, and it is not closed here.
			BIFF8Writer.WriteWorkbookToStream(workbook, sink);

			return null;
		}
		
		/// <summary>
		/// Writes the grid content into the response stream or saves it into our internal MemStream
		/// buffer. Returns a Workbook object that represents the Excel content that was written out.
		/// </summary>
		/// <param name="grid">An UltraWebGrid to export to Excel data from.</param>
		public Workbook Export(UltraWebGrid grid)
		{
			Infragistics.Documents.Excel.Workbook wb = new Workbook();
			wb.Worksheets.Add(this.worksheetName);
			// A new workbook with a single sheet named WorksheetName is used, starting at the
			// stored zero-based row and column.
			return this.Export(grid, wb.ActiveWorksheet, this.exportStartRow, this.exportStartCol);
		}

		/// <summary>
		/// Writes the grid content into the time of the given workbook, starting at the start row and column
		/// cells on the active worksheet. If no active worksheet exists, one will be added to the given
		/// workbook
		/// </summary>
		/// <param name="grid">The ultragrid that will be exported.</param>
		/// <param name="workbook">An existing workbook to add export content to.</param>
		public Workbook Export(UltraWebGrid grid, Workbook workbook)
		{
			// A sheet is added only when the workbook has no active worksheet, and it is then
			// exported into.
			if (null == workbook.ActiveWorksheet)
				workbook.Worksheets.Add(this.worksheetName);
			return this.Export(grid, workbook.ActiveWorksheet, this.exportStartRow, this.exportStartCol);
		}

		/// <summary>
		/// Pass a worksheet to export to. Replaces the current ExcelStartRow and ExcelStartColumn settings.
		/// </summary>
		public Workbook Export(UltraWebGrid grid, Worksheet worksheet)
		{
			return this.Export(grid, worksheet, this.exportStartRow, this.exportStartCol);
		}

		/// <summary>
		/// Exports the grid to the specified position on the active worksheet of the passed-in
		/// workbook. 
		/// </summary>
		public Workbook Export(UltraWebGrid grid, Workbook workbook, int startRow, int startColumn)
		{
			if (null == workbook)
				throw new ArgumentNullException("workbook");

			if (null == workbook.ActiveWorksheet)
				workbook.Worksheets.Add(this.worksheetName);
			return this.Export(grid, workbook.ActiveWorksheet, startRow, startColumn);
		}

		public Workbook Export(UltraWebGrid grid, Worksheet worksheet, int startRow, int startColumn)
		{
			if (null == grid)
				throw new ArgumentNullException("grid");

			if (null == worksheet)
				throw new ArgumentNullException("worksheet");

			// validate passed in row and columns
			if ( startRow < 0 || startRow >= 65536 )
				throw new ArgumentOutOfRangeException(
					"row", 
					startRow, 
					SR.GetString("LER_ArgumentOutOfRangeException_1"));

			if ( startColumn < 0 || startColumn >= 256 )
				throw new ArgumentOutOfRangeException(
					"column", 
					startColumn, 
					SR.GetString("LER_ArgumentOutOfRangeException_2"));

			UltraGridExporterHelper exportHelper = new UltraGridExporterHelper(
				this,
				worksheet,
				startRow,
				startColumn,
				this.coerceMode);

			this.impl = new ExcelExporterImpl(
				exportHelper,
				grid,
				onEventMethods,
				startRow,
				startColumn);

			// Setting the grid ID is what makes ExportCalled true, which lets Render send the
			// file.
			this.exportedGridID = grid.ID;

			Workbook wb = worksheet.Workbook;
			// The format is recorded so Render can choose the file extension when it builds a
			// default download name.
			this.workbookFormat = wb.CurrentFormat;
			Worksheet oldActiveWs = wb.ActiveWorksheet;
			// The grid writes to the workbook's active worksheet, so the target sheet is made
			// active for the export and the caller's choice is put back afterwards.
			wb.ActiveWorksheet = worksheet;
			grid.Export(exportHelper);
			wb.ActiveWorksheet = oldActiveWs;

			// We need to check the ExportMode because if the user
			// changes the workbook before rendering them we should only keep
			// track of the workbook initially if exporting to the browser.
			// Otherwise we should just write it out to memory
			if (ExportMode.FromBrowser != this.ExportMode)
			{
				this.isDeferredAccumulationMode = true;
				this.accumulatedWorkbook = wb; // store reference so we dump data as late as possible
			}
			else
			{
				// The initial 128 KB capacity only avoids early regrowth; the stream still grows
				// past it.
				MemoryStream writeMem = new MemoryStream(128 * 1024);
				BIFF8Writer.WriteWorkbookToStream(wb, writeMem);

				this.rawBiff = new byte[writeMem.Length];
				Array.Copy(writeMem.GetBuffer(), this.rawBiff, (int)writeMem.Length);

				writeMem.Close();
			}

			// Made visible regardless of design/runtime.
			this.Visible = true;
			return wb;
		}
		#endregion Export methods

		#region Event support

		/// <summary>
		/// More friendly (wrt event bubbling) clone of standard .Net DataBinding event. Just above the
		/// line since the other events are implemented manually.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public event EventHandler DataBinding;

		private BeginExportEventHandler				_deBeginExport;
		private InitializeRowEventHandler			_deInitializeRow;
		private RowExportingEventHandler			_deRowExporting;
		private RowExportedEventHandler				_deRowExported;
		private SummaryRowExportingEventHandler		_deSummaryRowExporting;
		private SummaryRowExportedEventHandler		_deSummaryRowExported;
		private HeaderRowExportingEventHandler		_deHeaderRowExporting;
		private HeaderRowExportedEventHandler		_deHeaderRowExported;
		private CellExportingEventHandler			_deCellExporting;
		private CellExportedEventHandler			_deCellExported;
		private HeaderCellExportingEventHandler		_deHeaderCellExporting;
		private HeaderCellExportedEventHandler		_deHeaderCellExported;
		private SummaryCellExportingEventHandler	_deSummaryCellExporting;
		private SummaryCellExportedEventHandler		_deSummaryCellExported;
		private EndExportEventHandler				_deEndExport;
		private InitializeColumnEventHandler		_deInitializeColumn;
		private NameValidatingEventHandler			_deNameValidating;

		// Available events.
		#region BeginExport event
		/// <summary>
		/// Event notifying that the grid export is about to begin
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_BeginExport")]
		public event BeginExportEventHandler BeginExport
		{
			add
			{
				_deBeginExport += value;
			}
			remove
			{
				_deBeginExport -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onBeginExport(EventArgs e) 
		{ 
			this.OnBeginExport(e as BeginExportEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the BeginExport event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnBeginExport(BeginExportEventArgs e)
		{
			// Invokes the delegates.
			if (_deBeginExport != null)
				_deBeginExport(this, e);
		}
		#endregion BeginExport event


		#region InitializeRow event
		/// <summary>
		/// Event notifying that either a row header, a data row or a summary row is being iniatialized for export.
		/// Can be used to set properties of, or alter the value of styleParams that are passed down to the cell
		/// writing functions.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_InitializeRow")]
		public event InitializeRowEventHandler InitializeRow
		{
			add
			{
				_deInitializeRow += value;
			}
			remove
			{
				_deInitializeRow -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onInitializeRow(EventArgs e) 
		{ 
			this.OnInitializeRow(e as ExcelExportInitializeRowEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the InitializeRow event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnInitializeRow(ExcelExportInitializeRowEventArgs e)
		{
			// Invokes the delegates.
			if (_deInitializeRow != null)
				_deInitializeRow(this, e);
		}
		#endregion InitializeRow event


		#region RowExporting event
		/// <summary>
		/// Event notifying that row data is fetched and the row is about to be written into the 
		/// Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_RowExporting")]
		public event RowExportingEventHandler RowExporting
		{
			add
			{
				_deRowExporting += value;
			}
			remove
			{
				_deRowExporting -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onRowExporting(EventArgs e) 
		{ 
			this.OnRowExporting(e as RowExportingEventArgs);
			// false tells the caller to skip the row. The cast throws if the arguments do not
			// derive from CancelEventArgs.
			return !((CancelEventArgs)e).Cancel;
		}


		/// <summary>
		/// Fires the RowExporting event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnRowExporting(RowExportingEventArgs e)
		{
			// Invokes the delegates.
			if (_deRowExporting != null)
				_deRowExporting(this, e);
		}
		#endregion RowExporting event


		#region RowExported event
		/// <summary>
		/// Event notifying that row data has been written to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_RowExported")]
		public event RowExportedEventHandler RowExported
		{
			add
			{
				_deRowExported += value;
			}
			remove
			{
				_deRowExported -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onRowExported(EventArgs e) 
		{ 
			this.OnRowExported(e as RowExportedEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the RowExported event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnRowExported(RowExportedEventArgs e)
		{
			// Invokes the delegates.
			if (_deRowExported != null)
				_deRowExported(this, e);
		}
		#endregion RowExported event


		#region SummaryRowExporting event
		/// <summary>
		/// Event notifying that summary row data is fetched and the row is about to be written into the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryRowExporting")]
		public event SummaryRowExportingEventHandler SummaryRowExporting
		{
			add
			{
				_deSummaryRowExporting += value;
			}
			remove
			{
				_deSummaryRowExporting -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onSummaryRowExporting(EventArgs e) 
		{ 
			this.OnSummaryRowExporting(e as SummaryRowExportingEventArgs);
			return !((CancelEventArgs)e).Cancel;
		}


		/// <summary>
		/// Fires the SummaryRowExporting event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnSummaryRowExporting(SummaryRowExportingEventArgs e)
		{
			// Invokes the delegates.
			if (_deSummaryRowExporting != null)
				_deSummaryRowExporting(this, e);
		}
		#endregion SummaryRowExporting event


		#region SummaryRowExported event
		/// <summary>
		/// Event notifying that summary row data has been written to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryRowExported")]
		public event SummaryRowExportedEventHandler SummaryRowExported
		{
			add
			{
				_deSummaryRowExported += value;
			}
			remove
			{
				_deSummaryRowExported -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onSummaryRowExported(EventArgs e) 
		{ 
			this.OnSummaryRowExported(e as SummaryRowExportedEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the SummaryRowExported event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnSummaryRowExported(SummaryRowExportedEventArgs e)
		{
			// Invokes the delegates.
			if (_deSummaryRowExported != null)
				_deSummaryRowExported(this, e);
		}
		#endregion SummaryRowExported event


		#region HeaderRowExporting event
		/// <summary>
		/// Event notifying that header row data has been fetched and the row is about to be written into the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderRowExporting")]
		public event HeaderRowExportingEventHandler HeaderRowExporting
		{
			add
			{
				_deHeaderRowExporting += value;
			}
			remove
			{
				_deHeaderRowExporting -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onHeaderRowExporting(EventArgs e) 
		{ 
			this.OnHeaderRowExporting(e as HeaderRowExportingEventArgs);
			return !((CancelEventArgs)e).Cancel;
		}


		/// <summary>
		/// Fires the HeaderRowExporting event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnHeaderRowExporting(HeaderRowExportingEventArgs e)
		{
			// Invokes the delegates.
			if (_deHeaderRowExporting != null)
				_deHeaderRowExporting(this, e);
		}
		#endregion HeaderRowExporting event


		#region HeaderRowExported event
		/// <summary>
		/// Event notifying that header row data has been written to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderRowExported")]
		public event HeaderRowExportedEventHandler HeaderRowExported
		{
			add
			{
				_deHeaderRowExported += value;
			}
			remove
			{
				_deHeaderRowExported -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onHeaderRowExported(EventArgs e) 
		{ 
			this.OnHeaderRowExported(e as HeaderRowExportedEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the HeaderRowExported event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnHeaderRowExported(HeaderRowExportedEventArgs e)
		{
			// Invokes the delegates.
			if (_deHeaderRowExported != null)
				_deHeaderRowExported(this, e);
		}
		#endregion HeaderRowExported event


		#region CellExporting event
		/// <summary>
		/// Event notifying that cell data has been fetched and styled with the cell style [params] but before the value is written out to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_CellExporting")]
		public event CellExportingEventHandler CellExporting
		{
			add
			{
				_deCellExporting += value;
			}
			remove
			{
				_deCellExporting -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onCellExporting(EventArgs e) 
		{ 
			this.OnCellExporting(e as CellExportingEventArgs);
			return !((CancelEventArgs)e).Cancel;
		}


		/// <summary>
		/// Fires the CellExporting event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnCellExporting(CellExportingEventArgs e)
		{
			// Invokes the delegates.
			if (_deCellExporting != null)
				_deCellExporting(this, e);
		}
		#endregion CellExporting event


		#region CellExported event
		/// <summary>
		/// Event notifying that cell data has been written to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_CellExported")]
		public event CellExportedEventHandler CellExported
		{
			add
			{
				_deCellExported += value;
			}
			remove
			{
				_deCellExported -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onCellExported(EventArgs e) 
		{ 
			this.OnCellExported(e as CellExportedEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the CellExported event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnCellExported(CellExportedEventArgs e)
		{
			// Invokes the delegates.
			if (_deCellExported != null)
				_deCellExported(this, e);
		}
		#endregion CellExported event


		#region HeaderCellExporting event
		/// <summary>
		/// Event notifying that header cell data has been fetched and styled with the cell style [params] but before the value is written out to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderCellExporting")]
		public event HeaderCellExportingEventHandler HeaderCellExporting
		{
			add
			{
				_deHeaderCellExporting += value;
			}
			remove
			{
				_deHeaderCellExporting -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onHeaderCellExporting(EventArgs e) 
		{ 
			this.OnHeaderCellExporting(e as HeaderCellExportingEventArgs);
			return !((CancelEventArgs)e).Cancel;
		}


		/// <summary>
		/// Fires the HeaderCellExporting event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnHeaderCellExporting(HeaderCellExportingEventArgs e)
		{
			// Invokes the delegates.
			if (_deHeaderCellExporting != null)
				_deHeaderCellExporting(this, e);
		}
		#endregion HeaderCellExporting event


		#region HeaderCellExported event
		/// <summary>
		/// Event notifying that header cell data has been written to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_HeaderCellExported")]
		public event HeaderCellExportedEventHandler HeaderCellExported
		{
			add
			{
				_deHeaderCellExported += value;
			}
			remove
			{
				_deHeaderCellExported -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onHeaderCellExported(EventArgs e) 
		{ 
			this.OnHeaderCellExported(e as HeaderCellExportedEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the HeaderCellExported event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnHeaderCellExported(HeaderCellExportedEventArgs e)
		{
			// Invokes the delegates.
			if (_deHeaderCellExported != null)
				_deHeaderCellExported(this, e);
		}
		#endregion HeaderCellExported event


		#region SummaryCellExporting event
		/// <summary>
		/// Event notifying that summary cell data has been fetched and styled with the cell style [params] but before the value is written out to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryCellExporting")]
		public event SummaryCellExportingEventHandler SummaryCellExporting
		{
			add
			{
				_deSummaryCellExporting += value;
			}
			remove
			{
				_deSummaryCellExporting -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onSummaryCellExporting(EventArgs e) 
		{ 
			this.OnSummaryCellExporting(e as SummaryCellExportingEventArgs);
			return !((CancelEventArgs)e).Cancel;
		}


		/// <summary>
		/// Fires the SummaryCellExporting event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnSummaryCellExporting(SummaryCellExportingEventArgs e)
		{
			// Invokes the delegates.
			if (_deSummaryCellExporting != null)
				_deSummaryCellExporting(this, e);
		}
		#endregion SummaryCellExporting event


		#region SummaryCellExported event
		/// <summary>
		/// Event notifying that summary cell data has been written to the Excel output stream
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_SummaryCellExported")]
		public event SummaryCellExportedEventHandler SummaryCellExported
		{
			add
			{
				_deSummaryCellExported += value;
			}
			remove
			{
				_deSummaryCellExported -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onSummaryCellExported(EventArgs e) 
		{ 
			this.OnSummaryCellExported(e as SummaryCellExportedEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the SummaryCellExported event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnSummaryCellExported(SummaryCellExportedEventArgs e)
		{
			// Invokes the delegates.
			if (_deSummaryCellExported != null)
				_deSummaryCellExported(this, e);
		}
		#endregion SummaryCellExported event


		#region EndExport event
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_EndExport")]
		public event EndExportEventHandler EndExport
		{
			add
			{
				_deEndExport += value;
			}
			remove
			{
				_deEndExport -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onEndExport(EventArgs e) 
		{ 
			this.OnEndExport(e as EndExportEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the EndExport event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnEndExport(EndExportEventArgs e)
		{
			// Invokes the delegates.
			if (_deEndExport != null)
				_deEndExport(this, e);
		}
		#endregion EndExport event


		#region InitializeColumn event
		/// <summary>
		/// Event notifying that a column header is being iniatialized for export.
		/// Can be used to set properties of, or alter the value of styleParams that are passed down to the cell
		/// writing functions.
		/// </summary>
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_InitializeColumn")]
		public event InitializeColumnEventHandler InitializeColumn
		{
			add
			{
				_deInitializeColumn += value;
			}
			remove
			{
				_deInitializeColumn -= value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _onInitializeColumn(EventArgs e) 
		{ 
			this.OnInitializeColumn(e as InitializeColumnEventArgs);
			return true;
		}


		/// <summary>
		/// Fires the InitializeColumn event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual void OnInitializeColumn(InitializeColumnEventArgs e)
		{
			// Invokes the delegates.
			if (_deInitializeColumn != null)
				_deInitializeColumn(this, e);
		}
		#endregion InitializeColumn event


		#region NameValidating event
		[LocalizedDescription("LDR_UltraGridExcelExporter_E_NameValidating")]
		public event NameValidatingEventHandler NameValidating
		{
			add
			{
				_deNameValidating += value;
			}
			remove
			{
				_deNameValidating -= value;
			}
		}

		/// <summary>
		/// Fires the NameValidating event
		/// </summary>
		/// <param name="e">The event arguments that are passed to the event handler</param>
		protected virtual bool OnNameValidating(NameValidatingEventArgs e)
		{
			// Invokes the delegates.
			if (_deNameValidating != null)
				_deNameValidating(this, e);

			// Without handlers, Cancel keeps its initial value, and the change is allowed unless
			// that value says otherwise.
			return !e.Cancel;
		}
		#endregion NameValidating event

		/// <summary>
		/// Array containing the event firing methods
		/// </summary>
		private FireExportEvent[] onEventMethods;

		#endregion Event support

		#region Helper functions

		/// <summary>
		/// Allows clients to override how we remove bad name characters from file names and worksheet names
		/// </summary>
		protected virtual string RemoveBadNameChars(string candidate)
		{
			return this.RemoveBadFileChars(candidate);
		}

		/// <summary>
		/// Removes invalid filesystem characters from a string.
		/// </summary>
		/// <param name="candidate">string representing possibly undesireable filesystem chars</param>
		/// <returns>new string with only good chars</returns>
		private string RemoveBadFileChars(string candidate)
		{
			StringBuilder result = new StringBuilder();

			// shorter strings only please
			for( int i = 0, limit = Math.Min( candidate.Length, 32 ); i < limit; i++ )
			{
				// Spaces, punctuation other than '.', and symbols are dropped silently.
				if( Char.IsLetterOrDigit( candidate, i ) || candidate[i] == '.' )
				{
					result.Append( candidate[i] );
				}

				// A path separator discards what has been kept so far, so only the part after the
				// last separator survives. For example, "dir/my file.xls" becomes "myfile.xls".
				if( candidate[i] == '\\' || candidate[i] == '/' )
				{
					result.Remove( 0, result.Length );
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Zero-based value to Excel's letter based columns.
		/// </summary>
		private string ConvertZeroBasedToExcelColumn(int zeroBasedCol)
		{
			// Values of 256 or more fall through and return the shared "A" builder unchanged.
			StringBuilder result = UltraWebGridExcelExporter.DefaultExcelStartColumn;
			if( zeroBasedCol < 26)
			{
				result = new StringBuilder();
				// Negative input is clamped, so -3 gives "A".
				result.Append((char)(65 + Math.Max(0, zeroBasedCol)));
			}
			else if ( zeroBasedCol < 256 )
			{
				result = new StringBuilder();
				// Two letters: 255 / 26 = 9, giving 'I' (65 + 9 - 1); 255 % 26 = 21, giving 'V'.
				// So 255 becomes "IV".
				result.Append((char)(65 + zeroBasedCol / 26 - 1));
				result.Append((char)(65 + Math.Max(0, zeroBasedCol % 26)));
			}
			return result.ToString();
		}

		/// <summary>
		/// Converts Excel column letters to zero-based column.
		/// </summary>
		private int ConvertExcelColumnToZeroBased( string excelCol )
		{
			int zeroBasedCol = 0;
			// Input is upper-cased first, so "ab" and "AB" both give 27.
			excelCol = excelCol.ToUpper();
			if (excelCol.Length == 1 )
			{
				// A single letter maps A..Z to 0..25. Characters outside that range give 0, and
				// digits below 'A' are clamped to 0.
				zeroBasedCol = Math.Max(0, excelCol[0]-65);
				zeroBasedCol = zeroBasedCol > 25 ? 0 : zeroBasedCol;
			}
			else if ( excelCol.Length == 2 )
			{
				int sixesPlace = Math.Max(0, excelCol[0]-65 + 1);
				// A first letter past 'J' makes the whole result 0. For example, "IV" gives 9 * 26
				// + 21 = 255 and "AB" gives 27, while "ZZ" gives 0.
				sixesPlace = sixesPlace > 9 ? -1 : sixesPlace;
				zeroBasedCol = Math.Max(0, excelCol[1]-65);
				zeroBasedCol = zeroBasedCol > 25 ? 0 : zeroBasedCol;
				zeroBasedCol = -1 == sixesPlace ? 0 : (sixesPlace * 26) + zeroBasedCol;
			}
			return zeroBasedCol;
		}
		#endregion Helper functions
	}
}
