/*
 * Holds part of a web chart control: layout, client-side script data and the properties that
 * designers and markup persist. One method widens a rectangle to cover the X and X2 axis labels
 * drawn in the scroll scene, and another finds a background colour by walking up the parent
 * controls. Two builders walk the image map and emit JavaScript arrays of hit-test data and
 * tooltip text. Both arrays use the same key format, so client script can match an event entry to
 * its tooltip. The properties come in ShouldSerialize/Reset pairs, and most setters invalidate the
 * layer-level cache so the chart is rebuilt with the new value.
 */
namespace Infragistics.WebUI.UltraWebChart {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Infragistics.UltraChart.Core;
    using Infragistics.UltraChart.Core.Calculations;
    using Infragistics.UltraChart.Core.Layers;
    using Infragistics.UltraChart.Core.Primitives;
    using Infragistics.UltraChart.Core.Style;
    using Infragistics.UltraChart.Core.Util;
    using Infragistics.UltraChart.Data;
    using Infragistics.UltraChart.Expressions;
    using Infragistics.UltraChart.Render.ActiveImage;
    using Infragistics.UltraChart.Resources;
    using Infragistics.UltraChart.Resources.Appearance;
    using Infragistics.UltraChart.Resources.Serialization;
    using Infragistics.UltraChart.Shared.Events;
    using Infragistics.UltraChart.Shared.Styles;
    using Infragistics.WebUI.Design;
    using Infragistics.WebUI.Shared;
    using Infragistics.WebUI.UltraWebChart.Util;
    using Infragistics.WebUI.Util.Serialization;

