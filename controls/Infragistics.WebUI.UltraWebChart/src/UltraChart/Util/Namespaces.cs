// Namespaces that the chart's files import (using directives) but whose members this build does not
// otherwise need; declaring them lets those directives stand unchanged.
namespace Infragistics.UltraChart.Util { }
namespace Infragistics.UltraChart.Util.ChartTransform { }
namespace Infragistics.UltraChart.Util.Data { }
namespace Infragistics.UltraChart.Core.C2D { }
namespace Infragistics.UltraChart.Core.C3D { }
namespace Infragistics.UltraChart.Core.Style { }
namespace Infragistics.UltraChart.Core.ChartArt { }
namespace Infragistics.UltraChart.Core.Calculations { }
namespace Infragistics.UltraChart.Expressions { }
namespace Infragistics.UltraChart.Resources.Serialization { }
namespace Infragistics.WebUI.UltraWebChart.Resources { }
namespace Infragistics.WebUI.UltraWebChart.Util { }
