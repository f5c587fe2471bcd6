/*
 * Abstract base for layout controls; subclasses can override the CreateLayoutPane factory to
 * supply a specialised pane.
 */
using System.Web.UI;
using System.Web.UI.Design;

using Infragistics.Web;
using Infragistics.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.LayoutControls
{
	#region LayoutControl

	public abstract class LayoutControl : ControlMain
	{
		#region methods

		#region protected virtual
		protected internal virtual LayoutPane CreateLayoutPane()
		{
			return new LayoutPane();
		}
		#endregion protected virtual
		#endregion methods
	}
	#endregion LayoutControl
}