    public partial class UltraChart : DataBoundControl, IChartComponent, IPostBackEventHandler, IProvideDesignTimeHtml, IGetClientSideEvents, ISupportPresetSerialization, IUltraLicensedComponent {
        /// <summary>
        /// Widens rect horizontally so that it covers every visible X and X2 axis label in the
        /// scroll scene, then trims its right edge to the chart width. Only X and Width change; the
        /// vertical extent is returned as it came in.
        /// </summary>
        private Rectangle InflateScrollGridLayerWithGridLabelsPositions(Rectangle rect) {
            Axis axisToRotate = (Axis)this.ChartCore.GetChartLayer().Grid["X"];
            Axis axisToRotate2 = (Axis)this.ChartCore.GetChartLayer().Grid["X2"];
            // When neither X axis shows labels there is nothing to cover, so the rectangle comes
            // back unchanged.
            if (!((AxisAppearance)this.chartCore.ChartComponent.GetChartAppearance(ChartAppearanceTypes.AxisX)).Labels.Visible && !((AxisAppearance)this.chartCore.ChartComponent.GetChartAppearance(ChartAppearanceTypes.AxisX2)).Labels.Visible) {
                return rect;
            }
            // Only Text primitives whose path starts with the X or X2 axis path are labels of
            // those axes; all other primitives are skipped.
            foreach (Primitive primitive in this.chartCore.ScrollScene) {
                if ((primitive is Text) && (primitive.Path != null)) {
                    if (primitive.Path.StartsWith(axisToRotate.Path) || primitive.Path.StartsWith(axisToRotate2.Path)) {
                        Text text = (Text)primitive;
                        // Labels 1 pixel wide or high or less are treated as empty and ignored.
                        if ((text.bounds.Width > 1) && (text.bounds.Height > 1)) {
                            Point[] points;
                            // A custom angle that is not a multiple of 90 gives a tilted label, so
                            // its four corners are rotated instead of read from the upright
                            // bounds. Angles such as 0, 90 or -180 fall through to the measured,
                            // unrotated case.
                            if ((text.labelStyle.Orientation == TextOrientation.Custom) && ((Math.Abs(text.labelStyle.RotationAngle) % 90) != 0)) {
                                Rectangle bounds = text.bounds;
                                points = new Point[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top), new Point(bounds.Left, bounds.Bottom), new Point(bounds.Right, bounds.Bottom) };
                                int rotationAngle = text.labelStyle.RotationAngle;
                                Point rotationOrigin = new Point();
                                // With no explicit rotation origin, the label rotates about the
                                // centre of its bounds. For bounds at (10,20) sized 40x10, the
                                // origin is (30,25).
                                if (text.RotationOrigin.IsEmpty) {
                                    rotationOrigin.X = bounds.Location.X + (bounds.Width / 2);
                                    rotationOrigin.Y = bounds.Location.Y + (bounds.Height / 2);
                                }
                                else {
                                    rotationOrigin.X = text.RotationOrigin.X;
                                    rotationOrigin.Y = text.RotationOrigin.Y;
                                }
                                using (Matrix rotateMatrix = new Matrix()) {
                                    // The rotation is negated before it is applied, and the
                                    // label's Dx/Dy offset is appended after it, so the shift
                                    // happens in rotated space exactly as when the label is drawn.
                                    rotateMatrix.RotateAt((float)-rotationAngle, rotationOrigin, MatrixOrder.Append);
                                    rotateMatrix.Translate((float)text.labelStyle.Dx, (float)text.labelStyle.Dy, MatrixOrder.Append);
                                    rotateMatrix.TransformPoints(points);
                                }
                            }
                            else {
                                Rectangle labelBounds = text.bounds;
                                // The stored bounds may be wider than the text, so the label is
                                // measured and the bounds are shrunk around their centre to the
                                // measured width.
                                SizeF labelSizePixels = Platform.GetLabelSizePixels(text.GetTextString(), text.labelStyle, text.labelStyle.Font, Rectangle.Empty);
                                // Bounds 100 wide holding text measured at 60.3 give ceil(39.7) =
                                // 40, and Inflate(-20, 0) leaves a centred 60-wide box. Text wider
                                // than its bounds gives a negative excess, which widens the box
                                // instead.
                                int excessWidth = Convert.ToInt32(Math.Ceiling((double)(((float)labelBounds.Width) - labelSizePixels.Width)));
                                labelBounds.Inflate(-excessWidth / 2, 0);
                                points = new Point[] { new Point(labelBounds.Left, labelBounds.Top), new Point(labelBounds.Right, labelBounds.Top), new Point(labelBounds.Left, labelBounds.Bottom), new Point(labelBounds.Right, labelBounds.Bottom) };
                            }
                            // Each corner left of rect moves the left edge out and adds the same
                            // amount to Width, so the right edge stays put. A corner right of rect
                            // only adds width. The continue skips the right-edge test for a point
                            // that was already left of rect.
                            foreach (Point point in points) {
                                if (point.X < rect.X) {
                                    int growth = rect.X - point.X;
                                    rect.X = point.X;
                                    rect.Width += growth;
                                    continue;
                                }
                                if (point.X > rect.Right) {
                                    rect.Width += point.X - rect.Right;
                                }
                            }
                        }
                    }
                }
            }
            // Growth on the right is capped at the chart's new width. Growth past the left side is
            // not capped.
            if (rect.Right > this.chartCore.newWidth) {
                rect.Width -= rect.Right - this.chartCore.newWidth;
            }
            return rect;
        }

        /// <summary>
        /// Finds an HTML colour first in the inline style's background-color entry and then in a
        /// bgcolor attribute. Key case is ignored. The first match found is parsed with
        /// ColorTranslator.FromHtml; Color.Empty means neither was found.
        /// </summary>
        private Color GetControlColor(CssStyleCollection style, System.Web.UI.AttributeCollection attributes) {
            foreach (string styleName in style.Keys) {
                if (styleName.ToLower() == "background-color") {
                    return ColorTranslator.FromHtml(style[styleName]);
                }
            }
            foreach (string attributeName in attributes.Keys) {
                if (attributeName.ToLower() == "bgcolor") {
                    return ColorTranslator.FromHtml(attributes[attributeName]);
                }
            }
            return Color.Empty;
        }

