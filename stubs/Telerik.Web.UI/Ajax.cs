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
    public enum ToolTipPosition { TopLeft, TopCenter, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public class RadToolTip : Panel
    {
        public string TargetControlID { get; set; } = "";
        public ToolTipPosition Position { get; set; } = ToolTipPosition.BottomCenter;
        public string Text { get; set; } = "";

        // The tip shows as the title of its target: the text is rendered there by the browser.
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            var target = NamingContainer == null ? null : NamingContainer.FindControl(TargetControlID) as WebControl;
            if (target != null) target.ToolTip = Text;
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer) { }
    }

    [System.Flags]
    public enum EditModes { Design = 1, Html = 2, Preview = 4, All = 7 }
    public enum EditorToolbarMode { Default, Floating, PageTop, ShowOnFocus, RibbonBar, RibbonBarFloating, RibbonBarPageTop, RibbonBarShowOnFocus }
}
