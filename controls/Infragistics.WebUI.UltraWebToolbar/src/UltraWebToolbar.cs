// The UltraWebToolbar control, its item collections, the button group, label and separator items and
// the click events, written from their callers (TBObject, TBarButton, TBTextBox and the pages). The
// toolbar renders its items as a table row with a style block built from the items' styles; a click
// on a button posts back through ASP.NET and raises ButtonClicked or, for a button of a group,
// selects it and raises GroupButtonClicked. The items and their changes are kept in view state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebToolbar
{
    /// <summary>Arguments of a button click.</summary>
    public class ButtonEvent : EventArgs
    {
        public ButtonEvent(TBarButton button) { Button = button; }

        public TBarButton Button { get; private set; }
    }

    /// <summary>Arguments of a click on a button of a group.</summary>
    public class GroupButtonEvent : EventArgs
    {
        public GroupButtonEvent(TBButtonGroup group) { Group = group; }

        public TBButtonGroup Group { get; private set; }
    }

    public delegate void ButtonClickedEventHandler(object sender, ButtonEvent e);

    public delegate void GroupButtonClickedEventHandler(object sender, GroupButtonEvent e);

    /// <summary>Base of the toolbar's item collections: sets the parent of the items added.</summary>
    public abstract class TBCollectionBase : CollectionBase
    {
        /// <summary>
        /// Holds the toolbar or button group that created this collection, and is copied into each
        /// item's parent on insert. Items and Buttons set it right after creating the collection.
        /// </summary>
        internal object owner;

        /// <summary>
        /// Index and IndexOf give the same position, or -1 when the item is not in the list.
        /// GetDefStyleClsName uses Index to build a label's generated class name.
        /// </summary>
        public int Index(TBObject item) { return List.IndexOf(item); }

        public int IndexOf(TBObject item) { return List.IndexOf(item); }

        /// <summary>
        /// Linear scan in list order, so with duplicate keys the earliest item wins. A null key
        /// matches the first item whose Key is null, and null is returned when nothing matches.
        /// </summary>
        public TBObject FromKey(string key)
        {
            foreach (TBObject item in List)
                if (item.Key == key) return item;
            return null;
        }

        /// <summary>
        /// Setting parent after each insert is how an item learns its container; RaisePostBackEvent
        /// checks a button's Parent to tell a grouped button from a free one. A collection whose
        /// owner was never set gives its items a null parent.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) { ((TBObject)value).parent = owner; }

        /// <summary>
        /// Clearing parent means a removed item no longer counts as belonging to the group or
        /// toolbar it left.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value) { ((TBObject)value).parent = null; }

        /// <summary>
        /// CollectionBase calls this before every add, insert, remove or replace, so anything that
        /// is not a TBObject throws and the list is left unchanged.
        /// </summary>
        protected override void OnValidate(object value)
        {
            if (!(value is TBObject)) throw new ArgumentException("Only toolbar items can be added.");
        }
    }

    /// <summary>The items of a toolbar.</summary>
    public class ToolbarItemCollection : TBCollectionBase
    {
        /// <summary>
        /// Read-only typed access. To change an item, remove it and insert the new one, so the
        /// parent hooks run for both.
        /// </summary>
        public TBObject this[int index] { get { return (TBObject)List[index]; } }

        public int Add(TBObject item) { return List.Add(item); }

        public void Insert(int index, TBObject item) { List.Insert(index, item); }

        public void Remove(TBObject item) { List.Remove(item); }
    }

    /// <summary>The buttons of a button group.</summary>
    public class TBButtonCollection : TBCollectionBase
    {
        /// <summary>
        /// Typed access for buttons; the same parent hooks as the toolbar's collection make each
        /// button's parent this group.
        /// </summary>
        public TBarButton this[int index] { get { return (TBarButton)List[index]; } }

        public int Add(TBarButton button) { return List.Add(button); }

        public void Insert(int index, TBarButton button) { List.Insert(index, button); }

        public void Remove(TBarButton button) { List.Remove(button); }
    }

    /// <summary>A group of buttons of which one at a time is selected.</summary>
    [ParseChildren(true), Serializable]
    public class TBButtonGroup : TBObject, IStateManager
    {
        /// <summary>
        /// Created on first read of Buttons so the owner can be set before any button is added.
        /// </summary>
        private TBButtonCollection buttons;

        public TBButtonGroup() { }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TBButtonCollection Buttons
        {
            // Giving the new collection this group as owner makes every button added to it report
            // the group as its Parent.
            get { if (buttons == null) { buttons = new TBButtonCollection(); buttons.owner = this; } return buttons; }
        }

        /// <summary>The selected button of the group, or null.</summary>
        [Browsable(false)]
        public TBarButton SelectedButton
        {
            // Returns the first selected button in collection order, or null when none is selected
            // or the group is empty.
            get
            {
                foreach (TBarButton b in Buttons) if (b.Selected) return b;
                return null;
            }
            // Unselects every other button, then selects the given one. Null clears the selection.
            // Example: A is selected and B is assigned, so A.Selected becomes false and B.Selected
            // becomes true.
            set
            {
                foreach (TBarButton b in Buttons) if (b != value && b.Selected) b.Selected = false;
                if (value != null && !value.Selected) value.Selected = true;
            }
        }

        /// <summary>
        /// Null gives an empty string. Otherwise "igtb_ButtonGroup " is put before the name unless
        /// dontMergeDefaultClsName is set. For example, "red" becomes "igtb_ButtonGroup red".
        /// </summary>
        internal string MergeWithDefaultClsName(string className)
        {
            if (className == null) return string.Empty;
            return dontMergeDefaultClsName ? className : "igtb_ButtonGroup " + className;
        }

        /// <summary>
        /// A group has no style of its own. It takes the toolbar's default, hover and selected
        /// class names, or an empty string when it is not on a toolbar.
        /// </summary>
        protected internal override string GetDefStyleClsName()
        {
            UltraWebToolbar tb = ToolBar;
            return tb != null ? tb.GetDefStyleClsName() : string.Empty;
        }

        protected internal override string GetHovStyleClsName()
        {
            UltraWebToolbar tb = ToolBar;
            return tb != null ? tb.GetHovStyleClsName() : string.Empty;
        }

        protected internal override string GetSelStyleClsName()
        {
            UltraWebToolbar tb = ToolBar;
            return tb != null ? tb.GetSelStyleClsName() : string.Empty;
        }

        /// <summary>
        /// A group adds no CSS rules of its own to the toolbar's style block.
        /// </summary>
        protected internal override string WriteDefaultStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }
        protected internal override string WriteSelectedStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }
        protected internal override string WriteHoverStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }

        /// <summary>
        /// OnInit passes lifetime stages only to top-level items, so the group forwards each stage
        /// to its buttons.
        /// </summary>
        protected internal override void InitializeLifetime(int stage)
        {
            base.InitializeLifetime(stage);
            foreach (TBarButton b in Buttons) b.InitializeLifetime(stage);
        }

        bool IStateManager.IsTrackingViewState { get { return IsTrackingViewState; } }
        /// <summary>
        /// Turns on tracking for the group and each of its buttons, so button changes made after
        /// init are recorded. The toolbar's SaveViewState saves the buttons' state next to the
        /// group's.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            TrackViewState();
            foreach (TBarButton b in Buttons) ((IStateManager)b).TrackViewState();
        }
        /// <summary>
        /// Saves only the group's own state. Button states are kept in separate slots by the
        /// toolbar.
        /// </summary>
        object IStateManager.SaveViewState() { return SaveViewState(); }
        void IStateManager.LoadViewState(object state) { LoadViewState(state); }

        public override string ToString() { return "ButtonGroup"; }
    }

    /// <summary>A text label item.</summary>
    [Serializable]
    public class TBLabel : TBObject, IStateManager
    {
        /// <summary>
        /// Stays null until DefaultStyle is read. HasDefaultStyle treats null as no style.
        /// </summary>
        private Style style;

        public TBLabel() { }

        [DefaultValue(""), Localizable(true)]
        public string Text
        {
            // Gives an empty string when the text was never set or the stored value is not a
            // string.
            get { return ViewState["Text"] as string ?? string.Empty; }
            set { ViewState["Text"] = value; }
        }

        /// <summary>
        /// Reading DefaultStyle creates an empty style. That alone does not make HasDefaultStyle
        /// true.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style DefaultStyle { get { return style ?? (style = new Style()); } }

        /// <summary>
        /// True only when the style exists and has either set properties or a CssClass.
        /// </summary>
        protected internal override bool HasDefaultStyle { get { return style != null && (!style.IsEmpty() || style.CssClass.Length > 0); } }

        /// <summary>
        /// A CssClass on the label's style wins. If the style only has properties, a generated name
        /// ClientID + index + "def" is used; a label at index 2 on toolbar "tb1" gets "tb12def". A
        /// label with no style of its own uses the toolbar's default class.
        /// </summary>
        protected internal override string GetDefStyleClsName()
        {
            UltraWebToolbar tb = ToolBar;
            if (HasDefaultStyle)
                return style.CssClass.Length > 0 ? style.CssClass : (tb != null ? tb.ClientID + tb.Items.Index(this) + "def" : string.Empty);
            return tb != null ? tb.GetDefStyleClsName() : string.Empty;
        }

        /// <summary>
        /// Produces style text only when the label has its own properties and no CssClass. When a
        /// CssClass is given, the page's class is used unchanged and nothing is generated.
        /// </summary>
        protected internal override string WriteDefaultStyle(ToolBarRendererBase renderer, string newline)
        {
            if (!HasDefaultStyle || style.CssClass.Length > 0) return string.Empty;
            return renderer.writeStyles(style, newline, string.Empty);
        }
        /// <summary>
        /// Labels have no selected or hover look, so they contribute nothing here.
        /// </summary>
        protected internal override string WriteSelectedStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }
        protected internal override string WriteHoverStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }

        bool IStateManager.IsTrackingViewState { get { return IsTrackingViewState; } }
        void IStateManager.TrackViewState() { TrackViewState(); }
        object IStateManager.SaveViewState() { return SaveViewState(); }
        void IStateManager.LoadViewState(object state) { LoadViewState(state); }

        public override string ToString() { return "Label (\"" + Text + "\")"; }
    }

    /// <summary>A separator between items.</summary>
    [Serializable]
    public class TBSeparator : TBObject
    {
        /// <summary>
        /// A separator keeps no state and no styles. RenderContents draws it as a "|" in its own
        /// cell.
        /// </summary>
        public TBSeparator() { }

        protected internal override string WriteDefaultStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }
        protected internal override string WriteSelectedStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }
        protected internal override string WriteHoverStyle(ToolBarRendererBase renderer, string newline) { return string.Empty; }

        public override string ToString() { return "Separator"; }
    }

    /// <summary>Render settings of the toolbar.</summary>
    public class RenderProps
    {
        /// <summary>
        /// Empty by default. RenderButton puts the resolved directory in front of relative image
        /// names.
        /// </summary>
        public string ImageDirectory = string.Empty;
    }

    /// <summary>A toolbar of buttons, button groups, labels, text boxes and separators.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("UltraWebToolbar")]
    [ParseChildren(true), PersistChildren(false)]
    [ToolboxData("<{0}:UltraWebToolbar runat=server></{0}:UltraWebToolbar>")]
    public class UltraWebToolbar : WebControl, IPostBackEventHandler, IPostBackDataHandler, IButtonFactory, IUltraLicensedComponent
    {
        /// <summary>
        /// Stays null when license validation throws a NullReferenceException.
        /// </summary>
        private UltraLicense license;
        private ToolbarItemCollection items;
        private Style defaultStyle, hoverStyle, selectedStyle;
        internal RenderProps rp = new RenderProps();
        internal PostChange postChangeValidate = PostChange.Off;
        internal PostChange postChangeState = PostChange.Off;
        /// <summary>
        /// Set at the end of OnInit. Before that, HasNotInitialized is true.
        /// </summary>
        private bool initialized;

        public UltraWebToolbar() : base(HtmlTextWriterTag.Div)
        {
            // A NullReferenceException from the license check is swallowed and leaves license
            // null. Any other exception from the check still propagates out of the constructor.
            try { license = LicenseManager.Validate(typeof(UltraWebToolbar), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>Fired for a click on a button outside a group; the sender is the button.</summary>
        public event ButtonClickedEventHandler ButtonClicked;

        /// <summary>Fired for a click on a button of a group; the clicked button is the group's selected button.</summary>
        public event GroupButtonClickedEventHandler GroupButtonClicked;

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolbarItemCollection Items
        {
            // Making the toolbar the collection's owner gives every top-level item the toolbar as
            // its parent.
            get { if (items == null) { items = new ToolbarItemCollection(); items.owner = this; } return items; }
        }

        [DefaultValue("")]
        public string ImageDirectory
        {
            get { return rp.ImageDirectory; }
            // Null is stored as an empty string, so image path concatenation never sees null.
            set { rp.ImageDirectory = value ?? string.Empty; }
        }

        /// <summary>
        /// The three toolbar styles are created on first read. Until then their fields stay null,
        /// and StyleClass and AppendRule treat null as no style.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style DefaultStyle { get { return defaultStyle ?? (defaultStyle = new Style()); } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style HoverStyle { get { return hoverStyle ?? (hoverStyle = new Style()); } }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style SelectedStyle { get { return selectedStyle ?? (selectedStyle = new Style()); } }

        /// <summary>
        /// Builds a fresh style on every read. Hover values are copied first, then MergeWith fills
        /// only the properties hover leaves unset from DefaultStyle. Example: hover BackColor Red,
        /// default BackColor White and ForeColor Black give Red back and Black fore. The stored
        /// styles are never altered.
        /// </summary>
        internal Style HoverStyleMerged
        {
            get
            {
                Style s = new Style();
                s.CopyFrom(HoverStyle);
                s.MergeWith(DefaultStyle, true);
                return s;
            }
        }

        /// <summary>
        /// Same merge for the selected look, with selected values taking precedence. RenderContents
        /// writes it under the selected class name.
        /// </summary>
        internal Style SelectedStyleMerged
        {
            get
            {
                Style s = new Style();
                s.CopyFrom(SelectedStyle);
                s.MergeWith(DefaultStyle, true);
                return s;
            }
        }

        /// <summary>True until the toolbar has been initialized in the page.</summary>
        internal bool HasNotInitialized { get { return !initialized; } }

        /// <summary>
        /// Each name is the style's CssClass when one is set, otherwise ClientID plus a suffix.
        /// Example: toolbar "Toolbar1" with a default BackColor gives "Toolbar1def". A style that
        /// was never read or is empty gives an empty string.
        /// </summary>
        internal string GetDefStyleClsName() { return StyleClass(defaultStyle, "def"); }
        internal string GetHovStyleClsName() { return StyleClass(hoverStyle, "hov"); }
        internal string GetSelStyleClsName() { return StyleClass(selectedStyle, "sel"); }

        private string StyleClass(Style style, string suffix)
        {
            // An empty string means no class and no generated rule. Both RenderButton and
            // AppendRule check for it.
            if (style == null || (style.IsEmpty() && style.CssClass.Length == 0)) return string.Empty;
            return style.CssClass.Length > 0 ? style.CssClass : ClientID + suffix;
        }

        /// <summary>Asks whether a button may change its visibility (always allowed).</summary>
        internal bool OnVisibleChanging(TBarButton button, bool visible) { return true; }

        /// <summary>
        /// Creates a standalone button. It is not added to Items, so it has no parent until someone
        /// inserts it.
        /// </summary>
        ITBarButton IButtonFactory.Create() { return new TBarButton(); }

        /// <summary>
        /// Every top-level item is given the PreInit stage and starts tracking view state before
        /// the toolbar marks itself initialized. Items added after this loop skip both steps.
        /// RegisterRequiresPostBack makes the page call LoadPostData on each postback even though
        /// no form field carries the toolbar's own UniqueID.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            foreach (TBObject item in Items)
            {
                item.InitializeLifetime((int)InitLifecycle.PreInit);
                IStateManager sm = item as IStateManager;
                if (sm != null) sm.TrackViewState();
            }
            initialized = true;
            if (Page != null) Page.RegisterRequiresPostBack(this);
        }

        /// <summary>
        /// Saves a five-slot array: base state, item keys, button keys per group, item states and
        /// button states per group. All slots are indexed like Items, and non-group positions hold
        /// null in the button slots. Example: Items [button "a", group "g" with "x","y"] gives keys
        /// ["a","g"] and buttonKeys [null, ["x","y"]].
        /// </summary>
        protected override object SaveViewState()
        {
            int n = Items.Count;
            string[] keys = new string[n];
            string[][] buttonKeys = new string[n][];
            object[] states = new object[n];
            object[][] buttonStates = new object[n][];
            for (int i = 0; i < n; i++)
            {
                TBObject item = Items[i];
                keys[i] = item.Key;
                IStateManager sm = item as IStateManager;
                // An item that does not implement IStateManager leaves a null state, which
                // LoadViewState skips.
                if (sm != null) states[i] = sm.SaveViewState();
                TBButtonGroup g = item as TBButtonGroup;
                if (g != null)
                {
                    buttonKeys[i] = new string[g.Buttons.Count];
                    buttonStates[i] = new object[g.Buttons.Count];
                    for (int j = 0; j < g.Buttons.Count; j++)
                    {
                        buttonKeys[i][j] = g.Buttons[j].Key;
                        buttonStates[i][j] = ((IStateManager)g.Buttons[j]).SaveViewState();
                    }
                }
            }
            return new object[] { base.SaveViewState(), keys, buttonKeys, states, buttonStates };
        }

        /// <summary>
        /// State that is not a five-slot array goes straight to the base class. Otherwise items are
        /// first matched to the saved keys, then states are applied by position, stopping at the
        /// shorter of the current items and the saved keys.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            object[] s = savedState as object[];
            if (s == null || s.Length != 5) { base.LoadViewState(savedState); return; }
            base.LoadViewState(s[0]);
            string[] keys = (string[])s[1];
            string[][] buttonKeys = (string[][])s[2];
            object[] states = (object[])s[3];
            object[][] buttonStates = (object[][])s[4];
            // Must run before states are applied. Dropping items removed before the save makes
            // positions line up with the saved arrays again.
            Reconcile(Items, keys);
            for (int i = 0; i < Items.Count && i < keys.Length; i++)
            {
                TBObject item = Items[i];
                IStateManager sm = item as IStateManager;
                // A null saved state is skipped, so an item whose save produced nothing keeps its
                // declared values.
                if (sm != null && states[i] != null) sm.LoadViewState(states[i]);
                TBButtonGroup g = item as TBButtonGroup;
                if (g != null && buttonKeys[i] != null)
                {
                    // Buttons of a group are matched the same way before their states are applied
                    // by position.
                    Reconcile(g.Buttons, buttonKeys[i]);
                    for (int j = 0; j < g.Buttons.Count && j < buttonKeys[i].Length; j++)
                        if (buttonStates[i][j] != null) ((IStateManager)g.Buttons[j]).LoadViewState(buttonStates[i][j]);
                }
            }
        }

        /// <summary>Removes the items that were removed (by key) before the state was saved.</summary>
        private static void Reconcile(TBCollectionBase list, string[] savedKeys)
        {
            // Returns at once unless there are more items than saved keys. It then walks from the
            // end, removing items whose non-null key is not among the saved keys, and stops once
            // the counts match. Example: saved ["a","c"] with current [a,b,c] removes b. Items
            // with a null key are never removed. Walking backward keeps the indexes of unvisited
            // items valid.
            if (list.Count <= savedKeys.Length) return;
            List<string> keep = new List<string>(savedKeys);
            for (int i = list.Count - 1; i >= 0 && list.Count > savedKeys.Length; i--)
            {
                TBObject item = (TBObject)((IList)list)[i];
                if (item.Key != null && !keep.Contains(item.Key)) list.RemoveAt(i);
            }
        }

        /// <summary>Finds the item named by a post-back argument ("i" or "i_j").</summary>
        private TBObject FindItem(string id)
        {
            // "3" gives Items[3], and "1_0" gives the first button of the group at index 1. A null
            // argument becomes an empty string, which fails to parse and gives null. Parts after
            // the second are ignored.
            string[] parts = (id ?? string.Empty).Split('_');
            int i, j;
            if (parts.Length == 0 || !int.TryParse(parts[0], out i) || i < 0 || i >= Items.Count) return null;
            if (parts.Length == 1) return Items[i];
            TBButtonGroup g = Items[i] as TBButtonGroup;
            // A second part is accepted only when the top-level item is a group and the button
            // index is in range.
            if (g == null || !int.TryParse(parts[1], out j) || j < 0 || j >= g.Buttons.Count) return null;
            return g.Buttons[j];
        }

        /// <summary>
        /// Does nothing when the argument does not resolve to a button or when the button or the
        /// toolbar is disabled. A grouped button is selected and the group event fires with the
        /// toolbar as sender. A free toggle button flips Selected before ButtonClicked, so handlers
        /// see the new state.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            TBarButton button = FindItem(eventArgument) as TBarButton;
            if (button == null || !button.Enabled || !Enabled) return;
            TBButtonGroup group = button.Parent as TBButtonGroup;
            if (group != null)
            {
                button.Selected = true;
                if (GroupButtonClicked != null) GroupButtonClicked(this, new GroupButtonEvent(group));
            }
            else
            {
                if (button.ToggleButton) button.Selected = !button.Selected;
                if (ButtonClicked != null) ButtonClicked(button, new ButtonEvent(button));
            }
        }

        /// <summary>
        /// Reads only top-level text boxes, under the same UniqueID + "$Item_" + index name that
        /// RenderContents writes. A field missing from the post leaves Text unchanged. Returning
        /// false means RaisePostDataChangedEvent is never called.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                TBTextBox tb = Items[i] as TBTextBox;
                if (tb == null) continue;
                string value = postCollection[UniqueID + "$Item_" + i];
                if (value != null) tb.Text = value;
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        protected override void Render(HtmlTextWriter writer)
        {
            // Throws when the toolbar is not inside a server form, because button postbacks need
            // that form.
            if (Page != null) Page.VerifyRenderingInServerForm(this);
            base.Render(writer);
        }

        /// <summary>
        /// First writes a style block with the toolbar's default rule, its merged selected rule and
        /// each item's own rules. The block is left out when all of these are empty. Then it writes
        /// a single-row table: one cell per button, including each button of a group, and one cell
        /// for every other item.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            ToolBarRendererBase renderer = new ToolBarRendererBase();
            StringBuilder css = new StringBuilder();
            // The raw field is passed, so a default style that was never read yields no rule.
            AppendRule(css, GetDefStyleClsName(), defaultStyle, renderer);
            AppendRule(css, GetSelStyleClsName(), SelectedStyleMerged, renderer);
            foreach (TBObject item in Items) css.Append(item.WriteStyles(renderer, "\n"));
            if (css.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
                writer.RenderBeginTag(HtmlTextWriterTag.Style);
                writer.Write(css.ToString());
                writer.RenderEndTag();
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "2");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            for (int i = 0; i < Items.Count; i++)
            {
                TBObject item = Items[i];
                TBButtonGroup g = item as TBButtonGroup;
                if (g != null)
                {
                    // A grouped button's postback id is "groupIndex_buttonIndex", which FindItem
                    // splits back into the two positions.
                    for (int j = 0; j < g.Buttons.Count; j++) RenderButton(writer, g.Buttons[j], i + "_" + j);
                    continue;
                }
                TBarButton b = item as TBarButton;
                if (b != null) { RenderButton(writer, b, i.ToString()); continue; }
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                if (item is TBLabel)
                {
                    string cls = item.GetDefStyleClsName();
                    if (cls.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Class, cls);
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                    writer.WriteEncodedText(((TBLabel)item).Text);
                    writer.RenderEndTag();
                }
                else if (item is TBTextBox)
                {
                    TBTextBox tb = (TBTextBox)item;
                    string cls = tb.GetDefStyleClsName();
                    if (cls.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Class, cls);
                    // This name is what LoadPostData looks up in the post.
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$Item_" + i);
                    // MaxLength of zero or less writes no limit.
                    if (tb.MaxLength > 0) writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, tb.MaxLength.ToString());
                    if (!string.IsNullOrEmpty(tb.ToolTip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, tb.ToolTip);
                    if (tb.TextMode == TextBoxMode.MultiLine)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
                        writer.WriteEncodedText(tb.Text);
                    }
                    else
                    {
                        // AddAttribute HTML-encodes the value, so quotes or angle brackets in the
                        // text cannot break the tag.
                        writer.AddAttribute(HtmlTextWriterAttribute.Type, tb.TextMode == TextBoxMode.Password ? "password" : "text");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, tb.Text);
                        writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    }
                    writer.RenderEndTag();
                }
                else if (item is TBSeparator)
                    writer.Write("|");
                // Closes the cell opened for a label, text box or separator.
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Skipped when the style is null, the class name is empty, or the style names its own
        /// CssClass, since that class comes from the page. Otherwise it appends ".cls", a newline,
        /// "{", a newline, the body and "}". Example: class "Toolbar1def" gives ".Toolbar1def\n{\n"
        /// + body + "}\n". An empty body adds nothing.
        /// </summary>
        private static void AppendRule(StringBuilder css, string cls, Style style, ToolBarRendererBase renderer)
        {
            if (style == null || cls.Length == 0 || style.CssClass.Length > 0) return;
            string body = renderer.writeStyles(style, "\n", string.Empty);
            if (body.Length > 0) css.Append('.').Append(cls).Append("\n{\n").Append(body).Append("}\n");
        }

        private void RenderButton(HtmlTextWriter writer, TBarButton b, string id)
        {
            // A hidden button writes no cell. Ids come from positions, so the other buttons keep
            // their ids.
            if (!b.Visible) return;
            // A button counts as enabled only when both it and the toolbar are enabled. The same
            // pair is checked again on postback.
            bool enabled = b.Enabled && Enabled;
            // The class depends on the selected state. It is trimmed because names such as
            // "igtb_ButtonGroup " can carry spaces.
            string cls = b.Selected ? b.GetSelStyleClsName() : b.GetDefStyleClsName();
            if (cls.Trim().Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Class, cls.Trim());
            if (!string.IsNullOrEmpty(b.ToolTip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, b.ToolTip);
            writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
            if (enabled) writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "pointer");
            // With a TargetURL and no AutoPostBack, the click navigates on the client, or opens a
            // window named by TargetFrame, and no server event fires. Otherwise it posts back with
            // the button's id. Values are JavaScript-string-encoded to stay inside the single
            // quotes.
            if (enabled && Page != null)
            {
                string click;
                if (!string.IsNullOrEmpty(b.TargetURL) && !b.AutoPostBack)
                    click = string.IsNullOrEmpty(b.TargetFrame)
                        ? "window.location.href='" + HttpUtility.JavaScriptStringEncode(ResolveUrl(b.TargetURL)) + "';"
                        : "window.open('" + HttpUtility.JavaScriptStringEncode(ResolveUrl(b.TargetURL)) + "','" + HttpUtility.JavaScriptStringEncode(b.TargetFrame) + "');";
                else
                    click = Page.ClientScript.GetPostBackEventReference(this, id) + ";";
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, click);
            }
            // Written only when positive, so zero leaves the browser's default tab order.
            if (b.TabIndex0 > 0) writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, b.TabIndex0.ToString());
            if (b.AccessKey.Length > 0) writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, b.AccessKey);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            // Uses the disabled image when the button is disabled and has one; otherwise the
            // selected image when selected and available; otherwise the default image.
            string image = !enabled && b.HasDisabledImage ? b.GetDisabledImage() : (b.Selected && b.HasSelectedImage ? b.GetSelectedImage() : b.GetDefaultImage());
            if (!string.IsNullOrEmpty(image))
            {
                // Names that do not start with '/' or '~' and contain no "://" get the resolved
                // ImageDirectory put in front. Other names go through ResolveUrl, which maps "~/"
                // to the application path.
                if (image[0] != '/' && image[0] != '~' && !image.Contains("://"))
                    image = Infragistics.WebUI.Shared.Util.ClientScript.ResolveImageDirectory(ImageDirectory, this) + image;
                else
                    image = ResolveUrl(image);
                writer.AddAttribute(HtmlTextWriterAttribute.Src, image);
                // The button text doubles as the image's alternate text.
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, b.Text);
                // The alignment value's name is lowercased, so Middle becomes "middle".
                writer.AddAttribute(HtmlTextWriterAttribute.Align, b.ImageAlign.ToString().ToLowerInvariant());
                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, "0");
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            // The text follows the image in the same cell and is HTML-encoded.
            writer.WriteEncodedText(b.Text);
            writer.RenderEndTag();
        }
    }
}
