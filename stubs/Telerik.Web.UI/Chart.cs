// Stands in for Telerik.Web.UI's chart types that the report page's chart handlers name.
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class ChartSeries
    {
        public string Name { get; set; } = "";
    }

    /// <summary>The chart type the report page's chart handlers cast their sender to.</summary>
    public class RadChart : WebControl
    {
        public List<ChartSeries> Series { get; } = new List<ChartSeries>();
        public object DataSource { get; set; }
    }
}

// Namespaces the callers import; nothing in them is called.
namespace Telerik.Web.UI.Upload { internal class Placeholder { } }
namespace Telerik.Web.UI.Editor.Commanding { internal class Placeholder { } }
namespace Telerik.Examples.Common.Data { internal class Placeholder { } }
