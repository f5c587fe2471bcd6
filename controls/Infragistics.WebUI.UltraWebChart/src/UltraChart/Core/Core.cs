// Missing chart engine core (Infragistics.UltraChart.Core and its Layers/Util/ColorModel/C3D
// namespaces): ChartCore lays the chart out and fills a scene graph of primitives from the chart's
// data table (columns, bars, lines, areas, pie slices, axes, labels, legend and title); the label
// formatter fills <KEYWORD> tokens from the label context and the chart's LabelHash renderers.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using Infragistics.UltraChart.Core.ColorModel;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Util;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Data.UltraChartWebControl;
using Infragistics.UltraChart.Basic.Style;
using Infragistics.UltraChart.Core.Layout;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Core
{
    /// <summary>The ordered primitives a chart is drawn from.</summary>
    public class SceneGraph : IEnumerable
    {
        /// <summary>
        /// Primitives are kept in the order they are added, and the chart is drawn in that order,
        /// so later items paint over earlier ones.
        /// </summary>
        private readonly ArrayList items = new ArrayList();
        public int Count { get { return items.Count; } }
        public Primitive this[int index] { get { return (Primitive)items[index]; } }
        /// <summary>
        /// A null primitive is dropped without error, so Count only counts real primitives.
        /// </summary>
        public void Add(Primitive p) { if (p != null) items.Add(p); }
        public void Clear() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>Lays out a chart and builds its scene graph from the component's appearances and data.</summary>
    public class ChartCore
    {
        private readonly IChartComponent component;
        /// <summary>
        /// This is the label context shared by SetEnvironment, ItemLabel and the tooltip builder.
        /// It is never cleared, so a key set for one primitive keeps its value until a later call
        /// overwrites it.
        /// </summary>
        private readonly Hashtable environment = new Hashtable();
        private readonly ChartLayer layer;
        /// <summary>
        /// DrawChart replaces this with a new SceneGraph on every call. A reference taken from
        /// SceneGraph before a redraw still holds the old primitives.
        /// </summary>
        private SceneGraph scene = new SceneGraph();
        private ChartType chartType = ChartType.ColumnChart;
        private int width = 400, height = 300;
        private Hashtable labelHash;
        /// <summary>
        /// gridBounds is set on every DrawChart path: the message area when there is no data, the
        /// pie area, or the plot rectangle. titleBounds holds the area left below the title, before
        /// the legend takes its share.
        /// </summary>
        private Rectangle gridBounds, titleBounds;

        /// <summary>
        /// These public fields mirror the last positive width and height passed to SetSize.
        /// </summary>
        public int newWidth = 400, newHeight = 300;

        public ChartCore(IChartComponent component)
        {
            this.component = component;
            layer = new ChartLayer(this, component);
            // The core starts dirty, so the first use knows a draw is needed. Only a completed
            // DrawChart clears the flag.
            Dirty = true;
        }

        public IChartComponent ChartComponent { get { return component; } }
        public Hashtable Environment { get { return environment; } }
        public Hashtable LabelHash { get { return labelHash; } set { labelHash = value; } }
        /// <summary>
        /// Changing the type marks the chart dirty, because the layout path (pie, bars, lines or
        /// columns) depends on it.
        /// </summary>
        public ChartType ChartType { get { return chartType; } set { chartType = value; Dirty = true; } }
        public ScrollStyle ScrollType { get; set; }
        public bool Dirty { get; set; }
        public SceneGraph SceneGraph { get { return scene; } }
        /// <summary>The scene of the fixed part of a scrolled chart; the whole chart here.</summary>
        public SceneGraph BaseScene { get { return scene; } }
        /// <summary>The scene of the scrolled part of a scrolled chart; the whole chart here.</summary>
        public SceneGraph ScrollScene { get { return scene; } }
        public Rectangle GridLayerBounds { get { return gridBounds; } }
        public Rectangle ScrollGridLayerBounds { get { return gridBounds; } }
        public Rectangle TitleLayerBounds { get { return titleBounds; } }
        public bool Is3D
        {
            get
            {
                // The test is by type name: any name containing "3D" counts, such as
                // Stack3DBarChart or PieChart3D, while ColumnChart does not.
                string n = chartType.ToString();
                return n.IndexOf("3D", StringComparison.Ordinal) >= 0;
            }
        }

        public ElneRex GetChartLayer() { return layer; }

        /// <summary>
        /// A width or height of zero or less is ignored and the previous value kept. Dirty is still
        /// set in that case.
        /// </summary>
        public void SetSize(int width, int height)
        {
            if (width > 0) this.width = newWidth = width;
            if (height > 0) this.height = newHeight = height;
            Dirty = true;
        }

        public IChartData GetCurrentDataRef()
        {
            // When there is no DataAppearance, or it is of another type, an empty ChartDataTable
            // is returned. That empty table sends DrawChart down its "No data to display" path.
            DataAppearance data = component.GetChartAppearance(ChartAppearanceTypes.Data) as DataAppearance;
            return data != null ? data.GetData() : new ChartDataTable();
        }

        /// <summary>Draws the chart for the web with scroll bars; scrolling is not supported, so it draws the whole chart and reports no scroll bars.</summary>
        public bool DrawChartWeb()
        {
            // The whole chart goes into one scene, and the result is always false.
            DrawChart();
            return false;
        }

        /// <summary>Fills the label context with the data item of a primitive.</summary>
        public void SetEnvironment(Primitive p)
        {
            // The data is fetched again on every call, so labels reflect the component's current
            // DataAppearance.
            IChartData data = GetCurrentDataRef();
            environment["CHART"] = p.Chart;
            environment["DATA_ROW"] = p.Row;
            // A non-negative column is mapped through GetSourceColumn. A negative column, such as
            // a row-level primitive, is stored as it is.
            environment["DATA_COLUMN"] = p.Column >= 0 ? data.GetSourceColumn(p.Column) : p.Column;
            environment["DATA_VALUE"] = p.Value;
            string rowLabel = data.GetRowLabel(p.Row), columnLabel = data.GetColumnLabel(p.Column);
            environment["ROW_LABEL"] = rowLabel;
            environment["COLUMN_LABEL"] = columnLabel;
            environment["SERIES_LABEL"] = rowLabel;
            // For a pie with 4 rows and 2 columns, ITEM_LABEL is the row label, because each row
            // is a slice. For a pie with 1 row and 4 columns, it is the column label, matching
            // DrawPie's one slice per column. For every non-pie type it is the column label.
            environment["ITEM_LABEL"] = IsPie && !(data.GetRowCount() == 1 && data.GetColumnCount() > 1) ? rowLabel : columnLabel;
            // LabelHash entries are copied last, so a renderer under the same key as a built-in
            // value such as ITEM_LABEL replaces it.
            if (labelHash != null) foreach (DictionaryEntry e in labelHash) environment[e.Key] = e.Value;
        }

        public ChartDataEventArgs GetChartInfoFromPrimitive(Primitive p)
        {
            IChartData data = GetCurrentDataRef();
            // The event arguments carry the row and column labels resolved from the current data
            // at the time of the call.
            return new ChartDataEventArgs(p, p.Row, p.Column, p.Value, data.GetRowLabel(p.Row), data.GetColumnLabel(p.Column));
        }

        private bool IsPie
        {
            get
            {
                // Funnel, pyramid and cone types count as pies, so DrawChart lays them out as
                // slices through DrawPie.
                switch (chartType)
                {
                    case ChartType.PieChart: case ChartType.PieChart3D: case ChartType.DoughnutChart: case ChartType.DoughnutChart3D:
                    case ChartType.FunnelChart: case ChartType.FunnelChart3D: case ChartType.PyramidChart: case ChartType.PyramidChart3D:
                    case ChartType.ConeChart3D:
                        return true;
                }
                return false;
            }
        }

        private bool IsBar
        {
            // These types put values on the horizontal axis and items down the vertical axis.
            // DrawGrid and DrawColumns swap the axis roles for them; Gantt is included.
            get { return chartType == ChartType.BarChart || chartType == ChartType.BarChart3D || chartType == ChartType.StackBarChart || chartType == ChartType.Stack3DBarChart || chartType == ChartType.CylinderBarChart3D || chartType == ChartType.CylinderStackBarChart3D || chartType == ChartType.GanttChart; }
        }

        private bool IsLine
        {
            get
            {
                // Besides line types, this includes area, scatter, bubble, radar, polar and
                // probability charts. DrawGrid sends all of them to DrawLines rather than
                // DrawColumns.
                switch (chartType)
                {
                    case ChartType.LineChart: case ChartType.LineChart3D: case ChartType.SplineChart: case ChartType.SplineChart3D: case ChartType.StepLineChart:
                    case ChartType.StackLineChart: case ChartType.StackSplineChart: case ChartType.ScatterLineChart: case ChartType.RadarChart: case ChartType.PolarChart:
                    case ChartType.AreaChart: case ChartType.AreaChart3D: case ChartType.SplineAreaChart: case ChartType.SplineAreaChart3D: case ChartType.StepAreaChart:
                    case ChartType.StackAreaChart: case ChartType.StackSplineAreaChart: case ChartType.ScatterChart: case ChartType.BubbleChart: case ChartType.BubbleChart3D:
                    case ChartType.PointChart3D: case ChartType.ProbabilityChart:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Decided by type name: AreaChart, StepAreaChart, StackSplineAreaChart and
        /// SplineAreaChart3D all match. In DrawLines it adds a filled polygon under the line.
        /// </summary>
        private bool IsArea { get { return chartType.ToString().IndexOf("Area", StringComparison.Ordinal) >= 0; } }

        /// <summary>
        /// Gives null when the component has no appearance of that type or it is not a T. Callers
        /// either test for null or fall back to a default.
        /// </summary>
        private T Appearance<T>(ChartAppearanceTypes type) where T : class { return component.GetChartAppearance(type) as T; }

        /// <summary>
        /// A new LabelStyle is built for each text. The Text is added to the scene at once and
        /// returned so a caller can adjust it further.
        /// </summary>
        private Text AddText(Rectangle r, string text, Font font, Color color, StringAlignment h, string path)
        {
            LabelStyle ls = new LabelStyle { Font = font, FontColor = color, HorizontalAlign = h };
            Text t = new Text(r, text, ls) { Path = path, Layer = layer };
            scene.Add(t);
            return t;
        }

        /// <summary>Builds the scene graph of the chart at its current size.</summary>
        public void DrawChart()
        {
            scene = new SceneGraph();
            IChartData data = GetCurrentDataRef();
            // Without a ColorModel appearance a default one is used, so colour lookups below never
            // see null.
            ColorAppearance colors = Appearance<ColorAppearance>(ChartAppearanceTypes.ColorModel) ?? new ColorAppearance();
            layer.ChartData = data;
            // The layer's colour model is bound to the same data, so its count and index rules
            // match the colours used here.
            layer.ChartColorModel = new ColorModelFromAppearance(colors, data);

            // A 5-pixel margin is kept on every side, and the size is clamped to at least 1. For
            // example, a width of 8 gives an area width of 1, not -2.
            Rectangle area = new Rectangle(5, 5, Math.Max(width - 10, 1), Math.Max(height - 10, 1));
            layer.OuterBound = area;

            TitleAppearance title = Appearance<TitleAppearance>(ChartAppearanceTypes.TitleTop);
            if (title != null && title.Visible && title.Text.Length > 0)
            {
                // The title band is the font height rounded up plus 4. A 13.6-pixel font gives 18,
                // and the remaining area moves down and shrinks by 18.
                int th = (int)Math.Ceiling(title.Font.GetHeight()) + 4;
                AddText(new Rectangle(area.X, area.Y, area.Width, th), title.Text, title.Font, title.FontColor, StringAlignment.Center, "Border.Title");
                area = new Rectangle(area.X, area.Y + th, area.Width, Math.Max(area.Height - th, 1));
            }
            titleBounds = area;

            LegendAppearance legend = Appearance<LegendAppearance>(ChartAppearanceTypes.Legend);
            // The legend takes its width from the right of the remaining area, and everything
            // after it is laid out in what is left.
            if (legend != null && legend.Visible) area = DrawLegend(area, legend, data, colors);

            // With no rows or no columns, only the title, the legend and a grey message are drawn.
            // No axes appear, and Dirty is still cleared.
            if (data.GetRowCount() == 0 || data.GetColumnCount() == 0)
            {
                gridBounds = area;
                AddText(area, "No data to display", new Font("Microsoft Sans Serif", 9f), Color.Gray, StringAlignment.Center, "Border.Title.Grid");
                Dirty = false;
                return;
            }

            if (IsPie) DrawPie(area, data, colors);
            else DrawGrid(area, data, colors);
            Dirty = false;
        }

        private Rectangle DrawLegend(Rectangle area, LegendAppearance legend, IChartData data, ColorAppearance colors)
        {
            // The legend is SpanPercentage of the area's width but at least 40 pixels. A 300-pixel
            // area at 25 percent gives 75.
            int w = Math.Max(area.Width * legend.SpanPercentage / 100, 40);
            // Entries list rows for pies (except the single-row, many-column case), for
            // line-family charts and for single-column data. Otherwise they list columns. This
            // matches which index each layout uses to pick a series colour.
            bool byRow = (IsPie && !(data.GetRowCount() == 1 && data.GetColumnCount() > 1)) || (!IsPie && IsLine) || data.GetColumnCount() == 1;
            int n = byRow ? data.GetRowCount() : data.GetColumnCount();
            int lh = (int)Math.Ceiling(legend.Font.GetHeight()) + 4;
            // The frame is as tall as its entries plus 8 pixels of padding, but never taller than
            // the area.
            Rectangle lr = new Rectangle(area.Right - w, area.Y, w, Math.Min(area.Height, n * lh + 8));
            Box frame = new Box(lr) { Layer = layer, Path = "Border.Title.Legend" };
            frame.PE = new PaintElement(legend.BackgroundColor) { Stroke = legend.BorderColor, StrokeWidth = legend.BorderThickness };
            scene.Add(frame);
            // Entries stop once the next one would not fit. With lh 18 and a frame 60 high,
            // entries 0, 1 and 2 are drawn (54 < 60), and entry 3 (72) is not.
            for (int i = 0; i < n && (i + 1) * lh < lr.Height; i++)
            {
                int y = lr.Y + 4 + i * lh;
                Box swatch = new Box(new Rectangle(lr.X + 4, y + 2, lh - 6, lh - 6)) { Layer = layer, Path = "Border.Title.Legend" };
                // The colour is indexed the same way as the chart's shapes, by entry index out of
                // n, so each swatch matches its series.
                swatch.PE = new PaintElement(colors.GetColor(i, n));
                scene.Add(swatch);
                AddText(new Rectangle(lr.X + lh + 2, y, lr.Width - lh - 4, lh), byRow ? data.GetRowLabel(i) : data.GetColumnLabel(i), legend.Font, legend.FontColor, StringAlignment.Near, "Border.Title.Legend");
            }
            return new Rectangle(area.X, area.Y, Math.Max(area.Width - w - 5, 1), area.Height);
        }

        private void DrawPie(Rectangle area, IChartData data, ColorAppearance colors)
        {
            // Pie settings come from the ChartType appearance only when it is a
            // PieChartAppearance. Otherwise the code uses default labels, a radius factor of 90
            // and a start angle of 0.
            PieChartAppearance pie = component.GetChartAppearance(ChartAppearanceTypes.ChartType) as PieChartAppearance;
            ChartLabelAppearance labels = pie != null ? pie.Labels : new ChartLabelAppearance();
            gridBounds = area;
            // Slices are the rows' first values; a single row gives one slice per column instead.
            bool byColumn = data.GetRowCount() == 1 && data.GetColumnCount() > 1;
            int rows = byColumn ? data.GetColumnCount() : data.GetRowCount();
            Func<int, double> valueOf = i => byColumn ? data.GetValue(0, i) : data.GetValue(i, 0);
            double total = 0;
            // Slices are sized by absolute value, so a negative value gets a slice by its
            // magnitude.
            for (int r = 0; r < rows; r++) total += Math.Abs(valueOf(r));
            // When labels show, up to a quarter of the width (at most 120 pixels) is kept on each
            // side for them.
            int labelRoom = labels.Visible ? Math.Min(area.Width / 4, 120) : 0;
            // Integer arithmetic, for example: a 400×300 area with labels gives labelRoom 100.
            // Then min(400-200, 300) = 200, halved minus 10 is 90, and at factor 90 the radius is
            // 81. The radius is never below 5.
            int radius = Math.Max((Math.Min(area.Width - 2 * labelRoom, area.Height) / 2 - 10) * (pie != null ? pie.RadiusFactor : 90) / 100, 5);
            Point c = new Point(area.X + area.Width / 2, area.Y + area.Height / 2);
            bool doughnut = chartType == ChartType.DoughnutChart || chartType == ChartType.DoughnutChart3D;
            float angle = pie != null ? pie.StartAngle : 0;
            for (int r = 0; r < rows; r++)
            {
                double v = valueOf(r);
                // A zero total gives every slice a sweep of 0. The wedges are still added but
                // cover no angle, and they get no label.
                float sweep = total > 0 ? (float)(Math.Abs(v) / total * 360.0) : 0;
                // Doughnuts use an inner radius of half the outer radius. Other types are solid.
                Wedge w = new Wedge(c, radius, doughnut ? radius / 2 : 0, angle, sweep);
                // In the single-row case the slice records column r of row 0, so tooltips and
                // labels resolve the data cell the slice was drawn from.
                if (byColumn) w.SetData(0, r, v, layer, chartType); else w.SetData(r, 0, v, layer, chartType);
                w.PE = new PaintElement(colors.GetColor(r, rows)) { Stroke = Color.White };
                w.Path = "Border.Title.Grid.Pie";
                scene.Add(w);
                if (labels.Visible && sweep > 0)
                {
                    // The label anchor sits 8 pixels outside the rim at the slice's middle angle,
                    // converted from degrees to radians.
                    double mid = (angle + sweep / 2) * Math.PI / 180;
                    int lx = c.X + (int)((radius + 8) * Math.Cos(mid)), ly = c.Y + (int)((radius + 8) * Math.Sin(mid));
                    // The context must be filled for this slice before formatting, or the tokens
                    // would resolve to the previous slice.
                    SetEnvironment(w);
                    string text = LabelFormatter.replaceKeywords(environment, labels.FormatString);
                    // On the right half the text box starts at the anchor and aligns near. On the
                    // left half it ends at the anchor and aligns far, so labels extend away from
                    // the pie.
                    bool right = Math.Cos(mid) >= 0;
                    Rectangle tr = right ? new Rectangle(lx, ly - 8, labelRoom + 10, 16) : new Rectangle(lx - labelRoom - 10, ly - 8, labelRoom + 10, 16);
                    AddText(tr, text, labels.Font, labels.FontColor, right ? StringAlignment.Near : StringAlignment.Far, "Border.Title.Grid.Pie.Labels");
                }
                // Angles accumulate from StartAngle, so the slices together cover 360 degrees when
                // the total is positive.
                angle += sweep;
            }
        }

        private void DrawGrid(Rectangle area, IChartData data, ColorAppearance colors)
        {
            AxisAppearance ax = Appearance<AxisAppearance>(ChartAppearanceTypes.AxisX) ?? new AxisAppearance();
            AxisAppearance ay = Appearance<AxisAppearance>(ChartAppearanceTypes.AxisY) ?? new AxisAppearance();
            // Bar types put values on the X axis, and the other types on the Y axis. The label
            // axis is the remaining one.
            AxisAppearance valueAxis = IsBar ? ax : ay, labelAxis = IsBar ? ay : ax;
            int rows = data.GetRowCount(), cols = data.GetColumnCount();
            // A type counts as stacked when its name contains "Stack", as in StackColumnChart or
            // Stack3DBarChart.
            bool stacked = chartType.ToString().StartsWith("Stack", StringComparison.Ordinal) || chartType.ToString().IndexOf("Stack", StringComparison.Ordinal) >= 0;

            Infragistics.UltraChart.Core.Data.DataRange range = Infragistics.UltraChart.Core.Data.DataRange.Of(data, stacked);
            double min = range.Min, max = range.Max;
            // A custom range replaces the data range as given, without rounding.
            if (valueAxis.RangeType == AxisRangeType.Custom) { min = valueAxis.RangeMin; max = valueAxis.RangeMax; }
            // An explicit interval is used only with the DataInterval tick style and a positive
            // interval. Otherwise NiceStep picks a round one; a zero range gives 1.
            double step = valueAxis.TickmarkStyle == AxisTickStyle.DataInterval && valueAxis.TickmarkInterval > 0 ? valueAxis.TickmarkInterval : AxisScale.NiceStep(max - min);
            if (valueAxis.RangeType != AxisRangeType.Custom)
            {
                // Automatic ranges are widened out to whole steps. Data from -3 to 47 with step 10
                // becomes -10 to 50, and a collapsed range gets one step of height.
                max = Math.Ceiling(max / step) * step; min = Math.Floor(min / step) * step;
                if (max <= min) max = min + step;
            }
            while ((max - min) / step > 50) step *= 2;

            Font vf = valueAxis.Labels.Font, lf = labelAxis.Labels.Font;
            int lineH = (int)Math.Ceiling(lf.GetHeight()) + 2;
            // 45 pixels are kept for value labels when they show, otherwise 5.
            int valueRoom = valueAxis.Visible && valueAxis.Labels.Visible ? 45 : 5;
            // One text line each is kept for item labels and series labels when they show, plus 5
            // pixels.
            int labelRoom = (labelAxis.Visible && labelAxis.Labels.Visible ? lineH : 0) + (labelAxis.Visible && labelAxis.Labels.SeriesLabels.Visible ? lineH : 0) + 5;
            // Bars keep up to a third of the width (at most 110 pixels) on the left for row
            // labels. Columns and lines keep valueRoom on the left and labelRoom at the bottom.
            Rectangle g = IsBar
                ? new Rectangle(area.X + Math.Min(area.Width / 3, 110), area.Y, Math.Max(area.Width - Math.Min(area.Width / 3, 110), 1), Math.Max(area.Height - valueRoom / 2 - 10, 1))
                : new Rectangle(area.X + valueRoom, area.Y + 5, Math.Max(area.Width - valueRoom - 5, 1), Math.Max(area.Height - labelRoom - 5, 1));
            gridBounds = g;
            // From here the layer's bound is the plot rectangle, not the whole chart area set in
            // DrawChart.
            layer.OuterBound = g;

            // The axes come from the layer's Grid table. Only their Path is used here, as the
            // prefix for the grid, label and line paths.
            Axis xAxis = (Axis)layer.Grid["X"], yAxis = (Axis)layer.Grid["Y"];
            Axis vAxis = IsBar ? xAxis : yAxis, lAxis = IsBar ? yAxis : xAxis;
            // A linear map from value to pixel: left to right for bars, bottom to top otherwise.
            // With min 0, max 50, g.Bottom 250 and height 200, the value 25 maps to 150.
            Func<double, int> map = v => IsBar ? g.X + (int)((v - min) / (max - min) * g.Width) : g.Bottom - (int)((v - min) / (max - min) * g.Height);

            // Value axis grid lines and labels.
            for (double v = min; v <= max + step / 1000; v += step)
            {
                int p = map(v);
                Line gl = IsBar ? new Line(new Point(p, g.Y), new Point(p, g.Bottom)) : new Line(new Point(g.X, p), new Point(g.Right, p));
                gl.PE = new PaintElement { Stroke = Color.Gainsboro }; gl.Layer = layer; gl.Path = vAxis.Path + ".Grid";
                scene.Add(gl);
                if (valueAxis.Visible && valueAxis.Labels.Visible)
                {
                    // Value labels use up to two decimals with grouping, in the current culture.
                    string s = v.ToString("#,##0.##", CultureInfo.CurrentCulture);
                    Rectangle r = IsBar ? new Rectangle(p - 30, g.Bottom + 2, 60, lineH) : new Rectangle(area.X, p - lineH / 2, valueRoom - 4, lineH);
                    AddText(r, s, vf, valueAxis.Labels.FontColor, IsBar ? StringAlignment.Center : StringAlignment.Far, vAxis.Path + ".Labels");
                }
            }
            if (valueAxis.Visible) AddAxisLine(IsBar ? new Point(g.X, g.Bottom) : new Point(g.X, g.Y), new Point(g.X, g.Bottom), valueAxis, vAxis);
            // For columns the label axis runs across the plot at value 0, or at min when the range
            // lies above zero. For bars it runs down the left edge.
            if (labelAxis.Visible) AddAxisLine(IsBar ? new Point(g.X, g.Y) : new Point(g.X, map(Math.Max(min, 0))), IsBar ? new Point(g.X, g.Bottom) : new Point(g.Right, map(Math.Max(min, 0))), labelAxis, lAxis);

            // Line-family types draw points and polylines, and all others draw boxes.
            if (IsLine) DrawLines(g, data, colors, map, labelAxis, lAxis, lineH);
            else DrawColumns(g, data, colors, map, min, stacked, labelAxis, lAxis, lineH);
        }

        private void AddAxisLine(Point a, Point b, AxisAppearance ap, Axis axis)
        {
            Line l = new Line(a, b) { Layer = layer, Path = axis.Path };
            l.PE = new PaintElement { Stroke = ap.LineColor, StrokeWidth = ap.LineThickness };
            scene.Add(l);
        }

        private void DrawColumns(Rectangle g, IChartData data, ColorAppearance colors, Func<double, int> map, double min, bool stacked, AxisAppearance labelAxis, Axis lAxis, int lineH)
        {
            int rows = data.GetRowCount(), cols = data.GetColumnCount();
            // Each row gets an equal slot along the item axis. Each box inside a slot gets (slot -
            // 6) divided by the boxes per slot. A 300-pixel width with 3 rows gives slots of 100,
            // and 4 unstacked columns gives boxes of 23.
            int slot = (IsBar ? g.Height : g.Width) / Math.Max(rows, 1);
            int perItem = stacked ? 1 : cols;
            int itemSize = Math.Max((slot - 6) / Math.Max(perItem, 1), 1);
            // Unstacked boxes grow from value 0, or from min when the range lies above zero, so
            // they never start below the plot.
            int zero = map(Math.Max(min, 0));
            for (int r = 0; r < rows; r++)
            {
                // Each slot is inset 3 pixels, leaving a 6-pixel gap between adjacent rows.
                int start = (IsBar ? g.Y : g.X) + r * slot + 3;
                // Separate running totals let positive values stack up from zero and negative
                // values stack down from zero.
                double pos = 0, neg = 0;
                for (int c = 0; c < cols; c++)
                {
                    double v = data.GetValue(r, c);
                    int a, b;
                    // For the row values 3, -2, 4, the boxes span 0 to 3, then 0 to -2, then 3 to
                    // 7. The start is clamped to min so it stays on the plot.
                    if (stacked) { double baseV = v >= 0 ? pos : neg; a = map(Math.Max(baseV, min)); b = map(baseV + v); if (v >= 0) pos += v; else neg += v; }
                    else { a = zero; b = map(v); }
                    int off = stacked ? 0 : c * itemSize;
                    // Min and Max order the edges, so boxes for negative values still get a
                    // positive size.
                    Rectangle rect = IsBar
                        ? Rectangle.FromLTRB(Math.Min(a, b), start + off, Math.Max(a, b), start + off + itemSize - 1)
                        : Rectangle.FromLTRB(start + off, Math.Min(a, b), start + off + itemSize - 1, Math.Max(a, b));
                    Box box = new Box(rect);
                    box.SetData(r, c, v, layer, chartType);
                    // Single-column data is coloured by row, and other data by column. This
                    // matches the legend's entries and the colour model's Index rule.
                    box.PE = new PaintElement(cols == 1 ? colors.GetColor(r, rows) : colors.GetColor(c, cols));
                    box.Path = "Border.Title.Grid.Chart";
                    scene.Add(box);
                    // Per-column item labels appear only under unstacked vertical columns, one
                    // under each box.
                    if (!stacked && labelAxis.Visible && labelAxis.Labels.Visible && !IsBar)
                        AddText(new Rectangle(start + off, g.Bottom + 2, Math.Max(itemSize, 1), lineH), ItemLabel(r, c, labelAxis), labelAxis.Labels.Font, labelAxis.Labels.FontColor, StringAlignment.Center, lAxis.Path + ".Labels");
                }
                // Series labels go under the slot (below the item labels when those show) or to
                // the left of a bar. Without them, bars still show the row label as their item
                // label.
                if (labelAxis.Visible && labelAxis.Labels.SeriesLabels.Visible)
                {
                    Rectangle lr = IsBar ? new Rectangle(g.X - 110, start, 105, slot - 6) : new Rectangle(start, g.Bottom + 2 + (labelAxis.Labels.Visible ? lineH : 0), slot - 6, lineH);
                    AddText(lr, data.GetRowLabel(r), labelAxis.Labels.SeriesLabels.Font, labelAxis.Labels.SeriesLabels.FontColor, IsBar ? StringAlignment.Far : StringAlignment.Center, lAxis.Path + ".SeriesLabels");
                }
                else if (IsBar && labelAxis.Visible && labelAxis.Labels.Visible)
                    AddText(new Rectangle(g.X - 110, start, 105, slot - 6), data.GetRowLabel(r), labelAxis.Labels.Font, labelAxis.Labels.FontColor, StringAlignment.Far, lAxis.Path + ".Labels");
            }
        }

        private string ItemLabel(int row, int column, AxisAppearance axis)
        {
            // ROW_LABEL and COLUMN_LABEL are not set here, so those tokens keep whatever value an
            // earlier SetEnvironment call left.
            IChartData data = GetCurrentDataRef();
            environment["DATA_ROW"] = row;
            environment["DATA_COLUMN"] = data.GetSourceColumn(column);
            environment["DATA_VALUE"] = data.GetValue(row, column);
            environment["ITEM_LABEL"] = data.GetColumnLabel(column);
            environment["SERIES_LABEL"] = data.GetRowLabel(row);
            // LabelHash renderers are copied after the built-in keys and so take precedence over
            // them.
            if (labelHash != null) foreach (DictionaryEntry e in labelHash) environment[e.Key] = e.Value;
            return LabelFormatter.replaceKeywords(environment, axis.Labels.ItemFormatString);
        }

        private void DrawLines(Rectangle g, IChartData data, ColorAppearance colors, Func<double, int> map, AxisAppearance labelAxis, Axis lAxis, int lineH)
        {
            int rows = data.GetRowCount(), cols = data.GetColumnCount();
            // step is the spacing between points and sets the width of the label boxes below the
            // plot.
            int step = cols > 1 ? g.Width / (cols - 1) : g.Width;
            // Points spread from the left edge to the right edge minus one. A width of 301 with 4
            // columns gives offsets 0, 100, 200 and 300. A single column sits in the middle.
            Func<int, int> xOf = c => cols > 1 ? g.X + c * (g.Width - 1) / (cols - 1) : g.X + g.Width / 2;
            // These types are drawn as separate markers (a PointSet) instead of a connected
            // Polyline.
            bool points = chartType == ChartType.ScatterChart || chartType == ChartType.BubbleChart || chartType == ChartType.BubbleChart3D || chartType == ChartType.PointChart3D || chartType == ChartType.ProbabilityChart;
            for (int r = 0; r < rows; r++)
            {
                // Each row is one series with one colour, matching the legend's row entries.
                Color color = colors.GetColor(r, rows);
                DataPoint[] pts = new DataPoint[cols];
                for (int c = 0; c < cols; c++)
                {
                    double v = data.GetValue(r, c);
                    DataPoint dp = new DataPoint(new Point(xOf(c), map(v)));
                    dp.SetData(r, c, v, layer, chartType);
                    dp.Caps |= PrimitiveCaps.DataPoint;
                    dp.PE = new PaintElement(color);
                    dp.Label = data.GetColumnLabel(c);
                    dp.DataPoint = dp;
                    pts[c] = dp;
                }
                // The area fill closes the line down to the plot's bottom edge, under the last and
                // then the first point. It needs at least two columns.
                if (IsArea && cols > 1)
                {
                    Point[] poly = new Point[cols + 2];
                    for (int c = 0; c < cols; c++) poly[c] = pts[c].point;
                    poly[cols] = new Point(pts[cols - 1].point.X, g.Bottom); poly[cols + 1] = new Point(pts[0].point.X, g.Bottom);
                    Polygon area = new Polygon(poly) { Layer = layer, Row = r, Path = "Border.Title.Grid.Chart" };
                    // The fill uses the colour model's alpha level, so the line drawn after it
                    // stays visible above it.
                    area.PE = new PaintElement(Color.FromArgb(colors.AlphaLevel, color)) { StrokeWidth = 0 };
                    scene.Add(area);
                }
                Primitive shape = points ? (Primitive)new PointSet(pts) : new Polyline(pts);
                shape.Layer = layer; shape.Row = r; shape.Path = "Border.Title.Grid.Chart";
                shape.PE = new PaintElement(color) { Stroke = color, StrokeWidth = 2 };
                // RecordHTML is set on the series shape, in addition to the DataPoint cap on each
                // point.
                shape.Caps |= PrimitiveCaps.RecordHTML;
                scene.Add(shape);
            }
            // Item labels are formatted with row 0's data, one label per column, each at least 20
            // pixels wide.
            if (labelAxis.Visible && labelAxis.Labels.Visible)
                for (int c = 0; c < cols; c++)
                    AddText(new Rectangle(xOf(c) - step / 2, g.Bottom + 2, Math.Max(step, 20), lineH), ItemLabel(0, c, labelAxis), labelAxis.Labels.Font, labelAxis.Labels.FontColor, StringAlignment.Center, lAxis.Path + ".Labels");
        }
    }
}

namespace Infragistics.UltraChart.Core.Layers
{
    /// <summary>An axis of the chart's grid layer, named by its path in the scene.</summary>
    public class Axis
    {
        /// <summary>
        /// The path extends the grid's path with the axis name, for example "Border.Title.Grid.X".
        /// </summary>
        public Axis(string name) { Name = name; Path = "Border.Title.Grid." + name; }
        public string Name { get; private set; }
        public string Path { get; private set; }
    }

    /// <summary>The layer that draws the chart's data.</summary>
    public class ChartLayer : ElneRex
    {
        private Hashtable grid = new Hashtable();

        /// <summary>
        /// Every layer starts with the X, Y, X2 and Y2 axes, so the lookups by "X" and "Y" in
        /// DrawGrid find them.
        /// </summary>
        public ChartLayer() { LayerID = "Default"; Visible = true; grid["X"] = new Axis("X"); grid["Y"] = new Axis("Y"); grid["X2"] = new Axis("X2"); grid["Y2"] = new Axis("Y2"); }
        public ChartLayer(ChartCore core, IChartComponent component) : this() { ChartCore = core; ChartComponent = component; }

        public IColorModel ChartColorModel { get; set; }
        public IChartData ChartData { get; set; }
        public ChartCore ChartCore { get; set; }
        public IChartComponent ChartComponent { get; set; }
        public Rectangle OuterBound { get; set; }
        public Rectangle GetInnerBounds() { return OuterBound; }
        /// <summary>
        /// Only the row count is checked, and null data counts as having no data.
        /// </summary>
        public string GetDataInvalidMessage() { return ChartData == null || ChartData.GetRowCount() == 0 ? "No data to display" : string.Empty; }
        public string LayerID { get; set; }
        public bool Visible { get; set; }
        public Hashtable Grid { get { return grid; } set { grid = value; } }
        /// <summary>
        /// The core's chart is redrawn, then its primitives are appended to the given scene.
        /// Nothing happens when no ChartCore is set.
        /// </summary>
        public void FillSceneGraph(SceneGraph scene) { if (ChartCore != null) { ChartCore.DrawChart(); foreach (Primitive p in ChartCore.SceneGraph) scene.Add(p); } }
    }

    /// <summary>The layers of a composite chart.</summary>
    public class ChartLayerCollection : CollectionBase
    {
        private IChartComponent component;
        public ChartLayerCollection() { }
        public ChartLayerCollection(IChartComponent component) { this.component = component; }
        /// <summary>
        /// The new component is pushed to every layer already in the list. Later additions get it
        /// in Add.
        /// </summary>
        public void SetComponent(IChartComponent component) { this.component = component; foreach (ChartLayer l in List) l.ChartComponent = component; }
        public ChartLayer this[int index] { get { return (ChartLayer)List[index]; } }
        /// <summary>
        /// Each added layer is stamped with the collection's current component.
        /// </summary>
        public int Add(ChartLayer layer) { layer.ChartComponent = component; return List.Add(layer); }
    }

    /// <summary>Builds the tooltip text of a data primitive.</summary>
    public static class TooltipLayer
    {
        public static string GetTooltip(ChartCore core, IChartComponent component, Primitive p, string formatString)
        {
            TooltipsAppearance tips = component.GetChartAppearance(ChartAppearanceTypes.Tooltips) as TooltipsAppearance;
            // Without a Tooltips appearance, tooltips show the data value.
            TooltipStyle style = tips != null ? tips.Format : TooltipStyle.DataValue;
            // The context is filled first, so the label cases and the keyword branch below see
            // this primitive's labels.
            core.SetEnvironment(p);
            // A double value is formatted "#,##0.##", so 1234.567 shows as 1,234.57 in an English
            // culture.
            string value = LabelFormatter.FormatValue(p.Value, null);
            switch (style)
            {
                case TooltipStyle.None: return string.Empty;
                case TooltipStyle.DataValue: case TooltipStyle.YDataValue: case TooltipStyle.SelectedValue: return value;
                case TooltipStyle.LabelPlusDataValue: return core.Environment["ITEM_LABEL"] + ": " + value;
                case TooltipStyle.RowColumnPlusDataValue: return core.Environment["ROW_LABEL"] + ", " + core.Environment["COLUMN_LABEL"] + ": " + value;
                default:
                    // Only pie and doughnut types get PERCENT_VALUE added before the custom format
                    // is filled. A null format gives an empty tooltip.
                    if (p.Chart == ChartType.PieChart || p.Chart == ChartType.PieChart3D || p.Chart == ChartType.DoughnutChart || p.Chart == ChartType.DoughnutChart3D)
                        formatString = DoMultiValueLabellingForPieChartsToolTips(core, formatString, p);
                    return LabelFormatter.replaceKeywords(core.Environment, formatString ?? string.Empty);
            }
        }

        /// <summary>Adds the slice's share of the total (PERCENT_VALUE) to the label context.</summary>
        public static string DoMultiValueLabellingForPieChartsToolTips(ChartCore core, string format, Primitive p)
        {
            IChartData data = core.GetCurrentDataRef();
            double total = 0;
            // In the single-row case the total is row 0 across all columns. Otherwise it is the
            // primitive's column across all rows, with column 0 used when the column is negative.
            if (data.GetRowCount() == 1 && data.GetColumnCount() > 1) for (int col = 0; col < data.GetColumnCount(); col++) total += Math.Abs(data.GetValue(0, col));
            else for (int r = 0; r < data.GetRowCount(); r++) total += Math.Abs(data.GetValue(r, p.Column < 0 ? 0 : p.Column));
            double v = p.Value is IConvertible ? Convert.ToDouble(p.Value, CultureInfo.InvariantCulture) : 0;
            // Slices of 30, 10 and 60 total 100, so the slice of 10 gets a PERCENT_VALUE of 10. A
            // zero total, or a value that is not IConvertible, gives 0.
            core.Environment["PERCENT_VALUE"] = total > 0 ? Math.Abs(v) / total * 100 : 0;
            // The format is returned unchanged; the effect of this method is the new environment
            // entry.
            return format;
        }

        /// <summary>Funnel, pyramid and cone sections are labelled like pie slices.</summary>
        public static string DoMultiValueLabellingForFunnelChartsTooltips(ChartCore core, string format, Primitive p)
        {
            return DoMultiValueLabellingForPieChartsToolTips(core, format, p);
        }
    }
}

namespace Infragistics.UltraChart.Core.Util
{
    /// <summary>Fills &lt;KEYWORD&gt; and &lt;KEYWORD:format&gt; tokens from a label context.</summary>
    public static class LabelFormatter
    {
        /// <summary>
        /// A token is a name beginning with a letter or underscore, optionally followed by a colon
        /// and a format up to the closing bracket, as in &lt;DATA_VALUE:0.0&gt;.
        /// </summary>
        private static readonly Regex token = new Regex(@"<([A-Za-z_][A-Za-z0-9_]*)(?::([^>]*))?>");

        public static string FormatValue(object value, string format)
        {
            if (value == null) return string.Empty;
            IFormattable f = value as IFormattable;
            // With no format, double, float and decimal values get "#,##0.##", and other
            // formattable values use their default format, all in the current culture.
            if (f != null) return f.ToString(string.IsNullOrEmpty(format) ? (value is double || value is float || value is decimal ? "#,##0.##" : null) : format, CultureInfo.CurrentCulture);
            Array a = value as Array;
            // Arrays are formatted element by element with the same format and joined with ", ",
            // so {1.5, 2} gives "1.5, 2".
            if (a != null) { string[] parts = new string[a.Length]; for (int i = 0; i < a.Length; i++) parts[i] = FormatValue(a.GetValue(i), format); return string.Join(", ", parts); }
            return value.ToString();
        }

        public static string replaceKeywords(Hashtable environment, string format)
        {
            // A null format comes back as an empty string. A null environment returns the format
            // unchanged.
            if (string.IsNullOrEmpty(format) || environment == null) return format ?? string.Empty;
            return token.Replace(format, m =>
            {
                string key = m.Groups[1].Value;
                // An unknown keyword is left in the text exactly as written.
                if (!environment.ContainsKey(key)) return m.Value;
                object v = environment[key];
                IRenderLabel renderer = v as IRenderLabel;
                // A renderer gets the whole environment and returns its own text, so any format
                // after the colon is ignored for it.
                if (renderer != null) return renderer.ToString(environment);
                return FormatValue(v, m.Groups[2].Success ? m.Groups[2].Value : null);
            });
        }
    }

    /// <summary>Default sizes of the chart.</summary>
    public static class DefaultConstants
    {
        public static readonly Size D_ChartSize = new Size(400, 300);
    }

    /// <summary>Text measurement of the drawing platform.</summary>
    public static class Platform
    {
        public static SizeF GetStringSizePixels(string text, Font font) { return GetLabelSizePixels(text, null, font, Rectangle.Empty); }

        /// <summary>
        /// One 1×1 bitmap is shared for measuring. The lock serializes callers while each call
        /// makes its own Graphics from it.
        /// </summary>
        private static readonly Bitmap measureBitmap = new Bitmap(1, 1);

        public static SizeF GetLabelSizePixels(string text, LabelStyle style, Font font, Rectangle bounds)
        {
            lock (measureBitmap)
                using (Graphics g = Graphics.FromImage(measureBitmap))
                    return bounds.Width > 0 ? g.MeasureString(text ?? string.Empty, font, bounds.Width) : g.MeasureString(text ?? string.Empty, font);
        }
    }
}

namespace Infragistics.UltraChart.Core.ColorModel
{
    /// <summary>The colour model of a layer, taken from the chart's ColorModel appearance.</summary>
    public class ColorModelFromAppearance : IColorModel
    {
        private readonly ColorAppearance appearance;
        private IChartData data;
        public ColorModelFromAppearance(ColorAppearance appearance, IChartData data) { this.appearance = appearance; this.data = data; }
        /// <summary>
        /// Single-column data counts colours by rows, and other data by columns, with at least 1.
        /// With no data the count is 1.
        /// </summary>
        private int Count { get { return data == null ? 1 : Math.Max(data.GetColumnCount() == 1 ? data.GetRowCount() : data.GetColumnCount(), 1); } }
        /// <summary>
        /// This index follows the same rule as the count, so the colour chosen for a cell matches
        /// DrawColumns and the legend.
        /// </summary>
        private int Index(int row, int column) { return data != null && data.GetColumnCount() == 1 ? row : column; }
        public Color getOutlineColor(int row, int column, double datavalue) { return Color.Black; }
        public Color getFillColor(int row, int column, double dataValue) { return appearance.GetColor(Index(row, column), Count); }
        public int getFillPattern(int row, int column, double dataValue) { return 0; }
        public byte GetAlpha() { return appearance.AlphaLevel; }
        /// <summary>
        /// Resetting sets the appearance's model style to LinearRange and leaves other settings as
        /// they are.
        /// </summary>
        public void ResetColorModel() { appearance.ModelStyle = ColorModels.LinearRange; }
        public void SetData(IChartData dataModel) { data = dataModel; }
        public IChartData GetData() { return data; }
        public void SetPalette(Color[] palette) { appearance.CustomPalette = palette; }
        public Color[] GetPalette() { return appearance.CustomPalette; }
        public PaintElement GetPE(int row, int column, double dataValue) { return new PaintElement(getFillColor(row, column, dataValue)); }
    }
}

namespace Infragistics.UltraChart.Core.Graphics3D
{
    /// <summary>A 3D transform (scale only) used for the stacked 3D charts' proportions.</summary>
    public class Transform3D
    {
        private float sx = 1, sy = 1, sz = 1;
        public void unit() { sx = sy = sz = 1; }
        /// <summary>
        /// Scales multiply rather than replace. scale(2,1,1) called twice gives ScaleX 4, until
        /// unit() resets all three to 1.
        /// </summary>
        public void scale(float x, float y, float z) { sx *= x; sy *= y; sz *= z; }
        public float ScaleX { get { return sx; } }
        public float ScaleY { get { return sy; } }
        public float ScaleZ { get { return sz; } }
    }
}

namespace Infragistics.UltraChart.Core.Layout
{
    /// <summary>Scale helpers of the chart layout.</summary>
    public static class AxisScale
    {
        /// <summary>A round tick interval (1, 2 or 5 times a power of ten) giving about five ticks over the range.</summary>
        public static double NiceStep(double range)
        {
            // A zero or negative range gives a step of 1.
            if (range <= 0) return 1;
            // The raw step is a fifth of the range, split into a power of ten and a factor. A
            // range of 47 gives raw 9.4, magnitude 1 and factor 9.4. A range of 0.3 gives raw
            // 0.06, magnitude 0.01 and factor 6.
            double raw = range / 5, mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / mag;
            // The factor is rounded up to 1, 2, 5 or 10, so both examples give a step of 10 times
            // the magnitude: 10 and 0.1.
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag;
        }
    }
}

namespace Infragistics.UltraChart.Core
{
    /// <summary>The tick marks of an axis, in order.</summary>
    public class TickmarkIEnumerable : IEnumerable
    {
        private readonly ArrayList ticks = new ArrayList();
        /// <summary>
        /// Ticks keep the order in which they were added.
        /// </summary>
        public void Add(object tick) { ticks.Add(tick); }
        public int Count { get { return ticks.Count; } }
        public IEnumerator GetEnumerator() { return ticks.GetEnumerator(); }
    }
}

namespace Infragistics.UltraChart.Core.Data
{
    using Infragistics.UltraChart.Data;

    /// <summary>The smallest and largest value of a chart's data.</summary>
    public struct DataRange
    {
        public double Min, Max;

        /// <summary>The range of the data, with zero included; stacked charts add up each row.</summary>
        public static DataRange Of(IChartData data, bool stacked)
        {
            // Both fields start at 0 and only widen, so zero is always inside the range and empty
            // data gives 0 to 0.
            DataRange d = new DataRange();
            for (int r = 0; r < data.GetRowCount(); r++)
            {
                double pos = 0, neg = 0;
                for (int c = 0; c < data.GetColumnCount(); c++)
                {
                    double v = data.GetValue(r, c);
                    // The row 5, -3, 4 gives Max 9 and Min -3 when stacked, but Max 5 and Min -3
                    // when unstacked.
                    if (stacked) { if (v >= 0) pos += v; else neg += v; }
                    else { d.Max = Math.Max(d.Max, v); d.Min = Math.Min(d.Min, v); }
                }
                if (stacked) { d.Max = Math.Max(d.Max, pos); d.Min = Math.Min(d.Min, neg); }
            }
            return d;
        }
    }
}
