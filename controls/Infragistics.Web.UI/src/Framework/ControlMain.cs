using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI;
using System.Web;
using System.Collections.Specialized;
using Infragistics.Web.UI.Framework;
using System.Reflection;

namespace Infragistics.Web.UI.Framework
{
    /// <summary>
    /// This is the base class for all of our controls.  It provides the control with its behavior services, templating services and general architecture.
    /// <para>
    /// In addition, it also contains the methods that our controls can override to customize its behavior.
    /// </para>
    /// </summary>
    /// <seealso cref="RunBot"/>
    /// <seealso cref="RendererBase"/>
    /// <seealso cref="Infragistics.Web.UI.Framework.CustomAJAXResponse"/>    
    [PersistChildren(false)]
    [ParseChildren(true)]
    public abstract class ControlMain : WebControl, IControlMain, System.Web.UI.IPostBackDataHandler, INamingContainer, IScriptControl, IControlCallback, IUltraLicensedComponent
    {
        #region Member Variables
        private RunBot _runBot;
        private RendererBase _renderer;
        private Control _templateControl;
        private UltraLicense license;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlMain"/> class.
        /// </summary>
        public ControlMain() : base()
        {
            // Every new control turns state changes off; only OnInit on a first request or
            // LoadViewState on a postback turns them back on.
            AppSettings.AllowStateChanges = false;

#pragma warning disable 0168

            // LicenseManager.Validate throws LicenseException when validation fails, and that
            // still propagates; only a NullReferenceException is caught, so license can stay null.
            try
            {
                // Only validate a non-runtime license is passed 
                license = LicenseManager.Validate(this.GetType(), this) as UltraLicense;
            }
            // VB will swallow the exception, but C# will let it bubble up - just eat it so it doesn't bubble up
            catch (NullReferenceException) { }

#pragma warning restore 0168
        }
        #endregion //Constructor	
        
        #region Properties

        #region RunBot

        /// <summary>
        /// Gets the class that takes care of all of the setup tasks.  Such as handling ViewState, events, postback, and HTML code rendering
        /// </summary>
        /// <value>The run bot.</value>
        /// <remarks>This property cannot be overridden.</remarks>
        protected internal RunBot RunBot
        {
            // Created on first use so that the virtual CreateRunBot runs after the derived
            // constructor has started, not during the base constructor.
            get
            {
                // Instantiate the RunBot object
                if (_runBot == null)
                {
                    // Constructor code in WebProgressBar reaches this getter through SetValue, so
                    // CreateRunBot is already called while the derived constructor runs.
                    _runBot = CreateRunBot();
                }

                // return RunBot
                return _runBot;
            }
        }

        /// <summary>
        /// Creates the RunBot used by the control. In a derived control, override to provide a specialized RunBot.
        /// </summary>
        /// <returns></returns>
        protected virtual RunBot CreateRunBot()
        {
            // The default bot; derived controls override CreateRunBot to supply their own, which
            // then backs every property stored through GetValue and SetValue.
            return new RunBot(this);
        }

        #endregion //RunBot

        #region StyleBot
        /// <summary>
        /// Returns the element that manages the specific control style classes
        /// </summary>
        /// <value>The style bot.</value>
        protected Infragistics.Web.UI.Framework.AppStyling.StyleBot StyleBot
        {
            get
            {                
                // Reading StyleBot forces the RunBot to be created if it does not exist yet.
                return RunBot.StyleBot;
            }
        }
        #endregion //StyleBot

        #region GetClientEvents()

        /// <summary>
        /// Internal method for returning the specific control client events object.. Actualy creates the object
        /// if it doesn't already exist.
        /// </summary>
        /// <returns></returns>
        protected virtual ClientEventsBase CreateClientEvents()
        {
            // Returning null means the control has no client events; callers of
            // GetClientEventsObject must handle null.
            return null;
        }

        /// <summary>
        /// Internal method for returning the specific control client events object.. Actualy creates the object
        /// if it doesn't already exist.
        /// </summary>
        /// <returns></returns>
        protected ClientEventsBase GetClientEventsObject()
        {
            // Created lazily and cached on the RunBot, so later calls return the same instance.
            if (RunBot.ClientEvents == null)
                RunBot.ClientEvents = CreateClientEvents();

            return RunBot.ClientEvents;
        }
        #endregion

