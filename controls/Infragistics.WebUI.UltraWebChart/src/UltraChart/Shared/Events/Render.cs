// Missing chart output pieces: the event arguments of data clicks and item drawing
// (Infragistics.UltraChart.Shared.Events), the image renderer that paints a scene graph into a bitmap,
// the PDF-surface renderer that paints it into a given Graphics, the SVG writer, and the html image
// map (Infragistics.UltraChart.Support: CIMMap, CIMShape, CIMTooltip, ScriptConstants).
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Render.ActiveImage;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Support;

namespace Infragistics.UltraChart.Shared.Events
{
    /// <summary>The data item a user clicked.</summary>
    public class ChartDataEventArgs : EventArgs
    {
        /// <summary>
        /// Every value is fixed when the object is built, because all setters are private.
        /// </summary>
        public ChartDataEventArgs(Primitive primitive, int row, int column, object value, string rowLabel, string columnLabel)
        {
            Primitive = primitive; DataRow = row; DataColumn = column; DataValue = value; RowLabel = rowLabel; ColumnLabel = columnLabel;
        }
        public Primitive Primitive { get; private set; }
        public int DataRow { get; private set; }
        public int DataColumn { get; private set; }
        public object DataValue { get; private set; }
        public string RowLabel { get; private set; }
        public string ColumnLabel { get; private set; }
    }

    public delegate void ChartDataClickedEventHandler(object sender, ChartDataEventArgs e);

    /// <summary>A primitive about to be drawn; set Cancel to leave it out.</summary>
    public class ChartDrawItemEventArgs : EventArgs
    {
        /// <summary>
        /// Cancel starts as false, so a handler that leaves it alone lets the primitive be drawn.
        /// </summary>
        public ChartDrawItemEventArgs(Primitive primitive) { Primitive = primitive; }
        public Primitive Primitive { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void ChartDrawItemEventHandler(object sender, ChartDrawItemEventArgs e);
}

namespace Infragistics.UltraChart.Shared.Render
{
    using Infragistics.UltraChart.Render;

    /// <summary>Paints a scene graph onto a Graphics, raising ChartDrawItem for each primitive.</summary>
    public class PdfRender
    {
        /// <summary>
        /// Raised through Raise just before each primitive is drawn here, or just before it is
        /// written to SVG by ImageRender. Subscribers see the primitives in scene order.
        /// </summary>
        public event ChartDrawItemEventHandler ChartDrawItem;

        /// <summary>
        /// These two settings are copied onto the target Graphics at the start of every RenderChart
        /// call, not when they are set.
        /// </summary>
        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;
        public System.Drawing.Text.TextRenderingHint TextRenderingHint { get; set; } = System.Drawing.Text.TextRenderingHint.SystemDefault;

        /// <summary>
        /// Returns whether p should be drawn. With no subscriber it returns true and creates no
        /// event arguments. Otherwise one args object goes through the whole multicast invocation
        /// list, so a later handler sees, and can overwrite, the Cancel value left by an earlier
        /// one. The last value decides.
        /// </summary>
        protected bool Raise(Primitive p)
        {
            if (ChartDrawItem == null) return true;
            ChartDrawItemEventArgs e = new ChartDrawItemEventArgs(p);
            ChartDrawItem(this, e);
            return !e.Cancel;
        }

        /// <summary>
        /// Primitives are drawn in index order 0 to Count-1, so a later primitive paints over an
        /// earlier one. A null scene returns before g is touched, so its smoothing and text
        /// settings stay as the caller left them.
        /// </summary>
        public void RenderChart(SceneGraph scene, int width, int height, Graphics g)
        {
            if (scene == null) return;
            g.SmoothingMode = SmoothingMode;
            g.TextRenderingHint = TextRenderingHint;
            // Each primitive is offered to ChartDrawItem first. A cancelled one is skipped, and
            // the loop goes on with the next.
            for (int i = 0; i < scene.Count; i++) if (Raise(scene[i])) scene[i].Draw(g);
            // Clears whatever clip region is on g after drawing, including one the caller set, so
            // no clip is left to limit later drawing on the same Graphics.
            g.ResetClip();
        }
    }

