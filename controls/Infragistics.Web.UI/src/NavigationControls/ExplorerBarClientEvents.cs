/*
 * Keeps the client-side JavaScript handler text for eleven explorer bar events, each stored
 * through the base GetProperty and SetProperty under its own integer ID. The constructor hands the
 * event names to the base, listed in the same order as the IDs. The class attributes describe each
 * event to design-time tooling. The ClientSideEventArguments attribute on each property names the
 * sender and argument types that the script receives. PostBackAction decides, by event ID, whether
 * an event posts back: it reads the owning WebExplorerBar's AutoPostBackFlags for ItemClick and
 * ItemSelected, and defers to the base rule for every other event.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;
using Infragistics.Web.UI.Framework;
using System.Linq;

namespace Infragistics.Web.UI.NavigationControls
{
    /// <summary>
    /// The ExplorerBarItemClickClientEvent class exposes additional client events available to developers. OJClient 
    /// script can be attached to receive notifications as these events are raised. 
    /// </summary>
	[ParseChildren(true, "Arguments")]
	[PersistChildren(false)]
    // Fired from the client.
    #region Infragistics Source Cleanup (Region)

    #region Exposed By

    [HasQuickDefinedEvent("ItemClick", "ExplorerBar", null, null,
     Iteration = 0, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemClick")]

    [HasQuickDefinedEvent("ItemCollapsed", "ExplorerBar", null, null,
     Iteration = 0, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemCollapsed")]

    [HasQuickDefinedEvent("ItemCollapsing", "ExplorerBar", null, "CancelEventArgs",
     Iteration = 1, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemCollapsing")]

    [HasQuickDefinedEvent("ItemExpanded", "ExplorerBar", null, null,
     Iteration = 0, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemExpanded")]

    [HasQuickDefinedEvent("ItemExpanding", "ExplorerBar", null, "CancelEventArgs",
     Iteration = 1, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemExpanding")]

    [HasQuickDefinedEvent("ItemHovered", "ExplorerBar", null, null,
     Iteration = 2, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemHovered")]

    [HasQuickDefinedEvent("ItemUnhovered", "ExplorerBar", null, null,
     Iteration = 3, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemUnhovered")]

    [HasQuickDefinedEvent("ItemSelected", "ExplorerBar", null, "EventArgs",
     Iteration = 0, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemSelected")]

    [HasQuickDefinedEvent("ItemSelecting", "ExplorerBar", null, "CancelEventArgs",
     Iteration = 0, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemSelecting")]

    [HasQuickDefinedEvent("ItemPopulated", "ExplorerBar", null, null,
     Iteration = 0, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemPopulated")]

    [HasQuickDefinedEvent("ItemPopulating", "ExplorerBar", null, "CancelEventArgs",
     Iteration = 0, InvocationType = InvocationType.EventDelegate,
     LocalizationIdDescription = "LOCALIZED_TooltipExplorerBarEventsDesc_ItemPopulating")]


    #endregion //Exposed By

    #endregion   //Infragistics Source Cleanup (Region) 
	public class ExplorerBarClientEvents : ClientEventsBase
    {
        #region Private Variables

        // The IDs run from 3 to 13 because the base class's two events come first. Each accessor
        // pair below passes one of these constants to the base, so a getter and its setter must
        // use the same one.
        private const int ItemClickID = 3;
        private const int ItemCollapsedID = 4;
        private const int ItemCollapsingID = 5;
        private const int ItemExpandedID = 6;
        private const int ItemExpandingID = 7;
        private const int ItemHoveredID = 8;
        private const int ItemUnhoveredID = 9;
        private const int ItemSelectedID = 10;
        private const int ItemSelectingID = 11;
        private const int ItemPopulatedID = 12;
        private const int ItemPopulatingID = 13;

        // Must equal the element count of _namesLocal. The array is created with this size and an
        // initializer, so the compiler rejects the file if an event name is added without raising
        // this number.
        private const int NumberOfPropertiesLocal = 11;
        // Totals the local events, the base class's two, and one more slot: 11 + 2 + 1 = 14, which
        // is one more than the highest ID, 13. Being protected, it is visible to derived classes.
        protected const int NumberOfProperties = NumberOfPropertiesLocal + 2 + 1; //2 = Base class events, 1 base for index number+1

        // Shared by all instances. The names appear in ID order, ItemClick for 3 through
        // ItemPopulating for 13, so a new event needs its name inserted at the matching position.
        private static string[] _namesLocal = new string[NumberOfPropertiesLocal] {"ItemClick", 
                                                                                   "ItemCollapsed",
                                                                                   "ItemCollapsing",
                                                                                   "ItemExpanded", 
                                                                                   "ItemExpanding", 
                                                                                   "ItemHovered", 
                                                                                   "ItemUnhovered",
                                                                                   "ItemSelected", 
                                                                                   "ItemSelecting",
                                                                                   "ItemPopulated",
                                                                                   "ItemPopulating"};
        #endregion // Private Variables

		#region Constructor

        // Takes the bar itself as owner. PostBackAction later casts Owner to WebExplorerBar when
        // it reads the bar's postback flags.
        internal protected ExplorerBarClientEvents(WebExplorerBar owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // Runs after the base constructor has finished and gives the base the eleven local
            // names from the shared static array.
            AddNames(_namesLocal);
        }

        #endregion // Constructor

		#region Public Properties
        
		#region ItemClick
		/// <summary>
		/// Gets or sets the javascript code to execute wen the ItemClick event occurs.
		/// Affected by <see cref="ExplorerBarAutoPostBackFlags.ItemClick"/>.
		/// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemClick")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ItemClick
		{
			// Returns the handler script the base keeps under ID 3.
			get
			{
				return this.GetProperty( ItemClickID );
			}
			// Stores the script under ID 3. Whether a click also posts back is decided separately
			// in PostBackAction, from ExplorerBarAutoPostBackFlags.ItemClick, and only when the
			// bar's HasItemClick is true.
			set
			{
                this.SetProperty( ItemClickID, value );
			}
		} 
		#endregion // ItemClick

		#region ItemCollapsed
		/// <summary>
		/// Gets or sets the javascript code to execute wen the ItemCollapsed event occurs.
		/// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemCollapsed")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ItemCollapsed
        {
			// Reads the script stored under ID 4; its handler is declared to receive
			// ExplorerBarEventArgs.
			get
			{
                return this.GetProperty( ItemCollapsedID );
			}
			// Writes under ID 4. PostBackAction has no case for 4, so this event's postback
			// follows the base rule.
			set
			{
                this.SetProperty( ItemCollapsedID, value);
			}
		} 
		#endregion // ItemCollapsed

		#region ItemCollapsing
		/// <summary>
		/// Gets or sets the javascript code to execute wen the ItemCollapsing event occurs.
		/// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarCancelEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemCollapsing")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ItemCollapsing
		{
			// Reads the script under ID 5. Unlike ItemCollapsed, this handler is declared to
			// receive ExplorerBarCancelEventArgs.
			get
			{
                return this.GetProperty( ItemCollapsingID );
			}
			// Writes under ID 5, the same constant the getter reads; postback again falls to the
			// base rule.
			set
			{
                this.SetProperty( ItemCollapsingID, value );
			}
		} 
		#endregion // ItemCollapsing

		#region ItemExpanded
		/// <summary>
		/// Gets or sets the javascript code to execute wen the ItemExpanded event occurs.
		/// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemExpanded")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ItemExpanded
		{
			// Reads ID 6; the attribute declares ExplorerBarEventArgs for this script.
			get
			{
                return this.GetProperty( ItemExpandedID );
			}
			// Writes ID 6; postback for this event is left to the base rule in PostBackAction.
			set
			{
                this.SetProperty( ItemExpandedID, value );
			}
		} 
		#endregion // ItemExpanded

		#region ItemExpanding
		/// <summary>
		/// Gets or sets the javascript code to execute wen the ItemExpanding event occurs.
		/// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarCancelEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemExpanding")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ItemExpanding
		{
			// Reads ID 7, whose script is declared to receive ExplorerBarCancelEventArgs, like
			// ItemCollapsing.
			get
			{
                return this.GetProperty( ItemExpandingID );
			}
			// Writes ID 7; the getter above must keep using the same constant.
			set
			{
                this.SetProperty( ItemExpandingID, value );
			}
		} 
		#endregion // ItemExpanding

		#region ItemHovered
		/// <summary>
		/// Gets or sets the javascript code to execute when the ItemHovered event occurs.
		/// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemHovered")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ItemHovered
		{
			// Reads ID 8; the handler's declared arguments are ExplorerBarEventArgs.
			get
			{
                return this.GetProperty( ItemHoveredID );
			}
			// Writes ID 8; hover events have no bar-level flag, so PostBackAction sends ID 8 to
			// the base rule.
			set
			{
                this.SetProperty( ItemHoveredID, value );
			}
		} 
		#endregion // ItemHovered

		#region ItemUnhovered
		/// <summary>
		/// Gets or sets the javascript code to execute wen the ItemUnhovered event occurs.
		/// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemUnHovered")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ItemUnhovered
		{
			// Reads ID 9, the counterpart of ItemHovered at ID 8.
			get
			{
                return this.GetProperty( ItemUnhoveredID );
			}
			// Writes ID 9; as with ID 8, postback follows the base rule.
			set
			{
                this.SetProperty( ItemUnhoveredID, value );
			}
		}
		#endregion // ItemUnhovered

		#region ItemSelected
        /// <summary>
        /// Gets or sets the javascript code to execute wen the ItemSelected event occurs.
        /// Affected by <see cref="ExplorerBarAutoPostBackFlags.ItemSelected"/>.
        /// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarItemSelectedEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemSelected")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string ItemSelected
		{
			// Reads ID 10; its script is declared to receive ExplorerBarItemSelectedEventArgs.
			get
			{
                return this.GetProperty(ItemSelectedID);
			}
			// Writes ID 10. PostBackAction returns ExplorerBarAutoPostBackFlags.ItemSelected for
			// this ID with no further check, unlike ItemClick.
			set
			{
                this.SetProperty(ItemSelectedID, value );
			}
		} 
		#endregion // ItemSelected

        #region ItemSelecting
        /// <summary>
        /// Gets or sets the javascript code to execute wen the ItemSelecting event occurs.
        /// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarItemSelectedEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemSelecting")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string ItemSelecting
        {
            // Reads ID 11; the attribute declares ExplorerBarItemSelectedEventArgs here as well.
            get
            {
                return this.GetProperty(ItemSelectingID);
            }
            // Writes ID 11; ID 11 is not in PostBackAction's switch, so the base rule applies.
            set
            {
                this.SetProperty(ItemSelectingID, value);
            }
        }
        #endregion // ItemSelecting

        #region ItemPopulated
        /// <summary>
        /// Gets or sets the javascript code to execute wen the ItemPopulated event occurs.
        /// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemPopulated")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string ItemPopulated
        {
            // Reads ID 12, declared with ExplorerBarEventArgs.
            get
            {
                return this.GetProperty(ItemPopulatedID);
            }
            // Writes ID 12; postback follows the base rule.
            set
            {
                this.SetProperty(ItemPopulatedID, value);
            }
        }
        #endregion // ItemPopulated

        #region ItemPopulating
        /// <summary>
        /// Gets or sets the javascript code to execute wen the ItemPopulating event occurs.
        /// </summary>
        #region Exposed by 

        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebExplorerBar", "eventArgs", "Infragistics.Web.UI.ExplorerBarCancelEventArgs" })]
        [LocalizedDescription("LD_WEB_CE_ItemPopulating")]
        [SwitchToDesignView(true)]
        #endregion //Exposed by 
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        public string ItemPopulating
        {
            // Reads ID 13, the highest local ID, which NumberOfProperties exceeds by one.
            get
            {
                return this.GetProperty(ItemPopulatingID);
            }
            // Writes ID 13; the script is declared to receive ExplorerBarCancelEventArgs.
            set
            {
                this.SetProperty(ItemPopulatingID, value);
            }
        }
		#endregion // ItemPopulating

		#endregion //end Public Properties

		#region Internal/Protected Methods

        // Decides whether a client event posts back. ItemClick and ItemSelected are handled here; every other
        // event uses the base rule.
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // Matches the event ID against the two constants that have bar-level flags. Any other
            // ID, 4 to 9 or 11 to 13, goes past the switch.
            switch (indexOfClientEventName)
            {
                case ItemClickID:
                    // ItemClick uses the bar's flag only when HasItemClick is true. Otherwise
                    // break drops to the base rule, so a flag set to On has no effect here while
                    // HasItemClick is false.
                    if (((WebExplorerBar)Owner).HasItemClick)
                        return ((WebExplorerBar)Owner).AutoPostBackFlags.ItemClick;
                    break;
                case ItemSelectedID:
                    // ItemSelected always returns the bar's flag, which
                    // ExplorerBarAutoPostBackFlags defaults to Off.
                    return ((WebExplorerBar)Owner).AutoPostBackFlags.ItemSelected;
            }

            // Reached for every ID except ItemSelected, and for ItemClick when HasItemClick is
            // false.
            return base.PostBackAction(indexOfClientEventName);
        }

        #endregion // Internal/Protected Methods
	}
}
