/*
 * Holds, for a tree control, the names of the client-side script handlers for 42 client events,
 * one string property per event, and tells the postback logic which of those events may post back
 * to the server. Each event has a private integer ID from 3 to 44. Its property reads and writes
 * through the base class's GetProperty and SetProperty, keyed by that ID. Each constructor
 * registers the event names with AddNames in the same order as the IDs. PostBackAction checks the
 * owning tree's AutoPostBackFlags for nine of the events, and answers Off for the rest or when no
 * owner was given.
 */
using System;
using System.ComponentModel;

namespace Infragistics.Web.UI.NavigationControls
{
	/// <summary>
	/// Client events.
	/// </summary>
	public class DataTreeClientEvents : Infragistics.Web.UI.Framework.ClientEventsBase
	{
		// client events
		private const int KeyDownID	= 3;
		/// <summary>
		/// The key event IDs start at 3, and each ID after them is one higher, with no gap, up to
		/// 44. Every ID serves both as the storage key passed to GetProperty and SetProperty and as
		/// the value compared in PostBackAction, so no two events may share a value.
		/// </summary>
		private const int KeyPressID	= 4;
		private const int KeyUpID		= 5;
		
		/// <summary>
		/// Node interaction events take IDs 6 through 14. Of these, only NodeClick, NodeCollapsed
		/// and NodeExpanded are mapped by PostBackAction to the owner's postback flags.
		/// </summary>
		private const int NodeClickID = 6;
		private const int NodeCollapsedID = 7;
		private const int NodeCollapsingID = 8;
		private const int NodeExpandedID = 9;
		private const int NodeExpandingID = 10;
		private const int NodeHoveredID = 11;
		private const int NodeUnhoveredID = 12;
		private const int NodePopulatedID = 13;
		private const int NodePopulatingID = 14;

		/// <summary>
		/// Editing events take IDs 15 through 20, in the same order as their names in _namesLocal.
		/// Only NodeEditingTextChanged among them has a postback flag.
		/// </summary>
		private const int NodeEditingEnteredID = 15;
		private const int NodeEditingEnteringID = 16;
		private const int NodeEditingExitedID = 17;
		private const int NodeEditingExitingID = 18;
		private const int NodeEditingTextChangedID = 19;
		private const int NodeEditingTextChangingID = 20;

		/// <summary>
		/// IDs 21 through 44 cover selection, drag and drop, activation, checkbox, data binding,
		/// rendering and add/remove events, and keep the same step of one.
		/// </summary>
		private const int SelectionChangedID = 21;
		private const int SelectionChangingID = 22;
		private const int DragStartID = 23;
		private const int DragEnterID = 24;
		private const int DragMoveID = 25;
		private const int DragLeaveID = 26;
		private const int DragEndID = 27;
		private const int DragCancelID = 28;
		private const int NodeDroppingID = 29;
		private const int NodeDroppedID = 30;
		private const int ActivationChangedID = 31;
		private const int ActivationChangingID = 32;
		private const int CheckBoxSelectionChangedID = 33;
		private const int NodeCheckingID = 34;
		private const int DataBindingID = 35;
		private const int DataBoundID = 36;
		private const int NodeRenderingID = 37;
		private const int NodeRenderedID = 38;
		private const int NodeCollectionRenderingID = 39;
		private const int NodeCollectionRenderedID = 40;
		private const int NodeAddingID = 41;
		private const int NodeAddedID = 42;
		private const int NodeRemovingID = 43;
		/// <summary>
		/// NodeRemovedID is the highest ID. IDs 3 through 44 make 42 events, which matches the 42
		/// entries of _namesLocal and NumberOfPropertiesLocal (75 - 33 = 42). NumberOfProperties is
		/// 45, the next value after this ID.
		/// </summary>
		private const int NodeRemovedID = 44;

		// add new client events after this point. make sure to change the NumberOfPropertiesLocal

		// so that the new properties are included.
		private const int NumberOfPropertiesLocal = 75 - 33;




		// add new client events before this point.
		protected const int NumberOfProperties = 45;

		// type name of the design time editor for client side events.
		private const string ClientSideEventEditorType = "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// The owning tree, assigned only by the two-argument constructor. It stays null after the
		/// parameterless constructor, and PostBackAction then returns Off for every event.
		/// </summary>
		private WebDataTree _dataTree;

