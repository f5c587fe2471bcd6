// Stands in for Telerik.Web.UI's AJAX panels, loading panel, window manager, tool tip, colour picker and
// the editor's mode enums.
// The pages declare them and the colour picker's chosen colour is read and set; the others are plain
// web controls here, and their content posts back through ASP.NET.
using System.Drawing;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadAjaxPanel : Panel { }
    public class RadAjaxLoadingPanel : Panel { }
    public class RadWindowManager : WebControl { }


    [System.Flags]
    public enum EditModes { Design = 1, Html = 2, Preview = 4, All = 7 }
    public enum EditorToolbarMode { Default, Floating, PageTop, ShowOnFocus, RibbonBar, RibbonBarFloating, RibbonBarPageTop, RibbonBarShowOnFocus }
}
