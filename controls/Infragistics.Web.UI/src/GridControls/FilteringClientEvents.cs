using System;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;
using Infragistics.Web.UI.LayoutControls.ComponentModel;
using Infragistics.Web.UI.GridControls.GroupBy;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Class to provide strongly typed client events for the Filtering behavior.
    /// </summary>
    public class FilteringClientEvents : EditableClientEvents
    {

        #region Member Variables

        private Filtering _gridFiltering;

        #endregion //Member Variables

        #region Properties

        #region Public

        #region GridFiltering [read-only]
        /// <summary>
        /// The Filtering that is the owner of this object
        /// </summary>
        private Filtering Filtering
        {
            get { return _gridFiltering; }
        }
        #endregion //GridFiltering

        #endregion //Public

        #region Public Properties

        #region DataFiltering

        /// <summary>
        /// Gets/Sets the name of the client event that is fired when data filtering is being done
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.CancelApplyFiltersEventArgs")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_DataFiltering")]
        public string DataFiltering
        {
            get
            {
                return GetProperty(DataFilteringID);
            }
            set
            {
                SetProperty(DataFilteringID, value);
            }
        }
        #endregion // DataFiltering

        #region DataFiltered

        /// <summary>
        /// Gets/Sets the name of the client event that is fired after filtering has been applied 
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.DataFilteredArgs")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_DataFiltered")]
        public string DataFiltered
        {
            get
            {
                return GetProperty(DataFilteredID);
            }
            set
            {
                SetProperty(DataFilteredID, value);
            }
        }
        #endregion

        #region ColumnFilterAdded

        /// <summary>
        /// Gets/Sets the name of the client event that is fired when a new column filter is being added to the grid 
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.ColumnFilterAddedArgs")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_ColumnFilterAdded")]
        public string ColumnFilterAdded
        {
            get
            {
                return GetProperty(ColumnFilterAddedID);
            }
            set
            {
                SetProperty(ColumnFilterAddedID, value);
            }
        }

        #endregion //ColumnFilterAdded

        #region FilterDropdownDisplaying

        /// <summary>
        /// Gets/Sets the name of the client event that is fired when the filter dropdown for a column is about to be displayed 
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.CancelDropDownEventArgs")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_FilterDropdownDisplaying")]
        public string FilterDropdownDisplaying
        {
            get
            {
                return GetProperty(FilterDropdownDisplayingID);
            }
            set
            {
                SetProperty(FilterDropdownDisplayingID, value);
            }
        }
        #endregion //FilterDropdownDisplaying

        #region FilterDropdownDisplayed

        /// <summary>
        /// Gets/Sets the name of the client event that is fired when the filter dropdown for a column has been displayed.  The dropdown window has been created, but not yet displayed
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.DropDownEventArgs")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_FilterDropdownDisplayed")]
        public string FilterDropdownDisplayed
        {
            get
            {
                return GetProperty(FilterDropdownDisplayedID);
            }
            set
            {
                SetProperty(FilterDropdownDisplayedID, value);
            }
        }
        #endregion //FilterDropdownDisplayed

        #region FilterDropdownHiding

        /// <summary>
        /// Gets/Sets the name of the client event that is fired when the filter dropdown for a column is about to be hidden
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.CancelDropDownEventArgs")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_FilterDropdownHiding")]
        public string FilterDropdownHiding
        {
            get
            {
                return GetProperty(FilterDropdownHidingID);
            }
            set
            {
                SetProperty(FilterDropdownHidingID, value);
            }
        }
        #endregion //FilterDropdownHiding

        #region FilterDropdownHidden

        /// <summary>
        /// Gets/Sets the name of the client event that is fired when the filter dropdown for a column has been hidden
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.DropDownEventArgs")]
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_FilterDropdownHidden")]
        public string FilterDropdownHidden
        {
            get
            {
                return GetProperty(FilterDropdownHiddenID);
            }
            set
            {
                SetProperty(FilterDropdownHiddenID, value);
            }
        }
        #endregion //FilterDropdownHidden

        #endregion //Public Properties

        #endregion //Properties

        #region Methods

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="FilteringClientEvents"/>.
        /// </summary>
        /// <param name="owner">The associated <see cref="WebDataGrid"/>.</param>
        /// <param name="gridFiltering">The associated <see cref="Filtering"/> collection.</param>
        /// <param name="trackViewState">Whether the object starts tracking view state.</param>
        public FilteringClientEvents(WebDataGrid owner, Filtering gridFiltering, bool trackViewState) : base(owner, trackViewState)
        {
            _gridFiltering = gridFiltering;
            // The local names are appended after the base event names, so the IDs below begin at
            // 7, past the base's names.
            this.AddNames(_namesLocal);
        }
        #endregion //Constructor

        #region Base Class Overrides

        #region PostBackAction [Override]

        /// <summary>
        /// Gets the AutoPostBackFlag for the specified client event name
        /// </summary>
        /// <param name="indexOfClientEventName">The index of the client event name.</param>
        /// <returns>Returns the AutoPostBackFlag of the corrspoding client event.</returns>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            switch (indexOfClientEventName)
            {
                case DataFilteringID:
                    // The server-side filtering event posts back asynchronously when AJAX is
                    // enabled and uses a full postback otherwise.
                    if (this.Filtering.Grid.EnableAjax)
                        return AutoPostBackFlag.Async;
                    else
                        return AutoPostBackFlag.On;
                default:
                    return base.PostBackAction(indexOfClientEventName);
            }
        }
        #endregion // PostBackAction

        #endregion // Base Class Overrides

        #endregion //Methods

        #region Constants / Enumerators (Private)
        /// <summary>
        /// These IDs must match the positions of the entries in _namesLocal, offset by 7.
        /// Reordering either one breaks the mapping of events to properties.
        /// </summary>
        private const int DataFilteringID = 7;
        private const int DataFilteredID = 8;
        private const int ColumnFilterAddedID = 9;
        private const int FilterDropdownDisplayingID = 10;
        private const int FilterDropdownDisplayedID = 11;
        private const int FilterDropdownHidingID = 12;
        private const int FilterDropdownHiddenID = 13;

        private static string[] _namesLocal = new string[] { "DataFiltering", "DataFiltered", "ColumnFilterAdded", "FilterDropdownDisplaying"
                                                            ,"FilterDropdownDisplayed", "FilterDropdownHiding", "FilterDropdownHidden"};

        /// <summary>
        /// This is the length of _namesLocal. The total of 14 is the 7 inherited events plus these
        /// 7.
        /// </summary>
        private const int NumberOfPropertiesLocal = 7;
        protected new const int NumberOfProperties = 14;
        #endregion // Constants / Enumerators (Private)
    }
}
