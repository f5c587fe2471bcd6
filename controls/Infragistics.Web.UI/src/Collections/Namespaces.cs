// Namespaces the library's files and the pages import. Each holds a small internal marker type so that the
// namespace exists in the compiled assembly (an empty namespace declaration leaves no trace in metadata).
namespace Infragistics.Collections { }
namespace Infragistics.Documents.Report.Graphics { }
namespace Infragistics.Documents.Report.Graphics.WebDrawing { }
namespace Infragistics.Documents.Report.Text { }
namespace Infragistics.JavaScript { }
namespace Infragistics.JavaScript.Framework { }
namespace Infragistics.Security { }
namespace Infragistics.Web { internal static class NamespaceMarker { } }
namespace Infragistics.Web.ClientUI.Framework { internal static class NamespaceMarker { } }
namespace Infragistics.Web.ClientUI.NavigationControls.DataObjectsModel { internal static class NamespaceMarker { } }
namespace Infragistics.Web.Internal { internal static class NamespaceMarker { } }
namespace Infragistics.Web.Resources { internal static class NamespaceMarker { } }
namespace Infragistics.Web.Resources.ListControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.Shared { internal static class NamespaceMarker { } }
namespace Infragistics.Web.Shared.Framework.Util { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Base { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.ButtonControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.DataAccess { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.DataControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.DataPresenterControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.DataSource { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.DataSourceControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Design { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.EditorControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.EditorControls.Resolution { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Editors { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.AppStyling { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Attributes { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Classes { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Collections { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.ComponentModel { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Data { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Data.Localization { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.DataAccess { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Design { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Filter { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Filtering { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.IGFramework { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.JQuery { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Layout { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.PerAppFramework { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Persistence { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Providers { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Rendering { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Resolution { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Serialization.JSON { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.UI.Extenders { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Util { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Validation { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.XMLDOMBuild { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.IGFrameworkLibrary { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.JQControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Layout { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.LayoutControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.LayoutControls.ComponentModel { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.ListControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.MiscControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.NavigationControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.NavigationControls.Design { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.NavigationControls.Framework { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.ProviderControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Resources { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Shared { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.ShellControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.TabControls { internal static class NamespaceMarker { } }
namespace Infragistics.Web.Util { internal static class NamespaceMarker { } }
namespace Infragistics.Web.UI.Framework.Licensing { internal static class NamespaceMarker { } }
