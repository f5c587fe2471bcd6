// The WebSpellChecker component, written from its callers (Settings, WebSpellCheckerClientEvents,
// AutoPostBackFlags): it names the text control to check and the dialog page, keeps the spelling
// settings, and checks text on the server with the spell checking engine.
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebSpellChecker
{
    /// <summary>
    /// Carries the text from a post back to SpellCheckComplete handlers. The text is set once in
    /// the constructor and is read-only to other classes.
    /// </summary>
    public class SpellCheckCompleteEventArgs : EventArgs
    {
        public SpellCheckCompleteEventArgs(string text) { Text = text; }
        public string Text { get; private set; }
    }

    /// <summary>
    /// Signature of SpellCheckComplete handlers; the sender is the WebSpellChecker that raised the
    /// event.
    /// </summary>
    public delegate void SpellCheckCompleteEventHandler(object sender, SpellCheckCompleteEventArgs e);

    /// <summary>Spell checks the text of a control of the page, through the WebSpellCheckerDialog page.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebSpellChecker")]
    [NonVisualControl, ParseChildren(true), PersistChildren(false)]
    [ToolboxData("<{0}:WebSpellChecker runat=server></{0}:WebSpellChecker>")]
    public class WebSpellChecker : Control, IPostBackEventHandler, IUltraLicensedComponent
    {
        /// <summary>
        /// Stays null if license validation threw NullReferenceException in the constructor.
        /// IUltraLicensedComponent.License then returns that null.
        /// </summary>
        private UltraLicense license;
        /// <summary>
        /// Created lazily by SpellCheckerSettings, so it is null until something reads that
        /// property or view state is loaded into it.
        /// </summary>
        private Settings settings;
        private WebSpellCheckerClientEvents clientEvents;
        private AutoPostBackFlags autoPostBackFlags;

        public WebSpellChecker()
        {
            // Only a NullReferenceException is swallowed here, which leaves the control running
            // with a null license. Any other exception from Validate escapes the constructor.
            try { license = LicenseManager.Validate(typeof(WebSpellChecker), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>Raised on the post back that ends a spell check, with the corrected text.</summary>
        public event SpellCheckCompleteEventHandler SpellCheckComplete;

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Settings SpellCheckerSettings { get { if (settings == null) { settings = new Settings(this); if (IsTrackingViewState) ((IStateManager)settings).TrackViewState(); } return settings; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WebSpellCheckerClientEvents ClientEvents { get { return clientEvents ?? (clientEvents = new WebSpellCheckerClientEvents(this, IsTrackingViewState)); } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AutoPostBackFlags AutoPostBackFlags { get { if (autoPostBackFlags == null) { autoPostBackFlags = new AutoPostBackFlags(); if (IsTrackingViewState) ((IStateManager)autoPostBackFlags).TrackViewState(); } return autoPostBackFlags; } }

        /// <summary>ID of the control whose text is checked.</summary>
        [DefaultValue("")]
        public string TextComponentId
        {
            // Gives an empty string both when the value was never set and when it was set to null,
            // so callers never see null.
            get { return ViewState["TextComponentId"] as string ?? string.Empty; }
            set { ViewState["TextComponentId"] = value; }
        }

        /// <summary>The dictionary file (a word list) the check uses.</summary>
        [DefaultValue("")]
        public string Dictionary
        {
            get { return ViewState["Dictionary"] as string ?? string.Empty; }
            set { ViewState["Dictionary"] = value; }
        }

        [DefaultValue("")]
        public string UserDictionaryFile
        {
            get { return ViewState["UserDictionaryFile"] as string ?? string.Empty; }
            set { ViewState["UserDictionaryFile"] = value; }
        }

        /// <summary>Tells the designer that a property changed (no designer at run time).</summary>
        internal void UpdateDesigner(string propertyName)
        {
            // At run time there is no Site, so this returns without doing anything; it only has an
            // effect on a design surface.
            if (Site == null) return;
            System.ComponentModel.Design.IComponentChangeService svc = Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
            // The old and new values are passed as null, so the designer learns only which
            // property changed.
            if (svc != null) svc.OnComponentChanged(this, TypeDescriptor.GetProperties(this)[propertyName], null, null);
        }

        /// <summary>The words of a text not found in the dictionary, with their suggestions.</summary>
        public ArrayList CheckText(string text)
        {
            // A new engine is built for each call, and the current options are copied into it
            // every time. This means settings changed between calls take effect on the next check.
            SpellChecker engine = new SpellChecker();
            SpellOptions o = SpellCheckerSettings.SpellOptions;
            engine.AllowXML = o.AllowXML;
            engine.AllowWordsWithDigits = o.AllowWordsWithDigits;
            engine.AllowMixedCase = o.AllowMixedCase;
            engine.CheckHyphenatedText = o.CheckHyphenatedText;
            engine.SetSeparateHyphenWords(o.SeparateHyphenWords);
            engine.SetAllowCapitalizedWords(o.PerformanceOptions.AllowCapitalizedWords);
            // An empty Dictionary or UserDictionaryFile leaves the engine's own setting unchanged
            // rather than passing it an empty path.
            if (Dictionary.Length > 0) engine.DictFile = new DictFile(Dictionary);
            if (UserDictionaryFile.Length > 0) engine.SetUserDictionary(UserDictionaryFile);
            engine.Check(text);
            ArrayList result = new ArrayList();
            BadWord w;
            // Bad words are pulled one at a time until NextBadWord returns null. FindSuggestions
            // takes no argument and is called right after each NextBadWord, before the next one,
            // and its result is stored on that word.
            while ((w = engine.NextBadWord()) != null)
            {
                w.Suggestions = engine.FindSuggestions();
                result.Add(w);
            }
            return result;
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            // The raw post-back argument becomes the event's Text. When no handler is attached,
            // the post back is ignored.
            if (SpellCheckComplete != null) SpellCheckComplete(this, new SpellCheckCompleteEventArgs(eventArgument));
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();
            // Starts tracking only on child objects that already exist; ones created later start
            // themselves in their property getters.
            if (settings != null) ((IStateManager)settings).TrackViewState();
            if (clientEvents != null) ((IStateManager)clientEvents).TrackViewState();
            if (autoPostBackFlags != null) ((IStateManager)autoPostBackFlags).TrackViewState();
        }

        protected override object SaveViewState()
        {
            // The slot order (base, settings, client events, flags) must match LoadViewState. A
            // child that was never created saves null; for example, if only the settings exist,
            // the result is [base, state, null, null].
            return new object[] {
                base.SaveViewState(),
                settings != null ? ((IStateManager)settings).SaveViewState() : null,
                clientEvents != null ? ((IStateManager)clientEvents).SaveViewState() : null,
                autoPostBackFlags != null ? ((IStateManager)autoPostBackFlags).SaveViewState() : null };
        }

        protected override void LoadViewState(object savedState)
        {
            object[] s = savedState as object[];
            // Any state that is not a four-element array goes whole to the base class, and the
            // children are left untouched.
            if (s == null || s.Length != 4) { base.LoadViewState(savedState); return; }
            base.LoadViewState(s[0]);
            // Going through the properties creates each child that has saved state, so a null slot
            // leaves that child uncreated.
            if (s[1] != null) ((IStateManager)SpellCheckerSettings).LoadViewState(s[1]);
            if (s[2] != null) ((IStateManager)ClientEvents).LoadViewState(s[2]);
            if (s[3] != null) ((IStateManager)AutoPostBackFlags).LoadViewState(s[3]);
        }

        /// <summary>
        /// Renders no markup; the control has no visible output of its own.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) { }
    }
}
