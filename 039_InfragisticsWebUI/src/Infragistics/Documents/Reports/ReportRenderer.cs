/*
 * Exports a grid web control, either flat or hierarchical, into a report section by walking its
 * header, rows, footer and summaries and pushing tables, rows, cells and text into a
 * ReportWrapper. The wrapper tracks a current element: each AddTable, AddRow or AddCell opens one,
 * and each must be balanced by EndCurrentElement, so every method closes exactly what it opens.
 * Render resolves CSS class strings from the grid's style bot into fields, then hands off to the
 * flat or hierarchical export. Hierarchical export recurses through child row islands as nested
 * tables inside cells. Around every row and cell the exporter raises an exporting event that can
 * skip the item or replace its value, followed by an exported event. The wrapper's stylesheet is
 * disposed once export ends.
 */
namespace Infragistics.Documents.Reports
{
	using System;
	using System.Text.RegularExpressions;
	using System.Web.UI.WebControls;

	using Infragistics.Web.UI.GridControls;

	using Infragistics.Documents.Reports.Report.Section; 
	using Infragistics.Documents.Reports.Report;
	using Infragistics.Documents.Reports.Report.Text;
	using Infragistics.Documents.Reports.Report.Table;



	using Infragistics.Web.UI;

	using ReportMargin = Infragistics.Documents.Reports.Report.Margin;

	/// <summary>
	/// Holds class strings and images resolved once per export and then read by the row and cell
	/// methods; the same fields serve every nested island table during the recursive hierarchical
	/// export.
	/// </summary>
	internal class ReportRenderer
	{
		/// <summary>
		/// Render checks this against both WebDataGrid and WebHierarchicalDataGrid, and
		/// ExportRowSelector uses its type to choose the selector width.
		/// </summary>
		private WebControl grid; 
		/// <summary>
		/// Created in the constructor over the target section; all report elements are added
		/// through it relative to its current element.
		/// </summary>
		private ReportWrapper wrapper;
		private Infragistics.Documents.Reports.Report.Section.ISection section;
		private WebDocumentExporter exporter;
		private StyleBuilder styles;
		/// <summary>
		/// Loaded only for a hierarchical grid when the stylesheet exists; ExportRow draws expander
		/// images only when both images are non-null.
		/// </summary>
		private Graphics.Image expandImg;
		private Graphics.Image collapseImg;
		/// <summary>
		/// Fixed 25 pixel width, set once in the constructor and reused by every expander cell and
		/// by the spacer cell in front of nested island tables.
		/// </summary>
		private StyleBuilder expansionColumnStyle = new StyleBuilder();
		/// <summary>
		/// Space-separated class string for the control class; it is used as the class list of
		/// top-level tables and split in Render to find controlStyle.
		/// </summary>
		private string tableStyle;
		/// <summary>
		/// First token of tableStyle that does not start with "igg"; for a tableStyle of "igg_A
		/// custom" it is "custom", and it stays null when every token has that prefix.
		/// </summary>
		private string controlStyle;
		private string rowSelectorStyle;
		private string headerRowSelectorStyle;
		private string expansionStyle;
		/// <summary>
		/// These three are filled only when the hierarchical grid view reports grouped rows;
		/// otherwise they stay null.
		/// </summary>
		private string groupRowStyle;
		private string groupIndentCellStyle;
		private string groupIndentHeaderCellStyle;
		private string headerCellClass;
		private string headerRowClass;
		private string itemClass;
		private string altClass;
		private string footerAreaClass;
		private string footerCaptionClass;
		/// <summary>
		/// Created on first use by the TemplateRender property.
		/// </summary>
		private TemplateControlRender _tmlRender;

		/// <summary>
		/// Builds the wrapper over the section and stylesheet with AutoSize on; nothing is exported
		/// until Render is called.
		/// </summary>
		public ReportRenderer(WebDocumentExporter exporter, WebControl grid, Infragistics.Documents.Reports.Report.Section.ISection section, Documents.Reports.StyleSheet stylesheet)
		{
			this.exporter = exporter;
			this.section = section;
			this.wrapper = new ReportWrapper(section, stylesheet, exporter);
			this.wrapper.AutoSize = true;
			this.grid = grid;
			this.expansionColumnStyle.AddStyle("width", Unit.Pixel(25));
		}

		#region Rendering methods

		/// <summary>
		/// Entry point: fills the shared width style and tableStyle from whichever grid type
		/// matches, derives controlStyle, runs the matching export, then disposes the stylesheet.
		/// </summary>
		public void Render()
		{
			WebDataGrid dataGrid = null;
			WebHierarchicalDataGrid hGrid = null;

			this.styles = new StyleBuilder();

			if (this.grid is WebDataGrid)
			{
				dataGrid = (WebDataGrid)this.grid;
				// Combines the grid's control class with its own CssClass into the class string
				// used for the outer table.
				tableStyle = dataGrid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.ControlClass,
					dataGrid.ControlStyle.CssClass);	

				// This width style is emitted through styles.ToString() on every table opened for
				// the grid, including nested island tables.
				this.styles.AddStyle("width", dataGrid.Width);
			}

