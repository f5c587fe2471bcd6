using System;

namespace Infragistics.Web.UI.GridControls
{
    #region Row Updated Event Args

    /// <summary>
    /// Provides information about a RowUpdated event.
    /// </summary>
    public class RowUpdatedEventArgs : EditedEventArgs
    {
        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowUpdatedEventArgs"/>.
        /// </summary>
        public RowUpdatedEventArgs(IDPair rowID, Exception exception)
            : base(rowID, exception)
        {
        }
    }

    #endregion //Row Updated Event Args
}