		/// <summary>
		/// Initializes a new instance of the DataTreeClientEvents class.
		/// </summary>
		public DataTreeClientEvents() : base(null, false)
		{
			// Registers the 42 event names with the base class. _namesLocal lists them in the same
			// order as the ID constants, so the name at position i pairs with ID i + 3: KeyDown at
			// 0 pairs with 3, and NodeRemoved at 41 pairs with 44. Inserting or reordering a name
			// without moving the IDs breaks that pairing. This constructor passes a null owner to
			// the base.
			this.AddNames(_namesLocal);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">The owner WebDataTree object.</param>
		/// <param name="trackViewState">Whether the view state is tracked.</param>
		public DataTreeClientEvents(WebDataTree owner, bool trackViewState) : base(owner, trackViewState)
		{
			// Registers the same names in the same order as the parameterless constructor, after
			// the base has received the owner and the trackViewState choice.
			this.AddNames(_namesLocal);
			// The owner is also kept here with its tree type, so that PostBackAction can read its
			// AutoPostBackFlags.
			_dataTree = owner;
		}

		// collection of local names.
		private static string[] _namesLocal = new string[]{
										  "KeyDown","KeyPress","KeyUp"
										  , "NodeClick", "NodeCollapsed", "NodeCollapsing"
										  , "NodeExpanded", "NodeExpanding", "NodeHovered"
										  , "NodeUnhovered", "NodePopulated", "NodePopulating"

										  , "NodeEditingEntered", "NodeEditingEntering", "NodeEditingExited"
										  , "NodeEditingExiting", "NodeEditingTextChanged", "NodeEditingTextChanging"
										  
										  , "SelectionChanged", "SelectionChanging", "DragStart"
										  , "DragEnter", "DragMove", "DragLeave", "DragEnd"
										  , "DragCancel", "NodeDropping", "NodeDropped"
										  , "ActivationChanged", "ActivationChanging", "CheckBoxSelectionChanged"
										  , "NodeChecking", "DataBinding", "DataBound"
										  , "NodeRendering", "NodeRendered", "NodeCollectionRendering"
										  , "NodeCollectionRendered", "NodeAdding", "NodeAdded", "NodeRemoving"
										  , "NodeRemoved"
		};


		#region KeyDown

		/// <summary>
		/// KeyDown stores its handler string under ID 3. DefaultValue("") marks the empty string as
		/// the design-time default. The Editor attribute opens the type named by
		/// ClientSideEventEditorType. ClientSideEventArguments declares the sender as the tree and
		/// eventArgs as DataTreeNodeEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_KeyDown"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string KeyDown
		{
			// The accessors hold no logic of their own. The value is kept by the base class's
			// GetProperty and SetProperty, keyed by KeyDownID, and every property below follows
			// the same pattern with its own ID.
			get
			{
				return this.GetProperty(KeyDownID);
			}
			set
			{
				this.SetProperty(KeyDownID, value);
			}
		} 
		#endregion //KeyDown

		#region KeyPress

		/// <summary>
		/// KeyPress uses ID 4 and the same node event argument type as the other key events. It has
		/// no postback flag, so PostBackAction returns Off for it.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_KeyPress"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string KeyPress
		{
			get
			{
				return this.GetProperty(KeyPressID);
			}
			set
			{
				this.SetProperty(KeyPressID, value);
			}
		} 
		#endregion //KeyPress

		#region KeyUp

		/// <summary>
		/// KeyUp uses ID 5 and, like KeyDown and KeyPress, never triggers a postback.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_KeyUp"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string KeyUp
		{
			get
			{
				return this.GetProperty(KeyUpID);
			}
			set
			{
				this.SetProperty(KeyUpID, value);
			}
		} 
		#endregion //KeyUp

		#region NodeClick

		/// <summary>
		/// NodeClick uses ID 6. It is one of the nine events for which PostBackAction returns a
		/// flag from the owner, in this case AutoPostBackFlags.NodeClick.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeClick"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeClick
		{
			get
			{
				return this.GetProperty(NodeClickID);
			}
			set
			{
				this.SetProperty(NodeClickID, value);
			}
		} 
		#endregion //NodeClick

		#region NodeCollapsed

		/// <summary>
		/// NodeCollapsed uses ID 7 and is mapped to the owner's NodeCollapsed postback flag. Its
		/// counterpart NodeCollapsing has no such mapping.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeCollapsed"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeCollapsed
		{
			get
			{
				return this.GetProperty(NodeCollapsedID);
			}
			set
			{
				this.SetProperty(NodeCollapsedID, value);
			}
		} 
		#endregion //NodeCollapsed

		#region NodeCollapsing

		/// <summary>
		/// NodeCollapsing uses ID 8 and takes DataTreeNodeEventArgs like the collapsed event. No
		/// postback flag is checked for it.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeCollapsing"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeCollapsing
		{
			get
			{
				return this.GetProperty(NodeCollapsingID);
			}
			set
			{
				this.SetProperty(NodeCollapsingID, value);
			}
		} 
		#endregion //NodeCollapsing

		#region NodeExpanded

		/// <summary>
		/// NodeExpanded uses ID 9 and is mapped to the owner's NodeExpanded postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeExpanded"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeExpanded
		{
			get
			{
				return this.GetProperty(NodeExpandedID);
			}
			set
			{
				this.SetProperty(NodeExpandedID, value);
			}
		} 
		#endregion //NodeExpanded

		#region NodeExpanding

		/// <summary>
		/// NodeExpanding uses ID 10 and, unlike NodeExpanded, always yields Off from
		/// PostBackAction.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeExpanding"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeExpanding
		{
			get
			{
				return this.GetProperty(NodeExpandingID);
			}
			set
			{
				this.SetProperty(NodeExpandingID, value);
			}
		} 
		#endregion //NodeExpanding

		#region NodeHovered

		/// <summary>
		/// NodeHovered uses ID 11 and has no postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeHovered"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeHovered
		{
			get
			{
				return this.GetProperty(NodeHoveredID);
			}
			set
			{
				this.SetProperty(NodeHoveredID, value);
			}
		} 
		#endregion //NodeHovered

		#region NodeUnhovered

		/// <summary>
		/// NodeUnhovered uses ID 12 and has no postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeUnhovered"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeUnhovered
		{
			get
			{
				return this.GetProperty(NodeUnhoveredID);
			}
			set
			{
				this.SetProperty(NodeUnhoveredID, value);
			}
		} 
		#endregion //NodeUnhovered

		#region NodePopulated

		/// <summary>
		/// NodePopulated uses ID 13. Like NodePopulating, it has no postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodePopulated"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodePopulated
		{
			get
			{
				return this.GetProperty(NodePopulatedID);
			}
			set
			{
				this.SetProperty(NodePopulatedID, value);
			}
		} 
		#endregion //NodePopulated

		#region NodePopulating
		/// <summary>
		/// Returns/sets the name of the function to be invoked at the client when the <see cref="WebDataTree"/>
		/// starts populating nodes.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodePopulating"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodePopulating
		{
			// Reads the handler stored under ID 14, the last of the node interaction IDs.
			get
			{
				return this.GetProperty(NodePopulatingID);
			}
			set
			{
				this.SetProperty(NodePopulatingID, value);
			}
		} 
		#endregion //NodePopulating

		#region NodeEditingEntered

		/// <summary>
		/// NodeEditingEntered uses ID 15 and declares NodeEditingEventArgs. The paired -ing event
		/// declares the CancelNodeEditingEventArgs type instead.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeEditingEntered"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.NodeEditingEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeEditingEntered
		{
			get
			{
				return this.GetProperty(NodeEditingEnteredID);
			}
			set
			{
				this.SetProperty(NodeEditingEnteredID, value);
			}
		} 
		#endregion //NodeEditingEntered

		#region NodeEditingEntering

		/// <summary>
		/// NodeEditingEntering uses ID 16 and declares CancelNodeEditingEventArgs, the argument
		/// type shared with NodeEditingExiting.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeEditingEntering"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.CancelNodeEditingEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeEditingEntering
		{
			get
			{
				return this.GetProperty(NodeEditingEnteringID);
			}
			set
			{
				this.SetProperty(NodeEditingEnteringID, value);
			}
		} 
		#endregion //NodeEditingEntering

		#region NodeEditingExited

		/// <summary>
		/// NodeEditingExited uses ID 17 and declares NodeEditingEventArgs, like NodeEditingEntered.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeEditingExited"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.NodeEditingEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeEditingExited
		{
			get
			{
				return this.GetProperty(NodeEditingExitedID);
			}
			set
			{
				this.SetProperty(NodeEditingExitedID, value);
			}
		} 
		#endregion //NodeEditingExited

		#region NodeEditingExiting

		/// <summary>
		/// NodeEditingExiting uses ID 18 and declares CancelNodeEditingEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeEditingExiting"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.CancelNodeEditingEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeEditingExiting
		{
			get
			{
				return this.GetProperty(NodeEditingExitingID);
			}
			set
			{
				this.SetProperty(NodeEditingExitingID, value);
			}
		} 
		#endregion //NodeEditingExiting

		#region NodeEditingTextChanged

		/// <summary>
		/// NodeEditingTextChanged uses ID 19 and declares TextChangeEventArgs. It is the only
		/// editing event that PostBackAction maps, to the owner's NodeEditingTextChanged flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeEditingTextChanged"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.TextChangeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeEditingTextChanged
		{
			get
			{
				return this.GetProperty(NodeEditingTextChangedID);
			}
			set
			{
				this.SetProperty(NodeEditingTextChangedID, value);
			}
		} 
		#endregion //NodeEditingTextChanged

		#region NodeEditingTextChanging

		/// <summary>
		/// NodeEditingTextChanging uses ID 20 and shares the TextChangeEventArgs type with
		/// NodeEditingTextChanged, but it has no postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeEditingTextChanging"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.TextChangeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeEditingTextChanging
		{
			get
			{
				return this.GetProperty(NodeEditingTextChangingID);
			}
			set
			{
				this.SetProperty(NodeEditingTextChangingID, value);
			}
		} 
		#endregion //NodeEditingTextChanging

		#region SelectionChanged

		/// <summary>
		/// SelectionChanged uses ID 21 and declares DataTreeSelectionEventArgs. It is mapped to the
		/// owner's SelectionChanged postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_SelectionChanged"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeSelectionEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string SelectionChanged
		{
			get
			{
				return this.GetProperty(SelectionChangedID);
			}
			set
			{
				this.SetProperty(SelectionChangedID, value);
			}
		} 
		#endregion //SelectionChanged

		#region SelectionChanging

		/// <summary>
		/// SelectionChanging uses ID 22 with the same selection argument type, and never posts back
		/// through PostBackAction.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_SelectionChanging"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeSelectionEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string SelectionChanging
		{
			get
			{
				return this.GetProperty(SelectionChangingID);
			}
			set
			{
				this.SetProperty(SelectionChangingID, value);
			}
		} 
		#endregion //SelectionChanging

		#region CheckBoxSelectionChanged

		/// <summary>
		/// CheckBoxSelectionChanged uses ID 33 although it is declared among lower IDs. Declaration
		/// order has no effect, because each property names its own ID. It declares
		/// DataTreeCheckBoxSelectionEventArgs and is mapped to the owner's CheckBoxSelectionChanged
		/// flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_CheckBoxSelectionChanged"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeCheckBoxSelectionEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string CheckBoxSelectionChanged
		{
			get
			{
				return this.GetProperty(CheckBoxSelectionChangedID);
			}
			set
			{
				this.SetProperty(CheckBoxSelectionChangedID, value);
			}
		} 
		#endregion //CheckBoxSelectionChanged

		#region NodeChecking

		/// <summary>
		/// NodeChecking uses ID 34, declares the plain DataTreeNodeEventArgs and has no postback
		/// flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeChecking"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeChecking
		{
			get
			{
				return this.GetProperty(NodeCheckingID);
			}
			set
			{
				this.SetProperty(NodeCheckingID, value);
			}
		} 
		#endregion // NodeChecking

		#region DragStart

		/// <summary>
		/// DragStart uses ID 23 and declares DataTreeDragMoveEventArgs, the same argument type as
		/// DragMove.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragStart"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragMoveEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DragStart
		{
			get
			{
				return this.GetProperty(DragStartID);
			}
			set
			{
				this.SetProperty(DragStartID, value);
			}
		} 
		#endregion

		#region DragMove

		/// <summary>
		/// DragMove uses ID 25 and is declared before DragEnter, which uses 24. It declares
		/// DataTreeDragMoveEventArgs, while the other drag events declare
		/// DataTreeDragDropEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragOver"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragMoveEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DragMove
		{
			get
			{
				return this.GetProperty(DragMoveID);
			}
			set
			{
				this.SetProperty(DragMoveID, value);
			}
		} 
		#endregion 

		#region DragEnter

		/// <summary>
		/// DragEnter uses ID 24 and declares DataTreeDragDropEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragEnter"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DragEnter
		{
			get
			{
				return this.GetProperty(DragEnterID);
			}
			set
			{
				this.SetProperty(DragEnterID, value);
			}
		} 
		#endregion

		#region DragLeave

		/// <summary>
		/// DragLeave uses ID 26 and declares DataTreeDragDropEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragLeave"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DragLeave
		{
			get
			{
				return this.GetProperty(DragLeaveID);
			}
			set
			{
				this.SetProperty(DragLeaveID, value);
			}
		} 
		#endregion DragLeave

		#region DragEnd

		/// <summary>
		/// DragEnd uses ID 27. Like every drag event, it has no postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragEnd"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DragEnd
		{
			get
			{
				return this.GetProperty(DragEndID);
			}
			set
			{
				this.SetProperty(DragEndID, value);
			}
		} 
		#endregion DragEnd

		#region DragCancel

		/// <summary>
		/// DragCancel uses ID 28 and declares DataTreeDragDropEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragCancel"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DragCancel
		{
			get
			{
				return this.GetProperty(DragCancelID);
			}
			set
			{
				this.SetProperty(DragCancelID, value);
			}
		} 
		#endregion DragCancel

		#region NodeDrop

		/// <summary>
		/// NodeDropping uses ID 29 and shares the drag-drop argument type with NodeDropped, but
		/// only NodeDropped is mapped for postback.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragDroping"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeDropping
		{
			get
			{
				return this.GetProperty(NodeDroppingID);
			}
			set
			{
				this.SetProperty(NodeDroppingID, value);
			}
		} 
		#endregion 

		#region NodeDropped
		/// <summary>
		/// NodeDropped uses ID 30 and is mapped to the owner's NodeDropped postback flag. It is the
		/// last ID that PostBackAction checks.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DragDroped"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeDragDropEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeDropped
		{
			get
			{
				return this.GetProperty(NodeDroppedID);
			}
			set
			{
				this.SetProperty(NodeDroppedID, value);
			}
		} 
		#endregion 

		#region ActivationChanged

		/// <summary>
		/// ActivationChanged uses ID 31 and declares DataTreeActivationEventArgs. It has no
		/// postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_ActivationChanged"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeActivationEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string ActivationChanged
		{
			get
			{
				return this.GetProperty(ActivationChangedID);
			}
			set
			{
				this.SetProperty(ActivationChangedID, value);
			}
		}
		#endregion

		#region ActivationChanging

		/// <summary>
		/// ActivationChanging uses ID 32 and declares the same activation argument type.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_ActivationChanging"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeActivationEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string ActivationChanging
		{
			get
			{
				return this.GetProperty(ActivationChangingID);
			}
			set
			{
				this.SetProperty(ActivationChangingID, value);
			}
		} 
		#endregion

		#region DataBinding
		/// <summary>
		/// DataBinding uses ID 35 and declares DataTreeNodeRangeEventArgs, an argument type shared
		/// with DataBound and the node collection rendering events.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DataBinding"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DataBinding
		{
			get
			{
				return this.GetProperty(DataBindingID);
			}
			set
			{
				this.SetProperty(DataBindingID, value);
			}
		} 
		#endregion

		#region DataBound
		/// <summary>
		/// DataBound uses ID 36 and declares DataTreeNodeRangeEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_DataBound"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string DataBound
		{
			get
			{
				return this.GetProperty(DataBoundID);
			}
			set
			{
				this.SetProperty(DataBoundID, value);
			}
		} 
		#endregion

		#region NodeRendering
		/// <summary>
		/// NodeRendering uses ID 37 and declares the single-node DataTreeNodeEventArgs, unlike the
		/// collection rendering events.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeRendering"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeRendering
		{
			get
			{
				return this.GetProperty(NodeRenderingID);
			}
			set
			{
				this.SetProperty(NodeRenderingID, value);
			}
		} 
		#endregion

		#region NodeRendered
		/// <summary>
		/// NodeRendered uses ID 38 and declares DataTreeNodeEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeRendered"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeRendered
		{
			get
			{
				return this.GetProperty(NodeRenderedID);
			}
			set
			{
				this.SetProperty(NodeRenderedID, value);
			}
		} 
		#endregion

		#region NodeCollectionRendering
		/// <summary>
		/// NodeCollectionRendering uses ID 39 and declares DataTreeNodeRangeEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeCollectionRendering"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeCollectionRendering
		{
			get
			{
				return this.GetProperty(NodeCollectionRenderingID);
			}
			set
			{
				this.SetProperty(NodeCollectionRenderingID, value);
			}
		} 
		#endregion

		#region NodeCollectionRendered
		/// <summary>
		/// NodeCollectionRendered uses ID 40 and declares DataTreeNodeRangeEventArgs.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeCollectionRendered"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeRangeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeCollectionRendered
		{
			get
			{
				return this.GetProperty(NodeCollectionRenderedID);
			}
			set
			{
				this.SetProperty(NodeCollectionRenderedID, value);
			}
		} 
		#endregion

		#region NodeAdding
		/// <summary>
		/// NodeAdding uses ID 41 and has no postback flag. Its counterpart NodeAdded has one.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeAdding"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeAdding
		{
			get
			{
				return this.GetProperty(NodeAddingID);
			}
			set
			{
				this.SetProperty(NodeAddingID, value);
			}
		} 
		#endregion

		#region NodeAdded
		/// <summary>
		/// NodeAdded uses ID 42 and is mapped to the owner's NodeAdded postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeAdded"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeAdded
		{
			get
			{
				return this.GetProperty(NodeAddedID);
			}
			set
			{
				this.SetProperty(NodeAddedID, value);
			}
		} 
		#endregion

		#region NodeRemoving
		/// <summary>
		/// NodeRemoving uses ID 43 and declares DataTreeNodeEventArgs. It has no postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeRemoving"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeRemoving
		{
			get
			{
				return this.GetProperty(NodeRemovingID);
			}
			// Writes ID 43 through the base class's SetProperty, the same path every setter in the
			// class takes.
			set
			{
				this.SetProperty(NodeRemovingID, value);
			}
		} 
		#endregion

		#region NodeRemoved
		/// <summary>
		/// NodeRemoved uses ID 44, the highest ID, and is mapped to the owner's NodeRemoved
		/// postback flag.
		/// </summary>
		[
		LocalizedDescription("LD_DT_CE_NodeRemoved"),
		DefaultValue("")
		, NotifyParentProperty(true)
		, Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))
		, Infragistics.Web.UI.Framework.ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.WebDataTree", "eventArgs", "Infragistics.Web.UI.DataTreeNodeEventArgs" })
		, Infragistics.Web.UI.Framework.SwitchToDesignView(true)
		]
		public string NodeRemoved
		{
			get
			{
				return this.GetProperty(NodeRemovedID);
			}
			set
			{
				this.SetProperty(NodeRemovedID, value);
			}
		} 
		#endregion

