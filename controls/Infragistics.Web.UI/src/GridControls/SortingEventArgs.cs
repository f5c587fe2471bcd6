using System;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Represents the event arguments for the column sorting event.
    /// </summary>
    public class SortingEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are stored as given; null is not checked.
        /// </summary>
        private SortedColumnInfoCollection _sortedColumns;
        private ControlDataField _column;

        /// <summary>
        /// Initializes a new instance of the SortingEventArgs class.
        /// </summary>
        /// <param name="sortedColumns">An object representing the collection of currently sorted columns.</param>
        /// <param name="column">An object representing the column that is being sorted.</param>
        public SortingEventArgs(SortedColumnInfoCollection sortedColumns, ControlDataField column)
            : base()
        {
            _sortedColumns = sortedColumns;
            _column = column;
        }

        /// <summary>
        /// Gets the currently sorted columns in the grid.
        /// </summary>
        public SortedColumnInfoCollection SortedColumns
        {
            get { return _sortedColumns; }
        }

        /// <summary>
        /// Gets the column that's being sorted.
        /// </summary>
        public ControlDataField Column
        {
            get { return _column; }
        }

    }
}
