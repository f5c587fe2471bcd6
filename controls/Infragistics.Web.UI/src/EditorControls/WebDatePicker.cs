using System.Web;
using Infragistics.Web.UI.Framework;
using System.ComponentModel;

namespace Infragistics.Web.UI.EditorControls
{
    using System;
    using System.Text;
	using System.Globalization;
	using System.Runtime.CompilerServices;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;



	/// <summary>
	/// WebDatePicker is an editor that allows users to enter and format values only as dates.
	/// </summary>
	[type: ToolboxData("<{0}:WebDatePicker runat=\"server\"></{0}:WebDatePicker>")]
	[type: LicenseProvider(typeof(UltraLicenseProvider)), UltraLicense("WebDatePicker")]
	public class WebDatePicker 
		: WebDateTimeEditor
	{
		/// <summary>
		/// The shared calendar is looked up by DefaultCalendarID on the form, or by owner ID +
		/// DefaultAsyncPrefixID + DefaultCalendarID under the parent when it was added during an
		/// async postback.
		/// </summary>
		private const string DefaultCalendarID = "_ig_def_dp_cal", DefaultAsyncPrefixID = "_x_";
		private const string CalendarRegistrationKey = "IG_DATE_PICK_KEY";
		/// <summary>
		/// States stored per request in HttpContext.Items under CalendarRegistrationKey.
		/// EnsureSharedCalendar stops once the state is above CalendarDefinedOnLoad, and
		/// Page_PreRenderComplete hides nothing when it is CalendarLazyLoaded.
		/// </summary>
		private const int CalendarDefinedOnLoad = 1, CalendarAddedOnLoadComplete = 2, CalendarLazyLoaded = 3;

		private SlideFadeAnimation _calendarAnimation;
		private string _calendarID;
		private EventHandler _pageLoadComplete;
		private EventHandler _pagePreRenderComplete;

		/// <summary>
		/// Initializes a new instance of the <see cref="WebDatePicker"/> class.
		/// </summary>
		public WebDatePicker()
		{
			_editType = EditType.DateOnlyEditor;
			this.Buttons.CustomButtonDisplay = this.Buttons.DefaultCustomButtonDisplay = ButtonDisplay.OnMouseOver;
		}

		/// <summary>
		/// Gets or sets the DropDownCalendarID property.
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_DatePicker_DropDownCalendarID")]
		[NotifyParentProperty(true)]
		public string DropDownCalendarID
		{
			get
			{
				object val = ViewState[DropDownCalendarIDID];
				return (val is string)? (string)val : String.Empty;
			}
			set
			{
				// Clears the cached resolved ClientID so that GetCalendarID and OnPreRender
				// resolve the new value again.
				_calendarID = null;
				ViewState[DropDownCalendarIDID] = value;
			}
		}

		/// <summary>
		/// Gets or sets the 'AlwaysInEditMode' property. Determines if editing is always enabled, without having to float focus over the control. Defaults to true.
		/// </summary>
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DatePicker_AlwaysInEditMode")]
		[LocalizedCategory("LC_Behavior")]
		public bool AlwaysInEditMode 
		{ 
			get { return RunBot.GetValue<bool>(AlwaysInEditModeID, true); }
			set { RunBot.SetValue(AlwaysInEditModeID, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="OpenCalendarOnFocus"/> property. When true the calendar is automatically opened when the control receives focus. Defaults to false
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(false)]
		[LocalizedDescription("LD_DatePicker_OpenCalendarOnFocus")]
		public bool OpenCalendarOnFocus
		{
			get { return RunBot.GetValue<bool>(OpenCalendarOnFocusID, false); }
			set { RunBot.SetValue(OpenCalendarOnFocusID, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="EditMode"/> property. Determines if the text can be edited via the calendar and/or keyboard input.
		/// </summary>
		[DefaultValue(DatePickerEditMode.KeyboardAndCalendar)]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_DatePicker_EditMode")]
		[LocalizedCategory("LC_Behavior")]
		public DatePickerEditMode EditMode
		{
			get { return (DatePickerEditMode)RunBot.GetValue(EditModeID, 0); }
			set { RunBot.SetValue(EditModeID, (int)value); }
		}

		/// <summary>
		/// Provides access to the client-side events available for <see cref="WebDatePicker"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextEditorClientEvents ClientEvents
		{
			get
			{
				return base.ClientEvents;
			}
		}

		/// <summary>
		/// Gets the client-side events available for <see cref="WebDatePicker"/>.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_P_ClientEvents")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public DatePickerClientEvents ClientSideEvents
		{
			get
			{
				return (DatePickerClientEvents)this.GetClientEventsObject();
			}
		}

		#region CreateClientEvents

		/// <summary>
		/// Creates the instance of client events.
		/// </summary>
		protected override ClientEventsBase CreateClientEvents()
		{
			return new DatePickerClientEvents( this, this.IsTrackingViewState );
		}

		#endregion

		#region ShouldSerializeClientSideEvents

		/// <summary>
		/// Returns whether or not the <see cref="ClientSideEvents"/> property should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeClientSideEvents()
		{
			return this.ShouldSerializeClientEvents();
		}

		#endregion //ShouldSerializeClientSideEvents

		#region ResetClientSideEvents

		/// <summary>
		/// Resets the <see cref="ClientSideEvents"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetClientSideEvents()
		{
			this.ResetClientEvents();
		}

		#endregion //ResetClientSideEvents

		#region CalendarAnimation

		/// <summary>
		/// Gets the animation effect when showing/hiding the calendar. This property are used for backwards compatibility only.
		/// Please use the UIEffectsDropShower property on JScript to customize the animation effect.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("LD_DatePicker_CalendarAnimation")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[LocalizedCategory("LC_Behavior")]
		public SlideFadeAnimation CalendarAnimation
		{
			get
			{
				if (_calendarAnimation == null)
				{
					_calendarAnimation = new SlideFadeAnimation(RunBot, "CalendarAnimation");
				}
				return _calendarAnimation;
			}
		}

		/// <summary>
		/// Returns whether or not the <see cref="CalendarAnimation"/> property should be persisted.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeCalendarAnimation()
		{
			return _calendarAnimation != null && !_calendarAnimation.IsEmpty;
		}

		/// <summary>
		/// Resets the <see cref="CalendarAnimation"/> property. This property are applicable for backwards 
		/// compatibility. Please use UIEffectsDropShower to set the animation effect when showing or hiding the calendar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCalendarAnimation()
		{
			if (ShouldSerializeCalendarAnimation())
			{
				this.CalendarAnimation.Reset();
			}
		}

		#endregion CalendarAnimation

		/// <summary>
		/// Sets an external calendar as the <see cref="DropDownCalendarID"/>
		/// </summary>
		/// <param name="calendar">The <see cref="WebMonthCalendar"/> instance to be used.</param>
		public void SetDropDownCalendar( WebMonthCalendar calendar )
		{
			if(calendar == null)
				return;
			
			// The ClientID is cached so that OnPreRender returns early and does not search the
			// control tree again.
			_calendarID = this.DropDownCalendarID = calendar.ClientID;
			HideCalendar( calendar );
		}

		/// <summary>
		/// Returns the global calendar control used at runtime when the <see cref="DropDownCalendarID"/> property is empty.
		/// </summary>
		public WebMonthCalendar FindSharedCalendar()
		{
			WebMonthCalendar result = null;
			Page page = this.Page;
			if( page != null && page.Form != null )
				result = page.Form.FindControl( DefaultCalendarID ) as WebMonthCalendar;
			if (result == null && Parent != null)
				result = Parent.FindControl(ID + DefaultAsyncPrefixID + DefaultCalendarID) as WebMonthCalendar;
			return result;
		}

		internal protected override string GetCalendarID()
		{
			string calendarID = _calendarID;
			if( calendarID == null )
				calendarID = DropDownCalendarID;
			// An empty ID falls back to the shared calendar's ID, so the client always receives a
			// non-empty calendar ID.
			return calendarID.Length == 0 ? DefaultCalendarID : calendarID;
		}

		/// <summary>
		/// Render out the additional settings for the JavaScript for the Date Picker
		/// </summary>
		/// <param name="str"></param>
		public override void RenderProps( System.Text.StringBuilder str )
		{
			base.RenderProps( str );
			// Appends the animation settings as one more quoted argument after the base arguments,
			// so the client parser depends on this order.
			str.Append( ",\"" ).Append(this.CalendarAnimation.SaveToClient()).Append('"');
		}

		/// <summary>
		/// Ensures the calendar is registered before the <see cref="WebDateTimeEditor"/> is pre rendered.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>If no calendar is registered via the <see cref="DropDownCalendarID"/>, a shared <see cref="WebMonthCalendar"/> 
		/// will be created internally and <see cref="GetCalendarID"/> will simply return the shared calendars <see cref="WebMonthCalendar.ClientID"/>.
		/// </remarks>
		protected override void OnPreRender( EventArgs e )
		{
			base.OnPreRender( e );

			// if the calendar was already registered, nothing else to do
			if( this._calendarID != null )
				return;

			string calendarID = this.DropDownCalendarID;
			
			// If no calendar is saved via the DropDownCalendarID, a shared calendar will be added to the 
			// Page, which will be lazy loaded by the JavaScript controls.
			if (calendarID.Length == 0)
			{
				// With no explicit calendar, the request is marked lazy-loaded.
				// Page_PreRenderComplete then leaves any shared calendar visible.
				HttpContext context = HttpContext.Current;
				if (context != null && context.Items != null )
					context.Items[CalendarRegistrationKey] = CalendarLazyLoaded;
				return;
			}
			
			HtmlForm control = this.Page == null ? null : this.Page.Form;
			if (control == null)
				return;

			// Check if specified calendar exists
			WebMonthCalendar calendar = control.FindControl( calendarID ) as WebMonthCalendar;
			// Check if we can find the calendar in one of the parent controls, but if we do then don't persist the ClientID, because that will misfunction in IE
			Control nextParent = this;
			// Walks up through the naming containers, because FindControl only searches within one
			// naming container.
			while( calendar == null && (nextParent = nextParent.Parent) != null )
				calendar = nextParent.FindControl( calendarID ) as WebMonthCalendar;
			// Only a ClientID that differs from the configured ID is cached. When they match,
			// _calendarID stays null and DropDownCalendarID is used.
			if( calendar != null && !calendar.ClientID.Equals( calendarID ) ) this._calendarID = calendar.ClientID;

			HideCalendar( calendar );
		}

		private static void HideCalendar( WebMonthCalendar cal )
		{
			// position:absolute & display:none must be set, otherwise control may misfunction in IE
			if( cal == null )
				return;

			// Calendar must be initialized with style properties
			if (cal.Style[HtmlTextWriterStyle.Position] != "absolute")
				cal.Style.Add( HtmlTextWriterStyle.Position, "absolute" );
			if (cal.Style[HtmlTextWriterStyle.Display] != "none")
				cal.Style.Add( HtmlTextWriterStyle.Display, "none" );
			if (cal.Style[HtmlTextWriterStyle.Visibility] != "hidden")
				cal.Style.Add( HtmlTextWriterStyle.Visibility, "hidden" );
		}

		/// <summary>
		/// Calls the base implementation followed by checking to see if a calendar needs to be added dynamically.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// On normal page load, this only registers the page event handlers (pageLoad is
			// false). The calendar itself is added in LoadComplete.
			if (this.DropDownCalendarID.Length == 0 && !DesignMode)
				EnsureSharedCalendar(this, null, null, null);
		}

		/// <summary>
		/// Calling this method will add a temporary calendar at runtime.
		/// </summary>
		public void EnsureSharedCalendar()
		{
			// The non-null sender and EventArgs make pageLoad true, so the calendar is added
			// immediately rather than deferred.
			EnsureSharedCalendar(this, "x", EventArgs.Empty, null);
		}

		/// <summary>
		/// Call this method, if MS Ajax  is run with EnablePartialRendering=false to add a physical Calendar into the form
		/// to be used at runtime; otherwise WebDatePicker like calendar will be completely omited from page.
		/// </summary>
		/// <param name="page"></param>
		public static void EnsureSharedCalendar(System.Web.UI.Page page)
		{
			EnsureSharedCalendar(null, "x", EventArgs.Empty, page);
		}

		private void EnsureSharedCalendar(object sender, EventArgs e)
		{
			EnsureSharedCalendar(this, sender, e, null);
		}
		/// <summary>
		/// Called twice per owner. First from OnLoad with no sender, which subscribes to
		/// LoadComplete and PreRenderComplete. Then from LoadComplete, which unsubscribes and adds
		/// the shared calendar to the form once.
		/// </summary>
		private static void EnsureSharedCalendar(WebDatePicker owner, object sender, EventArgs e, System.Web.UI.Page page)
		{
			if (page == null)
			{
				if (owner == null)
					return;
				page = owner.Page;
			}

			HttpContext context = HttpContext.Current;
			if (page == null || context == null || context.Items == null) return;
			// pageLoad separates the deferred second pass (or an explicit call) from the first
			// registration pass in OnLoad.
			bool pageLoad = sender != null && e != null;
			object mode = context.Items[CalendarRegistrationKey];
			if (mode != null)
			{
				// On the first pass, any existing state means another picker has already
				// registered. On the second pass, work continues only while the state is still
				// CalendarDefinedOnLoad.
				if (!pageLoad) return; //if not the second then escape;
				else if (mode is int && (int)mode > CalendarDefinedOnLoad) return;
			}
			if (owner != null)
			{
				// The handlers are subscribed only once per owner, guarded by _pageLoadComplete
				// being null.
				if (!pageLoad && owner._pageLoadComplete == null)
				{
					owner._pageLoadComplete = new EventHandler(owner.EnsureSharedCalendar);
					page.LoadComplete += owner._pageLoadComplete;
					owner._pagePreRenderComplete = new EventHandler(owner.Page_PreRenderComplete);
					page.PreRenderComplete += owner._pagePreRenderComplete;
				}

				if (pageLoad && owner._pageLoadComplete != null)
				{
					page.LoadComplete -= owner._pageLoadComplete;
					owner._pageLoadComplete = null;
				}
			}

			// Recording the state before adding the control means later pickers in the same
			// request skip this work.
			context.Items[CalendarRegistrationKey] = pageLoad ? CalendarAddedOnLoadComplete : CalendarDefinedOnLoad;
			
			HtmlForm form = page.Form;
			// A calendar is never added on the first pass, and never added twice on the form.
			if (!pageLoad || form == null || form.FindControl(DefaultCalendarID) != null) return;
			
			int n = 0;
			// During an async postback, n holds the number of posted form keys. A non-zero n makes
			// the calendar be created under the owner's parent with a prefixed ID, not under the
			// form.
			if (page.IsPostBack && ScriptManager.GetCurrent(page).IsInAsyncPostBack &&
				page.Request != null && page.Request.Form != null)
			{
				string[] keys = page.Request.Form.AllKeys;
				int count = n = keys == null ? 0 : keys.Length;
				while (count-- > 0)
				{
					string key = keys[count];
					// A posted key that contains the unprefixed shared ID means a form-level
					// calendar already exists on the client, so none is added here.
					if (key != null && key.Length >= 14
						&& key.Contains(DefaultCalendarID) && !key.Contains(DefaultAsyncPrefixID + DefaultCalendarID)) 
							return;
				}
			}
			try
			{
				WebMonthCalendar cal = new WebMonthCalendar();
				// Uses owner, which is null when called through the static page overload; n > 0 in
				// that case leads to the catch block below.
				cal.ID = n > 0 ? owner.ID + DefaultAsyncPrefixID + DefaultCalendarID : DefaultCalendarID;
				// View state is disabled because the calendar is recreated on every request.
				cal.EnableViewState = false;
				HideCalendar(cal);
				if (n > 0)
					owner.Parent.Controls.Add(cal);
				else
					form.Controls.Add(cal);
			}
			catch(Exception)
			{
				// Don't throw here, adding controls may not be allowed at this stage.
			}
		}

		/// <summary>
		/// Called after the PageLoad phase, this method is used to hide the calendar that was registered with the WebDatePicker.
		/// </summary>
		void Page_PreRenderComplete(object sender, EventArgs e)
		{
			Page page = sender as Page;
			if(page == null)
				page = this.Page;

			// The handler removes itself so it runs only once per subscription.
			if( this._pagePreRenderComplete != null && page != null )
				page.PreRenderComplete -= this._pagePreRenderComplete;
			this._pagePreRenderComplete = null;

			HttpContext context = HttpContext.Current;
			object mode = null;
			if (context != null && context.Items != null)
				mode = context.Items[CalendarRegistrationKey];

			// A lazy-loaded or unset state means no shared calendar was created for this picker to
			// hide.
			if (!(mode is int) || (int)mode == CalendarLazyLoaded)
				return;

			WebMonthCalendar cal = this.FindSharedCalendar() as WebMonthCalendar;
			if (cal != null) 
				cal.Visible = false;
		}
    }
    
}