        #region ShouldSerializeClientEvents()
        /// <summary>
        /// Called by designers to determine if the ClientEvents should be serialized to the page, dependent 
        /// on whether there are any values defined in it.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected bool ShouldSerializeClientEvents()
        {
            // HasClientEvents is checked first so that ClientEvents is never read while it is
            // null.
            return (RunBot.HasClientEvents && RunBot.ClientEvents.IsEmpty == false);
        }
        #endregion

        #region ClearClientEvents()
        /// <summary>Resets the ClientEvents object</summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ResetClientEvents()
        {
            // Reset runs only when there is something to clear, which also avoids calling Reset on
            // a null object.
            if (ShouldSerializeClientEvents())
                RunBot.ClientEvents.Reset();
        }
        #endregion

        #region Renderer
        /// <summary>
        /// Gets the renderer that is responsible for generating the output HTML
        /// </summary>
        /// <value>The renderer.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RendererBase Renderer
        {
            get
            {
                // The renderer is built once and wired to this control, its RunBot and its
                // StyleBot before first use.
                if (_renderer == null)
                {
                    //CreateRenderer
                    _renderer = CreateRenderer();

                    // These three assignments expect CreateRenderer to return a non-null renderer;
                    // the base version returns null, so a derived control must override it.
                    _renderer._control = this;
                    _renderer._runBot = RunBot;
                    _renderer._styleBot = StyleBot;
                }

                return _renderer;
            }
            // A renderer assigned here is not wired by this setter; the wiring in the getter
            // happens only when the getter creates the renderer itself.
            set { _renderer = value; }
        }

        /// <summary>
        /// Creates and initializes the renderer. In a derived control, overload to provide 
        /// the concrete renderer used to render the control.
        /// </summary>
        /// <returns></returns>
        protected virtual RendererBase CreateRenderer()
        {
            // Derived controls must override this; see the getter above.
            return null;
        }

        #endregion //Renderer
        #endregion //Properties

        #region Methods

        #region IScriptControl Members
        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // The client type is always "ExtenderBase"; the RunBot adds the control-specific data
            // to the descriptor.
            ScriptBehaviorDescriptor ControlDescriptor = new ScriptBehaviorDescriptor("ExtenderBase", this.ClientID);

            // We need an 'id' to mark the script descriptor as not anonymous
            ControlDescriptor.ID = this.ClientID;

            // Allow the various helpers to contribute to the script descriptor
            RunBot.PopulateScriptDescriptor(ControlDescriptor);

