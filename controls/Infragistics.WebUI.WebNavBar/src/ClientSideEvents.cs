using System;
using System.ComponentModel;

namespace Infragistics.WebUI.WebNavBar
{
    using System.Web.UI;
    using System.Drawing.Design;
	using Infragistics.WebUI.Design;

	/// <summary>
	/// Defines the set of client-side events called by NavBar.
	/// </summary>
	public class ClientSideEvents : IStateManager
	{
		/// <summary>
		/// The editor is named by an assembly-qualified string instead of a type. This means the
		/// design assembly only has to be loaded when a designer opens the editor, not at run time.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		
		/// <summary>
		/// When this is null, the instance keeps its own bag. Otherwise the ViewState property
		/// reads from and writes to the parent's bag.
		/// </summary>
		internal WebNavBar parent;

		private bool isTrackingViewState = false;
		
		/// <summary>
		/// Called when a button of the NavBar is clicked.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_Click")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String Click
		{
			get 
			{
				object temp = ViewState[ "Click" ];
				// A missing key gives null rather than the empty string declared in DefaultValue.
				// The same holds for every handler property below.
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				// Storing null removes the handler name from view state. The setters in this class
				// never check or change the value.
				ViewState[ "Click" ] = value;
			}
		}

		/// <summary>
		/// Called just before the NavBar has initialized.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_Initialize")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String Initialize
		{
			get 
			{
				object temp = ViewState[ "Initialize" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "Initialize" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse moves over the NavBar active button.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oItem, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_MouseOver")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String MouseOver
		{
			get 
			{
				object temp = ViewState[ "MouseOver" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "MouseOver" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse moves off of the NavBar active button.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_MouseOut")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String MouseOut
		{
			get 
			{
				object temp = ViewState[ "MouseOut" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "MouseOut" ] = value;
			}
		}
		
		/// <summary>
		/// Called when the mouse move to go to the first tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeMoveToStart")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeMoveToStart
		{
			get 
			{
				object temp = ViewState[ "BeforeMoveToStart" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeMoveToStart" ] = value;
			}
		}


		/// <summary>
		/// Called when the mouse move to go to the first tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterMoveToStart")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterMoveToStart
		{
			get 
			{
				object temp = ViewState[ "AfterMoveToStart" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterMoveToStart" ] = value;
			}
		}


		/// <summary>
		/// Called when the mouse move to go to the previous highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeMoveBackward")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeMoveBackward
		{
			get 
			{
				object temp = ViewState[ "BeforeMoveBackward" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeMoveBackward" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse move to go to the previous highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterMoveBackward")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterMoveBackward
		{
			get 
			{
				object temp = ViewState[ "AfterMoveBackward" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterMoveBackward" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse move to go to the previous highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeMovePrev")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeMovePrev
		{
			get 
			{
				object temp = ViewState[ "BeforeMovePrev" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeMovePrev" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse move to go to the previous highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterMovePrev")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterMovePrev
		{
			get 
			{
				object temp = ViewState[ "AfterMovePrev" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterMovePrev" ] = value;
			}
		}
		

		/// <summary>
		/// Called when the mouse move to go to the next highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeMoveNext")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeMoveNext
		{
			get 
			{
				object temp = ViewState[ "BeforeMoveNext" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeMoveNext" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse move to go to the next highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterMoveNext")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterMoveNext
		{
			get 
			{
				object temp = ViewState[ "AfterMoveNext" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterMoveNext" ] = value;
			}
		}
		

		/// <summary>
		/// Called when the mouse move to go to the next highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeMoveForward")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeMoveForward
		{
			get 
			{
				object temp = ViewState[ "BeforeMoveForward" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeMoveForward" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse move to go to the next highlighted (not disabled) tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterMoveForward")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterMoveForward
		{
			get 
			{
				object temp = ViewState[ "AfterMoveForward" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterMoveForward" ] = value;
			}
		}
		

		/// <summary>
		/// Called when the mouse move to go to the last tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeMoveToEnd")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeMoveToEnd
		{
			get 
			{
				object temp = ViewState[ "BeforeMoveToEnd" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeMoveToEnd" ] = value;
			}
		}


		/// <summary>
		/// Called when the mouse move to go to the last tab.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterMoveToEnd")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterMoveToEnd
		{
			get 
			{
				object temp = ViewState[ "AfterMoveToEnd" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterMoveToEnd" ] = value;
			}
		}


		
		/// <summary>
		/// Called when the mouse move to insert a row into the tab strip.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeInsertRow")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeInsertRow
		{
			get 
			{
				object temp = ViewState[ "BeforeInsertRow" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeInsertRow" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse move to insert a row into the tab strip.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterInsertRow")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterInsertRow
		{
			get 
			{
				object temp = ViewState[ "AfterInsertRow" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterInsertRow" ] = value;
			}
		}
		

		/// <summary>
		/// Called when the mouse move to delete a row from the tab strip.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_BeforeDeleteRow")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String BeforeDeleteRow
		{
			get 
			{
				object temp = ViewState[ "BeforeDeleteRow" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "BeforeDeleteRow" ] = value;
			}
		}

		/// <summary>
		/// Called when the mouse move to delete a row from the tab strip.
		/// </summary>
		[ClientSideEventArguments("oNavBar, oButton, oEvent" )]
		[DefaultValue( "" ), LocalizedDescription("LD_ClientSideEvents_P_AfterDeleteRow")]
		[NotifyParentProperty(true)]
		[Editor( ClientSideEventEditor, typeof(UITypeEditor) )]
		public String AfterDeleteRow
		{
			get 
			{
				object temp = ViewState[ "AfterDeleteRow" ];
				return ( temp != null ) ? (String)temp : null;
			}
			set 
			{
				ViewState[ "AfterDeleteRow" ] = value;
			}
		}
		

        /// <summary>
        /// Initializes a new instance of <see cref="ClientSideEvents"/> class.
        /// </summary>
		public ClientSideEvents () 
		{
		}

        /// <summary>
        /// Used by the owning control, so that all handler names are stored in that control's view
        /// state.
        /// </summary>
        internal ClientSideEvents(WebNavBar parent)
        {
            this.parent = parent;
        }

        #region ToString and Reset methods
		/// <summary>
		/// Returns an empty string.
		/// </summary>
		/// <returns>An empty string.</returns>          
		public override String ToString( )
		{
			// Returns an empty string so the designer's property grid shows no summary text for
			// this expandable object.
			return "";
		}

		/// <summary>
		/// Resets the values to the default.
		/// </summary>
		public void Reset()
		{
			// Dropping the bag makes every getter return null until a value is set again, and the
			// next read builds a new bag. When a parent is set, the values live in the parent's
			// bag, so this clears nothing.
			_viewState = null;
		}
        #endregion

        /// <summary>
        /// Copies every client side event handler of the passed in instance.
        /// </summary>
        public ClientSideEvents CopyFrom( ClientSideEvents passin )
        {
            // Copying an instance onto itself returns at once and writes nothing to view state.
            if ( passin == this )
                return this;
            
            // Each assignment goes through this instance's ViewState, so the values land in the
            // parent's bag when this instance has a parent.
            Click = passin.Click;
            Initialize = passin.Initialize;
            MouseOver = passin.MouseOver;
            MouseOut = passin.MouseOut;
            BeforeMoveToStart = passin.BeforeMoveToStart;
            AfterMoveToStart = passin.AfterMoveToStart;
            BeforeMoveBackward = passin.BeforeMoveBackward;
            AfterMoveBackward = passin.AfterMoveBackward;
            BeforeMovePrev = passin.BeforeMovePrev;
            AfterMovePrev = passin.AfterMovePrev;
            BeforeMoveNext = passin.BeforeMoveNext;
            AfterMoveNext = passin.AfterMoveNext;
            BeforeMoveForward = passin.BeforeMoveForward;
            AfterMoveForward = passin.AfterMoveForward;
            BeforeMoveToEnd = passin.BeforeMoveToEnd;
            AfterMoveToEnd = passin.AfterMoveToEnd;
            BeforeInsertRow = passin.BeforeInsertRow;
            AfterInsertRow = passin.AfterInsertRow;
            BeforeDeleteRow = passin.BeforeDeleteRow;
            AfterDeleteRow = passin.AfterDeleteRow;
            return this;
        }

        /// <summary>
        /// Enables a server control to determine whether server control state changes need to be tracked.
        /// </summary>
        protected bool IsTrackingViewState
        {
            get { return this.isTrackingViewState; }
            set { this.isTrackingViewState = value; }
        }

        [Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected StateBag ViewState
        {
            get
            {
                if (this._viewState == null)
                {
                    if (this.parent == null)
                    {
                        this._viewState = new StateBag(false);

						// If TrackViewState was called before the first read, the new bag has to
						// start tracking at once. Otherwise values set later on this request would
						// not be marked dirty and would be missing from the saved state.
						if (this.IsTrackingViewState)
						{
							((IStateManager)this._viewState).TrackViewState();
						}
                    }
                    else
                    {
                        // Nothing is cached here, so _viewState stays null for a parented
                        // instance. SaveViewState then returns null and SetDirty does nothing,
                        // because that state is saved as part of the parent's bag.
                        return this.parent.GetVS();
                    }
                }

				return this._viewState;
            }
        }

		private StateBag _viewState;

        /// <summary>
        /// Marks every key already in the private bag as dirty, so all of them are written on the
        /// next save even if they were set before tracking began. When the bag has not been created
        /// yet, it does nothing.
        /// </summary>
        internal void SetDirty()
        {
            if (this._viewState != null)
            {
                System.Collections.ICollection keys = this._viewState.Keys;
                foreach (string key in keys)
                {
                    this._viewState.SetItemDirty(key, true);
                }
            }
        }

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return this.IsTrackingViewState; }
		}

		/// <summary>
		/// A null saved state leaves the current values as they are. Any other value is loaded
		/// through the ViewState property, which creates the private bag when needed or loads into
		/// the parent's bag when there is one.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				((IStateManager)this.ViewState).LoadViewState(savedState);
			}
			
		}

		/// <summary>
		/// Returns null when no private bag exists, which is always the case for a parented
		/// instance. Nothing is saved here for that instance, since its values are in the parent's
		/// bag.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object returnValue = null;

			if (this._viewState != null)
			{
				returnValue = ((IStateManager)this._viewState).SaveViewState();

				return returnValue;
			}

			return null;

		}

		/// <summary>
		/// The flag is kept even when no bag exists yet, so that a bag created later by the
		/// ViewState getter begins tracking immediately.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			this.IsTrackingViewState = true;

			if (this._viewState != null)
			{
				((IStateManager)this._viewState).TrackViewState();
			}
		}

		#endregion
	}
}
