/*
 * Gives renderers shared writing helpers. RendererBase keeps the writer stored by Render and a
 * nesting level, which indent and outdent change and wi turns into leading tabs; it also turns
 * colors into six-digit hex text. ComboRendererBase adds the RenderProps passed to its
 * constructor. It builds inline CSS text from a Style and its font, writes the hidden input that
 * carries posted selection data, and resolves image paths against the image directory. Render must
 * run before any write helper, because they all write through o.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Resources;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebCombo
{
    #region RendererBase

    /// <summary>
    /// An internal object.
    /// </summary>
    public abstract class RendererBase
    {
        /// <summary>
        /// Null until Render stores the writer, so calling iw, w, wl or wi before that throws
        /// NullReferenceException.
        /// </summary>
        internal HtmlTextWriter o;

        /// <summary>
        /// Nesting depth; wi writes inchar once per level. A level at or below zero writes no tabs,
        /// because the loop never runs.
        /// </summary>
        internal int _level = 0;
        internal string inchar = "\t";
        internal string newLine = "\r\n";
        /// <summary>
        /// Margin step for each level in writeMargin; a value of zero or less turns margins off
        /// entirely.
        /// </summary>
        private int indentation = 3;

        /// <summary>
        /// Gets or sets the indentation for the rendered output.
        /// </summary>
        public int Indentation
        {
            get { return indentation; }
            set { indentation = value; }
        }

        /// <summary>
        /// The object responsible for rendering JavaScript code.
        /// </summary>
        public RendererBase()
        {
        }

		/// <summary>
		/// Renders the output to the specified HtmlTextWriter.
		/// </summary>
		/// <param name="output">an HtmlTextWriter to render the output</param>
		public virtual void Render(HtmlTextWriter output)
		{
			o = output;
		}

		internal void iw(string t)
		{
			this.wi();
			this.o.Write(t);
		}

		internal void w(string t)
		{
			this.o.Write(t);
		}

		internal void wl(string t)
		{
			this.o.Write(t);
			this.o.Write(newLine);
		}

		internal void wl()
		{
			this.o.Write(newLine);
		}

		internal void iwl(string t)
		{
			this.wi();
			this.wl(t);
		}

		internal void indent()
		{
			this._level++;
		}

		internal void outdent()
		{
			this._level--;
		}

		internal void wi()
		{
			for (int i = 0; i < this._level; i++)
			{
				this.o.Write(this.inchar);
			}
		}

        /// <summary>
        /// Example: with level 2 and Indentation 3 this returns "margin-left:6;". The number has no
        /// unit appended, and an Indentation of 0 or less gives an empty string.
        /// </summary>
        internal string writeMargin(int level)
        {
            int margin = level * this.Indentation;
            StringBuilder sb = new StringBuilder();

            if (this.Indentation > 0)
            {
                sb.Append("margin-left:");
                sb.Append(margin.ToString());
                sb.Append(";");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads the low 24 bits one nibble at a time, most significant first, so the alpha byte is
        /// dropped. Example: red's ARGB 0xFFFF0000 gives "FF0000". The mask stops at 0x00F00000, so
        /// a negative int is never shifted across its sign bit.
        /// </summary>
        internal string tohex(int val)
        {
            int bMask = 0x0f;
            string hex = "";
            char[] chString = {
				'0', '1', '2', '3', '4', '5', '6', '7', '8', '9',
				'A', 'B', 'C', 'D', 'E', 'F' 
			};

            for (int i = 0; i < 6; i++)
            {
                hex = chString[(val & bMask) >> (4 * i)] + hex;
                bMask = bMask << 4;
            }
            return hex;
        }

        /// <summary>
        /// Only a color equal to Color.Transparent returns its name; any other color, including one
        /// with alpha 0 built another way, comes back as hex with no leading '#'.
        /// </summary>
        internal string toWebColor(System.Drawing.Color c)
        {
            if (c == System.Drawing.Color.Transparent)
                return c.Name;

            return tohex(c.ToArgb());
        }
    }
    #endregion RendererBase

	#region ComboRendererBase

    internal abstract class ComboRendererBase : RendererBase
    {        
        /// <summary>
        /// Render settings shared with the subclass, reached through rp.combo, rp.Name and
        /// rp.ImageDirectory; it is set only by the constructor.
        /// </summary>
        internal RenderProps rp;

        /// <summary>
        /// Returns JavaScript code that can only require a simple GridRenderProps object in which internal javascript objects will be constructed.
        /// </summary>
        /// <returns>A string with generated JavaScript code.</returns>
        public abstract string RenderGeneralJavaScript();

        /// <summary>
        /// Returns JavaScript code that creates a JavaScript object out of an already
        /// existing GridRenderProps object.
        /// </summary>
        /// <returns>A string with generated JavaScript code.</returns>
        public abstract string RenderSpecificJavaScript();

		internal ComboRendererBase(RenderProps rp) {this.rp = rp;}
		protected string writeStyles(Style style)
		{
			return this.writeStyles(style, this.newLine);
		}

		private bool hasColor(System.Drawing.Color c)
		{
			return !c.IsEmpty;
		}
		
		/// <summary>
		/// A null style gives an empty string. Otherwise each declaration is written with a leading
		/// space and ends with the given newLine, in a fixed order: font, background, border color,
		/// text color, border style, border width, width, height. A property left unset writes
		/// nothing.
		/// </summary>
		protected string writeStyles(Style style, string newLine)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (style == null)
				return sb.ToString();
			sb.Append(this.writeFont(style.Font, newLine));
			// Color.Empty counts as no color, so an unset back, border or fore color adds no
			// declaration.
			if (this.hasColor(style.BackColor))
			{
				if (style.BackColor == System.Drawing.Color.Transparent)
				{
					sb.Append(" background-Color:transparent;");
					sb.Append(newLine);
				}
				else
				{
					string bc = this.tohex(style.BackColor.ToArgb());
					sb.Append(" background:#");
					sb.Append(bc);
					sb.Append(";");
					sb.Append(newLine);
				}
			}
			if (this.hasColor(style.BorderColor))
			{
				string bc = this.tohex(style.BorderColor.ToArgb());
				sb.Append(" border-color:#");
				sb.Append(bc);
				sb.Append(";");
				sb.Append(newLine);
			}
			if (this.hasColor(style.ForeColor))
			{
				string fc = this.tohex(style.ForeColor.ToArgb());
				sb.Append(" color:#");
				sb.Append(fc);
				sb.Append(";");
				sb.Append(newLine);
			}
			if (style.BorderStyle != BorderStyle.NotSet)
			{
				string bs = this.borderStyleToString(style.BorderStyle);
				sb.Append(" border-style:");
				sb.Append(bs);
				sb.Append(";");
				sb.Append(newLine);
			}
			if (style.BorderWidth != Unit.Empty)
			{
				sb.Append(" border-width:");
				sb.Append(style.BorderWidth.ToString());
				sb.Append(";");
				sb.Append(newLine);
			}
			if (style.Width != Unit.Empty)
			{
				sb.Append(" width:");
				sb.Append(style.Width.ToString());
				sb.Append(";");
				sb.Append(newLine);
			}
			if (style.Height != Unit.Empty)
			{
				sb.Append(" height:");
				sb.Append(style.Height.ToString());
				sb.Append(";");
				sb.Append(newLine);
			}

			return sb.ToString();
		}


		/// <summary>
		/// A normal font weight is written only when a family name is set and Bold is false.
		/// Example: Arial at 10pt, not bold, gives " font-family:Arial; ", " font-size:10pt; ", "
		/// font-weight:normal;", each followed by newLine.
		/// </summary>
		protected string writeFont(FontInfo font, string newLine)
		{
			string s = "";

			// Family
			if (font.Name != null && font.Name.Length > 0)
			    s += " font-family:" + font.Name + "; " + newLine;

			// Size
			if (font.Size != FontUnit.Empty)
			    s += " font-size:" + font.Size.ToString() + "; " + newLine;

		    // Bold
			if (font.Bold)
			    s += " font-weight:bold; " + newLine;
			else if (font.Name != null && font.Name.Length > 0)
			    s += " font-weight:normal;" + newLine;

			// Italic
			if ( font.Italic )
			    s += " font-style:italic;" + newLine;

			// Decorations
			if ( font.Underline || font.Overline || font.Strikeout )
			{
				// All active decorations share one declaration; for example, Underline plus
				// Strikeout gives " text-decoration: underline line-through;".
				s += " text-decoration:";
				if ( font.Underline )
					s += " underline";
				if ( font.Overline )
					s += " overline";
				if ( font.Strikeout )
					s += " line-through";
				s += ";" + newLine;
			}

			return s;
		}

		/// <summary>
		/// NotSet, and any value not listed, map to an empty string; writeStyles filters NotSet out
		/// before it calls this.
		/// </summary>
		protected string borderStyleToString(BorderStyle bs)
		{
			switch(bs)
			{
				case BorderStyle.NotSet:
					return "";
				case BorderStyle.None:
					return "none";
				case BorderStyle.Dashed:
					return "dashed";
				case BorderStyle.Dotted:
					return "dotted";
				case BorderStyle.Groove:
					return "groove";
				case BorderStyle.Double:
					return "double";
				case BorderStyle.Inset:
					return "inset";
				case BorderStyle.Outset:
					return "outset";
				case BorderStyle.Ridge:
					return "ridge";
				case BorderStyle.Solid:
					return "solid";
				default:
					return "";
			}
		}

        internal void writeHiddenDataField()
        {
            if (this.rp.combo.IsDesign)
                return;

            this.iw("<input type=\"hidden\" id=\"" + rp.combo.ClientID + "\" name=\"" + rp.Name  + "\" value=\"" 
                + (rp.combo.PostedData["SelectWhere"] != null ? System.Web.HttpUtility.HtmlAttributeEncode("SelectWhere\u0002" + (string)rp.combo.PostedData["SelectWhere"]) : string.Empty)
                + "\">");
        }

        /// <summary>
        /// A null image gives an empty string.
        /// </summary>
        internal string resolveImage(string image)
        {
            if (image == null)
                return "";

            int last = image.LastIndexOf("/");
            // Only a root file such as "/x.gif" has its last slash at index 0; "/a/b.gif" falls
            // through to the cases below.
            if (last == 0 || image.StartsWith("./") || image.StartsWith("../")) // if the image refers to ../.. or /images let it be
                return image; // this implies the ImageDirectory has already been prepended
            if (rp.ImageDirectory != null && rp.ImageDirectory.Length > 0)
            {
                // With an image directory set, any folder part is dropped: "img/arrow.gif" keeps
                // only "arrow.gif", placed after the resolved directory.
                if (last != -1)
                    image = image.Substring(last + 1, image.Length - (last + 1));
                return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(rp.ImageDirectory , rp.combo) + image;
            }
            else
            {
                // With no image directory, a bare file name gets the resolved default directory in
                // front, and a path that contains '/' is returned unchanged.
                if (last == -1)
                    return Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory("", rp.combo) + image;
                else
                    return image;
            }

        }
    }

    #endregion ComboRendererBase
}
