// Renderers of the combo: the drop-down is rendered as a plain html select over the grid's rows (text from
// DataTextField, value from DataValueField); the chosen option posts back in the combo's own posted-value
// format ("Select", index, "Value", text, "DataValue", value), which LoadPostData reads.
namespace Infragistics.WebUI.WebCombo
{
	using System;
	using System.Globalization;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using Infragistics.WebUI.UltraWebGrid;

	/// <summary>
	/// Renders the combo as a plain select whose options carry the combo's posted-value string, so
	/// it needs no client script.
	/// </summary>
	internal class RenderDHTMLCombo : ComboRendererBase
	{
		internal RenderDHTMLCombo(RenderProps rp) : base(rp) { }

		/// <summary>
		/// Both script hooks return an empty string because the select works without any script.
		/// </summary>
		public override string RenderGeneralJavaScript() { return string.Empty; }

		public override string RenderSpecificJavaScript() { return string.Empty; }

		/// <summary>
		/// Returns the cell text used for an option's label. With no text column it takes the first
		/// cell's text, and it returns an empty string when the row has no cells.
		/// </summary>
		private static string Text(UltraGridRow row, UltraGridColumn col)
		{
			if (col == null) return row.Cells.Count > 0 ? row.Cells[0].Text : string.Empty;
			return row.GetCellText(col) ?? string.Empty;
		}

		private static string Value(UltraGridRow row, UltraGridColumn col)
		{
			// Follows the same column fallback as Text, but reads the raw cell value instead of
			// its display text.
			object v = col == null ? (row.Cells.Count > 0 ? row.Cells[0].Value : null) : row.GetCellValue(col);
			// Converting with the invariant culture keeps numbers and dates in the posted value
			// the same whatever the server culture is.
			return v == null ? string.Empty : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		public override void Render(HtmlTextWriter output)
		{
			base.Render(output);
			WebCombo combo = rp.combo;
			UltraWebGrid grid = rp.grid;
			// The select's name becomes the form key the browser posts under, so the posted value
			// is stored under this name.
			rp.Name = combo.ClientID.Replace("_", "x");
			// Column choice: the text column comes from DataTextField and falls back to the first
			// column. The value column comes from DataValueField and falls back to the text
			// column. It also falls back when a key yields null.
			ColumnsCollection cols = grid.Bands.Count > 0 ? grid.Bands[0].Columns : null;
			UltraGridColumn textCol = cols == null || string.IsNullOrEmpty(rp.DataTextField) ? null : cols.FromKey(rp.DataTextField);
			UltraGridColumn valueCol = cols == null || string.IsNullOrEmpty(rp.DataValueField) ? textCol : cols.FromKey(rp.DataValueField);
			if (textCol == null && cols != null && cols.Count > 0) textCol = cols[0];
			if (valueCol == null) valueCol = textCol;

			string css = this.writeStyles(rp.Style, string.Empty);
			StringBuilder sb = new StringBuilder();
			sb.Append("<select id=\"").Append(combo.ClientID).Append("\" name=\"").Append(HttpUtility.HtmlAttributeEncode(rp.Name)).Append("\"");
			if (css.Length > 0) sb.Append(" style=\"").Append(HttpUtility.HtmlAttributeEncode(css)).Append("\"");
			if (!combo.Enabled) sb.Append(" disabled=\"disabled\"");
			sb.Append(">");
			int selected = rp.SelectedIndex;
			// With no selection, a leading empty option keeps the browser from preselecting the
			// first row.
			if (selected < 0)
				sb.Append("<option value=\"\"></option>");
			for (int i = 0; i < grid.Rows.Count; i++)
			{
				UltraGridRow row = grid.Rows[i];
				// Hidden rows are skipped, but i still counts every grid row. The posted index is
				// therefore the row's index in grid.Rows, not the option's position. If the row at
				// SelectedIndex is hidden, no option is marked selected.
				if (row.Hidden) continue;
				string text = Text(row, textCol);
				string posted = "Select\u0002" + i.ToString(CultureInfo.InvariantCulture) + "\u0002Value\u0002" + text + "\u0002DataValue\u0002" + Value(row, valueCol);
				sb.Append("<option value=\"").Append(HttpUtility.HtmlAttributeEncode(posted)).Append("\"");
				if (i == selected) sb.Append(" selected=\"selected\"");
				sb.Append(">").Append(HttpUtility.HtmlEncode(text)).Append("</option>");
			}
			sb.Append("</select>");
			output.Write(sb.ToString());
		}
	}

	/// <summary>The renderer for older browsers: the same plain select.</summary>
	internal class RenderDownLevelCombo : RenderDHTMLCombo
	{
		/// <summary>
		/// Overrides nothing, so older browsers get exactly the same select.
		/// </summary>
		internal RenderDownLevelCombo(RenderProps rp) : base(rp) { }
	}
}
