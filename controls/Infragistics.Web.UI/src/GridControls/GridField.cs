/*
 * Holds the grid column classes. GridField keeps CSS class, width, visible index, key and hidden
 * state; when the instance sits in Grid.Columns, its setters copy each change to the entry with
 * the same key in Grid.Fields, while HiddenInternal copies in the other direction. FormatValue
 * asks the grid's FormatCellValue event first, then FormatFieldMethod, and returns null when
 * neither gives text; FormattedString in FormattedGridField turns that null into fallback text.
 * SaveClientProperties writes type codes, nullability, visible index, caption text and the
 * encoding flag for the client. Width travels through view state under its own key, and caption
 * edits raise GridFieldChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Resources;

using Infragistics.Web.UI;
using Infragistics.Resource;

using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Shared;
using System.Web.UI;
using System.Linq;
using System.Reflection.Emit;
using System.Web.UI.WebControls;
using System.Web;



namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// A grid column. Setters of column settings copy the value to the matching entry in
    /// Grid.Fields, found by Key, so the client field list stays in step with Columns.
    /// </summary>
    public class GridField : ControlDataField
    {
        #region Constants

        /// <summary>
        /// Short keys keep the stored state small; they must stay unique across the class
        /// hierarchy.
        /// </summary>
        private const string CssClassProp = "GF0";
        /// <summary>
        /// Read and written only by SaveViewState and LoadViewState below.
        /// </summary>
        private const string WidthProp = "GF1";
 

        #endregion



        #region Construction, Destruction, Initialization

        public GridField()
            : base()
        {
        }

        /// <summary>
        /// trackViewState is passed straight to the base constructor, which decides what it does.
        /// </summary>
        public GridField(bool trackViewState)
            : base(trackViewState)
        {

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Always serialized, so the designer keeps the header element even when it holds only
        /// defaults.
        /// </summary>
        protected bool ShouldSerializeHeader()
        {
            return true;
        }

        /// <summary>
        /// Persisted as an inner element whose sub-properties are expanded in the property grid.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("WDG_GF_P_Header")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public GridFieldCaption Header
        {
            // The as cast gives null if HeaderCaption is not a GridFieldCaption;
            // CreateHeaderCaption below builds that type.
            get { return this.HeaderCaption as GridFieldCaption; }
        }

        [Browsable(false)]
        public bool HasHeader
        {
            // Lets callers test for a header caption before reading Header; CopyPropertiesTo and
            // SaveClientProperties check it first.
            get { return this.HasHeaderCaption; }
        }

        protected bool ShouldSerializeFooter()
        {
            // Same rule as ShouldSerializeHeader: the footer element is always written by the
            // designer.
            return true;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDescription("WDG_GF_P_Footer")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridFieldCaption Footer
        {
            // Backed by CreateFooterCaption, which gives the caption the FooterCaption role.
            get { return this.FooterCaption as GridFieldCaption; }
        }


        [Browsable(false)]
        public bool HasFooter
        {
            get { return this.HasFooterCaption; }
        }
        

        [DefaultValue("")]
        public string CssClass
        {
            get
            {
                // Returns an empty string when no class has been set.
                return GetValue(GridField.CssClassProp, string.Empty);
            }
            set
            {

                this.SetValue(GridField.CssClassProp, value, string.Empty);
                // Only a column owned by Grid.Columns pushes its value; the copy in Fields fails
                // this check, so no loop arises.
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0)
                {
                    GridField clientField = this.Grid.Fields.FromKey(this.Key) as GridField;
                    if (clientField != null)
                    {
                        clientField.CssClass = value;
                    }
                }
            }
        }

        /// <summary>
        /// The default of Unit.Empty matches ShouldSerializeWidth, so an unset width is not
        /// persisted.
        /// </summary>
        [DefaultValue(typeof(Unit), "Empty")]
        [LocalizedDescription("WDG_GF_P_Width")]
        public Unit Width
        {
            get
            {
                // Stored under slot 2, one of the PropCount slots, not under WidthProp, which is
                // used only for view state.
                return GetValue(2, Unit.Empty);
            }
            set
            {
                // Slot 2 must stay below PropCount, which is 3 in this class.
                this.SetValue(2, value, Unit.Empty);
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0)
                {
                    GridField clientField = this.Grid.Fields.FromKey(this.Key) as GridField;
                    if (clientField != null)
                    {
                        // The copy's own setter then stores the value; since it lives in Fields,
                        // not Columns, it copies no further.
                        clientField.Width = value;
                    }
                }
            }
        }

        /// <summary>
        /// An empty Width falls back to the grid default first, then to the owning band's default;
        /// it stays empty when neither exists.
        /// </summary>
        internal Unit WidthResolved
        {
            get
            {
                Unit width = this.Width;
                // The band default is reached only when Grid is null; with a grid present its
                // DefaultColumnWidth is returned even if that value is also empty.
                if (width.IsEmpty && this.Grid != null)
                {
                    return this.Grid.DefaultColumnWidth;
                }
                else if (width.IsEmpty && OwnerCollection is GridFieldCollection && ((GridFieldCollection)this.OwnerCollection).Band != null)
                    return ((GridFieldCollection)this.OwnerCollection).Band.DefaultColumnWidth;
                
                return width;
            }
        }

        protected bool ShouldSerializeWidth()
        {
            // The designer writes Width only when it differs from Unit.Empty.
            return this.Width != Unit.Empty;
        }

        protected internal Hashtable XmlAttributes
        {
            get
            {
                // The table is created on first read; GenerateAttributes checks the backing field
                // instead, so emitting attributes never allocates it.
                if (this._xmlAttributes == null)
                {
                    this._xmlAttributes = new Hashtable(10);
                }
                return this._xmlAttributes;
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue(-1)]
        [LocalizedDescription("WDG_GF_P_VisibleIndex")]
        public override int VisibleIndex
        {
            get
            {
                return base.VisibleIndex;
            }
            set
            {
                // The base value is stored first; FromKey already returns ControlDataField, so
                // unlike the other setters no cast is needed here.
                base.VisibleIndex = value;
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0)
                {
                    ControlDataField clientField = this.Grid.Fields.FromKey(this.Key);
                    if (clientField != null)
                    {
                        clientField.VisibleIndex = value;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other setters this copies from a Fields entry to the matching column, and
        /// raises OnColumnHidden only when the value actually turns to True.
        /// </summary>
        internal override DefaultableBoolean HiddenInternal
        {
            get
            {
                return base.HiddenInternal;
            }
            set
            {
                // Computed before the assignment, because comparing afterwards would always find
                // the values equal.
                bool changed = base.HiddenInternal != value;
                base.HiddenInternal = value;
                if (this.Grid != null)
                {

                    GridFieldCollection actualData = this.Grid.Columns;
                    // Skips the copy when this instance already belongs to Columns, so a column
                    // never looks itself up.
                    if (actualData != null && this.OwnerCollection != actualData)
                    {
                        GridField actualField = actualData.FromKey(this.Key) as GridField;
                        // Copies only when the value differs, so setting it again causes no
                        // redundant update.
                        if (actualField != null && actualField.HiddenInternal != value)
                        {
                            actualField.HiddenInternal = value;
                        }
                    }
                    if (changed && value == DefaultableBoolean.True)
                    {
                        // When a Fields entry is hidden and its column was visible, the column's
                        // own setter also raises this event, so it fires once for each instance.
                        this.Grid.BehaviorEvents.OnColumnHidden(this);
                    }
                }
            }
        }


        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("WDG_GF_P_Key")]
        public override string Key
        {
            get
            {
                return base.Key;
            }
            // The client copy is looked up by the old Key before base.Key changes; swapping the
            // order would find nothing.
            set
            {
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0)
                {
                    // Looked up by Key while it still holds the old value.
                    ControlDataField clientField = this.Grid.Fields.FromKey(this.Key);
                    if (clientField != null)
                    {
                        clientField.Key = value;
                    }
                }
                base.Key = value;
            }
        }
        #endregion
        
        #region Protected Methods
        /// <summary>
        /// Number of property slots this class declares; subclasses adding slots must raise it.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                // Width uses slot 2, the last of these three.
                return 3;
            }
        }
        protected override FieldCaption CreateHeaderCaption()
        {
            // The header caption keeps the default role of GridFieldCaption; only the footer sets
            // Role.
            GridFieldCaption caption = new GridFieldCaption(this);
            caption.PropertyChanged += new EventHandler(caption_PropertyChanged);
            return caption;
        }

        /// <summary>
        /// Any caption change is reported as a change of the field so GridFieldChanged listeners
        /// hear about it.
        /// </summary>
        void caption_PropertyChanged(object sender, EventArgs e)
        {
            // Null id and value are passed, so the base receives no property name, but the
            // override below still raises GridFieldChanged.
            OnPropertyChange(null, null);
            
        }
        

        protected override FieldCaption CreateFooterCaption()
        {
            GridFieldCaption caption = new GridFieldCaption(this);
            // Marks this caption as the footer, which tells it apart from the header caption built
            // with the same type.
            caption.Role = WebDataGridRoles.FooterCaption;
            caption.PropertyChanged += new EventHandler(caption_PropertyChanged);
            return caption;
        }

        protected WebDataGrid Grid
        {
            get
            {
                // A field not yet placed in a collection has no grid; every copying setter and
                // FormatValue check for null first, so loose fields still work. The as cast also
                // gives null when the owning control is not a WebDataGrid.
                if (this.OwnerCollection == null)
                {
                    return null;
                }
                return this.OwnerCollection.ControlMain as WebDataGrid;
            }
        }
        
        public virtual string FormatValue(object value)
        {
            // The public overload always asks for HTML encoding; only internal callers can pass
            // false.
            return FormatValue(value, true);
        }
        
        /// <summary>
        /// A grid FormatCellValue handler wins when it returns non-null; otherwise
        /// FormatFieldMethod is tried. Null means neither produced text, so callers must supply
        /// their own.
        /// </summary>
        internal virtual string FormatValue(object value, bool htmlEncode)
        {
            string formattedValue = null;

            if (this.Grid != null)
            {
                // Any handler text is returned at once; FormatFieldMethod is then not called.
                formattedValue = this.Grid.BehaviorEvents.OnFormatCellValue(this, value);
            }
            if (formattedValue != null)
            {
                return formattedValue;
            }
            if (this.FormatFieldMethod != null)
            {
                // The delegate receives this field and the raw value; a null result passes
                // straight through to the caller.
                formattedValue = this.FormatFieldMethod(this, value);
            }
            return formattedValue;
        }

        protected internal virtual string FormattedString(object value)
        {
            // May return null, as FormatValue can; FormattedGridField overrides this to always
            // return text.
            return this.FormatValue(value);
        }
        
        public override void CopyPropertiesTo(ControlDataField field)
        {
            base.CopyPropertiesTo(field);
            GridField gridField = field as GridField;
            if (gridField != null)
            {
                // These go through the target's setters, so a target held in Columns also copies
                // the values on to its Fields entry.
                gridField.CssClass = this.CssClass;
                gridField.Width = this.Width;
                // Captions are copied only when they exist, so none are created on the target for
                // a field that has none.
                if (this.HasHeader)
                {
                    this.Header.CopyPropertiesTo(gridField.Header);
                }
                if (this.HasFooter)
                {
                    this.Footer.CopyPropertiesTo(gridField.Footer);
                }
            }
        }

        protected override void SaveClientProperties()
        {
            base.SaveClientProperties();
            // A new resolver is created on every call.
            JsTypeResolver tr = new JsTypeResolver();
            // "type" is the coarse client type from JsTypeResolver; "type2" is the numeric code
            // from GetDataType.
            WriteClientOnlyProperty("type", tr.ResolveTypeId(this.Type));
            WriteClientOnlyProperty("nullable", this.IsNullable);
            // For an int column this writes 6; int? writes 6 too, because its FullName contains
            // "System.Int32", and nullability goes out separately as "nullable".
            WriteClientOnlyProperty("type2", GetDataType());
            WriteClientOnlyProperty("vIndex", this.VisibleIndexResolved);
            // Empty text is sent when no caption exists, so none has to be created just to be
            // read.
            WriteClientOnlyProperty("headTxt", HasHeader ? this.Header.Text : string.Empty);
            WriteClientOnlyProperty("footTxt", HasFooter ? this.Footer.Text : string.Empty);
            bool htmlEncode = true;
            // Fields that are not FormattedGridField always report htmlEnc as true.
            if (this is FormattedGridField)
            {
                htmlEncode = ((FormattedGridField)this).HtmlEncode;
            }
            WriteClientOnlyProperty("htmlEnc", htmlEncode);
        }

        /// <summary>
        /// Checks use Contains on FullName, so Nullable&lt;T&gt; names also match; order matters
        /// because "System.Byte" is contained in "System.SByte" (which is why SByte must not come
        /// later), and likewise the Int16/UInt16 names overlap.
        /// </summary>
        internal int GetDataType() {
            // For decimal? the FullName contains "System.Decimal", so the code is 3, the same as
            // for decimal.
            string dataTypeString = this.Type.FullName;
            if (dataTypeString.Contains("System.String"))
                return 0;

           if (dataTypeString.Contains("System.DateTime"))
                return 12;

           if(dataTypeString.Contains("System.Boolean"))
                return 13;

            if(dataTypeString.Contains("System.Double"))
                return 1;

            if (dataTypeString.Contains("System.Int32"))
                return 6;

            if (dataTypeString.Contains("System.Int16"))
                return 8;

            if (dataTypeString.Contains("System.Int64"))
                return 4;

            if(dataTypeString.Contains("System.Decimal"))
                return 3;

            if(dataTypeString.Contains("System.Single"))
                return 2;

            if (dataTypeString.Contains("System.UInt16"))
                return 9;

            if (dataTypeString.Contains("System.UInt32"))
                return 7;

            if (dataTypeString.Contains("System.UInt64"))
                return 5;

            if (dataTypeString.Contains("System.Byte"))
                return 11;

            if (dataTypeString.Contains("System.SByte"))
                return 10;

            if (dataTypeString.Contains("System.Char"))
                return 14;

            // -1 for any type not listed.
            return -1;
        }

        protected override void OnPropertyChange(string id, object value)
        {
            // The base handling runs first; GridFieldChanged then fires with EventArgs.Empty
            // whatever the id was.
            base.OnPropertyChange(id, value);
            // Uses the same string key as add and remove below; the stored delegate may combine
            // several handlers.
            EventHandler handler = this.Events["GridFieldChanged"] as EventHandler;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected internal event EventHandler GridFieldChanged
        {
            // Handlers are kept in the Events list under "GridFieldChanged", and that key must
            // match the lookup in OnPropertyChange.
            add { this.Events.AddHandler("GridFieldChanged", value); }
            remove { this.Events.RemoveHandler("GridFieldChanged", value); }
        }
        #endregion
        #region State Management
        /// <summary>
        /// Width is written to view state only when set, so LoadViewState restores it only in that
        /// case.
        /// </summary>
        protected override object SaveViewState()
        {
            if (!this.Width.IsEmpty)
            {
                // Written before base.SaveViewState runs, so the entry is part of the state it
                // returns.
                this.ViewState[WidthProp] = this.Width;
            }
            else
            {
                // Clearing the entry keeps an earlier saved width from coming back after Width was
                // reset to empty.
                this.ViewState[WidthProp] = null;
            }
            return base.SaveViewState();
        }

        protected override void LoadViewState(object state)
        {
            // The base loads ViewState first, so the WidthProp entry can be read after it;
            // assigning through Width also copies it to the Fields entry.
            base.LoadViewState(state);
            if (this.ViewState[WidthProp] != null)
            {
                this.Width = (Unit)this.ViewState[WidthProp];
            }

        }
        #endregion

        #region Attributes
        /// <summary>
        /// Stays null until XmlAttributes is first read.
        /// </summary>
        private Hashtable _xmlAttributes;


        protected override void GenerateAttributes(Hashtable attributes)
        {
            // Base attributes go in first, so an entry here with the same key replaces the base
            // value.
            base.GenerateAttributes(attributes);
            if (this._xmlAttributes != null)
            {
                foreach (object key in this.XmlAttributes.Keys)
                {
                    attributes[key] = this.XmlAttributes[key];
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Hidden from the designer and IntelliSense; adds format string, multiline and HTML encoding
    /// settings.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class FormattedGridField : GridField
    {

        #region Constants

        /// <summary>
        /// Keys for the three settings below; the FGF prefix keeps them apart from the GF keys of
        /// GridField.
        /// </summary>
        private const string FormatProp = "FGF0";
        private const string EnableMultilineProp = "FGF1";
        private const string HtmlEncodeProp = "FGF2";

        #endregion


        #region Construction, Destruction, Initialization

        public FormattedGridField()
            : base()
        {
        }


        public FormattedGridField(bool trackViewState)
            : base(trackViewState)
        {

        }
      
        #endregion

        #region Public Properties

        [DefaultValue("")]
        [LocalizedCategory("LC_Data")]
        [LocalizedDescription("WDG_GF_Format")]
        public virtual string DataFormatString
        {
            get
            {
                // Empty by default; when set, BoundDataField.FormatValue passes it to
                // string.Format with the cell value.
                return GetValue(FormattedGridField.FormatProp, string.Empty);
            }
            set
            {
                this.SetValue(FormattedGridField.FormatProp, value, string.Empty);
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0)
                {
                    FormattedGridField clientField = this.Grid.Fields.FromKey(this.Key) as FormattedGridField;
                    if (clientField != null)
                    {
                        clientField.DataFormatString = value;
                    }
                }
            }
        }

        [LocalizedDescription("WDG_GF_EnableMultiline")]
        [DefaultValue(false)]
        public virtual bool EnableMultiline
        {
            get
            {
                // False by default; when on, BoundDataField.FormatValue turns newlines into
                // line-break tags after HTML encoding, so the tags are not encoded themselves.
                return GetValue(FormattedGridField.EnableMultilineProp, false);
            }
            set
            {
                this.SetValue(FormattedGridField.EnableMultilineProp, value, false);
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0)
                {
                    FormattedGridField clientField = this.Grid.Fields.FromKey(this.Key) as FormattedGridField;
                    if (clientField != null)
                    {
                        clientField.EnableMultiline = value;
                    }
                }
            }
        }

        [LocalizedDescription("WDG_GF_HtmlEncode")]
        [DefaultValue(true)]
        public virtual bool HtmlEncode
        {
            get
            {
                // True by default, as the DefaultValue attribute states; SaveClientProperties
                // sends it to the client as "htmlEnc".
                return GetValue(FormattedGridField.HtmlEncodeProp, true);
            }
            set
            {
                this.SetValue(FormattedGridField.HtmlEncodeProp, value, true);
                if (this.Grid != null &&
                    this.Grid.Columns.Contains(this)
                    && this.Grid.Fields.Count > 0)
                {
                    FormattedGridField clientField = this.Grid.Fields.FromKey(this.Key) as FormattedGridField;
                    if (clientField != null)
                    {
                        clientField.HtmlEncode = value;
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        public override void CopyPropertiesTo(ControlDataField field)
        {
           
            // The GridField part is copied first, then the three settings of this class.
            base.CopyPropertiesTo(field);
            FormattedGridField format = field as FormattedGridField;
            if (format != null)
            {
                format.DataFormatString = this.DataFormatString;
                format.EnableMultiline = this.EnableMultiline;
                format.HtmlEncode = this.HtmlEncode;
            }
        }

        #endregion
        #region Internal Methods + Properties
        /// <summary>
        /// Never returns null: a null value gives an empty string, and dates without custom
        /// formatting use the short date pattern "d" under the current culture.
        /// </summary>
        protected internal override string FormattedString(object value)
        {
            string formattedString = FormatValue(value);
            // Fallback text is built here when custom text exists or the column type is DateTime
            // or nullable DateTime; for other types a missing result goes to the branches below.
            // For an int column with value 5 and no handler, FormatValue gives null, so the result
            // is "5".
            if (formattedString != null || Type.FullName == "System.DateTime" || 
                Type.FullName == (typeof(Nullable<DateTime>)).FullName)
            {
                
                if (value != null)
                {
                    if (formattedString == null)
                    {

                        if (value is DateTime)
                        {
                            formattedString = ((DateTime)value).ToString("d");
                        }
                        else
                        {
                            formattedString = value.ToString();
                        }
                    }
                }
                else if (value == null && formattedString == null)
                {
                    formattedString = string.Empty;
                }
            }
            else if (value != null)
            {
                // Plain ToString is used for non-date values when no handler or method gave text.
                formattedString = value.ToString();
                
            }
            else
            {
                formattedString = string.Empty;
            }
            return formattedString;
        }

        #endregion

        protected override void SaveClientProperties()
        {
            // Base properties go first; "cf" then carries the format string, which is empty when
            // none is set.
            base.SaveClientProperties();
            WriteClientOnlyProperty("cf", DataFormatString);
        }
    }
}
