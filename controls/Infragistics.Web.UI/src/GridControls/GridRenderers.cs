// The grid renderers. The library's XSLT and client-script rendering is not rebuilt: the grid renders a plain
// HTML table on the server (header captions, one row per record with its cells or cell templates, footer,
// a post-back pager and, for the hierarchical grid, the row islands nested under their rows). The members the
// grid code calls on the XSLT renderer (Records, FieldsMatch, GenerateRecordsXsl, the XSL render handlers ...)
// stay as hooks.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>Renders a WebDataGrid as an HTML table.</summary>
	public class GridRenderer : RendererBase
	{
		/// <summary>The element the client fills with rendered rows.</summary>
		public const string XslComment = "xsl:comment";

		/// <summary>
		/// When set, takes precedence over the Control the renderer is attached to.
		/// </summary>
		protected WebDataGrid _grid;
		/// <summary>The writer of the rendering stylesheet.</summary>
		protected XmlTextWriter o;

		public GridRenderer() { }

		/// <summary>The grid rendered.</summary>
		protected WebDataGrid Grid
		{
			// Falls back to Control cast as WebDataGrid; null when neither gives a grid, and
			// RenderContents then writes nothing.
			get { return _grid ?? this.Control as WebDataGrid; }
		}

		#region Stylesheet hooks

		/// <summary>Writes the records part of the stylesheet.</summary>
		protected virtual void Records() { }

		/// <summary>
		/// Does nothing unless a subclass overrides it.
		/// </summary>
		protected virtual void ApplyTemplateRecord() { }

		protected virtual void FieldsMatch() { }

		protected virtual void FieldMatch() { }

		/// <summary>The stylesheet that renders the records of the grid.</summary>
		public TextReader GenerateRecordsXsl(WebDataGrid grid)
		{
			// The stylesheet is written into memory and returned as a reader over the finished
			// string.
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture);
			// Saves the current writer so it can be restored once this stylesheet is done; Records
			// writes through o.
			XmlTextWriter previous = o;
			o = new XmlTextWriter(sw);
			// The root xsl:stylesheet element in the XSLT namespace, version 1.0; whatever Records
			// writes lands inside it.
			o.WriteStartElement("xsl", "stylesheet", "http://www.w3.org/1999/XSL/Transform");
			o.WriteAttributeString("version", "1.0");
			this.Records();
			o.WriteEndElement();
			// Flush pushes buffered output into the StringBuilder before it is read.
			o.Flush();
			o = previous;
			return new StringReader(sb.ToString());
		}

		#endregion

		#region Rendering

		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			WebDataGrid grid = this.Grid;
			if (grid == null)
			{
				return;
			}
			// With an error and an error template, the template is the whole output: no wrapper
			// div, table or pager.
			if (grid.IsError && grid.HasErrorTemplate)
			{
				grid.ErrorTemplateContainer.RenderControl(writer);
				return;
			}

			// Attributes queued with AddAttribute apply to the next RenderBeginTag, so all of them
			// must be added before the div opens.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, grid.ClientID);
			if (!string.IsNullOrEmpty(grid.CssClass))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, grid.CssClass);
			}
			if (!grid.Width.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, grid.Width.ToString(CultureInfo.InvariantCulture));
			}
			if (!grid.Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, grid.Height.ToString(CultureInfo.InvariantCulture));
				// A fixed height also gets overflow:auto, so the rows scroll inside the box.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
			}
			if (!grid.Visible)
			{
				// An invisible grid is still written out, only hidden with display:none.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// The table comes first, then the pager, both inside the same div.
			this.RenderTable(grid, writer);
			this.RenderPager(grid, writer);

			writer.RenderEndTag();
		}

		/// <summary>Renders the table of the grid: header, rows, footer.</summary>
		protected internal virtual void RenderTable(WebDataGrid grid, HtmlTextWriter writer)
		{
			// Computed once and passed to the header, rows and footer so that their columns line
			// up.
			ArrayList fields = VisibleFields(grid);

			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, grid.CellSpacing.ToString(CultureInfo.InvariantCulture));
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			// Spacing above zero keeps borders separate, since the collapsed border model ignores
			// cell spacing.
			writer.AddStyleAttribute("border-collapse", grid.CellSpacing > 0 ? "separate" : "collapse");
			if (!string.IsNullOrEmpty(grid.Font.Name))
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, grid.Font.Name);
			}
			if (!grid.Font.Size.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, grid.Font.Size.ToString(CultureInfo.InvariantCulture));
			}
			if (!grid.ForeColor.IsEmpty)
			{
				// ColorTranslator.ToHtml gives either a color name or the #RRGGBB form.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, System.Drawing.ColorTranslator.ToHtml(grid.ForeColor));
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			if (grid.ShowHeader)
			{
				this.RenderCaptionRow(grid, writer, fields, true);
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
			// With no rows and no empty-rows template, the body is left empty.
			if (grid.Rows.Count == 0)
			{
				if (grid.HasEmptyRowsTemplate)
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
					// Spans all visible columns; Math.Max keeps the colspan at least 1 when no
					// column is visible.
					writer.AddAttribute(HtmlTextWriterAttribute.Colspan, Math.Max(1, fields.Count).ToString(CultureInfo.InvariantCulture));
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					grid.EmptyRowsTemplateContainer.RenderControl(writer);
					writer.RenderEndTag();
					writer.RenderEndTag();
				}
			}
			else
			{
				for (int i = 0; i < grid.Rows.Count; i++)
				{
					this.RenderRow(grid, writer, grid.Rows[i], i, fields);
				}
			}
			writer.RenderEndTag();

			if (grid.ShowFooterInternal)
			{
				this.RenderCaptionRow(grid, writer, fields, false);
			}

			writer.RenderEndTag();
		}

		/// <summary>The fields shown, in visible order.</summary>
		protected static ArrayList VisibleFields(WebDataGrid grid)
		{
			// The foreach casts each field to ControlDataField, so a field of any other type
			// throws InvalidCastException.
			ArrayList fields = new ArrayList();
			foreach (ControlDataField field in grid.Fields)
			{
				if (!field.Hidden)
				{
					fields.Add(field);
				}
			}
			// ArrayList.Sort is not stable, so fields with equal VisibleIndexResolved can come out
			// in any order.
			fields.Sort(new VisibleIndexComparer());
			return fields;
		}

		private class VisibleIndexComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((ControlDataField)x).VisibleIndexResolved.CompareTo(((ControlDataField)y).VisibleIndexResolved);
			}
		}

		/// <summary>Renders the header or footer captions; sortable headers post back a sort.</summary>
		protected virtual void RenderCaptionRow(WebDataGrid grid, HtmlTextWriter writer, ArrayList fields, bool header)
		{
			writer.RenderBeginTag(header ? HtmlTextWriterTag.Thead : HtmlTextWriterTag.Tfoot);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			// Only headers can be sortable; footers never get sort links.
			Sorting sorting = header ? grid.Behaviors.GetBehavior<Sorting>() : null;
			// A Page is needed to build the post-back script reference.
			bool sortable = sorting != null && sorting.Enabled && grid.Page != null;
			for (int i = 0; i < fields.Count; i++)
			{
				// Null for fields that are not a GridField; such columns get no width and no sort
				// link.
				GridField field = fields[i] as GridField;
				FieldCaption caption = header ? ((ControlDataField)fields[i]).HeaderCaption : ((ControlDataField)fields[i]).FooterCaption;
				string css = header ? grid.HeaderCaptionCssClass : grid.FooterCaptionCssClass;
				// A caption's own CSS class overrides the grid-wide header or footer class.
				if (caption is GridFieldCaption && !string.IsNullOrEmpty(((GridFieldCaption)caption).CssClass))
				{
					css = ((GridFieldCaption)caption).CssClass;
				}
				if (!string.IsNullOrEmpty(css))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, css);
				}
				if (field != null && !field.Width.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, field.Width.ToString(CultureInfo.InvariantCulture));
				}
				writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "left");
				writer.RenderBeginTag(header ? HtmlTextWriterTag.Th : HtmlTextWriterTag.Td);
				string text = caption == null ? string.Empty : caption.Text;
				// A caption template wins over both the sort link and the caption text.
				if (caption != null && caption.HasTemplate)
				{
					caption.TemplateContainer.RenderControl(writer);
				}
				else if (sortable && field != null)
				{
					// Example: key Price sorted ascending gives the argument sort:Price:desc,
					// while an unsorted or descending column gives sort:Price.
					SortedColumnInfo sorted = sorting.SortedColumns[field.Key];
					bool ascending = sorted != null && sorted.SortDirection == Infragistics.Web.UI.SortDirection.Ascending;
					writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + grid.Page.ClientScript.GetPostBackEventReference(grid, "sort:" + field.Key + (ascending ? ":desc" : "")));
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					// Caption text is HTML-encoded both in sort links and as plain text.
					writer.Write(HttpUtility.HtmlEncode(text));
					writer.RenderEndTag();
				}
				else
				{
					// A non-breaking space keeps an empty caption cell from collapsing.
					writer.Write(string.IsNullOrEmpty(text) ? "&nbsp;" : HttpUtility.HtmlEncode(text));
				}
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>Renders one row and, for a hierarchical row, its row islands.</summary>
		protected virtual void RenderRow(WebDataGrid grid, HtmlTextWriter writer, GridRecord row, int index, ArrayList fields)
		{
			// Odd indexes take the alternate class when one is set (index 0 item, 1 alt, 2 item);
			// a row's own class is appended, as in item myRow.
			string css = index % 2 == 1 && !string.IsNullOrEmpty(grid.AltItemCssClass) ? grid.AltItemCssClass : grid.ItemCssClass;
			if (!string.IsNullOrEmpty(row.CssClass))
			{
				css = string.IsNullOrEmpty(css) ? row.CssClass : css + " " + row.CssClass;
			}
			if (!string.IsNullOrEmpty(css))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, css);
			}
			if (!row.Height.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, row.Height.ToString(CultureInfo.InvariantCulture));
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			for (int i = 0; i < fields.Count; i++)
			{
				ControlDataField field = (ControlDataField)fields[i];
				// The cell is picked by the field's Index, not its visible position, so reordered
				// columns still read the right cell.
				GridRecordItem cell = row.Items[field.Index];
				this.RenderCell(writer, field as GridField, cell);
			}
			writer.RenderEndTag();
		}

		/// <summary>Renders a cell: its template, else its text.</summary>
		protected virtual void RenderCell(HtmlTextWriter writer, GridField field, GridRecordItem cell)
		{
			if (cell != null && !string.IsNullOrEmpty(cell.CssClass))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, cell.CssClass);
			}
			if (cell != null && !string.IsNullOrEmpty(cell.Tooltip))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Title, cell.Tooltip);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			// A missing cell still gets an empty td, which keeps the later columns aligned.
			if (cell == null)
			{
			}
			else if (cell.TemplateContainer != null)
			{
				cell.TemplateContainer.RenderControl(writer);
			}
			else
			{
				writer.Write(CellText(field, cell));
			}
			writer.RenderEndTag();
		}

		/// <summary>The HTML text of a cell: the text set on it, else the formatted value.</summary>
		protected static string CellText(GridField field, GridRecordItem cell)
		{
			// Compares the cell text with the value rendered in the current culture, to tell
			// whether the text was set apart from the value.
			object value = cell.Value;
			string text = cell.Text;
			string valueText = value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
			// Differing text, or no field, is encoded and used as is: value 5 with the text five
			// renders five.
			if (text != valueText || field == null)
			{
				return HttpUtility.HtmlEncode(text);
			}
			// Matching text goes through FormatValue; its result is written without encoding, and
			// a null result falls back to the encoded value text.
			string formatted = field.FormatValue(value);
			return formatted ?? HttpUtility.HtmlEncode(valueText);
		}

		/// <summary>Renders the page links of the Paging behavior; each posts the page back.</summary>
		protected virtual void RenderPager(WebDataGrid grid, HtmlTextWriter writer)
		{
			Paging paging = grid.Behaviors.GetBehavior<Paging>();
			// There is no pager without an enabled Paging behavior, a positive page size and a
			// Page.
			if (paging == null || !paging.Enabled || paging.PageSize <= 0 || grid.Page == null)
			{
				return;
			}
			// Ceiling division: 45 rows at 20 per page gives (45 + 19) / 20 = 3 pages, and 0 rows
			// gives 0.
			int pageCount = (grid.TotalRowCount + paging.PageSize - 1) / paging.PageSize;
			// One page or fewer needs no pager.
			if (pageCount <= 1)
			{
				return;
			}
			if (!string.IsNullOrEmpty(paging.PagerCssClass))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, paging.PagerCssClass);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			for (int i = 0; i < pageCount; i++)
			{
				if (i > 0)
				{
					writer.Write("&nbsp;");
				}
				// The current page is shown in bold rather than as a link.
				if (i == paging.PageIndex)
				{
					writer.RenderBeginTag(HtmlTextWriterTag.B);
					writer.Write((i + 1).ToString(CultureInfo.InvariantCulture));
					writer.RenderEndTag();
				}
				else
				{
					// Page indexes are zero-based in the post-back argument and one-based on
					// screen, so page:2 is labeled 3.
					writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + grid.Page.ClientScript.GetPostBackEventReference(grid, "page:" + i.ToString(CultureInfo.InvariantCulture)));
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					writer.Write((i + 1).ToString(CultureInfo.InvariantCulture));
					writer.RenderEndTag();
				}
			}
			writer.RenderEndTag();
		}

		#endregion
	}

	/// <summary>Renders a row island of the hierarchical grid; rows with child grids get them in a row below.</summary>
	public class ContainerGridRenderer : GridRenderer
	{
		protected override void RenderRow(WebDataGrid grid, HtmlTextWriter writer, GridRecord row, int index, ArrayList fields)
		{
			// The row itself is rendered first; its islands go in an extra row below it.
			base.RenderRow(grid, writer, row, index, fields);
			ContainerGridRecord containerRow = row as ContainerGridRecord;
			// Only expanded rows that have row islands get the extra row.
			if (containerRow == null || !containerRow.HasRowIslands || !containerRow.Expanded)
			{
				return;
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			// One cell spanning all visible columns, indented by 20px, holds every island's table.
			writer.AddAttribute(HtmlTextWriterAttribute.Colspan, Math.Max(1, fields.Count).ToString(CultureInfo.InvariantCulture));
			writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, "20px");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			for (int i = 0; i < containerRow.RowIslands.Count; i++)
			{
				ContainerGrid island = containerRow.RowIslands[i];
				// Islands whose renderer is not a GridRenderer are skipped; if the renderer is a
				// ContainerGridRenderer, deeper levels nest the same way.
				GridRenderer renderer = island.Renderer as GridRenderer;
				if (renderer != null)
				{
					// The island is passed in explicitly, so each island renders its own fields
					// and rows regardless of that renderer's Grid property.
					renderer.RenderTable(island, writer);
				}
			}
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
	}

	/// <summary>Renders the hierarchical grid: its top level grid with the row islands nested in it.</summary>
	public class HierarchicalGridRenderer : RendererBase
	{
		public HierarchicalGridRenderer() { }

		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			// Renders nothing without a hierarchical grid and its GridView.
			WebHierarchicalDataGrid grid = this.Control as WebHierarchicalDataGrid;
			if (grid == null || grid.GridView == null)
			{
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Id, grid.ClientID);
			if (!grid.Width.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, grid.Width.ToString(CultureInfo.InvariantCulture));
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			GridRenderer renderer = grid.GridView.Renderer as GridRenderer;
			if (renderer != null)
			{
				renderer.RenderTable(grid.GridView, writer);
			}
			writer.RenderEndTag();
		}

		#region Stylesheet hooks of the row islands

		/// <summary>
		/// These handlers have empty bodies, so attaching them changes no output.
		/// </summary>
		internal void BehaviorEvents_PreRender(object sender) { }
		internal void BehaviorEvents_CaptionXslRendering(object sender, RenderingXslEventArgs e) { }
		internal void BehaviorEvents_RecordsXslRendering(object sender, XslRenderingEventArgs e) { }
		internal void BehaviorEvents_RecordXslStyleAttributeRendering(object sender, XslRenderingEventArgs e) { }
		internal void BehaviorEvents_ImmediatelyBeforeContentRender(object sender, RenderEventArgs e) { }
		internal void BehaviorEvents_AfterContentRender(object sender, RenderEventArgs e) { }
		internal void BehaviorEvents_CreateCustomTemplates(object sender, RenderingXslEventArgs e) { }
		internal void BehaviorEvents_BeforeRecordXslRender(object sender, RenderingXslEventArgs e) { }
		internal void BehaviorEvents_BeforeRecordItemsXslRender(object sender, RenderingRowSelectorXslEventArgs e) { }
		internal void BehaviorEvents_BeforeAuxiliaryRecordXslRender(object sender, RenderingXslEventArgs e) { }
		internal void BehaviorEvents_AfterRecordXslRender(object sender, RenderingXslEventArgs e) { }

		#endregion
	}
}
