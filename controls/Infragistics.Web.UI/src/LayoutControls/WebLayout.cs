// Missing layout-control type written from its callers: the problem page's designer declares a layout
// container that its code never touches, so it is a plain container control.
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.LayoutControls
{
	public class WebLayout : WebControl
	{
	}
}
