/*
 * Declares the grid's two client-side column fixing events, FixedStateChanging and
 * FixedStateChanged, as string properties that hold the name of a client handler function. Each
 * property reads and writes the base property store through a fixed numeric ID, and the
 * constructor registers the matching event names with the base class. PostBackAction maps those
 * same IDs to the postback mode used when the event fires. It reaches the grid's AJAX flag through
 * the ColumnFixing behavior passed to the constructor.
 */
using System;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Client side events of the ColumnFixing behavior.
    /// </summary>
    public class ColumnFixingClientEvents : BehaviorClientEventsBase
    {
        /// <summary>
        /// These IDs are shared by the property accessors and the PostBackAction switch, so
        /// changing one value changes both the storage slot and the postback mapping.
        /// </summary>
        private const int FixedStateChangingID = 3;
        private const int FixedStateChangedID = 4;
        private const int NumberOfPropertiesLocal = 2;
        
        /// <summary>
        /// Held only so PostBackAction can reach the grid's EnableAjax flag.
        /// </summary>
        private ColumnFixing _columnFixing;
        private ColumnFixing ColumnFixing{
            get{ return _columnFixing; }
        }
        
        protected const int NumberOfProperties = 5;

        /// <summary>
        /// Initializes a new instance of the ColumnFixingClientEvents
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="columnFixing"></param>
        /// <param name="trackViewState"></param>
        public ColumnFixingClientEvents(WebDataGrid owner, ColumnFixing columnFixing, bool trackViewState):base(owner, trackViewState )
        {
            _columnFixing = columnFixing;
            // _namesLocal is static, so its initializer has already run when this instance
            // constructor registers it. The names are listed Changing first, then Changed, in the
            // same order as the two IDs.
            AddNames(_namesLocal);
        }
        #region ClientEvents

        /// <summary>
        /// Defines the client side function that will handle the fixed state changing event.
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.FixingEventArgs")]
        [DefaultValue("")]
        [LocalizedDescription("LD_CV_FixedStateChanging")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string FixedStateChanging
        {
            get
            {
                return this.GetProperty(FixedStateChangingID);
            }
            set
            {
                this.SetProperty(FixedStateChangingID, value);
            }
        }
        /// <summary>
        /// Defines the client side function that will handle the fixed state changed event.
        /// </summary>
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.FixedEvenArgs")]
        [DefaultValue("")]
        [LocalizedDescription("LD_CV_FixedStateChanged")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string FixedStateChanged
        {
            get
            {
                return this.GetProperty(FixedStateChangedID);
            }
            set
            {
                this.SetProperty(FixedStateChangedID, value);
            }
        }
		
        #region PostBackAction
		/// <summary>
        /// Specifies an auto-postback for the client event.
        /// </summary>
        /// <param name="indexOfClientEventName"></param>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Changing posts back asynchronously when the grid has AJAX enabled and fully
            // otherwise. Changed never posts back. Any other index, such as a base class event,
            // falls through to the base mapping.
            switch (indexOfClientEventName)
            {
                    case FixedStateChangingID:
                        return (this.ColumnFixing.Grid.EnableAjax) ? AutoPostBackFlag.Async : AutoPostBackFlag.On;
                    case FixedStateChangedID:
                        return AutoPostBackFlag.Off;
            }
            return base.PostBackAction(indexOfClientEventName);
        }
        #endregion //PostBackAction
        private static string[] _namesLocal = new string[] { "FixedStateChanging", "FixedStateChanged" };

        #endregion ClientEvents
    }
}
