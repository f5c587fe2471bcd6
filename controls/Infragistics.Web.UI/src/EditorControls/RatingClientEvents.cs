using System;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;


namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// This class defines the client events associated with the control.
	/// </summary>	
    public class RatingClientEvents : ClientEventsBase
    {
        #region Private Members

        /// <summary>
        /// These IDs follow the base class's own IDs and match the positions in _namesLocal: 3 is
        /// KeyDown and 10 is Blur. Adding an event means updating the ID, the name array and both
        /// counts together.
        /// </summary>
        private const int KeyDownID = 3;
        private const int MouseOverID = 4;
        private const int MouseOutID = 5;
        private const int MouseMoveID = 6;
        private const int RatingID = 7;
        private const int RatedId = 8;
        private const int FocusID = 9;
        private const int BlurID = 10;
        /// <summary>
        /// AddNames registers these names in order, after the base event names.
        /// </summary>
        static string[] _namesLocal = new string[NumberOfPropertiesLocal] { "KeyDown", "MouseOver", "MouseOut", "MouseMove", "Rating", "Rated", "Focus", "Blur" };

        private const int NumberOfPropertiesLocal = 8;

        WebRating _webRating;
		#endregion Private Members
		#region Base Class Overrides

		#region PostBackAction
        /// <summary>
        /// Determines whether the control should cause a control level postback when an client-side event occurs
        /// </summary>
        /// <param name="indexOfClientEventName">The index of the client event. This is fine grain so that specific events can cause a cause postback.</param>
        /// <returns></returns>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
        {
            // Only the Rated event can cause an automatic postback. It is controlled by
            // AutoPostBackFlags.Rated, and every other event stays Off.
            if (null != _webRating && indexOfClientEventName == RatedId )
            {
                return this._webRating.AutoPostBackFlags.Rated;
            }

            return AutoPostBackFlag.Off;
        }
        #endregion

        #region NumberOfProperties
        /// <summary>
        /// The total number of client event properties.
        /// </summary>
        protected const int NumberOfProperties = 11;
        #endregion
		#endregion

		#region Constructors
        /// <summary>
        /// Used when there is no owner. Without an owner no event ever triggers a postback.
        /// </summary>
        public RatingClientEvents()
            : base(null, false) 
        { 
            this.AddNames( _namesLocal );
        }

        public RatingClientEvents( WebRating owner, bool trackViewState )
            : base(owner, trackViewState)
        {
            this.AddNames( _namesLocal );

            // The owner is kept so that PostBackAction can read its AutoPostBackFlags.
            _webRating = owner; 
        }
		#endregion Constructors

		#region Properties

        /// <summary>
        /// A script that will be invoked when a key has been pressed. The function must accept WebRating and Infragistics.Web.UI.EventArgs arguments.
        /// </summary>
        [Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [LocalizedDescription("LD_WR_CE_KeyDown")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
		public string KeyDown
        {
            get { return base.GetProperty(KeyDownID); }
            set { SetProperty(KeyDownID, value); }
        }

        /// <summary>
        /// A script that will be invoked when hovering over the control. The function must accept WebRating and Infragistics.Web.UI.EventArgs arguments.
        /// </summary>
        [Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [LocalizedDescription("LD_WR_CE_MouseOver")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
        public string MouseOver
        {
            get { return base.GetProperty(MouseOverID); }
            set { SetProperty(MouseOverID, value); }
        }

        /// <summary>
        /// A script that will be invoked when no longer hovering over the control. The function must accept WebRating and Infragistics.Web.UI.EventArgs arguments.
        /// </summary>
        [Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [LocalizedDescription("LD_WR_CE_MouseOut")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
        public string MouseOut
        {
            get { return base.GetProperty(MouseOutID); }
            set { SetProperty(MouseOutID, value); }
        }

        /// <summary>
        /// A script that will be invoked when the mouse is moved over the control. The function must accept WebRating and Infragistics.Web.UI.EventArgs arguments.
        /// </summary>
        [Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [LocalizedDescription("LD_WR_CE_MouseMove")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
        public string MouseMove
        {
            get { return base.GetProperty(MouseMoveID); }
            set { SetProperty(MouseMoveID, value); }
        }

        /// <summary>
        /// A script that will be invoked when the currently selected rating is changing. The function must accept WebRating and RatingEventArgs arguments.
        /// </summary>
        [Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.RatingEventArgs" })]
        [LocalizedDescription("LD_WR_CE_Rating")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
        public string Rating
        {
            get { return base.GetProperty(RatingID); }
            set { SetProperty(RatingID, value); }
        }

        /// <summary>
        /// A script that will be invoked after the currently selected rating has changed. The function must accept WebRating and RatedEventArgs arguments.
        /// </summary>
		[Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.RatedEventArgs" })]
        [LocalizedDescription("LD_WR_CE_Rated")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
        public string Rated
        {
            get { return base.GetProperty(RatedId); }
            set { SetProperty(RatedId, value); }
        }

        /// <summary>
        /// A script that will be invoked when the control has focus. The function must accept WebRating and Infragistics.Web.UI.EventArgs arguments.
        /// </summary>
        [Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [LocalizedDescription("LD_WR_CE_Focus")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
        public string Focus
        {
            get { return base.GetProperty(FocusID); }
            set { SetProperty(FocusID, value); }
        }

        /// <summary>
        /// A script that will be invoked when the control no longer has focus. The function must accept WebRating and Infragistics.Web.UI.EventArgs arguments.
        /// </summary>
        [Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebRating", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [LocalizedDescription("LD_WR_CE_Blur")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true), DefaultValue("")]
        [SwitchToDesignView(true)]
        public string Blur
        {
            get { return base.GetProperty(BlurID); }
            set { SetProperty(BlurID, value); }
        }
		#endregion Properties


	}
}