    /// <summary>Renders a scene graph into a bitmap (or, with an SvgContainer set, into SVG).</summary>
    public class ImageRender : PdfRender
    {
        /// <summary>
        /// Starts as a 1x1 bitmap, so GetImage has an image even before any render. Only the bitmap
        /// path of RenderChart replaces it; the SVG path leaves it unchanged.
        /// </summary>
        public Bitmap chartImage = new Bitmap(1, 1);

        /// <summary>
        /// An unset (empty) color makes the bitmap background white.
        /// </summary>
        public Color BackColor { get; set; }
        public SvgContainer SvgContainer { get; set; }
        public FlashContainer FlashContainer { get; set; }

        /// <summary>
        /// Uses 96 dpi in both directions.
        /// </summary>
        public void RenderChart(SceneGraph scene, int width, int height)
        {
            RenderChart(scene, new Size(width, height), new SizeF(96, 96));
        }

        /// <summary>
        /// The output is chosen in this order: a FlashContainer throws, an SvgContainer gets the
        /// primitives as SVG and returns, and otherwise a bitmap is drawn. The SVG path never draws
        /// a bitmap and never changes chartImage.
        /// </summary>
        public void RenderChart(SceneGraph scene, Size size, SizeF resolution)
        {
            if (FlashContainer != null) throw new NotSupportedException("Flash output is not available; render the chart as an image.");
            if (SvgContainer != null)
            {
                // Each primitive still passes through Raise, so cancelled primitives are not
                // written. SvgContainer.Write ignores everything unless its CreateFile was called
                // first.
                if (scene != null) for (int i = 0; i < scene.Count; i++) if (Raise(scene[i])) SvgContainer.Write(scene[i]);
                return;
            }
            // Each side is at least 1 pixel, so a requested 0x300 size gives a 1x300 bitmap. Zero
            // or negative resolutions fall back to 96 dpi.
            Bitmap bmp = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
            bmp.SetResolution(resolution.Width > 0 ? resolution.Width : 96, resolution.Height > 0 ? resolution.Height : 96);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor.IsEmpty ? Color.White : BackColor);
                // The unclamped requested size is passed on, and the Graphics is disposed before
                // the bitmap is kept.
                RenderChart(scene, size.Width, size.Height, g);
            }
            // Assigned only after drawing finishes, so an exception while drawing keeps the
            // earlier image.
            chartImage = bmp;
        }

        /// <summary>A copy of the last rendered image.</summary>
        public Bitmap GetImage() { return chartImage == null ? null : new Bitmap(chartImage); }
    }

}

namespace Infragistics.UltraChart.Render
{
    /// <summary>Writes a chart as an SVG document.</summary>
    public class SvgContainer
    {
        /// <summary>Width, height and style of the html tag holding the SVG.</summary>
        public class HtmlTagAttributeValues
        {
            public string WidthString { get; set; }
            public string HeightString { get; set; }
            public string StyleString { get; set; }
        }

        /// <summary>
        /// Null until CreateFile and again after CloseFile. While it is null, Write and CloseFile
        /// do nothing.
        /// </summary>
        private TextWriter writer;

        /// <summary>The file name with its extension changed to .svg.</summary>
        public static string SetSvgExtension(string fileName) { return System.IO.Path.ChangeExtension(fileName, ".svg"); }

        /// <summary>When true the SVG is written inline into the page.</summary>
        public bool ForceInlineSvg { get; set; }