            // Send it down
            yield return ControlDescriptor;
        }
        /// <summary>
        /// The same reference list is used here and by the script-combining code in OnPreRender.
        /// </summary>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            return RunBot.GetScriptReferences();
        }

        #endregion //IScriptControl Members

        #region IControlMain members

        RunBot IControlMain.RunBot
        {
            get
            {
                return RunBot;
            }
        }

        Control IControlMain.TemplateContainerControl
        {
            get
            {
                return TemplateContainerControl;
            }
        }

        #endregion //IControlMain members

        #region Event handlers

        #region CreateChildControls
        /// <summary>
        /// Creates the child controls and makes sure the templates are initialized.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Templates are ensured after the base has created the children, so template instances
            // are not replaced afterwards.
            base.CreateChildControls();

            EnsureTemplates();
        }
        #endregion //CreateChildControls

        #region OnInit

        /// <summary>
        /// Handles the page Init event
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnInit(EventArgs e)
        {
            // If this.Page is null we are not in a postback and in teh scenario where this controls OnInit is raised on an 
            // UpdatePanel refreh we don't want to allow to do the state garbage collection or we will lose output settings for
            // the control because the control will most likely not be recreated yet
            if (this.Page != null && this.Page.IsPostBack == false)
                AppSettings.AllowStateChanges = true;

            // Calls to base.OnInit will call CreateChildControls, which will replace any child controls.
            // Do any work that must happen prior to CreateChildControls before calling that method.
            base.OnInit(e);

            // Initialize the utility class that sets up an AJAX framework
            AppSettings.Initialize();

            // let the style bot do its thing
            this.StyleBot.HandleOnInit(this);

            // let the run bot do its thing
            this.RunBot.HandleOnInit(this.Context);

            // If in design mode, the template container control will be created as a child control so that
            // the presence of the templates can trigger our base template sub-output to be suppressed.
            if (!this.DesignMode)
                this.EnsureTemplates();			
            
        }
        #endregion //OnInit

        #region OnPreRender
        /// <summary>
        /// Raises the <see cref="E:PreRender"/> event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Registered on every request, so LoadPostData is called on the next postback even
            // when no form field is named after this control.
            if ( this.Page != null)
                this.Page.RegisterRequiresPostBack( this );

            base.OnPreRender(e);

            // With combining on, this control's scripts are folded into the ScriptManager's
            // CompositeScript by reflection, so the code still loads when that property does not
            // exist.
            if (AppSettings.IsPageScriptCombiningEnabled(this.Page))
            {
                IEnumerable scriptReferences = this.RunBot.GetScriptReferences();
                IEnumerable compositeScripts = null;
                // GetCurrent returns null when the page has no ScriptManager, and this line then
                // throws NullReferenceException outside the guarded blocks below.
                PropertyInfo compositeScriptProperty = ScriptManager.GetCurrent(this.Page).GetType().GetProperty("CompositeScript");

                if (compositeScriptProperty != null)
                {
                    object compositeScript = compositeScriptProperty.GetGetMethod().Invoke(ScriptManager.GetCurrent(this.Page), null);
                    // The Scripts collection returned here is cast to ScriptReferenceCollection
                    // further down so it can be added to.
                    compositeScripts = (IEnumerable)compositeScript.GetType().GetProperty("Scripts").GetGetMethod().Invoke(compositeScript, null);

                    // collect the names of the scripts that are already combined
                    ArrayList scriptNames = new ArrayList();
                    // Names already present are collected so that no script is added to the
                    // composite twice.
                    foreach (ScriptReference reference in compositeScripts)
                        scriptNames.Add(reference.Name);

                    // The composite script is set to notify once itself, and each added reference
                    // is set not to notify on its own.
                    compositeScript.GetType().GetProperty("NotifyScriptLoaded").GetSetMethod().Invoke(compositeScript, new object[] { true });

                    // add our own scripts to the composite script
                    foreach (ScriptReference reference in scriptReferences)
                    {
                        // Duplicate names within this control's own references are skipped as
                        // well, because each name is added to the list once added.
                        if (!scriptNames.Contains(reference.Name))
                        {
                            scriptNames.Add(reference.Name);
                            // Notification for this script is handled by the composite script.
                            reference.NotifyScriptLoaded = false;
                            ((ScriptReferenceCollection)compositeScripts).Add(reference);
                        }
                    }

                    // Registration is skipped in design mode, where no ScriptManager is present.
                    if (!this.DesignMode)
                    {
                        try
                        {
                            // Both the script control and its descriptors are registered on this
                            // path.
                            ScriptManager.GetCurrent(this.Page).RegisterScriptControl<ControlMain>(this);
                            ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors(this);
                        }
                        catch (NullReferenceException)
                        {
                            // A NullReferenceException here means GetCurrent found no
                            // ScriptManager, so it is reported as a clearer error.
                            throw new InvalidOperationException(SR.GetString("EX_NoScriptManager"));
                        }
                    }
                }
                else if (!this.DesignMode)
                {
                    // When CompositeScript is not available, only the script control is
                    // registered; the descriptors come from Render.
                    try
                    {
                        // Same missing-ScriptManager handling as above.
                        ScriptManager.GetCurrent(this.Page).RegisterScriptControl<ControlMain>(this);
                    }
                    catch (NullReferenceException)
                    {
                        throw new InvalidOperationException(SR.GetString("EX_NoScriptManager"));
                    }
                }
            }
            else if (!this.DesignMode)
            {
                // The usual path when script combining is off.
                try
                {
                    // Same missing-ScriptManager handling as above.
                    ScriptManager.GetCurrent(this.Page).RegisterScriptControl<ControlMain>(this);
                }
                catch (NullReferenceException)
                {
                    throw new InvalidOperationException(SR.GetString("EX_NoScriptManager"));
                }
            }

            // Styles are handled first, then templates are ensured, then the RunBot's PreRender
            // work runs last.
            this.StyleBot.HandlePreRender();

            // Runs in design mode too, because OnInit skips EnsureTemplates there.
            EnsureTemplates();
            this.RunBot.HandlePreRender();
        }
        #endregion

		#region Render
		/// <summary>
		/// Renders the <see cref="ControlMain"/> to the specified output
		/// </summary>
		/// <param name="writer">The output <see cref="HtmlTextWriter"/></param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Only the contents are rendered; the base Render, which writes the outer tag, is not
			// called.
			this.RenderContents(writer);

            // Descriptors are registered after the markup has been written.
            RunBot.RegisterScriptDescriptors();
		}
        #endregion //Render

        #region RenderContents
        /// <summary>
        /// Renders the inner HTML of this control into the specified <see cref="System.Web.UI.HtmlTextWriter"/> object.
        /// </summary>
        /// <param name="writer">A <see cref="System.Web.UI.HtmlTextWriter"/> object that represents the output stream to render HTML content on the client.</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Rendering is handed to the RunBot together with the lazily created renderer.
            this.RunBot.HandleRenderContents(writer, this.Renderer);
        }
        #endregion //RenderContents

        #endregion //Event handlers

        #region Properties

        #region StyleSetName

        /// <include file='DocTags.xml' path='DOC/Control[@name="Main"]/Property[@name="StyleSetName"]/*'/>
        [Editor("Infragistics.Web.UI.DesignerFx.StyleSetNameEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_StyleSetName")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [LocalizedCategory("LC_AppStyling")]
        public virtual string StyleSetName
        {
            // Stored on the RunBot, so it is saved with the RunBot's view state.
            get
            {
                return this.RunBot.StyleSetName;
            }
            set
            {
                this.RunBot.StyleSetName = value;
            }
        }

        #endregion StyleSetName

        #region StyleSetPath
        /// <include file='DocTags.xml' path='DOC/Control[@name="Main"]/Property[@name="StyleSetPath"]/*'/>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedCategory("LC_AppStyling")]
        [LocalizedDescription("LD_StyleSetPath")]
        public virtual string StyleSetPath
        {
            // Stored on the RunBot, like StyleSetName.
            get
            {
                return this.RunBot.StyleSetPath;
            }
            set
            {
                this.RunBot.StyleSetPath = value;
            }
        }
        #endregion //StyleSetPath

        #endregion Properties

        #region CreateTemplate Methods

        /// <summary>
        /// Ensures that the templates have been correctly initialized.		
        /// </summary>
        public virtual void EnsureTemplates()
        {}

        /// <summary>
        /// Clears the template instances from the designated controls. 
        /// </summary>
        public virtual void ClearTemplates()
        {
        }

        #endregion //CreateTemplate Methods
		
        #region TemplateContainerControl
        /// <summary>
        /// Returns the a control that serves as the default container for all templates.
        /// </summary>
        /// <value>The template container control.</value>
        /// <remarks>
        /// The first access to this property causes the control to be created by the RunBot.
        /// The instance is then stored in a private member.
        /// </remarks>
        protected internal virtual Control TemplateContainerControl
        {
            // Created once by the RunBot and cached for the control's lifetime.
            get
            {
                // The control reference is stored as a private member and recreated
                // whenever necessary.
                if (_templateControl == null)
                {
                    // In design mode this is created as a child control, so the presence of
                    // templates can suppress the base template output.
                    _templateControl = this.RunBot.CreateTemplateContainerControl();
                }

                return _templateControl;
            }
        }

        #endregion // TemplateContainerControl

        #region ViewState Management
        /// <summary>
        /// Overridden. Saves any state that was modified after the TrackViewState method was called.
        /// </summary>
        /// <returns>
        /// An object that represents the control state to be saved.
        /// </returns>
        protected override object SaveViewState()
        {
            // The RunBot is notified before any state is collected.
            this.RunBot.HandleSaveViewState();

            object baseState = base.SaveViewState();

            // Slot layout: 0 base, 1 client events, 2 RunBot, 3 additional state, 4 ControlStyle.
            // LoadViewState reads the same slots.
            object[] state = new object[5];
            bool hasState = false;

            if (RunBot.HasClientEvents)
            {
                state[1] = ((IStateManager)RunBot.ClientEvents).SaveViewState();
                if (state[1] != null)
                    hasState = true;
            }

            // The slot numbers must not change, because LoadViewState reads each part back by its
            // index.
            state[2] = ((IStateManager)this.RunBot).SaveViewState();
            if (state[2] != null)
                hasState = true;
            
            state[3] = SaveAdditionalViewState();
            if (state[3] != null)
                hasState = true;

            // ControlStyle is saved in its own slot in addition to the base view state.
            state[4] = ((IStateManager)this.ControlStyle).SaveViewState();

            if (state[4] != null)
                hasState = true;

            // When every extra slot is null, only the plain base state is stored, and
            // LoadViewState accepts either form.
            if (hasState == false)
                return baseState;

            state[0] = baseState;

            return state;
        }

        /// <summary>
        /// Overridden. Restores view-state information from a previous page request that was saved by the SaveViewState method.
        /// </summary>
        /// <param name="savedState">An object that represents the control state to be restored.</param>
        protected override void LoadViewState(object savedState)
        {
            // On a postback, state changes are turned back on here rather than in OnInit.
            if (this.Page != null && this.Page.IsPostBack)
                AppSettings.AllowStateChanges = true;

            // Called both before and after loading; the call before runs even when savedState is
            // null.
            this.RunBot.HandleLoadViewState();

            if (savedState == null)
                return;

            // The saved state is either a bare base state or the five-slot array from
            // SaveViewState.
            object baseState = savedState;
            object[] state = savedState as object[];

            if (state != null)
                baseState = state[0];

            if (baseState != null)
                base.LoadViewState(baseState);

            // Arrays shorter than 4 carry no extra slots. A 4-element array would make the
            // state[4] read below throw, but SaveViewState always writes 5 slots.
            if (state == null || state.Length < 4)
                return;

            if (state[1] != null)
            {
                // The client events object is created on demand so that saved state has somewhere
                // to load into; when it is null the state is dropped.
                ClientEventsBase clientEvents = this.GetClientEventsObject();

                if (clientEvents != null)
                    ((IStateManager)clientEvents).LoadViewState(state[1]);
            }

            if (state[2] != null)
                ((IStateManager)RunBot).LoadViewState(state[2]);
            
            if (state[3] != null)
                this.LoadAdditionalViewState(state[3]);

            if (state[4] != null)
                ((IStateManager)this.ControlStyle).LoadViewState(state[4]);

            // Second notification, after all the parts have been restored.
            this.RunBot.HandleLoadViewState();
        }

        /// <summary>
        /// Overridden. Marks the starting point at which to begin tracking and saving changes to the control as part of the control view state.
        /// </summary>
        protected override void TrackViewState()
        {
            // The base starts tracking first, then the client events and the RunBot.
            base.TrackViewState();

            // Creates the client events when needed so that they start tracking; otherwise later
            // changes would not be saved.
            ClientEventsBase clientEvents = this.GetClientEventsObject();

            if (clientEvents != null)
                ((IStateManager)clientEvents).TrackViewState();

            ((IStateManager)this.RunBot).TrackViewState();
        }

        /// <summary>
        /// Called by SaveViewState to get a managed object of state to persist in view-state
        /// </summary>
        /// <returns></returns>
        protected virtual object SaveAdditionalViewState()
        {
            // Returning null means nothing extra is saved, which leaves slot 3 empty.
            return null;
        }

        /// <summary>
        /// Called by LoadViewState to initialize this manager with a managed object of state to restore from view-state
        /// </summary>
        /// <param name="savedState"></param>
        protected virtual void LoadAdditionalViewState(object savedState)
        {
        }
        #endregion //ViewState Management

        #region Postback Management
        /// <summary>
        /// Uses the field directly; RunBot has normally been created by OnInit before post data is
        /// loaded.
        /// </summary>
        public bool LoadPostData(String postDataKey, NameValueCollection postCollection)
        {
            // _runBot is assumed to exist here, unlike the RunBot property, which would create it.
            return _runBot.HandleLoadPostData(postDataKey, postCollection);
        }

		/// <summary>
		/// Uses the field directly, like LoadPostData.
		/// </summary>
		public void RaisePostDataChangedEvent()
        {
            _runBot.HandleRaisePostDataChangedEvent();
        }
        #endregion //Postback Management

        #region AJAX Management

        #region EnableAjaxViewState Property
        /// <summary>
        /// Gets or sets the value whether the ViewState for this control is saved as part
        /// of an AJAX Callback.
        /// </summary>
        [DefaultValue(true)]
        [LocalizedDescription("LD_IControlCallback_P_EnableAjaxViewState")]
        [LocalizedCategory("LC_Behavior")]
        public bool EnableAjaxViewState
        {
            get
            {
                // Stored under a string key with a default of true.
                return RunBot.GetValue("AjaxViewStateID", true);
            }
            set
            {
                RunBot.SetValue("AjaxViewStateID", value);
            }
        }
        #endregion

        #region CustomAJAXResponse Property
        /// <summary>
        /// Gets the custom AJAX response for the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CustomAJAXResponse CustomAJAXResponse
        {
            get
            {
                // Owned by the RunBot.
                return RunBot.CustomAJAXResponse;
            }
        }

        #endregion
        #region IControlCallback Members
        /// <summary>
        /// Explicit interface members forward to protected virtual hooks that derived controls can
        /// override.
        /// </summary>
        void IControlCallback.CallbackCreated(CallbackObject callbackObject)
        {
            this.CallbackCreated(callbackObject);
        }

        void IControlCallback.CallbackRender(CallbackObject callbackObject)
        {
            this.CallbackRender(callbackObject);
        }

        /// <summary>
        /// Callback arguments are handled by the RunBot, not by a virtual hook.
        /// </summary>
        void IControlCallback.RaiseCallbackEvent(string argument)
        {
            RunBot.HandleRaiseCallbackEvent(argument);
        }

        protected virtual void CallbackCreated(CallbackObject callbackObject)
        {
        }

        protected virtual void CallbackRender(CallbackObject callbackObject)
        {
        }


        #endregion //IControlCallback Members

        #endregion //AJAX Management

        #region UltraLicense Management

        /// <summary>
        /// Disposes the license once and clears the field, so a second call does nothing to it.
        /// </summary>
        public override void Dispose()
        {
            if (this.license != null)
            {
                this.license.Dispose();
                this.license = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Null when license validation did not produce a license.
        /// </summary>
        UltraLicense IUltraLicensedComponent.License { get { return this.license; } }

        #endregion //UltraLicense Management

        #region Width Properties

        /// <summary>
        /// Comes from the RunBot, which may differ from Width.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        public Unit WidthOfControl
        {
            get { return RunBot.WidthOfControl; }
        }

        /// <summary>
        /// Comes from the RunBot, which may differ from Height.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Browsable(false)]
        public Unit HeightOfControl
        {
            get { return RunBot.HeightOfControl; }
        }

        #endregion
        
        #region Misc.

        #region IsDesignMode
        /// <summary>
        /// Returns a bool indicating whether the control is running under design mode
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal bool IsDesignMode { get { return this.DesignMode; } }
        #endregion

        /// <include file='DocTags.xml' path='DOC/Control[@name="Main"]/Property[@name="OptimizeCollectionsState"]/*'/>
        [DefaultValue(true)]
        [Browsable(false)]
        public virtual bool OptimizeCollectionsState
        {
            get
            {
                // Stored under the string key "scstovs" with a default of true.
                return RunBot.GetValue("scstovs", /*defaultValue*/ true);
            }
            set
            {
                RunBot.SetValue("scstovs", value);
            }
        }

		/// <summary>
		/// Returns whether the control viewstate optimizeCollectionsState is supported.
		/// </summary>
        protected internal virtual bool IsOptimizeCollectionsStateSupported
        {
			// The base control does not support it; derived controls override this.
			get { return false; }
        }

        #region EnableEmbeddedJavaScript
        /// <summary>
        /// Gets or sets whether the embedded JavaScript resources are used.
        /// </summary>
        [LocalizedDescription("CM_P_EnableEmbeddedJavaScript")]
        [DefaultValue(true)]
        public virtual bool EnableEmbeddedJavaScript
        {
            get
            {
                // Stored on the RunBot.
                return this.RunBot.EnableEmbeddedJavaScript;
            }
            set
            {
                this.RunBot.EnableEmbeddedJavaScript = value;
            }
        }
        #endregion //EnableEmbeddedJavaScript
        #region Enabled

        /// <summary>
        /// Gets or sets a value indicating if the control is enabled
        /// </summary>
        /// <value>
        /// 	<c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool Enabled
        {
            // The control counts as enabled only while its parent is enabled too.
            get
            {
                // The setter writes only the local flag, so reading Enabled can return false right
                // after setting it to true.
                return base.Enabled && this.RunBot.ParentEnabled;
            }
            set
            {
                base.Enabled = value;
            }
        }
        #endregion //Enabled

        #region InsecureSubmitTokens Property

        /// <summary>
        /// Gets or sets the insecure submit tokens as a single string.
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [Editor("Infragistics.Web.UI.Design.StringListWithPipesUITypeEditor,Infragistics.Web.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("LD_ControlMain_P_InsecureSubmitTokens")]
        [DefaultValue("")]
        public string InsecureSubmitTokensAsString
        {
            // Same tokens as InsecureSubmitTokens, kept as one string.
            get { return RunBot.InsecureSubmitTokensAsString; }
            set { RunBot.InsecureSubmitTokensAsString = value; }
        }

        /// <summary>
        /// The array form is hidden from the designer; the string form is the one persisted.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string[] InsecureSubmitTokens
        {
            // Backed by the same RunBot data as InsecureSubmitTokensAsString.
            get { return RunBot.InsecureSubmitTokens; }
            set { RunBot.InsecureSubmitTokens = value; }
        }

        #endregion

        #endregion

        #endregion //Methods
    }
}
