using System;

using System.Web.UI;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Event arguments for the <see cref="Infragistics.Web.UI.LayoutControls.WebSplitter.BarPositionChanged"/> event.
	/// </summary>
	/// <seealso cref="Infragistics.Web.UI.LayoutControls.WebSplitter.BarPositionChanged"/>.
	public class SplitterBarPositionChangedEventArgs : EventArgs
	{

		private SplitterPane _previousPane;

		private SplitterPane _nextPane;

		/// <summary>
		/// Both panes are kept as given. The previous pane lies before the bar and the next pane
		/// after it, so swapping the arguments would reverse them for handlers.
		/// </summary>
		internal SplitterBarPositionChangedEventArgs(SplitterPane previousPane, SplitterPane nextPane)
		{
			_previousPane = previousPane;
			_nextPane = nextPane;
		}

		/// <summary>
		/// Gets a reference to the <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane"/> BEFORE the divider.
		/// </summary>
		/// <value>The previous pane.</value>
		public SplitterPane PreviousPane
		{
			get { return _previousPane; }
		}

		/// <summary>
		/// Gets a reference to the <see cref="Infragistics.Web.UI.LayoutControls.SplitterPane"/> AFTER the divider.
		/// </summary>
		/// <value>The next pane.</value>
		public SplitterPane NextPane
		{
			get { return _nextPane; }
		}
	}
}
