// Stands in for Telerik.Web.UI's tree view, list box and file explorer controls. The data layer only
// sets their font and colour, so they are plain web controls here.
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public partial class RadTreeView : WebControl { }
    public partial class RadListBox : WebControl { }
}
