/*
 * Defines a grid column's header or footer caption, which renders itself as a "Caption" node in
 * the grid's XPath-navigable output. The Xml property builds that node lazily, linking the caption
 * to its parent, its siblings and a cached text node, and passes GenerateAttributes as the
 * callback that fills the node's attributes. The text node holds rendered template markup, the
 * plain Text, or a non-breaking space, in that order of preference. Both cached objects and
 * XmlAttributes stay in place until Reset clears them. Text and Tooltip changes are copied onto
 * the matching caption of the grid field with the same key, and captions without a template borrow
 * that caption's template container.
 */
namespace Infragistics.Web.UI.GridControls
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Xml.XPath;
    using System.Xml;

    using Infragistics.Web.UI;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Data;
    using Infragistics.Web.UI.GridControls;

    /// <summary>
    /// Represents a captions for a grid field
    /// </summary>
    public class GridFieldCaption : FieldCaption, IXPathDataNavigableObject
    {
        #region Private

        /// <summary>
        /// Key under which CssClass is kept through GetValue and SetValue.
        /// </summary>
        private const string CSSCLASS = "GFC0";

        /// <summary>
        /// Lazily built navigable node for this caption. Reset clears it so the next Xml access
        /// rebuilds it.
        /// </summary>
        private XPathDataNavigable _xml = null;
        private TemplateControlRender _tmlRender = null;
        /// <summary>
        /// Cached text child of the navigable node. Built once by GetTextNode and cleared by Reset.
        /// </summary>
        private XPathNavigableText _textNode = null;

        /// <summary>
        /// Selects the grid-level class in CssClassResolved and the template lookup in
        /// TemplateContainer. Any value other than HeaderCaption is treated as a footer in
        /// CssClassResolved.
        /// </summary>
        private WebDataGridRoles _role = WebDataGridRoles.HeaderCaption;

        /// <summary>
        /// Stores the PropertyChanged subscribers under the key "PropertyChanged".
        /// </summary>
        private EventHandlerList gridFieldCaptionEvents = new EventHandlerList();

        /// <summary>
        /// Initializes a new instance of the GridFieldCaption class. 
        /// </summary>
        public GridFieldCaption()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GridFieldCaption class. 
        /// </summary>
        /// <param name="ownerField">The field that owns this caption.</param>
        public GridFieldCaption(ControlDataField ownerField)
            : base(ownerField)
        {

        }

        /// <summary>
        /// Gets the GridControl that contains this caption.
        /// </summary>
        protected WebDataGrid Grid
        {
            get
            {
                // Returns null when the caption is detached from a field or the field is detached
                // from a collection. The "as" cast also yields null when the owning grid is not a
                // WebDataGrid.
                if (this.OwnerField == null ||
                    this.OwnerField.OwnerCollection == null)
                {
                    return null;
                }

                return this.OwnerField.OwnerCollection.Grid as WebDataGrid;
            }
        }

        #endregion  // Private

        #region Public

        #region Properties

        #region Public

        /// <summary>
        /// Gets or sets the text of the caption.
        /// </summary>
        [ DefaultValue( "" ), 
        LocalizedDescription("WDG_GFC_P_Text"), 
        ]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The own value is stored first, so the caption keeps it even when no grid is
                // reachable.
                base.Text = value;
                
                // Copies the value only when the owner field is one of the grid's columns. The
                // grid field is then looked up again by key, which may return a different object
                // than OwnerField.
                if( this.Grid != null 
                    && this.Grid.Columns.Contains(this.OwnerField ) )
                {
                    ControlDataField field = this.Grid.Fields.FromKey( this.OwnerField.Key);
                    if( field != null )
                    {
                        // Reference comparison decides which caption of the keyed field gets the
                        // value. A caption that is neither the owner's header nor its footer
                        // copies nothing.
                        if ((object)this == (object)this.OwnerField.HeaderCaption)
                        {
                            field.HeaderCaption.Text = value;
                        }
                        else if ((object)this == (object)this.OwnerField.FooterCaption)
                        {
                            field.FooterCaption.Text = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the tool tip for the caption.
        /// </summary>
        [ DefaultValue( "" ), 
        LocalizedDescription("WDG_GFC_P_Tooltip"), 
        ]
        public override string Tooltip
        {
            get
            {
                return base.Tooltip;
            }

            set
            {
                // Uses the same copying rules as Text: store locally, then copy onto the keyed
                // field's header or footer caption.
                base.Tooltip = value;

                if( this.Grid != null 
                    && this.Grid.Columns.Contains(this.OwnerField ) )
                {
                    ControlDataField field = this.Grid.Fields.FromKey(this.OwnerField.Key);
                    if (field != null)
                    {
                        if ((object)this == (object)this.OwnerField.HeaderCaption)
                        {
                            field.HeaderCaption.Tooltip = value;
                        }
                        else if ((object)this == (object)this.OwnerField.FooterCaption)
                        {
                            field.FooterCaption.Tooltip = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the logical position of the grid element that contains the caption control.
        /// </summary>
        [ 
        Browsable(false),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), 
        ]
        public WebDataGridRoles Role
        {
            get { return this._role; }
            set { this._role = value; }
        }

        /// <summary>
        /// Gets or sets the cascading style sheet (CSS) class to be applied to the field caption.
        /// </summary>
        [
        NotifyParentProperty(true),
        LocalizedDescription("WDG_GFC_P_CssClass"),
        DefaultValue( "" )
        ]
        public string CssClass
        {
            get
            {
                // Returns an empty string when no class has been set.
                return this.GetValue(GridFieldCaption.CSSCLASS, string.Empty ) as string;
            }
            set
            {
                // Skips the write when the value is unchanged, so SetValue runs only for real
                // changes.
                if( value == this.CssClass )
                    return;

                this.SetValue(GridFieldCaption.CSSCLASS, value );
            }
        }

        /// <summary>
        /// Returns the CssClass based on both the caption style and the field style, if specified
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
        ]
        public string CssClassResolved
        {
            get
            {
                // Joins the grid-wide caption class for this role with the caption's own class.
                // For example, grid "hdr" and own "bold" give "hdr bold". If either is empty, the
                // other is returned alone. Grid must be non-null here because it is dereferenced
                // without a check.
                string cell;

                if (this.Role == WebDataGridRoles.HeaderCaption)
                {
                    cell = this.Grid.HeaderCaptionCssClass;
                }
                else
                {
                    cell = this.Grid.FooterCaptionCssClass;
                }

                if (String.IsNullOrEmpty(cell))
                {
                    return CssClass;
                }
                else if (String.IsNullOrEmpty(CssClass))
                {
                    return cell;
                }

                return cell + " " + CssClass;
            }
        }
        #endregion  // Public

        #region Internal

        #endregion  // Internal

        #endregion  // Properties

        #region Methods

        #region Public

        /// <summary>
        /// Copies the properties from the current caption to the specified caption.
        /// </summary>
        /// <param name="caption">The caption that receives the properties.</param>
        public override void CopyPropertiesTo(FieldCaption caption)
        {
            // The base copy runs first. Role and CssClass are copied only when the target is also
            // a GridFieldCaption; any other FieldCaption receives only what the base copies.
            base.CopyPropertiesTo(caption);

            GridFieldCaption gridcaption = caption as GridFieldCaption;

            if (gridcaption != null)
            {
                gridcaption.Role = this.Role;
                gridcaption.CssClass = this.CssClass;
            }
        }

        #endregion  // Public

        #region Internal

        #region GenerateAttributes

        /// <summary>
        /// Callback given to XPathDataNavigable.Initialize that fills the caption node's attribute
        /// table. The owner field is cast to GridField, so it must be one.
        /// </summary>
        private void GenerateAttributes(Hashtable attributes)
        {
            GridField field = (GridField)this.OwnerField;

            // A negative visible index falls back to the caption's own Index. "adr" always carries
            // Index.
            int index = this.OwnerField.VisibleIndex;

            if (index < 0)
            {
                index = this.Index;
            }

            attributes["index"] = index.ToString();
            attributes["adr"] = this.Index.ToString();
            // Escapes ':' and '"' in the key. For example, "a:b" becomes "a%3Ab" and a"b becomes
            // a%22b.
            attributes["key"] = this.FieldKey.Replace(":", "%3A").Replace("\"", "%22");

            #region CssClass

            // Builds the class from the style bot's string for this role and the resolved CSS
            // class, then appends the field's hidden class separated by a space.
            string style = field.OwnerCollection.Grid.RunBot.StyleBot.GetStyleClassString((int)this.Role, this.CssClassResolved);

            if (!string.IsNullOrEmpty(this.OwnerField.HiddenCssClass))
            {
                if (style.Length > 0)
                {
                    style += " ";
                }
                style += this.OwnerField.HiddenCssClass;
            }

            
            // A class already in XmlAttributes is appended only if it does not already begin with
            // the composed style. This keeps repeated attribute generation from stacking the same
            // classes.
            if (this.HasXmlAttributes
                && this.XmlAttributes["class"] != null
                && !((string)this.XmlAttributes["class"]).StartsWith(style))
            {
                style += " " + this.XmlAttributes["class"];
            }

            // The composed class goes into XmlAttributes rather than the attributes table. The
            // final copy loop moves it across when HasXmlAttributes is true.
            this.XmlAttributes["class"] = style;

            #endregion //CssClass

            #region Style

            string styleString = String.Empty;

            // The field's own width takes precedence. The grid's DefaultColumnWidth is used only
            // when the field width is empty. With neither set, style is written as an empty
            // string.
            if (field.Width.IsEmpty && !Grid.DefaultColumnWidth.IsEmpty)
            {
                styleString = string.Format( "width:{0};", Grid.DefaultColumnWidth.ToString() );
            }
            else if (!field.Width.IsEmpty)
            {
                styleString = string.Format("width:{0};", field.Width.ToString() );
            }

            attributes["style"] = styleString;

            #endregion //Style

            // Writes title only for a non-empty tooltip.
            if (!string.IsNullOrEmpty(this.Tooltip))
            {
                attributes["title"] = this.Tooltip;
            }

            attributes["IsHeader"] = this.IsHeaderCaption ? "1" : "0";

            // Generate different attributes depending on what UnbCheckBox is used
            if (this.OwnerField is UnboundCheckBoxField && this.IsHeaderCaption)
            {
                UnboundCheckBoxField unbField = (this.OwnerField as UnboundCheckBoxField);
                // Adds the checkbox attributes only when the header checkbox mode is not None. The
                // alt text is formatted with "null" for the Partial state and otherwise with the
                // lowercase checked value, "true" or "false".
                if (unbField.HeaderCheckBoxMode != CheckBoxMode.None)
                { 
                    CheckBoxState state = unbField.HeaderCheckBoxState;
                    attributes["checkUrl"] = unbField.CalculateImageUrl(state);
                    attributes["checkAlt"] = string.Format(unbField.CalculateImageAlt(state), unbField.HeaderCheckBoxState == CheckBoxState.Partial ? "null" : unbField.HeaderChecked.ToString().ToLower());
                    // checkId and id come from the run bot's GetXAttributeValue, built from the
                    // pairs ("chkState", numeric state) and ("val", lowercase checked value).
                    attributes["checkId"] = this.Grid.RunBot.GetXAttributeValue(new string[]{"chkState", ((int)state).ToString()});
                    attributes["id"] = this.Grid.RunBot.GetXAttributeValue(new string[] { "val", unbField.HeaderChecked.ToString().ToLower() });
                }
            }

            // Runs last, so every XmlAttributes entry overwrites any attribute of the same name
            // generated above, including class.
            if (this.HasXmlAttributes)
            {
                foreach (object key in this.XmlAttributes.Keys)
                {
                    attributes[key] = this.XmlAttributes[key];
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get
            {
                // Built on first access and reused until Reset.
                if (_xml == null)
                {
                    IXPathDataNavigableParent parent = ((IXPathDataNavigableChild)this).Parent;

                    // _xml is assigned before GetTextNode runs. This matters because GetTextNode
                    // reads this Xml property: with _xml still null, that read would start
                    // building the node again.
                    _xml = new XPathDataNavigable(parent.Xml);

                    IXPathDataNavigableObject child = this.GetTextNode();

                    //Horizontals
                    IXPathDataNavigableObject first = parent.GetFirstChild() as IXPathDataNavigableObject;
                    IXPathDataNavigableObject next = parent.GetNextSibling(this) as IXPathDataNavigableObject;
                    IXPathDataNavigableObject prev = parent.GetPrevSibling(this) as IXPathDataNavigableObject;

                    // Registers the node under the name "Caption" with its text child, the
                    // parent's first child, and this caption's next and previous siblings.
                    // GenerateAttributes supplies the attributes.
                    _xml.Initialize(this, "Caption", child, first, next, prev, new XpathGenerateAttributes(GenerateAttributes));
                }

                return _xml;
            }
        }

        #endregion //GenerateAttributes

        #endregion //Internal

        #region Private

        #region TemplateRender

        private TemplateControlRender TemplateRender
        {
            get
            {
                // Created on first use and kept for later template renders.
                if (this._tmlRender == null)
                {
                    this._tmlRender = new TemplateControlRender();
                }

                return this._tmlRender;
            }
        }

        #endregion //TemplateRender

        #endregion //Private

        #endregion //Methods

        #region GetTextNode

        /// <summary>
        /// Gets the text node of the caption.
        /// </summary>
        protected override IXPathDataNavigableObject GetTextNode()
        {
            // The text node is built once and reused until Reset clears it.
            if (this._textNode == null)
            {
                string text = null;
                ControlDataField field = this.OwnerField;
                // A template is rendered only when the caption has an owner field. An empty render
                // counts as no template, so Text is used instead.
                if (field != null && this.HasTemplate)
                {
                    text = this.TemplateRender.RenderControlToString(this.TemplateContainer);
                    if (string.IsNullOrEmpty(text))
                    {
                        text = null;
                    }

                }

                if (text == null)
                {
                    text = this.Text;
                }

                if (string.IsNullOrEmpty(text))
                {
                    // if Text is blank IE renders the cell empty, and others render text border around the cell - setting it to "&nbsp;"
                    text = "&nbsp;";
                }

                // Wraps the chosen text in a node that points at this caption's navigable object.
                // Reading Xml here builds that object if it does not exist yet.
                this._textNode = new XPathNavigableText(((IXPathDataNavigableObject)this).Xml, text);
            }

            return this._textNode;
        }

        #endregion //GetTextNode

        #region Events

        /// <summary>
        /// Clears both caches and the XML attributes, so the next Xml access rebuilds the node, its
        /// text and its attributes from current state.
        /// </summary>
        void IXPathDataNavigableObject.Reset()
        {
            this._xml = null;
            this._textNode = null;
            this.XmlAttributes.Clear();
        }

        #region PropertyChanged

        /// <summary>
        /// Notifies Owner field on property change.
        /// </summary>
        protected override void OnPropertyChange(string id, object value)
        {
            // Base handling runs before the PropertyChanged subscribers are called, and they
            // always receive EventArgs.Empty.
            base.OnPropertyChange(id, value);

            EventHandler handler = this.gridFieldCaptionEvents["PropertyChanged"] as EventHandler;
            if ( null != handler )
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion //PropertyChanged

        #region PropertyChanged
        internal protected event EventHandler PropertyChanged
        {
            add
            {
                // Handlers are kept in the EventHandlerList under one key, and OnPropertyChange
                // reads them back under that same key.
                this.gridFieldCaptionEvents.AddHandler("PropertyChanged", value );
            }
            remove
            {
                this.gridFieldCaptionEvents.RemoveHandler("PropertyChanged", value );
            }
        }

        #endregion //PropertyChanged

        #region TemplateContainer

        /// <summary>
        /// Gets a reference to the grid caption template container. 
        /// </summary>
        /// <value>The template container for this caption.</value>
        public override TemplateContainer TemplateContainer
        {
            get
            {
                //If this caption has no container ask the grid's caption for one so that Binding on template will resolve to the grid's caption instead
                if (!this.HasTemplate && Grid != null && Grid.Fields != null)
                {
                    ControlDataField field = Grid.Fields.FromKey(FieldKey);
                    if (field != null)
                    {
                        if (this.Role == WebDataGridRoles.HeaderCaption && field.HeaderCaption != null && field.HeaderCaption.HasTemplate)
                        {

                            return field.HeaderCaption.TemplateContainer;
                        }
                        else if (this.Role == WebDataGridRoles.FooterCaption && field.FooterCaption != null && field.FooterCaption.HasTemplate)
                        {
                            return field.FooterCaption.TemplateContainer;
                        }
                    }
                }

                return base.TemplateContainer;
            }
        }


        /// <summary>
        /// Searches the control's naming container for the specified <see cref="System.Web.UI.Control.ID"/> parameter
        /// and returns a reference to the control if found.
        /// </summary>
        /// <param name="id">The identifier for the control to be resolved.</param>
        /// <returns>A reference to the control specified by the <paramref name="id"/> parameter if found; otherwise, a null reference.</returns>
        public override Control FindControl(string id)
        {
            //If this caption has no container ask the grid's caption for one so that Binding on template will resolve to the grid's caption instead
            if (!HasTemplate && Grid != null && Grid.Fields != null)
            {
                ControlDataField field = (ControlDataField)Grid.Fields.FromKey(FieldKey);

                if (field != null && field.HeaderCaption != null && field.HeaderCaption.HasTemplate)
                {
                    return field.HeaderCaption.TemplateContainer.FindControl(id);
                }
            }

            // Used when the caption has its own template, or when no keyed header caption with a
            // template exists.
            return base.FindControl(id);
        }
        #endregion //TemplateContainer

        #endregion //Events

        #endregion //Public
    }
}
