using System;
using System.ComponentModel;
using System.Web;
using Infragistics.Web.UI;
using Infragistics.Web.Util;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Util;
using System.ComponentModel.Design;

namespace Infragistics.Web.UI.LayoutControls
{
	/// <summary>
	/// Client side events of the WebTab.
	/// </summary>
	public class TabClientEvents : ClientEventsBase
	{
		#region Properties Indexes
		
		/// <summary>
		/// IDs continue after the base class's own three properties, so the first local ID is 3
		/// rather than 0. Each ID is the slot that GetProperty and SetProperty use, and
		/// PostBackAction receives the same value. Changing one ID moves where that event's script
		/// is stored and which name it pairs with.
		/// </summary>
		private const int MouseOverID = 3;
		private const int MouseOutID = 4;
		private const int MouseDownID = 5;
		private const int ScrollingID = 6;
		private const int ScrolledID = 7;
		private const int SelectedIndexChangingID = 8;
		private const int SelectedIndexChangedID = 9;
		private const int LoadedID = 10;
		private const int TabClosingID = 11;
		private const int TabClosedID = 12;
		private const int AjaxSubmittingID = 13;
		private const int AjaxSubmittedID = 14;
		private const int AjaxLoadedID = 15;
		private const int UrlSubmittingID = 16;
		private const int UrlSubmittedID = 17;
		private const int UrlLoadRequestID = 18;
		private const int UrlLoadedID = 19;
		private const int IndicatorShowID = 20;
		private const int IndicatorHideID = 21;
		private const int FocusID = 22;
		private const int BlurID = 23;
		private const int KeyDownID = 24;
		private const int ActiveTabChangeID = 25;
		private const int TabMovingStartID = 26;
		private const int TabMovingID = 27;
		private const int TabMovedID = 28;
		private const int TabMovingEndID = 29;
		private const int TabMovedEndID = 30;
		private const int TabAddingID = 31;
		private const int TabAddedID = 32;
		private const int TabAddAnimationEndedID = 33;
		private const int StartEditingID = 34;
		private const int EndEditingID = 35;
		/// <summary>
		/// This must equal the count of local IDs (3 through 35 gives 35 - 3 + 1 = 33) and the
		/// length of _namesLocal. Add one here for each new event, and append its ID after
		/// EndEditingID.
		/// </summary>
		private const int NumberOfPropertiesLocal = 33;

		/// <summary>
		/// The number of properties in this class and its base classes.
		/// </summary>
		protected new const int NumberOfProperties = 	3 +
														NumberOfPropertiesLocal;

		#endregion

		/// <summary>
		/// The designer resolves this editor type by its assembly-qualified name when the type is
		/// needed. This assembly therefore holds no compile-time reference to the design assembly.
		/// The string must match the deployed design assembly exactly, or the editor is not found.
		/// </summary>
		private const string ClientSideEventEditorType = "Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Order matters: entry i names the property with ID 3 + i. For example, "MouseOver" at
		/// index 0 pairs with MouseOverID = 3, and "EndEditing" at index 32 pairs with EndEditingID
		/// = 35. Inserting a name anywhere but the end, without renumbering the IDs, shifts every
		/// later name onto the wrong script.
		/// </summary>
		private static string[] _namesLocal = new string[]{"MouseOver","MouseOut","MouseDown","Scrolling","Scrolled","SelectedIndexChanging","SelectedIndexChanged","Loaded","TabClosing","TabClosed","AjaxSubmitting","AjaxSubmitted","AjaxLoaded","UrlSubmitting","UrlSubmitted","UrlLoadRequest","UrlLoaded","IndicatorShow","IndicatorHide","Focus","Blur","KeyDown","ActiveTabChange","TabMovingStart","TabMoving","TabMoved","TabMovingEnd","TabMovedEnd","TabAdding","TabAdded","TabAddAnimationEnded","StartEditing","EndEditing"};
		/// <summary>
		/// This stays null until AutoPostBackFlags is first read, and is filled from the owning tab
		/// on that read.
		/// </summary>
		private TabAutoPostBackFlags _autoPostBack = null;
	
		#region Constructor
		/// <summary>
		/// The owner is typed as WebTab here, which is why AutoPostBackFlags can cast Owner to
		/// WebTab. The names are registered after the base constructor has run, so they follow the
		/// base class's names in the full list. That is the layout the IDs starting at 3 depend on.
		/// </summary>
		internal protected TabClientEvents(WebTab owner, bool trackViewState) :
			base(owner, trackViewState)
		{
			// Add properties from this class into the full list
			AddNames(_namesLocal);
		}
		#endregion // Constructor


		#region Public Properties

