using System;

using System.Web.UI;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Event arguments for the <see cref="Infragistics.Web.UI.LayoutControls.WebSplitter.ExpandAreaCollapsed"/> event.
	/// </summary>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebSplitter.ExpandAreaCollapsed"/>.
	public class SplitterPaneCollapsedEventArgs : EventArgs
	{
		private SplitterPane _pane;
		/// <summary>
		/// Internal, so only this assembly creates these arguments. The pane reference is kept as
		/// given and is not copied.
		/// </summary>
		internal SplitterPaneCollapsedEventArgs(SplitterPane pane)
		{
			_pane = pane;
		}

		/// <summary>
		/// Gets a reference to the <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane"/> being collapsed.
		/// </summary>
		/// <value>The pane.</value>
		public SplitterPane Pane
		{
			get { return _pane; }
		}
	}
}
