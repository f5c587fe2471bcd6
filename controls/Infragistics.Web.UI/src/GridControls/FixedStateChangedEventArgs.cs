using System;
using System.Collections.Generic;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Event arguments for a change of the fixed state of columns.
    /// </summary>
    public class FixedStateChangedEventArgs : EventArgs
    {
        private List<FixedColumnInfo> _affectedColumns;
        private bool _isFixed;

        /// <summary>
        /// Initializes a new instance of the FixedStateChangedEventArgs
        /// </summary>
        /// <param name="affectedColumns"></param>
        /// <param name="isFixed"></param>
        public FixedStateChangedEventArgs(List<FixedColumnInfo> affectedColumns, bool isFixed)
        {
            // The list is kept as passed, so handlers see and can alter the caller's list.
            _affectedColumns = affectedColumns;
            // True when the affected columns were fixed; false when they were released.
            _isFixed = isFixed;
        }

        /// <summary>
        /// Gets the columns whose fixed state changed.
        /// </summary>
        public List<FixedColumnInfo> AffectedColumns
        {
            get { return _affectedColumns; }
        }

        /// <summary>
        /// Gets whether the columns were fixed.
        /// </summary>
        public bool IsFixed
        {
            get { return _isFixed; }
        }
    }
}
