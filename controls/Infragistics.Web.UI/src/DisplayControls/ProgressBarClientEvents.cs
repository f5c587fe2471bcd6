using System.Drawing.Design;
using System.ComponentModel;
using System.Web.UI;
using System;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Design;

namespace Infragistics.Web.UI.DisplayControls
{
    /// <summary>
    /// Encapsulates the client side events available to WebProgressBar.
    /// </summary>
    [ Serializable()]
	public class ProgressBarClientEvents : ClientEventsBase
	{
		#region constants

		/// <summary>
		/// These IDs continue after the three base IDs. ID 3 maps to _namesLocal[0], and so on.
		/// </summary>
		const int ProgressChangingID	= 3;
		const int ProgressChangedID		= 4;
		const int ClickID				= 5;
		const int MouseOutID			= 6;
		const int MouseOverID			= 7;
		const int DoubleClickID			= 8;

		/// <summary>
		/// The comments show local positions. Each global ID is the local position plus the base
		/// count of 3.
		/// </summary>
		static readonly string[] _namesLocal = new string[]{"ProgressChanging",		//0
								"ProgressChanged",		//1
								"Click",				//2
								"MouseOut",				//3
								"MouseOver",			//4
								"DoubleClick",			//5
								};
		// This is the number of additional properties added by this class
		const int NumberOfPropertiesLocal = 6;
		// Overall count
		protected new const int NumberOfProperties = ClientEventsBase.NumberOfProperties + NumberOfPropertiesLocal;
        #endregion // constants

        #region constructors

        /// <summary>
		/// Initializes a new instance of the ProgressBarClientEvents class.
		/// </summary>
		/// <param name="owner">The <see cref="WebProgressBar"></see> to which the ProgressBarClientEvents class is attached.</param>
		/// <param name="trackViewState">Flag indicating this object's need to track view state across postbacks.</param>
		protected internal ProgressBarClientEvents( WebProgressBar owner, bool trackViewState )
			: base( owner, trackViewState )
		{
			// Appended after the base names that were added in the base constructor, which places
			// these at IDs 3 to 8.
			this.AddNames( _namesLocal );
		}

		#endregion constructors
        
        #region Properties(Public)(Declarative)

        #region ProgressChanging

        /// <summary>
        /// Client event which should be called every time the progress value is changing.
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the js function.  The following arguments are passed to the function: sender (the control) and eventArgs (the event 
        /// arguments containing the ratio )  	  
		/// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_ProgressChanging")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments(new string[] {"sender", "Infragistics.Web.UI.WebProgressBar", "eventArgs", "Infragistics.Web.UI.ProgressChangingEventArgs" })]
        [SwitchToDesignView(true)]
        public string ProgressChanging
        {
            get
            {
                 // Forwards to ID 3. The getter throws only if a derived class drops this name
                 // from GetClientEventNameList.
                 return GetProperty(ProgressChangingID);
            }
            set
            {
                 // The same trimming and illegal-character checks as the base events apply here.
                 SetProperty(ProgressChangingID, value);
            }
        }

        #endregion ProgressChanging

        #region ProgressChanged

        /// <summary>
        /// Client event which should be called every time the progress value has changed.
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the js function.  The following arguments are passed to the function: sender (the control) and eventArgs (the event 
        /// arguments containing the ratio ).  	  
		/// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [NotifyParentProperty(true)] 
        [LocalizedDescription("LD_ProgressChanged" )]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments(new string[] {"sender", "Infragistics.Web.UI.WebProgressBar", "eventArgs", "Infragistics.Web.UI.ProgressChangedEventArgs" })]
        [SwitchToDesignView(true)]
        public string ProgressChanged
        {
            get
            {
                 return GetProperty(ProgressChangedID);
            }
            set
            {
                 SetProperty(ProgressChangedID, value);
            }
        }

        #endregion ProgressChanged

        #region Click

        /// <summary>
        /// Client event which is called when the control is clicked.
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the js function.  The following arguments are passed to the function: sender (the control) and eventArgs (the 
        /// event arguments).  	  
		/// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [NotifyParentProperty(true)] 
        [LocalizedDescription("LD_Click")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments(new string[] {"sender", "Infragistics.Web.UI.WebProgressBar", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [SwitchToDesignView(true)]
        public string Click
        {
            get
            {
                 return GetProperty(ClickID);
            }
            set
            {
                 SetProperty(ClickID, value);
            }
        }

        #endregion Click
            
        #region MouseOut

        /// <summary>
        /// Client event which is called when a mouse pointer has exited the control's bounds.
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the js function.  The following arguments are passed to the function: sender (the control) and eventArgs (the event 
        /// arguments).  	  
		/// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [NotifyParentProperty(true)] 
        [LocalizedDescription("LD_MouseOut")]
		[ClientSideEventArguments(new string[] {"sender", "Infragistics.Web.UI.WebProgressBar", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string MouseOut
        {
            get
            {
                 return GetProperty(MouseOutID);
            }
            set
            {
                 SetProperty(MouseOutID, value);
            }
        }

        #endregion MouseOut
   
        #region MouseOver

        /// <summary>
        /// Client event which is called when a mouse pointer has entered the control's bounds.
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the js function.  The following arguments are passed to the function: sender (the control) and eventArgs (the event 
        /// arguments).  	  
		/// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [NotifyParentProperty(true)] 
        [LocalizedDescription("LD_MouseOver")]
		[ClientSideEventArguments(new string[] {"sender", "Infragistics.Web.UI.WebProgressBar", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [SwitchToDesignView(true)]
        public string MouseOver
        {
            get
            {
                 return GetProperty(MouseOverID);
            }
            set
            {
                 SetProperty(MouseOverID, value);
            }
        }

        #endregion MouseOver
   
        #region DoubleClick

        /// <summary>
        /// Client event which is called when the control is double clicked.
        /// </summary>
        /// <remarks>
        /// Do not use the "#" character to specify the js function.  The following arguments are passed to the function: sender (the control) and eventArgs (the 
        /// event arguments).  	  
		/// <para class="note"> <b>Note </b>  The event being raised is in the context of this control as are the prototype members of the event.</para>
        /// </remarks>
        [DefaultValue("")]
        [NotifyParentProperty(true)] 
        [LocalizedDescription("LD_DoubleClick")]
        [Editor("Infragistics.Web.UI.Design.ClientSideEventEditor, Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[ClientSideEventArguments(new string[] {"sender", "Infragistics.Web.UI.WebProgressBar", "eventArgs", "Infragistics.Web.UI.EventArgs" })]
        [SwitchToDesignView(true)]
        public string DoubleClick
        {
            get
            {
                 return GetProperty(DoubleClickID);
            }
            set
            {
                 SetProperty(DoubleClickID, value);
            }
        }

        #endregion DoubleClick

        #endregion Properties(Public)(Declarative)
	}
}
