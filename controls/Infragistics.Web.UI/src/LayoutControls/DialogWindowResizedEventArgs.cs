using System;

using System.Web.UI;
using Infragistics.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Event arguments for the <see cref="WebDialogWindow.Resized"/> event.
    /// </summary>
    public class DialogWindowResizedEventArgs : EventArgs
    {
        /// <summary>
        /// The four sizes are captured once at construction and only exposed through read-only
        /// properties, so a handler cannot change what other handlers of the same event see.
        /// </summary>
        private Unit _oldWidth;
		private Unit _oldHeight;
		private Unit _newWidth;
		private Unit _newHeight;
        /// <summary>
        /// Internal so that only this assembly raises the event; old and new values are passed in
        /// the order width, height for each.
        /// </summary>
        internal DialogWindowResizedEventArgs(Unit oldWidth, Unit oldHeight, Unit newWidth, Unit newHeight)
        {
			_oldWidth = oldWidth;
			_oldHeight = oldHeight;
			_newWidth = newWidth;
			_newHeight = newHeight;
        }
		/// <summary>
		/// Gets the earlier width of the <see cref="WebDialogWindow"/> before it was resized.
		/// </summary>
		public Unit OldWidth { get { return _oldWidth; } }

		/// <summary>
		/// Gets the earlier height of the <see cref="WebDialogWindow"/> before it was resized.
		/// </summary>
		public Unit OldHeight { get { return _oldHeight; } }

		/// <summary>
		/// Gets the width of the <see cref="WebDialogWindow"/> after it was resized.
		/// </summary>
		public Unit NewWidth { get { return _newWidth; } }

		/// <summary>
		/// Gets the height of the <see cref="WebDialogWindow"/> after it was resized.
		/// </summary>
		public Unit NewHeight { get { return _newHeight; } }
    }
}
