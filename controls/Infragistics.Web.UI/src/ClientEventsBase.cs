using System;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using System.Collections;
using System.Web.UI.Design;
using Infragistics.Web.UI.Design;
using System.Reflection;

namespace Infragistics.Web.UI
{
	/// <summary>
	/// Flags indicating the desired auto post back action.  
	/// </summary>
	/// <remarks>
	/// <para class="note"><b>Note:</b> Flags with the "On" prefix automatically supply a value for the 
	/// corresponding event/command name and event/command arg.  </para>
	/// </remarks>
	public enum AutoPostBackFlag
	{
		/// <summary>
		/// No post back action.
		/// </summary>
		/// <remarks>
		/// The auto post back funtionality is disabled.  Use this value if you need to programmatically
		/// determine the flags to use and need a way to "turn off" the functionality.
		/// </remarks>
		Off = 0,

		/// <summary>
		/// Default auto post back action.
		/// </summary>
		/// <remarks>
		/// At run-time using supplied clients, web servers, and bots, identical to <see cref="Off"/> unless overridden.  
		/// At design-time this will attempt to describe the action that will take place if set to null.
		/// </remarks>
		Default = 1,

		/// <summary>
		/// Cause the post back to include Server Event data based on the action. Corresponds to the standard Visual Studio UI.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note: </b>When this value is assigned to the ClientEvent properties the automatic
		/// calculations of the CommandName and CommandArgument are turned off.  The assigned values will be output
		/// as is.</para>
		/// </remarks>
		On = 2,

		/// <summary>
		/// Reserved for non-server applications, but not currently implemented. I.e. this value is ignored by the client- 
		/// supplied bot.  This value may become relevant in some future Web Architecture scenario where a 3rd party chooses
		/// to provide a non-server post back transport implementation.
		/// </summary>
		RequestData = 4,

		/// <summary>
		/// Cause the client-provided completion code to call click on a post back control fo this type when the
		/// AJAX response completes with out errors.
		/// </summary>
		/// <remarks>
		/// There is nothing inherent in this type's implementation that differentiates it from the RequestData type, but
		/// it has an implied contract with the completion code that may become specialized in a future build.  This type
		/// is currently implemented only to support postback action of controls embedded inside of web dialogs in the grid
		/// control.  
		/// </remarks>
		RequestDataClick = RequestData | 0x8,
		// Used by the grid's and calendar's client events; posts back like On.
		Async = 0x10,
	}
}
namespace Infragistics.Web.UI.Framework
{

	/// <summary>
	/// Defines the set of events for controls to raise when certain conditions are satisfied.
	/// </summary>
	[Serializable()]
	public abstract class ClientEventsBase : ObjectBase
	{
		#region constants

		/// <summary>
		/// Position in this array is the property ID. The name at index n is the storage key for ID
		/// n, so entries must not be reordered.
		/// </summary>
		static readonly string[] _names = new string[]{"Initialize",		//0	0
							"AJAXResponse",			    //1 1
							"AJAXResponseError"		    //2 2
							};

		/// <summary>
		/// These IDs must equal the positions of the matching names in _names.
		/// </summary>
		const int InitializeID = 0;
		const int AJAXResponseID = 1;
		const int AJAXResponseErrorID = 2;
		// these are used by derived classes
		protected const int NumberOfProperties = 3;

		// for validating the values
		static readonly char[] _illegalChars = new char [] {
			' ',
			',', 
			';',
			':',
			'\'',
			'"',
			'(',
			'[', 
		};

		#endregion constants

		#region member variables(private)

		WebControl _owner;
		/// <summary>
		/// The list fills in constructor order: base names first, then derived names through
		/// AddNames. That order makes a list index match a property ID.
		/// </summary>
		ArrayList _nameList = new ArrayList();

		#endregion member variables(private)

		#region ctor

		/// <summary>
		/// Initializes a new instance of the ClientEventsBase class.
		/// </summary>
		/// <param name="owner">The <see cref="WebControl"></see> to which the ClientEventsBase class is attached.</param>
		/// <param name="trackViewState">Flag indicating this object's need to track view state across postbacks.</param>
		protected ClientEventsBase( WebControl owner, bool trackViewState )
			: base( trackViewState )
		{
			_owner = owner;

			// This must run before any derived constructor adds names, so that IDs 0 to 2 stay at
			// the start of the list.
			this.AddNames( _names );
		}

