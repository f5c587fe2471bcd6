namespace Infragistics.WebUI.UltraWebTab {
    using System;
    using System.Drawing;

    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.ComponentModel;
    using Infragistics.WebUI.Design;


	/// <summary>
	/// Object that holds the client side event handlers of the tab control
	/// </summary>
    public class ClientSideEvents : IStateManager
    {
		#region ClientSideEventIDs
		// If you change any value in this region make sure the corresponding value in the js is changed too
		internal const string Initialize_Tabs = "C_A";
		/// <summary>
		/// These short keys are both the view state keys and the identifiers the script side
		/// expects, so both sides must change together.
		/// </summary>
		internal const string After_Select = "C_B";
		internal const string Before_Select = "C_C";
		internal const string Mouse_Over = "C_D";
		internal const string	Mouse_Out = "C_E";
		internal const string Click_ID = "C_F";
		internal const string BeforeAsyncSubmit_ID = "C_G";
		internal const string BeforeAsyncResponse_ID = "C_K";
		internal const string AfterAsyncResponse_ID = "C_L";
		#endregion ClientSideEventIDs

		/// <summary>
		/// Type name for the design-time editor, resolved late by name so that this assembly does
		/// not reference the design assembly.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, " + AssemblyRef.Design;

		#region Private Members
			
		internal bool isTrackingViewState;
		internal StateBag viewState;

		#endregion Private Members
		#region Constructor
		
		/// <summary>
		/// Constructor of the ClientSideEvents
		/// </summary>
		public ClientSideEvents(){}

		/// <summary>
		/// Passing true starts tracking at once, so values set later are marked dirty and saved
		/// with view state.
		/// </summary>
		internal ClientSideEvents(bool isTrack)
		{
			if (isTrack)
				((IStateManager)this).TrackViewState();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the value of the InitializeTabs. Used when the tabs are all initialized.
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab"),
			LocalizedDescription("LD_ClientSideEvents_P_InitializeTabs")
		]
		public string InitializeTabs
		{
			// Each event property stores only a handler name or script text. An unset value reads
			// as an empty string, never null.
			get{ return StyleHelper.GetProp(this.ViewState, Initialize_Tabs, string.Empty); }
			set{ StyleHelper.SetProp(this.ViewState, Initialize_Tabs, value, string.Empty); }
		}


		/// <summary>
		/// Gets or sets the value of the AfterSelectedTabChange event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, oTab, oEvent"),
			LocalizedDescription("LD_ClientSideEvents_P_AfterSelectedTabChange")
		]
		public string AfterSelectedTabChange
		{
			get{ return StyleHelper.GetProp(this.ViewState, After_Select, string.Empty); }
			set{ StyleHelper.SetProp(this.ViewState, After_Select, value, string.Empty); }
		}


		/// <summary>
		/// Gets or sets the value of the BeforeSelectedTabChange event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, oTab, oEvent"),
			LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectedTabChange")
		]
		public string BeforeSelectedTabChange
		{
			get{ return StyleHelper.GetProp(this.ViewState, Before_Select, string.Empty); }
			set{ StyleHelper.SetProp(this.ViewState, Before_Select, value, string.Empty); }
		}


		/// <summary>
		/// Gets or sets the value of the MouseOver event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, oTab, oEvent"),
			LocalizedDescription("LD_ClientSideEvents_P_MouseOver")
		]
		public string MouseOver
		{
			get{ return StyleHelper.GetProp(this.ViewState, Mouse_Over, string.Empty); }
			set{ StyleHelper.SetProp(this.ViewState, Mouse_Over, value, string.Empty); }
		}
		
		/// <summary>
		/// Gets or sets the value of the MouseOut event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, oTab, oEvent"),
			LocalizedDescription("LD_ClientSideEvents_P_MouseOut")
		]
		public string MouseOut
		{
			get { return StyleHelper.GetProp(this.ViewState, Mouse_Out, string.Empty);  }
			set{ StyleHelper.SetProp(this.ViewState, Mouse_Out, value, string.Empty) ;}
		}

		/// <summary>
		/// Gets or sets the value of the Click event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, oTab, oEvent"),
			LocalizedDescription("LD_ClientSideEvents_P_Click")
		]
		public string Click
		{
			get { return StyleHelper.GetProp(this.ViewState, Click_ID, string.Empty);  }
			set{ StyleHelper.SetProp(this.ViewState, Click_ID, value, string.Empty) ;}
		}

		/// <summary>
		/// Gets or sets the value of the BeforeAsyncSubmit event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, notUsed, oEvent, id"),
			LocalizedDescription("LD_ClientSideEvents_P_BeforeAsyncSubmit")
		]
		public string BeforeAsyncSubmit
		{
			get { return StyleHelper.GetProp(this.ViewState, BeforeAsyncSubmit_ID, string.Empty);  }
			set{ StyleHelper.SetProp(this.ViewState, BeforeAsyncSubmit_ID, value, string.Empty) ;}
		}

		/// <summary>
		/// Gets or sets the value of the BeforeAsyncResponse event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, oWebTab, oEvent"),
			LocalizedDescription("LD_ClientSideEvents_P_BeforeAsyncResponse")
		]
		public string BeforeAsyncResponse
		{
			get { return StyleHelper.GetProp(this.ViewState, BeforeAsyncResponse_ID, string.Empty);  }
			set{ StyleHelper.SetProp(this.ViewState, BeforeAsyncResponse_ID, value, string.Empty) ;}
		}

		/// <summary>
		/// Gets or sets the value of the AfterAsyncResponse event
		/// </summary>
		[
			DefaultValue(""), 
			NotifyParentProperty(true), 
			Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor)), 
			ClientSideEventArguments("oWebTab, oWebTab, oEvent"),
			LocalizedDescription("LD_ClientSideEvents_P_AfterAsyncResponse")
		]
		public string AfterAsyncResponse
		{
			get { return StyleHelper.GetProp(this.ViewState, AfterAsyncResponse_ID, string.Empty);  }
			set{ StyleHelper.SetProp(this.ViewState, AfterAsyncResponse_ID, value, string.Empty) ;}
		}

		#endregion Properties
		#region Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override	string ToString()
		{
			// When no handler is set, the designer shows an empty string rather than the summary
			// text.
			if (!ClientSideEvents.HasData(this))
				return string.Empty;

			return SR.GetString("UltraWebTab_HasData");
		}

		/// <summary>
		/// Returns the client side event settings to their default state.
		/// </summary>
		public void Reset()
		{
			InitializeTabs = string.Empty;
			AfterSelectedTabChange = string.Empty;
			BeforeSelectedTabChange = string.Empty;
			MouseOver = string.Empty;
			MouseOut = string.Empty;
			Click = string.Empty;
			BeforeAsyncSubmit = string.Empty;
			BeforeAsyncResponse = string.Empty;
			AfterAsyncResponse = string.Empty;
		}


		/// <summary>
		/// Copies the settings from the specified instance.
		/// </summary>
		/// <param name="source">Instance from which the settings should be copied</param>
		public void CopyFrom( ClientSideEvents source )
		{
			// A null source clears every handler instead of throwing, so copying from nothing
			// resets the events.
			if ( null == source )
			{
				this.Reset();
				return;
			}
			this.InitializeTabs = source.InitializeTabs;
			this.AfterSelectedTabChange = source.AfterSelectedTabChange;
			this.BeforeSelectedTabChange = source.BeforeSelectedTabChange;
			this.MouseOver = source.MouseOver;
			this.MouseOut = source.MouseOut;
			this.Click = source.Click;
			this.BeforeAsyncSubmit = source.BeforeAsyncSubmit;
			this.BeforeAsyncResponse = source.BeforeAsyncResponse;
			this.AfterAsyncResponse = source.AfterAsyncResponse;
		}

		internal static bool HasData( ClientSideEvents events )
		{
			if ( null == events )
				return false;
			// Any single non-empty handler counts as data. The getters never return null, so
			// Length is safe here.
			return	events.InitializeTabs.Length > 0 ||
				events.BeforeSelectedTabChange.Length > 0 ||
				events.AfterSelectedTabChange.Length > 0 ||
				events.MouseOver.Length > 0 ||
				events.MouseOut.Length > 0 ||
				events.Click.Length > 0 ||
				events.BeforeAsyncSubmit.Length > 0 ||
				events.BeforeAsyncResponse.Length > 0 ||
				events.AfterAsyncResponse.Length > 0;

		}


		internal StateBag ViewState
		{
			get
			{
				// The bag is made lazily on first use. If tracking began before that, the new bag
				// must start tracking too, or changes made now would not be saved.
				if ( this.viewState == null )
				{					
					// The false argument makes key lookups case-sensitive.
					this.viewState = new StateBag(false);
					if ( this.isTrackingViewState )
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		#endregion Methods
		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get{ return this.isTrackingViewState; }
		}

		/// <summary>
		/// Loading goes through the ViewState property, so a bag is created if none exists yet.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			// With no bag there is nothing to persist, so null is returned and nothing is written
			// to the page.
			if (this.viewState != null)
				return ((IStateManager)this.viewState).SaveViewState();

			return null;		
		}

		void IStateManager.TrackViewState()
		{
			// Repeat calls do nothing. The flag is set before the bag is checked, so a bag created
			// later starts tracking from the ViewState getter.
			if (this.isTrackingViewState)
				return;

			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
		}

		#endregion
	}

	/// <summary>
	/// Content pane of a tab
	/// </summary>
	
	[
		ToolboxItem(false),
		PersistChildren(false),
		ParseChildren(false)
	]
	public class ContentPane : Control, INamingContainer
	{
		#region Const

		/// <summary>
		/// This matches the DefaultValue on Scrollable.
		/// </summary>
		internal const OverflowType	DefOverflowType = OverflowType.Visible;

		#endregion //Const

		#region Private Members

		/// <summary>
		/// While an owner is set, every settings property reads through to the owning tab, and the
		/// local fields only hold values for while the pane is unowned.
		/// </summary>
		internal Tab				owner;
		private string				targetUrl = string.Empty;
		private string				userControlUrl = string.Empty;
		private System.Drawing.Color borderColor = Color.Empty;
		private Unit				borderWidth = Unit.Empty;
		private BorderStyle			borderStyle;
		private OverflowType		scrollable;
		private string				frameTitle = string.Empty;
		private bool				enableRelativeLayout;

		#endregion
		#region Constructor
		
		/// <summary>
		/// Constructor
		/// </summary>
		public ContentPane()
		{
		}

		#endregion //Constructor

		#region Methods	
		/// <summary>
		/// On a change of owner, the old owner's current values are copied into the local fields
		/// first, so the pane keeps them once detached.
		/// </summary>
		internal void SetOwner(Tab owner, bool init)
		{
			if ( null != this.owner )
			{
				this.targetUrl = this.owner.TargetUrl;
				this.userControlUrl = this.owner.UserControlUrl;
				this.borderColor = this.owner.BorderColor;
				this.borderStyle = this.owner.BorderStyle;
				this.borderWidth = this.owner.BorderWidth;
				this.scrollable = this.owner.Scrollable;
				this.frameTitle = this.owner.FrameTitle;
				this.enableRelativeLayout = this.owner.EnableRelativeLayout;
				base.ID = this.owner.ID;
			}

			// This must come after the copy above, which reads the previous owner.
			this.owner = owner;

			// When init is true, or there is no new owner, local values are not pushed. During
			// initialisation the tab's own settings take precedence.
			if (null == owner || init )
				return;

			// The pane's stored values are pushed onto the new owner, so settings made while
			// unowned carry over.
			owner.TargetUrl = targetUrl;
			owner.UserControlUrl = userControlUrl;
			owner.BorderColor = borderColor;
			owner.BorderStyle = borderStyle;
			owner.BorderWidth = borderWidth;
			owner.Scrollable = scrollable;
			owner.FrameTitle = frameTitle;
			owner.EnableRelativeLayout = enableRelativeLayout;
			owner.ID = base.ID;
		}
		#endregion //Methods

		#region Properties
		/// <summary>
		/// Gets or sets the unique identifier for the control
		/// </summary>
		[DefaultValue("")]
		public override string ID 
		{ 
			get
			{
				// While owned, the tab's ID is the pane's ID, so both share one naming identity.
				if (this.owner != null)
					return this.owner.ID;

				return base.ID; 
			}
			set
			{ 
				// The base ID is set too, so the value survives a later SetOwner(null), which
				// copies from the owner anyway.
				base.ID = value;

				if (this.owner != null)
					this.owner.ID = value;
			}
		}

		/// <summary>
		/// This gives raw access to the control ID, bypassing the owner redirection in ID.
		/// </summary>
		internal string BaseID 
		{ 
			get{ return base.ID; }
			set{ base.ID = value;}
		}

		/// <summary>
		/// Gets or sets the url for the content frame to be displayed when this tab is selected.
		/// </summary>
		[
			DefaultValue(""),
			LocalizedDescription("LD_ContentPane_P_TargetUrl")
		]
		public string TargetUrl
		{
			get  
			{
				if (this.owner != null)
					return this.owner.TargetUrl;

				return targetUrl; 
			}

			set	 
			{ 
				if (this.owner != null)
					this.owner.TargetUrl = value;

				// The owner gets the value as passed, while the local copy is normalised through
				// EmptyIfNull.
				targetUrl = StyleHelper.EmptyIfNull(value);
			}
		}

		/// <summary>
		/// Gets or sets the url for the user control to be displayed when this tab is selected.
		/// </summary>
		[
			DefaultValue(""),
			LocalizedDescription("LD_ContentPane_P_UserControlUrl")
		]
		public string UserControlUrl
		{
			get  
			{ 
				if (owner != null)
					return owner.UserControlUrl;

				return userControlUrl; 
			}

			set	 
			{ 
				if (owner != null)
					owner.UserControlUrl = value; 

				userControlUrl = StyleHelper.EmptyIfNull(value);
			}
		}
		/// <summary>
		/// (Read-only) Gets a reference to the User Control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UserControl UserControl
		{
			get
			{
				// Child creation is forced first, so a user control loaded from UserControlUrl can
				// be found.
				if(owner != null && owner.owner != null)
					owner.owner.EnsureChildren();

				if(this.HasControls())
				{
					// Returns the first UserControl among the direct children, or null if there is
					// none.
					foreach( object o in this.Controls )
					{
						if( o is UserControl )
						{
							return (UserControl)o;
						}
					}
				}

				return null;
			}
		}


		/// <summary>
		/// Gets or sets the value that indicates whether the control is displayed.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		
		public override bool Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		/// <summary>
		/// Gets or sets the color of the border rendered around the content pane
		/// </summary>
		[
			DefaultValue(typeof(Color), ""),
			LocalizedDescription("LD_ContentPane_P_BorderColor")
		]
		public Color BorderColor
		{
			get
			{
				if (this.owner != null)
					return this.owner.BorderColor;

				return borderColor;
			}
			set
			{
				if (this.owner != null)
					this.owner.BorderColor = value;

				borderColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the border rendered around the content pane
		/// </summary>
		[
			DefaultValue(typeof(Unit), ""),
			LocalizedDescription("LD_ContentPane_P_BorderWidth")
		]
		public Unit BorderWidth
		{
			get
			{
				if (this.owner != null)
					return this.owner.BorderWidth;

				return borderWidth;
			}
			set
			{
				if (this.owner != null)
					this.owner.BorderWidth = value;

				borderWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the border style of the frame element to be rendered around the tab/content pane
		/// </summary>
		[
			DefaultValue(BorderStyle.NotSet),
			LocalizedDescription("LD_ContentPane_P_BorderStyle")
		]
		public BorderStyle BorderStyle
		{
			get
			{
				if (this.owner != null)
					return this.owner.BorderStyle;

				return borderStyle;
			}
			set
			{
				if (this.owner != null)
					this.owner.BorderStyle = value;

				borderStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether scrolling is enabled within the pane. 
		/// </summary>
		[
			DefaultValue(OverflowType.Visible),
			LocalizedDescription("LD_ContentPane_P_Scrollable")
		]
		public OverflowType Scrollable
		{
			get
			{
				if (owner != null)
					return owner.Scrollable;
				
				return scrollable;
			}
			set
			{
				if (owner != null)
					owner.Scrollable = value;

				scrollable = value;
			}
		}

		/// <summary>
		/// Gets or sets the title that is displayed for the frame attribute. This property is optional and intended to be used in conjunction with the TargetUrl property.
		/// </summary>
		[
			DefaultValue(""),
			LocalizedDescription("LD_ContentPane_P_FrameTitle")
		]
		public string FrameTitle
		{
			get
			{
				if (owner != null)
					return owner.FrameTitle;
				
				return frameTitle;
			}
			set
			{
				if (owner != null)
					owner.FrameTitle = value;

				frameTitle = StyleHelper.EmptyIfNull(value);
			}
		}

		/// <summary>
		/// Indicates whether relative positioning is enabled and elements will be aligned based on the control's origin.
		/// </summary>
		[
			DefaultValue(false),
			LocalizedDescription("LD_ContentPane_P_EnableRelativeLayout")
		]
		public bool EnableRelativeLayout
		{
			get
			{
				if (null != this.owner)
					return owner.EnableRelativeLayout;
				
				return enableRelativeLayout;
			}
			set
			{
				if (null != this.owner)
					this.owner.EnableRelativeLayout = value;

				enableRelativeLayout = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this tab is currently asynchronously loading
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool IsAsyncPostBack
		{
			get
			{
				// An unowned pane, or one whose tab has no control, is never reported as loading
				// asynchronously.
				if ( null == this.owner || null == this.owner.owner )
					return false;

				return owner.owner.IsCallBackTab(owner);
			}
		}

		/// <summary>
		/// (Read-only) physical child controls in the ContentPane.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ControlCollection Children
		{
			// This reads the children without the side effects of the Controls override.
			get{ return base.Controls; }
		}

		/// <summary>
		/// Returns a collection of child controls for the current tab.
		/// </summary>
		public override ControlCollection Controls
		{
			get
			{
				// Without an owning tab and control, the pane behaves as a plain control.
				if (null == this.owner || null == this.owner.owner )
					return base.Controls;

				// In auto-add mode the pane adds itself to the tab control's children on first
				// access, so its contents join the page's control tree.
				if ( this.owner.owner.allowAutoAdd )
				{
					if (!this.owner.owner.Controls.Contains(this))
					{
						try
						{
							this.owner.owner.Controls.Add(this);
						}
						catch (System.Web.HttpException )
						{
							// We'll ignore an exception which can occur if the tab 
							// is declared in the tabs' collection in the outer user control.
							// Reason being that there doesnt seem to be a way to see if the 
							// control has been initialized already.
						}
					}
				}
				else if ( !this.owner.owner.IsDesign && null == this.owner.ContentTemplate && this.UserControlUrl.Length == 0 ) 
					this.owner.owner.EnsureChildren();
				
				return base.Controls;
			}
		}

		/// <summary>
		/// Indicates is a control has controls
		/// </summary>
		/// <returns></returns>
		public override bool HasControls()
		{
			// Uses base.Controls to count, so the Controls override with its side effects is not
			// triggered.
			int count = base.HasControls() ? base.Controls.Count : 0;

			// Specifically if the control has a user control then it 
			// does have controls.
			//
			// Furthermore, we want to ignore any controls if the first 
			// control is a literal control and the value is only whitespace
			// (i.e. the value the IDE typically injects)
			//
			if (count == 1)
			{
				// With a content template the single child is real content and counts as a
				// control. Otherwise a lone whitespace literal counts as empty.
				if (null == this.owner || null == this.owner.ContentTemplate)
				{
					LiteralControl lit = base.Controls[0] as LiteralControl;

					if (null != lit)
					{
						string text = lit.Text;

						// Walks backward. The first character above space means real text. An
						// empty literal counts as no controls.
						for (int i = text.Length; i-- > 0;)
						{
							// ignore control characters and whitespace
							if (text[i] > ' ')
								return true;
						}

						return false;
					}

				}
			}

			return count > 0; 
		}

		#endregion //Properties


		#region Methods

		#region Public

		#region ToString

			/// <summary>
			/// Returns a string that represents the current object.
			/// </summary>
			/// <returns>A string that represents the current object.</returns>
			public override string ToString()
			{
				// A null result means no data, so nothing is shown. A non-empty result is the URL
				// shown directly. An empty result falls through to a generic summary.
				string result = this.HasData();

				if ( null == result )
					return string.Empty;
				else if ( result.Length > 0 )
					return result;

				return SR.GetString(base.Controls.Count > 0 ?
				"UltraWebTab_ContentPane_HasControls" :
				"UltraWebTab_HasData");
			}
		#endregion ToString
		#endregion Public
		#region Internal

		/// <summary>
		/// Returns the target URL, or the user control URL, if set. Returns an empty string if only
		/// settings or children exist, and null if nothing is set.
		/// </summary>
		internal string HasData()
		{
			// has targeturl
			string result = TargetUrl;

			if ( StyleHelper.EmptyIfNull(result).Length > 0 )
				return result;

			// has user control
			result = UserControlUrl;

			// The user control URL counts only when it is longer than four characters, so a very
			// short value is ignored.
			if ( StyleHelper.EmptyIfNull(result).Length > 4 )
				return result;

			// has custom settings
			if (BorderColor.IsEmpty && 
				BorderWidth.IsEmpty && 
				BorderStyle == BorderStyle.NotSet && 
				Scrollable == DefOverflowType &&
				base.Controls.Count == 0 )
				return null;

			// has settings so its the default .NET version
			return string.Empty;
		}

		/// <summary>
		/// Guards against restarting tracking. Loading and saving go through the base control's
		/// view state.
		/// </summary>
		internal void TrackState()
		{
			if (!this.IsTrackingViewState)
				this.TrackViewState();
		}

		internal void LoadState(object savedState)
		{
			LoadViewState(savedState);
		}

		internal object SaveState()
		{
			return SaveViewState();
		}

		#endregion Internal

		#endregion //Methods
	}
}