		/// <summary>
		/// Should autopostback for given local index be allowed.
		/// </summary>
		/// <param name="indexOfClientEventName">The index which to check for.</param>
		protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			// Without an owner there are no flags to read, so every index falls through to Off.
			if ( _dataTree != null )
			{
				// The index is compared against the same ID constants the properties use. For
				// example, 6 matches NodeClickID and returns the owner's NodeClick flag unchanged.
				if ( indexOfClientEventName == DataTreeClientEvents.NodeClickID)
					return _dataTree.AutoPostBackFlags.NodeClick;

				// ID 19 returns the owner's NodeEditingTextChanged flag. Its neighbour,
				// NodeEditingTextChanging (20), matches no branch.
				if ( indexOfClientEventName == DataTreeClientEvents.NodeEditingTextChangedID)
					return _dataTree.AutoPostBackFlags.NodeEditingTextChanged;

				if ( indexOfClientEventName == DataTreeClientEvents.SelectionChangedID)
					return _dataTree.AutoPostBackFlags.SelectionChanged;

				if ( indexOfClientEventName == DataTreeClientEvents.CheckBoxSelectionChangedID)
					return _dataTree.AutoPostBackFlags.CheckBoxSelectionChanged;

				// Only the -ed side of expand and collapse is checked. NodeExpanding (10) and
				// NodeCollapsing (8) reach the final Off.
				if ( indexOfClientEventName == DataTreeClientEvents.NodeExpandedID)
					return _dataTree.AutoPostBackFlags.NodeExpanded;

				if ( indexOfClientEventName == DataTreeClientEvents.NodeCollapsedID)
					return _dataTree.AutoPostBackFlags.NodeCollapsed;

				// NodeAdded (42) and NodeRemoved (44) are checked, but their -ing events, 41 and
				// 43, are not.
				if ( indexOfClientEventName == DataTreeClientEvents.NodeAddedID)
					return _dataTree.AutoPostBackFlags.NodeAdded;

				if ( indexOfClientEventName == DataTreeClientEvents.NodeRemovedID)
					return _dataTree.AutoPostBackFlags.NodeRemoved;

				// The ninth and last mapped event. NodeDropping (29) and all other drag events are
				// absent and fall through.
				if ( indexOfClientEventName == DataTreeClientEvents.NodeDroppedID)
					return _dataTree.AutoPostBackFlags.NodeDropped;
			}

			// This is reached for any ID not listed above, for example DragMove (25) or DataBound
			// (36), and also for any value outside 3 through 44.
			return AutoPostBackFlag.Off;
		}

	}
}