		#endregion ctor

		#region properties(public)

		/// <summary>
		/// Gets or sets the WebControl to which this class is attached.
		/// </summary>
		protected WebControl Owner
		{
			get 
			{
				return _owner; 
			}
			set 
			{ 
				_owner = value; 
			}
		}

		#endregion properties(public)

        #region Properties(Public)(Declarative)

        #region Initialize

        /// <summary>
        /// Name of a client-side JavaScript method which is called after the page is loaded on the client, after the widget has initialized.  
        /// </summary>
        /// <remarks>
		/// If the name provided for the Initialize event conflicts with a property name on the ClientEvents class then you may have you own Initialize(domElement, eventObject) method implementation called 
        /// <br />
        /// 1) Set the Initialize event value to a name that doesn't conflict with a ClientEvents class property. 
        /// <br />
        /// 2) Create a method in your javascript called "InitializeEvents": This method must take a domElement argument ( the html dom element generated by this control )
        /// <br />
        /// 3) Assign your javascript function to the "Initialize" event with a leading "#" (the value of the Initialize event must be the same as the name of your javascript method)
        /// <br />
        /// For example if the value of the  Initialize event is set to "MyInitializeEvents" your javascript method should be defined as 
        /// 
        /// function MyInitializeEvents = function( domElement) 
        /// {
        ///    //  userprocedure
        /// }
        /// </remarks>
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true) ]
        [LocalizedDescription("LD_ClientEventsBase_P_Initialize")]
        [SwitchToDesignView( true )]
        [ClientSideEventArguments(new string[] {"sender", "Infragistics.Web.UI.ControlMain", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        public virtual string Initialize
        {
            get
            {
                return GetProperty( InitializeID );
            }
            set
            {
                SetProperty( InitializeID, value );
            }
        }

        #endregion Initialize

        #region AJAXResponse

        /// <summary>
        /// Name of the client-side JavaScript method which is called when the AJAX response is successfully returned.  
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the js function.  The following arguments are passed to the function: sender (the control)
        /// and eventArgs (the event arguments which include the current request's response)
        /// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientEventsBase_P_AJAXResponse")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ControlMain", "eventArgs", "Infragistics.Web.UI.AJAXResponseEventArgs" })]
        public virtual string AJAXResponse
        {
            get
            {
                return GetProperty( AJAXResponseID );
            }
            set
            {
                SetProperty( AJAXResponseID, value );
            }
        }

        #endregion AJAXResponse

        #region AJAXResponseError

        /// <summary>
        /// Name of the client-side JavaScript method which is called when an error is encountered during an AJAX postback.  
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the javascript function. The following arguments are passed to the function: sender (the control)
        /// and eventArgs (the event arguments which include the current request's error response details) 
        /// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ClientEventsBase_P_AJAXResponseError")]
        [SwitchToDesignView(true)]
        [ClientSideEventArguments(new string[] { "sender", "Infragistics.Web.UI.ControlMain", "eventArgs", "Infragistics.Web.UI.AJAXResponseErrorEventArgs" })]
        public virtual string AJAXResponseError
        {
            get
            {
                return GetProperty( AJAXResponseErrorID );
            }
            set
            {
                SetProperty( AJAXResponseErrorID, value );
            }
        }

        #endregion AJAXResponseError

        #endregion Properties(Public)(Declarative)

		#region methods(protected)

		/// <summary>
		/// Adds the given names to the list of client event names.
		/// </summary>
		/// <param name="propNames"></param>
		protected void AddNames( string[] propNames )
		{
			for ( int i = 0; i < propNames.Length; i++ )
				_nameList.Add( propNames[i] );
		}

		/// <summary>
		/// Returns the list of names to support client events for.
		/// </summary>
		/// <remarks>
		/// This function is provided for the benefit derived classes to have the ability to adjust which events
		/// are actually reported on the client and will be published in the client options object.
		/// </remarks>
		protected virtual ArrayList GetClientEventNameList()
		{
			return _nameList;
		}

		/// <summary>
		/// Specify the desired functionality of an event as it relates to a server-side event.
		/// </summary>
		/// <param name="indexOfClientEventName">The index into the collection returned by <see cref="GetClientEventNameList"/></param>
		protected virtual Infragistics.Web.UI.AutoPostBackFlag PostBackAction( int indexOfClientEventName )
		{
			return AutoPostBackFlag.Off;
		}

		#endregion methods(protected)

		#region methods(internal)

		/// <summary>
		/// Retrieves the value of a property.
		/// </summary>
		/// <param name="id">ID of the property. Must be less than NumberOfProperties</param>
		/// <returns></returns>
		protected string GetProperty( int id )
		{
			ArrayList c = this.GetClientEventNameList();
			
			// Any ID outside the current name list is rejected, including IDs a derived override
			// has filtered out.
			if ( id >= c.Count || id < 0 )
				throw new ArgumentException( string.Format( Infragistics.Web.UI.SR.GetString("LE_CE_GetProperty"), id ) );
			// An unset event reads as an empty string rather than null.
			return base.GetValue( (string)c[id], string.Empty );
		}

		/// <summary>
		/// Sets the value of a property.
		/// </summary>
		/// <param name="id">ID of the property. Must be less than NumberOfProperties</param>
		/// <param name="value"></param>
		protected void SetProperty( int id, string value )
		{
			ArrayList c = this.GetClientEventNameList();
			
			if ( id >= c.Count || id < 0 )
				throw new ArgumentException( string.Format( Infragistics.Web.UI.SR.GetString("LE_CE_SetProperty"), id ) );
			
			// Whitespace is trimmed before validation, so "  fn " is stored as "fn". A null value
			// throws here on Trim.
			value = value.Trim();
			// Only the listed characters are rejected. An empty value is allowed and clears the
			// handler.
			if ( value.IndexOfAny(_illegalChars) >= 0 )
				throw new ArgumentException( SR.GetString("LE_CE_InvalidChars"), value );

			// The value is stored under the event name, not the numeric ID.
			base.SetValue( (string)c[id], value );
		}

		#endregion methods(internal)

		#region Base Class Overrides

		/// <summary>
		/// Returns whether this object has any public properties of note that aren't set to a default.
		/// </summary>
		public override bool IsEmpty
		{
			get 
			{ 
				// if the base says it's empty, believe it
				if ( base.IsEmpty )
					return true;

				ArrayList nameList = GetClientEventNameList();
				int i = nameList.Count;
				// Walks the IDs from last to first and stops at the first non-empty handler name.
				while( i-- > 0 )
					if ( GetProperty( i ).Length > 0 )
						return false;
				return true;
			}
		}

		/// <summary>
		/// Provides an indication of whether this object has any data assigned to it.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if ( this.IsEmpty )
				return string.Empty;

			string hasData = SR.GetString("LD_HasData");
			// The literal text below is used only when no localized resource exists.
			if ( hasData != null )
				return hasData;

			return "(Has Data)";
		}

		#endregion Base Class Overrides

		#region methods(internal)

		/// <summary>
		/// Renders itself as a JavaScript Object Notation string property set.
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		internal virtual void Render( StringBuilder buffer )
		{
			ArrayList nameList = GetClientEventNameList();
			bool needsComma = false;
			int idx = nameList.Count;
			// The list is walked from last to first, so the output runs in reverse declaration
			// order.
			while( idx-- > 0 )
			{
				string val = this.GetProperty( idx );
				AutoPostBackFlag flags = this.PostBackAction( idx );
				// An event is skipped only when it has no handler name and its postback flag is
				// Off.
				if ( val.Length > 0 || flags != AutoPostBackFlag.Off )
				{
					if ( needsComma )
						buffer.Append(',');
					// The comma goes before every entry except the first one written, so the
					// output has no trailing comma.
					needsComma = true;
					// Each entry is a single quoted string, "Name:handler", with ":flag" added
					// when a flag is set. For example "Click:onClk:2". This is why the quote and
					// colon characters are barred from values.
					buffer.Append( '\"' ).Append( nameList[idx] ).Append(':').Append(val);
					if ( flags != AutoPostBackFlag.Off )
						buffer.Append(':').Append((int)flags);
					
					buffer.Append( '\"' );
				}
			}
		}

		#endregion methods(internal)
	}
}
