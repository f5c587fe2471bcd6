using System;

namespace Infragistics.Web.UI.GridControls
{
    #region Row Deleting Event Args

    /// <summary>
    /// Provides information about a RowsDeleting event.
    /// </summary>
    public class RowDeletingEventArgs : EventArgs
    {
        /// <summary>
        /// This keeps a reference to a single row, while the client event is RowsDeleting; each row
        /// to delete gets its own instance.
        /// </summary>
        private GridRecord _row = null;
        private bool _cancel;


        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowDeletingEventArgs"/>.
        /// </summary>
        /// <param name="row">The row to be deleted.</param>
        public RowDeletingEventArgs(GridRecord row)
        {
            _row = row;
        }

        /// <summary>
        /// Returns the instance of the GridRow that is about to be deleted.
        /// </summary>
        public GridRecord Row
        {
            get { return this._row; }
        }

		/// <summary>
		/// Specifies whether the RowsDeleting event should be canceled or not.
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

    #endregion //Row Deleting Event Args
}
