/*
 * Holds three script resource names for the explorer bar: a short file name, a namespace-qualified
 * name, and that qualified name with a release suffix.
 */
using System.Web.UI;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>This is a default class.</summary>
    public class ExplorerBarAssemblyRef
    {
        internal const string ExplorerBar              = "igExplorerBar.js";
        internal const string ExplorerBarFolder        = "Infragistics.Web.UI.NavigationControls.WebExplorerBar.js";
        internal const string ExplorerBarFolder_release = "Infragistics.Web.UI.NavigationControls.WebExplorerBar.js_obf";
    }
}
