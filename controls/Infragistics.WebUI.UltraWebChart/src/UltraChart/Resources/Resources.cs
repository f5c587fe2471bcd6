// Missing chart contracts of Infragistics.UltraChart.Resources: the component interface the
// appearances and renderers talk to, the label renderer interface the pages implement, and the
// appearance kinds and cache levels they name.
using System.Collections;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Resources
{
    /// <summary>Kinds of appearance a chart component hands out.</summary>
    public enum ChartAppearanceTypes
    {
        AxisX, AxisY, AxisX2, AxisY2, AxisZ, Legend, Tooltips, ColorModel, Data, Border, TitleTop, Section508, ChartType
    }

    /// <summary>What a change invalidates.</summary>
    public enum CacheLevel { None = 0, LayerLevelCache = 1, DataLevelCache = 2 }

    /// <summary>The chart control as seen by its appearances, layers and renderers.</summary>
    public interface IChartComponent
    {
        object GetChartAppearance(ChartAppearanceTypes type);
        void Invalidate(CacheLevel level);
        RenderingType RenderingType { get; }
    }

    /// <summary>Renders a label from its context (DATA_ROW, DATA_COLUMN, DATA_VALUE, ITEM_LABEL ...).</summary>
    public interface IRenderLabel
    {
        string ToString(Hashtable context);
    }
}
