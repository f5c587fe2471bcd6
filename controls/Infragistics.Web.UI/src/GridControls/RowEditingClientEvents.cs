/*
 * Holds the names of the client-side script handlers for four moments of the row editing template:
 * before and after it opens, and before and after it closes. Each handler string is kept in an
 * integer slot of the base class through GetProperty and SetProperty. The constructor registers
 * the local event names with the base and keeps a reference to the template, which the private
 * EditRow accessor returns.
 */
using System;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;
using Infragistics.Web.UI.Framework.Data;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Contains client event names for the row editing template.
	/// </summary>
	public class RowEditingClientEvents : BehaviorClientEventsBase
	{
		/// <summary>
		/// These IDs are the slot indexes used by the properties below. They start at 3 because
		/// NumberOfProperties counts three parent slots before the four local ones, so 3 + 4 = 7
		/// slots in total.
		/// </summary>
		private const int TemplateOpeningID = 3; 
		private const int TemplateOpenedID = 4;
		private const int TemplateClosingID = 5;
		private const int TemplateClosedID = 6;

		/// <summary>
		/// Listed in the same order as the IDs 3 to 6. Adding an event means adding a name here, a
		/// matching ID constant, and raising NumberOfPropertiesLocal.
		/// </summary>
		string[] _namesLocal = new string[] {"TemplateOpening",
		                                     "TemplateOpened",
		                                     "TemplateClosing",
		                                     "TemplateClosed"};
		
		private RowEditingTemplate _editRow;
		const int NumberOfPropertiesLocal = 4;
		/// <summary>
		/// The total number of properties, including the properties from the parent object.
		/// </summary>
		protected const int NumberOfProperties = NumberOfPropertiesLocal + 3;

		/// <summary>
		/// Initializes a new instance of the <see cref="RowEditingClientEvents"/> class.
		/// </summary>
		public RowEditingClientEvents(WebDataGrid owner, RowEditingTemplate editRow, bool trackViewState) : base(owner, trackViewState)
		{
			// Hands the local names to the base class in array order, so each one lines up with
			// its slot.
			this.AddNames(_namesLocal);
			// Stored as given, with no null check, and read back only through EditRow.
			_editRow = editRow;
		}

		private RowEditingTemplate EditRow
		{
			get
			{
				return _editRow;
			}
		}

		#region _Events
		/// <summary>
		/// Occurs just before the editing template is opened
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LE_RowEditTemplate_TemplateOpening")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.CancelEditRowEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string TemplateOpening
		{
			get
			{
				// The slot holds the handler text stored by the setter, cast back to string.
				return (string)GetProperty(TemplateOpeningID);
			}
			set
			{
				// Writes the handler text into slot 3. The same slot is read by the getter above.
				SetProperty(TemplateOpeningID, value);
			}
		}


		/// <summary>
		/// Occurs just after the editing template is opened
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LE_RowEditTemplate_TemplateOpened")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.EditRowEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string TemplateOpened
		{
			get
			{
				// Reads slot 4, the handler run after the template opens.
				return (string)GetProperty(TemplateOpenedID);
			}
			set
			{
				SetProperty(TemplateOpenedID, value);
			}
		}

		/// <summary>
		/// Occurs just before the editing template is closed
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LE_RowEditTemplate_TemplateClosing")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.CancelEditRowEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string TemplateClosing
		{
			get
			{
				// Reads slot 5, the handler run before the template closes.
				return (string)GetProperty(TemplateClosingID);
			}
			set
			{
				SetProperty(TemplateClosingID, value);
			}
		}

		/// <summary>
		/// Occurs just after the editing template is closed
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LE_RowEditTemplate_TemplateClosed")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments("sender", "Infragistics.Web.UI.WebDataGrid",
								  "eventArgs", "Infragistics.Web.UI.EditRowEventArgs")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
		public string TemplateClosed
		{
			get
			{
				// Reads slot 6, the last of the local slots counted in NumberOfPropertiesLocal.
				return (string)GetProperty(TemplateClosedID);
			}
			set
			{
				SetProperty(TemplateClosedID, value);
			}
		}
		#endregion //_Events

	}
}
