// WebPanel: a container with a header bar; it renders the header text and, while expanded, its contents.
// Clicking the header posts back and toggles Expanded (kept in view state).
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.Misc
{
    /// <summary>The header bar of a WebPanel: its text and style.</summary>
    public class PanelHeader : System.Web.UI.WebControls.Style
    {
        [DefaultValue(""), NotifyParentProperty(true)]
        public string Text
        {
            // The text is held in the header's own state bag, so it is saved with the header's
            // state, not the panel's; an unset entry reads as an empty string.
            get { object o = ViewState["Text"]; return o == null ? string.Empty : (string)o; }
            set { ViewState["Text"] = value; }
        }
    }

    /// <summary>A container control with a header that can be expanded and collapsed.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebPanel")]
    [ToolboxData("<{0}:WebPanel runat=server></{0}:WebPanel>")]
    [ParseChildren(true), PersistChildren(false)]
    public class WebPanel : WebControl, INamingContainer, IPostBackEventHandler, IUltraLicensedComponent
    {
        private UltraLicense license;
        /// <summary>
        /// Created on first read of Header; TrackViewState and SaveViewState test this field so
        /// that they never create it themselves.
        /// </summary>
        private PanelHeader header;
        /// <summary>
        /// Held only in this field, not in view state, so on a later request the panel has a
        /// template only if one is assigned again.
        /// </summary>
        private ITemplate template;

        public WebPanel() : base(HtmlTextWriterTag.Div)
        {
            license = LicenseManager.Validate(typeof(WebPanel), this) as UltraLicense;
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelHeader Header
        {
            get
            {
                if (header == null)
                {
                    header = new PanelHeader();
                    // A header created after tracking has started must track at once, or changes
                    // made to it now would not be saved.
                    if (IsTrackingViewState) ((IStateManager)header).TrackViewState();
                }
                return header;
            }
        }

        [DefaultValue(true)]
        public bool Expanded
        {
            // A missing entry means expanded, so a new panel shows its contents.
            get { object o = ViewState["Expanded"]; return o == null || (bool)o; }
            set { ViewState["Expanded"] = value; }
        }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Template
        {
            get { return template; }
            // Clearing the flag makes the next read of Controls rebuild the children from the new
            // template.
            set { template = value; ChildControlsCreated = false; }
        }

        public event EventHandler ExpandedStateChanged;

        protected override void CreateChildControls()
        {
            // Clearing first keeps a rebuild from adding a second copy of the template's controls.
            Controls.Clear();
            if (template != null) template.InstantiateIn(this);
        }

        public override ControlCollection Controls { get { EnsureChildControls(); return base.Controls; } }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            // Every post back to the panel toggles it, whatever the argument; the header sends
            // "toggle".
            Expanded = !Expanded;
            // Handlers run after the new value is stored, so they read the new Expanded.
            if (ExpandedStateChanged != null) ExpandedStateChanged(this, EventArgs.Empty);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Attributes added to the writer apply to the next begin tag, so the header style,
            // cursor and click script all land on the header div.
            Header.AddAttributesToRender(writer);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "pointer");
            // With no page there is no post back script, and the header cannot be clicked.
            if (Page != null) writer.AddAttribute(HtmlTextWriterAttribute.Onclick, Page.ClientScript.GetPostBackEventReference(this, "toggle"));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // One marker is written unencoded while expanded and another while collapsed, ahead of
            // the encoded header text.
            writer.Write(Expanded ? "&#9660; " : "&#9654; ");
            writer.WriteEncodedText(Header.Text);
            writer.RenderEndTag();
            // Collapsing only hides the body with display none; the children are still rendered
            // into the markup.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, Expanded ? "block" : "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.RenderContents(writer);
            writer.RenderEndTag();
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (header != null) ((IStateManager)header).TrackViewState();
        }

        protected override object SaveViewState()
        {
            // The base state and the header's state travel together as a pair, which LoadViewState
            // splits again.
            object b = base.SaveViewState(), h = header != null ? ((IStateManager)header).SaveViewState() : null;
            return b == null && h == null ? null : new Pair(b, h);
        }

        protected override void LoadViewState(object savedState)
        {
            Pair p = savedState as Pair;
            // State that is not a pair belongs wholly to the base.
            if (p == null) { base.LoadViewState(savedState); return; }
            base.LoadViewState(p.First);
            // Header is read here instead of the field, so that a header is created to receive the
            // saved state.
            if (p.Second != null) ((IStateManager)Header).LoadViewState(p.Second);
        }
    }
}
