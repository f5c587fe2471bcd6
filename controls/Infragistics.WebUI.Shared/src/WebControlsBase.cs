// Base classes of the panel-like controls (namespace Infragistics.WebUI.WebControls): the templated
// panel base with its image directory, embedded images and internal CSS class names, the client
// events base kept in view state, and the browser target setting.
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebControls
{
    /// <summary>Which browser level a control renders for.</summary>
    public enum BrowserTarget
    {
        Auto, UpLevel, DownLevel
    }

    /// <summary>A panel whose content comes from a template or is built by the control.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public abstract class WebPanelBase : Control, INamingContainer
    {
        private ITemplate template;
        private readonly Hashtable internalClassNames = new Hashtable();
        private readonly Hashtable internalDefaultClassNames = new Hashtable();

        protected WebPanelBase() { }

        [DefaultValue("")]
        public virtual string AccessKey
        {
            get { return ViewState["AccessKey"] as string ?? string.Empty; }
            set { ViewState["AccessKey"] = value; }
        }

        [DefaultValue("")]
        public virtual string ToolTip
        {
            get { return ViewState["ToolTip"] as string ?? string.Empty; }
            set { ViewState["ToolTip"] = value; }
        }

        [DefaultValue(typeof(short), "0")]
        public virtual short TabIndex
        {
            get { object o = ViewState["TabIndex"]; return o == null ? (short)0 : (short)o; }
            set { ViewState["TabIndex"] = value; }
        }

        [DefaultValue(true)]
        public virtual bool Enabled
        {
            get { object o = ViewState["Enabled"]; return o == null || (bool)o; }
            set { ViewState["Enabled"] = value; }
        }

        [DefaultValue("")]
        public virtual string CssClass
        {
            get { return ViewState["CssClass"] as string ?? string.Empty; }
            set { ViewState["CssClass"] = value; }
        }

        public virtual Unit Width
        {
            get { object o = ViewState["Width"]; return o == null ? Unit.Empty : (Unit)o; }
            set { ViewState["Width"] = value; }
        }

        public virtual Unit Height
        {
            get { object o = ViewState["Height"]; return o == null ? Unit.Empty : (Unit)o; }
            set { ViewState["Height"] = value; }
        }

        /// <summary>Renders the panel as a div (id, class, tool tip, size) around its children.</summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            if (CssClass.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            if (ToolTip.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
            if (!Width.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            if (!Height.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderChildren(writer);
            writer.RenderEndTag();
        }

        /// <summary>The template of the panel's content; when none is given the control builds its own.</summary>
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(WebPanelBase))]
        public virtual ITemplate Template
        {
            get { return template; }
            set { template = value; }
        }

        [DefaultValue(BrowserTarget.Auto)]
        public virtual BrowserTarget BrowserTarget
        {
            get { object o = ViewState["BrowserTarget"]; return o == null ? BrowserTarget.Auto : (BrowserTarget)o; }
            set { ViewState["BrowserTarget"] = value; }
        }

        /// <summary>Folder of the control's images.</summary>
        [DefaultValue("")]
        public virtual string ImageDirectory
        {
            get { return ViewState["ImageDirectory"] as string ?? string.Empty; }
            set { ViewState["ImageDirectory"] = value; }
        }

        /// <summary>True while a designer hosts the control.</summary>
        [Browsable(false)]
        public bool IsDesignMode { get { return DesignMode || (Site != null && Site.DesignMode); } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (template != null && Controls.Count == 0) template.InstantiateIn(this);
        }

        /// <summary>Url of an image embedded in the control's assembly, or null when there is no such image.</summary>
        protected string GetEmbeddedImage(string url)
        {
            if (string.IsNullOrEmpty(url) || Page == null) return null;
            string name = GetType().Namespace + ".Images." + url.Replace('/', '.').TrimStart('.');
            if (GetType().Assembly.GetManifestResourceInfo(name) == null) return null;
            return Page.ClientScript.GetWebResourceUrl(GetType(), name);
        }

        /// <summary>Tells the designer that a property changed (no designer at run time).</summary>
        protected void UpdateDesigner(string propertyName)
        {
            if (Site == null) return;
            IComponentChangeServiceHolder.Notify(this, propertyName);
        }

        /// <summary>Sets the class name the control gives a style when the style has no CssClass of its own.</summary>
        protected void SetInternalDefaultClassName(System.Web.UI.WebControls.Style style, string className)
        {
            if (style != null) internalDefaultClassNames[style] = className;
        }

        /// <summary>The class name of a style: its CssClass, else the class registered for it.</summary>
        protected string GetInternalClassName(System.Web.UI.WebControls.Style style)
        {
            if (style == null) return string.Empty;
            if (!string.IsNullOrEmpty(style.CssClass)) return style.CssClass;
            return internalClassNames[style] as string ?? GetInternalDefaultClassName(style);
        }

        protected string GetInternalDefaultClassName(System.Web.UI.WebControls.Style style)
        {
            return style == null ? string.Empty : internalDefaultClassNames[style] as string ?? string.Empty;
        }
    }

    internal static class IComponentChangeServiceHolder
    {
        internal static void Notify(Control control, string propertyName)
        {
            System.ComponentModel.Design.IComponentChangeService svc = control.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
            if (svc == null) return;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(control)[propertyName];
            svc.OnComponentChanged(control, pd, null, null);
        }
    }

    /// <summary>Client-side event handler names of a control, kept in view state by event name.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class SmartClientEvents : IStateManager
    {
        private readonly object owner;
        private StateBag bag = new StateBag(false);
        private bool tracking;

        protected SmartClientEvents(object owner, bool trackViewState)
        {
            this.owner = owner;
            if (trackViewState) ((IStateManager)this).TrackViewState();
        }

        /// <summary>The names of the control's client events.</summary>
        protected abstract string[] GetClientEventNameList();

        protected string GetValue(string eventName, string defaultValue)
        {
            return bag[eventName] as string ?? defaultValue;
        }

        protected void SetValue(string eventName, string value)
        {
            if (string.IsNullOrEmpty(value)) bag.Remove(eventName);
            else bag[eventName] = value;
        }

        /// <summary>True when no handler is set.</summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                foreach (string name in GetClientEventNameList()) if (bag[name] != null) return false;
                return true;
            }
        }

        public override string ToString() { return IsEmpty ? string.Empty : "(Has Data)"; }

        bool IStateManager.IsTrackingViewState { get { return tracking; } }
        void IStateManager.TrackViewState() { tracking = true; ((IStateManager)bag).TrackViewState(); }
        object IStateManager.SaveViewState() { return ((IStateManager)bag).SaveViewState(); }
        void IStateManager.LoadViewState(object state) { if (state != null) ((IStateManager)bag).LoadViewState(state); }
    }
}
