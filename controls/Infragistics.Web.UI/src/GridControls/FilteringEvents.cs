#region Using directives

using System;

#endregion //Using directives

namespace Infragistics.Web.UI.GridControls
{
    #region FilteringEventArgs Class
    /// <summary>
    /// Event arguments class that will be used to allow the user to cancel Filtering of a grid row.
    /// </summary>
    public class FilteringEventArgs : EventArgs
    {
        #region Member Variables

        private ColumnFilters _columnFilters;
        /// <summary>
        /// This defaults to false. A handler sets it to true to stop filtering from being applied.
        /// </summary>
        private bool _cancel;

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="columnFilters">The ColumnFilters passed to the FilteringEvent</param>
        public FilteringEventArgs(ColumnFilters columnFilters)
        {
            _columnFilters = columnFilters;
        }
        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region ColumnFilters
        /// <summary>
        /// Gets the ColumnFilters collection related to the filtering event
        /// </summary>
        public ColumnFilters ColumnFilters
        {
            get { return _columnFilters; }
        }
        #endregion //ColumnFilters

        #region Cancel
        /// <summary>
        /// Gets/Sets the value to notify the control weather to cancel the filtering.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
        #endregion //Cancel

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion //FilteringEventArgs Class
    #region FilteredEventArgs Class
    /// <summary>
    /// Event arguments class that will be used to notify the user when filtering is done for the grid.
    /// </summary>
    public class FilteredEventArgs : EventArgs
    {
        #region Member Variables
        /// <summary>
        /// This carries the filters that were applied; there is no Cancel, because filtering has
        /// already happened.
        /// </summary>
        private ColumnFilters _columnFilters;
        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="columnFilters">The ColumnFilters that apply for the filter</param>
        public FilteredEventArgs(ColumnFilters columnFilters)
        {
            _columnFilters = columnFilters;
        }

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region ColumnFilters
        /// <summary>
        /// Gets the ColumnFilters collection related to the filtering event
        /// </summary>
        public ColumnFilters ColumnFilters
        {
            get { return _columnFilters; }
        }
        #endregion //ColumnFilters

        #endregion //Public Properties

        #endregion //Properties
    }
    #endregion //FilteredEventArgs Class
}
