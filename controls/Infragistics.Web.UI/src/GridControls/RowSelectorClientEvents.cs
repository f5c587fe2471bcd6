using System;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;


namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Provides properties that allow client custom script blocks to be etablished for the RowSelector.
    /// </summary>
    public class RowSelectorClientEvents : BehaviorClientEventsBase
    {
        #region Private Member Variables

        /// <summary>
        /// IDs are positions after the base event names: Clicking 3, Clicked 4, then header at 5
        /// and 6, footer at 7 and 8. Only the odd-named clicked IDs get properties here.
        /// </summary>
        private const int RowSelectorClickingID = 3;
        private const int RowSelectorClickedID = 4;
        private const int HeaderRowSelectorClickedID = 6;
        private const int FooterRowSelectorClickedID = 8;
        /// <summary>
        /// Matches the six entries in _namesLocal.
        /// </summary>
        private const int NumberOfPropertiesLocal = 6;

        /// <summary>
        /// 3 base slots plus 6 local ones gives 9.
        /// </summary>
        protected new const int NumberOfProperties = 9;
        /// <summary>
        /// Order must follow the IDs above. The list is static, so every instance appends the same
        /// names.
        /// </summary>
        private static string[] _namesLocal = new string[] { "RowSelectorClicking",
															"RowSelectorClicked",
															"HeaderRowSelectorClicking",
															"HeaderRowSelectorClicked",
															"FooterRowSelectorClicking",
															"FooterRowSelectorClicked",
															};

        #endregion // Private Member Variables

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The object that owns this client events object.</param>
        /// <param name="trackViewState">if true then this object will track view state changes</param>
        public RowSelectorClientEvents(WebDataGrid owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // Registers the names before any property access so the IDs resolve.
            AddNames(_namesLocal);
        }

        #endregion // Constructor

        #region Public Properties

        /// <summary>
        /// Gets/sets the javascript function that will be called when the 'rowselectorclicking' event occurs.
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.RowSelectorClickingEventArgs" )]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_RowSelectorClicking")]
        public string RowSelectorClicking
        {
            get { return GetProperty(RowSelectorClickingID); }
            set { SetProperty(RowSelectorClickingID, value); }
        }


        /// <summary>
        /// Gets/sets the javascript function that will be called when the 'rowselectorclicked' event occurs
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.RowSelectorClickedEventArgs" )]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_RowSelectorClicked")]
        public string RowSelectorClicked
        {
            get { return GetProperty(RowSelectorClickedID); }
            set { SetProperty(RowSelectorClickedID, value); }
        }

        /// <summary>
        /// Gets/sets the javascript function that will be called when the 'headerrowselectorclicking' event occurs.
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.MarginRowSelectorClickedEventArgs" )]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_HeaderRowSelectorClicked")]
        public string HeaderRowSelectorClicked
        {
            // Uses ID 6, the "HeaderRowSelectorClicked" name; the "HeaderRowSelectorClicking" slot
            // at 5 has no property here.
            get { return GetProperty(HeaderRowSelectorClickedID); }
            set { SetProperty(HeaderRowSelectorClickedID, value); }
        }

        /// <summary>
        /// Gets/sets the javascript function that will be called when the 'footerrowselectorclicking' event occurs.
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.MarginRowSelectorClickedEventArgs" )]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        [LocalizedDescription("LD_CV_FooterRowSelectorClicked")]
        public string FooterRowSelectorClicked
        {
            // Uses ID 8, the "FooterRowSelectorClicked" name; slot 7 has no property.
            get { return GetProperty(FooterRowSelectorClickedID); }
            set { SetProperty(FooterRowSelectorClickedID, value); }
        }

        #endregion // Public Properties
    }
}
