// Stands in for Telerik.Web.UI's tree view and file explorer controls (the list box is in RadListBox.cs). The data layer only
// sets their font and colour, so they are plain web controls here.
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadTreeView : WebControl { }
    public class RadFileExplorer : WebControl { }
}
