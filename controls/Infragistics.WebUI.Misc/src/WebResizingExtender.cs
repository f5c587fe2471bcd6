// WebResizingExtender: lets the user resize the control named by TargetControlID. Resizing is done by
// client script, which is not part of the site, so it keeps its settings and renders nothing.
using System.Web.UI;

namespace Infragistics.WebUI
{
    public class WebResizingExtender : Control
    {
        public string TargetControlID { get; set; }
        public string OnClientResize { get; set; }
        public string OnClientResizing { get; set; }
        public string HandleClass { get; set; }

        protected override void Render(HtmlTextWriter writer) { }
    }
}
