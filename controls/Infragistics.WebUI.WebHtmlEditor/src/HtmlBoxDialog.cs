/*
 * Defines a hidden, absolutely positioned div control that hosts one built-in editor dialog, plus
 * a small wrapper that keeps two expand-effect modes in a caller-supplied StateBag. HtmlBoxDialog
 * picks its inner dialog class from InternalDialogType, creates it on first access, and passes it
 * its resolved DOM id and owner editor. Caption, DOM id, titlebar image and localized strings each
 * use an explicitly set value first, then a per-type default. Rendering reads
 * InternalDialog.DialogID for the div's id and then renders the inner dialog as the div's content.
 * Titlebar colours and fonts live in a DialogStyle bound to the same ViewState.
 */
namespace Infragistics.WebUI.WebHtmlEditor {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Infragistics.Shared;
    using Infragistics.WebUI.Shared;
    using Style = System.Web.UI.WebControls.Style;
    
    
    /// <summary>
    /// Exposes two effect modes stored in a StateBag it does not own; the internal constructor
    /// supplies the bag, so every value read or written here lives in the owner's view state under
    /// the keys "Opacity" and "Slide".
    /// </summary>
    public class ExpandEffects
    {
        
        /// <summary>
        /// May be null; in that case both getters return None, setters discard the value and Reset
        /// does nothing.
        /// </summary>
        private System.Web.UI.StateBag viewState;

        internal ExpandEffects(System.Web.UI.StateBag viewState)
        {
            this.viewState = viewState;
        }
        
        /// <summary>
        /// <p class="body">Specifies the Opacity expanding effect mode. The valid values are described below:</p>
        /// <ul>
        /// <li>None – No expanding effect.</li>
        /// <li>Forward – The dialog expands from left to right.</li>
        /// <li>Reverse – The effect is the same as Forward.</li>
        /// </ul>
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue(ExpandEffectsMode.None)]
        [LocalizedDescription("LD_ExpandEffects_P_Opacity")]
        public ExpandEffectsMode Opacity
        {
            get
            {
                // A missing key or a stored value of another type both give None, so an unset or
                // foreign entry reads as the default.
                object v = (viewState == null) ? null : viewState["Opacity"];
                return (v is ExpandEffectsMode) ? (ExpandEffectsMode)v : ExpandEffectsMode.None;
            }
            set
            {
                // Without a bag the assignment is dropped, so a following get still returns None
                // rather than the value just set.
                if (viewState != null) viewState["Opacity"] = value;
            }
        }
        
