using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using System.Web.UI;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// Used to specify the client-side scripts for client-side events.
	/// </summary>
	public class ClientSideEvents : IStateManager
	{
		/// <summary>
		/// This is the assembly-qualified editor type name used by every event property below. It
		/// is a string so the runtime assembly needs no compile-time reference to the design
		/// assembly.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, " + AssemblyRef.Design;

        /// <summary>
        /// This flag remembers a TrackViewState call that arrives before the bag exists, so a bag
        /// created later still starts tracking.
        /// </summary>
        private bool _isTrackingViewState;
        /// <summary>
        /// The bag is created lazily. It stays null until some property is read or written, or
        /// saved state is loaded.
        /// </summary>
        private StateBag _viewState;

		/// <summary>
		/// Returns an empty string as the representation of the <see cref="ClientSideEvents"/> object.
		/// </summary>
		public override string ToString()
		{
			// Returning an empty string keeps the property grid from showing the type name for
			// this expandable object.
			return "";
		}

		/// <summary>
		/// <p class="body">Specifies the script to execute on the client when the <b>UltraCombo</b> client instance has been created. This event occurs after the combo has been rendered on any postbacks scoped by the <b>EnableViewState</b> setting.</p>
		/// <p class="code">[<b>VB</b>] Public Property InitializeCombo As String</p>
		/// <p class="code">[<b>C#</b>] public string InitializeCombo {get; set;}</p>
		/// </summary>		
		/// <remarks>If specifying the name of a javascript function, it is just the function name. The combo parameter will be automatically passed to the function.</remarks>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_InitializeCombo"),
		ClientSideEventArguments("webComboId")]
		public string InitializeCombo
		{
			get 
			{
				// A missing key means the event was never set. The getter returns an empty string
				// rather than null, which matches DefaultValue(""). Every event property below
				// follows the same pattern, keyed by its own property name.
				object obj = ViewState["InitializeCombo"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				// Assigning null removes the entry from the bag, so the getter falls back to an
				// empty string.
				ViewState["InitializeCombo"] = value;
			}
		}



		/// <summary>
		/// <p class="body">Occurs before the <b>UltraCombo's</b> drop-down is visible. <b>NOTES:</b><p>
		/// <p class="body"><list type="number"><item>Can be used to customize the contents of the dropdown or to prohibit the drop-down from showing.</item></list></p>
		/// <p class="code">[<b>VB</b>] Public Property BeforeDropDown As String</p>
		/// <p class="code">[<b>C#</b>] public string BeforeDropDown {get; set;}</p>
		/// </summary>     
		/// <remarks>If specifying the name of a javascript function, it is just the function name. The combo parameter will be automatically passed to the function.</remarks>	
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_BeforeDropDown"),
		ClientSideEventArguments("webComboId")]
		public string BeforeDropDown
		{
			get 
			{
				object obj = ViewState["BeforeDropDown"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["BeforeDropDown"] = value;
			}
		}

		
		/// <summary>
		/// <p class="body">Occurs after the <b>UltraCombo's</b> drop-down is visible and positioned.</p>
		/// <p class="code">[<b>VB</b>] Public Property AfterDropDown As String</p>
		/// <p class="code">[<b>C#</b>] public string AfterDropDown {get; set;}</p>
		/// </summary>
		/// <remarks>If specifying the name of a javascript function, it is just the function name. The combo parameter will be automatically passed to the function.</remarks>		
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_AfterDropDown"),
		ClientSideEventArguments("webComboId")]
		public string AfterDropDown
		{
			get 
			{
				object obj = ViewState["AfterDropDown"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["AfterDropDown"] = value;
			}
		}

		
		/// <summary>
		/// <p class="body">Occurs before the <b>UltraCombo</b> closes the drop-down. This event can be canceled which will keep the combo open.</p>
		/// <p class="code">[<b>VB</b>] Public Property BeforeCloseUp As String</p>
		/// <p class="code">[<b>C#</b>] public string BeforeCloseUp {get; set;}</p>
		/// </summary>		
		/// <remarks>If specifying the name of a javascript function, it is just the function name. The combo parameter will be automatically passed to the function.</remarks>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_BeforeCloseUp"),
		ClientSideEventArguments("webComboId")]
		public string BeforeCloseUp
		{
			get 
			{
				object obj = ViewState["BeforeCloseUp"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["BeforeCloseUp"] = value;
			}
		}

		
		/// <summary>
		/// <p class="body">Occurs after the <b>UltraCombo</b> drop-down has been closed.</p>
		/// <p class="code">[<b>VB</b>] Public Property AfterCloseUp As String</p>
		/// <p class="code">[<b>C#</b>] public string AfterCloseUp {get; set;}</p>
		/// </summary>		
		/// <remarks>If specifying the name of a javascript function, it is just the function name. The combo parameter will be automatically passed to the function.</remarks>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_AfterCloseUp"),
		ClientSideEventArguments("webComboId")]
		public string AfterCloseUp
		{
			get 
			{
				object obj = ViewState["AfterCloseUp"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["AfterCloseUp"] = value;
			}
		}

		
		/// <summary>
		/// <p class="body">Occurs after the selected item in the <b>UltraCombo</b> dropdown has been changed.</p>
		/// <p class="code">[<b>VB</b>] Public Property AfterSelectChange As String</p>
		/// <p class="code">[<b>C#</b>] public string AfterSelectChange {get; set;}</p>
		/// </summary>		
		/// <remarks>If specifying the name of a javascript function, it just the function name. The combo parameter will be automatically passed to the function.</remarks>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_AfterSelectChange"),
		ClientSideEventArguments("webComboId")]
		public string AfterSelectChange
		{
			get 
			{
				object obj = ViewState["AfterSelectChange"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["AfterSelectChange"] = value;
			}
		}

		
		/// <summary>
		/// <p class="body">Occurs after a key has been pressed down in the <b>UltraCombo</b>'s edit-able portion, only if the combo is <b>Editable</b> and <b>AutoCompleteMode</b> is not None.</p>
		/// <p class="code">[<b>VB</b>] Public Property EditKeyDown As String</p>
		/// <p class="code">[<b>C#</b>] public string EditKeyDown {get; set;}</p>
		/// </summary>		
		/// <remarks>If specifying the name of a javascript function, it just the function name. The combo parameter will be automatically passed to the function.</remarks>	
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_EditKeyDown"),
		ClientSideEventArguments("webComboId,newValue,keyCode")]
		public string EditKeyDown
		{
			get 
			{
				object obj = ViewState["EditKeyDown"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["EditKeyDown"] = value;
			}
		}

		
		/// <summary>
		/// <p class="body">Occurs after a key has been released in the <b>UltraCombo</b>'s edit-able portion, only if the combo is <b>Editable</b> and <b>AutoCompleteMode</b> is not None.</p>
		/// <p class="code">[<b>VB</b>] Public Property EditKeyUp As String</p>
		/// <p class="code">[<b>C#</b>] public string EditKeyUp {get; set;}</p>
		/// </summary>		
		/// <remarks>If specifying the name of a javascript function, it is just the function name. The combo parameter will be automatically passed to the function.</remarks>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_EditKeyUp"), 
		ClientSideEventArguments("webComboId,newValue,keyCode")]
		public string EditKeyUp
		{
			get 
			{
				object obj = ViewState["EditKeyUp"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["EditKeyUp"] = value;
			}
		}

		
		/// <summary>
		/// <p class="body">Occurs before the selected item changes. This event can be canceled which will keep the currently selected item in the <b>UltraCombo</b>.</p>
		/// <p class="code">[<b>VB</b>] Public Property BeforeSelectChange As String</p>
		/// <p class="code">[<b>C#</b>] public string BeforeSelectChange {get; set;}</p>
		/// </summary>		
		/// <remarks>If specifying the name of a javascript function, it just the function name. The combo parameter will be automatically passed to the function.</remarks>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Editor(ClientSideEventEditor, typeof(UITypeEditor)),
		LocalizedDescription("LD_ClientSideEvents_P_BeforeSelectChange"),
		ClientSideEventArguments("webComboId")]
		public string BeforeSelectChange
		{
			get 
			{
				object obj = ViewState["BeforeSelectChange"];
				if (obj == null)
					return "";
				return (string)obj;
			}
			set 
			{
				ViewState["BeforeSelectChange"] = value;
			}
		}

		/// <summary>
		/// The restored ViewState.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				// StateBag(false) makes keys case-sensitive. The literal keys in the event
				// properties must keep their exact casing.
				if (this._viewState == null)
				{
					this._viewState = new StateBag(false);

					// Without this, a bag created after TrackViewState would not mark later
					// changes dirty, and those changes would be missing from the next
					// SaveViewState.
					if (this._isTrackingViewState)
						((IStateManager)this._viewState).TrackViewState();
				}

				return this._viewState;
			}
		}

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get { return this._isTrackingViewState; }
		}

		void IStateManager.LoadViewState(object savedState)
		{
			// Null saved state means nothing was stored. Skipping it avoids creating an empty bag.
			if (savedState != null)
				((IStateManager)ViewState).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			// If no bag was ever created, there is nothing to persist. Returning null keeps the
			// saved state empty.
			if (this._viewState != null)
				return ((IStateManager)this._viewState).SaveViewState();

			return null;
		}

		void IStateManager.TrackViewState()
		{
			// The flag is set even when the bag does not exist yet, so the ViewState getter can
			// start tracking when it creates the bag.
			this._isTrackingViewState = true;

			if (this._viewState != null)
				((IStateManager)this._viewState).TrackViewState();
		}

		#endregion
	}
}
