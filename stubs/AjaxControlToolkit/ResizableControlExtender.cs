// Stands in for the AJAX control toolkit's ResizableControlExtender (the asset search's grid
// resizer). Its client script is not part of the site, so it keeps its settings and renders nothing.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ResizableControlExtender : Control
    {
        public string TargetControlID { get; set; }
        public string OnClientResize { get; set; }
        public string OnClientResizing { get; set; }

        protected override void Render(HtmlTextWriter writer) { }
    }
}
