using System;

namespace Infragistics.Web.UI.GridControls
{
    #region Editing Event Args

    /// <summary>
    /// Provides information about the row(s) that are affected by an editing event.
    /// </summary>
    public class EditingEventArgs : EventArgs
    {
        /// <summary>
        /// This may be null: RowAddingEventArgs passes null because the new row has no ID yet.
        /// </summary>
        private IDPair _rowID;
        /// <summary>
        /// The default is false; a handler sets true to stop the operation.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="EditingEventArgs"/> class.
        /// </summary>
        /// <param name="rowID">ID of the row(s) that will be affected by an editing event.</param>
        public EditingEventArgs(IDPair rowID)
        {
            this._rowID = rowID;
        }

        /// <summary>
        /// When an editing event is raised, this specifies the ID of the row(s) to be affected by the event.
        /// </summary>
        public IDPair RowID
        {
            get
            {
                return this._rowID;
            }
        }

        /// <summary>
        /// Specifies whether the editing event should be canceled or not.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return this._cancel;
            }
            set
            {
                this._cancel = value;
            }
        }
    }

    #endregion //Editing Event Args
}