        /// <summary>
        /// Walks up the parent chain and stops at the first ancestor that yields a non-empty
        /// colour, or at the top of the tree. Returns Color.Empty if no ancestor has one.
        /// </summary>
        private Color GetParentBackColor() {
            Color backColor = Color.Empty;
            for (Control parent = this.Parent; (parent != null) && (backColor == Color.Empty); parent = parent.Parent) {
                if (parent is WebControl) {
                    WebControl webControl = (WebControl)parent;
                    // A WebControl's BackColor is used unless it is Empty or Transparent. In those
                    // cases its style and attributes are searched instead, so a transparent
                    // control lets the search look at its CSS.
                    if ((webControl.BackColor != Color.Empty) && (webControl.BackColor != Color.Transparent)) {
                        backColor = webControl.BackColor;
                    }
                    else {
                        backColor = this.GetControlColor(webControl.Style, webControl.Attributes);
                    }
                }
                else if (parent is HtmlControl) {
                    HtmlControl htmlControl = (HtmlControl)parent;
                    backColor = this.GetControlColor(htmlControl.Style, htmlControl.Attributes);
                }
            }
            return backColor;
        }

        /// <summary>
        /// Builds a script that fills the client array ED with one entry per image-map shape whose
        /// primitive supports hit testing and carries a value. The entry count is written into the
        /// Array constructor after the loop.
        /// </summary>
        private string GetLayerEventData() {
            StringBuilder builder = new StringBuilder("var ED = new Array();\n");
            int dataCount = 0;
            int count = this.map.Count;
            for (int i = 0; i < count; i++) {
                Primitive value = (Primitive)((CIMShape)this.map[i]).Value;
                // Shapes with no primitive, no HitTest capability or a null Value get no entry and
                // are not counted.
                if (((value == null) || ((value.Caps & PCaps.HitTest) == 0)) || (value.Value == null)) {
                    continue;
                }
                dataCount++;
                ChartDataEventArgs args = this.chartCore.GetChartInfoFromPrimitive(value);
                // The key is the layer ID plus an optional suffix, then _row_column. For layer L1,
                // row 2, column 3 on a plain chart, the key is "L1_2_3".
                builder.Append("ED[\"");
                builder.Append(value.Layer.LayerID);
                switch (value.Chart) {
                    // Pareto charts draw points and boxes with the same row and column, so "P" or
                    // "B" keeps their keys apart. Any other primitive type gets no suffix.
                    case ChartType.ParetoChart: {
                        if (value is DataPoint) {
                            builder.Append("P");
                            break;
                        }
                        if (value is Box) {
                            builder.Append("B");
                        }
                        break;
                    }
                    case ChartType.GanttChart:
                        // Gantt keys add "-" and the time-entry index from the primitive's tags,
                        // so several entries in one row/column cell stay distinct.
                        builder.Append("-" + value.Tags["TIME_ENTRY_INDEX"].ToString());
                        break;
                }
                builder.Append("_");
                builder.Append(value.Row);
                builder.Append("_");
                builder.Append(value.Column);
                // The value string holds ampersand-separated fields: row, column, data value, row
                // label, column label and layer ID. Only the labels and the layer ID are
                // URL-encoded.
                builder.Append("\"] = \"");
                builder.Append(value.Row);
                builder.Append("&");
                builder.Append(value.Column);
                builder.Append("&");
                Array array = value.Value as Array;
                // Array values are joined with "|". For example, {1, 5, 7} becomes "1|5|7"; a
                // scalar is appended as it is.
                if (array != null) {
                    ArrayList list = new ArrayList(array);
                    int itemCount = list.Count;
                    for (int j = 0; j < itemCount; j++) {
                        builder.Append(list[j]);
                        if (j != (itemCount - 1)) {
                            builder.Append("|");
                        }
                    }
                }
                else {
                    builder.Append(value.Value);
                }
                builder.Append("&");
                builder.Append(HttpUtility.UrlEncode(args.RowLabel));
                builder.Append("&");
                builder.Append(HttpUtility.UrlEncode(args.ColumnLabel));
                builder.Append("&");
                builder.Append(HttpUtility.UrlEncode(value.Layer.LayerID));
                builder.Append("\";\n");
            }
            // Offset 19 lies just after "var ED = new Array(", so three entries give "var ED = new
            // Array(3);". The insert has to wait until the loop has counted the entries.
            builder.Insert(0x13, dataCount);
            return builder.ToString();
        }

