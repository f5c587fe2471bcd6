// Missing scene-graph primitives of the chart (Infragistics.UltraChart.Core.Primitives): the shapes a
// chart is drawn from. Each knows the data item (row, column, value) it stands for, so the image
// map and the click and tooltip handling can find it again, and draws itself with System.Drawing.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Basic.Style;

namespace Infragistics.UltraChart.Core.Primitives
{
    /// <summary>Further capability flags of primitives (beside those of PCaps).</summary>
    public static class PrimitiveCaps
    {
        /// <summary>The primitive is written to the html image map.</summary>
        public const PCaps RecordHTML = (PCaps)(1 << 11);
        /// <summary>The point is a data point (hit test, map area).</summary>
        public const PCaps DataPoint = (PCaps)(1 << 12);
    }

    /// <summary>A shape of the chart's scene.</summary>
    public abstract class Primitive
    {
        private Hashtable tags;
        /// <summary>
        /// Row and Column start at -1, meaning no data item, until SetData is called. Each
        /// primitive gets its own PaintElement, so changing one shape's colours never changes
        /// another's.
        /// </summary>
        protected Primitive() { Row = -1; Column = -1; PE = new PaintElement(); }

        /// <summary>
        /// A bit set of capabilities. SetData ORs the hit-test, tooltip and html-record bits into
        /// it, and Box and Polyline read the NoFill and DataPoint bits from it when drawing.
        /// </summary>
        public PCaps Caps { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public object Value { get; set; }
        public ElneRex Layer { get; set; }
        public ChartType Chart { get; set; }
        public string Path { get; set; }
        public DataPoint DataPoint { get; set; }
        public PaintElement PE { get; set; }
        /// <summary>
        /// The table is created on first read, so primitives that never use tags carry none.
        /// </summary>
        public Hashtable Tags { get { if (tags == null) tags = new Hashtable(); return tags; } }

        /// <summary>Marks the primitive as a data item: hit-testable, with a tooltip and an html record.</summary>
        public void SetData(int row, int column, object value, ElneRex layer, ChartType chart)
        {
            Row = row; Column = column; Value = value; Layer = layer; Chart = chart;
            // The bits are ORed in, so caps set earlier (such as NoFill) stay, and calling SetData
            // twice leaves the same bits.
            Caps |= PCaps.HitTest | PCaps.Tooltip | PrimitiveCaps.RecordHTML;
        }

        /// <summary>
        /// Subclasses draw with the colours of PE, building brushes and pens on each call and
        /// disposing them at once.
        /// </summary>
        public abstract void Draw(Graphics g);

        /// <summary>The bounds of the primitive, used by hit tests.</summary>
        public abstract Rectangle GetBounds();

        /// <summary>
        /// The caller owns the returned brush and must dispose it; every Draw here does so with a
        /// using block.
        /// </summary>
        protected static Brush FillBrush(PaintElement pe) { return new SolidBrush(pe.Fill); }
        /// <summary>
        /// A negative width is clamped to 0. Every Draw except Line's builds this pen only when
        /// StrokeWidth is above 0; Line always strokes.
        /// </summary>
        protected static Pen StrokePen(PaintElement pe) { return new Pen(pe.Stroke, Math.Max(pe.StrokeWidth, 0)); }
    }

    public class Box : Primitive
    {
        public Rectangle rect;
        public Box(Rectangle rect) { this.rect = rect; }
        public override void Draw(Graphics g)
        {
            // With the NoFill bit set only the outline is drawn; with it clear and StrokeWidth 0
            // only the fill is drawn.
            if ((Caps & PCaps.NoFill) == 0) using (Brush b = FillBrush(PE)) g.FillRectangle(b, rect);
            if (PE.StrokeWidth > 0) using (Pen p = StrokePen(PE)) g.DrawRectangle(p, rect);
        }
        /// <summary>
        /// Hit tests use the same rectangle that is drawn.
        /// </summary>
        public override Rectangle GetBounds() { return rect; }
    }

