// Missing appearance objects of the chart (Infragistics.UltraChart.Resources.Appearance): the base
// appearance bound to its chart component, the per-chart-type appearances the control keeps, and
// the axis, label, legend, tooltip, colour, border and data appearances the pages set.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Resources.Appearance
{
    /// <summary>Base of the chart appearances: holds the component it belongs to and tells it of changes.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartAppearance
    {
        /// <summary>
        /// The chart component that receives invalidation requests, or null. While it is null,
        /// property setters only store their values and notify nothing. Subclasses that own nested
        /// appearances must hand the same component to those children, as their SetComponent
        /// overrides do.
        /// </summary>
        protected IChartComponent component;
        /// <summary>
        /// noUpdate suspends notification to the component. dirty records that a data-level change
        /// was reported through UpdateAll. Both are plain flags, read and written only through the
        /// Get/Set pairs below and through UpdateAll.
        /// </summary>
        private bool noUpdate, dirty;

        public ChartAppearance() { }
        /// <summary>
        /// Binds at construction. The parameterless constructor leaves the appearance unbound until
        /// SetComponent is called, so setters on it cause no invalidation.
        /// </summary>
        public ChartAppearance(IChartComponent component) { this.component = component; }

        /// <summary>
        /// Virtual so that composite appearances can pass the new component down to their nested
        /// appearances. Overrides must call the base method first so that this object's own field
        /// is updated too.
        /// </summary>
        public virtual void SetComponent(IChartComponent component) { this.component = component; }
        [Browsable(false)] public IChartComponent ChartComponent { get { return component; } }

        /// <summary>
        /// The caller sets this to batch several property changes without an invalidation per
        /// setter. Clearing it does not replay the skipped notifications, so after resuming the
        /// caller must call UpdateAll itself if a redraw is wanted.
        /// </summary>
        public bool GetNoUpdate() { return noUpdate; }
        public void SetNoUpdate(bool value) { noUpdate = value; }
        /// <summary>
        /// dirty is only ever set to true inside this class, by UpdateAll with dataChanged.
        /// Clearing it is left to the caller through SetDirty(false).
        /// </summary>
        public void SetDirty(bool value) { dirty = value; }
        public bool GetDirty() { return dirty; }

        /// <summary>Tells the component that this appearance changed (unless updates are suspended).</summary>
        public void UpdateAll(bool dataChanged, bool layoutChanged)
        {
            // Recorded before the noUpdate check, so a data change is still marked dirty while
            // notifications are suspended or no component is bound.
            if (dataChanged) dirty = true;
            // A data change asks the component to drop its data-level cache. Any other change
            // drops only the layer-level cache. For example, UpdateAll(true, false) invalidates
            // with DataLevelCache, while Changed() ends up invalidating with LayerLevelCache.
            if (!noUpdate && component != null) component.Invalidate(dataChanged ? CacheLevel.DataLevelCache : CacheLevel.LayerLevelCache);
        }

        /// <summary>
        /// Shared by every property setter in the derived appearances. It always reports a
        /// layout-only change, so setters never mark the appearance dirty.
        /// </summary>
        protected void Changed() { UpdateAll(false, true); }

        /// <summary>
        /// The base answers false; derived types return true only when some value differs from its
        /// initializer. ExpandableObjectConverter on the class lets property grids expand the
        /// nested properties instead of editing the object as text.
        /// </summary>
        public virtual bool ShouldSerialize() { return false; }
        public virtual void Reset() { }
        /// <summary>
        /// Returning an empty string keeps property grids from showing the type name as the
        /// collapsed value of the expandable object.
        /// </summary>
        public override string ToString() { return string.Empty; }
    }

    /// <summary>Appearance of one chart type.</summary>
    public class ChartTypeAppearance : ChartAppearance
    {
        public ChartTypeAppearance() { }
        public ChartTypeAppearance(IChartComponent component) : base(component) { }
    }

    /// <summary>Labels drawn beside the data items (pie slices, funnel sections ...).</summary>
    public class ChartLabelAppearance : ChartAppearance
    {
        private Font font = new Font("Microsoft Sans Serif", 7.8f);
        private Color fontColor = Color.Black;
        private bool visible = true;
        private string formatString = "<ITEM_LABEL>";

        public ChartLabelAppearance() { }
        public ChartLabelAppearance(IChartComponent component) : base(component) { }

        public Font Font { get { return font; } set { font = value; Changed(); } }
        public Color FontColor { get { return fontColor; } set { fontColor = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public string FormatString { get { return formatString; } set { formatString = value; Changed(); } }
    }

    public class ColumnChartAppearance : ChartTypeAppearance
    {
        /// <summary>
        /// Defaults are SeriesSpacing 1 and ColumnSpacing 0. The Reset methods and ShouldSerialize
        /// below repeat these literals, so a changed default has to be changed in all three places.
        /// No range is enforced on either value.
        /// </summary>
        private int seriesSpacing = 1, columnSpacing = 0;
        private NullHandling nullHandling = NullHandling.Zero;
        public ColumnChartAppearance() { }
        public ColumnChartAppearance(IChartComponent component) : base(component) { }
        public int SeriesSpacing { get { return seriesSpacing; } set { seriesSpacing = value; Changed(); } }
        public int ColumnSpacing { get { return columnSpacing; } set { columnSpacing = value; Changed(); } }
        public NullHandling NullHandling { get { return nullHandling; } set { nullHandling = value; Changed(); } }
        /// <summary>
        /// Each Reset goes through the property setter, so resetting also raises Changed on the
        /// bound component.
        /// </summary>
        public void ResetSeriesSpacing() { SeriesSpacing = 1; }
        public void ResetColumnSpacing() { ColumnSpacing = 0; }
        public void ResetNullHandling() { NullHandling = NullHandling.Zero; }
        /// <summary>
        /// True as soon as any one of the three values differs from its default. For example,
        /// SeriesSpacing 2 with the other two left alone returns true. Bar and histogram
        /// appearances inherit this rule unchanged.
        /// </summary>
        public override bool ShouldSerialize() { return seriesSpacing != 1 || columnSpacing != 0 || nullHandling != NullHandling.Zero; }
    }

    public class BarChartAppearance : ColumnChartAppearance
    {
        public BarChartAppearance() { }
        public BarChartAppearance(IChartComponent component) : base(component) { }
    }

    public class LineChartAppearance : ChartTypeAppearance
    {
        /// <summary>
        /// drawStyle starts at the enum's default value, while ResetDrawStyle sets
        /// LineDrawStyle.Solid. ShouldSerialize compares against Solid.
        /// </summary>
        private LineDrawStyle drawStyle;
        private int thickness = 2;
        private bool midPointAnchors = true;
        private NullHandling nullHandling = NullHandling.Zero;
        private System.Drawing.Drawing2D.LineCap startStyle, endStyle;
        public LineChartAppearance() { }
        public LineChartAppearance(IChartComponent component) : base(component) { }
        public LineDrawStyle DrawStyle { get { return drawStyle; } set { drawStyle = value; Changed(); } }
        public int Thickness { get { return thickness; } set { thickness = value; Changed(); } }
        public bool MidPointAnchors { get { return midPointAnchors; } set { midPointAnchors = value; Changed(); } }
        public NullHandling NullHandling { get { return nullHandling; } set { nullHandling = value; Changed(); } }
        public System.Drawing.Drawing2D.LineCap StartStyle { get { return startStyle; } set { startStyle = value; Changed(); } }
        public System.Drawing.Drawing2D.LineCap EndStyle { get { return endStyle; } set { endStyle = value; Changed(); } }
        public void ResetDrawStyle() { DrawStyle = LineDrawStyle.Solid; }
        public void ResetThickness() { Thickness = 2; }
        public void ResetMidPointAnchors() { MidPointAnchors = true; }
        public void ResetNullHandling() { NullHandling = NullHandling.Zero; }
        public void ResetStartStyle() { StartStyle = System.Drawing.Drawing2D.LineCap.Flat; }
        public void ResetEndStyle() { EndStyle = System.Drawing.Drawing2D.LineCap.Flat; }
        /// <summary>
        /// Compares drawStyle, thickness, midPointAnchors and nullHandling against the values the
        /// Reset methods restore. Area and spline appearances inherit this rule.
        /// </summary>
        public override bool ShouldSerialize() { return drawStyle != LineDrawStyle.Solid || thickness != 2 || !midPointAnchors || nullHandling != NullHandling.Zero; }
    }

    public class AreaChartAppearance : LineChartAppearance
    {
        public AreaChartAppearance() { }
        public AreaChartAppearance(IChartComponent component) : base(component) { }
    }

    public class PieChartAppearance : ChartTypeAppearance
    {
        /// <summary>
        /// The nested label appearance always exists, because both constructors create it, so
        /// Labels never returns null. It is exposed read-only and persisted as inner content.
        /// </summary>
        private ChartLabelAppearance labels;
        private int radiusFactor = 90, startAngle;
        /// <summary>
        /// Chains to the component constructor with null so that the parameterless path still
        /// creates labels. Derived funnel, pyramid, cone and doughnut appearances rely on this
        /// through their implicit base() calls.
        /// </summary>
        public PieChartAppearance() : this(null) { }
        /// <summary>
        /// The labels get the same component as their parent at construction, so a change to a
        /// label setting invalidates the same chart.
        /// </summary>
        public PieChartAppearance(IChartComponent component) : base(component) { labels = new ChartLabelAppearance(component); }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartLabelAppearance Labels { get { return labels; } }
        public int RadiusFactor { get { return radiusFactor; } set { radiusFactor = value; Changed(); } }
        public int StartAngle { get { return startAngle; } set { startAngle = value; Changed(); } }
        /// <summary>
        /// Rebinding the pie also rebinds its labels. Without this, label changes would keep
        /// notifying the old component, or none.
        /// </summary>
        public override void SetComponent(IChartComponent component) { base.SetComponent(component); labels.SetComponent(component); }
    }

    public class DoughnutChartAppearance : PieChartAppearance
    {
        public DoughnutChartAppearance() { }
        public DoughnutChartAppearance(IChartComponent component) : base(component) { }
    }

    public class ScatterLineAppearance : ChartTypeAppearance
    {
        public ScatterLineAppearance() { }
        public ScatterLineAppearance(IChartComponent component) : base(component) { }
    }

    public class BoxChartAppearance : ChartTypeAppearance
    {
        public BoxChartAppearance() { }
        public BoxChartAppearance(IChartComponent component) : base(component) { }
    }

    public class ProbabilityChartAppearance : ChartTypeAppearance
    {
        public ProbabilityChartAppearance() { }
        public ProbabilityChartAppearance(IChartComponent component) : base(component) { }
    }

    public class PointChart3DAppearance : ChartTypeAppearance
    {
        public PointChart3DAppearance() { }
        public PointChart3DAppearance(IChartComponent component) : base(component) { }
    }

    public class FunnelChartAppearance : PieChartAppearance
    {
        public FunnelChartAppearance() { }
        public FunnelChartAppearance(IChartComponent component) : base(component) { }
    }

    public class Funnel3DAppearance : FunnelChartAppearance
    {
        public Funnel3DAppearance() { }
        public Funnel3DAppearance(IChartComponent component) : base(component) { }
    }

    public class PyramidChartAppearance : FunnelChartAppearance
    {
        public PyramidChartAppearance() { }
        public PyramidChartAppearance(IChartComponent component) : base(component) { }
    }

    public class Pyramid3DAppearance : FunnelChartAppearance
    {
        public Pyramid3DAppearance() { }
        public Pyramid3DAppearance(IChartComponent component) : base(component) { }
    }

    public class Cone3DAppearance : FunnelChartAppearance
    {
        public Cone3DAppearance() { }
        public Cone3DAppearance(IChartComponent component) : base(component) { }
    }

    public class SplineAreaChart3DAppearance : AreaChartAppearance
    {
        public SplineAreaChart3DAppearance() { }
        public SplineAreaChart3DAppearance(IChartComponent component) : base(component) { }
    }

    public class SplineChart3DAppearance : LineChartAppearance
    {
        public SplineChart3DAppearance() { }
        public SplineChart3DAppearance(IChartComponent component) : base(component) { }
    }

    public class TreeMapChartAppearance : ChartTypeAppearance
    {
        private TreeMapType mapType;
        public TreeMapChartAppearance() { }
        public TreeMapChartAppearance(IChartComponent component) : base(component) { }
        public TreeMapType TreeMapType { get { return mapType; } set { mapType = value; Changed(); } }
    }

    public class HistogramChartAppearance : ColumnChartAppearance
    {
        public HistogramChartAppearance() { }
        public HistogramChartAppearance(IChartComponent component) : base(component) { }
    }

    /// <summary>The 3D view of a chart (rotation, elevation, perspective, scale).</summary>
    public class View3DAppearance : ChartAppearance
    {
        /// <summary>
        /// Defaults are rotations of 30, 30 and 0, perspective 50 and scale 70. ShouldSerialize
        /// repeats these literals. No range is enforced on any of them.
        /// </summary>
        private float xRotation = 30, yRotation = 30, zRotation, perspective = 50, scale = 70;
        public View3DAppearance() { }
        public View3DAppearance(IChartComponent component) : base(component) { }
        public float XRotation { get { return xRotation; } set { xRotation = value; Changed(); } }
        public float YRotation { get { return yRotation; } set { yRotation = value; Changed(); } }
        public float ZRotation { get { return zRotation; } set { zRotation = value; Changed(); } }
        public float Perspective { get { return perspective; } set { perspective = value; Changed(); } }
        public float Scale { get { return scale; } set { scale = value; Changed(); } }
        /// <summary>
        /// Uses exact float comparison against the defaults, so any assigned value that is not
        /// exactly equal, such as 30.0001, counts as a change to persist.
        /// </summary>
        public override bool ShouldSerialize() { return xRotation != 30 || yRotation != 30 || zRotation != 0 || perspective != 50 || scale != 70; }
    }

    /// <summary>Series labels of an axis (the row labels of the data).</summary>
    public class AxisSeriesLabelAppearance : ChartLabelAppearance
    {
        public AxisSeriesLabelAppearance() { }
        /// <summary>
        /// Only the component constructor switches the format to the series-label token; the
        /// parameterless one keeps the inherited item token. Because this goes through the
        /// FormatString setter, a bound component is invalidated while the object is still being
        /// built.
        /// </summary>
        public AxisSeriesLabelAppearance(IChartComponent component) : base(component) { FormatString = "<SERIES_LABEL>"; }
    }

    /// <summary>Item labels of an axis and its series labels.</summary>
    public class AxisLabelAppearance : ChartLabelAppearance
    {
        /// <summary>
        /// Created in every constructor path, because the parameterless constructor chains through
        /// this(null). The SeriesLabels getter therefore never returns null.
        /// </summary>
        private AxisSeriesLabelAppearance seriesLabels;
        private TextOrientation orientation;
        private string itemFormatString = "<ITEM_LABEL>";
        public AxisLabelAppearance() : this(null) { }
        /// <summary>
        /// The series labels are built through the component constructor, so they always start with
        /// the series-label format and with the parent's component.
        /// </summary>
        public AxisLabelAppearance(IChartComponent component) : base(component) { seriesLabels = new AxisSeriesLabelAppearance(component); }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisSeriesLabelAppearance SeriesLabels { get { return seriesLabels; } }
        public TextOrientation Orientation { get { return orientation; } set { orientation = value; Changed(); } }
        public string ItemFormatString { get { return itemFormatString; } set { itemFormatString = value; Changed(); } }
        /// <summary>
        /// Keeps the series labels bound to the same component as the item labels.
        /// </summary>
        public override void SetComponent(IChartComponent component) { base.SetComponent(component); seriesLabels.SetComponent(component); }
    }

    /// <summary>Size of an axis' scroll bar.</summary>
    public class ScrollScaleAppearance : ChartAppearance
    {
        private int width = 15;
        public ScrollScaleAppearance() { }
        public ScrollScaleAppearance(IChartComponent component) : base(component) { }
        public int Width { get { return width; } set { width = value; } }
        public bool Visible { get; set; }
    }

    /// <summary>One axis: visibility, line, tick marks, range and labels.</summary>
    public class AxisAppearance : ChartAppearance
    {
        private bool visible = true;
        private int lineThickness = 1;
        private Color lineColor = Color.Black;
        /// <summary>
        /// All three default to 0. A RangeMin/RangeMax pair holds whatever values the caller
        /// stores, so nothing here enforces that RangeMin is below RangeMax.
        /// </summary>
        private double tickmarkInterval, rangeMin, rangeMax;
        private AxisTickStyle tickmarkStyle = AxisTickStyle.Smart;
        private AxisRangeType rangeType = AxisRangeType.Automatic;
        private AxisLabelAppearance labels;
        private ScrollScaleAppearance scrollScale;
        private string extent = "";

        public AxisAppearance() : this(null) { }
        public AxisAppearance(IChartComponent component) : base(component)
        {
            // Both children are built through their component constructors with the axis'
            // component, so they start bound to the same chart as the axis.
            labels = new AxisLabelAppearance(component);
            scrollScale = new ScrollScaleAppearance(component);
        }

        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public int LineThickness { get { return lineThickness; } set { lineThickness = value; Changed(); } }
        public Color LineColor { get { return lineColor; } set { lineColor = value; Changed(); } }
        /// <summary>Distance between tick marks in data units (0: chosen from the data).</summary>
        public double TickmarkInterval { get { return tickmarkInterval; } set { tickmarkInterval = value; if (value > 0) tickmarkStyle = AxisTickStyle.DataInterval; Changed(); } }
        /// <summary>
        /// Setting TickmarkInterval to a positive value also forces this style to DataInterval,
        /// while zero or a negative value leaves the style unchanged. The order of assignment
        /// therefore matters: setting the style after the interval overrides that switch, and
        /// setting it before lets the interval override it.
        /// </summary>
        public AxisTickStyle TickmarkStyle { get { return tickmarkStyle; } set { tickmarkStyle = value; Changed(); } }
        public AxisRangeType RangeType { get { return rangeType; } set { rangeType = value; Changed(); } }
        public double RangeMin { get { return rangeMin; } set { rangeMin = value; Changed(); } }
        public double RangeMax { get { return rangeMax; } set { rangeMax = value; Changed(); } }
        public string Extent { get { return extent; } set { extent = value; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisLabelAppearance Labels { get { return labels; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ScrollScaleAppearance ScrollScale { get { return scrollScale; } }
        /// <summary>
        /// Propagates the component to both nested appearances so that later changes in them
        /// invalidate the new chart.
        /// </summary>
        public override void SetComponent(IChartComponent component) { base.SetComponent(component); labels.SetComponent(component); scrollScale.SetComponent(component); }
    }

    /// <summary>The axes of a chart.</summary>
    public class AxisAppearances : ChartAppearance
    {
        private AxisAppearance x, y, x2, y2, z;
        public AxisAppearances() : this(null) { }
        public AxisAppearances(IChartComponent component) : base(component)
        {
            // All five axes are bound to the same component. Each is created fully, labels and
            // scroll scale included, even if it is never shown.
            x = new AxisAppearance(component); y = new AxisAppearance(component); z = new AxisAppearance(component);
            x2 = new AxisAppearance(component); y2 = new AxisAppearance(component);
            // Only X and Y start visible. These assignments go through the Visible setter, so with
            // a bound component each one already raises Changed during construction.
            x2.Visible = false; y2.Visible = false; z.Visible = false;
        }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisAppearance X { get { return x; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisAppearance Y { get { return y; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisAppearance X2 { get { return x2; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisAppearance Y2 { get { return y2; } }
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisAppearance Z { get { return z; } }
        public override void SetComponent(IChartComponent component)
        {
            base.SetComponent(component);
            // Every axis is rebound, and each AxisAppearance in turn rebinds its labels and scroll
            // scale, so one call covers the whole axis tree.
            x.SetComponent(component); y.SetComponent(component); x2.SetComponent(component); y2.SetComponent(component); z.SetComponent(component);
        }
    }

    /// <summary>The chart's legend: visibility, place, colours and border.</summary>
    public class LegendAppearance : ChartAppearance
    {
        private bool visible;
        private LegendLocation location = LegendLocation.Right;
        private int spanPercentage = 25, borderThickness = 1;
        /// <summary>
        /// The legend starts hidden, because visible defaults to false, on the right side with a 25
        /// span percentage. Each instance builds its own Font object.
        /// </summary>
        private Color backgroundColor = Color.FloralWhite, borderColor = Color.Navy, fontColor = Color.Black;
        private Font font = new Font("Microsoft Sans Serif", 7.8f);
        public LegendAppearance() { }
        public LegendAppearance(IChartComponent component) : base(component) { }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public LegendLocation Location { get { return location; } set { location = value; Changed(); } }
        public int SpanPercentage { get { return spanPercentage; } set { spanPercentage = value; Changed(); } }
        public int BorderThickness { get { return borderThickness; } set { borderThickness = value; Changed(); } }
        public Color BackgroundColor { get { return backgroundColor; } set { backgroundColor = value; Changed(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Changed(); } }
        public Color FontColor { get { return fontColor; } set { fontColor = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
    }

    /// <summary>Tooltips of the data items: what they show and when.</summary>
    public class TooltipsAppearance : ChartAppearance
    {
        private TooltipStyle format = TooltipStyle.DataValue;
        /// <summary>
        /// Stored as given. Reading this format is left to whatever consumes the tooltip settings.
        /// </summary>
        private string formatString = "<DATA_VALUE:00.##>";
        private TooltipDisplay display = TooltipDisplay.MouseMove;
        private TooltipOverflow overflow = TooltipOverflow.None;
        private bool enableFadingEffect;
        public TooltipsAppearance() { }
        public TooltipsAppearance(IChartComponent component) : base(component) { }
        public TooltipStyle Format { get { return format; } set { format = value; } }
        public string FormatString { get { return formatString; } set { formatString = value; } }
        public TooltipDisplay Display { get { return display; } set { display = value; } }
        public TooltipOverflow Overflow { get { return overflow; } set { overflow = value; } }
        public bool EnableFadingEffect { get { return enableFadingEffect; } set { enableFadingEffect = value; } }
        public Font Font { get; set; }
        public Color FontColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderThickness { get; set; }
    }

    /// <summary>How the data items get their colours.</summary>
    public class ColorAppearance : ChartAppearance
    {
        /// <summary>
        /// The model chooses the branch in GetColor. Any model other than the three handled there
        /// falls through to the linear blend from colorBegin to colorEnd.
        /// </summary>
        private ColorModels modelStyle = ColorModels.LinearRange;
        private Color colorBegin = Color.DarkGoldenrod, colorEnd = Color.Navy;
        /// <summary>
        /// Null by default. The custom models use it only when it holds at least one colour and
        /// otherwise fall back to the gradient.
        /// </summary>
        private Color[] customPalette;
        private byte alphaLevel = 150;
        private bool grayscale;
        public ColorAppearance() { }
        public ColorAppearance(IChartComponent component) : base(component) { }
        public ColorModels ModelStyle { get { return modelStyle; } set { modelStyle = value; Changed(); } }
        public Color ColorBegin { get { return colorBegin; } set { colorBegin = value; Changed(); } }
        public Color ColorEnd { get { return colorEnd; } set { colorEnd = value; Changed(); } }
        public Color[] CustomPalette { get { return customPalette; } set { customPalette = value; Changed(); } }
        public byte AlphaLevel { get { return alphaLevel; } set { alphaLevel = value; Changed(); } }
        public bool Grayscale { get { return grayscale; } set { grayscale = value; Changed(); } }

        /// <summary>The colour of item <paramref name="index"/> of <paramref name="count"/>.</summary>
        public Color GetColor(int index, int count)
        {
            // Two custom models read the palette, and pure random derives a colour from the index.
            // Every other case, plus a custom model without a palette, continues to the gradient
            // below.
            switch (modelStyle)
            {
                case ColorModels.CustomSkin:
                case ColorModels.CustomRandom:
                    // Wraps around the palette, so with 3 colours, index 4 gets entry 1. A
                    // negative index gives a negative remainder in C#, so the index has to be
                    // non-negative here.
                    if (customPalette != null && customPalette.Length > 0) return customPalette[index % customPalette.Length];
                    break;
                case ColorModels.PureRandom:
                    // The seed depends only on the index, so the same index yields the same colour
                    // on every call and the count has no effect.
                    Random r = new Random(index * 7919 + 17);
                    // Each channel lies in 40..229 because the upper bound of Next is exclusive.
                    // The colour has full alpha.
                    return Color.FromArgb(r.Next(40, 230), r.Next(40, 230), r.Next(40, 230));
            }
            // Avoids dividing by zero in the next line. With a single item, or a count of zero or
            // less, the start colour is returned.
            if (count <= 1) return colorBegin;
            // Maps the index onto 0..1, so the first item gets colorBegin and item count-1 gets
            // colorEnd. For example, with index 1 of 5, t is 0.25.
            double t = (double)index / (count - 1);
            // Each channel is begin plus a fraction t of the difference, truncated to an integer.
            // For example, a begin R of 200 and an end R of 0 at t 0.25 give 200 - 50 = 150. An
            // index outside 0..count-1 pushes t beyond 0..1 and can put a channel outside 0..255,
            // which Color.FromArgb rejects with an exception.
            return Color.FromArgb(
                (int)(colorBegin.R + (colorEnd.R - colorBegin.R) * t),
                (int)(colorBegin.G + (colorEnd.G - colorBegin.G) * t),
                (int)(colorBegin.B + (colorEnd.B - colorBegin.B) * t));
        }
    }

    /// <summary>The chart's outer border.</summary>
    public class BorderAppearance : ChartAppearance
    {
        private int thickness = 1, cornerRadius;
        private Color color = Color.Black;
        public BorderAppearance() { }
        public BorderAppearance(IChartComponent component) : base(component) { }
        public int Thickness { get { return thickness; } set { thickness = value; Changed(); } }
        public int CornerRadius { get { return cornerRadius; } set { cornerRadius = value; Changed(); } }
        public Color Color { get { return color; } set { color = value; Changed(); } }
        public bool Raised { get; set; }
    }

    /// <summary>A title of the chart.</summary>
    public class TitleAppearance : ChartAppearance
    {
        private string text = "";
        private Font font = new Font("Microsoft Sans Serif", 7.8f);
        private Color fontColor = Color.Black;
        private bool visible = true;
        public TitleAppearance() { }
        public TitleAppearance(IChartComponent component) : base(component) { }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
        public Color FontColor { get { return fontColor; } set { fontColor = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
    }

    /// <summary>A chart area of a composite chart.</summary>
    public class ChartArea : ChartAppearance
    {
        public ChartArea() { }
        public ChartArea(IChartComponent component) : base(component) { }
        public string Key { get; set; }
        public Rectangle Bounds { get; set; }
    }

    /// <summary>A legend of a composite chart.</summary>
    public class CompositeLegend : LegendAppearance
    {
        public CompositeLegend() { }
        public CompositeLegend(IChartComponent component) : base(component) { }
        public Rectangle Bounds { get; set; }
    }

    /// <summary>A list of appearances bound to one chart component.</summary>
    public class ChartAppearanceCollection<T> : CollectionBase where T : ChartAppearance
    {
        /// <summary>
        /// The component handed to items as they are added, and again to all items on SetComponent.
        /// </summary>
        protected IChartComponent component;
        public ChartAppearanceCollection() { }
        public ChartAppearanceCollection(IChartComponent component) { this.component = component; }
        public void SetComponent(IChartComponent component)
        {
            this.component = component;
            // Rebinds every stored item as well, so items added earlier follow the collection to
            // the new component.
            foreach (T item in List) item.SetComponent(component);
        }
        /// <summary>
        /// The cast to T cannot fail for items added through Add, since it accepts only T.
        /// </summary>
        public T this[int index] { get { return (T)List[index]; } }
        /// <summary>
        /// The item is bound to the collection's current component before it is stored. A null item
        /// is stored without being bound. The return value is the position at which the item was
        /// added.
        /// </summary>
        public int Add(T item) { if (item != null) item.SetComponent(component); return List.Add(item); }
        public void Remove(T item) { List.Remove(item); }
    }

    public class ChartAreaCollection : ChartAppearanceCollection<ChartArea>
    {
        public ChartAreaCollection() { }
        public ChartAreaCollection(IChartComponent component) : base(component) { }
    }

    public class CompositeLegendCollection : ChartAppearanceCollection<CompositeLegend>
    {
        public CompositeLegendCollection() { }
        public CompositeLegendCollection(IChartComponent component) : base(component) { }
    }
}
