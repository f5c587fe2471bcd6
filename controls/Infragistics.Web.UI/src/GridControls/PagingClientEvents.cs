using System;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Provides properties that allow client custom script blocks to be etablished for the WebDataGrid control.
    /// </summary>
    public class PagingClientEvents : BehaviorClientEventsBase
    {

        #region Private Member Variables

        /// <summary>
        /// The IDs index into the base class's event-name list; AddNames appends the local names
        /// after the base entries, so "PageIndexChanging" lands at 3 and "PageIndexChanged" at 4.
        /// Reordering _namesLocal or changing these constants breaks that mapping.
        /// </summary>
        private const int PageIndexChangingID = 3;
        private const int PageIndexChangedID = 4;

        /// <summary>
        /// Count of names this class contributes; it must match the length of _namesLocal.
        /// </summary>
        private const int NumberOfPropertiesLocal = 2;

        /// <summary>
        /// Total event slots including those of the base class: the highest local ID is 4, giving 5
        /// slots.
        /// </summary>
        protected const int NumberOfProperties = 5;

        private Paging _paging;

        /// <summary>
        /// Order matters: each entry's position after the base names must equal the ID constant
        /// used for it above.
        /// </summary>
        private string[] _namesLocal = new string[] { "PageIndexChanging",
															"PageIndexChanged"};

        #endregion // Private Member Variables

        #region Public Properties

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The object that owns this client events object.</param>
        /// <param name="trackViewState">if true then this object will track view state changes</param>
        public PagingClientEvents(WebDataGrid owner, Paging pager, bool trackViewState)
            : base(owner, trackViewState)
        {
            // Must run in the constructor before any property get or set, so the ID lookups find
            // their names.
            AddNames(_namesLocal);
            // Held so PostBackAction can reach the grid's EnableAjax setting through the Paging
            // property.
            _paging = pager;
        }

        /// <summary>
        /// Gets the <see cref="Infragistics.Web.UI.GridControls.Paging"/> object to which this set of client events belongs.
        /// </summary>
        /// <remarks>
        /// <para>Get: Returns the <see cref="Infragistics.Web.UI.GridControls.Paging"/> object to which this set of client events belongs.</para>
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Paging Paging
        {
            get { return _paging; }
        }

        /// <summary>
        /// Gets/sets the javascript function that will be called when the 'pageindexchanging' event occurs
        /// </summary>
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.PagerEventArgs" )]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_WDG_PCE_PageIndexChanging")]
        public string PageIndexChanging
        {
            get { return GetProperty(PageIndexChangingID); }
            set { SetProperty(PageIndexChangingID, value); }
        }

        /// <summary>
        /// Gets/sets the javascript function that will be called when the 'pageindexchanged' event occurs
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid")]
        [SwitchToDesignView(true)]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_WDG_PCE_PageIndexChanged")]
        public string PageIndexChanged
        {
            get { return GetProperty(PageIndexChangedID); }
            set { SetProperty(PageIndexChangedID, value); }
        }




        #endregion // Public Properties

        #region Protected Methods

        /// <summary>
        /// Decides whether firing a client event also posts back to the server, and how.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Changing the page needs new rows from the server, so this event always posts back:
            // asynchronously when the grid uses AJAX, as a full postback otherwise.
            if (indexOfClientEventName == PageIndexChangingID)
            {
                //grid-collection changed
                if (Paging.Grid.EnableAjax)
                    return AutoPostBackFlag.Async; 
                else
                    return AutoPostBackFlag.On;
            }
            else if (indexOfClientEventName == PageIndexChangedID)
            {
                // The page has already changed by the time this event fires, so no further
                // postback is made.
                return AutoPostBackFlag.Off;
            }
            else
            {
                // Any other ID belongs to the base class and keeps its default postback rule.
                return base.PostBackAction(indexOfClientEventName);
            }

        }

        #endregion // Protected Methods
    }
}