    public class Ellipse : Primitive
    {
        /// <summary>Top-left corner and size (width, height) of the ellipse.</summary>
        public Point p1, p2;
        /// <summary>
        /// The size is stored as a Point whose X is the width and Y the height, e.g. location
        /// (10,20) and size (30,40) span from (10,20) to (40,60).
        /// </summary>
        public Ellipse(Point location, Point size) { p1 = location; p2 = size; }
        public override void Draw(Graphics g)
        {
            // Always filled; unlike Box, no NoFill check is made.
            using (Brush b = FillBrush(PE)) g.FillEllipse(b, p1.X, p1.Y, p2.X, p2.Y);
            if (PE.StrokeWidth > 0) using (Pen p = StrokePen(PE)) g.DrawEllipse(p, p1.X, p1.Y, p2.X, p2.Y);
        }
        /// <summary>
        /// The bounds are the ellipse's enclosing rectangle, so its corners, outside the curve,
        /// also count as hits.
        /// </summary>
        public override Rectangle GetBounds() { return new Rectangle(p1.X, p1.Y, p2.X, p2.Y); }
    }

    public class Polygon : Primitive
    {
        public Point[] points;
        public Polygon(Point[] points) { this.points = points; }
        public override void Draw(Graphics g)
        {
            // A null array or one with fewer than two points draws nothing.
            if (points == null || points.Length < 2) return;
            using (Brush b = FillBrush(PE)) g.FillPolygon(b, points);
            if (PE.StrokeWidth > 0) using (Pen p = StrokePen(PE)) g.DrawPolygon(p, points);
        }
        public override Rectangle GetBounds() { return BoundsOf(points); }
        internal static Rectangle BoundsOf(Point[] pts)
        {
            if (pts == null || pts.Length == 0) return Rectangle.Empty;
            int x0 = int.MaxValue, y0 = int.MaxValue, x1 = int.MinValue, y1 = int.MinValue;
            // Each point widens the box; the extremes start at the opposite limits, so the first
            // point sets all four.
            foreach (Point p in pts) { x0 = Math.Min(x0, p.X); y0 = Math.Min(y0, p.Y); x1 = Math.Max(x1, p.X); y1 = Math.Max(y1, p.Y); }
            // E.g. points (2,5), (8,1) and (4,9) give left 2, top 1, right 8, bottom 9, a 6 by 8
            // rectangle. An empty or null array gives Rectangle.Empty.
            return Rectangle.FromLTRB(x0, y0, x1, y1);
        }
    }

    public class Path : Primitive
    {
        /// <summary>
        /// The GraphicsPath is held by reference, so changes made through the GraphicsPath property
        /// show in the next Draw.
        /// </summary>
        private GraphicsPath path;
        public Path(GraphicsPath path) { this.path = path; }
        public GraphicsPath GraphicsPath { get { return path; } }
        public override void Draw(Graphics g)
        {
            using (Brush b = FillBrush(PE)) g.FillPath(b, path);
            if (PE.StrokeWidth > 0) using (Pen p = StrokePen(PE)) g.DrawPath(p, path);
        }
        /// <summary>
        /// The path's float bounds are rounded to whole pixels.
        /// </summary>
        public override Rectangle GetBounds() { return Rectangle.Round(path.GetBounds()); }
    }

    /// <summary>A pie or doughnut slice; angles in degrees, clockwise from the x axis.</summary>
    public class Wedge : Primitive
    {
        /// <summary>
        /// Degrees as GDI+ AddPie takes them: the start is measured from the x axis and a positive
        /// sweep runs clockwise.
        /// </summary>
        public float startAngle, angleSweep;
        public Wedge(Point center, int radius, int radiusInner, float startAngle, float angleSweep)
        {
            Center = center; Radius = radius; RadiusInner = radiusInner; this.startAngle = startAngle; this.angleSweep = angleSweep;
        }
        public Point Center { get; set; }
        public int Radius { get; set; }
        public int RadiusInner { get; set; }
        private GraphicsPath Outline()
        {
            GraphicsPath gp = new GraphicsPath();
            // The pie sits in the square of side 2*Radius around Center, e.g. center (100,100) and
            // radius 50 give a square at (50,50) of size 100.
            gp.AddPie(Center.X - Radius, Center.Y - Radius, Radius * 2, Radius * 2, startAngle, angleSweep);
            // A positive inner radius turns the slice into a doughnut segment.
            if (RadiusInner > 0)
            {
                GraphicsPath inner = new GraphicsPath();
                inner.AddEllipse(Center.X - RadiusInner, Center.Y - RadiusInner, RadiusInner * 2, RadiusInner * 2);
                // The inner circle is added as a separate figure, not joined to the pie outline.
                gp.AddPath(inner, false);
                // Alternate fill leaves the area covered by both the pie and the inner circle
                // unfilled, which cuts the hole.
                gp.FillMode = FillMode.Alternate;
            }
            return gp;
        }
        public override void Draw(Graphics g)
        {
            // A zero or negative radius, or a zero sweep, draws nothing.
            if (Radius <= 0 || angleSweep == 0) return;
            // The outline is rebuilt on every draw and disposed afterwards.
            using (GraphicsPath gp = Outline())
            {
                using (Brush b = FillBrush(PE)) g.FillPath(b, gp);
                if (PE.StrokeWidth > 0) using (Pen p = StrokePen(PE)) g.DrawPath(p, gp);
            }
        }
        /// <summary>
        /// The bounds cover the whole outer circle, whatever the angles.
        /// </summary>
        public override Rectangle GetBounds() { return new Rectangle(Center.X - Radius, Center.Y - Radius, Radius * 2, Radius * 2); }
    }

