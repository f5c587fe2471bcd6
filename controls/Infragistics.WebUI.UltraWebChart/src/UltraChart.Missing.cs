// The members of UltraChart that the first commit's pieces use but do not declare: its fields and
// constructor, the appearance properties the pages set (axes, legend, tooltips, colour model, data,
// border, titles, chart-type appearances), the data click event raised through an ordinary post
// back from the image map, and the interface members of IChartComponent and the shared control
// interfaces.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Infragistics.UltraChart.Core;
using Infragistics.UltraChart.Core.Graphics3D;
using Infragistics.UltraChart.Core.Layers;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Render;
using Infragistics.UltraChart.Render.ActiveImage;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Render;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Support;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebChart
{
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("UltraWebChart")]
    [ToolboxData("<{0}:UltraChart runat=server></{0}:UltraChart>")]
    [ParseChildren(true), PersistChildren(false)]
    public partial class UltraChart
    {
        /// <summary>
        /// Set by the constructor's license check and exposed only through the explicit interface
        /// member.
        /// </summary>
        private UltraLicense license;
        private ChartCore chartCore;
        /// <summary>
        /// Read from the chart core once the core exists, and passed with each clicked item built
        /// on post back.
        /// </summary>
        private ElneRex chartLayer;
        /// <summary>
        /// The type used until another one is set; GetChartAppearance returns this type's slot for
        /// ChartType.
        /// </summary>
        private ChartType chartType = ChartType.ColumnChart;
        /// <summary>
        /// Indexed by the ChartType value, with a length of TreeMapChart's value plus one, so
        /// (int)chartType picks the appearance of the current type.
        /// </summary>
        private readonly ChartTypeAppearance[] chartTypeAppearance = new ChartTypeAppearance[(int)ChartType.TreeMapChart + 1];
        private View3DAppearance view3dAppearance;
        private readonly Transform3D stackXform = new Transform3D();
        private DataAppearance dataAppearance;
        private AxisAppearances axisAppearances;
        private LegendAppearance legendAppearance;
        private TooltipsAppearance tooltipAppearance;
        private ColorAppearance colorAppearance;
        private BorderAppearance borderAppearance;
        private TitleAppearance titleTop;
        /// <summary>
        /// These need no reference to the chart, so they are created with the fields instead of in
        /// the constructor.
        /// </summary>
        private WebEventAppearance webEventAppearance = new WebEventAppearance();
        private WebDeploymentScenario deploymentScenario;
        private Section508WebAppearance section508 = new Section508WebAppearance();
        private bool _Section508Compliant;
        /// <summary>
        /// The image and PDF renderers receive the smoothing and text settings in RenderControl.
        /// </summary>
        private readonly ImageRender renderCS = new ImageRender();
        private readonly PdfRender renderPDF = new PdfRender();
        private ActiveImageRender renderAI;
        /// <summary>
        /// The map's href and title providers are set in the constructor.
        /// </summary>
        private readonly CIMMap map = new CIMMap();
        private readonly SvgContainer svgContainer = new SvgContainer();
        private readonly FlashContainer flashContainer = new FlashContainer();
        private string imagePipePageName = "ImagePipe.aspx";
        private string scriptURLpath = "";
        private string _ScrollBarImagesPrefix;
        private string imgurl = "";
        private string mChartImagesPath = "~/ig_res/chart";
        /// <summary>
        /// Defaults are no scroll bar, JavaScript on and no cross hair.
        /// </summary>
        private bool mEnableScrollBar, javaScriptEnabled = true, enableCrossHair;
        private Color crossHairColor = Color.Red;
        /// <summary>
        /// Holds the handlers of ChartTypeChanged.
        /// </summary>
        private EventHandler bn;
        /// <summary>
        /// The pixel size SaveTo uses when no size is given: 400 by 300.
        /// </summary>
        private int WidthInPix = 400, HeightInPix = 300;
        private int _RenderCount;
        /// <summary>
        /// Copied to the renderers at each render, so a value set at any time before rendering
        /// takes effect.
        /// </summary>
        private System.Drawing.Drawing2D.SmoothingMode _SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        private System.Drawing.Text.TextRenderingHint _TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

        /// <summary>
        /// Every appearance is built here, so the appearance properties never return null.
        /// </summary>
        public UltraChart()
        {
            license = LicenseManager.Validate(typeof(UltraChart), this) as UltraLicense;
            // The core is made first because the active-image renderer takes it, and the chart
            // layer is read from it at the end.
            chartCore = new ChartCore(this);
            renderAI = new ActiveImageRender(this, chartCore);
            // Each appearance receives the chart it belongs to.
            dataAppearance = new DataAppearance(this);
            axisAppearances = new AxisAppearances(this);
            legendAppearance = new LegendAppearance(this);
            tooltipAppearance = new TooltipsAppearance(this);
            colorAppearance = new ColorAppearance(this);
            borderAppearance = new BorderAppearance(this);
            titleTop = new TitleAppearance(this);
            view3dAppearance = new View3DAppearance(this);
            deploymentScenario = new WebDeploymentScenario(this);
            chartTypeAppearance[(int)ChartType.ColumnChart] = new ColumnChartAppearance(this);
            // Stacked and 3D variants get their own instances of the same appearance type, so
            // their settings stay apart from the plain type's.
            chartTypeAppearance[(int)ChartType.StackColumnChart] = new ColumnChartAppearance(this);
            chartTypeAppearance[(int)ChartType.BarChart] = new BarChartAppearance(this);
            chartTypeAppearance[(int)ChartType.StackBarChart] = new BarChartAppearance(this);
            chartTypeAppearance[(int)ChartType.LineChart] = new LineChartAppearance(this);
            chartTypeAppearance[(int)ChartType.AreaChart] = new AreaChartAppearance(this);
            chartTypeAppearance[(int)ChartType.PieChart] = new PieChartAppearance(this);
            chartTypeAppearance[(int)ChartType.PieChart3D] = new PieChartAppearance(this);
            chartTypeAppearance[(int)ChartType.DoughnutChart] = new DoughnutChartAppearance(this);
            chartTypeAppearance[(int)ChartType.DoughnutChart3D] = new DoughnutChartAppearance(this);
            chartTypeAppearance[(int)ChartType.ColumnLineChart] = new ColumnLineChartAppearance(this);
            chartTypeAppearance[(int)ChartType.ScatterLineChart] = new ScatterLineAppearance(this);
            chartTypeAppearance[(int)ChartType.Composite] = new CompositeChartAppearance(this);
            chartTypeAppearance[(int)ChartType.BoxChart] = new BoxChartAppearance(this);
            chartTypeAppearance[(int)ChartType.ProbabilityChart] = new ProbabilityChartAppearance(this);
            chartTypeAppearance[(int)ChartType.PointChart3D] = new PointChart3DAppearance(this);
            chartTypeAppearance[(int)ChartType.FunnelChart] = new FunnelChartAppearance(this);
            chartTypeAppearance[(int)ChartType.FunnelChart3D] = new Funnel3DAppearance(this);
            chartTypeAppearance[(int)ChartType.PyramidChart] = new PyramidChartAppearance(this);
            chartTypeAppearance[(int)ChartType.PyramidChart3D] = new Pyramid3DAppearance(this);
            chartTypeAppearance[(int)ChartType.ConeChart3D] = new Cone3DAppearance(this);
            chartTypeAppearance[(int)ChartType.SplineChart3D] = new SplineChart3DAppearance(this);
            chartTypeAppearance[(int)ChartType.SplineAreaChart3D] = new SplineAreaChart3DAppearance(this);
            chartTypeAppearance[(int)ChartType.TreeMapChart] = new TreeMapChartAppearance(this);
            chartTypeAppearance[(int)ChartType.HistogramChart] = new HistogramChartAppearance(this);
            // Every slot not given a specific appearance gets a plain ChartTypeAppearance, so no
            // slot of the array stays null.
            for (int i = 0; i < chartTypeAppearance.Length; i++)
                if (chartTypeAppearance[i] == null) chartTypeAppearance[i] = new ChartTypeAppearance(this);
            chartLayer = chartCore.GetChartLayer();
            // From here on, each image-map area takes its href and title from AreaHref and
            // AreaTitle.
            map.HrefProvider = AreaHref;
            map.TitleProvider = AreaTitle;
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>
        /// Gives callers the same core that the renderers and appearances were built with.
        /// </summary>
        [Browsable(false)]
        public ChartCore ChartCore { get { return chartCore; } }

        #region Appearances
        /// <summary>
        /// The appearance properties are get-only: markup and the designer fill the existing
        /// objects as inner content instead of replacing them.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataAppearance Data { get { return dataAppearance; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisAppearances Axis { get { return axisAppearances; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LegendAppearance Legend { get { return legendAppearance; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TooltipsAppearance Tooltips { get { return tooltipAppearance; } }

        /// <summary>
        /// The same object as Tooltips, hidden from the property browser.
        /// </summary>
        [Browsable(false)]
        public TooltipsAppearance TooltipAppearance { get { return tooltipAppearance; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColorAppearance ColorModel { get { return colorAppearance; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BorderAppearance Border { get { return borderAppearance; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TitleAppearance TitleTop { get { return titleTop; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WebDeploymentScenario DeploymentScenario { get { return deploymentScenario; } }

        /// <summary>
        /// Hidden from the property browser; GetClientSideEvents returns this same object.
        /// </summary>
        [Browsable(false)]
        public WebEventAppearance WebEventAppearance { get { return webEventAppearance; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Section508WebAppearance Section508 { get { return section508; } }

        /// <summary>
        /// Kept in a plain field, not in view state.
        /// </summary>
        [DefaultValue(false)]
        public bool Section508Compliant { get { return _Section508Compliant; } set { _Section508Compliant = value; } }

        /// <summary>
        /// The casts hold because the constructor put this appearance type into the slot.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColumnChartAppearance ColumnChart { get { return (ColumnChartAppearance)chartTypeAppearance[(int)ChartType.ColumnChart]; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BarChartAppearance BarChart { get { return (BarChartAppearance)chartTypeAppearance[(int)ChartType.BarChart]; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LineChartAppearance LineChart { get { return (LineChartAppearance)chartTypeAppearance[(int)ChartType.LineChart]; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AreaChartAppearance AreaChart { get { return (AreaChartAppearance)chartTypeAppearance[(int)ChartType.AreaChart]; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PieChartAppearance PieChart { get { return (PieChartAppearance)chartTypeAppearance[(int)ChartType.PieChart]; } }

        /// <summary>
        /// A separate instance from PieChart's, so the two keep their own settings.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PieChartAppearance PieChart3D { get { return (PieChartAppearance)chartTypeAppearance[(int)ChartType.PieChart3D]; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DoughnutChartAppearance DoughnutChart { get { return (DoughnutChartAppearance)chartTypeAppearance[(int)ChartType.DoughnutChart]; } }
        #endregion

        /// <summary>
        /// The cross-hair settings are kept in plain fields, not in view state.
        /// </summary>
        [DefaultValue(false)]
        public bool EnableCrossHair { get { return enableCrossHair; } set { enableCrossHair = value; } }

        public Color CrossHairColor { get { return crossHairColor; } set { crossHairColor = value; } }

        [DefaultValue("~/ig_res/chart")]
        public string ChartImagesPath { get { return mChartImagesPath; } set { mChartImagesPath = value; } }

        /// <summary>Raised on post back when a data item of the chart image was clicked.</summary>
        public event ChartDataClickedEventHandler ChartDataClicked
        {
            // Handlers are held in OnDataClicked; attaching one is what makes AreaHref give the
            // image-map areas a post back link, so a chart with no handler renders areas without
            // links.
            add { OnDataClicked += value; }
            remove { OnDataClicked -= value; }
        }

        /// <summary>Raised on post back when a data item was double clicked (not produced by a plain image map).</summary>
        public event ChartDataClickedEventHandler ChartDataDoubleClicked
        {
            add { OnDataDoubleClicked += value; }
            remove { OnDataDoubleClicked -= value; }
        }

        /// <summary>
        /// The delegates behind the two public events; a null value means no handler is attached.
        /// </summary>
        private ChartDataClickedEventHandler OnDataClicked, OnDataDoubleClicked;

        /// <summary>The data click handlers, as the image-map decision reads them.</summary>
        private ChartDataClickedEventHandler br { get { return OnDataClicked; } }

        /// <summary>Raised when the chart type changes.</summary>
        public event EventHandler ChartTypeChanged { add { bn += value; } remove { bn -= value; } }

        /// <summary>Saves the chart as an image of its current size.</summary>
        public void SaveTo(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat format)
        {
            // The image is drawn at the stored pixel size and at 96 dots per inch each way.
            SaveTo(stream, format, new Size(WidthInPix, HeightInPix), new SizeF(96, 96));
        }

        /// <summary>Hands the smoothing and text settings to the renderers before the chart renders.</summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            // Both renderers get the same settings each time, before the base renders.
            renderCS.SmoothingMode = renderPDF.SmoothingMode = _SmoothingMode;
            renderCS.TextRenderingHint = renderPDF.TextRenderingHint = _TextRenderingHint;
            base.RenderControl(writer);
        }

        /// <summary>
        /// Marks the core dirty; Invalidate ignores the level it is given.
        /// </summary>
        private void InvalidateLayers() { ((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache); }

        /// <summary>
        /// Sets the same flag directly, with the same effect as Invalidate.
        /// </summary>
        private void OnUpdated() { chartCore.Dirty = true; }

        private void UpdateComponentDesigner() { }

        #region IChartComponent
        object IChartComponent.GetChartAppearance(ChartAppearanceTypes type)
        {
            // Each appearance kind returns its object; ChartType returns the slot of the current
            // chart type, and any other kind returns null.
            switch (type)
            {
                case ChartAppearanceTypes.AxisX: return axisAppearances.X;
                case ChartAppearanceTypes.AxisY: return axisAppearances.Y;
                case ChartAppearanceTypes.AxisX2: return axisAppearances.X2;
                case ChartAppearanceTypes.AxisY2: return axisAppearances.Y2;
                case ChartAppearanceTypes.AxisZ: return axisAppearances.Z;
                case ChartAppearanceTypes.Legend: return legendAppearance;
                case ChartAppearanceTypes.Tooltips: return tooltipAppearance;
                case ChartAppearanceTypes.ColorModel: return colorAppearance;
                case ChartAppearanceTypes.Data: return dataAppearance;
                case ChartAppearanceTypes.Border: return borderAppearance;
                case ChartAppearanceTypes.TitleTop: return titleTop;
                case ChartAppearanceTypes.Section508: return section508;
                case ChartAppearanceTypes.ChartType: return chartTypeAppearance[(int)chartType];
            }
            return null;
        }

        void IChartComponent.Invalidate(CacheLevel level)
        {
            // Every level has the same effect: the core is marked dirty.
            if (chartCore != null) chartCore.Dirty = true;
        }
        #endregion

        #region Post back of data clicks
        /// <summary>The href of an image-map area: a post back naming the clicked item as "row_column".</summary>
        private string AreaHref(CIMShape shape)
        {
            // Without a page or a click handler, the area gets no href and so is not a link.
            if (Page == null || OnDataClicked == null) return null;
            // Row 2, column 3 gives the argument "2_3"; the true flag registers the post back for
            // event validation.
            return Page.ClientScript.GetPostBackClientHyperlink(this, shape.row + "_" + shape.column, true);
        }

        private string AreaTitle(CIMShape shape)
        {
            Primitive p = shape.Value as Primitive;
            // Only areas whose value is a Primitive get a title, and none get one while tooltips
            // are set to NoTooltip; the text comes from TooltipLayer with the format string.
            if (p == null || tooltipAppearance.Format == TooltipFormat.NoTooltip) return null;
            return TooltipLayer.GetTooltip(chartCore, this, p, tooltipAppearance.FormatString);
        }

        /// <summary>Raises ChartDataClicked for the data item named by the post back argument ("row_column").</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            // An empty or null argument is ignored.
            if (string.IsNullOrEmpty(eventArgument)) return;
            string[] parts = eventArgument.Split('_');
            int row, column;
            // "2_3" gives row 2 and column 3; an argument that does not start with two integers
            // joined by an underscore is ignored, and parts after the second are not read.
            if (parts.Length < 2 || !int.TryParse(parts[0], out row) || !int.TryParse(parts[1], out column)) return;
            Infragistics.UltraChart.Data.IChartData data = chartCore.GetCurrentDataRef();
            // int.TryParse accepts a sign, so "-1_3" parses and is then dropped here, as is a
            // column equal to the column count; no error is raised.
            if (row < 0 || row >= data.GetRowCount() || column < 0 || column >= data.GetColumnCount()) return;
            // The box has an empty rectangle; it only carries the row, column, value, layer and
            // chart type so that the core can describe the clicked item.
            Box item = new Box(Rectangle.Empty);
            item.SetData(row, column, data.GetValue(row, column), chartLayer, chartType);
            // With no handler attached, nothing is raised.
            if (OnDataClicked != null) OnDataClicked(this, chartCore.GetChartInfoFromPrimitive(item));
        }

        protected override void LoadViewState(object savedState)
        {
            Pair p = savedState as Pair;
            // A pair is split as SaveViewState built it; any other state goes to the base whole.
            base.LoadViewState(p != null ? p.First : savedState);
            // The data table is kept so a click can be resolved to its labels on post back.
            if (p != null && p.Second is Infragistics.UltraChart.Data.UltraChartWebControl.ChartDataTable)
                dataAppearance.SetTable((Infragistics.UltraChart.Data.UltraChartWebControl.ChartDataTable)p.Second);
        }

        protected override object SaveViewState()
        {
            // A pair is always returned, so the data table is saved even when the base has nothing
            // to save.
            return new Pair(base.SaveViewState(), dataAppearance.GetTable());
        }
        #endregion

        #region Shared control interfaces
        /// <summary>
        /// The client-side events come from the web event appearance.
        /// </summary>
        public object GetClientSideEvents() { return webEventAppearance; }

        /// <summary>
        /// The client name is the control's rendered ClientID.
        /// </summary>
        public string GetClientSideControlName() { return ClientID; }

        public string GetDesignTimeHtml()
        {
            // Width and height are written as their Unit text, so a width of 400px gives
            // width:400px, and the ID is shown inside a gray-bordered box.
            return "<div style=\"width:" + Width + ";height:" + Height + ";border:1px solid gray\">UltraChart: " + ID + "</div>";
        }

        [Browsable(false)]
        public XmlDocument FilterDocument
        {
            get
            {
                // A new document is built on each read; it lists the names of the properties the
                // filter covers.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<Properties><Property Name=\"ChartType\"/><Property Name=\"Axis\"/><Property Name=\"Legend\"/><Property Name=\"ColorModel\"/><Property Name=\"Tooltips\"/><Property Name=\"Border\"/><Property Name=\"TitleTop\"/></Properties>");
                return doc;
            }
        }
        #endregion
    }
}
