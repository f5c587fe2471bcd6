using System;

namespace Infragistics.Web.UI.GridControls
{
    #region Edited Event Args

    /// <summary>
    /// Provides information about a row that was affected by an editing event.
    /// </summary>
    public class EditedEventArgs : EventArgs
    {
        private IDPair _rowID;
        /// <summary>
        /// This is null when the data source operation succeeded.
        /// </summary>
        private Exception _exception;
        /// <summary>
        /// Starts false. Whether an exception is rethrown depends on code that reads this flag
        /// after the handlers run.
        /// </summary>
        private bool _exceptionHandled;

        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="EditedEventArgs"/> class.
        /// </summary>
        /// <param name="rowID">ID of the row's that was affected by an editing event.</param>
        public EditedEventArgs(IDPair rowID, Exception exception)
        {
            this._rowID = rowID;
            this._exception = exception;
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
        /// Exception that was thrown as part of the edit operation on the data source
        /// </summary>
        public Exception Exception
        {
            get
            {
                return this._exception;
            }
        }

        /// <summary>
        /// Specifies whether the exception has been handled.
        /// </summary>
        public bool ExceptionHandled
        {
            get
            {
                return this._exceptionHandled;
            }
            set
            {
                this._exceptionHandled = value;
            }
        }
    }

    #endregion //Edited Event Args
}