    /// <summary>A data point of a line or point set.</summary>
    public class DataPoint : Primitive
    {
        public Point point;
        /// <summary>
        /// Half the side of the hit-test square: at 5 the bounds are 10 by 10 around the point,
        /// while the drawn dot is always 6 by 6.
        /// </summary>
        public int hitTestRadius = 5;
        public DataPoint(Point point) { this.point = point; }
        public string Label { get; set; }
        public override void Draw(Graphics g)
        {
            // A 6 by 6 dot centred on the point, e.g. (50,40) fills from (47,37).
            using (Brush b = FillBrush(PE)) g.FillEllipse(b, point.X - 3, point.Y - 3, 6, 6);
        }
        public override Rectangle GetBounds() { return new Rectangle(point.X - hitTestRadius, point.Y - hitTestRadius, hitTestRadius * 2, hitTestRadius * 2); }
    }

    public class PointSet : Primitive
    {
        public DataPoint[] points;
        public PointSet(DataPoint[] points) { this.points = points; }
        /// <summary>
        /// Null entries are skipped, and each point draws with its own PE, not the set's.
        /// </summary>
        public override void Draw(Graphics g) { foreach (DataPoint p in points) if (p != null) p.Draw(g); }
        public override Rectangle GetBounds() { return Rectangle.Empty; }
    }

    public class Polyline : Primitive
    {
        public DataPoint[] points;
        public Polyline(DataPoint[] points) { this.points = points; }
        public override void Draw(Graphics g)
        {
            // The positions of the non-null points are collected in array order.
            ArrayList pts = new ArrayList();
            foreach (DataPoint p in points) if (p != null) pts.Add(p.point);
            // The pen width is at least 1, so the connecting line shows even with StrokeWidth 0;
            // at least two points are needed to draw it.
            if (pts.Count > 1) using (Pen pen = new Pen(PE.Stroke, Math.Max(PE.StrokeWidth, 1))) g.DrawLines(pen, (Point[])pts.ToArray(typeof(Point)));
            // Markers are drawn after the line, so they sit on top; only points carrying the
            // DataPoint caps bit are drawn.
            foreach (DataPoint p in points) if (p != null && (p.Caps & PrimitiveCaps.DataPoint) != 0) p.Draw(g);
        }
        public override Rectangle GetBounds() { return Rectangle.Empty; }
    }

