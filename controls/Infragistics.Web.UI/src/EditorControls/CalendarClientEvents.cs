/*
 * Holds the names of client-side handlers for sixteen calendar events and tells the base class
 * which of them cause a postback. Each public string property reads and writes its handler name
 * through the base class's GetProperty and SetProperty, keyed by an integer ID constant. The
 * constructor registers the matching list of names with AddNames. The IDs run from 3 to 18 and the
 * names list follows the same order, so a new event needs a new ID, a name appended to the list, a
 * property and both counts raised together. PostBackAction consults the owning calendar's
 * AutoPostBackFlags for only two events and answers Off for the rest.
 */
using System;
using System.Web;
using EF = Infragistics.Web.UI.Framework;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.Web.UI.Framework.Providers;
using Infragistics.Web.UI.Framework.Resolution;
using System.Web.UI.HtmlControls;
using System.Web.UI.MobileControls;
using Infragistics.Web.Internal;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Util;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.EditorControls.Resolution;
using Infragistics.Web.UI.LayoutControls;
using Infragistics.Web.UI.Framework.UI.Extenders;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Defines the client-side events of the WebMonthCalendar control.
	/// </summary>
	public class CalendarClientEvents:EF.ClientEventsBase
	{
		#region Constructors

		#region public CalendarClientEvents(WebMonthCalendar owner, bool trackViewState)

		/// <summary>
		/// Creates a new CalendarClientEvents instance of the specified control.
		/// </summary>
		/// <param name="owner">The control which will host the client-side events.</param>
		/// <param name="trackViewState">Whether the client events should track view state changes.</param>
		protected internal CalendarClientEvents( WebMonthCalendar owner, bool trackViewState )
            : base( owner, trackViewState )
		{
			// Registers the sixteen local event names with the base class right after the base
			// constructor has run. The list runs in the same order as the ID constants 3 through
			// 18, so it is passed whole and has to be kept aligned with them.
			this.AddNames( CalendarClientEvents._namesLocal );
		}

		#endregion //Constructor	
	
		#endregion / / / Constructors
        
		#region Events

		#region Base Class Overrides

		#region PostBackAction


        /// <summary>
        /// Gets whether the specific event should cause a postback.
        /// </summary>
        /// <param name="indexOfClientEventName">The index of the client event name to evaluate.</param>
        protected override Infragistics.Web.UI.AutoPostBackFlag PostBackAction( int indexOfClientEventName )
        {
            // Only the two completed-change events can post back. Their flag comes from the owning
            // calendar's AutoPostBackFlags, so the cast assumes Owner is the WebMonthCalendar
            // handed to the constructor. For example, index 6 (SelectionChangedID) returns
            // AutoPostBackFlags.SelectionChanged.
            if ( indexOfClientEventName == SelectionChangedID )
                return ( (WebMonthCalendar)this.Owner ).AutoPostBackFlags.SelectionChanged;
            // Index 4 is VisibleMonthChangedID and reads the matching VisibleMonthChanged flag
            // from the same owner.
            if ( indexOfClientEventName == VisibleMonthChangedID )
                return ( (WebMonthCalendar)this.Owner ).AutoPostBackFlags.VisibleMonthChanged;

            // Every other index gets Off from this override. That covers the Changing events,
            // RenderDay, the mouse, key, focus and list events, and any index below 3.
            return Infragistics.Web.UI.AutoPostBackFlag.Off;
        }
		#endregion //PostBackAction

		#endregion //Base Class Overrides

		#endregion //Events
		
		#region Properties

        #region Public

            #region VisibleMonthChanging

        /// <summary>
        /// Gets/Sets client side event name which will be fired when the current visible month/year is about to change.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_VisibleMonthChanging" )]
        [EF.SwitchToDesignView( true )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.VisibleMonthChangingEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string VisibleMonthChanging
        {
            // Returns the handler name stored under ID 3. The empty-string DefaultValue marks an
            // empty name as the unset state for the designer.
            get
            {
                return this.GetProperty( CalendarClientEvents.VisibleMonthChangingID );
            }
            set
            {
                // Writes through SetProperty with the same ID the getter reads. Every getter and
                // setter pair must name one constant, or two events would end up sharing one
                // stored value.
                this.SetProperty( CalendarClientEvents.VisibleMonthChangingID, value );
            }
        }
            #endregion //VisibleMonthChanging

            #region VisibleMonthChanged

        /// <summary>
        /// Gets/Sets client side event name that will be fired after the current month/year is changed
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_VisibleMonthChanged" )]
        [EF.SwitchToDesignView( true )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.VisibleMonthChangedEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string VisibleMonthChanged
        {
            // Reads ID 4, which is also the index PostBackAction compares against. The owner's
            // VisibleMonthChanged flag therefore decides this event's postback behaviour.
            get
            {
                return this.GetProperty( CalendarClientEvents.VisibleMonthChangedID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.VisibleMonthChangedID, value );
            }
        }
            #endregion //VisibleMonthChanged

            #region SelectionChanging

        /// <summary>
        /// Gets/Sets client side event name that will be fired when the selection is about to change.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_SelectionChanging" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarSelectionChangingEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string SelectionChanging
        {
            // ID 5 is the before-change selection event. Unlike SelectionChanged it has no branch
            // in PostBackAction, so that method always reports Off for it.
            get
            {
                return this.GetProperty( CalendarClientEvents.SelectionChangingID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.SelectionChangingID, value );
            }
        }
            #endregion //SelectionChanging

            #region SelectionChanged

        /// <summary>
        /// Gets/Sets client side event name that will be fired after the current selection is changed.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_SelectionChanged" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarSelectionChangedEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string SelectionChanged
        {
            // ID 6 is the only selection event whose postback setting is taken from
            // AutoPostBackFlags.SelectionChanged.
            get
            {
                return this.GetProperty( CalendarClientEvents.SelectionChangedID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.SelectionChangedID, value );
            }
        }
        #endregion //SelectionChanged

            #region RenderDay

        /// <summary>
        /// Gets/Sets client side event name that will be fired before a day is rendered on the WebMonthCalendar.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_RenderDay" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarRenderDayEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string RenderDay
        {
            // The ClientSideEventArguments attribute above declares the sender and eventArgs types
            // the handler receives; here eventArgs is CalendarRenderDayEventArgs, and the value
            // lives under ID 7.
            get
            {
                return this.GetProperty( CalendarClientEvents.RenderDayID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.RenderDayID, value );
            }
        }
            #endregion //RenderDay

            #region MouseDown

        /// <summary>
        /// Gets/Sets client side event name that will be fired on the WebMonthCalendar mouse down.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_MouseDown" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CancelEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string MouseDown
        {
            // MouseDown (ID 8) and KeyDown (ID 11) declare CancelEventArgs in their attributes.
            // MouseOver, MouseOut, Focus and Blur declare plain EventArgs instead.
            get
            {
                return this.GetProperty( CalendarClientEvents.MouseDownID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.MouseDownID, value );
            }
        }
        #endregion //MouseDown

            #region MouseOver

        /// <summary>
        /// Gets/Sets client side event name that will be fired on the WebMonthCalendar mouse over.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_MouseOver" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string MouseOver
        {
            // MouseOver and MouseOut use consecutive IDs 9 and 10, matching positions 6 and 7 in
            // _namesLocal.
            get
            {
                return this.GetProperty( CalendarClientEvents.MouseOverID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.MouseOverID, value );
            }
        }
            #endregion //MouseOver

            #region MouseOut

        /// <summary>
        /// Gets/Sets client side event name that will be fired on the WebMonthCalendar mouse out.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_MouseOut" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string MouseOut
        {
            get
            {
                return this.GetProperty( CalendarClientEvents.MouseOutID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.MouseOutID, value );
            }
        }
            #endregion //MouseOut

            #region KeyDown

        /// <summary>
        /// Gets/Sets client side event name that will be fired on the WebMonthCalendar key down.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_KeyDown" )]
       [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CancelEventArgs" )]
       [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
       [EF.SwitchToDesignView( true )]
       [DefaultValue( "" )]
       [NotifyParentProperty( true )]
        public string KeyDown
        {
            get
            {
                return this.GetProperty( CalendarClientEvents.KeyDownID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.KeyDownID, value );
            }
        }
            #endregion //KeyDown

            #region Focus

        /// <summary>
        /// Gets/Sets client side event name that will be fired when the WebMonthCalendar gets focused.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_Focus" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string Focus
        {
            // Focus and Blur occupy IDs 12 and 13, which mirror their positions 9 and 10 in
            // _namesLocal, each ID being the position plus 3.
            get
            {
                return this.GetProperty( CalendarClientEvents.FocusID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.FocusID, value );
            }
        }
            #endregion //Focus

            #region Blur

        /// <summary>
        /// Gets/Sets client side event name that will be fired when the WebMonthCalendar loses focus.
        /// </summary>
        [LocalizedDescription("LD_CalendarClientEvents_Blur")]
        [EF.ClientSideEventArguments("sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [EF.SwitchToDesignView(true)]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string Blur
        {
            get
            {
                return this.GetProperty( CalendarClientEvents.BlurID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.BlurID, value );
            }
        }
            #endregion //Blur

            #region ListOpening

        /// <summary>
        /// Gets/Sets client side event name that will be fired before the month/year dropdown opens.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_ListOpening" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListOpeningEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string ListOpening
        {
            // The four list events and ListAnimationStopped take the top IDs 14 to 18. ListClosing
            // and ListClosed both declare CalendarListCloseEventArgs as their argument type.
            get
            {
                return this.GetProperty( CalendarClientEvents.ListOpeningID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.ListOpeningID, value );
            }
        }
            #endregion //ListOpening

            #region ListOpened

        /// <summary>
        /// Gets/Sets client side event name that will be fired after the WebMonthCalendar drop down list is opened.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_ListOpened" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListOpenedEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string ListOpened
        {
            get
            {
                return this.GetProperty( CalendarClientEvents.ListOpenedID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.ListOpenedID, value );
            }
        }
            #endregion //ListOpened

            #region ListClosing

        /// <summary>
        /// Gets/Sets client side event name that will be fired when the month/year dropdown is about to close.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_ListClosing" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListCloseEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string ListClosing
        {
            get
            {
                return this.GetProperty( CalendarClientEvents.ListClosingID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.ListClosingID, value );
            }
        }
            #endregion //ListClosing

            #region ListClosed

        /// <summary>
        /// Gets/Sets client side event name that will be fired after the WebMonthCalendar month/year dropdown has closed.
        /// </summary>
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListCloseEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [LocalizedDescription( "LD_CalendarClientEvents_ListClosed" )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string ListClosed
        {
            get
            {
                return this.GetProperty( CalendarClientEvents.ListClosedID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.ListClosedID, value );
            }
        }
            #endregion //ListClosed

            #region ListAnimationStopped

        /// <summary>
        /// Gets/Sets client side event name that will be fired after the WebMonthCalendar dropdown animation stopped.
        /// </summary>
        [LocalizedDescription( "LD_CalendarClientEvents_ListAnimationStopped" )]
        [EF.ClientSideEventArguments( "sender", "Infragistics.Web.UI.WebMonthCalendar", "eventArgs", "Infragistics.Web.UI.CalendarListAnimationStoppedEventArgs" )]
        [Editor( "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( System.Drawing.Design.UITypeEditor ) )]
        [EF.SwitchToDesignView( true )]
        [DefaultValue( "" )]
        [NotifyParentProperty( true )]
        public string ListAnimationStopped
        {
            // ListAnimationStopped uses ID 18, the highest local index and exactly
            // NumberOfProperties minus one.
            get
            {
                return this.GetProperty( CalendarClientEvents.ListAnimationStoppedID );
            }
            set
            {
                this.SetProperty( CalendarClientEvents.ListAnimationStoppedID, value );
            }
        }
            #endregion //ListAnimationStopped

            #endregion //Public

		#endregion //Properties

		#region Protected

        #region IDs
            #region Internal Constants

        /// <summary>
        /// IDs start at 3 because NumberOfProperties (19) counts the base class's names as well as
        /// the 16 local ones, and 19 - 16 leaves 0 through 2 below this range. Each constant equals
        /// its name's position in _namesLocal plus 3; for example, ListOpeningID 14 is position 11.
        /// </summary>
        private const int VisibleMonthChangingID = 3;
        private const int VisibleMonthChangedID = 4;
        private const int SelectionChangingID = 5;
        private const int SelectionChangedID = 6;
        private const int RenderDayID = 7;
        private const int MouseDownID = 8;
        private const int MouseOverID = 9;
        private const int MouseOutID = 10;
        private const int KeyDownID = 11;
        private const int FocusID = 12;
        private const int BlurID = 13;
        private const int ListOpeningID = 14;
        private const int ListOpenedID = 15;
        private const int ListClosingID = 16;
        private const int ListClosedID = 17;
        /// <summary>
        /// The last ID, 18, is one below NumberOfProperties. A further event would take 19 and
        /// require both counts to rise by one.
        /// </summary>
        private const int ListAnimationStoppedID = 18;

            #endregion

        /// <summary>
        /// Total names (ours + base class)
        /// </summary>
        protected const int NumberOfProperties = 19;

        #endregion //IDs
							
		#endregion //Protected

		#region Members

        /// <summary>
        /// Equals the number of entries in _namesLocal, 16. The gap between it and
        /// NumberOfProperties is the three IDs below VisibleMonthChangingID.
        /// </summary>
        private const int NumberOfPropertiesLocal = 16;

        /// <summary>
        /// Static and shared by every instance, and handed to AddNames in the constructor. A name
        /// appended here without a matching ID constant and property would have no getter or setter
        /// in this class.
        /// </summary>
        private static string[] _namesLocal = new string[] 
                {"VisibleMonthChanging", 
				 "VisibleMonthChanged",
				 "SelectionChanging",
				 "SelectionChanged",
				 "RenderDay",
				 "MouseDown",
				 "MouseOver",
				 "MouseOut",
				 "KeyDown",
				 "Focus",
                 "Blur",
				 "ListOpening",
				 "ListOpened",
				 "ListClosing",
				 "ListClosed",
                 "ListAnimationStopped"};
		#endregion //Members

    }
}
