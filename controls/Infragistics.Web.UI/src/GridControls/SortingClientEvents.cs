using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// implemenentation of <see cref="BehaviorClientEventsBase"/> for the <see cref="Sorting"/> behavior.
	/// </summary>
    public class SortingClientEvents : BehaviorClientEventsBase
    {
        /// <summary>
        /// IDs 3 and 4 follow the base class's properties; NumberOfProperties is 5, which assumes
        /// the base uses IDs 0 to 2.
        /// </summary>
        private const int ColumnSortingID = 3;
        private const int ColumnSortedID = 4;
        private const int NumberOfPropertiesLocal = 2;
        protected new const int NumberOfProperties = 5;

        /// <summary>
        /// Definitions of the string values corresponding to each event exposed by this object.
        /// Note!! these indexes are expected to exactly corresponded to the numeric definitions of the individual properties available on
        /// this object.
        /// </summary>
        private string[] _namesLocal = new string[] {"ColumnSorting", "ColumnSorted"};

        private Sorting _sorting;


        /// <summary>
        /// Initializes a new instance of the SortingClientEvents class.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="sorting"></param>
        /// <param name="trackViewState"></param>
        public SortingClientEvents(WebDataGrid owner, Sorting sorting, bool trackViewState)
            : base(owner, trackViewState)
        {
            this.AddNames(_namesLocal);
            _sorting = sorting;
        }
        private Sorting Sorting
        {
            get { return _sorting; }
        }


        [
        NotifyParentProperty(true),
        DefaultValue(""),
        LocalizedDescription("LE_Sorting_ColumnSorting"),
        Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
        SwitchToDesignView(true),
        ClientSideEventArguments("sender", typeof(WebDataGrid), "eventArgs", typeof(SortingEventArgs)),
        ]
        public string ColumnSorting
        {
            get
            {
                return base.GetProperty(ColumnSortingID);
            }
            set
            {
                base.SetProperty(ColumnSortingID, value);
            }
        }


        /// <summary>
        /// corresponds to a property on the Behavior object that this instance relates to (which has an event variable name of 'ColumnSorted').
        /// </summary>
        [NotifyParentProperty(true),
        DefaultValue(""),
		LocalizedDescription("LE_Sorting_ColumnSorted"),
		Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		ClientSideEventArguments("sender", typeof(WebDataGrid), "eventArgs", typeof(SortedEventArgs)),
		SwitchToDesignView(true)]
		public string ColumnSorted
        {
            get
            {
                return base.GetProperty(ColumnSortedID);
            }
            set
            {
                base.SetProperty(ColumnSortedID, value);
            }
        }

        /// <summary>
        /// Override AutoPostBack behavior.
        /// </summary>
        /// <param name="indexOfClientEventName"></param>
        /// <returns></returns>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Sorting is done on the server, so ColumnSorting always posts back: asynchronously
            // when AJAX is enabled and fully otherwise.
            if (indexOfClientEventName == ColumnSortingID)
            {
                if (this.Sorting.Grid.EnableAjax)
                    return AutoPostBackFlag.Async;
                return AutoPostBackFlag.On;
            }

            // Don't do a postback on ColumnSorted
            if (indexOfClientEventName == ColumnSortedID)
            {
                // ColumnSorted fires after the sort is done, so it never posts back.
                return AutoPostBackFlag.Off;
            }

            return base.PostBackAction(indexOfClientEventName);
        }
    }
}
