using System;

using System.Web.UI;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Event arguments for the <see cref="Infragistics.Web.UI.LayoutControls.WebSplitter.ExpandAreaChanged"/> event.
	/// </summary>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebSplitter.ExpandAreaChanged"/>.
	public class SplitterPaneSizeChangedEventArgs : EventArgs
	{
		private SplitterPane _pane;

		/// <summary>
		/// Internal constructor. The pane is stored by reference; its Size is read live, not
		/// captured at the time of the change.
		/// </summary>
		internal SplitterPaneSizeChangedEventArgs(SplitterPane pane)
		{
			_pane = pane;
		}

		/// <summary>
		/// Gets the <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane"/> that changed its <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane.Size"/>.
		/// </summary>
		/// <value>The pane.</value>
		public SplitterPane Pane
		{
			get { return _pane; }
		}
	}
}
