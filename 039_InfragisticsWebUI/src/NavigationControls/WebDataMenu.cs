namespace Infragistics.Web.UI.NavigationControls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Infragistics.Web.UI.Framework;
    using Infragistics.Web.UI.Framework.Data;
    using Infragistics.Web.UI.Framework.Rendering;

    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
    public class DataMenuGroupSettings : ObjectBase
    {
        #region IDs

        /// <summary>
        /// These slot numbers index the base property store and run up to PropCount. They start at
        /// 14, presumably to avoid collisions with slots used by ObjectBase; a new property needs
        /// an unused number below PropCount, and PropCount has to be raised to match.
        /// </summary>
        private new struct IDs
        {
            public const int OffsetX = 14;
            public const int OffsetY = 15;
            public const int Height = 16;
            public const int Width = 17;
            public const int Orientation = 18;
            public const int ExpandDirection = 19;
            public const int EnableAnimation = 20;
            public const int AnimationType = 21;
            public const int AnimationDuration = 22;
            public const int AnimationEquationType = 23;
            public const int OwnerItemFullAddress = 24;
            public const int PropCount = 25;
        }

        #endregion

        #region "Constructors"

        public DataMenuGroupSettings(string fullAddress)
        {
            this.OwnerItemFullAddress = fullAddress;
        }

        /// <summary>
        /// An empty owner address is used until an item supplies its own through Clone or
        /// GroupSettings.
        /// </summary>
        public DataMenuGroupSettings()
            : this("")
        {
        }

        #endregion

        #region "Properties"

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
                NotifyParentProperty(true)]
        internal string OwnerItemFullAddress
        {
            get { return GetValue(IDs.OwnerItemFullAddress, string.Empty); }

            set { SetValue(IDs.OwnerItemFullAddress, value); }
        }

        protected internal override string FullAddress
        {
            get
            {
                return this.OwnerItemFullAddress;
            }
        }

        [DefaultValue(true),
                 NotifyParentProperty(true),
                 LocalizedDescription("LD_DM_GS_EnableAnimation")]
        public bool EnableAnimation
        {
            get { return GetValue(IDs.EnableAnimation, true); ; }
            set { SetValue(IDs.EnableAnimation, value); }
        }

        [DefaultValue(AnimationType.OpacityAnimation),
                 NotifyParentProperty(true),
                 LocalizedDescription("LD_DM_GS_AnimationType")]
        public AnimationType AnimationType
        {
            get { return (AnimationType)GetValue(IDs.AnimationType, AnimationType.OpacityAnimation); }
            set { SetValue(IDs.AnimationType, value); }
        }

        [DefaultValue(500),
                 NotifyParentProperty(true),
                LocalizedDescription("LD_DM_GS_AnimationDuration")]
        public int AnimationDuration
        {
            get { return GetValue(IDs.AnimationDuration, 500); }
            set { SetValue(IDs.AnimationDuration, value); }
        }

        [DefaultValue(AnimationEquationType.EaseInOut),
                 NotifyParentProperty(true),
                 LocalizedDescription("LD_DM_GS_AnimationEquationType")]
        public AnimationEquationType AnimationEquationType
        {
            get { return (AnimationEquationType)GetValue(IDs.AnimationEquationType, AnimationEquationType.EaseInOut); }
            set { SetValue(IDs.AnimationEquationType, value); }
        }

        [DefaultValue(0),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_GS_OffsetX"),
                NotifyParentProperty(true)]
        public int OffsetX
        {
            get { return GetValue(IDs.OffsetX, 0); }
            set { SetValue(IDs.OffsetX, value); }
        }

        [DefaultValue(0),
                 NotifyParentProperty(true),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_GS_OffsetY")]
        public int OffsetY
        {
            get { return GetValue(IDs.OffsetY, 0); }
            set { SetValue(IDs.OffsetY, value); }
        }

        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), ""),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_GS_Width"),
                NotifyParentProperty(true)]
        public Unit Width
        {
            get { return GetValue(IDs.Width, Unit.Empty); }
            set { SetValue(IDs.Width, value); }
        }

        [DefaultValue(typeof(System.Web.UI.WebControls.Unit), ""),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_GS_Height"),
                NotifyParentProperty(true)]
        public Unit Height
        {
            get { return GetValue(IDs.Height, Unit.Empty); }
            set { SetValue(IDs.Height, value); }
        }

        [DefaultValue(Orientation.Vertical),
                 NotifyParentProperty(true),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_GS_Orientation")]
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(IDs.Orientation, Orientation.Vertical); }
            set { SetValue(IDs.Orientation, value); }
        }

        [DefaultValue(ExpandDirection.Auto),
                 NotifyParentProperty(true),
                 LocalizedCategory("LC_Appearance"),
                 LocalizedDescription("LD_DM_GS_ExpandDirection")]
        public ExpandDirection ExpandDirection
        {
            get { return (ExpandDirection)GetValue(IDs.ExpandDirection, ExpandDirection.Auto); }
            set { SetValue(IDs.ExpandDirection, value); }
        }

        #endregion

        #region "Base Overrides"

        protected override int PropCount
        {
            get
            {
                return IDs.PropCount;
            }
        }

        public override string ToString()
        {
            if (this.IsEmpty)
            {
                return String.Empty;
            }

            return SR.GetString("LD_HasData");
        }

        #endregion

        #region "Public methods & properties"

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // These literals must stay in step with the getter defaults above. If a default
                // changes without this check changing too, an untouched instance would report data
                // through ToString.
                return (AnimationDuration == 500 &&
                    AnimationEquationType == AnimationEquationType.EaseInOut &&
                    AnimationType == AnimationType.OpacityAnimation &&
                    EnableAnimation == true && ExpandDirection == ExpandDirection.Auto &&
                    Height == Unit.Empty && Width == Unit.Empty &&
                    OffsetX == 0 && OffsetY == 0 && Orientation == Orientation.Vertical);
            }
        }

        public DataMenuGroupSettings Clone(string FullAddress)
        {
            // OwnerItemFullAddress comes from the argument and is not copied, so the clone belongs
            // to the item whose address is passed in.
            return new DataMenuGroupSettings(FullAddress)
            {
                AnimationDuration = this.AnimationDuration,
                AnimationEquationType = this.AnimationEquationType,
                AnimationType = this.AnimationType,
                EnableAnimation = this.EnableAnimation,
                ExpandDirection = this.ExpandDirection,
                Height = this.Height,
                OffsetX = this.OffsetX,
                OffsetY = this.OffsetY,
                Orientation = this.Orientation,
                Width = this.Width
            };
        }
        #endregion
    }

    public class DataMenuItem : NavItem, INamingContainer
    {
        private const string CssClassID = "DI9";

        #region IDs

        private new struct IDs
        {
            public const int Text = 4;
            public const int ClientLevel = 10;
            public const int IsSeparator = 12;
            public const int PropCount = 14;
        }

        #endregion

        #region "Members"

        DataMenuGroupSettings _groupSettings;

        #endregion

        #region "Constructor"

        public DataMenuItem()
            : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        { }

        public DataMenuItem(string aText)
            : this(aText, string.Empty, string.Empty, string.Empty, string.Empty)
        { }

        public DataMenuItem(string aText, string aNavigateUrl)
            : this(aText, aNavigateUrl, string.Empty, string.Empty, string.Empty)
        { }
        public DataMenuItem(string aText, string aNavigateUrl, string aTarget)
            : this(aText, aNavigateUrl, aTarget, string.Empty, string.Empty)
        { }
        public DataMenuItem(string aText, string aNavigateUrl,
                                     string aTarget, string aImageUrl)
            : this(aText, aNavigateUrl, aTarget, aImageUrl, string.Empty)
        { }

        public DataMenuItem(string aText, string aNavigateUrl,
                                    string aTarget, string aImageUrl, string aToolTip)
        {
            Text = aText;
            Target = aTarget;
            ToolTip = aToolTip;
            NavigateUrl = aNavigateUrl;
            ImageUrl = aImageUrl;
        }

        public DataMenuItem(bool isSeparator)
            : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
            IsSeparator = isSeparator;
        }

        public DataMenuItem(WebDataMenu menu)
        {
            NavControl = menu;
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Declared "new" so this property is stored under the string slot "DI9" through
        /// GetValue/SetValue, separate from whatever the base CssClass uses; an unset value reads
        /// back as an empty string.
        /// </summary>
        [LocalizedDescription("LD_DM_IP_CssClass"),
                LocalizedCategory("LC_Appearance"),
                DefaultValue("")]
        public new string CssClass
        {
            get { return GetValue(CssClassID, string.Empty); }
            set { SetValue(CssClassID, value); }
        }

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ClientLevel
        {
            // Until something assigns a value, this falls back to the item's current Level, so an
            // item that has never been moved reports its real depth.
            get { return GetValue(IDs.ClientLevel, Level); }
            set { SetValue(IDs.ClientLevel, value); }
        }

        [LocalizedDescription("LD_DM_IP_IsSeparator"),
                LocalizedCategory("LC_Appearance"),
                DefaultValue(false),
                Browsable(true),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsSeparator
        {
            get { return GetValue(IDs.IsSeparator, false); }
            set { SetValue(IDs.IsSeparator, value); }
        }

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get { return GetValue(ClientUIFlags.Selected, false, ClientUIFlagType.Boolean); }
            set
            {
                // The flag is written before the NavControl check, so an item that belongs to no
                // menu yet still remembers its selection. The menu is only told about it once the
                // item is attached.
                this.SetValue(ClientUIFlags.Selected, value);
                if (this.NavControl == null) return;

                // Selecting an item makes it the menu's single SelectedItem. Deselecting always
                // calls ClearSelectedItem, even when a different item is the one currently
                // selected.
                if (value) this.Menu.SelectedItem = this;
                else this.Menu.ClearSelectedItem();
            }
        }

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public WebDataMenu Menu
        {
            get
            {
                return NavControl as WebDataMenu;
            }
        }

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataMenuItem PreviousItem
        {
            get
            {
                // Index is the position within the sibling collection. The first item (index 0)
                // returns null here, and NextItem returns null for the last one.
                int temp = Index;
                DataMenuItemCollection items;
                if (this.ParentItem != null)
                {
                    items = this.ParentItem.Items;
                }
                else
                {
                    // A top-level item reads its siblings from the menu's item list, so NavControl
                    // must be set. The cast assumes the menu holds a DataMenuItemCollection.
                    items = (DataMenuItemCollection)NavControl.Items;
                }
                if (temp > 0) return items[temp - 1];
                return null;
            }
        }

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataMenuItem NextItem
        {
            get
            {
                int temp = Index;
                DataMenuItemCollection items;
                if (this.ParentItem != null)
                {
                    items = this.ParentItem.Items;
                }
                else
                {
                    items = (DataMenuItemCollection)NavControl.Items;
                }

                if (temp < items.Count - 1) return items[temp + 1];
                return null;
            }
        }


        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataMenuItem ParentItem
        {
            get { return base.ParentItem as DataMenuItem; }
        }

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
                LocalizedDescription("LD_DM_IP_Items"),
                PersistenceMode(PersistenceMode.InnerProperty)]
        public new DataMenuItemCollection Items
        {
            get
            {
                // A fresh collection is created only for a detached item whose inner items have
                // not been initialized yet, which lets child items be added before the item joins
                // a menu. Once NavControl is set, the base InnerItems is returned as it is.
                if (this.NavControl == null && !this.InnerItemsInitialized)
                {
                    DataMenuItemCollection items = new DataMenuItemCollection();
                    this.InitializeReferences(items, this.NavControl, this);
                    this.InnerItems = items;
                }
                return (DataMenuItemCollection)this.InnerItems;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
                PersistenceMode(PersistenceMode.InnerProperty),
                TypeConverter(typeof(ExpandableObjectConverter)),
                LocalizedCategory("LC_Behavior"),
                LocalizedDescription("LD_DM_P_groupSettings")]
        public DataMenuGroupSettings GroupSettings
        {
            get
            {
                // Settings are created lazily and keyed to the FullAddress the item has at that
                // moment. Clone(string) passes a new address so a copy never shares the owner
                // address of its source.
                if (_groupSettings == null)
                {
                    _groupSettings = new DataMenuGroupSettings(FullAddress);
                }
                return _groupSettings;
            }
            private set
            {
                _groupSettings = value;
            }
        }

        [Bindable(true),
                DefaultValue(""),
                Category("Data"),
                NotifyParentProperty(true)]
        public override string Text
        {
            get
            {
                // when IsSeparator = true, Menu_Separator_Designer will be shown in design mode instead of "IsSeparator"
                if (!IsSeparator) return GetValue(IDs.Text, string.Empty);
                return SR.GetString("LD_DM_DMI_Separator_Designer");
            }
            set { SetValue(IDs.Text, value); }
        }

        #endregion

        #region "Methods"

        public void Remove()
        {
            // A top-level item removes itself through the menu's collection, which needs
            // ControlMain to be a WebDataMenu. A nested item goes through its parent's collection,
            // and that path also clears the menu selection if this item was selected.
            if (ParentItem != null)
                ParentItem.Items.Remove(this);
            else
                ((WebDataMenu)ControlMain).Items.Remove(this);
        }

        #endregion

        #region "Base members"

        internal void CallLoadClientProperties(object[] values)
        {
            LoadClientProperties(values);
        }

        protected internal override string FullAddress
        {
            get
            {
                return base.FullAddress;
            }
        }

        public override object Clone()
        {
            // The constructor already sets NavControl, so properties copied below that depend on
            // it (Selected in particular) act on the same menu as the source.
            DataMenuItem clone = new DataMenuItem((NavControl as WebDataMenu));
            clone.NavControl = this.NavControl;
            clone.Value = this.Value;
            clone.Text = this.Text;
            clone.IsSeparator = this.IsSeparator;
            clone.ToolTip = this.ToolTip;
            clone.Enabled = this.Enabled;
            clone.NavigateUrl = this.NavigateUrl;
            clone.Target = this.Target;
            clone.CssClass = this.CssClass;
            clone.DataItem = this.DataItem;
            clone.DataPath = this.DataPath;
            clone.Enabled = this.Enabled;
            clone.ImageUrl = this.ImageUrl;
            clone.ImageToolTip = this.ImageToolTip;
            clone.Key = this.Key;
            clone.NavigateUrl = this.NavigateUrl;
            // The Selected setter also updates the menu. Cloning a selected item therefore moves
            // the menu's SelectedItem onto the clone.
            clone.Selected = this.Selected;
            clone.Target = this.Target;
            clone.TemplateId = this.TemplateId;
            // Text is copied after IsSeparator, so a separator clone receives the localized
            // designer label as its stored text rather than the source's own text.
            clone.Text = this.Text;
            clone.ToolTip = this.ToolTip;
            clone.Value = this.Value;
            ((IStateManager)clone).TrackViewState();
            clone.NavControl = this.NavControl;
            // GroupSettings is cloned against the clone's own address; without this the copy would
            // keep pointing at the source's settings.
            clone.GroupSettings = this.GroupSettings.Clone(clone.FullAddress);
            return clone;
        }

        public virtual DataMenuItem Clone(bool deepClone)
        {
            // Only the item itself is copied here. Children are copied one level at a time through
            // recursion and added to the clone's collection.
            DataMenuItem item = (DataMenuItem)this.Clone();
            if (deepClone && this.HasChildren)
            {
                foreach (DataMenuItem child in this.Items)
                {
                    DataMenuItem childClone = child.Clone(deepClone);
                    item.Items.Add(childClone);
                    // Owner and ControlMain are set again after Add, because Add tracks references
                    // only while view state is being tracked, and a fresh clone's collection may
                    // not be tracking yet.
                    childClone.Owner = item.Items;
                    item.Items.ControlMain = item.ControlMain;
                }
            }
            return item;
        }

        protected override void EnsureFlags()
        {
            base.EnsureFlags();
            // This forces the Selected flag to be written in both states, so the client always
            // receives an explicit value instead of relying on a default.
            if (this.Selected)
            {
                this.EnsureFlag(ClientUIFlags.Selected, true);
            }
            else
            {
                this.EnsureFlag(ClientUIFlags.Selected, false);
            }
        }

        protected override int PropCount
        {
            get { return DataMenuItem.IDs.PropCount; }
        }
        #endregion
    }

    public class DataMenuItemBinding : NavItemBinding
    {
        #region IDs

        private new struct IDs
        {
            public const string ImageUrlField = "item1";
        }

        #endregion

        #region "Member Variables"
        private System.ComponentModel.PropertyDescriptor _imageUrlDescriptor;
        #endregion

        #region Constructor
        public DataMenuItemBinding(HierarchicalDataBoundControlMain control) : base(control) { }
        public DataMenuItemBinding() { }
        #endregion

        #region Properties

        [DefaultValue(""),
                TypeConverter("System.Web.UI.Design.DataSourceViewSchemaConverter, System.Design, Version=2.0.3600.0, " +
                        "Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
                LocalizedDescription("LD_MIB_P_ImageUrlField")]
        public string ImageUrlField
        {
            get { return GetValue(IDs.ImageUrlField, string.Empty); }
            set { SetValue(IDs.ImageUrlField, value); }
        }
        #endregion

        #region Base Member Overrides
        protected override void PreBind(System.ComponentModel.PropertyDescriptorCollection descriptors)
        {
            base.PreBind(descriptors);

            // The descriptor is resolved once per bind pass; an empty field name means image URLs
            // are never bound.
            if (!String.IsNullOrEmpty(ImageUrlField))
            {
                // With ignoreCase set to true, the field name matches a data property whatever its
                // casing. If nothing matches, Find returns null and the image binding is skipped.
                _imageUrlDescriptor = descriptors.Find(ImageUrlField, true);
            }
        }

        protected override void BindValue(IDataObject webObject, object value)
        {
            DataMenuItem item = (DataMenuItem)webObject;
            if (_imageUrlDescriptor != null)
            {
                // ToString is called on the raw field value, so a null value in a data row will
                // throw here.
                item.ImageUrl = _imageUrlDescriptor.GetValue(value).ToString();
            }

            // The image URL is set before the base binding runs, so base bindings that write
            // ImageUrl override this field.
            base.BindValue(webObject, value);
        }

        /// <summary>
        ///Populate sub levels.
        /// </summary>
        /// <returns>"True: popluate sub levels. False: otherwise</returns>
        protected override bool ShouldBindToNextLevel(IHierarchicalDataObject webObject,
             IHierarchyData hierarchyData)
        {
            // Every level of the data hierarchy is bound, so the whole source tree becomes nested
            // menu items.
            bool result = true;
            return result;
        }
        #endregion
    }


    public class DataMenuItemCollection : NavItemCollection
    {

        #region "Properties"

        internal WebDataMenu DataMenu
        {
            get { return (NavControl as WebDataMenu); }
        }

        #endregion

        #region "Public methods"

        public DataMenuItem Add(string text)
        {
            DataMenuItem item = (DataMenuItem)CreateItem();
            this.Add(item);
            // The item is added before its text is set. This overload sets NavControl explicitly
            // again after adding, while the key overload relies only on Add.
            item.Text = text;
            item.NavControl = DataMenu;
            return item;
        }

        public DataMenuItem Add(string text, string key)
        {
            DataMenuItem item = (DataMenuItem)CreateItem();
            this.Add(item);
            item.Text = text;
            item.Key = key;
            return item;
        }

        public void Add(DataMenuItem item)
        {
            if (item == null)
            {
                return;
            }

            // The Selected setter is re-run after NavControl is assigned so that an item marked
            // selected while detached now registers as the menu's SelectedItem.
            item.NavControl = DataMenu;
            // Assigning the property to itself is intentional: it replays the setter's side effect
            // on the menu.
            item.Selected = item.Selected;
            this.InternalAdd(item);
            // References to ControlMain and Owner are walked down through all descendants only
            // when the collection tracks view state. Otherwise they are left to whoever attaches
            // the collection later.
            if (((IStateManager)this).IsTrackingViewState)
            {
                InitializeReferences(item);
            }
        }
        protected internal override HierarchicalUIObject CreateItem()
        {
            // A detached collection with no ControlMain always creates a plain DataMenuItem,
            // because the base factory needs the control to choose the item type.
            if (this.ControlMain == null)
            {
                return new DataMenuItem();
            }
            return base.CreateItem();
        }

        // called from Add()
        internal void InitializeReferences(DataMenuItem item)
        {
            item.ControlMain = ControlMain;
            item.Owner = this;
            if (item.HasChildren)
            {
                item.Items.ControlMain = ControlMain;
            }

            // This runs recursively so that grandchildren and deeper descendants are given the
            // same ControlMain and their own Owner collection.
            foreach (DataMenuItem secondgenItem in item.Items)
            {
                item.Items.InitializeReferences(secondgenItem);
            }
        }

        public void AddRange(DataMenuItem[] items)
        {
            // A null array is ignored. Null entries are skipped silently by Add.
            if (items != null)
            {
                foreach (DataMenuItem item in items)
                {
                    this.Add(item);
                }
            }
        }

        public void Insert(int index, DataMenuItem item)
        {
            // Unlike Add, Insert and Move set neither NavControl nor Selected, and do not
            // initialize references.
            this.InternalInsert(index, item);
        }

        public void Move(DataMenuItem item, int index)
        {
            this.InternalMove(item, index);
        }

        public int IndexOf(DataMenuItem item)
        {
            return base.IndexOf(item);
        }

        public bool Contains(DataMenuItem item)
        {
            return base.Contains(item);
        }

        public new void Remove(DataMenuItem item)
        {
            // if we're removing the selected item, set the selected item to null
            if (DataMenu != null && DataMenu.SelectedItem == item)
                DataMenu.SelectedItem = null;

            // now do the removal
            InternalRemove(item);
        }

        #endregion

        #region "Indexers"

        public new DataMenuItem this[int index]
        {
            get
            {
                return (DataMenuItem)base[index];
            }

            set
            {
                base[index] = value;
            }

        }

        #endregion

        #region "Utility Methods" 
        /// <summary>
        /// Finds the navigation item by text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public DataMenuItem FindDataMenuItemByText(string text)
        {
            return (DataMenuItem)base.FindNavItemByText(text);
        }

        /// <summary>
        /// Finds the navigation item by value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public DataMenuItem FindDataMenuItemByValue(string value)
        {
            return (DataMenuItem)base.FindNavItemByValue(value);
        }

        /// <summary>
        /// Finds the navigation item by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public DataMenuItem FindDataMenuItemByKey(string key)
        {
            return (DataMenuItem)(base.FindNavItemByKey(key));
        }
        #endregion
    }

    public class DataMenuItemSettings : ObjectBase
    {
        #region IDs

        private new struct IDs
        {
            public const int CssClass = 25;
            public const int HoverCssClass = 27;
            public const int ImageUrl = 28;
            public const int Target = 29;
            public const int NavigateUrl = 30;
            public const int SelectedCssClass = 31;
            public const int ImageToolTip = 32;
            public const int PropCount = 33;
        }

        #endregion

        #region "Member Variables"
        ITemplate _template;
        #endregion

        #region "Properties"

        [NotifyParentProperty(true),
                LocalizedCategory("LC_Appearance"),
                DefaultValue(""),
                LocalizedDescription("LD_DM_IS_CssClass")]
        public string CssClass
        {
            get { return GetValue(IDs.CssClass, string.Empty); }
            set { SetValue(IDs.CssClass, value); }
        }

        [DefaultValue(""),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_IS_HoverCssClass"),
                NotifyParentProperty(true)]
        public string HoverCssClass
        {
            get { return GetValue(IDs.HoverCssClass, string.Empty); }
            set { SetValue(IDs.HoverCssClass, value); }
        }

        [DefaultValue(""),
                LocalizedCategory("LC_Appearance"),
                Editor(typeof(System.Web.UI.Design.UrlEditor),
             typeof(System.Drawing.Design.UITypeEditor)),
                NotifyParentProperty(true),
                LocalizedDescription("LD_DM_IS_ImageUrl")]
        public string ImageUrl
        {
            get { return GetValue(IDs.ImageUrl, string.Empty); }
            set { SetValue(IDs.ImageUrl, value); }
        }

        [DefaultValue(""),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_IS_ImageToolTip"),
                NotifyParentProperty(true)]
        public string ImageToolTip
        {
            get { return GetValue(IDs.ImageToolTip, string.Empty); }
            set { SetValue(IDs.ImageToolTip, value); }
        }

        [DefaultValue(""),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_IS_Target"),
                NotifyParentProperty(true)]
        public string Target
        {
            get { return GetValue(IDs.Target, string.Empty); }
            set { SetValue(IDs.Target, value); }
        }

        [DefaultValue(""),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_IS_NavigateUrl"),
                NotifyParentProperty(true)]
        public string NavigateUrl
        {
            get { return GetValue(IDs.NavigateUrl, string.Empty); }
            set { SetValue(IDs.NavigateUrl, value); }
        }

        [Browsable(false),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal string ResolvedNavigateUrl
        {
            get
            {
                // Only paths that begin with "~/" after trimming are resolved against the
                // application root. For example, with the app at "/shop", "~/cart.aspx" becomes
                // "/shop/cart.aspx". Any other value is returned unchanged. The trimmed text is
                // only used for the check; the untrimmed value is what gets resolved.
                if (NavigateUrl != null && NavigateUrl.Trim().IndexOf("~/") == 0)
                {
                    return System.Web.VirtualPathUtility.ToAbsolute(NavigateUrl);
                }
                else
                {
                    return NavigateUrl;
                }
            }
        }

        [DefaultValue(""),
                LocalizedCategory("LC_Appearance"),
                LocalizedDescription("LD_DM_IS_SelectedCssClass"),
                NotifyParentProperty(true)]
        public string SelectedCssClass
        {
            get { return GetValue(IDs.SelectedCssClass, string.Empty); }
            set { SetValue(IDs.SelectedCssClass, value); }
        }

        [Browsable(false)]
        public ITemplate Template
        {
            get { return _template; }
            set { _template = value; }
        }

        #endregion

        #region "Base Overrides"

        protected override int PropCount
        {
            get
            {
                return IDs.PropCount;
            }
        }

        public override string ToString()
        {
            if (this.IsEmpty)
            {
                return String.Empty;
            }

            return SR.GetString("LD_HasData");
        }

        #endregion

        #region "Public methods & properties"

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // This compares against the getter defaults of empty strings. Template is not
                // checked, so settings that contain only a template still count as empty.
                return (CssClass == string.Empty
                    && HoverCssClass == string.Empty && ImageUrl == string.Empty
                    && ImageToolTip == string.Empty && Target == string.Empty
                    && NavigateUrl == string.Empty && SelectedCssClass == string.Empty);
            }
        }
        #endregion
    }
}
