namespace Infragistics.WebUI.UltraWebTab
{
    using System.ComponentModel;
    using System.Web.UI;

    /// <summary>
    /// An AsyncOptions instance defines the behavior of postbacks originating from content
    /// inside of a tab when the enableAsyncContentPostback or enableAsyncPostback properties
    /// are set to true. 
    /// </summary>
    public class AsyncOptions
    {
        /// <summary>
        /// These short keys share the owner's StateBag with its other entries. They must stay
        /// distinct from keys used elsewhere in that StateBag, or values will overwrite each other.
        /// </summary>
        private const string TriggersID = "AO_A";
        private const string RequestContextID = "AO_B";
        private const string ResponseContextID = "AO_C";
        private const string EnableLoadOnDemandID = "AO_D";
        private const string EnableProgressIndicatorID = "AO_E";

        private StateBag viewState;

        /// <summary>
        /// The StateBag belongs to the owning control and is not copied. When it is null, every
        /// getter returns its default and every setter is ignored.
        /// </summary>
        internal AsyncOptions(StateBag viewState)
        {
            this.viewState = viewState;
        }

        /// <summary>
        /// Determines what data is sent to the server.
        /// </summary>
        [
        LocalizedDescription("LD_AsyncOptions_P_RequestContext"),
        DefaultValue(AsyncRequestContext.Default),
        NotifyParentProperty(true)
        ]
        public AsyncRequestContext RequestContext
        {
            get
            {
                // A missing key, or an entry of another type, falls back to Default. Nothing
                // stored here is ever validated or converted.
                object o = (this.viewState == null) ? null : this.viewState[RequestContextID];
                if (!(o is AsyncRequestContext))
                    return AsyncRequestContext.Default;
                else
                    return (AsyncRequestContext)o;
            }
            set
            {
                // With no StateBag the assignment is dropped silently, so reading the property
                // back returns the default.
                if (this.viewState != null)
                    this.viewState[RequestContextID] = value;
            }
        }

        /// <summary>
        /// Determines what data is sent back to the client.
        /// </summary>
        [
        DefaultValue(AsyncResponseContext.Default),
        LocalizedDescription("LD_AsyncOptions_P_ResponseContext"),
        NotifyParentProperty(true)
        ]
        public AsyncResponseContext ResponseContext
        {
            get
            {
                object o = (this.viewState == null) ? null : this.viewState[ResponseContextID];
                if (!(o is AsyncResponseContext))
                    return AsyncResponseContext.Default;
                else
                    return (AsyncResponseContext)o;
            }
            set
            {
                if (this.viewState != null)
                    this.viewState[ResponseContextID] = value;
            }
        }

        /// <summary>
        /// Determines what events result in the firing of an asynchronous postback when
        /// the enableAsyncContentPostback or enableAsyncPostback properties are set to true.
        /// </summary>
        [
        LocalizedDescription("LD_AsyncOptions_P_Triggers"),
        DefaultValue(AsyncTriggers.Default),
        NotifyParentProperty(true)
        ]
        public AsyncTriggers Triggers
        {
            get
            {
                object o = (this.viewState == null) ? null : this.viewState[TriggersID];
                if (!(o is AsyncTriggers))
                    return AsyncTriggers.Default;
                else
                    return (AsyncTriggers)o;
            }
            set
            {
                if (this.viewState != null)
                    this.viewState[TriggersID] = value;
            }
        }

        /// <summary>
        /// Determines the load on demand setting for all tabs when the enableAsyncLoadOnDemand takes 
        /// effect. By default, load on demand is not enabled.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        [LocalizedDescription("LD_AsyncOptions_P_EnableLoadOnDemand")]
        public bool EnableLoadOnDemand
        {
            get
            {
                // Load on demand is off unless true has been stored.
                object o = (this.viewState == null) ? null : this.viewState[EnableLoadOnDemandID];
                if (!(o is bool))
                    return false;
                else
                    return (bool)o;
            }
            set
            {
                if (this.viewState != null)
                    this.viewState[EnableLoadOnDemandID] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wether the website ProgressIndicator is shown while loading a Tab asynchronously.  
        /// </summary>

        [LocalizedDescription("LD_AsyncOptions_P_EnableProgressIndicator")]
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        public bool EnableProgressIndicator
        {
            get
            {
                // The default here is true, unlike the other flag. A missing key therefore means
                // the indicator is shown.
                object o = (this.viewState == null) ? null : this.viewState[EnableProgressIndicatorID];
                if (!(o is bool))
                    return true;
                else
                    return (bool)o;
            }
            set
            {
                if (this.viewState != null)
                    this.viewState[EnableProgressIndicatorID] = value;
            }
        }

        /// <summary>
        /// Returns true if all of the AsyncOptions are in the default state.
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // With no StateBag nothing can be stored, so the options always count as default.
            if (this.viewState == null)
                return true;
            else
            {
                // This compares effective values, not stored keys. A property explicitly set to
                // its default value still counts as empty. These defaults must match the getters
                // and the DefaultValue attributes.
                return (
                    this.Triggers == AsyncTriggers.Default &&
                    this.RequestContext == AsyncRequestContext.Default &&
                    this.ResponseContext == AsyncResponseContext.Default &&
                    this.EnableLoadOnDemand == false &&
                    this.EnableProgressIndicator == true);
            }
        }

        /// <summary>
        /// This method resets the AsyncOptions to their default values.
        /// </summary>
        public void Reset()
        {
            // Removing the keys, instead of storing default values, makes every getter fall back
            // to its default. A later assignment stores the value again.
            if (this.viewState != null)
            {
                // Every key constant must be listed here, or that option would survive a reset.
                this.viewState.Remove(TriggersID);
                this.viewState.Remove(RequestContextID);
                this.viewState.Remove(ResponseContextID);
                this.viewState.Remove(EnableLoadOnDemandID);
                this.viewState.Remove(EnableProgressIndicatorID);
            }
        }

        /// <summary>
        /// Returns the CustomView localized string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
			// First, determine whether or not the string is default or custom.
			string strDefaultOrCustom = (
				this.Triggers != AsyncTriggers.Default ||
				this.RequestContext != AsyncRequestContext.Default ||
				this.ResponseContext != AsyncResponseContext.Default ||
				this.EnableLoadOnDemand == true ||
				this.EnableProgressIndicator == false ? "Custom" : "Default");
			
			// Get the localized string.
			string strResult = SR.GetString("UltraWebTab_" + strDefaultOrCustom);

			// If the string is empty, default to the English version.
			return (strResult != null && strResult.Length > 0 ? strResult : strDefaultOrCustom);
        }
    }
}
