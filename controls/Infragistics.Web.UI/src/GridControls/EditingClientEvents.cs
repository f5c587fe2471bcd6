using System;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;
using Infragistics.Web.UI.Framework.Data;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Contains client event names for the editing behavior.
	/// </summary>
	public class EditingClientEvents : BehaviorClientEventsBase
	{
		/// <summary>
		/// The IDs start at 3 because property slots 0 to 2 belong to BehaviorClientEventsBase,
		/// which NumberOfProperties reflects as local + 3. The order must match _namesLocal: slot 6
		/// pairs with "RowsDeleted", although the property is named RowDeleted.
		/// </summary>
		private const int RowUpdatingID = 3;
		private const int RowUpdatedID = 4;
		private const int RowsDeletingID = 5;
		private const int RowDeletedID = 6;
		private const int RowAddingID = 7;
		private const int RowAddedID = 8;
		private const int CellValueChangingID = 9;
		private const int CellValueChangedID = 10;



		/// <summary>
		/// The positions here line up with the ID constants offset by 3; adding or reordering a
		/// name shifts every ID after it.
		/// </summary>
		static string[] _namesLocal = new string[] {"RowUpdating",
													"RowUpdated",
													"RowsDeleting",
													"RowsDeleted",
													"RowAdding",
													"RowAdded",
													"CellValueChanging",
													"CellValueChanged",
												   };
		///<summary>
		///Gets the postback action for the client event with the given index.
		///</summary>
		///<param name="indexOfClientEventName">index of an event name string. For events the index is permanent during the session lifetime. Use the  method GetIndexByName to determine an index of an event by its name.</param>
		///<returns>The postback action for the client event.</returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// An update posts back only when a server RowUpdating or RowUpdated handler exists.
			// Otherwise it falls through to the base action, so edits can stay on the client.
			if (indexOfClientEventName == RowUpdatingID)
			{
				// Editing can be null when Owner is null. It can also be null when the grid has no
				// IEditingBehavior, if that lookup returns null; either case throws here.
				if (Editing.HasRowUpdatingHandled || Editing.HasRowUpdatedHandled)
				{
					if (Grid.EnableAjax)
					{
						return AutoPostBackFlag.Async;
					}

					return AutoPostBackFlag.On;
				}
			}
			else if (indexOfClientEventName == RowsDeletingID)
			{
				// Deleting and adding always post back, whether or not server handlers are
				// attached. They use an async callback when the grid has AJAX enabled and a full
				// postback otherwise. Grid is dereferenced without a null check.
				if (Grid.EnableAjax)
				{
					return AutoPostBackFlag.Async;
				}

				return AutoPostBackFlag.On;						
			}
			else if (indexOfClientEventName == RowAddingID)
			{
				if (Grid.EnableAjax)
				{
					return AutoPostBackFlag.Async;
				}
				return AutoPostBackFlag.On;
			}

			return base.PostBackAction(indexOfClientEventName);
		}

		internal WebDataGrid Grid
		{
			get
			{
				return Owner as WebDataGrid;
			}
			set
			{
				Owner = value;
			}
		}

		private IEditingBehavior Editing
		{
			get
			{
				// Returning null here leaves the caller to handle it; PostBackAction does not
				// check for null.
				if (Owner == null) {  //sometimes might be null (e.g. ToggleBehavior after disabling the behavior)
					return null;
				}

				// The cast assumes the owner is a WebDataGrid; any other owner type throws
				// InvalidCastException.
				return ((WebDataGrid)Owner).Behaviors.GetBehaviorByInterface<IEditingBehavior>(); 
			}
		}

		/// <summary>
		/// Occurs before postback when the row updating event is issued.
		/// Use RowUpdating event to do something before the server code executes.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowUpdating")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.CancelUpdateRowEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string RowUpdating
		{
			get
			{
				return (string)GetProperty(RowUpdatingID);
			}
			set
			{
				SetProperty(RowUpdatingID, value);
			}
		}

		/// <summary>
		/// Occurs after postback, when the row updating event has been completed.
		/// Use RowUpdated to do something after the server code executes.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowUpdated")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.RowUpdatedEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string RowUpdated
		{
			get
			{
				return (string)GetProperty(RowUpdatedID);
			}
			set
			{
				SetProperty(RowUpdatedID, value);
			}
		}

		/// <summary>
		/// Occurs before postback when the rows deleting event is issued.
		/// Use RowsDeleting event to do something before the server code executes.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowsDeleting")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.CancelRowsDeletingEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string RowsDeleting
		{
			get
			{
				return (string)GetProperty(RowsDeletingID);
			}
			set
			{
				SetProperty(RowsDeletingID, value);
			}
		}

		/// <summary>
		/// Occurs after postback, when the rows deleted event has been completed.
		/// Use RowDeleted to do something after the server code executes.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowDeleted")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.RowsDeletedEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string RowDeleted
		{
			get
			{
				return (string)GetProperty(RowDeletedID);
			}
			set
			{
				SetProperty(RowDeletedID, value);
			}
		}

		/// <summary>
		/// Occurs before postback when the row adding event is issued.
		/// Use RowAdding event to do something before the server code executes.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowAdding")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.CancelAddRowEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string RowAdding
		{
			get
			{
				return (string)GetProperty(RowAddingID);
			}
			set
			{
				SetProperty(RowAddingID, value);
			}
		}

		/// <summary>
		/// Occurs after postback, when the row added event has been completed.
		/// Use RowAdded to do something after the server code executes.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_RowAdded")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.RowAddedEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string RowAdded
		{
			get
			{
				return (string)GetProperty(RowAddedID);
			}
			set
			{
				SetProperty(RowAddedID, value);
			}
		}

		/// <summary>
		/// Occurs while editing a cell.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_CV_CellValueChanging")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.CancelCellValueChangeEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string CellValueChanging
		{
			get
			{
				return (string)GetProperty(CellValueChangingID);
			}
			set
			{
				SetProperty(CellValueChangingID, value);
			}
		}

        /// <summary>
        /// Occurs post “endEdit”  method calls in case of a change of the cell value
        /// Use CellValueChanged to get current cell value after editing
        /// </summary>
        [DefaultValue("")]
		[LocalizedDescription("LD_CV_CellValueChanged")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.CellValueChangedEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string CellValueChanged
		{
			get
			{
				return (string)GetProperty(CellValueChangedID);
			}
			set
			{
				SetProperty(CellValueChangedID, value);
			}
		}

		/// <summary>
		/// The count must equal _namesLocal.Length (8). The + 3 accounts for the base class slots
		/// that the local IDs are offset past.
		/// </summary>
		private const int NumberOfPropertiesLocal = 8;
		/// <summary>
		/// The total number of properties, including the properties from the parent object.
		/// </summary>
		protected const int NumberOfProperties = NumberOfPropertiesLocal + 3;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditingClientEvents"/> class.
		/// </summary>
		public EditingClientEvents(WebDataGrid owner, bool trackViewState) : base(owner, trackViewState)
		{
			// The names are registered in array order, which fixes their indexes for
			// PostBackAction and GetProperty.
			AddNames(_namesLocal);			
		}
	}
}
