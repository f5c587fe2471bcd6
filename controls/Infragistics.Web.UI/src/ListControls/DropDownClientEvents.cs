/*
 * Exposes the drop-down control's client-side event handlers as thirty string properties. Each
 * property is stored in the base class's slot table under a fixed integer ID from 3 to 32. The
 * constructor registers the event names with the base class and keeps the owning drop-down, which
 * PostBackAction later reads to decide whether ValueChanged or SelectionChanged should cause a
 * postback. Every getter and setter goes through GetProperty and SetProperty with its own ID
 * constant, so the ID constants, the names array and the properties must stay consistent with one
 * another. The attributes on each property only describe the handler to design-time tooling: its
 * editor, its description key, its default and the client argument types.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;

#endregion

namespace Infragistics.Web.UI.ListControls
{
	#region DropDownClientEvents
	/// <summary>
	/// Holds the client-side event handlers of the drop down control.
	/// </summary>
	public class DropDownClientEvents : ClientEventsBase
	{
		#region Constants

		/// <summary>
		/// Each ID serves two purposes: it is the slot key passed to GetProperty and SetProperty,
		/// and it is the index that PostBackAction receives. The values run from 3 to 32 without
		/// gaps, so IDs 0 to 2 lie below this class's range. A new event needs the next free number
		/// (33), a matching name at the end of _namesLocal, and an update to both counts below.
		/// </summary>
		private const int ItemMouseDownID = 3;
		private const int ItemMouseOutID = 4;
		private const int ItemMouseOverID = 5;
		private const int ValueChangingID = 6;
		private const int ValueChangedID = 7;
		private const int FocusID = 8;
		private const int BlurID = 9;
		private const int SelectionChangingID = 10;
		private const int SelectionChangedID = 11;
		private const int DropDownClosingID = 12;
		private const int DropDownOpeningID = 13;
		private const int ItemsRequestedID = 14;
		private const int AutoFilterStartedID = 15;
		private const int AutoFilterStartingID = 16;
		private const int DropDownClosedID = 17;
		private const int DropDownOpenedID = 18;
		private const int InputMouseDownID = 19;
		private const int InputMouseOutID = 20;
		private const int InputMouseOverID = 21;
		private const int InputKeyDownID = 22;
		private const int InputKeyUpID = 23;
		private const int ItemAddedID = 24;
		private const int ItemRemovedID = 25;
		private const int ItemInsertedID = 26;
		private const int ActivationChangingID = 27;
		private const int ActivationChangedID = 28;
		private const int DataBindingID = 29;
		private const int DataBoundID = 30;
		private const int ItemRenderingID = 31;
		private const int ItemRenderedID = 32;
		/// <summary>
		/// Counts the thirty IDs 3 through 32 and the thirty entries of _namesLocal.
		/// NumberOfProperties (33) is this count plus the three IDs 0 to 2 that lie below the first
		/// local ID, that is 3 + 30. Both totals have to move together whenever an event is added
		/// or removed.
		/// </summary>
		private const int NumberOfPropertiesLocal = 30;

		/// <summary>
		/// The total number of client event properties.
		/// </summary>
		protected const int NumberOfProperties = 33;

		#endregion //Constants

		#region Member Variables

		/// <summary>
		/// Owning control, read only by PostBackAction for its AutoPostBack and AutoPostBackFlags
		/// settings. It is assigned once in the constructor and never replaced afterwards.
		/// </summary>
		private WebDropDown _dropDown;

		/// <summary>
		/// Names are listed in the same order as the ID constants, so the entry at position i
		/// belongs to ID 3 + i. For example, "ItemMouseDown" at position 0 pairs with ID 3, and
		/// "ItemRendered" at position 29 pairs with ID 32. Inserting a name out of this order would
		/// shift every later pairing. The array is static and never written after initialization,
		/// so all instances share it.
		/// </summary>
		private static string[] _namesLocal = new string[]
		{
			"ItemMouseDown", "ItemMouseOut", "ItemMouseOver", "ValueChanging", "ValueChanged",
			"Focus", "Blur", "SelectionChanging", "SelectionChanged", "DropDownClosing",
			"DropDownOpening", "ItemsRequested", "AutoFilterStarted", "AutoFilterStarting", "DropDownClosed",
			"DropDownOpened", "InputMouseDown", "InputMouseOut", "InputMouseOver", "InputKeyDown",
			"InputKeyUp", "ItemAdded", "ItemRemoved", "ItemInserted", "ActivationChanging",
			"ActivationChanged", "DataBinding", "DataBound", "ItemRendering", "ItemRendered"
		};

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the client events for the given drop down.
		/// </summary>
		protected internal DropDownClientEvents(WebDropDown owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			// Passes the thirty local names to the base class on every construction; the owner has
			// already gone to the base constructor as well.
			this.AddNames(_namesLocal);
			// Nothing else in the constructor reads this field; PostBackAction is the only member
			// of this class that uses it.
			this._dropDown = owner;
		}

		#endregion //Constructor

		#region Properties

		#region ItemMouseDown
		/// <summary>
		/// Client handler fired when the mouse is pressed over an item.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemMouseDown")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemMouseDown
		{
			// ID 3, the first of the item mouse events (3 to 5), all of which declare
			// DropDownControlEventArgs as the client argument type. DefaultValue("") tells
			// designers and serializers that an empty string is the unchanged state.
			get { return this.GetProperty(ItemMouseDownID); }
			set { this.SetProperty(ItemMouseDownID, value); }
		}
		#endregion //ItemMouseDown

		#region ItemMouseOut
		/// <summary>
		/// Client handler fired when the mouse leaves an item.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemMouseOut")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemMouseOut
		{
			// ID 4. Reads and writes both go to slot 4, and this class does not change the value
			// on the way in or out.
			get { return this.GetProperty(ItemMouseOutID); }
			set { this.SetProperty(ItemMouseOutID, value); }
		}
		#endregion //ItemMouseOut

		#region ItemMouseOver
		/// <summary>
		/// Client handler fired when the mouse moves over an item.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemMouseOver")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemMouseOver
		{
			// ID 5 ends the item mouse run. InputMouseDown, InputMouseOut and InputMouseOver (19
			// to 21) repeat the same pattern for the input element.
			get { return this.GetProperty(ItemMouseOverID); }
			set { this.SetProperty(ItemMouseOverID, value); }
		}
		#endregion //ItemMouseOver

		#region ValueChanging
		/// <summary>
		/// Client handler fired before the value changes.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ValueChanging")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs" })]
		[SwitchToDesignView(true)]
		public string ValueChanging
		{
			// ID 6, the "before" half of the value pair. Both this event and ValueChanged declare
			// DropDownEditEventArgs for the client handler, rather than the control-level
			// arguments that most events here use.
			get { return this.GetProperty(ValueChangingID); }
			set { this.SetProperty(ValueChangingID, value); }
		}
		#endregion //ValueChanging

		#region ValueChanged
		/// <summary>
		/// Client handler fired after the value changed.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ValueChanged")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs" })]
		[SwitchToDesignView(true)]
		public string ValueChanged
		{
			// ID 7 is the only index that PostBackAction checks against the owner's AutoPostBack,
			// so a postback can follow this event even when no per-event flag is set.
			get { return this.GetProperty(ValueChangedID); }
			set { this.SetProperty(ValueChangedID, value); }
		}
		#endregion //ValueChanged

		#region Focus
		/// <summary>
		/// Client handler fired when the control receives focus.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_Focus")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string Focus
		{
			// ID 8. Focus and Blur (9) have adjacent IDs and both carry DropDownControlEventArgs.
			get { return this.GetProperty(FocusID); }
			set { this.SetProperty(FocusID, value); }
		}
		#endregion //Focus

		#region Blur
		/// <summary>
		/// Client handler fired when the control loses focus.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_Blur")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string Blur
		{
			// ID 9. No postback rule names this ID, so PostBackAction returns Off for it.
			get { return this.GetProperty(BlurID); }
			set { this.SetProperty(BlurID, value); }
		}
		#endregion //Blur

		#region InputKeyDown
		/// <summary>
		/// Client handler fired when a key is pressed in the input.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_InputKeyDown")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string InputKeyDown
		{
			// Declared here but numbered 22. Property order in the source does not need to follow
			// the ID order, because each accessor names its own constant directly; only
			// _namesLocal must follow the numbering.
			get { return this.GetProperty(InputKeyDownID); }
			set { this.SetProperty(InputKeyDownID, value); }
		}
		#endregion //InputKeyDown

		#region InputKeyUp
		/// <summary>
		/// Client handler fired when a key is released in the input.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_InputKeyUp")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string InputKeyUp
		{
			// ID 23, paired with InputKeyDown (22); both declare DropDownControlEventArgs.
			get { return this.GetProperty(InputKeyUpID); }
			set { this.SetProperty(InputKeyUpID, value); }
		}
		#endregion //InputKeyUp

		#region SelectionChanging
		/// <summary>
		/// Client handler fired before the selection changes.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_SelectionChanging")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownSelectionEventArgs" })]
		[SwitchToDesignView(true)]
		public string SelectionChanging
		{
			// ID 10, the "before" half of the selection pair. Both halves declare
			// DropDownSelectionEventArgs.
			get { return this.GetProperty(SelectionChangingID); }
			set { this.SetProperty(SelectionChangingID, value); }
		}
		#endregion //SelectionChanging

		#region SelectionChanged
		/// <summary>
		/// Client handler fired after the selection changed.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_SelectionChanged")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownSelectionEventArgs" })]
		[SwitchToDesignView(true)]
		public string SelectionChanged
		{
			// ID 11 is the second index that PostBackAction recognises. Its postback behaviour
			// comes only from AutoPostBackFlags.SelectionChanged, and AutoPostBack on the owner
			// does not switch it on.
			get { return this.GetProperty(SelectionChangedID); }
			set { this.SetProperty(SelectionChangedID, value); }
		}
		#endregion //SelectionChanged

		#region DropDownClosing
		/// <summary>
		/// Client handler fired before the drop down closes.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_DropDownClosing")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs" })]
		[SwitchToDesignView(true)]
		public string DropDownClosing
		{
			// ID 12. The four open/close events (12, 13, 17 and 18) all declare
			// DropDownContainerEventArgs, unlike the item and input events.
			get { return this.GetProperty(DropDownClosingID); }
			set { this.SetProperty(DropDownClosingID, value); }
		}
		#endregion //DropDownClosing

		#region DropDownOpening
		/// <summary>
		/// Client handler fired before the drop down opens.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_DropDownOpening")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs" })]
		[SwitchToDesignView(true)]
		public string DropDownOpening
		{
			// ID 13. The closing/opening pair takes 12 and 13, while the closed/opened pair takes
			// 17 and 18, so the two pairs are not next to each other in the numbering.
			get { return this.GetProperty(DropDownOpeningID); }
			set { this.SetProperty(DropDownOpeningID, value); }
		}
		#endregion //DropDownOpening

		#region DropDownClosed
		/// <summary>
		/// Client handler fired after the drop down closed.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_DropDownClosed")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs" })]
		[SwitchToDesignView(true)]
		public string DropDownClosed
		{
			// ID 17, stored in its own slot, separate from DropDownClosing (12).
			get { return this.GetProperty(DropDownClosedID); }
			set { this.SetProperty(DropDownClosedID, value); }
		}
		#endregion //DropDownClosed

		#region DropDownOpened
		/// <summary>
		/// Client handler fired after the drop down opened.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_DropDownOpened")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownContainerEventArgs" })]
		[SwitchToDesignView(true)]
		public string DropDownOpened
		{
			// ID 18, which declares DropDownContainerEventArgs like the other three open/close
			// events.
			get { return this.GetProperty(DropDownOpenedID); }
			set { this.SetProperty(DropDownOpenedID, value); }
		}
		#endregion //DropDownOpened

		#region ItemsRequested
		/// <summary>
		/// Client handler fired when items have been requested.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemsRequested")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemsRequested
		{
			// ID 14, which declares the general DropDownControlEventArgs; no postback rule applies
			// to it.
			get { return this.GetProperty(ItemsRequestedID); }
			set { this.SetProperty(ItemsRequestedID, value); }
		}
		#endregion //ItemsRequested

		#region AutoFilterStarted
		/// <summary>
		/// Client handler fired after auto filtering started.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_AutoFilterStarted")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs" })]
		[SwitchToDesignView(true)]
		public string AutoFilterStarted
		{
			// ID 15. Here Started (15) is numbered before Starting (16), the reverse of the other
			// before/after pairs. The names array follows the same reversed order, so each name
			// still pairs with the right ID. Both declare DropDownEditEventArgs, like the value
			// pair.
			get { return this.GetProperty(AutoFilterStartedID); }
			set { this.SetProperty(AutoFilterStartedID, value); }
		}
		#endregion //AutoFilterStarted

		#region AutoFilterStarting
		/// <summary>
		/// Client handler fired before auto filtering starts.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_AutoFilterStarting")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownEditEventArgs" })]
		[SwitchToDesignView(true)]
		public string AutoFilterStarting
		{
			// ID 16, one above AutoFilterStarted, matching "AutoFilterStarting" at position 13 of
			// _namesLocal.
			get { return this.GetProperty(AutoFilterStartingID); }
			set { this.SetProperty(AutoFilterStartingID, value); }
		}
		#endregion //AutoFilterStarting

		#region InputMouseDown
		/// <summary>
		/// Client handler fired when the mouse is pressed over the input.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_InputMouseDown")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string InputMouseDown
		{
			// ID 19, the first of the three input mouse events.
			get { return this.GetProperty(InputMouseDownID); }
			set { this.SetProperty(InputMouseDownID, value); }
		}
		#endregion //InputMouseDown

		#region InputMouseOver
		/// <summary>
		/// Client handler fired when the mouse moves over the input.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_InputMouseOver")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string InputMouseOver
		{
			// ID 21, even though it is declared before InputMouseOut (20). The names array lists
			// "InputMouseOut" before "InputMouseOver", which matches the numbers rather than the
			// declaration order.
			get { return this.GetProperty(InputMouseOverID); }
			set { this.SetProperty(InputMouseOverID, value); }
		}
		#endregion //InputMouseOver

		#region InputMouseOut
		/// <summary>
		/// Client handler fired when the mouse leaves the input.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_InputMouseOut")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string InputMouseOut
		{
			// ID 20, sitting between InputMouseDown (19) and InputMouseOver (21).
			get { return this.GetProperty(InputMouseOutID); }
			set { this.SetProperty(InputMouseOutID, value); }
		}
		#endregion //InputMouseOut

		#region ItemAdded
		/// <summary>
		/// Client handler fired after an item was added.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemAdded")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemAdded
		{
			// ID 24. The three item collection events take IDs 24 to 26 in the order added,
			// removed, inserted.
			get { return this.GetProperty(ItemAddedID); }
			set { this.SetProperty(ItemAddedID, value); }
		}
		#endregion //ItemAdded

		#region ItemRemoved
		/// <summary>
		/// Client handler fired after an item was removed.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemRemoved")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemRemoved
		{
			// ID 25, which declares the same DropDownControlEventArgs as the other collection
			// events.
			get { return this.GetProperty(ItemRemovedID); }
			set { this.SetProperty(ItemRemovedID, value); }
		}
		#endregion //ItemRemoved

		#region ItemInserted
		/// <summary>
		/// Client handler fired after an item was inserted.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemInserted")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemInserted
		{
			// ID 26, the last of the collection events.
			get { return this.GetProperty(ItemInsertedID); }
			set { this.SetProperty(ItemInsertedID, value); }
		}
		#endregion //ItemInserted

		#region ActivationChanging
		/// <summary>
		/// Client handler fired before the active item changes.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ActivationChanging")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownActivationEventArgs" })]
		[SwitchToDesignView(true)]
		public string ActivationChanging
		{
			// ID 27. The activation pair is the only pair that declares
			// DropDownActivationEventArgs.
			get { return this.GetProperty(ActivationChangingID); }
			set { this.SetProperty(ActivationChangingID, value); }
		}
		#endregion //ActivationChanging

		#region ActivationChanged
		/// <summary>
		/// Client handler fired after the active item changed.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ActivationChanged")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownActivationEventArgs" })]
		[SwitchToDesignView(true)]
		public string ActivationChanged
		{
			// ID 28, the "after" half of the activation pair.
			get { return this.GetProperty(ActivationChangedID); }
			set { this.SetProperty(ActivationChangedID, value); }
		}
		#endregion //ActivationChanged

		#region DataBinding
		/// <summary>
		/// Client handler fired before data binding.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_DataBinding")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string DataBinding
		{
			// ID 29. Like every other property here, this is only a stored handler string; this
			// class does nothing else with data binding.
			get { return this.GetProperty(DataBindingID); }
			set { this.SetProperty(DataBindingID, value); }
		}
		#endregion //DataBinding

		#region DataBound
		/// <summary>
		/// Client handler fired after data binding.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_DataBound")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string DataBound
		{
			// ID 30, paired with DataBinding (29).
			get { return this.GetProperty(DataBoundID); }
			set { this.SetProperty(DataBoundID, value); }
		}
		#endregion //DataBound

		#region ItemRendering
		/// <summary>
		/// Client handler fired before an item is rendered.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemRendering")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemRendering
		{
			// ID 31, the "before" half of the rendering pair.
			get { return this.GetProperty(ItemRenderingID); }
			set { this.SetProperty(ItemRenderingID, value); }
		}
		#endregion //ItemRendering

		#region ItemRendered
		/// <summary>
		/// Client handler fired after an item was rendered.
		/// </summary>
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DD_CE_ItemRendered")]
		[DefaultValue("")]
		[ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDropDown", "eventArgs", "Infragistics.Web.UI.DropDownControlEventArgs" })]
		[SwitchToDesignView(true)]
		public string ItemRendered
		{
			// ID 32 is the highest local ID, and 32 + 1 = 33 equals NumberOfProperties.
			get { return this.GetProperty(ItemRenderedID); }
			set { this.SetProperty(ItemRenderedID, value); }
		}
		#endregion //ItemRendered

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the postback behavior for the client event at the given index.
		/// </summary>
		/// <param name="indexOfClientEventName">The index of the client event.</param>
		/// <returns>The postback flag for the event.</returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// This check comes first, so it overrides the flags. With AutoPostBack true, index 7
			// returns On even if AutoPostBackFlags.ValueChanged is Off. With AutoPostBack true and
			// index 11, control falls through to the SelectionChanged flag, because AutoPostBack
			// is tested only against ValueChangedID.
			if (this._dropDown.AutoPostBack && indexOfClientEventName == ValueChangedID)
				return AutoPostBackFlag.On;

			// Index 7 reaches this line only when AutoPostBack is false, and the flag value is
			// returned unchanged.
			if (indexOfClientEventName == ValueChangedID)
				return this._dropDown.AutoPostBackFlags.ValueChanged;

			// Index 11 never consults AutoPostBack; the result is whatever
			// AutoPostBackFlags.SelectionChanged holds.
			if (indexOfClientEventName == SelectionChangedID)
				return this._dropDown.AutoPostBackFlags.SelectionChanged;

			// Every other index gets Off, including the remaining twenty-eight local IDs and any
			// value outside 3 to 32.
			return AutoPostBackFlag.Off;
		}

		#endregion //Methods
	}
	#endregion //DropDownClientEvents
}
