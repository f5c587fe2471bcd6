using System;

namespace Infragistics.Web.UI.GridControls
{
    #region Row Added Event Args

    /// <summary>
    /// Provides information about a RowAdded event.
    /// </summary>
    public class RowAddedEventArgs : EditedEventArgs
    {
        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowAddedEventArgs"/>.
        /// </summary>
        public RowAddedEventArgs(IDPair rowID, Exception exception)
            : base(rowID, exception)
        {
        }
    }

    #endregion //Row Added Event Args
}
