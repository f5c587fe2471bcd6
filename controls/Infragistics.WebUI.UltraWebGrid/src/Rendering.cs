// Server-side rendering of the grid as a plain html table (header, rows of the current page, pager), an
// XPathNavigator over the grid's IXPathDataNavigable objects, and the layout's xml save/load.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Xml;
	using System.Xml.XPath;

	public abstract class GridRendererBase
	{
		/// <summary>
		/// The grid that every renderer reads its bands, rows, layout and page from.
		/// </summary>
		protected readonly UltraWebGrid grid;

		protected GridRendererBase(UltraWebGrid grid) { this.grid = grid; }

		/// <summary>Joins the strings using the given builder (cleared first).</summary>
		internal static string concat(StringBuilder sb, string[] parts)
		{
			sb.Length = 0;
			foreach (string s in parts)
				sb.Append(s);
			return sb.ToString();
		}

		internal string concat(string[] parts)
		{
			// Each call gets a new builder, so concurrent callers share no buffer.
			return concat(new StringBuilder(), parts);
		}
	}

	public class RenderDHTMLGrid : GridRendererBase
	{
		public RenderDHTMLGrid(UltraWebGrid grid) : base(grid) { }

		/// <summary>
		/// When the class is null or empty this gives an empty string, so no empty class attribute
		/// is written. Otherwise it gives a leading space and the encoded attribute; for example,
		/// "item" becomes ` class="item"`.
		/// </summary>
		private static string Cls(string cls)
		{
			return string.IsNullOrEmpty(cls) ? string.Empty : " class=\"" + HttpUtility.HtmlAttributeEncode(cls) + "\"";
		}

		/// <summary>
		/// Writes the style block, then one table for the first band only. The table has a header
		/// row, the rows of the current page and a pager footer. The visible-column list built
		/// below drives the header cells, every row's cells and both colspans.
		/// </summary>
		internal void Render(HtmlTextWriter w)
		{
			UltraGridLayout lo = grid.DisplayLayout;
			IParticipateInAppStyling part = lo.AppStylingParticipant;
			UltraGridBand band = grid.Bands.Count > 0 ? grid.Bands[0] : null;
			// The style block is written before the table begins, so the class names used below
			// refer to styles already in the output.
			grid.WebAgent.RenderStyleBlock(w);

			w.AddAttribute(HtmlTextWriterAttribute.Id, grid.ClientID);
			// The frame class and the control's CssClass are each added when present, so both may
			// reach the class attribute.
			string frame = lo.HasFrameStyle ? grid.WebAgent.GetClassName(lo.FrameStyle) : string.Empty;
			if (!string.IsNullOrEmpty(frame)) w.AddAttribute(HtmlTextWriterAttribute.Class, frame);
			if (!string.IsNullOrEmpty(grid.CssClass)) w.AddAttribute(HtmlTextWriterAttribute.Class, grid.CssClass);
			w.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			if (!grid.Width.IsEmpty) w.AddStyleAttribute(HtmlTextWriterStyle.Width, grid.Width.ToString());
			if (!grid.Height.IsEmpty) w.AddStyleAttribute(HtmlTextWriterStyle.Height, grid.Height.ToString());
			w.AddStyleAttribute("border-collapse", "collapse");
			w.RenderBeginTag(HtmlTextWriterTag.Table);

			// Hidden columns are dropped once here. Header, body and colspans then all agree on
			// the same column count.
			ArrayList cols = new ArrayList();
			if (band != null)
				foreach (UltraGridColumn c in band.Columns)
					if (!c.Hidden) cols.Add(c);

			// The header is written only for a band that exists and is not hidden, and only when
			// column headers are not set to No.
			if (band != null && !band.Hidden && lo.ColHeadersVisibleDefault != ShowMarginInfo.No)
			{
				w.Write("<thead><tr" + Cls(SafeClass(band, GridStyleRole.Header)) + ">");
				foreach (UltraGridColumn c in cols)
				{
					string width = c.Width.IsEmpty ? string.Empty : " style=\"width:" + c.Width.ToString() + "\"";
					// The caption falls back to the column key, then to an empty string. It is
					// encoded, so its text cannot inject markup.
					w.Write("<th" + width + ">" + HttpUtility.HtmlEncode(c.Header.Caption ?? c.Key ?? string.Empty) + "</th>");
				}
				w.Write("</tr></thead>");
			}

			w.Write("<tbody>");
			Pager pager = lo.Pager;
			// Without paging, the range covers every row in the grid.
			int first = 0, last = grid.Rows.Count;
			if (pager.AllowPaging && pager.PageSize > 0)
			{
				// The page index is clamped to the range 1 to PageCount. For example, with 25
				// rows, PageSize 10 and CurrentPageIndex 0, page is 1, so first is 0 and last is
				// 10. On page 3, first is 20 and last is min(25, 30), which is 25.
				int page = Math.Min(Math.Max(pager.CurrentPageIndex, 1), pager.PageCount);
				first = (page - 1) * pager.PageSize;
				last = Math.Min(last, first + pager.PageSize);
			}
			// Rows get a postback click handler when row selection is enabled or a cell click
			// selects the row.
			bool selectable = lo.SelectTypeRowDefault != SelectType.None || lo.CellClickActionDefault == CellClickAction.RowSelect;
			string itemCls = band == null ? string.Empty : SafeClass(band, GridStyleRole.Item);
			string altCls = band == null ? string.Empty : SafeClass(band, GridStyleRole.Alt);
			string selCls = band == null ? string.Empty : SafeClass(band, GridStyleRole.Sel);
			// The no-data row is written only when the page range is empty, there is at least one
			// visible column and a message is set.
			if (last - first == 0 && cols.Count > 0 && !string.IsNullOrEmpty(lo.NoDataMessage))
				w.Write("<tr><td colspan=\"" + cols.Count + "\">" + HttpUtility.HtmlEncode(lo.NoDataMessage) + "</td></tr>");
			for (int i = first; i < last; i++)
			{
				UltraGridRow row = grid.Rows[i];
				// Hidden rows are skipped, but they still advance i. The alternating class
				// therefore follows the position within the page, hidden rows included.
				if (row.Hidden) continue;
				// A selected row takes the selected class. Otherwise odd offsets from the page
				// start use the alternate class if one exists. For example, with first 20, row 21
				// has offset 1 and gets the alternate class, while row 22 gets the item class.
				string cls = row.Selected ? selCls : ((i - first) % 2 == 1 && altCls.Length > 0 ? altCls : itemCls);
				// The postback argument carries the row's absolute index in grid.Rows, not its
				// position on the page. No handler is written without a hosting Page.
				string click = selectable && grid.Page != null ? " onclick=\"" + HttpUtility.HtmlAttributeEncode(grid.Page.ClientScript.GetPostBackEventReference(grid, "Row:" + i)) + "\"" : string.Empty;
				string st = row.HasStyle ? row.Style.ToCss() : string.Empty;
				w.Write("<tr" + Cls(cls) + click + (st.Length > 0 ? " style=\"" + HttpUtility.HtmlAttributeEncode(st) + "\"" : string.Empty) + ">");
				foreach (UltraGridColumn c in cols)
				{
					// The cell is found by the column's index. A row with fewer cells than that
					// index renders an empty cell (&nbsp;).
					UltraGridCell cell = c.Index < row.Cells.Count ? row.Cells[c.Index] : null;
					// The cell's own style wins over the column's cell style. If neither exists,
					// no style attribute is written.
					string cst = cell != null && cell.HasStyle ? cell.Style.ToCss() : (c.HasCellStyle ? c.CellStyle.ToCss() : string.Empty);
					w.Write("<td" + (cst.Length > 0 ? " style=\"" + HttpUtility.HtmlAttributeEncode(cst) + "\"" : string.Empty) + ">");
					w.Write(cell == null ? "&nbsp;" : HttpUtility.HtmlEncode(cell.Text));
					w.Write("</td>");
				}
				w.Write("</tr>");
			}
			w.Write("</tbody>");

			// The pager appears only with paging on, more than one page and a hosting Page. Its
			// single cell spans all visible columns, and at least one column.
			if (pager.AllowPaging && pager.PageCount > 1 && grid.Page != null)
			{
				w.Write("<tfoot><tr><td colspan=\"" + Math.Max(cols.Count, 1) + "\">");
				for (int p = 1; p <= pager.PageCount; p++)
				{
					// The current page is shown bold without a link. Every other page links to a
					// postback with the argument "Page:" plus its 1-based number.
					if (p == pager.CurrentPageIndex)
						w.Write("<b>" + p + "</b> ");
					else
						w.Write("<a href=\"javascript:" + HttpUtility.HtmlAttributeEncode(grid.Page.ClientScript.GetPostBackEventReference(grid, "Page:" + p)) + "\">" + p + "</a> ");
				}
				w.Write("</td></tr></tfoot>");
			}
			// Closes the table opened by RenderBeginTag above.
			w.RenderEndTag();
		}

		/// <summary>
		/// Turns a null class name into an empty string, so callers can test Length and concatenate
		/// without null checks.
		/// </summary>
		private static string SafeClass(UltraGridBand band, GridStyleRole role)
		{
			return band.AppStylingParticipant.GetObjectRoleClassName(role) ?? string.Empty;
		}
	}

	/// <summary>An XPathNavigator over IXPathDataNavigable objects.</summary>
	public class XPathDataNavigator : XPathNavigator
	{
		/// <summary>
		/// The current element. When attr is -1 the navigator is on this element; otherwise attr is
		/// the index of one of its attributes.
		/// </summary>
		private IXPathDataNavigable node;
		private int attr = -1;
		/// <summary>
		/// Clones reuse this name table, so every navigator derived from one root shares it.
		/// </summary>
		private readonly NameTable names;

		public XPathDataNavigator(IXPathDataNavigable root) : this(root, new NameTable()) { }

		private XPathDataNavigator(IXPathDataNavigable node, NameTable names) { this.node = node; this.names = names; }

		/// <summary>
		/// The clone copies both the node and the attribute position, so moving the clone leaves
		/// this navigator where it was.
		/// </summary>
		public override XPathNavigator Clone() { XPathDataNavigator n = new XPathDataNavigator(node, names); n.attr = attr; return n; }
		/// <summary>
		/// Only an element with no children is empty. An attribute position never is.
		/// </summary>
		public override bool IsEmptyElement { get { return attr < 0 && !node.HasChildren; } }
		/// <summary>
		/// Positions match only for another navigator of this type on the same node instance and
		/// the same attribute index.
		/// </summary>
		public override bool IsSamePosition(XPathNavigator other) { XPathDataNavigator o = other as XPathDataNavigator; return o != null && o.node == node && o.attr == attr; }
		public override string LocalName { get { return attr >= 0 ? node.GetAttributeName(attr) : node.LocalName; } }
		public override string Name { get { return LocalName; } }
		public override string NamespaceURI { get { return string.Empty; } }
		public override string Prefix { get { return string.Empty; } }
		public override string BaseURI { get { return string.Empty; } }
		public override XmlNameTable NameTable { get { return names; } }
		/// <summary>
		/// The node type comes from the node's own interface method GetType, not from
		/// object.GetType.
		/// </summary>
		public override XPathNodeType NodeType { get { return attr >= 0 ? XPathNodeType.Attribute : node.GetType(); } }
		/// <summary>
		/// On an element, a null value is reported as an empty string.
		/// </summary>
		public override string Value { get { return attr >= 0 ? node.GetAttribute(attr) : node.Value ?? string.Empty; } }

		/// <summary>
		/// Only another navigator of this type can be moved to. Any other kind returns false and
		/// leaves the position unchanged.
		/// </summary>
		public override bool MoveTo(XPathNavigator other)
		{
			XPathDataNavigator o = other as XPathDataNavigator;
			if (o == null) return false;
			node = o.node; attr = o.attr;
			return true;
		}

		/// <summary>
		/// Attributes are walked by index from 0 until GetAttributeName returns null. Entering them
		/// is allowed only from the element itself.
		/// </summary>
		public override bool MoveToFirstAttribute()
		{
			if (attr >= 0 || !node.HasAttributes || node.GetAttributeName(0) == null) return false;
			attr = 0;
			return true;
		}

		public override bool MoveToNextAttribute()
		{
			// Fails when not on an attribute, and when no attribute exists at the next index.
			if (attr < 0 || node.GetAttributeName(attr + 1) == null) return false;
			attr++;
			return true;
		}

		/// <summary>
		/// No namespace nodes are exposed.
		/// </summary>
		public override bool MoveToFirstNamespace(XPathNamespaceScope scope) { return false; }
		public override bool MoveToNextNamespace(XPathNamespaceScope scope) { return false; }

		/// <summary>
		/// Sibling and child moves are refused while on an attribute. A null target leaves the
		/// position unchanged and returns false.
		/// </summary>
		private bool Move(IXPathDataNavigable to)
		{
			if (to == null || attr >= 0) return false;
			node = to;
			return true;
		}

		public override bool MoveToNext() { return Move(node.GetNextSibling()); }
		public override bool MoveToPrevious() { return Move(node.GetPreviousSibling()); }
		public override bool MoveToFirstChild() { return Move(node.GetFirstChild()); }
		/// <summary>
		/// Id lookup is not supported.
		/// </summary>
		public override bool MoveToId(string id) { return false; }

		/// <summary>
		/// From an attribute, the parent is the owning element, and only the attribute index is
		/// cleared. From an element, it is the node's parent, and false is returned at the root.
		/// </summary>
		public override bool MoveToParent()
		{
			if (attr >= 0) { attr = -1; return true; }
			IXPathDataNavigable p = node.GetParent();
			if (p == null) return false;
			node = p;
			return true;
		}
	}

	/// <summary>Writes a layout (its settings, styles and columns) as xml.</summary>
	internal class XmlWrite
	{
		/// <summary>
		/// Writes one root element. The flags choose which parts are included: style and behavior
		/// properties as root attributes, bands with their columns as child elements, and rows of
		/// cell values.
		/// </summary>
		internal void SaveLayout(UltraGridLayout layout, XmlTextWriter w, bool styles, bool behaviors, bool columns, bool data)
		{
			w.WriteStartElement("UltraGridLayout");
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(layout))
			{
				// Only writable properties with non-default values are written, and only those
				// whose converter turns them to and from a string. That is what lets XmlRead
				// convert each attribute back.
				if (pd.IsReadOnly || !pd.ShouldSerializeValue(layout) || !pd.Converter.CanConvertTo(typeof(string)) || !pd.Converter.CanConvertFrom(typeof(string)))
					continue;
				// A property counts as a style when its type derives from WebControls.Style. Every
				// other property counts as a behavior.
				bool isStyle = typeof(System.Web.UI.WebControls.Style).IsAssignableFrom(pd.PropertyType);
				if ((isStyle && !styles) || (!isStyle && !behaviors))
					continue;
				// The invariant culture keeps the written text the same whatever the server's
				// culture.
				w.WriteAttributeString(pd.Name, pd.Converter.ConvertToInvariantString(pd.GetValue(layout)));
			}
			if (columns)
			{
				// Each band becomes a Band element with one Column element per column. Null
				// strings are written as empty attributes.
				foreach (UltraGridBand band in layout.Bands)
				{
					w.WriteStartElement("Band");
					w.WriteAttributeString("Key", band.Key);
					w.WriteAttributeString("BaseTableName", band.BaseTableName);
					foreach (UltraGridColumn c in band.Columns)
					{
						w.WriteStartElement("Column");
						w.WriteAttributeString("Key", c.Key ?? string.Empty);
						w.WriteAttributeString("BaseColumnName", c.BaseColumnName ?? string.Empty);
						w.WriteAttributeString("Caption", c.Header.Caption ?? string.Empty);
						w.WriteAttributeString("Hidden", c.Hidden ? "true" : "false");
						w.WriteAttributeString("Format", c.Format ?? string.Empty);
						w.WriteAttributeString("DataType", c.DataType ?? string.Empty);
						w.WriteEndElement();
					}
					w.WriteEndElement();
				}
			}
			if (data)
			{
				// Each row becomes a Row element with one Cell element per cell. Null values are
				// written as empty text; other values use invariant formatting.
				foreach (UltraGridRow r in layout.Rows)
				{
					w.WriteStartElement("Row");
					foreach (UltraGridCell cell in r.Cells)
						w.WriteElementString("Cell", cell.Value == null ? string.Empty : Convert.ToString(cell.Value, System.Globalization.CultureInfo.InvariantCulture));
					w.WriteEndElement();
				}
			}
			w.WriteEndElement();
		}
	}

	/// <summary>Reads a layout written by XmlWrite.</summary>
	internal class XmlRead
	{
		/// <summary>
		/// The whole document is loaded before anything is applied, so malformed xml throws before
		/// the layout is touched. The flags select the same parts as in SaveLayout.
		/// </summary>
		internal void LoadLayout(UltraGridLayout layout, XmlTextReader reader, bool styles, bool behaviors, bool columns, bool data)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			XmlElement root = doc.DocumentElement;
			// An empty document changes nothing.
			if (root == null) return;
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(layout);
			foreach (XmlAttribute a in root.Attributes)
			{
				// Attributes that match no property, or match a read-only one, are ignored.
				PropertyDescriptor pd = props[a.Name];
				if (pd == null || pd.IsReadOnly) continue;
				bool isStyle = typeof(System.Web.UI.WebControls.Style).IsAssignableFrom(pd.PropertyType);
				if ((isStyle && !styles) || (!isStyle && !behaviors)) continue;
				// A value the converter cannot parse throws, and properties set before it keep
				// their new values.
				pd.SetValue(layout, pd.Converter.ConvertFromInvariantString(a.Value));
			}
			if (columns)
			{
				// Bands are matched to Band elements by position. Missing bands are created;
				// existing bands beyond the saved count are left as they are.
				int bi = 0;
				foreach (XmlElement be in root.SelectNodes("Band"))
				{
					if (bi >= layout.Bands.Count) layout.Bands.Add(new UltraGridBand());
					UltraGridBand band = layout.Bands[bi++];
					band.Key = be.GetAttribute("Key");
					band.BaseTableName = be.GetAttribute("BaseTableName");
					// A band's columns are replaced wholesale by the saved ones.
					band.Columns.Clear();
					foreach (XmlElement ce in be.SelectNodes("Column"))
					{
						UltraGridColumn c = new UltraGridColumn(ce.GetAttribute("Key"), ce.GetAttribute("Caption"));
						c.BaseColumnName = ce.GetAttribute("BaseColumnName");
						// Only the exact text "true" hides a column. Anything else, including
						// "True", shows it.
						c.Hidden = ce.GetAttribute("Hidden") == "true";
						c.Format = ce.GetAttribute("Format");
						c.DataType = ce.GetAttribute("DataType");
						band.Columns.Add(c);
					}
				}
			}
			if (data)
			{
				// Existing rows are discarded. Cells are rebuilt from element text, so values come
				// back as strings, not their original types.
				layout.Rows.Clear();
				foreach (XmlElement re in root.SelectNodes("Row"))
				{
					UltraGridRow row = new UltraGridRow();
					layout.Rows.Add(row);
					foreach (XmlElement ce in re.SelectNodes("Cell"))
						row.Cells.Add(new UltraGridCell(ce.InnerText));
				}
			}
		}
	}
}