        /// <summary>
        /// Opens a UTF-8 writer with no byte order mark on the stream and writes the opening svg
        /// tag sized in user units. Calls must come in this order: CreateFile, then Write for each
        /// primitive, then CloseFile to write the end tag.
        /// </summary>
        public void CreateFile(Stream stream, string key, Control control, HtmlTextWriter output, int width, int height, object events, Page page)
        {
            ForceInlineSvg = true;
            writer = new StreamWriter(stream, new UTF8Encoding(false));
            writer.Write("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"" + width + "\" height=\"" + height + "\">");
        }

        /// <summary>
        /// Alpha is dropped, so a half-transparent red is written as rgb(255,0,0).
        /// </summary>
        private static string Rgb(Color c) { return "rgb(" + c.R + "," + c.G + "," + c.B + ")"; }

        /// <summary>
        /// Only the first matching type branch writes anything, and a primitive of any other type
        /// writes nothing. The style string (fill, stroke and stroke width) is shared by
        /// rectangles, polygons, wedges and ellipses.
        /// </summary>
        public void Write(Primitive p)
        {
            if (writer == null) return;
            string style = "fill:" + Rgb(p.PE.Fill) + ";stroke:" + Rgb(p.PE.Stroke) + ";stroke-width:" + p.PE.StrokeWidth;
            // A rectangle uses the full style and a line uses only its stroke color. For text, the
            // baseline is put three quarters of the way down its bounds: Y 10 and Height 20 give y
            // 25. The font name is attribute-encoded and the label is html-encoded, so markup
            // characters in a label cannot break the document.
            if (p is Box) { Rectangle r = ((Box)p).rect; writer.Write("<rect x=\"" + r.X + "\" y=\"" + r.Y + "\" width=\"" + r.Width + "\" height=\"" + r.Height + "\" style=\"" + style + "\"/>"); }
            else if (p is Line) { Line l = (Line)p; writer.Write("<line x1=\"" + l.p1.X + "\" y1=\"" + l.p1.Y + "\" x2=\"" + l.p2.X + "\" y2=\"" + l.p2.Y + "\" style=\"stroke:" + Rgb(p.PE.Stroke) + "\"/>"); }
            else if (p is Text) { Text t = (Text)p; writer.Write("<text x=\"" + t.bounds.X + "\" y=\"" + (t.bounds.Y + t.bounds.Height * 3 / 4) + "\" font-family=\"" + HttpUtility.HtmlAttributeEncode(t.labelStyle.Font.Name) + "\" font-size=\"" + t.labelStyle.Font.SizeInPoints.ToString(CultureInfo.InvariantCulture) + "pt\">" + HttpUtility.HtmlEncode(t.GetTextString()) + "</text>"); }
            else if (p is Wedge || p is Polygon || p is Ellipse || p is Polyline || p is PointSet || p is Core.Primitives.Path)
            {
                // The bounds are read for every shape in this branch but only used for ellipses.
                Rectangle b = p.GetBounds();
                // Polylines and point sets come out as one circle of radius 3 for each data point,
                // filled with that point's own fill. Null points are skipped, and no connecting
                // line is written.
                if (p is Polyline || p is PointSet)
                    foreach (DataPoint d in p is Polyline ? ((Polyline)p).points : ((PointSet)p).points)
                        if (d != null) writer.Write("<circle cx=\"" + d.point.X + "\" cy=\"" + d.point.Y + "\" r=\"3\" style=\"fill:" + Rgb(d.PE.Fill) + "\"/>");
                // Points are written as space-separated "x,y" pairs, for example "0,0 10,0 10,10
                // ".
                if (p is Polygon) { StringBuilder sb = new StringBuilder(); foreach (Point pt in ((Polygon)p).points) sb.Append(pt.X).Append(',').Append(pt.Y).Append(' '); writer.Write("<polygon points=\"" + sb + "\" style=\"" + style + "\"/>"); }
                else if (p is Wedge)
                {
                    Wedge w = (Wedge)p;
                    // Degrees become radians, and the end points are truncated to int. Because
                    // SVG's y axis points down, a positive sweep runs clockwise on screen, which
                    // matches the sweep flag 1. The large-arc flag is 1 only above 180 degrees.
                    // Example: center (100,100), radius 50, start 0, sweep 90 gives M100,100
                    // L150,100 A50,50 0 0,1 100,150 Z.
                    double a0 = w.startAngle * Math.PI / 180, a1 = (w.startAngle + w.angleSweep) * Math.PI / 180;
                    int x0 = w.Center.X + (int)(w.Radius * Math.Cos(a0)), y0 = w.Center.Y + (int)(w.Radius * Math.Sin(a0));
                    int x1 = w.Center.X + (int)(w.Radius * Math.Cos(a1)), y1 = w.Center.Y + (int)(w.Radius * Math.Sin(a1));
                    writer.Write("<path d=\"M" + w.Center.X + "," + w.Center.Y + " L" + x0 + "," + y0 + " A" + w.Radius + "," + w.Radius + " 0 " + (w.angleSweep > 180 ? 1 : 0) + ",1 " + x1 + "," + y1 + " Z\" style=\"" + style + "\"/>");
                }
                else if (p is Ellipse) writer.Write("<ellipse cx=\"" + (b.X + b.Width / 2) + "\" cy=\"" + (b.Y + b.Height / 2) + "\" rx=\"" + b.Width / 2 + "\" ry=\"" + b.Height / 2 + "\" style=\"" + style + "\"/>");
            }
        }

