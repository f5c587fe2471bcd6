// The UltraWebTab control and its tab items, written from their callers (UltraTab.cs's ContentPane,
// WebTabEvent, AppStyleItem and the pages). The control renders a row of tab headers that post back
// through ASP.NET (__doPostBack) and the content panes of its tabs, the unselected ones hidden.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebTab
{
    internal static class StyleHelper
    {
        /// <summary>The string, or an empty string for null.</summary>
        internal static string EmptyIfNull(string s) { return s ?? string.Empty; }

        /// <summary>The value stored under the key, or the default when none (or a value of another type) is stored.</summary>
        internal static string GetProp(StateBag bag, string key, string defaultValue)
        {
            // The as cast gives null both for a missing key and for a non-string value, so either
            // case falls back to the default.
            string value = bag[key] as string;
            return value ?? defaultValue;
        }

        /// <summary>Stores the value; the default value (or null) removes the key.</summary>
        internal static void SetProp(StateBag bag, string key, string value, string defaultValue)
        {
            // String == compares by value, so a value equal to the default is removed rather than
            // stored. For example, SetProp(bag, "k", "", "") removes "k", and the getter then
            // returns "" again through its default.
            if (value == null || value == defaultValue) bag.Remove(key);
            else bag[key] = value;
        }
    }

    internal static class SR
    {
        /// <summary>
        /// Forwards the lookup by name unchanged to the shared resource class.
        /// </summary>
        internal static string GetString(string name) { return Infragistics.WebUI.Shared.SR.GetString(name); }
    }

    /// <summary>An item of the tab row: a tab or a separator.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter)), ToolboxItem(false)]
    public abstract class TabItem
    {
        /// <summary>
        /// Set by Tabs.OnInsertComplete when the item enters a collection and reset to null by
        /// OnRemoveComplete; it stays null for items held by a Tabs built with the public
        /// constructor.
        /// </summary>
        internal UltraWebTab owner;
        private string key = string.Empty;
        private bool visible = true;
        /// <summary>
        /// Created lazily by the Style getter. HasStyle reads this field directly, so rendering can
        /// test for a style without allocating one.
        /// </summary>
        private Infragistics.WebUI.Shared.Style style;

        [DefaultValue("")]
        public string Key { get { return key; } set { key = StyleHelper.EmptyIfNull(value); } }

        [DefaultValue(true)]
        public virtual bool Visible { get { return visible; } set { visible = value; } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Infragistics.WebUI.Shared.Style Style
        {
            get { if (style == null) style = new Infragistics.WebUI.Shared.Style(); return style; }
        }

        internal bool HasStyle { get { return style != null && !style.IsEmpty; } }

        /// <summary>The tab control this item belongs to.</summary>
        [Browsable(false)]
        public UltraWebTab UltraWebTab { get { return owner; } }
    }

    /// <summary>A separator between tabs.</summary>
    public class TabSeparator : TabItem
    {
    }

    /// <summary>A tab: its header text and its content pane (template, user control or url).</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class Tab : TabItem
    {
        /// <summary>
        /// Every string here is kept non-null through EmptyIfNull, so callers can test Length
        /// without a null check; id is the exception and may be null.
        /// </summary>
        private string text = string.Empty, toolTip = string.Empty, id, targetUrl = string.Empty, userControlUrl = string.Empty, frameTitle = string.Empty;
        private bool enabled = true, enableRelativeLayout;
        private Color borderColor = Color.Empty;
        private Unit borderWidth = Unit.Empty;
        private BorderStyle borderStyle;
        private OverflowType scrollable;
        private ITemplate contentTemplate;
        /// <summary>
        /// Stays null until ContentPane is first read, which UltraWebTab.AddPane does for every tab
        /// once child controls are created.
        /// </summary>
        private ContentPane contentPane;

        public Tab() { }

        public Tab(string text) { this.text = StyleHelper.EmptyIfNull(text); }

        [DefaultValue(""), Localizable(true)]
        public string Text { get { return text; } set { text = StyleHelper.EmptyIfNull(value); } }

        [DefaultValue("")]
        public string ToolTip { get { return toolTip; } set { toolTip = StyleHelper.EmptyIfNull(value); } }

        /// <summary>Any data the application attaches to the tab (kept for the request only).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Tag { get; set; }

        [DefaultValue(true)]
        public bool Enabled { get { return enabled; } set { enabled = value; } }

        [DefaultValue(null)]
        public string ID { get { return id; } set { id = value; } }

        [DefaultValue("")]
        public string TargetUrl { get { return targetUrl; } set { targetUrl = StyleHelper.EmptyIfNull(value); } }

        [DefaultValue("")]
        public string UserControlUrl { get { return userControlUrl; } set { userControlUrl = StyleHelper.EmptyIfNull(value); } }

        public Color BorderColor { get { return borderColor; } set { borderColor = value; } }
        public Unit BorderWidth { get { return borderWidth; } set { borderWidth = value; } }
        [DefaultValue(BorderStyle.NotSet)]
        public BorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; } }
        [DefaultValue(OverflowType.Visible)]
        public OverflowType Scrollable { get { return scrollable; } set { scrollable = value; } }
        [DefaultValue("")]
        public string FrameTitle { get { return frameTitle; } set { frameTitle = StyleHelper.EmptyIfNull(value); } }
        [DefaultValue(false)]
        public bool EnableRelativeLayout { get { return enableRelativeLayout; } set { enableRelativeLayout = value; } }

        /// <summary>The template instantiated into the tab's content pane.</summary>
        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ContentPane))]
        public ITemplate ContentTemplate { get { return contentTemplate; } set { contentTemplate = value; } }

        /// <summary>The container of the tab's content.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContentPane ContentPane
        {
            get
            {
                if (contentPane == null)
                {
                    contentPane = new ContentPane();
                    // Links the new pane to this tab right after creation, before the getter hands
                    // it to any caller.
                    contentPane.SetOwner(this, true);
                }
                return contentPane;
            }
        }

        /// <summary>
        /// Tests the field without going through the getter, so checking never creates a pane as a
        /// side effect.
        /// </summary>
        internal bool HasContentPane { get { return contentPane != null; } }

        /// <summary>Position of the tab in its control's Tabs.</summary>
        [Browsable(false)]
        public int Index { get { return owner != null ? owner.Tabs.IndexOf(this) : -1; } }
    }

    /// <summary>The tab items of an UltraWebTab.</summary>
    public class Tabs : CollectionBase
    {
        /// <summary>
        /// Null when the public constructor was used; items added then get a null owner, and no
        /// content panes are created for them.
        /// </summary>
        private UltraWebTab owner;

        public Tabs() { }

        internal Tabs(UltraWebTab owner) { this.owner = owner; }

        public TabItem this[int index] { get { return (TabItem)List[index]; } }

        /// <summary>
        /// Goes through List so that CollectionBase calls OnInsertComplete. Duplicate items are
        /// accepted, and the returned value is the new position.
        /// </summary>
        public int Add(TabItem item) { return List.Add(item); }

        public Tab AddTab(string text)
        {
            // Tab(string) turns a null text into an empty string, so AddTab(null) gives a tab with
            // empty Text.
            Tab tab = new Tab(text);
            Add(tab);
            return tab;
        }

        public void Insert(int index, TabItem item) { List.Insert(index, item); }

        public void Remove(TabItem item) { List.Remove(item); }

        public int IndexOf(TabItem item) { return List.IndexOf(item); }

        public bool Contains(TabItem item) { return List.Contains(item); }

        /// <summary>The item with the given key, or null.</summary>
        public TabItem FromKey(string key)
        {
            // Returns the first match in list order, compared case-sensitively. Key is never null,
            // so FromKey(null) always returns null, while FromKey("") returns the first item that
            // has no key.
            foreach (TabItem item in List)
                if (item.Key == key) return item;
            return null;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            // Separators also get their owner here, but only Tab items are handed on to the
            // control, because only tabs have content panes.
            TabItem item = (TabItem)value;
            item.owner = owner;
            if (owner != null && item is Tab) owner.OnTabAdded((Tab)item);
        }

        /// <summary>
        /// Clearing owner makes the removed tab's Index return -1 and its UltraWebTab property
        /// return null.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value) { ((TabItem)value).owner = null; }

        protected override void OnClearComplete()
        {
            // Once child controls exist, all panes are dropped together. Before that, nothing
            // needs to be done, because CreateChildControls reads the current list.
            if (owner != null) owner.OnTabsCleared();
        }
    }

    /// <summary>
    /// A tab strip with a content pane for each tab. Clicking a tab posts back; the TabClick event
    /// fires and the clicked tab becomes the selected one.
    /// </summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("UltraWebTab")]
    [ParseChildren(true), PersistChildren(false)]
    [ToolboxData("<{0}:UltraWebTab runat=server></{0}:UltraWebTab>")]
    public class UltraWebTab : WebControl, INamingContainer, IPostBackEventHandler, IUltraLicensedComponent
    {
        private UltraLicense license;
        private Tabs tabs;
        private ClientSideEvents clientSideEvents;
        internal bool allowAutoAdd;

        public UltraWebTab() : base(HtmlTextWriterTag.Div)
        {
            // When validation throws NullReferenceException, the exception is swallowed and
            // license stays null; construction still succeeds.
            try { license = LicenseManager.Validate(typeof(UltraWebTab), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>Fired on the post back made by clicking a tab.</summary>
        public event TabClickEventHandler TabClick;

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Tabs Tabs
        {
            get { if (tabs == null) tabs = new Tabs(this); return tabs; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClientSideEvents ClientSideEvents
        {
            // Created on first read with the view-state tracking flag that holds at that moment.
            get { if (clientSideEvents == null) clientSideEvents = new ClientSideEvents(IsTrackingViewState); return clientSideEvents; }
        }

        /// <summary>Index of the selected tab.</summary>
        [DefaultValue(0)]
        public int SelectedTab
        {
            // Falls back to 0 when nothing is stored. The setter accepts any integer, including -1
            // or a value past the end of Tabs.
            get { object o = ViewState["SelectedTab"]; return o == null ? 0 : (int)o; }
            set { ViewState["SelectedTab"] = value; }
        }

        /// <summary>The selected tab, or null when there is none.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Tab SelectedTabObject
        {
            get
            {
                int i = SelectedTab;
                // Out-of-range values and separators both give null. For example, SelectedTab = 2
                // with two items returns null, and so does SelectedTab = 1 when item 1 is a
                // TabSeparator.
                return i >= 0 && i < Tabs.Count ? Tabs[i] as Tab : null;
            }
            // Null becomes -1, and a tab from another control also becomes -1 because IndexOf
            // finds nothing; either way SelectedTabObject then reads null.
            set { SelectedTab = value == null ? -1 : Tabs.IndexOf(value); }
        }

        /// <summary>Whether clicking a tab posts back (always true here; the selection is made on the server).</summary>
        [DefaultValue(true)]
        public bool AutoPostBack
        {
            // Falls back to true when nothing has been stored in view state.
            get { object o = ViewState["AutoPostBack"]; return o == null || (bool)o; }
            set { ViewState["AutoPostBack"] = value; }
        }

        [DefaultValue(TabOrientation.TopLeft)]
        public TabOrientation TabOrientation
        {
            get { object o = ViewState["TabOrientation"]; return o == null ? TabOrientation.TopLeft : (TabOrientation)o; }
            set { ViewState["TabOrientation"] = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Infragistics.WebUI.Shared.Style DefaultTabStyle { get { return defaultTabStyle ?? (defaultTabStyle = new Infragistics.WebUI.Shared.Style()); } }
        private Infragistics.WebUI.Shared.Style defaultTabStyle;

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Infragistics.WebUI.Shared.Style SelectedTabStyle { get { return selectedTabStyle ?? (selectedTabStyle = new Infragistics.WebUI.Shared.Style()); } }
        private Infragistics.WebUI.Shared.Style selectedTabStyle;

        /// <summary>
        /// Checks the site's design flag as well as DesignMode.
        /// </summary>
        internal bool IsDesign { get { return DesignMode || (Site != null && Site.DesignMode); } }

        /// <summary>Tabs are not loaded by client callbacks in this build.</summary>
        internal bool IsCallBackTab(Tab tab) { return false; }

        /// <summary>Creates the tabs' content panes if not done yet.</summary>
        internal void EnsureChildren() { EnsureChildControls(); }

        internal void OnTabAdded(Tab tab)
        {
            // Before child controls exist, the new tab is picked up later by CreateChildControls,
            // so adding its pane here would be premature.
            if (ChildControlsCreated) AddPane(tab);
        }

        internal void OnTabsCleared()
        {
            if (ChildControlsCreated) Controls.Clear();
        }

        protected override void CreateChildControls()
        {
            // Clearing first lets the method run again without leaving stale or duplicate panes in
            // the collection.
            Controls.Clear();
            // Separators are skipped, so Controls holds one pane per Tab, in list order.
            foreach (TabItem item in Tabs)
                if (item is Tab) AddPane((Tab)item);
            allowAutoAdd = true;
        }

        private void AddPane(Tab tab)
        {
            // Reading ContentPane creates the pane on first use, so after this step every tab
            // reports HasContentPane as true.
            ContentPane pane = tab.ContentPane;
            // Guards against adding a pane twice, as when the same tab sits in Tabs twice or
            // OnTabAdded runs for a pane already present.
            if (Controls.Contains(pane)) return;
            // The pane joins this naming container before it is filled, so controls created from
            // the template or user control sit under it in the control tree.
            Controls.Add(pane);
            // A template takes precedence over UserControlUrl. Loading a user control needs a
            // Page, so without one (and without a template) the pane stays empty.
            if (tab.ContentTemplate != null)
                tab.ContentTemplate.InstantiateIn(pane);
            else if (tab.UserControlUrl.Length > 0 && Page != null)
                pane.Controls.Add(Page.LoadControl(tab.UserControlUrl));
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Building the panes during Init ensures that controls inside them exist before view
            // state and post-back data are loaded into them.
            EnsureChildControls();
        }

        public override ControlCollection Controls
        {
            // Any access to the collection first builds the panes, so outside code never sees an
            // empty or partial Controls.
            get { EnsureChildControls(); return base.Controls; }
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            int index;
            // The argument is the index string written by RenderContents into the header links.
            // Text that is not a number, or an index outside Tabs, is ignored without raising any
            // event.
            if (!int.TryParse(eventArgument, out index) || index < 0 || index >= Tabs.Count) return;
            Tab tab = Tabs[index] as Tab;
            // Separators and disabled tabs are ignored as well. Rendering gives them no link, but
            // a post back can still carry their index.
            if (tab == null || !tab.Enabled) return;
            // The previous tab must be read before SelectedTab changes. For example, if tab 0 is
            // selected and "2" is posted, the event carries tab 2 as the clicked tab and tab 0 as
            // the previous one.
            Tab previous = SelectedTabObject;
            SelectedTab = index;
            OnTabClick(new WebTabEvent(tab, previous));
        }

        protected virtual void OnTabClick(WebTabEvent e)
        {
            if (TabClick != null) TabClick(this, e);
        }

        /// <summary>
        /// Writes a one-row table of tab headers, then one div per tab pane. Only the selected,
        /// visible tab's div is shown; the others are emitted with display:none.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            EnsureChildControls();
            int selected = SelectedTab;
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            // i counts every item, hidden ones and separators included, so the index in each link
            // always matches the item's position in Tabs, which RaisePostBackEvent relies on.
            for (int i = 0; i < Tabs.Count; i++)
            {
                TabItem item = Tabs[i];
                if (!item.Visible) continue;
                Tab tab = item as Tab;
                // A fresh style is built for each cell and filled in this order: default tab
                // style, then selected-tab style for the selected cell, then the item's own style.
                // The shared styles are never modified.
                Infragistics.WebUI.Shared.Style style = new Infragistics.WebUI.Shared.Style();
                style.CopyFrom(DefaultTabStyle);
                if (i == selected) style.CopyFrom(SelectedTabStyle);
                if (item.HasStyle) style.CopyFrom(item.Style);
                // When none of the copied styles sets a border style, the cell gets a 1px solid
                // border.
                if (style.BorderStyle == BorderStyle.NotSet) { style.BorderStyle = BorderStyle.Solid; style.BorderWidth = Unit.Pixel(1); }
                style.AddAttributesToRender(writer, this);
                if (i == selected) writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px 8px");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                if (tab != null)
                {
                    if (tab.ToolTip.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, tab.ToolTip);
                    // The selected tab and disabled tabs are written as plain text, so clicking
                    // them causes no post back. The text is HTML-encoded in both branches.
                    if (tab.Enabled && Page != null && i != selected)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString()));
                        writer.RenderBeginTag(HtmlTextWriterTag.A);
                        writer.WriteEncodedText(tab.Text);
                        writer.RenderEndTag();
                    }
                    else
                        writer.WriteEncodedText(tab.Text);
                }
                writer.RenderEndTag();
            }
            // Closes the row and then the table, in the reverse order of opening.
            writer.RenderEndTag();
            writer.RenderEndTag();

            for (int i = 0; i < Tabs.Count; i++)
            {
                Tab tab = Tabs[i] as Tab;
                // Separators are skipped, and so is any Tab without a pane.
                if (tab == null || !tab.HasContentPane) continue;
                // A tab that is hidden keeps its pane hidden even when it is the selected one.
                if (i != selected || !tab.Visible) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                if (!tab.BorderColor.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.BorderColor, ColorTranslator.ToHtml(tab.BorderColor));
                if (!tab.BorderWidth.IsEmpty) writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, tab.BorderWidth.ToString());
                // Enum names become CSS values by lowercasing them; for example,
                // BorderStyle.Dashed is written as "dashed".
                if (tab.BorderStyle != BorderStyle.NotSet) writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, tab.BorderStyle.ToString().ToLowerInvariant());
                if (tab.Scrollable != OverflowType.Visible) writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, tab.Scrollable.ToString().ToLowerInvariant());
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                // A TargetUrl takes precedence over the pane. The div then holds only a full-width
                // iframe pointing at the resolved URL, and the pane's controls are not written
                // out.
                if (tab.TargetUrl.Length > 0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(tab.TargetUrl));
                    if (tab.FrameTitle.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Title, tab.FrameTitle);
                    writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
                    writer.AddAttribute("frameborder", "0");
                    writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
                    writer.RenderEndTag();
                }
                else
                    tab.ContentPane.RenderControl(writer);
                writer.RenderEndTag();
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Throws unless the control sits inside a server-side form; the header links need that
            // form to post back.
            if (Page != null) Page.VerifyRenderingInServerForm(this);
            base.Render(writer);
        }

        /// <summary>
        /// Left empty so that panes are written only by RenderContents, each inside its wrapper div
        /// that controls whether it is shown.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer) { }
    }
}
