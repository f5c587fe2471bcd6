/*
 * Stores the names of client-side handler functions for the image viewer's nine events as indexed
 * properties kept by ClientEventsBase. Each public property reads or writes its own slot through
 * GetProperty and SetProperty with a fixed integer index. The constructor registers the matching
 * event names with AddNames, in the same order as those indexes. PostBackAction forces a postback
 * for the selection event when the owning viewer's HasSelectedIndexChanged is true, and otherwise
 * leaves the decision to the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI;



namespace Infragistics.Web.UI.ListControls
{
	/// <summary>
	/// Holds client-side event handler names.
	/// </summary>
	public class ImageViewerClientEvents : ClientEventsBase
	{
		#region Static Fields
		// PROPERTY INDEXES

		// LOCAL (WebImageViewer)
		private const int ImageMouseOverID = 3;
		/// <summary>
		/// Offsets from NumberOfPropertiesLocal (9) give 4 here, then 5, 6, 7, 8, 9, 10 and 11
		/// below. With ImageMouseOverID at 3, the nine indexes run 3 through 11 with no gaps.
		/// Changing NumberOfPropertiesLocal moves every one of them except ImageMouseOverID, which
		/// is a literal.
		/// </summary>
		private const int ImageMouseOutID = NumberOfPropertiesLocal - 5;
		private const int ImageClickID = NumberOfPropertiesLocal - 4;
		private const int NextButtonClickedID = NumberOfPropertiesLocal - 3;
		private const int PrevButtonClickedID = NumberOfPropertiesLocal - 2;
		private const int ImageSelectedId = NumberOfPropertiesLocal - 1;
		private const int ImageItemAddedID = NumberOfPropertiesLocal - 0;
		private const int ImageItemRemovedID = NumberOfPropertiesLocal + 1;
		private const int ImageItemInsertedID = NumberOfPropertiesLocal + 2;

		/// <summary>
		/// This is the count of events declared in this class. It must equal both the length of
		/// _namesLocal and the number of IDs above, or the offsets stop lining up.
		/// </summary>
		private const int NumberOfPropertiesLocal = 9;
		/// <summary>
		/// Evaluates to 12, one past the highest local index 11. It is protected, so derived
		/// classes can see where the indexes used here end.
		/// </summary>
		protected const int NumberOfProperties = NumberOfPropertiesLocal + 3;
		/// <summary>
		/// Listed in the same order as the IDs 3 through 11, from ImageMouseOver to
		/// ImageItemInserted. Keep the two orders in step when adding, removing or moving an event.
		/// </summary>
		private static string[] _namesLocal = 
		{
			"ImageMouseOver",
			"ImageMouseOut",
			"ImageClick",
			"NextButtonClicked",
			"PrevButtonClicked",
			"ImageSelected",
			"ImageItemAdded",
			"ImageItemRemoved",
			"ImageItemInserted"
		};
		#endregion //Static Fields
		/// <summary>
		/// Passes owner and trackViewState straight to ClientEventsBase, then registers the nine
		/// local names. The owner parameter is typed as WebImageViewer, which the cast in
		/// PostBackAction depends on.
		/// </summary>
		protected internal ImageViewerClientEvents(WebImageViewer owner, bool trackViewState)
			: base(owner, trackViewState)
		{
			AddNames( _namesLocal );
		}
		#region Base Class Overrides


		#region ImageMouseOver

		/// <summary>
		/// This event allows developers to track when the mouse over event has been raised over the image. 
		/// </summary>
		[
			DefaultValue(""),
		        NotifyParentProperty(true)
        ]
		[LocalizedDescription("LD_CV_ImageMouseOver")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.EventArgs"})]
		[SwitchToDesignView(true)]
		public string ImageMouseOver
		{
			get
			{
				// Reads slot 3. The getter and setter of every event property here differ only in
				// the index they pass.
				return this.GetProperty(ImageMouseOverID);
			}
			set
			{
				// The value is the name of a client-side handler function. An empty string is the
				// declared default, which the property grid treats as unset.
				this.SetProperty(ImageMouseOverID, value);
			}
		}
		#endregion // ImageMouseOver





		#region ImageMouseOut

		/// <summary>
		/// This event allows developers to track when the mouse out event has been raised over the image. 
		/// </summary>
		[
            Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor)),
		    NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_ImageMouseOut")]
        [DefaultValue("")]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.EventArgs"})]
		[SwitchToDesignView(true)]
		public string ImageMouseOut
		{
			get
			{
				// Slot 4 (9 - 5). The handler arguments declared above use the generic EventArgs,
				// the same as ImageMouseOver.
				return this.GetProperty(ImageMouseOutID);
			}
			set
			{
				this.SetProperty(ImageMouseOutID, value);
			}
		}

		#endregion // ImageMouseOut


		#region ImageClick

		/// <summary>
		/// This event allows developers to track when a click event has been raised over the image. 
		/// </summary>
		[
			DefaultValue(""),
		    NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_ImageClick")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.ImageViewerEventArgs"})]
		[SwitchToDesignView(true)]
		public string ImageClick
		{
			get
			{
				// Slot 5 (9 - 4). Unlike the mouse over and out events, its declared handler
				// arguments name ImageViewerEventArgs.
				return this.GetProperty(ImageClickID);
			}
			set
			{
				this.SetProperty(ImageClickID, value);
			}
		}
		#endregion // ImageClick


		#region NextButtonClicked

		/// <summary>
		/// This event allows developers to track when the user has clicked on the next image button. 
		/// </summary>
		[
			DefaultValue(""),
		    NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_NextButtonClicked")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.ImageViewerButtonEventArgs"})]
		[SwitchToDesignView(true)]
		public string NextButtonClicked
		{
			get
			{
				// Slot 6 (9 - 3). It shares ImageViewerButtonEventArgs with PrevButtonClicked.
				return this.GetProperty(NextButtonClickedID);
			}
			set
			{
				this.SetProperty(NextButtonClickedID, value);
			}
		}
		#endregion // NextButtonClicked



		#region PrevButtonClicked

		/// <summary>
		/// This event allows developers to track when the user has clicked on the previous image button. 
		/// </summary>
        [
			DefaultValue(""),
		    NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_PrevButtonClicked")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.ImageViewerButtonEventArgs"})]
		[SwitchToDesignView(true)]
		public string PrevButtonClicked
		{
			get
			{
				// Slot 7 (9 - 2).
				return this.GetProperty(PrevButtonClickedID);
			}
			set
			{
				this.SetProperty(PrevButtonClickedID, value);
			}
		}
		#endregion // PrevButtonClicked


		#region ImageSelected

		/// <summary>
		/// This event allows developers to track when the active image has changed. 
		/// </summary>
        [SwitchToDesignView(true), NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_ImageSelected")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.ImageViewerEventArgs"})]
		[DefaultValue("")]
		public string ImageSelected
		{
			get
			{
				// Slot 8 (9 - 1), the only index that PostBackAction treats specially.
				return this.GetProperty(ImageSelectedId);
			}
			set
			{
				this.SetProperty(ImageSelectedId, value);
			}
		}
		#endregion // ImageSelected


		#region ImageItemAdded

		/// <summary>
		/// This event allows developers to track when the image item has been added. 
		/// </summary>
		[
			DefaultValue(""),
		    NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_ImageItemAdded")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.ImageViewerEventArgs"})]
		[SwitchToDesignView(true)]
		public string ImageItemAdded
		{
			get
			{
				// Slot 9 (9 - 0).
				return this.GetProperty(ImageItemAddedID);
			}
			set
			{
				this.SetProperty(ImageItemAddedID, value);
			}
		}
		#endregion // ImageItemAdded

		#region ImageItemRemoved

		/// <summary>
		/// This event allows developers to track when the image has been removed. 
		/// </summary>
		[
			DefaultValue(""),
		    NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_ImageItemRemoved")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.ImageViewerEventArgs"})]
		[SwitchToDesignView(true)]
		public string ImageItemRemoved
		{
			get
			{
				// Slot 10 (9 + 1).
				return this.GetProperty(ImageItemRemovedID);
			}
			set
			{
				this.SetProperty(ImageItemRemovedID, value);
			}
		}
		#endregion // ImageItemRemoved

		#region ImageItemInserted

		/// <summary>
		/// This event allows developers to track when the image has been inserted. 
		/// </summary>
		[
			DefaultValue(""),
		    NotifyParentProperty(true)
		]
		[LocalizedDescription("LD_CV_ImageItemInserted")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(UITypeEditor))]
		[ClientSideEventArguments(new string[] {
		"sender",
			"Infragistics.Web.UI.WebImageViewer",
		"eventArgs",
			"Infragistics.Web.UI.ImageViewerEventArgs"})]
		[SwitchToDesignView(true)]
		public string ImageItemInserted
		{
			get
			{
				// Slot 11 (9 + 2), the highest local index, one below NumberOfProperties.
				return this.GetProperty(ImageItemInsertedID);
			}
			set
			{
				this.SetProperty(ImageItemInsertedID, value);
			}
		}
		#endregion // ImageItemInserted

        /// <summary>
        /// Decides whether raising the client event at the given index should post back. Only the
        /// selection event is overridden, and only while the owner reports HasSelectedIndexChanged.
        /// Every other index, and ImageSelected when that flag is false, falls through to the base
        /// class's answer.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
        {
            // For example, index 8 with HasSelectedIndexChanged true returns On. Index 5, or index
            // 8 with the flag false, goes on to the base call.
            if (indexOfClientEventName == ImageSelectedId && ((WebImageViewer)Owner).HasSelectedIndexChanged)
            {
                return AutoPostBackFlag.On;
            }
            return base.PostBackAction(indexOfClientEventName);
        }
		#endregion // Base Class Overrides

	} // ImageViewerClientEvents
} // Infragistics.Web.UI.ListControls