        /// <summary>
        /// Closes the underlying stream as well.
        /// </summary>
        public void CloseFile() { CloseFile(true); }

        /// <summary>
        /// Writes the end tag and flushes. With closeStream false the stream stays open, so the
        /// caller can still read it. The writer is dropped either way, so later Write calls and a
        /// second CloseFile do nothing.
        /// </summary>
        public void CloseFile(bool closeStream)
        {
            if (writer == null) return;
            writer.Write("</svg>");
            writer.Flush();
            if (closeStream) writer.Dispose();
            writer = null;
        }

        /// <summary>
        /// Gives the html tag the same pixel size that CreateFile wrote into the svg element.
        /// </summary>
        public HtmlTagAttributeValues GetAttributeValues(Control control, int width, int height)
        {
            return new HtmlTagAttributeValues { WidthString = width + "px", HeightString = height + "px", StyleString = "width:" + width + "px;height:" + height + "px" };
        }
    }

    /// <summary>Flash output of a chart; not available in this build (charts render as images).</summary>
    public class FlashContainer
    {
        /// <summary>The file name with its extension changed to .swf.</summary>
        public static string SetSwfExtension(string fileName) { return System.IO.Path.ChangeExtension(fileName, ".swf"); }

        /// <summary>
        /// Always throws, the same refusal that ImageRender.RenderChart gives when a FlashContainer
        /// is set.
        /// </summary>
        public void CreateFile(string key, Control control, HtmlTextWriter output, int width, int height, string clientOnMouseClick)
        {
            throw new NotSupportedException("Flash output is not available; render the chart as an image.");
        }
        public void CloseFile(Stream stream, Control control) { CloseFile(stream, control, true); }
        /// <summary>
        /// Does nothing, so closing never fails.
        /// </summary>
        public void CloseFile(Stream stream, Control control, bool closeStream) { }
    }
}

