// Stands in for Telerik.Web.UI's file explorer and window controls. Nothing calls into them beyond
// the data layer's font and colour, so they are plain web controls here.
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadFileExplorer : WebControl { }
    public class RadWindow : WebControl { }
}
