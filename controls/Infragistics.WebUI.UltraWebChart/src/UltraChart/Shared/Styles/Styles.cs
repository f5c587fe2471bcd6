// Missing enums and small style types of the chart (Infragistics.UltraChart.Shared.Styles and
// neighbouring namespaces), written from their callers in part 048 and the statistics pages.
namespace Infragistics.UltraChart.Shared.Styles
{
    /// <summary>Kind of chart; the value is also the index of the chart type's appearance.</summary>
    public enum ChartType
    {
        /// <summary>
        /// Each member has an explicit value, so inserting a member never renumbers the others.
        /// </summary>
        ColumnChart = 0, BarChart = 1, AreaChart = 2, LineChart = 3, PieChart = 4, BubbleChart = 5, ScatterChart = 6,
        HeatMapChart = 7, BarChart3D = 8, ColumnChart3D = 9, AreaChart3D = 10, LineChart3D = 11, HeatMapChart3D = 12,
        PieChart3D = 13, CandleChart = 14, StackBarChart = 15, StackColumnChart = 16, Stack3DColumnChart = 17,
        Stack3DBarChart = 18, RadarChart = 19, DoughnutChart = 20, SplineChart = 21, SplineAreaChart = 22,
        ColumnLineChart = 23, ScatterLineChart = 24, StepLineChart = 25, StepAreaChart = 26, GanttChart = 27,
        PolarChart = 28, ParetoChart = 29, StackAreaChart = 30, StackLineChart = 31, StackSplineChart = 32,
        StackSplineAreaChart = 33, Composite = 34, DoughnutChart3D = 35, CylinderStackColumnChart3D = 36,
        CylinderStackBarChart3D = 37, CylinderColumnChart3D = 38, CylinderBarChart3D = 39, BoxChart = 40,
        ProbabilityChart = 41, PointChart3D = 42, BubbleChart3D = 43, FunnelChart = 44, FunnelChart3D = 45,
        PyramidChart = 46, PyramidChart3D = 47, ConeChart3D = 48, SplineChart3D = 49, SplineAreaChart3D = 50,
        HistogramChart = 51, TreeMapChart = 52,
        // Short names of the same chart types, used as appearance indexes.
        CompositeChart = Composite, Box = BoxChart, Probability = ProbabilityChart, Point3D = PointChart3D,
        /// <summary>
        /// These short names share their values with the full names, so ChartType.Box equals
        /// ChartType.BoxChart. The two cannot both be case labels in one switch, and ToString on
        /// such a value may give either name.
        /// </summary>
        Funnel = FunnelChart, Funnel3D = FunnelChart3D, Pyramid = PyramidChart, Pyramid3D = PyramidChart3D,
        Cone3D = ConeChart3D, AreaSpline3D = SplineAreaChart3D, LineAreaSpline3D = SplineChart3D,
        Histogram = HistogramChart, TreeMap = TreeMapChart
    }

    /// <summary>
    /// ImageRender refuses Flash output by throwing NotSupportedException.
    /// </summary>
    public enum RenderingType { Image = 0, Svg = 1, Flash = 2 }

    public enum ImageDeploymentScenario { FileSystem = 0, Session = 1 }

    public enum ColorModels { LinearRange = 0, PureRandom = 1, CustomLinear = 2, CustomSkin = 3, CustomRandom = 4, Office2007Style = 5 }

    public enum ScrollStyle { None = 0, Horizontal = 1, Vertical = 2 }

    public enum TooltipOverflow { None = 0, ChartArea = 1, ClientArea = 2 }

    /// <summary>The "no tooltip" setting of a chart's tooltip format.</summary>
    public static class TooltipFormat
    {
        /// <summary>
        /// A constant of the TooltipStyle type, equal to TooltipStyle.None.
        /// </summary>
        public const TooltipStyle NoTooltip = TooltipStyle.None;
    }

    public enum TextOrientation { Horizontal = 0, VerticalLeftFacing = 1, VerticalRightFacing = 2, Custom = 3 }

    public enum AxisTickStyle { Smart = 0, DataInterval = 1, Percentage = 2 }

    public enum AxisRangeType { Automatic = 0, Custom = 1 }

    public enum NumericAxisType { Linear = 0, Logarithmic = 1 }

    public enum LogNegativeHandling { Zero = 0, Absolute = 1 }

    public enum RulerGenre { Continuous = 0, Discrete = 1 }

    public enum SupportedImageType { Png = 0, Jpeg = 1, Gif = 2, Bmp = 3, Tiff = 4 }

    public enum LegendLocation { Left = 0, Right = 1, Top = 2, Bottom = 3 }

    public enum LineDrawStyle { Solid = 0, Dash = 1, Dot = 2, DashDot = 3 }

    public enum NullHandling { Zero = 0, DontPlot = 1, InterpolateSimple = 2 }
}

namespace Infragistics.UltraChart.Render.ActiveImage
{
    /// <summary>
    /// JavaScript is 0, so it is the default of ScriptConstants.Language.
    /// </summary>
    public enum ScriptLanguage { JavaScript = 0, VBScript = 1 }
}

namespace Infragistics.UltraChart.Shared.Styles.Gradients
{
    /// <summary>Direction of a gradient fill.</summary>
    public enum GradientStyle { None = 0, Horizontal = 1, Vertical = 2, ForwardDiagonal = 3, BackwardDiagonal = 4 }
}

namespace Infragistics.UltraChart.Resources
{
    /// <summary>When a chart's tooltips show.</summary>
    public enum TooltipDisplay { Never = 0, MouseMove = 1, MouseClick = 2 }
}