namespace Infragistics.UltraChart.Support
{
    /// <summary>Script language helpers of the image map's listeners.</summary>
    public class ScriptConstants
    {
        /// <summary>
        /// The default enum value, 0, is JavaScript.
        /// </summary>
        public ScriptLanguage Language { get; set; }
        /// <summary>
        /// Any value other than VBScript counts as JavaScript.
        /// </summary>
        public string getName() { return Language == ScriptLanguage.VBScript ? "VBScript" : "JavaScript"; }
        /// <summary>
        /// The type attribute is the lowercased name, "text/javascript" or "text/vbscript".
        /// </summary>
        public string getTagBegin() { return "<script type=\"text/" + getName().ToLowerInvariant() + "\">"; }
        public string getTagEnd() { return "</script>"; }
        /// <summary>
        /// Must be paired with getFuncClose under the same Language. JavaScript gives "function
        /// f(a) {" ... "}" and VBScript gives "Sub f(a)" ... "End Sub". The arguments are inserted
        /// verbatim.
        /// </summary>
        public string getFuncOpen(string name, string args) { return Language == ScriptLanguage.VBScript ? "Sub " + name + "(" + args + ")" : "function " + name + "(" + args + ") {"; }
        public string getFuncClose() { return Language == ScriptLanguage.VBScript ? "End Sub" : "}"; }
        /// <summary>Html tags written without an end tag.</summary>
        public static bool excludeEndTag(string tagName) { return tagName == "area" || tagName == "img" || tagName == "br"; }
    }

}

namespace Infragistics.UltraChart.Render.ActiveImage
{
    /// <summary>An area of the chart's html image map, standing for one data primitive.</summary>
    public class CIMShape : HTMLTag
    {
        /// <summary>
        /// Any shape code other than 0 or 1 gives a "poly" area.
        /// </summary>
        public const int RECT = 0, CIRCLE = 1, POLY = 2;
        public int row, column;

        /// <summary>
        /// Sets only the shape. The coordinates come from the other constructors or from setCoords.
        /// </summary>
        public CIMShape(int shape) : base("area")
        {
            setAttribute("shape", shape == RECT ? "rect" : shape == CIRCLE ? "circle" : "poly");
        }

