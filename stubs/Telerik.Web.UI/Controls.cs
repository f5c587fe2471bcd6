// Stands in for Telerik.Web.UI's tree view, list box and file explorer controls: plain web controls; the tree
// view and list box get their nodes and items in TreeView.cs and Lists.cs.
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public partial class RadTreeView : WebControl { }
    public partial class RadListBox : WebControl { }
}