        /// <summary>
        /// <p class="body">Specifies the Slide expanding effect mode. The valid values are described below:</p>
        /// <ul>
        /// <li>None – No expanding effect.</li>
        /// <li>Forward – The dialog expands from top to bottom.</li>
        /// <li>Reverse – The dialog expands from bottom to top.</li>
        /// </ul>
        /// </summary>
        [System.ComponentModel.DefaultValue(ExpandEffectsMode.None)]
        [LocalizedDescription("LD_ExpandEffects_P_Slide")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public ExpandEffectsMode Slide
        {
            get
            {
                object v = (viewState == null) ? null : viewState["Slide"];
                return (v is ExpandEffectsMode) ? (ExpandEffectsMode)v : ExpandEffectsMode.None;
            }
            set
            {
                if (viewState != null) viewState["Slide"] = value;
            }
        }
        
        /// <summary>
        /// True only when both modes are None; for example Slide=Reverse with Opacity=None gives
        /// false.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                return (Slide == ExpandEffectsMode.None && Opacity == ExpandEffectsMode.None);
            }
        }
        
        /// <summary>
        /// Removes the keys instead of storing None, so the getters fall back to their default and
        /// no entry for these keys is left in view state.
        /// </summary>
        internal void Reset()
        {
            if (viewState != null)
            {
                viewState.Remove("Opacity");
                viewState.Remove("Slide");
            }
        }
        
        /// <summary>
        /// Lists only the modes that are not None, Slide first. Slide=Forward with Opacity=Reverse
        /// gives "Slide:Forward, Opacity:Reverse"; only Opacity=Forward gives "Opacity:Forward";
        /// both None gives "None".
        /// </summary>
        public override string ToString()
        {
            string res = "";
            if (Slide != ExpandEffectsMode.None)
            {
                res = "Slide:" + Slide.ToString();
            }
            if (Opacity != ExpandEffectsMode.None)
            {
                // The separator is added only when Slide already wrote text, so a lone Opacity
                // entry gets no leading comma.
                if (res.Length > 0) res += ", ";
                res += "Opacity:" + Opacity.ToString();
            }
            return (res.Length == 0) ? "None" : res;
        }
    }

    /// <summary>
    /// A child control of the editor that renders one dialog; the kind of dialog, and with it the
    /// defaults for caption, id, icon and strings, follows from InternalDialogType.
    /// </summary>
    [ToolboxItem(false)]
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class HtmlBoxDialog : BaseChildControl
    {
        /// <summary>
        /// Selects the inner dialog class in InternalDialog and the per-type defaults in
        /// GetCaptionStr, DialogID, GetTitlebarImageNameStr and GetDefaultStrings.
        /// </summary>
        private InternalDialogType _DialogType;
        /// <summary>
        /// Created on first access of InternalDialog and kept in this field afterwards.
        /// </summary>
        private BaseChildControl _InternalDialog;
        /// <summary>
        /// An empty or null caption makes GetCaptionStr use the per-type text from Resolver.
        /// </summary>
        private string _Caption = string.Empty;

        /// <summary>
        /// Overrides set by the page; may be null until the Strings getter is read.
        /// </summary>
        private StringValueCollection _Strings;
        /// <summary>
        /// Per-type defaults built on the first GetStr call and reused for all later lookups.
        /// </summary>
        private StringValueCollection _defStrings;

        public HtmlBoxDialog() : base() {}

        internal HtmlBoxDialog(WebHtmlEditor owner) : base(owner) {}

        #region "Properties"

        /// <summary>
        /// Reports only two values: InternalWindow stays as is and anything else, including a base
        /// value that was never set, reads as InternalWindowWithTitlebar. The setter stores the raw
        /// value, so a value such as Help can be stored while the getter still reports
        /// InternalWindowWithTitlebar.
        /// </summary>
        [System.ComponentModel.DefaultValue(ActionType.InternalWindowWithTitlebar)]
        public override ActionType Act
        {
            get
            {
                ActionType value = base.Act;

                if (value == ActionType.InternalWindow )
                    return ActionType.InternalWindow;
                else
                    return ActionType.InternalWindowWithTitlebar;
            }
            set
            {
                base.Act = value;
            }
        }

        [System.ComponentModel.DefaultValue(InternalDialogType.NotSet)]
        [System.ComponentModel.NotifyParentProperty(true)]
        public InternalDialogType InternalDialogType
        {
            get
            { return _DialogType; }
            // Clearing ChildControlsCreated and then calling EnsureChildControls makes the control
            // run CreateChildControls again at once under the new type.
            set
            {
                _DialogType = value;
                ChildControlsCreated = false;
                EnsureChildControls();
            }
        }

        /// <summary>
        /// <p class="body">Sets the caption of the dialog.</p>
        /// </summary>
        [LocalizedDescription("LD_HtmlBoxDialog_P_Caption")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        /// <summary>
        /// Uses the explicit Caption when it is non-empty, otherwise a Resolver text for the dialog
        /// type. Text dialogs get a caption only when their parent is a BaseChildControl with Act
        /// == Help.
        /// </summary>
        internal string GetCaptionStr()
        {
            string capt = _Caption;
            if (capt != null && capt.Length > 0) return capt;

            switch (_DialogType)
            {
                case InternalDialogType.FindReplace:
                    capt = Resolver["FindReplaceDialogCaption"];
                    break;
                case InternalDialogType.InsertRule:
                    capt = Resolver["InsertRuleDialogCaption"];
                    break;
                case InternalDialogType.InsertBookmark:
                    capt = Resolver["InsertBookmarkDialogCaption"];
                    break;
                case InternalDialogType.ModifyTable:
                    capt = Resolver["ModifyTableCaption"];
                    break;
                case InternalDialogType.InsertTable:
                    capt = Resolver["InsertTableDialogCaption"];
                    break;
                case InternalDialogType.CellProperties:
                    capt = Resolver["CellPropertiesCaption"];
                    break;
                case InternalDialogType.Text:
                    // Only a parent that is a BaseChildControl with the Help action gives a Text
                    // dialog the help caption; any other parent leaves capt unchanged.
                    BaseChildControl be = this.Parent as BaseChildControl;
                    if (be != null && be.Act == ActionType.Help)
                        capt = Resolver["HelpDialogCaption"];
                    break;
            }

            // A type without a case keeps the earlier value of capt (the empty or null _Caption),
            // and a null result becomes an empty string, so callers never get null.
            if (capt != null) return capt;
            return string.Empty;
        }

        /// <summary>
        /// <p class="body">
        /// An edictor for collection property, that allows to set and change key/value pairs. 
        /// Contains texts, help file, interface messages and other. 
        /// </p>
        /// </summary>
        [LocalizedCategory("LC_Behavior")]
        [LocalizedDescription("LD_HtmlBoxDialog_P_Strings")]
        [TypeConverter(typeof(StringValueCollectionConverter))]
        [Editor(typeof(StringsCollection), typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        public Infragistics.WebUI.WebHtmlEditor.StringValueCollection Strings
        {
            // Creates an empty collection on first read, so designers and GetStr callers always
            // get an instance. Reading alone does not make ShouldSerializeStrings true, because
            // that check also needs at least one entry.
            get
            {
                if (_Strings == null ) _Strings = new StringValueCollection();
                return _Strings;
            }
            set { _Strings = value; }
        }

        /// <summary>
        /// Follows the designer ShouldSerialize naming pattern: Strings is persisted only when the
        /// field exists and holds at least one entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStrings()
        {
            return (_Strings != null && _Strings.Count > 0);
        }

        /// <summary>
        /// Sets the field back to null; the next read of Strings creates a new empty collection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetStrings()
        {
            _Strings = null;
        }

        /// <summary>
        /// <p class="body">Gets or sets text inside dialog.</p>
        /// <p class="body">Here you can write declarative HTML to show.</p>
        /// <p class="body">Followoing special tags are supported:</p>
        /// <p class="body"><b>%dialog dialogID </b>- “dialogID “ is an ID of another HtmlBoxDialog, also contained in WIE.<br/>
        /// <b>%image imageType</b> - 'imageType' can be 1,2,4 that corresponds to inserting an image, background, sound, etc.<br/>
        /// <b>%link linkType </b> - 'linkType' can be 1 or 2 that corresponds to inserting a hyperlink or a 'mailto' link.</p>
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [LocalizedDescription("LD_HtmlBoxDialog_P_Text")]
        [System.ComponentModel.NotifyParentProperty(true)]
        public string Text
        {
            get
            {
                // A missing or non-string entry reads as an empty string, so callers can test
                // Length without a null check.
                object val = ViewState["Text"];
                return (val is string) ? (string)val : string.Empty;
            }
            set { ViewState["Text"] = value; }
        }

        /// <summary>
        /// <p class="body">Sets an external HTML file as a source for dialog contents.</p>
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedDescription("LD_HtmlBoxDialog_P_ExternalFile")]
        public string ExternalFile
        {
            get
            {
                object val = ViewState["ExternalFile"];
                return (val is string) ? (string)val : string.Empty;
            }
            set { ViewState["ExternalFile"] = value; }
        }


        /// <summary>
        /// <p class="body">Contains an ID of to the Form element within dialog. Used to call a page from another dialog.</p>
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_HtmlBoxDialog_P_DialogContentID")]
        public string DialogContentID
        {
            get
            {
                object val = ViewState["DialogContentID"];
                return (val is string) ? (string)val : string.Empty;
            }
            set { ViewState["DialogContentID"] = value; }
        }

        /// <summary>
        /// Resolves the DOM id in this order: DialogContentID, then base.DialogID, then a per-type
        /// value. For example, an InsertTable dialog with neither property set gives "iged_0_t".
        /// ModifyTable shares that id, and types without a case give an empty string.
        /// </summary>
        public override string DialogID
        {
            get
            {
                string s = DialogContentID;
                if (s.Length > 0) return s;

                s = base.DialogID;
                if (s.Length > 0) return s;

                switch (InternalDialogType)
                {
                    case InternalDialogType.InsertTable:
                    case InternalDialogType.ModifyTable:
                        return "iged_0_t";
                    case InternalDialogType.CellProperties:
                        return "iged_0_c";
                    case InternalDialogType.Text:
                        // A Text dialog whose parent is a Help BaseChildControl gets the fixed
                        // help id; any other Text dialog gets a generated id. Both results are
                        // also stored in _dialogID.
                        BaseChildControl be = this.Parent as BaseChildControl;
                        if (be != null && be.Act == ActionType.Help)
                            return _dialogID = "iged_0_hlp";
                        else
                        {
                            // A Guid in its default hyphenated form starts with 8 hex digits
                            // followed by a hyphen, so the first nine characters without the
                            // hyphen are 8 hex digits, e.g. "_customdialog1a2b3c4d".
                            s = Guid.NewGuid().ToString().Substring(0, 9).Replace("-", "");
                            return _dialogID = "_customdialog" + s;
                        }
                    default:
                        return string.Empty;
                }

            }
        }
        
        /// <summary>
        /// <p class="body">Gets or sets type of the dialog.</p>
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_HtmlBoxDialog_P_Type")]
        [System.ComponentModel.DefaultValue(DialogType.InternalWindowWithTitlebar)]
        public DialogType Type
        {
            // Converts between DialogType and ActionType by numeric value. Because it reads
            // through Act, Type also reports only InternalWindow or InternalWindowWithTitlebar.
            get { return (DialogType)Act; }
            set { Act = (ActionType)value; }
        }

        /// <summary>
        /// <p class="body">
        /// Image to be shown in titlebar icon.
        /// If is not set then show image depends on dialog type.
        /// </p>
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedDescription("LD_HtmlBoxDialog_P_TitlebarImageName")]
        public string TitlebarImageName
        {
            get
            {
                // A missing entry reads as an empty string, which makes GetTitlebarImageNameStr
                // pick the per-type icon.
                object val = ViewState["TitlebarImageName"];
                return (val == null) ? string.Empty : (string)val;
            }
            set
            { ViewState["TitlebarImageName"] = value; }
        }
        
        /// <summary>
        /// <p class="body">
        /// Image for close button.
        /// </p>
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true)]
        [System.ComponentModel.DefaultValue("")]
        [LocalizedDescription("LD_HtmlBoxDialog_P_TitlebarXImageName")]
        public string TitlebarXImageName
        {
            get
            {
                object val = ViewState["TitlebarXImageName"];
                return (val is string) ? (string)val : string.Empty;
            }
            set { ViewState["TitlebarXImageName"] = value; }
        }
        


        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_HtmlBoxDialog_P_TitlebarForeColor")]
        public System.Drawing.Color TitlebarForeColor
        {
            // Reads the style only when it already exists, so a plain read returns Color.Empty
            // without creating a DialogStyle. The setter touches ControlStyle, which creates one
            // through CreateControlStyle; that is why the cast to DialogStyle holds.
            get
            {
                if (ControlStyleCreated) return ((DialogStyle)ControlStyle).TitlebarForeColor;
                return System.Drawing.Color.Empty;
            }
            set
            {
                ((DialogStyle)ControlStyle).TitlebarForeColor = value;
            }
        }
        /// <summary>
        /// <p class="body">
        /// Background color for the titlebar.
        /// </p>
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_HtmlBoxDialog_P_TitlebarBackColor")]
        public System.Drawing.Color TitlebarBackColor
        {
            // Same pattern as TitlebarForeColor: Color.Empty until the control style has been
            // created, after which the value comes from the DialogStyle.
            get
            {
                if (ControlStyleCreated) return ((DialogStyle)ControlStyle).TitlebarBackColor;
                return System.Drawing.Color.Empty;
            }
            set
            {
                ((DialogStyle)ControlStyle).TitlebarBackColor = value;

            }
        }
        /// <summary>
        /// <p class="body">
        /// Set the font-family of the title bar.
        /// </p>
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_HtmlBoxDialog_P_TitlebarFontName")]
        public string TitlebarFontName
        {
            // Returns an empty string before the style exists, so a read never creates a style
            // object.
            get
            {
                if (ControlStyleCreated) return ((DialogStyle)ControlStyle).TitlebarFontName;
                return string.Empty;
            }
            set
            {
                ((DialogStyle)ControlStyle).TitlebarFontName = value;
            }
        }
        /// <summary>
        /// <p class="body">
        /// Set the font-size of the title bar.
        /// </p>
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(System.Web.UI.WebControls.FontUnit), "")]
        [System.ComponentModel.NotifyParentProperty(true)]
        [LocalizedDescription("LD_HtmlBoxDialog_P_TitlebarFontSize")]
        public System.Web.UI.WebControls.FontUnit TitlebarFontSize
        {
            // FontUnit.Empty stands for "not set" while no style exists; the setter creates the
            // DialogStyle on first assignment.
            get
            {
                if (ControlStyleCreated) return ((DialogStyle)ControlStyle).TitlebarFontSize;
                return FontUnit.Empty;
            }
            set
            {
                ((DialogStyle)ControlStyle).TitlebarFontSize = value;
            }
        }

        /// <summary>
        /// An explicit TitlebarImageName wins; otherwise the table dialogs share one icon, cell
        /// properties and Text dialogs have their own, and every other type gets an empty name.
        /// </summary>
        internal string GetTitlebarImageNameStr()
        {
            string s = TitlebarImageName;
            if (s.Length > 0) return s;

            switch (InternalDialogType)
            {
                case InternalDialogType.InsertTable:
                case InternalDialogType.ModifyTable:
                    return "tableproperties.gif";
                case InternalDialogType.CellProperties:
                    return "cellproperties.gif";
                case InternalDialogType.Text:
                    return "custom.gif";
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region Render Methods

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }
        /// <summary>
        /// Binding DialogStyle to this control's ViewState keeps the titlebar colours and fonts in
        /// the same state as the other properties; the Titlebar* properties depend on this concrete
        /// type.
        /// </summary>
        protected override Style CreateControlStyle()
        {
            return new DialogStyle(this.ViewState);
        }
        /// <summary>
        /// Base attributes are not added because base is not called, so the div gets only these
        /// three styles and an id. The styles make it start invisible, out of layout flow and
        /// without space. Reading InternalDialog first creates the inner dialog if needed and
        /// copies this control's DialogID into it, so the div id matches the resolved DialogID
        /// whenever that is non-empty.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("visibility", "hidden");
            writer.AddStyleAttribute("position", "absolute");
            writer.AddStyleAttribute("display", "none");

            writer.AddAttribute(HtmlTextWriterAttribute.Id, InternalDialog.DialogID);
        }
        /// <summary>
        /// Builds the child controls before rendering, then writes the inner dialog as the only
        /// content of the div opened by TagKey.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            EnsureChildControls();
            this.InternalDialog.RenderControl(writer);
        }

        #endregion

        /// <summary>
        /// Chooses the class from _DialogType on the first access only. InsertTable and ModifyTable
        /// share InsertTableDialog, and any type without its own case, such as Text or NotSet, gets
        /// TextDialog. Each access then re-applies the id and owner and adds the instance to
        /// Controls.
        /// </summary>
        internal BaseChildControl InternalDialog
        {
            get
            {
                if (_InternalDialog == null )
                {
                    switch (_DialogType)
                    {
                        case InternalDialogType.CellProperties:
                            _InternalDialog = new CellPropertiesDialog(OwnerEditor);
                            break;
                        case InternalDialogType.FindReplace:
                            _InternalDialog = new FindReplaceDialog(OwnerEditor);
                            break;
                        case InternalDialogType.InsertBookmark:
                            _InternalDialog = new InsertBookmarkDialog(OwnerEditor);
                            break;
                        case InternalDialogType.InsertRule:
                            _InternalDialog = new InsertRuleDialog(OwnerEditor);
                            break;
                        case InternalDialogType.InsertTable:
                        case InternalDialogType.ModifyTable:
                            _InternalDialog = new InsertTableDialog(OwnerEditor);
                            break;
                        case InternalDialogType.SpecialCharacterPicker:
                            _InternalDialog = new SpecialCharacterPicker(OwnerEditor);
                            break;
                        default:
                            _InternalDialog = new TextDialog(OwnerEditor);
                            break;
                    }
                }

                // Reading DialogID here can produce a generated id for Text dialogs; an empty
                // result leaves the inner dialog's own _dialogID unchanged.
                string s = DialogID;
                if (s.Length > 0) _InternalDialog._dialogID = s;

                // Assigned on every access so the inner dialog uses the current OwnerEditor,
                // including one set after the dialog was created.
                _InternalDialog.OwnerEditor = OwnerEditor;
                this.Controls.Add(_InternalDialog); 
                return _InternalDialog;
            }
        }

        /// <summary>
        /// Builds the defaults on the first call from the _DialogType set at that moment, then
        /// passes the key, the page overrides (which may be null) and the defaults to Shared.GetStr
        /// for the lookup.
        /// </summary>
        internal string GetStr(string key)
        {
            if (_defStrings == null)
                _defStrings = GetDefaultStrings();
            return Shared.GetStr(key, _Strings, _defStrings);
        }

        /// <summary>
        /// Fills a new collection with localized texts chosen by dialog type. Types without a case,
        /// such as Text or SpecialCharacterPicker, get an empty collection, so every lookup for
        /// them depends on the overrides in _Strings.
        /// </summary>
        private StringValueCollection GetDefaultStrings()
        {
            StringValueCollection res = new StringValueCollection();
            switch (_DialogType)
            {
                case InternalDialogType.FindReplace:
                    res.Add("DialogOK", Resolver["DialogOK"]);
                    // The find/replace Cancel button uses the "DialogUploadClose" resource text,
                    // unlike the other dialogs, which use "DialogCancel".
                    res.Add("DialogCancel", Resolver["DialogUploadClose"]);
                    res.Add("DialogFind", Resolver["DialogFind"]);
                    res.Add("DialogFindNext", Resolver["DialogFindNext"]);
                    res.Add("DialogReplace", Resolver["DialogReplace"]);
                    res.Add("DialogReplaceWith", Resolver["DialogReplaceWith"]);
                    res.Add("DialogReplaceAll", Resolver["DialogReplaceAll"]);
                    res.Add("DialogMatchCase", Resolver["DialogMatchCase"]);
                    res.Add("DialogMatchWord", Resolver["DialogMatchWord"]);
                    res.Add("DialogUpward", Resolver["DialogUpward"]);
                    break;
                case InternalDialogType.InsertRule:
                    res.Add("DialogOK", Resolver["DialogOK"]);
                    res.Add("DialogCancel", Resolver["DialogCancel"]);
                    res.Add("DialogWidth", Resolver["DialogWidth"]);
                    res.Add("DialogSize", Resolver["DialogSize"]);
                    res.Add("DialogAlign", Resolver["DialogAlign"]);
                    res.Add("DialogLeft", Resolver["DialogLeft"]);
                    res.Add("DialogCenter", Resolver["DialogCenter"]);
                    res.Add("DialogRight", Resolver["DialogRight"]);
                    res.Add("DialogColor", Resolver["DialogColor"]);
                    res.Add("DialogColorPreview", Resolver["DialogColorPreview"]);
                    res.Add("DialogHexColor", Resolver["DialogHexColor"]);
                    res.Add("DialogSolidLine", Resolver["DialogSolidLine"]);
                    break;
                case InternalDialogType.InsertBookmark:
                    res.Add("DialogOK", Resolver["DialogOK"]);
                    res.Add("DialogCancel", Resolver["DialogCancel"]);
                    res.Add("DialogBookmarkName", Resolver["DialogBookmarkName"]);
                    break;
                case InternalDialogType.InsertTable:
                // Insert and modify table dialogs share one set of labels, matching the
                // InsertTableDialog class they share in InternalDialog.
                case InternalDialogType.ModifyTable:
                    res.Add("DialogOK", Resolver["DialogOK"]);
                    res.Add("DialogCancel", Resolver["DialogCancel"]);
                    res.Add("DialogSize", Resolver["DialogSize"]);
                    res.Add("DialogRows", Resolver["DialogRows"]);
                    res.Add("DialogCols", Resolver["DialogCols"]);
                    res.Add("DialogLayout", Resolver["DialogLayout"]);
                    res.Add("DialogAlign", Resolver["DialogAlign"]);
                    res.Add("DialogCellpadding", Resolver["DialogCellpadding"]);
                    res.Add("DialogCellspacing", Resolver["DialogCellspacing"]);
                    res.Add("DialogBorderSize", Resolver["DialogBorderSize"]);
                    res.Add("DialogWidth", Resolver["DialogWidth"]);
                    res.Add("DialogColor", Resolver["DialogColor"]);
                    res.Add("DialogBackgroundColor", Resolver["DialogBackgroundColor"]);
                    res.Add("DialogBorderColor", Resolver["DialogBorderColor"]);
                    res.Add("DialogLeft", Resolver["DialogLeft"]);
                    res.Add("DialogCenter", Resolver["DialogCenter"]);
                    res.Add("DialogRight", Resolver["DialogRight"]);
                    res.Add("DialogDefault", Resolver["DialogDefault"]);
                    res.Add("DialogNone", Resolver["DialogNone"]);
                    break;
                case InternalDialogType.CellProperties:
                    // Cell properties adds vertical alignment labels (top, middle, bottom,
                    // baseline) and height and no-wrap texts to the shared layout and colour
                    // labels.
                    res.Add("DialogOK", Resolver["DialogOK"]);
                    res.Add("DialogCancel", Resolver["DialogCancel"]);
                    res.Add("DialogLayout", Resolver["DialogLayout"]);
                    res.Add("DialogHorizontalAlignment", Resolver["DialogHorizontalAlignment"]);
                    res.Add("DialogVerticalAlignment", Resolver["DialogVerticalAlignment"]);
                    res.Add("DialogWidth", Resolver["DialogWidth"]);
                    res.Add("DialogHeight", Resolver["DialogHeight"]);
                    res.Add("DialogNoWrap", Resolver["DialogNoWrap"]);
                    res.Add("DialogColor", Resolver["DialogColor"]);
                    res.Add("DialogBackgroundColor", Resolver["DialogBackgroundColor"]);
                    res.Add("DialogBorderColor", Resolver["DialogBorderColor"]);
                    res.Add("DialogLeft", Resolver["DialogLeft"]);
                    res.Add("DialogCenter", Resolver["DialogCenter"]);
                    res.Add("DialogRight", Resolver["DialogRight"]);
                    res.Add("DialogDefault", Resolver["DialogDefault"]);
                    res.Add("DialogTop", Resolver["DialogTop"]);
                    res.Add("DialogMiddle", Resolver["DialogMiddle"]);
                    res.Add("DialogBottom", Resolver["DialogBottom"]);
                    res.Add("DialogBaseline", Resolver["DialogBaseline"]);
                    res.Add("DialogNone", Resolver["DialogNone"]);
                    break;
            }
            return res;
        }

        /// <summary>
        /// Lets callers in the same assembly start view-state tracking on this control; values
        /// written to the StateBag after this call are marked as changed and saved with the page.
        /// </summary>
        internal void InternalTrackViewState()
        {
            TrackViewState();
        }
    }
}