        /// <summary>
        /// Coordinates are one flat comma list, with commas only between numbers: points (0,0),
        /// (10,0), (10,10) give "0,0,10,0,10,10".
        /// </summary>
        public CIMShape(Polygon polygon) : this(POLY)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Point p in polygon.points) { if (sb.Length > 0) sb.Append(','); sb.Append(p.X).Append(',').Append(p.Y); }
            setAttribute("coords", sb.ToString());
        }

        /// <summary>A slice (or ring segment) approximated by a polygon; angles in degrees.</summary>
        public CIMShape(int cx, int cy, int rx, int ry, int rxInner, int ryInner, float startAngle, float sweep) : this(POLY)
        {
            // Uses one segment for each started 10 degrees, and never fewer than 2. A sweep of 90
            // gives 10 steps and 11 outer points, and a sweep of 5 gives 2. The outer arc runs
            // from start to end. With an inner radius above 0, the inner arc is traced back from
            // end to start so the outline does not cross itself. Otherwise the shape closes
            // through the center. Coordinates are truncated to int.
            ArrayList pts = new ArrayList();
            int steps = Math.Max((int)(Math.Abs(sweep) / 10) + 1, 2);
            for (int i = 0; i <= steps; i++) { double a = (startAngle + sweep * i / steps) * Math.PI / 180; pts.Add(new Point(cx + (int)(rx * Math.Cos(a)), cy + (int)(ry * Math.Sin(a)))); }
            if (rxInner > 0) for (int i = steps; i >= 0; i--) { double a = (startAngle + sweep * i / steps) * Math.PI / 180; pts.Add(new Point(cx + (int)(rxInner * Math.Cos(a)), cy + (int)(ryInner * Math.Sin(a)))); }
            else pts.Add(new Point(cx, cy));
            StringBuilder sb = new StringBuilder();
            foreach (Point p in pts) { if (sb.Length > 0) sb.Append(','); sb.Append(p.X).Append(',').Append(p.Y); }
            setAttribute("coords", sb.ToString());
        }

        public string LayerID { get; set; }
        public object Value { get; set; }

        /// <summary>
        /// Replaces any coordinates set by a constructor. Numbers are formatted in the invariant
        /// culture, and an empty array gives empty coords.
        /// </summary>
        public void setCoords(int[] coords)
        {
            string[] s = new string[coords.Length];
            for (int i = 0; i < coords.Length; i++) s[i] = coords[i].ToString(CultureInfo.InvariantCulture);
            setAttribute("coords", string.Join(",", s));
        }
    }

    /// <summary>The html image map of a chart image.</summary>
    public class CIMMap : HTMLTag
    {
        /// <summary>
        /// Exposed through Listener. It is not read when the map is written.
        /// </summary>
        private readonly ArrayList listener = new ArrayList();

        public CIMMap() : base("map") { }

        public ArrayList Listener { get { return listener; } }
        public bool ClientSide { get; set; }
        public bool ServerSide { get; set; }
        /// <summary>
        /// Set only through setEnginePrefix, and, like EventMask through setPVCEventMask, only
        /// stored.
        /// </summary>
        public string EnginePrefix { get; private set; }
        public int EventMask { get; private set; }

        /// <summary>Gives an area its href (e.g. a post back) and title; set by the owning control.</summary>
        public Func<CIMShape, string> HrefProvider { get; set; }
        /// <summary>
        /// Applied only to an area that has no title yet. The text is attribute-encoded and also
        /// copied into alt.
        /// </summary>
        public Func<CIMShape, string> TitleProvider { get; set; }

        public void setEnginePrefix(string prefix) { EnginePrefix = prefix; }
        public void setPVCEventMask(int mask) { EventMask = mask; }

        /// <summary>
        /// Changes the child areas before the base class writes them, and skips children that are
        /// not CIMShape. An area with an empty or missing href is marked nohref. Because an
        /// existing title is kept, a second call does not encode the title a second time.
        /// </summary>
        public override string ToString()
        {
            foreach (object o in this)
            {
                CIMShape s = o as CIMShape;
                if (s == null) continue;
                string href = HrefProvider != null ? HrefProvider(s) : null;
                if (!string.IsNullOrEmpty(href)) s.setAttribute("href", href); else s.setAttribute("nohref", "nohref");
                string title = TitleProvider != null ? TitleProvider(s) : null;
                if (!string.IsNullOrEmpty(title) && s.getAttribute("title") == null) { s.setAttribute("title", HttpUtility.HtmlAttributeEncode(title)); s.setAttribute("alt", HttpUtility.HtmlAttributeEncode(title)); }
            }
            return base.ToString();
        }
    }

    /// <summary>Style of the chart's tooltips.</summary>
    public class CIMTooltip
    {
        /// <summary>
        /// Null when the parameterless constructor is used, and then getStyle returns an empty
        /// string.
        /// </summary>
        private readonly TooltipsAppearance appearance;
        public CIMTooltip() { }
        public CIMTooltip(TooltipsAppearance appearance) { this.appearance = appearance; }
        /// <summary>
        /// Always starts with position:absolute. Each later part is added only when its setting is
        /// present: a back color, a font color, a border thickness above 0, or a font. Font sizes
        /// use the invariant culture, so 8.25 is written as "8.25pt" under any culture.
        /// </summary>
        public string getStyle()
        {
            if (appearance == null) return string.Empty;
            StringBuilder sb = new StringBuilder("position:absolute;");
            if (!appearance.BackColor.IsEmpty) sb.Append("background-color:").Append(ColorTranslator.ToHtml(appearance.BackColor)).Append(';');
            if (!appearance.FontColor.IsEmpty) sb.Append("color:").Append(ColorTranslator.ToHtml(appearance.FontColor)).Append(';');
            if (appearance.BorderThickness > 0) sb.Append("border:").Append(appearance.BorderThickness).Append("px solid ").Append(ColorTranslator.ToHtml(appearance.BorderColor)).Append(';');
            if (appearance.Font != null) sb.Append("font-family:").Append(appearance.Font.Name).Append(";font-size:").Append(appearance.Font.SizeInPoints.ToString(CultureInfo.InvariantCulture)).Append("pt;");
            return sb.ToString();
        }
    }
}
