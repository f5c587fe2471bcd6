using System;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.EditorControls
{
	#region SliderClientEvents
	
	/// <summary>
	/// The client events for the <see cref="WebSlider"/> control.
	/// </summary>
    /// <remarks><para class="body">
    /// For information about specifying client-side event handlers, see the discussion on the
    /// <see cref="ClientEvents"/> class.
    /// </para></remarks>
	public class SliderClientEvents : ClientEventsBase
	{
		#region Member Variables

        // Local:
		private const int
            ButtonMouseDownID  = 3,
            ButtonMouseOutID = 4,
            ButtonMouseOverID = 5,
            ThumbMouseDownID = 6,
            ThumbMouseOutID = 7,
            ThumbMouseOverID = 8,
            ValueChangingID = 9,
            ValueChangedID = 10,
            TrackMouseDownID = 11,
            TrackDoubleClickID = 12,
            MarginMouseDownID = 13,
            MarginDoubleClickID = 14,
            TickmarkMouseDownID = 15,
            TickmarkDoubleClickID = 16,
            TickmarkLabelMouseDownID = 17,
            TickmarkLabelDoubleClickID = 18,
            FocusID = 19,
            BlurID = 20,
            KeyDownID = 21,
            FormatValueLabelID = 22,
            LoadedID = 23,
            NumberOfPropertiesLocal = KeyDownID;

        /// <summary>
        /// The names are listed in the same order as the IDs declared above, ButtonMouseDown for ID
        /// 3 through Loaded for ID 23, so the position of a name lines up with its ID. Adding,
        /// removing or reordering an event means changing both lists together. Otherwise a handler
        /// set through one property would be looked up or rendered under another event's name.
        /// </summary>
        private static string[] _namesLocal = new string[] { "ButtonMouseDown", "ButtonMouseOut", "ButtonMouseOver", "ThumbMouseDown", "ThumbMouseOut", "ThumbMouseOver", "ValueChanging", "ValueChanged", "TrackMouseDown", "TrackDoubleClick", "MarginMouseDown", "MarginDoubleClick", "TickmarkMouseDown", "TickmarkDoubleClick", "TickmarkLabelMouseDown", "TickmarkLabelDoubleClick", "Focus", "Blur", "KeyDown", "FormatValueLabel", "Loaded" };
		#endregion //Member Variables

        /// <summary>
        /// The total number of properties currently used (requires an override in inherited classes). The
        /// highest ID for an object's property will be one less than this number (because the first ID is zero).
        /// </summary>
        protected const int NumberOfProperties = LoadedID + 1;

        #region Constructor

        /// <summary>
        /// Protected constructor used by the <see cref="WebSlider"/> object to create an instance.
        /// </summary>
        protected internal SliderClientEvents(WebSlider owner, bool trackViewState)
            : base(owner, trackViewState)
        {
            // The local names are registered while the instance is being built, before any
            // property can be read or set. The base class therefore already knows the client event
            // names by the time view state tracking, property access or PostBackAction use an
            // event ID.
            this.AddNames(_namesLocal);
        }

        #endregion //Constructor

        #region Properties

        #region Public Properties

        #region ButtonMouseDown

		/// <summary>
		/// Returns or sets the client-side event handler that is 
        /// called when the left button is clicked (on down stroke).
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will be invoked when the
        /// left button is clicked (on down stroke).
        /// </para>
        /// <para>
        /// This function should be defined with the following signature (where
        /// javaScriptFunctionName is the string assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName(sender, eventArgs) { }</code>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_ButtonMouseDown")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderButtonMouseEventArgs")]
		public string ButtonMouseDown
		{
			get
			{
				// Handlers are stored by numeric ID in the base class, not in a field here. This
				// ID must match the position of "ButtonMouseDown" in the names list, or the value
				// will belong to a different client event.
				return base.GetProperty( ButtonMouseDownID );
			}
			set
			{
				// The value is the name of a script function, not script code. An empty string
				// matches the designer default, meaning no handler is attached for this event.
				base.SetProperty( ButtonMouseDownID, value );
			}
		}

		#endregion //ButtonMouseDown

		#region ButtonMouseOut

		/// <summary>
		/// Returns or sets the client-side event handler
        /// that is called when the mouse cursor is moved away 
        /// from the left button.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will
        /// be invoked when the mouse cursor is moved away from 
        /// the left button.
        /// </para>
        /// <para>
        /// This function should be defined with the following 
        /// signature (where javaScriptFunctionName is the string assigned 
        /// to this property).
        /// </para>
        /// <code>function javaScriptFunctionName(sender, eventArgs) { }</code>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_ButtonMouseOut")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderButtonMouseEventArgs")]
		public string ButtonMouseOut
		{
			get
			{
				// This uses ButtonMouseOutID, which sits right after ButtonMouseDownID. The pair
				// must stay consecutive with their names so the mouse-out handler is not confused
				// with mouse-down or mouse-over.
				return base.GetProperty( ButtonMouseOutID );
			}
			set
			{
				// The value goes into the base property store keyed by ButtonMouseOutID. Whether
				// it is kept across postbacks depends on the trackViewState flag passed to the
				// constructor.
				base.SetProperty( ButtonMouseOutID, value );
			}
		}

		#endregion //ButtonMouseOut

		#region ButtonMouseOver

		/// <summary>
		/// Returns or sets the client-side event handler 
        /// that is called when the mouse cursor is moved over 
        /// the left button.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will 
        /// be invoked when the mouse cursor is moved over the left button.
        /// </para>
        /// <para>
        /// This function should be defined with the following 
        /// signature (where javaScriptFunctionName is the string assigned 
        /// to this property).
        /// </para>
        /// <code>function javaScriptFunctionName(sender, eventArgs) { }</code>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_ButtonMouseOver")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderButtonMouseEventArgs")]
		public string ButtonMouseOver
		{
			get
			{
				// This reads the stored handler name for ButtonMouseOverID, which is the last of
				// the three button events, IDs 3 to 5.
				return base.GetProperty( ButtonMouseOverID );
			}
			set
			{
				// Like the other button events, this accepts any string. The function is only
				// looked up by name in the browser, so a wrong name is not caught here.
				base.SetProperty( ButtonMouseOverID, value );
			}
		}

		#endregion //ButtonMouseOver

        #region FormatValueLabel
        /// <summary>
        /// Returns or sets the client-side event handler that is called before rendering the text of the slider's value label and before raising 
        /// <seealso cref="SliderServerEvents.FormatValueLabel"/>.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// FormatValueLabel has two parameters.
        /// "sender" is a reference to the <see cref="WebSlider"/> control initializing the
        /// event.  "e" is an instance of an object deriving from <see cref="SliderFormatValueLabelEventArgs"/>, which includes the following properties:
        /// </para>
        /// <ul class="body">
        /// <li>
        /// <b>ValueLabel</b> – (<b>Read/Write</b>, <b>String</b>)<br />
        /// <span style="color: #9999FF;">_bsc_br_view get_ValueLabel _bsc_br</span>
        /// <span style="color: #009999;">_bsc_br_view set_ValueLabel |value| _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getValueLabel() _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view setValueLabel(|value|) _bsc_br _bsc_br</span> _bsc_br
        /// Gets the value that was calculated for the value label.  _bsc_br
        /// Setting can be used to override the label before its rendering.  _bsc_br _bsc_br
        /// </li>
        /// <li>
        /// <b>Value</b> – (<b>Read/Only</b>, <b>Number</b>)<br />
        /// <span style="color: #9999FF;">_bsc_br_view get_Value _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getValue() _bsc_br _bsc_br</span>
        /// </li>
        /// <li>
        /// <b>ValueFormatted</b> – (<b>Read/Only</b>, <b>String</b>)<br />
        /// <span style="color: #9999FF;">_bsc_br_view get_ValueFormatted _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getValueFormatted() _bsc_br _bsc_br</span>
        /// </li>
        /// <li>
        /// <b>ValueUnformatted</b> – (<b>Read/Only</b>, <b>String</b>)<br />
        /// <span style="color: #9999FF;">_bsc_br_view get_ValueUnformatted _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getValueUnformatted() _bsc_br _bsc_br</span>
        /// </li>
        /// </ul>
        /// <p class="body">
        /// <span style="color: #9999FF;">
        /// Example for setting a client event:
        /// <code language="Infragistics.VB">
        /// Private Sub WebSlider1_Init(ByVal sender As Object, ByVal e As System.EventArgs) Handles WebSlider1.Init
        ///     WebSlider1.ClientEvents.FormatValueLabel = "WebSlider1_FormatValueLabelClient"   
        /// End Sub
        /// </code>
        /// <code language="Infragistics.CS">
        /// private void WebSlider1_Init(object sender, System.EventArgs e) {
        ///     WebSlider1.ClientEvents.FormatValueLabel = "WebSlider1_FormatValueLabelClient";
        /// }
        /// </code>
        /// _bsc_br </span>
        /// On the markup page content, the JavaScript method handing the event should be declared:
        /// </p>
        /// <code language="JavaScript">
        /// function WebSlider1_FormatValueLabelClient(sender, args) {  
        ///   // your implementation here... 
        ///   } 
        ///    </code>
        /// <p class="body">
        /// For additional discussion, see the <see cref="ClientEvents"/> class.
        /// </p>
        /// </remarks>
        [LocalizedDescription("LD_SliderClientEvents_P_FormatValueLabel")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderFormatValueLabelEventArgs")]
        [SwitchToDesignView(true)]
        public string FormatValueLabel
        {
            get
            {
                // FormatValueLabelID is 22, next to last. Its handler runs in the browser before
                // the value label is rendered, so the label text it returns is what the page
                // shows.
                return base.GetProperty(FormatValueLabelID);
            }
            set
            {
                // The shared base setter stores the name under ID 22. The server-side
                // FormatValueLabel event is a separate member and is not set by this property.
                base.SetProperty(FormatValueLabelID, value);
            }
        }
        #endregion //FormatValueLabel
        #region Tickmarks
        #region TickmarkLabelDoubleClick
        /// <summary>
        /// Returns or sets the client-side event to be called 
        /// when the double-click mouse operation has occurred
        /// on a slider tickmark label.
        /// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will be 
        /// invoked when a double-click mouse operation has
        /// occurred on a slider tickmark label.
        /// </para>
        /// <para>
        /// This function should be defined with the following
        /// signature (where javaScriptFunctionName is the string assigned
        /// to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// </para></remarks>
      [LocalizedDescription("LD_SliderClientEvents_P_TickmarkLabelDoubleClick")]
      [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
      [DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderTickmarkMouseEventArgs")]
        public string TickmarkLabelDoubleClick
      {
          get
          {
              // TickmarkLabelDoubleClickID is 18, the highest of the tick mark IDs. The tick mark
              // and tick mark label events together cover IDs 15 to 18, in the same order as their
              // names.
              return base.GetProperty( TickmarkLabelDoubleClickID );
          }
          set
          {
              // The value is stored under ID 18. Tick mark label events use the same event-args
              // type as tick mark events, so one handler can serve both if the page author wants.
              base.SetProperty( TickmarkLabelDoubleClickID, value );
          }
      }

        #endregion //TickmarkLabelDoubleClick

        #region TickmarkLabelMouseDown

        /// <summary>
		/// Returns or sets the client-side event to be called 
        /// when the mouse button has been pressed down 
        /// on a slider tickmark label.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will be
        /// called when the mouse button has been pressed down 
        /// on a slider tickmark label.
        /// </para>
        /// <para>
        /// This function should be defined with the following
        /// signature (where javaScriptFunctionName is the string
        /// assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code> 
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_TickmarkLabelMouseDown")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderTickmarkMouseEventArgs")]
        public string TickmarkLabelMouseDown
        {
            get
            {
                // This reads the handler for ID 17. In the names list it must stay immediately
                // before "TickmarkLabelDoubleClick".
                return base.GetProperty( TickmarkLabelMouseDownID );
            }
            set
            {
                // The value is stored under ID 17. Like every event except ValueChanged, this one
                // never causes a postback, because PostBackAction returns Off for it.
                base.SetProperty( TickmarkLabelMouseDownID, value );
            }
        }

        #endregion //TickmarkLabelMouseDown

        #region TickmarkDoubleClick

        /// <summary>
		/// Returns or sets the client-side event to be called 
        /// when the double-click mouse operation has occurred
        /// on a slider tickmark.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will
        /// be invoked when a double-click mouse operation has occurred
        /// on a slider tickmark.
        /// </para>
        /// <para>
        /// This function should be defined with the following signature
        /// (where javaScriptFunctionName is the string assigned to this
        /// property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_TickmarkDoubleClick")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderTickmarkMouseEventArgs")]
        public string TickmarkDoubleClick
        {
            get
            {
                // This reads the handler for TickmarkDoubleClickID, which is 16.
                return base.GetProperty( TickmarkDoubleClickID );
            }
            set
            {
                // The value is stored under ID 16. Any value, including an empty string, replaces
                // the earlier handler name.
                base.SetProperty( TickmarkDoubleClickID, value );
                
            }
        }

        #endregion //TickmarkDoubleClick

        #region TickmarkMouseDown

        /// <summary>
		/// Returns or sets the client-side event to be called 
        /// when the mouse button has been pressed down 
        /// on a slider tickmark.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will be
        /// invoked when the mouse button has been pressed down 
        /// on a slider tickmark.
        /// </para>
        /// <para>
        /// This function should be defined with the following signature
        /// (where javaScriptFunctionName is the string assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_TickmarkMouseDown")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderTickmarkMouseEventArgs")]
        public string TickmarkMouseDown
        {
            get
            {
                // This reads the handler for TickmarkMouseDownID, which is 15, the first of the
                // tick mark IDs.
                return base.GetProperty( TickmarkMouseDownID );
            }
            set
            {
                // The value is stored under ID 15. The ID must stay one below
                // TickmarkDoubleClickID to match the order of the names.
                base.SetProperty( TickmarkMouseDownID, value );
            }
        }

        #endregion //TickmarkMouseDown

        #endregion Tickmarks
        #region Track
        #region TrackDoubleClick

        /// <summary>
		/// Returns or sets the client-side event to be called 
        /// when the double-click mouse operation
        /// has occurred on a slider track.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that will be
        /// invoked when a double-click mouse operation has occurred
        /// on a slider track.
        /// </para>
        /// <para>
        /// This function should be defined using the following signature
        /// (where javaScriptFunctionName is the string assigned
        /// to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code> 
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_TrackDoubleClick")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderTrackMouseEventArgs")]
        public string TrackDoubleClick
        {
            get
            {
                // This reads the handler for TrackDoubleClickID, which is 12. The track events use
                // IDs 11 and 12.
                return base.GetProperty( TrackDoubleClickID );
            }
            set
            {
                // The value is stored under ID 12. Setting a track handler does not change how the
                // slider value reacts to a click on the track.
                base.SetProperty( TrackDoubleClickID, value );
            }
        }

        #endregion //TrackDoubleClick

        #region TrackMouseDown

        /// <summary>
		/// Returns or sets the client-side event to be called 
        /// when the mouse button has been pressed down
        /// on a slider track.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that is invoked
        /// when the mouse button has been pressed down on a slider track.
        /// </para>
        /// <para>
        /// This function should be defined with the following signature
        /// (where javaScriptFunctionName is the string assigned to
        /// this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_TrackMouseDown")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderTrackMouseEventArgs")]
        public string TrackMouseDown
        {
            get
            {
                // This reads the handler for TrackMouseDownID, which is 11.
                return base.GetProperty( TrackMouseDownID );
            }
            set
            {
                // The value is stored under ID 11. It is only a handler name; changing it does not
                // trigger a server round trip.
                base.SetProperty( TrackMouseDownID, value );
            }
        }

        #endregion //TrackMouseDown

        #endregion Track
        #region ThumbMouseDown

		/// <summary>
		/// Returns or sets the client-side event that is called when the mouse pointer is pressed down on a thumb.
		/// </summary>
		[LocalizedDescription("LD_SliderClientEvents_P_ThumbMouseDown")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderThumbMouseEventArgs")]
        public string ThumbMouseDown
		{
			get
			{
				// This reads the handler for ThumbMouseDownID, which is 6. The thumb events use
				// IDs 6 to 8 and follow the button events.
				return base.GetProperty( ThumbMouseDownID );
			}
			set
			{
				// The value is stored under ID 6. The handler receives thumb mouse event args, not
				// the value-change args.
				base.SetProperty( ThumbMouseDownID, value );
			}
		}

		#endregion //ThumbMouseDown

		#region ThumbMouseOut

		/// <summary>
		/// Returns or sets the client-side event that is called when the mouse pointer leaves a thumb.
		/// </summary>
		[LocalizedDescription("LD_SliderClientEvents_P_ThumbMouseOut")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderThumbMouseEventArgs")]
        public string ThumbMouseOut
		{
			get
			{
				// This reads the handler for ThumbMouseOutID, which is 7.
				return base.GetProperty( ThumbMouseOutID );
			}
			set
			{
				// The value is stored under ID 7. The ID must stay between the thumb mouse-down
				// and mouse-over IDs so it matches the names list.
				base.SetProperty( ThumbMouseOutID, value );
			}
		}

		#endregion //ThumbMouseOut

		#region ThumbMouseOver

		/// <summary>
		/// Returns or sets the client-side event that is called when the mouse pointer is over a thumb.
		/// </summary>
		[LocalizedDescription("LD_SliderClientEvents_P_ThumbMouseOver")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderThumbMouseEventArgs")]
        public string ThumbMouseOver
		{
			get
			{
				// This reads the handler for ThumbMouseOverID, which is 8.
				return base.GetProperty( ThumbMouseOverID );
			}
			set
			{
				// The value is stored under ID 8, the last thumb event, which comes right before
				// ValueChangingID.
				base.SetProperty( ThumbMouseOverID, value );
			}
		}

		#endregion //ThumbMouseOver

		#region ValueChanged

		/// <summary>
		/// Returns or sets the client-side event that is called when a value is committed.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a javascript function that is invoked
        /// when a value has been committed.
        /// </para>
        /// <para>
        /// This function should be defined with the following signature
        /// (where javaScriptFunctionName string assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// <para>
        /// eventArgs is an instance of the WebClientSliderEventArgs having the following properties:
        /// </para>
        /// <list type="table">
        ///     <listheader>
        ///         <term>
        ///             <para class="body">
        ///                Property
        ///             </para>
        ///         </term>
        ///         <description>
        ///             <para class="body">
        ///                Description
        ///             </para>
        /// </description>
        ///     </listheader>
        ///     <item>
        ///         <term>
        ///           <para class="body">            
        /// <b>Value</b>
        ///             </para>
        ///         </term>
        ///         <description>
        ///  			<para class="body">            
        /// <br />
        /// <span style="color: #9999FF;">_bsc_br_view get_Value _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getValue() _bsc_br _bsc_br</span>
        ///             </para>
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <term>
        ///           <para class="body">            
        /// <b>Thumb</b>
        ///             </para>
        ///         </term>
        ///         <description>
        ///  			<para class="body">            
        /// <br />
        /// <span style="color: #9999FF;">_bsc_br_view get_Thumb _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getThumb() _bsc_br _bsc_br</span>
        ///             </para>
        ///         </description>
        ///     </item>
        /// </list>
        /// <para>
        /// Example for setting a client event:
        /// </para>
        /// <code language="Infragistics.VB">
        /// Private Sub WebSlider1_Init(ByVal sender As Object, ByVal e As System.EventArgs) Handles WebSlider1.Init
        ///     WebSlider1.ClientEvents.TrackMouseDown = "WebSlider1_TrackMouseDownClient"   
        /// End Sub
        /// </code>
        /// <code language="Infragistics.CS">
        /// private void WebSlider1_Init(object sender, System.EventArgs e) {
        ///     WebSlider1.ClientEvents.TrackMouseDown = "WebSlider1_TrackMouseDownClient";
        /// }
        /// </code>
        /// <para>
        /// On the makrup page, content should be declared:
        /// </para>
        /// <code language="JavaScript">
        /// function WebSlider1_ValueChangedClient(sender, args) {  
        ///   alert("Current thumb: " + args.get_Thumb() + "; Current value: " + args.get_Value()); 
        ///   } 
        ///    </code>
        /// <para>
        /// For additional discussion, see the 
        /// <see cref="ClientEvents"/> class.
        /// </para>
        /// </para></remarks>
        [LocalizedDescription("LD_SliderClientEvents_P_ValueChanged")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderValueChangedEventArgs")]
        public string ValueChanged
		{
			get
			{
				// This reads the handler for ValueChangedID, which is 10. This is the only ID for
				// which PostBackAction can return something other than Off.
				return base.GetProperty( ValueChangedID );
			}
			set
			{
				// The value is stored under ID 10. The handler runs in the browser whether or not
				// the slider's AutoPostBackFlags ask for a server round trip after the value is
				// committed.
				base.SetProperty( ValueChangedID, value );
			}
		}

		#endregion //ValueChanged

		#region ValueChanging

		/// <summary>
		/// Returns or sets the client-side event that
        /// is called when a slider value is about to change.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a func function that will be
        /// invoked when a slider value is about to change.
        /// </para>
        /// <para>
        /// This function should be defined with the following
        /// signature (where javaScriptFunctionName is the
        /// string assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// <para>
        /// eventArgs is an instance of the WebClientSliderEventArgs 
        /// having the following properties:
        /// </para>
        /// <list type="table">
        ///     <listheader>
        ///         <term>
        ///             <para class="body">
        ///                Property
        ///             </para>
        ///         </term>
        ///         <description>
        ///             <para class="body">
        ///                Description
        ///             </para>
        /// </description>
        ///     </listheader>
        ///     <item>
        ///         <term>
        ///           <para class="body">            
        /// <b>Value</b>
        ///             </para>
        ///         </term>
        ///         <description>
        ///  			<para class="body">            
        /// <br />
        /// <span style="color: #9999FF;">_bsc_br_view get_Value _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getValue() _bsc_br _bsc_br</span>
        ///             </para>
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <term>
        ///           <para class="body">            
        /// <b>OldValue</b>
        ///             </para>
        ///         </term>
        ///         <description>
        ///  			<para class="body">            
        /// <br />
        /// <span style="color: #9999FF;">_bsc_br_view get_OldValue _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getOldValue() _bsc_br _bsc_br</span>
        ///             </para>
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <term>
        ///           <para class="body">            
        /// <b>NewValue</b>
        ///             </para>
        ///         </term>
        ///         <description>
        ///  			<para class="body">            
        /// <br />
        /// <span style="color: #9999FF;">_bsc_br_view get_NewValue _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getNewValue() _bsc_br _bsc_br</span>
        ///             </para>
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <term>
        ///           <para class="body">            
        /// <b>Thumb</b>
        ///             </para>
        ///         </term>
        ///         <description>
        ///  			<para class="body">            
        /// <br />
        /// <span style="color: #9999FF;">_bsc_br_view get_Thumb _bsc_br _bsc_br</span>
        /// <span style="color: #FF0000;">_bsc_br_view getThumb() _bsc_br _bsc_br</span>
        ///             </para>
        ///         </description>
        ///     </item>
        /// </list>
        /// <para>
        /// To cancel a slider event, you need to return cancel property set to true in the client event handler.
        /// _bsc_br <br />
        /// <span style="color: #009999;">
        /// _bsc_br_view return { "cancel" : true } _bsc_br </span> 
        /// <span style="color: #FF0000;">
        /// _bsc_br_view return cancel _bsc_br </span>
        /// Cancelling the event will not invoke the OnValueChanging method and the value
        /// property will not change.
        /// </para>
        /// <para>
        /// Example for setting a client event:
        /// </para>
        /// <code language="Infragistics.VB">
        /// Private Sub WebSlider1_Init(ByVal sender As Object, ByVal e As System.EventArgs) Handles WebSlider1.Init
        ///     WebSlider1.ClientEvents.TrackMouseDown = "WebSlider1_TrackMouseDownClient"   
        /// End Sub
        /// </code>
        /// <code language="Infragistics.CS">
        /// private void WebSlider1_Init(object sender, System.EventArgs e) {
        ///     WebSlider1.ClientEvents.TrackMouseDown = "WebSlider1_TrackMouseDownClient";
        /// }
        /// </code>
        /// <para>
        /// On the makrup page, content should be declared:
        /// </para>
        /// <code language="JavaScript">
        /// function WebSlider1_ValueChangingClient(sender, args) {  
        ///   // your implementation here... 
        ///      var properties = new Array;
        ///      properties["cancel"] = true;
        ///      return properties;
        ///   } 
        ///    </code>
        /// <para>
        /// For additional discussion, see the 
        /// <see cref="ClientEvents"/> class.
        /// </para>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_ValueChanging")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderValueChangingEventArgs")]
        public string ValueChanging
		{
			get
			{
				// This reads the handler for ValueChangingID, which is 9. It comes before
				// ValueChangedID, in the same order in which the two events fire.
				return base.GetProperty( ValueChangingID );
			}
			set
			{
				// The value is stored under ID 9. If the handler cancels, the value does not
				// change, so ValueChanged is not reached and no postback follows.
				base.SetProperty( ValueChangingID, value );
			}
		}

		#endregion //ValueChanging

        #region Loaded
        /// <summary>
        /// Loaded uses ID 23, the highest ID here. NumberOfProperties is derived from it as 23 + 1
        /// = 24, so adding an event with a higher ID means updating that constant as well.
        /// </summary>
        [LocalizedDescription("LD_SliderClientEvents_P_Loaded")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string Loaded
        {
            get
            {
                // This reads the handler for LoadedID, which is 23, the last entry in the names
                // list.
                return base.GetProperty(LoadedID);
            }
            set
            {
                // The value is stored under ID 23. The handler is given plain EventArgs, with no
                // slider-specific data.
                base.SetProperty(LoadedID, value);
            }
        }
        #endregion //Loaded

        #region KeyDown

		/// <summary>
		/// Returns or sets the client-side event that is called when the user presses a key while a slider has focus.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a func function that will be
        /// invoked when a key is pressed and the slider has focus.
        /// </para>
        /// <para>
        /// This function should be defined with the following
        /// signature (where javaScriptFunctionName is the
        /// string assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// <para>
        /// eventArgs is an instance of the WebClientEventArgs.
        /// </para>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_KeyDown")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
		[NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string KeyDown
		{
			get
			{
				// This reads the handler for KeyDownID, which is 21.
				return base.GetProperty( KeyDownID );
			}
			set
			{
				// The value is stored under ID 21. A key press can move the value, but only a
				// committed ValueChanged can lead to a postback; KeyDown itself never does.
				base.SetProperty( KeyDownID, value );
			}
		}

		#endregion //KeyDown

		#region Focus

		/// <summary>
		/// Returns or sets the client-side event that is called when the slider receives focus.
		/// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a func function that will be
        /// invoked when the slider receives focus.
        /// </para>
        /// <para>
        /// This function should be defined with the following
        /// signature (where javaScriptFunctionName is the
        /// string assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// <para>
        /// eventArgs is an instance of the WebClientEventArgs.
        /// </para>
        /// </para></remarks>
		[LocalizedDescription("LD_SliderClientEvents_P_Focus")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string Focus
        {
            get
            {
                // This reads the handler for FocusID, which is 19. Focus and Blur use IDs 19 and
                // 20, in that order.
                return base.GetProperty( FocusID );
            }
            set
            {
                // The value is stored under ID 19. The handler receives plain EventArgs.
                base.SetProperty( FocusID, value );
            }
        }

        #endregion //Focus

        #region Blur

        /// <summary>
        /// Returns or sets the client-side event that is called when the slider loses focus.
        /// </summary>
        /// <remarks><para class="body">
        /// <para>
        /// This is the name of a func function that will be
        /// invoked when the slider loses focus.
        /// </para>
        /// <para>
        /// This function should be defined with the following
        /// signature (where javaScriptFunctionName is the
        /// string assigned to this property).
        /// </para>
        /// <code>function javaScriptFunctionName( sender, eventArgs )  { }</code>
        /// <para>
        /// eventArgs is an instance of the WebClientEventArgs.
        /// </para>
        /// </para></remarks>
        [LocalizedDescription("LD_SliderClientEvents_P_Blur")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.EventArgs")]
        public string Blur
        {
            get
            {
                // This reads the handler for BlurID, which is 20.
                return base.GetProperty( BlurID );
            }
            set
            {
                // The value is stored under ID 20. It must stay directly after FocusID to match
                // the names list.
                base.SetProperty( BlurID, value );
            }
        }

		#endregion //Blur

		#region MarginDoubleClick

		/// <summary>
		/// Returns or sets the client-side event to be called when a double-click mouse operation has occurred on a slider margin.
		/// </summary>
		[LocalizedDescription("LD_SliderClientEvents_P_MarginDoubleClick")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderButtonMouseEventArgs")]
        public string MarginDoubleClick
		{
			get
			{
				// This reads the handler for MarginDoubleClickID, which is 14. The margin events
				// use IDs 13 and 14, between the track and tick mark events.
				return base.GetProperty( MarginDoubleClickID );
			}
			set
			{
				// The value is stored under ID 14. The declared event-args type for the margin
				// events is the button mouse args.
				base.SetProperty( MarginDoubleClickID, value );
			}
		}

		#endregion //MarginDoubleClick

		#region MarginMouseDown

		/// <summary>
		/// Returns or sets the client-side event that is called when the mouse pointer is pressed down on a slider margin.
		/// </summary>
		[LocalizedDescription("LD_SliderClientEvents_P_MarginMouseDown")]
		[Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, " + Utils.AssemblyRef.Design, typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[SwitchToDesignView(true)]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("sender", "Infragistics.Web.UI.WebSlider", "eventArgs", "Infragistics.Web.UI.SliderButtonMouseEventArgs")]
        public string MarginMouseDown
		{
			get
			{
				// This reads the handler for MarginMouseDownID, which is 13.
				return base.GetProperty( MarginMouseDownID );
			}
			set
			{
				// The value is stored under ID 13. It must stay one below MarginDoubleClickID.
				base.SetProperty( MarginMouseDownID, value );
			}
		}

        #endregion //MarginMouseDown
        #endregion Public Properties

        #endregion Properties
        #region Methods

        #region Internal Methods

        #region PostBackAction

        /// <summary>
        /// Used internally to determine what action, if any,
        /// should be taken for the client-side event at the specified index.
        /// </summary>
        protected override AutoPostBackFlag PostBackAction( int indexOfClientEventName )
        {
            // Only a committed value change can lead to a server round trip. ValueChanging is left
            // out, so a cancelled or still-moving change never posts back.
            if (indexOfClientEventName == ValueChangedID)
            {
                // The cast assumes the owner is the WebSlider passed to the constructor. The
                // slider's own ValueChanged flag decides whether a postback happens and what kind.
                return ((WebSlider)base.Owner).AutoPostBackFlags.ValueChanged;
            }
            // Every other event ID, including IDs that are not recognised, maps to Off. Client
            // handlers for these events never cause a postback.
            return AutoPostBackFlag.Off;
        }

        #endregion //PostBackAction

        #endregion //Internal Methods

        #endregion Methods
    }
    #endregion //SliderClientEvents
}