		#region MouseOver

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_MouseOver")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMouseEventArgs"})]
		public string MouseOver
		{
			get
			{
				// A slot that was never set, or that holds something other than a string, reads
				// back as null through the "as" cast, not as an exception. Callers should treat
				// null and "" alike as "no handler".
				return this.GetProperty(MouseOverID) as string;
			}
			set
			{
				// The value is stored in this ID's slot. Whether it is tracked for view state is
				// decided by the base class, according to the trackViewState flag passed to the
				// constructor.
				this.SetProperty(MouseOverID, value);
			}
		}
		#endregion // MouseOver

		#region MouseOut

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_MouseOut")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMouseEventArgs"})]
		public string MouseOut
		{
			get
			{
				return this.GetProperty(MouseOutID) as string;
			}
			set
			{
				this.SetProperty(MouseOutID, value);
			}
		}
		#endregion // MouseOut

		#region MouseDown

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_MouseDown")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMouseEventArgs"})]
		public string MouseDown
		{
			get
			{
				return this.GetProperty(MouseDownID) as string;
			}
			set
			{
				this.SetProperty(MouseDownID, value);
			}
		}
		#endregion // MouseDown

		#region Scrolling

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_Scrolling")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabScrollingEventArgs"})]
		public string Scrolling
		{
			get
			{
				// Scrolling and Scrolled use different argument types, TabScrollingEventArgs and
				// TabScrolledEventArgs. The editor shows whichever type is listed in the attribute
				// above.
				return this.GetProperty(ScrollingID) as string;
			}
			set
			{
				this.SetProperty(ScrollingID, value);
			}
		}
		#endregion // Scrolling

		#region Scrolled

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_Scrolled")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabScrolledEventArgs"})]
		public string Scrolled
		{
			get
			{
				return this.GetProperty(ScrolledID) as string;
			}
			set
			{
				this.SetProperty(ScrolledID, value);
			}
		}
		#endregion // Scrolled

		#region SelectedIndexChanging

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_SelectedIndexChanging")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabSelectedIndexChangingEventArgs"})]
		public string SelectedIndexChanging
		{
			get
			{
				return this.GetProperty(SelectedIndexChangingID) as string;
			}
			set
			{
				this.SetProperty(SelectedIndexChangingID, value);
			}
		}
		#endregion // SelectedIndexChanging

		#region SelectedIndexChanged

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_SelectedIndexChanged")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs"})]
		public string SelectedIndexChanged
		{
			get
			{
				// This is one of the four events that can post the page back to the server.
				// PostBackAction ties it to the SelectedIndexChanged flag on the owner.
				return this.GetProperty(SelectedIndexChangedID) as string;
			}
			set
			{
				this.SetProperty(SelectedIndexChangedID, value);
			}
		}
		#endregion // SelectedIndexChanged

		#region Loaded

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_Loaded")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.EventArgs"})]
		public string Loaded
		{
			get
			{
				// Loaded, Focus and Blur pass the plain EventArgs type, so their handlers get no
				// tab item from the event arguments.
				return this.GetProperty(LoadedID) as string;
			}
			set
			{
				this.SetProperty(LoadedID, value);
			}
		}
		#endregion // Loaded

		#region TabClosing

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabClosing")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string TabClosing
		{
			get
			{
				// TabClosing passes cancel arguments and never posts back. Only TabClosed is tied
				// to a post-back flag.
				return this.GetProperty(TabClosingID) as string;
			}
			set
			{
				this.SetProperty(TabClosingID, value);
			}
		}
		#endregion // TabClosing

		#region TabClosed

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabClosed")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs"})]
		public string TabClosed
		{
			get
			{
				// This can post back through the TabClosed flag. See PostBackAction.
				return this.GetProperty(TabClosedID) as string;
			}
			set
			{
				this.SetProperty(TabClosedID, value);
			}
		}
		#endregion // TabClosed

		#region AjaxSubmitting

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_AjaxSubmitting")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string AjaxSubmitting
		{
			get
			{
				// Ajax and Url "Submitting" events take cancel arguments. Their "Submitted" and
				// "Loaded" counterparts take plain item arguments, and none of them is tied to a
				// post-back flag.
				return this.GetProperty(AjaxSubmittingID) as string;
			}
			set
			{
				this.SetProperty(AjaxSubmittingID, value);
			}
		}
		#endregion // AjaxSubmitting

		#region AjaxSubmitted

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_AjaxSubmitted")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs"})]
		public string AjaxSubmitted
		{
			get
			{
				return this.GetProperty(AjaxSubmittedID) as string;
			}
			set
			{
				this.SetProperty(AjaxSubmittedID, value);
			}
		}
		#endregion // AjaxSubmitted

		#region AjaxLoaded

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_AjaxLoaded")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs"})]
		public string AjaxLoaded
		{
			get
			{
				return this.GetProperty(AjaxLoadedID) as string;
			}
			set
			{
				this.SetProperty(AjaxLoadedID, value);
			}
		}
		#endregion // AjaxLoaded

		#region UrlSubmitting

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlSubmitting")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string UrlSubmitting
		{
			get
			{
				return this.GetProperty(UrlSubmittingID) as string;
			}
			set
			{
				this.SetProperty(UrlSubmittingID, value);
			}
		}
		#endregion // UrlSubmitting

		#region UrlSubmitted

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlSubmitted")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs"})]
		public string UrlSubmitted
		{
			get
			{
				return this.GetProperty(UrlSubmittedID) as string;
			}
			set
			{
				this.SetProperty(UrlSubmittedID, value);
			}
		}
		#endregion // UrlSubmitted

		#region UrlLoadRequest

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlLoadRequest")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs"})]
		public string UrlLoadRequest
		{
			get
			{
				return this.GetProperty(UrlLoadRequestID) as string;
			}
			set
			{
				this.SetProperty(UrlLoadRequestID, value);
			}
		}
		#endregion // UrlLoadRequest

		#region UrlLoaded

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_UrlLoaded")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs"})]
		public string UrlLoaded
		{
			get
			{
				return this.GetProperty(UrlLoadedID) as string;
			}
			set
			{
				this.SetProperty(UrlLoadedID, value);
			}
		}
		#endregion // UrlLoaded

		#region IndicatorShow

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_IndicatorShow")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string IndicatorShow
		{
			get
			{
				return this.GetProperty(IndicatorShowID) as string;
			}
			set
			{
				this.SetProperty(IndicatorShowID, value);
			}
		}
		#endregion // IndicatorShow

		#region IndicatorHide

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_IndicatorHide")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string IndicatorHide
		{
			get
			{
				return this.GetProperty(IndicatorHideID) as string;
			}
			set
			{
				this.SetProperty(IndicatorHideID, value);
			}
		}
		#endregion // IndicatorHide

		#region Focus

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_Focus")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.EventArgs"})]
		public string Focus
		{
			get
			{
				return this.GetProperty(FocusID) as string;
			}
			set
			{
				this.SetProperty(FocusID, value);
			}
		}
		#endregion // Focus

		#region Blur

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_Blur")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.EventArgs"})]
		public string Blur
		{
			get
			{
				return this.GetProperty(BlurID) as string;
			}
			set
			{
				this.SetProperty(BlurID, value);
			}
		}
		#endregion // Blur

		#region KeyDown

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_KeyDown")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string KeyDown
		{
			get
			{
				return this.GetProperty(KeyDownID) as string;
			}
			set
			{
				this.SetProperty(KeyDownID, value);
			}
		}
		#endregion // KeyDown

		#region ActiveTabChange

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_ActiveTabChange")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string ActiveTabChange
		{
			get
			{
				return this.GetProperty(ActiveTabChangeID) as string;
			}
			set
			{
				this.SetProperty(ActiveTabChangeID, value);
			}
		}
		#endregion // ActiveTabChange

		#region TabMovingStart

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMovingStart")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovingEventArgs"})]
		public string TabMovingStart
		{
			get
			{
				return this.GetProperty(TabMovingStartID) as string;
			}
			set
			{
				this.SetProperty(TabMovingStartID, value);
			}
		}
		#endregion // TabMovingStart

		#region TabMoving

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMoving")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovingEventArgs"})]
		public string TabMoving
		{
			get
			{
				return this.GetProperty(TabMovingID) as string;
			}
			set
			{
				this.SetProperty(TabMovingID, value);
			}
		}
		#endregion // TabMoving

		#region TabMoved

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMoved")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovedEventArgs"})]
		public string TabMoved
		{
			get
			{
				// TabMoved fires with TabMovedEventArgs but does not post back. Only TabMovedEnd
				// does, through the TabMoved flag.
				return this.GetProperty(TabMovedID) as string;
			}
			set
			{
				this.SetProperty(TabMovedID, value);
			}
		}
		#endregion // TabMoved

		#region TabMovingEnd

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMovingEnd")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabMovingEventArgs"})]
		public string TabMovingEnd
		{
			get
			{
				return this.GetProperty(TabMovingEndID) as string;
			}
			set
			{
				this.SetProperty(TabMovingEndID, value);
			}
		}
		#endregion // TabMovingEnd

		#region TabMovedEnd

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabMovedEnd")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs"})]
		public string TabMovedEnd
		{
			get
			{
				// This is the move event that can post back. PostBackAction maps it to the flag
				// named TabMoved, not to TabMovedID.
				return this.GetProperty(TabMovedEndID) as string;
			}
			set
			{
				this.SetProperty(TabMovedEndID, value);
			}
		}
		#endregion // TabMovedEnd

		#region TabAdding

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabAdding")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string TabAdding
		{
			get
			{
				return this.GetProperty(TabAddingID) as string;
			}
			set
			{
				this.SetProperty(TabAddingID, value);
			}
		}
		#endregion // TabAdding

		#region TabAdded

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabAdded")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemPostBackEventArgs"})]
		public string TabAdded
		{
			get
			{
				// This can post back through the TabAdded flag. TabAdding and TabAddAnimationEnded
				// never do.
				return this.GetProperty(TabAddedID) as string;
			}
			set
			{
				this.SetProperty(TabAddedID, value);
			}
		}
		#endregion // TabAdded

		#region TabAddAnimationEnded

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_TabAddAnimationEnded")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEventArgs"})]
		public string TabAddAnimationEnded
		{
			get
			{
				return this.GetProperty(TabAddAnimationEndedID) as string;
			}
			set
			{
				this.SetProperty(TabAddAnimationEndedID, value);
			}
		}
		#endregion // TabAddAnimationEnded

		#region StartEditing

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_StartEditing")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemCancelEventArgs"})]
		public string StartEditing
		{
			get
			{
				return this.GetProperty(StartEditingID) as string;
			}
			set
			{
				this.SetProperty(StartEditingID, value);
			}
		}
		#endregion // StartEditing

		#region EndEditing

		/// <summary>
		/// Scripts that are executed on the client side when this event is fired
		/// </summary>
		[SwitchToDesignView(true)]
		[System.ComponentModel.Editor(ClientSideEventEditorType, typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[LocalizedDescription("LD_TabClientEvents_P_EndEditing")]
		[ClientSideEventArguments(new string[]{"sender", "Infragistics.Web.UI.WebTab", "eventArgs", "Infragistics.Web.UI.TabItemEndEditingEventArgs"})]
		public string EndEditing
		{
			get
			{
				// EndEditing has its own argument type, TabItemEndEditingEventArgs, unlike
				// StartEditing's cancel arguments.
				return this.GetProperty(EndEditingID) as string;
			}
			set
			{
				this.SetProperty(EndEditingID, value);
			}
		}
		#endregion // EndEditing

		#endregion // Public Properties

		#region Private Properties
		/// <summary>
		/// The flags object is read from the owning tab once and then cached for the life of this
		/// instance. If the owner ever returned a different flags object, this property would keep
		/// returning the first one. The cast assumes Owner is a WebTab, which the constructor's
		/// parameter type ensures.
		/// </summary>
		private TabAutoPostBackFlags AutoPostBackFlags
		{
			get
			{
				// The cached value is reused only after the owner has returned a non-null object.
				// If the owner returned null, every read would ask again.
				if (this._autoPostBack == null)
				{
					this._autoPostBack = ((WebTab)this.Owner).AutoPostBackFlags;
				}
				return this._autoPostBack;
			}
		}
		#endregion // Private Properties

		#region Methods

		#region Overrides

		#region PostBackAction

		/// <summary>
		/// Returns which flag from the TabAutoPostBackFlags is associated with the event identified by the parameter.
		/// </summary>
		/// <param name="indexOfClientEventName">Index of the ClientEvent to test.</param>
		/// <returns></returns>
		protected override AutoPostBackFlag PostBackAction(int indexOfClientEventName)
		{
			// The cases use the same IDs as the properties, so the base class must pass the
			// property ID here, not the position in _namesLocal.
			switch (indexOfClientEventName)
			{
				// Only these four events can trigger a post-back. Each one returns the owner's
				// current setting, which is not necessarily "on".
				case SelectedIndexChangedID:
					return AutoPostBackFlags.SelectedIndexChanged;
				case TabAddedID:
					return AutoPostBackFlags.TabAdded;
				// The end of a move maps to the flag named TabMoved. This way, a post-back occurs
				// once per completed move rather than for each TabMoved step.
				case TabMovedEndID:
					return AutoPostBackFlags.TabMoved;
				case TabClosedID:
					return AutoPostBackFlags.TabClosed;
				// Every other event, including all "-ing" events that take cancel arguments, runs
				// its script in the browser without posting back.
				default:
				{
					// Off is returned directly, without reading AutoPostBackFlags. Events with no
					// flag therefore never touch the owner.
					return AutoPostBackFlag.Off;
				}
			}
		}


		#endregion // PostBackAction


		#endregion // Overrides

		#endregion //Methods

	}
}