    public class Line : Primitive
    {
        public Point p1, p2;
        public Line(Point p1, Point p2) { this.p1 = p1; this.p2 = p2; }
        /// <summary>
        /// Always stroked: with StrokeWidth 0 the pen gets width 0.
        /// </summary>
        public override void Draw(Graphics g) { using (Pen p = StrokePen(PE)) g.DrawLine(p, p1, p2); }
        /// <summary>
        /// The ends are normalised, so either order of p1 and p2 gives the same bounds.
        /// </summary>
        public override Rectangle GetBounds() { return Rectangle.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y)); }
    }

    public class Text : Primitive
    {
        public Rectangle bounds;
        public LabelStyle labelStyle;
        private string text;
        /// <summary>
        /// A null style is replaced by a default LabelStyle, so Draw reads labelStyle without null
        /// checks.
        /// </summary>
        public Text(Rectangle bounds, string text, LabelStyle style) { this.bounds = bounds; this.text = text; labelStyle = style ?? new LabelStyle(); }
        /// <summary>
        /// A value of (0,0) counts as unset, and rotation then turns around the centre of bounds.
        /// </summary>
        public Point RotationOrigin { get; set; }
        public string GetTextString() { return text; }
        public void SetTextString(string value) { text = value; }
        public override void Draw(Graphics g)
        {
            // Null or empty text draws nothing.
            if (string.IsNullOrEmpty(text)) return;
            using (Brush b = new SolidBrush(labelStyle.FontColor))
            using (StringFormat sf = new StringFormat { Alignment = labelStyle.HorizontalAlign, LineAlignment = labelStyle.VerticalAlign, Trimming = StringTrimming.EllipsisCharacter })
            {
                // The graphics state is saved so that the rotation and offset below are undone by
                // Restore and don't reach later primitives.
                GraphicsState st = g.Save();
                // Custom orientation uses RotationAngle, vertical left-facing is 90, vertical
                // right-facing is -90, and anything else is 0.
                int angle = labelStyle.Orientation == TextOrientation.Custom ? labelStyle.RotationAngle
                    : labelStyle.Orientation == TextOrientation.VerticalLeftFacing ? 90 : labelStyle.Orientation == TextOrientation.VerticalRightFacing ? -90 : 0;
                if (angle != 0)
                {
                    Point o = RotationOrigin.IsEmpty ? new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2) : RotationOrigin;
                    // Rotates about o by moving the origin to o, rotating and moving back. The
                    // angle is negated because GDI+ rotates clockwise with y pointing down, so 90
                    // makes the text read bottom to top.
                    g.TranslateTransform(o.X, o.Y); g.RotateTransform(-angle); g.TranslateTransform(-o.X, -o.Y);
                }
                // This offset is applied inside the rotated frame, so Dx moves along the text's
                // direction.
                g.TranslateTransform(labelStyle.Dx, labelStyle.Dy);
                // Text that does not fit the bounds is cut with an ellipsis.
                g.DrawString(text, labelStyle.Font, b, bounds, sf);
                g.Restore(st);
            }
        }
        public override Rectangle GetBounds() { return bounds; }
    }

    /// <summary>A state change of the drawing surface (clip region) in the scene.</summary>
    public class GraphicsContext : Primitive
    {
        private Rectangle clip;
        private bool resetClip;
        /// <summary>
        /// Sets this clip when drawn.
        /// </summary>
        public GraphicsContext(Rectangle clip) { this.clip = clip; }
        /// <summary>
        /// Made with no rectangle, the context resets the clip when drawn.
        /// </summary>
        public GraphicsContext() { resetClip = true; }
        public bool GetResetClip() { return resetClip; }
        /// <summary>
        /// A reset context reports Rectangle.Empty.
        /// </summary>
        public Rectangle GetClipBounds() { return resetClip ? Rectangle.Empty : clip; }
        /// <summary>
        /// Changes the clip of the shared Graphics, so every primitive drawn after it is clipped
        /// until the next context; the order in the scene matters.
        /// </summary>
        public override void Draw(Graphics g) { if (resetClip) g.ResetClip(); else g.SetClip(clip); }
        public override Rectangle GetBounds() { return clip; }
    }
}

namespace Infragistics.UltraChart.Resources.Appearance
{
    /// <summary>Fill and stroke of a primitive.</summary>
    public class PaintElement
    {
        /// <summary>
        /// Defaults: steel-blue fill, black one-pixel stroke.
        /// </summary>
        public PaintElement() { Fill = Color.SteelBlue; Stroke = Color.Black; StrokeWidth = 1; }
        public PaintElement(Color fill) : this() { Fill = fill; }
        public Color Fill { get; set; }
        public Color Stroke { get; set; }
        public int StrokeWidth { get; set; }
    }

}

namespace Infragistics.UltraChart.Basic.Style
{
    using Infragistics.UltraChart.Shared.Styles;

    /// <summary>Position and look of a text primitive.</summary>
    public class LabelStyle
    {
        /// <summary>
        /// The default text is black, left-aligned within the bounds and vertically centred.
        /// </summary>
        public LabelStyle() { Font = new Font("Microsoft Sans Serif", 7.8f); FontColor = Color.Black; HorizontalAlign = StringAlignment.Near; VerticalAlign = StringAlignment.Center; }
        public Font Font { get; set; }
        public Color FontColor { get; set; }
        public TextOrientation Orientation { get; set; }
        /// <summary>
        /// Used only when Orientation is Custom; degrees, positive counter-clockwise on screen.
        /// </summary>
        public int RotationAngle { get; set; }
        /// <summary>
        /// Pixel offsets applied after rotation, in the rotated frame.
        /// </summary>
        public int Dx { get; set; }
        public int Dy { get; set; }
        public StringAlignment HorizontalAlign { get; set; }
        public StringAlignment VerticalAlign { get; set; }
    }

}
