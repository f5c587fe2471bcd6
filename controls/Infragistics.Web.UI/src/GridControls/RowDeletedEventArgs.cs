using System;

namespace Infragistics.Web.UI.GridControls
{
    #region Row Deleted Event Args

    /// <summary>
    /// Provides information about a RowDeleted event.
    /// </summary>
    public class RowDeletedEventArgs : EditedEventArgs
    {
        /// <summary>
        /// Constructor. Creates a new instance of the <see cref="RowDeletedEventArgs"/>.
        /// </summary>
        public RowDeletedEventArgs(IDPair rowID, Exception exception)
            : base(rowID, exception)
        {
        }
        
    }

    #endregion //Row Deleted Event Args
}
