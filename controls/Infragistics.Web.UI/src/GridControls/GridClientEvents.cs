using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.ListControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Client event container for <see cref="WebDataGrid"/>.
	/// </summary>
	public class GridClientEvents : ClientEventsBase
	{
		
		#region Constructor

		/// <summary>
		/// Instantiates a new instance of the <see cref="GridClientEvents"/> class.
		/// </summary>
		/// <param name="owner">The <see cref="WebDataGrid"/> object to which this client events collection container is attached.</param>
		/// <param name="trackViewState">True if the view state is to be tracked. False if the view state is to be ignored.</param>
		protected internal GridClientEvents(WebDataGrid owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			// Registers this grid's event names so the IDs below map to them. This has to run in
			// the constructor so the names are in place before any property is read or written.
			AddNames(_namesLocal);
		}

		#endregion // Constructor

		#region Properties

		#region KeyDown

		/// <summary>
		/// Gets/sets the client-side event that occurs when a key is down.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.BrowserEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyDown")]
		[SwitchToDesignView(true)]
		public string KeyDown
		{
			// Reads the handler name stored in the KeyDown slot. Per DefaultValue, an unset
			// handler is "".
			get { return this.GetProperty(KeyDownID); }
			// Stores the handler name by slot. KeyDown never posts back, whatever value is set
			// here.
			set { this.SetProperty(KeyDownID, value); }
		}

		#endregion // KeyDown

		#region KeyPress

		/// <summary>
		/// Gets/sets the client-side event that occurs when a key is pressed.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.BrowserEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyPress")]
		[SwitchToDesignView(true)]
		public string KeyPress
		{
			// Slot 4. Postback behaviour for this event is decided by the base rule.
			get { return this.GetProperty(KeyPressID); }
			set { this.SetProperty(KeyPressID, value); }
		}

		#endregion // KeyPress

		#region KeyUp

		/// <summary>
		/// Gets/sets the client-side event that occurs when a key is up.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.BrowserEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsKeyUp")]
		[SwitchToDesignView(true)]
		public string KeyUp
		{
			// Slot 5, the last of the three key events.
			get { return this.GetProperty(KeyUpID); }
			set { this.SetProperty(KeyUpID, value); }
		}

		#endregion // KeyUp

		#region MouseOver

		/// <summary>
		/// Gets/sets the client-side event that occurs when the mouse is over the row.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseOver")]
		[SwitchToDesignView(true)]
		public string MouseOver
		{
			// Slot 6. The mouse events take ItemEventArgs, not BrowserEventArgs like the key
			// events.
			get { return this.GetProperty(MouseOverID); }
			set { this.SetProperty(MouseOverID, value); }
		}

		#endregion // MouseOver

		#region MouseOut

		/// <summary>
		/// Gets/sets the client-side event that occurs when the mouse is out of the row.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseOut")]
		[SwitchToDesignView(true)]
		public string MouseOut
		{
			// Slot 7.
			get { return this.GetProperty(MouseOutID); }
			set { this.SetProperty(MouseOutID, value); }
		}

		#endregion // MouseOut

		#region MouseMove

		/// <summary>
		/// Gets/sets the client-side event that occurs when the mouse is moved.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseMove")]
		[SwitchToDesignView(true)]
		public string MouseMove
		{
			// Slot 8.
			get { return this.GetProperty(MouseMoveID); }
			set { this.SetProperty(MouseMoveID, value); }
		}

		#endregion // MouseMove

		#region MouseDown

		/// <summary>
		/// Gets/sets the client-side event that occurs when the mouse is down in the row.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseDown")]
		[SwitchToDesignView(true)]
		public string MouseDown
		{
			// Slot 9.
			get { return this.GetProperty(MouseDownID); }
			set { this.SetProperty(MouseDownID, value); }
		}

		#endregion // MouseDown

		#region MouseUp

		/// <summary>
		/// Gets/sets the client-side event that occurs when the mouse is up in the row.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsMouseUp")]
		[SwitchToDesignView(true)]
		public string MouseUp
		{
			// Slot 10.
			get { return this.GetProperty(MouseUpID); }
			set { this.SetProperty(MouseUpID, value); }
		}

		#endregion // MouseUp

		#region ContextMenu

		/// <summary>
		/// Gets/sets the client-side event that occurs on ContextMenu.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsContextMenu")]
		[SwitchToDesignView(true)]
		public string ContextMenu
		{
			// Slot 12. It is declared before Click here, but in _namesLocal it follows Click,
			// which matches the IDs.
			get { return this.GetProperty(ContextMenuID); }
			set { this.SetProperty(ContextMenuID, value); }
		}

		#endregion // ContextMenu

		#region Click

		/// <summary>
		/// Gets/sets the client-side event that occurs when a cell, group-by row or summary row is clicked.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsClick")]
		[SwitchToDesignView(true)]
		public string Click
		{
			// Slot 11.
			get { return this.GetProperty(ClickID); }
			set { this.SetProperty(ClickID, value); }
		}

		#endregion // Click

		#region DoubleClick

		/// <summary>
		/// Gets/sets the client-side event that occurs when a cell, group-by row or summary row is double-clicked.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.ItemEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsDoubleClick")]
		[SwitchToDesignView(true)]
		public string DoubleClick
		{
			// Slot 13.
			get { return this.GetProperty(DoubleClickID); }
			set { this.SetProperty(DoubleClickID, value); }
		}

		#endregion // DoubleClick

		#region DataBinding

		/// <summary>
		/// Gets/sets the client event that is raised just before the grid is data bound.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.CancelEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsDataBinding")]
		[SwitchToDesignView(true)]
		public string DataBinding
		{
			// Slot 14. The handler receives CancelEventArgs, so client code can cancel before
			// binding.
			get { return this.GetProperty(DataBindingID); }
			set { this.SetProperty(DataBindingID, value); }
		}

		#endregion // DataBinding

		#region DataBound

		/// <summary>
		/// Gets/sets the client event that is raised when the grid is data bound.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsDataBound")]
		[SwitchToDesignView(true)]
		public string DataBound
		{
			// Slot 15. Only the sender is passed, with no event args.
			get { return this.GetProperty(DataBoundID); }
			set { this.SetProperty(DataBoundID, value); }
		}

		#endregion // DataBound

		#region HeaderCheckBoxClicking

		/// <summary>
		/// Gets/sets the name of the client event raised when the user clicks on the checkbox in the header
		/// of a <see cref="TemplateDataField"/> which results in a <see cref="HeaderCheckBoxPosition"/> 
		/// of Top or Bottom.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.CancelHeaderCheckBoxEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsHeaderCheckBoxClicking")]
		[SwitchToDesignView(true)]
		public string HeaderCheckBoxClicking
		{
			// Slot 16. The handler receives cancellable args. Its postback behaviour is not
			// special-cased in PostBackAction.
			get { return this.GetProperty(HeaderCheckBoxClickingID); }
			set { this.SetProperty(HeaderCheckBoxClickingID, value); }
		}

		#endregion //HeaderCheckBoxClicking

		#region HeaderCheckBoxClicked
		/// <summary>
		/// Gets/sets the name of the client event raised when the checkbox in the header of a 
		/// <see cref="TemplateDataField"/> which results in a <see cref="HeaderCheckBoxPosition"/> of Top or Bottom is
		/// clicked and checked.
		/// </summary>
		[Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] { 
			"sender", "Infragistics.Web.UI.WebDataGrid", 
			"eventArgs", "Infragistics.Web.UI.HeaderCheckBoxEventArgs" })]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_GridEventsHeaderCheckBoxClicked")]
		[SwitchToDesignView(true)]
		public string HeaderCheckBoxClicked
		{
			// Slot 17. Whether this event posts back is decided in PostBackAction from the grid's
			// AutoPostBackFlags and EnableAjax.
			get { return this.GetProperty(HeaderCheckBoxClickedID); }
			set { this.SetProperty(HeaderCheckBoxClickedID, value); }
		}
		#endregion //HeaderCheckBoxClicked

		#endregion // Properties

		#region Methods

		#region Protected Methods

		#region PostBackAction
		/// <summary>
		/// Returns a flag indicating if client side event supports postback.
		/// </summary>
		/// <param name="indexOfClientEventName">Index of the client event name..</param>
		/// <returns>
		/// Type of postback action used. 
		/// </returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// we toggle some events based on other settings on the Grid, like AutoPostBack,
			// so let's check for those that need special handling
			if (indexOfClientEventName == KeyDownID)
			{
				// the KeyDown client event doesn't trigger any postbacks
				return AutoPostBackFlag.Off;
			}

			// Whether the header checkbox posts back depends on grid settings, so the base rule is
			// not used for this event.
			if (indexOfClientEventName == HeaderCheckBoxClickedID)
			{
				// If the owner's HeaderCheckBoxChecked flag is off, the event stays client-side
				// only, whatever the Ajax setting is.
				if (!((WebDataGrid)this.Owner).AutoPostBackFlags.HeaderCheckBoxChecked)
					return AutoPostBackFlag.Off;
				else
				{
					// With the flag on, the postback kind follows the grid's EnableAjax setting: a
					// full postback without Ajax, an async one with it.
					if (!((WebDataGrid)this.Owner).EnableAjax)
					{
						return AutoPostBackFlag.On;
					}
					else
					{
						return AutoPostBackFlag.Async;
					}
				}
			}

			// All other events, including HeaderCheckBoxClicking, fall back to the base class
			// rule.
			return base.PostBackAction(indexOfClientEventName);
		}
		#endregion //PostBackAction

		#endregion // Protected Methods

		#endregion // Methods

		#region Member Variables

		/// <summary>
		/// Entry order must match the ID constants below: the entry at position n belongs to ID
		/// KeyDownID + n. For example, "Click" sits at position 8, so its ID is 3 + 8 = 11. If this
		/// list is reordered without renumbering the IDs, properties read and write the wrong slot.
		/// </summary>
		private static string[] _namesLocal =
			new string[]
			{
				"KeyDown", "KeyPress", "KeyUp",
				"MouseOver", "MouseOut", "MouseMove", "MouseDown", "MouseUp",
				"Click", "ContextMenu", "DoubleClick",
				"DataBinding", "DataBound",
				"HeaderCheckBoxClicking", "HeaderCheckBoxClicked",
			};

		#endregion // Member Variables

		#region Constants

		/// <summary>
		/// The editor is named by an assembly-qualified string, so the design-time editor type is
		/// only resolved when a designer asks for it.
		/// </summary>
		private const string ClientSideEventEditorTypeName =
			"Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// IDs start at 3, not 0, so slots 0 to 2 are left below this class's first event. Each ID
		/// is the index passed to GetProperty, SetProperty and PostBackAction.
		/// </summary>
		private const int KeyDownID						= 3;
		private const int KeyPressID					= 4;
		private const int KeyUpID						= 5;
		private const int MouseOverID					= 6;
		private const int MouseOutID					= 7;
		private const int MouseMoveID					= 8;
		private const int MouseDownID					= 9;
		private const int MouseUpID						= 10;
		private const int ClickID						= 11;
		private const int ContextMenuID					= 12;
		private const int DoubleClickID					= 13;
		private const int DataBindingID					= 14;
		private const int DataBoundID					= 15;
		private const int HeaderCheckBoxClickingID		= 16;
		private const int HeaderCheckBoxClickedID		= 17;
		/// <summary>
		/// Counts the grid's own slots: 17 - 3 + 1 = 15, which must equal the length of
		/// _namesLocal. Add a new event after HeaderCheckBoxClickedID, or update this formula.
		/// </summary>
		private const int NumberOfPropertiesLocal		= HeaderCheckBoxClickedID - KeyDownID + 1;

		#endregion // Constants

		#region IGridClientEvents interface

		/// <summary>
		///	<para>Number of client event properties</para>
		/// </summary>
		protected const int NumberOfProperties			= NumberOfPropertiesLocal + KeyDownID;	// 18

		#endregion // IGridClientEvents interface
	}
}
