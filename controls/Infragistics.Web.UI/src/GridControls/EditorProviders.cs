/*
 * Supplies the editor controls a grid uses to edit cell values. EditorProviderBase holds an ID and
 * reports which value types it can edit. EditorProvider<T> creates its WebControl on first use and
 * runs InitializeEditor once, while ExternalEditorProvider loads the control type from a named
 * assembly by reflection. EditorProviderCollection owns the providers: adding one records the
 * collection as owner and, once the grid is initialized, puts the editor control into the grid's
 * Controls, and removing one takes the control out again. The collection also saves and restores
 * its providers by ID through the PersistenceManager, creating missing providers from their stored
 * type names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Reflection;
using System.ComponentModel.Design;
using Infragistics.Web.UI.EditorControls;
using System.IO;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Persistence;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// Common base class for editor providers.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [ParseChildren(true)]
    [MergableProperty(true)]
    public abstract class EditorProviderBase : Framework.ObjectBase, ICollectionObject, ISupportEmbeddableEditors
    {
        /// <summary>
        /// Set by OnAddedToCollection and cleared by OnRemovedFromCollection; Index and the
        /// grid-control handling reach the grid through it.
        /// </summary>
        EditorProviderCollection _ownerCollection;

        /// <summary>
        /// Initializes a new instance of <see cref="EditorProviderBase"/>
        /// </summary>
        public EditorProviderBase()
            : base()
        {
        }

        /// <summary>
        /// Gets the associated editor control
        /// </summary>
        public abstract WebControl GetEditor();

        /// <summary>
        /// Gets the collection which owns this object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EditorProviderCollection OwnerCollection
        {
            get { return _ownerCollection; }
        }

        #region Properties

        /// <summary>
        /// The one stored property is ID, held in slot 0.
        /// </summary>
        protected override int PropCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets or sets the identifier for this editor provider.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ID
        {
            get
            {
                // Empty string when unset; the collection's lookups and its persistence match
                // providers by this value.
                return GetValue(0, string.Empty);
            }
            set
            {
                SetValue(0, value);
            }
        }
        #endregion

        #region Implementation

        protected override void SaveClientProperties()
        {
            // The client class name is written first under "coc", ahead of the base properties.
            WriteClientOnlyProperty("coc", ClientObjectClassName);
            base.SaveClientProperties();
        }
        public override string ToString()
        {
            return ID;
        }
	    #endregion

        #region Virtual Protected Methods

        /// <summary>
        /// Gets a boolean indicating whether a value of the specified type can be edited with the associated editor.
        /// </summary>
        protected virtual bool CanEditType(Type t)
        {
            return false;
        }

        /// <summary>
        /// Gets a boolean indicating whether a value of the specified type can be rendered with the associated editor.
        /// </summary>
        protected virtual bool CanRenderType(Type t)
        {
            return false;
        }

        /// <summary>
        /// Renders the specified value for display.
        /// </summary>
        protected virtual string RenderValue(object obj)
        {
            // The base throws for every value, so a subclass that reports CanRenderType as true
            // needs to override this.
            throw new NotSupportedException();
        }

        #endregion

        #region Virtual Properties

        protected virtual string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.EditorProvider";
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Sets one editor property by name through TypeDescriptor; does nothing if there is no
        /// editor or no property of that name.
        /// </summary>
        internal void SetEditorProp(object value, string name)
        {
            object editor = this.GetEditor();
            if ( editor == null )
                return;

            PropertyDescriptor prop = TypeDescriptor.GetProperties( editor )[name];
            if ( prop == null )
                return;

            prop.SetValue( editor, value );
        }

        /// <summary>
        /// Walks a property path: each name except the last is read in turn to reach a nested
        /// object, and the last name is set on that object. For names ("A", "B", "C"), limit is 2,
        /// so A and B are read and C is set on the object returned by B. A null step or an unknown
        /// name ends the call silently. names needs at least one entry, since an empty array makes
        /// limit -1 and names[-1] throws.
        /// </summary>
        internal void SetEditorProp(object value, params string[] names)
        {
            object editor = this.GetEditor();
            if (editor == null)
                return;

            int limit = names.Length - 1;
            PropertyDescriptor prop;
            for (int i = 0; i < limit; i++)
            {
                if (editor == null)
                    return;

                prop = TypeDescriptor.GetProperties(editor)[names[i]];
                if (prop == null)
                    return;

                editor = prop.GetValue(editor);
            }

            if (editor == null)
                return;

            prop = TypeDescriptor.GetProperties(editor)[names[limit]];
            if (prop == null)
                return;

            prop.SetValue(editor, value);
        }
        /// <summary>
        /// Returns null when the editor or the property is missing, so a null result can also be
        /// the property's own value.
        /// </summary>
        internal object GetEditorProp(string name)
        {
            object editor = this.GetEditor();
            if (editor == null)
                return null;

            PropertyDescriptor prop = TypeDescriptor.GetProperties(editor)[name];
            if (prop == null)
                return null;

            return prop.GetValue(editor);
        }
        /// <summary>
        /// Read counterpart of the path form of SetEditorProp, with the same rules. A null editor
        /// is caught by the check inside the loop or, for a single name, by the check after it.
        /// </summary>
        internal object GetEditorProp(params string[] names)
        {
            object editor = this.GetEditor();
            int limit = names.Length - 1;

            PropertyDescriptor prop;
            for (int i = 0; i < limit; i++)
            {
                if (editor == null)
                    return null;

                prop = TypeDescriptor.GetProperties(editor)[names[i]];
                if (prop == null)
                    return null;

                editor = prop.GetValue(editor);
            }

            if (editor == null)
                return null;

            prop = TypeDescriptor.GetProperties(editor)[names[limit]];
            if (prop == null)
                return null;

            return prop.GetValue(editor);
        }
        #endregion // Internal Methods

        #region Virtual Methods
        /// <summary>
        /// Hook run once, right after a newly created editor control exists, for setting it up.
        /// </summary>
        protected virtual void InitializeEditor()
        {
        }

        #endregion // Virtual Methods

        #region ISupportEmbeddableEditors Members

        /// <summary>
        /// These explicit interface members forward to the protected virtual methods, so subclasses
        /// override only those.
        /// </summary>
        bool ISupportEmbeddableEditors.CanEditType(Type t)
        {
            return this.CanEditType(t);
        }

        bool ISupportEmbeddableEditors.CanRenderType(Type t)
        {
            return this.CanRenderType(t);
        }

        string ISupportEmbeddableEditors.RenderValue(object obj)
        {
            return this.RenderValue(obj);
        }


        #endregion

        #region ICollectionObject Members

        /// <summary>
        /// Encodes the full type name with '~' in place of '.', e.g.
        /// "Infragistics.Web.UI.GridControls.SliderProvider" becomes
        /// "Infragistics~Web~UI~GridControls~SliderProvider"; CreateCollectionObject reverses the
        /// swap.
        /// </summary>
        string ICollectionObject.GetObjectType()
        {
            return this.GetType().FullName.Replace('.', '~');
        }

        void ICollectionObject.OnRemovedFromCollection(Infragistics.Web.UI.Framework.ObjectCollection owner)
        {
            // Expects the provider to have been added first, since _ownerCollection is
            // dereferenced without a null check. The editor is removed from the grid's controls
            // only when the grid is already initialized.
            if (_ownerCollection.Grid != null && _ownerCollection.Grid.IsInitialized)
            {
                WebControl editor = this.GetEditor();
                if (editor != null)
                {
                    _ownerCollection.Grid.Controls.Remove(editor);
                }
            }

            _ownerCollection = null;
        }

        void ICollectionObject.OnAddedToCollection(Infragistics.Web.UI.Framework.ObjectCollection owner)
        {
            // The owner must be an EditorProviderCollection; otherwise _ownerCollection is null
            // and the next line throws. While the grid is not yet initialized, the editor is not
            // added here.
            _ownerCollection = owner as EditorProviderCollection;

            if (_ownerCollection.Grid != null && _ownerCollection.Grid.IsInitialized)
            {
                WebControl editor = this.GetEditor();
                if (editor != null)
                {
                    _ownerCollection.Grid.Controls.Add(editor);
                }
            }
        }

        int ICollectionObject.Index
        {
            get
            {
                // Returns -1 while the provider belongs to no collection.
                if (_ownerCollection != null)
                    return _ownerCollection.IndexOf(this);

                return -1;
            }
        }

        void ICollectionObject.SetDirty()
        {
            // Marking every stored key dirty makes all current values persist in view state, not
            // only those changed since tracking began.
            ICollection keys = this.ViewState.Keys;
            foreach (string key in keys)
            {
                this.ViewState.SetItemDirty(key, true);
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents a base class for editor providers.
    /// </summary>
    public abstract class EditorProvider<TEditorControl> : EditorProviderBase where TEditorControl : WebControl, new()
    {
        /// <summary>
        /// Created lazily by EditorControl and reused afterwards.
        /// </summary>
        TEditorControl _editor;

        /// <summary>
        /// Initializes a new instance of <see cref="EditorProvider{TEditorControl}"/>
        /// </summary>
        public EditorProvider()
        {
        }

        #region Properties

        #region EditorControl

        /// <summary>
        /// Used by ASP.Net designer to determine whether the property should be serialized.
        /// </summary>
        protected bool ShouldSerializeEditorControl()
        {
            // Always true, so the designer always serializes the editor control's content.
            return true;
        }

        /// <summary>
        /// Gets the control used as the editor.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public TEditorControl EditorControl
        {
            get
            {
                // Creation and InitializeEditor happen together on the first read; if CreateEditor
                // returns null, the next read tries again.
                if (_editor == null)
                {
                    _editor = this.CreateEditor();
                    if ( _editor != null )
                        this.InitializeEditor();
                }
                
                return _editor;
            }
        }
        #endregion
        #endregion // Properties

        /// <summary>
        /// Gets the associated editor control
        /// </summary>
        public override WebControl GetEditor()
        {
            return this.EditorControl;
        }

        /// <summary>
        /// Override to build the control differently; the default uses the parameterless
        /// constructor that the new() constraint guarantees.
        /// </summary>
        protected virtual TEditorControl CreateEditor()
        {
            return new TEditorControl();
        }
    }

    public class CurrencyEditorProvider : EditorProvider<WebCurrencyEditor>
    {
        public CurrencyEditorProvider() : base() { }
        public CurrencyEditorProvider(string id)
            : base()
        {
            // A null or empty id leaves ID at its default empty string; the other providers' id
            // constructors follow the same rule.
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            // This is a substring test on the full type name, so besides the eleven listed types
            // it accepts any type whose name embeds one of them. Examples are Nullable<Int32>,
            // whose FullName contains "System.Int32", and Byte[], whose FullName is
            // "System.Byte[]".
            string fullName = t.FullName;
            if (fullName.Contains("System.Double") ||
                fullName.Contains("System.Single") ||
                fullName.Contains("System.Decimal") ||
                fullName.Contains("System.Int32") ||
                fullName.Contains("System.Int16") ||
                fullName.Contains("System.Int64") ||
                fullName.Contains("System.UInt16") ||
                fullName.Contains("System.UInt32") ||
                fullName.Contains("System.UInt64") ||
                fullName.Contains("System.Byte") ||
                fullName.Contains("System.SByte"))
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                // Shares the client-side text editor provider class with the other text-based
                // providers.
                return "Infragistics.Web.UI.TextEditorProvider";
            }
        }
    }

    public class DatePickerProvider : EditorProvider<WebDatePicker>
    {
        public DatePickerProvider() : base() { }
        public DatePickerProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // The substring test also matches Nullable<DateTime> and "System.DateTimeOffset".
            if (fullName.Contains("System.DateTime"))
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.TextEditorProvider";
            }
        }
    }

    public class DateTimeEditorProvider : EditorProvider<WebDateTimeEditor>
    {
        public DateTimeEditorProvider() : base() { }
        public DateTimeEditorProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // Same DateTime substring test as DatePickerProvider.
            if (fullName.Contains("System.DateTime"))
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.TextEditorProvider";
            }
        }
    }

    [ElementType(typeof(EditorProviderBase))]
    public class EditorProviderCollection : Framework.ObjectCollection, Framework.Persistence.ISupportPersistence
    {
        #region Fields

        /// <summary>
        /// Null when the collection is built with the parameterless constructor;
        /// OnAddedToCollection then never adds editors to grid controls.
        /// </summary>
        WebDataGrid _grid;

        #endregion

        #region Constructors

        public EditorProviderCollection()
        {
        }

        public EditorProviderCollection(WebDataGrid grid)
        {
            _grid = grid;
        }

        #endregion

        #region Properties

        internal WebDataGrid Grid
        {
            get { return _grid; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The item starts tracking view state if the collection already is, before
        /// OnAddedToCollection records the owner and, for an initialized grid, adds the editor to
        /// the grid's Controls.
        /// </summary>
        public virtual int Add(EditorProviderBase item)
        {
            int result = InternalAdd(item);
            if (((IStateManager)this).IsTrackingViewState)
            {
                ((IStateManager)item).TrackViewState();
            }
            ((ICollectionObject)item).OnAddedToCollection(this);
            return result;
        }

        #region Accessors
        public virtual EditorProviderBase this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (index >= this.Count || index < 0)
                    return null;

                return (EditorProviderBase)this.List[index];
            }
        }

        public virtual EditorProviderBase this[string id]
        {
            get
            {
                // Linear search for the first provider whose ID equals id under ordinal,
                // case-sensitive comparison; returns null if none matches. With duplicate IDs the
                // earliest provider wins.
                foreach (EditorProviderBase field in this)
                {
                    if (field.ID == id)
                    {
                        return field;
                    }
                }
                return null;

            }
        }

        #endregion

        #region Base Class Implementation

        protected internal override ICollectionObject CreateCollectionObject(string objectType)
        {
            // Reverses the '~' encoding of GetObjectType.
            objectType = objectType.Replace('~', '.');
            // Type.GetType with a name that has no assembly looks only in the calling assembly and
            // mscorlib, so a type from elsewhere gives null here and NotSupportedException
            // follows.
            Type t = Type.GetType(objectType);
            if (t == null)
            {
                throw new NotSupportedException();
            }
            return Activator.CreateInstance(t) as ICollectionObject;
        }

        public override string ToString()
        {
            return string.Empty;
        }
        #endregion

        #region ISupportPersistence Members

        /// <summary>
        /// Saves the collection's own properties, then each provider as a child entry keyed by its
        /// ID. Null items are skipped, and so are properties and providers for which the manager
        /// returns null.
        /// </summary>
        public ControlData SaveSettings()
        {
            PersistenceManager mgr = PersistenceManager.GetInstance();
            ControlData data = new ControlData();
            data.ControlId = "EditorProviders";
            data.ControlTypeName = this.GetType().FullName;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this);
            PropertyData p;
            foreach ( PropertyDescriptor prop in properties )
            {
                p = mgr.SaveProperty(this, prop);
                if (p != null)
                {
                    data.Properties.Add(p);
                }
            }
            string id;
            ControlData d;
            foreach (object item in this)
            {
                if (item != null)
                {
                    id = (item as EditorProviderBase).ID;
                    d = mgr.SaveControl(item, id);
                    if (d != null)
                    {
                        data.ChildControls.Add(d);
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// For each saved child, a provider with the same ID receives the saved data directly.
        /// Otherwise a new one is created from the stored type name, given the ID, loaded, and only
        /// then added, so Add sees the restored values. Providers with no saved entry are left as
        /// they are.
        /// </summary>
        public void LoadSettings(ControlData data)
        {
            PersistenceManager mgr = PersistenceManager.GetInstance();
            string id,
                typeName;
            EditorProviderBase ep;
            object obj;
            foreach (ControlData childData in data.ChildControls)
            {
                id = childData.ControlId;
                typeName = childData.ControlTypeName;
                ep = GetProviderById(id);
                if (ep == null)
                {
                    obj = null;
                    // A failure to resolve or create the stored type is swallowed and that child
                    // is skipped.
                    try
                    {
                        obj = Activator.CreateInstance(Type.GetType(typeName));
                    }
                    catch
                    {
                        obj = null;
                    }
                    if (obj != null)
                    {
                        // A failed cast, load or add is likewise swallowed, and that child is
                        // skipped.
                        try
                        {
                            ep = (EditorProviderBase)obj;
                            ep.ID = id;
                            mgr.LoadControl(ep, childData);
                            this.Add(ep);
                        }
                        catch
                        {
                            ep = null;
                        }
                    }
                }
                else
                {
                    mgr.LoadControl(ep, childData);
                }
            }
        }

        /// <summary>
        /// Same first-match, case-sensitive lookup as the string indexer.
        /// </summary>
        public EditorProviderBase GetProviderById(string id)
        {
            foreach (EditorProviderBase ep in this)
            {
                if (ep.ID == id)
                {
                    return ep;
                }
            }
            return null;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Represents an editor provider for external controls.
    /// </summary>
    public abstract class ExternalEditorProvider : EditorProviderBase
    {
        /// <summary>
        /// Stays null while loading fails, so each GetEditor call tries again.
        /// </summary>
        private WebControl _editor;

        #region Abstract Members
        /// <summary>
        /// Gets the assembly name of the assembly containing the control to be used as an editor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public abstract string AssemblyName { get; }
        /// <summary>
        /// Gets the type name of the control to be used as the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract string TypeName { get; }
        /// <summary>
        /// Gets the qualified assembly name of the assembly containing the control to be used as an editor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public abstract string QualifiedAssemblyName { get; }

        #endregion

        #region Overridden Members
        /// <summary>
        /// Loads the control used as the editor.
        /// </summary>
        public override WebControl GetEditor()
        {
            // QualifiedAssemblyName is tried only when loading AssemblyName fails with
            // FileNotFoundException; other load errors propagate to the caller.
            if (_editor == null)
            {
                Assembly contAsm = null;
                try
                {
                    contAsm = Assembly.Load(this.AssemblyName);
                }
                catch (FileNotFoundException) { }
                if (contAsm == null)
                {
                    try
                    {
                        contAsm = Assembly.Load(this.QualifiedAssemblyName);
                    }
                    catch (FileNotFoundException) { }
                }
                if (contAsm != null)
                {
                    // A missing type or a failing constructor is swallowed by the catch-all,
                    // leaving no editor.
                    try
                    {
                        Type contType = contAsm.GetType(this.TypeName);
                        if (contType != null)
                        {
                            _editor = Activator.CreateInstance(contType) as WebControl;
                        }
                        if (_editor != null)
                            this.InitializeEditor();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return _editor;
        }
        #endregion
    }

    public class MaskEditorProvider : EditorProvider<WebMaskEditor>
    {
        public MaskEditorProvider() : base() { }
        public MaskEditorProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // Exact match, so only System.String passes; nullable or array types built on it fail.
            if (fullName == "System.String")
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.TextEditorProvider";
            }
        }
    }
    public class MonthCalendarProvider : EditorProvider<WebMonthCalendar>
    {
        public MonthCalendarProvider() : base() { }
        public MonthCalendarProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // Same DateTime substring test as DatePickerProvider.
            if (fullName.Contains("System.DateTime"))
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                // Uses its own client class instead of the shared text editor provider.
                return "Infragistics.Web.UI.MonthCalendarProvider";
            }
        }
    }

    public class NumericEditorProvider : EditorProvider<WebNumericEditor>
    {
        public NumericEditorProvider() : base() { }
        public NumericEditorProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // Same numeric substring test as CurrencyEditorProvider, so nullable and array forms
            // pass as well.
            if (fullName.Contains("System.Double") ||
                fullName.Contains("System.Single") ||
                fullName.Contains("System.Decimal") ||
                fullName.Contains("System.Int32") ||
                fullName.Contains("System.Int16") ||
                fullName.Contains("System.Int64") ||
                fullName.Contains("System.UInt16") ||
                fullName.Contains("System.UInt32") ||
                fullName.Contains("System.UInt64") ||
                fullName.Contains("System.Byte") ||
                fullName.Contains("System.SByte"))
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.TextEditorProvider";
            }
        }
    }

    public class PercentEditorProvider : EditorProvider<WebPercentEditor>
    {
        public PercentEditorProvider() : base() { }
        public PercentEditorProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // Same numeric substring test as CurrencyEditorProvider.
            if (fullName.Contains("System.Double") ||
                fullName.Contains("System.Single") ||
                fullName.Contains("System.Decimal") ||
                fullName.Contains("System.Int32") ||
                fullName.Contains("System.Int16") ||
                fullName.Contains("System.Int64") ||
                fullName.Contains("System.UInt16") ||
                fullName.Contains("System.UInt32") ||
                fullName.Contains("System.UInt64") ||
                fullName.Contains("System.Byte") ||
                fullName.Contains("System.SByte"))
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.TextEditorProvider";
            }
        }
    }

    public class RatingEditorProvider : EditorProvider<WebRating>
    {
        public RatingEditorProvider() : base() { }
        public RatingEditorProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // Exact comparisons, unlike the substring test of the numeric editors, so
            // Nullable<Int32> and Byte[] fail; System.SByte is not in this list.
            if (fullName == "System.Int16" ||
                fullName == "System.Int32" ||
                fullName == "System.Int64" ||
                fullName == "System.UInt16" ||
                fullName == "System.UInt32" ||
                fullName == "System.UInt64" ||
                fullName == "System.Decimal" ||
                fullName == "System.Double" ||
                fullName == "System.Single" ||
                fullName == "System.Byte")
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.RatingProvider";
            }
        }
    }

    public class SliderProvider : EditorProvider<WebSlider>
    {
        public SliderProvider() : base() { }
        public SliderProvider(string id)
            : base()
        {
            if (id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            string fullName = t.FullName;
            // The same exact list as RatingEditorProvider, plus System.DateTime.
            if (fullName == "System.Int16" ||
                fullName == "System.Int32" ||
                fullName == "System.Int64" ||
                fullName == "System.UInt16" ||
                fullName == "System.UInt32" ||
                fullName == "System.UInt64" ||
                fullName == "System.Decimal" ||
                fullName == "System.Double" ||
                fullName == "System.Single" ||
                fullName == "System.Byte" ||
                fullName == "System.DateTime" )
            {
                return true;
            }

            return false;
        }

        protected override string ClientObjectClassName
        {
            get
            {
                return "Infragistics.Web.UI.SliderProvider";
            }
        }
    }

    public class TextBoxProvider : EditorProvider<TextBoxEditor>
    {
        public TextBoxProvider() : base() { }
        public TextBoxProvider(string id)
            : base()
        {
            if ( id != null && id.Length > 0)
                this.ID = id;
        }

        protected override bool CanEditType(Type t)
        {
            // Accepts every type.
            return true;
        }
    }
}