        /// <summary>
        /// Starts from the tooltip appearance's format string and lets a chart-type helper fill in
        /// type-specific labels. Keywords are then replaced against the chart environment.
        /// </summary>
        private string GetChartSpecificTooltipFormat(ChartType chart, Primitive prim) {
            string str;
            str = this.tooltipAppearance.FormatString;
            // In a composite chart each primitive belongs to a layer of its own type, so that type
            // picks the helper.
            if (chart == ChartType.Composite) {
                chart = prim.Chart;
            }
            // Probability and scatter charts share the scatter helper. Chart types not listed keep
            // the plain format string.
            switch (chart) {
                case ChartType.PieChart:
                case ChartType.PieChart3D:
                case ChartType.DoughnutChart3D:
                    str = TooltipLayer.DoMultiValueLabellingForPieChartsToolTips(this.chartCore, str, prim);
                    break;
                case ChartType.ProbabilityChart:
                    str = this.DrawScatterSpecificToolTips(str, prim);
                    break;
                case ChartType.AreaChart:
                case ChartType.SplineAreaChart:
                    str = this.DrawAreaSpecificToolTips(str, prim);
                    break;
                case ChartType.BubbleChart:
                    str = this.DrawBubbleSpecificToolTips(str, prim);
                    break;
                case ChartType.HeatMapChart:
                    str = this.DrawHeatMapSpecificToolTips(str, prim);
                    break;
                case ChartType.ScatterChart:
                    str = this.DrawScatterSpecificToolTips(str, prim);
                    break;
                case ChartType.GanttChart:
                    str = this.DrawGanttSpecificToolTips(str, prim);
                    break;
                case ChartType.FunnelChart:
                case ChartType.FunnelChart3D:
                case ChartType.PyramidChart:
                case ChartType.PyramidChart3D:
                case ChartType.ConeChart3D:
                    str = TooltipLayer.DoMultiValueLabellingForFunnelChartsTooltips(this.chartCore, str, prim);
                    break;
            }
            return LabelFormatter.replaceKeywords(this.chartCore.Environment, str);
        }

