// The WebHtmlEditor control, its toolbar, the dialog style and the built-in dialogs, written from
// their callers (BaseChildControl, HtmlBoxDialog and the property builder). The editor's client
// script is not part of this build: the editor renders its toolbar and a text area holding the
// HTML text, which is read back from the form post.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebHtmlEditor
{
    /// <summary>Style of a dialog: the control style plus its title bar colors and font.</summary>
    public class DialogStyle : BaseStyle
    {
        /// <summary>
        /// Stores its extra values in the bag it is given, alongside the base style's settings.
        /// </summary>
        public DialogStyle(StateBag bag) : base(bag) { }

        public Color TitlebarForeColor
        {
            // Unset title bar values read as Color.Empty, an empty string, or FontUnit.Empty.
            get { object o = ViewState["TitlebarForeColor"]; return o == null ? Color.Empty : (Color)o; }
            set { ViewState["TitlebarForeColor"] = value; }
        }

        public Color TitlebarBackColor
        {
            get { object o = ViewState["TitlebarBackColor"]; return o == null ? Color.Empty : (Color)o; }
            set { ViewState["TitlebarBackColor"] = value; }
        }

        public string TitlebarFontName
        {
            get { return ViewState["TitlebarFontName"] as string ?? string.Empty; }
            set { ViewState["TitlebarFontName"] = value; }
        }

        public FontUnit TitlebarFontSize
        {
            get { object o = ViewState["TitlebarFontSize"]; return o == null ? FontUnit.Empty : (FontUnit)o; }
            set { ViewState["TitlebarFontSize"] = value; }
        }
    }

    /// <summary>The items of the editor's toolbar.</summary>
    public class ToolbarItemCollection : CollectionBase
    {
        private Toolbar owner;

        internal ToolbarItemCollection(Toolbar owner) { this.owner = owner; }

        public BaseToolbarItem this[int index] { get { return (BaseToolbarItem)List[index]; } }

        public int Add(BaseToolbarItem item) { return List.Add(item); }

        public void Remove(BaseToolbarItem item) { List.Remove(item); }

        /// <summary>
        /// Each added item also becomes a child control of the toolbar, so it renders with it. The
        /// Contains check keeps an item from being added twice.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            if (!owner.Controls.Contains((Control)value)) owner.Controls.Add((Control)value);
        }

        protected override void OnRemoveComplete(int index, object value) { owner.Controls.Remove((Control)value); }

        /// <summary>
        /// Clearing removes all of the toolbar's child controls, not only the ones that came from
        /// this list.
        /// </summary>
        protected override void OnClearComplete() { owner.Controls.Clear(); }
    }

    /// <summary>The editor's toolbar: a row of items.</summary>
    [ToolboxItem(false), ParseChildren(true, "Items"), PersistChildren(false)]
    public class Toolbar : WebControl, INamingContainer
    {
        private ToolbarItemCollection items;

        public Toolbar() : base(HtmlTextWriterTag.Div) { }

        /// <summary>
        /// The list is created on first access and bound to this toolbar.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerDefaultProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolbarItemCollection Items { get { return items ?? (items = new ToolbarItemCollection(this)); } }
    }

    /// <summary>A rich text (HTML) editor. Without its client script it edits the HTML text in a text area.</summary>
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebHtmlEditor")]
    [ParseChildren(true), PersistChildren(false)]
    [ValidationProperty("Text")]
    [ToolboxData("<{0}:WebHtmlEditor runat=server></{0}:WebHtmlEditor>")]
    public class WebHtmlEditor : WebControl, INamingContainer, IPostBackDataHandler, IUltraLicensedComponent
    {
        private UltraLicense license;
        private Toolbar toolbar;
        private LocalizationResolver resolver;

        public WebHtmlEditor() : base(HtmlTextWriterTag.Div)
        {
            try { license = LicenseManager.Validate(typeof(WebHtmlEditor), this) as UltraLicense; }
            catch (NullReferenceException) { }
        }

        UltraLicense IUltraLicensedComponent.License { get { return license; } }

        /// <summary>Raised on post back when the posted text differs from the previous text.</summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Created on first use with the fixed ID "tb", so its children's UniqueIDs stay the same
        /// across requests under the editor's naming container.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Toolbar Toolbar
        {
            get
            {
                if (toolbar == null)
                {
                    toolbar = new Toolbar();
                    toolbar.ID = "tb";
                }
                return toolbar;
            }
        }

        /// <summary>The HTML text of the editor.</summary>
        [DefaultValue(""), Bindable(true)]
        public string Text
        {
            get { return ViewState["Text"] as string ?? string.Empty; }
            set { ViewState["Text"] = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { object o = ViewState["ReadOnly"]; return o != null && (bool)o; }
            set { ViewState["ReadOnly"] = value; }
        }

        [DefaultValue("")]
        public string ImageDirectory
        {
            get { return ViewState["ImageDirectory"] as string ?? string.Empty; }
            set { ViewState["ImageDirectory"] = value; }
        }

        [DefaultValue("")]
        public string LocalizationFile
        {
            get { return ViewState["LocalizationFile"] as string ?? string.Empty; }
            // Dropping the cached resolver makes the next Resolver access build a new one from the
            // new settings.
            set { ViewState["LocalizationFile"] = value; resolver = null; }
        }

        [DefaultValue(LocalizationType.English)]
        public LocalizationType LocalizationType
        {
            get { object o = ViewState["LocalizationType"]; return o == null ? LocalizationType.English : (LocalizationType)o; }
            set { ViewState["LocalizationType"] = value; resolver = null; }
        }

        /// <summary>The texts of the editor (from LocalizationFile when given).</summary>
        [Browsable(false)]
        public LocalizationResolver Resolver
        {
            // Kept in a field, not in view state, so it is rebuilt on each request the first time
            // it is used.
            get { return resolver ?? (resolver = new LocalizationResolver(LocalizationFile)); }
        }

        /// <summary>Copies the style settings of one control onto another.</summary>
        public static void CopyStyle(WebControl dest, WebControl src)
        {
            // Does nothing when the source never created its style, so it avoids creating an empty
            // style on src.
            if (dest == null || src == null || !src.ControlStyleCreated) return;
            dest.ControlStyle.CopyFrom(src.ControlStyle);
        }

        /// <summary>True while a designer hosts the control.</summary>
        [Browsable(false)]
        public bool IsDesignMode { get { return DesignMode || (Site != null && Site.DesignMode); } }

        protected override void CreateChildControls()
        {
            // Clearing first keeps repeated calls from adding the toolbar twice.
            Controls.Clear();
            Controls.Add(Toolbar);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Registration makes the page call LoadPostData on post back. Read-only or disabled
            // editors are not registered.
            if (Page != null && !ReadOnly && Enabled) Page.RegisterRequiresPostBack(this);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // Reads the textarea's own key (the name written in RenderContents), not postDataKey.
            // It returns false when the key is missing, the editor is read-only, or the text is
            // unchanged.
            string posted = postCollection[UniqueID + "$text"];
            if (posted == null || ReadOnly || posted == Text) return false;
            Text = posted;
            return true;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            if (TextChanged != null) TextChanged(this, EventArgs.Empty);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Makes sure the toolbar is a child before rendering. The toolbar is drawn only when
            // it is visible and has items.
            EnsureChildControls();
            if (toolbar != null && toolbar.Visible && toolbar.Items.Count > 0) toolbar.RenderControl(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$text");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_text");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            // The textarea is 200px tall when the control has no Height; otherwise it fills the
            // control's div.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Height.IsEmpty ? "200px" : "100%");
            if (ReadOnly) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            if (!Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
            // Encoding makes HTML in Text show as text inside the textarea and keeps it from
            // ending the element early.
            writer.WriteEncodedText(Text);
            writer.RenderEndTag();
        }
    }

    /// <summary>Base of the built-in dialogs: a caption and the dialog's fields, filled in by the client script.</summary>
    public abstract class InternalDialogBase : BaseChildControl
    {
        protected InternalDialogBase(WebHtmlEditor owner) : base(owner) { }

        /// <summary>Localized texts of the dialog's fields, in render order.</summary>
        protected abstract string[] FieldKeys { get; }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        /// <summary>
        /// Writes one div per key in FieldKeys order, holding the text the Resolver gives for that
        /// key.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (string key in FieldKeys)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(Resolver[key]);
                writer.RenderEndTag();
            }
        }
    }

    public class TextDialog : InternalDialogBase
    {
        public TextDialog(WebHtmlEditor owner) : base(owner) { }
        /// <summary>
        /// No field keys, so the dialog renders an empty div.
        /// </summary>
        protected override string[] FieldKeys { get { return new string[0]; } }
    }

    public class FindReplaceDialog : InternalDialogBase
    {
        public FindReplaceDialog(WebHtmlEditor owner) : base(owner) { }
        /// <summary>
        /// The order of the keys is the order in which the field labels render.
        /// </summary>
        protected override string[] FieldKeys { get { return new[] { "DialogFind", "DialogReplaceWith", "DialogMatchCase", "DialogMatchWord" }; } }
    }

    public class InsertRuleDialog : InternalDialogBase
    {
        public InsertRuleDialog(WebHtmlEditor owner) : base(owner) { }
        protected override string[] FieldKeys { get { return new[] { "DialogWidth", "DialogSize", "DialogAlign", "DialogColor" }; } }
    }

    public class InsertBookmarkDialog : InternalDialogBase
    {
        public InsertBookmarkDialog(WebHtmlEditor owner) : base(owner) { }
        protected override string[] FieldKeys { get { return new[] { "DialogBookmarkName" }; } }
    }

    public class InsertTableDialog : InternalDialogBase
    {
        public InsertTableDialog(WebHtmlEditor owner) : base(owner) { }
        protected override string[] FieldKeys { get { return new[] { "DialogRows", "DialogCols", "DialogAlign", "DialogCellpadding", "DialogCellspacing", "DialogBorderSize", "DialogWidth" }; } }
    }

    public class CellPropertiesDialog : InternalDialogBase
    {
        public CellPropertiesDialog(WebHtmlEditor owner) : base(owner) { }
        protected override string[] FieldKeys { get { return new[] { "DialogHorizontalAlignment", "DialogVerticalAlignment", "DialogWidth", "DialogHeight", "DialogNoWrap" }; } }
    }

    public class SpecialCharacterPicker : InternalDialogBase
    {
        public SpecialCharacterPicker(WebHtmlEditor owner) : base(owner) { }
        /// <summary>
        /// No field keys, so it renders an empty div like TextDialog.
        /// </summary>
        protected override string[] FieldKeys { get { return new string[0]; } }
    }
}
