using System;

using System.Web.UI;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Event arguments for the <see cref="WebDialogWindow.StateChanged"/> event.
    /// </summary>
    public class DialogWindowStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both states are fixed when the arguments are built; NewState is the state after the
        /// change, not a live read of the window.
        /// </summary>
        private DialogWindowState _oldState, _newState;
        /// <summary>
        /// Internal constructor: only code in this assembly can report a state transition.
        /// </summary>
        internal DialogWindowStateChangedEventArgs(DialogWindowState oldState, DialogWindowState newState)
        {
            _oldState = oldState;
            _newState = newState;
        }

        /// <summary>
		/// Gets the previous <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowState"/> of the <see cref="WebDialogWindow"/>.
        /// </summary>
        public DialogWindowState OldState
        {
            get { return _oldState; }
        }

        /// <summary>
		/// Gets the current <see cref="Infragistics.Web.UI.LayoutControls.DialogWindowState"/> of the <see cref="WebDialogWindow"/>.
        /// </summary>
        public DialogWindowState NewState
        {
            get { return _newState; }
        }
    }
}
