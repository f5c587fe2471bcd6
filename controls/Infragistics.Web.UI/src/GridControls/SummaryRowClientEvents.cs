using System;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI.Design;
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.GridControls
{
	#region SummaryRowClientEvents Client Event Class
	/// <summary>
	/// Contains client-side events corresponding to the 
	/// Infragistics:WebDataGrid:GridSummaryRow:ClientEvents events.
	/// </summary>
	public class SummaryRowClientEvents : BehaviorClientEventsBase
	{
		/// <summary>
		/// IDs 3 through 8 continue after the slots the base class reserves, so they must not
		/// collide with base property IDs; each ID indexes the stored handler string.
		/// </summary>
		private const int SummaryCalculatedID = 3;
		private const int SummaryDropdownDisplayingID = 4;
		private const int SummaryDropdownDisplayedID = 5;
		private const int SummaryDropdownHidingID = 6;
		private const int SummaryDropdownHiddenID = 7;
		private const int CalculateCustomSummaryID = 8;
		/// <summary>
		/// Six local events, matching the six names in _namesLocal; the total of nine is three base
		/// properties plus these six.
		/// </summary>
		private const int NumberOfPropertiesLocal = 6;
		/// <summary>
		/// Number of the themable client events properties supported by the current control.
		/// </summary>
		protected new const int NumberOfProperties = 9;

		private SummaryRow _gridSummaryRow;

		private SummaryRow SummaryRow { get { return _gridSummaryRow; } }

		/// <summary>
		/// Initializes a new instance for the given grid and summary row.
		/// </summary>
		public SummaryRowClientEvents(WebDataGrid owner, SummaryRow gridSummaryRow, bool trackViewState) : base(owner, trackViewState)
		{ 
			// The names are registered in ID order, so SummaryCalculated comes first and
			// CalculateCustomSummary last; reordering the array would misalign names and IDs.
			AddNames(_namesLocal);
			// The summary row is kept for the private accessor only; the base receives just the
			// grid.
			_gridSummaryRow = gridSummaryRow;
		}

		/// <summary>
		/// Order must match the ID constants above, starting at ID 3.
		/// </summary>
		private static string[] _namesLocal = { "SummaryCalculated", "SummaryDropdownDisplaying", "SummaryDropdownDisplayed", "SummaryDropdownHiding", "SummaryDropdownHidden", "CalculateCustomSummary" };
		
		#region Client Events
		#region SummaryCalculated

		/// <summary>
		/// A client-side event that is fired when the row is caculated.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.SummaryCalculatedArgs")]
		[System.ComponentModel.DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_CV_SummaryCalculated")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string SummaryCalculated
		{
			// The value is the client handler name or script text; an unset event reads as the
			// empty string declared by DefaultValue.
			get { return GetProperty(SummaryCalculatedID); }
			set { SetProperty(SummaryCalculatedID, value); }
		}
		#endregion // SummaryCalculated

		#region SummaryDropdownDisplaying

		/// <summary>
		/// A client-side event that is fired when the summary dropdown is going to be displayed.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.CancelDropDownEventArgs")]
		[System.ComponentModel.DefaultValue("")]
		[NotifyParentProperty(true)]
		
		[LocalizedDescription("LD_CV_SummaryDropdownDisplaying")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string SummaryDropdownDisplaying
		{
			// The handler receives a cancelable argument, so the client can stop the dropdown from
			// opening.
			get { return GetProperty(SummaryDropdownDisplayingID); }
			set { SetProperty(SummaryDropdownDisplayingID, value); }
		}
		#endregion // SummaryDropdownDisplaying

		#region SummaryDropdownDisplayed

		/// <summary>
		/// A client-side event that is fired when the summary dropdown is displayed.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.DropDownEventArgs")]
		[System.ComponentModel.DefaultValue("")]
		[NotifyParentProperty(true)]
		
		[LocalizedDescription("LD_CV_SummaryDropdownDisplayed")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string SummaryDropdownDisplayed
		{
			get { return GetProperty(SummaryDropdownDisplayedID); }
			set { SetProperty(SummaryDropdownDisplayedID, value); }
		}
		#endregion // SummaryDropdownDisplayed

		#region SummaryDropdownHiding

		/// <summary>
		/// A client-side event that is fired before the summary dropdown is hidden.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.CancelDropDownEventArgs")]
		[System.ComponentModel.DefaultValue("")]
		[NotifyParentProperty(true)]
		
		[LocalizedDescription("LD_CV_SummaryDropdownHiding")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string SummaryDropdownHiding
		{
			// Cancelable like the Displaying event, so the client can keep the dropdown open.
			get { return GetProperty(SummaryDropdownHidingID); }
			set { SetProperty(SummaryDropdownHidingID, value); }
		}
		#endregion // SummaryDropdownHiding

		#region SummaryDropdownHidden

		/// <summary>
		/// A client-side event that is fired when the summary dropdown is hidden.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.DropDownEventArgs")]
		[System.ComponentModel.DefaultValue("")]
		[NotifyParentProperty(true)]
		
		[LocalizedDescription("LD_CV_SummaryDropdownHidden")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string SummaryDropdownHidden
		{
			get { return GetProperty(SummaryDropdownHiddenID); }
			set { SetProperty(SummaryDropdownHiddenID, value); }
		}
		#endregion // SummaryDropdownHidden

		#region CalculateCustomSummary

		/// <summary>
		/// A client-side event that is fired when a custom summary calculation is performed.
		/// </summary>
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid", "eventArgs", "Infragistics.Web.UI.CalculateCustomSummaryArgs")]
		[System.ComponentModel.DefaultValue("")]
		[NotifyParentProperty(true)]
		
		[LocalizedDescription("LD_CV_CalculateCustomSummary")]
		[SwitchToDesignView(true)]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		public string CalculateCustomSummary
		{
			// Client counterpart of the server-side custom summary calculation; it uses ID 8, the
			// last local slot.
			get { return GetProperty(CalculateCustomSummaryID); }
			set { SetProperty(CalculateCustomSummaryID, value); }
		}
		#endregion // CalculateCustomSummary
		#endregion // Client Events
	}
	#endregion // SummaryRowClientEvents Client Event Class
}
