using System;

using System.Web.UI;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Event arguments for the <see cref="Infragistics.Web.UI.LayoutControls.WebSplitter.ExpandAreaExpanded"/> event.
	/// </summary>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebSplitter.ExpandAreaExpanded"/>.
	public class SplitterPaneExpandedEventArgs : EventArgs
	{
		private SplitterPane _pane;
		/// <summary>
		/// Internal constructor. The pane is stored by reference, so handlers see the live pane and
		/// its current state.
		/// </summary>
		internal SplitterPaneExpandedEventArgs(SplitterPane pane)
		{
			_pane = pane;
		}

		/// <summary>
		/// Gets a reference to the <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane"/> being expanded.
		/// </summary>
		/// <value>The pane.</value>
		public SplitterPane Pane
		{
			get { return _pane; }
		}
	}
}