			if (this.grid is WebHierarchicalDataGrid)
			{
				hGrid = (WebHierarchicalDataGrid)this.grid;
				tableStyle = hGrid.GridView.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.ControlClass,
					hGrid.ControlStyle.CssClass);

				this.styles.AddStyle("width", hGrid.Width);
			}

			// Takes the first class name lacking the "igg" prefix and stops scanning there.
			string[] styles = this.tableStyle.Split(' ');
			foreach (string style in styles)
			{
				if (!style.StartsWith("igg"))
				{
					this.controlStyle = style;
					break;
				}
			}

			if (dataGrid != null)
			{
				ExportGrid(dataGrid);
			}

			if (hGrid != null)
			{
				ExportHierarchicalGrid(hGrid);
			}

			// Disposed only after export, because images and checkbox graphics are read from its
			// GraphicsCache while rows are written.
			if (wrapper.StyleSheet != null)
			{
				((IDisposable)wrapper.StyleSheet).Dispose();
			}
		}

		/// <summary>
		/// Resolves the header, item, alternate, selector, expansion and footer classes from the
		/// top-level grid view, loads the expand and collapse images, then exports the top-level
		/// rows as the first island.
		/// </summary>
		private void ExportHierarchicalGrid(WebHierarchicalDataGrid hGrid)
		{
			this.headerCellClass = hGrid.GridView.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.HeaderCell);
			this.headerRowClass = hGrid.GridView.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.HeaderRow);
			this.itemClass = hGrid.GridView.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.Item, hGrid.ItemCssClass);
			this.altClass = hGrid.GridView.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.AlternateItem, hGrid.AltItemCssClass);
			this.rowSelectorStyle = hGrid.GridView.RunBot.StyleBot.GetStyleClassString("RowSelector");
			this.expansionStyle = hGrid.GridView.RunBot.StyleBot.GetStyleClassString("ExpansionColumn");
			this.footerAreaClass = hGrid.GridView.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.FooterRow);
			this.footerCaptionClass = hGrid.GridView.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.FooterCell);
			this.headerRowSelectorStyle = hGrid.GridView.RunBot.StyleBot.GetStyleClassString("HeaderRowSelector");
			// Group classes come from the hierarchical control's own style bot, not from the grid
			// view's.
			if (hGrid.GridView.HasGroupedRows)
			{
				this.groupIndentCellStyle = hGrid.RunBot.StyleBot.GetStyleClassString("GroupIndentCell");
				this.groupIndentHeaderCellStyle = hGrid.RunBot.StyleBot.GetStyleClassString("GroupIndentHeaderCell");
				this.groupRowStyle = hGrid.RunBot.StyleBot.GetStyleClassString("GroupedRow");
			}

			if (wrapper.StyleSheet != null)
			{ 
				// Images are looked up by the button's URL or its default path; each found image
				// gets a Flate compressor for the report output.
				this.expandImg = wrapper.StyleSheet.GraphicsCache.GetImage(GetImageButtonName(hGrid.ExpandButton));
				this.collapseImg = wrapper.StyleSheet.GraphicsCache.GetImage(GetImageButtonName(hGrid.CollapseButton));

				if (this.expandImg != null)
					this.expandImg.Preferences.Compressor = new Graphics.FlateCompressor();
				if (this.collapseImg != null)
					this.collapseImg.Preferences.Compressor = new Graphics.FlateCompressor();
			}

			ExportRowIslands((ContainerGrid)hGrid.GridView);
		}

		/// <summary>
		/// Returns the button's ImageUrl when set; otherwise builds a relative path, so a
		/// DefaultImageName of "x.gif" yields "images/x.gif".
		/// </summary>
		private string GetImageButtonName(GridBehaviorsImageButton button)
		{
			if (!String.IsNullOrEmpty(button.ImageUrl))
			{
				return button.ImageUrl;
			}
			else
			{
				return String.Format("images/{0}", button.DefaultImageName);
			}
		}

		/// <summary>
		/// Writes a flat grid as two nested tables: header, data rows, optional footer and optional
		/// summaries, in that order.
		/// </summary>
		private void ExportGrid(WebDataGrid grid)
		{
			this.footerAreaClass = grid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.FooterRow);
			this.footerCaptionClass = grid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.FooterCell);
			this.rowSelectorStyle = grid.RunBot.StyleBot.GetStyleClassString("RowSelector");
			this.expansionStyle = grid.RunBot.StyleBot.GetStyleClassString("ExpansionColumn");
			this.headerCellClass = grid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.HeaderCell);

			// A row selector column is emitted only when the RowSelectors behavior exists and is
			// enabled; the same flag is passed to header, footer and summaries so their columns
			// line up with the data rows.
			bool hasSelector = grid.Behaviors != null && grid.Behaviors.RowSelectors != null && grid.Behaviors.RowSelectors.Enabled;

			// Outer table carries the control classes and width; the inner one carries only the
			// width.
			wrapper.AddTable(this.tableStyle, styles.ToString());

			// Two tables are opened, the second nested in the first, and both are
			// closed at the end of this method.
			wrapper.AddTable(null, styles.ToString());
			if (grid.ShowHeader)
			{
				// With no fields yet, the grid is data-bound first so that the header loop has
				// columns to read.
				if (grid.Fields.Count == 0)
					grid.EnsureDataBoundInternal();

				ExportHeader(grid.Fields, grid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.HeaderRow),
					this.controlStyle, grid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.HeaderCell), hasSelector, false);
			}

			ExportFlatRows(grid);

			if (grid.ShowFooter)
				ExportFooter(grid.Fields, hasSelector);

			SummaryRow behavior = grid.Behaviors.GetBehavior<SummaryRow>();
			if (behavior != null && behavior.Enabled)
				ExportSummaries(grid, hasSelector, false);

			// Closes the inner table, then the outer one.
			wrapper.EndCurrentElement();
			wrapper.EndCurrentElement();
		}

		/// <summary>
		/// Writes one header row: an optional selector cell, then one cell per visible field. If
		/// the exporting handler cancels, nothing is added and no exported event fires.
		/// </summary>
		private void ExportHeader(Infragistics.Web.UI.GridControls.FieldCollection fields, string headerRowClass,
			string controlClass, string headerCellClass, bool showSelector, bool showExpander)
		{
			// The enclosing table is passed to handlers only when the current element is a
			// ReportTable; otherwise null is passed.
			ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			DocumentRowExportingEventArgs headerArgs = new DocumentRowExportingEventArgs(null, t, true, false, false);
			if (!exporter.OnRowExporting(headerArgs))
				return;

			ReportRow row = wrapper.AddRow((string)null, headerRowClass);

			if (showSelector)
			{
				// The selector cell uses the headerCellClass field rather than the parameter of
				// the same name, plus the expansion class.
				ExportRowSelector(null, true, this.headerCellClass + " " + this.expansionStyle, null);
			}

			foreach (ControlDataField dataField in fields)
			{
				if (!dataField.Hidden)
					ExportHeaderCell(dataField as GridField, controlClass, headerCellClass);
			}

			wrapper.EndCurrentElement();

			// After the row is closed the current element is the enclosing element again, which is
			// what the exported event receives.
			t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			exporter.OnRowExported(new DocumentRowExportedEventArgs(null, row.RowElement, t, true, false, false));

		}

		/// <summary>
		/// Footer counterpart of ExportHeader: same cancel rule and selector handling, with each
		/// visible field's footer text.
		/// </summary>
		private void ExportFooter(FieldCollection fields, bool showSelector)
		{
			ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			DocumentRowExportingEventArgs footerArgs = new DocumentRowExportingEventArgs(null, t, false, true, false);
			if (!exporter.OnRowExporting(footerArgs))
				return;

			ReportRow row = wrapper.AddRow((string)null, this.footerAreaClass);

			if (showSelector)
			{
				ExportRowSelector(null, false, this.footerCaptionClass, null);
			}


			foreach (ControlDataField dataField in fields)
			{
				if (!dataField.Hidden)
					this.ExportFooterCell(dataField as GridField, this.footerCaptionClass);
			}

			wrapper.EndCurrentElement();

			t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			exporter.OnRowExported(new DocumentRowExportedEventArgs(null, row.RowElement, t, false, true, false));
		}

		/// <summary>
		/// Writes every data row of a flat grid in grid order, raising row events around each and
		/// applying alternate styling.
		/// </summary>
		private void ExportFlatRows(WebDataGrid grid)
		{
			// Counts from 1 and advances for every row, including cancelled ones, so alternation
			// follows grid position: the first row gets only the item class and the second gets
			// item plus alternate.
			int iterationIndex = 1;

			string gridItemClass = grid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.Item, grid.ItemCssClass);
			string gridAltItemClass = grid.RunBot.StyleBot.GetStyleClassString((int)GridControlClass.AlternateItem, grid.AltItemCssClass);
			bool hasSelector = grid.Behaviors != null && grid.Behaviors.RowSelectors != null && grid.Behaviors.RowSelectors.Enabled;

			FieldCollection fields = grid.Fields;

			for (int i = 0; i < grid.Rows.Count; i++)
			{
				GridRecord row = grid.Rows[i];
				ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
				DocumentRowExportingEventArgs args = new DocumentRowExportingEventArgs(row, t, false, false, false);

				// A cancelled row adds nothing to the report but still shifts the alternation
				// count.
				if (!this.exporter.OnRowExporting(args))
				{
					iterationIndex++;
					continue;
				}

				string cellStyle = gridItemClass;
				if (iterationIndex % 2 == 0)
					cellStyle = cellStyle + " " + gridAltItemClass;
				// The row's own class is appended after the item and alternate classes.
				if (!string.IsNullOrEmpty(row.CssClass)) {
					cellStyle = cellStyle + " " + row.CssClass;
				}

				// The row element carries no class; item classes are applied per cell instead.
				ReportRow rr = wrapper.AddRow();

				if (hasSelector)
				{
					ExportRowSelector(row, false, rowSelectorStyle, grid.Behaviors);
				}

				foreach (ControlDataField dataField in fields)
				{
					if (!dataField.Hidden)
						ExportCell(row.Items[dataField.Index], cellStyle);
				}

				wrapper.EndCurrentElement();

				t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
				exporter.OnRowExported(new DocumentRowExportedEventArgs(row, rr.RowElement, t, false, false, false));

				iterationIndex++;
			}
		}

		/// <summary>
		/// When the text holds an img tag with a src attribute, adds that image file to the cell
		/// and clears the text so the caller adds no markup; on any failure the text is left
		/// unchanged.
		/// </summary>
		private void TryExportImage(ReportCell rc, ref String text)
		{
			if (!String.IsNullOrEmpty(text) && rc != null)
			{
				// The quoted src value is captured in the last group, which is the one read below.
				Match firstImg = Regex.Match(text, "<img.*src=\"([^\"]+?)\"");
				if (firstImg.Length > 0 && firstImg.Groups.Count > 0)
				{
					string filename = firstImg.Groups[firstImg.Groups.Count - 1].Value;
					if (!String.IsNullOrEmpty(filename))
					{
						try
						{
							// The src is mapped to a server file path through the current HTTP
							// context; any exception while mapping or loading is swallowed and the
							// markup stays as text.
							rc.CellElement.AddImage(new Infragistics.Documents.Reports.Graphics.Image(System.Web.HttpContext.Current.Server.MapPath(filename)));
							text = String.Empty;
						}
						catch (Exception)
						{ }
					}
				}
			}
		}

		/// <summary>
		/// Adds one data cell and picks its content in priority order: handler-replaced value,
		/// rendered template, checkbox image with text, DataFormatString, short date for DateTime
		/// columns, else the cell's Text.
		/// </summary>
		private void ExportCell(GridRecordItem gridCell, string cellStyle)
		{
			StyleBuilder sb = new StyleBuilder();
			sb.AddStyle("width", gridCell.Column.WidthResolved);

			#region find the appropriate css
			string cssClass = String.Empty;
			// A column class takes precedence; the cell's own class is used only when the column
			// has none.
			if (!String.IsNullOrEmpty(gridCell.Column.CssClass))
				cssClass = gridCell.Column.CssClass;
			else if (!String.IsNullOrEmpty(gridCell.CssClass))
				cssClass = gridCell.CssClass;

			#endregion
			// End css

			ReportCell cell = wrapper.AddCell(cssClass, cellStyle, sb.ToString(), null);

			// Even when cancelled, the cell has already been added and is closed empty, keeping
			// the row's column count intact; only the exported event is skipped.
			DocumentCellExportingEventArgs e = new DocumentCellExportingEventArgs(gridCell, cell.CellElement, gridCell.Value, false, false, false);
			if (exporter.OnCellExporting(e))
			{
				if (e.HasExportValueChanged)
				{
					wrapper.AddText(e.ExportValue);
				}
				else
				{
					string cellText = String.Empty;
					bool addAsText = true;
					if (gridCell.HasTemplate)
					{
						// Template output is rendered markup; an embedded image is pulled out as a
						// report image when possible.
						cellText = this.RenderTemplate(gridCell.TemplateContainer);
						TryExportImage(cell, ref cellText);
					}
					else if (gridCell.Column is ICheckBoxField)
					{
						ICheckBoxField checkBoxField = gridCell.Column as ICheckBoxField;

						// The checkbox state is derived from the raw value and selects which
						// checkbox image to show.
						CheckBoxState state = checkBoxField.CalculateState(gridCell.Value);
						string imgName = checkBoxField.CalculateImageUrl(state);
						cellText = checkBoxField.CellText;

						// Image and caption text go into one text element of the cell, so the
						// generic text add below is turned off.
						ReportCaption caption = cell.AddText("");
						Graphics.Image cbImage = wrapper.StyleSheet.GraphicsCache.GetImage(imgName);
						if (cbImage != null)
							cbImage.Preferences.Compressor = new Graphics.FlateCompressor();

						caption.TextElement.AddContent(cbImage);
						caption.TextElement.AddContent(cellText);
						addAsText = false;
					}
					else if (gridCell.Column is FormattedGridField && !string.IsNullOrEmpty(((FormattedGridField)gridCell.Column).DataFormatString))
					{
						//if DataFormat and/or textformat is set we have to use it
						cellText = string.Format(((FormattedGridField)gridCell.Column).DataFormatString, gridCell.Value);
					}
					else if (gridCell.Column.Type == typeof(DateTime) || gridCell.Column.Type == typeof(DateTime?))
					{
						//For date, use some default formatting.
						cellText = String.Format("{0:d}", gridCell.Value);
					}
					else
					{
						cellText = gridCell.Text;
					}

					if (addAsText)
					{
						wrapper.AddText(cellText);
					}
				}

				// The cell is closed before the exported event fires.
				wrapper.EndCurrentElement();
				this.exporter.OnCellExported(new DocumentCellExportedEventArgs(gridCell, cell.CellElement, false, false, false));
			}
			else
			{
				wrapper.EndCurrentElement();
			}
		}

		/// <summary>
		/// Lazily creates one renderer per ReportRenderer and reuses it for every templated cell.
		/// </summary>
		private TemplateControlRender TemplateRender
		{
			get
			{
				if (_tmlRender == null)
				{
					_tmlRender = new TemplateControlRender();
				}
				return _tmlRender;
			}
		}


		/// <summary>
		/// Renders a template container to a trimmed string; any exception yields an empty string,
		/// so a failing template exports as an empty cell instead of stopping the export.
		/// </summary>
		protected virtual string RenderTemplate(Infragistics.Web.UI.TemplateContainer container)
		{
			try
			{
				string renderedString = TemplateRender.RenderControlToString(container);
				return renderedString != null ? renderedString.Trim() : String.Empty;
			}
			catch
			{
				return String.Empty;
			}
		}


		/// <summary>
		/// Adds a row selector cell, 50 pixels wide for the hierarchical grid and 36 otherwise,
		/// holding a row number only for data rows with RowNumbering on.
		/// </summary>
		private void ExportRowSelector(GridRecord row, bool isHeaderRow, string style, Behaviors behaviors)
		{
			int width = (this.grid is WebHierarchicalDataGrid) ? 50 : 36;

			StyleBuilder sb = new StyleBuilder();
			sb.AddStyle("width", Unit.Pixel(width));
			wrapper.AddCell(null, style, sb.ToString());

			if (!isHeaderRow && behaviors != null && behaviors.RowSelectors != null && behaviors.RowSelectors.RowNumbering)
			{
				int page = 0;
				if (behaviors.Paging != null)
				{
					// Numbers continue across pages: on PageIndex 2 with PageSize 10, the row with
					// RenderIndex 0 shows 0 + 1 + 20 = 21.
					page = behaviors.Paging.PageIndex * behaviors.Paging.PageSize;
				}
				if (row != null)
					wrapper.AddText(row.RenderIndex + 1 + page);
			}

			wrapper.EndCurrentElement();
		}

		/// <summary>
		/// Adds one header cell with the field's width and header classes; a handler may replace
		/// the text, and an unbound checkbox column with a header checkbox shows its state image
		/// before the text.
		/// </summary>
		private void ExportHeaderCell(GridField column, string controlClass, string headerCellClass)
		{
			StyleBuilder sb = new StyleBuilder();
			sb.AddStyle("width", column.WidthResolved);

			// The header's resolved class is appended to the shared header cell class.
			if (!string.IsNullOrEmpty(column.Header.CssClassResolved))
				headerCellClass = headerCellClass + " " + column.Header.CssClassResolved;

			ReportCell cell = wrapper.AddCell(controlClass, headerCellClass, sb.ToString());

			DocumentCellExportingEventArgs e = new DocumentCellExportingEventArgs(null, cell.CellElement, column.Header.Text, true, false, false);
			if (this.exporter.OnCellExporting(e))
			{
				object value = e.HasExportValueChanged ? e.ExportValue : column.Header.Text;


				if (column is UnboundCheckBoxField)
				{
					// When the header checkbox mode is None the column is treated like any other
					// header.
					if ((column as UnboundCheckBoxField).HeaderCheckBoxMode != HeaderCheckBoxMode.None)
					{
						UnboundCheckBoxField checkBoxField = column as UnboundCheckBoxField;

						CheckBoxState state = checkBoxField.HeaderCheckBoxState;
						string imgName = checkBoxField.CalculateImageUrl(state);

						ReportCaption capt = cell.AddText("");
						Graphics.Image cbImage = wrapper.StyleSheet.GraphicsCache.GetImage(imgName);
						if (cbImage != null)
							cbImage.Preferences.Compressor = new Graphics.FlateCompressor();

						capt.TextElement.AddContent(cbImage);
						capt.TextElement.AddContent(value.ToString());

					}
					else
					{
						wrapper.AddText(value);
					}
				}
				else
				{
					wrapper.AddText(value);
				}
				wrapper.EndCurrentElement();
				this.exporter.OnCellExported(new DocumentCellExportedEventArgs(null, cell.CellElement, true, false, false));
			}
			else
			{
				wrapper.EndCurrentElement();
			}
		}

		/// <summary>
		/// Adds one footer cell with the field's width and footer class; empty text, original or
		/// handler-supplied, is written as a single space.
		/// </summary>
		private void ExportFooterCell(GridField column, string footerCaptionClass)
		{
			StyleBuilder sb = new StyleBuilder();
			sb.AddStyle("width", column.WidthResolved);

			string value = column.Footer.Text;

			ReportCell cell = wrapper.AddCell(column.Footer.CssClassResolved, footerCaptionClass, sb.ToString());

			DocumentCellExportingEventArgs e = new DocumentCellExportingEventArgs(null, cell.CellElement, value, false, true, false);
			if (this.exporter.OnCellExporting(e))
			{
				object exportText = e.HasExportValueChanged ? e.ExportValue : value;

				if (String.IsNullOrEmpty(exportText.ToString()))
				{
					exportText = " ";
				}

				wrapper.AddText(exportText);
				wrapper.EndCurrentElement();

				this.exporter.OnCellExported(new DocumentCellExportedEventArgs(null, cell.CellElement, false, true, false));

			}
			else
			{
				wrapper.EndCurrentElement();
			}
		}



		/// <summary>
		/// Writes one grid level as its own table: header, grouped or plain rows, footer and
		/// summaries. ExportRow calls back here for each expanded child island, so each level
		/// becomes a table nested in a cell of its parent.
		/// </summary>
		private void ExportRowIslands(ContainerGrid container)
		{
			this.wrapper.AddTable(this.tableStyle, styles.ToString());
			bool showExpanders = false;
			bool showGroups = container.HasGroupedRows && container.GroupedRows.Count > 0;
			bool showSelector = container.Behaviors != null && container.Behaviors.RowSelectors != null && container.Behaviors.RowSelectors.Enabled;

			// If any row of this level can expand, every row, the header and the footer get an
			// expander column so columns line up.
			foreach (ContainerGridRecord cgr in container.Rows)
			{
				if (cgr.IsEmptyParent || (cgr.HasRowIslands && cgr.RowIslands.Count > 0))
				{
					showExpanders = true;
					break;
				}
			}
			if (container.ShowHeader)
				ExportHierarchicalHeader(container, showExpanders, showSelector, showGroups);

			if (showGroups)
			{
				ExportGroups(container.GroupedRows, showExpanders, showGroups, showSelector);
			}
			else
			{
				foreach (ContainerGridRecord row in container.Rows)
				{

					string cellClass = this.itemClass;
					// Alternation uses the record's Index rather than a counter: index 0 gets the
					// item class, index 1 gets "alt item", and cancelled rows do not affect it.
					if (row.Index % 2 == 1)
						cellClass = this.altClass + " " + this.itemClass;
					if (!string.IsNullOrEmpty(row.CssClass)) {
						cellClass = cellClass + " " + row.CssClass;
					}

					ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
					DocumentRowExportingEventArgs args = new DocumentRowExportingEventArgs(row, t, false, false, false);

					// A cancelled row and any of its child islands are skipped entirely.
					if (!this.exporter.OnRowExporting(args))
						continue;
				
					ReportRow rrow = this.ExportRow(row, cellClass, showExpanders, showGroups, showSelector);

					t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
					exporter.OnRowExported(new DocumentRowExportedEventArgs(row, rrow.RowElement, t, false, false, false));
				}
			}
			if (container.ShowFooter)
				ExportHierarchicalFooter(container, showExpanders, showSelector, showGroups);
					
			SummaryRow behavior = container.Behaviors.GetBehavior<SummaryRow>();
			if (behavior != null && behavior.Enabled)
				ExportSummaries(container, showSelector, showGroups);		

			wrapper.EndCurrentElement();
		}

		/// <summary>
		/// Writes one record as a row whose leading cells match the header's order: group indent,
		/// expander, selector, then visible fields. When the record is expanded, each child island
		/// follows as an extra row holding a nested table.
		/// </summary>
		private ReportRow ExportRow(ContainerGridRecord record, string cellClass, bool showExpanders, bool showGroups, bool showSelector)
		{
			ReportCell cell;

			ReportRow row = this.wrapper.AddRow();

			if (showGroups)
			{
				wrapper.AddCell(null, itemClass + " " + this.groupIndentCellStyle, null, "width:36px");
				wrapper.EndCurrentElement();
			}

			// The expander image shows collapse for an expanded record and expand otherwise;
			// records without children get an empty expander cell.
			if (showExpanders && this.collapseImg != null && this.expandImg != null)
			{
				string expCssClass = record.OwnerControl.MainGrid.ExpansionColumnCss;

				cell = wrapper.AddCell(expCssClass, cellClass + " " + this.expansionStyle,
					this.expansionColumnStyle.ToString());

				if (record.IsEmptyParent ||
					(record.HasRowIslands && record.RowIslands.Count > 0))
				{

					if (record.Expanded)
					{
						Infragistics.Documents.Reports.Report.IImage img = cell.CellElement.AddImage(this.collapseImg);
						// The image's bottom-right pixel colour is treated as transparent.
						img.TransparentColor = this.GetTransparentColor(this.collapseImg);
					}
					else
					{
						Infragistics.Documents.Reports.Report.IImage img = cell.CellElement.AddImage(this.expandImg);
						img.TransparentColor = this.GetTransparentColor(this.expandImg);
					}
				}
				wrapper.EndCurrentElement();
			}

			if (showSelector)
			{
				// Row numbering and paging for the selector come from the behaviors of the record
				// owner's main control.
				ExportRowSelector(record, false, this.rowSelectorStyle, record.Owner.ControlMain.Behaviors);
			}

			FieldCollection fields = record.OwnerControl.Fields;
			foreach (ControlDataField dataField in fields)
			{
				if (!dataField.Hidden)
					ExportCell(record.Items[dataField.Index], cellClass);
			}

			// The record's row is closed before child islands are written, so each island lands in
			// a separate row below it.
			wrapper.EndCurrentElement();

			if (record.RowIslands != null && record.Expanded)
			{
				foreach (ContainerGrid ri in record.RowIslands)
				{
					// Island row layout: optional group indent, a spacer under the expander
					// column, then one cell holding the nested table, after which the cell and the
					// row are closed.
					wrapper.AddRow();
					if (showGroups)
					{
						wrapper.AddCell(null, itemClass + " " + this.groupIndentCellStyle, null, "width:36px");
						wrapper.EndCurrentElement();
					}
					wrapper.AddCell(null, altClass + " " + this.expansionStyle,
						this.expansionColumnStyle.ToString());
					wrapper.EndCurrentElement();
					wrapper.AddCell();
					this.ExportRowIslands(ri);
					wrapper.EndCurrentElement();
					wrapper.EndCurrentElement();
				}
			}
			return row;
		}

		/// <summary>
		/// Returns the bottom-right pixel of the image, so a 16 by 16 image yields the pixel at
		/// (15, 15); a null image yields null.
		/// </summary>
		protected virtual Graphics.Color GetTransparentColor(Graphics.Image image)
		{
			if (image == null)
				return null;

			return image.GetPixel(image.Width - 1, image.Height - 1);
		}

		/// <summary>
		/// Writes each group as a caption row of indent cell plus group text, then recurses into
		/// child groups or, at the leaves, writes the group's records like ungrouped rows.
		/// </summary>
		private void ExportGroups(GroupedRecordCollection groupedRows, bool showExpanders, bool showGroups,
			bool showSelector)
		{
			foreach (GroupedRecord gr in groupedRows)
			{
				wrapper.AddRow(null, groupRowStyle);
				// Each caption row gets one indent cell whatever the nesting depth, so deeper
				// groups are not indented further.
				wrapper.AddCell(null, groupIndentCellStyle, null, "width:36px");
				wrapper.EndCurrentElement();
				wrapper.AddCell(null, itemClass, null).AddText(gr.Text);
				wrapper.EndCurrentElement();
				wrapper.EndCurrentElement();

				if (gr.HasChildGroupRows)
				{
					ExportGroups(gr.ChildGroupRows, showExpanders, showGroups, showSelector);
				}
				else
				{
					// The record enumerator is reset first so it always starts at the first
					// record.
					gr.Rows.Reset();
					while (gr.Rows.MoveNext())
					{
						ContainerGridRecord row = (ContainerGridRecord)gr.Rows.Current;
						string cellClass = this.itemClass;
						if (row.Index % 2 == 1)
							cellClass = this.altClass + " " + this.itemClass;
						if (!string.IsNullOrEmpty(row.CssClass)) {
							cellClass = cellClass + " " + row.CssClass;
						}

						ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
						DocumentRowExportingEventArgs args = new DocumentRowExportingEventArgs(row, t, false, false, false);

						if (!this.exporter.OnRowExporting(args))
							continue;

						ReportRow rrow = this.ExportRow(row, cellClass, showExpanders, showGroups, showSelector);

						t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
						exporter.OnRowExported(new DocumentRowExportedEventArgs(row, rrow.RowElement, t, false, false, false));
					}
				}
			}
		}

		/// <summary>
		/// Hierarchical header row: filler cells for the group indent and expander columns, the
		/// selector, then one header cell per visible field.
		/// </summary>
		private void ExportHierarchicalHeader(ContainerGrid container, bool showExpanders, bool showSelector, bool showGroups)
		{
			ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			DocumentRowExportingEventArgs args = new DocumentRowExportingEventArgs(null, ((ReportTable)wrapper.currentElement).TableElement, true, false, false);
			if (!this.exporter.OnRowExporting(args))
				return;

			ReportRow row = this.wrapper.AddRow(null, this.headerRowClass);

			if (showGroups)
			{
				// The group indent column's header cell is 36 pixels wide, matching the indent
				// cells of data rows.
				StyleBuilder style = new StyleBuilder();
				style.AddStyle("Width", Unit.Pixel(36));
				wrapper.AddCell(null, headerCellClass + " " + rowSelectorStyle, null, style.ToString());

				wrapper.EndCurrentElement();
			}

			if (showExpanders)
			{
				wrapper.AddCell(null, headerCellClass + " " + this.expansionStyle,
					this.expansionColumnStyle.ToString());
				wrapper.EndCurrentElement();
			}

			if (showSelector)
			{
				ExportRowSelector(null, true, this.headerCellClass + " " + this.expansionStyle, null);
			}

			foreach (ControlDataField field in container.Fields)
			{
				if (!field.Hidden)
					this.ExportHeaderCell(field as GridField, controlStyle, this.headerCellClass);
			}

			wrapper.EndCurrentElement();

			t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			exporter.OnRowExported(new DocumentRowExportedEventArgs(null, row.RowElement, t, true, false, false));

		}

		/// <summary>
		/// Footer counterpart of ExportHierarchicalHeader, with filler cells styled as header cells
		/// and footer text per visible field.
		/// </summary>
		private void ExportHierarchicalFooter(ContainerGrid container, bool showExpanders, bool showSelector, bool showGroups)
		{
			ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			DocumentRowExportingEventArgs args = new DocumentRowExportingEventArgs(null, t, false, true, false);
			if (!this.exporter.OnRowExporting(args))
				return;

			ReportRow row = this.wrapper.AddRow(null, this.footerAreaClass);

			if (showGroups)
			{
				StyleBuilder style = new StyleBuilder();
				style.AddStyle("Width", Unit.Pixel(36));
				wrapper.AddCell(null, headerCellClass + " " + rowSelectorStyle, null, style.ToString());

				wrapper.EndCurrentElement();
			}

			if (showExpanders)
			{
				wrapper.AddCell(null, headerCellClass + " " + this.expansionStyle,
					this.expansionColumnStyle.ToString());
				wrapper.EndCurrentElement();
			}

			if (showSelector)
			{
				ExportRowSelector(null, false, this.footerCaptionClass, null);
			}

			foreach (ControlDataField field in container.Fields)
			{
				if (!field.Hidden)
					this.ExportFooterCell(field as GridField, this.footerCaptionClass);
			}

			wrapper.EndCurrentElement();

			t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
			exporter.OnRowExported(new DocumentRowExportedEventArgs(null, row.RowElement, t, false, true, false));
		}

		/// <summary>
		/// Writes the summary rows: index j selects the j-th summary of each field. In compact mode
		/// only the first maxMeaningfulRows are written; otherwise rows not flagged visible are
		/// skipped.
		/// </summary>
		private void ExportSummaries(WebDataGrid grid, bool showSelector, bool showGroups)
		{
			SummaryRow behavior = grid.Behaviors.GetBehavior<SummaryRow>();
			bool compactDisplay = behavior.EnableCompactRenderingResolved;
			int rows = behavior.ColumnSummaries.GetMaxSummaryRows();
			int maxMeaningfulRows = behavior.ColumnSummaries.GetMaxSummaryNumberVisible();

			string summariesClass = string.Empty;
			// Summary classes are resolved only when style export is enabled; otherwise cells get
			// empty class strings.
			if (this.exporter.EnableStylesExport)
				summariesClass = behavior.ResolveCssClass(behavior.SummariesCssClass, 0);


			for (int j = 0; j < rows; j++)
			{
				// With rows 3 and compact display where maxMeaningfulRows is 2, only j = 0 and 1
				// are exported.
				if (!compactDisplay || j < maxMeaningfulRows)
				{
					if (!compactDisplay && !behavior.ColumnSummaries.IsVisibleRow(j))
					{
						continue;
					}
					ITable t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
					DocumentRowExportingEventArgs args = new DocumentRowExportingEventArgs(null, t, false, false, true);

					if (!this.exporter.OnRowExporting(args))
						continue;

					ReportRow row = wrapper.AddRow();

					if (showGroups)
					{
						wrapper.AddCell(null, this.itemClass + " " + this.groupIndentCellStyle, null, "width:36px");
						wrapper.EndCurrentElement();
					}

					if (showSelector)
					{
						ExportRowSelector(null, false, rowSelectorStyle, null);
					}


					foreach (ControlDataField field in grid.Fields)
					{
						if (field.Hidden)
							continue;

						Summary summary = behavior.ColumnSummaries.GetSummaryByOrder(field.Key, j);
						SummarySetting setting = null;
						string text;

						// A field without a summary at this position shows the behavior's empty
						// footer text.
						if (summary == null)
						{
							text = behavior.EmptyFooterText;
						}
						else
						{
							SummaryRowSetting rowSetting = behavior.ColumnSettings[field.Key];
							// The setting is found by custom summary name for custom summaries and
							// by summary type otherwise; it is only used for its CSS class.
							if (rowSetting != null)
								setting = summary.SummaryType == SummaryType.Custom ?
									rowSetting.SummarySettings.CustomSummaryByName(summary.CustomSummaryName) :
									rowSetting.SummarySettings[summary.SummaryType];

							text = behavior.GetSummaryValue((GridField)field, summary, behavior.ColumnSummaries[field.Key], rowSetting, false);
						}

						string rowClass = string.Empty;
						if (this.exporter.EnableStylesExport)
						{
							// The setting's class comes first and the summary's own class is
							// appended after a space.
							if (setting != null && !String.IsNullOrEmpty(setting.CssClass))
								rowClass = setting.CssClass;
							if (summary != null && !String.IsNullOrEmpty(summary.CssClass))
								rowClass = rowClass + " " + summary.CssClass;
						}

						ReportCell cell = wrapper.AddCell(summariesClass, rowClass);

						DocumentCellExportingEventArgs e = new DocumentCellExportingEventArgs(null, cell.CellElement, text, false, false, true);
						// The summary object is attached so handlers can see which summary the
						// cell holds.
						e.Summary = summary;

						if (this.exporter.OnCellExporting(e))
						{
							if (e.HasExportValueChanged)
							{
								wrapper.AddText(e.ExportValue);
							}
							else
							{
								wrapper.AddText(text);
							}

							wrapper.EndCurrentElement();


							DocumentCellExportedEventArgs e1 = new DocumentCellExportedEventArgs(null, cell.CellElement, false, false, true);
							e1.Summary = summary;
							this.exporter.OnCellExported(e1);
						}
						else
						{
							// A cancelled summary cell stays in the row, closed and empty, so
							// columns remain aligned.
							wrapper.EndCurrentElement();
						}
					}
					wrapper.EndCurrentElement();

					t = wrapper.currentElement is ReportTable ? ((ReportTable)wrapper.currentElement).TableElement : null;
					exporter.OnRowExported(new DocumentRowExportedEventArgs(null, row.RowElement, t, false, false, true));
				}
			}

		}

		#endregion
	}
}
