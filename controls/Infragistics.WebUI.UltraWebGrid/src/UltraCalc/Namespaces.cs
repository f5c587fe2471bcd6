// Namespaces that the grid's code and the pages import (using directives) but whose members this build does not need;
// each holds one internal marker type so that the namespace exists.
namespace Infragistics.WebUI.UltraWebGrid.UltraCalc { internal static class NamespaceMarker { } }
namespace Infragistics.WebUI.UltraWebGrid.Summaries { internal static class NamespaceMarker { } }
namespace Infragistics.WebUI.UltraWebGrid.Design { internal static class NamespaceMarker { } }
namespace Infragistics.WebUI.UltraWebGrid.DocumentExport { internal static class NamespaceMarker { } }
namespace Infragistics.Versioning { internal static class UltraWebGridNamespaceMarker { } }
namespace Infragistics.WebUI.Framework { internal static class UltraWebGridNamespaceMarker { } }
namespace Infragistics.WebUI.Resource { internal static class UltraWebGridNamespaceMarker { } }
namespace Infragistics.WebUI.Util.Xml { internal static class UltraWebGridNamespaceMarker { } }