        /// <summary>
        /// Builds the client array TD with the same keys as GetLayerEventData, covering shapes
        /// whose primitive has the Tooltip capability and a non-null value. The count is again
        /// inserted at offset 19.
        /// </summary>
        private string GetLayerTooltipData() {
            StringBuilder builder = new StringBuilder("var TD = new Array();\n");
            int tooltipCount = 0;
            int count = this.map.Count;
            for (int i = 0; i < count; i++) {
                Primitive value = (Primitive)((CIMShape)this.map[i]).Value;
                if (((value == null) || ((value.Caps & PCaps.Tooltip) == 0)) || (value.Value == null)) {
                    continue;
                }
                tooltipCount++;
                builder.Append("TD[\"");
                builder.Append(value.Layer.LayerID);
                switch (value.Chart) {
                    case ChartType.ParetoChart: {
                        if (value is DataPoint) {
                            builder.Append("P");
                            break;
                        }
                        if (value is Box) {
                            builder.Append("B");
                        }
                        break;
                    }
                    case ChartType.GanttChart:
                        builder.Append("-" + value.Tags["TIME_ENTRY_INDEX"].ToString());
                        break;
                }
                builder.Append("_");
                builder.Append(value.Row);
                builder.Append("_");
                builder.Append(value.Column);
                builder.Append("\"] = \"");
                // The tooltip text becomes a JavaScript string literal. Backslashes are doubled
                // before quotes are escaped, so the backslashes added for quotes are not doubled
                // again. "\r\n" is replaced before the single "\r" and "\n", so a CRLF pair gives
                // one <BR> rather than two.
                builder.Append(TooltipLayer.GetTooltip(this.ChartCore, this, value, this.Tooltips.FormatString).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r\n", "<BR>").Replace("\r", "<BR>").Replace("\n", "<BR>"));
                builder.Append("\";\n");
            }
            builder.Insert(0x13, tooltipCount);
            return builder.ToString();
        }

        [LocalizedDescription("Web_SR_64"), LocalizedCategory("Web_SR_1")]
        public string ImagePipePageName {
            get {
                return this.imagePipePageName;
            }
            set {
                this.imagePipePageName = value;
            }
        }

        /// <summary>
        /// The page name is persisted only when it differs from the default "ImagePipe.aspx".
        /// </summary>
        protected bool ShouldSerializeImagePipePageName() {
            return this.imagePipePageName != "ImagePipe.aspx";
        }

        /// <summary>
        /// Restores the default "ImagePipe.aspx".
        /// </summary>
        public void ResetImagePipePageName() {
            this.imagePipePageName = "ImagePipe.aspx";
        }

        /// <summary>
        /// Compares the same field and default as ShouldSerializeImagePipePageName, so both give
        /// the same answer.
        /// </summary>
        protected bool ShouldSerializeImagePipeName() {
            return this.imagePipePageName != "ImagePipe.aspx";
        }

        [DefaultValue(typeof(Unit), "400px")]
        public override Unit Width {
            // An unset width reads back as the default chart width in pixels, never as an empty
            // Unit.
            get {
                if (base.Width.IsEmpty) {
                    return Unit.Pixel(DefaultConstants.D_ChartSize.Width);
                }
                return base.Width;
            }
            set {
                // Non-pixel units are passed to the base control without updating WidthInPix or
                // invalidating the cache.
                if (value.Type != UnitType.Pixel) {
                    base.Width = value;
                }
                else {
                    if (value.IsEmpty) {
                        base.Width = value;
                        return;
                    }
                    // The pixel value is truncated to an int and written back as a whole pixel
                    // unit; 250.7px becomes 250px. The cache is then invalidated so the chart is
                    // laid out at the new size.
                    this.WidthInPix = (int)value.Value;
                    base.Width = Unit.Pixel(WidthInPix);
                    ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
                }
            }
        }

        /// <summary>
        /// Compares the Width property with the default pixel width, so an empty base width, which
        /// reads as the default, is not persisted.
        /// </summary>
        protected bool ShouldSerializeWidth() {
            return this.Width != Unit.Pixel(DefaultConstants.D_ChartSize.Width);
        }

        public void ResetWidth() {
            this.Width = Unit.Pixel(DefaultConstants.D_ChartSize.Width);
        }

        [DefaultValue(typeof(Unit), "300px")]
        public override Unit Height {
            // An unset height reads back as the default chart height in pixels.
            get {
                if (base.Height.IsEmpty) {
                    return Unit.Pixel(DefaultConstants.D_ChartSize.Height);
                }
                return base.Height;
            }
            set {
                // Mirrors the Width setter: other units and empty values go straight to the base
                // control, and pixel values are truncated into HeightInPix before the cache is
                // invalidated.
                if (value.Type != UnitType.Pixel) {
                    base.Height = value;
                    return;
                }
                if (value.IsEmpty) {
                    base.Height = value;
                    return;
                }
                HeightInPix = (int)value.Value;
                base.Height = Unit.Pixel(HeightInPix);
                ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
            }
        }

        protected bool ShouldSerializeHeight() {
            // Compares HeightInPix, which only the pixel branch of the setter updates, converted
            // to a pixel Unit, with the default height.
            return (Unit)this.HeightInPix != Unit.Pixel(DefaultConstants.D_ChartSize.Height);
        }

        public void ResetHeight() {
            this.Height = Unit.Pixel(DefaultConstants.D_ChartSize.Height);
        }

        [LocalizedCategory("Web_SR_1"), Browsable(false), DefaultValue((string)null), LocalizedDescription("Web_SR_5")]
        public System.Collections.Hashtable LabelHash {
            get {
                return this.chartCore.LabelHash;
            }
            set {
                this.chartCore.LabelHash = value;
            }
        }

        [LocalizedDescription("Web_SR_6"), LocalizedCategory("Web_SR_1"), Editor("Infragistics.UltraChart.Design.ChartTypeEditor, Infragistics35.WebUI.UltraChart.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), RefreshProperties(RefreshProperties.All)]
        public ChartType ChartType {
            get {
                return this.chartCore.ChartType;
            }
            set {
                switch (value) {
                    case ChartType.ColumnChart:
                    case ChartType.BarChart:
                    case ChartType.AreaChart:
                    case ChartType.LineChart:
                    case ChartType.PieChart:
                    case ChartType.BubbleChart:
                    case ChartType.ScatterChart:
                    case ChartType.HeatMapChart:
                    case ChartType.BarChart3D:
                    case ChartType.ColumnChart3D:
                    case ChartType.AreaChart3D:
                    case ChartType.LineChart3D:
                    case ChartType.HeatMapChart3D:
                    case ChartType.PieChart3D:
                    case ChartType.CandleChart:
                    case ChartType.StackBarChart:
                    case ChartType.StackColumnChart:
                    case ChartType.Stack3DColumnChart:
                    case ChartType.Stack3DBarChart:
                    case ChartType.RadarChart:
                    case ChartType.DoughnutChart:
                    case ChartType.SplineChart:
                    case ChartType.SplineAreaChart:
                    case ChartType.ColumnLineChart:
                    case ChartType.ScatterLineChart:
                    case ChartType.StepLineChart:
                    case ChartType.StepAreaChart:
                    case ChartType.GanttChart:
                    case ChartType.PolarChart:
                    case ChartType.ParetoChart:
                    case ChartType.StackAreaChart:
                    case ChartType.StackLineChart:
                    case ChartType.StackSplineChart:
                    case ChartType.StackSplineAreaChart:
                    case ChartType.Composite:
                    case ChartType.DoughnutChart3D:
                    case ChartType.CylinderStackColumnChart3D:
                    case ChartType.CylinderStackBarChart3D:
                    case ChartType.CylinderColumnChart3D:
                    case ChartType.CylinderBarChart3D:
                    case ChartType.BoxChart:
                    case ChartType.ProbabilityChart:
                    case ChartType.PointChart3D:
                    case ChartType.BubbleChart3D:
                    case ChartType.FunnelChart:
                    case ChartType.FunnelChart3D:
                    case ChartType.PyramidChart:
                    case ChartType.PyramidChart3D:
                    case ChartType.ConeChart3D:
                    case ChartType.SplineChart3D:
                    case ChartType.SplineAreaChart3D:
                    case ChartType.HistogramChart:
                    case ChartType.TreeMapChart: {
                        // The type is stored both here and in the chart core. The chart layer is
                        // fetched only after the core has the new type, so it matches that type.
                        this.chartType = value;
                        this.chartCore.ChartType = value;
                        this.chartLayer = this.chartCore.GetChartLayer();
                        this.InitializeChartTypeAppearance(value);
                        ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
                        // The stack transform is reset to identity first, so that scales set for
                        // an earlier 3D stack type do not build up. Stack3DBarChart then shrinks Y
                        // to a quarter, and Stack3DColumnChart shrinks X to a quarter.
                        this.stackXform.unit();
                        if (value == ChartType.Stack3DBarChart) {
                            this.stackXform.scale(1f, 0.25f, 1f);
                        }
                        if (value == ChartType.Stack3DColumnChart) {
                            this.stackXform.scale(0.25f, 1f, 1f);
                        }
                        // bn is called only when it is set. OnUpdated runs last, after all the
                        // state above has changed.
                        if (this.bn != null) {
                            this.bn(this, new EventArgs());
                        }
                        this.OnUpdated();
                        return;
                    }
                }
                throw new ArgumentException("Your values should only be from the enum from ChartType");
            }
        }

        /// <summary>
        /// ColumnChart is the default, so only other types are persisted.
        /// </summary>
        protected bool ShouldSerializeChartType() {
            return !(this.ChartType == ChartType.ColumnChart);
        }

        public void ResetChartType() {
            this.ChartType = ChartType.ColumnChart;
        }

        [LocalizedDescription("ColumnLineChart"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedCategory("Web_SR_1"), PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter))]
        public ColumnLineChartAppearance ColumnLineChart {
            get {
                // Slot 23 of the chart-type appearance array holds the column-line appearance.
                return (ColumnLineChartAppearance)this.chartTypeAppearance[23];
            }
            set {
                // Null is replaced by a fresh appearance bound to this control, so the getter
                // never returns null after a set, and ResetColumnLineChart works by assigning
                // null.
                if (value == null) {
                    value = new ColumnLineChartAppearance(this);
                }
                this.chartTypeAppearance[23] = value;
                this.chartTypeAppearance[23].SetComponent(this);
                ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
            }
        }

        /// <summary>
        /// Delegates to the appearance itself, which decides whether any of its values differ from
        /// the defaults.
        /// </summary>
        protected bool ShouldSerializeColumnLineChart() {
            return this.ColumnLineChart.ShouldSerialize();
        }

        public void ResetColumnLineChart() {
            this.ColumnLineChart = null;
        }

        [PersistenceMode(PersistenceMode.InnerProperty), TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedCategory("Web_SR_1"), LocalizedDescription("ScatterLineChartAppearance")]
        public ScatterLineAppearance ScatterLineChart {
            get {
                // Slot 24 of the chart-type appearance array holds the scatter-line appearance,
                // and null assignments are replaced by a new default as in ColumnLineChart.
                return (ScatterLineAppearance)this.chartTypeAppearance[24];
            }
            set {
                if (value == null) {
                    value = new ScatterLineAppearance(this);
                }
                this.chartTypeAppearance[24] = value;
                this.chartTypeAppearance[24].SetComponent(this);
                ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
            }
        }

        protected bool ShouldSerializeScatterLineChart() {
            return this.ScatterLineChart.ShouldSerialize();
        }

        public void ResetScatterLineChart() {
            this.ScatterLineChart = null;
        }

        /// <summary>
        /// Returns true only for the six basic 3D types listed. Other 3D types, such as the
        /// stacked, cylinder, doughnut, funnel and spline 3D charts, return false.
        /// </summary>
        private bool Is3D(ChartType typ) {
            switch (typ) {
                case ChartType.BarChart3D:
                case ChartType.ColumnChart3D:
                case ChartType.AreaChart3D:
                case ChartType.LineChart3D:
                case ChartType.HeatMapChart3D:
                case ChartType.PieChart3D:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The chart type argument is not read; the only step is refreshing the component designer.
        /// </summary>
        private void InitializeChartTypeAppearance(ChartType type) {
            this.UpdateComponentDesigner();
        }

        /// <summary>
        /// Hidden from the property grid and from editor completion; reads and writes pass straight
        /// to the base control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override BorderStyle BorderStyle {
            get {
                return base.BorderStyle;
            }
            set {
                base.BorderStyle = value;
            }
        }

        [Editor("Infragistics.UltraChart.Resources.Editor.View3DEditor, Infragistics35.WebUI.UltraChart.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), LocalizedCategory("Web_SR_1"), NotifyParentProperty(true), LocalizedDescription("Web_SR_7")]
        public View3DAppearance Transform3D
        {
            get {
                return this.view3dAppearance;
            }
            // Null can be stored. Only a non-null appearance is bound to this control, and the
            // cache is invalidated in both cases.
            set {
                this.view3dAppearance = value;
                if (value != null) {
                    value.SetComponent(this);
                }
                ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
            }
        }

        protected bool ShouldSerializeTransform3D() {
            return this.view3dAppearance.ShouldSerialize();
        }

        /// <summary>
        /// Resetting builds a new default appearance bound to this control and invalidates the
        /// cache so the view is drawn again.
        /// </summary>
        public void ResetTransform3D() {
            this.view3dAppearance = new View3DAppearance(this);
            ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
        }
    }
}
